using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>The search window's conditions: which field, which folder (with its sub-folders) and which dates.</summary>
internal sealed class SearchFilters
{
    public SearchField Field { get; set; } = SearchField.TitleAndBody;
    public string? FolderId { get; set; }
    public SearchDateMode DateMode { get; set; } = SearchDateMode.Any;
    public DateTime From { get; set; } = DateTime.Today;
    public DateTime To { get; set; } = DateTime.Today;

    /// <summary>True when nothing narrows the search.</summary>
    public bool IsDefault => Field == SearchField.TitleAndBody && FolderId == null && DateMode == SearchDateMode.Any;

    /// <summary>The quick-search window's start: no setting keeps its conditions, so nothing narrows it.</summary>
    public static SearchFilters FromSettings(AppSettings settings) => new();
}

/// <summary>One note found by the search window, with its folder and a preview of its text.</summary>
internal sealed record NoteSearchResult(string id, string title, string? folder, NoteSearchPreview preview);

/// <summary>The preview's text, cut into runs that match the query and runs that do not; read on first use.</summary>
internal sealed record NoteSearchPreview(Lazy<IReadOnlyList<NoteSearchSpan>> spans)
{
    /// <summary>Splits the plain text of a note's content JSON around the query's words.</summary>
    public static NoteSearchPreview Of(Func<string?> content, string query) => new(new Lazy<IReadOnlyList<NoteSearchSpan>>(() =>
    {
        var text = PlainText(content());
        if (text.Length > 600) text = text[..600];
        var words = query.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var spans = new List<NoteSearchSpan>();
        int at = 0;
        while (at < text.Length)
        {
            int hit = -1, len = 0;
            foreach (var w in words)
            {
                var i = text.IndexOf(w, at, StringComparison.CurrentCultureIgnoreCase);
                if (i >= 0 && (hit < 0 || i < hit)) { hit = i; len = w.Length; }
            }
            if (hit < 0) { spans.Add(new(text[at..], false)); break; }
            if (hit > at) spans.Add(new(text[at..hit], false));
            spans.Add(new(text.Substring(hit, len), true));
            at = hit + len;
        }
        return spans;
    }));

    // The note's text nodes joined by spaces, as the page info's counts read it.
    private static string PlainText(string? json)
    {
        try { return DocProps.TiptapText(JsonNode.Parse(json ?? "")).Trim(); }
        catch { return ""; }
    }
}

internal sealed record NoteSearchSpan(string text, bool matched);
