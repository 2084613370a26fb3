/*
 * The vault information page's Members section, beside MainWindow.VaultInfoUsers.cs: what waits for an
 * owner's answer (devices to confirm, people asking to join), the folders grants are given on, the
 * grant editor, the signed writes of one member's role and grants, and the organisation roster
 * whose boxes share the space with org members. Also the fields of the closure holders in
 * MainWindow.VaultInfoHelpers.cs and MainWindow.VaultInfoPanels.cs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // ------------------------------------------------------------------ waiting for an owner

    /// <summary>
    /// Whether this copy can sign an answer now: its owner key is published and it holds the space
    /// password. Until then the waiting entries are listed without their buttons.
    /// </summary>
    private static bool AutoSaveCapacity(QuanotroApp app)
        => !SafeBool(app.VaultOwnerKeyUnpublished) && !SafeBool(app.VaultNeedsSpacePassword);

    /// <summary>
    /// Devices of known members that wait for an owner to confirm them (VaultConfirmDevice, signed
    /// with the space password); the owner's copy may also turn them away (VaultRejectDevice).
    /// </summary>
    private void BuildPendingHandoff(StackPanel body, QuanotroApp device, string vaultId, QuanotroApp app,
                                     bool canSign, bool canRevoke, Action reload)
    {
        PendingDeviceFfi[] pending;
        try { pending = app.VaultPendingDeviceConfirmations(); }
        catch (Exception ex) { Log(ex.Message); return; }
        if (pending.Length == 0) return;
        var s = Strings;
        body.Children.Add(new TextBlock
        {
            Text = s["security.pending_title", "확인을 기다리는 기기"],
            FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 4),
        });
        if (!canSign) body.Children.Add(InfoCaption(s["security.pending_unsigned", "소유자 서명을 마치면 확인할 수 있습니다."]));
        foreach (var p in pending)
        {
            var row = new DockPanel { Margin = new Thickness(0, 0, 0, 6) };
            var actions = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(actions, Dock.Right);
            if (canSign)
            {
                var confirm = new Button { Content = s["security.pending_confirm", "확인"], Padding = new Thickness(10, 2, 10, 2) };
                confirm.Click += (_, _) =>
                {
                    ShowSignedActionDialog(s["security.pending_confirm", "확인"],
                        s["security.pending_confirm_body", "{device} 기기를 확인합니다.", ("device", p.deviceName)],
                        s["security.pending_confirm", "확인"],
                        pw => SecurityAction(vaultId, a => a.VaultConfirmDevice(p.deviceId, pw)));
                    reload();
                };
                actions.Children.Add(confirm);
            }
            if (canRevoke)
            {
                var reject = new Button
                {
                    Content = s["security.pending_reject", "거절"], Padding = new Thickness(10, 2, 10, 2),
                    Margin = new Thickness(6, 0, 0, 0), Foreground = Brushes.Firebrick,
                };
                reject.Click += async (_, _) =>
                {
                    try { await SecurityAction(vaultId, a => a.VaultRejectDevice(p.deviceId)); }
                    catch (Exception ex) { Error(ErrorText(ex)); }
                    reload();
                };
                actions.Children.Add(reject);
            }
            row.Children.Add(actions);
            var text = new StackPanel();
            text.Children.Add(new TextBlock { Text = p.deviceName.Length > 0 ? p.deviceName : p.deviceId, TextTrimming = TextTrimming.CharacterEllipsis });
            text.Children.Add(new TextBlock
            {
                Text = p.email + " · " + s[SecurityRules.PendingNoteKey(p), ""], FontSize = 11,
                Foreground = InfoMuted, TextWrapping = TextWrapping.Wrap,
            });
            if (p.fingerprint.Length > 0)
                text.Children.Add(new TextBlock { Text = p.fingerprint, FontSize = 11, FontFamily = new FontFamily("Consolas"), Foreground = InfoMuted });
            row.Children.Add(text);
            body.Children.Add(row);
        }
    }

    /// <summary>People asking to join the space (JoinRequests); each opens the approval dialog.</summary>
    private void BuildPendingAccess(StackPanel body, QuanotroApp app, bool canSign, Action reload)
    {
        JoinRequestFfi[] requests;
        try { requests = app.JoinRequests(); }
        catch (Exception ex) { Log(ex.Message); return; }
        if (requests.Length == 0) return;
        var s = Strings;
        body.Children.Add(new TextBlock
        {
            Text = s["users.requests_title", "참여 요청"],
            FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 4),
        });
        if (!canSign) body.Children.Add(InfoCaption(s["security.pending_unsigned", "소유자 서명을 마치면 확인할 수 있습니다."]));
        foreach (var req in requests)
        {
            var row = new DockPanel { Margin = new Thickness(0, 0, 0, 6) };
            var review = new Button
            {
                Content = s["users.request_review", "검토…"], Padding = new Thickness(10, 2, 10, 2),
                IsEnabled = canSign, VerticalAlignment = VerticalAlignment.Center,
            };
            // The dialog signs the answer (or turns the request away) with the space password.
            review.Click += (_, _) =>
            {
                ShowJoinApprovalDialog(req);
                reload();
            };
            DockPanel.SetDock(review, Dock.Right);
            row.Children.Add(review);
            row.Children.Add(new TextBlock
            {
                Text = (req.name.Length > 0 ? req.name + " · " : "") + req.email + " — " + req.deviceName
                    + " (" + PlatformLabel(req.platform) + ")",
                TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center,
            });
            body.Children.Add(row);
        }
    }

    // ------------------------------------------------------------------ grants

    /// <summary>
    /// The folders grants are given on, sections first, each with its depth (from the page's space);
    /// a failed read leaves a note in <paramref name="body"/> and no rows.
    /// </summary>
    private GrantFolders FloatFolders(StackPanel body)
    {
        var app = (_vaultInfoId is { } id ? PageSession(id)?.App : null) ?? _app;
        try
        {
            var sections = app.ListSections();
            var folders = app.ListFolders();
            return new GrantFolders(OrgRules.FolderTree(sections, folders), OrgRules.ParentMap(folders));
        }
        catch (Exception ex)
        {
            body.Children.Add(InfoCaption(Strings["users.folders_failed", "폴더 목록을 읽지 못했습니다: {error}",
                ("error", ErrorText(ex))], InfoError));
            return new GrantFolders(new List<FolderRow>(), new Dictionary<string, string>());
        }
    }

    /// <summary>The member's default grant as written (empty means write).</summary>
    private static string EffectiveDefault(UserFfi user) => user.defaultGrant.Length == 0 ? "write" : user.defaultGrant;

    /// <summary>The member's level on one folder: its own grant, else the default.</summary>
    private static string SectionLevel(UserFfi user, string folderId)
        => user.grants.FirstOrDefault(g => g.sectionId == folderId)?.level ?? EffectiveDefault(user);

    /// <summary>Whether two grant lists give the same levels on the same folders (order and "*" aside).</summary>
    private static bool SameGrants(IEnumerable<SectionGrantFfi> a, IEnumerable<SectionGrantFfi> b)
    {
        static HashSet<(string, string)> set(IEnumerable<SectionGrantFfi> g)
            => g.Where(x => x.sectionId != "*").Select(x => (x.sectionId, x.level)).ToHashSet();
        return set(a).SetEquals(set(b));
    }

    /// <summary>
    /// The grant editor: the default level, then one expander per section holding the section's
    /// folders, each with its level. Choices write into <paramref name="levels"/> and
    /// <paramref name="setDefault"/>.
    /// </summary>
    private UIElement BuildGrantsAccordion(UserFfi user, GrantFolders folders, Dictionary<string, string> levels,
                                           string defaultGrant, Action<string> setDefault)
    {
        var s = Strings;
        var panel = new StackPanel();
        ComboBox levelPick(string current, Action<string> picked)
        {
            var pick = new ComboBox { MinWidth = 130, HorizontalAlignment = HorizontalAlignment.Left };
            var choices = OrgRules.Levels.Contains(current) ? OrgRules.Levels : OrgRules.Levels.Append(current).ToArray();
            foreach (var level in choices) pick.Items.Add(new RolePick(level, s["users.grant_" + level, level]));
            pick.SelectedItem = pick.Items.OfType<RolePick>().First(p => p.Wire == current);
            pick.SelectionChanged += (_, _) => { if (pick.SelectedItem is RolePick p) picked(p.Wire); };
            return pick;
        }

        var defaultRow = new DockPanel { Margin = new Thickness(0, 0, 0, 8) };
        var label = new TextBlock { Text = s["users.grant_default", "전체 기본 권한"], Width = 130, VerticalAlignment = VerticalAlignment.Center };
        DockPanel.SetDock(label, Dock.Left);
        defaultRow.Children.Add(label);
        defaultRow.Children.Add(levelPick(defaultGrant.Length == 0 ? EffectiveDefault(user) : defaultGrant, setDefault));
        panel.Children.Add(defaultRow);

        Expander? current = null;
        StackPanel? rows = null;
        foreach (var row in folders.Rows)
        {
            if (row.Depth == 0 || current is null)
            {
                rows = new StackPanel { Margin = new Thickness(0, 4, 0, 0) };
                current = new Expander { Header = row.Name, Content = rows, Margin = new Thickness(0, 0, 0, 4) };
                panel.Children.Add(current);
            }
            var line = new DockPanel { Margin = new Thickness(12 * row.Depth, 0, 0, 4) };
            var name = new TextBlock { Text = row.Name, Width = 200 - 12 * row.Depth, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };
            DockPanel.SetDock(name, Dock.Left);
            line.Children.Add(name);
            var id = row.Id;
            line.Children.Add(levelPick(levels.GetValueOrDefault(id) ?? EffectiveDefault(user), v => levels[id] = v));
            rows!.Children.Add(line);
        }
        if (folders.Rows.Count == 0)
            panel.Children.Add(InfoCaption(s["users.grants_no_folders", "권한을 줄 폴더가 없습니다."]));
        return panel;
    }

    /// <summary>
    /// One member's role and grants, written as the signed writes the core takes: the role, then
    /// (for a participant) the default and every folder whose level changed. Folders whose own
    /// grant went back to the default are written with the default's level.
    /// </summary>
    private void WriteUserSpec(string vaultId, UserFfi user, string role, string defaultGrant,
                               SectionGrantFfi[] grants, string password)
    {
        var app = SessionFor(vaultId)?.App ?? throw new QuanotroException.Locked();
        if (role != user.role) app.VaultSetUserRoleSigned(user.email, role, password);
        if (role == "owner") return;
        var newDefault = defaultGrant.Length == 0 ? EffectiveDefault(user) : defaultGrant;
        if (newDefault != EffectiveDefault(user)) app.VaultSetDefaultGrantSigned(user.email, newDefault, password);
        foreach (var g in grants)
            if (SectionLevel(user, g.sectionId) != g.level)
                app.VaultSetSectionGrantSigned(user.email, g.sectionId, g.level, password);
        var listed = grants.Select(g => g.sectionId).ToHashSet();
        foreach (var g in user.grants.Where(g => g.sectionId != "*" && !listed.Contains(g.sectionId) && g.level != newDefault))
            app.VaultSetSectionGrantSigned(user.email, g.sectionId, newDefault, password);
    }

    /// <summary>After a signed write the space's security state is read again (approvals, devices).</summary>
    private void FlushPendingApprovalRetry(string vaultId) => _ = RefreshSecurity(vaultId);

    // ------------------------------------------------------------------ organisation roster

    /// <summary>
    /// The organisation's members, each with a box: a checked member shares this space
    /// (OrgPushShare takes the whole member list). An admin can also stop the share
    /// (OrgForgetShare), after which <c>left</c> runs.
    /// </summary>
    private sealed class OrgRosterList
    {
        private readonly Window _owner;
        private readonly Action _left;

        internal OrgRosterList(Window owner, string vaultId, Action left)
        {
            _owner = owner;
            _left = left;
        }

        internal OrgRosterList Build(StackPanel body, ShellStrings s, QuanotroApp app, OrgInfo org)
        {
            var phrase = SafeStr(() => app.VaultKeyPhrase()) ?? "";
            var share = org.ShareByPhrase(phrase);
            var shared = new HashSet<string>(share?.Members ?? []);
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            if (org.Members.Count == 0) body.Children.Add(InfoCaption(s["org.members_none", ""]));
            foreach (var member in org.Members)
            {
                var label = member.Name.Length > 0 ? member.Name + " · " + member.Email : member.Email;
                if (member.Status == "invited") label += " — " + s["org.member_invited", "초대 대기"];
                var box = new CheckBox
                {
                    Content = new TextBlock { Text = label, TextTrimming = TextTrimming.CharacterEllipsis },
                    IsChecked = shared.Contains(member.Email), IsEnabled = org.IsAdmin,
                    Margin = new Thickness(0, 0, 0, 4),
                };
                box.Click += (_, _) =>
                {
                    var next = new HashSet<string>(shared);
                    if (box.IsChecked == true) next.Add(member.Email);
                    else next.Remove(member.Email);
                    error.Visibility = Visibility.Collapsed;
                    try
                    {
                        app.OrgPushShare(next.ToArray());
                        shared = next;
                    }
                    catch (Exception ex)
                    {
                        box.IsChecked = shared.Contains(member.Email);
                        ShowError(error, ex.Message);
                    }
                };
                body.Children.Add(box);
            }
            body.Children.Add(error);
            if (org.IsAdmin && share != null)
            {
                var stop = new Button
                {
                    Content = s["org.share_forget", "조직과 공유 멈추기"], Padding = new Thickness(10, 3, 10, 3),
                    HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 6, 0, 0),
                };
                stop.Click += (_, _) =>
                {
                    if (MessageBox.Show(_owner, s["org.share_forget_confirm", "이 스페이스를 조직 구성원과 더 이상 공유하지 않습니다."],
                            s["org.members_section", "조직 구성원"], MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                        return;
                    try
                    {
                        app.OrgForgetShare();
                        _left();
                    }
                    catch (Exception ex) { ShowError(error, ex.Message); }
                };
                body.Children.Add(stop);
            }
            body.Children.Add(InfoCaption(s["org.members_help", ""]));
            return this;
        }
    }

    // ------------------------------------------------------------------ closure holders

    // The join-request answer's state; the two holders differ only in the window's field name.
    private abstract class JoinAnswerFields
    {
        public QuanotroApp app = null!;
        public JoinRequestFfi req = null!;
        public string? vaultId;
        public Window win = null!;
        public PasswordBox pw = null!;
        public Button deny = null!;
        public Button approve = null!;
        public TextBlock error = null!;
        public TextBlock busyLine = null!;
        public bool busy;
        public bool answered;
        public bool refused;
    }

    private sealed partial class JoinRequestAnswer : JoinAnswerFields
    {
        public MainWindow main = null!;
    }

    private sealed partial class JoinRequestPrompt : JoinAnswerFields
    {
        public MainWindow main = null!;
    }

    private sealed partial class UsersSection
    {
        /// <summary>The organisation roster, for an owner whose space belongs to an org account.</summary>
        internal void RenderOrg()
        {
            orgBody.Children.Clear();
            var org = window.OrgInfoForVault(vaultId);
            orgSection.Visibility = isOwner && org != null ? Visibility.Visible : Visibility.Collapsed;
            if (org == null || !isOwner) return;
            new OrgRosterList(window.TopWindow(), vaultId, RenderUsers).Build(orgBody, s, app, org);
        }

        /// <summary>After a grant write: the organisation and the list are read again.</summary>
        internal void ReloadAll()
        {
            window.OrgReload();
            RenderUsers();
        }
    }

    private sealed partial class VaultUsersPanel
    {
        /// <summary>After a grant write: the organisation, the security state and the list are read again.</summary>
        internal void ReloadAll()
        {
            main.OrgReload();
            _ = main.RefreshSecurity(session.VaultId);
            Rebuild();
        }

        /// <summary>Shares this space with one org member, or stops: the share's member list is pushed whole.</summary>
        internal void ToggleShareMember(OrgMember member, CheckBox box, TextBlock error)
        {
            error.Visibility = Visibility.Collapsed;
            var members = SharedMemberEmails();
            members.Remove(member.Email);
            if (box.IsChecked == true) members.Add(member.Email);
            try
            {
                app.OrgPushShare(members.ToArray());
                main.OrgReload();
            }
            catch (Exception ex)
            {
                box.IsChecked = !box.IsChecked;
                ShowError(error, main.ErrorText(ex));
            }
        }
    }
}
