/*
 * The member's side of a shared space that the identity dialog and the users poll lean on: closing
 * a space whose member left it unnamed, the space-password step after naming, the shell catching
 * up after a write from elsewhere, and the dividers of the vault-info pages.
 */
using System.Windows;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// The active space closes without its member named: the window moves to the next open
    /// space or, with none, to the lock screen, and the space's engine stops and locks. The space
    /// stays on this device.
    /// </summary>
    private async void CloseVault()
    {
        if (ActiveSession is not { } session) return;
        var vaultId = session.VaultId;
        var other = _registry.FirstOrDefault(e => e.vaultId != vaultId && e.vaultId.Length > 0
            && _sessions.ContainsKey(e.vaultId) && !_spacesBeingRemoved.Contains(e.vaultId));
        if (other != null)
            await SwitchTo(other.vaultId);
        else
            LeaveWorkspace();
        _securityByVault.Remove(vaultId);
        _recorder?.StopForLock(vaultId);
        _transcriber?.CancelForLock(vaultId);
        // Another path may have taken the session down meanwhile.
        if (!_sessions.Remove(vaultId)) return;
        var app = session.App;
        await Task.Run(() =>
        {
            try { app.SyncStop(); } catch { }
            try { app.Lock(); } catch { }
        });
        if (_activeVaultId != vaultId)
        {
            RebuildRails();
            return;
        }
        _app = _pending;
        _settings.Rebind(_app);
        ShowLockScreen();
    }

    /// <summary>
    /// After the member named themself: while the space still waits for its space password, the
    /// member re-wraps this copy under it (VaultAdoptSpacePassword) or leaves it for later. The
    /// users poll, stopped for the naming, runs again afterwards.
    /// </summary>
    private void PromptRewrapPassword()
    {
        if (ActiveSession is { } session && SafeBool(() => session.App.VaultNeedsSpacePassword()))
        {
            var id = session.VaultId;
            ShowSignedActionDialog(
                Strings["security.space_password_title", "스페이스 비밀번호"],
                Strings["security.space_password_body", ""],
                Strings["common.ok", "확인"],
                pw => SecurityAction(id, a => a.VaultAdoptSpacePassword(pw)),
                false,
                Strings["security.later", "나중에"]);
        }
        StartUsersPoll();
    }

    /// <summary>
    /// A write from elsewhere (a peer through sync, an AI app through the bridge) landed in the
    /// active space: the tree, the trash view and the tables on screen catch up. Open notes follow
    /// their disk stamps themselves; permissions follow RefreshSecurity.
    /// </summary>
    private void OnRemoteVaultChanged()
    {
        if (TearingDown || ActiveSession is null) return;
        RefreshTree();
        RefreshTrashIfShown();
        ReloadVisibleDatabaseHosts();
    }

    /// <summary>
    /// A divider between the vault-info page groups shows only with a visible page before it and
    /// one after it, so hidden or filtered pages leave no empty gaps in the list.
    /// </summary>
    private void UpdateVaultInfoDividers()
    {
        var items = VaultInfoPanel.Tabs.Items.OfType<System.Windows.Controls.TabItem>().ToList();
        var pageBefore = false;
        for (var i = 0; i < items.Count; i++)
        {
            if (!SettingsChrome.IsDivider(items[i]))
            {
                if (items[i].Visibility == Visibility.Visible) pageBefore = true;
                continue;
            }
            var pageAfter = items.Skip(i + 1).TakeWhile(t => !SettingsChrome.IsDivider(t))
                .Any(t => t.Visibility == Visibility.Visible);
            var show = pageBefore && pageAfter;
            items[i].Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            if (show) pageBefore = false;
        }
    }
}
