/*
 * Builds and maintains the per-vault settings page as a scrollable stack of sections, rebuilt
 * whenever the vault it shows changes between locked and unlocked. BuildVaultInfo bumps a
 * generation counter, clears cached control references, then adds sections in a fixed order;
 * background work for sizes, counts and imports checks that counter before touching the page, so
 * results from an older build are dropped. While the page's window is visible, a three-second
 * timer and sync-status events refresh the sync details. HideVaultInfoPage unsubscribes
 * everything, bumps the generation, empties the panel and closes the window, so it must run before
 * the page is discarded. Appearance edits go straight to the vault list and then re-read the
 * registry and redraw the rails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    void UpdateVaultInfoTitle()
    {
        // The title is only set while the separate window exists; with no window the call does
        // nothing.
        if (_vaultInfoWindow != null)
            _vaultInfoWindow.Title = Strings["sidebar.vault_info", "스페이스 정보"] + " — " + VaultInfoTabName();
    }

    void StartVaultInfoPoll()
    {
        // Stopping any previous timer first keeps repeated starts from leaving two timers ticking.
        _vaultInfoPoll?.Stop();
        _vaultInfoPoll = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
        _vaultInfoPoll.Tick += (_, _) =>
        {
            // DispatcherTimer ticks on the UI thread, so these checks and the refresh never race
            // the page's own UI code.
            if (TearingDown) return;
            // A timer that outlives its window tears the whole page down, which also stops this
            // timer.
            if (_vaultInfoWindow == null) { HideVaultInfoPage(); return; }
            if (!_vaultInfoWindow.IsVisible) return;
            RefreshVaultInfoSync();
        };
        _vaultInfoPoll.Start();
        // Removing before adding keeps exactly one subscription no matter how many times the poll
        // is started.
        SyncStatusChanged -= RefreshVaultInfoSync;
        SyncStatusChanged += RefreshVaultInfoSync;
        StartSyncLampPoll();
    }

    void HideVaultInfoPage()
    {
        _vaultInfoPoll?.Stop();
        _vaultInfoPoll = null;
        SyncStatusChanged -= RefreshVaultInfoSync;
        OrgChanged -= VaultInfoOrgChanged;
        SecurityChanged -= VaultInfoSecurityChanged;
        _viOrgRender = null;
        _viSecurityRender = null;
        _viUsersReload = null;
        _vaultInfoId = null;
        // Bumping the generation makes every pending background callback that captured the old
        // value return without writing to controls that are being cleared.
        _vaultInfoGen++;
        VaultInfoPanel.Root.Children.Clear();
        VaultInfoPanel.Tabs.Items.Clear();
        _viPageGroups.Clear();
        if (_vaultInfoWindow != null)
        {
            // The flag is set only for the duration of Close, and the finally clears it even if
            // Close throws.
            _vaultInfoClosing = true;
            try { _vaultInfoWindow.Close(); }
            finally { _vaultInfoClosing = false; }
        }
        // Runs whether or not a window existed, so the panel host also forgets the page.
        _panels.ClosePage(TabKind.VaultInfo);
    }

    void MountVaultInfo(PanelSlot slot) =>
        Dispatcher.BeginInvoke(() =>
        {
            // Deferred through the dispatcher; by the time it runs the page may already be gone,
            // in which case nothing happens.
            if (!_panels.HasPage(TabKind.VaultInfo)) return;
            _panels.ClosePage(TabKind.VaultInfo);
            UpdatePanels();
        });

    string VaultInfoTabName()
    {
        // Falls back to the active vault before a page vault is set; with neither, or with an id
        // missing from the registry, the generic label is used.
        var id = _vaultInfoId ?? _activeVaultId;
        return id is null || RegistryEntry(id) is not { } e
            ? Strings["sidebar.vault_info", "저장소 정보"] : VaultDisplayName(e);
    }

    void CloseVaultInfoIfShowing(string vaultId)
    {
        // Only the page showing this exact vault id is closed; other pages are left alone.
        if (_vaultInfoId != vaultId) return;
        HideVaultInfoPage();
        // Panels are restored only when a session is running; with none there is nothing for them
        // to show.
        if (ActiveSession != null)
        {
            ShowPanels();
            UpdatePanels();
        }
    }

    /// <summary>
    /// A registry change can flip whether the page's vault is unlocked without a lock event. The page
    /// closes when its vault is gone and rebuilds when it no longer matches how it was built.
    /// </summary>
    void VaultInfoRegistryChanged()
    {
        // Nothing to do when no page is open or the panel has not been created.
        if (_vaultInfoId is not { } id || VaultInfoPanel == null) return;
        // A vault removed from the registry closes its page instead of rebuilding it.
        if (RegistryEntry(id) == null) { CloseVaultInfoIfShowing(id); return; }
        // Rebuilds only on a change in unlocked state, so ordinary registry edits do not reset the
        // page and lose typed input.
        if (_viBuiltUnlocked != (PageSession(id) != null)) BuildVaultInfo();
    }

    /// <summary>The running session this page may act on: only the ACTIVE vault, which IS the open one.</summary>
    VaultSession? PageSession(string vaultId) => vaultId == _activeVaultId ? SessionFor(vaultId) : null;

    /// <summary>
    /// Rebuild order matters: the generation is bumped before any section starts background work,
    /// so each section captures the new value; cached row references are nulled so refresh calls
    /// cannot write into controls from the previous build.
    /// </summary>
    void BuildVaultInfo()
    {
        // Returns without clearing the page when there is no page vault or it has left the
        // registry.
        if (_vaultInfoId is not { } id || RegistryEntry(id) is not { } entry) return;
        var gen = ++_vaultInfoGen;
        var root = VaultInfoPanel.Root;
        root.Children.Clear();
        _viSyncStatus = _viWanStatus = _viHostLinkStatus = null;
        _viWanRows = _viDevices = _viStatusRow = null;
        _viNoDevices = null;
        _viProGate = _viReloadContents = _viCopyStateChanged = _viOrgRender = _viSecurityRender = _viUsersReload = null;
        _ = Strings;
        // PageSession returns a session only for the active vault, so a running but non-active
        // vault is built as locked.
        var unlocked = PageSession(id);
        _viBuiltUnlocked = unlocked != null;
        // Updated after _viBuiltUnlocked is set and before sections are added, so the window title
        // matches the vault being built.
        UpdateVaultInfoTitle();

        BuildIdentitySection(root, entry);
        BuildLocationSection(root, entry, unlocked, gen);
        if (unlocked == null)
        {
            BuildLockedSection(root, entry);
        }
        else
        {
            // Unlocked vaults get contents, then either a share section or the full users, sync,
            // phrase and ignore set, depending on IdentityDeferred.
            BuildContentsSection(root, unlocked, gen);
            if (IdentityDeferred(unlocked.App))
                BuildShareSection(root, unlocked);
            else
            {
                BuildUsersSection(root, unlocked);
                BuildSyncSection(root, unlocked);
                BuildPhraseSection(root, unlocked);
                BuildSyncIgnoreSection(root, unlocked);
            }
            BuildSecuritySections(root, unlocked);
            BuildAiSection(root, id);
            // Remove-then-add keeps a single handler across rebuilds; RefreshSecurity then fills
            // the section just built.
            SecurityChanged -= VaultInfoSecurityChanged;
            SecurityChanged += VaultInfoSecurityChanged;
            RefreshSecurity(id);
        }
        if (unlocked != null)
        {
            // Integrity and import come after the security and AI sections, and only for an
            // unlocked vault; remove is shown in both states.
            BuildIntegritySection(root, unlocked, entry, gen);
            BuildImportSection(root, unlocked, gen);
        }
        BuildRemoveSection(root, entry);
        // Pagination runs after every section is in root, then sync details are filled once
        // without waiting for the first timer tick.
        PaginateVaultInfo();
        RefreshVaultInfoSync();
    }

    static StackPanel InfoSection(StackPanel root, string title)
    {
        // The section title is kept only on Tag; nothing here renders it as a heading.
        var s = new StackPanel { Tag = title };
        root.Children.Add(s);
        return s;
    }

    /// <summary>Fine print for a section: hints, size estimates, privacy notes.</summary>
    static TextBlock InfoCaption(string text, Brush? brush = null) => new()
    {
        Text = text,
        FontSize = 11,
        Foreground = brush ?? InfoMuted,
        TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 2, 0, 6),
    };

    /// <summary>An Apple-settings row: label left, value right. Returns the value block for later updates.</summary>
    static TextBlock InfoRow(System.Windows.Controls.Panel parent, string label, string value)
    {
        // A hairline goes in only when the previous child is itself an info row, so rows placed
        // right after a caption or button get no divider. Three rows in a row become row, line,
        // row, line, row.
        if (parent.Children.Count > 0 && parent.Children[^1] is SettingsRow prev
            && prev.Tag is string pt && pt == "info-row")
            parent.Children.Add(SettingsChrome.HairlineRect());
        // The "info-row" tag is what the check above looks for on the next call.
        var grid = new SettingsRow { Margin = new Thickness(0, 10, 0, 10), Tag = "info-row" };
        grid.Children.Add(new TextBlock { Text = label, TextWrapping = TextWrapping.Wrap });
        var v = new TextBlock
        {
            Text = value,
            TextWrapping = TextWrapping.Wrap,
            Foreground = InfoMuted,
            TextAlignment = TextAlignment.Right,
            MaxWidth = 380,
        };
        // The returned value block lets callers fill in "…" placeholders later from background
        // results.
        grid.Children.Add(v);
        parent.Children.Add(grid);
        return v;
    }

    // MARK: - Identity (rename, emoji, colour)

    void BuildIdentitySection(StackPanel root, VaultEntryFfi entry)
    {
        var s = Strings;
        var id = entry.vaultId;
        // A null icon or colour keeps the stored one, not the one the page was built with.
        var section = InfoSection(root, s["settings.vaultinfo_identity", "이름과 아이콘"]);

        // The name is committed on LostFocus rather than per keystroke, so each edit causes a
        // single registry write.
        var nameBox = new TextBox { Text = entry.name, Padding = new Thickness(4), Width = 240 };
        var placeholder = s["settings.vaultinfo_name_placeholder", "(폴더 이름)"];
        nameBox.ToolTip = placeholder;
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        nameBox.LostFocus += (_, _) =>
        {
            // Trimming means a name of only spaces is sent as empty.
            var typed = nameBox.Text.Trim();
            // Empty clears the override and falls back to the folder name, which is what a user
            // with no opinion expects, instead of leaving a label that can never be blanked.
            SetVaultAppearance(id, string.Equals(typed, placeholder, StringComparison.Ordinal) ? "" : typed,
                null, null, error);
        };
        // Enter drops keyboard focus, which raises LostFocus and so commits the name.
        nameBox.KeyDown += (_, e) => { if (e.Key == Key.Enter) Keyboard.ClearFocus(); };

        var nameRow = new SettingsRow { Margin = new Thickness(0, 0, 0, 10) };
        nameRow.Children.Add(new TextBlock { Text = s["settings.vaultinfo_name", "스페이스 이름"] });
        nameRow.Children.Add(nameBox);
        section.Children.Add(nameRow);

        section.Children.Add(SettingsChrome.HairlineRect());

        section.Children.Add(new TextBlock { Text = s["editor.icon.pick", "아이콘 선택"], Margin = new Thickness(0, 10, 0, 4) });
        // Each appearance change also sends the name, taken from the box's current
        // text.
        var picker = BuildIconPicker(entry.icon, choice => SetVaultAppearance(id, nameBox.Text, choice, null, error));
        picker.MaxWidth = 460;
        picker.HorizontalAlignment = HorizontalAlignment.Left;
        section.Children.Add(picker);
        var clearIcon = new Button
        {
            Content = s["editor.icon.remove", "제거"],
            Padding = new Thickness(10, 2, 10, 2),
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 4, 0, 0),
        };
        // Clearing the icon sends an empty icon and keeps the other fields.
        clearIcon.Click += (_, _) => SetVaultAppearance(id, nameBox.Text, "", null, error);
        section.Children.Add(clearIcon);

        var colors = new WrapPanel { MaxWidth = 460 };
        foreach (var (key, fallback, value) in VaultColors)
        {
            // Selection is an exact, case-sensitive string match against the stored colour.
            var selected = entry.color == value;
            var dot = new Border
            {
                Width = 22,
                Height = 22,
                CornerRadius = new CornerRadius(11),
                Background = value.Length == 0 ? Brushes.White : new SolidColorBrush(ColorFromHex(value)),
                BorderBrush = selected ? Accent : new SolidColorBrush(Color.FromRgb(204, 204, 204)),
                BorderThickness = new Thickness(selected ? 2 : 1),
            };
            if (value.Length == 0)
                dot.Child = new TextBlock
                {
                    Text = "∅",
                    FontSize = 11,
                    Foreground = InfoMuted,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
            var swatch = new Button
            {
                Content = dot,
                Padding = new Thickness(2),
                Margin = new Thickness(0, 0, 4, 4),
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                ToolTip = s[key, fallback],
            };
            // The loop variable is captured per iteration, so each swatch sends its own colour
            // value.
            swatch.Click += (_, _) => SetVaultAppearance(id, nameBox.Text, null, value, error);
            colors.Children.Add(swatch);
        }
        section.Children.Add(SettingsChrome.HairlineRect(new Thickness(0, 10, 0, 0)));
        var colorRow = new SettingsRow { Margin = new Thickness(0, 10, 0, 0) };
        colorRow.Children.Add(new TextBlock { Text = s["settings.vaultinfo_color", "색"] });
        colorRow.Children.Add(colors);
        section.Children.Add(colorRow);

        // Custom colour: a free #RRGGBB beside the preset swatches.
        var hexRow = new DockPanel { HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 2, 0, 10) };
        hexRow.Children.Add(new TextBlock { Text = s["props.custom_color", "직접 색상"], VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) });
        var hexBox = new TextBox { Width = 90, Padding = new Thickness(3) };
        // The custom box shows the stored colour only when it is valid hex and matches no preset
        // case-insensitively; a preset colour leaves the box empty so the swatch highlight alone
        // shows it.
        hexBox.Text = IsHexColor(entry.color) && System.Linq.Enumerable.All(
            VaultColors, v => !string.Equals(v.Value, entry.color, StringComparison.OrdinalIgnoreCase)) ? entry.color : "";
        hexBox.LostFocus += (_, _) =>
        {
            var c = hexBox.Text.Trim();
            // An empty box clears the colour, the same as the ∅ swatch.
            if (c.Length == 0) { SetVaultAppearance(id, nameBox.Text, null, "", error); return; }
            // Invalid text is reported through ShowVaultIssue and nothing is saved; the box keeps
            // what was typed.
            if (!IsHexColor(c)) { ShowVaultIssue("props.color_invalid", "색은 #RRGGBB 형태여야 합니다."); return; }
            // Colours are upper-cased before saving, so "#a1b2c3" is stored as "#A1B2C3".
            SetVaultAppearance(id, nameBox.Text, null, c.ToUpperInvariant(), error);
        };
        hexBox.KeyDown += (_, e) => { if (e.Key == Key.Enter) Keyboard.ClearFocus(); };
        hexRow.Children.Add(hexBox);
        section.Children.Add(hexRow);

        section.Children.Add(error);
        section.Children.Add(InfoCaption(s["settings.vaultinfo_identity_hint",
            "이름·아이콘·색은 이 기기에만 저장되고 다른 기기로 동기화되지 않습니다."]));
    }

    /// <summary>
    /// On success, any earlier error is hidden; on failure, the error block shows the message.
    /// Either way the registry is re-read and the rails rebuilt.
    /// </summary>
    void SetVaultAppearance(string vaultId, string name, string icon, string color, TextBlock error)
    {
        try
        {
            _vaults.SetAppearance(vaultId, name, icon, color);
            error.Visibility = Visibility.Collapsed;
        }
        catch (Exception ex)
        {
            error.Text = Strings["error.vault_rename_failed", "이름을 바꾸지 못했습니다: {error}",
                ("error", ErrorText(ex))];
            error.Visibility = Visibility.Visible;
        }
        // A failed re-read keeps the previous registry list, so the rails still redraw from the
        // old data.
        try { _registry = _vaults.List().ToList(); } catch { }
        RebuildRails();
    }

    // MARK: - Location and size

    void BuildLocationSection(StackPanel root, VaultEntryFfi entry, VaultSession? session, int gen)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_location", "위치와 크기"]);
        // An open session's path wins over the registry path.
        var path = session?.Path ?? entry.path;
        // A blank or missing folder shows only the warning caption, with no path, size or creation
        // rows, and starts no background read.
        if (path.Length == 0 || !Directory.Exists(path))
        {
            section.Children.Add(InfoCaption(
                s["settings.vaultinfo_path_unavailable", "이 폴더를 찾을 수 없습니다. 다시 선택해 주세요."], InfoError));
        }
        else
        {
            InfoRow(section, s["settings.vaultinfo_path", "위치"], path).TextTrimming = TextTrimming.CharacterEllipsis;
            var size = InfoRow(section, s["settings.vaultinfo_folder_size", "폴더 크기"], "…");
            var created = InfoRow(section, s["settings.vaultinfo_created", "만든 날짜"], "…");
            // Vault stats are read off the UI thread; any exception becomes null, which the
            // callback shows as "—".
            _ = System.Threading.Tasks.Task.Run(() =>
            {
                try { return QuanotroFfiMethods.VaultStatsLocked(path); }
                catch { return null; }
            }).ContinueWith(t => Dispatcher.BeginInvoke(() =>
            {
                // Results are dropped if the page was rebuilt or closed while the stats were being
                // read.
                if (gen != _vaultInfoGen) return;
                var stats = t.Result;
                // Negative byte counts and zero or negative creation times are shown as "—" rather
                // than formatted.
                size.Text = stats != null && stats.vaultBytes >= 0 ? FormatBytes(stats.vaultBytes) : "—";
                created.Text = stats != null && stats.createdAt > 0 ? FormatEpochMs(stats.createdAt) : "—";
            }));
        }
        // Last-opened comes from the registry, so it is shown even when the folder is missing.
        InfoRow(section, s["settings.vaultinfo_last_opened", "마지막 사용"], entry.lastOpenedAt > 0 ? FormatEpochMs(entry.lastOpenedAt) : "—");

        // Locking is offered only for the active vault with a live session.
        if (session != null && entry.vaultId == _activeVaultId)
        {
            var b = new Button
            {
                Content = s["menu.lock", "잠그기"],
                Padding = new Thickness(12, 3, 12, 3),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 6, 0, 0),
            };
            b.Click += (_, _) => DoLock();
            section.Children.Add(b);
        }
    }

    void BuildLockedSection(StackPanel root, VaultEntryFfi entry)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_locked_title", "잠긴 저장소"]);
        section.Children.Add(InfoCaption(s["settings.vaultinfo_locked_body", ""]));
        var b = new Button
        {
            Content = s["settings.vaultinfo_unlock", "잠금 해제"],
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        var id = entry.vaultId;
        b.Click += async (_, _) =>
        {
            try
            {
                // A vault that already has a session is switched to; otherwise the user is asked
                // to unlock it.
                if (_sessions.ContainsKey(id)) await SwitchTo(id);
                else await PromptUnlockVault(id);
            }
            catch (Exception ex)
            {
                // Failures show a warning box and leave the page as it is.
                MessageBox.Show(this, ErrorText(ex), Strings["sidebar.vault_info", "저장소 정보"],
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The page is reopened only if a session now exists, so a cancelled unlock prompt
            // leaves the locked page in place.
            if (_sessions.ContainsKey(id)) ShowVaultInfo(id);
        };
        section.Children.Add(b);
    }

    // MARK: - Contents

    void BuildContentsSection(StackPanel root, VaultSession session, int gen)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_counts", "내용"]);
        var counting = s["settings.vaultinfo_counting", "세는 중…"];
        // Every count row starts as the "counting" text until the background call fills it.
        var notes = InfoRow(section, s["settings.vaultinfo_notes", "노트"], counting);
        var folders = InfoRow(section, s["settings.vaultinfo_folders", "폴더"], counting);
        var sections = InfoRow(section, s["settings.vaultinfo_sections", "섹션"], counting);
        var attCount = InfoRow(section, s["settings.vaultinfo_attachment_count", "첨부파일"], counting);
        var attBytes = InfoRow(section, s["settings.vaultinfo_attachment_bytes", "첨부파일 용량"], counting);
        var countError = InfoCaption("", InfoError);
        countError.Visibility = Visibility.Collapsed;
        section.Children.Add(countError);
        section.Children.Add(InfoCaption(s["settings.vaultinfo_attachments_plaintext",
            "첨부파일은 저장소 폴더에 원본 파일 그대로 저장됩니다."]));

        var app = session.App;
        // Declared as a local function so _viReloadContents can run it again with the same rows
        // and generation.
        void CountAsync()
        {
            // A new count hides the previous error first.
            countError.Visibility = Visibility.Collapsed;
            // VaultStats counts notes, folders and sections, then the attachment index and the
            // attachment bytes; a newer build of the page (generation) drops the results.
            new VaultStatsLoader
            {
                app = app, gen = gen, window = this, notes = notes, folders = folders, sections = sections,
                error = countError, s = s, attCount = attCount, counting = counting, attBytes = attBytes,
            }.Start();
        }
        // Counting starts right after the rows are built.
        CountAsync();
        // Wipes and restores change all of this; the page must not keep showing last build's numbers.
        _viReloadContents = CountAsync;
    }

    // MARK: - Import an existing vault

    void BuildImportSection(StackPanel root, VaultSession session, int gen)
    {
        var s = Strings;
        var section = InfoSection(root, s["settings.vaultinfo_import_title", "기존 저장소 가져오기"]);
        section.Children.Add(InfoCaption(s["settings.vaultinfo_import_hint", ""]));

        // The source row stays hidden until a folder is chosen.
        var sourceRow = new StackPanel { Visibility = Visibility.Collapsed };
        section.Children.Add(sourceRow);
        var sourcePath = InfoRow(sourceRow, s["settings.vaultinfo_import_source", "가져올 저장소"], "");
        sourcePath.TextTrimming = TextTrimming.CharacterEllipsis;
        var choose = new Button
        {
            Content = s["settings.vaultinfo_import_choose", "가져올 저장소 선택…"],
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        section.Children.Add(choose);

        var fields = new StackPanel { Margin = new Thickness(0, 8, 0, 0), Visibility = Visibility.Collapsed };
        section.Children.Add(fields);
        var ownerPw = SecretField(fields, s["settings.vaultinfo_import_owner_password", "원본 스페이스 비밀번호"]);
        var run = new Button
        {
            Content = s["settings.vaultinfo_import_button", "가져오기"],
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        fields.Children.Add(run);

        var running = InfoCaption(s["settings.vaultinfo_import_running", ""]);
        running.Visibility = Visibility.Collapsed;
        section.Children.Add(running);
        var result = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0), Visibility = Visibility.Collapsed };
        section.Children.Add(result);
        var error = InfoCaption("", InfoError);
        error.Visibility = Visibility.Collapsed;
        section.Children.Add(error);

        // These locals are shared by Render and the click handlers and live as long as this build
        // of the section.
        bool importing = false;
        string? srcPath = null;
        void Render()
        {
            // While importing, the chooser is disabled and only the running caption is shown.
            if (importing)
            {
                choose.IsEnabled = false;
                fields.Visibility = Visibility.Collapsed;
                running.Text = Strings["settings.vaultinfo_import_running", "가져오는 중…"];
                running.Visibility = Visibility.Visible;
                result.Visibility = Visibility.Collapsed;
                return;
            }
            // When CopySourceIsCurrent is true for the chosen folder, the blocked message replaces
            // the import fields, and the chooser stays open for another folder.
            var dup = srcPath != null && CopySourceIsCurrent(srcPath);
            choose.IsEnabled = true;
            sourceRow.Visibility = srcPath != null ? Visibility.Visible : Visibility.Collapsed;
            sourcePath.Text = srcPath ?? "";
            fields.Visibility = srcPath != null && !dup ? Visibility.Visible : Visibility.Collapsed;
            if (dup)
            {
                result.Text = Strings["settings.vaultinfo_copy_source_blocked",
                    "이미 이 기기에 있는 스페이스는 가져올 수 없습니다. 먼저 별도의 이름으로 루트 모음에 추가해 두었다면 그 이름을 선택해주세요."];
                result.Foreground = InfoError;
                result.Visibility = Visibility.Visible;
                return;
            }
            // With a valid source and no import running, status lines are hidden.
            running.Visibility = Visibility.Collapsed;
            result.Visibility = Visibility.Collapsed;
        }
        ownerPw.PasswordChanged += (_, _) => Render();
        // Publishing Render lets other code redraw this section when copy state changes.
        _viCopyStateChanged = Render;
        // The first render gives the initial state: no source, fields hidden.
        Render();

        choose.Click += (_, _) =>
        {
            var dlg = new Microsoft.Win32.OpenFolderDialog
            {
                Title = Strings["settings.vaultinfo_import_title", "기존 스페이스 가져오기"],
            };
            // A cancelled dialog keeps any earlier choice.
            if (dlg.ShowDialog(this) != true) return;
            srcPath = dlg.FolderName;
            Render();
        };

        run.Click += async (_, _) =>
        {
            var pw = ownerPw.Password;
            // Without a chosen source the click does nothing.
            if (srcPath is not { } src) return;
            importing = true;
            running.Text = Strings["settings.vaultinfo_import_running", "가져오는 중…"];
            running.Visibility = Visibility.Visible;
            Render();
            // The owner password fills both password arguments of ImportVault; imported folders land
            // under a home section in this space's language. The import counts as a vault copy
            // while it runs, so the copy progress and the other copy buttons follow it.
            var home = s["sidebar.section_home", "홈"];
            var app = session.App;
            _vaultCopiesRunning++;
            ShowCopyProgress(true);
            VaultCopySummary report;
            try { report = await Task.Run(() => app.ImportVault(src, pw, pw, home)); }
            catch (Exception ex)
            {
                // Thrown errors that reach here are shown only if the page is still the same
                // build, and the section returns to idle.
                if (gen != _vaultInfoGen) return;
                error.Text = ErrorText(ex);
                error.Visibility = Visibility.Visible;
                importing = false;
                Render();
                return;
            }
            finally
            {
                _vaultCopiesRunning--;
                ShowCopyProgress(_vaultCopiesRunning > 0);
            }
            // A rebuilt or closed page ignores the result.
            if (gen != _vaultInfoGen) return;
            var msg = s["settings.vaultinfo_import_done",
                "가져왔습니다. 노트 {notes}개, 폴더 {folders}개, 파일 {files}개, 첨부파일 {attachments}개.",
                ("notes", report.notes.ToString("N0")), ("folders", report.folders.ToString("N0")),
                ("files", report.files.ToString("N0")), ("attachments", report.attachments.ToString("N0"))];
            if (report.missingAttachments > 0)
                msg += "\n" + s["settings.vaultinfo_import_missing",
                    "원본 폴더에 없는 첨부파일 {missing}개는 가져오지 못했습니다.",
                    ("missing", report.missingAttachments.ToString("N0"))];
            if (report.skippedNotes > 0)
                msg += "\n" + s["sidebar.copy_to_vault_skipped", "노트 {skipped}개는 건너뛰었습니다.",
                    ("skipped", report.skippedNotes.ToString("N0"))];
            // The source and password are cleared, so another import starts from a new choice.
            ownerPw.Clear();
            srcPath = null;
            importing = false;
            Render();
            result.Text = msg;
            result.Foreground = InfoOk;
            result.Visibility = Visibility.Visible;
            _viReloadContents?.Invoke();
            if (session.VaultId == _activeVaultId) RefreshTree();
        };
    }

    /// <summary>
    /// True only when the current user's entry has role "owner"; an empty list gives false.
    /// </summary>
    internal static bool CanAdminister(IEnumerable<UserFfi> users)
        => users.Any(u => u.isMe && u.role == "owner");

    /// <summary>The one label key a role gets anywhere it is shown.</summary>
    internal static string RoleLabelKey(string role) => role == "owner"
        ? "users.role_owner" : "users.role_participant";
}
