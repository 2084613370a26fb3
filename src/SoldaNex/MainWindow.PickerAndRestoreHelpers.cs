/*
 * Helpers for the main window's pickers, menus, accounts and restore flow, each holding references
 * to its controls and to the owning MainWindow. The hex field normalises typed text and offers the
 * system colour dialog. The icon picker builds Lucide cells at once but adds emoji in dispatcher
 * batches, and a shared generation counter makes stale batches do nothing. The restore dialog
 * sends a join request, marks it as knocked, and polls its status with a one-second
 * DispatcherTimer. Cancel, close, refusal and failure all withdraw that request through
 * owner._pending. Account removal runs its steps in a fixed order and ignores each step's failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;
using WF = System.Windows.Forms;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>A hex colour field: normalises what was typed and offers the system colour dialog.</summary>
    private sealed partial class HexColorField
    {
        /// <summary>
        /// Does nothing while owner._buildingInfo is set. Otherwise it writes the normalised text
        /// back into the box and hands the same value to apply.
        /// </summary>
        internal void OnHexLostFocus(object sender, RoutedEventArgs e)
        {
            if (owner._buildingInfo)
            {
                return;
            }
            var normalized = NormalizeHexOrEmpty(hex.Text);
            hex.Text = normalized;
            apply(normalized);
        }

        /// <summary>
        /// Seeds the dialog with the box's colour when that parses. On OK it passes apply a lowercase
        /// #rrggbb built from the picked channels, so R=255, G=128, B=0 gives "#ff8000".
        /// </summary>
        internal void OnPickColorClick(object sender, RoutedEventArgs e)
        {
            // FullOpen shows the custom-colour section at once, and `using` disposes the dialog
            // when the method returns.
            using var dialog = new WF.ColorDialog { FullOpen = true };
            var current = NormalizeHexOrEmpty(hex.Text);
            if (current.Length > 0)
            {
                try
                {
                    // ColorConverter throws on text it cannot parse, and the empty catch then
                    // leaves the dialog on its default colour. Only R, G and B are copied, so any
                    // alpha is dropped.
                    var color = (Color)ColorConverter.ConvertFromString(current);
                    dialog.Color = System.Drawing.Color.FromArgb(color.R, color.G, color.B);
                }
                catch
                {
                }
            }
            if (dialog.ShowDialog() != WF.DialogResult.OK)
            {
                return;
            }
            apply($"#{dialog.Color.R:x2}{dialog.Color.G:x2}{dialog.Color.B:x2}");
        }
    }

    /// <summary>One preset swatch of a colour field.</summary>
    private sealed class SwatchClick
    {
        public string value;
        public HexColorField field;

        internal void OnSwatchMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Each swatch carries its own value, so releasing the mouse over it sends that fixed
            // string to the field's apply.
            field.apply(value);
        }
    }

    /// <summary>The icon picker: a Lucide tab and an emoji tab, the emoji filled in batches so the sheet opens at once.</summary>
    private sealed class IconPicker
    {
        public string current;
        public Action<string> pick;
        /// <summary>
        /// Raised by every Fill and by CancelPendingBatches. A queued emoji batch adds cells only
        /// while its own gen still equals this value.
        /// </summary>
        public int generation;
        public IconTabButton iconTab;
        public MainWindow owner;
        public IconTabButton emojiTab;
        public WrapPanel grid;
        public ScrollViewer scroller;

        /// <summary>
        /// Whether the cell is selected is fixed when the cell is made, so hover never overwrites
        /// the selected background. A later change to current shows only after the grid is filled
        /// again.
        /// </summary>
        internal Border MakeCell(FrameworkElement content, string value, string tip)
        {
            var selected = value == current;
            var cell = new Border
            {
                Width = 26,
                Height = 26,
                Margin = new Thickness(0, 0, 2, 2),
                CornerRadius = new CornerRadius(4),
                Background = selected ? IconCellSelected : Brushes.Transparent,
                Child = content,
                Cursor = Cursors.Hand,
                ToolTip = tip,
            };
            content.HorizontalAlignment = HorizontalAlignment.Center;
            content.VerticalAlignment = VerticalAlignment.Center;
            cell.MouseEnter += (_, _) =>
            {
                if (!selected)
                {
                    cell.Background = IconCellHover;
                }
            };
            cell.MouseLeave += (_, _) =>
            {
                if (!selected)
                {
                    cell.Background = Brushes.Transparent;
                }
            };
            cell.MouseLeftButtonUp += (_, e) =>
            {
                // Marking the event handled keeps the mouse-up from bubbling to ancestor elements
                // after pick has run.
                e.Handled = true;
                pick(value);
            };
            return cell;
        }

        /// <summary>Stops any emoji batch still queued.</summary>
        internal void CancelPendingBatches(object sender, RoutedEventArgs e)
        {
            // Bumping the counter makes every queued batch's gen stale, so each one returns
            // without adding cells.
            generation++;
        }

        /// <summary>
        /// Takes a new generation, syncs both tabs with owner._iconPickerEmojiTab, then clears the
        /// grid and scrolls it to the top. Lucide cells are all built here, keyed "lucide:"+name
        /// with the name as tooltip. For emoji, only the first 120 are added now and the rest are
        /// queued.
        /// </summary>
        internal void Fill()
        {
            var batch = new EmojiBatch { picker = this };
            // The pre-increment gives the batch the picker's new value before anything is
            // scheduled, which also invalidates batches from earlier fills.
            batch.gen = ++generation;
            iconTab.Selected = !owner._iconPickerEmojiTab;
            emojiTab.Selected = owner._iconPickerEmojiTab;
            grid.Children.Clear();
            scroller.ScrollToTop();
            if (!owner._iconPickerEmojiTab)
            {
                foreach (var (name, _) in LucideIcons.All)
                {
                    var key = "lucide:" + name;
                    grid.Children.Add(MakeCell(LucideIcons.Make(LucideIcons.GeometryFor(key), 16, IconStroke), key, name));
                }
                return;
            }
            batch.all = LucideIcons.PickerEmoji;
            // With 500 emoji, cells 0–119 are added now. Batches then start at 120 and 320; the
            // second one stops at 499 through the clamp, and ScheduleFrom(520) returns.
            batch.AddRange(0, 120);
            batch.ScheduleFrom(120);
        }

        internal void ShowIcons()
        {
            // The flag must be set before Fill, because Fill reads it to choose the tab and the
            // content.
            owner._iconPickerEmojiTab = false;
            Fill();
        }

        internal void ShowEmoji()
        {
            owner._iconPickerEmojiTab = true;
            Fill();
        }
    }

    private sealed class EmojiBatch
    {
        public string[] all;
        public int gen;
        public IconPicker picker;

        internal void AddRange(int from, int count)
        {
            // Clamping to all.Length lets a short last batch, or a start past the end, add only
            // what exists. Each emoji string serves as value, tooltip and glyph.
            for (var i = from; i < Math.Min(all.Length, from + count); i++)
            {
                picker.grid.Children.Add(picker.MakeCell(new Emoji.Wpf.TextBlock { Text = all[i], FontSize = 15 }, all[i], all[i]));
            }
        }

        /// <summary>Queues the next batch at background priority; a newer fill of the grid drops it.</summary>
        internal void ScheduleFrom(int from)
        {
            if (from >= all.Length)
            {
                return;
            }
            // Background priority runs after input and rendering, so the sheet can draw and
            // respond between batches of 200.
            picker.grid.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if (gen != picker.generation)
                {
                    return;
                }
                AddRange(from, 200);
                ScheduleFrom(from + 200);
            }));
        }
    }

    /// <summary>Forgets an account on this computer: releases it as host first if it is the host account.</summary>
    private sealed class AccountRemoval
    {
        public MainWindow owner;
        public string email;
        public QuanotroApp app;

        /// <summary>
        /// If this is the host account, it first releases host off the calling thread and then
        /// clears the host setting with an empty string. It then turns backup off, removes the
        /// account, and reloads settings. Each failure is swallowed, so every later step still
        /// runs.
        /// </summary>
        internal async Task RemoveAsync()
        {
            if (owner.AccountsNow.HostEmail == email)
            {
                // Awaiting the task means SetHostAccount runs only after the release attempt has
                // finished.
                await Task.Run(() =>
                {
                    try
                    {
                        app.AccountReleaseHost(email);
                    }
                    catch
                    {
                    }
                });
                try
                {
                    app.SetHostAccount("");
                }
                catch
                {
                }
            }
            try
            {
                app.AccountSetBackupEnabled(email, false);
            }
            catch
            {
            }
            try
            {
                app.AccountRemove(email);
            }
            catch
            {
            }
            // Reload runs whether or not any of the earlier calls failed.
            owner._settings.Reload();
        }

        internal void ReleaseHost()
        {
            try
            {
                app.AccountReleaseHost(email);
            }
            catch
            {
            }
        }
    }

    private sealed class AccountRefresh
    {
        public QuanotroApp app;
        public string email;
        public HashSet<string> ids;
        public List<QuanotroApp> apps;

        /// <summary>
        /// Passes DeviceStatus to SafeStr as a delegate and turns a null result into an empty
        /// string.
        /// </summary>
        internal string DeviceStatusOrEmpty()
        {
            return SafeStr(DeviceStatus) ?? "";
        }

        internal string DeviceStatus()
        {
            return app.AccountDeviceStatus(email);
        }

        internal void Refresh()
        {
            try
            {
                app.AccountRefresh(email);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike Refresh, this has no catch, so a failure reaches the caller.
        /// </summary>
        internal string OrgRefresh()
        {
            return app.AccountOrgRefresh(email);
        }

        internal bool IsOrgVault(string id)
        {
            return SafeBool(() => app.IsOrgVault(id));
        }

        internal bool IsAffected(VaultSession session)
        {
            return ids.Contains(session.VaultId);
        }

        internal void EnforceOrgPolicies()
        {
            // Only apps that report being unlocked are enforced, and a failure on one app does not
            // stop the rest.
            foreach (var unlocked in apps)
            {
                try
                {
                    if (unlocked.IsUnlocked())
                    {
                        unlocked.OrgEnforce();
                    }
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>The sign-in form shown before a restore.</summary>
    private sealed class RestoreSignIn
    {
        public Button submit;
        public MainWindow owner;
        public TextBox email;
        public PasswordBox pw;

        internal void UpdateSubmit()
        {
            // Submit is enabled only when neither of the owner's busy or loading flags is set, the
            // email normalises to a non-null value, and the password is not empty.
            submit.IsEnabled = !owner._loginBusy && !owner._loginLoading && NormalizedEmail(email.Text) != null && pw.Password.Length > 0;
        }

        internal void OnEmailChanged(object sender, TextChangedEventArgs e)
        {
            // The raw, untrimmed text is kept on the owner before the button state is rechecked.
            owner._loginEmail = email.Text;
            UpdateSubmit();
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            UpdateSubmit();
        }

        internal void OnSubmitClick(object sender, RoutedEventArgs e)
        {
            // The email is trimmed but the password is sent exactly as typed, together with the
            // owner's current _restoreGen.
            owner.SignInForRestore(owner._restoreGen, email.Text.Trim(), pw.Password);
        }

        internal void FocusFirstEmpty()
        {
            // Only the email is tested; when it is filled, the password box gets focus even if it
            // already holds text.
            if (email.Text.Length == 0)
            {
                email.Focus();
                return;
            }
            pw.Focus();
        }
    }

    private sealed class BackupListing
    {
        public QuanotroApp app;
        public string account;
        public MainWindow owner;
        public string[] paths;

        internal (string, HashSet<string>) List()
        {
            // Pairs the account's backup list with the phrases already registered for the given
            // paths.
            return (app.AccountBackupList(account), owner.RegisteredVaultPhrases(paths));
        }
    }

    /// <summary>
    /// Brings a backed-up vault onto this computer with the backup's password: sends the join request, then
    /// polls its status every second until it is granted or turned back.
    /// </summary>
    private sealed class RestoreDialog
    {
        /// <summary>
        /// busy means a request is being sent or polled. knocked means a sent request has not yet
        /// been withdrawn. finishing means FinishRestore is running. liveId is the vault id that
        /// FinishRestore returned.
        /// </summary>
        public bool busy;
        public Button bring;
        public ShellStrings s;
        public Button cancel;
        public PasswordBox pw;
        public CheckBox remember;
        public DispatcherTimer poll;
        public TextBlock status;
        public bool finishing;
        public bool knocked;
        public MainWindow owner;
        public Window win;
        public string liveId;
        public PendingRestore pending;
        public string rosterName;
        public TextBlock error;
        public bool retriedPhrase;
        public string path;

        internal void SetBusy(bool on)
        {
            busy = on;
            bring.Content = on
                ? s["restore.bringing", "가져오는 중…"]
                : s["restore.bring", "가져오기"];
            cancel.Content = on
                ? s["join.cancel", "요청 취소"]
                : s["common.cancel", "취소"];
            // Trimming only decides whether the button is enabled, so a whitespace-only password
            // keeps it off; the untrimmed password is what gets sent.
            bring.IsEnabled = !on && pw.Password.Trim().Length > 0;
            pw.IsEnabled = remember.IsEnabled = !on;
        }

        internal void StopPolling()
        {
            // Nulling the timer lets repeated calls, and calls made before any timer exists, do
            // nothing.
            poll?.Stop();
            poll = null;
        }

        internal void ShowStatus(string key, bool failed)
        {
            // An empty key clears the text. The block collapses whenever the text is empty,
            // including when the lookup yields nothing.
            status.Text = key.Length == 0 ? "" : s[key, ""];
            status.Foreground = failed ? Brushes.Firebrick : Brushes.Gray;
            status.Visibility = status.Text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        internal void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            bring.IsEnabled = !busy && pw.Password.Trim().Length > 0;
        }

        /// <summary>
        /// There are three states. While finishing, the click is ignored. While busy, it stops
        /// polling, withdraws a sent request and resets the form. When idle, it closes the window.
        /// </summary>
        internal void OnCancelClick(object sender, RoutedEventArgs e)
        {
            if (finishing)
            {
                return;
            }
            if (busy)
            {
                StopPolling();
                if (knocked)
                {
                    try
                    {
                        owner._pending.JoinCancel();
                    }
                    catch
                    {
                    }
                    knocked = false;
                }
                ShowStatus("", false);
                SetBusy(false);
                return;
            }
            win.Close();
        }

        /// <summary>
        /// Vetoes closing while FinishRestore runs. Otherwise it stops the timer and withdraws the
        /// request only if one was sent and no vault id came back, so a completed restore keeps its
        /// granted request.
        /// </summary>
        internal void OnClosing(object sender, CancelEventArgs e)
        {
            if (finishing)
            {
                e.Cancel = true;
                return;
            }
            StopPolling();
            if (liveId == null & knocked)
            {
                try
                {
                    owner._pending.JoinCancel();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the join account on owner._pending, ignoring any failure, then runs
        /// JoinSendFromBackup on a worker thread. Exceptions from the send reach the caller.
        /// </summary>
        internal async Task SendJoinAsync(string password, string email)
        {
            var deviceName = owner.DeviceDisplayName;
            var app = owner._pending;
            try
            {
                app.SetJoinAccount(email);
            }
            catch
            {
            }
            await Task.Run(() => app.JoinSendFromBackup(pending.Phrase, password, email, rosterName, deviceName, null));
        }

        /// <summary>
        /// Checks in order: the pending restore's account, or the default email when that is empty,
        /// must normalise; then the vault limit. It then goes busy, sends the request, marks it
        /// knocked, and starts polling once a second.
        /// </summary>
        internal async void OnBringClick(object sender, RoutedEventArgs e)
        {
            if (busy)
            {
                return;
            }
            error.Visibility = Visibility.Collapsed;
            var email = NormalizedEmail(pending.Account.Length > 0 ? pending.Account : owner.AccountsNow.DefaultEmail);
            if (email == null)
            {
                ShowError(error, s["error.bad_email", "이메일 주소를 확인하세요."]);
                return;
            }
            // Only entries with a non-empty vaultId count, so 8 such entries refuse the restore
            // while blank entries are ignored.
            if (owner._registry.Count(entry => entry.vaultId.Length > 0) >= 8)
            {
                ShowError(error, s["restore.limit", "", new[] { ("count", 8.ToString()) }]);
                return;
            }
            var password = pw.Password;
            retriedPhrase = false;
            SetBusy(true);
            try
            {
                await SendJoinAsync(password, email);
                knocked = true;
            }
            catch (Exception ex)
            {
                ShowError(error, owner.ErrorText(ex));
                SetBusy(false);
                return;
            }
            if (!busy)
            {
                try
                {
                    owner._pending.JoinCancel();
                }
                catch
                {
                }
                knocked = false;
                return;
            }
            // Ticks keep firing while an awaited tick is still running. This flag makes
            // overlapping ticks return, and the finally block clears it again.
            var polling = false;
            StopPolling();
            poll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            poll.Tick += async (_, _) =>
            {
                // Ticks that arrive after the form has left the busy state do nothing.
                if (polling || !busy)
                {
                    return;
                }
                polling = true;
                try
                {
                    JoinStatusFfi joinStatus;
                    try
                    {
                        joinStatus = owner._pending.JoinStatus();
                    }
                    catch
                    {
                        // A failed status read skips this tick only; the finally still clears the
                        // flag, so the next tick tries again.
                        return;
                    }
                    var granted = joinStatus.state == "granted";
                    ShowStatus(RestoreStatusKey(joinStatus.state, joinStatus.message), false);
                    if (granted)
                    {
                        // Polling stops, finishing blocks Cancel and Close, and both buttons are
                        // disabled. The vault takes rosterName, or the status's userName when
                        // rosterName is empty.
                        StopPolling();
                        finishing = true;
                        cancel.IsEnabled = bring.IsEnabled = false;
                        try
                        {
                            var id = await owner.FinishRestore(pending, path, password,
                                rosterName.Length > 0 ? rosterName : joinStatus.userName, email,
                                remember.IsChecked.GetValueOrDefault(), false, email);
                            // liveId is set so that OnClosing leaves the request alone, and
                            // finishing is cleared first, since OnClosing would otherwise veto
                            // this Close.
                            liveId = id;
                            finishing = false;
                            win.Close();
                        }
                        catch (Exception ex)
                        {
                            // Cancel is re-enabled and the request is withdrawn. A RestoreRefused
                            // shows its own message; other errors go through ErrorText.
                            // SetBusy(false) re-enables Bring when the password is not blank.
                            finishing = false;
                            cancel.IsEnabled = true;
                            try
                            {
                                owner._pending.JoinCancel();
                            }
                            catch
                            {
                            }
                            knocked = false;
                            ShowStatus("", false);
                            ShowError(error, ex is RestoreRefused refused ? refused.Message : owner.ErrorText(ex));
                            SetBusy(false);
                        }
                        return;
                    }
                    // A wrong phrase is retried once with a fresh request before the form takes it back.
                    if (joinStatus.state == "wrong-phrase" && !retriedPhrase)
                    {
                        // The timer keeps running, so the next tick polls the new request. A
                        // second wrong phrase falls through to the checks below.
                        retriedPhrase = true;
                        try
                        {
                            owner._pending.JoinCancel();
                        }
                        catch
                        {
                        }
                        try
                        {
                            await SendJoinAsync(password, email);
                        }
                        catch (Exception ex)
                        {
                            StopPolling();
                            ShowError(error, owner.ErrorText(ex));
                            SetBusy(false);
                        }
                        return;
                    }
                    // States that JoinReturnsToForm selects end polling, withdraw the request and
                    // show in failure colour; any other state keeps polling.
                    if (JoinReturnsToForm(joinStatus.state))
                    {
                        StopPolling();
                        try
                        {
                            owner._pending.JoinCancel();
                        }
                        catch
                        {
                        }
                        knocked = false;
                        ShowStatus(RestoreStatusKey(joinStatus.state, joinStatus.message), true);
                        SetBusy(false);
                    }
                }
                finally
                {
                    polling = false;
                }
            };
            poll.Start();
        }

        internal void OnLoaded(object sender, RoutedEventArgs e)
        {
            pw.Focus();
        }
    }

    /// <summary>The search dialog's state.</summary>
    private sealed partial class SearchPopupState
    {
        public ToggleButton filtersToggle;
        public ShellStrings s;
        public SearchFilters filters;
        public Action previewOpenFile;
        public List<object> rows;
        public object attachmentsHeader;
        public TextBox box;
        public int searchGeneration;
        public ListBox list;
        public TextBlock hint;
        public TextBlock indexing;
        public List<FolderMeta> folders;
        public ComboBox folderBox;
        public MainWindow owner;
        public Color sub;
        public Color fg;
        public Window win;
        public int previewToken;
        public Button previewOpen;
        public TextBlock previewTitle;
        public TextBlock previewWhere;
        public TextBlock previewBody;
        public DispatcherTimer refreshTimer;
        public CheckBox titleOnly;
        public ComboBox dateBox;
        public DatePicker fromPicker;
        public DatePicker toPicker;
        public ToggleButton previewToggle;
        public Border preview;
        public Grid split;
        public StackPanel conditions;

        /// <summary>Marks the filters button with a dot while any filter differs from the defaults.</summary>
        internal void RefreshFiltersToggle()
        {
            // Appends a dot to the label whenever filters.IsDefault is false.
            filtersToggle.Content = s["search.filters", "검색 조건"] + (filters.IsDefault ? "" : " •");
        }

        internal void OnPreviewOpenClick(object sender, RoutedEventArgs e)
        {
            // Does nothing when no open action has been set.
            previewOpenFile?.Invoke();
        }
    }
}
