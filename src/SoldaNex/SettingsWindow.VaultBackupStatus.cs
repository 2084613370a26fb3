/*
 * Lists each local vault's account-backup status in the settings window and lets the signed-in
 * account become co-owner of an open vault. RefreshStatuses asks the app, on a worker thread,
 * about the registered vault paths and stores (vaultId, status) pairs in _backupStatuses.
 * RebuildDevicesList then redraws the panel from that list. A not_owner row whose vault is open
 * gets a button that runs AddCoOwner, which asks for the owner password, adds the account and then
 * pushes a backup. _proBusy and _ffiBusy mark the work in progress, and new buttons are created
 * disabled while _proBusy is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal partial class SettingsWindow : Window
{
    private async void RefreshStatuses()
    {
        var app = ProApp;
        // With no app, no main window or backup unchecked, the statuses are cleared and the list
        // is rebuilt, so the panel ends up empty.
        if (app is null || Main is not { } mw || BackupChk.IsChecked != true)
        {
            _backupStatuses = new();
            RebuildDevicesList();
            return;
        }
        try
        {
            var paths = mw.RegisteredVaultPaths();
            // The account is captured before the await so the later comparison can tell whether
            // the selection changed meanwhile.
            var email = _selectedAccount;
            var r = await Task.Run(() => app.AccountBackupEligibility(email, paths));
            // A slow call for the previously selected account must not overwrite this one.
            if (email != _selectedAccount)
                return;
            _backupStatuses = r.Select(s => (s.vaultId, s.status)).ToList();
        }
        catch
        {
            // Any failure leaves an empty list, which hides the whole panel, heading included.
            _backupStatuses = new();
        }
        RebuildDevicesList();
    }

    /// <summary>
    /// The backup devices list: one line per vault in the backup statuses.
    /// </summary>
    private void RebuildDevicesList()
    {
        var s = _strings;
        BackupDevicesList.Children.Clear();
        // The button list is cleared with the children so it holds only the buttons currently
        // shown.
        _addOwnerButtons.Clear();
        if (_backupStatuses.Count == 0 || Main is not { } mw)
            return;
        BackupDevicesList.Children.Add(new TextBlock
        {
            Text = s["settings.vault_backup_devices", "이 기기의 스페이스"],
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 4, 0, 4)
        });
        foreach (var (vaultId, status) in _backupStatuses)
        {
            var entry = mw.RegistryEntry(vaultId);
            // A vault id with no registry entry is shown as the raw id.
            var name = entry is null ? vaultId : mw.VaultDisplayName(entry);
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            FrameworkElement trailing;
            // A not_owner vault gets the button only while it is open; a closed one gets a hint
            // line instead.
            if (status == "not_owner" && mw.OpenVaultHandle(vaultId) is not null)
            {
                // The add-owner button only exists when the vault is open.
                var btn = new Button
                {
                    Content = s["settings.vault_backup_add_owner", "공동 소유자로 추가…"],
                    Padding = new Thickness(8, 2, 8, 2),
                    IsEnabled = !_proBusy
                };
                btn.Click += (_, _) => AddCoOwner(vaultId, name);
                _addOwnerButtons.Add(btn);
                trailing = btn;
            }
            else if (status == "not_owner")
            {
                trailing = new TextBlock
                {
                    Text = s["settings.vault_backup_add_owner_open_first", "스페이스를 연 다음에 추가할 수 있습니다."],
                    FontSize = 11,
                    Foreground = ProMuted
                };
            }
            else
            {
                // The Korean words are only fallbacks for a missing localized key, and an unknown
                // status shows its raw text. For example, "eligible" looks up
                // settings.vault_backup_status_eligible.
                var word = status switch
                {
                    "eligible" => "보관 대상",
                    "participant" => "참여자로 사용 중",
                    "owner_unknown" => "한 번 열어야 확인할 수 있음",
                    "unavailable" => "폴더를 읽을 수 없음",
                    _ => status
                };
                trailing = new TextBlock
                {
                    Text = s[$"settings.vault_backup_status_{status}", word],
                    Foreground = status == "eligible" ? ProMuted : BackupWarn
                };
            }
            // The trailing element is docked right and added before the name, so the name, added
            // last, fills the remaining width and trims with an ellipsis.
            trailing.VerticalAlignment = VerticalAlignment.Center;
            DockPanel.SetDock(trailing, Dock.Right);
            row.Children.Add(trailing);
            row.Children.Add(new TextBlock
            {
                Text = name,
                VerticalAlignment = VerticalAlignment.Center,
                TextTrimming = TextTrimming.CharacterEllipsis,
                Margin = new Thickness(0, 0, 8, 0)
            });
            BackupDevicesList.Children.Add(row);
            // Not-owner rows get an extra warning line beneath them.
            if (status == "not_owner")
            {
                BackupDevicesList.Children.Add(new TextBlock
                {
                    Text = s["settings.vault_backup_status_not_owner", "이 계정은 소유자가 아님"],
                    FontSize = 11,
                    Foreground = BackupWarn,
                    Margin = new Thickness(0, 0, 0, 2)
                });
            }
        }
        // The explanatory paragraph is added once, after all rows, if any vault is not_owner.
        if (_backupStatuses.Any(r => r.Item2 == "not_owner"))
        {
            BackupDevicesList.Children.Add(new TextBlock
            {
                Text = s["settings.vault_backup_not_owner_desc",
                    "지금 로그인한 계정이 소유자인 스페이스만 계정에 보관합니다. 내 스페이스인데 소유자가 아니라고 나오면, 그 스페이스의 소유자 비밀번호로 이 계정을 공동 소유자로 추가하세요."],
                FontSize = 11,
                Foreground = ProMuted,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 4, 0, 6)
            });
        }
    }

    /// <summary>Add this account as a co-owner of a vault whose password we know.</summary>
    private async void AddCoOwner(string vaultId, string name)
    {
        if (_proBusy || ProApp is not { } app || Main is not { } mw)
            return;
        var s = _strings;
        var password = Dialogs.PromptPassword(this,
            s["settings.vault_backup_add_owner", "공동 소유자로 추가…"],
            s["settings.vault_backup_add_owner_prompt",
                "{account} 계정을 “{name}”의 공동 소유자로 추가합니다. 이 스페이스의 소유자 비밀번호를 입력하세요.",
                ("account", _pro.Item1), ("name", name)],
            s["settings.vault_backup_owner_password", "소유자 비밀번호"],
            s["settings.vault_backup_add_owner", "공동 소유자로 추가…"]);
        // A null password means the dialog was cancelled.
        if (password is null)
            return;
        // The owner container must already be open here.
        var handle = mw.OpenVaultHandle(vaultId);
        // The vault may have closed while the dialog was open; refreshing turns its button into
        // the hint text.
        if (handle is null)
        {
            ProMessage(s["settings.vault_backup_add_owner_open_first",
                "스페이스를 연 다음에 추가할 수 있습니다."], true);
            RefreshStatuses();
            return;
        }
        // The owner name comes from the default_author setting, falling back to the part of the
        // account before '@', so "jo@host" gives "jo".
        var ownerName = _settings.GetString("default_author", "").Trim();
        if (ownerName.Length == 0)
            ownerName = _pro.Item1.Split('@')[0];
        var deviceName = mw.DeviceDisplayName;
        // Both flags are set and the UI is updated before the first await, so the buttons are
        // disabled for the whole operation.
        _proBusy = true;
        _ffiBusy = true;
        ApplyBackupState();
        try
        {
            var email = _pro.Item1;
            await Task.Run(() =>
            {
                handle.AccountAddAsOwner(email, password, ownerName, deviceName, "windows");
            });
            // The backup is pushed only after the add succeeds, and the done message appears only
            // if the push reports success.
            if (await PushBackupCore(app, mw))
                ProMessage(s["settings.vault_backup_add_owner_done",
                    "“{name}”에 이 계정을 공동 소유자로 추가했습니다.", ("name", name)], false);
        }
        catch (Exception ex)
        {
            ProReport(ex);
            // After a failure, the statuses are reloaded so the list matches the vault's current
            // state.
            RefreshStatuses();
        }
        finally
        {
            // The finally block clears both flags on every path, including early failures.
            _proBusy = false;
            _ffiBusy = false;
            ApplyBackupState();
        }
    }
}
