/*
 * Opens the selected document and shows it either classically or bound to a live co-editing
 * session, and a small static event tells views when any document is saved. OpenDocAsync raises
 * _openGen, then leaves the current session, lands its own pending saves and loads the document
 * off the UI thread. If a schema fingerprint is available, it opens a live session and falls back
 * to the classic view whenever a live step cannot be used. It checks Stale() after each await so
 * that a newer open takes over. It reports DocOpened only when this call actually showed
 * something.
 */
using System;
using System.Runtime.Versioning;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    /// <summary>
    /// A non-null rebinding re-attaches the existing live session to a fresh view instead of
    /// opening a new one, so the leave, save-landing and live-open steps are skipped.
    /// </summary>
    private async Task OpenDocAsync(CoEditSession? rebinding, bool flushingPage, bool undoable)
    {
        if (!_ready || _docId == null) return;
        var id = _docId;
        // Example: one open takes gen 1 and a second open takes gen 2, so the first open's Stale()
        // is true after its next await and it returns without posting anything.
        var gen = ++_openGen;
        bool Stale() => gen != _openGen;

        _openDocInFlight = true;
        // Leaving starts before any await, and only for fresh opens, because a rebind must keep
        // the session it is re-binding.
        Task? leaving = rebinding == null ? BeginLeave(true) : null;
        // A live-disabled mark applies only to the document it was set for, so switching documents
        // clears it.
        if (_liveDisabledDocId != id) _liveDisabledDocId = null;
        bool tryLive = rebinding == null && IsEditorPage && _liveDisabledDocId == null;
        bool shown = false;
        try
        {
            if (leaving != null)
            {
                await leaving;
                if (Stale()) return;
            }

            if (rebinding == null)
            {
                // Own saves for this document land before the load, so the loaded content includes
                // them.
                await OwnSavesFirst.LandAsync(flushingPage, FlushEditsAsync, () => HasOwnSaveInFlight(id), () => WaitOwnSaveAsync(id));
                if (Stale()) return;
            }

            string content;
            EditBaseFfi? editBase = null;
            bool flagA = true, flagB = true, flagC = false;
            // If the load throws, an empty document is shown with the default flags and a null
            // editBase, which also rules out live mode.
            try
            {
                (content, flagA, editBase, flagB, flagC) = await Task.Run(() => LoadDoc(id));
            }
            catch
            {
                content = "{\"type\":\"doc\",\"content\":[]}";
            }
            if (Stale()) return;

            var showing = new Showing(id, content, editBase, flagA, flagB, flagC, undoable);
            bool heldPreview = false;
            (CoEditSession, CoEditOpenFfi)? opened = null;
            byte[]? schemaFp = null;

            bool live = tryLive && editBase != null;
            if (live)
            {
                schemaFp = await WaitForSchemaFpAsync();
                // Without a schema fingerprint the document opens classically.
                live = schemaFp != null;
            }
            if (live)
            {
                if (Stale()) return;
                var opening = CoEditSession.OpenAsync(_app, id, schemaFp, PostToUi, DeliverToThis());
                // If the session is not open within LivePreviewDelay, the loaded content is shown
                // read-only so the user sees something, and the hold is released at the end.
                if (await Task.WhenAny(opening, Task.Delay(LivePreviewDelay)) != opening)
                {
                    PostShowing(showing, null, null, null);
                    shown = true;
                    Post("{\"type\":\"setEditable\",\"editable\":false}");
                    _previewHeldReadOnly = true;
                    heldPreview = true;
                }
                opened = await opening;
                if (Stale())
                {
                    // A session that finishes opening after this open became stale is closed
                    // rather than adopted.
                    if (opened is { } late) CloseDetached(late.Item1);
                    return;
                }
            }

            if (rebinding != null)
            {
                byte[] state;
                try
                {
                    state = await rebinding.WholeState();
                }
                catch (Exception ex)
                {
                    // Nothing is done if a newer open started or the live session changed during
                    // the await; NotFound means the session is gone, and any other error falls
                    // back to classic.
                    if (Stale() || rebinding != _liveSession) return;
                    if (ex is QuanotroException.NotFound)
                    {
                        LiveGone();
                    }
                    else
                    {
                        CoEditLog.Write("re-bind of " + id + " failed; leaving live");
                        LeaveLiveToClassic();
                    }
                    return;
                }
                if (Stale() || rebinding != _liveSession) return;

                var field = CoEditWire.RebindField(_liveUserJson, _liveRole, _liveLineage, state);
                if (field == null)
                {
                    CoEditLog.Write("re-bind of " + id + " is unusable; leaving live");
                    LeaveLiveToClassic();
                    return;
                }
                // The current base for the document is preferred over the one loaded at the start
                // of this call.
                PostShowing(showing, field, CurrentBase(id) ?? editBase, () => OnReboundShown(id));
                shown = true;
                // An apply that was in flight during the rebind is sent again to the newly bound
                // view.
                var pending = _foldInFlightApply;
                if (pending != null) SendApply(pending);
                CoEditLog.Write("openDoc re-bound live " + id);
            }
            else if (opened is { } pair)
            {
                var (session, open) = pair;
                Showing? toShow = showing;
                if (open.seed)
                {
                    EditLoadFfi? seed;
                    try
                    {
                        seed = await Task.Run(() => LoadSeed(id));
                    }
                    catch
                    {
                        seed = null;
                    }
                    if (Stale())
                    {
                        CloseDetached(session);
                        return;
                    }
                    // The seed replaces the content and base; a failed seed load gives a null
                    // toShow, which takes the classic branch below.
                    toShow = seed != null ? showing with { Content = seed.contentJson, Base = seed.@base } : null;
                }

                if (toShow != null && CoEditWire.OpenField(open) is { } field)
                {
                    AdoptLive(session, open, toShow.Base?.stamp);
                    PostShowing(toShow, field, null, () => OnLiveShown(session));
                    shown = true;
                    if (!open.seed && open.role == "writer" && _liveSession == session) RequestFold();
                    CoEditLog.Write($"openDoc sent live {id} ({(open.seed ? "seed" : "join")})");
                }
                else
                {
                    CoEditLog.Write("open of " + id + " is unusable; opening classic");
                    CloseDetached(session);
                    // An already-held preview stays on screen as the classic view and is not
                    // posted a second time.
                    if (!heldPreview)
                    {
                        PostShowing(showing, null, null, null);
                        shown = true;
                    }
                }
            }
            else if (!heldPreview)
            {
                PostShowing(showing, null, null, null);
                shown = true;
            }

            if (heldPreview) ReleasePreviewHold();
        }
        finally
        {
            // Only the newest open clears the in-flight flag, because a newer open still owns it.
            if (gen == _openGen) _openDocInFlight = false;
            StartDeferredClose();
        }

        // DocOpened fires only when this call posted a view and no newer open has replaced it.
        if (!shown || Stale()) return;
        DocOpened?.Invoke(id);
        PresenceChanged();
    }
}
