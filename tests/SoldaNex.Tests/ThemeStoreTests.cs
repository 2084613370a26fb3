using SoldaNex;
using Xunit;

public sealed class ThemeStoreTests : IDisposable
{
    readonly string _dir = Directory.CreateTempSubdirectory("themes-").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    static readonly ThemeCssBlocks Blocks = new("g{}", "s{}", "n{}", "f{}");

    [Fact]
    public void SavedThemeIsListedAndGivesTheEditorItsGlobalAndNoteCss()
    {
        var store = new ThemeStore(_dir);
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
        var store = new ThemeStore(_dir);
        foreach (var write in new Action[]
                 { () => store.Save("default", Blocks), () => store.Create("default", Blocks), () => store.Delete("default") })
            Assert.Equal(ThemeError.DefaultReadOnly, Assert.Throws<ThemeStoreException>(write).Error);
    }

    [Fact]
    public void NamesAreAsciiLettersDigitsSpaceDashUnderscore()
    {
        var store = new ThemeStore(_dir);
        Assert.True(ThemeStore.IsValidName("My theme-2_b"));
        foreach (var name in new[] { "", "../x", "a/b", "밤", "a.b" })
        {
            Assert.False(ThemeStore.IsValidName(name));
            Assert.Equal(ThemeError.InvalidName, Assert.Throws<ThemeStoreException>(() => store.Create(name, Blocks)).Error);
            Assert.Null(store.EditorCss(name));
        }
        Assert.Empty(Directory.GetFileSystemEntries(_dir));
    }

    [Fact]
    public void CreateRefusesAnExistingTheme()
    {
        var store = new ThemeStore(_dir);
        store.Create("a", Blocks);
        Assert.Equal(ThemeError.AlreadyExists, Assert.Throws<ThemeStoreException>(() => store.Create("a", Blocks)).Error);
    }

    [Fact]
    public void ListPutsDefaultFirstOnceAndSortsTheRestIgnoringCase()
    {
        foreach (var name in new[] { "b", "default", "A", "c" })
            Directory.CreateDirectory(Path.Combine(_dir, "themes", name));
        Assert.Equal(["default", "A", "b", "c"], new ThemeStore(_dir).ListThemes());
    }

    [Fact]
    public void ThemeMissingABlockFileReadsAsNone()
    {
        var store = new ThemeStore(_dir);
        store.Create("a", Blocks);
        File.Delete(Path.Combine(_dir, "themes", "a", "folder.css"));
        Assert.Null(store.ReadBlocks("a"));
        Assert.Equal("g{}\nn{}", store.EditorCss("a"));
    }
}
