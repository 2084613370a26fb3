/*
 * Stopping background AI runs: one from its card's cancel button, every one at exit. A stopped
 * run is marked Cancelled first, so whoever watches its process reports it as cancelled.
 */
using System.Windows;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Stops one background AI run; its watcher then shows it as cancelled.</summary>
    private void CancelAiRun(AiRun run)
    {
        run.Cancelled = true;
        try { run.Process?.Kill(true); } catch { }
    }

    /// <summary>Stops every background AI run still going, so none outlives the app.</summary>
    private void StopAiRunsForTermination()
    {
        foreach (var run in _aiRuns.ToList()) CancelAiRun(run);
    }
}
