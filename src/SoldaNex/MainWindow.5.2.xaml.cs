using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Uniffi = uniffi.quanotro_ffi;

namespace SoldaNex
{
    /// <summary>
    /// Multi-vault host: several vaults stay open at once, each with its own session; switching
    /// vaults only changes which session the UI shows.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>Vault-info's Pro badge / confirm flow re-runner.</summary>
        private Action _viProGate;
        private Action _viReloadContents; // recounts the contents section

        /// <summary>Tab title: the nickname when set, else the folder name.</summary>
        private string VaultInfoTabName()
        {
            var entry = (_vaultInfoId ?? _activeVaultId) is string a ? RegistryEntry(a) : null;
            if (entry == null) return Strings["sidebar.vault_info", "저장소 정보"];
            return VaultDisplayName(entry);
        }

        private void CloseVaultInfoIfShowing(string vaultId)
        {
            if (_vaultInfoId != vaultId) return;
            HideVaultInfoPage();
            if (ActiveSession != null) { ShowPanels(); UpdatePanels(); }
        }

        /// <summary>
        /// Vault-info tracks the registry: a removed vault closes its page, and the page is rebuilt
        /// when the vault's lock state no longer matches the one it was built for.
        /// </summary>
        private void VaultInfoRegistryChanged()
        {
            if (_vaultInfoId is not string id || VaultInfoPanel == null) return;
            if (RegistryEntry(id) == null) { CloseVaultInfoIfShowing(id); return; }
            if (_viBuiltUnlocked != (PageSession(id) != null)) BuildVaultInfo();
        }

        /// <summary>The id's open session, only when it is the ACTIVE vault.</summary>
        private VaultSession PageSession(string vaultId) =>
            vaultId == _activeVaultId ? SessionFor(vaultId) : null;

        /// <summary>
        /// Fills the panel for the open info page. Rebuilt on open and after an unlock, which is when an
        /// unlocked page also grows the cards a locked page has not got.
        /// </summary>
        private void BuildVaultInfo()
        {
            if (_vaultInfoId is not string id) return;
            var entry = RegistryEntry(id);
            if (entry == null) return;
            int gen = ++_vaultInfoGen;
            var root = VaultInfoPanel.Root;
            root.Children.Clear();
            _viNoDevices = null;
            _viSyncStatus = _viWanStatus = _viHostLinkStatus = null;
            _viWanRows = null;
            _viDevices = null;
            _viStatusRow = null;
            _viProGate = null;
            _viReloadContents = null;
            _viCopyStateChanged = null;
            _viOrgRender = _viSecurityRender = _viUsersReload = null;
            var s = Strings;
            var session = PageSession(id);
            _viBuiltUnlocked = session != null;

            var heading = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 14) };
            heading.Children.Add(new TextBlock { Text = "🗄\uFE0F", FontSize = 18, VerticalAlignment = VerticalAlignment.Center,
                                                 Margin = new Thickness(0, 0, 8, 0) });
            heading.Children.Add(new TextBlock
            {
                Text = s["sidebar.vault_info", "저장소 정보"] + " — " + VaultDisplayName(entry),
                FontSize = 18, FontWeight = FontWeights.SemiBold,
                VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis
            });
            root.Children.Add(heading);

            BuildIdentitySection(root, entry);
            BuildLocationSection(root, entry, session, gen);

            if (session == null)
            {
                BuildLockedSection(root, entry); // secret-dependent sections hide until the vault unlocks
            }
            else
            {
                BuildContentsSection(root, session, gen);
                BuildImportSection(root, session, gen);
                if (IdentityDeferred(session.App))
                {
                    BuildShareSection(root, session);
                }
                else
                {
                    BuildUsersSection(root, session);
                    BuildSyncSection(root, session);
                    BuildPhraseSection(root, session);
                    BuildSyncIgnoreSection(root, session);
                }
                BuildAiSection(root, id);
                BuildSecuritySections(root, session);
                SecurityChanged -= VaultInfoSecurityChanged;
                SecurityChanged += VaultInfoSecurityChanged;
                RefreshSecurity(id);
            }
            BuildRemoveSection(root, entry);
            if (session != null)
                BuildIntegritySection(root, session, entry, gen);
            RefreshVaultInfoSync();
        }

        // A section card — a heading and its body.
        private static StackPanel InfoSection(StackPanel root, string title)
        {
            var sec = new StackPanel { Margin = new Thickness(0, 0, 0, 22) };
            sec.Children.Add(new TextBlock { Text = title, FontSize = 13, FontWeight = FontWeights.SemiBold,
                                             Margin = new Thickness(0, 0, 0, 8) });
            root.Children.Add(sec);
            return sec;
        }

        private static TextBlock InfoCaption(string text, Brush brush = null) => new()
        {
            Text = text, FontSize = 11, Foreground = brush ?? InfoMuted,
            TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 2, 0, 6)
        };

        private static TextBlock InfoRow(Panel parent, string label, string value)
        {
            var row = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
            var l = new TextBlock { Text = label, Width = 130, Foreground = InfoMuted };
            DockPanel.SetDock(l, Dock.Left);
            row.Children.Add(l);
            var v = new TextBlock { Text = value, TextWrapping = TextWrapping.Wrap };
            row.Children.Add(v);
            parent.Children.Add(row);
            return v;
        }

        /// <summary>Name / icon / color — shared.</summary>
        private void BuildIdentitySection(StackPanel root, Uniffi.VaultEntryFfi entry)
        {
            var s = Strings;
            string id = entry.vaultId;
            var sec = InfoSection(root, s["settings.vaultinfo_identity", "이름과 아이콘"]);

            sec.Children.Add(new TextBlock { Text = s["settings.vaultinfo_name", "저장소 이름"], Margin = new Thickness(0, 0, 0, 4) });
            var nameBox = new TextBox { Text = entry.name, Padding = new Thickness(4), Width = 320,
                                        HorizontalAlignment = HorizontalAlignment.Left };
            nameBox.ToolTip = s["settings.vaultinfo_name_placeholder", "(폴더 이름)"];
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            nameBox.LostFocus += (_, _) =>
                SetVaultAppearance(id, nameBox.Text.Trim(), entry.icon, entry.color, error);
            nameBox.KeyDown += (_, e) =>
            {
                if (e.Key == Key.Return)
                    SetVaultAppearance(id, nameBox.Text.Trim(), entry.icon, entry.color, error);
            };
            sec.Children.Add(nameBox);

            sec.Children.Add(new TextBlock { Text = s["editor.icon.pick", "아이콘 선택"], Margin = new Thickness(0, 10, 0, 4) });
            var picker = BuildIconPicker(entry.icon,
                chosen => SetVaultAppearance(id, entry.name, chosen, entry.color, error));
            picker.MaxWidth = 460;
            picker.HorizontalAlignment = HorizontalAlignment.Left; // panel width must not stretch its rows
            sec.Children.Add(picker);
            var remove = new Button { Content = s["editor.icon.remove", "제거"],
                Padding = new Thickness(10, 2, 10, 2), HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 4, 0, 0) };
            remove.Click += (_, _) => SetVaultAppearance(id, entry.name, "", entry.color, error);
            sec.Children.Add(remove);

            // Colors: preset chips plus a free-form hex entry.
            sec.Children.Add(new TextBlock { Text = s["settings.vaultinfo_color", "색"], Margin = new Thickness(0, 10, 0, 4) });
            var swatches = new WrapPanel { MaxWidth = 460, HorizontalAlignment = HorizontalAlignment.Left };
            foreach (var c in VaultColors)
            {
                bool selected = entry.color == c.Value;
                var swatch = new Border
                {
                    Width = 22, Height = 22, CornerRadius = new CornerRadius(11),
                    Background = c.Value.Length == 0 ? Brushes.White : new SolidColorBrush(ColorFromHex(c.Value)),
                    BorderBrush = selected ? Accent : new SolidColorBrush(Color.FromRgb(0xCC, 0xCC, 0xCC)),
                    BorderThickness = new Thickness(selected ? 2 : 1)
                };
                if (c.Value.Length == 0)
                    swatch.Child = new TextBlock { Text = "∅", FontSize = 11, Foreground = InfoMuted,
                                                   HorizontalAlignment = HorizontalAlignment.Center,
                                                   VerticalAlignment = VerticalAlignment.Center };
                var b = new Button { Content = swatch, Padding = new Thickness(2),
                    Margin = new Thickness(0, 0, 4, 4), Background = Brushes.Transparent,
                    BorderThickness = new Thickness(0),
                    ToolTip = s[c.Key, c.En] };
                b.Click += (_, _) =>
                    SetVaultAppearance(id, entry.name, entry.icon, c.Value, error);
                swatches.Children.Add(b);
            }
            sec.Children.Add(swatches);

            var hexRow = new DockPanel { HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 2, 0, 0) };
            hexRow.Children.Add(new TextBlock { Text = s["props.custom_color", "직접 색상"], VerticalAlignment = VerticalAlignment.Center,
                                                Margin = new Thickness(0, 0, 6, 0) });
            var hexBox = new TextBox { Width = 90, Padding = new Thickness(3),
                Text = IsHexColor(entry.color) && VaultColors.All(c2 => c2.Value.ToLowerInvariant() != entry.color.ToLowerInvariant()) ? entry.color : "" };
            void ApplyHex()
            {
                string t = hexBox.Text.Trim();
                if (t.Length == 0) { SetVaultAppearance(id, entry.name, entry.icon, "", error); return; }
                if (!IsHexColor(t)) { hexBox.Text = IsHexColor(entry.color) ? entry.color : ""; return; }
                string norm = ("#" + t.TrimStart('#')).ToLowerInvariant();
                SetVaultAppearance(id, entry.name, entry.icon, norm, error);
            }
            hexBox.LostFocus += (_, _) => ApplyHex();
            hexBox.KeyDown += (_, e) => { if (e.Key == Key.Return) ApplyHex(); };
            hexRow.Children.Add(hexBox);
            sec.Children.Add(hexRow);

            sec.Children.Add(error);
            sec.Children.Add(InfoCaption(s["settings.vaultinfo_identity_hint", "이름·아이콘·색은 이 기기에만 저장되고 다른 기기로 동기화되지 않습니다."]));
        }

        // Writes the registry's app-local appearance fields and re-renders the rails.
        private void SetVaultAppearance(string vaultId, string name, string icon, string color, TextBlock error)
        {
            try { _vaults.SetAppearance(vaultId, name, icon, color); error.Visibility = Visibility.Collapsed; }
            catch (Exception ex)
            {
                error.Text = Strings["error.vault_rename_failed", "이름을 바꾸지 못했습니다: {error}", ("error", ErrorText(ex))];
                error.Visibility = Visibility.Visible;
            }
            try { _registry = _vaults.List().ToList(); } catch { }
            RebuildRails();
        }

        /// <summary>Where it lives and how big it is — available when locked.</summary>
        private void BuildLocationSection(StackPanel root, Uniffi.VaultEntryFfi entry, VaultSession session, int gen)
        {
            var s = Strings;
            var sec = InfoSection(root, s["settings.vaultinfo_location", "위치와 크기"]);
            string path = session?.Path ?? entry.path;
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                sec.Children.Add(InfoCaption(s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다. 다시 선택해 주세요."], InfoError));
            }
            else
            {
                InfoRow(sec, s["settings.vaultinfo_path", "위치"], path).TextTrimming = TextTrimming.CharacterEllipsis;
                var size = InfoRow(sec, s["settings.vaultinfo_folder_size", "폴더 크기"], "…");
                var created = InfoRow(sec, s["settings.vaultinfo_created", "만든 날짜"], "…");
                // On a worker, not the UI thread; works while locked.
                Task.Run(() => { try { return Uniffi.QuanotroFfiMethods.VaultStatsLocked(path); } catch { return null; } })
                    .ContinueWith(t => Dispatcher.BeginInvoke(() =>
                    {
                        if (gen != _vaultInfoGen) return; // the page was rebuilt or closed
                        var stats = t.Result;
                        size.Text = stats is { vaultBytes: >= 0 } ? FormatBytes(stats.vaultBytes) : "—";
                        created.Text = stats is { createdAt: > 0 } ? FormatEpochMs(stats.createdAt) : "—";
                    }));
            }
            InfoRow(sec, s["settings.vaultinfo_last_opened", "마지막 사용"],
                entry.lastOpenedAt > 0 ? FormatEpochMs(entry.lastOpenedAt) : "—");
            if (session != null && entry.vaultId == _activeVaultId) // locking is scoped to the open vault
            {
                var lockButton = new Button { Content = s["menu.lock", "잠그기"], Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 6, 0, 0) };
            lockButton.Click += (_, _) => DoLock();
                sec.Children.Add(lockButton);
            }
        }

        /// <summary>A locked vault's card: an unlock button.</summary>
        private void BuildLockedSection(StackPanel root, Uniffi.VaultEntryFfi entry)
        {
            var s = Strings;
            var sec = (Panel)InfoSection(root, s["settings.vaultinfo_locked_title", "잠긴 저장소"]);
            sec.Children.Add(InfoCaption(s["settings.vaultinfo_locked_body"]));
            var unlock = new Button { Content = s["settings.vaultinfo_unlock", "잠금 해제"],
                Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left };
            string id = entry.vaultId;
            unlock.Click += async (_, _) =>
            {
                try
                {
                    // A session already open → switch to it.
                    if (_sessions.ContainsKey(id)) await SwitchTo(id);
                    else await PromptUnlockVault(id);
                }
                catch (Exception ex) { MessageBox.Show(this, ErrorText(ex), Strings["sidebar.vault_info", "저장소 정보"], MessageBoxButton.OK, MessageBoxImage.Warning); return; }
                if (_sessions.ContainsKey(id)) ShowVaultInfo(id);
            };
            sec.Children.Add(unlock);
        }

        /// <summary>Vault contents — note/folder/section counts and attachment size.</summary>
        private void BuildContentsSection(StackPanel root, VaultSession session, int gen)
        {
            var s = Strings;
            var sec = InfoSection(root, s["settings.vaultinfo_counts", "내용"]);
            string counting = s["settings.vaultinfo_counting", "세는 중…"];
            var notes = InfoRow(sec, s["settings.vaultinfo_notes", "노트"], counting);
            var folders = InfoRow(sec, s["settings.vaultinfo_folders", "폴더"], counting);
            var sections = InfoRow(sec, s["settings.vaultinfo_sections", "섹션"], counting);
            var attCount = InfoRow(sec, s["settings.vaultinfo_attachment_count", "첨부파일"], counting);
            var attBytes = InfoRow(sec, s["settings.vaultinfo_attachment_bytes", "첨부파일 용량"], counting);
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            sec.Children.Add(error);
            sec.Children.Add(InfoCaption(s["settings.vaultinfo_attachments_plaintext", "첨부파일은 저장소 폴더에 원본 파일 그대로 저장됩니다."]));
            var app = session.App;
            // The counting runs on a worker, not the UI thread.
            void RewriteCounts()
            {
                notes.Text = counting; folders.Text = counting; sections.Text = counting;
                attCount.Text = counting; attBytes.Text = counting;
                Task<(Uniffi.FolderFfi[] f, Uniffi.FolderFfi[] si, Uniffi.FolderFfi[] sv, AttachmentSummary att)> load =
                    Task.Run(() => (
                        app.GetFolders(Uniffi.FolderKindFfi.FOLDER),
                        app.GetFolders(Uniffi.FolderKindFfi.SORT_INDEX),
                        app.GetFolders(Uniffi.FolderKindFfi.SAVED_VIEW),
                        AttachmentSummaryFor(session)));
                load.ContinueWith(t => Dispatcher.BeginInvoke(() =>
                {
                    if (gen != _vaultInfoGen) return; // the page was rebuilt or closed
                    if (t.Exception != null)
                    {
                        notes.Text = folders.Text = sections.Text = attCount.Text = attBytes.Text = "—";
                        return;
                    }
                    var (f, si, sv, att) = t.Result;
                    notes.Text = app.GetHistory(Uniffi.HistoryFilterFfi.ACTIVE_ALL).Count.ToString();
                    folders.Text = f.Length.ToString();
                    sections.Text = (f.Length + si.Length + sv.Length).ToString();
                    attCount.Text = att.count.ToString();
                    attBytes.Text = FormatBytes(att.bytes);
                }));
            }
            RewriteCounts();
            _viReloadContents = RewriteCounts;
        }

        private void BuildImportSection(StackPanel root, VaultSession session, int gen)
        {
            var s = Strings;
            var sec = (Panel)InfoSection(root, s["settings.vaultinfo_import_title", "기존 저장소 가져오기"]);
            sec.Children.Add(InfoCaption(s["settings.vaultinfo_import_hint"]));
            // The source details stay hidden until a valid source is picked.
            var sourceRow = new StackPanel { Visibility = Visibility.Collapsed };
            sec.Children.Add(sourceRow);
            var sourcePath = InfoRow(sourceRow, s["settings.vaultinfo_import_source", "가져올 저장소"], "");
            sourcePath.TextTrimming = TextTrimming.CharacterEllipsis;
            var choose = new Button { Content = s["settings.vaultinfo_import_choose", "가져올 저장소 선택…"],
                Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left };
            sec.Children.Add(choose);
            var fields = new StackPanel { Margin = new Thickness(0, 8, 0, 0), Visibility = Visibility.Collapsed };
            sec.Children.Add(fields);
            PasswordBox ownerPw = PasswordField(s["settings.vaultinfo_import_owner_password", "원본 스페이스 비밀번호"]);
            var run = new Button { Content = s["settings.vaultinfo_import_button", "가져오기"],
                Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left };
            fields.Children.Add(run);
            var running = InfoCaption(s["settings.vaultinfo_import_running", "Importing… this can take a while for a large vault."]);
            running.Visibility = Visibility.Collapsed;
            sec.Children.Add(running);
            var result = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0), Visibility = Visibility.Collapsed };
            sec.Children.Add(result);
            var error = InfoCaption("", InfoError);
            error.Visibility = Visibility.Collapsed;
            sec.Children.Add(error);
            bool importing = false;
            string srcPath = null;
            // One gate for Browse and Import.
            void UpdateEnabled()
            {
                choose.IsEnabled = !importing;
                run.IsEnabled = !importing && srcPath != null;
                sourceRow.Visibility = srcPath != null ? Visibility.Visible : Visibility.Collapsed;
                fields.Visibility = srcPath != null ? Visibility.Visible : Visibility.Collapsed;
            }
            UpdateEnabled();
            ownerPw.PasswordChanged += (_, _) => { error.Visibility = Visibility.Collapsed; result.Visibility = Visibility.Collapsed; };
            _viCopyStateChanged = UpdateEnabled;
            choose.Click += async (_, _) =>
            {
                var picked = VaultSessionSupport.PickFolder(this);
                if (picked == null) return;
                Task<(Uniffi.VaultInspectFfi info, bool own)> inspect = Task.Run(() =>
                {
                    try
                    {
                        var info = Uniffi.QuanotroFfiMethods.InspectVault(picked);
                        return (info, info.openFailureKind == Uniffi.OpenFailureKindFfi.NONE &&
                             !info.secretLocked && info.vaultId != session.VaultId &&
                             string.Equals(info.persistedRoot ?? "", picked, StringComparison.Ordinal) &&
                             string.Equals(session.Path, picked, StringComparison.Ordinal));
                    }
                    catch { return (null, false); }
                });
                var (info, ownVault) = await inspect;
                if (!await IsStillCurrentAsync(gen, session)) return;
                srcPath = info != null && info.secretLocked != true && info.vaultId != null && !ownVault
                    && info.vaultId != session.VaultId // never one's own vault
                    ? picked : null;
                UpdateEnabled();
                sourcePath.Text = srcPath ?? "";
            };
            run.Click += async (_, _) =>
            {
                if (importing || srcPath == null) return;
                importing = true;
                UpdateEnabled();
                vaultOpBusy = true;
                // Location first — the imported copy lands in the folder the owner chooses.
                var imported = VaultSessionSupport.ChooseFolder(this, ShellI18n.Tr["settings.studio.location_import",
                    "Choose where to save the imported vault and give it a name."],
                    defaultParent: Directory.GetParent(session.Path)?.FullName, allocateName: FreshEmptyFolder);
                if (imported == null) { importing = false; vaultOpBusy = false; UpdateEnabled(); return; }
                error.Visibility = Visibility.Collapsed;
                result.Visibility = Visibility.Collapsed;
                running.Visibility = Visibility.Visible;
                string path = srcPath;
                string owner = ownerPw.Password;
                string destPath = imported;
                Task promptTask = HostPasswordPrompt.ShowAsyncError(hostPrompt, ShellI18n.Tr["id.hostprompt.title.import_copy"]);
                Task<string> work = Task.Run<string>(() =>
                {
                    try
                    {
                        var r = Uniffi.QuanotroFfiMethods.CopyLocalVault(path, destPath, owner, promptTask);
                        try { Uniffi.QuanotroFfiMethods.ImportVaultIdentity(destPath, null, null); } catch { }
                        try { var imp = (Uniffi.QuanotroApp.Create(destPath)); using (imp) VaultSessionSupport.MarkImportedVaultName(imp, s); } catch { }
                        _vaultVer++;
                        return VaultSessionSupport.ImportCompletedBody(r);
                    }
                    catch (Exception ex)
                    {
                        // A canceled copy leaves no partial destination behind.
                        if (CopyProgressWindow.IsCancel(ex)) VaultSessionSupport.SweepAbortedOp(destPath);
                        throw;
                    }
                });
                try
                {
                    string copied = await work;
                    if (await IsStillCurrentAsync(gen, session))
                    {
                        result.Text = s["settings.vaultinfo_import_done", copied];
                        result.Foreground = (Brush)Application.Current.Resources["QuanotroSuccess"];
                        result.Visibility = Visibility.Visible;
                    }
                }
                catch (Exception ex)
                {
                    bool current = await IsStillCurrentAsync(gen, session);
                    // A canceled copy says so plainly.
                    string msg = ex is OperationCanceledException ? s["settings.studio.progress_cancelled", "{op} was canceled.", ("op", s["settings.vaultinfo_import_button", "가져오기"])]
                        : VaultSessionSupport.ErrorText(ex);
                    bool needsPass = VaultSessionSupport.IsVerificationFailure(ex);
                    if (!needsPass && current) { error.Text = msg; error.Visibility = Visibility.Visible; }
                    await PruneAndRemoveRegistryTab(imported);
                    // The retry password belongs to the source vault.
                    if (needsPass)
                    {
                        var retry = await hostPrompt.ShowAsync(s["settings.studio.verify_failed_title", "Verification failed"],
                            s["settings.studio.verify_failed_cleaned", "{op} stopped because verification failed, and the incomplete copy was removed. The source vault was not changed.", ("op", s["settings.vaultinfo_import_button", "가져오기"])]
                            + "\n" + s["settings.studio.verify_failed_retry", "You can try again with the same password after fixing the source vault's metadata, attachments, chat history, or file locks."],
                            session.VaultId, true,
                            useGate: () => gen == _vaultInfoGen, // never chase a page the owner closed
                            holder: new System.Windows.Window { Owner = this },
                            defaultSecret: owner);
                        if (!retry.If(t => t.Ok).Done) VaultSessionSupport.SweepAbortedOp(imported);
                        else if (await IsStillCurrentAsync(gen, session))
                        {
                            vaultOpBusy = true; // the retry keeps the modal lock held
                            string retryOwner = retry.Secret()!;
                            Task promptTask2 = HostPasswordPrompt.ShowAsyncError(hostPrompt, ShellI18n.Tr["id.hostprompt.title.import_copy"]);
                            work = Task.Run<string>(() =>
                            {
                                try
                                {
                                    var r = Uniffi.QuanotroFfiMethods.CopyLocalVault(path, imported, retryOwner, promptTask2);
                                    try { Uniffi.QuanotroFfiMethods.ImportVaultIdentity(imported, null, null); } catch { }
                                    try { var imp = (Uniffi.QuanotroApp.Create(imported)); using (imp) VaultSessionSupport.MarkImportedVaultName(imp, s); } catch { }
                                    _vaultVer++;
                                    return VaultSessionSupport.ImportCompletedBody(r);
                                }
                                catch (Exception ex) { if (CopyProgressWindow.IsCancel(ex)) VaultSessionSupport.SweepAbortedOp(imported); throw; }
                            });
                            try
                            {
                                string copied = await work;
                                if (await IsStillCurrentAsync(gen, session))
                                {
                                    result.Text = s["settings.vaultinfo_import_done", copied];
                                    result.Foreground = (Brush)Application.Current.Resources["QuanotroSuccess"];
                                    result.Visibility = Visibility.Visible;
                                }
                            }
                            catch (Exception again)
                            {
                                if (await IsStillCurrentAsync(gen, session))
                                {
                                    error.Text = again is OperationCanceledException
                                        ? s["settings.studio.progress_cancelled", "{op} was canceled.", ("op", s["settings.vaultinfo_import_button", "가져오기"])]
                                        : VaultSessionSupport.ErrorText(again);
                                    error.Visibility = Visibility.Visible;
                                }
                                await PruneAndRemoveRegistryTab(imported);
                            }
                        }
                    }
                }
                finally
                {
                    importing = false;
                    vaultOpBusy = false;
                    // A switch that waited behind this import now proceeds.
                    FlushDeferredSwitch();
                    if (await IsStillCurrentAsync(gen, session)) { running.Visibility = Visibility.Collapsed; UpdateEnabled(); }
                }
            };
        }

        internal static bool CanAdminister(IEnumerable<Uniffi.UserFfi> users) =>
            users.Any(u => u.isMe && u.role == "owner");

        /// <summary>Role badge key for one ledger row: owner or participant.</summary>
        internal static string RoleLabelKey(string role) =>
            role == "owner" ? "users.role_owner" : "users.role_participant";

        /// <summary>
        /// Registered users and the organization section above them (hidden while no organization
        /// is joined).
        /// </summary>
        private void BuildUsersSection(StackPanel root, VaultSession session)
        {
            var s = Strings;
            var orgSection = InfoSection(root, s["org.members_section", "조직 구성원"]);
            // A nested panel, so a re-render clears the body and keeps the heading.
            var orgBody = new StackPanel();
            orgSection.Children.Add(orgBody);
            orgSection.Visibility = Visibility.Collapsed;
            var sec = InfoSection(root, s["users.title", "사용자"]);
            var body = new StackPanel();
            sec.Children.Add(body);
            var app = session.App;
            IReadOnlyList<VaultUsers.VaultUsersSummary> summaries = Array.Empty<VaultUsers.VaultUsersSummary>();
            bool isOwner = false;
            string staleMessage = null;

            void Redraw()
            {
                body.Children.Clear();
                if (summaries.Count == 0 || summaries[0].owner == null)
                {
                    if (staleMessage != null)
                    {
                        body.Children.Add(InfoCaption(staleMessage, InfoError));
                        RenderPeerRows(body, summaries, isOwner, app);
                    }
                    else body.Children.Add(InfoCaption(s["users.none", "No participants"]));
                    RetryLink(body, s["users.retry", "Reload users and roles"], ReloadUsers);
                    return;
                }
                RenderPeerRows(body, summaries, isOwner, app);
            }

            // The organization section renders from the first summary; no second round trip.
            void RenderOrg()
            {
                try
                {
                    var org = summaries.Count == 0 ? null : VaultUsers.OrganizationForVaultSummary(summaries[0]);
                    orgSection.Visibility = org is { aliases.Length: > 0 } &&
                        RoleStandingDisplay.RowForRole(org.roleHead) != RoleStandingDisplay.RowForRole("handoff")
                        ? Visibility.Visible : Visibility.Collapsed;
                    orgBody.Children.Clear();
                    if (orgSection.Visibility == Visibility.Visible)
                    {
                        var ssec = InfoSection(orgBody, s["home.org_section", "Organization"]);
                        InfoRow(ssec, s["org.row_name", "Name"], org.organizationName);
                        InfoRow(ssec, s["settings.user_row_role", "Role"],
                            org.ownerAlias + " · " + s[
                            RoleStandingDisplay.RowForRole(org.roleHead).LabelKey, "Owner"]);
                        if (RoleStandingDisplay.RowForRole(org.roleHead) ==
                            RoleStandingDisplay.RowForRole("pending_handoff"))
                            ssec.Children.Add(InfoCaption(s["org.handoff_pending_note",
                                "Ownership will change once the new owner accepts on their device."]));
                        var others = org.aliases.Where(a2 => a2 != org.ownerAlias).ToArray();
                        if (others.Length > 0) InfoRow(ssec, s["org.row_app", "App"], string.Join(", ", others));
                    }
                }
                catch { orgSection.Visibility = Visibility.Collapsed; }
            }

            // Reads run on a worker and are painted on the UI thread.
            async void ReloadUsers()
            {
                string nextStale = null;
                summaries = await Task.Run(() =>
                {
                    try { return VaultUsers.ListForceFreshChecked(app); }
                    catch (VaultUsers.StaleHeldReadException stale)
                    {
                        nextStale = ErrorText(stale);
                        return (IReadOnlyList<VaultUsers.VaultUsersSummary>)Array.Empty<VaultUsers.VaultUsersSummary>();
                    }
                    catch { return Array.Empty<VaultUsers.VaultUsersSummary>(); }
                });
                staleMessage = nextStale;
                isOwner = await Task.Run(() =>
                {
                    try { return CanAdminister(VaultUsers.List(app)[0].participants); }
                    catch { return false; }
                });
                if (!IsVaultCurrent(session)) return;
                Redraw();
                RenderOrg();
            }

            _viOrgRender = RenderOrg;
            _viUsersReload = ReloadUsers;
            OrgChanged -= VaultInfoOrgChanged;
            OrgChanged += VaultInfoOrgChanged;
            ReloadUsers();
            OrgReload();
        }

        private void VaultInfoOrgChanged()
        {
            _viOrgRender?.Invoke();
        }
    }
}
