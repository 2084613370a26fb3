/*
 * The settings window's own state and the members its other files call: the fields the
 * constructor fills, the way to the main window and its device-level app, small builders (Px,
 * Round, Typed, Caption, Heading, SmallButton), the fill helpers for the language, font,
 * daily-format, theme and shortcut controls, the PRO, AI and backup tab builders, and the handlers
 * SettingsWindow.xaml wires to its controls. A control handler returns while _loading is set,
 * writes its key through _settings (the same key the constructor reads) and then calls _onChanged,
 * so the main window re-reads what changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal partial class SettingsWindow : Window
{
    /// <summary>
    /// Every handler here writes through this store. Reload re-reads it after the core or the main
    /// window has written the same file. FlushWrites empties the queue that SetDeferred fills.
    /// </summary>
    readonly AppSettings _settings;
    /// <summary>Replaced when the language changes, then ApplyStrings runs again.</summary>
    ShellStrings _strings;
    /// <summary>
    /// Lists, reads, saves, creates and deletes named themes. The theme called "default" is never
    /// read from it: LoadThemeBlocks takes that one from the bundled CSS.
    /// </summary>
    readonly ThemeStore _themes;
    readonly Action _onChanged;
    /// <summary>
    /// Given the edited blocks to preview them without saving. Given null after a theme switch or a
    /// store write, so the main window drops any preview.
    /// </summary>
    readonly Action<ThemeCssBlocks?> _onPreviewCss;
    /// <summary>
    /// Only OnShortcutKey calls this, after the whole override map has been stored.
    /// </summary>
    readonly Action _onShortcutsChanged;

    /// <summary>
    /// The diagnostics timer runs only while the General tab is selected, and the backup timer only
    /// while Backup is. The host timer ticks every three seconds once LoadProTab has run.
    /// </summary>
    DispatcherTimer? _diagTimer;
    DispatcherTimer? _hostTimer;
    DispatcherTimer? _proPollTimer;
    DispatcherTimer? _sessionsCommit;
    DispatcherTimer? _backupTimer;

    bool _aiScrollToSpeech;
    /// <summary>
    /// Set while a pairing start runs on a worker thread. ApplyProState, ReloadAccounts and
    /// ApplyHostSwitch read it to disable the controls that would start another core call
    /// meanwhile.
    /// </summary>
    bool _ffiBusy;
    bool _proBusy;
    bool _orgBusy;
    bool _proPolling;
    /// <summary>
    /// Loading flags for single controls, in the manner of _loading. ReloadAccounts and
    /// RefreshThemeList set theirs while they refill and re-select a list, so Account_Changed and
    /// Theme_Changed can skip those selections.
    /// </summary>
    bool _hostComboLoading;
    bool _hostSwitchLoading;
    bool _speechSubscribed;
    bool _accountsLoading;
    bool _themeListLoading;
    /// <summary>
    /// BuildBackupTab runs on every redraw, and this keeps it from adding its BackupStateChanged
    /// handler more than once.
    /// </summary>
    bool _backupSubscribed;

    /// <summary>Taken when pairing starts, handed to AccountAdded once it is approved.</summary>
    bool _addWasFirst;
    /// <summary>
    /// Filled from the main window's snapshot in the same click that sets _addWasFirst. It stays
    /// null when there is no main window.
    /// </summary>
    Dictionary<string, string>? _addEffectiveBefore;

    /// <summary>
    /// Read once in LoadProTab. It is null when there is no app or the call throws. ApplyHostSwitch
    /// only enables the apply button when the chosen count differs from its suggestion.
    /// </summary>
    HostSessionsSuggestionFfi? _sessionsSuggestion;

    /// <summary>The shortcut action waiting for its new key, or null.</summary>
    string? _shortcutEditing;

    /// <summary>
    /// The retention combo of the latest backup build. OnBackupState checks whether it is open
    /// before rebuilding the tab.
    /// </summary>
    ComboBox? _retentionBox;

    /// <summary>The Backup tab's last message (a string key), kept across its redraws, and the
    /// text block of the build on screen that shows it.</summary>
    string? _backupMessage;
    /// <summary>
    /// Unset until BuildBackupTab first runs. Each build makes a new text block and stores it here,
    /// so Show always writes to the one on screen.
    /// </summary>
    TextBlock _backupMessageText = null!;

    /// <summary>The sizes a scale of 1 means: the sidebar's text and the editor's 17px body.</summary>
    internal const double SidebarPxBase = 13;
    /// <summary>
    /// FontScale_Commit divides typed pixels by these bases. For example, 20 typed for the note
    /// stores 20/17 ≈ 1.1765, and 26 typed for the sidebar stores 26/13 = 2.
    /// </summary>
    const double NotePxBase = 17;

    const string DiagNoneFallback = "기록된 문제가 없습니다.";

    /// <summary>The model the core's catalogue marks as recommended.</summary>
    string? RecommendedModelId => Main?.SpeechModels.Models.FirstOrDefault(m => m.recommended)?.id;

    /// <summary>ShowSettings makes the main window the owner.</summary>
    MainWindow? Main => Owner as MainWindow;

    /// <summary>The device-level app: accounts, host and sync settings live there.</summary>
    QuanotroApp? ProApp => Main?.PendingApp;

    // ──────────────── small builders ─────────────────────────────

    static string Px(double v) => Math.Round(v, 2).ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// Slider values pass through this before they are stored, so 1.456 is stored as 1.46. Px gives
    /// the same rounding as invariant text, showing 1.5 as "1.5" and 2.0 as "2".
    /// </summary>
    static double Round(double v) => Math.Round(v, 2);

    /// <summary>The box's number when it parses and lies in min..max, else null.</summary>
    static double? Typed(TextBox box, double min, double max) =>
        double.TryParse(box.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v)
        && v >= min && v <= max ? v : null;

    /// <summary>
    /// Any exception from f yields the fallback. Core calls such as AvailableLocales, LockDiag and
    /// SyncHost go through it, so a failing call shows a default and does not throw out of a UI
    /// handler.
    /// </summary>
    static T Try<T>(Func<T> f, T fallback)
    {
        try { return f(); }
        catch { return fallback; }
    }

    /// <summary>
    /// The fallback is default(T): null for reference types, which is how _sessionsSuggestion ends
    /// up null when the core call fails.
    /// </summary>
    static T? Try<T>(Func<T> f) => Try(f, default(T)!);

    /// <summary>
    /// Gives "" for a null node, a missing key, or a value that is not a string (GetValue throws on
    /// that, and the throw is caught).
    /// </summary>
    static string JsonStr(JsonNode? node, string key)
    {
        try { return node?[key]?.GetValue<string>() ?? ""; }
        catch { return ""; }
    }

    /// <summary>
    /// Turns a core or system exception into user text in the window's current language.
    /// </summary>
    string ErrorOf(Exception ex) => ShellErrors.Text(_strings, ex);

    /// <summary>An empty caption takes no space (most hint texts fall back to "").</summary>
    static TextBlock Caption(string text, Brush brush, double bottom) => new()
    {
        Text = text,
        FontSize = 11,
        Foreground = brush,
        TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 2, 0, bottom),
        Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed,
    };

    /// <summary>
    /// Section headings get 16 above and 6 below, so consecutive sections stay apart.
    /// </summary>
    static TextBlock Heading(string text, double size) => new()
    {
        Text = text,
        FontSize = size,
        Margin = new Thickness(0, 16, 0, 6),
    };

    static Button SmallButton(string text) => InlineButton(text);

    /// <summary>
    /// A read-only text box rather than a text block, so the user can still select and copy the
    /// command line.
    /// </summary>
    static TextBox CommandBox(string text) => new() { Text = text, IsReadOnly = true, TextWrapping = TextWrapping.Wrap };

    // ──────────────── tabs and timers ────────────────────────────

    void Tabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Selections inside a tab (combo boxes, lists) bubble up here too.
        if (_loading || e.OriginalSource != Tabs) return;
        // Diagnostics are polled only while they are visible.
        if (GeneralTab.IsSelected) StartDiagTimer();
        else _diagTimer?.Stop();
        // Starting the backup refresh asks the main window for fresh state at once, and every ten
        // seconds after that.
        if (BackupTab.IsSelected) StartBackupTabRefresh();
        else _backupTimer?.Stop();
    }

    // ──────────────── 일반 ───────────────────────────────────────

    void CommitText(TextBox box, string key)
    {
        // The text is trimmed before the comparison, so "  Laptop " is stored as "Laptop", and
        // retyping the stored value with extra spaces writes nothing and raises no change.
        var text = box.Text.Trim();
        if (_loading || text == _settings.GetString(key, "")) return;
        _settings.SetString(key, text);
        _onChanged();
    }

    void DeviceName_Commit(object sender, RoutedEventArgs e) => CommitText(DeviceNameBox, "sync_device_name");

    void Author_Commit(object sender, RoutedEventArgs e) => CommitText(AuthorBox, "default_author");

    /// <summary>
    /// Shows a culture tag by its native name. A tag that .NET does not know throws, and the tag
    /// itself is shown instead.
    /// </summary>
    static string LanguageName(string tag)
    {
        try { return CultureInfo.GetCultureInfo(tag).NativeName; }
        catch { return tag; }
    }

    /// <summary>"" is the system language; the rest are the core's catalogues.</summary>
    void PopulateLanguageBox()
    {
        // The caller's _loading value is saved and put back rather than cleared. That way, a fill
        // that runs inside another loading section leaves the outer flag set.
        var loading = _loading;
        _loading = true;
        LanguageBox.Items.Clear();
        LanguageBox.Items.Add(new ComboBoxItem { Content = _strings["settings.language_system", "시스템 언어"], Tag = "" });
        // With no app, or when the core call fails, the list holds only the system-language entry.
        foreach (var tag in Try(() => ProApp?.AvailableLocales() ?? Array.Empty<string>(), Array.Empty<string>()))
            LanguageBox.Items.Add(new ComboBoxItem { Content = LanguageName(tag), Tag = tag });
        // A stored locale of "" selects the system entry, since that entry's tag is "".
        SelectTag(LanguageBox, _settings.GetString("locale", ""));
        _loading = loading;
    }

    void Language_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || LanguageBox.SelectedItem is not ComboBoxItem { Tag: string tag } || Main is not { } mw) return;
        // The main window switches the locale first. The store is then re-read before this window
        // writes anything else.
        mw.SetAppLocale(tag);
        _settings.Reload();
        // Every text of this window follows at once, the daily formats with it.
        _strings = mw.Strings;
        // The redraw re-selects items in combo boxes. _loading keeps those selections from writing
        // settings, and a single _onChanged follows the whole redraw.
        _loading = true;
        ApplyStrings();
        PopulateDailyFormatBox();
        _loading = false;
        _onChanged();
    }

    void NoteOpen_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading) return;
        // Index 1 stores true. Index 0, or no selection (-1), stores false.
        _settings.SetBool("note_open_in_new_tab", NoteOpenBox.SelectedIndex == 1);
        _onChanged();
    }

    /// <summary>The language's patterns shown as today's title; a stored pattern from another
    /// language is kept as one more choice.</summary>
    void PopulateDailyFormatBox()
    {
        var culture = DailyNoteFormat.ResolvedCulture(_settings);
        // Example: a pattern saved while another language was active is not in this culture's
        // list. It is appended at the end, so SelectTag can still select it and the stored value
        // stays visible.
        var patterns = DailyNoteFormat.PatternsFor(culture).ToList();
        var stored = _settings.GetString("daily_note_date_format", "");
        if (stored.Length > 0 && !patterns.Contains(stored)) patterns.Add(stored);
        var loading = _loading;
        _loading = true;
        DailyFormatBox.Items.Clear();
        foreach (var p in patterns)
            DailyFormatBox.Items.Add(new ComboBoxItem { Content = DailyNoteFormat.Format(DateTime.Today, p, culture), Tag = p });
        SelectTag(DailyFormatBox, DailyNoteFormat.ResolvedPattern(_settings));
        _loading = loading;
    }

    void DailyFormat_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || DailyFormatBox.SelectedItem is not ComboBoxItem { Tag: string pattern }) return;
        // The language's own default is stored as "", so it follows a later language change.
        _settings.SetString("daily_note_date_format", DailyFormatBox.SelectedIndex == 0 ? "" : pattern);
        _onChanged();
    }

    void RefreshDiagnostics()
    {
        var stalls = MainThreadWatchdog.Shared.Report();
        // With no app, or when the call throws, the lock report is "", so that section is hidden.
        var locks = Try(() => ProApp?.LockDiag() ?? "", "");
        DiagMainText.Text = stalls;
        DiagMainTitle.Visibility = DiagMainText.Visibility = stalls.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        DiagLockText.Text = locks;
        DiagLockTitle.Visibility = DiagLockText.Visibility = locks.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        // The "nothing recorded" line shows only when both reports are empty. The clear button is
        // enabled only when there is something to clear.
        DiagEmpty.Visibility = stalls.Length + locks.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        DiagClearBtn.IsEnabled = stalls.Length + locks.Length > 0;
    }

    void DiagClear_Click(object sender, RoutedEventArgs e)
    {
        MainThreadWatchdog.Shared.Clear();
        // Clearing the core's lock report may fail, and the failure is ignored. The refresh below
        // still shows whatever remains.
        try { ProApp?.ClearLockDiag(); } catch { }
        RefreshDiagnostics();
    }

    // ──────────────── 인쇄 · 사이드바 · 글꼴 · 편집 ───────────────

    void Toggle_Click(object sender, RoutedEventArgs e)
    {
        // Each checkbox's Tag is the settings key it writes, so one handler serves every toggle in
        // XAML.
        if (_loading || sender is not CheckBox { Tag: string key } box) return;
        _settings.SetBool(key, box.IsChecked == true);
        // The tags checkbox also enables or disables the tag limit and tag sort controls.
        if (box == TagsChk) UpdateTagsEnabled();
        _onChanged();
    }

    void Margin_Commit(object sender, RoutedEventArgs e)
    {
        if (_loading || sender is not TextBox { Tag: string key } box) return;
        // Millimetres, in the 0–50 range EditorTheme clamps the @page margins to.
        CommitNumber(box, key, 0, 50, 20);
        _onChanged();
    }

    /// <summary>
    /// A null IsChecked counts as off, so those two controls are disabled.
    /// </summary>
    void UpdateTagsEnabled() => TagsLimitBox.IsEnabled = TagsSortBox.IsEnabled = TagsChk.IsChecked == true;

    void TagsLimit_Commit(object sender, RoutedEventArgs e)
    {
        if (_loading) return;
        // The limit is kept within 1..200.
        CommitNumber(TagsLimitBox, "sidebar_tags_limit", 1, 200, 20);
        _onChanged();
    }

    void TagsSort_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || TagsSortBox.SelectedIndex < 0) return;
        // Index 1 stores "most_used" and index 2 stores "alpha". Index 0, and any other index,
        // stores "recent". An index of -1 has already returned above.
        _settings.SetString("sidebar_tags_sort", TagsSortBox.SelectedIndex switch { 1 => "most_used", 2 => "alpha", _ => "recent" });
        _onChanged();
    }

    void TagPos_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || TagPosBox.SelectedIndex < 0) return;
        // Index 1 stores "doc_end", and any other index stores "after_title".
        _settings.SetString("tag_line_position", TagPosBox.SelectedIndex == 1 ? "doc_end" : "after_title");
        _onChanged();
    }

    /// <summary>"" (the default font) first, then the installed families; a stored family that is
    /// not installed stays listed so it is not lost.</summary>
    void PopulateFontCombo(ComboBox combo, string selected)
    {
        var loading = _loading;
        _loading = true;
        combo.Items.Clear();
        combo.Items.Add(new ComboBoxItem { Content = _strings["settings.font_default", "기본"], Tag = "" });
        // Font names are de-duplicated and sorted case-insensitively in the current culture.
        var names = Fonts.SystemFontFamilies.Select(f => f.Source).Distinct().OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase).ToList();
        // The stored family is put at the top of the names, so it stays selectable even when no
        // installed family matches it.
        if (selected.Length > 0 && !names.Contains(selected)) names.Insert(0, selected);
        foreach (var name in names)
            combo.Items.Add(new ComboBoxItem { Content = name, Tag = name });
        SelectTag(combo, selected);
        _loading = loading;
    }

    /// <summary>
    /// Returns "" when nothing is selected or the default entry is selected. Both mean the default
    /// font.
    /// </summary>
    static string SelectedFont(ComboBox combo) => (combo.SelectedItem as ComboBoxItem)?.Tag as string ?? "";

    void Font_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || sender is not ComboBox combo) return;
        // Any combo other than the sidebar's writes note_font, so this handler serves exactly
        // these two boxes.
        _settings.SetString(combo == SidebarFontBox ? "sidebar_font" : "note_font", SelectedFont(combo));
        _onChanged();
    }

    /// <summary>Shown in px, stored as the scale of the base size.</summary>
    void FontScale_Commit(object sender, RoutedEventArgs e)
    {
        if (_loading || sender is not TextBox box) return;
        var (key, basePx) = box == SidebarSizeBox ? ("sidebar_font_scale", SidebarPxBase) : ("font_scale", NotePxBase);
        // Text that is not a number, or lies outside 8..48 px, is replaced by the stored size. For
        // example, a stored sidebar scale of 1.2 shows as 15.6.
        if (Typed(box, 8, 48) is not { } px)
        {
            box.Text = Px(_settings.GetNum(key, 1) * basePx);
            return;
        }
        box.Text = Px(px);
        // The scale is rounded to four places, so 20 px for the note is stored as 1.1765, not as
        // the full quotient.
        _settings.Set(key, JsonValue.Create(Math.Round(px / basePx, 4)));
        _onChanged();
    }

    void Number_Commit(object sender, RoutedEventArgs e)
    {
        if (_loading || sender is not TextBox box) return;
        // The two heading paddings are stored as percentages. Every size box accepts 8..120 and
        // has its own fallback. Any box not matched here is treated as the heading 3 size.
        if (box == HeadingPadTopBox) CommitPercent(box, "heading_padding_top");
        else if (box == HeadingPadBottomBox) CommitPercent(box, "heading_padding_bottom");
        else if (box == NoteTitleSizeBox) CommitNumber(box, "note_title_font_size", 8, 120, 38.4);
        else if (box == Heading1SizeBox) CommitNumber(box, "heading1_font_size", 8, 120, 34);
        else if (box == Heading2SizeBox) CommitNumber(box, "heading2_font_size", 8, 120, 25.5);
        else CommitNumber(box, "heading3_font_size", 8, 120, 20.4);
        _onChanged();
    }

    void Slider_Changed(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (_loading || sender is not Slider { Tag: string key } slider) return;
        // A drag fires many changes: they go to the ordered background write queue.
        _settings.SetDeferred(key, JsonValue.Create(Round(slider.Value)));
        // One handler serves every slider, so all value labels are refreshed whatever slider
        // moved.
        UpdateFontLabels();
        UpdateIndentLabel();
        _onChanged();
    }

    void UpdateFontLabels()
    {
        var s = _strings;
        SidebarSizeLabel.Text = s["settings.sidebar_font_size", "사이드바 글꼴 크기 (px)"];
        // The weight, line and spacing labels append the slider's current value, formatted by Px.
        SidebarWeightLabel.Text = s["settings.sidebar_font_weight", "사이드바 글꼴 굵기"] + ": " + Px(SidebarWeightSlider.Value);
        SidebarLineLabel.Text = s["settings.sidebar_line_height", "사이드바 줄 간격"] + ": " + Px(SidebarLineSlider.Value);
        NoteSizeLabel.Text = s["settings.note_font_size", "노트 글꼴 크기 (px)"];
        NoteWeightLabel.Text = s["settings.note_font_weight", "노트 글꼴 굵기"] + ": " + Px(NoteWeightSlider.Value);
        NoteBoldWeightLabel.Text = s["settings.note_bold_font_weight", "굵은 글씨 굵기"] + ": " + Px(NoteBoldWeightSlider.Value);
        NoteLineLabel.Text = s["settings.note_line_height", "노트 줄 간격"] + ": " + Px(NoteLineSlider.Value);
        NoteSpacingLabel.Text = s["settings.note_block_spacing", "블록 간격"] + ": " + Px(NoteSpacingSlider.Value);
        DbRowHeightLabel.Text = s["settings.database_row_height", "데이터베이스 행 높이"] + ": " + Px(DbRowHeightSlider.Value) + "px";
    }

    void UpdateIndentLabel() =>
        IndentLabel.Text = _strings["settings.indent_width", "들여쓰기 너비"] + ": " + Px(IndentSlider.Value);

    void BgColor_Commit(object sender, RoutedEventArgs e) => SetBgColor(BgColorBox.Text.Trim());

    void BgPick_Click(object sender, RoutedEventArgs e)
    {
        // A Windows Forms colour dialog. Its choice becomes lowercase two-digit hex, so R=255,
        // G=128, B=0 gives "#ff8000".
        using var dialog = new System.Windows.Forms.ColorDialog { FullOpen = true };
        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
        SetBgColor($"#{dialog.Color.R:x2}{dialog.Color.G:x2}{dialog.Color.B:x2}");
    }

    /// <summary>Only #rrggbb is stored; anything else puts the stored colour back.</summary>
    void SetBgColor(string hex)
    {
        // A value that is not #rrggbb puts the stored colour back in the box. A value equal to the
        // stored one, ignoring case, is not written: "#FFFFFF" against "#ffffff" writes nothing
        // and raises no change.
        if (_loading) return;
        var stored = _settings.GetString("default_bg_color", "#ffffff");
        if (!MainWindow.IsHexColor(hex))
            hex = stored;
        else if (!hex.Equals(stored, StringComparison.OrdinalIgnoreCase))
        {
            // The store always gets the lowercase form. The box keeps the text as it was typed.
            _settings.SetString("default_bg_color", hex.ToLowerInvariant());
            _onChanged();
        }
        BgColorBox.Text = hex;
        UpdateBgSwatch(hex);
    }

    void UpdateBgSwatch(string hex)
    {
        // ConvertFromString throws on text it cannot read, and the swatch then turns transparent.
        try { BgSwatch.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex)); }
        catch { BgSwatch.Background = Brushes.Transparent; }
    }

    /// <summary>One row per catalogue action; its key button starts listening for a new key.</summary>
    void RebuildShortcutList()
    {
        var s = _strings;
        ShortcutList.Children.Clear();
        foreach (var action in ShortcutCatalog.Actions)
        {
            var id = action.Id;
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var key = new Button
            {
                Content = _shortcutEditing == id ? "…" : ShortcutCatalog.Format(ShortcutCatalog.Resolve(_shortcutOverrides, id)),
                MinWidth = 120,
                Padding = new Thickness(8, 1, 8, 1),
                VerticalAlignment = VerticalAlignment.Center,
            };
            // There is only one _shortcutEditing field, so clicking another row moves the
            // listening state to that row.
            key.Click += (_, _) => { _shortcutEditing = id; RebuildShortcutList(); };
            // The key button is docked right before the label stack is added. DockPanel fills with
            // its last child, so the labels take the remaining width.
            DockPanel.SetDock(key, Dock.Right);
            row.Children.Add(key);
            var text = new StackPanel();
            text.Children.Add(new TextBlock { Text = s[action.LabelKey, action.Label] });
            text.Children.Add(Caption(s[action.DescKey, action.Desc], ProMuted, 0));
            row.Children.Add(text);
            ShortcutList.Children.Add(row);
        }
    }

    void OnShortcutKey(object sender, KeyEventArgs e)
    {
        if (_shortcutEditing is not { } id) return;
        // With Alt held, WPF reports Key.System and puts the real key in SystemKey.
        var combo = ShortcutCatalog.Combo(e.Key == Key.System ? e.SystemKey : e.Key, Keyboard.Modifiers);
        // A modifier on its own is not a shortcut yet: keep listening for the main key.
        if (combo is null) return;
        e.Handled = true;
        // Escape ends the edit and stores nothing.
        if (combo != "Escape")
        {
            // Without Ctrl or Alt the key would stop typing its own character.
            if (!ShortcutCatalog.HasModifier(combo)) return;
            _shortcutOverrides[id] = ShortcutCatalog.Normalize(combo);
            // The whole override map is stored under one key each time.
            _settings.SetStringMap("shortcuts", _shortcutOverrides);
            _onShortcutsChanged();
        }
        _shortcutEditing = null;
        RebuildShortcutList();
    }

    // ──────────────── 테마 ───────────────────────────────────────

    void Mode_Checked(object sender, RoutedEventArgs e)
    {
        if (_loading) return;
        // Any sender other than the dark and system buttons stores "light".
        _settings.SetString("theme_mode", sender == ModeDark ? "dark" : sender == ModeSystem ? "system" : "light");
        _onChanged();
    }

    /// <summary>
    /// Falls back to "default" when nothing is selected.
    /// </summary>
    string SelectedTheme => ThemeList.SelectedItem as string ?? "default";

    void RefreshThemeList(string selected)
    {
        _themeListLoading = true;
        ThemeList.Items.Clear();
        foreach (var name in _themes.ListThemes()) ThemeList.Items.Add(name);
        // If the wanted theme is no longer listed, for example right after a delete, the selection
        // falls back to "default".
        ThemeList.SelectedItem = ThemeList.Items.Contains(selected) ? selected : "default";
        _themeListLoading = false;
    }

    /// <summary>The built-in theme is the bundled editor CSS, the files EditorTheme reads for it.</summary>
    static ThemeCssBlocks DefaultThemeBlocks() =>
        new(EditorTheme.Read("default-global.css"), "", EditorTheme.Read("default-note.css"), "");

    void LoadThemeBlocks(string name)
    {
        // A named theme the store cannot read yields empty blocks rather than an error.
        var b = name == "default" ? DefaultThemeBlocks() : _themes.ReadBlocks(name) ?? ThemeCssBlocks.Empty;
        (_css[0], _css[1], _css[2], _css[3]) = (b.Global, b.Sidebar, b.Note, b.Folder);
        // With no block chosen (-1), the editor shows block 0.
        CssEditor.Text = _css[Math.Max(0, CssBlockCombo.SelectedIndex)];
    }

    /// <summary>
    /// Slot order is global, sidebar, note, folder, the same order LoadThemeBlocks fills.
    /// </summary>
    ThemeCssBlocks EditedBlocks() => new(_css[0], _css[1], _css[2], _css[3]);

    void CssBlock_Changed(object sender, SelectionChangedEventArgs e)
    {
        // Setting the editor's text here raises Css_Changed, which writes the same text back into
        // the newly selected slot.
        if (CssBlockCombo.SelectedIndex >= 0) CssEditor.Text = _css[CssBlockCombo.SelectedIndex];
    }

    void Css_Changed(object sender, TextChangedEventArgs e)
    {
        // Edits go into the slot array, so moving between blocks keeps unsaved text until a save
        // or a theme switch reloads it.
        if (CssBlockCombo.SelectedIndex >= 0) _css[CssBlockCombo.SelectedIndex] = CssEditor.Text;
    }

    void Theme_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_loading || _themeListLoading || ThemeList.SelectedItem is not string name) return;
        _settings.SetString("active_theme", name);
        LoadThemeBlocks(name);
        // A null preview drops any unsaved CSS that was on show, so the newly chosen theme appears
        // as stored.
        _onPreviewCss(null);
        _onChanged();
    }

    void ThemePreview_Click(object sender, RoutedEventArgs e) => _onPreviewCss(EditedBlocks());

    void ThemeSave_Click(object sender, RoutedEventArgs e)
    {
        var name = SelectedTheme;
        // Overwrites the selected theme with the four edited blocks.
        ThemeWrite(() => _themes.Save(name, EditedBlocks()), name);
    }

    void ThemeSaveAsNew_Click(object sender, RoutedEventArgs e)
    {
        var name = Dialogs.Prompt(this, _strings["settings.theme_save_as_new", "새 테마로 저장"],
            _strings["settings.theme_name", "테마 이름"], "")?.Trim();
        // A cancelled prompt or a blank name does nothing.
        if (string.IsNullOrEmpty(name)) return;
        ThemeWrite(() => _themes.Create(name, EditedBlocks()), name);
    }

    void ThemeDelete_Click(object sender, RoutedEventArgs e)
    {
        var name = SelectedTheme;
        // After a delete, "default" becomes the active theme.
        ThemeWrite(() => _themes.Delete(name), "default");
    }

    /// <summary>Runs one store change and makes `select` the active theme; the store's refusals
    /// are shown in the words ThemeStoreException carries.</summary>
    void ThemeWrite(Action write, string select)
    {
        try { write(); }
        catch (ThemeStoreException ex)
        {
            // The store's own refusals are shown in the current language. Any other failure shows
            // its raw message. In both cases the active theme is left unchanged.
            MessageBox.Show(this, _strings[ex.Localized.Key, ex.Localized.Fallback], Title);
            return;
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, Title);
            return;
        }
        _settings.SetString("active_theme", select);
        RefreshThemeList(select);
        LoadThemeBlocks(select);
        _onPreviewCss(null);
        _onChanged();
    }

    // ──────────────── PRO · 호스트 ───────────────────────────────

    void LoadProTab()
    {
        // The suggestion is read once when the tab loads, not on every redraw.
        _sessionsSuggestion = Try(() => ProApp?.SuggestedHostMaxSessions());
        ReloadAccounts();
        ReloadBackupSwitch();
        // The organisation section redraws whenever the main window reports an organisation
        // change.
        if (Main is { } m) m.OrgChanged += BuildOrgSection;
        RefreshHostStatuses();
        // Host statuses are shown at once and then refreshed every three seconds.
        _hostTimer = new() { Interval = TimeSpan.FromSeconds(3) };
        _hostTimer.Tick += (_, _) => RefreshHostStatuses();
        _hostTimer.Start();
    }

    /// <summary>The accounts as the core stores them; the selection stays on its account while
    /// that account exists, else moves to the default one.</summary>
    void ReloadAccounts()
    {
        // If the core call fails, Parse receives null.
        _accounts = AccountsInfo.Parse(Try(() => ProApp?.AccountsJson()));
        // Fallback order: the default account, then the first account, then "" (no account).
        if (_accounts.Account(_selectedAccount) is null)
            _selectedAccount = _accounts.DefaultEmail.Length > 0
                ? _accounts.DefaultEmail
                : _accounts.Accounts.FirstOrDefault()?.Email ?? "";
        // Setting SelectedItem below raises Account_Changed, and this flag makes that handler
        // ignore it.
        _accountsLoading = true;
        AccountsList.Items.Clear();
        foreach (var a in _accounts.Accounts)
        {
            var item = new ListBoxItem
            {
                Content = a.Email == _accounts.DefaultEmail ? a.Email + " · " + _strings["accounts.default", "기본"] : a.Email,
                Tag = a.Email,
            };
            AccountsList.Items.Add(item);
            if (a.Email == _selectedAccount) AccountsList.SelectedItem = item;
        }
        _accountsLoading = false;
        _hostComboLoading = true;
        HostAccountCombo.Items.Clear();
        // An empty tag means no host account.
        HostAccountCombo.Items.Add(new ComboBoxItem { Content = _strings["accounts.host_none", "없음"], Tag = "" });
        foreach (var a in _accounts.Accounts)
            HostAccountCombo.Items.Add(new ComboBoxItem { Content = a.Email, Tag = a.Email });
        SelectTag(HostAccountCombo, _accounts.HostEmail);
        // Stays disabled while a pairing call runs, or when there are no accounts to choose from.
        HostAccountCombo.IsEnabled = !_ffiBusy && _accounts.Accounts.Count > 0;
        _hostComboLoading = false;
        ApplyProState();
    }

    /// <summary>Not signed in, and signed in without a paid plan, are both said plainly.</summary>
    void ApplyProState()
    {
        var s = _strings;
        var account = _accounts.Account(_selectedAccount);
        // _pro holds email, whether an account is selected, whether it is entitled, and the plan,
        // in that order.
        _pro = (account?.Email ?? "", account is not null, account?.Entitled ?? false, account?.Plan ?? "");
        ProEmailText.Text = _pro.Logged ? _pro.Email : s["settings.pro_not_signed_in", "연결된 계정이 없습니다."];
        ProKeyText.Text = account?.HardwareKey ?? "";
        ProPlanText.Text = _pro.Verified ? _pro.Tier : s["settings.pro_no_subscription", "구독이 없습니다."];
        ProVerifyBtn.Content = AddButtonLabel();
        // Disabled while a pairing code is waiting for approval, so only one pairing runs at a
        // time.
        ProVerifyBtn.IsEnabled = !_ffiBusy && _pairCode.Length == 0;
        ProPairBlock.Visibility = _pairCode.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        ProPairCodeText.Text = _pairCode;
        // Enabled only for a selected account that is not already the default.
        AccountMakeDefaultBtn.IsEnabled = _pro.Logged && _pro.Email != _accounts.DefaultEmail;
        ProDisconnectBtn.IsEnabled = _pro.Logged;
        ApplyHostSwitch();
        ApplyBackupState();
        BuildOrgSection();
    }

    string AddButtonLabel() => _accounts.Accounts.Count == 0
        ? _strings["settings.pro_connect", "이 컴퓨터 연결"]
        : _strings["accounts.add", "계정 추가"];

    void Account_Changed(object sender, SelectionChangedEventArgs e)
    {
        // Selecting the already-selected account again does nothing.
        if (_accountsLoading || AccountsList.SelectedItem is not ListBoxItem { Tag: string email }
            || email == _selectedAccount) return;
        _selectedAccount = email;
        ApplyProState();
        ReloadBackupSwitch();
    }

    void AccountMakeDefault_Click(object sender, RoutedEventArgs e)
    {
        if (ProApp is not { } app || !_pro.Logged) return;
        try
        {
            // Queued writes land before the core writes to the same file, and Reload reads the
            // result. The account list is reloaded even after a failure, so it matches the core.
            BeforeProWrite();
            app.SetDefaultAccount(_selectedAccount);
            _settings.Reload();
            Main?.NotifyAccountsChanged();
        }
        catch (Exception ex) { ProReport(ex); }
        ReloadAccounts();
    }

    /// <summary>Starts the device pairing: the code goes to the approval page, the poll waits
    /// for the answer.</summary>
    async void ProVerify_Click(object sender, RoutedEventArgs e)
    {
        if (_ffiBusy || _pairCode.Length > 0 || ProApp is not { } app) return;
        // Both values are taken before the pairing call, so they describe the accounts as they
        // were before the new one was added.
        _addWasFirst = _accounts.Accounts.Count == 0;
        _addEffectiveBefore = Main?.EffectiveAccountsSnapshot();
        _ffiBusy = true;
        ProMessage("");
        ApplyProState();
        try
        {
            BeforeProWrite();
            // ProPairStart runs on a worker thread, so the window stays responsive while it waits.
            // Its JSON answer carries code, url and interval.
            var body = JsonNode.Parse(await Task.Run(() => app.ProPairStart()))?.AsObject();
            _pairCode = JsonStr(body, "code");
            _pairUrl = JsonStr(body, "url");
            if (_pairCode.Length > 0)
            {
                // The poll interval is the answer's interval, at least one second, or three
                // seconds when the value is missing or unreadable.
                StartProPoll(Math.Max(1, Try(() => body?["interval"]?.GetValue<int>() ?? 3, 3)));
                OpenApproval();
            }
        }
        catch (Exception ex)
        {
            // Clearing the code on failure re-enables the verify button and hides the pairing
            // block.
            _pairCode = "";
            ProReport(ex);
        }
        finally
        {
            // Runs on success and on failure, so the controls are always re-enabled and redrawn.
            _ffiBusy = false;
            ApplyProState();
        }
    }

    void ProMessage(string text, bool warn = false)
    {
        // Warnings use the error brush and other messages the muted one. An empty text hides the
        // line.
        ProMsg.Text = text;
        ProMsg.Foreground = warn ? ProError : ProMuted;
        ProMsg.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    void ProReport(Exception ex) => ProMessage(ErrorOf(ex), warn: true);

    void HostMessage(string text)
    {
        HostMsg.Text = text;
        HostMsg.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// If the stored port cannot be read, 63820 is shown.
    /// </summary>
    ushort HostPort() => Try(() => SyncHostPort(), (ushort)63820);

    /// <summary>The core writes these keys into the same settings file: queued writes land first.</summary>
    void BeforeProWrite() => _settings.FlushWrites();

    /// <summary>Reads the settings back and lets the host account's sync pick up the change.</summary>
    void AfterProWrite()
    {
        _settings.Reload();
        // Only a device with a host account has a sync to notify.
        if (_accounts.HostEmail.Length > 0) Main?.SyncAccountDidChange(_accounts.HostEmail);
    }

    /// <summary>The host controls from the stored values; switching on needs a paid account,
    /// switching off never does.</summary>
    void ApplyHostSwitch()
    {
        _hostSwitchLoading = true;
        var on = Try(() => ProApp?.SyncHost() ?? false, false);
        HostModeChk.IsChecked = on;
        // Enabled when the account is paid or hosting is already on, so hosting can always be
        // switched off.
        HostModeChk.IsEnabled = ProApp is not null && !_ffiBusy && (_pro.Verified || on);
        ProNotVerified.Visibility = _pro.Verified ? Visibility.Collapsed : Visibility.Visible;
        // The box holds 1..8 sessions at indices 0..7. A stored 12 is clamped to 8 and selects
        // index 7. A failed read gives 2, which selects index 1.
        HostSessionsBox.SelectedIndex = Math.Clamp(Try(() => SyncHostMaxSessions(), 2), 1, 8) - 1;
        HostSessionsBox.IsEnabled = on;
        // Example: with 2 selected and a suggestion of 4, the apply button is enabled. With 4
        // selected it is disabled.
        HostSessionsApplyBtn.IsEnabled = on && _sessionsSuggestion is { } s && HostSessionsBox.SelectedIndex + 1 != s.suggested;
        HostPortBox.Text = HostPort().ToString(CultureInfo.InvariantCulture);
        HostPortBox.IsEnabled = on;
        _hostSwitchLoading = false;
    }

    async void HostMode_Click(object sender, RoutedEventArgs e)
    {
        await SetHostEnabled(HostModeChk.IsChecked == true);
        // The controls are redrawn from what the app reports after the change, not from the
        // checkbox's own state.
        ApplyHostSwitch();
    }

    // ──────────────── 백업 ───────────────────────────────────────

    void StartBackupTabRefresh()
    {
        if (Main is not { } mw) return;
        // The timer is made once per window and stopped when the window closes. Each later Start
        // reuses it.
        if (_backupTimer is null)
        {
            _backupTimer = new() { Interval = TimeSpan.FromSeconds(10) };
            _backupTimer.Tick += (_, _) => _ = mw.RefreshBackupAsync();
            Closed += (_, _) => _backupTimer.Stop();
        }
        _backupTimer.Start();
        // Every start also refreshes at once, without waiting for the first tick. The task is
        // discarded and not awaited.
        _ = mw.RefreshBackupAsync();
    }

    /// <summary>The local backup section: on/off, folder, retention, a run now, one line per
    /// space, and the restore and snapshot dialogs. Redrawn whenever the main window's backup
    /// state changes.</summary>
    void BuildBackupTab()
    {
        var panel = LocalBackupPanel;
        panel.Children.Clear();
        if (Main is not { } mw) return;
        // OnBackupState uses BeginInvoke, so the rebuild runs on the window's thread. It is
        // removed from the main window's event when this window closes.
        if (!_backupSubscribed)
        {
            _backupSubscribed = true;
            // An open retention list is not pulled from under the user.
            void OnBackupState() => Dispatcher.BeginInvoke(() =>
            {
                if (_retentionBox?.IsDropDownOpen != true) BuildBackupTab();
            });
            mw.BackupStateChanged += OnBackupState;
            Closed += (_, _) => mw.BackupStateChanged -= OnBackupState;
        }
        var s = _strings;
        // Keys that come from the main window or BackupRules are looked up with the key itself as
        // the fallback text.
        string T(string key) => s[key, key];
        var prefs = mw.BackupPrefsNow;
        panel.Children.Add(Heading(s["backup.title", "자동 백업"], 15));

        // The handlers below show their message after awaiting the main window, whose refresh
        // redraws the tab meanwhile: the message goes to the build on screen.
        _backupMessageText = Caption("", AiError, 6);
        // The key, not the text, is stored, so a redraw can show the message again in the current
        // language. A null key hides the line.
        void Show(string? key)
        {
            _backupMessage = key;
            _backupMessageText.Text = key is null ? "" : T(key);
            _backupMessageText.Visibility = key is null ? Visibility.Collapsed : Visibility.Visible;
        }
        Show(_backupMessage);

        var on = new CheckBox { Content = s["backup.enable", "자동 백업"], IsChecked = prefs.enabled };
        // The main window's setters return a message key, or null when there is nothing to show.
        on.Click += async (_, _) => Show(await mw.SetBackupEnabledAsync(on.IsChecked == true));
        panel.Children.Add(on);

        var folder = new DockPanel { Margin = new Thickness(0, 6, 0, 0) };
        var pick = SmallButton(s["backup.choose_folder", "폴더 선택…"]);
        pick.Click += async (_, _) =>
        {
            // The folder dialog opens at the current backup folder.
            var dialog = new Microsoft.Win32.OpenFolderDialog { InitialDirectory = prefs.dest };
            if (dialog.ShowDialog(this) == true) Show(await mw.SetBackupFolderAsync(dialog.FolderName));
        };
        DockPanel.SetDock(pick, Dock.Right);
        folder.Children.Add(pick);
        folder.Children.Add(new TextBlock
        {
            Text = prefs.dest.Length > 0 ? prefs.dest : s["backup.no_folder", "백업 폴더를 고르세요."],
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        });
        panel.Children.Add(folder);
        // A folder problem the main window reports is shown just under the folder row.
        if (mw.BackupFolderError is { } folderError) panel.Children.Add(Caption(T(folderError), AiError, 6));

        var retention = new ComboBox { Width = 160, HorizontalAlignment = HorizontalAlignment.Left };
        foreach (var days in RetentionChoices)
        {
            var item = new ComboBoxItem
            {
                Content = s["backup.retention_days", "{days}일", ("days", days.ToString(CultureInfo.InvariantCulture))],
                Tag = days,
            };
            retention.Items.Add(item);
            if (days == prefs.retentionDays) retention.SelectedItem = item;
        }
        // The handler is attached after the initial selection has been set, so building the list
        // writes nothing. Choosing the current value again also writes nothing.
        retention.SelectionChanged += async (_, _) =>
        {
            if (retention.SelectedItem is ComboBoxItem { Tag: uint days } && days != prefs.retentionDays)
                await mw.SetBackupRetentionAsync(days);
        };
        // Kept so OnBackupState can skip a rebuild while this list is open.
        _retentionBox = retention;
        panel.Children.Add(LabeledRow(s["backup.retention", "보관 기간"], retention));

        var run = ActionButton(s["backup.run_now", "지금 백업"]);
        // A backup cannot run until a folder has been chosen.
        run.IsEnabled = prefs.dest.Length > 0;
        run.Click += async (_, _) =>
        {
            // The button stays disabled until the run ends. The message is then read from the main
            // window, not from the call's result.
            run.IsEnabled = false;
            await mw.BackupRunNowAsync();
            Show(mw.BackupRunMessage);
        };
        panel.Children.Add(run);
        panel.Children.Add(_backupMessageText);

        // The current time in Unix milliseconds, used by RowStatus for each row.
        var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        foreach (var st in mw.BackupStatusesNow)
        {
            var row = new StackPanel { Margin = new Thickness(0, 6, 0, 0) };
            // A space the main window cannot name gets BackupRules' fallback name.
            row.Children.Add(new TextBlock { Text = mw.BackupSpaceName(st.vaultId) ?? BackupRules.UnknownName(st.vaultId, T) });
            var running = mw.BackupRunningIds.Contains(st.vaultId);
            row.Children.Add(Caption(BackupRules.RowStatus(st, prefs, running, now, TimeZoneInfo.Local, T),
                BackupRules.RowIsError(st) ? AiError : AiMuted, 0));
            if (BackupRules.RowDetail(st, prefs, TimeZoneInfo.Local, T) is { } detail)
                row.Children.Add(Caption(detail, AiMuted, 0));
            panel.Children.Add(row);
        }

        var tools = new WrapPanel { Margin = new Thickness(0, 10, 0, 0) };
        var restore = ActionButton(s["backup.restore", "백업에서 새 스페이스로 복원…"]);
        restore.Click += (_, _) => new BackupRestoreDialog(mw, s) { Owner = this }.ShowDialog();
        var snapshot = ActionButton(s["snapshot.create", "스냅샷 만들기…"]);
        snapshot.Click += (_, _) => new SnapshotCreateDialog(mw, s) { Owner = this }.ShowDialog();
        var snapshotRestore = ActionButton(s["snapshot.restore", "스냅샷에서 복원…"]);
        snapshotRestore.Click += (_, _) =>
        {
            // The snapshot restore dialog can ask for the settings window to close once it is
            // done.
            var dialog = new SnapshotRestoreDialog(mw, s, true) { Owner = this };
            dialog.ShowDialog();
            if (dialog.CloseSettings) Close();
        };
        foreach (var b in new[] { restore, snapshot, snapshotRestore })
        {
            b.Margin = new Thickness(0, 4, 6, 0);
            tools.Children.Add(b);
        }
        panel.Children.Add(tools);
    }

    // ──────────────── AI ─────────────────────────────────────────

    /// <summary>The assistant bridge (on/off, client set-up, connected clients), then the speech
    /// section; rebuilt whole whenever something in it changes.</summary>
    void BuildAiTab()
    {
        AiPanel.Children.Clear();
        if (Main is not { } mw) return;
        var s = _strings;
        AiPanel.Children.Add(Heading(s["ai.mcp_title", "AI 도우미 연결"], 18));
        var enabled = new CheckBox { Content = s["ai.mcp_enabled", "AI 도우미가 스페이스를 쓰도록 허용"], IsChecked = mw.AiEnabled };
        // The tab is rebuilt after the switch, so the client set-up section appears or disappears
        // with it.
        enabled.Click += (_, _) =>
        {
            mw.AiSetEnabled(enabled.IsChecked == true);
            BuildAiTab();
        };
        AiPanel.Children.Add(enabled);
        // The main window's start error is shown whether or not the bridge is enabled.
        if (mw.AiStartError is { } error) AiPanel.Children.Add(Caption(error, AiError, 6));
        if (mw.AiEnabled)
        {
            var result = Caption("", AiMuted, 6);
            void Done(string? answer)
            {
                // A null answer counts as a failure. Any other answer counts as done.
                result.Text = answer is null
                    ? s["ai.install_failed", "설정하지 못했습니다."]
                    : s["ai.install_done", "설정했습니다."];
                result.Visibility = Visibility.Visible;
            }
            var claude = ActionButton(s["ai.install_claude_desktop", "Claude Desktop에 연결"]);
            claude.Click += (_, _) => Done(mw.AiInstallClaudeDesktop());
            var codex = ActionButton(s["ai.install_codex", "Codex에 연결"]);
            codex.Click += (_, _) => Done(mw.AiInstallCodex());
            var skill = ActionButton(s["ai.install_skill", "에이전트 스킬 설치"]);
            skill.Click += async (_, _) =>
            {
                var answer = await mw.AiInstallSkillAsync();
                // The skill install reports failure as text starting with "error:", and that text
                // is mapped to the failure caption.
                Done(answer.StartsWith("error:", StringComparison.Ordinal) ? null : answer);
            };
            var installs = new WrapPanel { Margin = new Thickness(0, 8, 0, 0) };
            foreach (var b in new[] { claude, codex, skill })
            {
                b.Margin = new Thickness(0, 4, 6, 0);
                installs.Children.Add(b);
            }
            AiPanel.Children.Add(installs);
            AiPanel.Children.Add(result);
            // Claude Code and Codex are set up from a terminal: the line to paste.
            AiPanel.Children.Add(LabeledRow(s["ai.claude_code_command", "Claude Code"], CommandBox(mw.AiClaudeCodeCommand())));
            AiPanel.Children.Add(LabeledRow(s["ai.codex_command", "Codex"], CommandBox(MainWindow.AiCodexCommand())));
            var cli = MainWindow.AiCliState();
            // The key is built from the CLI state, for example ai.cli_ready. An unknown state
            // shows the "not installed" fallback.
            AiPanel.Children.Add(Caption(s[$"ai.cli_{cli}", cli switch
            {
                "ready" => "quanotro 명령을 쓸 수 있습니다.",
                "not_on_path" => "quanotro 명령이 PATH에 없습니다.",
                _ => "quanotro 명령이 설치되어 있지 않습니다.",
            }], AiMuted, 6));

            // The heading appears only when at least one client is connected.
            var clients = mw.AiClients();
            if (clients.Length > 0) AiPanel.Children.Add(Heading(s["ai.clients", "연결된 도우미"], 14));
            foreach (var client in clients)
            {
                var id = client.id;
                var row = new DockPanel { Margin = new Thickness(0, 4, 0, 0) };
                var remove = SmallButton(s["ai.client_remove", "삭제"]);
                remove.Click += (_, _) =>
                {
                    // The client's id is copied into the loop's own local, so each remove button
                    // deletes its own client before the tab is rebuilt.
                    mw.AiRemoveClient(id);
                    BuildAiTab();
                };
                DockPanel.SetDock(remove, Dock.Right);
                row.Children.Add(remove);
                var text = new StackPanel();
                text.Children.Add(new TextBlock { Text = client.name.Length > 0 ? client.name : client.exe });
                // Each client's tool usage is shown as "tool × count" entries, joined by commas.
                text.Children.Add(Caption(string.Join(", ", mw.AiClientUsage(id).Select(u => $"{u.tool} × {u.count}")), AiMuted, 0));
                row.Children.Add(text);
                AiPanel.Children.Add(row);
            }
        }
        // The speech section is added after the bridge controls, whether or not the bridge is
        // enabled.
        BuildSpeechSection(mw);
    }

    /// <summary>
    /// Any speech change redraws the whole AI tab.
    /// </summary>
    void RenderSpeech() => BuildAiTab();
}
