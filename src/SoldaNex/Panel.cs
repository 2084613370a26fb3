using System.Collections.Generic;
using System.Linq;

namespace SoldaNex;

/// <summary>
/// One column in the multi-pane workspace: its own tabs and its OWN
/// active tab, so each pane remembers which of its tabs is shown.
/// </summary>
internal sealed class Panel
{
    public List<TabItem> Tabs { get; } = [];

    /// <summary>Which of this pane's <see cref="Tabs"/> renders. Null while empty.</summary>
    public string? ActiveId { get; set; }

    public TabItem? Active => ActiveId == null
        ? null
        : Tabs.FirstOrDefault(t => t.Id == ActiveId);

    /// <summary>This pane's shown task-doc id, or null when its tab is a
    /// singleton page or it has no active tab.</summary>
    public string? ActiveDocId
    {
        get
        {
            var a = Active;
            return a is { Kind: TabKind.Doc } ? a.Id : null;
        }
    }
}
