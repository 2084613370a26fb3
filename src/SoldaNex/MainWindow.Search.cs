/*
 * The search windows' side of the window: opening a note where the user asked for it, the search
 * dialog's query over the core's full-text search, and the small pieces the spotlight search
 * (ShowSearch) and the quick search (OpenQuickSearch) draw with: theme colours, the preview body,
 * the dim layer, arrow-key steps past the attachments header.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ------------------------------------------------------------------ opening a note

    /// <summary>
    /// Shows a note in the focused pane, in place of the active tab. With <paramref name="focus"/>
    /// (a note just made, or one asked for in a tab of its own) it gets a new tab and the keyboard.
    /// A note already open in some pane is brought forward where it is.
    /// </summary>
    internal void OpenNote(DocMeta doc, bool focus = false)
    {
        if (!SafeBool(_app.IsUnlocked)) return;
        _panels.Open(TabItem.ForDoc(doc), newTab: focus);
        UpdatePanels();
        PersistPanels();
        if (focus && _panels.FocusedPanel < _slots.Count) _slots[_panels.FocusedPanel].Host.View.Focus();
    }

    /// <summary>
    /// A search result shown where it lives: its folder and every folder above it unfold in the
    /// tree, the folder becomes the one new notes go to, and the note opens as the user opens notes.
    /// </summary>
    private void RevealNote(string? folderId, string docId)
    {
        if (ResolveDocMeta(docId) is not { } meta) return;
        var collapsed = new HashSet<string>(_settings.GetStringArray("collapsed_folders"));
        var unfolded = false;
        foreach (var folder in FolderChain(folderId)) unfolded |= collapsed.Remove(folder.id);
        if (unfolded)
        {
            _settings.SetStringArray("collapsed_folders", collapsed);
            RebuildTreeRows();
        }
        _targetFolderId = folderId;
        Tree.SelectedItem = null;
        OpenNoteUserChoice(meta);
    }

    // ------------------------------------------------------------------ the search dialog

    /// <summary>Wide enough for a folder name in the search dialog's folder picker.</summary>
    private const double FolderNameMinWidth = 180;

    /// <summary>
    /// The search dialog's results: the core's full-text search (title only through the query's
    /// column filter), kept to the chosen folder with its sub-folders and to the chosen days, each
    /// with its note's text ready for the preview.
    /// </summary>
    private IReadOnlyList<NoteSearchResult> SearchNotes(string raw, SearchFilters filters, IReadOnlyList<FolderMeta> folders)
    {
        var query = SearchFiltering.FtsQuery(raw, filters.Field);
        if (query.Length == 0) return [];
        var app = _app;
        DocMeta[] hits;
        try { hits = app.Search(query); }
        catch { hits = []; }
        return SearchFiltering.Filter(hits, filters, folders)
            .Select(d => new NoteSearchResult(d.id, TitleOr(d.title), d.folderId,
                NoteSearchPreview.Of(() => SafeStr(() => app.LoadDocument(d.id)), raw)))
            .ToList();
    }

    /// <summary>A note's text as plain words for a preview pane; throws when the note cannot be read.</summary>
    private static string NotePreviewText(QuanotroApp app, string docId)
        => string.Concat(NoteSearchPreview.Of(() => app.LoadDocument(docId), "").spans.Value.Select(span => span.text));

    // ------------------------------------------------------------------ the spotlight search

    /// <summary>The panes that hold the editors, blurred behind the spotlight search.</summary>
    private FrameworkElement EditorArea => PanelsRoot;

    private Border? _searchOverlay;

    /// <summary>The dim layer the spotlight search lays over the whole window while it is up.</summary>
    private Border SearchOverlay
    {
        get
        {
            if (_searchOverlay != null) return _searchOverlay;
            _searchOverlay = new Border { Background = Frozen(Color.FromArgb(0x59, 0, 0, 0)), Visibility = Visibility.Collapsed };
            Grid.SetRowSpan(_searchOverlay, 2);
            System.Windows.Controls.Panel.SetZIndex(_searchOverlay, 100);
            RootGrid.Children.Add(_searchOverlay);
            return _searchOverlay;
        }
    }

    /// <summary>A date field in the spotlight's dark palette: light text on no background.</summary>
    private static void StyleDateField(DatePicker picker)
    {
        picker.Foreground = Frozen(Color.FromRgb(0xF5, 0xF5, 0xF7));
        picker.Background = Brushes.Transparent;
        picker.FontSize = 11.5;
    }

    // ------------------------------------------------------------------ the quick search

    /// <summary>Whether the window draws dark, by the theme_mode setting (system: the OS's choice).</summary>
    private bool g_is_dark() => EffectiveDark(_settings.GetString("theme_mode", "light"));

    /// <summary>The text colour of the current theme at the given opacity.</summary>
    private Color Fg(double alpha) => Fg(94, alpha);

    /// <summary>
    /// A grey of <paramref name="percent"/> lightness on a dark theme, mirrored on a light one
    /// (94 is near white on dark, near black on light), at the given opacity.
    /// </summary>
    private Color Fg(int percent, double alpha)
    {
        var v = (byte)Math.Round(255 * (g_is_dark() ? percent : 100 - percent) / 100.0);
        return Color.FromArgb((byte)Math.Round(255 * alpha), v, v, v);
    }

    /// <summary>The quick search stays a popup: a maximize or minimize (Win+↑, Win+↓) puts it back.</summary>
    private void RelayoutPopup()
    {
        if (_quickFind is { WindowState: not WindowState.Normal } popup) popup.WindowState = WindowState.Normal;
    }

    /// <summary>The quick search's preview body: wrapped plain text.</summary>
    private static class TextPreview
    {
        internal static TextBlock Body(Color fg) => new()
        {
            FontSize = 12.5, Foreground = new SolidColorBrush(fg), TextWrapping = TextWrapping.Wrap,
            TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(14, 0, 14, 12),
        };
    }

    /// <summary>The theme's accent as a colour, for brushes the quick search makes itself.</summary>
    private static class Theme
    {
        internal static Color AccentColor => (Accent as SolidColorBrush)?.Color ?? Color.FromRgb(0x3B, 0x82, 0xF6);
    }

    /// <summary>Animation times of the pop-ups.</summary>
    private static class PopupTimes
    {
        internal const double FadeMs = 360;
    }

    /// <summary>Moving through a result list whose rows are not all selectable (the attachments header).</summary>
    private static class SearchNavigation
    {
        /// <summary>The first selectable row, or -1 when there is none.</summary>
        internal static int First(int count, Func<int, bool> selectable)
        {
            for (int i = 0; i < count; i++) if (selectable(i)) return i;
            return -1;
        }

        /// <summary>
        /// The next selectable row from <paramref name="from"/> in the direction of
        /// <paramref name="step"/>; at either end the selection stays where it is.
        /// </summary>
        internal static int Step(int from, int step, int count, Func<int, bool> selectable)
        {
            for (int i = from + step; i >= 0 && i < count; i += step) if (selectable(i)) return i;
            return from >= 0 && from < count ? from : First(count, selectable);
        }
    }
}

/// <summary>Small helpers the search pop-ups build their controls with.</summary>
internal static class SearchControlExtensions
{
    /// <summary>Runs <paramref name="act"/> on the value and hands the value back, for use inside initialisers.</summary>
    internal static T Also<T>(this T value, Action<T> act)
    {
        act(value);
        return value;
    }

    /// <summary>A drop-down in the spotlight search's dark palette, its list included.</summary>
    internal static ComboBox Dark(this ComboBox box)
    {
        var back = new SolidColorBrush(Color.FromRgb(0x2A, 0x2B, 0x30));
        box.Foreground = new SolidColorBrush(Color.FromRgb(0xF5, 0xF5, 0xF7));
        box.Background = back;
        box.Resources[SystemColors.WindowBrushKey] = back;
        return box;
    }
}
