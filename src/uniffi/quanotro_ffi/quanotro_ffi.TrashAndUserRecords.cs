/*
 * Defines plain records for trash entries, trash progress, users with their devices and grants,
 * and vault backup status, and pairs each with a converter that moves it across the native
 * boundary as bytes in a big-endian stream. Each converter's Read rebuilds the record field by
 * field. AllocationSize adds up the bytes each field will need so a buffer can be sized before
 * writing, and Write emits the fields. All three methods of a converter must visit the fields in
 * the same order, because the stream carries no field names or tags.
 */
using System.Runtime.CompilerServices;
#pragma warning disable 420
#pragma warning disable 1591

namespace uniffi.quanotro_ffi {
/// <summary>
/// Positional record whose parameter order is the order the converter reads and writes; reordering
/// parameters without changing the converter shifts every later field.
/// </summary>
internal record TrashEntry(
    string kind, 
    string id, 
    string title, 
    string icon, 
    long trashedAt, 
    string trashedBy
) {
}

/// <summary>
/// Serializes TrashEntry as four strings, then the 64-bit trashedAt, then trashedBy as a final
/// string.
/// </summary>
class FfiConverterTypeTrashEntry: FfiConverterRustBuffer<TrashEntry> {
    /// <summary>
    /// Callers share this one instance; the converter keeps no state between calls.
    /// </summary>
    public static FfiConverterTypeTrashEntry INSTANCE = new FfiConverterTypeTrashEntry();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so each Read call consumes the next field
    /// from the stream in the record's parameter order.
    /// </summary>
    public override TrashEntry Read(BigEndianStream stream) {
        return new TrashEntry(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums per-field sizes, so the strings make the total depend on content; the result must equal
    /// the bytes Write emits for the same value.
    /// </summary>
    public override int AllocationSize(TrashEntry value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterString.INSTANCE.AllocationSize(value.icon) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.trashedAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.trashedBy)
        );
    }

    /// <summary>
    /// Same order as Read and AllocationSize: kind, id, title, icon, trashedAt, trashedBy.
    /// </summary>
    public override void Write(TrashEntry value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterString.INSTANCE.Write(value.icon, stream);
        FfiConverterInt64.INSTANCE.Write(value.trashedAt, stream);
        FfiConverterString.INSTANCE.Write(value.trashedBy, stream);
    }
}
/// <summary>
/// Pair of unsigned 32-bit counts, done then total; the converter passes them through without
/// comparing them.
/// </summary>
internal record TrashProgress(
    uint done, 
    uint total
) {
}

class FfiConverterTypeTrashProgress: FfiConverterRustBuffer<TrashProgress> {
    public static FfiConverterTypeTrashProgress INSTANCE = new FfiConverterTypeTrashProgress();

    /// <summary>
    /// Reads done before total; because both have the same type, swapping these lines would
    /// silently exchange the two counts.
    /// </summary>
    public override TrashProgress Read(BigEndianStream stream) {
        return new TrashProgress(
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Both fields are fixed-width integers, so the size is the same for every value.
    /// </summary>
    public override int AllocationSize(TrashProgress value) {
        return (
            FfiConverterUInt32.INSTANCE.AllocationSize(value.done) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.total)
        );
    }

    public override void Write(TrashProgress value, BigEndianStream stream) {
        FfiConverterUInt32.INSTANCE.Write(value.done, stream);
        FfiConverterUInt32.INSTANCE.Write(value.total, stream);
    }
}
/// <summary>
/// On the wire, isThisDevice comes last, after addedAt.
/// </summary>
internal record UserDeviceFfi(
    string deviceId, 
    string name, 
    string platform, 
    long addedAt, 
    bool isThisDevice
) {
}

class FfiConverterTypeUserDeviceFfi: FfiConverterRustBuffer<UserDeviceFfi> {
    public static FfiConverterTypeUserDeviceFfi INSTANCE = new FfiConverterTypeUserDeviceFfi();

    /// <summary>
    /// Reads three strings, then the 64-bit addedAt, then the Boolean, matching Write below.
    /// </summary>
    public override UserDeviceFfi Read(BigEndianStream stream) {
        return new UserDeviceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(UserDeviceFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.platform) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.addedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isThisDevice)
        );
    }

    public override void Write(UserDeviceFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.platform, stream);
        FfiConverterInt64.INSTANCE.Write(value.addedAt, stream);
        FfiConverterBoolean.INSTANCE.Write(value.isThisDevice, stream);
    }
}
/// <summary>
/// invitedBy is the only nullable field; devices and grants are arrays whose elements are encoded
/// by their own converters.
/// </summary>
internal record UserFfi(
    string email, 
    string name, 
    string role, 
    long joinedAt, 
    string? invitedBy, 
    bool isMe, 
    UserDeviceFfi[] devices, 
    SectionGrantFfi[] grants, 
    string defaultGrant
) {
}

class FfiConverterTypeUserFfi: FfiConverterRustBuffer<UserFfi> {
    public static FfiConverterTypeUserFfi INSTANCE = new FfiConverterTypeUserFfi();

    /// <summary>
    /// Nested arrays are decoded in place at their position, so devices and grants must be read
    /// after isMe and before defaultGrant.
    /// </summary>
    public override UserFfi Read(BigEndianStream stream) {
        return new UserFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Includes the size of every device and grant through the sequence converters, so a user with
    /// more devices or grants needs a larger buffer.
    /// </summary>
    public override int AllocationSize(UserFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.role) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.joinedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.invitedBy) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isMe) +
            FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.AllocationSize(value.devices) +
            FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.AllocationSize(value.grants) +
            FfiConverterString.INSTANCE.AllocationSize(value.defaultGrant)
        );
    }

    public override void Write(UserFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.role, stream);
        FfiConverterInt64.INSTANCE.Write(value.joinedAt, stream);
        // The optional converter is what lets a null invitedBy be written.
        FfiConverterOptionalString.INSTANCE.Write(value.invitedBy, stream);
        FfiConverterBoolean.INSTANCE.Write(value.isMe, stream);
        // Devices are written before grants, the order Read expects.
        FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.Write(value.devices, stream);
        FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.Write(value.grants, stream);
        FfiConverterString.INSTANCE.Write(value.defaultGrant, stream);
    }
}
/// <summary>
/// Both fields are strings; status is carried as free text, not as a typed value.
/// </summary>
internal record VaultBackupStatusFfi(
    string vaultId, 
    string status
) {
}

class FfiConverterTypeVaultBackupStatusFfi: FfiConverterRustBuffer<VaultBackupStatusFfi> {
    public static FfiConverterTypeVaultBackupStatusFfi INSTANCE = new FfiConverterTypeVaultBackupStatusFfi();

    public override VaultBackupStatusFfi Read(BigEndianStream stream) {
        return new VaultBackupStatusFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(VaultBackupStatusFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.status)
        );
    }

    /// <summary>
    /// vaultId precedes status, and since both are strings, a swap here would not be caught by the
    /// type system.
    /// </summary>
    public override void Write(VaultBackupStatusFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterString.INSTANCE.Write(value.status, stream);
    }
}
}

#pragma warning restore 420
#pragma warning restore 1591
