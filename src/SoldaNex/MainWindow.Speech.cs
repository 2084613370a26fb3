/*
 * Holds the window-wide speech pieces: a model store, a recorder and an attachment transcriber,
 * all created lazily, plus the record button and its popup. SpeechReadinessNow turns the stt
 * settings and the model store's state into NotSetUp, Downloading or Ready. The recorder and the
 * transcriber both take it as their Readiness check and use TranscriptHostFor to find a panel that
 * shows the target document. Each of the two sees whether the other is busy through callbacks, so
 * only one speech job runs at a time. The recorder's Changed event drives UpdateRecordUi, which
 * refreshes the button, the recorder bar of each panel and an open status popup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// Partial class `MainWindow`.
/// <para>This type is implemented by `MainWindow` code in file apple/Shell.Windows/MainWindow.Speech.cs.</para>
/// </summary>
public partial class MainWindow
{
    /*
     * The model store belongs to the window, not to any one panel, for the same reason
     * the recorder does: where a download's progress is reported is window-wide state.
     */
    /// <summary>
    /// Gets the speech models.
    /// </summary>
    /// <value>The result.</value>
    internal SpeechModelsStore SpeechModels => _speechModels ??= new SpeechModelsStore(_configDir, Dispatcher);
    /*
     * The window owns the recorder — never a panel. That ownership is the whole point
     * of putting it here: in column editing the same document is open in several
     * panels at once, and a recording held by one of them would be invisible to the
     * rest.
     */
    /// <summary>
    /// Gets the recorder.
    /// </summary>
    /// <value>The result.</value>
    internal SpeechRecorder Recorder
    {
        get
        {
            // Created on first access and wired once. The Changed handler is added only at
            // creation, so it is attached a single time.
            if (_recorder == null)
            {
                _recorder = new SpeechRecorder(_configDir, () => Strings, Dispatcher)
                {
                    Readiness = SpeechReadinessNow,
                    HostFor = TranscriptHostFor,
                    OtherSpeechBusy = () => _transcriber?.IsRunning ?? false,
                    Wrote = app =>
                    {
                        // Writes into a vault that is not the active session don't refresh the
                        // tree, because the tree shows only the active session.
                        if (ActiveSession?.App == app) { RefreshTree(); }
                    },
                };
                _recorder.Changed += UpdateRecordUi;
            }
            return _recorder;
        }
    }
    /// <summary>
    /// Gets the transcriber.
    /// </summary>
    /// <value>The result.</value>
    internal AttachmentTranscriber Transcriber => _transcriber ??= new AttachmentTranscriber(() => Strings, Dispatcher)
    {
        Readiness = SpeechReadinessNow,
        HostFor = TranscriptHostFor,
        VaultIdFor = app => _sessions.Values.FirstOrDefault(s => s.App == app)?.VaultId,
        RecorderBusy = () => _recorder?.IsUnderWay ?? false,
        OpenSettings = () => ShowSettings(false, true, false)
    };
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="host">The host.</param>
    private void WireAttachmentTranscribe(PanelHost host)
    {
        // The cancel flag chooses between stopping and starting for the same attachment id. The
        // requesting host h is passed to Start, not the host being wired.
        host.AttachmentTranscribeRequested = (h, attachmentId, cancel) =>
        {
            if (cancel) { Transcriber.Cancel(attachmentId); }
            else { Transcriber.Start(h, attachmentId); }
        };
        host.SpeechSettingsRequested = () =>
        {
            /* Deferred past the editor mouse handling, like every external side effect. */
            Dispatcher.BeginInvoke(() => Transcriber.OpenSettings());
        };
        // A page that gives back a transcript it was handed: whichever of the two handed it (the
        // session names it) appends it through the core instead.
        host.TranscriptRejected = (h, docId, session) =>
        {
            _recorder?.TranscriptRefused(h, docId, session);
            _transcriber?.TranscriptRefused(h, docId, session);
        };
    }
    /*
     * Readiness is computed here and nowhere else: the host renders the answer,
     * the recorder gates on it, and neither re-derives it. A Downloading state is
     * produced only when a model's download has actually begun.
     */
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <returns>The result.</returns>
    internal SpeechReadiness SpeechReadinessNow()
    {
        // Both a language and a model must be set; an empty value for either gives NotSetUp.
        var language = _settings.GetString("stt_language");
        var modelID = _settings.GetString("stt_model");
        if (language.Length == 0 || modelID.Length == 0) { return new SpeechReadiness.NotSetUp(); }

        string? speakerModelPath = null;
        // With diarization on, the speaker model is checked first. If it is missing, that decides
        // the result even when the main model is ready.
        if (_settings.GetBool("stt_diarize", false))
        {
            speakerModelPath = SpeechModels.ModelPath("wespeaker-resnet34");
            if (speakerModelPath == null)
            {
                var dpercent = SpeechModels.DownloadingPercent("wespeaker-resnet34");
                // A speaker-model download in progress reports its percent. Otherwise the setup
                // counts as missing.
                return dpercent is { } dp
                    ? new SpeechReadiness.Downloading(dp)
                    : new SpeechReadiness.NotSetUp();
            }
        }
        var path = SpeechModels.ModelPath(modelID);
        // Ready carries the model path, the language and the speaker path, which is null when
        // diarization is off.
        if (path != null) { return new SpeechReadiness.Ready(path, language, speakerModelPath); }
        var percent = SpeechModels.DownloadingPercent(modelID);
        // For example, if the model is not on disk and DownloadingPercent returns 40, the result
        // is Downloading(40); if it returns null, the result is NotSetUp.
        return percent is { } p ? new SpeechReadiness.Downloading(p) : new SpeechReadiness.NotSetUp();
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="app">The app.</param>
    /// <param name="docId">The doc id.</param>
    /// <returns>The result.</returns>
    private PanelHost? TranscriptHostFor(QuanotroApp app, string docId)
    {
        // Only panels of the active session qualify. A transcript for a background vault gets a
        // null host.
        if (ActiveSession?.App != app) { return null; }
        /* The focused panel is asked first. */
        var focused = _panels.FocusedPanel;
        // FocusedPanel can be negative or past the end of the host list, so it is range-checked
        // before indexing.
        if (focused >= 0 && focused < _hosts.Count)
        {
            var host = _hosts[focused];
            // The focused panel wins only if it shows the same document from the same app;
            // otherwise the search falls through to all hosts.
            if (host != null && host.CurrentDocId == docId && host.App == app) { return host; }
        }
        /* Tree navigation can happen after the take started, so any panel still
         * showing it counts. In column editing the same document can legitimately
         * appear twice; first wins. */
        return _hosts.FirstOrDefault(h => h.CurrentDocId == docId && h.App == app);
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <returns>The result.</returns>
    private string? RecordTargetDocId()
    {
        /*
         * The active tab of the focused panel, exactly where the recording will land.
         * In column editing the same document can be active in several panels; the
         * focused one is the one the user is looking at.
         */

        var id = _panels.Focused.ActiveDocId;
        /* Databases and spreadsheets have no text body to record into. */
        return id == null || IsDatabase(id) || IsSpreadsheet(id) ? null : id;
    }
    /// <summary>
    /// Gets the speech supported here.
    /// </summary>
    /// <value>The result.</value>
    private bool SpeechSupportedHere
    {
        get
        {
            // Support is probed once and the answer is cached, whether it is true or false.
            if (_speechSupported is { } known) { return known; }
            var answer = SafeSpeechSupported();
            _speechSupported = answer;
            return answer;
        }
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <returns>The result.</returns>
    private static bool SafeSpeechSupported()
    {
        // Any exception from the native probe counts as unsupported, so the button is hidden.
        try { return QuanotroFfiMethods.SpeechSupported(); }
        catch { return false; }
    }
    /// <summary>
    /// Updates the record ui.
    /// </summary>
    private void UpdateRecordUi()
    {
        // Reads the field rather than the Recorder property, so a UI refresh never creates a
        // recorder.
        var recorder = _recorder;
        var recording = recorder?.IsUnderWay ?? false;
        /*
         * The control is hidden when the platform has no speech support.
         *
         * Collapsed, not Hidden: a toolbar reserves width for whatever it holds,
         * and `Hidden` leaves the reservation. A recording in progress still shows,
         * since hiding it would strand the stop control.
         */

        RecordBtn.Visibility = recording || SpeechSupportedHere ? Visibility.Visible : Visibility.Collapsed;
        // During a recording the button stays enabled even without a target, so it can still open
        // the stop popup. Otherwise it needs a text document to record into.
        RecordBtn.IsEnabled = recording || RecordTargetDocId() != null;
        RecordDot.Visibility = recording ? Visibility.Visible : Visibility.Collapsed;
        /* The tooltip says what the button does rather than echoing the elapsed time,
         * which the popup's own clock shows instead. */
        RecordBtn.ToolTip = Strings["ai.record", "AI 녹음"];
        UpdateRecorderBars();
        /*
         * An open status popup follows the recorder rather than freezing on the
         * render that opened it: the timer ticks `Changed`, so the clock advances,
         * and a state change is reflected the moment it happens.
         */

        if (_recordPopup is { IsOpen: true } && _recordPopupStatus && recorder != null)
        {
            // A state change rebuilds the popup's contents, while a plain tick only updates the
            // clock text.
            if (recorder.State != _recordPopupState) { FillStatusPopup(); }
            else if (_recordPopupClock is { } clock) { clock.Text = SpeechRules.FormatElapsed(recorder.Elapsed); }
        }
    }
    /// <summary>
    /// Updates the recorder bars.
    /// </summary>
    private void UpdateRecorderBars()
    {
        var recorder = _recorder;
        // Each slot matches the panel at the same index. Slots beyond the panel list get no
        // document and hide their bar.
        for (var i = 0; i < _slots.Count; i++)
        {
            var docId = i < _panels.Panels.Count ? _panels.Panels[i].ActiveDocId : null;
            // A bar shows only where the active document and the vault both match the recorder's,
            // so a document with the same id in another vault is not marked.
            var active = recorder is { State: not SpeechRecorder.RecState.Idle }
                         && docId != null && recorder.DocId == docId
                         && recorder.VaultId == _activeVaultId;
            _slots[i].RecorderBar.Show(active ? recorder : null, Strings);
        }
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The event or command arguments.</param>
    private void RecordBtn_Click(object sender, RoutedEventArgs e)
    {
        /*
         * Starting a recording is a single click that takes effect immediately. While
         * one is running the same button opens the status popup. If speech isn't ready
         * the button opens its setup popup instead.
         */

        var recorder = Recorder;
        /* Shown while a recording EXISTS, not only while it's Active, so a second
           record can't start over a finalizing one. */
        if (recorder.IsUnderWay) { ShowRecordPopup(true); return; }
        // When speech is not ready, the click opens the setup popup instead of starting a
        // recording.
        if (SpeechReadinessNow() is not SpeechReadiness.Ready) { ShowRecordPopup(false); return; }
        // With no target, such as a database or spreadsheet tab, or with no active session, the
        // click does nothing.
        if (RecordTargetDocId() is { } id && ActiveSession is { } s)
        {
            // Missing document metadata gives an empty title instead of blocking the start.
            var title = ResolveDocMeta(id)?.title ?? "";
            recorder.Start(id, title, s.VaultId, s.App);
        }
    }
    /// <summary>
    /// Runs this operation.
    /// </summary>
    /// <param name="b">The b.</param>
    /// <returns>The result.</returns>
    private static Border ThemedPopover(Border b)
    {
        /* Maps the popover's surface onto the theme's menu colors. */

        b.SetResourceReference(Border.BackgroundProperty, "ThemeMenuBg");
        // These are resource references, so the popover follows theme changes while it is open.
        b.SetResourceReference(Border.BorderBrushProperty, "ThemeMenuBorder");
        b.SetResourceReference(TextElement.ForegroundProperty, "ThemeText");
        return b;
    }
    /// <summary>
    /// Shows the record popup.
    /// </summary>
    /// <param name="status">The status.</param>
    private void ShowRecordPopup(bool status)
    {
        /* Native Popup whose content is ONE permanent Border that is never swapped or
         * cleared; only the stack inside it is rebuilt. */
        if (_recordPopup == null)
        {
            // The body and the popup are built once; later calls only refill the body.
            _recordPopupBody = new StackPanel { Width = 300 };
            // StaysOpen is false, so a click outside the popup closes it.
            _recordPopup = new System.Windows.Controls.Primitives.Popup
            {
                PlacementTarget = RecordBtn,
                Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom,
                StaysOpen = false,
                AllowsTransparency = true
            };
            _recordPopup.Child = ThemedPopover(new Border
            {
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Padding = new Thickness(14),
                Margin = new Thickness(0, 2, 8, 8),
                Child = _recordPopupBody,
                Effect = new System.Windows.Media.Effects.DropShadowEffect
                {
                    BlurRadius = 10, ShadowDepth = 2, Opacity = 0.18
                }
            });
        }
        // Records which kind of popup is showing, so that UpdateRecordUi live-updates only a
        // status popup and never a setup one.
        _recordPopupStatus = status;
        if (status) { FillStatusPopup(); } else { FillSetupPopup(); }
        // Opened after the body is filled, so the popup appears with its current contents.
        _recordPopup.IsOpen = true;
    }
}
