/*
 * Builds the list and empty phases of the restore screen and runs the queue that turns chosen
 * backups into vaults. SignInForRestore records the account and then loads the backup list. The
 * list shows each backup row and any organization shares, each with a state derived from phrases
 * already registered or already queued. Adding to the rail copies the available rows into
 * _pendingRestores, and RunRestorePrompts then opens one restore dialog per queued entry in turn.
 * Async paths capture _restoreGen first and drop their results if it has changed, so a screen that
 * was left or rebuilt is not redrawn with stale data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using static SoldaNex.PlacementCore;
using static SoldaNex.VaultCrypto;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Shown when the signed-in account has no backups. The new-start button goes to account
    /// creation. The existing-use button sets _existingAnswered and rebuilds, so the second pass
    /// adds the hint, a reload button and a link to joining by phrase.
    /// </summary>
    private void BuildRestoreEmpty(StackPanel root)
    {
        var s = Strings;
        var email = new DockPanel { Margin = new Thickness(0, 0, 0, 10) };
        var emailLabel = new TextBlock { Text = _accountEmail, Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis };
        DockPanel.SetDock(emailLabel, Dock.Right);
        email.Children.Add(emailLabel);
        email.Children.Add(new TextBlock { Text = s["settings.pro_email", "구독자 이메일"], Margin = new Thickness(0, 0, 8, 0) });
        root.Children.Add(email);

        root.Children.Add(new TextBlock { Text = s["login.empty_title"], FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 4) });
        root.Children.Add(new TextBlock { Text = s["login.empty_question"], TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12) });
        var fresh = new Button { Content = s["login.empty_new", "아니요, 새로 시작합니다"], Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left, IsDefault = true, Margin = new Thickness(0, 0, 0, 8) };
        fresh.Click += (_, _) => ShowAccountCreate();
        root.Children.Add(fresh);

        var existing = new Button { Content = s["login.empty_existing", "예, 다른 기기에서 쓰고 있습니다"], Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 8) };
        existing.Click += (_, _) => { _existingAnswered = true; BuildRestoreScreen(); };
        root.Children.Add(existing);

        if (_existingAnswered)
        {
            root.Children.Add(RestoreNote(s["login.existing_hint"], logoMark: true));
            // Reload stays disabled while a list load is running. Its click reuses the current
            // generation, so the load's result still counts for this screen.
            var retry = new Button { Content = s["login.reload", "다시 불러오기"], Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left, IsEnabled = !_loginLoading, Margin = new Thickness(0, 0, 0, 8) };
            retry.Click += (_, _) => LoadRestoreList(_restoreGen);
            root.Children.Add(retry);
            root.Children.Add(LinkButton(s["welcome.more_join", "키 문구로 다른 기기의 저장소에 참여"], () => ShowStartRoute(StartRoute.Join)));
        }
    }

    private void ShowAccountCreate() => ShowCreate(CreateMode.Account, null, _accountEmail, _accountName);

    /// <summary>복원 화면의 열 저장소 목록 = ① vault.list(공유받은 것 포함) + ② 백업 파일들.</summary>
    private void BuildRestoreList(StackPanel root)
    {
        var s = Strings;
        var email = _accountEmail;
        var email2 = new DockPanel { Margin = new Thickness(0, 0, 0, 8) };
        var emailLabel = new TextBlock { Text = email, Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis };
        DockPanel.SetDock(emailLabel, Dock.Right);
        email2.Children.Add(emailLabel);
        email2.Children.Add(new TextBlock { Text = s["settings.pro_email", "구독자 이메일"], Margin = new Thickness(0, 0, 8, 0) });
        root.Children.Add(email2);

        root.Children.Add(RestoreNote(s["restore.unlocked_after"]));
        root.Children.Add(RestoreNote(s["restore.notes_warning"]));
        // The host note prefers the linked-host wording, then the this-device wording, then the
        // none wording. _restoreHostName fills the name slot in whichever one is picked.
        var hostKey = _restoreLinkHost ? "restore.host_linked" : _restoreHostIsThisDevice ? "restore.host_is_this_device" : "restore.host_none";
        root.Children.Add(RestoreNote(s[hostKey, "", ("name", _restoreHostName)], logoMark: true));

        root.Children.Add(new TextBlock { Text = s["create.base_folder", "저장소 위치"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 4) });
        var baseRow = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        var change = new Button { Content = s["join.change_base", "변경…"], Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0) };
        // Picking a folder only changes _restoreBase and rebuilds, and a cancelled dialog leaves
        // the base unchanged. AddRestoresToRail later copies this base into _pendingRestoreBase
        // for the queued restores.
        change.Click += (_, _) =>
        {
            var dlg = new OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            if (Directory.Exists(_restoreBase)) dlg.InitialDirectory = _restoreBase;
            if (dlg.ShowDialog(this) != true) return;
            _restoreBase = dlg.FolderName; BuildRestoreScreen();
        };
        DockPanel.SetDock(change, Dock.Right);
        baseRow.Children.Add(change);
        baseRow.Children.Add(new TextBlock { Text = _restoreBase, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis });
        root.Children.Add(baseRow);
        root.Children.Add(RestoreNote(s["create.base_hint"], logoMark: true));

        root.Children.Add(new TextBlock { Text = s["restore.title", "내 저장소 되받기"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 4) });
        var orgShares = RestoreOrgShares();
        // The empty note appears only when there are neither backup rows nor org shares to show.
        if (_restoreRows.Count == 0 && orgShares.Count == 0)
            root.Children.Add(RestoreNote(s["restore.empty"], logoMark: true));
        foreach (var r in _restoreRows)
        {
            var line = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // RowStateOf matches by normalized phrase. A phrase already in a registered vault is
            // present, one in the queue is pending, and anything else is available.
            var stateKey = RowStateOf(r.Phrase) switch
            {
                RestoreRowState.Present => "restore.state_present",
                RestoreRowState.Pending => "restore.state_pending",
                _ => "restore.state_available",
            };
            var state = new TextBlock { Text = s[stateKey], FontSize = 11, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(state, Dock.Right);
            line.Children.Add(state);
            line.Children.Add(new TextBlock { Text = r.Name.Length > 0 ? r.Name : r.VaultId, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(0, 0, 8, 0) });
            root.Children.Add(line);
        }
        if (orgShares.Count > 0) BuildRestoreOrg(root, orgShares);

        var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 14, 0, 0) };
        // The add button exists only while at least one row is still available, so queued or
        // present rows never offer it.
        if (AddableRows().Count > 0)
        {
            var restoreButton = new Button { Content = s["restore.add_to_rail", "저장소 목록에 추가"], Padding = new Thickness(16, 6, 16, 6), Margin = new Thickness(0, 0, 8, 0), IsDefault = true };
            restoreButton.Click += (_, _) => AddRestoresToRail();
            row.Children.Add(restoreButton);
        }
        var cancel = new Button { Content = s["common.cancel", "취소"], Padding = new Thickness(16, 6, 16, 6) };
        cancel.Click += (_, _) =>
        {
            ShowStartRoute(StartRoute.Welcome);
        };
        row.Children.Add(cancel);
        root.Children.Add(row);
    }

    /// <summary>
    /// Admins get no org section. Shares with an empty phrase are left out because they have
    /// nothing to join with.
    /// </summary>
    private List<OrgShare> RestoreOrgShares()
    {
        var org = OrgInfoFor(_accountEmail);
        if (org == null || org.IsAdmin) return [];
        return org.Shares.Where(s => s.Phrase.Length > 0).ToList();
    }

    private void BuildRestoreOrg(StackPanel root, List<OrgShare> shares)
    {
        var s = Strings;
        root.Children.Add(new TextBlock { Text = s["restore.org_section", "조직 저장소"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 12, 0, 4) });
        root.Children.Add(RestoreNote(s["restore.org_help"], logoMark: true));
        bool missing = false;
        foreach (var o in shares)
        {
            // A share counts as present when its normalized phrase is among the registered vault
            // phrases. Any absent share sets missing, and missing decides whether the join button
            // is drawn.
            bool present = _registeredPhrases.Contains(NormalizedPhrase(o.Phrase));
            missing |= !present;
            var line = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var state = new TextBlock { Text = s[present ? "restore.state_present" : "restore.state_available"], FontSize = 11, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(state, Dock.Right);
            line.Children.Add(state);
            line.Children.Add(new TextBlock { Text = o.Name.Length > 0 ? o.Name : o.VaultId, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(0, 0, 8, 0) });
            root.Children.Add(line);
        }
        if (OrgJoinMessage.Length > 0) root.Children.Add(RestoreNote(OrgJoinMessage));
        if (_restoreOrgFailed) root.Children.Add(new TextBlock { Text = s["restore.org_failed"], Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) });
        if (!missing) return;
        var join = new Button { Content = s["restore.org_join", "조직 저장소 받기"], Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 4, 0, 0), IsEnabled = !_restoreOrgBusy };
        join.Click += (_, _) => _ = JoinOrgFromRestore();
        root.Children.Add(join);
    }

    /// <summary>
    /// The busy flag blocks a second run and disables the join button while OrgReconcile works; it
    /// is cleared in finally even if reconcile throws. If something was joined and the add-vault
    /// flow was open, that flow ends. Otherwise the registered phrases are reread off the UI thread
    /// and the screen shows the failure note. A change of _restoreGen during either await drops the
    /// rest.
    /// </summary>
    private async Task JoinOrgFromRestore()
    {
        if (_restoreOrgBusy) return;
        int gen = _restoreGen;
        _restoreOrgFailed = false;
        _restoreOrgBusy = true;
        _restoreError = null;
        BuildRestoreScreen();
        bool hadWorkspace = _addingVault;
        int added;
        try { added = await OrgReconcile(_accountEmail); } finally { _restoreOrgBusy = false; }
        if (gen != _restoreGen) return;
        if (added > 0)
        {
            if (hadWorkspace) EndAddVault();
            return;
        }
        // Only registry entries with a path are peeked, so entries without a placed folder never
        // count as present.
        var paths = _registry.Where(e => e.path.Length > 0).Select(e => e.path).ToArray();
        _registeredPhrases = await Task.Run(() => RegisteredVaultPhrases(paths));
        if (gen != _restoreGen) return;
        _restoreOrgFailed = true;
        BuildRestoreScreen();
    }

    private List<BackupRow> AddableRows() => _restoreRows.Where(r => RowStateOf(r.Phrase) == RestoreRowState.Available).ToList();

    /// <summary>
    /// Needs a well-formed email and a non-empty password, and refuses while a sign-in is already
    /// running. AccountAdded runs before the generation check, so the account stays added even if
    /// the restore screen was left while the login ran.
    /// </summary>
    private async Task SignInForRestore(int gen, string email, string password)
    {
        if (_loginBusy || NormalizedEmail(email) == null || password.Length == 0) return;
        _restoreError = null;
        _loginBusy = true;
        BuildRestoreScreen();
        var app = _app;
        var wasFirst = AccountsNow.Accounts.Count == 0;
        var before = EffectiveAccountsSnapshot();
        try
        {
            // 로그인 시 서버 계정/저장소 번들 상세가 먼저 갱신될 수 있다. 복원 대기열을
            // 쓰기 전에 디스크 상태를 다시 읽어 그 결과를 덮어쓰지 않게 한다.
            _settings.FlushWrites();
            var json = await Task.Run(() => app.ProLogin(email, password));
            _settings.Reload();
            AccountAdded(NormalizedEmail(email) ?? email, before, wasFirst);
            if (gen != _restoreGen) return;
            var node = JsonNode.Parse(json)?.AsObject();
            string Str(string key) => node?[key]?.GetValue<string>() ?? "";
            _accountEmail = Str("email"); _accountName = Str("name");
            _otherDevices = null;
            // A missing or non-numeric other_devices leaves _otherDevices null instead of failing
            // the sign-in.
            try { if (node?["other_devices"] is JsonValue v) _otherDevices = v.GetValue<long>(); } catch { }
            _loginBusy = false;
            await LoadRestoreList(gen);
        }
        catch (Exception ex)
        {
            if (gen != _restoreGen) return;
            _loginBusy = false;
            _restoreError = ErrorText(ex);
            BuildRestoreScreen();
        }
    }

    // ----- 되받기 큐 -----

    private void AddRestoresToRail()
    {
        // At most eight vaults with ids may exist, and queued restores count toward that. Example:
        // five registered vaults and one queued restore leave room for two, so only the first two
        // available rows are queued and the rest stay available.
        int used = _registry.Count(e => e.vaultId.Length > 0);
        int room = 8 - used - _pendingRestores.Count;
        if (room <= 0)
        {
            _restoreError = Strings["restore.limit", "", ("count", "8")];
            BuildRestoreScreen();
            return;
        }
        _restoreError = null;
        _pendingRestoreBase = _restoreBase;
        foreach (var r in AddableRows().Take(room))
            _pendingRestores.Add(new PendingRestore(r.VaultId, r.Name, r.Phrase, r.Icon, r.Color, _accountEmail));
        // The prompt starts from the head of the whole queue, which may be an entry queued earlier
        // rather than one just added. It runs at ApplicationIdle so the rails and start route
        // rebuilt above are drawn first.
        var first = _pendingRestores.FirstOrDefault();
        if (_addingVault) EndAddVault();
        else ShowStartRoute(StartRoute.Welcome);
        RebuildRails();
        if (first != null)
            Dispatcher.BeginInvoke(new Action(() => RunRestorePrompts(first)), DispatcherPriority.ApplicationIdle);
    }

    /// <summary>
    /// Works through the queue one dialog at a time. It does nothing while another restore prompt
    /// is up, while the window tears down, while a join phase is active or while an org join runs.
    /// A null result from the dialog ends the loop and leaves the rest queued. After each landed
    /// vault the loop switches to it and takes the queue's head again.
    /// </summary>
    internal async Task RunRestorePrompts(PendingRestore first)
    {
        if (_restorePromptUp || TearingDown) return;
        if (_joinPhase != JoinPhase.None) return;
        if (_orgJoinRunning) return;
        _restorePromptUp = true;
        try
        {
            var next = first;
            while (next != null)
            {
                // _userModalUp is held only while the dialog is open. If another modal already
                // holds it, the loop stops instead of stacking dialogs.
                if (_userModalUp) return;
                _userModalUp = true;
                string? target;
                try { target = ShowRestorePendingDialog(next); }
                finally { _userModalUp = false; }
                if (target is null) return;
                try
                {
                    // A failure to switch is shown in a message box but does not stop the loop, so
                    // later queued restores still get their dialog.
                    await SwitchTo(target);
                    BringUpBackgroundSessions();
                }
                catch (Exception ex) { MessageBox.Show(this, ErrorText(ex), Strings["welcome.restore", "로그인해서 모든 저장소 열기"], MessageBoxButton.OK, MessageBoxImage.Warning); }
                next = _pendingRestores.FirstOrDefault();
            }
        }
        finally { _restorePromptUp = false; }
    }
}
