/*
 * Builds the start screen's restore flow as WPF controls created in code, and rebuilds the whole
 * StartRestore panel on every call to BuildRestoreScreen. The current _restorePhase picks one of
 * three bodies: the sign-in form, the empty-account choices, or the vault list with its target
 * folder and organization shares. Handlers that change state, such as choosing a folder or
 * answering the existing-device question, set a field and call BuildRestoreScreen again rather
 * than editing controls in place. Sign-in, list loading, adding rows and joining organization
 * shares are handed on to LoginWithAccount, LoadRestoreRows, AddRestoresToRail and
 * JoinOrgFromRestore.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace SoldaNex;

/// <summary>
/// Start screen download/restore. The user signs in with their account, then sees every
/// accessible vault — personal and organization-shared — and adds them to this device.
/// </summary>
public partial class MainWindow
{
    /// <summary>The restore flow. (The welcome screen's create/import flows live over in their own partial files.)</summary>
    private void BuildRestoreScreen()
    {
        var s = Strings;
        var root = StartRestore!;
        // Clearing first is what lets BuildRestoreScreen be called repeatedly, because every
        // rebuild starts from an empty panel and controls from an earlier phase never linger.
        root.Children.Clear();

        var back = new Button
        {
            Content = "← " + s["common.cancel", "취소"],
            HorizontalAlignment = HorizontalAlignment.Left,
            Padding = new Thickness(0), Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(Color.FromRgb(0x3E, 0x7B, 0xC3)), Cursor = System.Windows.Input.Cursors.Hand,
            Margin = new Thickness(0, 0, 0, 10),
        };
        // The header Cancel link and the Cancel button at the bottom of the list both lead back to
        // the welcome route.
        back.Click += (_, _) => ShowStartRoute(StartRoute.Welcome);
        root.Children.Add(back);
        // Visible heading: the account credentials are the first step, then restore the vaults.
        root.Children.Add(new TextBlock
        {
            Text = _restorePhase == RestorePhase.Login
                ? s["login.title", "quanotro 계정으로 로그인"]
                : s["welcome.restore", "로그인해서 모든 저장소 열기"],
            FontSize = 18, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 14),
        });

        // The sign-in phase returns early, so the error block below is reached only for the empty
        // and list phases. The sign-in form draws _restoreError itself, which keeps the message
        // from appearing twice.
        if (_restorePhase == RestorePhase.Login)
        {
            BuildRestoreSignIn(root);
            return;
        }
        if (_restorePhase == RestorePhase.Empty) BuildRestoreEmpty(root);
        else BuildRestoreList(root);
        // The ?.Length > 0 test skips both a null and an empty error string.
        if (_restoreError?.Length > 0)
            root.Children.Add(new TextBlock
            {
                Text = _restoreError, Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)),
                TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 10, 0, 0),
            });
    }

    /// <summary>
    /// Shared style for the small explanatory lines: muted notes are gray, others dark gray, and
    /// each has an 8-unit bottom gap.
    /// </summary>
    private static TextBlock RestoreNote(string text, bool muted = false) => new()
    {
        Text = text, FontSize = 11, Foreground = muted ? Brushes.Gray : new SolidColorBrush(Color.FromRgb(0x44, 0x44, 0x44)),
        TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 8),
    };

    /// <summary>로그인 화면 — 머릿말 · 이메일 · 비밀번호 · 로그인 · 가입/재설정 링크.</summary>
    private void BuildRestoreSignIn(StackPanel root)
    {
        var s = Strings;
        root.Children.Add(RestoreNote(s["login.desc", ""], muted: true));
        root.Children.Add(new TextBlock { Text = s["login.email", "이메일"], Margin = new Thickness(0, 6, 0, 2) });
        // Prefilled from _loginEmail so a rebuild, such as after a failed sign-in, keeps the typed
        // address. The password box is always new and therefore empty.
        var emailBox = new TextBox { Text = _loginEmail, Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 6) };
        root.Children.Add(emailBox);
        root.Children.Add(new TextBlock { Text = s["login.password", "비밀번호"], Margin = new Thickness(0, 0, 0, 2) });
        var pwBox = new PasswordBox { Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 10) };
        root.Children.Add(pwBox);

        var loginBtn = new Button
        {
            Content = _loginBusy ? s["login.working", "로그인하는 중…"] : s["login.submit", "로그인"],
            Padding = new Thickness(18, 6, 18, 6), HorizontalAlignment = HorizontalAlignment.Left, IsDefault = true,
        };
        // Enables Login only while no sign-in is running, the email with leading spaces removed
        // contains an '@', and some password is entered. For example, ' a@b' with password 'x'
        // enables it, while 'ab' does not.
        EventHandler check = (_, _) =>
            loginBtn.IsEnabled = !_loginBusy && emailBox.Text.TrimStart().Contains('@') && pwBox.Password.Length > 0;
        emailBox.TextChanged += new TextChangedEventHandler((o, a) => check(o, a));
        // PasswordBox has no TextChanged event, so both boxes feed the same check through their
        // own change events.
        pwBox.PasswordChanged += (_, _) => check(this, new EventArgs());
        // Runs once now so the button starts in the right state. Because the password box starts
        // empty, this always leaves the button disabled at first.
        check(this, new EventArgs());
        // Only the email is trimmed; the password is passed exactly as typed.
        loginBtn.Click += (_, _) => LoginWithAccount(emailBox.Text.Trim(), pwBox.Password);
        root.Children.Add(loginBtn);
        // The loading note appears below the button only while _loginLoading is set.
        if (_loginLoading)
            root.Children.Add(RestoreNote(s["login.loading", "저장소 목록을 불러오는 중…"], muted: true));
        if (_restoreError?.Length > 0)
            root.Children.Add(new TextBlock
            {
                Text = _restoreError, Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)),
                TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0),
            });

        // The signup prompt and link share one horizontal row, and the reset link goes on its own
        // line below it.
        var linkRow = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 18, 0, 4) };
        linkRow.Children.Add(new TextBlock
        {
            Text = s["login.signup_prompt", "계정이 없나요?"] + " ", Foreground = Brushes.Gray,
        });
        linkRow.Children.Add(LinkButton(s["login.signup", "회원 가입"], () => OpenUrl(SignupUrl)));
        root.Children.Add(linkRow);
        root.Children.Add(LinkButton(s["login.forgot", "비밀번호를 잊으셨나요?"], () => OpenUrl(ResetUrl)));

        // Focus the first empty box once pending input is processed.
        Dispatcher.BeginInvoke(new Action(() =>
        {
            // Deferred at Input priority so the boxes are in the visual tree when focus is set.
            // When the email is prefilled, the cursor lands in the password box instead.
            if (emailBox.Text.Length == 0) emailBox.Focus();
            else pwBox.Focus();
        }), System.Windows.Threading.DispatcherPriority.Input);
    }

    /// <summary>Open an account page in the user's browser.</summary>
    private static void OpenUrl(string url)
    {
        // UseShellExecute is needed for a URL to open with the default handler on .NET. Any
        // failure to launch is swallowed, so the screen stays as it is.
        try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); }
        catch { /* no default browser — nothing useful to show here */ }
    }

    /// <summary>Text-colored button used for the signup/reset links.</summary>
    private static Button LinkButton(string text, Action onClick)
    {
        var b = new Button
        {
            Content = text, Padding = new Thickness(0), Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            Foreground = new SolidColorBrush(Color.FromRgb(0x3E, 0x7B, 0xC3)), Cursor = System.Windows.Input.Cursors.Hand,
            HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 4, 0, 0),
        };
        // The click is forwarded to the given action. The button is returned without being added
        // to any panel, so the caller places it.
        b.Click += (_, _) => onClick();
        return b;
    }

    /// <summary>
    /// Signed in, but there is nothing to download yet: either start fresh with a new vault, or
    /// say the account is already used on another device and reload the list or join by key phrase.
    /// </summary>
    private void BuildRestoreEmpty(StackPanel root)
    {
        var s = Strings;
        // The email is docked right and added first, so the label, added last, fills the remaining
        // width. A long address is trimmed with an ellipsis.
        var emailLine = new DockPanel { Margin = new Thickness(0, 0, 0, 10) };
        var emailText = new TextBlock { Text = _accountEmail, Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis };
        DockPanel.SetDock(emailText, Dock.Right);
        emailLine.Children.Add(emailText);
        emailLine.Children.Add(new TextBlock { Text = s["settings.pro_email", "구독자 이메일"], Margin = new Thickness(0, 0, 8, 0) });
        root.Children.Add(emailLine);
        root.Children.Add(new TextBlock
        {
            Text = s["login.empty_title", ""], FontWeight = FontWeights.SemiBold,
            TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 4),
        });
        root.Children.Add(new TextBlock
        {
            Text = s["login.empty_question", ""], TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12),
        });
        var startNew = new Button
        {
            Content = s["login.empty_new", "아니요, 새로 시작합니다"],
            Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left,
            IsDefault = true, Margin = new Thickness(0, 0, 0, 8),
        };
        // Starting fresh opens account creation with the signed-in email and name already filled
        // in.
        startNew.Click += (_, _) => ShowAccountCreate();
        root.Children.Add(startNew);
        var existing = new Button
        {
            Content = s["login.empty_existing", "예, 다른 기기에서 쓰고 있습니다"],
            Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 8),
        };
        existing.Click += (_, _) =>
        {
            // The flag stays set across rebuilds, so once answered, the hint, reload and join
            // options keep showing on every redraw of this phase.
            _existingAnswered = true;
            BuildRestoreScreen();
        };
        root.Children.Add(existing);
        if (_existingAnswered)
        {
            root.Children.Add(RestoreNote(s["login.existing_hint", ""], muted: true));
            var reload = new Button
            {
                Content = s["login.reload", "다시 불러오기"],
                Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left,
                IsEnabled = !_loginLoading, Margin = new Thickness(0, 0, 0, 8),
            };
            // Reload is disabled while a load is in progress, and it passes the current
            // _restoreGen value to LoadRestoreRows.
            reload.Click += (_, _) => LoadRestoreRows(_restoreGen);
            root.Children.Add(reload);
            // Joining by key phrase leaves the restore flow for the Join route.
            root.Children.Add(LinkButton(s["welcome.more_join", "키 문구로 다른 기기의 저장소에 참여"],
                () => ShowStartRoute(StartRoute.Join)));
        }
    }

    /// <summary>
    /// Used by the start-fresh button; it carries the signed-in email and name into account
    /// creation.
    /// </summary>
    private void ShowAccountCreate() => ShowCreate(CreateMode.Account, null, _accountEmail, _accountName);

    private void BuildRestoreList(StackPanel root)
    {
        var s = Strings;
        var email = _accountEmail;
        var emailLine = new DockPanel { Margin = new Thickness(0, 0, 0, 8) };
        var emailText = new TextBlock { Text = email, Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis };
        DockPanel.SetDock(emailText, Dock.Right);
        emailLine.Children.Add(emailText);
        emailLine.Children.Add(new TextBlock { Text = s["settings.pro_email", "구독자 이메일"], Margin = new Thickness(0, 0, 8, 0) });
        root.Children.Add(emailLine);
        // Both notes use the normal, darker style, unlike the muted host note that follows.
        root.Children.Add(RestoreNote(s["restore.unlocked_after", ""]));
        root.Children.Add(RestoreNote(s["restore.notes_warning", ""]));
        // Picks the host note key. A linked host takes precedence over this-device, and if neither
        // flag is set the host_none text is used. The host name is passed as the 'name' value in
        // every case.
        var hostKey = _restoreLinkHost ? "restore.host_linked" : _restoreHostIsThisDevice ? "restore.host_is_this_device" : "restore.host_none";
        root.Children.Add(RestoreNote(s[hostKey, "", ("name", _restoreHostName)], muted: true));

        // --- Where to restore into ---
        root.Children.Add(new TextBlock
        {
            Text = s["create.base_folder", "저장소 위치"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 4),
        });
        var basePanel = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        var changeBase = new Button
        {
            Content = s["join.change_base", "변경…"],
            Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(6, 0, 0, 0),
        };
        changeBase.Click += (_, _) =>
        {
            var dlg = new OpenFolderDialog { Title = s["lockscreen.choose_folder", "폴더 선택…"] };
            // The dialog opens at the current base folder only when that folder still exists;
            // otherwise it uses its own default.
            if (Directory.Exists(_restoreBase)) dlg.InitialDirectory = _restoreBase;
            // Cancelling the dialog leaves _restoreBase unchanged and skips the rebuild.
            if (dlg.ShowDialog(this) != true) return;
            _restoreBase = dlg.FolderName;
            // Rebuilds so the new path shows in the folder line below.
            BuildRestoreScreen();
        };
        DockPanel.SetDock(changeBase, Dock.Right);
        basePanel.Children.Add(changeBase);
        basePanel.Children.Add(new TextBlock
        {
            Text = _restoreBase, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
        });
        root.Children.Add(basePanel);
        root.Children.Add(RestoreNote(s["create.base_hint", ""], muted: true));

        root.Children.Add(new TextBlock
        {
            Text = s["restore.title", "내 저장소 되받기"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 8, 0, 4),
        });
        var orgShares = RestoreOrgShares();
        // The empty note appears only when there are neither personal rows nor joinable
        // organization shares.
        if (_restoreRows.Count == 0 && orgShares.Count == 0)
            root.Children.Add(RestoreNote(s["restore.empty", ""], muted: true));
        foreach (var row in _restoreRows)
        {
            var p = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            // Present and Pending get their own labels; every other row state reads as available.
            var key = RowStateOf(row.Phrase) switch
            {
                RestoreRowState.Present => "restore.state_present",
                RestoreRowState.Pending => "restore.state_pending",
                _ => "restore.state_available",
            };
            var state = new TextBlock
            {
                Text = s[key, ""], FontSize = 11, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center,
            };
            DockPanel.SetDock(state, Dock.Right);
            p.Children.Add(state);
            // A row with an empty name falls back to showing its VaultId.
            p.Children.Add(new TextBlock { Text = row.Name.Length > 0 ? row.Name : row.VaultId, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(0, 0, 8, 0) });
            root.Children.Add(p);
        }

        // The organization section is built only when RestoreOrgShares returned something, so
        // admins and accounts without an organization never see it.
        if (orgShares.Count > 0) BuildRestoreOrg(root, orgShares);

        var actions = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 14, 0, 0) };
        // The add button appears, as the default button, only when AddableRows has entries. Cancel
        // is always offered.
        if (AddableRows().Count > 0)
        {
            var add = new Button
            {
                Content = s["restore.add_to_rail", "저장소 목록에 추가"],
                Padding = new Thickness(16, 6, 16, 6), Margin = new Thickness(0, 0, 8, 0), IsDefault = true,
            };
            add.Click += (_, _) => AddRestoresToRail();
            actions.Children.Add(add);
        }
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"], Padding = new Thickness(16, 6, 16, 6),
        };
        cancel.Click += (_, _) => ShowStartRoute(StartRoute.Welcome);
        actions.Children.Add(cancel);
        root.Children.Add(actions);
    }

    /// <summary>
    /// Organization shares that carry a key phrase, for an account that is not the organization's
    /// admin; the "조직 저장소 받기" button joins them.
    /// </summary>
    private List<OrgShare> RestoreOrgShares()
    {
        var org = OrgInfoFor(_accountEmail);
        // A missing organization or an admin account yields an empty list. Otherwise only shares
        // with a non-empty phrase are kept, collected into a new list.
        return (org == null || org.IsAdmin) ? [] : [.. org.Shares.Where(x => x.Phrase.Length > 0)];
    }

    private void BuildRestoreOrg(StackPanel root, List<OrgShare> shares)
    {
        var s = Strings;
        root.Children.Add(new TextBlock
        {
            Text = s["restore.org_section", "조직 저장소"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 12, 0, 4),
        });
        root.Children.Add(RestoreNote(s["restore.org_help", ""], muted: true));
        var any = false;
        foreach (var share in shares)
        {
            // A share counts as present when the NormalizedPhrase form of its phrase is in
            // _registeredPhrases.
            var present = _registeredPhrases.Contains(NormalizedPhrase(share.Phrase));
            // any becomes true as soon as one share is not yet present on this device.
            any |= !present;
            var p = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var state = new TextBlock
            {
                Text = s[present ? "restore.state_present" : "restore.state_available", ""],
                FontSize = 11, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center,
            };
            DockPanel.SetDock(state, Dock.Right);
            p.Children.Add(state);
            p.Children.Add(new TextBlock { Text = share.Name.Length > 0 ? share.Name : share.VaultId, TextTrimming = TextTrimming.CharacterEllipsis, Margin = new Thickness(0, 0, 8, 0) });
            root.Children.Add(p);
        }
        // The join message and the failure note are drawn before the early return, so they still
        // show when every share is already present.
        if (OrgJoinMessage.Length > 0) root.Children.Add(RestoreNote(OrgJoinMessage));
        if (_restoreOrgFailed)
            root.Children.Add(new TextBlock { Text = s["restore.org_failed", ""], Foreground = new SolidColorBrush(Color.FromRgb(0xC0, 0x39, 0x2B)), TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 6) });
        // When every share is already present there is nothing to join, so no button is added.
        if (!any) return;
        // The join button stays visible but disabled while _restoreOrgBusy is set.
        var join = new Button
        {
            Content = s["restore.org_join", "조직 저장소 받기"],
            Padding = new Thickness(16, 6, 16, 6), HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 4, 0, 0), IsEnabled = !_restoreOrgBusy,
        };
        join.Click += (_, _) => JoinOrgFromRestore();
        root.Children.Add(join);
    }
}
