/*
 * Shows one HTML attachment inside a WebView2 control that starts with no network access.
 * LoadAsync reads the file on a worker thread, fills the tab's fields, and then calls BuildAsync,
 * which creates the control on a shared environment whose resolver and proxy block outside
 * traffic. From then on every request goes through OnRequest, which serves the document and
 * already-mapped attachments from memory or disk. Navigations and new windows go through
 * OnNavigation and OfferExternally, and those only open links after the user agrees.
 * AllowRemoteAsync rebuilds the control without the block once the user confirms, and Redraw keeps
 * the banners and the placeholder body in step with _state.
 */
using System.IO;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using uniffi.quanotro_ffi;
using Button = System.Windows.Controls.Button;
using StackPanel = System.Windows.Controls.StackPanel;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using VerticalAlignment = System.Windows.VerticalAlignment;
using MessageBox = System.Windows.MessageBox;
using ProgressBar = System.Windows.Controls.ProgressBar;
using Color = System.Windows.Media.Color;
using Brushes = System.Windows.Media.Brushes;

namespace SoldaNex;

/// <summary>
/// A file tab that runs an HTML attachment in WebView2
/// with every pixel, packet, permission, download, and window pinned to this one file.
/// </summary>
internal sealed class HtmlFileTabView : DockPanel, IDisposable
{
    private readonly QuanotroApp _app;
    private readonly ShellStrings _strings;
    /// <summary>
    /// Starts as Loading so the constructor's first Redraw shows the progress bar. Only LoadAsync,
    /// BuildAsync and AllowRemoteAsync change it.
    /// </summary>
    private State _state = State.Loading;
    private bool _remoteAllowed;
    private bool _mentionsRemote;
    /// <summary>
    /// Static and bumped with Interlocked, so every build in every tab gets a different profile
    /// name. The first build in the process gets suffix 1.
    /// </summary>
    private static int _profileSerial;
    private byte[] _bytes;
    private string _encoding;
    private bool _showsSource = true;
    private WebView2 _web;
    private bool _disposed;
    private bool _prompting;
    private int _crashReloads;
    /// <summary>
    /// The lookup HtmlTabRules.AssetPath uses to turn an own-URL request into a disk path. A
    /// request not found in it gets a 404 without touching the disk.
    /// </summary>
    private Dictionary<string, string> _served = new();

    private readonly Border _sourceBar = new();
    private readonly Border _remoteBar = new();
    private readonly Grid _body = new();

    public string AttachmentId { get; }
    public string FileName { get; private set; }
    public string SourceUrl { get; private set; }
    // `Placed` is whether a folder file still names this attachment; `FolderId` is that folder.
    public bool Placed { get; private set; }
    public string FolderId { get; private set; }
    public bool ShowsSource
    {
        get => _showsSource;
        set
        {
            // Redraws only when the value really changes, so setting the same value again costs
            // nothing.
            if (_showsSource != value)
            {
                _showsSource = value;
                Redraw();
            }
        }
    }
    public event Action Changed;

    public HtmlFileTabView(QuanotroApp app, ShellStrings strings, string attachmentId, string name)
    {
        _app = app;
        _strings = strings;
        AttachmentId = attachmentId;
        FileName = name;
        LastChildFill = true;

        DockPanel.SetDock(_sourceBar, Dock.Top);
        DockPanel.SetDock(_remoteBar, Dock.Top);
        Children.Add(_sourceBar);
        Children.Add(_remoteBar);
        Children.Add(_body);

        Redraw();
    }

    public async Task LoadAsync()
    {
        // A tab disposed before loading begins never starts the background read.
        if (_disposed) return;
        _state = State.Loading;
        Redraw();

        string id = AttachmentId;
        var app = _app;
        // The worker lambda captures the id and app as locals. It never touches the UI fields,
        // which are only written back on the calling thread after the await.
        LoadedFile loaded = await Task.Run(() =>
        {
            string path = LocalPath(id);
            if (path == null) return null;
            byte[] data = ReadFile(path);
            if (data == null) return null;
            FileMeta placed = null;
            try
            {
                // Picks the first folder file whose id matches. If none matches, placed stays null
                // and Placed later reads false.
                placed = app.ListAllFolderFiles().FirstOrDefault(f => f.id == id);
            }
            catch
            {
                // A failed scan only means no source replacement; opening the file still works.
            }
            // Every fact about the document is worked out here from the raw bytes, off the UI
            // thread. This covers the remote mention, the charset, the served attachments and the
            // recorded source.
            return new LoadedFile(path, data,
                HtmlTabRules.MentionsRemoteUrl(data), HtmlTabRules.TextEncodingName(data),
                HtmlTabRules.ServedAttachments(data, LocalPath, ReadFile),
                HtmlTabRules.SourceUrl(data), placed);
        });
        // The tab can be closed while the read runs. Nothing is written back in that case.
        if (_disposed) return;
        if (loaded == null)
        {
            _state = State.Missing;
            Redraw();
            return;
        }
        // The file name comes from the path only when the constructor got an empty name.
        if (FileName.Length == 0)
            FileName = Path.GetFileName(loaded.Path);
        _bytes = loaded.Data;
        _encoding = loaded.Encoding;
        _served = loaded.Served;
        SourceUrl = loaded.Source;
        _mentionsRemote = loaded.Remote;
        Placed = loaded.Placed != null;
        FolderId = loaded.Placed?.folderId;
        // Listeners hear about the new name, source and placement before the web view is built.
        Changed?.Invoke();
        // Every load starts blocked, even after remote content was allowed earlier, because
        // reloading goes back through this path.
        _remoteAllowed = false;
        await BuildAsync(blockRemote: true);
    }

    // ---- WebView2 ---------------------------------------------------

    public bool IsMissing => _state == State.Missing;

    private async Task BuildAsync(bool blockRemote)
    {
        // Disposes any earlier control first. Its callbacks then see _web pointing elsewhere and
        // stop.
        DropWebView();

        var web = new WebView2 { Visibility = Visibility.Visible };
        _web = web;
        _body.Children.Clear();
        _body.Children.Add(web);

        try
        {
            var env = blockRemote ? await BlockedEnvironmentAsync() : await PanelHost.SharedEnvironmentAsync();
            // After each await the tab may be disposed, or a newer BuildAsync may have replaced
            // _web. The stale build just returns and leaves the newer one alone.
            if (_disposed || _web != web) return;
            var options = env.CreateCoreWebView2ControllerOptions();
            // Each build gets its own in-private profile, such as a name ending in 1, then 2.
            // Storage from one build or tab is never reused by another.
            options.ProfileName = "memosthtml" + Interlocked.Increment(ref _profileSerial);
            options.IsInPrivateModeEnabled = true;
            await web.EnsureCoreWebView2Async(env, options);
            if (_disposed || _web != web) return;
            if (web.CoreWebView2 is not { } core) return;

            var settings = core.Settings;
            // Turns off web messages, host objects, dev tools, status bar, autofill and password
            // saving, so the page has no channel back to the host.
            settings.IsWebMessageEnabled = false;
            settings.AreHostObjectsAllowed = false;
            settings.AreDevToolsEnabled = false;
            settings.IsStatusBarEnabled = false;
            settings.IsGeneralAutofillEnabled = false;
            settings.IsPasswordAutosaveEnabled = false;

            // WebRTC is a second network path that never looks like a web request, so the
            // constructors must be gone before any document script runs, on the page's own global
            // and on every iframe window it reaches. It covers RTCPeerConnection, RTCDataChannel,
            // and the signalling types any of them need.
            await core.AddScriptToExecuteOnDocumentCreatedAsync("""
                (() => {
                  const strip = (w) => {
                    try {
                      for (const k of ["RTCPeerConnection", "webkitRTCPeerConnection", "RTCDataChannel",
                                       "RTCIceCandidate", "RTCSessionDescription"]) {
                        try { delete w[k]; } catch (_) {}
                        try { Object.defineProperty(w, k, { value: undefined, configurable: false, writable: false }); } catch (_) {}
                      }
                    } catch (_) {}
                  };
                  strip(window);
                  // WebView2 puts its bridge object on every page; web messages and host
                  // objects are off for this tab and nothing listens, but the page has no
                  // business seeing it at all.
                  try { if (window.chrome) delete window.chrome.webview; } catch (_) {}
                  try { if (window.chrome && window.chrome.webview)
                          Object.defineProperty(window.chrome, "webview", { value: undefined }); } catch (_) {}
                  const desc = Object.getOwnPropertyDescriptor(HTMLIFrameElement.prototype, "contentWindow");
                  if (desc && desc.get) {
                    Object.defineProperty(HTMLIFrameElement.prototype, "contentWindow", {
                      configurable: false,
                      get() { const w = desc.get.call(this); if (w) strip(w); return w; },
                    });
                  }
                })();
                """);
            // The script registration is awaited, so the control may have been swapped out
            // meanwhile.
            if (_disposed || _web != web) return;

            // Filtering XHR and Fetch only would leave keep-alive pings, beacons, WebSockets,
            // EventSource, and plain sub-frame documents on the real network. One filter on
            // `*` decides every request in OnRequest.
            try
            {
                // Casting -1 sets every SourceKinds bit. Requests from every source kind the
                // runtime knows reach the filter, not just document requests.
                core.AddWebResourceRequestedFilter("*",
                    CoreWebView2WebResourceContext.All,
                    unchecked((CoreWebView2WebResourceRequestSourceKinds)(-1)));
            }
            catch
            {
                // An older runtime without the SourceKinds overload gets the plain filter.
                core.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            }
            // The handler captures the environment and blockRemote of this build. A rebuilt
            // control gets its own handler with the new setting.
            core.WebResourceRequested += (_, e) => OnRequest(env, e, blockRemote);

            core.NavigationStarting += (_, e) =>
                OnNavigation(e.Uri, mainFrame: true, e.IsUserInitiated, () => e.Cancel = true);
            core.FrameNavigationStarting += (_, e) =>
                OnNavigation(e.Uri, mainFrame: false, e.IsUserInitiated, () => e.Cancel = true);
            core.NewWindowRequested += (_, e) =>
            {
                // Handled is set with no new window supplied, so a popup is never created. An
                // allowed link is offered outside the app instead.
                e.Handled = true;
                if (HtmlTabRules.NavigationDecision(e.Uri, true, e.IsUserInitiated) == HtmlTabRules.NavKind.OpenExternally)
                    OfferExternally(e.Uri);
            };
            // Downloads are always cancelled, whatever started them.
            core.DownloadStarting += (_, e) => e.Cancel = true;

            core.ProcessFailed += (_, e) =>
            {
                // Only a render process exit triggers a reload. Other failure kinds are left
                // alone.
                if (e.ProcessFailedKind != CoreWebView2ProcessFailedKind.RenderProcessExited) return;
                // _crashReloads is never reset, so a tab reloads after a crash at most twice in
                // its whole life.
                if (_crashReloads >= 2) return;
                _crashReloads++;
                try { core.Reload(); } catch { }
            };

            // The document is fetched from a fixed URL that OnRequest answers from memory, so the
            // file is never loaded straight from disk.
            core.Navigate("https://quanotro-html.invalid/document.html");
            // Ready is set right after Navigate is called, without waiting for the page to finish.
            // The banners then show on the Redraw below.
            _state = State.Ready;
        }
        catch
        {
            // A newer attempt owns the body now; otherwise never adopt the half-built control.
            if (_web != web) return;
            // With the control dropped and state Failed, Redraw shows the message that the
            // document was not opened.
            DropWebView();
            _state = State.Failed;
        }
        Redraw();
    }

    // One shared environment whose resolver and proxy blackhole every direct egress.
    private static Task<CoreWebView2Environment> BlockedEnvironmentAsync() =>
        _blockedEnv is { IsFaulted: false, IsCanceled: false } cached
            ? cached
            : _blockedEnv = CreateBlockedEnvironmentAsync();

    /// <summary>
    /// Creates the blocked environment once for every tab.
    /// </summary>
    private static Task<CoreWebView2Environment> CreateBlockedEnvironmentAsync()
    {
        // The blocked environment keeps its own user-data folder under local application data,
        // apart from any other environment.
        string dataDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "com.quanotro.app", "WebView2-html");
        var options = new CoreWebView2EnvironmentOptions
        {
            AdditionalBrowserArguments =
                "--host-resolver-rules=\"MAP * ~NOTFOUND\" " +
                "--proxy-server=\"http://127.0.0.1:9\" " +
                "--proxy-bypass-list=\"<-loopback>\" " +
                "--force-webrtc-ip-handling-policy=disable_non_proxied_udp",
        };
        return CoreWebView2Environment.CreateAsync(null, dataDir, options);
    }

    /// <summary>
    /// Caches the creation task, not its result, so tabs that ask while it is still running await
    /// the same task.
    /// </summary>
    private static Task<CoreWebView2Environment> _blockedEnv;

    private void OnRequest(CoreWebView2Environment env, CoreWebView2WebResourceRequestedEventArgs e, bool blockRemote)
    {
        // A URI that does not parse as absolute is refused with 403 rather than passed on.
        if (!Uri.TryCreate(e.Request.Uri, UriKind.Absolute, out var uri)) { e.Response = Answer(env, 403); return; }
        var scheme = uri.Scheme.ToLowerInvariant();
        // Inline schemes never reach the network, so they are left to the browser.
        if (scheme == "data" || scheme == "blob" || scheme == "about") return;

        if (HtmlTabRules.IsDocument(e.Request.Uri) && _bytes != null)
        {
            // With charset utf-8 and blocking on, the headers start with text/html and that
            // charset, then no-store, no DNS prefetch, and the CSP. With a null charset the header
            // is plain text/html. Once remote content is allowed, no CSP is sent.
            string ct = "Content-Type: text/html" + (_encoding is { } enc ? "; charset=" + enc : "")
                + "\r\nCache-Control: no-store\r\nX-DNS-Prefetch-Control: off"
                + (blockRemote
                    ? "\r\nContent-Security-Policy: default-src 'self' data: blob: 'unsafe-inline' 'unsafe-eval'; " +
                      "connect-src 'self' data: blob:; form-action 'none'; webrtc 'block'"
                    : "");
            // Each request gets a new read-only stream over the same bytes, so a reload serves the
            // document again without reading the file.
            e.Response = env.CreateWebResourceResponse(new MemoryStream(_bytes, writable: false), 200, "OK", ct);
            return;
        }
        if (HtmlTabRules.IsOwnUrl(e.Request.Uri))
        {
            // Only attachments THIS note has already presented can answer here; any
            // other id has no path in the map, so it can neither read the disk nor
            // learn whether it exists.
            string path = HtmlTabRules.AssetPath(e.Request.Uri, _served);
            // An unknown or unmapped asset gets a 404 right away, with no disk access.
            if (path == null) { e.Response = Answer(env, 404); return; }
            // The deferral keeps the request open while the file is read off the UI thread. The
            // continuation runs on the synchronization context that raised the event, which is
            // where the response is built.
            var deferral = e.GetDeferral();
            Task.Run(() => { try { return File.ReadAllBytes(path); } catch { return null; } })
                .ContinueWith(t =>
                {
                    try
                    {
                        // A failed read yields null and so becomes a 404, just like an unmapped
                        // asset.
                        e.Response = t.Result is { } data
                            ? env.CreateWebResourceResponse(new MemoryStream(data, writable: false), 200, "OK",
                                "Content-Type: " + HtmlTabRules.AssetContentType(path, data) + "\r\nCache-Control: no-store")
                            : Answer(env, 404);
                    }
                    catch
                    {
                        // The tab may already be gone; the deferral is still completed below.
                    }
                    finally { deferral.Complete(); }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            return;
        }
        // With remote content allowed, plain http and https pass to the real network. Every other
        // scheme is still refused with 403.
        if (!blockRemote && scheme is "http" or "https") return;
        e.Response = Answer(env, 403);
    }

    // Body-less statuses carry a reason phrase, so the page sees a real error event instead of
    // hanging while loading forever behind a phrase-less status line.
    private static CoreWebView2WebResourceResponse Answer(CoreWebView2Environment env, int status) =>
        env.CreateWebResourceResponse(null, status, status == 404 ? "Not Found" : "Blocked", "");

    private void OnNavigation(string uri, bool mainFrame, bool userActivated, Action cancel)
    {
        // Allow lets the navigation go ahead. OpenExternally cancels it and asks the user, and any
        // other decision just cancels it.
        switch (HtmlTabRules.NavigationDecision(uri, mainFrame, userActivated))
        {
            case HtmlTabRules.NavKind.Allow:
                return;
            case HtmlTabRules.NavKind.OpenExternally:
                cancel();
                OfferExternally(uri);
                return;
            default:
                cancel();
                return;
        }
    }

    // One question at a time; a held link must not stack dialogs behind a trusted document.
    private void OfferExternally(string uri)
    {
        // While one prompt is open, further requests are dropped, not queued. A disposed tab asks
        // nothing.
        if (_prompting || _disposed) return;
        _prompting = true;
        // The dialog is posted through the dispatcher, not shown inside the navigation event
        // handler.
        Dispatcher.BeginInvoke(() =>
        {
            try
            {
                // Long addresses are shortened for display: a 1000-character URI shows its first
                // 400 characters and an ellipsis. The full URI still goes to SafeOpen.Link.
                string shown = uri.Length > 400 ? uri[..400] + "…" : uri;
                var owner = Window.GetWindow(this);
                string msg = _strings["html_tab.open_link_message",
                    "이 문서의 링크를 기본 앱에서 엽니다. 주소에 문서 내용이 실려 나갈 수 있으니 확인하세요:\n{url}",
                    ("url", shown)];
                // Cancel is the default button, so pressing Enter without reading opens nothing.
                // With no owner window the dialog is shown unowned.
                var answer = owner == null
                    ? MessageBox.Show(msg, "quanotro", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel)
                    : MessageBox.Show(owner, msg, "quanotro", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel);
                if (answer == MessageBoxResult.OK) SafeOpen.Link(owner, _strings, uri);
            }
            finally { _prompting = false; }
        });
    }

    // Confirm, then rebuild this tab on the shared environment without the block.
    private async Task AllowRemoteAsync()
    {
        // Does nothing if remote content is already allowed, or if no document has loaded.
        if (_remoteAllowed || _bytes == null) return;
        var owner = Window.GetWindow(this);
        string title = _strings["html_tab.load_remote", "외부 콘텐츠 불러오기"];
        string msg = _strings["html_tab.load_remote_warning",
            "외부 서버에 접속합니다. 문서의 스크립트가 문서 내용을 밖으로 보낼 수 있습니다. 이 탭에서만 허용되고, 탭을 닫으면 다시 막힙니다."];
        var answer = owner == null
            ? MessageBox.Show(msg, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel)
            : MessageBox.Show(owner, msg, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel);
        if (answer != MessageBoxResult.OK) return;
        // The permission lives only in this instance. Closing the tab drops it, and LoadAsync
        // rebuilds blocked.
        _remoteAllowed = true;
        _state = State.Loading;
        Redraw();
        await BuildAsync(blockRemote: false);
    }

    // The hosted native window can miss a repaint on first show; a brief one-pixel margin
    // nudge forces a fresh layout pass.
    public void RepaintAfterShown()
    {
        if (_web is not { } web) return;
        Dispatcher.BeginInvoke(() =>
        {
            var margin = web.Margin;
            // Grows the bottom margin by one pixel, then puts back the saved margin 120 ms later
            // on a background-priority timer that stops itself after one tick.
            web.Margin = new Thickness(margin.Left, margin.Top, margin.Right, margin.Bottom + 1);
            var timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Background, web.Dispatcher)
            {
                Interval = TimeSpan.FromMilliseconds(120),
            };
            timer.Tick += (s, _) => { ((System.Windows.Threading.DispatcherTimer)s).Stop(); web.Margin = margin; };
            timer.Start();
        });
    }

    // ---- UI ---------------------------------------------------------

    private void Redraw()
    {
        // A new brush is made on every redraw, and the banners are rebuilt from scratch each time.
        var subtle = new SolidColorBrush(Color.FromRgb(128, 128, 128));

        // The source bar needs three things: the tab is Ready, ShowsSource is on, and the document
        // recorded a source.
        _sourceBar.Visibility = _state == State.Ready && _showsSource && SourceUrl != null ? Visibility.Visible : Visibility.Collapsed;
        if (_sourceBar.Visibility == Visibility.Visible)
        {
            string text = _strings["html_tab.source", "출처: {url}", ("url", SourceUrl)];
            // A borderless read-only TextBox is used instead of a TextBlock, so the user can
            // select and copy the address.
            _sourceBar.Child = new TextBox
            {
                Text = "🔗 " + text, IsReadOnly = true, BorderThickness = new Thickness(0),
                Background = Brushes.Transparent, Foreground = subtle, FontSize = 12,
                ToolTip = SourceUrl,
            };
            _sourceBar.Padding = new Thickness(12, 5, 12, 5);
            _sourceBar.BorderBrush = new SolidColorBrush(Color.FromArgb(34, 128, 128, 128));
            _sourceBar.BorderThickness = new Thickness(0, 0, 0, 1);
        }

        // The remote banner shows only when the document mentions remote URLs and the user has not
        // yet allowed them. Allowing hides it for good in this tab.
        _remoteBar.Visibility = _state == State.Ready && _mentionsRemote && !_remoteAllowed ? Visibility.Visible : Visibility.Collapsed;
        if (_remoteBar.Visibility == Visibility.Visible)
        {
            var row = new DockPanel { LastChildFill = true };
            var button = new Button
            {
                Content = _strings["html_tab.load_remote", "외부 콘텐츠 불러오기"],
                Padding = new Thickness(10, 2, 10, 2),
                Margin = new Thickness(8, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                ToolTip = _strings["html_tab.load_remote_warning", ""],
            };
            // The button's click runs AllowRemoteAsync, which asks first and rebuilds only on OK.
            button.Click += async (_, _) => await AllowRemoteAsync();
            DockPanel.SetDock(button, Dock.Right);
            row.Children.Add(button);
            row.Children.Add(new TextBlock
            {
                Text = "🛡 " + _strings["html_tab.remote_blocked",
                    "이 문서가 불러오려는 외부 콘텐츠(이미지·글꼴·스크립트)를 막았습니다."],
                Foreground = subtle, FontSize = 12, TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center,
            });
            _remoteBar.Child = row;
            _remoteBar.Padding = new Thickness(12, 5, 12, 5);
            _remoteBar.BorderBrush = new SolidColorBrush(Color.FromArgb(34, 128, 128, 128));
            _remoteBar.BorderThickness = new Thickness(0, 0, 0, 1);
        }

        // Once Ready, or whenever a web view exists, the body holds that control and must not be
        // cleared. Only the placeholder states reach the switch.
        if (_state == State.Ready || _web != null) return;
        _body.Children.Clear();
        switch (_state)
        {
            case State.Loading:
                _body.Children.Add(new ProgressBar
                {
                    IsIndeterminate = true, Width = 160, Height = 4,
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                });
                break;
            // Missing gets the file-not-found text. Failed gets the blocked-failed text.
            default:
                _body.Children.Add(new TextBlock
                {
                    Text = _state == State.Missing
                        ? _strings["html_tab.missing", "파일을 찾을 수 없습니다."]
                        : _strings["html_tab.blocked_failed", "외부 접속을 막을 수 없어 이 문서를 열지 않았습니다."],
                    Foreground = subtle, HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                });
                break;
        }
    }

    private void DropWebView()
    {
        // Clearing _web before disposing makes any pending callbacks of this control see it as
        // stale. Exceptions from Dispose are ignored.
        if (_web is not { } web) return;
        _web = null;
        _body.Children.Remove(web);
        try { web.Dispose(); } catch { }
    }

    public void Dispose()
    {
        // Calling Dispose twice is harmless. Later LoadAsync, BuildAsync and OfferExternally calls
        // see _disposed and stop.
        if (_disposed) return;
        _disposed = true;
        DropWebView();
        _bytes = null;
        // Swaps in an empty map, so any request still arriving finds no asset path and gets a 404.
        _served = new Dictionary<string, string>();
        _body.Children.Clear();
    }

    private enum State { Loading, Missing, Failed, Ready }

    // What the background read hands back: the file's path and bytes, whether the document
    // references anything off-disk, its own charset, the extra attachments it may serve,
    // the source it records, and the folder file that names it, or null.
    private sealed record LoadedFile(string Path, byte[] Data, bool Remote, string Encoding,
        Dictionary<string, string> Served, string Source, FileMeta Placed);

    /// <summary>
    /// Returns null on any read failure, and LoadAsync treats that the same as a missing
    /// attachment.
    /// </summary>
    private static byte[] ReadFile(string path)
    {
        try { return File.ReadAllBytes(path); }
        catch { return null; }
    }

    /// <summary>
    /// Both an exception and an empty path become null, so callers check only for null.
    /// </summary>
    private string LocalPath(string id)
    {
        try
        {
            string p = _app.AttachmentPath(id);
            return string.IsNullOrEmpty(p) ? null : p;
        }
        catch { return null; }
    }
}
