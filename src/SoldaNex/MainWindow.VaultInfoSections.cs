/*
 * Builds the sections of the per-space info card as WPF controls in code, and refreshes the parts
 * that change later. Each Build method adds a titled section to a root StackPanel. It wires its
 * handlers as closures over local state and reads or writes through the space's QuanotroApp or the
 * device app. Window fields carry state across calls: _vaultInfoId names the shown space, _viLanOn
 * holds the last LAN flag, and _viProGate, _viSecurityRender and _viUsersReload let later
 * refreshes redraw parts in place. RefreshVaultInfoSync and VaultInfoSecurityChanged need the
 * builders to have run, because they do nothing while their controls or delegates are null.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>
    /// The flag is stored before the null check, so a call that comes before the row exists still
    /// takes effect when RefreshVaultInfoSync reapplies _viLanOn. The row shows when LAN sync is on
    /// or when the shown session recorded a start error, so the failure text stays visible while
    /// sync is off. For example, lanOn false with SyncStartError "x" still shows the row.
    /// </summary>
    private void ApplyStatusVisibility(bool lanOn)
    {
        _viLanOn = lanOn;
        if (_viStatusRow == null) return;
        var vi = _vaultInfoId != null ? PageSession(_vaultInfoId) : null;
        var running = lanOn || ((vi?.SyncStartError?.Length ?? 0) > 0);
        _viStatusRow.Visibility = running ? Visibility.Visible : Visibility.Collapsed;
    }
    /// <summary>
    /// A parse exception, a missing key, a null value or a non-boolean value all end in false
    /// instead of an exception.
    /// </summary>
    private static bool ProEntitled(QuanotroApp app)
    {
        try { return System.Text.Json.Nodes.JsonNode.Parse(app.ProStatus())?["entitled"]?.GetValue<bool>() ?? false; }
        catch { return false; }
    }
    /// 스페이스별 "계정" 줄 — 이 스페이스가 쓸 계정을 고른다. 조직 스페이스는 고정이라 고르기를 막는다.
    private void BuildAccountRow(StackPanel section, VaultSession session)
    {
        var s = Strings;
        var app = DeviceApp;
        var vid = session.VaultId;
        var info = AccountsNow;
        // A throwing or null state call becomes "" before parsing.
        var link = VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(vid)) ?? "");
        // The row is skipped only when there are no accounts and the space was never linked. A
        // space that is still linked shows even with an empty account list.
        if (info.Accounts.Count == 0 && link.Kind == "unset") return;
        var isOrg = SafeBool(() => app.IsOrgVault(vid));
        var phrase = SafeStr(() => session.App.VaultKeyPhrase()) ?? "";
        var org = OrgInfoForVault(vid);
        // Picking is locked for org spaces, and also for an admin org that holds a share matching
        // this space's key phrase.
        var isOrgAdmin = isOrg || (org is { IsAdmin: true } && org.ShareByPhrase(phrase) != null);
        var row = new DockPanel { Margin = new Thickness(0, 0, 0, 2) };
        var label = new TextBlock { Text = s["accounts.space_row", "계정"], Width = 130,
            Foreground = InfoMuted, VerticalAlignment = VerticalAlignment.Center };
        DockPanel.SetDock(label, Dock.Left);
        row.Children.Add(label);
        var picker = new ComboBox { MinWidth = 240, HorizontalAlignment = HorizontalAlignment.Left,
                                    IsEnabled = !isOrgAdmin };
        foreach (var a in info.Accounts)
            picker.Items.Add(new RolePick(a.Email,
                a.Email == info.DefaultEmail
                    ? $"{a.Email} ({s["accounts.default", "기본 계정"]})" : a.Email));
        // The empty wire value stands for "no account"; every other item's wire value is the
        // account email.
        picker.Items.Add(new RolePick("", s["accounts.none", "계정 없음(이 기기에만)"]));
        // 고아 연결(계정이 목록에서 사라짐)도 이름으로 보인다
        if (link.Kind == "linked" && info.Account(link.Email) == null)
            picker.Items.Add(new RolePick(link.Email, link.Email));
        // selection holds the wire value now in force. The handler compares against it to ignore
        // the SelectionChanged that setting SelectedItem raises, including the revert in the catch
        // below.
        var selection = link.PickerSelection(info.DefaultEmail);
        picker.SelectedItem = picker.Items.OfType<RolePick>().FirstOrDefault(p => p.Wire == selection);
        row.Children.Add(picker);
        section.Children.Add(row);
        section.Children.Add(InfoCaption(s[isOrgAdmin ? "accounts.org_fixed" : "accounts.space_hint", ""]));
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        section.Children.Add(error);
        picker.SelectionChanged += (_, _) =>
        {
            // Returning when the pick equals selection also stops the revert from re-entering this
            // handler.
            if (picker.SelectedItem is not RolePick pick || pick.Wire == selection) return;
            error.Visibility = Visibility.Collapsed;
            try
            {
                ApplyingAccountChange(() =>
                {
                    // 지정 안 된 스페이스에서 기본 계정을 고르면 연결을 만들지 않는다
                    if (link.Kind == "unset" && pick.Wire == info.DefaultEmail) return;
                    app.VaultSetAccount(vid, pick.Wire);
                });
                // selection and link change only after the call returns without throwing. A
                // failure leaves them at the last good value, which the catch uses to put the
                // picker back.
                selection = pick.Wire;
                link = VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(vid)) ?? "");
                // Re-runs the pro gate so that gated parts reflect the new account.
                _viProGate?.Invoke();
            }
            catch (Exception ex)
            {
                ShowError(error, ErrorText(ex));
                picker.SelectedItem = picker.Items.OfType<RolePick>().FirstOrDefault(p => p.Wire == selection);
            }
        };
    }
    /// <summary>
    /// Redraws sync status and the device list from the shown session's SyncFull snapshot. It
    /// returns early while no space is shown, the status text was never built, or the session is
    /// gone.
    /// </summary>
    private void RefreshVaultInfoSync()
    {
        var id = _vaultInfoId;
        if (id == null || _viSyncStatus == null) return;
        var target = PageSession(id);
        if (target == null) return;
        var sync = target.SyncFull;
        _viProGate?.Invoke();  // 계정 행도 함께 갱신
        var s = Strings;
        if (_viWanStatus != null)
            _viWanStatus.Text = s[WanStatusKey(target.WanPeerStatus), target.WanPeerStatus];
        if (_viHostLinkStatus != null)
            _viHostLinkStatus.Text = s[HostStatusKey(target.WanHostStatus), target.WanHostStatus];
        var status = sync?.status ?? "";
        // With no snapshot, running falls back to the session's LAN or WAN flags.
        var running = sync?.running ?? (target.SyncLanOn || target.SyncWanOn);
        // A recorded start error wins over any status from the snapshot.
        _viSyncStatus.Text = target.SyncStartError is { Length: > 0 } err
            ? s["sync.start_failed_prefix", "시작 실패 — " + err, ("error", err)]
            : s[SyncStatusKey(status, running), status];
        // Reapplies the stored LAN flag so the row follows a start error that appeared without a
        // LAN change.
        ApplyStatusVisibility(_viLanOn);
        // The status texts above are already set, so a card without a device list still gets them.
        if (_viDevices == null) return;
        var devices = sync?.devices ?? System.Array.Empty<SyncDeviceFfi>();
        // The list is rebuilt from scratch on every refresh, so no row outlives a device that left
        // the snapshot.
        _viDevices.Children.Clear();
        foreach (var d in devices)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2), Width = 420, HorizontalAlignment = HorizontalAlignment.Left };
            var badges = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            // Any transport other than "relayed" uses the LAN key. A missing string falls back to
            // the raw transport.
            badges.Children.Add(new TextBlock { Text = s["settings.sync_transport_" + (d.transport == "relayed" ? "relayed" : "lan"), d.transport],
                FontSize = 11, Foreground = InfoMuted, Margin = new Thickness(0, 0, 8, 0) });
            // The key is built from the raw state, and an unknown state shows its raw text as the
            // default.
            badges.Children.Add(new TextBlock { Text = s["settings.sync_state_" + d.state, d.state], FontSize = 11 });
            DockPanel.SetDock(badges, Dock.Right);
            row.Children.Add(badges);
            var stack = new StackPanel();
            stack.Children.Add(new TextBlock { Text = d.name is { Length: > 0 } n ? n : d.deviceId, TextTrimming = TextTrimming.CharacterEllipsis });
            if (d.lastSyncAt != null)
            {
                // lastSyncAt is in Unix seconds and converts to local time. For example, 86400 is
                // one day after the epoch in UTC, shown in the local zone.
                var local = DateTimeOffset.FromUnixTimeSeconds((long)d.lastSyncAt).LocalDateTime;
                // 날짜+시간 — 시간만으로는 다른 날의 마지막 동기화와 구분되지 않는다.
                stack.Children.Add(new TextBlock { Text = local.ToString("g", System.Globalization.CultureInfo.CurrentCulture),
                    FontSize = 11, Foreground = InfoMuted });
            }
            if (d.needsUpdate) stack.Children.Add(new TextBlock { Text = s["sync.device_needs_update", ""],
                FontSize = 11, Foreground = System.Windows.Media.Brushes.DarkOrange, TextWrapping = TextWrapping.Wrap });
            row.Children.Add(stack);
            _viDevices.Children.Add(row);
        }
        // The empty-list caption shows only when the snapshot has no devices, including when there
        // is no snapshot at all.
        if (_viNoDevices != null)
            _viNoDevices.Visibility = devices.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
    }
    /// <summary>
    /// An empty status means nothing was reported, and running then picks "off" or "idle". The
    /// guarded "" arm must stay above the plain "" arm, or "off" could never be chosen. Unknown
    /// statuses pass through unchanged and serve as their own lookup key, while the caller supplies
    /// the raw status as default text.
    /// </summary>
    private static string SyncStatusKey(string status, bool running) => status switch
    {
        "idle" => "settings.sync_status_idle",
        "syncing" => "settings.sync_status_syncing",
        "local-network-denied" => "settings.sync_status_denied",
        "firewall-suspected" => "settings.sync_status_firewall",
        "" when !running => "settings.sync_status_off",
        "" => "settings.sync_status_idle",
        _ => status,
    };
    /// WAN(서버) 연결 상태 → 문구 키.
    private static string WanStatusKey(string status) => status switch
    {
        "off" => "settings.sync_wan_status_off",
        "direct" => "settings.sync_wan_status_direct",
        "relayed" => "settings.sync_wan_status_relayed",
        "waiting" => "settings.sync_wan_status_waiting",
        "server-unreachable" => "settings.sync_wan_status_unreachable",
        "not-entitled" => "settings.sync_wan_status_not_authorized",
        _ => status,
    };
    /// <summary>
    /// Unknown statuses pass through unchanged, in the same way as the other status mappers.
    /// </summary>
    internal static string HostStatusKey(string status) => status switch
    {
        "off" => "settings.host_status_off",
        "mapping" => "settings.host_status_mapping",
        "mapped" => "settings.host_status_mapped",
        "no-upnp" => "settings.host_status_no_upnp",
        "double-nat" => "settings.host_status_double_nat",
        _ => status,
    };
    /// 스페이스 키 문구 — 읽기 전용 칸과 복사 버튼.
    private void BuildPhraseSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var phrase = SafeStr(() => session.App.VaultKeyPhrase());
        // No section is added when the phrase is null, empty or its call threw.
        if (string.IsNullOrEmpty(phrase)) return;
        var section = InfoSection(root, s["settings.vault_phrase", "동기화 키 문구"]);
        var row = new DockPanel { Width = 420, HorizontalAlignment = HorizontalAlignment.Left };
        var box = new TextBox { Text = phrase, IsReadOnly = true, Padding = new Thickness(4),
                                FontFamily = new System.Windows.Media.FontFamily("Consolas") };
        var copy = new Button { Content = s["settings.vault_phrase_copy", "복사"],
                                Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0) };
        // A DockPanel fills its remaining space with the last child, so the button is docked and
        // added first and the box takes the rest of the width.
        DockPanel.SetDock(copy, Dock.Right);
        row.Children.Add(copy);
        row.Children.Add(box);
        section.Children.Add(row);
        var copied = InfoCaption(s["settings.vault_phrase_copied", "키 문구를 복사했습니다."], InfoOk);
        copied.Visibility = Visibility.Collapsed;
        section.Children.Add(copied);
        section.Children.Add(InfoCaption(s["settings.vault_phrase_hint", ""]));
        copy.Click += (_, _) =>
        {
            // The caption appears only after the clipboard write succeeds, and nothing hides it
            // again while the card lives.
            try { System.Windows.Clipboard.SetText(phrase); copied.Visibility = Visibility.Visible; }
            catch { /* 클립보드 잠김(다른 앱 보유) — 조용히 넘긴다 */ }
        };
    }
    /// 신원 만들기가 미뤄졌고 이 기기의 신원이 아직 없는 스페이스인지.
    private static bool IdentityDeferred(QuanotroApp app)
    {
        // True only when deferral is flagged and there is no local identity. Any exception from
        // either call yields false.
        try { return app.VaultIdentityDeferred() && app.VaultLocalIdentity() == null; }
        catch { return false; }
    }
    /// 섹션 "다른 기기와 함께 쓰기" — 이름·이메일을 받아 신원을 만들고 동기화를 켠다.
    private void BuildShareSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var section = InfoSection(root, s["identity.share_title", "다른 기기와 함께 쓰기"]);
        section.Children.Add(InfoCaption(s["identity.share_body", ""]));
        // The name starts from the space's default_author setting, and the email starts empty.
        var nameBox = IdentityField(section, s["identity.name", "이름"], SettingsFor(session).GetString("default_author", ""));
        var emailBox = IdentityField(section, s["identity.email", "이메일"], "");
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        var start = new Button { Content = s["identity.share_start", "기록하고 동기화 켜기"],
                                 Padding = new Thickness(14, 4, 14, 4), HorizontalAlignment = HorizontalAlignment.Left,
                                 Margin = new Thickness(0, 10, 0, 0) };
        // busy stops Validate from turning the button back on while the click is running, since
        // typing still fires TextChanged.
        bool busy = false;
        void Validate()
        {
            // The name must normalize and must also carry no leading or trailing whitespace. For
            // example, " Kim" is refused even though it would normalize. The email must normalize
            // too.
            start.IsEnabled = !busy
                && NormalizedName(nameBox.Text) != null
                && nameBox.Text.Trim() == nameBox.Text
                && NormalizedEmail(emailBox.Text) != null;
        }
        nameBox.TextChanged += (_, _) => Validate();
        emailBox.TextChanged += (_, _) => Validate();
        Validate();
        section.Children.Add(start);
        section.Children.Add(error);
        start.Click += async (_, _) =>
        {
            error.Visibility = Visibility.Collapsed;
            start.IsEnabled = false; busy = true;
            void Fail(string message) { ShowError(error, message); busy = false; Validate(); }
            var app = session.App;
            // A null result means success, and any other value is the message to show.
            var failure = await ShareIdentityAsync(app, nameBox.Text, NormalizedEmail(emailBox.Text)!);
            if (failure != null) { Fail(failure); return; }
            // Sync starts only if the card still shows this space, as checked through
            // stillCurrent. A failure shows the session's start-failure message, or the generic
            // vault-off text when there is none.
            if (!StartSyncIfVaultCurrent(session, stillCurrent: () =>
                _vaultInfoId == session.VaultId && PageSession(session.VaultId) != null))
                { Fail(SyncStartFailureMessage(session) ?? s["error.vault_off", "동기화를 켜지 못했습니다."]); return; }
            // The page is looked up again after the await. If it has moved to another space,
            // nothing is refreshed; otherwise it is rebuilt with the members and sync sections.
            if (_vaultInfoId == session.VaultId) BuildVaultInfo();
        };
    }
    /// 스페이스 동기화 제외 목록 — 한 줄에 하나, 포커스를 잃으면 적용한다.
    private void BuildSyncIgnoreSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var app = session.App;
        var section = InfoSection(root, s["settings.sync_ignore", "동기화 제외 목록"]);
        section.Children.Add(InfoCaption(s["settings.sync_ignore_hint", ""]));
        string[]? patterns;
        // A null pattern list marks a failed read, and the box is then disabled.
        try { patterns = app.SyncIgnorePatterns(); } catch { patterns = null; }
        var box = new TextBox { Text = patterns == null ? "" : string.Join("\n", patterns),
                                IsEnabled = patterns != null,
                                AcceptsReturn = true, Height = 110, Width = 420, HorizontalAlignment = HorizontalAlignment.Left,
                                FontFamily = new System.Windows.Media.FontFamily("Consolas"),
                                VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Padding = new Thickness(4) };
        // stored keeps the last list that was saved, so a focus loss with no change writes
        // nothing.
        var stored = patterns ?? System.Array.Empty<string>();
        box.LostFocus += (_, _) =>
        {
            if (patterns == null) return;  // 읽기 실패 — 빈 목록으로 덮어쓰지 않는다
            // CRs are removed, lines are trimmed and blank lines dropped. For example, "
            // *.tmp\r\n\r\nbuild/" becomes ["*.tmp", "build/"].
            var next = box.Text.Replace("\r", "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (next.SequenceEqual(stored)) return;
            // stored advances only when the write succeeds, so after an error the next focus loss
            // tries the same list again.
            try { app.SetSyncIgnorePatterns(next); stored = next; }
            catch (Exception ex) { System.Windows.MessageBox.Show(this, ErrorText(ex), s["settings.sync_ignore", "동기화 제외 목록"]); }
        };
        section.Children.Add(box);
        string defaults;
        // If reading the defaults throws, the caption still shows its label, followed by nothing.
        try { defaults = string.Join(", ", app.SyncIgnoreDefaults()); } catch { defaults = ""; }
        section.Children.Add(InfoCaption($"{s["settings.sync_ignore_defaults_label", "항상 제외(시스템 파일):"]} {defaults}"));
    }
    /// 스페이스별 "보안" 카드 — 소유자 서명과 스페이스 비밀번호 변경.
    private void BuildSecuritySections(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var vaultId = session.VaultId;
        var host = new StackPanel { Tag = s["security.section_title", "소유자 서명"] };
        root.Children.Add(host);
        var changeHost = new StackPanel { Visibility = Visibility.Collapsed, Tag = s["security.change_title", "스페이스 비밀번호 변경"] };
        root.Children.Add(changeHost);
        // The password-change section is built once and starts collapsed; the signature host's
        // redraw shows it on the owner's copy.
        BuildSpacePasswordChange(changeHost, vaultId);
        // Kept in _viSecurityRender so VaultInfoSecurityChanged can redraw the signature status
        // without rebuilding the card.
        // The owner-signature status comes from the space's security state (SecuritySection); it
        // also shows the password-change section to the owner's copy.
        _viSecurityRender = new SecuritySection
        {
            host = host, owner = this, vaultId = vaultId, changeHost = changeHost, s = s,
        }.Render;
        _viSecurityRender();
    }
    /// "스페이스 비밀번호 변경" — 현재 비밀번호와 새 비밀번호(확인 포함)를 받아 바꾼다.
    private void BuildSpacePasswordChange(StackPanel host, string vaultId)
    {
        var s = Strings;
        var section = InfoSection(host, s["security.change_title", "스페이스 비밀번호 변경"]);
        var oldPw = SecurityPasswordRow(section, s["security.change_old", "현재 스페이스 비밀번호"]);
        var newPw = SecurityPasswordRow(section, s["security.change_new", "새 스페이스 비밀번호"]);
        var confirmPw = SecurityPasswordRow(section, s["security.change_confirm", "새 스페이스 비밀번호 확인"]);
        section.Children.Add(InfoCaption(s["security.change_note", ""]));
        var change = new Button { Content = s["security.change_title", "스페이스 비밀번호 변경"],
                                  Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left,
                                  IsEnabled = false };
        section.Children.Add(change);
        var msg = InfoCaption("", null);
        msg.Visibility = Visibility.Collapsed;
        section.Children.Add(msg);
        bool busy = false;
        void Sync()
        {
            // The button needs the current and new passwords to be non-empty and no change to be
            // running. Mismatch and strength are checked on click.
            change.IsEnabled = !busy && oldPw.Password.Length > 0 && newPw.Password.Length > 0;
            SecurityPwHints(newPw, confirmPw);   // 일치/불일치 표시
        }
        oldPw.PasswordChanged += (_, _) => Sync();
        newPw.PasswordChanged += (_, _) => Sync();
        confirmPw.PasswordChanged += (_, _) => Sync();
        change.Click += async (_, _) =>
        {
            var o = oldPw.Password; var n = newPw.Password; var c = confirmPw.Password;
            var rows = new[] { oldPw, newPw, confirmPw };
            msg.Visibility = Visibility.Collapsed;
            // Checks run in order: new password present, then equal to the confirmation, then not
            // weak. Each failure focuses the field at fault and stops before any change.
            if (n.Length == 0) { ShowError(msg, s["error.new_password_required", "새 비밀번호를 입력하세요."]); FocusPassword(newPw); return; }
            if (n != c) { ShowError(msg, s["setup.password_mismatch", "비밀번호가 일치하지 않습니다."]); FocusPassword(confirmPw); return; }
            if (IsWeakSpacePassword(n)) { ShowError(msg, s["setup.password_weak", "비밀번호가 너무 짧습니다. 8자 이상으로 정하세요."]); FocusPassword(newPw); return; }
            change.IsEnabled = false; busy = true;
            // The change runs through BeginRead on the space's app. The result carries either an
            // error and a field to focus, or success.
            var app = SessionFor(vaultId)?.App ?? _app;
            var result = await BeginRead(() => ChangeSpacePassword(app, o, n, oldPw, newPw));
            // Stops before touching any control when IsGone reports true after the await.
            if (IsGone()) return;
            // On failure, busy is cleared before Sync so the button can turn back on. The rows are
            // cleared through the error-specific helper, and focus goes to the field the result
            // names.
            if (result.Err != null) { busy = false; Sync(); ShowError(msg, result.Err); ClearPasswordRowsOnError(rows); FocusPassword(result.FocusField!); return; }
            busy = false;
            Sync();
            // Success clears all three rows and returns focus to the current-password field.
            ClearPasswordRows(rows); FocusPassword(oldPw);
            Toast.Show(this, s["security.change_success", "비밀번호를 변경했습니다."],
                kind: Toast.ToastKind.Done);
        };
    }
    private void VaultInfoSecurityChanged(string vaultId)
    {
        // Acts only when the change concerns the space the card shows, then redraws the security
        // status and reloads users if those delegates are set.
        if (vaultId != _vaultInfoId) return;
        _viSecurityRender?.Invoke();
        _viUsersReload?.Invoke();
    }
    private void BuildRemoveSection(StackPanel root, VaultEntryFfi entry)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_remove", "이 기기에서 제거"]);
        var remove = new Button { Content = s["settings.vaultinfo_remove_button", "제거"],
                                  Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left,
                                  Foreground = System.Windows.Media.Brushes.Firebrick,
                                  IsEnabled = _vaultCopiesRunning == 0 };
        var id = entry.vaultId;
        // The id is captured at build time, and confirmation and removal are left to
        // ConfirmRemoveVault.
        remove.Click += (_, _) => ConfirmRemoveVault(id);
        section.Children.Add(remove);
    }
}
