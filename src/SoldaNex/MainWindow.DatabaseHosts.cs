/*
 * Keeps the window's database views and vault notices in step with the app core. It renders the
 * list of recent AI runs and records which documents are databases and which rows belong to which
 * database. It lazily creates one PanelHost per database and mounts its view into a panel slot
 * over the slot's own host. A vault generation counter, compared with a per-host stamp, decides
 * when a shown host must reload. It also runs background polls for at-rest encryption markers and
 * held deletions, showing each notice once per vault until its content changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;
using WpfDragDrop = System.Windows.DragDrop;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Rebuilds the box from _aiRuns on every call, so the list always mirrors the current runs;
    /// with no runs the whole box collapses.
    /// </summary>
    private void RenderAiRuns(StackPanel box)
    {
        box.Children.Clear();
        if (_aiRuns.Count == 0) { box.Visibility = Visibility.Collapsed; return; }
        box.Visibility = Visibility.Visible;
        var c = Strings;
        box.Children.Add(new Separator { Margin = new Thickness(0, 6, 0, 8) });
        box.Children.Add(new TextBlock
        {
            Text = c["ai.run_recent", "최근 실행"],
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 0, 0, 4)
        });
        var list = new StackPanel();
        foreach (var run in _aiRuns)
        {
            var row = new DockPanel { Margin = new Thickness(0, 4, 0, 4) };
            // Only Running and Done have their own glyph; every other state falls through to the
            // warning mark in orange.
            var (glyph, brush) = run.State switch
            {
                AiRunState.Running => ("…", (Brush)Brushes.Gray),
                AiRunState.Done => ("✓", (Brush)new SolidColorBrush(Color.FromRgb(46, 139, 70))),
                _ => ("⚠", (Brush)new SolidColorBrush(Color.FromRgb(194, 106, 0)))
            };
            var mark = new TextBlock { Text = glyph, Foreground = brush, Width = 16, Margin = new Thickness(0, 0, 4, 0) };
            DockPanel.SetDock(mark, Dock.Left);
            row.Children.Add(mark);
            var body = new StackPanel();
            body.Children.Add(new TextBlock { Text = run.Command, TextTrimming = TextTrimming.CharacterEllipsis });
            // A running entry shows a placeholder, a finished run with empty text shows the
            // no-output message, and otherwise the run's own text is shown.
            var output = run.State == AiRunState.Running ? c["ai.run_running", "실행 중…"]
                : run.Text.Length == 0 ? c["ai.run_no_output", "답 없이 끝났습니다."]
                : run.Text;
            // A read-only, borderless TextBox lets the user select and copy the output; its height
            // stops at 96 and then scrolls.
            body.Children.Add(new TextBox
            {
                Text = output,
                IsReadOnly = true,
                BorderThickness = new Thickness(0),
                Background = Brushes.Transparent,
                Foreground = Brushes.Gray,
                FontSize = 11,
                TextWrapping = TextWrapping.Wrap,
                MaxHeight = 96,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(0)
            });
            if (run.State == AiRunState.Running)
            {
                var cancel = new Button
                {
                    Content = c["common.cancel", "취소"],
                    Padding = new Thickness(8, 1, 8, 1),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(0, 2, 0, 2)
                };
                // The handler cancels the run this row was built for.
                var running = run;
                cancel.Click += (_, _) => CancelAiRun(running);
                body.Children.Add(cancel);
            }
            // Runs flagged as needing sign-in get a note and a button that starts sign-in for the
            // run's tool.
            if (run.NeedsSignIn)
            {
                body.Children.Add(new TextBlock
                {
                    Text = c["ai.run_login_needed", ""],
                    FontSize = 11,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 2, 0, 2)
                });
                var signIn = new Button
                {
                    Content = c["ai.run_log_in", "터미널에서 로그인"],
                    Padding = new Thickness(8, 1, 8, 1),
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                var tool = run.Tool;
                signIn.Click += (_, _) => AiTargets.SignIn(tool);
                body.Children.Add(signIn);
            }
            row.Children.Add(body);
            list.Children.Add(row);
        }
        // The whole list scrolls once it passes 220 units high.
        box.Children.Add(new ScrollViewer
        {
            Content = list,
            MaxHeight = 220,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        });
    }

    /// <summary>
    /// Replaces the known database ids and stores the row-to-database map as given. It drops cached
    /// hidden metadata and bumps _vaultGen, so every host's recorded generation no longer matches
    /// and counts as stale.
    /// </summary>
    internal void ApplyDatabaseIds(IEnumerable<string> ids, Dictionary<string, string> rowDatabaseIds)
    {
        _databaseIds.Clear();
        foreach (var id in ids) _databaseIds.Add(id);
        _rowDatabaseIds = rowDatabaseIds;
        _hiddenDocMeta.Clear();
        _vaultGen++;
    }

    internal bool IsDatabase(string id) => _databaseIds.Contains(id);
    private bool IsDatabaseDoc(string id) => IsDatabase(id) || RowDatabaseOf(id) != null;
    /// <summary>
    /// Looks in _docMeta, then the hidden cache, then asks the app core. The result is cached even
    /// when it is null or the call threw, so a missing id is not queried again until that cache is
    /// cleared.
    /// </summary>
    internal DocMeta? ResolveDocMeta(string id)
    {
        if (_docMeta.TryGetValue(id, out var meta)) return meta;
        if (_hiddenDocMeta.TryGetValue(id, out var hidden)) return hidden;
        DocMeta? loaded = null;
        try { loaded = _app!.DocumentMeta(id); } catch { }
        _hiddenDocMeta[id] = loaded;
        return loaded;
    }

    /// <summary>
    /// Returns the parent database id for a row document, or null when the document is not a known
    /// row.
    /// </summary>
    internal string? RowDatabaseOf(string docId) =>
        _rowDatabaseIds.TryGetValue(docId, out var parentId) ? parentId : null;
    /// <summary>
    /// Yields the parent database's title only when the document is a row and the parent's metadata
    /// resolves; otherwise null.
    /// </summary>
    private string? RowDatabaseTitle(string docId) =>
        RowDatabaseOf(docId) is { } parentId &&
        ResolveDocMeta(parentId) is { } parent ? TitleOr(parent.title) : null;

    /// <summary>
    /// Hosts are created once per database id and reused. The callbacks route row opening, focus,
    /// renames and tree refreshes back into this window.
    /// </summary>
    private PanelHost DatabaseHost(string dbId)
    {
        if (_databaseHosts.TryGetValue(dbId, out var existing)) return existing;
        var host = new PanelHost(_app!, false, dbId)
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
            NotesAdopted = _ => RefreshTree()
        };
        // A theme already loaded is applied at once; later theme changes come through
        // ApplyThemeToDatabaseHosts.
        if (_themeCss != null) host.ApplyTheme(_themeCss);
        _databaseHosts[dbId] = host;
        return host;
    }

    private void FocusDatabaseHost(string dbId)
    {
        if (!_databaseHosts.TryGetValue(dbId, out var host)) return;
        // Focuses the first slot whose content grid holds this host's view; nothing happens if no
        // slot shows it.
        for (var i = 0; i < _slots.Count; i++)
            if (_slots[i].Content.Children.Contains(host.View))
            {
                FocusPanelIndex(i);
                return;
            }
    }

    /// <summary>
    /// Shows a database host in a slot in place of the slot's normal host and of any other database
    /// host in that slot.
    /// </summary>
    internal void MountDatabase(PanelSlot slot, string dbId)
    {
        var host = DatabaseHost(dbId);
        // This is computed before any visibility changes, so an already shown host is not reloaded
        // again.
        var wasMounted = host.View.Visibility == Visibility.Visible && slot.Content.Children.Contains(host.View);
        slot.Host.View.Visibility = Visibility.Hidden;
        foreach (var other in _databaseHosts.Values)
            if (!ReferenceEquals(other, host) && slot.Content.Children.Contains(other.View)) other.View.Visibility = Visibility.Hidden;
        if (!slot.Content.Children.Contains(host.View))
        {
            // A view can have only one parent, so it is detached from its previous slot's grid
            // before being added here.
            if (host.View.Parent is Grid oldRoot) oldRoot.Children.Remove(host.View);
            slot.Content.Children.Add(host.View);
        }
        host.View.Visibility = Visibility.Visible;
        // Reloads only when the panels are showing, the host was not already mounted here and its
        // generation is stale.
        if (PanelsRoot.Visibility == Visibility.Visible && !wasMounted && IsDatabaseHostStale(dbId)) host.Reload();
        // Recording the generation only while panels are visible lets InitMountedDatabaseHosts
        // still reload a host mounted while they were hidden.
        if (PanelsRoot.Visibility == Visibility.Visible) _databaseHostGen[dbId] = _vaultGen;
        InitDatabaseHostIfShown(host);
    }

    /// <summary>
    /// Stale means never loaded or loaded under an older generation; for example, a host stamped 2
    /// is stale once _vaultGen is 3.
    /// </summary>
    private bool IsDatabaseHostStale(string dbId) =>
        !_databaseHostGen.TryGetValue(dbId, out var gen) || gen != _vaultGen;

    internal void RefreshDatabaseFor(string docId)
    {
        if (_databaseHosts.Count == 0) return;
        // A database document maps to itself, a row maps to its parent, and any other document
        // refreshes nothing.
        var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
        if (dbId != null) RefreshDatabaseHost(dbId);
    }

    // 시트의 onDatabaseChanged 는 "그 시트가 보낸" 변경을 돌려보내지 않는다.
    private void OnDatabaseChanged(string docId, string fromDatabaseId)
    {
        if (_databaseHosts.Count == 0) return;
        var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
        // The change is skipped when the database is the one that reported it.
        if (dbId != null && dbId != fromDatabaseId) RefreshDatabaseHost(dbId);
    }

    /// <summary>
    /// A visible host reloads now. A hidden one only loses its stamp, so IsDatabaseHostStale makes
    /// the next mount reload it.
    /// </summary>
    private void RefreshDatabaseHost(string dbId)
    {
        if (!_databaseHosts.TryGetValue(dbId, out var host)) return;
        if (host.View.Visibility == Visibility.Visible && PanelsRoot.Visibility == Visibility.Visible)
        {
            host.Reload();
            _databaseHostGen[dbId] = _vaultGen;
        }
        else _databaseHostGen.Remove(dbId);
    }

    internal void ReloadVisibleDatabaseHosts()
    {
        // Does nothing while the panels area is hidden; hidden hosts keep their old stamp.
        if (PanelsRoot.Visibility != Visibility.Visible) return;
        foreach (var (dbId, host) in _databaseHosts)
            if (host.View.Visibility == Visibility.Visible)
            {
                host.Reload();
                _databaseHostGen[dbId] = _vaultGen;
            }
    }

    private void InitDatabaseHostIfShown(PanelHost host)
    {
        // InitAsync is started and not awaited; hosts that are not shown wait until they are.
        if (PanelsRoot.Visibility == Visibility.Visible && host.View.Visibility == Visibility.Visible) host.InitAsync();
    }

    internal void InitMountedDatabaseHosts()
    {
        // For each host that is shown and stale, this reloads and restamps it, then initialises it
        // if it is shown.
        foreach (var (dbId, host) in _databaseHosts)
        {
            if (PanelsRoot.Visibility == Visibility.Visible &&
                host.View.Visibility == Visibility.Visible &&
                IsDatabaseHostStale(dbId))
            {
                host.Reload();
                _databaseHostGen[dbId] = _vaultGen;
            }
            InitDatabaseHostIfShown(host);
        }
    }

    // 숨길 자식만 고르기 위해 시트는 슬롯마다 뷰 참조로 확인한다.
    internal void UnmountDatabase(PanelSlot slot)
    {
        // Every database view inside this slot is hidden, and the slot's own host becomes visible
        // again.
        foreach (var host in _databaseHosts.Values)
            if (slot.Content.Children.Contains(host.View)) host.View.Visibility = Visibility.Hidden;
        slot.Host.View.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Each view is detached from its grid before its host is disposed. After that, all database
    /// state is reset and every slot's normal host is shown again.
    /// </summary>
    internal void DisposeDatabaseHosts()
    {
        foreach (var host in _databaseHosts.Values)
        {
            if (host.View.Parent is Grid root) root.Children.Remove(host.View);
            host.Dispose();
        }
        _databaseHosts.Clear();
        _databaseHostGen.Clear();
        _databaseIds.Clear();
        _hiddenDocMeta.Clear();
        _rowDatabaseIds = new Dictionary<string, string>();
        foreach (var slot in _slots) slot.Host.View.Visibility = Visibility.Visible;
    }

    internal void ApplyThemeToDatabaseHosts(string css)
    {
        foreach (var host in _databaseHosts.Values) host.ApplyTheme(css);
    }

    internal void ApplyLocaleToDatabaseHosts()
    {
        foreach (var host in _databaseHosts.Values)
        {
            host.DropCachedStrings();
            host.ApplyLocale();
        }
    }

    /// <summary>
    /// The default author setting is pushed to both the normal panel hosts and the database hosts
    /// before each applies database support.
    /// </summary>
    internal void ApplyDatabaseSupportToAllHosts()
    {
        var defaultAuthor = _settings.GetString("default_author", "");
        foreach (var host in _hosts) { host.DefaultAuthor = defaultAuthor; host.ApplyDatabaseSupport(); }
        foreach (var host in _databaseHosts.Values) { host.DefaultAuthor = defaultAuthor; host.ApplyDatabaseSupport(); }
    }

    /// <summary>
    /// Without permission for the folder, this shows the failure and stops. Creation runs on a
    /// worker thread; the tree is refreshed and the new document opened. Any exception is shown in
    /// a message box.
    /// </summary>
    internal async void CreateDatabaseCommand(string folderId)
    {
        if (!CanAddIn(folderId)) { ShowNoPermission(Strings["sidebar.new_database_failed", "새 데이터베이스 실패"]); return; }
        try
        {
            var name = Strings["database.default_title", "새 데이터베이스"];
            var doc = await Task.Run(() => _app!.CreateDatabase(folderId, name));
            await RefreshTreeAsync();
            OpenNote(doc, true);
        }
        catch (Exception ex) { MessageBox.Show(this, DatabaseErrorText(ex), Strings["sidebar.new_database_failed", "새 데이터베이스 실패"]); }
    }

    /// <summary>
    /// A row whose metadata cannot be resolved is ignored. Otherwise the tree selection is cleared
    /// and the row opens through the user's open choice.
    /// </summary>
    private void OpenDatabaseRow(string docId)
    {
        var meta = ResolveDocMeta(docId);
        if (meta == null) return;
        Tree.SelectedItem = null;
        OpenNoteUserChoice(meta);
    }

    /// <summary>
    /// Updates the title in every slot showing that document.
    /// </summary>
    private void SetOpenNoteTitle(string docId, string title)
    {
        foreach (var slot in _slots)
            if (slot.Host.CurrentDocId == docId) slot.Host.UpdateTitle(docId, title);
    }

    private void OnDatabaseDocRenamed(string docId, string title, string fromDatabaseId)
    {
        // The work is queued at Background priority on the dispatcher and any exception is
        // swallowed.
        Dispatcher.BeginInvoke(new Action(async () =>
        {
            try
            {
                // The cached metadata for the document is dropped so the next lookup reads the new
                // title.
                _hiddenDocMeta.Remove(docId);
                await RefreshTreeAsync();
                foreach (var slot in _slots)
                    if (slot.Host.CurrentDocId == docId)
                        try
                        {
                            // A failure in one slot is swallowed so the remaining slots still get
                            // the new title and properties.
                            slot.Host.PushProperties(title, EnsureProps(docId).ToJsonString());
                        }
                        catch { }
                // The owning database host reloads unless it is the host that reported the rename.
                var dbId = IsDatabase(docId) ? docId : RowDatabaseOf(docId);
                if (dbId != null && dbId != fromDatabaseId) RefreshDatabaseHost(dbId);
            }
            catch { }
        }), System.Windows.Threading.DispatcherPriority.Background);
    }

    internal string DatabaseErrorText(Exception ex) => ErrorText(ex);

    /// <summary>
    /// True only when the focused panel's active document is itself a database, not a row.
    /// </summary>
    private bool FocusedPanelShowsDatabase() =>
        _panels.Focused.ActiveDocId is { } docId && IsDatabase(docId);

    private void PollAtRestNotice()
    {
        // At most one poll runs at a time, and none starts while a modal dialog is up or the
        // window is tearing down.
        if (_atRestPollRunning || _userModalUp || TearingDown) return; // 확인창 위에 또 올리지 않는다
        // The app and vault are captured so the result can be matched to the vault that was
        // current when the poll began.
        var app = _app;
        var vault = _activeVaultId;
        if (app == null || string.IsNullOrEmpty(vault)) return;
        _atRestPollRunning = true;
        Task.Run<(string, uint)>(() =>
        {
            try
            {
                // Checks run in order: converted marker, then legacy items, then legacy manifest.
                // The first hit wins, and an empty key means nothing to report, including on an
                // error.
                var marker = app.AtRestConvertedMarker();
                if (marker != null) return (AtRestConverted, marker.oldVersion);
                var found = app.AtRestLegacyMarkers();
                if (found != null) return (AtRestLegacyFound, found.count);
                var manifest = app.AtRestLegacyManifestMarkers();
                return manifest > 0 ? (AtRestLegacyManifest, manifest) : ("", 0U);
            }
            catch { return ("", 0U); }
        }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
        {
            _atRestPollRunning = false;
            if (TearingDown || vault != _activeVaultId) return;
            var (key, count) = t.Result;
            // With nothing to report, the vault's remembered notice is forgotten, so a later
            // marker shows again.
            if (key.Length == 0) { _atRestShown.Remove(vault); return; }
            // A notice is shown once per key and count; for example, "found:3" is not shown twice,
            // but a later count of 4 is.
            if (_atRestShown.TryGetValue(vault, out var shown) && shown == $"{key}:{count}") return;
            _atRestShown[vault] = $"{key}:{count}";
            ShowAtRestNotice(app, vault, key, count);
        }));
    }

    /// <summary>
    /// An unknown key yields an empty title and no dialog.
    /// </summary>
    private void ShowAtRestNotice(QuanotroApp app, string vault, string key, uint count)
    {
        var c = Strings;
        var (title, body) = key switch
        {
            AtRestConverted => (c["vault.at_rest_converted_title", "스페이스를 새 암호화 형식으로 바꿨습니다"],
                c["vault.at_rest_converted_body", "이 스페이스의 노트를 더 안전한 새 형식으로 다시 암호화했습니다. 이 스페이스 폴더를 iCloud Drive나 공유 폴더로 함께 여는 기기는 모두 최신 버전의 memost로 업데이트해야 합니다. 이전 버전은 변환된 노트를 열 수 없고, 스페이스를 여는 것부터 실패할 수 있습니다. 다른 기기와 동기화로만 연결된 기기는 영향을 받지 않습니다."]),
            AtRestLegacyFound => (c["vault.at_rest_legacy_found_title", "이전 형식으로 저장된 항목이 있습니다"],
                c["vault.at_rest_legacy_found_body", "이 스페이스는 새 암호화 형식으로 바뀌었지만, 이전 형식으로 저장된 항목 {count}개를 찾았습니다. 아직 업데이트하지 않은 기기가 이 폴더에 쓴 것일 수 있습니다. 이 항목은 지우지 않고 그대로 두었지만 지금은 열 수 없습니다. 내 기기가 쓴 것이 확실하면 변환하세요. 변환하면 지금 찾은 항목만 새 형식으로 바뀝니다.", ("count", count.ToString())]),
            AtRestLegacyManifest => (c["vault.at_rest_legacy_manifest_title", "스페이스의 노트 목록이 이전 형식입니다"],
                c["vault.at_rest_legacy_manifest_body", "이 스페이스의 노트 목록 파일이 이전 형식으로 다시 저장되어 있어 읽지 않았습니다. 이 기기에서 바꾼 내용은 이 기기에 안전하게 남아 있습니다. 이 기기의 목록으로 바꾸면 이전 형식 파일은 이 기기에 따로 보관되고, 그 파일에만 있던 변경은 반영되지 않습니다."]),
            _ => ("", "")
        };
        if (title.Length == 0) return;
        var win = NewModal(title, 460);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(body));
        var bar = ButtonRow();
        var close = new Button { Content = c["common.close", "닫기"], Padding = new Thickness(14, 4, 14, 4), IsCancel = true };
        // Only the legacy-items and legacy-manifest notices get an action button; the converted
        // notice has just a default Close.
        var extra = key switch
        {
            AtRestLegacyFound => new Button { Content = c["vault.at_rest_legacy_convert", "변환"] },
            AtRestLegacyManifest => new Button { Content = c["vault.at_rest_legacy_manifest_replace", "이 기기의 목록으로 바꾸기"] },
            _ => null
        };
        if (extra != null)
        {
            close.Margin = new Thickness(0, 0, 8, 0);
            extra.Padding = new Thickness(14, 4, 14, 4);
            bar.Children.Add(close); bar.Children.Add(extra);
        }
        else { close.IsDefault = true; bar.Children.Add(close); }
        stack.Children.Add(bar);
        win.Content = stack;
        var acted = false;
        close.Click += (_, _) => win.Close();
        if (extra != null) extra.Click += (_, _) => { acted = true; win.Close(); };
        // While the dialog is up, the flag keeps both polls from stacking another dialog over it.
        _userModalUp = true;
        try { win.ShowDialog(); } finally { _userModalUp = false; }
        // Closing the converted notice in any way dismisses it in the app core on a worker thread,
        // with errors ignored.
        if (key == AtRestConverted) { _ = Task.Run(() => { try { app.DismissAtRestNotice(); } catch { } }); return; }
        // Only the action button sets acted; Close or Escape leaves things unchanged.
        if (!acted) return;
        // Replacing the manifest needs a second confirmation that defaults to Cancel.
        if (key == AtRestLegacyManifest && MessageBox.Show(this,
            c["windows.at_rest_replace_confirm", "이전 형식의 노트 목록 파일은 이 기기에 따로 보관되고, 그 파일에만 있던 변경은 반영되지 않습니다. 이 기기의 목록으로 바꿀까요?"], title, MessageBoxButton.OKCancel,
            MessageBoxImage.Warning, MessageBoxResult.Cancel) != MessageBoxResult.OK) return;
        // Legacy items are converted, otherwise the manifest is replaced, on a worker thread; an
        // error is shown unless the window is tearing down.
        Task.Run(() => { if (key == AtRestLegacyFound) app.ConvertLateLegacy(); else app.ReplaceLateLegacyManifest(); })
            .ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                if (vault == _activeVaultId) _atRestShown.Remove(vault); // 실패 뒤 그대로면 감시가 다시 세 알림을 올린다
                if (t.IsFaulted && !TearingDown)
                    MessageBox.Show(this, t.Exception?.GetBaseException().Message ?? "", title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }));
    }

    private void PollHeldDeletions()
    {
        // Guarded like PollAtRestNotice so one held-deletions check runs at a time.
        if (_heldPollRunning || _userModalUp || TearingDown) return;
        var app = _app;
        var vault = _activeVaultId; // 알림 처리 때 같은 스페이스인지(전환 사이에 끝나면 버림) 판단하려고 잡아 둔다
        if (app == null || string.IsNullOrEmpty(vault)) return;
        _heldPollRunning = true;
        // A failed call is treated as a null result.
        Task.Run(() => { try { return app.HeldDeletions(); } catch { return null; } })
            .ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                _heldPollRunning = false;
                if (TearingDown || vault != _activeVaultId || t.IsFaulted) return;
                var held = t.Result;
                // With nothing held, the vault's remembered count is forgotten, so the same count
                // later asks again.
                if (held == null || held.count == 0) { _heldAsked.Remove(vault); return; }
                // The user is asked once per count; a changed count asks again.
                if (_heldAsked.TryGetValue(vault, out var asked) && asked == held.count) return;
                if (_userModalUp) return; // 다른 확인창 위에 또 올리지 않는다
                _heldAsked[vault] = held.count;
                AskHeldDeletions(app, vault, held);
            }));
    }
}
