/*
 * Records 16 kHz, 16-bit mono microphone audio into a WAV file that keeps growing. The file starts
 * with a zero-length header, and each buffer is appended and flushed so a reader can follow the
 * file. Each buffer is then passed on as floats along with its level. Pause and Resume close and
 * reopen the device while the file stays open. Stop rewrites the header with the final byte count.
 * Start must run first.
 */
using System.IO;
using NAudio.Wave;
namespace SoldaNex;
internal sealed class AudioCapture : IDisposable
{
    private readonly string _wavPath;
    private readonly Action<float[]> _onSamples;
    private readonly Action<float> _onLevel;
    private WaveInEvent? _input;
    private FileStream? _file;
    private long _dataBytes;
    private bool _paused;
    private ManualResetEventSlim? _stopped;
    private readonly object _gate = new();

    public AudioCapture(string wavPath, Action<float[]> onSamples, Action<float> onLevel)
    {
        _wavPath = wavPath;
        _onSamples = onSamples;
        _onLevel = onLevel;
    }

    /// <summary>
    /// Two bytes per sample, since the format is 16-bit mono.
    /// </summary>
    public long SamplesWritten => Interlocked.Read(ref _dataBytes) / 2;

    public void Start()
    {
        if (WaveInEvent.DeviceCount == 0)
        {
            throw new InvalidOperationException("no microphone");
        }

        // FileShare.Read lets other readers open the file while it is being written.
        _file = new FileStream(_wavPath, FileMode.Create, FileAccess.Write, FileShare.Read);
        _file.Write(SpeechRules.WavHeader(0));
        _file.Flush();
        try
        {
            OpenInput();
        }
        catch
        {
            // If the device fails to open, the file is still closed with a valid header.
            CloseFile();
            throw;
        }
    }

    private void OpenInput()
    {
        // Built without a synchronization context so RecordingStopped is raised on the capture
        // thread, not posted to the calling thread.
        SynchronizationContext? context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        WaveInEvent input;
        try
        {
            input = new()
            {
                WaveFormat = new WaveFormat(SpeechRules.SampleRate, 16, 1),
                BufferMilliseconds = 100,
                NumberOfBuffers = 4,
            };
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(context);
        }

        // CloseInput waits on this event so the device is disposed only after recording has
        // stopped.
        ManualResetEventSlim stopped = new(false);
        try
        {
            input.DataAvailable += (_, e) => Deliver(e.Buffer, e.BytesRecorded);
            input.RecordingStopped += (_, _) => stopped.Set();
            input.StartRecording();
        }
        catch
        {
            input.Dispose();
            stopped.Dispose();
            throw;
        }
        _input = input;
        _stopped = stopped;
    }

    private void Deliver(byte[] buffer, int bytes)
    {
        if (bytes <= 0)
        {
            return;
        }

        lock (_gate)
        {
            // Buffers that arrive after Pause or Stop has set the flag are dropped, not written.
            if (_paused || _file is null)
            {
                return;
            }

            // Flush so the worker can read new frames before the header lands.
            _file.Write(buffer, 0, bytes);
            _file.Flush();
            Interlocked.Add(ref _dataBytes, bytes);
        }

        // Conversion and callbacks run outside the lock, and only for audio that was written to
        // the file.
        float[] floats = SpeechRules.ToFloats(buffer, bytes);
        _onSamples(floats);
        _onLevel(SpeechRules.Level(floats));
    }

    public void Pause()
    {
        lock (_gate)
        {
            // The flag is set before the device stops so that its last buffers are discarded.
            _paused = true;
        }

        CloseInput();
    }

    public void Resume()
    {
        // The device opens before the flag clears, so any buffer delivered in between is dropped.
        OpenInput();
        lock (_gate)
        {
            _paused = false;
        }
    }

    public void Stop()
    {
        lock (_gate)
        {
            _paused = true;
        }

        CloseInput();
        CloseFile();
    }

    private void CloseInput()
    {
        WaveInEvent? input = _input;
        ManualResetEventSlim? stopped = _stopped;
        // The fields are cleared first, so a repeated call finds no input and returns.
        _input = null;
        _stopped = null;
        if (input is null)
        {
            return;
        }

        try
        {
            input.StopRecording();
        }
        catch
        {
        }

        // Waits at most 1.5 seconds. Disposal goes ahead even if the stop event never fires.
        stopped?.Wait(1500);
        input.Dispose();
    }

    private void CloseFile()
    {
        lock (_gate)
        {
            if (_file is null)
            {
                return;
            }

            try
            {
                // The header is rewritten in place with the final data length. A failure leaves
                // the placeholder header, but the file is still closed.
                _file.Position = 0;
                _file.Write(SpeechRules.WavHeader(Interlocked.Read(ref _dataBytes)));
                _file.Flush();
            }
            catch
            {
            }

            _file.Dispose();
            _file = null;
        }
    }

    /// <summary>
    /// Stop can run more than once, so calling Dispose after Stop does nothing further.
    /// </summary>
    public void Dispose() => Stop();
}
