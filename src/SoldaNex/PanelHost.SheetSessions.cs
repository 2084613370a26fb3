/*
 * Checks quiet spreadsheet sessions on a background task against each document's disk stamp and,
 * on request, its edit rights, then invalidates stale sessions and posts a notice to the page for
 * each one. Requests to the page carry an increasing request id, and the reply is matched through
 * the _sheetIoWaiters map under a timeout. A spreadsheet replace first flushes the editor, then
 * waits for saves, and checks again that the document is still shown before it asks the page. The
 * flush posts a request and polls AwaitingFlush and _flushRequest, which the reply handling
 * clears.
 */
#pragma warning disable CS8625, CS8600, CS8603, CS8618, CS8601, CS8604, CS8602, CS0168, CS8632, CS0162, CS8629, CS0219
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;
using System.Windows.Input;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    private static readonly TimeSpan SchemaFpWait = TimeSpan.FromSeconds(2);
    private static readonly TimeSpan LivePreviewDelay = TimeSpan.FromMilliseconds(150);
    private static readonly TimeSpan FoldReplyTimeout = TimeSpan.FromSeconds(10);
    private static readonly TimeSpan FlushReplyTimeout = TimeSpan.FromSeconds(5);
    /// <summary>
    /// Single-slot semaphore, so at most one caller holds it at a time.
    /// </summary>
    private static readonly SemaphoreSlim _envLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// SpeechSupported runs once, on first use; if it throws, speech counts as unsupported.
    /// </summary>
    private static readonly Lazy<bool> SpeechHere = new Lazy<bool>(() =>
    {
        try { return QuanotroFfiMethods.SpeechSupported(); }
        catch { return false; }
    });
    private static readonly TimeSpan RemoteReloadGuard = TimeSpan.FromMilliseconds(1500);
    private static readonly TimeSpan DiskPollInterval = TimeSpan.FromSeconds(3);
    /// <summary>
    /// Four retry waits, doubling from 500 ms to 4000 ms.
    /// </summary>
    private static readonly int[] DatabaseGetRetryDelaysMs = { 500, 1000, 2000, 4000 };

    /// <summary>
    /// Re-checks the quiet spreadsheet sessions against the document's disk
    /// stamp (and, when <paramref name="access"/> is set, its edit rights) and
    /// tells the page about every session that went stale.
    /// </summary>
    public async void CheckSheetSessions(bool access)
    {
        // A check asked for while another is running is remembered, so it runs when the current
        // check finishes.
        if (access && _sheetCheckRunning) _pendingSheetAccessCheck = true;
        if (_disposed || !_ready || _sheetCheckRunning) return;
        // The queued request is cleared only by a call that will itself check edit rights.
        if (access) _pendingSheetAccessCheck = false;
        var quiet = _sheetSessions.Quiet();
        // Returns before the running flag is set, so an empty set never blocks later checks.
        if (quiet.Count == 0) return;
        _sheetCheckRunning = true;
        // Captured so the background task uses the same app instance throughout.
        var app = _app;
        List<(string Key, string DocId, string Stamp)> stale;
        try
        {
            stale = await Task.Run(() =>
            {
                // Caches per DocId, so each document is queried once however many sessions share
                // it.
                var stamps = new Dictionary<string, string>();
                var rights = new Dictionary<string, bool>();
                var found = new List<(string Key, string DocId, string Stamp)>();
                foreach (var (key, session) in quiet)
                {
                    if (!stamps.ContainsKey(session.DocId))
                    {
                        // A failed stamp read stores null, which differs from any non-null session
                        // stamp and so marks the session stale.
                        try { stamps[session.DocId] = app.DocDiskStamp(session.DocId); }
                        catch { stamps[session.DocId] = null; }
                    }
                    var changed = stamps[session.DocId] != session.Stamp;
                    // Edit rights are checked only when the stamp is unchanged and an access check
                    // was asked for.
                    if (!changed & access)
                    {
                        if (!rights.ContainsKey(session.DocId))
                        {
                            // If the rights query fails, the session's own CanEdit is used, so a
                            // failure never marks the session stale.
                            try { rights[session.DocId] = app.DocAccess(session.DocId).canEdit; }
                            catch { rights[session.DocId] = session.CanEdit; }
                        }
                        changed = rights[session.DocId] != session.CanEdit;
                    }
                    // Keeps the stamp the session had at check time, so Invalidate can tell which
                    // state was judged.
                    if (changed) found.Add((key, session.DocId, session.Stamp));
                }
                return found;
            });
        }
        catch
        {
            // Any failure in the background work is treated as finding no stale sessions.
            stale = new List<(string Key, string DocId, string Stamp)>();
        }
        finally
        {
            // Cleared in finally, so a failed check cannot block later ones.
            _sheetCheckRunning = false;
        }
        // The host may have been disposed or unloaded during the await.
        if (_disposed || !_ready) return;
        foreach (var (key, docId, stamp) in stale)
        {
            // The page is told only when Invalidate reports that it actually invalidated the
            // session.
            if (_sheetSessions.Invalidate(key, stamp))
                Post(JsonSerializer.Serialize(new { type = "spreadsheetInvalidated", docId, sessionId = key }));
        }
        // Reruns a queued access check; that call clears the pending flag itself.
        if (_pendingSheetAccessCheck) CheckSheetSessions(true);
    }

    /// <summary>
    /// True only while the editor page is up and showing this exact document.
    /// </summary>
    internal bool ShowsSpreadsheet(string docId) =>
        !_disposed && _ready && IsEditorPage && _docId == docId;

    /// <summary>
    /// Editing needs both the editor flag and the permission flag.
    /// </summary>
    internal bool IsEditable => _editable && _permissionEditable;

    /// <summary>
    /// Posts a request to the page and waits for its matching reply;
    /// null when no reply arrives within <paramref name="timeout"/>.
    /// </summary>
    private async Task<JsonElement?> SheetIoRequest(JsonObject message, string kind, string docId, TimeSpan timeout)
    {
        // Each request gets a new id, so a reply is matched to its own waiter.
        var requestId = ++_nextSheetIoRequest;
        message["requestId"] = requestId;
        var done = new TaskCompletionSource<JsonElement?>();
        _sheetIoWaiters[requestId] = new SheetIoWaiter(kind, docId, done);
        Post(message.ToJsonString());
        // Races the reply against the timeout; the delay task is not cancelled.
        var first = await Task.WhenAny(done.Task, Task.Delay(timeout));
        // The waiter is removed in both cases, so a late reply finds no waiter.
        _sheetIoWaiters.Remove(requestId);
        return first == done.Task ? done.Task.Result : null;
    }

    internal async Task<(bool, string)> ApplySpreadsheetReplace(string spaceId, string docId, string contentJson)
    {
        // The document is checked before the flush and again after the flush and save wait, since
        // either await can let it change.
        if (!ShowsSpreadsheet(docId)) return (false, "target_changed");
        await FlushEditsAsync();
        if (FlushSaveFailed) return (false, "unsaved_edits");
        if (!WaitForSaves(TimeSpan.FromSeconds(5))) return (false, "unsaved_edits");
        if (!ShowsSpreadsheet(docId)) return (false, "target_changed");
        var timeout = TimeSpan.FromSeconds(15);
        // The page gets a deadline five seconds short of ours so its answer still arrives.
        var deadline = DateTimeOffset.UtcNow.Add(timeout - TimeSpan.FromSeconds(5)).ToUnixTimeMilliseconds();
        var reply = await SheetIoRequest(new JsonObject
        {
            ["type"] = "applySpreadsheetReplace",
            ["spaceId"] = spaceId,
            ["docId"] = docId,
            ["contentJson"] = contentJson,
            ["deadline"] = deadline,
        }, "spreadsheetReplaceApplied", docId, timeout);
        // No matching reply within 15 seconds counts as a timeout.
        if (reply is not { } answer) return (false, "timed_out");
        // Success needs an ok property that is the literal true.
        if (answer.TryGetProperty("ok", out var ok) && ok.ValueKind == JsonValueKind.True) return (true, null);
        // Falls back to "unreadable" when the reply has no error string.
        return (false, Str(answer, "error") ?? "unreadable");
    }

    internal async Task<string> ActiveSpreadsheetSheet(string docId)
    {
        // Returns null when the document isn't shown or no reply arrives within one second.
        if (!ShowsSpreadsheet(docId)) return null;
        var reply = await SheetIoRequest(new JsonObject
        {
            ["type"] = "spreadsheetActiveSheet",
            ["docId"] = docId,
        }, "spreadsheetActiveSheetResult", docId, TimeSpan.FromSeconds(1));
        if (reply is not { } answer) return null;
        return Str(answer, "sheetId");
    }

    /// <summary>
    /// Flush the visible editor's pending changes through the editable save
    /// chain. Resolves when acknowledged or after a five-second bound so a
    /// stalled save can never wedge the caller.
    /// </summary>
    internal async System.Threading.Tasks.Task FlushEditsAsync()
    {
        // A flush already in progress makes this call return at once without waiting for it.
        if (_disposed || !_ready || !IsEditorPage || _docId is null || AwaitingFlush) return;
        AwaitingFlush = true;
        FlushSaveFailed = false;
        // For example, with _flushSeq at 4, both _flushSeq and _flushRequest become 5, and that
        // request id is sent.
        _flushRequest = _flushSeq = _flushSeq + 1;
        var mine = _flushRequest;
        Post($"{{\"type\":\"flushEdits\",\"requestId\":{mine}}}");
        var deadline = DateTime.UtcNow.Add(FlushReplyTimeout);
        // Polls every 20 ms until the acknowledgement clears AwaitingFlush, a newer request
        // replaces _flushRequest, the host is disposed, or five seconds pass.
        while (AwaitingFlush && _flushRequest == mine
               && !_disposed
               && DateTime.UtcNow < deadline) await System.Threading.Tasks.Task.Delay(20);
        if (_flushRequest != mine) return; // host was navigated/disposed
        // Reached after either an acknowledgement or the timeout.
        AwaitingFlush = false;
        // An ack still pending after the bound is a stalled save; unblock the waiter.
        _flushRequest = 0;
    }

    /// <summary>
    /// Null or empty text gives null instead of a parse exception.
    /// </summary>
    internal static JsonNode ParseNode(string text) =>
        string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text);

    internal sealed record LiveStamp(ulong SessionId, byte[] Lineage, byte[] Snapshot);

    private enum AssetAnswerKind { Status }

    /// <summary>
    /// One asset answer: its status, and for a body its type, file name and bytes, where the bytes
    /// start in the file and the file's size.
    /// </summary>
    private sealed record AssetAnswer(AssetAnswerKind Kind, long Status, string Mime, string Name, byte[] Bytes, long From = 0, long Total = 0);

    /// <summary>
    /// An attachment can be replaced in place under the same id, so the page asks again each time.
    /// </summary>
    private const string AssetCacheControl = "Cache-Control: no-cache";

    private sealed record Showing(string Id, string Content, EditBaseFfi Base, bool CanEdit, bool Subnotes, bool Template, bool Undoable);

    private sealed partial record SaveJob(string Id, string FolderId, string Title, string Content, long Seq, int Rev,
        bool ResolvePlace = false, LiveStamp Stamp = null, bool StampOnly = false);
}
