/*
 * Builds the shared look and scaffolding of the settings windows in WPF. ApplyTheme writes light
 * or dark brushes into the application resources, asks every live SettingsRows to repaint its
 * dividers, and pushes the dark title-bar flag to each window registered through FollowTheme. The
 * static Dark flag lets a window whose handle appears later pick up the current theme.
 * AttachSearch hooks a TabControl's templated search box and hides tabs whose header or keywords
 * miss the query. Page, Section, Row, ValueRow and Toggle compose a page as a scroller of
 * sections, each a SettingsRows stack of two-column SettingsRow grids, while two converters split
 * tab-separated menu headers and map icon names to cached frozen geometries.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoldaNex;

// ---------------------------------------------------------------------------
// Chrome shared by the settings windows: window theming, search and the
// page / section scaffolding.
// ---------------------------------------------------------------------------
internal static class SettingsChrome
{
  // Fixed brushes for muted text, errors and the row hairline fallback.
  internal static readonly Brush Muted = Freeze(new SolidColorBrush(Color.FromRgb(0x8A, 0x8A, 0x8A)));
  internal static readonly Brush Error = Freeze(new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)));
  internal static readonly Brush Hairline = Freeze(new SolidColorBrush(Color.FromRgb(0xE3, 0xE3, 0xE3)));

  /// <summary>
  /// Set only by ApplyTheme. FollowTheme's SourceInitialized handler reads it, so a window opened
  /// after a switch starts with the matching title bar.
  /// </summary>
  internal static bool Dark { get; private set; }   // last applied window theme

  // Windows that follow the theme: each gets the DWM dark-mode attribute
  // while open, so the title bar matches the client.
  private static readonly HashSet<Window> Themed = new();

  /// <summary>
  /// SetDarkTitleBar is the only caller, and it ignores the returned result.
  /// </summary>
  [DllImport("dwmapi.dll")]
  private static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int value, int size);

  // Window colours ride on one resource set, named per role: each role has
  // a light and a dark tone. Row dividers are redrawn through
  // SettingsRows.RedrawAll, and every followed window's title bar is updated.
  internal static void ApplyTheme(bool dark)
  {
    // Writing into the application-wide dictionary lets anything bound to these keys by resource
    // reference repaint without the windows being rebuilt.
    ResourceDictionary r = Application.Current.Resources;
    // Each call makes a new frozen brush and replaces the dictionary entry, which is what makes
    // resource references update. For example, ThemeText resolves to 1A1A1A when light and F0F0F0
    // when dark.
    void Set(string key, byte lr, byte lg, byte lb, byte dr, byte dg, byte db)
    {
      SolidColorBrush b = new(dark ? Color.FromRgb(dr, dg, db) : Color.FromRgb(lr, lg, lb));
      b.Freeze();
      r[key] = b;
    }
    Set("ThemeText", 0x1A, 0x1A, 0x1A, 0xF0, 0xF0, 0xF0);
    Set("ThemeWindowBg", 0xFF, 0xFF, 0xFF, 0x1E, 0x1E, 0x1E);
    Set("ThemeSidebarBg", 0xF3, 0xF3, 0xF3, 0x20, 0x20, 0x20);
    Set("ThemeSelectedFill", 0xE1, 0xE1, 0xE1, 0x3A, 0x3A, 0x3A);
    Set("ThemeSearchBg", 0xE4, 0xE4, 0xE4, 0x2E, 0x2E, 0x2E);
    Set("ThemeDivider", 0xDA, 0xDA, 0xDA, 0x3A, 0x3A, 0x3A);
    Set("ThemeHairline", 0xE3, 0xE3, 0xE3, 0x33, 0x33, 0x33);
    Set("ThemeMuted", 0x8A, 0x8A, 0x8A, 0x9A, 0x9A, 0x9A);
    Set("ThemeIcon", 0x7A, 0x7A, 0x7A, 0xA8, 0xA8, 0xA8);
    Set("ThemeAccent", 0x0A, 0x64, 0xD2, 0x4C, 0x9A, 0xFF);
    // Sidebar glyphs and row shells.
    Set("SidebarChevron", 0x33, 0x33, 0x33, 0xC8, 0xC8, 0xC8);
    Set("SidebarIcon", 0x55, 0x55, 0x55, 0xB4, 0xB4, 0xB4);
    Set("SidebarHeader", 0x33, 0x33, 0x33, 0xE0, 0xE0, 0xE0);
    Set("SidebarHint", 0xB0, 0xAB, 0xA2, 0x80, 0x80, 0x80);
    Set("SidebarDropTint", 0xE6, 0xEC, 0xFB, 0x2A, 0x36, 0x52);
    Set("SidebarChipBg", 0xEA, 0xE7, 0xE1, 0x3A, 0x38, 0x34);
    // The active search chip reads the card tone.
    Set("ThemeChipActive", 0xFF, 0xFF, 0xFF, 0x3A, 0x3A, 0x3A);
    // Panes, cards, scrollbars and menus.
    Set("ThemePaneBg", 0xFB, 0xFA, 0xF7, 0x25, 0x25, 0x25);
    Set("ThemeCardBg", 0xFF, 0xFF, 0xFF, 0x2A, 0x2A, 0x2A);
    Set("ThemeScrollThumb", 0xC2, 0xC2, 0xC2, 0x5C, 0x5C, 0x5C);
    Set("ThemeScrollThumbHover", 0x9A, 0x9A, 0x9A, 0x80, 0x80, 0x80);
    Set("ThemeMenuBg", 0xFF, 0xFF, 0xFF, 0x2B, 0x2B, 0x2B);
    Set("ThemeMenuBorder", 0xD6, 0xD6, 0xD6, 0x48, 0x48, 0x48);
    Set("ThemeMenuHover", 0xE9, 0xEE, 0xF6, 0x3D, 0x3D, 0x3D);
    Set("ThemeMenuDisabled", 0xA0, 0xA0, 0xA0, 0x74, 0x74, 0x74);
    // Glyph-picker flyout.
    Set("PickerIcon", 0x44, 0x44, 0x44, 0xC8, 0xC8, 0xC8);
    Set("PickerSelected", 0xDD, 0xE4, 0xFD, 0x2A, 0x3A, 0x66);
    Set("PickerSelectedBorder", 0x9D, 0xB0, 0xF0, 0x4C, 0x6A, 0xC0);
    Set("PickerHover", 0xEE, 0xEE, 0xEA, 0x33, 0x33, 0x33);
    // Set after the brushes, so by the time rows and title bars are refreshed the flag and the
    // resources agree.
    Dark = dark;
    // Row dividers are drawn in OnRender from a resource looked up at render time, so a resource
    // change alone does not repaint them and they must be invalidated.
    SettingsRows.RedrawAll();
    // The lock keeps FollowTheme and Closed handlers from changing the set while the loop runs
    // over a snapshot of it.
    lock (Themed)
      foreach (Window w in Themed.ToList())
        SetDarkTitleBar(w, dark);
  }

  // Registers a window so its title bar follows the applied theme while open.
  internal static void FollowTheme(Window w)
  {
    // The window is registered before its handle exists. An ApplyTheme call in that gap does
    // nothing for it because SetDarkTitleBar returns on a zero handle, and SourceInitialized
    // catches it up. A second call for the same window adds it once but wires both handlers again.
    lock (Themed) Themed.Add(w);
    // The window handle exists from SourceInitialized on.
    w.SourceInitialized += (_, _) => SetDarkTitleBar(w, Dark);
    // Removing the window on Closed keeps the set from holding closed windows.
    w.Closed += (_, _) => { lock (Themed) Themed.Remove(w); };
  }

  private static void SetDarkTitleBar(Window w, bool dark)
  {
    try
    {
      // Handle is zero until the native window has been created, hence the early return below.
      nint hwnd = new System.Windows.Interop.WindowInteropHelper(w).Handle;
      if (hwnd == nint.Zero) return;
      int on = dark ? 1 : 0;
      // The value is a 4-byte int, where 1 turns the dark title bar on and 0 turns it off.
      DwmSetWindowAttribute(hwnd, 20, ref on, 4);  // DWMWA_USE_IMMERSIVE_DARK_MODE
    }
    catch { }
  }

  // The 1px header/footer divider, filled from the theme's hairline resource.
  internal static Rectangle HairlineRect(Thickness margin = default)
  {
    // The resource reference makes the fill follow ThemeHairline whenever ApplyTheme replaces that
    // brush.
    Rectangle r = new() { Height = 1, Margin = margin };
    r.SetResourceReference(Shape.FillProperty, "ThemeHairline");
    return r;
  }

  /// <summary>
  /// A frozen brush is immutable, so these static instances can be shared by every window.
  /// </summary>
  private static Brush Freeze(SolidColorBrush b) { b.Freeze(); return b; }

  // Wires the search box in a TabControl's template (PART_Search, with its
  // placeholder PART_SearchPrompt). Typing filters the tabs by header and,
  // when given, by keywords; cleared runs when the query empties.
  // Wiring waits for the control to be loaded and happens once per control;
  // a later call only clears the query.
  internal static void AttachSearch(TabControl tabs, string prompt,
    Func<System.Windows.Controls.TabItem, string>? keywords = null, Action? cleared = null)
  {
    // Template parts can only be found after the template is applied, which is why wiring waits
    // for Loaded when the control is not loaded yet.
    if (tabs.IsLoaded) Wire();
    else tabs.Loaded += (_, _) => Wire();

    void Wire()
    {
      // Without a PART_Search text box the call does nothing, and Wired is left untouched, so a
      // later call can still wire the control.
      if (tabs.Template?.FindName("PART_Search", tabs) is not TextBox box) return;
      // Loaded can fire again when a control is reloaded, so this path also runs then. Resetting
      // Text raises TextChanged, which restores every tab and runs cleared.
      if (!Wired.Add(tabs)) { box.Text = ""; return; }   // attach once per control
      Window? owner = Window.GetWindow(tabs);
      if (owner != null) owner.Closed += (_, _) => Wired.Remove(tabs);
      if (tabs.Template.FindName("PART_SearchPrompt", tabs) is TextBlock ph)
        ph.Text = prompt;
      box.TextChanged += (_, _) =>
      {
        // Matching uses the trimmed query, but the placeholder checks the raw text. A box holding
        // only spaces therefore hides the placeholder while every tab stays shown.
        string f = box.Text.Trim();
        // The placeholder shows only while the box is empty.
        if (tabs.Template.FindName("PART_SearchPrompt", tabs) is TextBlock p)
          p.Visibility = box.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        foreach (System.Windows.Controls.TabItem item in tabs.Items.OfType<System.Windows.Controls.TabItem>())
        {
          if (IsDivider(item))
          {
            // dividers show only while no query is active
            item.Visibility = f.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
            continue;
          }
          string header = item.Header as string ?? "";
          // Only string headers are matched. A tab headed "Appearance" survives the query "dark"
          // only if its keywords contain "dark", compared case-insensitively under the current
          // culture.
          bool show = f.Length == 0
            || header.Contains(f, StringComparison.CurrentCultureIgnoreCase)
            || (keywords?.Invoke(item) ?? "").Contains(f, StringComparison.CurrentCultureIgnoreCase);
          // Disabled tabs are collapsed on every text change, even when the query is empty.
          item.Visibility = show && item.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }
        // Runs on every change that leaves the trimmed query empty, including deleting the last
        // character.
        if (f.Length == 0) cleared?.Invoke();
      };
      // Enter selects the first visible tab.
      box.KeyDown += (_, e) =>
      {
        if (e.Key != System.Windows.Input.Key.Enter) return;
        // Takes the first visible tab in item order, skipping dividers.
        var first = tabs.Items.OfType<System.Windows.Controls.TabItem>().FirstOrDefault(
          i => !IsDivider(i) && i.Visibility == Visibility.Visible);
        if (first != null) first.IsSelected = true;
        // Enter is marked handled even when no tab could be selected.
        e.Handled = true;
      };
    }
  }
  /// <summary>
  /// Holds each tab control wired by AttachSearch; an entry is removed when its window closes.
  /// </summary>
  private static readonly HashSet<TabControl> Wired = new();

  /// <summary>The "-" spacer a host inserts between tab groups.</summary>
  internal static bool IsDivider(System.Windows.Controls.TabItem item) => item.Tag as string == SettingsChrome.DividerTag;

  /// <summary>A non-clickable gap that reads as a new section.</summary>
  internal static System.Windows.Controls.TabItem Divider() => new()
  {
    Tag = DividerTag, IsEnabled = false, Focusable = false,
    Style = (Style)Application.Current.FindResource("SettingsNavDivider"),
  };

  /// <summary>
  /// One tab per section. The title is the tab header, the icon goes in the
  /// tab's Tag and the content sits in a vertical scroller.
  /// </summary>
  internal static System.Windows.Controls.TabItem Page(string title, string icon, UIElement content)
  {
    // Tag holds the icon string, and it is the same property IsDivider compares against "-". An
    // icon name must therefore never be "-", or the page is treated as a divider.
    System.Windows.Controls.TabItem tab = new() { Header = title, Tag = icon, Content = PageScroller(content) };
    return tab;
  }

  /// <summary>
  /// The marker stored in Tag that Divider sets and IsDivider tests.
  /// </summary>
  private const string DividerTag = "-";

  /// <summary>
  /// The vertical scroller a Page puts in a tab.
  /// </summary>
  internal static ScrollViewer PageScroller(UIElement content)
  {
    // content without a margin of its own gets the page gutters
    return new ScrollViewer
    {
      VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
      HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
      Content = content is FrameworkElement fe && fe.Margin == default
        ? WithMargin(fe, new Thickness(28, 4, 28, 24))
        : content,
    };
  }

  /// <summary>
  /// Mutates and returns the same element. PageScroller uses it to give content with no margin of
  /// its own 28 units at the sides, 4 at the top and 24 at the bottom.
  /// </summary>
  private static FrameworkElement WithMargin(FrameworkElement fe, Thickness m)
  {
    fe.Margin = m; return fe;
  }

  /// <summary>
  /// A titled card of rows: optional header, the rows, optional footer note.
  /// </summary>
  internal static StackPanel Section(string? header, string? footer, params UIElement[] rows)
  {
    // A section gets 22 units of space above it when header is non-null and 14 otherwise. An empty
    // header still takes the larger space but adds no text.
    StackPanel panel = new() { Margin = new Thickness(0, header == null ? 14 : 22, 0, 0) };
    if (header is { Length: > 0 }) panel.Children.Add(Header(header));
    // Null entries in rows are skipped, so callers can pass a conditional row as null.
    SettingsRows stack = new();
    foreach (UIElement r in rows)
      if (r != null) stack.Children.Add(r);
    panel.Children.Add(stack);
    if (footer is { Length: > 0 }) panel.Children.Add(Footer(footer));
    return panel;
  }

  internal static TextBlock Header(string text) => new()
  {
    Text = text,
    FontWeight = FontWeights.SemiBold,
    FontSize = 13,
    Margin = new Thickness(0, 0, 0, 2),
    TextWrapping = TextWrapping.Wrap,
  };

  /// <summary>
  /// Defaults to the fixed Muted brush rather than the ThemeMuted resource, so the note keeps the
  /// same grey in both themes.
  /// </summary>
  internal static TextBlock Footer(string text, Brush? brush = null) => new()
  {
    Text = text,
    FontSize = 11,
    Foreground = brush ?? Muted,
    TextWrapping = TextWrapping.Wrap,
    Margin = new Thickness(0, 6, 0, 0),
  };

  // A dimmer continuation line under a row's title.
  internal static TextBlock Caption(string text, Brush? brush = null) => new()
  {
    Text = text,
    FontSize = 11,
    Foreground = brush ?? Muted,
    TextWrapping = TextWrapping.Wrap,
    Margin = new Thickness(0, 2, 0, 0),
  };

  // Shared leading column: a row title with an optional caption underneath.
  internal static StackPanel Label(string title, string? caption = null)
  {
    // Vertical centring keeps the title level with a taller trailing control.
    StackPanel panel = new() { VerticalAlignment = VerticalAlignment.Center };
    panel.Children.Add(new TextBlock { Text = title, TextWrapping = TextWrapping.Wrap });
    if (caption is { Length: > 0 }) panel.Children.Add(Caption(caption));
    return panel;
  }

  /// <summary>
  /// A null control leaves a label-only row. SettingsRow puts the first child in the star column
  /// and any later child in the auto column.
  /// </summary>
  internal static SettingsRow Row(string title, string? caption, UIElement? control)
  {
    SettingsRow row = new();
    row.Children.Add(Label(title, caption));
    if (control != null) row.Children.Add(control);
    return row;
  }

  // A read-only value in a borderless text box, so it can still be selected
  // and copied.
  internal static SettingsRow ValueRow(string title, string value) =>
    Row(title, null, new TextBox
    {
      Text = value, IsReadOnly = true, BorderThickness = new Thickness(0),
      Background = Brushes.Transparent, Foreground = Muted,
      TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Right,
      MaxWidth = 420,
      VerticalAlignment = VerticalAlignment.Center,
    });

  // The toggle row: a check box whose content is the title with its caption,
  // so the whole label is the hit target.
  internal static FrameworkElement Toggle(string title, string? caption, bool on, Action<bool> changed, bool enabled = true)
  {
    // IsChecked is set before the box is passed to MainWindow.OnToggled with the callback.
    CheckBox c = new() { Content = Label(title, caption), IsChecked = on, IsEnabled = enabled };
    MainWindow.OnToggled(c, changed);
    return c;
  }
}

/// <summary>
/// A card's row stack: visible rows are laid out top to bottom with padding,
/// and a 1px hairline is drawn between consecutive visible rows.
/// </summary>
internal sealed class SettingsRows : System.Windows.Controls.Panel
{
  /// <summary>
  /// Each visible row gets Pad above and below it. Rows 30 and 40 tall measure 30+20 plus 40+20,
  /// which is 110.
  /// </summary>
  private const double Pad = 10;
  private readonly List<double> _lines = [];
  // Every live row stack, so a theme switch can redraw their hairlines.
  private static readonly List<WeakReference<SettingsRows>> Live = new();

  /// <summary>
  /// A weak reference lets the panel be collected even though RedrawAll can still reach it.
  /// </summary>
  public SettingsRows() { lock (Live) Live.Add(new WeakReference<SettingsRows>(this)); }

  internal static void RedrawAll()
  {
    lock (Live)
    {
      // Dead entries are pruned on each redraw, so the list only grows with panels that are still
      // alive.
      Live.RemoveAll(w => !w.TryGetTarget(out _));
      foreach (WeakReference<SettingsRows> w in Live)
        if (w.TryGetTarget(out SettingsRows? r)) r.InvalidateVisual();
    }
  }

  protected override Size MeasureOverride(Size available)
  {
    double h = 0, w = 0;
    // Each row is measured at the full offered width with unlimited height.
    Size child = new(available.Width, double.PositiveInfinity);
    foreach (UIElement c in InternalChildren)
    {
      if (c.Visibility == Visibility.Collapsed) continue;   // search-hidden
      c.Measure(child);
      h += c.DesiredSize.Height + Pad * 2;
      w = Math.Max(w, c.DesiredSize.Width);
    }
    // Under unbounded width the stack reports its widest row; otherwise it claims all of the
    // offered width.
    return new Size(double.IsInfinity(available.Width) ? w : available.Width, h);
  }

  protected override Size ArrangeOverride(Size final)
  {
    // Divider positions are rebuilt on every arrange, so they always match the current set of
    // visible rows.
    _lines.Clear();
    double y = 0;
    bool first = true;
    foreach (UIElement c in InternalChildren)
    {
      if (c.Visibility == Visibility.Collapsed) continue;
      // The divider sits between VISIBLE rows, so a hidden row takes its
      // divider with it.
      if (!first) _lines.Add(y);
      first = false;
      // Each row gets the full width and its desired height, offset by Pad. With a first row 30
      // tall, that row sits at 10, the divider is recorded at 50, and the next row sits at 60.
      c.Arrange(new Rect(0, y + Pad, final.Width, c.DesiredSize.Height));
      y += c.DesiredSize.Height + Pad * 2;
    }
    InvalidateVisual();   // dividers track the new width
    return new Size(final.Width, y);
  }

  // 1px hairline between rows, pixel-snapped.
  protected override void OnRender(DrawingContext dc)
  {
    base.OnRender(dc);
    // The brush is looked up on every render, so a theme switch followed by RedrawAll picks up the
    // new hairline. The static Hairline covers a missing resource.
    Pen pen = new(TryFindResource("ThemeHairline") as Brush ?? SettingsChrome.Hairline, 1);
    foreach (double y in _lines)
    {
      // A floored y plus 0.5 centres the 1px pen on one pixel row, so the line stays crisp instead
      // of smearing across two. For example, y=50 draws at 50.5.
      double snapped = Math.Floor(y) + 0.5;
      dc.DrawLine(pen, new Point(0, snapped), new Point(ActualWidth, snapped));
    }
  }
}

/// <summary>Two cells: the flexing label, then the trailing control.</summary>
internal sealed class SettingsRow : Grid
{
  public SettingsRow()
  {
    // The star column lets the label flex and wrap, while the auto column sizes to the control.
    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
  }

  protected override void OnVisualChildrenChanged(DependencyObject? added, DependencyObject? removed)
  {
    // This runs on every add or remove. Columns follow child order, so a third child would share
    // column 1 with the second.
    base.OnVisualChildrenChanged(added, removed);
    for (int i = 0; i < Children.Count; i++)
    {
      Grid.SetColumn(Children[i], i == 0 ? 0 : 1);
      UIElement child = Children[i];
      // Only an unset local VerticalAlignment is defaulted, so a value set explicitly on a child
      // is kept.
      if (child is FrameworkElement && ((FrameworkElement)child).ReadLocalValue(VerticalAlignmentProperty) == DependencyProperty.UnsetValue)
        ((FrameworkElement)child).VerticalAlignment = VerticalAlignment.Center;
      // The default 16-unit right margin on the label keeps it apart from the control; an explicit
      // margin is left alone.
      if (i == 0 && child is FrameworkElement && ((FrameworkElement)child).ReadLocalValue(MarginProperty) == DependencyProperty.UnsetValue)
        ((FrameworkElement)child).Margin = new Thickness(0, 0, 16, 0);
    }
  }
}

// ---------------------------------------------------------------------------
// MenuConverters.cs - menu headers hold a label part and a shortcut part
// separated by a tab character; this converter returns either side.
// ---------------------------------------------------------------------------
/// <summary>The label or shortcuts side of a HeaderedItemsControl header.</summary>
internal sealed class MenuHeaderPartConverter : System.Windows.Data.IValueConverter
{
  public object Convert(object value, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
  {
    // The parameter "keys" selects the shortcut side; anything else selects the label.
    // "Open\tCtrl+O" gives "Open" or "Ctrl+O".
    bool keys = parameter as string == "keys";
    string? text = value as string;
    // A non-string value passes through unchanged for the label side and becomes empty for the
    // shortcut side.
    if (text == null) return keys ? "" : value;
    int t = text.IndexOf('\t');
    if (t < 0) return keys ? "" : text;       // no shortcut part
    // Only the first tab splits the header. The shortcut is trimmed on both sides, the label only
    // at its end.
    return keys ? text[(t + 1)..].Trim() : text[..t].TrimEnd();
  }
  /// <summary>
  /// One-way only; a binding that writes back throws.
  /// </summary>
  public object ConvertBack(object value, Type targetType, object? parameter,
    System.Globalization.CultureInfo culture) => throw new NotSupportedException();
}

// ---------------------------------------------------------------------------
// LucideGeometryConverter.cs - menu glyph names resolve to Lucide geometries
// from LucideIcons.All, parsed once and cached.
// ---------------------------------------------------------------------------
/// <summary>A Lucide icon name to its frozen Geometry; null for none.</summary>
internal sealed class LucideGeometryConverter : System.Windows.Data.IValueConverter
{
  /// <summary>
  /// A single cache is shared by every converter instance, and the lock in Convert guards it.
  /// </summary>
  private static readonly Dictionary<string, System.Windows.Media.Geometry> Cache = [];

  public object? Convert(object value, Type targetType, object? parameter,
    System.Globalization.CultureInfo culture)
  {
    // Empty names and "-" mean no glyph and never touch the cache.
    if (value is not string name || name.Length == 0 || name == "-") return null;
    lock (Cache)
    {
      if (Cache.TryGetValue(name, out var g)) return g;
      string? data = LucideIcons.All.FirstOrDefault(i => i.Name == name).Data;
      // Unknown names are not cached, so each lookup for one scans the icon list again.
      if (data == null) return null; // unknown name: no glyph
      System.Windows.Media.Geometry geo = System.Windows.Media.Geometry.Parse(data);
      // Frozen so one cached geometry can be reused by every shape that shows this icon.
      geo.Freeze();
      Cache[name] = geo;
      return geo;
    }
  }
  public object ConvertBack(object value, Type targetType, object? parameter,
    System.Globalization.CultureInfo culture) => throw new NotSupportedException();
}
