/*
 * The sync lamp on each open space's rail tile, the poll that keeps the spaces' sync state
 * current, and the activity bar over the window. The lamp follows SyncLampRules from the status the
 * space's listener last reported and the state the poll last read (SyncStatusFull, the LAN and
 * internet switches, the host status); the poll reads off the UI thread and runs while any lamp
 * shows syncing or preparing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // Marks the lamp among a rail tile's children.
    private const string RailLampTag = "sync-lamp";

    private DispatcherTimer? _syncLampPoll;
    private bool _syncLampReading;

    private SyncActivityBar? _syncBar;

    /// <summary>The overlay that shows what sync moves; the setting show_sync_status_bar hides it.</summary>
    private SyncActivityBar SyncBar => _syncBar ??= new SyncActivityBar(this,
        () => _sessions.Values.Select(s => new SyncSource(s.VaultId, s.App, s.SyncStatus == "syncing")).ToList(),
        () => _settings.GetBool("show_sync_status_bar", true),
        key => Strings[key, key]);

    /// <summary>A space has a session only while it is unlocked.</summary>
    private static SyncLamp LampOf(VaultSession s)
        => SyncLampRules.SyncLampFor(true, s.SyncLanOn, s.SyncWanOn, s.SyncStartInFlight,
            s.SyncStatus, s.WanStatus, s.HostStatus, s.DeviceStates);

    /// <summary>The lamp at the bottom right of an open space's tile in the workspace rail.</summary>
    private void RefreshRailLamp(string vaultId)
    {
        var session = SessionFor(vaultId);
        if (session == null || VaultRailHost?.Child is not System.Windows.Controls.Panel row) return;
        if (row.Children.OfType<Grid>().FirstOrDefault(g => Equals(g.Tag, vaultId)) is not { } tile) return;
        if (tile.Children.OfType<Ellipse>().FirstOrDefault(e => Equals(e.Tag, RailLampTag)) is not { } lamp)
        {
            lamp = new Ellipse
            {
                Width = 8,
                Height = 8,
                Tag = RailLampTag,
                Stroke = Brushes.White,
                StrokeThickness = 1,
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Bottom,
                IsHitTestVisible = false,
            };
            tile.Children.Add(lamp);
        }
        lamp.Fill = LampOf(session) switch
        {
            SyncLamp.Syncing => Accent,
            SyncLamp.Idle => InfoOk,
            SyncLamp.Preparing => Brushes.DarkOrange,
            _ => InfoMuted,
        };
    }

    /// <summary>Reads the spaces' sync state now and again every two seconds while a lamp moves.</summary>
    private void StartSyncLampPoll()
    {
        if (_syncLampPoll == null)
        {
            _syncLampPoll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
            _syncLampPoll.Tick += (_, _) => SyncLampTick();
        }
        _syncLampPoll.Start();
        SyncLampTick();
    }

    private async void SyncLampTick()
    {
        if (_syncLampReading) return;
        if (TearingDown) { _syncLampPoll?.Stop(); return; }
        var sessions = _sessions.Values.ToList();
        _syncLampReading = true;
        List<(VaultSession Session, SyncStatusFfi? Full, bool Lan, bool Wan, string Host)> reads;
        try
        {
            reads = await Task.Run(() => sessions.Select(s =>
            {
                var settings = new AppSettings(s.App);
                return (s, SafeProbe(s.App.SyncStatusFull), settings.GetBool("sync_lan_enabled", false),
                    settings.GetBool("sync_wan_enabled", false), SafeStr(s.App.HostStatus) ?? "off");
            }).ToList());
        }
        catch { return; }
        finally { _syncLampReading = false; }
        if (TearingDown) return;
        var moving = false;
        foreach (var (session, full, lan, wan, host) in reads)
        {
            // A space closed or opened again during the read keeps what its new session knows.
            if (SessionFor(session.VaultId) != session) continue;
            session.SyncLanOn = lan;
            session.SyncWanOn = wan;
            session.HostStatus = host;
            if (full != null)
            {
                session.SyncFull = full;
                session.WanStatus = full.wanStatus;
                session.WanHostStatus = full.wanHostStatus;
                session.WanPeerStatus = full.wanPeerStatus;
                session.DeviceStates = full.devices.Select(d => d.state).ToArray();
            }
            RefreshRailLamp(session.VaultId);
            moving |= LampOf(session) is SyncLamp.Syncing or SyncLamp.Preparing;
        }
        SyncStatusChanged?.Invoke();
        if (!moving) _syncLampPoll?.Stop();
    }
}
