/*
 * The window's side of the AI command: handing a prompt to the assistant the user picked (a link,
 * a terminal, or a background run the AI button's dot and the recent-runs list follow), the
 * context line that names the space and the note, the saved prompts with their Ctrl+Alt
 * shortcuts, and the fields of the per-space AI panel (SpaceAiPanel) that renders through the window.
 */
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Opens the AI command window for the space on screen and, when given, its note.</summary>
    private void OpenAiCommand(string? docId)
    {
        if (_activeVaultId is not { } vaultId || ActiveSession == null) return;
        var s = Strings;
        var win = NewModal(s["ai.command_title", "AI 명령"], 520);
        var d = new AiCommandDialog
        {
            owner = this,
            s = s,
            win = win,
            vaultId = vaultId,
            docId = docId,
            prompts = AiPrompts,
            promptSends = new List<Button>(),
            shortcutButtons = new Dictionary<string, Button>(),
            stored = StoredAiTarget,
            allowed = AiAllowedClients(),
            picker = new ComboBox { Margin = new Thickness(0, 0, 0, 4), Visibility = Visibility.Collapsed },
            hint = new TextBlock { FontSize = 11, Foreground = InfoMuted, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8) },
            text = new TextBox
            {
                AcceptsReturn = true,
                TextWrapping = TextWrapping.Wrap,
                MinHeight = 80,
                MaxHeight = 240,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(4),
            },
            failed = new TextBlock { Foreground = InfoError, TextWrapping = TextWrapping.Wrap, Visibility = Visibility.Collapsed, Margin = new Thickness(0, 6, 0, 0) },
            refusal = new TextBlock { Foreground = InfoError, FontSize = 11, TextWrapping = TextWrapping.Wrap, Visibility = Visibility.Collapsed },
            send = new Button { Content = s["ai.command_send", "보내기"], Padding = new Thickness(14, 4, 14, 4), IsEnabled = false },
            save = new Button { Content = s["ai.prompt_save", "프롬프트 저장"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsEnabled = false },
            savedRows = new StackPanel { Background = System.Windows.Media.Brushes.Transparent },
            savedBox = new StackPanel { Margin = new Thickness(0, 12, 0, 0) },
            runsBox = new StackPanel { Margin = new Thickness(0, 12, 0, 0) },
        };

        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(d.picker);
        panel.Children.Add(d.hint);
        panel.Children.Add(d.text);
        panel.Children.Add(d.failed);
        var row = ButtonRow();
        row.Children.Add(d.save);
        row.Children.Add(d.send);
        panel.Children.Add(row);
        d.savedBox.Children.Add(new TextBlock { Text = s["ai.prompts_saved", "저장한 프롬프트"], FontWeight = FontWeights.SemiBold });
        d.savedBox.Children.Add(d.savedRows);
        d.savedBox.Children.Add(d.refusal);
        panel.Children.Add(d.savedBox);
        panel.Children.Add(d.runsBox);
        win.Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, MaxHeight = 720 };

        d.picker.SelectionChanged += d.OnPickerChanged;
        d.text.TextChanged += d.OnTextChanged;
        d.text.PreviewKeyDown += d.OnTextKeyDown;
        d.send.Click += d.OnSendClick;
        d.save.Click += d.OnSaveClick;
        d.savedRows.MouseMove += d.OnSavedRowsMouseMove;
        d.savedRows.MouseLeftButtonUp += d.OnSavedRowsMouseUp;
        d.savedRows.LostMouseCapture += d.OnDragAborted;
        win.PreviewKeyDown += d.OnWindowKeyDown;
        win.Loaded += d.OnLoaded;
        win.Closed += d.OnClosed;
        win.Closed += d.OnClosedUnsubscribe;
        d.onRuns = d.RefreshRuns;
        AiRunsChanged += d.onRuns;

        d.RenderSaved();
        d.RefreshRuns();
        d.UpdateState();
        // Finding the installed assistants reads their configuration files, off the UI thread.
        Task.Run(AiTargets.Available).ContinueWith(d.FillTargets, TaskScheduler.FromCurrentSynchronizationContext());
        win.ShowDialog();
    }

    // ------------------------------------------------------------------ sending

    /// <summary>
    /// Hands a prompt to the assistant the user picked: the desktop apps through their links, the
    /// command-line tools in a terminal, the background ones as a run of their own. False when it
    /// could not be handed on.
    /// </summary>
    internal bool AiSend(string prompt, AiTarget target, string command)
    {
        if (!AiTargets.IsBackground(target)) return AiTargets.Send(prompt, target);
        var tool = ReferenceEquals(target, AiTargets.ClaudeCodeBackground) ? "claude" : "codex";
        if (AiTargets.StartBackground(tool, prompt) is not { } process) return false;
        var run = new AiRun(tool, command, _activeVaultId) { Process = process };
        _aiRuns.Insert(0, run);
        UpdateAiRunDot();
        AiRunsChanged?.Invoke();
        var watcher = new AiRunWatcher { process = process, owner = this, run = run };
        _ = Task.Run(watcher.Watch);
        return true;
    }

    /// <summary>
    /// The prompt an assistant gets: a line naming the space (and the note, when one is open) by
    /// name and id, so it works on them through the app's tools, then the user's words.
    /// </summary>
    internal string AiCommandPrompt(string vaultId, string? docId, string command)
    {
        var s = Strings;
        var space = RegistryEntry(vaultId) is { } entry ? VaultDisplayName(entry) : vaultId;
        var context = docId != null && ResolveDocMeta(docId) is { } note
            ? s["ai.command_context_note", "Quanotro 스페이스 \"{space}\"(id {vault_id})의 노트 \"{title}\"(id {doc_id})에서:",
                ("space", space), ("vault_id", vaultId), ("title", TitleOr(note.title)), ("doc_id", docId)]
            : s["ai.command_context_space", "Quanotro 스페이스 \"{space}\"(id {vault_id})에서:",
                ("space", space), ("vault_id", vaultId)];
        return context + "\n\n" + command;
    }

    /// <summary>A background run has ended: its answer, or why it failed, goes on its card.</summary>
    private void AiRunEnded(AiRun run, Process process, bool ok, string output, string error)
    {
        run.Process = null;
        process.Dispose();
        run.State = ok && !run.Cancelled ? AiRunState.Done : AiRunState.Failed;
        run.NeedsSignIn = !ok && !run.Cancelled && AiTargets.AsksForSignIn(output + "\n" + error);
        run.Text = run.Cancelled ? Strings["windows.ai_run_cancelled", "취소했습니다."]
            : ok || Clean(error).Length == 0 ? Clean(output) : Clean(error);
        _aiUnseenRun = true;
        UpdateAiRunDot();
        AiRunsChanged?.Invoke();
    }

    private sealed partial class AiRunWatcher
    {
        /// <summary>
        /// Reads what the run writes while it works, waits for its end (stopping it at the limit),
        /// then hands its answer to the window on the UI thread.
        /// </summary>
        internal void Watch()
        {
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            bool ended = WaitForExit();
            if (!ended) { try { process.Kill(true); } catch { } }
            try { Task.WaitAll([output, error], 300); } catch { }
            bool ok = ended && SafeBool(() => process.ExitCode == 0);
            string o = output.IsCompletedSuccessfully ? output.Result : "";
            string e = error.IsCompletedSuccessfully ? error.Result : "";
            owner.Dispatcher.BeginInvoke(() => owner.AiRunEnded(run, process, ok, o, e));
        }
    }

    // ------------------------------------------------------------------ the chosen assistant

    /// <summary>The assistant the AI command window last used (its Raw), or null.</summary>
    internal string? StoredAiTarget => _settings.GetString("ai_command_target") is { Length: > 0 } raw ? raw : null;

    internal void StoreAiTarget(AiTarget target) => _settings.Set("ai_command_target", JsonValue.Create(target.Raw));

    /// <summary>
    /// Which of the available assistants to offer first: the one used last, else the first one an
    /// allowed client has connected from, else the first; -1 when there is none.
    /// </summary>
    private static int PickAiTarget(List<AiTarget> targets, string? stored, List<McpClientFfi> allowed)
    {
        if (targets.Count == 0) return -1;
        var last = targets.FindIndex(t => t.Raw == stored);
        if (last >= 0) return last;
        var seen = targets.FindIndex(t => allowed.Any(t.Seen));
        return seen >= 0 ? seen : 0;
    }

    /// <summary>The AI clients the user has allowed to use the app's tools.</summary>
    internal List<McpClientFfi> AiAllowedClients() => AiClients().Where(c => c.status == "allowed").ToList();

    // ------------------------------------------------------------------ saved prompts

    private AiSavedPrompts? _aiPrompts;

    /// <summary>The saved prompts, one file under the config folder, shared by every AI command window.</summary>
    internal AiSavedPrompts AiPrompts => _aiPrompts ??= new AiSavedPrompts(Path.Combine(_configDir, "ai_saved_prompts.json"));

    /// <summary>A saved prompt's text shows at most two 17-pixel lines in its row.</summary>
    private const double RailPitch = 34;

    /// <summary>
    /// Every combination another binding owns, in the composer's spelling ("Mod-Alt-J"): the
    /// editor's own Ctrl+Alt keys and every shortcut of the catalogue as the user set it.
    /// </summary>
    internal ISet<string> AiShortcutsTaken()
    {
        var bindings = _settings.GetStringMap("shortcuts");
        var taken = new HashSet<string>(AiSavedPrompts.EditorKeys);
        foreach (var action in ShortcutCatalog.Actions)
            if (ShortcutCatalog.Resolve(bindings, action.Id) is { Length: > 0 } combo) taken.Add(ShortcutCatalog.Normalize(combo));
        return taken;
    }

    /// <summary>The key pressed, also when Alt (a system key) or the input method hides it.</summary>
    private static Key AiKeyOf(KeyEventArgs e) => e.Key switch
    {
        Key.System => e.SystemKey,
        Key.ImeProcessed => e.ImeProcessedKey,
        var key => key,
    };

    /// <summary>A key with its modifiers as a saved prompt's shortcut; null for a key a shortcut cannot use.</summary>
    private static AiPromptShortcut? AiPromptShortcutFor(Key key, ModifierKeys mods)
    {
        string? name = key switch
        {
            >= Key.A and <= Key.Z => key.ToString(),
            >= Key.D0 and <= Key.D9 => (key - Key.D0).ToString(),
            >= Key.NumPad0 and <= Key.NumPad9 => (key - Key.NumPad0).ToString(),
            >= Key.F1 and <= Key.F12 => key.ToString(),
            Key.OemMinus => "-", Key.OemPlus => "=", Key.OemOpenBrackets => "[", Key.OemCloseBrackets => "]",
            Key.OemPipe or Key.OemBackslash => "\\", Key.OemSemicolon => ";", Key.OemQuotes => "'",
            Key.OemComma => ",", Key.OemPeriod => ".", Key.OemQuestion => "/", Key.OemTilde => "`",
            _ => null,
        };
        return name == null ? null : new AiPromptShortcut(name, mods.HasFlag(ModifierKeys.Control),
            mods.HasFlag(ModifierKeys.Alt), mods.HasFlag(ModifierKeys.Shift));
    }

    /// <summary>The saved prompt whose Ctrl+Alt shortcut this key press is, or null.</summary>
    private AiSavedPrompt? AiSavedPromptFor(KeyEventArgs e)
        => AiPromptShortcutFor(AiKeyOf(e), Keyboard.Modifiers) is { FollowsRule: true } pressed ? AiPrompts.Fired(pressed) : null;

    /// <summary>
    /// A saved prompt's shortcut: the prompt goes straight to the assistant the AI command window
    /// would pick, about the focused note. With no assistant to hand it to, that window opens.
    /// </summary>
    private async void SendSavedPrompt(string text)
    {
        var vaultId = _activeVaultId;
        var docId = _panels.Focused.ActiveDocId;
        var targets = await Task.Run(AiTargets.Available);
        var index = PickAiTarget(targets, StoredAiTarget, AiAllowedClients());
        if (index < 0 || vaultId != _activeVaultId)
        {
            if (index < 0) OpenAiCommand(docId);
            return;
        }
        var target = targets[index];
        if (AiSend(AiCommandPrompt(vaultId, docId, text), target, text)) return;
        MessageBox.Show(this, Strings["ai.command_failed", "{app}"].Replace("{app}", Strings[target.LabelKey, target.Raw]),
            Strings["ai.command", "AI 명령"], MessageBoxButton.OK, MessageBoxImage.Warning);
    }

    // ------------------------------------------------------------------ per-space AI panel

    /// <summary>A check box's clicks, as its new state.</summary>
    internal static void OnToggled(CheckBox box, Action<bool> changed)
        => box.Click += (_, _) => changed(box.IsChecked == true);

    private sealed partial class SpaceAiPanel
    {
        public StackPanel body;
        public ShellStrings s;
        public MainWindow owner;
        public string vaultId;
    }
}
