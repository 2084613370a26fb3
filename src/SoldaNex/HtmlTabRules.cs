/*
 * Decides what the HTML tab may load and how it is served. A stored document's bytes are scanned
 * for remote URLs, a charset to declare, a source ref in a meta tag, and parent-relative
 * ../<id>/<name> references. ServedAttachments follows those references, and those of linked
 * stylesheets up to a fixed depth, building a folder-id-to-path map through caller-supplied
 * resolve and read callbacks. AssetPath consults only that map when a request on the virtual host
 * arrives, and AssetContentType names the type to serve. NavigationDecision separately sorts each
 * navigation into allow, open externally or cancel, using the same origin checks.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SoldaNex;

/// <summary>Host-side rules for the HTML tab: the one virtual-host origin the
/// stored document is served on, the browser arguments and CSP that close the
/// network, the script that strips WebRTC and the WebView2 bridge, attachment
/// resolution, served content types, and navigation decisions.</summary>
internal static class HtmlTabRules
{
    /// <summary>The one origin a leaf document can inhabit: HTTPS + this fixed
    /// virtual hostname + /document.html.</summary>
    internal const string Host = "quanotro-html.invalid";
    /// <summary>
    /// IsDocument compares only scheme, host and path, so this URL with a query or fragment, or
    /// with the host in other letter case, also counts as the document.
    /// </summary>
    internal const string DocumentUrl = $"https://{Host}/document.html";

    /// <summary>How many levels of referenced stylesheets are followed when
    /// collecting served attachments.</summary>
    internal const int ServedStylesheetDepth = 3;

    /// <summary>Backstop browser arguments: every host name maps to not-found,
    /// all traffic goes to an inert local proxy, the implicit loopback bypass is
    /// dropped, and WebRTC may not use non-proxied UDP.</summary>
    internal const string BlockedBrowserArguments =
        "--host-resolver-rules=\"MAP * ~NOTFOUND\" " +
        "--proxy-server=\"http://127.0.0.1:9\" " +
        "--proxy-bypass-list=\"<-loopback>\" " +
        "--force-webrtc-ip-handling-policy=disable_non_proxied_udp";

    /// <summary>Strict CSP for the served document. Inline style/script are
    /// deliberately allowed; connections are limited to the own origin and
    /// data:/blob:, forms have no target, and WebRTC is blocked.</summary>
    internal const string BlockedCsp =
        "default-src 'self' data: blob: 'unsafe-inline' 'unsafe-eval'; " +
        "connect-src 'self' data: blob:; form-action 'none'; webrtc 'block'";

    /// <summary>Removes the WebRTC constructors from the page and from every
    /// iframe window reached through contentWindow, and hides the WebView2
    /// bridge object.</summary>
    internal const string NoPeerConnectionScript = """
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
        """;

    /// <summary>
    /// A null name is treated as empty and yields false; the extension check ignores case, so
    /// page.HTM matches.
    /// </summary>
    internal static bool IsHtmlFileName(string name) => Path.GetExtension(name ?? "").ToLowerInvariant() is ".html" or ".htm";

    /// <summary>True when the document mentions an absolute http(s) or ws(s)
    /// URL anywhere in its text.</summary>
    internal static bool MentionsRemoteUrl(byte[] data)
    {
        string text = Encoding.UTF8.GetString(data).ToLowerInvariant();
        foreach (string scheme in new[] { "http://", "https://", "ws://", "wss://" })
            if (text.Contains(scheme, StringComparison.Ordinal)) return true;
        return false;
    }

    /// <summary>The charset to declare when serving the document: "utf-8" when
    /// the bytes carry no BOM, no charset declaration in the first 1024 bytes,
    /// and are valid UTF-8; null otherwise, leaving detection to the browser.</summary>
    internal static string? TextEncodingName(byte[] data)
    {
        // A BOM or an in-document charset declaration is left to the browser.
        if (StartsWith(data, new byte[] { 0xEF, 0xBB, 0xBF }) ||
            StartsWith(data, new byte[] { 0xFE, 0xFF }) || StartsWith(data, new byte[] { 0xFF, 0xFE }))
            return null;
        // A multi-byte character cut at byte 1024 just decodes to a replacement character; the
        // head is used only for the declaration search.
        var head = Encoding.UTF8.GetString(data, 0, Math.Min(1024, data.Length));
        // Any charset= in the head counts, whether in <meta charset=...>, in an http-equiv content
        // value or in ordinary text.
        if (Regex.IsMatch(head, "charset\\s*=", RegexOptions.IgnoreCase)) return null;
        // Validity is checked over the whole array, not just the head; empty data passes and gets
        // utf-8.
        return IsUtf8(data) ? "utf-8" : null;
    }

    private static bool StartsWith(byte[] data, params byte[] prefix)
    {
        // A prefix longer than the data can't match, so zero- or one-byte input never counts as
        // carrying a BOM.
        if (data.Length < prefix.Length) return false;
        for (int i = 0; i < prefix.Length; i++) if (data[i] != prefix[i]) return false;
        return true;
    }

    /// <summary>
    /// No BOM on output, and an exception on invalid bytes; IsUtf8 relies on that exception.
    /// </summary>
    private static readonly UTF8Encoding StrictUtf8 = new(false, true);

    private static bool IsUtf8(byte[] data)
    {
        // Counting chars decodes the whole array without building a string; the strict encoding
        // throws on an invalid sequence, such as a lone 0xC3 at the end.
        try { StrictUtf8.GetCharCount(data); return true; }
        catch (DecoderFallbackException) { return false; }
    }

    // Parent-relative attachment references of the form ../<id>/<name>; both
    // segments are compared percent-decoded.
    private static readonly Regex AttachmentRef =
        new(@"\.\./([A-Za-z0-9%._~\-]+)/([A-Za-z0-9%._~\-]+)", RegexOptions.Compiled);

    /// <summary>Attachment basenames a text document references, grouped by
    /// store folder id.</summary>
    internal static Dictionary<string, HashSet<string>> ReferencedAttachments(byte[] data)
    {
        string text = Encoding.UTF8.GetString(data);
        // Ordinal comparer: ids and names that differ only in case are separate entries.
        var map = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);
        foreach (Match m in AttachmentRef.Matches(text))
        {
            string id, name;
            try
            {
                // Decoding happens before the checks below, so %2F or %5C that decodes to a
                // separator, or %2E%2E that decodes to .., is caught by them; a match whose
                // decoding throws is skipped.
                id = Uri.UnescapeDataString(m.Groups[1].Value);
                name = Uri.UnescapeDataString(m.Groups[2].Value);
            }
            catch { continue; }
            if (id == "." || id == ".." || name == "." || name == "..") continue;
            if (id.Contains('/') || name.Contains('/')) continue;
            if (id.Contains('\\') || name.Contains('\\')) continue;
            // The first match of an id creates its set; later matches with the same id add names
            // to it, and repeated names collapse in the HashSet.
            if (!map.TryGetValue(id, out var names)) map[id] = names = new(StringComparer.Ordinal);
            names.Add(name);
        }
        // Empty or reference-free data yields an empty map.
        return map;
    }

    /// <summary>Folder id -> served absolute path for every attachment the
    /// document (and, bounded, its referenced stylesheets — read through
    /// <paramref name="read"/>) references, matched by exact basename against
    /// the resolver.</summary>
    internal static Dictionary<string, string> ServedAttachments(
        byte[] document, Func<string, string?> resolve, Func<string, byte[]?> read)
    {
        var served = new Dictionary<string, string>(StringComparer.Ordinal);
        // Breadth-first: pending holds the texts of one level, starting with the document itself
        // at depth 0.
        var pending = new List<byte[]> { document };
        int depth = 0;
        while (pending.Count > 0)
        {
            var next = new List<byte[]>();
            foreach (var bytes in pending)
                foreach (var (id, names) in ReferencedAttachments(bytes))
                {
                    // The first successful resolution of an id wins; an id whose file matched no
                    // name is not stored, so a later reference to it is resolved again.
                    if (served.ContainsKey(id)) continue;
                    string? file = resolve(id);
                    // The resolved file is served only when its exact basename was among the names
                    // referenced for that id; ../7/a.png with a resolved file named A.png is
                    // dropped.
                    if (file is null || !names.Contains(Path.GetFileName(file))) continue;
                    served[id] = file;
                    // Stylesheets are read only while depth is below 3, so sheets found at depths
                    // 0, 1 and 2 are scanned; a sheet first found at depth 3 is served but its
                    // references are not followed.
                    if (depth < ServedStylesheetDepth &&
                        Path.GetExtension(file).Equals(".css", StringComparison.OrdinalIgnoreCase))
                    {
                        // A stylesheet the callback can't read (null) stays served; only its own
                        // references are lost.
                        var css = read(file);
                        if (css is not null) next.Add(css);
                    }
                }
            // Past depth 3 nothing is added to next, and each id is served at most once, so the
            // loop ends even when stylesheets reference each other.
            pending = next;
            depth++;
        }
        return served;
    }

    /// <summary>document.html is HTTPS + the one virtual hostname + its path.</summary>
    internal static bool IsDocument(string? uri) =>
        Uri.TryCreate(uri, UriKind.Absolute, out var u) && IsOwnHost(u) && u.AbsolutePath == "/document.html";

    /// <summary>Any URL on the leaf's own origin: HTTPS + the one virtual
    /// hostname, every path.</summary>
    internal static bool IsOwnUrl(string? uri) =>
        Uri.TryCreate(uri, UriKind.Absolute, out var u) && IsOwnHost(u);

    /// <summary>HTTPS + the fixed virtual hostname.</summary>
    private static bool IsOwnHost(Uri u) =>
        u.Scheme == Uri.UriSchemeHttps &&
        string.Equals(u.Host, Host, StringComparison.OrdinalIgnoreCase);

    /// <summary>The &lt;id/file&gt; a leaf URL addresses when that attachment
    /// is currently served; null otherwise (wrong depth, unserved, or
    /// mismatched name).</summary>
    internal static string? AssetPath(string? uri, IReadOnlyDictionary<string, string> served)
    {
        if (!Uri.TryCreate(uri, UriKind.Absolute, out var u) || !IsOwnHost(u)) return null;
        // /7/a.png splits into "", "7", "a.png"; /document.html, the root and nested paths give
        // other counts and return null.
        var segments = u.AbsolutePath.Split('/');
        if (segments.Length != 3 || segments[0].Length != 0) return null;
        string id, name;
        // Segments are percent-decoded the same way references were, so /my%20id/a%20b.png looks
        // up id "my id" and name "a b.png".
        try { id = Uri.UnescapeDataString(segments[1]); name = Uri.UnescapeDataString(segments[2]); }
        catch { return null; }
        if (!served.TryGetValue(id, out var file)) return null;
        return Path.GetFileName(file) == name ? file : null; // exact case-sensitive basename
    }

    /// <summary>MIME type by file extension; anything unknown is served as
    /// application/octet-stream.</summary>
    internal static string AssetMimeType(string path) => Path.GetExtension(path).ToLowerInvariant() switch
    {
        ".css" => "text/css",
        ".js" or ".mjs" => "text/javascript",
        ".png" => "image/png",
        ".jpg" or ".jpeg" => "image/jpeg",
        ".gif" => "image/gif",
        ".webp" => "image/webp",
        ".svg" => "image/svg+xml",
        ".bmp" => "image/bmp",
        ".ico" => "image/x-icon",
        ".avif" => "image/avif",
        ".woff" => "font/woff",
        ".woff2" => "font/woff2",
        ".ttf" => "font/ttf",
        ".otf" => "font/otf",
        ".mp4" or ".m4v" => "video/mp4",
        ".webm" => "video/webm",
        ".mov" => "video/quicktime",
        ".ogv" => "video/ogg",
        ".mp3" => "audio/mpeg",
        ".wav" => "audio/wav",
        ".m4a" => "audio/mp4",
        ".ogg" or ".oga" => "audio/ogg",
        ".vtt" => "text/vtt",
        ".json" => "application/json",
        ".pdf" => "application/pdf",
        _ => "application/octet-stream",
    };

    /// <summary>The served content type for one resolved leaf asset: the
    /// extension MIME, with <c>; charset=utf-8</c> appended for CSS only when
    /// the bytes are valid UTF-8.</summary>
    internal static string AssetContentType(string path, byte[] data)
    {
        string type = AssetMimeType(path);
        // CSS that fails strict UTF-8 gets no charset, leaving the choice to the browser; other
        // types never carry one.
        return type == "text/css" && IsUtf8(data) ? type + "; charset=utf-8" : type;
    }

    /// <summary>The source ref a leaf declares in a
    /// &lt;meta name="quanotro:source-url" content=""&gt; element within its
    /// first 8192 bytes; null when absent or empty.</summary>
    internal static string? SourceUrl(byte[] data)
    {
        // Only the first 8192 bytes are searched; invalid bytes there become replacement
        // characters.
        var head = Encoding.UTF8.GetString(data, 0, Math.Min(8192, data.Length));
        // The pattern needs name before content, both double-quoted, in that order within one meta
        // tag; attribute case is ignored.
        var match = Regex.Match(head,
            "<meta\\s+name\\s*=\\s*\"quanotro:source-url\"\\s+content\\s*=\\s*\"([^\"]*)\"",
            RegexOptions.IgnoreCase);
        if (!match.Success) return null;
        // &amp; is replaced last so an escaped entity is undone only once: &amp;lt; becomes &lt;,
        // not <.
        var value = match.Groups[1].Value
            .Replace("&quot;", "\"").Replace("&lt;", "<").Replace("&amp;", "&");
        // content="" gives null, the same as a missing tag.
        return value.Length != 0 ? value : null;
    }

    internal enum NavKind { Allow, OpenExternally, Cancel }

    /// <summary>Navigation decision: the document itself is allowed; in the
    /// main frame a user-activated http/https/mailto URL off the own origin is
    /// opened externally and everything else is cancelled; embedded frames may
    /// load about/data/blob and http/https.</summary>
    internal static NavKind NavigationDecision(string? uri, bool isMainFrame, bool userActivated)
    {
        // Relative or unparseable URLs are cancelled before any other rule runs.
        if (!Uri.TryCreate(uri, UriKind.Absolute, out var u)) return NavKind.Cancel;
        string scheme = u.Scheme.ToLowerInvariant();
        // The document itself is allowed in any frame, whether or not the user acted.
        if (IsDocument(uri)) return NavKind.Allow;
        if (isMainFrame)
        {
            // Own-origin URLs other than the document are cancelled even on a click, so the main
            // frame never moves to an attachment; off-host http(s) and mailto open externally only
            // after user activation.
            if (userActivated && scheme is "http" or "https" or "mailto")
                return IsOwnHost(u) ? NavKind.Cancel : NavKind.OpenExternally;
            return NavKind.Cancel;
        }
        // In subframes, about, data and blob load in place, as does any http or https URL, own
        // host included; every other scheme is cancelled.
        return scheme is ("about" or "data" or "blob") ? NavKind.Allow
             : scheme is ("http" or "https") ? NavKind.Allow
             : NavKind.Cancel;
    }

}
