/*
 * Builds the speech-recording popup and drives the start screen where a vault is created, opened
 * or joined. The popup body is cleared and rebuilt on each fill, with either a setup prompt or a
 * status row whose buttons close the popup before they act. ShowStartRoute makes exactly one start
 * panel visible, fills default paths and pickers, and then recomputes enabled states and the Enter
 * button. LocalizeStartScreen sets every label and only then sets _startReady, which gates the
 * create-target probe. Vault folder names are checked by ValidVaultFolderName, which feeds
 * CreatePath, and QueueProbe debounces typing into a single delayed probe.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using uniffi.quanotro_ffi;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using WinForms = System.Windows.Forms;
using WpfKeyboard = System.Windows.Input.Keyboard;
using WpfKey = System.Windows.Input.Key;
using WpfModifierKeys = System.Windows.Input.ModifierKeys;
using WpfHorizontalAlignment = System.Windows.HorizontalAlignment;

namespace SoldaNex;

public partial class MainWindow : Window
{

    private void FillSetupPopup()
    {
        var panel = (System.Windows.Controls.Panel)_recordPopupBody;
        // The body is rebuilt from nothing on each fill, so the earlier children and their click
        // handlers are dropped rather than stacked.
        panel.Children.Clear();

        var s = Strings;
        panel.Children.Add(new TextBlock
        {
            Text = s["ai.record_setup_title", "AI 음성 인식을 먼저 설정하세요"],
            FontWeight = FontWeights.SemiBold,
            TextWrapping = TextWrapping.Wrap,
        });

        var model = _settings.GetString("stt_model", "");
        // A download percent is asked for only when a model is chosen. If it returns 42,
        // "{percent}" becomes "42"; a null percent or an empty model shows the setup instructions
        // instead.
        var message = model.Length > 0 && SpeechModels.DownloadingPercent(model) is int pct
            ? s["ai.record_downloading", "모델을 내려받는 중입니다 {percent}%"].Replace("{percent}", pct.ToString())
            : s["ai.record_setup_body", "설정 ▸ AI 연결 ▸ AI 음성 인식에서 언어와 Whisper 모델을 고르고 모델을 내려받으면 녹음할 수 있습니다."];
        var body = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 10) };
        // A resource reference rather than a fixed brush lets the muted colour follow a later
        // theme change.
        body.SetResourceReference(TextBlock.ForegroundProperty, "ThemeMuted");
        panel.Children.Add(body);

        var open = new Button
        {
            Content = s["ai.record_open_settings", "설정 열기"],
            Padding = new Thickness(10, 3, 10, 3),
            HorizontalAlignment = WpfHorizontalAlignment.Right,
            IsDefault = true,
        };
        // The popup is closed before the settings open, so it does not stay over the settings
        // view.
        open.Click += (_, _) =>
        {
            _recordPopup.IsOpen = false;
            ShowSettings(false, true, false);
        };
        panel.Children.Add(open);
    }

    private void FillStatusPopup()
    {
        var panel = _recordPopupBody;
        panel.Children.Clear();

        var s = Strings;
        var rec = Recorder;
        // Records the recorder state that this content was built from.
        _recordPopupState = rec.State;
        // An empty document title falls back to the localized untitled label.
        var name = rec.DocTitle.Length == 0
            ? s["editor.untitled", "제목 없음"]
            : rec.DocTitle;

        var row = new DockPanel();

        var clock = new TextBlock
        {
            Text = SpeechRules.FormatElapsed(rec.Elapsed),
            Foreground = System.Windows.Media.Brushes.Gray,
            Margin = new Thickness(8, 0, 0, 0),
        };
        // The clock instance is kept in a field so later code can reach it; each rebuild replaces
        // it with a new block.
        _recordPopupClock = clock;
        // The clock is docked right and added first, so the title, added last, fills the remaining
        // width and is trimmed with an ellipsis.
        DockPanel.SetDock(clock, Dock.Right);
        row.Children.Add(clock);

        row.Children.Add(new TextBlock
        {
            Text = s["ai.record_other_note", "녹음 중 · {title}"].Replace("{title}", name),
            TextTrimming = TextTrimming.CharacterEllipsis,
        });

        panel.Children.Add(row);

        // Only the Finishing state adds the line saying the rest is still being recognized.
        if (rec.State == SpeechRecorder.RecState.Finishing)
        {
            panel.Children.Add(new TextBlock
            {
                Text = s["ai.record_finishing", "남은 부분 인식 중…"],
                FontSize = 11,
                Foreground = System.Windows.Media.Brushes.Gray,
                Margin = new Thickness(0, 4, 0, 0),
            });
        }

        var actions = new StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            HorizontalAlignment = WpfHorizontalAlignment.Right,
            Margin = new Thickness(0, 10, 0, 0),
        };
        var showButton = new Button
        {
            Content = s["ai.record_go_to_note", "노트로 이동"],
            Padding = new Thickness(10, 3, 10, 3),
        };
        // Closes the popup first, then hands off to GoToRecording, which may switch vaults.
        showButton.Click += (_, _) =>
        {
            _recordPopup.IsOpen = false;
            GoToRecording();
        };
        actions.Children.Add(showButton);

        // Stop is offered only while IsCapturing holds. Otherwise the popup has just the
        // go-to-note button and no default button.
        if (rec.IsCapturing)
        {
            var stopButton = new Button
            {
                Content = s["ai.record_stop", "정지"],
                Padding = new Thickness(10, 3, 10, 3),
                Margin = new Thickness(8, 0, 0, 0),
                IsDefault = true,
            };
            stopButton.Click += (_, _) =>
            {
                _recordPopup.IsOpen = false;
                Recorder.Stop();
            };
            actions.Children.Add(stopButton);
        }
        panel.Children.Add(actions);
    }

    /// Bring the note that owns the running session into view — switching
    /// vaults first when it lives in another one.
    private async void GoToRecording()
    {
        var rec = Recorder;
        // Both the document id and the vault id must be present; if either is null, nothing
        // happens.
        if (rec.DocId is not { } docId || rec.VaultId is not { } vid) return;
        if (vid != _activeVaultId)
        {
            await SwitchTo(vid);
            // The check runs after the await: if the switch did not leave the target vault active,
            // the method stops rather than resolving the note in the wrong vault.
            if (_activeVaultId != vid) return;
        }
        // A document whose metadata no longer resolves is skipped without any message.
        if (ResolveDocMeta(docId) is { } meta) OpenNote(meta, false);
    }

    /// A failure that already explains itself reads as itself; anything
    /// else gets the generic wrapper so the user sees where it came from.
    internal static string RecordFailureText(string detail, ShellStrings s)
    {
        // The lookups use empty fallbacks, so a key without a translation yields "" and can match
        // only an empty detail.
        string[] ownKeys =
        [
            s["ai.record_mic_denied_windows", ""],
            s["ai.record_no_permission", ""],
            s["ai.record_setup_title", ""],
            s["ai.transcribe_busy", ""],
        ];
        // The length check keeps an empty detail from matching such an untranslated "" entry. A
        // detail equal to the localized busy message is returned as is; "timeout" becomes "녹음 실패:
        // timeout" with the default template.
        if (ownKeys.Contains(detail) && detail.Length > 0) return detail;
        return s["ai.record_failed", "녹음 실패: {error}"].Replace("{error}", detail);
    }

    /// <summary>
    /// The base folder is "quanotro" under the user profile, recomputed on every read.
    /// </summary>
    static string DefaultBasePath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "quanotro");

    static string DefaultVaultPath =>
        Path.Combine(DefaultBasePath, DefaultVaultLeaf);

    private static void EnsureDefaultBaseDir()
    {
        // Any failure to create the folder is ignored; the path is still offered as the default.
        try { Directory.CreateDirectory(DefaultBasePath); } catch { }
    }

    internal static string VaultPath(string basePath, string name) =>
        Path.Combine(basePath, name);

    /// The trimmed name when it can serve as a single Windows folder name:
    /// nonblank, not `.`/`..`, no char invalid in a file name, no trailing
    /// dot, and not a reserved device name; otherwise null.
    internal static string? ValidVaultFolderName(string raw)
    {
        // Trimming comes first, so " con.txt " is checked as "con.txt", whose stem "con" is then
        // rejected as a device name.
        string name = raw.Trim();
        if (name.Length == 0 || name == "." || name == "..") return null;
        // The invalid file-name characters include path separators, so an accepted name is always
        // one folder level under the base.
        if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return null;
        // "notes." is rejected here, while "notes.v2" passes.
        if (name.EndsWith('.')) return null;
        // Only the part before the first dot is tested, so "NUL.tar.gz" is rejected just like
        // "NUL".
        if (IsReservedDeviceName(name.Split('.')[0])) return null;
        return name;
    }

    /// CON, PRN, AUX, NUL and COM/LPT followed by 1–9 (plus ¹²³ superscripts), ignoring case.
    private static bool IsReservedDeviceName(string stem)
    {
        if (stem.Equals("CON", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("PRN", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("AUX", StringComparison.OrdinalIgnoreCase)
            || stem.Equals("NUL", StringComparison.OrdinalIgnoreCase))
            return true;
        // Only four-character stems go on to the COM/LPT test, so "COM10" is accepted.
        if (stem.Length != 4) return false;
        var prefix = stem[..3];
        // "lpt3" matches; "LPT0" does not, since 0 is not in the digit list.
        return (prefix.Equals("COM", StringComparison.OrdinalIgnoreCase)
                || prefix.Equals("LPT", StringComparison.OrdinalIgnoreCase))
            && "123456789¹²³".Contains(stem[3]);
    }

    private void LocalizeStartScreen()
    {
        var s = Strings;
        LockWordmark.Text = AppNameLabel.Text = s["app.wordmark", "quanotro"];
        LockTagline1.Text = s["about.tagline1", "한곳에, 온전히 내 것으로"];
        LockTagline2.Text = s["about.tagline2", "내 노트와 파일, 그 밖의 모든 것이 내 기기 안 한곳에."];
        WelcomeTitle.Text = s["welcome.title", "quanotro 시작하기"];
        // The welcome cards are rebuilt because they carry text. The restore and local screens are
        // rebuilt only while they are showing.
        BuildWelcomeCards();
        if (StartRestore.Visibility == Visibility.Visible)
            BuildRestoreScreen();
        if (StartLocal.Visibility == Visibility.Visible)
            BuildLocalStart();

        // One cancel label with a leading arrow is shared by all three back buttons.
        var back = "← " + s["common.cancel", "취소"];
        CreateBackBtn.Content = OpenBackBtn.Content = JoinBackBtn.Content = back;

        CreateTitle.Text = s["create.title", "새로운 저장소 만들기"];
        CreateBaseLabel.Text = s["create.base_folder", "저장소 위치"];
        CreateBaseHint.Text = s["create.base_hint", "이 저장소가 놓일 폴더입니다. 기본값은 내 폴더 밑의 memost입니다."];
        CreateBaseBox.ToolTip = s["lockscreen.path_placeholder", "폴더를 선택하세요"];
        CreateVaultNameLabel.Text = s["create.vault_name", "저장소 이름"];
        CreateVaultNameBox.ToolTip = s["create.vault_name_placeholder",
            "저장소 폴더를 이 이름으로 만듭니다. 기본값은 mydata입니다."];
        CreateNameInvalidMsg.Text = s["create.vault_name_invalid",
            "이 저장소 이름은 폴더 이름으로 쓸 수 없습니다. 다른 이름을 입력하세요."];
        CreateBrowseBtn.Content = s["lockscreen.choose_folder", "폴더 선택…"];
        CreateOwnerLabel.Text = s["create.owner", "소유자"];
        CreateNameLabel.Text = s["create.name", "이름"];
        CreateEmailLabel.Text = s["create.email", "이메일"];
        CreatePwLabel.Text = s["create.password", "비밀번호"];
        CreatePwConfirmLabel.Text = s["create.password_confirm", "비밀번호 확인"];
        CreatePwWarning.Text = s["create.password_warning",
            "비밀번호를 잊어버리면 언제든 저장소 목록에서 저장소를 제거할 수 있지만, 다시 열 수는 없습니다. 키 문구를 통해서만 복구할 수 있습니다."];
        CreateBackupBox.Content = s["settings.vault_backup", "저장소 목록을 계정에 보관"];
        CreateBackupDesc.Text = s["settings.vault_backup_desc",
            "다른 기기에 로그인해도 저장소가 보입니다."];
        CreateLocationExpander.Header = s["create.change_location", "위치 변경"];
        // Labels that depend on the create mode are set by their own method, so a mode switch can
        // reapply them.
        ApplyCreateModeLabels();
        CreatedPhraseTitle.Text = s["create.phrase_title", "키 문구"];
        CreatedPhraseGuidance.Text = s["create.phrase_guidance",
            "이 저장소와 함께 보관해 두세요. 기기 비밀번호를 잊어버려도 여는 방법입니다."];
        CopyPhraseBtn.Content = s["create.copy_phrase", "문구 복사"];
        ContinuePhraseBtn.Content = s["lockscreen.continue", "계속"];

        OpenTitle.Text = s["open.title", "내 기기의 저장소 열기"];
        OpenPhraseLabel.Text = s["open.phrase_label", "이 저장소의 키 문구"];
        OpenPhraseNote.Text = s["open.phrase_note",
            "저장소와 함께 보관해 둔 다섯 단어입니다. 기기 비밀번호를 잊어버렸을 때 저장소를 여는 방법입니다."];
        OpenCopyPhraseBtn.Content = s["settings.vault_phrase_copy", "복사"];
        OpenFolderLabel.Text = s["lockscreen.vault_path", "저장소 경로"];
        OpenPathBox.ToolTip = s["lockscreen.path_placeholder", "폴더를 선택하세요"];
        OpenBrowseBtn.Content = s["lockscreen.choose_folder", "폴더 선택…"];
        OpenPwLabel.Text = s["lockscreen.password", "비밀번호"];
        OpenRememberBox.Content = s["lockscreen.remember_device", "이 기기에서 기억하기"];
        OpenGoBtn.Content = s["lockscreen.unlock", "잠금 해제"];
        OpenDeviceHint.Text = s["security.unlock_device_hint",
            "Windows Hello, PIN, 장치 잠금 등으로 이 저장소를 이 기기에 다시 연결합니다."];
        OpenDeviceBtn.Content = s["security.unlock_device", "기기 인증으로 열기"];

        JoinTitle.Text = s["join.title", "다른 기기의 저장소 참여"];
        JoinRoleLabel.Text = s["join.role", "참여 방식"];
        JoinRoleParticipant.Content = s["users.role_participant", "참여자"];
        JoinRoleOwner.Content = s["users.role_owner", "소유자"];
        JoinPhraseLabel.Text = s["join.phrase", "키 문구 (다섯 단어)"];
        JoinOwnerPwLabel.Text = s["join.password", "소유자 비밀번호"];
        JoinParticipantLabel.Text = s["join.participant", "참여자"];
        JoinNameLabel.Text = s["join.name", "이름"];
        JoinNameOwnerHint.Text = s["join.name_owner_hint", "소유자 재승인은 같은 이름이 필요합니다."];
        JoinEmailLabel.Text = s["join.email", "이메일"];
        JoinGuidance.Text = s["join.guidance",
            "소유자와 저장소 이름이 맞는 폴더를 선택해야 요청이 완료됩니다. 승인이 지연돼도 요청과 예약키를 안전하게 보관합니다."];
        JoinSendBtn.Content = s["join.send", "참여 요청 보내기"];
        JoinCancelBtn.Content = s["join.cancel", "요청 취소"];
        JoinChooseFolder.Text = s["join.choose_folder", "폴더를 선택해 주세요"];
        JoinBaseLabel.Text = s["create.base_folder", "저장소 위치"];
        JoinChangeBaseBtn.Content = s["join.change_base", "변경…"];
        JoinVaultNameLabel.Text = s["create.vault_name", "저장소 이름"];
        JoinFallbackNameBox.ToolTip = s["create.vault_name_placeholder",
            "저장소 폴더를 이 이름으로 만듭니다. 기본값은 mydata입니다."];
        JoinNameInvalidMsg.Text = s["create.vault_name_invalid",
            "이 저장소 이름은 폴더 이름으로 쓸 수 없습니다. 다른 이름을 입력하세요."];
        JoinFolderNameLabel.Text = s["join.name", "이름"];
        JoinNameNeededHint.Text = s["join.name_needed", "이 저장소의 이름을 입력해 주세요"];
        JoinDeviceUnlockHint.Text = s["security.unlock_device_hint",
            "저장소의 기기 비밀번호가 Windows에 등록되어 있으면 인증만으로 이 기기에 연결합니다."];
        JoinExistingPwLabel.Text = s["join.existing_password", "이 저장소의 기기 비밀번호"];
        JoinExistingPwHint.Text = s["join.existing_password_hint",
            "저장소가 기기 비밀번호로 열리도록 설정되어 있을 때만 필요합니다."];
        JoinFinishBtn.Content = s["lockscreen.continue", "계속"];

        AddVaultTitle.Text = s["settings.vault_add_title", "새 저장소 추가"];
        AddVaultCancelBtn.Content = s["common.cancel", "취소"];

        // The default leaf is filled in only when the box is empty, so re-localizing keeps a name
        // the user typed.
        if (JoinFallbackNameBox.Text.Length == 0)
            JoinFallbackNameBox.Text = DefaultVaultLeaf;

        // Set after all the texts are assigned, so text changes made during setup do not trigger
        // the create-target probe.
        _startReady = true;
        UpdateJoinRoleHint();
        UpdateJoinPath();
    }

    private void ShowStartRoute(StartRoute route)
    {
        StartWelcome.Visibility = route == StartRoute.Welcome
            ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Welcome) BuildWelcomeCards();
        // Read before the visibility changes, so EnterLocalStart runs only on entry into Local,
        // not when Local is shown again.
        var enteringLocal = StartLocal.Visibility != Visibility.Visible;
        StartLocal.Visibility = route == StartRoute.Local
            ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Local && enteringLocal) EnterLocalStart();
        StartCreate.Visibility = route == StartRoute.Create
            ? Visibility.Visible : Visibility.Collapsed;
        StartOpen.Visibility = route == StartRoute.Open
            ? Visibility.Visible : Visibility.Collapsed;
        StartJoin.Visibility = route == StartRoute.Join
            ? Visibility.Visible : Visibility.Collapsed;
        // Captured before the change, so LeaveRestoreScreen runs only on leaving Restore.
        // EnterRestoreScreen, by contrast, runs every time Restore is chosen.
        bool leavingRestore = StartRestore.Visibility == Visibility.Visible;
        StartRestore.Visibility = route == StartRoute.Restore
            ? Visibility.Visible : Visibility.Collapsed;
        if (route == StartRoute.Restore) EnterRestoreScreen();
        else if (leavingRestore) LeaveRestoreScreen();

        // Any error or busy text from the previous route is cleared on every route change.
        ShowLockError(null);
        ShowLockBusy(null);

        if (route == StartRoute.Create)
        {
            EnsureDefaultBaseDir();
            // The base box is filled only when it is blank, so a folder the user chose survives
            // going back and forth.
            if (string.IsNullOrWhiteSpace(CreateBaseBox.Text))
                CreateBaseBox.Text = DefaultBasePath;
            PrefillCreateForMode();
            // The account email is passed only in Account mode; the final flag is false only in
            // Simple mode.
            FillAccountPicker(CreateAccountPanel, CreateAccountCombo,
                CreateAccountLabel, CreateAccountHint,
                _createMode == CreateMode.Account
                    ? NormalizedEmail(_createAccountEmail) ?? ""
                    : "",
                _createMode != CreateMode.Simple);
        }

        // The join account picker is filled only in the Form phase, so a request already in
        // progress keeps its fields.
        if (route == StartRoute.Join && _joinPhase == JoinPhase.Form)
            FillAccountPicker(JoinAccountPanel, JoinAccountCombo,
                JoinAccountLabel, JoinAccountHint, "", true);

        if (route == StartRoute.Open)
        {
            if (string.IsNullOrWhiteSpace(OpenPathBox.Text))
            {
                // When the box is blank, it is prefilled with the active vault's registered path,
                // unless a vault is being added or there is no registry entry; in that case the
                // default vault path is used.
                OpenPathBox.Text = !_addingVault && _activeVaultId is { } a
                    && RegistryEntry(a) is { } entry
                    ? entry.path
                    : DefaultVaultPath;
            }
            // Remember-device is checked again on every entry to the Open route.
            OpenRememberBox.IsChecked = true;
        }

        // The lock rail shows only when tiles exist and no vault is being added.
        LockRailHost.Visibility = !_addingVault && RailHasTiles
            ? Visibility.Visible : Visibility.Collapsed;

        // The enabled states are refreshed first and the default buttons last, once all visibility
        // and phase values for the new route are set.
        UpdateCreateEnabled();
        UpdateOpenEnabled();
        UpdateJoinSendEnabled();
        UpdateDefaultButtons();
    }

    /// One default button per route. Which form is showing decides which
    /// button Enter presses — no hidden widget may claim it.
    private void UpdateDefaultButtons()
    {
        bool joinRoute = StartJoin.Visibility == Visibility.Visible;
        // Create's button is the default only while it is visible; it is hidden while the created
        // key phrase is shown.
        CreateGoBtn.IsDefault = StartCreate.Visibility == Visibility.Visible
            && CreateGoBtn.Visibility == Visibility.Visible;
        // _openDeviceWrapped decides which one of the two Open buttons answers Enter; the other is
        // never the default at the same time.
        OpenGoBtn.IsDefault = StartOpen.Visibility == Visibility.Visible
            && !_openDeviceWrapped;
        OpenDeviceBtn.IsDefault = StartOpen.Visibility == Visibility.Visible
            && _openDeviceWrapped;
        // In the join route, the phase picks between send (Form) and finish (Granted); any other
        // phase leaves neither as the default.
        JoinSendBtn.IsDefault = joinRoute && _joinPhase == JoinPhase.Form;
        JoinFinishBtn.IsDefault = joinRoute && _joinPhase == JoinPhase.Granted;
    }

    /// <summary>
    /// The welcome card always starts a Full-mode create, with a null argument and empty strings.
    /// </summary>
    private void WelcomeCreate_Click(object sender, RoutedEventArgs e)
        => ShowCreate(CreateMode.Full, null, "", "");

    private void WelcomeOpen_Click(object sender, RoutedEventArgs e)
        => ShowStartRoute(StartRoute.Open);

    private void WelcomeJoin_Click(object sender, RoutedEventArgs e)
        => ShowStartRoute(StartRoute.Join);

    private void StartBack_Click(object sender, RoutedEventArgs e)
        => ShowStartRoute(StartRoute.Welcome);

    private void JoinBack_Click(object sender, RoutedEventArgs e)
    {
        // The pending request is cancelled and the folder state reset before the phase goes back
        // to Form, and the route change comes last, so the default buttons are computed for the
        // Form phase.
        CancelJoinRequest();
        ResetJoinFolderState();
        SetJoinPhase(JoinPhase.Form);
        ShowStartRoute(StartRoute.Welcome);
    }

    /// Clear the passwords on every exit from the lock screen: never leave
    /// a secret in a field.
    private void ResetStartScreenSecrets()
    {
        CreatePwBox.Clear();
        CreatePwConfirmBox.Clear();
        OpenPwBox.Clear();
        JoinOwnerPwBox.Clear();
        JoinExistingPwBox.Clear();
        // The key phrase is a plain text box, so it is blanked through Text rather than Clear.
        JoinPhraseBox.Text = "";
        CreatedPhrasePanel.Visibility = Visibility.Collapsed;
        CreatedPhraseBox.Text = "";
        // Restores the copy button's label to its untouched text.
        CopyPhraseBtn.Content = Strings["create.copy_phrase", "문구 복사"];
        // The create button is shown again and Continue loses Enter, which gives the default back
        // to the create form.
        CreateGoBtn.Visibility = Visibility.Visible;
        ContinuePhraseBtn.IsDefault = false;
        // The create base goes back to the default folder, the name is emptied and the mode
        // returns to Full.
        CreateBaseBox.Text = DefaultBasePath;
        CreateVaultNameBox.Text = "";
        SetCreateMode(CreateMode.Full);
        CancelJoinRequest();
        ResetJoinFolderState();
        SetJoinPhase(JoinPhase.Form);
    }

    private void ResetJoinFolderState()
    {
        // Every join folder field goes back to its default: base, granted names, targets and the
        // name prompt.
        _joinBase = DefaultBasePath;
        _joinGrantedVaultName = "";
        _joinGrantedUserName = "";
        _joinTarget = "";
        _joinTargetWrap = "";
        _joinAsksName = false;
        JoinFallbackNameBox.Text = DefaultVaultLeaf;
        // Recomputes the shown join path from the fields just reset.
        UpdateJoinPath();
    }

    private void ShowLockError(string? msg)
    {
        // Only null hides the line; an empty string leaves it visible with no text.
        LockError.Text = msg ?? "";
        LockError.Visibility = msg is null ? Visibility.Collapsed : Visibility.Visible;
    }

    private void ShowLockBusy(string? msg)
    {
        LockBusy.Text = msg ?? "";
        LockBusy.Visibility = msg is null ? Visibility.Collapsed : Visibility.Visible;
    }

    private void SetStartEnabled(bool on)
    {
        // _startBusy is the inverse of the flag, so busy means the controls are disabled.
        _startBusy = !on;
        CreateBrowseBtn.IsEnabled = on;
        OpenBrowseBtn.IsEnabled = on;
        JoinChangeBaseBtn.IsEnabled = on;
        UpdateCreateEnabled();
        UpdateOpenEnabled();
        // The device-unlock button also needs a path that is not blank once trimmed.
        OpenDeviceBtn.IsEnabled = on && OpenPathBox.Text.Trim().Length > 0;
        UpdateJoinSendEnabled();
        // In the Granted phase the finish button's state comes from ApplyJoinFolderFields, which
        // knows the folder checks; otherwise it simply follows the flag.
        if (_joinPhase == JoinPhase.Granted)
            ApplyJoinFolderFields();
        else
            JoinFinishBtn.IsEnabled = on;
    }

    /// a shell failure as text, mapping the vendor error codes to strings the
    /// user can act on.
    internal string ErrorText(Exception ex) => ShellErrors.Text(Strings, ex);

    /// Single-shot probe: every keystroke restarts it, and the probe runs after
    /// the text has been quiet for a beat.
    private void QueueProbe(Action probe)
    {
        // The pending timer is stopped so its Tick never fires. Only the newest probe runs: keys
        // pressed 100 ms apart give one probe, 250 ms after the last key.
        _probeTimer?.Stop();
        _probeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
        _probeTimer.Tick += (_, _) =>
        {
            // The timer is stopped and cleared before the probe runs, so a probe that calls
            // QueueProbe again starts a fresh timer.
            _probeTimer?.Stop();
            _probeTimer = null;
            probe();
        };
        _probeTimer.Start();
    }

    private string CreatePath
    {
        get
        {
            // Returns "" when the base is blank or the name fails validation. A base of
            // "C:\vaults" and a name of " work " give "C:\vaults\work".
            string baseText = CreateBaseBox.Text.Trim();
            string? name = ValidVaultFolderName(CreateVaultNameBox.Text);
            return baseText.Length != 0 && name is not null
                ? VaultPath(baseText, name) : "";
        }
    }

    private void CreateTarget_Changed(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        // Changes made before localization finishes are ignored, so filling the boxes in code does
        // not start a probe.
        if (!_startReady)
            return;
        // The dependent fields update at once, while the slower target probe waits for typing to
        // pause.
        UpdateCreateTargetFields();
        QueueProbe(ProbeCreateTarget);
    }

    private void CreateFields_Changed(object sender, System.Windows.Controls.TextChangedEventArgs e)
        => UpdateCreateEnabled();

    /// <summary>
    /// Password boxes raise a routed event instead of a text change, so a separate handler
    /// recomputes the create button.
    /// </summary>
    private void CreatePw_Changed(object sender, RoutedEventArgs e) => UpdateCreateEnabled();
}
