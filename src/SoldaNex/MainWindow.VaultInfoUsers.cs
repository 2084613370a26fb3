/*
 * Builds the vault information page's Members and Sync sections, and the dialog that edits one
 * member's role and folder grants. BuildUsersSection lists the vault's users together with their
 * trusted devices. It keeps its reload and organisation-render closures in fields, so events and
 * later calls can rebuild the lists in place. UserRow draws one member card, and its buttons lead
 * into password-signed actions that call reload when they finish. ShowUserEditDialog gathers a
 * role, a default grant and per-folder levels, then writes them as one signed snapshot, turning
 * Save into Retry when the failure can be retried. BuildSyncSection persists the LAN and internet
 * sync toggles and stores its status widgets in fields for later updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>
    /// Builds two sections. The organisation roster starts collapsed and only appears once
    /// renderOrg finds an account. The user list is rebuilt from scratch by the local DoReload
    /// closure each time it runs.
    /// </summary>
    private void BuildUsersSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var orgSection = InfoSection(root, s["org.members_section", "조직 구성원"]);
        var orgBody = new StackPanel();
        orgSection.Children.Add(orgBody);
        orgSection.Visibility = Visibility.Collapsed;
        var section = InfoSection(root, s["users.title", "사용자"]);
        var body = new StackPanel();
        section.Children.Add(body);
        var app = session.App;
        var isOwner = false;
        string? staleMessage = null;
        var device = DeviceApp;
        var vaultId = session.VaultId;
        // Clears and redraws the roster on every call. When there is no account it hides the
        // section instead of leaving stale rows. The roster's callback collapses the section,
        // refreshes everything and jumps to page 0.
        void renderOrg()
        {
            orgBody.Children.Clear();
            var my = OrgInfoForVault(vaultId);
            if (my is null) { orgSection.Visibility = Visibility.Collapsed; return; }
            _ = new OrgRosterList(TopWindow(), session.VaultId, () =>
            {
                orgSection.Visibility = Visibility.Collapsed;
                RefreshAll();
                ShowPage(0);
            }).Build(orgBody, s, app, my);
            orgSection.Visibility = Visibility.Visible;
        }
        // Stores both closures in fields, so later calls and events can redraw this page without
        // rebuilding the whole section.
        _viOrgRender = renderOrg;
        _viUsersReload = DoReload;
        // Unsubscribing before subscribing keeps exactly one handler attached, even when the
        // section is rebuilt many times.
        OrgChanged -= VaultInfoOrgChanged;
        OrgChanged += VaultInfoOrgChanged;
        // The user list is drawn first, then the roster from the organisation state known now;
        // reloading that state leads back into renderOrg through OrgChanged when it changed.
        DoReload();
        renderOrg();
        OrgReload();

        // Clears the body and redraws every block in order: the pending owner requests, then the
        // folder grants, then one card per user. Cards and dialogs pass this closure back in as
        // their reload callback.
        void DoReload()
        {
            body.Children.Clear();
            // Whether this user owns the space is read again on every reload: roles change.
            isOwner = SafeBool(() => CanAdminister(app.VaultUsers()));
            if (isOwner)
            {
                var canRevoke = false;
                // If the revoke check fails, the error is only logged and canRevoke stays false,
                // so the handoff block still renders.
                try { canRevoke = SecurityFor(vaultId)?.IsOwnerCopy == true; } catch (Exception ex) { Log(ex.Message); }
                BuildPendingHandoff(body, device, vaultId, session.App, AutoSaveCapacity(session.App), canRevoke, DoReload);
                BuildPendingAccess(body, session.App, AutoSaveCapacity(session.App), DoReload);
            }
            UserFfi[] list;
            DeviceTrustFfi[] trust;
            // If the user list cannot be loaded, the reload stops after showing an error. Any
            // pending blocks already added remain on screen.
            try { list = app.VaultUsers(); }
            catch (Exception ex) { Error(s["users.load_failed", "불러오기 실패", ("error", ex.Message)], info: true); return; }
            // If device trust fails to load, it becomes an empty array. Each card then falls back
            // to the plain device list taken from the user record.
            try { trust = app.VaultDevicesTrust(); }
            catch { trust = []; }
            var folders = FloatFolders(body);
            // The empty-vault note appears only when neither the pending blocks nor FloatFolders
            // added anything to the body.
            if (body.Children.Count == 0)
                body.Children.Add(InfoNote(s["vault_users.empty", "", ("path", SafeStr(() => app.VaultPath()) ?? session.Path)]));
            // Sorts the current user first, then owners, then everyone else by display name,
            // ignoring case. The current user's key is the empty string, which never matters
            // because the first key already puts that user ahead.
            foreach (var user in list.OrderByDescending(u => u.isMe ? 1 : 0)
                                            .ThenByDescending(u => u.role == "owner" ? 1 : 0)
                                            .ThenBy(u => u.isMe ? "" : (u.name.Length > 0 ? u.name : u.email).ToLowerInvariant(),
                                                        StringComparer.OrdinalIgnoreCase))
            {
                body.Children.Add(UserRow(vaultId, user, isOwner, folders, trust, null!, DoReload, () => DoReload()));
            }
        }
    }

    /// <summary>
    /// Forwards organisation changes to whichever render closure was stored last. It does nothing
    /// if the section has never been built.
    /// </summary>
    private void VaultInfoOrgChanged() => _viOrgRender?.Invoke();

    /// <summary>
    /// Builds one bordered member card with three parts. A header shows the name, the role label
    /// and a badge when the user is the current user. Below it come the email, the devices, a grant
    /// summary, and, for owners only, the edit and remove actions.
    /// </summary>
    private UIElement UserRow(string vaultId, UserFfi user, bool isOwner, GrantFolders folders, DeviceTrustFfi[] trust,
                              TextBlock error, Action reload, Action afterGrantWrite)
    {
        var s = Strings;
        var panel = new StackPanel();
        var header = new DockPanel { LastChildFill = true, Margin = new Thickness(0, 0, 0, 2) };
        var roleText = new TextBlock
        { Text = s[RoleLabelKey(user.role), user.role], Foreground = Brushes.Gray,
            Margin = new Thickness(6, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
        DockPanel.SetDock(roleText, Dock.Right);
        header.Children.Add(roleText);
        var name = new StackPanel { Orientation = Orientation.Horizontal };
        name.Children.Add(new TextBlock
        {
            Text = string.IsNullOrEmpty(user.name) ? user.email : user.name,
            FontWeight = FontWeights.SemiBold,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        });
        if (user.isMe) name.Children.Add(Pill(s["users.me", "이 기기"]));
        header.Children.Add(name);
        panel.Children.Add(header);
        panel.Children.Add(new TextBlock
        {
            Text = user.email, FontSize = 11,
            Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis,
        });
        // Trust entries are matched to this user by exact email. Each match becomes its own device
        // line with a trust-status badge.
        var mine = trust.Where(d => d.email == user.email).ToList();
        if (mine.Count > 0)
        {
            foreach (var device in mine)
            {
                var line = new DockPanel { Margin = new Thickness(0, 3, 0, 0) };
                // A device counts as this device only when the user record lists the same device
                // id with isThisDevice set. That device gets no remove button, so the running
                // device cannot remove itself.
                var isThisDevice = user.devices.Any(d => d.deviceId == device.deviceId && d.isThisDevice);
                if (isOwner && !device.revoked && !isThisDevice)
                {
                    var rm = new Button
                    {
                        Content = s["security.device_remove", "내보내기"],
                        FontSize = 11,
                        Padding = new Thickness(8, 1, 8, 1),
                        Foreground = Brushes.Firebrick,
                    };
                    // The remove handler captures this device, so each button acts on its own
                    // line's device id.
                    var target = device;
                    rm.Click += (_, _) =>
                    {
                        // The dialog text falls back to the device id when the device has no name.
                        // The line below uses the same fallback.
                        var shown = target.name.Length == 0 ? target.deviceId : target.name;
                        ShowSignedActionDialog(
                            s["security.device_remove", "내보내기"],
                            s["security.device_remove_body", "", ("device", shown)],
                            s["security.device_remove", "내보내기"],
                            async pw =>
                            {
                                // The password entered in the signed-action dialog signs the
                                // removal. The card list is rebuilt only after SecurityAction
                                // completes.
                                await SecurityAction(vaultId,
                                    d => d.VaultRemoveDevice(target.deviceId, pw));
                                reload();
                            },
                            destructive: true);
                    };
                    DockPanel.SetDock(rm, Dock.Right);
                    line.Children.Add(rm);
                }
                var detail = new WrapPanel();
                detail.Children.Add(new TextBlock
                {
                    Text = (device.name.Length == 0 ? device.deviceId : device.name) + " ("
                        + PlatformLabel(device.platform) + ")",
                    FontSize = 11,
                    VerticalAlignment = VerticalAlignment.Center,
                });
                if (isThisDevice)
                    detail.Children.Add(new TextBlock
                    {
                        Text = " · " + s["security.this_device", "이 기기"],
                        FontSize = 11,
                        Foreground = Brushes.Gray,
                        VerticalAlignment = VerticalAlignment.Center,
                    });
                // The badge text comes from SecurityRules.DeviceLabelKey for this trust entry,
                // with an empty default.
                detail.Children.Add(Pill(s[SecurityRules.DeviceLabelKey(device), ""]));
                line.Children.Add(detail);
                panel.Children.Add(line);
            }
        }
        else if (user.devices.Length > 0)
        {
            // This fallback is used when no trust entries match the user. It joins the user
            // record's devices into one comma-separated line with their platform labels.
            panel.Children.Add(new TextBlock
            {
                Text = s["users.devices", "기기"] + " "
                    + string.Join(", ", user.devices.Select(d => d.name + " (" + PlatformLabel(d.platform) + ")")),
                FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 2, 0, 0)
            });
        }

        // Folder-grant summary: owner rows get a note instead.
        if (user.role == "owner")
            panel.Children.Add(new TextBlock
            {
                Text = s["users.grants_owner_note", "소유자는 모든 섹션을 사용합니다."],
                FontSize = 11,
                Foreground = Brushes.Gray,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 4, 0, 0),
            });
        else if (isOwner && folders.Rows.Count > 0)
        {
            // The summary is shown only to owners, and only when there are folder rows. A null
            // summary adds no line at all.
            var summary = GrantSummary(user, folders);
            if (summary is not null)
                panel.Children.Add(new TextBlock
                {
                    Text = s["users.grants", "폴더 권한"] + ": " + summary,
                    FontSize = 11,
                    Foreground = Brushes.Gray,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 4, 0, 0),
                });
        }

        if (isOwner)
        {
            var actions = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 8, 0, 0)
            };
            var edit = new Button
            {
                Content = s["security.edit_user", "역할·권한 편집…"],
                Padding = new Thickness(10, 3, 10, 3)
            };
            // Edit opens the modal dialog. afterGrantWrite runs only if the dialog reports a
            // write, but reload runs in every case, so a cancelled dialog also refreshes the card.
            edit.Click += (_, _) =>
            {
                if (ShowUserEditDialog(vaultId, user, folders)) afterGrantWrite();
                reload();
            };
            actions.Children.Add(edit);
            // The current user gets no remove button, so an owner cannot remove their own account
            // from this card.
            if (!user.isMe)
            {
                var removeBtn = new Button
                {
                    Content = s["users.remove", "내보내기"],
                    Padding = new Thickness(10, 3, 10, 3),
                    Margin = new Thickness(8, 0, 0, 0),
                    Foreground = Brushes.Firebrick,
                };
                removeBtn.Click += (_, _) =>
                {
                    // The name shown in the confirmation falls back to the email, the same
                    // fallback the header uses.
                    var header = string.IsNullOrEmpty(user.name) ? user.email : user.name;
                    ShowSignedActionDialog(
                        s["users.remove", "내보내기"],
                        s["security.user_remove_body", "", ("name", header)],
                        s["users.remove", "내보내기"],
                        async pw =>
                        {
                            // Removal is signed with the vault password entered in the dialog, and
                            // the list reloads after the await finishes.
                            await SecurityAction(vaultId,
                                d => d.VaultRemoveUserSigned(user.email, pw));
                            reload();
                        },
                        destructive: true);
                };
                actions.Children.Add(removeBtn);
            }
            panel.Children.Add(actions);
        }
        return new Border
        {
            BorderBrush = new SolidColorBrush(Color.FromRgb(0xE0, 0xDE, 0xD9)),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(10),
            Margin = new Thickness(0, 0, 0, 6),
            Child = panel,
        };
    }

    /// <summary>
    /// Small rounded badge used for the current-user marker and the device trust status.
    /// </summary>
    private static Border Pill(string text) => new()
    {
        Background = new SolidColorBrush(Color.FromRgb(0xEB, 0xE9, 0xE4)),
        CornerRadius = new CornerRadius(8),
        Padding = new Thickness(6, 1, 6, 1),
        Margin = new Thickness(6, 0, 0, 0),
        VerticalAlignment = VerticalAlignment.Center,
        Child = new TextBlock { Text = text, FontSize = 10 },
    };

    /// <summary>One-line summary of a member's folder grants.</summary>
    private string? GrantSummary(UserFfi user, GrantFolders folders)
    {
        // Builds a comma-separated list: the default grant comes first, then one entry per named
        // folder. It returns null when there is nothing to show.
        var s = Strings;
        // Folder rows can repeat an id. Grouping keeps the first row's name for each id, so
        // ToDictionary never meets a duplicate key.
        var names = folders.Rows.GroupBy(r => r.Id)
            .ToDictionary(g => g.Key, g => g.First().Name);
        var parts = new List<string>();
        // An empty default grant adds nothing. Level labels come from keys of the form
        // users.grant_ plus the level, and the raw level is the fallback text.
        if (user.defaultGrant.Length > 0)
            parts.Add(s["users.grant_default", "전체 기본 권한"] + " "
                + s["users.grant_" + user.defaultGrant, user.defaultGrant]);
        foreach (var grant in user.grants)
        {
            // The wildcard section is skipped. Grants for ids missing from the folder rows are
            // also dropped silently. For example, with default read and grants on * and a folder
            // named Notes set to write, the result is the default label with read, followed by
            // Notes with write.
            if (grant.sectionId == "*") continue;
            if (names.TryGetValue(grant.sectionId, out var name))
                parts.Add(name + " " + s["users.grant_" + grant.level, grant.level]);
        }
        return parts.Count == 0 ? null : string.Join(", ", parts);
    }

    /// <summary>
    /// Edit a member's role and folder grants in one dialog, saved as one
    /// signed snapshot. Returns whether anything was written.
    /// </summary>
    private bool ShowUserEditDialog(string vaultId, UserFfi user, GrantFolders folders)
    {
        // The dialog edits copies of the user's values. levels and defaultGrant are changed by the
        // grants accordion and compared against the initial values to decide whether Save has
        // anything to do.
        var s = Strings;
        var win = NewModal(
            s["security.edit_title", "{name} 님의 역할과 권한",
                ("name", string.IsNullOrEmpty(user.name) ? user.email : user.name)],
            480);
        var outer = new StackPanel { Margin = new Thickness(20) };
        var scrolled = new StackPanel();
        outer.Children.Add(new ScrollViewer
        {
            Content = scrolled,
            MaxHeight = 420,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Margin = new Thickness(0, 0, 0, 10),
        });

        // The initial level of each folder row comes from SectionLevel. Folder rows can repeat an
        // id, so they are grouped first, as in GrantSummary.
        var initialLevels = folders.Rows.GroupBy(r => r.Id).ToDictionary(g => g.Key, g => SectionLevel(user, g.Key));
        var levels = new Dictionary<string, string>(initialLevels);
        var role = user.role;
        var defaultGrant = user.defaultGrant;

        var roleRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(0, 0, 0, 8),
        };
        var owner = new RadioButton
        {
            Content = s["users.role_owner", "소유자"],
            GroupName = "edit-role",
            IsChecked = role == "owner",
            Margin = new Thickness(0, 0, 16, 0),
        };
        var part = new RadioButton
        {
            Content = s["users.role_participant", "참여자"],
            GroupName = "edit-role",
            IsChecked = role != "owner",
        };
        roleRow.Children.Add(owner);
        roleRow.Children.Add(part);
        scrolled.Children.Add(roleRow);

        var grantsHost = new StackPanel();
        scrolled.Children.Add(grantsHost);

        // Choosing owner locks the grants, because owners use every section. Toggling either radio
        // button enables or disables the grants host.
        bool locked() => owner.IsChecked == true;
        void anyToggle(object sender, RoutedEventArgs e) => grantsHost.IsEnabled = !locked();
        // Called once before the dialog opens. If the owner button is checked at that moment, the
        // grants host is left empty.
        void renderGrants()
        {
            grantsHost.Children.Clear();
            if (!locked())
                grantsHost.Children.Add(BuildGrantsAccordion(user, folders, levels, defaultGrant,
                    d => defaultGrant = d));
        }

        // The signing note, the password field, and the hidden progress and error captions sit
        // below the scroll area, so they stay visible while the grants scroll.
        outer.Children.Add(InfoCaption(s["security.sign_note", ""]));
        outer.Children.Add(new TextBlock
        {
            Text = s["security.space_password_field", "스페이스 비밀번호"],
            Margin = new Thickness(0, 0, 0, 4),
        });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
        outer.Children.Add(pw);
        var progress = InfoCaption(s["security.signing", "서명하는 중…"]);
        progress.Visibility = Visibility.Collapsed;
        outer.Children.Add(progress);
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        outer.Children.Add(error);

        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        var cancel = new Button
        {
            Content = s["common.cancel", "취소"],
            Padding = new Thickness(14, 4, 14, 4),
            Margin = new Thickness(0, 0, 8, 0),
            IsCancel = true,
        };
        var save = new Button
        {
            Content = s["security.save", "저장"],
            Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true,
            IsEnabled = false,
        };
        buttons.Children.Add(cancel);
        buttons.Children.Add(save);
        outer.Children.Add(buttons);
        win.Content = outer;

        var busy = false;
        // wrote is what the dialog returns. pendingAdmin holds a retry action chosen from the last
        // failure, and while it is set Save runs that action instead of a new write.
        var wrote = false;
        (string label, Action run)? pendingAdmin = null;

        owner.Checked += anyToggle;
        part.Checked += anyToggle;
        renderGrants();

        // A pending retry always counts as a change. With owner chosen, the dialog is unchanged
        // only if the user was already an owner, and demoting an owner always counts as a change.
        // Otherwise the default is compared with empty treated as write, and each folder is
        // compared with a missing initial level treated as none. For example, an initial default
        // of empty and a chosen default of write counts as unchanged.
        bool unchanged()
        {
            if (pendingAdmin is not null) return false;
            if (locked()) return user.role == "owner";
            if (user.role == "owner") return false;
            if (defaultGrant != (user.defaultGrant.Length == 0 ? "write" : user.defaultGrant)) return false;
            return levels.All(kv => (initialLevels.GetValueOrDefault(kv.Key) ?? "none") == kv.Value);
        }

        // Save needs three things: no write in progress, a change, and a non-empty password. This
        // is re-evaluated whenever the password text changes.
        void revalidate() => save.IsEnabled = !busy && !unchanged() && pw.Password.Length > 0;
        pw.PasswordChanged += (_, _) => revalidate();

        cancel.Click += (_, _) => win.Close();
        save.Click += async (_, _) =>
        {
            // busy blocks closing the window and disables Save while the background work runs.
            busy = true;
            save.IsEnabled = false;
            progress.Visibility = Visibility.Visible;
            error.Visibility = Visibility.Collapsed;
            string? failure = null;
            // The password and the role are read on the UI thread before Task.Run, because the
            // background lambda uses only these copies.
            var vaultPw = pw.Password;
            var ownerChosen = locked();
            await Task.Run(() =>
            {
                try
                {
                    if (pendingAdmin is { } admin)
                    {
                        admin.run();
                        return;
                    }
                    // Only two roles are written: owner, or write for a participant. An owner's
                    // snapshot carries no per-folder grants. A participant's snapshot lists only
                    // the folders whose level differs from the chosen default.
                    var chosen = ownerChosen ? "owner" : "write";
                    var grantList = chosen == "owner"
                        ? Array.Empty<SectionGrantFfi>()
                        : folders.Rows.ToList()
                            .Where(r => levels[r.Id] != defaultGrant)
                            .Select(r => new SectionGrantFfi(r.Id, levels[r.Id])).ToArray();
                    // Returns without calling the device when the role, the effective default and
                    // the grant list all match the stored user. The dialog still treats this as a
                    // success.
                    if (chosen == user.role
                        && (chosen == "owner" || defaultGrant == (user.defaultGrant.Length == 0 ? "write" : user.defaultGrant))
                        && SameGrants(grantList, user.grants))
                        return;
                    // The whole role and grant set goes out as signed writes, signed with the vault
                    // password.
                    WriteUserSpec(vaultId, user, chosen, defaultGrant, grantList, vaultPw);
                }
                catch (Exception ex) { failure = ErrorText(ex); }
            });
            busy = false;
            progress.Visibility = Visibility.Collapsed;
            if (failure is null)
            {
                wrote = true;
                // Resets the baseline to the values just saved, so the unchanged check compares
                // against the new state. Any exception other than the two excluded ones is only
                // logged.
                try { initialLevels = folders.Rows.GroupBy(r => r.Id).ToDictionary(g => g.Key, g => levels[g.Key]); }
                catch (Exception roll) when (roll is not NullReferenceException and not OutOfMemoryException)
                { Log("recording grant edit: " + roll.Message); }
            }
            // Flushed after every attempt, whether it succeeded or failed.
            FlushPendingApprovalRetry(vaultId);
            // The password is cleared after every attempt, so each retry must be signed with the
            // password typed again.
            pw.Clear();
            if (failure is null) win.Close();
            else
            {
                error.Text = failure;
                error.Visibility = Visibility.Visible;
                if (pendingAdmin is not null)
                {
                    // Save is relabelled as retry. Because the password was just cleared, Save
                    // stays disabled until the password is typed again, and the pending action
                    // then counts as a change.
                    save.Content = s["security.retry", "다시 시도"];
                    save.IsEnabled = pw.Password.Length > 0;
                }
            }
        };

        win.Closing += (_, e) =>
        {
            // Closing is refused while a write is in progress, unless a write has already
            // succeeded.
            if (busy && !wrote) e.Cancel = true;
        };

        // ShowDialog blocks until the window closes, so wrote reflects every save made while the
        // dialog was open.
        win.ShowDialog();
        return wrote;
    }

    /// <summary>
    /// The main app's session reuses the shared settings object. Any other session gets a new
    /// AppSettings built on its own app for each call.
    /// </summary>
    private AppSettings SettingsFor(VaultSession session)
        => ReferenceEquals(session.App, _app) ? _settings : new AppSettings(session.App);

    /// <summary>
    /// Builds the account row, the LAN and internet toggles with their captions, the status rows
    /// and the LAN device list. Widgets that need later updates are stored in fields.
    /// </summary>
    private void BuildSyncSection(StackPanel root, VaultSession session)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.tab_sync", "동기화"]);
        var settings = SettingsFor(session);

        BuildAccountRow(section, session);

        var lan = new CheckBox
        {
            Content = s["settings.sync_lan", "LAN 동기화"],
            FontWeight = FontWeights.SemiBold,
            IsChecked = settings.GetBool("sync_lan_enabled", false)
        };
        section.Children.Add(lan);
        section.Children.Add(InfoCaption(s["settings.sync_lan_desc", ""]));

        var wan = new CheckBox
        {
            Content = s["settings.sync_wan", "인터넷 동기화"],
            FontWeight = FontWeights.SemiBold,
            IsChecked = settings.GetBool("sync_wan_enabled", false),
            Margin = new Thickness(0, 6, 0, 0)
        };
        section.Children.Add(wan);
        section.Children.Add(InfoCaption(s["settings.sync_wan_desc", ""]));
        var proHint = InfoCaption(s["settings.pro_locked_hint", ""]);
        section.Children.Add(proHint);
        // Internet sync can be turned on only when Pro is active, and the hint shows whenever it
        // is not. The closure is stored so the gate can be re-run later.
        void gate()
        {
            var pro = ProActive();
            wan.IsEnabled = pro;
            proHint.Visibility = pro ? Visibility.Collapsed : Visibility.Visible;
        }
        gate();
        _viProGate = gate;

        var wanRows = new StackPanel
        {
            Margin = new Thickness(0, 4, 0, 10)
        };
        // The internet and host-link status rows are kept in fields, and the block holding them is
        // shown only while internet sync is checked.
        _viWanStatus = StatusRow(wanRows, s["settings.sync_wan_status", "인터넷 상태"]);
        _viHostLinkStatus = StatusRow(wanRows, s["settings.sync_host_link_status", "자체 호스트 상태"]);
        _viWanRows = wanRows;
        wanRows.Visibility = (wan.IsChecked ?? false)
            ? Visibility.Visible : Visibility.Collapsed;
        section.Children.Add(wanRows);

        var statusRow = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(0, 4, 0, 8)
        };
        statusRow.Children.Add(new TextBlock
        {
            Text = s["settings.sync_status", "상태"] + ": ",
            Foreground = InfoMuted
        });
        _viSyncStatus = new TextBlock { Foreground = InfoMuted, Text = "…", TextWrapping = TextWrapping.Wrap };
        statusRow.Children.Add(_viSyncStatus);
        _viStatusRow = statusRow;
        // The row follows the saved LAN switch from the start (RefreshVaultInfoSync applies it).
        _viLanOn = settings.GetBool("sync_lan_enabled", false);
        section.Children.Add(statusRow);

        var lanBlock = new StackPanel();
        section.Children.Add(lanBlock);

        lanBlock.Children.Add(new TextBlock
        {
            Text = s["settings.sync_devices", "기기"],
            FontWeight = FontWeights.SemiBold,
            Margin = new Thickness(0, 0, 0, 4)
        });
        _viDevices = new StackPanel();
        lanBlock.Children.Add(_viDevices);
        _viNoDevices = InfoCaption(s["settings.sync_no_devices", "발견된 기기가 없습니다."]);
        lanBlock.Children.Add(_viNoDevices);

        var offHint = InfoCaption(s["settings.sync_off_hint", ""]);
        section.Children.Add(offHint);

        // The LAN device list and the off hint are shown alternately, based on the LAN checkbox.
        void applyState()
        {
            var lanOn = lan.IsChecked ?? false;
            lanBlock.Visibility = lanOn ? Visibility.Visible : Visibility.Collapsed;
            offHint.Visibility = lanOn ? Visibility.Collapsed : Visibility.Visible;
        }

        applyState();

        lan.Click += (_, _) =>
        {
            // The new LAN state is saved first, then applied to the session's sync engine. A
            // refresh is then queued.
            var on = lan.IsChecked ?? true;
            settings.SetBool("sync_lan_enabled", on);
            try { ApplyLanSync(session, on); }
            catch (Exception ex) { Error(ErrorText(ex)); }
            applyState();
            _ = Runner.RunAsync(RefreshAll);
        };
        wan.Click += (_, _) =>
        {
            var on = wan.IsChecked ?? false;
            // Turning internet sync on needs confirmation. If the user declines, the box is
            // unchecked and nothing is saved.
            if (on && ConfirmProEnable() != true)
            {
                wan.IsChecked = false;
                return;
            }
            settings.SetBool("sync_wan_enabled", on);
            wanRows.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            // After the setting is saved and the rows are shown or hidden, internet sync is
            // reconfigured through the runner without waiting for it.
            _ = Runner.RunAsync(() => WanReconfigure(session, settings));
        };
    }
}
