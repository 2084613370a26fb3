using System.Windows;

namespace SoldaNex;

/// <remarks>
/// The glyph for a document's icon reference on surfaces that cannot draw the server's vector assets.
/// </remarks>
internal static class DocGlyph
{
    internal const string Database = "🗃\uFE0F";

    /// <summary>An emoji icon is shown as it is, the database icon as its emoji, and any other lucide icon
    /// as the fallback.</summary>
    internal static string For(string? icon, string fallback = "📄") =>
        string.IsNullOrEmpty(icon) ? fallback
        : icon == "lucide:database" ? Database
        : icon.StartsWith("lucide:", StringComparison.Ordinal) ? fallback
        : icon;
}
