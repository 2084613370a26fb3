/*
 * Checks the speech helpers against fixed inputs: the 44-byte WAV header for 16 kHz mono 16-bit
 * PCM and its size cap, repairing a header left with zero sizes from the file's real length, the
 * editor paragraph built for one transcribed line with its clock and speaker chips, and turning
 * captured little-endian PCM bytes into floats and a level. The repair test writes under the
 * fixture's per-test temp folder, so no file carries over between tests.
 */
using System.Buffers.Binary;
using System.Text;
using SoldaNex;
using SoldaNex.Tests;
using Xunit;

public class SpeechRulesTests : VaultFixture
{
    [Fact]
    public void WavHeaderDescribes16kMono16BitPcmAndCapsTheSize()
    {
        // With 1000 data bytes the RIFF size is 1000 + 36 = 1036 and the data size 1000; the byte
        // rate is 16000 samples × 2 bytes = 32000 and the block align 2.
        var h = SpeechRules.WavHeader(1000);

        Assert.Equal(44, h.Length);
        Assert.Equal("RIFF", Encoding.ASCII.GetString(h, 0, 4));
        Assert.Equal(1036u, BinaryPrimitives.ReadUInt32LittleEndian(h.AsSpan(4)));
        Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(h, 8, 8));
        Assert.Equal(16, BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(16)));
        Assert.Equal(1, BinaryPrimitives.ReadInt16LittleEndian(h.AsSpan(20)));    // PCM
        Assert.Equal(1, BinaryPrimitives.ReadInt16LittleEndian(h.AsSpan(22)));    // mono
        Assert.Equal(16000, BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(24)));
        Assert.Equal(32000, BinaryPrimitives.ReadInt32LittleEndian(h.AsSpan(28))); // bytes per second
        Assert.Equal(2, BinaryPrimitives.ReadInt16LittleEndian(h.AsSpan(32)));
        Assert.Equal(16, BinaryPrimitives.ReadInt16LittleEndian(h.AsSpan(34)));
        Assert.Equal("data", Encoding.ASCII.GetString(h, 36, 4));
        Assert.Equal(1000u, BinaryPrimitives.ReadUInt32LittleEndian(h.AsSpan(40)));

        // A length past the 32-bit fields is clamped: the RIFF size saturates at uint.MaxValue and
        // the data size at uint.MaxValue − 36, so RIFF still equals data + 36.
        var big = SpeechRules.WavHeader(long.MaxValue);
        Assert.Equal(uint.MaxValue, BinaryPrimitives.ReadUInt32LittleEndian(big.AsSpan(4)));
        Assert.Equal(uint.MaxValue - 36, BinaryPrimitives.ReadUInt32LittleEndian(big.AsSpan(40)));
    }

    [Fact]
    public void RepairWavRewritesAnUnfinishedHeaderFromTheFileLength()
    {
        // A recording cut off before its header was finished: sizes 0, then 1001 bytes of audio.
        var wav = Path.Combine(Root, "rec.wav");
        // 1001 audio bytes, yet the repaired header must read 1000, so the length is cut to whole
        // two-byte samples.
        File.WriteAllBytes(wav, [.. SpeechRules.WavHeader(0), .. new byte[1001]]);
        var notWav = Path.Combine(Root, "rec.m4a");
        File.WriteAllBytes(notWav, new byte[100]);
        var shortFile = Path.Combine(Root, "short.wav");
        // Only 40 bytes, shorter than a full header, so repair must refuse it; a missing file is
        // refused too, and the non-.wav file is left byte for byte as written.
        File.WriteAllBytes(shortFile, SpeechRules.WavHeader(0)[..40]);

        Assert.True(SpeechRules.RepairWav(wav));
        var h = File.ReadAllBytes(wav);
        Assert.Equal(44 + 1001, h.Length);
        Assert.Equal(SpeechRules.WavHeader(1000), h[..44]);

        Assert.False(SpeechRules.RepairWav(notWav));
        Assert.Equal(new byte[100], File.ReadAllBytes(notWav));
        Assert.False(SpeechRules.RepairWav(shortFile));
        Assert.False(SpeechRules.RepairWav(Path.Combine(Root, "none.wav")));
    }

    [Fact]
    public void SentenceNodeIsTheLineThenItsClockChipWithTheSpeakerChipInFront()
    {
        // The line is trimmed; 1500 ms and 62000 ms give the chip 00:01–01:02 and the link
        // t=1.50-62.00 in seconds. The relaxed encoder keeps the dash literal for the string
        // compare.
        var plain = SpeechRules.SentenceNode("  Hello there ", "att", 1500, 62_000);
        Assert.Equal("""
            {"type":"paragraph","content":[{"type":"text","text":"Hello there"},{"type":"text","text":" "},{"type":"text","text":"00:01–01:02","marks":[{"type":"link","attrs":{"href":"quanotro-audio://att?t=1.50-62.00"}}]}]}
            """, plain.ToJsonString(new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));

        // Past an hour the chip gains an hour field, so 3600000 ms reads 1:00:00; the label " Ann
        // " is trimmed and linked to speaker 2.
        var spoken = SpeechRules.SentenceNode("Hi", "att", 3_600_000, 3_605_000, 2, " Ann ");
        var content = spoken["content"]!.AsArray();
        Assert.Equal("Ann", (string)content[0]!["text"]!);
        Assert.Equal("quanotro-audio://att/speaker/2", (string)content[0]!["marks"]![0]!["attrs"]!["href"]!);
        Assert.Equal(["Ann", " ", "Hi", " ", "1:00:00–1:00:05"], content.Select(n => (string)n!["text"]!));

        // A speaker without a label, or an empty line, leaves out what it lacks.
        Assert.Equal(3, SpeechRules.SentenceNode("Hi", "att", 0, 1000, 2, " ")["content"]!.AsArray().Count);
        // A blank label drops the label and its spacer, five nodes becoming three; a blank line
        // leaves a single node.
        Assert.Single(SpeechRules.SentenceNode(" ", "att", 0, 1000)["content"]!.AsArray());
    }

    [Fact]
    public void CapturedPcmBecomesFloatsWithinOneAndALevel()
    {
        // Seven bytes hold three little-endian samples, 0x8000, 0x7FFF and 0x4000, plus an odd
        // trailing byte that is dropped; each divides by 32768 to give -1, 32767/32768 and 0.5.
        byte[] pcm = [0x00, 0x80, 0xFF, 0x7F, 0x00, 0x40, 0x12];

        var floats = SpeechRules.ToFloats(pcm, pcm.Length);

        Assert.Equal([-1f, 32767f / 32768f, 0.5f], floats);
        // A full-scale sample gives level 1, samples of ±0.1 give 0.6 to five places, and no
        // samples give 0.
        Assert.Equal(1f, SpeechRules.Level(floats));
        Assert.Equal(0.6f, SpeechRules.Level([0.1f, -0.1f]), 5);
        Assert.Equal(0f, SpeechRules.Level([]));
    }
}
