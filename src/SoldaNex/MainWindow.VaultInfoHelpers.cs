/*
 * Each nested class holds the controls and context captured when its settings panel was built, and
 * exposes the handlers wired to those controls. Slow calls into the app run through Task.Run. On
 * the UI thread their results and errors are dropped when the window's _vaultInfoGen no longer
 * equals the generation captured at build time, so a rebuilt panel is not overwritten by an old
 * load. Colour changes go through SetVaultAppearance and then BuildVaultInfo. Imports share the
 * window-wide _vaultCopiesRunning counter with other copies; it both gates the import button and
 * drives the copy progress indicator.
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

namespace SoldaNex;

public partial class MainWindow : Window
{
    private sealed partial class JoinRequestAnswer
    {
        /// <summary>Approve (with the typed password) or deny a pending join request.</summary>
        internal async void Respond(bool ok)
        {
            // Because && binds tighter than ||, this reads busy || (ok && empty password).
            // Approving needs a typed password, while denying never does.
            if (busy || ok && pw.Password.Length == 0)
            {
                return;
            }

            busy = true;
            // Disabling both buttons keeps a second click from sending another response while the
            // call is pending.
            deny.IsEnabled = approve.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            busyLine.Visibility = ok ? Visibility.Visible : Visibility.Collapsed;
            // The password is read here on the UI thread, because the PasswordBox cannot be
            // touched from inside Task.Run. A denial sends an empty string.
            string typed = ok ? pw.Password : "";
            try
            {
                await Task.Run(() => app.JoinRequestRespondSigned(req.reqId, ok, typed));
                answered = true;
                win.Close();
                // The security refresh is skipped when no vault id was captured.
                if (vaultId != null)
                {
                    main.RefreshSecurity(vaultId);
                }
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open. Deny is re-enabled, and approve only while a
                // password is still typed, which matches the guard at the top.
                MainWindow.ShowError(error, main.ErrorText(ex));
                refused = true;
                busy = false;
                deny.IsEnabled = true;
                approve.IsEnabled = pw.Password.Length > 0;
            }
            finally
            {
                // Runs on both paths, so the busy line is hidden after a failure too.
                busyLine.Visibility = Visibility.Collapsed;
            }
        }
    }

    /// <summary>
    /// Each commit passes only its own property to SetVaultAppearance and null in the other slots.
    /// A name commit does not call BuildVaultInfo; the colour commits do.
    /// </summary>
    private sealed class VaultAppearanceEditor
    {
        public TextBox nameBox;
        public MainWindow window;
        public string id;
        public TextBlock error;
        public VaultEntryFfi entry;
        public TextBox hexBox;

        internal void CommitName()
        {
            string name = nameBox.Text.Trim();
            VaultEntryFfi current = window.RegistryEntry(id);
            // This compares against the live registry entry rather than the captured one. Enter
            // and LostFocus both call this method, so once the registry holds the new name, a
            // second call with the same text sends nothing. A missing entry also sends nothing.
            if (current == null || current.name == name)
            {
                return;
            }

            window.SetVaultAppearance(id, name, null, null, error);
        }

        internal void NameBox_LostFocus(object sender, RoutedEventArgs e) => CommitName();

        internal void NameBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitName();
            }
        }

        internal void OnPicked(string picked)
        {
            window.SetVaultAppearance(id, null, picked, null, error);
            window.BuildVaultInfo();
        }

        internal void Clear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing sends an empty string in the picked-colour slot, not null.
            window.SetVaultAppearance(id, null, "", null, error);
            window.BuildVaultInfo();
        }

        /// <summary>
        /// Compares the option's third item with the colour captured at build time. For example,
        /// when entry.color is "#336699", only the option whose Item3 is "#336699" returns false.
        /// </summary>
        internal bool IsOtherColor((string, string, string) option) => option.Item3 != entry.color;

        internal void CommitHex()
        {
            string hex = hexBox.Text.Trim();
            // The equality check uses the trimmed text before lowercasing. So "#AABBCC" typed over
            // a stored "#aabbcc" is not equal, and it is sent again in lowercase.
            if (hex.Length == 0 || !MainWindow.IsHexColor(hex) || window.RegistryEntry(id)?.color == hex)
            {
                return;
            }

            window.SetVaultAppearance(id, null, null, hex.ToLowerInvariant(), error);
            window.BuildVaultInfo();
        }

        internal void HexBox_LostFocus(object sender, RoutedEventArgs e) => CommitHex();

        internal void HexBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitHex();
            }
        }
    }

    /// <summary>
    /// A swatch sends its value in the same fourth slot that the hex box uses, not in the
    /// picked-colour slot.
    /// </summary>
    private sealed class VaultColorSwatch
    {
        public string value;
        public VaultAppearanceEditor editor;

        internal void Swatch_Click(object sender, RoutedEventArgs e)
        {
            editor.window.SetVaultAppearance(editor.id, null, null, value, editor.error);
            editor.window.BuildVaultInfo();
        }
    }

    /// <summary>
    /// Load runs three stages, each in its own try block, so a failure in one stage still lets the
    /// later stages run. Start discards the returned task.
    /// </summary>
    private sealed class VaultStatsLoader
    {
        public QuanotroApp app;
        public int gen;
        public MainWindow window;
        public TextBlock notes;
        public TextBlock folders;
        public TextBlock sections;
        public TextBlock error;
        public ShellStrings s;
        public TextBlock attCount;
        public string counting;
        public TextBlock attBytes;

        internal void Start() => _ = Load();

        /// <summary>Fills the counts off the UI thread; a newer vault info build (generation) wins.</summary>
        internal async Task Load()
        {
            try
            {
                // Called with false here. The third stage calls it with true, and only that stage
                // reads attachmentBytes.
                VaultStats stats = await Task.Run(() => app.VaultStats(false));
                // A stale generation returns from all of Load, which also skips both attachment
                // stages.
                if (gen != window._vaultInfoGen)
                {
                    return;
                }

                // With "N0" and the invariant culture, 12345 becomes "12,345" whatever the user's
                // locale is.
                notes.Text = stats.notes.ToString("N0", CultureInfo.InvariantCulture);
                folders.Text = stats.folders.ToString("N0", CultureInfo.InvariantCulture);
                sections.Text = stats.sections.ToString("N0", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                if (gen != window._vaultInfoGen)
                {
                    return;
                }

                notes.Text = folders.Text = sections.Text = "—";
                MainWindow.ShowError(error, s["error.vault_stats_failed", "저장소 정보를 읽지 못했습니다: {error}", new[] { ("error", window.ErrorText(ex)) }]);
            }

            try
            {
                AttachmentRec[] attachments = await Task.Run(() => app.AttachmentIndex());
                if (gen != window._vaultInfoGen)
                {
                    return;
                }

                // Bookmark thumbnails are not counted. For example, 10 records of which 3 are
                // thumbnails shows "7".
                attCount.Text = attachments.Count(r => !r.bookmarkThumbnail).ToString("N0", CultureInfo.InvariantCulture);
            }
            catch
            {
                // On failure the field is set to the counting text and no error is shown.
                if (gen == window._vaultInfoGen)
                {
                    attCount.Text = counting;
                }
            }

            try
            {
                VaultStats full = await Task.Run(() => app.VaultStats(true));
                if (gen != window._vaultInfoGen)
                {
                    return;
                }

                // A null attachmentBytes shows a dash rather than "0".
                attBytes.Text = full.attachmentBytes is long bytes ? MainWindow.FormatBytes(bytes) : "—";
            }
            catch
            {
                if (gen == window._vaultInfoGen)
                {
                    attBytes.Text = "—";
                }
            }
        }
    }

    private sealed class VaultImportSection
    {
        public StackPanel fields;
        public Button choose;
        public bool importing;
        public Button run;
        public PasswordBox ownerPw;
        public MainWindow window;
        public TextBlock result;
        public TextBlock error;
        public ShellStrings s;
        public string srcPath;
        public TextBlock sourcePath;
        public StackPanel sourceRow;
        public TextBlock running;
        public VaultSession session;
        public int gen;

        /// <summary>
        /// Appends a label and a fixed-width box to the fields panel and returns the box for the
        /// caller to keep.
        /// </summary>
        internal PasswordBox AddPasswordField(string label)
        {
            fields.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 2) });
            var box = new PasswordBox { Padding = new Thickness(4), Width = 320, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 6) };
            fields.Children.Add(box);
            return box;
        }

        internal void UpdateButtons()
        {
            choose.IsEnabled = !importing;
            // Run also needs no vault copy of any kind running anywhere in the window, not just
            // this import.
            run.IsEnabled = !importing && ownerPw.Password.Length > 0 && window._vaultCopiesRunning == 0;
        }

        internal void OwnerPw_PasswordChanged(object sender, RoutedEventArgs e) => UpdateButtons();

        internal void Choose_Click(object sender, RoutedEventArgs e)
        {
            result.Visibility = Visibility.Collapsed;
            error.Visibility = Visibility.Collapsed;
            // The previous result and error are hidden before the dialog opens. Cancelling keeps
            // the previous source.
            var dialog = new OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            if (dialog.ShowDialog(window) != true)
            {
                return;
            }

            srcPath = dialog.FolderName;
            sourcePath.Text = srcPath;
            sourceRow.Visibility = Visibility.Visible;
            fields.Visibility = Visibility.Visible;
            UpdateButtons();
        }

        internal async void Run_Click(object sender, RoutedEventArgs e)
        {
            // Rechecks the button conditions plus a chosen source, since state may have changed
            // after the button was enabled.
            if (importing || window._vaultCopiesRunning > 0 || srcPath == null)
            {
                return;
            }

            // The lambda captures this local, so it uses the folder chosen at click time even if
            // srcPath changes mid-run.
            string path = srcPath;
            result.Visibility = Visibility.Collapsed;
            error.Visibility = Visibility.Collapsed;
            importing = true;
            running.Visibility = Visibility.Visible;
            UpdateButtons();
            string owner = ownerPw.Password;
            // The owner password fills both password arguments.
            string password = owner;
            QuanotroApp app = session.App;
            string home = s["sidebar.section_home", "홈"];
            // The increment happens before try and the decrement happens in finally, so every
            // import is paired exactly once.
            window._vaultCopiesRunning++;
            window.ShowCopyProgress(true);
            try
            {
                VaultCopySummary summary = await Task.Run(() => app.ImportVault(path, password, owner, home));
                // Returning here still runs the finally block, so the counter, buttons and running
                // line are restored even for a discarded panel.
                if (gen != window._vaultInfoGen)
                {
                    return;
                }

                string text = s["settings.vaultinfo_import_done", "", new[]
                {
                    ("folders", summary.folders.ToString()),
                    ("notes", summary.notes.ToString()),
                    ("files", summary.files.ToString()),
                    ("attachments", summary.attachments.ToString()),
                }];
                // For example, 2 missing attachments and 0 skipped notes add just one extra line
                // under the summary.
                if (summary.missingAttachments > 0)
                {
                    text += "\n" + s["sidebar.copy_to_vault_missing", "", new[] { ("missing", summary.missingAttachments.ToString()) }];
                }

                if (summary.skippedNotes > 0)
                {
                    text += "\n" + s["sidebar.copy_to_vault_skipped", "", new[] { ("skipped", summary.skippedNotes.ToString()) }];
                }

                result.Text = text;
                result.Visibility = Visibility.Visible;
                // Clearing the password and source forces a new folder choice before another
                // import.
                ownerPw.Clear();
                srcPath = null;
                sourceRow.Visibility = Visibility.Collapsed;
                fields.Visibility = Visibility.Collapsed;
                window._viReloadContents?.Invoke();
            }
            catch (Exception ex)
            {
                if (gen == window._vaultInfoGen)
                {
                    MainWindow.ShowError(error, window.ErrorText(ex));
                }
            }
            finally
            {
                window._vaultCopiesRunning--;
                // The indicator stays on while other copies run. For example, two runs at once
                // leave the count at 1 after the first finishes.
                window.ShowCopyProgress(window._vaultCopiesRunning > 0);
                // The tree is refreshed only when the window is not tearing down and the imported
                // session is still the active vault.
                if (!window.TearingDown && session.VaultId == window._activeVaultId)
                {
                    window.RefreshTree();
                }

                importing = false;
                running.Visibility = Visibility.Collapsed;
                UpdateButtons();
            }
        }
    }

    private sealed partial class UsersSection
    {
        public StackPanel body;
        public QuanotroApp app;
        public bool isOwner;
        public ShellStrings s;
        public MainWindow window;
        public VaultSession session;
        public string staleMessage;
        public StackPanel orgBody;
        public StackPanel orgSection;
        public QuanotroApp device;
        public string vaultId;

        /// <summary>
        /// Rebuilds the whole body from scratch. Each fetch that fails falls back to an empty list,
        /// so the panel still renders. UserRow and stale cleanup call this method again to redraw.
        /// </summary>
        internal void RenderUsers()
        {
            body.Children.Clear();
            List<UserFfi> users;
            try
            {
                users = app.VaultUsers().ToList();
            }
            catch
            {
                users = new List<UserFfi>();
            }

            List<FolderMeta> sections;
            try
            {
                sections = app.ListSections().ToList();
            }
            catch
            {
                sections = new List<FolderMeta>();
            }

            List<FolderMeta> folders;
            try
            {
                folders = app.ListFolders().ToList();
            }
            catch
            {
                folders = new List<FolderMeta>();
            }

            isOwner = MainWindow.CanAdminister(users);
            var grant = new MainWindow.GrantFolders(OrgRules.FolderTree(sections, folders), OrgRules.ParentMap(folders));
            // One hidden status caption is shared by every row and added last, so its messages
            // appear below the list.
            TextBlock status = MainWindow.InfoCaption("", MainWindow.InfoError);
            status.Visibility = Visibility.Collapsed;
            RenderOrg();
            if (!isOwner)
            {
                body.Children.Add(MainWindow.InfoCaption(s["users.read_only", "사용자 목록은 소유자만 바꿀 수 있습니다."], null));
            }

            // With no security data for the vault, rows get an empty device array.
            DeviceTrustFfi[] devices = window.SecurityFor(session.VaultId)?.Devices ?? System.Array.Empty<DeviceTrustFfi>();
            foreach (UserFfi user in users)
            {
                // Passing RenderUsers lets a row trigger a full redraw after it changes something.
                body.Children.Add(window.UserRow(session.VaultId, user, isOwner, grant, devices, status, RenderUsers, ReloadAll));
            }

            if (isOwner)
            {
                body.Children.Add(MainWindow.InfoCaption(s["users.keep_two_owners", ""], null));
                var stale = new Button { Content = s["security.stale_button", "오래된 서명 전 기기 정리…"], Padding = new Thickness(10, 3, 10, 3), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 6, 0, 0) };
                stale.Click += Stale_Click;
                body.Children.Add(stale);
                // The cleanup message survives later redraws until the next cleanup replaces it.
                if (staleMessage != null)
                {
                    body.Children.Add(MainWindow.InfoCaption(staleMessage, null));
                }
            }

            body.Children.Add(status);
        }

        internal void Stale_Click(object sender, RoutedEventArgs e)
        {
            // OnStaleCleaned is the callback that stores the message and redraws.
            window.OfferStaleCleanup(session.VaultId, app, OnStaleCleaned);
        }

        internal void OnStaleCleaned(string message)
        {
            staleMessage = message;
            RenderUsers();
        }

        /// <summary>Members of the organization share that uses this vault's key phrase.</summary>
        internal List<string> SharedMembers()
        {
            // A failed or null phrase becomes an empty string, and missing org info or a missing
            // share yields an empty list.
            string phrase = MainWindow.SafeStr(() => app.VaultKeyPhrase()) ?? "";
            return window.OrgInfoForVault(session.VaultId)?.ShareByPhrase(phrase)?.Members.ToList() ?? new List<string>();
        }
    }
}
