/*
 * Tests the static helpers of AttachmentTranscribeRules with fixed inputs and no shared state. The
 * facts cover when an audio slice may be pushed, the progress fraction and its percent, speaker
 * edits, and dropping blank sentences. They also cover downmixing to mono and the JSON messages
 * and editor nodes built from sentences.
 */
using SoldaNex;
using Xunit;
using static SoldaNex.AttachmentTranscribeRules;

public class AttachmentTranscribeRulesTests
{
    [Fact]
    public void ASliceIsPushedOnlyWhileLessThanOneIsUnsegmentedAndTheQueueHasRoom()
    {
        // The first argument must stay under 480_000 and the second under 3: 479_999 with 2
        // passes, 480_000 with an empty queue fails, and 0 with 3 fails.
        Assert.True(MayPush(479_999, 2));
        Assert.False(MayPush(480_000, 0));
        Assert.False(MayPush(0, 3));
    }

    [Fact]
    public void ProgressIsTheLaterOfTheLastSentenceAndFedAudioLessTheBufferCappedBelowDone()
    {
        // Here 0.2 of 300_000 is 60_000, which is above the 40_000 sentence end, so the fed-audio
        // term wins; in the next case the 150_000 sentence end wins and gives 0.5.
        Assert.Equal(0.2, Progress(40_000, 150_000, 300_000));
        Assert.Equal(0.5, Progress(150_000, 100_000, 300_000));
        // Fed audio beyond the total is held at 0.99 rather than 1, and the two null cases show no
        // progress at zero and no answer for a zero total.
        Assert.Equal(0.99, Progress(300_000, 400_000, 300_000));
        Assert.Null(Progress(0, 90_000, 300_000));
        Assert.Null(Progress(10_000, 200_000, 0));
        // The fraction is dropped rather than rounded, so 25.7 percent reports 25.
        Assert.Equal(25, Percent(0.257));
        Assert.Null(Percent(null));
    }

    [Fact]
    public void SpeakerEditsClaimMatchingSentencesInOrderAndBlankSentencesAreDropped()
    {
        var sentences = new List<Sentence>
        {
            new("a", 0, 1000, 1), new("b", 0, 1000, 2), new("c", 0, 1000, null), new("d", 1000, 2000, 1), new("  ", 2000, 3000, 1),
        };

        // The second edit must not take back the sentence the first one just relabelled.
        Relabel(sentences, [new(0, 1000, 1, 2), new(0, 1000, 2, 3), new(0, 1000, 1, 7), new(1000, 2000, 2, 9)]);

        // Each edit claims only sentences in its span that still hold its old speaker: "a" goes
        // 1→2, then "b" goes 2→3, the 1→7 edit finds no speaker 1 left before 1000, and "d" keeps
        // 1 because the last edit looks for speaker 2.
        Assert.Equal<uint?>([2, 3, null, 1, 1], sentences.Select(s => s.Speaker));
        // The whitespace-only sentence is the only one dropped; a null speaker alone does not drop
        // "c".
        Assert.Equal(["a", "b", "c", "d"], Kept(sentences).Select(s => s.Text));
    }

    [Fact]
    public void DownmixAveragesWholeFramesToMono()
    {
        // Seven samples over two channels make three whole frames, averaged in pairs to 0.5, -0.25
        // and 1; the odd 0.7 and the 9 past the count are left out.
        Assert.Equal([0.5f, -0.25f, 1f], Downmix([1f, 0f, -0.5f, 0f, 1f, 1f, 0.7f, 9f], 7, 2));
        Assert.Equal([1f, 2f], Downmix([1f, 2f, 3f], 2, 1));
    }

    [Fact]
    public void MessagesCarryTheNormalizedIdStateAndSentences()
    {
        // Upper-case ids come back lower-cased, while a path-like string and null give null.
        Assert.Equal("0f8fad5b-d9cb-469f-a165-70867728950e", NormalizedId("0F8FAD5B-D9CB-469F-A165-70867728950E"));
        Assert.Null(NormalizedId("../0f8fad5b"));
        Assert.Null(NormalizedId(null));

        // Optional fields appear only when passed, so the running message has progress but no
        // message or settings.
        Assert.Equal("""{"type":"attachmentTranscribeState","attachmentId":"id","state":"running","progress":0.5}""",
            StateMessage("id", "running", 0.5).ToJsonString());
        Assert.Equal("""{"type":"attachmentTranscribeState","attachmentId":"id","state":"error","message":"m","settings":true}""",
            StateMessage("id", "error", message: "m", settings: true).ToJsonString());

        Sentence[] lines = [new("Hi", 0, 1500, 2), new("Yo", 1500, 3000, null)];
        // A sentence with a null speaker gets no speaker key, and the label comes from the
        // callback, S2 for speaker 2.
        Assert.Equal("""{"type":"transcriptInsert","docId":"doc","session":"id","attachmentId":"id","sentences":[{"text":"Hi","startMs":0,"endMs":1500,"speaker":{"n":2,"label":"S2"}},{"text":"Yo","startMs":1500,"endMs":3000}]}""",
            InsertMessage("doc", "id", lines, n => "S" + n).ToJsonString());

        var asked = new List<uint>();
        var nodes = Nodes("id", lines, n => { asked.Add(n); return "S" + n; });
        Assert.Equal(2, nodes.Count);
        Assert.Equal("S2", (string)nodes[0]!["content"]![0]!["text"]!);
        // The label callback ran once, for the only sentence with a speaker.
        Assert.Equal([2u], asked);
    }
}
