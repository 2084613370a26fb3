/*
 * The folder view (the Browse tab): a folder's sub-folders, notes and files in one list with
 * sortable columns, a preview of the chosen item (text, note outline, image, or a PDF or video
 * in a web view), and the files dropped from disk onto it, the tree or a tab, imported with
 * their progress in the drop banner.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Wpf;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The column the list is sorted by ("" = the folder's own order), and its direction.
    private string _fileSort = "";
    private bool _fileSortDesc;
    private int _filesGen;
    private int _previewGen;

    // ------------------------------------------------------------------ the Browse tab

    /// <summary>Shows a folder's contents (null: the notes in no folder) in the Browse tab.</summary>
    private void ShowFiles(string? folderId, bool newTab = false)
    {
        if (!SafeBool(_app.IsUnlocked)) return;
        _targetFolderId = folderId;
        _panels.Open(TabItem.ForPage(TabKind.Browse, folderId), newTab);
        UpdatePanels();
        PersistPanels();
    }

    /// <summary>Seats the folder view in a panel; the list is read again when the folder or the seat changed.</summary>
    private void MountBrowse(PanelSlot slot, TabItem tab)
    {
        var folderChanged = _filesFolderId != tab.FolderId;
        _filesFolderId = tab.FolderId;
        if (MountPage(slot, FilesPanel) | folderChanged) RefreshFiles(null);
    }

    /// <summary>The name a Browse tab shows: its folder's, or "unfiled" for the notes in no folder.</summary>
    private string BrowseLabel(string? folderId)
        => folderId == null
            ? Strings["sidebar.unfiled", "미분류"]
            : _folders.FirstOrDefault(f => f.id == folderId)?.name ?? Strings["folderview.title", "폴더"];

    /// <summary>
    /// Fills the list of the folder on screen: sub-folders and notes in the folder's own order,
    /// then its files. <paramref name="files"/> is the listing the tree round already read, or
    /// null to read it here.
    /// </summary>
    private async void RefreshFiles(FileMeta[]? files)
    {
        EnsureFilesView();
        var app = _app;
        var folderId = _filesFolderId;
        var gen = ++_filesGen;
        if (files == null)
        {
            try { files = await Task.Run(() => app.ListFolderFiles(folderId!)); }
            catch { files = []; }
            if (gen != _filesGen || !ReferenceEquals(app, _app) || folderId != _filesFolderId) return;
        }
        var s = Strings;
        FilesTitle.Text = BrowseLabel(folderId);
        var subfolders = folderId == null ? [] : InSiblingOrder(_folders.Where(f => f.parentId == folderId));
        var notes = TreeNotes(folderId == null ? _rootNotes : _notesByFolder.GetValueOrDefault(folderId) ?? []);
        var rows = new List<FolderItemRow>();
        foreach (var (isFolder, i) in SidebarOrder.Merge(subfolders.Select(f => f.sortOrder).ToList(), notes.Select(n => n.sortOrder).ToList()))
        {
            if (isFolder)
            {
                var f = subfolders[i];
                rows.Add(new FolderItemRow("folder", f.id, f.name, FolderGlyph(f.icon), f.updatedAt, f.createdAt, f.icon) { SortOrder = f.sortOrder });
            }
            else
            {
                var n = notes[i];
                rows.Add(new FolderItemRow("note", n.id, n.title, NoteGlyph(n.icon), n.updatedAt, n.createdAt, n.icon) { SortOrder = n.sortOrder });
            }
        }
        foreach (var f in files.OrderBy(f => f.name, NaturalComparer.Instance))
            rows.Add(new FolderItemRow("file", f.id, f.name, "📎", f.updatedAt, f.createdAt));
        var selected = (FileList.SelectedItem as FolderItemRow)?.Id;
        _folderItems.Clear();
        foreach (var row in SortedFileRows(rows)) _folderItems.Add(row);
        FileList.SelectedItem = _folderItems.FirstOrDefault(r => r.Id == selected);
        FolderEmpty.Text = s["folderview.empty", "빈 폴더입니다"];
        FolderEmpty.Visibility = _folderItems.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        string Arrow(string column) => _fileSort == column ? (_fileSortDesc ? " ▼" : " ▲") : "";
        ColCreated.Content = s["folderview.created", "만든 날짜"] + Arrow("created");
        ColModified.Content = s["folderview.modified", "수정한 날짜"] + Arrow("modified");
        ColName.Content = s["folderview.name", "이름"] + Arrow("name");
        AddFileBtn.Content = s["folderview.add_file", "파일 추가…"];
        ApplyPreviewLayout();
    }

    /// <summary>The rows in the chosen column's order, folders first; unsorted they keep the folder's order.</summary>
    private List<FolderItemRow> SortedFileRows(List<FolderItemRow> rows)
    {
        if (_fileSort.Length == 0) return rows;
        IEnumerable<FolderItemRow> folders = rows.Where(r => r.Kind == "folder"), rest = rows.Where(r => r.Kind != "folder");
        IOrderedEnumerable<FolderItemRow> Order(IEnumerable<FolderItemRow> list) => _fileSort switch
        {
            "created" => _fileSortDesc ? list.OrderByDescending(r => r.CreatedAt) : list.OrderBy(r => r.CreatedAt),
            "modified" => _fileSortDesc ? list.OrderByDescending(r => r.UpdatedAt) : list.OrderBy(r => r.UpdatedAt),
            _ => _fileSortDesc ? list.OrderByDescending(r => r.Title, NaturalComparer.Instance) : list.OrderBy(r => r.Title, NaturalComparer.Instance),
        };
        return Order(folders).Concat(Order(rest)).ToList();
    }

    /// <summary>A column head sorts by its column; a second click turns the order round, a third goes back to the folder's order.</summary>
    private void FileColumn_Click(object sender, RoutedEventArgs e)
    {
        var column = ReferenceEquals(sender, ColCreated) ? "created" : ReferenceEquals(sender, ColModified) ? "modified" : "name";
        if (_fileSort != column) { _fileSort = column; _fileSortDesc = false; }
        else if (!_fileSortDesc) _fileSortDesc = true;
        else _fileSort = "";
        RefreshFiles(null);
    }

    /// <summary>The list shows the folder's rows with its own row template (made once).</summary>
    private void EnsureFilesView()
    {
        if (FileList.ItemsSource != null) return;
        ColCreated.Width = ColModified.Width = 120;
        PreviewSplitter.Width = 5;
        // The created and modified columns, each as wide as its column head, then the name with its icon.
        var row = RowPart<DockPanel>((FrameworkElement.StyleProperty, DropTargetStyle<DockPanel>()));
        row.AppendChild(RowText(nameof(FolderItemRow.Created), (TextBlock.ForegroundProperty, Brushes.Gray), (FrameworkElement.WidthProperty, 120.0)));
        row.AppendChild(RowText(nameof(FolderItemRow.Modified), (TextBlock.ForegroundProperty, Brushes.Gray), (FrameworkElement.WidthProperty, 120.0)));
        var name = RowPart<StackPanel>((StackPanel.OrientationProperty, Orientation.Horizontal));
        name.AppendChild(RowIcon());
        name.AppendChild(RowGlyph());
        name.AppendChild(RowText(nameof(FolderItemRow.Display), (TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis)));
        row.AppendChild(name);
        FileList.ItemTemplate = RowTemplate(row);
        FileList.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        FileList.ItemsSource = _folderItems;
    }

    /// <summary>Double-click: a folder opens in the view, a note in the editor, a file in its HTML tab or its own program.</summary>
    private void ActivateFolderItem(FolderItemRow item)
    {
        switch (item.Kind)
        {
            case "folder":
                ShowFiles(item.Id);
                break;
            case "note":
                OpenNoteById(item.Id);
                break;
            default:
                OpenAttachmentFile(item.Id);
                break;
        }
    }

    /// <summary>A note or folder of the list as the tree's row, so the tree's commands serve it.</summary>
    private SidebarRow ListRow(FolderItemRow item)
        => new(item.Kind == "folder" ? RowKind.Folder : RowKind.Note, item.Id, item.Title, _filesFolderId, 1, false, false, item.Icon);

    /// <summary>The right button's menu: the chosen item's commands, or the folder's own when nothing is chosen.</summary>
    private void FileList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        e.Handled = true;
        if (!SafeBool(_app.IsUnlocked)) return;
        var s = Strings;
        var menu = new ContextMenu { PlacementTarget = FileList, Placement = PlacementMode.MousePoint };
        void Add(string key, string fallback, Action act) => menu.Items.Add(MakeMenuItem(s[key, fallback], act));
        var folderId = _filesFolderId;
        if (FileList.SelectedItem is not FolderItemRow item)
        {
            Add("sidebar.new_note", "새 노트", () => CreateNote(folderId!));
            if (folderId != null) Add("sidebar.new_folder", "새 폴더", () => CreateFolder(folderId));
            Add("folderview.add_file", "파일 추가…", () => AddFileBtn_Click(AddFileBtn, new RoutedEventArgs()));
        }
        else
        {
            Add("sidebar.open", "열기", () => ActivateFolderItem(item));
            if (item.Kind == "note" && ResolveDocMeta(item.Id) is { } meta)
                Add("sidebar.open_new_tab", "새 탭에서 열기", () => OpenNote(meta, true));
            menu.Items.Add(new Separator());
            if (item.Kind == "file")
            {
                Add("sidebar.rename", "이름 변경", () => RenameFolderFile(item));
                Add("sidebar.move", "이동…", () => MoveFolderFile(item));
                Add("sidebar.delete", "삭제", () => DeleteFolderFile(item));
            }
            else
            {
                var row = ListRow(item);
                Add("sidebar.rename", "이름 변경", () => RenameRow(row));
                Add("sidebar.move", "이동…", () => MoveRow(row));
                Add("sidebar.delete", "삭제", () => { if (item.Kind == "folder") DeleteFolderRow(row); else DeleteRow(row); });
            }
        }
        menu.IsOpen = true;
    }

    private void RenameFolderFile(FolderItemRow item)
    {
        var name = Dialogs.Prompt(this, Strings["sidebar.rename", "이름 변경"], Strings["create.name", "이름"], item.Title);
        if (string.IsNullOrWhiteSpace(name) || name == item.Title) return;
        var fileId = item.Id;
        CoreWrite(app => app.RenameFolderFile(fileId, name.Trim()), Strings["sidebar.rename_failed", "이름 바꾸기 실패"]);
    }

    private void MoveFolderFile(FolderItemRow item)
    {
        var map = new List<Dialogs.FolderChoice> { new(null, "⌂ " + Strings["sidebar.unfiled", "미분류"]) };
        foreach (var (folder, depth) in FlattenFolders())
            map.Add(new Dialogs.FolderChoice(folder.id, new string(' ', depth * 2) + folder.name));
        var (ok, target) = Dialogs.PickFolder(this, Strings["sidebar.move_to_folder", "폴더로 이동"], map);
        if (!ok || target == _filesFolderId) return;
        var fileId = item.Id;
        CoreWrite(app => app.MoveFolderFile(fileId, target!), Strings["sidebar.move_item_failed", "이동 실패"]);
    }

    private void DeleteFolderFile(FolderItemRow item)
    {
        if (!Dialogs.Confirm(this,
                Strings["sidebar.delete_trash_confirm", "‘" + item.Title + "’을(를) 휴지통으로 이동할까요?", ("name", item.Title)],
                Strings["sidebar.delete", "삭제"])) return;
        var fileId = item.Id;
        CoreWrite(app => app.DeleteFolderFile(fileId), Strings["sidebar.delete_failed", "삭제 실패"], RefreshTrashIfShown);
    }

    // ------------------------------------------------------------------ preview

    private void FileList_SelectionChanged(object sender, SelectionChangedEventArgs e) => UpdatePreview();

    /// <summary>The preview pane opens or closes; the setting keeps it.</summary>
    private void PreviewToggle_Click(object sender, RoutedEventArgs e)
    {
        _settings.Set("folder_preview_shown", JsonValue.Create(!_settings.GetBool("folder_preview_shown", true)));
        ApplyPreviewLayout();
        UpdatePreview();
    }

    /// <summary>The preview pane's width as the splitter left it, kept within the view.</summary>
    private void PreviewSplitter_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        var width = FolderPreview.ClampWidth(PreviewCol.ActualWidth, FilesPanel.ActualWidth);
        _settings.Set("folder_preview_width", JsonValue.Create(width));
        PreviewCol.Width = new GridLength(width);
    }

    private void ApplyPreviewLayout()
    {
        var shown = _settings.GetBool("folder_preview_shown", true);
        PreviewPanel.Visibility = PreviewSplitter.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
        PreviewCol.Width = shown
            ? new GridLength(FolderPreview.ClampWidth(_settings.GetNum("folder_preview_width", FolderPreview.DefaultWidth), FilesPanel.ActualWidth))
            : new GridLength(0);
        PreviewToggleBtn.Content = shown ? Strings["folderview.hide_preview", "미리보기 닫기"] : Strings["folderview.show_preview", "미리보기"];
    }

    /// <summary>
    /// Puts <paramref name="content"/> in the preview pane (null empties it). The media view is
    /// kept for the next PDF or video and only hidden; the teardown disposes it.
    /// </summary>
    private void ShowPreviewContent(UIElement? content)
    {
        foreach (var child in PreviewContent.Children.OfType<UIElement>().ToList())
            if (!ReferenceEquals(child, _mediaView)) PreviewContent.Children.Remove(child);
        if (_mediaView != null && !ReferenceEquals(content, _mediaView))
        {
            _mediaView.Visibility = Visibility.Collapsed;
            try { _mediaView.CoreWebView2?.Navigate("about:blank"); } catch { }
        }
        if (content == null) return;
        if (!PreviewContent.Children.Contains(content)) PreviewContent.Children.Add(content);
        content.Visibility = Visibility.Visible;
    }

    /// <summary>What the chosen item is: name, kind, size and dates, and a look at its content.</summary>
    private async void UpdatePreview()
    {
        var gen = ++_previewGen;
        PreviewInfo.Children.Clear();
        ShowPreviewContent(null);
        if (PreviewPanel.Visibility != Visibility.Visible || FileList.SelectedItems.Count != 1
            || FileList.SelectedItem is not FolderItemRow item) return;
        var s = Strings;
        var app = _app;
        void Line(string text, bool strong = false) => PreviewInfo.Children.Add(new TextBlock
        {
            Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8, strong ? 8 : 0, 8, 4),
            FontWeight = strong ? FontWeights.SemiBold : FontWeights.Normal, Foreground = strong ? Brushes.Black : Brushes.Gray,
        });
        Line(item.Glyph + " " + item.Title, true);
        switch (item.Kind)
        {
            case "folder":
            {
                var folders = _folders.Count(f => f.parentId == item.Id);
                var notes = TreeNotes(_notesByFolder.GetValueOrDefault(item.Id) ?? []).Count;
                var files = await Task.Run(() => SafeProbe(() => app.ListFolderFiles(item.Id).Length));
                if (gen != _previewGen) return;
                Line(FolderPreview.CountsLabel(folders, notes, files, s["folderview.folders", "폴더"], s["folderview.notes", "노트"],
                    s["folderview.files", "파일"], s["folderview.empty", "빈 폴더입니다"]));
                break;
            }
            case "note":
            {
                Line(s["folderview.kind_note", "노트"]);
                var content = await Task.Run(() => SafeStr(() => app.LoadDocument(item.Id)));
                if (gen != _previewGen) return;
                var text = "";
                try { if (JsonNode.Parse(content ?? "") is { } root) text = FolderPreview.NotePreview(root, FolderPreview.BlockLabels(s)); }
                catch { }
                ShowPreviewContent(PreviewText(text));
                break;
            }
            default:
            {
                var path = await Task.Run(() => SafeStr(() => app.AttachmentPath(item.Id)));
                if (gen != _previewGen) return;
                Line(FolderPreview.KindLabel(item.Title, s["folderview.kind_shortcut", "바로 가기"], s["folderview.kind_file", "파일"]));
                if (path == null || !File.Exists(path)) break;
                Line(FolderPreview.SizeLabel(SafeProbe(() => new FileInfo(path).Length)));
                await ShowFilePreview(item.Title, path, gen);
                break;
            }
        }
        if (gen != _previewGen) return;
        if (item.Created.Length > 0) Line(s["folderview.created", "만든 날짜"] + " " + item.Created);
        if (item.Modified.Length > 0) Line(s["folderview.modified", "수정한 날짜"] + " " + item.Modified);
    }

    private async Task ShowFilePreview(string name, string path, int gen)
    {
        if (FolderPreview.IsImage(name))
        {
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.DecodePixelWidth = 720;
                bmp.UriSource = new Uri(path);
                bmp.EndInit();
                ShowPreviewContent(new Image { Source = bmp, Stretch = Stretch.Uniform, Margin = new Thickness(8) });
            }
            catch { }
        }
        else if (FolderPreview.IsText(name))
        {
            var text = await Task.Run(() => SafeStr(() =>
            {
                using var reader = new StreamReader(path);
                var buffer = new char[FolderPreview.TextPreviewLimit];
                return new string(buffer, 0, reader.ReadBlock(buffer, 0, buffer.Length));
            }));
            if (gen == _previewGen) ShowPreviewContent(PreviewText(text ?? ""));
        }
        else if (FolderPreview.IsPdf(name) || FolderPreview.IsPlayableVideo(name))
        {
            if (_mediaView == null)
            {
                _mediaView = new WebView2();
                PreviewContent.Children.Add(_mediaView);
                try { await _mediaView.EnsureCoreWebView2Async(await PanelHost.SharedEnvironmentAsync()); }
                catch { return; }
            }
            if (gen != _previewGen || _mediaView == null) return;
            ShowPreviewContent(_mediaView);
            try { _mediaView.Source = new Uri(path); } catch { }
        }
    }

    private static UIElement PreviewText(string text) => new ScrollViewer
    {
        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        Content = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8), FontSize = 12 },
    };

    // ------------------------------------------------------------------ files from disk

    private void FilesPanel_DragOver(object sender, DragEventArgs e)
    {
        e.Handled = true;
        e.Effects = e.Data.GetDataPresent(DataFormats.FileDrop) && SafeBool(_app.IsUnlocked) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    private void FilesPanel_Drop(object sender, DragEventArgs e)
    {
        e.Handled = true;
        ClearFolderDropMark();
        if (e.Data.GetData(DataFormats.FileDrop) is string[] { Length: > 0 } paths)
            _ = DropFilesAsync(paths, FileDropTarget.Folder(_filesFolderId!));
    }

    /// <summary>Over a folder of the list the files go into it, over a note to its end; elsewhere into the folder on screen.</summary>
    private void FileList_DragOver(object sender, DragEventArgs e)
    {
        e.Handled = true;
        ClearFolderDropMark();
        if (!e.Data.GetDataPresent(DataFormats.FileDrop) || !SafeBool(_app.IsUnlocked)) { e.Effects = DragDropEffects.None; return; }
        e.Effects = DragDropEffects.Copy;
        if (ItemFromElement(e.OriginalSource as DependencyObject)?.DataContext is FolderItemRow { Kind: "folder" or "note" } row)
        {
            row.IsDropTarget = true;
            _folderDropRow = row;
        }
    }

    private void FileList_DragLeave(object sender, DragEventArgs e) => ClearFolderDropMark();

    private void FileList_Drop(object sender, DragEventArgs e)
    {
        e.Handled = true;
        ClearFolderDropMark();
        if (e.Data.GetData(DataFormats.FileDrop) is not string[] { Length: > 0 } paths) return;
        var row = ItemFromElement(e.OriginalSource as DependencyObject)?.DataContext as FolderItemRow;
        var target = row?.Kind switch
        {
            "folder" => FileDropTarget.Folder(row.Id),
            "note" => FileDropTarget.NoteEnd(row.Id),
            _ => FileDropTarget.Folder(_filesFolderId!),
        };
        _ = DropFilesAsync(paths, target);
    }

    private void ClearFolderDropMark()
    {
        if (_folderDropRow != null) _folderDropRow.IsDropTarget = false;
        _folderDropRow = null;
    }

    /// <summary>
    /// Imports dropped files: into a folder (documents the core can read become notes, anything
    /// else is kept as a file of the folder), or as attachments at the end of a note, which is
    /// opened for it. The drop banner counts them and lists what failed.
    /// </summary>
    private async Task DropFilesAsync(string[] paths, FileDropTarget target)
    {
        if (paths.Length == 0 || !SafeBool(_app.IsUnlocked)) return;
        var s = Strings;
        if (target.IsFolder && !CanAddIn(target.FolderId!))
        {
            ShowNoPermission(s["sidebar.import_failed", "가져오기 실패"]);
            return;
        }
        var app = _app;
        var run = new object();
        _dropImporter = run;
        _dropDismiss?.Stop();
        _dropFailures = [];
        DropBanner.ToolTip = null;
        DropBannerBar.IsIndeterminate = false;
        DropBannerBar.Maximum = paths.Length;
        DropBannerBar.Value = 0;
        DropBannerBar.Visibility = Visibility.Visible;
        DropBanner.Visibility = Visibility.Visible;
        if (!target.IsFolder) ShowNoteForDrop(target.NoteId!);
        var done = 0;
        foreach (var path in paths)
        {
            DropBannerText.Text = s["drop.progress", $"가져오는 중… {done} / {paths.Length}",
                ("done", done.ToString()), ("total", paths.Length.ToString())];
            var name = Path.GetFileName(path.TrimEnd('\\', '/'));
            try
            {
                if (target.IsFolder)
                {
                    var folderId = target.FolderId;
                    await CoreWrites.RunAsync(() => ImportDroppedPath(app, path, folderId!));
                }
                else
                {
                    var attachmentId = await CoreWrites.RunAsync(() => app.ImportAttachmentFromPath(name, path));
                    if (!ReferenceEquals(run, _dropImporter)) return;
                    if (!await InsertWhenShown(target.NoteId!, attachmentId, FolderPreview.IsImage(name) ? "image" : "file", name))
                        _dropFailures.Add(name + ": " + s["drop.note_not_open", "노트를 열지 못해 첨부를 넣지 못했습니다."]);
                }
            }
            catch (Exception ex) { _dropFailures.Add(name + ": " + ErrorText(ex)); }
            // A lock or a switch of space took the window away from this drop.
            if (!ReferenceEquals(run, _dropImporter)) return;
            DropBannerBar.Value = ++done;
        }
        _dropImporter = null;
        if (target.IsFolder) RefreshTree();
        DropBannerBar.Visibility = Visibility.Collapsed;
        if (_dropFailures.Count > 0)
        {
            DropBannerText.Text = s["drop.failed", $"{_dropFailures.Count}개를 가져오지 못했습니다. 눌러서 보기",
                ("count", _dropFailures.Count.ToString())];
            DropBanner.ToolTip = string.Join("\n", _dropFailures);
            return;
        }
        DropBannerText.Text = s["drop.done", $"{paths.Length}개를 가져왔습니다.", ("count", paths.Length.ToString())];
        _dropDismiss = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        _dropDismiss.Tick += (_, _) =>
        {
            _dropDismiss?.Stop();
            _dropDismiss = null;
            DropBanner.Visibility = Visibility.Collapsed;
        };
        _dropDismiss.Start();
    }

    /// <summary>One dropped path into a folder: a folder or a document the core reads is imported, any other file kept as is.</summary>
    private static void ImportDroppedPath(QuanotroApp app, string path, string folderId)
    {
        if (!Directory.Exists(path) && app.ImportPlan(path).kind == ImportKind.Unsupported)
        {
            var name = Path.GetFileName(path);
            app.AddFolderFile(folderId, app.ImportAttachmentFromPath(name, path), name);
            return;
        }
        app.ImportPath(path, folderId, HtmlChoice.File);
    }

    /// <summary>The note files are dropped on comes on screen: its tab if it has one (OpenNote brings it forward), else it opens.</summary>
    private void ShowNoteForDrop(string docId)
    {
        if (_slots.Any(x => x.Host.CurrentDocId == docId)) return;
        if (ResolveDocMeta(docId) is { } meta) OpenNote(meta, false);
    }

    /// <summary>Puts an attachment into the note once its page is ready; false if it never came up (5 s).</summary>
    private async Task<bool> InsertWhenShown(string docId, string attachmentId, string kind, string name)
    {
        for (int tries = 0; tries < 50; tries++)
        {
            if (_slots.FirstOrDefault(x => x.Host.CurrentDocId == docId) is { } slot
                && slot.Host.InsertAttachment(attachmentId, kind, name)) return true;
            await Task.Delay(100);
        }
        return false;
    }

    /// <summary>The drop banner: what failed, if anything, then it goes away.</summary>
    private void DropBanner_Click(object sender, MouseButtonEventArgs e)
    {
        if (_dropFailures.Count > 0)
            MessageBox.Show(this, string.Join("\n", _dropFailures), Strings["sidebar.import_failed", "가져오기 실패"],
                MessageBoxButton.OK, MessageBoxImage.Warning);
        if (_dropImporter != null || _notionImportRunning || _vaultCopiesRunning > 0) return;
        _dropFailures = [];
        _dropDismiss?.Stop();
        _dropDismiss = null;
        DropBanner.ToolTip = null;
        DropBanner.Visibility = Visibility.Collapsed;
    }
}
