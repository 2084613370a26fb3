using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi {
    internal record ImportPlan(
        ImportKind kind, 
        uint fileCount, 
        bool hasHtml, 
        bool isEmpty
    ) {}

    internal class FfiConverterTypeImportPlan: FfiConverterRustBuffer<ImportPlan> {
        public static FfiConverterTypeImportPlan INSTANCE = new FfiConverterTypeImportPlan();

        public override ImportPlan Read(BigEndianStream stream) {
            return new ImportPlan(
                kind: FfiConverterTypeImportKind.INSTANCE.Read(stream),
                fileCount: FfiConverterUInt32.INSTANCE.Read(stream),
                hasHtml: FfiConverterBoolean.INSTANCE.Read(stream),
                isEmpty: FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ImportPlan value) {
            return 
                FfiConverterTypeImportKind.INSTANCE.AllocationSize(value.kind) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.fileCount) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.hasHtml) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.isEmpty);
                
        }

        public override void Write(ImportPlan value, BigEndianStream stream) {
            FfiConverterTypeImportKind.INSTANCE.Write(value.kind, stream);
            FfiConverterUInt32.INSTANCE.Write(value.fileCount, stream);
            FfiConverterBoolean.INSTANCE.Write(value.hasHtml, stream);
            FfiConverterBoolean.INSTANCE.Write(value.isEmpty, stream);
        }
    }


    internal record ImportSummary(
        uint notes, 
        uint files, 
        uint folders, 
        uint skipped, 
        string? docId
    ) {}

    internal class FfiConverterTypeImportSummary: FfiConverterRustBuffer<ImportSummary> {
        public static FfiConverterTypeImportSummary INSTANCE = new FfiConverterTypeImportSummary();

        public override ImportSummary Read(BigEndianStream stream) {
            return new ImportSummary(
                notes: FfiConverterUInt32.INSTANCE.Read(stream),
                files: FfiConverterUInt32.INSTANCE.Read(stream),
                folders: FfiConverterUInt32.INSTANCE.Read(stream),
                skipped: FfiConverterUInt32.INSTANCE.Read(stream),
                docId: FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ImportSummary value) {
            return 
                FfiConverterUInt32.INSTANCE.AllocationSize(value.notes) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.folders) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.skipped) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.docId);
        }

        public override void Write(ImportSummary value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.files, stream);
            FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
            FfiConverterUInt32.INSTANCE.Write(value.skipped, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.docId, stream);
        }
    }


    internal record InlineSpreadsheetFfi(
        DocMeta doc, 
        string sheetId
    ) {}

    internal class FfiConverterTypeInlineSpreadsheetFfi: FfiConverterRustBuffer<InlineSpreadsheetFfi> {
        public static FfiConverterTypeInlineSpreadsheetFfi INSTANCE = new FfiConverterTypeInlineSpreadsheetFfi();

        public override InlineSpreadsheetFfi Read(BigEndianStream stream) {
            return new InlineSpreadsheetFfi(
                doc: FfiConverterTypeDocMeta.INSTANCE.Read(stream),
                sheetId: FfiConverterString.INSTANCE.Read(stream)
            );
        }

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


    internal record IntegrityIssue(
        string kind, 
        bool serious, 
        ulong count, 
        IntegritySample[] samples
    ) {}

    internal class FfiConverterTypeIntegrityIssue: FfiConverterRustBuffer<IntegrityIssue> {
        public static FfiConverterTypeIntegrityIssue INSTANCE = new FfiConverterTypeIntegrityIssue();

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


    internal record IntegritySample(
        string id, 
        string title, 
        string detail
    ) {}

    internal class FfiConverterTypeIntegritySample: FfiConverterRustBuffer<IntegritySample> {
        public static FfiConverterTypeIntegritySample INSTANCE = new FfiConverterTypeIntegritySample();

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
