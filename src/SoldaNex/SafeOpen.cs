using System.Diagnostics;
using System.IO;
using System.Windows;

namespace SoldaNex;

/// <summary>
/// Hands a file, a folder or a web link to the system to open, the way a user would double-click
/// it. Files that would run as a program are not opened: the user is told instead.
/// </summary>
internal static class SafeOpen
{
    // Extensions Windows runs rather than shows.
    private static readonly HashSet<string> RunExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".exe", ".com", ".bat", ".cmd", ".msi", ".msp", ".scr", ".pif", ".cpl", ".lnk", ".url",
        ".ps1", ".psm1", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".jar", ".reg",
    };

    /// <summary>A local folder that exists (not a network path).</summary>
    internal static bool IsLocalFolder(string? path)
        => !string.IsNullOrEmpty(path) && Path.IsPathFullyQualified(path) && !path.StartsWith(@"\\", StringComparison.Ordinal)
           && Directory.Exists(path);

    /// <summary>Opens a file with its default app, or a folder in Explorer.</summary>
    internal static void File(Window? owner, ShellStrings s, string path)
    {
        if (Directory.Exists(path))
        {
            Shell(path);
            return;
        }
        if (!System.IO.File.Exists(path))
        {
            Tell(owner, s["open.file_missing", "파일이 더 이상 없습니다: {path}", ("path", path)]);
            return;
        }
        if (RunExtensions.Contains(Path.GetExtension(path)))
        {
            Tell(owner, s["open.file_runs", "이 파일은 프로그램으로 실행되므로 여기서 열지 않습니다: {path}", ("path", path)]);
            return;
        }
        Shell(path);
    }

    /// <summary>Opens a web or mail link in the default app; other schemes are refused.</summary>
    internal static void Link(Window? owner, ShellStrings s, string url)
    {
        if (Uri.TryCreate(url, UriKind.Absolute, out var uri)
            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto))
        {
            Shell(uri.AbsoluteUri);
            return;
        }
        Tell(owner, s["open.link_refused", "이 링크는 여기서 열 수 없습니다: {url}", ("url", url)]);
    }

    private static void Shell(string target)
        => Process.Start(new ProcessStartInfo(target) { UseShellExecute = true })?.Dispose();

    private static void Tell(Window? owner, string message)
    {
        if (owner != null) MessageBox.Show(owner, message, "quanotro", MessageBoxButton.OK, MessageBoxImage.Information);
        else MessageBox.Show(message, "quanotro", MessageBoxButton.OK, MessageBoxImage.Information);
    }
}
