// The types of the native API that the binding files and SoldaNex use but no generated file of
// this folder holds: the QuanotroError exception and its converter, the VaultStats record, the
// converters of the two enums, some optional and sequence converters, and the callback interfaces
// with their handle converters and vtables. Written in the uniffi C# generator's shape.

#nullable enable

using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace uniffi.quanotro_ffi;

/// <summary>
/// Carries values between the native quanotro library and managed code: native errors become
/// QuanotroException variants, and VaultStats, two enums, optional values and arrays each get a
/// converter that sizes, writes and reads them in a fixed order on a BigEndianStream. Managed
/// objects that implement a callback interface cross as ulong handles. Each handle converter keeps
/// the object in its own ConcurrentHandleMap, and the matching UniffiCallbackInterface class reads
/// from that same map when native code calls its static Invoke functions through a table of
/// function pointers. That table exists only after the class's Register has run. Every Invoke
/// function catches managed exceptions and writes them into the call status as an unexpected error,
/// so none reaches native code.
/// </summary>
internal class QuanotroException: UniffiException {
    /// <summary>
    /// Both base constructors are private, so only the nested variant classes can call them. The
    /// payload-free variants use the parameterless one; the string-carrying variants use the
    /// message one.
    /// </summary>
    QuanotroException(): base() {}
    QuanotroException(string message): base(message) {}

    // Each variant is a nested class

    public class WrongPassword : QuanotroException {
        // Constructor
        public WrongPassword() : base() {
        }
    }

    /// <summary>
    /// Like WrongPassword, Locked and NotFound, this variant carries no payload, so the converter
    /// encodes it as a tag alone.
    /// </summary>
    public class NotCached : QuanotroException {
        // Constructor
        public NotCached() : base() {
        }
    }

    public class NotFound : QuanotroException {
        // Constructor
        public NotFound() : base() {
        }
    }

    public class Locked : QuanotroException {
        // Constructor
        public Locked() : base() {
        }
    }

    /// <summary>
    /// Passes "msg=" plus the text to the base message. For example, JoinFailed("timeout") has
    /// Message "msg=timeout" while msg holds just "timeout".
    /// </summary>
    public class JoinFailed : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public JoinFailed(string @msg) : base("msg" + "=" + @msg) {
            // The error converter reads and writes this field, not Message, so the wire form
            // carries the text without the "msg=" prefix.
            this.msg = @msg;
        }
    }

    public class Vault : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public Vault(string @msg) : base("msg" + "=" + @msg) {
            this.msg = @msg;
        }
    }

    public class Keychain : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public Keychain(string @msg) : base("msg" + "=" + @msg) {
            this.msg = @msg;
        }
    }

    public class Io : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public Io(string @msg) : base("msg" + "=" + @msg) {
            this.msg = @msg;
        }
    }

    public class InvalidJson : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public InvalidJson(string @msg) : base("msg" + "=" + @msg) {
            this.msg = @msg;
        }
    }

    public class Other : QuanotroException {
        // Members
        public string msg;

        // Constructor
        public Other(string @msg) : base("msg" + "=" + @msg) {
            this.msg = @msg;
        }
    }
}

/// <summary>
/// Encodes each variant as an int tag from 1 to 10. Tags 5 to 10 (JoinFailed through Other) are
/// followed by their msg string. Read, AllocationSize and Write keep the same tag table by hand, so
/// adding a variant means adding a case with the same number to all three. It also implements
/// CallStatusErrorHandler for QuanotroException, so it can be used wherever that handler type is
/// required.
/// </summary>
class FfiConverterTypeQuanotroError : FfiConverterRustBuffer<QuanotroException>, CallStatusErrorHandler<QuanotroException> {
    /// <summary>
    /// The converter has no instance fields, so every caller can share this single instance.
    /// </summary>
    public static FfiConverterTypeQuanotroError INSTANCE = new FfiConverterTypeQuanotroError();

    public override QuanotroException Read(BigEndianStream stream) {
        // The first int selects the variant. For example, a tag of 8 followed by the string "disk
        // full" yields Io with msg "disk full", and the stream ends up positioned after that
        // string.
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return new QuanotroException.WrongPassword();
            case 2:
                return new QuanotroException.NotCached();
            case 3:
                return new QuanotroException.NotFound();
            case 4:
                return new QuanotroException.Locked();
            case 5:
                // The payload string is read right after the tag. Tags 5 to 10 therefore consume
                // more of the stream than tags 1 to 4.
                return new QuanotroException.JoinFailed(
                    FfiConverterString.INSTANCE.Read(stream));
            case 6:
                return new QuanotroException.Vault(
                    FfiConverterString.INSTANCE.Read(stream));
            case 7:
                return new QuanotroException.Keychain(
                    FfiConverterString.INSTANCE.Read(stream));
            case 8:
                return new QuanotroException.Io(
                    FfiConverterString.INSTANCE.Read(stream));
            case 9:
                return new QuanotroException.InvalidJson(
                    FfiConverterString.INSTANCE.Read(stream));
            case 10:
                return new QuanotroException.Other(
                    FfiConverterString.INSTANCE.Read(stream));
            default:
                // Any tag outside 1 to 10, such as 0 or 11, throws InternalException instead of
                // returning a value. The tag's four bytes have already been consumed by then.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQuanotroError.Read()", value));
        }
    }

    /// <summary>
    /// The size matches what Write emits: 4 bytes for the tag plus the string's own size for
    /// variants that carry msg. For example, Locked needs 4 bytes, and Vault("x") needs 4 plus
    /// whatever FfiConverterString reports for "x".
    /// </summary>
    public override int AllocationSize(QuanotroException value) {
        switch (value) {
            case QuanotroException.WrongPassword:
                return 4;
            case QuanotroException.NotCached:
                return 4;
            case QuanotroException.NotFound:
                return 4;
            case QuanotroException.Locked:
                return 4;
            case QuanotroException.JoinFailed variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            case QuanotroException.Vault variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            case QuanotroException.Keychain variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            case QuanotroException.Io variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            case QuanotroException.InvalidJson variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            case QuanotroException.Other variant_value:
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.msg);
            // This is reached for a null value, because type patterns never match null, and for
            // any object that matches none of the ten variant types.
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQuanotroError.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Writes the same tag numbers that Read expects, tag first and payload second. A reader must
    /// see the tag before it can know whether a string follows.
    /// </summary>
    public override void Write(QuanotroException value, BigEndianStream stream) {
        switch (value) {
            case QuanotroException.WrongPassword:
                stream.WriteInt(1);
                break;
            case QuanotroException.NotCached:
                stream.WriteInt(2);
                break;
            case QuanotroException.NotFound:
                stream.WriteInt(3);
                break;
            case QuanotroException.Locked:
                stream.WriteInt(4);
                break;
            case QuanotroException.JoinFailed variant_value:
                stream.WriteInt(5);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            case QuanotroException.Vault variant_value:
                stream.WriteInt(6);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            case QuanotroException.Keychain variant_value:
                stream.WriteInt(7);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            case QuanotroException.Io variant_value:
                stream.WriteInt(8);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            case QuanotroException.InvalidJson variant_value:
                stream.WriteInt(9);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            case QuanotroException.Other variant_value:
                stream.WriteInt(10);
                FfiConverterString.INSTANCE.Write(variant_value.msg, stream);
                break;
            // As in AllocationSize, a null value ends up here and throws rather than writing
            // anything.
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQuanotroError.Write()", value));
        }
    }
}

/// <summary>
/// Counts of a space for its info page; attachmentBytes is measured only when the call asks for
/// disk usage, and is null otherwise.
/// </summary>
internal record VaultStats (
    uint notes, 
    uint folders, 
    uint sections, 
    long? attachmentBytes
) {
}

/// <summary>
/// The wire order is notes, folders, sections, then the optional attachmentBytes. Read,
/// AllocationSize and Write must all follow this order, or later fields are read from the wrong
/// bytes.
/// </summary>
class FfiConverterTypeVaultStats: FfiConverterRustBuffer<VaultStats> {
    public static FfiConverterTypeVaultStats INSTANCE = new FfiConverterTypeVaultStats();

    public override VaultStats Read(BigEndianStream stream) {
        // C# evaluates named arguments in the order they are written. The stream is therefore read
        // notes first and attachmentBytes last, whatever order the record's parameters are
        // declared in.
        return new VaultStats(
            @notes: FfiConverterUInt32.INSTANCE.Read(stream),
            @folders: FfiConverterUInt32.INSTANCE.Read(stream),
            @sections: FfiConverterUInt32.INSTANCE.Read(stream),
            @attachmentBytes: FfiConverterOptionalInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(VaultStats value) {
        // The buffer size is the sum of each field's converter size, starting from 0.
        // attachmentBytes is sized by the optional-long converter, so a null there adds only that
        // converter's size for an absent value.
        return 0
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.notes)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.folders)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.sections)
            + FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.attachmentBytes);
    }

    public override void Write(VaultStats value, BigEndianStream stream) {
            // Writes in the same order that Read consumes.
            FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
            FfiConverterUInt32.INSTANCE.Write(value.sections, stream);
            // A null attachmentBytes is written as an absent optional, which Read turns back into
            // null. This keeps "not measured" distinct from zero bytes.
            FfiConverterOptionalInt64.INSTANCE.Write(value.attachmentBytes, stream);
    }
}

/// <summary>
/// Sends HtmlChoice as its numeric value plus one. For example, a value of 0 is written as 1, and a
/// wire value of 2 reads back as 1.
/// </summary>
class FfiConverterTypeHtmlChoice: FfiConverterRustBuffer<HtmlChoice> {
    public static FfiConverterTypeHtmlChoice INSTANCE = new FfiConverterTypeHtmlChoice();

    public override HtmlChoice Read(BigEndianStream stream) {
        // Subtracts one before the check, so a wire value of 0 becomes -1. That value is rejected
        // unless HtmlChoice defines -1.
        var value = stream.ReadInt() - 1;
        // Enum.IsDefined with an int compares it against the enum's declared numeric values. If
        // the enum declares only 0 and 1, a wire value of 3 becomes 2 and fails here.
        if (Enum.IsDefined(typeof(HtmlChoice), value)) {
            return (HtmlChoice)value;
        } else {
            // The message shows the already-shifted number, so a wire value of 5 is reported as
            // '4'.
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeHtmlChoice.Read()", value));
        }
    }

    public override int AllocationSize(HtmlChoice value) {
        // Every value takes one int on the wire, whatever it is.
        return 4;
    }

    public override void Write(HtmlChoice value, BigEndianStream stream) {
        // Casts to int before adding one, which inverts Read's subtraction.
        stream.WriteInt((int)value + 1);
    }
}

/// <summary>
/// Uses the same plus-one numbering as the HtmlChoice converter, applied to ImportKind. Its Read
/// likewise throws InternalException for any number the enum does not declare.
/// </summary>
class FfiConverterTypeImportKind: FfiConverterRustBuffer<ImportKind> {
    public static FfiConverterTypeImportKind INSTANCE = new FfiConverterTypeImportKind();

    public override ImportKind Read(BigEndianStream stream) {
        var value = stream.ReadInt() - 1;
        if (Enum.IsDefined(typeof(ImportKind), value)) {
            return (ImportKind)value;
        } else {
            throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeImportKind.Read()", value));
        }
    }

    public override int AllocationSize(ImportKind value) {
        return 4;
    }

    public override void Write(ImportKind value, BigEndianStream stream) {
        stream.WriteInt((int)value + 1);
    }
}

/// <summary>
/// Writes one presence byte, then the CoEditOpenFfi value only when it is present. For example,
/// null takes 1 byte, and a value takes 1 byte plus the inner converter's size.
/// </summary>
class FfiConverterOptionalTypeCoEditOpenFfi: FfiConverterRustBuffer<CoEditOpenFfi?> {
    public static FfiConverterOptionalTypeCoEditOpenFfi INSTANCE = new FfiConverterOptionalTypeCoEditOpenFfi();

    public override CoEditOpenFfi? Read(BigEndianStream stream) {
        // Only a zero byte means absent. Any other byte value makes the inner converter read a
        // CoEditOpenFfi next.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeCoEditOpenFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(CoEditOpenFfi? value) {
        // An absent value is just the one marker byte. The size must match Write's single
        // WriteByte(0).
        if (value == null) {
            return 1;
        } else {
            // The cast only narrows the nullable type for the inner converter, which has no null
            // case of its own.
            return 1 + FfiConverterTypeCoEditOpenFfi.INSTANCE.AllocationSize((CoEditOpenFfi)value);
        }
    }

    public override void Write(CoEditOpenFfi? value, BigEndianStream stream) {
        if (value == null) {
            // A zero marker with nothing after it is exactly what Read's null branch expects.
            stream.WriteByte(0);
        } else {
            // Marker 1 first, so Read knows that an inner value follows.
            stream.WriteByte(1);
            FfiConverterTypeCoEditOpenFfi.INSTANCE.Write((CoEditOpenFfi)value, stream);
        }
    }
}

/// <summary>
/// Uses the same presence-byte layout for DocMeta: one byte, then the inner value only when that
/// byte is nonzero.
/// </summary>
class FfiConverterOptionalTypeDocMeta: FfiConverterRustBuffer<DocMeta?> {
    public static FfiConverterOptionalTypeDocMeta INSTANCE = new FfiConverterOptionalTypeDocMeta();

    public override DocMeta? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // The presence byte has already been consumed, so the inner converter starts at the
        // DocMeta payload.
        return FfiConverterTypeDocMeta.INSTANCE.Read(stream);
    }

    public override int AllocationSize(DocMeta? value) {
        if (value == null) {
            return 1;
        } else {
            // The added 1 accounts for the presence byte that Write puts before the inner value.
            return 1 + FfiConverterTypeDocMeta.INSTANCE.AllocationSize((DocMeta)value);
        }
    }

    public override void Write(DocMeta? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeDocMeta.INSTANCE.Write((DocMeta)value, stream);
        }
    }
}

/// <summary>
/// Uses the presence-byte scheme for EditBaseFfi. null becomes a lone zero byte.
/// </summary>
class FfiConverterOptionalTypeEditBaseFfi: FfiConverterRustBuffer<EditBaseFfi?> {
    public static FfiConverterOptionalTypeEditBaseFfi INSTANCE = new FfiConverterOptionalTypeEditBaseFfi();

    public override EditBaseFfi? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // A nonzero marker hands the rest of the stream to FfiConverterTypeEditBaseFfi.
        return FfiConverterTypeEditBaseFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(EditBaseFfi? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeEditBaseFfi.INSTANCE.AllocationSize((EditBaseFfi)value);
        }
    }

    /// <summary>
    /// Write and AllocationSize branch on the same null test, so the bytes written always match the
    /// size reported.
    /// </summary>
    public override void Write(EditBaseFfi? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeEditBaseFfi.INSTANCE.Write((EditBaseFfi)value, stream);
        }
    }
}

/// <summary>
/// Uses the presence-byte scheme for IdentityFfi. A nonzero first byte means an IdentityFfi
/// follows.
/// </summary>
class FfiConverterOptionalTypeIdentityFfi: FfiConverterRustBuffer<IdentityFfi?> {
    public static FfiConverterOptionalTypeIdentityFfi INSTANCE = new FfiConverterOptionalTypeIdentityFfi();

    public override IdentityFfi? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeIdentityFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(IdentityFfi? value) {
        if (value == null) {
            return 1;
        } else {
            // For a present value, the size is the marker plus the size reported by
            // FfiConverterTypeIdentityFfi.
            return 1 + FfiConverterTypeIdentityFfi.INSTANCE.AllocationSize((IdentityFfi)value);
        }
    }

    public override void Write(IdentityFfi? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeIdentityFfi.INSTANCE.Write((IdentityFfi)value, stream);
        }
    }
}

/// <summary>
/// Uses the presence-byte scheme for SemanticStatusFfi. The order is marker, then payload.
/// </summary>
class FfiConverterOptionalTypeSemanticStatusFfi: FfiConverterRustBuffer<SemanticStatusFfi?> {
    public static FfiConverterOptionalTypeSemanticStatusFfi INSTANCE = new FfiConverterOptionalTypeSemanticStatusFfi();

    public override SemanticStatusFfi? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        // Reached only when the marker byte was nonzero.
        return FfiConverterTypeSemanticStatusFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(SemanticStatusFfi? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeSemanticStatusFfi.INSTANCE.AllocationSize((SemanticStatusFfi)value);
        }
    }

    public override void Write(SemanticStatusFfi? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeSemanticStatusFfi.INSTANCE.Write((SemanticStatusFfi)value, stream);
        }
    }
}

/// <summary>
/// Uses the presence-byte scheme for SyncActivityFfi. null is written as a single zero byte and
/// read back as null.
/// </summary>
class FfiConverterOptionalTypeSyncActivityFfi: FfiConverterRustBuffer<SyncActivityFfi?> {
    public static FfiConverterOptionalTypeSyncActivityFfi INSTANCE = new FfiConverterOptionalTypeSyncActivityFfi();

    public override SyncActivityFfi? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeSyncActivityFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(SyncActivityFfi? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeSyncActivityFfi.INSTANCE.AllocationSize((SyncActivityFfi)value);
        }
    }

    public override void Write(SyncActivityFfi? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            // The inner converter writes right after the marker, so nothing separates the two.
            FfiConverterTypeSyncActivityFfi.INSTANCE.Write((SyncActivityFfi)value, stream);
        }
    }
}

/// <summary>
/// Lays out McpToolUsageFfi arrays as an int count followed by each item in index order. For
/// example, two items of sizes 10 and 12 need 4 + 22 = 26 bytes.
/// </summary>
class FfiConverterSequenceTypeMcpToolUsageFfi: FfiConverterRustBuffer<McpToolUsageFfi[]> {
    public static FfiConverterSequenceTypeMcpToolUsageFfi INSTANCE = new FfiConverterSequenceTypeMcpToolUsageFfi();

    public override McpToolUsageFfi[] Read(BigEndianStream stream) {
        // The count comes first and sets the array's size. A negative count makes the array
        // allocation throw OverflowException.
        var length = stream.ReadInt();
        if (length == 0) {
            // A zero count returns an empty array without calling the item converter.
            return [];
        }
        var result = new McpToolUsageFfi[length];
        // Binds the item reader once to a delegate so that the loop calls through it for each
        // element.
        Func<BigEndianStream, McpToolUsageFfi> readerFn = FfiConverterTypeMcpToolUsageFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(McpToolUsageFfi[] value) {
        var sizeForLength = 4;
        // null is sized as a bare count. This matches Write, which emits a count of 0 for null, so
        // null comes back from Read as an empty array, not null.
        if (value == null) {
            return sizeForLength;
        }
        Func<McpToolUsageFfi, int> allocationSizeFn = FfiConverterTypeMcpToolUsageFfi.INSTANCE.AllocationSize;
        // Enumerable.Sum over ints is checked, so a total above int.MaxValue throws
        // OverflowException instead of wrapping.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(McpToolUsageFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // Writes the count before the items, which is the order Read needs to size its array.
            stream.WriteInt(value.Length);
            Action<McpToolUsageFfi, BigEndianStream> writerFn = FfiConverterTypeMcpToolUsageFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}

/// <summary>
/// Uses the count-prefixed layout for RestoredSpaceFfi. A count of 0 and a null array produce the
/// same 4-byte encoding.
/// </summary>
class FfiConverterSequenceTypeRestoredSpaceFfi: FfiConverterRustBuffer<RestoredSpaceFfi[]> {
    public static FfiConverterSequenceTypeRestoredSpaceFfi INSTANCE = new FfiConverterSequenceTypeRestoredSpaceFfi();

    public override RestoredSpaceFfi[] Read(BigEndianStream stream) {
        // Reads the count, then exactly that many RestoredSpaceFfi items in order. Any bytes after
        // them are left for the caller.
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new RestoredSpaceFfi[length];
        Func<BigEndianStream, RestoredSpaceFfi> readerFn = FfiConverterTypeRestoredSpaceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(RestoredSpaceFfi[] value) {
        var sizeForLength = 4;
        // As with the other sequences, null costs only the 4-byte count.
        if (value == null) {
            return sizeForLength;
        }
        Func<RestoredSpaceFfi, int> allocationSizeFn = FfiConverterTypeRestoredSpaceFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(RestoredSpaceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            // The count here is the array's length, and Read allocates exactly that many slots.
            stream.WriteInt(value.Length);
            Action<RestoredSpaceFfi, BigEndianStream> writerFn = FfiConverterTypeRestoredSpaceFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}

/// <summary>
/// Uses the count-prefixed layout for SnapshotSpaceFfi. The count is followed by each item's own
/// encoding, with no separators.
/// </summary>
class FfiConverterSequenceTypeSnapshotSpaceFfi: FfiConverterRustBuffer<SnapshotSpaceFfi[]> {
    public static FfiConverterSequenceTypeSnapshotSpaceFfi INSTANCE = new FfiConverterSequenceTypeSnapshotSpaceFfi();

    public override SnapshotSpaceFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        // The result array is sized from the count before any item is read, so a count larger than
        // the items present fails inside the item reader.
        var result = new SnapshotSpaceFfi[length];
        Func<BigEndianStream, SnapshotSpaceFfi> readerFn = FfiConverterTypeSnapshotSpaceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SnapshotSpaceFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        Func<SnapshotSpaceFfi, int> allocationSizeFn = FfiConverterTypeSnapshotSpaceFfi.INSTANCE.AllocationSize;
        // Each item's size comes from its own converter, so items of different sizes are summed
        // correctly.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SnapshotSpaceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SnapshotSpaceFfi, BigEndianStream> writerFn = FfiConverterTypeSnapshotSpaceFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}

/// <summary>
/// Uses the count-prefixed layout for SnapshotSpaceNameFfi. Items are written and read in index
/// order.
/// </summary>
class FfiConverterSequenceTypeSnapshotSpaceNameFfi: FfiConverterRustBuffer<SnapshotSpaceNameFfi[]> {
    public static FfiConverterSequenceTypeSnapshotSpaceNameFfi INSTANCE = new FfiConverterSequenceTypeSnapshotSpaceNameFfi();

    public override SnapshotSpaceNameFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Returns an empty array on a count of 0, the same result a null array gets after writing.
        if (length == 0) {
            return [];
        }
        var result = new SnapshotSpaceNameFfi[length];
        Func<BigEndianStream, SnapshotSpaceNameFfi> readerFn = FfiConverterTypeSnapshotSpaceNameFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SnapshotSpaceNameFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        Func<SnapshotSpaceNameFfi, int> allocationSizeFn = FfiConverterTypeSnapshotSpaceNameFfi.INSTANCE.AllocationSize;
        // The total is 4 plus the sum of per-item sizes. For example, three items of 8 bytes each
        // need 28 bytes.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SnapshotSpaceNameFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SnapshotSpaceNameFfi, BigEndianStream> writerFn = FfiConverterTypeSnapshotSpaceNameFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}

/// <summary>
/// Uses the count-prefixed layout for SnapshotSpacePasswordFfi. It has the same null and empty
/// handling as the other sequence converters.
/// </summary>
class FfiConverterSequenceTypeSnapshotSpacePasswordFfi: FfiConverterRustBuffer<SnapshotSpacePasswordFfi[]> {
    public static FfiConverterSequenceTypeSnapshotSpacePasswordFfi INSTANCE = new FfiConverterSequenceTypeSnapshotSpacePasswordFfi();

    public override SnapshotSpacePasswordFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var result = new SnapshotSpacePasswordFfi[length];
        // Each element is read by FfiConverterTypeSnapshotSpacePasswordFfi, which decides how many
        // bytes one item takes.
        Func<BigEndianStream, SnapshotSpacePasswordFfi> readerFn = FfiConverterTypeSnapshotSpacePasswordFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(SnapshotSpacePasswordFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        Func<SnapshotSpacePasswordFfi, int> allocationSizeFn = FfiConverterTypeSnapshotSpacePasswordFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(SnapshotSpacePasswordFfi[] value, BigEndianStream stream) {
        // Writing null emits a count of 0 and no items. Read then yields an empty array.
        if (value == null) {
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            Action<SnapshotSpacePasswordFfi, BigEndianStream> writerFn = FfiConverterTypeSnapshotSpacePasswordFfi.INSTANCE.Write;
            value.ForEach(item => writerFn(item, stream));
        }
    }
}

/// <summary>
/// A managed object implementing this receives co-editing events from native code. Every method
/// returns nothing, so native code learns only whether a call succeeded or threw.
/// </summary>
internal interface CoEditListener {
    /// <summary>
    /// updates arrives as an array of byte arrays, lifted from one buffer by
    /// FfiConverterSequenceByteArray.
    /// </summary>
    void OnUpdates(byte[][] @updates);
    void OnAwareness(byte[][] @updates);
    void OnSyncDiff(byte[] @diff);
    void OnRole(string @role);
    void OnApply(string @json);
    /// <summary>
    /// state and lineage arrive as two separate byte arrays, in that argument order.
    /// </summary>
    void OnRebind(byte[] @state, byte[] @lineage);
    void OnParticipants(string @json);
    void OnSaveNow();
    void OnClosedClassic(string @reason);
}

/// <summary>
/// Passes a CoEditListener to native code as a ulong handle from handleMap rather than as the
/// object itself. Native code later refers back to the object only through that handle.
/// </summary>
class FfiConverterTypeCoEditListener: FfiConverter<CoEditListener, ulong> {
    public static FfiConverterTypeCoEditListener INSTANCE = new FfiConverterTypeCoEditListener();

    /// <summary>
    /// Shared with UniffiCallbackInterfaceCoEditListener, which looks objects up here on each
    /// native call and removes them in UniffiFree. Entries stay until that removal.
    /// </summary>
    public ConcurrentHandleMap<CoEditListener> handleMap = new ConcurrentHandleMap<CoEditListener>();

    public override ulong Lower(CoEditListener value) {
        // Write calls this too, so serialising a listener into a buffer also inserts it into the
        // map.
        return handleMap.Insert(value);
    }

    public override CoEditListener Lift(ulong value) {
        // Uses Get, while the Invoke functions use TryGet. What Get does for an unknown handle is
        // decided by ConcurrentHandleMap.
        return handleMap.Get(value);
    }

    public override CoEditListener Read(BigEndianStream stream) {
        // Reads the 8-byte handle and maps it back through Lift to the stored listener.
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(CoEditListener value) {
        // The handle is a ulong, so it always takes 8 bytes.
        return 8;
    }

    public override void Write(CoEditListener value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

/// <summary>
/// Holds the static functions that native code calls for a CoEditListener. Each function receives a
/// handle, finds the object in the converter's handleMap, converts the buffers to managed values,
/// and calls the matching interface method.
/// </summary>
class UniffiCallbackInterfaceCoEditListener {
    /// <summary>
    /// uniffiOutReturn is never written because OnUpdates returns nothing. Only the call status
    /// changes, and only on failure.
    /// </summary>
    static void InvokeOnUpdates(ulong @uniffiHandle, RustBuffer @updates, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                // The buffer is lifted before the call, so an exception during lifting is also
                // caught below and reported as an error.
                obj.OnUpdates(FfiConverterSequenceByteArray.INSTANCE.Lift(@updates));
            } catch (Exception e) {
                // An exception thrown by the listener becomes UNIFFI_CALL_UNEXPECTED_ERROR, with
                // e.Message lowered as a string into error_buf.
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            // Reached when the handle is not in the map, for example after UniffiFree removed it.
            // A handle of 42 reports "No callback in handlemap '42'".
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Works like InvokeOnUpdates, but for awareness data. It lifts the same array-of-byte-arrays
    /// form.
    /// </summary>
    static void InvokeOnAwareness(ulong @uniffiHandle, RustBuffer @updates, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                // The buffer parameter is named updates here too. It is lifted with the same
                // sequence converter as in InvokeOnUpdates.
                obj.OnAwareness(FfiConverterSequenceByteArray.INSTANCE.Lift(@updates));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// diff is a single byte array, not a sequence, so it is lifted with FfiConverterByteArray.
    /// </summary>
    static void InvokeOnSyncDiff(ulong @uniffiHandle, RustBuffer @diff, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnSyncDiff(FfiConverterByteArray.INSTANCE.Lift(@diff));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// role is passed on as a string. No check on its content is made here.
    /// </summary>
    static void InvokeOnRole(ulong @uniffiHandle, RustBuffer @role, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnRole(FfiConverterString.INSTANCE.Lift(@role));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// json is passed on as a string. Parsing it, and any failure doing so, belongs to the
    /// listener, and a throw there is reported through the call status.
    /// </summary>
    static void InvokeOnApply(ulong @uniffiHandle, RustBuffer @json, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnApply(FfiConverterString.INSTANCE.Lift(@json));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Both buffers are lifted from left to right as arguments, so state is converted before
    /// lineage.
    /// </summary>
    static void InvokeOnRebind(ulong @uniffiHandle, RustBuffer @state, RustBuffer @lineage, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnRebind(FfiConverterByteArray.INSTANCE.Lift(@state), FfiConverterByteArray.INSTANCE.Lift(@lineage));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Like InvokeOnApply, this passes JSON text through as a plain string to OnParticipants.
    /// </summary>
    static void InvokeOnParticipants(ulong @uniffiHandle, RustBuffer @json, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnParticipants(FfiConverterString.INSTANCE.Lift(@json));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Takes no argument buffers: only the handle selects which listener's OnSaveNow runs.
    /// </summary>
    static void InvokeOnSaveNow(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnSaveNow();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// reason is lifted as a string and handed to OnClosedClassic unchanged.
    /// </summary>
    static void InvokeOnClosedClassic(ulong @uniffiHandle, RustBuffer @reason, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCoEditListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnClosedClassic(FfiConverterString.INSTANCE.Lift(@reason));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Removes the handle from the map. Later calls with it take the "No callback in handlemap"
    /// branch, and the map no longer keeps the listener reachable.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeCoEditListener.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod0 _m0 = InvokeOnUpdates;
    /// <summary>
    /// _m0 through _m8 must stay paired with the vtable slots filled in Register, in the same order
    /// as the interface methods.
    /// </summary>
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod1 _m1 = InvokeOnAwareness;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod2 _m2 = InvokeOnSyncDiff;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod3 _m3 = InvokeOnRole;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod4 _m4 = InvokeOnApply;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod5 _m5 = InvokeOnRebind;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod6 _m6 = InvokeOnParticipants;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod7 _m7 = InvokeOnSaveNow;
    static _UniFFILib.UniffiCallbackInterfaceCoEditListenerMethod8 _m8 = InvokeOnClosedClassic;
    /// <summary>
    /// uniffiFree uses the delegate type shared by all callback interfaces, since it takes only a
    /// handle.
    /// </summary>
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    /// <summary>
    /// After Register, this holds the address of the unmanaged copy of the vtable.
    /// </summary>
    static IntPtr _vtable;

    /// <summary>
    /// Builds the vtable from function pointers for the static delegates, copies it into unmanaged
    /// memory, and passes that address to native code. Native code can call into this class only
    /// after that handoff.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceCoEditListener {
            onUpdates = Marshal.GetFunctionPointerForDelegate(_m0),
            onAwareness = Marshal.GetFunctionPointerForDelegate(_m1),
            onSyncDiff = Marshal.GetFunctionPointerForDelegate(_m2),
            onRole = Marshal.GetFunctionPointerForDelegate(_m3),
            onApply = Marshal.GetFunctionPointerForDelegate(_m4),
            onRebind = Marshal.GetFunctionPointerForDelegate(_m5),
            onParticipants = Marshal.GetFunctionPointerForDelegate(_m6),
            onSaveNow = Marshal.GetFunctionPointerForDelegate(_m7),
            onClosedClassic = Marshal.GetFunctionPointerForDelegate(_m8),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        // The block is sized with Marshal.SizeOf of the struct, so it fits the marshalled layout
        // rather than the managed one. Each call to Register allocates a new block.
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        // fDeleteOld is false because the block has just been allocated and holds no earlier
        // structure to release.
        Marshal.StructureToPtr(vtable, _vtable, false);
        // Hands the table's address to native code, which then reaches each Invoke function
        // through it.
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_coeditlistener(_vtable);
    }
}

/// <summary>
/// Passes CredentialStore objects to native code as ulong handles, using the same Lower-inserts and
/// Lift-looks-up scheme as the other handle converters.
/// </summary>
class FfiConverterTypeCredentialStore: FfiConverter<CredentialStore, ulong> {
    public static FfiConverterTypeCredentialStore INSTANCE = new FfiConverterTypeCredentialStore();

    /// <summary>
    /// UniffiCallbackInterfaceCredentialStore reads from and removes from this map.
    /// </summary>
    public ConcurrentHandleMap<CredentialStore> handleMap = new ConcurrentHandleMap<CredentialStore>();

    public override ulong Lower(CredentialStore value) {
        return handleMap.Insert(value);
    }

    /// <summary>
    /// Lift goes through Get. Native calls arriving through the vtable go through TryGet instead.
    /// </summary>
    public override CredentialStore Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override CredentialStore Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(CredentialStore value) {
        // Always 8 bytes, the width of the ulong handle.
        return 8;
    }

    public override void Write(CredentialStore value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfaceCredentialStore {
    /// <summary>
    /// Returns data: the byte[] from Get is lowered into a RustBuffer and stored through
    /// uniffiOutReturn.
    /// </summary>
    static void InvokeGet(ulong @uniffiHandle, RustBuffer @service, RustBuffer @account, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCredentialStore.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                // service is lifted before account, following argument order.
                var result = obj.Get(FfiConverterString.INSTANCE.Lift(@service), FfiConverterString.INSTANCE.Lift(@account));
                // Written only after Get returns, so when Get throws, uniffiOutReturn keeps
                // whatever value it came in with and the status carries the error.
                uniffiOutReturn = FfiConverterByteArray.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Three input buffers. The secret arrives as raw bytes, and the bool result goes back as an
    /// sbyte.
    /// </summary>
    static void InvokeSet(ulong @uniffiHandle, RustBuffer @service, RustBuffer @account, RustBuffer @secret, ref sbyte uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCredentialStore.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.Set(FfiConverterString.INSTANCE.Lift(@service), FfiConverterString.INSTANCE.Lift(@account), FfiConverterByteArray.INSTANCE.Lift(@secret));
                // FfiConverterBoolean lowers the result to the sbyte that the delegate's ref
                // parameter expects.
                uniffiOutReturn = FfiConverterBoolean.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Like InvokeSet but without the secret. Delete's bool result is also returned as an sbyte.
    /// </summary>
    static void InvokeDelete(ulong @uniffiHandle, RustBuffer @service, RustBuffer @account, ref sbyte uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeCredentialStore.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.Delete(FfiConverterString.INSTANCE.Lift(@service), FfiConverterString.INSTANCE.Lift(@account));
                uniffiOutReturn = FfiConverterBoolean.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Removing the handle ends native access to that CredentialStore. Later calls report a missing
    /// callback.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeCredentialStore.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceCredentialStoreMethod0 _m0 = InvokeGet;
    static _UniFFILib.UniffiCallbackInterfaceCredentialStoreMethod1 _m1 = InvokeSet;
    static _UniFFILib.UniffiCallbackInterfaceCredentialStoreMethod2 _m2 = InvokeDelete;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// Fills the get, set and delete slots in that order, then the free slot, and registers the
    /// table with native code.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceCredentialStore {
            get = Marshal.GetFunctionPointerForDelegate(_m0),
            set = Marshal.GetFunctionPointerForDelegate(_m1),
            delete = Marshal.GetFunctionPointerForDelegate(_m2),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        // Allocates unmanaged memory sized to the marshalled vtable, which then holds a copy of
        // it.
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        // Until this returns, native code has no table for CredentialStore calls.
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_credentialstore(_vtable);
    }
}

/// <summary>
/// Passes DiscoveryProvider objects to native code as ulong handles stored in handleMap.
/// </summary>
class FfiConverterTypeDiscoveryProvider: FfiConverter<DiscoveryProvider, ulong> {
    public static FfiConverterTypeDiscoveryProvider INSTANCE = new FfiConverterTypeDiscoveryProvider();

    /// <summary>
    /// Shared with UniffiCallbackInterfaceDiscoveryProvider, which finds providers here by handle.
    /// </summary>
    public ConcurrentHandleMap<DiscoveryProvider> handleMap = new ConcurrentHandleMap<DiscoveryProvider>();

    public override ulong Lower(DiscoveryProvider value) {
        return handleMap.Insert(value);
    }

    public override DiscoveryProvider Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override DiscoveryProvider Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(DiscoveryProvider value) {
        // Same 8-byte handle size as every handle converter.
        return 8;
    }

    public override void Write(DiscoveryProvider value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfaceDiscoveryProvider {
    /// <summary>
    /// port arrives as a plain ushort by value, not in a buffer, and is lifted with
    /// FfiConverterUInt16. deviceId arrives as a string buffer.
    /// </summary>
    static void InvokeAdvertise(ulong @uniffiHandle, RustBuffer @deviceId, ushort @port, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeDiscoveryProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.Advertise(FfiConverterString.INSTANCE.Lift(@deviceId), FfiConverterUInt16.INSTANCE.Lift(@port));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// The result of Peers is lowered as a sequence of PeerAdFfi into one RustBuffer for native
    /// code.
    /// </summary>
    static void InvokePeers(ulong @uniffiHandle, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeDiscoveryProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.Peers();
                // An exception thrown while lowering the result is also caught below and reported
                // through the call status.
                uniffiOutReturn = FfiConverterSequenceTypePeerAdFfi.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Takes only the handle and returns nothing, so uniffiOutReturn stays unused.
    /// </summary>
    static void InvokeStop(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeDiscoveryProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.Stop();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Health returns a string, which is lowered into the RustBuffer that uniffiOutReturn refers
    /// to.
    /// </summary>
    static void InvokeHealth(ulong @uniffiHandle, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeDiscoveryProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.Health();
                uniffiOutReturn = FfiConverterString.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// After removal the provider can no longer be reached from native code through this handle.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeDiscoveryProvider.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceDiscoveryProviderMethod0 _m0 = InvokeAdvertise;
    static _UniFFILib.UniffiCallbackInterfaceDiscoveryProviderMethod1 _m1 = InvokePeers;
    static _UniFFILib.UniffiCallbackInterfaceDiscoveryProviderMethod2 _m2 = InvokeStop;
    static _UniFFILib.UniffiCallbackInterfaceDiscoveryProviderMethod3 _m3 = InvokeHealth;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// The slots are advertise, peers, stop, health, then uniffiFree, paired with _m0 to _m3 and
    /// _free.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceDiscoveryProvider {
            advertise = Marshal.GetFunctionPointerForDelegate(_m0),
            peers = Marshal.GetFunctionPointerForDelegate(_m1),
            stop = Marshal.GetFunctionPointerForDelegate(_m2),
            health = Marshal.GetFunctionPointerForDelegate(_m3),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        // Sized with Marshal.SizeOf of the vtable, the same way the other Register methods size
        // their blocks.
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_discoveryprovider(_vtable);
    }
}

/// <summary>
/// Passes McpListener objects to native code as ulong handles. Lift and Read recover them from
/// handleMap.
/// </summary>
class FfiConverterTypeMcpListener: FfiConverter<McpListener, ulong> {
    public static FfiConverterTypeMcpListener INSTANCE = new FfiConverterTypeMcpListener();

    /// <summary>
    /// Entries are added by Lower and removed by UniffiCallbackInterfaceMcpListener.UniffiFree.
    /// </summary>
    public ConcurrentHandleMap<McpListener> handleMap = new ConcurrentHandleMap<McpListener>();

    public override ulong Lower(McpListener value) {
        return handleMap.Insert(value);
    }

    public override McpListener Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override McpListener Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(McpListener value) {
        // Always 8 bytes for the ulong handle.
        return 8;
    }

    public override void Write(McpListener value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfaceMcpListener {
    /// <summary>
    /// vaultId is lifted as a string. The listener decides what a change to that vault means.
    /// </summary>
    static void InvokeVaultChanged(ulong @uniffiHandle, RustBuffer @vaultId, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeMcpListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.VaultChanged(FfiConverterString.INSTANCE.Lift(@vaultId));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// No arguments besides the handle, and no return value.
    /// </summary>
    static void InvokeApprovalRequested(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeMcpListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.ApprovalRequested();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Takes two strings and returns one. isoDate is passed through as text without being parsed
    /// here, and the title string is lowered into uniffiOutReturn.
    /// </summary>
    static void InvokeDailyNoteTitle(ulong @uniffiHandle, RustBuffer @vaultId, RustBuffer @isoDate, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeMcpListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.DailyNoteTitle(FfiConverterString.INSTANCE.Lift(@vaultId), FfiConverterString.INSTANCE.Lift(@isoDate));
                // The out buffer is set only when DailyNoteTitle returns normally.
                uniffiOutReturn = FfiConverterString.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// After this, calls with the handle report that no callback is in the map.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeMcpListener.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceMcpListenerMethod0 _m0 = InvokeVaultChanged;
    static _UniFFILib.UniffiCallbackInterfaceMcpListenerMethod1 _m1 = InvokeApprovalRequested;
    static _UniFFILib.UniffiCallbackInterfaceMcpListenerMethod2 _m2 = InvokeDailyNoteTitle;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// The table lists vaultChanged, approvalRequested and dailyNoteTitle in that order, followed
    /// by uniffiFree.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceMcpListener {
            vaultChanged = Marshal.GetFunctionPointerForDelegate(_m0),
            approvalRequested = Marshal.GetFunctionPointerForDelegate(_m1),
            dailyNoteTitle = Marshal.GetFunctionPointerForDelegate(_m2),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_mcplistener(_vtable);
    }
}

/// <summary>
/// A managed object implementing this supplies text extraction to native code. HandlesPdf reports
/// whether PdfText is offered, and the two extraction methods take raw bytes.
/// </summary>
internal interface PlatformTextProvider {
    string Engine();
    bool HandlesPdf();
    /// <summary>
    /// Receives the image's bytes and returns a PlatformTextResult, which the Invoke function
    /// lowers into a RustBuffer.
    /// </summary>
    PlatformTextResult OcrImage(byte[] @bytes);
    PlatformTextResult PdfText(byte[] @bytes);
}

/// <summary>
/// Passes PlatformTextProvider objects to native code as ulong handles kept in handleMap.
/// </summary>
class FfiConverterTypePlatformTextProvider: FfiConverter<PlatformTextProvider, ulong> {
    public static FfiConverterTypePlatformTextProvider INSTANCE = new FfiConverterTypePlatformTextProvider();

    /// <summary>
    /// UniffiCallbackInterfacePlatformTextProvider reads from and removes from this map.
    /// </summary>
    public ConcurrentHandleMap<PlatformTextProvider> handleMap = new ConcurrentHandleMap<PlatformTextProvider>();

    public override ulong Lower(PlatformTextProvider value) {
        return handleMap.Insert(value);
    }

    public override PlatformTextProvider Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override PlatformTextProvider Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(PlatformTextProvider value) {
        // The handle is a ulong, so 8 bytes.
        return 8;
    }

    public override void Write(PlatformTextProvider value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfacePlatformTextProvider {
    /// <summary>
    /// Engine returns a string, which is lowered into the RustBuffer that uniffiOutReturn refers
    /// to.
    /// </summary>
    static void InvokeEngine(ulong @uniffiHandle, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypePlatformTextProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.Engine();
                uniffiOutReturn = FfiConverterString.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// The bool from HandlesPdf is returned as an sbyte through the ref parameter, matching
    /// Method1's delegate signature.
    /// </summary>
    static void InvokeHandlesPdf(ulong @uniffiHandle, ref sbyte uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypePlatformTextProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.HandlesPdf();
                uniffiOutReturn = FfiConverterBoolean.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// The image bytes are lifted into a byte[] before OcrImage runs. The result is lowered with
    /// FfiConverterTypePlatformTextResult.
    /// </summary>
    static void InvokeOcrImage(ulong @uniffiHandle, RustBuffer @bytes, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypePlatformTextProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.OcrImage(FfiConverterByteArray.INSTANCE.Lift(@bytes));
                uniffiOutReturn = FfiConverterTypePlatformTextResult.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Same flow as InvokeOcrImage, but it calls PdfText on the lifted bytes.
    /// </summary>
    static void InvokePdfText(ulong @uniffiHandle, RustBuffer @bytes, ref RustBuffer uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypePlatformTextProvider.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                var result = obj.PdfText(FfiConverterByteArray.INSTANCE.Lift(@bytes));
                uniffiOutReturn = FfiConverterTypePlatformTextResult.INSTANCE.Lower(result);
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Removes the provider's handle, so native code can no longer reach it.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypePlatformTextProvider.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfacePlatformTextProviderMethod0 _m0 = InvokeEngine;
    static _UniFFILib.UniffiCallbackInterfacePlatformTextProviderMethod1 _m1 = InvokeHandlesPdf;
    static _UniFFILib.UniffiCallbackInterfacePlatformTextProviderMethod2 _m2 = InvokeOcrImage;
    static _UniFFILib.UniffiCallbackInterfacePlatformTextProviderMethod3 _m3 = InvokePdfText;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// Fills engine, handlesPdf, ocrImage and pdfText in that order, then uniffiFree, and registers
    /// the table with native code.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfacePlatformTextProvider {
            engine = Marshal.GetFunctionPointerForDelegate(_m0),
            handlesPdf = Marshal.GetFunctionPointerForDelegate(_m1),
            ocrImage = Marshal.GetFunctionPointerForDelegate(_m2),
            pdfText = Marshal.GetFunctionPointerForDelegate(_m3),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        // Native code can call PlatformTextProvider methods only after this registration.
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_platformtextprovider(_vtable);
    }
}

/// <summary>
/// Passes SpeechListener objects to native code as ulong handles stored in handleMap.
/// </summary>
class FfiConverterTypeSpeechListener: FfiConverter<SpeechListener, ulong> {
    public static FfiConverterTypeSpeechListener INSTANCE = new FfiConverterTypeSpeechListener();

    /// <summary>
    /// Shared with UniffiCallbackInterfaceSpeechListener for lookup on each call and removal on
    /// free.
    /// </summary>
    public ConcurrentHandleMap<SpeechListener> handleMap = new ConcurrentHandleMap<SpeechListener>();

    public override ulong Lower(SpeechListener value) {
        return handleMap.Insert(value);
    }

    public override SpeechListener Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override SpeechListener Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(SpeechListener value) {
        // Always 8 bytes, the ulong handle width.
        return 8;
    }

    public override void Write(SpeechListener value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfaceSpeechListener {
    /// <summary>
    /// state is lifted as a string and passed to OnState.
    /// </summary>
    static void InvokeOnState(ulong @uniffiHandle, RustBuffer @state, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnState(FfiConverterString.INSTANCE.Lift(@state));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// startMs and endMs arrive as plain ulongs by value. speaker is an optional uint and so
    /// arrives in a buffer, lifted to null when absent.
    /// </summary>
    static void InvokeOnSentence(ulong @uniffiHandle, RustBuffer @text, ulong @startMs, ulong @endMs, RustBuffer @speaker, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnSentence(FfiConverterString.INSTANCE.Lift(@text), FfiConverterUInt64.INSTANCE.Lift(@startMs), FfiConverterUInt64.INSTANCE.Lift(@endMs), FfiConverterOptionalUInt32.INSTANCE.Lift(@speaker));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// changes is lifted as an array of SpeakerChangeFfi from a single buffer.
    /// </summary>
    static void InvokeOnSpeakers(ulong @uniffiHandle, RustBuffer @changes, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnSpeakers(FfiConverterSequenceTypeSpeakerChangeFfi.INSTANCE.Lift(@changes));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// count is a plain uint passed by value, lifted with FfiConverterUInt32.
    /// </summary>
    static void InvokeOnPending(ulong @uniffiHandle, uint @count, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnPending(FfiConverterUInt32.INSTANCE.Lift(@count));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// message carries error text from native code. If OnError itself throws, that exception goes
    /// back through the call status like any other.
    /// </summary>
    static void InvokeOnError(ulong @uniffiHandle, RustBuffer @message, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnError(FfiConverterString.INSTANCE.Lift(@message));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// No arguments besides the handle. OnFinished's completion is reported only as success or an
    /// error status.
    /// </summary>
    static void InvokeOnFinished(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSpeechListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.OnFinished();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Removes the listener's handle, so later events for it report a missing callback.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeSpeechListener.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod0 _m0 = InvokeOnState;
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod1 _m1 = InvokeOnSentence;
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod2 _m2 = InvokeOnSpeakers;
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod3 _m3 = InvokeOnPending;
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod4 _m4 = InvokeOnError;
    static _UniFFILib.UniffiCallbackInterfaceSpeechListenerMethod5 _m5 = InvokeOnFinished;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// Fills six method slots from onState to onFinished, then uniffiFree, and registers the table
    /// with native code.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceSpeechListener {
            onState = Marshal.GetFunctionPointerForDelegate(_m0),
            onSentence = Marshal.GetFunctionPointerForDelegate(_m1),
            onSpeakers = Marshal.GetFunctionPointerForDelegate(_m2),
            onPending = Marshal.GetFunctionPointerForDelegate(_m3),
            onError = Marshal.GetFunctionPointerForDelegate(_m4),
            onFinished = Marshal.GetFunctionPointerForDelegate(_m5),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_speechlistener(_vtable);
    }
}

/// <summary>
/// Passes SyncListener objects to native code as ulong handles. Lift recovers a listener with
/// handleMap.Get.
/// </summary>
class FfiConverterTypeSyncListener: FfiConverter<SyncListener, ulong> {
    public static FfiConverterTypeSyncListener INSTANCE = new FfiConverterTypeSyncListener();

    /// <summary>
    /// Entries stay here until UniffiCallbackInterfaceSyncListener.UniffiFree removes them.
    /// </summary>
    public ConcurrentHandleMap<SyncListener> handleMap = new ConcurrentHandleMap<SyncListener>();

    public override ulong Lower(SyncListener value) {
        return handleMap.Insert(value);
    }

    public override SyncListener Lift(ulong value) {
        return handleMap.Get(value);
    }

    public override SyncListener Read(BigEndianStream stream) {
        return Lift(stream.ReadULong());
    }

    public override int AllocationSize(SyncListener value) {
        // Always 8 bytes for the ulong handle.
        return 8;
    }

    public override void Write(SyncListener value, BigEndianStream stream) {
        stream.WriteULong(Lower(value));
    }
}

class UniffiCallbackInterfaceSyncListener {
    /// <summary>
    /// Unlike McpListener's VaultChanged, this one takes no vault id: only the handle arrives.
    /// </summary>
    static void InvokeVaultChanged(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSyncListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.VaultChanged();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// s is lifted as a string and passed to Status unchanged.
    /// </summary>
    static void InvokeStatus(ulong @uniffiHandle, RustBuffer @s, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSyncListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.Status(FfiConverterString.INSTANCE.Lift(@s));
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Takes only the handle and returns nothing.
    /// </summary>
    static void InvokeJoinRequested(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSyncListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.JoinRequested();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// Same argument-free shape as InvokeJoinRequested.
    /// </summary>
    static void InvokePresenceChanged(ulong @uniffiHandle, IntPtr uniffiOutReturn, ref UniffiRustCallStatus _uniffi_out_err) {
        if (FfiConverterTypeSyncListener.INSTANCE.handleMap.TryGet(@uniffiHandle, out var obj)) {
            try {
                obj.PresenceChanged();
            } catch (Exception e) {
                _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
                _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower(e.Message);
            }
        } else {
            _uniffi_out_err.code = UniffiRustCallStatus.UNIFFI_CALL_UNEXPECTED_ERROR;
            _uniffi_out_err.error_buf = FfiConverterString.INSTANCE.Lower($"No callback in handlemap '{@uniffiHandle}'");
        }
    }

    /// <summary>
    /// After removal, calls with this handle take the missing-callback branch.
    /// </summary>
    static void UniffiFree(ulong @handle) {
        FfiConverterTypeSyncListener.INSTANCE.handleMap.Remove(@handle);
    }

    // The delegates and the vtable stay alive for the life of the process: the native side keeps
    // the vtable's address and calls through its function pointers at any time.
    static _UniFFILib.UniffiCallbackInterfaceSyncListenerMethod0 _m0 = InvokeVaultChanged;
    static _UniFFILib.UniffiCallbackInterfaceSyncListenerMethod1 _m1 = InvokeStatus;
    static _UniFFILib.UniffiCallbackInterfaceSyncListenerMethod2 _m2 = InvokeJoinRequested;
    static _UniFFILib.UniffiCallbackInterfaceSyncListenerMethod3 _m3 = InvokePresenceChanged;
    static _UniFFILib.UniffiCallbackInterfaceFree _free = UniffiFree;
    static IntPtr _vtable;

    /// <summary>
    /// The slots are vaultChanged, status, joinRequested, presenceChanged, then uniffiFree, paired
    /// with _m0 to _m3 and _free.
    /// </summary>
    public static void Register() {
        var vtable = new _UniFFILib.UniffiVTableCallbackInterfaceSyncListener {
            vaultChanged = Marshal.GetFunctionPointerForDelegate(_m0),
            status = Marshal.GetFunctionPointerForDelegate(_m1),
            joinRequested = Marshal.GetFunctionPointerForDelegate(_m2),
            presenceChanged = Marshal.GetFunctionPointerForDelegate(_m3),
            uniffiFree = Marshal.GetFunctionPointerForDelegate(_free),
        };
        _vtable = Marshal.AllocHGlobal(Marshal.SizeOf(vtable));
        Marshal.StructureToPtr(vtable, _vtable, false);
        _UniFFILib.uniffi_quanotro_ffi_fn_init_callback_vtable_synclistener(_vtable);
    }
}

static partial class _UniFFILib {
    /// <summary>
    /// Cdecl signatures that Marshal.GetFunctionPointerForDelegate uses to build native-callable
    /// pointers. Each one takes the handle, the argument buffers, an out-return slot and the call
    /// status by ref, and must match the function type that native code calls.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod0(
        ulong uniffiHandle,
        RustBuffer updates,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Has the same parameter shape as Method0. The awareness data comes in one buffer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod1(
        ulong uniffiHandle,
        RustBuffer updates,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One diff buffer. uniffiOutReturn is a bare IntPtr because the method returns nothing.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod2(
        ulong uniffiHandle,
        RustBuffer diff,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One buffer holds the role string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod3(
        ulong uniffiHandle,
        RustBuffer role,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One buffer holds the JSON string for OnApply.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod4(
        ulong uniffiHandle,
        RustBuffer json,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Two buffers, state then lineage, in the order InvokeOnRebind lifts them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod5(
        ulong uniffiHandle,
        RustBuffer state,RustBuffer lineage,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One buffer holds the participants JSON.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod6(
        ulong uniffiHandle,
        RustBuffer json,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// No argument buffers, only the handle, the unused return pointer and the status.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod7(
        ulong uniffiHandle,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One buffer holds the close reason.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfaceCoEditListenerMethod8(
        ulong uniffiHandle,
        RustBuffer reason,
        IntPtr uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The return is by ref RustBuffer because Engine returns a string, unlike the void methods'
    /// IntPtr.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfacePlatformTextProviderMethod0(
        ulong uniffiHandle,
        ref RustBuffer uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// The return is by ref sbyte, which is how the bool from HandlesPdf crosses.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfacePlatformTextProviderMethod1(
        ulong uniffiHandle,
        ref sbyte uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// One input buffer of bytes and a ref RustBuffer for the lowered PlatformTextResult.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfacePlatformTextProviderMethod2(
        ulong uniffiHandle,
        RustBuffer bytes,
        ref RustBuffer uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// Same signature as Method2, used for PdfText.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void UniffiCallbackInterfacePlatformTextProviderMethod3(
        ulong uniffiHandle,
        RustBuffer bytes,
        ref RustBuffer uniffiOutReturn,
        ref UniffiRustCallStatus _uniffi_out_err
    );
    /// <summary>
    /// StructureToPtr copies these pointer-sized fields into the native block in the order written
    /// here. Native code reads each slot by position, so inserting or reordering a field shifts
    /// every slot after it.
    /// </summary>
    public struct UniffiVTableCallbackInterfaceCoEditListener
    {
        public IntPtr onUpdates;
        public IntPtr onAwareness;
        public IntPtr onSyncDiff;
        public IntPtr onRole;
        public IntPtr onApply;
        public IntPtr onRebind;
        public IntPtr onParticipants;
        public IntPtr onSaveNow;
        public IntPtr onClosedClassic;
        /// <summary>
        /// The free slot comes after all nine method slots, matching where Register assigns _free.
        /// </summary>
        public IntPtr uniffiFree;
    }
    /// <summary>
    /// Holds four method slots in interface order, then uniffiFree, copied by Register into
    /// unmanaged memory.
    /// </summary>
    public struct UniffiVTableCallbackInterfacePlatformTextProvider
    {
        public IntPtr engine;
        public IntPtr handlesPdf;
        public IntPtr ocrImage;
        public IntPtr pdfText;
        /// <summary>
        /// Last slot, filled with the UniffiFree delegate that removes a provider's handle from its
        /// map.
        /// </summary>
        public IntPtr uniffiFree;
    }
}
