using System.Diagnostics;
using System.IO;
using System.Text;

namespace SoldaNex;

/// An assistant the user can send a prompt to, with the plain-English hint shown under it and a test that
/// recognises it among the clients the server has seen connect.
internal sealed record AiTarget(string Raw, string HintKey, Func<uniffi.quanotro_ffi.McpClientFfi, bool> Seen) {
    /// The localisation key of the label Settings shows for this target, made from Raw.
    public string LabelKey { get { return "ai.command_target_" + Raw; } }
}

/// The assistants this app can hand a prompt to, and how to reach each one.
internal static class AiTargets {

    /// The Microsoft Store ChatGPT install, told apart from the Codex command line by where its program lives.
    private static bool IsDesktopCodex(string exe)
    {
        return exe.Contains(@"\WindowsApps\", StringComparison.OrdinalIgnoreCase)
            || exe.Contains("ChatGPT", StringComparison.OrdinalIgnoreCase);
    }

    private static string Home => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
    private static string CodexHome {
        get { return Environment.GetEnvironmentVariable("CODEX_HOME") is { Length: > 0 } x ? x : Path.Combine(Home, ".codex"); }
    }

    /// Only those that are installed and whose configuration registers Quanotro.
    public static List<AiTarget> Available()
    {
        return All.Where(IsAvailable).ToList();
    }

    private static bool IsAvailable(AiTarget t)
    {
        if (ReferenceEquals(t, ClaudeDesktop))
        {
            return HasLinkHandler("claude") && ClaudeDesktopConfigs().Any(Registers);
        }
        if (ReferenceEquals(t, ClaudeCode) || ReferenceEquals(t, ClaudeCodeBackground))
        {
            return OnPath("claude") && Registers(Path.Combine(Home, ".claude.json"));
        }
        if (ReferenceEquals(t, ChatGpt))
        {
            return HasLinkHandler("codex") && Registers(Path.Combine(CodexHome, "config.toml"));
        }
        return OnPath("codex") && Registers(Path.Combine(CodexHome, "config.toml"));
    }

    /// The desktop app keeps its config next to its own state. The Store build's folder name carries a version
    /// and a publisher hash, so the directory is found rather than guessed; the classic installer's config is the
    /// last resort.
    private static IEnumerable<string> ClaudeDesktopConfigs()
    {
        var found = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");
        IEnumerable<string> roots;
        try { roots = Directory.Exists(found) ? Directory.EnumerateDirectories(found, "Claude_*") : []; }
        catch { roots = []; }
        foreach (var root in roots)
            yield return Path.Combine(root, "LocalCache", "Roaming", "Claude", "claude_desktop_config.json");
        yield return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Claude", "claude_desktop_config.json");
    }

    private static bool Registers(string path)
    {
        try { return File.Exists(path) && File.ReadAllText(path).Contains("quanotro-mcp", StringComparison.OrdinalIgnoreCase); }
        catch { return false; }
    }

    private static bool HasLinkHandler(string scheme)
    {
        try
        {
            using var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(scheme);
            return key?.GetValue("URL Protocol") != null;
        }
        catch { return false; }
    }

    /// Anywhere PATH could be sending us, and the folders the usual installers put a tool in.
    private static bool OnPath(string tool)
    {
        foreach (var dir in SearchDirs())
        foreach (var ext in new[] { ".exe", ".cmd", ".ps1", ".bat" })
        {
            try { if (File.Exists(Path.Combine(dir, tool + ext))) return true; }
            catch { }
        }
        return false;
    }

    private static List<string> SearchDirs()
    {
        var dirs = new List<string>();
        // All three scopes rather than this process's snapshot, which misses what was installed after we started.
        foreach (var scope in new[] { EnvironmentVariableTarget.Process, EnvironmentVariableTarget.User, EnvironmentVariableTarget.Machine })
        {
            try { if (Environment.GetEnvironmentVariable("PATH", scope) is { } p) dirs.AddRange(p.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)); }
            catch { }
        }
        // The native installer, npm and bun put their tools in these folders.
        dirs.Add(Path.Combine(Home, ".local", "bin"));
        dirs.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "npm"));
        dirs.Add(Path.Combine(Home, ".bun", "bin"));
        return dirs.Select(d => { try { return Environment.ExpandEnvironmentVariables(d); } catch { return d; } }).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
    }

    /// A tool installed after this process started is on no PATH it inherited, so the PATH is rebuilt from
    /// every scope and the usual install folders.
    internal static string FreshPath()
    {
        return String.Join(";", SearchDirs());
    }

    /// The desktop apps are reached through their links; the command line tools are started in a terminal.
    public static bool Send(string prompt, AiTarget target)
    {
        var q = Uri.EscapeDataString(prompt);
        if (ReferenceEquals(target, ClaudeDesktop)) return OpenLink("claude://claude.ai/new?q=" + q + "&surface=chat");
        if (ReferenceEquals(target, ChatGpt)) return OpenLink("codex://new?prompt=" + q + "&mode=work");
        return RunInTerminal(ReferenceEquals(target, ClaudeCode) ? "claude" : "codex", prompt);
    }

    private static bool OpenLink(string url)
    {
        try
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            return true;
        }
        catch { return false; }
    }

    /// The prompt travels through a temporary file the script reads and deletes, so it never has to be quoted
    /// into the command line. The -- ends the tool's own option parsing, so a prompt may begin with a dash.
    private static bool RunInTerminal(string tool, string prompt)
    {
        string file;
        try
        {
            var dir = Path.Combine(Path.GetTempPath(), "quanotro-ai-run");
            Directory.CreateDirectory(dir);
            file = Path.Combine(dir, "prompt-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, prompt, new UTF8Encoding(false));
        }
        catch { return false; }
        var script = new StringBuilder()
            .AppendLine("$f = '" + file.Replace("'", "''") + "'")
            .AppendLine("$p = [System.IO.File]::ReadAllText($f, [System.Text.Encoding]::UTF8)")
            .AppendLine("Remove-Item -LiteralPath $f -ErrorAction SilentlyContinue")
            // Escape quotes and trailing backslashes so the prompt reaches the tool as one argument.
            .AppendLine("$p = $p -replace '(\\\\*)\"', '$1$1\\\"'")
            .AppendLine("$p = $p -replace '(\\\\+)$', '$1$1'")
            .AppendLine("& " + tool + " '--' $p")
            .ToString();
        if (RunScriptInTerminal(script)) return true;
        try { File.Delete(file); } catch { }
        return false;
    }

    private static bool RunScriptInTerminal(string script)
    {
        script = "$env:Path = '" + FreshPath().Replace("'", "''") + ";' + $env:Path" + Environment.NewLine
            + "Set-Location -LiteralPath $HOME" + Environment.NewLine
            + script;
        var encoded = Convert.ToBase64String(Encoding.Unicode.GetBytes(script));
        try
        {
            Process.Start(new ProcessStartInfo("powershell.exe", "-NoExit -ExecutionPolicy Bypass -EncodedCommand " + encoded)
            {
                UseShellExecute = true, WorkingDirectory = Home,
            });
            return true;
        }
        catch { return false; }
    }

    public static bool IsBackground(AiTarget t)
    {
        return ReferenceEquals(t, ClaudeCodeBackground) || ReferenceEquals(t, CodexBackground);
    }

    /// Runs the tool without a window, handing it the prompt on standard input.
    public static Process? StartBackground(string tool, string prompt)
    {
        var dir = Path.Combine(Path.GetTempPath(), "quanotro-ai-run");
        try { Directory.CreateDirectory(dir); } catch { return null; }
        var script = tool == "claude"
            ? "$p | & claude -p --allowedTools mcp__quanotro"
            : "$p | & codex exec --skip-git-repo-check -";
        // Codex reads its instruction from stdin itself once its positional argument is the bare "-".
        var ps = new StringBuilder()
            .AppendLine("$ProgressPreference = 'SilentlyContinue'")
            .AppendLine("[Console]::OutputEncoding = [System.Text.UTF8Encoding]::new($false)")
            .AppendLine("$OutputEncoding = [System.Text.UTF8Encoding]::new($false)")
            .AppendLine("Set-Location -LiteralPath '" + dir.Replace("'", "''") + "'")
            .AppendLine("$in = [Console]::OpenStandardInput(); $ms = New-Object System.IO.MemoryStream")
            .AppendLine("$in.CopyTo($ms); $p = [System.Text.Encoding]::UTF8.GetString($ms.ToArray())")
            .AppendLine("try { " + script + " } catch { [Console]::Error.WriteLine($_.Exception.Message); exit 1 }")
            .AppendLine("if ($null -eq $LASTEXITCODE) { exit 1 }")
            .AppendLine("exit $LASTEXITCODE")
            .ToString();
        var psi = new ProcessStartInfo("powershell.exe",
            "-NonInteractive -ExecutionPolicy Bypass -EncodedCommand "
            + Convert.ToBase64String(Encoding.Unicode.GetBytes(ps)))
        {
            UseShellExecute = false, CreateNoWindow = true,
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            StandardOutputEncoding = new UTF8Encoding(false), StandardErrorEncoding = new UTF8Encoding(false),
            WorkingDirectory = dir,
        };
        psi.Environment["PATH"] = FreshPath();
        foreach (var k in psi.Environment.Keys.ToList())
            if (k.StartsWith("CLAUDE", StringComparison.OrdinalIgnoreCase)
                || k is "ANTHROPIC_BASE_URL" or "AI_AGENT" or "BAGGAGE")
                psi.Environment.Remove(k);
        try
        {
            var p = Process.Start(psi);
            if (p is null) return null;
            var bytes = new UTF8Encoding(false).GetBytes(prompt);
            var stdin = p.StandardInput.BaseStream;
            _ = Task.Run(() => { try { stdin.Write(bytes, 0, bytes.Length); } catch { } finally { try { stdin.Close(); } catch { } } });
            return p;
        }
        catch { return null; }
    }

    /// Whether a tool's output says the user has to sign in first.
    public static bool AsksForSignIn(string text) {
        var t = text.ToLowerInvariant();
        return t.Contains("failed to authenticate") || t.Contains("/login") || t.Contains("not logged in") || t.Contains("codex login");
    }

    public static void SignIn(string tool)
    {
        RunScriptInTerminal("& " + tool + (tool == "codex" ? " login" : " auth login"));
    }

    public static readonly AiTarget ClaudeDesktop = new("claude_desktop", "ai.command_hint_desktop",
        c => c.name == "claude-ai");
    public static readonly AiTarget ClaudeCode = new("claude_code", "ai.command_hint_code",
        c => c.name == "claude-code");
    public static readonly AiTarget ChatGpt = new("chatgpt", "ai.command_hint_chatgpt",
        c => c.name == "codex-mcp-client" && IsDesktopCodex(c.exe));
    public static readonly AiTarget CodexCli = new("codex_cli", "ai.command_hint_codex_cli",
        c => c.name == "codex-mcp-client" && !IsDesktopCodex(c.exe));
    public static readonly AiTarget ClaudeCodeBackground = new("claude_code_bg", "ai.command_hint_claude_code_bg",
        c => c.name == "claude-code");
    public static readonly AiTarget CodexBackground = new("codex_bg", "ai.command_hint_codex_bg",
        c => c.name == "codex-mcp-client" && !IsDesktopCodex(c.exe));

    private static readonly AiTarget[] All = { ClaudeDesktop, ClaudeCode, ChatGpt, CodexCli, ClaudeCodeBackground, CodexBackground };
}
