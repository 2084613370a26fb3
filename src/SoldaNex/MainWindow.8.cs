/*
 * Builds and refreshes the window's panel chrome: one tab strip per panel slot, breadcrumb path
 * bars for notes and folders, live title and cover-height updates, and the panel layout menu.
 * BuildTabBar recreates every chip from the panel model and wires its mouse and drag handlers. The
 * handlers share the _tabDragId and _tabDragOrigin fields for drag detection and the single
 * _tabSpring timer for file hovering. Almost every action follows the same order: change _panels
 * first, then rebuild the UI with UpdatePanels, then save with PersistPanels. Crumb lists come
 * from DocCrumbs or FolderCrumbs, both built on FolderChain, and CrumbView draws each crumb.
 * Callbacks from panels run on the UI thread through Dispatcher.Invoke, and the layout menu's
 * toggle behaviour depends on the _openMenus and _menuClosedAt maps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>A path crumb: its label (full, for tooltip) and the click action.</summary>
    private static UIElement CrumbView(PathCrumb crumb, Brush dim, Brush strong, Brush hover)
    {
        // The chip is laid out horizontally: an optional icon, then the name. A crumb whose Open
        // is null is the current location, so it gets no hover, cursor or click handling.
        var content = new StackPanel { Orientation = Orientation.Horizontal };
        // IconOrFallback may return null, and then the chip shows only the text.
        var icon = IconOrFallback(crumb.Icon, crumb.Glyph, 10, null);
        if (icon != null)
        {
            icon.Margin = new Thickness(0, 0, 3, 0);
            icon.VerticalAlignment = VerticalAlignment.Center;
            content.Children.Add(icon);
        }
        // The strong brush marks the crumb that has no action, and the dim brush marks clickable
        // ones. MaxWidth trims long names, and the tooltip on the chip still carries the full
        // name.
        content.Children.Add(new TextBlock { Text = crumb.Name, FontSize = 11, Foreground = crumb.Open == null ? strong : dim, TextTrimming = TextTrimming.CharacterEllipsis, MaxWidth = 220, VerticalAlignment = VerticalAlignment.Center });
        // A Transparent background, unlike a null one, makes the whole padded chip hit-testable,
        // so hover and clicks register between the icon and the text too.
        var chip = new Border { Child = content, CornerRadius = new CornerRadius(4), Padding = new Thickness(4, 1, 4, 1), Background = Brushes.Transparent, ToolTip = crumb.Name };
        var open = crumb.Open;
        if (open == null) return chip;
        chip.Cursor = Cursors.Hand;
        chip.MouseEnter += (_, _) => chip.Background = hover;
        chip.MouseLeave += (_, _) => chip.Background = Brushes.Transparent;
        // Marking the event handled keeps the click from bubbling up to the path bar's parents.
        // The lambda uses the captured local open, not the crumb.
        chip.MouseLeftButtonUp += (_, e) => { e.Handled = true; open(); };
        return chip;
    }

    /// <summary>Crumbs for a panel's path bar: 🗂 folder chain › parent notes › current. The folder portion
    /// follows the topmost ancestor note, not necessarily the doc's own folder.</summary>
    private List<PathCrumb> DocCrumbs(int panelIndex, string docId)
    {
        var crumbs = new List<PathCrumb>();
        // A doc that cannot be resolved yields an empty path bar.
        var doc = ResolveDocMeta(docId);
        if (doc == null) return crumbs;
        // Crumbs: folder chain → parent notes (subnote_parent) → the database the note is a row of
        // → a host note, when that database is embedded inline. All but the last crumb are clickable.
        var ancestors = new List<string>(); // note crumbs above the current doc, root-first
        // shownInFolder tracks which note's placement decides the parent chain and the folder
        // chain. It starts as the doc itself and is replaced by its database, then by that
        // database's inline host.
        var shownInFolder = docId;
        var db = RowDatabaseOf(docId);
        // Example: row R of database D, where D is embedded inline in host H and H is a subnote of
        // P. After this line ancestors is [D]; after the next it is [H, D]; after the parent chain
        // it is [P, H, D]. The crumbs then read: folders of P › P › H › D › R.
        if (db != null) { ancestors.Insert(0, db); shownInFolder = db; }
        if (_inlineDbHost.TryGetValue(shownInFolder, out var host)) { ancestors.Insert(0, host); shownInFolder = host; }
        ancestors.InsertRange(0, SidebarOrder.ParentChain(shownInFolder, _subnoteParent));
        // The folder crumbs follow the first, topmost ancestor. If its meta cannot be resolved,
        // they fall back to the doc's own folder.
        var host1 = ancestors.Count > 0 ? (ResolveDocMeta(ancestors[0]) ?? doc) : doc;
        var chain = FolderChain(host1.folderId);
        // An empty chain means the folder id is null or no longer in _folders. Either way a single
        // "unfiled" crumb is shown, which browses the null folder.
        if (chain.Count == 0)
        {
            var unfiled = Strings["sidebar.unfiled", "미분류"];
            crumbs.Add(new PathCrumb("🗂", unfiled, () => OpenBrowseCrumb(null), ""));
        }
        else
        {
            foreach (var f in chain)
            {
                // Copying into locals gives each lambda its own folder id, rather than one shared
                // loop variable.
                var fid = f.id; var name = f.name;
                crumbs.Add(new PathCrumb(FolderGlyph(f.icon), name, () => OpenBrowseCrumb(fid), f.icon));
            }
        }
        // Each note crumb focuses this panel, then opens the note.
        foreach (var pid in ancestors)
        {
            var parent = ResolveDocMeta(pid);
            // An ancestor without meta is skipped, so the remaining crumbs still show in order.
            if (parent == null) continue;
            crumbs.Add(new PathCrumb(NoteGlyph(parent.icon), TitleOr(parent.title), () => { FocusPanelIndex(panelIndex); OpenNoteUserChoice(parent); }, parent.icon));
        }
        crumbs.Add(new PathCrumb(NoteGlyph(doc.icon), TitleOr(doc.title), null, doc.icon)); // current = last crumb
        return crumbs;
    }

    /// <summary>Folder chain from root to the given folder (inclusive), root first.</summary>
    private List<FolderMeta> FolderChain(string? folderId)
    {
        var chain = new List<FolderMeta>();
        var id = folderId;
        // The guard caps the walk at _folders.Count + 1 steps, so a parentId loop cannot spin
        // forever.
        for (var guard = 0; id != null && guard <= _folders.Count; guard++)
        {
            // This is a linear search per level, so the cost grows with depth times the number of
            // folders.
            var f = _folders.FirstOrDefault(x => x.id == id);
            // An unknown id ends the walk, and the folders found so far are kept.
            if (f == null) break;
            // Inserting at index 0 while walking upward leaves the root first.
            chain.Insert(0, f);
            id = f.parentId;
        }
        return chain;
    }

    /// <summary>Folder path: root folder › … › the folder. Every folder but the last opens its
    /// file list when clicked.</summary>
    private List<PathCrumb> FolderCrumbs(string? folderId)
    {
        var chain = FolderChain(folderId);
        // Unlike DocCrumbs, no folder yields an empty list, with no "unfiled" crumb.
        if (chain.Count == 0) return new List<PathCrumb>();
        var crumbs = new List<PathCrumb>();
        for (var i = 0; i < chain.Count; i++)
        {
            var f = chain[i];
            var fid = f.id;
            // The last folder gets a null action, so CrumbView draws it strong and not clickable.
            crumbs.Add(new PathCrumb(FolderGlyph(f.icon), f.name, i == chain.Count - 1 ? null : () => OpenBrowseCrumb(fid), f.icon));
        }
        return crumbs;
    }

    /// <summary>Show a folder's file list (folder crumbs).</summary>
    private void OpenBrowseCrumb(string? folderId)
    {
        // Setting the target folder first makes new items created from this view go into the shown
        // folder.
        _targetFolderId = folderId;
        Tree.SelectedItem = null;
        ShowFiles(folderId, false);
    }

    /// <summary>Tab chip text: doc → its note title; browse → 🗂 + folder name; singletons → their names.
    /// Titles re-resolve from the documents index, so renames and saves show immediately.</summary>
    private string TabLabel(TabItem tab)
    {
        // Doc labels prefer live meta and fall back to the meta cached on the tab. This is what
        // lets OnPanelTitleChanged's update of tab.Doc show even for docs missing from the index.
        var s = Strings;
        return tab.Kind switch
        {
            TabKind.Doc => TitleOr((ResolveDocMeta(tab.Id) ?? tab.Doc)?.title ?? ""),
            TabKind.Browse => (TabIcon(tab).Length > 0 ? "" : "🗂 ") + BrowseLabel(tab.FolderId),
            TabKind.Trash => "🗑 " + s["sidebar.trash", "휴지통"],
            TabKind.Graph => "🕸 " + s["sidebar.graph", "그래프"],
            TabKind.Dashboard => "📊 " + s["sidebar.dashboard", "대시보드"],
            TabKind.Calendar => "📅 " + s["sidebar.calendar", "데일리 노트"],
            TabKind.Tags => "🏷 " + s["sidebar.tags", "태그"],
            TabKind.Todo => "☑\uFE0F " + s["sidebar.todo", "할 일"],
            TabKind.Attachments => "📎 " + s["sidebar.attachments", "첨부파일"],
            TabKind.VaultInfo => "🗄 " + VaultInfoTabName(),
            TabKind.HtmlFile => HtmlTabLabel(tab),
            _ => "",
        };
    }

    /// <summary>A tab's OWN icon (the note's emoji, the folder's own emoji) — or "" for plain folders,
    /// browse tabs, and singletons, which keep the 🗂 glyph.</summary>
    private string TabIcon(TabItem tab) => (tab.Kind switch
    {
        TabKind.Doc => (ResolveDocMeta(tab.Id) ?? tab.Doc)?.icon ?? "",
        TabKind.Browse when tab.FolderId != null => _folders.FirstOrDefault(f => f.id == tab.FolderId)?.icon ?? "",
        _ => "",
    }).Trim();

    /// <summary>What dropping a DESKTOP file on this tab means — a note inserts links at its end,
    /// a folder browse tab imports into that folder; other tabs reject.</summary>
    private static FileDropTarget? TabFileTarget(TabItem tab) => tab.Kind switch
    {
        TabKind.Doc => FileDropTarget.NoteEnd(tab.Id),
        TabKind.Browse => FileDropTarget.Folder(tab.FolderId),
        _ => null,
    };

    /// <summary>True when <paramref name="node"/> sits inside <paramref name="root"/> (visual or
    /// logical tree alike) — used to tell a press on a chip's inner close button from a chip press.</summary>
    private static bool IsWithin(object? node, DependencyObject root)
    {
        for (var n = node as DependencyObject; n != null;
            n = n is Visual || n is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(n) : LogicalTreeHelper.GetParent(n))
            if (ReferenceEquals(n, root)) return true;
        return false;
    }

    /// <summary>Rebuild a panel's tab strip.</summary>
    private void BuildTabBar(PanelSlot slot, Panel panel)
    {
        var tabBar = slot.TabBar;
        var panelIndex = slot.Index;
        // Everything is recreated on each call: chips, handlers, per-chip marks and the slot's
        // AppendMark. No handler outlives a rebuild.
        tabBar.Children.Clear();
        foreach (var tab in panel.Tabs)
        {
            // The active chip is decided only by an id match with panel.ActiveId.
            var isActive = tab.Id == panel.ActiveId;
            var fileTarget = TabFileTarget(tab);

            var label = new TextBlock { Text = TabLabel(tab), MaxWidth = 160, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };
            var close = new Button { Content = "✕", FontSize = 10, Padding = new Thickness(0), Margin = new Thickness(6, 0, 0, 0),
                Width = 16, Height = 16, Background = Brushes.Transparent, BorderThickness = new Thickness(0), Cursor = Cursors.Hand };
            // Closing follows the usual order: change the model, redraw, then persist.
            close.Click += (_, _) => { _panels.CloseTab(tab.Id, panelIndex); UpdatePanels(); PersistPanels(); };
            var content = new DockPanel { LastChildFill = true };
            // The close button is added first and docked right, an icon is docked left, and the
            // label is added last. With LastChildFill, the label takes whatever width is left.
            DockPanel.SetDock(close, Dock.Right);
            content.Children.Add(close);
            var tabIcon = TabIcon(tab);
            if (!string.IsNullOrEmpty(tabIcon)) // the note's or the folder's own emoji
            {
                var fallback = tab.Kind == TabKind.Doc ? NoteGlyph(tabIcon) : FolderGlyph(tabIcon);
                var icon = IconOrFallback(tabIcon, fallback, 12, null);
                if (icon != null)
                {
                    icon.Margin = new Thickness(0, 0, 5, 0);
                    icon.VerticalAlignment = VerticalAlignment.Center;
                    DockPanel.SetDock(icon, Dock.Left);
                    content.Children.Add(icon);
                }
            }
            content.Children.Add(label);
            var chip = new Border
            {
                Child = content,
                Padding = new Thickness(8, 3, 6, 3), Margin = new Thickness(2, 0, 2, 0), CornerRadius = new CornerRadius(6),
                Background = Brushes.Transparent, BorderThickness = new Thickness(1), BorderBrush = Brushes.Transparent,
                Cursor = Cursors.Hand, ToolTip = label.Text,
            };
            // Resource references, rather than fixed brushes, let a theme switch recolour chips
            // without a rebuild.
            if (isActive) { chip.SetResourceReference(Border.BackgroundProperty, "ThemeChipActive"); chip.SetResourceReference(Border.BorderBrushProperty, "ThemeDivider"); }
            label.SetResourceReference(TextBlock.ForegroundProperty, "ThemeText");
            close.SetResourceReference(Control.ForegroundProperty, "ThemeText");
            // Each chip gets its own insertion mark, overlaid at the left edge of the same Grid
            // cell.
            var mark = InsertionMark();
            chip.PreviewMouseLeftButtonDown += (_, ev) =>
            {
                // A press on the close button clears the drag id, so a slight mouse move cannot
                // start a drag and swallow the button's Click.
                if (IsWithin(ev.OriginalSource, close)) { _tabDragId = null; return; } // leave close to its Click
                _tabDragId = tab.Id;
                // The origin is stored in window coordinates, the same space MouseMove measures
                // in.
                _tabDragOrigin = ev.GetPosition(this);
            };
            chip.MouseLeftButtonDown += (_, _) => ActivateTabFromChip(panelIndex, tab.Id);
            chip.MouseMove += (_, ev) =>
            {
                if (ev.LeftButton != MouseButtonState.Pressed || _tabDragId == null) return;
                var p = ev.GetPosition(this);
                // A drag starts only after the mouse moves past the system minimum on either axis.
                // For example, with a minimum of 4, a move of 2 px across and 1 px down is
                // ignored.
                if (Math.Abs(p.X - _tabDragOrigin.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(p.Y - _tabDragOrigin.Y) < SystemParameters.MinimumVerticalDragDistance) return;
                var dragId = _tabDragId;
                // The id is cleared before the blocking DoDragDrop call, so MouseMove events
                // during or after the drag cannot start a second one. Failures of the drag are
                // swallowed.
                _tabDragId = null;
                try { DragDrop.DoDragDrop(chip, new DataObject(TabDragFormat, dragId), DragDropEffects.Move); }
                catch { }
            };
            chip.AllowDrop = true;
            chip.DragOver += (_, ev) =>
            {
                ev.Handled = true;
                // Three cases: a dragged tab shows a move and this chip's mark; sidebar rows,
                // non-file data or tabs with no file target are refused; desktop files are
                // accepted as a copy and start the spring timer.
                if (ev.Data.GetDataPresent(TabDragFormat)) { ev.Effects = DragDropEffects.Move; ShowInsertionMark(slot, mark); }
                else if (ev.Data.GetDataPresent(typeof(SidebarRow)) || !ev.Data.GetDataPresent(DataFormats.FileDrop) || fileTarget == null)
                    ev.Effects = DragDropEffects.None;
                else // desktop file(s) hovering a background tab open it after a delay (active chips skip the timer)
                {
                    ev.Effects = DragDropEffects.Copy;
                    // Only one spring timer runs at a time, and the active chip needs none because
                    // its content is already shown.
                    if (_tabSpring != null || isActive) return;
                    _tabSpring = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                    // The timer stops itself before activating, so it fires at most once per
                    // hover.
                    _tabSpring.Tick += (_, _) => { StopTabSpring(); ActivateTabFromChip(panelIndex, tab.Id); };
                    _tabSpring.Start();
                }
            };
            // Leaving the chip cancels a pending spring and hides every mark in this strip.
            chip.DragLeave += (_, _) => { StopTabSpring(); HideInsertionMarks(slot); };
            chip.Drop += (_, ev) =>
            {
                ev.Handled = true;
                StopTabSpring();
                HideInsertionMarks(slot);
                // A tab payload takes priority over files. Following the browse folder retargets
                // new items when the moved tab shows a folder.
                if (ev.Data.GetData(TabDragFormat) is string draggedId)
                {
                    _panels.MoveTab(draggedId, panelIndex, tab.Id); // move across panels (dedup)
                    FollowBrowseFolder(draggedId);
                    UpdatePanels();
                    PersistPanels();
                    return;
                }
                // The file import is started without being awaited. Empty arrays and tabs without
                // a target are ignored.
                if (fileTarget is { } ft && ev.Data.GetData(DataFormats.FileDrop) is string[] files && files.Length > 0)
                    _ = DropFilesAsync(files, ft);
            };
            // ClipToBounds keeps the chip's contents inside its cell when the strip narrows the
            // cell.
            var cell = new Grid { ClipToBounds = true };
            cell.Children.Add(chip);
            cell.Children.Add(mark);
            TabStripPanel.SetShrinkable(cell, true);
            tabBar.Children.Add(cell);
        }
        // The append mark is a bare Border child of the strip, not a Grid cell. HideInsertionMarks
        // relies on that difference.
        slot.AppendMark = InsertionMark(); // after the last chip → "append" drop zone
        tabBar.Children.Add(slot.AppendMark);
        var plus = new Button { Content = "+", FontSize = 14, Width = 22, Height = 20, Margin = new Thickness(2, 0, 2, 0),
            Background = Brushes.Transparent, BorderThickness = new Thickness(0), Foreground = new SolidColorBrush(Color.FromRgb(0x8A, 0x8A, 0x8A)), Cursor = Cursors.Hand,
            Template = DotsTemplate, ToolTip = Strings["menu.new_tab", "새 탭"] };
        // The plus button focuses this panel first, then opens the file list for the current
        // target folder.
        plus.Click += (_, _) => { FocusPanelIndex(panelIndex); ShowFiles(_targetFolderId, true); };
        tabBar.Children.Add(plus);
    }

    /// <summary>Plain chip click: clear the tree selection and activate the tab in its panel.</summary>
    private void ActivateTabFromChip(int panelIndex, string tabId)
    {
        // Order matters: activate in the model, retarget the folder, rebuild, then save.
        Tree.SelectedItem = null;
        _panels.ActivateTab(panelIndex, tabId);
        FollowBrowseFolder(tabId);
        UpdatePanels();
        PersistPanels();
    }

    /// <summary>When the tab is a folder browse tab, new items target the folder it shows.</summary>
    private void FollowBrowseFolder(string tabId)
    {
        var tab = _panels.Tab(tabId);
        if (tab != null && tab.Kind == TabKind.Browse) _targetFolderId = tab.FolderId;
    }

    /// <summary>
    /// IsHitTestVisible false keeps the mark from stealing drag events from the chip under it.
    /// HideInsertionMarks also uses this flag to tell a mark from a chip inside a cell.
    /// </summary>
    private static Border InsertionMark() => new()
    {
        Width = 2.5,
        CornerRadius = new CornerRadius(1.25),
        Background = Accent,
        Margin = new Thickness(0, 2, 0, 2),
        HorizontalAlignment = HorizontalAlignment.Left,
        IsHitTestVisible = false,
        Visibility = Visibility.Collapsed,
    };
    /// <summary>
    /// Hiding every mark first guarantees at most one mark is visible per strip.
    /// </summary>
    private static void ShowInsertionMark(PanelSlot slot, Border mark) { HideInsertionMarks(slot); mark.Visibility = Visibility.Visible; }
    private static void HideInsertionMarks(PanelSlot slot)
    {
        foreach (var child in slot.TabBar.Children)
        {
            // Inside a cell the chip Border is hit-testable and the mark is not, so only marks are
            // collapsed.
            if (child is Border b) b.Visibility = Visibility.Collapsed; // append mark
            else if (child is Grid row) foreach (var c in row.Children)
                if (c is Border cm && cm.IsHitTestVisible == false) cm.Visibility = Visibility.Collapsed; // a chip cell's mark
        }
    }

    /// <summary>Focus a panel: its border turns accent when there is more than one panel.</summary>
    private void FocusPanelIndex(int index)
    {
        if (index < 0 || index >= _panels.Panels.Count) return; // ignore panels that no longer exist
        _panels.FocusPanel(index);
        for (var i = 0; i < _slots.Count; i++)
            _slots[i].Root.BorderBrush = i == index && _slots.Count > 1 ? Accent : Brushes.Transparent;
        UpdateToolbarGates();
        UpdateWindowTitle();
    }

    /// <summary>A panel's doc title was edited: update the cached meta, its tab chips, sidebar rows,
    /// window title and path bars.</summary>
    private void OnPanelTitleChanged(string docId, string title)
    {
        // Invoke runs the update on the dispatcher thread and blocks the caller until it finishes.
        Dispatcher.Invoke(() =>
        {
            var cur = ResolveDocMeta(docId);
            if (cur == null) return;
            // The with-expression makes a new record, and it is written back to the cache that
            // holds the doc: the visible index or the hidden one.
            var next = cur with { title = title };
            if (_docMeta.ContainsKey(docId)) _docMeta[docId] = next;
            else _hiddenDocMeta[docId] = next; // collapsed — no tree row
            RefreshDatabaseFor(docId); // a database note's row title lives in its databases
            foreach (var p in _panels.Panels)
                foreach (var tab in p.Tabs)
                    if (tab.Kind == TabKind.Doc && tab.Id == docId) tab.Doc = next;
            // Keep the sidebar row text in lock-step with the title.
            foreach (var row in _treeRows.Where(r => r.Kind == RowKind.Note && r.Id == docId))
                row.Title = TitleOr(title);
            // Every strip is rebuilt because the doc may be open in several panels. The loop is
            // bounded by both counts in case slots and panels differ.
            for (var i = 0; i < _slots.Count && i < _panels.Panels.Count; i++) BuildTabBar(_slots[i], _panels.Panels[i]);
            UpdateWindowTitle();
            UpdatePathBars();
        });
    }

    /// <summary>A note cover was resized: persist cover_height and re-render the info panel when it shows that doc.</summary>
    private void OnCoverHeightChanged(string docId, int height)
    {
        Dispatcher.Invoke(() =>
        {
            // The height is clamped before it is stored as the cover_height property.
            SetProp(docId, "cover_height", JsonValue.Create(DocProps.ClampCoverHeight(height)));
            // The info panel is refreshed only when it is visible and showing this doc.
            if (InfoPanel.Visibility == Visibility.Visible && _infoDocId == docId)
            {
                _infoDocId = "\0"; // force a full refresh
                RefreshInfoPanel();
            }
        });
    }

    private bool MenuJustClosedBy(object button)
    {
        // A menu from this button that is still open is closed and the click is consumed, which
        // makes the button a toggle.
        if (_openMenus.Remove(button, out var open)) { if (open.IsOpen) open.IsOpen = false; return true; } // toggle-close
        // A click within 400 ms of the menu closing is ignored, so the click that dismissed the
        // menu does not reopen it. For example, a click 150 ms after closing is ignored, while one
        // 500 ms after reopens the menu.
        return _menuClosedAt.TryGetValue(button, out var at) && (DateTime.UtcNow - at).TotalMilliseconds < 400;
    }

    private void TrackMenuClose(ContextMenu menu, object button)
    {
        _openMenus[button] = menu;
        menu.Closed += (_, _) =>
        {
            _menuClosedAt[button] = DateTime.UtcNow;
            // The entry is removed only if it is still this menu, so a late Closed from an older
            // menu cannot drop a newer one.
            if (_openMenus.TryGetValue(button, out var current) && ReferenceEquals(current, menu))
                _openMenus.Remove(button);
        };
    }

    private void LayoutBtn_Click(object sender, RoutedEventArgs e)
    {
        if (MenuJustClosedBy(sender)) return;
        var menu = new ContextMenu { PlacementTarget = LayoutBtn, Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom };
        TrackMenuClose(menu, sender);
        var s = Strings;
        // The shortcut map is read only to show gesture text beside each item.
        var keys = _settings.GetStringMap("shortcuts");
        void I(string key, string fb, string shortcut, PanelLayout layout)
        {
            var mi = new System.Windows.Controls.MenuItem { Header = s[key, fb] };
            if (keys.TryGetValue(shortcut, out var sm)) mi.InputGestureText = sm;
            // The current layout is shown checked and disabled, so picking it again does nothing.
            if (_panels.Layout == layout) { mi.IsChecked = true; mi.IsEnabled = false; } // active layout, not reselectable
            mi.Click += (_, _) =>
            {
                // After the layout change, panels are rebuilt and the layout is saved, in that
                // order.
                _panels.SetLayout(layout);
                WarnMonacoEviction(); // a shrinking layout may have evicted the tty editor
                UpdatePanels();
                PersistPanels();
            };
            menu.Items.Add(mi);
        }
        I("menu.panel_single", "싱글 패널", "panelSingle", PanelLayout.Single);
        I("menu.panel_dual_horizontal", "좌우 분할", "panelDualHorizontal", PanelLayout.DualHorizontal);
        I("menu.panel_dual_vertical", "상하 분할", "panelDualVertical", PanelLayout.DualVertical);
        I("menu.panel_quad", "네 분할", "panelQuad", PanelLayout.Quad);
        menu.IsOpen = true;
    }
}
