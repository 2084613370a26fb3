namespace SoldaNex;

/// <summary>
/// Why "Read aloud" may or may not start.
/// </summary>
internal abstract record SpeechReadiness
{
    public sealed record Ready(string ModelPath, string Language, string? SpeakerModelPath) : SpeechReadiness;

    public sealed record NotSetUp : SpeechReadiness;

    public sealed record Downloading(int Percent) : SpeechReadiness;
}
