namespace SoldaNex;

/// <summary>
/// Which spaces are in their first sync: a space counts from its first busy report until a sync
/// completes for it. The activity bar asks it whether to show the "first sync" wording.
/// </summary>
internal sealed class FirstSync
{
    private readonly HashSet<string> _first = new();

    /// <summary>A sync for <paramref name="id"/> is busy; it is a first one while none ever completed.</summary>
    public bool Busy(string id, Func<bool> everCompleted)
    {
        if (!everCompleted()) _first.Add(id);
        return _first.Contains(id);
    }

    /// <summary>Data moved for <paramref name="id"/>; true while that space is still in its first sync.</summary>
    public bool Moved(string id, Func<bool> everCompleted)
    {
        if (everCompleted()) _first.Remove(id);
        return _first.Contains(id);
    }

    /// <summary>Drops the spaces whose sync has now completed; true when none is left in a first sync.</summary>
    public bool End(Func<string, bool> completed)
    {
        _first.RemoveWhere(id => completed(id));
        return _first.Count == 0;
    }
}
