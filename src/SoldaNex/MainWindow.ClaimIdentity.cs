/*
 * Shows a modal dialog that asks for a name and an e-mail address and registers this device as the
 * vault owner with them. Both fields must be non-blank before submit is enabled, and the e-mail
 * must pass NormalizedEmail before anything is sent. The registration call runs on a background
 * task while the local busy flag and the disabled buttons keep the user from submitting twice. The
 * Closing handler is what makes the dialog hard to dismiss: only Cancel sets the closed flag that
 * lets it close unconditionally.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Button = System.Windows.Controls.Button;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using TextBox = System.Windows.Controls.TextBox;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>볼트 주인 신원 등록 — 이름·이메일을 받아 이 기기를 주인으로 등록한다. 잠금 해제된 볼트에 신원이 없으면 창 닫기를 막는다.</summary>
    private void ShowClaimIdentity()
    {
        var s = new ShellStrings(_app);
        var busy = false;
        var closed = false;
        var win = new AdoptChoiceWindow
        {
            Title = s["app.name", "", []],
            Owner = GetWindow(this),
            SizeToContent = SizeToContent.Height,
            ResizeMode = ResizeMode.NoResize,
        };
        SettingsUi.ApplyShellChrome(win);
        var nameBox = new TextBox { FontSize = 12, Margin = new Thickness(0, 0, 0, 8) };
        var emailBox = new TextBox { FontSize = 12, Margin = new Thickness(0, 0, 0, 8) };
        var error = new TextBlock
        {
            FontSize = 12,
            LineHeight = 17,
            Foreground = PaneBorderWarn(),
            Visibility = Visibility.Collapsed,
            TextWrapping = TextWrapping.Wrap,
        };
        var close = new Button { Content = s.Cancel, MinWidth = 88, Margin = new Thickness(0, 12, 8, 0) };
        var submit = new Button { Content = s["settings.accept", "", []], IsDefault = true, IsEnabled = false, MinWidth = 88, Margin = new Thickness(0, 12, 0, 0) };

        // Enables submit only when nothing is running and both fields have text after trimming, so
        // a name of "   " trims to length 0 and keeps the button disabled.
        void Refresh() => submit.IsEnabled = !busy && nameBox.Text.Trim().Length > 0 && emailBox.Text.Trim().Length > 0;
        nameBox.TextChanged += (_, _) => Refresh();
        emailBox.TextChanged += (_, _) => Refresh();

        close.Click += (_, _) =>
        {
            // Marks the close as user-initiated so the Closing guard below lets it through even
            // when the vault still has no identity.
            closed = true;
            win.Close();
        };
        submit.Click += async (_, _) =>
        {
            var name = nameBox.Text.Trim();
            // A null result means the address was rejected; the dialog stays open with the error
            // and nothing is sent.
            var email = NormalizedEmail(emailBox.Text);
            if (email == null)
            {
                ShowError(error, s["error.bad_email", "이메일 주소를 확인하세요.", []]);
                return;
            }
            busy = true;
            submit.IsEnabled = false;
            close.IsEnabled = false;
            try
            {
                // Read here on the UI thread and passed into the background call as a plain value.
                var deviceName = DeviceDisplayName;
                await Task.Run(() => _app.VaultClaimIdentityAsOwner(name, email, deviceName, PlatformTag));
                // Runs only after the background call returned without throwing.
                AdoptAsDefaultAuthorIfUnset(name);
                // The closed flag is not set on this path, so the Closing guard still runs and
                // lets the window go only if SafeIdentity now returns a value.
                win.Close();
            }
            catch (Exception e)
            {
                ShowError(error, ErrorText(e));
            }
            finally
            {
                busy = false;
                // Recomputes submit from the current text rather than simply re-enabling it, so
                // emptied fields keep it disabled after a failure.
                Refresh();
                close.IsEnabled = true;
            }
        };
        win.Closing += (_, e) =>
        {
            if (closed) return;
            // Cancels every close other than the Cancel button, such as the title-bar button,
            // while the app reports the vault unlocked and SafeIdentity returns null.
            if (SafeBool(() => _app.IsUnlocked()) && SafeIdentity() == null)
                e.Cancel = true;
        };

        var row = new StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        row.Children.Add(close);
        row.Children.Add(submit);

        var panel = new StackPanel { Margin = new Thickness(22) };
        panel.Children.Add(nameBox);
        panel.Children.Add(emailBox);
        panel.Children.Add(error);
        panel.Children.Add(row);
        win.Content = panel;
        win.ShowDialog();
    }
}
