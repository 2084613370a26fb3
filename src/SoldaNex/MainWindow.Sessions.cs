/*
 * Open spaces: the registry as the window knows it, the session of each open space, making one
 * the active space, and what follows an unlock (the workspace, the tree, the polls).
 */
using System.IO;
using System.Windows;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private VaultSession? SessionFor(string vaultId)
        => _sessions.TryGetValue(vaultId, out var s) ? s : null;

    internal VaultEntryFfi? RegistryEntry(string vaultId)
        => _registry.FirstOrDefault(e => e.vaultId == vaultId);

    /// <summary>Rereads the registry; the rails follow.</summary>
    private void ReloadRegistry()
    {
        try { _registry = _vaults.List().OrderBy(e => e.order).ToList(); }
        catch { _registry = new List<VaultEntryFfi>(); }
        VaultInfoRegistryChanged();
        RebuildRails();
    }

    private string? RegisteredIdForPath(string path)
        => _registry.FirstOrDefault(e => SamePath(e.path, path))?.vaultId;

    private bool VaultCapReached => _registry.Count(e => e.vaultId.Length > 0) >= 8;

    /// <summary>Tells the user the device already holds eight spaces; true when it does.</summary>
    private bool RefuseOverCap()
    {
        if (!VaultCapReached) return false;
        MessageBox.Show(this, Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."], Strings["app.name", "Quanotro"],
            MessageBoxButton.OK, MessageBoxImage.Information);
        return true;
    }

    private static bool SamePath(string a, string b)
    {
        try
        {
            return string.Equals(Path.GetFullPath(a).TrimEnd('\\', '/'), Path.GetFullPath(b).TrimEnd('\\', '/'),
                StringComparison.OrdinalIgnoreCase);
        }
        catch { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
    }

    /// <summary>The handle that opens the space at <paramref name="path"/>: the spare one, index set up.</summary>
    private QuanotroApp HandleForOpening(string path) => WithIndexBase(_pending);

    /// <summary>A fresh handle on the config folder for one more space opened in the background.</summary>
    private QuanotroApp SessionHandle(string vaultId, string path) => WithIndexBase(new QuanotroApp(_configDir));

    /// <summary>Search indexes live under the config folder, not in the synced space.</summary>
    private QuanotroApp WithIndexBase(QuanotroApp app)
    {
        try { app.SetIndexBaseDir(Path.Combine(_configDir, "index")); } catch { }
        return app;
    }

    /// <summary>
    /// An unlocked handle becomes an open space: it is registered (or found) in the registry, gets
    /// its session, becomes the active space, starts to sync and tells the backup schedule. The
    /// spare handle it came from is replaced.
    /// </summary>
    private void SessionAfterOpening(QuanotroApp app, string path)
    {
        var entry = _vaults.RegisterOpenVault(app);
        var id = entry.vaultId;
        if (ReferenceEquals(app, _pending))
            _pending = WithIndexBase(new QuanotroApp(_configDir));
        if (!_sessions.TryGetValue(id, out var session) || !ReferenceEquals(session.App, app))
        {
            session = new VaultSession(id, path, app);
            _sessions[id] = session;
        }
        if (!SamePath(entry.path, path))
            try { _vaults.SetPath(id, path, entry.kind, entry.iosBookmark); } catch { }
        LeaveWorkspace();
        Activate(session);
        MarkActive(id, path);
        ReloadRegistry();
        var deviceName = DeviceDisplayName;
        _ = Task.Run(() =>
        {
            try { app.VaultRefreshThisDevice(deviceName, PlatformTag); } catch { }
            try { app.BootstrapIndexIfNeeded(); } catch { }
        });
        StartSessionSync(session);
        BackupSpaceUnlocked(id);
    }

    /// <summary>Makes an open space the one on screen: its handle, its settings, its strings.</summary>
    private void Activate(VaultSession session)
    {
        _activeVaultId = session.VaultId;
        _app = session.App;
        _settings.Rebind(_app);
        _strings = null;
        _expandedNotes = null;
        _vaultGen++;
    }

    private void MarkActive(string vaultId, string path)
    {
        try { _vaults.SetActive(vaultId); } catch { }
        try { _vaults.TouchOpened(vaultId); } catch { }
    }

    /// <summary>
    /// The active space goes on screen: the lock screen gives way to the workspace, the panels
    /// come back as they were left, the tree loads, and the space's checks start (recordings a
    /// crash left in staging are imported too).
    /// </summary>
    private void FinishUnlock(bool fresh, string? typedPassword = null, bool byHand = false)
    {
        if (ActiveSession is not { } session) { ShowLockScreen(); return; }
        _addingVault = false;
        AddVaultHeader.Visibility = Visibility.Collapsed;
        LockPanel.Visibility = Visibility.Collapsed;
        LoadingPanel.Visibility = Visibility.Collapsed;
        StopSpinner();
        WorkspacePanel.Visibility = Visibility.Visible;
        MenuBtn.Visibility = SidebarToggleBtn.Visibility = WorkspaceToolbar.Visibility =
            SidebarDivider.Visibility = AppNameLabel.Visibility = Visibility.Visible;
        // The sidebar comes back shown or hidden as the toggle left it (sidebar_hidden).
        if (_settings.GetBool("sidebar_hidden", false) == (SideBar.Visibility == Visibility.Visible)) SidebarToggle_Click(SidebarToggleBtn, new RoutedEventArgs());
        TitleSidebarCol.Width = new GridLength(SideBar.Visibility == Visibility.Visible ? _settings.GetNum("sidebar_width", 260) : 0);
        ResetStartScreenSecrets();
        _panels = PanelState.Restore(_settings.GetString("panel_state"), ResolveDocMeta);
        BuildLayout();
        ApplyTheme();
        UpdateWindowTitle();
        RebuildRails();
        RefreshTree();
        StartUsersPoll();
        PollAtRestNotice();
        Recorder.RecoverPending(session.VaultId, session.App);
        if (fresh) _ = AfterSpaceOpened(session.VaultId, typedPassword, byHand);
        AiReportScreen();
    }

    /// <summary>Starts the space's sync engine with this device's name and the window as its listener.</summary>
    private void StartSessionSync(VaultSession session)
    {
        if (session.SyncStartInFlight || TearingDown) return;
        session.SyncStartInFlight = true;
        session.Listener ??= new ShellSyncListener(this, session.VaultId);
        var listener = session.Listener;
        var deviceName = DeviceDisplayName;
        _ = Task.Run(() =>
        {
            string error = "";
            try { session.App.SyncStart(deviceName, [], listener, new NoDiscovery()); }
            catch (Exception ex) { error = ErrorText(ex); }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                session.SyncStartInFlight = false;
                session.SyncStartError = error;
                SyncStatusChanged?.Invoke();
            }));
        });
    }

    /// <summary>Peers are found by the core itself; the window adds none of its own.</summary>
    private sealed class NoDiscovery : DiscoveryProvider
    {
        public void Advertise(string deviceId, ushort port) { }
        public PeerAdFfi[] Peers() => [];
        public void Stop() { }
        public string Health() => "off";
    }

    /// <summary>
    /// The vault-info page's and the Lock button's lock: the workspace is left (its edits land and
    /// its panel hosts go), every open space locks, and the lock screen comes.
    /// </summary>
    private void DoLock()
    {
        LeaveWorkspace();
        LockAllSessions();
        ShowLockScreen();
    }

    /// <summary>The device's name as the user set it, else the machine's.</summary>
    internal string DeviceDisplayName
        => _settings.GetString("sync_device_name") is { Length: > 0 } name ? name : Environment.MachineName;

    internal void NotifyAccountsChanged()
    {
        AccountsNow = AccountsInfo.Parse(SafeStr(() => DeviceApp.AccountsJson()));
        _appAccounts = AccountsNow;
        OrgReload();
        VaultInfoOrgChanged();
    }
}
