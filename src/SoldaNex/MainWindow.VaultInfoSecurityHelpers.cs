/*
 * Nested helper classes for MainWindow that hold the state each group of event handlers shares:
 * the owner-signing panel, the space-password form, the integrity check and tidy, the info tabs,
 * the side-rail tiles and AI client approval. Most of them store the owning window and call back
 * into it, so the real work happens in MainWindow methods such as SecurityFor, SecurityAction,
 * RenderIntegrity and the dialog helpers. Core calls are passed as Action or Func delegates, which
 * lets the window run them against a space or on a worker thread. The integrity code compares its
 * stored gen with the window's _vaultInfoGen after every await, so results that arrive after the
 * info view was rebuilt are dropped.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using TextBox = System.Windows.Controls.TextBox;
using Button = System.Windows.Controls.Button;
using Panel = System.Windows.Controls.Panel;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using Brush = System.Windows.Media.Brush;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using DataObject = System.Windows.DataObject;
using MenuItem = System.Windows.Controls.MenuItem;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Claim passes the stored name, email and device name, plus the window's PlatformTag, to
    /// VaultClaimIdentityAsOwner on app, so all four fields must be set before Claim is called.
    /// </summary>
    private sealed class OwnerClaim
    {
        public uniffi.quanotro_ffi.QuanotroApp app;

        public string name;

        public string email;

        public string deviceName;

        internal void Claim()
        {
            this.app.VaultClaimIdentityAsOwner(this.name, this.email, this.deviceName, MainWindow.PlatformTag);
        }
    }

    /// <summary>
    /// Builds the owner-signing part of one space's info view into host and controls whether the
    /// password-change area in changeHost is shown; its buttons forward to owner dialogs and to
    /// owner.SecurityAction.
    /// </summary>
    private sealed class SecuritySection
    {
        public StackPanel host;

        public MainWindow owner;

        public string vaultId;

        public StackPanel changeHost;

        public ShellStrings s;

        public Func<string, Task> adoptPassword;

        internal void Render()
        {
            // Clearing host first lets Render run again after the security state changes without
            // leaving duplicate rows.
            this.host.Children.Clear();
            // The scope is passed by ref to AddSecurityButton and AddSecurityFingerprint, and its
            // section is set before the first of those calls.
            var a = default(MainWindow.SecuritySectionScope);
            SpaceSecurity? b = this.owner.SecurityFor(this.vaultId);
            // The change form follows IsOwnerCopy alone, and a null security result counts as
            // false, so it is set before the early return and stays right even when the section
            // itself is hidden.
            this.changeHost.Visibility = (b?.IsOwnerCopy == true ? Visibility.Visible : Visibility.Collapsed);
            // When there is no security data, or SectionShows rejects it, host is collapsed and
            // nothing is built.
            this.host.Visibility = (b != null && SecurityRules.SectionShows(b) ? Visibility.Visible : Visibility.Collapsed);
            if (b == null || !SecurityRules.SectionShows(b))
            {
                return;
            }
            a.section = MainWindow.InfoSection(this.host, this.s["security.section_title", "소유자 서명"]);
            // BannerKey returns null for banners that have no message, and then no caption is
            // added; otherwise the caption uses a fixed RGB brush.
            string? c = SecurityRules.BannerKey(b.Banner);
            if (c != null)
            {
                a.section.Children.Add(MainWindow.InfoCaption(this.s[c, ""], new SolidColorBrush(Color.FromRgb(200, 125, 42))));
            }
            // Only these two banner values get action buttons. OwnerConflict offers two ways out
            // (enter the space password, or override with this device's key), and
            // ParticipantConflict offers only repinning.
            switch (b.Banner)
            {
                case TrustBanner.OwnerConflict:
                    {
                        MainWindow.AddSecurityButton(this.s["security.adopt_button", "스페이스 비밀번호 입력"], new Action(this.AskSpacePassword), false, ref a);
                        MainWindow.AddSecurityButton(this.s["security.override_button", "이 기기의 비밀번호로 정하기"], new Action(this.OverrideOwnerKey), true, ref a);
                        break;
                    }
                case TrustBanner.ParticipantConflict:
                    {
                        MainWindow.AddSecurityButton(this.s["security.repin_button", "지문으로 다시 고정"], new Action(this.RepinOwnerKey), false, ref a);
                        break;
                    }
            }
            // The unpublished-key note and the review button appear only on the owner's copy while
            // its key is still unpublished.
            if (b.IsOwnerCopy && b.OwnerKeyUnpublished)
            {
                a.section.Children.Add(MainWindow.InfoCaption(this.s["security.unpublished_note", ""], null));
                MainWindow.AddSecurityButton(this.s["security.review_button", "소유자 서명 시작…"], new Action(this.ReviewOwnerKey), false, ref a);
            }
            // An empty fingerprint string skips its row. Non-owner copies also get a caption about
            // comparing the owner fingerprint.
            if (b.OwnerFingerprint.Length > 0)
            {
                MainWindow.AddSecurityFingerprint(this.s["security.owner_key_fingerprint", "소유자 키 지문"], b.OwnerFingerprint, ref a);
                if (!b.IsOwnerCopy)
                {
                    a.section.Children.Add(MainWindow.InfoCaption(this.s["security.fingerprint_compare", ""], null));
                }
            }
            if (b.DeviceFingerprint.Length > 0)
            {
                MainWindow.AddSecurityFingerprint(this.s["security.device_key_fingerprint", "이 기기의 기기 키 지문"], b.DeviceFingerprint, ref a);
            }
            // The pending-device list is built only for the owner's copy. The panel d is attached
            // to the section before BuildPendingDevicesList fills it.
            if (b.IsOwnerCopy && b.PendingDevices.Length != 0)
            {
                a.section.Children.Add(new TextBlock
                {
                    Text = this.s["security.pending_title", "확인을 기다리는 기기"],
                    FontWeight = FontWeights.SemiBold,
                    Margin = new Thickness(0.0, 8.0, 0.0, 4.0)
                });
                a.section.Children.Add(MainWindow.InfoCaption(this.s["security.pending_body", ""], null));
                var d = new StackPanel();
                a.section.Children.Add(d);
                this.owner.BuildPendingDevicesList(d, this.vaultId, null);
                a.section.Children.Add(MainWindow.InfoCaption(this.s["security.pending_note", ""], null));
            }
        }

        /// <summary>
        /// Opens the signed-action dialog and gives it AdoptSpacePassword as the callback, so the
        /// password typed there reaches the core through SecurityAction.
        /// </summary>
        internal void AskSpacePassword()
        {
            this.owner.ShowSignedActionDialog(this.s["security.space_password_title", "스페이스 비밀번호"], this.s["security.space_password_body", ""], this.s["common.ok", "확인"], new Func<string, Task>(this.AdoptSpacePassword), false, null, null);
        }

        internal Task AdoptSpacePassword(string pw)
        {
            // The lambda captures pw, and SecurityAction decides how and on which space the call
            // runs.
            return this.owner.SecurityAction(this.vaultId, (uniffi.quanotro_ffi.QuanotroApp a) => { a.VaultAdoptSpacePassword(pw); });
        }

        internal void OverrideOwnerKey()
        {
            this.owner.ShowOverrideOwnerKeyDialog(this.vaultId);
        }

        internal void RepinOwnerKey()
        {
            this.owner.ShowRepinOwnerKeyDialog(this.vaultId);
        }

        internal void ReviewOwnerKey()
        {
            this.owner.ShowOwnerKeyReviewDialog(this.vaultId, false);
        }
    }

    /// <summary>
    /// Holds pw so that Adopt can be passed as an Action over QuanotroApp, doing the same core call
    /// as the lambda in AdoptSpacePassword.
    /// </summary>
    private sealed class SpacePasswordAdoption
    {
        public string pw;

        internal void Adopt(uniffi.quanotro_ffi.QuanotroApp a)
        {
            a.VaultAdoptSpacePassword(this.pw);
        }
    }

    /// <summary>
    /// Shared state for the password-change fields. busy is true while a change is in flight and
    /// keeps the button disabled.
    /// </summary>
    private sealed class SpacePasswordForm
    {
        public StackPanel section;

        public Button change;

        public bool busy;

        public PasswordBox oldPw;

        public PasswordBox newPw;

        public TextBlock msg;

        public PasswordBox confirmPw;

        public ShellStrings s;

        public MainWindow owner;

        public string vaultId;

        /// <summary>
        /// Each call adds a label and then a 320-wide PasswordBox to the end of section, so fields
        /// appear in the order they are added.
        /// </summary>
        internal PasswordBox AddPasswordField(string label)
        {
            this.section.Children.Add(new TextBlock
            {
                Text = label,
                Margin = new Thickness(0.0, 0.0, 0.0, 2.0)
            });
            var a = new PasswordBox
            {
                Padding = new Thickness(4.0),
                Width = 320.0,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0.0, 0.0, 0.0, 6.0)
            };
            this.section.Children.Add(a);
            return a;
        }

        internal void UpdateChangeEnabled()
        {
            // Enabled only when idle and both old and new are non-empty. The confirm box is not
            // checked here; a mismatch is caught on click instead. Example: old "a", new "b", not
            // busy gives enabled, and the same input with busy true gives disabled.
            this.change.IsEnabled = (!this.busy && this.oldPw.Password.Length > 0 && this.newPw.Password.Length > 0);
        }

        internal void OnOldPasswordChanged(object a, RoutedEventArgs b)
        {
            this.UpdateChangeEnabled();
        }

        internal void OnNewPasswordChanged(object a, RoutedEventArgs b)
        {
            this.UpdateChangeEnabled();
        }

        internal async void OnChangeClick(object a, RoutedEventArgs b)
        {
            var c = new MainWindow.PasswordChangeRequest();
            this.msg.Visibility = Visibility.Collapsed;
            // A mismatch stops before any request is built or busy is set, so nothing is sent to
            // the core.
            if (this.newPw.Password != this.confirmPw.Password)
            {
                this.msg.Foreground = MainWindow.InfoError;
                MainWindow.ShowError(this.msg, this.s["settings.password_mismatch", "새 비밀번호가 일치하지 않습니다."]);
                return;
            }
            // Both passwords are copied into the request before the await, so edits made to the
            // boxes while it runs cannot change what is sent.
            c.newPassword = this.newPw.Password;
            c.oldPassword = this.oldPw.Password;
            // Setting busy and refreshing the button before the await blocks a second click from
            // starting another change while this one is running.
            this.busy = true;
            this.UpdateChangeEnabled();
            this.msg.Foreground = MainWindow.InfoMuted;
            MainWindow.ShowError(this.msg, this.s["security.signing", "서명하는 중…"]);
            try
            {
                await this.owner.SecurityAction(this.vaultId, c.Apply);
                // PasswordBox.Clear raises PasswordChanged, so clearing the boxes after success
                // also leaves the button disabled until new input arrives.
                this.oldPw.Clear();
                this.newPw.Clear();
                this.confirmPw.Clear();
                this.msg.Foreground = MainWindow.InfoOk;
                MainWindow.ShowError(this.msg, this.s["security.changed", "스페이스 비밀번호를 바꿨습니다."]);
            }
            catch (Exception ex)
            {
                this.msg.Foreground = MainWindow.InfoError;
                MainWindow.ShowError(this.msg, this.owner.ErrorText(ex));
            }
            finally
            {
                // Reset in finally so both the success path and the error path re-enable the
                // button, if the current box contents allow it.
                this.busy = false;
                this.UpdateChangeEnabled();
            }
        }
    }

    /// <summary>
    /// Carries both passwords so Apply can be handed to SecurityAction as a delegate and run later.
    /// </summary>
    private sealed class PasswordChangeRequest
    {
        public string oldPassword;
        public string newPassword;

        internal void Apply(uniffi.quanotro_ffi.QuanotroApp a)
        {
            a.SpacePasswordChange(this.oldPassword, this.newPassword);
        }
    }

    private sealed class IntegrityCheck
    {
        public MainWindow owner;

        public ShellStrings s;

        public Button run;

        public TextBlock tidyStatus;

        public uniffi.quanotro_ffi.QuanotroApp app;

        /// <summary>
        /// Snapshot of owner._vaultInfoGen taken when the view was built. Any later mismatch means
        /// a newer info view has replaced this one.
        /// </summary>
        public int gen;

        public Func<Task> check;

        public StackPanel results;

        public string spaceName;

        public Func<uniffi.quanotro_ffi.SpaceIntegrityReport> checkIntegrity;

        /// <summary>
        /// Asks for confirmation first, then disables both this tidy button and the run button
        /// while CleanUpStrayFiles runs through CoreWrites.RunAsync. A count of 0 picks the "none"
        /// text; otherwise {count} is filled with the invariant-culture number, so 3 becomes "3".
        /// </summary>
        internal async void TidyStrayFiles(Button b)
        {
            if (!Dialogs.Confirm(this.owner, this.s["integrity.tidy_confirm", "하루 넘게 바뀌지 않은 이 파일들을 휴지통의 보관함으로 옮기고 삭제로 기록합니다. 같은 파일이 있는 다른 기기에서도 함께 정리됩니다. 30일 동안 휴지통에서 되살릴 수 있습니다."], this.s["integrity.kind.file_without_entry", "목록에 없는 노트 파일"]))
            {
                return;
            }
            b.IsEnabled = false;
            this.run.IsEnabled = false;
            this.tidyStatus.Visibility = Visibility.Collapsed;
            Brush brush = MainWindow.InfoOk;
            string text;
            try
            {
                uint count = await CoreWrites.RunAsync<uint>(new Func<uint>(this.CleanUpStrayFiles));
                text = count == 0u
                    ? this.s["integrity.tidy_none", "정리할 파일이 없습니다. 하루 안에 바뀐 파일은 남겨 둡니다."]
                    : this.s["integrity.tidy_done", "노트 파일 {count}개를 정리했습니다", new System.ValueTuple<string, string>[] { new System.ValueTuple<string, string>("count", count.ToString(CultureInfo.InvariantCulture)) }];
            }
            catch (Exception ex)
            {
                text = this.s["integrity.tidy_failed", "정리하지 못했습니다: {error}", new System.ValueTuple<string, string>[] { new System.ValueTuple<string, string>("error", this.owner.ErrorText(ex)) }];
                brush = MainWindow.InfoError;
            }
            // A stale view returns here without re-enabling its buttons, because those buttons
            // belong to a view that has already been replaced.
            if (this.gen != this.owner._vaultInfoGen)
            {
                return;
            }
            this.tidyStatus.Text = text;
            this.tidyStatus.Foreground = brush;
            this.tidyStatus.Visibility = Visibility.Visible;
            // Rerunning the check rebuilds results, which replaces the disabled tidy button, and
            // RunCheckAsync's finally re-enables run.
            await this.check();
        }

        internal uint CleanUpStrayFiles()
        {
            return this.app.CleanUpStrayNoteFiles();
        }

        internal async void OnCheckClick(object a, RoutedEventArgs b)
        {
            // Hides the last tidy message so it does not stay next to fresh check results.
            this.tidyStatus.Visibility = Visibility.Collapsed;
            await this.check();
        }

        internal async Task RunCheckAsync()
        {
            // The run button is disabled and relabelled, and old results are removed, before the
            // check starts.
            this.run.IsEnabled = false;
            this.run.Content = this.s["integrity.running", "검사하는 중…"];
            this.results.Children.Clear();
            try
            {
                // The report is computed on the thread pool. The delegate is created once and
                // cached in checkIntegrity for later runs.
                uniffi.quanotro_ffi.SpaceIntegrityReport report = await Task.Run<uniffi.quanotro_ffi.SpaceIntegrityReport>(this.checkIntegrity ?? (this.checkIntegrity = new Func<uniffi.quanotro_ffi.SpaceIntegrityReport>(this.CheckIntegrity)));
                // Results for a replaced view are discarded so they never land in the new view's
                // panel.
                if (this.gen != this.owner._vaultInfoGen)
                {
                    return;
                }
                this.owner.RenderIntegrity(this.results, report, this.spaceName, new Action<Button>(this.TidyStrayFiles));
            }
            catch (Exception ex)
            {
                // The same staleness rule applies to errors: a failure from an old view adds no
                // caption.
                if (this.gen != this.owner._vaultInfoGen)
                {
                    return;
                }
                this.results.Children.Add(MainWindow.InfoCaption(this.s["integrity.failed", "검사하지 못했습니다: {error}", new System.ValueTuple<string, string>[] { new System.ValueTuple<string, string>("error", this.owner.ErrorText(ex)) }], MainWindow.InfoError));
            }
            finally
            {
                // The finally also runs on the early stale returns, so run always comes back
                // enabled with its normal label.
                this.run.IsEnabled = true;
                this.run.Content = this.s["integrity.run", "검사"];
            }
        }

        internal uniffi.quanotro_ffi.SpaceIntegrityReport CheckIntegrity()
        {
            return this.app.CheckSpaceIntegrity();
        }
    }

    /// <summary>
    /// keep is the header text of the tab to keep selected. IsKeptPage matches only enabled tabs
    /// whose header equals it, and a null keep matches no tab.
    /// </summary>
    private sealed class VaultInfoPages
    {
        public MainWindow owner;

        public string keep;

        internal bool IsKeptPage(System.Windows.Controls.TabItem p)
        {
            // The cast needs tab headers to be plain strings.
            return p.IsEnabled && this.keep != null && (string)p.Header == this.keep;
        }
    }

    /// <summary>
    /// Mirrors a section's visibility onto its tab. OnSectionChanged triggers Sync whenever the
    /// section changes.
    /// </summary>
    private sealed class VaultInfoPage
    {
        public FrameworkElement section;

        public System.Windows.Controls.TabItem page;

        public VaultInfoPages pages;

        internal void Sync()
        {
            // Only Visible counts as shown. Hidden and Collapsed both disable and collapse the
            // tab, and the dividers are then recomputed.
            bool a = this.section.Visibility == Visibility.Visible;
            this.page.IsEnabled = a;
            this.page.Visibility = (a ? Visibility.Visible : Visibility.Collapsed);
            this.pages.owner.UpdateVaultInfoDividers();
        }

        internal void OnSectionChanged(object a, EventArgs b)
        {
            this.Sync();
        }
    }

    /// <summary>
    /// State for one rail tile. pressAt is set on mouse down and tells a click apart from a drag.
    /// </summary>
    private sealed class RailTile
    {
        public bool marked;

        public string colorHex;

        public bool dark;

        public Ellipse circle;

        public Point? pressAt;

        public Grid grid;

        public uniffi.quanotro_ffi.VaultEntryFfi entry;

        public MainWindow owner;

        public bool locked;

        public ShellStrings s;

        public Action showInfo;

        public Action remove;

        public Action deleteFolder;

        /// <summary>
        /// Marked tiles always use their own colorHex. Unmarked tiles pick one of four constants by
        /// dark and hovered; for example, unmarked with dark and hovered gives
        /// DarkHoveredInactiveTileHex.
        /// </summary>
        internal string TileHex(bool hovered)
        {
            if (!this.marked)
            {
                if (!this.dark)
                {
                    if (!hovered)
                    {
                        return MainWindow.InactiveTileHex;
                    }
                    return MainWindow.HoveredInactiveTileHex;
                }
                if (!hovered)
                {
                    return MainWindow.DarkInactiveTileHex;
                }
                return MainWindow.DarkHoveredInactiveTileHex;
            }
            return this.colorHex;
        }

        internal void OnMouseEnter(object a, MouseEventArgs e)
        {
            // Hover is skipped for marked tiles and for mouse events raised by a stylus, so pen or
            // touch input does not leave a hover colour behind.
            if (this.marked || e.StylusDevice != null)
            {
                return;
            }
            this.circle.Fill = new SolidColorBrush(MainWindow.ColorFromHex(this.TileHex(true)));
        }

        internal void OnMouseLeave(object a, MouseEventArgs b)
        {
            if (this.marked)
            {
                return;
            }
            // Leave is not filtered by stylus, so any hover fill is always restored to the plain
            // inactive colour.
            this.circle.Fill = new SolidColorBrush(MainWindow.ColorFromHex(this.TileHex(false)));
        }

        internal void OnMouseDown(object a, MouseButtonEventArgs e)
        {
            // Stores the press point relative to grid. Marking the event handled stops it from
            // reaching parent elements.
            this.pressAt = new Point?(e.GetPosition(this.grid));
            e.Handled = true;
        }

        internal void OnMouseMove(object a, MouseEventArgs e)
        {
            Point? pressAt = this.pressAt;
            if (!pressAt.HasValue || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point value = pressAt.GetValueOrDefault();
            Vector vector = e.GetPosition(this.grid) - value;
            // A drag starts only when the move reaches the system minimum on at least one axis.
            // Example: with a minimum of 4, a move of (3,2) is ignored and (5,0) starts the drag.
            if (System.Math.Abs(vector.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(vector.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            // pressAt is cleared before the blocking DoDragDrop, so the mouse-up after the drop is
            // not read as a click. The drag carries the space's vaultId under RailDragFormat.
            this.pressAt = null;
            DragDrop.DoDragDrop(this.grid, new DataObject(MainWindow.RailDragFormat, this.entry.vaultId), System.Windows.DragDropEffects.Move);
            // Once the drop finishes, any drop preview left in the parent panel is cleared.
            var panel = this.grid.Parent as System.Windows.Controls.Panel;
            if (panel != null)
            {
                this.owner.ClearRailPreview(panel);
            }
        }

        internal void OnMouseUp(object a, MouseButtonEventArgs e)
        {
            if (!this.pressAt.HasValue)
            {
                return;
            }
            this.pressAt = null;
            e.Handled = true;
            // A click on a locked tile points the lock screen at that entry instead of switching
            // spaces.
            if (this.locked)
            {
                this.owner.RetargetLockScreen(this.entry);
                return;
            }
            this.owner.SwitchToFromRail(this.entry.vaultId);
        }

        internal void OnContextMenuOpening(object a, ContextMenuEventArgs b)
        {
            var contextMenu = this.grid.ContextMenu;
            // The menu is rebuilt on every opening, so it reflects the current lock state and copy
            // count. The action delegates are created once and reused.
            contextMenu.Items.Clear();
            // Info is offered only for unlocked tiles with a non-empty vaultId.
            if (!this.locked && this.entry.vaultId.Length > 0)
            {
                contextMenu.Items.Add(MainWindow.RailMenuItem(this.s["sidebar.vault_info", "저장소 정보"], this.showInfo ?? (this.showInfo = new Action(this.ShowInfo))));
            }
            contextMenu.Items.Add(MainWindow.RailMenuItem(this.s["sidebar.vault_add", "새 저장소 추가"], new Action(this.owner.BeginAddVault)));
            MenuItem removeItem = MainWindow.RailMenuItem(this.s["sidebar.vault_remove", "이 기기에서 제거"], this.remove ?? (this.remove = new Action(this.Remove)));
            // Remove is enabled only while no space copies are running and the tile has an id.
            // Delete-folder follows the same rule.
            removeItem.IsEnabled = (this.owner._vaultCopiesRunning == 0 && this.entry.vaultId.Length > 0);
            contextMenu.Items.Add(removeItem);
            MenuItem deleteFolderItem = MainWindow.RailMenuItem(this.s["sidebar.vault_delete_folder", "저장소 폴더까지 삭제"], this.deleteFolder ?? (this.deleteFolder = new Action(this.DeleteFolder)));
            deleteFolderItem.IsEnabled = removeItem.IsEnabled;
            contextMenu.Items.Add(deleteFolderItem);
        }

        internal void ShowInfo()
        {
            this.owner.ShowVaultInfo(this.entry.vaultId);
        }

        internal void Remove()
        {
            this.owner.ConfirmRemoveVault(this.entry.vaultId);
        }

        internal void DeleteFolder()
        {
            this.owner.ConfirmDeleteVaultFolder(this.entry.vaultId);
        }
    }

    /// <summary>
    /// decision stays null until an answer button is clicked. Closing the window any other way
    /// sends nothing.
    /// </summary>
    private sealed class ClientApproval
    {
        public string decision;

        public Window win;

        public DockPanel row;

        public MainWindow owner;

        public uniffi.quanotro_ffi.McpClientFfi client;

        internal Button AddButton(string label, string value, Dock dock, Brush fg = null)
        {
            var button = new Button
            {
                Content = label,
                Padding = new Thickness(12.0, 4.0, 12.0, 4.0),
                Margin = ((dock == Dock.Left) ? new Thickness(0.0) : new Thickness(8.0, 0.0, 0.0, 0.0))
            };
            if (fg != null)
            {
                button.Foreground = fg;
            }
            button.Click += delegate
            {
                this.decision = value;
                this.win.Close();
            };
            DockPanel.SetDock(button, dock);
            this.row.Children.Add(button);
            return button;
        }

        internal void OnClosed(object a, EventArgs b)
        {
            // A decision is forwarded to the core, and any exception from that call is shown to the
            // user, so the flag below is always reset.
            if (this.decision != null)
            {
                try
                {
                    this.owner._vaults.McpDecideClient(this.client.id, this.decision);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(this.owner, this.owner.ErrorText(ex));
                }
            }
            // _aiApproving is cleared on every close. Approvals are shown again only after a real
            // decision, so the next waiting client is offered, while a dismissed window does not
            // reopen.
            this.owner._aiApproving = false;
            if (this.decision != null)
            {
                this.owner.AiShowApprovals();
            }
        }
    }

    private sealed partial class VaultInfoBody
    {
        public StackPanel body;

        public MainWindow owner;

        public ShellStrings s;

        public string vaultId;
    }
}
