/*
 * Converts five records to and from the byte buffer shared with the native core, with one
 * converter class per record. Each converter reads or writes the record's fields one after another
 * through shared string, boolean, integer and optional-string converters, with no field names or
 * tags in the bytes. Read, AllocationSize and Write must therefore list the same fields in the
 * same order, and that order must match the native side's layout. Swapping two fields of the same
 * type would still decode, but with the values in the wrong places.
 */
namespace uniffi.quanotro_ffi;

using System.Runtime.CompilerServices;

/// <summary>
/// An orphan attachment: an encrypted blob not referenced by the
/// vault index (left by a mid-edit crash or a rotated data key).
/// </summary>
record OrphanAttachment (
    string id, 
    string name, 
    string kind, 
    long size
) {
}

class FfiConverterTypeOrphanAttachment: FfiConverterRustBuffer<OrphanAttachment> {
    /// <summary>
    /// Callers use this one shared instance instead of building a converter. The class declares no
    /// other fields.
    /// </summary>
    public static FfiConverterTypeOrphanAttachment INSTANCE = new FfiConverterTypeOrphanAttachment();

    /// <summary>
    /// Arguments are evaluated left to right, so the four reads take id, name, kind and then size
    /// from the stream in that order. Reordering the constructor parameters would shift every
    /// value.
    /// </summary>
    public override OrphanAttachment Read(BigEndianStream stream) {
        return new OrphanAttachment(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the encoded size of each field so the buffer can hold what Write emits. A field added
    /// to Write but not here would leave the size short.
    /// </summary>
    public override int AllocationSize(OrphanAttachment value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.size);
    }

    /// <summary>
    /// Uses the same order as Read, and size goes out as a signed 64-bit value.
    /// </summary>
    public override void Write(OrphanAttachment value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        FfiConverterInt64.INSTANCE.Write(value.size, stream);
    }
}


/// <summary>
/// The byte layout is just the two encoded strings back to back, device id first.
/// </summary>
record PeerAdFfi (
    string deviceId, 
    string addr
) {
}

class FfiConverterTypePeerAdFfi: FfiConverterRustBuffer<PeerAdFfi> {
    public static FfiConverterTypePeerAdFfi INSTANCE = new FfiConverterTypePeerAdFfi();

    public override PeerAdFfi Read(BigEndianStream stream) {
        return new PeerAdFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PeerAdFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.addr);
    }

    public override void Write(PeerAdFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        FfiConverterString.INSTANCE.Write(value.addr, stream);
    }
}


/// <summary>
/// Four strings are followed by two booleans. A new field must take the same position in Read,
/// AllocationSize, Write and the native layout.
/// </summary>
record PendingDeviceFfi (
    string deviceId, 
    string email, 
    string deviceName, 
    string fingerprint, 
    bool enrolled, 
    bool rekey
) {
}

class FfiConverterTypePendingDeviceFfi: FfiConverterRustBuffer<PendingDeviceFfi> {
    public static FfiConverterTypePendingDeviceFfi INSTANCE = new FfiConverterTypePendingDeviceFfi();

    /// <summary>
    /// The four strings are read first, then enrolled before rekey. Since both flags are booleans,
    /// swapping them would decode without error but with the flags exchanged.
    /// </summary>
    public override PendingDeviceFfi Read(BigEndianStream stream) {
        return new PendingDeviceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PendingDeviceFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.deviceName) +
            FfiConverterString.INSTANCE.AllocationSize(value.fingerprint) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.enrolled) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.rekey);
    }

    public override void Write(PendingDeviceFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterString.INSTANCE.Write(value.deviceName, stream);
        FfiConverterString.INSTANCE.Write(value.fingerprint, stream);
        FfiConverterBoolean.INSTANCE.Write(value.enrolled, stream);
        FfiConverterBoolean.INSTANCE.Write(value.rekey, stream);
    }
}


/// <summary>
/// A native-extractor result.  `kind` tells the host what to do
/// with the text: plain is a finished text capture; pdf and html
/// mean text extraction did not yield any and the attachment
/// needs the host's own viewer (Word, Books…) or the WebView;
/// image and video need the host's OCR or vision pipeline.
/// On failure `error` is set and `kind` empty.
/// </summary>
record PlatformTextResult (
    string kind, 
    string text, 
    bool truncated, 
    string error
) {
}

/// <summary>
/// Kind and error travel as plain strings rather than optionals, so the failure case arrives as an
/// empty kind and a non-empty error, never as a null.
/// </summary>
class FfiConverterTypePlatformTextResult: FfiConverterRustBuffer<PlatformTextResult> {
    public static FfiConverterTypePlatformTextResult INSTANCE = new FfiConverterTypePlatformTextResult();

    /// <summary>
    /// The truncated flag sits between the two text fields, so error is the last value read.
    /// </summary>
    public override PlatformTextResult Read(BigEndianStream stream) {
        return new PlatformTextResult(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PlatformTextResult value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.text) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.truncated) +
            FfiConverterString.INSTANCE.AllocationSize(value.error);
    }

    public override void Write(PlatformTextResult value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        FfiConverterString.INSTANCE.Write(value.text, stream);
        FfiConverterBoolean.INSTANCE.Write(value.truncated, stream);
        FfiConverterString.INSTANCE.Write(value.error, stream);
    }
}


/// <summary>
/// ReplacedPath and setAside go through the optional-string converter, which lets null round-trip.
/// Both counts are unsigned 32-bit, so each ranges from 0 to 4294967295.
/// </summary>
record RestoredSpaceFfi (
    string vaultId, 
    string path, 
    string? replacedPath, 
    string? setAside, 
    uint files, 
    uint skippedAttachments
) {
}

class FfiConverterTypeRestoredSpaceFfi: FfiConverterRustBuffer<RestoredSpaceFfi> {
    public static FfiConverterTypeRestoredSpaceFfi INSTANCE = new FfiConverterTypeRestoredSpaceFfi();

    /// <summary>
    /// The two optional strings follow vaultId and path. Reading them with the plain string
    /// converter would misread the bytes, because the optional converter must record whether a
    /// value is present as well as the value itself.
    /// </summary>
    public override RestoredSpaceFfi Read(BigEndianStream stream) {
        return new RestoredSpaceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each optional field is sized by the optional converter, so a null path and a present one
    /// contribute different amounts.
    /// </summary>
    public override int AllocationSize(RestoredSpaceFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.path) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.replacedPath) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.setAside) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.skippedAttachments);
    }

    /// <summary>
    /// Writes in the six-step order Read expects. Files precedes skippedAttachments, and since both
    /// are uint, a swap would go unnoticed by the decoder.
    /// </summary>
    public override void Write(RestoredSpaceFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.vaultId, stream);
        FfiConverterString.INSTANCE.Write(value.path, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.replacedPath, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.setAside, stream);
        FfiConverterUInt32.INSTANCE.Write(value.files, stream);
        FfiConverterUInt32.INSTANCE.Write(value.skippedAttachments, stream);
    }
}
