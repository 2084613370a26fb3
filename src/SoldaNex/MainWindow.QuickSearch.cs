/*
 * Builds and runs the quick-search popup as one method whose local functions share state: the
 * filter object, the folder snapshot, the parallel rows list and the generation and preview
 * counters. Typing restarts a 300 ms timer whose tick runs Search, which queries the core on a
 * worker thread and rebuilds rows and list items together in the order folders, notes, attachment
 * header, attachments. Selection changes call Preview, and Enter, click or double-click call Open,
 * which closes the popup and routes by row type. Keyboard focus stays in the text box throughout,
 * and arrow keys move the list selection past the non-selectable header.
 */
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Forms = System.Windows.Forms;
using Input = System.Windows.Input;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // MARK: - Spotlight search

    private void OpenQuickSearch()
    {
        // Only one popup exists at a time: if the window stored in _quickFind is still shown, it
        // is brought to the front instead of building a second one.
        if (_quickFind != null && _quickFind.IsVisible)
        {
            _quickFind.Activate();
            return;
        }
        var s = Strings;
        // With no saved value, the preview pane starts visible and the filter row starts hidden.
        bool preview0 = _settings.GetBool("search_show_preview", true);
        bool filtersOn = _settings.GetBool("search_show_filters", false);
        // This filter object is mutated in place by every filter control below and read by Search,
        // so it always reflects the current control state.
        var filters = SearchFilters.FromSettings(_settings);
        // The folder list is taken once, sorted by position, and used for the folder picker,
        // folder matches and folder-name lookups until the popup closes.
        var folders = _folderMeta.OrderBy(f => f.sortOrder).ToList();
        Color grey0 = g_is_dark() ? Color.FromRgb(0x2a, 0x2a, 0x2e) : Color.FromRgb(0xeb, 0xeb, 0xef);
        Color fg = g_is_dark() ? Color.FromRgb(0xe8, 0xe8, 0xea) : Color.FromRgb(0x20, 0x20, 0x24);
        Color sub = g_is_dark() ? Color.FromRgb(0xa0, 0xa0, 0xa6) : Color.FromRgb(0x6e, 0x6e, 0x73);
        // rows holds, for each list item at the same index, the object behind it: FolderMeta,
        // DocMeta, AttachmentHit or the header sentinel. Open and Preview index rows with list
        // indices, so both collections are always cleared and appended together.
        var rows = new List<object>();
        // A plain object used only by reference identity, so no real result can ever equal it.
        object attachmentsHeader = new object();
        // Each Search call takes the next number. A search that finishes after a newer one started
        // sees a different value and drops its results.
        int searchGeneration = 0;
        // Action for the preview pane's open button; it is set only while an attachment is
        // previewed and reset on every Preview call.
        Action? previewOpenFile = null;
        // Incremented by every Preview call and on close; a note body that loads later is shown
        // only if the token it captured still matches.
        int previewToken = 0;

        var win = new Window
        {
            Title = "Quanotro", Owner = this, Width = 560, SizeToContent = SizeToContent.Height, MaxHeight = 480,
            WindowStyle = WindowStyle.None, AllowsTransparency = true, Background = Brushes.Transparent,
            ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false, Topmost = true, WindowStartupLocation = WindowStartupLocation.CenterOwner,
        };
        // Debounce interval: Search runs only after 300 ms with no further typing.
        var refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
        var filtersToggle = new ToggleButton {
            ToolTip = s["search.show_filters", "필터", ("shortcut", "⇧⌘F")], IsChecked = filtersOn,
            Width = 30, Height = 26, Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            FocusVisualStyle = null, Cursor = Input.Cursors.Hand, HorizontalAlignment = HorizontalAlignment.Left,
            Content = new IconControl { Data = Icons.Filter, Width = 14, Height = 14, Foreground = new SolidColorBrush(sub) } };
        var titleOnly = new CheckBox
        {
            Content = new TextBlock { Text = s["search.title_only", "Title Only", ("shortcut", "⇧⌘T")],
                VerticalAlignment = VerticalAlignment.Center },
            IsChecked = filters.Field == SearchField.Title,
        };
        // The first entry has a null id and means all folders. The initial selection follows the
        // saved folder id, falling back to the all-folders entry when no id is saved or that
        // folder no longer exists.
        var folderBox = new ComboBox
        {
            Width = 160, Height = 26, VerticalContentAlignment = VerticalAlignment.Center,
            ItemsSource = new[] { new FolderChoice(null, s["search.folder_all", "모든 폴더"], 0) }
                .Concat(folders.Select(f => new FolderChoice(f.id, f.name, 1))).ToList(),
            DisplayMemberPath = nameof(FolderChoice.Name),
            SelectedItem = filters.FolderId is { } fid
                ? folders.FirstOrDefault(f => f.id == fid) is { } sf ? new FolderChoice(sf.id, sf.name, 1)
                    : new FolderChoice(null, s["search.folder_all", "모든 폴더"], 0)
                : new FolderChoice(null, s["search.folder_all", "모든 폴더"], 0),
        };
        var dateBox = new ComboBox
        {
            Width = 100, Height = 26, VerticalContentAlignment = VerticalAlignment.Center,
            Items = { s["search.date.any", "전체"], s["search.date.on", "날짜 지정"], s["search.date.between", "기간 지정"] },
        };
        // The cast relies on the item order Any, On, Between matching the enum values 0, 1 and 2,
        // the same mapping the switch in the SelectionChanged handler uses.
        dateBox.SelectedIndex = (int)filters.DateMode;
        // The From picker is used for both On and Between; the To picker only appears for Between.
        var fromPicker = new DatePicker { Width = 130, Height = 26, SelectedDate = filters.From,
            Visibility = filters.DateMode == SearchDateMode.Any ? Visibility.Collapsed : Visibility.Visible };
        var toPicker = new DatePicker { Width = 130, Height = 26, SelectedDate = filters.To,
            Visibility = filters.DateMode == SearchDateMode.Between ? Visibility.Visible : Visibility.Collapsed };
        var conditions = new StackPanel
        {
            Orientation = Orientation.Horizontal, Visibility = filtersOn ? Visibility.Visible : Visibility.Collapsed, Margin = new Thickness(12, 0, 12, 8),
            Children = { titleOnly, new TextBlock { Text = "  " + s["search.location", "위치"] + ":" }, folderBox, new TextBlock { Text = "  " + s["search.date", "날짜"] + ":" }, dateBox, new TextBlock { Text = " " }, fromPicker, toPicker },
        };
        var box = new TextBox
        {
            Width = 520, Height = 28, Margin = new Thickness(12, 12, 12, 6), Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(fg), CaretBrush = new SolidColorBrush(fg), FontSize = 15, FocusVisualStyle = null, VerticalContentAlignment = VerticalAlignment.Center,
        };
        _ = new WatermarkAdorner(box, s["search.placeholder", "노트 검색…"], new SolidColorBrush(Fg(94, 0.50)));
        // This text block serves both as the empty-query prompt and as the no-results message.
        var hint = new TextBlock { Text = s["search.placeholder", "노트 검색…"], FontSize = 14, Margin = new Thickness(16, 0, 16, 20), Foreground = new SolidColorBrush(sub) };
        // Shows indexing progress beneath the filters whenever Search reports an unfinished index.
        var indexing = new TextBlock
        {
            FontSize = 11, Margin = new Thickness(14, 4, 14, 12), Foreground = new SolidColorBrush(sub),
            Visibility = Visibility.Collapsed,
        };
        var list = new ListBox
        {
            Background = Brushes.Transparent, Foreground = new SolidColorBrush(fg), BorderThickness = new Thickness(0),
            Padding = new Thickness(4), Focusable = false,            // focus stays on the search box: no focus jump on Enter/↑↓
        };
        // Styles inline (not the theme Pal colour objects): those are cross-class statics and hit a C#
        // initialiser cycle through Palette -> Theme -> Pal that leaves them null at init time.
        Color row = g_is_dark() ? Color.FromRgb(0x38, 0x38, 0x3c) : Color.FromRgb(0xdc, 0xdc, 0xe2);

        // Rows get a custom template: a rounded border named hoverBd around the content,
        // highlighted by a mouse-over trigger. The trigger finds the border by that name, so the
        // two names must match.
        Style rowStyle = new(typeof(ListBoxItem));
        rowStyle.Setters.Add(new Setter(UIElement.FocusableProperty, false)); // up/down/Enter are handled on the box, so no focus jump
        rowStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Transparent));
        rowStyle.Setters.Add(new Setter(Control.ForegroundProperty, new SolidColorBrush(fg)));
        rowStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(8)));
        rowStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0, 1, 0, 1)));
        FrameworkElementFactory bd = new FrameworkElementFactory(typeof(Border));
        bd.Name = "hoverBd"; bd.SetValue(Border.CornerRadiusProperty, new CornerRadius(8));
        bd.SetValue(Border.BackgroundProperty, Brushes.Transparent);
        FrameworkElementFactory fc = new FrameworkElementFactory(typeof(ContentPresenter));
        fc.SetValue(ContentPresenter.MarginProperty, new Thickness(4, 1, 4, 1));
        bd.AppendChild(fc); var rowTemplate = new ControlTemplate(typeof(ListBoxItem)) { VisualTree = bd };
        rowStyle.Setters.Add(new Setter(Control.TemplateProperty, rowTemplate));
        Trigger hover = new Trigger(); hover.Property = ListBoxItem.IsMouseOverProperty; hover.Value = true;
        hover.Setters.Add(new Setter(Border.BackgroundProperty, new SolidColorBrush(row), "hoverBd"));
        rowTemplate.Triggers.Add(hover);
        list.ItemContainerStyle = rowStyle;

        var previewToggle = new ToggleButton {
            ToolTip = s["search.show_preview", "미리보기", ("shortcut", "⇧⌘M")],
            IsChecked = preview0, Width = 30, Height = 26, Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            FocusVisualStyle = null, Cursor = Input.Cursors.Hand, HorizontalAlignment = HorizontalAlignment.Right,
            Content = new IconControl { Data = Icons.SidebarRight, Width = 16, Height = 16, Foreground = new SolidColorBrush(sub) } };
        var previewTitle = new TextBlock { FontSize = 15, FontWeight = FontWeights.Bold, Foreground = new SolidColorBrush(fg), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(14, 14, 14, 4) };
        var previewWhere = new TextBlock { FontSize = 11, Foreground = new SolidColorBrush(sub), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(14, 0, 14, 10) };
        var previewBody = TextPreview.Body(fg);
        var previewOpen = new Button {
            Content = s["search.open_preview", "불러오기"],
            Height = 28, Margin = new Thickness(14, 0, 14, 12), Padding = new Thickness(12, 0, 12, 0),
            Background = new SolidColorBrush(g_is_dark() ? Color.FromRgb(45, 45, 50) : Color.FromRgb(230, 230, 235)),
            Foreground = new SolidColorBrush(fg), BorderThickness = new Thickness(0), FocusVisualStyle = null,
            Cursor = Input.Cursors.Hand, HorizontalAlignment = HorizontalAlignment.Left, Visibility = Visibility.Collapsed,
        };
        // Title, location and body dock to the top, and the open button docks to the bottom so it
        // stays at the foot of the pane.
        var preview = new Border
        {
            Background = new SolidColorBrush(grey0), BorderThickness = new Thickness(1, 0, 0, 0),
            BorderBrush = new SolidColorBrush(Fg(0.1)),
            Visibility = preview0 ? Visibility.Visible : Visibility.Collapsed,
            Child = new DockPanel { Children = { previewTitle.Also(t => DockPanel.SetDock(t, Dock.Top)), previewWhere.Also(t => DockPanel.SetDock(t, Dock.Top)), previewBody.Also(t => DockPanel.SetDock(t, Dock.Top)), previewOpen.Also(t => DockPanel.SetDock(t, Dock.Bottom)) } },
        };
        // The button invokes whatever action the current preview set; when it is null, the click
        // does nothing.
        previewOpen.Click += (_, _) => previewOpenFile?.Invoke();
        // Column 1 holds the preview pane at 320 wide, or at zero width when it is hidden;
        // ApplyToggles switches between the two.
        var split = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition { Width = preview0 ? new GridLength(320) : new GridLength(0) } },
        };
        split.Children.Add(list); Grid.SetColumn(list, 0);
        split.Children.Add(preview); Grid.SetColumn(preview, 1);

        // Shows or hides the filter row and tints the filter icon with the accent colour while it
        // is on. The date picker is also tinted whenever a date mode other than Any is active,
        // even with the filter row hidden.
        void UpdateFilterIndicators()
        {
            bool on = filtersToggle.IsChecked == true;
            conditions.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            var color = on ? new SolidColorBrush(Theme.AccentColor) : new SolidColorBrush(sub);
            filtersToggle.Foreground = color; if (filtersToggle.Content is IconControl fi) fi.Foreground = color;
            var dateColor = filters.DateMode == SearchDateMode.Any ? new SolidColorBrush(sub) : new SolidColorBrush(Theme.AccentColor);
            dateBox.Background = dateColor; dateBox.Foreground = dateColor;
        }

        // A row is selectable when its index is in range and it is not the header. For example,
        // with rows [note, note, header, attachment], index 2 and index -1 are both rejected.
        bool IsSelectable(int i) => i >= 0 && i < rows.Count && rows[i] != attachmentsHeader;

        // async void, so nothing awaits it. Failures from the background query are absorbed by the
        // catch below rather than propagated.
        async void Search()
        {
            string q = box.Text.Trim();
            // The generation is bumped before the empty check, so clearing the box also
            // invalidates any search still running.
            int gen = ++searchGeneration;
            if (q.Length == 0)
            {
                rows.Clear(); list.Items.Clear();
                hint.Text = s["search.placeholder", "노트 검색…"]; hint.Visibility = Visibility.Visible;
                indexing.Visibility = Visibility.Collapsed;
                Preview(null);
                return;
            }
            // A saved folder that no longer exists is reset to all folders. If this changes the
            // picker selection, its handler starts a nested Search, which takes a newer
            // generation, so this run's results are later dropped.
            var scoped = filters.FolderId;                        // per-scope state, independent of sidebar
            if (scoped != null && folders.All(f => f.id != scoped))
            { filters.FolderId = null; folderBox.SelectedIndex = 0; }
            // ffi must not be touched after VaultClose() dispoes the core; the generation check only
            // discards stale results (the value may still be read after the instance is disposed).
            var app = _app;
            var query = SearchFiltering.FtsQuery(q, filters.Field);
            var filterNow = new SearchFilters
                { Field = filters.Field, FolderId = filters.FolderId, DateMode = filters.DateMode,
                    From = filters.From, To = filters.To };
            List<DocMeta> docs;
            List<AttachmentHit> atts;
            string indexingMsg;
            try
            {
                (docs, atts, indexingMsg) = await Task.Run(() => {
                    // Notes and attachments are kept to the filters' folder scope (with its
                    // subfolders) and dates; notes are capped at 100 hits, attachments at 60.
                    var d = SearchFiltering.Filter(app.Search(query), filterNow, folders).Take(100).ToList();
                    var (from, to) = SearchFiltering.Window(filterNow);
                    var dated = filterNow.DateMode != SearchDateMode.Any;
                    // Holder names are replaced by current folder names looked up by id, and any
                    // holder whose id is not a folder id keeps its reported name. Duplicate folder
                    // ids make ToDictionary throw, which the catch turns into an empty result.
                    var holdersByFolder = _folderMeta.ToDictionary(f => f.id, f => f.name);
                    var a = app.SearchAttachments(query, 60, new AttachmentSearchScope(
                            filterNow.FolderId is { } scope ? SearchFiltering.FolderAndDescendants(folders, scope).ToArray() : null,
                            dated ? from : null, dated ? to : null))
                        .Select(h => h with { holders = h.holders.Select(holder =>
                                holder with { name = holdersByFolder.GetValueOrDefault(holder.id, holder.name) }).ToArray() })
                        .ToList();
                    // The message is non-empty only while total exceeds done; for example, 40 of
                    // 120 fills in both counts, and 120 of 120 yields an empty string that hides
                    // the label.
                    var p = app.AttachmentTextProgress();
                    string ind = p.total > p.done
                        ? s["search.indexing", "⏳ 색인 {done}/{total}건 — 잠시 후 다시 검색하세요",
                            ("done", p.done.ToString()), ("total", p.total.ToString())]
                        : "";
                    return (d, a, ind);
                });
            }
            catch { (docs, atts, indexingMsg) = ([], [], ""); }
            // A result is discarded when a newer search has started or the core instance has
            // changed since the search began.
            if (gen != searchGeneration || app != _app) return;   // stale (or vault closed)
            rows.Clear(); list.Items.Clear();
            // files last: title / body matches should surface first. Folders first of all — they
            // are the shortest path (user request: "폴더 나오면 갈 수 있는 길을 제일 먼저 보여줬으면").
            // No leading header: the first section needs none, and would waste a visibly taller row.
            var matchingFolders = filters.DateMode == SearchDateMode.Any
                ? SearchFiltering.MatchingFolders(folders, q, filters, 5) : [];
            foreach (var f in matchingFolders)
            {
                rows.Add(f);
                list.Items.Add(ResultRow($"📁 {f.name}", s["search.folders_section", "폴더"], sub, fg));
            }
            // The subtitle shows the note's folder name, the all-notes label for notes without a
            // folder, or an empty string when the folder is not in the snapshot.
            foreach (var d in docs) { rows.Add(d); list.Items.Add(ResultRow($"{NoteGlyph(d.icon)} {TitleOr(d.title)}", d.folderId is not null ? (folders.FirstOrDefault(f => f.id == d.folderId)?.name ?? "") : s["sidebar.all_notes", "모든 노트"], sub, fg)); }
            if (atts.Count > 0)
            {
                // The header also goes into rows so that list indices and row indices stay
                // aligned.
                rows.Add(attachmentsHeader);
                // The header item is disabled and not focusable, and IsSelectable rejects it, so
                // it can never be opened.
                list.Items.Add(new ListBoxItem
                {
                    Content = new TextBlock { Text = s["search.attachments_section", "첨부 파일"], FontSize = 11,
                        FontWeight = FontWeights.SemiBold, Foreground = new SolidColorBrush(sub) },
                    Padding = new Thickness(8, 8, 8, 2), IsEnabled = false, Focusable = false,
                });
            }
            foreach (var a in atts)
            {
                rows.Add(a);
                var row = AttachmentRow(a, HolderSummary(a), sub, fg);
                // The context menu opens the file directly, skipping the note-reveal path that
                // Open takes for attachments.
                var open = new MenuItem { Header = s["att.open_file", "파일 열기"] }; open.Click += (_, _) => OpenAttachmentFile(a.id);
                row.ContextMenu = new ContextMenu { Items = { open } };
                list.Items.Add(row);
            }
            indexing.Text = indexingMsg;
            indexing.Visibility = indexingMsg.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            if (list.Items.Count == 0)
            {
                // Empty state MUST be a text node, never a list item: the selection logic treats
                // the items collection as addressable rows, and a fake row became selectable —
                // Enter opened it and stole focus into the list (the annoying focus jump).
                hint.Text = s["search.no_results", "결과가 없습니다"]; hint.Visibility = Visibility.Visible;
                Preview(null);
                return;
            }
            hint.Visibility = Visibility.Collapsed;
            // Selects the first selectable index, which fires SelectionChanged and so fills the
            // preview.
            list.SelectedIndex = SearchNavigation.First(list.Items.Count, IsSelectable);
        }

        void Preview(object? row)
        {
            // Taking a new token makes any note body still loading for an earlier selection ignore
            // its result.
            int token = ++previewToken;
            previewOpenFile = null;
            previewOpen.Visibility = Visibility.Collapsed;
            switch (row)
            {
                case null:
                    previewTitle.Text = previewWhere.Text = previewBody.Text = "";
                    break;
                case AttachmentHit att:
                    previewTitle.Text = att.name;
                    previewWhere.Text = string.Join("\n", att.holders.Select(HolderName));
                    // These two control characters are stripped from the snippet before it is
                    // shown as plain text.
                    previewBody.Text = att.snippet.Replace("\u0002", "").Replace("\u0003", "");
                    previewOpenFile = () => OpenAttachmentFile(att.id);
                    previewOpen.Visibility = Visibility.Visible;
                    break;
                case FolderMeta f:
                    previewTitle.Text = f.name;
                    // The note count comes from the visible note metadata, so hidden notes are not
                    // counted.
                    var folderNoteCount = _docMeta.Values.Count(d => d.folderId == f.id);
                    previewWhere.Text = s["search.preview.folder_notes", "노트 {n}개", ("n", folderNoteCount.ToString())];
                    previewBody.Text = ""; // folders carry no body text to excerpt (user request)
                    break;
                case DocMeta d:
                    previewTitle.Text = TitleOr(d.title);
                    previewWhere.Text = d.folderId is null ? s["sidebar.all_notes", "모든 노트"]
                        : folders.FirstOrDefault(f => f.id == d.folderId)?.name ?? "";
                    // A placeholder shows while the note is read on a worker thread. The
                    // continuation returns to the dispatcher and writes the body only if the token
                    // is unchanged, and a failed read leaves the body empty.
                    previewBody.Text = "…";
                    var app = _app; var id = d.id;
                    _ = Task.Run(() => NotePreviewText(app, id)).ContinueWith(t => Dispatcher.InvokeAsync(() =>
                    {
                        if (token != previewToken) return;
                        previewBody.Text = t.Exception == null ? t.Result : "";
                    }));
                    break;
            }
        }

        void Open(int index)
        {
            // Covers no selection (-1), out-of-range indices and the header row.
            if (!IsSelectable(index)) return;
            var row = rows[index];
            // The popup closes before navigation, and the tree selection is cleared because the
            // target is shown directly rather than through the sidebar.
            win.Close();
            Tree.SelectedItem = null;                              // a note is shown, not a sidebar selection
            switch (row)
            {
                case FolderMeta f: _targetFolderId = f.id; ShowFiles(f.id); break;
                case DocMeta d: OpenNote(d); break;
                case AttachmentHit a: OpenAttachmentHit(a); break;
            }
        }

        // The first note holding the attachment is opened and the attachment revealed. The lookup
        // tries visible notes, then cached hidden notes, then a load from the core; with no note
        // holder, or when the load finds nothing, the file itself is opened.
        async void OpenAttachmentHit(AttachmentHit att)
        {
            var holder = att.holders.FirstOrDefault(h => h.kind == "note");
            if (holder is null) { OpenAttachmentFile(att.id); return; }
            if (_docMeta.TryGetValue(holder.id, out var visible))
            {
                OpenNote(visible);
                RevealAttachmentAfterOpen(holder.id, att.id);
                return;
            }
            if (_hiddenDocMeta.TryGetValue(holder.id, out var hidden) && hidden != null)
            {
                OpenNote(hidden);
                RevealAttachmentAfterOpen(holder.id, att.id);
                return;
            }
            var app = _app;
            var id = holder.id;
            DocMeta? meta;
            meta = await Task.Run(() => { try { return (DocMeta?)app.DocumentMeta(id); } catch { return null; } });
            // If the core instance changed during the load, nothing is opened.
            if (app != _app) return;
            if (meta != null)
            {
                // Cached as hidden only when the note is not already among the visible notes.
                if (!_docMeta.ContainsKey(id)) _hiddenDocMeta[id] = meta;
                OpenNote(meta); RevealAttachmentAfterOpen(id, att.id);
            }
            else OpenAttachmentFile(att.id);
        }

        // A folder holder with an empty id is shown with the all-notes label.
        string HolderName(AttachmentHolder h) =>
            h.kind == "folder" && h.id.Length == 0 ? s["sidebar.all_notes", "모든 노트"] : h.name;

        // Returns the first holder's name, plus the remaining count when there are several; three
        // holders give the first name followed by a count of 2.
        string HolderSummary(AttachmentHit a)
        {
            if (!a.holders.Any()) return "";
            string first = HolderName(a.holders[0]);
            return a.holders.Count() <= 1 ? first
                : first + " " + s["search.attachment_more_holders", "외 {count}",
                    ("count", (a.holders.Count() - 1).ToString())];
        }

        // Applies the initial accent colours before the first search.
        UpdateFilterIndicators();
        // The tick stops the timer so each pause in typing runs Search exactly once.
        refreshTimer.Tick += (_, _) => { refreshTimer.Stop(); Search(); };
        // Every keystroke restarts the countdown, so continuous typing postpones the search.
        box.TextChanged += (_, _) => { refreshTimer.Stop(); refreshTimer.Start(); };
        titleOnly.Click += (_, _) => {
            // Each filter change reruns the search at once and returns focus to the search box.
            filters.Field = titleOnly.IsChecked == true ? SearchField.Title : SearchField.Fts;
            UpdateFilterIndicators(); Search(); box.Focus();
        };
        folderBox.SelectionChanged += (_, _) => {
            filters.FolderId = (folderBox.SelectedItem as FolderChoice)?.Id;
            UpdateFilterIndicators(); Search(); box.Focus();
        };
        dateBox.SelectionChanged += (_, _) => {
            filters.DateMode = dateBox.SelectedIndex switch { 1 => SearchDateMode.On, 2 => SearchDateMode.Between, _ => SearchDateMode.Any };
            fromPicker.Visibility = filters.DateMode == SearchDateMode.Any ? Visibility.Collapsed : Visibility.Visible;
            toPicker.Visibility = filters.DateMode == SearchDateMode.Between ? Visibility.Visible : Visibility.Collapsed;
            UpdateFilterIndicators(); Search();
        };
        EventHandler<SelectionChangedEventArgs> datesChanged = (_, __) =>
        {
            // A cleared date picker falls back to today.
            filters.From = fromPicker.SelectedDate ?? DateTime.Today;
            filters.To = toPicker.SelectedDate ?? DateTime.Today;
            Search();
        };
        fromPicker.SelectedDateChanged += datesChanged;
        toPicker.SelectedDateChanged += datesChanged;
        list.SelectionChanged += (_, _) =>
        {
            // When the preview is toggled off, the pane is cleared instead of loading the
            // selection.
            Preview(previewToggle.IsChecked == true && list.SelectedIndex >= 0 && list.SelectedIndex < rows.Count ? rows[list.SelectedIndex] : null);
        };
        list.MouseDoubleClick += (_, _) =>
        {
            Open(list.SelectedIndex);
        };
        // A single click on a row opens it. When the click lands outside any item,
        // IndexFromContainer is never reached; an unknown container gives -1, which Open ignores.
        list.MouseDown += (_, e) =>
        {
            if (ItemsControl.ContainerFromElement(list, (DependencyObject)e.OriginalSource) is ListBoxItem row)
                Open(list.ItemContainerGenerator.IndexFromContainer(row));
        };
        // Keys are handled in the preview phase on the text box, so arrows move the list selection
        // instead of the caret, and focus never leaves the box.
        box.PreviewKeyDown += (_, ev) =>
        {
            if (ev.Key == Key.Down && list.Items.Count > 0)
            {
                // Skip the non-selectable "Attachments" header, so Down goes
                // row -> row without stopping on a label.
                list.SelectedIndex = SearchNavigation.Step(list.SelectedIndex, 1, list.Items.Count, IsSelectable);
                list.ScrollIntoView(list.SelectedItem); ev.Handled = true;
            }
            else if (ev.Key == Key.Up && list.Items.Count > 0)
            {
                // Step moves in the given direction and skips indices that IsSelectable rejects,
                // such as the attachments header.
                list.SelectedIndex = SearchNavigation.Step(list.SelectedIndex, -1, list.Items.Count, IsSelectable);
                list.ScrollIntoView(list.SelectedItem); ev.Handled = true;
            }
            else if (ev.Key == Key.Enter)
            {
                // With no selection the index is -1 and Open does nothing.
                Open(list.SelectedIndex);
                ev.Handled = true;   // focus stays on the search box; no focus jump
            }
            else if (ev.Key == Key.Escape)
            {
                win.Close();
                ev.Handled = true;
            }
        };

        // Re-applies both toggles: the preview column width and visibility, and the filter row
        // with its colours.
        void ApplyToggles()
        {
            bool on = previewToggle.IsChecked == true;
            preview.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            split.ColumnDefinitions[1].Width = new GridLength(on ? 320 : 0);
            conditions.Visibility = filtersToggle.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            UpdateFilterIndicators();
        }
        previewToggle.Click += (_, _) => {
            // The toggle state is saved, so the next popup opens with the same layout.
            _settings.Set("search_show_preview", JsonValue.Create(previewToggle.IsChecked == true));
            ApplyToggles();
            if (previewToggle.IsChecked == true)
                Preview(list.SelectedIndex >= 0 && list.SelectedIndex < rows.Count ? rows[list.SelectedIndex] : null);
            box.Focus();
        };
        filtersToggle.Click += (_, _) => {
            _settings.Set("search_show_filters", JsonValue.Create(filtersToggle.IsChecked == true));
            ApplyToggles(); box.Focus();
        };
        // The box is still empty here, so this only shows the placeholder hint.
        Search();
        // The popup is placed on the screen under the mouse cursor.
        Forms.Screen sc = Forms.Screen.FromPoint(Forms.Cursor.Position);
        System.Drawing.Rectangle wa = sc.WorkingArea;      // WorkingArea is in device pixels, not DIPs
        // The work area is divided by _zoom to get layout units; for example, 1920 pixels at a
        // _zoom of 1.5 gives 1280.
        double ax = wa.Left / _zoom, ayTop = wa.Top / _zoom;
        double aw = wa.Width / _zoom, ah = wa.Height / _zoom;
        // The filter row needs the wider popup. Both sizes are clamped to the work area.
        var popupWidth = filtersOn ? 1000 : 780;
        var popupHeight = 500;
        win.Width = Math.Min(popupWidth, aw);
        // Vertical centring uses a fixed 520 rather than the window height; for example, an
        // available height of 1040 puts the top 260 below the work-area top.
        win.Top = ayTop + Math.Max(0, (ah - 520) / 2);       // centre Spotlight-style
        win.Height = Math.Min(popupHeight, ah);
        win.Left = ax + Math.Max(0, (aw - win.Width) / 2);

        // The filter controls cannot take focus, so using them with the mouse leaves typing in the
        // search box.
        titleOnly.Focusable = false; dateBox.Focusable = false; folderBox.Focusable = false;
        _quickFind = win;
        win.Content = new DockPanel
        {
            Background = new SolidColorBrush(grey0),
            Children =
            {
                new StackPanel { Orientation = Orientation.Horizontal, Children = { previewToggle.Also(t => DockPanel.SetDock(t, Dock.Right)), filtersToggle.Also(t => DockPanel.SetDock(t, Dock.Left)), box } }.Also(t => DockPanel.SetDock(t, Dock.Top)),
                conditions.Also(t => DockPanel.SetDock(t, Dock.Top)),
                hint.Also(t => DockPanel.SetDock(t, Dock.Top)),
                indexing.Also(t => DockPanel.SetDock(t, Dock.Top)),
                split,
            },
        };
        // Closing stops a pending debounce and bumps the preview token, so a note body loading
        // afterwards is not written.
        win.Closed += (_, _) => { refreshTimer.Stop(); ++previewToken; };
        win.Loaded += (_, _) => box.Focus();
        win.StateChanged += (_, _) => RelayoutPopup();
        System.Windows.Media.Animation.Storyboard sb = new();
        // Fades in over a third of PopupTimes.FadeMs.
        System.Windows.Media.Animation.DoubleAnimation a = new() { From = 0, To = 1, Duration = new Duration(TimeSpan.FromMilliseconds(PopupTimes.FadeMs / 3)) };
        System.Windows.Media.Animation.Storyboard.SetTarget(a, win); System.Windows.Media.Animation.Storyboard.SetTargetProperty(a, new PropertyPath("Opacity"));
        // Opacity is set to zero before Show, so the window appears only through the fade.
        sb.Children.Add(a); win.Opacity = 0; win.Show(); sb.Begin(win);
        win.Focus();
    }
}
