/*
 * The start screen's join route: a device joins a space another device holds, with its key
 * phrase. Form: the role, the phrase (and the owner password for an owner), the name and e-mail
 * the owner sees; JoinSend knocks through the spare handle. Requesting: JoinStatus is polled
 * every second until the owner's device grants or turns the request back. Granted: the user
 * picks where the space goes (VaultInspectJoinTarget says what is there), and the space is made
 * (CreateJoiningVault) or an existing copy is connected (JoinExistingVault), then opened like any
 * other.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private DispatcherTimer? _joinPoll;
    // What the grant said: the role given and the name the space goes by.
    private string _joinGrantedRole = "";
    // The phrase the request was sent with; the folder step needs it again.
    private string _joinPhrase = "";
    // The path the last target probe answered for.
    private string _joinProbedPath = "";

    private bool JoinAsOwner => JoinRoleOwner.IsChecked == true;

    /// <summary>Whether a join state ends the wait: the request was turned back or failed.</summary>
    internal static bool JoinReturnsToForm(string state) => OrgJoinDeadEnds.Contains(state) || state == "wrong-phrase";

    /// <summary>The string key that names a join state to the user.</summary>
    internal static string JoinStatusLabelKey(string state, string message) => state switch
    {
        "" => "join.status_waiting",
        // A failure may carry its own key.
        "failed" when message.Contains('.') && !message.Contains(' ') => message,
        _ => "join.status_" + state.Replace('-', '_'),
    };

    private static string JoinStatusFallback(string state) => state switch
    {
        "granted" => "승인되었습니다.",
        "denied" => "소유자의 기기가 요청을 거절했습니다.",
        "expired" => "요청이 만료되었습니다.",
        "cancelled" => "요청이 취소되었습니다.",
        "failed" => "요청이 실패했습니다.",
        "no-peers" => "소유자의 기기가 온라인이 되기를 기다리는 중…",
        "wrong-phrase" => "키 문구가 맞지 않습니다.",
        _ => "소유자의 기기가 승인하기를 기다리는 중…",
    };

    // ------------------------------------------------------------------ the form

    private void JoinRole_Changed(object sender, RoutedEventArgs e) => UpdateJoinRoleHint();

    private void JoinFields_Changed(object sender, TextChangedEventArgs e) => UpdateJoinSendEnabled();

    private void JoinPw_Changed(object sender, RoutedEventArgs e) => UpdateJoinSendEnabled();

    /// <summary>An owner proves it with the owner password; a participant is approved by the owner.</summary>
    private void UpdateJoinRoleHint()
    {
        if (JoinRoleOwner.IsChecked != true && JoinRoleParticipant.IsChecked != true)
            JoinRoleParticipant.IsChecked = true;
        var s = Strings;
        var owner = JoinAsOwner;
        JoinRoleHint.Text = owner
            ? s["join.role_owner_hint", "스페이스의 소유자 비밀번호로 소유자로 참여합니다."]
            : s["join.role_participant_hint", "소유자의 기기가 요청을 승인합니다."];
        JoinOwnerPwPanel.Visibility = owner ? Visibility.Visible : Visibility.Collapsed;
        JoinNameOwnerHint.Visibility = owner ? Visibility.Visible : Visibility.Collapsed;
        UpdateJoinSendEnabled();
    }

    private void UpdateJoinSendEnabled()
    {
        JoinSendBtn.IsEnabled = !_startBusy && _joinPhase == JoinPhase.Form
            && JoinPhraseBox.Text.Trim().Length > 0
            && JoinNameBox.Text.Trim().Length > 0
            && NormalizedEmail(JoinEmailBox.Text) != null
            && (!JoinAsOwner || JoinOwnerPwBox.Password.Length > 0);
    }

    /// <summary>Sends the join request and waits for the owner's device.</summary>
    private async void JoinSend_Click(object sender, RoutedEventArgs e)
    {
        if (!JoinSendBtn.IsEnabled || _startBusy || _joinPhase != JoinPhase.Form) return;
        if (RefuseOverCap() || RefuseWhileOrgJoinRuns()) return;
        var phrase = JoinPhraseBox.Text.Trim();
        var ownerPassword = JoinAsOwner ? JoinOwnerPwBox.Password : "";
        var name = JoinNameBox.Text.Trim();
        var email = NormalizedEmail(JoinEmailBox.Text) ?? "";
        var account = PickedAccount(JoinAccountCombo);
        var deviceName = DeviceDisplayName;
        var app = _pending;
        ShowLockError(null);
        SetStartEnabled(false);
        ShowLockBusy(Strings["join.sending", "요청을 보내는 중…"]);
        try
        {
            await Task.Run(() =>
            {
                if (account != null) app.SetJoinAccount(account);
                app.JoinSend(phrase, ownerPassword, email, name, deviceName, new NoDiscovery());
            });
            _joinPhrase = phrase;
            SetJoinPhase(JoinPhase.Requesting);
            ShowJoinStatus("", "", false);
            StartJoinPoll();
        }
        catch (Exception ex) { ShowLockError(ErrorText(ex)); }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }

    private void JoinCancel_Click(object sender, RoutedEventArgs e)
    {
        CancelJoinRequest();
        SetJoinPhase(JoinPhase.Form);
    }

    /// <summary>Withdraws a request that is out or granted and not yet used.</summary>
    private void CancelJoinRequest()
    {
        StopJoinPoll();
        if (_joinPhase == JoinPhase.Form) return;
        try { _pending.JoinCancel(); } catch { }
    }

    /// <summary>One of the three steps shows: the form, the wait, or the folder.</summary>
    private void SetJoinPhase(JoinPhase phase)
    {
        _joinPhase = phase;
        if (phase != JoinPhase.Requesting) StopJoinPoll();
        JoinFormPanel.Visibility = phase == JoinPhase.Granted ? Visibility.Collapsed : Visibility.Visible;
        JoinFormPanel.IsEnabled = phase == JoinPhase.Form;
        JoinWaitPanel.Visibility = phase == JoinPhase.Requesting ? Visibility.Visible : Visibility.Collapsed;
        JoinFolderPanel.Visibility = phase == JoinPhase.Granted ? Visibility.Visible : Visibility.Collapsed;
        if (phase == JoinPhase.Form)
        {
            _joinGrantedRole = "";
            JoinStatusText.Visibility = Visibility.Collapsed;
        }
        if (phase == JoinPhase.Granted) UpdateJoinPath();
        UpdateJoinSendEnabled();
        UpdateDefaultButtons();
    }

    private void ShowJoinStatus(string state, string message, bool failed)
    {
        JoinStatusText.Text = Strings[JoinStatusLabelKey(state, message), JoinStatusFallback(state)];
        JoinStatusText.Foreground = failed ? InfoError : InfoMuted;
        JoinStatusText.Visibility = Visibility.Visible;
    }

    private void StartJoinPoll()
    {
        StopJoinPoll();
        var polling = false;
        _joinPoll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        _joinPoll.Tick += (_, _) =>
        {
            if (polling || _joinPhase != JoinPhase.Requesting) return;
            polling = true;
            try
            {
                JoinStatusFfi status;
                try { status = _pending.JoinStatus(); }
                catch { return; }
                if (status.state == "granted")
                {
                    _joinGrantedRole = status.role;
                    _joinGrantedVaultName = status.vaultName;
                    _joinGrantedUserName = status.userName;
                    _joinAsksName = status.vaultName.Trim().Length == 0;
                    ShowJoinStatus(status.state, status.message, false);
                    SetJoinPhase(JoinPhase.Granted);
                    return;
                }
                if (JoinReturnsToForm(status.state))
                {
                    CancelJoinRequest();
                    SetJoinPhase(JoinPhase.Form);
                    ShowJoinStatus(status.state, status.message, true);
                    return;
                }
                ShowJoinStatus(status.state, status.message, false);
            }
            finally { polling = false; }
        };
        _joinPoll.Start();
    }

    private void StopJoinPoll()
    {
        _joinPoll?.Stop();
        _joinPoll = null;
    }

    // ------------------------------------------------------------------ the folder step

    private void JoinChangeBase_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new Microsoft.Win32.OpenFolderDialog { Title = Strings["lockscreen.choose_folder", "폴더 선택…"] };
        if (Directory.Exists(_joinBase)) dlg.InitialDirectory = _joinBase;
        if (dlg.ShowDialog(this) != true) return;
        _joinBase = dlg.FolderName;
        UpdateJoinPath();
    }

    private void JoinFallbackName_Changed(object sender, TextChangedEventArgs e) => UpdateJoinPath();

    private void JoinFolderName_Changed(object sender, TextChangedEventArgs e) => ApplyJoinFolderFields();

    private void JoinFolderPw_Changed(object sender, RoutedEventArgs e) => ApplyJoinFolderFields();

    /// <summary>The folder the joined space goes to: the base and the granted name, or the name typed for it.</summary>
    private string JoinPath
    {
        get
        {
            var name = ValidVaultFolderName(_joinGrantedVaultName) ?? ValidVaultFolderName(JoinFallbackNameBox.Text);
            return _joinBase.Trim().Length > 0 && name != null ? VaultPath(_joinBase.Trim(), name) : "";
        }
    }

    /// <summary>Shows where the space goes and asks the core what is there when the place changes.</summary>
    private void UpdateJoinPath()
    {
        var s = Strings;
        JoinBaseText.Text = _joinBase;
        var fixedName = ValidVaultFolderName(_joinGrantedVaultName);
        JoinFixedNameText.Text = fixedName ?? "";
        JoinFixedNameText.Visibility = fixedName != null ? Visibility.Visible : Visibility.Collapsed;
        JoinFallbackNameBox.Visibility = fixedName == null ? Visibility.Visible : Visibility.Collapsed;
        JoinVaultNameHint.Text = s["join.vault_name_hint", "스페이스의 원래 이름은 여기서 폴더 이름이 될 수 없어, 폴더는 이 이름을 받습니다."];
        JoinVaultNameHint.Visibility = fixedName == null && _joinGrantedVaultName.Trim().Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        var typed = JoinFallbackNameBox.Text;
        JoinNameInvalidMsg.Visibility = fixedName == null && typed.Trim().Length > 0 && ValidVaultFolderName(typed) == null
            ? Visibility.Visible : Visibility.Collapsed;
        JoinNeedNamePanel.Visibility = _joinAsksName ? Visibility.Visible : Visibility.Collapsed;
        var path = JoinPath;
        JoinPathMsg.Text = path.Length == 0 ? "" : s["create.vault_path", "만들 위치: {path}", ("path", path)];
        if (path != _joinProbedPath)
        {
            _joinTarget = "";
            _joinTargetWrap = "";
            _joinProbedPath = "";
            JoinTargetMsg.Visibility = JoinCloudMsg.Visibility = Visibility.Collapsed;
            if (_startReady && _joinPhase == JoinPhase.Granted && path.Length > 0) QueueProbe(ProbeJoinTarget);
        }
        ApplyJoinFolderFields();
    }

    /// <summary>Asks what is at the join path (VaultInspectJoinTarget), whether a cloud syncs it and how a space there opens.</summary>
    private async void ProbeJoinTarget()
    {
        var path = JoinPath;
        var phrase = _joinPhrase;
        if (path.Length == 0) return;
        var (target, cloud, wrap) = await Task.Run(() => (
            SafeProbe(() => QuanotroFfiMethods.VaultInspectJoinTarget(path, phrase)) ?? "",
            SafeProbe(() => QuanotroFfiMethods.VaultCloudFolderKind(path)) ?? "",
            SafeProbe(() => QuanotroFfiMethods.VaultWrapKind(path)) ?? ""));
        if (JoinPath != path || _joinPhase != JoinPhase.Granted) return;
        _joinTarget = target;
        _joinTargetWrap = wrap;
        _joinProbedPath = path;
        var fields = SecurityRules.FolderStepFields(target, _joinGrantedRole, wrap);
        SetProbeMessage(JoinTargetMsg, target is "same_group" or "other_group" or "not_empty" ? "join.target_" + target : "",
            fields == FolderFields.Blocked);
        SetProbeMessage(JoinCloudMsg, CloudFolderMessageKey(cloud), false);
        ApplyJoinFolderFields();
    }

    /// <summary>Which password the folder step asks, and whether the space can go there now.</summary>
    private void ApplyJoinFolderFields()
    {
        var path = JoinPath;
        var probed = path.Length > 0 && _joinProbedPath == path;
        var fields = SecurityRules.FolderStepFields(_joinTarget, _joinGrantedRole, _joinTargetWrap);
        JoinNoPwPanel.Visibility = probed && _joinTarget == "same_group" && fields == FolderFields.NoPassword
            ? Visibility.Visible : Visibility.Collapsed;
        JoinExistingPwPanel.Visibility = probed && fields == FolderFields.ExistingVaultPassword
            ? Visibility.Visible : Visibility.Collapsed;
        JoinFinishBtn.IsEnabled = !_startBusy && _joinPhase == JoinPhase.Granted && probed
            && fields != FolderFields.Blocked
            && (fields != FolderFields.ExistingVaultPassword || JoinExistingPwBox.Password.Length > 0)
            && (!_joinAsksName || JoinFolderNameBox.Text.Trim().Length > 0);
    }

    /// <summary>Makes the joined space at the chosen folder, or connects the copy already there, and opens it.</summary>
    private async void JoinFinish_Click(object sender, RoutedEventArgs e)
    {
        if (!JoinFinishBtn.IsEnabled || _startBusy || _joinPhase != JoinPhase.Granted) return;
        if (RefuseOverCap()) return;
        var s = Strings;
        var path = JoinPath;
        var phrase = _joinPhrase;
        var fields = SecurityRules.FolderStepFields(_joinTarget, _joinGrantedRole, _joinTargetWrap);
        var existing = _joinTarget == "same_group";
        var name = _joinGrantedUserName.Length > 0 ? _joinGrantedUserName : JoinNameBox.Text.Trim();
        var email = NormalizedEmail(JoinEmailBox.Text) ?? "";
        var spaceName = _joinAsksName ? JoinFolderNameBox.Text.Trim() : "";
        var account = PickedAccount(JoinAccountCombo);
        var password = fields switch
        {
            FolderFields.ExistingVaultPassword => JoinExistingPwBox.Password,
            FolderFields.ReuseOwnerPassword => JoinOwnerPwBox.Password,
            _ => "",
        };
        var app = _pending;
        ShowLockError(null);
        SetStartEnabled(false);
        ShowLockBusy(s["lockscreen.opening", "여는 중…"]);
        try
        {
            if (existing)
            {
                // A copy of this space that opens with the device's key asks Windows Hello first.
                if (fields == FolderFields.NoPassword)
                {
                    await DeviceAuth.Authenticate(this, s["security.unlock_device_reason", "스페이스 열기"]);
                    _deviceUnlockAllowed = true;
                }
                await Task.Run(() => app.JoinExistingVault(path, password));
            }
            else
            {
                await Task.Run(() =>
                {
                    Directory.CreateDirectory(path);
                    app.CreateJoiningVault(path, password, phrase);
                });
            }
            // The grant is used: nothing is left to withdraw.
            _joinPhase = JoinPhase.Form;
            StopJoinPoll();
            SessionAfterOpening(app, path);
            var id = _activeVaultId ?? "";
            if (password.Length == 0) _deviceWrappedIds.Add(id);
            if (spaceName.Length > 0)
                try { _vaults.SetAppearance(id, spaceName, null, null); } catch { }
            var deviceName = DeviceDisplayName;
            _ = Task.Run(() =>
            {
                try { app.VaultAdoptIdentity(name, email, deviceName, PlatformTag); } catch { }
            });
            AdoptAsDefaultAuthorIfUnset(name);
            if (account != null) LinkActiveSpace(account);
            ReloadRegistry();
            FinishUnlock(true, password.Length > 0 ? password : null, true);
            BringUpBackgroundSessions();
            // The joined copy shows the owner key's fingerprint to compare with the owner's device.
            _ = ShowJoinFingerprintNotice(id);
        }
        catch (Exception ex) { ShowLockError(ErrorText(ex)); }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }
}
