/*
 * Checks three panel rules: which URLs the editor may load, how a dropped file's preview kind and
 * label come from its name, and how panel tabs survive a snapshot and restore.
 */
using SoldaNex;
using Xunit;

public class PanelPageTests
{
    [Fact]
    public void PanelPageLoadsOnlyItsOwnOriginAssetsAndInlineData()
    {
        // Only the exact editor host, the asset scheme and data URLs pass. A lookalike subdomain,
        // another scheme and a relative path are refused.
        Assert.True(EditorNetworkGuard.Allowed("https://quanotro-editor/index.html#database:a%20b"));
        Assert.True(EditorNetworkGuard.Allowed("quanotro-asset://a1?v=2"));
        Assert.True(EditorNetworkGuard.Allowed("data:image/png;base64,AA=="));
        Assert.False(EditorNetworkGuard.Allowed("https://example.com/pixel.gif"));
        Assert.False(EditorNetworkGuard.Allowed("https://quanotro-editor.example.com/x.js"));
        Assert.False(EditorNetworkGuard.Allowed("wss://example.com/socket"));
        Assert.False(EditorNetworkGuard.Allowed("index.html"));
    }

    [Fact]
    public void DroppedFilesPreviewByKindAndFileLinksAreShortcuts()
    {
        // The extension check ignores case, and svg does not count as an image.
        Assert.True(FolderPreview.IsImage("photo.JPG"));
        Assert.False(FolderPreview.IsImage("logo.svg"));
        Assert.True(FolderPreview.IsPdf("a.pdf"));
        // A trailing .fileloc makes the name a shortcut, whatever extension comes before it.
        Assert.False(FolderPreview.IsPdf("a.pdf.fileloc"));
        Assert.Equal("shortcut", FolderPreview.KindLabel("Projects.FILELOC", "shortcut", "file"));
        Assert.Equal("PNG file", FolderPreview.KindLabel("a.png", "shortcut", "file"));
    }

    [Fact]
    public void DashboardTabIsAPageOfItsOwnAndComesBackAfterARestart()
    {
        var state = new PanelState();
        state.Open(TabItem.ForPage(TabKind.Dashboard), true);
        state.Open(TabItem.ForPage(TabKind.Graph), true);
        // The resolver answers null for every tab, yet both page tabs come back in their order, so
        // pages do not depend on it.
        var back = PanelState.Restore(state.Snapshot(), _ => null);
        Assert.True(back.HasPage(TabKind.Dashboard));
        Assert.Equal([TabKind.Dashboard, TabKind.Graph], back.Focused.Tabs.Select(t => t.Kind));
    }
}
