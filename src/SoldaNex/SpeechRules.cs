using System;
using System.IO;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// Pure rules of the speech-to-text feature — no device, no window.
internal static class SpeechRules {
    /// What the recognizer consumes: 16 kHz mono, 16-bit little-endian.
    public const int SampleRate = 16000;

    public const string RelabelKey = "quanotro.speakers";

    /// Size of the PCM WAV header.
    public const int WavHeaderBytes = 44;

    /// A transcript line as the editor's JSON: the line text, a space and the clock chip;
    /// with both a speaker number and a label, the clickable speaker chip and separator in front.
    public static JsonObject SentenceNode(
        string text, string attachmentId, ulong startMs, ulong endMs,
        uint? speaker = null, string? speakerLabel = null) {
        JsonObject Chip() => new() {
            ["type"] = "text",
            ["text"] = FormatSpan(startMs, endMs),
            ["marks"] = new JsonArray(new JsonObject {
                ["type"] = "link",
                ["attrs"] = new JsonObject { ["href"] = AudioHref(attachmentId, startMs, endMs) },
            }),
        };
        var trimmed = text.Trim();
        var content = new JsonArray();
        if (trimmed.Length > 0) {
            content.Add(new JsonObject { ["type"] = "text", ["text"] = trimmed });
            content.Add(new JsonObject { ["type"] = "text", ["text"] = " " });
        }
        content.Add(Chip());
        var label = (speakerLabel ?? "").Trim();
        if (!speaker.HasValue || label.Length == 0)
            return new JsonObject { ["type"] = "paragraph", ["content"] = content };
        var prefix = new JsonArray {
            new JsonObject {
                ["type"] = "text",
                ["text"] = label,
                ["marks"] = new JsonArray(new JsonObject {
                    ["type"] = "link",
                    ["attrs"] = new JsonObject { ["href"] = SpeakerHref(attachmentId, speaker.Value) },
                }),
            },
            new JsonObject { ["type"] = "text", ["text"] = " " },
        };
        foreach (var n in content) prefix.Add(n!.DeepClone());
        return new JsonObject { ["type"] = "paragraph", ["content"] = prefix };
    }

    /// A file attachment node, by id and name.
    public static JsonObject FileNode(string attachmentId, string name) => new() {
        ["type"] = "vaultFile",
        ["attrs"] = new JsonObject { ["id"] = attachmentId, ["name"] = name },
    };

    /// The link a speaker chip carries.
    public static string SpeakerHref(string id, uint n) => $"quanotro-audio://{id}/speaker/{n}";

    /// The link a clock chip carries.
    public static string AudioHref(string id, ulong startMs, ulong endMs) =>
        string.Create(System.Globalization.CultureInfo.InvariantCulture, $"quanotro-audio://{id}?t={startMs / 1000.0:0.00}-{endMs / 1000.0:0.00}");

    /// "MM:SS" / "H:MM:SS", start and end joined by a dash.
    public static string FormatSpan(ulong startMs, ulong endMs) => Clock(startMs) + "–" + Clock(endMs);

    private static string Clock(ulong ms) {
        var s = ms / 1000;
        var h = s / 3600;
        var m = s % 3600 / 60;
        var sec = s % 60;
        return h > 0 ? $"{h}:{m:00}:{sec:00}" : $"{m:00}:{sec:00}";
    }

    /// The recording timer's face.
    public static string FormatElapsed(double seconds) {
        var s = (long)Math.Max(0, seconds);
        var h = s / 3600;
        var m = s % 3600 / 60;
        var sec = s % 60;
        return h > 0 ? $"{h}:{m:00}:{sec:00}" : $"{m:00}:{sec:00}";
    }

    /// Display name of a model id.
    public static string ModelName(string id) => id switch {
        "tiny" => "Tiny",
        "base" => "Base",
        "small" => "Small",
        "medium" => "Medium",
        "large-v3-turbo-q5_0" => "Large v3 Turbo (Q5)",
        "large-v3-turbo" => "Large v3 Turbo",
        _ => id,
    };

    /// "75 MB" / "2.9 GB" — decimal units.
    public static string SizeText(uint mb) => mb >= 1000
        ? string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{mb / 1000.0:0.0} GB")
        : $"{mb} MB";

    /// The 44-byte PCM header for `dataBytes` of 16 kHz mono 16-bit audio; the size is
    /// capped to fit the 32-bit fields.
    public static byte[] WavHeader(long dataBytes) {
        var data = (uint)Math.Min(dataBytes, 4294967259L);
        using var ms = new MemoryStream(WavHeaderBytes);
        using var w = new BinaryWriter(ms);
        w.Write("RIFF"u8);
        w.Write(36u + data);
        w.Write("WAVE"u8);
        w.Write("fmt "u8);
        w.Write(16);
        w.Write((short)1);
        w.Write((short)1);
        w.Write(SampleRate);
        w.Write(SampleRate * 2);
        w.Write((short)2);
        w.Write((short)16);
        w.Write("data"u8);
        w.Write(data);
        w.Flush();
        return ms.ToArray();
    }

    /// Rewrites the 44-byte header in place from the file's real length.
    public static bool RepairWav(string path) {
        try {
            using var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            if (fs.Length < WavHeaderBytes) return false;
            var twelve = new byte[12];
            fs.ReadExactly(twelve);
            if (twelve[0] != 'R' || twelve[1] != 'I' || twelve[2] != 'F' || twelve[3] != 'F' || twelve[8] != 'W' || twelve[9] != 'A' || twelve[10] != 'V' || twelve[11] != 'E') return false;
            // Drop a trailing odd byte so the data holds whole samples.
            var data = fs.Length - WavHeaderBytes;
            data -= data % 2;
            fs.Position = 0;
            fs.Write(WavHeader(data));
            return true;
        } catch { return false; }
    }

    /// 16-bit little-endian PCM, as the capture callback delivers it, as what the
    /// recognizer eats: floats within ±1.
    public static float[] ToFloats(byte[] buffer, int bytes) {
        var n = bytes / 2;
        var floats = new float[n];
        for (var i = 0; i < n; i++)
            floats[i] = BitConverter.ToInt16(buffer, i * 2) / 32768f;
        return floats;
    }

    /// Loudness 0..1 from the RMS, scaled for a level meter.
    public static float Level(float[] samples) {
        if (samples.Length == 0) return 0;
        double sq = 0;
        foreach (var s in samples) sq += s * s;
        var rms = Math.Sqrt(sq / samples.Length);
        return (float)Math.Min(1, rms * 6);
    }
}
