using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The import menu's core calls (MainWindow.Import.cs ImportPathIntoTargetFolder, MainWindow.cs
/// RunNotionImport, MainWindow.Browse.cs ImportDroppedPath) against the native stand-in: the plan,
/// then what a user finds after the import: notes, folders, text that search finds, files.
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

    private static string Found(QuanotroApp app, string word) => Assert.Single(app.Search("\"" + word + "\"*")).id;

    /// <summary>A markdown file becomes one note named after the file, in the target folder, opened by its id: text and tasks kept; an empty page plans empty.</summary>
    [Fact]
    public void MarkdownFileImportsAsOneNote()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Inbox", null);
        var md = Write("Trip.md", "# Trip\n\nPack **light** and see [the map](https://example.com/map)\nsecond line\n\n한글 *문단*\n\n## Days\n- [x] book #travel\n- [ ] pack\n- socks\n");

        var plan = app.ImportPlan(md);
        Assert.Equal((ImportKind.Markdown, false, false), (plan.kind, plan.hasHtml, plan.isEmpty));
        var doc = app.DocumentMeta(app.ImportPath(md, folder.id, HtmlChoice.Note).docId)!;
        Assert.Equal(("Trip", folder.id), (doc.title, doc.folderId));
        Assert.Contains("Pack light and see the map", app.NoteCards([doc.id]));
        Assert.All(new[] { "second", "문단", "socks" }, w => Assert.Equal(doc.id, Found(app, w)));
        Assert.Equal([("book #travel", true), ("pack", false)], app.ListTasks(true).Select(t => (t.text, t.@checked)));
        Assert.True(app.ImportPlan(Write("empty.md", "")).isEmpty);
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
        var dir = Path.Combine(Root, "src", "Notes");
        File.WriteAllBytes(Path.Combine(dir, "pic.png"), [1, 2, 3]);
        File.WriteAllBytes(Path.Combine(dir, "Sub", "report.pdf"), [4, 5]);
        File.WriteAllText(Path.Combine(dir, ".DS_Store"), "x");

        var plan = app.ImportPlan(dir);
        Assert.Equal((ImportKind.Folder, true, false), (plan.kind, plan.hasHtml, plan.isEmpty));
        var summary = app.ImportPath(dir, null, HtmlChoice.Note);

        Assert.Equal((0u, ""), (summary.skipped, summary.docId));
        var notes = app.ListFolders().Single(f => f.name == "Notes");
        var sub = app.ListFolders().Single(f => f.name == "Sub");
        Assert.Equal(notes.id, sub.parentId);
        var home = Assert.Single(app.ListDocuments(notes.id));
        var planDoc = Assert.Single(app.ListDocuments(sub.id));
        Assert.Equal(("Home", "Plan A"), (home.title, planDoc.title));
        Assert.Equal("report.pdf", Assert.Single(app.ListFolderFiles(sub.id)).name);
        Assert.Empty(app.ListFolderFiles(notes.id));
        Assert.Equal(home.id, Assert.Single(app.AttachmentIndex().Single(a => a.name == "pic.png").owners).id);
        Assert.Equal((planDoc.id, planDoc.id), (Found(app, "단계"), Found(app, "one")));
        Assert.Empty(app.Search("\"x\"*"));
        Assert.True(Assert.Single(app.ListTasks(true)).@checked);
        Assert.Equal((home.id, planDoc.id), (Assert.Single(app.GetBacklinks(planDoc.id)).srcId, Assert.Single(app.GetBacklinks(home.id)).srcId));
    }

    /// <summary>A drop on a folder (ImportDroppedPath): HTML is kept as a folder file; a file the import doesn't read plans Unsupported (kept as one too).</summary>
    [Fact]
    public void DropOnFolderKeepsHtmlAsAFile()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Drop", null);
        Assert.Equal(ImportKind.Unsupported, app.ImportPlan(Write("a.pdf", "x")).kind);
        app.ImportPath(Write("page.html", "<p>hi</p>"), folder.id, HtmlChoice.File);
        Assert.Equal("page.html", Assert.Single(app.ListFolderFiles(folder.id)).name);
        Assert.Empty(app.ListDocuments(folder.id));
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
        Assert.Equal("", app.ImportPath(enex, folder.id, HtmlChoice.Note).docId);

        var docs = app.ListDocuments(folder.id);
        Assert.Equal(["Second", "Shop & cook"], docs.Select(d => d.title).Order());
        var shop = docs.Single(d => d.title == "Shop & cook").id;
        Assert.Equal([("milk", true), ("eggs", false)], app.ListTasks(true).Select(t => (t.text, t.@checked)));
        Assert.Contains("Tom <3", app.NoteCards([shop]));
        Assert.Contains("home_life", app.ListTags(null, "name", null).Select(t => t.tag));
        var file = app.AttachmentIndex().Single(a => a.name == "a.txt");
        Assert.Equal((shop, "hello"), (Assert.Single(file.owners).id, File.ReadAllText(app.AttachmentPath(file.id))));
    }

    /// <summary>
    /// A Notion export folder plans as Notion (the import menu's ImportPlan, then RunNotionImport's
    /// NotionPlan, whose counts the options dialog shows) and imports through import_notion: pages
    /// and folders named without their ids, databases skipped, unlinked files as chosen.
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
        var export = Path.Combine(Root, "src", "Export");
        File.WriteAllBytes(Path.Combine(export, $"Home {id}", "pic.png"), [1, 2]);
        File.WriteAllBytes(Path.Combine(export, $"Home {id}", "loose.png"), [3]);
        File.WriteAllBytes(Path.Combine(export, "notes.pdf"), [4]);

        Assert.Equal(ImportKind.Notion, app.ImportPlan(export).kind);
        var plan = app.NotionPlan(export);
        Assert.Equal((true, 2u, 1u, 2u, 1u), (plan.isNotion, plan.pages, plan.databases, plan.images, plan.files));
        var s = app.ImportNotion(export, null, true, true, false, 0);

        Assert.Equal((2u, 0u, 1u, 0u, 1u), (s.notes, s.databases, s.images, s.files, s.skipped));
        var root = app.ListFolders().Single(f => f.id == s.rootFolderId);
        Assert.Equal("Export", root.name);
        var home = app.DocumentMeta(s.mainDocId)!;
        Assert.Equal(("Home", root.id), (home.title, home.folderId));
        var sub = app.ListFolders().Single(f => f.parentId == root.id);
        Assert.Equal("Home", sub.name);
        var child = Assert.Single(app.ListDocuments(sub.id));
        Assert.Equal("Child", child.title);
        Assert.Equal(home.id, Assert.Single(app.GetBacklinks(child.id)).srcId);
        Assert.Empty(app.ListFolderFiles(sub.id));
    }
}
