using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Windows;

namespace SoldaNex;

// Checks the published feed for a newer official build, once per day at launch — or right now,
// on request.
// A newer build is offered for a normal download page install; never bytes downloaded or run here.
internal static class UpdateChecker
{
    private const string FeedUrl = "https://www.quanotro.example/version-check/windows-version.json";
    private const string FallbackDownload = "https://www.quanotro.example/#download";
    private const string AllowedHost = "quanotro.example";
    private const string StampFile = "update-check.txt";

    private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    // Launch path: at most one network check per calendar day.
    public static async Task CheckOnLaunchAsync(Window owner, string configDir, ShellStrings strings)
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (ReadStamp(configDir) == today)
        {
            return;
        }
        WriteStamp(configDir, today);
        await RunAsync(owner, strings, manual: false);
    }

    // Manual path: always runs; a network failure is reported, the stamp still advances.
    public static async Task CheckNowAsync(Window owner, string configDir, ShellStrings strings)
    {
        WriteStamp(configDir, DateTime.Now.ToString("yyyy-MM-dd"));
        await RunAsync(owner, strings, manual: true);
    }

    private static string ReadStamp(string configDir)
    {
        try { return File.ReadAllText(Path.Combine(configDir, StampFile)).Trim(); }
        catch { return ""; }
    }

    private static void WriteStamp(string configDir, string today)
    {
        try { File.WriteAllText(Path.Combine(configDir, StampFile), today); }
        catch { /* unwritable profile — the check simply runs again later */ }
    }

    private static async Task RunAsync(Window owner, ShellStrings s, bool manual)
    {
        var (version, build) = CurrentVersion();

        JsonNode? node;
        try
        {
            using var req = new HttpRequestMessage(HttpMethod.Get, FeedUrl);
            req.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true, NoStore = true };
            using var res = await Http.SendAsync(req);
            res.EnsureSuccessStatusCode();
            node = JsonNode.Parse(await res.Content.ReadAsStringAsync());
        }
        catch
        {
            if (manual) { Failed(owner, s); }
            return;
        }

        string latestVersion = Str(node, "version");
        string latestBuild = Str(node, "build");
        if (string.IsNullOrWhiteSpace(latestVersion))
        {
            if (manual) { Failed(owner, s); }
            return;
        }

        if (!IsFeedNewer(latestVersion, latestBuild, version, build))
        {
            if (manual)
            {
                MessageBox.Show(owner,
                    s["update.current_message", "설치된 버전 {version}이 최신 버전입니다.", ("version", Stamp(version, build))],
                    s["update.current_title", "최신 버전을 사용 중입니다."], MessageBoxButton.OK, MessageBoxImage.Information);
            }
            return;
        }

        string releaseDate = Str(node, "releaseDate");
        string latest = Stamp(latestVersion, latestBuild) + (string.IsNullOrWhiteSpace(releaseDate) ? "" : $" ({releaseDate})");
        var answer = MessageBox.Show(owner,
            s["update.available_message", "현재 버전 {current} · 최신 버전 {latest}\n다운로드하시겠습니까?",
              ("current", Stamp(version, build)), ("latest", latest)],
            s["update.available_title", "새로운 업데이트가 있습니다."], MessageBoxButton.YesNo, MessageBoxImage.Question);
        if (answer != MessageBoxResult.Yes)
        {
            return; // 나중에 — idle, no re-prompt
        }
        try
        {
            Process.Start(new ProcessStartInfo(DownloadUrl(Str(node, "downloadPage"))) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            MessageBox.Show(owner, s["editor.link.open_error", "열 수 없습니다: {error}", ("error", ex.Message)],
                s["menu.check_update", "업데이트 확인"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    private static void Failed(Window owner, ShellStrings s)
    {
        MessageBox.Show(owner,
            s["update.failed_message", "네트워크 연결을 확인한 뒤 다시 시도해 주세요."],
            s["update.failed_title", "업데이트를 확인할 수 없습니다."], MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    // "버전.빌드" where the build exists.
    private static string Stamp(string version, string build) =>
        string.IsNullOrWhiteSpace(build) ? version : $"{version}.{build}";

    private static string Str(JsonNode? node, string key)
    {
        try { return node?[key]?.GetValue<string>() ?? ""; }
        catch { return ""; }
    }

    // A strictly higher release version offers. Within the same version only a strictly greater
    // build is an update; an equal or lower build is nothing to offer.
    private static bool IsFeedNewer(string latestVersion, string latestBuild, string version, string build)
    {
        int cmp = CompareVersions(latestVersion, version);
        if (cmp != 0)
        {
            return cmp > 0;
        }
        return ParseBuild(latestBuild) > ParseBuild(build);
    }

    // Dotted, numeric, left-aligned; a missing or non-numeric part counts as 0.
    private static int CompareVersions(string a, string b)
    {
        string[] pa = (a ?? "").Split('.');
        string[] pb = (b ?? "").Split('.');
        int n = Math.Max(pa.Length, pb.Length);
        for (int i = 0; i < n; i++)
        {
            int va = i < pa.Length && int.TryParse(pa[i].Trim(), out int x) ? x : 0;
            int vb = i < pb.Length && int.TryParse(pb[i].Trim(), out int y) ? y : 0;
            if (va != vb)
            {
                return va.CompareTo(vb);
            }
        }
        return 0;
    }

    // Numeric when numeric; blank or non-numeric counts as 0.
    private static long ParseBuild(string? s) => long.TryParse((s ?? "").Trim(), out long v) ? v : 0;

    // An untrusted downloadPage is opened only when it is an http(s) URL on the official host or
    // any of its subdomains; anything else is discarded and the official page is used.
    private static string DownloadUrl(string fromFeed)
    {
        if (Uri.TryCreate(fromFeed, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp)
            && IsQuanotroHost(uri))
        {
            return uri.ToString();
        }
        return FallbackDownload;
    }

    internal static bool IsQuanotroHost(Uri uri) =>
        uri.Host.Equals(AllowedHost, StringComparison.OrdinalIgnoreCase)
        || uri.Host.EndsWith(".quanotro.example", StringComparison.OrdinalIgnoreCase);

    // Packaged releases stamp version.build into the PE's FileVersionInfo; the fallback is only
    // for an unstamped dev build.
    internal static (string version, string build) CurrentVersion()
    {
        try
        {
            string fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion ?? "";
            string[] parts = fileVersion.Split('.');
            if (parts.Length >= 4)
            {
                return ($"{parts[0]}.{parts[1]}.{parts[2]}", parts[3]);
            }
            if (!string.IsNullOrWhiteSpace(fileVersion))
            {
                return (fileVersion, "");
            }
        }
        catch { }
        return ("0.1.0", "");
    }
}
