/*
 * What the AI settings and the background runs need beside the bridge itself: where the Claude
 * Code command line is, what a run reads on standard input, how its output is gathered, and
 * whether a PATH value already holds the product CLI's folder.
 */
using System.IO;
using System.Text;
using System.Windows;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>The Claude Code command line a background run starts.</summary>
    internal static class AiCli
    {
        /// <summary>
        /// Found on the PATH rebuilt from every scope and the usual install folders (a tool
        /// installed after this process started is on no PATH it inherited); otherwise the bare
        /// name, left to the system's own lookup.
        /// </summary>
        public static string Bin
        {
            get
            {
                foreach (var dir in AiTargets.FreshPath().Split(';', StringSplitOptions.RemoveEmptyEntries))
                    foreach (var name in new[] { "claude.exe", "claude.cmd" })
                    {
                        var path = Path.Combine(dir, name);
                        if (File.Exists(path)) return path;
                    }
                return "claude";
            }
        }
    }

    /// <summary>What a background run is handed on standard input.</summary>
    internal static class AiInput
    {
        /// <summary>The full prompt (the user's words with what they refer to), else the words
        /// alone; null when there is nothing to send.</summary>
        public static string? StdinPayload(string fullPrompt, string prompt)
            => fullPrompt.Length > 0 ? fullPrompt : prompt.Length > 0 ? prompt : null;
    }

    /// <summary>Rules for the AI settings' install checks.</summary>
    internal static class AiClientRules
    {
        /// <summary>
        /// True when one entry of a PATH value (as stored, unexpanded) names the folder: entries
        /// are compared after expanding variables and dropping quotes and trailing separators,
        /// ignoring case.
        /// </summary>
        public static bool PathHasDir(string pathValue, string dir)
        {
            var want = Normal(dir);
            return want.Length > 0 && pathValue
                .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Any(e => string.Equals(Normal(e), want, StringComparison.OrdinalIgnoreCase));

            static string Normal(string d)
                => Environment.ExpandEnvironmentVariables(d.Trim().Trim('"')).TrimEnd('\\', '/');
        }
    }

    /// <summary>Copies a run's output stream into the builder as it comes; the builder is locked
    /// for each append, so it can be read while the run goes on.</summary>
    private static async Task Pump(StreamReader reader, StringBuilder into)
    {
        var buffer = new char[4096];
        try
        {
            int n;
            while ((n = await reader.ReadAsync(buffer, 0, buffer.Length)) > 0)
                lock (into) into.Append(buffer, 0, n);
        }
        catch
        {
            // The stream closes when the run is killed; what came before stays.
        }
    }
}
