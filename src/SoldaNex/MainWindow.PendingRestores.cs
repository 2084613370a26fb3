/*
 * Restores backed-up vaults after sign-in and reports autosave problems. Signing in loads the
 * backup list, and the addable rows are queued as pending restores that appear as dashed sidebar
 * tiles. A prompt loop then opens one dialog per queued restore and switches to each vault that
 * comes back live. FinishRestore builds the joining vault, hands its app to the vault set,
 * registers a session, applies best-effort settings, starts sync and pushes an account backup.
 * _restoreGen lets awaited work drop stale results, and _restorePromptUp and _userModalUp stop
 * dialogs from stacking. Failed autosaves collect in a banner, and open notes get their edit
 * rights re-read and applied only while the active app is unchanged.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

using Brushes = System.Windows.Media.Brushes;
using Cursors = System.Windows.Input.Cursors;
using FontFamily = System.Windows.Media.FontFamily;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using MessageBox = System.Windows.MessageBox;
using StringComparison = System.StringComparison;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // Platform tag recorded with the identity a restored vault adopts.
    internal const string PlatformTag = "windows";

    /// <summary>
    /// While set, RunRestorePrompts returns at once and leaves the queue untouched.
    /// </summary>
    private bool _orgJoinRunning;

    private bool _restorePromptUp;
    private string? _restoreError;
    private bool _loginBusy;
    private long? _otherDevices;
    /// <summary>
    /// Captured before each await; if the value differs afterwards, the restore screen has moved on
    /// and the result is discarded.
    /// </summary>
    private int _restoreGen;
    /// <summary>
    /// Blocks re-entry into JoinOrgFromRestore. The failed flag is set only when a reconcile joined
    /// nothing.
    /// </summary>
    private bool _restoreOrgBusy;
    private bool _restoreOrgFailed;
    /// <summary>
    /// The prompt loop refuses to start unless this is Idle.
    /// </summary>
    private JoinPhase _joinPhase = JoinPhase.Idle;

    /// <summary>
    /// True while a shell-raised modal is open. Gates the queued restore
    /// prompt: it must not raise a second dialog over any modal.
    /// </summary>
    private bool _userModalUp;

    // The sidebar's shared tile geometry. A pending restore projects into this
    // same tile.
    private const double TileSide = 28;

    private async Task JoinOrgFromRestore()
    {
        // A second call during a running reconcile is ignored rather than queued.
        if (_restoreOrgBusy) return;
        var gen = _restoreGen;
        _restoreOrgFailed = false;
        _restoreOrgBusy = true;
        _restoreError = null;
        BuildRestoreScreen();
        // Read before the await so the add-vault flow is closed only if it was open when the join
        // began.
        var hadWorkspace = _addingVault;

        int joined;
        try
        {
            joined = await OrgReconcile(_accountEmail);
        }
        finally
        {
            // Cleared even when OrgReconcile throws; that exception then reaches the caller
            // without _restoreOrgFailed being set.
            _restoreOrgBusy = false;
        }

        if (gen != _restoreGen) return;
        // Any positive count counts as success; zero falls through to the failure path.
        if (joined > 0)
        {
            if (hadWorkspace)
                EndAddVault();
            return;
        }

        // Only registry entries with a nonempty path are scanned, off the UI thread, so the
        // rebuilt screen sees the current registered phrases.
        var paths = _registry.Where(e => e.path.Length > 0).Select(e => e.path).ToArray();
        _registeredPhrases = await Task.Run(() => RegisteredVaultPhrases(paths));
        if (gen != _restoreGen) return;
        _restoreOrgFailed = true;
        BuildRestoreScreen();
    }

    /// <summary>
    /// Keeps _restoreRows order and only rows whose RowStateOf is Available.
    /// </summary>
    private List<BackupRow> AddableRows() =>
        _restoreRows.Where(r => RowStateOf(r.Phrase) == RestoreRowState.Available).ToList();

    private async Task SignInForRestore(int gen, string email, string password)
    {
        // Busy, an email that does not normalize, or an empty password all return silently with no
        // error shown.
        if (_loginBusy || NormalizedEmail(email) is null || password.Length == 0) return;
        _restoreError = null;
        _loginBusy = true;
        BuildRestoreScreen();

        var app = _app;
        // Both are taken before the login so AccountAdded can compare against the earlier account
        // state.
        var wasFirst = AccountsNow.Accounts.Count == 0;
        var before = EffectiveAccountsSnapshot();
        try
        {
            // Pending settings writes go out before the login call, and the settings are read back
            // after it.
            _settings.FlushWrites();
            var json = await Task.Run(() => app.ProLogin(email, password));
            _settings.Reload();
            // Runs before the generation check, so the account is recorded even when the screen
            // has since changed.
            AccountAdded(NormalizedEmail(email) ?? email, before, wasFirst);
            if (gen != _restoreGen) return;

            // The login reply carries the profile at the top level.
            var o = JsonNode.Parse(json)?.AsObject();
            // Yields null for a missing key or a non-string value.
            string? Str(string key) =>
                o?[key] is JsonValue v && v.TryGetValue(out string? s) ? s : null;

            _accountEmail = Str("email");
            _accountName = Str("name");
            _otherDevices = null;
            // A non-numeric other_devices is ignored and leaves the count null.
            try
            {
                if (o?["other_devices"] is JsonValue devices)
                    _otherDevices = devices.GetValue<long>();
            }
            catch
            {
            }

            // Cleared before loading the list so the list screen is not drawn as busy.
            _loginBusy = false;
            await LoadRestoreRows(gen);
        }
        catch (Exception exc)
        {
            // A failure from a superseded sign-in is dropped without touching the screen.
            if (gen != _restoreGen) return;
            _loginBusy = false;
            _restoreError = ErrorText(exc);
            BuildRestoreScreen();
        }
    }

    private void AddRestoresToRail()
    {
        // The cap covers registered vaults with an id plus already queued restores. With 5
        // registered and 1 queued, room is 2, so only the first two addable rows are queued.
        const int limit = 8;
        var registered = _registry.Count(e => e.vaultId.Length > 0);
        var room = limit - registered - _pendingRestores.Count;
        // When the rail is full, nothing is queued and the limit message is shown instead.
        if (room <= 0)
        {
            _restoreError = Strings["restore.limit", "", ("count", limit.ToString())];
            BuildRestoreScreen();
            return;
        }

        _restoreError = null;
        _pendingRestoreBase = _restoreBase;
        foreach (var row in AddableRows().Take(room))
            _pendingRestores.Add(new PendingRestore(row.VaultId, row.Name, row.Phrase, row.Icon, row.Color, _accountEmail));

        // Taken from the whole queue, so it may be an older pending restore rather than one from
        // this batch.
        var first = _pendingRestores.FirstOrDefault();
        if (_addingVault)
            EndAddVault();
        else
            ShowStartRoute(StartRoute.Welcome);
        RebuildRails();

        if (first is not null)
            Dispatcher.BeginInvoke(new Action(() => _ = RunRestorePrompts(first)), DispatcherPriority.ApplicationIdle);
    }

    // Walks the queued restores one dialog at a time, oldest first.
    internal async Task RunRestorePrompts(PendingRestore first)
    {
        // These guards make a tile click a no-op while the loop or a join is running.
        if (_restorePromptUp || TearingDown) return;
        if (_joinPhase != JoinPhase.Idle) return;
        if (_orgJoinRunning) return;

        _restorePromptUp = true;
        try
        {
            var next = first;
            while (next is not null)
            {
                // If some other modal is already up, the loop stops and the rest stay queued as
                // tiles.
                if (_userModalUp) return;
                _userModalUp = true;
                string? liveId;
                try
                {
                    liveId = ShowRestorePendingDialog(next);
                }
                finally
                {
                    _userModalUp = false;
                }

                // A null result ends the whole loop; remaining restores wait for a tile click.
                if (liveId is null) return;
                try
                {
                    await SwitchTo(liveId);
                    BringUpBackgroundSessions();
                }
                catch (Exception exc)
                {
                    // A failed switch is reported and the loop moves on to the next queued
                    // restore.
                    MessageBox.Show(this, ErrorText(exc), Strings["welcome.restore", "로그인해서 모든 저장소 열기"],
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                // FinishRestore removes the restored entry, so the head of the queue advances.
                next = _pendingRestores.FirstOrDefault();
            }
        }
        finally
        {
            _restorePromptUp = false;
        }
    }

    private async Task<string> FinishRestore(PendingRestore pending, string path, string password, string name,
        string email, bool remember, bool orgVault = false, string? account = null)
    {
        var s = Strings;
        var app = _pending;
        // Only these three target states refuse; any other value, including null, proceeds.
        var target = SafeProbe(() => app.VaultInspectJoinTargetForGrant(path));
        if (target is "same_group" or "other_group" or "not_empty")
            throw new RestoreRefused(s[target == "same_group" ? "restore.same_group_here" : "restore.other_group", ""]);

        try
        {
            // Any running join is stopped first, and its errors are ignored.
            app.JoinStop();
        }
        catch
        {
        }

        await Task.Run(() =>
        {
            Directory.CreateDirectory(path);
            app.CreateJoiningVault(path, password, pending.Phrase);
        });

        var id = SafeStr(() => app.VaultId());
        // An empty id after creation is reported as a locked vault.
        if (string.IsNullOrEmpty(id))
            throw new QuanotroException.Locked();

        // The adopted app leaves the pending slot; a fresh one takes its place.
        void ReplacePending()
        {
            // The pending slot always gets a fresh app. It also becomes _app, with settings
            // rebound, only when no session is active.
            _pending = WithIndexBase(new QuanotroApp(_configDir));
            if (ActiveSession is null)
            {
                _app = _pending;
                _settings.Rebind(_app);
            }
        }

        try
        {
            // If adoption fails, the app is locked and the pending slot replaced before
            // rethrowing, so the failed app never stays pending.
            _vaults.Adopt(id, app);
        }
        catch
        {
            try
            {
                app.Lock();
            }
            catch
            {
            }

            ReplacePending();
            throw;
        }

        ReplacePending();

        var session = new VaultSession(id, path, app);
        _sessions[id] = session;
        // Every queued entry with this VaultId is removed, including duplicates.
        _pendingRestores.RemoveAll(r => r.VaultId == pending.VaultId);
        ReloadRegistry();

        var entry = RegistryEntry(id);
        // The registry path is corrected only when it differs from the path the vault was actually
        // created at.
        if (entry is not null && !SamePath(entry.path, path))
            try
            {
                _vaults.SetPath(id, path, "path", null);
            }
            catch
            {
            }

        // These best-effort steps each swallow their own failure, so none of them aborts a restore
        // that has already been adopted.
        try
        {
            app.VaultRestoreApplyDefaults(id);
        }
        catch
        {
        }

        if (remember)
            try
            {
                app.RememberPassword(password);
            }
            catch
            {
            }

        if (!string.IsNullOrEmpty(account))
            try
            {
                app.VaultSetAccount(id, account);
            }
            catch
            {
            }

        if (orgVault)
            try
            {
                app.SetOrgVault(id, true);
            }
            catch
            {
            }

        // Sync starts before identity adoption, so adoption runs with sync already active.
        StartSessionSync(session);

        var deviceName = DeviceDisplayName;
        try
        {
            await Task.Run(() => app.VaultAdoptIdentity(name, email, deviceName, PlatformTag));
        }
        catch
        {
        }

        try
        {
            _vaults.TouchOpened(id);
        }
        catch
        {
        }

        // An empty password marks the vault as device-wrapped before its security state is
        // refreshed.
        if (password.Length == 0)
            _deviceWrappedIds.Add(id);
        RefreshSecurity(id);

        try
        {
            // Empty icon or color strings are passed as null.
            _vaults.SetAppearance(id, null,
                pending.Icon.Length > 0 ? pending.Icon : null,
                pending.Color.Length > 0 ? pending.Color : null);
        }
        catch
        {
        }

        // Paths and the current _app are captured now; the push runs fire-and-forget and falls
        // back to the default account email.
        var paths = RegisteredVaultPaths();
        var device = _app;
        var pushAccount = !string.IsNullOrEmpty(account) ? account : AccountsNow.DefaultEmail;
        _ = Task.Run(() =>
        {
            try
            {
                device.AccountBackupPush(pushAccount, paths);
            }
            catch
            {
            }
        });

        NotifyAccountsChanged();
        ReloadRegistry();
        CleanUpDefaultVaultDirIfUnused(path);
        return id;
    }

    // A queued restore's rail tile: a dashed ring with a download badge.
    private FrameworkElement BuildPendingTile(PendingRestore pending)
    {
        var s = Strings;
        // An unnamed vault uses the localized fallback name in the tooltip and accessible name.
        var name = pending.Name.Length > 0 ? pending.Name : s["sidebar.vault_unnamed", "이름 없는 저장소"];
        var tip = name + " — " + s["restore.pending_tile", "가져올 저장소"];

        var tile = new Grid
        {
            Width = TileSide,
            Height = TileSide,
            Margin = new Thickness(0, 0, 6, 0),
            Cursor = Cursors.Hand,
            Background = Brushes.Transparent,
            ToolTip = tip,
        };
        AutomationProperties_SetName(tile, tip);

        tile.Children.Add(new Ellipse
        {
            Stroke = Brushes.Gray,
            StrokeThickness = 1,
            StrokeDashArray = new DoubleCollection { 3, 3 },
        });

        // Icons with the lucide: prefix are not drawn as text; the tile shows the uppercased first
        // letter of the name, or "?" when there is no name.
        var icon = pending.Icon.Trim();
        tile.Children.Add(new TextBlock
        {
            Text = icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal)
                ? icon
                : name.Length > 0 ? char.ToUpper(name[0]).ToString() : "?",
            FontSize = 12,
            Foreground = Brushes.Gray,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false,
        });

        // Negative margins make the badge overhang the tile's bottom-right corner.
        tile.Children.Add(new Border
        {
            Width = 12,
            Height = 12,
            CornerRadius = new CornerRadius(6),
            Background = Brushes.Gray,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, -3, -3),
            IsHitTestVisible = false,
            Child = new TextBlock
            {
                Text = "\uE896",
                FontFamily = new FontFamily("Segoe MDL2 Assets"),
                FontSize = 7,
                Foreground = Brushes.White,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        });

        tile.MouseLeftButtonUp += (_, e) =>
        {
            // Marked handled so the click does not also reach the rail behind the tile.
            e.Handled = true;
            _ = RunRestorePrompts(pending);
        };
        return tile;
    }

    private void OnAutosaveFailed(PanelHost host, string docId, Exception ex)
    {
        if (TearingDown) return;
        // With a title, the entry reads as the quoted title plus the error; otherwise it is the
        // bare error. A later failure replaces the earlier entry for the same note.
        var title = ResolveDocMeta(docId)?.title;
        var error = ErrorText(ex);
        _failedSaves[docId] = string.IsNullOrWhiteSpace(title) ? error : "‘" + title + "’ — " + error;
        ShowFailedSaves();
        // Only the host currently showing that note re-checks its permission.
        if (host.CurrentDocId == docId)
            host.RefreshPermission();
    }

    private void OnAutosaveSucceeded(string docId)
    {
        // A success clears only that note's entry and redraws only if one existed.
        if (_failedSaves.Remove(docId))
            ShowFailedSaves();
    }

    // The banner lists the three most recent failures.
    private void ShowFailedSaves()
    {
        // With no failures the banner is collapsed.
        if (_failedSaves.Count == 0)
        {
            SaveFailedBanner.Visibility = Visibility.Collapsed;
            return;
        }

        var title = Strings["editor.autosave_failed_title", "자동 저장 실패"];
        // At most three entries appear after the title, one per line.
        SaveFailedText.Text = title + " · " + string.Join("\n", _failedSaves.Values.TakeLast(3));
        SaveFailedBanner.Visibility = Visibility.Visible;
    }

    private void SaveFailedBanner_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // Clicking dismisses every recorded failure at once.
        _failedSaves.Clear();
        ShowFailedSaves();
    }

    private async void RefreshOpenNotePermissions()
    {
        var app = _app;
        if (app is null) return;
        // Each distinct open note is checked once, even when several hosts show it.
        var ids = _hosts.Select(h => h.CurrentDocId).OfType<string>().Distinct().ToList();
        if (ids.Count == 0) return;

        Dictionary<string, bool> access;
        try
        {
            access = await CoreWrites.RunAsync(() =>
            {
                var result = new Dictionary<string, bool>();
                foreach (var id in ids)
                    try
                    {
                        // A note whose access check throws is left out, so its hosts keep their
                        // current permission.
                        result[id] = app.DocAccess(id).canEdit;
                    }
                    catch
                    {
                    }

                return result;
            });
        }
        catch
        {
            // If the whole batch fails, no host is changed.
            return;
        }

        // The active app changed while the check ran.
        if (!ReferenceEquals(app, _app)) return;
        // Hosts whose note has no result keep their existing permission.
        foreach (var host in _hosts)
        {
            var docId = host.CurrentDocId;
            if (docId is not null && access.TryGetValue(docId, out var canEdit))
                host.ApplyPermission(canEdit);
        }
    }
}
