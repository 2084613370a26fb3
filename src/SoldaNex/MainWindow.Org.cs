/*
 * Imports a web page as a note or an HTML file, tracks organization state for each signed-in
 * account, joins organization-shared vaults in the background, starts removal of revoked ones,
 * answers folder access checks and opens and closes the restore screen. URL import asks for an
 * address in a modal, runs the backend import on a worker thread while the drop banner shows
 * progress, then opens the result only if the same app and vault are still active. Organization
 * state is kept per account in _orgInfoByAccount, and _orgInfo always mirrors the default
 * account's entry, with OrgChanged raised when either differs. A dispatcher timer and the
 * post-sync hook drive reconciliation, and _orgJoinRunning lets only one join pass run at a time.
 * Each join goes through _pending, waits for a grant and then finishes as a restore into a new
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Forms = System.Windows.Forms;
using NAudio.Wave;
using NAudio.CoreAudioApi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// True while a join handshake, a restore prompt or start-screen work is in progress; the
    /// background join pass checks it before starting and again before each share.
    /// </summary>
    private bool PendingHandleBusy => _joinPhase != JoinPhase.Idle || _restorePromptUp || _startBusy;

    /// <summary>
    /// Returns quietly when locked or when the dialog is cancelled. Strings, the app, the vault and
    /// the target folder are captured before the await, so the worker call and the later staleness
    /// check both use the values from the moment of the request.
    /// </summary>
    private async Task ImportHtmlUrlFromMenu()
    {
        if (!_app.IsUnlocked()) return;
        var request = AskHtmlUrlImport();
        if (request is null) return;
        var s = Strings;
        var app = _app;
        var vaultId = _activeVaultId;
        var folderId = _targetFolderId;
        // Paired with the decrement in the finally block, so the count is restored whether the
        // import succeeds or throws.
        _vaultCopiesRunning++;
        _viCopyStateChanged?.Invoke();
        // The banner is shared with the Notion progress display, so a tooltip left from earlier
        // work is cleared.
        DropBanner.ToolTip = null;
        DropBannerText.Text = s["import.url_progress", "웹 페이지를 가져오는 중…"];
        DropBannerBar.IsIndeterminate = true;
        DropBannerBar.Visibility = Visibility.Visible;
        DropBanner.Visibility = Visibility.Visible;
        global::uniffi.quanotro_ffi.HtmlUrlImportResult result = null;
        Exception failure = null;
        try
        {
            // The backend call blocks, so it runs on the thread pool. The exception is only stored
            // here, so the finally block hides the banner before any error box appears.
            result = await Task.Run(() => app.ImportHtmlUrl(
                request.Value.url, folderId, request.Value.choice, request.Value.downloadMedia));
        }
        catch (Exception e)
        {
            failure = e;
        }
        finally
        {
            _vaultCopiesRunning--;
            _viCopyStateChanged?.Invoke();
            DropBanner.Visibility = Visibility.Collapsed;
            DropBannerBar.Visibility = Visibility.Collapsed;
            DropBannerBar.IsIndeterminate = false;
        }
        if (failure is not null)
        {
            MessageBox.Show(this, ErrorText(failure), s["sidebar.import_failed", "가져오기 실패"]);
            return;
        }
        // No exception and no result leaves nothing to open or report.
        if (result is null) return;
        // The import wrote into this vault; a switch, a lock, or an identity exit while it
        // ran means the result belongs to work that is already gone.
        if (!TearingDown && app == _app && vaultId == _activeVaultId)
        {
            await RefreshTreeAsync();
            // Checked again because the app can change while the tree refresh is awaited.
            if (app == _app)
            {
                // A docId that resolves to known metadata opens as a note; otherwise a fileId
                // opens as an HTML file, with a null file name passed on as empty.
                var doc = string.IsNullOrEmpty(result.docId) ? null : ResolveDocMeta(result.docId);
                if (doc is not null)
                {
                    OpenNote(doc);
                    PersistPanels();
                }
                else if (!string.IsNullOrEmpty(result.fileId))
                    OpenHtmlFile(result.fileId, result.fileName ?? "");
            }
        }
        // The skipped-media notice describes the import itself, so it is shown even when the vault
        // changed meanwhile.
        if (result.skippedMedia > 0)
            MessageBox.Show(this, s["import.url_skipped",
                    "미디어 {count}개는 내려받지 못해 원래 주소로 남겼습니다.", ("count", result.skippedMedia.ToString())],
                s["import.url_title", "URL에서 HTML 가져오기"]);
    }

    internal static string HtmlImportUrl(string typed)
    {
        var candidate = typed.Trim();
        return Uri.TryCreate(candidate, UriKind.Absolute, out var uri)
               && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
               && !string.IsNullOrEmpty(uri.Host)
            ? candidate
            : null;
    }

    /// <summary>
    /// Returns null when the dialog is closed or cancelled. Combo index 1 maps to HtmlChoice.File
    /// and every other index to Note; the checkbox is read as true only when it is checked.
    /// </summary>
    private (string url, global::uniffi.quanotro_ffi.HtmlChoice choice, bool downloadMedia)? AskHtmlUrlImport()
    {
        var s = Strings;
        var win = NewModal(s["import.url_title", "URL에서 HTML 가져오기"], 480);
        var panel = new StackPanel { Margin = new Thickness(20) };
        var message = Body(s["import.url_message",
            "가져올 웹 페이지의 주소를 입력하세요. 노트로 변환하거나 HTML 파일 그대로 보관할 수 있습니다."]);
        panel.Children.Add(message);
        var urlField = new TextBox
        {
            Text = s["import.url_placeholder", "https://"],
            Margin = new Thickness(0, 0, 0, 8),
            Padding = new Thickness(3)
        };
        panel.Children.Add(urlField);
        var choice = new ComboBox
        {
            Margin = new Thickness(0, 0, 0, 8),
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
            MinWidth = 180
        };
        choice.Items.Add(s["import.html_as_note", "노트로 변환"]);
        choice.Items.Add(s["import.html_as_file", "HTML 파일로 보관"]);
        choice.SelectedIndex = 0;
        panel.Children.Add(choice);
        var download = new CheckBox
        {
            Content = s["import.url_download_media", "이미지·동영상·오디오를 내려받아 첨부로 저장"],
            IsChecked = true,
            Margin = new Thickness(0, 0, 0, 2)
        };
        panel.Children.Add(download);
        panel.Children.Add(new TextBlock
        {
            Text = s["import.url_media_hint",
                "보안 또는 공개 채널은 서비스 운영 정책을 확인하세요. 내려받기를 끄면 주소만 남으며 오프라인 복제본 없이 동기화됩니다."],
            TextWrapping = TextWrapping.Wrap,
            FontSize = 11,
            Foreground = System.Windows.Media.Brushes.Gray,
            Margin = new Thickness(20, 0, 0, 14)
        });
        var buttons = new StackPanel
        {
            Orientation = System.Windows.Controls.Orientation.Horizontal,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right
        };
        var ok = new Button
        {
            Content = s["import.url_import", "가져오기"],
            Padding = new Thickness(16, 5, 16, 5),
            IsDefault = true,
            Margin = new Thickness(0, 0, 8, 0)
        };
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(16, 5, 16, 5),
            IsCancel = true
        };
        // Set only by an OK click that passes validation, which is why the result requires both a
        // true DialogResult and a non-null url.
        string url = null;
        ok.Click += (_, _) =>
        {
            url = HtmlImportUrl(urlField.Text);
            if (url is not null)
            {
                win.DialogResult = true;
                return;
            }
            // An invalid address keeps the dialog open and reuses the top message block, turned
            // red, to say why.
            message.Text = s["import.url_invalid", "http:// 또는 https://로 시작하는 웹 주소를 입력하세요."];
            message.Foreground = System.Windows.Media.Brushes.Firebrick;
            urlField.Focus();
        };
        buttons.Children.Add(ok);
        buttons.Children.Add(cancel);
        panel.Children.Add(buttons);
        win.Content = panel;
        // Focus goes to the field once the window is loaded, with the caret after the prefilled
        // text so typing continues the address.
        win.Loaded += (_, _) =>
        {
            urlField.Focus();
            urlField.CaretIndex = urlField.Text.Length;
        };
        return win.ShowDialog() == true && url is not null
            ? (url, choice.SelectedIndex == 1 ? global::uniffi.quanotro_ffi.HtmlChoice.File : global::uniffi.quanotro_ffi.HtmlChoice.Note,
                download.IsChecked == true)
            : null;
    }

    /// <summary>
    /// With total 0 the bar turns indeterminate and its range is left alone. Otherwise the value is
    /// clamped to the maximum, so done 7 of total 5 shows a full bar.
    /// </summary>
    private void ShowNotionProgress(global::uniffi.quanotro_ffi.NotionProgress p)
    {
        DropBanner.ToolTip = null;
        DropBannerText.Text = Strings["notion.progress",
            $"노션 가져오는 중… {p.done} / {p.total}", ("done", p.done.ToString()), ("total", p.total.ToString())];
        DropBannerBar.IsIndeterminate = p.total == 0;
        if (p.total > 0)
        {
            DropBannerBar.Maximum = p.total;
            DropBannerBar.Value = Math.Min(p.done, p.total);
        }
        DropBannerBar.Visibility = Visibility.Visible;
        DropBanner.Visibility = Visibility.Visible;
    }

    /// <summary>Organization state for whichever account the window is currently presenting.</summary>
    internal OrgInfo OrgInfoNow => _orgInfo;

    /// <summary>
    /// Null means no organization state is recorded for that account.
    /// </summary>
    internal OrgInfo OrgInfoFor(string email) =>
        _orgInfoByAccount.TryGetValue(email, out var info) ? info : null;
    internal string OrgJoinMessage => _orgJoinMessage;
    internal bool OrgJoinRunning => _orgJoinRunning;

    /// <summary>Controls that change backend state or create the next vault work must wait while
    /// reconciliation is downloading an organization share to that same runtime.</summary>
    private bool RefuseWhileOrgJoinRuns()

    {

        // A lock in progress takes precedence over a running join. A true result tells the caller
        // to stop; the join case falls back to the generic opening text when no join message is
        // set.
        if (LockRunning)

        {

            ShowLockError(Strings["lockscreen.locking", "잠그는 중…"]);

            return true;

        }

        if (!_orgJoinRunning) return false;

        ShowLockError(_orgJoinMessage.Length > 0 ? _orgJoinMessage : Strings["lockscreen.opening", "여는 중…"]);

        return true;

    }
    internal event Action OrgChanged;

    /// <summary>
    /// Two nulls are equal and a single null never is. Shares compare as tuples, with each member
    /// list joined by commas so it compares by content; order matters for both Members and Shares.
    /// </summary>
    private static bool SameOrg(OrgInfo a, OrgInfo b) =>
        a is not null ? b is not null && a.Role == b.Role && a.HostPresent == b.HostPresent &&
                        a.HostName == b.HostName && a.Members.SequenceEqual(b.Members) &&
                        a.Shares.Select(x => (x.VaultId, x.Name, x.Phrase, x.Icon, x.Color, string.Join(",", x.Members)))
                            .SequenceEqual(b.Shares.Select(x => (x.VaultId, x.Name, x.Phrase, x.Icon, x.Color,
                                string.Join(",", x.Members))))
            : b is null;

    /// <summary>
    /// A null info removes the account's entry. _orgInfo is always reset to the default account's
    /// entry, and OrgChanged fires when this account's info changed or when the presented info
    /// differed from the default's. For example, a change for a non-default account still fires the
    /// event even though _orgInfo keeps the same value.
    /// </summary>
    private void SetOrgInfo(string email, OrgInfo info)

    {

        var old = OrgInfoFor(email);

        if (info is null) _orgInfoByAccount.Remove(email);

        else _orgInfoByAccount[email] = info;

        var defaultInfo = OrgInfoFor(AccountsNow.DefaultEmail);

        var changed = !SameOrg(old, info) || !SameOrg(_orgInfo, defaultInfo);

        _orgInfo = defaultInfo;

        if (changed) OrgChanged?.Invoke();
    }

    /// <summary>
    /// Fires OrgChanged unconditionally after the change, so listeners redraw the join status text
    /// even when it is set to the same value.
    /// </summary>
    private void SetOrgState(Action change)

    {

        change();

        OrgChanged?.Invoke();

    }

    /// <summary>
    /// First drops entries for accounts that are no longer signed in; ToList takes a copy of the
    /// keys so the dictionary is not modified while it is being enumerated. When SafeStr yields
    /// null, the literal "null" is parsed instead.
    /// </summary>
    internal void OrgReload()
    {
        var app = DeviceApp;
        var accounts = AccountsNow;
        foreach (var email in _orgInfoByAccount.Keys.Where(e => accounts.Account(e) is null).ToList())
            _orgInfoByAccount.Remove(email);
        foreach (var account in accounts.Accounts)
            SetOrgInfo(account.Email, OrgInfo.Parse(SafeStr(() => app.AccountOrgStatus(account.Email)) ?? "null"));
        // The removals above do not touch _orgInfo, so this final comparison catches a removed
        // default account that no SetOrgInfo call reported.
        var defaultInfo = OrgInfoFor(accounts.DefaultEmail);
        if (SameOrg(_orgInfo, defaultInfo)) return;
        _orgInfo = defaultInfo;
        OrgChanged?.Invoke();
    }

    /// <summary>
    /// Starting twice is a no-op because the timer is created only once. One reconcile runs right
    /// away instead of waiting a full interval, and it is not awaited.
    /// </summary>
    internal void StartOrgLoop()
    {
        if (_orgTimer is not null) return;
        _orgTimer = new DispatcherTimer { Interval = OrgRefreshEvery };
        _orgTimer.Tick += async (_, _) => await OrgReconcile();
        _orgTimer.Start();
        ResumeDisconnectIfNeeded();
        OrgReconcile();
    }

    /// <summary>
    /// Throttles reconciliation triggered by syncs, first per vault and then per account, using
    /// OrgSyncRefreshMinGap. The vault's timestamp is recorded before the organization check, so
    /// non-organization vaults are rate-limited too, and a failing IsOrgVault call ends the check
    /// silently.
    /// </summary>
    internal void OrgAfterSync(string vaultId)

    {

        if (TearingDown) return;

        var started = DateTime.UtcNow;

        if (_orgSyncCheckedAtByVault.TryGetValue(vaultId, out var checkedAt)

            && started - checkedAt < OrgSyncRefreshMinGap) return;

        _orgSyncCheckedAtByVault[vaultId] = started;

        bool org;

        try { org = DeviceApp is not null && DeviceApp.IsOrgVault(vaultId); }

        catch { return; }

        if (!org) return;

        var account = SafeStr(() => DeviceApp?.VaultEffectiveAccount(vaultId) ?? "") ?? "";

        if (account.Length == 0) return;

        if (_orgSyncRefreshAtByAccount.TryGetValue(account, out var reconciledAt)

            && started - reconciledAt < OrgSyncRefreshMinGap) return;

        _orgSyncRefreshAtByAccount[account] = started;

        // Started without awaiting; this method returns before the reconcile finishes.
        OrgReconcile(account);
    }

    /// <summary>
    /// Reconciles accounts one after another and sums the number of vaults joined, stopping early
    /// at teardown.
    /// </summary>
    internal async Task<int> OrgReconcile()
    {
        var joinedCount = 0;
        foreach (var account in AccountsNow.Accounts)
        {
            if (TearingDown) break;
            joinedCount += await OrgReconcile(account.Email);
        }
        return joinedCount;
    }

    /// <summary>
    /// A second call while a pass runs returns 0 at once, and the flag is cleared in finally so a
    /// throw cannot block later passes. With no active session the first joined vault is switched
    /// to and background sessions are started, with failures swallowed.
    /// </summary>
    private async Task<int> OrgReconcileMembers(OrgInfo info, string account)

    {

        if (_orgJoinRunning) return 0;

        _orgJoinRunning = true;

        var joined = new List<string>();

        try

        {

            await OrgReconcileMembersInner(info, account, joined);

        }

        finally

        {

            _orgJoinRunning = false;

        }

        if (joined.Count > 0 && !TearingDown)

        {

            if (ActiveSession is null)

            {

                try

                {

                    await SwitchTo(joined[0]);

                    BringUpBackgroundSessions();

                }

                catch

                {

                }

            }

            else

            {

                // A join never switches vaults, so the rails must show the joined ones.

                RebuildRails();

            }

        }

        return joined.Count;

    }

    private async Task OrgReconcileMembersInner(OrgInfo info, string account, List<string> joined)

    {

        // Registry paths and bound organization vaults are gathered on the UI thread; only the
        // phrase reads, which touch the disk, run on the worker.
        var paths = _registry.Where(e => e.vaultId.Length > 0 && e.path.Length > 0)

            .Select(e => e.path).ToArray();

        var device = DeviceApp;

        var bound = VaultIdsBoundTo(account).Where(id => SafeBool(() => device.IsOrgVault(id)))

            .Select(id => (id, path: RegistryEntry(id)?.path ?? "")).Where(v => v.path.Length > 0).ToList();

        var (registered, logins) = await Task.Run(() =>

        {

            var r = RegisteredVaultPhrases(paths);

            var l = new List<(string Id, string Phrase)>();

            foreach (var v in bound)

            {

                string raw;

                try { raw = uniffi.quanotro_ffi.QuanotroFfiMethods.VaultPeekPhrase(v.path); }

                catch { raw = null; }

                // An unreadable vault is listed with an empty phrase instead of being left out, so
                // it still takes part in the revocation check.
                l.Add((v.id, raw is null ? "" : NormalizedPhrase(raw)));

            }

            return (r, l);

        });


        if (TearingDown) return;

        // Revocation is checked before joining, and removal starts even when no share is missing.
        var revoked = OrgRules.Revoked(info, logins);

        if (revoked.Count > 0) StartOrgRemoval(revoked, SpaceRemovalKind.OrgShareRevoked, account);

        var missing = OrgRules.MissingShares(info, registered);

        if (missing.Count == 0)

        {

            // Everything the host shared is already here, so any "joining N vaults…" line

            // is stale. It has to be cleared here: without this, the panel keeps showing

            // its last join status for as long as the app stays open after a background

            // join that half succeeded, half hit the 8-vault cap, and left _orgJoinMessage

            // non-empty (the status text only ever changes while `missing` is non-empty).

            if (_orgJoinMessage.Length > 0) SetOrgState(() => _orgJoinMessage = "");

            return;

        }


        // With vaults registered but none open, joining waits for a later pass.
        if (ActiveSession is null && _registry.Any(e => e.vaultId.Length > 0))

            return;

        if (PendingHandleBusy) return;


        var email = NormalizedEmail(account);

        if (email is null) return;

        var setAuthor = _settings.GetString("default_author", "").Trim();

        // The author name comes from the default_author setting, otherwise from the part of the
        // email before '@'.
        var name = setAuthor.Length > 0 ? setAuthor : email.Split('@')[0];

        var remaining = missing.Count;

        foreach (var share in missing)

        {

            if (TearingDown) break;

            // The loop stops once eight registered vaults have ids, or once another user of the
            // pending handle becomes busy; the shares left over are tried on a later pass.
            if (_registry.Count(e => e.vaultId.Length > 0) >= 8 || PendingHandleBusy) break;

            // The count shown is the number of shares not yet attempted, and it drops after every
            // attempt whether or not the join worked.
            var msg = Strings["org.join_status",

                $"{Strings["org.joining", "조직 스페이스에 참여하는 중…"]} ({remaining})", ("n", remaining.ToString())];

            SetOrgState(() => _orgJoinMessage = msg);

            // The join is one sequential account reconcile. A per-share failure is an
            // ordinary null result, so one unreachable vault never abandons the rest.

            var id = await OrgJoin(share, email, name);

            if (id is not null) joined.Add(id);

            remaining--;

        }

        // Cleared after the loop whether it finished or stopped early.
        SetOrgState(() => _orgJoinMessage = "");

    }

    /// <summary>
    /// Joins one share through the _pending app and returns the new vault id, or null on any
    /// failure. A failure to set the join account is ignored, but a failed join request returns
    /// null at once.
    /// </summary>
    private async Task<string> OrgJoin(OrgShare share, string email, string name)

    {

        var app = _pending;
        var deviceName = DeviceDisplayName;

        try { app.SetJoinAccount(email); } catch { }

        // The device's own name rides along with the join request.

        try { await Task.Run(() => app.JoinSendFromBackup(share.Phrase, null, email, name, deviceName, null)); }

        catch { return null; }

        var granted = false;

        // Polls once a second, so the wait is bounded by about OrgJoinWaitSeconds seconds; a
        // grant, a dead-end state, a failing status call or teardown ends it early.
        for (var i = 0; i < OrgJoinWaitSeconds && !TearingDown; i++)

        {

            await Task.Delay(1000);

            global::uniffi.quanotro_ffi.JoinStatusFfi status;

            try { status = app.JoinStatus(); } catch { break; }

            if (status.state == "granted") { granted = true; break; }

            if (OrgJoinDeadEnds.Contains(status.state)) break;

        }


        // A join that was not granted, or teardown, cancels the pending request so the handle is
        // free for the next share.
        if (!granted || TearingDown)

        {

            try { app.JoinCancel(); } catch { }

            return null;

        }


        // The share vault gets its own folder under the default base directory.

        EnsureDefaultBaseDir();

        var path = VaultPath(DefaultBasePath, RestoreFolderName(share.Name));

        try
        {
            // Any failure while finishing the restore also cancels the join and counts as a null
            // result.
            var id = await FinishRestore(new PendingRestore(share.VaultId, share.Name, share.Phrase, share.Icon,
                share.Color, ""), path, "", name, email, false, true, email);

            // The joined vault enforces the organization's access rules in the background.

            var joinedVaultApp = SessionFor(id)?.App;

            // Enforcement runs as fire-and-forget on the thread pool with exceptions swallowed, so
            // the returned id does not wait for it.
            if (joinedVaultApp is not null)

                _ = System.Threading.Tasks.Task.Run(() => { try { joinedVaultApp.OrgEnforce(); } catch { } });

            return id;

        }

        catch

        {

            try { app.JoinCancel(); } catch { }

            return null;

        }
    }

    /// <summary>
    /// Whether the folder's access level allows adding to it.
    /// </summary>

    internal bool CanAddIn(string folderId)

    {

        // Levels other than add, edit and full deny. A folder with no recorded level reports full,
        // so it allows adding.
        var level = FolderLevel(folderId);

        return level == "add" || level == "edit" || level == "full";

    }

    /// <summary>
    /// A null folderId is looked up as the empty key.
    /// </summary>
    internal string FolderLevel(string folderId) =>
        _folderAccessLevels.TryGetValue(folderId ?? "", out var level) ? level : "full";

    private void ShowNoPermission(string title)

    {

        MessageBox.Show(this, Strings["org.no_permission", "권한이 없습니다."],

            title, MessageBoxButton.OK, MessageBoxImage.Information);

    }
    internal static string NormalizedPhrase(string raw) => OrgRules.NormalizedPhrase(raw);

    /// <summary>
    /// A registered phrase wins over a pending restore with the same phrase; comparison is on
    /// normalized phrases on both sides.
    /// </summary>
    private RestoreRowState RowStateOf(string phrase)

    {

        var p = NormalizedPhrase(phrase);

        if (_registeredPhrases.Contains(p)) return RestoreRowState.Present;

        if (_pendingRestores.Any(r => NormalizedPhrase(r.Phrase) == p)) return RestoreRowState.Pending;

        return RestoreRowState.Available;

    }

    /// <summary>
    /// Only no-peers and wrong-phrase get restore-specific keys; every other state uses the join
    /// status labels.
    /// </summary>
    internal static string RestoreStatusKey(string state, string message) => state switch
    {
        "no-peers" => "restore.no_peers",
        "wrong-phrase" => "restore.phrase_mismatch",
        _ => JoinStatusLabelKey(state, message)
    };

    /// <summary>
    /// The registered vaults' normalized phrases, read from each vault path.
    /// Unreadable vaults are skipped, not errors.
    /// </summary>
    private HashSet<string> RegisteredVaultPhrases(IEnumerable<string> paths)

    {

        // Paths that throw or return null are skipped, empty normalized phrases are dropped, and
        // the set removes duplicates.
        return paths.Select(p =>

        {

            try { return uniffi.quanotro_ffi.QuanotroFfiMethods.VaultPeekPhrase(p); }

            catch { return null; }

        }).Where(p => p is not null).Select(NormalizedPhrase).Where(p => p.Length > 0).ToHashSet();

    }
    /// <summary>
    /// A name the validator accepts is used as is. Otherwise invalid file-name characters become
    /// '_' and trailing dots and spaces are trimmed, so "Plans: Q1." becomes "Plans_ Q1". An empty
    /// result or "."/".." falls back to DefaultVaultLeaf, and " vault" is appended if the validator
    /// still rejects it.
    /// </summary>
    internal static string RestoreFolderName(string name)
    {
        var valid = ValidVaultFolderName(name);
        if (valid is not null) return valid;
        var invalid = Path.GetInvalidFileNameChars();
        var cleaned = new string(name.Trim().Select(c => invalid.Contains(c) ? '_' : c).ToArray()).TrimEnd('.', ' ');
        if (cleaned.Length == 0 || cleaned == "." || cleaned == "..") cleaned = DefaultVaultLeaf;
        return ValidVaultFolderName(cleaned) ?? cleaned + " vault";
    }
    private void WelcomeRestore_Click(object sender, RoutedEventArgs e)

    {

        // When RefuseOverCap returns true the start route is not shown.
        if (RefuseOverCap()) return;

        ShowStartRoute(StartRoute.Restore);

    }


    /// <summary>
    /// Resets every restore field to the sign-in phase and increments _restoreGen, as
    /// LeaveRestoreScreen also does. The handler is removed before it is added, so entering
    /// repeatedly leaves exactly one subscription.
    /// </summary>
    private void EnterRestoreScreen()

    {

        _restoreGen++;

        _restorePhase = RestorePhase.SignIn;

        _restoreRows = new List<BackupRow>();

        _restoreError = null;

        _loginBusy = _loginLoading = _existingAnswered = false;

        _accountEmail = _accountName = "";

        _otherDevices = null;

        _restoreBase = DefaultBasePath;

        _restoreOrgFailed = false;

        OrgChanged -= RestoreOrgChanged;

        OrgChanged += RestoreOrgChanged;

        BuildRestoreScreen();

    }

    private void RestoreOrgChanged()

    {

        // Rebuilds only in the list phase while the restore panel is visible; organization changes
        // at other times are ignored here.
        if (_restorePhase == RestorePhase.List && StartRestore.IsVisible) BuildRestoreScreen();

    }

    private void LeaveRestoreScreen()

    {

        // Undoes the subscription made on entry and increments the generation counter again.
        OrgChanged -= RestoreOrgChanged;

        _restoreGen++;

    }
}
