/*
 * Defines plain records for values passed between the app and its native library, each paired with
 * a converter that moves it into and out of a byte stream. Each converter's Read builds the record
 * by reading fields in declaration order. AllocationSize adds up each field's encoded size so the
 * caller can size the buffer. Write emits the fields in that same order, and all three must agree.
 * Every field delegates to a primitive, optional or sequence converter, so a record's encoding is
 * its fields' encodings laid end to end, with no tags or separators between them.
 */
#nullable enable

namespace uniffi.quanotro_ffi
{
    /// <summary>
    /// sampleTitles travels as a sequence, so the encoded size grows with the number and length of
    /// the titles. count is sent as a separate field, and nothing here ties it to the array length.
    /// </summary>
    internal record HeldDeletionsFfi(uint count, string[] sampleTitles);

    internal class FfiConverterTypeHeldDeletionsFfi : FfiConverterRustBuffer<HeldDeletionsFfi>
    {
        /// <summary>
        /// The converter holds no state, so this one shared instance serves every call.
        /// </summary>
        public static FfiConverterTypeHeldDeletionsFfi INSTANCE = new FfiConverterTypeHeldDeletionsFfi();

        public override HeldDeletionsFfi Read(BigEndianStream stream)
        {
            // Arguments are evaluated left to right, so the stream is consumed in constructor
            // order: the 4-byte count first, then the title sequence. Reordering these reads would
            // misalign every field that follows.
            return new HeldDeletionsFfi(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(HeldDeletionsFfi value)
        {
            // This must equal exactly the bytes Write produces: 4 for the count plus whatever the
            // string-sequence converter reports for the array.
            return FfiConverterUInt32.INSTANCE.AllocationSize(value.count) + FfiConverterSequenceString.INSTANCE.AllocationSize(value.sampleTitles);
        }

        public override void Write(HeldDeletionsFfi value, BigEndianStream stream)
        {
            // The order mirrors Read, because the other side decodes by position alone.
            FfiConverterUInt32.INSTANCE.Write(value.count, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.sampleTitles, stream);
        }
    }

    /// <summary>
    /// suggested is a single unsigned byte, so it ranges from 0 to 255. availableMb may be null.
    /// </summary>
    internal record HostSessionsSuggestionFfi(byte suggested, uint cpus, ulong? availableMb);

    internal class FfiConverterTypeHostSessionsSuggestionFfi : FfiConverterRustBuffer<HostSessionsSuggestionFfi>
    {
        public static FfiConverterTypeHostSessionsSuggestionFfi INSTANCE = new FfiConverterTypeHostSessionsSuggestionFfi();

        public override HostSessionsSuggestionFfi Read(BigEndianStream stream)
        {
            // The optional 64-bit value is read last, so its own encoding decides how many
            // trailing bytes belong to this record.
            return new HostSessionsSuggestionFfi(
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterOptionalUInt64.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(HostSessionsSuggestionFfi value)
        {
            // The byte contributes 1 and the uint contributes 4, so the total is 5 plus whatever
            // the optional converter reports for availableMb, which depends on whether it is null.
            return FfiConverterUInt8.INSTANCE.AllocationSize(value.suggested) + FfiConverterUInt32.INSTANCE.AllocationSize(value.cpus) + FfiConverterOptionalUInt64.INSTANCE.AllocationSize(value.availableMb);
        }

        public override void Write(HostSessionsSuggestionFfi value, BigEndianStream stream)
        {
            FfiConverterUInt8.INSTANCE.Write(value.suggested, stream);
            FfiConverterUInt32.INSTANCE.Write(value.cpus, stream);
            FfiConverterOptionalUInt64.INSTANCE.Write(value.availableMb, stream);
        }
    }

    // Value type returned across the FFI boundary. Matches
    // `quanotro_ffi::HtmlUrlImportResult` in the Rust crate.
    internal record HtmlUrlImportResult(string? docId, string? fileId, string? fileName, uint skippedMedia);

    internal class FfiConverterTypeHtmlUrlImportResult : FfiConverterRustBuffer<HtmlUrlImportResult>
    {
        public static FfiConverterTypeHtmlUrlImportResult INSTANCE = new FfiConverterTypeHtmlUrlImportResult();

        public override HtmlUrlImportResult Read(BigEndianStream stream)
        {
            // The three optional strings are independent, so a result may carry a docId without a
            // fileId or fileName. skippedMedia is always present.
            return new HtmlUrlImportResult(
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(HtmlUrlImportResult value)
        {
            // Each optional string is sized separately, so null and non-null values yield
            // different totals for otherwise equal results.
            return FfiConverterOptionalString.INSTANCE.AllocationSize(value.docId) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.fileId) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.fileName) + FfiConverterUInt32.INSTANCE.AllocationSize(value.skippedMedia);
        }

        public override void Write(HtmlUrlImportResult value, BigEndianStream stream)
        {
            FfiConverterOptionalString.INSTANCE.Write(value.docId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.fileId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.fileName, stream);
            FfiConverterUInt32.INSTANCE.Write(value.skippedMedia, stream);
        }
    }

    /// <summary>
    /// All three strings are non-nullable, so Write and AllocationSize expect a value in each.
    /// </summary>
    internal record IdentityFfi(string email, string name, string deviceId);

    internal class FfiConverterTypeIdentityFfi : FfiConverterRustBuffer<IdentityFfi>
    {
        public static FfiConverterTypeIdentityFfi INSTANCE = new FfiConverterTypeIdentityFfi();

        public override IdentityFfi Read(BigEndianStream stream)
        {
            // All three fields share one type, so swapping two reads would not fail but would
            // silently put, for example, the email into name.
            return new IdentityFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(IdentityFfi value)
        {
            return FfiConverterString.INSTANCE.AllocationSize(value.email) + FfiConverterString.INSTANCE.AllocationSize(value.name) + FfiConverterString.INSTANCE.AllocationSize(value.deviceId);
        }

        public override void Write(IdentityFfi value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        }
    }

    /// <summary>
    /// kind is encoded by its own converter, and its size is added into AllocationSize the same way
    /// as the fixed-size fields.
    /// </summary>
    internal record ImportPlan(ImportKind kind, uint fileCount, bool hasHtml, bool isEmpty);

    internal class FfiConverterTypeImportPlan : FfiConverterRustBuffer<ImportPlan>
    {
        public static FfiConverterTypeImportPlan INSTANCE = new FfiConverterTypeImportPlan();

        public override ImportPlan Read(BigEndianStream stream)
        {
            // hasHtml precedes isEmpty, and both are booleans, so their order is the only thing
            // that tells them apart on the wire.
            return new ImportPlan(
                FfiConverterTypeImportKind.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ImportPlan value)
        {
            return FfiConverterTypeImportKind.INSTANCE.AllocationSize(value.kind) + FfiConverterUInt32.INSTANCE.AllocationSize(value.fileCount) + FfiConverterBoolean.INSTANCE.AllocationSize(value.hasHtml) + FfiConverterBoolean.INSTANCE.AllocationSize(value.isEmpty);
        }

        public override void Write(ImportPlan value, BigEndianStream stream)
        {
            FfiConverterTypeImportKind.INSTANCE.Write(value.kind, stream);
            FfiConverterUInt32.INSTANCE.Write(value.fileCount, stream);
            FfiConverterBoolean.INSTANCE.Write(value.hasHtml, stream);
            FfiConverterBoolean.INSTANCE.Write(value.isEmpty, stream);
        }
    }

    // Value type returned across the FFI boundary. Matches
    // `quanotro_ffi::ImportSummary`.
    internal record ImportSummary(uint notes, uint files, uint folders, uint skipped, string docId);

    internal class FfiConverterTypeImportSummary : FfiConverterRustBuffer<ImportSummary>
    {
        public static FfiConverterTypeImportSummary INSTANCE = new FfiConverterTypeImportSummary();

        public override ImportSummary Read(BigEndianStream stream)
        {
            // The four counts look identical in the stream, so notes, files, folders and skipped
            // are assigned purely by position, and docId follows last.
            return new ImportSummary(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ImportSummary value)
        {
            // For example, the four counts always take 16 bytes, to which the string converter's
            // size for docId is added.
            return FfiConverterUInt32.INSTANCE.AllocationSize(value.notes) + FfiConverterUInt32.INSTANCE.AllocationSize(value.files) + FfiConverterUInt32.INSTANCE.AllocationSize(value.folders) + FfiConverterUInt32.INSTANCE.AllocationSize(value.skipped) + FfiConverterString.INSTANCE.AllocationSize(value.docId);
        }

        public override void Write(ImportSummary value, BigEndianStream stream)
        {
            FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.files, stream);
            FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
            FfiConverterUInt32.INSTANCE.Write(value.skipped, stream);
            // docId is written after the counts, matching the order Read expects.
            FfiConverterString.INSTANCE.Write(value.docId, stream);
        }
    }
}
