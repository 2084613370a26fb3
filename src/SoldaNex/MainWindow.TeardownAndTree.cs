/*
 * Tears down a space's UI when it closes, locks or the app exits, and keeps the sidebar tree
 * current. TeardownWorkspaceUi flushes pending saves through FlushHostsForTeardown. That method
 * pumps a nested dispatcher frame until the hosts' saves settle, grace-closes live co-editing
 * sessions, and warns once if any edit was not persisted. Only then are hosts disposed and panels
 * reset. ShowLockScreen then picks a progress screen or the unlock form. Tree refreshes are merged
 * into rounds: each waits for queued core writes, reads a TreeSnapshot on a background thread, and
 * applies it on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using uniffi.quanotro_ffi;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // ==================== 페이지 리셋 ====================

    private void TeardownWorkspaceUi()
    {
        // Property edits are flushed before anything is cleared, so they still have live documents
        // to write into.
        FlushProps();
        // Stop the spreadsheet recalc timers (each keeps Slot objects rooted
        // for 30–300 s) and mark the sheets so a re-entered workspace never
        // fires into a disposed view. Teardown's ClaimLiveLease then leaves
        // promptly instead of behind a recalc mid-wave.
        CancelSpreadsheetJobs();
        SetReadingMode(false);
        HideVaultInfoPage();
        // Stopping the sync timer here is what lets FlushHostsForTeardown assume no periodic save
        // can start while it waits.
        _syncRefreshTimer?.Stop();
        _syncRefreshTimer = null;
        _syncDirty = false;
        // Dropping the last seen vault signature means the next space starts with no remembered
        // signature, even if it looks alike.
        _lastVaultSig = null;
        // Removal invalidates the panel-row → MemoryDocument map the tree's
        // sync pass walks. Done up front (before the awaits below) so a
        // concurrent sync — manual save or background recover on another
        // panel — can never touch a document that's about to be freed.
        _propsById.Clear();
        _infoDocId = null;
        _targetFolderId = null;
        _filesFolderId = null;
        // Flush every panel's pending save first — awaiting its OWN save. The
        // manual save the old teardown spun on is replaced-and-cancelled by
        // the removal's _saveSeq bump, so it never flushed the panel the user
        // was typing in, and the un-awaited _autoSave it did start was freed
        // by the Slot.Clear that followed.
        FlushHostsForTeardown(5000, LiveCloseBoundMs);
        // Hosts are cleared and disposed only after the flush above returned, so no save still
        // owns a slot while it is freed.
        foreach (var h in _hosts)
        {
            h.Clear();
            h.Dispose();
        }
        _hosts.Clear();
        _slots.Clear();
        PanelsRoot.Children.Clear();
        // Every page view is parked rather than dropped, after the panel children are already
        // gone.
        foreach (var (_, el) in PageViews()) ParkPage(el);
        if (_graphHost is not null)
        {
            GraphPanel.Children.Clear();
            _graphHost.Dispose();
            _graphHost = null;
            HideGraph();
        }
        DisposeDashboardHost();
        DisposeHtmlTabs();
        DisposeDatabaseHosts();
        // Passing an empty list and a resolver that always returns null leaves the calendar
        // holding nothing from the old space.
        CalendarPanel.SetData([], null, _ => null);
        CalendarPanel.Visibility = Visibility.Collapsed;
        _dailyDateCache.Clear();
        TagsPanel.ListTags = null;
        TagsPanel.DocsWithTag = null;
        TagsPanel.SelectTag(null);
        TagsPanel.Visibility = Visibility.Collapsed;
        TodoPanel.ListTasks = null;
        TodoPanel.Refresh();
        TodoPanel.Visibility = Visibility.Collapsed;
        AttachmentsPanel.Index = null;
        AttachmentsPanel.Refresh();
        AttachmentsPanel.Visibility = Visibility.Collapsed;
        VaultInfoPanel.Visibility = Visibility.Collapsed;
        _sidebarTags.Clear();
        PreviewInfo.Children.Clear();
        ShowPreviewContent(null);
        if (_mediaView is not null)
        {
            PreviewContent.Children.Remove(_mediaView);
            _mediaView.Dispose();
            _mediaView = null;
        }
        StopTabSpring();
        _dropDismiss?.Stop();
        _dropDismiss = null;
        DropBanner.Visibility = Visibility.Collapsed;
        DropBanner.ToolTip = null;
        // A fresh empty collection replaces the old drop failures, so the banner's tooltip source
        // is reset together with the banner.
        _dropFailures = [];
        // Any failed-save bookkeeping was keyed to the space being torn down;
        // its banner must not survive into the next space (or the lock screen).
        _failedSaves.Clear();
        SaveFailedBanner.Visibility = Visibility.Collapsed;
        _fileDropRow = null;
        _folderDropRow = null;
        _treeRows.Clear();
        _folderItems.Clear();
        // A new PanelState replaces the old one instead of being emptied, so nothing keeps the old
        // space's panel list by reference.
        _panels = new PanelState();
    }

    // True while TeardownWorkspaceUi is grace-saving live-session panels whose
    // .oplog the Slot.Clear below deletes. A SQLITE_BUSY on a workspace-DB save
    // during this window is the bounded grace losing a lock race to the
    // worker's final Save (the oplog lands and re-sync restores the text) —
    // the `_failedSaves` mark it would set never clears, because that
    // bookkeeping is keyed to a space the teardown is removing. The autosave
    // catch reads it and stays silent.
    internal bool TearingDown { get; private set; }

    // Vault removal / lock — flush every panel's pending debounced save
    // first. Awaits the panel's OWN in-flight save and starts a final one,
    // which is exactly _debounceSave's dance.
    //
    // Live sessions are grace-saved the same way, with their own budget:
    // a short-bounded close would routinely go hard on exactly the session
    // worth saving. The grace close is the bounded close's silent sibling —
    // flush, then force+graceful so the worker's Drop runs its FINAL Save.
    private void FlushHostsForTeardown(int timeoutMs = 5000, int liveCloseMs = LiveCloseBoundMs)
    {
        // BeginFlushPendingSave is called exactly once per host; ToList forces that now, since a
        // lazy query would call it again each time the timer tick below reads the list.
        var waiting = _hosts.Where(h => h.BeginFlushPendingSave()).ToList();
        if (waiting.Count == 0)
        {
            // No panel had a save pending (the periodic timer is stopped at
            // this point), yet one may already be IN FLIGHT. It must finish
            // before the slots the teardown right below frees.
            WaitForHostSaves();
            // Runs even with no pending flush: a live session that nobody
            // edited still has an open connection until its panel is cleaned.
            if (_hosts.Any(h => h.HasLiveWork))
            {
                // The flag covers only the live close, so an autosave catch during it stays
                // silent.
                TearingDown = true;
                try { CloseLiveSessionsForTeardown(liveCloseMs); }
                finally { TearingDown = false; }
            }
            return;
        }
        // The flag is set before the pump, so any save failing during the grace window is not
        // marked as a failed save.
        TearingDown = true;
        try
        {
            // One shared deadline bounds the whole wait; with the default 5000 ms, hosts still
            // flushing after 5 s are abandoned and counted below.
            var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher)
            { Interval = TimeSpan.FromMilliseconds(10) };
            // Every 10 ms the tick checks whether any waiting host is still flushing; it ends the
            // frame once none is or the deadline passed.
            timer.Tick += (_, _) =>
            {
                if (waiting.Any(h => h.AwaitingFlush) && DateTime.UtcNow < deadline)
                    return;
                timer.Stop();
                frame.Continue = false;
            };
            timer.Start();
            // PushFrame blocks this call but keeps the dispatcher running, so save continuations
            // that need the UI thread can still finish.
            Dispatcher.PushFrame(frame);
            timer.Stop();
            // Live sessions close only after the flush wait, so their panels hand over the latest
            // text before the worker's last save.
            CloseLiveSessionsForTeardown(liveCloseMs);
        }
        finally
        {
            // Runs even if the pump or the close threw, so in-flight saves are awaited and every
            // host that began a flush is ended.
            var settled = WaitForHostSaves();
            // A save that failed or did not settle means the flush pushed out
            // an edit nothing persisted. Say that instead of failing in
            // silence; nothing later would tell the user.
            int failedSaves =
                waiting.Count(h => h.FlushSaveFailed)
                + (settled ? 0 : 1);
            // Each host that returned true from BeginFlushPendingSave gets its matching End call,
            // failed or not.
            foreach (var h in waiting) h.EndFlushPendingSave();
            // The flag is cleared before the message box, so saves made while the dialog is open
            // are reported normally.
            TearingDown = false;
            if (failedSaves > 0)
                MessageBox.Show(this,
                    Strings["windows.autosave_failed_teardown",
                        "스페이스를 닫기 전에 최근 변경 사항을 저장하지 못해 그 내용이 남지 않았습니다. 스페이스 폴더가 있는 드라이브가 연결돼 있고 쓸 수 있는지 확인한 뒤 다시 입력하세요."],
                    Strings["editor.autosave_failed_title", "자동 저장 실패"],
                    MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    // Grace-close every live session among the hosts and pump the UI until
    // their closes resolve (bounded by boundMs). The pump is what lets the
    // workers land their own final Save — a blocking wait would freeze them
    // until boundMs elapsed.
    private void CloseLiveSessionsForTeardown(int boundMs)
    {
        // Snapshotted once, so the same set of hosts is passed to both the grace close and the
        // blocking close below.
        var live = _hosts.Where(h => h.HasLiveWork).ToList();
        if (live.Count == 0) return;
        CoEditLog.Write($"teardown: leaving {live.Count} live panel(s)");
        var all = PanelHost.CloseAllLiveSessions(live);
        // An already finished close skips the pump; otherwise the UI is pumped, not blocked, so
        // workers can land their final save.
        if (!all.IsCompleted)
        {
            var deadline = DateTime.UtcNow.AddMilliseconds(boundMs);
            var frame = new DispatcherFrame();
            var timer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher)
            { Interval = TimeSpan.FromMilliseconds(10) };
            timer.Tick += (_, _) =>
            {
                // Unlike the flush pump, this loop ends only on completion or the deadline; with
                // the 10 s default that is at most 10 s.
                if (all.IsCompleted || DateTime.UtcNow >= deadline)
                {
                    timer.Stop();
                    frame.Continue = false;
                }
            };
            timer.Start();
            Dispatcher.PushFrame(frame);
            timer.Stop();
        }
        CoEditLog.Write("teardown: leaves " + (all.IsCompleted ? "done" : "still running"));
        // Either way the sessions are released now, so a leave that is still
        // running cannot keep holding the space.
        PanelHost.CloseLiveSessionsBlocking(live, TimeSpan.FromSeconds(2), true);
    }

    // Await in-flight auto-saves one at a time. Bounded so a stuck write
    // can't hang the lock screen: every host shares one bound, and once it
    // elapses nothing more is waited for.
    // True when the wait drained inside its bound (and without a save fault)
    // — false means a save may still be in flight.
    private bool WaitForHostSaves()
    {
        // Example: if the first host's wait takes 1.5 s, the second gets at most 0.5 s, and any
        // after that get none.
        var deadline = DateTime.UtcNow.AddSeconds(2);
        var drained = true;
        foreach (var h in _hosts)
        {
            var left = deadline - DateTime.UtcNow;
            if (left <= TimeSpan.Zero) { drained = false; break; }
            // A host whose wait fails or times out stops the loop, so later hosts are not waited
            // on at all.
            if (!h.WaitForSaves(left)) { drained = false; break; }
        }
        // Every queued workspace-DB write drains before the caller runs.
        CoreWrites.Drain(TimeSpan.FromSeconds(2));
        // The sheet sessions' unsaved / save-failed ledgers are settled by
        // now, so a failure here is reported instead of closing silently.
        try { return SheetSessions.FlushFailures(_app) && drained; }
        catch { return false; }
    }

    // Idempotent app end for every route that actually ends the process.
    // The guard makes a second pass a no-op.
    internal void LandEditsForTermination()
    {
        // The flag is set before the work, so a throw partway still blocks a second pass.
        if (_landedForTermination) return;
        _landedForTermination = true;
        try
        {
            FlushProps();
            FlushHostsForTeardown(5000, TerminationLiveCloseBoundMs);
            // Panels are persisted only while hosts remain; after a teardown has cleared them
            // there is nothing to store.
            if (_hosts.Count > 0) PersistPanels();
        }
        catch { /* best effort */ }
        // Every exit route stops the AI workers here rather than in OnClosed,
        // so detached workers never keep running past the process.
        StopAiRunsForTermination();
    }

    // ==================== 잠금 화면 ====================

    // 잠금 화면: while spaces are being removed or a lock is running, the
    // progress screen shows instead of the unlock form. Either way no blank
    // screen.
    private void ShowLockScreen()
    {
        // Bumped on every lock-screen display, before any other state changes.
        _enterGen++;
        _addingVault = false;
        AddVaultHeader.Visibility = Visibility.Collapsed;
        // No vault open on the lock form — hide the whole menu strip.
        MenuBtn.Visibility = SidebarToggleBtn.Visibility = WorkspaceToolbar.Visibility =
            SidebarDivider.Visibility = AppNameLabel.Visibility = Visibility.Collapsed;
        AiClearFocus();
        TitleSidebarCol.Width = new GridLength(0);
        WorkspacePanel.Visibility = Visibility.Collapsed;
        // 제거 화면 — 비밀번호 상자가 아니라 프로그레스.
        if (_spacesBeingRemoved.Count > 0 || LockRunning)
        {
            _lockShowsRemoval = true;
            ResetStartScreenSecrets();
            LockPanel.Visibility = Visibility.Collapsed;
            // With a removal in progress the progress text is used, or an empty string if none is
            // set yet.
            LoadingLabel.Text = _spacesBeingRemoved.Count > 0
                ? (_removalProgressText ?? "")
                : Strings["lockscreen.locking", "잠그는 중…"];
            LoadingPanel.Visibility = Visibility.Visible;
            StartSpinner();
            RebuildRails();
            return;
        }
        _lockShowsRemoval = false;
        LoadingPanel.Visibility = Visibility.Collapsed;
        StopSpinner();
        LockPanel.Visibility = Visibility.Visible;
        // Credentials/secret state only — the last vault stays selected so
        // the rail still shows where Unlock points; path: the last vault's,
        // else the first registered one, else blank.
        ResetStartScreenSecrets();
        // The unlock path comes from the last active vault if it is still registered, else the
        // first entry with a non-empty vault id, else stays blank.
        var lastId = _activeVaultId;
        if (lastId is not null && RegistryEntry(lastId) is { } last)
        {
            OpenPathBox.Text = last.path;
        }
        else if (_registry.FirstOrDefault(e => e.vaultId.Length > 0) is { } any)
        {
            // The fallback vault also becomes the active one, so the rail marks the same vault the
            // path box points to.
            _activeVaultId = any.vaultId;
            OpenPathBox.Text = any.path;
        }
        else
        {
            OpenPathBox.Text = "";
        }
        RebuildRails();
        // Welcome shows only for an empty registry; entries that all have empty vault ids still
        // lead to Unlock with a blank path.
        ShowStartRoute(_registry.Count == 0 ? StartRoute.Welcome : StartRoute.Unlock);
    }

    /// <summary>
    /// Null and empty titles both become the shared untitled label.
    /// </summary>
    private static string TitleOr(string? t) => string.IsNullOrEmpty(t) ? _untitled : t;

    internal static string TitleOrUntitled(string? t) => TitleOr(t);

    // ==================== 접기 상태 ====================

    // 펼친 노트 id들. 설정의 sidebar_expanded_notes 에 저장.
    private HashSet<string> ExpandedNotes =>
        _expandedNotes ??= new HashSet<string>(_settings.GetStringArray("sidebar_expanded_notes"));

    // 화살표 클릭 — 펼침과 접기를 뒤집는다.
    private void ToggleNoteExpanded(string id)
    {
        // Remove returns false when the id was absent, which is when it is added instead, so one
        // call flips the state.
        if (!ExpandedNotes.Remove(id)) ExpandedNotes.Add(id);
        _settings.SetStringArrayDeferred("sidebar_expanded_notes", ExpandedNotes);
        RebuildTreeRows();
    }

    // 노트를 펼친다. 이미 펼쳐져 있으면 아무것도 하지 않는다.
    private void ExpandNote(string id)
    {
        // Add returns false for an id already present, so no settings write happens. The tree is
        // not rebuilt here; callers refresh it.
        if (!ExpandedNotes.Add(id)) return;
        _settings.SetStringArrayDeferred("sidebar_expanded_notes", ExpandedNotes);
    }

    // 새 하위 노트를 만든 뒤 — 제목에 포커스를 예약하고 부모를 펼친다.
    private void OnSubnoteCreated(DocMeta doc, string parentId)
    {
        // The new note's title focus is queued, to be picked up once the refreshed tree shows the
        // note.
        _pendingTitleFocusDocId = doc.id;
        ExpandNote(parentId);
        RefreshTree();
    }

    // ==================== 형제 순서 ====================

    private static int Precedes(long lo, string ln, long ro, string rn)
    {
        // A row that was never saved to the core holds 0 whatever its name —
        // a dropped placeholder or a row still being entered. It goes last.
        if ((lo == 0) != (ro == 0)) return lo != 0 ? -1 : 1;
        if (lo != ro) return lo < ro ? -1 : 1;
        // Equal sort orders fall back to natural order, so "Note 2" comes before "Note 10".
        return NaturalComparer.Instance.Compare(ln, rn);
    }

    private static List<FolderMeta> InSiblingOrder(IEnumerable<FolderMeta> folders)
    {
        var list = folders.ToList();
        // Sorts a copy, so the caller's sequence is left unchanged.
        list.Sort((a, b) => Precedes(a.sortOrder, a.name, b.sortOrder, b.name));
        return list;
    }

    // 노트 쪽. 빈 제목은 "제목 없음"으로 비교한다.
    private static List<DocMeta> InSiblingOrder(IEnumerable<DocMeta> docs)
    {
        var list = docs.ToList();
        list.Sort((a, b) => Precedes(a.sortOrder, TitleOr(a.title), b.sortOrder, TitleOr(b.title)));
        return list;
    }

    // ==================== 트리 불러오기 ====================

    /// 트리 갱신. 끝났을 때(UI에 올라왔을 때) 완료되는 Task 를 돌려준다 —
    /// 끝난 뒤에 할 일이 있는 호출자용. 갱신이 이미 돌고 있으면 다음 판에 합류한다.
    private void RefreshTree()
    {
        // The returned task is dropped; callers that must wait for the tree use RefreshTreeAsync.
        RefreshTreeAsync();
    }

    private Task RefreshTreeAsync()
    {
        // Calls made before the next round starts share one completion source, so three quick
        // calls still cost one extra round. Continuations run asynchronously so awaiters never run
        // inside the loop's TrySetResult.
        _treeNextRound ??= new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var task = _treeNextRound.Task;
        // At most one round loop runs at a time; a call made while it runs only queues another
        // pass.
        if (!_treeRefreshRunning) _ = RunTreeRefreshRounds();
        return task;
    }

    private async Task RunTreeRefreshRounds()
    {
        _treeRefreshRunning = true;
        try
        {
            while (true)
            {
                // Taking the pending source and nulling it lets calls made during this round
                // create the source for the next round.
                var round = _treeNextRound;
                if (round == null) break;
                _treeNextRound = null;
                // A failed round still completes its waiters and lets the loop run the next queued
                // round.
                try { await RefreshTreeRound(); }
                catch { /* 실패가 대기 중인 다음 갱신을 막지 않게 */ }
                finally { round.TrySetResult(); }
            }
        }
        finally { _treeRefreshRunning = false; }
    }

    /// 트리 갱신 한 판 — 자료는 대기 중인 코어 쓰기가 끝난 뒤 백그라운드에서
    /// 읽고, UI 스레드에서 적용한다.
    private async Task RefreshTreeRound()
    {
        // The app is captured once, so later checks can tell if the space changed during the
        // awaits.
        var app = _app;
        if (TearingDown || !SafeBool(app.IsUnlocked)) return;
        // Inputs that read settings and UI state are gathered here on the UI thread; the
        // background read uses only this record.
        var inputs = new TreeInputs(
            HomeSectionName: Strings["sidebar.section_home", "홈"],
            DailyFolderName: DailyFolderName,
            ShowTags: _settings.GetBool("sidebar_show_tags", true),
            TagsSort: _settings.GetString("sidebar_tags_sort", "recent"),
            TagsLimit: (uint)Math.Max(1, (int)_settings.GetNum("sidebar_tags_limit", 20)),
            OpenDocIds: _panels.DocIds.Distinct(StringComparer.Ordinal).ToList(),
            BrowseShown: FilesPanel.Visibility == Visibility.Visible,
            BrowseFolderId: _filesFolderId);
        // An app that already finished its one-shot repair is repaired inline before every later
        // load.
        var healFirst = _sidebarHealed.Contains(app);
        TreeSnapshot snap;
        try
        {
            // Awaiting an empty queued write makes the read below start only after every core
            // write queued before it has finished.
            await CoreWrites.RunAsync(() => { });
            snap = await Task.Run(() =>
            {
                if (healFirst) HealSidebar(app, inputs.HomeSectionName);
                return LoadTreeSnapshot(app, inputs);
            });
        }
        catch (Exception ex)
        {
            // Errors from an app that was replaced, locked or torn down meanwhile are dropped
            // without a message.
            if (!ReferenceEquals(app, _app) || TearingDown || !SafeBool(app.IsUnlocked)) return;
            MessageBox.Show(this, ErrorText(ex), Strings["sidebar.refresh_failed", "새로고침 실패"]);
            return;
        }
        // A snapshot from a replaced app, or one finished after teardown began, is discarded
        // unapplied.
        if (!ReferenceEquals(app, _app) || TearingDown) return;
        try { ApplyTreeSnapshot(snap); }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["sidebar.refresh_failed", "새로고침 실패"]);
        }
        // One-shot background repair per app. Skip the round that already
        // healed.
        if (healFirst || !_sidebarHealing.Add(app)) return;
        // The continuation runs whether the repair faulted or not, and moves back to the UI thread
        // to update the sets.
        _ = Task.Run(() => HealSidebar(app, inputs.HomeSectionName))
            .ContinueWith(_ => Dispatcher.BeginInvoke(new Action(() =>
            {
                // The app is marked repaired even if it is no longer current, so it is never
                // repaired in the background again.
                _sidebarHealing.Remove(app);
                _sidebarHealed.Add(app);
                if (!ReferenceEquals(app, _app) || TearingDown) return;
                RefreshTree();
            })));
    }

    // 홈 섹션, 정렬 순서, 사이드바 블록을 바로잡는다. 각 단계는 따로 실패한다.
    private static void HealSidebar(QuanotroApp app, string homeSectionName)
    {
        // Each step has its own catch, so one failing step does not skip the others.
        try { app.EnsureHomeSection(homeSectionName); } catch { }
        try { app.EnsureSortOrder(); } catch { }
        try { app.EnsureSidebarBlocks([]); } catch { }
    }

    private static TreeSnapshot LoadTreeSnapshot(QuanotroApp app, TreeInputs inputs)
    {
        // Folders and documents have no catch here; their failure fails the whole round and shows
        // the refresh error.
        var folders = HealDailyFolderName(app, app.ListFolders().ToList(), inputs.DailyFolderName);
        var blocks = new List<string>();
        // On failure the block list stays empty for this round.
        try { blocks.AddRange(app.ListSidebarBlocks().Select(b => b.id)); }
        catch { /* heals next round */ }
        List<Favorite> favorites;
        try { favorites = app.GetFavorites().ToList(); }
        catch { favorites = []; }
        // Null lists every document, with and without a folder; the apply step groups them.
        var allNotes = app.ListDocuments(null).ToList();
        var databaseIds = new HashSet<string>();
        try
        {
            foreach (var id in app.ListDatabaseIds())
                databaseIds.Add(id);
        }
        catch { /* registry unreadable — the open panels keep their mark */ }
        Dictionary<string, string> rowDatabaseIds;
        try { rowDatabaseIds = app.RowDatabaseIds(); }
        catch { rowDatabaseIds = []; }
        NoteChildFfi[] children;
        try { children = app.ListNoteChildren(); }
        catch { children = []; }
        Dictionary<string, string>? folderAccess;
        try { folderAccess = app.FolderAccessLevels(); }
        catch { folderAccess = null; }
        // Global "conflicted at all" set — every document shows its badge
        // wherever it appears.
        HashSet<string>? conflictedIds;
        // Null, not an empty set, marks a failed read, so the apply step keeps the badges it had.
        try { conflictedIds = app.ListConflictedDocs().Select(d => d.id).ToHashSet(); }
        catch { conflictedIds = null; }
        // 태그 행. 태그 표시를 끈 채로는 ListTags 를 부르지 않는다.
        var tags = new List<TagRec>();
        if (inputs.ShowTags)
        {
            // Tags are read only while the sidebar shows them.
            try { tags = app.ListTags(null, inputs.TagsSort, inputs.TagsLimit).ToList(); }
            catch { /* old core without list_tags — section just stays empty */ }
        }
        bool manifestBlocked;
        // A failed read counts as not blocked.
        try { manifestBlocked = app.ManifestFoldBlocked(); }
        catch { manifestBlocked = false; }
        // Open panels whose doc the tree lists nowhere get their own meta.
        var seenIds = new HashSet<string>(allNotes.Select(d => d.id), StringComparer.Ordinal);
        foreach (var ch in children) seenIds.Add(ch.doc.id);
        var openMeta = new Dictionary<string, DocMeta?>(StringComparer.Ordinal);
        foreach (var id in inputs.OpenDocIds)
        {
            if (seenIds.Contains(id)) continue;
            try { openMeta[id] = app.DocumentMeta(id); }
            catch { openMeta[id] = null; }
        }
        // Browse file list, only while the files panel is shown.
        FileMeta[]? files = null;
        if (inputs.BrowseShown)
        {
            // The listing is fetched only while the files panel is visible; on failure it stays
            // null.
            try { files = app.ListFolderFiles(inputs.BrowseFolderId); }
            catch { /* leave the frame as it is */ }
        }
        // Old core without list_spreadsheets — nothing to hide.
        HashSet<string>? spreadsheetIds;
        try { spreadsheetIds = app.ListSpreadsheetIds().ToHashSet(); }
        catch { spreadsheetIds = null; }
        return new TreeSnapshot(folders, blocks, favorites, allNotes, databaseIds,
            rowDatabaseIds, children, conflictedIds, folderAccess, tags, manifestBlocked, openMeta, inputs.BrowseFolderId, files, spreadsheetIds);
    }

    // UI 스레드 — 스냅숏을 창 상태와 트리에 적용한다.
    private void ApplyTreeSnapshot(TreeSnapshot s)
    {
        _dashboardHost?.DashboardChanged();
        _folders = s.Folders;
        // New notes and imports go to the target folder; one that went (deleted here or elsewhere) leaves none.
        if (_targetFolderId != null && _folders.All(f => f.id != _targetFolderId)) _targetFolderId = null;
        // The first folder of kind "daily" is taken, or null if none; every host gets the same
        // value.
        _dailyFolderId = _folders.FirstOrDefault(f => f.kind == "daily")?.id;
        foreach (var h in _hosts) h.DailyFolderId = _dailyFolderId;
        _blockOrder = SidebarBlockOrder(s.ListedBlockIds);
        _favorites = s.Favorites;
        // Folder and meta maps are rebuilt from scratch each round, so deleted notes drop out.
        _noteFolder.Clear();
        // Page title/icon/cover and ⋮-panel dates all read this map instead of
        // a live DocumentMeta call — kept fresh on every committed tree.
        _docMeta.Clear();
        var allNotes = s.AllNotes;
        foreach (var n in allNotes)
        {
            _noteFolder[n.id] = n.folderId;
            _docMeta[n.id] = n;
        }
        ApplyDatabaseIds(s.DatabaseIds, s.RowDatabaseIds);
        // Null = core too old to list spreadsheets — keep what we know.
        if (s.SpreadsheetIds is { } sheetIds) _spreadsheetIds = sheetIds;
        // New dictionaries replace the old ones instead of clearing them, so a reference held from
        // before keeps the old contents.
        _noteChildren = new();
        _subnoteParent = new();
        _inlineDbHost = new();
        foreach (var ch in s.Children)
        {
            if (!_noteChildren.TryGetValue(ch.parentId, out var kids))
                _noteChildren[ch.parentId] = kids = [];
            kids.Add(ch.doc);
            // Database children map to their host note and keep meta only in the hidden map, with
            // no folder; other children become sub-notes with folder and meta.
            if (ch.isDatabase)
            {
                _inlineDbHost[ch.doc.id] = ch.parentId;
                // The hidden map is never cleared in this method; database children overwrite
                // their entry every round.
                _hiddenDocMeta[ch.doc.id] = ch.doc;
            }
            else
            {
                _subnoteParent[ch.doc.id] = ch.parentId;
                _noteFolder[ch.doc.id] = ch.doc.folderId;
                _docMeta[ch.doc.id] = ch.doc;
            }
        }
        // Open hidden (no-sidebar) panel docs the children loop didn't cover.
        // They stay row-less / folder-less; meta already known wins.
        foreach (var (id, doc) in s.OpenHiddenMeta)
        {
            // Open hidden docs only fill gaps: meta already in the main map, or already in the
            // hidden map, is left as is.
            if (!_docMeta.ContainsKey(id))
                _hiddenDocMeta.TryAdd(id, doc);
        }
        // Null = core too old to list conflicts — keep what we know.
        if (s.ConflictedDocIds is { } conflictSet) _conflictedDocIds = conflictSet;
        // A failed access read becomes an empty map rather than keeping the old levels.
        _folderAccessLevels = s.FolderAccess ?? new Dictionary<string, string>();
        // Notes are grouped per folder and each group put in sibling order; notes without a folder
        // become the root list.
        _notesByFolder = allNotes.Where(d => d.folderId != null)
            .GroupBy(d => d.folderId!).ToDictionary(g => g.Key, g => InSiblingOrder(g));
        _rootNotes = InSiblingOrder(allNotes.Where(d => d.folderId == null));
        _sidebarTags = s.Tags;
        ApplyManifestFoldBlocked(s.ManifestFoldBlocked);
        // Rows are rebuilt only after every map above is updated, since the rebuild reads them.
        RebuildTreeRows();
        // If a calendar / tags / my-files panel is open, keep it synced too
        // (daily creation / rename / backlink save otherwise leave it stale).
        if (CalendarPanel.Visibility == Visibility.Visible) RefreshCalendarData();
        if (TagsPanel.Visibility == Visibility.Visible) TagsPanel.Refresh();
        // Pass the snapshot's pre-fetched listing only when it really is the
        // folder being shown — otherwise RefreshFiles fetches its own.
        if (FilesPanel.Visibility == Visibility.Visible)
            RefreshFiles(s.BrowseFolderId == _filesFolderId ? s.BrowseFiles : null);
        if (TodoPanel.Visibility == Visibility.Visible) TodoPanel.Refresh();
        if (AttachmentsPanel.Visibility == Visibility.Visible) AttachmentsPanel.Refresh();
        // Refresh the open trash list if anything (restore/delete) changed it.
        RefreshTrashIfShown();
        // The tree refreshes mid-session on create/rename; keep every open
        // panel's folder link in step with the new meta.
        if (_slots.Count > 0) { _panels.PruneDocs(ResolveDocMeta); UpdatePanels(); }
    }
}
