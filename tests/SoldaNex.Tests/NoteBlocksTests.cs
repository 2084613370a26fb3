using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The blocks the editor page's shortcuts make (README "Note content format") are read by the
/// native core's stand-in like paragraphs: their text is searched, carries tags and fills the
/// note cards the page shows for links.
/// </summary>
public sealed class NoteBlocksTests : VaultFixture
{
    private static string Block(string type, string inline) =>
        "{\"type\":\"" + type + "\",\"attrs\":{\"textAlign\":\"center\"},\"content\":[" + inline + "]}";

    private static string Text(string text) => "{\"type\":\"text\",\"text\":\"" + text + "\"}";

    [Fact]
    public void TextTagsAndCardsComeFromThePagesBlocks()
    {
        using var app = CreateVault();
        var doc = app.CreateDocument(null);
        Save(app, doc, "Blocks", Doc(
            Block("callout", Text("mind the #kiln")),
            Block("blockquote", Para("quoted basalt")),
            Block("codeBlock", Text("let x = 1;\\nlet granite = 2;")),
            Block("caption", Text("figure of #clay")),
            Block("bulletList", "{\"type\":\"listItem\",\"content\":[" + Para("buy obsidian") + "]}"),
            Block("orderedList", "{\"type\":\"listItem\",\"content\":[" + Para("then #glaze") + "]}")));

        foreach (var word in new[] { "basalt", "granite", "obsidian" })
            Assert.Equal(doc.id, Assert.Single(app.Search("\"" + word + "\"*")).id);
        Assert.Equal(new[] { "clay", "glaze", "kiln" }, app.ListTags(null, "alpha", null).Select(t => t.tag));
        Assert.Contains("quoted basalt", app.NoteCards(new[] { doc.id }));
    }
}
