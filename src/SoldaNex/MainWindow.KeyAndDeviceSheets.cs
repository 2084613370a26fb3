/*
 * Holds the state objects behind the search and security sheets; each one bundles controls and
 * data so that event handlers can share them. QuickSearchState shows or hides the preview and
 * filter panes and saves both choices to settings. Its previewToken lets a preview load that
 * finishes after close be dropped. KeyPublishSheet reads the roster off the UI thread, then
 * publishes the owner key with the typed password. PendingDeviceList rebuilds a card for each
 * pending device and answers one device at a time, and PendingDevicesSheet reschedules itself if
 * devices are still pending when it closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private sealed partial class QuickSearchState
    {
        public MainWindow owner;
        public TextBox box;
        public ListBox list;
        public List<object> rows;
        public ToggleButton previewToggle;
        public ToggleButton filtersToggle;
        public Border preview;
        public Grid split;
        public StackPanel conditions;
        public TextBlock previewBody;
        public DispatcherTimer refreshTimer;
        public int previewToken;
        public Action updateFilterIndicators;
        public Action<object?> showPreview;

        internal void ApplyToggles()
        {
            var previewOn = previewToggle.IsChecked == true;
            preview.Visibility = previewOn ? Visibility.Visible : Visibility.Collapsed;
            // Column 1 of split holds the preview. A width of 0 collapses it, so the list fills
            // the row; when shown, the preview takes a fixed 320.
            split.ColumnDefinitions[1].Width = previewOn ? new GridLength(320.0) : new GridLength(0.0);
            conditions.Visibility = filtersToggle.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            updateFilterIndicators();
        }

        internal void OnPreviewToggleClick(object sender, RoutedEventArgs e)
        {
            // The checked state is written to settings as a JSON boolean. The filters toggle does
            // the same under search_show_filters.
            owner._settings.Set("search_show_preview", JsonValue.Create(previewToggle.IsChecked == true));
            ApplyToggles();
            if (previewToggle.IsChecked == true)
            {
                // Turning the preview on refreshes it for the selected row at once. A selection of
                // -1, or an index past the end of rows, passes null instead.
                showPreview(list.SelectedIndex >= 0 && list.SelectedIndex < rows.Count ? rows[list.SelectedIndex] : null);
            }

            // Focus returns to the query box, so typing can continue after a toggle is clicked.
            box.Focus();
        }

        internal void OnFiltersToggleClick(object sender, RoutedEventArgs e)
        {
            owner._settings.Set("search_show_filters", JsonValue.Create(filtersToggle.IsChecked == true));
            ApplyToggles();
            box.Focus();
        }

        /// <summary>
        /// Stopping the timer and incrementing previewToken means any preview load still running
        /// sees a token mismatch and skips writing into the closed window.
        /// </summary>
        internal void OnClosed(object sender, EventArgs e)
        {
            refreshTimer.Stop();
            previewToken++;
        }

        internal void OnLoaded(object sender, RoutedEventArgs e)
        {
            box.Focus();
        }
    }

    private sealed class PreviewLoad
    {
        public int token;
        public QuickSearchState search;

        internal DispatcherOperation ShowWhenLoaded(Task<string> t)
        {
            return search.owner.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The result is applied only if search.previewToken still equals the token
                // captured when the load began. For example, a load captured at 3 that finishes
                // after OnClosed has raised the token to 4 is discarded.
                if (token != search.previewToken)
                {
                    return;
                }

                string json = t.Result;
                // A null JSON string leaves the preview empty instead of reaching JsonNode.Parse.
                // Otherwise the note is rendered up to FolderPreview.NotePreviewLimit.
                JsonNode jsonNode = json != null ? JsonNode.Parse(json) : null;
                search.previewBody.Text = jsonNode == null ? "" : FolderPreview.NotePreview(jsonNode, FolderPreview.BlockLabels(search.owner.Strings), FolderPreview.NotePreviewLimit);
            }));
        }
    }

    private sealed class FolderMatch
    {
        public FolderMeta folder;
        public PreviewLoad previewLoad;

        internal bool IsInFolder(DocMeta d)
        {
            return d.folderId == folder.id;
        }
    }

    private sealed class DocumentLoad
    {
        public string fid;
        public QuanotroApp app;
        public string id;
        public FolderMatch folderMatch;

        internal bool IsFolder(FolderMeta f)
        {
            return f.id == fid;
        }

        internal string LoadOrNull()
        {
            // Any exception from LoadDocument is swallowed and turned into null, so callers get
            // null instead of an exception for a document that cannot be read.
            try
            {
                return app.LoadDocument(id);
            }
            catch
            {
                return null;
            }
        }
    }

    private sealed class PreviewApply
    {
        public Task<string> t;
        public PreviewLoad previewLoad;

        internal void Apply()
        {
            // Same token check as ShowWhenLoaded, but run directly. It writes previewBody, so it
            // has to run on the UI thread.
            if (previewLoad.token != previewLoad.search.previewToken)
            {
                return;
            }

            string json = t.Result;
            JsonNode jsonNode = json != null ? JsonNode.Parse(json) : null;
            previewLoad.search.previewBody.Text = jsonNode == null ? "" : FolderPreview.NotePreview(jsonNode, FolderPreview.BlockLabels(previewLoad.search.owner.Strings), FolderPreview.NotePreviewLimit);
        }
    }

    private sealed class KeyPublishSheet
    {
        public PasswordBox pw;
        public QuanotroApp app;
        public StackPanel list;
        public MainWindow owner;
        public Button sign;
        public bool busy;
        public bool automatic;
        public string vaultId;
        public Window win;
        public Button later;
        public TextBlock error;
        public TextBlock busyLine;
        public Func<(RosterReviewFfi[], Dictionary<string, string>)> readRoster;

        /// <summary>
        /// Roster read errors are caught here. The sheet then shows the error and an empty list
        /// instead of letting an async void handler throw.
        /// </summary>
        internal async void OnLoaded(object sender, RoutedEventArgs e)
        {
            Func<(RosterReviewFfi[], Dictionary<string, string>)> func;
            RosterReviewFfi[] roster;
            Dictionary<string, string> folderNames;
            pw.Focus();
            try
            {
                func = readRoster;
                // When no roster source was set, ReadRoster is stored in readRoster and used.
                if (func == null)
                {
                    func = readRoster = ReadRoster;
                }

                (roster, folderNames) = await Task.Run(func);
            }
            catch (Exception ex)
            {
                roster = [];
                folderNames = new Dictionary<string, string>();
                ShowError(error, owner.ErrorText(ex));
            }

            list.Children.Clear();
            foreach (var user in roster)
            {
                list.Children.Add(owner.ReviewUserRow(user, folderNames));
            }
        }

        internal (RosterReviewFfi[], Dictionary<string, string>) ReadRoster()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Folder names are best effort: if ListFolders throws, the map stays empty and the
            // roster is still read. Only a failure in VaultRosterForReview reaches the error line.
            try
            {
                FolderMeta[] folders = app.ListFolders();
                foreach (var folderMeta in folders)
                    dictionary[folderMeta.id] = folderMeta.name;
            }
            catch
            {
            }

            return (
                app.VaultRosterForReview(),
                dictionary
            );
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Sign stays off while a publish is running or the password box is empty.
            sign.IsEnabled = !busy && pw.Password.Length > 0;
        }

        internal void OnLater(object sender, RoutedEventArgs e)
        {
            // Only a sheet with automatic set is rescheduled when Later is chosen; any other sheet
            // just closes.
            if (automatic)
            {
                owner.PostponeSecuritySheet(SecuritySheetKind.Review, vaultId);
            }

            win.Close();
        }

        internal void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is refused while signing, so the window cannot disappear during a publish
            // that is still running.
            if (busy)
            {
                e.Cancel = true;
                return;
            }

            if (automatic)
            {
                var securitySummary = owner.SecurityFor(vaultId);
                // Closing an automatic sheet by any route reschedules the review while the owner
                // key is still unpublished. A null summary schedules nothing.
                if (securitySummary?.OwnerKeyUnpublished == true)
                {
                    owner.PostponeSecuritySheet(SecuritySheetKind.Review, vaultId);
                }
            }
        }

        internal async void OnSign(object sender, RoutedEventArgs e)
        {
            if (busy || pw.Password.Length == 0)
            {
                return;
            }

            busy = true;
            sign.IsEnabled = later.IsEnabled = false;
            error.Visibility = Visibility.Collapsed;
            busyLine.Visibility = Visibility.Visible;
            string typed = pw.Password;
            try
            {
                await owner.SecurityAction(vaultId, a => a.VaultPublishOwnerKey(typed));
                // busy has to be cleared before Close; otherwise OnClosing would cancel the close
                // because a signature still appears to be running.
                busy = false;
                win.Close();
            }
            catch (Exception ex)
            {
                ShowError(error, owner.ErrorText(ex));
            }
            finally
            {
                // This block also runs after a failure, restoring Later and Sign so the user can
                // try again.
                busy = false;
                busyLine.Visibility = Visibility.Collapsed;
                later.IsEnabled = true;
                sign.IsEnabled = pw.Password.Length > 0;
            }
        }
    }

    private sealed class PublishKey
    {
        public string typed;

        internal void Publish(QuanotroApp a)
        {
            a.VaultPublishOwnerKey(typed);
        }
    }

    private sealed class PendingDevicesSheet
    {
        public MainWindow owner;
        public string vaultId;
        public Window win;
        public Action refresh;
        public bool answeredAll;

        internal void CloseIfAnswered()
        {
            // A missing security summary counts as zero pending devices, so the sheet closes in
            // that case too.
            if ((owner.SecurityFor(vaultId)?.PendingDevices.Length ?? 0) == 0)
            {
                win.Close();
            }
        }

        internal void OnSecurityChanged(string id)
        {
            if (id == vaultId)
            {
                refresh();
            }
        }

        internal void OnClose(object sender, RoutedEventArgs e)
        {
            win.Close();
        }

        internal void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            answeredAll = (owner.SecurityFor(vaultId)?.PendingDevices.Length ?? 0) == 0;
            if (!answeredAll)
            {
                owner.PostponeSecuritySheet(SecuritySheetKind.PendingDevices, vaultId);
            }
        }
    }

    private sealed class PendingDeviceList
    {
        public StackPanel list;
        public List<Button> confirmButtons;
        public MainWindow owner;
        public string vaultId;
        public ShellStrings s;
        public string busyId;
        public PasswordBox pw;
        public TextBlock error;
        public Action afterAnswer;

        internal void Rebuild()
        {
            // Every card is rebuilt from the current security summary. Button states come from
            // busyId and from the password as it stands at the time of the call.
            list.Children.Clear();
            confirmButtons.Clear();
            PendingDeviceFfi[] pendingDevices = owner.SecurityFor(vaultId)?.PendingDevices ?? [];
            foreach (PendingDeviceFfi pendingDeviceFfi in pendingDevices)
            {
                StackPanel deviceCard = new StackPanel
                {
                    Margin = new Thickness(0.0, 0.0, 0.0, 12.0)
                };
                deviceCard.Children.Add(new TextBlock
                {
                    Text = (pendingDeviceFfi.deviceName.Length == 0 ? pendingDeviceFfi.deviceId : pendingDeviceFfi.deviceName),
                    FontWeight = FontWeights.SemiBold
                });
                deviceCard.Children.Add(new TextBlock
                {
                    Text = pendingDeviceFfi.email,
                    FontSize = 11.0,
                    Foreground = Brushes.Gray
                });
                deviceCard.Children.Add(Caption(s["security.pending_unverified_info", ""], SecurityOrange));
                deviceCard.Children.Add(Fingerprint(s["security.fingerprint", "지문 {fingerprint}", ("fingerprint", pendingDeviceFfi.fingerprint)]));
                // SecurityRules.PendingNoteKey picks the note for each device, and rekey requests
                // get the SecurityOrange caption.
                deviceCard.Children.Add(Caption(s[SecurityRules.PendingNoteKey(pendingDeviceFfi), ""], pendingDeviceFfi.rekey ? SecurityOrange : null));
                System.Windows.Controls.StackPanel buttonRow = new System.Windows.Controls.StackPanel
                {
                    Orientation = Orientation.Horizontal
                };
                Button reject = new Button();
                reject.Content = s["security.pending_reject", "거절"];
                reject.Padding = new Thickness(12.0, 3.0, 12.0, 3.0);
                reject.Margin = new Thickness(0.0, 0.0, 8.0, 0.0);
                // While any device is being answered (busyId set), the buttons on all cards are
                // disabled, so only one answer runs at a time.
                reject.IsEnabled = busyId == null;
                Button okButton = new Button();
                okButton.Content = s["security.pending_confirm", "확인"];
                okButton.Padding = new Thickness(12.0, 3.0, 12.0, 3.0);
                okButton.IsEnabled = busyId == null && pw.Password.Length > 0;
                confirmButtons.Add(okButton);
                buttonRow.Children.Add(reject);
                buttonRow.Children.Add(okButton);
                if (busyId == pendingDeviceFfi.deviceId)
                {
                    buttonRow.Children.Add(new TextBlock
                    {
                        Text = " " + s["security.signing", "서명하는 중…"],
                        Foreground = Brushes.Gray,
                        VerticalAlignment = VerticalAlignment.Center
                    });
                }

                deviceCard.Children.Add(buttonRow);
                // Each card's click handlers capture this card's own device id.
                string id = pendingDeviceFfi.deviceId;
                reject.Click += async (_, _) => await AnswerAsync(id, null);
                okButton.Click += async (_, _) =>
                {
                    if (pw.Password.Length != 0)
                    {
                        await AnswerAsync(id, pw.Password);
                    }
                };
                list.Children.Add(deviceCard);
            }

            if (pendingDevices.Length != 0)
            {
                list.Children.Add(Caption(s["security.sign_note", ""]));
                list.Children.Add(new TextBlock
                {
                    Text = s["security.space_password_field", "스페이스 비밀번호"],
                    Margin = new Thickness(0.0, 0.0, 0.0, 4.0)
                });
                // A WPF element can have only one parent, so the shared PasswordBox is detached
                // and appended again. Reusing the same instance keeps the typed password across
                // rebuilds.
                if (pw.Parent is System.Windows.Controls.Panel passwordParent)
                {
                    passwordParent.Children.Remove(pw);
                }

                list.Children.Add(pw);
            }

            if (error.Parent is System.Windows.Controls.Panel errorParent)
            {
                errorParent.Children.Remove(error);
            }

            // The error line is appended even when no device is pending, so a failure from the
            // last answer stays visible.
            list.Children.Add(error);
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            foreach (Button confirmButton in confirmButtons)
            {
                confirmButton.IsEnabled = busyId == null && pw.Password.Length > 0;
            }
        }

        internal async Task AnswerAsync(string deviceId, string password)
        {
            // A second answer started while one is running is ignored.
            if (busyId != null)
            {
                return;
            }

            busyId = deviceId;
            error.Visibility = Visibility.Collapsed;
            // Rebuilding before the call shows the signing note on this card and disables every
            // button.
            Rebuild();
            try
            {
                // A null password means reject; otherwise the device is confirmed, signed with the
                // space password.
                if (password == null)
                {
                    await owner.SecurityAction(vaultId, a => a.VaultRejectDevice(deviceId));
                }
                else
                {
                    await owner.SecurityAction(vaultId, a => a.VaultConfirmDevice(deviceId, password));
                }
            }
            catch (Exception ex)
            {
                ShowError(error, owner.ErrorText(ex));
            }

            // This is reached after both success and failure. Cards are rebuilt with their buttons
            // enabled, and afterAnswer still runs.
            busyId = null;
            Rebuild();
            afterAnswer?.Invoke();
        }
    }

    private sealed class PendingDeviceButtons
    {
        public string id;
        public PendingDeviceList deviceList;

        internal async void OnReject(object sender, RoutedEventArgs e)
        {
            await deviceList.AnswerAsync(id, null);
        }

        internal async void OnConfirm(object sender, RoutedEventArgs e)
        {
            // Confirming with an empty password does nothing, which matches the disabled confirm
            // button.
            if (deviceList.pw.Password.Length != 0)
            {
                await deviceList.AnswerAsync(id, deviceList.pw.Password);
            }
        }
    }

    private sealed class RejectDevice
    {
        public string deviceId;

        internal void Reject(QuanotroApp a)
        {
            a.VaultRejectDevice(deviceId);
        }
    }

    private sealed class ConfirmDevice
    {
        public string typed;
        public RejectDevice device;

        internal void Confirm(QuanotroApp a)
        {
            a.VaultConfirmDevice(device.deviceId, typed);
        }
    }

    private sealed partial class OwnerKeyOverride
    {
        public PasswordBox pw;
        public CheckBox compared;
        public bool busy;
        public Button go;
        public QuanotroApp app;
        public StackPanel prints;
        public ShellStrings s;
        public Window win;
        public Button cancel;
        public TextBlock error;
        public TextBlock busyLine;
        public MainWindow owner;
        public string vaultId;
        public Func<(string[], string)> fsa;

        internal void UpdateInputs()
        {
            bool isChecked = compared.IsChecked == true;
            // The password box is usable only after the comparison box is checked.
            // SecurityRules.OverrideReady decides whether go is enabled from the check, the
            // password and busy.
            pw.IsEnabled = isChecked && !busy;
            go.IsEnabled = SecurityRules.OverrideReady(isChecked, pw.Password, busy);
        }

        internal void OnComparedToggled(object sender, RoutedEventArgs e)
        {
            UpdateInputs();
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateInputs();
        }
    }
}
