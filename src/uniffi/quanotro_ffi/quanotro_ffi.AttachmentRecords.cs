/*
 * Moves attachment records between managed code and the native core through a big-endian byte
 * stream. Each record type has a converter that reads, writes or sizes its fields, always in one
 * fixed order. Records that contain other records delegate to the inner record's converter through
 * a sequence converter. A hit holds holders and an attachment record holds owners. A mismatch in
 * field order between Read and Write, or with the native layout, shifts every later field, so all
 * three methods of a converter must change together.
 */
namespace uniffi.quanotro_ffi {
/// <summary>
/// A search hit for one attachment: the matching snippet plus every holder that references the
/// attachment.
/// </summary>
internal record AttachmentHit (
    string id, 
    string name, 
    string kind, 
    long size, 
    string snippet, 
    AttachmentHolder[] holders
) {}


/// <summary>
/// The shared static INSTANCE is used by the sequence converters and other callers, so the
/// converter keeps no per-call state.
/// </summary>
class FfiConverterTypeAttachmentHit: FfiConverterRustBuffer<AttachmentHit> {
    public static FfiConverterTypeAttachmentHit INSTANCE = new FfiConverterTypeAttachmentHit();

    /// <summary>
    /// Arguments are evaluated left to right, so the stream is consumed in exactly this field
    /// order, which must match Write.
    /// </summary>
    public override AttachmentHit Read(BigEndianStream stream) {
        return new AttachmentHit(
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            kind: FfiConverterString.INSTANCE.Read(stream),
            size: FfiConverterInt64.INSTANCE.Read(stream),
            snippet: FfiConverterString.INSTANCE.Read(stream),
            holders: FfiConverterSequenceTypeAttachmentHolder.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each field's encoded size, so the buffer can be allocated before
    /// Write runs; the holders sequence adds the sizes of all its nested holders.
    /// </summary>
    public override int AllocationSize(AttachmentHit value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.size) +
            FfiConverterString.INSTANCE.AllocationSize(value.snippet) +
            FfiConverterSequenceTypeAttachmentHolder.INSTANCE.AllocationSize(value.holders);
    }

    /// <summary>
    /// Writes fields in the same order Read consumes them, with holders last, after the snippet.
    /// </summary>
    public override void Write(AttachmentHit value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.size, stream);
            FfiConverterString.INSTANCE.Write(value.snippet, stream);
            FfiConverterSequenceTypeAttachmentHolder.INSTANCE.Write(value.holders, stream);
    }
}



/// <summary>
/// A holder carries a nullable folderId and updatedAt, so the optional converters must be used for
/// them rather than the plain string and Int64 ones.
/// </summary>
internal record AttachmentHolder (
    string kind, 
    string id, 
    string name, 
    string? folderId, 
    long? updatedAt
) {}


class FfiConverterTypeAttachmentHolder: FfiConverterRustBuffer<AttachmentHolder> {
    public static FfiConverterTypeAttachmentHolder INSTANCE = new FfiConverterTypeAttachmentHolder();

    /// <summary>
    /// The two trailing optional fields each encode whether a value is present, so a null
    /// round-trips as null rather than as an empty string or zero.
    /// </summary>
    public override AttachmentHolder Read(BigEndianStream stream) {
        return new AttachmentHolder(
            kind: FfiConverterString.INSTANCE.Read(stream),
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            folderId: FfiConverterOptionalString.INSTANCE.Read(stream),
            updatedAt: FfiConverterOptionalInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AttachmentHolder value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.folderId) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.updatedAt);
    }

    public override void Write(AttachmentHolder value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.folderId, stream);
            FfiConverterOptionalInt64.INSTANCE.Write(value.updatedAt, stream);
    }
}



/// <summary>
/// An owner is three strings with no optional fields, so every field always occupies the stream.
/// </summary>
internal record AttachmentOwner (
    string kind, 
    string id, 
    string name
) {}


class FfiConverterTypeAttachmentOwner: FfiConverterRustBuffer<AttachmentOwner> {
    public static FfiConverterTypeAttachmentOwner INSTANCE = new FfiConverterTypeAttachmentOwner();

    public override AttachmentOwner Read(BigEndianStream stream) {
        return new AttachmentOwner(
            kind: FfiConverterString.INSTANCE.Read(stream),
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AttachmentOwner value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name);
    }

    public override void Write(AttachmentOwner value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
    }
}



/// <summary>
/// An attachment record adds an unsigned reference count, an added-at value and a thumbnail flag
/// between the size and the owners list.
/// </summary>
internal record AttachmentRec (
    string id, 
    string name, 
    string kind, 
    long size, 
    uint refCount, 
    long addedAt, 
    bool bookmarkThumbnail, 
    AttachmentOwner[] owners
) {}


class FfiConverterTypeAttachmentRec: FfiConverterRustBuffer<AttachmentRec> {
    public static FfiConverterTypeAttachmentRec INSTANCE = new FfiConverterTypeAttachmentRec();

    /// <summary>
    /// The order is strings, then size, refCount, addedAt and the flag, then owners; Write and
    /// AllocationSize repeat it exactly.
    /// </summary>
    public override AttachmentRec Read(BigEndianStream stream) {
        return new AttachmentRec(
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            kind: FfiConverterString.INSTANCE.Read(stream),
            size: FfiConverterInt64.INSTANCE.Read(stream),
            refCount: FfiConverterUInt32.INSTANCE.Read(stream),
            addedAt: FfiConverterInt64.INSTANCE.Read(stream),
            bookmarkThumbnail: FfiConverterBoolean.INSTANCE.Read(stream),
            owners: FfiConverterSequenceTypeAttachmentOwner.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The fixed-width fields contribute 8 (size) + 4 (refCount) + 8 (addedAt) + 1 (flag) = 21
    /// bytes. The strings and the owners sequence add a variable amount on top.
    /// </summary>
    public override int AllocationSize(AttachmentRec value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.size) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.refCount) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.addedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.bookmarkThumbnail) +
            FfiConverterSequenceTypeAttachmentOwner.INSTANCE.AllocationSize(value.owners);
    }

    /// <summary>
    /// If any field is written out of this order, the native side reads later fields from the wrong
    /// offsets.
    /// </summary>
    public override void Write(AttachmentRec value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.size, stream);
            FfiConverterUInt32.INSTANCE.Write(value.refCount, stream);
            FfiConverterInt64.INSTANCE.Write(value.addedAt, stream);
            FfiConverterBoolean.INSTANCE.Write(value.bookmarkThumbnail, stream);
            FfiConverterSequenceTypeAttachmentOwner.INSTANCE.Write(value.owners, stream);
    }
}



/// <summary>
/// Combines note results and attachment hits from one search. The attachmentsState string travels
/// with the attachments list, apart from the notes.
/// </summary>
internal record AttachmentSearchResults (
    DocMeta[] notes, 
    AttachmentHit[] attachments, 
    string attachmentsState
) {}
}
