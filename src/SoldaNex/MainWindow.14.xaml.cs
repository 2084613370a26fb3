using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // A removal of one or more spaces is running.
    private bool _spaceRemovalRunning;
    private string? _removalProgressText;
    private bool _lockShowsRemoval;

    private ShellMcpListener? _aiListener;

    private (string? Vault, string? Doc, bool HasSlice)? _aiFocus;
    private bool _userModalUp;

    private readonly QuanotroVaults _vaults;

    private string? _activeVaultId;
    private int _vaultCopiesRunning;

    private readonly AppSettings _settings;

    // Nothing but this Login's spaces: offering it to a multi-account device would pick the
    // binding for the user.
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
        var S = Strings;
        if (MessageBox.Show(this,
                S["accounts.bind_prompt", "", ("n", ids.Count.ToString()), ("account", email)],
                S["accounts.bind_prompt_title", "이 기기의 스페이스 연결", []],
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) != MessageBoxResult.Yes) return;
        // One change applied once, not one per space.
        ApplyingAccountChange(() =>
        {
            foreach (var id in ids)
                if (VaultAccountLink.Parse(SafeStr(() => app.VaultAccountState(id)) ?? "").Kind == "unset")
                    try { app.VaultSetAccount(id, email); } catch { }
        });
    }

    internal async Task BeginDisconnect(string email)
    {
        var S = Strings;
        var app = DeviceApp;
        var cards = VaultIdsBoundTo(email).Select(id =>
        {
            var entry = RegistryEntry(id);
            return entry == null ? default : (id, VaultDisplayName(entry), SafeBool(() => app.IsOrgVault(id)));
        }).Where(x => x.id != null).ToList();

        var win = NewModal(S["accounts.disconnect_title", "{account} 연결 해제", ("account", email)], 440);
        var panel = new StackPanel { Margin = new Thickness(20) };
        if (cards.Count == 0)
            panel.Children.Add(Body(S["accounts.disconnect_none"]));
        else
        {
            panel.Children.Add(Body(S["accounts.disconnect_body"]));
            foreach (var c in cards)
                panel.Children.Add(new TextBlock { Text = (c.Item3 ? "🏢 " : "👤 ") + c.Item2, Margin = new Thickness(8, 0, 0, 4) });
            if (cards.Any(x => !x.Item3))
                panel.Children.Add(new TextBlock { Text = S["accounts.disconnect_keep_hint"], FontSize = 11, Foreground = System.Windows.Media.Brushes.Gray, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });
        }
        var row = ButtonRow();
        var cancel = new Button { Content = S["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var confirm = new Button { Content = S["accounts.disconnect_confirm", "연결 해제"], Padding = new Thickness(14, 4, 14, 4), Foreground = System.Windows.Media.Brushes.Firebrick };
        row.Children.Add(cancel); row.Children.Add(confirm); panel.Children.Add(row);
        win.Content = panel;

        var confirmed = false;
        cancel.Click += (_, _) => win.Close();
        confirm.Click += (_, _) => { confirmed = true; win.Close(); };
        win.ShowDialog();
        if (!confirmed)
        {
            // Clearing the flag has to show at once too, not on the next change.
            if (AccountsNow.Disconnecting == email) try { app.SetDisconnectingAccount(""); } catch { }
            NotifyAccountsChanged();
            return;
        }
        // The flag is set first, so an interrupted disconnect is picked up on the next startup.
        try { app.SetDisconnectingAccount(email); } catch { }
        NotifyAccountsChanged();

        if (!await SafelyRemoveSpaces(cards.Select(x => x.id).ToList(), SpaceRemovalKind.Disconnect, email))
        {
            try { app.SetDisconnectingAccount(""); } catch { }
            NotifyAccountsChanged();
            return;
        }
        // Spaces still bound to this account keep it from being forgotten.
        if (VaultIdsBoundTo(email).Count > 0) { NotifyAccountsChanged(); return; }
        await FinishAccountRemoval(email);
    }

    private async void ResumeDisconnectIfNeeded()
    {
        var me = AccountsNow;
        var email = me.Disconnecting;
        if (email.Length == 0) return;
        var app = DeviceApp;
        if (me.Account(email) == null)
        {
            // Already gone — finished the removal but had not cleared the flag yet.
            try { app.SetDisconnectingAccount(""); } catch { }
            return;
        }
        var S = Strings;
        if (MessageBox.Show(this,
                S["accounts.resume_body", "", ("account", email)],
                S["accounts.resume_title", "연결 해제를 마치지 못했습니다", []],
                MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.OK)
            await BeginDisconnect(email);
        else
        {
            try { app.SetDisconnectingAccount(""); } catch { }
            NotifyAccountsChanged();
        }
    }

    private async Task FinishAccountRemoval(string email)
    {
        var app = DeviceApp;
        _settings.FlushWrites();
        await ApplyingAccountChangeAsync(() => app.ForgetAccount(email));
        SetOrgInfo(email, null);
        _settings.Reload();
    }

    internal async Task<bool> SafelyRemoveSpaces(List<string> ids, SpaceRemovalKind kind, string account)
    {
        if (_spaceRemovalRunning)
        {
            // Only a disconnect waits for a removal already running; anything else gives up.
            if (kind != SpaceRemovalKind.Disconnect) return false;
            while (_spaceRemovalRunning) await Task.Delay(300);
        }
        if (account.Length == 0) return true;
        _spaceRemovalRunning = true;
        var removed = 0;
        // Marked before anything awaits.
        var app = DeviceApp;
        foreach (var id in ids)
            if (RegistryEntry(id) != null && (SafeStr(() => app.VaultAccount(id)) ?? "") == account)
                _spacesBeingRemoved.Add(id);
        try
        {
            foreach (var id in ids)
            {
                var entry = RegistryEntry(id);
                if (entry == null) continue;
                if ((SafeStr(() => app.VaultAccount(id)) ?? "") != account) continue;   // kept
                var name = VaultDisplayName(entry);
                ShowRemovalProgress(Strings["accounts.disconnect_progress", "{name} 닫는 중…", ("name", name)]);
                // Buffered props and settings are written before the space they belong to goes.
                if (id == _activeVaultId)
                {
                    FlushProps(); _settings.FlushWrites();
                }
                while (_vaultCopiesRunning > 0) await Task.Delay(200);
                // Last local contribution first — then ask about anything still unshared.
                var copy = SessionFor(id);
                if (copy != null) await SyncOnceForRemoval(copy, 30);
                uint? pendingCount = null;
                var copyNow = SessionFor(id);
                if (copyNow != null)
                {
                    var copyApp = copyNow.App;
                    try { pendingCount = await Task.Run(() => copyApp.IsUnlocked() ? copyApp.VaultUnsharedChanges() : (uint?)null); }
                    catch { pendingCount = null; }
                }
                if (pendingCount is not 0 && AccountRules.Asks(kind))
                {
                    switch (AskUnshared(name, pendingCount))
                    {
                        case UnsharedAnswer.CancelAll: return false;
                        case UnsharedAnswer.Keep:
                            if (kind == SpaceRemovalKind.Disconnect)
                                ApplyingAccountChange(() => { try { app.VaultSetAccount(id, ""); } catch { } });
                            _spacesBeingRemoved.Remove(id);
                            continue;
                    }
                }
                // Checked again: the binding may have changed while the question was up.
                if (RegistryEntry(id) != null
                    && (SafeStr(() => app.VaultAccount(id)) ?? "") == account
                    && await DeleteVaultFolder(id))
                    removed++;
            }
        }
        finally
        {
            _spaceRemovalRunning = false;
            _spacesBeingRemoved.Clear();
            ShowRemovalProgress(null);
            NotifyAccountsChanged();   // the picker's card can still read "removing a space"
            if (_lockShowsRemoval) ShowLockScreen();
        }
        if (kind == SpaceRemovalKind.OrgRemoved && removed > 0)
            MessageBox.Show(this, Strings["accounts.org_removed", "", ("account", account)], "quanotro", MessageBoxButton.OK, MessageBoxImage.Information);
        return true;
    }

    private void StartOrgRemoval(List<string> ids, SpaceRemovalKind kind, string account)
    {
        if (_spaceRemovalRunning) return;
        _ = SafelyRemoveSpaces(ids, kind, account);
    }

    private UnsharedAnswer AskUnshared(string name, uint? count)
    {
        var S = Strings;
        var win = NewModal(S["accounts.unshared_title", "확인되지 않은 변경"], 440);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(count is { } n
            ? S["accounts.unshared_body", "", ("name", name), ("n", n.ToString())]
            : S["accounts.unshared_unknown", "", ("name", name)]));
        var row = ButtonRow();
        var cancel = new Button { Content = S["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var keep = new Button { Content = S["accounts.unshared_skip", "이 스페이스는 남기기"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var delete = new Button { Content = S["accounts.unshared_delete", "삭제"], Padding = new Thickness(14, 4, 14, 4), Foreground = System.Windows.Media.Brushes.Firebrick };
        row.Children.Add(cancel); row.Children.Add(keep); row.Children.Add(delete);
        panel.Children.Add(row);
        win.Content = panel;

        UnsharedAnswer? answer = null;
        cancel.Click += (_, _) => { answer = UnsharedAnswer.CancelAll; win.Close(); };
        keep.Click += (_, _) => { answer = UnsharedAnswer.Keep; win.Close(); };
        delete.Click += (_, _) => { answer = UnsharedAnswer.Delete; win.Close(); };
        // Nothing but the three buttons ends this.
        win.Closing += (_, e) => { if (answer == null) e.Cancel = true; };
        var was = _userModalUp; _userModalUp = true;
        try { win.ShowDialog(); } finally { _userModalUp = was; }
        return answer ?? UnsharedAnswer.CancelAll;
    }

    // A running sync gets until the deadline to push what is left before the space is removed.
    private static async Task SyncOnceForRemoval(VaultSession session, int timeoutSeconds)
    {
        var app = session.App;
        var running = false;
        try { running = await Task.Run(() => app.IsUnlocked() && app.SyncIsRunning()); } catch { return; }
        if (!running) return;
        var deadline = DateTime.UtcNow.AddSeconds(timeoutSeconds);
        while (DateTime.UtcNow < deadline)
        {
            uint? n;
            try { n = await Task.Run(() => app.IsUnlocked() ? app.VaultUnsharedChanges() : (uint?)null); }
            catch { break; }
            if (n is not > 0) return;   // nothing left — or the session closed
            await Task.Delay(1000);
        }
    }

    // Removes the space from the roster, then moves its folder to the recycle bin.
    // Reports whether the space is gone.
    private async Task<bool> DeleteVaultFolder(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        if (entry == null) return false;
        var path = entry.path;
        try { await RemoveVault(vaultId); } catch { return false; }
        // A space still listed is a space still there.
        if (RegistryEntry(vaultId) != null) return false;
        _securityByVault.Remove(vaultId);
        _deviceWrappedIds.Remove(vaultId);
        if (path.Length > 0 && Directory.Exists(path)
            && !RecycleFolder(path, out var cleanUp))
            // The space is already gone, so this only tells.
            MessageBox.Show(this, Strings["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", cleanUp!)],
                VaultDisplayName(entry), MessageBoxButton.OK, MessageBoxImage.Warning);
        return true;
    }

    private void ShowRemovalProgress(string? text)
    {
        _removalProgressText = text;
        if (_lockShowsRemoval && text != null) LoadingLabel.Text = text;
        if (text != null)
        {
            DropBannerText.Text = text;
            DropBannerBar.IsIndeterminate = true;
            DropBannerBar.Visibility = Visibility.Visible;
            DropBanner.Visibility = Visibility.Visible;
        }
        else if (_vaultCopiesRunning == 0)
        {
            DropBannerBar.IsIndeterminate = false;
            DropBanner.Visibility = Visibility.Collapsed;
        }
    }

    internal async Task CleanUpRevokedAccount(string email)
    {
        if (!_revokedCleaning.Add(email)) return;
        try
        {
            while (_spaceRemovalRunning) await Task.Delay(300);
            _spaceRemovalRunning = true;
            try
            {
                // Everything still bound here is removed without asking: there is no
                // account left to ask.
                var app = DeviceApp;
                var victims = VaultIdsBoundTo(email)
                    .Where(id => RegistryEntry(id) != null
                                 && (SafeStr(() => app.VaultAccount(id)) ?? "") == email)
                    .ToList();
                foreach (var id in victims) _spacesBeingRemoved.Add(id);
                foreach (var id in victims)
                {
                    var entry = RegistryEntry(id);
                    if (entry == null) continue;
                    if ((SafeStr(() => app.VaultAccount(id)) ?? "") != email) continue;   // kept
                    ShowRemovalProgress(Strings["accounts.disconnect_progress", "{name} 닫는 중…", ("name", VaultDisplayName(entry))]);
                    if (id == _activeVaultId)
                    {
                        FlushProps(); _settings.FlushWrites();
                    }
                    await DeleteVaultFolder(id);
                }
            }
            finally
            {
                _spaceRemovalRunning = false;
                _spacesBeingRemoved.Clear();
                ShowRemovalProgress(null);
                if (_lockShowsRemoval) ShowLockScreen();
            }
            // Not everything may have gone.
            if (VaultIdsBoundTo(email).Count > 0) { NotifyAccountsChanged(); return; }
            await FinishAccountRemoval(email);
            NotifyAccountsChanged();   // the picker's list still names the account we just removed
            MessageBox.Show(this,
                Strings["security.cleaned_revoked", "", ("account", email)],
                Strings["security.cleaned_title", "스페이스를 정리했습니다"], MessageBoxButton.OK, MessageBoxImage.Information);
        }
        finally { _revokedCleaning.Remove(email); }
    }

    // ------------------------------------------------------------------ AI

    internal string? AiStartError { get; private set; }

    internal static string AiBridgePath =>
        Path.Combine(AppContext.BaseDirectory, "quanotro-mcp.exe");

    internal bool AiEnabled => SafeBool(() => _vaults.McpEnabled());

    private void InstallAi()
    {
        RefreshAiDailyTitles();
        AiStartIfEnabled();
    }

    private void RefreshAiDailyTitles()
    {
        try { _aiDailyTitles.Update(_settings); } catch { }
    }

    private void AiStartIfEnabled()
    {
        if (!AiEnabled) { AiStartError = null; return; }
        try
        {
            _aiListener ??= new ShellMcpListener(this);
            _vaults.McpStart(_aiListener);
            AiStartError = null;
        }
        catch (Exception ex) { AiStartError = ErrorText(ex); }
    }

    // ------------------------------------------------------------------ settings page

    internal void AiSetEnabled(bool on)
    {
        try { _vaults.SetMcpEnabled(on); }
        catch (Exception ex) { AiStartError = ErrorText(ex); return; }
        AiStartIfEnabled();   // what the switch promises: takes effect now
        _aiFocus = null;
        if (!on) AiClearFocus(); else AiReportScreen();
    }

    internal McpClientFfi[] AiClients()
    {
        try { return _vaults.McpClients(); } catch { return []; }
    }

    internal void AiRemoveClient(string id)
    {
        try { _vaults.McpRemoveClient(id); } catch { }
    }

    internal string? AiInstallClaudeDesktop()
    {
        try { return _vaults.McpInstallClaudeDesktop(AiBridgePath); }
        catch (Exception e) { System.Diagnostics.Trace.WriteLine("[ai] Claude Desktop config: " + e.Message); return null; }
    }

    internal string? AiInstallCodex()
    {
        try { return _vaults.McpInstallCodex(AiBridgePath); }
        catch (Exception e) { System.Diagnostics.Trace.WriteLine("[ai] Codex config: " + e.Message); return null; }
    }

    internal string AiClaudeCodeCommand()
    {
        try { return _vaults.McpClaudeCodeCommand(AiBridgePath); }
        catch { return $"claude mcp add --scope user quanotro -- \"{AiBridgePath}\""; }
    }

    internal static string AiCodexCommand() => $"codex mcp add quanotro -- \"{AiBridgePath}\"";

    // ---- per space

    internal AiSpaceSettingsFfi? AiSpaceSettings(string vaultId)
    {
        try { return _vaults.AiSpaceSettings(vaultId); } catch { return null; }
    }

    internal void AiSetSpaceSettings(string vaultId, bool enabled, string level)
    {
        try { _vaults.SetAiSpaceSettings(vaultId, new AiSpaceSettingsFfi(enabled, level, false)); }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), "quanotro", MessageBoxButton.OK, MessageBoxImage.Warning); }
    }

    internal McpActivityFfi[] AiActivity(string vaultId)
    {
        try { return _vaults.McpActivity(vaultId, 20); } catch { return []; }
    }

    // ------------------------------------------------------------------ what is on screen

    // Only what is actually on screen is reported, together with the space that shows it.
    private void AiReportFocus(string? vaultId, string? docId, string? sliceJson)
    {
        if (sliceJson == null && _aiFocus is { } was
            && was.Vault == vaultId && was.Doc == docId && !was.HasSlice) return;   // nothing changed
        _aiFocus = (vaultId, docId, sliceJson != null);
        try { _vaults.McpSetFocus(vaultId, docId, sliceJson); } catch { }
    }

    private void AiReportScreen()
    {
        var vault = _activeVaultId;
        if (vault == null || ActiveSession == null) { AiClearFocus(); return; }
        var doc = _panels.Focused.ActiveDocId;
        if (doc != null && IsDatabase(doc)) doc = null;
        if (_aiFocus is { } was && was.Vault == vault && was.Doc == doc) return;
        AiReportFocus(vault, doc, null);
    }

    private void AiClearFocus()
    {
        if (_aiFocus is { Vault: "", Doc: null }) return;   // already clear
        AiReportFocus("", null, null);
    }

    private void OnPanelSelection(int panelIndex, string? docId, string? sliceJson)
    {
        if (docId == null || panelIndex != _panels.FocusedPanel || _panels.Focused.ActiveDocId != docId) return;
        var vault = _activeVaultId;
        if (vault == null || ActiveSession == null) return;
        AiReportFocus(vault, docId, sliceJson);
    }

    // An AI write is a remote change like any other: the panels reload from disk and the
    // shell refreshes as it does for a sync.
    private void OnAiVaultChanged(string vaultId)
    {
        if (TearingDown || _activeVaultId != vaultId || ActiveSession == null) return;
        foreach (var host in _hosts) host.ReloadFromDisk(true);
        OnRemoteVaultChanged();
    }
}
