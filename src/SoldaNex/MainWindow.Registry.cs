/*
 * Handles the owner-key security dialogs, the cleanup of a removed space, spreadsheet creation,
 * the breadcrumb path of a sheet, and Excel/CSV import. Each security dialog is a modal built in
 * code. While its SecurityAction call runs, a local busy flag locks the controls and vetoes
 * closing. Spreadsheet conversions are pinned to the current app, space id and a generation
 * counter. CancelSpreadsheetJobs bumps that counter, and Live is re-checked after every await, so
 * a job still running across a change of space stops quietly. Only one converter job is held in
 * _sheetJob at a time. The import claims it and releases it in its finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using uniffi.quanotro_ffi;

namespace SoldaNex
{
    public partial class MainWindow
    {
        /// <summary>
        /// Makes this device's space password the owner key for vaultId. The checkbox, password box
        /// and Go button start disabled. They unlock in stages: first the fingerprints are shown,
        /// then the user ticks the comparison box. Without a session the method returns without
        /// showing anything.
        /// </summary>
        internal void ShowOverrideOwnerKeyDialog(string vaultId)
        {
            VaultSession session = SessionFor(vaultId);
            if (session == null) return;
            QuanotroApp app = session.App;
            ShellStrings s = Strings;

            Window win = NewModal(s["security.override_button", "이 기기의 비밀번호로 정하기"], 460);
            StackPanel body = new StackPanel { Margin = new Thickness(20) };
            body.Children.Add(Body(s["security.override_compare", ""]));
            StackPanel prints = new StackPanel { Margin = new Thickness(0, 0, 0, 8) };
            // Placeholder caption shown until the Loaded handler runs DisplayFingerprintRows on
            // this panel.
            prints.Children.Add(Caption(s["lockscreen.opening", "여는 중…"]));
            body.Children.Add(prints);
            CheckBox compared = new CheckBox
            {
                Content = new TextBlock
                {
                    Text = s["security.override_compared", ""],
                    TextWrapping = TextWrapping.Wrap,
                },
                IsEnabled = false,
                Margin = new Thickness(0, 0, 0, 8),
            };
            body.Children.Add(compared);
            body.Children.Add(Caption(s["security.override_body", ""]));
            body.Children.Add(new TextBlock
            {
                Text = s["security.space_password_field", "스페이스 비밀번호"],
                Margin = new Thickness(0, 0, 0, 4),
            });
            PasswordBox pw = new PasswordBox
            {
                Padding = new Thickness(4),
                Margin = new Thickness(0, 0, 0, 10),
                IsEnabled = false,
            };
            body.Children.Add(pw);
            TextBlock busyLine = SigningLine();
            body.Children.Add(busyLine);
            TextBlock error = ErrorLine();
            body.Children.Add(error);

            StackPanel row = ButtonRow();
            Button cancel = new Button
            {
                Content = s["common.cancel", "취소"],
                Padding = new Thickness(14, 4, 14, 4),
                Margin = new Thickness(0, 0, 8, 0),
                IsCancel = true,
            };
            Button go = new Button
            {
                Content = s["security.override_button", "이 기기의 비밀번호로 정하기"],
                Padding = new Thickness(14, 4, 14, 4),
                Foreground = Brushes.Firebrick,
                IsEnabled = false,
            };
            row.Children.Add(cancel);
            row.Children.Add(go);
            body.Children.Add(row);
            win.Content = body;

            // Shared by every handler below. It is true only while VaultOverrideOwnerKey runs, and
            // while it is true the Closing handler refuses to close the window.
            bool busy = false;
            compared.Click += delegate
            {
                // Go follows the checkbox both ways: unticking it disables Go again.
                go.IsEnabled = compared.IsChecked == true;
            };
            pw.PasswordChanged += delegate
            {
                // Typing clears an earlier error, but an error is left alone while a run is in
                // progress.
                if (!busy) error.Text = "";
            };
            win.Loaded += delegate
            {
                // Fingerprint rows are filled in before any input is enabled, so nothing can be
                // ticked or typed before there is something to compare.
                DisplayFingerprintRows(app, prints, win);
                // The fingerprints are on screen: now they can be compared.
                compared.IsEnabled = pw.IsEnabled = true;
                // If the shell began tearing down while the dialog was opening, close it at once.
                if (TearingDown) win.Close();
            };
            cancel.Click += delegate { win.Close(); };
            go.Click += async delegate
            {
                // disable locks inputs but Close is still allowed — busy guards
                // a second Go from racing the first.
                if (busy) return;
                // The same rule that enables Go is checked again here at click time, with a
                // localized message instead of a silent no-op.
                if (compared.IsChecked != true)
                {
                    error.Text = s["security.override_not_compared", "Compare the fingerprints first."];
                    return;
                }
                // Every control is locked and the progress line shown, so the run cannot be
                // changed or restarted halfway.
                busy = true;
                pw.IsEnabled = false;
                compared.IsEnabled = false;
                go.IsEnabled = false;
                cancel.IsEnabled = false;
                busyLine.Visibility = Visibility.Visible;
                error.Text = "";
                // Issuing the claim rewrites the member's bundle and rotates
                // the key — it must not run on the UI thread.
                var typed = pw.Password;
                try
                {
                    await SecurityAction(vaultId, a => a.VaultOverrideOwnerKey(typed));
                    // busy must be cleared before Close, or the Closing handler would cancel this
                    // close.
                    busy = false;
                    win.Close();
                }
                catch (Exception e) { error.Text = ErrorText(e); busy = false; pw.IsEnabled = true; compared.IsEnabled = true; go.IsEnabled = compared.IsChecked == true; cancel.IsEnabled = true; busyLine.Visibility = Visibility.Hidden; }
            };
            // Covers the title-bar close button and Escape as well as the disabled Cancel button.
            win.Closing += delegate(object _, CancelEventArgs ev)
            {
                if (busy) ev.Cancel = true;
            };
            // Blocks until the window closes; the async Go handler keeps running on the dispatcher
            // meanwhile.
            win.ShowDialog();
        }

        // The seat was obtained through device authorization: what was
        // approved server-side must match the key in hand, compared out of band.
        internal void ShowRepinOwnerKeyDialog(string vaultId)
        {
            // No open session for this vault means there is nothing to re-pin, so no dialog
            // appears.
            VaultSession session = SessionFor(vaultId);
            if (session == null) return;
            QuanotroApp app = session.App;
            ShellStrings s = Strings;

            Window win = NewModal(s["security.repin_button", "지문으로 다시 고정"], 440);
            StackPanel body = new StackPanel { Margin = new Thickness(20) };
            body.Children.Add(Body(s["security.banner_conflict_participant", ""]));
            StackPanel choices = new StackPanel { Margin = new Thickness(0, 0, 0, 8) };
            choices.Children.Add(Caption(s["lockscreen.opening", "여는 중…"]));
            body.Children.Add(choices);
            TextBlock error = ErrorLine();
            body.Children.Add(error);
            StackPanel row = ButtonRow();
            Button cancel = new Button
            {
                Content = s["common.cancel", "취소"],
                Padding = new Thickness(14, 4, 14, 4),
                Margin = new Thickness(0, 0, 8, 0),
                IsCancel = true,
            };
            Button ok = new Button
            {
                Content = s["common.ok", "확인"],
                Padding = new Thickness(14, 4, 14, 4),
                IsDefault = true,
                IsEnabled = false,
            };
            row.Children.Add(cancel);
            row.Children.Add(ok);
            body.Children.Add(row);
            win.Content = body;

            // Fingerprint of the chosen pending entry. It stays empty, and OK stays disabled,
            // until a pending row is picked.
            string picked = "";
            bool busy = false;
            win.Loaded += delegate
            {
                // The callback gets the pending list and the clicked index. A row that is not in
                // the "pending" state only shows the conflict text and leaves any earlier pick in
                // place.
                DisplayFingerprintRows(app, choices, win, (pending, idx) =>
                {
                    // Only an unresolved pending entry may be re-pinned; the
                    // fingerprint identifies that entry.
                    if (pending[idx].state != "pending")
                    {
                        error.Text = s["security.banner_conflict_participant", ""];
                        return;
                    }
                    // The fingerprint chosen here is what VaultConfirmOwnerFingerprint is later
                    // called with.
                    picked = pending[idx].fingerprint;
                    ok.IsEnabled = true;
                });
                if (TearingDown) win.Close();
            };
            cancel.Click += delegate { win.Close(); };
            ok.Click += async delegate
            {
                // A second OK click during a run returns here, because busy is already set.
                if (busy) return;
                busy = true;
                ok.IsEnabled = false;
                cancel.IsEnabled = false;
                error.Text = "";
                // The gate rejects a key that does not match the newest pending
                // entry (changed_since_fetch, re-resolve) and one that does not
                // match the live Safety Blob it rewraps (fingerprint_mismatch).
                try
                {
                    await SecurityAction(vaultId, a => a.VaultConfirmOwnerFingerprint(picked));
                    // Cleared before Close for the same reason as in the override dialog: Closing
                    // cancels while busy is true.
                    busy = false;
                    win.Close();
                }
                catch (Exception e) { error.Text = ErrorText(e); busy = false; ok.IsEnabled = true; cancel.IsEnabled = true; }
            };
            // Keeps the window open while the confirmation call is in flight.
            win.Closing += delegate(object _, CancelEventArgs ev)
            {
                if (busy) ev.Cancel = true;
            };
            win.ShowDialog();
        }

        // The owner-key fingerprint dialog.
        internal async Task ShowJoinFingerprintNotice(string vaultId)
        {
            // The vault id is pinned at entry, and every later step refers to it rather than to
            // the current space.
            VaultSession pinned = SessionFor(vaultId);
            if (pinned == null) return;
            QuanotroApp app = pinned.App;
            string fingerprint;
            // The fingerprint is read off the UI thread. Any failure drops the notice silently,
            // because it is informational.
            try { fingerprint = await Task.Run(() => app.VaultOwnerKeyFingerprint()); }
            catch { return; }
            // An empty fingerprint means there is nothing to compare, so the notice is not shown.
            if (fingerprint.Length == 0 || TearingDown) return;

            // Wait until no other modal is up, so the two never stack and
            // Confirm can never sit hidden behind a modal. Re-check the
            // session afterwards: the loop must end when the space does.
            while (_userModalUp && !TearingDown) await Task.Delay(500);
            // After waiting, the session may have closed; showing a notice for a space that is
            // gone is skipped.
            if (TearingDown || SessionFor(vaultId) == null) return;

            ShellStrings s = Strings;
            // The previous flag value is restored in finally. Other callers polling _userModalUp
            // can then proceed once this dialog closes, even if the confirmation throws.
            bool modalWas = _userModalUp;
            _userModalUp = true;
            try
            {
                Window win = NewModal(s["security.owner_key_fingerprint", "소유자 키 지문"], 440);
                StackPanel body = new StackPanel { Margin = new Thickness(20) };
                body.Children.Add(Fingerprint(fingerprint));
                body.Children.Add(Body(s["security.fingerprint_compare", ""]));
                StackPanel row = ButtonRow();
                Button confirm = new Button
                {
                    Content = s["security.fingerprint_same_button", "소유자 기기와 같습니다"],
                    Padding = new Thickness(14, 4, 14, 4),
                    Margin = new Thickness(0, 0, 8, 0),
                };
                Button close = new Button
                {
                    Content = s["common.ok", "확인"],
                    Padding = new Thickness(14, 4, 14, 4),
                    IsDefault = true,
                    IsCancel = true,
                };
                row.Children.Add(confirm);
                row.Children.Add(close);
                body.Children.Add(row);
                win.Content = body;
                // Only the Confirm button sets this; OK, Escape and the close box all leave it
                // false, which just dismisses the notice.
                bool confirmed = false;
                confirm.Click += delegate { confirmed = true; win.Close(); };
                close.Click += delegate { win.Close(); };
                win.ShowDialog();
                if (confirmed)
                {
                    // Confirming acts on the pinned vault id, never on
                    // whatever is current now.
                    try { await SecurityAction(vaultId, a => a.VaultConfirmOwnerFingerprint(fingerprint)); }
                    catch (Exception e)
                    {
                        // The dialog is already closed at this point, so the error is reported in
                        // a separate message box owned by the main window.
                        MessageBox.Show(this, ErrorText(e),
                            s["security.owner_key_fingerprint", "소유자 키 지문"]);
                    }
                }
            }
            finally { _userModalUp = modalWas; }
        }

        // A guest removed a now-bindingless space: delete the
        // registry row and move its folder to the trash.
        internal async Task AutoCleanUpRemovedSpace(string vaultId)
        {
            // No registry row means nothing to clean. If Add returns false, a cleanup for this id
            // is already running, so the second call exits.
            VaultEntryFfi entry = RegistryEntry(vaultId);
            if (entry == null || !_securityCleaning.Add(vaultId)) return;
            try
            {
                // Name and path are captured before RemoveVault, because the registry entry is
                // gone afterwards.
                string name = VaultDisplayName(entry);
                string path = entry.path;
                // Best effort: the deletion must proceed even if remove fails.
                try { await RemoveVault(vaultId); } catch { }
                // Per-vault security state is dropped whether or not the removal went through.
                _securityByVault.Remove(vaultId);
                _deviceWrappedIds.Remove(vaultId);
                // A blocked removal keeps the row; nothing more to do then.
                if (RegistryEntry(vaultId) != null) return;
                // The row is gone and cannot come back: move the folder to the
                // OS trash, where it can still be restored. A failure says where
                // the folder is instead of claiming it is gone.
                string recycleError = "";
                // recycled is true only for a non-empty path whose directory exists and whose move
                // succeeds. A folder already missing leaves recycled false and recycleError empty,
                // so no failure note is appended.
                bool recycled = path.Length > 0 && Directory.Exists(path)
                    && RecycleFolder(path, out recycleError);
                string message = Strings["security.cleaned_removed",
                    "The removed space \"{name}\" is no longer needed and was removed from this device.",
                    ("name", name)];
                // The failure text is added only when RecycleFolder reported an error. Example: a
                // locked folder yields a message plus a second paragraph with that error.
                if (!recycled && recycleError.Length > 0)
                    message += "\n\n" + Strings["users.removed_cleanup_failed",
                        "휴지통으로 옮기지 못했습니다: {error}.",
                        ("error", recycleError)];
                // The message is shown in both cases; only the appended paragraph differs.
                MessageBox.Show(this, message, Strings["security.cleaned_title",
                    "스페이스를 정리했습니다"], MessageBoxButton.OK, MessageBoxImage.Information);
            }
            finally { _securityCleaning.Remove(vaultId); }
        }
        /// <summary>
        /// Spreadsheet status is known only through ids recorded in _spreadsheetIds by the create
        /// and import paths in this class.
        /// </summary>
        internal bool IsSpreadsheet(string id) => _spreadsheetIds.Contains(id);

        /// <summary>
        /// Builds a breadcrumb of folder names followed by document titles, joined with " › ". An
        /// inline row resolves to its host document first, so its path ends at that host.
        /// </summary>
        internal string SheetPath(string id)
        {
            // >=3 depth rows decorate one level deeper: their path is that of
            // the ancestry, ending in the depth-2 document itself.
            string host;
            // An id with no host entry stands for itself.
            string target = _inlineDbHost.TryGetValue(id, out host) ? host : id;
            List<string> parents = SidebarOrder.ParentChain(target, _subnoteParent).ToList();
            // The host is appended so that the breadcrumb of an inline row ends with the host
            // document's title.
            if (target != id) parents.Add(target);
            // An empty chain falls back to the id itself for finding the folder.
            string first = parents.Count > 0 ? parents[0] : id;
            List<string> parts = FolderChain(ResolveDocMeta(first)?.folderId)
                .Select(f => f.name).ToList();
            // A document with no folder chain is shown under the unfiled label.
            if (parts.Count == 0) parts.Add(Strings["sidebar.unfiled", "미분류"]);
            foreach (string pid in parents)
            {
                string t = ResolveDocMeta(pid)?.title;
                // A missing meta entry or an empty title shows the untitled label, so every
                // segment has text.
                parts.Add(string.IsNullOrEmpty(t) ? Strings["editor.untitled", "제목 없음"] : t);
            }
            return string.Join(" › ", parts);
        }

        /// <summary>
        /// The id is recorded before the refresh so the rebuilt tree already knows the new document
        /// as a spreadsheet. The parent is then expanded to show it.
        /// </summary>
        private void OnInlineSpreadsheetCreated(DocMeta doc, string parentId)
        {
            _spreadsheetIds.Add(doc.id);
            ExpandNote(parentId);
            RefreshTree();
        }

        /// <summary>
        /// async void, so every failure is caught here and shown to the user. The after callback
        /// runs only on success, once the new sheet is open and focused.
        /// </summary>
        internal async void CreateSpreadsheetCommand(string folderId, Action after = null)
        {
            string denied = Strings["spreadsheet.io.import_failed", "새 스프레드시트를 만들지 못했습니다."];
            // The permission check runs before any write, and a refusal shows the no-permission
            // message under the denied title.
            if (!CanAddIn(folderId))
            {
                ShowNoPermission(denied);
                return;
            }
            try
            {
                string title = Strings["spreadsheet.default_title", "새 스프레드시트"];
                string sheet = Strings["spreadsheet.default_sheet", "시트1"];
                // The creation goes through CoreWrites.RunAsync, keeping the core call off the UI
                // thread.
                DocMeta doc = await CoreWrites.RunAsync(
                    () => _app.CreateSpreadsheet(folderId, title, sheet));
                // The id is registered before RefreshTreeAsync so the tree shows the new item as a
                // spreadsheet.
                _spreadsheetIds.Add(doc.id);
                await RefreshTreeAsync();
                OpenNote(doc, focus: true);
                after?.Invoke();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ErrorText(ex),
                    Strings["sidebar.new_spreadsheet", "새 스프레드시트"]);
            }
        }

        // ----- Spreadsheet conversion (Excel / CSV) -------
        // A convert runs between local_version reads; a job in flight across
        // a change of space or generation does not finish.

        private void CancelSpreadsheetJobs()
        {
            // Bumping the generation makes every existing SheetPin fail Live, so any job in flight
            // abandons its result at the next check.
            _sheetJobGeneration++;
            // The running converter is closed with the same reason code used when an import
            // finishes.
            _sheetJob?.Close("target_changed");
            _sheetJob = null;
            HideSheetProgress();
        }

        private SheetPin PinSpace()
        {
            try
            {
                string id = _app.VaultId();
                return id is { Length: > 0 }
                    ? new SheetPin(_app, id, _sheetJobGeneration) : null;
            }
            catch { return null; }
        }

        private bool Live(SheetPin pin)
        {
            // The generation must match and the app object must be the very same instance the pin
            // captured.
            if (pin.Generation != _sheetJobGeneration || !ReferenceEquals(pin.App, _app))
                return false;
            try
            {
                // The space must still be unlocked and have the same id; a throw counts as not
                // live.
                return _app.IsUnlocked() && _app.VaultId() == pin.SpaceId;
            }
            catch { return false; }
        }

        /// <summary>
        /// The items are yielded lazily, and the focused document id is read when enumeration
        /// starts. Import is always enabled. Exports need a spreadsheet, and Replace also needs
        /// editing mode.
        /// </summary>
        private IEnumerable<object> SpreadsheetFileMenuItems()
        {
            var s = Strings;
            string docId = _panels.Focused.ActiveDocId;
            bool isSheet = docId != null && IsSpreadsheet(docId);
            yield return SheetMenuItem(s["menu.import_spreadsheet", "Excel/CSV를 스프레드시트로 가져오기…"],
                true, () => ImportSpreadsheetInto(_targetFolderId));
            yield return SheetMenuItem(s["menu.export_xlsx", "Excel로 내보내기…"],
                isSheet, () => ExportSpreadsheet("xlsx", docId));
            yield return SheetMenuItem(s["menu.export_csv", "CSV로 내보내기…"],
                isSheet, () => ExportSpreadsheet("csv", docId));
            yield return SheetMenuItem(s["menu.replace_spreadsheet", "Excel/CSV 내용으로 바꾸기…"],
                isSheet && !_readingMode, () => ReplaceSpreadsheet(docId));
        }

        /// <summary>
        /// The match is case-insensitive: "Data.XLSX" gives "xlsx". Any other extension, ".xls"
        /// included, gives null.
        /// </summary>
        private static string SheetFormatOf(string path) =>
            Path.GetExtension(path).ToLowerInvariant() switch
            {
                ".xlsx" => "xlsx",
                ".csv" => "csv",
                _ => null,
            };

        /// <summary>
        /// Keys already namespaced under spreadsheet. or org. are looked up as they are. Others get
        /// the spreadsheet.io.error. prefix, so "file_too_large" is looked up as
        /// "spreadsheet.io.error.file_too_large". The raw key is the fallback text.
        /// </summary>
        private string SheetErrorText(string key)
        {
            return key.StartsWith("spreadsheet.", StringComparison.Ordinal)
                || key.StartsWith("org.", StringComparison.Ordinal)
                ? Strings[key, key]
                : Strings["spreadsheet.io.error." + key, key];
        }

        /// <summary>
        /// Example: the notes ["export_dropped:charts", "x"] give the localized note x first, then
        /// the dropped-content title, then a bullet line for charts. With no notes the result is
        /// null, and the caller shows nothing.
        /// </summary>
        private string SheetNotesText(IReadOnlyList<string> notes)
        {
            List<string> lines = new List<string>();
            // The dropped content travels as key + parameter and localises
            // through the shell's own tables like every other note.
            List<string> dropped = notes.Where(n => n.StartsWith("export_dropped:", StringComparison.Ordinal))
                .Select(n => n.Substring("export_dropped:".Length))
                .Select(k => Strings["spreadsheet.io.export_dropped." + k, k])
                .ToList();
            foreach (string note in notes)
            {
                // Dropped entries were collected above and are listed under their own title, so
                // they are skipped here.
                if (note.StartsWith("export_dropped:", StringComparison.Ordinal)) continue;
                lines.Add(Strings["spreadsheet.io.note." + note, note]);
            }
            if (dropped.Count > 0)
            {
                lines.Add(Strings["spreadsheet.io.export_dropped_title",
                    "내보낸 파일에 담지 못한 내용:"]);
                lines.AddRange(dropped.Select(d => "• " + d));
            }
            return lines.Count == 0 ? null : string.Join("\n", lines);
        }

        /// <summary>
        /// One bullet line per unsupported kind, each localized with the kind name as fallback.
        /// </summary>
        private string UnsupportedText(IReadOnlyList<string> kinds) =>
            string.Join("\n", kinds.Select(k => "• " + Strings["spreadsheet.io.unsupported." + k, k]));

        /// <summary>
        /// A true result means the caller must stop. The user is told, and the progress window of
        /// the running job is brought forward.
        /// </summary>
        private bool SheetJobBusy()
        {
            if (_sheetJob == null) return false;
            MessageBox.Show(this, Strings["spreadsheet.io.busy",
                    "다른 Excel/CSV 작업이 끝난 뒤에 다시 시도하세요."],
                Strings["sidebar.new_spreadsheet", "스프레드시트"]);
            _sheetProgress?.Activate();
            return true;
        }

        private string PickSheetFile()
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = SheetFileFilter,
                Multiselect = false,
            };
            // Returns null when the dialog is cancelled.
            return dlg.ShowDialog(this) == true ? dlg.FileName : null;
        }

        /// <summary>
        /// Returns the value with a null failure on success, or a null value with a failure text.
        /// Both are null when the pin went stale, which callers treat as a silent abort.
        /// </summary>
        private async Task<(SpreadsheetConverter.Converted Converted, string Failure)>
            ReadAndConvert(string path, SheetPin pin, SpreadsheetConverter converter)
        {
            string format = SheetFormatOf(path);
            if (format == null)
                return (null, SheetErrorText("unsupported_format"));
            // The size limit depends on the format, chosen from the extension-derived format.
            long max = format == "xlsx" ? MaxXlsxBytes : MaxCsvBytes;
            string content;
            try
            {
                FileInfo info = new FileInfo(path);
                // The size is checked before the read to avoid loading an oversized file into
                // memory.
                if (info.Length > max) return (null, SheetErrorText("file_too_large"));
                byte[] bytes = await Task.Run(() => File.ReadAllBytes(path));
                // The size may have changed between the Info and the read.
                if (bytes.Length > max) return (null, SheetErrorText("file_too_large"));
                // The converter receives the file bytes as Base64 text.
                content = Convert.ToBase64String(bytes);
            }
            catch { return (null, SheetErrorText("unreadable")); }
            // The read is awaited, so the space may have changed; in that case the result is
            // abandoned before conversion starts.
            if (!Live(pin)) return (null, null);
            SpreadsheetConverter.Outcome<SpreadsheetConverter.Converted> outcome =
                await converter.Convert(Path.GetFileName(path), format, content, pin.SpaceId);
            // The conversion is also awaited, so liveness is checked once more before any result
            // is returned.
            if (!Live(pin)) return (null, null);
            return outcome.Error != null
                ? (null, SheetErrorText(outcome.Error))
                : (outcome.Value, null);
        }

        /// Import an xlsx/csv file as a new spreadsheet in <paramref name="folderId"/>; the import
        /// primitive shared by this command and every "+ → 스프레드시트" folder action, so a
        /// document imported from the folder is an ordinary document there, not bound to this tab.
        internal async void ImportSpreadsheetInto(string folderId, Action after = null)
        {
            // Used both as the title for failures and for the no-permission message.
            string failedTitle = Strings["spreadsheet.io.import_failed", "Excel/CSV 파일을 가져오지 못했습니다."];
            // The busy check comes first, so no file dialog opens while another job holds
            // _sheetJob.
            if (SheetJobBusy()) return;
            if (!CanAddIn(folderId))
            {
                ShowNoPermission(failedTitle);
                return;
            }
            string path = PickSheetFile();
            if (path == null) return;
            // The file dialog is modal, so another job may have claimed the slot meanwhile; this
            // re-check keeps a single job.
            if (_sheetJob != null) return;
            SheetPin pin = PinSpace();
            if (pin == null) return;
            SpreadsheetConverter converter = new SpreadsheetConverter(this);
            // Claiming the slot here makes SheetJobBusy refuse any other import or export until
            // the finally block releases it.
            _sheetJob = converter;
            try
            {
                ShowSheetProgress();
                (SpreadsheetConverter.Converted converted, string failure) =
                    await ReadAndConvert(path, pin, converter);
                // The converter is closed as soon as the conversion ends, without waiting for the
                // confirmation prompt and the write.
                converter.Close("target_changed");
                HideSheetProgress();
                if (failure != null)
                {
                    MessageBox.Show(this, failure, failedTitle);
                    return;
                }
                // A null result with no failure means the pin went stale, so the import ends
                // without a message.
                if (converted == null) return;
                // Unsupported content confirms once: the import is lossy by
                // nature and the list names exactly what is left out.
                if (converted.Unsupported.Count > 0 && MessageBox.Show(this,
                        Strings["spreadsheet.io.unsupported_title",
                            "이 파일의 다음 내용은 가져오지 않습니다. 나머지만 가져올까요?"]
                            + "\n\n" + UnsupportedText(converted.Unsupported),
                        Strings["spreadsheet.io.import_button", "가져오기"],
                        MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return;
                // The confirmation box is modal, so the space is checked again before writing.
                if (!Live(pin)) return;
                // The folder may have vanished during the conversion: no
                // import into a missing folder.
                if (folderId != null
                    && _folders.All(f => f.id != folderId))
                {
                    MessageBox.Show(this, SheetErrorText("target_changed"), failedTitle);
                    return;
                }
                // Progress is shown again for the write, after being hidden during the prompt.
                ShowSheetProgress();
                DocMeta doc;
                try
                {
                    string fileName = Path.GetFileName(path);
                    string content = converted.ContentJson;
                    // The write goes through the pinned app instance, so it lands in the space the
                    // conversion was pinned to.
                    doc = await CoreWrites.RunAsync(() =>
                        pin.App.CreateSpreadsheetFromBody(folderId, fileName, content));
                }
                catch (Exception ex)
                {
                    HideSheetProgress();
                    MessageBox.Show(this, ErrorText(ex), failedTitle);
                    return;
                }
                HideSheetProgress();
                // If the space changed during the write, the new document is neither registered
                // nor opened here.
                if (!Live(pin)) return;
                // The id is registered before the tree refresh so the new document appears as a
                // spreadsheet.
                _spreadsheetIds.Add(doc.id);
                await RefreshTreeAsync();
                OpenNote(doc, focus: true);
                after?.Invoke();
                // Dropped content is a note, not a blocker, and shows after
                // the import.
                string notes = SheetNotesText(converted.Notes);
                // Notes come after the document is open, so they never block the import.
                if (notes != null)
                    MessageBox.Show(this, notes,
                        Strings["spreadsheet.io.import_button", "가져오기"]);
            }
            finally
            {
                // Runs on every exit path, including early returns and exceptions.
                HideSheetProgress();
                converter.Close("target_changed");
                // The slot is released only if it still holds this converter, so a newer job's
                // claim is left alone.
                if (ReferenceEquals(_sheetJob, converter)) _sheetJob = null;
            }
        }
    }
}
