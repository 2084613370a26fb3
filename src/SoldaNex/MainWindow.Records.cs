/*
 * Defines small private records the window passes around, covering backup rows, sync vault rows,
 * roster poll reads, folder grants, role picks and tree inputs, plus a sync listener bound to one
 * vault. The listener takes callbacks from the sync engine and queues each onto the window's
 * Dispatcher with BeginInvoke, so the engine never waits and window state is touched only on the
 * UI thread. Queued work checks the active vault and session again when it runs, because they may
 * have changed after it was queued.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private sealed partial record BackupRow
    {
        private string _vaultId = "", _name = "", _phrase = "", _icon = "", _color = "";
        private long _order;

        public BackupRow(string vaultId, string name, string phrase, string icon, string color, long order)
        {
            _vaultId = vaultId; _name = name; _phrase = phrase; _icon = icon; _color = color; _order = order;
        }

        public string VaultId { get => _vaultId; init => _vaultId = value; }
        public string Name { get => _name; init => _name = value; }
        public string Phrase { get => _phrase; init => _phrase = value; }
        public string Icon { get => _icon; init => _icon = value; }
        public string Color { get => _color; init => _color = value; }
        public long Order { get => _order; init => _order = value; }
    }

    private sealed class RestoreRefused : Exception
    {
        public RestoreRefused(string message) : base(message)
        {
        }
    }

    private sealed record SheetPin(QuanotroApp App, string SpaceId, int Generation);

    internal sealed class ShellSyncListener : SyncListener
    {
        private readonly MainWindow _win;
        private readonly string _vaultId;

        public ShellSyncListener(MainWindow win, string vaultId)
        {
            _win = win;
            _vaultId = vaultId;
        }

        public void VaultChanged()
        {
            // Organization and security are refreshed for this vault even when it is not active;
            // only the active vault with an open session gets OnRemoteVaultChanged.
            _win.Dispatcher.BeginInvoke(new Action(() =>
            {
                _win.OrgAfterSync(_vaultId);
                _win.RefreshSecurity(_vaultId);
                if (_win._activeVaultId == _vaultId && _win.ActiveSession != null)
                {
                    _win.OnRemoteVaultChanged();
                }
            }));
        }

        public void Status(string s)
        {
            _win.Dispatcher.BeginInvoke(new Action(() =>
            {
                var session = _win.SessionFor(_vaultId);
                // A report that runs after the vault's session was closed or given a new listener
                // is dropped, so a stale listener cannot overwrite the newer listener's status.
                if (session == null || !ReferenceEquals(session.Listener, this))
                {
                    return;
                }

                session.SyncStatus = s;
                session.SyncStatusReports++;
                _win.RefreshRailLamp(_vaultId);
                _win.StartSyncLampPoll();
                _win.SyncStatusChanged?.Invoke();
                // Only the exact status "syncing" kicks the sync bar; every report still updates
                // the lamp and raises SyncStatusChanged.
                if (s == "syncing")
                {
                    _win.SyncBar.Kick();
                }
            }));
        }

        public void JoinRequested()
        {
            // Unlike the other callbacks, this one passes no vault id to its handler.
            _win.Dispatcher.BeginInvoke(new Action(_win.OnJoinRequested));
        }

        public void PresenceChanged()
        {
            _win.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Presence updates for a vault that is not on screen are discarded, so panel hosts
                // only hear about the active vault.
                if (_win._activeVaultId != _vaultId || _win.ActiveSession == null)
                {
                    return;
                }

                foreach (PanelHost host in _win._hosts)
                {
                    host.PresenceChanged();
                }
            }));
        }
    }

    internal sealed record SyncVaultRow(string VaultId, string Name, string Path, QuanotroApp App);

    private sealed record GrantFolders(List<FolderRow> Rows, Dictionary<string, string> Parents);

    private sealed record RolePick(string Wire, string Label)
    {
        /// <summary>
        /// Turning a pick into text shows its Label, while Wire stays the value to send.
        /// </summary>
        public override string ToString() => Label;
    }
}
