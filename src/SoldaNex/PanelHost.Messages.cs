/*
 * Relays messages between a panel's WebView page and the native core in both directions. Outbound
 * methods check the shared page state (`_ready`, `IsEditorPage`, `_openDocInFlight`, `_docId`)
 * before posting JSON, and return false or do nothing when the page can't take the message.
 * `OnMessage` parses each inbound message, switches on its `type`, runs core calls on background
 * tasks and posts replies that carry the page's `requestId`, or raises host events. Messages with
 * no case of their own go in turn to the co-edit, sheet and database handlers. Nothing posted
 * reaches the page until it has sent "ready".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using uniffi.quanotro_ffi;

namespace SoldaNex;

// What a panel WebView shows and the bridge from its page messages to QuanotroApp.
internal sealed partial class PanelHost
{
    // Whether `InsertAttachment` may run now: the page is up, recognizes the URL, and isn't mid-load (webui.js would
    // no-op it anyway; refusing here keeps the caller from recording a cursor position a swap will invalidate).
    public bool InsertAttachments(IEnumerable<JsonObject> items, string at)
    {
        // The gate is checked before anything is built, so a refused call posts nothing.
        if (!_ready || !IsEditorPage || _openDocInFlight)
            return false;
        // Each item is deep-cloned because a JsonNode can belong to only one parent; adding the
        // caller's objects directly would fail for nodes already in another tree and would tie
        // them to this array.
        var arr = new JsonArray();
        foreach (var d in items)
            arr.Add(d.DeepClone());
        Post(new JsonObject { ["type"] = "insertAttachments", ["at"] = at, ["items"] = arr }.ToJsonString());
        return true;
    }
    public bool InsertAttachment(string attachmentId, string kind, string name)
    {
        if (!_ready || !IsEditorPage || _openDocInFlight) return false;
        // No size on the message: the page builds a size-free reference and resolves it through the same join a
        // returning document uses (InsertAttachments is already the shape for inserting more than one at once).
        Post(new JsonObject
        {
            ["type"] = "insertAttachment",
            ["assetUrl"] = $"quanotro-asset://{attachmentId}",
            ["kind"] = kind,
            ["name"] = name,
        }.ToJsonString());
        return true;
    }

    internal QuanotroApp App => _app;

    // A draft headed for a document still on screen: that page is up, recognizes the URL, and isn't mid-load — the
    // same readiness `InsertAttachment` needs, because the draft belongs at a visible caret.
    private bool CanTakeTranscript(string docId) => _ready && IsEditorPage && !_openDocInFlight && _docId == docId;

    /// <summary>
    /// Starts a live draft at the caret. The session string is repeated on every later sentence,
    /// speaker change and end message, so the page can match them to this draft.
    /// </summary>
    public bool TranscriptBegin(string docId, string session, string fileId, string fileName)
    {
        if (!CanTakeTranscript(docId))
            return false;
        Post(new JsonObject
        {
            ["type"] = "transcriptBegin",
            ["docId"] = docId,
            ["session"] = session,
            ["at"] = "caret",
            ["file"] = new JsonObject { ["id"] = fileId, ["name"] = fileName },
        }.ToJsonString());
        return true;
    }

    /// <summary>
    /// Posts one finished sentence with its time span in milliseconds; false means the page can't
    /// take it and nothing was sent.
    /// </summary>
    public bool TranscriptSentence(string docId, string session, string text, string attachmentId, ulong startMs, ulong endMs, uint? speaker, string speakerLabel)
    {
        if (!CanTakeTranscript(docId))
            return false;
        JsonObject m = new()
        {
            ["type"] = "transcriptSentence",
            ["docId"] = docId,
            ["session"] = session,
            ["text"] = text,
            ["attachmentId"] = attachmentId,
            ["startMs"] = startMs,
            ["endMs"] = endMs,
        };
        // The speaker object is sent only when both a number and a label are present, e.g. speaker
        // 2 with a null label sends no `speaker` field at all.
        if (speaker is uint n && speakerLabel is string l)
            m["speaker"] = new JsonObject { ["n"] = n, ["label"] = l };
        Post(m.ToJsonString());
        return true;
    }

    // Renames a live draft's speakers. The page re-stamps the already-swapped sentences; false = the page can't take it.
    public bool TranscriptSpeakers(string docId, string session, string attachmentId, JsonArray changes)
    {
        if (!CanTakeTranscript(docId))
            return false;
        Post(new JsonObject
        {
            ["type"] = "transcriptSpeakers",
            ["docId"] = docId,
            ["session"] = session,
            ["attachmentId"] = attachmentId,
            ["changes"] = changes,
        }.ToJsonString());
        return true;
    }

    /// <summary>
    /// Unlike the other transcript calls it returns nothing, so an end the page can't take is
    /// dropped silently.
    /// </summary>
    public void TranscriptEnd(string docId, string session)
    {
        if (!CanTakeTranscript(docId))
            return;
        Post(new JsonObject { ["type"] = "transcriptEnd", ["docId"] = docId, ["session"] = session }.ToJsonString());
    }

    // A dissolved draft leaves an unfinished line inside a document still on screen; false = the page can't take it.
    public bool TranscriptInsert(string docId, JsonObject message)
    {
        if (!CanTakeTranscript(docId))
            return false;
        // The message is forwarded as built by the caller, including its `type`; only the
        // readiness check is added here.
        Post(message.ToJsonString());
        return true;
    }

    /// <summary>
    /// Looser gate than the transcript calls: it needs no matching document and is sent even
    /// mid-load, so any editor page receives transcribe-state updates.
    /// </summary>
    public void SendAttachmentTranscribeState(JsonObject message)
    {
        if (!_ready || !IsEditorPage)
            return;
        Post(message.ToJsonString());
    }

    // Focuses the view and asks the editor page to put the caret in the title.
    public void FocusTitle()
    {
        if (!_ready || !IsEditorPage)
            return;
        // Focus comes first so the caret placed by the page can take keystrokes at once.
        View.Focus();
        Post("{\"type\":\"focusTitle\"}");
    }

    // Scrolls a document's attachment block into view and flashes its card. True only when the page is the one the
    // ingestion targeted (it may have swapped away during the save) — the caller then records what was revealed.
    public bool RevealAttachment(string docId, string attachmentId)
    {
        if (!_ready || !IsEditorPage || _openDocInFlight || _docId != docId)
            return false;
        // Both ids go through JsonSerializer.Serialize so quotes and backslashes in them come out
        // as valid JSON string literals.
        Post($"{{\"type\":\"revealAttachment\",\"docId\":{JsonSerializer.Serialize(docId)},\"attachmentId\":{JsonSerializer.Serialize(attachmentId)}}}");
        return true;
    }

    /// <summary>
    /// Every outbound message goes through here: with no core it is dropped, and a throwing post is
    /// swallowed, so callers never see a failure.
    /// </summary>
    private void Post(string json)
    {
        var core = Core;
        if (core is null)
            return;
        try { core.PostWebMessageAsJson(json); }
        catch { }
    }

    /// <summary>
    /// Returns null when the property is missing or isn't a string, e.g. {"docId":5} gives null,
    /// which the handlers treat the same as an absent id.
    /// </summary>
    private static string StringProp(JsonElement root, string name) =>
        root.TryGetProperty(name, out var p) && p.ValueKind == JsonValueKind.String ? p.GetString() : null;

    /// <summary>
    /// Entry point for page messages. Being async void, every await inside runs on the event's
    /// thread, and handler exceptions are mostly caught locally so they don't escape the event.
    /// </summary>
    private async void OnMessage(object sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        string raw;
        // TryGetWebMessageAsString throws when the page posted a non-string value; the JSON form
        // is then parsed instead.
        try { raw = e.TryGetWebMessageAsString(); }
        catch { raw = e.WebMessageAsJson; }

        JsonElement root;
        string type;
        try
        {
            // The root is cloned because the JsonDocument is disposed at the end of this block
            // while `root` is used after later awaits. A message that isn't JSON or has no string
            // `type` is ignored.
            using var doc = JsonDocument.Parse(raw);
            root = doc.RootElement.Clone();
            type = root.GetProperty("type").GetString();
        }
        catch { return; }

        switch (type)
        {
            case "ready":
            {
                // "ready" arrives on each page load, so state that belongs to the old page is
                // reset and every setting is pushed again.
                _ready = true;
                // A fresh page has been told about no presence yet, so the record of what was sent
                // starts empty.
                _sentPresence = new List<(string, string)>();
                if (_pendingThemeCss != null)
                    Post(JsonSerializer.Serialize(new { type = "setTheme", css = _pendingThemeCss }));
                SendLocale();
                Post(JsonSerializer.Serialize(new { type = "setLinkAuthor", author = LinkAuthor }));
                // Database pages get only database support, Graph pages nothing beyond the common
                // settings, Dashboard pages edit support, and every other page the full editor
                // feature set.
                if (_page == PanelPage.Database)
                {
                    PostDatabaseSupport();
                }
                else if (_page != PanelPage.Graph)
                {
                    if (_page == PanelPage.Dashboard)
                    {
                        Post("{\"type\":\"setDashboardSupport\",\"edit\":true}");
                    }
                    else
                    {
                        Post(JsonSerializer.Serialize(new { type = "setGlobalSearch", enabled = true }));
                        Post(JsonSerializer.Serialize(new { type = "setFileDropImport", enabled = true }));
                        Post(JsonSerializer.Serialize(new { type = "setImageFetch", enabled = true }));
                        RunScript("window.__quanotroPlainPaste=true;");
                        PostDatabaseSupport();
                        Post(JsonSerializer.Serialize(new { type = "setAICommand", enabled = true }));
                        Post(JsonSerializer.Serialize(new { type = "setSubnoteSupport", enabled = true }));
                        PostSpreadsheetSupport();
                        if (SpeechHere.Value)
                            Post("{\"type\":\"setAttachmentTranscribe\",\"available\":true}");
                        Post("{\"type\":\"setCoedit\",\"enabled\":true}");
                        if (_pendingShortcuts != null)
                            Post(_pendingShortcuts);
                        // The live session is read once into a local because `SendOpenDoc` is
                        // awaited. The live form is used only when it belongs to the shown
                        // document and a lineage is known; otherwise the document opens plain.
                        var live = _liveSession;
                        if (live != null && live.DocId == _docId && _liveLineage != null)
                            await SendOpenDoc(false, live, false);
                        else
                            await SendOpenDoc(false, null, false);
                        // Zoom and reading mode are applied after the document has been sent.
                        ApplyReadingZoom();
                        ApplyReadingFlag();
                    }
                }
                break;
            }
            case "docChanged":
            {
                if (root.TryGetProperty("content", out var content))
                {
                    // A message with no string `docId` is taken to be about the shown document.
                    var changedId = StringProp(root, "docId") ?? _docId;
                    // A missing or non-integer `rev` becomes null, which the check below treats as
                    // matching the open revision.
                    int? rev = root.TryGetProperty("rev", out var revEl) && revEl.TryGetInt32(out var revValue) ? revValue : null;
                    // The edit time is recorded before any drop, so even a discarded change counts
                    // as recent local activity.
                    _lastLocalEditAt = DateTime.UtcNow;
                    if (changedId == null)
                        break;
                    var stamp = LiveStampFor(changedId, root);
                    // A live document without a usable stamp is saved only by the writer; a
                    // non-writer logs the change and drops it.
                    if (stamp is null && IsLiveNonWriter(changedId))
                    {
                        CoEditLog.Write("docChanged for live " + changedId + " without a usable stamp on a non-writer; dropped");
                        break;
                    }
                    // Content for the shown document at the open revision is saved as usual.
                    // Another document, or a stale revision (rev 3 while `_openRev` is 4), goes to
                    // `SaveReplacedShowing` with its own id and revision.
                    if (changedId == _docId && (!rev.HasValue || rev.Value == _openRev))
                    {
                        _lastContent = content.GetRawText();
                        // A stamped save wins. With no stamp, a pending flush forces an immediate
                        // save; otherwise a normal save is used.
                        if (stamp is not null)
                            Save(stamp);
                        else if (AwaitingFlush)
                            SaveNow();
                        else
                            Save(null);
                    }
                    else
                    {
                        SaveReplacedShowing(changedId, rev, null, content.GetRawText(), stamp);
                    }
                }
                break;
            }
            case "editsFlushed":
            {
                if (root.TryGetProperty("requestId", out var flushEl) && flushEl.TryGetInt32(out var flushId))
                {
                    // Only the reply to the current flush request clears the wait, but
                    // `FlushAnswered` is told about every answered id, older ones included.
                    if (flushId == _flushRequest)
                    {
                        _flushRequest = 0;
                        AwaitingFlush = false;
                    }
                    FlushAnswered(flushId);
                }
                break;
            }
            case "titleChanged":
            {
                // A missing or null title is treated as "".
                var title = root.TryGetProperty("title", out var titleEl) ? titleEl.GetString() ?? "" : "";
                var titleDocId = StringProp(root, "docId") ?? _docId;
                _lastLocalEditAt = DateTime.UtcNow;
                if (titleDocId == null)
                    break;
                // Shown document: keep the title, notify, then rename the live document or save. A
                // live document elsewhere is renamed directly. Any other document is notified only
                // if `SaveReplacedShowing` reports it handled the title.
                if (titleDocId == _docId)
                {
                    _title = title;
                    TitleChanged?.Invoke(titleDocId, title);
                    if (IsLive(titleDocId))
                        RenameLive(titleDocId, title);
                    else
                        Save(null);
                }
                else if (IsLive(titleDocId))
                {
                    RenameLive(titleDocId, title);
                    TitleChanged?.Invoke(titleDocId, title);
                }
                else if (SaveReplacedShowing(titleDocId, null, title, null, null))
                {
                    TitleChanged?.Invoke(titleDocId, title);
                }
                break;
            }
            case "openExternalLink":
            {
                if (root.TryGetProperty("url", out var url))
                    OpenExternal(url.GetString());
                break;
            }
            case "exportAttachment":
            {
                // A missing id or name is passed on as null.
                await ExportAttachment(
                    root.TryGetProperty("id", out var exportId) ? exportId.GetString() : null,
                    root.TryGetProperty("name", out var exportName) ? exportName.GetString() : null);
                break;
            }
            case "__pastePlain":
                PastePlainTextFromClipboard();
                break;
            case "__readingKey":
            {
                if (root.TryGetProperty("action", out var action))
                {
                    // Reading keys map to zoom steps: +1 in, -1 out, 0 reset; other actions are
                    // ignored.
                    switch (action.GetString())
                    {
                        case "exit":
                            ExitReadingRequested?.Invoke();
                            break;
                        case "zoomIn":
                            ReadingZoomStep?.Invoke(1);
                            break;
                        case "zoomOut":
                            ReadingZoomStep?.Invoke(-1);
                            break;
                        case "zoomReset":
                            ReadingZoomStep?.Invoke(0);
                            break;
                    }
                }
                break;
            }
            case "coverHeightChanged":
            {
                // Only heights for the shown document are passed on, rounded to whole pixels, e.g.
                // 212.6 becomes 213.
                if (_docId != null && root.TryGetProperty("docId", out var coverDoc) && coverDoc.GetString() == _docId
                    && root.TryGetProperty("height", out var height) && height.ValueKind == JsonValueKind.Number)
                    CoverHeightChanged?.Invoke(_docId, (int)Math.Round(height.GetDouble()));
                break;
            }
            case "listDocuments":
            case "searchDocuments":
                await SendDocuments(type, root);
                break;
            case "importAttachment":
                await HandleImportAttachment(root);
                break;
            case "requestAttachmentPick":
            {
                // The pick is tied to the document shown when the request arrives; with no
                // document shown the request is ignored.
                var pickFor = _docId;
                if (pickFor != null)
                {
                    // Subscriber exceptions are swallowed here, as at every event raised below, so
                    // a failing handler can't break message handling.
                    try { AttachmentPickRequested?.Invoke(pickFor); }
                    catch { }
                }
                break;
            }
            case "replaceAttachment":
                await HandleReplaceAttachment(root);
                break;
            case "fetchUrlText":
                await HandleBookmarkFetch(root, false);
                break;
            case "fetchBookmarkImage":
                await HandleBookmarkFetch(root, true);
                break;
            case "fetchImage":
                await HandleImageFetch(root);
                break;
            case "findBarOpen":
                // The find bar counts as open only for a JSON literal true; a missing flag or the
                // string "true" means closed.
                ApplyFindBarFlag(root.TryGetProperty("open", out var open) && open.ValueKind == JsonValueKind.True);
                break;
            case "selectionChanged":
            {
                if (IsEditorPage)
                {
                    var selectionDoc = StringProp(root, "docId");
                    // The selection slice is passed on as raw JSON only when it is an object;
                    // otherwise it is null.
                    var slice = root.TryGetProperty("slice", out var sliceEl) && sliceEl.ValueKind == JsonValueKind.Object ? sliceEl.GetRawText() : null;
                    try { SelectionReported?.Invoke(selectionDoc, slice); }
                    catch { }
                }
                break;
            }
            case "importDroppedFiles":
            {
                // The page always gets a reply for its request id; `items` is null when no dropped
                // attachment was produced or the handler threw.
                if (root.TryGetProperty("requestId", out var dropReq) && dropReq.TryGetInt64(out var dropId))
                {
                    JsonObject dropped = null;
                    try { dropped = DroppedAttachment?.Invoke(); }
                    catch { }
                    Post(new JsonObject
                    {
                        ["type"] = "importDroppedFilesResult",
                        ["requestId"] = dropId,
                        ["items"] = dropped != null ? new JsonArray(dropped) : null,
                    }.ToJsonString());
                }
                break;
            }
            case "transcriptRejected":
            {
                // Both `docId` and `session` must be strings, or the rejection is ignored.
                if (root.TryGetProperty("docId", out var rejDoc) && rejDoc.ValueKind == JsonValueKind.String
                    && root.TryGetProperty("session", out var rejSession) && rejSession.ValueKind == JsonValueKind.String)
                {
                    try { TranscriptRejected?.Invoke(this, rejDoc.GetString(), rejSession.GetString()); }
                    catch { }
                }
                break;
            }
            case "transcribeAttachment":
            case "cancelAttachmentTranscribe":
            {
                var transcribeId = StringProp(root, "attachmentId");
                if (transcribeId != null)
                {
                    // Start and cancel share one event; the flag is true only for
                    // "cancelAttachmentTranscribe".
                    try { AttachmentTranscribeRequested?.Invoke(this, transcribeId, type == "cancelAttachmentTranscribe"); }
                    catch { }
                }
                break;
            }
            case "openSpeechSettings":
                try { SpeechSettingsRequested?.Invoke(); }
                catch { }
                break;
            case "openAICommand":
            {
                var contextDocId = StringProp(root, "docId");
                if (contextDocId != null)
                {
                    try { AiCommandRequested?.Invoke(contextDocId); }
                    catch { }
                }
                break;
            }
            case "openGlobalSearch":
                try { GlobalSearchRequested?.Invoke(); }
                catch { }
                break;
            case "getGraph":
                await SendGraph(root);
                break;
            case "dashboardGet":
            case "dashboardBucket":
            case "dashboardQuery":
                if (_page == PanelPage.Dashboard)
                    await AnswerDashboardRead(type, root);
                break;
            case "dashboardSave":
                if (_page == PanelPage.Dashboard)
                    await AnswerDashboardSave(root);
                break;
            case "getBacklinks":
                await SendBacklinks(root);
                break;
            case "getNoteCards":
                await SendNoteCards(root);
                break;
            case "createSubnote":
            {
                if (root.TryGetProperty("requestId", out var subReq) && subReq.ValueKind == JsonValueKind.Number)
                {
                    // The parent is read before the await, so a document swap during creation
                    // still reports the parent the request came from.
                    int subRequestId = subReq.GetInt32();
                    var parent = _docId;
                    DocMeta created = null;
                    if (parent != null)
                    {
                        try { created = await Task.Run(() => CreateSubnoteOf(parent)); }
                        catch { created = null; }
                    }
                    // A result is always posted: on failure or with no document shown, `id` is
                    // null and `title` is "". `SubnoteCreated` is raised only after the page has
                    // its answer.
                    Post(JsonSerializer.Serialize(new { type = "createSubnoteResult", requestId = subRequestId, id = created?.id, title = created?.title ?? "" }));
                    if (created is not null && parent != null)
                    {
                        try { SubnoteCreated?.Invoke(created, parent); }
                        catch { }
                    }
                }
                break;
            }
            case "openNoteLink":
            {
                var linkId = StringProp(root, "docId");
                if (linkId != null)
                {
                    var app = _app;
                    bool pending;
                    try
                    {
                        // For a live sheet session the check runs through `CoreWrites`; otherwise
                        // it runs on the thread pool. A failure counts as not pending, so the note
                        // is opened.
                        pending = SheetSessions.IsLive(linkId)
                            ? await CoreWrites.RunAsync(() => IsNoteLinkPending(app, linkId))
                            : await Task.Run(() => IsNoteLinkPending(app, linkId));
                    }
                    catch { pending = false; }
                    if (pending)
                    {
                        // A pending note isn't opened; the page is told instead.
                        Post(JsonSerializer.Serialize(new { type = "notePending", docId = linkId }));
                    }
                    else
                    {
                        try { OpenNoteRequested?.Invoke(linkId); }
                        catch { }
                    }
                }
                break;
            }
            case "wordTagsChanged":
            {
                if (root.TryGetProperty("docId", out var tagDocEl))
                {
                    var tagDoc = tagDocEl.GetString();
                    // Tags are reported only for the shown document, and non-string entries are
                    // dropped, e.g. ["a",1,"b"] gives ["a","b"].
                    if (tagDoc != null && tagDoc == _docId && root.TryGetProperty("tags", out var tagsEl) && tagsEl.ValueKind == JsonValueKind.Array)
                    {
                        var tags = tagsEl.EnumerateArray()
                            .Where(t => t.ValueKind == JsonValueKind.String)
                            .Select(t => t.GetString())
                            .ToArray();
                        try { WordTagsChanged?.Invoke(tagDoc, tags); }
                        catch { }
                    }
                }
                break;
            }
            case "pickDailyDate":
            {
                var dailyDoc = StringProp(root, "docId");
                // The picker opens only when the document id and all four numbers of the header
                // rectangle are present.
                if (dailyDoc != null
                    && root.TryGetProperty("x", out var px) && px.ValueKind == JsonValueKind.Number
                    && root.TryGetProperty("y", out var py) && py.ValueKind == JsonValueKind.Number
                    && root.TryGetProperty("width", out var pw) && pw.ValueKind == JsonValueKind.Number
                    && root.TryGetProperty("height", out var ph) && ph.ValueKind == JsonValueKind.Number)
                {
                    try { ShowDailyDatePicker(dailyDoc, px.GetDouble(), py.GetDouble(), pw.GetDouble(), ph.GetDouble()); }
                    catch { }
                }
                break;
            }
            default:
                // Unclaimed types go through co-edit (editor pages only), then sheet, then
                // database handlers; each stops the chain by returning true. A co-edit failure is
                // logged with only the exception type and also stops the chain.
                try
                {
                    if (IsEditorPage && HandleCoeditMessage(type, root))
                        break;
                }
                catch (Exception ex)
                {
                    CoEditLog.Write(type + " failed: " + ex.GetType().Name);
                    break;
                }
                try
                {
                    if (await HandleSheetMessage(type, root))
                        break;
                }
                catch { break; }
                try { await HandleDatabaseMessage(type, root); }
                catch { }
                break;
        }
    }

    // A calendar under a daily header; picking a date hands it to the host. Reopened rather than stacked.
    private void ShowDailyDatePicker(string docId, double x, double y, double w, double h)
    {
        // An open picker is closed and forgotten first, so only one exists at a time.
        if (_dailyPopup is not null)
        {
            _dailyPopup.IsOpen = false;
            _dailyPopup = null;
        }
        // The calendar opens on the document's own date, or today when none is known, and shows
        // that month.
        var cal = new Calendar { SelectedDate = DailyDateFor?.Invoke(docId) ?? DateTime.Today };
        cal.DisplayDate = cal.SelectedDate.Value;
        var popup = new Popup
        {
            PlacementTarget = View,
            Placement = PlacementMode.Relative,
            StaysOpen = false,
            AllowsTransparency = true,
            Child = new Border
            {
                Background = Brushes.White,
                BorderBrush = new SolidColorBrush(Color.FromRgb(201, 198, 192)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(8),
                Child = cal,
            },
        };
        // Centers an assumed 200-pixel-wide popup under the header and clamps it inside the view.
        // E.g. x=300, w=100 gives 300+50-100 = 250; with ActualWidth 400 the cap is 200, so 200 is
        // used.
        popup.HorizontalOffset = Math.Min(Math.Max(0, x + w / 2 - 100), Math.Max(0, View.ActualWidth - 200));
        // 4 pixels below the header, but never lower than 8 pixels above the view's bottom edge.
        popup.VerticalOffset = Math.Min(y + h + 4, Math.Max(0, View.ActualHeight - 8));
        // The document id is held in its own local, which the handler below hands to
        // `DailyDatePicked`.
        string pickedDocId = docId;
        cal.SelectedDatesChanged += (_, _) =>
        {
            // Clearing the selection fires this event with a null date, which is ignored and
            // leaves the popup open.
            if (cal.SelectedDate is not DateTime d)
                return;
            popup.IsOpen = false;
            // The field is cleared along with closing, so the next open doesn't close this popup
            // again.
            _dailyPopup = null;
            try { DailyDatePicked?.Invoke(pickedDocId, d.Date); }
            catch { }
        };
        _dailyPopup = popup;
        popup.IsOpen = true;
    }

    /// <summary>
    /// Replies only when `requestId` is a number. If the core call throws, `cards` is sent as null.
    /// </summary>
    private async Task SendNoteCards(JsonElement root)
    {
        if (!root.TryGetProperty("requestId", out var req) || req.ValueKind != JsonValueKind.Number)
            return;
        int requestId = req.GetInt32();
        string[] ids = Ids(root, "docIds");
        string cards;
        try { cards = await Task.Run(() => _app.NoteCards(ids)); }
        catch { cards = null; }
        Post(JsonSerializer.Serialize(new { type = "noteCardsResult", requestId, cards }));
    }

    /// <summary>
    /// Without a numeric `requestId` or a string `docId` the page gets no reply at all. A core
    /// failure is answered with an empty list.
    /// </summary>
    private async Task SendBacklinks(JsonElement root)
    {
        if (!root.TryGetProperty("requestId", out var req) || req.ValueKind != JsonValueKind.Number)
            return;
        int requestId = req.GetInt32();
        var docId = StringProp(root, "docId");
        if (docId == null)
            return;
        BacklinkRec[] links;
        try { links = await Task.Run(() => _app.GetBacklinks(docId)); }
        catch { links = Array.Empty<BacklinkRec>(); }
        // Each backlink is reduced to the five fields the page reads.
        Post(JsonSerializer.Serialize(new
        {
            type = "backlinksResult",
            requestId,
            backlinks = links.Select(l => new { l.srcId, l.title, l.linkKind, l.createdAt, l.createdBy }),
        }));
    }
}
