/*
 * Builds two pieces of the main window's UI from code, rebuilding panels in place instead of
 * binding them to data. AiCommandDialog holds one prompt window's controls and state in public fields:
 * FillTargets fills the target picker, UpdateState keeps buttons in step with the selection and
 * text, Send dispatches, and the saved-prompt rows handle drag reordering and shortcut recording.
 * SidebarRowActions turns sidebar context-menu choices into owner calls, passing the clicked row's Id, or null
 * for the root variants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex
{
    public partial class MainWindow : Window
    {
        // ===== AI 작업 창 =====

        private sealed class AiCommandDialog
        {
            /// <summary>
            /// owner supplies rendering, sending, shortcut lookup and target storage; the dialog
            /// keeps only per-window state.
            /// </summary>
            public MainWindow owner;
            public StackPanel runsBox;
            public Action onRuns;
            /// <summary>
            /// OnClosed sets this flag so that a target list arriving after the window is gone is
            /// ignored.
            /// </summary>
            public bool closed;
            /// <summary>
            /// Stays null until FillTargets runs; its order matches the picker items one for one.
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
            /// True while FillTargets populates the picker, so the automatic selection is not
            /// stored as the user's choice.
            /// </summary>
            public bool filling;
            public string vaultId;
            public string docId;
            public Window win;
            public TextBlock failed;
            public TextBlock refusal;
            /// <summary>
            /// Id of the saved prompt whose shortcut button is waiting for a key press; null when
            /// no recording is active.
            /// </summary>
            public string? recording;
            public Dictionary<string, Button> shortcutButtons;
            public StackPanel savedRows;
            public StackPanel savedBox;
            /// <summary>
            /// dragging is the id of the prompt being dragged; dragOver is the id of the last row
            /// the pointer passed over.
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

            internal void OnClosedUnsubscribe(object sender, EventArgs e)
            {
                // Detaches the run-change handler so that owner does not keep updating this closed
                // window.
                owner.AiRunsChanged -= onRuns;
            }

            internal void OnClosed(object sender, EventArgs e)
            {
                closed = true;
            }

            internal AiTarget? SelectedTarget()
            {
                // Returns null before targets load and when nothing is selected, since
                // SelectedIndex is then -1.
                if (available != null && picker.SelectedIndex >= 0 && picker.SelectedIndex < available.Count)
                    return available[picker.SelectedIndex];
                return null;
            }

            /// <summary>고른 대상·입력에 맞춰 안내 글과 단추들을 켜고 끈다.</summary>
            internal void UpdateState()
            {
                var target = SelectedTarget();
                // Shows the target's hint when one is picked, the no-target text when the list
                // loaded empty, and nothing while the list is still null (not yet loaded).
                hint.Text = target != null ? s[target.HintKey, ""]
                    : available != null && available.Count == 0 ? s["ai.command_no_target", ""]
                    : "";
                var command = text.Text.Trim();
                send.IsEnabled = command.Length > 0 && target != null;
                // Save compares the trimmed text, so "abc " counts as a duplicate when "abc" is
                // already saved.
                save.IsEnabled = command.Length > 0 && !prompts.Contains(command);
                // Saved-prompt send buttons need only a target, because their text is fixed.
                foreach (var button in promptSends) button.IsEnabled = target != null;
            }

            internal void OnPickerChanged(object sender, SelectionChangedEventArgs e)
            {
                if (!filling)
                {
                    var target = SelectedTarget();
                    if (target != null) owner.StoreAiTarget(target);
                }
                UpdateState();
            }

            internal void OnTextChanged(object sender, TextChangedEventArgs e)
            {
                UpdateState();
            }

            /// <summary>작업 프롬프트를 고른 대상으로 보내고, 보냈으면 창을 닫는다.</summary>
            internal void Send(string command)
            {
                if (command.Length == 0) return;
                var target = SelectedTarget();
                if (target == null) return;
                // AiSend's result decides the outcome: on success the window closes, on failure it
                // stays open with the error line shown.
                if (owner.AiSend(owner.AiCommandPrompt(vaultId, docId, command), target, command))
                {
                    win.Close();
                    return;
                }
                // {app} becomes the target's localized label, or target.Raw when no localized
                // label exists.
                failed.Text = s["ai.command_failed", "{app}"].Replace("{app}", s[target.LabelKey, target.Raw]);
                failed.Visibility = Visibility.Visible;
            }

            internal void OnSendClick(object sender, RoutedEventArgs e)
            {
                Send(text.Text.Trim());
            }

            internal void OnSaveClick(object sender, RoutedEventArgs e)
            {
                prompts.Add(text.Text.Trim());
                RenderSaved();
                UpdateState();
            }

            /// <summary>Enter는 보내기, Shift+Enter는 줄바꿈.</summary>
            internal void OnTextKeyDown(object sender, KeyEventArgs e)
            {
                if (e.Key != Key.Return) return;
                // The newline is inserted manually at the caret because the event is marked
                // handled below; the caret then moves just past the new newline.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    var caret = text.CaretIndex;
                    text.Text = text.Text.Insert(caret, "\n");
                    text.CaretIndex = caret + 1;
                }
                else if (send.IsEnabled)
                {
                    Send(text.Text.Trim());
                }
                // Every Return press is consumed, so plain Enter with sending disabled does
                // nothing.
                e.Handled = true;
            }

            internal void ShowRefusal(string? key)
            {
                // A null key clears and hides the line. The fallback text depends on the key: the
                // Ctrl+Alt rule key gets the rule text, and every other key gets the "already in
                // use" text.
                refusal.Text = key == null ? "" : s[key, key == "ai.prompt_shortcut_rule_ctrl_alt"
                    ? "단축키는 Ctrl+Alt를 함께 누르고(Shift는 더해도 됩니다) 글자·숫자·기호·F1–F12 키로 정합니다(예: Ctrl+Alt+T)."
                    : "이미 다른 메뉴나 프롬프트가 쓰는 단축키입니다."];
                refusal.Visibility = key == null ? Visibility.Collapsed : Visibility.Visible;
            }

            /// <summary>단축키를 받는 중인 프롬프트를 정하고, 단축키 단추 글을 맞춘다.</summary>
            internal void SetRecording(string? id)
            {
                recording = id;
                foreach (var prompt in prompts.Prompts)
                {
                    // Prompts without a registered button are skipped, which covers calls made
                    // before the rows exist.
                    if (shortcutButtons.TryGetValue(prompt.Id, out var button))
                    {
                        button.Content = prompt.Id == recording
                            ? s["ai.prompt_shortcut_press", "키를 누르세요…"]
                            : prompt.Shortcut?.Label ?? s["ai.prompt_shortcut_none", "단축키"];
                    }
                }
            }

            internal void RenderSaved()
            {
                savedRows.Children.Clear();
                // SavedRow registers new send and shortcut buttons, so the old lists are cleared
                // first to keep stale buttons out of UpdateState and SetRecording.
                promptSends.Clear();
                shortcutButtons.Clear();
                foreach (var prompt in prompts.Prompts) savedRows.Children.Add(SavedRow(prompt));
                savedBox.Visibility = prompts.Prompts.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                // Recording continues only if its prompt still exists, so deleting the prompt
                // being recorded cancels recording.
                SetRecording(prompts.Prompts.Any(p => p.Id == recording) ? recording : null);
            }

            /// <summary>저장한 프롬프트 한 줄: 끌개, 보내기, 단축키, 삭제.</summary>
            internal FrameworkElement SavedRow(AiSavedPrompt p)
            {
                // The prompt id stored in Tag is how RowAt and the drag code identify which prompt
                // a row belongs to.
                var line = new DockPanel { Tag = p.Id, Margin = new Thickness(0, 5, 0, 5) };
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
                    Cursor = Cursors.SizeNS,
                };
                grip.MouseLeftButtonDown += (_, e) =>
                {
                    dragging = dragOver = p.Id;
                    // Capturing on the list panel rather than the grip keeps move and up events
                    // arriving while the pointer leaves the row or the list.
                    savedRows.CaptureMouse();
                    e.Handled = true;
                };
                DockPanel.SetDock(grip, Dock.Left);
                line.Children.Add(grip);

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
                    ToolTip = s["ai.prompt_delete", "삭제"],
                };
                delete.Click += (_, _) =>
                {
                    prompts.Remove(p.Id);
                    RenderSaved();
                    UpdateState();
                };
                DockPanel.SetDock(delete, Dock.Right);
                line.Children.Add(delete);

                var shortcut = new Button
                {
                    FontSize = 11,
                    Padding = new Thickness(8, 1, 8, 1),
                    Margin = new Thickness(6, 0, 4, 0),
                    VerticalAlignment = VerticalAlignment.Center,
                    ToolTip = s["ai.prompt_shortcut_help", "눌러서 단축키를 정합니다. esc는 취소, delete는 단축키 지우기입니다."],
                };
                // Clicking the same prompt's button again cancels recording; clicking another
                // prompt's button moves recording to it.
                shortcut.Click += (_, _) => SetRecording(recording == p.Id ? null : p.Id);
                shortcutButtons[p.Id] = shortcut;
                DockPanel.SetDock(shortcut, Dock.Right);
                line.Children.Add(shortcut);

                var sendPrompt = new Button
                {
                    Content = new TextBlock
                    {
                        Text = p.Text,
                        TextWrapping = TextWrapping.Wrap,
                        TextTrimming = TextTrimming.CharacterEllipsis,
                        LineStackingStrategy = LineStackingStrategy.BlockLineHeight,
                        LineHeight = 17,
                        MaxHeight = RailPitch,
                    },
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    Padding = new Thickness(2, 1, 2, 1),
                    Background = Brushes.Transparent,
                    BorderThickness = new Thickness(0),
                    Cursor = Cursors.Hand,
                    ToolTip = s["ai.prompt_send_help", "눌러서 이 프롬프트를 바로 보냅니다"],
                    IsEnabled = SelectedTarget() != null,
                };
                sendPrompt.Click += (_, _) => Send(p.Text);
                promptSends.Add(sendPrompt);
                line.Children.Add(sendPrompt);
                return line;
            }

            /// <summary>
            /// y is in savedRows coordinates. Each row covers [top, top + ActualHeight), so a row
            /// at top 5 with height 30 matches y from 5 up to but not including 35. Points in the
            /// margin gaps match no row and return null.
            /// </summary>
            internal FrameworkElement? RowAt(double y) =>
                savedRows.Children.OfType<FrameworkElement>().FirstOrDefault(r =>
                {
                    var top = r.TranslatePoint(new Point(0, 0), savedRows).Y;
                    return y >= top && y < top + r.ActualHeight;
                });

            /// <summary>끌고 있는 프롬프트를 마우스 아래 줄의 자리로 옮긴다.</summary>
            internal void OnSavedRowsMouseMove(object sender, MouseEventArgs e)
            {
                if (dragging == null) return;
                var id = dragging;
                var over = RowAt(e.GetPosition(savedRows).Y);
                if (over?.Tag is not string overId) return;
                // Acts only when the pointer enters a different row, so keeping still over one row
                // does not reorder again and again.
                if (overId == dragOver) return;
                dragOver = overId;
                if (overId == id) return;
                var moved = savedRows.Children.OfType<FrameworkElement>().First(r => (string)r.Tag == id);
                // The index is read before the dragged row is removed. For rows A, B, C, dragging
                // A over C gives index 2, which yields B, C, A; dragging C over A gives index 0,
                // which yields C, A, B.
                var index = savedRows.Children.IndexOf(over);
                // The stored order is updated through prompts.Move, and the existing row element
                // is moved instead of calling RenderSaved, so its buttons and handlers stay the
                // same.
                prompts.Move(id, overId);
                savedRows.Children.Remove(moved);
                savedRows.Children.Insert(index, moved);
            }

            internal void EndDrag()
            {
                // Returns early when no drag is active, so mouse-up and abort events can both call
                // this and a second call does nothing.
                if (dragging == null) return;
                dragging = dragOver = null;
                if (savedRows.IsMouseCaptured) savedRows.ReleaseMouseCapture();
            }

            internal void OnSavedRowsMouseUp(object sender, MouseButtonEventArgs e)
            {
                EndDrag();
            }

            internal void OnDragAborted(object sender, MouseEventArgs e)
            {
                EndDrag();
            }

            /// <summary>단축키를 받는 중이면 누른 키를 그 프롬프트의 단축키로 정한다.</summary>
            internal void OnWindowKeyDown(object sender, KeyEventArgs e)
            {
                if (recording == null) return;
                var id = recording;
                // Every key is consumed while recording, including Enter, so it cannot trigger the
                // text box's send.
                e.Handled = true;
                var key = AiKeyOf(e);
                // Modifier-only presses are ignored, so recording waits for the main key while
                // Ctrl, Alt or Shift is held.
                if (key is Key.LWin or Key.RWin
                    or Key.LeftShift or Key.RightShift or Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt)
                    return;
                // Escape ends recording and leaves the existing shortcut unchanged.
                if (key == Key.Escape)
                {
                    SetRecording(null);
                    return;
                }
                // Backspace or Delete removes the shortcut and clears any shown refusal.
                if (key is Key.Back or Key.Delete)
                {
                    prompts.SetShortcut(id, null);
                    ShowRefusal(null);
                    SetRecording(null);
                    return;
                }
                var shortcut = AiPromptShortcutFor(key, Keyboard.Modifiers);
                // A null shortcut means the key and modifier combination is not accepted, which
                // shows the Ctrl+Alt rule. Otherwise prompts.Refusal checks for clashes against
                // owner.AiShortcutsTaken, given this prompt's id.
                var refusalKey = shortcut == null
                    ? "ai.prompt_shortcut_rule_ctrl_alt"
                    : prompts.Refusal(shortcut, id, owner.AiShortcutsTaken());
                ShowRefusal(refusalKey);
                // After a refusal, recording stays active so the user can press another key.
                if (refusalKey != null) return;
                prompts.SetShortcut(id, shortcut);
                SetRecording(null);
            }

            /// <summary>쓸 수 있는 대상 목록을 받아 고르개를 채운다.</summary>
            internal void FillTargets(Task<List<AiTarget>> t)
            {
                if (closed) return;
                // A faulted or cancelled lookup is treated as an empty list, which hides the
                // picker and shows the no-target hint.
                var targets = t.IsCompletedSuccessfully ? t.Result : new List<AiTarget>();
                available = targets;
                filling = true;
                foreach (var target in targets) picker.Items.Add(s[target.LabelKey, target.Raw]);
                // The initial index comes from PickAiTarget, using the stored target and the
                // allowed clients; filling stops OnPickerChanged from storing this automatic
                // choice.
                picker.SelectedIndex = PickAiTarget(targets, stored, allowed);
                filling = false;
                picker.Visibility = targets.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
                UpdateState();
            }

            internal void OnLoaded(object sender, RoutedEventArgs e)
            {
                // Focus is set on load so the user can type immediately.
                text.Focus();
            }
        }

        // ===== 사이드바 줄 메뉴 =====

        private sealed partial class SidebarRowActions
        {
            public ShellStrings s;
            public MainWindow owner;
            public ContextMenu menu;
            public SidebarRow row;

            internal void AddMoveItems(string blockId)
            {
                var up = MakeMenuItem(s["sidebar.move_up", "위로 이동"], () => owner.MoveBlockBy(blockId, -1));
                // Enabled states are read once when the menu is built; -1 moves the block up and 1
                // moves it down.
                up.IsEnabled = owner.CanMoveBlockBy(blockId, -1);
                var down = MakeMenuItem(s["sidebar.move_down", "아래로 이동"], () => owner.MoveBlockBy(blockId, 1));
                down.IsEnabled = owner.CanMoveBlockBy(blockId, 1);
                menu.Items.Add(up);
                menu.Items.Add(down);
            }

            internal void ShowFiles() => owner.ShowFiles(row.Id, false);

            internal void Rename() => owner.RenameRow(row);

            internal void NewFolder() => owner.CreateFolder(row.Id);

            internal void NewNote() => owner.CreateNote(row.Id);

            internal void NewDatabase() => owner.CreateDatabaseCommand(row.Id);

            internal void NewSpreadsheet() => owner.CreateSpreadsheetCommand(row.Id, null);

            internal void ImportSpreadsheet() => owner.ImportSpreadsheetInto(row.Id, null);

            internal void Import() => owner.ImportInto(row.Id);

            internal void ImportFolder() => owner.ImportFolderInto(row.Id);

            internal void ImportNotion() => owner.ImportNotionInto(row.Id);

            internal void Move() => owner.MoveRow(row);

            internal void ToggleFolderFavorite() => owner.ToggleFavorite("folder", row.Id, row.Title);

            /// <summary>
            /// The AtRoot variants pass null instead of a row id.
            /// </summary>
            internal void ImportAtRoot() => owner.ImportInto(null);

            internal void ImportFolderAtRoot() => owner.ImportFolderInto(null);

            internal void ImportNotionAtRoot() => owner.ImportNotionInto(null);

            internal void OpenFavorite() => owner.OpenFavorite(row);

            /// <summary>
            /// Rows without a FavKind are favourited as "note".
            /// </summary>
            internal void ToggleFavorite() => owner.ToggleFavorite(row.FavKind ?? "note", row.Id, row.Title);
        }
    }
}
