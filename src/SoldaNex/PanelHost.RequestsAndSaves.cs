/*
 * Answers page requests by running app calls on the thread pool with Task.Run and posting one JSON
 * reply per request, echoing its requestId and falling back to an empty or null result when the
 * call throws. Note writes flow from Save, EnqueueStampOnly and SaveReplacedShowing into a single
 * queue under _queueLock, which one DrainSaves worker at a time drains through WriteSave. Each
 * post of a document takes a fresh revision from BeginShowing. _showDoc and _bases, guarded by
 * _baseLock, map that revision to the shown document and its edit base, so writes look up their
 * base token by revision and store the returned base back. Merged saves and disk-stamp changes
 * lead into ReloadIfRemotelyChangedAsync, which re-posts the document only when its base token
 * differs and no local edit is recent or pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace SoldaNex;

internal sealed partial class PanelHost {
    /// <summary>
    /// Requests without a numeric requestId are dropped with no reply. A failing graph call is
    /// answered with an empty node and edge list instead of no answer.
    /// </summary>
    async Task SendGraph(JsonElement root) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        int requestId = idEl.GetInt32();
        uniffi.quanotro_ffi.GraphRec graph;
        try {
            graph = await Task.Run(() => _app.GetGraph());
        } catch {
            graph = new uniffi.quanotro_ffi.GraphRec(Array.Empty<uniffi.quanotro_ffi.GraphNodeRec>(), Array.Empty<uniffi.quanotro_ffi.GraphEdgeRec>());
        }
        // The reply renames edge ends to src and dst, and nodes carry only id, kind and title.
        Post(JsonSerializer.Serialize(new {
            type = "graphResult",
            requestId,
            nodes = graph.nodes.Select(node => new { id = node.id, kind = node.kind, title = node.title }),
            edges = graph.edges.Select(edge => new { src = edge.srcId, dst = edge.dstId, linkKind = edge.linkKind })
        }));
    }
    /// <summary>
    /// kind picks the source. "searchDocuments" runs a search capped at MaxPickerDocs. Otherwise a
    /// given folderId lists that whole folder with no cap, and with no folder the newest
    /// MaxPickerDocs documents by updatedAt are returned.
    /// </summary>
    async Task SendDocuments(string kind, JsonElement root) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        int requestId = idEl.GetInt32();
        JsonElement folderEl;
        // A folderId that is absent or not a string becomes null and selects the all-documents
        // branch.
        string folderId = root.TryGetProperty("folderId", out folderEl) && folderEl.ValueKind == JsonValueKind.String ? folderEl.GetString() : null;
        JsonElement queryEl;
        // A missing or JSON-null query becomes an empty string.
        string query = root.TryGetProperty("query", out queryEl) ? queryEl.GetString() ?? "" : "";
        // The database page's picker asks for notes only: a spreadsheet or a database can't become a row.
        bool notesOnly = root.TryGetProperty("notesOnly", out JsonElement notesEl) && notesEl.ValueKind == JsonValueKind.True;
        string json;
        try {
            // Serialization also runs on the worker, so the lazy Search, ListDocuments and Select
            // enumerations execute off the UI thread.
            json = await Task.Run(() => {
                HashSet<string> skip = notesOnly ? _app.ListSpreadsheetIds().Concat(_app.ListDatabaseIds()).ToHashSet() : new();
                bool Listed(uniffi.quanotro_ffi.DocMeta d) => !skip.Contains(d.id);
                IEnumerable<uniffi.quanotro_ffi.DocMeta> docs = kind == "searchDocuments"
                    ? _app.Search(query).Where(Listed).Take(MaxPickerDocs)
                    : folderId != null
                        ? _app.ListDocuments(folderId).Where(Listed)
                        : _app.ListDocuments(null).Where(Listed).OrderByDescending(d => d.updatedAt).Take(MaxPickerDocs);
                return JsonSerializer.Serialize(new {
                    type = "documentsResult",
                    requestId,
                    docs = docs.Select(d => new { id = d.id, folderId = d.folderId, title = d.title, icon = d.icon, createdAt = d.createdAt, updatedAt = d.updatedAt })
                });
            });
        } catch {
            // Any failure still answers the request, with an empty docs array.
            json = JsonSerializer.Serialize(new { type = "documentsResult", requestId, docs = Array.Empty<object>() });
        }
        // Checked after the await because the panel may have been disposed while the list was
        // built.
        if (_disposed) return;
        Post(json);
    }
    /// <summary>
    /// Takes the payload either as a base64 string or as an array of byte numbers, and base64 wins
    /// when both are present. The reply carries a null id when neither is present or the import
    /// throws.
    /// </summary>
    async Task HandleImportAttachment(JsonElement root) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        long requestId = idEl.GetInt64();
        JsonElement nameEl;
        string name = root.TryGetProperty("name", out nameEl) ? nameEl.GetString() ?? "attachment" : "attachment";
        string id = null;
        try {
            if (root.TryGetProperty("base64", out JsonElement b64) && b64.ValueKind == JsonValueKind.String) {
                byte[] bytes = b64.GetBytesFromBase64();
                id = await Task.Run(() => _app.ImportAttachment(name, bytes));
            } else if (root.TryGetProperty("bytes", out JsonElement arr) && arr.ValueKind == JsonValueKind.Array) {
                var bytes = new byte[arr.GetArrayLength()];
                int i = 0;
                foreach (JsonElement v in arr.EnumerateArray())
                    bytes[i++] = (byte)v.GetInt32();
                id = await Task.Run(() => _app.ImportAttachment(name, bytes));
            }
        } catch {
            id = null;
        }
        Post(JsonSerializer.Serialize(new { type = "importAttachmentResult", requestId, id }));
    }
    /// <summary>Swap a displayed attachment's bytes in place (sheet InLink/PageFile). Gated like Save: only while editing is on and, with a doc open, its version permits editing. The host re-serves the asset, so the page's cache-busted reference repaints.</summary>
    async Task HandleReplaceAttachment(JsonElement root) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        long requestId = idEl.GetInt64();
        bool ok = false;
        try {
            string docId = _docId;
            // docId is copied first so the access check uses the document open at the start, even
            // if _docId changes during the await. With no document open only the two flags gate
            // the swap, because && short-circuits before DocAccess.
            if (_editable && _permissionEditable && (docId is null || await Task.Run(() => _app.DocAccess(docId).canEdit))
                && root.TryGetProperty("id", out JsonElement attEl)
                && attEl.GetString() is { } attId
                && root.TryGetProperty("base64", out JsonElement b64) && b64.ValueKind == JsonValueKind.String) {
                var bytes = b64.GetBytesFromBase64();
                await Task.Run(() => _app.ReplaceAttachment(attId, bytes));
                ok = true;
            }
        } catch {
            ok = false;
        }
        // Always answered, with ok false whenever a gate fails or a call throws.
        Post(JsonSerializer.Serialize(new { type = "replaceAttachmentResult", requestId, ok }));
    }
    /// <summary>
    /// One handler serves two replies. With image set it stores the fetched image and answers
    /// bookmarkImageResult with its id or null. Otherwise it answers urlTextResult with the page
    /// text or an empty string. A missing requestId, or a url that is absent or JSON null, gets no
    /// reply at all.
    /// </summary>
    async Task HandleBookmarkFetch(JsonElement root, bool image) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        if (!root.TryGetProperty("url", out JsonElement urlEl) || urlEl.GetString() is not { } url)
            return;
        long requestId = idEl.GetInt64();
        if (image) {
            string id = null;
            try {
                id = await Task.Run(() => _app.FetchBookmarkImage(url));
            } catch {
                id = null;
            }
            Post(JsonSerializer.Serialize(new { type = "bookmarkImageResult", requestId, id }));
            return;
        }
        string text = "";
        try {
            text = await Task.Run(() => _app.FetchUrlText(url));
        } catch {
            text = "";
        }
        Post(JsonSerializer.Serialize(new { type = "urlTextResult", requestId, text }));
    }
    /// <summary>Fetch a pasted image URL to embed as a viewer image block — rides the bookmark-image result shape (empty id on failure).</summary>
    async Task HandleImageFetch(JsonElement root) {
        if (!root.TryGetProperty("requestId", out JsonElement idEl) || idEl.ValueKind != JsonValueKind.Number)
            return;
        if (!root.TryGetProperty("url", out JsonElement urlEl) || urlEl.GetString() is not { } url)
            return;
        long requestId = idEl.GetInt64();
        // On failure the id stays null, which serializes as JSON null in the reply.
        string id = null;
        try {
            id = await Task.Run(() => _app.FetchImage(url));
        } catch {
            id = null;
        }
        Post(JsonSerializer.Serialize(new { type = "bookmarkImageResult", requestId, id }));
    }
    /// <summary>Save-dialog export of one attachment's bytes (download action), titled via the attachment.download string.</summary>
    async Task ExportAttachment(string id, string name) {
        if (string.IsNullOrEmpty(id))
            return;
        var owner = Window.GetWindow(View);
        string title = Strings["editor.attachment.download", "다운로드"];
        // Blank names fall back to the id. Invalid file-name characters split the trimmed name and
        // the pieces are rejoined with underscores, so "a/b:c.txt" becomes "a_b_c.txt".
        string safe = string.Join("_", (string.IsNullOrWhiteSpace(name) ? id : name.Trim()).Split(Path.GetInvalidFileNameChars()));
        string ext = Path.GetExtension(safe);
        var dlg = new Microsoft.Win32.SaveFileDialog {
            Title = title,
            FileName = safe,
            Filter = (string.IsNullOrEmpty(ext) ? "" : $"*{ext}|*{ext}|") + "*.*|*.*"
        };
        // Cancel or close returns without exporting.
        if (dlg.ShowDialog(owner) != true)
            return;
        string dest = dlg.FileName;
        try {
            await Task.Run(() => _app.ExportAttachment(id, dest));
        } catch (Exception ex) {
            // Export errors are shown in a message box, parented to the window when there is one.
            if (owner is not null)
                MessageBox.Show(owner, ex.Message, title);
            else
                MessageBox.Show(ex.Message, title);
        }
    }
    void OpenExternal(string url) {
        if (string.IsNullOrEmpty(url))
            return;
        // Audio-scheme links are ignored here and never opened.
        if (url.StartsWith("quanotro-audio:", StringComparison.OrdinalIgnoreCase))
            return;
        var owner = Window.GetWindow(View);
        try {
            // Anything other than an asset link is handed to SafeOpen.Link.
            if (!url.StartsWith("quanotro-asset://", StringComparison.OrdinalIgnoreCase)) {
                SafeOpen.Link(owner, Strings, url);
                return;
            }
            string id = AssetId(url);
            if (id is null)
                return; // malformed id: simply not opened.
            string path;
            try {
                path = _app.AttachmentPath(id);
            } catch {
                return;
            }
            // HTML attachments open in the host's own HTML view when a handler is subscribed. With
            // none, they fall through to the file-link check and SafeOpen.File below.
            if (HtmlTabRules.IsHtmlFileName(path)) {
                Action<string, string> openHtml = OpenHtmlFileRequested;
                if (openHtml != null) {
                    openHtml(id, Path.GetFileName(path));
                    return;
                }
            }
            if (FileDrop.IsFileLoc(path)) {
                // A file-link resolves to its stored target: only a local folder is opened; anything else surfaces the missing-target notice and is never run.
                string dirTarget = FileDrop.FileLocTarget(path);
                if (!SafeOpen.IsLocalFolder(dirTarget)) {
                    ShortcutTargetMissing?.Invoke(dirTarget);
                    return;
                }
                path = dirTarget;
            }
            // Reached for ordinary attachments and for file-links whose target is a local folder.
            // Every failure in this method is swallowed, so the click simply does nothing.
            SafeOpen.File(owner, Strings, path);
        } catch {
        }
    }
    /// <summary>Render <paramref name="s"/> into the page through one openDoc message under a fresh revision. The coEdit JSON rides unwrapped.</summary>
    void PostShowing(Showing s, string coedit, uniffi.quanotro_ffi.EditBaseFfi baseOverride = null, Action beforeProperties = null) {
        // _lastContent is replaced first so a later Save sends the content now shown.
        _lastContent = s.Content;
        // Takes a fresh revision. baseOverride, when given, replaces the showing's own base for
        // that revision.
        int rev = BeginShowing(s.Id, baseOverride ?? s.Base);
        _permissionEditable = s.CanEdit;
        string undo = s.Undoable ? ",\"undoable\":true" : "";
        string flags = ",\"subnotes\":" + (s.Subnotes ? "true" : "false") + ",\"template\":" + (s.Template ? "true" : "false");
        string coEdit = coedit == null ? "" : ",\"coedit\":" + coedit;
        // Built by hand so the coedit text, already JSON, is embedded raw. Id and content go
        // through the serializer for escaping. With rev 7, no undo and no coedit this gives
        // {"type":"openDoc","docId":"d1","rev":7,"subnotes":false,"template":false,"content":"..."}.
        Post($"{{\"type\":\"openDoc\",\"docId\":{JsonSerializer.Serialize(s.Id)},\"rev\":{rev}{undo}{flags}{coEdit},\"content\":{JsonSerializer.Serialize(s.Content)}}}");
        // beforeProperties runs after openDoc is posted and before the properties, so anything it
        // posts reaches the page between the two.
        beforeProperties?.Invoke();
        SendProperties();
        // The read-only hold is cleared before PostEditable posts the editable state.
        _previewHeldReadOnly = false;
        PostEditable();
        StartDeferredClose();
    }
    /// <summary>Queue a save of the open document; the write runs on the worker and its outcome comes back through RaiseSave.</summary>
    void Save(LiveStamp stamp = null) {
        // Saves only on the editor page with a document open. The job carries _openRev so its base
        // token is looked up for the revision currently shown.
        if (!IsEditorPage || _docId == null)
            return;
        Enqueue(new SaveJob(_docId, _folderId, _title, _lastContent, NextSaveSeq(), _openRev, false, stamp, false));
    }
    void EnqueueStampOnly(string docId, LiveStamp stamp) {
        // A pending stamp-only job for the same document is superseded by the newest snapshot.
        SaveJob job = new(docId, null, null, null, NextSaveSeq(), _openRev, false, stamp, true);
        bool startWorker;
        lock (_queueLock) {
            // Only the tail job can be replaced. A body save queued after a stamp keeps its place,
            // so the order between stamps and body saves is kept.
            if (_pending.Count > 0 && _pending[^1] is { StampOnly: true } tail && tail.Id == docId)
                _pending[^1] = job;
            else
                _pending.Add(job);
            // _draining is set inside the lock, so at most one DrainSaves runs at a time. Only the
            // caller that flipped it starts the worker.
            startWorker = !_draining;
            _draining = true;
        }
        if (startWorker)
            _ = Task.Run(DrainSaves);
    }
    void Enqueue(SaveJob job) {
        bool startWorker;
        lock (_queueLock) {
            // A queued body save for the same document and revision is overwritten in place and
            // keeps its queue position. Stamp-only jobs never match.
            int index = _pending.FindIndex(j => !j.StampOnly && j.Id == job.Id && j.Rev == job.Rev);
            if (index >= 0)
                _pending[index] = job;
            else
                _pending.Add(job);
            startWorker = !_draining;
            _draining = true;
        }
        if (startWorker)
            _ = Task.Run(DrainSaves);
    }
    /// <summary>
    /// Saves content for a document that may no longer be shown. The given rev is used only if it
    /// still maps to docId; otherwise the newest remaining showing of docId is used. If none
    /// remains in the window, nothing is saved and false is returned.
    /// </summary>
    bool SaveReplacedShowing(string docId, int? rev, string title, string content, LiveStamp stamp = null) {
        if (!IsEditorPage)
            return false;
        int target;
        lock (_baseLock) {
            if (rev is int r && _showDoc.TryGetValue(r, out string shown) && shown == docId)
                target = r;
            else if (LatestShowingOf(docId) is int latest)
                target = latest;
            else
                return false;
        }
        // FolderId is null and ResolvePlace is true, so WriteSave takes the folder, and the title
        // when this one is null, from the stored metadata.
        var job = new SaveJob(docId, null, title, content, NextSaveSeq(), target, true, stamp, false);
        // While AwaitingFlush, unstamped saves are written synchronously on the calling thread
        // instead of queued. A failure there only sets FlushSaveFailed.
        if (AwaitingFlush && stamp is null) {
            try {
                WriteSave(job);
            } catch {
                FlushSaveFailed = true;
            }
        } else {
            Enqueue(job);
        }
        return true;
    }
    /// <summary>
    /// Sequence numbers rise across all documents and threads. WriteSave uses them to skip jobs
    /// older than one already written.
    /// </summary>
    long NextSaveSeq() => Interlocked.Increment(ref _saveSeq);
    /// <summary>
    /// Blocks the calling thread, polling every 10 ms until the save worker is idle. Returns false
    /// if the timeout passes first, and a zero timeout checks only once.
    /// </summary>
    internal bool WaitForSaves(TimeSpan timeout) {
        DateTime deadline = DateTime.UtcNow + timeout;
        while (true) {
            lock (_queueLock) {
                if (!_draining)
                    return true;
            }
            if (DateTime.UtcNow >= deadline)
                return false;
            Thread.Sleep(10);
        }
    }
    /// <summary>
    /// Takes jobs in FIFO order. _draining is cleared under the same lock that enqueuers check, so
    /// a job added just before the worker exits starts a new worker instead of being stranded.
    /// </summary>
    void DrainSaves() {
        while (true) {
            SaveJob job;
            lock (_queueLock) {
                if (_pending.Count == 0) {
                    _draining = false;
                    _inFlight = null;
                    return;
                }
                job = _pending[0];
                _pending.RemoveAt(0);
                // _inFlight records the body save being written so HasUnsaved still reports it
                // after it leaves _pending. Stamp-only jobs leave it null.
                _inFlight = job.StampOnly ? null : job.Id;
            }
            try {
                WriteSave(job);
            } catch (Exception ex) {
                // A failed job is reported, and the loop continues with the next one.
                RaiseSave(job.Id, ex);
            }
        }
    }
    /// <summary>
    /// Marshals the outcome to the view's dispatcher, where a null failure means success.
    /// Exceptions from the dispatch are swallowed.
    /// </summary>
    void RaiseSave(string docId, Exception failure) {
        if (_disposed)
            return;
        try {
            ((DispatcherObject)View).Dispatcher.BeginInvoke(new Action(() => {
                if (failure == null) {
                    SaveSucceeded?.Invoke(docId);
                    return;
                }
                SaveFailed?.Invoke(docId, failure);
            }));
        } catch {
        }
    }
    /// <summary>The one seam for body/document writes (queued saves, switch-flush saves).</summary>
    void WriteSave(SaveJob job) {
        if (job.StampOnly) {
            RunStampOnly(job);
            return;
        }
        bool merged;
        // _writeLock serializes queued and synchronous flush writes, so the sequence check, the
        // write and the _writtenSeq update happen as one step.
        lock (_writeLock) {
            var key = (job.Id, job.Rev);
            // When seq 12 for (d1, rev 5) has landed, a later-run seq 10 for the same pair is
            // skipped.
            if (_writtenSeq.TryGetValue(key, out long written) && job.Seq <= written)
                return; // a newer save of the same base already landed
            string folderId = job.FolderId;
            string title = job.Title;
            if (job.ResolvePlace) {
                // A replaced-showing save of a document whose metadata is gone is dropped, and no
                // success is raised.
                if (_app.DocumentMeta(job.Id) is not { } existing)
                    return;
                folderId = existing.folderId;
                title ??= existing.title;
            }
            // With no content in the job, the stored body is loaded and saved back.
            string body = job.Content ?? _app.LoadDocument(job.Id);
            uniffi.quanotro_ffi.EditSavedFfi saved;
            LiveStamp stamp = job.Stamp;
            if (stamp is not null) {
                // Waits up to five seconds on the co-edit call barrier before a stamped save.
                CoEditQueue.Calls.BarrierWait(TimeSpan.FromSeconds(5));
                try {
                    saved = _app.SaveDocumentBodyEditStamped(job.Id, body, GetBaseToken(job.Rev, job.Id), stamp.SessionId, stamp.Lineage, stamp.Snapshot);
                } catch (uniffi.quanotro_ffi.QuanotroException.NotFound) {
                    CoEditLog.Write("stamped save of " + job.Id + ": session gone, saved unstamped");
                    saved = _app.SaveDocumentBodyEditAfterLive(job.Id, body, GetBaseToken(job.Rev, job.Id), stamp.Lineage, stamp.Snapshot);
                }
            } else {
                // Unstamped saves pass folder and title, using an empty string for a missing
                // title.
                saved = _app.SaveDocumentEdit(job.Id, folderId, title ?? "", body, GetBaseToken(job.Rev, job.Id));
            }
            _writtenSeq[key] = job.Seq;
            // The returned base becomes the revision's new base, so the next save of this showing
            // builds on it.
            SetBase(job.Rev, job.Id, saved.@base);
            merged = saved.merged;
        }
        // Success is raised after leaving _writeLock.
        RaiseSave(job.Id, null);
        if (SheetSessions.IsLive(job.Id)) {
            try {
                ((DispatcherObject)View).Dispatcher.BeginInvoke(new Action(() => SheetDocChanges.Raise(job.Id, null)));
            } catch {
                // Window already torn down.
            }
        }
        // A merged save hands off to OnMergedSave, which folds a live session or checks whether to
        // reload.
        if (merged)
            OnMergedSave(job.Id);
        if (merged || (IsConflicted?.Invoke(job.Id) ?? false))
            ConflictsMayHaveChanged?.Invoke();
    }
    /// <summary>The open flow's revision protocol, in one place: every (re)post takes a fresh id and the host remembers which document that id shows (_showDoc). Writers resolve their edit base by that same id; old entries age out of the window, and a write carrying one of those revisions falls back to the newest showing of its own document.</summary>
    int BeginShowing(string id, uniffi.quanotro_ffi.EditBaseFfi editBase) {
        lock (_baseLock) {
            int rev = ++_openRev;
            _showDoc[rev] = id;
            if (editBase is not null)
                _bases[rev] = editBase;
            // Keeps the last eight revisions. At rev 12, entries 4 and below are dropped, leaving
            // 5 through 12.
            foreach (int old in _showDoc.Keys.Where(k => k <= rev - ShowingsKept).ToList()) {
                _showDoc.Remove(old);
                _bases.Remove(old);
            }
            return rev;
        }
    }
    /// <summary>
    /// The caller must hold _baseLock, because this reads _showDoc without locking.
    /// </summary>
    int? LatestShowingOf(string id) {
        int? latest = null;
        foreach (var (rev, shown) in _showDoc) {
            if (shown == id && (!latest.HasValue || rev > latest.Value))
                latest = rev;
        }
        return latest;
    }
    /// <summary>
    /// Falls back to the newest showing of the same document when rev has aged out or now shows
    /// another document. Null means no base is known, for example when the document is not among
    /// the remembered showings.
    /// </summary>
    string GetBaseToken(int rev, string id) {
        lock (_baseLock) {
            if (!_showDoc.TryGetValue(rev, out string shown) || shown != id) {
                if (LatestShowingOf(id) is int latest)
                    rev = latest;
                else
                    return null;
            }
            return _bases.TryGetValue(rev, out uniffi.quanotro_ffi.EditBaseFfi editBase) ? editBase.token : null;
        }
    }
    /// <summary>
    /// Uses the same fallback as GetBaseToken. A null base removes the entry instead of storing
    /// null.
    /// </summary>
    void SetBase(int rev, string id, uniffi.quanotro_ffi.EditBaseFfi editBase) {
        lock (_baseLock) {
            if (!_showDoc.TryGetValue(rev, out string shown) || shown != id) {
                if (LatestShowingOf(id) is int latest)
                    rev = latest;
                else
                    return;
            }
            if (editBase is null) {
                _bases.Remove(rev);
                return;
            }
            _bases[rev] = editBase;
        }
    }
    /// <summary>
    /// Only the currently open revision counts. If it shows another document or has no base, the
    /// result is null.
    /// </summary>
    uniffi.quanotro_ffi.EditBaseFfi CurrentBase(string id) {
        lock (_baseLock) {
            return _showDoc.TryGetValue(_openRev, out string shown) && shown == id && _bases.TryGetValue(_openRev, out uniffi.quanotro_ffi.EditBaseFfi editBase) ? editBase : null;
        }
    }
    /// <summary>
    /// Counts the job being written and queued body saves. Stamp-only jobs never make a document
    /// count as unsaved.
    /// </summary>
    bool HasUnsaved(string id) {
        lock (_queueLock) {
            return _inFlight == id || _pending.Any(j => j.Id == id && !j.StampOnly);
        }
    }
    /// <summary>
    /// Posts to the dispatcher because this is reached from the save worker thread.
    /// </summary>
    void OnMergedSave(string id) {
        try {
            ((DispatcherObject)View).Dispatcher.BeginInvoke(new Action(() => {
                if (IsLive(id)) {
                    RequestFold();
                    return;
                }
                _ = ReloadIfRemotelyChangedAsync();
            }));
        } catch {
        }
    }
    async Task ReloadIfRemotelyChangedAsync() {
        if (_disposed || !_ready || !IsEditorPage || _openDocInFlight || _docId is not { } id)
            return;
        if (IsLive(id)) {
            _aiReloadPending = false;
            RefreshLiveChrome(id);
            RequestFold();
            return;
        }
        // Within RemoteReloadGuard of a local edit, the reload waits until the guard elapses plus
        // 50 ms. _reloadDeferred collapses repeat requests into that one wait.
        TimeSpan sinceEdit = DateTime.UtcNow - _lastLocalEditAt;
        if (sinceEdit < RemoteReloadGuard) {
            if (_reloadDeferred)
                return;
            _reloadDeferred = true;
            await Task.Delay(RemoteReloadGuard - sinceEdit + TimeSpan.FromMilliseconds(50));
            _reloadDeferred = false;
            await ReloadIfRemotelyChangedAsync();
            return;
        }
        // Pending local saves take precedence, and no reload happens while any exist.
        if (HasUnsaved(id))
            return;
        uniffi.quanotro_ffi.EditLoadFfi loaded = await Task.Run(() => {
            try {
                return _app.LoadDocumentForEdit(id);
            } catch {
                return null;
            }
        });
        // Rechecked after the load because the user may have switched documents or started opening
        // one meanwhile.
        if (loaded is null || _disposed || _docId != id || _openDocInFlight)
            return;
        // If an edit or save arrived during the load, the whole check restarts.
        if (DateTime.UtcNow - _lastLocalEditAt < RemoteReloadGuard || HasUnsaved(id)) {
            _ = ReloadIfRemotelyChangedAsync();
            return;
        }
        string known = CurrentBase(id)?.token;
        // A matching token means nothing changed remotely, so only the stored base record is
        // refreshed.
        if (known != null && known == loaded.@base.token) {
            SetBase(_openRev, id, loaded.@base);
            _aiReloadPending = false;
            return;
        }
        bool undoable = _aiReloadPending;
        _aiReloadPending = false;
        // _lastContent is cleared before SendOpenDoc posts the reloaded note. A pending AI reload
        // makes that post undoable.
        _lastContent = null;
        await SendOpenDoc(undoable, null, false);
    }
    async Task CheckDiskStampAsync() {
        // Compares the disk stamp with the last one seen, either the live-session stamp or the
        // base's stamp, and reloads on a change. _polling stops overlapping polls from stacking,
        // and with no known stamp nothing is polled.
        if (_polling || _disposed || !_ready || !IsEditorPage || _openDocInFlight || _docId is not { } id)
            return;
        bool live = IsLive(id);
        string known = live ? _liveSeenStamp : CurrentBase(id)?.stamp;
        if (known == null)
            return;
        _polling = true;
        string stamp;
        try {
            stamp = await Task.Run(() => {
                try {
                    return _app.DocDiskStamp(id);
                } catch {
                    return null;
                }
            });
        } finally {
            // Reset in finally so a failed poll cannot block later ones.
            _polling = false;
        }
        if (stamp == null || stamp == known || _disposed || _docId != id)
            return;
        if (IsLive(id))
            _liveSeenStamp = stamp;
        await ReloadIfRemotelyChangedAsync();
    }
    void AnnounceEditing(string docId) {
        // Clears the previous announcement before setting a new one, so at most one document is
        // announced. Passing null only clears it, and app errors are ignored.
        if (_announced == docId)
            return;
        string previous = _announced;
        if (previous != null) {
            _announced = null;
            try {
                _app.SetEditingDoc(previous, false);
            } catch {
            }
        }
        if (!IsEditorPage || _disposed || docId == null)
            return;
        _announced = docId;
        try {
            _app.SetEditingDoc(docId, true);
        } catch {
        }
    }
    public async void PresenceChanged() {
        if (_disposed || !_ready || !IsEditorPage || _docId is not { } id)
            return;
        List<(string, string)> editors;
        try {
            editors = await Task.Run(() => _app.DocEditors(id).Select(e => (PresenceName(e), e.deviceId)).ToList());
        } catch {
            return;
        }
        // The editor list is compared in order with the last one sent, so repeat notifications
        // with the same editors post nothing.
        if (_disposed || _docId != id || editors.SequenceEqual(_sentPresence))
            return;
        _sentPresence = editors;
        Post(JsonSerializer.Serialize(new {
            type = "setPresence",
            docId = id,
            editors = editors.Select(e => new { name = e.Item1, deviceId = e.Item2 })
        }));
    }
    /// <summary>
    /// Gives the device name with the user in parentheses, such as "PC(user1)", or the device
    /// alone. Without a device it gives the user name, which may be empty.
    /// </summary>
    internal static string PresenceName(uniffi.quanotro_ffi.DocEditorFfi e) {
        bool hasDevice = e.deviceName.Length > 0;
        bool hasUser = e.userName.Length > 0;
        if (hasDevice)
            return hasUser ? e.deviceName + "(" + e.userName + ")" : e.deviceName;
        return e.userName;
    }
    public Action<string, string> DocumentRenamed { get; set; }
    public Action<string, string> DocumentRenaming { get; set; }
    public Action<string> DatabaseCreated { get; set; }
    public Action<string> NotesAdopted { get; set; }
}
