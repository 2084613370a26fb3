using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The page-info panel's writes (MainWindow.Helpers.cs SetProp/FlushProps, PageInfo.cs SetLocked)
/// and what the core answers back, through the native stand-in.
/// </summary>
public sealed class PageInfoTests : IDisposable
{
    private readonly string _root = Path.Combine(Path.GetTempPath(), "soldanex-info-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        try { Directory.Delete(_root, true); } catch { }
    }

    /// <summary>The lock row writes "locked" and then asks DocAccess again (RefreshPermission): a locked note is not editable.</summary>
    [Fact]
    public void LockedNoteIsReadOnlyButDeletable()
    {
        using var app = new QuanotroApp(Path.Combine(_root, "config"));
        Directory.CreateDirectory(Path.Combine(_root, "vault"));
        app.CreateVaultLocal(Path.Combine(_root, "vault"), "pw");
        var doc = app.CreateDocument(null);
        var props = JsonNode.Parse(app.GetDocProperties(doc.id))!.AsObject();

        props["locked"] = true;
        app.SetDocProperties(doc.id, props.ToJsonString());
        var access = app.DocAccess(doc.id);
        Assert.False(access.canEdit);
        Assert.True(access.canDelete);

        props["locked"] = false;
        app.SetDocProperties(doc.id, props.ToJsonString());
        Assert.True(app.DocAccess(doc.id).canEdit);
    }
}
