/*
 * Carries two kinds of result across the foreign-function boundary: an inline spreadsheet
 * reference and data-integrity findings. Each record has a converter whose Write, Read and
 * AllocationSize follow one fixed field order. The converters nest: the spreadsheet converter
 * embeds a DocMeta through that type's converter. An IntegrityIssue decodes its scalar fields
 * first and then its list of IntegritySample records.
 */
using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi {

    /// <summary>
    /// Pairs a DocMeta with a sheetId string.
    /// </summary>
    internal record InlineSpreadsheetFfi(
        DocMeta doc, 
        string sheetId
    ) {}

    internal class FfiConverterTypeInlineSpreadsheetFfi: FfiConverterRustBuffer<InlineSpreadsheetFfi> {
        public static FfiConverterTypeInlineSpreadsheetFfi INSTANCE = new FfiConverterTypeInlineSpreadsheetFfi();

        /// <summary>
        /// The whole DocMeta encoding comes first, so sheetId is read only after
        /// FfiConverterTypeDocMeta has consumed it. Any change to DocMeta's layout moves where
        /// sheetId starts.
        /// </summary>
        public override InlineSpreadsheetFfi Read(BigEndianStream stream) {
            return new InlineSpreadsheetFfi(
                doc: FfiConverterTypeDocMeta.INSTANCE.Read(stream),
                sheetId: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds the nested DocMeta size to the sheetId size, mirroring Write.
        /// </summary>
        public override int AllocationSize(InlineSpreadsheetFfi value) {
            return 
                FfiConverterTypeDocMeta.INSTANCE.AllocationSize(value.doc) +
                FfiConverterString.INSTANCE.AllocationSize(value.sheetId);
        }

        public override void Write(InlineSpreadsheetFfi value, BigEndianStream stream) {
            FfiConverterTypeDocMeta.INSTANCE.Write(value.doc, stream);
            FfiConverterString.INSTANCE.Write(value.sheetId, stream);
        }
    }


    /// <summary>
    /// count is a separate unsigned 64-bit field, and nothing here ties it to samples.Length. For
    /// example, count 40 with 3 samples can be represented.
    /// </summary>
    internal record IntegrityIssue(
        string kind, 
        bool serious, 
        ulong count, 
        IntegritySample[] samples
    ) {}

    internal class FfiConverterTypeIntegrityIssue: FfiConverterRustBuffer<IntegrityIssue> {
        public static FfiConverterTypeIntegrityIssue INSTANCE = new FfiConverterTypeIntegrityIssue();

        /// <summary>
        /// Reads kind, serious, count and then the samples sequence, as Write emits them. count is
        /// read as UInt64, so the writer must use the same width.
        /// </summary>
        public override IntegrityIssue Read(BigEndianStream stream) {
            return new IntegrityIssue(
                kind: FfiConverterString.INSTANCE.Read(stream),
                serious: FfiConverterBoolean.INSTANCE.Read(stream),
                count: FfiConverterUInt64.INSTANCE.Read(stream),
                samples: FfiConverterSequenceTypeIntegritySample.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(IntegrityIssue value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.kind) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.serious) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.count) +
                FfiConverterSequenceTypeIntegritySample.INSTANCE.AllocationSize(value.samples);
        }

        public override void Write(IntegrityIssue value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterBoolean.INSTANCE.Write(value.serious, stream);
            FfiConverterUInt64.INSTANCE.Write(value.count, stream);
            FfiConverterSequenceTypeIntegritySample.INSTANCE.Write(value.samples, stream);
        }
    }


    /// <summary>
    /// An example entry attached to an IntegrityIssue, made of three strings.
    /// </summary>
    internal record IntegritySample(
        string id, 
        string title, 
        string detail
    ) {}

    internal class FfiConverterTypeIntegritySample: FfiConverterRustBuffer<IntegritySample> {
        public static FfiConverterTypeIntegritySample INSTANCE = new FfiConverterTypeIntegritySample();

        /// <summary>
        /// All three fields are strings, so reordering them in Write would not fail here but would
        /// mislabel the values.
        /// </summary>
        public override IntegritySample Read(BigEndianStream stream) {
            return new IntegritySample(
                id: FfiConverterString.INSTANCE.Read(stream),
                title: FfiConverterString.INSTANCE.Read(stream),
                detail: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(IntegritySample value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.title) +
                FfiConverterString.INSTANCE.AllocationSize(value.detail);
        }

        public override void Write(IntegritySample value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.title, stream);
            FfiConverterString.INSTANCE.Write(value.detail, stream);
        }
    }
}
