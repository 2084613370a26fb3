/*
 * Loads stored preferences from _settings into the window's controls, with fallback defaults for
 * every key, then fills all visible text from _strings through ApplyStrings. _loading stays true
 * for the whole fill and is cleared only once strings and tab search are attached. Tab choice, the
 * key hook and the 2-second diagnostics timer are set up after that. The language box and the pro,
 * sync, AI and backup tabs are built when the window raises Loaded. Closing stops every timer,
 * clears the pair code, detaches from Main's OrgChanged and calls the preview callback with null.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace SoldaNex;

/// <summary>Settings — WPF XAML. ApplyStrings fills the translatable text at (re)build time.</summary>
partial class SettingsWindow : Window
{
    bool _loading = true;

    /// <summary>
    /// Empty until the constructor replaces it with the "shortcuts" string map from the settings.
    /// </summary>
    Dictionary<string, string> _shortcutOverrides = [];

    /// <summary>
    /// Holds four CSS strings, the same count as the block names the constructor adds to
    /// CssBlockCombo; all four start empty.
    /// </summary>
    readonly string[] _css = ["", "", "", ""];

    (string Email, bool Logged, bool Verified, string Tier) _pro =
        ("", false, false, "");

    /// <summary>
    /// Begins as AccountsInfo.Empty and an empty selection, so code that runs before account data
    /// arrives sees no accounts rather than null.
    /// </summary>
    AccountsInfo _accounts = AccountsInfo.Empty;
    string _selectedAccount = "";

    /// <summary>
    /// Both start empty, and the Closed handler resets _pairCode to "" again when the window
    /// closes.
    /// </summary>
    string _pairCode = "";
    string _pairUrl = "";

    /// <summary>
    /// ApplyStrings rebuilds the sync table only when this list has rows, so an unfilled list never
    /// triggers a rebuild.
    /// </summary>
    readonly List<SyncRowState> _syncRows = [];

    /// <summary>
    /// Replaced rather than mutated; ApplyStrings calls RebuildKeptList only when it holds at least
    /// one row.
    /// </summary>
    List<(string Key, string Name)> _keptRows = [];

    List<(string Email, string State)> _backupStatuses = [];

    readonly List<System.Windows.Controls.Button> _addOwnerButtons = [];

    /// <summary>
    /// The three open flags are applied in order print, backup, AI, and a TabControl keeps only one
    /// tab selected, so the last true flag wins: with all three true, the AI tab ends up selected.
    /// </summary>
    public SettingsWindow(AppSettings settings, string configDir, ShellStrings strings, Action onChanged,
                          Action<ThemeCssBlocks?> onPreviewCss, Action onShortcutsChanged,
                          bool openPrintTab = false, bool openAiTab = false, bool openBackupTab = false)
    {
        _settings = settings;
        SettingsChrome.FollowTheme(this);
        _strings = strings;
        _themes = new(configDir);
        _onChanged = onChanged;
        _onPreviewCss = onPreviewCss;
        _onShortcutsChanged = onShortcutsChanged;
        // Every named control used below is created here, so no control access may move above this
        // call.
        InitializeComponent();
        _loading = true;
        // Only "dark" and "system" are matched, so "light", an unknown value or a missing key all
        // check ModeLight.
        var modeName = _settings.GetString("theme_mode", "light");
        if (modeName == "dark") ModeDark.IsChecked = true;
        else if (modeName == "system") ModeSystem.IsChecked = true;
        else ModeLight.IsChecked = true;
        // The four block names go in before SelectedIndex is set; index 0 selects "global.css".
        foreach (var block in new[] { "global.css", "sidebar.css", "note.css", "folder.css" })
            CssBlockCombo.Items.Add(block);
        CssBlockCombo.SelectedIndex = 0;
        // Both calls read "active_theme" with the same "default" fallback, so the list selection
        // and the loaded CSS blocks refer to one theme.
        RefreshThemeList(_settings.GetString("active_theme", "default"));
        LoadThemeBlocks(_settings.GetString("active_theme", "default"));
        ToolbarChk.IsChecked = _settings.GetBool("show_editor_toolbar", true);
        SyncBarChk.IsChecked = _settings.GetBool("show_sync_status_bar", true);
        IndentSlider.Value = _settings.GetNum("indent_width", 4);
        // The stored colour string goes unchanged into the text box and the swatch, so both start
        // from the same value.
        var h = _settings.GetString("default_bg_color", "#ffffff");
        BgColorBox.Text = h;
        UpdateBgSwatch(h);
        UpdateIndentLabel();
        // An empty stored font name is passed through as the selection; the combo is filled from
        // that value.
        PopulateFontCombo(SidebarFontBox, _settings.GetString("sidebar_font", ""));
        PopulateFontCombo(NoteFontCombo, _settings.GetString("note_font", ""));
        // 사이드바/노트 글자 크기는 기본값의 배율 — 사용자에겐 px로 보인다.
        SidebarSizeBox.Text = Px(_settings.GetNum("sidebar_font_scale", 1) * SidebarPxBase);
        // The stored value is a scale and not a pixel size: a scale of 1 shows exactly NotePxBase,
        // and a scale of 1.5 shows 1.5 times that base.
        NoteSizeBox.Text = Px(_settings.GetNum("font_scale", 1) * NotePxBase);
        // 노트 제목 글꼴 크기는 보이는 값 그대로 px.
        NoteTitleSizeBox.Text = Px(_settings.GetNum("note_title_font_size", 38.4));
        // 제목1~3 + 여백 — 그대로 px.
        Heading1SizeBox.Text = Px(_settings.GetNum("heading1_font_size", 34));
        Heading2SizeBox.Text = Px(_settings.GetNum("heading2_font_size", 25.5));
        Heading3SizeBox.Text = Px(_settings.GetNum("heading3_font_size", 20.4));
        HeadingPadTopBox.Text = Px(_settings.GetNum("heading_padding_top", 20));
        HeadingPadBottomBox.Text = Px(_settings.GetNum("heading_padding_bottom", 10));
        // Weights default to 400, with 700 for bold; line heights default to 1.5 for the sidebar
        // and 1.7 for notes.
        SidebarWeightSlider.Value = _settings.GetNum("sidebar_font_weight", 400);
        SidebarLineSlider.Value = _settings.GetNum("sidebar_line_height", 1.5);
        NoteWeightSlider.Value = _settings.GetNum("note_font_weight", 400);
        NoteBoldWeightSlider.Value = _settings.GetNum("note_bold_font_weight", 700);
        NoteLineSlider.Value = _settings.GetNum("note_line_height", 1.7);
        NoteSpacingSlider.Value = _settings.GetNum("note_block_spacing_scale", 1);
        // 데이터베이스 행 높이 (20–80).
        DbRowHeightSlider.Value = Math.Clamp(_settings.GetNum("database_row_height", 30), 20, 80);
        // Runs after every font slider and size box is set, so the labels show the loaded values
        // rather than XAML defaults.
        UpdateFontLabels();
        FavChk.IsChecked = _settings.GetBool("show_favorites", true);
        DashboardChk.IsChecked = _settings.GetBool("sidebar_show_dashboard", true);
        DailyChk.IsChecked = _settings.GetBool("sidebar_show_daily_note", true);
        TodoChk.IsChecked = _settings.GetBool("sidebar_show_todo", true);
        AttachmentsChk.IsChecked = _settings.GetBool("sidebar_show_attachments", true);
        NoteListChk.IsChecked = _settings.GetBool("show_note_list", true);
        TagsChk.IsChecked = _settings.GetBool("sidebar_show_tags", true);
        // The cast truncates: a stored 20.7 shows as "20".
        TagsLimitBox.Text = ((int)_settings.GetNum("sidebar_tags_limit", 20)).ToString();
        // Called after TagsChk is set, so it sees the loaded checkbox state.
        UpdateTagsEnabled();
        // An unknown value lands on 최근 순.
        TagsSortBox.SelectedIndex = _settings.GetString("sidebar_tags_sort", "recent") switch
        {
            "most_used" => 1,
            "alpha" => 2,
            _ => 0,
        };
        // Only "doc_end" selects index 1; "after_title", missing or unknown values all select
        // index 0.
        TagPosBox.SelectedIndex = _settings.GetString("tag_line_position", "after_title") == "doc_end" ? 1 : 0;
        MarginTopBox.Text = Px(_settings.GetNum("print_margin_top", 20));
        MarginBottomBox.Text = Px(_settings.GetNum("print_margin_bottom", 20));
        MarginLeftBox.Text = Px(_settings.GetNum("print_margin_left", 20));
        MarginRightBox.Text = Px(_settings.GetNum("print_margin_right", 20));
        DeviceNameBox.Text = _settings.GetString("sync_device_name", "");
        AuthorBox.Text = _settings.GetString("default_author", "");
        // true maps to index 1 and false to index 0, matching the order in which ApplyStrings
        // labels the current-tab and new-tab items.
        NoteOpenBox.SelectedIndex = _settings.GetBool("note_open_in_new_tab", false) ? 1 : 0;
        DocPathChk.IsChecked = _settings.GetBool("show_doc_path", true);
        PopulateDailyFormatBox();
        _shortcutOverrides = _settings.GetStringMap("shortcuts");
        // Must run after all values are loaded: it refills both font combos from their current
        // selections and refreshes the font and indent labels, which would otherwise be built from
        // empty controls.
        ApplyStrings();
        // The lambda adds the shortcuts title as extra searchable text for EditingTab only; every
        // other tab gets "".
        SettingsChrome.AttachSearch(Tabs,
            _strings["editor.db.search", "검색"],
            t => t == EditingTab ? _strings["settings.tab_shortcuts", "단축키"] : "");
        // Cleared before any tab is selected, so selection changes made below run with _loading
        // false.
        _loading = false;
        if (openPrintTab) PrintTab.IsSelected = true;
        if (openBackupTab) BackupTab.IsSelected = true;

        // Opening the AI tab also sets _aiScrollToSpeech; the print and backup flags set no such
        // extra state.
        if (openAiTab) { AiTab.IsSelected = true; _aiScrollToSpeech = true; }

        // PreviewKeyDown tunnels from the window down to the focused control, so OnShortcutKey
        // sees each key before the child controls do.
        PreviewKeyDown += OnShortcutKey;
        // Only runs while GeneralTab is showing — a hidden/background window
        // would otherwise tick forever.
        _diagTimer = new() { Interval = TimeSpan.FromSeconds(2) };
        // Each tick calls RefreshDiagnostics, once every 2 seconds while the timer runs.
        _diagTimer.Tick += (_, _) => RefreshDiagnostics();
        // Starts only when GeneralTab is selected at this point; if a flag opened the print,
        // backup or AI tab, the timer is not started here.
        if (GeneralTab.IsSelected) StartDiagTimer();
        // These builders run after the window has loaded, when the full tree is live; BuildAiTab
        // has already run once from ApplyStrings and runs again here. The backup refresh starts
        // only when BackupTab is the selected tab.
        Loaded += (_, _) => { PopulateLanguageBox(); LoadProTab(); LoadSyncTab(); BuildAiTab(); BuildBackupTab(); if (BackupTab.IsSelected) StartBackupTabRefresh(); };
        // Timers are reached with ?. so a timer that was never created is skipped; _pairCode is
        // blanked before the remaining cleanup.
        Closed += (_, _) => { _diagTimer?.Stop(); StopProPoll(); _pairCode = ""; _hostTimer?.Stop();
            // Unsubscribes only when Main is non-null, so Main's OrgChanged event no longer holds
            // this closed window's BuildOrgSection.
            if (Main is { } m) m.OrgChanged -= BuildOrgSection;
            _onPreviewCss(null); };
    }

    /// <summary>
    /// Each lookup passes a key and a fallback; most description keys fall back to "", so a missing
    /// translation leaves that text empty. Besides labels it rebuilds content that holds text: the
    /// AI tab, both font combos, the sync table and kept list when they have rows, and the shortcut
    /// list.
    /// </summary>
    void ApplyStrings()
    {
        var s = _strings;
        Title = s["settings.title", "설정"];
        GeneralTab.Header = s["settings.tab_general", "일반"];
        PrintTab.Header = s["settings.tab_print", "인쇄"];
        SidebarTab.Header = s["settings.tab_sidebar", "사이드바"];
        FontsTab.Header = s["settings.tab_fonts", "글꼴"];
        EditingTab.Header = s["settings.tab_editing", "편집"];
        ShortcutsTitle.Text = s["settings.tab_shortcuts", "단축키"];
        BackupTab.Header = s["settings.tab_backup", "백업"];
        ThemesTab.Header = s["settings.tab_themes", "테마"];
        SyncTab.Header = s["settings.tab_sync", "동기화"];
        ProTab.Header = s["settings.tab_pro", "PRO"];
        AiTab.Header = s["settings.tab_ai", "AI 연결"];
        // Republish the AI section under the live language.
        BuildAiTab();
        DeviceNameLabel.Text = s["settings.sync_device_name", "기기 이름"];
        DeviceNameDesc.Text = s["settings.device_name_desc", ""];
        AuthorLabel.Text = s["settings.user_author", "사용자(작성자)"];
        AuthorDesc.Text = s["settings.user_author_desc", ""];
        LanguageLabel.Text = s["settings.language", "언어"];
        NoteOpenLabel.Text = s["settings.note_open", "노트 열기"];
        NoteOpenDesc.Text = s["settings.note_open_desc", ""];
        NoteOpenCurrentItem.Content = s["settings.note_open_current", "현재 탭에서 열기"];
        NoteOpenNewItem.Content = s["settings.note_open_new", "새 탭에서 열기"];
        DocPathChk.Content = s["settings.show_doc_path", "문서 경로 표시"];
        DocPathDesc.Text = s["settings.show_doc_path_desc", ""];
        DailyFormatLabel.Text = s["settings.daily_date_format", "데일리 노트 일자 표시"];
        DailyFormatDesc.Text = s["settings.daily_date_format_desc", ""];
        DiagTitle.Text = s["settings.diag_title", "진단"];
        // Uses the DiagNoneFallback constant as its fallback instead of an inline literal.
        DiagEmpty.Text = s["settings.diag_none", DiagNoneFallback];
        DiagMainTitle.Text = s["settings.diag_main_thread", "메인 스레드 멈춤"];
        DiagLockTitle.Text = s["settings.diag_vault_lock", "보관함 잠금"];
        DiagClearBtn.Content = s["settings.diag_clear", "지우기"];
        PrintMarginsTitle.Text = s["settings.print_margins", "여백 (mm)"];
        PrintMarginsDesc.Text = s["settings.print_margins_desc", ""];
        MarginTopLabel.Text = s["settings.print_margin_top", "위"];
        MarginBottomLabel.Text = s["settings.print_margin_bottom", "아래"];
        MarginLeftLabel.Text = s["settings.print_margin_left", "왼쪽"];
        MarginRightLabel.Text = s["settings.print_margin_right", "오른쪽"];
        FavChk.Content = s["settings.show_favorites", "즐겨 찾기"];
        FavDesc.Text = s["settings.show_favorites_desc", ""];
        DashboardChk.Content = s["settings.sidebar.show_dashboard", "대시보드 표시"];
        DailyChk.Content = s["settings.sidebar.show_daily_note", "데일리 노트 표시"];
        TodoChk.Content = s["settings.sidebar.show_todo", "할 일 표시"];
        AttachmentsChk.Content = s["settings.sidebar.show_attachments", "첨부파일 표시"];
        NoteListChk.Content = s["settings.show_note_list", "노트 목록"];
        NoteListDesc.Text = s["settings.show_note_list_desc", ""];
        TagsChk.Content = s["settings.show_tags", "태그 표시"];
        TagsDesc.Text = s["settings.show_tags_desc", ""];
        TagsLimitLabel.Text = s["settings.tags_limit", "표시할 태그 수"];
        TagsLimitDesc.Text = s["settings.tags_limit_desc", ""];
        TagsPickLabel.Text = s["settings.tags_pick", "표시할 태그"];
        TagsPickDesc.Text = s["settings.tags_pick_desc", ""];
        TagsSortRecentItem.Content = s["tags.sort_recent", "최근 순"];
        TagsSortMostUsedItem.Content = s["tags.sort_most_used", "많이 쓰인 순"];
        TagsSortAlphaItem.Content = s["tags.sort_alpha", "알파벳순"];
        FontsSidebarTitle.Text = s["settings.fonts_sidebar", "사이드바"];
        FontsNoteTitle.Text = s["settings.fonts_note", "노트"];
        FontsHeadingTitle.Text = s["settings.fonts_heading", "제목"];
        SidebarFontLabel.Text = s["settings.sidebar_font", "사이드바 글꼴"];
        NoteFontLabel.Text = s["settings.note_font", "노트 글꼴"];
        NoteTitleSizeLabel.Text = s["settings.note_title_font_size", "노트 제목 글꼴 크기"];
        Heading1SizeLabel.Text = s["settings.heading1_font_size", "헤딩 1 글꼴 크기"];
        Heading2SizeLabel.Text = s["settings.heading2_font_size", "헤딩 2 글꼴 크기"];
        Heading3SizeLabel.Text = s["settings.heading3_font_size", "헤딩 3 글꼴 크기"];
        HeadingPadTopLabel.Text = s["settings.heading_padding_top", "헤딩 위 패딩"];
        HeadingPadBottomLabel.Text = s["settings.heading_padding_bottom", "헤딩 아래 패딩"];
        UpdateFontLabels();
        // Refills each combo while passing its current selection back in, so the chosen font
        // survives the language change.
        PopulateFontCombo(SidebarFontBox, SelectedFont(SidebarFontBox));
        PopulateFontCombo(NoteFontCombo, SelectedFont(NoteFontCombo));
        ToolbarChk.Content = s["settings.show_editor_toolbar", "편집 툴바 보기"];
        SyncBarChk.Content = s["settings.show_sync_status_bar", "동기화 상태바 표시"];
        SyncBarDesc.Text = s["settings.show_sync_status_bar_desc", ""];
        ToolbarDesc.Text = s["settings.show_editor_toolbar_desc", ""];
        IndentDesc.Text = s["settings.indent_width_desc", ""];
        UpdateIndentLabel();
        TagPosLabel.Text = s["settings.tag_position", "태그 표시 위치"];
        TagPosDesc.Text = s["settings.tag_position_desc", ""];
        TagPosAfterTitleItem.Content = s["settings.tag_position_after_title", "제목 뒤"];
        TagPosDocEndItem.Content = s["settings.tag_position_doc_end", "문서 끝"];
        BgColorLabel.Text = s["settings.default_bg_color", "배경색"];
        BgColorDesc.Text = s["settings.default_bg_color_desc", ""];
        BgPickBtn.Content = s["settings.pick", "선택"];
        ThemeModeTitle.Text = s["settings.theme_mode", "모드"];
        ModeLight.Content = s["settings.mode_light", "라이트모드"];
        ModeDark.Content = s["settings.mode_dark", "다크모드"];
        ModeSystem.Content = s["settings.mode_system", "시스템"];
        ThemeTitle.Text = s["settings.theme", "테마"];
        ThemeCssTitle.Text = s["settings.theme_css", "테마 CSS 편집"];
        ThemePreviewBtn.Content = s["settings.theme_preview", "적용해 보기"];
        ThemeSaveBtn.Content = s["settings.theme_save", "저장"];
        ThemeSaveAsNewBtn.Content = s["settings.theme_save_as_new", "새 테마로 저장"];
        ThemeDeleteBtn.Content = s["settings.theme_delete", "테마 삭제"];
        AccountsTitle.Text = s["accounts.section", "계정"];
        AccountMakeDefaultBtn.Content = s["accounts.make_default", "기본 계정으로"];
        ProEmailLabel.Text = s["settings.pro_email", "구독자 이메일"];
        ProKeyLabel.Text = s["settings.pro_hardware_key", "기기 인증키"];
        ProPlanLabel.Text = s["settings.pro_plan", "요금제"];
        ProDisconnectBtn.Content = s["settings.pro_disconnect", "이 컴퓨터에서 연결 해제"];
        ProAccountDeleteText.Text = s["settings.account_delete", "계정 삭제…"];
        ProPairDesc.Text = s["settings.pro_pair_desc", ""];
        ProPairCodeLabel.Text = s["settings.pro_pair_code", "연결 코드"];
        ProPairWaiting.Text = s["settings.pro_pair_waiting", ""];
        ProPairHint.Text = s["settings.pro_pair_hint", ""];
        ProPairReopenBtn.Content = s["settings.pro_pair_reopen", "승인 화면 다시 열기"];
        ProPairCancelBtn.Content = s["settings.pro_pair_cancel", "취소"];
        ProHostTitle.Text = s["settings.pro_host_section", "호스트"];
        SyncIntervalsTitle.Text = s["settings.sync_intervals_section", "동기화 간격"];
        SyncIntervalLabel.Text = s["settings.sync_interval", "동기화 시간 간격"];
        SyncIntervalDesc.Text = s["settings.sync_interval_desc", ""];
        SyncCoEditLabel.Text = s["settings.sync_co_edit_interval", "동시 편집시 동기화 간격"];
        SyncCoEditDesc.Text = s["settings.sync_co_edit_interval_desc", ""];
        SyncIntervalsNote.Text = s["settings.sync_intervals_note", ""];
        HostAccountLabel.Text = s["accounts.host", "호스트를 맡는 계정"];
        HostAccountDesc.Text = s["accounts.host_desc", ""];
        HostModeChk.Content = s["settings.host_mode", "이 기기를 호스트로"];
        HostModeDesc.Text = s["settings.host_mode_desc", ""];
        HostSessionsLabel.Text = s["settings.host_max_sessions", "병렬 세션"];
        HostSessionsDesc.Text = s["settings.host_max_sessions_desc", ""];
        HostSessionsApplyBtn.Content = s["settings.host_max_sessions_apply", "권장값 적용"];
        HostPortLabel.Text = s["settings.host_mode_port", "호스트 포트"];
        ProNotVerified.Text = s["settings.pro_not_verified", ""];
        SyncVaultsTitle.Text = s["settings.sync_vaults_section", "저장소별 동기화"];
        SyncVaultsDesc.Text = s["settings.sync_vaults_desc", ""];
        SyncLockedHint.Text = s["settings.pro_locked_hint", ""];
        BackupTitle.Text = s["settings.vault_backup_section", "저장소 목록 보관"];
        BackupChk.Content = s["settings.vault_backup", "저장소 목록을 계정에 보관"];
        BackupDesc.Text = s["settings.vault_backup_desc", ""];
        BackupNotVerified.Text = s["settings.pro_not_verified", "" ];
        BackupNowBtn.Content = s["settings.vault_backup_now", "지금 보관"];
        BackupForgetDesc.Text = s["settings.vault_backup_forget_desc", ""];
        if (_syncRows.Count > 0) RebuildSyncTable();
        if (_keptRows.Count > 0) RebuildKeptList();
        // Takes its text from AddButtonLabel rather than a direct key lookup.
        ProVerifyBtn.Content = AddButtonLabel();
        ShortcutHint.Text = s["settings.shortcut_hint", "조합을 클릭한 뒤 새 단축키를 누르세요. Esc로 취소."];
        RebuildShortcutList();
    }

    /// <summary>
    /// Refreshes once before starting, so the diagnostics are current at once instead of after the
    /// first 2-second tick; the ?. skips the start when _diagTimer is null.
    /// </summary>
    void StartDiagTimer()
    {
        RefreshDiagnostics();
        _diagTimer?.Start();
    }
}
