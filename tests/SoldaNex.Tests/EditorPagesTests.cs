using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The core calls behind the panel pages (PanelHost and editor-dist), made the way PanelHost makes
/// them, with content in the form the editor page saves: the note editor's save queue and open, the
/// graph and dashboard pages and a spreadsheet's edit session.
/// </summary>
public sealed class EditorPagesTests : VaultFixture
{
    private static string Block(string type, string inline) =>
        "{\"type\":\"" + type + "\",\"attrs\":{\"textAlign\":\"center\"},\"content\":[" + inline + "]}";

    private static string Text(string text) => "{\"type\":\"text\",\"text\":\"" + text + "\"}";

    [Fact]
    public void EditorSavesComeBackAsThePageWroteThem()
    {
        using var app = CreateVault();
        var target = app.CreateDocument(null);
        var doc = app.CreateDocument(null);
        var before = app.LoadDocumentForEdit(doc.id).@base;
        var picture = app.ImportAttachment("map.png", new byte[] { 1, 2, 3 });
        // editor.js domToDoc: a task is a top-level taskItem with inline text, an image keeps its
        // asset src, a link to a note is a link mark; the shortcuts' blocks (README "Note content
        // format") hold text that is searched, carries tags and fills the note cards.
        var body = Doc("{\"type\":\"taskItem\",\"attrs\":{\"checked\":false},\"content\":[" + Text("water the #roses") + "]}",
                       "{\"type\":\"image\",\"attrs\":{\"src\":\"quanotro-asset://" + picture + "\"}}", Link("see", target.id),
                       Block("callout", Text("mind the #kiln")), Block("blockquote", Para("quoted basalt")),
                       Block("codeBlock", Text("let x = 1;\\nlet granite = 2;")), Block("caption", Text("figure of #clay")),
                       Block("bulletList", Block("listItem", Para("buy obsidian"))), Block("orderedList", Block("listItem", Para("then #glaze"))));
        var saved = Save(app, doc, "Garden", body);
        Assert.False(saved.merged);
        Assert.NotEqual(before.token, saved.@base.token);
        Assert.Equal(saved.@base.stamp, app.DocDiskStamp(doc.id));

        // A second handle on the same vault reads what the first one wrote.
        using var again = QuanotroVaults.New(ConfigDir).Session(app.VaultId()!);
        Assert.Equal(body, again.LoadDocumentForEdit(doc.id).contentJson);
        Assert.Equal("Garden", again.DocumentMeta(doc.id)!.title);
        Assert.Equal("water the #roses", Assert.Single(app.ListTasks(false)).text);
        Assert.Equal(["clay", "glaze", "kiln", "roses"], app.ListTags(null, "alpha", null).Select(t => t.tag));
        foreach (var word in new[] { "basalt", "granite", "obsidian" })
            Assert.Equal(doc.id, Assert.Single(app.Search("\"" + word + "\"*")).id);
        Assert.Contains("quoted basalt", app.NoteCards([doc.id]));
        Assert.Equal(doc.id, Assert.Single(app.AttachmentIndex().Single(a => a.id == picture).owners).id);
        Assert.Equal(doc.id, Assert.Single(app.GetBacklinks(target.id)).srcId);

        // Saving over an older base still lands, keeps what it replaced and flags the note.
        var stale = app.SaveDocumentEdit(doc.id, null, "Garden", Doc(Para("second")), before.token);
        Assert.Equal(1u, stale.conflicts);
        Assert.Contains(app.ListConflictedDocs(), d => d.id == doc.id);
        var kept = app.ListDocVersions(doc.id).First(v => v.source == "conflict");
        Assert.Equal(body, app.DocVersionContent(kept.id));
        Assert.True(app.RestoreDocVersion(doc.id, kept.id));
        // The restore keeps the body it replaced, once.
        var versions = app.ListDocVersions(doc.id);
        Assert.Equal(["conflict", "restore"], versions.Select(v => v.source).Order());
        Assert.Equal(Doc(Para("second")), app.DocVersionContent(versions.Single(v => v.source == "restore").id));

        // A title typed before any edit is saved with the stored (restored) body, a job with no content.
        Save(app, doc, "Rose garden", null);
        Assert.Equal("Rose garden", app.DocumentMeta(doc.id)!.title);
        Assert.Equal(body, app.LoadDocument(doc.id));
    }

    [Fact]
    public void GraphAndDashboardPagesGetTheirData()
    {
        using var app = CreateVault();
        var a = app.CreateDocument(null);
        var b = app.CreateDocument(null);
        Save(app, a, "A", Doc(Link("to b", b.id)));
        var graph = app.GetGraph();
        Assert.Equal(new[] { a.id, b.id }.OrderBy(x => x), graph.nodes.Select(n => n.id).OrderBy(x => x));
        var edge = Assert.Single(graph.edges);
        Assert.Equal((a.id, b.id), (edge.srcId, edge.dstId));

        // The dashboard page reads a JSON array of its widgets.
        Assert.Empty(JsonNode.Parse(app.DashboardGet())!.AsArray());
        app.DashboardSave(new[] { "{\"kind\":\"recent\"}" }, null);
        Assert.Equal("recent", (string)Assert.Single(JsonNode.Parse(app.DashboardGet())!.AsArray())!["kind"]!);
    }

    [Fact]
    public void SpreadsheetSavesThroughItsEditSession()
    {
        using var app = CreateVault();
        var sheet = app.CreateSpreadsheet(null, "Budget", "Sheet1");
        // spreadsheetLoad: the page reads sheets[].rows.
        var load = app.LoadSpreadsheetForEdit(sheet.id);
        Assert.Equal("ok", load.status);
        Assert.True(load.canEdit);
        var content = JsonNode.Parse(load.contentJson!)!;
        Assert.Empty(content["sheets"]![0]!["rows"]!.AsArray());

        content["sheets"]![0]!["rows"] = new JsonArray(new JsonArray("rent", "900"));
        var saved = app.SaveSpreadsheetEdit(sheet.id, content.ToJsonString(), load.@base!.token);
        Assert.NotEqual(load.@base.token, saved.@base.token);
        Assert.Equal("900", (string)JsonNode.Parse(app.LoadSpreadsheetForEdit(sheet.id).contentJson!)!["sheets"]![0]!["rows"]![0]![1]!);
        // A note is not a spreadsheet: the tile shows the load as failed.
        Assert.Equal("error", app.LoadSpreadsheetForEdit(app.CreateDocument(null).id).status);
        // A refused save keeps the core's code for the page to show.
        Assert.Equal("org.read_only", SheetSessions.ErrorKey(new QuanotroException.Other("org.read_only")));
    }
}
