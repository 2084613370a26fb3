/*
 * The trash page: what was deleted here (restore, empty), and the strip of notes other devices
 * deleted that this device kept (restore or purge them, one or all). Restores and purges go
 * through CoreWrite, so the tree refreshes after them and with it the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // How many kept notes the strip lists; the rest are counted.
    private const uint KeptShown = 50;
    // Entries the last emptying left waiting (they go once their sync settles).
    private uint _trashWaiting;
    private bool _trashEmptying;
    private int _trashGen;

    /// <summary>Reads the trash and the kept notes again and fills the page.</summary>
    private async void RefreshTrash()
    {
        EnsureTrashView();
        var s = Strings;
        var app = _app;
        var gen = ++_trashGen;
        TrashTitle.Text = s["sidebar.trash", "휴지통"];
        EmptyTrashBtn.Content = s["trash.empty_button", "휴지통 비우기"];
        KeptTitle.Text = s["trash.kept_title", "다른 기기에서 삭제된 노트"];
        KeptRestoreAllBtn.Content = s["trash.kept_restore_all", "모두 복원"];
        KeptPurgeAllBtn.Content = s["trash.kept_purge_all", "모두 영구 삭제"];
        TrashEmpty.Text = s["trash.empty", "휴지통이 비어 있습니다"];
        TrashEntry[] entries;
        SyncDeletedListFfi? kept;
        try
        {
            (entries, kept) = await Task.Run(() => (app.ListTrash(), SafeProbe(() => app.SyncDeletedDocs(KeptShown))));
        }
        catch (Exception ex)
        {
            if (gen == _trashGen && ReferenceEquals(app, _app))
                MessageBox.Show(this, ErrorText(ex), s["sidebar.trash", "휴지통"]);
            return;
        }
        if (gen != _trashGen || !ReferenceEquals(app, _app)) return;
        var rows = entries.OrderByDescending(t => t.trashedAt)
            .Select(t => new TrashRow(t.kind, t.id, t.title, t.icon, t.trashedAt, t.trashedBy)).ToList();
        TrashList.ItemsSource = rows;
        TrashEmpty.Visibility = rows.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        EmptyTrashBtn.IsEnabled = rows.Count > 0 && !_trashEmptying;
        TrashWaitingNotice.Visibility = VaultNoticeRules.TrashWaitingShown(_trashWaiting, rows.Count > 0)
            ? Visibility.Visible : Visibility.Collapsed;
        TrashWaitingNoticeText.Text = s["trash.waiting", $"{_trashWaiting}개 항목은 다른 기기와 동기화가 끝난 뒤 지워집니다.",
            ("count", _trashWaiting.ToString())];
        TrashManifestNotice.Visibility = _manifestBlocked ? Visibility.Visible : Visibility.Collapsed;
        var keptRows = (kept?.items ?? []).Select(k => new KeptRow(k.id, k.title, k.deletedAt,
            s["trash.kept_restore", "복원"], s["trash.kept_purge", "영구 삭제"])).ToList();
        KeptList.ItemsSource = keptRows;
        KeptPanel.Visibility = keptRows.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        var more = Math.Max(0, (long)(kept?.total ?? 0) - keptRows.Count);
        KeptMore.Text = s["trash.kept_more", $"외 {more}개", ("count", more.ToString())];
        KeptMore.Visibility = more > 0 ? Visibility.Visible : Visibility.Collapsed;
        // The user has now seen them; the unseen count stops asking for attention.
        if (keptRows.Count > 0) _ = CoreWrites.RunAsync(() => { try { app.MarkSyncDeletedSeen(); } catch { } });
    }

    /// <summary>Row templates of the two lists, and the kept strip's per-row buttons (set up once).</summary>
    private void EnsureTrashView()
    {
        if (TrashList.ItemTemplate != null) return;
        // Grey text at the row's right end (when, by whom), the glyph, then the title.
        static FrameworkElementFactory Aside(string path) => RowText(path, (TextBlock.ForegroundProperty, Brushes.Gray),
            (FrameworkElement.MarginProperty, new Thickness(12, 0, 0, 0)), (DockPanel.DockProperty, Dock.Right));
        static FrameworkElementFactory KeptButton(string tag, string labelPath)
        {
            var button = RowPart<Button>((FrameworkElement.TagProperty, tag), (DockPanel.DockProperty, Dock.Right),
                (Control.PaddingProperty, new Thickness(8, 1, 8, 1)), (FrameworkElement.MarginProperty, new Thickness(6, 0, 0, 0)));
            button.SetBinding(ContentControl.ContentProperty, new Binding(labelPath));
            return button;
        }
        var trashed = RowPart<DockPanel>();
        trashed.AppendChild(Aside(nameof(TrashRow.When)));
        trashed.AppendChild(Aside(nameof(TrashRow.By)));
        trashed.AppendChild(RowText(nameof(TrashRow.Glyph), (FrameworkElement.MarginProperty, new Thickness(0, 0, 5, 0))));
        trashed.AppendChild(RowText(nameof(TrashRow.Title), (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
        TrashList.ItemTemplate = RowTemplate(trashed);
        var kept = RowPart<DockPanel>();
        kept.AppendChild(KeptButton("purge", nameof(KeptRow.PurgeLabel)));
        kept.AppendChild(KeptButton("restore", nameof(KeptRow.RestoreLabel)));
        kept.AppendChild(Aside(nameof(KeptRow.When)));
        kept.AppendChild(RowText(nameof(KeptRow.Title), (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
        KeptList.ItemTemplate = RowTemplate(kept);
        TrashList.HorizontalContentAlignment = KeptList.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        KeptList.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((_, e) =>
        {
            if (e.OriginalSource is not Button { DataContext: KeptRow row } b) return;
            if (b.Tag as string == "restore") RestoreKept([row.Id]);
            else PurgeKept([row.Id], row.Title);
        }));
    }

    // ------------------------------------------------------------------ the trash

    /// <summary>Empties the trash after asking; the banner follows the core's progress.</summary>
    private async void EmptyTrashBtn_Click(object sender, RoutedEventArgs e)
    {
        var s = Strings;
        if (_trashEmptying || !Dialogs.Confirm(this,
                s["trash.empty_confirm", "휴지통의 항목을 모두 영구히 삭제할까요? 되돌릴 수 없습니다."],
                s["trash.empty_button", "휴지통 비우기"])) return;
        var app = _app;
        _trashEmptying = true;
        EmptyTrashBtn.IsEnabled = false;
        DropBanner.ToolTip = null;
        DropBannerText.Text = s["trash.emptying", "휴지통을 비우는 중…"];
        DropBannerBar.IsIndeterminate = true;
        DropBannerBar.Visibility = DropBanner.Visibility = Visibility.Visible;
        var poll = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        poll.Tick += (_, _) =>
        {
            var p = SafeProbe(app.EmptyTrashProgress);
            if (p is not { total: > 0 }) return;
            DropBannerBar.IsIndeterminate = false;
            DropBannerBar.Maximum = p.total;
            DropBannerBar.Value = Math.Min(p.done, p.total);
            DropBannerText.Text = s["trash.emptying_progress", $"휴지통을 비우는 중… {p.done} / {p.total}",
                ("done", p.done.ToString()), ("total", p.total.ToString())];
        };
        poll.Start();
        try
        {
            var waiting = await CoreWrites.RunAsync(app.EmptyTrashAndCountWaiting);
            if (ReferenceEquals(app, _app)) _trashWaiting = waiting;
        }
        catch (Exception ex)
        {
            if (ReferenceEquals(app, _app)) MessageBox.Show(this, ErrorText(ex), s["trash.empty_failed", "휴지통 비우기 실패"]);
        }
        finally
        {
            poll.Stop();
            _trashEmptying = false;
            DropBannerBar.IsIndeterminate = false;
            DropBannerBar.Visibility = DropBanner.Visibility = Visibility.Collapsed;
        }
        if (!ReferenceEquals(app, _app)) return;
        RefreshTrash();
        RefreshTree();
    }

    /// <summary>Puts the chosen entries back where they were.</summary>
    private void RestoreTrashRows(List<TrashRow> rows)
    {
        if (rows.Count == 0) return;
        CoreWrite(app =>
        {
            foreach (var row in rows)
            {
                switch (row.Kind)
                {
                    case "folder": app.RestoreFolder(row.Id); break;
                    case "file": app.RestoreFolderFile(row.Id); break;
                    default: app.RestoreDocument(row.Id); break;
                }
            }
        }, Strings["trash.restore_failed", "복원 실패"], RefreshTrashIfShown);
    }

    private void TrashList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (ItemFromElement(e.OriginalSource as DependencyObject)?.DataContext is TrashRow row) RestoreTrashRows([row]);
    }

    /// <summary>The row under the right button joins the selection, so the menu acts on it.</summary>
    private void TrashList_RightDown(object sender, MouseButtonEventArgs e)
    {
        if (ItemFromElement(e.OriginalSource as DependencyObject) is { IsSelected: false } item)
        {
            TrashList.SelectedItems.Clear();
            item.IsSelected = true;
        }
    }

    private void TrashList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        e.Handled = true;
        var rows = TrashList.SelectedItems.OfType<TrashRow>().ToList();
        var menu = new ContextMenu { PlacementTarget = TrashList, Placement = PlacementMode.MousePoint };
        if (rows.Count > 0) menu.Items.Add(MakeMenuItem(Strings["trash.restore", "복원"], () => RestoreTrashRows(rows)));
        var empty = MakeMenuItem(Strings["trash.empty_button", "휴지통 비우기"], () => EmptyTrashBtn_Click(EmptyTrashBtn, new RoutedEventArgs()));
        empty.IsEnabled = EmptyTrashBtn.IsEnabled;
        menu.Items.Add(empty);
        menu.IsOpen = true;
    }

    // ------------------------------------------------------------------ kept notes

    /// <summary>Every kept note's id, not only the ones the strip lists.</summary>
    private async Task<string[]> AllKeptIds()
    {
        var app = _app;
        return await Task.Run(() =>
        {
            var total = SafeProbe(() => app.SyncDeletedDocs(KeptShown))?.total ?? 0;
            return (SafeProbe(() => app.SyncDeletedDocs(Math.Max(total, KeptShown)))?.items ?? []).Select(k => k.id).ToArray();
        });
    }

    private async void KeptRestoreAll_Click(object sender, RoutedEventArgs e) => RestoreKept(await AllKeptIds());

    private async void KeptPurgeAll_Click(object sender, RoutedEventArgs e) => PurgeKept(await AllKeptIds(), null);

    private void RestoreKept(string[] ids)
    {
        if (ids.Length == 0) return;
        CoreWrite(app => app.RestoreSyncDeleted(ids), Strings["trash.restore_failed", "복원 실패"], RefreshTrashIfShown);
    }

    /// <summary>Deletes kept notes for good after asking (one by its title, or all by their count).</summary>
    private void PurgeKept(string[] ids, string? title)
    {
        if (ids.Length == 0) return;
        var s = Strings;
        var message = title != null
            ? s["trash.kept_purge_one_confirm", $"‘{title}’을(를) 영구히 삭제할까요?", ("name", title)]
            : s["trash.kept_purge_all_confirm", $"다른 기기에서 삭제된 노트 {ids.Length}개를 영구히 삭제할까요?", ("count", ids.Length.ToString())];
        if (!Dialogs.Confirm(this, message, s["trash.kept_purge", "영구 삭제"])) return;
        CoreWrite(app => app.PurgeSyncDeleted(ids), s["trash.purge_failed", "영구 삭제 실패"], RefreshTrashIfShown);
    }
}
