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
    /// 이 기기의 신원을 묻는다. 입력하지 않고 닫으면 볼트를 닫는다.
    private void ShowIdentityDialog()
    {
        var s = Strings;
        var win = NewModal(s["identity.title", "이 기기의 사용자"], 400);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(s["identity.body", ""]));
        var nameBox = LabeledBox(stack, s["identity.name", "이름"]);
        var emailBox = LabeledBox(stack, s["identity.email", "이메일"]);
        var error = ErrorLine();
        stack.Children.Add(error);
        var actions = ButtonRow();
        var close = new Button { Content = s["identity.close_vault", "볼트 닫기"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var submit = new Button { Content = s["identity.submit", "계속"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
        actions.Children.Add(close);
        actions.Children.Add(submit);
        stack.Children.Add(actions);
        win.Content = stack;

        submit.IsEnabled = false;
        var busy = false;

        void UpdateSubmit() => submit.IsEnabled = !busy && nameBox.Text.Trim().Length > 0 && emailBox.Text.Contains('@');

        void SetBusy(bool value)
        {
            busy = value;
            nameBox.IsEnabled = !value;
            emailBox.IsEnabled = !value;
            close.IsEnabled = !value;
            UpdateSubmit();
        }
        nameBox.TextChanged += (_, _) => UpdateSubmit();
        emailBox.TextChanged += (_, _) => UpdateSubmit();
        var closed = false;

        void Submit()
        {
            if (busy) return;
            if (SafeIdentity() != null) { win.Close(); return; }   // 이미 있다
            SetBusy(true);
            error.Visibility = Visibility.Collapsed;
            var app = _app;
            var value = new IdentityFfi(nameBox.Text.Trim(), emailBox.Text.Trim(),
                Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? IdentityPlatformFfi.Windows
                    : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? IdentityPlatformFfi.MacOs : IdentityPlatformFfi.Linux,
                Environment.MachineName);
            Task.Run(() =>
            {
                app.SetVaultLocalIdentity(value);
            }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                SetBusy(false);
                if (t.IsFaulted) ShowError(error, ErrorText(t.Exception?.GetBaseException() ?? t.Exception!));
                else win.Close();
            }));
        }
        close.Click += (_, _) => { closed = true; win.Close(); };
        submit.Click += (_, _) => Submit();

        win.Closing += (_, e) =>
        {
            if (busy) { e.Cancel = true; return; }
            if (SafeIdentity() == null) closed = true;   // 신원 없이 닫으면 볼트를 닫는다
        };
        win.ShowDialog();
        if (closed) CloseVault();
    }

    /// 깨진 볼트는 신원도 읽지 못할 수 있다 — ffi 오류가 호출하는 쪽을 끊지 않는다.
    private IdentityFfi? SafeIdentity()
    {
        try
        {
            return _app.VaultLocalIdentity();
        }
        catch
        {
            return null;
        }
    }

    /// 열린 볼트가 바뀌면 폴링 대상도 바뀐다 — 같은 타이머 자리를 다시 쓴다.
    private void StartUsersPoll()
    {
        StopUsersPoll();
        _usersPollTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        _usersPollTimer.Tick += (_, _) => UsersPollTick();
        _usersPollTimer.Start();
    }

    private void StopUsersPoll()
    {
        _usersPollTimer?.Stop();
        _usersPollTimer = null;
    }

    internal void OnJoinRequested() => UsersPollTick();

    /// 한 번의 폴링에서 읽는 상태(제거됨 안내·신원 여부·첫 대기 요청)를 모두 담아 돌려준다.
    private static UsersPollRead ReadUsersPoll(QuanotroApp app)
    {
        var removed = ReadRemovedNotice(app, knownVerification: null);
        bool hasIdentity;
        try
        {
            hasIdentity = app.VaultLocalIdentity() != null;
        }
        catch
        {
            hasIdentity = false;
        }
        JoinRequestFfi? request = null;
        if (hasIdentity)
        {
            try
            {
                var list = app.JoinRequests();
                if (list.Length > 0) request = list[0];
            }
            catch
            {
                // 일시적인 읽기 실패는 다음 폴링에서 다시 본다.
            }
        }
        return new UsersPollRead(removed, hasIdentity, request);
    }

    private async void UsersPollTick()
    {
        if (_userModalUp || TearingDown || _usersPollRunning) return;
        var app = _app;
        var vault = _activeVaultId;
        if (!SafeBool(() => app.IsUnlocked())) return;

        PollBackgroundSessions();

        _usersPollRunning = true;
        UsersPollRead read;
        try
        {
            read = await Task.Run(() => ReadUsersPoll(app));
        }
        catch
        {
            return;
        }
        finally
        {
            _usersPollRunning = false;
        }
        // 응답이 돌아왔을 때 다른 볼트로 바뀌었거나 잠겼으면 그 상태로 움직이지 않는다.
        if (TearingDown || _userModalUp || app != _app || vault != _activeVaultId || !SafeBool(() => app.IsUnlocked())) return;
        _identityKnown = (app, read.HasIdentity);

        var removedApplied = ApplyRemovedStep(read.Removed);
        if (removedApplied is RemovedStep.CleanUp or RemovedStep.RetireCopy) return;
        PollHeldDeletions();
        PollAtRestNotice();
        if (!read.HasIdentity) return;

        MaybeShowSecuritySheet();
        // 다른 대화 상자나 보안 시트가 떠 있는 동안에는 요청 대화 상자를 띄우지 않는다
        if (_userModalUp || _securitySheetUp) return;
        var first = read.FirstRequest;
        if (first == null) return;

        _userModalUp = true;
        try
        {
            ShowJoinApprovalDialog(first);
        }
        finally
        {
            _userModalUp = false;
        }
    }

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
        var approve = new Button { Content = s["approve.approve", "승인"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true, IsEnabled = false };
        actions.Children.Add(deny);
        actions.Children.Add(approve);
        stack.Children.Add(actions);
        win.Content = stack;

        var answered = false;
        var refused = false;
        var busy = false;
        pw.PasswordChanged += (_, _) => approve.IsEnabled = !busy && pw.Password.Length > 0;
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
            Task.Run(() =>
            {
                if (accept) app.ApproveJoinRequest(req, password);
                else app.DenyJoinRequest(req);
            }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                busy = false;
                busyLine.Visibility = Visibility.Collapsed;
                deny.IsEnabled = true;
                pw.IsEnabled = true;
                approve.IsEnabled = pw.Password.Length > 0;
                if (t.IsFaulted)
                {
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

    /// 한 번의 폴링에서 얻은 읽기 결과.
    private record UsersPollRead(RemovedRead? Removed, bool HasIdentity, JoinRequestFfi? FirstRequest);

    /// 제거됨 안내의 한 번 읽기 — 키와 판정에 필요한 값들.
    /// `knownVerification` 은 판정이 이미 읽혀 있으면 넘겨 다시 읽지 않는다.
    private static RemovedRead? ReadRemovedNotice(QuanotroApp app, string? knownVerification)
    {
        try
        {
            var key = app.VaultRemovedNoticeKey();
            var byRoster = app.VaultSelfRemovedByRoster();
            var verification = knownVerification ?? (byRoster ? app.RemovalVerification() : "none");
            return new RemovedRead(key, byRoster, verification);
        }
        catch
        {
            return null;
        }
    }

    /// 배경 볼트의 제거 상태와 대기 요청 개수를 백그라운드에서 읽고 처분한다.
    /// 판정이 `verified` 인 배경 볼트는 즉시 정리한다.
    private bool PollBackgroundSessions()
    {
        if (_backgroundPollRunning) return false;   // 이전 읽기가 아직 돈다 — 다음 틱에 다시 본다
        var sessions = _sessions.Values.Where(s => s.VaultId != _activeVaultId).ToList();
        if (sessions.Count == 0) return false;

        _backgroundPollRunning = true;
        Task.Run(() =>
            {
                var cleanups = new List<(VaultSession Session, string Path)>();
                var retireds = new List<VaultSession>();
                var requests = new List<(VaultSession Session, int Count)>();
                foreach (var s in sessions)
                {
                    var app = s.App;
                    if (SafeBool(() => app.VaultSelfRemovedByRoster()))
                    {
                        if ((SafeStr(() => app.RemovalVerification()) ?? "") == "verified")
                            retireds.Add(s);
                        else
                            cleanups.Add((s, SafeStr(() => app.VaultPath()) ?? s.Path));
                    }
                    else
                    {
                        int count;
                        try { count = app.JoinRequests().Length; } catch { count = 0; }
                        requests.Add((s, count));
                    }
                }
                return (cleanups, retireds, requests);
            })
            .ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                _backgroundPollRunning = false;
                if (t.IsFaulted) return;
                if (TearingDown) return;
                var (cleanups, retireds, requests) = t.Result;
                foreach (var v in retireds)
                {
                    if (_sessions.ContainsKey(v.VaultId) && v.VaultId != _activeVaultId)
                        AutoCleanUpRemovedSpace(v.VaultId);
                }

                // 대기 요청 개수가 바뀐 경우에만 레일을 다시 그린다.
                var railChanged = false;
                foreach (var (session, count) in requests)
                {
                    if (_sessions.ContainsKey(session.VaultId) && session.VaultId != _activeVaultId && count != session.JoinRequestCount)
                    {
                        session.JoinRequestCount = count;
                        railChanged = true;
                    }
                }
                if (railChanged) RebuildRails();

                // 남겨 두기로 한 볼트는 정리하지 않는다. 한 번에 하나만 처분한다.
                foreach (var (session, path) in cleanups)
                {
                    if (!_sessions.ContainsKey(session.VaultId) || _userModalUp) return;
                    if (!_keptRemovedIds.Contains(session.VaultId))
                    {
                        TakeDownRemovedBackgroundSpace(session, path);
                        return;
                    }
                }
            }));
        return false;
    }

    /// 배경 볼트가 제거됨으로 드러났다 — 세션을 치우고 잠근 뒤 낡은 복사본의 처분을 묻는다.
    private async Task TakeDownRemovedBackgroundSpace(VaultSession session, string path)
    {
        var vaultId = session.VaultId;
        _recorder?.StopForLock(vaultId);
        _securityByVault.Remove(vaultId);
        if (!_sessions.Remove(vaultId)) return;   // 그 사이 다른 경로가 이미 치웠다
        RebuildRails();
        var app = session.App;
        await Task.Run(() => { try { app.SyncStop(); } catch { } try { app.Lock(); } catch { } });
        if (_userModalUp || TearingDown) return;
        // 드러났을 때의 경로를 기억한다 — 확인 대상은 지금 닫힌 그 볼트다
        if (_removedVaultPath == null)
        {
            _removedVaultPath = path;
            _removedVaultId = vaultId;
        }
        AskRetireRemovedCopy(overWorkspace: ActiveSession != null);
    }

    /// 제거됨 안내의 한 번 읽기 — 키와 판정에 필요한 값들.
    private record RemovedRead(string Key, bool ByRoster, string Verification);

    /// 전면 핸들의 제거됨 상태를 읽어 처리한다.
    private RemovedStep ApplyRemovedNotice(string? knownVerification = null) => ApplyRemovedStep(ReadRemovedNotice(_app, knownVerification));

    /// 한 번의 읽기에 대한 처리(판정은 SecurityRules.RemovedVaultStep).
    private RemovedStep ApplyRemovedStep(RemovedRead? read)
    {
        if (read == null) return RemovedStep.Nothing;
        var key = read.Key;
        var step = SecurityRules.RemovedVaultStep(key, read.ByRoster, read.Verification);
        switch (step)
        {
            case RemovedStep.CleanUp:
                if (_activeVaultId is string bg)
                {
                    StopUsersPoll();
                    AutoCleanUpRemovedSpace(bg);
                }
                break;
            case RemovedStep.Nothing:
                _peerNoticeShown = "";
                break;
            case RemovedStep.Notice:
                if (_peerNoticeShown != key && !_userModalUp)
                {
                    _peerNoticeShown = key!;
                    _userModalUp = true;
                    try
                    {
                        MessageBox.Show(this, Strings[key!, ""], Strings["users.removed_cleanup_title", "이 저장소에서 내보내졌습니다"],
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    finally
                    {
                        _userModalUp = false;
                    }
                }
                break;
            case RemovedStep.RetireCopy:
                // 남겨 두기로 한 볼트가 아니면 복사본을 잠그고 처분을 묻는다.
                var appliedId = _activeVaultId;
                if (appliedId == null || !_keptRemovedIds.Contains(appliedId))
                {
                    if (_removedVaultPath == null)
                    {
                        _removedVaultPath = SafeStr(() => _app.VaultPath());
                        _removedVaultId = _activeVaultId;
                    }
                    StopUsersPoll();
                    DoLock();
                    AskRetireRemovedCopy(overWorkspace: false);
                }
                break;
        }
        return step;
    }

    /// 제거된 볼트의 낡은 복사본을 어떻게 할지 묻는다: 남겨 두기 또는 휴지통으로 옮기기.
    /// `overWorkspace` 이면 처분 뒤 열린 작업 공간에 머문다.
    private void AskRetireRemovedCopy(bool overWorkspace = false)
    {
        var path = _removedVaultPath;
        if (path == null || _userModalUp) return;
        _userModalUp = true;
        try
        {
            // 휴지통 이동이 실패하면 사유를 보여 주며 다시 묻는다.
            var strings = Strings;
            var note = "";
            while (true)
            {
                var win = NewModal(strings["users.removed_cleanup_title", "이 저장소에서 내보내졌습니다"], 430);
                var stack = new StackPanel { Margin = new Thickness(20) };
                if (note.Length > 0)
                {
                    var error = ErrorLine();
                    error.Text = note;
                    error.Visibility = Visibility.Visible;
                    stack.Children.Add(error);
                }
                stack.Children.Add(Body(strings["users.removed_cleanup_body", ""]));
                var actions = ButtonRow();
                var keep = new Button { Content = strings["users.removed_cleanup_keep", "남겨두기"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
                var move = new Button { Content = strings["users.removed_cleanup_trash", "휴지통으로 옮기기"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
                actions.Children.Add(keep);
                actions.Children.Add(move);
                stack.Children.Add(actions);
                win.Content = stack;
                var wantsTrash = false;
                keep.Click += (_, _) => win.Close();
                move.Click += (_, _) => { wantsTrash = true; win.Close(); };
                win.ShowDialog();
                if (!wantsTrash)
                {
                    if (_removedVaultId is { Length: > 0 } keptId) _keptRemovedIds.Add(keptId);
                    _removedVaultPath = null;   // 이 세션 동안 다시 묻지 않는다
                    _removedVaultId = null;
                    return;
                }
                WaitForLockPumping();
                if (_removedVaultId is { Length: > 0 } removedId)
                {
                    try { _vaults.Remove(removedId); } catch { }
                }
                else
                {
                    try { _pending.ForgetVault(path); } catch { }
                }
                if (RecycleFolder(path, out var failure))
                {
                    _removedVaultPath = null;
                    _removedVaultId = null;
                    _peerNoticeShown = "";
                    ReloadRegistry();
                    if (overWorkspace && ActiveSession != null)
                        RebuildRails();
                    else
                        ShowLockScreen();
                    return;
                }
                ReloadRegistry();
                note = strings["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", failure)];
            }
        }
        finally
        {
            _userModalUp = false;
        }
    }

    /// 폴더를 휴지통으로 보낸다. 휴지통이 없는 드라이브에서는 지우지 않고 실패로 돌린다.
    private static bool RecycleFolder(string path, out string reason)
    {
        if (!HasRecycleBin(path, out reason)) return false;
        try
        {
            Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(
                path,
                Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                Microsoft.VisualBasic.FileIO.UICancelOption.ThrowException);
            reason = "";
            return true;
        }
        catch (Exception exc)
        {
            reason = exc.Message;
            return false;
        }
    }

    /// 폴더가 속한 드라이브에 휴지통이 있는지 본다 — 네트워크 경로와 고정 드라이브가 아닌 곳은 없다고 본다.
    private static bool HasRecycleBin(string path, out string reason)
    {
        string root;
        try
        {
            var full = System.IO.Path.GetFullPath(path);
            root = System.IO.Path.GetPathRoot(full) ?? "";
        }
        catch (Exception ex)
        {
            reason = ex.Message;
            return false;
        }
        try
        {
            if (root.Length > 0 && !root.StartsWith("\\\\", StringComparison.Ordinal)
                && new System.IO.DriveInfo(root).DriveType == System.IO.DriveType.Fixed)
            {
                reason = "";
                return true;
            }
        }
        catch
        {
        }
        reason = $"{root} 드라이브에는 휴지통이 없어 폴더를 지우지 않고 그대로 두었습니다 ({path})"; return false;
    }

    private Window NewModal(string title, double width)
    {
        return new Window
        {
            Title = title,
            Width = width,
            SizeToContent = SizeToContent.Height,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Owner = this,
            ResizeMode = ResizeMode.NoResize,
            ShowInTaskbar = false,
            FontFamily = FontFamily,
        };
    }

    private static TextBlock Body(string text) =>
        new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) };

    private static TextBlock ErrorLine() =>
        new TextBlock
        {
            Foreground = Brushes.Firebrick,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 10),
            Visibility = Visibility.Collapsed,
        };

    private static void ShowError(TextBlock block, string text)
    {
        block.Text = text;
        block.Visibility = Visibility.Visible;
    }

    private static StackPanel ButtonRow() =>
        new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 6, 0, 0),
        };

    private static TextBox LabeledBox(Panel parent, string label)
    {
        parent.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 4) });
        var box = new TextBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
        parent.Children.Add(box);
        return box;
    }
}
