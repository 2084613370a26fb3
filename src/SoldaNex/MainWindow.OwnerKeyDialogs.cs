/*
 * Builds two modal dialogs for replacing the vault owner's signing key. The override dialog lists
 * the fingerprints this vault has seen next to this device's own fingerprint. It acts only once
 * the user ticks that they compared them and enters a password, as judged by
 * SecurityRules.OverrideReady. The repin dialog lists the seen fingerprints as radio buttons and
 * repins to the chosen one. Both dialogs load fingerprints on a background task when the window
 * loads and run the change through SecurityAction for the given vaultId. In both, a local busy
 * flag blocks re-entry and closing while the change runs, and on failure the error is shown and
 * the dialog stays open.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using PasswordBox = System.Windows.Controls.PasswordBox;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>서명 공개키 덮어쓰기 — 이 볼트에서 본 공개키와 이 기기의 공개키를 보여 주고, 대조 확인과 암호가 갖춰지면 덮어쓴다.</summary>
    private void ShowOverrideOwnerKey(string vaultId)
    {
        var app = _app;
        var s = new ShellStrings(_app);
        var busy = false;
        var win = new AdoptChoiceWindow
        {
            Title = s["security.pin.title", "", []],
            Owner = GetWindow(this),
            SizeToContent = SizeToContent.Height,
            ResizeMode = ResizeMode.NoResize,
        };
        SettingsUi.ApplyShellChrome(win);
        var prints = new StackPanel();
        var compared = new CheckBox
        {
            Content = s["security.pin.compared", "", []],
            FontSize = 12,
            Margin = new Thickness(0, 8, 0, 12),
            IsEnabled = false,
        };
        var pw = new PasswordBox { Margin = new Thickness(0, 0, 0, 8) };
        var error = new TextBlock
        {
            FontSize = 12,
            LineHeight = 17,
            Foreground = PaneBorderWarn(),
            Visibility = Visibility.Collapsed,
            TextWrapping = TextWrapping.Wrap,
        };
        var busyLine = new TextBlock
        {
            Text = "…",
            FontSize = 12,
            Foreground = CaptionBrush(),
            Visibility = Visibility.Collapsed,
        };
        var cancel = new Button { Content = s.Cancel, MinWidth = 88, Margin = new Thickness(0, 12, 8, 0) };
        var ok = new Button { Content = s["settings.accept", "", []], IsDefault = true, IsEnabled = false, MinWidth = 88, Margin = new Thickness(0, 12, 0, 0) };

        // The same rule is checked again at click time, so button state and action never disagree.
        void Refresh() => ok.IsEnabled = SecurityRules.OverrideReady(compared.IsChecked == true, pw.Password, busy);
        compared.Checked += (_, _) => Refresh();
        compared.Unchecked += (_, _) => Refresh();
        pw.PasswordChanged += (_, _) => Refresh();

        win.Loaded += async (_, _) =>
        {
            string[] candidates;
            string own;
            // Both lists come from one background call; any exception falls back to no candidates
            // and an empty own key. That shows the "none" and "new key" captions instead of
            // failing the dialog.
            try { (candidates, own) = await Task.Run(() => (app.VaultOwnerKeyCandidates(), app.VaultOwnOwnerKeyFingerprint())); }
            catch
            {
                candidates = Array.Empty<string>();
                own = "";
            }
            prints.Children.Clear();
            prints.Children.Add(new TextBlock { Text = s["security.override_candidates", "", []], FontWeight = FontWeights.SemiBold });
            if (candidates.Length == 0)
                prints.Children.Add(Caption(s["security.repin_none", "", []]));
            foreach (var candidate in candidates)
                prints.Children.Add(Fingerprint(candidate));
            prints.Children.Add(new TextBlock { Text = s["security.override_own", "", []], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 6, 0, 0) });
            if (own.Length == 0)
                prints.Children.Add(Caption(s["security.override_own_new", "", []]));
            else
                prints.Children.Add(Fingerprint(own));
            // The checkbox starts disabled and is enabled only here, after the fingerprints are on
            // screen. Because OK depends on the checkbox, OK cannot become enabled before there is
            // something to compare.
            compared.IsEnabled = true;
        };
        cancel.Click += (_, _) => win.Close();
        ok.Click += async (_, _) =>
        {
            // Guards the click itself, for example a second click arriving while busy is already
            // set.
            if (!SecurityRules.OverrideReady(compared.IsChecked == true, pw.Password, busy)) return;
            busy = true;
            Refresh();
            cancel.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            busyLine.Visibility = Visibility.Visible;
            // The password is copied before the await so the action uses exactly what was typed at
            // the moment of the click.
            var typed = pw.Password;
            try
            {
                await SecurityAction(vaultId, a => a.VaultOverrideOwnerKey(typed));
                // Cleared before Close because the Closing handler cancels while busy; without
                // this the window would refuse to close after a successful override.
                busy = false;
                win.Close();
            }
            catch (Exception e)
            {
                ShowError(error, ErrorText(e));
            }
            finally
            {
                // Runs after both success and failure, restoring the controls; after a failure the
                // user can correct the password and retry.
                busy = false;
                busyLine.Visibility = Visibility.Collapsed;
                cancel.IsEnabled = true;
                Refresh();
            }
        };
        win.Closing += (_, e) =>
        {
            // Also blocks the title-bar close while the override is in progress.
            if (busy) e.Cancel = true;
        };

        var row = new StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        row.Children.Add(cancel);
        row.Children.Add(ok);

        var panel = new StackPanel { Margin = new Thickness(22) };
        // The framed area holds the fingerprint list that the Loaded handler fills in.
        panel.Children.Add(new Border
        {
            BorderBrush = PaneBorder(),
            BorderThickness = new Thickness(1),
            Background = PaneBackground(),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10),
            Margin = new Thickness(0, 10, 0, 4),
            Child = prints,
        });
        panel.Children.Add(compared);
        panel.Children.Add(pw);
        panel.Children.Add(error);
        panel.Children.Add(busyLine);
        panel.Children.Add(row);
        win.Content = panel;
        win.ShowDialog();
    }

    /// <summary>서명 공개키 재지정 — 이 볼트에서 본 공개키를 전부 보여 주고, 고른 것으로 재지정한다.</summary>
    private void ShowRepinOwnerKey(string vaultId)
    {
        var app = _app;
        var s = new ShellStrings(_app);
        var win = new AdoptChoiceWindow
        {
            Title = s["security.repin.title", "", []],
            Owner = GetWindow(this),
            SizeToContent = SizeToContent.Height,
            ResizeMode = ResizeMode.NoResize,
        };
        SettingsUi.ApplyShellChrome(win);
        var choices = new StackPanel();
        var ok = new Button { Content = s["settings.accept", "", []], IsDefault = true, IsEnabled = false, MinWidth = 88, Margin = new Thickness(0, 12, 0, 0) };
        // Holds the fingerprint of the checked radio button; an empty string means nothing is
        // chosen and keeps OK disabled.
        var picked = "";
        var busy = false;

        // Async void because it is attached directly as the Loaded handler; a failed fetch is
        // caught and shown as the "none" caption rather than thrown.
        async void Reload(object sender, RoutedEventArgs args)
        {
            string[] candidates;
            try { candidates = await Task.Run(() => app.VaultOwnerKeyCandidates()); }
            catch { candidates = Array.Empty<string>(); }
            choices.Children.Clear();
            if (candidates.Length == 0)
                choices.Children.Add(Caption(s["security.repin_none", "", []]));
            foreach (var candidate in candidates)
            {
                var radio = new RadioButton
                {
                    Content = new TextBlock { Text = candidate, FontFamily = new FontFamily("Consolas"), TextWrapping = TextWrapping.Wrap },
                    GroupName = "repin-" + vaultId,
                    Margin = new Thickness(0, 0, 0, 6),
                    IsChecked = candidates.Length == 1,
                };
                // Uses !busy so that choosing another key while a repin is running does not
                // re-enable OK.
                radio.Checked += (_, _) => { picked = candidate; ok.IsEnabled = !busy; };
                if (candidates.Length == 1) picked = candidate;
                choices.Children.Add(radio);
            }
            // With three candidates and none checked, picked stays "" and OK is disabled; with
            // exactly one candidate, picked is already set and OK is enabled.
            ok.IsEnabled = picked.Length > 0;
        }
        win.Loaded += Reload;

        var error = new TextBlock
        {
            FontSize = 12,
            LineHeight = 17,
            Foreground = PaneBorderWarn(),
            Visibility = Visibility.Collapsed,
            TextWrapping = TextWrapping.Wrap,
        };
        var cancel = new Button { Content = s.Cancel, MinWidth = 88, Margin = new Thickness(0, 12, 8, 0) };
        cancel.Click += (_, _) => win.Close();
        ok.Click += async (_, _) =>
        {
            if (busy || picked.Length == 0) return;
            busy = true;
            ok.IsEnabled = cancel.IsEnabled = false;
            // The choice is copied so that a radio change during the await cannot alter the
            // fingerprint being sent.
            var fingerprint = picked;
            try
            {
                await SecurityAction(vaultId, a => a.VaultRepinOwnerKey(fingerprint));
                // Cleared before Close for the same reason as in the override dialog: the Closing
                // handler cancels while busy.
                busy = false;
                win.Close();
            }
            catch (Exception e)
            {
                ShowError(error, ErrorText(e));
            }
            finally
            {
                busy = false;
                cancel.IsEnabled = true;
                // After a failure, OK is re-enabled only if a fingerprint is still selected.
                ok.IsEnabled = picked.Length > 0;
            }
        };
        win.Closing += (_, e) =>
        {
            if (busy) e.Cancel = true;
        };
        var row = new StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        row.Children.Add(cancel);
        row.Children.Add(ok);

        var panel = new StackPanel { Margin = new Thickness(22) };
        panel.Children.Add(new TextBlock { Text = s["security.repin.explain", "", []], FontSize = 12, LineHeight = 17, Foreground = CaptionBrush(), TextWrapping = TextWrapping.Wrap });
        panel.Children.Add(new Border
        {
            BorderBrush = PaneBorder(),
            BorderThickness = new Thickness(1),
            Background = PaneBackground(),
            CornerRadius = new CornerRadius(4),
            Padding = new Thickness(10),
            Margin = new Thickness(0, 10, 0, 4),
            Child = choices,
        });
        panel.Children.Add(error);
        panel.Children.Add(row);
        win.Content = panel;
        win.ShowDialog();
    }
}
