/*
 * Turns queued edit items into ordered deliveries for the page. CoEditOutbox collects items under
 * one lock; when a timed window ends or an item that flushes at once arrives, it swaps out the
 * pending list and posts it to a serial lane. On that lane, CoEditBatch.Build walks the batch in
 * order and joins runs of updates or awareness updates into single messages, then the callback
 * receives the result. OwnSavesFirst runs a page flush to completion before it checks for unsaved
 * work.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace SoldaNex;

/// <summary>What the manager owes the page once a batch is turned into caller order.</summary>
internal abstract record CoEditDelivery
{
    internal sealed record Message(string Json) : CoEditDelivery;
    internal sealed record Apply(string Json) : CoEditDelivery;
    /// <summary>
    /// The lineage bytes travel twice: as hex inside the JSON for the page, and raw on the delivery
    /// for the receiver.
    /// </summary>
    internal sealed record Rebind(string Json, byte[] Lineage) : CoEditDelivery;
    internal sealed record Role(string Value) : CoEditDelivery;
    internal sealed record SaveNow : CoEditDelivery;
    internal sealed record ClosedClassic(string Reason) : CoEditDelivery;
}

/// <summary>Flushes the page before waiting for its saves.</summary>
internal static class OwnSavesFirst
{
    /// <summary>Flush the page if asked to, then wait for the saves if anything is still unsaved.</summary>
    internal static async Task LandAsync(
        bool flushingPage,
        Func<Task> flushPage,
        Func<bool> hasUnsaved,
        Func<Task> waitForSaves)
    {
        // hasUnsaved is only asked after the flush has finished, so it also covers any work the
        // flush leaves unsaved.
        if (flushingPage)
        {
            await flushPage();
        }
        if (hasUnsaved())
        {
            await waitForSaves();
        }
    }
}

/// <summary>One window's queue, turned into the caller order it was made in.</summary>
/// <remarks>
/// Consecutive updates, or consecutive awareness updates, are joined into one message. Any other item
/// ends the current run and goes out on its own; an item of an unknown kind is dropped.
/// </remarks>
internal static class CoEditBatch
{
    /// <summary>
    /// For example, Updates[a,b], Updates[c], Awareness[x], SyncDiff, Updates[d] gives an update
    /// message with [a,b,c], an awareness message with [x], a sync-diff message, then an update
    /// message with [d]. An empty list gives an empty result.
    /// </summary>
    internal static List<CoEditDelivery> Build(string docId, IReadOnlyList<CoEditItem> items)
    {
        var out_ = new List<CoEditDelivery>();
        string? runType = null;                   // the run being extended: coeditUpdate | coeditAwareness
        // Raw payloads of the open run; they are base64-encoded only when the run is closed.
        var run = new List<byte[]>();

        // Does nothing when no run is open. Base64 text needs no JSON escaping, so each payload is
        // written straight between quotes. Resetting runType and run lets the next item start a
        // fresh run.
        void EndRun()
        {
            if (runType is null)
            {
                return;
            }

            var sb = new StringBuilder()
                .Append("{\"type\":").Append(CoEditWire.Json(runType))
                .Append(",\"docId\":").Append(CoEditWire.Json(docId))
                .Append(",\"updates\":[");
            for (var i = 0; i < run.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append('"').Append(Convert.ToBase64String(run[i])).Append('"');
            }
            sb.Append("]}");
            out_.Add(new CoEditDelivery.Message(sb.ToString()));
            runType = null;
            run.Clear();
        }

        void Extend(string type, byte[][] updates)
        {
            // A change of kind closes the open run first, so update then awareness yields two
            // messages in caller order. A run opened by an item with no payloads still sends
            // "updates":[] because EndRun checks only runType.
            if (runType != type)
            {
                EndRun();
                runType = type;
            }
            run.AddRange(updates);
        }

        foreach (var item in items)
        {
            switch (item)
            {
                case CoEditItem.Updates u:
                    Extend("coeditUpdate", u.U);
                    break;
                case CoEditItem.Awareness a:
                    Extend("coeditAwareness", a.U);
                    break;
                default:
                    // The open run is closed before this item is handled, so the item lands after
                    // the updates that came before it. Unknown kinds also close the run, so
                    // Updates, unknown, Updates gives two update messages.
                    EndRun();
                    switch (item)
                    {
                        case CoEditItem.SyncDiff s:
                            out_.Add(new CoEditDelivery.Message(
                                "{\"type\":\"coeditSyncDiff\",\"docId\":" + CoEditWire.Json(docId)
                                + ",\"diff\":" + CoEditWire.Json(Convert.ToBase64String(s.Diff)) + "}"));
                            break;
                        case CoEditItem.Participants p:
                            // A value that is not a JSON array would make the message one the page
                            // cannot parse, so it is logged and dropped.
                            if (IsJsonArray(p.Json))
                            {
                                // p.Json is spliced in unquoted, which is only done once it has
                                // parsed as an array.
                                out_.Add(new CoEditDelivery.Message(
                                    "{\"type\":\"coeditParticipants\",\"docId\":" + CoEditWire.Json(docId)
                                    + ",\"participants\":" + p.Json + "}"));
                            }
                            else
                            {
                                CoEditLog.Write("participants for " + docId + " are not a JSON array");
                            }
                            break;
                        case CoEditItem.Apply ap:
                            var applied = CoEditWire.ApplyMessage(docId, ap.Json);
                            if (applied is not null)
                            {
                                out_.Add(new CoEditDelivery.Apply(applied));
                            }
                            else
                            {
                                CoEditLog.Write("apply for " + docId + " is not a JSON object");
                            }
                            break;
                        case CoEditItem.Rebind rb:
                            // The state goes out as base64 and the lineage as hex, both as JSON
                            // strings.
                            out_.Add(new CoEditDelivery.Rebind(
                                "{\"type\":\"coeditRebind\",\"docId\":" + CoEditWire.Json(docId)
                                + ",\"state\":" + CoEditWire.Json(Convert.ToBase64String(rb.State))
                                + ",\"lineage\":" + CoEditWire.Json(CoEditWire.ToHex(rb.Lineage)) + "}", rb.Lineage));
                            break;
                        case CoEditItem.Role r:
                            out_.Add(new CoEditDelivery.Role(r.Value));
                            break;
                        case CoEditItem.SaveNow:
                            out_.Add(new CoEditDelivery.SaveNow());
                            break;
                        case CoEditItem.ClosedClassic c:
                            out_.Add(new CoEditDelivery.ClosedClassic(c.Reason));
                            break;
                    }
                    break;
            }
        }

        // Flushes a run still open at the end of the batch, for example when the last items were
        // updates.
        EndRun();
        return out_;
    }

    /// <summary>
    /// Only JsonException is caught: malformed text counts as not an array, while a well-formed
    /// object or scalar fails the kind check.
    /// </summary>
    private static bool IsJsonArray(string json)
    {
        try
        {
            using var doc = JsonDocument.Parse(json);
            return doc.RootElement.ValueKind == JsonValueKind.Array;
        }
        catch (JsonException)
        {
            return false;
        }
    }
}

/// <summary>
/// Coalesces items bound for a page into batches and hands them, in order, to the delivery callback
/// on a serial lane. A burst of changes within one window travels as one batch.
/// </summary>
internal sealed class CoEditOutbox
{
    private readonly string _docId;
    private readonly TimeSpan _window;
    private readonly Action<List<CoEditDelivery>> _deliver;

    /// <summary>
    /// Batches are built and delivered one at a time, in the order they were posted.
    /// </summary>
    private readonly SerialLane _lane = new();
    private readonly object _gate = new();
    private List<CoEditItem> _pending = new();
    private ulong _armed;     // 0, or the window still running
    /// <summary>
    /// Counts windows so each timer carries a distinct number. The first is 1, so it never matches
    /// the 0 that means unarmed.
    /// </summary>
    private ulong _windows;

    internal CoEditOutbox(string docId, Action<List<CoEditDelivery>> deliver, TimeSpan? window = null)
    {
        _docId = docId;
        _deliver = deliver;
        // Default window is 16 ms.
        _window = window ?? TimeSpan.FromMilliseconds(16);
    }

    /// <summary>Queue the item, and start a window for it unless the item flushes at once or a window is running.</summary>
    internal void Add(CoEditItem item)
    {
        lock (_gate)
        {
            _pending.Add(item);
            // The batch includes everything queued earlier, so order is kept. It also clears
            // _armed, which makes any running timer a no-op.
            if (item.FlushesAtOnce)
            {
                SendLocked(TakeLocked());
                return;
            }
            if (_armed != 0)
            {
                return;                // a window's already running, and will take this too
            }
            // Example: window 3 is armed, FlushNow clears it, and a later Add arms 4. When timer 3
            // fires it sees 4 and leaves the flush to timer 4.
            var window = ++_windows;
            _armed = window;
            // The continuation runs on the thread pool and takes _gate itself in WindowEnded.
            _ = Task.Delay(_window).ContinueWith(_ => WindowEnded(window), TaskScheduler.Default);
        }
    }

    /// <summary>Hand everything still pending to the lane now, rather than waiting out the window.</summary>
    internal void FlushNow()
    {
        lock (_gate)
        {
            var batch = TakeLocked();
            // An empty queue posts nothing to the lane.
            if (batch.Count > 0)
            {
                SendLocked(batch);
            }
        }
    }

    private List<CoEditItem> TakeLocked()
    {
        var batch = _pending;
        _pending = new List<CoEditItem>();
        // Clearing _armed here means the next non-flushing Add starts a new window.
        _armed = 0;
        return batch;
    }

    private void SendLocked(List<CoEditItem> batch)
    {
        // Post is called while _gate is held, so batches enter the lane in take order. The taken
        // list belongs to this lambda alone, because _pending now points at a new list.
        _lane.Post(() =>
        {
            var messages = CoEditBatch.Build(_docId, batch);
            // A batch made only of dropped items yields no messages, and then the callback is
            // skipped.
            if (messages.Count > 0)
            {
                _deliver(messages);
            }
        });
    }

    private void WindowEnded(ulong window)
    {
        lock (_gate)
        {
            // A stale timer must not take items that belong to a newer window.
            if (_armed != window)
            {
                return;                // the window was flushed ahead of time and another has since started
            }
            SendLocked(TakeLocked());
        }
    }
}
