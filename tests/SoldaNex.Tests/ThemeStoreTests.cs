/*
 * Exercises ThemeStore over the fixture's temp folder: creating, saving, listing, reading and
 * deleting named themes whose four CSS blocks live as files under themes/<name>. "default" is
 * listed first, once, and refuses every write.
 */
using SoldaNex;
using SoldaNex.Tests;
using Xunit;

public sealed class ThemeStoreTests : VaultFixture
{
    /// <summary>
    /// Four distinct blocks; the editor's CSS joins the first and the Note block with a newline, as
    /// "g{}\nn2{}" shows.
    /// </summary>
    static readonly ThemeCssBlocks Blocks = new("g{}", "s{}", "n{}", "f{}");

    [Fact]
    public void SavedThemeIsListedAndGivesTheEditorItsGlobalAndNoteCss()
    {
        var store = new ThemeStore(Root);
        store.Create("Night", Blocks);
        store.Save("Night", Blocks with { Note = "n2{}" });
        Assert.Equal(["default", "Night"], store.ListThemes());
        Assert.Equal("g{}\nn2{}", store.EditorCss("Night"));
        Assert.Equal(Blocks with { Note = "n2{}" }, store.ReadBlocks("Night"));
        store.Delete("Night");
        Assert.Equal(["default"], store.ListThemes());
    }

    [Fact]
    public void DefaultIsReadOnly()
    {
        var store = new ThemeStore(Root);
        // Save, Create and Delete on "default" each throw ThemeStoreException carrying
        // DefaultReadOnly.
        foreach (var write in new Action[]
                 { () => store.Save("default", Blocks), () => store.Create("default", Blocks), () => store.Delete("default") })
            Assert.Equal(ThemeError.DefaultReadOnly, Assert.Throws<ThemeStoreException>(write).Error);
    }

    [Fact]
    public void NamesAreAsciiLettersDigitsSpaceDashUnderscore()
    {
        var store = new ThemeStore(Root);
        Assert.True(ThemeStore.IsValidName("My theme-2_b"));
        // Empty, path-like, non-ASCII and dotted names all fail; afterwards the root must still be
        // empty, so a refused name writes nothing.
        foreach (var name in new[] { "", "../x", "a/b", "밤", "a.b" })
        {
            Assert.False(ThemeStore.IsValidName(name));
            Assert.Equal(ThemeError.InvalidName, Assert.Throws<ThemeStoreException>(() => store.Create(name, Blocks)).Error);
            Assert.Null(store.EditorCss(name));
        }
        Assert.Empty(Directory.GetFileSystemEntries(Root));
    }

    [Fact]
    public void CreateRefusesAnExistingTheme()
    {
        var store = new ThemeStore(Root);
        store.Create("a", Blocks);
        Assert.Equal(ThemeError.AlreadyExists, Assert.Throws<ThemeStoreException>(() => store.Create("a", Blocks)).Error);
    }

    [Fact]
    public void ListPutsDefaultFirstOnceAndSortsTheRestIgnoringCase()
    {
        // Bare folders are enough to be listed; a "default" folder on disk still appears only
        // once.
        foreach (var name in new[] { "b", "default", "A", "c" })
            Directory.CreateDirectory(Path.Combine(Root, "themes", name));
        Assert.Equal(["default", "A", "b", "c"], new ThemeStore(Root).ListThemes());
    }

    [Fact]
    public void ThemeMissingABlockFileReadsAsNone()
    {
        var store = new ThemeStore(Root);
        store.Create("a", Blocks);
        // With one block file gone ReadBlocks gives null, while EditorCss still joins the global
        // and note files.
        File.Delete(Path.Combine(Root, "themes", "a", "folder.css"));
        Assert.Null(store.ReadBlocks("a"));
        Assert.Equal("g{}\nn{}", store.EditorCss("a"));
    }
}
