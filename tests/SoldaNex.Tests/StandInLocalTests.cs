using System.Text;
using System.Text.Json.Nodes;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// Local jobs of the native stand-in as the window reads their answers: folder files,
/// page info, integrity and tidy.
/// </summary>
public sealed class StandInLocalTests : VaultFixture
{
    /// <summary>The folder view opens a file by its row id (OpenAttachmentFile, HtmlFileTabView): the attachment's id.</summary>
    [Fact]
    public void FolderFileOpensByItsAttachmentId()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Docs", null);
        var bytes = Encoding.UTF8.GetBytes("<p>hi</p>");
        var attachment = app.ImportAttachment("page.html", bytes);
        app.AddFolderFile(folder.id, attachment, "page.html");

        var row = Assert.Single(app.ListFolderFiles(folder.id));
        Assert.Equal(attachment, row.id);
        Assert.Equal(bytes, File.ReadAllBytes(app.AttachmentPath(row.id)));
        Assert.Contains(app.ListAllFolderFiles(), f => f.id == row.id);
        app.RenameFolderFile(row.id, "renamed.html");
        Assert.Equal("renamed.html", Assert.Single(app.ListFolderFiles(folder.id)).name);
    }

    /// <summary>Page info's created/modified/accessed rows (DocProps.ComputedStrings) come from the note's own times.</summary>
    [Fact]
    public void PageInfoDatesComeFromTheNote()
    {
        using var app = CreateVault();
        var doc = app.CreateDocument(null);
        Save(app, doc, "Dated", Doc(Para("text")));
        var meta = app.DocumentMeta(doc.id)!;
        var props = JsonNode.Parse(app.GetDocProperties(doc.id))!.AsObject();

        long Seconds(string key) => DateTimeOffset.Parse(props[key]!.GetValue<string>()).ToUnixTimeSeconds();
        Assert.Equal(meta.createdAt / 1000, Seconds("created"));
        Assert.Equal(meta.updatedAt / 1000, Seconds("modified"));
        Assert.True(Seconds("accessed") >= meta.updatedAt / 1000);
        Assert.All(new[] { "created", "modified", "accessed" }, k => Assert.NotEqual("", DocProps.ComputedStrings(props, null)[k]));
    }

    /// <summary>Stray note files are reported; tidy moves those unchanged for a day to the trash, restorable, and keeps newer ones.</summary>
    [Fact]
    public void TidyTrashesOldStrayNoteFilesOnly()
    {
        using var app = CreateVault();
        var body = Doc(Para("lost note"));
        var old = Path.Combine(VaultPath, "notes", "stray-old.json");
        File.WriteAllText(old, body);
        File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-2));
        File.WriteAllText(Path.Combine(VaultPath, "notes", "stray-new.json"), body);

        var issue = Assert.Single(app.CheckSpaceIntegrity().issues, i => i.kind == "file_without_entry");
        Assert.Equal(2ul, issue.count);
        Assert.Equal(1u, app.CleanUpStrayNoteFiles());
        Assert.Equal(1ul, Assert.Single(app.CheckSpaceIntegrity().issues, i => i.kind == "file_without_entry").count);

        var trashed = Assert.Single(app.ListTrash(), t => t.id == "stray-old");
        Assert.Equal("lost note", trashed.title);
        app.RestoreDocument("stray-old");
        Assert.Equal(body, app.LoadDocument("stray-old"));
    }
}
