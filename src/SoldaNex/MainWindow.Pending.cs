/*
 * Members the window's compile needs whose real work belongs to later issues. Each has the
 * simplest body that compiles and a line naming the issue that completes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // Issue 6 (editor hosts): creates and wires the pane's editor host; here only a bare host.
    private void EnsureHostCreated(int index)
    {
        while (_hosts.Count <= index) _hosts.Add(new PanelHost(_app));
    }

    // Issue 6 (editor hosts): the graph page's host.
    private void EnsureGraphHost() => _graphHost ??= new PanelHost(_app, graph: true);

    // Issue 6 (editor hosts): the graph page leaves the screen.
    private void HideGraph() => GraphPanel.Visibility = Visibility.Collapsed;

    // Issue 6 (editor hosts): the dashboard page's host goes away.
    private void DisposeDashboardHost()
    {
        _dashboardHost?.Dispose();
        _dashboardHost = null;
    }
}
