/*
 * Manages the set of unlocked spaces kept in _sessions, one of which is active in the window.
 * Background bring-up silently unlocks spaces with a remembered password, or device-wrapped ones
 * once device auth has passed, until eight sessions are open. Switching activates an existing
 * session or falls back to the unlock dialog. Locking bumps _lockGeneration and queues engine
 * shutdown on _lockTask, chained after any earlier lock, so switch, removal and bring-up wait for
 * it or check the generation before touching handles. Removal moves the window off the space,
 * locks its handle, then drops the registry entry; recycling the folder happens only once that
 * entry is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Open background sessions up to the cap — default-wrapped spaces with a
    /// remembered password, so it is silent. Device-wrapped spaces may also
    /// qualify, but only once the user has passed device auth this session.
    /// Each session uses its own engine handle and unlocks on a worker;
    /// skips while another bring-up is still running.
    /// </summary>
    internal async void BringUpBackgroundSessions()
    {
        // Returns at once if a bring-up is still awaiting unlocks, or if no space is active;
        // background sessions only open alongside an active workspace.
        if (_bringUpRunning || ActiveSession == null)
            return;
        var want = new List<string>();
        // The cap of eight counts every open session, including the active one: with 3 open, at
        // most 5 more are queued.
        var slots = 8 - _sessions.Count;
        // Snapshot of the device-auth flag, so choosing candidates and the worker's device check
        // both use the value from the start even if LockAllSessions clears the field mid-loop.
        var allowDevice = _deviceUnlockAllowed;
        foreach (var v in _registry)
        {
            if (slots <= 0)
                break;
            // Skips empty ids, spaces already open, being removed or kept after removal, and any
            // that RestoreUnlockAllowed rejects.
            if (v.vaultId.Length == 0 || _sessions.ContainsKey(v.vaultId)
                || _spacesBeingRemoved.Contains(v.vaultId) || _keptRemovedIds.Contains(v.vaultId)
                || !RestoreUnlockAllowed(v.vaultId))
                continue;
            // && binds tighter than ||, so a remembered password alone qualifies, while a
            // device-wrapped space also needs allowDevice.
            if (v.hasCachedPassword || allowDevice && _deviceWrappedIds.Contains(v.vaultId))
            {
                want.Add(v.vaultId);
                slots--;
            }
        }
        if (want.Count == 0)
            return;
        _bringUpRunning = true;
        // LockAllSessions increments _lockGeneration, so a mismatch after any await means a lock
        // ran and the rest of the list is abandoned.
        var generation = _lockGeneration;
        try
        {
            foreach (var id in want)
            {
                if (generation != _lockGeneration || ActiveSession == null)
                    return;
                // SwitchTo or the unlock dialog may have opened this space while an earlier
                // iteration awaited.
                if (_sessions.ContainsKey(id))
                    continue;
                var entry = RegistryEntry(id);
                if (entry == null)
                    continue;
                var path = entry.path;
                uniffi.quanotro_ffi.QuanotroApp handle;
                try
                {
                    // A handle that cannot be created skips only this space.
                    handle = SessionHandle(id, path);
                }
                catch
                {
                    continue;
                }
                try
                {
                    await Task.Run(() =>
                    {
                        // The wrap kind is read from the folder on the worker, because the
                        // candidate test alone does not say which unlock call fits this space.
                        var kind = uniffi.quanotro_ffi.QuanotroFfiMethods.VaultWrapKind(path);
                        if (kind == "device")
                        {
                            // Throwing sends this space to the catch below and skips it, so the
                            // background loop never raises a device prompt.
                            if (!allowDevice)
                                throw new uniffi.quanotro_ffi.QuanotroException.NotCached();
                            handle.UnlockDevice(path);
                        }
                        else
                            handle.UnlockCached(path);
                    });
                }
                catch
                {
                    continue;
                }
                // Re-checked after the await: another path may have registered the same id
                // meanwhile, and then this handle is not registered.
                if (_sessions.ContainsKey(id))
                    continue;
                // If a lock ran, the workspace closed, or the space was dropped or began removal
                // during the unlock, the fresh handle is locked again instead of kept.
                if (generation != _lockGeneration || ActiveSession == null
                    || RegistryEntry(id) == null || _spacesBeingRemoved.Contains(id))
                {
                    try { handle.Lock(); } catch { }
                    continue;
                }
                var session = new VaultSession(id, path, handle);
                // Registered before sync starts and before the next iteration, so later checks and
                // SwitchTo see the id as open.
                _sessions[id] = session;
                try { _vaults.TouchOpened(id); } catch { }
                // Read on the UI thread and handed to the worker as a local.
                var deviceName = DeviceDisplayName;
                // Device record refresh and index bootstrap run unobserved; their failures are
                // swallowed and never hold up the loop.
                _ = Task.Run(() =>
                {
                    try { handle.VaultRefreshThisDevice(deviceName, MainWindow.PlatformTag); }
                    catch { }
                    try { handle.BootstrapIndexIfNeeded(); }
                    catch { }
                });
                StartSessionSync(session);
                ReloadRegistry();
                AfterSpaceOpened(id, null, false);
            }
        }
        finally
        {
            // Cleared in finally so an early return on a generation change, or an exception, still
            // lets the next call run.
            _bringUpRunning = false;
        }
    }

    /// <summary>
    /// An open session is activated in place; a space without one goes to PromptUnlockVault. Empty
    /// ids, spaces being removed and ones RestoreUnlockAllowed rejects are ignored.
    /// </summary>
    internal async Task SwitchTo(string vaultId)
    {
        if (vaultId.Length == 0)
            return;
        // A space being removed must not be brought back as active while its handle is
        // being locked off the UI thread — that would race the unlock state.
        if (_spacesBeingRemoved.Contains(vaultId))
            return;
        if (!RestoreUnlockAllowed(vaultId))
            return;
        // Selecting the space already active only leaves add-space mode, returning to its
        // workspace.
        if (vaultId == _activeVaultId && ActiveSession != null)
        {
            if (_addingVault)
                EndAddVault();
            return;
        }
        // Waits for any queued lock so the session table is not read while engine shutdown is
        // still in flight; that task's exceptions are swallowed.
        await WaitForLockAsync();
        // Checked again because removal may have started during the wait.
        if (_spacesBeingRemoved.Contains(vaultId))
            return;
        if (!_sessions.TryGetValue(vaultId, out var session))
        {
            await PromptUnlockVault(vaultId);
            return;
        }
        if (_addingVault)
            EndAddVault();
        // The old workspace is saved and torn down before the new session becomes active, so its
        // panel record is written for the space it belongs to.
        LeaveWorkspace();
        Activate(session);
        MarkActive(vaultId, session.Path);
        FinishUnlock(false);
    }

    private void LeaveWorkspace()
    {
        // Nothing to save without an active session.
        if (ActiveSession == null)
            return;
        // Switching unmounts every panel here, so flush pending text, then write the
        // space's panel record before its host disappears.
        // FlushWrites is what actually puts it on the disk.
        if (_hosts.Count == 0 && WorkspacePanel.Visibility != Visibility.Visible && !_addingVault)
            return;
        FlushProps();
        if (_hosts.Count > 0)
            PersistPanels();
        _settings.FlushWrites();
        StopUsersPoll();
        // Teardown comes last because the flush and panel write above still need the hosts.
        TeardownWorkspaceUi();
    }

    /// <summary>Asks for the password or device auth of a locked space and opens it.</summary>
    private async Task PromptUnlockVault(string vaultId)
    {
        // The same guards as SwitchTo, since this dialog can also be reached directly.
        if (_spacesBeingRemoved.Contains(vaultId))
            return;
        if (!RestoreUnlockAllowed(vaultId))
            return;
        var entry = RegistryEntry(vaultId);
        if (entry == null)
            return;
        var s = Strings;
        var displayName = VaultDisplayName(entry);
        var win = NewModal(s["settings.vaultinfo_unlock", "잠금 해제"] + " — " + displayName, width: 440);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(new TextBlock { Text = s["settings.vaultinfo_path", "위치"], Margin = new Thickness(0, 0, 0, 4) });
        var pathRow = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        var browse = new Button { Content = s["lockscreen.choose_folder", "폴더 선택…"], Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0) };
        DockPanel.SetDock(browse, Dock.Right);
        pathRow.Children.Add(browse);
        var pathBox = new TextBox { Text = entry.path, Padding = new Thickness(4), IsReadOnly = true };
        pathRow.Children.Add(pathBox);
        stack.Children.Add(pathRow);
        // The warning shows at once when the registered folder is missing and hides after a folder
        // is picked; the path box is read-only, so Browse is the only way to change it.
        var unavailable = new TextBlock
        {
            Text = s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다. 다시 선택해 주세요."],
            Foreground = System.Windows.Media.Brushes.Firebrick,
            FontSize = 11,
            TextWrapping = TextWrapping.Wrap,
            Visibility = System.IO.Directory.Exists(entry.path) ? Visibility.Collapsed : Visibility.Visible,
            Margin = new Thickness(0, 0, 0, 6),
        };
        stack.Children.Add(unavailable);
        browse.Click += (_, _) =>
        {
            var dialog = new Microsoft.Win32.OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            if (dialog.ShowDialog(win) != true)
                return;
            pathBox.Text = dialog.FolderName;
            unavailable.Visibility = Visibility.Collapsed;
        };
        // Known from _deviceWrappedIds or reported by the folder; a probe that throws goes through
        // SafeStr, and the dialog then offers the password form.
        var deviceWrapped = _deviceWrappedIds.Contains(vaultId)
            || SafeStr(() => uniffi.quanotro_ffi.QuanotroFfiMethods.VaultWrapKind(entry.path)) == "device";
        var pwLabel = new TextBlock { Text = s["lockscreen.password", "비밀번호"], Margin = new Thickness(0, 6, 0, 4) };
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 8) };
        // Checked by default and passed to Unlock as keepUnlocked; it is only added for password
        // spaces.
        var remember = new CheckBox { Content = s["lockscreen.remember_device", "이 기기에서 기억하기"], IsChecked = true, Margin = new Thickness(0, 0, 0, 10) };
        if (deviceWrapped)
        {
            stack.Children.Add(new TextBlock
            {
                Text = s["security.unlock_device_hint", ""], FontSize = 11,
                Foreground = System.Windows.Media.Brushes.Gray, TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 10),
            });
        }
        else
        {
            stack.Children.Add(pwLabel);
            stack.Children.Add(pw);
            stack.Children.Add(remember);
        }
        var error = ErrorLine();
        stack.Children.Add(error);
        var row = ButtonRow();
        var cancel = new Button { Content = s["common.cancel", "취소"], IsCancel = true, Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var ok = new Button { Content = deviceWrapped ? s["security.unlock_device", "기기 인증으로 열기"] : s["settings.vault_open", "열기"], IsDefault = true, Padding = new Thickness(14, 4, 14, 4) };
        row.Children.Add(cancel);
        row.Children.Add(ok);
        stack.Children.Add(row);
        win.Content = stack;
        var opened = false;
        // The password as typed, handed on once the space is open.
        string? typedPassword = null;
        ok.Click += async (_, _) =>
        {
            var path = pathBox.Text.Trim();
            var password = pw.Password;
            // An empty password for a password space does nothing and leaves the dialog open
            // without an error.
            if (!deviceWrapped && password.Length == 0)
                return;
            // All buttons are disabled during the unlock so Cancel, Browse or a second click
            // cannot race the worker; the catch re-enables them.
            cancel.IsEnabled = browse.IsEnabled = ok.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            try
            {
                // Reject a folder that is another space before waking device auth:
                // "wrong folder" must not cost a device prompt.
                string? probed = null;
                // A failing probe counts as no id, so an unreadable folder still reaches the
                // unlock call, which reports its own error.
                try { probed = uniffi.quanotro_ffi.QuanotroFfiMethods.VaultProbe(path).id; }
                catch { }
                // Example: choosing space B's folder while unlocking space A gives probed B, not
                // A, so NotFound is thrown before any device prompt or unlock.
                if (!string.IsNullOrEmpty(probed) && probed != vaultId)
                    throw new uniffi.quanotro_ffi.QuanotroException.NotFound();
                var handle = SessionHandle(vaultId, path);
                var keepUnlocked = remember.IsChecked == true;
                if (deviceWrapped)
                {
                    await DeviceAuth.Authenticate(win, s["security.unlock_device_reason", "스페이스 열기"]);
                    await Task.Run(() => handle.UnlockDevice(path));
                    // Passing device auth lets background bring-up open device-wrapped spaces too,
                    // until LockAllSessions clears the flag.
                    _deviceUnlockAllowed = true;
                }
                else
                {
                    await Task.Run(() => handle.Unlock(path, password, keepUnlocked));
                    typedPassword = password;
                }
                // A folder picked through Browse is stored as the space's new path; failing to
                // store it is ignored because the space is already open.
                if (!SamePath(path, entry.path))
                {
                    try
                    {
                        _vaults.SetPath(vaultId, path, "path", null);
                    }
                    catch
                    {
                    }
                }
                // Only this tells the code after ShowDialog to go on; Cancel or closing the window
                // leaves it false.
                opened = true;
                win.Close();
            }
            catch (Exception ex)
            {
                ShowError(error, ErrorText(ex));
                cancel.IsEnabled = browse.IsEnabled = ok.IsEnabled = true;
            }
        };
        win.Loaded += (_, _) =>
        {
            if (deviceWrapped)
                ok.Focus();
            else
                pw.Focus();
        };
        win.ShowDialog();
        if (!opened)
            return;
        if (_addingVault)
            EndAddVault();
        // The open handle is looked up by id after the dialog closes.
        var h = _vaults.Session(vaultId);
        WithIndexBase(h);
        // When no space was active, opening this one also starts background bring-up; otherwise
        // only this space is opened.
        if (ActiveSession == null)
        {
            // The engine's own path is preferred; the registry path is used when VaultPath throws
            // or returns null.
            SessionAfterOpening(h, SafeStr(() => h.VaultPath()) ?? entry.path);
            FinishUnlock(true, typedPassword, true);
            BringUpBackgroundSessions();
        }
        else
        {
            SessionAfterOpening(h, SafeStr(() => h.VaultPath()) ?? entry.path);
            FinishUnlock(true, typedPassword, true);
        }
    }

    /// <summary>
    /// Wipes keys and decrypted state for every unlocked space. Engine shutdown runs on a
    /// worker so closing the window cannot deadlock waiting on the UI thread.
    /// </summary>
    private void LockAllSessions()
    {
        // Recording for each open space stops before its keys are wiped.
        foreach (var id in _sessions.Keys.ToList())
            _recorder?.StopForLock(id);
        _transcriber?.CancelAll();
        // The generation bump makes any running BringUpBackgroundSessions drop what it unlocks.
        _lockGeneration++;
        _deviceUnlockAllowed = false;
        _securityByVault.Clear();
        // Handles and _vaults are copied to locals because _sessions is cleared below, before the
        // worker runs.
        var apps = _sessions.Values.Select(s => s.App).ToList();
        var vaults = _vaults;
        var before = _lockTask;
        // Each lock awaits the previous one, so locks run in order and _lockTask always holds the
        // latest; a fault in an earlier one does not stop the next.
        _lockTask = Task.Run(async () =>
        {
            try { await before; } catch { }
            try { vaults.StopAllSync(); } catch { }
            foreach (var a in apps)
            {
                try { a.SyncStop(); } catch { }
                try { a.Lock(); } catch { }
            }
        });
        var locking = _lockTask;
        // Back on the UI thread after the worker ends, the lock screen is shown only if this is
        // still the latest lock, removal wants it shown, no removal is running and no space was
        // reopened meanwhile.
        _ = locking.ContinueWith(_ => Dispatcher.BeginInvoke(() =>
        {
            if (ReferenceEquals(locking, _lockTask) && _lockShowsRemoval && _spacesBeingRemoved.Count == 0 && ActiveSession == null)
                ShowLockScreen();
        }));
        // Cleared at once, so ActiveSession and lookups show the locked state while engines are
        // still shutting down on the worker.
        _sessions.Clear();
        // Settings are rebound to the _pending handle in place of the locked one.
        _app = _pending;
        _settings.Rebind(_app);
        _dropImporter = null;
        SyncStatusChanged?.Invoke();
    }

    /// <summary>
    /// True while the latest queued lock worker has not finished.
    /// </summary>
    private bool LockRunning => !_lockTask.IsCompleted;

    private async Task WaitForLockAsync()
    {
        // Faults are ignored; callers only need to run after the lock.
        try { await _lockTask; } catch { }
    }

    /// <summary>
    /// Pumps UI messages until the queued lock task finishes on its worker.
    /// A stuck engine call still blocks.
    /// </summary>
    private void WaitForLockPumping()
    {
        if (!LockRunning)
            return;
        // A nested dispatcher frame keeps UI messages running, including the BeginInvoke that ends
        // the frame.
        var frame = new System.Windows.Threading.DispatcherFrame();
        // ContinueWith runs on fault as well, so the frame ends whenever the task completes.
        _lockTask.ContinueWith(_ => Dispatcher.BeginInvoke(() => frame.Continue = false));
        System.Windows.Threading.Dispatcher.PushFrame(frame);
    }

    /// <summary>
    /// Stops recording, transcription and sync on quit. Idempotent: Exit may run twice.
    /// </summary>
    internal void StopSyncForTermination()
    {
        // The flag makes every call after the first a no-op.
        if (_stoppedForTermination)
            return;
        _stoppedForTermination = true;
        _recorder?.StopForTermination();
        _transcriber?.CancelAll();
        try { _vaults.StopAllSync(); }
        catch { /* best effort */ }
    }

    internal async Task RemoveVault(string vaultId)
    {
        // The active space is left first: the window switches to the first other open space not
        // being removed, otherwise its workspace is saved and torn down.
        if (vaultId == _activeVaultId && ActiveSession != null)
        {
            var other = _registry.FirstOrDefault(e => e.vaultId != vaultId
                && e.vaultId.Length > 0 && _sessions.ContainsKey(e.vaultId)
                && !_spacesBeingRemoved.Contains(e.vaultId));
            if (other != null)
                await SwitchTo(other.vaultId);
            else
                LeaveWorkspace();
        }
        var marked = _spacesBeingRemoved.Add(vaultId);
        _securityByVault.Remove(vaultId);
        _recorder?.StopForLock(vaultId);
        _transcriber?.CancelForLock(vaultId);
        // Taken out of _sessions before the await, so SwitchTo, bring-up and the copy menu no
        // longer see it while it locks.
        if (_sessions.Remove(vaultId, out var session))
        {
            var a = session.App;
            await Task.Run(() =>
            {
                try { a.SyncStop(); } catch { }
                try { a.Lock(); } catch { }
            });
        }
        // Also waits for any queued LockAllSessions so the registry is not changed under a running
        // lock.
        await WaitForLockAsync();
        try
        {
            // A failure is shown and the method goes on; the entry then stays in the registry,
            // which ConfirmDeleteVaultFolder checks.
            await Task.Run(() => _vaults.Remove(vaultId));
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, Strings["error.vault_remove_failed", "목록에서 지우지 못했습니다: {error}", ("error", ErrorText(ex))], Strings["sidebar.vault_remove", "이 기기에서 제거"]);
        }
        ReloadRegistry();
        if (marked) _spacesBeingRemoved.Remove(vaultId);
        CloseVaultInfoIfShowing(vaultId);
        // Only when the removed space is still active, because there was no other to switch to,
        // does the window fall back to the lock screen with the engine's new active id.
        if (_activeVaultId != vaultId)
            return;
        _activeVaultId = SafeStr(() => _vaults.ActiveVaultId());
        _app = _pending;
        _settings.Rebind(_app);
        ShowLockScreen();
    }

    /// <summary>
    /// "Remove from this device": after confirmation, drops the space from this
    /// device's list; its folder stays on disk.
    /// </summary>
    internal async void ConfirmRemoveVault(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry == null)
            return;
        var s = Strings;
        // Refused while any copy between spaces is running.
        if (_vaultCopiesRunning > 0)
        {
            MessageBox.Show(this, CopyBusyText(), s["sidebar.vault_remove", "이 기기에서 제거"],
                MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        var message = s["settings.vaultinfo_remove_confirm", "", ("name", VaultDisplayName(entry))];
        // Cancel is the default result, so Enter or closing the box keeps the space.
        if (MessageBox.Show(this, message, s["sidebar.vault_remove", "이 기기에서 제거"], MessageBoxButton.OKCancel,
            MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
            return;
        try
        {
            await RemoveVault(vaultId);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), s["sidebar.vault_remove", "이 기기에서 제거"],
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    /// <summary>
    /// Remove the space from this device's list and move its folder on disk to
    /// the recycle bin.
    /// </summary>
    internal async void ConfirmDeleteVaultFolder(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry == null)
            return;
        var s = Strings;
        var title = s["sidebar.vault_delete_folder", "저장소 폴더까지 삭제"];
        if (_vaultCopiesRunning > 0)
        {
            MessageBox.Show(this, CopyBusyText(), title, MessageBoxButton.OK, MessageBoxImage.Information);
            return;
        }
        // Read before removal, since the entry is gone afterwards.
        var path = entry.path;
        // A missing folder is refused before anything is removed, so the entry is never dropped
        // for a folder that cannot be recycled.
        if (path.Length == 0 || !System.IO.Directory.Exists(path))
        {
            MessageBox.Show(this, s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다."], title, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        // "**" markers are stripped because MessageBox shows plain text.
        var message = s["sidebar.vault_delete_folder_confirm", "", ("name", VaultDisplayName(entry))].Replace("**", "");
        if (MessageBox.Show(this, message, title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
            return;
        try
        {
            await RemoveVault(vaultId);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), title, MessageBoxButton.OK, MessageBoxImage.Warning);
            return;
        }
        // RemoveVault returns normally even when the entry could not be dropped;
        // then the folder stays where it is.
        if (RegistryEntry(vaultId) != null)
            return;
        // RecycleFolder sets error whenever it returns false.
        if (!RecycleFolder(path, out var error))
            MessageBox.Show(this, s["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", error!)], title, MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    internal void BeginAddVault()
    {
        if (RefuseOverCap())
            return;
        // With no space open, the normal welcome route is used; otherwise the start screen is laid
        // over the workspace with _addingVault set and all sessions stay open.
        if (ActiveSession == null)
        {
            ShowStartRoute(StartRoute.Welcome);
            return;
        }
        // Pending edits are flushed before the workspace is hidden.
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

    internal void EndAddVault()
    {
        // Repeated calls do nothing once add-space mode has ended.
        if (!_addingVault)
            return;
        _addingVault = false;
        CancelJoinRequest();
        LeaveRestoreScreen();
        ResetStartScreenSecrets();
        AddVaultHeader.Visibility = Visibility.Collapsed;
        // Without an active session there is no workspace to return to, so the start screen stays.
        if (ActiveSession == null)
            return;
        // A workspace with no panel hosts and no tree rows goes through FinishUnlock(true) instead
        // of only being made visible again.
        if (_hosts.Count == 0 && _treeRows.Count == 0)
        {
            FinishUnlock(true);
            return;
        }
        LockPanel.Visibility = Visibility.Collapsed;
        WorkspacePanel.Visibility = Visibility.Visible;
    }

    private void AddVaultCancel_Click(object sender, RoutedEventArgs e) => EndAddVault();

    private MenuItem CopyToVaultMenu(SidebarRow row)
    {
        var s = Strings;
        var header = new MenuItem { Header = s["sidebar.copy_to_vault", "다른 저장소로 복사"] };
        // Targets are other spaces that currently have a session; locked spaces are not offered.
        var targets = _registry
            .Where(e => e.vaultId.Length > 0 && e.vaultId != _activeVaultId && _sessions.ContainsKey(e.vaultId))
            .ToList();
        // While a copy runs, the menu holds only a disabled progress item, so no second copy
        // starts from here.
        if (_vaultCopiesRunning > 0)
        {
            header.Items.Add(new MenuItem { Header = s["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"], IsEnabled = false });
            return header;
        }
        if (targets.Count == 0)
        {
            header.Items.Add(new MenuItem { Header = s["sidebar.copy_to_vault_none", "열려 있는 다른 저장소 없음"], IsEnabled = false });
            return header;
        }
        foreach (var target in targets)
        {
            var item = new MenuItem { Header = VaultDisplayName(target) };
            // Each item captures its own row id and target id for the copy.
            item.Click += async (_, _) => await CopyFolderToVault(row.Id, target.vaultId);
            header.Items.Add(item);
        }
        return header;
    }
}
