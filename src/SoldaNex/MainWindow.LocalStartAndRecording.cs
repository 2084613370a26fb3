/*
 * Builds three start-up screens and the recording controls. The local start screen lists the
 * vaults found on this device; picking one rebuilds the screen with either a password form or a
 * device-unlock button, and both paths lead to the shared open sequence. The create screen has
 * three modes (Simple, Account, Full) that rearrange one set of controls, and
 * CreateSimpleOrAccount creates, unlocks and registers the new vault. The recording part builds
 * the speech recorder lazily, checks whether the language and models are downloaded, and keeps the
 * toolbar button, the per-panel bars and a reusable popup in step with the recorder's state. The
 * fields _localFound, _localSelected, _startBusy, _createMode, _recorder and _recordPopup carry
 * state between these calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex
{
    public partial class MainWindow : Window
    {
        //  로컬 시작 화면 — 이 기기에서 찾은 저장소 목록과 여는 방법

        private void BuildLocalStart()
        {
            // The whole panel is rebuilt from the fields on every call, and clicking a card calls
            // it again. So the check mark and the password or device section always follow
            // _localSelected, and no per-card state needs updating.
            var s = Strings;
            var panel = StartLocal;
            // The rebuild adds every child again, so without this clear each selection click would
            // stack a second copy of the screen below the first.
            panel.Children.Clear();
            var back = StartLink("← " + s["common.cancel", "취소"], () => ShowStartRoute(StartRoute.Welcome));
            back.HorizontalAlignment = HorizontalAlignment.Left;
            back.Margin = new Thickness(0, 0, 0, 10);
            panel.Children.Add(back);
            // A null list means the search has not produced a result yet, so only the back link
            // and a busy note are shown. An empty list is different: it still shows the titles and
            // the create button.
            if (_localFound == null)
            {
                panel.Children.Add(new TextBlock { Text = s["lockscreen.opening", "여는 중…"], Foreground = Brushes.Gray });
                return;
            }
            panel.Children.Add(new TextBlock
            {
                Text = s["local.found_title", "이전에 쓰던 저장소가 있습니다"],
                FontSize = 18,
                FontWeight = FontWeights.SemiBold,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 6),
            });
            panel.Children.Add(new TextBlock
            {
                Text = s["local.found_desc", ""],
                FontSize = 11,
                Foreground = Brushes.Gray,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 12),
            });
            foreach (var found in _localFound)
            {
                // Cards are matched by vaultId, not by object. With nothing selected the left side
                // is null, so no card gets the mark.
                bool selected = _localSelected?.vaultId == found.vaultId;
                var grid = new Grid();
                // Two columns: the star column takes the name and subtitle, and the auto column
                // only sizes to the check mark when one is added.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                var texts = new StackPanel();
                texts.Children.Add(new TextBlock { Text = found.folderName, FontWeight = FontWeights.SemiBold, TextTrimming = TextTrimming.CharacterEllipsis });
                texts.Children.Add(new TextBlock { Text = LocalSubtitle(found), FontSize = 11, Foreground = Brushes.Gray });
                grid.Children.Add(texts);
                if (selected)
                {
                    var check = new TextBlock
                    {
                        Text = "\uE73E",
                        FontFamily = IconFont,
                        Foreground = new SolidColorBrush(Color.FromRgb(62, 123, 195)),
                        VerticalAlignment = VerticalAlignment.Center,
                    };
                    Grid.SetColumn(check, 1);
                    grid.Children.Add(check);
                }
                var card = new Button { Content = grid };
                card.SetResourceReference(FrameworkElement.StyleProperty, "StartCardBtn");
                card.Margin = new Thickness(0, 0, 0, 8);
                var row = found;
                // A click makes this card's row the selection and redraws the screen, which moves
                // the mark and swaps in the matching unlock section below the list.
                card.Click += (_, _) =>
                {
                    _localSelected = row;
                    BuildLocalStart();
                };
                panel.Children.Add(card);
            }
            var wrappedSel = _localSelected;
            // Whether the vault was recorded as device-wrapped decides the unlock path: device
            // authentication here, a password form otherwise.
            if (wrappedSel != null && _localDeviceWrapped.Contains(wrappedSel.vaultId))
            {
                // 기기 보호로 감싼 저장소 — 비밀번호 없이 기기 인증으로 연다
                panel.Children.Add(new TextBlock
                {
                    Text = s["security.unlock_device_hint", ""],
                    FontSize = 11,
                    Foreground = Brushes.Gray,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(0, 6, 0, 8),
                });
                var go = new Button
                {
                    Content = s["security.unlock_device", "기기 인증으로 열기"],
                    Padding = new Thickness(16, 6, 16, 6),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    IsDefault = true,
                    IsEnabled = !_startBusy,
                };
                // The handler captures the selection as it was at build time, and each new
                // selection rebuilds the screen with a fresh button.
                go.Click += async (_, _) => await OpenFoundVaultWithDevice(wrappedSel);
                panel.Children.Add(go);
            }
            else
            {
                var sel = _localSelected;
                if (sel != null)
                {
                    panel.Children.Add(new TextBlock
                    {
                        Text = s["local.open_password", "‘{name}’ 저장소의 비밀번호를 입력하세요.", ("name", sel.folderName)],
                        TextWrapping = TextWrapping.Wrap,
                        Margin = new Thickness(0, 6, 0, 4),
                    });
                    var pw = new PasswordBox { Padding = new Thickness(6, 4, 6, 4), Margin = new Thickness(0, 0, 0, 6) };
                    panel.Children.Add(pw);
                    var remember = new CheckBox
                    {
                        Content = s["lockscreen.remember_device", "이 기기에서 기억하기"],
                        IsChecked = true,
                        Margin = new Thickness(0, 0, 0, 10),
                    };
                    panel.Children.Add(remember);
                    // The button starts disabled and is only enabled by the PasswordChanged
                    // handler. It needs a non-empty password and no start operation running.
                    var open = new Button
                    {
                        Content = s["local.open", "이 저장소 열기"],
                        Padding = new Thickness(16, 6, 16, 6),
                        HorizontalAlignment = HorizontalAlignment.Left,
                        IsDefault = true,
                        IsEnabled = false,
                    };
                    pw.PasswordChanged += (_, _) => open.IsEnabled = !_startBusy && pw.Password.Length > 0;
                    open.Click += async (_, _) => await OpenFoundVault(sel, pw.Password, remember.IsChecked == true);
                    panel.Children.Add(open);
                    // The focus call is queued at Input priority, which runs after layout. By then
                    // the newly added box is in the visual tree and can take focus.
                    Dispatcher.BeginInvoke(new Action(() => pw.Focus()), DispatcherPriority.Input);
                }
            }
            var createNew = new Button
            {
                Content = s["local.create_new", "새로 만들기"],
                Padding = new Thickness(16, 6, 16, 6),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 14, 0, 0),
            };
            // Creating from here uses Simple mode, and cancelling returns to this local list
            // rather than the welcome screen.
            createNew.Click += (_, _) => ShowCreate(CreateMode.Simple, () => ShowStartRoute(StartRoute.Local), "", "");
            panel.Children.Add(createNew);
        }

        // 역할 · 만든 날짜
        private string LocalSubtitle(FoundVaultFfi row)
        {
            var s = Strings;
            // Any role string other than "owner", including an empty one, is shown as participant.
            var role = row.role == "owner" ? s["users.role_owner", "소유자"] : s["users.role_participant", "참여자"];
            // createdAt is in Unix milliseconds. Zero or negative means no date is known, so only
            // the role is returned.
            if (row.createdAt <= 0) return role;
            // A positive value is converted to local time and printed with the current culture's
            // short date pattern ("d").
            var date = DateTimeOffset.FromUnixTimeMilliseconds(row.createdAt).LocalDateTime.ToString("d", CultureInfo.CurrentCulture);
            return role + " · " + s["local.created_on", "{date}에 만듦", ("date", date)];
        }

        private async Task OpenFoundVault(FoundVaultFfi row, string password, bool remember)
        {
            // The busy and empty-password checks repeat the button's enabled rules, because a
            // handler queued before the state changed can still arrive.
            if (_startBusy || password.Length == 0) return;
            ShowLockError(null);
            // The vault cap applies only to a path not yet registered, so a vault already on the
            // device can be reopened even at the cap.
            if (RegisteredIdForPath(row.path) == null && VaultCapReached)
            {
                ShowLockError(Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."]);
                return;
            }
            if (RefuseWhileOrgJoinRuns()) return;
            SetStartEnabled(false);
            ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
            try
            {
                // Unlock runs on the thread pool so the window stays responsive. Session setup,
                // FinishUnlock and starting the background sessions then run back on the UI thread
                // in that order.
                var app = HandleForOpening(row.path);
                var path = row.path;
                await Task.Run(() => app.Unlock(path, password, remember));
                SessionAfterOpening(app, path);
                FinishUnlock(true, password, true);
                BringUpBackgroundSessions();
            }
            catch (Exception e)
            {
                // Any failure, such as a wrong password, ends up as the lock-screen error text.
                // The finally block re-enables the start controls either way.
                ShowLockError(ErrorText(e));
            }
            finally
            {
                SetStartEnabled(true);
                ShowLockBusy(null);
            }
        }

        /// <summary>
        /// Follows the same guards and busy handling as OpenFoundVault. The only difference is that
        /// UnlockWithDevice does the whole open with no password.
        /// </summary>
        private async Task OpenFoundVaultWithDevice(FoundVaultFfi row)
        {
            if (_startBusy) return;
            ShowLockError(null);
            if (RegisteredIdForPath(row.path) == null && VaultCapReached)
            {
                ShowLockError(Strings["error.vault_limit", "한 기기에 저장소는 8개까지 추가할 수 있습니다."]);
                return;
            }
            if (RefuseWhileOrgJoinRuns()) return;
            SetStartEnabled(false);
            ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
            try
            {
                await UnlockWithDevice(row.path);
            }
            catch (Exception e)
            {
                ShowLockError(ErrorText(e));
            }
            finally
            {
                SetStartEnabled(true);
                ShowLockBusy(null);
            }
        }

        //  저장소 만들기 화면

        internal void ShowCreate(CreateMode mode, Action? onCancel = null, string accountEmail = "", string accountName = "")
        {
            // The cap is checked before any field changes, so a refusal leaves the previous create
            // state as it was.
            if (RefuseOverCap()) return;
            // These values are read later by ApplyCreateModeLabels, PrefillCreateForMode and
            // CreateBack_Click.
            _createAccountEmail = accountEmail;
            _createAccountName = accountName;
            _createCancel = onCancel;
            // The typed name is cleared only when the mode changes. Reopening the same mode keeps
            // what the user entered.
            if (mode != _createMode) CreateVaultNameBox.Text = "";
            SetCreateMode(mode);
            ShowStartRoute(StartRoute.Create);
        }

        // 전체 모드는 위치를 위에 펼쳐 두고, 나머지는 접힌 '위치' 안에 넣는다
        private void SetCreateMode(CreateMode mode)
        {
            _createMode = mode;
            bool full = mode == CreateMode.Full;
            // The panel is detached from both hosts first. A WPF element can have only one logical
            // parent, so assigning it to one host while the other still holds it would throw.
            CreateBaseHostTop.Content = null;
            CreateLocationExpander.Content = null;
            if (full)
            {
                CreateBaseHostTop.Content = CreateBasePanel;
            }
            else
            {
                CreateLocationExpander.Content = CreateBasePanel;
                CreateLocationExpander.IsExpanded = false;
            }
            CreateLocationExpander.Visibility = full ? Visibility.Collapsed : Visibility.Visible;
            // Simple hides the owner fields; Full shows the email fields; only Account shows the
            // account message and the backup option, with backup checked.
            CreateOwnerPanel.Visibility = mode == CreateMode.Simple ? Visibility.Collapsed : Visibility.Visible;
            CreateEmailPanel.Visibility = full ? Visibility.Visible : Visibility.Collapsed;
            CreateAccountOwnerMsg.Visibility = mode == CreateMode.Account ? Visibility.Visible : Visibility.Collapsed;
            CreateBackupPanel.Visibility = mode == CreateMode.Account ? Visibility.Visible : Visibility.Collapsed;
            if (mode == CreateMode.Account) CreateBackupBox.IsChecked = true;
            ApplyCreateModeLabels();
            UpdateCreateEnabled();
        }

        private void ApplyCreateModeLabels()
        {
            var s = Strings;
            bool full = _createMode == CreateMode.Full;
            CreateTitle.Text = full ? s["create.title", "새로운 저장소 만들기"] : s["create.simple_title", "새 저장소"];
            CreateGoBtn.Content = full ? s["lockscreen.create", "저장소 만들기"] : s["create.start", "시작하기"];
            // The account email goes into the message in every mode, but the message is only
            // visible in Account mode.
            CreateAccountOwnerMsg.Text = s["create.account_owner", "계정: {email}", ("email", _createAccountEmail)];
        }

        private void PrefillCreateForMode()
        {
            // Nothing is prefilled while the mode still holds the enum's default value.
            if (_createMode == default) return;
            if (CreateVaultNameBox.Text.Trim().Length == 0)
                CreateVaultNameBox.Text = SuggestedVaultName(CreateBaseBox.Text.Trim(), Strings["create.default_name", "내 노트"]);
            if (_createMode == CreateMode.Account && CreateNameBox.Text.Trim().Length == 0)
                CreateNameBox.Text = _createAccountName.Length > 0 ? _createAccountName : _settings.GetString("default_author", "");
            Dispatcher.BeginInvoke(new Action(() => CreatePwBox.Focus()), DispatcherPriority.Input);
        }

        // 이미 있는 폴더·파일과 겹치면 "이름 2", "이름 3"… 으로 비어 있는 이름을 찾는다
        internal static string SuggestedVaultName(string basePath, string preferred)
        {
            // A name is free when neither a folder nor a file exists at that path. A path that
            // throws while being checked also counts as free.
            bool Free(string name)
            {
                try
                {
                    var dir = Path.Combine(basePath, name);
                    return !Directory.Exists(dir) && !File.Exists(dir);
                }
                catch
                {
                    return true;
                }
            }
            // With no base folder nothing is checked. For example, if "Notes" and "Notes 2" both
            // exist under the base, the loop returns "Notes 3".
            if (basePath.Length == 0 || Free(preferred)) return preferred;
            for (int n = 2; n <= 99; n++)
            {
                if (Free($"{preferred} {n}")) return $"{preferred} {n}";
            }
            // If every suffix from 2 to 99 is taken, the preferred name comes back unchanged.
            return preferred;
        }

        private void CreateBack_Click(object sender, RoutedEventArgs e)
        {
            // A cancel callback given to ShowCreate takes priority. Without one, Back goes to the
            // welcome screen.
            var cancel = _createCancel;
            if (cancel != null)
            {
                cancel();
                return;
            }
            ShowStartRoute(StartRoute.Welcome);
        }

        private async Task CreateSimpleOrAccount(string path, string password, string name, string email)
        {
            // The mode and the backup box are read before any await, so later UI changes cannot
            // alter this run.
            var mode = _createMode;
            bool backup = CreateBackupBox.IsChecked == true;
            SetStartEnabled(false);
            ShowLockBusy(Strings["lockscreen.opening", "여는 중…"]);
            try
            {
                var deviceName = DeviceDisplayName;
                var app = _pending!;
                await Task.Run(() =>
                {
                    // Simple mode creates a local vault and remembers the password, with no Unlock
                    // call here. Other modes create, unlock with remembering on, publish the owner
                    // key, and then claim the owner identity with the device name.
                    Directory.CreateDirectory(path);
                    if (mode == CreateMode.Simple)
                    {
                        app.CreateVaultLocal(path, password);
                        app.RememberPassword(password);
                        PublishOwnerKeyOfNewSpace(app, password);
                        return;
                    }
                    app.CreateVault(path, password);
                    app.Unlock(path, password, true);
                    PublishOwnerKeyOfNewSpace(app, password);
                    app.VaultClaimIdentityAsOwner(name, email, deviceName, PlatformTag);
                });
                // Session setup runs back on the UI thread only after all background steps have
                // succeeded. A throw in any of them goes straight to the error text.
                SessionAfterOpening(app, path);
                if (mode == CreateMode.Account)
                {
                    AdoptAsDefaultAuthorIfUnset(name);
                    var account = NormalizedEmail(email) ?? email;
                    // An account picked in the combo box wins over the normalized typed email, and
                    // the normalized email wins over the raw one.
                    var linked = PickedAccount(CreateAccountCombo) ?? account;
                    LinkActiveSpace(linked);
                    // For an entitled account, WAN sync is switched on in the new space's
                    // settings. A failure to write that setting does not stop the creation.
                    if (AccountsNow.Account(linked)?.Entitled ?? false)
                    {
                        var session = ActiveSession;
                        if (session != null)
                        {
                            try { SettingsFor(session).Set("sync_wan_enabled", JsonValue.Create(true)); }
                            catch { }
                        }
                    }
                    if (backup)
                    {
                        try
                        {
                            // Pending settings writes are flushed before the core call and the
                            // settings are reloaded after it, so both sides see the same values
                            // around the backup switch.
                            _settings.FlushWrites();
                            app.AccountSetBackupEnabled(account, true);
                            _settings.Reload();
                            var paths = RegisteredVaultPaths();
                            // The first backup push is started without being awaited and its
                            // failures are swallowed. The vault paths are read on the UI thread
                            // before it starts.
                            _ = Task.Run(() =>
                            {
                                try { app.AccountBackupPush(account, paths); }
                                catch { }
                            });
                        }
                        catch (Exception ex)
                        {
                            // A failed backup switch is only reported in a message box. The new
                            // vault still opens.
                            MessageBox.Show(this, ErrorText(ex));
                        }
                    }
                    NotifyAccountsChanged();
                }
                CleanUpDefaultVaultDirIfUnused(path);
                // No password is passed to FinishUnlock here, unlike the open path.
                FinishUnlock(true, null, false);
                BringUpBackgroundSessions();
            }
            catch (Exception e)
            {
                ShowLockError(ErrorText(e));
            }
            finally
            {
                SetStartEnabled(true);
                ShowLockBusy(null);
            }
        }

        //  AI 녹음

        internal SpeechModelsStore SpeechModels => _speechModels ??= new SpeechModelsStore(_configDir, Dispatcher);

        internal SpeechRecorder Recorder
        {
            get
            {
                if (_recorder == null)
                {
                    // The recorder is built on first use. Wrote refreshes the tree only when the
                    // written app is the active session's, so writes to a background space leave
                    // the visible tree alone.
                    _recorder = new SpeechRecorder(_configDir, () => Strings, Dispatcher)
                    {
                        Readiness = SpeechReadinessNow,
                        HostFor = TranscriptHostFor,
                        Wrote = app =>
                        {
                            if (ReferenceEquals(ActiveSession?.App, app)) RefreshTree();
                        },
                    };
                    // Every recorder change refreshes the button, the panel bars and any open
                    // status popup.
                    _recorder.Changed += UpdateRecordUi;
                }
                return _recorder;
            }
        }

        // 언어·모델(화자 구분을 켰으면 그 모델까지)이 모두 내려받아졌을 때만 준비됨
        internal SpeechReadiness SpeechReadinessNow()
        {
            var language = _settings.GetString("stt_language", "");
            var model = _settings.GetString("stt_model", "");
            // Both a language and a model name must be set; otherwise setup is missing, whatever
            // files are present.
            if (language.Length == 0 || model.Length == 0) return new SpeechReadiness.NotSetUp();
            string? diarizeModel = null;
            if (_settings.GetBool("stt_diarize", false))
            {
                // With speaker separation on, its model is checked first. If it is still missing,
                // the result is Downloading with its percent, or NotSetUp, even when the speech
                // model is ready.
                diarizeModel = SpeechModels.ModelPath("wespeaker-resnet34");
                if (diarizeModel == null)
                {
                    var diarizePercent = SpeechModels.DownloadingPercent("wespeaker-resnet34");
                    if (diarizePercent is int dp) return new SpeechReadiness.Downloading(dp);
                    return new SpeechReadiness.NotSetUp();
                }
            }
            var modelPath = SpeechModels.ModelPath(model);
            // For example, with the model file present the result is Ready. With no file but a
            // download at 40, it is Downloading(40). With neither, it is NotSetUp.
            if (modelPath != null) return new SpeechReadiness.Ready(modelPath, language, diarizeModel);
            var percent = SpeechModels.DownloadingPercent(model);
            if (percent is int p) return new SpeechReadiness.Downloading(p);
            return new SpeechReadiness.NotSetUp();
        }

        // 받아쓰기를 붙일 패널 — 초점 패널이 그 문서면 그것, 아니면 그 문서를 연 첫 패널
        private PanelHost? TranscriptHostFor(QuanotroApp app, string docId)
        {
            // A transcript can only attach to the active space, so a recording from another space
            // gets no host.
            if (!ReferenceEquals(ActiveSession?.App, app)) return null;
            int focused = _panels.FocusedPanel;
            // The focused index is bounds-checked and its host null-checked before use. If that
            // panel doesn't show the document in this app, the first matching host is used.
            if (focused >= 0 && focused < _hosts.Count)
            {
                var host = _hosts[focused];
                if (host != null && host.CurrentDocId == docId && ReferenceEquals(host.App, app)) return host;
            }
            return _hosts.FirstOrDefault(h => h.CurrentDocId == docId && ReferenceEquals(h.App, app));
        }

        private string? RecordTargetDocId()
        {
            var docId = _panels.Focused.ActiveDocId;
            // Databases and spreadsheets cannot be recording targets, and neither can a panel with
            // no document.
            if (docId == null || IsDatabase(docId) || IsSpreadsheet(docId)) return null;
            return docId;
        }

        /// <summary>
        /// The support check runs once and its answer is cached, including a false caused by an
        /// exception.
        /// </summary>
        private bool SpeechSupportedHere => _speechSupported ??= SafeSpeechSupported();

        private static bool SafeSpeechSupported()
        {
            try
            {
                return QuanotroFfiMethods.SpeechSupported();
            }
            catch
            {
                return false;
            }
        }

        private void UpdateRecordUi()
        {
            var recorder = _recorder;
            bool underWay = recorder?.IsUnderWay ?? false;
            // The button stays visible while a recording is under way even if the toolbar or
            // target would otherwise hide it. That keeps the status popup reachable.
            RecordBtn.Visibility = underWay || (SpeechSupportedHere && WorkspaceToolbar.Visibility == Visibility.Visible && RecordTargetDocId() != null)
                ? Visibility.Visible
                : Visibility.Collapsed;
            RecordDot.Visibility = underWay ? Visibility.Visible : Visibility.Collapsed;
            RecordBtn.ToolTip = Strings["ai.record", "AI 녹음"];
            UpdateRecorderBars();
            // Only an open status popup is refreshed. A changed recorder state rebuilds it;
            // otherwise only the elapsed clock text is updated.
            if ((_recordPopup?.IsOpen ?? false) && _recordPopupStatus && recorder != null)
            {
                if (recorder.State != _recordPopupState)
                {
                    FillStatusPopup();
                    return;
                }
                var clock = _recordPopupClock;
                if (clock != null) clock.Text = SpeechRules.FormatElapsed(recorder.Elapsed);
            }
        }

        // 녹음 중인 문서를 보여 주는 패널에만 녹음 막대를 띄운다
        private void UpdateRecorderBars()
        {
            var recorder = _recorder;
            for (int i = 0; i < _slots.Count; i++)
            {
                // Slots can outnumber panels, and extra slots get no document so their bar hides.
                var docId = i < _panels.Panels.Count ? _panels.Panels[i].ActiveDocId : null;
                // A bar shows only when the panel's document and the active vault both match the
                // recording. The same document id in another vault does not match.
                bool showing = recorder != null && recorder.State != default && docId != null
                    && recorder.DocId == docId && recorder.VaultId == _activeVaultId;
                _slots[i].RecorderBar.Show(showing ? recorder : null, Strings);
            }
        }

        private void RecordBtn_Click(object sender, RoutedEventArgs e)
        {
            // One click either shows the status of a running recording, shows setup help when not
            // ready, or starts recording the focused document. It silently does nothing without a
            // target document or session.
            var recorder = Recorder;
            if (recorder.IsUnderWay)
            {
                ShowRecordPopup(true);
                return;
            }
            if (SpeechReadinessNow() is not SpeechReadiness.Ready)
            {
                ShowRecordPopup(false);
                return;
            }
            var docId = RecordTargetDocId();
            if (docId == null) return;
            var session = ActiveSession;
            if (session == null) return;
            var title = ResolveDocMeta(docId)?.title ?? "";
            recorder.Start(docId, title, session.VaultId, session.App);
        }

        private void ShowRecordPopup(bool status)
        {
            // The popup is built once and reused; each showing only refills its body. With
            // StaysOpen off, a click outside closes it.
            if (_recordPopup == null)
            {
                _recordPopupBody = new StackPanel { Width = 300 };
                var card = new Border
                {
                    Background = Brushes.White,
                    BorderBrush = new SolidColorBrush(Color.FromRgb(221, 218, 212)),
                    BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(6),
                    Padding = new Thickness(14),
                    Margin = new Thickness(0, 2, 8, 8),
                    Child = _recordPopupBody,
                    Effect = new DropShadowEffect { BlurRadius = 10, ShadowDepth = 2, Opacity = 0.18 },
                };
                _recordPopup = new Popup
                {
                    PlacementTarget = RecordBtn,
                    Placement = PlacementMode.Bottom,
                    StaysOpen = false,
                    AllowsTransparency = true,
                    Child = card,
                };
            }
            // The flag tells UpdateRecordUi whether the open popup is the status view that needs
            // refreshing.
            _recordPopupStatus = status;
            if (status) FillStatusPopup();
            else FillSetupPopup();
            _recordPopup.IsOpen = true;
        }

        // 아직 준비되지 않았을 때 — 내려받는 중이면 진행률, 아니면 설정 안내
        private void FillSetupPopup()
        {
            var body = _recordPopupBody!;
            body.Children.Clear();
            var s = Strings;
            body.Children.Add(new TextBlock
            {
                Text = s["ai.record_setup_title", "AI 음성 인식을 먼저 설정하세요"],
                FontWeight = FontWeights.SemiBold,
                TextWrapping = TextWrapping.Wrap,
            });
            var model = _settings.GetString("stt_model", "");
            // Progress is looked up only when a model name is set. Otherwise the setup
            // instructions are shown.
            int? percent = model.Length > 0 ? SpeechModels.DownloadingPercent(model) : null;
            var message = percent is int p
                ? s["ai.record_downloading", "모델을 내려받는 중입니다 {percent}%"].Replace("{percent}", p.ToString())
                : s["ai.record_setup_body", "설정 ▸ AI 연결 ▸ AI 음성 인식에서 언어와 Whisper 모델을 고르고 모델을 내려받으면 녹음할 수 있습니다."];
            body.Children.Add(new TextBlock
            {
                Text = message,
                Foreground = Brushes.DimGray,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 6, 0, 10),
            });
            var openSettings = new Button
            {
                Content = s["ai.record_open_settings", "설정 열기"],
                Padding = new Thickness(10, 3, 10, 3),
                HorizontalAlignment = HorizontalAlignment.Right,
                IsDefault = true,
            };
            openSettings.Click += (_, _) =>
            {
                // The popup is closed before the settings open, so it is not left floating over
                // them.
                _recordPopup!.IsOpen = false;
                ShowSettings(false, true);
            };
            body.Children.Add(openSettings);
        }
    }
}
