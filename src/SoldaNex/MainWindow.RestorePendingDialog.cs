/*
 * Shows a modal window for one queued restore that asks for the owner password and, on Bring, runs
 * JoinFinishRestore on a worker thread. Results come back through Dispatch onto the UI thread.
 * There they either close the window with the new vault id or re-enable the button and show an
 * error. Local flags shared by the handlers decide whether the window may close and whether a
 * second try with a newer phrase is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using NAudio.Wave;
using uniffi.quanotro_ffi;
using WpfButton = System.Windows.Controls.Button;
using WpfColor = System.Windows.Media.Color;
using WpfPoint = System.Windows.Point;
using WpfCanvas = System.Windows.Controls.Canvas;
using WpfColorConverter = System.Windows.Media.ColorConverter;
using WpfPanel = System.Windows.Controls.Panel;
using Forms = System.Windows.Forms;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Blocking separate window for ONE restored vault (the whole app keeps going
    /// behind it): asks the owner password and hands the vault over. Returns the new vault id,
    /// or null if the user backed out.</summary>
    private string ShowRestorePendingDialog(PendingRestore pending)
    {
        var s = Strings;
        string title = pending.Name.Length > 0 ? pending.Name : pending.VaultId;
        var win = NewModal(title, 460);

        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(RestoreNote(s["restore.pending_desc", "이 스페이스는 계정에 백업되어 있습니다. 소유자 비밀번호를 입력하면 소유자의 기기가 넘겨줍니다."], false));
        panel.Children.Add(RestoreNote(s["restore.notes_warning", ""], true));

        // The vault lands under the base folder chosen when the restore was queued, in a folder
        // named from the backup by RestoreFolderName.
        string path = VaultPath(_pendingRestoreBase, RestoreFolderName(pending.Name));
        panel.Children.Add(RestoreNote(s["create.vault_path", "만들 위치: {path}", ("path", path)], true));
        panel.Children.Add(new TextBlock { Text = s["restore.owner_password", "소유자 비밀번호"], Margin = new Thickness(0, 4, 0, 4) });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 4) };
        panel.Children.Add(pw);
        panel.Children.Add(RestoreNote(s["restore.owner_password_hint", "소유자의 기기에서 스페이스를 만들 때 쓴 비밀번호입니다."], true));

        var remember = new CheckBox
        {
            Content = s["lockscreen.remember_device", "이 기기에서 기억하기"],
            IsChecked = true,
            Margin = new Thickness(0, 0, 0, 10),
        };
        panel.Children.Add(remember);

        var status = new TextBlock
        {
            FontSize = 11,
            Foreground = Brushes.Gray,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 6),
            Visibility = Visibility.Collapsed,
        };
        panel.Children.Add(status);
        var err = ErrorLine();
        panel.Children.Add(err);

        var buttons = ButtonRow();
        var cancel = new WpfButton { Content = s["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var bring = new WpfButton
        {
            Content = s["restore.bring", "가져오기"],
            Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true,
            IsEnabled = false,
        };
        buttons.Children.Add(cancel);
        buttons.Children.Add(bring);
        panel.Children.Add(buttons);
        win.Content = panel;

        string liveId = null;
        bool busy = false, finishing = false, knocked = false, retriedPhrase = false;
        DispatcherTimer poll = null;

        // Whether the window may close: a restore that is landing must finish first; a request
        // that is out is withdrawn once the user agrees.
        bool canClose()
        {
            // While a worker is running the window refuses to close, so the restore cannot be left
            // half done behind a closed dialog.
            if (finishing || busy)
            {
                MessageBox.Show(win, s["restore.rejoin_wait", "스페이스를 가져오는 중입니다. 끝날 때까지 기다려 주세요."],
                    _appAccounts.DefaultEmail.Length == 0 ? s["restore.rejoin_header.local", "복원"] : s["restore.rejoin_wait.brand", "복원"],
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // knocked is set when the window loads, so closing before a vault has landed asks for
            // confirmation first. Once closing goes ahead, the join is stopped and, if knocked,
            // the vault id is taken out of _vaults.
            if (liveId == null && knocked)
            {
                if (MessageBox.Show(win, s["restore.rejoin_stop_question", "이 스페이스 가져오기를 멈출까요?"], s["editor.join_cancel_title", "요청 취소"],
                        MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                {
                    return false;
                }
            }
            _pending.JoinStop();
            if (knocked)
            {
                try { _vaults.Remove(pending.VaultId); } catch (Exception) { }
            }
            return true;
        }

        // The request goes out with the owner password (start); until then the dialog says that
        // the owner's device approves it.
        void knock()
        {
            if (knocked) return;
            knocked = true;
            status.Text = s["restore.approval_required", "스페이스를 가져오면 소유자의 기기가 이 기기를 승인합니다."];
            status.Visibility = Visibility.Visible;
            status.Foreground = Brushes.Gray;
        }

        void start(string phrase)
        {
            HideError(err);
            busy = true;
            bring.IsEnabled = false;
            // myToken captures _tokenSeq now. If _tokenSeq has moved on by the time the worker
            // finishes, liveId stays null and the dialog returns null.
            int myToken = _tokenSeq;
            var password = pw.Password;
            var keep = remember.IsChecked == true;
            Task.Run(() =>
            {
                try
                {
                    var live = JoinFinishRestore(pending, path, password, phrase, keep);
                    Dispatch(() =>
                    {
                        busy = false;
                        win.DialogResult = true;
                        if (myToken == _tokenSeq) liveId = live;
                    });
                }
                catch (Exception ex)
                {
                    Dispatch(() =>
                    {
                        busy = false;
                        // Locked means the owner's device did not know the phrase. Once per
                        // dialog, FreshPhrase is asked for the account's current phrase, and if
                        // that differs, start runs again with it. A second Locked, or no fresher
                        // phrase, falls through to the mismatch message.
                        if (ex is QuanotroException.Locked && !retriedPhrase)
                        {
                            retriedPhrase = true;
                            string fresh = FreshPhrase(pending);
                            if (fresh != null) { start(fresh); return; }
                        }
                        // A refusal keeps knocked set and only shows the refusal message, so the
                        // user can try again with another password.
                        if (ex is RestoreRefused r) { bring.IsEnabled = true; ShowError(err, r.Message); return; }
                        knocked = false;
                        if (liveId == null) ShowError(err, ex is QuanotroException.Locked
                            ? s["restore.phrase_mismatch", "이 백업의 키 문구는 더 이상 유효하지 않습니다."] : ErrorText(ex));
                        bring.IsEnabled = true;
                    });
                }
            });
        }

        pw.PasswordChanged += (_, _) => bring.IsEnabled = pw.Password.Length > 0;
        cancel.Click += (_, _) => win.Close();
        win.Closing += (_, e) =>
        {
            // Once DialogResult is true the restore has landed, so closing skips the confirmation
            // check.
            if (win.DialogResult == true)
            {
                return;
            }
            e.Cancel = !canClose(); // blocking until verified, like login
        };
        string rosterName = _settings.GetString("default_author", "").Trim();
        bring.Click += (_, _) =>
        {
            start(null);
        };
        // The knock runs on Loaded so the approval note shows as soon as the window appears.
        win.Loaded += (_, _) => knock();
        win.ShowDialog();
        return liveId;
    }
}
