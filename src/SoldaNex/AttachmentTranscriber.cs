/*
 * Turns one attachment's audio into transcript paragraphs, with at most one job running at a time.
 * Start records the job in `_job` and starts a one-second progress ticker. Run then checks edit
 * permission, model readiness and whether the file is on this device, starts a SpeechSession and
 * feeds decoded samples to it from a background thread. Core callbacks go through Bridge onto the
 * UI dispatcher, and every asynchronous step drops its result once `_job` no longer points at its
 * job. Finished either hands the nodes to an open page, keeping a short-lived snapshot in case the
 * page refuses, or appends them through the core.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>
/// Transcribes an existing attachment audio file into `transcript` paragraphs
/// using the same local inference core as live recording. The audio is decoded
/// in this process and fed into a SpeechSession.
/// </summary>
internal sealed class AttachmentTranscriber
{
    /// <summary>
    /// Called again on every `_s` access, so each message uses whatever strings the function
    /// returns at that moment.
    /// </summary>
    private readonly Func<ShellStrings> _strings;
    private readonly System.Windows.Threading.Dispatcher _ui;
    /// <summary>
    /// The single active job, or null when idle. Continuations and callbacks compare against it to
    /// learn that their job was cancelled or replaced.
    /// </summary>
    private Job? _job;
    private ShellStrings _s => _strings();

    /// <summary>
    /// Hooks the owner assigns. With the defaults nothing can run (NotSetUp), and Host falls back
    /// to the origin panel.
    /// </summary>
    public Func<SpeechReadiness> Readiness = () => new SpeechReadiness.NotSetUp();
    public Func<uniffi.quanotro_ffi.QuanotroApp, string, PanelHost?> HostFor = (_, _) => null;
    public Func<uniffi.quanotro_ffi.QuanotroApp, string?> VaultIdFor = _ => null;
    public Func<bool> RecorderBusy = () => false;
    public Action OpenSettings = () => { };

    /// <summary>
    /// Snapshots handed to pages, keyed by attachment id, which is also the session id a refusal
    /// names.
    /// </summary>
    private readonly Dictionary<string, Handed> _handed = new();

    public AttachmentTranscriber(Func<ShellStrings> strings, System.Windows.Threading.Dispatcher ui)
    {
        _strings = strings;
        _ui = ui;
    }

    public bool IsRunning => _job is not null;

    public void Start(PanelHost host, string attachmentId)
    {
        // A bad id, a panel with no document or an app with no vault returns without sending any
        // state to the page.
        var normalized = AttachmentTranscribeRules.NormalizedId(attachmentId);
        if (normalized is null || host.CurrentDocId is not { } docId) return;
        var app = host.App;
        if (VaultIdFor(app) is not { } vaultId) return;

        if (_job is { } running)
        {
            // A repeated request for the running attachment only re-sends its progress. A request
            // for a different attachment gets the busy text, and the running job is left
            // untouched.
            if (running.AttachmentId == normalized) { SendState(running, force: true); return; }
            host.SendAttachmentTranscribeState(
                AttachmentTranscribeRules.StateMessage(normalized, "failed", progress: null, BusyText));
            return;
        }
        if (RecorderBusy())
        {
            host.SendAttachmentTranscribeState(
                AttachmentTranscribeRules.StateMessage(normalized, "failed", progress: null, BusyText));
            return;
        }

        var job = new Job
        {
            VaultId = vaultId, DocId = docId, AttachmentId = normalized,
            App = app, Origin = host,
        };
        // Set before any await, so a second Start that arrives while Run is still pending sees the
        // job as busy.
        _job = job;
        SendState(job, force: true);
        var ticker = new System.Windows.Threading.DispatcherTimer(
            System.Windows.Threading.DispatcherPriority.Normal, _ui)
        { Interval = TimeSpan.FromSeconds(1) };
        // Forced every second, so the page gets state even while the percent stays the same. The
        // ticker stops itself once this job is no longer current.
        ticker.Tick += (_, _) =>
        {
            if (_job != job) { ticker.Stop(); return; }
            SendState(job, force: true);
        };
        job.Ticker = ticker;
        ticker.Start();
        // Not awaited: Run reports its outcome only through state messages.
        _ = Run(job);
    }

    public void Cancel(string attachmentId)
    {
        // The id is lowercased before comparing. Cancelling sends "idle", not "failed".
        if (_job is not { } job || job.AttachmentId != attachmentId.ToLowerInvariant()) return;
        End(job);
        Send(job, AttachmentTranscribeRules.StateMessage(job.AttachmentId, "idle"));
    }

    public void CancelForLock(string vaultId)
    {
        if (_job is { } job && job.VaultId == vaultId)
        {
            End(job);
            Send(job, AttachmentTranscribeRules.StateMessage(job.AttachmentId, "idle"));
        }
        // Keys are collected with ToList first because removing from a Dictionary while
        // enumerating it throws. With the snapshots gone, a later refusal from a page finds
        // nothing to append into the locked vault.
        foreach (var docId in _handed.Where(h => h.Value.VaultId == vaultId).Select(h => h.Key).ToList())
            _handed.Remove(docId);
    }

    public void CancelAll()
    {
        if (_job is { } job) CancelForLock(job.VaultId);
        // CancelForLock drops only the running job's vault; Clear removes snapshots for every
        // other vault.
        _handed.Clear();
    }

    private async Task Run(Job job)
    {
        var app = job.App;
        var docId = job.DocId;
        var id = job.AttachmentId;
        bool canEdit;
        // Runs on a worker thread. Any exception from DocAccess counts as no permission.
        try { canEdit = await Task.Run(() => app.DocAccess(docId).canEdit); }
        catch { canEdit = false; }
        // Rechecked after each await, because Cancel or CancelForLock may have ended the job
        // meanwhile.
        if (_job != job) return;
        if (!canEdit)
        {
            Fail(job, _s["ai.transcribe_no_permission",
                "이 노트를 편집할 권한이 없어 음성 인식 결과를 넣을 수 없습니다."]);
            return;
        }
        SpeechReadiness.Ready ready;
        switch (Readiness())
        {
            case SpeechReadiness.Ready r:
                ready = r;
                break;
            case SpeechReadiness.Downloading d:
                Fail(job, _s["ai.record_downloading",
                    "모델을 내려받는 중입니다 {percent}%"].Replace("{percent}", d.Percent.ToString()), settings: true);
                return;
            default:
                Fail(job, _s["ai.transcribe_setup",
                    "AI 음성 인식을 먼저 설정하세요: 설정 ▸ AI 연결 ▸ AI 음성 인식에서 언어와 Whisper 모델을 고르고 모델을 내려받으세요."], settings: true);
                return;
        }

        // The attachment is only read; never mutate, delete, or upload it.
        var path = await Task.Run(() =>
        {
            try
            {
                var local = app.AttachmentPath(id);
                // Only an existing local file is used. Otherwise AttachmentPending is called, its
                // errors are ignored, and the null result leads to the "not on this device"
                // failure.
                if (File.Exists(local)) return local;
            }
            catch { }
            try { app.AttachmentPending(id); }
            catch { }
            return (string?)null;
        });
        if (_job != job) return;
        if (path is null)
        {
            Fail(job, _s["ai.transcribe_not_here",
                "이 파일이 아직 이 기기에 없습니다. 동기화로 받은 뒤 다시 시도하세요."], settings: false);
            return;
        }

        var listener = new Bridge(this, job);
        uniffi.quanotro_ffi.SpeechSession speech;
        try
        {
            speech = await Task.Run(() =>
                uniffi.quanotro_ffi.SpeechSession.Start(ready.ModelPath, ready.Language, ready.SpeakerModelPath, listener));
        }
        catch (Exception ex)
        {
            if (_job != job) return;
            Fail(job, FailedText(ShellErrors.Text(_s, ex)), settings: false);
            return;
        }
        // End ran while Start was in progress and could not reach this session because job.Speech
        // was still unset, so it is cancelled here instead.
        if (_job != job)
        {
            try { speech.Cancel(); }
            catch { }
            return;
        }
        job.Speech = speech;

        // Decode and hand samples to the core on a dedicated thread; progress
        // goes back to the UI thread.
        var decodeCancel = new CancellationTokenSource();
        // End and Finished cancel this source, and FeedEnded disposes it.
        job.Feeder = decodeCancel;
        var token = decodeCancel.Token;
        // A background thread does not keep the process alive. Progress and the end result are
        // posted back with BeginInvoke, and their handlers recheck `_job`.
        var decoder = new System.Threading.Thread(() =>
        {
            var (end, detail) = Feed(path, speech, token, (fedMs, durationMs) =>
            {
                _ui.BeginInvoke(() => Fed(job, fedMs, durationMs));
            });
            _ui.BeginInvoke(() => FeedEnded(job, end, detail));
        })
        { IsBackground = true, Name = "attachment-transcribe", Priority = System.Threading.ThreadPriority.BelowNormal };
        decoder.Start();
    }

    private enum FeedEnd { Done, Unreadable, Partial, Cancelled }

    /// <summary>
    /// Pulls chunks while MayPush allows and pushes them into the session. It returns Unreadable
    /// when the file fails before any sample was fed, Partial or Done after calling Finish, and
    /// Cancelled when the token fires or a session call throws, since End may have cancelled the
    /// session.
    /// </summary>
    private static (FeedEnd, string?) Feed(
        string path, uniffi.quanotro_ffi.SpeechSession speech, CancellationToken token,
        Action<ulong, ulong> progress)
    {
        AudioFileDecoder decoder;
        try
        {
            decoder = new AudioFileDecoder(path);
        }
        catch (Exception ex) { return (FeedEnd.Unreadable, ex.Message); }
        using (decoder)
        {
            // Reports the duration at once, before any samples are fed.
            progress(0, decoder.DurationMs);
            ulong fed = 0;
            while (!token.IsCancellationRequested)
            {
                bool mayPush;
                try { mayPush = AttachmentTranscribeRules.MayPush(speech.UnsegmentedSamples(), speech.Queued()); }
                catch { return (FeedEnd.Cancelled, null); }
                if (!mayPush)
                {
                    // Back-pressure wait. Waiting on the token's handle instead of sleeping lets a
                    // cancel wake the thread immediately.
                    token.WaitHandle.WaitOne(TimeSpan.FromMilliseconds(AttachmentTranscribeRules.PollMs));
                    continue;
                }
                float[]? chunk;
                // 16000 * 30 = 480000 samples, which is 30 seconds at the 16000-per-second rate
                // the progress conversion below uses.
                try { chunk = decoder.Next(AttachmentTranscribeRules.SliceFrames); }
                catch (Exception ex)
                {
                    // A decode error mid-file still finishes the session, so sentences already
                    // produced are kept.
                    if (fed == 0) return (FeedEnd.Unreadable, ex.Message);
                    try { speech.Finish(); }
                    catch { }
                    return (FeedEnd.Partial, ex.Message);
                }

                // `null` is the end of input.
                if (chunk is null)
                {
                    if (fed == 0) return (FeedEnd.Unreadable, "no audio");
                    try { speech.Finish(); }
                    catch { }
                    return (FeedEnd.Done, null);
                }
                // An empty chunk is not end of input; the loop keeps going.
                if (chunk.Length == 0) continue;

                // Rechecked after decoding, which can take a while, so nothing is pushed into a
                // session that was cancelled meanwhile.
                if (token.IsCancellationRequested) break;
                try { speech.PushSamples(chunk); }
                catch { return (FeedEnd.Cancelled, null); }
                fed += (ulong)chunk.Length;
                // For example, after two full chunks fed = 960000, which reports 960000 * 1000 /
                // 16000 = 60000 ms.
                progress(fed * 1000 / SpeechRules.SampleRate, decoder.DurationMs);
            }
        }
        return (FeedEnd.Cancelled, null);
    }

    /// <summary>
    /// Unforced, so a state message goes out only when the shown percent changes.
    /// </summary>
    private void Fed(Job job, ulong fedMs, ulong durationMs)
    {
        if (_job != job) return;
        job.FedMs = fedMs;
        job.DurationMs = durationMs;
        SendState(job);
    }

    /// <summary>
    /// Done needs no action here because completion arrives through the core's OnFinished.
    /// Cancelled was already reported by whoever cancelled.
    /// </summary>
    private void FeedEnded(Job job, FeedEnd end, string? detail)
    {
        if (_job != job) return;
        // Nulled after disposal so End and Finished do not cancel a disposed source.
        job.Feeder?.Dispose(); job.Feeder = null;
        switch (end)
        {
            case FeedEnd.Cancelled:
                break;
            case FeedEnd.Unreadable:
                Fail(job, _s["ai.transcribe_unreadable",
                    "이 오디오 파일을 읽을 수 없습니다: {error}"].Replace("{error}", detail ?? ""), settings: false);
                break;
            case FeedEnd.Partial:
                // A partial transcript is still done; keep what the core gave.
                job.Error ??= detail;
                break;
        }
    }

    private string SpeakerLabel(uint n) =>
        _s["ai.stt_speaker_label", "화자 {n}"].Replace("{n}", n.ToString());

    private void Finished(Job job)
    {
        // Cleared first so End does not cancel a session that has already finished.
        job.Speech = null;
        job.Feeder?.Cancel();
        var kept = AttachmentTranscribeRules.Kept(job.Sentences);
        // With no usable sentences this is a failure: "no speech" if no error was recorded, or the
        // recorded error otherwise.
        if (kept.Count == 0)
        {
            Fail(job, job.Error is null
                ? _s["ai.transcribe_no_speech", "이 파일에서 말소리를 찾지 못했습니다."]
                : FailedText(job.Error));
            return;
        }
        // Ends the job before inserting, so the insert and any later refusal are independent of
        // `_job`.
        End(job);
        // Serialized once, so the same JSON can later be appended through the core if the page
        // refuses.
        var nodesJson = AttachmentTranscribeRules.Nodes(
            job.AttachmentId, kept, SpeakerLabel).ToJsonString();
        if (Host(job) is { } host &&
            host.TranscriptInsert(job.DocId,
                AttachmentTranscribeRules.InsertMessage(job.DocId, job.AttachmentId, kept, SpeakerLabel)))
        {
            // The page inserts the paragraphs itself; keep the nodes so that a
            // refusal from the page can still append them through the core.
            var session = job.AttachmentId;
            var given = new Handed(job.VaultId, job.DocId, job.App, nodesJson, host);
            // Replaces any earlier snapshot for the same attachment.
            _handed[session] = given;
            // A page that never answers must not keep the snapshot for the
            // whole process life.
            var forget = new System.Windows.Threading.DispatcherTimer(
                System.Windows.Threading.DispatcherPriority.Normal, _ui)
            { Interval = TimeSpan.FromSeconds(5) };
            forget.Tick += (_, _) =>
            {
                forget.Stop();
                // ReferenceEquals lets an older timer leave a newer handoff for the same
                // attachment in place.
                if (_handed.TryGetValue(session, out var h) && ReferenceEquals(h, given))
                    _handed.Remove(session);
            };
            forget.Start();
            Send(job, AttachmentTranscribeRules.StateMessage(session, "idle"));
            return;
        }
        // The document is not open in an editor this process serves; append
        // through the core.
        AppendThroughCore(job.DocId, job.AttachmentId, job.App, nodesJson, job.Origin);
        Send(job, AttachmentTranscribeRules.StateMessage(job.AttachmentId, "idle"));
    }

    /// A page refused the handed transcript. Append through the core instead.
    public void TranscriptRefused(PanelHost host, string docId, string session)
    {
        // Only the same host and document that received the snapshot may refuse it. Removing the
        // entry first means a second refusal cannot append twice.
        if (!_handed.TryGetValue(session, out var given) ||
            !ReferenceEquals(given.Host, host) || given.DocId != docId)
            return;
        _handed.Remove(session);
        AppendThroughCore(docId, session, given.App, given.NodesJson, host);
    }

    private void AppendThroughCore(
        string docId, string attachmentId, uniffi.quanotro_ffi.QuanotroApp app, string nodesJson,
        PanelHost? report)
    {
        CoreWrites.RunAsync(() =>
        {
            try
            {
                app.AppendTranscriptParagraphs(docId, attachmentId, nodesJson);
            }
            catch (Exception ex)
            {
                // Failures are posted to the UI thread as a "failed" state. When report is null,
                // nothing is shown.
                _ui.BeginInvoke(() =>
                    report?.SendAttachmentTranscribeState(
                        AttachmentTranscribeRules.StateMessage(
                            attachmentId, "failed", progress: null, FailedText(ShellErrors.Text(_s, ex)))));
            }
        });
    }

    private void Fail(Job job, string message, bool settings = false)
    {
        // A late failure from an abandoned job is dropped, so it cannot overwrite another job's
        // state.
        if (_job != job) return;
        End(job);
        Send(job, AttachmentTranscribeRules.StateMessage(job.AttachmentId, "failed", progress: null, message, settings));
    }

    /// <summary>
    /// Safe to call more than once: Speech, Ticker and `_job` are cleared, so a second call repeats
    /// no cancel.
    /// </summary>
    private void End(Job job)
    {
        var speech = job.Speech;
        if (speech is not null)
        {
            job.Speech = null;
            // Cancelling may block; keep it off the UI thread.
            _ = Task.Run(() =>
            {
                try { speech.Cancel(); }
                catch { }
            });
        }
        job.Feeder?.Cancel();
        job.Ticker?.Stop(); job.Ticker = null;
        // Only clears `_job` when it is still this job, so a newer job is never detached.
        if (_job == job) _job = null;
    }

    private PanelHost? Host(Job job)
    {
        if (HostFor(job.App, job.DocId) is { } h) return h;
        // Fall back to the panel that started the job while it still shows
        // the same document.
        var origin = job.Origin;
        // The origin is used only while it shows the same document of the same app instance.
        if (origin.CurrentDocId != job.DocId || !ReferenceEquals(origin.App, job.App)) return null;
        return origin;
    }

    private void SendState(Job job, bool force = false)
    {
        if (_job != job) return;
        // The end time of the last sentence received. Progress combines it with the fed and total
        // milliseconds.
        var endedMs = job.Sentences.Count > 0 ? (ulong)job.Sentences[^1].EndMs : 0UL;
        var progress = AttachmentTranscribeRules.Progress(endedMs, job.FedMs, job.DurationMs);
        var pct = AttachmentTranscribeRules.Percent(progress);
        // ShownPercent starts null, and forced sends also update it, so unforced sends compare
        // against the last percent sent.
        if (!force && pct == job.ShownPercent) return;
        job.ShownPercent = pct;
        Host(job)?.SendAttachmentTranscribeState(
            AttachmentTranscribeRules.StateMessage(job.AttachmentId, "running", progress));
    }

    private void Send(Job job, JsonObject message) =>
        Host(job)?.SendAttachmentTranscribeState(message);

    private string BusyText => _s["ai.transcribe_busy", "다른 음성 인식이나 AI 녹음이 진행 중입니다. 끝난 뒤 다시 시도하세요."];

    private string FailedText(string detail) =>
        _s["ai.transcribe_failed", "음성 인식 실패: {error}"].Replace("{error}", detail);

    /// <summary>
    /// Mutable per-run state. Speech and Feeder are null whenever there is nothing left to cancel.
    /// </summary>
    private sealed class Job
    {
        public required string VaultId;
        public required string DocId;
        public required string AttachmentId;
        public required uniffi.quanotro_ffi.QuanotroApp App;
        public required PanelHost Origin;
        public uniffi.quanotro_ffi.SpeechSession? Speech;
        public CancellationTokenSource? Feeder;
        public System.Windows.Threading.DispatcherTimer? Ticker;
        public ulong DurationMs;
        public ulong FedMs;
        public string? Error;
        public int? ShownPercent;
        public readonly List<AttachmentTranscribeRules.Sentence> Sentences = new();
    }

    // Nodes handed to a page, kept until the page refuses them or the timer
    // forgets them.
    private sealed record Handed(
        string VaultId,
        string DocId,
        uniffi.quanotro_ffi.QuanotroApp App,
        string NodesJson,
        PanelHost Host);

    /// <summary>
    /// Core callbacks reach the job only through OnUi, which posts to the UI dispatcher and drops
    /// the call once the job is no longer current.
    /// </summary>
    private sealed class Bridge : uniffi.quanotro_ffi.SpeechListener
    {
        private readonly AttachmentTranscriber _owner;
        private readonly Job _job;

        public Bridge(AttachmentTranscriber owner, Job job)
        {
            _owner = owner;
            _job = job;
        }

        private void OnUi(Action body)
        {
            _owner._ui.BeginInvoke(() =>
            {
                if (_owner._job != _job) return;
                body();
            });
        }

        public void OnState(string state) { }

        public void OnSentence(string text, ulong startMs, ulong endMs, uint? speaker)
        {
            OnUi(() =>
            {
                _job.Sentences.Add(new AttachmentTranscribeRules.Sentence(text, startMs, endMs, speaker));
                _owner.SendState(_job);
            });
        }

        public void OnSpeakers(uniffi.quanotro_ffi.SpeakerChangeFfi[] changes)
        {
            // The FFI records are mapped on the calling thread; only the relabelling runs on the
            // UI thread.
            var mapped =
                changes.Select(c => new AttachmentTranscribeRules.SpeakerChange(c.startMs, c.endMs, c.from, c.to)).ToList();
            OnUi(() => AttachmentTranscribeRules.Relabel(_job.Sentences, mapped));
        }

        public void OnPending(uint count) { }

        /// <summary>
        /// The first error is kept; later ones are ignored.
        /// </summary>
        public void OnError(string message) => OnUi(() => _job.Error ??= message);

        public void OnFinished() => OnUi(() => _owner.Finished(_job));
    }
}
