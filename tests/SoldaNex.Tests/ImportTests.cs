using System.IO.Compression;
using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The import menu's core calls (MainWindow.Import.cs ImportPathIntoTargetFolder, MainWindow.cs
/// RunNotionImport, MainWindow.Browse.cs ImportDroppedPath) against the native stand-in: the plan,
/// then the import into notes, folders and folder files.
/// </summary>
public sealed class ImportTests : VaultFixture
{
    private string Write(string relative, string text)
    {
        var path = Path.Combine(Root, "src", relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, text);
        return path;
    }

    private static JsonArray Blocks(QuanotroApp app, string docId) =>
        JsonNode.Parse(app.LoadDocument(docId))!["content"]!.AsArray();

    private static string Text(JsonNode? n) =>
        (string?)n?["text"] ?? string.Join("", (n?["content"]?.AsArray() ?? []).Select(Text));

    /// <summary>A markdown file becomes one note named after the file, opened by its id: headings, tasks, marks and links kept.</summary>
    [Fact]
    public void MarkdownFileImportsAsOneNote()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Inbox", null);
        var md = Write("Trip.md", "# Trip\n\nPack **light** and see [the map](https://example.com/map)\nsecond line\n\n한글 *문단*\n\n## Days\n- [x] book #travel\n- [ ] pack\n- socks\n");

        var plan = app.ImportPlan(md);
        Assert.Equal((ImportKind.Markdown, 1u, false, false), (plan.kind, plan.fileCount, plan.hasHtml, plan.isEmpty));
        var summary = app.ImportPath(md, folder.id, HtmlChoice.Note);

        Assert.Equal(1u, summary.notes);
        var doc = app.DocumentMeta(summary.docId)!;
        Assert.Equal(("Trip", folder.id), (doc.title, doc.folderId));
        var blocks = Blocks(app, doc.id);
        // The first heading repeats the title, so it is left out.
        Assert.Equal(["paragraph", "paragraph", "heading", "taskItem", "taskItem", "paragraph"], blocks.Select(b => (string)b!["type"]!));
        var para = blocks[0]!["content"]!.AsArray();
        Assert.Equal("bold", (string)para[1]!["marks"]![0]!["type"]!);
        Assert.Equal("https://example.com/map", (string)para[3]!["marks"]![0]!["attrs"]!["href"]!);
        Assert.Equal("hardBreak", (string)para[4]!["type"]!);
        Assert.Equal("Pack light and see the mapsecond line", Text(blocks[0]));
        Assert.Equal("한글 문단", Text(blocks[1]));
        Assert.Equal(2, (int)blocks[2]!["attrs"]!["level"]!);
        Assert.Equal("• socks", Text(blocks[5]));
        var tasks = app.ListTasks(true).Where(t => t.docId == doc.id).ToArray();
        Assert.Equal([("book #travel", true), ("pack", false)], tasks.Select(t => (t.text, t.@checked)));
    }

    /// <summary>
    /// A folder becomes a folder of the same name with its sub-folders; its pages become notes
    /// (links between them note links, a linked image an attachment) and its other files folder files.
    /// </summary>
    [Fact]
    public void FolderImportsIntoNotesSubfoldersAndFiles()
    {
        using var app = CreateVault();
        Write("Notes/Home.md", "See [the plan](Sub/Plan%20A.html)\n![pic](pic.png)\n");
        Write("Notes/Sub/Plan A.html", "<html><head><title>x</title><style>p{}</style></head><body><h1>Plan</h1><p>단계 <b>one</b><br>and <a href=\"../Home.md\">home</a></p><ul><li><input type=\"checkbox\" checked> done</li></ul></body></html>");
        File.WriteAllBytes(Path.Combine(Root, "src", "Notes", "pic.png"), [1, 2, 3]);
        File.WriteAllBytes(Path.Combine(Root, "src", "Notes", "Sub", "report.pdf"), [4, 5]);
        File.WriteAllText(Path.Combine(Root, "src", "Notes", ".DS_Store"), "x");
        var dir = Path.Combine(Root, "src", "Notes");

        var plan = app.ImportPlan(dir);
        Assert.Equal((ImportKind.Folder, 4u, true, false), (plan.kind, plan.fileCount, plan.hasHtml, plan.isEmpty));
        var summary = app.ImportPath(dir, null, HtmlChoice.Note);

        Assert.Equal((2u, 1u, 2u, 0u, ""), (summary.notes, summary.files, summary.folders, summary.skipped, summary.docId));
        var notes = app.ListFolders().Single(f => f.name == "Notes");
        var sub = app.ListFolders().Single(f => f.name == "Sub");
        Assert.Equal(notes.id, sub.parentId);
        var home = Assert.Single(app.ListDocuments(notes.id));
        var planDoc = Assert.Single(app.ListDocuments(sub.id));
        Assert.Equal(("Home", "Plan A"), (home.title, planDoc.title));
        Assert.Equal("report.pdf", Assert.Single(app.ListFolderFiles(sub.id)).name);
        Assert.Empty(app.ListFolderFiles(notes.id));
        var homeBlocks = Blocks(app, home.id);
        Assert.Equal("quanotro://note/" + planDoc.id, (string)homeBlocks[0]!["content"]![1]!["marks"]![0]!["attrs"]!["href"]!);
        var image = (string)homeBlocks[1]!["attrs"]!["src"]!;
        Assert.Equal("pic.png", app.AttachmentIndex().Single(a => image == "quanotro-asset://" + a.id).name);
        var planBlocks = Blocks(app, planDoc.id);
        Assert.Equal(["heading", "paragraph", "taskItem"], planBlocks.Select(b => (string)b!["type"]!));
        Assert.Equal("단계 oneand home", Text(planBlocks[1]));
        Assert.True((bool)planBlocks[2]!["attrs"]!["checked"]!);
        Assert.Equal(home.id, Assert.Single(app.GetBacklinks(planDoc.id)).srcId);
    }

    /// <summary>
    /// A drop on a folder (ImportDroppedPath): a file the import doesn't read plans Unsupported and
    /// is kept as a folder file; HTML is kept as a file, an empty page plans empty.
    /// </summary>
    [Fact]
    public void DropOnFolderKeepsUnreadFilesAndHtmlAsFiles()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Drop", null);
        var pdf = Path.Combine(Root, "a.pdf");
        File.WriteAllBytes(pdf, [1]);
        var html = Write("page.html", "<p>hi</p>");
        foreach (var path in new[] { pdf, html })
        {
            if (app.ImportPlan(path).kind == ImportKind.Unsupported)
                app.AddFolderFile(folder.id, app.ImportAttachmentFromPath(Path.GetFileName(path), path), Path.GetFileName(path));
            else
            {
                var summary = app.ImportPath(path, folder.id, HtmlChoice.File);
                Assert.Equal((0u, 1u), (summary.notes, summary.files));
            }
        }
        Assert.Equal(["a.pdf", "page.html"], app.ListFolderFiles(folder.id).Select(f => f.name).Order());
        Assert.Empty(app.ListDocuments(folder.id));
        Assert.True(app.ImportPlan(Write("empty.md", "")).isEmpty);
    }

    /// <summary>An .enex file gives a note per note (title, tasks, tags as #words, resources as attachments) in the target folder.</summary>
    [Fact]
    public void EnexImportsEachNoteWithItsResources()
    {
        using var app = CreateVault();
        var enex = Write("Export.enex", """
            <?xml version="1.0" encoding="UTF-8"?>
            <en-export>
            <note><title>Shop &amp; cook</title><content><![CDATA[<?xml version="1.0"?><en-note><div><en-todo checked="true"/>milk</div><div><en-todo/>eggs</div><div>Tom &lt;3</div><en-media hash="ab" type="image/png"/></en-note>]]></content>
            <tag>home life</tag><resource><data encoding="base64">aGVs
            bG8=</data><mime>text/plain</mime><resource-attributes><file-name>a.txt</file-name></resource-attributes></resource></note>
            <note><title>Second</title><content><![CDATA[<en-note><h2>Hi</h2></en-note>]]></content></note>
            </en-export>
            """);
        var folder = app.CreateFolder("Evernote", null);

        Assert.Equal(ImportKind.Enex, app.ImportPlan(enex).kind);
        var summary = app.ImportPath(enex, folder.id, HtmlChoice.Note);

        Assert.Equal((2u, ""), (summary.notes, summary.docId));
        var docs = app.ListDocuments(folder.id);
        Assert.Equal(["Second", "Shop & cook"], docs.Select(d => d.title).Order());
        var blocks = Blocks(app, docs.Single(d => d.title == "Shop & cook").id);
        Assert.Equal(["taskItem", "taskItem", "paragraph", "vaultFile", "paragraph"], blocks.Select(b => (string)b!["type"]!));
        Assert.Equal(("milk", true, "Tom <3", "#home_life"), (Text(blocks[0]), (bool)blocks[0]!["attrs"]!["checked"]!, Text(blocks[2]), Text(blocks[4])));
        Assert.Equal("hello", File.ReadAllText(app.AttachmentPath((string)blocks[3]!["attrs"]!["id"]!)));
        Assert.Contains("home_life", app.ListTags(null, "name", null).Select(t => t.tag));
    }

    /// <summary>
    /// A Notion export folder plans as Notion and imports through import_notion: pages and folders
    /// named without their ids, databases skipped, unlinked files as chosen, progress at its total.
    /// </summary>
    [Fact]
    public void NotionFolderImportsPagesWithoutIds()
    {
        using var app = CreateVault();
        const string id = "0123456789abcdef0123456789abcdef";
        Write($"Export/Home {id}.md", $"# Home\n\nGo to [Child](Home%20{id}/Child%20{id}.md)\n![](Home%20{id}/pic.png)\n");
        Write($"Export/Home {id}/Child {id}.md", "# Child\n\ntext\n");
        Write($"Export/Tasks {id}.csv", "Name\nA");
        Write($"Export/Tasks {id}_all.csv", "Name\nA");
        File.WriteAllBytes(Path.Combine(Root, "src", "Export", $"Home {id}", "pic.png"), [1, 2]);
        File.WriteAllBytes(Path.Combine(Root, "src", "Export", $"Home {id}", "loose.png"), [3]);
        File.WriteAllBytes(Path.Combine(Root, "src", "Export", "notes.pdf"), [4]);
        var export = Path.Combine(Root, "src", "Export");

        Assert.Equal(ImportKind.Notion, app.ImportPlan(export).kind);
        var s = app.ImportNotion(export, null, true, true, false, 0);

        Assert.Equal((2u, 0u, 2u, 1u, 0u, 1u), (s.notes, s.databases, s.folders, s.images, s.files, s.skipped));
        Assert.Equal(app.NotionImportProgress().total, app.NotionImportProgress().done);
        var root = app.ListFolders().Single(f => f.id == s.rootFolderId);
        Assert.Equal("Export", root.name);
        var home = app.DocumentMeta(s.mainDocId)!;
        Assert.Equal(("Home", root.id), (home.title, home.folderId));
        var sub = app.ListFolders().Single(f => f.parentId == root.id);
        Assert.Equal("Home", sub.name);
        var child = Assert.Single(app.ListDocuments(sub.id));
        Assert.Equal("Child", child.title);
        Assert.Equal("quanotro://note/" + child.id, (string)Blocks(app, home.id)[0]!["content"]![1]!["marks"]![0]!["attrs"]!["href"]!);
        Assert.Empty(app.ListFolderFiles(sub.id));
    }

    /// <summary>Zip-based formats are planned by kind but refused plainly, saying why; a zip that is no export plans Unsupported.</summary>
    [Fact]
    public void ZipBasedFormatsAreRefused()
    {
        using var app = CreateVault();
        var epub = Write("book.epub", "PK");
        Assert.Equal(ImportKind.Epub, app.ImportPlan(epub).kind);
        Assert.Contains("zip", Assert.Throws<QuanotroException.Other>(() => app.ImportPath(epub, null, HtmlChoice.Note)).msg);

        Write("export/Page 0123456789abcdef0123456789abcdef.md", "x");
        var zip = Path.Combine(Root, "export.zip");
        ZipFile.CreateFromDirectory(Path.Combine(Root, "src", "export"), zip);
        Assert.Equal(ImportKind.Notion, app.ImportPlan(zip).kind);
        Assert.Contains("zip", Assert.Throws<QuanotroException.Other>(() => app.ImportNotion(zip, null, true, true, true, 0)).msg);

        var other = Path.Combine(Root, "other.zip");
        ZipFile.CreateFromDirectory(Directory.CreateDirectory(Path.Combine(Root, "plain")).FullName, other);
        Assert.Equal(ImportKind.Unsupported, app.ImportPlan(other).kind);
        Assert.Empty(app.ListDocuments(null));
    }
}
