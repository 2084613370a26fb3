using System.Globalization;
using System.Text.Json;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoldaNex;

/// <summary>
/// The Lucide icon set as the window uses it: an icon is stored as "lucide:&lt;name&gt;" and drawn
/// as a stroked path. <see cref="All"/> holds the set's (name, path data) pairs, read at first use
/// from the npm package lucide-static's icon-nodes.json, which the build copies beside the
/// executable; without that file it holds none, so an icon reference draws nothing and callers
/// fall back to their glyph.
/// </summary>
internal static class LucideIcons
{
    public const string Prefix = "lucide:";

    public static readonly (string Name, string Data)[] All =
        LucideIconNodes.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "lucide-static", "icon-nodes.json"));

    /// <summary>The emoji the icon picker offers on its emoji tab.</summary>
    public static readonly string[] PickerEmoji =
    [
        "📝", "📒", "📓", "📔", "📕", "📗", "📘", "📙", "📚", "📁", "📂", "🗂", "📌", "📎", "🔖", "🏷",
        "✅", "☑", "⭐", "🌟", "💡", "🔥", "❤", "💬", "📅", "🗓", "⏰", "🎯", "🚀", "🏠", "💼", "🎓",
        "🧠", "🔒", "🔑", "⚙", "🛠", "🧪", "🎨", "🎵", "📷", "🌱", "🌍", "☀", "🌙", "⚡", "🍀", "🎉",
    ];

    private static readonly LucideGeometryConverter Converter = new();

    public static bool IsIconRef(string? value) => value != null && value.StartsWith(Prefix, StringComparison.Ordinal);

    /// <summary>The geometry of a set member by name (parsed once and cached by the converter), or null.</summary>
    public static Geometry? Geometry(string name)
    {
        try { return (Geometry?)Converter.Convert(name, typeof(Geometry), null, CultureInfo.InvariantCulture); }
        catch { return null; }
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

/// <summary>
/// lucide-static's icon-nodes.json (icon name to its SVG elements, each <c>[tag, {attribute: value}]</c>)
/// as (name, WPF path data) pairs: each icon's elements joined into one path.
/// </summary>
internal static class LucideIconNodes
{
    /// <summary>The file's icons in its order; none when there is no file.</summary>
    public static (string Name, string Data)[] Load(string file)
    {
        if (!System.IO.File.Exists(file)) return [];
        using var doc = JsonDocument.Parse(System.IO.File.ReadAllBytes(file));
        return doc.RootElement.EnumerateObject()
            .Select(icon => (icon.Name, string.Join(" ", icon.Value.EnumerateArray().Select(PathData))))
            .ToArray();
    }

    /// <summary>One SVG element as path data: a path's own, a shape's outline drawn the same way.</summary>
    private static string PathData(JsonElement element)
    {
        var tag = element[0].GetString();
        var attrs = element[1];
        bool Has(string name) => attrs.TryGetProperty(name, out _);
        double N(string name) => Has(name) ? double.Parse(attrs.GetProperty(name).GetString()!, CultureInfo.InvariantCulture) : 0;
        static string F(double v) => v.ToString(CultureInfo.InvariantCulture);
        static string P(double x, double y) => F(x) + "," + F(y);
        switch (tag)
        {
            case "path":
                // A relative move that starts a path is taken from the origin, as in the path on its
                // own, not from where the element before it ended.
                var d = attrs.GetProperty("d").GetString()!.TrimStart();
                return d.StartsWith('m') ? "M0,0 " + d : d;
            case "circle":
            case "ellipse":
            {
                var (cx, cy) = (N("cx"), N("cy"));
                var (rx, ry) = tag == "circle" ? (N("r"), N("r")) : (N("rx"), N("ry"));
                return $"M{P(cx - rx, cy)} A{P(rx, ry)} 0 1 1 {P(cx + rx, cy)} A{P(rx, ry)} 0 1 1 {P(cx - rx, cy)} Z";
            }
            case "rect":
            {
                var (x, y, w, h) = (N("x"), N("y"), N("width"), N("height"));
                // rx or ry alone stands for both, and neither goes past half its side (SVG's rules).
                var rx = Math.Min(Has("rx") ? N("rx") : N("ry"), w / 2);
                var ry = Math.Min(Has("ry") ? N("ry") : N("rx"), h / 2);
                if (rx <= 0 || ry <= 0) return $"M{P(x, y)} H{F(x + w)} V{F(y + h)} H{F(x)} Z";
                var r = P(rx, ry);
                return $"M{P(x + rx, y)} H{F(x + w - rx)} A{r} 0 0 1 {P(x + w, y + ry)} V{F(y + h - ry)} " +
                    $"A{r} 0 0 1 {P(x + w - rx, y + h)} H{F(x + rx)} A{r} 0 0 1 {P(x, y + h - ry)} V{F(y + ry)} " +
                    $"A{r} 0 0 1 {P(x + rx, y)} Z";
            }
            case "line":
                return $"M{P(N("x1"), N("y1"))} L{P(N("x2"), N("y2"))}";
            case "polyline":
            case "polygon":
                var v = attrs.GetProperty("points").GetString()!.Split([' ', ',', '\t', '\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
                var points = Enumerable.Range(0, v.Length / 2).Select(i => v[2 * i] + "," + v[2 * i + 1]);
                return "M" + string.Join(" L", points) + (tag == "polygon" ? " Z" : "");
        }
        return "";
    }
}
