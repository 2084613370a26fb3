/*
 * Supports the main window's search popup and security sheets with small helper classes, each
 * holding the fields its event handlers need. A search query gathers note results, attachment hits
 * and an indexing note. A preview request carries a token so that only the newest request writes
 * the preview text. The owner-key, pending-device and override sheets share one pattern: a busy
 * flag disables inputs during a security action and blocks closing. When an automatically shown
 * sheet is closed with work still left, it is postponed through the owner window.
 */
using System.ComponentModel;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using WpfButton = System.Windows.Controls.Button;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>검색 창의 백그라운드 조회: 메모 결과, 첨부 파일 결과, 색인 진행 안내를 함께 모은다.</summary>
    private sealed partial class SearchPopupQuery
    {
        public QuanotroApp app;
        public string query;
        public SearchFilters filterNow;
        public SearchPopupState state;

        /// <summary>
        /// Runs three independent lookups, each in its own try block, so a failure in one never
        /// blocks the others: a failed note search becomes an empty list, a failed attachment
        /// search leaves no hits, and a failed progress read leaves the note empty.
        /// </summary>
        internal (List<DocMeta> results, List<AttachmentHit> attachments, string attachmentNote) Run()
        {
            DocMeta[] all;
            try { all = app.Search(query); }
            catch { all = []; }
            // Note results are filtered against the current filter and the folder list, then
            // capped at 200.
            var list = SearchFiltering.Filter(all, filterNow, state.folders).Take(200).ToList();
            var files = new List<AttachmentHit>();
            try
            {
                // With a folder filter, attachment search covers that folder and all of its
                // descendants; with no folder the scope is null.
                var scope = filterNow.FolderId is { } scopedFolder
                    ? SearchFiltering.FolderAndDescendants(state.folders, scopedFolder).ToArray()
                    : null;
                long? from = null, to = null;
                // The date bounds stay null unless a date mode is chosen; otherwise both come from
                // the filter's window.
                if (filterNow.DateMode != SearchDateMode.Any)
                {
                    var (start, end) = SearchFiltering.Window(filterNow);
                    from = start;
                    to = end;
                }
                // Attachment hits use the same query and are capped at 50.
                files = app.SearchAttachments(
                    query,
                    50,
                    new AttachmentSearchScope(scope, from, to)).ToList();
            }
            catch
            {
                // 검색 실패는 메모 결과를 막지 않는다.
            }
            // The note stays empty when indexing has finished or progress can't be read.
            var note = "";
            try
            {
                var progress = app.AttachmentTextProgress();
                // Partial progress shows counts: done 3 of total 10 fills the placeholders as
                // "3/10". The waiting text appears only when nothing has been indexed yet and done
                // already equals total, for example 0 of 0.
                if (progress.done < progress.total)
                    note = state.s["search.attachments_indexing",
                        "첨부 파일 내용 색인 중 · {done}/{total}",
                        ("done", progress.done.ToString()),
                        ("total", progress.total.ToString())];
                else if (progress.waiting && progress.done == 0)
                    note = state.s["search.attachments_indexing_waiting", "첨부 파일 내용 색인 준비 중"];
            }
            catch
            {
            }
            return (
                results: list,
                attachments: files,
                attachmentNote: note);
        }
    }

    /// <summary>
    /// Predicate object that compares a folder's id with the stored fid.
    /// </summary>
    private sealed class FolderIdMatch
    {
        public string fid;

        internal bool Matches(FolderMeta f) => f.id == fid;
    }

    /// <summary>검색 창의 첨부 결과 클릭: 창을 닫고 첨부 파일을 연다.</summary>
    private sealed class AttachmentHitOpen
    {
        public AttachmentHit hit;
        public SearchPopupQuery popup;

        /// <summary>
        /// The popup window is closed before the attachment is opened.
        /// </summary>
        internal void OnClick(object sender, RoutedEventArgs e)
        {
            popup.state.win.Close();
            popup.state.owner.OpenAttachmentFile(hit.id);
        }
    }

    /// <summary>미리보기 요청. 가장 최근 요청만 본문 미리보기를 채운다.</summary>
    private sealed class PreviewRequest
    {
        public int token;
        public SearchPopupState popup;

        /// <summary>
        /// Wraps the task in a result object and queues its Apply on the dispatcher, so the preview
        /// text is written on the UI thread.
        /// </summary>
        internal DispatcherOperation Show(Task<string?> t)
        {
            var result = new PreviewResult { t = t, request = this };
            return popup.owner.Dispatcher.BeginInvoke(new Action(result.Apply));
        }
    }

    /// <summary>
    /// Holds an attachment hit, a folder and a preview request for handlers that need them
    /// together.
    /// </summary>
    private sealed class FolderHitContext
    {
        public AttachmentHit hit;
        public FolderMeta folder;
        public PreviewRequest request;

        internal void OpenHit()
        {
            // Same close-then-open order as the attachment click handler.
            request.popup.win.Close();
            request.popup.owner.OpenAttachmentFile(hit.id);
        }

        internal bool InFolder(DocMeta d) => d.folderId == folder.id;
    }

    private sealed class FolderDocumentLoad
    {
        public string fid;
        public QuanotroApp app;
        public string id;
        public FolderHitContext context;

        /// <summary>
        /// Predicate comparing a folder's id with fid.
        /// </summary>
        internal bool MatchesFolder(FolderMeta f) => f.id == fid;

        /// <summary>
        /// Any exception from loading the document becomes null, which the preview step shows as
        /// empty text.
        /// </summary>
        internal string? Load()
        {
            try
            {
                return app.LoadDocument(id);
            }
            catch
            {
                return null;
            }
        }
    }

    private sealed class PreviewResult
    {
        public Task<string?> t;
        public PreviewRequest request;

        /// <summary>
        /// A request whose token no longer equals the popup's current previewToken is dropped. If
        /// request 4 finishes after request 5 was issued, it returns without touching the text, so
        /// an older result can't overwrite a newer preview.
        /// </summary>
        internal void Apply()
        {
            if (request.token != request.popup.previewToken)
                return;
            var json = t.Result;
            // Null JSON leaves the preview empty; otherwise the parsed note is rendered with the
            // block labels and the limit NotePreviewLimit (1200).
            var node = json is null ? null : JsonNode.Parse(json);
            request.popup.previewBody.Text = node is null
                ? ""
                : FolderPreview.NotePreview(node, FolderPreview.BlockLabels(request.popup.owner.Strings), FolderPreview.NotePreviewLimit);
        }
    }

    private sealed class DocumentMetaLoad
    {
        public QuanotroApp app;
        public string id;

        /// <summary>
        /// Metadata load failures become null instead of propagating.
        /// </summary>
        internal DocMeta? Load()
        {
            try
            {
                return app.DocumentMeta(id);
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>소유자 키 게시 창: 명단을 불러오고 비밀번호로 서명한다.</summary>
    private sealed class OwnerKeyReviewSheet
    {
        public PasswordBox pw;
        public QuanotroApp app;
        public StackPanel list;
        public MainWindow owner;
        public WpfButton sign;
        public bool busy;
        public bool automatic;
        public string vaultId;
        public Window win;
        public WpfButton later;
        public TextBlock error;
        public TextBlock busyLine;

        /// <summary>
        /// Loads the roster off the UI thread, then builds one row per roster entry. A failed load
        /// shows an empty list and the error.
        /// </summary>
        internal async void OnLoaded(object sender, RoutedEventArgs e)
        {
            pw.Focus();
            RosterReviewFfi[] roster;
            Dictionary<string, string> folderNames;
            try
            {
                (roster, folderNames) = await Task.Run(() => LoadRoster());
            }
            catch (Exception ex)
            {
                roster = [];
                folderNames = new Dictionary<string, string>();
                ShowError(error, owner.ErrorText(ex));
            }
            list.Children.Clear();
            foreach (var row in roster)
                list.Children.Add(owner.ReviewUserRow(row, folderNames));
        }

        /// <summary>
        /// A failure while listing folders only leaves the name map empty. A failure reading the
        /// roster itself propagates to OnLoaded. A repeated folder id keeps the last name.
        /// </summary>
        internal (RosterReviewFfi[], Dictionary<string, string>) LoadRoster()
        {
            var names = new Dictionary<string, string>();
            try
            {
                foreach (var folder in app.ListFolders())
                    names[folder.id] = folder.name;
            }
            catch
            {
            }
            return (app.VaultRosterForReview(), names);
        }

        /// <summary>
        /// Signing requires a non-empty password and no action in progress.
        /// </summary>
        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            sign.IsEnabled = !busy && pw.Password.Length > 0;
        }

        /// <summary>
        /// Only a sheet that was shown automatically is postponed. A sheet the user opened simply
        /// closes.
        /// </summary>
        internal void OnLater(object sender, RoutedEventArgs e)
        {
            if (automatic)
                owner.PostponeSecuritySheet(SecuritySheetKind.Review, vaultId);
            win.Close();
        }

        /// <summary>
        /// Closing is refused while a signing action is running. An automatic sheet is postponed
        /// when the owner key is still unpublished, and a missing security state counts as
        /// published.
        /// </summary>
        internal void OnClosing(object sender, CancelEventArgs e)
        {
            if (busy)
            {
                e.Cancel = true;
                return;
            }
            if (automatic && (owner.SecurityFor(vaultId)?.OwnerKeyUnpublished ?? false))
                owner.PostponeSecuritySheet(SecuritySheetKind.Review, vaultId);
        }

        internal async void OnSign(object sender, RoutedEventArgs e)
        {
            // Guards against repeated clicks and an empty password, even if the button state lags
            // behind.
            if (busy || pw.Password.Length == 0)
                return;
            busy = true;
            sign.IsEnabled = later.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            busyLine.Visibility = Visibility.Visible;
            // The password is copied before the await, so the action uses the text that was
            // present at the click.
            var typed = pw.Password;
            try
            {
                await owner.SecurityAction(vaultId, a => a.VaultPublishOwnerKey(typed));
                // busy must be cleared before Close, because OnClosing cancels any close while
                // busy is true.
                busy = false;
                win.Close();
            }
            catch (Exception ex)
            {
                ShowError(error, owner.ErrorText(ex));
            }
            finally
            {
                // Runs on both success and failure. It re-enables Later and re-checks the password
                // for Sign after an error.
                busy = false;
                busyLine.Visibility = Visibility.Collapsed;
                later.IsEnabled = true;
                sign.IsEnabled = pw.Password.Length > 0;
            }
        }
    }

    /// <summary>대기 중인 기기 창: 모두 답하면 닫고, 남은 것이 있으면 다음에 다시 띄운다.</summary>
    private sealed class PendingDevicesWindow
    {
        public MainWindow owner;
        public string vaultId;
        public Window win;
        public Action refresh;
        public bool answeredAll;

        /// <summary>
        /// A missing security state counts as zero pending devices, so the window closes.
        /// </summary>
        internal void CloseWhenAnswered()
        {
            if ((owner.SecurityFor(vaultId)?.PendingDevices.Length ?? 0) == 0)
                win.Close();
        }

        /// <summary>
        /// Change notifications for other vaults are ignored.
        /// </summary>
        internal void OnSecurityChanged(string id)
        {
            if (id == vaultId)
                refresh.Invoke();
        }

        internal void OnClose(object sender, RoutedEventArgs e)
        {
            win.Close();
        }

        internal void OnClosing(object sender, CancelEventArgs e)
        {
            // Records whether every device was answered. If any remain, the sheet is postponed so
            // it can appear again.
            answeredAll = (owner.SecurityFor(vaultId)?.PendingDevices.Length ?? 0) == 0;
            if (!answeredAll)
                owner.PostponeSecuritySheet(SecuritySheetKind.PendingDevices, vaultId);
        }
    }

    /// <summary>대기 중인 기기 목록: 기기마다 거절/확인 버튼, 확인은 스페이스 비밀번호로 서명한다.</summary>
    private sealed class PendingDevicesList
    {
        public StackPanel list;
        public List<WpfButton> confirmButtons;
        public MainWindow owner;
        public string vaultId;
        public ShellStrings s;
        public string? busyId;
        public PasswordBox pw;
        public TextBlock error;
        public Action? afterAnswer;

        /// <summary>
        /// Rebuilds the whole list from the current pending devices. It runs again after every
        /// answer, so button states and the signing line always follow busyId.
        /// </summary>
        internal void Render()
        {
            list.Children.Clear();
            confirmButtons.Clear();
            var pending = owner.SecurityFor(vaultId)?.PendingDevices ?? Array.Empty<PendingDeviceFfi>();
            foreach (var device in pending)
            {
                var card = new StackPanel { Margin = new Thickness(0, 0, 0, 12) };
                card.Children.Add(new TextBlock
                {
                    Text = device.deviceName.Length == 0 ? device.deviceId : device.deviceName,
                    FontWeight = FontWeights.SemiBold
                });
                card.Children.Add(new TextBlock
                {
                    Text = device.email,
                    FontSize = 11,
                    Foreground = Brushes.Gray
                });
                card.Children.Add(Caption(s["security.pending_unverified_info", ""], SecurityOrange));
                card.Children.Add(Fingerprint(s["security.fingerprint", "지문 {fingerprint}",
                    ("fingerprint", device.fingerprint)]));
                card.Children.Add(Caption(s[SecurityRules.PendingNoteKey(device), ""],
                    device.rekey ? SecurityOrange : null));
                var buttons = new StackPanel { Orientation = Orientation.Horizontal };
                var reject = new WpfButton
                {
                    Content = s["security.pending_reject", "거절"],
                    Padding = new Thickness(12, 3, 12, 3),
                    Margin = new Thickness(0, 0, 8, 0),
                    IsEnabled = busyId is null
                };
                var confirm = new WpfButton
                {
                    Content = s["security.pending_confirm", "확인"],
                    Padding = new Thickness(12, 3, 12, 3),
                    IsEnabled = busyId is null && pw.Password.Length > 0
                };
                // Confirm buttons are kept so OnPasswordChanged can toggle them without a full
                // rebuild.
                confirmButtons.Add(confirm);
                buttons.Children.Add(reject);
                buttons.Children.Add(confirm);
                if (busyId == device.deviceId)
                    buttons.Children.Add(new TextBlock
                    {
                        Text = " " + s["security.signing", "서명하는 중…"],
                        Foreground = Brushes.Gray,
                        VerticalAlignment = VerticalAlignment.Center
                    });
                card.Children.Add(buttons);
                // The id is copied into a local so each card's handlers answer their own device.
                var id = device.deviceId;
                reject.Click += async (_, _) => await Answer(id, null);
                confirm.Click += async (_, _) =>
                {
                    // Confirm re-checks the password at click time, because the button may have
                    // been enabled before the field was cleared.
                    if (pw.Password.Length == 0)
                        return;
                    await Answer(id, pw.Password);
                };
                list.Children.Add(card);
            }
            // The note, label and password box are added only when at least one device is pending.
            if (pending.Length != 0)
            {
                list.Children.Add(Caption(s["security.sign_note", ""], null));
                list.Children.Add(new TextBlock
                {
                    Text = s["security.space_password_field", "스페이스 비밀번호"],
                    Margin = new Thickness(0, 0, 0, 4)
                });
                (pw.Parent as System.Windows.Controls.Panel)?.Children.Remove(pw);
                // The same password box is moved into the rebuilt list, so the typed password
                // survives each Render. It is detached from any other panel first because a WPF
                // element can have only one parent.
                list.Children.Add(pw);
            }
            (error.Parent as System.Windows.Controls.Panel)?.Children.Remove(error);
            // The error text is always moved to the end of the list, even when no devices remain.
            list.Children.Add(error);
        }

        /// <summary>
        /// Uses the same rule Render applies when building the confirm buttons.
        /// </summary>
        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            foreach (var button in confirmButtons)
                button.IsEnabled = busyId is null && pw.Password.Length > 0;
        }

        /// <summary>비밀번호가 있으면 기기를 확인하고, 없으면 거절한다. 한 번에 한 기기만.</summary>
        internal async Task Answer(string deviceId, string? password)
        {
            // A second answer while one is running is ignored.
            if (busyId is not null)
                return;
            busyId = deviceId;
            error.Visibility = Visibility.Collapsed;
            // This first Render shows the signing line and disables all buttons before the action
            // starts.
            Render();
            try
            {
                if (password is not null)
                    await owner.SecurityAction(vaultId, a => a.VaultConfirmDevice(deviceId, password));
                else
                    await owner.SecurityAction(vaultId, a => a.VaultRejectDevice(deviceId));
            }
            catch (Exception ex)
            {
                // Errors are caught here, so the busyId reset and the re-render below always run.
                ShowError(error, owner.ErrorText(ex));
            }
            busyId = null;
            Render();
            // Runs after the list reflects the new pending state, whether the action succeeded or
            // failed.
            afterAnswer?.Invoke();
        }
    }

    /// <summary>지문 비교 후 덮어쓰기 창: 비교를 확인해야 비밀번호 입력과 실행이 열린다.</summary>
    private sealed partial class OverrideSheet
    {
        public PasswordBox pw;
        public CheckBox compared;
        public bool busy;
        public WpfButton go;
        public QuanotroApp app;
        public StackPanel prints;
        public ShellStrings s;
        public Window win;
        public WpfButton cancel;
        public TextBlock error;
        public TextBlock busyLine;
        public MainWindow owner;
        public string vaultId;

        internal void UpdateInputs()
        {
            // An indeterminate check box counts as not compared.
            var isCompared = compared.IsChecked.GetValueOrDefault();
            // The password box stays disabled until the fingerprint comparison is confirmed and no
            // action is running.
            pw.IsEnabled = isCompared && !busy;
            // Whether the button is enabled comes from OverrideReady, using the comparison, the
            // password and the busy state.
            go.IsEnabled = SecurityRules.OverrideReady(isCompared, pw.Password, busy);
        }

        internal void OnComparedToggled(object sender, RoutedEventArgs e)
        {
            // Both the check box and the password field re-run the same update, so the two inputs
            // can't fall out of sync.
            UpdateInputs();
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateInputs();
        }
    }
}
