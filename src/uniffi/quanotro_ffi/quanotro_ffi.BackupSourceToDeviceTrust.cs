/*
 * Defines data records passed across the native boundary, and converters that turn three of them
 * into bytes and back. Each converter's Read, AllocationSize and Write visit the record's fields
 * in one fixed order and hand each field to a per-type converter. The bytes carry no field names,
 * so position alone decides which bytes belong to which field. Each converter has a single shared
 * INSTANCE, and the converters shown keep no state of their own.
 */
namespace uniffi.quanotro_ffi;

using System;
using System.Runtime.CompilerServices;

#pragma warning disable CS8500 // This takes the address of, gets the size of, or declares a pointer to a managed type
#pragma warning disable CS8981 // The type name only contains lower-cased ascii characters. Such names may become reserved for the language.

/// <summary>
/// Positional record, so equality compares deviceDir, vaultId and points by value; the converter
/// below reads and writes them in this same order.
/// </summary>
internal record BackupSourceFfi (
string deviceDir
, 
string vaultId
, 
uint points
) : IEquatable<BackupSourceFfi> {
}

internal class FfiConverterTypeBackupSourceFfi: FfiConverterRustBuffer<BackupSourceFfi> {
    public static FfiConverterTypeBackupSourceFfi INSTANCE = new FfiConverterTypeBackupSourceFfi();

    /// <summary>
    /// The first string becomes deviceDir and the second vaultId purely by position, so swapping
    /// these two lines still compiles but silently exchanges the values.
    /// </summary>
    public override BackupSourceFfi Read(BigEndianStream stream) {
        return new BackupSourceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
            );
    }

    /// <summary>
    /// The total is the sum of each field's size from the same converters Write uses, so a field
    /// added to Write but not here would make the two disagree.
    /// </summary>
    public override int AllocationSize(BackupSourceFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.deviceDir) +
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.points);
    }

    public override void Write(BackupSourceFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceDir, stream);
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterUInt32.INSTANCE.Write(value.points, stream);
    }
}

/// <summary>
/// lastError and scopeError are the only nullable fields and go through the optional-string
/// converter, while vaultId uses the plain one.
/// </summary>
internal record BackupSpaceStatusFfi (
string vaultId
, 
long lastSuccessMs
, 
string? lastError
, 
uint carried
, 
uint missing
, 
ulong bytesUsed
, 
bool skippedLocked
, 
bool due
, 
bool warn
, 
string? scopeError
) : IEquatable<BackupSpaceStatusFfi> {
}

internal class FfiConverterTypeBackupSpaceStatusFfi: FfiConverterRustBuffer<BackupSpaceStatusFfi> {
    public static FfiConverterTypeBackupSpaceStatusFfi INSTANCE = new FfiConverterTypeBackupSpaceStatusFfi();

    /// <summary>
    /// Order is string, signed 64-bit, optional string, two unsigned 32-bit, unsigned 64-bit, three
    /// booleans, optional string, exactly as in Write. In the runs of same-typed fields (carried
    /// and missing; skippedLocked, due and warn), a reordering would go unnoticed by the compiler.
    /// </summary>
    public override BackupSpaceStatusFfi Read(BigEndianStream stream) {
        return new BackupSpaceStatusFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
            );
    }

    public override int AllocationSize(BackupSpaceStatusFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastSuccessMs) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.lastError) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.carried) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.missing) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.bytesUsed) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.skippedLocked) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.due) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.warn) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.scopeError);
    }

    /// <summary>
    /// Must stay in step with Read and AllocationSize, so a new field goes at the same position in
    /// all three and in the record's parameter list.
    /// </summary>
    public override void Write(BackupSpaceStatusFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterInt64.INSTANCE.Write(value.lastSuccessMs, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.lastError, stream);
        FfiConverterUInt32.INSTANCE.Write(value.carried, stream);
        FfiConverterUInt32.INSTANCE.Write(value.missing, stream);
        FfiConverterUInt64.INSTANCE.Write(value.bytesUsed, stream);
        FfiConverterBoolean.INSTANCE.Write(value.skippedLocked, stream);
        FfiConverterBoolean.INSTANCE.Write(value.due, stream);
        FfiConverterBoolean.INSTANCE.Write(value.warn, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.scopeError, stream);
    }
}

/// <summary>
/// Record equality compares joinState and lineage by array reference, not content, so two instances
/// holding separate arrays with the same bytes compare unequal.
/// </summary>
internal record CoEditOpenFfi (
ulong sessionId
, 
string role
, 
byte[]? joinState
, 
byte[]? lineage
, 
bool seed
, 
string userJson
) : IEquatable<CoEditOpenFfi> {
}

internal class FfiConverterTypeCoEditOpenFfi: FfiConverterRustBuffer<CoEditOpenFfi> {
    public static FfiConverterTypeCoEditOpenFfi INSTANCE = new FfiConverterTypeCoEditOpenFfi();

    /// <summary>
    /// Both byte arrays use the optional converter, so either may come back null. They are read
    /// back to back with the same type, so only their order here keeps join state and lineage
    /// apart.
    /// </summary>
    public override CoEditOpenFfi Read(BigEndianStream stream) {
        return new CoEditOpenFfi(
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalByteArray.INSTANCE.Read(stream),
            FfiConverterOptionalByteArray.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
            );
    }

    public override int AllocationSize(CoEditOpenFfi value) {
        return 
            FfiConverterUInt64.INSTANCE.AllocationSize(value.sessionId) +
            FfiConverterString.INSTANCE.AllocationSize(value.role) +
            FfiConverterOptionalByteArray.INSTANCE.AllocationSize(value.joinState) +
            FfiConverterOptionalByteArray.INSTANCE.AllocationSize(value.lineage) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.seed) +
            FfiConverterString.INSTANCE.AllocationSize(value.userJson);
    }

    public override void Write(CoEditOpenFfi value, BigEndianStream stream) {
        FfiConverterUInt64.INSTANCE.Write(value.sessionId, stream);
        FfiConverterString.INSTANCE.Write(value.role, stream);
        FfiConverterOptionalByteArray.INSTANCE.Write(value.joinState, stream);
        FfiConverterOptionalByteArray.INSTANCE.Write(value.lineage, stream);
        FfiConverterBoolean.INSTANCE.Write(value.seed, stream);
        FfiConverterString.INSTANCE.Write(value.userJson, stream);
    }
}

/// <summary>
/// The three flags are independent, and nothing here stops authenticated, revoked and pending from
/// all being true at once.
/// </summary>
internal record DeviceTrustFfi (
string deviceId
, 
string email
, 
string name
, 
string platform
, 
bool authenticated
, 
bool revoked
, 
bool pending
) : IEquatable<DeviceTrustFfi> {
}
