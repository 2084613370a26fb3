/*
 * Lays out the window's split panels and keeps what each one shows in step with the panel state.
 * BuildLayout rebuilds PanelsRoot as a grid of one, two or four slots, wrapping each existing
 * PanelHost in a slot's chrome (tab strip, path bar, recorder bar, content grid). It then runs
 * UpdatePanels and starts each host. UpdatePanels is the pass that follows any panel change: it
 * releases page hosts no tab shows, parks unshown page views back in ContentArea, then seats each
 * slot's active page, database, note or empty hint. Each page view is one shared element that
 * MoveTo carries between grids, so it sits in one place at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ── 분할 패널 ──────────────────────────────────────────────────
    // 레이아웃(1·2·4칸)에 맞춰 PanelsRoot 의 열·행을 다시 짜고 칸마다 슬롯을 만든다.
    private void BuildLayout()
    {
        // Star tracks share the space equally; gutters are fixed 5-unit tracks that hold the
        // splitters.
        GridLength Star() => new GridLength(1, GridUnitType.Star);
        GridLength Gutter() => new GridLength(5);

        // Hosts exist for every index before any slot is built, since CreateSlot reads
        // _hosts[index].
        int count = PanelState.Count(_panels.Layout);
        for (int i = 0; i < count; i++)
        {
            EnsureHostCreated(i);
        }

        // The grid is rebuilt from nothing; clearing Children drops the old slot roots, but each
        // host's View still sits in its old content grid until CreateSlot takes it out.
        PanelsRoot.Children.Clear();
        PanelsRoot.ColumnDefinitions.Clear();
        PanelsRoot.RowDefinitions.Clear();
        _slots.Clear();

        var slots = new List<PanelSlot>();
        for (int i = 0; i < count; i++)
        {
            slots.Add(CreateSlot(i));
        }

        // Quad makes a 3×3 grid: slots at (0,0), (0,2), (2,0), (2,2), and both splitters span all
        // three tracks so one drag resizes both halves at once.
        switch (_panels.Layout)
        {
            case PanelLayout.Single:
                PanelsRoot.Children.Add(slots[0].Root);
                break;
            case PanelLayout.DualHorizontal:
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Star() });
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Gutter() });
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Star() });
                Place(slots[0].Root, 0, 0);
                AddColSplitter(1, 1);
                Place(slots[1].Root, 0, 2);
                break;
            case PanelLayout.DualVertical:
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Star() });
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Gutter() });
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Star() });
                Place(slots[0].Root, 0, 0);
                AddRowSplitter(1, 1);
                Place(slots[1].Root, 2, 0);
                break;
            case PanelLayout.Quad:
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Star() });
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Gutter() });
                PanelsRoot.ColumnDefinitions.Add(new ColumnDefinition { Width = Star() });
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Star() });
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Gutter() });
                PanelsRoot.RowDefinitions.Add(new RowDefinition { Height = Star() });
                Place(slots[0].Root, 0, 0);
                Place(slots[1].Root, 0, 2);
                Place(slots[2].Root, 2, 0);
                Place(slots[3].Root, 2, 2);
                AddColSplitter(1, 3);
                AddRowSplitter(1, 3);
                break;
        }

        // _slots is filled before UpdatePanels, which walks it by index alongside _panels.Panels.
        _slots.AddRange(slots);
        UpdatePanels();
        // Each host's InitAsync is started without being awaited, after the slots have been filled
        // in.
        for (int i = 0; i < count; i++)
        {
            _slots[i].Host.InitAsync();
        }
    }

    private void Place(UIElement el, int row, int col)
    {
        Grid.SetRow(el, row);
        Grid.SetColumn(el, col);
        PanelsRoot.Children.Add(el);
    }

    /// <summary>
    /// rowSpan lets a column splitter run across every row; the quad layout passes 3 so it crosses
    /// the gutter row too.
    /// </summary>
    private void AddColSplitter(int col, int rowSpan = 1)
    {
        var splitter = new GridSplitter
        {
            Width = 5,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            Background = new SolidColorBrush(Color.FromRgb(224, 221, 214)),
        };
        Grid.SetColumn(splitter, col);
        Grid.SetRowSpan(splitter, rowSpan);
        PanelsRoot.Children.Add(splitter);
    }

    /// <summary>
    /// ResizeDirection Rows makes this splitter move the heights of the rows on either side of it.
    /// </summary>
    private void AddRowSplitter(int row, int colSpan = 1)
    {
        var splitter = new GridSplitter
        {
            Height = 5,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch,
            ResizeDirection = GridResizeDirection.Rows,
            Background = new SolidColorBrush(Color.FromRgb(224, 221, 214)),
        };
        Grid.SetRow(splitter, row);
        Grid.SetColumnSpan(splitter, colSpan);
        PanelsRoot.Children.Add(splitter);
    }

    /// <summary>
    /// A Button template: a transparent rounded border named "bg" around the centred content, whose
    /// background the hover trigger turns to a faint translucent black.
    /// </summary>
    private static ControlTemplate BuildDotsTemplate()
    {
        var bg = new FrameworkElementFactory(typeof(Border), "bg");
        bg.SetValue(Border.BackgroundProperty, Brushes.Transparent);
        bg.SetValue(Border.CornerRadiusProperty, new CornerRadius(6));
        var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
        presenter.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
        presenter.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
        bg.AppendChild(presenter);

        var template = new ControlTemplate(typeof(Button)) { VisualTree = bg };
        var hoverTrigger = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
        hoverTrigger.Setters.Add(new Setter(Border.BackgroundProperty,
            new SolidColorBrush(Color.FromArgb(34, 0, 0, 0)), "bg"));
        template.Triggers.Add(hoverTrigger);
        return template;
    }

    private PanelSlot CreateSlot(int index)
    {
        // The drag handlers below capture this variable and read it only when an event fires, by
        // which time it holds the finished slot.
        PanelSlot slot = null!;
        PanelHost host = _hosts[index];
        // A View can have only one parent, so it is taken out of the content grid of the slot it
        // had in the previous layout.
        if (host.View.Parent is Grid oldParent)
        {
            oldParent.Children.Remove(host.View);
        }

        var tabBar = new TabStripPanel();
        var tabBarBorder = new Border
        {
            Child = tabBar,
            Background = Brushes.Transparent,
            AllowDrop = true,
        };
        // Only data in TabDragFormat is accepted, as a move; the append mark shows the tab would
        // land at the end of this strip.
        tabBarBorder.DragOver += (_, ev) =>
        {
            ev.Handled = true;
            if (!ev.Data.GetDataPresent(TabDragFormat))
            {
                ev.Effects = DragDropEffects.None;
                return;
            }
            ev.Effects = DragDropEffects.Move;
            var mark = slot.AppendMark;
            if (mark != null)
            {
                ShowInsertionMark(slot, mark);
            }
        };
        tabBarBorder.DragLeave += (_, _) => HideInsertionMarks(slot);
        // A drop on the strip's open area moves the tab to the end of this panel (null position),
        // follows its browse folder, redraws and saves the panel state.
        tabBarBorder.Drop += (_, ev) =>
        {
            ev.Handled = true;
            HideInsertionMarks(slot);
            if (ev.Data.GetData(TabDragFormat) is not string tabId)
            {
                return;
            }
            _panels.MoveTab(tabId, index, null);
            FollowBrowseFolder(tabId);
            UpdatePanels();
            PersistPanels();
        };

        var content = new Grid();
        content.Children.Add(host.View);
        // The hint starts collapsed; UpdatePanels shows it only when the panel's active tab
        // resolves to no note.
        var emptyHint = new TextBlock
        {
            Text = Strings["panel.empty_hint", "사이드바에서 노트를 선택하면 이 패널에 열립니다"],
            Foreground = new SolidColorBrush(Color.FromRgb(153, 153, 153)),
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            MaxWidth = 320,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Visibility = Visibility.Collapsed,
        };
        content.Children.Add(emptyHint);

        // Chrome, path bar and recorder bar dock to the top in the order added; content, added
        // last, fills the rest.
        var chromeRow = new DockPanel { LastChildFill = true };
        chromeRow.Children.Add(tabBarBorder);

        var dock = new DockPanel();
        var chrome = new Border
        {
            Child = chromeRow,
            BorderThickness = new Thickness(0, 0, 0, 1),
            BorderBrush = new SolidColorBrush(Color.FromRgb(233, 230, 224)),
            Padding = new Thickness(4, 2, 4, 2),
        };
        DockPanel.SetDock(chrome, Dock.Top);
        dock.Children.Add(chrome);

        var pathBar = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(8, 2, 8, 2),
            ClipToBounds = true,
            Visibility = Visibility.Collapsed,
        };
        DockPanel.SetDock(pathBar, Dock.Top);
        dock.Children.Add(pathBar);

        var recorderBar = new RecorderBarView();
        DockPanel.SetDock(recorderBar, Dock.Top);
        dock.Children.Add(recorderBar);
        dock.Children.Add(content);

        // The 2-unit top border is transparent here; UpdatePanels paints it with Accent for the
        // focused slot.
        var root = new Border
        {
            Child = dock,
            BorderThickness = new Thickness(0, 2, 0, 0),
            BorderBrush = Brushes.Transparent,
        };
        // Preview, so a click anywhere in the slot focuses this panel even when a child handles
        // the click; it also clears any pending tab drag.
        root.PreviewMouseDown += (_, _) =>
        {
            _tabDragId = null;
            FocusPanelIndex(index);
        };

        slot = new PanelSlot
        {
            Root = root,
            TabBar = tabBar,
            Host = host,
            Index = index,
            Chrome = chrome,
            Content = content,
            PathBar = pathBar,
            EmptyHint = emptyHint,
            RecorderBar = recorderBar,
        };
        return slot;
    }

    private void UpdatePanels()
    {
        // Page hosts whose kind no panel still has a tab for are torn down; vault info is hidden
        // only when it is not open in its own window.
        if (_vaultInfoId != null && _vaultInfoWindow == null && !_panels.HasPage(TabKind.VaultInfo))
        {
            HideVaultInfoPage();
        }
        if (_graphHost != null && !_panels.HasPage(TabKind.Graph))
        {
            GraphPanel.Children.Clear();
            _graphHost.Dispose();
            _graphHost = null;
            HideGraph();
        }
        if (_dashboardHost != null && !_panels.HasPage(TabKind.Dashboard)) DisposeDashboardHost();

        int count = _slots.Count;
        // Non-note kinds active in any slot; both bounds are checked because slots and panel state
        // may differ in count.
        var shownPages = new HashSet<TabKind>();
        for (int i = 0; i < count && i < _panels.Panels.Count; i++)
        {
            var active = _panels.Panels[i].Active;
            if (active != null && active.Kind != TabKind.Note)
            {
                shownPages.Add(active.Kind);
            }
        }
        // 어느 칸에도 보이지 않는 페이지는 원래 자리로 돌려놓는다.
        foreach (var (kind, view) in PageViews())
        {
            if (!shownPages.Contains(kind))
            {
                ParkPage(view);
            }
        }

        // Each slot shows exactly one of: a page tab, a database, a note, or the empty hint.
        for (int i = 0; i < count && i < _panels.Panels.Count; i++)
        {
            var slot = _slots[i];
            var panel = _panels.Panels[i];
            BuildTabBar(slot, panel);
            var tab = panel.Active;
            string? docId = panel.ActiveDocId;
            BuildPathBar(slot, tab);

            // A page tab hides the note host (Hidden, not Collapsed) and seats the page in the
            // same content grid.
            if (tab != null && tab.Kind != TabKind.Note)
            {
                UnmountDatabase(slot);
                slot.Host.View.Visibility = Visibility.Hidden;
                slot.EmptyHint.Visibility = Visibility.Collapsed;
                MountPageTab(slot, tab);
            }
            else if (docId != null && IsDatabase(docId))
            {
                // A database document is seated by MountDatabase; the host view's visibility is
                // left to that call.
                slot.EmptyHint.Visibility = Visibility.Collapsed;
                MountDatabase(slot, docId);
            }
            else
            {
                UnmountDatabase(slot);
                // An unknown or missing document id falls through to the empty state below.
                var meta = docId != null ? ResolveDocMeta(docId) : null;
                if (meta != null)
                {
                    slot.EmptyHint.Visibility = Visibility.Collapsed;
                    // ShowDoc runs only when the host holds a different document; otherwise only
                    // title and folder are refreshed, so repeated passes do not reload the editor.
                    if (slot.Host.CurrentDocId != docId)
                    {
                        // Properties come from the cache when present; when not, the note opens
                        // with none and LoadPropsAsync fetches them.
                        var props = CachedProps(docId!);
                        slot.Host.ShowDoc(docId!, meta.folderId, meta.title, props?.ToJsonString());
                        if (props == null)
                        {
                            LoadPropsAsync(docId!);
                        }
                    }
                    else
                    {
                        slot.Host.UpdateTitle(docId!, meta.title);
                        slot.Host.UpdateFolder(docId!, meta.folderId);
                    }
                }
                else
                {
                    // Clear runs only when the host still holds a document, so an already empty
                    // host is left untouched.
                    if (slot.Host.CurrentDocId != null)
                    {
                        slot.Host.Clear();
                    }
                    slot.Host.View.Visibility = Visibility.Hidden;
                    slot.EmptyHint.Visibility = Visibility.Visible;
                }
            }

            // With four slots and FocusedPanel 2, slot 2 gets Accent and the rest transparent; a
            // single slot never shows the accent.
            slot.Root.BorderBrush = i == _panels.FocusedPanel && count > 1 ? Accent : Brushes.Transparent;
        }
        SyncHtmlTabs();

        RefreshInfoPanel();
        UpdateToolbarGates();
        UpdateWindowTitle();
    }

    private void UpdateToolbarGates()
    {
        // Appearance, info and reading buttons show only while the focused panel's active tab has
        // a document id.
        var visibility = _panels.Focused.ActiveDocId == null ? Visibility.Collapsed : Visibility.Visible;
        AppearanceBtn.Visibility = InfoBtn.Visibility = ReadingBtn.Visibility = visibility;
        AiReportScreen();
        UpdateRecordUi();
    }

    /// <summary>
    /// Pairs each page kind with the one view that shows it; UpdatePanels parks every pair whose
    /// kind no slot has active.
    /// </summary>
    private IEnumerable<(TabKind Kind, FrameworkElement View)> PageViews()
    {
        yield return (TabKind.Browse, FilesPanel);
        yield return (TabKind.Trash, TrashPanel);
        yield return (TabKind.Graph, GraphPanel);
        yield return (TabKind.Dashboard, DashboardPanel);
        yield return (TabKind.Calendar, CalendarPanel);
        yield return (TabKind.Tags, TagsPanel);
        yield return (TabKind.Todo, TodoPanel);
        yield return (TabKind.Attachments, AttachmentsPanel);
        yield return (TabKind.VaultInfo, VaultInfoPanel);
    }

    private void ParkPage(FrameworkElement view)
    {
        // The vault info view stays in its own window while that is open.
        if (view.Parent is Window) return;
        // The graph view is hidden through HideGraph rather than by collapsing it here.
        if (view == GraphPanel)
        {
            HideGraph();
        }
        else
        {
            view.Visibility = Visibility.Collapsed;
        }
        // A view already in ContentArea stays put; any other view is moved back there.
        if (view.Parent is Grid parent && parent == ContentArea)
        {
            return;
        }
        MoveTo(view, ContentArea);
    }

    private void MountPageTab(PanelSlot slot, TabItem tab)
    {
        // Calendar, tags, tasks and attachments are wired on every mount, but refreshed only when
        // MountPage reports the view newly seated or previously hidden, so a pass that leaves them
        // showing does not reload them.
        switch (tab.Kind)
        {
            case TabKind.Browse:
                MountBrowse(slot, tab);
                break;
            case TabKind.Trash:
                if (MountPage(slot, TrashPanel))
                {
                    RefreshTrash();
                }
                break;
            case TabKind.Graph:
                // The graph host is made before the view is seated and initialised after; the
                // dashboard follows the same order.
                EnsureGraphHost();
                MountPage(slot, GraphPanel);
                _graphHost!.InitAsync();
                break;
            case TabKind.Dashboard:
                EnsureDashboardHost();
                MountPage(slot, DashboardPanel);
                _dashboardHost!.InitAsync();
                break;
            case TabKind.Calendar:
                WireCalendar();
                if (MountPage(slot, CalendarPanel))
                {
                    RefreshCalendarData();
                }
                break;
            case TabKind.Tags:
                WireTags();
                if (MountPage(slot, TagsPanel))
                {
                    TagsPanel.Refresh();
                }
                break;
            case TabKind.Todo:
                WireTodo();
                if (MountPage(slot, TodoPanel))
                {
                    TodoPanel.Refresh();
                }
                break;
            case TabKind.Attachments:
                WireAttachments();
                if (MountPage(slot, AttachmentsPanel))
                {
                    AttachmentsPanel.Refresh();
                }
                break;
            case TabKind.VaultInfo:
                MountVaultInfo(slot);
                break;
            case TabKind.HtmlFile:
                MountHtmlTab(slot, tab);
                break;
        }
    }

    /// 페이지를 칸에 앉힌다. 새로 앉았거나 숨겨져 있었으면 true.
    private static bool MountPage(PanelSlot slot, FrameworkElement view)
    {
        // For example, a view already visible in this slot's content grid gives false; one coming
        // from ContentArea or collapsed gives true.
        bool changed = view.Parent != slot.Content || view.Visibility != Visibility.Visible;
        MoveTo(view, slot.Content);
        view.Visibility = Visibility.Visible;
        return changed;
    }

    private static void MoveTo(FrameworkElement view, Grid target)
    {
        // Only a Grid parent is detached; the Contains check keeps the view from being added
        // twice.
        if (view.Parent is Grid parent)
        {
            if (parent == target)
            {
                return;
            }
            parent.Children.Remove(view);
        }
        if (!target.Children.Contains(view))
        {
            target.Children.Add(view);
        }
    }

    private void UpdateWindowTitle()
    {
        // The title is the app name unless the workspace and panels are visible and the focused
        // tab's document resolves; an empty note title becomes the untitled word.
        string title = Strings["app.name", "quanotro"];
        if (WorkspacePanel.Visibility == Visibility.Visible && PanelsRoot.Visibility == Visibility.Visible)
        {
            string? docId = _panels.Focused.ActiveDocId;
            if (docId != null)
            {
                var meta = ResolveDocMeta(docId);
                if (meta != null)
                {
                    title = meta.title.Length == 0 ? Strings["editor.untitled", "제목 없음"] : meta.title;
                }
            }
        }
        // Assigned only on change, so repeated passes leave Title alone.
        if (Title != title)
        {
            Title = title;
        }
    }

    private void UpdatePathBars()
    {
        for (int i = 0; i < _slots.Count && i < _panels.Panels.Count; i++)
        {
            BuildPathBar(_slots[i], _panels.Panels[i].Active);
        }
        UpdateRecorderBars();
    }

    private void BuildPathBar(PanelSlot slot, TabItem? tab)
    {
        var bar = slot.PathBar;
        // Cleared and collapsed first, so every early return below leaves the bar empty and
        // hidden.
        bar.Children.Clear();
        bar.Visibility = Visibility.Collapsed;
        if (_readingMode)
        {
            return;
        }
        if (tab == null || !_settings.GetBool("show_doc_path", true))
        {
            return;
        }
        // Only note, browse and HTML file tabs carry a path; other page tabs show no bar.
        if (tab.Kind != TabKind.Note && tab.Kind != TabKind.Browse && tab.Kind != TabKind.HtmlFile)
        {
            return;
        }

        var crumbs = tab.Kind == TabKind.Browse ? FolderCrumbs(tab.FolderId)
            : tab.Kind == TabKind.HtmlFile ? HtmlCrumbs(tab) : DocCrumbs(slot.Index, tab.Id);
        if (crumbs.Count == 0)
        {
            return;
        }
        bar.Visibility = Visibility.Visible;

        // Separators stay dim in both themes; the current crumb's strong colour and the hover tint
        // follow the theme.
        bool dark = EffectiveDark(_settings.GetString("theme_mode", "light"));
        var dim = new SolidColorBrush(Color.FromRgb(138, 138, 138));
        var strong = new SolidColorBrush(dark ? Color.FromRgb(228, 228, 228) : Color.FromRgb(58, 58, 58));
        var hover = new SolidColorBrush(dark ? Color.FromArgb(34, 255, 255, 255) : Color.FromArgb(20, 0, 0, 0));
        // For crumbs A, B, C the bar reads A › B › C, a separator going before every crumb but the
        // first.
        for (int i = 0; i < crumbs.Count; i++)
        {
            if (i > 0)
            {
                bar.Children.Add(new TextBlock
                {
                    Text = "›",
                    FontSize = 11,
                    Foreground = dim,
                    Margin = new Thickness(3, 0, 3, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                });
            }
            bar.Children.Add(CrumbView(crumbs[i], dim, strong, hover));
        }
        if (tab.Kind == TabKind.HtmlFile) AddHtmlSourceToPathBar(slot, tab, dim);
    }

    private static UIElement CrumbView(PathCrumb crumb, Brush dim, Brush strong, Brush hover)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal };
        // A crumb with Open null is the current place: strong text, no hand cursor, no click; the
        // others are dim, tinted on hover and run Open on click.
        var icon = IconOrFallback(crumb.Icon, crumb.Glyph, 10, null);
        if (icon != null)
        {
            icon.Margin = new Thickness(0, 0, 3, 0);
            icon.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(icon);
        }
        row.Children.Add(new TextBlock
        {
            Text = crumb.Name,
            FontSize = 11,
            Foreground = crumb.Open == null ? strong : dim,
            TextTrimming = TextTrimming.CharacterEllipsis,
            MaxWidth = 220,
            VerticalAlignment = VerticalAlignment.Center,
        });

        var border = new Border
        {
            Child = row,
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(4, 1, 4, 1),
            Background = Brushes.Transparent,
            ToolTip = crumb.Name,
        };
        var open = crumb.Open;
        if (open == null)
        {
            return border;
        }
        border.Cursor = Cursors.Hand;
        border.MouseEnter += (_, _) => border.Background = hover;
        border.MouseLeave += (_, _) => border.Background = Brushes.Transparent;
        border.MouseLeftButtonUp += (_, e) =>
        {
            // Marked handled so the click stops at this crumb.
            e.Handled = true;
            open();
        };
        return border;
    }

    private List<PathCrumb> DocCrumbs(int panelIndex, string docId)
    {
        var crumbs = new List<PathCrumb>();
        var meta = ResolveDocMeta(docId);
        if (meta == null)
        {
            return crumbs;
        }

        // 행 → DB → DB 를 품은 페이지 → 하위 노트 부모 순으로 위로 올라간다.
        var ancestors = new List<string>();
        // Climbs row → database → page holding it inline → sub-note parents; a row of a database
        // inline in page P gives ancestors P's parent chain, P, the database.
        string current = docId;
        string? rowDb = RowDatabaseOf(docId);
        if (rowDb != null)
        {
            ancestors.Insert(0, rowDb);
            current = rowDb;
        }
        if (_inlineDbHost.TryGetValue(current, out var hostPage))
        {
            ancestors.Insert(0, hostPage);
            current = hostPage;
        }
        ancestors.InsertRange(0, SidebarOrder.ParentChain(current, _subnoteParent));

        // The folders shown are those of the topmost ancestor, not the note's own folder.
        var topMeta = ancestors.Count <= 0 ? meta : ResolveDocMeta(ancestors[0]) ?? meta;
        var folders = FolderChain(topMeta.folderId);
        // Without a folder chain an unfiled crumb opens browsing at the root (null folder).
        if (folders.Count == 0)
        {
            string unfiled = Strings["sidebar.unfiled", "미분류"];
            crumbs.Add(new PathCrumb("🗂", unfiled, () => OpenBrowseCrumb(null), ""));
        }
        else
        {
            foreach (var folder in folders)
            {
                string fid = folder.id;
                crumbs.Add(new PathCrumb(FolderGlyph(folder.icon), folder.name, () => OpenBrowseCrumb(fid), folder.icon));
            }
        }

        foreach (string ancestorId in ancestors)
        {
            var up = ResolveDocMeta(ancestorId);
            if (up != null)
            {
                // An ancestor crumb first focuses the panel this path bar belongs to, then opens
                // that note there.
                crumbs.Add(new PathCrumb(NoteGlyph(up.icon), TitleOr(up.title), () =>
                {
                    FocusPanelIndex(panelIndex);
                    OpenNoteUserChoice(up);
                }, up.icon));
            }
        }
        // The note itself closes the path, with no Open, so it shows as the current place.
        crumbs.Add(new PathCrumb(NoteGlyph(meta.icon), TitleOr(meta.title), null, meta.icon));
        return crumbs;
    }

    private List<FolderMeta> FolderChain(string? folderId)
    {
        var chain = new List<FolderMeta>();
        string? id = folderId;
        // Walks parentId upward, inserting at the front so the chain reads root first: C under B
        // under A gives [A, B, C]. The guard caps the walk at the folder count plus one steps, and
        // an id not in _folders ends it.
        for (int guard = 0; id != null && guard <= _folders.Count; guard++)
        {
            var folder = _folders.FirstOrDefault(x => x.id == id);
            if (folder == null)
            {
                break;
            }
            chain.Insert(0, folder);
            id = folder.parentId;
        }
        return chain;
    }

    private List<PathCrumb> FolderCrumbs(string? folderId)
    {
        var chain = FolderChain(folderId);
        if (chain.Count == 0)
        {
            return new List<PathCrumb>();
        }
        var crumbs = new List<PathCrumb>();
        for (int i = 0; i < chain.Count; i++)
        {
            var folder = chain[i];
            string fid = folder.id;
            // The last folder is the one being browsed, so it alone gets no Open action.
            crumbs.Add(new PathCrumb(FolderGlyph(folder.icon), folder.name,
                i == chain.Count - 1 ? null : () => OpenBrowseCrumb(fid), folder.icon));
        }
        return crumbs;
    }

    private void OpenBrowseCrumb(string? folderId)
    {
        // The folder becomes the target, the tree selection is dropped, and the files view opens
        // on it.
        _targetFolderId = folderId;
        Tree.SelectedItem = null;
        ShowFiles(folderId, false);
    }
}
