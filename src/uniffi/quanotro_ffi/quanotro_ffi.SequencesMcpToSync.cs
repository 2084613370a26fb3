/*
 * Converts arrays of fourteen record types to and from a length-prefixed layout for passing
 * through a RustBuffer: each class writes a 4-byte element count, then each element encoded by
 * that element type's own converter, and reads the same layout back. Each class has one static
 * INSTANCE and hands every per-element step to the matching FfiConverterType…INSTANCE, so the
 * sequence layer adds only the count. AllocationSize mirrors Write byte for byte, so a size
 * computed from it equals what Write emits. A null array and an empty array both encode as a zero
 * count, and both decode to an empty array.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.CompilerServices;



namespace uniffi.quanotro_ffi;

/// <summary>
/// Converter for McpClientFfi arrays. The layout is a 4-byte count, then that many McpClientFfi
/// encodings back to back, with no separators and no per-element length, so Read depends on the
/// element converter consuming exactly its own bytes.
/// </summary>
internal class FfiConverterSequenceTypeMcpClientFfi: FfiConverterRustBuffer<McpClientFfi[]> {
    /// <summary>
    /// The class declares no instance fields besides this static one, so one shared object carries
    /// no per-call state.
    /// </summary>
    public static FfiConverterSequenceTypeMcpClientFfi INSTANCE = new FfiConverterSequenceTypeMcpClientFfi();

    /// <summary>
    /// Reads the count first, then that many elements, leaving the stream just past the whole
    /// sequence.
    /// </summary>
    public override McpClientFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns an empty array at once, without touching the element converter.
        // Because Write emits zero for null too, a null array comes back as empty, not null.
        if (length == 0) {
            return [];
        }
        // The array is sized from the count before any element is read. A negative count makes
        // this allocation throw OverflowException.
        var result = new McpClientFfi [length];
        // The method group is bound to a delegate once, outside the loop, so every iteration calls
        // the same element reader.
        Func<BigEndianStream, McpClientFfi> readerFn = FfiConverterTypeMcpClientFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Elements fill from index 0 upward in stream order. For example, a count of 3 reads
            // into result[0], result[1] and result[2], in the order Write emitted them.
            result[i] = readerFn(stream);
        }
        return result;
    }

    /// <summary>
    /// Returns the byte count Write will produce: the 4-byte count plus the sum of each element's
    /// own size.
    /// </summary>
    public override int AllocationSize(McpClientFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        // Null costs only the count field, matching Write, which emits a single zero count and
        // nothing else.
        if (value == null) {
            return sizeForLength;
        }
        Func<McpClientFfi, int> allocationSizeFn = FfiConverterTypeMcpClientFfi.INSTANCE.AllocationSize;
        // Enumerable.Sum over ints is checked, so a total past int.MaxValue throws
        // OverflowException instead of wrapping. For example, elements of 10, 12 and 8 bytes sum
        // to 30, and the method returns 34.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(McpClientFfi[] value, BigEndianStream stream) {
        if (value == null) {
            // A null array is encoded as count 0, which Read turns into an empty array.
            stream.WriteInt(0);
        } else {
            // The count must come before the elements, because Read sizes its result from it
            // before reading any element.
            stream.WriteInt(value.Length);
            Action<McpClientFfi, BigEndianStream> writerFn = FfiConverterTypeMcpClientFfi.INSTANCE.Write;
            // Element writes must follow index order, since Read assigns elements by position with
            // nothing to tag them.
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Same count-then-elements layout, with each MigrationNeedFfi encoded by
/// FfiConverterTypeMigrationNeedFfi.
/// </summary>
internal class FfiConverterSequenceTypeMigrationNeedFfi: FfiConverterRustBuffer<MigrationNeedFfi[]> {
    public static FfiConverterSequenceTypeMigrationNeedFfi INSTANCE = new FfiConverterSequenceTypeMigrationNeedFfi();

    public override MigrationNeedFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // In this layout no element bytes follow a zero count, so returning here keeps the stream
        // aligned for whatever is read next.
        if (length == 0) {
            return [];
        }
        // Allocation comes before any element is read, so the count must be non-negative; a
        // negative value throws here.
        var result = new MigrationNeedFfi [length];
        Func<BigEndianStream, MigrationNeedFfi> readerFn = FfiConverterTypeMigrationNeedFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(MigrationNeedFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<MigrationNeedFfi, int> allocationSizeFn = FfiConverterTypeMigrationNeedFfi.INSTANCE.AllocationSize;
        // An empty array sums to 0 here and yields 4, the same size as the null branch.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(MigrationNeedFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // For an empty array this writes count 0 and the element loop writes nothing, giving
            // the same 4 bytes as the null branch.
            stream.WriteInt(value.Length);
            Action<MigrationNeedFfi, BigEndianStream> writerFn = FfiConverterTypeMigrationNeedFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for NoteChildFfi arrays, passing each element to
/// FfiConverterTypeNoteChildFfi.INSTANCE.
/// </summary>
internal class FfiConverterSequenceTypeNoteChildFfi: FfiConverterRustBuffer<NoteChildFfi[]> {
    public static FfiConverterSequenceTypeNoteChildFfi INSTANCE = new FfiConverterSequenceTypeNoteChildFfi();

    public override NoteChildFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new NoteChildFfi [length];
        // The element converter is fetched from its static INSTANCE field each time this statement
        // runs, not cached in this class.
        Func<BigEndianStream, NoteChildFfi> readerFn = FfiConverterTypeNoteChildFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(NoteChildFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<NoteChildFfi, int> allocationSizeFn = FfiConverterTypeNoteChildFfi.INSTANCE.AllocationSize;
        // Each element is sized on its own, so no fixed per-element width is assumed; the total is
        // not just the count times a constant.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(NoteChildFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // Writing value.Length keeps the count and the number of elements that follow equal,
            // which Read relies on.
            stream.WriteInt(value.Length);
            Action<NoteChildFfi, BigEndianStream> writerFn = FfiConverterTypeNoteChildFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for OrphanAttachment arrays; its layout, null handling and empty handling match the
/// other sequence converters in this file.
/// </summary>
internal class FfiConverterSequenceTypeOrphanAttachment: FfiConverterRustBuffer<OrphanAttachment[]> {
    public static FfiConverterSequenceTypeOrphanAttachment INSTANCE = new FfiConverterSequenceTypeOrphanAttachment();

    public override OrphanAttachment[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // An empty sequence decodes to a zero-length array, never null.
        if (length == 0) {
            return [];
        }
        var result = new OrphanAttachment [length];
        Func<BigEndianStream, OrphanAttachment> readerFn = FfiConverterTypeOrphanAttachment.INSTANCE.Read;
        // Each call to readerFn advances the stream past one OrphanAttachment before the next
        // index is filled.
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(OrphanAttachment[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<OrphanAttachment, int> allocationSizeFn = FfiConverterTypeOrphanAttachment.INSTANCE.AllocationSize;
        // Two attachments of 20 bytes each give 40, so the method returns 44.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(OrphanAttachment[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // The count is written with WriteInt, which AllocationSize budgets as 4 bytes.
            stream.WriteInt(value.Length);
            Action<OrphanAttachment, BigEndianStream> writerFn = FfiConverterTypeOrphanAttachment.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for PeerAdFfi arrays: a 4-byte count, then each PeerAdFfi in order.
/// </summary>
internal class FfiConverterSequenceTypePeerAdFfi: FfiConverterRustBuffer<PeerAdFfi[]> {
    public static FfiConverterSequenceTypePeerAdFfi INSTANCE = new FfiConverterSequenceTypePeerAdFfi();

    public override PeerAdFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // After a zero count the stream sits right after the 4 count bytes, ready for the next
        // value.
        if (length == 0) {
            return [];
        }
        var result = new PeerAdFfi [length];
        Func<BigEndianStream, PeerAdFfi> readerFn = FfiConverterTypePeerAdFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(PeerAdFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<PeerAdFfi, int> allocationSizeFn = FfiConverterTypePeerAdFfi.INSTANCE.AllocationSize;
        // Any element whose size makes the checked sum overflow throws OverflowException, and no
        // size is returned.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(PeerAdFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<PeerAdFfi, BigEndianStream> writerFn = FfiConverterTypePeerAdFfi.INSTANCE.Write;
            // Each element is written straight after the previous one, so Read must decode them
            // with the same element converter to stay aligned.
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for PendingDeviceFfi arrays using the shared count-then-elements layout.
/// </summary>
internal class FfiConverterSequenceTypePendingDeviceFfi: FfiConverterRustBuffer<PendingDeviceFfi[]> {
    public static FfiConverterSequenceTypePendingDeviceFfi INSTANCE = new FfiConverterSequenceTypePendingDeviceFfi();

    public override PendingDeviceFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // The array has exactly count slots, and the loop below fills every one of them.
        var result = new PendingDeviceFfi [length];
        Func<BigEndianStream, PendingDeviceFfi> readerFn = FfiConverterTypePendingDeviceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(PendingDeviceFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<PendingDeviceFfi, int> allocationSizeFn = FfiConverterTypePendingDeviceFfi.INSTANCE.AllocationSize;
        // The sizes come from FfiConverterTypePendingDeviceFfi, so a change to that element layout
        // changes this total with no edit here.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(PendingDeviceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<PendingDeviceFfi, BigEndianStream> writerFn = FfiConverterTypePendingDeviceFfi.INSTANCE.Write;
            // Items go out through FfiConverterTypePendingDeviceFfi.INSTANCE.Write, the
            // counterpart of the reader used in Read.
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for RosterReviewFfi arrays: a 4-byte count, then each element.
/// </summary>
internal class FfiConverterSequenceTypeRosterReviewFfi: FfiConverterRustBuffer<RosterReviewFfi[]> {
    public static FfiConverterSequenceTypeRosterReviewFfi INSTANCE = new FfiConverterSequenceTypeRosterReviewFfi();

    public override RosterReviewFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Zero means no elements follow, so an empty array is returned without consulting the
        // element converter.
        if (length == 0) {
            return [];
        }
        var result = new RosterReviewFfi [length];
        Func<BigEndianStream, RosterReviewFfi> readerFn = FfiConverterTypeRosterReviewFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(RosterReviewFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<RosterReviewFfi, int> allocationSizeFn = FfiConverterTypeRosterReviewFfi.INSTANCE.AllocationSize;
        // For example, one 16-byte element gives 4 + 16 = 20.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(RosterReviewFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // The stored count is the array length, which Read uses both to allocate and to bound
            // its loop.
            stream.WriteInt(value.Length);
            Action<RosterReviewFfi, BigEndianStream> writerFn = FfiConverterTypeRosterReviewFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SectionGrantFfi arrays, delegating each element to
/// FfiConverterTypeSectionGrantFfi.
/// </summary>
internal class FfiConverterSequenceTypeSectionGrantFfi: FfiConverterRustBuffer<SectionGrantFfi[]> {
    public static FfiConverterSequenceTypeSectionGrantFfi INSTANCE = new FfiConverterSequenceTypeSectionGrantFfi();

    public override SectionGrantFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // A negative count throws OverflowException at this allocation, before any element is
        // read.
        var result = new SectionGrantFfi [length];
        Func<BigEndianStream, SectionGrantFfi> readerFn = FfiConverterTypeSectionGrantFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SectionGrantFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SectionGrantFfi, int> allocationSizeFn = FfiConverterTypeSectionGrantFfi.INSTANCE.AllocationSize;
        // The result must match what Write emits for the same array, including the 4-byte count.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SectionGrantFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // Null and empty arrays both reach the stream as a single zero count.
            stream.WriteInt(value.Length);
            Action<SectionGrantFfi, BigEndianStream> writerFn = FfiConverterTypeSectionGrantFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SeveredRefEvent arrays in the same count-prefixed layout.
/// </summary>
internal class FfiConverterSequenceTypeSeveredRefEvent: FfiConverterRustBuffer<SeveredRefEvent[]> {
    public static FfiConverterSequenceTypeSeveredRefEvent INSTANCE = new FfiConverterSequenceTypeSeveredRefEvent();

    public override SeveredRefEvent[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new SeveredRefEvent [length];
        // Element decoding is left to FfiConverterTypeSeveredRefEvent; this class only repeats it
        // count times.
        Func<BigEndianStream, SeveredRefEvent> readerFn = FfiConverterTypeSeveredRefEvent.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SeveredRefEvent[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SeveredRefEvent, int> allocationSizeFn = FfiConverterTypeSeveredRefEvent.INSTANCE.AllocationSize;
        // The sum covers every element, so an array of 5 elements that are each 8 bytes returns
        // 44.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SeveredRefEvent[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SeveredRefEvent, BigEndianStream> writerFn = FfiConverterTypeSeveredRefEvent.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SpeakerChangeFfi arrays: a 4-byte count, then that many encoded elements.
/// </summary>
internal class FfiConverterSequenceTypeSpeakerChangeFfi: FfiConverterRustBuffer<SpeakerChangeFfi[]> {
    public static FfiConverterSequenceTypeSpeakerChangeFfi INSTANCE = new FfiConverterSequenceTypeSpeakerChangeFfi();

    public override SpeakerChangeFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new SpeakerChangeFfi [length];
        Func<BigEndianStream, SpeakerChangeFfi> readerFn = FfiConverterTypeSpeakerChangeFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Elements keep their stream order, so the decoded array keeps the order it was
            // written in.
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SpeakerChangeFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SpeakerChangeFfi, int> allocationSizeFn = FfiConverterTypeSpeakerChangeFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SpeakerChangeFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // The count is written first, before any element, as Read expects.
            stream.WriteInt(value.Length);
            Action<SpeakerChangeFfi, BigEndianStream> writerFn = FfiConverterTypeSpeakerChangeFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SpeechModelFfi arrays, delegating each element to FfiConverterTypeSpeechModelFfi.
/// </summary>
internal class FfiConverterSequenceTypeSpeechModelFfi: FfiConverterRustBuffer<SpeechModelFfi[]> {
    public static FfiConverterSequenceTypeSpeechModelFfi INSTANCE = new FfiConverterSequenceTypeSpeechModelFfi();

    public override SpeechModelFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns an empty array, so callers get a zero-length array instead of null.
        if (length == 0) {
            return [];
        }
        var result = new SpeechModelFfi [length];
        Func<BigEndianStream, SpeechModelFfi> readerFn = FfiConverterTypeSpeechModelFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SpeechModelFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SpeechModelFfi, int> allocationSizeFn = FfiConverterTypeSpeechModelFfi.INSTANCE.AllocationSize;
        // A null array never reaches this line; it was sized as 4 above.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SpeechModelFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SpeechModelFfi, BigEndianStream> writerFn = FfiConverterTypeSpeechModelFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for StaleDeviceFfi arrays in the count-prefixed layout.
/// </summary>
internal class FfiConverterSequenceTypeStaleDeviceFfi: FfiConverterRustBuffer<StaleDeviceFfi[]> {
    public static FfiConverterSequenceTypeStaleDeviceFfi INSTANCE = new FfiConverterSequenceTypeStaleDeviceFfi();

    public override StaleDeviceFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // The result length is fixed by the count read above and is not checked against how many
        // bytes remain.
        var result = new StaleDeviceFfi [length];
        Func<BigEndianStream, StaleDeviceFfi> readerFn = FfiConverterTypeStaleDeviceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(StaleDeviceFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<StaleDeviceFfi, int> allocationSizeFn = FfiConverterTypeStaleDeviceFfi.INSTANCE.AllocationSize;
        // The element sizes come from FfiConverterTypeStaleDeviceFfi.AllocationSize, which must
        // agree with that converter's Write for this total to hold.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(StaleDeviceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<StaleDeviceFfi, BigEndianStream> writerFn = FfiConverterTypeStaleDeviceFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SyncDeletedDocFfi arrays: a 4-byte count, then each element.
/// </summary>
internal class FfiConverterSequenceTypeSyncDeletedDocFfi: FfiConverterRustBuffer<SyncDeletedDocFfi[]> {
    public static FfiConverterSequenceTypeSyncDeletedDocFfi INSTANCE = new FfiConverterSequenceTypeSyncDeletedDocFfi();

    public override SyncDeletedDocFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new SyncDeletedDocFfi [length];
        Func<BigEndianStream, SyncDeletedDocFfi> readerFn = FfiConverterTypeSyncDeletedDocFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Element i is read only after element i-1 has been fully consumed from the stream.
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SyncDeletedDocFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SyncDeletedDocFfi, int> allocationSizeFn = FfiConverterTypeSyncDeletedDocFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SyncDeletedDocFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // Writing the count ahead of the elements lets Read allocate the whole array before
            // decoding any element.
            stream.WriteInt(value.Length);
            Action<SyncDeletedDocFfi, BigEndianStream> writerFn = FfiConverterTypeSyncDeletedDocFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
/// <summary>
/// Converter for SyncDeviceFfi arrays, the last of the sequence converters here, with the same
/// layout.
/// </summary>
internal class FfiConverterSequenceTypeSyncDeviceFfi: FfiConverterRustBuffer<SyncDeviceFfi[]> {
    public static FfiConverterSequenceTypeSyncDeviceFfi INSTANCE = new FfiConverterSequenceTypeSyncDeviceFfi();

    public override SyncDeviceFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new SyncDeviceFfi [length];
        // The element reader comes from FfiConverterTypeSyncDeviceFfi.INSTANCE, the same converter
        // whose Write is used below.
        Func<BigEndianStream, SyncDeviceFfi> readerFn = FfiConverterTypeSyncDeviceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SyncDeviceFfi[] value) {
        // Get the size of the length field.
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        Func<SyncDeviceFfi, int> allocationSizeFn = FfiConverterTypeSyncDeviceFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // An empty array returns 4 here, and Write then emits just the zero count.
        return sizeForLength + sizeForItems;
    }

    public override void Write(SyncDeviceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SyncDeviceFfi, BigEndianStream> writerFn = FfiConverterTypeSyncDeviceFfi.INSTANCE.Write;
            // Each SyncDeviceFfi goes out in index order, right after the count, matching the
            // positions Read fills.
            value.ForEach(item => writerFn(item, stream));
        }
    }
}
