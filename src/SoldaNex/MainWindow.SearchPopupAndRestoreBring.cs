/*
 * Builds two popups for the main window: a spotlight-style note search and a password dialog that
 * brings a vault back from an account backup. ShowSearch blurs the main content, builds a
 * borderless palette in code, and runs a debounced full-text search on a worker thread. The hits
 * are filtered by title, folder and date and shown in a list that is kept index-aligned with a
 * parallel rows list. ShowRestoreBring sends a join request from the pending backup and polls its
 * status once a second. It then finishes the restore, retries once on a wrong phrase, or returns
 * to the form. Both dialogs keep their state in locals captured by closures, and use generation
 * counters or flags so late async results from an abandoned request are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ---- Spotlight search ----

    private void ShowSearch()
    {
        // Without an app session there is nothing to search, so the palette never opens and no
        // blur is applied.
        if (_app == null) return;
        // Spotlight-style modal: blur the content + editor behind a dim overlay
        // while the palette is up.
        var blur = new BlurEffect { Radius = 14 };
        // One BlurEffect instance is shared by both areas; the Closed handler sets both back to
        // null and hides the overlay.
        ContentArea.Effect = blur;
        EditorArea.Effect = blur;
        SearchOverlay.Visibility = Visibility.Visible;
        // Captured once so every closure below reads these locals; filters is the object the
        // condition controls edit and RunSearch reads.
        var s = Strings;
        var filters = _searchFilters;
        var folders = _folders;
        // Placed manually and centered over the owner; e.g. an owner at Left 100 with ActualWidth
        // 1000 gives 100 + (1000 - 600) / 2 = 300, and Top sits 18% down the owner's height.
        // Height follows content.
        var win = new Window
        {
            WindowStyle = WindowStyle.None, AllowsTransparency = true, Background = Brushes.Transparent,
            ShowInTaskbar = false, Width = 600, SizeToContent = SizeToContent.Height,
            Topmost = true,
            Owner = this, WindowStartupLocation = WindowStartupLocation.Manual,
            Left = Left + (ActualWidth - 600) / 2,
            Top = Top + ActualHeight * 0.18,
            ResizeMode = ResizeMode.NoResize
        };
        var sub = Color.FromRgb(0xA1, 0xA1, 0xA6);
        var fg = Color.FromRgb(0xF5, 0xF5, 0xF7);

        // Header grid: a 22 px icon column, the search box filling the middle, and the preview
        // toggle sized to its content.
        var row = new Grid { Margin = new Thickness(16, 13, 16, 10) };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22) });
        row.ColumnDefinitions.Add(new ColumnDefinition());
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.Children.Add(new TextBlock { Text = "🔍", FontSize = 16, Foreground = new SolidColorBrush(sub),
            HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
        var box = new TextBox
        {
            BorderThickness = new Thickness(0), Background = Brushes.Transparent,
            Foreground = new SolidColorBrush(fg), SelectionBrush = new SolidColorBrush(Color.FromRgb(0x00, 0x7A, 0xFF)),
            FontFamily = FontFamily, FontSize = 14, Padding = new Thickness(8, 6, 8, 6),
            AcceptsReturn = false, VerticalContentAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(box, 1);
        row.Children.Add(box);
        // Not focusable, so clicking the toggle leaves keyboard focus in the search box.
        var previewToggle = new ToggleButton
        {
            Content = "▥", Focusable = false, Width = 28, Background = Brushes.Transparent,
            BorderThickness = new Thickness(0), Foreground = new SolidColorBrush(sub),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(previewToggle, 2);
        row.Children.Add(previewToggle);
        // Not hit-testable; RunSearch switches its text between the placeholder and the no-results
        // message and hides it once rows exist.
        var hint = new TextBlock { Text = s["search.placeholder", "노트 검색…"], FontSize = 14, Foreground = new SolidColorBrush(sub),
            Margin = new Thickness(30, 13, 0, 0), IsHitTestVisible = false, VerticalAlignment = VerticalAlignment.Center };

        var list = new ListBox
        {
            BorderThickness = new Thickness(0), Background = Brushes.Transparent,
            Foreground = new SolidColorBrush(fg), MaxHeight = 360, Margin = new Thickness(4, 0, 4, 8)
        };
        // rows[i] holds the FolderMeta or DocMeta behind list.Items[i]. RunSearch always clears
        // and refills both together, and preview and opening index into rows by
        // list.SelectedIndex.
        var rows = new List<object>();
        // All conditions stack under the search box, right-aligned in plain text — no buttons at rest.
        var conditions = new StackPanel
        {
            Orientation = Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
            Margin = new Thickness(20, 0, 16, 10)
        };

        // 타이틀만: field-scoped search. Its checkbox IS the state.
        var titleOnly = new CheckBox
        {
            Content = new TextBlock { Text = s["search.title_only", "제목만"], FontSize = 11.5, Foreground = new SolidColorBrush(sub) },
            IsChecked = filters.Field == SearchField.Title, Foreground = new SolidColorBrush(sub),
            Margin = new Thickness(0, 0, 10, 0), VerticalContentAlignment = VerticalAlignment.Center
        };
        conditions.Children.Add(titleOnly);

        // 폴더: a titled drop-down.
        var folderBox = Dialogs.FolderCombo(folders);
        // Folder combo items sit one place after the folders list, so folders[i] maps to item i+1.
        // No target gives 0, and an id that is not found gives FindIndex -1, plus one, which is
        // also 0. E.g. a target at folders[2] selects item 3.
        var targetIndex = _targetFolderId == null ? 0 :
            folders.FindIndex(f => f.id == _targetFolderId) + 1;
        folderBox.SelectedIndex = Math.Max(0, targetIndex);
        // Set before SelectionChanged is wired, so the initial scope follows the target folder
        // without triggering a search.
        filters.FolderId = (folderBox.SelectedItem as Dialogs.FolderChoice)?.Id;
        conditions.Children.Add(new TextBlock
        {
            Text = s["search.filters.folder", "폴더"] + " ", FontSize = 11.5, Foreground = new SolidColorBrush(sub),
            VerticalAlignment = VerticalAlignment.Center
        });
        conditions.Children.Add(folderBox);

        // 수정일: a titled mode drop-down plus one date or a range.
        var dateBox = new ComboBox { Width = 112, Margin = new Thickness(0, 0, 7, 0) }.Dark();
        foreach (var (key, fallback) in new[] { ("search.date.modified", "수정일"), ("search.date.on", "날짜 지정"), ("search.date.between", "기간 지정") })
            dateBox.Items.Add(s[key, fallback]);
        // Mode to index: Any 0, On 1, Between 2; the dateBox handler reads the same mapping back.
        dateBox.SelectedIndex = filters.DateMode == SearchDateMode.Any ? 0 :
            filters.DateMode == SearchDateMode.On ? 1 : 2;
        // The from picker shows for both On and Between; the to picker shows only for Between.
        var fromPicker = new DatePicker
        {
            Width = 124, BorderThickness = new Thickness(0),
            BorderBrush = Brushes.Transparent, SelectedDate = filters.From,
            Visibility = filters.DateMode == SearchDateMode.Any ? Visibility.Collapsed : Visibility.Visible
        };
        var toPicker = new DatePicker
        {
            Width = 124, BorderThickness = new Thickness(0),
            BorderBrush = Brushes.Transparent, SelectedDate = filters.To,
            Visibility = filters.DateMode == SearchDateMode.Between ? Visibility.Visible : Visibility.Collapsed
        };
        StyleDateField(fromPicker);
        StyleDateField(toPicker);
        conditions.Children.Add(dateBox);
        conditions.Children.Add(fromPicker);
        conditions.Children.Add(toPicker);

        // The preview column starts collapsed and is shown only while previewToggle is checked.
        var preview = new Border { Width = 300, Visibility = Visibility.Collapsed };
        preview.SetResourceReference(Border.BackgroundProperty, "SearchPreviewPanelBackground");
        var previewTitle = new TextBlock { FontSize = 13, FontWeight = FontWeights.Medium, Foreground = new SolidColorBrush(fg), Margin = new Thickness(14, 16, 14, 0), TextWrapping = TextWrapping.Wrap };
        var previewWhere = new TextBlock { FontSize = 10.5, Foreground = new SolidColorBrush(sub), Margin = new Thickness(14, 5, 14, 0) };
        var previewBody = new TextBlock { FontSize = 12.5, Foreground = new SolidColorBrush(fg), Margin = new Thickness(14, 13, 14, 16), TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.CharacterEllipsis };
        TextOptions.SetTextFormattingMode(previewTitle, TextFormattingMode.Display);
        TextOptions.SetTextFormattingMode(previewWhere, TextFormattingMode.Display);
        TextOptions.SetTextFormattingMode(previewBody, TextFormattingMode.Display);
        preview.Child = new StackPanel { Children = { previewTitle, previewWhere, previewBody } };
        var filtersToggle = new ToggleButton
        {
            Content = s["search.filters", "검색 조건"], Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            Margin = new Thickness(0, 0, 10, 10), HorizontalAlignment = System.Windows.HorizontalAlignment.Right
        };
        var split = new Grid();
        split.ColumnDefinitions.Add(new ColumnDefinition());
        split.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // searchGeneration numbers RunSearch calls so only the newest one paints results;
        // previewToken does the same for preview body loads.
        var searchGeneration = 0;
        var previewToken = 0;
        // Debounce: each keystroke restarts the timer, and the tick stops it before searching, so
        // a search runs 150 ms after the last edit.
        var refreshTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(150) };

        // A trailing dot on the conditions button marks that some filter differs from its
        // defaults.
        void UpdateFilterLabel() => filtersToggle.Content = s["search.filters", "검색 조건"] + (filters.IsDefault ? "" : " •");

        // async void because it is called from handlers and the timer; it catches search failures
        // itself and turns them into an empty result.
        async void RunSearch()
        {
            var raw = box.Text.Trim();
            // Bumped before the empty check too, so a search still in flight is discarded even
            // when the box has just been cleared.
            var generation = ++searchGeneration;
            // Whitespace-only input clears the results and the preview and shows the placeholder
            // without querying.
            if (raw.Length == 0)
            {
                rows.Clear();
                list.Items.Clear();
                hint.Text = s["search.placeholder", "노트 검색…"];
                hint.Visibility = Visibility.Visible;
                ShowPreviewAt(null);
                return;
            }
            // A folder scope that no longer exists falls back to every note.
            if (filters.FolderId is { } folderScope && folders.All(f => f.id != folderScope))
            {
                filters.FolderId = null;
                folderBox.SelectedIndex = 0;
            }
            // If _app is replaced while the worker runs, the check after the await drops these
            // results.
            var app = _app; // pin the session this generation searched
            var query = SearchFiltering.FtsQuery(raw, filters.Field);
            // The worker gets a copy because the UI thread may change filters while the search is
            // still running.
            var filterNow = new SearchFilters            // snapshot: async search runs on a worker thread
            {
                Field = filters.Field, FolderId = filters.FolderId,
                DateMode = filters.DateMode, From = filters.From, To = filters.To
            };
            List<DocMeta> filtered;
            try
            {
                // A failing app.Search becomes an empty hit list inside the worker, and the outer
                // catch covers the task itself failing. Filtered hits are capped at 200.
                filtered = await Task.Run(() =>
                {
                    DocMeta[] hits;
                    try { hits = app.Search(query); }
                    catch { hits = Array.Empty<DocMeta>(); }
                    return SearchFiltering.Filter(hits, filterNow, folders).Take(200).ToList();
                });
            }
            catch { filtered = new List<DocMeta>(); }
            // Stale results are thrown away without touching the list: either a newer RunSearch
            // has started or the session has changed.
            if (generation != searchGeneration || app != _app) return;
            rows.Clear();
            list.Items.Clear();
            // Up to five matching folders are listed ahead of the notes, but only when no date
            // filter is set.
            foreach (var f in filters.DateMode == SearchDateMode.Any ? SearchFiltering.MatchingFolders(folders, raw, filters, 5) : new List<FolderMeta>())
            {
                rows.Add(f);
                list.Items.Add(ResultRow("📁 " + f.name, s["search.folders_section", "폴더"], sub, fg));
            }
            foreach (var d in filtered)
            {
                rows.Add(d);
                var fid = d.folderId;
                // Notes without a folder show the all-notes label; a folder id missing from the
                // list shows an empty location.
                var where = fid == null
                    ? s["sidebar.all_notes", "모든 노트"]
                    : folders.FirstOrDefault(f => f.id == fid)?.name ?? "";
                list.Items.Add(ResultRow(NoteGlyph(d.icon) + " " + TitleOr(d.title), where, sub, fg));
            }
            if (list.Items.Count == 0)
            {
                hint.Text = s["search.no_results", "결과가 없습니다"];
                hint.Visibility = Visibility.Visible;
                ShowPreviewAt(null);
            }
            else
            {
                hint.Visibility = Visibility.Collapsed;
                // Selecting the first row raises SelectionChanged, which refreshes the preview if
                // the preview is open.
                list.SelectedIndex = 0;
            }
        }

        // Column preview: a side panel previewing the selected row (title / folder / body head).
        void ShowPreviewAt(object? row)
        {
            // Each call bumps the token, so a body load that finishes after a newer call sees a
            // mismatch and discards itself.
            var token = ++previewToken;
            if (row == null)
            {
                // Null clears the pane; callers pass null for empty results and whenever the
                // preview toggle is off.
                previewTitle.Text = previewWhere.Text = previewBody.Text = "";
                return;
            }
            if (row is FolderMeta folder)
            {
                previewTitle.Text = folder.name;
                // Counts the folder's notes from _docMeta, not from the current search hits.
                var n = _docMeta.Values.Count(d => d.folderId == folder.id);
                previewWhere.Text = s["search.preview.folder_notes", "노트 {n}개", ("n", n.ToString())];
                previewBody.Text = "";
                return;
            }
            if (row is not DocMeta doc) return;
            previewTitle.Text = TitleOr(doc.title);
            var fid = doc.folderId;
            previewWhere.Text = fid == null
                ? s["sidebar.all_notes", "모든 노트"]
                : folders.FirstOrDefault(f => f.id == fid)?.name ?? "";
            // Shown while the body text loads on a worker thread.
            previewBody.Text = "…";
            var app = _app;
            var id = doc.id;
            // The continuation returns to the UI thread through the dispatcher and writes only if
            // the token is still current and the toggle is still checked. A faulted task or a null
            // result leaves the body blank, and each marker character is turned into a line break.
            _ = Task.Run(() => NotePreviewText(app!, id))
                .ContinueWith(task => previewBody.Dispatcher.InvokeAsync(() =>
                {
                    if (token != previewToken || !(previewToggle.IsChecked ?? false)) return;
                    previewBody.Text = task.Exception != null || task.Result == null ? "" : task.Result.Replace("\u241E", "\n");
                }));
        }

        // Out-of-range indices, such as -1 when nothing is selected, do nothing. The palette
        // closes and the sidebar selection is cleared before navigating.
        void OpenRow(int index)
        {
            if (index < 0 || index >= rows.Count) return;
            var picked = rows[index];
            win.Close();
            Tree.SelectedItem = null;
            if (picked is FolderMeta folder)
            {
                // Opening a folder also makes it the target folder, which the next ShowSearch
                // preselects as its scope.
                _targetFolderId = folder.id;
                ShowFiles(folder.id, false);
                return;
            }
            if (picked is DocMeta note) OpenNote(note, false);
        }

        refreshTimer.Tick += (_, _) => { refreshTimer.Stop(); RunSearch(); };
        // Every edit restarts the 150 ms debounce.
        box.TextChanged += (_, _) =>
        {
            refreshTimer.Stop();
            refreshTimer.Start();
        };
        // One handler serves both Checked and Unchecked; focus returns to the box so typing can
        // continue.
        RoutedEventHandler titleOnlyChanged = (_, _) =>
        {
            filters.Field = (titleOnly.IsChecked ?? false) ? SearchField.Title : SearchField.All;
            UpdateFilterLabel();
            RunSearch();
            box.Focus();
        };
        titleOnly.Checked += titleOnlyChanged;
        titleOnly.Unchecked += titleOnlyChanged;
        folderBox.SelectionChanged += (_, _) =>
        {
            filters.FolderId = (folderBox.SelectedItem as Dialogs.FolderChoice)?.Id;
            UpdateFilterLabel();
            RunSearch();
            box.Focus();
        };
        dateBox.SelectionChanged += (_, _) =>
        {
            // Reverses the fill mapping; any other index, including -1, means Any.
            filters.DateMode = dateBox.SelectedIndex switch
            {
                1 => SearchDateMode.On,
                2 => SearchDateMode.Between,
                _ => SearchDateMode.Any
            };
            fromPicker.Visibility = filters.DateMode == SearchDateMode.Any ? Visibility.Collapsed : Visibility.Visible;
            toPicker.Visibility = filters.DateMode == SearchDateMode.Between ? Visibility.Visible : Visibility.Collapsed;
            UpdateFilterLabel();
            RunSearch();
        };
        EventHandler<SelectionChangedEventArgs> datesChanged = (_, _) =>
        {
            // A cleared picker falls back to today's date.
            filters.From = fromPicker.SelectedDate ?? DateTime.Today;
            filters.To = toPicker.SelectedDate ?? DateTime.Today;
            RunSearch();
        };
        fromPicker.SelectedDateChanged += datesChanged;
        toPicker.SelectedDateChanged += datesChanged;
        // The preview follows the selection only while the toggle is on; otherwise null clears it.
        list.SelectionChanged += (_, _) =>
            ShowPreviewAt((previewToggle.IsChecked ?? false) && list.SelectedIndex >= 0 && list.SelectedIndex < rows.Count
                ? rows[list.SelectedIndex] : null);
        list.MouseDoubleClick += (_, _) => OpenRow(list.SelectedIndex);
        // A left-button release on an item opens it at once. The clicked element is walked up to
        // its ListBoxItem to get the index, and clicks outside any item are ignored.
        list.PreviewMouseLeftButtonUp += (_, e) =>
        {
            if (ItemsControl.ContainerFromElement(list, (DependencyObject)e.OriginalSource) is ListBoxItem item)
                OpenRow(list.ItemContainerGenerator.IndexFromContainer(item));
        };
        // Up/Down steer the selection, Return opens, Esc dismisses.
        win.PreviewKeyDown += (_, ev) =>
        {
            // Down from no selection (-1) lands on 0 and stops at the last row; Up clamps at 0.
            // Marked handled so these keys never reach the text box.
            if (ev.Key == Key.Down && list.Items.Count > 0)
            {
                list.SelectedIndex = Math.Min(list.SelectedIndex + 1, list.Items.Count - 1);
                list.ScrollIntoView(list.SelectedItem);
                ev.Handled = true;
                return;
            }
            if (ev.Key == Key.Up && list.Items.Count > 0)
            {
                list.SelectedIndex = Math.Max(list.SelectedIndex - 1, 0);
                list.ScrollIntoView(list.SelectedItem);
                ev.Handled = true;
                return;
            }
            // Enter with nothing selected passes -1, which OpenRow ignores.
            if (ev.Key == Key.Enter)
            {
                OpenRow(list.SelectedIndex);
                ev.Handled = true;
                return;
            }
            if (ev.Key == Key.Escape)
            {
                win.Close();
                ev.Handled = true;
            }
        };
        // The columns icon toggles the preview pane; every open previews the currently selected row.
        previewToggle.Checked += (_, _) =>
        {
            preview.Visibility = Visibility.Visible;
            ShowPreviewAt(list.SelectedIndex >= 0 && list.SelectedIndex < rows.Count ? rows[list.SelectedIndex] : null);
        };
        previewToggle.Unchecked += (_, _) => preview.Visibility = Visibility.Collapsed;
        // Shows or hides the conditions row, colors the button with the accent while it is open,
        // and moves focus to match.
        filtersToggle.Click += (_, _) =>
        {
            conditions.Visibility = conditions.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            filtersToggle.Foreground = new SolidColorBrush(conditions.Visibility == Visibility.Visible ? Color.FromRgb(0x00, 0x7A, 0xFF) : sub);
            if (conditions.Visibility == Visibility.Visible) box.Focus(); else win.Focus();
        };

        UpdateFilterLabel();
        // Conditions start open only when some filter is already non-default.
        conditions.Visibility = filters.IsDefault ? Visibility.Collapsed : Visibility.Visible;
        filtersToggle.IsChecked = conditions.Visibility == Visibility.Visible;
        filtersToggle.Foreground = new SolidColorBrush(conditions.Visibility == Visibility.Visible ? Color.FromRgb(0x00, 0x7A, 0xFF) : sub);

        split.Children.Add(list);
        Grid.SetColumn(preview, 1);
        split.Children.Add(preview);
        var column = new StackPanel();
        column.Children.Add(row);
        column.Children.Add(conditions);
        column.Children.Add(filtersToggle);
        column.Children.Add(hint);
        column.Children.Add(split);
        var windowColor = Color.FromRgb(0x16, 0x17, 0x1B);
        win.Content = new Border
        {
            CornerRadius = new CornerRadius(12), Background = new SolidColorBrush(windowColor),
            Effect = new DropShadowEffect { BlurRadius = 36, ShadowDepth = 14, Opacity = 0.35 },
            Child = column
        };
        // Stopping the timer keeps a pending debounce from searching after close; the blur and
        // overlay set at the start are undone here.
        win.Closed += (_, _) =>
        {
            refreshTimer.Stop();
            ContentArea.Effect = null;
            EditorArea.Effect = null;
            SearchOverlay.Visibility = Visibility.Collapsed;
        };

        // Modeless, owned and topmost; the first RunSearch with empty text just shows the
        // placeholder.
        win.Show();
        box.Focus();
        RunSearch();
    }

    // ---- Restore from an account backup ----

    private Task<(string Backups, HashSet<string> Registered)> LoadAccountBackups(QuanotroApp app, string account, string[] paths)
        => Task.Run(() => (app.AccountBackupList(account), RegisteredVaultPhrases(paths)));

    /// <summary>
    /// _restoreGen is read when the button is clicked, not when it is wired. Focus is deferred to
    /// Loaded priority so it runs once the controls exist on screen: an empty email box gets focus,
    /// otherwise the password box.
    /// </summary>
    private void WireRestoreSignIn(Button signIn, TextBox email, PasswordBox pw)
    {
        signIn.Click += (_, _) => SignInForRestore(_restoreGen, email.Text.Trim(), pw.Password);
        Dispatcher.BeginInvoke(new Action(() =>
        {
            if (email.Text.Length == 0)
            {
                email.Focus();
                return;
            }
            pw.Focus();
        }), DispatcherPriority.Loaded);
    }

    private void ShowRestoreBring(PendingRestore pending, string path, string rosterName)
    {
        var s = Strings;
        // busy means a request is out or being polled; finishing means FinishRestore is running
        // and closing is refused; knocked means a join request was sent and not yet withdrawn;
        // retriedPhrase marks the single wrong-phrase retry as used; liveId holds FinishRestore's
        // result.
        var busy = false;
        var finishing = false;
        var knocked = false;
        var retriedPhrase = false;
        string? liveId = null;
        DispatcherTimer? poll = null;
        var win = new Window
        {
            Owner = this, Title = s["restore.bring", "가져오기"], SizeToContent = SizeToContent.WidthAndHeight,
            ResizeMode = ResizeMode.NoResize, WindowStartupLocation = WindowStartupLocation.CenterOwner, ShowInTaskbar = false
        };
        var pw = new PasswordBox { Width = 280, Margin = new Thickness(0, 0, 0, 8) };
        var remember = new CheckBox { Margin = new Thickness(0, 0, 0, 8) };
        var status = new TextBlock { Visibility = Visibility.Collapsed, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
        var error = new TextBlock { Visibility = Visibility.Collapsed, Foreground = Brushes.Firebrick, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) };
        var cancel = new Button { Content = s["common.cancel", "취소"], MinWidth = 88 };
        var bring = new Button { Content = s["restore.bring", "가져오기"], MinWidth = 88, IsDefault = true, IsEnabled = false, Margin = new Thickness(8, 0, 0, 0) };

        // While busy, Cancel withdraws the request instead of closing the window. Bring is enabled
        // only when idle and the password is non-blank after trimming.
        void SetBusy(bool on)
        {
            busy = on;
            bring.Content = on ? s["restore.bringing", "가져오는 중…"] : s["restore.bring", "가져오기"];
            cancel.Content = on ? s["join.cancel", "요청 취소"] : s["common.cancel", "취소"];
            bring.IsEnabled = !on && pw.Password.Trim().Length > 0;
            pw.IsEnabled = remember.IsEnabled = !on;
        }

        void StopPoll()
        {
            poll?.Stop();
            poll = null;
        }

        // An empty key clears the status. A key with no string yields empty text, which also hides
        // the line.
        void SetStatus(string key, bool failed)
        {
            status.Text = key.Length == 0 ? "" : s[key, ""];
            status.Foreground = failed ? Brushes.Firebrick : Brushes.Gray;
            status.Visibility = status.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        // _pending is read at call time; SetJoinAccount errors are ignored, while errors from the
        // join send on the worker propagate to the caller.
        async Task Knock(string password, string email)
        {
            var deviceName = DeviceDisplayName;
            var app = _pending;
            try { app.SetJoinAccount(email); } catch { }
            await Task.Run(() => app.JoinSendFromBackup(pending.Phrase, password, email, rosterName, deviceName, null));
        }

        pw.PasswordChanged += (_, _) => bring.IsEnabled = !busy && pw.Password.Trim().Length > 0;
        // Ignored while finishing. While busy it stops polling, withdraws a sent request and
        // returns to the form; otherwise it closes.
        cancel.Click += (_, _) =>
        {
            if (finishing) return;
            if (busy)
            {
                StopPoll();
                if (knocked)
                {
                    try { _pending.JoinCancel(); } catch { }
                    knocked = false;
                }
                SetStatus("", false);
                SetBusy(false);
                return;
            }
            win.Close();
        };
        // Close is refused while a restore finishes. Otherwise polling stops and a sent request is
        // withdrawn, unless liveId shows the restore completed.
        win.Closing += (_, e) =>
        {
            if (finishing)
            {
                e.Cancel = true;
                return;
            }
            StopPoll();
            if (liveId == null && knocked)
            {
                try { _pending.JoinCancel(); } catch { }
            }
        };
        bring.Click += async (_, _) =>
        {
            if (busy) return;
            error.Visibility = Visibility.Collapsed;
            // Uses the backup's own account, else the default email; a null from NormalizedEmail
            // means the address is invalid.
            var email = NormalizedEmail(pending.Account.Length > 0 ? pending.Account : AccountsNow.DefaultEmail);
            if (email == null)
            {
                ShowError(error, s["error.bad_email", "이메일 주소를 확인하세요."]);
                return;
            }
            // Refuses when eight or more registry entries already have a non-empty vaultId.
            if (_registry.Count(e => e.vaultId.Length > 0) >= 8)
            {
                ShowError(error, s["restore.limit", "", ("count", 8.ToString())]);
                return;
            }
            // The password is sent as typed; trimming only gates the button.
            var password = pw.Password;
            retriedPhrase = false;
            SetBusy(true);
            try
            {
                await Knock(password, email);
                knocked = true;
            }
            catch (Exception ex)
            {
                ShowError(error, ErrorText(ex));
                SetBusy(false);
                return;
            }
            // Cancel was pressed while Knock was awaited, when knocked was still false, so the
            // request it could not withdraw is withdrawn here.
            if (!busy)
            {
                try { _pending.JoinCancel(); } catch { }
                knocked = false;
                return;
            }
            // The Tick handler awaits FinishRestore or Knock while the timer keeps firing every
            // second; polling skips overlapping ticks.
            var polling = false;
            StopPoll();
            poll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            poll.Tick += async (_, _) =>
            {
                if (polling || !busy) return;
                polling = true;
                try
                {
                    JoinStatusFfi st;
                    // A failed status read just skips this tick; finally still resets polling.
                    try { st = _pending.JoinStatus(); }
                    catch { return; }
                    var granted = st.state == "granted";
                    SetStatus(RestoreStatusKey(st.state, st.message), false);
                    if (granted)
                    {
                        StopPoll();
                        // finishing blocks Cancel and close during FinishRestore. It is cleared
                        // before win.Close so Closing lets the window go, and because liveId is
                        // set by then, no cancel is sent.
                        finishing = true;
                        cancel.IsEnabled = bring.IsEnabled = false;
                        try
                        {
                            // An explicit roster name wins; otherwise the name reported in the
                            // join status is used.
                            liveId = await FinishRestore(pending, path, password,
                                rosterName.Length > 0 ? rosterName : st.userName, email,
                                remember.IsChecked ?? false, false, email);
                            finishing = false;
                            win.Close();
                        }
                        catch (Exception ex)
                        {
                            // On failure the request is withdrawn and the form is re-enabled; a
                            // RestoreRefused shows its own message.
                            finishing = false;
                            cancel.IsEnabled = true;
                            try { _pending.JoinCancel(); } catch { }
                            knocked = false;
                            SetStatus("", false);
                            ShowError(error, ex is RestoreRefused refused ? refused.Message : ErrorText(ex));
                            SetBusy(false);
                        }
                        return;
                    }
                    // retriedPhrase resets on each Bring click, so each attempt gets one fresh
                    // request and polling continues on it; if that send fails, polling stops.
                    if (st.state == "wrong-phrase" && !retriedPhrase)
                    {
                        // One retry with a fresh request before giving up on the phrase.
                        retriedPhrase = true;
                        try { _pending.JoinCancel(); } catch { }
                        try
                        {
                            await Knock(password, email);
                        }
                        catch (Exception ex)
                        {
                            StopPoll();
                            ShowError(error, ErrorText(ex));
                            SetBusy(false);
                        }
                        return;
                    }
                    // States that JoinReturnsToForm accepts end the attempt, shown in the failure
                    // color; any other non-granted state keeps polling.
                    if (JoinReturnsToForm(st.state))
                    {
                        StopPoll();
                        try { _pending.JoinCancel(); } catch { }
                        knocked = false;
                        SetStatus(RestoreStatusKey(st.state, st.message), true);
                        SetBusy(false);
                    }
                }
                finally
                {
                    polling = false;
                }
            };
            poll.Start();
        };
        win.Loaded += (_, _) => pw.Focus();

        var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
        buttons.Children.Add(cancel);
        buttons.Children.Add(bring);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(pw);
        panel.Children.Add(remember);
        panel.Children.Add(status);
        panel.Children.Add(error);
        panel.Children.Add(buttons);
        win.Content = panel;
        // Modal: the call returns only after the dialog closes.
        win.ShowDialog();
    }
}
