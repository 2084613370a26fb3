/*
 * Defines four record types and, for each one, a converter that moves it into and out of a
 * BigEndianStream for passing across the FFI boundary. In each converter, Read, AllocationSize and
 * Write walk the record's fields in the same fixed order. Each field is handed to the matching
 * primitive, optional or sequence converter. Nested values use their own converters:
 * RosterReviewFfi relies on the section-grant and device sequence converters, and SheetLoadFfi
 * relies on the optional edit-base converter. The stream carries no field names, so field order
 * alone ties bytes to fields.
 */
using System.Runtime.CompilerServices;
using System.Buffers;
using System.Runtime.ConstrainedExecution;
using UniffiGeneratedUtils;





namespace uniffi.quanotro_ffi {
// Record definitions
internal record RosterReviewFfi(string email, string name, string role, bool removed, SectionGrantFfi[] grants, UserDeviceFfi[] devices);
/// <summary>
/// Writes the fields as email, name, role, removed flag, grants sequence and devices sequence, and
/// Read rebuilds them positionally in that same order.
/// </summary>
internal class FfiConverterTypeRosterReviewFfi: FfiConverterRustBuffer<RosterReviewFfi> {
    /// <summary>
    /// Shared instance that callers reach through INSTANCE, the same way this file reaches
    /// FfiConverterString.INSTANCE and the sequence converters.
    /// </summary>
    public static FfiConverterTypeRosterReviewFfi INSTANCE = new FfiConverterTypeRosterReviewFfi();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so each nested Read consumes the next
    /// field's bytes; swapping two calls would misread every later field.
    /// </summary>
    public override RosterReviewFfi Read(BigEndianStream stream) {
        return new RosterReviewFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.Read(stream),
            FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the sum of the per-field sizes. For example, if email needs 9 bytes, name 7,
    /// role 6, removed 1 and each sequence 4, the result is 31. This total must agree with what
    /// Write emits.
    /// </summary>
    public override int AllocationSize(RosterReviewFfi value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.role) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.removed) +
            FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.AllocationSize(value.grants) +
            FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.AllocationSize(value.devices);
    }

    /// <summary>
    /// Emits fields in exactly the order Read expects. Adding, removing or reordering a field needs
    /// the same change in Read and AllocationSize.
    /// </summary>
    public override void Write(RosterReviewFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.role, stream);
            FfiConverterBoolean.INSTANCE.Write(value.removed, stream);
            FfiConverterSequenceTypeSectionGrantFfi.INSTANCE.Write(value.grants, stream);
            FfiConverterSequenceTypeUserDeviceFfi.INSTANCE.Write(value.devices, stream);
    }
}
/// <summary>
/// Pairs a section id with an access level, both carried as plain strings; no check on their values
/// happens in this converter.
/// </summary>
internal record SectionGrantFfi(string sectionId, string level);
internal class FfiConverterTypeSectionGrantFfi: FfiConverterRustBuffer<SectionGrantFfi> {
    public static FfiConverterTypeSectionGrantFfi INSTANCE = new FfiConverterTypeSectionGrantFfi();

    /// <summary>
    /// Reads sectionId first and level second, mirroring the order in Write.
    /// </summary>
    public override SectionGrantFfi Read(BigEndianStream stream) {
        return new SectionGrantFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SectionGrantFfi value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.sectionId) +
            FfiConverterString.INSTANCE.AllocationSize(value.level);
    }

    public override void Write(SectionGrantFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.sectionId, stream);
            FfiConverterString.INSTANCE.Write(value.level, stream);
    }
}
/// <summary>
/// Describes a severed reference: severedAt is a 64-bit integer and the other four fields are
/// strings.
/// </summary>
internal record SeveredRefEvent(string attId, string docId, string nodeType, long severedAt, string reason);
internal class FfiConverterTypeSeveredRefEvent: FfiConverterRustBuffer<SeveredRefEvent> {
    public static FfiConverterTypeSeveredRefEvent INSTANCE = new FfiConverterTypeSeveredRefEvent();

    public override SeveredRefEvent Read(BigEndianStream stream) {
        return new SeveredRefEvent(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SeveredRefEvent value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.attId) +
            FfiConverterString.INSTANCE.AllocationSize(value.docId) +
            FfiConverterString.INSTANCE.AllocationSize(value.nodeType) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.severedAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.reason);
    }

    public override void Write(SeveredRefEvent value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.attId, stream);
            FfiConverterString.INSTANCE.Write(value.docId, stream);
            FfiConverterString.INSTANCE.Write(value.nodeType, stream);
            FfiConverterInt64.INSTANCE.Write(value.severedAt, stream);
            FfiConverterString.INSTANCE.Write(value.reason, stream);
    }
}
/// <summary>
/// Result of loading a sheet. Status is non-nullable, while reason, contentJson and the edit base
/// may be null. The @ prefix on base is needed because base is a C# keyword.
/// </summary>
internal record SheetLoadFfi(string status, string? reason, string? contentJson, EditBaseFfi? @base, bool canEdit);
internal class FfiConverterTypeSheetLoadFfi: FfiConverterRustBuffer<SheetLoadFfi> {
    public static FfiConverterTypeSheetLoadFfi INSTANCE = new FfiConverterTypeSheetLoadFfi();

    /// <summary>
    /// The nullable fields go through the optional converters rather than the plain string
    /// converter, so nulls are handled by those converters instead of failing here.
    /// </summary>
    public override SheetLoadFfi Read(BigEndianStream stream) {
        return new SheetLoadFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeEditBaseFfi.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SheetLoadFfi value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.status) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.reason) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.contentJson) +
            FfiConverterOptionalTypeEditBaseFfi.INSTANCE.AllocationSize(value.@base) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.canEdit);
    }

    public override void Write(SheetLoadFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.status, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.reason, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.contentJson, stream);
            FfiConverterOptionalTypeEditBaseFfi.INSTANCE.Write(value.@base, stream);
            // canEdit is written last, after the optional base, matching the last argument Read
            // passes to the constructor.
            FfiConverterBoolean.INSTANCE.Write(value.canEdit, stream);
    }
}
}
