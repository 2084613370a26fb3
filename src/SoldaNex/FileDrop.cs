using System.IO;

namespace SoldaNex;

/// <summary>
/// What a dropped or stored file is to a note: the editor node it becomes, and whether it is a
/// file link (a small ".fileloc" file that holds the path of a local folder instead of content).
/// </summary>
internal static class FileDrop
{
    private const string FileLocExtension = ".fileloc";

    private static readonly HashSet<string> ImageExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".png", ".jpg", ".jpeg", ".gif", ".webp", ".bmp", ".ico", ".svg", ".heic", ".avif", ".psd",
    };

    private static readonly HashSet<string> VideoExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".mp4", ".m4v", ".mov", ".webm", ".ogv", ".avi", ".mkv", ".wmv",
    };

    internal static bool IsFileLoc(string name) =>
        name.EndsWith(FileLocExtension, StringComparison.OrdinalIgnoreCase);

    /// <summary>The editor node a file becomes: vaultImage, vaultPdf, vaultVideo or vaultFile.</summary>
    internal static string NodeKind(string fileName)
    {
        string ext = Path.GetExtension(fileName);
        if (ImageExtensions.Contains(ext)) return "vaultImage";
        if (ext.Equals(".pdf", StringComparison.OrdinalIgnoreCase)) return "vaultPdf";
        return VideoExtensions.Contains(ext) ? "vaultVideo" : "vaultFile";
    }

    /// <summary>The folder a file link points at (its first line); "" when it can't be read.</summary>
    internal static string FileLocTarget(string path)
    {
        try { return File.ReadLines(path).FirstOrDefault()?.Trim() ?? ""; }
        catch { return ""; }
    }

    /// <summary>A file link is shown by its name without the extension.</summary>
    internal static string DisplayName(string title) =>
        IsFileLoc(title) && title.Length > FileLocExtension.Length ? title[..^FileLocExtension.Length] : title;
}
