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

    // Issue 7 (settings window): opens the settings window on the asked tab.
    private void ShowSettings(bool print, bool ai, bool backup) { }

    // Issue 8 (page views): gives the calendar its data.
    private void WireCalendar() { }

    // Issue 8 (page views): refills the calendar.
    private void RefreshCalendarData() { }

    // Issue 8 (page views): gives the tags page its data.
    private void WireTags() { }

    // Issue 8 (page views): gives the tasks page its data.
    private void WireTodo() { }

    // Issue 8 (page views): gives the attachments page its data.
    private void WireAttachments() { }

    // Issue 9 (AI approval): offers the AI clients waiting for approval.
    private bool _aiApproving;
    private void AiShowApprovals() { }

    // Issue 9 (AI runs): stops one background AI run.
    private void CancelAiRun(AiRun run) { }

    // Issue 9 (AI runs): stops every background AI run at exit.
    private void StopAiRunsForTermination() { }
}
