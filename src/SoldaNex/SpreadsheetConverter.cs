/*
 * Converts spreadsheet files into editor content JSON, and exports content back into a file, by
 * posting JSON requests to a hidden page and matching its replies. Convert and Export build a
 * message and call Request. Request starts the page through PageReady on first use, numbers the
 * request, records it in _pending and waits for the reply. OnMessage marks the page as ready and
 * completes any pending request whose requestId, type, spaceId and docId all match. Close is
 * final: it fails every waiting request and the readiness wait with its reason, and later requests
 * return "target_changed" without reopening anything. Failures reach callers as an Outcome
 * carrying an error code, not as exceptions.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Web.WebView2.Core;

namespace SoldaNex
{
    // Bridge to a hidden WebView2 editor page that does the spreadsheet
    // conversion and export work. Requests go to the page as web messages and
    // are answered by messages carrying the same requestId.
    //
    // The page is loaded from the editor-dist folder at index.html#sheet-convert
    // and is made invisible, since only the messages are used here.
    internal sealed class SpreadsheetConverter
    {
        /// <summary>
        /// Applies separately to page start-up and to each reply, so the first request on a new
        /// converter can wait up to twice this long.
        /// </summary>
        private static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(60);

        private readonly System.Windows.Window _owner;
        private CoreWebView2Controller?        _controller;
        /// <summary>
        /// Created once by the first PageReady call and never reset. It becomes true when the page
        /// posts "ready" and false on Close.
        /// </summary>
        private TaskCompletionSource<bool>?    _ready;
        /// <summary>
        /// Pre-incremented, so the first requestId sent is 1.
        /// </summary>
        private int                            _nextRequestId;
        /// <summary>
        /// Nothing clears this once Close sets it.
        /// </summary>
        private bool                           _closed;
        private string?                        _closeReason;

        // Requests awaiting a reply, by requestId. The stored strings are the
        // (answer type, spaceId, docId) an answer must arrive back with.
        private readonly Dictionary<int, (string Type, string SpaceId, string? DocId,
                                          TaskCompletionSource<JsonElement> Done)> _pending = new();

        public SpreadsheetConverter(System.Windows.Window owner)
        {
            _owner = owner;
        }

        internal sealed record Converted(string ContentJson,
                                         IReadOnlyList<string> Unsupported,
                                         IReadOnlyList<string> Notes);

        internal sealed record Exported(string Base64, string SuggestedName,
                                        IReadOnlyList<string> Notes);

        // Error carries the page's error code unchanged, or a local one.
        internal sealed record Outcome<T>(T? Value, string? Error);

        // ── Replies ────────────────────────────────────────────────────────

        // base64/fileName/format go up as separate fields, never spliced
        // into a string.
        public async Task<Outcome<Converted>> Convert(string fileName, string format, string base64, string spaceId)
        {
            var answer = await Request(new JsonObject
            {
                ["type"]     = "convertSpreadsheetFile",
                ["spaceId"]  = spaceId,
                ["fileName"] = fileName,
                ["format"]   = format,
                ["base64"]   = base64,
            }, "spreadsheetFileConverted", spaceId);

            // A reply with ok true but no string contentJson still counts as a failure. With no
            // error string either, the code is "unreadable".
            if (!Ok(answer) || Str(answer, "contentJson") is not { } content)
                return new(null, Str(answer, "error") ?? "unreadable");
            return new(new(content, Strs(answer, "unsupported"), Strs(answer, "notes")), null);
        }

        // sheetId is null to leave the sheet choice to the page.
        public async Task<Outcome<Exported>> Export(string docId, string title, string format,
                                                    string? sheetId, string contentJson, string spaceId)
        {
            var message = new JsonObject
            {
                ["type"]        = "exportSpreadsheet",
                ["spaceId"]     = spaceId,
                ["docId"]       = docId,
                ["title"]       = title,
                ["format"]      = format,
                ["contentJson"] = contentJson,
            };
            if (sheetId != null)
                message["sheetId"] = sheetId;

            var answer = await Request(message, "spreadsheetExported", spaceId, docId);

            if (!Ok(answer) || Str(answer, "base64") is not { } base64)
                return new(null, Str(answer, "error") ?? "unreadable");
            // A missing suggestedName becomes an empty string instead of failing the export.
            return new(new(base64, Str(answer, "suggestedName") ?? "", Strs(answer, "notes")), null);
        }

        private static bool Ok(JsonElement answer) =>
            answer.TryGetProperty("ok", out var value) && value.ValueKind == JsonValueKind.True;

        private static string? Str(JsonElement element, string name) =>
            element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString() : null;

        /// <summary>
        /// Non-string entries are skipped, so ["a", 1] yields ["a"]. A missing or non-array field
        /// gives an empty list.
        /// </summary>
        private static IReadOnlyList<string> Strs(JsonElement element, string name) =>
            element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.Array
                ? value.EnumerateArray()
                       .Where(e => e.ValueKind == JsonValueKind.String)
                       .Select(e => e.GetString()!).ToList()
                : Array.Empty<string>();

        /// <summary>
        /// Uses the same shape the page answers with, {"ok":false,"error":reason}, so Ok and Str
        /// read local and page failures alike.
        /// </summary>
        private static JsonElement Failure(string reason) =>
            JsonSerializer.SerializeToElement(new { ok = false, error = reason });

        // ── Request / response ─────────────────────────────────────────────

        // Resolves with a typed failure rather than throwing.
        private async Task<JsonElement> Request(JsonObject message, string answerType, string spaceId, string? docId = null)
        {
            if (_closed) return Failure("target_changed");

            if (!await PageReady())
                return Failure(_closeReason ?? "unreadable");

            // Close may have run while readiness was awaited, and it sets _controller to null.
            if (_closed || _controller?.CoreWebView2 is not { } coreWebView2)
                return Failure("target_changed");

            int requestId = ++_nextRequestId;
            message["requestId"] = requestId;

            // Registered before posting, so an answer that arrives at once still finds its entry.
            var pending = new TaskCompletionSource<JsonElement>();
            _pending[requestId] = (answerType, spaceId, docId, pending);

            try
            {
                coreWebView2.PostWebMessageAsJson(message.ToJsonString());
            }
            catch
            {
                // The post failed, so the entry is dropped and nothing waits for a reply that
                // cannot come.
                _pending.Remove(requestId);
                return Failure("unreadable");
            }

            // A timeout closes the whole converter, not just this request. Close fills
            // pending.Task with a "timed_out" failure, so the await below returns at once.
            if (await Task.WhenAny(pending.Task, Task.Delay(ReplyTimeout)) != pending.Task)
                Close("timed_out");
            return await pending.Task;
        }

        private async Task<bool> PageReady()
        {
            // Only the first caller starts the page. Concurrent and later callers wait on the same
            // _ready.
            if (_ready == null)
            {
                _ready = new TaskCompletionSource<bool>();
                try
                {
                    var env = await PanelHost.SharedEnvironmentAsync();
                    // Close may have run during the await, and this avoids creating a controller
                    // for a closed converter.
                    if (_closed) return false;

                    var parent     = new System.Windows.Interop.WindowInteropHelper(_owner).Handle;
                    var controller = await env.CreateCoreWebView2ControllerAsync(parent);
                    // Close ran before _controller was assigned and could not reach this
                    // controller, so it is closed here.
                    if (_closed) { controller.Close(); return false; }
                    _controller = controller;

                    // Kept hidden at 1x1 because only the message channel is used.
                    controller.IsVisible = false;
                    controller.Bounds    = new System.Drawing.Rectangle(0, 0, 1, 1);

                    var cw = controller.CoreWebView2;
                    cw.SetVirtualHostNameToFolderMapping(
                        "quanotro-editor",
                        Path.Combine(AppContext.BaseDirectory, "editor-dist"),
                        CoreWebView2HostResourceAccessKind.Allow);
                    // Handlers are attached before Navigate, so an early "ready" message or
                    // failure is not missed.
                    cw.WebMessageReceived += OnMessage;
                    cw.ProcessFailed += (_, _) => Close("unreadable");
                    cw.NavigationCompleted += (_, e) => { if (!e.IsSuccess) Close("unreadable"); };
                    cw.Navigate("https://quanotro-editor/index.html#sheet-convert");
                }
                catch
                {
                    Close("unreadable");
                    return false;
                }
            }

            var ready = _ready.Task;
            // A successful navigation does not mean ready. Only the page's "ready" message sets
            // _ready to true.
            if (await Task.WhenAny(ready, Task.Delay(ReplyTimeout)) != ready)
                Close("timed_out");
            return await ready;
        }

        private void OnMessage(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            string raw;
            // TryGetWebMessageAsString throws when the message was not posted as a string. The
            // JSON form is then parsed instead.
            try { raw = e.TryGetWebMessageAsString(); }
            catch { raw = e.WebMessageAsJson; }

            JsonElement data;
            // Clone gives an element that does not depend on the parsed document, since it is
            // handed on as a reply. Messages that fail to parse are ignored.
            try { data = JsonDocument.Parse(raw).RootElement.Clone(); }
            catch { return; }

            if (Str(data, "type") == "ready")
            {
                _ready?.TrySetResult(true);
                return;
            }

            // Answers which match nothing still here — a timed-out or superseded
            // request, a stray message — are dropped.
            if (!data.TryGetProperty("requestId", out var idValue) || !idValue.TryGetInt32(out var requestId)
                || !_pending.TryGetValue(requestId, out var pending))
                return;

            // A reply with the right id but another type, spaceId or docId is ignored, and its
            // request keeps waiting until the timeout. docId is compared only when the request
            // carried one, as Export's do.
            if (Str(data, "type") != pending.Type ||
                Str(data, "spaceId") != pending.SpaceId ||
                (pending.DocId != null && Str(data, "docId") != pending.DocId))
                return;

            _pending.Remove(requestId);
            pending.Done.TrySetResult(data);
        }

        public void Close(string reason)
        {
            if (_closed) return;
            _closed      = true;
            _closeReason = reason;

            // Each waiting request resolves with a failure carrying the close reason, so its
            // Request call returns it as the error.
            foreach (var (_, (_, _, _, done)) in _pending.ToList())
                done.TrySetResult(Failure(reason));
            _pending.Clear();
            // False makes PageReady return false, and Request then reports _closeReason.
            _ready?.TrySetResult(false);

            // Errors from closing the controller are swallowed, so Close itself does not throw.
            try { _controller?.Close(); } catch { }
            _controller = null;
        }
    }
}
