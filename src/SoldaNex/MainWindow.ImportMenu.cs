/*
 * Keeps per-account team status, asks what to do with sync deletions that are on hold, builds the
 * icon and emoji picker, and runs imports from the menu, including the Notion flow. SetOrgInfo
 * updates the account map, mirrors the default account into _orgInfo and raises OrgChanged only
 * when something really changed. The import menu sends each choice to a file or folder dialog. The
 * Notion path plans the export off the UI thread, asks which attachments to include, then runs the
 * import while a 250 ms timer polls progress into the drop banner. _notionImportRunning and
 * _vaultCopiesRunning are raised for the whole run and disable the import menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ── 노션 가져오기 ───────────────────────────────────────

    internal OrgInfo OrgInfoNow => _orgInfo;
    internal string OrgJoinMessage => _orgJoinMessage;
    internal bool OrgJoinRunning => _orgJoinRunning;

    /// 잠금 화면의 동작을 막아야 하는지 — 잠그는 중이거나 팀 입장이 도는 동안은
    /// 오류 줄에 이유를 보이고 true.
    private bool RefuseWhileOrgJoinRuns()
    {
        // The locking check comes first, so a lock in progress shows its own message even while a
        // team join is also running.
        if (LockRunning)
        {
            ShowLockError(Strings["lockscreen.locking", "잠그는 중…"]);
            return true;
        }
        if (!_orgJoinRunning) return false;
        // An empty join message falls back to the generic opening text, so the error line is never
        // blank.
        ShowLockError(_orgJoinMessage.Length > 0
            ? _orgJoinMessage
            : Strings["lockscreen.opening", "여는 중…"]);
        return true;
    }

    /// 입장 단계가 진행 중이거나 복구 입력 창이 떠 있거나 첫 준비가 도는 동안 true.
    private bool PendingHandleBusy => _joinPhase != default || _restorePromptUp || _startBusy;

    /// <summary>
    /// Two nulls count as equal and one null never does. Members and shares are compared in order,
    /// and each share's members are joined with commas, so a reordered list counts as a change.
    /// </summary>
    static bool SameOrg(OrgInfo a, OrgInfo b)
    {
        if (a == null || b == null) return a == null && b == null;
        if (a.Role != b.Role || a.HostPresent != b.HostPresent || a.HostName != b.HostName ||
            !a.Members.SequenceEqual(b.Members)) return false;
        // 볼트 목록이 같아야 한다 — 이름·문구·아이콘·색·구성원까지 비교한다.
        return a.Shares.Select(x => (x.VaultId, x.Name, x.Phrase, x.Icon, x.Color, string.Join(",", x.Members))).SequenceEqual(
            b.Shares.Select(x => (x.VaultId, x.Name, x.Phrase, x.Icon, x.Color, string.Join(",", x.Members))));
    }

    /// <summary>
    /// Returns null when the account has no stored team status.
    /// </summary>
    internal OrgInfo OrgInfoFor(string email)
        => _orgInfoByAccount.TryGetValue(email, out var o) ? o : null;

    /// <summary>
    /// before is read ahead of the map change so the old and new values can be compared. A null
    /// info removes the entry rather than storing null.
    /// </summary>
    private void SetOrgInfo(string email, OrgInfo info)
    {
        var before = OrgInfoFor(email);
        if (info == null) _orgInfoByAccount.Remove(email);
        else _orgInfoByAccount[email] = info;
        // 기본 계정의 팀 상태를 _orgInfo 로 두고, 바뀌었으면 OrgChanged 를 알린다.
        var def = OrgInfoFor(AccountsNow.DefaultEmail);
        // The event fires if the edited account changed or if the default account's status differs
        // from the cached _orgInfo. For example, when the default email switches to an account
        // with other status, OrgChanged fires even though the edited entry is unchanged.
        var changed = !SameOrg(before, info) || !SameOrg(_orgInfo, def);
        _orgInfo = def;
        if (changed) OrgChanged?.Invoke();
    }

    /// <summary>
    /// Unlike SetOrgInfo, this always raises OrgChanged after the change runs, with no comparison.
    /// </summary>
    private void SetOrgState(Action change)
    {
        change();
        OrgChanged?.Invoke();
    }

    internal event Action OrgChanged;

    /// <summary>
    /// Apply gives answer true, Restore gives false, and Later or closing the window leaves it
    /// null. The answer is then sent to ResolveHeldDeletions on a worker thread.
    /// </summary>
    void AskHeldDeletions(QuanotroApp app, string vault, HeldDeletionsFfi held)
    {
        var strings = Strings;
        var message = strings["sync.held_deletions_body"];
        // When sample titles exist, the examples line goes before the body text, separated by a
        // blank line.
        if (held.sampleTitles.Length > 0)
            message = strings["sync.held_deletions_examples", "",
                              ("titles", string.Join(", ", held.sampleTitles))] + "\n\n" + message;
        var title = strings["sync.held_deletions_title", "",
                            ("count", held.count.ToString())];
        var win = NewModal(title, 460);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(message));
        var row = ButtonRow();
        var later = new Button { Content = strings["sync.held_deletions_later", "나중에"],
                                 Padding = new Thickness(14, 4, 14, 4),
                                 Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var apply = new Button { Content = strings["sync.held_deletions_apply", "삭제 적용"],
                                 Padding = new Thickness(14, 4, 14, 4),
                                 Margin = new Thickness(0, 0, 8, 0) };
        var restore = new Button { Content = strings["sync.held_deletions_restore", "되살리기"],
                                   Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
        row.Children.Add(later);
        row.Children.Add(apply);
        row.Children.Add(restore);
        panel.Children.Add(row);
        win.Content = panel;

        bool? answer = null;
        apply.Click += (_, _) => { answer = true; win.Close(); };
        restore.Click += (_, _) => { answer = false; win.Close(); };
        later.Click += (_, _) => win.Close();

        // _userModalUp stays true only while the dialog is open, and the finally block resets it
        // even if ShowDialog throws.
        _userModalUp = true;
        try { win.ShowDialog(); } finally { _userModalUp = false; }
        // A null answer (Later or window closed) returns here, so the vault is not removed from
        // _heldAsked on that path.
        if (answer is not { } applyIt) return;

        // The continuation runs whether or not the call failed. It goes back to the UI thread,
        // clears the vault from _heldAsked and shows only the base exception's message as a
        // warning.
        Task.Run(() => app.ResolveHeldDeletions(applyIt)).ContinueWith(t =>
            Dispatcher.BeginInvoke(() =>
            {
                _heldAsked.Remove(vault);
                if (t.IsFaulted)
                    MessageBox.Show(this, t.Exception?.GetBaseException().Message ?? "",
                                    title, MessageBoxButton.OK,
                                    MessageBoxImage.Warning);
            }));
    }

    // ── 가져오기 ────────────────────────────────────────────

    /// 문자열 아이콘 하나를 시각물로 — lucide 도형이면 도형, 아니면 이모지 글자.
    internal static FrameworkElement IconVisual(string value, double size, Brush stroke = null)
    {
        // A value that LucideIcons recognizes draws as a shape with the given stroke, or
        // IconStroke by default. Any other value is drawn as emoji text.
        if (LucideIcons.GeometryFor(value) is Geometry g)
            return LucideIcons.Make(g, size, stroke ?? IconStroke);
        return new Emoji.Wpf.TextBlock { Text = value, FontSize = size,
                                         VerticalAlignment = VerticalAlignment.Center };
    }

    /// 아이콘이 없거나 알 수 없는 lucide 이름이면 fallback 글자로, 그것도 비면 null.
    internal static FrameworkElement IconOrFallback(string icon, string fallback,
                                                    double fontSize, Brush stroke = null)
    {
        // A null icon becomes an empty string. A matched shape is drawn at 1.15 times the font
        // size, so a font size of 12 gives 13.8.
        icon = icon?.Trim() ?? "";
        if (LucideIcons.GeometryFor(icon) is Geometry g)
            return LucideIcons.Make(g, fontSize * 1.15, stroke ?? IconStroke);
        // An unknown name that starts with "lucide:" is not shown as raw text and drops through to
        // the fallback.
        if (icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal))
            return new Emoji.Wpf.TextBlock { Text = icon, FontSize = fontSize,
                                             VerticalAlignment = VerticalAlignment.Center };
        // With no usable icon and an empty fallback, the caller gets null and must handle that.
        if (fallback.Length == 0) return null;
        return new TextBlock { Text = fallback, FontSize = fontSize,
                               VerticalAlignment = VerticalAlignment.Center };
    }

    /// 아이콘/이모지 두 탭으로 고르는 선택기 — 고른 값은 pick 으로 넘긴다.
    private FrameworkElement BuildIconPicker(string current, Action<string> pick)
    {
        var strings = Strings;
        var panel = new StackPanel();
        var tabs = new StackPanel { Orientation = Orientation.Horizontal,
                                    Margin = new Thickness(0, 0, 0, 4) };
        var iconTab = new IconTabButton(strings["editor.icon.icon", "아이콘"]);
        var emojiTab = new IconTabButton(strings["editor.icon.emoji", "이모지"]);
        tabs.Children.Add(iconTab.Element);
        tabs.Children.Add(emojiTab.Element);
        panel.Children.Add(tabs);
        var grid = new WrapPanel();
        var scroller = new ScrollViewer { Height = 150,
                                          VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                                          HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                                          Content = grid };
        panel.Children.Add(scroller);

        // 반영 세대 — 빠른 전환에서 이전 실행이 다시 앉히지 않는다(Unloaded 로도 취소)
        int generation = 0;
        // Unloading bumps the generation, so a render still queued after the picker leaves the
        // tree does nothing.
        grid.Unloaded += (_, _) => generation++;

        // The grid is cleared at once and refilled later at Render priority. Only names that
        // resolve to a shape are added, and the scroller goes back to the top after each fill.
        void ShowIcons()
        {
            iconTab.Active = true;
            emojiTab.Active = false;
            grid.Children.Clear();
            RenderSoon(IconChoices.Names, n => LucideIcons.GeometryFor(n) is Geometry, n =>
            {
                var b = new StackPanel { Width = 34, Margin = new Thickness(2) };
                b.Children.Add(LucideIcons.Make(LucideIcons.GeometryFor(n), 24));
                b.ToolTip = n;
                b.Cursor = Cursors.Hand;
                // The picked value is the icon reference made by LucideIcons.Ref, not the bare
                // name.
                b.MouseLeftButtonUp += (_, _) => pick(LucideIcons.Ref(n));
                return b;
            }, () => scroller.ScrollToTop());
        }

        void ShowEmoji()
        {
            iconTab.Active = false;
            emojiTab.Active = true;
            grid.Children.Clear();
            // The first 33 emojis are taken before filtering, so fewer than 33 appear if some of
            // them are icon references.
            RenderSoon(IconChoices.Emojis.Take(33), e => !LucideIcons.IsIconRef(e), e =>
            {
                var t = new TextBlock { Text = e, Width = 30, Height = 28, Margin = new Thickness(2),
                                        FontSize = 16, TextAlignment = TextAlignment.Center,
                                        TextWrapping = TextWrapping.Wrap, Cursor = Cursors.Hand,
                                        VerticalAlignment = VerticalAlignment.Center };
                t.MouseLeftButtonUp += (_, _) => pick(e);
                return t;
            });
        }

        // Each call stores a new generation number, and the queued work runs only if no later call
        // or unload has changed it. Example: Icons gets gen 1, then a quick click on Emoji gets
        // gen 2, so the first callback sees 1 ≠ 2 and leaves the grid alone.
        void RenderSoon<T>(IEnumerable<T> values, Func<T, bool> admit,
                           Func<T, FrameworkElement> make, Action after = null)
        {
            int gen = ++generation;
            Dispatcher.InvokeAsync(() =>
            {
                if (gen != generation) return;
                grid.Children.Clear();
                foreach (var v in values)
                {
                    if (!admit(v)) continue;
                    grid.Children.Add(make(v));
                }
                after?.Invoke();
            }, DispatcherPriority.Render);
        }

        iconTab.Click = ShowIcons;
        emojiTab.Click = ShowEmoji;
        // The picker always opens on the icon tab.
        ShowIcons();
        return panel;
    }

    /// <summary>
    /// The enabled state is read once when the menu is built. It is off while a Notion import or
    /// any vault copy is running.
    /// </summary>
    private MenuItem ImportMenu()
    {
        var strings = Strings;
        var menu = new MenuItem { Header = strings["menu.import_menu", "가져오기"],
                                  IsEnabled = !_notionImportRunning && _vaultCopiesRunning == 0 };

        void AddItem(string key, string fallback, Action action)
        {
            var mi = new MenuItem { Header = strings[key, fallback] };
            mi.Click += (_, _) => action();
            menu.Items.Add(mi);
        }
        AddItem("menu.import_notion", "노션 가져오기…", ImportNotionFromMenu);
        menu.Items.Add(new Separator());

        // Each source adds one item, and its lambda captures that source's own filter and folders
        // flag.
        foreach (var (key, fallback, filter, folders) in ImportSources)
        {
            AddItem(key, fallback, () => ImportFromSource(filter, folders));
        }
        menu.Items.Add(new Separator());
        AddItem("menu.import_any", "파일 또는 폴더 가져오기…", ImportAnyFromMenu);
        return menu;
    }

    /// <summary>
    /// Nothing happens while the app is locked. For sources that accept folders, true (files) falls
    /// through to the file dialog and false goes to folder import.
    /// </summary>
    void ImportFromSource(string filter, bool folders)
    {
        if (!_app.IsUnlocked()) return;
        if (folders)
        {
            // 폴더로도 받을 수 있는 형식이면 파일과 폴더 중 무엇을 고를지 먼저 묻는다
            var pick = AskFileOrFolder(Strings["import.pick_message"]);
            if (pick == null) return;
            if (pick == false) { ImportFolderFromDisk(); return; }
        }
        var dlg = new Microsoft.Win32.OpenFileDialog
        {
            Title = Strings["menu.import_menu", "가져오기"],
            Filter = filter,
            Multiselect = false,
        };
        if (dlg.ShowDialog(this) != true) return;
        ImportPathIntoTargetFolder(dlg.FileName);
    }

    private void ImportAnyFromMenu()
    {
        if (!_app.IsUnlocked()) return;
        var pick = AskFileOrFolder(Strings["import.pick_message"]);
        if (pick == null) return;
        if (pick == true) ImportNoteFromFile();
        else ImportFolderFromDisk();
    }

    bool? AskFileOrFolder(string message)
    {
        var strings = Strings;
        var choice = Dialogs.Choose(this, strings["menu.import_menu", "가져오기"], message,
                                    strings["import.pick_files", "파일 선택…"],
                                    strings["lockscreen.choose_folder", "폴더 선택…"]);
        // Choose returns the button index: 0 (files) maps to true, 1 (folder) to false, and a
        // dismissed dialog to null.
        return choice == null ? (bool?)null : choice == 0;
    }

    private void ImportNotionFromMenu()
    {
        if (!_app.IsUnlocked() || _notionImportRunning) return;
        var strings = Strings;
        var pick = Dialogs.Choose(this, strings["notion.import_title", "노션 가져오기"],
                                  strings["notion.pick_message"],
                                  strings["import.pick_files", "파일 선택…"],
                                  strings["lockscreen.choose_folder", "폴더 선택…"]);
        if (pick == null) return;
        string path;
        // Index 0 opens a file dialog limited to zip, md and csv files; any other index opens a
        // folder dialog.
        if (pick == 0)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog
            {
                Title = strings["notion.import_title", "노션 가져오기"],
                Filter = "Notion (*.zip;*.md;*.csv)|*.zip;*.md;*.csv",
                Multiselect = false,
            };
            if (dlg.ShowDialog(this) != true) return;
            path = dlg.FileName;
        }
        else
        {
            var dlg = new Microsoft.Win32.OpenFolderDialog
            {
                Title = strings["notion.import_title", "노션 가져오기"],
            };
            if (dlg.ShowDialog(this) != true) return;
            path = dlg.FolderName;
        }
        // Runs without being awaited, and the target folder is read at this moment and passed in.
        _ = RunNotionImport(path, _targetFolderId);
    }

    async Task RunNotionImport(string path, string folderId)
    {
        if (_notionImportRunning) return;
        _notionImportRunning = true;
        var strings = Strings;
        var app = _app;
        NotionPlan plan;
        // Planning runs off the UI thread, and any exception is treated the same as "not an
        // export".
        try { plan = await Task.Run(() => app.NotionPlan(path)); }
        catch { plan = null; }
        // The path is accepted if the plan calls it Notion or finds at least one page or database.
        // For example, isNotion false with 0 pages and 0 databases is rejected.
        if (plan == null || (!plan.isNotion && plan.pages + plan.databases <= 0))
        {
            MessageBox.Show(this, strings["notion.not_export"],
                            strings["notion.import_title", "노션 가져오기"]);
            _notionImportRunning = false;
            return;
        }
        var options = AskNotionOptions(plan);
        if (options == null) { _notionImportRunning = false; return; }

        // The vault id is saved so the code can tell afterwards whether the user is still in the
        // same vault.
        var vaultId = _activeVaultId;
        // The local UTC offset in minutes right now, for example 540 for UTC+9.
        var tz = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
        _notionImportRunning = true;
        // Raising the copy counter disables the import menu, and the listener is told that copy
        // state changed.
        _vaultCopiesRunning++;
        _viCopyStateChanged?.Invoke();
        // Total 0 shows an indeterminate banner at once, before the first poll.
        ShowNotionProgress(new NotionProgress(0, 0));
        var poll = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        // Errors while reading progress are ignored so the timer keeps polling until the import
        // ends.
        poll.Tick += (_, _) =>
        {
            try { ShowNotionProgress(app.NotionImportProgress()); }
            catch { }
        };
        poll.Start();
        NotionSummary summary = null;
        Exception failure = null;
        try
        {
            summary = await Task.Run(() => app.ImportNotion(
                path, folderId, options.Value.withImages, options.Value.withFiles,
                options.Value.withUnlinked, tz));
        }
        catch (Exception e) { failure = e; }
        finally
        {
            // The finally block stops polling, restores both flags and hides the banner on both
            // success and failure.
            poll.Stop();
            _notionImportRunning = false;
            _vaultCopiesRunning--;
            _viCopyStateChanged?.Invoke();
            DropBanner.Visibility = Visibility.Collapsed;
            DropBannerBar.Visibility = Visibility.Collapsed;
        }
        // 다른 저장소로 바뀌었으면 트리와 폴더 보기는 건드리지 않는다
        bool stillHere = !TearingDown && ReferenceEquals(app, _app) && vaultId == _activeVaultId;
        // The tree refresh comes before the error check, so it runs on failure as well.
        if (stillHere) RefreshTree();
        if (failure != null)
        {
            MessageBox.Show(this, ErrorText(failure), strings["sidebar.import_failed", "가져오기 실패"]);
            return;
        }
        // A null summary with no exception ends quietly, with no message.
        if (summary == null) return;
        if (stillHere)
        {
            // The landing folder becomes the target folder and opens in the file view.
            var landing = NotionLandingFolder(app, summary);
            if (landing != null) { _targetFolderId = landing; ShowFiles(landing, false); }
        }
        var msg = strings["notion.done_message", "",
            ("notes", summary.notes.ToString()),
            ("databases", summary.databases.ToString()),
            ("rows", summary.rows.ToString()),
            ("images", summary.images.ToString()),
            ("files", summary.files.ToString())];
        // The skipped count is added only when at least one item was skipped.
        if (summary.skipped > 0)
            msg += "\n" + strings["notion.done_skipped", "",
                                  ("skipped", summary.skipped.ToString())];
        MessageBox.Show(this, msg, strings["notion.done_title", "노션 가져오기 완료"]);
    }

    /// 가져온 결과를 보여 줄 폴더 — 최상위 폴더, 없으면 주 문서가 든 폴더
    static string NotionLandingFolder(QuanotroApp app, NotionSummary summary)
    {
        // The root folder is used first. With no root and no main document the result is null, and
        // a failed metadata lookup also gives null.
        if (summary.rootFolderId.Length > 0) return summary.rootFolderId;
        if (summary.mainDocId.Length == 0) return null;
        try { return app.DocumentMeta(summary.mainDocId)?.folderId; }
        catch { return null; }
    }

    /// 가져오기 전 첨부 선택 창 — 취소하면 null
    (bool withImages, bool withFiles, bool withUnlinked)? AskNotionOptions(NotionPlan plan)
    {
        // All three checkboxes start ticked, and byte sizes are cast to long for FormatBytes.
        var strings = Strings;
        var win = NewModal(strings["notion.import_title", "노션 가져오기"], 480);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(strings["notion.import_message", "",
                                        ("pages", plan.pages.ToString()),
                                        ("databases", plan.databases.ToString()),
                                        ("rows", plan.rows.ToString())]));
        var images = new CheckBox { Content = strings["notion.include_images", "",
                                       ("count", plan.images.ToString()),
                                       ("size", FormatBytes((long)plan.imageBytes))],
                                    IsChecked = true,
                                    Margin = new Thickness(0, 0, 0, 6) };
        var files = new CheckBox { Content = strings["notion.include_files", "",
                                      ("count", plan.files.ToString()),
                                      ("size", FormatBytes((long)plan.fileBytes))],
                                   IsChecked = true,
                                   Margin = new Thickness(0, 0, 0, 6) };
        var unlinked = new CheckBox { Content = strings["notion.include_unlinked", "본문에 연결되지 않은 첨부도 가져오기"],
                                      IsChecked = true,
                                      Margin = new Thickness(0, 0, 0, 2) };
        panel.Children.Add(images);
        panel.Children.Add(files);
        panel.Children.Add(unlinked);
        panel.Children.Add(new TextBlock { Text = strings["notion.include_unlinked_hint"],
                                  TextWrapping = TextWrapping.Wrap, FontSize = 11,
                                  Foreground = Brushes.Gray,
                                  Margin = new Thickness(20, 0, 0, 8) });
        panel.Children.Add(new TextBlock { Text = strings["notion.attachments_hint"],
                                  TextWrapping = TextWrapping.Wrap, FontSize = 11,
                                  Foreground = Brushes.Gray,
                                  Margin = new Thickness(0, 0, 0, 14) });
        var row = new StackPanel { Orientation = Orientation.Horizontal,
                                   HorizontalAlignment = HorizontalAlignment.Right };
        var ok = new Button { Content = strings["notion.import_button", "가져오기"],
                              Padding = new Thickness(16, 5, 16, 5), IsDefault = true,
                              Margin = new Thickness(0, 0, 8, 0) };
        var cancel = new Button { Content = strings["common.cancel", "취소"],
                                  Padding = new Thickness(16, 5, 16, 5), IsCancel = true };
        // Only OK sets DialogResult to true. Cancel (IsCancel) or closing the window makes
        // ShowDialog return something other than true, which gives null.
        ok.Click += (_, _) => win.DialogResult = true;
        row.Children.Add(ok);
        row.Children.Add(cancel);
        panel.Children.Add(row);
        win.Content = panel;
        return win.ShowDialog() == true
            ? (images.IsChecked == true, files.IsChecked == true, unlinked.IsChecked == true)
            : null;
    }

    void ShowNotionProgress(NotionProgress p)
    {
        // The tooltip is cleared so text left on the shared drop banner does not show during the
        // import.
        DropBanner.ToolTip = null;
        var strings = Strings;
        // The inline fallback shows the counts even when the string table has no entry for the
        // key.
        DropBannerText.Text = strings["notion.progress", $"노션 가져오는 중… {p.done} / {p.total}",
            ("done", p.done.ToString()), ("total", p.total.ToString())];
        DropBannerBar.IsIndeterminate = p.total == 0;
        if (p.total > 0)
        {
            DropBannerBar.Maximum = p.total;
            // The bar value is capped at the total, so done 12 of total 10 shows 10.
            DropBannerBar.Value = Math.Min(p.done, p.total);
        }
        DropBannerBar.Visibility = Visibility.Visible;
        DropBanner.Visibility = Visibility.Visible;
    }
}
