/*
 * The window's side of its page views - the calendar, the tags hub, the tasks list and the
 * attachments table. Each Wire* runs when its tab is seated and hands the view the open space's
 * core calls, the window's openers and the words of the language on screen. The daily notes live
 * here too: the calendar's add-daily makes the day's note under the daily folder, and the date an
 * editor's daily header picks is kept in the note's properties.
 */
using System.Text.Json.Nodes;
using System.Windows;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private int _calendarGen;

    // ------------------------------------------------------------------ the calendar

    // Each view gets its words last: they relabel it and read its data again, so the data calls come first.
    private void WireCalendar()
    {
        CalendarPanel.OpenNote = OpenNoteById;
        CalendarPanel.CreateDaily = CreateDailyNote;
        CalendarPanel.OpenFolder = folderId => ShowFiles(folderId);
        CalendarPanel.DeleteNote = docId =>
        {
            if (ResolveDocMeta(docId) is { } m)
                DeleteRow(new SidebarRow(RowKind.Note, m.id, TitleOr(m.title), m.folderId, 1, false, false, m.icon));
        };
        if (!ReferenceEquals(CalendarPanel.Strings, Strings))
        {
            CalendarPanel.Culture = DailyNoteFormat.ResolvedCulture(_settings);
            CalendarPanel.Strings = Strings;
        }
    }

    /// <summary>
    /// Every note of the space, read again, with the day each daily note was given (its
    /// <c>daily_date</c> property); a date this window set and has not yet written stays as it is.
    /// </summary>
    private async void RefreshCalendarData()
    {
        var app = _app;
        var dailyFolderId = _dailyFolderId;
        var gen = ++_calendarGen;
        List<DocMeta> docs;
        Dictionary<string, string> dates;
        try
        {
            (docs, dates) = await Task.Run(() =>
            {
                var all = app.ListDocuments(null).ToList();
                var assigned = new Dictionary<string, string>();
                foreach (var doc in all.Where(d => dailyFolderId != null && d.folderId == dailyFolderId))
                {
                    try
                    {
                        if (JsonNode.Parse(app.GetDocProperties(doc.id))?[DailyNoteFormat.AssignedDateKey] is JsonValue v
                            && v.TryGetValue<string>(out var iso))
                            assigned[doc.id] = iso;
                    }
                    catch { /* no date: the title's day is used */ }
                }
                return (all, assigned);
            });
        }
        catch { return; }
        if (gen != _calendarGen || !ReferenceEquals(app, _app)) return;
        foreach (var id in _dailyDateCache.Keys.Where(id => !PropsPending(id)).ToList()) _dailyDateCache.Remove(id);
        foreach (var (id, iso) in dates)
            if (!PropsPending(id)) _dailyDateCache[id] = iso;
        CalendarPanel.SetData(docs, dailyFolderId, d => DailyDateOf(d.id));
    }

    /// <summary>The day a daily note stands for: the date it was given, else the day its title names.</summary>
    private DateTime? DailyDateOf(string docId)
        => _dailyDateCache.TryGetValue(docId, out var iso) && DailyNoteFormat.FromIso(iso) is { } day
            ? day
            : ResolveDocMeta(docId) is { } meta ? DailyNoteFormat.ParseAnyTitle(meta.title) : null;

    /// <summary>
    /// The day's note, made once under the daily folder with its title in the chosen date format
    /// (the core hands back the one already there), given its day, and opened in a tab of its own.
    /// </summary>
    private async void CreateDailyNote(DateTime day)
    {
        var app = _app;
        var title = DailyNoteFormat.Title(day, _settings);
        var folderName = DailyFolderName;
        DocMeta doc;
        try { doc = await CoreWrites.RunAsync(() => app.CreateDailyNote(title, folderName)); }
        catch (Exception ex)
        {
            if (ReferenceEquals(app, _app))
                MessageBox.Show(this, ErrorText(ex), Strings["sidebar.new_note_failed", "새 노트 실패"]);
            return;
        }
        if (!ReferenceEquals(app, _app)) return;
        OnDailyDatePicked(doc.id, day);
        await RefreshTreeAsync();
        OpenNote(doc, true);
    }

    /// <summary>A daily note's day, picked under its header (PanelHost.DailyDatePicked) or given at creation.</summary>
    private void OnDailyDatePicked(string docId, DateTime day)
    {
        var iso = DailyNoteFormat.IsoString(day);
        _dailyDateCache[docId] = iso;
        SetProp(docId, DailyNoteFormat.AssignedDateKey, iso);
        if (CalendarPanel.Visibility == Visibility.Visible) RefreshCalendarData();
    }

    // ------------------------------------------------------------------ tags

    private void WireTags()
    {
        var app = _app;
        TagsPanel.ListTags = (query, sort) => app.ListTags(query, sort, null);
        TagsPanel.DocsWithTag = tag => app.DocsWithTag(tag);
        TagsPanel.OpenNote = OpenNoteById;
        if (!ReferenceEquals(TagsPanel.Strings, Strings)) TagsPanel.Strings = Strings;
    }

    // ------------------------------------------------------------------ tasks

    private void WireTodo()
    {
        var app = _app;
        TodoPanel.ListTasks = includeDone => app.ListTasks(includeDone);
        // The line is stored only while it still reads as listed; a panel showing the note reloads it.
        TodoPanel.SetChecked = async (task, on) =>
        {
            var done = await CoreWrites.RunAsync(() => app.SetTaskChecked(task.docId, task.taskKey, task.text, on));
            foreach (var host in _hosts)
                if (host.CurrentDocId == task.docId) host.ReloadFromDisk();
            return done;
        };
        TodoPanel.Breadcrumb = (_, folderId) => string.Join(" › ", FolderChain(folderId).Select(f => f.name));
        // The editor's note font, and the view's own size and pitch at the editor's font scale.
        TodoPanel.NoteType = () =>
        {
            var scale = _settings.GetNum("font_scale", 1);
            return (_settings.GetString("note_font", ""), 17 * scale, 8.5 * scale);
        };
        TodoPanel.OpenNote = OpenNoteById;
        if (!ReferenceEquals(TodoPanel.Strings, Strings)) TodoPanel.Strings = Strings;
    }

    // ------------------------------------------------------------------ attachments

    private void WireAttachments()
    {
        var app = _app;
        AttachmentsPanel.Index = () => app.AttachmentIndex();
        AttachmentsPanel.DeleteUnused = id => CoreWrites.RunAsync(() => app.DeleteUnusedAttachment(id));
        AttachmentsPanel.DeleteAllUnused = () => CoreWrites.RunAsync(() => app.DeleteUnusedAttachments());
        AttachmentsPanel.PathOf = id => SafeStr(() => app.AttachmentPath(id));
        AttachmentsPanel.OpenHtmlFile = (id, name) => OpenHtmlFile(id, name);
        AttachmentsPanel.IconOf = (kind, id) => kind == "folder"
            ? _folders.FirstOrDefault(f => f.id == id)?.icon ?? ""
            : ResolveDocMeta(id)?.icon ?? "";
        AttachmentsPanel.FolderOfNote = docId => ResolveDocMeta(docId) is { } m ? (true, m.folderId) : (false, null);
        AttachmentsPanel.OpenNote = OpenNoteById;
        AttachmentsPanel.OpenFolder = folderId => ShowFiles(folderId);
        // The row being dragged, which a note page that takes the drop asks for (importDroppedFiles).
        AttachmentsPanel.AttachmentDragged = (id, name) => _draggedAttachment = id == null ? null : new JsonObject { ["id"] = id, ["name"] = name };
        if (!ReferenceEquals(AttachmentsPanel.Strings, Strings)) AttachmentsPanel.Strings = Strings;
    }
}
