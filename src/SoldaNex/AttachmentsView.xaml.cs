/*
 * Lists every attachment record the host supplies, filtered by a search box and two checkboxes,
 * and routes row actions back to host delegates. Refresh reads the index off the UI thread into
 * _all. Render then filters it through Shown, rebuilds the AttachmentRow list, and updates the
 * tally, the delete button and the empty-state text. The host wires the delegates, and every call
 * site tolerates a null one. Double-clicks, the context menu and drags open notes, folders or
 * files. Each delete is confirmed in a message box and ends with a Refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using uniffi.quanotro_ffi;

namespace SoldaNex
{
    /// <summary>
    /// The Attachments sidebar panel: one row per attached file across the vault,
    /// including the ones nothing references. This class only holds rows,
    /// applies filters, and opens the right thing on a row action. It reads
    /// from the cached index and asks for a fresh one only on Refresh.
    /// </summary>
    public partial class AttachmentsView : UserControl
    {
        /// <summary>
        /// Assigning Strings relabels every control and re-renders at once; a null table makes
        /// every lookup fall back to the built-in Korean texts.
        /// </summary>
        internal ShellStrings Strings
        {
            get => _strings;
            set { _strings = value; Localize(); }
        }
        /// <summary>
        /// Returns the fallback both when no table is set and when the table's indexer yields null.
        /// </summary>
        private string S(string key, string fallback) => _strings?[key, fallback] ?? fallback;

        /// <summary>Reads the cached index from the host.</summary>
        internal Func<AttachmentRec[]> Index;
        /// <summary>Deletes one unused attachment.</summary>
        internal Func<string, Task> DeleteUnused;
        /// <summary>Deletes every attachment nothing references, one call.</summary>
        internal Func<Task> DeleteAllUnused;
        /// <summary>Path for an attachment id, to hand to the OS.</summary>
        internal Func<string, string> PathOf;
        /// <summary>Icon the sidebar uses for a folder/note id (DocGlyph.For reads it).</summary>
        internal Func<string, string, string> IconOf;
        /// <summary>The folder a note lives in: (open, folderId).</summary>
        internal Func<string, (bool open, string folderId)> FolderOfNote;
        /// <summary>Open a note; raised for the Open Note context-menu item.</summary>
        public Action<string> OpenNote;
        /// <summary>Select a folder in the sidebar.</summary>
        public Action<string> OpenFolder;
        /// <summary>Start dragging an attachment out (id + file name); null ends the drag.</summary>
        public Action<string, string> AttachmentDragged;

        private ShellStrings _strings;

        public AttachmentsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ends with Render because the tally and empty-state texts are localized too.
        /// </summary>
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

        // ---- data ----

        private readonly List<AttachmentRow> _rows = new();
        /// <summary>
        /// The whole unfiltered index; the unused count and the delete button are judged from this,
        /// not from the filtered rows.
        /// </summary>
        private AttachmentRec[] _all = System.Array.Empty<AttachmentRec>();
        /// <summary>
        /// True only when the last index read threw.
        /// </summary>
        private bool _indexBuilding;
        /// <summary>
        /// Counts Refresh calls so that only the newest one may publish its result.
        /// </summary>
        private int _refreshGeneration;

        /// <summary>
        /// Reads the index off the UI thread and rebuilds. A failed read shows
        /// an empty list marked as still building; a newer Refresh supersedes
        /// an older one.
        /// </summary>
        public async void Refresh()
        {
            // With calls 1 and 2 both awaiting, call 1 finds 1 != 2 at the check below and
            // discards its result.
            int generation = ++_refreshGeneration;
            // Copied to a local so the null check and the invocation see the same delegate.
            var load = Index;
            var all = System.Array.Empty<AttachmentRec>();
            bool building = false;
            // With no Index delegate the list simply empties and is not marked as building.
            if (load != null)
            {
                try { all = await Task.Run(load); }
                catch { building = true; }
            }
            if (generation != _refreshGeneration) return;
            _all = all;
            _indexBuilding = building;
            Render();
        }

        private void Search_Changed(object sender, TextChangedEventArgs e)
        {
            // Events raised before the control is loaded are ignored; a later Refresh or Localize
            // renders instead.
            if (!IsLoaded) return;
            SearchHint.Visibility = SearchBox.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
            Render();
        }

        private void Filter_Changed(object sender, RoutedEventArgs e)
        {
            if (!IsLoaded) return;
            Render();
        }

        private IEnumerable<AttachmentRec> Shown()
        {
            // The search is trimmed and case-insensitive: " Pdf " becomes "pdf" and matches a file
            // named "Report.PDF" or an owner named "PDF notes".
            string needle = SearchBox.Text.Trim().ToLowerInvariant();
            foreach (var rec in _all)
            {
                // IsChecked is a nullable bool, so an indeterminate checkbox counts as unchecked.
                if (ExcludeBookmarksChk.IsChecked == true && rec.bookmarkThumbnail) continue;
                if (UnusedOnlyChk.IsChecked == true && rec.refCount > 0) continue;
                if (needle.Length > 0
                    && !rec.name.ToLowerInvariant().Contains(needle)
                    && !rec.owners.Any(o => o.name.ToLowerInvariant().Contains(needle)))
                    continue;
                yield return rec;
            }
        }

        private void Render()
        {
            var shown = Shown().ToList();
            // Counted over the whole index, so hidden unused rows still enable the button.
            int unused = _all.Count(r => r.refCount == 0);
            DeleteUnusedBtn.IsEnabled = unused > 0 && !_indexBuilding;

            long totalSize = shown.Sum(r => r.size);
            // The "%@" placeholder takes the count with the current culture's group separators,
            // and the size sums only the shown rows.
            Tally.Text = S("att.count", "첨부파일 %@개").Replace("%@", shown.Count.ToString("N0"))
                         + " · " + FolderPreview.SizeLabel(totalSize);

            _rows.Clear();
            foreach (var rec in shown) _rows.Add(new AttachmentRow(rec, this));
            // Clearing ItemsSource first forces the ListBox to re-read _rows, since the same List
            // instance is reassigned and raises no change notifications.
            List.ItemsSource = null;
            List.ItemsSource = _rows;

            if (shown.Count == 0)
            {
                // Priority: a failed read, then an empty vault, then a filter that hides
                // everything.
                EmptyText.Text = _indexBuilding
                    ? S("att.building", "첨부파일 색인을 만드는 중입니다…")
                    : _all.Length == 0 ? S("att.empty", "첨부파일이 없습니다.")
                    : S("att.no_matches", "검색 결과가 없습니다.");
                EmptyText.Visibility = Visibility.Visible;
                List.Visibility = Visibility.Collapsed;
            }
            else
            {
                EmptyText.Visibility = Visibility.Collapsed;
                List.Visibility = Visibility.Visible;
            }
        }

        /// <summary>What a row shows in its owner column, with the folder glyph
        /// the sidebar uses.</summary>
        private string OwnerLabel(AttachmentRec rec)
        {
            // Only the first owner names the row; a record with no owners is labelled unused.
            var owner = rec.owners.FirstOrDefault();
            if (owner == null) return S("att.unused", "미사용");
            // A blank owner name becomes the unfiled label for a folder, or the untitled label
            // otherwise.
            string name = owner.name.Length > 0 ? owner.name
                : owner.kind == "folder" ? S("sidebar.unfiled", "미분류") : S("editor.untitled", "제목 없음");
            // An empty icon string is passed when IconOf is unset or returns null, together with
            // the default emoji for the owner kind.
            string label = DocGlyph.For(IconOf?.Invoke(owner.kind, owner.id) ?? "",
                                        owner.kind == "folder" ? "📁" : "📄") + " " + name;
            // Three owners whose first is "Notes" give "📄 Notes +2".
            return rec.owners.Length > 1 ? $"{label} +{rec.owners.Length - 1}" : label;
        }

        /// <summary>
        /// First note owner with a non-empty id, or null when there is none.
        /// </summary>
        private AttachmentOwner NoteOwner(AttachmentRec rec) =>
            rec.owners.FirstOrDefault(o => o.kind == "note" && o.id.Length > 0);

        /// <summary>The folder a row belongs to: the folder its owner note lives
        /// in, or the folder an owner folder itself is. Open, folderId.</summary>
        private (bool open, string folderId) FolderTarget(AttachmentRec rec)
        {
            var folder = rec.owners.FirstOrDefault(o => o.kind == "folder");
            // A folder owner wins over note owners and is always openable; an empty folder id is
            // passed on as null.
            if (folder != null) return (true, folder.id.Length == 0 ? null : folder.id);
            var note = NoteOwner(rec);
            if (note == null) return (false, null);
            // An unset FolderOfNote means not openable; when the host reports not open, its
            // folderId is dropped.
            var (open, folderId) = FolderOfNote?.Invoke(note.id) ?? (false, null);
            return open ? (true, folderId) : (false, null);
        }

        private AttachmentRow Selected => List.SelectedItem as AttachmentRow;

        // ---- drag ----

        private Point? _dragStart;
        private AttachmentRow _dragRow;

        private void List_LeftDown(object sender, MouseButtonEventArgs e)
        {
            // Every press resets drag state; only a single click on a non-drawing row arms a drag.
            _dragStart = null;
            _dragRow = null;
            if (e.ClickCount != 1) return;
            if (!(e.OriginalSource is DependencyObject d)) return;
            // Maps the clicked element to its row container; a press on empty list space arms
            // nothing.
            if (!(ItemsControl.ContainerFromElement(List, d) is ListBoxItem c)) return;
            if (!(c.DataContext is AttachmentRow r)) return;
            if (r.Rec.kind == "drawing") return;
            _dragStart = e.GetPosition(List);
            _dragRow = r;
        }

        private void List_DragMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _dragStart is not Point start || _dragRow == null)
                return;
            var row = _dragRow;
            Point p = e.GetPosition(List);
            // The drag starts only once the pointer passes the system minimum drag distance on
            // either axis.
            if (Math.Abs(p.X - start.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(p.Y - start.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            // Cleared before the drag so one press starts at most one drag.
            _dragStart = null;
            _dragRow = null;

            var data = new DataObject();
            // The payload is the text "attachment:" plus the id, and the host hears of the drag
            // before it begins.
            data.SetText("attachment:" + row.Rec.id);
            AttachmentDragged?.Invoke(row.Rec.id, row.Rec.name);
            var effects = DragDropEffects.None;
            // DoDragDrop blocks until the drop ends; if it throws, effects stays None and the
            // dragged attachment is cleared below.
            try { effects = DragDrop.DoDragDrop(List, data, DragDropEffects.Copy | DragDropEffects.Move); }
            catch { }
            // A drag that landed nowhere clears the dragged attachment.
            if (effects == DragDropEffects.None) AttachmentDragged?.Invoke(null, null);
        }

        private void List_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Selected is { } row) OpenFile(row.Rec);
        }

        private void OwnerCell_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left || e.ClickCount != 2) return;
            if ((sender as FrameworkElement)?.DataContext is not AttachmentRow r) return;
            e.Handled = true;
            // A note owner is preferred; the folder is opened only when FolderTarget reports it
            // openable.
            if (NoteOwner(r.Rec) is { } note) { OpenNote?.Invoke(note.id); return; }
            var (open, folderId) = FolderTarget(r.Rec);
            if (open) OpenFolder?.Invoke(folderId);
        }

        private void List_RightDown(object sender, MouseButtonEventArgs e)
        {
            if (!(e.OriginalSource is DependencyObject d)) return;
            // Right-click selects the row under the pointer so the context menu acts on it.
            if (ItemsControl.ContainerFromElement(List, d) is ListBoxItem c) c.IsSelected = true;
        }

        private void List_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var row = Selected;
            // With nothing selected, handling the event keeps any menu from opening.
            if (row == null) { e.Handled = true; return; }
            // The menu is rebuilt on every opening, with items disabled when there is no target;
            // Delete appears only for unreferenced rows.
            var menu = new ContextMenu();

            var note = NoteOwner(row.Rec);
            var folder = FolderTarget(row.Rec);
            menu.Items.Add(MenuItem(S("att.open_note", "노트 열기"), note != null,
                () => { if (note != null) OpenNote?.Invoke(note.id); }));
            menu.Items.Add(MenuItem(S("att.open_folder", "폴더 열기"), folder.open,
                () => { if (folder.open) OpenFolder?.Invoke(folder.folderId); }));
            menu.Items.Add(MenuItem(S("att.open_file", "파일 열기"), true, () => OpenFile(row.Rec)));
            if (row.Rec.refCount == 0)
            {
                menu.Items.Add(new Separator());
                menu.Items.Add(MenuItem(S("sidebar.delete", "삭제"), true, () => ConfirmDeleteOne(row.Rec)));
            }
            List.ContextMenu = menu;
        }

        private static MenuItem MenuItem(string header, bool enabled, Action act)
        {
            var mi = new MenuItem { Header = header, IsEnabled = enabled };
            // The click handler only runs act, so each item's lambda re-checks its own target.
            mi.Click += (_, _) => act();
            return mi;
        }

        /// <summary>Opens the file at the path the host gives for the row's
        /// attachment id.</summary>
        private void OpenFile(AttachmentRec rec)
        {
            var path = PathOf?.Invoke(rec.id);
            // No path from the host means nothing is opened.
            if (string.IsNullOrEmpty(path)) return;
            try { SafeOpen.File(Window.GetWindow(this), _strings, path); }
            catch (Exception ex) { MessageBox.Show(Window.GetWindow(this), ex.Message, S("att.open_file", "파일 열기")); }
        }

        /// <summary>
        /// Without a string table the raw exception message is shown.
        /// </summary>
        private string ErrorText(Exception ex) => _strings == null ? ex.Message : ShellErrors.Text(_strings, ex);

        private async void ConfirmDeleteOne(AttachmentRec rec)
        {
            // Reuses the bulk confirmation text with the count fixed at 1.
            if (MessageBox.Show(Window.GetWindow(this),
                    S("att.delete_unused_confirm", "미사용 첨부파일 %lld개를 삭제하시겠습니까?").Replace("%lld", "1"),
                    S("sidebar.delete", "삭제"), MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            // A failure is reported, and the list refreshes whether or not the delete succeeded.
            try { if (DeleteUnused != null) await DeleteUnused(rec.id); }
            catch (Exception ex) { MessageBox.Show(Window.GetWindow(this), ErrorText(ex), S("sidebar.delete_failed", "삭제 실패")); }
            Refresh();
        }

        private async void DeleteUnused_Click(object sender, RoutedEventArgs e)
        {
            // Counted over the whole index: with 5 unused and only 2 shown, the prompt asks about
            // 5.
            int unused = _all.Count(r => r.refCount == 0);
            if (unused == 0) return;
            if (MessageBox.Show(Window.GetWindow(this),
                    S("att.delete_unused_confirm", "미사용 첨부파일 %lld개를 삭제하시겠습니까?").Replace("%lld", unused.ToString()),
                    S("sidebar.delete", "삭제"), MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
            // The button stays disabled until the following Refresh renders and re-enables it if
            // unused rows remain.
            DeleteUnusedBtn.IsEnabled = false;
            try { if (DeleteAllUnused != null) await DeleteAllUnused(); }
            catch (Exception ex) { MessageBox.Show(Window.GetWindow(this), ErrorText(ex), S("sidebar.delete_failed", "삭제 실패")); }
            Refresh();
        }

        // An unreferenced row shows its reference count muted.
        private static readonly Brush Muted = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
        /// <summary>
        /// Brush for the reference count of rows that are referenced.
        /// </summary>
        private static readonly Brush Normal = new SolidColorBrush(Color.FromRgb(0x1A, 0x1A, 0x1A));

        /// <summary>One table row. Converted eagerly from the FFI record so
        /// rendering never crosses it.</summary>
        internal sealed class AttachmentRow
        {
            internal AttachmentRec Rec { get; }

            internal AttachmentRow(AttachmentRec rec, AttachmentsView view)
            {
                Rec = rec;
                // Unknown kinds fall back to the generic document glyph.
                Glyph = rec.kind switch
                {
                    "image" => "🖼️",
                    "pdf" => "📕",
                    "video" => "🎬",
                    "drawing" => "✏️",
                    _ => "📄",
                };
                Name = rec.name;
                // The owner label is computed once here, using the view's strings and icons as
                // they are at this Render.
                Owner = view.OwnerLabel(rec);
                Refs = rec.refCount.ToString();
                Size = FolderPreview.SizeLabel(rec.size);
                // addedAt is Unix milliseconds; zero or negative shows blank, and 86400000 shows
                // 1970-01-02 00:00 UTC converted to local time.
                Added = rec.addedAt <= 0 ? ""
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
}
