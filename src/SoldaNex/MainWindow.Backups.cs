/*
 * What the backup tick, the snapshot restore and the at-rest notice need from the window and the
 * machine: the idle time and battery saver the tick waits on, the backup warning bar's place on
 * screen, the language a restored settings file brings back, the name written on links, and the
 * notice keys the core answers.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ------------------------------------------------------------------ at-rest encryption notice

    /// <summary>The core's AtRestNoticeKey: the space was converted to the new at-rest format.</summary>
    private const string AtRestConverted = "at_rest_converted";

    /// <summary>The core's AtRestNoticeKey: items in the old format were found after the conversion.</summary>
    private const string AtRestLegacyFound = "at_rest_legacy_found";

    /// <summary>The core's AtRestNoticeKey: the space's note list was written back in the old format.</summary>
    private const string AtRestLegacyManifest = "at_rest_legacy_manifest";

    /// <summary>The notice last shown per space, as "key:count", so a poll does not show it again.</summary>
    private readonly Dictionary<string, string> _atRestShown = new();

    // ------------------------------------------------------------------ backup warning bar

    /// <summary>
    /// The backup warning bar goes on screen the first time it is updated: at the top of the
    /// sidebar, its text, the button that opens the backup settings and its close button.
    /// </summary>
    private void PlaceBackupNotice()
    {
        if (BackupNoticeBar.Parent != null) return;
        var dock = new DockPanel();
        _backupNoticeCloseBtn.Content = "✕";
        DockPanel.SetDock(_backupNoticeCloseBtn, Dock.Right);
        DockPanel.SetDock(BackupNoticeOpen, Dock.Right);
        dock.Children.Add(_backupNoticeCloseBtn);
        dock.Children.Add(BackupNoticeOpen);
        BackupNoticeText.TextWrapping = TextWrapping.Wrap;
        dock.Children.Add(BackupNoticeText);
        BackupNoticeBar.Child = dock;
        BackupNoticeBar.Visibility = Visibility.Collapsed;
        _backupNoticeCloseBtn.Click += BackupNoticeClose_Click;
        BackupNoticeOpen.Click += BackupNoticeOpen_Click;
        DockPanel.SetDock(BackupNoticeBar, Dock.Top);
        SideBar.Children.Insert(0, BackupNoticeBar);
    }

    // ------------------------------------------------------------------ after a snapshot restore

    /// <summary>
    /// The language the restored settings chose (empty: the system's) goes to the core, and the
    /// words on screen, the start screen and the editor and table pages follow it.
    /// </summary>
    internal void SetAppLocale(string locale)
    {
        try { _app.SetLocale(locale); } catch { }
        _strings = null;
        LocalizeStartScreen();
        foreach (var host in _hosts) host.ApplyLocale();
        ApplyLocaleToDatabaseHosts();
        if (WorkspacePanel.Visibility == Visibility.Visible) UpdatePanels();
    }

    /// <summary>The name written on the links this device makes: the default author, else the device's name.</summary>
    private string LinkAuthorName()
        => _settings.GetString("default_author", "").Trim() is { Length: > 0 } author ? author : DeviceDisplayName;

    // ------------------------------------------------------------------ the machine, for the backup tick

    /// <summary>How long the machine has gone without input, and whether it saves battery.</summary>
    private static class NativeIdle
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LastInputInfo
        {
            public uint cbSize;
            public uint dwTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SystemPowerStatus
        {
            public byte ACLineStatus, BatteryFlag, BatteryLifePercent, SystemStatusFlag;
            public uint BatteryLifeTime, BatteryFullLifeTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo info);

        [DllImport("kernel32.dll")]
        private static extern bool GetSystemPowerStatus(out SystemPowerStatus status);

        /// <summary>Seconds since the last keyboard or mouse input on the machine; 0 when it cannot be read.</summary>
        internal static double SecondsSinceInput()
        {
            var info = new LastInputInfo { cbSize = (uint)Marshal.SizeOf<LastInputInfo>() };
            try { return GetLastInputInfo(ref info) ? unchecked((uint)Environment.TickCount - info.dwTime) / 1000.0 : 0; }
            catch { return 0; }
        }

        /// <summary>Whether Windows' battery saver is on; off when it cannot be read.</summary>
        internal static bool BatterySaverOn()
        {
            try { return GetSystemPowerStatus(out var status) && status.SystemStatusFlag == 1; }
            catch { return false; }
        }
    }
}
