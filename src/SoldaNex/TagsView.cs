/*
 * Shows either a searchable, sortable set of tag chips or the documents carrying one selected tag,
 * rebuilding the Body grid each time. Every state change goes through Render: search text, sort
 * choice, tag selection, new Strings, or Refresh. Render calls the host-supplied ListTags or
 * DocsWithTag delegate on a worker thread, then hands the result to RenderAllTags or RenderDocs.
 * Clicking a chip selects its tag, clicking a document row calls OpenNote with its id, and the
 * back button clears the selection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// 모든 태그 hub. 목록 모드: 칩 목록(검색 + 정렬). 태그 선택 시 링크된 문서 모드로 전환,
/// 처음 화면으로 돌아가면 목록 모드.
/// </summary>
public partial class TagsView : UserControl
{
    /// <summary>
    /// Indexed by the sort combo's SelectedIndex, so this order must match the order of the sort
    /// items.
    /// </summary>
    private static readonly string[] SortKeys = ["alpha", "most_used", "recent", "created"];
    private static readonly System.Windows.Media.Brush Accent = new SolidColorBrush(Color.FromRgb(0x4B, 0x6B, 0xFB));
    private static readonly System.Windows.Media.Brush Muted = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
    private static readonly System.Windows.Media.Brush ChipBg = new SolidColorBrush(Color.FromRgb(0xEF, 0xED, 0xE8));

    /// <summary>
    /// Null means list mode; a tag name means document mode.
    /// </summary>
    private string? _selectedTag;
    /// <summary>
    /// Given the search query and a sort key, returns the tags to show; when unset, the list
    /// renders as empty.
    /// </summary>
    internal Func<string, string, TagRec[]>? ListTags;
    /// <summary>
    /// Given a tag, returns its documents; when unset, document mode shows no documents.
    /// </summary>
    internal Func<string, DocMeta[]>? DocsWithTag;
    /// <summary>문서를 탭으로 연다.</summary>
    public Action<string>? OpenNote;

    private ShellStrings? _strings;
    internal ShellStrings? Strings
    {
        get => _strings;
        // Assigning strings relabels the controls and renders again immediately.
        set { _strings = value; Localize(); }
    }

    /// <summary>
    /// Uses the Korean fallback text when no strings are set.
    /// </summary>
    private string S(string key, string fallback) => _strings?[key, fallback] ?? fallback;

    private string _query = "";
    private string _sort = "alpha";
    /// <summary>
    /// Each Render call increments this; a render whose number is no longer current drops its
    /// result.
    /// </summary>
    private int _renderGeneration;

    public TagsView()
    {
        InitializeComponent();
    }

    private void Localize()
    {
        BackBtn.Content = "‹ " + S("tags.back", "모든 태그");
        SearchHint.Text = S("tags.search_placeholder", "태그 검색");
        SortAlphaItem.Content = S("tags.sort_alpha", "알파벳순");
        SortMostUsedItem.Content = S("tags.sort_most_used", "많이 쓰인 순");
        SortRecentItem.Content = S("tags.sort_recent", "최근 순");
        SortCreatedItem.Content = S("tags.sort_created", "생성일자 순");
        Render();
    }

    public void Refresh() => Render();

    public void SelectTag(string? tag)
    {
        _selectedTag = tag;
        Render();
    }

    private void Back_Click(object sender, RoutedEventArgs e) => SelectTag(null);

    private void Search_Changed(object sender, TextChangedEventArgs e)
    {
        // Ignores change events raised before the control is loaded, such as during
        // InitializeComponent.
        if (!IsLoaded) return;
        _query = SearchBox.Text.Trim();
        // The hint checks the untrimmed text, so input made only of spaces hides the hint while
        // the query stays empty.
        SearchHint.Visibility = string.IsNullOrEmpty(SearchBox.Text) ? Visibility.Visible : Visibility.Collapsed;
        // Editing the search always returns to list mode.
        _selectedTag = null;
        Render();
    }

    private void Sort_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (!IsLoaded) return;
        // A SelectedIndex of -1 (nothing selected) falls back to the first key, alpha.
        _sort = SortKeys[Math.Max(0, SortBox.SelectedIndex)];
        Render();
    }

    private async void Render()
    {
        // Inputs are copied into locals before the await, so the background call and the result
        // use this request's state even if the fields change meanwhile.
        int generation = ++_renderGeneration;
        string? tag = _selectedTag;
        // An empty search is passed on as null.
        string? query = _query.Length == 0 ? null : _query;
        string sort = _sort;
        var listTags = ListTags;
        var docsWithTag = DocsWithTag;
        TagRec[] tags = [];
        DocMeta[] docs = [];
        Exception? error = null;
        try
        {
            // The delegates run through Task.Run, off the UI thread, and any exception is captured
            // and shown as a message instead of thrown.
            if (tag is not null)
            {
                if (docsWithTag is not null)
                    docs = await Task.Run(() => docsWithTag(tag));
            }
            else if (listTags is not null)
            {
                tags = await Task.Run(() => listTags(query!, sort));
            }
        }
        catch (Exception ex) { error = ex; }
        // A newer Render has started if the counter moved on. For example, typing quickly starts
        // renders 5 and 6; if 5 finishes last, it returns here without touching the UI.
        if (generation != _renderGeneration) return;
        BackBtn.Visibility = tag is null ? Visibility.Collapsed : Visibility.Visible;
        // Row definitions are cleared too because only document mode adds them; list mode uses a
        // single cell.
        Body.Children.Clear();
        Body.RowDefinitions.Clear();

        if (error is not null)
        {
            // Uses the localized error text when strings are available, otherwise the raw
            // exception message.
            Body.Children.Add(new TextBlock
            {
                Text = S("tags.load_failed", "태그를 불러오지 못했습니다.") + " "
                    + (_strings is { } s ? ShellErrors.Text(s, error) : error.Message),
                Foreground = Muted,
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            });
            return;
        }

        if (tag is not null)
            RenderDocs(tag, docs);
        else
            RenderAllTags(tags);
    }

    // MARK: - 목록

    private void RenderAllTags(TagRec[] rows)
    {
        if (rows.Length == 0)
        {
            Body.Children.Add(new TextBlock
            {
                Text = S("tags.empty", "태그가 없습니다."),
                Foreground = Muted,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            });
            return;
        }
        var wrap = new WrapPanel();
        // Chips flow left to right and wrap onto new lines inside a vertically scrolling area.
        foreach (var row in rows) wrap.Children.Add(TagChip(row));
        Body.Children.Add(new ScrollViewer { Content = wrap, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
    }

    private UIElement TagChip(TagRec row)
    {
        var label = new StackPanel { Orientation = Orientation.Horizontal };
        // Long names are cut at 240 pixels with an ellipsis; the chip's tooltip keeps the full
        // name and count.
        label.Children.Add(new TextBlock { Text = row.tag, MaxWidth = 240, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center });
        label.Children.Add(new Border
        {
            Background = Accent, CornerRadius = new CornerRadius(8),
            Padding = new Thickness(6, 0, 6, 1), Margin = new Thickness(6, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Child = new TextBlock { Text = row.docCount.ToString(), Foreground = Brushes.White, FontSize = 10 }
        });
        var chip = new Border
        {
            Background = ChipBg, CornerRadius = new CornerRadius(12), Padding = new Thickness(10, 4, 8, 4),
            Margin = new Thickness(0, 0, 8, 8), Cursor = Cursors.Hand,
            ToolTip = $"{row.tag} ({row.docCount})",
            Child = label
        };
        // Marks the click handled so it does not bubble further, then switches to document mode
        // for this tag.
        chip.MouseLeftButtonDown += (_, e) => { e.Handled = true; SelectTag(row.tag); };
        return chip;
    }

    // MARK: - 태그된 문서

    private void RenderDocs(string tag, DocMeta[] docs)
    {
        // Row 0 sizes to the header; row 1 takes the remaining height for the list or the empty
        // message.
        Body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        Body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var header = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 8) };
        header.Children.Add(new TextBlock { Text = "🏷 ", FontSize = 16, VerticalAlignment = VerticalAlignment.Center });
        header.Children.Add(new TextBlock { Text = tag, FontSize = 16, FontWeight = FontWeights.SemiBold, VerticalAlignment = VerticalAlignment.Center });
        header.Children.Add(new TextBlock { Text = $"  {docs.Length}", FontSize = 13, Foreground = Muted, VerticalAlignment = VerticalAlignment.Center });
        Grid.SetRow(header, 0);
        Body.Children.Add(header);

        if (docs.Length == 0)
        {
            var empty = new TextBlock
            {
                Text = S("tags.no_docs", "이 태그를 사용한 노트가 없습니다."),
                Foreground = Muted, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetRow(empty, 1);
            Body.Children.Add(empty);
            return;
        }

        var list = new StackPanel();
        foreach (var doc in docs)
        {
            var row = new DockPanel { Margin = new Thickness(4, 3, 4, 3), LastChildFill = true, Cursor = Cursors.Hand };
            // updatedAt is read as milliseconds since the Unix epoch and shown in local time.
            var date = new TextBlock
            {
                Text = DateTimeOffset.FromUnixTimeMilliseconds(doc.updatedAt).ToLocalTime().ToString("yyyy. M. d."),
                Foreground = Muted, FontSize = 11, VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(12, 0, 0, 0)
            };
            // The date is added first and docked right, so the title, as the last child, fills the
            // remaining width and trims with an ellipsis.
            DockPanel.SetDock(date, Dock.Right);
            row.Children.Add(date);
            string glyph = DocGlyph.For(doc.icon, "📄");
            // Documents without a title show the localized untitled text.
            row.Children.Add(new TextBlock
            {
                Text = glyph + " " + (string.IsNullOrEmpty(doc.title) ? S("editor.untitled", "제목 없음") : doc.title),
                TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center
            });
            // The id is copied into a local that the click handler captures.
            string id = doc.id;
            // Handled stops the click from bubbling; nothing opens if OpenNote is unset.
            row.MouseLeftButtonDown += (_, e) => { e.Handled = true; OpenNote?.Invoke(id); };
            list.Children.Add(row);
        }
        var scroll = new ScrollViewer { Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        Grid.SetRow(scroll, 1);
        Body.Children.Add(scroll);
    }
}
