/*
 * Handles part of the main window's work: HTML file tabs, icon and emoji pickers, and the import
 * commands. HTML tabs keep one live view per attachment id in _htmlTabs, shared by every panel
 * that shows that file. HtmlTabView creates views on demand, MountHtmlTab moves a view into a
 * panel's content host, SyncHtmlTabs hides or disposes views as panels change, and the crumb and
 * path-bar helpers read the same views. The import menu leads to per-source file pickers or to the
 * workspace-export import. That import plans first, asks for options, then runs off the UI thread
 * while a timer polls its progress and the running counters keep the menu disabled.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Wpf;
using NAudio.Wave;
using uniffi.quanotro_ffi;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using DataObject = System.Windows.DataObject;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
#pragma warning disable CS0618

namespace SoldaNex;
public partial class MainWindow
{
    /// <summary>
    /// Opens an attachment as an HTML tab, optionally in a given panel, then redraws and saves the
    /// panel layout.
    /// </summary>
    private void OpenHtmlFile(string attachmentId, string name, int? panel = null)
    {
        // Nothing opens while the vault is locked or when the attachment id is empty.
        if (!_app.IsUnlocked() || attachmentId.Length == 0) return;
        _panels.OpenHtmlFile(attachmentId, name, panel);
        // A view already in the cache whose file was missing gets another load attempt; a view not
        // yet cached is created and loaded later by HtmlTabView when the tab is mounted.
        if (_htmlTabs.TryGetValue(attachmentId, out var tabView) && tabView.IsMissing)
            tabView.LoadAsync();
        // The redraw must come after the panel model changes so the new tab shows up; persisting
        // last saves the final state.
        UpdatePanels();
        PersistPanels();
    }

    /// <summary>
    /// The live view for this HTML tab, built and started loading the first time it is asked
    /// for; id-keyed so a reorder or another panel's snapshot of the same file shows the same
    /// one.
    /// </summary>
    private HtmlFileTabView HtmlTabView(TabItem tab)
    {
        var id = tab.AttachmentId;
        if (_htmlTabs.TryGetValue(id, out var existing)) return existing;
        var view = new HtmlFileTabView(_app, Strings, id, tab.FileName)
        {
            Visibility = Visibility.Hidden,
        };
        // Fold a changed title into every open snapshot and rebuild the tab and path bars.
        view.Changed += () =>
        {
            // A view that has since been dropped or replaced under the same id can still raise
            // Changed, so only the view currently cached for this id may rewrite snapshots.
            if (!_htmlTabs.TryGetValue(id, out var current) || !ReferenceEquals(current, view)) return;
            foreach (var snapshot in _panels.HtmlTabs)
                if (snapshot.AttachmentId == id && view.FileName.Length > 0)
                    snapshot.FileName = view.FileName;
            for (var p = 0; p < _slots.Count && p < _panels.Panels.Count; p++)
            {
                BuildTabBar(_slots[p], _panels.Panels[p]);
                BuildPathBar(_slots[p], _panels.Panels[p].Active);
            }
        };
        // Cached before loading starts, so a Changed raised during LoadAsync already passes the
        // identity check above.
        _htmlTabs[id] = view;
        view.LoadAsync();
        return view;
    }

    /// <summary>
    /// Drops the views whose attachment left the snapshot list (forgotten, or its last panel
    /// shut) and hides every view that is not the active tab of some panel.
    /// </summary>
    private void SyncHtmlTabs()
    {
        // The ids still referenced by any panel's tab snapshots; every cached view outside this
        // set is removed from its host and disposed.
        var open = new HashSet<string>(_panels.HtmlTabs.Select(t => t.AttachmentId));
        // ToList copies the stale keys first, because removing entries while enumerating the
        // dictionary itself would throw.
        foreach (var gone in _htmlTabs.Keys.Where(k => !open.Contains(k)).ToList())
        {
            var gone_ = _htmlTabs[gone];
            _htmlTabs.Remove(gone);
            if (gone_.Parent is System.Windows.Controls.Panel host) host.Children.Remove(gone_);
            gone_.Dispose();
        }
        // Only the active tab of each panel stays visible. Views for inactive but still open tabs
        // are hidden, not disposed, so switching back to them does not reload.
        var active = new HashSet<string>(
            _panels.Panels.Select(p => p.Active).Where(t => t != null && t!.Kind == TabKind.HtmlFile)
                .Select(t => t!.AttachmentId));
        foreach (var (id, view) in _htmlTabs)
            if (!active.Contains(id)) view.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Puts this panel's HTML tab on screen, moving the view out of any other host it sat in.
    /// A view that moved here, or one that was hidden before, is repainted on appearing.
    /// </summary>
    private void MountHtmlTab(PanelSlot slot, TabItem tab)
    {
        var view = HtmlTabView(tab);
        // Worked out before the view moves, because after the steps below it is always parented
        // here and visible, so this would always be false.
        var mine = !ReferenceEquals(view.Parent, slot.Content) || view.Visibility != Visibility.Visible;
        if (view.Parent is System.Windows.Controls.Panel stale && !ReferenceEquals(stale, slot.Content))
            stale.Children.Remove(view);
        if (!slot.Content.Children.Contains(view)) slot.Content.Children.Add(view);
        view.Visibility = Visibility.Visible;
        if (mine) view.RepaintAfterShown();
    }

    /// <summary>
    /// Takes every cached view out of its host and disposes it, then empties the cache so later
    /// lookups build fresh views.
    /// </summary>
    private void DisposeHtmlTabs()
    {
        foreach (var view in _htmlTabs.Values)
        {
            if (view.Parent is System.Windows.Controls.Panel host) host.Children.Remove(view);
            view.Dispose();
        }
        _htmlTabs.Clear();
    }

    /// <summary>The snapshot's name, else the live view's title, else a plain "HTML".</summary>
    private string HtmlTabLabel(TabItem tab)
    {
        // The snapshot's stored name wins. The live view's title is used only when the snapshot
        // name is empty, and a null attachment id is looked up as an empty key.
        var name = tab.FileName.Length > 0
            ? tab.FileName
            : _htmlTabs.TryGetValue(tab.AttachmentId ?? "", out var view) ? view.FileName : "";
        return "🌐 " + (name.Length > 0 ? name : "HTML");
    }

    /// <summary>
    /// The path bar's breadcrumbs while an HTML file is on the panel: the folder chain the
    /// file lives in, then the file itself.
    /// </summary>
    private List<PathCrumb> HtmlCrumbs(TabItem tab)
    {
        _htmlTabs.TryGetValue(tab.AttachmentId ?? "", out var view);
        var name = tab.FileName.Length > 0 ? tab.FileName : view?.FileName ?? "";
        var own = new PathCrumb("🌐", name.Length > 0 ? name : "HTML", null, "");
        // Not loaded or not placed yet: the file itself is the only crumb.
        if (view is null || !view.Placed) return [own];
        // With no folders in the chain, one crumb for unfiled notes stands in for the folder path.
        // That crumb opens the browse view with a null folder id.
        var crumbs = new List<PathCrumb>();
        var chain = FolderChain(view.FolderId);
        if (chain.Count == 0)
        {
            crumbs.Add(new PathCrumb("🗂", Strings["sidebar.unfiled", "미분류"],
                () => OpenBrowseCrumb(null), ""));
        }
        else
            foreach (var folder in chain)
            {
                // Copied into a local so each crumb's click handler captures its own folder id.
                var id = folder.id;
                crumbs.Add(new PathCrumb(FolderGlyph(folder.icon), folder.name,
                    () => OpenBrowseCrumb(id), folder.icon));
            }
        crumbs.Add(own);
        return crumbs;
    }

    /// <summary>
    /// The web source of an HTML tab, shown as a read-only line at the end of the panel's path
    /// bar. No-op when the tab has no view or the file carries no source url.
    /// </summary>
    private void AddHtmlSourceToPathBar(PanelSlot slot, TabItem tab, System.Windows.Media.Brush dim)
    {
        if (!_htmlTabs.TryGetValue(tab.AttachmentId ?? "", out var view)) return;
        // The view's own source display stays off; the path bar shows it instead.
        view.ShowsSource = false;
        var source = view.SourceUrl;
        // A null source adds nothing. The view's own source line stays off regardless, because
        // ShowsSource is cleared first.
        if (source == null) return;
        var line = Strings["html_tab.source", "출처: {url}", ("url", source)];
        var row = slot.PathBar.Children;
        // A read-only, borderless TextBox is used instead of a TextBlock so the URL can be
        // selected and copied. The full URL is also shown as the tooltip.
        var label = new TextBox
        {
            Text = line,
            IsReadOnly = true,
            BorderThickness = new Thickness(0),
            Background = System.Windows.Media.Brushes.Transparent,
            Foreground = dim,
            FontSize = 11,
            Margin = new Thickness(8, 0, 0, 0),
            Padding = new Thickness(0),
            VerticalAlignment = VerticalAlignment.Center,
            ToolTip = source,
        };
        row.Add(label);
    }

    /// <summary>
    /// Looks the brush up in the application resources at each call, so a theme switch that
    /// replaces these keys shows up the next time a picker is built.
    /// </summary>
    private static Brush ThemeBrush(string key) =>
        (Brush)Application.Current.Resources[key];

    /// <summary>The stroke the picker glyphs are drawn in.</summary>
    private static Brush IconStroke => ThemeBrush("PickerIcon");
    /// <summary>The brushes for the icon picker's selected and hovered cells.</summary>
    private static Brush IconCellSelected => ThemeBrush("PickerSelected");
    private static Brush IconCellHover    => ThemeBrush("PickerHover");

    /// <summary>
    /// One value, whatever it is: a Lucide icon stroked in the picker's own colour, or the text of
    /// an emoji.
    /// </summary>
    internal static FrameworkElement IconVisual(string value, double size, Brush? stroke = null)
    {
        // A value that LucideIcons resolves to a geometry is drawn as a stroked icon. Anything
        // else is treated as emoji text.
        var geometry = LucideIcons.GeometryFor(value);
        return geometry != null
            ? LucideIcons.Make(geometry, size, stroke ?? IconStroke)
            : new Emoji.Wpf.TextBlock { Text = value, FontSize = size, VerticalAlignment = VerticalAlignment.Center };
    }

    /// <summary>
    /// Something stored as <c>lucide:&lt;name&gt;</c>, an emoji or nothing: a Lucide icon stroked
    /// in the caller's own colour, the glyph's own rendering, or a fallback the caller supplies
    /// (null when the fallback is empty). A Lucide reference whose name is not known falls
    /// through to the fallback rather than showing the raw <c>lucide:</c> string.
    /// </summary>
    internal static FrameworkElement? IconOrFallback(string? icon, string fallback, double fontSize, Brush? stroke = null)
    {
        // Null and surrounding whitespace are normalised first, so "  " and null both reach the
        // fallback branch.
        var value = icon?.Trim() ?? "";
        var geometry = LucideIcons.GeometryFor(value);
        // Lucide icons are drawn 15% larger than the font size to match emoji height; for example,
        // a fontSize of 14 gives an icon 16.1 units across.
        if (geometry != null)
            return LucideIcons.Make(geometry, fontSize * 1.15, stroke ?? IconStroke);
        // Only non-empty values without the lucide: prefix are shown as emoji. A prefixed value
        // with no geometry drops through to the fallback.
        if (value.Length > 0 && !value.StartsWith("lucide:", StringComparison.Ordinal))
            return new Emoji.Wpf.TextBlock { Text = value, FontSize = fontSize, VerticalAlignment = VerticalAlignment.Center };
        return fallback.Length == 0
            ? null
            : new System.Windows.Controls.TextBlock { Text = fallback, FontSize = fontSize, VerticalAlignment = VerticalAlignment.Center };
    }

    /// <summary>
    /// Builds a two-tab picker. Choosing a cell calls pick with either "lucide:&lt;name&gt;" or the
    /// emoji text.
    /// </summary>
    private FrameworkElement BuildIconPicker(string? current, Action<string> pick)
    {
        var wrap = new StackPanel();
        // Two tabs: the Lucide set and the emojis, sharing one grid.
        var tabs = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
        IconTabButton iconTab = null!;
        IconTabButton emojiTab = null!;
        iconTab = new IconTabButton(Strings["editor.icon.icon", "아이콘"]);
        emojiTab = new IconTabButton(Strings["editor.icon.emoji", "이모지"]);
        tabs.Children.Add(iconTab.Element);
        tabs.Children.Add(emojiTab.Element);
        wrap.Children.Add(tabs);

        WrapPanel grid = null!;
        grid = new System.Windows.Controls.WrapPanel();
        ScrollViewer scroller = null!;
        scroller = new System.Windows.Controls.ScrollViewer { Height = 150, VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled, Content = grid };
        wrap.Children.Add(scroller);
        // Bumped when the grid goes away, so pending emoji batches stop.
        var generation = 0;
        // Unloading the grid bumps the generation, so emoji work queued on the dispatcher after
        // the picker closes sees a stale token and stops.
        grid.Unloaded += (_, _) =>
        {
            generation++;
        };

        // Lists every Lucide name (an empty search returns them all) and skips any name with no
        // geometry. Each cell shows the name and reports the "lucide:" value.
        void FillGrid()
        {
            grid.Children.Clear();
            foreach (var name in LucideIcons.Search(""))
            {
                var geometry = LucideIcons.Geometry(name);
                if (geometry == null) continue;
                var glyph = name;
                grid.Children.Add(GridCell(LucideIcons.Make(geometry, 17), glyph, $"lucide:{glyph}", pick));
            }
        }

        void FillEmojis()
        {
            // Each fill takes a new token. An older fill, or an index callback that arrives after
            // the grid unloaded, finds the generation moved on and does nothing.
            var token = ++generation;
            WrapPanel? plot = null;
            void FillWindow()
            {
                // Appends at most 96 cells per dispatcher turn so the picker stays responsive. The
                // loop ends early when the append call returns false.
                if (token != generation || plot == null) return;
                const int batch = 96;
                var made = 0;
                while (made < batch && FillEmojiCellAppended(plot, pick))
                    made++;
                // A full batch of 96 means more cells may remain, so another round is queued at
                // Background priority. A short batch ends the chain.
                if (made == batch)
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(FillWindow));
            }
            var site = Path.Combine(AppContext.BaseDirectory, "emoji-picker");
            // The emoji index is loaded only when the emoji-picker directory next to the
            // executable exists. Without it, the grid shows a notice instead.
            var present = EntryKind.Of(site) == EntryKind.Directory;
            if (present)
            {
                grid.Children.Add(new System.Windows.Controls.TextBlock { Text = Strings["emoji_picker.loading_index", "이모지 목록을 불러오는 중…"], Margin = new Thickness(10), Foreground = System.Windows.Media.Brushes.Gray });
                EmojiPicker.LoadIndexAsync(site, entries =>
                {
                    if (token != generation) return;
                    plot = new System.Windows.Controls.WrapPanel();
                    grid.Children.Add(plot);
                    FillWindow();
                });
            }
            else
            {
                var search = Strings["emoji_picker.no_index.search", "PKG > Apply > Get… > 찾기 GitHub"];
                grid.Children.Add(new System.Windows.Controls.TextBlock
                {
                    Text = Strings["emoji_picker.no_index", "ⓘ 이모지 목록 없음:\n" + search],
                    Margin = new Thickness(10),
                    Foreground = System.Windows.Media.Brushes.Gray,
                    TextWrapping = TextWrapping.Wrap,
                });
            }
        }

        // Marks the chosen tab as selected and refills the shared grid with that tab's list. A new
        // generation stops an emoji fill still pending from the other tab.
        void ShowTab(string which)
        {
            iconTab.Selected = which == "icon";
            emojiTab.Selected = which == "emoji";
            generation++;
            grid.Children.Clear();
            if (which == "icon") FillGrid();
            else FillEmojis();
        }
        iconTab.Click = () => ShowTab("icon");
        emojiTab.Click = () => ShowTab("emoji");
        ShowTab("icon");
        return wrap;
    }

    private System.Windows.Controls.MenuItem ImportMenu()
    {
        var strings = Strings;
        // Disabled while the workspace-export import runs or any vault copy is in progress. That
        // import raises the copy counter too, so either condition alone is enough.
        var menu = new System.Windows.Controls.MenuItem { Header = strings["menu.import_menu", "가져오기"], IsEnabled = !_notionImportRunning && _vaultCopiesRunning == 0 };
        void Add(string header, Action run) => menu.Items.Add(MakeMenuItem(header, run));
        // The Notion import first, then one entry per import source, then the general
        // file-or-folder import.
        Add(strings["menu.import_notion", "노션 가져오기…"], ImportNotionFromMenu);
        menu.Items.Add(new System.Windows.Controls.Separator());
        foreach (var source in ImportSources)
        {
            // Each source opens the file picker with its own filter. The folders flag decides
            // whether a file-or-folder choice comes first.
            Add(strings[source.key, source.title], () => ImportFromSource(source.filter, source.folders));
            // The HTML source also gets an entry for importing from a URL.
            if (source.key == "menu.import_html")
            {
                Add(strings["menu.import_html_url", "HTML(URL) 가져오기…"], () => ImportHtmlUrlAfterBooks());
            }
        }
        menu.Items.Add(new System.Windows.Controls.Separator());
        Add(strings["menu.import_any", "파일 또는 폴더 가져오기…"], ImportAnyFromMenu);
        return menu;
    }

    /// <summary>
    /// One import source: pick a file in the source tool's own terms (the filter) and hand it
    /// to the import. A source that also takes folders asks first, and a folder goes to the
    /// folder import.
    /// </summary>
    private void ImportFromSource(string filter, bool folders)
    {
        // Returns without any dialog while the vault is locked.
        if (!_app.IsUnlocked()) return;
        if (folders)
        {
            var pick = AskFileOrFolder(Strings["import.pick_message", "가져올 것을 고르세요."]);
            if (pick is null) return;
            // Null means cancelled. False means a folder, which goes to the folder import, while
            // true falls through to the file dialog.
            if (pick == false) { ImportFolderFromDisk(); return; }
        }
        var dialog = new OpenFileDialog
        {
            Title = Strings["menu.import_menu", "가져오기"],
            Filter = filter,
            Multiselect = false,
        };
        if (dialog.ShowDialog(this) != true) return;
        ImportPathIntoTargetFolder(dialog.FileName);
    }

    /// <summary>
    /// A file or a folder: a file goes to the note importer, a folder to the folder import.
    /// </summary>
    private void ImportAnyFromMenu()
    {
        if (!_app.IsUnlocked()) return;
        var pick = AskFileOrFolder(Strings["import.pick_message", "가져올 것을 고르세요."]);
        if (pick is null) return;
        if (pick == true) { ImportNoteFromFile(); return; }
        ImportFolderFromDisk();
    }

    /// <summary>
    /// Returns true for the files button (choice 0), false for the folder button, and null when the
    /// dialog is dismissed.
    /// </summary>
    private bool? AskFileOrFolder(string message)
    {
        var choice = Dialogs.Choose(this,
            Strings["menu.import_menu", "가져오기"], message,
            Strings["import.pick_files", "파일 선택…"],
            Strings["lockscreen.choose_folder", "폴더 선택…"]);
        if (choice is null) return null;
        return choice == 0;
    }

    /// <summary>
    /// Notion's own import: pick an export file or folder, then the import itself runs with
    /// the options the user chose.
    /// </summary>
    private void ImportNotionFromMenu()
    {
        // A second run is refused here, before any dialog opens, as well as again inside
        // RunNotionImport.
        if (!_app.IsUnlocked() || _notionImportRunning) return;
        var strings = Strings;
        // File (a zip, markdown or csv export) or folder.
        var kind = Dialogs.Choose(this, strings["notion.import_title", "노션 가져오기"], strings["notion.pick_message", "…"],
            strings["import.pick_files", "파일 선택…"],
            strings["lockscreen.choose_folder", "폴더 선택…"]);
        if (kind is null) return;
        string path;
        // Choice 0 is a single file picked with the zip, md and csv filter. Any other answer opens
        // a folder picker.
        if (kind == 0)
        {
            var dialog = new OpenFileDialog { Title = strings["notion.import_title", "노션 가져오기"], Filter = "Notion (*.zip;*.md;*.csv)|*.zip;*.md;*.csv", Multiselect = false };
            if (dialog.ShowDialog(this) != true) return;
            path = dialog.FileName;
        }
        else
        {
            var picker = new Microsoft.Win32.OpenFolderDialog { Title = strings["notion.import_title", "노션 가져오기"] };
            if (picker.ShowDialog(this) != true) return;
            path = picker.FolderName;
        }
        // Fire-and-forget: RunNotionImport reports its own failures in message boxes, so the
        // returned task is discarded.
        _ = RunNotionImport(path, _targetFolderId);
    }

    /// <summary>
    /// Plans the import off the UI thread, asks for options, runs the import with progress polling,
    /// then refreshes and shows a summary.
    /// </summary>
    private async Task RunNotionImport(string path, string? folderId)
    {
        if (_notionImportRunning) return;
        _notionImportRunning = true;
        var strings = Strings;
        var app = _app;
        NotionPlan? plan;
        // Any exception while planning is treated the same as an empty plan.
        try { plan = await Task.Run(() => app.NotionPlan(path)); }
        catch { plan = null; }
        // The path is rejected when planning failed, or when the plan is not marked as an export
        // and counts no pages or databases. For example, a plan marked as an export still passes
        // even with zero pages.
        if (plan is null || (!plan.isNotion && plan.pages + plan.databases <= 0))
        {
            MessageBox.Show(this, strings["notion.not_export", "…"], strings["notion.import_title", "노션 가져오기"]);
            _notionImportRunning = false;
            return;
        }
        // Null means the options dialog was cancelled; only the running flag is undone.
        var options = AskNotionOptions(plan);
        if (options is null) { _notionImportRunning = false; return; }
        // A different vault unlocked meanwhile must not get its tree refreshed or its folder
        // changed by this import.
        var vaultId = _activeVaultId;
        // The local UTC offset in minutes.
        var tz = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
        // Both flags are set before the first await on the import, and the finally block below
        // always clears them, even when the import throws.
        _notionImportRunning = true;
        // Counts as a running copy, so the import menu is disabled meanwhile.
        _vaultCopiesRunning++;
        _viCopyStateChanged?.Invoke();
        ShowNotionProgress(new NotionProgress(0, 0));
        // The import runs off the UI thread; progress is polled every quarter second.
        var poll = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        poll.Tick += (_, _) =>
        {
            // Polling errors are swallowed, so a failed progress read only skips one update.
            try { ShowNotionProgress(app.NotionImportProgress()); }
            catch { }
        };
        poll.Start();
        NotionSummary? summary = null;
        Exception? failure = null;
        try
        {
            summary = await Task.Run(() =>
                app.ImportNotion(path, folderId, options.Value.images, options.Value.files, options.Value.unlinked, tz));
        }
        catch (Exception failed) { failure = failed; }
        finally
        {
            // Stops polling and hides the progress banner before any result or error is shown.
            poll.Stop();
            _notionImportRunning = false;
            _vaultCopiesRunning--;
            _viCopyStateChanged?.Invoke();
            DropBanner.Visibility = Visibility.Collapsed;
            DropBannerBar.Visibility = Visibility.Collapsed;
        }
        // The tree is refreshed only if the window is not tearing down and the same app instance
        // and vault are still active. The refresh runs even after a failure.
        var sameVault = !TearingDown && ReferenceEquals(app, _app) && vaultId == _activeVaultId;
        if (sameVault) RefreshTree();
        if (failure is not null)
        {
            MessageBox.Show(this, ErrorText(failure), strings["sidebar.import_failed", "가져오기 실패"]);
            return;
        }
        if (summary is null) return;
        // Show the folder where the imported notes landed.
        if (sameVault)
        {
            // Moves the import target folder and the file view to where the notes landed, so a
            // later import lands there too.
            var landing = NotionLandingFolder(app, summary);
            if (landing is not null)
            {
                _targetFolderId = landing;
                ShowFiles(landing, false);
            }
        }
        var done = strings["notion.done_message",
            "…",
            ("notes", summary.notes.ToString()), ("databases", summary.databases.ToString()),
            ("rows", summary.rows.ToString()), ("images", summary.images.ToString()), ("files", summary.files.ToString())];
        // Skipped blocks are mentioned only when there are some, as a count.
        if (summary.skipped > 0)
            done += "\n" + strings["notion.done_skipped", "…", ("skipped", summary.skipped.ToString())];
        MessageBox.Show(this, done,
            strings["notion.done_title", "노션 가져오기 완료"]);
    }

    /// <summary>
    /// The folder to open after an import: the import's own root folder, else the main page's
    /// folder, else none.
    /// </summary>
    private static string? NotionLandingFolder(QuanotroApp app, NotionSummary summary)
    {
        // An empty root folder id falls back to the main page's folder. An empty main page id, or
        // a metadata lookup that throws or returns null, gives null.
        if (summary.rootFolderId.Length > 0)
            return summary.rootFolderId;
        if (summary.mainDocId.Length == 0) return null;
        try { return app.DocumentMeta(summary.mainDocId)?.folderId; }
        catch { return null; }
    }

    /// <summary>
    /// Pick what an import brings, before any file work: the plan's counts, and one checkbox
    /// per attachment kind (with its count and size), all checked. Null when cancelled.
    /// </summary>
    private (bool images, bool files, bool unlinked)? AskNotionOptions(NotionPlan plan)
    {
        var strings = Strings;
        // Built fresh on each call and shown modally, so the method blocks until the user closes
        // it.
        var win = NewModal(strings["notion.import_title", "노션 가져오기"], 480);
        var wrap = new StackPanel { Margin = new Thickness(20) };
        wrap.Children.Add(Body(strings["notion.import_message", "…", ("pages", plan.pages.ToString()), ("databases", plan.databases.ToString()), ("rows", plan.rows.ToString())]));
        var images = new System.Windows.Controls.CheckBox { Content = strings["notion.include_images", "…", ("count", plan.images.ToString()), ("size", FormatBytes((long)plan.imageBytes))], IsChecked = true, Margin = new Thickness(0, 0, 0, 6) };
        var files = new System.Windows.Controls.CheckBox { Content = strings["notion.include_files", "…", ("count", plan.files.ToString()), ("size", FormatBytes((long)plan.fileBytes))], IsChecked = true, Margin = new Thickness(0, 0, 0, 6) };
        var unlinked = new System.Windows.Controls.CheckBox { Content = strings["notion.include_unlinked", "본문에 연결되지 않은 첨부도 가져오기"], IsChecked = true, Margin = new Thickness(0, 0, 0, 2) };
        wrap.Children.Add(images);
        wrap.Children.Add(files);
        wrap.Children.Add(unlinked);
        wrap.Children.Add(new System.Windows.Controls.TextBlock { Text = strings["notion.include_unlinked_hint", "…"], TextWrapping = TextWrapping.Wrap, FontSize = 11, Foreground = System.Windows.Media.Brushes.Gray, Margin = new Thickness(20, 0, 0, 8) });
        wrap.Children.Add(new System.Windows.Controls.TextBlock { Text = strings["notion.attachments_hint", "…"], TextWrapping = TextWrapping.Wrap, FontSize = 11, Foreground = System.Windows.Media.Brushes.Gray, Margin = new Thickness(0, 0, 0, 14) });
        var buttons = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
        var yes = new Button { Content = strings["notion.import_button", "가져오기"], Padding = new Thickness(16, 5, 16, 5), IsDefault = true, Margin = new Thickness(0, 0, 8, 0) };
        var no = new Button { Content = strings["common.cancel", "취소"], Padding = new Thickness(16, 5, 16, 5), IsCancel = true };
        // Only the import button sets DialogResult to true. The cancel button, via IsCancel, and
        // closing the window both return null below.
        yes.Click += (_, _) => { win.DialogResult = true; };
        buttons.Children.Add(yes);
        buttons.Children.Add(no);
        wrap.Children.Add(buttons);
        win.Content = wrap;
        // The three checkbox states are read only after the dialog closes with true, and an
        // unchecked or indeterminate box counts as false.
        if (win.ShowDialog() != true) return null;
        return (images.IsChecked == true, files.IsChecked == true, unlinked.IsChecked == true);
    }
}
