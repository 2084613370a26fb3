/*
 * Holds the rules for transcribing an attachment: when another audio slice may be queued, how
 * progress is estimated from finalized sentences and audio fed, how speaker edits and empty
 * sentences are applied, and how audio is downmixed to mono. It also builds the JSON state, insert
 * and sentence-node messages for the editor. The id check runs before an attachment id is used,
 * and relabelling and filtering run before sentences are turned into messages.
 */
using System.Linq;
using System.Text.Json.Nodes;
namespace SoldaNex;
internal static class AttachmentTranscribeRules
{
    // One exact 30-second segment per job.
    public const int SliceFrames = 480000;

    // At most two slices wait behind the current decode.
    public const uint MaxQueued = 2;

    public const int PollMs = 250;

    public const ulong BehindMs = 90000UL;

    /// <summary>
    /// True only when less than one full slice is still unsegmented and the queue holds at most
    /// MaxQueued. For example, 479999 samples with 2 queued gives true, while 480000 samples gives
    /// false.
    /// </summary>
    public static bool MayPush(ulong unsegmentedSamples, uint queued)
    {
        return unsegmentedSamples < SliceFrames && queued <= MaxQueued;
    }

    // Max(last finalized end, audio fed less the supervisor buffer).
    public static double? Progress(ulong lastSentenceEndMs, ulong fedMs, ulong durationMs)
    {
        // With an unknown (zero) duration no fraction can be formed.
        if (durationMs == 0)
        {
            return null;
        }

        // Subtracting without a floor would wrap the unsigned value, so fed audio under BehindMs
        // counts as zero.
        ulong behind = fedMs > BehindMs ? fedMs - BehindMs : 0UL;
        ulong decoded = Math.Max(lastSentenceEndMs, behind);
        // For example, last end 40000, fed 150000 and duration 300000 give behind 60000, decoded
        // 60000 and progress 0.2. Progress is capped at 0.99 so it never reports completion, and
        // it is null while nothing has been decoded.
        return decoded == 0 ? null : Math.Min(0.99, decoded / (double)durationMs);
    }

    /// <summary>
    /// Truncates rather than rounds, so 0.257 gives 25 and the 0.99 cap gives 99.
    /// </summary>
    public static int? Percent(double? progress) => progress is { } value ? (int)(value * 100) : null;

    /// <summary>
    /// Each change claims the first unclaimed sentence with the same start, end and From speaker,
    /// so two identical changes relabel two identical sentences in order. A sentence without a
    /// speaker never matches, and a change with no match is ignored. Sentences are replaced in
    /// place.
    /// </summary>
    public static void Relabel(List<Sentence> sentences, IEnumerable<SpeakerChange> changes)
    {
        HashSet<int> taken = [];
        foreach (SpeakerChange change in changes)
        {
            int index = -1;
            for (int i = 0; i < sentences.Count; i++)
            {
                Sentence candidate = sentences[i];
                if (!taken.Contains(i)
                    && candidate.StartMs == change.StartMs
                    && candidate.EndMs == change.EndMs
                    && candidate.Speaker == change.From)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                sentences[index] = sentences[index] with { Speaker = change.To };
                taken.Add(index);
            }
        }
    }

    /// <summary>
    /// Drops sentences whose text is empty or only whitespace.
    /// </summary>
    public static List<Sentence> Kept(IEnumerable<Sentence> sentences)
    {
        return sentences.Where(static s => s.Text.Trim().Length > 0).ToList();
    }

    public static float[] Downmix(float[] interleaved, int samples, int channels)
    {
        if (channels <= 1)
        {
            // The input array itself is returned when no trimming is needed, so the caller and the
            // result share it.
            return samples == interleaved.Length ? interleaved : interleaved.AsSpan(0, samples).ToArray();
        }

        // A trailing partial frame is dropped: 7 samples over 2 channels give 3 frames.
        int frames = samples / channels;
        float[] mono = new float[frames];
        for (int f = 0; f < frames; f++)
        {
            float sum = 0;
            int at = f * channels;
            for (int c = 0; c < channels; c++) sum += interleaved[at + c];
            mono[f] = sum / channels;
        }

        return mono;
    }

    // Validate before the UUID enters process-control state.
    public static string? NormalizedId(string? attachmentId)
    {
        // Any format that Guid.TryParse accepts is kept as given, only lowercased, so differently
        // cased ids map to one key. Null or a non-GUID gives null.
        return attachmentId is not null && Guid.TryParse(attachmentId, out _) ? attachmentId.ToLowerInvariant() : null;
    }

    public static JsonObject StateMessage(
        string attachmentId,
        string state,
        double? progress = null,
        string? message = null,
        bool settings = false)
    {
        JsonObject node = new()
        {
            ["type"] = "attachmentTranscribeState",
            ["attachmentId"] = attachmentId,
            ["state"] = state,
        };
        // Optional fields are written only when supplied, and settings only ever as true.
        if (progress is { } value)
        {
            node["progress"] = value;
        }

        if (message is not null)
        {
            node["message"] = message;
        }

        if (settings)
        {
            node["settings"] = true;
        }

        return node;
    }

    public static JsonObject InsertMessage(
        string docId,
        string attachmentId,
        IEnumerable<Sentence> sentences,
        Func<uint, string> speakerLabel)
    {
        JsonArray nodes = [];
        foreach (Sentence sentence in sentences)
        {
            JsonObject node = new()
            {
                ["text"] = sentence.Text,
                ["startMs"] = sentence.StartMs,
                ["endMs"] = sentence.EndMs,
            };
            if (sentence.Speaker is { } speaker)
            {
                node["speaker"] = new JsonObject { ["n"] = speaker, ["label"] = speakerLabel(speaker) };
            }

            nodes.Add(node);
        }

        // The attachment id fills both session and attachmentId.
        return new JsonObject
        {
            ["type"] = "transcriptInsert",
            ["docId"] = docId,
            ["session"] = attachmentId,
            ["attachmentId"] = attachmentId,
            ["sentences"] = nodes,
        };
    }

    public static JsonArray Nodes(string attachmentId, IEnumerable<Sentence> sentences, Func<uint, string> speakerLabel)
    {
        JsonArray nodes = [];
        foreach (Sentence sentence in sentences)
        {
            // The speaker label callback runs only for sentences that have a speaker.
            nodes.Add(SpeechRules.SentenceNode(sentence.Text, attachmentId, sentence.StartMs, sentence.EndMs, sentence.Speaker, sentence.Speaker is { } speaker ? speakerLabel(speaker) : null));
        }

        return nodes;
    }

    public sealed record Sentence(string Text, ulong StartMs, ulong EndMs, uint? Speaker);

    public readonly record struct SpeakerChange(ulong StartMs, ulong EndMs, uint From, uint To);
}
