/*
 * Shows every attachment from a host-supplied index as a filterable list, and routes row actions
 * back to the host through delegate fields. Refresh calls Index on a thread-pool thread and stores
 * the unfiltered result in _all. Render then rebuilds the rows from _all, the search text and the
 * two checkboxes. The header count and the bulk-delete button come from the same pass.
 * Double-clicks, the context menu and row drags all work on the stored record: they open the file,
 * jump to an owning note or folder, or start a drag. Both delete paths confirm first, call the
 * host and then Refresh. Setting Strings relabels the view and renders it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoldaNex;

/// <summary>
/// The attachments dashboard: a table of every attachment in the vault with
/// its owner, reference count, Size and Added columns, link drag, and a context
/// menu offering 노트 열기 (navigate to one of the owners) / 폴더 열기 / 파일 열기
/// (system default app) / 삭제 (only for an unused row).
/// </summary>
public partial class AttachmentsView : UserControl
{
    // Reference-count colors: muted for an unused row, theme text otherwise.
    private static Brush Normal => (Brush)Application.Current.Resources["ThemeText"];
    /// <summary>
    /// Muted is one static brush shared by every row. Normal is looked up each time a row is built,
    /// so new rows pick up the current ThemeText resource.
    /// </summary>
    private static readonly Brush Muted = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));

    // Row icons by attachment kind.
    private const string GlyphDocument = "\U0001F4C4";
    private const string GlyphImage = "\U0001F5BC\uFE0F";
    private const string GlyphPdf = "\U0001F4D5";
    private const string GlyphVideo = "\U0001F3AC";
    private const string GlyphCanvas = "\u270F\uFE0F";
    private const string GlyphFolder = "\U0001F4C1";

    /// <summary>
    /// Refresh calls this off the UI thread. Any exception it throws is treated as "index still
    /// building", not as an error.
    /// </summary>
    internal Func<uniffi.quanotro_ffi.AttachmentRec[]>? Index;
    internal Func<string, Task>? DeleteUnused;
    internal Func<Task>? DeleteAllUnused;
    /// <summary>
    /// A null or empty path makes OpenFile do nothing.
    /// </summary>
    internal Func<string, string?>? PathOf;
    internal Action<string, string>? OpenHtmlFile;
    /// <summary>
    /// Takes an owner kind and id. The result goes to DocGlyph.For, with the folder or document
    /// glyph as the fallback.
    /// </summary>
    internal Func<string, string, string>? IconOf;
    /// <summary>
    /// Returns whether the note's folder was found, plus that folder's id. The id is passed to
    /// OpenFolder as returned, even when it is null.
    /// </summary>
    internal Func<string, (bool, string?)>? FolderOfNote;

    public Action<string>? OpenNote;
    public Action<string>? OpenFolder;
    /// <summary>
    /// Receives (id, name) when a row drag starts, and (null, null) when that drag ends with no
    /// drop effect.
    /// </summary>
    public Action<string?, string?>? AttachmentDragged;

    private ShellStrings? _strings;
    /// <summary>
    /// Falls back to the built-in text when no strings are set or the lookup yields null.
    /// </summary>
    private string S(string key, string fallback) =>
        _strings?[key, fallback] ?? fallback;

    internal ShellStrings Strings
    {
        get => _strings!;
        // Relabels the view and re-renders it, so the host must set this for any text or rows to
        // appear.
        set { _strings = value; Localize(); }
    }

    private readonly List<AttachmentRow> _rows = new();
    /// <summary>
    /// This is the unfiltered snapshot. Filters only apply when rows are built, so unused counts
    /// and bulk delete always see every record.
    /// </summary>
    private uniffi.quanotro_ffi.AttachmentRec[] _all = [];
    /// <summary>
    /// True after the last Index call threw. It disables bulk delete and selects the "building"
    /// empty message.
    /// </summary>
    private bool _indexBuilding;
    /// <summary>
    /// Each Refresh takes the next number, and only the call holding the latest number may apply
    /// its result.
    /// </summary>
    private int _refreshGeneration;

    // ── Row drag (attachment → editor link) ───────────────────────────────
    private Point? _dragStart;
    private AttachmentRow? _dragRow;

    public AttachmentsView()
    {
        InitializeComponent();
    }

    private void Localize()
    {
        Title.Text = S("sidebar.attachments", "첨부파일");
        DeleteUnusedBtn.Content = S("att.delete_unused", "미사용 첨부파일 삭제");
        SearchHint.Text = S("att.search_placeholder", "파일 이름 또는 노트 이름 검색");
        UnusedOnlyChk.Content = S("att.unused_only", "미사용 첨부파일만 표시");
        ExcludeBookmarksChk.Content = S("att.exclude_bookmarks", "북마크 썸네일 제외");
        ColName.Text = S("folderview.name", "이름");
        ColOwner.Text = S("att.col_owner", "소속 노트/폴더");
        ColRefs.Text = S("att.col_refs", "참조");
        ColSize.Text = S("att.col_size", "용량");
        ColAdded.Text = S("att.col_added", "추가된 날짜");
        Render();
    }

    /// <summary>
    /// Example: call A takes generation 1 and call B takes generation 2. If B finishes first and A
    /// finishes later, A sees 2 ≠ 1 and discards its stale array.
    /// </summary>
    public async void Refresh()
    {
        var generation = ++_refreshGeneration;
        var index = Index;
        var all = Array.Empty<uniffi.quanotro_ffi.AttachmentRec>();
        var building = false;
        if (index != null)
        {
            // On failure `all` stays empty, so the list shows the building message instead of old
            // rows.
            try { all = await Task.Run(index); }
            catch { building = true; }
        }
        if (generation != _refreshGeneration) return;
        _all = all;
        _indexBuilding = building;
        Render();
    }

    private void Search_Changed(object? sender, TextChangedEventArgs e)
    {
        // Changes raised before the control has loaded are ignored; the first render comes from
        // Strings or Refresh.
        if (!IsLoaded) return;
        SearchHint.Visibility = SearchBox.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        Render();
    }

    private void Filter_Changed(object? sender, RoutedEventArgs e)
    {
        if (!IsLoaded) return;
        Render();
    }

    private IEnumerable<uniffi.quanotro_ffi.AttachmentRec> Shown()
    {
        // Matching is a trimmed, case-insensitive substring test. For example, "Rep" matches the
        // file "q1-report.pdf" or an owner note named "Reports".
        var needle = SearchBox.Text.Trim().ToLowerInvariant();
        foreach (var rec in _all)
        {
            if (ExcludeBookmarksChk.IsChecked == true && rec.bookmarkThumbnail) continue;
            // A record counts as unused only at refCount 0. Any positive count hides it when
            // "unused only" is checked.
            if (UnusedOnlyChk.IsChecked == true && rec.refCount > 0) continue;
            if (needle.Length != 0
                && !rec.name.ToLowerInvariant().Contains(needle)
                && !rec.owners.Any(o => o.name.ToLowerInvariant().Contains(needle))) continue;
            yield return rec;
        }
    }

    private void Render()
    {
        var shown = Shown().ToList();
        var unused = _all.Count(r => r.refCount == 0);
        // The unused count is taken over _all, not the filtered rows, so filters never enable or
        // disable the button.
        DeleteUnusedBtn.IsEnabled = unused > 0 && !_indexBuilding;
        var totalSize = shown.Sum(r => r.size);
        // Count and total size describe only the filtered rows. Example: 1234 shown rows give
        // "1,234" in the current culture's N0 format.
        Tally.Text = S("att.count", "첨부파일 %@개").Replace("%@", shown.Count.ToString("N0")) + " · " + FolderPreview.SizeLabel(totalSize);
        _rows.Clear();
        foreach (var rec in shown) _rows.Add(new AttachmentRow(rec, this));
        // The same List instance is reassigned after clearing, so it is set to null first to force
        // the ListBox to re-read it.
        List.ItemsSource = null;
        List.ItemsSource = _rows;
        if (shown.Count == 0)
        {
            // The message is chosen in this order: building, then an empty vault, then no search
            // matches.
            EmptyText.Text = _indexBuilding
                ? S("att.building", "첨부파일 색인을 만드는 중입니다…")
                : _all.Length == 0 ? S("att.empty", "첨부파일이 없습니다.") : S("att.no_matches", "검색 결과가 없습니다.");
            EmptyText.Visibility = Visibility.Visible;
            List.Visibility = Visibility.Collapsed;
            return;
        }
        EmptyText.Visibility = Visibility.Collapsed;
        List.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Labels the first owner with its glyph and name; a blank name shows as unfiled for a folder
    /// and untitled for a note. Extra owners add a "+n" suffix, so three owners give "Name +2". A
    /// record with no owners reads as unused.
    /// </summary>
    private string OwnerLabel(uniffi.quanotro_ffi.AttachmentRec rec)
    {
        var first = rec.owners.FirstOrDefault();
        if (first == null) return S("att.unused", "미사용");
        var name = first.name.Length > 0
            ? first.name
            : first.kind == "folder" ? S("sidebar.unfiled", "미분류") : S("editor.untitled", "제목 없음");
        var label = DocGlyph.For(IconOf?.Invoke(first.kind, first.id) ?? "", first.kind == "folder" ? GlyphFolder : GlyphDocument) + " " + name;
        return rec.owners.Length <= 1 ? label : $"{label} +{rec.owners.Length - 1}";
    }

    /// <summary>
    /// Picks the first owner that is a note with a non-empty id.
    /// </summary>
    private uniffi.quanotro_ffi.AttachmentOwner? NoteOwner(uniffi.quanotro_ffi.AttachmentRec rec) =>
        rec.owners.FirstOrDefault(o => o.kind == "note" && o.id.Length > 0);

    /// <summary>
    /// Prefers a direct folder owner, whose empty id becomes null. Otherwise it asks FolderOfNote
    /// about the first note owner, and returns (false, null) when there is no note owner or no
    /// folder is found.
    /// </summary>
    private (bool, string?) FolderTarget(uniffi.quanotro_ffi.AttachmentRec rec)
    {
        var folder = rec.owners.FirstOrDefault(o => o.kind == "folder");
        if (folder != null) return (true, folder.id.Length == 0 ? null : folder.id);
        var note = NoteOwner(rec);
        if (note == null) return (false, null);
        var (found, folderId) = FolderOfNote?.Invoke(note.id) ?? (false, null);
        return found ? (true, folderId) : (false, null);
    }

    private AttachmentRow? Selected => List.SelectedItem as AttachmentRow;

    // ── Row drag (attachment → editor link) ───────────────────────────────

    private void List_LeftDown(object sender, MouseButtonEventArgs e)
    {
        // The drag state is cleared on every press, so a stale row cannot start a drag.
        _dragStart = null;
        _dragRow = null;
        // Only a single click arms a drag, so the double-click that opens a file never starts one.
        if (e.ClickCount != 1) return;
        if (e.OriginalSource is not DependencyObject d) return;
        // Maps the clicked element to its row container; a press outside any row arms nothing.
        if (ItemsControl.ContainerFromElement(List, d) is not ListBoxItem { DataContext: AttachmentRow row }) return;
        // Drawing attachments cannot be dragged.
        if (row.Rec.kind == "drawing") return;
        _dragStart = e.GetPosition(List);
        _dragRow = row;
    }

    private void List_DragMove(object sender, MouseEventArgs e)
    {
        if (e.LeftButton != MouseButtonState.Pressed) return;
        if (_dragStart is not { } start || _dragRow is not { } row) return;
        var pos = e.GetPosition(List);
        // No drag starts until the pointer passes the system minimum distance on at least one
        // axis.
        if (Math.Abs(pos.X - start.X) < SystemParameters.MinimumHorizontalDragDistance
            && Math.Abs(pos.Y - start.Y) < SystemParameters.MinimumVerticalDragDistance) return;
        // The state is cleared before DoDragDrop, which runs until the drop, so moves during the
        // drag cannot start a second one.
        _dragStart = null;
        _dragRow = null;
        var data = new DataObject();
        data.SetText("attachment:" + row.Rec.id);
        AttachmentDragged?.Invoke(row.Rec.id, row.Rec.name);
        var effect = DragDropEffects.None;
        try { effect = DragDrop.DoDragDrop(List, data, DragDropEffects.Copy | DragDropEffects.Move); }
        catch { /* a canceled or refused system drag — not an error */ }
        // An effect of None means the drag was canceled or refused, so listeners are told it ended
        // without a drop.
        if (effect == DragDropEffects.None) AttachmentDragged?.Invoke(null, null);
    }

    private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Opens the selected row, which the first click of the double-click has just selected.
        if (Selected is { } row) OpenFile(row.Rec);
    }

    // Double-clicking the owner cell navigates to the note or folder instead
    // of opening the file.
    private void OwnerCell_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton != MouseButton.Left || e.ClickCount != 2) return;
        var row = (sender as FrameworkElement)?.DataContext as AttachmentRow;
        if (row == null) return;
        e.Handled = true;
        // A note owner takes priority; the folder is used only when the record has no note owner.
        if (NoteOwner(row.Rec) is { } owner) { OpenNote?.Invoke(owner.id); return; }
        var (found, folderId) = FolderTarget(row.Rec);
        if (found) OpenFolder?.Invoke(folderId!);
    }

    private void List_RightDown(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is not DependencyObject d) return;
        // Selects the row under the pointer, so the context menu built next acts on that row.
        if (ItemsControl.ContainerFromElement(List, d) is ListBoxItem item) item.IsSelected = true;
    }

    private void List_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        var row = Selected;
        // The menu is rebuilt for each opening. Open note and open folder stay visible but are
        // disabled when there is no target, and delete is added only for unused rows.
        if (row == null) { e.Handled = true; return; } // blank area — no menu

        var menu = new ContextMenu();
        var note = NoteOwner(row.Rec);
        var (hasFolder, folderId) = FolderTarget(row.Rec);
        menu.Items.Add(MenuItem(S("att.open_note", "노트 열기"), note != null, () => { if (note != null) OpenNote?.Invoke(note.id); }));
        menu.Items.Add(MenuItem(S("att.open_folder", "폴더 열기"), hasFolder, () => { if (hasFolder) OpenFolder?.Invoke(folderId!); }));
        menu.Items.Add(MenuItem(S("att.open_file", "파일 열기"), true, () => OpenFile(row.Rec)));
        if (row.Rec.refCount == 0)
        {
            menu.Items.Add(new Separator());
            menu.Items.Add(MenuItem(S("sidebar.delete", "삭제"), true, () => ConfirmDeleteOne(row.Rec)));
        }
        List.ContextMenu = menu;
    }

    private static System.Windows.Controls.MenuItem MenuItem(string header, bool enabled, Action act)
    {
        var item = new System.Windows.Controls.MenuItem { Header = header, IsEnabled = enabled };
        item.Click += (_, _) => act();
        return item;
    }

    private void OpenFile(uniffi.quanotro_ffi.AttachmentRec rec)
    {
        var path = PathOf?.Invoke(rec.id);
        if (string.IsNullOrEmpty(path)) return;
        // HTML files go to the host's HTML opener with the id and bare file name when one is
        // wired; everything else goes to the system opener.
        if (HtmlTabRules.IsHtmlFileName(path) && OpenHtmlFile is { } openHtml)
        {
            openHtml(rec.id, System.IO.Path.GetFileName(path));
            return;
        }
        try { SafeOpen.File(Window.GetWindow(this), _strings, path); }
        catch (Exception ex)
        {
            MessageBox.Show(Window.GetWindow(this), ex.Message, S("att.open_file", "파일 열기"));
        }
    }

    private string ErrorText(Exception ex) =>
        _strings is { } s ? ShellErrors.Text(s, ex) : ex.Message;

    /// <summary>
    /// Reuses the bulk confirmation text with the count set to 1. Refresh runs after success or
    /// failure alike, so the list always shows the current state.
    /// </summary>
    private async void ConfirmDeleteOne(uniffi.quanotro_ffi.AttachmentRec rec)
    {
        if (MessageBox.Show(Window.GetWindow(this),
                S("att.delete_unused_confirm", "미사용 첨부파일 %lld개를 삭제하시겠습니까?").Replace("%lld", "1"),
                S("sidebar.delete", "삭제"), MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
        try
        {
            if (DeleteUnused is { } delete) await delete(rec.id);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Window.GetWindow(this), ErrorText(ex), S("sidebar.delete_failed", "삭제 실패"));
        }
        Refresh();
    }

    private async void DeleteUnused_Click(object sender, RoutedEventArgs e)
    {
        // Counts over _all, not the filtered view. Example: the filter shows 2 unused rows but 5
        // exist, so the prompt says 5 and DeleteAllUnused is called.
        var unused = _all.Count(r => r.refCount == 0);
        if (unused == 0) return;
        if (MessageBox.Show(Window.GetWindow(this),
                S("att.delete_unused_confirm", "미사용 첨부파일 %lld개를 삭제하시겠습니까?").Replace("%lld", unused.ToString()),
                S("sidebar.delete", "삭제"), MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
        // The button stays disabled until Refresh re-renders and re-enables it from the new
        // counts.
        DeleteUnusedBtn.IsEnabled = false;
        try
        {
            if (DeleteAllUnused is { } deleteAll) await deleteAll();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Window.GetWindow(this), ErrorText(ex), S("sidebar.delete_failed", "삭제 실패"));
        }
        Refresh();
    }

    /// <summary>
    /// Holds display strings and the brush, all computed once from a record when Render builds the
    /// row.
    /// </summary>
    internal sealed class AttachmentRow
    {
        internal uniffi.quanotro_ffi.AttachmentRec Rec { get; }

        internal AttachmentRow(uniffi.quanotro_ffi.AttachmentRec rec, AttachmentsView view)
        {
            Rec = rec;
            // Any unrecognised kind falls back to the document glyph.
            Glyph = rec.kind switch
            {
                "image" => GlyphImage,
                "pdf" => GlyphPdf,
                "video" => GlyphVideo,
                "drawing" => GlyphCanvas,
                _ => GlyphDocument,
            };
            Name = rec.name;
            Owner = view.OwnerLabel(rec);
            Refs = rec.refCount.ToString();
            Size = FolderPreview.SizeLabel(rec.size);
            // addedAt is Unix milliseconds shown in local time; zero or negative values give an
            // empty cell.
            Added = rec.addedAt <= 0
                ? ""
                : DateTimeOffset.FromUnixTimeMilliseconds(rec.addedAt).ToLocalTime().ToString("yyyy-MM-dd HH:mm");
            RefsBrush = rec.refCount == 0 ? Muted : Normal;
        }

        public string Glyph { get; }
        public string Name { get; }
        public string Owner { get; }
        public string Refs { get; }
        public string Size { get; }
        public string Added { get; }
        public Brush RefsBrush { get; }
    }
}
