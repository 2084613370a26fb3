/*
 * Holds the state and event handlers of a dialog that sends a typed command or a saved prompt to
 * an AI target picked from a list. OnTargetsLoaded fills the picker when the target list arrives,
 * unless the window has already closed. Refresh then recomputes the hint text and which buttons
 * are enabled, and it runs again after every picker, text or saved-list change. RenderSaved
 * rebuilds one row per saved prompt, and each row can be dragged to reorder it, sent, deleted or
 * given a shortcut. A shortcut is captured by OnWindowKeyDown while `recording` holds that
 * prompt's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    private sealed class AskAiDialogState
    {
        public MainWindow owner;
        public StackPanel runsBox;
        public Action onRuns;
        /// <summary>
        /// Set by MarkClosed and checked first in OnTargetsLoaded, so a target list that arrives
        /// late never touches a closed window.
        /// </summary>
        public bool closed;
        /// <summary>
        /// Stays null until targets load; its entries line up by index with picker.Items because
        /// OnTargetsLoaded adds one item per target in the same order.
        /// </summary>
        public List<AiTarget>? available;
        public ComboBox picker;
        public TextBlock hint;
        public ShellStrings s;
        public TextBox text;
        public Button send;
        public Button save;
        public AiSavedPrompts prompts;
        public List<Button> promptSends;
        /// <summary>
        /// True only while OnTargetsLoaded fills the picker, so the selection made there is not
        /// stored back as the user's choice.
        /// </summary>
        public bool filling;
        public string vaultId;
        public string docId;
        public Window win;
        public TextBlock failed;
        public TextBlock refusal;
        /// <summary>
        /// Id of the prompt whose shortcut button is waiting for a key press, or null when no
        /// shortcut is being recorded.
        /// </summary>
        public string? recording;
        public Dictionary<string, Button> shortcutButtons;
        public StackPanel savedRows;
        public StackPanel savedBox;
        /// <summary>
        /// Id of the row whose grip is held; dragOver is the last row id the pointer entered, so
        /// each row triggers at most one move per entry.
        /// </summary>
        public string? dragging;
        public string? dragOver;
        public string? stored;
        public List<McpClientFfi> allowed;

        internal void RefreshRuns()
        {
            owner.RenderAiRuns(runsBox);
            owner.MarkAiRunsSeen();
        }

        /// <summary>
        /// Unsubscribes onRuns, which must be the same delegate instance that was subscribed to
        /// AiRunsChanged.
        /// </summary>
        internal void DetachRuns(object sender, EventArgs e)
        {
            owner.AiRunsChanged -= onRuns;
        }

        internal void MarkClosed(object sender, EventArgs e)
        {
            closed = true;
        }

        internal AiTarget? SelectedTarget()
        {
            // Returns null while targets are still loading or when the picker has no selection,
            // which makes its index -1.
            if (available == null || picker.SelectedIndex < 0 || picker.SelectedIndex >= available.Count) return null;
            return available[picker.SelectedIndex];
        }

        internal void Refresh()
        {
            var target = SelectedTarget();
            // Shows the selected target's hint, the no-target message once an empty list has
            // loaded, and nothing while loading is still under way.
            hint.Text = target != null
                ? s[target.HintKey, ""]
                : available != null && available.Count == 0 ? s["ai.command_no_target", ""] : "";
            string command = text.Text.Trim();
            send.IsEnabled = command.Length > 0 && target != null;
            // Save stays disabled for empty text and for text already in the saved prompts, which
            // keeps duplicate entries out.
            save.IsEnabled = command.Length > 0 && !prompts.Contains(command);
            foreach (var button in promptSends) button.IsEnabled = target != null;
        }

        internal void OnPickerChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped during filling, so only a user's own picker change is stored as the
            // preferred target.
            if (!filling && SelectedTarget() is { } target) owner.StoreAiTarget(target);
            Refresh();
        }

        internal void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            Refresh();
        }

        internal void Send(string command)
        {
            // Does nothing for an empty command or when no target is selected.
            if (command.Length == 0 || SelectedTarget() is not { } target) return;
            if (owner.AiSend(owner.AiCommandPrompt(vaultId, docId, command), target, command))
            {
                win.Close();
                return;
            }
            // Keeps the dialog open and shows the failure text, with {app} replaced by the
            // target's label, or by its raw value when no label exists.
            failed.Text = s["ai.command_failed", "{app}"].Replace("{app}", s[target.LabelKey, target.Raw]);
            failed.Visibility = Visibility.Visible;
        }

        internal void OnSendClick(object sender, RoutedEventArgs e)
        {
            Send(text.Text.Trim());
        }

        internal void OnSaveClick(object sender, RoutedEventArgs e)
        {
            // Trims the text before saving; Refresh then disables Save because the text is now a
            // duplicate.
            prompts.Add(text.Text.Trim());
            RenderSaved();
            Refresh();
        }

        internal void OnTextKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Enter inserts a newline at the caret by hand, and plain Enter sends. For
            // example, with the caret at 3, "\n" goes in at index 3 and the caret moves to 4.
            if (e.Key != Key.Enter) return;
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                int caret = text.CaretIndex;
                text.Text = text.Text.Insert(caret, "\n");
                text.CaretIndex = caret + 1;
            }
            else if (send.IsEnabled)
            {
                Send(text.Text.Trim());
            }
            // Enter is marked handled even when Send is disabled, so a plain Enter never reaches
            // the TextBox as a newline.
            e.Handled = true;
        }

        internal void ShowRefusal(string? key)
        {
            // A null key clears and collapses the message; otherwise the fallback text is chosen
            // by comparing the key with the Ctrl+Alt rule key.
            refusal.Text = key == null ? "" : s[key, key == "ai.prompt_shortcut_rule_ctrl_alt"
                ? "단축키는 Ctrl+Alt를 함께 누르고(Shift는 더해도 됩니다) 글자·숫자·기호·F1–F12 키로 정합니다(예: Ctrl+Alt+T)."
                : "이미 다른 메뉴나 프롬프트가 쓰는 단축키입니다."];
            refusal.Visibility = key == null ? Visibility.Collapsed : Visibility.Visible;
        }

        internal void SetRecording(string? id)
        {
            recording = id;
            foreach (var prompt in prompts.Prompts)
            {
                if (shortcutButtons.TryGetValue(prompt.Id, out var button))
                {
                    // The button being recorded shows the press-a-key prompt; every other button
                    // shows its shortcut label or the no-shortcut text.
                    button.Content = prompt.Id == recording
                        ? s["ai.prompt_shortcut_press", "키를 누르세요…"]
                        : prompt.Shortcut?.Label ?? s["ai.prompt_shortcut_none", "단축키"];
                }
            }
        }

        internal void RenderSaved()
        {
            savedRows.Children.Clear();
            promptSends.Clear();
            shortcutButtons.Clear();
            foreach (var prompt in prompts.Prompts) savedRows.Children.Add(SavedRow(prompt));
            savedBox.Visibility = prompts.Prompts.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // Keeps recording active only if that prompt still exists. For example, deleting the
            // prompt being recorded resets recording to null.
            SetRecording(prompts.Prompts.Any(p => p.Id == recording) ? recording : null);
        }

        internal FrameworkElement SavedRow(AiSavedPrompt p)
        {
            // The Tag holds the prompt id; the drag handlers use it to find rows and to name them
            // to prompts.Move.
            var row = new DockPanel { Tag = p.Id, Margin = new Thickness(0, 5, 0, 5) };

            var grip = new TextBlock
            {
                Text = "\uE700",
                FontFamily = new FontFamily("Segoe MDL2 Assets"),
                FontSize = 12,
                Foreground = Brushes.Silver,
                Width = 14,
                Margin = new Thickness(0, 0, 6, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = Brushes.Transparent,
                Cursor = Cursors.SizeNS
            };
            grip.MouseLeftButtonDown += (_, e) =>
            {
                // Captures the mouse on savedRows so that move and release events arrive there
                // even when the pointer leaves the grip.
                dragging = dragOver = p.Id;
                savedRows.CaptureMouse();
                e.Handled = true;
            };
            DockPanel.SetDock(grip, Dock.Left);
            row.Children.Add(grip);

            var delete = new Button
            {
                Content = "\uE74D",
                FontFamily = new FontFamily("Segoe MDL2 Assets"),
                FontSize = 12,
                Padding = new Thickness(4, 2, 4, 2),
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Foreground = Brushes.Gray,
                Cursor = Cursors.Hand,
                VerticalAlignment = VerticalAlignment.Center,
                ToolTip = s["ai.prompt_delete", "삭제"]
            };
            delete.Click += (_, _) =>
            {
                prompts.Remove(p.Id);
                RenderSaved();
                Refresh();
            };
            DockPanel.SetDock(delete, Dock.Right);
            row.Children.Add(delete);

            var shortcut = new Button
            {
                FontSize = 11,
                Padding = new Thickness(8, 1, 8, 1),
                Margin = new Thickness(6, 0, 4, 0),
                VerticalAlignment = VerticalAlignment.Center,
                ToolTip = s["ai.prompt_shortcut_help", "눌러서 단축키를 정합니다. esc는 취소, delete는 단축키 지우기입니다."]
            };
            // Clicking the same prompt's button again stops recording, and clicking another
            // prompt's button moves recording to that prompt.
            shortcut.Click += (_, _) => SetRecording(recording == p.Id ? null : p.Id);
            shortcutButtons[p.Id] = shortcut;
            DockPanel.SetDock(shortcut, Dock.Right);
            row.Children.Add(shortcut);

            var sendPrompt = new Button
            {
                Content = new TextBlock
                {
                    Text = p.Text,
                    TextWrapping = TextWrapping.Wrap,
                    TextTrimming = TextTrimming.CharacterEllipsis,
                    LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                    LineHeight = 17,
                    MaxHeight = RailPitch
                },
                HorizontalContentAlignment = HorizontalAlignment.Left,
                Padding = new Thickness(2, 1, 2, 1),
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Cursor = Cursors.Hand,
                ToolTip = s["ai.prompt_send_help", "눌러서 이 프롬프트를 바로 보냅니다"],
                IsEnabled = SelectedTarget() != null
            };
            sendPrompt.Click += (_, _) => Send(p.Text);
            promptSends.Add(sendPrompt);
            row.Children.Add(sendPrompt);
            return row;
        }

        internal FrameworkElement? RowAt(double y)
        {
            // Finds the row whose span [top, top + ActualHeight) in savedRows coordinates contains
            // y. With top 40 and height 30, y 69.9 hits the row, while y 70 and the margin gaps
            // return null.
            return savedRows.Children.OfType<FrameworkElement>().FirstOrDefault(r =>
            {
                double top = r.TranslatePoint(new Point(0, 0), savedRows).Y;
                return y >= top && y < top + r.ActualHeight;
            });
        }

        internal void OnSavedRowsMouseMove(object sender, MouseEventArgs e)
        {
            if (dragging is not { } id) return;
            if (RowAt(e.GetPosition(savedRows).Y) is not { } over || over.Tag is not string overId) return;
            if (overId == dragOver) return;
            dragOver = overId;
            // Moving back onto the dragged row itself updates dragOver but moves nothing.
            if (overId == id) return;
            var moving = savedRows.Children.OfType<FrameworkElement>().First(r => (string)r.Tag == id);
            // The index is read before removal, so the dragged row takes the target row's place.
            // In [A,B,C], dragging A over C gives [B,C,A], and dragging C over A gives [C,A,B].
            int index = savedRows.Children.IndexOf(over);
            prompts.Move(id, overId);
            savedRows.Children.Remove(moving);
            savedRows.Children.Insert(index, moving);
        }

        internal void EndDrag()
        {
            // The guard and the clearing of dragging before the capture is released make the
            // LostCapture call that the release raises a no-op.
            if (dragging == null) return;
            dragging = dragOver = null;
            if (savedRows.IsMouseCaptured) savedRows.ReleaseMouseCapture();
        }

        internal void OnSavedRowsMouseUp(object sender, MouseButtonEventArgs e)
        {
            EndDrag();
        }

        internal void OnSavedRowsLostCapture(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        internal void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            // Every key is swallowed while recording, so it never reaches the text box or the
            // buttons.
            if (recording is not { } id) return;
            e.Handled = true;
            Key key = AiKeyOf(e);
            // A modifier pressed alone keeps recording open until the main key arrives.
            if (key is Key.LWin or Key.RWin or Key.LeftShift or Key.RightShift
                or Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt)
                return;
            if (key == Key.Escape)
            {
                SetRecording(null);
                return;
            }
            // Backspace or Delete removes the prompt's shortcut and ends recording.
            if (key is Key.Back or Key.Delete)
            {
                prompts.SetShortcut(id, null);
                ShowRefusal(null);
                SetRecording(null);
                return;
            }
            AiPromptShortcut? shortcut = AiPromptShortcutFor(key, Keyboard.Modifiers);
            // A null shortcut means the key combination breaks the Ctrl+Alt rule. Otherwise
            // prompts.Refusal checks it against the owner's taken shortcuts, and null there means
            // the shortcut is accepted.
            string? refusalKey = shortcut == null
                ? "ai.prompt_shortcut_rule_ctrl_alt"
                : prompts.Refusal(shortcut, id, owner.AiShortcutsTaken());
            ShowRefusal(refusalKey);
            // After a refusal, recording stays on so the user can try another key.
            if (refusalKey != null) return;
            prompts.SetShortcut(id, shortcut);
            SetRecording(null);
        }

        internal void OnTargetsLoaded(Task<List<AiTarget>> t)
        {
            if (closed) return;
            // A failed or cancelled load is treated as an empty list, so the picker hides and the
            // hint shows the no-target message.
            var targets = t.IsCompletedSuccessfully ? t.Result : new List<AiTarget>();
            available = targets;
            filling = true;
            foreach (var target in targets) picker.Items.Add(s[target.LabelKey, target.Raw]);
            // PickAiTarget chooses the first selection from the stored target and the allowed
            // clients; filling keeps this choice from being stored.
            picker.SelectedIndex = PickAiTarget(targets, stored, allowed);
            filling = false;
            picker.Visibility = targets.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            Refresh();
        }

        internal void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            text.Focus();
        }
    }
}
