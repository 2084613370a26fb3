/*
 * Builds the modal note-search window and runs its query loop, and separately reads and acts on a
 * vault's security state. ShowSearchDialog creates all its controls in code and wires the filter
 * controls and a debounced text box to one local RefreshResults. Its closures share the result
 * rows, the folder snapshot and a generation counter, all kept in locals until the window closes.
 * Picking a result closes the window and hands the note to RevealNote. On the security side,
 * ReadSecurity takes a snapshot of an unlocked vault, SecurityAction runs a change off the UI
 * thread and then refreshes, and MaybeShowSecuritySheet shows pending security prompts one after
 * another.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>스페이스 보안 확인·조치 — 스페이스마다 상태가 다르므로 열린 세션별로 들고 있는다.</summary>
public partial class MainWindow
{
    // MARK: 노트 검색

    private void ShowSearchDialog()
    {
        if (!_app.IsUnlocked()) return;
        var s = Strings;
        // The dialog takes its three colours from theme_mode rather than from window resources:
        // background, text, and a dimmer grey for the hint, folder paths and the no-result row.
        bool dark = EffectiveDark(_settings.GetString("theme_mode", "light"));
        var bg = dark ? Color.FromRgb(0x22, 0x22, 0x22) : Colors.White;
        var fg = dark ? Colors.WhiteSmoke : Color.FromRgb(0x1A, 0x1A, 0x1A);
        var sub = dark ? Color.FromRgb(0x99, 0x99, 0x99) : Color.FromRgb(0x88, 0x88, 0x88);
        // One filters object serves every refresh; before each search RefreshResults sets its
        // Field, FolderId, DateMode, From and To from the controls.
        var filters = new SearchFilters();
        // 경로 표시가 검색 창이 열린 동안 같은 폴더 스냅숏을 보도록 고정한다.
        var folders = _folders.ToList();

        var box = new TextBox
        {
            FontSize = 15,
            Padding = new Thickness(8, 6, 8, 6),
            VerticalContentAlignment = VerticalAlignment.Center,
        };
        var previewToggle = new ToggleButton
        {
            Content = s["search.preview", "미리보기"],
            IsChecked = _settings.GetBool("search_show_preview", false),
            Padding = new Thickness(8, 4, 8, 4),
            Margin = new Thickness(8, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        var filtersToggle = new ToggleButton
        {
            IsChecked = _settings.GetBool("search_show_filters", false),
            Padding = new Thickness(8, 4, 8, 4),
            Margin = new Thickness(6, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        void updateFiltersToggle() => filtersToggle.Content = s["search.filters", "필터"];
        updateFiltersToggle();
        // "필터 보기" 체크는 조건 표시에만 쓰인다 — 숨겨도 선택값은 그대로 남는다.
        bool filtersShown() => filtersToggle.IsChecked == true;
        var list = new ListBox
        {
            BorderThickness = new Thickness(0),
            Background = Brushes.Transparent,
            Foreground = new SolidColorBrush(fg),
        };
        var hint = new TextBlock
        {
            Text = s["search.placeholder", "노트 검색…"],
            Foreground = new SolidColorBrush(sub),
            Margin = new Thickness(3, 6, 0, 0),
        };
        var previewTitle = new TextBlock
        {
            FontWeight = FontWeights.SemiBold,
            TextWrapping = TextWrapping.Wrap,
            Foreground = new SolidColorBrush(fg),
            Margin = new Thickness(0, 0, 0, 2),
        };
        var previewWhere = new TextBlock
        {
            FontSize = 11,
            Foreground = new SolidColorBrush(sub),
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 8),
        };
        var previewBody = new TextBlock
        {
            FontSize = 12,
            Foreground = new SolidColorBrush(fg),
            TextWrapping = TextWrapping.Wrap,
        };
        // Declared early so the Escape handler and OpenResult can capture it; it gets its window
        // further down, just before ShowDialog, and neither handler can run before then.
        var win = (Window)null!;
        var titleOnly = new CheckBox
        {
            Content = s["search.field.title_only", "제목만"],
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 12, 0),
            Foreground = new SolidColorBrush(fg),
        };
        var folderBox = new ComboBox
        {
            Width = FolderNameMinWidth,
            Margin = new Thickness(0, 0, 12, 0),
        };
        // Index 0 is the all-folders choice with no id, and RefreshResults treats only an index
        // above 0 as a real folder. Each folder below is indented by one ideographic space per
        // depth level, so a folder two levels down starts with two.
        folderBox.Items.Add(new Dialogs.FolderChoice(null, s["search.scope.all_folders", "전체 폴더"]));
        foreach (var (f, depth) in FlattenFolders())
            folderBox.Items.Add(new Dialogs.FolderChoice(f.id, new string('\u3000', depth) + f.name));
        folderBox.SelectedIndex = 0;
        // The order of these three items is the SearchDateMode value: RefreshResults casts the
        // selected index straight to that enum, index 1 shows one date picker and index 2 shows
        // both.
        var dateBox = new ComboBox { Width = 130, Margin = new Thickness(0, 0, 8, 0) };
        dateBox.Items.Add(s["search.date.any", "전체 기간"]);
        dateBox.Items.Add(s["search.date.on", "특정 일자"]);
        dateBox.Items.Add(s["search.date.between", "기간 지정"]);
        dateBox.SelectedIndex = 0;
        var fromPicker = new DatePicker { Width = 130, SelectedDate = DateTime.Today, Visibility = Visibility.Collapsed };
        var toPicker = new DatePicker
        {
            Width = 130,
            SelectedDate = DateTime.Today,
            Margin = new Thickness(6, 0, 0, 0),
            Visibility = Visibility.Collapsed,
        };
        var conditions = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(0, 8, 0, 8),
        };
        conditions.Children.Add(titleOnly);
        conditions.Children.Add(folderBox);
        conditions.Children.Add(dateBox);
        conditions.Children.Add(fromPicker);
        conditions.Children.Add(toPicker);

        var rows = new List<object>();
        // Debounce for typing: each keystroke restarts the 120 ms timer, so three letters typed
        // within that time run one search, not three.
        var refreshTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(120),
        };
        // searchGeneration rises on each refresh and when the window closes; a refresh applies its
        // results only if the counter still holds the value it took.
        int previewToken = 0, searchGeneration = 0;
        refreshTimer.Tick += (_, _) =>
        {
            // Stopped first so each burst of typing fires one refresh rather than one every 120
            // ms.
            refreshTimer.Stop();
            RefreshResults(false);
        };
        box.TextChanged += (_, _) => { hint.Visibility = box.Text.Length == 0 ? Visibility.Visible : Visibility.Hidden; refreshTimer.Stop(); refreshTimer.Start(); };
        // Filter controls search at once, without the typing delay.
        titleOnly.Click += (_, _) => RefreshResults(false);
        folderBox.SelectionChanged += (_, _) => RefreshResults(false);
        dateBox.SelectionChanged += (_, _) =>
        {
            fromPicker.Visibility = dateBox.SelectedIndex == 1 || dateBox.SelectedIndex == 2
                ? Visibility.Visible : Visibility.Collapsed;
            toPicker.Visibility = dateBox.SelectedIndex == 2 ? Visibility.Visible : Visibility.Collapsed;
            RefreshResults(false);
        };
        EventHandler<SelectionChangedEventArgs> dateChanged = (_, _) => RefreshResults(false);
        fromPicker.SelectedDateChanged += dateChanged;
        toPicker.SelectedDateChanged += dateChanged;
        list.SelectionChanged += (_, _) => SelectResult();
        list.MouseDoubleClick += (_, _) => OpenResult();
        // 목록을 누르는 순간 상자의 포커스를 풀어 ↑↓로 목록이 움직이게 한다.
        list.PreviewMouseLeftButtonUp += (_, _) => Keyboard.ClearFocus();
        box.PreviewKeyDown += (_, e) =>
        {
            // Down moves into the results by selecting row 0; Enter opens the current selection
            // even while the text box has focus, since a refresh selects a result by itself.
            if (e.Key == Key.Down && list.Items.Count > 0) { list.SelectedIndex = 0; e.Handled = true; }
            else if (e.Key == Key.Enter) { OpenResult(); e.Handled = true; }
            else if (e.Key == Key.Escape)
            {
                win.Close();
                e.Handled = true;
            }
        };

        var split = new Grid();
        split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // The preview column; layout sets it to 0 while the preview is off, so the list takes the
        // full width.
        split.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(320) });
        // 목록에 남는 세로 공간을 목록이 모두 차지해 항목이 창 밖으로 밀려나지 않게 한다.
        var sidebar = new Grid();
        sidebar.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        var listLayer = new Grid();
        listLayer.Children.Add(list);
        listLayer.Children.Add(hint);
        sidebar.Children.Add(listLayer);
        Grid.SetColumn(sidebar, 0);
        var preview = new Border
        {
            BorderThickness = new Thickness(1, 0, 0, 0),
            BorderBrush = new SolidColorBrush(dark ? Color.FromRgb(0x3A, 0x3A, 0x3A) : Color.FromRgb(0xE4, 0xE2, 0xDD)),
            Padding = new Thickness(14, 4, 4, 4),
            Child = new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new StackPanel { Children = { previewTitle, previewWhere, previewBody } },
            },
        };
        Grid.SetColumn(preview, 1);
        split.Children.Add(sidebar);
        split.Children.Add(preview);

        // Applies both toggles: the preview toggle shows or hides the right column, the filters
        // toggle the conditions row. Every condition child is made visible first and the two date
        // pickers are then hidden again by date mode, so neither picker stays up for a mode that
        // doesn't use it.
        void layout()
        {
            bool pv = previewToggle.IsChecked == true;
            bool fl = filtersShown();
            preview.Visibility = pv ? Visibility.Visible : Visibility.Collapsed;
            split.ColumnDefinitions[1].Width = new GridLength(pv ? 320 : 0);
            conditions.Visibility = fl ? Visibility.Visible : Visibility.Collapsed;
            foreach (var ch in conditions.Children.OfType<UIElement>()) ch.Visibility = Visibility.Visible;
            if (fl) { fromPicker.Visibility = dateBox.SelectedIndex is 1 or 2 ? Visibility.Visible : Visibility.Collapsed;
                toPicker.Visibility = dateBox.SelectedIndex == 2 ? Visibility.Visible : Visibility.Collapsed; }
        }
        // DockPanel 기본 배치는 마지막 아이템이 나머지를 다 차지하듯 늘어난다. 상자 양옆 버튼의 빈 칸이
        // DockPanel의 기본 stretch 영역이 되지 않도록 버튼을 Dock에 올려 고정한다.
        var searchRow = new DockPanel { LastChildFill = true };
        // Right-docked children stack from the outside in, in the order added: filtersToggle sits
        // at the far right, previewToggle to its left, and the box, added last, fills what
        // remains.
        DockPanel.SetDock(previewToggle, Dock.Right);
        DockPanel.SetDock(filtersToggle, Dock.Right);
        searchRow.Children.Add(filtersToggle);
        searchRow.Children.Add(previewToggle);
        searchRow.Children.Add(box);
        previewToggle.Click += (_, _) => layout();
        filtersToggle.Click += (_, _) => layout();
        layout();

        var panel = new Grid { Margin = new Thickness(14) };
        panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        // The search row and conditions take their natural height; the result split gets the rest.
        panel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        Grid.SetRow(searchRow, 0);
        Grid.SetRow(conditions, 1);
        Grid.SetRow(split, 2);
        panel.Children.Add(searchRow);
        panel.Children.Add(conditions);
        panel.Children.Add(split);
        win = new Window
        {
            Title = s["menu.search", "노트 검색"],
            Width = 820,
            Height = 480,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Owner = this,
            ShowInTaskbar = false,
            FontFamily = FontFamily,
            Background = new SolidColorBrush(bg),
            Foreground = new SolidColorBrush(fg),
            Content = panel,
        };
        // Stopping the timer keeps a pending tick from searching for a closed window, and bumping
        // the generation makes a refresh still under way drop its results.
        win.Closed += (_, _) => { refreshTimer.Stop(); searchGeneration++; };
        win.Loaded += (_, _) => box.Focus();
        // Blocks until the window closes. The local functions below can be called from every
        // handler above, as C# local functions are in scope throughout their method. No search
        // runs before the first change, so the list starts empty under the hint.
        win.ShowDialog();

        void RefreshResults(bool resetSelection)
        {
            var myGen = ++searchGeneration;
            IReadOnlyList<NoteSearchResult> loaded;
            // The end is built from the day after the to-date: a range from the 3rd to the 3rd
            // compares the 3rd against the 4th and passes, while the 5th to the 3rd compares the
            // 5th against the 4th and empties the list below.
            var from = ToDateTimeOffsetStart(fromPicker.SelectedDate ?? DateTime.Today);
            var to = ToDateTimeOffsetStart((toPicker.SelectedDate ?? DateTime.Today).AddDays(1));
            // Only the between mode checks order; an inverted range clears rows and preview
            // without searching and without the no-result row.
            if (dateBox.SelectedIndex == 2 && from >= to)
            {
                rows.Clear();
                list.Items.Clear();
                UpdatePreview(null);
                return;
            }
            filters.Field = titleOnly.IsChecked == true ? SearchField.TitleOnly : SearchField.TitleAndBody;
            filters.FolderId = folderBox.SelectedIndex > 0 ? ((Dialogs.FolderChoice)folderBox.SelectedItem).Id : null;
            filters.DateMode = (SearchDateMode)dateBox.SelectedIndex;
            (filters.From, filters.To) = (fromPicker.SelectedDate ?? DateTime.Today, toPicker.SelectedDate ?? DateTime.Today);
            loaded = SearchNotes(box.Text, filters, folders);
            // Dropped when a newer refresh or the window's close has changed the generation since
            // this refresh began.
            if (myGen != searchGeneration) return;
            // The selected note is remembered by id, so it stays selected when the new results
            // still contain it.
            var previous = resetSelection ? null : rows.ElementAtOrDefault(list.SelectedIndex) as NoteSearchResult;
            rows = [.. loaded.Cast<object>()];
            // A lone string row stands for no results, and an empty query also lands here. It is
            // drawn as a disabled grey item and is never a NoteSearchResult, so selecting or
            // opening it does nothing.
            if (rows.Count == 0) rows.Add(s["search.result.none", "찾는 노트가 없습니다"]);
            list.Items.Clear();
            foreach (var r in rows)
                list.Items.Add(r is NoteSearchResult n
                    ? ResultRow(n.title, @where(n), sub, fg)
                    : new ListBoxItem
                    {
                        Content = new TextBlock { Text = r.ToString(), Foreground = new SolidColorBrush(sub) },
                        IsEnabled = false,
                    });
            var restored = previous is null ? -1 : rows.FindIndex(r => r is NoteSearchResult n && n.id == previous.id);
            // Otherwise the first note row; with only the no-result row FindIndex gives -1,
            // nothing is selected and the preview clears.
            list.SelectedIndex = restored >= 0 ? restored : rows.FindIndex(r => r is NoteSearchResult);
            SelectResult();
        }
        void SelectResult()
        {
            UpdatePreview(rows.ElementAtOrDefault(list.SelectedIndex) as NoteSearchResult);
        }
        void UpdatePreview(NoteSearchResult? r)
        {
            ++previewToken;
            previewTitle.Text = "";
            previewWhere.Text = "";
            // Cleared before the null check, so no selection leaves an empty pane rather than the
            // last note shown.
            previewBody.Inlines.Clear();
            if (r is null) return;
            previewTitle.Text = r.title;
            previewWhere.Text = @where(r);
            // Each span becomes its own run, bold when its matched flag is set, so matches stand
            // out inside the note text.
            foreach (var span in r.preview.spans.Value)
                previewBody.Inlines.Add(new System.Windows.Documents.Run(span.text)
                    { FontWeight = span.matched ? FontWeights.Bold : FontWeights.Normal });
        }
        string @where(NoteSearchResult r)
        {
            // Looked up in the snapshot taken when the dialog opened; a note whose folder is not
            // in it shows no path.
            return folders.FirstOrDefault(f => f.id == r.folder)?.name ?? "";
        }

        void OpenResult()
        {
            // No selection and the no-result row are ignored. The dialog closes before RevealNote
            // unfolds the tree and opens the note in the main window.
            if (rows.ElementAtOrDefault(list.SelectedIndex) is not NoteSearchResult r) return;
            win.Close();
            RevealNote(r.folder, r.id);
        }
    }

    private static (SpaceSecurity Security, string Removal)? ReadSecurity(QuanotroApp app, string path)
    {
        // A locked vault gives null, not a partial snapshot.
        if (!app.IsUnlocked()) return null;
        var removal = app.RemovalVerification();
        // Two fields come from static calls on the vault path rather than the open app: the copy
        // counts as the owner's only when its role reads exactly "owner", and as device-wrapped
        // only when its wrap kind reads exactly "device".
        return (new SpaceSecurity
        {
            TrustState = app.VaultTrustState(),
            IsOwnerCopy = QuanotroFfiMethods.VaultRoleLocked(path) == "owner",
            DeviceWrapped = QuanotroFfiMethods.VaultWrapKind(path) == "device",
            NeedsSpacePassword = app.VaultNeedsSpacePassword(),
            OwnerKeyUnpublished = app.VaultOwnerKeyUnpublished(),
            PendingDevices = app.VaultPendingDeviceConfirmations(),
            Devices = app.VaultDevicesTrust(),
            OwnerFingerprint = app.VaultOwnerKeyFingerprint(),
            DeviceFingerprint = app.VaultDeviceKeyFingerprint(),
        }, removal);
    }

    internal async Task SecurityAction(string vaultId, Action<QuanotroApp> work)
    {
        var session = SessionFor(vaultId);
        // A vault with no open session is treated as locked, and the exception goes to the caller.
        if (session == null)
            throw new QuanotroException.Locked();
        var app = session.App;
        // The work runs on the thread pool so the window stays responsive; if it throws, the
        // exception reaches the awaiting caller and the refresh below is skipped.
        await Task.Run(() => work(app));
        await RefreshSecurity(vaultId);
    }

    private void MaybeShowSecuritySheet()
    {
        // _securitySheetUp keeps a second call from queuing another sheet while one is waiting or
        // shown.
        if (_securitySheetUp || PickSecuritySheet() is null) return;
        _securitySheetUp = true;
        // Queued at idle priority, so the sheet comes up after the dispatcher's pending input and
        // layout work.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            // Picked again at idle time because what needs attention may have changed since the
            // call was queued; if nothing is left, only the flag is lowered.
            if (PickSecuritySheet() is not { } pick)
            {
                _securitySheetUp = false;
                return;
            }
            var (id, kind) = pick;
            // _userModalUp is raised for the sheet and put back to its earlier value afterwards,
            // so a sheet shown over another modal does not lower that modal's flag.
            var wasModalUp = _userModalUp;
            _userModalUp = true;
            try
            {
                switch (kind)
                {
                    case SecuritySheetKind.Review:
                        ShowOwnerKeyReviewDialog(id, true);
                        break;
                    case SecuritySheetKind.SpacePassword:
                        // Choosing later hands the kind and vault to PostponeSecuritySheet instead
                        // of adopting a password.
                        ShowSignedActionDialog(
                            Strings["security.space_password_title", "스페이스 비밀번호"],
                            Strings["security.space_password_body", ""],
                            Strings["common.ok", "확인"],
                            pw => SecurityAction(id, a => a.VaultAdoptSpacePassword(pw)),
                            false,
                            Strings["security.later", "나중에"],
                            () => PostponeSecuritySheet(SecuritySheetKind.SpacePassword, id));
                        break;
                    case SecuritySheetKind.PendingDevices:
                        ShowPendingDevicesDialog(id);
                        break;
                }
            }
            finally
            {
                // The finally lowers both flags even when a dialog throws, so later calls are not
                // blocked.
                _securitySheetUp = false;
                _userModalUp = wasModalUp;
            }
            // Called again once the sheet closes, so pending sheets come up one after another
            // until PickSecuritySheet returns nothing.
            MaybeShowSecuritySheet();
        }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
    }
}
