/*
 * Walks the user through making a password-locked snapshot in one window: a password step, an
 * optional notice naming locked spaces, then a save-dialog loop and a summary. UpdateState sets
 * every section's and button's visibility and enabled state from _step and _busy, so each state
 * change is followed by a call to it. AdvanceAsync moves between the steps. SaveAsync repeats the
 * save dialog until the bridge's destination check returns no error, prepares, runs SnapshotCreate
 * off the UI thread, then passes the Summary lines to ShowDone. While _busy is set, the inputs,
 * Cancel and window closing are all blocked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using uniffi.quanotro_ffi;

namespace SoldaNex;

// 스냅샷 만들기. 한 창 안에서 단계를 넘긴다 — 복원 창과 같은 형식([BackupDialogParts]).
//
// 1. 비밀번호 (+ 확인)
// 2. 잠겨 있는 스페이스가 있으면 들어가지 않는다는 안내 (만들고 나서 알아차리지 않도록)
// 3. 파일 고르기(SaveFileDialog) → 브리지가 끝날 때까지 기다린다 — 그동안 입력과 취소를 막는다
// 4. 요약을 보여 주고 완료로 닫는다 (빠진 스페이스·건너뛴 스페이스)
sealed class SnapshotCreateDialog : Window
{
    private readonly MainWindow _main;
    private readonly ShellStrings _s;
    private readonly Func<string, string> _t;
    /// <summary>
    /// Current page, which only moves forward: Password, then Locked if needed, then Done.
    /// </summary>
    private Step _step = Step.Password;
    /// <summary>
    /// True from the start of SaveAsync until its finally block; it gates CanAdvance, the password
    /// boxes, Cancel and the Closing handler.
    /// </summary>
    private bool _busy;

    private readonly PasswordBox _password, _confirm;
    private readonly TextBlock _mismatch, _lockedText, _error, _runningText;
    private readonly StackPanel _passwordSection = new(), _doneSection = new();
    private readonly StackPanel _running;
    private readonly Button _cancel, _continue, _done;

    public SnapshotCreateDialog(MainWindow main, ShellStrings s)
    {
        _main = main;
        _s = s;
        // Key-to-text lookup, handed to BackupRules for the file name and for names of unknown
        // spaces.
        _t = BackupDialogParts.Templates(s);
        // The title drops the trailing ellipsis, dots and spaces, e.g. "스냅샷 만들기…" becomes "스냅샷
        // 만들기".
        BackupDialogParts.Setup(this, main, s["snapshot.create", "스냅샷 만들기…"].TrimEnd('…', '.', ' '));

        StackPanel body = new() { Margin = new Thickness(20) };

        // 1. 비밀번호
        _passwordSection.Children.Add(BackupDialogParts.Caption(s["snapshot.password_desc",
            "스냅샷 안의 설정(계정 이메일 등)을 이 비밀번호로 잠급니다. 스페이스는 각자의 비밀번호로 잠겨 있습니다. 이 비밀번호를 잊으면 설정만 잃고, 스페이스는 복원할 수 있습니다."]));
        _passwordSection.Children.Add(BackupDialogParts.Label(s["snapshot.password", "스냅샷 비밀번호"], top: 8));
        _password = new PasswordBox { Padding = new Thickness(4) };
        // Every change in either box re-runs UpdateState, so the mismatch line and the Continue
        // button follow the current text.
        _password.PasswordChanged += delegate { UpdateState(); };
        _passwordSection.Children.Add(_password);
        _passwordSection.Children.Add(BackupDialogParts.Label(s["snapshot.password_confirm", "비밀번호 확인"], top: 8));
        _confirm = new PasswordBox { Padding = new Thickness(4) };
        _confirm.PasswordChanged += delegate { UpdateState(); };
        _passwordSection.Children.Add(_confirm);
        _mismatch = BackupDialogParts.Caption(s["snapshot.password_mismatch", "두 비밀번호가 다릅니다."], BackupDialogParts.Error);
        _passwordSection.Children.Add(_mismatch);
        body.Children.Add(_passwordSection);

        // 2. 잠겨 있는 스페이스
        _lockedText = new TextBlock { TextWrapping = TextWrapping.Wrap };
        body.Children.Add(_lockedText);

        // 3. 요약
        body.Children.Add(_doneSection);

        _error = BackupDialogParts.ErrorLine();
        _error.Margin = new Thickness(0, 10, 0, 0);
        body.Children.Add(_error);

        // 버튼 — 창 맨 아래
        DockPanel bar = new() { Margin = new Thickness(0, 14, 0, 0) };
        StackPanel buttons = BackupDialogParts.ButtonRow();
        _cancel = BackupDialogParts.Button(s["common.cancel", "취소"]);
        _cancel.Margin = new Thickness(0, 0, 8, 0);
        _continue = BackupDialogParts.Button(s["snapshot.continue", "계속"]);
        // AdvanceAsync either switches to the Locked notice or starts saving.
        _continue.Click += async delegate { await AdvanceAsync(); };
        _done = BackupDialogParts.Button(s["common.done", "완료"]);
        buttons.Children.Add(_cancel);
        buttons.Children.Add(_continue);
        buttons.Children.Add(_done);
        // The buttons dock to the bottom, and the running indicator added next fills the space
        // above them.
        DockPanel.SetDock(buttons, Dock.Bottom);
        bar.Children.Add(buttons);
        _running = BackupDialogParts.Running(s["snapshot.creating", "스냅샷을 만드는 중…"], out _runningText);
        bar.Children.Add(_running);
        body.Children.Add(bar);

        Content = body;
        // 돌아가는 동안은 창을 닫지 않는다.
        Closing += delegate(object? _, CancelEventArgs e) { if (_busy) e.Cancel = true; };
        Loaded += delegate { _password.Focus(); };
        UpdateState();
    }

    /// <summary>
    /// The error stays hidden until something is typed in the confirm box, so an empty confirm
    /// never shows it.
    /// </summary>
    private bool Mismatch => _confirm.Password.Length > 0 && _confirm.Password != _password.Password;

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the Locked step only needs !_busy, while the Password
    /// step also needs a non-empty password equal to its confirmation.
    /// </summary>
    private bool CanAdvance => !_busy &&
        (_step == Step.Locked || _step == Step.Password && _password.Password.Length > 0
                              && _password.Password == _confirm.Password);

    /// <summary>
    /// Falls back to BackupRules.UnknownName when the main window gives no usable name for the id.
    /// </summary>
    private string NameOf(string id) =>
        BackupDialogParts.Named(_main.BackupSpaceName(id)) ?? BackupRules.UnknownName(id, _t);

    /// <summary>
    /// Registry entries with a non-empty vaultId whose space is not open; entries with an empty id
    /// are never listed.
    /// </summary>
    private List<string> LockedNames() => _main.BackupRegistry
        .Where(e => e.vaultId.Length > 0 && !_main.BackupSpaceOpen(e.vaultId))
        .Select(e => NameOf(e.vaultId)).ToList();

    private void UpdateState()
    {
        _passwordSection.Visibility = _step == Step.Password ? Visibility.Visible : Visibility.Collapsed;
        _lockedText.Visibility = _step == Step.Locked ? Visibility.Visible : Visibility.Collapsed;
        _doneSection.Visibility = _step == Step.Done ? Visibility.Visible : Visibility.Collapsed;
        _mismatch.Visibility = Mismatch ? Visibility.Visible : Visibility.Collapsed;

        _password.IsEnabled = _confirm.IsEnabled = !_busy;
        _running.Visibility = _busy ? Visibility.Visible : Visibility.Collapsed;

        bool isDone = _step == Step.Done;
        _cancel.Visibility = isDone ? Visibility.Collapsed : Visibility.Visible;
        _continue.Visibility = isDone ? Visibility.Collapsed : Visibility.Visible;
        _done.Visibility = isDone ? Visibility.Visible : Visibility.Collapsed;
        // Enter and Esc follow the visible buttons: before Done, Enter continues and Esc cancels;
        // after it, both press Done.
        _continue.IsDefault = !isDone; _cancel.IsCancel = !isDone;
        _done.IsDefault = isDone; _done.IsCancel = isDone;
        _cancel.IsEnabled = !_busy;
        _continue.IsEnabled = CanAdvance;
    }

    private async Task AdvanceAsync()
    {
        // Re-checks the same rule that enables Continue.
        if (!CanAdvance)
        {
            return;
        }

        // From Password with locked spaces, the notice is shown and the method stops; the next
        // Continue comes from Locked and goes straight to saving. With none locked, saving starts
        // at once.
        if (_step == Step.Password)
        {
            List<string>? locked = LockedNames();
            if (locked != null && locked.Count > 0)
            {
                _step = Step.Locked;
                _lockedText.Text = _s["snapshot.locked_notice",
                    "잠겨 있는 스페이스는 들어가지 않습니다: {names}. 넣으려면 먼저 여세요.",
                    ("names", string.Join(", ", locked))];
                UpdateState();
                return;
            }
        }

        await SaveAsync();
    }

    private async Task SaveAsync()
    {
        // Set before the first await, so a second Continue or a close request is refused.
        _busy = true;
        BackupDialogParts.Show(_error, null);
        UpdateState();

        // These values are read here on the UI thread, and only these locals are used inside
        // Task.Run.
        QuanotroVaults vaults = _main.Vaults;
        string basePath = MainWindow.BackupBasePath;
        string version = MainWindow.BackupAppVersion;
        string password = _password.Password;

        // 목적지를 먼저 검사한다([SnapshotCheckDestination]). 쓸 수 없는 자리면 그 이유를 보여 주고
        // 저장 대화상자를 다시 띄워 다른 곳을 고르게 한다.
        string panelTitle = _s["snapshot.save_panel", "스냅샷을 저장할 위치를 고르세요."];
        // directory follows the last chosen folder, so a re-shown dialog opens where the user last
        // was.
        string directory = BackupDialogParts.SnapshotDirectory(_main);
        try
        {
            string outPath;
            while (true)
            {
                SaveFileDialog dialog = new()
                {
                    Title = panelTitle,
                    FileName = BackupRules.SnapshotFileName(DateTime.UtcNow, _t),
                    InitialDirectory = directory,
                    Filter = BackupDialogParts.SnapshotFilter(_s),
                    DefaultExt = ".quanotro-snapshot",
                    AddExtension = true,
                    OverwritePrompt = true,
                };
                // Dismissing the save dialog in any round ends SaveAsync; the outer finally clears
                // _busy and the window stays on its current step.
                if (dialog.ShowDialog(this) != true)
                {
                    return;
                }

                outPath = dialog.FileName;
                directory = Path.GetDirectoryName(outPath) ?? directory;
                SetRunning(_s["snapshot.creating", "스냅샷을 만드는 중…"]);
                // Read each round and passed to the destination check together with basePath.
                VaultPathFfi[] spaces = _main.RegisteredVaultPaths();

                string? destinationError;
                try
                {
                    string checkPath = outPath;
                    destinationError = await Task.Run(() =>
                        vaults.SnapshotCheckDestination(checkPath, basePath, spaces));
                }
                catch (Exception ex)
                {
                    // A thrown check ends the attempt; unlike a returned reason, it does not
                    // reopen the dialog.
                    BackupDialogParts.Show(_error, _main.ErrorText(ex));
                    return;
                }
                if (destinationError == null)
                {
                    break;
                }
                // A returned reason is wrapped as QuanotroException.Other so it is formatted like
                // other errors. It is shown in the error line and reused as the next dialog's
                // title, then the loop reopens the dialog.
                string message = _main.ErrorText(new QuanotroException.Other(destinationError));
                BackupDialogParts.Show(_error, message);
                panelTitle = message;
            }

            // 스냅샷을 쓰기 전에 준비한다
            SetRunning(_s["backup.running", "백업하는 중…"]);
            // Preparation runs between a passing check and the write; during it the running text
            // reads as a backup.
            await _main.PrepareSnapshotWriteAsync();
            SetRunning(_s["snapshot.creating", "스냅샷을 만드는 중…"]);
            BackupDialogParts.Show(_error, null);
            // Paired with the false call in the finally, so the count is undone whether the write
            // succeeds or throws.
            _main.CountSnapshotCreate(true);
            SnapshotCreatedFfi result;
            try
            {
                // The paths are read again after preparation instead of reusing those given to the
                // check.
                VaultPathFfi[] paths = _main.RegisteredVaultPaths();
                string targetPath = outPath;
                result = await Task.Run(() => vaults.SnapshotCreate(targetPath, password, basePath, paths, version));
            }
            catch (Exception ex)
            {
                BackupDialogParts.Show(_error, _main.ErrorText(ex));
                return;
            }
            finally
            {
                _main.CountSnapshotCreate(false);
            }
            // The boxes are cleared only after success; on failure the password stays for another
            // try.
            _password.Clear();
            _confirm.Clear();

            // The summary appears before the refresh is awaited; _busy stays set until that
            // refresh finishes.
            ShowDone(Summary(result));
            // 백업 상태를 새로 고친다.
            await _main.RefreshBackupAsync();
        }
        finally
        {
            _busy = false;
            UpdateState();
        }
    }

    private void SetRunning(string text) => _runningText.Text = text;

    // 완료 요약 — 담은 스페이스 수, 빠진 파일, 건너뛴 스페이스
    private List<string> Summary(SnapshotCreatedFfi r)
    {
        // The first line counts every space in the result, including ones with missing files; e.g.
        // 3 spaces where one missed 2 files gives the count line plus one missing line.
        List<string> lines = new() { _s["snapshot.created", "스페이스 {count}개를 담았습니다.",
            ("count", r.spaces.Length.ToString())] };
        foreach (SnapshotSpaceFfi s in r.spaces.Where(x => x.missing > 0))
        {
            lines.Add(_s["snapshot.created_missing", "“{name}”: 파일 {count}개를 읽지 못해 빠졌습니다.",
                ("name", NameOf(s.vaultId)), ("count", s.missing.ToString())]);
        }
        // Skipped ids are turned into names through NameOf and joined on a single line.
        if (r.skippedNotEligible.Length > 0)
        {
            lines.Add(_s["snapshot.skipped_not_eligible", "담지 않은 스페이스(소유자가 아니거나 요금제 밖): {names}",
                ("names", string.Join(", ", r.skippedNotEligible.Select(NameOf)))]);
        }
        return lines;
    }

    private void ShowDone(List<string> lines)
    {
        _step = Step.Done;
        // Cleared first so the section holds only this run's heading and lines.
        _doneSection.Children.Clear();
        _doneSection.Children.Add(BackupDialogParts.Heading(_s["snapshot.title", "스냅샷"]));
        foreach (string line in lines)
        {
            _doneSection.Children.Add(new TextBlock { Text = line, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) });
        }
        UpdateState();
    }

    private enum Step { Password, Locked, Done }
}
