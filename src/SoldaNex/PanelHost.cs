/*
 * Relays co-edit traffic between the editor page and a CoEditSession held by this panel.
 * HandleCoeditMessage turns page messages into session calls, and DeliverCoedit passes the
 * session's delivery batches back to the page. Remote applies go through a single fold slot, so
 * only one apply is out at the editor at a time. Later applies queue in _pendingApplies, and a
 * 10-second timer ends live mode if the editor never answers. Role changes and save requests run
 * in order on a callback chain that skips work once its session is no longer the live one. Leaving
 * live flushes the editor, waits for saves if this panel was the writer, clears live state through
 * TakeLiveSession, and then closes the session, either at once or deferred.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    // ---- co-edit session state ----------------------------------------

    private byte[] _schemaFp;
    /// <summary>
    /// The session this panel shows live, or null in classic mode. Async paths compare it by
    /// reference after each await and stop if it changed meanwhile.
    /// </summary>
    private CoEditSession _liveSession;
    /// <summary>
    /// Only ever compared with "writer"; null or any other role counts as non-writer.
    /// </summary>
    private string _liveRole;
    /// <summary>
    /// Comes from a coeditSeed message, a rebind delivery, or the open answer. It stays null after
    /// an answer that asks for a seed, until the page seeds.
    /// </summary>
    private byte[] _liveLineage;
    private string _liveUserJson;
    private string _liveDisabledDocId;
    /// <summary>
    /// Passed to CoEditWire.StampSession together with the live pair, so a stamp-only message for a
    /// session that just ended can still be resolved.
    /// </summary>
    private (ulong, string)? _endedLive;       // session id, doc id of the last session left
    private bool _previewHeldReadOnly;
    private string _liveSeenStamp;
    /// <summary>
    /// The last coeditParticipants message, kept exactly as it was posted to the page.
    /// </summary>
    private string _liveParticipants;
    private bool _foldInFlightValue;
    private bool _foldHeldForImeValue;
    /// <summary>
    /// Set when a fold is requested while the slot is busy. FoldSlotFreed then polls once more
    /// instead of freeing the slot.
    /// </summary>
    private bool _foldAgain;
    /// <summary>
    /// Apply id and sequence of the apply that is out at the editor. A coeditFolded reply must
    /// match both.
    /// </summary>
    private (string, ulong)? _foldInFlightKey;
    private string _foldInFlightApply;
    /// <summary>
    /// Bumped by ResetFoldSlot, so a NeedsFold poll started before a reset throws its result away.
    /// </summary>
    private int _foldSlotGeneration;
    /// <summary>
    /// Bumped on every arm and cancel. An expiring timer acts only if the generation is still the
    /// one it captured.
    /// </summary>
    private int _foldTimerGeneration;
    /// <summary>
    /// The leave that is in progress. BeginLeave hands back its task instead of starting a second
    /// leave.
    /// </summary>
    private (CoEditSession, Task)? _leaving;
    /// <summary>
    /// A writer session that has already been taken off the panel but whose close has not started
    /// yet.
    /// </summary>
    private CoEditSession _closeAfterShowing;

    internal const string EditorOrigin = "https://quanotro-editor";

    private const string AssetScheme = "quanotro-asset";
    private static CoreWebView2Environment _sharedEnv;

    private CoreWebView2Environment _env;

    private readonly QuanotroApp _app;
    private readonly PanelPage _page;
    private readonly string _databaseId;
    private bool _ready;
    private string _docId;
    private string _folderId;
    private string _lastContent;
    private string _propsJson;
    private string _pendingThemeCss;
    private string _pendingShortcuts;
    private double? _readingZoom;              // last absolute zoom factor
    public Action<string, string> TitleChanged;        // section id, title
    public Action<string, int> CoverHeightChanged;     // doc id, height in px
    public Action Focused;

    /// The keyboard path out of reading mode (Esc pressed in the page).
    public Action ExitReadingRequested;
    /// Ctrl+=/-/0 pressed in the page, delta in steps.
    public Action<int> ReadingZoomStep;
    public Action<string> OpenNoteRequested;   // doc id of a child clicked in the tree
    public Action<DocMeta, string> SubnoteCreated; // new child + folder path
    public string DailyFolderId;
    public Action<string, DateTime> DailyDatePicked;
    public Func<string, DateTime?> DailyDateFor;
    public Action<string, string[]> WordTagsChanged;   // doc id (or "" for quick), tags line text
    private bool _initStarted;
    private bool _disposed;
    private bool _repaintNudged;

    private bool _aiReloadPending;

    private int _flushRequest;
    /// <summary>
    /// Incremented for every flushEdits request, so each requestId key in _flushWaiters is new.
    /// </summary>
    private int _flushSeq;

    /// <summary>
    /// Installs once per page, guarded by a window flag. The capture-phase listener reacts only
    /// while the reading flag is true and posts __readingKey with one of four actions. Escape is
    /// left alone while the find-bar flag is set.
    /// </summary>
    private const string ReadingKeyScript = """
(function(){
  if (window.__quanotroReadingInstalled) return;
  window.__quanotroReadingInstalled = true;
  window.__quanotroReading = false;
  window.__quanotroFindBar = false;
  document.addEventListener('keydown', function(e){
    if (!window.__quanotroReading) return;
    var mod = e.ctrlKey || e.metaKey, a = null;
    // Esc belongs to the find bar while it is up — it closes it. Taking
    // it here would leave reading mode instead (bridge v11 findBarOpen,
    // the macOS guard's counterpart). The zoom keys still work.
    if (e.key === 'Escape') { if (window.__quanotroFindBar) return; a = 'exit'; }
    else if (mod && (e.key === '=' || e.key === '+')) a = 'zoomIn';
    else if (mod && (e.key === '-' || e.key === '_')) a = 'zoomOut';
    else if (mod && e.key === '0') a = 'zoomReset';
    if (a) {
      e.preventDefault(); e.stopPropagation();
      window.chrome.webview.postMessage(JSON.stringify({type:'__readingKey', action:a}));
    }
  }, true);
})();
""";

    /// <summary>
    /// Reacts only to Ctrl+Shift+V with no Alt or Meta, and only while the page flag is set. It
    /// suppresses the normal paste and posts __pastePlain instead.
    /// </summary>
    private const string PlainPasteKeyScript = """
(function(){
  if (window.__quanotroPlainPasteInstalled) return;
  window.__quanotroPlainPasteInstalled = true;
  window.__quanotroPlainPaste = false;
  document.addEventListener('keydown', function(e){
    if (!window.__quanotroPlainPaste) return;
    if (!(e.ctrlKey && e.shiftKey && !e.altKey && !e.metaKey)) return;
    if (e.key !== 'v' && e.key !== 'V') return;
    e.preventDefault(); e.stopPropagation();
    window.chrome.webview.postMessage(JSON.stringify({type:'__pastePlain'}));
  }, true);
})();
""";

    public Action<PanelHost, string, string> TranscriptRejected;
    public Action<PanelHost, string, bool> AttachmentTranscribeRequested;
    public Action SpeechSettingsRequested;
    public Func<JsonObject> DroppedAttachment;
    public Action<string> DocOpened;
    public Action<string> ShortcutTargetMissing;
    public Action<string, string> OpenHtmlFileRequested;
    public Action<string> AttachmentPickRequested;
    public Action GlobalSearchRequested;
    public Action<string> AiCommandRequested;
    private Popup _dailyPopup;
    private const int MaxPickerDocs = 50;
    private bool _openDocInFlight;
    private int _openGen;
    private long _saveSeq;
    private bool _draining;
    private string _inFlight;

    public Action<string, Exception> SaveFailed;
    public Action<string> SaveSucceeded;
    /// Does the document currently have a superseded original?
    public Func<string, bool> IsConflicted;
    public Action ConflictsMayHaveChanged;
    public Action<string, string> SelectionReported;

    private int _openRev;
    private const int ShowingsKept = 8;
    private bool _reloadDeferred;
    private DispatcherTimer _diskPoll;
    private bool _polling;
    private string _announced;
    private ShellStrings _strings;
    private bool _sheetChangesHooked;
    private bool _sheetCheckRunning;
    private bool _pendingSheetAccessCheck;
    private int _nextSheetIoRequest;

    // True while an apply is out at the editor (or a fold poll runs).
    private bool FoldInFlight
    {
        get => _foldInFlightValue;
        set
        {
            // Only a real change wakes FoldSlotChange waiters, so assigning the current value
            // again wakes nobody.
            if (_foldInFlightValue == value) return;
            _foldInFlightValue = value;
            FoldSlotChanged();
        }
    }

    // True while the editor holds the in-flight apply for an IME composition.
    private bool FoldHeldForIme
    {
        get => _foldHeldForImeValue;
        set
        {
            if (_foldHeldForImeValue == value) return;
            _foldHeldForImeValue = value;
            FoldSlotChanged();
        }
    }

    /// <summary>
    /// True while anything is still left to close: the live session, a deferred writer close, or
    /// closes already running. CloseAllLiveSessions filters on it.
    /// </summary>
    internal bool HasLiveWork =>
        _liveSession != null || _closeAfterShowing != null || _deferredCloses.Count > 0;

    void PostToUi(Action a)
    {
        // Exceptions from BeginInvoke are caught and ignored, so the action is dropped instead of
        // throwing to the caller.
        try { View.Dispatcher.BeginInvoke(a); } catch { }
    }

    // The session's delivery callback; holds this panel only weakly.
    private Action<CoEditSession, List<CoEditDelivery>> DeliverToThis()
    {
        // The weak reference keeps the session's callback from holding the panel alive. A batch
        // that arrives after the panel is collected is dropped.
        var weak = new WeakReference<PanelHost>(this);
        return (session, batch) =>
        {
            if (weak.TryGetTarget(out var host)) host.DeliverCoedit(batch, session);
        };
    }

    // --- editor → C# -------------------------------------------------

    // The coedit branch of the page bridge; true when handled.
    private bool HandleCoeditMessage(string type, JsonElement root)
    {
        // Every known type returns true even when the message is ignored. Only an unknown type
        // returns false and falls through to other handlers.
        switch (type)
        {
            case "coeditReady":
            {
                var schemaFp = CoEditWire.FromHex32(StringProp(root, "schemaFp"));
                // Without a valid fingerprint no waiter is released, and WaitForSchemaFpAsync
                // falls back on its timeout.
                if (schemaFp == null)
                {
                    CoEditLog.Write("coeditReady without a 32-byte schemaFp");
                    return true;
                }
                _schemaFp = schemaFp;
                // Iterates over a copy, so the list may change while waiters complete. The list is
                // then cleared.
                foreach (var waiter in _schemaFpWaiters.ToList()) waiter.TrySetResult(true);
                _schemaFpWaiters.Clear();
                return true;
            }
            case "coeditSeed":
            {
                // Like the other session cases, this drops messages for any document other than
                // the live one.
                var session = LiveSessionShowing(root);
                if (session == null) return true;
                var update = StringProp(root, "update");
                if (update == null) return true;
                var lineage = CoEditWire.FromHex32(StringProp(root, "lineage"));
                if (lineage == null) return true;
                _liveLineage = lineage;
                // GoneHandler(session) is passed along. It calls LiveGone only if that same
                // session is still live when invoked.
                session.Seeded(update, lineage, GoneHandler(session));
                return true;
            }
            case "coeditUpdate":
            {
                var session = LiveSessionShowing(root);
                if (session != null && CoEditWire.Strings(root, "updates") is { } updates)
                    session.PushUpdates(updates, GoneHandler(session));
                return true;
            }
            case "coeditAwareness":
            {
                var session = LiveSessionShowing(root);
                if (session != null && CoEditWire.Strings(root, "updates") is { } updates)
                    session.PushAwareness(updates, GoneHandler(session));
                return true;
            }
            case "coeditSync":
            {
                var session = LiveSessionShowing(root);
                if (session != null && StringProp(root, "sv") is { } sv)
                    session.Sync(sv, GoneHandler(session));
                return true;
            }
            case "coeditFolded":
            {
                var session = LiveSessionShowing(root);
                if (session == null) return true;
                var key = CoEditWire.IncomingKey(root);
                var snapshot = key.HasValue ? StringProp(root, "snapshot") : null;
                // A fold reply without a key or a snapshot cannot be matched, so live mode is
                // abandoned for classic instead.
                if (!key.HasValue || snapshot == null)
                {
                    CoEditLog.Write("coeditFolded for " + session.DocId + " without a usable incomingKey; leaving live");
                    LeaveLiveToClassic();
                    return true;
                }
                var (applyId, seq) = key.Value;
                // The reply is accepted only if it matches the in-flight apply by both id and
                // sequence. A reply for seq 4 while seq 5 is out is logged and ignored.
                if (!FoldInFlight
                    || !(_foldInFlightKey is { } inFlight)
                    || inFlight.Item1 != applyId
                    || inFlight.Item2 != seq)
                {
                    CoEditLog.Write("coeditFolded for " + session.DocId + " not in flight; ignored");
                    return true;
                }
                session.Folded(applyId, seq, snapshot);
                // Freeing the slot sends the next queued apply, or polls again if a fold was
                // requested meanwhile.
                FoldSlotFreed(session);
                return true;
            }
            case "coeditApplyState":
                if (LiveSessionShowing(root) == null || !FoldInFlight) return true;
                // "held" stops the timer while the editor holds the apply for an IME composition,
                // so a long composition does not end live. "applying" arms a fresh 10-second
                // timer. Any other state is ignored.
                switch (StringProp(root, "state"))
                {
                    case "held":
                        CancelFoldTimer();
                        FoldHeldForIme = true;
                        break;
                    case "applying":
                        FoldHeldForIme = false;
                        ArmFoldTimer();
                        break;
                }
                return true;
            case "coeditInvalid":
            {
                var session = LiveSessionShowing(root);
                if (session == null) return true;
                CoEditLog.Write($"coeditInvalid for {session.DocId} ({StringProp(root, "reason") ?? "?"}); leaving live");
                LeaveLiveToClassic();
                return true;
            }
            case "coeditStampOnly":
            {
                // Not filtered by LiveSessionShowing; the doc id alone is enough, and the stamp
                // may resolve to the session that just ended.
                var docId = StringProp(root, "docId");
                if (docId == null) return true;
                var stamp = LiveStampFor(docId, root);
                if (stamp is null) return true;
                EnqueueStampOnly(docId, stamp);
                return true;
            }
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns null when no session matches the doc or the message carries no readable stamp.
    /// Otherwise it pairs the session id with the two stamp parts.
    /// </summary>
    private LiveStamp LiveStampFor(string docId, JsonElement message)
    {
        (ulong, string)? live = _liveSession is { } session
            ? (session.SessionId, session.DocId)
            : null;
        if (!(CoEditWire.StampSession(docId, live, _endedLive) is { } sessionId)) return null;
        if (!(CoEditWire.Stamp(message) is { } stamp)) return null;
        return new LiveStamp(sessionId, stamp.Item1, stamp.Item2);
    }

    /// <summary>
    /// A document that is not live is never a live non-writer. A null role counts as non-writer.
    /// </summary>
    private bool IsLiveNonWriter(string docId) =>
        _liveSession?.DocId == docId && _liveRole != "writer";

    private bool IsLive(string docId) => _liveSession?.DocId == docId;

    private void RenameLive(string docId, string title)
    {
        var app = _app;
        // The rename is queued on CoreWrites with _app captured first. A failure is only logged
        // and does not end live mode.
        CoreWrites.RunAsync(() =>
        {
            try
            {
                app.RenameDocument(docId, title);
            }
            catch (Exception e)
            {
                CoEditLog.Write("rename of live " + docId + " failed: " + CoEditLog.Kind(e));
            }
        });
    }

    // The live session, if the message is about the document it shows.
    private CoEditSession LiveSessionShowing(JsonElement message)
    {
        var session = _liveSession;
        if (session == null || StringProp(message, "docId") != session.DocId) return null;
        return session;
    }

    private Action GoneHandler(CoEditSession session) => () =>
    {
        if (ReferenceEquals(session, _liveSession)) LiveGone();
    };

    // Asks the editor to hand over its pending edits; waits for the
    // answer at most FlushReplyTimeout.
    private async Task FlushEditorAsync()
    {
        // Does nothing when disposed, not ready, or not on the editor page. Otherwise it returns
        // on the answer or on timeout and never fails for lack of an answer.
        if (_disposed || !_ready || !IsEditorPage) return;
        var id = ++_flushSeq;
        var completion = new TaskCompletionSource<bool>();
        // The waiter is registered before the post, so an answer that arrives quickly is not lost.
        _flushWaiters[id] = completion;
        Post($"{{\"type\":\"flushEdits\",\"requestId\":{id}}}");
        await Task.WhenAny(completion.Task, Task.Delay(FlushReplyTimeout));
        // Remove succeeds here only if FlushAnswered did not take the waiter first, which is how a
        // timeout is told apart from an answer.
        if (_flushWaiters.Remove(id))
            CoEditLog.Write("flushEdits: no answer from the editor in time");
    }

    private void FlushAnswered(int requestId)
    {
        // Unknown or late request ids are ignored.
        if (_flushWaiters.Remove(requestId, out var completion)) completion.TrySetResult(true);
    }

    private async Task<byte[]> WaitForSchemaFpAsync()
    {
        // Uses the cached fingerprint if there is one. Otherwise it waits up to SchemaFpWait for
        // coeditReady and may still return null.
        if (_schemaFp is { } known) return known;
        var waiter = new TaskCompletionSource<bool>();
        _schemaFpWaiters.Add(waiter);
        await Task.WhenAny(waiter.Task, Task.Delay(SchemaFpWait));
        _schemaFpWaiters.Remove(waiter);
        return _schemaFp;
    }

    private void AdoptLive(CoEditSession session, CoEditOpenFfi answer, string seenStamp)
    {
        _liveSession = session;
        // Clearing _endedLive makes later stamps resolve to the new session instead.
        _endedLive = null;
        _liveRole = answer.role;
        _liveUserJson = answer.userJson;
        // A seeding answer leaves the lineage null until the page's coeditSeed supplies one.
        _liveLineage = answer.seed ? null : answer.lineage;
        _liveSeenStamp = seenStamp;
    }

    private void ReleasePreviewHold()
    {
        // Acts only once per hold. Editing is re-enabled only if the page is ready.
        if (!_previewHeldReadOnly) return;
        _previewHeldReadOnly = false;
        if (_ready) PostEditable();
    }

    private void DeliverCoedit(List<CoEditDelivery> batch, CoEditSession session)
    {
        // Checked on entry and again before each item, because a delivery such as ClosedClassic
        // can drop the session mid-batch. The rest of the batch is then discarded.
        if (!ReferenceEquals(session, _liveSession) || _disposed) return;
        foreach (var delivery in batch)
        {
            if (!ReferenceEquals(session, _liveSession)) return;
            switch (delivery)
            {
                case CoEditDelivery.Message message:
                    // Ordinal prefix match; the participants message is remembered and also
                    // forwarded.
                    if (message.Json.StartsWith("{\"type\":\"coeditParticipants\"", StringComparison.Ordinal))
                        _liveParticipants = message.Json;
                    Post(message.Json);
                    break;
                case CoEditDelivery.Apply apply:
                    // While the slot is busy, applies queue in arrival order. FoldSlotFreed sends
                    // them first in, first out.
                    if (FoldInFlight)
                    {
                        _pendingApplies.Add(apply.Json);
                        break;
                    }
                    SendApply(apply.Json);
                    break;
                case CoEditDelivery.Rebind rebind:
                    // A rebind invalidates any apply that is out or queued. The slot is reset
                    // before the new lineage is taken, and a writer asks for a fold straight away.
                    ResetFoldSlot();
                    _liveLineage = rebind.Lineage;
                    Post(rebind.Json);
                    if (_liveRole == "writer") RequestFold();
                    break;
                case CoEditDelivery.Role role:
                    // Role changes and save requests go through the ordered chain so they never
                    // interleave with each other.
                    EnqueueLiveCallback(session, () => ApplyRoleAsync(role.Value, session));
                    break;
                case CoEditDelivery.SaveNow:
                    EnqueueLiveCallback(session, SaveLiveNowAsync);
                    break;
                case CoEditDelivery.ClosedClassic closed:
                    CoEditLog.Write($"session for {session.DocId} closed classic ({closed.Reason})");
                    LiveGone();
                    break;
            }
        }
    }

    // Live callbacks run one after another, and only while their
    // session is still the live one.
    private void EnqueueLiveCallback(CoEditSession session, Func<Task> work)
    {
        var previous = _liveCallbacks;
        // Each new callback awaits the task before it. A failure is caught and logged, so one
        // failure does not break the chain.
        _liveCallbacks = RunAfterPrevious();

        async Task RunAfterPrevious()
        {
            if (previous != null) await previous;
            // Checked only after the previous callback finishes, so work queued for a session that
            // has since ended is skipped.
            if (!ReferenceEquals(session, _liveSession)) return;
            try
            {
                await work();
            }
            catch (Exception e)
            {
                CoEditLog.Write("live callback for " + session.DocId + " failed: " + CoEditLog.Kind(e));
            }
        }
    }

    private async Task ApplyRoleAsync(string role, CoEditSession session)
    {
        // A writer stepping down first flushes its pending edits. If the session changed during
        // that flush, the new role is not applied.
        if (role != "writer" && _liveRole == "writer")
        {
            await FlushEditorAsync();
            if (!ReferenceEquals(session, _liveSession)) return;
        }
        _liveRole = role;
        Post(JsonSerializer.Serialize(new { type = "coeditRole", docId = session.DocId, role }));
        // A new writer polls for a fold at once.
        if (role == "writer") RequestFold();
    }

    private async Task SaveLiveNowAsync()
    {
        var session = _liveSession;
        if (session == null) return;
        // Waits until no apply is out at the editor. The loop re-checks after each wake, because
        // the slot may simply have moved on to the next queued apply.
        while (FoldInFlight)
        {
            if (FoldHeldForIme)
            {
                // Flushing may end the composition. The wait happens only if the apply is still
                // held afterwards.
                await FlushEditorAsync();
                if (!ReferenceEquals(session, _liveSession)) return;
                if (FoldInFlight && FoldHeldForIme) await FoldSlotChange();
            }
            else
            {
                await FoldSlotChange();
            }
            if (!ReferenceEquals(session, _liveSession)) return;
        }
        await FlushEditorAsync();
        if (!ReferenceEquals(session, _liveSession)) return;
        // Waits up to 10 seconds for saves on a pool thread, so the UI thread is not blocked.
        await Task.Run(() => WaitForSaves(TimeSpan.FromSeconds(10)));
    }

    private async void RefreshLiveChrome(string docId)
    {
        bool canEdit;
        try
        {
            // The access lookup runs on the pool. Any failure ends the refresh silently.
            canEdit = await Task.Run(() => _app.DocAccess(docId).canEdit);
        }
        catch
        {
            return;
        }
        // The result is applied only if the panel still shows this document live and is not
        // disposed.
        if (_disposed || _docId != docId || !IsLive(docId)) return;
        ApplyPermission(canEdit);
    }

    private void RunStampOnly(SaveJob job)
    {
        var stamp = job.Stamp;
        if (stamp is null) return;
        // Waits up to 5 seconds on the co-edit call barrier before stamping.
        CoEditQueue.Calls.BarrierWait(TimeSpan.FromSeconds(5));
        try
        {
            _app.CoeditStampOnly(stamp.SessionId, stamp.Lineage, stamp.Snapshot);
        }
        catch (QuanotroException.NotFound)
        {
            CoEditLog.Write("stamp-only of " + job.Id + ": session gone");
        }
        catch (QuanotroException.Other e) when (e.msg == "coedit.lineage_mismatch")
        {
            CoEditLog.Write("stamp-only of " + job.Id + ": lineage mismatch, a rebind follows");
        }
        catch (Exception e)
        {
            CoEditLog.Write("stamp-only of " + job.Id + " failed: " + CoEditLog.Kind(e));
        }
    }

    // ---- fold slot: one apply at the editor at a time ----------------

    private void RequestFold()
    {
        var session = _liveSession;
        if (session == null) return;
        // Requests made while busy collapse into one extra poll after the slot frees.
        if (FoldInFlight)
        {
            _foldAgain = true;
            return;
        }
        FoldInFlight = true;
        _ = PollFoldAsync(session);
    }

    private async Task PollFoldAsync(CoEditSession session)
    {
        // The generation is captured before awaiting. The result is dropped if the session changed
        // or the slot was reset meanwhile.
        var generation = _foldSlotGeneration;
        string apply = null;
        Exception error = null;
        try
        {
            apply = await session.NeedsFold();
        }
        catch (Exception e)
        {
            error = e;
        }
        if (!ReferenceEquals(session, _liveSession) || generation != _foldSlotGeneration) return;
        // NotFound means the session is gone. Any other error leaves apply null and simply frees
        // the slot.
        if (error is QuanotroException.NotFound)
        {
            LiveGone();
            return;
        }
        if (apply != null) SendApply(apply);
        else FoldSlotFreed(session);
    }

    private void SendApply(string apply)
    {
        FoldInFlight = true;
        // The key is read from the apply text itself, for matching against the later coeditFolded
        // reply.
        _foldInFlightKey = CoEditWire.IncomingKey(apply);
        _foldInFlightApply = apply;
        FoldHeldForIme = false;
        Post(apply);
        ArmFoldTimer();
    }

    private void FoldSlotFreed(CoEditSession session)
    {
        CancelFoldTimer();
        _foldInFlightKey = null;
        _foldInFlightApply = null;
        FoldHeldForIme = false;
        // Queued applies go before a repoll, and the slot frees only when both are exhausted. With
        // two queued and _foldAgain set: first apply sent, on its fold the second, then a poll,
        // then free.
        if (_pendingApplies.Count > 0)
        {
            var next = _pendingApplies[0];
            _pendingApplies.RemoveAt(0);
            SendApply(next);
            return;
        }
        if (_foldAgain)
        {
            _foldAgain = false;
            _ = PollFoldAsync(session);
            return;
        }
        FoldInFlight = false;
    }

    // An apply the editor neither folds nor holds in time ends the
    // live session for this panel.
    private void ArmFoldTimer()
    {
        // A new arm makes older timers stale. The captured session keeps an expiry from an earlier
        // session from acting.
        var generation = ++_foldTimerGeneration;
        var session = _liveSession;
        _ = ExpireAsync();

        async Task ExpireAsync()
        {
            await Task.Delay(TimeSpan.FromSeconds(10));
            if (generation != _foldTimerGeneration || !ReferenceEquals(session, _liveSession)) return;
            CoEditLog.Write("apply for " + session?.DocId + " unanswered; leaving live");
            LeaveLiveToClassic();
        }
    }

    private void CancelFoldTimer()
    {
        // Cancelling only bumps the generation. The pending delay still finishes, finds the
        // mismatch, and does nothing.
        _foldTimerGeneration++;
    }

    private void ResetFoldSlot()
    {
        // The slot generation is bumped first so an in-flight poll is ignored. Clearing both flags
        // wakes any FoldSlotChange waiters.
        _foldSlotGeneration++;
        CancelFoldTimer();
        FoldInFlight = false;
        _foldInFlightKey = null;
        _foldInFlightApply = null;
        _foldAgain = false;
        _pendingApplies.Clear();
        FoldHeldForIme = false;
    }

    private void FoldSlotChanged()
    {
        // The list is copied and cleared before completing, so a continuation that adds a new
        // waiter is not wiped out.
        var waiters = _foldSlotWaiters.ToList();
        _foldSlotWaiters.Clear();
        foreach (var waiter in waiters) waiter.TrySetResult(true);
    }

    private Task FoldSlotChange()
    {
        var waiter = new TaskCompletionSource<bool>();
        _foldSlotWaiters.Add(waiter);
        return waiter.Task;
    }

    // ---- leaving live --------------------------------------------------

    private void LiveGone()
    {
        // Live state is taken before reopening. A second call finds nothing and does nothing.
        var session = TakeLiveSession();
        if (session == null) return;
        CoEditLog.Write("session for " + session.DocId + " is gone; reopening classic");
        ReopenClassic(session.DocId);
    }

    private void LeaveLiveToClassic()
    {
        var session = _liveSession;
        if (session == null) return;
        _liveDisabledDocId = session.DocId;
        // When the live document is the one shown, it is reopened through SendOpenDoc, and
        // _liveSession is not cleared here. Otherwise a full leave runs.
        if (session.DocId == _docId)
        {
            SendOpenDoc(false, null, false);
            return;
        }
        _ = LeaveLiveAsync();
    }

    private void ReopenClassic(string docId)
    {
        _liveDisabledDocId = docId;
        if (docId == _docId) SendOpenDoc(false, null, true);
    }

    private CoEditSession TakeLiveSession()
    {
        // The only place that clears every piece of live state. It records _endedLive and resets
        // the slot, so stale replies and timers find nothing to act on.
        var session = _liveSession;
        if (session == null) return null;
        _liveSession = null;
        _endedLive = (session.SessionId, session.DocId);
        _liveRole = null;
        _liveLineage = null;
        _liveUserJson = null;
        _liveSeenStamp = null;
        _liveParticipants = null;
        ResetFoldSlot();
        return session;
    }

    internal async Task LeaveLiveAsync()
    {
        // The order is: await a leave already running, close a pending deferred writer session,
        // run this panel's own leave, then await every deferred close still listed.
        if (_leaving is { } leaving) await leaving.Item2;
        var pending = _closeAfterShowing;
        if (pending != null)
        {
            _closeAfterShowing = null;
            await pending.CloseAsync();
        }
        var leave = BeginLeave(false);
        if (leave != null) await leave;
        foreach (var deferred in _deferredCloses.ToList()) await deferred.Item2;
    }

    private Task BeginLeave(bool deferringWriterClose)
    {
        // Reuses a leave already running. Returns null when nothing is live. _leaving is cleared
        // in finally, even when the leave fails.
        if (_leaving is { } leaving) return leaving.Item2;
        var session = _liveSession;
        if (session == null) return null;
        var task = LeaveAndClearAsync();
        _leaving = (session, task);
        return task;

        async Task LeaveAndClearAsync()
        {
            try
            {
                await RunLeaveAsync(session, deferringWriterClose);
            }
            finally
            {
                _leaving = null;
            }
        }
    }

    private async Task RunLeaveAsync(CoEditSession session, bool deferringWriterClose)
    {
        CoEditLog.Write($"leave {session.DocId} ({_liveRole}): flushEdits");
        // Flush, then the call barrier, so pending edits are handed to the session before the role
        // decides what happens next.
        await FlushEditorAsync();
        await CoEditQueue.Calls.Barrier();
        if (!ReferenceEquals(session, _liveSession)) return;
        // A writer waits for saves before giving up the session. A non-writer closes first and
        // clears live state afterwards, only if the session is still current.
        if (_liveRole == "writer")
        {
            CoEditLog.Write("leave " + session.DocId + ": save");
            await Task.Run(() => WaitForSaves(TimeSpan.FromSeconds(10)));
            if (!ReferenceEquals(session, _liveSession)) return;
            TakeLiveSession();
            if (deferringWriterClose)
            {
                // Starting the earlier deferred close first means _closeAfterShowing holds only
                // this one session.
                StartDeferredClose();
                _closeAfterShowing = session;
            }
            else
            {
                await session.CloseAsync();
            }
        }
        else
        {
            await session.CloseAsync();
            if (ReferenceEquals(session, _liveSession)) TakeLiveSession();
        }
    }

    private void StartDeferredClose()
    {
        var session = _closeAfterShowing;
        if (session == null) return;
        _closeAfterShowing = null;
        var closing = CloseAndForgetAsync();
        _deferredCloses.Add((session, closing));

        async Task CloseAndForgetAsync()
        {
            try
            {
                await session.CloseAsync();
            }
            finally
            {
                // Each deferred close removes its own entry when it finishes, whether it succeeded
                // or failed.
                _deferredCloses.RemoveAll(d => ReferenceEquals(d.Item1, session));
            }
        }
    }

    private static void CloseDetached(CoEditSession session)
    {
        // Fire and forget on the pool; the close is never awaited.
        Task.Run(session.CloseAsync);
    }

    private void CloseLiveOnDispose()
    {
        foreach (var session in new[] { _liveSession, _closeAfterShowing })
        {
            // Sessions with id 0 are skipped. CloseInCore runs on the pool without waiting, and
            // both fields are cleared at once.
            if (session != null && session.SessionId != 0)
                Task.Run(session.CloseInCore);
        }
        _liveSession = null;
        _closeAfterShowing = null;
    }

    internal static Task CloseAllLiveSessions(IEnumerable<PanelHost> hosts) =>
        Task.WhenAll(hosts.Where(h => h.HasLiveWork).Select(h => h.LeaveLiveAsync()).ToList());
}
