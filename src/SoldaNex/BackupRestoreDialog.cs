/*
 * Restores a chosen backup point as a new space and never touches an existing one. The dialog
 * opens on the last backup folder, lists that folder's spaces and then the chosen space's points,
 * and passes the chosen point, password and name to the main window for the restore. Four steps
 * always run in this order: LoadSourcesAsync, then SelectSourceAsync, then SelectPoint, then
 * RunAsync. Each step clears the choices below it. Because _folder, _source and _point can change
 * while a background listing runs, every await is followed by a check that drops any result that
 * is no longer current. UpdateState then recomputes all visibility and enabled flags from these
 * fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// Restore a backup as a NEW space: the user names it and types the password
/// that was valid THEN (a password changed afterwards still opens it).
/// It never replaces a space.
internal sealed class BackupRestoreDialog : Window
{
    private readonly MainWindow _main;
    private readonly ShellStrings _s;
    /// <summary>
    /// A template lookup built from the strings and passed to the BackupRules helpers for fallback
    /// and default names.
    /// </summary>
    private readonly Func<string, string> _t;

    private string? _folder;
    private BackupSourceFfi[] _sources = Array.Empty<BackupSourceFfi>();
    private BackupSourceFfi? _source;
    private BackupPointListingFfi[] _points = Array.Empty<BackupPointListingFfi>();
    private BackupPointListingFfi? _point;
    /// <summary>
    /// Becomes true once the user edits the name, and after that SelectPoint stops overwriting the
    /// name with a default.
    /// </summary>
    private bool _nameEdited;
    /// <summary>
    /// Set while the code writes the name itself, so that the TextChanged handler does not count
    /// that write as a user edit.
    /// </summary>
    private bool _settingName;
    /// <summary>
    /// Set while Mark checks radio buttons from code, so that their Checked handlers do not start a
    /// new selection or listing.
    /// </summary>
    private bool _marking;
    /// <summary>
    /// True while a listing is pending. The rebuild methods then show a spinner instead of the "no
    /// backups" caption when the list is empty.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// True during the restore. It disables every input and cancels any attempt to close the
    /// window.
    /// </summary>
    private bool _busy;

    /// <summary>
    /// Holds the id of the space created by the restore, and is set only when the restore succeeds,
    /// just before DialogResult becomes true.
    /// </summary>
    public string? RestoredId { get; private set; }

    private readonly TextBlock _folderText;
    private readonly Button _otherFolder;
    private readonly StackPanel _spaceSection = new();
    private readonly StackPanel _spaceList = new();
    private readonly StackPanel _pointSection = new();
    private readonly StackPanel _pointList = new();
    private readonly StackPanel _details = new();
    private readonly PasswordBox _password;
    private readonly TextBox _name;
    private readonly TextBlock _nameInvalid;
    private readonly TextBlock _error;
    private readonly StackPanel _running;
    private readonly Button _cancel;
    private readonly Button _run;

    public BackupRestoreDialog(MainWindow main, ShellStrings s)
    {
        _main = main;
        _s = s;
        _t = BackupDialogParts.Templates(s);
        BackupDialogParts.Setup(this, main, s["backup.restore_title", "백업에서 복원"]);

        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(BackupDialogParts.Caption(s["backup.restore_desc",
            "고른 시점을 새 스페이스로 엽니다. 지금 스페이스는 바뀌지 않습니다. 필요한 노트는 새 스페이스에서 원래 스페이스로 복사해 옮기세요."]));

        var folderRow = new DockPanel { Margin = new Thickness(0, 4, 0, 4) };
        _otherFolder = BackupDialogParts.Button(s["backup.restore_other_folder", "다른 백업 폴더 열기…"]);
        _otherFolder.Margin = new Thickness(8, 0, 0, 0);
        _otherFolder.Click += (_, _) => PickOtherFolder();
        DockPanel.SetDock(_otherFolder, Dock.Right);
        folderRow.Children.Add(_otherFolder);
        _folderText = new TextBlock
        {
            Foreground = BackupDialogParts.Muted,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        folderRow.Children.Add(_folderText);
        stack.Children.Add(folderRow);

        _spaceSection.Children.Add(BackupDialogParts.Heading(s["backup.restore_space", "스페이스"], 12));
        _spaceSection.Children.Add(new ScrollViewer
        {
            Content = _spaceList,
            MaxHeight = 150,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        stack.Children.Add(_spaceSection);

        _pointSection.Children.Add(BackupDialogParts.Heading(s["backup.restore_point", "시점"], 12));
        _pointSection.Children.Add(new ScrollViewer
        {
            Content = _pointList,
            MaxHeight = 170,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        stack.Children.Add(_pointSection);

        _details.Margin = new Thickness(0, 12, 0, 0);
        _details.Children.Add(BackupDialogParts.Label(s["backup.restore_password", "그때의 스페이스 비밀번호"], 0));
        _password = new PasswordBox { Padding = new Thickness(4) };
        _password.PasswordChanged += (_, _) => UpdateState();
        _details.Children.Add(_password);
        _details.Children.Add(BackupDialogParts.Caption(s["backup.restore_password_hint",
            "그 뒤에 비밀번호를 바꿨다면 바꾸기 전의 비밀번호가 필요합니다. 새 스페이스도 이 비밀번호로 열립니다."]));
        _details.Children.Add(BackupDialogParts.Label(s["backup.restore_name", "새 스페이스 이름"], 8));
        _name = new TextBox { Padding = new Thickness(4) };
        _name.TextChanged += (_, _) =>
        {
            if (!_settingName)
            {
                _nameEdited = true;
            }
            UpdateState();
        };
        _details.Children.Add(_name);
        _nameInvalid = BackupDialogParts.Caption(s["create.vault_name_invalid",
            "스페이스 이름에는 / 나 : 를 쓸 수 없고, . 이나 .. 만으로 된 이름도 쓸 수 없습니다."], BackupDialogParts.Error);
        _details.Children.Add(_nameInvalid);
        stack.Children.Add(_details);

        _error = BackupDialogParts.ErrorLine();
        _error.Margin = new Thickness(0, 10, 0, 0);
        stack.Children.Add(_error);

        var bottom = new DockPanel { Margin = new Thickness(0, 12, 0, 0) };
        var row = BackupDialogParts.ButtonRow();
        _cancel = BackupDialogParts.Button(s["common.cancel", "취소"]);
        _cancel.IsCancel = true;
        _cancel.Margin = new Thickness(0, 0, 8, 0);

        _run = BackupDialogParts.Button(s["backup.restore_run", "복원"]);
        _run.IsDefault = true;
        _run.Click += async (_, _) => await RunAsync();
        row.Children.Add(_cancel);
        row.Children.Add(_run);
        DockPanel.SetDock(row, Dock.Right);
        bottom.Children.Add(row);

        _running = BackupDialogParts.Running(s["backup.restore_running", "복원하는 중…"]);
        bottom.Children.Add(_running);
        stack.Children.Add(bottom);

        Content = stack;

        // Stops the window from closing in the middle of a restore. RunAsync clears _busy before
        // it sets DialogResult, otherwise its own close would be cancelled here.
        Closing += (_, e) =>
        {
            if (_busy)
            {
                e.Cancel = true;
            }
        };

        // The saved folder is loaded only after the window is shown, so the wait for the main
        // window's backup refresh does not delay the dialog's first layout.
        Loaded += async (_, _) => await OpenSavedFolderAsync();

        // Draws the empty starting state: no folder is chosen, so the space, point and detail
        // sections are collapsed and Restore is disabled.
        RebuildSpaces();
        RebuildPoints();
        UpdateState();
    }

    /// <summary>
    /// Restore needs a folder, a space, a readable point, a non-empty password, and a name that
    /// ValidVaultFolderName accepts. An empty name fails here without showing _nameInvalid.
    /// </summary>
    private bool CanRun => !_busy && _folder != null && _source != null && _point is { readable: true }
                           && _password.Password.Length > 0
                           && MainWindow.ValidVaultFolderName(_name.Text) != null;

    private string SpaceLabel(BackupSourceFfi src)
        => BackupDialogParts.Named(_main.BackupSpaceName(src.vaultId)) ?? BackupRules.UnknownName(src.vaultId, _t);

    private string PointLabel(BackupPointListingFfi p) => p.readable
        ? _s["backup.restore_point_row", "{when} · 파일 {files}개 · {size}",
            ("when", BackupRules.FormatWhen(p.createdAt, TimeZoneInfo.Local)),
            ("files", $"{p.files}"), ("size", BackupRules.FormatSize(p.bytes))]
        : _s["backup.restore_point_unreadable", "읽을 수 없는 시점"];

    /// <summary>
    /// Derives every visible and enabled flag from the current fields, so it must be called after
    /// each change to _folder, _source, _point, _busy or the inputs.
    /// </summary>
    private void UpdateState()
    {
        _folderText.Text = _folder ?? _s["backup.folder_none", "선택하지 않음"];
        _folderText.ToolTip = _folder;
        _spaceSection.Visibility = _folder != null ? Visibility.Visible : Visibility.Collapsed;
        _pointSection.Visibility = _source != null ? Visibility.Visible : Visibility.Collapsed;
        _details.Visibility = _point != null ? Visibility.Visible : Visibility.Collapsed;
        // The invalid-name warning appears only for a non-empty name, so an empty field just
        // leaves Restore disabled.
        _nameInvalid.Visibility = _name.Text.Length > 0 && MainWindow.ValidVaultFolderName(_name.Text) == null
            ? Visibility.Visible
            : Visibility.Collapsed;

        _otherFolder.IsEnabled = !_busy;
        _password.IsEnabled = !_busy;
        _name.IsEnabled = !_busy;
        foreach (var radio in _spaceList.Children.OfType<RadioButton>())
        {
            radio.IsEnabled = !_busy;
        }
        foreach (var radio in _pointList.Children.OfType<RadioButton>())
        {
            // An unreadable point stays disabled even when the dialog is idle, so the user can
            // never check it.
            radio.IsEnabled = !_busy && radio.Tag is BackupPointListingFfi { readable: true };
        }

        _running.Visibility = _busy ? Visibility.Visible : Visibility.Collapsed;
        _cancel.IsEnabled = !_busy;
        _run.IsEnabled = CanRun;
    }

    /// Reflect _source/_point on the radio buttons; the flag keeps a
    /// programmatic change from reloading.
    private void Mark()
    {
        _marking = true;
        try
        {
            foreach (var radio in _spaceList.Children.OfType<RadioButton>())
            {
                // When _source is null no radio button matches, so every button ends up unchecked.
                radio.IsChecked = Equals(radio.Tag, _source);
            }
            foreach (var radio in _pointList.Children.OfType<RadioButton>())
            {
                radio.IsChecked = Equals(radio.Tag, _point);
            }
        }
        finally
        {
            _marking = false;
        }
    }

    private void RebuildSpaces()
    {
        _spaceList.Children.Clear();
        // The spinner is shown only while the list is still empty, so a rebuild during loading
        // never hides entries that are already listed.
        if (_loading && _sources.Length == 0)
        {
            _spaceList.Children.Add(BackupDialogParts.Spinner());
            return;
        }
        if (_sources.Length == 0)
        {
            _spaceList.Children.Add(BackupDialogParts.Caption(_s["backup.restore_none", "이 폴더에는 백업이 없습니다."]));
            return;
        }

        // Every device directory in the folder is collected so that ShowsDevice can decide, across
        // all listed sources, whether this row needs its device line.
        var devices = _sources.Select(x => x.deviceDir).ToList();
        foreach (var src in _sources)
        {
            var header = new StackPanel();
            header.Children.Add(new TextBlock { Text = SpaceLabel(src) });
            if (BackupRules.ShowsDevice(src.deviceDir, _main.BackupDeviceLabel, devices))
            {
                header.Children.Add(new TextBlock
                {
                    Text = _s["backup.restore_device", "{device}에서 백업", ("device", BackupRules.DeviceLabel(src.deviceDir))],
                    FontSize = 11,
                    Foreground = BackupDialogParts.Muted,
                });
            }

            var radio = new RadioButton
            {
                Content = header,
                Tag = src,
                Margin = new Thickness(0, 2, 0, 4),
                VerticalContentAlignment = VerticalAlignment.Top,
            };
            // Checked also fires when Mark checks a button from code. The _marking test makes only
            // real user clicks load points.
            radio.Checked += async (_, _) =>
            {
                if (!_marking)
                {
                    await SelectSourceAsync(src);
                }
            };
            _spaceList.Children.Add(radio);
        }

        // The list was just rebuilt, so the current selection is marked again on the new buttons.
        Mark();
    }

    private void RebuildPoints()
    {
        _pointList.Children.Clear();
        if (_loading && _points.Length == 0)
        {
            _pointList.Children.Add(BackupDialogParts.Spinner());
            return;
        }
        if (_points.Length == 0)
        {
            _pointList.Children.Add(BackupDialogParts.Caption(_s["backup.restore_none", "이 폴더에는 백업이 없습니다."]));
            return;
        }
        foreach (var p in _points)
        {
            var radio = new RadioButton
            {
                Content = PointLabel(p),
                Tag = p,
                Margin = new Thickness(0, 2, 0, 2),
            };
            // Only user clicks reach SelectPoint here. Clicks on unreadable points never happen
            // because those buttons are disabled.
            radio.Checked += (_, _) =>
            {
                if (!_marking)
                {
                    SelectPoint(p);
                }
            };
            _pointList.Children.Add(radio);
        }

        Mark();
    }

    /// The folder most recently used for a backup primes the dialog.
    private async Task OpenSavedFolderAsync()
    {
        // Returns early if the user has already opened a folder before Loaded fired.
        if (_folder != null)
        {
            return;
        }
        await _main.RefreshBackupAsync();
        var saved = _main.BackupPrefsNow.dest;
        // _folder is checked again because the user may have picked a folder during the refresh
        // await, and that choice wins over the saved folder.
        if (_folder != null || saved.Length == 0)
        {
            return;
        }
        _folder = saved;
        await LoadSourcesAsync();
    }

    private async void PickOtherFolder()
    {
        var dialog = new OpenFolderDialog { Title = _s["backup.folder_panel", "백업을 둘 폴더를 고르세요."] };
        if (_folder != null && Directory.Exists(_folder))
        {
            dialog.InitialDirectory = _folder;
        }
        if (dialog.ShowDialog(this) != true)
        {
            return;
        }
        _folder = dialog.FolderName;
        await LoadSourcesAsync();
    }

    private async Task LoadSourcesAsync()
    {
        // The folder is captured so it can be compared after the await. A pick made in the
        // meantime changes _folder, and then this older result is dropped.
        var dest = _folder;
        if (dest == null)
        {
            return;
        }
        // The app reference is read on the UI thread before the listing moves to a worker thread.
        var app = _main.PendingApp;
        // All lower selections are cleared before the listing starts, so nothing from the previous
        // folder can still reach RunAsync.
        _loading = true;
        _sources = Array.Empty<BackupSourceFfi>();
        _source = null;
        _points = Array.Empty<BackupPointListingFfi>();
        _point = null;
        BackupDialogParts.Show(_error, null);
        RebuildSpaces();
        RebuildPoints();
        UpdateState();
        string? failure = null;
        BackupSourceFfi[] sources;
        try
        {
            sources = await Task.Run(() => app.BackupSources(dest));
        }
        catch (Exception e)
        {
            sources = Array.Empty<BackupSourceFfi>();
            failure = _main.ErrorText(e);
        }
        // This returns without clearing _loading, because the newer load that replaced _folder now
        // owns that flag and the lists.
        if (_folder != dest)
        {
            return; // another folder was picked meanwhile
        }
        _loading = false;
        _sources = sources;
        BackupDialogParts.Show(_error, failure);
        RebuildSpaces();
        UpdateState();
        // Prefer the open space; otherwise the first one in the folder.
        var openId = _main.ActiveSession?.VaultId;
        // For example, if the open space's id appears in the folder it is chosen; otherwise the
        // first source is chosen, and with no sources nothing is selected.
        var src = sources.FirstOrDefault(x => x.vaultId == openId) ?? sources.FirstOrDefault();
        if (src != null)
        {
            await SelectSourceAsync(src);
        }
    }

    /// Pick a space: list its points.
    private async Task SelectSourceAsync(BackupSourceFfi src)
    {
        var dest = _folder;
        // Choosing the same source again does not reload once its points are listed. If an earlier
        // listing came back empty or failed, a new choice reloads it.
        if (dest == null || (Equals(_source, src) && _points.Length != 0))
        {
            return;
        }
        _source = src;
        _points = Array.Empty<BackupPointListingFfi>();
        _point = null;
        BackupDialogParts.Show(_error, null);
        _loading = true;
        RebuildPoints();
        // Mark is called here as well as in RebuildPoints, because RebuildPoints returns early
        // with the spinner and skips its own Mark.
        Mark();
        UpdateState();
        var app = _main.PendingApp;
        string? failure = null;
        BackupPointListingFfi[] points;
        try
        {
            points = await Task.Run(() => app.BackupPoints(dest, src.deviceDir, src.vaultId));
        }
        catch (Exception e)
        {
            points = Array.Empty<BackupPointListingFfi>();
            failure = _main.ErrorText(e);
        }
        // A result is applied only if both the space and the folder are still the ones this call
        // asked for, so a slow listing cannot overwrite a newer choice.
        if (!Equals(_source, src) || _folder != dest)
        {
            return;
        }
        _loading = false;
        _points = points;
        BackupDialogParts.Show(_error, failure);
        RebuildPoints();
        UpdateState();
        // The first readable point is chosen automatically. If no point is readable, _point stays
        // null and the detail section stays hidden.
        var first = points.FirstOrDefault(p => p.readable);
        if (first != null)
        {
            SelectPoint(first);
        }
    }

    private void SelectPoint(BackupPointListingFfi p)
    {
        // Unreadable points are ignored, and so is any call made when no source is chosen, since
        // the default name needs the source's vault id.
        if (!p.readable || _source is not { } src)
        {
            return;
        }
        _point = p;
        BackupDialogParts.Show(_error, null);
        if (!_nameEdited)
        {
            _settingName = true;
            try
            {
                // The default name is built from the source's stored name or id and the point's
                // creation time in local time. It is only set while the user has not typed a name.
                _name.Text = BackupRules.DefaultRestoreName(
                    BackupDialogParts.Named(_main.BackupSpaceName(src.vaultId)), src.vaultId, p.createdAt,
                    TimeZoneInfo.Local, _t);
            }
            finally
            {
                _settingName = false;
            }
        }
        Mark();
        UpdateState();
    }

    private async Task RunAsync()
    {
        // CanRun is checked again because the Enter key can trigger the default button, and the
        // fields are captured so later changes cannot affect this run.
        if (!CanRun || _folder is not { } dest
                    || _source is not { } src
                    || _point is not { } point)
        {
            return;
        }
        var password = _password.Password;
        var name = _name.Text;
        _busy = true;
        BackupDialogParts.Show(_error, null);
        UpdateState();
        try
        {
            var restoredId = await _main.RestoreBackupAsNewSpaceAsync(
                dest, src.deviceDir, src.vaultId, point.name, password, name);
            // After success the password is removed from the box. After a failure it stays, so the
            // user can correct the other inputs and try again.
            _password.Clear();
            RestoredId = restoredId;
            // _busy is cleared before the message box and DialogResult, so the Closing handler
            // lets the window close.
            _busy = false;
            // The name shown is the one the main window stored for the new id. If there is none,
            // the trimmed typed name is shown instead.
            var storedName = BackupDialogParts.Named(_main.BackupSpaceName(restoredId)) ?? name.Trim();
            MessageBox.Show(this, _s["backup.restore_done", "“{name}”(으)로 복원했습니다.", ("name", storedName)], Title,
                MessageBoxButton.OK, MessageBoxImage.Information);
            DialogResult = true;
        }
        catch (Exception e)
        {
            _busy = false;
            BackupDialogParts.Show(_error, _main.ErrorText(e));
            UpdateState();
        }
    }
}
