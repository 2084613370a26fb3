/*
 * Disconnects accounts from the device, deletes the spaces bound to them, and runs the local
 * AI-assistant bridge and its per-space settings. BeginDisconnect confirms with the user and
 * records the account as disconnecting. It then hands the bound space ids to SafelyRemoveSpaces,
 * and only when no space is still bound does it call FinishAccountRemoval, which removes the
 * account from this device and completes the disconnect. SafelyRemoveSpaces and
 * CleanUpRevokedAccount share the _spaceRemovalRunning flag and the _spacesBeingRemoved set, so
 * only one removal runs at a time, and both drive the same progress banner and lock-screen
 * label. The AI members wrap _vaults calls and turn failures into empty arrays, null, a fallback
 * string or a stored error text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Binds the active space to the given account. It does nothing when either value is null,
    /// swallows a failing VaultSetAccount, and notifies listeners in every other case.
    /// </summary>
    private void LinkActiveSpace(string? account)
    {
        var id = _activeVaultId;
        if (account == null || id == null) return;
        try { DeviceApp.VaultSetAccount(id, account); }
        catch { }
        NotifyAccountsChanged();
    }

    /// <summary>
    /// Runs only when exactly one account exists, and offers to bind every open space whose link
    /// kind is "unset" to it. Spaces whose identity is deferred are left out of the offer.
    /// </summary>
    private void OfferBindUnlinkedSpaces(string email)
    {
        if (AccountsNow.Accounts.Count != 1) return;
        var app = DeviceApp;
        var ids = _sessions.Values
            .Where(s => VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(s.VaultId)) ?? "").Kind == "unset"
                        && !SafeBool(() => s.App.VaultIdentityDeferred()))
            .Select(s => s.VaultId)
            .ToList();
        if (ids.Count == 0) return;
        var text = Strings;
        var answer = MessageBox.Show(this,
            text["accounts.bind_prompt", "", ("n", ids.Count.ToString()), ("account", email)],
            text["accounts.bind_prompt_title", "이 기기의 스페이스 연결"],
            MessageBoxButton.YesNo, MessageBoxImage.Question,
            MessageBoxResult.Yes);
        if (answer != MessageBoxResult.Yes) return;
        // Each state is read again inside the change because the modal prompt may have been up
        // while links changed. An id that is no longer "unset" is skipped, so an existing binding
        // is never overwritten.
        ApplyingAccountChange(() =>
        {
            foreach (var id in ids)
            {
                if (VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(id)) ?? "").Kind != "unset") continue;
                try { app.VaultSetAccount(id, email); }
                catch { }
            }
        });
    }

    internal async Task BeginDisconnect(string email)
    {
        var s = Strings;
        var app = DeviceApp;
        // Ids with no registry entry map to the default tuple, whose Id is null, and the Where
        // below drops them. A stale binding therefore never shows up as a nameless row.
        var spaces = VaultIdsBoundTo(email)
            .Select<string, (string Id, string Name, bool Org)>(id =>
            {
                var entry = RegistryEntry(id);
                if (entry == null) return default;
                return (id, VaultDisplayName(entry), SafeBool(() => app.IsOrgVault(id)));
            })
            .Where(x => x.Id != null)
            .ToList();

        var win = NewModal(s["accounts.disconnect_title", "{account} 연결 해제", ("account", email)], 440);
        var panel = new StackPanel { Margin = new Thickness(20) };
        if (spaces.Count == 0)
        {
            panel.Children.Add(Body(s["accounts.disconnect_none", ""]));
        }
        else
        {
            panel.Children.Add(Body(s["accounts.disconnect_body", ""]));
            foreach (var space in spaces)
                panel.Children.Add(new TextBlock { Text = (space.Org ? "🏢 " : "👤 ") + space.Name, Margin = new Thickness(8, 0, 0, 4) });
            // The keep hint appears only when at least one personal (non-org) space is listed.
            if (spaces.Any(x => !x.Org))
                panel.Children.Add(new TextBlock
                {
                    Text = s["accounts.disconnect_keep_hint", ""],
                    FontSize = 11,
                    Foreground = Brushes.Gray,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 8, 0, 0)
                });
        }
        var buttons = ButtonRow();
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true
        };
        var confirm = new Button
        {
            Content = s["accounts.disconnect_confirm", "연결 해제"],
            Padding = new Thickness(14, 4, 14, 4),
            Foreground = Brushes.Firebrick
        };
        buttons.Children.Add(cancel);
        buttons.Children.Add(confirm);
        panel.Children.Add(buttons);
        win.Content = panel;
        // Only the confirm button sets this flag. Closing by Cancel, Esc (through IsCancel) or the
        // title bar all count as declining.
        var confirmed = false;
        cancel.Click += (_, _) => win.Close();
        confirm.Click += (_, _) => { confirmed = true; win.Close(); };
        win.ShowDialog();

        if (!confirmed)
        {
            // The disconnecting marker is cleared only if it names this account, so a marker left
            // for another account stays in place.
            if (AccountsNow.Disconnecting == email)
            {
                try { app.SetDisconnectingAccount(""); }
                catch { }
            }
            NotifyAccountsChanged();
            return;
        }
        // The marker is recorded before any space is deleted, so a run that stops partway can be
        // picked up later by ResumeDisconnectIfNeeded.
        try { app.SetDisconnectingAccount(email); }
        catch { }
        NotifyAccountsChanged();
        // A false result means the user cancelled at an unshared-changes prompt, or another
        // non-disconnect removal refused to start. The marker is then cleared and the account
        // stays connected.
        if (!await SafelyRemoveSpaces(spaces.Select(x => x.Id).ToList(), SpaceRemovalKind.Disconnect, email))
        {
            try { app.SetDisconnectingAccount(""); }
            catch { }
            NotifyAccountsChanged();
            return;
        }
        // Spaces kept during a Disconnect were unbound inside SafelyRemoveSpaces, so they no
        // longer count here. Any space still bound, for example because its deletion failed, stops
        // the removal and leaves the marker set.
        if (VaultIdsBoundTo(email).Count > 0)
        {
            NotifyAccountsChanged();
            return;
        }
        await FinishAccountRemoval(email);
    }

    /// <summary>계정을 떼기 시작했다고 남겨 둔 것이 있으면 마저 한다. 도중에 닫혔다면 다시 물어 원하면 잇는다.</summary>
    private async void ResumeDisconnectIfNeeded()
    {
        // An empty marker means no disconnect is pending.
        var disconnecting = AccountsNow.Disconnecting;
        if (disconnecting.Length == 0) return;
        var app = DeviceApp;
        // If the marked account no longer exists, the marker is stale and is cleared silently
        // without asking.
        if (AccountsNow.Account(disconnecting) == null)
        {
            try { app.SetDisconnectingAccount(""); }
            catch { }
            return;
        }
        var s = Strings;
        var answer = MessageBox.Show(this,
            s["accounts.resume_body", "", ("account", disconnecting)],
            s["accounts.resume_title", "연결 해제를 마치지 못했습니다"],
            MessageBoxButton.OKCancel, MessageBoxImage.Question,
            MessageBoxResult.OK);
        // OK runs the whole BeginDisconnect flow again, including its confirmation dialog. Any
        // other answer drops the pending disconnect.
        if (answer == MessageBoxResult.OK) { await BeginDisconnect(disconnecting); return; }
        try { app.SetDisconnectingAccount(""); }
        catch { }
        NotifyAccountsChanged();
    }

    private async Task FinishAccountRemoval(string email)
    {
        var app = DeviceApp;
        // Pending settings writes are flushed first, because the settings are reloaded from
        // storage once the disconnect finishes.
        _settings.FlushWrites();
        await ApplyingAccountChangeAsync(async () =>
        {
            // The account leaves this device (host role released, backup off, account removed),
            // then the disconnecting marker is cleared.
            await new AccountRemoval { owner = this, email = email, app = app }.RemoveAsync();
            try { app.SetDisconnectingAccount(""); }
            catch { }
        });
        // Clears the stored org info for the account, then reloads settings to reflect the
        // backend's changes.
        SetOrgInfo(email, null);
        _settings.Reload();
    }

    /// <summary>
    /// Deletes each listed space that is still registered and bound to the account, asking first
    /// about unconfirmed changes when the kind calls for it. It returns false only when the user
    /// cancels or another removal is already running.
    /// </summary>
    internal async Task<bool> SafelyRemoveSpaces(List<string> ids, SpaceRemovalKind kind, string account)
    {
        // While another removal runs, only a Disconnect waits, checking every 300 ms. Any other
        // kind returns false at once, so the request is dropped rather than queued.
        if (_spaceRemovalRunning)
        {
            if (kind != SpaceRemovalKind.Disconnect) return false;
            while (_spaceRemovalRunning)
                await Task.Delay(300);
        }
        // An empty account returns true without touching anything.
        if (account.Length == 0) return true;
        _spaceRemovalRunning = true;
        var removed = 0;
        var app = DeviceApp;
        // All matching ids are marked as being removed up front, before the first await, so other
        // code sees the whole batch from the start.
        foreach (var id in ids)
        {
            if (RegistryEntry(id) != null && (SafeStr(() => app.VaultAccount(id)) ?? "") == account)
                _spacesBeingRemoved.Add(id);
        }
        try
        {
            foreach (var id in ids)
            {
                var entry = RegistryEntry(id);
                if (entry == null) continue;
                // Each id is checked again because earlier iterations awaited and showed dialogs,
                // during which bindings may have changed.
                if ((SafeStr(() => app.VaultAccount(id)) ?? "") != account) continue;
                var name = VaultDisplayName(entry);
                ShowRemovalProgress(Strings["accounts.disconnect_progress", "{name} 닫는 중…", ("name", name)]);
                // For the active space, properties and settings are flushed before it is closed so
                // its latest edits are written.
                if (id == _activeVaultId)
                {
                    FlushProps();
                    _settings.FlushWrites();
                }
                // Space deletion waits until no vault copy is still running, checking every 200
                // ms.
                while (_vaultCopiesRunning > 0)
                    await Task.Delay(200);
                var syncing = SessionFor(id);
                // An open space gets up to 30 seconds to finish a running sync before its unshared
                // changes are counted.
                if (syncing != null)
                    await SyncOnceForRemoval(syncing, 30);

                // The count stays null when no session is open, the space is locked, or the query
                // throws. Because null is not 0, an unknown count still prompts: null shows the
                // "unknown" text, 3 shows a count of 3, and only 0 skips the prompt.
                uint? unshared = null;
                var session = SessionFor(id);
                if (session != null)
                {
                    var openApp = session.App;
                    try
                    {
                        unshared = await Task.Run(() => openApp.IsUnlocked() ? openApp.VaultUnsharedChanges() : (uint?)null);
                    }
                    catch { unshared = null; }
                }
                if (unshared != 0 && AccountRules.Asks(kind))
                {
                    var answer = AskUnshared(name, unshared);
                    if (answer != UnsharedAnswer.Delete)
                    {
                        // CancelAll stops the whole batch and returns false. Spaces already
                        // deleted stay deleted, and the finally block still resets the shared
                        // state.
                        if (answer != UnsharedAnswer.Keep) return false;
                        // Under a Disconnect, a kept space is unbound from the account so the
                        // check in BeginDisconnect no longer counts it. For other kinds, the space
                        // is only skipped.
                        if (kind == SpaceRemovalKind.Disconnect)
                        {
                            ApplyingAccountChange(() =>
                            {
                                try { app.VaultSetAccount(id, ""); }
                                catch { }
                            });
                        }
                        _spacesBeingRemoved.Remove(id);
                        continue;
                    }
                }
                // The binding is checked once more after the awaits and the prompt, right before
                // the folder is deleted.
                if (RegistryEntry(id) != null && (SafeStr(() => app.VaultAccount(id)) ?? "") == account)
                {
                    if (await DeleteVaultFolder(id))
                        removed++;
                }
            }
        }
        finally
        {
            // Always runs, even after a cancel or an exception: it releases the flag, unmarks all
            // spaces, hides the banner and restores the lock screen if it was showing removal
            // progress.
            _spaceRemovalRunning = false;
            _spacesBeingRemoved.Clear();
            ShowRemovalProgress(null);
            NotifyAccountsChanged();
            if (_lockShowsRemoval)
                ShowLockScreen();
        }
        // The org-removed notice appears only if at least one space was actually deleted.
        if (kind == SpaceRemovalKind.OrgRemoved && removed > 0)
            MessageBox.Show(this, Strings["accounts.org_removed", "", ("account", account)], "quanotro", MessageBoxButton.OK, MessageBoxImage.Information);
        return true;
    }

    private void StartOrgRemoval(List<string> ids, SpaceRemovalKind kind, string account)
    {
        // Fire-and-forget start. A call made while a removal is running is ignored rather than
        // queued.
        if (_spaceRemovalRunning) return;
        _ = SafelyRemoveSpaces(ids, kind, account);
    }

    /// <summary>
    /// Offers three choices. The Closing handler blocks closing through the title bar or Alt+F4
    /// until one of the buttons has set an answer.
    /// </summary>
    private UnsharedAnswer AskUnshared(string name, uint? count)
    {
        var s = Strings;
        var win = NewModal(s["accounts.unshared_title", "확인되지 않은 변경"], 440);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(count is uint n
            ? s["accounts.unshared_body", "", ("name", name), ("n", n.ToString())]
            : s["accounts.unshared_unknown", "", ("name", name)]));
        var buttons = ButtonRow();
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0)
        };
        var keep = new Button
        {
            Content = s["accounts.unshared_skip", "이 스페이스는 남기기"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0)
        };
        var delete = new Button
        {
            Content = s["accounts.unshared_delete", "삭제"],
            Padding = new Thickness(14, 4, 14, 4),
            Foreground = Brushes.Firebrick
        };
        buttons.Children.Add(cancel);
        buttons.Children.Add(keep);
        buttons.Children.Add(delete);
        panel.Children.Add(buttons);
        win.Content = panel;
        UnsharedAnswer? answer = null;
        cancel.Click += (_, _) => { answer = UnsharedAnswer.CancelAll; win.Close(); };
        keep.Click += (_, _) => { answer = UnsharedAnswer.Keep; win.Close(); };
        delete.Click += (_, _) => { answer = UnsharedAnswer.Delete; win.Close(); };
        win.Closing += (_, e) =>
        {
            if (answer == null) e.Cancel = true;
        };
        // The previous modal flag is saved and restored rather than reset to false, so an outer
        // modal keeps its state.
        var wasUp = _userModalUp;
        _userModalUp = true;
        try { win.ShowDialog(); }
        finally { _userModalUp = wasUp; }
        return answer ?? UnsharedAnswer.CancelAll;
    }

    /// <summary>
    /// Returns at once if the space is locked, not syncing, or the check throws. Otherwise it polls
    /// the pending count once a second until it reaches 0 or null, a query fails, or the deadline
    /// passes; with 30 seconds that is about 30 polls. It never throws and never reports whether
    /// the sync finished.
    /// </summary>
    private static async Task SyncOnceForRemoval(VaultSession session, int timeoutSeconds)
    {
        var app = session.App;
        bool running;
        try { running = await Task.Run(() => app.IsUnlocked() && app.SyncIsRunning()); }
        catch { return; }
        if (!running) return;
        var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        while (DateTime.UtcNow < deadline)
        {
            uint? pending;
            try { pending = await Task.Run(() => app.IsUnlocked() ? app.VaultUnsharedChanges() : (uint?)null); }
            catch { break; }
            if (pending == null || pending == 0) return;
            await Task.Delay(1000);
        }
    }

    private async Task<bool> DeleteVaultFolder(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry == null) return false;
        // The path is read before RemoveVault because the registry entry is gone afterwards.
        var path = entry.path;
        try { await RemoveVault(vaultId); }
        catch { return false; }
        // Success is judged by the entry having left the registry, not by RemoveVault returning.
        if (RegistryEntry(vaultId) != null) return false;
        _securityByVault.Remove(vaultId);
        _deviceWrappedIds.Remove(vaultId);
        // Failing to move the folder to the recycle bin only shows a warning. The method still
        // returns true, because the space is already unregistered.
        if (path.Length > 0 && Directory.Exists(path) && !RecycleFolder(path, out var error))
            MessageBox.Show(this,
                Strings["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", error)],
                VaultDisplayName(entry), MessageBoxButton.OK, MessageBoxImage.Warning);
        return true;
    }

    /// <summary>
    /// Null text hides the drop banner only when no vault copies are running, since copies use the
    /// same banner.
    /// </summary>
    private void ShowRemovalProgress(string? text)
    {
        _removalProgressText = text;
        if (_lockShowsRemoval && text != null)
            LoadingLabel.Text = text;
        if (text != null)
        {
            DropBannerText.Text = text;
            DropBannerBar.IsIndeterminate = true;
            DropBannerBar.Visibility = Visibility.Visible;
            DropBanner.Visibility = Visibility.Visible;
            return;
        }
        if (_vaultCopiesRunning == 0)
        {
            DropBannerBar.IsIndeterminate = false;
            DropBanner.Visibility = Visibility.Collapsed;
        }
    }

    internal async Task CleanUpRevokedAccount(string email)
    {
        // The set holds one entry per email, so a second cleanup for the same account returns at
        // once while the first is still running.
        if (!_revokedCleaning.Add(email)) return;
        try
        {
            // Waits for any other removal and then takes the shared flag itself. Unlike
            // SafelyRemoveSpaces, there is no sync wait and no unshared-changes prompt: every
            // bound space is deleted.
            while (_spaceRemovalRunning)
                await Task.Delay(300);
            _spaceRemovalRunning = true;
            try
            {
                var app = DeviceApp;
                var ids = VaultIdsBoundTo(email)
                    .Where(id => RegistryEntry(id) != null && (SafeStr(() => app.VaultAccount(id)) ?? "") == email)
                    .ToList();
                foreach (var id in ids)
                    _spacesBeingRemoved.Add(id);
                foreach (var id in ids)
                {
                    var entry = RegistryEntry(id);
                    if (entry == null) continue;
                    if ((SafeStr(() => app.VaultAccount(id)) ?? "") != email) continue;
                    ShowRemovalProgress(Strings["accounts.disconnect_progress", "{name} 닫는 중…", ("name", VaultDisplayName(entry))]);
                    if (id == _activeVaultId)
                    {
                        FlushProps();
                        _settings.FlushWrites();
                    }
                    await DeleteVaultFolder(id);
                }
            }
            finally
            {
                _spaceRemovalRunning = false;
                _spacesBeingRemoved.Clear();
                ShowRemovalProgress(null);
                if (_lockShowsRemoval)
                    ShowLockScreen();
            }
            // The account is finished off only when none of its spaces remain bound. Otherwise
            // listeners are just refreshed.
            if (VaultIdsBoundTo(email).Count > 0)
            {
                NotifyAccountsChanged();
                return;
            }
            await FinishAccountRemoval(email);
            NotifyAccountsChanged();
            MessageBox.Show(this,
                Strings["security.cleaned_revoked", "", ("account", email)],
                Strings["security.cleaned_title", "스페이스를 정리했습니다"],
                MessageBoxButton.OK, MessageBoxImage.Information);
        }
        finally
        {
            _revokedCleaning.Remove(email);
        }
    }

    /// <summary>
    /// Holds the text of the last failure to enable or start the bridge. It is null after a
    /// successful start or while the assistant is disabled.
    /// </summary>
    internal string? AiStartError
    {
        get;
        private set;
    }

    /// <summary>
    /// The bridge executable is expected next to the application binaries.
    /// </summary>
    internal static string AiBridgePath
        => System.IO.Path.Combine(AppContext.BaseDirectory, "quanotro-mcp.exe");

    internal bool AiEnabled => SafeBool(() => _vaults.McpEnabled());

    private void InstallAi()
    {
        RefreshAiDailyTitles();
        AiStartIfEnabled();
    }

    private void RefreshAiDailyTitles()
    {
        try { _aiDailyTitles.Update(_settings); }
        catch { }
    }

    private void AiStartIfEnabled()
    {
        // When disabled, any old error is cleared and nothing is started.
        if (!AiEnabled) { AiStartError = null; return; }
        try
        {
            // The listener is created once and reused on every later start.
            _aiListener ??= new ShellMcpListener(this);
            _vaults.McpStart(_aiListener);
            AiStartError = null;
        }
        catch (Exception ex) { AiStartError = ErrorText(ex); }
    }

    internal void AiSetEnabled(bool on)
    {
        // If saving the flag fails, the error is stored and nothing else changes.
        try { _vaults.SetMcpEnabled(on); }
        catch (Exception ex) { AiStartError = ErrorText(ex); return; }
        AiStartIfEnabled();
        // Focus is reset, then cleared when turning off or reported from the current screen when
        // turning on.
        _aiFocus = null;
        if (!on) AiClearFocus();
        else AiReportScreen();
    }

    internal McpClientFfi[] AiClients()
    {
        try { return _vaults.McpClients(); }
        catch { return Array.Empty<McpClientFfi>(); }
    }

    internal void AiRemoveClient(string id)
    {
        try { _vaults.McpRemoveClient(id); }
        catch { }
    }

    internal string? AiInstallClaudeDesktop()
    {
        // Returns null on failure, with the message written to the trace log.
        try { return _vaults.McpInstallClaudeDesktop(AiBridgePath); }
        catch (Exception ex) { Trace.WriteLine($"[ai] Claude Desktop config: {ex.Message}"); return null; }
    }

    internal string? AiInstallCodex()
    {
        try { return _vaults.McpInstallCodex(AiBridgePath); }
        catch (Exception ex) { Trace.WriteLine($"[ai] Codex config: {ex.Message}"); return null; }
    }

    /// <summary>Claude Code에 깔 때 차려 보여 줄 터미널 출입말 한 줄.</summary>
    internal string AiClaudeCodeCommand()
    {
        // If the backend cannot build the command, a locally formatted command with the bridge
        // path is returned instead.
        try { return _vaults.McpClaudeCodeCommand(AiBridgePath); }
        catch { return $"claude mcp add --scope user quanotro -- \"{AiBridgePath}\""; }
    }

    /// <summary>Codex에 깔 때 차려 보여 줄 터미널 출입말 한 줄.</summary>
    internal static string AiCodexCommand()
        => $"codex mcp add quanotro -- \"{AiBridgePath}\"";

    internal AiSpaceSettingsFfi? AiSpaceSettings(string vaultId)
    {
        try { return _vaults.AiSpaceSettings(vaultId); }
        catch { return null; }
    }

    internal async Task AiSetSpaceSettingsAsync(string vaultId, bool enabled, string level, bool allowTrash)
    {
        // blockedByOrg is always false here: the org decides it, not this page. The bindings'
        // record has no field for allowTrash, so it does not travel. The save runs on the thread
        // pool, and failures appear as a warning box.
        var settings = new AiSpaceSettingsFfi(enabled, level, false);
        try { await Task.Run(() => _vaults.SetAiSpaceSettings(vaultId, settings)); }
        catch (Exception ex) { MessageBox.Show(this, ErrorText(ex), "quanotro", MessageBoxButton.OK, MessageBoxImage.Warning); }
    }

    internal McpToolUsageFfi[] AiClientUsage(string clientId)
    {
        try { return _vaults.McpClientUsage(clientId); }
        catch { return Array.Empty<McpToolUsageFfi>(); }
    }

    /// <summary>
    /// Created lazily on first use and reused afterwards.
    /// </summary>
    internal SemanticSearchStore SemanticSearch
        => _semantic ??= new SemanticSearchStore(_vaults, _configDir, Dispatcher);

    internal string AiShownVaultId => _activeVaultId;

    internal static string AiCliPath => Path.Combine(AppContext.BaseDirectory, "bin", "quanotro.exe");

    /// <summary>
    /// Returns "missing", "ready" or "not_on_path". It reads the raw user and machine Path values
    /// from the registry, unexpanded, and checks whether either one holds the CLI's directory.
    /// </summary>
    internal static string AiCliState()
    {
        if (!File.Exists(AiCliPath)) return "missing";
        var dir = Path.GetDirectoryName(AiCliPath)!;
        var user = RegistryPath(Registry.CurrentUser, "Environment");
        var machine = RegistryPath(Registry.LocalMachine, @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment");
        return AiClientRules.PathHasDir(user, dir) || AiClientRules.PathHasDir(machine, dir) ? "ready" : "not_on_path";
    }

    /// <summary>
    /// Yields an empty string when the key or value is absent or cannot be read.
    /// </summary>
    private static string RegistryPath(RegistryKey root, string subKey)
    {
        try { using var k = root.OpenSubKey(subKey); return k?.GetValue("Path", "", RegistryValueOptions.DoNotExpandEnvironmentNames) as string ?? ""; }
        catch { return ""; }
    }

    /// <summary>
    /// Runs on the thread pool and never throws: failures come back as strings starting with
    /// "error:".
    /// </summary>
    internal Task<string> AiInstallSkillAsync()
        => Task.Run(() =>
        {
            try { return _vaults.InstallAgentSkill(); }
            catch (QuanotroException.Io ex) { return $"error:{ex.msg}"; }
            catch (Exception ex) { return $"error:{ex.Message}"; }
        });

    internal McpActivityFfi[] AiActivity(string vaultId)
    {
        // Asks the backend for at most 20 entries and returns an empty array on failure.
        try { return _vaults.McpActivity(vaultId, 20); }
        catch { return Array.Empty<McpActivityFfi>(); }
    }
}
