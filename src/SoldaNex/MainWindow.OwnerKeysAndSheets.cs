/*
 * Handles three jobs for the main window: security dialogs for a shared space, cleanup of a space
 * that was removed for this device, and creating, importing and exporting spreadsheet documents.
 * The security dialogs look up the space's session and run slow core calls through Task.Run, so
 * the UI thread stays responsive. Imports go pick, read, convert, confirm and then write, holding
 * one shared job slot in _sheetJob for the whole run. A SheetPin records the app, space id and job
 * generation when the job starts. Live checks that pin after every await, so a result from a
 * switched, locked or cancelled space is dropped rather than written.
 */
using System.Linq;
namespace SoldaNex;

using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using NAudio.Wave;
using uniffi.quanotro_ffi;

public partial class MainWindow : Window
{
    /// <summary>
    /// Builds the modal and wires it by hand. The action button is enabled only when the comparison
    /// box is ticked, the password is non-empty and no request is running. The same rule is applied
    /// from both the checkbox and the password handlers, so whichever one changes last decides.
    /// </summary>
    internal void ShowOverrideOwnerKeyDialog(string vaultId)
    {
        var s = Strings;
        var session = SessionFor(vaultId);
        if (session == null) return;
        var app = session.App;
        var win = NewModal(s["security.override_button", "이 기기의 비밀번호로 정하기"], width: 460);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(s["security.override_compare", ""]));
        var prints = new StackPanel
        {
            Margin = new Thickness(0, 0, 0, 8),
        };
        prints.Children.Add(Caption(s["lockscreen.opening", "여는 중…"]));
        panel.Children.Add(prints);
        var compared = new CheckBox
        {
            Content = new TextBlock
            {
                Text = s["security.override_compared", ""],
                TextWrapping = TextWrapping.Wrap,
            },
            IsEnabled = false,
            Margin = new Thickness(0, 0, 0, 8),
        };
        panel.Children.Add(compared);
        panel.Children.Add(Caption(s["security.override_body", ""]));
        panel.Children.Add(new TextBlock
        {
            Text = s["security.space_password_field", "스페이스 비밀번호"],
            Margin = new Thickness(0, 0, 0, 4),
        });
        var pw = new PasswordBox
        {
            Padding = new Thickness(4),
            Margin = new Thickness(0, 0, 0, 10),
            IsEnabled = false,  // until the fingerprint resolves
        };
        panel.Children.Add(pw);
        var busy = SigningLine();
        panel.Children.Add(busy);
        var error = ErrorLine();
        panel.Children.Add(error);
        var row = ButtonRow();
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true,
        };
        var go = new Button
        {
            Content = s["security.override_button", "이 기기의 비밀번호로 정하기"],
            Padding = new Thickness(14, 4, 14, 4),
            Foreground = Brushes.Firebrick,
            IsEnabled = false,  // until the fingerprint resolves
        };
        row.Children.Add(cancel);
        row.Children.Add(go);
        panel.Children.Add(row);
        win.Content = panel;
        // Shared by the handlers below. While it is set, the action is ignored and the Closing
        // handler cancels any close request.
        bool isBusy = false;
        compared.Click += (_, _) =>
        {
            go.IsEnabled = compared.IsChecked == true && pw.Password.Length > 0 && !isBusy;
        };
        pw.PasswordChanged += (_, _) =>
        {
            go.IsEnabled = compared.IsChecked == true && pw.Password.Length > 0 && !isBusy;
        };
        // The owner key fingerprint is fetched off the UI thread and the device fingerprint on it,
        // and both go to CommitFingerprintPair for the prints panel. A failure is swallowed, so
        // the panel keeps its "opening" caption.
        win.Loaded += async (_, _) =>
        {
            try
            {
                var fp = await Task.Run(() => app.VaultOwnerKeyFingerprint());
                CommitFingerprintPair(prints, fp, app.DeviceFingerprint());
                compared.IsEnabled = true;
                pw.IsEnabled = true;
            }
            catch { }
        };
        cancel.Click += (_, _) => win.Close();
        go.Click += async (_, _) =>
        {
            // This repeats the enable rule, because the button can still be clicked before the
            // handlers have disabled it again.
            if (isBusy || compared.IsChecked != true || pw.Password.Length == 0) return;
            isBusy = true;
            pw.IsEnabled = false;
            compared.IsEnabled = false;
            go.IsEnabled = false;
            busy.Visibility = Visibility.Visible;
            error.Visibility = Visibility.Collapsed;
            try
            {
                await SecurityAction(vaultId, a => a.VaultOverrideWithDevicePassword(pw.Password));
                isBusy = false;
                win.Close();
                // LockErrorText is asked with no exception. A non-null answer sends the flow
                // through agent detach and PerformUnlock instead of the ordinary reset below.
                var lockError = LockErrorText(null);
                if (lockError != null)
                {
                    // Repin +
                    // override both overwrote the signing key, so the
                    // detached Agent must stop before its late
                    // control/lease/outcome publication can land (same
                    // rule as the chooser's repin pass).
                    await DetachLocalAgentAfterPinSuccess(vaultId);
                    await PerformUnlock(lockError, s["common.ok", "확인"]);
                    return;
                }
                pw.Clear();
                compared.IsChecked = false;
                go.IsEnabled = false;
                isBusy = false;
                ApplyShellChange(true);
                return;
            }
            catch (Exception ex)
            {
                // After a failure the password and the tick are cleared, so the user must compare
                // the prints and type the password again before retrying.
                pw.Clear();
                compared.IsChecked = false;
                go.IsEnabled = false;
                NoteLockFailure(ex);
                // A VaultLockedException gets the locked text. Any other exception gets
                // LockErrorText, and falls back to the generic ErrorText when that returns null.
                error.Text = ex is VaultLockedException
                    ? LockedText()
                    : LockErrorText(ex) ?? ErrorText(ex);
                error.Visibility = Visibility.Visible;
                isBusy = false;
                pw.IsEnabled = true;
                compared.IsEnabled = true;
                busy.Visibility = Visibility.Collapsed;
            }
        };
        win.Closing += (_, e) =>
        {
            if (isBusy) e.Cancel = true;
        };
        win.ShowDialog();
    }

    /// <summary>
    /// Lists the space's participants, lets the user pick one device fingerprint and re-pins the
    /// owner key to it. On success it tears down and rebuilds the session in a fixed order.
    /// </summary>
    internal void ShowRepinOwnerKeyDialog(string vaultId)
    {
        var s = Strings;
        var session = SessionFor(vaultId);
        if (session == null) return;
        var app = session.App;
        var win = NewModal(s["security.repin_button", "지문으로 다시 고정"], width: 440);
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(Body(s["security.banner_conflict_participant", ""]));
        var choices = new StackPanel
        {
            Margin = new Thickness(0, 0, 0, 8),
        };
        choices.Children.Add(Caption(s["lockscreen.opening", "여는 중…"]));
        panel.Children.Add(choices);
        var error = ErrorLine();
        panel.Children.Add(error);
        var row = ButtonRow();
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true,
        };
        var ok = new Button
        {
            Content = s["common.ok", "확인"],
            Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true,
            IsEnabled = false,
        };
        row.Children.Add(cancel);
        row.Children.Add(ok);
        panel.Children.Add(row);
        win.Content = panel;
        // Holds the chosen fingerprint. The OK handler treats an empty value as "nothing chosen
        // yet".
        var picked = "";
        bool busy = false;
        win.Loaded += async (_, _) =>
        {
            try
            {
                // Each participant becomes a (member name snapshot, device fingerprint) pair.
                // FillDeviceChoices receives the list, picked by ref, and a getter for the OK
                // button.
                var holders = await Task.Run(() => app.VaultParticipants());
                var items = new List<(string Label, string Fingerprint)>();
                foreach (var h in holders)
                    items.Add((h.memberNameSnapshot, h.deviceFingerprint));
                FillDeviceChoices(choices, items, ref picked, () => ok);
            }
            catch (Exception ex) { error.Text = LockErrorText(ex) ?? ErrorText(ex); error.Visibility = Visibility.Visible; }
        };
        cancel.Click += (_, _) => win.Close();
        ok.Click += async (_, _) =>
        {
            if (busy || picked.Length == 0) return;
            busy = true;
            ok.IsEnabled = false;
            cancel.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            try
            {
                // The choice is copied into a local, so the background call uses the value that
                // was current at the moment of the click.
                var pinned = picked;
                var repinResult = await Task.Run(() => app.VaultRepinOwnerKey(pinned));
                // Drop any earlier control state unconditionally.
                ClearPinControlState(vaultId);
                busy = false;
                win.Close();
                // When the core reports it did not attempt the re-pin, only the control-state
                // clear and the close above take effect.
                if (!repinResult.attempted)
                    return;
                await GateRepinSuccess(vaultId);
                // Stop the detached
                // Agent before app-level occupancy is released and the detached
                // session is rebuilt -- so its late control/result publication
                // cannot land afterward, and its holder can never be treated as
                // away once that rebuild has completed. If a specific-Mac Chat
                // replacement was waiting, continue it only after this rebuild.
                await DetachLocalAgentAfterPinSuccess(vaultId, continueOrdinaryRebuild: false);
                // This runs after the agent detach and before the session is looked up again, so
                // the rebuild below works on a fresh session object.
                await ExitSessionBoundary(vaultId);
                // Rebuild the (now-local, owner-trusted) session with the real password.
                var refreshed = SessionFor(vaultId);
                if (refreshed != null)
                {
                    var refreshedApp = refreshed.App;
                    // The cached unlock password is read and forgotten before the unlock call. The
                    // cache is therefore empty even when VaultUnlockWithPassword throws.
                    var rebuilt = await Task.Run(() =>
                    {
                        var p = refreshed.UnlockPassword;
                        refreshed.ForgetUnlockPassword();
                        return refreshedApp.VaultUnlockWithPassword(p);
                    });
                    // The unlock result is cached for later switching, and only then does any
                    // pending chat continue.
                    refreshed.CacheLockForSwitching(rebuilt);
                    await ContinuePinSuccessThenPendingChat(vaultId);
                }
            }
            catch (Exception ex)
            {
                error.Text = LockErrorText(ex) ?? ErrorText(ex);
                error.Visibility = Visibility.Visible;
                busy = false;
                cancel.IsEnabled = true;
                // On failure, OK becomes usable again only if a fingerprint is still selected.
                ok.IsEnabled = picked.Length > 0;
            }
        };
        win.Closing += (_, e) => { if (busy) e.Cancel = true; };
        win.ShowDialog();
    }

    // After joining a space: show the owner key's fingerprint once, so the
    // member can compare it with the owner's device and confirm it.
    internal async Task ShowJoinFingerprintNotice(string vaultId)
    {
        // Runs only while the space still has a session. A failed or empty fingerprint lookup ends
        // the notice silently.
        var session = SessionFor(vaultId);
        if (session == null) return;
        var app = session.App;
        string fingerprint;
        try
        {
            fingerprint = await Task.Run(() => app.VaultOwnerKeyFingerprint());
        }
        catch
        {
            return;
        }
        if (fingerprint.Length == 0 || TearingDown) return;
        // Wait until no other user modal is up.
        while (_userModalUp && !TearingDown)
            await Task.Delay(500);
        if (TearingDown || SessionFor(vaultId) == null) return;
        var s = Strings;
        // The previous flag value is restored in finally, so nested callers see the same state
        // they set.
        bool modalWas = _userModalUp;
        _userModalUp = true;
        try
        {
            var win = NewModal(s["security.owner_key_fingerprint", "소유자 키 지문"], 440);
            var panel = new StackPanel { Margin = new Thickness(20) };
            panel.Children.Add(Fingerprint(fingerprint));
            panel.Children.Add(Body(s["security.fingerprint_compare", ""]));
            var row = ButtonRow();
            var same = new Button
            {
                Content = s["security.fingerprint_same_button", "소유자 기기와 같습니다"],
                Padding = new Thickness(14, 4, 14, 4),
                Margin = new Thickness(0, 0, 8, 0),
            };
            var ok = new Button
            {
                Content = s["common.ok", "확인"],
                Padding = new Thickness(14, 4, 14, 4),
                IsDefault = true,
                IsCancel = true,
            };
            row.Children.Add(same);
            row.Children.Add(ok);
            panel.Children.Add(row);
            win.Content = panel;
            // Only the "same as owner device" button sets this. OK, Escape and closing the window
            // all leave it false, and the fingerprint stays unconfirmed.
            bool confirmed = false;
            same.Click += (_, _) =>
            {
                confirmed = true;
                win.Close();
            };
            ok.Click += (_, _) => win.Close();
            win.ShowDialog();
            if (confirmed)
            {
                try
                {
                    // Confirms exactly the fingerprint that was shown. Errors are ignored, so the
                    // notice never fails its caller.
                    await SecurityAction(vaultId, a => a.VaultConfirmOwnerFingerprint(fingerprint));
                }
                catch { }
            }
        }
        finally
        {
            _userModalUp = modalWas;
        }
    }

    // A space that was removed for this device: drop it from the registry,
    // forget its security facts, move its folder to the recycle bin and tell
    // the user.
    internal async Task AutoCleanUpRemovedSpace(string vaultId)
    {
        var entry = RegistryEntry(vaultId);
        // HashSet.Add returns false for a space already being cleaned, which stops a second
        // concurrent cleanup of the same id. The id is removed again in finally on every exit.
        if (entry == null || !_securityCleaning.Add(vaultId)) return;
        try
        {
            // Name and path are read before removal, because the registry entry is gone
            // afterwards.
            var name = VaultDisplayName(entry);
            var path = entry.path;
            try
            {
                // A removal error is swallowed. The check below decides whether to continue.
                await RemoveVault(vaultId);
            }
            catch { }
            // The security facts are dropped even when the registry entry survived removal.
            _securityByVault.Remove(vaultId);
            _deviceWrappedIds.Remove(vaultId);
            // When the space is still registered, the folder is left in place and no message is
            // shown.
            if (RegistryEntry(vaultId) != null) return;
            var recycleError = "";
            // The folder is recycled only when the path is non-empty and still exists. A missing
            // folder leaves recycleError empty, so the message gets no failure line.
            bool recycled = path.Length > 0 && Directory.Exists(path) && RecycleFolder(path, out recycleError);
            var message = Strings["security.cleaned_removed", "", ("name", name)];
            if (!recycled && recycleError.Length > 0)
                message = message + "\n\n" + Strings["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", ("error", recycleError)];
            MessageBox.Show(
                this,
                message,
                Strings["security.cleaned_title", "스페이스를 정리했습니다"],
                MessageBoxButton.OK,
                MessageBoxImage.Information);
        }
        finally
        {
            _securityCleaning.Remove(vaultId);
        }
    }

    /// <summary>
    /// Membership in _spreadsheetIds is what decides whether a document gets spreadsheet menus and
    /// handling.
    /// </summary>
    internal bool IsSpreadsheet(string id) => _spreadsheetIds.Contains(id);

    // The folder chain of the top document (or Unfiled), then the title of
    // each ancestor, joined with " › ". An untitled document reads as
    // "Untitled".
    internal string SheetPath(string id)
    {
        // An inline database is resolved to its host document. The host is then appended to the
        // host's parent chain, so the host's title appears just before the end of the path.
        var host = _inlineDbHost.TryGetValue(id, out var hostId) ? hostId : id;
        var ancestors = SidebarOrder.ParentChain(host, _subnoteParent).ToList();
        if (host != id) ancestors.Add(host);
        // The folder chain comes from the first ancestor's folder. With no ancestors, the
        // document's own folder is used.
        var topDocId = ancestors.Count > 0 ? ancestors[0] : id;
        var segments = FolderChain(ResolveDocMeta(topDocId)?.folderId)
            .Select(f => f.name).ToList();
        if (segments.Count == 0)
            segments.Add(Strings["sidebar.unfiled", "미분류"]);
        foreach (var nid in ancestors)
        {
            var title = ResolveDocMeta(nid)?.title;
            segments.Add(string.IsNullOrEmpty(title) ? Strings["editor.untitled", "제목 없음"] : title);
        }
        return string.Join(" › ", segments);
    }

    // Record the new inline sheet as a spreadsheet and reveal it under its
    // parent.
    private void OnInlineSpreadsheetCreated(DocMeta doc, string parentId)
    {
        // The id is recorded before the tree refresh, so the set already holds it when the tree is
        // rebuilt.
        _spreadsheetIds.Add(doc.id);
        ExpandNote(parentId);
        RefreshTree();
    }

    // A new, empty spreadsheet document in folderId (null = unfiled).
    internal async void CreateSpreadsheetCommand(string? folderId, Action? after = null)
    {
        // This is async void, so every failure after the permission check is caught here and
        // shown, and nothing is thrown to the caller.
        var failedTitle = Strings["spreadsheet.io.import_failed", "새 스프레드시트를 만들지 못했습니다."];
        if (!CanAddIn(folderId))
        {
            ShowNoPermission(failedTitle);
            return;
        }
        try
        {
            var name = Strings["spreadsheet.default_title", "새 스프레드시트"];
            var sheet = Strings["spreadsheet.default_sheet", "시트1"];
            // The write goes through CoreWrites with the localised default title and first sheet
            // name.
            var doc = await CoreWrites.RunAsync(() => _app.CreateSpreadsheet(folderId, name, sheet));
            _spreadsheetIds.Add(doc.id);
            await RefreshTreeAsync();
            OpenNote(doc, andHand: true);
            after?.Invoke();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["sidebar.new_spreadsheet", "새 스프레드시트"]);
        }
    }

    // Detach the running Excel/CSV job: a late result from it no longer
    // counts as live.
    private void CancelSpreadsheetJobs()
    {
        // Raising the generation makes every SheetPin taken earlier fail Live. Results still in
        // flight from that job are then ignored.
        _sheetJobGeneration++;
        // The slot is emptied here, so ImportSpreadsheetInto's finally leaves it alone, because
        // its converter no longer matches.
        _sheetJob?.Close("target_changed");
        _sheetJob = null;
        HideSheetProgress();
    }

    /// <summary>
    /// Captures the current app, space id and job generation. It returns null when there is no
    /// space id or the lookup throws, and callers then abandon the job.
    /// </summary>
    private SheetPin? PinSpace()
    {
        try
        {
            var spaceId = _app.VaultId();
            return spaceId != null && spaceId.Length > 0
                ? new SheetPin(_app, spaceId, _sheetJobGeneration)
                : null;
        }
        catch
        {
            return null;
        }
    }

    private bool Live(SheetPin pin)
    {
        // The pin is stale if any job was cancelled since it was taken, or if _app was replaced.
        // It also fails if the app is now locked or on another space. Example: a pin taken at
        // generation 3 fails after one CancelSpreadsheetJobs call, which raises the generation to
        // 4.
        if (pin.Generation != _sheetJobGeneration || !ReferenceEquals(pin.App, _app))
            return false;
        try
        {
            return _app.IsUnlocked() && _app.VaultId() == pin.SpaceId;
        }
        catch
        {
            return false;
        }
    }

    private IEnumerable<object> SpreadsheetFileMenuItems()
    {
        var s = Strings;
        // The focused document id is captured when the menu is built. Export and replace act on
        // that id, while import reads _targetFolderId only when it is clicked.
        var docId = _panels.Focused.ActiveDocId;
        bool isSheet = docId != null && IsSpreadsheet(docId);
        yield return MenuEntry(
            s["menu.import_spreadsheet", "Excel/CSV를 스프레드시트로 가져오기…"],
            true,
            () => ImportSpreadsheetInto(_targetFolderId));
        yield return MenuEntry(
            s["menu.export_xlsx", "Excel로 내보내기…"],
            isSheet,
            () => ExportSpreadsheet("xlsx", docId));
        yield return MenuEntry(
            s["menu.export_csv", "CSV로 내보내기…"],
            isSheet,
            () => ExportSpreadsheet("csv", docId));
        yield return MenuEntry(
            s["menu.replace_spreadsheet", "Excel/CSV 내용으로 바꾸기…"],
            isSheet && !_readingMode,
            () => ReplaceSpreadsheet(docId));
    }

    private static string? SheetFormatOf(string path)
    {
        // The extension is lower-cased with the invariant culture, so "Data.CSV" maps to "csv".
        // Any other extension, such as ".xls", gets null.
        switch (Path.GetExtension(path).ToLowerInvariant())
        {
            case ".xlsx":
                return "xlsx";
            case ".csv":
                return "csv";
            default:
                return null;
        }
    }

    private string SheetErrorText(string key)
    {
        // Bare error keys are looked up under "spreadsheet.io.error.". For example,
        // "file_too_large" becomes "spreadsheet.io.error.file_too_large". Keys already prefixed
        // "spreadsheet." or "org." are looked up as given, and each lookup falls back to the key
        // itself.
        if (!key.StartsWith("spreadsheet.", StringComparison.Ordinal) &&
            !key.StartsWith("org.", StringComparison.Ordinal))
            return Strings["spreadsheet.io.error." + key, key];
        return Strings[key, key];
    }

    private string? SheetNotesText(IReadOnlyList<string> notes)
    {
        var lines = new List<string>();
        // Notes with the "export_dropped:" prefix lose it and are listed under one heading as
        // bullets. Other notes become plain lines first. Example: ["export_dropped:a", "b"] gives
        // the text for b, then the heading, then "• " plus the text for a. An empty list returns
        // null.
        var dropped = notes
            .Where(n => n.StartsWith("export_dropped:", StringComparison.Ordinal))
            .Select(n => n.Substring("export_dropped:".Length))
            .Select(k => Strings["spreadsheet.io.export_dropped." + k, k])
            .ToList();
        foreach (var note in notes.Where(n => !n.StartsWith("export_dropped:", StringComparison.Ordinal)))
            lines.Add(Strings["spreadsheet.io.note." + note, note]);
        if (dropped.Count > 0)
        {
            lines.Add(Strings["spreadsheet.io.export_dropped_title", "내보낸 파일에 담지 못한 내용:"]);
            lines.AddRange(dropped.Select(d => "• " + d));
        }
        return lines.Count == 0 ? null : string.Join("\n", lines);
    }

    private string UnsupportedText(IReadOnlyList<string> kinds)
    {
        return string.Join("\n", kinds.Select(k =>
            "• " + Strings["spreadsheet.io.unsupported." + k, k]));
    }

    //  Import Spreadsheet  ---------------------------
    //
    // One job at a time (a shared cancellation slot). Every exit of the
    // pick-convert-write sequence — target_changed, cancel, fail, success —
    // clears it.

    private bool SheetJobBusy()
    {
        // Returns true and tells the user when a job already holds the slot. It also brings the
        // progress window forward, when there is one.
        if (_sheetJob == null) return false;
        MessageBox.Show(
            this,
            Strings["spreadsheet.io.busy", "다른 Excel/CSV 작업이 끝난 뒤에 다시 시도하세요."],
            Strings["sidebar.new_spreadsheet", "스프레드시트"]);
        _sheetProgress?.Activate();
        return true;
    }

    /// The picker for Excel/CSV input: the two
    /// formats the core can convert, nothing else — an unknown extension is
    /// rejected before the file's bytes are ever read.
    private string? PickSheetFile()
    {
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Filter = SheetFileFilter,
            Multiselect = false,
        };
        // Returns null when the dialog is cancelled. ReadAndConvert still rejects any extension
        // other than .xlsx or .csv.
        if (dialog.ShowDialog(this) != true) return null;
        return dialog.FileName;
    }

    /// Read off the UI thread with the shell's input caps checked on the
    /// size before the read and again after it,
    /// then convert the base64 strings again off the UI thread.
    private async Task<(SpreadsheetConverter.Converted? Converted, string? Error)>
        ReadAndConvert(string path, SheetPin pin, SpreadsheetConverter converter)
    {
        var format = SheetFormatOf(path);
        if (format is null)
            return (null, SheetErrorText("unsupported_format"));
        // Each format has its own byte cap.
        long max = format == "xlsx" ? MaxXlsxBytes : MaxCsvBytes;
        string b64;
        try
        {
            long length = new FileInfo(path).Length;
            // The size is checked on disk before reading, and again on the bytes read, in case the
            // file grew in between. Any I/O failure, including a missing file, is reported as
            // "unreadable".
            if (length > max) return (null, SheetErrorText("file_too_large"));
            var bytes = await Task.Run(() => File.ReadAllBytes(path));
            if (bytes.LongLength > max)
                return (null, SheetErrorText("file_too_large"));
            b64 = Convert.ToBase64String(bytes);
        }
        catch
        {
            return (null, SheetErrorText("unreadable"));
        }
        // Jobs are space-local: a readback on the stale local must
        // not start the core off a stale space id.
        if (!Live(pin)) return (null, null);
        var outcome = await converter.Convert(
            Path.GetFileName(path), format, b64, pin.SpaceId);
        // This is checked again after the conversion await, because a switch or cancel can happen
        // while the core is converting.
        if (!Live(pin)) return (null, null);
        var err = outcome.Error;
        if (err != null) return (null, SheetErrorText(err));
        return (outcome.Value, null);
    }

    /// Import a .xlsx/.csv as a new spreadsheet document in folderId
    /// (null = unfiled).
    internal async void ImportSpreadsheetInto(
        string? folderId, Action? after = null)
    {
        var failedTitle = Strings["spreadsheet.io.import_failed", "Excel/CSV 파일을 가져오지 못했습니다."];
        if (SheetJobBusy()) return;
        if (!CanAddIn(folderId))
        {
            ShowNoPermission(failedTitle);
            return;
        }
        var path = PickSheetFile();
        if (path == null) return;
        // The picker is modal, so another job may have taken the slot while it was open. The slot
        // is therefore checked again before it is claimed.
        if (_sheetJob != null) return;
        var pin = PinSpace();
        if (pin == null) return;
        var converter = new SpreadsheetConverter(this);
        // From this point on, every exit goes through the finally below, which frees the slot only
        // if it still holds this converter.
        _sheetJob = converter;
        try
        {
            ShowSheetProgress();
            var convert = await ReadAndConvert(path, pin, converter);
            var converted = convert.Converted;
            var err = convert.Error;
            // The converter is closed as soon as conversion ends, before any confirmation dialog.
            // The finally calls Close again on every path.
            converter.Close("target_changed");
            HideSheetProgress();
            if (err != null)
            {
                MessageBox.Show(this, err, failedTitle);
                return;
            }
            if (converted == null) return;
            // When some content kinds cannot be imported, the user must press OK to import the
            // rest. Cancel or closing the box ends the import.
            if (converted.Unsupported.Count > 0 &&
                MessageBox.Show(
                    this,
                    $"{Strings["spreadsheet.io.unsupported_title", "이 파일의 다음 내용은 가져오지 않습니다. 나머지만 가져올까요?"]}\n\n" +
                        $"{UnsupportedText(converted.Unsupported)}",
                    Strings["spreadsheet.io.import_button", "가져오기"],
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;
            // Jobs are space-local: never write a converted
            // body into the wrong space after a switch.
            if (!Live(pin)) return;
            // The target folder may have gone while the confirm was up.
            if (folderId != null && _folders.All(f => f.id != folderId))
            {
                MessageBox.Show(this, SheetErrorText("target_changed"), failedTitle);
                return;
            }
            ShowSheetProgress();
            DocMeta doc;
            try
            {
                var fileName = Path.GetFileName(path);
                var content = converted.ContentJson;
                // The write uses the pinned app, which the Live check above has shown to still be
                // the current one. The new document takes the picked file's name.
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
            // The space may have switched during the write. The new document is then not recorded
            // or opened here.
            if (!Live(pin)) return;
            _spreadsheetIds.Add(doc.id);
            await RefreshTreeAsync();
            OpenNote(doc, andHand: true);
            after?.Invoke();
            // Report any conversion notes and export-drop details.
            var notes = SheetNotesText(converted.Notes);
            if (notes != null)
                MessageBox.Show(this, notes, Strings["spreadsheet.io.import_button", "가져오기"]);
        }
        finally
        {
            // Every exit clears the spinner and the shared job slot.
            HideSheetProgress();
            converter.Close("target_changed");
            if (_sheetJob == converter) _sheetJob = null;
        }
    }
}
