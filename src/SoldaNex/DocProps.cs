using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>
/// Document properties — same rule 1.12.3 made everywhere else: each
/// front end owns its own chrome. The Apple header/inspector is SwiftUI;
/// this is a WPF flyout over the WebView with the same sections, rows,
/// switches, ordering and custom properties, talking to the same
/// attribute store through the doc_* IPC kinds.
///
/// Rule of thumb: properties that decorate the exported file (icon,
/// cover, alignment, width, paper colour, import history, author) live
/// in per-document `_attributes/<id>.json` = { visible, custom, order,
/// noteStyles }, so they travel with the document; only app-wide
/// preferences (sort, color tags, this panel's default visibility) stay
/// in settings.json.
/// </summary>
internal static class DocProps
{
    /// <summary>Apple's DocumentPropertiesModel.allKeys, same order —
    /// including Quanotro's word_tags / color_tags.</summary>
    public static readonly string[] PropKeys =
    {
        "type", "description", LockedKey, "icon", "width", "title_align", "align",
        "bg_color", "note_bg_color", "text_color", "background_image",
        "cover_image", "cover_spacing", "author",
        "created", "modified", "accessed", "size", "char_count", "word_count",
        "color_tags", "word_tags",
    };

    public static readonly HashSet<string> AutoKeys =
        new() { "created", "modified", "accessed", "size", "char_count", "word_count" };

    /// <summary>Shown until the user configures a document otherwise.</summary>
    public static readonly HashSet<string> DefaultVisibleOn =
        new() { "icon", "color_tags", "word_tags", "cover_image", "background_image" };

    /// <summary>Apple's named paper colours (hex for the WebView side;
    /// the panel paints the swatch itself).</summary>
    public static readonly (string Key, string Fallback, string Hex)[] DocColors =
    {
        ("editor.color.none", "없음", ""),
        ("editor.color.black", "검정", "#1f2328"),
        ("editor.color.dark_gray", "진회색", "#444444"),
        ("editor.color.gray", "회색", "#888888"),
        ("editor.color.white", "흰색", "#ffffff"),
        ("editor.color.red", "빨강", "#e5484d"),
        ("editor.color.orange", "주황", "#f76808"),
        ("editor.color.yellow", "노랑", "#f1c40f"),
        ("editor.color.green", "초록", "#30a46c"),
        ("editor.color.teal", "청록", "#0ca678"),
        ("editor.color.blue", "파랑", "#3b82f6"),
        ("editor.color.indigo", "남색", "#364fc7"),
        ("editor.color.purple", "보라", "#8b5cf6"),
        ("editor.color.pink", "분홍", "#e64980"),
        ("editor.color.brown", "갈색", "#846358"),
    };

    public static bool IsLocked(JsonObject props)
    {
        try { return props[LockedKey]?.GetValue<bool>() ?? false; }
        catch { return false; }
    }

    public const string LockedKey = "locked";

    /// The appearance-ish subset (icon…cover) lives under Appearance.
    public static readonly HashSet<string> AppearanceKeys =
        new() { "icon", "width", "title_align", "align", "bg_color", "note_bg_color", "text_color", "background_image", "cover_image", "cover_spacing" };

    public static bool IsCustomKey(string key) => key.StartsWith("custom:");

    public static List<string> Order(JsonObject stored)
    {
        var order = new List<string>(PropKeys);
        if (stored["order"] is JsonArray arr)
        {
            foreach (var node in arr)
                if (node is JsonValue v && v.TryGetValue<string>(out var key) && IsCustomKey(key))
                    order.Add(key);
        }
        return order;
    }

    public static List<string> Rows(Panel panel, JsonObject stored) =>
        Order(stored).Where(k => AppearanceKeys.Contains(k) == (panel == Panel.Appearance)).ToList();

    public static bool IsVisible(string key, JsonObject stored)
    {
        if (stored["visible"] is JsonObject vis
            && vis[key] is JsonValue v
            && v.TryGetValue<bool>(out var flag))
            return flag;
        return DefaultVisibleOn.Contains(key);
    }

    public static JsonObject SettingVisible(JsonObject stored, string key, bool on)
    {
        var visible = (stored["visible"] as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
        visible[key] = on;
        return visible;
    }

    public static (string Title, string Value) CustomEntry(JsonObject stored, string key)
    {
        if (stored["custom"] is JsonObject custom
            && custom[key] is JsonObject entry)
            return ((entry["title"] as JsonValue)?.GetValue<string>() ?? "",
                    (entry["value"] as JsonValue)?.GetValue<string>() ?? "");
        return ("", "");
    }

    /// <summary>A new blank custom row, switched on; returns the patched
    /// sub-values to merge into the stored doc props.</summary>
    public static (JsonObject Patch, string Key) AddCustomPropPatch(JsonObject stored)
    {
        var key = "custom:" + Guid.NewGuid().ToString().ToLowerInvariant();
        var custom = (stored["custom"] as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
        custom[key] = new JsonObject { ["title"] = "새 속성", ["value"] = "" };
        var order = new JsonArray();
        foreach (var k in Order(stored))
            if (IsCustomKey(k)) order.Add(k);
        order.Add(key);
        return (new JsonObject
        {
            ["custom"] = custom,
            ["order"] = order,
            ["visible"] = SettingVisible(stored, key, true),
        }, key);
    }

    /// <summary>Patch for editing a custom row's title and/or value.</summary>
    public static JsonObject UpdatingCustom(JsonObject stored, string key, string? title, string? value)
    {
        var custom = (stored["custom"] as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
        var now = CustomEntry(stored, key);
        custom[key] = new JsonObject
        {
            ["title"] = title ?? now.Title,
            ["value"] = value ?? now.Value,
        };
        return new JsonObject { ["custom"] = custom };
    }

    public static JsonObject RemoveCustomPropPatch(JsonObject stored, string key)
    {
        var custom = (stored["custom"] as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
        custom.Remove(key);
        var visible = (stored["visible"] as JsonObject)?.DeepClone().AsObject() ?? new JsonObject();
        visible.Remove(key);
        var order = new JsonArray();
        foreach (var k in Order(stored))
            if (IsCustomKey(k) && k != key) order.Add(k);
        return new JsonObject { ["custom"] = custom, ["visible"] = visible, ["order"] = order };
    }

    public static int ClampZoom(double value)
        => double.IsFinite(value) ? (int)Math.Min(300, Math.Max(50, Math.Round(value))) : 100;

    public static int ClampCoverSpacing(double value)
        => double.IsFinite(value) ? (int)Math.Min(30, Math.Max(0, Math.Round(value))) : 0;

    public const int CoverHeightMin = 60;
    public const int CoverHeightMax = 1000;
    public const int CoverHeightDefault = 180;

    /// <summary>Malformed or absent input falls back to the default, matching
    /// ClampZoom.</summary>
    public static int ClampCoverHeight(double value)
        => double.IsFinite(value)
            ? (int)Math.Min(CoverHeightMax, Math.Max(CoverHeightMin, Math.Round(value)))
            : CoverHeightDefault;

    /// <summary>Concatenated text of every text node — the same walk
    /// NoteStats uses for the view.</summary>
    public static string TiptapText(JsonNode? node)
    {
        if (node is not JsonObject o) return "";
        var text = (o["text"] as JsonValue)?.GetValue<string>() ?? "";
        if (o["content"] is JsonArray children)
            foreach (var child in children)
            {
                var part = TiptapText(child);
                if (part.Length > 0)
                    text += (text.Length > 0 && !text.EndsWith(" ") ? " " : "") + part;
            }
        return text;
    }

    public static int CountChars(string text)
    {
        int n = 0;
        foreach (var _ in text.EnumerateRunes()) n++;
        return n;
    }

    public static int CountWords(string text)
    {
        var trimmed = text.Trim();
        return trimmed.Length == 0 ? 0
            : trimmed.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).Length;
    }

    /// <summary>On-disk size of the note, in bytes (UTF-8) — the same the
    /// Apple app shows, and Korean text must not be undercounted as 3×-
    /// 4×-overlong per character.</summary>
    public static int ContentByteSize(string text) => System.Text.Encoding.UTF8.GetByteCount(text);

    /// <summary>ISO timestamp (UTC, as the bridge writes all of them) to
    /// local "yyyy-MM-dd HH:mm", so the stored truth stays machine-stable.</summary>
    public static string FormatDate(string iso)
    {
        if (string.IsNullOrEmpty(iso)) return "";
        if (DateTimeOffset.TryParse(iso, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal, out var when))
            return when.LocalDateTime.ToString("g", CultureInfo.CurrentCulture);
        return "";
    }

    public static Dictionary<string, string> ComputedStrings(JsonObject stored, string? contentJson)
    {
        JsonNode? content = null;
        try { content = contentJson == null ? null : JsonNode.Parse(contentJson); }
        catch { /* counts fall back to zero on a malformed body */ }
        var text = TiptapText(content);
        return new()
        {
            ["created"] = FormatDate((stored["created"] as JsonValue)?.GetValue<string>() ?? ""),
            ["modified"] = FormatDate((stored["modified"] as JsonValue)?.GetValue<string>() ?? ""),
            ["accessed"] = FormatDate((stored["accessed"] as JsonValue)?.GetValue<string>() ?? ""),
            ["size"] = $"{ContentByteSize(text)} B",
            ["char_count"] = CountChars(text).ToString(),
            ["word_count"] = CountWords(text).ToString(),
        };
    }

    public static string Label(ShellStrings s, string key)
        => s[$"props.{key}", RawLabel(key)];

    private static string RawLabel(string key) => key switch
    {
        "type" => "유형",
        "description" => "설명",
        LockedKey => "노트 잠금",
        "icon" => "아이콘",
        "width" => "문서 폭",
        "title_align" => "제목 정렬",
        "align" => "본문 정렬",
        "bg_color" => "배경 색",
        "note_bg_color" => "노트 배경색",
        "text_color" => "글자 색",
        "background_image" => "배경 이미지",
        "cover_image" => "커버 이미지",
        "cover_spacing" => "커버 여백",
        "author" => "작성자",
        "created" => "생성일",
        "modified" => "수정일",
        "accessed" => "열람일",
        "size" => "크기",
        "char_count" => "글자 수",
        "word_count" => "단어 수",
        "color_tags" => "색상 태그",
        "word_tags" => "태그",
        _ => key,
    };

    public enum Panel { Info, Appearance }
}
