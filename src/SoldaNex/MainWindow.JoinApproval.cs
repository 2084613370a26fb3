/*
 * Shows a modal for answering one join request. It shows the requester's name, e-mail, device and
 * platform, warns when the requester was removed before, and asks for a password to sign an
 * approval. Answer calls JoinRequestRespondSigned on a worker thread, then returns to the
 * dispatcher. On failure it shows the error and re-enables the inputs; on success it closes the
 * window. The app and active vault id are captured when the dialog opens. A busy flag blocks both
 * a second answer and closing the window while a signature is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// 이 기기의 신원, 사용자 참여 요청, 제거된 볼트의 정리.
public partial class MainWindow
{

    /// 참여 요청을 비밀번호로 승인하거나 거절한다.
    private void ShowJoinApprovalDialog(JoinRequestFfi req)
    {
        var s = Strings;
        var win = NewModal(s["approve.title", "참여 요청"], 420);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(s["approve.body", "", ("name", req.name), ("email", req.email)]));
        stack.Children.Add(new TextBlock
        {
            Text = s["approve.device", "", ("device", req.deviceName), ("platform", PlatformLabel(req.platform))],
            FontSize = 11,
            Foreground = Brushes.Gray,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 10),
        });
        if (req.previouslyRemoved)
        {
            stack.Children.Add(new TextBlock
            {
                Text = s["approve.previously_removed", ""],
                FontSize = 11,
                Foreground = new SolidColorBrush(Color.FromRgb(200, 125, 42)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 10),
            });
        }
        stack.Children.Add(new TextBlock
        {
            Text = s["security.approve_password", ""],
            FontSize = 11,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 4),
        });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
        stack.Children.Add(pw);
        var busyLine = new TextBlock
        {
            Text = s["security.signing", "서명하는 중…"],
            Foreground = Brushes.Gray,
            Margin = new Thickness(0, 0, 0, 6),
            Visibility = Visibility.Collapsed,
        };
        stack.Children.Add(busyLine);
        var error = ErrorLine();
        stack.Children.Add(error);
        var actions = ButtonRow();
        var deny = new Button { Content = s["approve.deny", "거절"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        // Approve starts disabled. The PasswordChanged handler enables it only when a password has
        // been typed and no answer is in progress.
        var approve = new Button { Content = s["approve.approve", "승인"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true, IsEnabled = false };
        actions.Children.Add(deny);
        actions.Children.Add(approve);
        stack.Children.Add(actions);
        win.Content = stack;

        // answered blocks any reply after one has succeeded. busy covers the time the core call is
        // running.
        var answered = false;
        var refused = false;
        var busy = false;
        pw.PasswordChanged += (_, _) => approve.IsEnabled = !busy && pw.Password.Length > 0;
        // Snapshot of the session the request arrived for. The reply always goes through this app,
        // not through whatever _app holds later.
        var app = _app;
        var vaultId = _activeVaultId;

        void Answer(bool accept)
        {
            if (busy || answered) return;
            // 그 사이 다른 볼트로 바뀌었으면 이 요청에 답하지 않는다
            if (app != _app || vaultId != _activeVaultId) { win.Close(); return; }
            busy = true;
            deny.IsEnabled = false;
            approve.IsEnabled = false;
            pw.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            if (accept) busyLine.Visibility = Visibility.Visible;
            var password = pw.Password;
            // The core call runs on a worker thread. ContinueWith then goes back through
            // Dispatcher.BeginInvoke, because WPF controls may only be touched on the UI thread.
            Task.Run(() =>
            {
                // 거절은 서명이 필요 없어 빈 비밀번호로 보낸다
                app.JoinRequestRespondSigned(req.reqId, accept, accept ? password : "");
            }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                busy = false;
                busyLine.Visibility = Visibility.Collapsed;
                deny.IsEnabled = true;
                pw.IsEnabled = true;
                // Approve is re-enabled from the current password rather than simply set to true,
                // so an empty box keeps it off after a failed attempt.
                approve.IsEnabled = pw.Password.Length > 0;
                if (t.IsFaulted)
                {
                    // A faulted Task wraps the core exception in an AggregateException, and
                    // GetBaseException unwraps it for ErrorText. The dialog stays open so the user
                    // can retry or deny.
                    ShowError(error, ErrorText(t.Exception?.GetBaseException() ?? t.Exception!));
                    return;
                }
                answered = true;
                refused = !accept;
                win.Close();
            }));
        }
        deny.Click += (_, _) => Answer(false);
        approve.Click += (_, _) => Answer(true);
        win.Loaded += (_, _) => pw.Focus();
        win.Closing += (_, e) =>
        {
            if (busy) e.Cancel = true;   // 서명 중에는 닫지 않는다
        };
        win.ShowDialog();
    }
}
