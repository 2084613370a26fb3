/*
 * Builds the owner-facing members UI for a shared space and the space's sync settings section.
 * UserRow draws one member card from a UserFfi, the device-trust list and the folder grants, and
 * its buttons open either a password-signed removal through ShowSignedActionDialog or
 * ShowUserEditDialog. ShowUserEditDialog keeps a working copy of per-folder levels and a role,
 * compares them with the values captured when it opened, and writes the differences through
 * SecurityAction using the typed space password. BuildSyncSection creates the LAN and internet
 * switches, gates them on the Pro status read by ProEntitled, and stores its status text blocks in
 * the window's _vi fields, which RefreshSyncPanel and ApplyStatusVisibility then update.
 */
using Microsoft.Web.WebView2.Core;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
	// One member card: name, role, devices, folder grants and — for an owner — the edit and remove actions.
	UIElement UserRow(string vaultId, UserFfi user, bool isOwner, GrantFolders folders, DeviceTrustFfi[] trust, TextBlock error, Action reload, Action afterGrantWrite)
	{
		var s = Strings;
		var body = new StackPanel();
		var head = new DockPanel { LastChildFill = true, Margin = new Thickness(0, 0, 0, 2) };
		// The role label is docked right and added before the names panel, so with LastChildFill
		// the names take whatever width remains and trim with an ellipsis.
		var roleLabel = new TextBlock { Text = s[RoleLabelKey(user.role), user.role], Foreground = Brushes.Gray, Margin = new Thickness(6, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
		DockPanel.SetDock(roleLabel, Dock.Right);
		head.Children.Add(roleLabel);
		var names = new StackPanel { Orientation = Orientation.Horizontal };
		// A member with an empty name is shown by email.
		names.Children.Add(new TextBlock { Text = string.IsNullOrEmpty(user.name) ? user.email : user.name, FontWeight = FontWeights.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center });
		if (user.isMe) { names.Children.Add(Pill(s["users.me", "이 기기"])); }
		head.Children.Add(names);
		body.Children.Add(head);
		body.Children.Add(new TextBlock { Text = user.email, FontSize = 11, Foreground = Brushes.Gray, TextTrimming = TextTrimming.CharacterEllipsis });

		// Devices come from the trust list matched by email; only when that list has none for this
		// member does the plain device summary from user.devices appear instead.
		var devices = trust.Where(d => d.email == user.email).ToList();
		if (devices.Count > 0)
		{
			foreach (var device in devices)
			{
				var line = new DockPanel { Margin = new Thickness(0, 3, 0, 0) };
				// The trust entry carries no this-device flag, so it is looked up in the member's
				// own device list by deviceId.
				var isThisDevice = user.devices.Any(d => d.deviceId == device.deviceId && d.isThisDevice);
				// The remove button appears only for an owner viewing the card, on a device that
				// is not revoked and is not the one running this window.
				if (isOwner && !device.revoked && !isThisDevice)
				{
					var remove = new Button { Content = s["security.device_remove", "내보내기"], FontSize = 11, Padding = new Thickness(8, 1, 8, 1), Foreground = Brushes.Firebrick };
					var target = device;
					remove.Click += (_, _) =>
					{
						var label = target.name.Length == 0 ? target.deviceId : target.name;
						// The dialog collects the password and passes it to the callback, which
						// removes the device and then reloads the list so the card reflects the
						// result.
						ShowSignedActionDialog(s["security.device_remove", "내보내기"], s["security.device_remove_body", "", ("device", label)], s["security.device_remove", "내보내기"], async pw =>
						{
							await SecurityAction(vaultId, d => d.VaultRemoveDevice(target.deviceId, pw));
							reload();
						}, true, null, null);
					};
					DockPanel.SetDock(remove, Dock.Right);
					line.Children.Add(remove);
				}
				var text = new WrapPanel();
				text.Children.Add(new TextBlock { Text = (device.name.Length == 0 ? device.deviceId : device.name) + " (" + PlatformLabel(device.platform) + ")", FontSize = 11, VerticalAlignment = VerticalAlignment.Center });
				if (isThisDevice)
				{
					text.Children.Add(new TextBlock { Text = " · " + s["security.this_device", "이 기기"], FontSize = 11, Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center });
				}
				text.Children.Add(Pill(s[SecurityRules.DeviceLabelKey(device), ""]));
				line.Children.Add(text);
				body.Children.Add(line);
			}
		}
		else if (user.devices.Length != 0)
		{
			body.Children.Add(new TextBlock
			{
				Text = s["users.devices", "기기"] + " " + string.Join(", ", user.devices.Select(d => d.name + " (" + PlatformLabel(d.platform) + ")")),
				FontSize = 11,
				Foreground = Brushes.Gray,
				TextWrapping = TextWrapping.Wrap,
				Margin = new Thickness(0, 2, 0, 0),
			});
		}

		// An owner's card shows only the all-sections note; grant details appear only for
		// participants, only to an owner viewer, and only when there are folders to describe.
		if (user.role == "owner")
		{
			body.Children.Add(new TextBlock { Text = s["users.grants_owner_note", "소유자는 모든 섹션을 사용합니다."], FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) });
		}
		else if (isOwner && folders.Rows.Count > 0)
		{
			var summary = GrantSummary(user, folders);
			if (summary != null)
			{
				body.Children.Add(new TextBlock { Text = s["users.grants", "폴더 권한"] + ": " + summary, FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) });
			}
		}

		if (isOwner)
		{
			var actions = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 0) };
			var edit = new Button { Content = s["security.edit_user", "역할·권한 편집…"], Padding = new Thickness(10, 3, 10, 3) };
			edit.Click += (_, _) =>
			{
				// The list reloads whether or not the dialog wrote anything, but afterGrantWrite
				// runs only when it reports a write.
				if (ShowUserEditDialog(vaultId, user, folders)) { afterGrantWrite(); }
				reload();
			};
			actions.Children.Add(edit);
			// No remove button is offered on the viewer's own card.
			if (!user.isMe)
			{
				var remove = new Button { Content = s["users.remove", "내보내기"], Padding = new Thickness(10, 3, 10, 3), Margin = new Thickness(8, 0, 0, 0), Foreground = Brushes.Firebrick };
				remove.Click += (_, _) =>
				{
					var name = string.IsNullOrEmpty(user.name) ? user.email : user.name;
					ShowSignedActionDialog(s["users.remove", "내보내기"], s["security.user_remove_body", "", ("name", name)], s["users.remove", "내보내기"], async pw =>
					{
						await SecurityAction(vaultId, d => d.VaultRemoveUserSigned(user.email, pw));
						reload();
					}, true, null, null);
				};
				actions.Children.Add(remove);
			}
			body.Children.Add(actions);
		}

		// Every card shares the same bordered, rounded frame with a small gap below it.
		return new Border
		{
			BorderBrush = new SolidColorBrush(Color.FromRgb(0xE0, 0xDE, 0xD9)),
			BorderThickness = new Thickness(1),
			CornerRadius = new CornerRadius(6),
			Padding = new Thickness(10),
			Margin = new Thickness(0, 0, 0, 6),
			Child = body,
		};
	}

	/// <summary>
	/// A small rounded tag placed to the right of a name or device line.
	/// </summary>
	static Border Pill(string text) => new Border
	{
		Background = new SolidColorBrush(Color.FromRgb(0xEB, 0xE9, 0xE4)),
		CornerRadius = new CornerRadius(8),
		Padding = new Thickness(6, 1, 6, 1),
		Margin = new Thickness(6, 0, 0, 0),
		VerticalAlignment = VerticalAlignment.Center,
		Child = new TextBlock { Text = text, FontSize = 10 },
	};

	// The default grant plus every per-folder grant on a folder that still exists; null when there is nothing to say.
	string? GrantSummary(UserFfi user, GrantFolders folders)
	{
		var s = Strings;
		// Grouping by Id keeps the first name for a repeated folder id, so duplicate rows do not
		// make ToDictionary throw.
		var names = folders.Rows.GroupBy(r => r.Id).ToDictionary(g => g.Key, g => g.First().Name);
		var parts = new List<string>();
		if (user.defaultGrant.Length > 0)
		{
			// The level's text key is built from the level value, and the raw value is shown when
			// no string exists for it.
			parts.Add(s["users.grant_default", "전체 기본 권한"] + " " + s["users.grant_" + user.defaultGrant, user.defaultGrant]);
		}
		foreach (var grant in user.grants)
		{
			// The wildcard section and grants on folders that are no longer in the list are left
			// out. For example, grants on "*", "a" and a missing "x" give just the entry for "a".
			if (grant.sectionId != "*" && names.TryGetValue(grant.sectionId, out var name))
			{
				parts.Add(name + " " + s["users.grant_" + grant.level, grant.level]);
			}
		}
		// An empty summary is null, so the caller adds no grants line at all.
		return parts.Count != 0 ? string.Join(", ", parts) : null;
	}

	// The signed dialog for one user's role and folder grants. Returns whether anything was written.
	bool ShowUserEditDialog(string vaultId, UserFfi user, GrantFolders folders)
	{
		var s = Strings;
		var name = string.IsNullOrEmpty(user.name) ? user.email : user.name;
		// The modal is 480 wide and titled with the member's name, or their email when the name is
		// empty.
		var win = NewModal(s["security.edit_title", "{name} 님의 역할과 권한", ("name", name)], 480);
		var root = new StackPanel { Margin = new Thickness(20) };

		var list = new StackPanel();
		root.Children.Add(new ScrollViewer { Content = list, MaxHeight = 420, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Margin = new Thickness(0, 0, 0, 10) });

		// What the screen said about the folders when it was drawn; used to find what this dialog changed.
		var initialLevels = folders.Rows.ToDictionary(r => r.Id, r =>
			user.grants.FirstOrDefault(g => g.sectionId == r.Id)?.level ?? user.defaultGrant);

		// The role is a radio, not a switch: it is exactly one of two values and they exclude each other.
		var rolePanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 8) };
		// levels is the editable copy; initialLevels stays as drawn so each save and each label
		// check can compare against it.
		var levels = new Dictionary<string, string>(initialLevels);
		var role = user.role;
		var defaultGrant = user.defaultGrant;
		var ownerRole = new RadioButton { Content = s["users.role_owner", "소유자"], GroupName = "edit-role", IsChecked = role == "owner", Margin = new Thickness(0, 0, 16, 0) };
		var participantRole = new RadioButton { Content = s["users.role_participant", "참여자"], GroupName = "edit-role", IsChecked = role != "owner" };
		rolePanel.Children.Add(ownerRole);
		rolePanel.Children.Add(participantRole);
		list.Children.Add(rolePanel);

		var grantsHost = new StackPanel();
		list.Children.Add(grantsHost);

		root.Children.Add(InfoCaption(s["security.sign_note"]));
		root.Children.Add(new TextBlock { Text = s["security.space_password_field", "스페이스 비밀번호"], Margin = new Thickness(0, 0, 0, 4) });
		var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
		root.Children.Add(pw);
		var progress = InfoCaption(s["security.signing", "서명하는 중…"]);
		progress.Visibility = Visibility.Collapsed;
		root.Children.Add(progress);
		var error = InfoCaption("", InfoError);
		error.Visibility = Visibility.Collapsed;
		root.Children.Add(error);

		var footer = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
		var cancel = new Button { Content = s["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
		// Save starts disabled and is enabled only once a password has been typed (see the
		// PasswordChanged handler below).
		var save = new Button { Content = s["security.save", "저장"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true, IsEnabled = false };
		footer.Children.Add(cancel);
		footer.Children.Add(save);
		root.Children.Add(footer);
		win.Content = root;

		// busy blocks closing and re-enabling Save during a write; wrote records that a write
		// succeeded.
		var busy = false;
		var wrote = false;

		void Refresh()
		{
			if (role == "owner") { FillGrantsOwner(grantsHost, wrote); }
			else { FillGrantsParticipant(grantsHost, folders, levels, defaultGrant); }
			// Example: a moved folder level or a changed role shows the save label; with neither,
			// and nothing written, the button reads done.
			save.Content = wrote || levels.Any(l => initialLevels.GetValueOrDefault(l.Key) != l.Value) || role != user.role
				? s["security.save"] : s["security.done"];
		}

		// Unlike the Save label, this check also counts a changed default grant.
		bool NotSaved() => !wrote
			&& (role != user.role || defaultGrant != user.defaultGrant || levels.Any(l => initialLevels.GetValueOrDefault(l.Key) != l.Value));

		void PickRole(string next)
		{
			// Setting IsChecked in code below raises Checked on the other radio; this guard makes
			// that echo a no-op because role has not changed yet.
			if (next == role) { return; }
			if (next == "owner")
			{
				// Promotion asks for confirmation only when coming from participant with nothing
				// written in this dialog session.
				if (role != "owner" && !wrote)
				{
					// Folders without their own level fall back to the default grant. Example:
					// three folders at editor, viewer and none give count 2 and lost 1.
					var count = folders.Rows.Count(r => levels.GetValueOrDefault(r.Id, defaultGrant) != "editor");
					var lost = folders.Rows.Count(r => levels.GetValueOrDefault(r.Id, defaultGrant) == "none");
					if (ConfirmGrant(s["security.role_owner_confirm_title"], s["security.role_owner_confirm_body", "", ("count", count.ToString())], lost) != true)
					{
						// A declined confirmation puts the radios back, and its Checked echo
						// returns at the guard above.
						ownerRole.IsChecked = false;
						participantRole.IsChecked = true;
						return;
					}
					// Promotion raises every folder in the working copy to editor.
					foreach (var r in folders.Rows) { levels[r.Id] = "editor"; }
				}
				role = "owner";
				// Clearing wrote makes NotSaved and the Save label treat the newly picked role as
				// a pending change.
				wrote = false;
				Refresh();
				return;
			}
			// owner → participant keeps the old per-folder settings as-is; the default grant applies only to folders never touched.
			role = "participant";
			wrote = false;
			Refresh();
		}
		participantRole.Checked += (_, _) => PickRole("participant");
		ownerRole.Checked += (_, _) => PickRole("owner");

		Refresh();
		// Save stays off while a write is running or the password is empty.
		pw.PasswordChanged += (_, _) => save.IsEnabled = !busy && pw.Password.Length > 0;
		cancel.Click += (_, _) => win.Close();
		save.Click += async (_, _) =>
		{
			// After a successful write this handler does nothing, and the close handler added
			// below takes the click instead.
			if (wrote) { return; }
			busy = true;
			save.IsEnabled = false;
			cancel.IsEnabled = false;
			// The role radios and grant rows are disabled so nothing changes while the write runs.
			foreach (UIElement c in list.Children) { c.IsEnabled = false; }
			error.Visibility = Visibility.Collapsed;
			progress.Visibility = Visibility.Visible;
			try
			{
				if (role == "owner")
				{
					// For an owner the grant writes run first and the role is set in a second
					// SecurityAction, all signed with the same password.
					var lines = SecurityRules.OwnerGrantWrites(user.email, folders.Rows, levels, initialLevels, []);
					await SecurityAction(vaultId, d =>
					{
						foreach (var (section, grantee, level) in lines) { d.VaultSetGrant(section, grantee, level, pw.Password); }
					});
					await SecurityAction(vaultId, d => d.VaultSetRoleSigned(user.email, SecurityRules.WireRole(role), pw.Password));
				}
				else
				{
					// For a participant one SecurityAction writes the default grant if it changed,
					// then the folder grants, then demotes the member if they were an owner.
					var lines = SecurityRules.ParticipantGrantWrites(user.email, folders.Rows, levels, [],
						defaultGrant != user.defaultGrant, defaultGrant);
					await SecurityAction(vaultId, d =>
					{
						if (defaultGrant != user.defaultGrant) { d.VaultSetDefaultGrant(user.email, SecurityRules.WireRole(defaultGrant), pw.Password); }
						foreach (var (section, grantee, level) in lines) { d.VaultSetGrant(section, grantee, level, pw.Password); }
						if (user.role == "owner") { d.VaultSetRoleSigned(user.email, "participant", pw.Password); }
					});
				}
				// On success the list stays disabled and the password box is hidden, so this
				// dialog cannot sign a second write.
				wrote = true;
				busy = false;
				Refresh();
				progress.Visibility = Visibility.Collapsed;
				pw.Visibility = Visibility.Collapsed;
				save.Content = s["security.done"];
				save.IsEnabled = true;
				// This extra handler runs alongside the first, which now returns at its wrote
				// check, so Save acts as a close button.
				save.Click += (_, _) => win.Close();
			}
			catch (Exception e)
			{
				// On failure the message is shown and the controls are restored, and Save is
				// re-enabled only if a password is still typed.
				busy = false;
				progress.Visibility = Visibility.Collapsed;
				error.Text = e.Message;
				error.Visibility = Visibility.Visible;
				save.IsEnabled = pw.Password.Length > 0;
				save.Content = s["security.save"];
				cancel.IsEnabled = true;
				foreach (UIElement c in list.Children) { c.IsEnabled = true; }
			}
		};
		// Closing the dialog does not write anything, so unsaved role and grant changes are confirmed before they are dropped.
		win.Closing += (_, e) =>
		{
			// A close during a write is refused, so the dialog cannot vanish halfway through the
			// signed calls.
			if (busy) { e.Cancel = true; }
			// If we were sitting behind a confirm dialog, put this one back rather than dropping the session with it.
			else if (win.Tag is Window parent && !parent.IsVisible) { e.Cancel = true; }
			else if (NotSaved()
				&& ConfirmGrant(s["common.discard_unsaved", "저장하지 않은 변경을 버릴까요?"],
					InfoDictionary.Format(s["security.role_unsaved", "이 스페이스에서 역할과 권한을 바꾸는 중이었습니다. 저장하지 않고 닫으면 그 변경은 반영되지 않습니다."], []),
					discard: true) != true)
			{ e.Cancel = true; }
		};
		// Size to content before centring, clamped to the work area and the window minimum.
		win.Loaded += (_, _) =>
		{
			// After the first render the dialog is centred again, now at its real size.
			win.ContentRendered += (_, _) => CenterOnParent();
			var area = SystemParameters.WorkArea;
			// The estimate sums to 720. With a 1040-high work area the height is min(1000,
			// max(MinHeight, 720)), which is 720 when MinHeight is smaller.
			var height = 40 + 16 + 48 + 480 + 16 + 120; // approx content + header + footer + chrome
			win.Height = Math.Min(area.Height - 40, Math.Max(win.MinHeight, height));
			CenterOnParent();
		};

		win.ShowDialog();
		// true only when a write completed during this dialog.
		return wrote;
	}


	// The settings store of the session's own app; the shell's own store when the session runs on the main app.
	AppSettings SettingsFor(VaultSession session) => ReferenceEquals(session.App, _app) ? _settings : new AppSettings(session.App);

	void BuildSyncSection(StackPanel root, VaultSession session)
	{
		var s = Strings;
		var box = InfoSection(root, s["settings.tab_sync", "동기화"]);
		// The checkboxes read and write this session's own settings store, not necessarily the
		// shell's.
		var settings = SettingsFor(session);
		BuildAccountRow(box, session);
		// Both switches start from stored values and read as off when the setting is absent.
		var lan = new CheckBox
		{
			Content = s["settings.sync_lan", "LAN 동기화"],
			FontWeight = FontWeights.SemiBold,
			IsChecked = settings.GetBool("sync_lan_enabled", false),
		};
		box.Children.Add(lan);
		box.Children.Add(InfoCaption(s["settings.sync_lan_desc"]));

		var wan = new CheckBox
		{
			Content = s["settings.sync_wan", "인터넷 동기화"],
			FontWeight = FontWeights.SemiBold,
			IsChecked = settings.GetBool("sync_wan_enabled", false),
			Margin = new Thickness(0, 6, 0, 0),
		};
		box.Children.Add(wan);
		box.Children.Add(InfoCaption(s["settings.sync_wan_desc"]));

		// Sync needs Pro: without it both switches are dimmed and a hint says why.
		var proHint = InfoCaption(s["settings.pro_locked_hint"]);
		box.Children.Add(proHint);
		void ProGate()
		{
			// locked is the inverse of entitlement; locked switches are disabled and dimmed to
			// 0.55 opacity, and the hint is shown.
			var locked = FfiCalls.Catch(() => !ProEntitled(session.App));
			(lan.IsEnabled, lan.Opacity) = (!locked, locked ? 0.55 : 1.0);
			(wan.IsEnabled, wan.Opacity) = (!locked, locked ? 0.55 : 1.0);
			proHint.Visibility = locked ? Visibility.Visible : Visibility.Collapsed;
		}
		ProGate();
		// The gate is kept in a field so it can be applied again without rebuilding the section.
		_viProGate = ProGate;

		// WAN rows — only shown while the toggle is on.
		var wanRows = new StackPanel { Margin = new Thickness(0, 4, 0, 10) };
		// Each row shows a label and returns its value block, which starts as an ellipsis until a
		// status is written into it.
		TextBlock MakeWanRow(string label)
		{
			var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 2, 0, 0) };
			row.Children.Add(new TextBlock { Text = label + ": ", Foreground = InfoMuted });
			var value = new TextBlock { Foreground = InfoMuted, Text = "…", TextWrapping = TextWrapping.Wrap };
			row.Children.Add(value);
			wanRows.Children.Add(row);
			return value;
		}
		_viWanStatus = MakeWanRow(s["settings.sync_wan_status", "인터넷 상태"]);
		_viHostLinkStatus = MakeWanRow(s["settings.sync_host_link_status", "자체 호스트 상태"]);
		_viWanRows = wanRows;
		// The internet rows start visible only if the internet switch is already on.
		wanRows.Visibility = wan.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
		box.Children.Add(wanRows);

		var statusRow = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal, Margin = new Thickness(0, 4, 0, 8) };
		statusRow.Children.Add(new TextBlock { Text = s["settings.sync_status", "상태"] + ": ", Foreground = InfoMuted });
		_viSyncStatus = new TextBlock { Foreground = InfoMuted, Text = "…", TextWrapping = TextWrapping.Wrap };
		statusRow.Children.Add(_viSyncStatus);
		_viStatusRow = statusRow;
		box.Children.Add(statusRow);

		// LAN-only device list.
		var lanBlock = new StackPanel();
		box.Children.Add(lanBlock);
		lanBlock.Children.Add(new TextBlock { Text = s["settings.sync_devices", "기기"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 0, 0, 4) });
		_viDevices = new StackPanel();
		lanBlock.Children.Add(_viDevices);
		_viNoDevices = InfoCaption(s["settings.sync_no_devices", "발견된 기기가 없습니다."]);
		lanBlock.Children.Add(_viNoDevices);

		var offHint = InfoCaption(s["settings.sync_off_hint"]);
		box.Children.Add(offHint);
		// The first refresh runs only after every _vi field above has been assigned.
		RefreshSyncPanel(session);

		lan.Click += (_, _) =>
		{
			// The setting is saved before StartSyncIfNeeded runs, so the start uses the new value.
			settings.SetBool("sync_lan_enabled", lan.IsChecked == true);
			StartSyncIfNeeded();
			RefreshSyncPanel(session);
		};
		wan.Click += (_, _) =>
		{
			// Internet sync needs Pro and a configured host; the switch is refused otherwise.
			var entitled = FfiCalls.Catch(() => ProEntitled(session.App));
			// Only turning the switch on is checked; turning it off always goes through.
			if (wan.IsChecked == true && !entitled)
			{
				wan.IsChecked = false;
				return;
			}
			// A missing host setting counts as empty, so the switch is refused without saving
			// anything.
			if (wan.IsChecked == true && (settings.Get(Settings.SyncHostBase) ?? "").Length == 0)
			{
				wan.IsChecked = false;
				return;
			}
			settings.SetBool("sync_wan_enabled", wan.IsChecked == true);
			StartSyncIfNeeded();
			RefreshSyncPanel(session);
		};
	}

	// The status row shows while LAN sync is on or the space's sync failed to start.
	void ApplyStatusVisibility(bool lanOn)
	{
		// The LAN state is remembered even before the status row exists.
		_viLanOn = lanOn;
		if (_viStatusRow is null) { return; }
		// A sync start error on the session whose information page is open also keeps the row
		// visible while LAN sync is off.
		var startFailed = _vaultInfoId is { } id && PageSession(id)?.SyncStartError is { Length: > 0 };
		_viStatusRow.Visibility = lanOn || startFailed ? Visibility.Visible : Visibility.Collapsed;
	}

	static bool ProEntitled(QuanotroApp app)
	{
		try
		{
			// A missing or null "entitled" field counts as not entitled, and a parse failure or
			// non-boolean value falls to the catch and also returns false.
			return JsonNode.Parse(app.ProStatus())?["entitled"]?.GetValue<bool>() ?? false;
		}
		catch
		{
			return false;
		}
	}
}
