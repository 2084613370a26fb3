using Microsoft.Web.WebView2.Core;

namespace SoldaNex;

/// <summary>
/// Keeps a panel page off the network: it loads only from its own origin, the asset scheme and
/// inline data. Every other request is refused, and a link that would leave the page (in place or
/// in a new window) goes to openExternal instead, which decides whether to open it.
/// </summary>
internal static class EditorNetworkGuard
{
    internal static void Install(CoreWebView2 core, CoreWebView2Environment env, Action<string> openExternal)
    {
        core.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
        core.WebResourceRequested += (_, e) =>
        {
            if (!Allowed(e.Request.Uri))
                e.Response = env.CreateWebResourceResponse(null, 403, "Blocked", "");
        };
        core.NavigationStarting += (_, e) =>
        {
            if (IsOwnPage(e.Uri)) return;
            e.Cancel = true;
            if (e.IsUserInitiated) openExternal(e.Uri);
        };
        core.FrameNavigationStarting += (_, e) => e.Cancel = !Allowed(e.Uri);
        core.NewWindowRequested += (_, e) =>
        {
            e.Handled = true;
            if (e.IsUserInitiated) openExternal(e.Uri);
        };
        core.DownloadStarting += (_, e) => e.Cancel = true;
    }

    /// <summary>The page's own origin, the asset scheme, and data, blob and about URLs.</summary>
    internal static bool Allowed(string? uri) =>
        Uri.TryCreate(uri, UriKind.Absolute, out var u)
        && (IsOwnPage(uri) || u.Scheme.ToLowerInvariant() is "quanotro-asset" or "data" or "blob" or "about");

    private static bool IsOwnPage(string? uri) =>
        uri != null && uri.StartsWith(PanelHost.EditorOrigin + "/", StringComparison.OrdinalIgnoreCase);
}
