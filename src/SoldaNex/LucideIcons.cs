using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoldaNex;

/// <summary>
/// The Lucide icon set as the window uses it: an icon is stored as "lucide:&lt;name&gt;" and drawn
/// as a stroked path. <see cref="All"/> holds the set's (name, path data) pairs; the build ships
/// none, so an icon reference draws nothing and callers fall back to their glyph.
/// </summary>
internal static class LucideIcons
{
    public const string Prefix = "lucide:";

    public static readonly (string Name, string Data)[] All = [];

    /// <summary>The emoji the icon picker offers on its emoji tab.</summary>
    public static readonly string[] PickerEmoji =
    [
        "📝", "📒", "📓", "📔", "📕", "📗", "📘", "📙", "📚", "📁", "📂", "🗂", "📌", "📎", "🔖", "🏷",
        "✅", "☑", "⭐", "🌟", "💡", "🔥", "❤", "💬", "📅", "🗓", "⏰", "🎯", "🚀", "🏠", "💼", "🎓",
        "🧠", "🔒", "🔑", "⚙", "🛠", "🧪", "🎨", "🎵", "📷", "🌱", "🌍", "☀", "🌙", "⚡", "🍀", "🎉",
    ];

    private static readonly Dictionary<string, Geometry?> Cache = new();

    public static string Ref(string name) => Prefix + name;

    public static bool IsIconRef(string? value) => value != null && value.StartsWith(Prefix, StringComparison.Ordinal);

    /// <summary>The geometry of a set member by name, or null.</summary>
    public static Geometry? Geometry(string name)
    {
        if (Cache.TryGetValue(name, out var hit)) return hit;
        Geometry? g = null;
        foreach (var (n, data) in All)
        {
            if (n != name) continue;
            try { g = System.Windows.Media.Geometry.Parse(data); g.Freeze(); } catch { g = null; }
            break;
        }
        return Cache[name] = g;
    }

    /// <summary>The geometry an icon value ("lucide:name") names, or null for anything else.</summary>
    public static Geometry? GeometryFor(string? icon)
        => IsIconRef(icon) ? Geometry(icon![Prefix.Length..]) : null;

    /// <summary>Names containing the query; every name for an empty query.</summary>
    public static IEnumerable<string> Search(string query)
        => All.Select(i => i.Name).Where(n => query.Length == 0 || n.Contains(query, StringComparison.OrdinalIgnoreCase));

    /// <summary>The icon drawn as a 24-unit stroked path scaled to <paramref name="size"/>.</summary>
    public static FrameworkElement Make(Geometry? geometry, double size, Brush? stroke = null)
    {
        var path = new Path
        {
            Data = geometry, Stroke = stroke ?? Brushes.Gray, StrokeThickness = 2,
            StrokeLineJoin = PenLineJoin.Round, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round,
        };
        return new System.Windows.Controls.Viewbox
        {
            Width = size, Height = size,
            Child = new System.Windows.Controls.Canvas { Width = 24, Height = 24, Children = { path } },
        };
    }
}
