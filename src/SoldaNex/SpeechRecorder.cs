namespace SoldaNex;

using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Threading;
using NAudio.MediaFoundation;
using NAudio.Wave;
using uniffi.quanotro_ffi;

/// Coordinates on-device speech recognition. It owns the finish protocol, stages the finished
/// recording, and appends recognized paragraphs through PanelHost when that document is live.
internal sealed class SpeechRecorder
{
    private sealed class Recording
    {
        public required string VaultId;
        public required string DocId;
        public required string AttachmentId;
        public required string Name;
        public required QuanotroApp App;
        /// The PCM file AudioCapture writes while recording.
        public required string Wav;
        /// The staging sibling recovery reads back.
        public required string Json;
        /// Opens once the ended local recording is successfully imported and recognition has
        /// received its final sample. When both complete, staging can be removed once.
        public required StagingGate Staging;
        /// Refusal windows that remain open. Recording continues while held.
        public int RefusalsOpen;
        public SpeechSession? Speech;
        public AudioCapture? Capture;
        public bool ModelReady, Stopped, RecognitionDone, ImportStarted, ImportDone;
        public string? Error;

        public bool PastLoading => ModelReady || RecognitionDone;
        public readonly TranscriptBatch Batch = new();
        /// What each host received, and how often it refused.
        public readonly Dictionary<PanelHost, Delivery> Deliveries = new();
        /// Nodes held back while a refusal window is open.
        public readonly List<JsonObject> Held = new();
    }

    internal enum RecState
    {
        Idle, Loading, Recording, Paused, Finishing, Done, Failed
    }

    private readonly string _configDir;
    private readonly Func<ShellStrings> _strings;
    private readonly Dispatcher _ui;

    public RecState State { get; private set; } = RecState.Idle;
    /// The live session's document, so only its own panel hears it; null when idle.
    public string? DocId { get; private set; }
    public string? VaultId { get; private set; }
    public string DocTitle { get; private set; } = "";
    public double Elapsed { get; private set; }
    public float Level { get; private set; }
    public int Pending { get; private set; }
    public bool Behind { get; private set; }
    public string FailDetail { get; private set; } = "";
    public bool IsUnderWay => State is RecState.Loading or RecState.Recording or RecState.Paused or RecState.Finishing;
    public bool IsCapturing => State is RecState.Loading or RecState.Recording or RecState.Paused;

    private ShellStrings _s => _strings();

    /// Supplied by the shell so this class does not reach across for WPF or readiness state.
    public Func<SpeechReadiness> Readiness = () => new SpeechReadiness.NotSetUp();
    public Func<QuanotroApp, string, PanelHost?> HostFor = (_, _) => null;
    public Action<QuanotroApp> Wrote = _ => { };
    public Func<bool> OtherSpeechBusy = () => false;
    public event Action? Changed;

    /// Every call into Core goes through one serial queue, so appends and imports reach it in
    /// the order they were made.
    private readonly HashSet<string> _recovering = [];
    private Task _queue = Task.CompletedTask;
    private readonly object _queueLock = new();
    /// How long a refusal window stays open before the refused nodes go back to Core.
    private static readonly TimeSpan RefusalWindow = TimeSpan.FromMilliseconds(300);

    public SpeechRecorder(string configDir, Func<ShellStrings> strings, Dispatcher ui)
    {
        _configDir = configDir;
        _strings = strings;
        _ui = ui;
    }

    public async Task Start(string docId, string docTitle, string vaultId, QuanotroApp app)
    {
        if (State is not (RecState.Idle or RecState.Done or RecState.Failed)) return;
        Reset();
        var thisStart = ++_startCount;
        DocId = docId;
        DocTitle = docTitle;
        VaultId = vaultId;
        State = RecState.Loading;
        Changed?.Invoke();
        if (OtherSpeechBusy()) { Fail(_s["ai.transcribe_busy", "다른 음성 인식이나 AI 녹음이 진행 중입니다. 끝난 뒤 다시 시도하세요."]); return; }

        bool canEdit;
        try { canEdit = await Task.Run(() => app.DocAccess(docId).canEdit); }
        catch { canEdit = false; }
        if (_startCount != thisStart || State != RecState.Loading) return;
        if (!SafeUnlocked(app)) { Reset(); return; }
        if (!canEdit)
        {
            Fail(_s["ai.record_no_permission",
                "이 노트를 편집할 권한이 없어 녹음할 수 없습니다."]);
            return;
        }
        if (Readiness() is not SpeechReadiness.Ready ready)
        {
            Fail(_s["ai.record_setup_title", "AI 음성 인식을 먼저 설정하세요"]);
            return;
        }

        // The file's name is fixed here, never typed: Start is the one place that mints an id.
        var attachmentId = Guid.NewGuid().ToString().ToLowerInvariant();
        var name = _s["ai.record_file_name", "녹음 {date}"].Replace(
            "{date}", DateTime.Now.ToString("yyyy-MM-dd HH.mm",
                System.Globalization.CultureInfo.InvariantCulture)) + ".m4a";
        // Under config.toml's directory, so no path the editor lets a reader type selects it.
        var pending = PendingDir(vaultId);
        var wav = Path.Combine(pending, attachmentId + ".wav");
        var json = Path.Combine(pending, attachmentId + ".json");
        try
        {
            Directory.CreateDirectory(pending);
            File.WriteAllText(json, new JsonObject
            {
                ["doc_id"] = docId,
                ["name"] = name,
                ["started_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            }.ToJsonString());
        }
        catch (Exception e) { Fail(e.Message); return; }

        var rec = new Recording
        {
            VaultId = vaultId, DocId = docId, AttachmentId = attachmentId, Name = name,
            App = app, Wav = wav, Json = json,
            Staging = new StagingGate(() => RemoveStaging(wav, json)),
        };
        _recording = rec;

        var bridge = new Bridge(this, attachmentId);
        SpeechSession speech;
        try
        {
            speech = await Task.Run(() => SpeechSession.Start(
                ready.ModelPath, ready.Language, ready.SpeakerModelPath, bridge));
        }
        catch (Exception e)
        {
            RemoveStaging(wav, json);
            if (!ReferenceEquals(_recording, rec)) return; // abandoned during the load
            _recording = null;
            Fail(ErrorText(e));
            return;
        }
        if (!ReferenceEquals(_recording, rec) || rec.Stopped)
        {
            // Stopped during the load: nothing was captured, so the session is cancelled
            // without finishing.
            speech.Cancel();
            return;
        }
        rec.Speech = speech;

        var capture = new AudioCapture(wav, samples => speech.PushSamples(samples),
            level => _ui.BeginInvoke(() => LevelArrived(level, attachmentId)));
        try { capture.Start(); }
        catch
        {
            // The recognizer hears nothing and would never let its finished answer go.
            speech.Cancel();
            rec.Speech = null;
            RemoveStaging(wav, json);
            _recording = null;
            Fail(_s["ai.record_mic_denied_windows",
                "마이크를 쓸 수 없습니다. Windows 설정 ▸ 개인 정보 및 보안 ▸ 마이크에서 마이크 액세스를 켜세요."]);
            return;
        }
        rec.Capture = capture;
        if (rec.PastLoading && State == RecState.Loading) State = RecState.Recording;
        Changed?.Invoke();
        // The recording's file node comes first: straight to a live host when it accepts it,
        // otherwise through Core ahead of every sentence.
        var node = SpeechRules.FileNode(attachmentId, name);
        var host = Host(rec);
        if (host is not null
            && host.TranscriptBegin(docId, attachmentId, attachmentId, name)) Sent(rec, host, node);
        else AppendThroughCore(node, rec); // enqueued ahead of the first sentence's job
    }

    public void Pause()
    {
        if (_recording?.Capture is not { } capture || State is not (RecState.Loading or RecState.Recording)) return;
        capture.Pause();
        // The sentence still being spoken must not be the one lost.
        _recording!.Speech?.FlushChunk();
        State = RecState.Paused;
        Changed?.Invoke();
    }

    public void Resume()
    {
        if (_recording is not { Capture: { } capture } rec || State != RecState.Paused) return;
        try
        {
            capture.Resume();
            State = rec.PastLoading ? RecState.Recording : RecState.Loading;
        }
        catch { }
        Changed?.Invoke();
    }

    public void Stop()
    {
        if (_recording is not { Stopped: false } rec || State is not (RecState.Loading or RecState.Recording or RecState.Paused)) return;
        if (rec.Capture is null)
        {
            // Stopped while the model still loads: nothing was captured. Start sees rec.Stopped
            // and cancels the session it gets; the empty staging pair is removed here.
            rec.Stopped = true;
            RemoveStaging(rec.Wav, rec.Json);
            Reset();
            return;
        }
        State = RecState.Finishing;
        Level = 0;
        rec.Stopped = true;
        rec.Capture.Stop();
        rec.Speech?.Finish();
        rec.Staging.FeedOver();
        // No loaded model means no final answer is coming, so the final-sample mark can never arrive.
        if (rec.Speech is null) rec.RecognitionDone = true;
        StartImport(rec);
        CompleteIfOver(rec);
        Changed?.Invoke();
    }

    /// Returns to Idle once Done or Failed reports are acknowledged. The transcript itself is the
    /// file's real place, so there is nothing else left to save.
    public void Dismiss()
    {
        if (State is RecState.Idle or RecState.Done or RecState.Failed) Reset();
    }

    /// Stops whatever is being captured for this vault. Every sentence already produced, and the
    /// recording itself when not yet imported, is written to the store before returning.
    public void StopForLock(string vaultId)
    {
        var rec = _recording;
        if (rec is null || rec.VaultId != vaultId)
        {
            // A start still checking access for this vault has no Recording yet; it is abandoned.
            if (_recording is null && VaultId == vaultId && State == RecState.Loading) Reset();
            return;
        }
        rec.Speech?.Cancel();
        rec.Speech = null;
        rec.RecognitionDone = true;
        rec.Staging.FeedOver();
        if (rec.Capture is null && !rec.ImportStarted)
        {
            rec.Stopped = true;
            RemoveStaging(rec.Wav, rec.Json);
            Reset();
            return;
        }
        if (!rec.Stopped) { rec.Stopped = true; rec.Capture?.Stop(); }
        CloseRefusals(rec);
        // ImportDone flips before a worker can observe the cancel, so StartImport cannot write
        // a second file beside this one.
        var storeFile = !rec.ImportDone;
        rec.ImportDone = true;
        var name = Path.ChangeExtension(rec.Name, ".wav");
        RunNow(() =>
        {
            try { AppendNodes(rec.Batch.Take(), rec.DocId, rec.AttachmentId, rec.App); } catch { }
            if (storeFile && ImportRecording(rec.App, rec.AttachmentId, name, rec.Wav) is null)
                RemoveStaging(rec.Wav, rec.Json);
        });
        Reset();
    }

    /// Called at exit: stops the capture and shuts recognition down.
    public void StopForTermination()
    {
        var rec = _recording;
        if (rec is { Stopped: false })
        {
            rec.Stopped = true;
            try { rec.Capture?.Stop(); } catch { }
        }
        try { QuanotroFfiMethods.SpeechShutdown(); } catch { }
    }

    private void SpeechState(string value, Recording rec)
    {
        if (value != "ready") return;
        rec.ModelReady = true;
        if (State == RecState.Loading && rec.Capture is not null)
        {
            State = RecState.Recording;
            Changed?.Invoke();
        }
    }

    private void SpeechPending(int count)
    {
        Pending = count;
        Behind = count >= 3;
        Changed?.Invoke();
    }

    private void SpeechError(string message, Recording rec)
    {
        rec.Error = message;
        if (State == RecState.Loading && rec.Capture is not null)
        {
            // The model failed to load while audio kept recording.
            State = RecState.Recording;
        }
        Changed?.Invoke();
    }

    private void SpeechFinished(Recording rec)
    {
        // Recognition has delivered its last sentence.
        rec.RecognitionDone = true;
        rec.Speech = null;
        rec.Staging.FeedOver();
        if (State == RecState.Loading && rec.Capture is not null)
        {
            State = RecState.Recording;
        }
        Pending = 0;
        Behind = false;
        // Tells a live host the transcript is complete.
        Host(rec)?.TranscriptEnd(rec.DocId, rec.AttachmentId);
        CompleteIfOver(rec);
        Changed?.Invoke();
    }

    private string SpeakerLabel(uint n) =>
        _s["ai.stt_speaker_label", "화자 {n}"].Replace("{n}", n.ToString());

    private void DeliverSentence(string text, ulong startMs, ulong endMs, uint? speaker, Recording rec)
    {
        string? label = speaker is { } n ? SpeakerLabel(n) : null;
        var node = SpeechRules.SentenceNode(text, rec.AttachmentId, startMs, endMs, speaker, label);
        var host = Host(rec);
        if (host is not null && host.TranscriptSentence(
                rec.DocId, rec.AttachmentId, text, rec.AttachmentId, startMs, endMs, speaker, label))
            Sent(rec, host, node);
        else AppendThroughCore(node, rec);
    }

    private void SpeechSpeakers(SpeakerChangeFfi[] changes, Recording rec)
    {
        if (changes.Length == 0) return;
        var values = new JsonArray();
        foreach (var c in changes)
            values.Add(new JsonObject
            {
                ["startMs"] = c.startMs, ["endMs"] = c.endMs, ["from"] = c.from, ["to"] = c.to,
                ["fromLabel"] = SpeakerLabel(c.from), ["toLabel"] = SpeakerLabel(c.to),
            });
        var node = new JsonObject { ["quanotro.speakers"] = values };

        // A relabel goes straight to a host only when no batch is pending, so it cannot overtake
        // sentences still queued for Core.
        if (!rec.Batch.IsPending)
        {
            var host = Host(rec);
            if (host is not null && host.TranscriptSpeakers(rec.DocId, rec.AttachmentId,
                    rec.AttachmentId, (JsonArray)values.DeepClone()))
            {
                Sent(rec, host, node);
                return;
            }
        }
        AppendThroughCore(node, rec);
    }

    /// A host refused what it was sent. The first refusal opens a short window in which new nodes
    /// are held; when it closes, the refused tail goes to Core ahead of them.
    public void TranscriptRefused(PanelHost host, string docId, string session)
    {
        var rec = _recording;
        if (rec is null || rec.AttachmentId != session || rec.DocId != docId) return;
        var d = DeliveryFor(rec, host);
        d.Refused++;
        if (d.Refused != 1) return; // already open for this host
        rec.RefusalsOpen++;
        var timer = new DispatcherTimer(DispatcherPriority.Normal, _ui) { Interval = RefusalWindow };
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            if (rec.RefusalsOpen == 0) return; // window already closed by a lock
            // This host genuinely did not have it: its own order puts those sentences back
            // where they were, with everything proposed since behind them.
            rec.Held.InsertRange(0, d.Take());
            rec.RefusalsOpen--;
            if (rec.RefusalsOpen == 0)
            {
                var held = rec.Held.ToList();
                rec.Held.Clear();
                foreach (var n in held) AppendThroughCore(n, rec);
            }
        };
        timer.Start();
    }

    /// Closes every open refusal window at once, moving refused and held nodes into the batch.
    private void CloseRefusals(Recording rec)
    {
        if (rec.RefusalsOpen == 0) return;
        rec.RefusalsOpen = 0;
        var unanswered = rec.Deliveries.Values.Where(d => d.Refused > 0)
            .SelectMany(d => d.Take()).ToList();
        rec.Held.InsertRange(0, unanswered);
        foreach (var n in rec.Held) rec.Batch.Add(n);
        rec.Held.Clear();
    }

    private Delivery DeliveryFor(Recording rec, PanelHost host)
    {
        if (!rec.Deliveries.TryGetValue(host, out var d)) rec.Deliveries[host] = d = new Delivery();
        return d;
    }

    /// Records a node this host now holds, so a later refusal can take it back.
    private void Sent(Recording rec, PanelHost host, JsonObject node)
        => DeliveryFor(rec, host).Nodes.Add(node);

    /// <summary>The panel showing this recording's document, unless it has refused this
    /// recording.</summary>
    private PanelHost? Host(Recording rec)
    {
        var host = HostFor(rec.App, rec.DocId);
        // A host that refused this session gets nothing more; Core receives what it would have.
        return host is not null && rec.Deliveries.TryGetValue(host, out var d) && d.Refused > 0 ? null : host;
    }

    private int _startCount;
    private Recording? _recording;

    /// Only the current session's capture reports, so a callback from one already
    /// discarded cannot drive the meter.
    private void LevelArrived(float value, string attachmentId)
    {
        if (_recording is not { Capture: { } capture } rec || rec.AttachmentId != attachmentId || rec.Stopped) return;
        Level = value;
        Elapsed = Math.Floor(capture.SamplesWritten / 16_000.0);
        Changed?.Invoke();
    }

    /// Sends a node to Core through the serial queue, batched with any others still pending.
    private void AppendThroughCore(JsonObject node, Recording rec)
    {
        // A refused host's nodes go first, for everything already proposed.
        if (rec.RefusalsOpen > 0) { rec.Held.Add(node); return; }
        // Only the first node of a batch schedules the drain.
        if (!rec.Batch.Add(node)) return;
        Enqueue(() =>
        {
            try { AppendNodes(rec.Batch.Take(), rec.DocId, rec.AttachmentId, rec.App); }
            catch (Exception e)
            {
                _ui.BeginInvoke(() =>
                {
                    rec.Error ??= ErrorText(e);
                    Changed?.Invoke();
                });
            }
        });
    }

    /// <summary>Turns drained paragraph nodes into valid transcript runs. A recording proposes a
    /// speaker assignment as a bare <c>quanotro.speakers</c> node, which cannot travel as a
    /// paragraph: it is routed to the dedicated relabel method, and any ordinary nodes around it
    /// are appended around the correction in their own order.</summary>
    private static void AppendNodes(List<JsonObject> nodes, string docId, string attachmentId, QuanotroApp app)
    {
        var run = new JsonArray();
        Exception? failure = null;
        void Flush()
        {
            if (run.Count == 0) return;
            try { app.AppendTranscriptParagraphs(docId, attachmentId, run.ToJsonString()); }
            catch (Exception e) { failure ??= e; }
            run = new JsonArray();
        }
        foreach (var node in nodes)
        {
            if (node["quanotro.speakers"] is not JsonArray changes) { run.Add(node.DeepClone()); continue; }
            Flush();
            var wire = new JsonArray();
            foreach (var c in changes)
                wire.Add(new JsonObject
                {
                    ["start_ms"] = c?["startMs"]?.DeepClone(),
                    ["end_ms"] = c?["endMs"]?.DeepClone(),
                    ["from"] = c?["from"]?.DeepClone(),
                    ["to"] = c?["to"]?.DeepClone(),
                    ["from_label"] = c?["fromLabel"]?.DeepClone(),
                    ["to_label"] = c?["toLabel"]?.DeepClone(),
                });
            try { app.RelabelTranscriptSpeakers(docId, attachmentId, wire.ToJsonString()); }
            catch { }
        }
        Flush();
        if (failure is not null) throw failure;
    }

    /// One serial queue for every call this class makes into Core: recording imports and
    /// paragraph batches. An import therefore lands after the paragraphs enqueued before it.
    private void Enqueue(Action job)
    {
        lock (_queueLock)
            _queue = _queue.ContinueWith(_ =>
            {
                try { job(); } catch { }
            }, TaskScheduler.Default);
    }

    /// Waits briefly for everything already queued, then runs the job on this thread.
    private void RunNow(Action job)
    {
        Task queue;
        lock (_queueLock) queue = _queue;
        try { queue.Wait(TimeSpan.FromSeconds(10)); } catch { }
        try { job(); } catch { }
    }

    private void StartImport(Recording rec)
    {
        if (rec.ImportStarted) return;
        rec.ImportStarted = true;
        var m4a = Path.ChangeExtension(rec.Wav, ".m4a");
        Task.Run(() =>
        {
            var converted = ConvertToM4A(rec.Wav, m4a);
            _ui.BeginInvoke(() =>
            {
                if (rec.ImportDone) { TryDelete(m4a); return; } // the lock settled this file first
                var (name, path) = converted ? (rec.Name, m4a) : (Path.ChangeExtension(rec.Name, ".wav"), rec.Wav);
                // The import must wait out the sentence appends just queued.
                Enqueue(() =>
                {
                    var error = ImportRecording(rec.App, rec.AttachmentId, name, path);
                    if (error is null) rec.Staging.ImportSucceeded();
                    TryDelete(m4a);
                    _ui.BeginInvoke(() => ImportFinished(rec, error));
                });
            });
        });
    }

    private void ImportFinished(Recording rec, string? error)
    {
        Wrote(rec.App);
        if (rec.ImportDone) return;
        rec.ImportDone = true;
        if (error is not null) rec.Error ??= error;
        CompleteIfOver(rec);
        Changed?.Invoke();
    }

    private void CompleteIfOver(Recording rec)
    {
        // An import can outlive its recording while another has started since. Match session
        // identity before touching shared State/Elapsed/Level.
        if (!ReferenceEquals(_recording, rec) || !rec.Stopped || !rec.RecognitionDone || !rec.ImportDone) return;
        rec.Capture = null; rec.Speech = null;
        Pending = 0; Behind = false;
        if (rec.Error is { } error) { State = RecState.Failed; FailDetail = error; }
        else State = RecState.Done;
    }

    private void Fail(string message)
    {
        State = RecState.Failed;
        FailDetail = message;
        Level = 0;
        Changed?.Invoke();
    }

    private void Reset()
    {
        _recording = null;
        State = RecState.Idle;
        FailDetail = "";
        DocId = VaultId = null;
        DocTitle = "";
        Elapsed = Level = 0;
        Pending = 0;
        Behind = false;
        Changed?.Invoke();
    }

    /// <summary>
    /// Imports recordings a crashed or killed run left in staging, one after another, skipping
    /// the one currently being written. Each is encoded to .m4a when possible, otherwise stored
    /// as .wav, and its staging is removed once the store accepted it.
    /// </summary>
    public void RecoverPending(string vaultId, QuanotroApp app)
    {
        if (_recovering.Contains(vaultId)) return;
        var dir = PendingDir(vaultId);
        if (!Directory.Exists(dir)) return; // no staging at all — most launches
        _recovering.Add(vaultId);
        var current = _recording is { } rec && rec.VaultId == vaultId ? rec.AttachmentId : null;
        Task.Run(() =>
        {
            foreach (var wav in Directory.GetFiles(dir, "*.wav").OrderBy(f => f, StringComparer.Ordinal))
            {
                var id = Path.GetFileNameWithoutExtension(wav);
                if (!Guid.TryParse(id, out _) || id == current) continue; // never one being written
                var json = Path.ChangeExtension(wav, ".json");
                var name = id + ".m4a";
                try
                {
                    if (JsonNode.Parse(File.ReadAllText(json))?["name"]?.GetValue<string>() is { Length: > 0 } saved)
                        name = saved;
                }
                catch { }
                SpeechRules.RepairWav(wav);
                var m4a = Path.ChangeExtension(wav, ".m4a");
                var (fileName, path) = ConvertToM4A(wav, m4a)
                    ? (name, m4a) : (Path.ChangeExtension(name, ".wav"), wav);
                // Synchronous so that the shared worker is done with this file before the next
                // staging file is encoded.
                var done = new ManualResetEventSlim();
                Enqueue(() =>
                {
                    try
                    {
                        if (app.IsUnlocked() && ImportRecording(app, id, fileName, path) is null) RemoveStaging(wav, json);
                    }
                    finally
                    {
                        TryDelete(m4a); // staging: the wav is the source of truth
                        done.Set();
                    }
                });
                done.Wait();
                _ui.BeginInvoke(() => Wrote(app));
            }
            _ui.BeginInvoke(() => _recovering.Remove(vaultId));
        });
    }

    /// Under config.toml's directory, so no path the editor lets a reader type ever selects it.
    private string PendingDir(string vaultId) => Path.Combine(_configDir, "stt", "pending", vaultId);

    private static void RemoveStaging(string wav, string json)
    {
        TryDelete(wav);
        TryDelete(json);
    }

    private static void TryDelete(string path)
    {
        try { File.Delete(path); } catch { }
    }

    private static bool SafeUnlocked(QuanotroApp app)
    {
        try { return app.IsUnlocked(); }
        catch { return false; }
    }

    /// Hands the finished file to Core; null on success, otherwise the error text.
    private string? ImportRecording(QuanotroApp app, string id, string name, string path)
    {
        // A retry of an import that already succeeded meets its own success.
        try { app.ImportAttachmentFromPathAs(id, name, path); return null; }
        catch (QuanotroException.Io e) when (e.msg.Contains("attachment already exists")) { return null; }
        catch (Exception e) { return ErrorText(e); }
    }

    private string ErrorText(Exception e) => ShellErrors.Text(_s, e);

    /// Encodes the recording as 48 kHz AAC; false when nothing was encoded, so the caller
    /// falls back to the .wav.
    internal static bool ConvertToM4A(string wav, string m4a)
    {
        TryDelete(m4a);
        try
        {
            using var src = new WaveFileReader(wav);
            if (src.Length == 0) return false;
            using var resampler = new MediaFoundationResampler(src, new WaveFormat(48_000, 16, 1));
            MediaFoundationEncoder.EncodeToAac(resampler, m4a, 96_000);
            return File.Exists(m4a) && new FileInfo(m4a).Length > 0;
        }
        catch { TryDelete(m4a); return false; }
    }

    /// Recognition calls back on its own thread. Every callback hops to the UI thread and is
    /// dropped unless its recording is still the current one.
    private sealed class Bridge(SpeechRecorder owner, string attachmentId) : SpeechListener
    {
        private void OnUi(Action<Recording> body)
        {
            owner._ui.BeginInvoke(() =>
            {
                if (owner._recording is { } rec && rec.AttachmentId == attachmentId) body(rec);
            });
        }

        public void OnState(string state) => OnUi(rec => owner.SpeechState(state, rec));

        public void OnSentence(string text, ulong startMs, ulong endMs, uint? speaker) =>
            OnUi(rec => owner.DeliverSentence(text, startMs, endMs, speaker, rec));

        public void OnSpeakers(SpeakerChangeFfi[] changes) => OnUi(rec => owner.SpeechSpeakers(changes, rec));

        public void OnPending(uint count) => OnUi(rec => owner.SpeechPending((int)count));

        public void OnError(string message) => OnUi(rec => owner.SpeechError(message, rec));

        public void OnFinished() => OnUi(rec => owner.SpeechFinished(rec));
    }

    /// Appends arrive at irregular intervals while a model chews audio; up to one per
    /// sentence. The first node schedules the drain; nodes reported meanwhile join that same
    /// queued command, whose batch is taken once it runs.
    private sealed class TranscriptBatch
    {
        private readonly object _lock = new();
        private List<JsonObject> _nodes = [];
        private bool _scheduled;

        /// True when the caller must schedule the drain of everything now pending.
        public bool Add(JsonObject node)
        {
            lock (_lock)
            {
                _nodes.Add(node);
                if (_scheduled) return false;
                _scheduled = true;
                return true;
            }
        }

        /// True between the first node reported and the drain that takes it.
        public bool IsPending { get { lock (_lock) return _scheduled; } }

        public List<JsonObject> Take()
        {
            lock (_lock) { var nodes = _nodes; _nodes = []; _scheduled = false; return nodes; }
        }
    }

    /// What a host was sent in a session, and how often it refused. Only the tail is ever
    /// taken back: a host's transcript is one append-only run.
    private sealed class Delivery
    {
        public int Refused;
        public readonly List<JsonObject> Nodes = [];

        public List<JsonObject> Take()
        {
            var lost = Math.Min(Refused, Nodes.Count);
            var asset = Nodes.Skip(Nodes.Count - lost).ToList();
            Nodes.Clear();
            return asset;
        }
    }

    /// Removes the staging files once, when the import has succeeded and recognition has
    /// stopped feeding.
    private sealed class StagingGate
    {
        private readonly Action _remove;
        private readonly object _lock = new();
        private bool _imported, _fedOut, _removed;

        public StagingGate(Action remove) => _remove = remove;

        public void ImportSucceeded() => Settle(() => _imported = true);
        public void FeedOver() => Settle(() => _fedOut = true);

        private void Settle(Action mark)
        {
            bool remove;
            lock (_lock)
            {
                mark();
                remove = _imported && _fedOut && !_removed;
                if (remove) _removed = true;
            }
            if (remove) _remove();
        }
    }
}
