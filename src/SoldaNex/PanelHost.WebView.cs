/*
 * Runs one WebView2 page and is its only link to the core: InitAsync builds the view on one
 * environment shared by all panels, maps the page bundle, registers the asset scheme handler and
 * the message handler, then navigates to a URL chosen by the page kind. After that the host sends
 * JSON messages through Post, and only to a page marked ready; theme and shortcut messages are
 * also stored when they are set. Opening, clearing and reloading bump generation counters
 * (_openGen, PageGeneration), so continuations that finish late can see they are stale. Asset
 * files are read on the thread pool and answered on the UI thread. The static
 * CloseLiveSessionsBlocking gathers live editing sessions from every host for shutdown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;

namespace SoldaNex {
    // One WebView2 panel: the editor, the graph, the dashboard or a database page.
    internal sealed partial class PanelHost : IDisposable {
        /// <summary>
        /// Returns false only when force is off and some application reports uncovered own
        /// operations for its sessions; in that case every host keeps its sessions. Otherwise it
        /// detaches the sessions from all hosts, closes them in parallel and returns true, even
        /// when the time budget runs out.
        /// </summary>
        internal static bool CloseLiveSessionsBlocking(
            IEnumerable<PanelHost> hosts,
            TimeSpan budget,
            bool force) {
            var list = hosts.ToList();
            // Sessions come from the live slot, the close-after-showing slot and the deferred
            // closes. Nulls and id 0 are dropped, and Distinct makes a session held by two hosts
            // close only once.
            var sessions = list
                .SelectMany(h => new[] { h._liveSession, h._closeAfterShowing }
                    .Concat(h._deferredCloses.Select(p => p.Item1)))
                .Where(s => s != null && s.SessionId != 0)
                .Select(s => s!)
                .Distinct()
                .ToList();
            // With no sessions there is nothing that could be lost, so shutdown may go ahead.
            if (sessions.Count == 0) return true;

            if (!force) {
                // One activity check per application; the group key is only the handle for the call.
                foreach (var group in sessions.GroupBy(s => s.App)) {
                    try {
                        // Returning here happens before any host is changed, so the caller can ask
                        // again later or call with force set.
                        if (group.Key.CoeditHasUncoveredOwnOps(group.Select(s => s.SessionId).ToArray())) {
                            return false;
                        }
                    } catch {
                        // A failed check falls through to the closes below.
                    }
                }
            }

            // Every host gives up its references before the closes start, so no host still points
            // at a session that is being closed.
            foreach (var h in list) {
                h.TakeLiveSession();
                h._closeAfterShowing = null;
            }
            // Each CloseInCore runs on the thread pool so slow closes overlap. The wait is bounded
            // by the budget; after a timeout the close tasks keep running and the timeout is only
            // logged.
            var tasks = sessions.Select(s => Task.Run(s.CloseInCore)).ToArray();
            try {
                // WaitAll throws when a close task faults; the empty catch swallows that, and the
                // result is still true.
                if (!Task.WaitAll(tasks, budget)) {
                    CoEditLog.Write(
                        $"blocking close ran out of time with {sessions.Count} session(s)");
                }
            } catch {
            }
            return true;
        }

        private readonly List<TaskCompletionSource<bool>> _schemaFpWaiters =
            new List<TaskCompletionSource<bool>>();
        private readonly List<string> _pendingApplies = new List<string>();
        private readonly List<TaskCompletionSource<bool>> _foldSlotWaiters =
            new List<TaskCompletionSource<bool>>();
        private bool IsEditorPage => _page == PanelPage.Editor;

        public string? CurrentDocId => _docId;

        /// <summary>
        /// Raised by Reload, so work started for an earlier load of the page can tell the page has
        /// been replaced.
        /// </summary>
        internal int PageGeneration { get; private set; }

        /// <summary>
        /// Yields null after Dispose and whenever reading CoreWebView2 throws, so callers test for
        /// null instead of catching.
        /// </summary>
        private CoreWebView2? Core {
            get {
                if (_disposed) return null;
                try { return View.CoreWebView2; } catch { return null; }
            }
        }

        /// <summary>
        /// Presence, disk polling, sheet hooks and the live session are wound down first. Only then
        /// are _disposed and _ready set, which makes late continuations such as asset answers and
        /// dashboard replies stop. Errors from disposing the view are ignored.
        /// </summary>
        public void Dispose() {
            AnnounceEditing(null);
            _diskPoll?.Stop();
            UnhookSheetChanges();
            CloseLiveOnDispose();
            _disposed = true;
            _ready = false;
            try { View.Dispose(); } catch { }
        }

        public WebView2 View { get; } = new WebView2();
        private string _title = "";
        /// <summary>
        /// _editable is the reading or editing mode set through SetEditable; _permissionEditable is
        /// the right reported by the core. PostEditable tells the page it may edit only when both
        /// are true.
        /// </summary>
        private bool _editable = true;
        private bool _permissionEditable = true;
        // Where the tag line is drawn for the open note.
        public string TagLinePosition = "after_title";
        public string LinkAuthor = "";
        public string DefaultAuthor = "";
        private readonly object _queueLock = new object();
        /// <summary>
        /// Queued save jobs. SaveNow and UpdateTitle change this list only while holding
        /// _queueLock.
        /// </summary>
        private readonly List<SaveJob> _pending = new List<SaveJob>();

        /// <summary>
        /// Reset only when ShowDoc opens a different document; reopening the same one keeps it.
        /// </summary>
        private System.Collections.Generic.List<(string docId, string actorId)> _sentPresence =
            new System.Collections.Generic.List<(string, string)>();

        private readonly object _writeLock = new object();
        private readonly Dictionary<(string Id, int Rev), long> _writtenSeq =
            new Dictionary<(string, int), long>();

        private readonly Dictionary<int, string> _showDoc = new Dictionary<int, string>();

        private readonly Dictionary<int, uniffi.quanotro_ffi.EditBaseFfi> _bases =
            new Dictionary<int, uniffi.quanotro_ffi.EditBaseFfi>();
        private readonly object _baseLock = new object();
        private readonly List<(CoEditSession Session, Task Close)> _deferredCloses =
            new List<(CoEditSession, Task)>();
        private Task _liveCallbacks = Task.CompletedTask;
        private DateTime _lastLocalEditAt = DateTime.MinValue;
        private readonly Dictionary<int, TaskCompletionSource<bool>> _flushWaiters =
            new Dictionary<int, TaskCompletionSource<bool>>();
        private readonly Dictionary<string, string> _schemaBase =
            new Dictionary<string, string>(StringComparer.Ordinal);
        private int _schemaBasePage = -1;
        // The live sheets per viewed document, and the in-flight sheet I/O by request id.
        private readonly SheetSessions _sheetSessions = new SheetSessions();
        private readonly Dictionary<int, SheetIoWaiter> _sheetIoWaiters =
            new Dictionary<int, SheetIoWaiter>();

        /// <summary>
        /// The page kind is chosen in a fixed order: database, then dashboard, then graph, then
        /// editor. A databaseId together with graph set to true still gives a database page.
        /// </summary>
        public PanelHost(QuanotroApp app, bool graph = false, string? databaseId = null, bool dashboard = false) {
            _app = app;
            _databaseId = databaseId;
            _page = databaseId != null ? PanelPage.Database : dashboard ? PanelPage.Dashboard : graph ? PanelPage.Graph : PanelPage.Editor;

            // Repaint once whenever the view becomes visible.
            View.IsVisibleChanged += (_, e) =>
            {
                // Only a change to visible triggers the redraw; hiding the view does nothing.
                if (e.NewValue is bool shown && shown) RepaintAfterShown();
            };
        }

        // Nudges the view's size by one pixel for a moment so the surface redraws.
        private void RepaintAfterShown() {
            // While a nudge is pending or running, further visibility changes do nothing. This
            // keeps the saved margin the original one and not an already nudged value.
            if (_repaintNudged) return;
            // ContextIdle waits until layout and input are done. The state is checked again
            // because the view may have been disposed or hidden in the meantime.
            View.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                if (_disposed || _repaintNudged || !View.IsVisible) return;
                _repaintNudged = true;
                var margin = View.Margin;
                // One extra pixel at the bottom changes the layout size and forces a redraw. After
                // 120 ms the timer restores the saved margin and stops itself on its first tick,
                // so it runs only once.
                View.Margin = new Thickness(margin.Left, margin.Top, margin.Right, margin.Bottom + 1);
                var restore = new DispatcherTimer(TimeSpan.FromMilliseconds(120), DispatcherPriority.Background,
                    (s, _) => {
                        ((DispatcherTimer)s!).Stop();
                        View.Margin = margin;
                        _repaintNudged = false;
                    }, View.Dispatcher);
                restore.Start();
            }));
        }

        /// <summary>
        /// Runs at most once; _initStarted is set before the first await, so a second call made
        /// during the awaits returns at once. _disposed is checked after each await because Dispose
        /// may run while one is pending. Navigation comes last, so the handlers and scripts are in
        /// place before the first document loads.
        /// </summary>
        public async Task InitAsync() {
            if (_initStarted || _disposed) return;
            _initStarted = true;
            _env = await SharedEnvAsync();
            if (_disposed) return;
            await View.EnsureCoreWebView2Async(_env);
            var core = Core;
            if (core == null) return;

            // All panels come from one bundle folder.
            string folder = Path.Combine(AppContext.BaseDirectory, "editor-dist");
            // The page's origin is a virtual https host backed by the editor-dist folder beside
            // the executable.
            core.SetVirtualHostNameToFolderMapping("quanotro-editor", folder,
                CoreWebView2HostResourceAccessKind.Allow);
            // Without this filter WebView2 does not raise WebResourceRequested for the asset
            // scheme, and OnAssetRequested never runs.
            core.AddWebResourceRequestedFilter("quanotro-asset://*",
                CoreWebView2WebResourceContext.All);
            core.WebResourceRequested += OnAssetRequested;
            EditorNetworkGuard.Install(core, _env, OpenExternal);
            core.WebMessageReceived += OnMessage;
            View.GotFocus += (_, _) => Focused?.Invoke();
            core.Settings.IsZoomControlEnabled = false;
            // Scripts added on document creation run on every later document too, including those
            // loaded by Reload.
            await core.AddScriptToExecuteOnDocumentCreatedAsync(ReadingKeyScript);
            if (_disposed) return;
            await core.AddScriptToExecuteOnDocumentCreatedAsync(PlainPasteKeyScript);
            if (_disposed) return;
            // The editor polls the disk for changes to the open document and its sheets.
            if (IsEditorPage) {
                // Only the editor page polls. A failure in the disk check is swallowed so the
                // timer keeps ticking, and the sheets are still checked on that tick.
                _diskPoll = new DispatcherTimer { Interval = DiskPollInterval };
                _diskPoll.Tick += async (_, _) => {
                    try { await CheckDiskStampAsync(); } catch { }
                    CheckSheetSessions(false);
                };
                _diskPoll.Start();
            }
            core.Navigate(PageUrl);
        }

        /// <summary>
        /// The fragment selects the page. The database id is escaped, so an id "a b" gives
        /// "#database:a%20b".
        /// </summary>
        private string PageUrl => "https://quanotro-editor/index.html" + _page switch {
            PanelPage.Graph => "#graph",
            PanelPage.Dashboard => "#dashboard",
            PanelPage.Database => "#database:" + Uri.EscapeDataString(_databaseId!),
            _ => "",
        };

        // Re-creates the page from a fresh load.
        public void Reload() {
            // Does nothing before InitAsync or after Dispose. Clearing _ready holds back pushes
            // until the page is marked ready again, and dropping _lastContent keeps content from
            // the earlier load from being reused.
            if (!_initStarted || Core is not { } core) return;
            _ready = false;
            _lastContent = null;
            PageGeneration++;
            try { core.Navigate(PageUrl); } catch { }
        }

        // The one environment all panels share, with the asset scheme registered on it.
        internal static Task<CoreWebView2Environment> SharedEnvironmentAsync() => SharedEnvAsync();
        /// <summary>
        /// The first check runs without the lock as a fast path. The check is repeated under
        /// _envLock, so callers that arrive together on first use still create only one
        /// environment.
        /// </summary>
        private static async Task<CoreWebView2Environment> SharedEnvAsync() {
            if (_sharedEnv != null) return _sharedEnv;
            await _envLock.WaitAsync();
            try {
                if (_sharedEnv == null) {
                    // The asset scheme is treated as a secure, authority-style scheme, and only
                    // the editor origin may load from it.
                    var scheme = new CoreWebView2CustomSchemeRegistration(AssetScheme) {
                        TreatAsSecure = true,
                        HasAuthorityComponent = true,
                        AllowedOrigins = new List<string> { EditorOrigin },
                    };
                    var options = new CoreWebView2EnvironmentOptions(
                        null, null, null, false, new List<CoreWebView2CustomSchemeRegistration> { scheme });
                    string profile = UserDataFolder();
                    // A null browser folder makes WebView2 use the installed runtime; the profile
                    // path decides where its data is kept.
                    _sharedEnv = await CoreWebView2Environment.CreateAsync(null, profile, options);
                }
                return _sharedEnv;
            } finally { _envLock.Release(); }
        }

        // The WebView2 profile lives under LocalAppData; a profile left beside the
        // executable by an older build is moved there once.
        private static string UserDataFolder() {
            // The old profile is moved only when the target does not exist yet and a source folder
            // does; the first sibling folder found is the one moved. A failed move is logged to a
            // temp file, and the target path is still returned.
            string dotted = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "com.quanotro.app", "WebView2");
            string siblingQuanotro = Path.Combine(AppContext.BaseDirectory, "quanotro.exe.WebView2");
            string siblingHanNote = Path.Combine(AppContext.BaseDirectory, "HanNote.exe.WebView2");
            string source = Directory.Exists(siblingQuanotro)
                ? siblingQuanotro
                : siblingHanNote;
            try {
                if (!Directory.Exists(dotted) && Directory.Exists(source)) {
                    Directory.CreateDirectory(Path.GetDirectoryName(dotted)!);
                    Directory.Move(source, dotted);
                }
            } catch (Exception e) {
                try {
                    File.AppendAllText(Path.Combine(Path.GetTempPath(), "quanotro-crash.log"),
                        $"WEBVIEW2 PROFILE MOVE FAILED ({source} -> {dotted}): {e}\n");
                } catch { }
            }
            return dotted;
        }

        // Serve quanotro-asset://<id> from the core's asset table. Reads run on the
        // threadpool; the answer is set on the UI thread.
        private void OnAssetRequested(object? sender, CoreWebView2WebResourceRequestedEventArgs e) {
            // URIs that are not asset URIs return without a deferral, so WebView2 handles them as
            // usual.
            string? id = AssetId(e.Request.Uri);
            if (id == null) return;
            // The deferral holds the request open until deferral.Complete runs in the UI-thread
            // continuation below.
            var deferral = e.GetDeferral();
            var app = _app;
            string? range = null;
            try {
                if (e.Request.Headers.Contains("Range"))
                    range = e.Request.Headers.GetHeader("Range");
            } catch { range = null; }
            // The Range header is read from the event args before this point, on the thread that
            // raised the event; only file work happens on the thread pool.
            _ = Task.Run(() => {
                try {
                    // An id that the core cannot resolve gives 404 with an empty body.
                    var got = AssetOpen(app, id);
                    if (got == null)
                        return new AssetAnswer(AssetAnswerKind.Status, 404, null, null,
                            Array.Empty<byte>());
                    var (asset, path) = got.Value;
                    long size = new FileInfo(path).Length;
                    long from = 0, to = size - 1;
                    bool ranged = false;
                    // Only the first range of a multi-range header is used. For a 1000-byte file:
                    // "bytes=0-99" gives 0..99; "bytes=-100" gives 900..999; "bytes=500-" gives
                    // 500..999; "bytes=900-5000" is clamped to 900..999. A start past the end,
                    // such as "bytes=2000-", leaves from > to, and the whole file is sent.
                    if (range != null && range.StartsWith("bytes=", StringComparison.OrdinalIgnoreCase)) {
                        var parts = range.Substring(6).Split(',')[0].Split('-');
                        if (parts.Length == 2) {
                            if (long.TryParse(parts[0], out var f) && long.TryParse(parts[1], out var t)) {
                                from = f; to = t;
                            } else if (parts[0] == "" && long.TryParse(parts[1], out var suffix)) {
                                from = Math.Max(0, size - suffix);
                            } else if (parts[1] == "" && long.TryParse(parts[0], out var open)) {
                                from = open;
                            }
                            to = Math.Min(to, size - 1);
                            if (from <= to) ranged = true;
                        }
                    }
                    // A missing, malformed or unsatisfiable range falls back to the whole file
                    // with status 200.
                    if (!ranged) {
                        from = 0; to = size - 1;
                    }
                    long length = to - from + 1;
                    // Sharing ReadWrite and Delete keeps this read from blocking a writer that
                    // replaces or removes the file at the same time.
                    using var stream = new FileStream(path, FileMode.Open, FileAccess.Read,
                        FileShare.ReadWrite | FileShare.Delete);
                    stream.Seek(from, SeekOrigin.Begin);
                    var buf = new byte[length];
                    int filled = 0;
                    // Read may return fewer bytes than asked, so it loops until the buffer is full
                    // or end of file. If the file shrank, only the bytes read are sent.
                    while (filled < length) {
                        int n = stream.Read(buf, filled, (int)(length - filled));
                        if (n == 0) break;
                        filled += n;
                    }
                    return new AssetAnswer(AssetAnswerKind.Status,
                        ranged ? 206 : 200,
                        MimeFor(asset.name), asset.name,
                        filled == buf.Length ? buf : buf[..filled], from, size);
                } catch {
                    // Any failure while opening or reading gives 500 with an empty body.
                    return new AssetAnswer(AssetAnswerKind.Status, 500, null, null,
                        Array.Empty<byte>());
                }
            }).ContinueWith(t => {
                // This continuation runs on the synchronization context that raised the event, the
                // UI thread, where the response is built and assigned.
                try {
                    if (!_disposed) {
                        var ans = t.Result;
                        CoreWebView2WebResourceResponse resp;
                        // An answer with an empty body gets a status-only response that must not
                        // be cached.
                        if (ans.Bytes.Length > 0) {
                            var stream = new MemoryStream(ans.Bytes);
                            var h = AssetCacheControl + "\r\n" +
                                    "Content-Type: " + ans.Mime + "\r\n" +
                                    "X-Content-Type-Options: nosniff\r\n" +
                                    "Cross-Origin-Resource-Policy: same-origin\r\n" +
                                    "Accept-Ranges: bytes\r\n" +
                                    "Content-Disposition: inline; filename=\"" + ans.Name + "\"\r\n" +
                                    "Content-Length: " + ans.Bytes.Length + "\r\n";
                            if (ans.Status == 206) {
                                // Report the range we read and the file's size
                                h += "Content-Range: bytes " + ans.From + "-" + (ans.From + ans.Bytes.Length - 1) + "/" + ans.Total + "\r\n";
                            }
                            resp = Core!.Environment.CreateWebResourceResponse(
                                stream, (int)ans.Status,
                                ans.Status == 206 ? "Partial Content" : "OK",
                                h);
                        } else
                            resp = Core!.Environment.CreateWebResourceResponse(
                                null, (int)ans.Status, ans.Status == 404 ? "Not Found" : "Error",
                                "Cache-Control: no-store\r\nContent-Length: 0");
                        e.Response = resp;
                    }
                } catch { }
                // Completed on every path, including after Dispose or a throw while building the
                // response, so the request is never left pending.
                deferral.Complete();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private static string? AssetId(string uri) {
            const string prefix = "quanotro-asset://";
            if (!uri.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return null;
            string rest = uri.Substring(prefix.Length);
            int cut = rest.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0) rest = rest.Substring(0, cut);
            rest = rest.TrimEnd('/');
            return rest.Length == 0 ? null : Uri.UnescapeDataString(rest);
        }

        /// <summary>
        /// Chosen by the lowercased extension of the asset's name, not of its path on disk; unknown
        /// extensions get application/octet-stream.
        /// </summary>
        private static string MimeFor(string path) =>
            Path.GetExtension(path).ToLowerInvariant() switch {
                ".png" => "image/png",
                ".jpg" or ".jpeg" => "image/jpeg",
                ".gif" => "image/gif",
                ".webp" => "image/webp",
                ".svg" => "image/svg+xml",
                ".bmp" => "image/bmp",
                ".ico" => "image/x-icon",
                ".heic" => "image/heic",
                ".avif" => "image/avif",
                ".pdf" => "application/pdf",
                ".txt" or ".md" or ".markdown" => "text/plain; charset=utf-8",
                ".json" => "application/json",
                ".csv" => "text/csv",
                ".htm" or ".html" => "text/html",
                ".mp4" => "video/mp4",
                ".webm" => "video/webm",
                ".mov" => "video/quicktime",
                ".mp3" => "audio/mpeg",
                ".wav" => "audio/wav",
                ".m4a" => "audio/mp4",
                _ => "application/octet-stream",
            };

        // Open a document in this panel.
        public async void ShowDoc(string docId, string? folderId, string title, string? propsJson) {
            // All state is set before the await, so calls made while the open is in flight already
            // see the new document.
            if (docId != _docId) _sentPresence = new System.Collections.Generic.List<(string, string)>();
            _aiReloadPending = false;
            _docId = docId;
            AnnounceEditing(docId);
            _folderId = folderId;
            _title = title;
            _propsJson = propsJson;
            _lastContent = null;
            await SendOpenDoc(false, null, false);
        }

        // The open document may have been rewritten on disk: reload it if it changed,
        // and refresh its sheets and the page's tree.
        public void ReloadFromDisk(bool byAI = false) {
            // Without an open document there is nothing to refresh. A change made by AI to a
            // document not in live editing is only flagged here.
            if (_docId == null) return;
            if (byAI && !IsLive(_docId)) _aiReloadPending = true;
            ReloadIfRemotelyChangedAsync();
            CheckSheetSessions(true);
            DatabasesChanged();
        }

        // A structural change elsewhere: let the page refresh its tree.
        // Graph and dashboard pages do not take this message.
        public void DatabasesChanged() {
            // Only a ready editor or database page is told.
            if (_ready && _page != PanelPage.Graph && _page != PanelPage.Dashboard)
                Post("{\"type\":\"databasesChanged\"}");
        }

        // Tells a dashboard page to refresh.
        public void DashboardChanged() {
            if (_ready && _page == PanelPage.Dashboard)
                Post("{\"type\":\"dashboardChanged\"}");
        }

        // dashboardGet / dashboardQuery / other dashboard reads: the page asks, the host
        // runs the core read off the UI thread and echoes the page's requestId.
        private async Task AnswerDashboardRead(string type, System.Text.Json.JsonElement root) {
            // A request without a numeric requestId is dropped and gets no answer; a missing spec
            // becomes "".
            if (!root.TryGetProperty("requestId", out var ridEl) || ridEl.ValueKind != System.Text.Json.JsonValueKind.Number) return;
            int requestId = ridEl.GetInt32();
            var spec = root.TryGetProperty("spec", out var specEl) && specEl.ValueKind == System.Text.Json.JsonValueKind.String ? specEl.GetString()! : "";
            // The bucket edges the page sends back.
            var edges = new List<long>();
            // Integer edges are taken as they are; other numbers are truncated, so 2.7 becomes 2.
            if (root.TryGetProperty("edges", out var edgesEl) && edgesEl.ValueKind == System.Text.Json.JsonValueKind.Array)
                foreach (var e in edgesEl.EnumerateArray()) if (e.TryGetInt64(out var v)) edges.Add(v); else edges.Add((long)e.GetDouble());
            // Days, one slot per entry; a missing value becomes "" so the slots keep their order.
            var days = new List<string>();
            if (root.TryGetProperty("days", out var daysEl) && daysEl.ValueKind == System.Text.Json.JsonValueKind.Array)
                foreach (var d in daysEl.EnumerateArray()) days.Add(d.GetString() ?? "");
            string? data;
            // The core read runs on the thread pool, and any exception becomes a null result. A
            // type that is neither dashboardGet nor dashboardQuery runs the bucket query.
            try { data = await Task.Run(() => type switch {
                    "dashboardGet" => (string?)_app.DashboardGet(),
                    "dashboardQuery" => (string?)_app.DashboardQuery(spec, edges.ToArray(), days.ToArray()),
                    _ => (string?)_app.DashboardQueryBucket(spec, edges.ToArray(), days.ToArray())
                }); } catch { data = null; }
            if (_disposed) return;
            var answerType = type == "dashboardGet" ? "dashboardResult" : type == "dashboardQuery" ? "dashboardData" : "dashboardItems";
            // A failed query answers with an "unavailable" payload instead of nothing.
            var unavailable = (object?)data ?? (type == "dashboardGet" ? null : "{\"kind\":\"unavailable\"}");
            // data goes out as a JSON string and not as a nested object, so the page parses it
            // itself. A failed dashboardGet sends null; a failed query sends the unavailable
            // marker string.
            Post(System.Text.Json.JsonSerializer.Serialize(new { type = answerType, requestId, data = unavailable }));
        }

        // dashboardSave: the page hands its whole widget array back and the host persists it,
        // answers with dashboardAck for the same requestId, then raises DashboardSaved.
        private async Task AnswerDashboardSave(System.Text.Json.JsonElement root) {
            // A request without both a numeric requestId and a widgets array is ignored without an
            // answer.
            if (!root.TryGetProperty("requestId", out var ridEl) || ridEl.ValueKind != System.Text.Json.JsonValueKind.Number) return;
            if (!root.TryGetProperty("widgets", out var widgetsEl) || widgetsEl.ValueKind != System.Text.Json.JsonValueKind.Array) return;
            int requestId = ridEl.GetInt32();
            var widgets = widgetsEl.EnumerateArray().Select(x => x.GetString() ?? "").ToArray();
            // The arrangement the page edited; absent or null still saves.
            string? baseJson = root.TryGetProperty("base", out var baseEl) && baseEl.ValueKind == System.Text.Json.JsonValueKind.String ? baseEl.GetString() : null;
            string? error = null;
            // A failed save does not throw here: its message goes back in the ack with ok set to
            // false.
            try { await CoreWrites.RunAsync(() => _app.DashboardSave(widgets, baseJson)); }
            catch (Exception ex) { error = ex.Message; }
            if (_disposed) return;
            Post(System.Text.Json.JsonSerializer.Serialize(new { type = "dashboardAck", requestId, ok = error == null, error }));
            // DashboardSaved is raised after every ack, also after a failed save; exceptions from
            // its handler are swallowed.
            try { DashboardSaved?.Invoke(); } catch { }
        }

        // Raised after a dashboard save.
        public Action? DashboardSaved { get; set; }

        // Properties of the open document changed elsewhere: push them to the page
        // unless they are the same as what it already has.
        public void UpdateSyncedProperties(string docId, string propsJson) {
            // A push for another document is stale. SameJson compares parsed structure, so a
            // change only in key order or whitespace does not resend the properties.
            if (docId != _docId || SameJson(_propsJson, propsJson)) return;
            _propsJson = propsJson;
            SendProperties();
        }

        internal static bool SameJson(string? a, string? b) {
            // JsonNode.DeepEquals compares the parsed trees; if parsing throws, plain string
            // equality decides.
            try { return JsonNode.DeepEquals(ParseNode(a), ParseNode(b)); } catch { return a == b; }
        }

        public void PushProperties(string title, string? propsJson) {
            // Unlike UpdateSyncedProperties, this neither checks the document id nor compares with
            // what the page already has.
            _title = title;
            _propsJson = propsJson;
            SendProperties();
        }

        // The UI language and its strings, sent to a ready page.
        private void SendLocale() {
            // A page that is not ready gets no locale, and a failure reading the strings or
            // posting is ignored.
            if (!_ready) return;
            try {
                Post(System.Text.Json.JsonSerializer.Serialize(new {
                    type = "setLocale",
                    lang = _app.CurrentLocale(),
                    strings = _app.AllStrings(),
                }));
            } catch { }
        }

        public void ApplyLocale() => SendLocale();

        private void SendProperties() {
            if (!_ready || _docId == null) return;
            // _propsJson is inserted into the message as raw JSON, so it must already be valid
            // JSON; an empty value becomes a literal null.
            string props = string.IsNullOrEmpty(_propsJson) ? "null" : _propsJson!;
            bool isDaily = DailyFolderId != null && _folderId == DailyFolderId;
            // The other values go through JsonSerializer.Serialize, so quotes in a title are
            // escaped. The result looks like
            // {"type":"setDocProperties","docId":"d1","title":"T","properties":null,"isDaily":false,"tagLinePosition":"after_title"}.
            Post($"{{\"type\":\"setDocProperties\",\"docId\":{JsonSerializer.Serialize(_docId)}," +
                $"\"title\":{JsonSerializer.Serialize(_title)},\"properties\":{props}," +
                $"\"isDaily\":{(isDaily ? "true" : "false")}," +
                $"\"tagLinePosition\":{JsonSerializer.Serialize(TagLinePosition)}}}");
        }

        public void Clear() {
            _docId = null;
            AnnounceEditing(null);
            _lastContent = null;
            // The new generation marks every earlier open or clear as stale.
            var gen = ++_openGen;
            // When leaving takes time, _openDocInFlight stays set until it finishes. LeaveDone
            // runs on the thread pool, then clearDoc and the deferred close run on the UI thread.
            if (BeginLeave(true) is Task leaving) {
                _openDocInFlight = true;
                leaving.ContinueWith(_ => LeaveDone(gen), TaskScheduler.Default)
                    .ContinueWith(
                        _ =>
                        {
                            // A newer open or clear since this call takes over, and this
                            // continuation does nothing.
                            if (gen != _openGen) return;
                            _openDocInFlight = false;
                            if (_ready) Post("{\"type\":\"clearDoc\"}");
                            StartDeferredClose();
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
            } else {
                _openDocInFlight = false;
                if (_ready) Post("{\"type\":\"clearDoc\"}");
                StartDeferredClose();
            }
        }

        // Set while the page is asked to flush its pending edits.
        internal bool AwaitingFlush { get; private set; }
        internal bool FlushSaveFailed { get; private set; }

        internal bool BeginFlushPendingSave() {
            // Returns false when there is nothing to flush. _flushRequest holds the id of the
            // latest flush request, and EndFlushPendingSave resets it to 0.
            if (_disposed || !_ready || !IsEditorPage || _docId == null) return false;
            AwaitingFlush = true;
            FlushSaveFailed = false;
            _flushRequest = ++_flushSeq;
            Post($"{{\"type\":\"flushEdits\",\"requestId\":{_flushRequest}}}");
            return true;
        }

        internal void EndFlushPendingSave() {
            // Ending the flush also drops the open document; clearDoc is posted only if one was
            // open.
            AwaitingFlush = false;
            _flushRequest = 0;
            // Also drop the document the page still holds.
            bool hadPage = _docId != null;
            _docId = null;
            AnnounceEditing(null);
            _lastContent = null;
            if (hadPage && _ready && !_disposed) Post("{\"type\":\"clearDoc\"}");
        }

        // Writes the open document now, replacing any queued save for the same revision.
        private void SaveNow() {
            if (!IsEditorPage || _docId == null) return;
            var rev = _openRev;
            // Only full saves of the same document and revision are dropped; stamp-only jobs stay
            // queued.
            lock (_queueLock) _pending.RemoveAll(
    j => !j.StampOnly && j.Id == _docId && j.Rev == rev);
            // The write runs right away on this thread. A failure is recorded in FlushSaveFailed
            // and is not thrown.
            try { WriteSave(new SaveJob(_docId, _folderId, _title, _lastContent, NextSaveSeq(), rev, false, null, false)); }
            catch {
                FlushSaveFailed = true;
            }
        }

        // Ctrl+F inside the editor page: ask the page to open ITS find bar.
        public void OpenFindBar() {
            if (!_ready || !IsEditorPage || _docId == null) return;
            View.Focus();
            Post("{\"type\":\"findInNote\"}");
        }

        // Tells the page whether its find bar is open.
        private void ApplyFindBarFlag(bool open) =>
            RunScript("window.__quanotroFindBar=" + (open ? "true" : "false") + ";");

        public void Print() => Core?.ShowPrintUI(CoreWebView2PrintDialogKind.Browser);

        public void SetEditable(bool editable) {
            _editable = editable;
            if (_ready && IsEditorPage) {
                PostEditable();
                ApplyReadingFlag();
            }
        }

        // Writes the open document's unsaved edits now; a live document waits for its saves instead.
        internal void FlushQueuedSave(string docId) {
            // Does nothing when another document is open or this one has nothing unsaved.
            if (_docId != docId || !HasUnsaved(docId)) return;
            // A live document is not written here; this waits up to five seconds for its saves.
            if (IsLive(docId)) {
                WaitForSaves(TimeSpan.FromSeconds(5));
                return;
            }
            try { SaveNow(); } catch { }
        }

        // Re-reads from the core whether the open document may be edited.
        public async void RefreshPermission() {
            // The id is taken before the await. If the core call fails, the current permission
            // stays as it is.
            var id = _docId;
            if (id == null) return;
            bool canEdit;
            try {
                canEdit = await CoreWrites.RunAsync(() => _app.DocAccess(id).canEdit);
            } catch {
                return;
            }
            // The result is dropped if the host was disposed or another document was opened during
            // the await.
            if (_disposed || _docId != id) return; // navigated away meanwhile
            ApplyPermission(canEdit);
        }

        // Applies a (re)computed permission. Losing rights on a live document leaves
        // live editing; otherwise the page gets the new editable state.
        internal void ApplyPermission(bool canEdit) {
            // An unchanged permission sends nothing.
            if (canEdit == _permissionEditable) return;
            _permissionEditable = canEdit;
            // Losing rights on a live document goes to LeaveLiveToClassic instead of posting
            // setEditable here.
            if (!canEdit) {
                string? doc = _docId;
                if (doc != null && IsLive(doc)) { LeaveLiveToClassic(); return; }
            }
            if (_ready && IsEditorPage) PostEditable();
        }

        private void PostEditable() {
            // Reading mode with edit rights still posts false; both flags must be true to post
            // true.
            Post("{\"type\":\"setEditable\",\"editable\":" +
                (_editable && _permissionEditable ? "true" : "false") + "}");
        }

        // Pastes the clipboard's plain text through the page's own text paste.
        public void PastePlainTextFromClipboard() {
            if (!_ready || !IsEditorPage) return;
            string text;
            // Reading the clipboard can throw while another process holds it; then nothing is
            // pasted.
            try { text = Clipboard.ContainsText() ? Clipboard.GetText() : ""; }
            catch { return; }
            // An empty clipboard, or one with no text, posts nothing.
            if (text.Length == 0) return;
            Post(System.Text.Json.JsonSerializer.Serialize(new { type = "pastePlainText", text }));
        }

        private void ApplyReadingFlag() => RunScript("window.__quanotroReading=" + (!_editable ? "true" : "false") + ";");

        private void RunScript(string js) {
            if (Core is not { } core) return;
            // The script runs fire-and-forget; its result and any error are dropped.
            try { _ = core.ExecuteScriptAsync(js); } catch { }
        }

        // Zoom for reading in this host. null → page default.
        public void SetReadingZoom(double? zoom) {
            _readingZoom = zoom;
            ApplyReadingZoom();
        }

        private void ApplyReadingZoom() {
            if (!_ready) return;
            // Invariant culture writes 1.25 as "1.25" even under a locale whose decimal separator
            // is a comma. A null zoom removes the property, and the page falls back to its own
            // default.
            string js = _readingZoom is double z
                ? "document.documentElement.style.setProperty('--reading-zoom','" +
                  z.ToString(System.Globalization.CultureInfo.InvariantCulture) + "')"
                : "document.documentElement.style.removeProperty('--reading-zoom')";
            RunScript(js);
        }

        public void ApplyTheme(string css) {
            // The CSS is stored whether or not the page is ready; only a ready page is sent it
            // now.
            _pendingThemeCss = css;
            if (_ready) Post(System.Text.Json.JsonSerializer.Serialize(new { type = "setTheme", css }));
        }

        public void ApplyShortcuts(IReadOnlyDictionary<string, string> overrides) {
            // The whole message is stored, not just the overrides, and is sent now only to a ready
            // page.
            string json = System.Text.Json.JsonSerializer.Serialize(new { type = "setShortcuts", overrides });
            _pendingShortcuts = json;
            if (_ready) Post(json);
        }

        // A title push whose id does not match the open document is stale.
        public void UpdateTitle(string docId, string title) {
            if (_docId != docId) return;
            // Queued saves are retitled even when the title did not change. The page is told only
            // when the title it shows changed and no open is in flight.
            bool changedVisible = _title != title;
            _title = title;
            // Saves already queued for this document land under the new name.
            lock (_queueLock) for (int i = 0; i < _pending.Count; i++)
                if (_pending[i].Id == docId)
                    _pending[i] = _pending[i] with { Title = title };
            if (changedVisible && _ready && IsEditorPage && !_openDocInFlight) SendProperties();
        }

        public void UpdateFolder(string docId, string? folderId) {
            // A folder change for a document other than the open one is ignored.
            if (_docId == docId) _folderId = folderId;
        }
    }
}
