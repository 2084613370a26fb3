/*
 * Walks the user through restoring this device from a snapshot, with each step unlocked by the one
 * before. Picking a file runs an inspect call on a background task, which fills the info line and
 * adds one row per space. The settings password, or the skip box, must be settled before the
 * spaces appear, and every included space needs its own password checked before restore is
 * enabled. Each async step keeps the file path and password it started with, and drops its result
 * if either has changed by the time it finishes. UpdateState rebuilds every visibility and enabled
 * flag from the fields, so every change of state ends by calling it.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ScrollViewer = System.Windows.Controls.ScrollViewer;
using TextBox = System.Windows.Controls.TextBox;

namespace SoldaNex;

/// <summary>
/// Restores this device from a snapshot file. Because this touches every open space at once, the
/// steps go in order on one page: pick the file, see what is inside, check the settings password
/// (or choose to skip it), choose which spaces to restore, and confirm.
/// </summary>
sealed class SnapshotRestoreDialog : Window
{
    readonly MainWindow _main;
    readonly ShellStrings _s;
    readonly Func<string, string> _t;
    /// <summary>
    /// Copied into CloseSettings only after a restore succeeds.
    /// </summary>
    readonly bool _fromSettings;
    /// <summary>
    /// The path chosen last; async work compares the path it captured against this to throw away
    /// results that belong to an earlier file.
    /// </summary>
    string? _file;
    /// <summary>
    /// Null until inspect succeeds for the current file; while null, the info line and the spaces
    /// section stay hidden.
    /// </summary>
    SnapshotInfoFfi? _info;
    /// <summary>
    /// Space id to name, read from the snapshot's settings; filled only by a successful settings
    /// check and emptied on skip or on a new file.
    /// </summary>
    Dictionary<string, string> _names = new();
    /// <summary>
    /// While Asking, the spaces section is hidden and restore is disabled; a snapshot without
    /// settings goes straight to Skipped.
    /// </summary>
    SettingsChoice _settings = SettingsChoice.Asking;
    /// <summary>
    /// Blocks re-entry, since LostFocus, Enter and the continue button can all start a settings
    /// check for the same password.
    /// </summary>
    bool _checkingSettings;
    readonly List<SpaceRow> _rows = new();
    /// <summary>
    /// True for the whole restore; it disables every input and cancels any attempt to close the
    /// window.
    /// </summary>
    bool _busy;
    // True while unticking "skip" programmatically, which must not be read as the user's choice.
    bool _resetting;

    readonly TextBlock _fileName;
    readonly Button _choose;
    readonly StackPanel _settingsSection = new();
    readonly TextBlock _infoText;
    readonly PasswordBox _settingsPassword;
    readonly TextBlock _settingsMark;
    readonly CheckBox _skip;
    readonly Button _checkSettings;
    readonly TextBlock _willLock;
    readonly StackPanel _spacesSection = new();
    readonly StackPanel _rowsPanel = new();
    readonly TextBlock _error = BackupDialogParts.ErrorLine();
    readonly StackPanel _running;
    readonly Button _cancel;
    readonly Button _restore;

    /// <summary>Set when the dialog should close settings behind it.</summary>
    public bool CloseSettings { get; private set; }

    /// <summary>
    /// A row must be Ok to allow restore; editing its password always returns it to Unchecked.
    /// </summary>
    enum Check { Unchecked, Checking, Ok, Wrong }
    enum SettingsChoice { Asking, Checked, Skipped }

    /// <summary>
    /// Holds the controls of one space row; Check is the only state that is not kept in the
    /// controls themselves.
    /// </summary>
    sealed class SpaceRow
    {
        public required string Id;
        public required CheckBox Include;
        public required TextBlock Name;
        public required StackPanel PasswordPart;
        public required PasswordBox Password;
        public required TextBlock Mark;
        public required TextBlock Wrong;
        public Check Check;

        public bool Included => Include.IsChecked == true;
    }

    /// <summary>
    /// Builds the page top to bottom; nothing reaches the backend until a file is picked.
    /// </summary>
    public SnapshotRestoreDialog(MainWindow main, ShellStrings s, bool fromSettings)
    {
        _main = main;
        _s = s;
        _t = BackupDialogParts.Templates(s);
        _fromSettings = fromSettings;
        BackupDialogParts.Setup(this, main, s["snapshot.restore_title", "스냅샷에서 복원"]);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(BackupDialogParts.Caption(s["snapshot.restore_desc", "이 기기의 설정과 스페이스를 스냅샷 때로 되돌립니다. 그 뒤 동기화가 다른 기기의 새 내용을 따라잡습니다."]));

        var file = new DockPanel { Margin = new Thickness(0, 4, 0, 0) };
        _choose = BackupDialogParts.Button(s["snapshot.restore_choose", "스냅샷 파일 선택…"]);
        _choose.Margin = new Thickness(8, 0, 0, 0);
        _choose.Click += async (_, _) => await PickFileAsync();
        DockPanel.SetDock(_choose, Dock.Right);
        file.Children.Add(_choose);
        _fileName = new TextBlock
        {
            Foreground = BackupDialogParts.Muted,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        file.Children.Add(_fileName);
        stack.Children.Add(file);

        _infoText = BackupDialogParts.Caption("");
        stack.Children.Add(_infoText);

        _settingsSection.Children.Add(BackupDialogParts.Heading(s["snapshot.password", "스냅샷 비밀번호"], 12));
        var pwLine = new DockPanel();
        _settingsMark = new TextBlock
        {
            Width = 18,
            Margin = new Thickness(6, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = BackupDialogParts.Ok,
        };
        DockPanel.SetDock(_settingsMark, Dock.Right);
        pwLine.Children.Add(_settingsMark);
        _settingsPassword = new PasswordBox { Padding = new Thickness(4) };
        _settingsPassword.PasswordChanged += (_, _) =>
        {
            // Typing after a successful check returns to Asking, which hides the spaces and
            // disables restore until the password is checked again.
            if (_settings == SettingsChoice.Checked) _settings = SettingsChoice.Asking;
            UpdateState();
        };
        // All three triggers call the same method, whose guards turn repeated calls into no-ops.
        _settingsPassword.LostFocus += async (_, _) => await CheckSettingsAsync();
        BackupDialogParts.CommitOnEnter(_settingsPassword, async () => await CheckSettingsAsync());
        pwLine.Children.Add(_settingsPassword);
        _settingsSection.Children.Add(pwLine);

        // Confirms a password the user already typed, so they do not have to leave the field.
        var checkLine = new DockPanel { Margin = new Thickness(0, 8, 0, 0) };
        _checkSettings = BackupDialogParts.Button(s["snapshot.continue", "계속"]);
        _checkSettings.Click += async (_, _) => await CheckSettingsAsync();
        DockPanel.SetDock(_checkSettings, Dock.Right);
        checkLine.Children.Add(_checkSettings);
        _skip = new CheckBox
        {
            Content = s["snapshot.restore_skip_settings", "설정 없이 스페이스만 복원"],
            VerticalAlignment = VerticalAlignment.Center,
        };
        _skip.Checked += (_, _) =>
        {
            // Ignored while ResetFile unticks the box, so a reset is not taken as the user
            // choosing to include settings again.
            if (!_resetting) SkipSettings(true);
        };
        _skip.Unchecked += (_, _) =>
        {
            if (!_resetting) SkipSettings(false);
        };
        checkLine.Children.Add(_skip);
        _settingsSection.Children.Add(checkLine);
        stack.Children.Add(_settingsSection);

        _spacesSection.Children.Add(BackupDialogParts.Heading(s["backup.restore_space", "스페이스"], 14));
        _spacesSection.Children.Add(new ScrollViewer
        {
            Content = _rowsPanel,
            MaxHeight = 340,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        _willLock = BackupDialogParts.Caption(s["snapshot.restore_will_lock", "열려 있는 스페이스는 복원하기 전에 잠급니다."]);
        _spacesSection.Children.Add(_willLock);
        stack.Children.Add(_spacesSection);

        _error.Margin = new Thickness(0, 10, 0, 0);
        stack.Children.Add(_error);

        var buttons = new DockPanel { Margin = new Thickness(0, 14, 0, 0) };
        var row = BackupDialogParts.ButtonRow();
        _cancel = BackupDialogParts.Button(s["common.cancel", "취소"]);
        _cancel.IsCancel = true;
        _cancel.Margin = new Thickness(0, 0, 8, 0);
        _restore = BackupDialogParts.Button(s["backup.restore_run", "복원"]);
        _restore.IsDefault = true;
        _restore.Click += async (_, _) => await RestoreAsync();
        row.Children.Add(_cancel);
        row.Children.Add(_restore);
        DockPanel.SetDock(row, Dock.Right);
        buttons.Children.Add(row);
        _running = BackupDialogParts.Running(s["backup.restore_running", "복원하는 중…"]);
        buttons.Children.Add(_running);
        stack.Children.Add(buttons);
        Content = stack;
        Closing += (_, e) =>
        {
            // Keeps the window open while a restore runs, so it cannot be left halfway.
            if (_busy) e.Cancel = true;
        };
        UpdateState();
    }

    /// <summary>
    /// Builds a new list on each call; it is cheap enough to run on every UpdateState.
    /// </summary>
    List<SpaceRow> Included() => _rows.Where(r => r.Included).ToList();

    /// <summary>
    /// Example: with two spaces included, one Ok and one Wrong, this is false; unticking the Wrong
    /// one makes it true once settings are Checked or Skipped. With no spaces included it is always
    /// false.
    /// </summary>
    bool CanRestore => !_busy && _file is not null && _info is not null
        && _settings != SettingsChoice.Asking
        && Included() is { Count: > 0 } included && included.All(r => r.Check == Check.Ok);

    /// <summary>
    /// Looks in three places in order: the name from the snapshot's settings, then the name this
    /// device uses for that id, then a generated unknown name.
    /// </summary>
    string NameOf(string id) =>
        _names.TryGetValue(id, out var n) ? n : BackupDialogParts.Named(_main.BackupSpaceName(id)) ?? BackupRules.UnknownName(id, _t);

    void UpdateState()
    {
        _fileName.Text = _file is null ? "" : Path.GetFileName(_file);
        _fileName.ToolTip = _file;
        _choose.IsEnabled = !_busy;
        _infoText.Visibility = _info is null ? Visibility.Collapsed : Visibility.Visible;
        // Shown only when the snapshot holds settings; otherwise _settings is already Skipped and
        // the spaces section appears at once.
        _settingsSection.Visibility = _info?.hasSettings == true ? Visibility.Visible : Visibility.Collapsed;
        _settingsPassword.IsEnabled = !_busy && !_checkingSettings && _settings != SettingsChoice.Skipped;
        _skip.IsEnabled = !_busy && !_checkingSettings;
        _checkSettings.IsEnabled = !_busy && !_checkingSettings && _settings == SettingsChoice.Asking
            && _settingsPassword.Password.Length > 0;
        _settingsMark.Text = _checkingSettings ? "…" : _settings == SettingsChoice.Checked ? "✓" : "";
        _spacesSection.Visibility = _info is not null && _settings != SettingsChoice.Asking
            ? Visibility.Visible
            : Visibility.Collapsed;
        foreach (var row in _rows) UpdateRow(row);
        // The lock notice appears only if some included space is open on this device right now.
        _willLock.Visibility = Included().Any(r => _main.BackupSpaceOpen(r.Id))
            ? Visibility.Visible
            : Visibility.Collapsed;
        _running.Visibility = _busy ? Visibility.Visible : Visibility.Collapsed;
        _cancel.IsEnabled = !_busy;
        _restore.IsEnabled = CanRestore;
    }

    void UpdateRow(SpaceRow row)
    {
        row.Name.Text = NameOf(row.Id);
        row.Include.IsEnabled = !_busy;
        row.Password.IsEnabled = !_busy;
        // Unticking hides the password part but keeps its Check, so ticking the row again restores
        // the earlier result.
        row.PasswordPart.Visibility = row.Included ? Visibility.Visible : Visibility.Collapsed;
        row.Mark.Text = row.Check switch { Check.Checking => "…", Check.Ok => "✓", _ => "" };
        row.Wrong.Visibility = row.Check == Check.Wrong ? Visibility.Visible : Visibility.Collapsed;
    }

    async Task PickFileAsync()
    {
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Title = _s["snapshot.restore_choose", "스냅샷 파일 선택…"].TrimEnd('…', '.', ' '),
            Filter = BackupDialogParts.SnapshotFilter(_s),
            DefaultExt = ".quanotro-snapshot",
            InitialDirectory = BackupDialogParts.SnapshotDirectory(_main),
            CheckFileExists = true,
            Multiselect = false,
        };
        // Cancelling the picker leaves the current file and all its state as they were.
        if (dialog.ShowDialog(this) != true) return;
        ResetFile();
        var path = dialog.FileName;
        _file = path;
        // Shows the new file name while inspect runs; _info is still null, so the sections stay
        // hidden.
        UpdateState();
        // Read on the UI thread so the background lambda never touches the window.
        var vaults = _main.Vaults;
        SnapshotInfoFfi info;
        try
        {
            info = await Task.Run(() => vaults.SnapshotInspect(path));
        }
        catch (Exception e)
        {
            // An error is shown only if the user has not picked another file in the meantime.
            if (_file == path) BackupDialogParts.Show(_error, _main.ErrorText(e));
            return;
        }
        if (_file != path) return;
        _info = info;
        // A snapshot without settings skips the password step completely.
        _settings = info.hasSettings ? SettingsChoice.Asking : SettingsChoice.Skipped;
        _infoText.Text = _s["snapshot.restore_info", "{date}에 만든 스냅샷 · 스페이스 {count}개",
            ("date", BackupRules.FormatWhen(info.createdAt, TimeZoneInfo.Local)),
            ("count", info.spaces.Length.ToString())];
        // Marks a row as replacing when its id is already registered on this device.
        foreach (var space in info.spaces)
            AddRow(space.vaultId, info.registered.Contains(space.vaultId));
        UpdateState();
    }

    /// <summary>Clears everything that belongs to the previous file, so a new one starts clean.</summary>
    void ResetFile()
    {
        _file = null;
        _info = null;
        _names = new();
        // Rows are removed from the list as well as the panel, so a space check still running for
        // an old row sees it is gone and drops its result.
        _rows.Clear();
        _rowsPanel.Children.Clear();
        _settingsPassword.Clear();
        _settings = SettingsChoice.Asking;
        // The flag is cleared in finally, so a failing assignment cannot leave the skip handlers
        // switched off.
        _resetting = true;
        try { _skip.IsChecked = false; }
        finally { _resetting = false; }
        BackupDialogParts.Show(_error, null);
    }

    /// <summary>
    /// The include box starts ticked, so each space in the snapshot begins included and needs its
    /// password before restore.
    /// </summary>
    void AddRow(string id, bool replaces)
    {
        var stack = new StackPanel { Margin = new Thickness(0, 0, 0, 10) };
        var head = new DockPanel();
        var include = new CheckBox
        {
            Content = _s["snapshot.restore_include", "복원"],
            IsChecked = true,
            VerticalAlignment = VerticalAlignment.Top,
        };
        DockPanel.SetDock(include, Dock.Right);
        head.Children.Add(include);
        var text = new StackPanel();
        var name = new TextBlock { TextWrapping = TextWrapping.Wrap };
        text.Children.Add(name);
        if (replaces)
        {
            text.Children.Add(new TextBlock
            {
                Text = _s["snapshot.restore_replaces", "이 기기의 것을 스냅샷 때로 바꿉니다"],
                FontSize = 11,
                Foreground = BackupDialogParts.Muted,
            });
        }
        head.Children.Add(text);
        stack.Children.Add(head);

        var pwPart = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
        pwPart.Children.Add(BackupDialogParts.Label(_s["snapshot.restore_space_password", "그때의 비밀번호"]));
        var pwLine = new DockPanel();
        var mark = new TextBlock
        {
            Width = 18,
            Margin = new Thickness(6, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = BackupDialogParts.Ok,
        };
        DockPanel.SetDock(mark, Dock.Right);
        pwLine.Children.Add(mark);
        var password = new PasswordBox { Padding = new Thickness(4) };
        pwLine.Children.Add(password);
        pwPart.Children.Add(pwLine);
        var wrong = BackupDialogParts.Caption(_s["error.snapshot_space_password", "이 스페이스의 비밀번호가 맞지 않습니다. 스냅샷을 만들 때의 비밀번호가 필요합니다."], BackupDialogParts.Error);
        pwPart.Children.Add(wrong);
        stack.Children.Add(pwPart);

        var row = new SpaceRow
        {
            Id = id,
            Include = include,
            Name = name,
            PasswordPart = pwPart,
            Password = password,
            Mark = mark,
            Wrong = wrong,
        };
        include.Checked += (_, _) => UpdateState();
        include.Unchecked += (_, _) => UpdateState();
        // The reset to Unchecked stops an earlier Ok from enabling restore, and it lets
        // CheckSpaceAsync run again, because that method needs Unchecked.
        password.PasswordChanged += (_, _) => { row.Check = Check.Unchecked; UpdateState(); };
        password.LostFocus += async (_, _) => await CheckSpaceAsync(row);
        BackupDialogParts.CommitOnEnter(password, async () => await CheckSpaceAsync(row));
        _rows.Add(row);
        _rowsPanel.Children.Add(stack);
    }

    /// <summary>
    /// True if the file changed, the password was edited, or skip was ticked after the check
    /// started.
    /// </summary>
    bool Stale(string path, string password) =>
        _file != path || _settingsPassword.Password != password || _settings == SettingsChoice.Skipped;

    async Task CheckSettingsAsync()
    {
        var path = _file;
        // Does nothing without a file, once the choice is made, or while a check is already
        // running.
        if (path is null || _settings != SettingsChoice.Asking || _checkingSettings) return;
        var password = _settingsPassword.Password;
        if (password.Length == 0) return;
        var vaults = _main.Vaults;
        _checkingSettings = true;
        BackupDialogParts.Show(_error, null);
        UpdateState();
        try
        {
            // Two background calls use the same path and password, and Stale is tested after each
            // await, because the user can change things between them.
            var ok = await Task.Run(() => vaults.SnapshotCheckSettingsPassword(path, password));
            if (Stale(path, password)) return;
            if (!ok)
            {
                BackupDialogParts.Show(_error, _s["error.snapshot_wrong_password", "스냅샷 비밀번호가 맞지 않습니다. 설정 없이 스페이스만 복원할 수 있습니다."]);
                return;
            }
            var names = await Task.Run(() => vaults.SnapshotSpaceNames(path, password));
            if (Stale(path, password)) return;
            var found = new Dictionary<string, string>();
            // Names for which Named returns null are left out, so NameOf falls back to this
            // device's name.
            foreach (var n in names)
            {
                var named = BackupDialogParts.Named(n.name);
                if (named is not null) found[n.vaultId] = named;
            }
            _names = found;
            // Only a full success reaches Checked; a wrong password leaves Asking with an error,
            // so the user can type again or skip.
            _settings = SettingsChoice.Checked;
        }
        catch (Exception e)
        {
            if (!Stale(path, password)) BackupDialogParts.Show(_error, _main.ErrorText(e));
        }
        finally
        {
            // Runs on the stale returns as well, so a later check is never blocked.
            _checkingSettings = false;
            UpdateState();
        }
    }

    /// <summary>
    /// Unticking goes back to Asking with an empty password field, which hides the spaces section
    /// again.
    /// </summary>
    void SkipSettings(bool skip)
    {
        if (skip)
        {
            // Clearing the field also makes any settings check still running Stale.
            _settingsPassword.Clear();
            _names = new();
            _settings = SettingsChoice.Skipped;
        }
        else
        {
            _settings = SettingsChoice.Asking;
        }
        BackupDialogParts.Show(_error, null);
        UpdateState();
    }

    async Task CheckSpaceAsync(SpaceRow row)
    {
        var path = _file;
        // Runs only for an included row not checked since its last edit; a second trigger finds
        // the row already Checking and returns.
        if (path is null || !row.Included || row.Check != Check.Unchecked) return;
        var password = row.Password.Password;
        if (password.Length == 0) return;
        var vaults = _main.Vaults;
        var id = row.Id;
        row.Check = Check.Checking;
        UpdateState();
        // ok stays null when the call throws; the row then goes back to Unchecked so the same
        // password can be tried again.
        bool? ok = null;
        string? failure = null;
        try
        {
            ok = await Task.Run(() => vaults.SnapshotCheckSpacePassword(path, id, password));
        }
        catch (Exception e)
        {
            failure = _main.ErrorText(e);
        }
        // Drops the result if the file changed, ResetFile removed the row, or the password was
        // edited; a row unticked in the meantime still gets its result.
        if (_file != path || !_rows.Contains(row) || row.Password.Password != password) return;
        if (ok is not null) row.Check = ok.Value ? Check.Ok : Check.Wrong;
        else
        {
            row.Check = Check.Unchecked;
            BackupDialogParts.Show(_error, failure);
        }
        UpdateState();
    }

    async Task RestoreAsync()
    {
        // CanRestore is tested again here, and the pattern binds the path for the background call.
        if (!CanRestore || _file is not { } path) return;
        var include = Included();
        var ids = include.Select(d => d.Id).ToList();
        // Read on the UI thread: PasswordBox is not safe to touch from the background task.
        var spaces = include.Select(d => new SnapshotSpacePasswordFfi(d.Id, d.Password.Password)).ToArray();
        // The settings password is sent only when it was checked; when skipped, null is sent.
        var settingsPassword = _settings == SettingsChoice.Checked ? _settingsPassword.Password : null;
        // A copy is taken so the summary uses the names as they were when the restore began.
        var names = new Dictionary<string, string>(_names);
        var vaults = _main.Vaults;
        var basePath = MainWindow.BackupBasePath;
        _busy = true;
        BackupDialogParts.Show(_error, null);
        UpdateState();
        // The locale before the restore is passed with the result to AfterSnapshotRestoreAsync.
        var localeBefore = _main.CurrentLocaleSetting;
        SnapshotRestoredFfi restored;
        try
        {
            // Lock the included spaces, begin, then count; the inner finally takes the count back
            // whether the restore returns or throws.
            await _main.LockForSnapshotRestoreAsync(ids);
            _main.BeginSnapshotRestore(ids);
            _main.CountSnapshotRestore(true);
            try
            {
                var spacesNow = _main.RegisteredVaultPaths();
                restored = await Task.Run(() => vaults.SnapshotRestore(path, settingsPassword, spaces, basePath, spacesNow));
            }
            finally
            {
                _main.CountSnapshotRestore(false);
            }
        }
        catch (Exception e)
        {
            // On any failure the restore is ended, the error is shown and the dialog stays open
            // with its passwords, so the user can retry.
            _main.EndSnapshotRestore();
            _busy = false;
            BackupDialogParts.Show(_error, _main.ErrorText(e));
            UpdateState();
            return;
        }
        // Passwords are cleared only after the restore has succeeded.
        ClearPasswords();
        try
        {
            await _main.AfterSnapshotRestoreAsync(restored, localeBefore);
        }
        catch
        {
            // A failure here only ends the restore; the summary is still queued and the dialog
            // still closes.
            _main.EndSnapshotRestore();
        }
        // Restored spaces with no name from the snapshot take the name this device uses, when
        // there is one.
        foreach (var space in restored.spaces)
        {
            if (!names.ContainsKey(space.vaultId) && BackupDialogParts.Named(_main.BackupSpaceName(space.vaultId)) is { } n)
                names[space.vaultId] = n;
        }
        // The summary goes through QueueAfterSettings instead of being shown from this dialog.
        _main.QueueAfterSettings(() => _main.ShowSnapshotRestoreSummary(restored, names));
        CloseSettings = _fromSettings;
        // Must be false before Close, or the Closing handler would cancel the close.
        _busy = false;
        Close();
    }

    void ClearPasswords()
    {
        _settingsPassword.Clear();
        foreach (var r in _rows) r.Password.Clear();
    }
}
