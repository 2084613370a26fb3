/*
 * Opens an audio file through MediaFoundation and yields its samples as 32-bit floats at 16 kHz. A
 * resampler is used only when the source isn't already 16 kHz float. Callers call Next repeatedly
 * until it returns null, then dispose. Each call fills a reused byte buffer and hands whole frames
 * to AttachmentTranscribeRules.Downmix with the channel count.
 */
using System.IO;
using NAudio.MediaFoundation;
using NAudio.Wave;

namespace SoldaNex;

/// <summary>
/// Decodes an audio file to 16 kHz mono f32 PCM through MediaFoundation.
/// `Next(maxFrames)` reads bounded windows, so a long file is never resident
/// whole; multichannel frames are downmixed to mono.
/// </summary>
internal sealed class AudioFileDecoder : IDisposable
{
    private readonly MediaFoundationReader _reader;
    private readonly IWaveProvider _source;
    private readonly MediaFoundationResampler? _resampler;
    private readonly int _channels;
    public ulong DurationMs { get; }

    public AudioFileDecoder(string path)
    {
        // Float32 output: a source already at 16 kHz float is read directly,
        // anything else goes through the resampler.
        _reader = new MediaFoundationReader(path, new MediaFoundationReader.MediaFoundationReaderSettings { RequestFloatOutput = true });
        try
        {
            var format = _reader.WaveFormat;
            // A format with no channels or no sample rate is rejected before any reading.
            if (format.Channels <= 0 || format.SampleRate <= 0) throw new InvalidDataException("no audio");
            _channels = format.Channels;
            if (format.SampleRate == SpeechRules.SampleRate
                && format.Encoding == WaveFormatEncoding.IeeeFloat)
            {
                _source = _reader;
            }
            else
            {
                // The resampler keeps the source channel count, so Next must still pass channel
                // count to Downmix.
                _source = _resampler = new MediaFoundationResampler(_reader, WaveFormat.CreateIeeeFloatWaveFormat(SpeechRules.SampleRate, _channels));
                // disposed with the reader in Dispose()
            }
            var total = _reader.TotalTime.TotalMilliseconds;
            // A non-positive total time is reported as 0.
            DurationMs = total > 0 ? (ulong)total : 0;
        }
        catch
        {
            // If construction fails, everything opened so far is released before rethrowing.
            _resampler?.Dispose();
            _reader.Dispose();
            throw;
        }
    }

    /// <summary>Reads up to maxFrames 16 kHz mono frames; null at end of stream.</summary>
    public float[]? Next(int maxFrames)
    {
        // Example: maxFrames 1600 with 2 channels asks for 1600 × 2 × 4 = 12800 bytes.
        var bytesWanted = maxFrames * _channels * 4;
        if (_buffer.Length < bytesWanted) _buffer = new byte[bytesWanted];
        var total = 0;
        // Keeps reading until the request is filled or the source returns nothing, so short reads
        // are joined.
        while (total < bytesWanted)
        {
            var n = _source.Read(_buffer, total, bytesWanted - total);
            if (n <= 0) break;
            total += n;
        }
        if (total == 0) return null;
        var frames = total / 4;
        // Drops any trailing partial frame. For example, 3201 samples with 2 channels become 3200,
        // which is 1600 frames.
        frames -= frames % _channels;
        var stereo = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, float>(_buffer.AsSpan(0, frames * 4)).ToArray();
        return AttachmentTranscribeRules.Downmix(stereo, stereo.Length, _channels);
    }

    /// <summary>
    /// Reused across calls and only ever grown.
    /// </summary>
    private byte[] _buffer = [];

    public void Dispose()
    {
        _resampler?.Dispose();
        _reader.Dispose();
    }
}
