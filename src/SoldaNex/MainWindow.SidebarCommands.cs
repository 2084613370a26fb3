/*
 * Runs the sidebar commands of the main window: it creates, duplicates, renames, moves and deletes
 * notes, folders and sections, and it handles the file list's add, double-click and right-click.
 * Each command first asks the user through a prompt, picker or confirmation, or checks permission.
 * It then hands the store change to the core app object, mostly through CoreWrite, which runs the
 * write in the background, shows an error on failure, runs an optional follow-up and refreshes the
 * tree. The async delete commands keep the `_app` they started with and drop their later steps if
 * `_app` has been replaced while they waited. The folder helpers walk `_folders` by `parentId` to
 * flatten the tree, collect a subtree or count the notes in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// 메모스트 창 — 다중 탭·분할 패널 워크스페이스.
/// 노트·폴더의 id는 문자열로 다룬다.
public partial class MainWindow : Window
{
    // ---- 사이드바 ---------------------------------------------------------

    private void NewNoteBtn_Click(object sender, RoutedEventArgs e) => CreateNote(_targetFolderId);

    private void NewFolderBtn_Click(object sender, RoutedEventArgs e) => CreateFolder(_targetFolderId);

    /// 새 노트를 `folderId` (None이면 해제 상태) 아래에 만들어 열고 제목 칸으로
    /// 포커스를 옮긴다.
    private async void CreateNote(string folderId)
    {
        // The permission check comes before any background work, so a refusal creates nothing and
        // only shows the no-permission notice.
        if (!CanAddIn(folderId))
        {
            ShowNoPermission(Strings["sidebar.new_note_failed", "새 노트 실패"]);
            return;
        }
        try
        {
            // The settings are read on the UI thread before Task.Run, and the closure captures the
            // values it needs.
            var author = _settings.GetString("default_author", "");
            var bg = _settings.GetString("default_bg_color", "#ffffff");
            // Creating the note and applying its defaults both run off the UI thread;
            // ApplyNoteDefaults swallows its own errors, so only a failure in CreateDocument
            // reaches the catch below.
            var doc = await Task.Run(() =>
            {
                var created = _app.CreateDocument(folderId);
                ApplyNoteDefaults(created.id, author, bg);
                return created;
            });
            // The tree is refreshed before the note opens, and the pending id is set before
            // OpenNote, which marks this note as the one whose title box should take focus.
            await RefreshTreeAsync();
            _pendingTitleFocusDocId = doc.id;
            OpenNote(doc, true);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["sidebar.new_note_failed", "새 노트 실패"]);
        }
    }

    /// 노트 복제. `after`는 복제와 트리 새로고침이 끝난 뒤 호출된다.
    private async void DuplicateNote(string docId, Action after = null)
    {
        var title = Strings["sidebar.duplicate_note", "노트 복제"];
        // Permission is judged on the folder of the source note; if its meta can't be resolved, a
        // null folder id goes to CanAddIn as is.
        if (!CanAddIn(ResolveDocMeta(docId)?.folderId))
        {
            ShowNoPermission(title);
            return;
        }
        try
        {
            await Task.Run(() => _app.DuplicateDocument(docId));
            await RefreshTreeAsync();
            // `after` runs only when both the duplicate and the refresh succeed; an exception
            // skips it and shows the error.
            after?.Invoke();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), title);
        }
    }

    private void ApplyNoteDefaults(string docId, string author, string bg)
    {
        // A white background counts as no background, and the compare is exact text. For example,
        // author "" and bg "#ffffff" return at once without reading or writing properties, while
        // "#FFFFFF" would be written.
        var useBg = !string.IsNullOrEmpty(bg) && bg != "#ffffff";
        if (string.IsNullOrEmpty(author) && !useBg) return;
        try
        {
            // The existing properties are merged rather than replaced; a result that is not a JSON
            // object is swapped for an empty object, which drops whatever it held.
            var props = JsonNode.Parse(_app.GetDocProperties(docId)) is JsonObject o ? o : new JsonObject();
            if (!string.IsNullOrEmpty(author)) props["author"] = author;
            if (useBg) props["bg_color"] = bg;
            _app.SetDocProperties(docId, props.ToJsonString());
        }
        catch
        {
            // 기본값 적용 실패는 노트 생성 자체를 막지 않는다.
        }
    }

    private void CreateFolder(string parentId)
    {
        var name = Dialogs.Prompt(this, Strings["sidebar.new_folder", "새 폴더"],
            Strings["create.name", "이름"], Strings["sidebar.new_folder_name", "새 폴더"]);
        if (string.IsNullOrWhiteSpace(name)) return;
        // The returned task is not awaited; errors are reported inside CoreWrite.
        CoreWrite(app => app.CreateFolder(name, parentId),
            Strings["sidebar.new_folder_failed", "폴더 생성 실패"],
            // 새 폴더를 만든 부모 폴더는 펼친다.
            after: () =>
            {
                if (parentId == null) return;
                // After a successful create, the parent is taken out of the `collapsed_folders`
                // setting so it shows expanded; the setting is written only if the parent was
                // actually listed. A null parent (root) is skipped above.
                var collapsed = new HashSet<string>(_settings.GetStringArray("collapsed_folders"));
                if (collapsed.Remove(parentId))
                    _settings.SetStringArray("collapsed_folders", collapsed);
            });
    }

    /// 폴더·섹션 또는 노트의 이름을 바꾼다. 노트면 열려 있는 편집기에도 새 이름을
    /// 반영한다.
    private void RenameRow(SidebarRow row)
    {
        var name = Dialogs.Prompt(this, Strings["sidebar.rename", "이름 변경"],
            Strings["create.name", "이름"], row.Title);
        // A blank name or the unchanged title ends the rename without any write.
        if (string.IsNullOrWhiteSpace(name) || name == row.Title) return;
        var failText = Strings["sidebar.rename_failed", "이름 바꾸기 실패"];
        var docId = row.Id;
        // Folders and sections both go through RenameFolder; every other row kind is renamed as a
        // document.
        if (row.Kind is RowKind.Folder or RowKind.Section)
            CoreWrite(app => app.RenameFolder(docId, name), failText);
        else
        {
            // The open editor's title is set at once, before the background rename starts.
            SetOpenNoteTitle(docId, name);
            CoreWrite(app => app.RenameDocument(docId, name), failText,
                after: () =>
                {
                    // 이 노트를 띄운 편집기에 캐시된 속성과 함께 새 이름을 보낸다.
                    foreach (var slot in _slots)
                        if (slot.Host.CurrentDocId == docId && CachedProps(docId) is JsonObject o)
                            try
                            {
                                // Each push is wrapped on its own, so a failing editor does not
                                // stop the loop over the other slots.
                                slot.Host.PushProperties(name, o.ToJsonString());
                            }
                            catch
                            {
                            }
                });
        }
    }

    /// 폴더 또는 노트를 다른 폴더로 이동(루트로도 가능).
    private void MoveRow(SidebarRow row)
    {
        // The first choice has a null id and stands for the root (unfiled) position.
        var map = new List<Dialogs.FolderChoice> { new(null, "⌂ " + Strings["sidebar.unfiled", "미분류"]) };
        // 폴더는 자기 자신이나 하위 폴더로 옮길 수 없으므로 그 하위 트리는 목록에서 뺀다.
        var subtree = row.Kind is RowKind.Folder or RowKind.Section
            ? SubtreeFolderIds(row.Id) : null;
        foreach (var entry in FlattenFolders())
        {
            var folder = entry.Folder;
            // SubtreeFolderIds includes the folder itself, so the folder can't be picked as its
            // own target either.
            if (subtree != null && subtree.Contains(folder.id)) continue;
            // Indentation is two spaces per depth level; for example, a folder at depth 2 is
            // listed after four spaces.
            map.Add(new Dialogs.FolderChoice(folder.id, new string(' ', entry.Depth * 2) + folder.name));
        }
        var (ok, target) = Dialogs.PickFolder(this,
            Strings["sidebar.move_to_folder", "폴더로 이동"], map);
        if (!ok) return;
        // 폴더를 이미 있는 자리로 옮기면 아무것도 하지 않는다.
        if (row.Kind is RowKind.Folder or RowKind.Section && target == row.FolderId) return;
        // Folders and sections use MoveFolder; notes get the action chosen by NoteMove, which
        // depends on whether the note is listed in `_subnoteParent`.
        CoreWrite(row.Kind is RowKind.Folder or RowKind.Section
                ? app => app.MoveFolder(row.Id, target)
                : NoteMove(row.Id, target),
            Strings["sidebar.move_item_failed", "이동 실패"]);
    }

    /// 노트 이동 — 서브노트면 DetachSubnote, 일반 노트면 MoveDocument.
    private Action<QuanotroApp> NoteMove(string docId, string folderId) =>
        _subnoteParent.ContainsKey(docId)
            ? app => app.DetachSubnote(docId, folderId)
            : app => app.MoveDocument(docId, folderId);

    /// 쓰기 작업을 백그라운드에서 돌리고 실패하면 경고한다. 성공하면 `after`를
    /// 호출한 뒤 트리를 새로고침한다. 예외면 false(이 경우 `after`는 호출되지 않는다).
    private async Task<bool> CoreWrite(Action<QuanotroApp> work, string failTitle,
        Action after = null)
    {
        // 작업 도중 앱이 바뀌면 이후 단계를 버린다.
        var app = _app;
        // `work` is given the captured app, not `_app`, so the write always goes to the app that
        // was current when the command started.
        try
        {
            await CoreWrites.RunAsync(() => work(app));
        }
        catch (Exception ex)
        {
            // If the app changed during the write, the error is not shown, since it belongs to an
            // app that is no longer on screen.
            if (app != _app) return false;
            MessageBox.Show(this, ErrorText(ex), failTitle);
            return false;
        }
        // A successful write on a replaced app also returns false, so callers can't tell it apart
        // from a failure.
        if (app != _app) return false;
        after?.Invoke();
        // The tree refresh comes after `after`, so it already sees any settings that `after`
        // changed, such as the collapsed folder list.
        RefreshTree();
        return true;
    }

    /// 폴더(섹션) 추가 다이얼로그.
    private void CreateSectionInteractive()
    {
        var name = Dialogs.Prompt(this, Strings["sidebar.add_folder", "폴더 추가"],
            Strings["create.name", "이름"], Strings["sidebar.new_folder_name", "새 폴더"]);
        if (string.IsNullOrWhiteSpace(name)) return;
        // No parent id is passed: sections are created by name alone.
        CoreWrite(app => app.CreateSection(name), Strings["sidebar.new_folder_failed", "폴더 생성 실패"]);
    }

    /// 섹션 삭제(확인 필요).
    private void DeleteSectionRow(SidebarRow row)
    {
        var s = Strings;
        // Anything other than OK, including closing the box, cancels the delete.
        if (MessageBox.Show(this, s["section.delete_confirm", "이 섹션을 삭제할까요?"], s["sidebar.delete_folder", "폴더 삭제"],
                MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
        var sectionId = row.Id;
        CoreWrite(app => app.DeleteSection(sectionId),
            s["sidebar.delete_folder", "폴더 삭제"]);
    }

    /// <summary>
    /// Moves a block one or more places within the visible blocks only. For example, with visible
    /// [a, b, c], MoveBlockBy(c, -1) computes target 1 and calls MoveBlock(c, b).
    /// </summary>
    private void MoveBlockBy(string blockId, int delta)
    {
        var visible = VisibleBlocks(_blockOrder);
        var index = visible.IndexOf(blockId);
        var target = index + delta;
        // An index of -1 means the block is hidden or missing; that case and moves past either end
        // do nothing.
        if (index < 0 || target < 0 || target >= visible.Count) return;
        MoveBlock(blockId, visible[target]);
    }

    /// <summary>
    /// Uses the same bounds test as MoveBlockBy, so it reports true exactly when MoveBlockBy would
    /// call MoveBlock.
    /// </summary>
    private bool CanMoveBlockBy(string blockId, int delta)
    {
        var visible = VisibleBlocks(_blockOrder);
        var index = visible.IndexOf(blockId);
        return index >= 0 && index + delta >= 0 && index + delta < visible.Count;
    }

    /// 노트를 휴지통으로 옮긴다(확인 필요). 작업 도중 앱이 바뀌면
    /// 이후 단계를 버린다.
    private async void DeleteRow(SidebarRow row)
    {
        // Only note rows are handled here; folder rows go through DeleteFolderRow and sections
        // through DeleteSectionRow.
        if (row.Kind != RowKind.Note) return;
        var app = _app;
        var docId = row.Id;
        // 삭제 권한 조회는 백그라운드에서 — 조회 실패는 허용으로 본다.
        bool canDel;
        try
        {
            // There are two catch levels: the inner one covers a failing access lookup, the outer
            // one a failure of the task itself. Both count as permission granted.
            canDel = await Task.Run(() =>
            {
                try
                {
                    return app.DocAccess(docId).canDelete;
                }
                catch
                {
                    return true;
                }
            });
        }
        catch
        {
            canDel = true;
        }
        // After each await, a replaced app ends the command before any dialog is shown.
        if (app != _app) return;
        if (!canDel)
        {
            ShowNoPermission(Strings["sidebar.delete", "삭제"]);
            return;
        }
        if (!Dialogs.Confirm(this,
                Strings["sidebar.delete_trash_confirm", "‘" + row.Title + "’을(를) 휴지통으로 이동할까요?", ("name", row.Title)],
                Strings["sidebar.delete", "삭제"])) return;
        // 이 노트에만 묶인 첨부 — 있으면 함께 지울지 묻는다. 조회 실패는 빈 목록으로 본다.
        OrphanAttachment[] exclusive = [];
        try
        {
            // A failing lookup gives an empty array, which skips the attachment question and
            // deletes the note only.
            exclusive = await Task.Run(() =>
            {
                try
                {
                    return app.DocExclusiveAttachments(docId);
                }
                catch
                {
                    return Array.Empty<OrphanAttachment>();
                }
            });
        }
        catch
        {
        }
        if (app != _app) return;
        var withAttachments = false;
        // The three-way question appears only when exclusive attachments exist; a null answer
        // cancels the whole delete.
        if (exclusive.Length > 0)
        {
            var answer = AskDeleteWithAttachments(exclusive.Length);
            if (answer is not { } choice) return; // 취소
            withAttachments = choice;
        }
        // `withAttachments` is fixed before the write, so the background action only reads it.
        CoreWrite(a =>
            {
                if (withAttachments) a.DeleteDocumentWithAttachments(docId);
                else a.DeleteDocument(docId);
            }, Strings["sidebar.delete_failed", "삭제 실패"],
            after: () =>
            {
                // The note's tab is closed only after a successful delete. The panels are updated
                // only when slots exist, and the new layout is saved last.
                _panels.CloseTab(docId);
                if (_slots.Count > 0) UpdatePanels();
                RefreshTrashIfShown();
                PersistPanels();
            });
    }

    /// 노트 삭제 확인 — ([노트만 삭제] [함께 삭제]). null은 취소, false는
    /// 노트만, true는 첨부와 함께.
    private bool? AskDeleteWithAttachments(int count)
    {
        // `answer` stays null when the dialog closes through Cancel, Esc or the window's close
        // box, because only the two delete buttons set it.
        bool? answer = null;
        var s = Strings;
        var win = NewModal(s["note.delete_attachments_confirm", "첨부된 이미지와 파일들을 삭제하시겠습니까?"], 420);
        var stack = new StackPanel { Margin = new Thickness(20) };
        stack.Children.Add(Body(s["note.delete_attachments_confirm", "첨부된 이미지와 파일들을 삭제하시겠습니까?"]));
        stack.Children.Add(new TextBlock
        {
            Text = $"({count})",
            FontSize = 11,
            Foreground = Brushes.Gray,
            Margin = new Thickness(0, 0, 0, 10),
        });
        var row = ButtonRow();
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true,
        };
        var notesOnly = new Button
        {
            Content = s["note.delete_note_only", "노트만 삭제"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
        };
        var withAttachments = new Button
        {
            Content = s["note.delete_with_attachments", "함께 삭제"],
            Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true,
        };
        row.Children.Add(cancel);
        row.Children.Add(notesOnly);
        row.Children.Add(withAttachments);
        stack.Children.Add(row);
        win.Content = stack;
        notesOnly.Click += (_, _) => { answer = false; win.Close(); };
        withAttachments.Click += (_, _) => { answer = true; win.Close(); };
        win.ShowDialog();
        return answer;
    }

    /// <summary>
    /// An iterative depth-first walk from `folderId` over `parentId` links; the result includes the
    /// start folder. For example, A &gt; B &gt; C gives {A, B, C}. `ids.Add` also stops a parent
    /// cycle from looping forever.
    /// </summary>
    private HashSet<string> SubtreeFolderIds(string folderId)
    {
        var ids = new HashSet<string> { folderId };
        var stack = new Stack<string>();
        stack.Push(folderId);
        while (stack.Count > 0)
        {
            var id = stack.Pop();
            foreach (var child in _folders.Where(f => f.parentId == id))
                if (ids.Add(child.id)) stack.Push(child.id);
        }
        return ids;
    }

    /// 폴더와 그 하위 폴더들에 든 노트 수.
    private static int FolderNoteCount(QuanotroApp app, List<FolderMeta> folders, string folderId)
    {
        // Sums ListDocuments over the folder and every folder below it, walking the same way as
        // SubtreeFolderIds, with `seen` against revisits.
        var count = 0;
        var stack = new Stack<string>();
        stack.Push(folderId);
        var seen = new HashSet<string> { folderId };
        while (stack.Count > 0)
        {
            var id = stack.Pop();
            try
            {
                count += app.ListDocuments(id).Length;
            }
            catch
            {
                // 표시용 집계 — 조회에 실패한 폴더는 건너뛴다.
            }

            foreach (var child in folders.Where(f => f.parentId == id))
                if (seen.Add(child.id)) stack.Push(child.id);
        }
        return count;
    }

    /// 폴더 아래에 하위 폴더·노트·폴더 파일이 하나라도 있는지.
    /// 조회 실패는 비어 있지 않음으로 본다.
    private static bool FolderHasContents(QuanotroApp app, List<FolderMeta> folders, string folderId)
    {
        try
        {
            // The check short-circuits: a child folder answers without any core call, and files
            // are listed only when no documents are found.
            return folders.Any(f => f.parentId == folderId)
                   || app.ListDocuments(folderId).Length > 0
                   || app.ListFolderFiles(folderId).Length > 0;
        }
        catch
        {
            return true;
        }
    }

    /// 폴더 삭제(확인 필요). 항목은 휴지통으로 간다.
    /// 작업 도중 앱이 바뀌면 이후 단계를 버리고, 후속 단계에서도 앱을
    /// 다시 확인한다.
    private async void DeleteFolderRow(SidebarRow row)
    {
        // Only folder rows are handled here; a section row returns without doing anything.
        if (row.Kind != RowKind.Folder) return;
        var app = _app;
        var folderId = row.Id;
        // A snapshot of `_folders` is handed to the background task, so it does not read the live
        // list while the UI may replace it.
        var folders = _folders.ToList();
        // 확인 문구에 넣을 하위 노트 수 — 집계 조회는 백그라운드에서.
        var count = 0;
        try
        {
            // The count is taken only when the folder has contents. A folder that holds only empty
            // subfolders or files still counts 0 and gets the plain confirmation.
            count = await Task.Run(() => FolderHasContents(app, folders, folderId)
                ? FolderNoteCount(app, folders, folderId) : 0);
        }
        catch
        {
            // 집계 실패는 확인 문구만 단순해진다.
        }
        if (app != _app) return;
        // The "%lld" placeholder is replaced with the count; for example, a count of 3 puts "3"
        // into the message.
        var message = count > 0
            ? Strings["sidebar.delete_folder_confirm_notes", "이 폴더와 그 안의 노트 %lld개가 함께 삭제됩니다. 삭제 자료는 휴지통에 넣습니다."].Replace("%lld", count.ToString())
            : Strings["sidebar.delete_folder_confirm", "이 폴더를 삭제할까요? 삭제 자료는 휴지통에 넣습니다."];
        if (!Dialogs.Confirm(this, message, Strings["sidebar.delete_folder", "폴더 삭제"])) return;
        try
        {
            // The delete runs here rather than through CoreWrite so that each later step can check
            // the app again after its own await.
            await CoreWrites.RunAsync(() => app.DeleteFolder(folderId));
            if (app != _app) return;
            await RefreshTreeAsync();
            if (app != _app) return;
            RefreshTrashIfShown();
            // 사라진 노트의 탭을 닫고, 사라진 폴더를 보던 탭은 폴더 선택을 푼다.
            foreach (var docId in _panels.DocIds.Distinct().ToList())
                if (ResolveDocMeta(docId) == null) _panels.CloseTab(docId);
            // After the refresh, the Browse tab loses its folder selection if that folder is no
            // longer in `_folders`.
            var browse = _panels.PageTab(TabKind.Browse);
            if (browse?.FolderId != null && _folders.All(f => f.id != browse.FolderId)) browse.FolderId = null;
            UpdatePanels();
            PersistPanels();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["sidebar.delete_failed", "삭제 실패"]);
        }
    }

    /// 휴지통 보기가 보이고 있으면 새로고침한다.
    private void RefreshTrashIfShown()
    {
        if (TrashPanel.Visibility == Visibility.Visible) RefreshTrash();
    }

    /// 폴더 트리를 트리 순서대로 펼친다. (폴더, 깊이).
    private List<(FolderMeta Folder, int Depth)> FlattenFolders()
    {
        // The lookup groups folders by `parentId`, and the null key holds the root folders, so
        // Walk(null, 0) starts at the roots.
        var byParent = _folders.ToLookup(f => f.parentId);
        var flattened = new List<(FolderMeta, int)>();
        void Walk(string parent, int depth)
        {
            foreach (var f in byParent[parent])
            {
                // Pre-order: each folder is added before its descendants. For example, root A with
                // child B gives (A, 0), then (B, 1).
                flattened.Add((f, depth));
                Walk(f.id, depth + 1);
            }
        }
        Walk(null, 0);
        return flattened;
    }

    /// 파일 추가 — 파일 하나를 고르면 파일 보기의 폴더로 가져온다.
    private async void AddFileBtn_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Title = Strings["folderview.add_file", "파일 추가…"],
            Multiselect = false,
        };
        if (dialog.ShowDialog() != true) return;
        var path = dialog.FileName;
        var name = Path.GetFileName(path);
        try
        {
            // The target folder is read on the UI thread before the background task starts.
            var folder = _filesFolderId;
            await Task.Run(() =>
            {
                // The whole file is read into memory and imported as an attachment, then added to
                // the folder under its file name.
                var bytes = File.ReadAllBytes(path);
                var attachmentId = _app.ImportAttachment(name, bytes);
                _app.AddFolderFile(folder, attachmentId, name);
            });
            // The file list refreshes only after both the import and the add succeed.
            RefreshFiles(null);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["folderview.add_file_failed", "파일 추가 실패"]);
        }
    }

    private void FileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (FileList.SelectedItem is FolderItemRow item)
            ActivateFolderItem(item);
    }

    /// 우클릭 대상 행을 선택으로 만든다.
    private void FileList_RightDown(object sender, MouseButtonEventArgs e)
    {
        // Maps the clicked element to its ListBoxItem and selects it, so a context menu opened by
        // the right click acts on that row rather than on the earlier selection.
        if (e.OriginalSource is DependencyObject src &&
            ItemsControl.ContainerFromElement(FileList, src) is ListBoxItem c)
            c.IsSelected = true;
    }
}
