using System.IO;
using System.Windows;

namespace SoldaNex;

/// <summary>
/// The emoji list of the icon picker, read from the optional <c>emoji-picker</c> folder next to
/// the program: every <c>*.txt</c> file in it, one entry a line, the emoji first and then,
/// after a tab, its name. Without the folder the picker shows its notice instead.
/// </summary>
internal static class EmojiPicker
{
    internal sealed record Entry(string Emoji, string Name);

    /// <summary>The list the last load read; the picker's emoji grid is filled from it.</summary>
    public static IReadOnlyList<Entry> Loaded { get; private set; } = [];

    /// <summary>Reads the index off the UI thread and hands it back on it.</summary>
    public static void LoadIndexAsync(string site, Action<IReadOnlyList<Entry>> loaded)
    {
        var dispatcher = Application.Current?.Dispatcher;
        Task.Run(() =>
        {
            var entries = new List<Entry>();
            try
            {
                foreach (var file in Directory.EnumerateFiles(site, "*.txt").Order(StringComparer.Ordinal))
                    foreach (var line in File.ReadLines(file))
                    {
                        var parts = line.Split('\t');
                        if (parts[0].Trim().Length > 0)
                            entries.Add(new Entry(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : parts[0].Trim()));
                    }
            }
            catch { }
            return entries;
        }).ContinueWith(t =>
        {
            Loaded = t.Result;
            if (dispatcher == null) loaded(t.Result);
            else dispatcher.BeginInvoke(new Action(() => loaded(t.Result)));
        });
    }
}

/// <summary>What a path names on disk.</summary>
internal sealed class EntryKind
{
    public static readonly EntryKind Missing = new(), File = new(), Directory = new();

    private EntryKind() { }

    public static EntryKind Of(string path)
        => System.IO.Directory.Exists(path) ? Directory : System.IO.File.Exists(path) ? File : Missing;
}
