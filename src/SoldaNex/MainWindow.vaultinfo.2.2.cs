using System.Collections.Concurrent;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    private void BuildAccountRow(StackPanel section, VaultSession session)
    {
        var s = Strings;
        var app = DeviceApp;
        var id = session.VaultId;
        var info = AccountsNow;
        var link = VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(id)) ?? "");
        if (info.Accounts.Count == 0 && link.Kind == "unset") return;
        var owned = SafeBool(() => app.IsOrgVault(id));
        // 소유자/관리자 본인은 본체에서 계정을 바꾸지 않는다 — 잠금만 풀어 모드를 조용히 뒤집으면
        // 누구도 따를 수 없는 상태가 된다.
        var phrase0 = SafeStr(() => session.App.VaultKeyPhrase()) ?? "";
        var ownerLocked = owned || (OrgInfoForVault(id) is { IsAdmin: true } org && org.ShareByPhrase(phrase0) != null);

        var line = new DockPanel { Margin = new Thickness(0, 0, 0, 2) };
        var label = new TextBlock { Text = s["accounts.space_row", "계정"], Width = 130, Foreground = InfoMuted, VerticalAlignment = VerticalAlignment.Center };
        DockPanel.SetDock(label, Dock.Left);
        line.Children.Add(label);
        var picker = new ComboBox { MinWidth = 240, HorizontalAlignment = HorizontalAlignment.Left, IsEnabled = !ownerLocked };
        foreach (var acct in info.Accounts)
            picker.Items.Add(new RolePick(acct.Email, acct.Email == info.DefaultEmail ? $"{acct.Email} ({s["accounts.default", "기본 계정"]})" : acct.Email));
        picker.Items.Add(new RolePick("", s["accounts.none", "계정 없음(이 기기에만)"]));
        if (link.Kind == "linked" && info.Account(link.Email) == null)
            picker.Items.Add(new RolePick(link.Email, link.Email));
        var selection = link.PickerSelection(info.DefaultEmail);
        picker.SelectedItem = picker.Items.OfType<RolePick>().FirstOrDefault(p => p.Wire == selection);
        line.Children.Add(picker);
        section.Children.Add(line);
        section.Children.Add(InfoCaption(s[ownerLocked ? "accounts.org_fixed" : "accounts.space_hint", ""], null));
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        section.Children.Add(error);
        picker.SelectionChanged += (_, _) =>
        {
            if (picker.SelectedItem is not RolePick pick || pick.Wire == selection) return;
            error.Visibility = Visibility.Collapsed;
            try
            {
                ApplyingAccountChange(() =>
                {
                    // 미설정 상태에서 기본 계정을 고르면 따로 저장하지 않는다.
                    if (link.Kind == "unset" && pick.Wire == info.DefaultEmail) return;
                    app.VaultSetAccount(id, pick.Wire);
                });
                selection = pick.Wire;
                link = VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(id)) ?? "");
                _viProGate?.Invoke();
            }
            catch (Exception ex)
            {
                ShowError(error, ErrorText(ex));
                picker.SelectedItem = picker.Items.OfType<RolePick>().FirstOrDefault(p => p.Wire == selection);
            }
        };
    }

    private void RefreshVaultInfoSync()
    {
        var id = _vaultInfoId;
        if (id == null || _viSyncStatus == null) return; // 정보 화면이 닫혀 있는 중
        var session = PageSession(id);
        if (session == null) return;
        var status = session.SyncFull;
        _viProGate?.Invoke();
        var s = Strings;
        if (_viWanStatus != null) _viWanStatus.Text = s[WanStatusKey(session.WanPeerStatus), session.WanPeerStatus];
        if (_viHostLinkStatus != null) _viHostLinkStatus.Text = s[WanStatusKey(session.WanHostStatus), session.WanHostStatus];
        var engine = status?.status ?? "";
        var running = status?.running ?? (session.SyncLanOn || session.SyncWanOn);
        if (_viSyncStatus != null)
            _viSyncStatus.Text = session.SyncStartError is { Length: > 0 } error
                ? s["sync.start_failed_prefix", "시작 실패 — " + error, ("error", error)]
                : s[SyncStatusKey(engine, running), engine];
        ApplyStatusVisibility(_viLanOn);
        if (_viDevices == null) return;
        var devices = status?.devices ?? [];
        _viDevices.Children.Clear();
        foreach (var dev in devices)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2), Width = 420, HorizontalAlignment = HorizontalAlignment.Left };
            var info = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            info.Children.Add(new TextBlock { Text = s[dev.transport == "relayed" ? "settings.sync_transport_relayed" : "settings.sync_transport_lan", dev.transport], FontSize = 11, Foreground = InfoMuted, Margin = new Thickness(0, 0, 8, 0) });
            info.Children.Add(new TextBlock { Text = s[$"settings.sync_state_{dev.state}", dev.state], FontSize = 11 });
            DockPanel.SetDock(info, Dock.Right);
            row.Children.Add(info);
            var names = new StackPanel();
            names.Children.Add(new TextBlock { Text = !string.IsNullOrEmpty(dev.name) ? dev.name : dev.deviceId, TextTrimming = TextTrimming.CharacterEllipsis });
            if (dev.lastSyncAt is { } secs)
                names.Children.Add(new TextBlock { Text = DateTimeOffset.FromUnixTimeSeconds((long)secs).LocalDateTime.ToString("g", CultureInfo.CurrentCulture), FontSize = 11, Foreground = InfoMuted });
            if (dev.needsUpdate)
                names.Children.Add(new TextBlock { Text = s["sync.device_needs_update"], FontSize = 11, Foreground = Brushes.DarkOrange, TextWrapping = TextWrapping.Wrap });
            row.Children.Add(names);
            _viDevices.Children.Add(row);
        }
        if (_viNoDevices != null) _viNoDevices.Visibility = devices.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private static string SyncStatusKey(string status, bool running)
    {
        return status switch
        {
            "idle" => "settings.sync_status_idle",
            "syncing" => "settings.sync_status_syncing",
            "local-network-denied" => "settings.sync_status_denied",
            "firewall-suspected" => "settings.sync_status_firewall",
            "" => running ? "settings.sync_status_idle" : "settings.sync_status_off",
            _ => status,
        };
    }

    private static string WanStatusKey(string status)
    {
        return status switch
        {
            "off" => "settings.sync_wan_status_off",
            "direct" => "settings.sync_wan_status_direct",
            "relayed" => "settings.sync_wan_status_relayed",
            "waiting" => "settings.sync_wan_status_waiting",
            "server-unreachable" => "settings.sync_wan_status_unreachable",
            "not-entitled" => "settings.sync_wan_status_not_authorized",
            _ => status,
        };
    }

    internal static string HostStatusKey(string status)
    {
        return status switch
        {
            "off" => "settings.host_status_off",
            "mapping" => "settings.host_status_mapping",
            "mapped" => "settings.host_status_mapped",
            "no-upnp" => "settings.host_status_no_upnp",
            "double-nat" => "settings.host_status_double_nat",
            _ => status,
        };
    }

    private void BuildPhraseSection(StackPanel root, VaultSession session)
    {
        // 동기화 키 문구 — 새 기기가 이 문구 하나로 이 스페이스에 합류한다.
        var s = Strings;
        var phrase = SafeStr(() => session.App.VaultKeyPhrase());
        if (string.IsNullOrEmpty(phrase)) return;
        var host = InfoSection(root, s["settings.vault_phrase", "동기화 키 문구"]);
        var row = new DockPanel { Width = 420, HorizontalAlignment = HorizontalAlignment.Left };
        var copy = new Button { Content = s["settings.vault_phrase_copy", "복사"], Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0) };
        DockPanel.SetDock(copy, Dock.Right);
        row.Children.Add(copy);
        row.Children.Add(new TextBox { Text = phrase, IsReadOnly = true, Padding = new Thickness(4), FontFamily = new FontFamily("Consolas") });
        host.Children.Add(row);
        var copied = InfoCaption(s["settings.vault_phrase_copied", "키 문구를 복사했습니다."], InfoOk);
        copied.Visibility = Visibility.Collapsed;
        host.Children.Add(copied);
        host.Children.Add(InfoCaption(s["settings.vault_phrase_hint"], null));
        copy.Click += (_, _) =>
        {
            try { Clipboard.SetText(phrase); copied.Visibility = Visibility.Visible; }
            catch { /* 클립보드 점유 — 다시 시도하면 됨 */ }
        };
    }

    private static bool IdentityDeferred(QuanotroApp app)
    {
        try { return app.VaultIdentityDeferred() && app.VaultLocalIdentity() == null; }
        catch { return false; }
    }

    private void BuildShareSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var section = InfoSection(root, s["identity.share_title", "다른 기기와 함께 쓰기"]);
        section.Children.Add(InfoCaption(s["identity.share_body"], null));
        var name = NamedInput(s["identity.name", "이름"], SettingsFor(session).GetString("default_author", ""));
        var email = NamedInput(s["identity.email", "이메일"], "");
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        var start = new Button { Content = s["identity.share_start", "기록하고 동기화 켜기"], Padding = new Thickness(14, 4, 14, 4), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 10, 0, 0) };
        var busy = false;
        void Enablement() => start.IsEnabled = !busy && name.Text.Trim().Length > 0 && email.Text.Trim().IndexOf('@') > 0
            && ScopeFields.VaultScopePattern(EntryByVaultId(session.VaultId)?.name ?? "").IsNone;
        name.TextChanged += (_, _) => Enablement();
        email.TextChanged += (_, _) => Enablement();
        Enablement();
        section.Children.Add(start);
        section.Children.Add(error);
        start.Click += async (_, _) =>
        {
            var cur = session.App;
            var n = name.Text.Trim();
            var mail = email.Text.Trim();
            busy = true;
            Enablement();
            ShowError(error, null);
            try
            {
                await Task.Run(() => cur.SetVaultIdentity(n, mail));
                ApplyVaultSync(session);
                OnSyncLifecycle();
                if (PageSession(_vaultInfoId ?? "")?.VaultId == session.VaultId) ShowVaultInfoPage();
            }
            catch (Exception ex)
            {
                busy = false;
                Enablement();
                ShowError(error, ErrorText(ex));
            }
        };
    }

    private void BuildSyncIgnoreSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var app = session.App;
        var section = InfoSection(root, s["settings.sync_ignore", "동기화 제외 목록"]);
        section.Children.Add(InfoCaption(s["settings.sync_ignore_hint"], null));
        var patterns = SafeQuery(() => app.SyncIgnorePatterns());
        var box = new TextBox
        {
            Text = patterns == null ? "" : string.Join("\n", patterns),
            IsEnabled = patterns != null,
            AcceptsReturn = true,
            Height = 110,
            Width = 420,
            HorizontalAlignment = HorizontalAlignment.Left,
            FontFamily = new FontFamily("Consolas"),
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Padding = new Thickness(4),
        };
        // 포커스를 잃을 때 저장(글자마다 쓰면 보류 항목이 매번 다시 만들어진다) +
        // 변경됐을 때만 저장해 같은 값을 되쓰지 않는다 — 저장 단위 하나는 "실제 바꾼 순간".
        var stored = patterns ?? [];
        box.LostFocus += (_, _) =>
        {
            if (patterns == null) return;
            var now = box.Text.Replace("\r", "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (now.SequenceEqual(stored)) return;
            try { app.SetSyncIgnorePatterns(now); stored = now; }
            catch (Exception ex) { MessageBox.Show(this, ErrorText(ex), s["settings.sync_ignore", "동기화 제외 목록"]); }
        };
        section.Children.Add(box);
        var defaults = SafeQuery(() => string.Join(", ", app.SyncIgnoreDefaults())) ?? "";
        section.Children.Add(InfoCaption(s["settings.sync_ignore_defaults_label", "항상 제외(시스템 파일):"] + " " + defaults, null));
    }

    private void BuildSecuritySections(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var vaultId = session.VaultId;
        var host = new StackPanel();
        root.Children.Add(host);
        var changeHost = new StackPanel { Visibility = Visibility.Collapsed };
        root.Children.Add(changeHost);
        BuildSpacePasswordChange(changeHost, vaultId);
        _viSecurityRender = () =>
        {
            // 같은 시각·무대·스코프의 계산은 한 번(체크는 시각 없이 따로 캐시).
            WarnScope.BeginFace();
            host.Children.Clear();
            changeHost.Visibility = Visibility.Collapsed;
            var info = SafeQuery(() => DeviceApp.Vaults().FirstOrDefault(v => v.vaultId == vaultId));
            if (info == null) return;
            SpacePasswordChangeView? change = null;
            SpaceSecurityActivity.Render(
                host,
                info.securityPolicy,
                info.strongestSecurityMode,
                WarnScope.Due,
                s["display.use", "사용"],
                onShow: c =>
                {
                    ClearSpacePasswordChange();
                    changeHost.Children.Clear();
                    change = SpacePasswordChangeView.BuildContent(
                        changeHost,
                        DeviceApp,
                        vaultId,
                        s["security.change_title"],
                        s["security.change_old"],
                        s["security.change_new"],
                        s["security.change_confirm"],
                        s["security.change_note"],
                        api: ShellApi,
                        mainWindow: this);
                    _changeSpacePasswordPanel = changeHost;
                    _changeSpacePasswordCancel = c;
                    _changeSpacePasswordView = change;
                    changeHost.Visibility = Visibility.Visible;
                    change.FocusInitialInput();
                },
                onWarnGate: v =>
                {
                    if (!WarnScope.MayWarn(SafeStr(() => SelectedVaultId), NavStage())) return false;
                    ShowOwnedWarning($"s:{vaultId}", v, s["security.warn_title"], s["security.warn_observed"]);
                    return true;
                });
        };
        _viSecurityRender();
    }

    private void BuildSpacePasswordChange(StackPanel host, string vaultId)
    {
        var s = Strings;
        var section = InfoSection(host, s["security.change_title", "스페이스 비밀번호 변경"]);
        var oldPw = SpaceSecurityActivity.PasswordInput(s["security.change_old", "현재 스페이스 비밀번호"]);
        var newPw = SpaceSecurityActivity.PasswordInput(s["security.change_new", "새 스페이스 비밀번호"]);
        var confirmPw = SpaceSecurityActivity.PasswordInput(s["security.change_confirm", "새 스페이스 비밀번호 확인"]);
        section.Children.Add(InfoCaption(s["security.change_note"], null));
        var change = new Button
        {
            Content = s["security.change_title", "스페이스 비밀번호 변경"],
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            IsEnabled = false,
        };
        section.Children.Add(change);
        TextBlock msg = InfoCaption("", null);
        msg.Visibility = Visibility.Collapsed;
        section.Children.Add(msg);
        var busy = false;
        void Enablement() => change.IsEnabled = !busy && SpaceSecurityActivity.IsValidPassword(oldPw.Password)
            && SpaceSecurityActivity.IsValidPassword(newPw.Password);
        oldPw.PasswordChanged += (_, _) => Enablement();
        newPw.PasswordChanged += (_, _) => Enablement();
        change.Click += async (_, _) =>
        {
            if (busy) return;
            if (!string.Equals(newPw.Password, confirmPw.Password, StringComparison.Ordinal))
            { ShowError(msg, s["security.error.confirm"]); return; }
            busy = true;
            Enablement();
            // autofill은 확정 전 반쪽짜리 글자를 넘길 수 있다 — 짧은 안내로 마친다.
            var old = oldPw.Password;
            if (!SpaceSecurityActivity.IsValidPassword(old))
            { busy = false; Enablement(); ShowError(msg, s["security.editing_hint"]); return; }
            ShowError(msg, null);
            try
            {
                await Task.Run(() => SpaceSecurityActivity.RekeyLocal(DeviceApp, vaultId, old, newPw.Password));
                ShowVaultInfoPage();
            }
            catch (Exception ex)
            {
                busy = false;
                Enablement();
                ShowError(msg, ex.Message);
            }
        };
    }

    /// 정보 화면에 떠 있는 스페이스의 보안이 바뀌면 보안·사용자 부분을 다시 그린다.
    private void VaultInfoSecurityChanged(string vaultId)
    {
        if (vaultId != _vaultInfoId) return;
        _viSecurityRender?.Invoke();
        _viUsersReload?.Invoke();
    }

    private void BuildRemoveSection(StackPanel root, VaultEntryFfi entry)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_remove", "이 기기에서 제거"]);
        var removeBtn = new Button
        {
            Content = s["settings.vaultinfo_remove_button", "제거"],
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            Foreground = Brushes.Firebrick,
            // 스페이스 복사가 진행 중이면 제거를 잠근다.
            IsEnabled = _vaultCopiesRunning == 0,
        };
        var id = entry.vaultId;
        removeBtn.Click += (_, _) => ConfirmRemoveVault(id);
        section.Children.Add(removeBtn);
    }

    private void BuildIntegritySection(StackPanel root, VaultSession session, VaultEntryFfi entry, int gen)
    {
        var s = Strings;
        var section = InfoSection(root, s["integrity.title", "스페이스 무결성 검사"]);
        section.Children.Add(InfoCaption(s["integrity.hint", "이 기기에 있는 스페이스의 목록(manifest)·노트 파일·동기화 기록이 서로 맞는지 읽기만 하며 검사합니다. 아무것도 바꾸거나 고치지 않습니다."], null));
        var runBtn = new Button { Content = s["integrity.run", "검사"], Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left };
        section.Children.Add(runBtn);
        var tidyStatus = InfoCaption("", null);
        tidyStatus.Visibility = Visibility.Collapsed;
        section.Children.Add(tidyStatus);
        var results = new StackPanel { Margin = new Thickness(0, 8, 0, 0) };
        section.Children.Add(results);
        var app = session.App;
        var spaceName = VaultDisplayName(entry);
        void ShowTidyStatus(string text)
        {
            tidyStatus.Text = text;
            tidyStatus.Visibility = Visibility.Visible;
        }
        Func<Task>? check = null;
        runBtn.Click += (_, _) => check!();
        check = async () =>
        {
            runBtn.IsEnabled = false;
            ShowTidyStatus(s["integrity.running"]);
            _pendingOps.Add(() => { runBtn.IsEnabled = true; check(); });
            IntegrityReport report;
            try { report = await Task.Run(() => app.IntegrityReport()); }
            catch (Exception ex)
            {
                ShowTidyStatus(ex.Message);
                runBtn.IsEnabled = true;
                _pendingOps.TryTake(out _);
                return;
            }
            if (gen != _vaultInfoGen) { _pendingOps.TryTake(out _); return; }
            results.Children.Clear();

            if (report.items.Length == 0)
            {
                var ok = InfoCaption(s.S("integrity.all_ok", ("space", spaceName)), InfoOk);
                results.Children.Add(ok);
                ShowTidyStatus(s.S("integrity.toast_ok", ("space", spaceName)));
                runBtn.IsEnabled = true;
                _pendingOps.TryTake(out _);
                return;
            }

            static string Field(string k, string v) => $"{k}: {(string.IsNullOrEmpty(v) ? "-" : v)}";
            var lines = report.items.Select(issue =>
            {
                var fields = issue.fields.Select(f => Field(f.key, f.value)).ToArray();
                return s.S("integrity.issue_item", ("reason", s[issue.reasonKey]),
                    ("path", string.Join(", ", issue.paths)),
                    ("detail", fields.Length == 0 ? "-" : string.Join(" / ", fields)));
            });
            results.Children.Add(InfoCaption(string.Join("\n", lines), InfoError));

            var copyLast = s.S("integrity.issue_item", ("reason", s[report.items[^1].reasonKey]), ("path", ""), ("detail", "-"));
            ShowTidyStatus(s.S("integrity.toast_issues", ("space", spaceName), ("count", report.skipped.Length), ("bad", report.items.Length), ("reason", s[report.items[0].reasonKey])));
            ToastCopy(s.S("integrity.toast_issues", ("space", spaceName), ("count", report.skipped.Length), ("bad", report.items.Length), ("reason", s[report.items[0].reasonKey])), copyLast);
            runBtn.IsEnabled = true;
            _pendingOps.TryTake(out _);
        };
    }
}
