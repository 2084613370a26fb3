using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Win32;
using uniffi.quanotro_ffi;


namespace SoldaNex
{
    public partial class MainWindow
    {
        void ShowLockScreen()
        {
            _enterGen++;
            _addingVault = false;
            AddVaultHeader.Visibility = Visibility.Collapsed;
            SidebarToggleBtn.Visibility = MenuBtn.Visibility = WorkspaceToolbar.Visibility = AppNameLabel.Visibility = SidebarDivider.Visibility = Visibility.Collapsed;
            AiClearFocus();
            TitleSidebarCol.Width = new GridLength(0);
            WorkspacePanel.Visibility = Visibility.Collapsed;
            if (_spacesBeingRemoved.Count > 0 || LockRunning)
            {
                // Removal/lock progress: the same surface covers app shutdown, Reset,
                // and single-space removal. It is not a lock-screen state: no form or
                // grid is shown while the background writer is still running.
                _lockShowsRemoval = true;
                ResetStartScreenSecrets();
                LockPanel.Visibility = Visibility.Collapsed;
                LoadingLabel.Text = _spacesBeingRemoved.Count > 0
                    ? (_removalProgressText ?? "")
                    : Strings["lockscreen.locking", "잠그는 중…", System.Array.Empty<ValueTuple<string, string>>()];
                LoadingPanel.Visibility = Visibility.Visible;
                StartSpinner();
                RebuildRails();
                return;
            }
            _lockShowsRemoval = false;
            LoadingPanel.Visibility = Visibility.Collapsed;
            StopSpinner();
            LockPanel.Visibility = Visibility.Visible;
            ResetStartScreenSecrets();
            if (_activeVaultId != null && RegistryEntry(_activeVaultId) is { } entry)
                OpenPathBox.Text = entry.path;
            else if (_registry.FirstOrDefault(e => e.vaultId.Length > 0) is { } first)
            {
                _activeVaultId = first.vaultId;
                OpenPathBox.Text = first.path;
            }
            else
                OpenPathBox.Text = "";
            RebuildRails();
            ShowStartRoute(_registry.Count == 0 ? StartRoute.Welcome : StartRoute.Unlock);
        }

        static string TitleOr(string? t) => string.IsNullOrEmpty(t) ? _untitled : t!;
        internal static string TitleOrUntitled(string? t) => TitleOr(t);

        // Expansion is per-note: expanding one shows its child notes and
        // nothing else (multiple expanded at once is fine).
        HashSet<string> ExpandedNotes =>
            _expandedNotes ??= new HashSet<string>(_settings.GetStringArray("sidebar_expanded_notes"));

        void ToggleNoteExpanded(string id)
        {
            if (!ExpandedNotes.Remove(id)) ExpandedNotes.Add(id);
            _settings.SetStringArrayDeferred("sidebar_expanded_notes", ExpandedNotes);
            RebuildTreeRows();
        }

        void ExpandNote(string id)
        {
            if (!ExpandedNotes.Add(id)) return;
            // The caller rebuilds the tree with the resulting state already in
            // memory, so only the durable copy needs saving.
            _settings.SetStringArrayDeferred("sidebar_expanded_notes", ExpandedNotes);
        }

        void OnSubnoteCreated(DocMeta doc, string parentId)
        {
            // Type the title in place on that note's canvas the first time it is
            // shown, then expand the parent so the new child is visible.
            _pendingTitleFocusDocId = doc.id;
            ExpandNote(parentId);
            RefreshTree();
        }

        // "Earlier in sidebar order" — custom order first (sort_order > 0), then
        // natural name order for entries that don't have one yet.
        static int Precedes(long lo, string? ln, long ro, string? rn)
        {
            if ((lo == 0) != (ro == 0)) return lo != 0 ? -1 : 1;
            if (lo != ro) return lo < ro ? -1 : 1;
            return NaturalComparer.Instance.Compare(ln, rn);
        }

        static List<FolderMeta> InSiblingOrder(IEnumerable<FolderMeta> folders)
        {
            var list = folders.ToList();
            list.Sort((a, b) => Precedes(a.sortOrder, a.name, b.sortOrder, b.name));
            return list;
        }

        static List<DocMeta> InSiblingOrder(IEnumerable<DocMeta> docs)
        {
            var list = docs.ToList();
            list.Sort((a, b) => Precedes(a.sortOrder, TitleOr(a.title), b.sortOrder, TitleOr(b.title)));
            return list;
        }

        void RefreshTree() => _ = RefreshTreeAsync();

        // The awaitable refresh. The contract is "tree reflects state as of when
        // this was called": a caller that requests a refresh while a round is in
        // flight queues the next round.
        //
        // A request that finds a round in flight parks one shared successor round;
        // every parker awaits that round, so a caller can never finish on work
        // that was queued but did not start.
        Task RefreshTreeAsync()
        {
            _treeNextRound ??= new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            var round = _treeNextRound.Task;
            if (!_treeRefreshRunning)
                _ = RunTreeRefreshRounds();
            return round;
        }

        // Runs queued rounds one after another until no successor is parked.
        async Task RunTreeRefreshRounds()
        {
            _treeRefreshRunning = true;
            try
            {
                while (_treeNextRound is { } round)
                {
                    _treeNextRound = null;
                    try { await RefreshTreeRound(); }
                    catch { }
                    finally { round.TrySetResult(); }
                }
            }
            finally { _treeRefreshRunning = false; }
        }

        // One tree round: the shared read snapshot, then a healing side task
        // the first time an app is seen. Every core call below runs on a pool
        // thread; the UI thread only waits for the result.
        async Task RefreshTreeRound()
        {
            var app = _app;
            if (TearingDown || !SafeBool(app.IsUnlocked)) return;
            var inputs = new TreeInputs(
                Strings["sidebar.section_home", "홈", System.Array.Empty<ValueTuple<string, string>>()],
                DailyFolderName,
                _settings.GetBool("sidebar_show_tags", true),
                _settings.GetString("sidebar_tags_sort", "recent"),
                (uint)System.Math.Max(1, (int)_settings.GetNum("sidebar_tags_limit", 20)),
                _panels.DocIds.Distinct(StringComparer.Ordinal).ToList(), // live ids, as the per-doc reads below need
                FilesPanel.Visibility == Visibility.Visible,
                _filesFolderId);
            // HealSidebar (EnsureHomeSection / EnsureSortOrder / EnsureSidebarBlocks)
            // runs in the background after the first snapshot for an app, and inline
            // before the snapshot on later rounds.
            var healFirst = _sidebarHealed.Contains(app);
            TreeSnapshot snap;
            try
            {
                await CoreWrites.RunAsync(() => { });
                snap = await Task.Run(() =>
                {
                    if (healFirst) HealSidebar(app, inputs.HomeSectionName);
                    return LoadTreeSnapshot(app, inputs);
                });
            }
            catch (Exception ex)
            {
                if (!ReferenceEquals(app, _app) || TearingDown) return;
                if (!SafeBool(app.IsUnlocked)) return;
                MessageBox.Show(this, ErrorText(ex), Strings["sidebar.refresh_failed", "새로고침 실패", System.Array.Empty<ValueTuple<string, string>>()]);
                return;
            }
            if (!ReferenceEquals(app, _app) || TearingDown) return;
            // Published as one unit: the snapshot was produced off the UI thread.
            try { ApplyTreeSnapshot(snap); }
            catch (Exception ex) { MessageBox.Show(this, ErrorText(ex), Strings["sidebar.refresh_failed", "새로고침 실패", System.Array.Empty<ValueTuple<string, string>>()]); }
            if (healFirst || !_sidebarHealing.Add(app)) return;
            _ = Task.Run(() => HealSidebar(app, inputs.HomeSectionName))
               .ContinueWith(_ => Dispatcher.BeginInvoke(() =>
               {
                   _sidebarHealing.Remove(app);
                   _sidebarHealed.Add(app);
                   if (ReferenceEquals(app, _app) && !TearingDown) RefreshTree();
               }));
        }

        // Best-effort migrations. Per-step try/catch so one failure doesn't
        // keep the rest from running.
        static void HealSidebar(QuanotroApp app, string homeSectionName)
        {
            try { app.EnsureHomeSection(homeSectionName); } catch { }
            try { app.EnsureSortOrder(); } catch { }
            try { app.EnsureSidebarBlocks(System.Array.Empty<string>()); } catch { }
        }

        // The snapshot one refresh builds off the UI thread. Optional reads fall
        // back to empty or null so one failing call doesn't lose the whole tree.
        static TreeSnapshot LoadTreeSnapshot(QuanotroApp app, TreeInputs inputs)
        {
            var folders = HealDailyFolderName(app, app.ListFolders().ToList(), inputs.DailyFolderName);
            var queuedBlockIds = new List<string>();
            try { queuedBlockIds.AddRange(app.ListSidebarBlocks().Select(b => b.id)); } catch { }
            List<Favorite> favorites;
            try { favorites = app.GetFavorites().ToList(); } catch { favorites = new List<Favorite>(); }
            var allNotes = app.ListDocuments(folderId: null).ToList();
            var databaseIds = new HashSet<string>();
            try { foreach (var id in app.ListDatabaseIds()) databaseIds.Add(id); } catch { }
            Dictionary<string, string> rowDatabaseIds;
            try { rowDatabaseIds = app.RowDatabaseIds(); }
            catch { rowDatabaseIds = new Dictionary<string, string>(); }
            // Children of every note: ordinary subnotes, plus inline databases.
            NoteChildFfi[] children;
            try { children = app.ListNoteChildren(); } catch { children = System.Array.Empty<NoteChildFfi>(); }
            Dictionary<string, string>? folderAccess;
            try { folderAccess = app.FolderAccessLevels(); } catch { folderAccess = null; }
            // A failed read yields null, so the last good set is kept.
            HashSet<string>? conflictedDocIds;
            try { conflictedDocIds = app.ListConflictedDocs().Select(d => d.id).ToHashSet(); } catch { conflictedDocIds = null; }
            var tags = new List<TagRec>();
            if (inputs.ShowTags)
                try { tags = app.ListTags(null, inputs.TagsSort, (uint?)inputs.TagsLimit).ToList(); } catch { }
            var manifestFoldBlocked = false;
            try { manifestFoldBlocked = app.ManifestFoldBlocked(); }
            catch { manifestFoldBlocked = false; }
            // Every id this snapshot puts in the tree; open notes not among them
            // are fetched here, on this side.
            var known = new HashSet<string>(allNotes.Select(d => d.id), StringComparer.Ordinal);
            foreach (var c in children) known.Add(c.doc.id);
            var openHiddenMeta = new Dictionary<string, DocMeta?>(StringComparer.Ordinal);
            foreach (var id in inputs.OpenDocIds)
                if (!known.Contains(id))
                    try { openHiddenMeta[id] = app.DocumentMeta(id); } catch { openHiddenMeta[id] = null; }
            FileMeta[]? browseFiles = null;
            if (inputs.BrowseShown)
                try { browseFiles = app.ListFolderFiles(inputs.BrowseFolderId); } catch { }
            // With a failed read the snapshot keeps the last good set.
            HashSet<string>? spreadsheetIds;
            try { spreadsheetIds = app.ListSpreadsheetIds().ToHashSet(); }
            catch { spreadsheetIds = null; }
            return new TreeSnapshot(folders, queuedBlockIds, favorites, allNotes, databaseIds,
                rowDatabaseIds, children, conflictedDocIds, folderAccess, tags,
                manifestFoldBlocked, openHiddenMeta, inputs.BrowseFolderId, browseFiles,
                spreadsheetIds);
        }

        // UI thread: copy a finished snapshot into the tree state and repaint every
        // panel that reads it.
        void ApplyTreeSnapshot(TreeSnapshot s)
        {
            _folders = s.Folders;
            _dailyFolderId = _folders.FirstOrDefault(f => f.kind == "daily")?.id;
            foreach (var h in _hosts) h.DailyFolderId = _dailyFolderId;
            _blockOrder = SidebarBlockOrder(s.ListedBlockIds);
            _favorites = s.Favorites;
            _noteFolder.Clear();
            _docMeta.Clear();
            var allNotes = s.AllNotes;
            foreach (var d in allNotes) { _noteFolder[d.id] = d.folderId; _docMeta[d.id] = d; }

            ApplyDatabaseIds(s.DatabaseIds, s.RowDatabaseIds);
            if (s.SpreadsheetIds != null) _spreadsheetIds = s.SpreadsheetIds;
            _noteChildren = new Dictionary<string, List<DocMeta>>();
            _subnoteParent = new Dictionary<string, string>();
            _inlineDbHost = new Dictionary<string, string>();
            foreach (var c in s.Children)
            {
                if (!_noteChildren.TryGetValue(c.parentId, out var list))
                    _noteChildren[c.parentId] = list = new List<DocMeta>();
                list.Add(c.doc);
                if (c.isDatabase)
                {
                    _inlineDbHost[c.doc.id] = c.parentId;
                    _hiddenDocMeta[c.doc.id] = c.doc;
                }
                else
                {
                    _subnoteParent[c.doc.id] = c.parentId;
                    _noteFolder[c.doc.id] = c.doc.folderId;
                    _docMeta[c.doc.id] = c.doc;
                }
            }
            foreach (var (id, m) in s.OpenHiddenMeta)
                if (!_docMeta.ContainsKey(id))
                    _hiddenDocMeta.TryAdd(id, m);
            if (s.ConflictedDocIds != null) _conflictedDocIds = s.ConflictedDocIds;
            _folderAccessLevels = s.FolderAccess ?? new Dictionary<string, string>();
            _notesByFolder = allNotes
                .Where(d => d.folderId != null)
                .GroupBy(d => d.folderId!)
                .ToDictionary(g => g.Key, g => InSiblingOrder(g));
            _rootNotes = InSiblingOrder(allNotes.Where(d => d.folderId == null));
            _sidebarTags = s.Tags;
            ApplyManifestFoldBlocked(s.ManifestFoldBlocked);

            RebuildTreeRows();
            if (CalendarPanel.Visibility == Visibility.Visible) RefreshCalendarData();
            if (TagsPanel.Visibility == Visibility.Visible) TagsPanel.Refresh();
            if (FilesPanel.Visibility == Visibility.Visible)
                RefreshFiles(s.BrowseFolderId == _filesFolderId ? s.BrowseFiles : null);
            if (TodoPanel.Visibility == Visibility.Visible) TodoPanel.Refresh();
            if (AttachmentsPanel.Visibility == Visibility.Visible) AttachmentsPanel.Refresh();
            RefreshTrashIfShown();
            // Panels are rendered from _docMeta again: drop any whose note vanished,
            // then re-render the visible ones from their loaded content.
            if (_slots.Count > 0)
            {
                _panels.PruneDocs(ResolveDocMeta);
                UpdatePanels();
            }
        }

        // Off the UI thread: a lightweight standalone recheck of the conflicted
        // set; a request during an in-flight scan is covered by the running one.
        async void RecheckConflictedDocs()
        {
            if (_conflictRecheckRunning || TearingDown) return;
            _conflictRecheckRunning = true;
            var app = _app;
            try
            {
                var set = await Task.Run(() =>
                {
                    try { return app.ListConflictedDocs().Select(d => d.id).ToHashSet(); }
                    catch { return null; }
                });
                if (set != null && ReferenceEquals(app, _app) && !set.SetEquals(_conflictedDocIds))
                {
                    _conflictedDocIds = set;
                    RebuildTreeRows();
                }
            }
            catch { }
            finally { _conflictRecheckRunning = false; }
        }
    }
}
