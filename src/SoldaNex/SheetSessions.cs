using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldaNex;

/// <summary>
/// Announces that a project spreadsheet's `sheetDoc` body was persisted,
/// so open Sheet sessions over that doc can invalidate their stale base.
/// The save path is the agent applier, not the Sheet webview that owns
/// the SheetSessions — an observer is the only route between them.
/// </summary>
static class SheetDocChanges
{
    /// <summary>(docId, sessionId-that-saved). Any Sheet session on a
    /// different session id and the same doc must invalidate.</summary>
    public static event Action<string, string>? Saved;

    public static void Raise(string docId, string sessionId)
    {
        try { Saved?.Invoke(docId, sessionId); }
        catch { /* an observer must not break the persisting save */ }
    }
}

internal sealed class SheetSessions
{
    internal sealed class Session
    {
        public required string DocId;
        /// Content token of the base this session saves against.
        public required string Base;
        /// Stamp paired with `Base`.
        public required string Stamp;
        public bool CanEdit;
        /// True while a save is in flight. Closing a webview mid-round-trip
        /// would let the resolve land on a disposed webview.
        public int InFlight;
        /// Set once the base is known stale; such a session is skipped by
        /// `Quiet` and by further invalidation.
        public bool Invalidated;
        /// Set by `Release` while `InFlight > 0`; the last save completion
        /// then removes the entry instead of keeping it.
        public bool Released;
        public ulong LastUsed;
    }

    // The LRU cap protects RSS for pathologically many tabs while staying
    // far above any real task's count. In-flight entries are NEVER
    // evicted — silently dropping a save that hasn't resolved would lose
    // the edit.
    internal const int Capacity = 256;
    private ulong _clock;
    private readonly object _lock = new();
    private readonly Dictionary<string, Session> _sessions = new();

    // Liveness registry of every SheetSessions instance, held weakly so
    // teardown needs no hook and no ordering obligation.
    private static readonly object RegistryLock = new();
    private static readonly List<WeakReference<SheetSessions>> Registry = new();

    public SheetSessions()
    {
        lock (RegistryLock)
        {
            Registry.RemoveAll(w => !w.TryGetTarget(out _));
            Registry.Add(new WeakReference<SheetSessions>(this));
        }
    }

    /// <summary>Any Sheet session over this project spreadsheet doc id, in
    /// or out of the active tab (hidden tabs and panes are alive too).</summary>
    public static bool IsLive(string docId)
    {
        List<SheetSessions> live;
        lock (RegistryLock)
            live = Registry.Select(w => w.TryGetTarget(out var s) ? s : null)
                .OfType<SheetSessions>().ToList();
        return live.Any(s => s.Has(docId));
    }

    private bool Has(string docId)
    {
        lock (_lock) { return _sessions.Values.Any(s => s.DocId == docId); }
    }

    public void Open(string sessionId, string docId, uniffi.quanotro_ffi.EditBaseFfi b, bool canEdit)
    {
        lock (_lock)
        {
            _clock++;
            _sessions[sessionId] = new Session
            {
                DocId = docId,
                Base = b.token,
                Stamp = b.stamp,
                CanEdit = canEdit,
                LastUsed = _clock,
            };
            if (_sessions.Count <= Capacity) return;
            var victim = _sessions
                .Where(p => p.Value.InFlight == 0 && p.Key != sessionId)
                .OrderBy(p => p.Value.LastUsed)
                .Select(p => p.Key)
                .FirstOrDefault();
            if (victim is not null) _sessions.Remove(victim);
        }
    }

    public void Release(string sessionId)
    {
        lock (_lock)
        {
            if (!_sessions.TryGetValue(sessionId, out var s)) return;
            if (s.InFlight == 0) { _sessions.Remove(sessionId); return; }
            // Deferred to last save end (`EndSave` removes when this is set
            // and `InFlight` reaches 0).
            s.Released = true;
        }
    }

    /// <summary>The session's current base for a save: null means the
    /// session has closed and the reply must not be delivered.</summary>
    public string? Base(string sessionId)
    {
        lock (_lock) { return _sessions.TryGetValue(sessionId, out var s) ? s.Base : null; }
    }

    /// <summary>Sessions whose reload may safely refresh: quiescent ones
    /// (a live typing session is never pulled out from under its editor)
    /// plus the snapshot Invalidate needs to notify the page.</summary>
    public List<(string Id, Session Snapshot)> Quiet()
    {
        lock (_lock)
            return _sessions
                .Where(p => !p.Value.Invalidated && p.Value.InFlight == 0)
                .Select(p => (p.Key, new Session
                {
                    DocId = p.Value.DocId,
                    Base = p.Value.Base,
                    Stamp = p.Value.Stamp,
                    CanEdit = p.Value.CanEdit,
                })).ToList();
    }

    /// <summary>Mark a stale base for reload. Quiescent only, and only
    /// while the session still holds the given stamp.</summary>
    public bool Invalidate(string sessionId, string stamp)
    {
        lock (_lock)
        {
            if (!_sessions.TryGetValue(sessionId, out var s)
                || s.Invalidated || s.InFlight != 0
                || s.Stamp != stamp)
                return false;
            s.Invalidated = true;
            return true;
        }
    }

    /// <summary>Always marks others for reload regardless of InFlight.</summary>
    public List<string> InvalidateOthers(string docId, string except)
    {
        lock (_lock)
        {
            var ids = new List<string>();
            foreach (var (id, s) in _sessions)
            {
                if (s.DocId != docId || id == except || s.Invalidated) continue;
                s.Invalidated = true;
                ids.Add(id);
            }
            return ids;
        }
    }

    public void BeginSave(string sessionId)
    {
        lock (_lock)
            if (_sessions.TryGetValue(sessionId, out var s)) s.InFlight++;
    }

    public void EndSave(string sessionId, uniffi.quanotro_ffi.EditBaseFfi? saved)
    {
        lock (_lock)
        {
            if (!_sessions.TryGetValue(sessionId, out var s)) return;
            s.InFlight = Math.Max(0, s.InFlight - 1);
            if (saved is uniffi.quanotro_ffi.EditBaseFfi b)
            {
                s.Base = b.token;
                s.Stamp = b.stamp;
            }
            _clock++;
            s.LastUsed = _clock;
            if (s.Released && s.InFlight == 0) _sessions.Remove(sessionId);
        }
    }

    /// <summary>
    /// Moves a still-open session to the base a just-completed save
    /// returned.
    /// </summary>
    private void Chain(string sessionId, uniffi.quanotro_ffi.EditBaseFfi saved)
    {
        lock (_lock)
        {
            if (_sessions.TryGetValue(sessionId, out var s))
            {
                s.Base = saved.token;
                s.Stamp = saved.stamp;
            }
        }
    }

    internal sealed record Failed(
        uniffi.quanotro_ffi.QuanotroApp App, string DocId, string Json, string Base,
        SheetSessions Owner);
    // Process-wide: the restore target (project-scoped QuanotroApp + doc id)
    // outlives the tab, and switching back builds a new Sheet viewmodel
    // with a new session id — a per-session slot would lose the edit.
    private static readonly object FailuresLock = new();
    private static readonly Dictionary<string, Failed> Failures = new();

    /// <summary>Keep what a failed save could not persist. <paramref name="snapshot"/>
    /// null clears.</summary>
    public static void SetFailed(string sessionId, Failed? snapshot)
    {
        lock (FailuresLock)
        {
            if (snapshot is null) Failures.Remove(sessionId);
            else Failures[sessionId] = snapshot;
        }
    }

    /// <summary>True while any failed snapshot targets this project's app.</summary>
    public static bool HasFailed(uniffi.quanotro_ffi.QuanotroApp app)
    {
        lock (FailuresLock)
            return Failures.Values.Any(f => ReferenceEquals(f.App, app));
    }

    /// <summary>
    /// Re-attempt every retained failure for this project's app. Best effort,
    /// no UI. A retry that hits a lock or a refusal is dropped; a transport
    /// failure is kept for the next attempt. Returns false when any retry
    /// was kept.
    /// </summary>
    public static bool FlushFailures(uniffi.quanotro_ffi.QuanotroApp app)
    {
        List<KeyValuePair<string, Failed>> pending;
        lock (FailuresLock)
            pending = Failures.Where(p => ReferenceEquals(p.Value.App, app)).ToList();
        var allHome = true;
        foreach (var (sessionId, snap) in pending)
        {
            try
            {
                var f = snap.App.SaveSpreadsheetEdit(snap.DocId, snap.Json, snap.Base);
                // Adopt the returned base so the session chains from where
                // the store actually is.
                snap.Owner.Chain(sessionId, f.@base);
                DropFailure(sessionId, snap);
            }
            catch (Exception ex) when (ex is uniffi.quanotro_ffi.QuanotroException.Locked || IsRefusal(ex))
            {
                DropFailure(sessionId, snap);
            }
            catch { allHome = false; /* transport/IO: keep, retry next point */ }
        }
        return allHome;
    }
    private static void DropFailure(string sessionId, Failed snap)
    {
        lock (FailuresLock)
            if (Failures.TryGetValue(sessionId, out var cur)
                && cur.Json == snap.Json && cur.Base == snap.Base)
                Failures.Remove(sessionId);
    }

    /// <summary>
    /// A typed daemon refusal, distinct from transport failure: the doc was
    /// not found, or the daemon rejected the body with an `org.*` or
    /// `spreadsheet.*` code.
    /// </summary>
    public static bool IsRefusal(Exception ex) =>
        ex is uniffi.quanotro_ffi.QuanotroException.NotFound
        || ex is uniffi.quanotro_ffi.QuanotroException.Other o
            && (o.msg.StartsWith("org.", StringComparison.Ordinal)
                || o.msg.StartsWith("spreadsheet.", StringComparison.Ordinal));

    /// <summary>
    /// Wire error key for a failed save: refusals keep their daemon code
    /// (org.* and spreadsheet.*); `not_found` keeps its own;
    /// transport/unknown stays `save_failed`.
    /// </summary>
    public static string ErrorKey(Exception ex) => ex switch
    {
        uniffi.quanotro_ffi.QuanotroException.NotFound => "not_found",
        uniffi.quanotro_ffi.QuanotroException.Other o
            when o.msg.StartsWith("org.", StringComparison.Ordinal)
              || o.msg.StartsWith("spreadsheet.", StringComparison.Ordinal) => o.msg,
        _ => "save_failed",
    };
}
