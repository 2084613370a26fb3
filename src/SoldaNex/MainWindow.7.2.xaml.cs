using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    async Task PromptUnlockVault(string vaultId)
    {
        if (_spacesBeingRemoved.Contains(vaultId)) return;
        var entry = RegistryEntry(vaultId);
        if (entry is null) return;
        var s = Strings;
        var name = VaultDisplayName(entry);

        var win = NewModal(s["settings.vaultinfo_unlock", "잠금 해제"] + " — " + name, 440);
        var panel = new StackPanel { Margin = new Thickness(20) };

        panel.Children.Add(new TextBlock { Text = s["settings.vaultinfo_path", "위치"], Margin = new Thickness(0, 0, 0, 4) });
        var pathRow = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        var browse = new Button { Content = s["lockscreen.choose_folder", "폴더 선택…"], Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0) };
        DockPanel.SetDock(browse, Dock.Right);
        pathRow.Children.Add(browse);
        var pathBox = new TextBox { Text = entry.path, Padding = new Thickness(4), IsReadOnly = true };
        pathRow.Children.Add(pathBox);
        panel.Children.Add(pathRow);
        var unavailable = new TextBlock { Text = s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다. 다시 선택해 주세요."], Foreground = Brushes.Firebrick, FontSize = 11, TextWrapping = TextWrapping.Wrap, Visibility = Directory.Exists(entry.path) ? Visibility.Collapsed : Visibility.Visible, Margin = new Thickness(0, 0, 0, 6) };
        panel.Children.Add(unavailable);
        browse.Click += (_, _) =>
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            if (dialog.ShowDialog(win) == true) { pathBox.Text = dialog.FolderName; unavailable.Visibility = Visibility.Collapsed; }
        };

        var deviceWrapped = _deviceWrappedIds.Contains(vaultId)
            || SafeStr(() => QuanotroFfiMethods.VaultWrapKind(entry.path)) == "device";
        var pwLabel = new TextBlock { Text = s["lockscreen.password", "비밀번호"], Margin = new Thickness(0, 6, 0, 4) };
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 8) };
        var remember = new CheckBox { Content = s["lockscreen.remember_device", "이 기기에서 기억하기"], IsChecked = true, Margin = new Thickness(0, 0, 0, 10) };
        if (deviceWrapped)
        {
            panel.Children.Add(new TextBlock { Text = s["security.unlock_device_hint", "보안 설정에 따라 이 기기의 Face ID·Touch ID·Windows Hello 인증으로 잠금을 해제합니다."], FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 10) });
        }
        else
        {
            panel.Children.Add(pwLabel);
            panel.Children.Add(pw);
            panel.Children.Add(remember);
        }
        var error = ErrorLine();
        panel.Children.Add(error);

        var buttons = ButtonRow();
        var cancel = new Button { Content = s["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var ok = new Button { Content = deviceWrapped ? s["security.unlock_device", "기기 인증으로 열기"] : s["settings.vault_open", "열기"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
        buttons.Children.Add(cancel);
        buttons.Children.Add(ok);
        panel.Children.Add(buttons);
        win.Content = panel;

        var opened = false;
        string? typedPassword = null;
        ok.Click += async (_, _) =>
        {
            var path = pathBox.Text.Trim();
            var password = pw.Password;
            if (!deviceWrapped && password.Length == 0) return;
            ok.IsEnabled = cancel.IsEnabled = browse.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            try
            {
                // an uninitialized path is "the wrong place", never a brand-new vault
                string? probed = null;
                try { probed = QuanotroFfiMethods.VaultProbe(path).id; } catch { }
                if (!string.IsNullOrEmpty(probed) && probed != vaultId) throw new QuanotroException.NotFound();
                var handle = SessionHandle(vaultId, path);
                var keep = remember.IsChecked == true;
                if (deviceWrapped)
                {
                    await DeviceAuth.Authenticate(win, s["security.unlock_device_reason", "스페이스 열기"]);
                    await Task.Run(() => handle.UnlockDevice(path));
                    _deviceUnlockAllowed = true;
                }
                else
                {
                    await Task.Run(() => handle.Unlock(path, password, keep));
                    typedPassword = password;
                }
                // opened from elsewhere: retarget the registered path (the
                // session already lives at the real one, so keep it)
                if (!SamePath(path, entry.path))
                {
                    try { _vaults.SetPath(vaultId, path, "path", null); } catch { }
                }
                opened = true;
                win.Close();
            }
            catch (Exception err)
            {
                ShowError(error, ErrorText(err));
                ok.IsEnabled = cancel.IsEnabled = browse.IsEnabled = true;
            }
        };
        win.Loaded += (_, _) => { if (deviceWrapped) ok.Focus(); else pw.Focus(); };
        win.ShowDialog();
        if (!opened) return;

        // back out the add-vault screen first so notices below don't mask it
        if (_addingVault) EndAddVault();

        var handleNow = _vaults.Session(vaultId);
        WithIndexBase(handleNow);
        if (ActiveSession is null)
        {
            SessionAfterOpening(handleNow, SafeStr(() => handleNow.VaultPath()) ?? entry.path);
            FinishUnlock(true, typedPassword, true);
            BringUpBackgroundSessions();
        }
        else
        {
            SessionAfterOpening(handleNow, SafeStr(() => handleNow.VaultPath()) ?? entry.path);
            FinishUnlock(true, typedPassword, true);
        }
    }

    void LockAllSessions()
    {
        // a capture marks exactly one session; null would strand its sink
        foreach (var id in _sessions.Keys.ToList()) _recorder?.StopForLock(id);
        _lockGeneration++;
        _deviceUnlockAllowed = false;
        _securityByVault.Clear();
        var apps = _sessions.Values.Select(s => s.App).ToList();
        var vaults = _vaults;
        var before = _lockTask;
        _lockTask = Task.Run(async () =>
        {
            try { await before; } catch { }
            try { vaults.StopAllSync(); } catch { }
            foreach (var app in apps)
            {
                try { app.SyncStop(); } catch { }
                try { app.Lock(); } catch { }
            }
        });
        var cached = _lockTask;
        _ = cached.ContinueWith(_ => Dispatcher.BeginInvoke((Action)(() =>
        {
            if (cached == _lockTask && _lockShowsRemoval && _spacesBeingRemoved.Count == 0 && ActiveSession is null) ShowLockScreen();
        })));
        _sessions.Clear();
        _app = _pending;
        _settings.Rebind(_app);
        _dropImporter = null;
        SyncStatusChanged?.Invoke();
    }

    bool LockRunning => !_lockTask.IsCompleted;

    // only for teardown paths that must not leave a sync thread writing after return
    async Task WaitForLockAsync()
    {
        try { await _lockTask; } catch { }
    }

    void WaitForLockPumping()
    {
        if (!LockRunning) return;
        // close and quit must not race a concurrent lock task through Wait-shaped teardown
        var frame = new DispatcherFrame();
        _lockTask.ContinueWith(_ => Dispatcher.BeginInvoke((Action)(() => frame.Continue = false)));
        Dispatcher.PushFrame(frame);
    }

    internal void StopSyncForTermination()
    {
        if (_stoppedForTermination) return;
        _stoppedForTermination = true;
        _recorder?.StopForTermination();
        try { _vaults.StopAllSync(); } catch { }
    }

    // every vault has a session now, so any row can lose its vault
    internal async Task RemoveVault(string vaultId)
    {
        // about to delete what we're viewing: switch away first
        if (vaultId == _activeVaultId && ActiveSession is not null)
        {
            var fallback = _registry.FirstOrDefault(e => e.vaultId != vaultId && e.vaultId.Length > 0 && _sessions.ContainsKey(e.vaultId) && !_spacesBeingRemoved.Contains(e.vaultId));
            if (fallback is not null) await SwitchTo(fallback.vaultId);
            else LeaveWorkspace();
        }
        _securityByVault.Remove(vaultId);
        _recorder?.StopForLock(vaultId);
        // every session gets closed: nothing may still write to its files
        if (_sessions.Remove(vaultId, out var session))
        {
            var app = session.App;
            await Task.Run(() =>
            {
                // must stop: remove_vault deletes the file out from under the engine
                try { app.SyncStop(); } catch { }
                try { app.Lock(); } catch { }
            });
        }
        await WaitForLockAsync();
        try
        {
            // the backgrounded sidecar/peer writers must not outlive the files
            await Task.Run(() => _vaults.Remove(vaultId));
        }
        catch (Exception e)
        {
            MessageBox.Show(this, Strings["error.vault_remove_failed", "목록에서 지우지 못했습니다: {error}", ("error", ErrorText(e))],
                Strings["sidebar.vault_remove", "이 기기에서 제거"]);
        }
        ReloadRegistry();
        CloseVaultInfoIfShowing(vaultId);
        if (_activeVaultId != vaultId) return;
        _activeVaultId = SafeStr(() => _vaults.ActiveVaultId());
        _app = _pending;
        _settings.Rebind(_app);
        ShowLockScreen();
    }

    internal async void ConfirmRemoveVault(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry is null) return;
        var s = Strings;
        // RemoveVault tears the session down; a running copy would still be writing to it
        if (_vaultCopiesRunning > 0)
        {
            MessageBox.Show(this, s["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"], s["sidebar.vault_remove", "이 기기에서 제거"], MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        var body = s["settings.vaultinfo_remove_confirm", "", ("name", VaultDisplayName(entry))];
        if (MessageBox.Show(this, body, s["sidebar.vault_remove", "이 기기에서 제거"], MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
            return;
        try { await RemoveVault(vaultId); }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), s["sidebar.vault_remove", "이 기기에서 제거"], MessageBoxButton.OK, MessageBoxImage.Warning); }
    }

    // After removing from this device, move the folder to the recycle bin.
    internal async void ConfirmDeleteVaultFolder(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry is null) return;
        var s = Strings;
        var title = s["sidebar.vault_delete_folder", "저장소 폴더까지 삭제"];
        if (_vaultCopiesRunning > 0)
        {
            MessageBox.Show(this, s["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"], title, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        var path = entry.path;
        if (path.Length == 0 || !Directory.Exists(path))
        {
            MessageBox.Show(this, s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다."], title, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        var body = s["sidebar.vault_delete_folder_confirm", "", ("name", VaultDisplayName(entry))].Replace("**", "");
        if (MessageBox.Show(this, body, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
            return;
        try { await RemoveVault(vaultId); }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), title, MessageBoxButton.OK, MessageBoxImage.Warning); return; }
        if (RegistryEntry(vaultId) is not null) return;
        if (!RecycleFolder(path, out var cleanupError))
            MessageBox.Show(this, s["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", cleanupError)],
                title, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    internal void BeginAddVault()
    {
        if (RefuseOverCap()) return;
        // the lock screen is only the no-session prompt
        if (ActiveSession is null) { ShowStartRoute(StartRoute.Welcome); return; }
        FlushProps();
        _addingVault = true;
        ResetStartScreenSecrets();
        OpenPathBox.Text = "";
        WorkspacePanel.Visibility = Visibility.Collapsed;
        LockPanel.Visibility = Visibility.Visible;
        AddVaultHeader.Visibility = Visibility.Visible;
        LockRailHost.Visibility = Visibility.Collapsed;
        ShowStartRoute(StartRoute.Welcome);
    }

    // Leaving the add-vault overlay without joining/creating restores the workspace.
    internal void EndAddVault()
    {
        if (!_addingVault) return;
        _addingVault = false;
        CancelJoinRequest();
        LeaveRestoreScreen();
        ResetStartScreenSecrets();
        AddVaultHeader.Visibility = Visibility.Collapsed;
        if (ActiveSession is null) return; // lock screen is the right surface
        if (_hosts.Count == 0 && _treeRows.Count == 0)
        {
            FinishUnlock(true, null, false);
        }
        else
        {
            LockPanel.Visibility = Visibility.Collapsed;
            WorkspacePanel.Visibility = Visibility.Visible;
        }
    }

    void AddVaultCancel_Click(object sender, RoutedEventArgs e) => EndAddVault();

    // Lateral copy to an already-open vault. One-way; the source stays.
    MenuItem CopyToVaultMenu(SidebarRow row)
    {
        var s = Strings;
        var root = new MenuItem { Header = s["sidebar.copy_to_vault", "다른 저장소로 복사"] };
        var targets = _registry
            .Where(e => e.vaultId.Length > 0 && e.vaultId != _activeVaultId && _sessions.ContainsKey(e.vaultId))
            .ToList();
        if (_vaultCopiesRunning > 0)
        {
            root.Items.Add(new MenuItem { Header = s["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"], IsEnabled = false });
            return root;
        }
        if (targets.Count == 0)
        {
            root.Items.Add(new MenuItem { Header = s["sidebar.copy_to_vault_none", "열려 있는 다른 저장소 없음"], IsEnabled = false });
            return root;
        }
        foreach (var target in targets)
        {
            var item = new MenuItem { Header = VaultDisplayName(target) };
            item.Click += async (_, _) => await CopyFolderToVault(row.Id, target.vaultId);
            root.Items.Add(item);
        }
        return root;
    }

    async Task CopyFolderToVault(string folderId, string destVaultId)
    {
        var s = Strings;
        var source = ActiveSession;
        if (source is null || !_sessions.TryGetValue(destVaultId, out var dest)) return;
        var destName = RegistryEntry(destVaultId) is { } d ? VaultDisplayName(d) : "";
        _vaultCopiesRunning++;
        ShowCopyProgress(true);
        try
        {
            var home = s["sidebar.section_home", "홈"];
            var srcApp = source.App; // snapshot: the session can leave _sessions mid-copy (vault removed)
            var summary = await Task.Run(() => srcApp.CopyFolderToVault(folderId, dest.App, home));
            var body = s["sidebar.copy_to_vault_done_body", "",
                ("vault", destName),
                ("folders", summary.folders.ToString()),
                ("notes", summary.notes.ToString()),
                ("files", summary.files.ToString()),
                ("attachments", summary.attachments.ToString())];
            if (summary.missingAttachments > 0)
                body += "\n" + s["sidebar.copy_to_vault_missing", "", ("missing", summary.missingAttachments.ToString())];
            if (summary.skippedNotes > 0)
                body += "\n" + s["sidebar.copy_to_vault_skipped", "", ("skipped", summary.skippedNotes.ToString())];
            if (MessageBox.Show(this, body + "\n\n" + s["sidebar.copy_to_vault_open", "저장소 열기"] + "?",
                    s["sidebar.copy_to_vault_done", "복사 완료"], MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                await SwitchTo(destVaultId);
            }
        }
        catch (Exception e)
        {
            MessageBox.Show(this, ErrorText(e), s["sidebar.copy_to_vault_failed", "복사 실패"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        finally
        {
            _vaultCopiesRunning--;
            ShowCopyProgress(_vaultCopiesRunning > 0);
        }
    }

    void ShowCopyProgress(bool on)
    {
        if (on)
        {
            DropBannerText.Text = Strings["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"];
            DropBannerBar.IsIndeterminate = true;
            DropBannerBar.Visibility = Visibility.Visible;
            DropBanner.Visibility = Visibility.Visible;
        }
        else
        {
            DropBannerBar.IsIndeterminate = false;
            DropBanner.Visibility = Visibility.Collapsed;
        }
        _viCopyStateChanged?.Invoke();
    }

    // Registered vaults that still exist on disk.
    internal VaultPathFfi[] RegisteredVaultPaths() =>
        _registry.Where(e => e.vaultId.Length > 0 && e.path.Length > 0 && Directory.Exists(e.path))
            .Select(e => new VaultPathFfi(e.vaultId, e.path))
            .ToArray();

    // The unlocked session handle for a still-open vault (null when locked).
    internal QuanotroApp? OpenVaultHandle(string vaultId) =>
        _sessions.TryGetValue(vaultId, out var session) && SafeBool(() => session.App.IsUnlocked())
            ? session.App
            : null;

    internal string VaultDisplayName(VaultEntryFfi entry)
    {
        var trimmedName = entry.name.Trim();
        if (trimmedName.Length > 0) return trimmedName;
        var trimmedPath = entry.path.Trim().TrimEnd(
            Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        var folder = trimmedPath.Length == 0 ? "" : Path.GetFileName(trimmedPath);
        return folder.Length > 0 ? folder : Strings["sidebar.vault_unnamed", "이름 없는 저장소"];
    }
}
