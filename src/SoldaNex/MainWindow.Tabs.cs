/*
 * Tabs and the workspace around them: closing the active tab, opening a note as the user
 * chose (this tab or a new one), reading mode (the chrome goes, the note is read-only and can
 * be zoomed), printing, the manual, the editor theme after a layout change, and the small
 * pieces the tab bar and the layout menu draw with.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The reading zoom in percent, and the sidebar's widths from before reading mode hid it.
    private int _readingZoom = 100;
    private (GridLength Sidebar, GridLength Title)? _widthsBeforeReading;

    /// <summary>Ctrl+W: the focused panel's active tab closes; its neighbour takes its place.</summary>
    private void CloseActiveTab()
    {
        if (_panels.Focused.ActiveId is not { } id) return;
        _panels.CloseTab(id, _panels.FocusedPanel);
        UpdatePanels();
        PersistPanels();
    }

    /// <summary>Opens a note in this tab or in a new one, as the setting "open in new tab" says.</summary>
    private void OpenNoteUserChoice(DocMeta meta) => OpenNote(meta, _settings.GetBool("note_open_in_new_tab", false));

    /// <summary>A note by id, opened as the user opens notes; an id that no longer resolves does nothing.</summary>
    private void OpenNoteById(string docId)
    {
        if (ResolveDocMeta(docId) is { } meta) OpenNoteUserChoice(meta);
    }

    /// <summary>
    /// Reading mode: the sidebar, the toolbar and the tab bars go, the focused note turns
    /// read-only and takes the reading zoom; Esc, the exit button or the page's own keys leave it.
    /// </summary>
    private void SetReadingMode(bool on)
    {
        if (on && _panels.Focused.ActiveDocId == null) return;
        var was = _readingMode;
        _readingMode = on;
        var chrome = on ? Visibility.Collapsed : Visibility.Visible;
        WorkspaceToolbar.Visibility = MenuBtn.Visibility = SidebarToggleBtn.Visibility =
            AppNameLabel.Visibility = SidebarDivider.Visibility = chrome;
        ReadingExitBtn.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
        ReadingExitBtn.Content = Strings["reading.exit", "읽기 모드 끝내기"];
        if (on && !was)
        {
            _widthsBeforeReading = SideBar.Visibility == Visibility.Visible ? (SidebarCol.Width, TitleSidebarCol.Width) : null;
            SideBar.Visibility = SidebarSplitter.Visibility = Visibility.Collapsed;
            SidebarCol.Width = TitleSidebarCol.Width = new GridLength(0);
            InfoPanel.Visibility = Visibility.Collapsed;
        }
        else if (!on && was && _widthsBeforeReading is { } widths)
        {
            SideBar.Visibility = SidebarSplitter.Visibility = Visibility.Visible;
            SidebarCol.Width = widths.Sidebar;
            TitleSidebarCol.Width = widths.Title;
            _widthsBeforeReading = null;
        }
        foreach (var slot in _slots) slot.Chrome.Visibility = chrome;
        foreach (var host in _hosts)
        {
            host.ExitReadingRequested = () => SetReadingMode(false);
            host.ReadingZoomStep = ReadingZoomStep;
            host.SetEditable(!on);
            host.SetReadingZoom(on ? _readingZoom / 100.0 : null);
        }
        if (!on && was) foreach (var host in _hosts) host.RefreshPermission();
        UpdatePathBars();
    }

    /// <summary>The page's zoom keys while reading: +1 / -1 a step of 10 %, 0 back to 100 %.</summary>
    private void ReadingZoomStep(int step)
    {
        if (!_readingMode) return;
        _readingZoom = step == 0 ? 100 : DocProps.ClampZoom(_readingZoom + step * 10);
        foreach (var host in _hosts) host.SetReadingZoom(_readingZoom / 100.0);
    }

    /// <summary>Ctrl+P and the menu: the focused note goes to the print dialog.</summary>
    private void PrintCurrentNote()
    {
        var id = _panels.Focused.ActiveDocId;
        if (id is not { Length: > 0 } || IsDatabase(id)) return;
        FocusedHost()?.Print();
    }

    /// <summary>F1 and the menu: the manual installed next to the program.</summary>
    private void OpenManual()
    {
        var path = Path.Combine(AppContext.BaseDirectory, "manual", "index.html");
        if (File.Exists(path))
        {
            try { SafeOpen.File(this, Strings, path); } catch { }
            return;
        }
        MessageBox.Show(this, Strings["manual.missing", "도움말이 설치되어 있지 않습니다."], Strings["menu.manual", "도움말"],
            MessageBoxButton.OK, MessageBoxImage.Information);
    }

    /// <summary>
    /// The theme (light, dark or as the system; the chosen CSS theme) on the window's chrome and
    /// on every editor page, including the hosts a new layout made.
    /// </summary>
    private void ApplyTheme()
    {
        var dark = g_is_dark();
        SettingsChrome.ApplyTheme(dark);
        string css;
        try { css = EditorTheme.Compose(_settings, dark, new ThemeStore(_configDir), null); }
        catch { return; }
        _themeCss = css;
        foreach (var host in _hosts) host.ApplyTheme(css);
        _graphHost?.ApplyTheme(css);
        _dashboardHost?.ApplyTheme(css);
        ApplyThemeToDatabaseHosts(css);
    }

    // The flat look of the tab bar's "+" button.
    private static ControlTemplate? _dotsTemplate;
    private static ControlTemplate DotsTemplate => _dotsTemplate ??= BuildDotsTemplate();

    /// <summary>A menu item that runs a configurable shortcut shows that shortcut's keys.</summary>
    private static class ShortcutMenu
    {
        private static readonly DependencyProperty ActionProperty =
            DependencyProperty.RegisterAttached("Action", typeof(string), typeof(ShortcutMenu));

        public static void SetAction(MenuItem item, string action) => item.SetValue(ActionProperty, action);

        /// <summary>The item's key text from the user's overrides, else the action's default keys.</summary>
        public static void Apply(MenuItem item, IReadOnlyDictionary<string, string> overrides)
        {
            if (item.GetValue(ActionProperty) is string { Length: > 0 } action)
                item.InputGestureText = ShortcutCatalog.Format(ShortcutCatalog.Resolve(overrides, action));
        }
    }
}
