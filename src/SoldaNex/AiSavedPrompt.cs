using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SoldaNex;

/// <summary>
/// A saved prompt's shortcut: a key plus Ctrl/Alt/Shift.
/// </summary>
internal sealed record AiPromptShortcut(string Key, bool Ctrl, bool Alt, bool Shift)
{
    /// <summary>
    /// The only keys a shortcut may use.
    /// </summary>
    public static readonly IReadOnlySet<string> Keys = new HashSet<string>(
        Enumerable.Range(65, 26).Select(c => ((char)c).ToString())
            .Concat(Enumerable.Range(0, 10).Select(d => d.ToString()))
            .Concat(Enumerable.Range(1, 12).Select(f => "F" + f))
            .Concat(["-", "=", "[", "]", "\\", ";", "'", ",", ".", "/", "`"]));

    /// <summary>Ctrl+Alt+&lt;key&gt;, nothing else: the rule as one formula.</summary>
    [JsonIgnore] public bool FollowsRule => Ctrl && Alt && Keys.Contains(Key);

    /// <summary>"Ctrl+Alt+J"; a disabled one reads its key alone.</summary>
    [JsonIgnore] public string Label => string.Join("+",
        new[] { Ctrl ? "Ctrl" : null, Alt ? "Alt" : null, Shift ? "Shift" : null, Key }
        .Where(p => p != null));

    /// <summary>"Mod-Alt-J" — the composer's combo string — or null when the key is "-".</summary>
    [JsonIgnore] public string? Combo => Key == "-"
        ? null : string.Join("-", new[] { Ctrl ? "Mod" : null, Alt ? "Alt" : null, Shift ? "Shift" : null, Key }
            .Where(p => p != null));
}

/// <summary>
/// One saved prompt, as the dropdown shows it. The order of the list is the
/// dropdown's order.
/// </summary>
internal sealed class AiSavedPrompt
{
    /// <summary>A new GUID unless one is loaded.</summary>
    public string Id { get; set; } = Guid.NewGuid().ToString();

    public string Text { get; set; } = "";

    /// <summary>
    /// The shortcut that fires this prompt, or null.
    /// </summary>
    public AiPromptShortcut? Shortcut { get; set; }
}

/// <summary>The saved prompts in one file. One list, one order.</summary>
internal sealed class AiSavedPrompts
{
    /// <summary>
    /// Refusal: the shortcut is not Ctrl+Alt+&lt;key&gt;.
    /// </summary>
    public const string RuleKey = "ai.prompt_shortcut_rule_ctrl_alt";

    /// <summary>Already taken by another prompt.</summary>
    public const string TakenKey = "ai.prompt_shortcut_taken";

    public List<AiSavedPrompt> Prompts { get; } = [];
    private readonly string? _path;

    public AiSavedPrompts(string? path)
    {
        _path = path;
        if (path == null) return;
        try
        {
            if (File.Exists(path))
            {
                var loaded = JsonSerializer.Deserialize<List<AiSavedPrompt>>(File.ReadAllText(path), Json);
                if (loaded != null) Prompts.AddRange(loaded.Where(p => !string.IsNullOrEmpty(p.Text)));
            }
        }
        catch { /* a broken file is an empty list, not a crash */ }
    }

    public bool Contains(string text) => Prompts.Any(p => p.Text == text);

    public void Add(string text)
    {
        if (string.IsNullOrEmpty(text) || Contains(text)) return;
        Prompts.Add(new AiSavedPrompt { Text = text });
        Save();
    }

    public void Remove(string id)
    {
        Prompts.RemoveAll(p => p.Id == id);
        Save();
    }

    /// <summary>Move one prompt onto another's slot — drag reorders.</summary>
    public void Move(string id, string target)
    {
        var from = Prompts.FindIndex(p => p.Id == id);
        var to = Prompts.FindIndex(p => p.Id == target);
        if (id == target || from < 0 || to < 0) return;
        var item = Prompts[from];
        Prompts.RemoveAt(from);
        Prompts.Insert(to, item);
        Save();
    }

    public void SetShortcut(string id, AiPromptShortcut? shortcut)
    {
        var p = Prompts.Find(p => p.Id == id);
        if (p == null) return;
        p.Shortcut = shortcut;
        Save();
    }

    /// <summary>
    /// Why this shortcut may not be assigned, by the app-lang id to show —
    /// or null when it may.
    /// </summary>
    /// <param name="shortcut">the combination the field just captured</param>
    /// <param name="id">the prompt being edited</param>
    /// <param name="taken">every combination some system-wide binding owns</param>
    public string? Refusal(AiPromptShortcut shortcut, string id, ISet<string> taken)
    {
        if (!shortcut.FollowsRule) return RuleKey;
        var combo = shortcut.Combo;
        return combo != null && taken.Contains(combo) ||
               Prompts.Any(p => p.Id != id && p.Shortcut == shortcut)
            ? TakenKey : null;
    }

    /// <summary>
    /// The saved prompt this key fires, or null.
    /// </summary>
    public AiSavedPrompt? Fired(AiPromptShortcut pressed) => Prompts.Find(p => p.Shortcut == pressed);

    /// <summary>
    /// Mod-Alt-0 to Mod-Alt-6 and Mod-Alt-C, in the composer's own spelling.
    /// </summary>
    public static readonly string[] EditorKeys = Enumerable.Range(0, 7).Select(n => "Mod-Alt-" + n)
        .Append("Mod-Alt-C").ToArray();

    private void Save()
    {
        if (_path == null) return;
        try
        {
            var tmp = _path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(Prompts, Json));
            File.Move(tmp, _path, true);
        }
        catch { /* lost saved prompts are an annoyance, not a crash */ }
    }

    private static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
    };
}
