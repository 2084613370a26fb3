/*
 * Members the window's compile needs whose real work belongs to later issues. Each has the
 * simplest body that compiles and a line naming the issue that completes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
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

    // Issue 9 (sync lamp): the rail tile's sync lamp.
    private void RefreshRailLamp(string vaultId) { }

    // Issue 9 (sync lamp): polls the lamps while a sync runs.
    private void StartSyncLampPoll() { }

    // Issue 9 (sync bar): the activity bar over the window.
    private SyncActivityBar? _syncBar;
    private SyncActivityBar SyncBar => _syncBar ??= new SyncActivityBar(this, () => [], () => false, key => Strings[key, key]);

    // Issue 9 (AI approval): offers the AI clients waiting for approval.
    private bool _aiApproving;
    private void AiShowApprovals() { }

    // Issue 9 (AI runs): stops one background AI run.
    private void CancelAiRun(AiRun run) { }

    // Issue 9 (AI runs): stops every background AI run at exit.
    private void StopAiRunsForTermination() { }
}
