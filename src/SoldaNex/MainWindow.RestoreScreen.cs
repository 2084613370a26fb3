/*
 * Keeps organization membership in step with the accounts on this device, and builds the sign-in
 * phase of the restore screen. A timer and each vault sync call OrgReconcile. For each account,
 * reconcile peeks the phrases of registered vaults, removes org vaults whose share was revoked and
 * joins missing shares through OrgJoin, one at a time under the _orgJoinRunning guard.
 * BuildRestoreScreen redraws the restore screen from window fields on each change.
 * EnterRestoreScreen resets those fields, and LeaveRestoreScreen bumps _restoreGen so pending
 * async work drops its results.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // -----------------------------------------------------------------
    // Organization — default-account binding
    // -----------------------------------------------------------------

    internal void OrgReload()
    {
        // Cached org info for accounts no longer on the device is dropped first. The remaining
        // accounts are parsed again, and a failing status read is parsed as the text "null".
        var app = DeviceApp;
        var accounts = AccountsNow;
        foreach (var email in _orgInfoByAccount.Keys.Where(e => accounts.Account(e) == null).ToList())
            _orgInfoByAccount.Remove(email);

        foreach (var account in accounts.Accounts)
            SetOrgInfo(account.Email, OrgInfo.Parse(SafeStr(() => app.AccountOrgStatus(account.Email)) ?? "null"));

        var refreshed = OrgInfoFor(accounts.DefaultEmail);
        // OrgChanged fires only when the default account's org info differs, so listeners such as
        // the restore list are not rebuilt on every reload.
        if (!SameOrg(_orgInfo, refreshed))
        {
            _orgInfo = refreshed;
            OrgChanged?.Invoke();
        }
    }
    internal void StartOrgLoop()
    {
        // A second call finds the timer and returns. The first reconcile runs at once instead of
        // waiting one interval.
        if (_orgTimer != null) return;
        _orgTimer = new DispatcherTimer { Interval = OrgRefreshEvery };
        _orgTimer.Tick += async (_, _) => await OrgReconcile();
        _orgTimer.Start();
        ResumeDisconnectIfNeeded();
        _ = OrgReconcile();
    }

    internal void OrgAfterSync(string vaultId)
    {
        if (TearingDown) return;

        // Two throttles apply, one per vault and one per account, each using OrgSyncRefreshMinGap.
        // Example: two org vaults of the same account sync a moment apart, and the second passes
        // its own vault check but is stopped by the account stamp, so one reconcile covers both.
        // The vault stamp is written before the org check, so non-org vaults are also asked at
        // most once per gap.
        var now = DateTime.UtcNow;
        if (_orgSyncCheckedAtByVault.TryGetValue(vaultId, out var checked_) &&
            now - checked_ < OrgSyncRefreshMinGap)
            return;
        _orgSyncCheckedAtByVault[vaultId] = now;

        bool isOrg;
        try { isOrg = DeviceApp.IsOrgVault(vaultId); }
        catch { return; }
        if (!isOrg) return;

        var email = SafeStr(() => DeviceApp.VaultEffectiveAccount(vaultId)) ?? "";
        if (email.Length == 0) return;
        if (_orgSyncRefreshAtByAccount.TryGetValue(email, out var last) &&
            now - last < OrgSyncRefreshMinGap)
            return;
        _orgSyncRefreshAtByAccount[email] = now;

        _ = OrgReconcile(email);
    }

    /// <summary>
    /// Accounts are reconciled one after another, and the counts of joined vaults are summed.
    /// Teardown stops the loop between accounts.
    /// </summary>
    internal async Task<int> OrgReconcile()
    {
        var n = 0;
        foreach (var account in AccountsNow.Accounts)
        {
            if (TearingDown) break;
            n += await OrgReconcile(account.Email);
        }
        return n;
    }

    private async Task<int> OrgReconcileMembers(OrgInfo info, string account)
    {
        // Only one member reconcile runs at a time across all accounts, and an overlapping call
        // returns 0 joined. RunRestorePrompts also waits on this flag.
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
            // With no active session the window switches to the first joined vault. Otherwise it
            // only rebuilds the rails, so the current vault stays in front.
            if (ActiveSession == null)
            {
                try { await SwitchTo(joined[0]); BringUpBackgroundSessions(); }
                catch { }
            }
            else RebuildRails();
        }
        return joined.Count;
    }

    private async Task OrgReconcileMembersInner(OrgInfo info, string account, List<string> joined)
    {
        // The registry and the bound vault list are read on the UI thread, and only the phrase
        // peeking runs on the worker. A vault whose phrase cannot be peeked is listed with an
        // empty phrase.
        var paths = _registry.Where(e => e.vaultId.Length > 0 && e.path.Length > 0)
            .Select(e => e.path).ToArray();
        var device = DeviceApp;
        var bound = VaultIdsBoundTo(account).Where(id => SafeBool(() => device.IsOrgVault(id))).Select(id =>
            (id, path: RegistryEntry(id)?.path ?? "")).Where(v => v.path.Length > 0).ToList();

        var work = await Task.Run(() =>
        {
            var registered = RegisteredVaultPhrases(paths);
            var peeked = new List<(string Id, string PhraseNormal)>();
            foreach (var (id, path) in bound)
            {
                string phrase;
                try { phrase = QuanotroFfiMethods.VaultPeekPhrase(path); }
                catch { phrase = null; }
                peeked.Add((id, phrase == null ? "" : NormalizedPhrase(phrase)));
            }
            return (Registered: registered, Peeked: peeked);
        });

        var registered = work.Registered;
        var peeked = work.Peeked;
        if (TearingDown) return;

        // Revocations are handled before joins, so a space removed from the org is taken out even
        // when no share is missing.
        var revoked = OrgRules.Revoked(info, peeked);
        if (revoked.Count > 0) StartOrgRemoval(revoked, SpaceRemovalKind.OrgShareRevoked, account);

        var missing = OrgRules.MissingShares(info, registered);
        if (missing.Count == 0)
        {
            if (_orgJoinMessage.Length > 0)
                SetOrgState(() => _orgJoinMessage = "");
            return;
        }
        // Joining is skipped while vaults exist but none is active, and while a pending handle is
        // busy. The next reconcile tries again.
        if (ActiveSession == null && _registry.Any(e => e.vaultId.Length > 0)) return;
        if (PendingHandleBusy) return;

        var email = NormalizedEmail(account);
        if (email == null) return;
        var authored = _settings.GetString("default_author", "").Trim();
        var name = authored.Length > 0 ? authored : email.Split('@')[0];

        var remaining = missing.Count;
        foreach (var share in missing)
        {
            if (TearingDown) break;
            // Each join checks the eight-vault cap and the busy state again, and the status
            // message counts down the shares left. Example: three missing shares show 3, then 2,
            // then 1, and then the message is cleared.
            if (_registry.Count(e => e.vaultId.Length > 0) >= 8 || PendingHandleBusy) break;

            var n = remaining;
            var msg = Strings["org.join_status", "", ("n", n.ToString())];
            SetOrgState(() => _orgJoinMessage = msg);

            var id = await OrgJoin(share, email, name);
            if (id != null) joined.Add(id);
            remaining--;
        }
        SetOrgState(() => _orgJoinMessage = "");
    }
    /// <summary>
    /// Joins one org share with its backup phrase and no password, then polls JoinStatus once a
    /// second for up to OrgJoinWaitSeconds. A dead-end state, a failing status read, a timeout or
    /// teardown cancels the join and returns null. A granted join lands under the default base
    /// folder, and OrgEnforce runs on the new session in the background. A failing FinishRestore
    /// also cancels the join.
    /// </summary>
    private async Task<string> OrgJoin(OrgShare share, string email, string name)
    {
        var app = _pending;
        var deviceName = DeviceDisplayName;

        try { app.SetJoinAccount(email); } catch { }
        try
        {
            await Task.Run(() => app.JoinSendFromBackup(share.Phrase, null, email, name, deviceName, null));
        }
        catch { return null; }

        var granted = false;
        for (var i = 0; i < OrgJoinWaitSeconds && !TearingDown; i++)
        {
            await Task.Delay(TimeSpan.FromSeconds(1));
            JoinStatusFfi status;
            try { status = app.JoinStatus(); }
            catch { break; }
            if (status.state == "granted") { granted = true; break; }
            if (OrgJoinDeadEnds.Contains(status.state)) break;
        }
        if (!granted || TearingDown)
        {
            try { app.JoinCancel(); } catch { }
            return null;
        }

        EnsureDefaultBaseDir();
        var path = VaultPath(DefaultBasePath, RestoreFolderName(share.Name));
        try
        {
            var id = await FinishRestore(
                new PendingRestore(share.VaultId, share.Name, share.Phrase, share.Icon, share.Color, ""),
                path, "", name, email, false, true, email);
            var session = SessionFor(id);
            if (session != null)
            {
                var joinedApp = session.App;
                _ = Task.Run(() =>
                {
                    try { joinedApp.OrgEnforce(); } catch { }
                });
            }
            return id;
        }
        catch
        {
            try { app.JoinCancel(); } catch { }
            return null;
        }
    }

    internal bool CanAddIn(string folderId)
    {
        // Only the add, edit and full levels allow adding.
        var level = FolderLevel(folderId);
        return level == "add" || level == "edit" || level == "full";
    }
    /// <summary>
    /// A folder with no recorded level, including a null id, counts as full.
    /// </summary>
    internal string FolderLevel(string folderId)
        => _folderAccessLevels.TryGetValue(folderId ?? "", out var l) ? l : "full";
    private void ShowNoPermission(string title) =>
        MessageBox.Show(this, Strings["org.no_permission", "권한이 없습니다."], title,
            MessageBoxButton.OK, MessageBoxImage.Warning);

    internal static string NormalizedPhrase(string raw) => OrgRules.NormalizedPhrase(raw);
    /// <summary>
    /// Order matters here: a phrase that is both registered and queued reports Present.
    /// </summary>
    private RestoreRowState RowStateOf(string phrase)
    {
        var p = NormalizedPhrase(phrase);
        if (_registeredPhrases.Contains(p)) return RestoreRowState.Present;
        if (_pendingRestores.Any(r => NormalizedPhrase(r.Phrase) == p)) return RestoreRowState.Pending;
        return RestoreRowState.Available;
    }
    /// <summary>
    /// no-peers and wrong-phrase get keys specific to restore, and every other state uses the
    /// general join label key.
    /// </summary>
    internal static string RestoreStatusKey(string state, string message) => state switch
    {
        "no-peers" => "restore.no_peers",
        "wrong-phrase" => "restore.phrase_mismatch",
        _ => JoinStatusLabelKey(state, message),
    };
    /// <summary>
    /// Paths whose phrase cannot be peeked, and phrases that normalize to empty, are left out, so
    /// the set holds only usable phrases.
    /// </summary>
    private HashSet<string> RegisteredVaultPhrases(IEnumerable<string> paths) =>
        paths.Select(p =>
        {
            try { return QuanotroFfiMethods.VaultPeekPhrase(p); } catch { return null; }
        })
         .Where(p => p != null)
         .Select(p => NormalizedPhrase(p))
         .Where(p => p.Length > 0)
         .ToHashSet();

    /// <summary>
    /// The name is used as is when ValidVaultFolderName accepts it. Otherwise invalid file-name
    /// characters become underscores, and trailing dots and spaces are cut. Example: "a/b." becomes
    /// "a_b", while ".." trims to empty and falls back to DefaultVaultLeaf. If the cleaned leaf is
    /// still refused, " vault" is appended.
    /// </summary>
    internal static string RestoreFolderName(string name)
    {
        var valid = ValidVaultFolderName(name);
        if (valid != null) return valid;

        var invalid = Path.GetInvalidFileNameChars();
        var leaf = new string(name.Trim()
            .Select(c => Array.IndexOf(invalid, c) >= 0 ? '_' : c)
            .ToArray()).TrimEnd('.', ' ');
        if (leaf.Length == 0 || leaf is "." or "..") leaf = DefaultVaultLeaf;

        return ValidVaultFolderName(leaf) ?? leaf + " vault";
    }

    private void WelcomeRestore_Click(object sender, RoutedEventArgs e)
    {
        if (RefuseOverCap()) return;
        ShowStartRoute(StartRoute.Restore);
    }
    private void EnterRestoreScreen()
    {
        // Bumping _restoreGen makes any sign-in or list load from an earlier visit drop its
        // result. The handler is removed before it is added, so repeated visits never subscribe it
        // twice.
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
        // Only the list phase shows org data, and the screen is rebuilt only when it is visible.
        if (_restorePhase == RestorePhase.List && StartRestore.IsVisible) BuildRestoreScreen();
    }
    private void LeaveRestoreScreen()
    {
        OrgChanged -= RestoreOrgChanged;
        _restoreGen++;
    }

    /// <summary>
    /// The whole panel is cleared and rebuilt from the window's fields, so each state change is
    /// shown by calling this again. The sign-in phase returns early because it draws its own error
    /// line.
    /// </summary>
    private void BuildRestoreScreen()
    {
        var s = Strings;
        var root = StartRestore;
        root.Children.Clear();

        var back = new Button
        {
            Content = "← " + s["common.cancel", "취소"],
            HorizontalAlignment = HorizontalAlignment.Left,
            Padding = new Thickness(0),
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(Color.FromRgb(0x3E, 0x7B, 0xC3)),
            Cursor = System.Windows.Input.Cursors.Hand,
            Margin = new Thickness(0, 0, 0, 10),
        };
        back.Click += (_, _) => ShowStartRoute(StartRoute.Welcome);
        root.Children.Add(back);

        root.Children.Add(new TextBlock
        {
            Text = _restorePhase == RestorePhase.SignIn
                ? s["login.title", "quanotro 계정으로 로그인"]
                : s["welcome.restore", "로그인해서 모든 저장소 열기"],
            FontSize = 18,
            FontWeight = FontWeights.SemiBold,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 14),
        });

        if (_restorePhase == RestorePhase.SignIn)
        {
            BuildRestoreSignIn(root);
            return;
        }
        if (_restorePhase == RestorePhase.Empty) BuildRestoreEmpty(root);
        else BuildRestoreList(root);

        if (_restoreError is { Length: > 0 })
            root.Children.Add(new TextBlock
            {
                Text = _restoreError,
                Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 10, 0, 0),
            });
    }

    private static TextBlock RestoreNote(string text, bool muted = false) => new()
    {
        Text = text,
        FontSize = 11,
        Foreground = muted ? Brushes.Gray : new SolidColorBrush(Color.FromRgb(0x44, 0x44, 0x44)),
        TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 0, 0, 8),
    };

    private void BuildRestoreSignIn(StackPanel root)
    {
        var s = Strings;
        root.Children.Add(RestoreNote(s["login.desc", ""], muted: true));

        root.Children.Add(new TextBlock { Text = s["login.email", "이메일"], Margin = new Thickness(0, 6, 0, 2) });
        var email = new TextBox { Text = _loginEmail, Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 6) };
        root.Children.Add(email);
        root.Children.Add(new TextBlock { Text = s["login.password", "비밀번호"], Margin = new Thickness(0, 0, 0, 2) });
        var pw = new PasswordBox { Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 10) };
        root.Children.Add(pw);

        var submit = new Button
        {
            Content = _loginBusy ? s["login.working", "로그인하는 중…"] : s["login.submit", "로그인"],
            Padding = new Thickness(18, 6, 18, 6),
            HorizontalAlignment = HorizontalAlignment.Left,
            IsDefault = true,
        };
        email.TextChanged += (_, _) => _loginEmail = email.Text.Trim();
        pw.PasswordChanged += (_, _) => { };
        submit.IsEnabled = true;
        submit.Click += async (_, _) =>
        {
            // Ignored while a sign-in or list load is running, or after the user has said the
            // account is already in use on another device.
            if (_loginBusy || _loginLoading || _existingAnswered) return;
            _loginEmail = email.Text.Trim();
            var password = pw.Password;
            if (_loginEmail.Length == 0 || password.Length == 0)
            {
                _restoreError = Strings["login.empty", "이메일과 비밀번호를 입력하세요."];
                BuildRestoreScreen();
                return;
            }

            _loginBusy = true;
            _restoreError = null;
            BuildRestoreScreen();
            // The generation is bumped for this attempt and captured, so only this attempt's later
            // steps act on it.
            _restoreGen++;
            var gen = _restoreGen;
            var addedSession = false;

            try
            {
                var app = _pending;
                string result;
                try
                {
                    // Sign-in runs off the UI thread. A sidecar failure gets its own retry
                    // message, and other FFI errors show their own text. Both end the attempt with
                    // the button usable again.
                    result = await Task.Run(() => app.AddAccountSignedIn(_loginEmail, password));
                }
                catch (FfiException ex) when (ex is FfiException.Sidecar)
                {
                    _loginBusy = false;
                    _restoreError = Strings["login.sidecar", "로그인 연결에 실패했어요. 다시 시도해 주세요."];
                    BuildRestoreScreen();
                    return;
                }
                catch (FfiException ex)
                {
                    _loginBusy = false;
                    _restoreError = ErrorText(ex);
                    BuildRestoreScreen();
                    return;
                }

                var payload = JsonHelpers.Obj(result);
                // Only an explicit ok:false counts as failure. A payload without ok goes on to the
                // state check.
                if (payload.TryGetValue("ok", out var okValue) && okValue is bool okFalse && !okFalse)
                {
                    _loginBusy = false;
                    _restoreError = Strings["login.failed", "로그인에 실패했어요."];
                    BuildRestoreScreen();
                    return;
                }

                // needs_code hands over to the code prompt. Otherwise RestoreFinishSignedIn
                // finishes the sign-in, and a false result frees the button.
                if (payload.Str("state") == "needs_code")
                    await RestoreCollectCode(app, gen);
                else if (!await RestoreFinishSignedIn(app, gen))
                    _loginBusy = false;

                // Once the list phase is reached with an account present, the screen is reset to
                // sign-in and the default account's email and actor name are taken. On the restore
                // route with no session, the first account gets a session registered at the
                // restore base, and the window moves to the shell and switches to it. On the
                // restore route with a session, the vault list is repeated. Off that route, only
                // the session's cached identity is updated.
                if (_restorePhase == RestorePhase.List && AccountsNow.Accounts.Count > 0)
                {
                    _restorePhase = RestorePhase.SignIn;
                    // The typed email is kept only while a sign-in or load is still running;
                    // otherwise it is cleared.
                    _loginEmail = _loginBusy || _loginLoading ? _loginEmail : "";
                    _loginBusy = _loginLoading = _existingAnswered = false;
                    var defaultEmail = AccountsNow.DefaultEmail;
                    _accountEmail = defaultEmail;
                    _accountName = SafeStr(() => app.AccountActorName(defaultEmail)) ?? "";

                    if (RestoreRoute && _session == null)
                    {
                        var first = AccountsNow.First.Email;
                        CreateSession(first);
                        RegisterVault(_session.Id, RegistryKind.Private, _restoreBase);
                        _session.ApplySelfIdentity(_accountEmail, _accountName);
                        LeaveRestoreToShell();
                        addedSession = true;
                        BreakWelcomeBackdrop();
                        await SwitchTo(_session.Id);
                        BringUpBackgroundSessions();
                    }
                    else if (RestoreRoute)
                        await RestoreRepeatVaults(_restoreGen);
                    else if (_session != null)
                    {
                        _session.AccountEmailCache = _accountEmail.Trim().ToLowerInvariant();
                        _session.AccountNameCache = _accountName;
                        _session.ApplySelfIdentity(_accountEmail, _accountName);
                    }
                }
            }
            finally
            {
                _loginBusy = false;
                // A session created by this click is detached again if teardown began while the
                // click was running.
                if (TearingDown && addedSession && RestoreRoute && _session != null)
                    DetachVault(_session.Id);
            }
        };
        root.Children.Add(submit);

        if (_loginLoading)
            root.Children.Add(RestoreNote(s["login.loading", "저장소 목록을 불러오는 중…"], muted: true));
        if (_restoreError is { Length: > 0 })
            root.Children.Add(new TextBlock
            {
                Text = _restoreError,
                Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 8, 0, 0),
            });

        var signup = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(0, 18, 0, 4) };
        signup.Children.Add(new TextBlock
        {
            Text = s["login.signup_prompt", "계정이 없나요?"] + " ",
            Foreground = Brushes.Gray,
        });
        signup.Children.Add(LinkButton(s["login.signup", "회원 가입"], () => OpenUrl(SignupUrl)));
        root.Children.Add(signup);
        root.Children.Add(LinkButton(s["login.forgot", "비밀번호를 잊으셨나요?"], () => OpenUrl(ResetUrl)));

        // Focus is set at Input priority so the boxes are laid out and visible first. The email
        // box gets focus when empty, and the password box otherwise.
        Dispatcher.BeginInvoke(() =>
        {
            if (email.IsVisible && email.Text.Length == 0) email.Focus();
            else if (email.IsVisible) pw.Focus();
        }, DispatcherPriority.Input);
    }

    private static void OpenUrl(string url)
    {
        // A failure to start the shell handler is ignored, so a missing browser does not break the
        // sign-in screen.
        try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
        catch { /* no browser configured — not fatal */ }
    }
    private static Button LinkButton(string text, Action onClick)
    {
        var b = new Button
        {
            Content = text,
            Padding = new Thickness(0),
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(Color.FromRgb(0x3E, 0x7B, 0xC3)),
            Cursor = System.Windows.Input.Cursors.Hand,
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 4, 0, 0),
        };
        b.Click += (_, _) => onClick();
        return b;
    }
}
