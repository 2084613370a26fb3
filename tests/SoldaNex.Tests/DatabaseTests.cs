using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The database page (editor.js #database:&lt;id&gt;), its calls made as PanelHost.HandleDatabaseMessage
/// makes them: what it reads back, schema edits merged against the schema the page last read,
/// columns and options deleted with their values, rows reordered, duplicated and deleted, views,
/// the template and adopted notes.
/// </summary>
public sealed class DatabaseTests : VaultFixture
{
    /// <summary>
    /// The page reads back the schema and the row values it wrote (databaseSetRowValue passes raw
    /// JSON; renameDocument names the row); opening a note (PanelHost.LoadDoc) finds a row's database,
    /// and a plain note answers NotFound.
    /// </summary>
    [Fact]
    public void DatabasePageReadsTheSchemaAndRowsItWrites()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Books");
        Assert.Empty(Columns(app, db.id));
        app.DatabaseSetSchema(db.id, "{\"columns\":[{\"id\":\"genre\",\"name\":\"Genre\",\"type\":\"select\",\"options\":[{\"id\":\"o1\",\"name\":\"Poetry\"}]}," +
                                     "{\"id\":\"pages\",\"name\":\"Pages\",\"type\":\"number\"},{\"id\":\"read\",\"name\":\"Read\",\"type\":\"checkbox\"}]}");
        var row = app.DatabaseCreateRow(db.id);
        app.DatabaseSetRowValue(row.id, "pages", "320");
        app.DatabaseSetRowValue(row.id, "read", "true");
        app.RenameDocument(row.id, "Dune");

        var genre = Columns(app, db.id)[0]!;
        Assert.Equal(("Genre", "select", "Poetry"), ((string)genre["name"]!, (string)genre["type"]!, (string)genre["options"]![0]!["name"]!));
        var shown = Assert.Single(Rows(app, db.id, ""))!;
        Assert.Equal((row.id, "Dune", 320, true), ((string)shown["id"]!, (string)shown["title"]!, (int)shown["values"]!["pages"]!, (bool)shown["values"]!["read"]!));
        Assert.Equal(db.id, app.RowDatabaseId(row.id));
        Assert.Throws<QuanotroException.NotFound>(() => app.RowDatabaseId(app.CreateDocument(null).id));
    }

    /// <summary>
    /// databaseSetSchema merges the page's schema with the one it read and the one stored now
    /// (DatabaseSchemaMerge): a column another window added since is kept, one it deleted since is
    /// not brought back.
    /// </summary>
    [Fact]
    public void ASchemaEditKeepsWhatAnotherWindowChangedSinceThePageRead()
    {
        Assert.Equal("{\"columns\":[{\"id\":\"c1\",\"name\":\"Kind\"},{\"id\":\"c3\"}]}", DatabaseSchemaMerge.Merge(
            "{\"columns\":[{\"id\":\"c1\"},{\"id\":\"c2\"}]}", "{\"columns\":[{\"id\":\"c1\"},{\"id\":\"c3\"}]}",
            "{\"columns\":[{\"id\":\"c1\",\"name\":\"Kind\"},{\"id\":\"c2\"}]}"));
    }

    [Fact]
    public void DeletingAColumnOrAnOptionClearsTheRowsThatHeldIt()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Tasks");
        app.DatabaseSetSchema(db.id, "{\"columns\":[{\"id\":\"state\",\"name\":\"State\",\"type\":\"select\",\"options\":[{\"id\":\"todo\",\"name\":\"To do\"},{\"id\":\"done\",\"name\":\"Done\"}]}," +
                                     "{\"id\":\"labels\",\"name\":\"Labels\",\"options\":[{\"id\":\"a\"},{\"id\":\"b\"}]},{\"id\":\"note\",\"name\":\"Note\",\"type\":\"text\"}]}");
        var first = app.DatabaseCreateRow(db.id);
        var second = app.DatabaseCreateRow(db.id);
        app.DatabaseSetRowValue(first.id, "state", "\"done\"");
        app.DatabaseSetRowValue(second.id, "state", "\"todo\"");
        app.DatabaseSetRowValue(first.id, "labels", "[\"a\",\"b\"]");
        app.DatabaseSetRowValue(first.id, "note", "\"keep\"");

        app.DatabaseDeleteOption(db.id, "state", "done");
        app.DatabaseDeleteOption(db.id, "labels", "b");
        Assert.Equal(new[] { "todo" }, Columns(app, db.id)[0]!["options"]!.AsArray().Select(o => (string)o!["id"]!));
        var rows = Rows(app, db.id, "");
        Assert.Null(rows[0]!["values"]!["state"]);
        Assert.Equal("todo", (string)rows[1]!["values"]!["state"]!);
        Assert.Equal(new[] { "a" }, rows[0]!["values"]!["labels"]!.AsArray().Select(o => (string)o!));

        app.DatabaseDeleteColumn(db.id, "note");
        Assert.Equal(new[] { "state", "labels" }, Columns(app, db.id).Select(c => (string)c!["id"]!));
        Assert.Null(Rows(app, db.id, "")[0]!["values"]!["note"]);
    }

    [Fact]
    public void RowsAreReorderedDuplicatedAndDeleted()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Books");
        var a = app.DatabaseCreateRow(db.id);
        var b = app.DatabaseCreateRow(db.id);
        var c = app.DatabaseCreateRow(db.id);
        app.DatabaseSetRowValue(a.id, "title", "\"Dune\"");

        // ↓ on the first row: the page sends every id in the new order.
        app.DatabaseReorderRows(db.id, new[] { b.id, a.id, c.id });
        Assert.Equal(new[] { b.id, a.id, c.id }, Ids(app, db.id, ""));

        // The copy comes right after its row, with its title and values.
        var copy = app.DatabaseDuplicateRow(a.id);
        Assert.Equal(new[] { b.id, a.id, copy.id, c.id }, Ids(app, db.id, ""));
        Assert.Equal("Dune", (string)Rows(app, db.id, "")[2]!["title"]!);

        app.DeleteDocument(b.id);
        Assert.Equal(new[] { a.id, copy.id, c.id }, Ids(app, db.id, ""));
    }

    [Fact]
    public void ASavedViewSortsItsRowsAndViewsAreReorderedAndDeleted()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Books");
        app.DatabaseSetSchema(db.id, "{\"columns\":[{\"id\":\"pages\",\"name\":\"Pages\",\"type\":\"number\"}]}");
        var thin = app.DatabaseCreateRow(db.id);
        var unknown = app.DatabaseCreateRow(db.id);
        var thick = app.DatabaseCreateRow(db.id);
        app.DatabaseSetRowValue(thin.id, "pages", "90");
        app.DatabaseSetRowValue(thick.id, "pages", "900");

        app.DatabaseSaveView(db.id, "{\"id\":\"v1\",\"name\":\"Longest\",\"sort\":{\"colId\":\"pages\",\"desc\":true}}");
        app.DatabaseSaveView(db.id, "{\"id\":\"v2\",\"name\":\"Shortest\",\"sort\":{\"colId\":\"pages\",\"desc\":false}}");
        // A row without a value comes last either way; the limit is taken after the sort.
        Assert.Equal(new[] { thick.id, thin.id, unknown.id }, Ids(app, db.id, "v1"));
        Assert.Equal(new[] { thin.id, thick.id, unknown.id }, Ids(app, db.id, "v2"));
        Assert.Equal(thin.id, (string)Payload(app, db.id, "v2", 1)["rows"]![0]!["id"]!);
        Assert.Equal(new[] { thin.id, unknown.id, thick.id }, Ids(app, db.id, ""));

        // Saving a view with its id replaces it; the page's ← and → send every view id.
        app.DatabaseSaveView(db.id, "{\"id\":\"v1\",\"name\":\"By title\",\"sort\":null}");
        app.DatabaseReorderViews(db.id, new[] { "v2", "v1" });
        Assert.Equal(new[] { "Shortest", "By title" }, Views(app, db.id).Select(v => (string)v!["name"]!));
        Assert.Equal(new[] { thin.id, unknown.id, thick.id }, Ids(app, db.id, "v1"));

        app.DatabaseDeleteView(db.id, "v2");
        Assert.Equal("v1", (string)Assert.Single(Views(app, db.id))!["id"]!);
    }

    [Fact]
    public void ADatabaseHasOneTemplateThatNewRowsStartFrom()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Meetings");
        var template = app.DatabaseCreateTemplate(db.id);
        Save(app, template, "", Doc(Para("Agenda")));

        // The page's template button asks again each time: the same note comes back to edit, the
        // one the database names (PanelHost.LoadDoc marks it as the template).
        Assert.Equal(template.id, app.DatabaseCreateTemplate(db.id).id);
        Assert.Equal(template.id, app.DatabaseTemplate(db.id));
        var row = app.DatabaseCreateRow(db.id);
        Assert.Equal(Doc(Para("Agenda")), app.LoadDocument(row.id));
        Assert.Equal(new[] { row.id }, Ids(app, db.id, ""));
    }

    [Fact]
    public void AdoptedNotesBecomeRowsAfterTheOthers()
    {
        using var app = CreateVault();
        var db = app.CreateDatabase(null, "Reading");
        var row = app.DatabaseCreateRow(db.id);
        var note = app.CreateDocument(null);
        var other = app.CreateDatabase(null, "Other");

        Assert.True(app.DatabaseAdoptNote(db.id, note.id));
        Assert.False(app.DatabaseAdoptNote(db.id, other.id));
        Assert.False(app.DatabaseAdoptNote(db.id, db.id));
        Assert.Equal(new[] { row.id, note.id }, Ids(app, db.id, ""));
    }

    private static JsonNode Payload(QuanotroApp app, string dbId, string viewId, uint? limit = null) =>
        JsonNode.Parse(app.DatabaseGetLimited(dbId, viewId, limit))!;

    private static JsonArray Columns(QuanotroApp app, string dbId) => Payload(app, dbId, "")["schema"]!["columns"]!.AsArray();

    private static JsonArray Views(QuanotroApp app, string dbId) => Payload(app, dbId, "")["views"]!.AsArray();

    private static JsonArray Rows(QuanotroApp app, string dbId, string viewId) => Payload(app, dbId, viewId)["rows"]!.AsArray();

    private static string[] Ids(QuanotroApp app, string dbId, string viewId) =>
        Rows(app, dbId, viewId).Select(r => (string)r!["id"]!).ToArray();
}
