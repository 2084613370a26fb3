using System.Windows;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// The AI bridge's callbacks, each handed to the window's thread: a space an AI app wrote to
    /// reloads, a waiting client is offered for approval, and a daily note's title is made the way
    /// the user's date format makes it.
    /// </summary>
    internal sealed class ShellMcpListener : McpListener
    {
        private readonly MainWindow _win;

        public ShellMcpListener(MainWindow win) => _win = win;

        public void VaultChanged(string vaultId)
            => _win.Dispatcher.BeginInvoke(new Action(() => _win.OnAiVaultChanged(vaultId)));

        public void ApprovalRequested()
            => _win.Dispatcher.BeginInvoke(new Action(_win.AiShowApprovals));

        // Called on the core's thread; the titles are precomputed on the UI thread.
        public string DailyNoteTitle(string vaultId, string isoDate) => _win._aiDailyTitles.Title(isoDate);
    }

    /// <summary>The daily-note title format as last read from the settings, safe to use off the UI thread.</summary>
    private sealed class AiDailyTitles
    {
        private volatile string _pattern = "";
        private volatile System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentCulture;

        public void Update(AppSettings settings)
        {
            _culture = DailyNoteFormat.ResolvedCulture(settings);
            _pattern = DailyNoteFormat.ResolvedPattern(settings);
        }

        public string Title(string isoDate)
            => DailyNoteFormat.FromIso(isoDate) is { } day && _pattern.Length > 0
                ? DailyNoteFormat.Format(day, _pattern, _culture)
                : isoDate;
    }
}
