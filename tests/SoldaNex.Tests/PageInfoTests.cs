using System.Text.Json.Nodes;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The page-info panel's writes (MainWindow.Helpers.cs SetProp/FlushProps, PageInfo.cs SetLocked)
/// and what the core answers back, through the native stand-in.
/// </summary>
public sealed class PageInfoTests : VaultFixture
{
    /// <summary>The lock row writes "locked" and then asks DocAccess again (RefreshPermission): a locked note is not editable.</summary>
    [Fact]
    public void LockedNoteIsReadOnlyButDeletable()
    {
        using var app = CreateVault();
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
