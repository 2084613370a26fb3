using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// The workspace's panes and their tabs: which layout is on, which pane has the focus, and
/// every pane's tabs with its own active tab. The window draws from it and stores its
/// <see cref="Snapshot"/> in the setting <c>panel_state</c>.
/// </summary>
internal sealed class PanelState
{
    public List<Panel> Panels { get; } = [new Panel()];

    public PanelLayout Layout { get; private set; } = PanelLayout.Single;

    public int FocusedPanel { get; private set; }

    public Panel Focused => Panels[Math.Clamp(FocusedPanel, 0, Panels.Count - 1)];

    /// <summary>How many panes a layout shows.</summary>
    public static int Count(PanelLayout layout) => layout switch
    {
        PanelLayout.DualHorizontal or PanelLayout.DualVertical => 2,
        PanelLayout.Quad => 4,
        _ => 1,
    };

    /// <summary>Every document open in any pane.</summary>
    public IEnumerable<string> DocIds =>
        Panels.SelectMany(p => p.Tabs).Where(t => t.Kind == TabKind.Doc).Select(t => t.Id);

    /// <summary>Every HTML-file tab in any pane.</summary>
    public IEnumerable<TabItem> HtmlTabs =>
        Panels.SelectMany(p => p.Tabs).Where(t => t.Kind == TabKind.HtmlFile);

    public TabItem? Tab(string id) => Panels.SelectMany(p => p.Tabs).FirstOrDefault(t => t.Id == id);

    public TabItem? PageTab(TabKind kind) => Tab(TabItem.PageId(kind));

    public bool HasPage(TabKind kind) => PageTab(kind) != null;

    /// <summary>Switches the layout; tabs of panes that go away move into the last pane kept.</summary>
    public void SetLayout(PanelLayout layout)
    {
        Layout = layout;
        int n = Count(layout);
        while (Panels.Count < n) Panels.Add(new Panel());
        while (Panels.Count > n)
        {
            var gone = Panels[^1];
            Panels.RemoveAt(Panels.Count - 1);
            var keep = Panels[^1];
            foreach (var t in gone.Tabs.Where(t => keep.Tabs.All(k => k.Id != t.Id))) keep.Tabs.Add(t);
            keep.ActiveId ??= gone.ActiveId;
        }
        FocusedPanel = Math.Min(FocusedPanel, n - 1);
    }

    public void FocusPanel(int index)
    {
        if (index >= 0 && index < Panels.Count) FocusedPanel = index;
    }

    public void FocusNext() => FocusedPanel = (FocusedPanel + 1) % Panels.Count;

    public void FocusPrev() => FocusedPanel = (FocusedPanel + Panels.Count - 1) % Panels.Count;

    public void ActivateTab(int panelIndex, string tabId)
    {
        if (panelIndex < 0 || panelIndex >= Panels.Count) return;
        if (Panels[panelIndex].Tabs.Any(t => t.Id == tabId)) Panels[panelIndex].ActiveId = tabId;
        FocusedPanel = panelIndex;
    }

    /// <summary>
    /// Shows <paramref name="tab"/> in the focused pane: as a new tab, or in place of the active
    /// tab. A tab already open somewhere is activated where it is.
    /// </summary>
    public void Open(TabItem tab, bool newTab)
    {
        for (int i = 0; i < Panels.Count; i++)
        {
            var hit = Panels[i].Tabs.FirstOrDefault(t => t.Id == tab.Id);
            if (hit == null) continue;
            if (tab.Doc != null) hit.Doc = tab.Doc;
            hit.FolderId = tab.FolderId;
            Panels[i].ActiveId = hit.Id;
            FocusedPanel = i;
            return;
        }
        var pane = Focused;
        var at = pane.Tabs.FindIndex(t => t.Id == pane.ActiveId);
        if (!newTab && at >= 0) pane.Tabs[at] = tab;
        else pane.Tabs.Insert(at >= 0 ? at + 1 : pane.Tabs.Count, tab);
        pane.ActiveId = tab.Id;
    }

    /// <summary>Closes a tab wherever it is (or only in one pane); the neighbour becomes active.</summary>
    public void CloseTab(string tabId, int? panelIndex = null)
    {
        for (int i = 0; i < Panels.Count; i++)
        {
            if (panelIndex is { } only && only != i) continue;
            var pane = Panels[i];
            var at = pane.Tabs.FindIndex(t => t.Id == tabId);
            if (at < 0) continue;
            pane.Tabs.RemoveAt(at);
            if (pane.ActiveId == tabId)
                pane.ActiveId = pane.Tabs.Count == 0 ? null : pane.Tabs[Math.Min(at, pane.Tabs.Count - 1)].Id;
        }
    }

    public void ClosePage(TabKind kind) => CloseTab(TabItem.PageId(kind));

    /// <summary>Moves a tab to a pane, before <paramref name="beforeId"/> or at the end.</summary>
    public void MoveTab(string tabId, int toPanel, string? beforeId)
    {
        if (toPanel < 0 || toPanel >= Panels.Count || tabId == beforeId) return;
        var tab = Tab(tabId);
        if (tab == null) return;
        CloseTab(tabId);
        var pane = Panels[toPanel];
        var at = beforeId == null ? -1 : pane.Tabs.FindIndex(t => t.Id == beforeId);
        pane.Tabs.Insert(at >= 0 ? at : pane.Tabs.Count, tab);
        pane.ActiveId = tab.Id;
        FocusedPanel = toPanel;
    }

    public void OpenHtmlFile(string attachmentId, string name, int? panel)
    {
        if (panel is { } p) FocusPanel(p);
        Open(TabItem.ForHtmlFile(attachmentId, name), newTab: true);
    }

    /// <summary>Drops document tabs whose document no longer resolves, and refreshes the meta of the rest.</summary>
    public void PruneDocs(Func<string, DocMeta?> resolve)
    {
        foreach (var tab in Panels.SelectMany(p => p.Tabs).Where(t => t.Kind == TabKind.Doc).ToList())
        {
            if (resolve(tab.Id) is { } meta) tab.Doc = meta;
            else CloseTab(tab.Id);
        }
    }

    /// <summary>The state as JSON text: layout, focus, and every pane's tabs.</summary>
    public string Snapshot()
    {
        var panes = new JsonArray();
        foreach (var p in Panels)
        {
            var tabs = new JsonArray();
            foreach (var t in p.Tabs)
                tabs.Add(new JsonObject
                {
                    ["kind"] = t.Kind == TabKind.HtmlFile ? "htmlFile" : TabItem.KindStr(t.Kind),
                    ["id"] = t.Kind == TabKind.HtmlFile ? t.AttachmentId : t.Id,
                    ["folderId"] = t.FolderId,
                    ["name"] = t.Kind == TabKind.HtmlFile ? t.FileName : null,
                });
            panes.Add(new JsonObject { ["tabs"] = tabs, ["active"] = p.ActiveId });
        }
        return new JsonObject
        {
            ["layout"] = Layout.ToString(),
            ["focused"] = FocusedPanel,
            ["panels"] = panes,
        }.ToJsonString();
    }

    /// <summary>Rebuilds a state from <see cref="Snapshot"/>'s text; documents that no longer resolve are left out.</summary>
    public static PanelState Restore(string? json, Func<string, DocMeta?> resolve)
    {
        var state = new PanelState();
        try
        {
            if (JsonNode.Parse(json ?? "") is not JsonObject o) return state;
            if (Enum.TryParse<PanelLayout>(o["layout"]?.GetValue<string>(), out var layout)) state.SetLayout(layout);
            var panes = o["panels"] as JsonArray ?? [];
            for (int i = 0; i < panes.Count && i < state.Panels.Count; i++)
            {
                var pane = state.Panels[i];
                foreach (var t in (panes[i]?["tabs"] as JsonArray ?? []).OfType<JsonObject>())
                {
                    var kind = t["kind"]?.GetValue<string>() ?? "";
                    var id = t["id"]?.GetValue<string>() ?? "";
                    TabItem? tab = kind == "htmlFile"
                        ? TabItem.ForHtmlFile(id, t["name"]?.GetValue<string>() ?? "")
                        : TabItem.ParseKind(kind) switch
                        {
                            TabKind.Doc => resolve(id) is { } meta ? TabItem.ForDoc(meta) : null,
                            { } page => TabItem.ForPage(page, t["folderId"]?.GetValue<string>()),
                            null => null,
                        };
                    if (tab != null && pane.Tabs.All(x => x.Id != tab.Id)) pane.Tabs.Add(tab);
                }
                var active = panes[i]?["active"]?.GetValue<string>();
                pane.ActiveId = pane.Tabs.Any(t => t.Id == active) ? active : pane.Tabs.FirstOrDefault()?.Id;
            }
            state.FocusPanel(o["focused"]?.GetValue<int>() ?? 0);
        }
        catch { }
        return state;
    }
}
