namespace SoldaNex;

/// <summary>
/// Decisions about account membership of spaces: an id entering the tagged list is a tag/re-tag;
/// an id leaving it is a removal.
/// </summary>
internal static class AccountRules
{
    /// <summary>Spaces whose account membership differs between the two ag lists — change events raise.</summary>
    public static HashSet<string> SpacesWhoseAccountChanged(
        IReadOnlyDictionary<string, string> before, IReadOnlyDictionary<string, string> after)
    {
        var ids = new HashSet<string>(before.Keys);
        ids.UnionWith(after.Keys);
        ids.RemoveWhere(id => (before.TryGetValue(id, out var a) ? a : "") == (after.TryGetValue(id, out var b) ? b : ""));
        return ids;
    }

    /// <summary>Whether a removal of this kind asks first: every kind but
    /// <see cref="SpaceRemovalKind.OrgRemoved"/> does.</summary>
    public static bool Asks(SpaceRemovalKind kind) => kind is not SpaceRemovalKind.OrgRemoved;
}
