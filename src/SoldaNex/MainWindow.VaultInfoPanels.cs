/*
 * Three helper classes back the vault info page. JoinRequestPrompt.Answer sends an approve or deny
 * answer on a worker thread, then either closes the dialog or hands the buttons back.
 * VaultImportPanel reveals its password fields once a folder is chosen and runs ImportVault off
 * the UI thread. Its work is counted in the window-wide _vaultCopiesRunning, and results are
 * dropped when the page's generation has moved on. VaultUsersPanel rebuilds the user rows and the
 * organisation members' share checkboxes, treating any failed query as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using uniffi.quanotro_ffi;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace SoldaNex;

/// <summary>
/// The vault info page's pieces: the join-request answer, the vault's
/// appearance editor, the statistics loader, the folder import and the
/// users / organisation members list.
/// </summary>
public partial class MainWindow
{
    // ===== Join request =====
    private sealed partial class JoinRequestPrompt
    {
        /// <summary>Approve (with the typed password) or deny the request.
        /// The dialog closes on success; on failure the buttons come back.</summary>
        internal async void Answer(bool ok)
        {
            // Precedence makes this busy || (ok && empty): a repeat click while busy is ignored,
            // and approving needs a password, but denying goes ahead with none.
            if (busy || ok && pw.Password.Length == 0) return;
            busy = true;
            deny.IsEnabled = approve.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            busyLine.Visibility = ok ? Visibility.Visible : Visibility.Collapsed;
            // The password is read here on the UI thread, because a PasswordBox cannot be read
            // from the worker below; a denial sends "".
            var typed = ok ? pw.Password : "";
            try
            {
                // The await resumes on the dispatcher thread, so the controls below can be touched
                // directly.
                await Task.Run(() => app.JoinRequestRespondSigned(req.reqId, ok, typed));
                // answered is set before Close, so it is already true while the window closes.
                answered = true;
                win.Close();
                if (vaultId is string id)
                    main.RefreshSecurity(id);
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with the error shown. Deny comes back at once,
                // while approve comes back only if a password is still typed.
                ShowError(error, main.ErrorText(ex));
                refused = true;
                busy = false;
                deny.IsEnabled = true;
                approve.IsEnabled = pw.Password.Length > 0;
            }
            finally
            {
                // Runs on both paths, so the busy line never stays up after the call ends.
                busyLine.Visibility = Visibility.Collapsed;
            }
        }
    }

    // ===== Import from another vault =====
    private sealed class VaultImportPanel
    {
        public StackPanel fields = null!;
        public Button choose = null!;
        public bool importing;
        public Button run = null!;
        public PasswordBox ownerPw = null!;
        public MainWindow main = null!;
        public TextBlock result = null!;
        public TextBlock error = null!;
        public ShellStrings s = null!;
        public string? srcPath;
        public TextBlock sourcePath = null!;
        public StackPanel sourceRow = null!;
        public TextBlock running = null!;
        public VaultSession session = null!;
        /// <summary>
        /// Page generation this panel was built for; compared with main._vaultInfoGen after the
        /// import's await.
        /// </summary>
        public int gen;

        /// <summary>
        /// Adds to fields, which stays collapsed until a folder is chosen.
        /// </summary>
        internal PasswordBox AddPasswordField(string label)
        {
            fields.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 2) });
            var box = new PasswordBox
            {
                Padding = new Thickness(4),
                Width = 320,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 0, 0, 6),
            };
            fields.Children.Add(box);
            return box;
        }

        internal void UpdateButtons()
        {
            choose.IsEnabled = !importing;
            // Run also waits for every other copy in the window to finish, not just this panel's
            // import.
            run.IsEnabled = !importing && ownerPw.Password.Length > 0 && main._vaultCopiesRunning == 0;
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e) => UpdateButtons();

        internal void OnChooseClick(object sender, RoutedEventArgs e)
        {
            result.Visibility = Visibility.Collapsed;
            error.Visibility = Visibility.Collapsed;
            var dialog = new OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            // Cancelling the dialog keeps any earlier choice and leaves the fields unchanged.
            if (dialog.ShowDialog(main) != true) return;
            srcPath = dialog.FolderName;
            sourcePath.Text = srcPath;
            sourceRow.Visibility = Visibility.Visible;
            fields.Visibility = Visibility.Visible;
            UpdateButtons();
        }

        internal async void OnRunClick(object sender, RoutedEventArgs e)
        {
            // Repeats the button's conditions, because a click can arrive before UpdateButtons has
            // disabled it.
            if (importing || main._vaultCopiesRunning > 0 || srcPath == null) return;
            // Local copy, so clearing srcPath on success cannot change the path the running import
            // uses.
            var path = srcPath;
            result.Visibility = Visibility.Collapsed;
            error.Visibility = Visibility.Collapsed;
            importing = true;
            running.Visibility = Visibility.Visible;
            UpdateButtons();
            var owner = ownerPw.Password;
            // The one typed password is passed as both the password and the owner argument.
            var password = owner;
            var app = session.App;
            var home = s["sidebar.section_home", "홈"];
            // Incremented before the try, and the finally always decrements it, so every exit path
            // keeps the counter balanced.
            main._vaultCopiesRunning++;
            main.ShowCopyProgress(true);
            try
            {
                try
                {
                    var summary = await Task.Run(() => app.ImportVault(path, password, owner, home));
                    // A rebuilt page owns new controls, so this stale panel shows nothing. The
                    // finally still releases the counter and refreshes the tree.
                    if (gen != main._vaultInfoGen) return;
                    var text = s["settings.vaultinfo_import_done", "",
                        ("folders", summary.folders.ToString()),
                        ("notes", summary.notes.ToString()),
                        ("files", summary.files.ToString()),
                        ("attachments", summary.attachments.ToString())];
                    // Extra lines appear only for non-zero counts; for example, missingAttachments
                    // 2 adds one line and no skipped line.
                    if (summary.missingAttachments > 0)
                        text = text + "\n" + s["sidebar.copy_to_vault_missing", "",
                            ("missing", summary.missingAttachments.ToString())];
                    if (summary.skippedNotes > 0)
                        text = text + "\n" + s["sidebar.copy_to_vault_skipped", "",
                            ("skipped", summary.skippedNotes.ToString())];
                    result.Text = text;
                    result.Visibility = Visibility.Visible;
                    // Clearing the password and srcPath resets the form, which leaves run disabled
                    // until a new folder and password are given.
                    ownerPw.Clear();
                    srcPath = null;
                    sourceRow.Visibility = Visibility.Collapsed;
                    fields.Visibility = Visibility.Collapsed;
                    main._viReloadContents?.Invoke();
                }
                catch (Exception ex)
                {
                    // Errors from a page generation that is no longer shown are dropped silently.
                    if (gen == main._vaultInfoGen)
                        ShowError(error, main.ErrorText(ex));
                }
            }
            finally
            {
                main._vaultCopiesRunning--;
                // With two copies running, the first to end leaves the count at 1, so progress
                // stays visible.
                main.ShowCopyProgress(main._vaultCopiesRunning > 0);
                // The tree is refreshed only when the imported space is the active one and the
                // window is not tearing down.
                if (!main.TearingDown && session.VaultId == main._activeVaultId)
                    main.RefreshTree();
                importing = false;
                running.Visibility = Visibility.Collapsed;
                UpdateButtons();
            }
        }
    }

    // ===== Users and organisation members =====
    private sealed partial class VaultUsersPanel
    {
        public StackPanel body = null!;
        public QuanotroApp app = null!;
        public bool isOwner;
        public ShellStrings s = null!;
        public MainWindow main = null!;
        public VaultSession session = null!;
        public string? staleMessage;
        public StackPanel orgBody = null!;
        public StackPanel orgSection = null!;
        public QuanotroApp device = null!;
        public string vaultId = "";

        /// <summary>
        /// Each query failure becomes an empty list, so a failing VaultUsers shows no rows and
        /// leaves isOwner to CanAdminister over nothing.
        /// </summary>
        internal void Rebuild()
        {
            body.Children.Clear();
            List<UserFfi> users;
            try { users = app.VaultUsers().ToList(); }
            catch { users = new List<UserFfi>(); }
            List<FolderMeta> sections;
            try { sections = app.ListSections().ToList(); }
            catch { sections = new List<FolderMeta>(); }
            List<FolderMeta> folders;
            try { folders = app.ListFolders().ToList(); }
            catch { folders = new List<FolderMeta>(); }
            // isOwner must be set before RebuildOrg, which reads it to decide whether the org
            // section shows.
            isOwner = CanAdminister(users);
            var grantFolders = new GrantFolders(OrgRules.FolderTree(sections, folders), OrgRules.ParentMap(folders));
            // One error caption is shared by every user row and added last, below the
            // stale-cleanup button.
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            RebuildOrg();
            if (!isOwner)
                body.Children.Add(InfoCaption(s["users.read_only", "사용자 목록은 소유자만 바꿀 수 있습니다."], null));
            var devices = main.SecurityFor(session.VaultId)?.Devices ?? Array.Empty<DeviceTrustFfi>();
            foreach (var user in users)
                body.Children.Add(main.UserRow(session.VaultId, user, isOwner, grantFolders, devices, error, Rebuild, ReloadAll));
            if (isOwner)
            {
                body.Children.Add(InfoCaption(s["users.keep_two_owners", ""], null));
                var stale = new Button
                {
                    Content = s["security.stale_button", "오래된 서명 전 기기 정리…"],
                    Padding = new Thickness(10, 3, 10, 3),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(0, 6, 0, 0),
                };
                stale.Click += OnStaleClick;
                body.Children.Add(stale);
                // staleMessage survives later rebuilds until another cleanup replaces it.
                if (staleMessage != null)
                    body.Children.Add(InfoCaption(staleMessage, null));
            }
            body.Children.Add(error);
        }

        internal void OnStaleClick(object sender, RoutedEventArgs e) =>
            main.OfferStaleCleanup(session.VaultId, app, OnStaleCleaned);

        /// <summary>
        /// Storing the message before Rebuild makes it appear under the cleanup button.
        /// </summary>
        internal void OnStaleCleaned(string message)
        {
            staleMessage = message;
            Rebuild();
        }

        /// <summary>E-mails of the organisation members this vault is shared with.</summary>
        internal List<string> SharedMemberEmails()
        {
            // A failed phrase read becomes "", and a missing org or share yields an empty list
            // rather than null.
            var phrase = SafeStr(() => app.VaultKeyPhrase()) ?? "";
            var members = main.OrgInfoForVault(session.VaultId)?.ShareByPhrase(phrase)?.Members.ToList();
            return members ?? new List<string>();
        }

        internal void RebuildOrg()
        {
            orgBody.Children.Clear();
            var info = main.OrgInfoForVault(session.VaultId);
            // Only an organisation this device administers counts; otherwise the section is
            // collapsed and left empty.
            var org = info != null && info.IsAdmin ? info : null;
            orgSection.Visibility = isOwner && org != null ? Visibility.Visible : Visibility.Collapsed;
            if (org == null || !isOwner) return;
            // The "none" caption is added, and the loop below then runs zero times.
            if (org.Members.Count == 0)
                orgBody.Children.Add(InfoCaption(s["org.members_none", ""], null));
            var shared = SharedMemberEmails();
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            foreach (var member in org.Members)
            {
                // For example, name "Lee" and email "a@b" give "Lee · a@b"; an empty name shows
                // the email alone.
                var label = member.Name.Length > 0 ? member.Name + " · " + member.Email : member.Email;
                if (member.Status == "invited")
                    label = label + " — " + s["org.member_invited", "초대 대기"];
                var box = new CheckBox
                {
                    Content = new TextBlock { Text = label, TextTrimming = TextTrimming.CharacterEllipsis },
                    IsChecked = shared.Contains(member.Email),
                    Margin = new Thickness(0, 0, 0, 4),
                };
                // The foreach variables are fresh each iteration, so each handler toggles its own
                // member and box.
                box.Click += (_, _) => ToggleShareMember(member, box, error);
                orgBody.Children.Add(box);
            }
            orgBody.Children.Add(error);
            orgBody.Children.Add(InfoCaption(s["org.members_help", ""], null));
            orgBody.Children.Add(InfoCaption(s["security.org_admin_note", ""], null));
        }
    }
}
