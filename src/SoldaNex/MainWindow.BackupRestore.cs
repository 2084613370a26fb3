/*
 * Runs the periodic backup tick, restores backup snapshots into a new space or prepares spaces for
 * a restore over them, keeps one table host per database note mounted into panel slots, and polls
 * for deletions another device held back. Backup, restore and snapshot writing share counters and
 * flags (_backupRunsRunning, _vaultCopiesRunning, _snapshotWriting, _restoringIds). Each path
 * checks them before starting, so a backup tick stays out of the way while a copy, restore or lock
 * runs. BeginSnapshotRestore marks restoring ids, and EndSnapshotRestore or
 * AfterSnapshotRestoreAsync clears them again. Database hosts are cached per database id and
 * reloaded lazily by comparing a per-host generation stamp with _vaultGen, which ApplyDatabaseIds
 * bumps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // ---- 자동 백업

    /// 닫힌 스페이스의 본문 백업과 열린 스페이스의 자동 백업을 한 틱으로.
    internal async Task BackupTickAsync()
    {
        // _backupLooking makes ticks non-reentrant: a tick that arrives while an earlier one is
        // still awaiting returns at once instead of planning a second set of runs.
        if (_backupLooking || TearingDown) return;
        _backupLooking = true;
        try
        {
            // Status is refreshed first so the plan below works from current results.
            await RefreshBackupAsync();
            var prefs = BackupPrefsNow;
            // busy folds every competing operation into one flag: any running backup or copy, a
            // snapshot being written, any space being restored, or a lock in progress. folderSet
            // is false when the destination is empty or the folder has an error.
            var tick = new BackupTick(
                Enabled: prefs.enabled,
                FolderOk: prefs.dest.Length > 0 && BackupFolderError == null,
                Busy: _backupRunsRunning > 0 || _vaultCopiesRunning > 0
                   || _snapshotWriting || _restoringIds.Count > 0 || LockRunning,
                BatterySaver: NativeIdle.BatterySaverOn(),
                AppActive: Application.Current.Windows.OfType<Window>().Any(w => w.IsActive),
                IdleSeconds: NativeIdle.SecondsSinceInput());

            // A copy of the open session keys, so the set handed to Plan cannot change during the
            // awaits below.
            var opened = new HashSet<string>(_sessions.Keys);
            var (run, noteLocked) = BackupRules.Plan(tick, BackupStatusesNow, opened);

            var app = BackupConfigApp;
            foreach (var id in noteLocked)             // 닫힌 스페이스의 본문 백업
            {
                // Locked-note backups run off the UI thread one at a time, and a failure for one
                // id is swallowed so the remaining ids still get their turn.
                try { await Task.Run(() => { app.BackupNoteLocked(id); }); }
                catch { /* 백업 안 만듦 */ }
            }
            foreach (var vaultId in run)
            {
                // Conditions are checked again between runs because each await lets a teardown,
                // snapshot write or restore begin; the remaining runs are then dropped until a
                // later tick.
                if (TearingDown || _snapshotWriting || _restoringIds.Count > 0) break;
                // A space can close during an earlier await, so a missing session is skipped
                // rather than treated as an error.
                var s = SessionFor(vaultId);
                if (s != null) await RunBackupFor(s);
            }

            // A second refresh happens only when closed-space backups ran, so their results reach
            // the status list without waiting for another tick.
            if (noteLocked.Count > 0) await RefreshBackupAsync();
        }
        finally { _backupLooking = false; }
    }

    private void UpdateBackupBanner()
    {
        PlaceBackupNotice();
        // The texts are reset on every call, so a locale change shows up the next time the banner
        // is updated.
        BackupNoticeText.Text = Strings["backup.warn_banner",
            "자동 백업이 3일 넘게 성공하지 못했습니다."];
        BackupNoticeOpen.Content = Strings["backup.warn_open", "백업 설정 열기"];
        // The banner needs all three: backups enabled, at least one status with the warn flag, and
        // no dismissal; once closed it stays hidden for as long as _backupBannerDismissed stays
        // true.
        bool show = !_backupBannerDismissed && BackupPrefsNow.enabled
                 && BackupStatusesNow.Any(s => s.warn);
        BackupNoticeBar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
    }

    private void BackupNoticeClose_Click(object sender, RoutedEventArgs e)
    {
        _backupBannerDismissed = true;
        UpdateBackupBanner();
    }

    private void BackupNoticeOpen_Click(object sender, RoutedEventArgs e)
        => ShowSettings(false, false, true);

    // ---- 스냅샷 복원으로 들인 스페이스

    /// 새로 만든 핸들을 스페이스로 들이고 세션·목록에 올림.
    /// 들이기에 실패하면 핸들을 잠그고 예비 핸들을 새로 만든 뒤 다시 던짐.
    internal string AdoptInBackground(QuanotroApp app, string path)
    {
        // An empty or null id means the handle cannot be registered, so it is rejected before
        // _vaults is touched.
        string newId = SafeStr(() => app.VaultId());
        if (string.IsNullOrEmpty(newId))
            throw new InvalidOperationException("opened handle has no vault id");
        try
        {
            _vaults.Adopt(newId, app);
        }
        catch
        {
            // On failed adoption the handle is locked with errors ignored, _pending becomes a new
            // handle, and _app with the settings binding moves to it if _app was the failed
            // handle; then the original exception is rethrown.
            try { app.Lock(); } catch { }
            _pending = WithIndexBase(new QuanotroApp(_configDir));
            if (ReferenceEquals(_app, app)) { _app = _pending; _settings.Rebind(_app); }
            throw;
        }
        // After a successful adoption the handle belongs to the new space, so a new spare is made
        // for the next create or restore, and _app is rebound in the same way if it pointed at the
        // adopted handle.
        _pending = WithIndexBase(new QuanotroApp(_configDir));
        if (ReferenceEquals(_app, app)) { _app = _pending; _settings.Rebind(_app); }
        // The session is stored before ReloadRegistry, so SessionFor(newId) finds it from here on.
        _sessions[newId] = new VaultSession(newId, path, app);
        ReloadRegistry();
        return newId;
    }

    /// 스냅샷을 새 스페이스로 복원: 암호 검사 ⇒ 새 빈 폴더에 스페이스 만들기 ⇒ 들이기
    /// ⇒ 그 스페이스에 복원. 실패하면 들인 것을 되돌리고 폴더를 휴지통으로.
    internal async Task<string> RestoreBackupAsNewSpaceAsync(string dest, string deviceDir, string vaultId,
                                                             string point, string password, string name)
    {
        var s = Strings;
        // The cap is checked first, so no password check or folder creation happens when no space
        // can be added.
        if (VaultCapReached)
            throw new InvalidOperationException(s["error.vault_limit",
                "한 기기에 스페이스는 8개까지 추가할 수 있습니다."]);

        var cfg = BackupConfigApp;
        // The password is verified against the chosen point before any folder exists, so a wrong
        // password leaves nothing to clean up.
        bool pwOk = await Task.Run(() => cfg.BackupCheckPointPassword(dest, deviceDir, vaultId, point, password));
        if (!pwOk)
            throw new QuanotroException.Other("error.backup_wrong_password");

        // ValidVaultFolderName gives null for a name that cannot be used as a folder name.
        var folder = ValidVaultFolderName(name);
        if (folder == null)
            throw new InvalidOperationException(s["create.vault_name_invalid",
                "이 이름은 폴더 이름으로 쓸 수 없습니다."]);

        EnsureDefaultBaseDir();
        var baseDir = DefaultBasePath;
        // Existing names in the base folder are collected ignoring case, as Windows file names do;
        // if listing fails the set stays empty and UniqueFolderName works from that.
        var taken = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        try { foreach (var e in Directory.EnumerateFileSystemEntries(baseDir)) taken.Add(Path.GetFileName(e)); }
        catch { }
        string unique = BackupRules.UniqueFolderName(folder, taken);
        string path = Path.Combine(baseDir, unique);
        // The spare handle _pending becomes the new space's handle; AdoptInBackground then
        // replaces _pending with a fresh one.
        var app = _pending;

        // Folder creation, local vault creation, remembering the password and publishing the owner
        // key run off the UI thread in that order; an exception here propagates before any
        // adoption takes place.
        await Task.Run(() =>
        {
            Directory.CreateDirectory(path);
            app.CreateVaultLocal(path, password);
            app.RememberPassword(password);
            PublishOwnerKeyOfNewSpace(app, password);
        });

        string newId;
        try { newId = AdoptInBackground(app, path); }
        catch
        {
            // If adoption fails the new folder goes to the recycle bin and the adoption error is
            // rethrown; the recycle result is not checked on this path.
            RecycleFolder(path, out _);
            throw;
        }

        try
        {
            string home = s["sidebar.section_home", "홈"];
            // Both counters go up before the restore, so backup ticks report busy and
            // LockForSnapshotRestoreAsync refuses while this copy runs; the finally lowers them
            // even when the restore throws.
            _vaultCopiesRunning++;
            _backupRestoresRunning++;
            _viCopyStateChanged?.Invoke();
            try
            {
                await Task.Run(() =>
                    app.BackupRestorePoint(dest, deviceDir, vaultId, point, password, password, home));
            }
            finally
            {
                _backupRestoresRunning--;
                _vaultCopiesRunning--;
                _viCopyStateChanged?.Invoke();
            }

            // Sync starts only after the restore finished, and only if the session still exists.
            var putSession = SessionFor(newId);
            if (putSession != null) StartSessionSync(putSession);
            ReloadRegistry();
            return newId;
        }
        catch
        {
            // Any failure after adoption removes the space, with its errors ignored, and recycles
            // the folder; a failed recycle is thrown instead of the original exception, carrying
            // the folder error, otherwise the original is rethrown.
            try { await RemoveVault(newId); }
            catch { }
            if (!RecycleFolder(path, out var folderError))
                throw new InvalidOperationException(s["users.removed_cleanup_failed",
                    "휴지통으로 옮기지 못했습니다: {error}.",
                    ("error", folderError!)]);
            throw;
        }
    }

    /// <summary>
    /// Passes the current restoring set, so unlock decisions follow whatever BeginSnapshotRestore
    /// marked.
    /// </summary>
    internal bool RestoreUnlockAllowed(string vaultId)
        => BackupRules.UnlockAllowed(vaultId, _restoringIds);

    /// 복원 전 잠금: 도는 백업 실행을 기다리고, 복사가 돌고 있으면 거절한 뒤 잠근다.
    internal async Task LockForSnapshotRestoreAsync(IReadOnlyCollection<string> ids)
    {
        // There is nothing to lock when none of the ids has an open session.
        if (!ids.Any(_sessions.ContainsKey)) return;

        // Running backups are awaited, but a copy that is still running makes the call fail with
        // the copy-busy text instead.
        await WaitForBackupRunsAsync();
        if (_vaultCopiesRunning > 0)
            throw new InvalidOperationException(CopyBusyText());

        // The lock is started and then awaited, so the caller continues only after locking
        // completed.
        DoLock();
        await WaitForLockAsync();
    }

    /// 복원 중인 스페이스를 표시. EndSnapshotRestore와 짝을 이룸.
    internal void BeginSnapshotRestore(IEnumerable<string> ids)
    {
        // The set absorbs duplicate ids; from here on backup ticks report busy and the run loop
        // stops between runs.
        foreach (var id in ids) _restoringIds.Add(id);
        _settings.FlushWrites();            // 미뤄 둔 설정 저장을 먼저 다 씀
    }

    /// 복원·만들기 복사 수를 세고 상태 변경을 알림.
    internal void CountSnapshotRestore(bool start)
    { if (start) _vaultCopiesRunning++; else _vaultCopiesRunning--; _viCopyStateChanged?.Invoke(); }
    /// <summary>
    /// Starting also sets _snapshotWriting, which blocks backup ticks, and ending clears it; every
    /// start needs a matching end call, or the counters stay raised and backups stay busy.
    /// </summary>
    internal void CountSnapshotCreate(bool start)
    {
        if (start) { _vaultCopiesRunning++; _snapshotsRunning++; _snapshotWriting = true; }
        else { _snapshotsRunning--; _vaultCopiesRunning--; _snapshotWriting = false; }
        _viCopyStateChanged?.Invoke();
    }

    /// 스냅샷 쓰기 전에 도는 백업 실행이 끝나기를 기다림.
    internal async Task PrepareSnapshotWriteAsync()
    {
        // The flag is set before the wait, so a tick cannot start a new run while earlier ones
        // drain; CountSnapshotCreate(false) clears it again.
        _snapshotWriting = true;            // 새 백업 틱 차단
        await WaitForBackupRunsAsync();
    }

    internal void EndSnapshotRestore() => _restoringIds.Clear();

    /// 복원 뒤 설정·스페이스 목록·언어·사용자 표·백업 상태를 다시 채움.
    internal Task AfterSnapshotRestoreAsync(SnapshotRestoredFfi r, string localeBefore)
    {
        // A failing settings reload is ignored so the registry, locale and backup state are still
        // refreshed.
        try { _settings.Reload(); } catch { }
        ReloadRegistry();
        string locale = _settings.GetString("locale", "");
        // SetAppLocale runs only when the restored value differs from localeBefore, which includes
        // a change to or from the empty string.
        if (locale != localeBefore) SetAppLocale(locale);

        // Clearing here ends the restoring state that BeginSnapshotRestore began, just as
        // EndSnapshotRestore does.
        _restoringIds.Clear();
        NotifyAccountsChanged();            // 사용자·설정 편집기 표를 다시 채움
        // The returned task is the backup status refresh; everything before it runs synchronously.
        return RefreshBackupAsync();
    }

    internal string CurrentLocaleSetting => _settings.GetString("locale", "");

    // ---- 시작하기 화면의 복원 흐름
    private void WelcomeSnapshotRestore()
    {
        var dlg = new SnapshotRestoreDialog(this, Strings, fromSettings: false) { Owner = this };
        // _userModalUp makes the held-deletion poll skip while the dialog is open; the finally
        // resets it even if the dialog throws.
        _userModalUp = true;
        try { dlg.ShowDialog(); }
        finally { _userModalUp = false; }
        // Queued after-settings work runs only once the dialog has closed.
        RunAfterSettingsQueue();
    }

    /// 복원 결과를 한 목록으로 보여 주고 복원한 첫 스페이스로 전환.
    internal async Task ShowSnapshotRestoreSummary(SnapshotRestoredFfi r, IReadOnlyDictionary<string, string> names)
    {
        var s = Strings;
        // A missing string falls back to its key.
        var lines = BackupRules.RestoreSummary(r, names, key => s[key, key]);
        MessageBox.Show(this, string.Join("\n\n", lines),
            s["snapshot.restore_done_title", "복원을 마쳤습니다"],
            MessageBoxButton.OK,
            r.error == null ? MessageBoxImage.Information : MessageBoxImage.Warning);

        var first = r.spaces.FirstOrDefault();
        // There is nothing to switch to when no space came back.
        if (first != null) await SwitchTo(first.vaultId); // 복원한 첫 스페이스로 보냄
    }

    // ---- 데이터베이스 노트

    /// 데이터베이스 문서와 줄이 속한 데이터베이스 표를 바꾸고 세대를 올림.
    internal void ApplyDatabaseIds(IEnumerable<string> ids, Dictionary<string, string> rowDatabaseIds)
    {
        // The id set is refilled in place and the row map replaced by reference; cached hidden
        // meta is dropped, and bumping _vaultGen makes every database host stale for
        // IsDatabaseHostStale.
        _databaseIds.Clear();
        foreach (var id in ids) _databaseIds.Add(id);
        _rowDatabaseIds = rowDatabaseIds;
        _hiddenDocMeta.Clear();
        _vaultGen++;
    }

    internal bool IsDatabase(string id) => _databaseIds.Contains(id);

    /// 데이터베이스 본체 또는 한 줄에 속한 노트.
    private bool IsDatabaseDoc(string id) => IsDatabase(id) || RowDatabaseOf(id) != null;

    /// 트리에 없는 문서도 meta를 찾아 캐시에 둠.
    internal DocMeta? ResolveDocMeta(string id)
    {
        // Lookups go to tree meta first, then the hidden cache, then the app; a failed or null
        // fetch is cached as null, so an unknown id does not call the app again until the cache is
        // cleared.
        if (_docMeta.TryGetValue(id, out var m)) return m;
        if (_hiddenDocMeta.TryGetValue(id, out var h)) return h;
        DocMeta? fetched = null;
        try { fetched = _app.DocumentMeta(id); } catch { }
        _hiddenDocMeta[id] = fetched;               // 없음도 기록
        return fetched;
    }

    internal string? RowDatabaseOf(string docId)
        => _rowDatabaseIds.TryGetValue(docId, out var db) ? db : null;

    private string? RowDatabaseTitle(string docId)
    {
        var dbId = RowDatabaseOf(docId);
        // Gives null when the doc is not a row or its database's meta cannot be resolved.
        var meta = dbId != null ? ResolveDocMeta(dbId) : null;
        return meta == null ? null : TitleOr(meta.title);
    }

    /// 데이터베이스마다 하나의 표 호스트를 만들어 둠.
    private PanelHost DatabaseHost(string dbId)
    {
        // One host per database id is created on first use and reused across panels; the callbacks
        // capture dbId so focus and rename events know which table sent them.
        if (_databaseHosts.TryGetValue(dbId, out var existing)) return existing;
        var host = new PanelHost(_app, false, dbId, false)
        {
            OpenNoteRequested = OpenDatabaseRow,
            Focused = () => FocusDatabaseHost(dbId),
            DocPath = SheetPath,
            LinkAuthor = LinkAuthorName(),
            DefaultAuthor = _settings.GetString("default_author", ""),
            DocumentRenaming = SetOpenNoteTitle,
            DocumentRenamed = (docId, title) => OnDatabaseDocRenamed(docId, title, dbId),
            DatabaseChanged = OnDatabaseChanged,
            DatabaseCreated = _ => RefreshTree(),
            NotesAdopted = _ => RefreshTree(),
        };
        // A new host gets the current theme at once; later changes reach it through
        // ApplyThemeToDatabaseHosts.
        if (_themeCss != null) host.ApplyTheme(_themeCss);
        _databaseHosts[dbId] = host;
        return host;
    }

    /// 데이터베이스 표 안을 누르면 그 표가 든 패널에 포커스.
    private void FocusDatabaseHost(string dbId)
    {
        if (!_databaseHosts.TryGetValue(dbId, out var host)) return;
        // The first slot whose content panel holds this host's view gets focus; a host mounted
        // nowhere changes nothing.
        for (int i = 0; i < _slots.Count; i++)
        {
            if (((System.Windows.Controls.Panel)_slots[i].Content).Children.Contains(host.View))
            { FocusPanelIndex(i); return; }
        }
    }

    /// 패널 칸에 데이터베이스 표를 보이고 노트 뷰는 숨김.
    internal void MountDatabase(PanelSlot slot, string dbId)
    {
        var host = DatabaseHost(dbId);
        // alreadyVisible is read before the visibility changes below, so a table already showing
        // in this slot is not reloaded again.
        var alreadyVisible = host.View.Visibility == Visibility.Visible
                          && ((System.Windows.Controls.Panel)slot.Content).Children.Contains(host.View);
        // The slot's note view and any other database table in it are hidden, leaving one visible
        // view per slot.
        slot.Host.View.Visibility = Visibility.Collapsed;
        foreach (var other in _databaseHosts.Values)           // 패널당 표 하나
            if (!ReferenceEquals(other, host) && ((System.Windows.Controls.Panel)slot.Content).Children.Contains(other.View))
                other.View.Visibility = Visibility.Collapsed;
        if (!((System.Windows.Controls.Panel)slot.Content).Children.Contains(host.View))
        {
            // A WPF element can have only one parent, so the view leaves its previous Grid before
            // joining this slot; a table therefore shows in one slot at a time.
            if (host.View.Parent is Grid oldParent) oldParent.Children.Remove(host.View);
            ((System.Windows.Controls.Panel)slot.Content).Children.Add(host.View);
        }
        host.View.Visibility = Visibility.Visible;
        // Reloading and stamping happen only while the panel area is visible; otherwise the stamp
        // stays as it was and InitMountedDatabaseHosts catches up later.
        if (PanelsRoot.Visibility == Visibility.Visible)
        {
            if (!alreadyVisible && IsDatabaseHostStale(dbId)) host.Reload();
            _databaseHostGen[dbId] = _vaultGen;
        }
        InitDatabaseHostIfShown(host);
    }

    /// <summary>
    /// A host is stale when it has no stamp or its stamp differs from _vaultGen; for example, stamp
    /// 3 with _vaultGen 4 means a reload.
    /// </summary>
    private bool IsDatabaseHostStale(string dbId)
        => !_databaseHostGen.TryGetValue(dbId, out var gen) || gen != _vaultGen;

    /// 문서 데이터가 바뀌면 그 문서가 속한 데이터베이스 표를 새로 고침.
    internal void RefreshDatabaseFor(string docId)
    {
        if (_databaseHosts.Count == 0) return;
        // A database doc maps to itself and a row doc to its database; any other doc is ignored.
        var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
        if (dbId != null) RefreshDatabaseHost(dbId);
    }

    /// 바뀐 문서가 속한 데이터베이스 표를 새로 고침. 변경을 보낸 표는 건너뜀.
    private void OnDatabaseChanged(string docId, string? fromDatabaseId)
    {
        if (_databaseHosts.Count == 0) return;
        var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
        // The table that reported the change is skipped; a null fromDatabaseId never equals a
        // dbId, so the matching table is always refreshed.
        if (dbId != null && dbId != fromDatabaseId) RefreshDatabaseHost(dbId);
    }

    /// 보이는 표는 바로 새로 고치고, 숨은 표는 다음에 보일 때 새로 고치도록 표시.
    private void RefreshDatabaseHost(string dbId)
    {
        if (!_databaseHosts.TryGetValue(dbId, out var host)) return;
        // A hidden table loses its stamp instead of being reloaded, so IsDatabaseHostStale is true
        // for it and the next mount or InitMountedDatabaseHosts reloads it.
        if (host.View.Visibility == Visibility.Visible && PanelsRoot.Visibility == Visibility.Visible)
        { host.Reload(); _databaseHostGen[dbId] = _vaultGen; }
        else _databaseHostGen.Remove(dbId);
    }

    private IEnumerable<PanelHost> VisibleDatabaseHosts()
    {
        if (PanelsRoot.Visibility == Visibility.Visible)
            return _databaseHosts.Values.Where(h => h.View.Visibility == Visibility.Visible).ToList();
        return Enumerable.Empty<PanelHost>();
    }

    /// 보이는 데이터베이스 표만 새로 고침.
    internal void ReloadVisibleDatabaseHosts()
    {
        if (PanelsRoot.Visibility != Visibility.Visible) return;
        foreach (var (dbId, host) in _databaseHosts)
            if (host.View.Visibility == Visibility.Visible) { host.Reload(); _databaseHostGen[dbId] = _vaultGen; }
    }

    /// 패널 영역과 표가 보일 때만 초기화.
    private void InitDatabaseHostIfShown(PanelHost host)
    {
        if (PanelsRoot.Visibility == Visibility.Visible && host.View.Visibility == Visibility.Visible)
            host.InitAsync();
    }

    /// 붙어 있는 표 가운데 보이고 오래된 것은 새로 고치고, 보이는 것은 초기화.
    internal void InitMountedDatabaseHosts()
    {
        foreach (var (dbId, host) in _databaseHosts)
        {
            // Same rule as in MountDatabase: only a visible and stale host reloads and gets the
            // current stamp.
            if (PanelsRoot.Visibility == Visibility.Visible
                && host.View.Visibility == Visibility.Visible && IsDatabaseHostStale(dbId))
            { host.Reload(); _databaseHostGen[dbId] = _vaultGen; }
            InitDatabaseHostIfShown(host);
        }
    }

    /// 패널 칸의 데이터베이스 표를 숨기고 노트 뷰를 다시 보임.
    internal void UnmountDatabase(PanelSlot slot)
    {
        // Database views are hidden but stay attached, so MountDatabase can show them again
        // without moving them.
        foreach (var host in _databaseHosts.Values)
            if (((System.Windows.Controls.Panel)slot.Content).Children.Contains(host.View))
                host.View.Visibility = Visibility.Collapsed;
        slot.Host.View.Visibility = Visibility.Visible;
    }

    /// 열어 둔 데이터베이스 표를 모두 떼어 내고 정리.
    internal void DisposeDatabaseHosts()
    {
        // Views are detached from their Grid before Dispose, and all database bookkeeping is reset
        // to empty, so the next ApplyDatabaseIds starts fresh; every slot shows its note view
        // again.
        foreach (var host in _databaseHosts.Values)
        {
            if (host.View.Parent is Grid p) p.Children.Remove(host.View);
            host.Dispose();
        }
        _databaseHosts.Clear();
        _databaseHostGen.Clear();
        _databaseIds.Clear();
        _hiddenDocMeta.Clear();
        _rowDatabaseIds = new Dictionary<string, string>();
        foreach (var slot in _slots)
            slot.Host.View.Visibility = Visibility.Visible;
    }

    internal void ApplyThemeToDatabaseHosts(string css)
    {
        foreach (var host in _databaseHosts.Values) host.ApplyTheme(css);
    }

    /// 문자열 캐시를 비우고 언어를 다시 적용.
    internal void ApplyLocaleToDatabaseHosts()
    {
        foreach (var host in _databaseHosts.Values)
        {
            host.DropCachedStrings();
            host.ApplyLocale();
        }
    }

    internal void ApplyDatabaseSupportToAllHosts()
    {
        // Note hosts and database hosts both get the current default author before database
        // support is applied again.
        var defaultAuthor = _settings.GetString("default_author", "");
        foreach (var host in _hosts)
        {
            host.DefaultAuthor = defaultAuthor;
            host.ApplyDatabaseSupport();
        }
        foreach (var host in _databaseHosts.Values)
        {
            host.DefaultAuthor = defaultAuthor;
            host.ApplyDatabaseSupport();
        }
    }

    /// 기본 제목으로 데이터베이스를 만들고 바로 그 노트를 엶.
    internal async void CreateDatabaseCommand(string? folderId)
    {
        // Permission is checked first; a refusal shows the failure text without trying to create
        // anything.
        if (!CanAddIn(folderId))
        { ShowNoPermission(Strings["sidebar.new_database_failed", "새 데이터베이스 실패"]); return; }
        try
        {
            var name = Strings["database.default_title", "새 데이터베이스"];
            // Creation runs off the UI thread and the tree is refreshed before the note opens;
            // since the method is async void, the catch below is where any failure ends up.
            var doc = await Task.Run(() => _app.CreateDatabase(folderId, name));
            await RefreshTreeAsync();
            OpenNote(doc, true);
        }
        catch (Exception ex)
        { MessageBox.Show(this, DatabaseErrorText(ex), Strings["sidebar.new_database_failed", "새 데이터베이스 실패"]); }
    }

    /// 표의 줄을 노트로 엶.
    private void OpenDatabaseRow(string docId)
    {
        // A row whose meta cannot be resolved is ignored.
        var meta = ResolveDocMeta(docId);
        if (meta == null) return;
        Tree.SelectedItem = null;
        OpenNoteUserChoice(meta);
    }

    private void SetOpenNoteTitle(string docId, string title)
    {
        // Every slot showing this doc gets the new title, since one note can be open in several
        // panels.
        foreach (var slot in _slots)
            if (slot.Host.CurrentDocId == docId) slot.Host.UpdateTitle(docId, title);
    }

    /// 데이터베이스 안 문서 이름이 바뀜: 트리·열린 패널의 속성·해당 표를 새로 고침.
    private void OnDatabaseDocRenamed(string docId, string title, string fromDatabaseId)
    {
        // The work is queued at Background priority and runs after the current event; the async
        // lambda is never awaited, so the outer catch swallows anything it throws.
        Dispatcher.BeginInvoke(new Action(async () =>
        {
            try
            {
                _hiddenDocMeta.Remove(docId);                 // 이름·상위 본체가 바뀌었을 수 있음
                await RefreshTreeAsync();
                foreach (var slot in _slots)
                {
                    if (slot.Host.CurrentDocId == docId)
                    { try { slot.Host.PushProperties(title, EnsureProps(docId).ToJsonString()); } catch { } }
                }
                var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
                if (dbId != null && dbId != fromDatabaseId) RefreshDatabaseHost(dbId);
            }
            catch { }
        }), DispatcherPriority.Background);
    }

    internal string DatabaseErrorText(Exception ex)
    {
        return ErrorText(ex);
    }

    private bool FocusedPanelShowsDatabase()
    {
        var docId = _panels.Focused.ActiveDocId;
        return docId != null && IsDatabase(docId);
    }

    // ---- 보류된 삭제

    /// 보류된 삭제를 주기적으로 확인. 같은 개수는 한 번만 묻고,
    /// 다른 창이 열려 있으면 묻지 않음.
    private void PollHeldDeletions()
    {
        // The poll is skipped while an earlier poll is pending, a modal is up, or teardown runs;
        // app and vault are captured so the result can be checked against a vault switch.
        if (_heldPollRunning || _userModalUp || TearingDown) return;
        var app = _app;
        var vault = _activeVaultId;
        if (app == null || string.IsNullOrEmpty(vault)) return;
        _heldPollRunning = true;
        Task.Run(() =>
        {
            // A failing call becomes null, which is handled the same as having no held deletions.
            try { return app.HeldDeletions(); } catch { return null; }
        }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
        {
            _heldPollRunning = false;
            // The result is dropped when the active vault changed meanwhile, so a count is never
            // asked about in another vault.
            if (TearingDown || vault != _activeVaultId || t.IsFaulted) return;
            var held = t.Result;
            // A null result or zero count clears the remembered count, so a later non-zero count
            // asks again.
            if (held == null || held.count == 0)
            { _heldAsked.Remove(vault); return; }
            // For example, with 5 remembered, a poll with 5 stays silent and a poll with 6 asks
            // again.
            if (_heldAsked.TryGetValue(vault, out var counted) && counted == held.count) return;  // 같은 개수는 한 번만
            if (_userModalUp) return;         // 다른 창이 열려 있으면 묻지 않음
            // The count is recorded before the dialog opens, and the dialog itself sets
            // _userModalUp, so later polls do not open a second prompt.
            _heldAsked[vault] = held.count;
            AskHeldDeletions(app, vault, held);
        }));
    }

    private void AskHeldDeletions(QuanotroApp app, string vault, HeldDeletionsFfi held)
    {
        var s = Strings;
        var body = s["sync.held_deletions_body", ""];
        // Sample titles, when there are any, come before the body text.
        if (held.sampleTitles.Length > 0)
            body = s["sync.held_deletions_examples", "", ("titles", string.Join(", ", held.sampleTitles))] + "\n\n" + body;
        string title = s["sync.held_deletions_title", "", ("count", held.count.ToString())];

        // answer stays null for Later or closing the window; true applies the deletions and false
        // restores the notes, matching the button labels.
        bool? answer = null;
        var win = NewModal(title, 460);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(body));
        var row = ButtonRow();
        // Later is the cancel button, so Escape counts as Later, while Restore is the default for
        // Enter.
        var later = new Button
        { Content = s["sync.held_deletions_later", "나중에"], Padding = new Thickness(14, 4, 14, 4),
          Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var skip = new Button
        { Content = s["sync.held_deletions_apply", "삭제 적용"], Padding = new Thickness(14, 4, 14, 4),
          Margin = new Thickness(0, 0, 8, 0) };
        var restore = new Button
        { Content = s["sync.held_deletions_restore", "되살리기"], Padding = new Thickness(14, 4, 14, 4),
          IsDefault = true };
        row.Children.Add(later); row.Children.Add(skip); row.Children.Add(restore);
        stack.Children.Add(row);
        win.Content = stack;
        skip.Click += (_, _) => { answer = true; win.Close(); };
        restore.Click += (_, _) => { answer = false; win.Close(); };
        later.Click += (_, _) => win.Close();

        _userModalUp = true;
        try { win.ShowDialog(); }
        finally { _userModalUp = false; }
        if (answer is not { } applyIt) return;                          // 나중에 = 다음 주기에 다시 보임

        // The choice is applied off the UI thread; afterwards the remembered count is cleared
        // either way, so a later poll asks again if deletions remain, and a failure is shown with
        // the dialog's title.
        Task.Run(() => app.ResolveHeldDeletions(applyIt)).ContinueWith(t => Dispatcher.BeginInvoke(() =>
        {
            _heldAsked.Remove(vault);
            if (t.IsFaulted)
                MessageBox.Show(this, t.Exception?.GetBaseException().Message ?? "", title,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
        }));
    }
}
