/*
 * Holds every control of the window as a field created in code. InitializeComponent makes RootGrid
 * the window content and subscribes each control's events to its handler method. The fields are
 * grouped by screen: the title bar, the lock screen with its create, open and join forms, the
 * loading spinner, the workspace sidebar and tree, the file panel with its preview, the trash with
 * kept items, and the remaining views and banners. InitializeComponent sets no sizes, text or
 * children, so a control reaches the screen only once some code places it inside RootGrid's tree.
 * Several controls share one handler, so such a handler may need to tell its sender apart.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Unlike the other controls, the two notice close buttons are private and readonly, so no
    /// other type can reach or replace them. Their Click handlers are attached in
    /// InitializeComponent.
    /// </summary>
    private readonly Button _manifestNoticeCloseBtn = new();
    internal Border BackupNoticeBar = new();
    private readonly Button _backupNoticeCloseBtn = new();
    internal TextBlock BackupNoticeText = new();
    internal Button BackupNoticeOpen = new();
    internal Grid DashboardPanel = new();
}
