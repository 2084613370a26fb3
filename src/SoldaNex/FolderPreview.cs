/*
 * Builds the search-result preview pane: it clamps the pane's width beside the result list,
 * formats size, kind and count labels, sorts file names into image, PDF, playable video and text
 * previews, and shortens a JSON note document to plain text. NotePreview starts a recursive Walk
 * that passes one character budget by ref into Line, so all output stops once the limit is spent.
 * Block types found in the label map show as a bracketed placeholder instead of their content.
 */
using System.IO;
using System.Text;
using System.Text.Json.Nodes;

namespace SoldaNex;

// Search-result datalist 좌우 배치와 선택 결과 미리보기.

internal static class FolderPreview
{
    internal const double MinWidth = 220;
    internal const double MaxWidth = 720;
    internal const double DefaultWidth = 320;
    internal const double ListMinWidth = 260;
    internal const int TextPreviewLimit = 4_000;
    internal const int NotePreviewLimit = 1_200;

    /// <summary>
    /// The width is first held to 220..720. A non-positive available width returns only that.
    /// Otherwise the list must keep 260: width 500 with 600 available gives cap 340 and result 340,
    /// and 250 available gives 0.
    /// </summary>
    internal static double ClampWidth(double width, double available)
    {
        double clamped = Math.Min(Math.Max(width, MinWidth), MaxWidth);
        if (available <= 0) return clamped;
        double cap = available - ListMinWidth;
        if (cap <= 0) return 0;
        return Math.Min(clamped, cap);
    }

    /// <summary>
    /// Each step divides by 1024 up to GB, so larger sizes stay in GB. Below 1024 the integer is
    /// printed, and above it one decimal, e.g. 1536 gives "1.5 KB".
    /// </summary>
    internal static string SizeLabel(long bytes)
    {
        string[] units = { "B", "KB", "MB", "GB" };
        double v = bytes;
        int i = 0;
        while (v >= 1024 && i < units.Length - 1) { v /= 1024; i++; }
        return i == 0 ? $"{(long)v} {units[i]}" : $"{v:0.0} {units[i]}";
    }

    /// <summary>
    /// The shortcut check comes before the extension, so a shortcut never gets an extension label.
    /// "report.pdf" gives "PDF " plus the unknown label.
    /// </summary>
    internal static string KindLabel(string name, string shortcutLabel, string unknownLabel)
    {
        if (FileDrop.IsFileLoc(name)) return shortcutLabel;
        string ext = Path.GetExtension(name);
        return string.IsNullOrEmpty(ext) ? unknownLabel : ext.TrimStart('.').ToUpperInvariant() + " " + unknownLabel;
    }

    /// <summary>
    /// Zero counts are left out, e.g. 2 folders, 0 notes, 3 files gives "folder 2 · file 3". All
    /// zero gives the empty label.
    /// </summary>
    internal static string CountsLabel(int folders, int notes, int files, string folderLabel, string noteLabel, string fileLabel, string emptyLabel)
    {
        var parts = new List<string>();
        if (folders > 0) parts.Add($"{folderLabel} {folders}");
        if (notes > 0) parts.Add($"{noteLabel} {notes}");
        if (files > 0) parts.Add($"{fileLabel} {files}");
        return parts.Count > 0 ? string.Join(" · ", parts) : emptyLabel;
    }

    /// <summary>
    /// SVG and PSD names are excluded even when FileDrop classifies them as vaultImage.
    /// </summary>
    internal static bool IsImage(string name) =>
        !FileDrop.IsFileLoc(name)
        && FileDrop.NodeKind(name) == "vaultImage"
        && !name.EndsWith(".svg", StringComparison.OrdinalIgnoreCase)
        && !name.EndsWith(".psd", StringComparison.OrdinalIgnoreCase);

    internal static bool IsPdf(string name) => !FileDrop.IsFileLoc(name) && FileDrop.NodeKind(name) == "vaultPdf";

    /// <summary>
    /// Path.GetExtension keeps the leading dot, which matches the set entries, and the set ignores
    /// case.
    /// </summary>
    internal static bool IsPlayableVideo(string name)
        => !FileDrop.IsFileLoc(name) && PlayableVideoExtensions.Contains(Path.GetExtension(name));

    internal static bool IsText(string name) =>
        !FileDrop.IsFileLoc(name) && TextExtensions.Contains(Path.GetExtension(name));

    private static readonly HashSet<string> PlayableVideoExtensions =
        new(StringComparer.OrdinalIgnoreCase) { ".mp4", ".m4v", ".mov", ".webm", ".ogv", ".ogg" };

    private static readonly HashSet<string> TextExtensions = new(StringComparer.OrdinalIgnoreCase)
    {
        ".txt", ".md", ".markdown", ".json", ".csv", ".tsv", ".log", ".xml", ".yaml", ".yml",
        ".html", ".htm", ".css", ".js", ".ts", ".tsx", ".jsx", ".cs", ".rs", ".py", ".sh", ".ps1",
        ".ini", ".toml", ".sql", ".swift", ".kt", ".java", ".c", ".h", ".cpp"
    };

    internal static Dictionary<string, string> BlockLabels(ShellStrings s) => new()
    {
        ["vaultImage"] = s["search.preview.image", "[이미지]"],
        ["imageRow"] = s["search.preview.image", "[이미지]"],
        ["vaultPdf"] = s["search.preview.pdf", "[PDF]"],
        ["vaultVideo"] = s["search.preview.video", "[동영상]"],
        ["vaultFile"] = s["search.preview.file", "[파일]"],
        ["bookmark"] = s["search.preview.bookmark", "[북마크]"],
        ["draw"] = s["search.preview.drawing", "[그림]"],
        ["table"] = s["search.preview.table", "[표]"],
        ["databaseBlock"] = s["search.preview.database", "[데이터베이스]"],
    };

    /// <summary>
    /// Lines are trimmed, blank ones dropped and the rest joined with newlines.
    /// </summary>
    internal static string NotePreview(JsonNode root, IReadOnlyDictionary<string, string> blockLabels, int limit = NotePreviewLimit)
    {
        var lines = new List<string>();
        int budget = limit;
        Walk(root, lines, blockLabels, ref budget);
        return string.Join("\n", lines.Select(l => l.Trim()).Where(l => l.Length > 0)).Trim();
    }

    private static void Walk(JsonNode node, List<string> lines, IReadOnlyDictionary<string, string> blockLabels, ref int budget)
    {
        // A node without a content array adds nothing.
        if (budget <= 0 || node is not JsonObject obj) return;
        if (obj["content"] is not JsonArray children) return;
        foreach (JsonNode? child in children)
        {
            if (budget <= 0) break;
            if (child is not JsonObject childObj) continue;
            string type = childObj["type"]?.GetValue<string>() ?? "";
            // A placeholder label also uses up its own length of the budget.
            if (blockLabels.TryGetValue(type, out string? label))
            {
                lines.Add(label);
                budget -= label.Length;
            }
            else if (IsInline(childObj))
            {
                // An empty line means the inline children held no text, so their nested content is
                // walked instead.
                string line = Line(childObj, ref budget);
                if (line.Length > 0) lines.Add(line);
                else Walk(childObj, lines, blockLabels, ref budget);
            }
            else
            {
                Walk(childObj, lines, blockLabels, ref budget);
            }
        }
    }

    /// <summary>
    /// A node is inline when its content is non-empty and every child is an object that is text or
    /// hardBreak or has no content of its own.
    /// </summary>
    private static bool IsInline(JsonObject node)
    {
        if (node["content"] is not JsonArray children || children.Count == 0) return false;
        foreach (JsonNode? child in children)
        {
            if (child is not JsonObject childObj) return false;
            string type = childObj["type"]?.GetValue<string>() ?? "";
            if (type != "text" && type != "hardBreak" && childObj["content"] is not null) return false;
        }
        return true;
    }

    private static string Line(JsonObject node, ref int budget)
    {
        if (node["content"] is not JsonArray children) return "";
        var sb = new StringBuilder();
        foreach (JsonNode? child in children)
        {
            if (budget <= 0) break;
            if (child is not JsonObject childObj) continue;
            // Text falls back to attrs title, then label, so a child with none of these, such as a
            // hardBreak, adds nothing.
            string? text = childObj["text"]?.GetValue<string>() ?? childObj["attrs"]?["title"]?.GetValue<string>()
                ?? childObj["attrs"]?["label"]?.GetValue<string>();
            if (string.IsNullOrEmpty(text)) continue;
            // Cutting to the remaining budget brings the budget to exactly zero, which stops this
            // loop and the Walk loops.
            if (text.Length > budget) text = text[..budget];
            sb.Append(text);
            budget -= text.Length;
        }
        return sb.ToString();
    }
}
