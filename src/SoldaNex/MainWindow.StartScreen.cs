using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>Rebuilds the recording popup: elapsed time, the note being
    /// recorded into, and buttons to jump to that note or stop.</summary>
    private void FillStatusPopup()
    {
        StackPanel body = _recordPopupBody;
        body.Children.Clear();
        ShellStrings s = Strings;
        SpeechRecorder recorder = Recorder;
        _recordPopupState = recorder.State;
        string title = recorder.DocTitle.Length == 0 ? s["editor.untitled", "제목 없음"] : recorder.DocTitle;

        var header = new DockPanel();
        var clock = new TextBlock
        {
            Text = SpeechRules.FormatElapsed(recorder.Elapsed),
            Foreground = Brushes.Gray,
            Margin = new Thickness(8, 0, 0, 0),
        };
        _recordPopupClock = clock;
        DockPanel.SetDock(clock, Dock.Right);
        header.Children.Add(clock);
        header.Children.Add(new TextBlock
        {
            Text = s["ai.record_other_note", "녹음 중 · {title}"].Replace("{title}", title),
            TextTrimming = TextTrimming.CharacterEllipsis,
        });
        body.Children.Add(header);

        if (recorder.State == SpeechRecorder.RecState.Finishing)
        {
            body.Children.Add(new TextBlock
            {
                Text = s["ai.record_finishing", "남은 부분 인식 중…"],
                FontSize = 11,
                Foreground = Brushes.Gray,
                Margin = new Thickness(0, 4, 0, 0),
            });
        }

        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 10, 0, 0),
        };
        var goToNote = new Button
        {
            Content = s["ai.record_go_to_note", "노트로 이동"],
            Padding = new Thickness(10, 3, 10, 3),
        };
        goToNote.Click += (_, _) =>
        {
            _recordPopup.IsOpen = false;
            GoToRecording();
        };
        buttons.Children.Add(goToNote);

        if (recorder.IsCapturing)
        {
            var stop = new Button
            {
                Content = s["ai.record_stop", "정지"],
                Padding = new Thickness(10, 3, 10, 3),
                Margin = new Thickness(8, 0, 0, 0),
                IsDefault = true,
            };
            stop.Click += (_, _) =>
            {
                _recordPopup.IsOpen = false;
                Recorder.Stop();
            };
            buttons.Children.Add(stop);
        }
        body.Children.Add(buttons);
    }

    /// <summary>Opens the note being recorded into, switching vaults first
    /// when it lives in another one.</summary>
    private async void GoToRecording()
    {
        SpeechRecorder recorder = Recorder;
        string? docId = recorder.DocId;
        if (docId == null) return;
        string? vaultId = recorder.VaultId;
        if (vaultId == null) return;

        if (vaultId != _activeVaultId)
        {
            await SwitchTo(vaultId);
            if (_activeVaultId != vaultId) return;
        }
        DocMeta? meta = ResolveDocMeta(docId);
        if (meta != null)
            OpenNote(meta, false);
    }

    /// <summary>Messages that already explain themselves pass through; any
    /// other detail is wrapped in the generic failure text.</summary>
    internal static string RecordFailureText(string detail, ShellStrings s)
    {
        var selfExplaining = new[]
        {
            s["ai.record_mic_denied_windows", ""],
            s["ai.record_no_permission", ""],
            s["ai.record_setup_title", ""],
        };
        if (selfExplaining.Contains(detail) && detail.Length > 0)
            return detail;
        return s["ai.record_failed", "녹음 실패: {error}"].Replace("{error}", detail);
    }

    private static string DefaultBasePath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "quanotro");

    private static string DefaultVaultPath => Path.Combine(DefaultBasePath, DefaultVaultLeaf);

    private static void EnsureDefaultBaseDir()
    {
        try
        {
            Directory.CreateDirectory(DefaultBasePath);
        }
        catch
        {
        }
    }

    internal static string VaultPath(string basePath, string name) => Path.Combine(basePath, name);

    /// <summary>The trimmed folder name, or null when Windows would not accept
    /// it as a folder name.</summary>
    internal static string? ValidVaultFolderName(string raw)
    {
        string name = raw.Trim();
        if (name.Length == 0 || name == "." || name == "..") return null;
        if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
        if (name.EndsWith('.')) return null;
        if (IsReservedDeviceName(name.Split('.')[0])) return null;
        return name;
    }

    private static bool IsReservedDeviceName(string stem)
    {
        if (stem.Equals("CON", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("PRN", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("AUX", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("NUL", StringComparison.OrdinalIgnoreCase))
            return true;
        if (stem.Length != 4) return false;
        string prefix = stem.Substring(0, 3);
        return (prefix.Equals("COM", StringComparison.OrdinalIgnoreCase)
                || prefix.Equals("LPT", StringComparison.OrdinalIgnoreCase))
               && "123456789¹²³".Contains(stem[3]);
    }

    private void LocalizeStartScreen()
    {
        ShellStrings s = Strings;
        LockWordmark.Text = AppNameLabel.Text = s["app.wordmark", "quanotro"];
        LockTagline1.Text = s["about.tagline1", "한곳에, 온전히 내 것으로"];
        LockTagline2.Text = s["about.tagline2", "내 노트와 파일, 그 밖의 모든 것이 내 기기 안 한곳에."];
        WelcomeTitle.Text = s["welcome.title", "quanotro 시작하기"];
        BuildWelcomeCards();
        if (StartRestore.Visibility == Visibility.Visible)
            BuildRestoreScreen();
        if (StartLocal.Visibility == Visibility.Visible)
            BuildLocalStart();

        string back = "← " + s["common.cancel", "취소"];
        CreateBackBtn.Content = OpenBackBtn.Content = JoinBackBtn.Content = back;

        CreateTitle.Text = s["create.title", "새로운 저장소 만들기"];
        CreateBaseLabel.Text = s["create.base_folder", "저장소 위치"];
        CreateBaseHint.Text = s["create.base_hint", ""];
        CreateBaseBox.ToolTip = s["lockscreen.path_placeholder", "폴더를 선택하세요"];
        CreateVaultNameLabel.Text = s["create.vault_name", "저장소 이름"];
        CreateVaultNameBox.ToolTip = s["create.vault_name_placeholder", ""];
        CreateNameInvalidMsg.Text = s["create.vault_name_invalid", ""];
        CreateBrowseBtn.Content = s["lockscreen.choose_folder", "폴더 선택…"];
        CreateOwnerLabel.Text = s["create.owner", "소유자"];
        CreateNameLabel.Text = s["create.name", "이름"];
        CreateEmailLabel.Text = s["create.email", "이메일"];
        CreatePwLabel.Text = s["create.password", "비밀번호"];
        CreatePwConfirmLabel.Text = s["create.password_confirm", "비밀번호 확인"];
        CreatePwWarning.Text = s["create.password_warning", ""];
        CreateBackupBox.Content = s["settings.vault_backup", "저장소 목록을 계정에 보관"];
        CreateBackupDesc.Text = s["settings.vault_backup_desc", ""];
        CreateLocationExpander.Header = s["create.change_location", "위치 변경"];
        ApplyCreateModeLabels();
        CreatedPhraseTitle.Text = s["create.phrase_title", "키 문구"];
        CreatedPhraseGuidance.Text = s["create.phrase_guidance", ""];
        CopyPhraseBtn.Content = s["create.copy_phrase", "문구 복사"];
        ContinuePhraseBtn.Content = s["lockscreen.continue", "계속"];

        OpenTitle.Text = s["open.title", "내 기기의 저장소 열기"];
        OpenPhraseLabel.Text = s["open.phrase_label", "이 저장소의 키 문구"];
        OpenPhraseNote.Text = s["open.phrase_note", ""];
        OpenCopyPhraseBtn.Content = s["settings.vault_phrase_copy", "복사"];
        OpenFolderLabel.Text = s["lockscreen.vault_path", "저장소 경로"];
        OpenPathBox.ToolTip = s["lockscreen.path_placeholder", "폴더를 선택하세요"];
        OpenBrowseBtn.Content = s["lockscreen.choose_folder", "폴더 선택…"];
        OpenPwLabel.Text = s["lockscreen.password", "비밀번호"];
        OpenRememberBox.Content = s["lockscreen.remember_device", "이 기기에서 기억하기"];
        OpenGoBtn.Content = s["lockscreen.unlock", "잠금 해제"];
        OpenDeviceHint.Text = s["security.unlock_device_hint", ""];
        OpenDeviceBtn.Content = s["security.unlock_device", "기기 인증으로 열기"];

        JoinTitle.Text = s["join.title", "다른 기기의 저장소 참여"];
        JoinRoleLabel.Text = s["join.role", "참여 방식"];
        JoinRoleParticipant.Content = s["users.role_participant", "참여자"];
        JoinRoleOwner.Content = s["users.role_owner", "소유자"];
        JoinPhraseLabel.Text = s["join.phrase", "키 문구 (다섯 단어)"];
        JoinOwnerPwLabel.Text = s["join.password", "소유자 비밀번호"];
        JoinParticipantLabel.Text = s["join.participant", "참여자"];
        JoinNameLabel.Text = s["join.name", "이름"];
        JoinNameOwnerHint.Text = s["join.name_owner_hint", ""];
        JoinEmailLabel.Text = s["join.email", "이메일"];
        JoinGuidance.Text = s["join.guidance", ""];
        JoinSendBtn.Content = s["join.send", "참여 요청 보내기"];
        JoinCancelBtn.Content = s["join.cancel", "요청 취소"];
        JoinChooseFolder.Text = s["join.choose_folder", ""];
        JoinBaseLabel.Text = s["create.base_folder", "저장소 위치"];
        JoinChangeBaseBtn.Content = s["join.change_base", "변경…"];
        JoinVaultNameLabel.Text = s["create.vault_name", "저장소 이름"];
        JoinFallbackNameBox.ToolTip = s["create.vault_name_placeholder", ""];
        JoinNameInvalidMsg.Text = s["create.vault_name_invalid", ""];
        JoinFolderNameLabel.Text = s["join.name", "이름"];
        JoinNameNeededHint.Text = s["join.name_needed", ""];
        JoinDeviceUnlockHint.Text = s["security.unlock_device_hint", ""];
        JoinExistingPwLabel.Text = s["join.existing_password", "이 저장소의 기기 비밀번호"];
        JoinExistingPwHint.Text = s["join.existing_password_hint", ""];
        JoinFinishBtn.Content = s["lockscreen.continue", "계속"];

        AddVaultTitle.Text = s["settings.vault_add_title", "새 저장소 추가"];
        AddVaultCancelBtn.Content = s["common.cancel", "취소"];

        if (JoinFallbackNameBox.Text.Length == 0)
            JoinFallbackNameBox.Text = DefaultVaultLeaf;
        _startReady = true;
        UpdateJoinRoleHint();
        UpdateJoinPath();
    }

    /// <summary>Shows exactly one start-screen page and prepares its fields.</summary>
    private void ShowStartRoute(StartRoute route)
    {
        StartWelcome.Visibility = route == StartRoute.Welcome ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Welcome)
            BuildWelcomeCards();

        bool localWasShown = StartLocal.Visibility == Visibility.Visible;
        StartLocal.Visibility = route == StartRoute.Local ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Local && !localWasShown)
            EnterLocalStart();

        StartCreate.Visibility = route == StartRoute.Create ? Visibility.Visible : Visibility.Collapsed;
        StartOpen.Visibility = route == StartRoute.Open ? Visibility.Visible : Visibility.Collapsed;
        StartJoin.Visibility = route == StartRoute.Join ? Visibility.Visible : Visibility.Collapsed;

        bool restoreWasShown = StartRestore.Visibility == Visibility.Visible;
        StartRestore.Visibility = route == StartRoute.Restore ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Restore)
            EnterRestoreScreen();
        else if (restoreWasShown)
            LeaveRestoreScreen();

        ShowLockError(null);
        ShowLockBusy(null);

        if (route == StartRoute.Create)
        {
            EnsureDefaultBaseDir();
            if (string.IsNullOrWhiteSpace(CreateBaseBox.Text))
                CreateBaseBox.Text = DefaultBasePath;
            PrefillCreateForMode();
            string accountEmail = _createMode != CreateMode.Account
                ? ""
                : NormalizedEmail(_createAccountEmail) ?? "";
            FillAccountPicker(CreateAccountPanel, CreateAccountCombo, CreateAccountLabel, CreateAccountHint,
                accountEmail, _createMode != CreateMode.Simple);
        }
        if (route == StartRoute.Join && _joinPhase == JoinPhase.Form)
            FillAccountPicker(JoinAccountPanel, JoinAccountCombo, JoinAccountLabel, JoinAccountHint, "", true);

        if (route == StartRoute.Open)
        {
            if (string.IsNullOrWhiteSpace(OpenPathBox.Text))
            {
                VaultEntryFfi? entry = !_addingVault && _activeVaultId is string activeId
                    ? RegistryEntry(activeId)
                    : null;
                OpenPathBox.Text = entry != null ? entry.path : DefaultVaultPath;
            }
            OpenRememberBox.IsChecked = true;
        }

        LockRailHost.Visibility = !_addingVault && RailHasTiles ? Visibility.Visible : Visibility.Collapsed;
        UpdateCreateEnabled();
        UpdateOpenEnabled();
        UpdateJoinSendEnabled();
        UpdateDefaultButtons();
    }

    private void UpdateDefaultButtons()
    {
        bool joinShown = StartJoin.Visibility == Visibility.Visible;
        CreateGoBtn.IsDefault = StartCreate.Visibility == Visibility.Visible && CreateGoBtn.Visibility == Visibility.Visible;
        OpenGoBtn.IsDefault = StartOpen.Visibility == Visibility.Visible && !_openDeviceWrapped;
        OpenDeviceBtn.IsDefault = StartOpen.Visibility == Visibility.Visible && _openDeviceWrapped;
        JoinSendBtn.IsDefault = joinShown && _joinPhase == JoinPhase.Form;
        JoinFinishBtn.IsDefault = joinShown && _joinPhase == JoinPhase.Granted;
    }

    private void WelcomeCreate_Click(object sender, RoutedEventArgs e) => ShowCreate(CreateMode.Full, null, "", "");

    private void WelcomeOpen_Click(object sender, RoutedEventArgs e) => ShowStartRoute(StartRoute.Open);

    private void WelcomeJoin_Click(object sender, RoutedEventArgs e) => ShowStartRoute(StartRoute.Join);

    private void StartBack_Click(object sender, RoutedEventArgs e) => ShowStartRoute(StartRoute.Welcome);

    private void JoinBack_Click(object sender, RoutedEventArgs e)
    {
        CancelJoinRequest();
        ResetJoinFolderState();
        SetJoinPhase(JoinPhase.Form);
        ShowStartRoute(StartRoute.Welcome);
    }

    /// <summary>Clears every password and phrase field on the start screen.</summary>
    private void ResetStartScreenSecrets()
    {
        CreatePwBox.Clear();
        CreatePwConfirmBox.Clear();
        OpenPwBox.Clear();
        JoinOwnerPwBox.Clear();
        JoinExistingPwBox.Clear();
        JoinPhraseBox.Text = "";
        CreatedPhrasePanel.Visibility = Visibility.Collapsed;
        CreatedPhraseBox.Text = "";
        CopyPhraseBtn.Content = Strings["create.copy_phrase", "문구 복사"];
        CreateGoBtn.Visibility = Visibility.Visible;
        ContinuePhraseBtn.IsDefault = false;
        CreateBaseBox.Text = DefaultBasePath;
        CreateVaultNameBox.Text = "";
        SetCreateMode(CreateMode.Full);
        CancelJoinRequest();
        ResetJoinFolderState();
        SetJoinPhase(JoinPhase.Form);
    }

    private void ResetJoinFolderState()
    {
        _joinBase = DefaultBasePath;
        _joinGrantedVaultName = "";
        _joinGrantedUserName = "";
        _joinTarget = "";
        _joinTargetWrap = "";
        _joinAsksName = false;
        JoinFallbackNameBox.Text = DefaultVaultLeaf;
        UpdateJoinPath();
    }

    private void ShowLockError(string? msg)
    {
        LockError.Text = msg ?? "";
        LockError.Visibility = msg == null ? Visibility.Collapsed : Visibility.Visible;
    }

    private void ShowLockBusy(string? msg)
    {
        LockBusy.Text = msg ?? "";
        LockBusy.Visibility = msg == null ? Visibility.Collapsed : Visibility.Visible;
    }

    private void SetStartEnabled(bool on)
    {
        _startBusy = !on;
        CreateBrowseBtn.IsEnabled = on;
        OpenBrowseBtn.IsEnabled = on;
        JoinChangeBaseBtn.IsEnabled = on;
        UpdateCreateEnabled();
        UpdateOpenEnabled();
        OpenDeviceBtn.IsEnabled = on && OpenPathBox.Text.Trim().Length > 0;
        UpdateJoinSendEnabled();
        if (_joinPhase == JoinPhase.Granted)
        {
            ApplyJoinFolderFields();
            return;
        }
        JoinFinishBtn.IsEnabled = on;
    }

    internal string ErrorText(Exception ex) => ShellErrors.Text(Strings, ex);

    /// <summary>Runs the probe once typing has paused for a quarter second.</summary>
    private void QueueProbe(Action probe)
    {
        _probeTimer?.Stop();
        _probeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        _probeTimer.Tick += (_, _) =>
        {
            _probeTimer?.Stop();
            _probeTimer = null;
            probe();
        };
        _probeTimer.Start();
    }

    /// <summary>The folder the new vault would be created in, or empty when the
    /// base or the name is not usable.</summary>
    private string CreatePath
    {
        get
        {
            string basePath = CreateBaseBox.Text.Trim();
            string? name = ValidVaultFolderName(CreateVaultNameBox.Text);
            if (basePath.Length != 0 && name != null)
                return VaultPath(basePath, name);
            return "";
        }
    }

    private void CreateTarget_Changed(object sender, TextChangedEventArgs e)
    {
        if (!_startReady) return;
        UpdateCreateTargetFields();
        QueueProbe(ProbeCreateTarget);
    }

    private void CreateFields_Changed(object sender, TextChangedEventArgs e) => UpdateCreateEnabled();

    private void CreatePw_Changed(object sender, RoutedEventArgs e) => UpdateCreateEnabled();

    private void UpdateCreateTargetFields()
    {
        string typed = CreateVaultNameBox.Text.Trim();
        CreateNameInvalidMsg.Visibility = typed.Length > 0 && ValidVaultFolderName(CreateVaultNameBox.Text) == null
            ? Visibility.Visible
            : Visibility.Collapsed;
        string path = CreatePath;
        CreatePathMsg.Text = path.Length == 0 ? "" : Strings["create.vault_path", "만들 위치: {path}", ("path", path)];
        CreatePathMsg.Visibility = CreatePathMsg.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
        if (path != _createTargetPath)
        {
            _createTarget = "";
            _createTargetPath = path;
            CreateTargetMsg.Visibility = Visibility.Collapsed;
            CreateCloudMsg.Visibility = Visibility.Collapsed;
        }
        UpdateCreateEnabled();
    }

    private void UpdateCreateEnabled()
    {
        if (!_startReady) return;
        bool hasName = CreateNameBox.Text.Trim().Length > 0;
        bool ownerReady = _createMode switch
        {
            CreateMode.Simple => true,
            CreateMode.Account => hasName,
            _ => hasName && CreateEmailBox.Text.Trim().Length > 0,
        };
        CreateGoBtn.IsEnabled = !_startBusy
                                && CreatePath.Length > 0
                                && !CreateTargetBlocks(_createTarget)
                                && ownerReady
                                && CreatePwBox.Password.Length > 0;
    }

    /// <summary>Asks the core what is already at the create path and whether it
    /// sits in a cloud-synced folder; stale answers are dropped.</summary>
    private async void ProbeCreateTarget()
    {
        string path = CreatePath;
        (string target, string cloud) = await Task.Run(() =>
            path.Length == 0
                ? ("", "")
                : (SafeProbe(() => QuanotroFfiMethods.VaultInspectCreateTarget(path)),
                   SafeProbe(() => QuanotroFfiMethods.VaultCloudFolderKind(path))));
        if (CreatePath != path) return;
        _createTarget = target;
        _createTargetPath = path;
        SetProbeMessage(CreateTargetMsg, CreateTargetMessageKey(target), CreateTargetBlocks(target));
        SetProbeMessage(CreateCloudMsg, CloudFolderMessageKey(cloud), false);
        UpdateCreateEnabled();
    }
}
