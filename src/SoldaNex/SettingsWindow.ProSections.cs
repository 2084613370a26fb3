/*
 * Runs the settings window's Pro account, organisation, host, sync and backup sections. Pairing
 * opens a browser approval page that carries a device code. A DispatcherTimer then polls the FFI
 * app until that code is approved, denied or expired, and approval reloads settings, accounts and
 * the backup switch. Long FFI calls run on Task.Run while _ffiBusy is set, which makes
 * RefreshHostStatuses skip its redraw, and BeforeProWrite comes before each FFI write. Sync rows
 * live in _syncRows and are redrawn into a Grid, with internet toggles gated on entitlement;
 * backup flows from the switch to a push, then the kept list, then device statuses, with _proBusy
 * blocking overlapping pushes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal partial class SettingsWindow : Window
{
    // ──────────────── Pro/로그인 ─────────────────────────────────

    /// 승인 화면 주소 + 기기 코드 — 허용된 호스트 밖의 주소는 조합해서 열지 않는다.
    private void OpenApproval()
    {
        // A pending pair code and an absolute URL are both required; without either, nothing is
        // opened.
        if (_pairCode.Length == 0
            || !Uri.TryCreate(_pairUrl, UriKind.Absolute, out var parsed))
        {
            return;
        }

        // Only https URLs that pass UpdateChecker's host check are opened, so a server-supplied
        // URL cannot send the browser to another site.
        if (parsed.Scheme != Uri.UriSchemeHttps
            || !UpdateChecker.IsQuanotroHost(parsed))
        {
            return;
        }

        // Keeps any existing query and appends the escaped code: "?a=1" becomes "a=1&code=XYZ",
        // while an empty query gives just "code=XYZ".
        var query = parsed.Query.TrimStart('?');
        var url = new UriBuilder(parsed)
        {
            Query = (query.Length > 0 ? query + "&" : "") + "code=" + Uri.EscapeDataString(_pairCode),
        }.Uri.ToString();
        try
        {
            // UseShellExecute hands the URL to the default browser; launch failures are swallowed,
            // polling carries on and the reopen button can try again.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
        catch { }
    }

    /// <summary>
    /// Reopens the page for the same pending code without restarting the poll timer.
    /// </summary>
    private void ProPairReopen_Click(object sender, RoutedEventArgs e) => OpenApproval();

    /// <summary>
    /// Clearing _pairCode also makes any poll still awaiting the FFI call discard its result at the
    /// code comparison.
    /// </summary>
    private void ProPairCancel_Click(object sender, RoutedEventArgs e)
    {
        StopProPoll();
        _pairCode = "";
        ProMessage("");
        ApplyProState();
    }

    /// <summary>
    /// Stops any earlier timer first, so only one timer ever drives ProPollTick.
    /// </summary>
    private void StartProPoll(int seconds)
    {
        StopProPoll();
        _proPollTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromSeconds(seconds),
        };
        _proPollTimer.Tick += ProPollTick;
        _proPollTimer.Start();
    }

    private void StopProPoll()
    {
        _proPollTimer?.Stop();
        _proPollTimer = null;
    }

    private async void ProPollTick(object? sender, EventArgs e)
    {
        // _proPolling stops a new tick from starting while the previous poll is still awaited,
        // which happens when the network is slower than the interval.
        if (_proPolling || _pairCode.Length == 0 || ProApp is not { } app)
        {
            return;
        }

        _proPolling = true;
        _ffiBusy = true;
        // The code is captured so it can be compared with _pairCode after the await.
        var code = _pairCode;
        try
        {
            BeforeProWrite();
            var json = await Task.Run(() => app.ProPairPoll(code));
            // A cancel or a fresh pairing during the await changes _pairCode, so this answer
            // belongs to a code that is no longer pending.
            if (_pairCode != code)
            {
                return; // 진행 중에 취소됐다 — 결과는 무시한다.
            }

            // A missing status or any other value hits no case, so the timer keeps polling.
            var body = System.Text.Json.Nodes.JsonNode.Parse(json)?.AsObject();
            switch (JsonStr(body, "status"))
            {
                case "approved":
                    StopProPoll();
                    _pairCode = "";
                    var email = JsonStr(body, "email");
                    // Try turns a missing or non-boolean "entitled" into false.
                    var entitled = Try(() => body?["entitled"]?.GetValue<bool>() ?? false, false);
                    _settings.Reload();
                    // Reports the new account together with the snapshot taken before pairing
                    // (empty if none) and whether it was the first account.
                    Main?.AccountAdded(email, _addEffectiveBefore ?? [], _addWasFirst);
                    _selectedAccount = email;
                    ReloadAccounts();
                    // A paired account without a subscription shows the no-subscription notice,
                    // and only entitled accounts trigger an organisation refresh.
                    ProMessage(entitled ? "" : _strings["settings.pro_no_subscription", "구독이 없습니다."]);
                    ReloadBackupSwitch();
                    if (entitled)
                    {
                        RefreshOrg();
                    }

                    break;
                case "denied":
                    FinishPairing(_strings["settings.pro_pair_denied", "연결이 거부되었습니다."]);
                    break;
                case "expired":
                    FinishPairing(_strings["settings.pro_pair_expired", "승인 시간이 지났습니다. 다시 시도해 주세요."]);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Any failure in the poll or the parse ends pairing outright instead of retrying on
            // the next tick.
            StopProPoll();
            _pairCode = "";
            ProReport(ex);
            ApplyProState();
        }
        finally
        {
            // The flags are cleared in finally, so the early return for a changed code releases
            // them as well.
            _proPolling = false;
            _ffiBusy = false;
        }
    }

    /// <summary>
    /// Shared ending for the denied and expired answers; the text is shown as a warning.
    /// </summary>
    private void FinishPairing(string text)
    {
        StopProPoll();
        _pairCode = "";
        ProMessage(text, warn: true);
        ApplyProState();
    }

    // ──────────────── 조직 ───────────────────────────────────────

    private void BuildOrgSection()
    {
        // The section is rebuilt from scratch on every call and stays hidden when logged out or
        // when there is no main window.
        OrgBlock.Children.Clear();
        OrgBlock.Visibility = _pro.Logged && Main != null ? Visibility.Visible : Visibility.Collapsed;
        if (Main is not { } mw || !_pro.Logged)
        {
            return;
        }

        var res = _strings;
        OrgBlock.Children.Add(new TextBlock
        {
            Text = res["org.section", "조직"],
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 16, 0, 8),
        });
        // A null from OrgInfoFor means no organisation, which falls through to the "org.none"
        // hint.
        if (mw.OrgInfoFor(_selectedAccount) is { } org)
        {
            OrgBlock.Children.Add(new TextBlock
            {
                Text = org.IsAdmin ? res["org.role_admin", "관리자"] : res["org.role_member", "구성원"],
                Margin = new Thickness(0, 0, 0, 4),
            });
            // A present host shows its name substituted into the string; a missing host shows a
            // hint in the warning colour.
            OrgBlock.Children.Add(org.HostPresent
                ? Hint(res["org.host_present", "호스트: {name}", ("name", org.HostName)])
                : Hint(
                    res["org.host_missing", "조직의 호스트가 없습니다."],
                    brush: new SolidColorBrush(Color.FromRgb(0xC8, 0x7D, 0x2A)) // warn
                ));
            // Only admins see the member count; members see the join message instead, and only
            // when it is non-empty.
            if (org.IsAdmin)
            {
                OrgBlock.Children.Add(new TextBlock
                {
                    Text = res["org.members_section", "조직 구성원"] + ": " + org.Members.Count.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    Foreground = ProMuted,
                    Margin = new Thickness(0, 0, 0, 6),
                });
            }
            else if (mw.OrgJoinMessage.Length > 0)
            {
                OrgBlock.Children.Add(Hint(mw.OrgJoinMessage));
            }
        }
        else
        {
            OrgBlock.Children.Add(Hint(res["org.none", "조직에 속해 있지 않습니다."]));
        }

        // The button is disabled while _orgBusy is set, so the rebuild made during a refresh shows
        // it greyed out.
        var refreshButton = new Button
        {
            Content = res["org.refresh", "조직 정보 새로고침"],
            Padding = new Thickness(10, 3, 10, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            IsEnabled = !_orgBusy,
        };
        refreshButton.Click += (_, _) => RefreshOrg();
        OrgBlock.Children.Add(refreshButton);
    }

    private async void RefreshOrg()
    {
        if (_orgBusy || Main is not { } mw)
        {
            return;
        }

        // Set before the first rebuild, so the button is already disabled while the reconcile
        // runs.
        _orgBusy = true;
        BuildOrgSection();
        try
        {
            // Failures are ignored; the section simply redraws from whatever organisation info the
            // main window holds.
            await mw.OrgReconcile(_selectedAccount);
        }
        catch
        {
        }
        finally
        {
            _orgBusy = false;
            // Skips the redraw if the window was closed during the await.
            if (IsLoaded)
            {
                BuildOrgSection();
            }
        }
    }

    private async void ProDisconnect_Click(object sender, RoutedEventArgs e)
    {
        if (Main is not { } main || _selectedAccount.Length == 0)
        {
            return;
        }

        // The reloads below run even if the disconnect throws, so the UI shows whatever state
        // remains.
        BeforeProWrite();
        try
        {
            await main.BeginDisconnect(_selectedAccount);
        }
        catch (Exception ex)
        {
            ProReport(ex);
        }

        _settings.Reload();
        ReloadAccounts();
        ReloadBackupSwitch();
    }

    private async void HostAccount_Changed(object sender, SelectionChangedEventArgs e)
    {
        // _hostComboLoading suppresses the selection events raised while the combo is being
        // filled, so a reload never triggers a switch.
        if (_hostComboLoading || ProApp is not { } app || Main is not { } mw)
        {
            return;
        }

        if (HostAccountCombo.SelectedItem is not ComboBoxItem item)
        {
            return;
        }

        // The item's Tag holds the email; an empty string means no host account.
        var email = (string)item.Tag;
        var previous = _accounts.HostEmail;
        if (email == previous)
        {
            return;
        }

        // 전환은 짧은 실행이 아니다 — UI를 막고 푼다.
        HostAccountCombo.IsEnabled = false;
        _ffiBusy = true;
        try
        {
            // 전환은 네트워크를 친다 — UI 쓰레드를 막지 않는다.
            await Task.Run(() =>
            {
                // Claims the new host first, then releases the previous one. A failed release is
                // ignored, but a failed claim throws and skips SetHostAccount.
                if (email.Length > 0)
                {
                    app.AccountClaimHost(email);
                }

                if (previous.Length > 0 && previous != email)
                {
                    try
                    {
                        app.AccountReleaseHost(previous);
                    }
                    catch { }
                }
            });
            BeforeProWrite();
            // Back on the UI thread, the setting is stored only after the claim succeeded.
            app.SetHostAccount(email);
            _settings.Reload();
            HostAccountMessage("");
            // Notifies both the old and the new account so the main window can react for each one.
            if (previous.Length > 0)
            {
                mw.SyncAccountDidChange(previous);
            }

            if (email.Length > 0)
            {
                mw.SyncAccountDidChange(email);
            }
        }
        catch (Exception ex)
        {
            HostAccountMessage(ErrorOf(ex));
        }
        finally
        {
            _ffiBusy = false;
            // ReloadAccounts runs even on failure, so the combo is refilled from the stored
            // accounts.
            ReloadAccounts();
        }
    }

    private void HostPort_Commit(object sender, RoutedEventArgs e)
    {
        if (ProApp is not { } app)
        {
            return;
        }

        var current = HostPort();
        // Parsing as ushort limits the port to 0–65535; "70000" or "abc" fails and the box reverts
        // to the current port.
        if (!ushort.TryParse(
                HostPortBox.Text.Trim(),
                System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture,
                out var port))
        {
            HostPortBox.Text = current.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return;
        }

        // An unchanged port causes no write.
        if (port == current)
        {
            return;
        }

        try
        {
            BeforeProWrite();
            app.SetSyncHostPort(port);
            HostMessage("");
            AfterProWrite();
        }
        catch (Exception ex)
        {
            HostMessage(ErrorOf(ex));
            // On failure the box reverts, so it never shows a port that was not saved.
            HostPortBox.Text = current.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private void RefreshHostStatuses()
    {
        // Skips the redraw while an FFI call is running; the next call redraws.
        if (_ffiBusy)
        {
            return;
        }

        var res = _strings;
        var heading = res["settings.host_mode_status", "호스트 상태"];
        // With no rows from the main window, a single unlabeled "off" row is shown.
        var rows = Main?.HostStatuses() ?? [];
        if (rows.Count == 0)
        {
            rows.Add(("", "off"));
        }

        HostStatusList.Children.Clear();
        foreach (var (label, message) in rows)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // The status text comes from HostStatusKey's resource and falls back to the raw
            // message.
            row.Children.Add(new TextBlock
            {
                Text = res[MainWindow.HostStatusKey(message), message],
                Foreground = ProMuted,
                TextAlignment = TextAlignment.Right,
                TextWrapping = TextWrapping.Wrap,
                MaxWidth = 280,
            });
            // Docks the status text just added to the right so the label fills the rest; this has
            // to follow the Add.
            DockPanel.SetDock(row.Children[^1], Dock.Right);
            // The label is appended only when there are several rows, for example "heading ·
            // label".
            row.Children.Add(new TextBlock
            {
                Text = rows.Count > 1 ? heading + " · " + label : heading,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 8, 0),
            });
            HostStatusList.Children.Add(row);
        }
    }

    // ──────────────── 동기화 ─────────────────────────────────────

    private (uint Quiet, uint Compose) StoredSyncIntervals()
    {
        // Falls back to 60 and 15 seconds when there is no app or a read throws.
        return Try(() => ProApp is { } app
            ? (app.SyncIntervalSecs(), app.SyncCoEditIntervalSecs())
            : (60u, 15u), (60u, 15u));
    }

    private void ShowSyncIntervals()
    {
        var (quiet, compose) = StoredSyncIntervals();
        SyncIntervalBox.Text = quiet.ToString(System.Globalization.CultureInfo.InvariantCulture);
        SyncCoEditBox.Text = compose.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    private void SyncInterval_Commit(object sender, RoutedEventArgs e)
    {
        if (ProApp is not { } app || sender is not TextBox box)
        {
            return;
        }

        var (quiet, compose) = StoredSyncIntervals();
        // The same handler serves both boxes; which box fired decides which setter is used.
        var quietBox = box == SyncIntervalBox;
        // Writes only when the text parses and differs from the stored value for that box.
        if (uint.TryParse(
                box.Text.Trim(),
                System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture,
                out var secs) && secs != (quietBox ? quiet : compose))
        {
            try
            {
                BeforeProWrite();
                if (quietBox)
                {
                    app.SetSyncIntervalSecs(secs);
                }
                else
                {
                    app.SetSyncCoEditIntervalSecs(secs);
                }

                _settings.Reload();
                SyncIntervalMessage("");
            }
            catch (Exception ex)
            {
                SyncIntervalMessage(ErrorOf(ex));
            }
        }

        // 한도 밖·숫자 아닌 값은 저장된 값으로 되돌린다.
        ShowSyncIntervals();
    }

    private void SyncIntervalMessage(string text)
    {
        SyncIntervalMsg.Text = text;
        SyncIntervalMsg.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// 동기화 탭을 연다 — 대상 자료관과 역할(owner/participant)을 모아 표를 그린다.
    private async void LoadSyncTab()
    {
        if (Main is not { } mw)
        {
            return;
        }

        // LAN and internet toggles are read synchronously from the main window; roles are filled
        // in later.
        _syncRows.Clear();
        foreach (var row in mw.SyncVaultRows())
        {
            var toggles = mw.VaultSyncToggles(row.App);
            _syncRows.Add(new SyncRowState
            {
                Row = row,
                Lan = toggles.Lan,
                Wan = toggles.Wan,
            });
        }

        ShowSyncIntervals();
        // The table is drawn before the roles are known, so the rows first appear without a role
        // line.
        RebuildSyncTable();

        // 역할은 자료관마다 읽는다 — UI 쓰레드를 막지 않는다.
        var paths = _syncRows.Select(r => r.Row.Path).ToArray();
        // A failed role read yields "", which shows no role line.
        var roles = await Task.Run(() => paths
            .Select(p => Try(() => QuanotroFfiMethods.VaultRoleLocked(p), ""))
            .ToArray());
        // Bounded by both lengths in case _syncRows changed size during the await; pairing is by
        // index.
        for (var i = 0; i < roles.Length && i < _syncRows.Count; i++)
        {
            _syncRows[i].Role = roles[i];
        }

        RebuildSyncTable();
    }

    private void RebuildSyncTable()
    {
        // The grid is rebuilt entirely: column 0 stretches for names, columns 1 and 2 size to
        // their checkboxes, and row 0 holds the headers.
        var grid = SyncVaultsGrid;
        var res = _strings;
        grid.Children.Clear();
        grid.RowDefinitions.Clear();
        grid.ColumnDefinitions.Clear();
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        TextBlock Head(string text) => new()
        {
            Text = text,
            Foreground = ProMuted,
            Margin = new Thickness(0, 0, 0, 6),
        };

        void Place(UIElement el, int row, int column)
        {
            Grid.SetRow(el, row);
            Grid.SetColumn(el, column);
            grid.Children.Add(el);
        }

        Place(Head(res["settings.sync_vault_column", "저장소"]), 0, 0);
        Place(Head(res["settings.sync_lan", "LAN 동기화"]), 0, 1);
        Place(Head(res["settings.sync_wan", "인터넷 동기화"]), 0, 2);

        // Data rows start at 1, below the header row.
        var r = 1;
        foreach (var row in _syncRows)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var name = new StackPanel { Margin = new Thickness(0, 4, 20, 4) };
            name.Children.Add(new TextBlock
            {
                Text = row.Row.Name,
                TextTrimming = TextTrimming.CharacterEllipsis,
            });
            // An empty or unknown role maps to null and gets no subtitle.
            var roleKey = row.Role switch
            {
                "owner" => "settings.sync_role_owner",
                "participant" => "settings.sync_role_participant",
                _ => null,
            };
            if (roleKey != null)
            {
                name.Children.Add(new TextBlock
                {
                    Text = res[roleKey, row.Role],
                    FontSize = 11,
                    Foreground = ProMuted,
                });
            }

            Place(name, r, 0);

            var lan = new CheckBox
            {
                IsChecked = row.Lan,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 20, 0),
            };
            // Click fires only on user action, so setting IsChecked from code (the revert in
            // SetRowToggle) does not call the handler again.
            lan.Click += (_, _) => SetRowToggle(row, "sync_lan_enabled", lan);
            Place(lan, r, 1);

            var wan = new CheckBox
            {
                IsChecked = row.Wan,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
            wan.Click += (_, _) => SetRowToggle(row, "sync_wan_enabled", wan);
            // Kept so ApplySyncGate can enable or disable this row's internet box.
            row.WanBox = wan;
            Place(wan, r, 2);
            r++;
        }

        ApplySyncGate();
    }

    /// LAN은 늘 켤 수 있고, 인터넷은 권한이 있을 때만 켠다.
    /// 해제는 구독이 끊겨도 허용한다.
    private void ApplySyncGate()
    {
        var locked = false;
        foreach (var row in _syncRows)
        {
            var entitled = Main?.EntitledFor(row.Row.VaultId) ?? false;
            // The locked hint appears if any single row is not entitled.
            locked |= !entitled;
            if (row.WanBox is { } box)
            {
                // An unentitled row that has internet sync on stays enabled so it can be turned
                // off: entitled false with Wan true gives enabled, with Wan false gives disabled.
                box.IsEnabled = entitled || row.Wan == true;
            }
        }

        SyncLockedHint.Visibility = locked ? Visibility.Visible : Visibility.Collapsed;
    }

    private void SetRowToggle(SyncRowState row, string key, CheckBox box)
    {
        if (Main is not { } mw)
        {
            return;
        }

        // The click has already flipped the box, so IsChecked is the requested state.
        var want = box.IsChecked == true;
        try
        {
            mw.SetVaultSyncToggle(row.Row.VaultId, row.Row.App, key, want);
            if (key == "sync_lan_enabled")
            {
                row.Lan = want;
            }
            else
            {
                row.Wan = want;
            }

            SyncMessage("");
        }
        catch (Exception ex)
        {
            // Reverts the box on failure; the row's stored Lan and Wan stay as they were.
            box.IsChecked = !want;
            SyncMessage(ErrorOf(ex));
        }

        // Runs the gate again because Wan may have changed, which affects whether the box stays
        // enabled.
        ApplySyncGate();
    }

    private void SyncMessage(string text)
    {
        SyncMsg.Text = text;
        SyncMsg.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Logged in means the first element of the _pro tuple is non-empty.
    /// </summary>
    private bool ProLoggedIn => _pro.Item1.Length > 0;

    private void ProAccountDelete_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Opens the account deletion page in the browser; launch failures are ignored.
            Process.Start(new ProcessStartInfo("https://www.quanotro.example/accounts/delete/") { UseShellExecute = true });
        }
        catch { }
    }

    private void ApplyBackupState()
    {
        var on = BackupChk.IsChecked == true;
        // The switch works only when logged in; otherwise the not-verified notice is shown.
        BackupChk.IsEnabled = ProLoggedIn;
        BackupNotVerified.Visibility = ProLoggedIn ? Visibility.Collapsed : Visibility.Visible;
        BackupOnBlock.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
        BackupNowBtn.IsEnabled = !_proBusy;
        // 추가 창의 보관 버튼도 보관하는 동안에는 막는다.
        foreach (var box in _addOwnerButtons)
        {
            // These buttons live in another window but share _proBusy.
            box.IsEnabled = !_proBusy;
        }
    }

    /// 현재 계정의 보관 스위치·보관 목록·기기 상태를 채운다 — 선택 계정이나
    /// 연결이 바뀔 때마다 맞춘다.
    private void ReloadBackupSwitch()
    {
        // Shows the stored per-account flag; a failed read is caught by Try.
        BackupChk.IsChecked = Try(() => ProApp?.AccountBackupEnabled(_selectedAccount) ?? false);
        // Clears the previous account's list and statuses before anything is refetched.
        _keptRows = [];
        RebuildKeptList();
        _backupStatuses = [];
        RebuildDevicesList();
        ApplyBackupState();
        // The kept list is fetched only when backup is on.
        if (BackupChk.IsChecked == true)
        {
            RefreshKept();
        }
    }

    private void Backup_Click(object sender, RoutedEventArgs e)
    {
        if (ProApp is not { } app)
        {
            return;
        }

        // The click has already flipped the switch, so this is the requested state.
        var on = BackupChk.IsChecked == true;
        try
        {
            BeforeProWrite();
            app.AccountSetBackupEnabled(_selectedAccount, on);
            _settings.Reload();
            ProMessage("");
            _keptRows = [];
            RebuildKeptList();
            _backupStatuses = [];
            RebuildDevicesList();
            ApplyBackupState();
            if (on)
            {
                // Turning backup on pushes straight away.
                PushBackup();
            }
        }
        catch (Exception ex)
        {
            // Reverts the switch when the write fails.
            BackupChk.IsChecked = !on;
            ProReport(ex);
            ApplyBackupState();
        }
    }

    private void BackupNow_Click(object sender, RoutedEventArgs e) => PushBackup();

    private async void PushBackup()
    {
        // _proBusy makes a second push request a no-op while one is running.
        if (_proBusy || ProApp is not { } app || Main is not { } mw)
        {
            return;
        }

        _proBusy = true;
        // 네트워크가 도는 동안 다른 조작(로그인·연결·보관 토글) 무시.
        _ffiBusy = true;
        // Greys out the push button and the owner buttons until the finally block runs.
        ApplyBackupState();
        try
        {
            await PushBackupCore(app, mw);
        }
        finally
        {
            _proBusy = false;
            _ffiBusy = false;
            ApplyBackupState();
        }
    }

    /// 등록된 저장소를 보관으로 보내고 결과를 알린다 — 성공하면 보관 목록을 다시 읽는다.
    private async Task<bool> PushBackupCore(QuanotroApp app, MainWindow mw)
    {

        try
        {
            // The vault paths and the email are read on the UI thread before the background call.
            var vaults = mw.RegisteredVaultPaths();
            var email = _selectedAccount;
            // The push returns the number of vaults saved, which fills {count} in the message.
            var saved = await Task.Run(() => app.AccountBackupPush(email, vaults));
            ProMessage(_strings["settings.vault_backup_saved", "{count}개 저장소를 보관했습니다.", ("count", saved.ToString(System.Globalization.CultureInfo.InvariantCulture))]);
            RefreshKept();
            return true;
        }
        catch (Exception ex)
        {
            ProReport(ex);
            // On failure only the statuses are refreshed; on success RefreshKept refreshes them
            // after reloading the list.
            RefreshStatuses();
            return false;
        }
    }

    private async void RefreshKept()
    {
        if (ProApp is not { } app)
        {
            return;
        }

        try
        {
            var email = _selectedAccount;
            var json = await Task.Run(() => app.AccountBackupList(email));
            // The email is captured before the await and compared afterwards.
            if (email != _selectedAccount)
            {
                return; // 기다리는 사이에 계정이 바뀌었다 — 옛 계정의 답이다
            }

            List<(string VaultId, string Name)> rows = [];
            // Expects an object with a "vaults" array; non-object items are skipped, and a missing
            // array gives an empty list.
            if (System.Text.Json.Nodes.JsonNode.Parse(json)?["vaults"] is System.Text.Json.Nodes.JsonArray arr)
            {
                foreach (var item in arr)
                {
                    if (item is System.Text.Json.Nodes.JsonObject obj)
                    {
                        rows.Add((JsonStr(obj, "vault_id"), JsonStr(obj, "name")));
                    }
                }
            }

            _keptRows = rows;
        }
        catch
        {
            // A failed call or parse leaves an empty list.
            _keptRows = [];
        }

        RebuildKeptList();
        // 보관 목록이 바뀌었으니 상태도 다시 그린다
        RefreshStatuses();
    }

    private void RebuildKeptList()
    {
        var res = _strings;
        BackupKeptList.Children.Clear();
        foreach (var (vaultId, name) in _keptRows)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var forget = new Button
            {
                Content = res["settings.vault_backup_forget", "보관 목록에서 지우기"],
                Padding = new Thickness(8, 2, 8, 2),
            };
            // Each button captures its own row's vaultId.
            forget.Click += (_, _) => Forget(vaultId);
            DockPanel.SetDock(forget, Dock.Right);
            row.Children.Add(forget);
            // 이름이 없으면 자료관 ID를 보인다
            row.Children.Add(new TextBlock
            {
                Text = name.Length > 0 ? name : vaultId,
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Margin = new Thickness(0, 0, 8, 0),
            });
            BackupKeptList.Children.Add(row);
        }

        // The explanation is shown only while the list has entries.
        BackupForgetDesc.Visibility = _keptRows.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private async void Forget(string vaultId)
    {
        if (ProApp is not { } app)
        {
            return;
        }

        try
        {
            // The email is captured so the forget targets the account selected at the click.
            var email = _selectedAccount;
            await Task.Run(() => app.AccountBackupForget(email, vaultId));
            // Reloads the list afterwards, which removes the forgotten row.
            RefreshKept();
        }
        catch (Exception ex)
        {
            ProReport(ex);
        }
    }
}
