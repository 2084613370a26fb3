using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The sidebar tree's core calls as the window makes them (MainWindow.Tree.cs, 6.xaml.cs,
/// 7.2.cs), answered by the native stand-in: what the tree reads back after each job.
/// </summary>
public sealed class SidebarTreeTests : VaultFixture
{
    /// <summary>
    /// The tree puts a row whose order is 0 (never saved) last, so saved rows never hold 0; a drag
    /// inside a folder sends its folders and notes in one order (ReorderInFolder), which the tree
    /// merges back.
    /// </summary>
    [Fact]
    public void NewAndReorderedRowsHoldSavedOrders()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Projects", null);
        var drafts = app.CreateFolder("Drafts", folder.id);
        var a = app.CreateDocument(folder.id);
        var b = app.CreateDocument(folder.id);
        var sub = app.CreateSubnote(a.id, "Step");

        Assert.All(app.ListFolders(), f => Assert.NotEqual(0, f.sortOrder));
        Assert.All(app.ListDocuments(folder.id), d => Assert.NotEqual(0, d.sortOrder));
        Assert.NotEqual(0, Assert.Single(app.ListNoteChildren()).doc.sortOrder);

        app.ReorderNoteChildren(a.id, [sub.id]);
        app.ReorderSidebarChildren(folder.id,
            [SidebarOrder.Key(false, b.id), SidebarOrder.Key(true, drafts.id), SidebarOrder.Key(false, a.id)]);
        Assert.NotEqual(0, Assert.Single(app.ListNoteChildren()).doc.sortOrder);

        var subfolders = app.ListFolders().Where(f => f.parentId == folder.id).ToList();
        var notes = app.ListDocuments(folder.id).ToList();
        var order = SidebarOrder.Merge(subfolders.Select(f => f.sortOrder).ToList(), notes.Select(n => n.sortOrder).ToList())
            .Select(x => x.IsFolder ? subfolders[x.Index].id : notes[x.Index].id);
        Assert.Equal(new[] { b.id, drafts.id, a.id }, order);
    }

    /// <summary>Block up/down sends every block, page blocks and top-level folders too (MoveBlock); the next load lists that order.</summary>
    [Fact]
    public void SidebarBlockOrderKeepsPageBlocksAndTopLevelFolders()
    {
        using var app = CreateVault();
        var home = app.EnsureHomeSection("Home");
        var loose = app.CreateFolder("Loose", null);

        app.ReorderSidebarBlocks(["tags", loose.id, "favorites", home.id, "notes"]);

        Assert.Equal(new[] { "tags", loose.id, "favorites", home.id, "notes" }, app.ListSidebarBlocks().Select(b => b.id));
        Assert.Equal(home.id, Assert.Single(app.ListSections()).id);
        Assert.Equal(home.id, app.EnsureHomeSection("Home").id);
    }
}
