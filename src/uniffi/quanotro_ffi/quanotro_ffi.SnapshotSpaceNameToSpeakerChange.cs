/*
 * Four plain records carry values across the native boundary. Each has a converter that reads the
 * record's fields from a stream, reports how many bytes a value needs, and writes the fields back.
 * All three converter methods walk the fields in the record's declaration order and hand each
 * field to the converter for its type. The byte layout is therefore just the fields laid end to
 * end, with no names or tags. A reader gets the right values only if it consumes the fields in
 * exactly the order the writer produced them.
 */
namespace uniffi.quanotro_ffi;

using System.Runtime.CompilerServices;

/// <summary>
/// The positional parameters fix the field order that Read, AllocationSize and Write must follow.
/// All four fields are strings.
/// </summary>
internal record SnapshotSpaceNameFfi (
    string vaultId, 
    string name, 
    string icon, 
    string color
) {
}

internal class FfiConverterTypeSnapshotSpaceNameFfi: FfiConverterRustBuffer<SnapshotSpaceNameFfi> {
    /// <summary>
    /// One shared instance serves all calls. The class declares no instance fields of its own.
    /// </summary>
    public static FfiConverterTypeSnapshotSpaceNameFfi INSTANCE = new FfiConverterTypeSnapshotSpaceNameFfi();

    public override SnapshotSpaceNameFfi Read(BigEndianStream stream) {
        // C# evaluates constructor arguments left to right, so the four reads fill vaultId, name,
        // icon and color in turn. All four fields are strings, so a mismatch with Write's order
        // would not fail. It would silently swap values; for example, icon would come back holding
        // the name.
        return new SnapshotSpaceNameFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each string's own size. It changes with the string contents, so it
    /// is computed for each value rather than stored.
    /// </summary>
    public override int AllocationSize(SnapshotSpaceNameFfi value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.color);
    }

    public override void Write(SnapshotSpaceNameFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.icon, stream);
            FfiConverterString.INSTANCE.Write(value.color, stream);
    }
}





internal record SnapshotSpacePasswordFfi (
    string vaultId, 
    string password
) {
}

internal class FfiConverterTypeSnapshotSpacePasswordFfi: FfiConverterRustBuffer<SnapshotSpacePasswordFfi> {
    public static FfiConverterTypeSnapshotSpacePasswordFfi INSTANCE = new FfiConverterTypeSnapshotSpacePasswordFfi();

    /// <summary>
    /// The first string read becomes vaultId and the second becomes password, matching the order in
    /// Write.
    /// </summary>
    public override SnapshotSpacePasswordFfi Read(BigEndianStream stream) {
        return new SnapshotSpacePasswordFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SnapshotSpacePasswordFfi value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.password);
    }

    public override void Write(SnapshotSpacePasswordFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterString.INSTANCE.Write(value.password, stream);
    }
}





/// <summary>
/// The record mixes types: counts and elapsedMs are unsigned 64-bit, syncRows is the only field
/// that may be null, and issues is a variable-length array placed last.
/// </summary>
internal record SpaceIntegrityReport (
    ulong entries, 
    ulong live, 
    ulong tombstones, 
    ulong attRefLists, 
    ulong bodyFiles, 
    ulong propsFiles, 
    ulong? syncRows, 
    ulong settled, 
    ulong elapsedMs, 
    IntegrityIssue[] issues
) {
}

internal class FfiConverterTypeSpaceIntegrityReport: FfiConverterRustBuffer<SpaceIntegrityReport> {
    public static FfiConverterTypeSpaceIntegrityReport INSTANCE = new FfiConverterTypeSpaceIntegrityReport();

    /// <summary>
    /// The nullable syncRows goes through the optional converter, not the plain one, so a null
    /// value survives the round trip. The issue list is read last, after every fixed field.
    /// </summary>
    public override SpaceIntegrityReport Read(BigEndianStream stream) {
        return new SpaceIntegrityReport(
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterOptionalUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterSequenceTypeIntegrityIssue.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// This size is not fixed. It grows with the number of entries in issues and differs depending
    /// on whether syncRows is null.
    /// </summary>
    public override int AllocationSize(SpaceIntegrityReport value) {
        return
            FfiConverterUInt64.INSTANCE.AllocationSize(value.entries) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.live) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.tombstones) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.attRefLists) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.bodyFiles) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.propsFiles) +
            FfiConverterOptionalUInt64.INSTANCE.AllocationSize(value.syncRows) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.settled) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.elapsedMs) +
            FfiConverterSequenceTypeIntegrityIssue.INSTANCE.AllocationSize(value.issues);
    }

    public override void Write(SpaceIntegrityReport value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.entries, stream);
            FfiConverterUInt64.INSTANCE.Write(value.live, stream);
            FfiConverterUInt64.INSTANCE.Write(value.tombstones, stream);
            FfiConverterUInt64.INSTANCE.Write(value.attRefLists, stream);
            FfiConverterUInt64.INSTANCE.Write(value.bodyFiles, stream);
            FfiConverterUInt64.INSTANCE.Write(value.propsFiles, stream);
            // This write must use the optional converter, matching Read. Writing syncRows with the
            // plain UInt64 converter would shift every later field for the reader.
            FfiConverterOptionalUInt64.INSTANCE.Write(value.syncRows, stream);
            FfiConverterUInt64.INSTANCE.Write(value.settled, stream);
            FfiConverterUInt64.INSTANCE.Write(value.elapsedMs, stream);
            FfiConverterSequenceTypeIntegrityIssue.INSTANCE.Write(value.issues, stream);
    }
}





/// <summary>
/// Two 64-bit times are followed by two 32-bit values. Because the widths differ, swapping the
/// order changes where each field lands in the buffer.
/// </summary>
internal record SpeakerChangeFfi (
    ulong startMs, 
    ulong endMs, 
    uint from, 
    uint to
) {
}

internal class FfiConverterTypeSpeakerChangeFfi: FfiConverterRustBuffer<SpeakerChangeFfi> {
    public static FfiConverterTypeSpeakerChangeFfi INSTANCE = new FfiConverterTypeSpeakerChangeFfi();

    public override SpeakerChangeFfi Read(BigEndianStream stream) {
        // Suppose Write is called on new SpeakerChangeFfi(1000, 2500, 0, 1). These reads then
        // return the same four values, because each read consumes exactly what the matching write
        // produced.
        return new SpeakerChangeFfi(
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SpeakerChangeFfi value) {
        return
            FfiConverterUInt64.INSTANCE.AllocationSize(value.startMs) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.endMs) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.from) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.to);
    }

    /// <summary>
    /// The field order here mirrors Read and AllocationSize.
    /// </summary>
    public override void Write(SpeakerChangeFfi value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.startMs, stream);
            FfiConverterUInt64.INSTANCE.Write(value.endMs, stream);
            FfiConverterUInt32.INSTANCE.Write(value.from, stream);
            FfiConverterUInt32.INSTANCE.Write(value.to, stream);
    }
}
