using System.Text;
using System.Text.Json.Nodes;
using SoldaNex;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The page views' jobs (tags, tasks, calendar with its daily notes, attachments) through the
/// binding calls the window's Wire* members hand each view, answered by the native stand-in.
/// </summary>
public sealed class PageViewsTests : VaultFixture
{
    [Fact]
    public void TagsAreListedWithCountsInEachSortAndAChipListsItsNotes()
    {
        using var app = CreateVault();
        var older = app.CreateDocument(null);
        Save(app, older, "Seeds", Doc(Para("#Garden #zoo")));
        Thread.Sleep(5);
        var newer = app.CreateDocument(null);
        Save(app, newer, "Shed", Doc(Para("#garden #art")));

        // The view's sort keys, with no query (ListTags(null, sort, null)).
        Assert.Equal(["art", "Garden", "zoo"], app.ListTags(null, "alpha", null).Select(t => t.tag));
        var mostUsed = app.ListTags(null, "most_used", null);
        Assert.Equal(("Garden", 2L), (mostUsed[0].tag, mostUsed[0].docCount));
        Assert.Equal("zoo", app.ListTags(null, "recent", null).Last().tag);
        Assert.Equal("art", app.ListTags(null, "created", null).First().tag);
        Assert.Equal(["Garden"], app.ListTags("gar", "alpha", null).Select(t => t.tag));
        // A chip asks for its notes by the tag as listed.
        Assert.Equal([newer.id, older.id], app.DocsWithTag("Garden").Select(d => d.id));
    }

    [Fact]
    public void ATaskTickedInTheListIsDoneAndUntickedComesBack()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Chores", null);
        var doc = app.CreateDocument(folder.id);
        Save(app, doc, "Weekend", Doc(Task("mow the lawn", false), Task("paint", true)));

        var open = Assert.Single(app.ListTasks(false));
        Assert.Equal(("Weekend", folder.id, "task"), (open.docTitle, open.folderId, open.kind));
        // A tick for a task whose text is no longer the listed one is refused.
        Assert.False(app.SetTaskChecked(open.docId, open.taskKey, "something else", true));
        Assert.True(app.SetTaskChecked(open.docId, open.taskKey, open.text, !open.@checked));
        Assert.Empty(app.ListTasks(false));

        var done = app.ListTasks(true).Single(t => t.text == "mow the lawn");
        Assert.True(done.@checked);
        Assert.True(app.SetTaskChecked(done.docId, done.taskKey, done.text, !done.@checked));
        Assert.Equal("mow the lawn", Assert.Single(app.ListTasks(false)).text);
    }

    [Fact]
    public void TheDailyNoteIsMadeOnceADayUnderTheDailyFolderWithItsDay()
    {
        using var app = CreateVault();
        app.EnsureHomeSection("Home");
        var settings = new AppSettings(app);
        settings.SetDeferred("daily_note_date_format", "yyyy-MM-dd");
        var day = new DateTime(2025, 3, 9);

        var first = app.CreateDailyNote(DailyNoteFormat.Title(day, settings), "Daily");
        var again = app.CreateDailyNote(DailyNoteFormat.Title(day, settings), "Daily");
        var next = app.CreateDailyNote(DailyNoteFormat.Title(day.AddDays(1), settings), "Daily");
        Assert.Equal(first.id, again.id);
        Assert.NotEqual(first.id, next.id);
        Assert.Equal("2025-03-09", first.title);
        var daily = Assert.Single(app.ListFolders(), f => f.kind == "daily");
        // At the top level, where the sidebar keeps it out of the sections and under the calendar.
        Assert.Equal(("Daily", null, daily.id, daily.id), (daily.name, daily.parentId, first.folderId, next.folderId));

        // The calendar reads every note with its dates, and a daily note's day from its properties.
        app.SetDocProperties(first.id, new JsonObject { [DailyNoteFormat.AssignedDateKey] = DailyNoteFormat.IsoString(day) }.ToJsonString());
        var listed = app.ListDocuments(null).Where(d => d.folderId == daily.id).ToList();
        Assert.Equal(2, listed.Count);
        Assert.All(listed, d => Assert.True(d.createdAt > 0));
        var props = JsonNode.Parse(app.GetDocProperties(first.id))!;
        Assert.Equal(day, DailyNoteFormat.FromIso((string)props[DailyNoteFormat.AssignedDateKey]!));
    }

    [Fact]
    public void AttachmentsAreImportedIndexedExportedAndOnlyUnusedOnesDeleted()
    {
        using var app = CreateVault();
        var bytes = Encoding.UTF8.GetBytes("meeting minutes");
        var used = app.ImportAttachment("plan.html", bytes);
        var unused = app.ImportAttachment("old.txt", bytes);
        var scratch = app.ImportAttachment("scratch.txt", bytes);
        Assert.EndsWith("plan.html", app.AttachmentPath(used));
        Assert.Equal(bytes, File.ReadAllBytes(app.AttachmentPath(used)));
        var doc = app.CreateDocument(null);
        Save(app, doc, "Plan", Doc(VaultFile(used, "plan.html")));

        var index = app.AttachmentIndex();
        var row = index.Single(r => r.id == used);
        Assert.Equal((1u, "note", doc.id), (row.refCount, Assert.Single(row.owners).kind, row.owners[0].id));
        Assert.Equal(0u, index.Single(r => r.id == unused).refCount);
        var export = Path.Combine(Root, "out.txt");
        app.ExportAttachment(used, export);
        Assert.Equal(bytes, File.ReadAllBytes(export));

        // The view's delete of one attachment keeps a used one; the clean-up takes every unused one.
        Assert.False(app.DeleteUnusedAttachment(used));
        Assert.True(app.DeleteUnusedAttachment(unused));
        Assert.Equal(1u, app.DeleteUnusedAttachments());
        Assert.Equal(used, Assert.Single(app.AttachmentIndex()).id);
        Assert.Throws<QuanotroException.NotFound>(() => app.AttachmentPath(scratch));
    }
}
