using System.Text;
using uniffi.quanotro_ffi;
using Xunit;

public class BindingConvertersTests
{
    static byte[] Write<T>(FfiConverterRustBuffer<T> converter, T value)
    {
        var memory = new MemoryStream();
        converter.Write(value, new BigEndianStream(memory));
        Assert.Equal(converter.AllocationSize(value), (int)memory.Length);
        return memory.ToArray();
    }

    static T Read<T>(FfiConverterRustBuffer<T> converter, byte[] bytes)
    {
        var stream = new BigEndianStream(new MemoryStream(bytes));
        var value = converter.Read(stream);
        Assert.False(stream.HasRemaining());
        return value;
    }

    static byte[] Be(params object[] parts)
    {
        var bytes = new List<byte>();
        foreach (var part in parts)
        {
            byte[] b = part switch
            {
                byte one => [one],
                int i => BitConverter.GetBytes(i),
                long l => BitConverter.GetBytes(l),
                string s => Encoding.UTF8.GetBytes(s),
                _ => throw new ArgumentException(),
            };
            if (part is int or long) Array.Reverse(b);
            bytes.AddRange(b);
        }
        return bytes.ToArray();
    }

    [Fact]
    public void SearchScopeWithOptionalsTravelsInTheReadmeLayout()
    {
        var scope = new AttachmentSearchScope(["f1"], 100L, null);

        byte[] bytes = Write(FfiConverterTypeAttachmentSearchScope.INSTANCE, scope);

        // Some([ "f1" ]), Some(100), None
        Assert.Equal(Be((byte)1, 1, 2, "f1", (byte)1, 100L, (byte)0), bytes);
        var back = Read(FfiConverterTypeAttachmentSearchScope.INSTANCE, bytes);
        Assert.Equal(["f1"], back.folderIds);
        Assert.Equal(100L, back.updatedFrom);
        Assert.Null(back.updatedTo);
        Assert.Null(Read(FfiConverterTypeAttachmentSearchScope.INSTANCE, Be((byte)0, (byte)0, (byte)0)).folderIds);
    }

    [Fact]
    public void SearchResultsWithSequencesAndStringMapsRoundTrip()
    {
        var results = new AttachmentSearchResults(
            [new DocMeta("d1", null, "Héllo", "", 3, 10, 20, "ann", "bob")],
            [new AttachmentHit("a1", "scan.pdf", "pdf", 4096, "…snippet…", [
                new AttachmentHolder("note", "d1", "Héllo", "f9", 77),
                new AttachmentHolder("folder", "f2", "Inbox", null, null)])],
            "ready");

        var back = Read(FfiConverterTypeAttachmentSearchResults.INSTANCE,
            Write(FfiConverterTypeAttachmentSearchResults.INSTANCE, results));

        Assert.Equal(results.notes, back.notes);
        var hit = Assert.Single(back.attachments);
        Assert.Equal(("a1", "scan.pdf", 4096L, "…snippet…"), (hit.id, hit.name, hit.size, hit.snippet));
        Assert.Equal(results.attachments[0].holders, hit.holders);
        Assert.Equal("ready", back.attachmentsState);

        var strings = new Dictionary<string, string> { ["menu.file"] = "파일", ["common.cancel"] = "취소" };
        Assert.Equal(strings, Read(FfiConverterDictionaryStringString.INSTANCE,
            Write(FfiConverterDictionaryStringString.INSTANCE, strings)));
    }

    [Fact]
    public void ErrorBuffersLiftIntoTheQuanotroExceptionOfTheirVariantNumber()
    {
        Assert.IsType<QuanotroException.WrongPassword>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(1)));
        Assert.IsType<QuanotroException.NotCached>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(2)));
        Assert.IsType<QuanotroException.NotFound>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(3)));
        Assert.IsType<QuanotroException.Locked>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(4)));
        Assert.Equal("x", Assert.IsType<QuanotroException.JoinFailed>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(5, 1, "x"))).msg);
        Assert.Equal("x", Assert.IsType<QuanotroException.Vault>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(6, 1, "x"))).msg);
        Assert.Equal("x", Assert.IsType<QuanotroException.Keychain>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(7, 1, "x"))).msg);
        Assert.Equal("x", Assert.IsType<QuanotroException.Io>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(8, 1, "x"))).msg);
        Assert.Equal("x", Assert.IsType<QuanotroException.InvalidJson>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(9, 1, "x"))).msg);
        var other = Assert.IsType<QuanotroException.Other>(Read(FfiConverterTypeQuanotroError.INSTANCE, Be(10, 23, "coedit.lineage_mismatch")));
        Assert.Equal("coedit.lineage_mismatch", SoldaNex.CoEditLog.Kind(other));
        Assert.Equal("org.read_only", SoldaNex.SheetSessions.ErrorKey(
            Read(FfiConverterTypeQuanotroError.INSTANCE, Be(10, 13, "org.read_only"))));
        Assert.Throws<InternalException>(() => Read(FfiConverterTypeQuanotroError.INSTANCE, Be(11)));
    }
}
