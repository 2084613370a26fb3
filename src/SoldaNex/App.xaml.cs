using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace SoldaNex;

public partial class App : Application
{
    private void App_Startup(object sender, StartupEventArgs e)
    {
        // Log unhandled exceptions to a temp file. Dispatcher exceptions are
        // not marked handled, so the runtime still takes the process down.
        var crashLog = Path.Combine(Path.GetTempPath(), "quanotro-crash.log");
        DispatcherUnhandledException += (_, ev) =>
        {
            try { File.AppendAllText(crashLog, "DISPATCHER: " + ev.Exception + "\n"); } catch { }
        };
        AppDomain.CurrentDomain.UnhandledException += (_, ev) =>
        {
            try { File.AppendAllText(crashLog, "DOMAIN: " + ev.ExceptionObject + "\n"); } catch { }
        };
        EnsurePopplerOnPath();
        var window = new MainWindow();
        // The hang watchdog has to be running BEFORE the window is shown.
        MainThreadWatchdog.Shared.Start(window.Dispatcher);
        window.StateChanged += (_, _) => MainThreadWatchdog.Shared.SetOnScreen(window.WindowState != WindowState.Minimized);
        window.Show();
        SessionEnding += (_, _) =>
        {
            window.LandEditsForTermination();
            window.StopSyncForTermination();
        };
    }

    /// <summary>
    /// Prepend the first likely poppler install dir that holds pdftoppm to
    /// this process's PATH once at startup, unless pdftoppm is already on
    /// PATH. Process.Start resolves PATH at spawn time, so every later-spawned
    /// pdftoppm sees the change too.
    /// </summary>
    private static void EnsurePopplerOnPath()
    {
        try
        {
            if (OnPath("pdftoppm.exe")) return;
            foreach (var dir in PopplerBinCandidates())
            {
                if (SafeFileExists(Path.Combine(dir, "pdftoppm.exe")))
                {
                    var cur = Environment.GetEnvironmentVariable("PATH") ?? "";
                    Environment.SetEnvironmentVariable("PATH", $"{dir}{Path.PathSeparator}{cur}", EnvironmentVariableTarget.Process);
                    return;
                }
            }
        }
        catch { /* leave PATH untouched */ }
    }

    private static bool OnPath(string exe)
    {
        var parts = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator);
        foreach (var d in parts)
        {
            var t = d.Trim();
            if (t.Length > 0 && SafeFileExists(Path.Combine(t, exe))) return true;
        }
        return false;
    }

    /// <summary>File.Exists that treats "can't tell" as "not there", so probing
    /// many candidate directories keeps going.</summary>
    private static bool SafeFileExists(string p) { try { return File.Exists(p); } catch { return false; } }

    private static System.Collections.Generic.IEnumerable<string> PopplerBinCandidates()
    {
        var roots = new System.Collections.Generic.List<string>();
        foreach (var env in new[] { Environment.SpecialFolder.ProgramFiles,
                                    Environment.SpecialFolder.ProgramFilesX86,
                                    Environment.SpecialFolder.LocalApplicationData })
        {
            var r = Environment.GetFolderPath(env);
            if (!string.IsNullOrEmpty(r)) roots.Add(r);
        }
        foreach (var root in roots)
        {
            yield return Path.Combine(root, "poppler", "Library", "bin");
            yield return Path.Combine(root, "poppler", "bin");
        }
        var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        if (!string.IsNullOrEmpty(userProfile))
            yield return Path.Combine(userProfile, "scoop", "apps", "poppler", "current", "bin");
        yield return @"C:\ProgramData\chocolatey\bin"; // chocolatey
        foreach (var root in roots)
            foreach (var d in GlobDirs(root, "poppler*"))
            {
                yield return Path.Combine(d, "Library", "bin");
                yield return Path.Combine(d, "bin");
            }
        var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        if (!string.IsNullOrEmpty(localAppData))
        {
            var wingetRoot = Path.Combine(localAppData, "Microsoft", "WinGet", "Packages");
            foreach (var pkg in GlobDirs(wingetRoot, "*Poppler*"))
                foreach (var root in GlobDirs(pkg, "poppler-*"))
                {
                    yield return Path.Combine(root, "Library", "bin");
                    yield return Path.Combine(root, "bin");
                }
        }
    }

    private static string[] GlobDirs(string root, string pattern)
    {
        try { return Directory.Exists(root) ? Directory.GetDirectories(root, pattern) : Array.Empty<string>(); }
        catch { return Array.Empty<string>(); }
    }
}
