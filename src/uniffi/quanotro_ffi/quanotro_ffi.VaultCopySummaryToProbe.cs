/*
 * Converts four vault-related records to and from a stream: a copy summary, a registry entry, an
 * id-path pair and a probe result. Each record has a converter subclassing FfiConverterRustBuffer.
 * Its Read, AllocationSize and Write walk the record's fields in one fixed order, handing each
 * field to the shared INSTANCE of a per-type converter. Read rebuilds a record by feeding
 * successive stream reads into the positional constructor, so the record's declared parameter
 * order is also its stream order. AllocationSize sums the field sizes for one value, and Write
 * emits the fields in that same order.
 */
using System.Runtime.CompilerServices;
namespace uniffi.quanotro_ffi;

// The record for the result of copying a tree into another vault.
internal record VaultCopySummary (
    string rootFolderId, 
    uint folders, 
    uint notes, 
    uint files, 
    uint attachments, 
    uint missingAttachments, 
    uint skippedNotes
) {
}

/// <summary>
/// Converter for VaultCopySummary. It keeps no state of its own, so the single INSTANCE can serve
/// every call.
/// </summary>
class FfiConverterTypeVaultCopySummary: FfiConverterRustBuffer<VaultCopySummary> {
    public static FfiConverterTypeVaultCopySummary INSTANCE = new FfiConverterTypeVaultCopySummary();

    /// <summary>
    /// Reads one string and then six unsigned 32-bit values in the record's parameter order. C#
    /// evaluates constructor arguments left to right, which is what lands each read on the right
    /// field. Moving a field here without moving it in AllocationSize, in Write and in whatever
    /// produces the stream shifts every later value.
    /// </summary>
    public override VaultCopySummary Read(BigEndianStream stream) {
        return new VaultCopySummary(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each field's size. If the string converter reports s bytes for
    /// rootFolderId and each uint converter reports u, the result is s + 6u. It is computed per
    /// value because s depends on the text.
    /// </summary>
    public override int AllocationSize(VaultCopySummary value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.rootFolderId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.folders) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.notes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.attachments) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.missingAttachments) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.skippedNotes)
        );
    }

    /// <summary>
    /// Writes the fields in exactly the order Read consumes them, so a value written here reads
    /// back unchanged.
    /// </summary>
    public override void Write(VaultCopySummary value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.rootFolderId, stream);
        FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
        FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.files, stream);
        FfiConverterUInt32.INSTANCE.Write(value.attachments, stream);
        FfiConverterUInt32.INSTANCE.Write(value.missingAttachments, stream);
        FfiConverterUInt32.INSTANCE.Write(value.skippedNotes, stream);
    }
}




// The record for a registry entry with its runtime flags.
internal record VaultEntryFfi (
    string vaultId, 
    string path, 
    string kind, 
    string? iosBookmark, 
    string name, 
    string icon, 
    string color, 
    uint order, 
    long addedAt, 
    long lastOpenedAt, 
    bool hasCachedPassword, 
    bool unlocked
) {
}

/// <summary>
/// Converter for VaultEntryFfi, whose twelve fields mix plain strings, one nullable string, a uint,
/// two longs and two booleans.
/// </summary>
class FfiConverterTypeVaultEntryFfi: FfiConverterRustBuffer<VaultEntryFfi> {
    public static FfiConverterTypeVaultEntryFfi INSTANCE = new FfiConverterTypeVaultEntryFfi();

    /// <summary>
    /// Argument order mirrors the record: three strings, the optional bookmark, three more strings,
    /// the uint order, two long timestamps and two flags. The two long reads and the two boolean
    /// reads match by position only. Swapping addedAt with lastOpenedAt, or hasCachedPassword with
    /// unlocked, would still compile and would silently exchange the values.
    /// </summary>
    public override VaultEntryFfi Read(BigEndianStream stream) {
        return new VaultEntryFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// iosBookmark is sized by the optional-string converter because it is the record's only
    /// nullable string. The other strings use the plain converter.
    /// </summary>
    public override int AllocationSize(VaultEntryFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.iosBookmark) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.color) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.order) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.addedAt) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastOpenedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.hasCachedPassword) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.unlocked)
        );
    }

    public override void Write(VaultEntryFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterString.INSTANCE.Write(value.path, stream);
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        // The fourth field goes through the optional-string converter, matching the fourth
        // argument in Read, so a null bookmark round-trips.
        FfiConverterOptionalString.INSTANCE.Write(value.iosBookmark, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.icon, stream);
        FfiConverterString.INSTANCE.Write(value.color, stream);
        FfiConverterUInt32.INSTANCE.Write(value.order, stream);
        // addedAt comes before lastOpenedAt. Both are long, so only their position keeps them
        // apart.
        FfiConverterInt64.INSTANCE.Write(value.addedAt, stream);
        FfiConverterInt64.INSTANCE.Write(value.lastOpenedAt, stream);
        FfiConverterBoolean.INSTANCE.Write(value.hasCachedPassword, stream);
        FfiConverterBoolean.INSTANCE.Write(value.unlocked, stream);
    }
}




// A vault id paired with its path.
internal record VaultPathFfi (
    string vaultId, 
    string path
) {
}

/// <summary>
/// Converter for VaultPathFfi: vaultId and then path, both plain strings, in the same order in all
/// three methods.
/// </summary>
class FfiConverterTypeVaultPathFfi: FfiConverterRustBuffer<VaultPathFfi> {
    public static FfiConverterTypeVaultPathFfi INSTANCE = new FfiConverterTypeVaultPathFfi();

    public override VaultPathFfi Read(BigEndianStream stream) {
        return new VaultPathFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(VaultPathFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.path)
        );
    }

    public override void Write(VaultPathFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterString.INSTANCE.Write(value.path, stream);
    }
}




// The record for the probe result.
internal record VaultProbe (
    bool isVault, 
    string id
) {
}

/// <summary>
/// Converter for VaultProbe: the isVault flag first, then the id.
/// </summary>
class FfiConverterTypeVaultProbe: FfiConverterRustBuffer<VaultProbe> {
    public static FfiConverterTypeVaultProbe INSTANCE = new FfiConverterTypeVaultProbe();

    /// <summary>
    /// The id is read whatever isVault holds, so the stream carries an id string even for a result
    /// that is not a vault.
    /// </summary>
    public override VaultProbe Read(BigEndianStream stream) {
        return new VaultProbe(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(VaultProbe value) {
        return (
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isVault) +
            FfiConverterString.INSTANCE.AllocationSize(value.id)
        );
    }

    /// <summary>
    /// Writes isVault and then id unconditionally, mirroring Read, so a false flag still emits an
    /// id.
    /// </summary>
    public override void Write(VaultProbe value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.isVault, stream);
        FfiConverterString.INSTANCE.Write(value.id, stream);
    }
}
