/*
 * Serializes optional values and arrays for calls into the native core by building on per-type
 * converters. Each optional converter writes a one-byte presence flag and then hands the value to
 * the converter of the wrapped type. Each sequence converter writes an element count and then
 * calls the element converter once per item. Every converter pairs Read, AllocationSize and Write,
 * and AllocationSize returns exactly the byte count Write produces, so a change to one must be
 * matched in the other two. Reads consume bytes in write order, and the converters keep no
 * instance state; callers reach them through their static INSTANCE fields.
 */
using System;
using System.Linq;

namespace uniffi.quanotro_ffi;

/// <summary>
/// Encodes a possibly null VaultEntryFfi as a flag byte, 0 for null and 1 for present. A present
/// entry is followed by its own encoding from FfiConverterTypeVaultEntryFfi.
/// </summary>
internal class FfiConverterOptionalTypeVaultEntryFfi : FfiConverterRustBuffer<VaultEntryFfi>
{
    /// <summary>
    /// Shared converter that callers and the enclosing converters use instead of creating new ones;
    /// the class has no per-instance data.
    /// </summary>
    public static FfiConverterOptionalTypeVaultEntryFfi INSTANCE = new FfiConverterOptionalTypeVaultEntryFfi();

    public override VaultEntryFfi Read(BigEndianStream stream)
    {
        // Any flag other than 0 counts as present, so a byte of 2 is read the same as 1. When the
        // flag is 0 nothing past it is consumed, so the next value starts right after the flag.
        if (stream.ReadByte() == 0) return null;
        return FfiConverterTypeVaultEntryFfi.INSTANCE.Read(stream);
    }

    public override int AllocationSize(VaultEntryFfi value)
    {
        // Null costs only the flag byte. A present entry costs that byte plus its inner size, so
        // an entry whose own encoding takes 40 bytes needs 41.
        if (value == null) return 1;
        return 1 + FfiConverterTypeVaultEntryFfi.INSTANCE.AllocationSize(value);
    }

    public override void Write(VaultEntryFfi value, BigEndianStream stream)
    {
        // The flag must be written before the payload, because Read uses it to decide whether to
        // read anything more.
        if (value == null)
        {
            stream.WriteByte(0);
            return;
        }
        stream.WriteByte(1);
        FfiConverterTypeVaultEntryFfi.INSTANCE.Write(value, stream);
    }
}

/// <summary>
/// Uses the same flag-then-payload layout as the vault entry converter, applied to
/// DiscoveryProvider through FfiConverterTypeDiscoveryProvider.
/// </summary>
internal class FfiConverterOptionalTypeDiscoveryProvider : FfiConverterRustBuffer<DiscoveryProvider>
{
    public static FfiConverterOptionalTypeDiscoveryProvider INSTANCE = new FfiConverterOptionalTypeDiscoveryProvider();

    public override DiscoveryProvider Read(BigEndianStream stream)
    {
        // A zero flag yields null and reads nothing further from the stream, which keeps the
        // following value aligned.
        if (stream.ReadByte() == 0) return null;
        return FfiConverterTypeDiscoveryProvider.INSTANCE.Read(stream);
    }

    public override int AllocationSize(DiscoveryProvider value)
    {
        if (value == null) return 1;
        // The size is one flag byte plus whatever FfiConverterTypeDiscoveryProvider reports for
        // the value, matching the two writes below.
        return 1 + FfiConverterTypeDiscoveryProvider.INSTANCE.AllocationSize(value);
    }

    public override void Write(DiscoveryProvider value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteByte(0);
            return;
        }
        // This converter only ever writes 1 as the present flag, although Read would accept any
        // nonzero byte.
        stream.WriteByte(1);
        FfiConverterTypeDiscoveryProvider.INSTANCE.Write(value, stream);
    }
}

/// <summary>
/// Wraps the string-sequence converter so that null and an empty array stay distinct. The plain
/// sequence encoding turns null into a zero count, which reads back as an empty array.
/// </summary>
internal class FfiConverterOptionalSequenceString : FfiConverterRustBuffer<string[]>
{
    public static FfiConverterOptionalSequenceString INSTANCE = new FfiConverterOptionalSequenceString();

    public override string[] Read(BigEndianStream stream)
    {
        // A zero flag returns null; otherwise the count and strings that follow are read by
        // FfiConverterSequenceString.
        if (stream.ReadByte() == 0) return null;
        return FfiConverterSequenceString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(string[] value)
    {
        if (value == null) return 1;
        // Worked sizes: null takes 1 byte, an empty array takes 1 + 4 = 5, and two strings take 5
        // plus the two strings' own sizes.
        return 1 + FfiConverterSequenceString.INSTANCE.AllocationSize(value);
    }

    public override void Write(string[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteByte(0);
            return;
        }
        // The flag 1 precedes the count even when the array is empty, which is how an empty array
        // survives the round trip as empty instead of null.
        stream.WriteByte(1);
        FfiConverterSequenceString.INSTANCE.Write(value, stream);
    }
}

/// <summary>
/// Encodes a ulong array as an element count followed by each element in index order through
/// FfiConverterUInt64. Every sequence converter below uses this layout with a different element
/// converter.
/// </summary>
internal class FfiConverterSequenceUInt64 : FfiConverterRustBuffer<ulong[]>
{
    public static FfiConverterSequenceUInt64 INSTANCE = new FfiConverterSequenceUInt64();

    public override ulong[] Read(BigEndianStream stream)
    {
        // The count comes first, and Read then consumes exactly that many elements. A wrong count
        // therefore shifts every value read after this sequence.
        int length = stream.ReadInt();
        // A zero count returns the shared empty array from Array.Empty. Because Write encodes null
        // as a zero count, a null array comes back as empty, never as null.
        if (length == 0) return Array.Empty<ulong>();
        // A negative count makes the array allocation throw OverflowException before any element
        // is read.
        var result = new ulong[length];
        // The element reader is bound once as a delegate and reused for every index.
        var readItem = new Func<BigEndianStream, ulong>(FfiConverterUInt64.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(ulong[] value)
    {
        // Four bytes are always reserved for the count, matching the single WriteInt that Write
        // issues even for null.
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<ulong, int>(FfiConverterUInt64.INSTANCE.AllocationSize);
        // Enumerable.Sum over int is checked, so element sizes that together exceed int.MaxValue
        // raise OverflowException instead of wrapping.
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ulong[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Null is written as a zero count with no elements, which is the same bytes as an
            // empty array.
            stream.WriteInt(0);
            return;
        }
        // The count is written from value.Length before the elements so that Read can allocate its
        // array first.
        stream.WriteInt(value.Length);
        var writerFn = new Action<ulong, BigEndianStream>(FfiConverterUInt64.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// Uses the same count-then-elements layout as the ulong sequence, passing each long through
/// FfiConverterInt64. A null array and an empty array encode identically.
/// </summary>
internal class FfiConverterSequenceInt64 : FfiConverterRustBuffer<long[]>
{
    public static FfiConverterSequenceInt64 INSTANCE = new FfiConverterSequenceInt64();

    public override long[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<long>();
        var result = new long[length];
        var readItem = new Func<BigEndianStream, long>(FfiConverterInt64.INSTANCE.Read);
        // Slots are filled in index order, mirroring the order Write emits elements, so element i
        // read back is element i written.
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(long[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<long, int>(FfiConverterInt64.INSTANCE.AllocationSize);
        // Each item's size is requested from FfiConverterInt64 separately and summed, not
        // multiplied by the count, so the total stays right even if sizes differed per value.
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(long[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count must precede the elements because Read allocates its array from it.
        stream.WriteInt(value.Length);
        var writerFn = new Action<long, BigEndianStream>(FfiConverterInt64.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A float sequence built the same way with FfiConverterFloat. For example, {1.5f, 2f} is written
/// as count 2, then 1.5f, then 2f, and read back in that order.
/// </summary>
internal class FfiConverterSequenceFloat : FfiConverterRustBuffer<float[]>
{
    public static FfiConverterSequenceFloat INSTANCE = new FfiConverterSequenceFloat();

    public override float[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<float>();
        var result = new float[length];
        var readItem = new Func<BigEndianStream, float>(FfiConverterFloat.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(float[] value)
    {
        int sizeForLength = 4;
        // A null array is sized at just the 4 count bytes, matching the zero count Write emits for
        // it.
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<float, int>(FfiConverterFloat.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(float[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Writing zero here and returning keeps the encoded length equal to the 4 bytes
            // AllocationSize reported for null.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<float, BigEndianStream>(FfiConverterFloat.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of strings, with each element passed to FfiConverterString.
/// FfiConverterOptionalSequenceString builds on this converter where null must stay distinct from
/// empty.
/// </summary>
internal class FfiConverterSequenceString : FfiConverterRustBuffer<string[]>
{
    public static FfiConverterSequenceString INSTANCE = new FfiConverterSequenceString();

    public override string[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        // An empty or null string array written earlier both come back from this line as the
        // shared empty array.
        if (length == 0) return Array.Empty<string>();
        var result = new string[length];
        var readItem = new Func<BigEndianStream, string>(FfiConverterString.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(string[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<string, int>(FfiConverterString.INSTANCE.AllocationSize);
        // String sizes are summed per element. For example, three strings whose own encodings take
        // 5, 7 and 9 bytes give 4 + 21 = 25.
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(string[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        // Every element, including any null element inside the array, is handed to
        // FfiConverterString.Write unchanged.
        var writerFn = new Action<string, BigEndianStream>(FfiConverterString.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of byte blocks held as a jagged byte[][]. Each inner block is handled whole by
/// FfiConverterByteArray, and the outer count counts blocks, not bytes.
/// </summary>
internal class FfiConverterSequenceByteArray : FfiConverterRustBuffer<byte[][]>
{
    public static FfiConverterSequenceByteArray INSTANCE = new FfiConverterSequenceByteArray();

    public override byte[][] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<byte[]>();
        // Only the outer array is allocated here; each inner block is produced by the element
        // reader.
        var result = new byte[length][];
        var readItem = new Func<BigEndianStream, byte[]>(FfiConverterByteArray.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(byte[][] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        // The total is the 4 count bytes plus each block's size as reported by
        // FfiConverterByteArray, so two blocks reported at 10 and 6 give 20.
        var allocationSizeFn = new Func<byte[], int>(FfiConverterByteArray.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(byte[][] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count written here is the number of blocks, not the number of bytes across all
        // blocks.
        stream.WriteInt(value.Length);
        var writerFn = new Action<byte[], BigEndianStream>(FfiConverterByteArray.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of AttachmentHit records in the shared count-then-elements layout, with
/// FfiConverterTypeAttachmentHit handling each record.
/// </summary>
internal class FfiConverterSequenceTypeAttachmentHit : FfiConverterRustBuffer<AttachmentHit[]>
{
    public static FfiConverterSequenceTypeAttachmentHit INSTANCE = new FfiConverterSequenceTypeAttachmentHit();

    public override AttachmentHit[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        // Empty results all share the single Array.Empty instance, so comparing two empty results
        // by reference yields true.
        if (length == 0) return Array.Empty<AttachmentHit>();
        var result = new AttachmentHit[length];
        var readItem = new Func<BigEndianStream, AttachmentHit>(FfiConverterTypeAttachmentHit.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(AttachmentHit[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<AttachmentHit, int>(FfiConverterTypeAttachmentHit.INSTANCE.AllocationSize);
        // Record sizes are summed one by one, so a record whose encoding varies with its contents
        // is still counted exactly.
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AttachmentHit[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<AttachmentHit, BigEndianStream>(FfiConverterTypeAttachmentHit.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of AttachmentHolder records in the same layout, with each element passed to
/// FfiConverterTypeAttachmentHolder.
/// </summary>
internal class FfiConverterSequenceTypeAttachmentHolder : FfiConverterRustBuffer<AttachmentHolder[]>
{
    public static FfiConverterSequenceTypeAttachmentHolder INSTANCE = new FfiConverterSequenceTypeAttachmentHolder();

    public override AttachmentHolder[] Read(BigEndianStream stream)
    {
        // The count decides how many holder records are read next; nothing in the stream marks
        // where the sequence ends.
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<AttachmentHolder>();
        var result = new AttachmentHolder[length];
        var readItem = new Func<BigEndianStream, AttachmentHolder>(FfiConverterTypeAttachmentHolder.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(AttachmentHolder[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<AttachmentHolder, int>(FfiConverterTypeAttachmentHolder.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AttachmentHolder[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The length written here must agree with the records written after it, since Read trusts
        // it to know how many to read.
        stream.WriteInt(value.Length);
        var writerFn = new Action<AttachmentHolder, BigEndianStream>(FfiConverterTypeAttachmentHolder.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of AttachmentOwner records in the same layout, with each element passed to
/// FfiConverterTypeAttachmentOwner.
/// </summary>
internal class FfiConverterSequenceTypeAttachmentOwner : FfiConverterRustBuffer<AttachmentOwner[]>
{
    public static FfiConverterSequenceTypeAttachmentOwner INSTANCE = new FfiConverterSequenceTypeAttachmentOwner();

    public override AttachmentOwner[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<AttachmentOwner>();
        var result = new AttachmentOwner[length];
        var readItem = new Func<BigEndianStream, AttachmentOwner>(FfiConverterTypeAttachmentOwner.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(AttachmentOwner[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<AttachmentOwner, int>(FfiConverterTypeAttachmentOwner.INSTANCE.AllocationSize);
        // The total is the 4 count bytes plus each owner's size. For example, two owners taking 12
        // and 20 bytes need 36.
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AttachmentOwner[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<AttachmentOwner, BigEndianStream>(FfiConverterTypeAttachmentOwner.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of AttachmentRec records in the same layout, with each element passed to
/// FfiConverterTypeAttachmentRec.
/// </summary>
internal class FfiConverterSequenceTypeAttachmentRec : FfiConverterRustBuffer<AttachmentRec[]>
{
    public static FfiConverterSequenceTypeAttachmentRec INSTANCE = new FfiConverterSequenceTypeAttachmentRec();

    public override AttachmentRec[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<AttachmentRec>();
        var result = new AttachmentRec[length];
        var readItem = new Func<BigEndianStream, AttachmentRec>(FfiConverterTypeAttachmentRec.INSTANCE.Read);
        // Elements are read one after another from the same stream, so each record starts where
        // the previous one ended.
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(AttachmentRec[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<AttachmentRec, int>(FfiConverterTypeAttachmentRec.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AttachmentRec[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<AttachmentRec, BigEndianStream>(FfiConverterTypeAttachmentRec.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of AttachmentTextInfo records in the same layout, with each element passed to
/// FfiConverterTypeAttachmentTextInfo.
/// </summary>
internal class FfiConverterSequenceTypeAttachmentTextInfo : FfiConverterRustBuffer<AttachmentTextInfo[]>
{
    public static FfiConverterSequenceTypeAttachmentTextInfo INSTANCE = new FfiConverterSequenceTypeAttachmentTextInfo();

    public override AttachmentTextInfo[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<AttachmentTextInfo>();
        var result = new AttachmentTextInfo[length];
        var readItem = new Func<BigEndianStream, AttachmentTextInfo>(FfiConverterTypeAttachmentTextInfo.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(AttachmentTextInfo[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<AttachmentTextInfo, int>(FfiConverterTypeAttachmentTextInfo.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AttachmentTextInfo[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // A null array produces the same four count bytes as an empty one. Only an optional
            // wrapper, as used for strings, keeps the two apart.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<AttachmentTextInfo, BigEndianStream>(FfiConverterTypeAttachmentTextInfo.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of BackupPointListingFfi records in the same layout, with each element passed to
/// FfiConverterTypeBackupPointListingFfi.
/// </summary>
internal class FfiConverterSequenceTypeBackupPointListingFfi : FfiConverterRustBuffer<BackupPointListingFfi[]>
{
    public static FfiConverterSequenceTypeBackupPointListingFfi INSTANCE = new FfiConverterSequenceTypeBackupPointListingFfi();

    public override BackupPointListingFfi[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        // A zero count returns without touching the stream further, so whatever follows is read
        // starting right after the four count bytes.
        if (length == 0) return Array.Empty<BackupPointListingFfi>();
        var result = new BackupPointListingFfi[length];
        var readItem = new Func<BigEndianStream, BackupPointListingFfi>(FfiConverterTypeBackupPointListingFfi.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(BackupPointListingFfi[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<BackupPointListingFfi, int>(FfiConverterTypeBackupPointListingFfi.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(BackupPointListingFfi[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<BackupPointListingFfi, BigEndianStream>(FfiConverterTypeBackupPointListingFfi.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of BackupSourceFfi records in the same layout, with each element passed to
/// FfiConverterTypeBackupSourceFfi.
/// </summary>
internal class FfiConverterSequenceTypeBackupSourceFfi : FfiConverterRustBuffer<BackupSourceFfi[]>
{
    public static FfiConverterSequenceTypeBackupSourceFfi INSTANCE = new FfiConverterSequenceTypeBackupSourceFfi();

    public override BackupSourceFfi[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<BackupSourceFfi>();
        var result = new BackupSourceFfi[length];
        var readItem = new Func<BigEndianStream, BackupSourceFfi>(FfiConverterTypeBackupSourceFfi.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        return result;
    }

    public override int AllocationSize(BackupSourceFfi[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<BackupSourceFfi, int>(FfiConverterTypeBackupSourceFfi.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        // The count bytes and the summed record sizes together equal what Write emits: for three
        // sources taking 8 bytes each, 4 + 24 = 28.
        return sizeForLength + sizeForItems;
    }

    public override void Write(BackupSourceFfi[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = new Action<BackupSourceFfi, BigEndianStream>(FfiConverterTypeBackupSourceFfi.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}

/// <summary>
/// A sequence of BackupSpaceStatusFfi records in the same layout, with each element passed to
/// FfiConverterTypeBackupSpaceStatusFfi.
/// </summary>
internal class FfiConverterSequenceTypeBackupSpaceStatusFfi : FfiConverterRustBuffer<BackupSpaceStatusFfi[]>
{
    public static FfiConverterSequenceTypeBackupSpaceStatusFfi INSTANCE = new FfiConverterSequenceTypeBackupSpaceStatusFfi();

    public override BackupSpaceStatusFfi[] Read(BigEndianStream stream)
    {
        int length = stream.ReadInt();
        if (length == 0) return Array.Empty<BackupSpaceStatusFfi>();
        var result = new BackupSpaceStatusFfi[length];
        var readItem = new Func<BigEndianStream, BackupSpaceStatusFfi>(FfiConverterTypeBackupSpaceStatusFfi.INSTANCE.Read);
        for (int i = 0; i < length; i++)
            result[i] = readItem(stream);
        // The returned array has exactly the count read from the stream, with each slot filled by
        // the element reader.
        return result;
    }

    public override int AllocationSize(BackupSpaceStatusFfi[] value)
    {
        int sizeForLength = 4;
        if (value == null) return sizeForLength;
        var allocationSizeFn = new Func<BackupSpaceStatusFfi, int>(FfiConverterTypeBackupSpaceStatusFfi.INSTANCE.AllocationSize);
        int sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(BackupSpaceStatusFfi[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }
        // The count and elements are written back to back with no separator or end marker, so the
        // reader relies on the count alone.
        stream.WriteInt(value.Length);
        var writerFn = new Action<BackupSpaceStatusFfi, BigEndianStream>(FfiConverterTypeBackupSpaceStatusFfi.INSTANCE.Write);
        BigEndianStreamExtensions.ForEach(value, item => writerFn(item, stream));
    }
}
