using System;
using System.IO;
using System.Threading;

using NAudio.Wave;

namespace SoldaNex
{
    /// <summary>
    /// Microphone capture for the Whisper helper: 16 kHz mono 16-bit PCM,
    /// written to a WAV file. Pause/resume stops and reopens the device within
    /// one segment. The header is written with a zero data size at the start
    /// and rewritten with the final length on Stop, so a crashed run leaves a
    /// file with a zero data size.
    /// </summary>
    internal sealed class AudioCapture : IDisposable
    {
        private readonly string _wavPath;
        private readonly Action<float[]> _onSamples;
        private readonly Action<float> _onLevel;

        // Start and Stop run on the UI thread, DataAvailable on a capture
        // thread; _gate serializes them on the shared state below.
        private WaveInEvent _input;
        private FileStream _file;
        private long _dataBytes;
        private bool _paused;
        private ManualResetEventSlim _stopped;
        private readonly object _gate = new();

        public AudioCapture(string wavPath, Action<float[]> onSamples, Action<float> onLevel)
        {
            _wavPath = wavPath;
            _onSamples = onSamples;
            _onLevel = onLevel;
        }

        /// <summary>Samples captured into the WAV this segment.</summary>
        public long SamplesWritten => Interlocked.Read(ref _dataBytes) / 2;

        public void Start()
        {
            if (WaveInEvent.DeviceCount == 0) throw new InvalidOperationException("no microphone");
            _file = new FileStream(_wavPath, FileMode.Create, FileAccess.Write, FileShare.Read);
            _file.Write(SpeechRules.WavHeader(0));   // size set when the segment ends
            _file.Flush();                           // a readable file even without Stop
            try { OpenInput(); }
            catch { CloseFile(); throw; }            // no orphan header-only descriptor
        }

        private void OpenInput()
        {
            // Built without a synchronization context so RecordingStopped is
            // raised on the capture thread, not posted to the calling thread.
            var context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            WaveInEvent device;
            try
            {
                device = new WaveInEvent
                {
                    WaveFormat = new WaveFormat(SpeechRules.SampleRate, 16, 1),
                    BufferMilliseconds = 100,
                    NumberOfBuffers = 4,
                };
            }
            finally { SynchronizationContext.SetSynchronizationContext(context); }
            var stopped = new ManualResetEventSlim(false);
            try
            {
                device.DataAvailable += (_, e) => Deliver(e.Buffer, e.BytesRecorded);
                // Lets CloseInput know the device has stopped.
                device.RecordingStopped += (_, _) => stopped.Set();
                device.StartRecording();
            }
            catch { device.Dispose(); stopped.Dispose(); throw; }
            _input = device;
            _stopped = stopped;
        }

        private void Deliver(byte[] buffer, int bytes)
        {
            if (bytes <= 0) return;
            lock (_gate)
            {
                if (_paused || _file == null) return;
                _file.Write(buffer, 0, bytes);
                _file.Flush();
                Interlocked.Add(ref _dataBytes, bytes);
            }
            var floats = SpeechRules.ToFloats(buffer, bytes);
            _onSamples(floats);
            _onLevel(SpeechRules.Level(floats));
        }

        /// <summary>Stops recording so no microphone is held, but keeps the
        /// segment open for Resume.</summary>
        public void Pause()
        {
            lock (_gate) _paused = true;   // no buffer callback may write after this
            CloseInput();
        }

        public void Resume()
        {
            OpenInput();
            lock (_gate) _paused = false;
        }

        public void Stop()
        {
            lock (_gate) _paused = true;
            CloseInput();
            CloseFile();
        }

        /// <summary>Stops the device, waits briefly for RecordingStopped and
        /// releases it.</summary>
        private void CloseInput()
        {
            var device = _input;
            var stopped = _stopped;
            _input = null;
            _stopped = null;
            if (device == null) return;
            try { device.StopRecording(); } catch { }
            stopped?.Wait(1500);
            device.Dispose();
        }

        /// <summary>The size is final only now, so the header is rewritten in
        /// place. A failure still leaves the flushed data readable.</summary>
        private void CloseFile()
        {
            lock (_gate)
            {
                if (_file == null) return;
                try
                {
                    _file.Position = 0;
                    _file.Write(SpeechRules.WavHeader(Interlocked.Read(ref _dataBytes)));
                    _file.Flush();
                }
                catch { }
                _file.Dispose();
                _file = null;
            }
        }

        public void Dispose() => Stop();
    }
}
