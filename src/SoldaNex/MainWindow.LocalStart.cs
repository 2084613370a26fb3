/*
 * Drives the start screen's local-vault route and the create-vault form. BuildLocalStart redraws
 * the whole panel from _localFound and _localSelected each time the selection changes. A selected
 * vault whose id is in _localDeviceWrapped gets a device-unlock button; any other selected vault
 * gets a password entry. Both open paths check the per-device vault cap and a running org join
 * before they disable the start controls, then unlock and pass the session on through
 * SessionAfterOpening, FinishUnlock and BringUpBackgroundSessions. ShowCreate is the single entry
 * into the create form: SetCreateMode re-hosts the shared base panel and toggles rows for each
 * mode, and CreateSimpleOrAccount creates and unlocks the vault and, in Account mode, binds it to
 * an account.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// Partial class `MainWindow`.
/// </summary>
public partial class MainWindow
{
    /// <summary>
    /// Clears and rebuilds every child on each call, so a card click only has to update
    /// _localSelected and call this again to move the selection and swap the controls below the
    /// list.
    /// </summary>
    private void BuildLocalStart()
    {
        var strings = Strings;
        var panel = StartLocal;
        panel.Children.Clear();
        var back = StartLink("← " + strings["common.cancel", "취소"], () => ShowStartRoute(StartRoute.Welcome));
        back.HorizontalAlignment = HorizontalAlignment.Left;
        back.Margin = new Thickness(0, 0, 0, 10);
        panel.Children.Add(back);
        // A null list means the device scan has not answered yet, so only the opening text shows.
        // An empty list falls through and shows both headings with no cards.
        if (_localFound == null)
        {
            panel.Children.Add(new TextBlock { Text = strings["lockscreen.opening", "여는 중…"], Foreground = Brushes.Gray });
            return;
        }
        panel.Children.Add(new TextBlock
        {
            Text = strings["local.found_title", "이전에 쓰던 저장소가 있습니다"],
            FontSize = 18, FontWeight = FontWeights.SemiBold, TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 6)
        });
        panel.Children.Add(new TextBlock
        {
            Text = strings["local.found_desc", ""],
            FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 12)
        });
        foreach (var row in _localFound)
        {
            // Selection is matched by vaultId rather than by reference, so a row object from a
            // later scan still shows as selected.
            var selected = _localSelected?.vaultId == row.vaultId;
            var content = new Grid();
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var text = new StackPanel();
            text.Children.Add(new TextBlock { Text = row.folderName, FontWeight = FontWeights.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis });
            text.Children.Add(new TextBlock { Text = LocalSubtitle(row), FontSize = 11, Foreground = Brushes.Gray });
            content.Children.Add(text);
            // Only the selected card gets the second, auto-width column with the icon; other cards
            // leave that column empty.
            if (selected)
            {
                var check = new TextBlock
                {
                    Text = "\uE73E", FontFamily = IconFont, VerticalAlignment = VerticalAlignment.Center,
                    Foreground = new SolidColorBrush(Color.FromRgb(0x3E, 0x7B, 0xC3))
                };
                Grid.SetColumn(check, 1);
                content.Children.Add(check);
            }
            var card = new Button { Content = content };
            card.SetResourceReference(StyleProperty, "StartCardBtn");
            card.Margin = new Thickness(0, 0, 0, 8);
            var captured = row;
            // Selecting a card stores that row and redraws the whole panel, which moves the check
            // icon and shows the matching unlock controls.
            card.Click += (_, __) => { _localSelected = captured; BuildLocalStart(); };
            panel.Children.Add(card);
        }
        // Device unlock takes precedence: when the selected vault's id is in _localDeviceWrapped,
        // no password box is offered at all.
        if (_localSelected is { } wrappedSel && _localDeviceWrapped.Contains(wrappedSel.vaultId))
        {
            panel.Children.Add(new TextBlock
            {
                Text = strings["security.unlock_device_hint", ""],
                FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 8)
            });
            // IsDefault lets Enter trigger device unlock. The enabled state comes from _startBusy
            // at the moment the panel was built.
            var deviceBtn = new Button
            {
                Content = strings["security.unlock_device", "기기 인증으로 열기"],
                Padding = new Thickness(16, 6, 16, 6),
                HorizontalAlignment = HorizontalAlignment.Left,
                IsDefault = true,
                IsEnabled = !_startBusy
            };
            deviceBtn.Click += async (_, __) => await OpenFoundVaultWithDevice(wrappedSel);
            panel.Children.Add(deviceBtn);
        }
        else if (_localSelected is { } sel)
        {
            // The vault's folder name is put into the prompt through the {name} placeholder.
            panel.Children.Add(new TextBlock
            {
                Text = strings["local.open_password", "‘{name}’ 저장소의 비밀번호를 입력하세요.",
                    ("name", sel.folderName)],
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 4),
            });
            var pw = new PasswordBox { Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 6) };
            panel.Children.Add(pw);
            // Remember starts checked, and its value is passed as the remember flag of the unlock
            // call.
            var remember = new CheckBox
            {
                Content = strings["lockscreen.remember_device", "이 기기에서 기억하기"],
                IsChecked = true, Margin = new Thickness(0, 0, 0, 10),
            };
            panel.Children.Add(remember);
            // Starts disabled, because the password box is empty when the panel is built.
            var open = new Button
            {
                Content = strings["local.open", "이 저장소 열기"],
                Padding = new Thickness(16, 6, 16, 6),
                HorizontalAlignment = HorizontalAlignment.Left,
                IsDefault = true,
                IsEnabled = false,
            };
            // Enabled only while the box holds at least one character and no start action is busy.
            pw.PasswordChanged += (_, __) => open.IsEnabled = !_startBusy && pw.Password.Length > 0;
            var captured = sel;
            // The password and the checkbox are read when the button is clicked, not when the
            // handler is attached.
            open.Click += async (_, __) => await OpenFoundVault(captured, pw.Password, remember.IsChecked == true);
            panel.Children.Add(open);
            /* Focus only after the entry is in the tree: focusing hidden parent
               boxes doesn't work. */
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => pw.Focus()));
        }
        // Shown in every state of the list, even with no selection. Cancelling the create form it
        // opens returns to this local route rather than to the welcome screen.
        var more = new Button
        {
            Content = strings["local.create_new", "새로 만들기"],
            Padding = new Thickness(16, 6, 16, 6),
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 14, 0, 0),
        };
        more.Click += (_, __) => ShowCreate(CreateMode.Simple, () => ShowStartRoute(StartRoute.Local));
        panel.Children.Add(more);
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <returns>The result.</returns>
    private string LocalSubtitle(FoundVaultFfi row)
    {
        var strings = Strings;
        // Any role other than exactly "owner", including an empty or unknown value, is labelled as
        // participant.
        var role = row.role == "owner" ? strings["users.role_owner", "소유자"] : strings["users.role_participant", "참여자"];
        // A zero or negative createdAt counts as an unknown creation time, so only the role is
        // shown.
        if (row.createdAt <= 0) { return role; }
        // createdAt is read as Unix epoch milliseconds, converted to local time, and then
        // formatted with the current culture's short date pattern "d".
        var date = DateTimeOffset.FromUnixTimeMilliseconds(row.createdAt).LocalDateTime;
        var stamp = date.ToString("d", CultureInfo.CurrentCulture);
        return $"{role} · " + strings["local.created_on", "{date}에 만듦", ("date", stamp)];
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="password">The password.</param>
    /// <param name="remember">The remember.</param>
    private async Task OpenFoundVault(FoundVaultFfi row, string password, bool remember)
    {
        // Returns early while another start action is busy or when the password is empty, which is
        // the same rule the open button uses.
        if (_startBusy || password.Length == 0) { return; }
        // Clears an earlier error before the checks so that no stale message stays on screen.
        ShowLockError(null);
        // The cap only blocks vaults that are not yet registered on this device. Reopening a vault
        // that is already registered works even at the cap.
        if (RegisteredIdForPath(row.path) == null && VaultCapReached)
        {
            ShowLockError(Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."]);
            return;
        }
        // Checked before any control is disabled, so an early return here needs no cleanup.
        if (RefuseWhileOrgJoinRuns()) { return; }
        // From here on, the finally block re-enables the start controls and clears the busy text,
        // on success or on failure.
        SetStartEnabled(false);
        ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
        try
        {
            var app = HandleForOpening(row.path);
            var path = row.path;
            // The unlock runs on a worker thread so the window stays responsive. Because the await
            // starts on the UI thread, the code after it runs back on the UI thread.
            await Task.Run(() => app.Unlock(path, password, remember));
            SessionAfterOpening(app, path);
            FinishUnlock(true, password, true);
            BringUpBackgroundSessions();
        }
        catch (Exception err)
        {
            // Any exception from the unlock or from the session setup after it becomes lock-screen
            // error text instead of escaping the click handler.
            ShowLockError(ErrorText(err));
        }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="row">The row.</param>
    private async Task OpenFoundVaultWithDevice(FoundVaultFfi row)
    {
        // Uses the same busy guard, cap check and org-join check as the password path, but has no
        // password to test and hands the whole unlock to UnlockWithDevice.
        if (_startBusy) { return; }
        ShowLockError(null);
        if (RegisteredIdForPath(row.path) == null && VaultCapReached)
        {
            ShowLockError(Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."]);
            return;
        }
        if (RefuseWhileOrgJoinRuns()) { return; }
        SetStartEnabled(false);
        ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
        try
        {
            await UnlockWithDevice(row.path);
        }
        catch (Exception err)
        {
            ShowLockError(ErrorText(err));
        }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }
    /// <summary>
    /// Shows the create.
    /// </summary>
    /// <param name="mode">The mode.</param>
    /// <param name="onCancel">The on cancel.</param>
    /// <param name="accountEmail">The account email.</param>
    /// <param name="accountName">The account name.</param>
    internal void ShowCreate(CreateMode mode, Action? onCancel = null, string accountEmail = "", string accountName = "")
    {
        /*
         * Shared entrance for every new-space entry. Reaching create at the cap is
         * refused here, before any mode is set up.
         */

        if (RefuseOverCap()) { return; }
        // Email and name are always overwritten. A caller that passes neither resets them to
        // empty, so values from an earlier account entry don't carry over.
        _createAccountEmail = accountEmail;
        _createAccountName = accountName;
        // When onCancel is null, the back button falls back to the welcome route.
        _createCancel = onCancel;
        // The vault name is cleared only when the mode changes, so leaving and re-entering the
        // same mode keeps what was typed.
        if (mode != _createMode) { CreateVaultNameBox.Text = ""; }
        SetCreateMode(mode);
        ShowStartRoute(StartRoute.Create);
    }
    /// <summary>
    /// Sets the create mode.
    /// </summary>
    /// <param name="mode">The mode.</param>
    private void SetCreateMode(CreateMode mode)
    {
        // The field is set first, because ApplyCreateModeLabels and UpdateCreateEnabled below read
        // _createMode.
        _createMode = mode;
        var full = mode == CreateMode.Full;
        /*
         * The base panel lives in one host or the other, never both; an element has only
         * one parent, so both hosts are cleared before it is re-hosted.
         */

        CreateBaseHostTop.Content = null;
        CreateLocationExpander.Content = null;
        // Full mode shows the location panel at the top of the form. The other modes place it
        // inside a collapsible expander.
        if (full) { CreateBaseHostTop.Content = CreateBasePanel; }
        else
        {
            CreateLocationExpander.Content = CreateBasePanel;
            // The expander is collapsed each time a non-Full mode is set, so the location choice
            // starts tucked away.
            CreateLocationExpander.IsExpanded = false;
        }
        CreateLocationExpander.Visibility = full ? Visibility.Collapsed : Visibility.Visible;
        // Owner rows show in Account and Full modes and are hidden only in Simple mode.
        CreateOwnerPanel.Visibility = mode == CreateMode.Simple ? Visibility.Collapsed : Visibility.Visible;
        /*
         * Rows that only make sense for a chosen server are gated here, in one place,
         * for every caller.
         */

        CreateEmailPanel.Visibility = full ? Visibility.Visible : Visibility.Collapsed;
        CreateAccountOwnerMsg.Visibility = mode == CreateMode.Account ? Visibility.Visible : Visibility.Collapsed;
        CreateBackupPanel.Visibility = mode == CreateMode.Account ? Visibility.Visible : Visibility.Collapsed;
        // Account mode re-checks backup each time the mode is set, which overrides an earlier
        // uncheck by the user.
        if (mode == CreateMode.Account) { CreateBackupBox.IsChecked = true; }
        ApplyCreateModeLabels();
        UpdateCreateEnabled();
    }
    /*
     * Every mode supplies its own heading and button; Full keeps its own strings while the
     * other modes get simpler words.
     */

    /// <summary>
    /// Runs this operation.
    /// </summary>
    private void ApplyCreateModeLabels()
    {
        var strings = Strings;
        var full = _createMode == CreateMode.Full;
        // Account and Simple modes share the simpler heading and button text; only Full mode uses
        // its own strings.
        CreateTitle.Text = full ? strings["create.title", "새로운 저장소 만들기"] : strings["create.simple_title", "새 저장소"];
        CreateGoBtn.Content = full ? strings["lockscreen.create", "저장소 만들기"] : strings["create.start", "시작하기"];
        // Set in every mode but visible only in Account mode. With no account email, the text
        // shows with an empty email.
        CreateAccountOwnerMsg.Text = strings["create.account_owner", "계정: {email}", ("email", _createAccountEmail)];
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    private void PrefillCreateForMode()
    {
        // Full mode is left untouched. In the other modes, only empty fields are filled, so typed
        // input is never overwritten.
        if (_createMode == CreateMode.Full) { return; }
        if (CreateVaultNameBox.Text.Trim().Length == 0)
        {
            // The suggested name avoids names already used in the chosen base folder; see
            // SuggestedVaultName.
            CreateVaultNameBox.Text = SuggestedVaultName(CreateBaseBox.Text.Trim(), Strings["create.default_name", "내 노트"]);
        }
        if (_createMode == CreateMode.Account && CreateNameBox.Text.Trim().Length == 0)
        {
            // Prefers the account name passed to ShowCreate, and otherwise uses the saved
            // default_author setting.
            CreateNameBox.Text = _createAccountName.Length > 0 ? _createAccountName : _settings.GetString("default_author");
        }
        // Focus is deferred to Loaded priority so that it runs after the form has been laid out.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => CreatePwBox.Focus()));
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="basePath">The base path.</param>
    /// <param name="preferred">The preferred.</param>
    /// <returns>A string.</returns>
    internal static string SuggestedVaultName(string basePath, string preferred)
    {
        // A name counts as free when neither a folder nor a file of that name exists under
        // basePath.
        bool Free(string name)
        {
            try
            {
                var folder = Path.Combine(basePath, name);
                return !Directory.Exists(folder) && !File.Exists(folder);
            }
            catch
            {
                /*
                 * An invalid base (pasted garbage, unreachable drive) cannot be proven
                 * occupied. Free, not "taken" — else every candidate reads taken and the
                 * preferred name comes back regardless.
                 */

                return true;
            }
        }
        // An empty base folder cannot be checked, so the preferred name is returned as it is.
        if (basePath.Length == 0 || Free(preferred)) { return preferred; }
        // Tries "name 2" through "name 99". For example, if "Notes" and "Notes 2" both exist,
        // "Notes 3" is returned.
        for (var n = 2; n <= 99; n++)
        {
            var candidate = $"{preferred} {n}";
            if (Free(candidate)) { return candidate; }
        }
        // If all 98 numbered candidates are taken, it falls back to the preferred name even though
        // that name already exists.
        return preferred;
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event or command arguments.</param>
    private void CreateBack_Click(object sender, RoutedEventArgs e)
    {
        // Uses the cancel route given to ShowCreate, so the user returns to the screen that opened
        // the form.
        if (_createCancel is { } onCancel) { onCancel(); }
        else { ShowStartRoute(StartRoute.Welcome); }
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="password">The password.</param>
    /// <param name="name">The name.</param>
    /// <param name="email">The email.</param>
    private async Task CreateSimpleOrAccount(string path, string password, string name, string email)
    {
        // Mode and the backup choice are read before any await, so the worker and the later steps
        // use the values from the moment of the click.
        var mode = _createMode;
        var backup = CreateBackupBox.IsChecked == true;
        SetStartEnabled(false);
        ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
        try
        {
            var deviceName = DeviceDisplayName;
            // Relies on _pending being set before this runs; that app handle becomes the new
            // session.
            var app = _pending!;
            await Task.Run(() =>
            {
                // The folder is created before the vault; CreateDirectory succeeds without change
                // if the folder already exists.
                Directory.CreateDirectory(path);
                // Simple mode creates a local vault and keeps the password. Both branches publish
                // the owner key.
                if (mode == CreateMode.Simple)
                {
                    app.CreateVaultLocal(path, password);
                    app.RememberPassword(password);
                    PublishOwnerKeyOfNewSpace(app, password);
                }
                else
                {
                    // In Account and Full modes, the vault is unlocked with remember on and the
                    // owner key is published before the owner identity is claimed with the device
                    // name and platform tag.
                    app.CreateVault(path, password);
                    app.Unlock(path, password, true);
                    PublishOwnerKeyOfNewSpace(app, password);
                    app.VaultClaimIdentityAsOwner(name, email, deviceName, PlatformTag);
                }
            });
            SessionAfterOpening(app, path);
            // Binding, sync and backup happen only in Account mode. Full mode runs the same
            // creation steps above but skips this whole block.
            if (mode == CreateMode.Account)
            {
                AdoptAsDefaultAuthorIfUnset(name);
                /* Bind to the normalized account, falling back to the typed value. */

                var account = NormalizedEmail(email) ?? email;
                /*
                 * The account picked in the combo decides which account binds the new
                 * space; the typed account is the fallback.
                 */

                string bindKey = PickedAccount(CreateAccountCombo) ?? account;
                // The binding account can differ from the one used for backup below, which always
                // uses the normalized or typed email.
                LinkActiveSpace(bindKey);
                /*
                 * An entitled binding account turns on WAN sync for the new space.
                 */

                if (AccountsNow.Account(bindKey)?.Entitled ?? false)
                {
                    var nSession = ActiveSession;
                    if (nSession != null) { try { SettingsFor(nSession).Set("sync_wan_enabled", System.Text.Json.Nodes.JsonValue.Create(true)!); } catch { } }
                }
                /*
                 * Turn backup on for the account, then push the registered vaults in the
                 * background.
                 */

                if (backup)
                {
                    // Pending settings writes are flushed before the app changes the backup flag,
                    // and the settings are reloaded after it, so the in-memory settings include
                    // the change.
                    try
                    {
                        _settings.FlushWrites();
                        app.AccountSetBackupEnabled(account, true);
                        _settings.Reload();
                        // The path list is taken on the UI thread, before the background push
                        // starts.
                        var paths = RegisteredVaultPaths();
                        // The push is not awaited and its failures are dropped, so the create
                        // finishes without waiting for the backup.
                        _ = Task.Run(() =>
                        {
                            try { app.AccountBackupPush(account, paths); } catch { }
                        });
                    }
                    catch (Exception backupErr) { MessageBox.Show(this, ErrorText(backupErr)); }
                }
                NotifyAccountsChanged();
            }
            // Runs in every mode, after the new session has been set up.
            CleanUpDefaultVaultDirIfUnused(path);
            // Unlike the open path, no password is passed on here.
            FinishUnlock(true, null, false);
            BringUpBackgroundSessions();
        }
        catch (Exception err)
        {
            ShowLockError(ErrorText(err));
        }
        finally
        {
            SetStartEnabled(true);
            ShowLockBusy(null);
        }
    }
}
