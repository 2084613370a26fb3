using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // Which security sheet, if any, should open now (settings.md 2.10a).
    // Nothing opens while a modal, teardown, space removal, vault adding or
    // a restore prompt owns the window, or before the start pass is done;
    // only the active space is considered.
    private (string VaultId, SecuritySheetKind Kind)? PickSecuritySheet()
    {
        if (_userModalUp || TearingDown
            || !_securityStartPassDone || _spacesBeingRemoved.Count > 0
            || _addingVault || _restorePromptUp
            || WorkspacePanel.Visibility != Visibility.Visible)
            return null;

        var currentVaultId = _activeVaultId;
        if (currentVaultId is null || ActiveSession is null) return null;
        SpaceSecurity? state = SecurityFor(currentVaultId);
        if (state is null) return null;
        // Metadata about state/pending/roster changes is valid only for the
        // app instance that emitted it. Missing or stale identity fails closed.
        if (_identityKnown is not (var known, true) || !ReferenceEquals(known, _app))
            return null;

        SecuritySheetKind? kind = SecurityRules.PickSheet(
            state, currentVaultId, _securityPostponed);
        if (kind is null) return null;

        return (currentVaultId, kind.Value);
    }

    // Remembers a "나중에" answer for this sheet and its current pending devices.
    private void PostponeSecuritySheet(SecuritySheetKind kind, string vaultId)
    {
        var pending = SecurityFor(vaultId)?.PendingDevices ?? Array.Empty<PendingDeviceFfi>();
        _securityPostponed.Add(SecurityRules.PostponeKey(kind, vaultId, pending));
    }

    // MARK: common chrome

    private TextBlock SigningLine() => new()
    {
        Text = Strings["security.signing", "서명하는 중…"],
        Foreground = Brushes.Gray,
        Margin = new Thickness(0, 0, 0, 6),
        Visibility = Visibility.Collapsed,
    };

    private static TextBlock Caption(string text, Brush? brush = null) => new()
    {
        Text = text, Foreground = brush ?? Brushes.Gray,
        FontSize = 11, TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 0, 0, 8),
    };

    // A read-only, selectable monospace fingerprint that wraps to the
    // dialog width.
    private static TextBox Fingerprint(string text) => new()
    {
        Text = text, IsReadOnly = true, BorderThickness = new Thickness(0),
        Background = Brushes.Transparent, FontFamily = new FontFamily("Consolas"),
        FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 0, 0, 4),
    };

    // MARK: modal helpers

    // A signed action: name it, confirm with the space password, run it.
    // Returns whether the action finished.
    internal bool ShowSignedActionDialog(
        string title, string message, string confirmTitle,
        Func<string, Task> action, bool destructive = false,
        string? cancelTitle = null, Action? onCancel = null)
    {
        var s = Strings;
        var win = NewModal(title, 420);
        var sp = new StackPanel { Margin = new Thickness(20) };
        sp.Children.Add(Body(message));
        sp.Children.Add(new TextBlock
        {
            Text = s["security.space_password_field", "스페이스 비밀번호"],
            Margin = new Thickness(0, 0, 0, 4),
        });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
        sp.Children.Add(pw);
        var busyLine = SigningLine();
        sp.Children.Add(busyLine);

        var error = ErrorLine();
        sp.Children.Add(error);

        var row = ButtonRow();
        var cancel = new Button
        {
            Content = cancelTitle ?? s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0), IsCancel = true,
        };
        var ok = new Button
        {
            Content = confirmTitle, Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true, IsEnabled = false,
        };
        if (destructive) ok.Foreground = Brushes.Firebrick;
        row.Children.Add(cancel);
        row.Children.Add(ok);
        sp.Children.Add(row);
        win.Content = sp;

        bool busy = false;
        bool done = false;
        pw.PasswordChanged += (_, __) => ok.IsEnabled = !busy && pw.Password.Length > 0;
        cancel.Click += (_, __) => win.Close();
        win.Closed += (_, __) => { if (!done) onCancel?.Invoke(); };
        ok.Click += async (_, __) =>
        {
            if (busy || pw.Password.Length == 0) return;
            busy = true; ok.IsEnabled = cancel.IsEnabled = false;
            error.Visibility = Visibility.Collapsed; busyLine.Visibility = Visibility.Visible;
            try
            {
                await action(pw.Password);
                done = true;
                busy = false;
                win.Close();
            }
            catch (Exception ex) { ShowError(error, ErrorText(ex)); }
            finally
            {
                busy = false; busyLine.Visibility = Visibility.Collapsed;
                cancel.IsEnabled = true; ok.IsEnabled = pw.Password.Length > 0;
            }
        };
        win.Closing += (_, e) => { if (busy) e.Cancel = true; };
        win.Loaded += (_, __) => pw.Focus();
        win.ShowDialog();
        return done;
    }

    // MARK: owner-key review and signing

    // The owner-signing review: the roster, the space password, and
    // Later / Sign.
    internal void ShowOwnerKeyReviewDialog(string vaultId, bool automatic = false)
    {
        var s = Strings;
        var session = SessionFor(vaultId);
        if (session is null) return;
        var app = session.App;
        var win = NewModal(s["security.review_title", "소유자 서명 시작"], 480);
        var sp = new StackPanel { Margin = new Thickness(20) };
        sp.Children.Add(Body(s["security.review_body", ""]));

        var list = new StackPanel();
        list.Children.Add(Caption(s["lockscreen.opening", "여는 중…"]));
        // The roster scrolls; the password stays put.
        sp.Children.Add(new ScrollViewer
        {
            Content = list, MaxHeight = 320,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Margin = new Thickness(0, 0, 0, 10),
        });

        sp.Children.Add(new TextBlock
        {
            Text = s["security.space_password_field", "스페이스 비밀번호"],
            Margin = new Thickness(0, 0, 0, 4),
        });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
        sp.Children.Add(pw);
        var busyLine = SigningLine();
        sp.Children.Add(busyLine);

        var error = ErrorLine();
        sp.Children.Add(error);

        var row = ButtonRow();
        var later = new Button
        {
            Content = s["security.later", "나중에"],
            Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true,
        };
        var sign = new Button
        {
            Content = s["security.review_sign", "확인하고 서명"],
            Padding = new Thickness(14, 4, 14, 4), IsDefault = true, IsEnabled = false,
        };
        row.Children.Add(later);
        row.Children.Add(sign);
        sp.Children.Add(row);
        win.Content = sp;
        // The sheet loads the roster once the window is up, signs with VaultPublishOwnerKey, and
        // postpones an automatic sheet that is left unsigned.
        var sheet = new OwnerKeyReviewSheet
        {
            pw = pw, app = app, list = list, owner = this, sign = sign, automatic = automatic,
            vaultId = vaultId, win = win, later = later, error = error, busyLine = busyLine,
        };
        win.Loaded += sheet.OnLoaded;
        pw.PasswordChanged += sheet.OnPasswordChanged;
        later.Click += sheet.OnLater;
        win.Closing += sheet.OnClosing;
        sign.Click += sheet.OnSign;
        win.ShowDialog();
    }

    // One review row (settings.md 2.10a): name or email, role, a removed
    // mark, the grants and the devices.
    private UIElement ReviewUserRow(
        RosterReviewFfi u, Dictionary<string, string> folders)
    {
        var s = Strings;
        var sp = new StackPanel { Margin = new Thickness(0, 0, 0, 10) };
        var head = new WrapPanel();
        head.Children.Add(new TextBlock
        {
            Text = u.name.Length == 0 ? u.email : u.name,
            FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 8, 0),
        });
        head.Children.Add(new TextBlock
        {
            Text = s[RoleLabelKey(u.role), u.role],
            FontSize = 11, Foreground = Brushes.Gray,
            VerticalAlignment = VerticalAlignment.Center,
        });
        if (u.removed)
            head.Children.Add(new Border
            {
                Background = new SolidColorBrush(Color.FromRgb(235, 233, 228)),
                CornerRadius = new CornerRadius(8),
                Padding = new Thickness(6, 1, 6, 1), Margin = new Thickness(8, 0, 0, 0),
                Child = new TextBlock
                {
                    Text = s["security.review_removed", "내보낸 사용자"],
                    FontSize = 10,
                },
            });
        sp.Children.Add(head);
        if (u.name.Length > 0)
            sp.Children.Add(new TextBlock { Text = u.email, FontSize = 11, Foreground = Brushes.Gray });
        if (u.grants.Length > 0)
        {
            var scope = string.Join(", ", u.grants.Select(g =>
                (g.sectionId == "*"
                    ? s["users.grant_default", "전체 기본 권한"]
                    : (folders.TryGetValue(g.sectionId, out var n) ? n : g.sectionId))
                + " " + s["users.grant_" + g.level, g.level]));
            sp.Children.Add(new TextBlock
            {
                Text = s["security.review_grants", "권한"] + ": " + scope,
                FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap,
            });
        }
        if (u.devices.Length > 0)
        {
            var devices = string.Join(", ", u.devices.Select(d =>
                $"{(d.name.Length == 0 ? d.deviceId : d.name)} ({PlatformLabel(d.platform)})"
                + (d.isThisDevice ? " · " + s["security.this_device", "이 기기"] : "")));
            sp.Children.Add(new TextBlock
            {
                Text = s["users.devices", "기기"] + ": " + devices,
                FontSize = 11, Foreground = Brushes.Gray,
                TextWrapping = TextWrapping.Wrap,
            });
        }
        return sp;
    }

    // MARK: cleanup of stale pre-sign devices

    // With nothing stale, say so; otherwise list what would go and
    // confirm.
    private async void OfferStaleCleanup(string vaultId, QuanotroApp app, Action<string> say)
    {
        var s = Strings;
        var days = StaleDays.ToString();
        StaleDeviceFfi[] list;
        try { list = await Task.Run(() => app.VaultStaleDevices(StaleDays)); }
        catch (Exception ex) { say(ErrorText(ex)); return; }
        if (list.Length == 0)
        {
            say(s["security.stale_none", "{days}일 넘게 보이지 않은 서명 전 기기가 없습니다."]
                .Replace("{days}", days));
            return;
        }
        var ids = list.Select(d => d.deviceId).ToArray();
        var count = ids.Length.ToString();
        ShowSignedActionDialog(
            s["security.stale_title", "오래된 서명 전 기기 정리"],
            StaleCleanupMessage(list),
            s["security.stale_confirm", "{count}대 내보내기"].Replace("{count}", count),
            async password =>
            {
                await SecurityAction(vaultId, a => a.VaultRemoveDevices(ids, password));
                say(s["security.stale_done", "기기 {count}대를 내보냈습니다."]
                    .Replace("{count}", count));
            }, destructive: true);
    }

    // The confirmation names the devices, their owners and last activity.
    private string StaleCleanupMessage(StaleDeviceFfi[] list)
    {
        var s = Strings;
        var lines = list.Take(8).Select(d =>
        {
            var name = $"{(d.name.Length == 0 ? d.deviceId : d.name)} ({PlatformLabel(d.platform)})";
            var seen = d.lastSeenMs > 0
                ? DateTimeOffset.FromUnixTimeMilliseconds(d.lastSeenMs)
                    .LocalDateTime.ToString("d")
                : "—";
            return $"• {name} · {d.email} · {seen}";
        }).ToList();
        if (list.Length > 8)
            lines.Add(s["security.stale_more", "외 {count}대"]
                .Replace("{count}", (list.Length - 8).ToString()));
        return s["security.stale_body", ""]
                .Replace("{count}", list.Length.ToString())
                .Replace("{days}", StaleDays.ToString()) + "\n\n"
            + string.Join("\n", lines);
    }

    // MARK: pending devices

    private void ShowPendingDevicesDialog(string vaultId)
    {
        var s = Strings;
        var win = NewModal(s["security.pending_title", "확인을 기다리는 기기"], 460);
        var sp = new StackPanel { Margin = new Thickness(20) };
        sp.Children.Add(Body(s["security.pending_body", ""]));
        var list = new StackPanel();
        sp.Children.Add(new ScrollViewer
        {
            Content = list, MaxHeight = 360,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        sp.Children.Add(Caption(s["security.pending_note", ""]));
        var row = ButtonRow();
        var later = new Button
        {
            Content = s["security.later", "나중에"],
            Padding = new Thickness(14, 4, 14, 4), IsCancel = true,
        };
        row.Children.Add(later);
        sp.Children.Add(row);
        win.Content = sp;
        // The window closes once every device is answered; closed with some left, the sheet is
        // postponed. It redraws when this space's security state changes.
        var sheet = new PendingDevicesWindow { owner = this, vaultId = vaultId, win = win };
        sheet.refresh = BuildPendingDevicesList(list, vaultId, afterAnswer: sheet.CloseWhenAnswered);
        SecurityChanged += sheet.OnSecurityChanged;
        later.Click += sheet.OnClose;
        win.Closing += sheet.OnClosing;
        win.ShowDialog();
        SecurityChanged -= sheet.OnSecurityChanged;
    }

    // The actionable list behind the pending-devices dialog
    // (settings.md 2.10a). One password field covers the whole list.
    internal Action BuildPendingDevicesList(
        StackPanel list, string vaultId, Action? afterAnswer = null)
    {
        // Each device gets Reject and Confirm; Confirm signs with the space password typed once
        // for the whole list (VaultConfirmDevice), Reject needs none (VaultRejectDevice).
        var devices = new PendingDevicesList
        {
            list = list, confirmButtons = new List<Button>(), owner = this, vaultId = vaultId,
            s = Strings, afterAnswer = afterAnswer, error = ErrorLine(),
            pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 6) },
        };
        devices.pw.PasswordChanged += devices.OnPasswordChanged;
        devices.Render();
        return devices.Render;
    }
}
