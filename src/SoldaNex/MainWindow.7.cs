/*
 * Sidebar commands for the main window, each checking permission or asking for confirmation first,
 * then doing the core work off the UI thread, then refreshing the tree and panels. Most writes go
 * through CoreWrite, which serializes them via CoreWrites and runs UI follow-up only if the core
 * instance captured at the start is still current. Delete commands first run lookups on a worker,
 * such as note access, attachments only that note uses, or note counts under a folder, and use the
 * answers to word the confirmation. The folder list in _folders drives the move picker, subtree
 * exclusion and the recursive counts. The same class also handles pending attachment reveals,
 * block reordering and the folder view's file list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// The main window: sidebar commands for notes, folders and sections, the delete
/// confirmations, and the folder view's file list.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>Walks up the visual tree to the enclosing <see cref="ListBoxItem"/>.</summary>
    private static ListBoxItem? ItemFromElement(DependencyObject? el)
    {
        while (el != null && el is not ListBoxItem) el = VisualTreeHelper.GetParent(el);
        // Returns null when no ancestor is a ListBoxItem, including when the walk starts from
        // null.
        return el as ListBoxItem;
    }

    /// <summary>
    /// Park the pending attachment reveal and offer it to every panel host; a host that
    /// cannot take it yet leaves it parked for a later open.
    /// </summary>
    private void RevealAttachmentAfterOpen(string docId, string attachmentId)
    {
        // Only one reveal is parked at a time; a new call replaces any earlier one, and the
        // timestamp starts its RevealWindow expiry.
        _pendingAttachmentReveal = (docId, attachmentId, DateTime.UtcNow);
        // Once one host accepts, the slot is cleared, so the remaining hosts see nothing to take.
        foreach (var h in _hosts) TakePendingAttachmentReveal(h, docId);
    }

    private void TakePendingAttachmentReveal(PanelHost host, string docId)
    {
        // A reveal for a different note stays parked; this host simply does not take it.
        if (_pendingAttachmentReveal is not { } r || r.DocId != docId) return;
        // A reveal older than RevealWindow is dropped instead of offered, so a later open of the
        // same note does not jump to a stale attachment.
        if (DateTime.UtcNow - r.At > RevealWindow)
        {
            _pendingAttachmentReveal = null;
            return;
        }
        // The slot is cleared only when the host reports that it revealed the attachment; a false
        // result keeps it for the next call with this docId.
        if (host.RevealAttachment(docId, r.AttachmentId)) _pendingAttachmentReveal = null;
    }

    private void NewNoteBtn_Click(object sender, RoutedEventArgs e) => CreateNote(_targetFolderId);
    private void NewFolderBtn_Click(object sender, RoutedEventArgs e) => CreateFolder(_targetFolderId);

    // The create runs off the UI thread; the tree refreshes only after it returns.
    private async void CreateNote(string? folderId)
    {
        // Refused before any core call, so nothing is created in a folder the user cannot add to.
        if (!CanAddIn(folderId)) { ShowNoPermission(Strings["sidebar.new_note_failed","새 노트 실패"]);  return; }
        try
        {
            // The settings are read on the UI thread, before the worker starts, and handed to it
            // as plain strings.
            string author = _settings.GetString("default_author", "");
            string bg = _settings.GetString("default_bg_color", "#ffffff");
            var doc = await Task.Run(() =>
            {
                var created = _app!.CreateDocument(folderId);
                // The defaults go on inside the same worker step, so the note already has its
                // author and background when the tree refresh reads it.
                ApplyNoteDefaults(created.id, author, bg);
                return created;
            });
            // The tree refresh is awaited before opening, so the new note is in the sidebar by the
            // time its tab appears.
            await RefreshTreeAsync();
            // Set before OpenNote, so the open that follows can find which note should get title
            // focus.
            _pendingTitleFocusDocId = doc.id;
            OpenNote(doc, addTab: true);
        }
        catch (Exception e)
        {
            MessageBox.Show(this, ErrorText(e),  Strings["sidebar.new_note_failed","새 노트 실패"]);
        }
    }

    private async void DuplicateNote(string docId, Action? after = null)
    {
        string title = Strings["sidebar.duplicate_note","노트 복제"];
        // The permission is checked against the source note's folder; an unresolved note passes a
        // null folder to CanAddIn.
        if (!CanAddIn(ResolveDocMeta(docId)?.folderId)) { ShowNoPermission(title); return; }
        try
        {
            await Task.Run(() => _app!.DuplicateDocument(docId));
            await RefreshTreeAsync();
            // The callback runs only after a successful duplicate and the completed refresh; on
            // failure the message box shows instead.
            after?.Invoke();
        }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), title); }
    }

    private void ApplyNoteDefaults(string docId, string author, string bg)
    {
        // A white background counts as no custom colour; with author "" and bg "#ffffff" the
        // method returns without touching the properties.
        bool customBg = !string.IsNullOrEmpty(bg) && bg != "#ffffff";
        if (string.IsNullOrEmpty(author) && !customBg) return;
        try
        {
            // A properties string that parses to something other than an object is replaced by an
            // empty object, so only the defaults get written.
            var obj = JsonNode.Parse(_app!.GetDocProperties(docId)) as JsonObject ?? new JsonObject();
            if (!string.IsNullOrEmpty(author)) obj["author"] = author;
            if (customBg) obj["bg_color"] = bg;
            // The whole object is written back, so keys other than author and bg_color keep their
            // values.
            _app.SetDocProperties(docId, obj.ToJsonString());
        }
        catch { /* a defaults miss must not block creation */ }
    }

    private void CreateFolder(string? parentId)
    {
        string? name = Dialogs.Prompt(this, Strings["sidebar.new_folder","새 폴더"], Strings["create.name","이름"], Strings["sidebar.new_folder_name","새 폴더"]);
        // A cancelled prompt (null) or a blank name stops before any write.
        if (string.IsNullOrWhiteSpace(name)) return;
        // On success, the parent folder is expanded by removing its id from the collapsed_folders
        // setting.
        CoreWrite(app => app.CreateFolder(name, parentId), Strings["sidebar.new_folder_failed","폴더 생성 실패"], () =>
        {
            // A top-level folder has no parent to expand.
            if (parentId is not { } p) return;
            var set = new HashSet<string>(_settings.GetStringArray("collapsed_folders"));
            // The setting is written only when the parent was actually collapsed.
            if (set.Remove(p)) _settings.SetStringArray("collapsed_folders", set);
        });
    }

    private void RenameRow(SidebarRow row)
    {
        string? name = Dialogs.Prompt(this, Strings["sidebar.rename","이름 변경"], Strings["create.name","이름"], row.Title);
        // An unchanged name makes no write.
        if (string.IsNullOrWhiteSpace(name) || name == row.Title) return;
        string fail = Strings["sidebar.rename_failed","이름 바꾸기 실패"];
        string id = row.Id;
        // Folders and sections are renamed through the same core call.
        if (row.Kind is RowKind.Folder or RowKind.Section)
        {
            CoreWrite(app => app.RenameFolder(id, name), fail);
        }
        else
        {
            // The open note's title follows the rename right away.
            SetOpenNoteTitle(id, name);
            // The slot update runs only after the core rename succeeds and while the same core is
            // open.
            CoreWrite(app => app.RenameDocument(id, name), fail, () =>
            {
                // Re-push the cached properties with the new title to every slot showing
                // the renamed note.
                foreach (var slot in _slots)
                    if (slot.Host.CurrentDocId == id && CachedProps(id) is { } props)
                        try { slot.Host.PushProperties(name, props.ToJsonString()); }
                        catch { /* the slot keeps its cached title until a reopen */ }
            });
        }
    }

    private void MoveRow(SidebarRow row)
    {
        // For a folder or section, the picker leaves out itself and its descendants.
        var choices = new List<Dialogs.FolderChoice> { new(null, "⌂ " + Strings["sidebar.unfiled","미분류"]) };
        // Notes need no exclusion, so every folder is offered to them.
        bool sectionMove = row.Kind is RowKind.Folder or RowKind.Section;
        var excluded = sectionMove ? SubtreeFolderIds(row.Id) : null;
        foreach (var (f, depth) in FlattenFolders())
            if (excluded == null || !excluded.Contains(f.id))
                choices.Add(new Dialogs.FolderChoice(f.id, new string(' ', depth * 2) + f.name));
        // ok is false on cancel; a true result with a null target is the unfiled entry.
        var (ok, target) = Dialogs.PickFolder(this, Strings["sidebar.move_to_folder","폴더로 이동"], choices);
        if (!ok) return;
        // Only folder moves skip a no-op target; a note move is sent even to its current folder.
        if (sectionMove && target == row.FolderId) return; // already there
        CoreWrite(sectionMove
            ? app => app.MoveFolder(row.Id, target)
            : NoteMove(row.Id, target), Strings["sidebar.move_item_failed","이동 실패"]);
    }

    // A sub-note moved to another folder is detached from its parent and becomes a
    // regular note there.
    private Action<QuanotroApp> NoteMove(string docId, string folderId)
        => _subnoteParent.ContainsKey(docId)
            ? app => app.DetachSubnote(docId, folderId)
            : app => app.MoveDocument(docId, folderId);

    /// <summary>
    /// Serialized core write: runs through <c>CoreWrites</c>, refreshes the tree on success,
    /// and reports failure. <paramref name="after"/> runs only while the same core is still
    /// open.
    /// </summary>
    private async Task<bool> CoreWrite(Action<QuanotroApp> work, string failTitle, Action? after = null)
    {
        // The captured core reference is the session guard: if the core changed while the
        // write ran, the UI steps are skipped.
        var app = _app!;
        // The work gets the captured core, not _app, so it acts on the session it started in.
        try { await CoreWrites.RunAsync(() => work(app)); }
        catch (Exception e)
        {
            // A failure from an ended session is returned quietly without a message box.
            if (ReferenceEquals(app, _app))
                MessageBox.Show(this, ErrorText(e), failTitle);
            return false;
        }
        // The write went through, but the core changed, so false is returned and neither the
        // callback nor the refresh runs.
        if (!ReferenceEquals(app, _app)) return false;
        after?.Invoke();
        // The refresh runs after the callback, so the callback's settings changes, such as
        // collapsed folders, are in place when the tree redraws.
        RefreshTree();
        return true;
    }

    private void CreateSectionInteractive()
    {
        string? name = Dialogs.Prompt(this, Strings["sidebar.add_folder","폴더 추가"], Strings["create.name","이름"], Strings["sidebar.new_folder_name","새 폴더"]);
        if (string.IsNullOrWhiteSpace(name)) return;
        // Sections are created with a name only, with no parent argument.
        CoreWrite(app => app.CreateSection(name), Strings["sidebar.new_folder_failed","폴더 생성 실패"]);
    }

    private void DeleteSectionRow(SidebarRow row)
    {
        var s = Strings;
        // Any result but OK, including closing the box, cancels the delete.
        if (MessageBox.Show(this, s["section.delete_confirm","이 섹션을 삭제할까요?"],
                s["sidebar.delete_folder","폴더 삭제"], MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
        string id = row.Id;
        CoreWrite(app => app.DeleteSection(id), s["sidebar.delete_folder","폴더 삭제"]);
    }

    /// <summary>
    /// Moves a block by <paramref name="delta"/> places among the visible blocks.
    /// </summary>
    private void MoveBlockBy(string blockId, int delta)
    {
        // Example: with visible blocks [a, b, c], MoveBlockBy("b", 1) gives i=1 and j=2, so
        // MoveBlock("b", "c") is called.
        var visible = VisibleBlocks(_blockOrder);
        int i = visible.IndexOf(blockId);
        int j = i + delta;
        // A block that is not visible (i = -1), or a step past either end, is ignored.
        if (i < 0 || j < 0 || j >= visible.Count) return;
        MoveBlock(blockId, visible[j]);
    }

    private bool CanMoveBlockBy(string blockId, int delta)
    {
        var visible = VisibleBlocks(_blockOrder);
        int i = visible.IndexOf(blockId);
        // Uses the same bounds as MoveBlockBy, so a command enabled here never hits the silent
        // return there.
        return i >= 0 && i + delta >= 0 && i + delta < visible.Count;
    }

    private async void DeleteRow(SidebarRow row)
    {
        if (row.Kind != RowKind.Note) return; // note deletion only
        // The access lookup runs off the UI thread.
        var app = _app!; // the session at menu time — a folder switch voids the queued steps.
        string id = row.Id;
        bool canDelete;
        // An access lookup that throws counts as allowed, so the delete goes on to the
        // confirmation.
        try { canDelete = await Task.Run(() => { try { return app.DocAccess(id).canDelete; } catch { return true; } }); }
        catch { canDelete = true; }
        // The lookup awaited off the UI thread; if the core changed meanwhile, the steps for the
        // old session stop here.
        if (!ReferenceEquals(app, _app)) return;
        if (!canDelete) { ShowNoPermission(Strings["sidebar.delete","삭제"]); return; }
        if (!Dialogs.Confirm(this,
                Strings["sidebar.delete_trash_confirm","‘" + row.Title + "’을(를) 휴지통으로 이동할까요?",
                    ("name", row.Title)],
                Strings["sidebar.delete","삭제"]))
            return;
        // Attachments referenced only by this note may be deleted along with it; the
        // dialog offers that only when there are any. A lookup failure just means there
        // is nothing to offer.
        OrphanAttachment[] exclusive = [];
        // Any failure gives an empty list, which leads to a plain delete with no attachment
        // question.
        try { exclusive = await Task.Run(() => { try { return app.DocExclusiveAttachments(id); } catch { return Array.Empty<OrphanAttachment>(); } }); }
        catch { /* the lookup is advisory; without it a plain delete is all that is on offer */ }
        // Second await, second session check before another dialog is shown.
        if (!ReferenceEquals(app, _app)) return;
        bool withAttachments = false;
        if (exclusive.Length > 0)
        {
            // A null answer cancels the whole delete, not just the attachment part.
            if (AskDeleteWithAttachments(exclusive.Length) is not { } r) return; // cancel
            withAttachments = r;
        }
        // The worker picks the core call from the answer captured here; the note-only path is also
        // used when no exclusive attachments exist.
        CoreWrite(a =>
        {
            if (withAttachments) a.DeleteDocumentWithAttachments(id);
            else a.DeleteDocument(id);
        }, Strings["sidebar.delete_failed","삭제 실패"], () =>
        {
                // A deleted note's tabs close (PanelEditing.cs).
                _panels.CloseTab(id);
                // The panels are redrawn only when at least one slot exists.
                if (_slots.Count > 0) UpdatePanels();
                RefreshTrashIfShown();
                // Panel state is persisted after the tab close, so a restart does not reopen the
                // deleted note.
                PersistPanels();
        });
    }

    /// <summary>
    /// Three answers, not two: cancel (null), delete the note only (false), or delete the
    /// note with the attachments only this note references (true).
    /// </summary>
    private bool? AskDeleteWithAttachments(int count)
    {
        // Stays null when the window closes any other way, such as the cancel button, Escape or
        // the title-bar close.
        bool? answer = null;
        var s = Strings;
        var win = NewModal(s["note.delete_attachments_confirm","첨부된 이미지와 파일들을 삭제하시겠습니까?"], 420);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(s["note.delete_attachments_confirm","첨부된 이미지와 파일들을 삭제하시겠습니까?"]));
        // The count of exclusive attachments is shown under the question in parentheses.
        panel.Children.Add(new TextBlock { Text = $"({count})", FontSize = 11, Foreground = Brushes.Gray,
            Margin = new Thickness(0, 0, 0, 10) });
        var buttons = ButtonRow();
        var cancel = new Button { Content = s["common.cancel","취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var noteOnly = new Button { Content = s["note.delete_note_only","노트만 삭제"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        // IsDefault makes Enter choose deleting with attachments; IsCancel on the cancel button
        // lets Escape close with null.
        var withAtts = new Button { Content = s["note.delete_with_attachments","함께 삭제"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
        buttons.Children.Add(cancel);
        buttons.Children.Add(noteOnly);
        buttons.Children.Add(withAtts);
        panel.Children.Add(buttons);
        win.Content = panel;
        // Click sets the answer, then closes.
        noteOnly.Click += (_, _) => { answer = false; win.Close(); };
        withAtts.Click += (_, _) => { answer = true; win.Close(); };
        // Blocks until a button or the title bar closes the window, then returns whatever the
        // click handlers set.
        win.ShowDialog();
        return answer;
    }

    /// <summary>
    /// The folder plus every folder nested under it — a folder may not be moved under
    /// itself or its descendants.
    /// </summary>
    private HashSet<string> SubtreeFolderIds(string folderId)
    {
        // The start folder is in the set, so a folder cannot pick itself as its new parent.
        var set = new HashSet<string> { folderId };
        var stack = new Stack<string>();
        stack.Push(folderId);
        while (stack.Count > 0)
        {
            var id = stack.Pop();
            foreach (var f in _folders.Where(f => f.parentId == id))
                if (set.Add(f.id)) stack.Push(f.id);
        }
        return set;
    }

    /// <summary>
    /// Recursive count of every note in a folder and its sub-folders. A visited set bounds
    /// the walk should the folder list hold a cycle.
    /// </summary>
    private static int FolderNoteCount(QuanotroApp app, List<FolderMeta> folders, string folderId)
    {
        int count = 0;
        var stack = new Stack<string>();
        stack.Push(folderId);
        var visited = new HashSet<string> { folderId };
        while (stack.Count > 0)
        {
            var id = stack.Pop();
            // Each folder's own notes are counted with one core call per folder; sub-folder notes
            // come from their own pass.
            try { count += app.ListDocuments(id).Length; }
            catch { /* a folder that cannot be read contributes no notes */ }
            // Children come from the folders list passed in, not from _folders, so a worker can
            // walk a snapshot.
            foreach (var child in folders.Where(f => f.parentId == id))
                if (visited.Add(child.id)) stack.Push(child.id);
        }
        return count;
    }

    /// <summary>
    /// Whether a folder has any contents — a nested folder, a note, or a file. A folder whose
    /// contents cannot be read yields true: when unsure, take the "has contents" path.
    /// </summary>
    private static bool FolderHasContents(QuanotroApp app, List<FolderMeta> folders, string folderId)
    {
        try
        {
            // The in-memory child check comes first, so the core lists are read only for leaf
            // folders, and files are read only when there are no notes.
            return folders.Any(f => f.parentId == folderId)
                || app.ListDocuments(folderId).Length > 0
                || app.ListFolderFiles(folderId).Length > 0;
        }
        catch { return true; }
    }

    /// <summary>
    /// Move a folder and its whole subtree to the Trash, after a confirmation that counts
    /// the notes inside when there are any.
    /// </summary>
    private async void DeleteFolderRow(SidebarRow row)
    {
        if (row.Kind != RowKind.Folder) return;
        var app = _app!; // capture-guarded: a folder switch mid-flight voids these steps
        string folderId = row.Id;
        // The worker gets a copy, so a UI-thread tree refresh replacing _folders cannot change the
        // list during the walk.
        var folders = _folders.ToList(); // snapshot for the worker's subtree walk
        int noteCount;
        try
        {
            // The recursive count runs only when the folder has contents; an empty folder skips
            // straight to 0.
            noteCount = await Task.Run(() =>
                FolderHasContents(app, folders, folderId) ? FolderNoteCount(app, folders, folderId) : 0);
        }
        catch { noteCount = 0; }
        if (!ReferenceEquals(app, _app)) return; // the session ended while the count ran
        // The %lld placeholder is replaced with the count, such as 3 notes giving "…노트 3개…".
        string msg = noteCount > 0
            ? Strings["sidebar.delete_folder_confirm_notes","이 폴더와 그 안의 노트 %lld개가 함께 삭제됩니다. 삭제 자료는 휴지통에 넣습니다."].Replace("%lld", noteCount.ToString())
            : Strings["sidebar.delete_folder_confirm","이 폴더를 삭제할까요? 삭제 자료는 휴지통에 넣습니다."];
        if (!Dialogs.Confirm(this, msg, Strings["sidebar.delete_folder","폴더 삭제"])) return;
        try
        {
            // The write runs through CoreWrites directly instead of CoreWrite, because the refresh
            // here is awaited and followed by tab clean-up.
            await CoreWrites.RunAsync(() => app.DeleteFolder(folderId));
            if (!ReferenceEquals(app, _app)) return; // session ended after the write — UI steps belong to the new one
            // The tree must be reloaded before the tab loop, because ResolveDocMeta and _folders
            // are read from the refreshed state.
            await RefreshTreeAsync();
            if (!ReferenceEquals(app, _app)) return; // the tree read is another await
            RefreshTrashIfShown();
            // Tabs for notes that went to the Trash close.
            foreach (var d in _panels.DocIds.Distinct().ToList())
                if (ResolveDocMeta(d) == null) _panels.CloseTab(d);
            // A browse tab showing the trashed folder falls back to the unfiled view.
            if (_panels.PageTab(TabKind.Browse) is { FolderId: not null } b
                && _folders.All(f => f.id != b.FolderId)) b.FolderId = null;
            // Redraw and persist come last, after all tab changes are made.
            UpdatePanels();
            PersistPanels();
        }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), Strings["sidebar.delete_failed","삭제 실패"]); }
    }

    private void RefreshTrashIfShown()
    {
        // A hidden trash panel is left alone; it gets its data when it is shown.
        if (TrashPanel.Visibility == Visibility.Visible) RefreshTrash();
    }

    private List<(FolderMeta Folder, int Depth)> FlattenFolders()
    {
        // The lookup is keyed by parentId, with null holding the top-level folders.
        var byParent = _folders.ToLookup(f => f.parentId);
        var outp = new List<(FolderMeta, int)>();

        void Emit(string? parent, int depth)
        {
            // Each level is sorted by position and then by name; every folder is followed at once
            // by its own subtree, one depth deeper.
            foreach (var f in byParent[parent].OrderBy(x => x.position).ThenBy(x => x.name))
            {
                outp.Add((f, depth));
                Emit(f.id, depth + 1);
            }
        }

        // Example: top-level X with child Y and top-level Z gives (X,0), (Y,1), (Z,0), which
        // MoveRow indents by two spaces per level.
        Emit(null, 0);
        return outp;
    }

    private async void AddFileBtn_Click(object sender, RoutedEventArgs e)
    {
        var dlg = new Microsoft.Win32.OpenFileDialog
        {
            Title =  Strings["folderview.add_file","파일 추가…"],
            Multiselect = false,
        };
        // ShowDialog returns bool?; a null or false result means cancel.
        if (dlg.ShowDialog() != true) return;
        string path = dlg.FileName;
        string name = System.IO.Path.GetFileName(path);
        try
        {
            // The folder id is read before the await; reading and importing the file runs
            // off the UI thread.
            string fid = _filesFolderId!;
            await Task.Run(() =>
            {
                // The whole file is read into memory before it is imported.
                var bytes = System.IO.File.ReadAllBytes(path);
                // The value returned by the import is used as the file's hash when it is linked
                // into the folder.
                var fileHash = _app!.ImportAttachment(name, bytes);
                _app.AddFolderFile(fid, fileHash, name);
            });
            // The file list reloads only after the worker finished; any failure skips it and shows
            // the message box.
            RefreshFiles();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex),  Strings["folderview.add_file_failed","파일 추가 실패"]);
        }
    }

    private void FileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // The double-click acts on the selected row, which the first click of the double-click has
        // already selected.
        if (FileList.SelectedItem is FolderItemRow row) ActivateFolderItem(row);
    }

    private void FileList_RightDown(object sender, MouseButtonEventArgs e)
    {
        // The file list's context menu acts on selected rows — select the one under the
        // pointer first.
        if (e.OriginalSource is DependencyObject src
            && ItemsControl.ContainerFromElement(FileList, src) is ListBoxItem item)
            item.IsSelected = true;
    }
}
