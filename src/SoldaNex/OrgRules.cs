using uniffi.quanotro_ffi;

namespace SoldaNex;

/// Pure membership logic — no UI.
internal static class OrgRules
{
    /// Display ladder, weakest → strongest.
    internal static readonly string[] Levels = { "none", "read", "add", "edit", "full" };

    /// Any maximal run of non-ASCII-alnum characters becomes one '-', the result is
    /// lowercased and has no leading or trailing '-'. Two phrases that normalize
    /// equal are treated as the same vault.
    public static string NormalizedPhrase(string raw)
    {
        var parts = new List<string>();
        var current = new System.Text.StringBuilder();

        foreach (char ch in raw.ToLowerInvariant())
        {
            if (ch < 128 && char.IsLetterOrDigit(ch))
            {
                current.Append(ch);
                continue;
            }
            if (current.Length > 0)
            {
                parts.Add(current.ToString());
                current.Clear();
            }
        }
        if (current.Length > 0) parts.Add(current.ToString());
        return string.Join("-", parts);
    }

    /// Sections first in the given order, then each one's descendants folder by folder —
    /// the tree flattened with a depth so it can be indented.
    public static List<FolderRow> FolderTree(
        IEnumerable<FolderMeta> sections,
        IEnumerable<FolderMeta> folders)
    {
        var children = folders
            .Where(f => f.kind != "section" || f.parentId != null)
            .GroupBy(f => f.parentId ?? "")
            .ToDictionary(g => g.Key, g => g.OrderBy(f => f.name.ToLowerInvariant(), StringComparer.Ordinal).ToList());

        var rows = new List<FolderRow>();
        var seen = new HashSet<string>();

        void Walk(string parent, int depth)
        {
            if (!children.TryGetValue(parent, out var kids)) return;
            foreach (var f in kids)
            {
                if (!seen.Add(f.id)) continue;
                rows.Add(new FolderRow(f.id, f.name, depth));
                Walk(f.id, depth + 1);
            }
        }

        foreach (var s in sections)
        {
            seen.Add(s.id);
            rows.Add(new FolderRow(s.id, s.name, 0));
            Walk(s.id, 1);
        }
        return rows;
    }

    public static Dictionary<string, string> ParentMap(IEnumerable<FolderMeta> folders) =>
        folders.Where(f => f.parentId != null)
               .GroupBy(f => f.id)
               .ToDictionary(g => g.Key, g => g.First().parentId!);

    /// The grant that applies to a folder, walking up through its parents.
    public static string EffectiveLevel(
        IEnumerable<SectionGrantFfi> grants,
        string defaultGrant,
        string folderId,
        IReadOnlyDictionary<string, string> parents)
    {
        var byFolder = new Dictionary<string, string>();
        foreach (var g in grants) byFolder[g.sectionId] = g.level;
        var seen = new HashSet<string>();
        for (string? id = folderId; id != null && seen.Add(id); id = parents.TryGetValue(id, out var p) ? p : null)
        {
            if (byFolder.TryGetValue(id, out var level)) return level == "write" ? "edit" : level;
        }
        return defaultGrant.Length > 0 ? defaultGrant : "none";
    }

    /// Shares whose normalized phrase is not empty and not yet registered here.
    public static List<OrgShare> MissingShares(OrgInfo info, ISet<string> registeredPhrases) =>
        info.Shares
            .Where(s =>
            {
                var n = NormalizedPhrase(s.Phrase);
                return n.Length > 0 && !registeredPhrases.Contains(n);
            })
            .ToList();

    /// Labels of org vaults with a phrase that is no longer in the shared set.
    public static List<string> Revoked(OrgInfo info, IEnumerable<(string Label, string Phrase)> orgVaults)
    {
        var shared = info.Shares.Select(s => NormalizedPhrase(s.Phrase)).ToHashSet();
        return orgVaults
            .Where(v => v.Phrase.Length > 0 && !shared.Contains(v.Phrase))
            .Select(v => v.Label)
            .ToList();
    }
}
