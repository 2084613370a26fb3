/*
 * Defines four immutable positional records exchanged with the native core, each with a converter
 * that moves it into and out of a flat binary buffer through a BigEndianStream. Each converter
 * reads fields in declaration order, sizes a value as the sum of its fields' sizes, and writes
 * fields in that same order. Every primitive is handed to the shared string, integer and boolean
 * converters. The buffer holds no field names or tags, so a converter's three methods and the
 * native layout must list the same fields in the same order. Each static INSTANCE field gives
 * callers one shared converter for its type.
 */
namespace uniffi.quanotro_ffi;

using System.Text.Json.Nodes;



/// <summary>
/// Positional record, so two backlinks with equal fields compare equal. createdAt travels as a
/// signed 64-bit value, unlike the unsigned counts in the backup records.
/// </summary>
record BacklinkRec (
    string srcId, 
    string title, 
    string linkKind, 
    long createdAt, 
    string createdBy
) {}

class FfiConverterTypeBacklinkRec: FfiConverterRustBuffer<BacklinkRec> {
    public static FfiConverterTypeBacklinkRec INSTANCE = new FfiConverterTypeBacklinkRec();

    /// <summary>
    /// Named arguments do not change evaluation order, because C# evaluates them in the order they
    /// are written. The text order here, not the parameter order, therefore decides which bytes
    /// land in which field, and moving a line silently swaps fields.
    /// </summary>
    public override BacklinkRec Read(BigEndianStream stream) {
        return new BacklinkRec(
            srcId: FfiConverterString.INSTANCE.Read(stream),
            title: FfiConverterString.INSTANCE.Read(stream),
            linkKind: FfiConverterString.INSTANCE.Read(stream),
            createdAt: FfiConverterInt64.INSTANCE.Read(stream),
            createdBy: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes from the same converters that Write uses, so the total follows
    /// Write field for field. For example, if the four strings report 10, 12, 8 and 6 bytes and the
    /// Int64 reports 8, the total is 44. A field added to Write but not here would make the two
    /// disagree.
    /// </summary>
    public override int AllocationSize(BacklinkRec value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.srcId) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterString.INSTANCE.AllocationSize(value.linkKind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdBy)
        );
    }

    /// <summary>
    /// Writes in exactly the order Read consumes. The stream carries no separators, so each later
    /// field is found only because every earlier converter ends where it is expected to.
    /// </summary>
    public override void Write(BacklinkRec value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.srcId, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterString.INSTANCE.Write(value.linkKind, stream);
        FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
        FfiConverterString.INSTANCE.Write(value.createdBy, stream);
    }
}





/// <summary>
/// files, carried and missing are unsigned 32-bit values and bytes is unsigned 64-bit, so a
/// negative count cannot be represented in this record.
/// </summary>
record BackupPointFfi (
    string point, 
    uint files, 
    ulong bytes, 
    uint carried, 
    uint missing
) {}

class FfiConverterTypeBackupPointFfi: FfiConverterRustBuffer<BackupPointFfi> {
    public static FfiConverterTypeBackupPointFfi INSTANCE = new FfiConverterTypeBackupPointFfi();

    /// <summary>
    /// The layout is one string followed by a UInt32, a UInt64 and two more UInt32 values, the same
    /// order Write uses below.
    /// </summary>
    public override BackupPointFfi Read(BigEndianStream stream) {
        return new BackupPointFfi(
            point: FfiConverterString.INSTANCE.Read(stream),
            files: FfiConverterUInt32.INSTANCE.Read(stream),
            bytes: FfiConverterUInt64.INSTANCE.Read(stream),
            carried: FfiConverterUInt32.INSTANCE.Read(stream),
            missing: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(BackupPointFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.point) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.bytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.carried) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.missing)
        );
    }

    public override void Write(BackupPointFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.point, stream);
        FfiConverterUInt32.INSTANCE.Write(value.files, stream);
        FfiConverterUInt64.INSTANCE.Write(value.bytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.carried, stream);
        FfiConverterUInt32.INSTANCE.Write(value.missing, stream);
    }
}




/// <summary>
/// Shares files, bytes, carried and missing with BackupPointFfi but puts name and createdAt first
/// and readable last. The two layouts are not interchangeable, so a buffer must be read with the
/// converter of the type it was written with.
/// </summary>
record BackupPointListingFfi (
    string name, 
    long createdAt, 
    uint files, 
    ulong bytes, 
    uint carried, 
    uint missing, 
    bool readable
) {}

class FfiConverterTypeBackupPointListingFfi: FfiConverterRustBuffer<BackupPointListingFfi> {
    public static FfiConverterTypeBackupPointListingFfi INSTANCE = new FfiConverterTypeBackupPointListingFfi();

    /// <summary>
    /// The Boolean comes last, after the fixed-width numbers, matching its place in Write and
    /// AllocationSize.
    /// </summary>
    public override BackupPointListingFfi Read(BigEndianStream stream) {
        return new BackupPointListingFfi(
            name: FfiConverterString.INSTANCE.Read(stream),
            createdAt: FfiConverterInt64.INSTANCE.Read(stream),
            files: FfiConverterUInt32.INSTANCE.Read(stream),
            bytes: FfiConverterUInt64.INSTANCE.Read(stream),
            carried: FfiConverterUInt32.INSTANCE.Read(stream),
            missing: FfiConverterUInt32.INSTANCE.Read(stream),
            readable: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(BackupPointListingFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.bytes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.carried) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.missing) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.readable)
        );
    }

    public override void Write(BackupPointListingFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
        FfiConverterUInt32.INSTANCE.Write(value.files, stream);
        FfiConverterUInt64.INSTANCE.Write(value.bytes, stream);
        FfiConverterUInt32.INSTANCE.Write(value.carried, stream);
        FfiConverterUInt32.INSTANCE.Write(value.missing, stream);
        FfiConverterBoolean.INSTANCE.Write(value.readable, stream);
    }
}





/// <summary>
/// Unlike the other three records, this layout begins with a Boolean rather than a string. Its two
/// timestamps are signed Int64 values, while retentionDays is unsigned.
/// </summary>
record BackupPrefsFfi (
    bool enabled, 
    string dest, 
    uint retentionDays, 
    long enabledAt, 
    long lastSnapshotAt, 
    string lastSnapshotPath
) {}

class FfiConverterTypeBackupPrefsFfi: FfiConverterRustBuffer<BackupPrefsFfi> {
    public static FfiConverterTypeBackupPrefsFfi INSTANCE = new FfiConverterTypeBackupPrefsFfi();

    /// <summary>
    /// Order is Boolean, string, UInt32, two Int64 values, then a string, and AllocationSize and
    /// Write follow the same sequence.
    /// </summary>
    public override BackupPrefsFfi Read(BigEndianStream stream) {
        return new BackupPrefsFfi(
            enabled: FfiConverterBoolean.INSTANCE.Read(stream),
            dest: FfiConverterString.INSTANCE.Read(stream),
            retentionDays: FfiConverterUInt32.INSTANCE.Read(stream),
            enabledAt: FfiConverterInt64.INSTANCE.Read(stream),
            lastSnapshotAt: FfiConverterInt64.INSTANCE.Read(stream),
            lastSnapshotPath: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(BackupPrefsFfi value) {
        return (
            FfiConverterBoolean.INSTANCE.AllocationSize(value.enabled) +
            FfiConverterString.INSTANCE.AllocationSize(value.dest) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.retentionDays) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.enabledAt) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastSnapshotAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.lastSnapshotPath)
        );
    }

    /// <summary>
    /// The write order must stay identical to Read above, with lastSnapshotPath as the final value
    /// in the buffer.
    /// </summary>
    public override void Write(BackupPrefsFfi value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.enabled, stream);
        FfiConverterString.INSTANCE.Write(value.dest, stream);
        FfiConverterUInt32.INSTANCE.Write(value.retentionDays, stream);
        FfiConverterInt64.INSTANCE.Write(value.enabledAt, stream);
        FfiConverterInt64.INSTANCE.Write(value.lastSnapshotAt, stream);
        FfiConverterString.INSTANCE.Write(value.lastSnapshotPath, stream);
    }
}
