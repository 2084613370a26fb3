/*
 * Keeps the AI command button's dot and recent-runs list in step with _aiRuns. It polls the core
 * for an at-rest encryption notice and shows it as a modal. It exposes backup settings and runs to
 * a backup screen through BackupStateChanged and the Backup* members. Core calls run inside
 * Task.Run, and their results come back to the UI thread through Dispatcher.BeginInvoke or await
 * before any window field is touched. Backups start from a DispatcherTimer, after power resume, on
 * unlock or on demand, and BackupRunningIds allows each open space at most one run at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Linq;
using System.Text.Json;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// The dot shows while any run is Running, drawn gray, or when a finished run is still unseen,
    /// drawn in Accent. Example: one Done run with _aiUnseenRun true gives a visible Accent dot and
    /// the plain command tooltip.
    /// </summary>
    private void UpdateAiRunDot()
    {
        bool running = _aiRuns.Any(r => r.State == AiRunState.Running);
        AiRunDot.Visibility = running || _aiUnseenRun ? Visibility.Visible : Visibility.Collapsed;
        AiRunDot.Fill = running ? Brushes.Gray : Accent;
        AiCommandBtn.ToolTip = running
            ? Strings["ai.run_running", "실행 중…"]
            : Strings["ai.command", "AI 명령"];
    }

    /// <summary>
    /// Clears the unseen flag and recomputes, so the dot stays visible only while some run is still
    /// Running.
    /// </summary>
    private void MarkAiRunsSeen()
    {
        _aiUnseenRun = false;
        UpdateAiRunDot();
    }

    /// <summary>
    /// Rebuilds the whole panel from _aiRuns on every call. With no runs the box is collapsed and
    /// left empty.
    /// </summary>
    private void RenderAiRuns(StackPanel box)
    {
        // Clearing first keeps repeated renders from stacking duplicate cards.
        box.Children.Clear();
        if (_aiRuns.Count == 0)
        {
            box.Visibility = Visibility.Collapsed;
            return;
        }
        box.Visibility = Visibility.Visible;
        ShellStrings L = Strings;
        box.Children.Add(new Separator { Margin = new Thickness(0, 6, 0, 8) });
        box.Children.Add(new TextBlock
        {
            Text = L["ai.run_recent", "최근 실행"],
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 0, 0, 4),
        });

        StackPanel list = new();
        foreach (AiRun r in _aiRuns)
        {
            // One card per run, with a mark on the left: Running gets an ellipsis, Done gets a
            // check mark, and every other state gets a warning mark.
            DockPanel card = new() { Margin = new Thickness(0, 4, 0, 4) };
            (string mark, Brush color) = r.State switch
            {
                AiRunState.Running => ("…", Brushes.Gray),
                AiRunState.Done => ("✓", new SolidColorBrush(Color.FromRgb(0x2E, 0x8B, 0x46))),
                _ => ("⚠", new SolidColorBrush(Color.FromRgb(0xC2, 0x6A, 0x00))),
            };
            TextBlock m = new()
            {
                Text = mark,
                Foreground = color,
                Width = 16,
                Margin = new Thickness(0, 0, 4, 0),
            };
            DockPanel.SetDock(m, Dock.Left);
            card.Children.Add(m);

            StackPanel content = new();
            content.Children.Add(new TextBlock
            {
                Text = r.Command,
                TextTrimming = TextTrimming.CharacterEllipsis,
            });
            // A running run shows the running label. A finished run with empty Text shows the
            // no-output label, and any other finished run shows its output.
            string body = r.State == AiRunState.Running
                ? L["ai.run_running", "실행 중…"]
                : r.Text.Length == 0
                    ? L["ai.run_no_output", "답 없이 끝났습니다."]
                    : r.Text;
            // A read-only borderless TextBox lets the output be selected. MaxHeight 96 with
            // automatic scrolling keeps long output from stretching the card.
            content.Children.Add(new TextBox
            {
                Text = body,
                IsReadOnly = true,
                BorderThickness = new Thickness(0),
                Background = Brushes.Transparent,
                Foreground = Brushes.Gray,
                FontSize = 11,
                TextWrapping = TextWrapping.Wrap,
                MaxHeight = 96,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(0),
            });
            if (r.State == AiRunState.Running)
            {
                Button cancel = new()
                {
                    Content = L["common.cancel", "취소"],
                    Padding = new Thickness(8, 1, 8, 1),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(0, 2, 0, 2),
                };
                // The handler captures this run, so the button cancels the run it was drawn for
                // and not whichever run is current.
                AiRun running = r;
                cancel.Click += (_, _) => CancelAiRun(running);
                content.Children.Add(cancel);
            }
            if (r.NeedsSignIn)
            {
                content.Children.Add(new TextBlock
                {
                    Text = L["ai.run_login_needed", ""],
                    FontSize = 11,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 2, 0, 2),
                });
                // Shown only for runs flagged NeedsSignIn, alongside any cancel button. The click
                // passes the run's own Tool to AiTargets.SignIn.
                Button login = new()
                {
                    Content = L["ai.run_log_in", "터미널에서 로그인"],
                    Padding = new Thickness(8, 1, 8, 1),
                    HorizontalAlignment = HorizontalAlignment.Left,
                };
                string tool = r.Tool;
                login.Click += (_, _) => AiTargets.SignIn(tool);
                content.Children.Add(login);
            }
            card.Children.Add(content);
            list.Children.Add(card);
        }
        // The whole list scrolls inside a 220 px cap, whatever the number of runs.
        box.Children.Add(new ScrollViewer
        {
            Content = list,
            MaxHeight = 220,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
    }

    /// <summary>
    /// Skips the poll when one is already in flight, a modal is up, the window is tearing down, or
    /// there is no app or active vault. The app and vault are captured so the continuation can tell
    /// whether they changed.
    /// </summary>
    private void PollAtRestNotice()
    {
        QuanotroApp? app = _app;
        string vault = _activeVaultId;

        if (_atRestPollRunning || _userModalUp || TearingDown || app == null || string.IsNullOrEmpty(vault))
        {
            return;
        }
        // Set before the task starts and cleared on the UI thread in the continuation, so at most
        // one poll is outstanding.
        _atRestPollRunning = true;
        Task.Run(() =>
        {
            try
            {
                return (Key: app.AtRestNoticeKey(), Count: app.AtRestLegacyCount());
            }
            catch
            {
                // Any core failure becomes an empty key, which the continuation treats as no
                // notice.
                return (Key: "", Count: 0u);
            }
        }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
        {
            _atRestPollRunning = false;
            // Drops the result if the active vault or app changed during the poll, or if a modal
            // opened or teardown began meanwhile.
            if (vault != _activeVaultId || t.IsFaulted || t.Result.Key.Length == 0 || _userModalUp
                || TearingDown || !ReferenceEquals(app, _app))
            {
                return;
            }
            // A notice already shown for this space with the same count is not shown again.
            if (_atRestShown.TryGetValue(vault, out string? shown) && shown == $"{t.Result.Key}:{t.Result.Count}") return;
            _atRestShown[vault] = $"{t.Result.Key}:{t.Result.Count}";
            ShowAtRestNotice(app, vault, t.Result.Key, t.Result.Count);
        }));
    }

    /// <summary>
    /// Maps the notice key to a title and body. An unrecognised key yields an empty title and
    /// nothing is shown. The legacy-found body fills {count} from the count the core reported.
    /// </summary>
    private void ShowAtRestNotice(QuanotroApp app, string vault, string key, uint count)
    {
        ShellStrings L = Strings;
        (string title, string body) = key switch
        {
            AtRestConverted => (
                L["vault.at_rest_converted_title", "스페이스를 새 암호화 형식으로 바꿨습니다"],
                L["vault.at_rest_converted_body",
                  "이 스페이스의 노트를 더 안전한 새 형식으로 다시 암호화했습니다. 이 스페이스 폴더를 iCloud Drive나 공유 폴더로 함께 여는 기기는 모두 최신 버전의 memost로 업데이트해야 합니다. 이전 버전은 변환된 노트를 열 수 없고, 스페이스를 여는 것부터 실패할 수 있습니다. 다른 기기와 동기화로만 연결된 기기는 영향을 받지 않습니다."]),
            AtRestLegacyFound => (
                L["vault.at_rest_legacy_found_title", "이전 형식으로 저장된 항목이 있습니다"],
                L["vault.at_rest_legacy_found_body", "이 스페이스는 새 암호화 형식으로 바뀌었지만, 이전 형식으로 저장된 항목 {count}개를 찾았습니다. 아직 업데이트하지 않은 기기가 이 폴더에 쓴 것일 수 있습니다. 이 항목은 지우지 않고 그대로 두었지만 지금은 열 수 없습니다. 내 기기가 쓴 것이 확실하면 변환하세요. 변환하면 지금 찾은 항목만 새 형식으로 바뀝니다.", ("count", count.ToString())]),
            AtRestLegacyManifest => (
                L["vault.at_rest_legacy_manifest_title", "스페이스의 노트 목록이 이전 형식입니다"],
                L["vault.at_rest_legacy_manifest_body", "이 스페이스의 노트 목록 파일이 이전 형식으로 다시 저장되어 있어 읽지 않았습니다. 이 기기에서 바꾼 내용은 이 기기에 안전하게 남아 있습니다. 이 기기의 목록으로 바꾸면 이전 형식 파일은 이 기기에 따로 보관되고, 그 파일에만 있던 변경은 반영되지 않습니다."]),
            _ => ("", ""),
        };
        if (title.Length == 0)
        {
            return;
        }
        Window win = NewModal(title, 460);
        StackPanel body_ = new() { Margin = new Thickness(20) };
        body_.Children.Add(Body(body));
        StackPanel row = ButtonRow();
        Button close = new()
        {
            Content = L["common.close", "닫기"],
            Padding = new Thickness(14, 4, 14, 4),
            IsCancel = true,
        };
        // Only the legacy-found and legacy-manifest notices get an action button. The converted
        // notice is informational, so Close becomes the default button.
        Button? action = key switch
        {
            AtRestLegacyFound => new Button { Content = L["vault.at_rest_legacy_convert", "변환"] },
            AtRestLegacyManifest => new Button { Content = L["vault.at_rest_legacy_manifest_replace", "이 기기의 목록으로 바꾸기"] },
            _ => null,
        };
        if (action != null)
        {
            close.Margin = new Thickness(0, 0, 8, 0);
            action.Padding = new Thickness(14, 4, 14, 4);
            row.Children.Add(close);
            row.Children.Add(action);
        }
        else
        {
            close.IsDefault = true;
            row.Children.Add(close);
        }
        body_.Children.Add(row);
        win.Content = body_;
        // Only the action button sets this. Closing by the Close button or Esc (IsCancel) leaves
        // it false, and no conversion runs.
        bool acted = false;
        close.Click += (_, _) => win.Close();
        if (action != null)
        {
            action.Click += (_, _) =>
            {
                acted = true;
                win.Close();
            };
        }
        // While the flag is set, PollAtRestNotice and its continuation refuse to open another
        // notice. The finally block resets it even if ShowDialog throws.
        _userModalUp = true;
        try
        {
            win.ShowDialog();
        }
        finally
        {
            _userModalUp = false;
        }
        // The converted notice is dismissed however the dialog was closed, and no further action
        // follows.
        if (key == AtRestConverted)
        {
            // 닫으면 공문을 지워 다시 알리지 않는다.
            _ = Task.Run(() =>
            {
                try
                {
                    app.DismissAtRestNotice();
                }
                catch
                {
                    // 닫기에 실패해 다시 뜰 수 있다. 스페이스는 이미 쓸 수 있으므로 안내만 남긴다.
                }
            });
            return;
        }
        if (!acted)
        {
            return;
        }
        // Replacing the manifest needs a second warning with Cancel as the default. Any answer but
        // OK aborts before the core is called.
        if (key == AtRestLegacyManifest
            && MessageBox.Show(this,
                   L["windows.at_rest_replace_confirm",
                     "이전 형식의 노트 목록 파일은 이 기기에 따로 보관되고, 그 파일에만 있던 변경은 반영되지 않습니다. 이 기기의 목록으로 바꿀까요?"],
                   title, MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK)
        {
            return;
        }
        // The conversion or replacement runs on a worker thread. Its exceptions are not caught
        // here and reach the continuation as a faulted task.
        _ = Task.Run(() =>
        {
            if (key == AtRestLegacyFound)
            {
                app.ConvertLateLegacy();
            }
            else
            {
                app.ReplaceLateLegacyManifest();
            }
        }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
        {
            // Forgets that this vault's notice was shown, but only if the vault is still active.
            // This happens whether or not the work failed.
            if (vault == _activeVaultId)
            {
                _atRestShown.Remove(vault);
            }
            if (t.IsFaulted && !TearingDown)
            {
                // Shows the innermost exception message, unless the window is tearing down.
                MessageBox.Show(this, t.Exception?.GetBaseException().Message ?? "", title,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }));
    }

    /// <summary>
    /// Raised at the end of every RefreshBackupAsync and when a space's backup run starts.
    /// </summary>
    internal event Action? BackupStateChanged;

    internal string? BackupFolderError { get; private set; }

    internal string? BackupRunMessage { get; private set; }

    /// <summary>
    /// The backup settings methods use _pending through the null-forgiving operator, so they rely
    /// on it being set before they are called.
    /// </summary>
    private QuanotroApp BackupConfigApp => _pending!;

    internal QuanotroApp? PendingApp => _pending;

    internal QuanotroVaults Vaults => _vaults;

    /// 백업 자격. 어느 계정이든 이용 권한이 살아 있으면 된다(로그인 상태와 별개).
    internal bool BackupEntitled => AccountsNow.Accounts.Any(a => a.Entitled);

    /// 스페이스 표시 이름을 읽을 수 없으면 null. 호출자는 기본 표시 이름이나 ID로 바꾸지 않고
    /// 명시적으로 실패해야 한다.
    internal string? BackupSpaceName(string vaultId)
    {
        // Returns null when the registry has no entry for the id, as the contract above requires.
        VaultEntryFfi? r = RegistryEntry(vaultId);
        return r == null ? null : VaultDisplayName(r);
    }

    /// 백업 화면이 스냅샷을 만들지 않고도 이름을 갱신할 수 있도록 레지스트리를 그대로 드러낸다.
    internal IReadOnlyList<VaultEntryFfi> BackupRegistry => _registry;

    /// 세션이 열린 스페이스인지.
    internal bool BackupSpaceOpen(string vaultId) => _sessions.ContainsKey(vaultId);

    internal static string BackupBasePath => DefaultBasePath;

    internal string BackupDeviceLabel => DeviceDisplayName;

    internal static string BackupAppVersion
    {
        get
        {
            (string core, string detail) = UpdateChecker.CurrentVersion();
            // Example: core "X" with detail "Y" gives "X (Y)". An empty detail gives just "X".
            return detail.Length > 0 ? $"{core} ({detail})" : core;
        }
    }

    internal string CopyBusyText()
    {
        // BackupRules picks one key from the four busy counters. Any key not matched here falls
        // through to the copy-to-another-space text.
        string key = BackupRules.CopyBusyKey(_backupRunsRunning, _backupRestoresRunning, _snapshotsRunning, _vaultCopiesRunning);
        return key switch
        {
            "backup.running" => Strings["backup.running", "백업하는 중…"],
            "backup.restore_running" => Strings["backup.restore_running", "복원하는 중…"],
            "snapshot.creating" => Strings["snapshot.creating", "스냅샷을 만드는 중…"],
            _ => Strings["sidebar.copy_to_vault_progress", "다른 스페이스로 복사하는 중…"],
        };
    }

    /// <summary>
    /// Polls every 200 ms with no timeout. It returns at once when no backup run is in flight.
    /// </summary>
    internal async Task WaitForBackupRunsAsync()
    {
        while (_backupRunsRunning > 0)
        {
            await Task.Delay(200);
        }
    }

    internal void QueueAfterSettings(Func<Task> work) => _afterSettings.Add(work);

    /// <summary>
    /// Drains the queue in FIFO order. Each item is removed before it is awaited, so work queued
    /// during an await still runs in this drain. A failing item shows a warning and does not stop
    /// the rest.
    /// </summary>
    private async Task RunAfterSettingsQueue()
    {
        while (_afterSettings.Count > 0)
        {
            Func<Task> next = _afterSettings[0];
            _afterSettings.RemoveAt(0);
            try
            {
                await next();
            }
            catch (Exception e)
            {
                MessageBox.Show(this, ErrorText(e), Strings["settings.tab_backup", "백업"],
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }

    /// <summary>
    /// Reads the app, space paths and base path on the UI thread, then fetches prefs, per-space
    /// status and the destination check on a worker thread. On failure the previous values are
    /// kept, but the banner update and BackupStateChanged still run.
    /// </summary>
    internal async Task RefreshBackupAsync()
    {
        QuanotroApp app = BackupConfigApp;
        VaultPathFfi[] spaces = RegisteredVaultPaths();
        string basePath = DefaultBasePath;
        try
        {
            (BackupPrefsFfi prefs, List<BackupSpaceStatusFfi> statuses, string? folderError) = await Task.Run(() =>
            {
                BackupPrefsFfi p = app.BackupPrefs();
                List<BackupSpaceStatusFfi> s = app.BackupStatus(spaces).ToList();
                // The destination is only checked when one is configured. An empty dest leaves
                // BackupFolderError null.
                string? e = p.dest.Length == 0 ? null : app.BackupCheckDestination(p.dest, basePath, spaces);
                return (p, s, e);
            });
            BackupPrefsNow = prefs;
            BackupStatusesNow = statuses;
            BackupFolderError = folderError;
        }
        catch
        {
        }
        UpdateBackupBanner();
        BackupStateChanged?.Invoke();
    }

    /// <summary>
    /// Checks the destination before saving anything. A non-null check result is returned as the
    /// error key, and prefs stay unchanged. Enabled and retention are carried over from the current
    /// prefs. The method always refreshes before returning the key, which is null on success.
    /// </summary>
    internal async Task<string?> SetBackupFolderAsync(string dest)
    {
        QuanotroApp app = BackupConfigApp;
        VaultPathFfi[] spaces = RegisteredVaultPaths();
        string basePath = DefaultBasePath;
        BackupPrefsFfi prefs = BackupPrefsNow;
        string? key;
        try
        {
            key = await Task.Run(() =>
            {
                string? e = app.BackupCheckDestination(dest, basePath, spaces);
                if (e != null)
                {
                    return e;
                }
                app.BackupSetPrefs(prefs.enabled, dest, prefs.retentionDays, basePath, spaces);
                return null;
            });
        }
        catch (QuanotroException.Other e)
        {
            // The core's message is used as the localisation key. Any other exception maps to the
            // generic backup-failed key.
            key = e.msg;
        }
        catch (Exception)
        {
            key = "error.backup_failed";
        }
        await RefreshBackupAsync();
        return key;
    }

    internal async Task<string?> SetBackupEnabledAsync(bool on)
    {
        QuanotroApp app = BackupConfigApp;
        VaultPathFfi[] spaces = RegisteredVaultPaths();
        string basePath = DefaultBasePath;
        BackupPrefsFfi prefs = BackupPrefsNow;
        string? key = null;
        try
        {
            await Task.Run(() => app.BackupSetPrefs(on, prefs.dest, prefs.retentionDays, basePath, spaces));
        }
        catch (QuanotroException.Other e)
        {
            key = e.msg;
        }
        catch (Exception)
        {
            key = "error.backup_failed";
        }
        await RefreshBackupAsync();
        // A successful switch-on starts a tick at once instead of waiting for the timer.
        if (on && key == null)
        {
            _ = BackupTickAsync();
        }
        return key;
    }

    /// <summary>
    /// Errors are swallowed, and the refresh afterwards shows whatever retention the core actually
    /// stored.
    /// </summary>
    internal async Task SetBackupRetentionAsync(uint days)
    {
        QuanotroApp app = BackupConfigApp;
        VaultPathFfi[] spaces = RegisteredVaultPaths();
        string basePath = DefaultBasePath;
        BackupPrefsFfi prefs = BackupPrefsNow; // 보관 기간만 바꾸고 켬/끔·폴더는 보존
        try
        {
            await Task.Run(() => app.BackupSetPrefs(prefs.enabled, prefs.dest, days, basePath, spaces));
        }
        catch
        {
        }
        await RefreshBackupAsync();
    }

    /// <summary>
    /// Does nothing without a destination. Open spaces get a full run, and the first error key is
    /// kept in BackupRunMessage. Locked spaces go through BackupNoteLocked, and their failures are
    /// ignored so the loop continues.
    /// </summary>
    internal async Task BackupRunNowAsync()
    {
        BackupRunMessage = null;
        if (BackupPrefsNow.dest.Length == 0)
        {
            return;
        }
        QuanotroApp app = BackupConfigApp;
        // Iterating a copy keeps registry changes made during the awaits from breaking the loop.
        foreach (VaultEntryFfi r in _registry.ToList())
        {
            if (r.vaultId.Length == 0)
            {
                continue;
            }
            VaultSession? session = SessionFor(r.vaultId);
            if (session != null)
            {
                string? text = await RunBackupFor(session);
                if (text != null && BackupRunMessage == null)
                {
                    BackupRunMessage = text;
                }
                continue;
            }
            string id = r.vaultId;
            try
            {
                await Task.Run(() => app.BackupNoteLocked(id));
            }
            catch
            {
                // 잠긴 스페이스가 지점을 못 잇지 않게 무시.
            }
        }
        await RefreshBackupAsync();
    }

    /// 한 스페이스를 백업한다. 실패하면 오류 키를, 이미 도는 중이거나 끝났으면 null을 돌려준다.
    private async Task<string?> RunBackupFor(VaultSession session)
    {
        // A second request for a space that is already running returns null without starting
        // another run.
        if (BackupRunningIds.Contains(session.VaultId))
        {
            return null;
        }
        QuanotroApp app = session.App;
        string label = BackupDeviceLabel;
        string basePath = DefaultBasePath;
        VaultPathFfi[] spaces = RegisteredVaultPaths();
        string version = BackupAppVersion;
        // Both counters and the id set go up together before the await and come down in finally.
        // CopyBusyText and WaitForBackupRunsAsync therefore see the run until it ends, even when
        // it fails.
        _vaultCopiesRunning++;
        _backupRunsRunning++;
        BackupRunningIds.Add(session.VaultId);
        _viCopyStateChanged?.Invoke();
        BackupStateChanged?.Invoke();
        try
        {
            await Task.Run(() => app.BackupRunNow(label, basePath, spaces, version));
            return null;
        }
        catch (QuanotroException.Other e)
        {
            return e.msg;
        }
        catch (QuanotroException.Locked)
        {
            return null; // 그 사이 잠겼으면 건너뛴다
        }
        catch (Exception)
        {
            return "error.backup_failed";
        }
        finally
        {
            BackupRunningIds.Remove(session.VaultId);
            _backupRunsRunning--;
            _vaultCopiesRunning--;
            _viCopyStateChanged?.Invoke();
            // Refreshes after every run, whatever its outcome, so statuses and BackupStateChanged
            // reflect it.
            await RefreshBackupAsync();
        }
    }

    /// <summary>
    /// Calling this again has no effect while a timer exists. The first tick fires after 2 minutes
    /// and then every 10 minutes. Example: a start at minute 0 gives ticks at 2, 12 and 22.
    /// </summary>
    private void StartBackupSchedule()
    {
        if (_backupTimer != null)
        {
            return;
        }
        _ = RefreshBackupAsync();
        _backupTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2 * 60) };
        _backupTimer.Tick += (_, _) =>
        {
            // Marks the schedule as live, which BackupSpaceUnlocked checks before starting a tick
            // on unlock.
            _backupScheduleStarted = true;
            _backupTimer.Interval = TimeSpan.FromSeconds(10 * 60);
            _ = BackupTickAsync();
        };
        _backupTimer.Start();
        Microsoft.Win32.SystemEvents.PowerModeChanged += OnBackupPowerModeChanged;
    }

    private void StopBackupSchedule()
    {
        _backupTimer?.Stop();
        _backupResumeTimer?.Stop();
        Microsoft.Win32.SystemEvents.PowerModeChanged -= OnBackupPowerModeChanged;
    }

    /// <summary>
    /// Ignores every power mode except Resume. The timer is created through the dispatcher so it
    /// runs on the window's thread. Each resume replaces any pending resume timer, so quick
    /// repeated resumes give one tick 2 minutes after the last.
    /// </summary>
    private void OnBackupPowerModeChanged(object? sender, Microsoft.Win32.PowerModeChangedEventArgs e)
    {
        if (e.Mode != Microsoft.Win32.PowerModes.Resume)
        {
            return;
        }
        // 복귀 직후가 아니라 잠시 뒤에 한 번 더 시도.
        _ = Dispatcher.BeginInvoke(() =>
        {
            _backupResumeTimer?.Stop();
            _backupResumeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2 * 60) };
            _backupResumeTimer.Tick += (_, _) =>
            {
                // Stopping inside the tick makes this a one-shot retry.
                _backupResumeTimer.Stop();
                _ = BackupTickAsync();
            };
            _backupResumeTimer.Start();
        });
    }

    /// <summary>
    /// Unlocking triggers a tick only after the schedule's first tick has fired. Before that,
    /// unlocking starts nothing here.
    /// </summary>
    internal void BackupSpaceUnlocked(string vaultId)
    {
        if (_backupScheduleStarted)
        {
            _ = BackupTickAsync();
        }
    }
}
