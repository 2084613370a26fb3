/*
 * The AI command window that the toolbar's AI button and the editor's openAICommand open: the
 * assistant to send to (AiTargets.Available), the prompt, the saved prompts and the recent runs.
 * Its state and handlers are AiCommandDialog (MainWindow.11.xaml.cs); this builds its controls.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Opens the AI command window for the space on screen and, when given, its note.</summary>
    private void OpenAiCommand(string? docId)
    {
        if (_activeVaultId is not { } vaultId || ActiveSession == null) return;
        var s = Strings;
        var win = NewModal(s["ai.command_title", "AI command"], 520);
        var d = new AiCommandDialog
        {
            owner = this,
            s = s,
            win = win,
            vaultId = vaultId,
            docId = docId,
            prompts = new AiSavedPrompts(Path.Combine(_configDir, "ai-prompts.json")),
            promptSends = new List<Button>(),
            shortcutButtons = new Dictionary<string, Button>(),
            stored = _settings.GetString("ai_command_target"),
            allowed = AiClients().Where(c => c.status == "allowed").ToList(),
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
            send = new Button { Content = s["ai.command_send", "Send"], Padding = new Thickness(14, 4, 14, 4), IsEnabled = false },
            save = new Button { Content = s["ai.prompt_save", "Save prompt"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsEnabled = false },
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
        d.savedBox.Children.Add(new TextBlock { Text = s["ai.prompts_saved", "Saved prompts"], FontWeight = FontWeights.SemiBold });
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
}
