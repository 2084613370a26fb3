/*
 * Turns search-related records into a big-endian byte layout and back, so they can cross the
 * boundary with the native core. Each record has one converter class with three matching methods:
 * Read builds the record from a stream, Write puts its fields out in a fixed order, and
 * AllocationSize adds up the size of every field Write emits. All three methods follow the same
 * field order as the record's constructor, and nested values go to the converters for strings,
 * numbers, optionals and sequences. The converters keep no state of their own, so their shared
 * INSTANCE objects can be reused for every call.
 */
using System;

namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Reads and writes the notes list, then the attachment hits, then the attachmentsState string,
    /// in that order; the other side must use the same order.
    /// </summary>
    internal class FfiConverterTypeAttachmentSearchResults: FfiConverterRustBuffer<AttachmentSearchResults> {
        public static FfiConverterTypeAttachmentSearchResults INSTANCE = new FfiConverterTypeAttachmentSearchResults();

        /// <summary>
        /// The reads run as constructor arguments, which are evaluated left to right, so the stream
        /// is consumed in the order notes, attachments, attachmentsState.
        /// </summary>
        public override AttachmentSearchResults Read(BigEndianStream stream) {
            return new AttachmentSearchResults(
                FfiConverterSequenceTypeDocMeta.INSTANCE.Read(stream),
                FfiConverterSequenceTypeAttachmentHit.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Adds up the size of each field. If a field is added to Write, it must also be added
        /// here, or the total will not match what Write emits.
        /// </summary>
        public override int AllocationSize(AttachmentSearchResults value) {
            return 
                FfiConverterSequenceTypeDocMeta.INSTANCE.AllocationSize(value.notes) +
                FfiConverterSequenceTypeAttachmentHit.INSTANCE.AllocationSize(value.attachments) +
                FfiConverterString.INSTANCE.AllocationSize(value.attachmentsState);
        }

        public override void Write(AttachmentSearchResults value, BigEndianStream stream) {
            FfiConverterSequenceTypeDocMeta.INSTANCE.Write(value.notes, stream);
            FfiConverterSequenceTypeAttachmentHit.INSTANCE.Write(value.attachments, stream);
            FfiConverterString.INSTANCE.Write(value.attachmentsState, stream);
        }
    }
    
    /// <summary>
    /// All three members are nullable, so any of them can be left out; each one goes through an
    /// optional converter rather than a plain one.
    /// </summary>
    internal record AttachmentSearchScope (
        string[]? folderIds, 
        Int64? updatedFrom, 
        Int64? updatedTo
    ) {
        /// <summary>
        /// Because the record holds an array, record equality compares the array by reference, not
        /// by its contents.
        /// </summary>
        public string[]? folderIds { get; init; } = folderIds;
        public Int64? updatedFrom { get; init; } = updatedFrom;
        public Int64? updatedTo { get; init; } = updatedTo;
        
    }
    
    internal class FfiConverterTypeAttachmentSearchScope: FfiConverterRustBuffer<AttachmentSearchScope> {
        public static FfiConverterTypeAttachmentSearchScope INSTANCE = new FfiConverterTypeAttachmentSearchScope();

        /// <summary>
        /// Both timestamps use the same converter, so swapping updatedFrom and updatedTo here would
        /// still read without error but would quietly swap the range.
        /// </summary>
        public override AttachmentSearchScope Read(BigEndianStream stream) {
            return new AttachmentSearchScope(
                FfiConverterOptionalSequenceString.INSTANCE.Read(stream),
                FfiConverterOptionalInt64.INSTANCE.Read(stream),
                FfiConverterOptionalInt64.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Adds up the sizes in the same order as Write: folder list, then updatedFrom, then
        /// updatedTo.
        /// </summary>
        public override int AllocationSize(AttachmentSearchScope value) {
            return 
                FfiConverterOptionalSequenceString.INSTANCE.AllocationSize(value.folderIds) +
                FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.updatedFrom) +
                FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.updatedTo);
        }

        public override void Write(AttachmentSearchScope value, BigEndianStream stream) {
            FfiConverterOptionalSequenceString.INSTANCE.Write(value.folderIds, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.updatedFrom, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.updatedTo, stream);
        }
    }
    
    /// <summary>
    /// Holds the details of one attachment's extracted text. holders is a nested sequence, and
    /// chars is unsigned while size is signed, so they use different converters.
    /// </summary>
    internal record AttachmentTextInfo (
        string id, 
        string name, 
        string kind, 
        Int64 size, 
        AttachmentHolder[] holders, 
        string status, 
        ulong chars
    ) {
        public string id { get; init; } = id;
        public string name { get; init; } = name;
        public string kind { get; init; } = kind;
        public Int64 size { get; init; } = size;
        /// <summary>
        /// Reading this array goes through the AttachmentHolder sequence converter, so its layout
        /// depends on that converter's own field order.
        /// </summary>
        public AttachmentHolder[] holders { get; init; } = holders;
        public string status { get; init; } = status;
        public ulong chars { get; init; } = chars;
        
    }
    
    internal class FfiConverterTypeAttachmentTextInfo: FfiConverterRustBuffer<AttachmentTextInfo> {
        public static FfiConverterTypeAttachmentTextInfo INSTANCE = new FfiConverterTypeAttachmentTextInfo();

        /// <summary>
        /// The first three fields are all strings, so the stream alone cannot tell them apart. Only
        /// their position keeps id, name and kind in the right places.
        /// </summary>
        public override AttachmentTextInfo Read(BigEndianStream stream) {
            return new AttachmentTextInfo(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterSequenceTypeAttachmentHolder.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Each field's size comes from the converter Write uses for that field, so a change of
        /// type must be made in both places.
        /// </summary>
        public override int AllocationSize(AttachmentTextInfo value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.name) +
                FfiConverterString.INSTANCE.AllocationSize(value.kind) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.size) +
                FfiConverterSequenceTypeAttachmentHolder.INSTANCE.AllocationSize(value.holders) +
                FfiConverterString.INSTANCE.AllocationSize(value.status) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.chars);
        }

        /// <summary>
        /// Write order is id, name, kind, size, holders, status, chars. It must stay the same as
        /// the argument order in Read.
        /// </summary>
        public override void Write(AttachmentTextInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.size, stream);
            FfiConverterSequenceTypeAttachmentHolder.INSTANCE.Write(value.holders, stream);
            FfiConverterString.INSTANCE.Write(value.status, stream);
            FfiConverterUInt64.INSTANCE.Write(value.chars, stream);
        }
    }
    
    /// <summary>
    /// Holds one slice of an attachment's text, starting at offset, out of totalChars in total;
    /// nextOffset is nullable and truncated is a separate flag.
    /// </summary>
    internal record AttachmentTextPage (
        string id, 
        string status, 
        string text, 
        ulong offset, 
        ulong totalChars, 
        ulong? nextOffset, 
        bool truncated
    ) {
        public string id { get; init; } = id;
        public string status { get; init; } = status;
        public string text { get; init; } = text;
        public ulong offset { get; init; } = offset;
        public ulong totalChars { get; init; } = totalChars;
        /// <summary>
        /// Nullable, so it is written through the optional UInt64 converter, unlike offset and
        /// totalChars.
        /// </summary>
        public ulong? nextOffset { get; init; } = nextOffset;
        public bool truncated { get; init; } = truncated;
        
    }
    
    internal class FfiConverterTypeAttachmentTextPage: FfiConverterRustBuffer<AttachmentTextPage> {
        public static FfiConverterTypeAttachmentTextPage INSTANCE = new FfiConverterTypeAttachmentTextPage();

        /// <summary>
        /// offset and totalChars are both UInt64. If they were swapped in Write but not here, a
        /// page written as (offset 200, totalChars 5000) would read back as offset 5000 and
        /// totalChars 200, with no error.
        /// </summary>
        public override AttachmentTextPage Read(BigEndianStream stream) {
            return new AttachmentTextPage(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterOptionalUInt64.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Uses the optional converter for nextOffset, matching Write, so the size it counts
        /// includes whatever that converter writes for a null value.
        /// </summary>
        public override int AllocationSize(AttachmentTextPage value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.status) +
                FfiConverterString.INSTANCE.AllocationSize(value.text) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.offset) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.totalChars) +
                FfiConverterOptionalUInt64.INSTANCE.AllocationSize(value.nextOffset) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.truncated);
        }

        /// <summary>
        /// The same seven-field order as Read, ending with the truncated flag.
        /// </summary>
        public override void Write(AttachmentTextPage value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.status, stream);
            FfiConverterString.INSTANCE.Write(value.text, stream);
            FfiConverterUInt64.INSTANCE.Write(value.offset, stream);
            FfiConverterUInt64.INSTANCE.Write(value.totalChars, stream);
            FfiConverterOptionalUInt64.INSTANCE.Write(value.nextOffset, stream);
            FfiConverterBoolean.INSTANCE.Write(value.truncated, stream);
        }
    }
    
    /// <summary>
    /// Counts of total and done items, plus two separate flags; nothing here ties done to total or
    /// keeps running and waiting from being set together.
    /// </summary>
    internal record AttachmentTextProgress (
        uint total, 
        uint done, 
        bool running, 
        bool waiting
    ) {
        public uint total { get; init; } = total;
        public uint done { get; init; } = done;
        public bool running { get; init; } = running;
        public bool waiting { get; init; } = waiting;
        
    }
    
    internal class FfiConverterTypeAttachmentTextProgress: FfiConverterRustBuffer<AttachmentTextProgress> {
        public static FfiConverterTypeAttachmentTextProgress INSTANCE = new FfiConverterTypeAttachmentTextProgress();

        /// <summary>
        /// total is read before done. Both are UInt32, so only their order keeps them from being
        /// swapped.
        /// </summary>
        public override AttachmentTextProgress Read(BigEndianStream stream) {
            return new AttachmentTextProgress(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// The size is the two UInt32 sizes plus the two Boolean sizes.
        /// </summary>
        public override int AllocationSize(AttachmentTextProgress value) {
            return 
                FfiConverterUInt32.INSTANCE.AllocationSize(value.total) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.done) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.running) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.waiting);
        }

        /// <summary>
        /// The field order here is total, done, running, waiting, and Read must consume the stream
        /// in the same order.
        /// </summary>
        public override void Write(AttachmentTextProgress value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.total, stream);
            FfiConverterUInt32.INSTANCE.Write(value.done, stream);
            FfiConverterBoolean.INSTANCE.Write(value.running, stream);
            FfiConverterBoolean.INSTANCE.Write(value.waiting, stream);
        }
    }
    
}
