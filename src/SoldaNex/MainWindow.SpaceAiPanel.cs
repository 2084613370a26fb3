/*
 * Renders the per-space AI settings panel and holds the watcher's wait on an AI run's process.
 * Render clears `body` and rebuilds it from the owner's current AI state. It stops early when AI
 * is off, when no settings come back, when the organization blocks the space, or when the space is
 * not enabled; otherwise it adds the access level picker and the recent activity list. Each
 * control writes its change through the owner and then queues another Render with
 * Dispatcher.BeginInvoke, so the panel is rebuilt from the stored settings after the event handler
 * returns.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    private sealed partial class SpaceAiPanel
    {
        internal void Render()
        {
            body.Children.Clear();
            if (!owner.AiEnabled)
            {
                body.Children.Add(InfoCaption(s["ai.space_off_hint", ""], null));
                return;
            }
            AiSpaceSettingsFfi? settings = owner.AiSpaceSettings(vaultId);
            // Null settings leave the panel empty.
            if (settings == null) return;
            if (settings.blockedByOrg)
            {
                body.Children.Add(InfoCaption(s["ai.space_org_hint", ""], null));
                return;
            }
            // Any stored level other than "read" is shown and re-sent as "edit".
            string level = settings.defaultLevel == "read" ? "read" : "edit";
            var on = new CheckBox
            {
                Content = s["ai.space_enable", "AI 앱이 이 스페이스를 쓰도록 허용"],
                IsChecked = settings.enabled,
                Margin = new Thickness(0, 0, 0, 6)
            };
            on.Click += (_, _) =>
            {
                // Toggling the checkbox keeps the current level and changes only the enabled flag;
                // a null IsChecked counts as false.
                owner.AiSetSpaceSettings(vaultId, on.IsChecked.GetValueOrDefault(), level);
                // The rebuild is queued rather than run here, because Render clears `body`, which
                // holds the control whose event is still being handled.
                owner.Dispatcher.BeginInvoke(new Action(Render));
            };
            body.Children.Add(on);
            if (!settings.enabled) return;

            var levelRow = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
            var label = new TextBlock
            {
                Text = s["ai.space_level", "허용 범위"],
                Width = 130,
                Foreground = InfoMuted,
                VerticalAlignment = VerticalAlignment.Center
            };
            DockPanel.SetDock(label, Dock.Left);
            levelRow.Children.Add(label);
            var pick = new ComboBox { MinWidth = 160, HorizontalAlignment = HorizontalAlignment.Left };
            pick.Items.Add(s["ai.level_read", "읽기만"]);
            pick.Items.Add(s["ai.level_edit", "읽고 쓰기"]);
            // Index 0 stands for "read" and index 1 for "edit"; the handler below maps them back
            // the same way.
            pick.SelectedIndex = level == "read" ? 0 : 1;
            pick.SelectionChanged += (_, _) =>
            {
                // Passes enabled as true, since the picker only exists while the space is enabled.
                owner.AiSetSpaceSettings(vaultId, true, pick.SelectedIndex == 0 ? "read" : "edit");
                owner.Dispatcher.BeginInvoke(new Action(Render));
            };
            levelRow.Children.Add(pick);
            body.Children.Add(levelRow);
            body.Children.Add(InfoCaption(s["ai.disclosure", ""], null));

            McpActivityFfi[] activity = owner.AiActivity(vaultId);
            // With no recent activity, the panel ends after the disclosure caption.
            if (activity.Length == 0) return;
            body.Children.Add(new TextBlock
            {
                Text = s["ai.activity_title", "최근 활동"],
                FontSize = 11,
                FontWeight = FontWeights.SemiBold,
                Margin = new Thickness(0, 6, 0, 2)
            });
            foreach (var item in activity)
            {
                var line = new DockPanel { Margin = new Thickness(0, 0, 0, 1) };
                var when = new TextBlock
                {
                    Text = DateTimeOffset.FromUnixTimeMilliseconds(item.atMs).LocalDateTime.ToString("g", CultureInfo.CurrentCulture),
                    FontSize = 11,
                    Foreground = InfoMuted,
                    Margin = new Thickness(8, 0, 0, 0)
                };
                // The docking order matters: the time goes to the right and the tool name to the
                // left, then the client name fills the rest and is trimmed with an ellipsis.
                DockPanel.SetDock(when, Dock.Right);
                line.Children.Add(when);
                var tool = new TextBlock
                {
                    Text = item.tool,
                    FontSize = 11,
                    FontFamily = new FontFamily("Consolas"),
                    Margin = new Thickness(0, 0, 8, 0)
                };
                DockPanel.SetDock(tool, Dock.Left);
                line.Children.Add(tool);
                line.Children.Add(new TextBlock
                {
                    Text = item.client,
                    FontSize = 11,
                    Foreground = InfoMuted,
                    TextTrimming = TextTrimming.CharacterEllipsis
                });
                body.Children.Add(line);
            }
        }
    }

    private sealed partial class AiRunWatcher
    {
        public Process process;
        public MainWindow owner;
        public AiRun run;

        /// <summary>
        /// Waits at most AiRunLimit and returns false if the process has not exited by then.
        /// </summary>
        internal bool WaitForExit() => process.WaitForExit(AiRunLimit);
    }
}
