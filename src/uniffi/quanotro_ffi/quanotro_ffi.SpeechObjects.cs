/*
 * Gives managed code reference-counted handles to native speech-model and dictation-session
 * objects, and converts handles and settings records to and from a big-endian byte stream. Each
 * handle class keeps one native pointer and a call counter that starts at 1 for the owning
 * reference. Every method raises the counter, passes a freshly cloned native reference to the
 * native function, then lowers the counter again. Destroy drops the owner's count exactly once,
 * and whichever decrement reaches zero frees the native object. Record converters write fields in
 * a fixed order that their Read must mirror.
 */
namespace uniffi.quanotro_ffi;

using System;
using System.Threading;

/// <summary>
/// FfiConverter that handles an opaque interface held via a 64-bit pointer
/// </summary>
internal class FfiConverterTypeQuanotroVaults: FfiConverter<QuanotroVaults, nint> {
    /// <summary>
    /// Returns the cloned pointer from CallWithPointer rather than the stored one, so every Lower
    /// yields an extra native reference instead of the handle this instance owns.
    /// </summary>
    public override nint Lower(QuanotroVaults value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    /// <summary>
    /// Lift only wraps the incoming pointer in a new QuanotroVaults instance; no clone is made here.
    /// </summary>
    public override QuanotroVaults Lift(nint value) {
        return new QuanotroVaults(value);
    }

    /// <summary>
    /// Reads the next 8 bytes as a signed long and rebuilds the pointer, the exact inverse of Write
    /// below.
    /// </summary>
    public override QuanotroVaults Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    /// <summary>
    /// Always 8 bytes, whatever the process pointer width, because Write always emits a 64-bit
    /// value.
    /// </summary>
    public override int AllocationSize(QuanotroVaults value) {
        return 8;
    }

    // The Rust code always expects pointers written as 8 bytes,
    // and will fail to compile if they don't fit.
    public override void Write(QuanotroVaults value, BigEndianStream stream) {
        // Goes through Lower, so writing a handle also produces a new cloned reference rather than
        // writing the stored pointer.
        stream.WriteLong(Lower(value).ToInt64());
    }

    public static FfiConverterTypeQuanotroVaults INSTANCE = new FfiConverterTypeQuanotroVaults();
}

/// <summary>
/// Handle for the native catalog, download and on-disk model operations; every public method
/// reaches the native side only through CallWithPointer.
/// </summary>
internal class SpeechModels : ISpeechModels
    , IDisposable 
{
    protected IntPtr pointer;
    /// <summary>
    /// 0/1 flag flipped atomically so Destroy releases the owner's count only once, even when
    /// Dispose and the finalizer both run.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Starts at 1 for the owner; each call in flight adds 1. Example: idle 1, a call enters 2,
    /// Destroy on another thread drops it to 1, the call exits to 0 and that calling thread frees
    /// the native object.
    /// </summary>
    private long _callCounter = 1;

    public SpeechModels(nint pointer) {
        this.pointer = pointer;
    }

    /// <summary>
    /// Opens the model store kept under the given directory through the native constructor.
    /// </summary>
    public SpeechModels(string configDir) :
        this(
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_constructor_speechmodels_new(FfiConverterString.INSTANCE.Lower(configDir), ref _status)
        )) {
    }

    /// <summary>
    /// Releases the owner's count when Dispose was never called; the flag in Destroy prevents a
    /// second release.
    /// </summary>
    ~SpeechModels() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref status) => { _UniFFILib.uniffi_quanotro_ffi_fn_free_speechmodels(pointer, ref status); });
    }

    protected IntPtr CloneRustArcPtr() {
        return _UniffiHelpers.RustCall<nint>((ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_clone_speechmodels(pointer, ref status));
    }

    /// <summary>
    /// Only the first caller wins the exchange; later calls do nothing. The native object is freed
    /// here only when no call is running.
    /// </summary>
    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        // Finalization is suppressed because the owner's count has already been dropped.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Compare-and-swap loop: retries if another thread changed the counter between the read and
    /// the swap. A value of 0 means the object is already freed, and long.MaxValue would wrap to
    /// negative, so both throw instead of incrementing.
    /// </summary>
    private void IncrementCallCounter() {
        long oldVal;
        do {
            oldVal = Interlocked.Read(ref _callCounter);
            if (oldVal == 0) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (oldVal == long.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
        } while (Interlocked.CompareExchange(ref _callCounter, oldVal + 1, oldVal) != oldVal);
    }

    /// <summary>
    /// Whichever thread brings the counter to zero performs the free, so a Destroy during a call
    /// defers the free until that call ends.
    /// </summary>
    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Keeps the counter raised for the whole action so the native object cannot be freed mid-call;
    /// the finally block lowers it even when the action throws.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
            action(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    internal T CallWithPointer<T>(Func<IntPtr, T> func) {
        IncrementCallCounter();
        try {
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// The native call returns a buffer that is lifted into an array of SpeechModelFfi records.
    /// </summary>
    public SpeechModelFfi[] Catalog() {
        return CallWithPointer(thisPtr =>
            FfiConverterSequenceTypeSpeechModelFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_catalog(
                    thisPtr, ref status)
                )));
    }

    /// <summary>
    /// Delete an on-disk model/runtime. Refused (`Busy`) while a download or recording
/// is using it.
    /// </summary>
    public void DeleteModel(string id)
    {
        // Uses the error-aware call, so a native failure surfaces as QuanotroException built by the
        // error converter rather than as a generic failure.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_delete_model(thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    ref status)
                );

            });
    }

    /// <summary>
    /// Request cancellation. Progress goes back to Idle at the next part boundary;
/// downloaded parts are kept for resume; the final rename never happens (so the
/// manifest never gains a row — no new crash window).
    /// </summary>
    public void DownloadCancel(string id)
    {
        // Uses the plain call with no QuanotroException conversion, unlike DownloadStart and
        // DeleteModel.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_download_cancel(thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    ref status)
                );

            });
    }

    /// <summary>
    /// Returns the current download state for the id as a record; callers read it again to follow
    /// progress.
    /// </summary>
    public SpeechDownloadFfi DownloadProgress(string id) {
        return CallWithPointer(thisPtr =>
            FfiConverterTypeSpeechDownloadFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_download_progress(
                    thisPtr, 
                    FfiConverterString.INSTANCE.Lower(id),ref status)
                )));
    }

    /// <summary>
    /// Native failures to begin a download surface as QuanotroException.
    /// </summary>
    public void DownloadStart(string id)
    {
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_download_start(thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    ref status)
                );

            });
    }

    /// <summary>
    /// Returns null when the native side reports no value for the id, since the result is lifted as
    /// an optional string.
    /// </summary>
    public string? ModelPath(string id) {
        return CallWithPointer(thisPtr =>
            FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_model_path(
                    thisPtr, 
                    FfiConverterString.INSTANCE.Lower(id),ref status)
                )));
    }

    /// <summary>
    /// Returns a single model record rather than the catalog array.
    /// </summary>
    public SpeechModelFfi SpeakerModel() {
        return CallWithPointer(thisPtr =>
            FfiConverterTypeSpeechModelFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechmodels_speaker_model(
                    thisPtr, ref status)
                )));
    }
}

/// <summary>
/// Same pointer scheme as the QuanotroVaults converter: Lower hands out a clone, Lift wraps without
/// cloning, and the value travels as 8 bytes.
/// </summary>
internal class FfiConverterTypeSpeechModels: FfiConverter<SpeechModels, nint> {
    public override nint Lower(SpeechModels value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override SpeechModels Lift(nint value) {
        return new SpeechModels(value);
    }

    public override SpeechModels Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(SpeechModels value) {
        return 8;
    }

    // The Rust code always expects pointers written as 8 bytes,
    // and will fail to compile if they don't fit.
    public override void Write(SpeechModels value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }

    public static FfiConverterTypeSpeechModels INSTANCE = new FfiConverterTypeSpeechModels();
}

/// <summary>
/// Handle for one live dictation session, with the same counted lifetime as SpeechModels; instances
/// come from Start or from the converter's Lift.
/// </summary>
internal class SpeechSession : ISpeechSession
    , IDisposable 
{
    protected IntPtr pointer;
    private int _wasDestroyed = 0;
    /// <summary>
    /// Starts at 1 for the owner. A long WaitIdle keeps it raised, so disposing the session from
    /// another thread defers the native free until the wait returns.
    /// </summary>
    private long _callCounter = 1;

    public SpeechSession(nint pointer) {
        this.pointer = pointer;
    }

    ~SpeechSession() {
        Destroy();
    }

    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref status) => { _UniFFILib.uniffi_quanotro_ffi_fn_free_speechsession(pointer, ref status); });
    }

    protected IntPtr CloneRustArcPtr() {
        return _UniffiHelpers.RustCall<nint>((ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_clone_speechsession(pointer, ref status));
    }

    /// <summary>
    /// Same single-release rule as SpeechModels.Destroy.
    /// </summary>
    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Same compare-and-swap increment: throws once the session is freed or the counter would
    /// overflow.
    /// </summary>
    private void IncrementCallCounter() {
        long oldVal;
        do {
            oldVal = Interlocked.Read(ref _callCounter);
            if (oldVal == 0) {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            if (oldVal == long.MaxValue) {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
        } while (Interlocked.CompareExchange(ref _callCounter, oldVal + 1, oldVal) != oldVal);
    }

    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Every session method, including blocking ones, runs inside this counted window.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
            action(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    internal T CallWithPointer<T>(Func<IntPtr, T> func) {
        IncrementCallCounter();
        try {
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Cancel: drop pending work, wake the worker, and make the next &gt;=
/// [`CANCEL_GUARD_SAMPLES`] of pushed audio a fresh recording
    /// </summary>
    public void Cancel()
    {
        // Uses the plain call, so no QuanotroException can come from it.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_cancel(thisPtr,
                    ref status)
                );

            });
    }

    /// <summary>
    /// End of recording: ask the worker to seal, and flip to finalizing so the level
/// bar stops jumping (and live callbacks stop) while the model chews on the
/// seal's tail. Events keep flowing until `wait_idle()` returns.
    /// </summary>
    public void Finish()
    {
        // Per the method comments in this class, a recording is PushSamples repeatedly, then
        // Finish, then WaitIdle to drain the tail; events are only complete after WaitIdle returns
        // true.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_finish(thisPtr,
                    ref status)
                );

            });
    }

    /// <summary>
    /// Cadence cut: finalize whatever is buffered now and START the next
/// segment while this one is still being decoded.
    /// </summary>
    public void FlushChunk()
    {
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_flush_chunk(thisPtr,
                    ref status)
                );

            });
    }

    /// <summary>
    /// Set or clear hold mode. While held, finalized segments stay accumulated (and
/// un-chunked audio is not flushed into segments) — the key is down and the
/// recording is open-ended. Clearing the flag does NOT begin processing by
/// itself; the caller releases with `flush_chunk()` (live chunk boundary,
/// recording continues) or `finish()` (recording ends).
    /// </summary>
    public void Hold(bool held)
    {
        // The bool is lowered by its converter; releasing hold alone queues nothing, so the caller
        // must follow with FlushChunk or Finish.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_hold(thisPtr,
                    FfiConverterBoolean.INSTANCE.Lower(held),
                    ref status)
                );

            });
    }

    /// <summary>
    /// Push captured 16 kHz mono float samples. Never blocks on inference; consumes
/// (and stores, when recording is open) the chunks before returning.
    /// </summary>
    public void PushSamples(float[] samples)
    {
        // The whole array is lowered into one buffer per call; callers push each captured block as
        // it arrives.
        CallWithPointer(thisPtr =>
            {
                _UniffiHelpers.RustCall(
                (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_push_samples(thisPtr,
                    FfiConverterSequenceFloat.INSTANCE.Lower(samples),
                    ref status)
                );

            });
    }

    /// <summary>
    /// Segments queued or decoding right now (0, 1 or 2).
    /// </summary>
    public uint Queued() {
        // Lifted from an unsigned 32-bit native result; useful with FlushChunk to see whether
        // decoding is keeping up.
        return CallWithPointer(thisPtr =>
            FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_queued(
                    thisPtr, ref status)
                )));
    }

    /// <summary>
    /// 16 kHz mono samples accumulated but not yet cut into a segment (diagnostics).
    /// </summary>
    public ulong UnsegmentedSamples() {
        // Lifted from an unsigned 64-bit count of samples; at 16 kHz, 32000 means two seconds not
        // yet cut into a segment.
        return CallWithPointer(thisPtr =>
            FfiConverterUInt64.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_unsegmented_samples(
                    thisPtr, ref status)
                )));
    }

    /// <summary>
    /// Block until everything queued (possibly after finalize) is fully processed,
/// including finalizing the open recording, or `timeout_ms` elapses. Returns
/// true when idle, false on timeout (or if the worker died).
    /// </summary>
    public bool WaitIdle(uint timeoutMs) {
        // Blocks the calling thread for up to timeoutMs milliseconds, e.g. 5000 waits at most five
        // seconds; a false result does not say whether it timed out or the worker stopped.
        return CallWithPointer(thisPtr =>
            FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_speechsession_wait_idle(
                    thisPtr, 
                    FfiConverterUInt32.INSTANCE.Lower(timeoutMs),ref status)
                )));
    }

    /// <summary>
    /// Lowers all arguments and builds the handle around the returned pointer; a native error
    /// throws QuanotroException and no SpeechSession is created. A null speakerModelPath is lowered
    /// as an absent optional.
    /// </summary>
    public static SpeechSession Start(string modelPath, string language, string? speakerModelPath, SpeechListener listener)
    {
        return new SpeechSession(_UniffiHelpers.RustCallWithError<nint, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
        (ref status) => _UniFFILib.uniffi_quanotro_ffi_fn_constructor_speechsession_start(
            FfiConverterString.INSTANCE.Lower(modelPath),
            FfiConverterString.INSTANCE.Lower(language),
            FfiConverterOptionalString.INSTANCE.Lower(speakerModelPath),
            FfiConverterTypeSpeechListener.INSTANCE.Lower(listener), ref status)));
    }

}

/// <summary>
/// Pointer converter for sessions, matching the SpeechModels and QuanotroVaults converters.
/// </summary>
internal class FfiConverterTypeSpeechSession: FfiConverter<SpeechSession, nint> {
    public override nint Lower(SpeechSession value) {
        return value.CallWithPointer(thisPtr => thisPtr);
    }

    public override SpeechSession Lift(nint value) {
        return new SpeechSession(value);
    }

    public override SpeechSession Read(BigEndianStream stream) {
        return Lift(new IntPtr(stream.ReadLong()));
    }

    public override int AllocationSize(SpeechSession value) {
        return 8;
    }

    // The Rust code always expects pointers written as 8 bytes,
    // and will fail to compile if they don't fit.
    public override void Write(SpeechSession value, BigEndianStream stream) {
        stream.WriteLong(Lower(value).ToInt64());
    }

    public static FfiConverterTypeSpeechSession INSTANCE = new FfiConverterTypeSpeechSession();
}
/// <summary>
/// Field order here is the wire order the converter below reads and writes.
/// </summary>
internal record AiSpaceSettingsFfi
(
    bool enabled, 
    string defaultLevel, 
    bool blockedByOrg
) {
}

/// <summary>
/// Read must consume fields in exactly Write's order (enabled, defaultLevel, blockedByOrg), or
/// every later byte is misread.
/// </summary>
internal class FfiConverterTypeAiSpaceSettingsFfi: FfiConverterRustBuffer<AiSpaceSettingsFfi> {
    public override AiSpaceSettingsFfi Read(BigEndianStream stream) {
        return new AiSpaceSettingsFfi(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes; only the string part varies, growing with the length of
    /// defaultLevel.
    /// </summary>
    public override int AllocationSize(AiSpaceSettingsFfi value) {
        return FfiConverterBoolean.INSTANCE.AllocationSize(value.enabled) + 
            FfiConverterString.INSTANCE.AllocationSize(value.defaultLevel) + 
            FfiConverterBoolean.INSTANCE.AllocationSize(value.blockedByOrg);
    }

    /// <summary>
    /// Writes the two flags around the string; changing this order requires the same change in Read
    /// and on the native side.
    /// </summary>
    public override void Write(AiSpaceSettingsFfi value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.enabled, stream);
        FfiConverterString.INSTANCE.Write(value.defaultLevel, stream);
        FfiConverterBoolean.INSTANCE.Write(value.blockedByOrg, stream);
    }

    public static FfiConverterTypeAiSpaceSettingsFfi INSTANCE = new FfiConverterTypeAiSpaceSettingsFfi();
}
