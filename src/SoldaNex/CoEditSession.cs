/*
 * Bridges one coedit session between the native core and the editor view. Core callbacks on core
 * threads only wrap their arguments and add them to an outbox. The outbox hands whole batches to
 * `_post`, which runs `Arrived` on the UI thread; there a batch is either held until `Adopt` or
 * passed to `_deliver`. Writes from the view go the other way as jobs on `CoEditQueue.Calls`, each
 * stamped with `SessionId` at run time. `CloseAsync` and `CloseInCore` share one claim flag and
 * one completion, so the core close happens once whichever path gets there first.
 */
using System.Threading.Tasks;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// One coedit session on a document: the Rust core's listener for it, and its outbox.
///
/// The core calls into this object from its own threads. Every callback therefore only stages onto
/// the outbox; the UI thread drains it as one batch (`CoEditOutbox`). Nothing here blocks and
/// nothing here touches the webview.
internal sealed class CoEditSession : uniffi.quanotro_ffi.CoEditListener
{
    /// <summary>
    /// Filled from core threads; its flush callback is the only way batches reach `Arrived`.
    /// </summary>
    private readonly CoEditOutbox _outbox;
    /// <summary>
    /// Marshals work onto the UI thread; used for arriving batches and for the one gone report.
    /// </summary>
    private readonly Action<Action> _post;
    /// <summary>
    /// Receives each batch on the UI thread once the session is no longer holding.
    /// </summary>
    private readonly Action<CoEditSession, List<CoEditDelivery>> _deliver;
    /// 1 once the core has reported this session gone (`notFound`); only the first report posts the drop.
    private int _goneReported;
    /// While the document is being opened, batches queue here instead of being delivered: the view
    /// has to exist before the first `update` may bind to its shared type, and the core is free to
    /// be quicker than the webview creation. Adoption hands the queue back in order and switches to
    /// direct delivery, so not one batch can slip past the barrier. Steady-state sessions have no
    /// held list at all (`null`).
    private List<List<CoEditDelivery>>? _held;

    internal QuanotroApp App { get; }
    internal string DocId { get; }
    /// The live session id. Written once, from the open worker, before the session is handed over,
    /// so every reader — queue jobs, the worker-thread close — sees it.
    internal ulong SessionId { get; private set; }

    /// The close runs once, no matter how the holders race. A second caller does not return
    /// instead — it waits on the completion, so "the document is closed" means the same to
    /// every caller.
    private readonly object _closeGate = new();
    /// <summary>
    /// Continuations run asynchronously so callers waiting on the close do not resume inline inside
    /// `TrySetResult` on the closing thread.
    /// </summary>
    private readonly TaskCompletionSource _closeDone =
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    internal CoEditSession(
        QuanotroApp app, string docId, bool holdUntilAdopted, Action<Action> post,
        Action<CoEditSession, List<CoEditDelivery>> deliver, TimeSpan? window = null)
    {
        App = app;
        DocId = docId;
        _post = post;
        _deliver = deliver;
        // An empty list means holding; `Adopt` later turns it into `null`, which switches
        // `Arrived` to direct delivery.
        _held = holdUntilAdopted ? [] : null;
        // Each batch the outbox releases is posted, so `Arrived` and the held list are only
        // touched on the UI thread.
        _outbox = new CoEditOutbox(docId, batch => post(() => Arrived(batch)), window);
    }

    /// Open the document's session, off the UI thread. Null when the core cannot open it; the
    /// caller counts the failure, like a core that never loaded.
    internal static async Task<(CoEditSession, CoEditOpenFfi)?> OpenAsync(
        QuanotroApp app, string docId, byte[] schemaFp,
        Action<Action> post, Action<CoEditSession, List<CoEditDelivery>> deliver)
    {
        // Held from the start because the core may call the listener during `CoeditOpen`, before
        // there is a view to deliver to.
        var session = new CoEditSession(app, docId, holdUntilAdopted: true, post, deliver);
        CoEditOpenFfi? open;
        // The session is passed as the listener, so callbacks can land before this call returns;
        // they only stage and do not need `SessionId` yet.
        try { open = await Task.Run(() => app.CoeditOpen(docId, schemaFp, session)); }
        catch (Exception ex)
        {
            CoEditLog.Write($"open of {docId} failed: {CoEditLog.Kind(ex)}");
            return null;
        }
        if (open is null) return null;   // the core declined — the caller counts it, like a core that never loaded
        // Set only on success; a failed open leaves it at 0, which the close paths treat as
        // nothing to close.
        session.SessionId = open.sessionId;
        return (session, open);
    }

    /// Hand over whatever arrived while the document was opening, and stop holding.
    internal List<CoEditDelivery> Adopt()
    {
        // Batches are flattened in arrival order into one list; a session that was never holding
        // returns an empty list.
        var backlog = new List<CoEditDelivery>();
        if (_held is not null)
            foreach (var batch in _held) backlog.AddRange(batch);
        _held = null;
        return backlog;
    }

    /// Posted to the UI thread by the outbox. Held sessions keep the batch, in order, until
    /// adoption; everything else is delivered directly.
    private void Arrived(List<CoEditDelivery> batch)
    {
        // Read once into a local so the check and the add use the same list.
        var held = _held;
        if (held is not null) { held.Add(batch); return; }
        _deliver(this, batch);
    }

    // The core calls in from its own threads. Everything below only stages.

    public void OnUpdates(byte[][] updates) => _outbox.Add(new CoEditItem.Updates(updates));
    /// <summary>
    /// Like the other callbacks, this wraps the arguments and returns at once, leaving all work to
    /// the UI-thread drain.
    /// </summary>
    public void OnAwareness(byte[][] updates) => _outbox.Add(new CoEditItem.Awareness(updates));
    public void OnSyncDiff(byte[] diff) => _outbox.Add(new CoEditItem.SyncDiff(diff));
    public void OnRole(string role) => _outbox.Add(new CoEditItem.Role(role));
    public void OnApply(string json) => _outbox.Add(new CoEditItem.Apply(json));
    public void OnRebind(byte[] state, byte[] lineage) => _outbox.Add(new CoEditItem.Rebind(state, lineage));
    public void OnParticipants(string json) => _outbox.Add(new CoEditItem.Participants(json));
    public void OnSaveNow() => _outbox.Add(new CoEditItem.SaveNow());
    public void OnClosedClassic(string reason) => _outbox.Add(new CoEditItem.ClosedClassic(reason));

    /// Hand the core what a frame brought. A failure here is logged, not raised. The gone report
    /// lands exactly once per session — all four pushes can see it at the same time.
    /// Every push below goes onto the core queue (`CoEditQueue.Calls`) rather than running on the
    /// caller. The jobs are fire-and-forget.

    internal void PushUpdates(List<string> b64, Action? onGone)
    {
        // Decoding happens inside the job, so bad base64 is logged from the queue and never thrown
        // at the caller.
        CoEditQueue.Calls.Post(() =>
        {
            var updates = Decode(b64, "updates");
            if (updates is not null) Run("pushUpdates", onGone, sid => App.CoeditPushUpdates(sid, updates));
        });
    }

    internal void PushAwareness(List<string> b64, Action? onGone)
    {
        CoEditQueue.Calls.Post(() =>
        {
            var updates = Decode(b64, "awareness");
            if (updates is not null) Run("pushAwareness", onGone, sid => App.CoeditPushAwareness(sid, updates));
        });
    }

    internal void Seeded(string updateB64, byte[] lineage, Action? onGone)
    {
        CoEditQueue.Calls.Post(() =>
        {
            // The single string is wrapped in a one-element list, so the decoded result is read at
            // index 0.
            var update = Decode([updateB64], "seed");
            if (update is not null) Run("seeded", onGone, sid => App.CoeditSeeded(sid, update[0], lineage));
        });
    }

    internal void Sync(string svB64, Action? onGone)
    {
        CoEditQueue.Calls.Post(() =>
        {
            var sv = Decode([svB64], "sync");
            if (sv is not null)
                Run("sync", onGone,
                    sid => _outbox.Add(new CoEditItem.SyncDiff(App.CoeditSync(sid, sv[0]))));
        });
    }

    /// What the folding peer should commit, as an apply message, or null. Runs on the core queue,
    /// so every job queued ahead of it has been applied before the read.
    internal Task<string?> NeedsFold() =>
        CoEditQueue.Calls.Run(() =>
        {
            // Null here means the core has nothing to fold; a non-object apply message also ends
            // as null, but is logged.
            var json = App.CoeditNeedsFold(SessionId);
            if (json is null) return null;
            var message = CoEditWire.ApplyMessage(DocId, json);
            if (message is null) CoEditLog.Write($"fold for {DocId} is not a JSON object");
            return message;
        });

    internal void Folded(string hash, ulong hlc, string snapshotB64)
    {
        CoEditQueue.Calls.Post(() =>
        {
            var snapshot = Decode([snapshotB64], "folded snapshot");
            // No gone callback: a session that vanished during a fold is only logged.
            if (snapshot is not null) Run("folded", null, sid => App.CoeditFolded(sid, hash, hlc, snapshot[0]));
        });
    }

    /// The adopt handoff: a diff from the empty state vector, i.e. the whole current state.
    internal Task<byte[]> WholeState() => CoEditQueue.Calls.Run(() => App.CoeditSync(SessionId, [0]));

    /// Close the session. The core queue is waited for first: a job still queued would otherwise
    /// fail with `notFound` and read as a vanished document. The close itself runs off the caller;
    /// a caller that finds the close already placed waits for it to finish.
    internal async Task CloseAsync()
    {
        // Jobs still queued carry this id; once the core closes, they fail with notFound and read
        // as a vanished document. Wait for the queue to go idle first, then close — once. A
        // second caller waits for whoever is closing.
        await CoEditQueue.Calls.Barrier();
        // 0 means `OpenAsync` never set an id, so there is no core session to close.
        if (SessionId == 0) return;
        // The winner runs the blocking core close on the pool; everyone else awaits the same
        // completion.
        if (ClaimClose()) await Task.Run(CallClose);
        else await _closeDone.Task;
    }

    /// The app-exit variant of `CloseAsync`: the close runs on this thread instead of paying a
    /// pool round trip.
    internal void CloseInCore()
    {
        if (SessionId == 0) return;
        // Blocks this thread until another caller's close has finished.
        if (ClaimClose()) CallClose(); else _closeDone.Task.Wait();
    }

    /// This caller places the one close; everyone after waits for its completion.
    private bool ClaimClose()
    {
        lock (_closeGate)
        {
            // The flag is only read and written under `_closeGate`, so exactly one caller ever
            // sees false and proceeds.
            if (_closeStarted) return false;
            _closeStarted = true;
            return true;
        }
    }

    private bool _closeStarted;

    /// Close the core session once, log around it and set the completion. The log lines are
    /// breadcrumbs for a process killed before the shutdown flush.
    private void CallClose()
    {
        CoEditLog.Write($"close {DocId}: start");
        // A failing close is swallowed so the completion below is still set and waiters never
        // hang.
        try { App.CoeditClose(SessionId); }
        catch (Exception ex) { CoEditLog.Write($"close of {DocId}: {CoEditLog.Kind(ex)}"); }
        CoEditLog.Write($"close {DocId}: end");
        _closeDone.TrySetResult();
    }

    private byte[][]? Decode(IReadOnlyList<string> b64, string what)
    {
        // One entry that is not base64 rejects the whole list, so nothing partial is pushed.
        var bytes = CoEditWire.Decode(b64);
        if (bytes is null) CoEditLog.Write($"{what} for {DocId} is not base64");
        return bytes;
    }

    private void Run(string name, Action? onGone, Action<ulong> call)
    {
        // The id is read when the job runs, not when it was queued.
        try { call(SessionId); }
        catch (QuanotroException.NotFound)
        {
            CoEditLog.Write($"session for {DocId} is gone ({name})");
            // `Exchange` returns the old value, so only the first failing push with a callback
            // sees 0 and posts it. A push without a callback leaves the flag untouched, so a later
            // one can still report.
            if (onGone is not null && Interlocked.Exchange(ref _goneReported, 1) == 0) _post(onGone);
        }
        catch (QuanotroException.Other lineageMismatch) when (lineageMismatch.msg == "coedit.lineage_mismatch")
        {
            // The update was encoded against a lineage the session has since been rebound from;
            // a rebind follows, so this is logged and not treated as a failure.
            CoEditLog.Write($"{name} for {DocId}: lineage mismatch, a rebind follows");
        }
        catch (Exception ex) { CoEditLog.Write($"{name} for {DocId} failed: {CoEditLog.Kind(ex)}"); }
    }
}
