/*
 * Partial of the settings window that drives the sync-host switch, the debounced choice of how
 * many sessions the host serves, and the speech recognition section. Host changes go through
 * ProApp: the slow claim or release runs on a worker thread, then the setting is written between
 * BeforeProWrite and a reload, and the main window is told which accounts changed. The speech
 * section reads main.SpeechModels, and every store Changed event triggers RenderSpeech on the
 * dispatcher. Each speech control writes straight into _settings and then re-renders. Handlers
 * check _loading so that filling the controls does not count as a user edit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using FontFamily = System.Windows.Media.FontFamily;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Orientation = System.Windows.Controls.Orientation;
using ProgressBar = System.Windows.Controls.ProgressBar;
using ScrollViewer = System.Windows.Controls.ScrollViewer;
using TextBox = System.Windows.Controls.TextBox;
using Window = System.Windows.Window;
using WpfThickness = System.Windows.Thickness;

namespace SoldaNex;

/// <summary>
/// The settings window: account management (충전소) and the speech
/// recognition models (STT).
/// </summary>
internal partial class SettingsWindow : Window
{
    /// <summary>
    /// Does nothing unless both ProApp and Main are present. HostEmail and DefaultEmail are read
    /// before anything changes, so afterwards the main window can be told about both the old host
    /// account and the account that becomes host.
    /// </summary>
    private async Task SetHostEnabled(bool on)
    {
        if (ProApp is not null && Main is { } mw)
        {
            var previous = _accounts.HostEmail;
            var defaultEmail = _accounts.DefaultEmail;
            // The flag stays raised and the checkbox disabled for the whole await, so a second
            // toggle cannot start while a claim or release is still running; the finally block
            // clears the flag and reloads accounts even when a step throws.
            _ffiBusy = true;
            HostModeChk.IsEnabled = false;
            try
            {
                // A failed release is swallowed, so turning host mode off still stores the setting
                // when the old account could not be released; a failed claim does throw and skips
                // the write.
                await Task.Run(() =>
                {
                    if (on) ProApp.ProClaimHost();
                    else if (previous.Length > 0) { try { ProApp.AccountReleaseHost(previous); } catch { } }
                });
                // After the await the write runs back on the UI thread, between BeforeProWrite and
                // a settings reload, so the cached settings match what was stored.
                BeforeProWrite();
                ProApp.SetSyncHost(on);
                _settings.Reload();
                HostMessage("");
                // Example: turning host on with previous "a" and default "b" notifies "a" and then
                // "b"; if the default equals previous it is notified only once; turning host off
                // notifies only previous.
                if (previous.Length > 0) mw.SyncAccountDidChange(previous);
                if (on && defaultEmail.Length > 0 && defaultEmail != previous)
                    mw.SyncAccountDidChange(defaultEmail);
            }
            catch (Exception e) { HostMessage(ErrorOf(e)); }
            finally
            {
                _ffiBusy = false;
                ReloadAccounts();
            }
        }
    }

    /// <summary>
    /// The box lists counts from one up, so index i means i+1 sessions; changes are ignored while
    /// the host switch or the window is loading, and when nothing is selected.
    /// </summary>
    private void HostSessions_Changed(object sender, SelectionChangedEventArgs e)
    {
        if (_hostSwitchLoading || _loading || HostSessionsBox.SelectedIndex < 0) return;
        // Apply is enabled only when the box is usable and the picked count differs from the
        // suggestion: a suggestion of 4 with index 3 selected disables it.
        if (_sessionsSuggestion is { } s)
            HostSessionsApplyBtn.IsEnabled = HostSessionsBox.IsEnabled
                && HostSessionsBox.SelectedIndex + 1 != s.suggested;
        // Debounce: the timer is created once and restarted on every change, so only a pick that
        // stands for 800 ms reaches CommitSessions. Removing the handler before adding it keeps
        // exactly one subscription however often this runs.
        _sessionsCommit ??= new System.Windows.Threading.DispatcherTimer
        { Interval = TimeSpan.FromMilliseconds(800) };
        _sessionsCommit.Stop();
        _sessionsCommit.Tick -= CommitSessions;
        _sessionsCommit.Tick += CommitSessions;
        _sessionsCommit.Start();
    }

    /// <summary>
    /// The suggestion is clamped into 1..8 before it becomes an index, so a suggestion of 12
    /// selects index 7; setting SelectedIndex raises HostSessions_Changed, so it is committed
    /// through the same debounce.
    /// </summary>
    private void HostSessionsApply_Click(object sender, RoutedEventArgs e)
    {
        if (_sessionsSuggestion is { } s)
            HostSessionsBox.SelectedIndex = Math.Clamp((int)s.suggested, 1, 8) - 1;
    }


    /// <summary>
    /// Stopping the timer first makes each debounce fire once.
    /// </summary>
    private void CommitSessions(object? sender, EventArgs e)
    {
        _sessionsCommit?.Stop();
        if (ProApp is not { } pro) return;
        var max = (byte)(HostSessionsBox.SelectedIndex + 1);
        // Skips the write when the stored count already matches. If the read throws, Try yields 0,
        // which never equals a selected count of at least 1, so the write goes ahead.
        if (max == Try(() => pro.SyncHostMaxSessions(), 0)) return;
        try
        {
            BeforeProWrite();
            pro.SetSyncHostMaxSessions(max);
            HostMessage("");
            // With a host account the follow-up is left to AfterProWrite; without one only the
            // settings cache is reloaded.
            if (_accounts.HostEmail.Length > 0) AfterProWrite();
            else _settings.Reload();
        }
        catch (Exception ex)
        {
            HostMessage(ErrorOf(ex));
            // After a failed write the error is shown and ApplyHostSwitch runs, so the host
            // controls are set again.
            ApplyHostSwitch();
        }
    }

    /// <summary>
    /// An empty message collapses the block so it takes no space.
    /// </summary>
    private void HostAccountMessage(string text)
    {
        HostAccountMsg.Text = text;
        HostAccountMsg.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    // — Speech recognition models —

    private void BuildSpeechSection(MainWindow main)
    {
        var strings = _strings;
        var store = main.SpeechModels;
        if (!_speechSubscribed)
        {
            // Subscribe once and refresh once: the store is the single source of
            // truth, so progress/events re-render instead of being mirrored here.
            _speechSubscribed = true;
            // Dispatcher.Invoke runs the re-render on the window's thread whatever thread raises
            // Changed; the Closed handler unsubscribes so the store stops calling into this window
            // after it closes.
            void OnSpeechChanged() => Dispatcher.Invoke(RenderSpeech);
            store.Changed += OnSpeechChanged;
            Closed += (_, _) => store.Changed -= OnSpeechChanged;
            store.Reload();
        }

        var heading = Heading(strings["ai.stt_title", "AI 음성 인식"], 18);
        AiPanel.Children.Add(heading);
        if (_aiScrollToSpeech)
        {
            // Jump to the speech heading instead of leaving the user wondering
            // why the window opened scrolled elsewhere.
            _aiScrollToSpeech = false;
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Loaded, () => heading.BringIntoView());
        }

        var language = _settings.GetString("stt_language", "");
        var model = _settings.GetString("stt_model", "");
        var diarize = _settings.GetBool("stt_diarize", false);

        var langBox = new ComboBox { MinWidth = 220, HorizontalAlignment = HorizontalAlignment.Left };
        // The placeholder is added only when no language is stored, so a saved choice never shows
        // a blank option; its empty tag matches the unset value, which makes SelectTag pick it.
        if (language.Length == 0)
            langBox.Items.Add(new ComboBoxItem
            { Content = strings["ai.stt_language_choose", "선택하세요"], Tag = "" });
        foreach (var (code, name) in SttLanguages)
            langBox.Items.Add(new ComboBoxItem
            { Content = code == "auto" ? strings["ai.stt_language_auto", "자동 감지"] : name, Tag = code });
        SelectTag(langBox, language);
        langBox.SelectionChanged += (_, e) =>
        {
            // WPF raises this from inside Items.Clear() with no selection —
            // treating that as "no language" deleted the saved key and hid
            // everything that depended on it.
            if (_loading || e.RemovedItems.Count == 0) return;
            // The new language is saved and the section re-rendered before OfferModelForLanguage
            // runs, which receives both the new and the replaced tag.
            var picked = (langBox.SelectedItem as ComboBoxItem)?.Tag as string;
            var previous = (e.RemovedItems[0] as ComboBoxItem)?.Tag as string;
            _settings.SetString("stt_language", picked ?? "");
            RenderSpeech();
            main.OfferModelForLanguage(picked, previous);
        };
        AiPanel.Children.Add(LabeledRow(strings["ai.stt_language", "언어"], langBox));

        var modelBox = new ComboBox { MinWidth = 300, HorizontalAlignment = HorizontalAlignment.Left };
        // Same placeholder rule as the language box, keyed on the stored model id.
        if (model.Length == 0)
            modelBox.Items.Add(new ComboBoxItem
            { Content = strings["ai.stt_language_choose", "선택하세요"], Tag = "" });
        foreach (var m in store.Models)
            modelBox.Items.Add(new ComboBoxItem { Content = ModelLabel(m), Tag = m.id });
        SelectTag(modelBox, model);
        modelBox.SelectionChanged += (_, _) =>
        {
            if (_loading) return;
            _settings.SetString("stt_model", (modelBox.SelectedItem as ComboBoxItem)?.Tag as string ?? "");
            RenderSpeech();
        };
        AiPanel.Children.Add(LabeledRow(strings["ai.stt_model", "Whisper 모델"], modelBox));

        // Variants that cannot transcribe the selected language are useless
        // rather than slow, so they are filtered out here instead of shown
        // greyed — fewer rows, nothing selectable and wrong.
        foreach (var m in store.Models.Where(m => store.CanTranscribe(m, language)))
            AiPanel.Children.Add(ModelRow(store, m, null));

        var diarizeBox = new CheckBox
        {
            Content = strings["ai.stt_diarize", "화자 구분"],
            IsChecked = diarize,
            Margin = new WpfThickness(0, 12, 0, 0)
        };
        diarizeBox.Click += (_, _) =>
        {
            if (_loading) return;
            _settings.SetBool("stt_diarize", diarizeBox.IsChecked == true);
            RenderSpeech();
        };
        AiPanel.Children.Add(diarizeBox);
        AiPanel.Children.Add(Caption(strings["ai.stt_diarize_hint", ""], AiMuted, 6));
        // Only shown when its part of the feature is in use: a standalone
        // 28 MB model row is otherwise pure noise on a screen like this.
        var speaker = store.SpeakerModel;
        // The speaker row appears when diarization is on, when the model is already downloaded so
        // it can still be deleted, or while the store has a download entry for it, so progress or
        // a failure stays visible after the box is unticked.
        if (speaker is not null && (diarize || speaker.downloaded || store.Downloads.ContainsKey(speaker.id)))
            AiPanel.Children.Add(ModelRow(store, speaker, strings["ai.stt_speaker_model", "화자 구분 모델"]));

        // Spell out what is still missing: the whisper model and the
        // diarization toggle alone are not enough while the speaker model
        // is not downloaded.
        var selectedModelOk = store.Models.FirstOrDefault(m => m.id == model)?.downloaded ?? false;
        var speakerOk = !diarize || store.SpeakerModel?.downloaded == true;
        var (readiness, readinessBrush) =
            language.Length > 0 && selectedModelOk && !speakerOk
                ? (strings["ai.stt_speaker_not_ready", "화자 구분 모델을 내려받으세요"], AiMuted)
            : language.Length > 0 && selectedModelOk
                ? ("✓ " + strings["ai.stt_ready", "준비됨 — AI 녹음을 쓸 수 있습니다"],
                    new SolidColorBrush(Color.FromRgb(46, 139, 70)))
                : (strings["ai.stt_not_ready", "언어와 모델을 고르고 모델을 내려받으세요"], AiMuted);
        AiPanel.Children.Add(new TextBlock
        {
            Text = readiness,
            Foreground = readinessBrush,
            Margin = new WpfThickness(0, 12, 0, 2),
            TextWrapping = TextWrapping.Wrap
        });
        AiPanel.Children.Add(Caption(strings["ai.stt_hint_ios", ""], AiMuted, 6));

        var notices = new Button
        {
            Content = strings["ai.stt_notices", "오픈소스 고지"],
            Padding = new WpfThickness(10, 3, 10, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new WpfThickness(0, 8, 0, 0)
        };
        notices.Click += (_, _) => ShowSpeechNotices();
        AiPanel.Children.Add(notices);
        AiPanel.Children.Add(Caption(strings["ai.stt_notices_hint", ""], AiMuted, 6));
    }

    /// <summary>
    /// Selects the first item whose string tag equals the given one; with no match the selection is
    /// left unchanged, and a null tag never matches.
    /// </summary>
    private static void SelectTag(ComboBox box, string? tag)
    {
        foreach (var o in box.Items)
            if (o is ComboBoxItem c && c.Tag is string t && t == tag) { box.SelectedItem = o; return; }
    }

    private UIElement LabeledRow(string label, UIElement control) => new StackPanel
    {
        Margin = new WpfThickness(0, 8, 0, 0),
        Children =
        {
            new TextBlock { Text = label, Margin = new WpfThickness(0, 0, 0, 3) },
            control
        }
    };

    /// <summary>
    /// Example result: model name · size text, with the recommended mark appended only for
    /// RecommendedModelId.
    /// </summary>
    private string ModelLabel(SpeechModelFfi m)
    {
        var parts = new List<string>
        {
            SpeechRules.ModelName(m.id),
            SpeechRules.SizeText(m.sizeMb)
        };
        if (m.id == RecommendedModelId) parts.Add(_strings["ai.stt_recommended", "권장"]);
        return string.Join(" · ", parts);
    }

    // A ready-made little download row: name, size, and an install-aware
    // state — Download, Cancel + progress, Delete, or install-failed.
    private UIElement ModelRow(SpeechModelsStore store, SpeechModelFfi m, string? title)
    {
        var strings = _strings;
        var col = new StackPanel { Margin = new WpfThickness(0, 6, 0, 0) };
        var row = new DockPanel();
        var actions = new StackPanel { Orientation = Orientation.Horizontal };
        DockPanel.SetDock(actions, Dock.Right);
        row.Children.Add(actions);
        var label = new StackPanel
        { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        label.Children.Add(new TextBlock { Text = title ?? SpeechRules.ModelName(m.id) });
        label.Children.Add(new TextBlock
        {
            Text = SpeechRules.SizeText(m.sizeMb),
            FontSize = 11,
            Foreground = AiMuted,
            Margin = new WpfThickness(8, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center
        });
        row.Children.Add(label);

        // p stays null when the store has no download entry; it picks the action branch and also
        // decides the failure caption below.
        store.Downloads.TryGetValue(m.id, out var p);
        // A downloaded model always gets Delete, whatever download record remains.
        if (m.downloaded)
        {
            actions.Children.Add(new TextBlock
            {
                Text = strings["ai.stt_downloaded", "내려받음"],
                FontSize = 11,
                Foreground = AiMuted,
                VerticalAlignment = VerticalAlignment.Center
            });
            var del = SmallButton(strings["ai.stt_delete", "삭제"]);
            del.Click += (_, _) => store.Delete(m.id);
            actions.Children.Add(del);
        }
        else if (p is not null && SpeechModelsStore.IsActive(p))
        {
            actions.Children.Add(new ProgressBar
            {
                Width = 80,
                Height = 6,
                Maximum = 100,
                Value = SpeechModelsStore.Percent(p),
                IsIndeterminate = p.total == 0,
                VerticalAlignment = VerticalAlignment.Center
            });
            actions.Children.Add(new TextBlock
            {
                Text = strings["ai.stt_downloading", "내려받는 중 {percent}%"]
                    .Replace("{percent}", SpeechModelsStore.Percent(p).ToString()),
                FontSize = 11,
                Margin = new WpfThickness(8, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center
            });
            var cancel = SmallButton(strings["ai.stt_cancel", "취소"]);
            // Cancel is disabled while the state is "verifying"; in other active states it stays
            // enabled.
            cancel.IsEnabled = p.state != "verifying";
            cancel.Click += (_, _) => store.Cancel(m.id);
            actions.Children.Add(cancel);
        }
        else
        {
            var download = SmallButton(strings["ai.stt_download", "내려받기"]);
            download.Click += (_, _) => store.Download(m.id);
            actions.Children.Add(download);
        }
        col.Children.Add(row);
        // The failure caption is added under the row whichever action branch ran, with {error}
        // replaced by the stored error or by nothing.
        if (p is not null && p.state == "failed")
            col.Children.Add(Caption(
                strings["ai.stt_failed", "내려받지 못했습니다: {error}"].Replace("{error}", p.error ?? ""), AiError, 6));
        return col;
    }

    /// <summary>
    /// The speech notices are shown directly and the attachment search and semantic search notices
    /// go in expanders below them; ShowDialog blocks until the dialog closes, and Owner keeps it
    /// centered over this window.
    /// </summary>
    private void ShowSpeechNotices()
    {
        var panel = new StackPanel { Margin = new WpfThickness(10) };
        panel.Children.Add(NoticeText(SafeText(QuanotroFfiMethods.SpeechNotices)));
        panel.Children.Add(new Expander
        {
            Header = _strings["settings.attachment_text_notices", "첨부 파일 검색 오픈소스 고지"],
            Content = NoticeText(SafeText(QuanotroFfiMethods.AttachmentTextNotices)),
            Margin = new WpfThickness(0, 10, 0, 0)
        });
        panel.Children.Add(new Expander
        {
            Header = _strings["ai.semantic_title", "의미 검색"],
            Content = NoticeText(SafeText(QuanotroFfiMethods.SemanticNotices)),
            Margin = new WpfThickness(0, 6, 0, 0)
        });
        var window = new Window
        {
            Title = _strings["ai.stt_notices", "오픈소스 고지"],
            Width = 640,
            Height = 520,
            Owner = this,
            WindowStartupLocation = WindowStartupLocation.CenterOwner,
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }
        };
        window.ShowDialog();
    }

    /// <summary>
    /// A read-only borderless TextBox rather than a TextBlock, so the notice text can be selected
    /// and copied; the monospaced font keeps column-aligned license text lined up.
    /// </summary>
    private static TextBox NoticeText(string text) => new()
    {
        Text = text,
        IsReadOnly = true,
        FontFamily = new FontFamily("Consolas"),
        FontSize = 11,
        TextWrapping = TextWrapping.Wrap,
        BorderThickness = new WpfThickness(0),
        Background = Brushes.Transparent
    };
}
