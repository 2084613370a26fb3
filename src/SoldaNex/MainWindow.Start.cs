/*
 * The window's construction and its start: the config folder and the registry handle, the
 * settings, the controls, then the start screen and the background routines that run for the
 * whole life of the window. Also the title bar's buttons and the start screen's welcome cards.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        // The config folder sits under the roaming AppData folder and is created if missing,
        // before the registry handle and the app handle open it.
        _configDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "com.quanotro.app");
        Directory.CreateDirectory(_configDir);
        _vaults = QuanotroVaults.New(_configDir);
        // The first app handle is both the pending and the current one; the settings object is
        // bound to it.
        _pending = WithIndexBase(new QuanotroApp(_configDir));
        _app = _pending;
        _settings = new AppSettings(_app);
        _joinBase = _restoreBase = DefaultBasePath;
        InitializeComponent();
        // On closing, pending edits are landed before sync is stopped.
        Closing += (_, _) => { LandEditsForTermination(); StopSyncForTermination(); };

        ReloadRegistry();
        NotifyAccountsChanged();
        // SafeStr turns a failing lookup into no active vault id instead of an exception in the
        // constructor.
        _activeVaultId = SafeStr(() => _vaults.ActiveVaultId());
        LocalizeStartScreen();
        // The window always starts on the lock screen; the routines below then start and keep
        // running for the window's life.
        ShowLockScreen();

        StartSecurityStartPassIfNeeded();
        StartBackupSchedule();
        StartOrgLoop();
        InstallAi();
        // The launch update check waits for Loaded so it has a shown window to report through; its
        // task is discarded, not awaited.
        Loaded += (_, _) => _ = UpdateChecker.CheckOnLaunchAsync(this, _configDir, Strings);
    }

    // ------------------------------------------------------------------ title bar

    private void CaptionClose_Click(object sender, RoutedEventArgs e) => Close();

    /// <summary>
    /// Switches between maximized and normal; a minimized window goes to maximized.
    /// </summary>
    private void CaptionMaxRestore_Click(object sender, RoutedEventArgs e)
        => WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;

    private void SidebarToggle_Click(object sender, RoutedEventArgs e)
    {
        // A hidden sidebar gets width 0; a shown one gets the saved `sidebar_width`, or 260 if
        // unset. The title bar column follows it.
        var shown = SideBar.Visibility == Visibility.Visible;
        SideBar.Visibility = SidebarSplitter.Visibility = shown ? Visibility.Collapsed : Visibility.Visible;
        SidebarCol.Width = shown ? new GridLength(0) : new GridLength(_settings.GetNum("sidebar_width", 260));
        TitleSidebarCol.Width = SidebarCol.Width;
        // `shown` is the state before the click, so the stored `sidebar_hidden` is true exactly
        // when the sidebar has just been hidden.
        _settings.Set("sidebar_hidden", System.Text.Json.Nodes.JsonValue.Create(shown));
    }

    private void LockBtn_Click(object sender, RoutedEventArgs e) => DoLock();

    private void SettingsBtn_Click(object sender, RoutedEventArgs e) => ShowSettings(false, false, false);

    private void Search_Click(object sender, RoutedEventArgs e) => ShowSearchDialog();

    private void ReadingExitBtn_Click(object sender, RoutedEventArgs e) => SetReadingMode(false);

    /// <summary>
    /// The AI command acts on the active note of the focused panel.
    /// </summary>
    private void AiCommandBtn_Click(object sender, RoutedEventArgs e) => OpenAiCommand(_panels.Focused.ActiveDocId);

    /// <summary>The ☰ menu: new items, import, and the window's own commands.</summary>
    private void Menu_Click(object sender, RoutedEventArgs e)
    {
        // The menu is built fresh on each open; it does not open when the sender is not a button
        // or when MenuJustClosedBy reports true for it.
        if (sender is not Button button || MenuJustClosedBy(button)) return;
        var s = Strings;
        var menu = new ContextMenu();
        menu.Items.Add(MakeMenuItem(s["sidebar.new_note", "새 노트"], () => CreateNote(_targetFolderId)));
        menu.Items.Add(MakeMenuItem(s["sidebar.new_folder", "새 폴더"], () => CreateFolder(_targetFolderId)));
        menu.Items.Add(MakeMenuItem(s["menu.new_database", "새 데이터베이스"], () => CreateDatabaseCommand(_targetFolderId)));
        menu.Items.Add(MakeMenuItem(s["menu.new_spreadsheet", "새 스프레드시트"], () => CreateSpreadsheetCommand(_targetFolderId, null)));
        menu.Items.Add(new Separator());
        menu.Items.Add(ImportMenu());
        foreach (var item in SpreadsheetFileMenuItems()) menu.Items.Add(item);
        menu.Items.Add(new Separator());
        menu.Items.Add(MakeMenuItem(s["menu.search", "검색"], ShowSearchDialog));
        menu.Items.Add(MakeMenuItem(s["menu.print", "인쇄"], PrintCurrentNote));
        menu.Items.Add(MakeMenuItem(s["menu.settings", "설정"], () => ShowSettings(false, false, false)));
        menu.Items.Add(MakeMenuItem(s["menu.manual", "도움말"], OpenManual));
        menu.Items.Add(MakeMenuItem(s["menu.check_update", "업데이트 확인"], () => _ = UpdateChecker.CheckNowAsync(this, _configDir, Strings)));
        menu.Items.Add(MakeMenuItem(s["menu.lock", "잠그기"], DoLock));
        menu.PlacementTarget = button;
        menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
        // The close tracking is set up before the menu opens, paired with the MenuJustClosedBy
        // check above.
        TrackMenuClose(menu, button);
        menu.IsOpen = true;
    }

    // ------------------------------------------------------------------ start screen: welcome

    /// <summary>The welcome page's cards: create, open, join, and bring back from an account or a snapshot.</summary>
    private void BuildWelcomeCards()
    {
        var s = Strings;
        // The cards are cleared first, so building again, for example after a language change,
        // does not add duplicates.
        WelcomeCards.Children.Clear();
        void Card(string title, string sub, RoutedEventHandler click)
        {
            var text = new StackPanel();
            text.Children.Add(new TextBlock { Text = title, FontSize = 15, FontWeight = FontWeights.SemiBold });
            text.Children.Add(new TextBlock { Text = sub, FontSize = 12, Foreground = InfoMuted, TextWrapping = TextWrapping.Wrap });
            var b = new Button
            {
                Content = text, HorizontalContentAlignment = HorizontalAlignment.Left, Padding = new Thickness(14, 10, 14, 10),
                Margin = new Thickness(0, 0, 0, 8), Cursor = Cursors.Hand,
            };
            b.Click += click;
            WelcomeCards.Children.Add(b);
        }
        Card(s["welcome.create", "새 저장소 만들기"], s["welcome.create_desc", "이 기기에 새 저장소를 만듭니다."], WelcomeCreate_Click);
        Card(s["welcome.open", "이 기기의 저장소 열기"], s["welcome.open_desc", "이미 있는 저장소 폴더를 엽니다."], WelcomeOpen_Click);
        Card(s["local.found_title", "이전에 쓰던 저장소가 있습니다"], s["welcome.local_desc", "이 기기의 기본 폴더에서 찾은 스페이스입니다."],
            (_, _) => ShowStartRoute(StartRoute.Local));
        Card(s["welcome.join", "다른 기기의 저장소 참여"], s["welcome.join_desc", "키 문구로 다른 기기의 저장소에 참여합니다."], WelcomeJoin_Click);
        Card(s["welcome.restore", "계정에서 되살리기"], s["welcome.restore_desc", "계정에 백업된 저장소를 이 기기로 가져옵니다."], WelcomeRestore_Click);
        Card(s["welcome.snapshot", "스냅숏에서 되살리기"], s["welcome.snapshot_desc", "스냅숏 파일에서 저장소를 되살립니다."], (_, _) => WelcomeSnapshotRestore());
    }

    // ------------------------------------------------------------------ start screen: create

    private void CreateBrowse_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new Microsoft.Win32.OpenFolderDialog { Title = Strings["lockscreen.choose_folder", "폴더 선택…"] };
        // The browse dialog starts in the typed folder only if it exists.
        if (Directory.Exists(CreateBaseBox.Text.Trim())) dlg.InitialDirectory = CreateBaseBox.Text.Trim();
        if (dlg.ShowDialog(this) == true) CreateBaseBox.Text = dlg.FolderName;
    }

    private async void CreateGo_Click(object sender, RoutedEventArgs e)
    {
        // The enabled check also covers activation through the default button while the create
        // button is disabled.
        if (!CreateGoBtn.IsEnabled || _startBusy) return;
        var s = Strings;
        var path = CreatePath;
        var password = CreatePwBox.Password;
        // A password mismatch is reported before the cap and organization-join checks.
        if (password != CreatePwConfirmBox.Password)
        {
            ShowLockError(s["setup.password_mismatch", "비밀번호가 서로 다릅니다."]);
            return;
        }
        if (RefuseOverCap() || RefuseWhileOrgJoinRuns()) return;
        // The mode is read before the await, so the checks below use the mode the create started
        // with.
        var mode = _createMode;
        await CreateSimpleOrAccount(path, password, CreateNameBox.Text.Trim(), CreateEmailBox.Text.Trim());
        // A create that failed left the space on screen (if any) as it was: no phrase of its own.
        if (mode == CreateMode.Simple || ActiveSession is not { } session || !SamePath(session.Path, path)) return;
        // The key phrase lets other devices join; it is shown once, in front of the new workspace.
        var phrase = SafeStr(() => session.App.VaultKeyPhrase()) ?? "";
        // With no phrase, the new workspace stays on screen as CreateSimpleOrAccount left it.
        if (phrase.Length == 0) return;
        // The lock panel is brought back over the workspace showing only the phrase panel, and
        // Continue becomes the default button.
        CreatedPhraseBox.Text = phrase;
        CreatedPhrasePanel.Visibility = Visibility.Visible;
        CreateGoBtn.Visibility = Visibility.Collapsed;
        ContinuePhraseBtn.IsDefault = true;
        StartCreate.Visibility = Visibility.Visible;
        WorkspacePanel.Visibility = Visibility.Collapsed;
        LockPanel.Visibility = Visibility.Visible;
    }

    private void CopyCreatedPhrase_Click(object sender, RoutedEventArgs e)
    {
        try { Clipboard.SetText(CreatedPhraseBox.Text); } catch { }
    }

    private void ContinueAfterCreate_Click(object sender, RoutedEventArgs e)
    {
        // The phrase is cleared from the box when leaving, so it is not left in the hidden panel.
        CreatedPhraseBox.Text = "";
        CreatedPhrasePanel.Visibility = Visibility.Collapsed;
        LockPanel.Visibility = Visibility.Collapsed;
        WorkspacePanel.Visibility = Visibility.Visible;
    }

    // ------------------------------------------------------------------ start screen: open

    private void OpenPath_Changed(object sender, TextChangedEventArgs e)
    {
        // Path changes before the start screen is ready trigger no probe.
        if (!_startReady) return;
        var path = OpenPathBox.Text.Trim();
        QueueProbe(async () =>
        {
            // The three probes run together in the background; each is wrapped, so a failing probe
            // gives null, which counts as not a vault.
            var (kind, isVault, phrase) = await Task.Run(() => (SafeProbe(() => QuanotroFfiMethods.VaultWrapKind(path)),
                SafeProbe(() => QuanotroFfiMethods.VaultProbe(path))?.isVault == true, SafeStr(() => QuanotroFfiMethods.VaultPeekPhrase(path))));
            // A result for a path the box no longer holds is dropped, so a slow probe can't
            // overwrite a newer one.
            if (OpenPathBox.Text.Trim() != path) return;
            // The folder's key phrase shows only when it has one; a folder that is no space says so.
            OpenPhraseBox.Text = phrase ?? "";
            OpenPhrasePanel.Visibility = phrase is { Length: > 0 } ? Visibility.Visible : Visibility.Collapsed;
            // An empty path shows no "not a vault" message.
            OpenProbeMsg.Text = isVault || path.Length == 0 ? "" : Strings["error.not_a_vault", "이 폴더는 저장소가 아닙니다."];
            OpenProbeMsg.Visibility = OpenProbeMsg.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            // A device-wrapped folder shows the device unlock in place of the password field.
            _openDeviceWrapped = kind == "device";
            OpenDevicePanel.Visibility = _openDeviceWrapped ? Visibility.Visible : Visibility.Collapsed;
            OpenPasswordPanel.Visibility = _openDeviceWrapped ? Visibility.Collapsed : Visibility.Visible;
            UpdateOpenEnabled();
            UpdateDefaultButtons();
        });
        // Enabling is updated at once from the text, without waiting for the probe.
        UpdateOpenEnabled();
    }

    private void OpenPw_Changed(object sender, RoutedEventArgs e) => UpdateOpenEnabled();

    private void UpdateOpenEnabled()
    {
        var hasPath = OpenPathBox.Text.Trim().Length > 0;
        // Opening with a password needs both a path and a password; the device unlock needs only a
        // path.
        OpenGoBtn.IsEnabled = !_startBusy && hasPath && OpenPwBox.Password.Length > 0;
        OpenDeviceBtn.IsEnabled = !_startBusy && hasPath;
    }

    private void OpenBrowse_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new Microsoft.Win32.OpenFolderDialog { Title = Strings["lockscreen.choose_folder", "폴더 선택…"] };
        if (Directory.Exists(OpenPathBox.Text.Trim())) dlg.InitialDirectory = OpenPathBox.Text.Trim();
        if (dlg.ShowDialog(this) == true) OpenPathBox.Text = dlg.FolderName;
    }

    private void OpenCopyPhrase_Click(object sender, RoutedEventArgs e)
    {
        try { Clipboard.SetText(OpenPhraseBox.Text); } catch { }
    }

    /// <summary>Unlocks the folder in the path box with the typed password.</summary>
    private async void OpenGo_Click(object sender, RoutedEventArgs e)
    {
        var path = OpenPathBox.Text.Trim();
        var password = OpenPwBox.Password;
        if (_startBusy || path.Length == 0 || password.Length == 0) return;
        ShowLockError(null);
        // The vault cap applies only to paths not already registered; reopening a known vault is
        // always allowed.
        if (RegisteredIdForPath(path) == null && VaultCapReached)
        {
            ShowLockError(Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."]);
            return;
        }
        if (RefuseWhileOrgJoinRuns()) return;
        var remember = OpenRememberBox.IsChecked == true;
        SetStartEnabled(false);
        ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
        try
        {
            // The folder is probed first, so a non-vault folder fails with a clear message before
            // any unlock.
            var probe = await Task.Run(() => QuanotroFfiMethods.VaultProbe(path));
            if (!probe.isVault)
            {
                ShowLockError(Strings["error.not_a_vault", "이 폴더는 저장소가 아닙니다."]);
                return;
            }
            // Order matters: the handle is chosen, the vault is unlocked, the session is set up
            // and the unlock is finished, and only then are the background sessions brought up.
            var app = HandleForOpening(path);
            await Task.Run(() => app.Unlock(path, password, remember));
            SessionAfterOpening(app, path);
            FinishUnlock(true, password, true);
            BringUpBackgroundSessions();
        }
        catch (Exception err) { ShowLockError(ErrorText(err)); }
        finally
        {
            // The finally block also runs after the early return for a non-vault folder, so the
            // controls are always re-enabled and the busy text cleared.
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }

    /// <summary>Unlocks a device-wrapped folder after Windows Hello.</summary>
    private async void OpenDevice_Click(object sender, RoutedEventArgs e)
    {
        var path = OpenPathBox.Text.Trim();
        if (_startBusy || path.Length == 0 || RefuseWhileOrgJoinRuns()) return;
        ShowLockError(null);
        SetStartEnabled(false);
        ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
        try { await UnlockWithDevice(path); }
        catch (Exception err) { ShowLockError(ErrorText(err)); }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }

    /// <summary>The local route's first showing: the folders under the default base that hold a space.</summary>
    private async void EnterLocalStart()
    {
        // The route is first built with no results, then rebuilt once the scan of the default base
        // finishes.
        _localFound = null;
        _localSelected = null;
        BuildLocalStart();
        var baseDir = DefaultBasePath;
        var found = await Task.Run(() =>
        {
            // A failing scan gives an empty list rather than an error.
            try { return QuanotroFfiMethods.VaultScanBase(baseDir).ToList(); }
            catch { return new List<FoundVaultFfi>(); }
        });
        _localFound = found;
        _localDeviceWrapped.Clear();
        // Each found space is probed for its wrap kind, and the vault ids of device-wrapped ones
        // are recorded before the second build.
        foreach (var f in found)
            if (SafeProbe(() => QuanotroFfiMethods.VaultWrapKind(f.path)) == "device") _localDeviceWrapped.Add(f.vaultId);
        BuildLocalStart();
    }
}
