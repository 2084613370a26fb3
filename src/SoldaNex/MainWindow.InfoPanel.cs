/*
 * The page-info panel on the right: for the focused note, either its information (lock,
 * type, author, description, dates and counts, tags, version history) or its appearance
 * (icon, width, alignment, colours, images, cover). The rows come from DocProps; the editors
 * are in MainWindow.PageInfo.cs and MainWindow.PropEditors.cs and write through SetProp.
 */
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Rebuilds the panel when the focused note changed since it was built (or a rebuild was asked for).</summary>
    private void RefreshInfoPanel()
    {
        if (InfoPanel.Visibility != Visibility.Visible) return;
        var docId = _panels.Focused.ActiveDocId;
        if (docId == _infoDocId) return;
        _infoLoaded = null;
        BuildInfoPanel(docId);
    }

    /// <summary>Builds the panel's rows for a note from its stored properties.</summary>
    private void BuildInfoPanel(string? docId)
    {
        EnsureInfoPanelFrame();
        _buildingInfo = true;
        try
        {
            var s = Strings;
            InfoRoot.Children.Clear();
            _infoDocId = docId;
            InfoRoot.Children.Add(new TextBlock
            {
                Text = _infoMode == DocProps.Panel.Info ? s["props.info_title", "페이지 정보"] : s["props.appearance_title", "모양"],
                FontSize = 14, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 10),
            });
            if (docId == null || ResolveDocMeta(docId) == null)
            {
                InfoRoot.Children.Add(new TextBlock { Text = s["props.no_note", "열린 노트가 없습니다."], Foreground = Brushes.Gray });
                return;
            }
            var props = EnsureProps(docId);
            var (computed, versions) = InfoData(docId, props);
            if (_infoMode == DocProps.Panel.Info)
            {
                AddLockRow(docId, DocProps.IsLocked(props));
                AddDivider();
            }
            foreach (var key in DocProps.Rows(_infoMode, props).Where(k => k != DocProps.LockedKey && !DocProps.IsCustomKey(k)))
            {
                AddPropRow(docId, key, computed);
                InfoRoot.Children.Add(new Border { Height = 6 });
            }
            if (_infoMode == DocProps.Panel.Info) AddVersionHistorySection(docId, versions);
        }
        finally { _buildingInfo = false; }
    }

    /// <summary>The counts and dates of a note and its versions, read once per note shown (cached in _infoLoaded).</summary>
    private (Dictionary<string, string> Computed, DocVersionInfo[] Versions) InfoData(string docId, JsonObject props)
    {
        if (_infoLoaded is (string id, Dictionary<string, string> c, DocVersionInfo[] v) && id == docId) return (c, v);
        var app = _app;
        var computed = DocProps.ComputedStrings(props, SafeStr(() => app.LoadDocument(docId)));
        var versions = SafeProbe(() => app.ListDocVersions(docId)) ?? [];
        _infoLoaded = (docId, computed, versions);
        return (computed, versions);
    }

    /// <summary>The panel gets its width and scrolls when its rows are taller than the window (set up once).</summary>
    private void EnsureInfoPanelFrame()
    {
        if (!ReferenceEquals(InfoPanel.Child, InfoRoot)) return;
        InfoPanel.Width = 300;
        InfoPanel.Background = Brushes.White;
        InfoPanel.BorderBrush = new SolidColorBrush(Color.FromRgb(0xE3, 0xE3, 0xE3));
        InfoPanel.BorderThickness = new Thickness(1, 0, 0, 0);
        InfoRoot.Margin = new Thickness(14);
        InfoPanel.Child = null;
        InfoPanel.Child = new ScrollViewer { Content = InfoRoot, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    private void AddDivider() => InfoRoot.Children.Add(new Border
    {
        Height = 1, Margin = new Thickness(0, 10, 0, 10),
        Background = new SolidColorBrush(Color.FromArgb(0x22, 0, 0, 0)),
    });

    private static JsonArray ToJsonArray(IEnumerable<string> values)
        => new(values.Select(v => (JsonNode?)JsonValue.Create(v)).ToArray());
}
