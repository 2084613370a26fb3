using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;
using System.Windows.Automation.Peers;
using Color = System.Windows.Media.Color;
using System.IO.Compression;
using NAudio.Wave;
using System.Windows.Automation.Provider;
using System.Windows.Threading;

namespace SoldaNex;


public partial class MainWindow : Window
{
    string TabLabel(TabItem tab) => tab.Kind switch
    {
        TabKind.Doc => TitleOr((ResolveDocMeta(tab.Id) ?? tab.Doc)?.title ?? ""),
        TabKind.Browse => (TabIcon(tab) is { Length: > 0 } ? "" : "🗂 ") + BrowseLabel(tab.FolderId),
        TabKind.Trash => "🗑 " + Strings["sidebar.trash", "휴지통"],
        TabKind.Graph => "🕸 " + Strings["sidebar.graph", "그래프"],
        TabKind.Dashboard => "📊 " + Strings["sidebar.dashboard", "대시보드"],
        TabKind.Calendar => "📅 " + Strings["sidebar.calendar", "데일리 노트"],
        TabKind.Tags => "🏷 " + Strings["sidebar.tags", "태그"],
        TabKind.Todo => "☑️ " + Strings["sidebar.todo", "할 일"],
        TabKind.Attachments => "📎 " + Strings["sidebar.attachments", "첨부파일"],
        TabKind.VaultInfo => "🗄 " + VaultInfoTabName(),
        TabKind.HtmlFile => HtmlTabLabel(tab),
        _ => "",
    };

    string TabIcon(TabItem tab) =>
        (tab.Kind == TabKind.Doc ? (ResolveDocMeta(tab.Id) ?? tab.Doc)?.icon ?? ""
            : tab.Kind == TabKind.Browse && tab.FolderId != null
                ? _folders.FirstOrDefault(f => f.id == tab.FolderId)?.icon ?? "" : "").Trim();


    static FileDropTarget? TabFileTarget(TabItem tab) => tab.Kind switch
    {
        TabKind.Doc => FileDropTarget.NoteEnd(tab.Id),
        TabKind.Browse => FileDropTarget.Folder(tab.FolderId),
        _ => null,
    };

    /// <summary>True when <paramref name="node"/> is <paramref name="root"/> or a
    /// descendant of it (logical + visual ancestry).</summary>
    static bool IsWithin(object? node, DependencyObject root)
    {
        for (var current = node as DependencyObject; current != null;
             current = current is System.Windows.Media.Visual or System.Windows.Media.Media3D.Visual3D
                 ? System.Windows.Media.VisualTreeHelper.GetParent(current)
                 : System.Windows.LogicalTreeHelper.GetParent(current))
            if (ReferenceEquals(current, root)) return true;
        return false;
    }

    /// <summary>Renders one panel's tab strip — every tab of the shared TabBar that
    /// is open in this panel, in their TabBar order.</summary>
    void BuildTabBar(PanelSlot slot, Panel panel)
    {
        var strip = slot.TabBar;
        int panelIndex = slot.Index;
        strip.Children.Clear();
        var visible = panel.Tabs;
        foreach (var t in visible)
        {
            var tab = t;
            bool active = tab.Id == panel.ActiveId;
            var fileTarget = TabFileTarget(tab);
            var label = new TextBlock
            {
                Text = TabLabel(tab),
                MaxWidth = 160,
                TextTrimming = TextTrimming.CharacterEllipsis,
                VerticalAlignment = VerticalAlignment.Center,
            };
            var close = new Button
            {
                Content = "✕",
                FontSize = 10,
                Padding = new Thickness(0),
                Margin = new Thickness(6, 0, 0, 0),
                Width = 16,
                Height = 16,
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Cursor = System.Windows.Input.Cursors.Hand,
            };
            close.Click += (_, _) =>
            {
                _panels.CloseTab(tab.Id, panelIndex);
                UpdatePanels();
                PersistPanels();
            };
            var chipContent = new System.Windows.Controls.DockPanel { LastChildFill = true };
            System.Windows.Controls.DockPanel.SetDock(close, System.Windows.Controls.Dock.Right);
            chipContent.Children.Add(close);
            var tabIcon = TabIcon(tab);
            if (tabIcon.Length > 0)
            {
                var iconEl = IconOrFallback(
                    tabIcon, tab.Kind == TabKind.Doc ? NoteGlyph(tabIcon) : FolderGlyph(tabIcon), 12);
                if (iconEl != null)
                {
                    iconEl.Margin = new Thickness(0, 0, 5, 0);
                    iconEl.VerticalAlignment = VerticalAlignment.Center;
                    System.Windows.Controls.DockPanel.SetDock(iconEl, System.Windows.Controls.Dock.Left);
                    chipContent.Children.Add(iconEl);
                }
            }
            chipContent.Children.Add(label);
            var chip = new Border
            {
                Child = chipContent,
                Padding = new Thickness(8, 3, 6, 3),
                Margin = new Thickness(2, 0, 2, 0),
                CornerRadius = new CornerRadius(6),
                Background = active ? Brushes.White : Brushes.Transparent,
                BorderThickness = new Thickness(1),
                BorderBrush = active
                    ? new SolidColorBrush(Color.FromRgb(0xdd, 0xdd, 0xdd))
                    : Brushes.Transparent,
                Cursor = System.Windows.Input.Cursors.Hand,
                ToolTip = label.Text,
            };
            // Where a dropped tab would land — the lane's insertion mark.
            var mark = InsertionMark();

            // Tab drag — reorder within this panel's TabBar, move between panels,
            // or drop files on a note/folder target.
            chip.PreviewMouseLeftButtonDown += (_, ev) =>
            {
                if (IsWithin(ev.OriginalSource, close)) { _tabDragId = null; return; }
                _tabDragId = tab.Id;
                _tabDragOrigin = ev.GetPosition(this);
            };
            chip.MouseLeftButtonDown += (_, _) => ActivateTabFromChip(panelIndex, tab.Id);
            chip.MouseMove += (_, ev) =>
            {
                if (ev.LeftButton != MouseButtonState.Pressed || _tabDragId is not { } dragId) return;
                var p = ev.GetPosition(this);
                if (Math.Abs(p.X - _tabDragOrigin.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(p.Y - _tabDragOrigin.Y) < SystemParameters.MinimumVerticalDragDistance) return;
                _tabDragId = null;
                try { DragDrop.DoDragDrop(chip, new DataObject(TabDragFormat, dragId), DragDropEffects.Move); }
                catch { }
            };
            chip.AllowDrop = true;
            chip.DragOver += (_, ev) =>
            {
                ev.Handled = true;
                if (ev.Data.GetDataPresent(TabDragFormat))
                {
                    ev.Effects = DragDropEffects.Move;
                    ShowInsertionMark(slot, mark);
                    return;
                }
                if (ev.Data.GetDataPresent(typeof(SidebarRow))
                    || !ev.Data.GetDataPresent(DataFormats.FileDrop) || fileTarget == null)
                { ev.Effects = DragDropEffects.None; return; }
                ev.Effects = DragDropEffects.Copy;
                if (_tabSpring != null || active) return;
                _tabSpring = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                _tabSpring.Tick += (_, _) => { StopTabSpring(); ActivateTabFromChip(panelIndex, tab.Id); };
                _tabSpring.Start();
            };
            chip.DragLeave += (_, _) => { StopTabSpring(); HideInsertionMarks(slot); };
            chip.Drop += (_, ev) =>
            {
                ev.Handled = true;
                StopTabSpring();
                HideInsertionMarks(slot);
                if (ev.Data.GetData(TabDragFormat) is string movedId)
                {
                    // Same-window drag — TabBar.MoveTab + the target panel shows it.
                    _panels.MoveTab(movedId, panelIndex, tab.Id);
                    FollowBrowseFolder(movedId);
                    UpdatePanels();
                    PersistPanels();
                    return;
                }
                if (fileTarget != null && ev.Data.GetData(DataFormats.FileDrop) is string[] paths && paths.Length > 0)
                    _ = DropFilesAsync(paths, fileTarget);
            };

            // Chip + insertion mark in one cell the strip shrinks before the + button.
            var cell = new Grid { ClipToBounds = true };
            cell.Children.Add(chip);
            cell.Children.Add(mark);
            TabStripPanel.SetShrinkable(cell, true);
            strip.Children.Add(cell);
        }
        // Drop past the last chip — append to the end of this panel's lane.
        slot.AppendMark = InsertionMark();
        strip.Children.Add(slot.AppendMark);

        var plusBtn = new Button
        {
            Content = "+",
            FontSize = 14,
            Width = 22,
            Height = 20,
            Margin = new Thickness(2, 0, 2, 0),
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(Color.FromRgb(0x8a, 0x8a, 0x8a)),
            Cursor = System.Windows.Input.Cursors.Hand,
            Template = DotsTemplate,
            ToolTip = Strings["menu.new_tab", "새 탭"],
        };
        plusBtn.Click += (_, _) =>
        {
            FocusPanelIndex(panelIndex);
            ShowFiles(_targetFolderId, newTab: true);
        };
        strip.Children.Add(plusBtn);
    }

    /// <summary>Tab-chip press: clear tree row selection BEFORE activating the
    /// tab so tree highlight can't lag a frame behind. Shared by click and
    /// spring auto-activation so both behave identically.</summary>
    void ActivateTabFromChip(int panelIndex, string tabId)
    {
        Tree.SelectedItem = null;
        _panels.ActivateTab(panelIndex, tabId);
        FollowBrowseFolder(tabId);
        UpdatePanels();
        PersistPanels();
    }

    /// <summary>A freshly activated Browse tab owns its folder: the refresh/sync
    /// spine calls RenderFileBrowser(_targetFolderId), so point the target at this
    /// tab's folder before anything asks it to repaint. Without this the notes room
    /// could repaint the sidebar's folder instead.</summary>
    void FollowBrowseFolder(string tabId)
    {
        if (_panels.Tab(tabId) is { Kind: TabKind.Browse } t)
            _targetFolderId = t.FolderId;
    }

    /// <summary>The tab bar's insertion mark: a thin rule where a dropped tab
    /// would land. Reused for the append slot past the last chip.</summary>
    static Border InsertionMark() => new()
    {
        Width = 2.5,
        CornerRadius = new CornerRadius(1.25),
        Background = Accent,
        Margin = new Thickness(0, 2, 0, 2),
        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
        IsHitTestVisible = false,
        Visibility = Visibility.Collapsed,
    };

    static void ShowInsertionMark(PanelSlot slot, Border mark)
    {
        HideInsertionMarks(slot);
        mark.Visibility = Visibility.Visible;
    }

    static void HideInsertionMarks(PanelSlot slot)
    {
        foreach (var child in slot.TabBar.Children)
        {
            if (child is Border b) { b.Visibility = Visibility.Collapsed; continue; }
            if (child is Grid g)
                foreach (var gc in g.Children)
                    if (gc is Border gb && !gb.IsHitTestVisible) gb.Visibility = Visibility.Collapsed;
        }
    }

    void FocusPanelIndex(int index)
    {
        if (index < 0 || index >= _panels.Panels.Count) return;
        _panels.FocusPanel(index);
        for (int i = 0; i < _slots.Count; i++)
            _slots[i].Root.BorderBrush = i == index && _slots.Count > 1 ? Accent : Brushes.Transparent;
        UpdateToolbarGates();
        UpdateWindowTitle();
    }

    /// <summary>A title editor reported a new title — fold it into the cached meta
    /// and redraw whatever wears it (tabs, sidebar row, window, path bar).</summary>
    void OnPanelTitleChanged(string docId, string title)
    {
        Dispatcher.Invoke(() =>
        {
            var m = ResolveDocMeta(docId);
            if (m == null) return;
            m = m with { title = title };
            if (_docMeta.ContainsKey(docId)) _docMeta[docId] = m;
            else _hiddenDocMeta[docId] = m;
            RefreshDatabaseFor(docId);
            foreach (var p in _panels.Panels)
                foreach (var tab in p.Tabs)
                    if (tab.Kind == TabKind.Doc && tab.Id == docId) tab.Doc = m;
            foreach (var row in _treeRows.Where(r => r.Kind == RowKind.Note && r.Id == docId))
                row.Title = TitleOr(title);
            for (int i = 0; i < _slots.Count && i < _panels.Panels.Count; i++)
                BuildTabBar(_slots[i], _panels.Panels[i]);
            UpdateWindowTitle();
            UpdatePathBars();
        });
    }

    /// <summary>A cover drag/hitbox re-framing reported a new y% — persist it into
    /// the note frontmatter, echo suppressed like every other property write.</summary>
    void OnCoverHeightChanged(string docId, int height)
    {
        Dispatcher.Invoke(() =>
        {
            SetProp(docId, "cover_height", JsonValue.Create(DocProps.ClampCoverHeight(height)));
            if (InfoPanel.Visibility == Visibility.Visible && _infoDocId == docId)
            {
                _infoDocId = "\0";
                RefreshInfoPanel();
            }
        });
    }

    // ------------------------------------------------------------------ toolbar handlers



    void LayoutBtn_Click(object sender, RoutedEventArgs e)
    {
        var s = Strings;
        var menu = new ContextMenu { PlacementTarget = LayoutBtn, Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom };
        var keys = _settings.GetStringMap("shortcuts");
        void Add(string key, string fallback, string action, PanelLayout layout)
        {
            var item = new MenuItem { Header = s[key, fallback], IsCheckable = true, IsChecked = _panels.Layout == layout };
            ShortcutMenu.SetAction(item, action);
            ShortcutMenu.Apply(item, keys);
            item.Click += (_, _) =>
            {
                _panels.SetLayout(layout);
                BuildLayout();
                ApplyTheme();
                PersistPanels();
            };
            menu.Items.Add(item);
        }
        Add("menu.panel_single", "싱글 패널", "panelSingle", PanelLayout.Single);
        Add("menu.panel_dual_horizontal", "좌우 분할", "panelDualHorizontal", PanelLayout.DualHorizontal);
        Add("menu.panel_dual_vertical", "상하 분할", "panelDualVertical", PanelLayout.DualVertical);
        Add("menu.panel_quad", "네 분할", "panelQuad", PanelLayout.Quad);
        menu.IsOpen = true;
    }

    // ------------------------------------------------------------------ keyboard + focus

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        base.OnPreviewKeyDown(e);
        if (WorkspacePanel.Visibility != Visibility.Visible) return;
        // AI saved prompts drive this path. They are configured shortcuts, not fixed
        // function keys, so match the exact chord before the native shortcut
        // dispatcher gets a chance to treat the key as ordinary text.
        if (!_readingMode && AiSavedPromptFor(e) is { } savedPrompt)
        {
            if (!e.IsRepeat) SendSavedPrompt(savedPrompt.Text);
            e.Handled = true;
            return;
        }
        var ctrl = Keyboard.Modifiers.HasFlag(ModifierKeys.Control);
        var shift = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
        var alt = Keyboard.Modifiers.HasFlag(ModifierKeys.Alt);

        // Reading mode owns the keyboard — Escape leaves it, and NOTHING else
        // passes. Falling through to the ordinary dispatch below would let Ctrl+T
        // open a new note, Ctrl+W close the tab or even lock the vault from behind
        // the reading view — shortcuts the user cannot see. Escape is the OS's
        // fullscreen convention a desktop app is actually expected to honor.
        if (_readingMode)
        {
            if (e.Key == Key.Escape)
            {
                SetReadingMode(false);
                e.Handled = true;
            }
            return;
        }

        // Configurable native shortcuts.
        var customAction = NativeShortcutFor(e.Key, Keyboard.Modifiers);
        if (customAction != null)
        {
            RunNativeShortcut(customAction);
            e.Handled = true;
            return;
        }

        // F1 is the OS Help convention — open the app manual.
        if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.None)
        {
            OpenManual();
            e.Handled = true;
            return;
        }

        if (ctrl && shift && !alt && e.Key == Key.L)
        {
            if (_vaultCopiesRunning == 0) LockBtn_Click(this, new RoutedEventArgs());
            e.Handled = true;
            return;
        }

        if (ctrl && alt && !shift && (e.Key == Key.Right || e.Key == Key.Left))
        {
            if (e.Key == Key.Right) _panels.FocusNext(); else _panels.FocusPrev();
            UpdateFocusBorders();
            e.Handled = true;
            return;
        }

        // The focus-next-panel chord with Shift added steps back to the previous panel.
        if (shift && NativeShortcutFor(e.Key,
                Keyboard.Modifiers & ~ModifierKeys.Shift) == "focusNextPanel")
        {
            _panels.FocusPrev();
            UpdateFocusBorders();
            e.Handled = true;
            return;
        }

        if (!ctrl || alt || shift) return;

        switch (e.Key)
        {
            case Key.T:
                CreateNote(_targetFolderId);
                e.Handled = true;
                break;
            case Key.K:
                ShowSearchDialog();
                e.Handled = true;
                break;
            case Key.F:
                FindInFocusedNote();
                e.Handled = true;
                break;
            case Key.W:
                CloseActiveTab();
                e.Handled = true;
                break;
            case Key.OemComma:
                SettingsBtn_Click(this, new RoutedEventArgs());
                e.Handled = true;
                break;
        }
    }

    string? NativeShortcutFor(Key key, ModifierKeys mods)
    {
        var bindings = _settings.GetStringMap("shortcuts");
        foreach (var action in ShortcutCatalog.Actions)
        {
            if (action.Editor) continue;
            if (ShortcutCatalog.Matches(ShortcutCatalog.Resolve(bindings, action.Id), key, mods))
                return action.Id;
        }
        return null;
    }

    // ------------------------------------------------------------------ panel focus + persistence

    void FindInFocusedNote()
    {
        var id = _panels.Focused.ActiveDocId;
        if (id is not { Length: > 0 } || IsDatabase(id)) return;
        FocusedHost()?.OpenFindBar();
    }

    /// <summary>Paste the clipboard as plain text into the focused note.</summary>
    void PastePlainInFocusedNote()
    {
        var id = _panels.Focused.ActiveDocId;
        if (id is not { Length: > 0 } || IsDatabase(id)) return;
        FocusedHost()?.PastePlainTextFromClipboard();
    }

    void RunNativeShortcut(string actionId)
    {
        switch (actionId)
        {
            case "newNote": CreateNote(_targetFolderId); break;
            case "newFolder": CreateFolder(_targetFolderId); break;
            case "toggleInfoPanel": InfoBtn_Click(this, new RoutedEventArgs()); break;
            case "panelSingle": SetLayoutAndBuild(PanelLayout.Single); break;
            case "panelDualHorizontal": SetLayoutAndBuild(PanelLayout.DualHorizontal); break;
            case "panelDualVertical": SetLayoutAndBuild(PanelLayout.DualVertical); break;
            case "panelQuad": SetLayoutAndBuild(PanelLayout.Quad); break;
            case "focusNextPanel": _panels.FocusNext(); UpdateFocusBorders(); break;
            case "printNote": PrintCurrentNote(); break;
        }
    }

    void SetLayoutAndBuild(PanelLayout layout)
    {
        _panels.SetLayout(layout);
        BuildLayout();
        ApplyTheme();
        PersistPanels();
    }

    void UpdateFocusBorders()
    {
        for (int i = 0; i < _slots.Count; i++)
            _slots[i].Root.BorderBrush = i == _panels.FocusedPanel && _slots.Count > 1 ? Accent : Brushes.Transparent;
        UpdateWindowTitle();
        PersistPanels();
    }

    /// <summary>Write the panel state through to the `panel_state` key, plus the
    /// last-session mirror keys.</summary>
    void PersistPanels()
    {
        try
        {
            _settings.Set("panel_state", JsonValue.Create(_panels.Snapshot()));
            _settings.Set("panel_layout", JsonValue.Create(PanelLayoutStr(_panels.Layout)));
            var first = _panels.Panels.Count > 0 ? _panels.Panels[0] : null;
            _settings.SetStringArray("open_doc_ids",
                first?.Tabs.Where(t => t.Kind == TabKind.Doc).Select(t => t.Id)
                    ?? Enumerable.Empty<string>());
            _settings.Set("active_doc_id",
                first?.ActiveDocId is { } ai ? JsonValue.Create(ai) : null);
        }
        catch
        {
        }
    }

    static string PanelLayoutStr(PanelLayout layout) => layout switch
    {
        PanelLayout.DualHorizontal => "dual_horizontal",
        PanelLayout.DualVertical => "dual_vertical",
        PanelLayout.Quad => "quad",
        _ => "single",
    };

    /// <summary>Frontmatter for a note: cached, except that a database note re-reads
    /// from the file unless a local write is still pending.</summary>
    JsonObject EnsureProps(string docId)
    {
        if (_propsById.TryGetValue(docId, out var hit))
        {
            if (PropsPending(docId) || !IsDatabaseDoc(docId)) return hit;
        }
        JsonObject root;
        try { root = JsonNode.Parse(_app.GetDocProperties(docId)) as JsonObject ?? new JsonObject(); }
        catch { return new JsonObject(); }
        _propsById[docId] = root;
        return root;
    }

    /// <summary>The frontmatter cached for a note, without the bridge read a missing
    /// entry would cost every caller — a visible non-database note's entry, or any
    /// entry while a local write is pending.</summary>
    JsonObject? CachedProps(string docId) =>
        _propsById.TryGetValue(docId, out var p)
            && (PropsPending(docId) || (_docMeta.ContainsKey(docId) && !IsDatabase(docId))) ? p : null;

    /// <summary>The note file's frontmatter read off the UI thread, then cached.</summary>
    async void LoadPropsAsync(string docId)
    {
        var app = _app;
        string json;
        try { json = await Task.Run(() => app.GetDocProperties(docId)); }
        catch { return; }
        if (!ReferenceEquals(app, _app)) return;   // vault switched mid-flight
        CacheLoadedProps(docId, json);
    }

    /// <summary>Cache one JSON answer unless a local write has already beaten it.</summary>
    JsonObject? CacheLoadedProps(string docId, string json)
    {
        if (PropsPending(docId)) return _propsById.GetValueOrDefault(docId);
        JsonObject? props;
        try { props = JsonNode.Parse(json) as JsonObject ?? new JsonObject(); }
        catch { return null; }              // a crash answer: never cache the lie
        _propsById[docId] = props;
        var map = props.ToJsonString();
        foreach (var host in _hosts) host.UpdateSyncedProperties(docId, map);
        return props;
    }

    PanelHost? FocusedHost()
    {
        int i = _panels.FocusedPanel;
        return i >= 0 && i < _slots.Count ? _slots[i].Host : null;
    }

    // ------------------------------------------------------------------ InfoPanel

    void InfoBtn_Click(object sender, RoutedEventArgs e) => TogglePropsPanel(DocProps.Panel.Info);
    void AppearanceBtn_Click(object sender, RoutedEventArgs e) => TogglePropsPanel(DocProps.Panel.Appearance);
    void ReadingBtn_Click(object sender, RoutedEventArgs e) => SetReadingMode(true);

    void TogglePropsPanel(DocProps.Panel mode)
    {
        // Toggling the open panel's own tab closes it; any other tab switches.
        if (InfoPanel.Visibility == Visibility.Visible && _infoMode == mode)
        {
            InfoPanel.Visibility = Visibility.Collapsed;
            return;
        }
        _infoMode = mode;
        InfoPanel.Visibility = Visibility.Visible;
        _infoDocId = "\0"; // force rebuild
        RefreshInfoPanel();
    }
}
