using System.Globalization;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// Pure helpers for the global search: query building, folder scoping, date windows and
/// folder-name matching.
/// </summary>
internal static class SearchFiltering
{
    /// <summary>
    /// Raw search text → an FTS5 query: split on whitespace, strip double quotes, quote each
    /// term and append `*` (prefix match). <see cref="SearchField.TitleOnly"/> wraps the terms
    /// in FTS5's per-column filter, `title:(...)`.
    /// </summary>
    internal static string FtsQuery(string raw, SearchField field)
    {
        List<string> tokens = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
            .Select(t => t.Replace("\"", ""))
            .Where(t => t.Length > 0)
            .Select(t => "\"" + t + "\"*")
            .ToList();
        if (tokens.Count == 0)
        {
            return "";
        }
        string body = string.Join(" ", tokens);
        return field == SearchField.TitleOnly ? "title:(" + body + ")" : body;
    }

    /// <summary>
    /// `id` plus all of its descendants (every id reachable via `parentId`) — used for
    /// filtering search hits and for scoping matching folders.
    /// </summary>
    internal static HashSet<string> FolderAndDescendants(IEnumerable<FolderMeta> folders, string id)
    {
        Dictionary<string, List<string>> byParent = new();
        foreach (FolderMeta f in folders)
        {
            string key = f.parentId ?? "";
            if (!byParent.TryGetValue(key, out List<string>? list))
            {
                byParent[key] = list = new List<string>();
            }
            list.Add(f.id);
        }

        HashSet<string> result = new() { id };
        Stack<string> stack = new();
        stack.Push(id);
        while (stack.Count > 0)
        {
            string currentId = stack.Pop();
            if (!byParent.TryGetValue(currentId, out List<string>? children))
            {
                continue;
            }
            foreach (string childId in children)
            {
                if (result.Add(childId))
                {
                    stack.Push(childId);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Keeps the hits inside the folder scope (the folder and its descendants) and inside the
    /// date window. `folders` is the whole library's (for the descendant lookup).
    /// </summary>
    internal static List<DocMeta> Filter(IEnumerable<DocMeta> hits, SearchFilters filters, IReadOnlyList<FolderMeta> folders)
    {
        IEnumerable<DocMeta> query = hits;
        if (filters.FolderId is string folderId)
        {
            HashSet<string> inScope = FolderAndDescendants(folders, folderId);
            query = query.Where(d => d.folderId is { } parent && inScope.Contains(parent));
        }
        (long from, long to) = Window(filters);
        if (filters.DateMode != SearchDateMode.Any)
        {
            query = query.Where(d => d.updatedAt >= from && d.updatedAt <= to);
        }
        return query.ToList();
    }

    /// <summary>
    /// Millisecond epoch bounds for the date filter, both inclusive: from the start of the
    /// "from" day to the last millisecond of the "to" day, by local clock.
    /// </summary>
    internal static (long From, long To) Window(SearchFilters filters)
    {
        switch (filters.DateMode)
        {
            case SearchDateMode.On:
                return (StartOfDayMs(filters.From), EndOfDayMs(filters.From));
            case SearchDateMode.Between:
                DateTime lo = filters.From, hi = filters.To;
                if (hi < lo)
                {
                    (lo, hi) = (hi, lo);
                }
                return (StartOfDayMs(lo), EndOfDayMs(hi));
            default:
                return (long.MinValue, long.MaxValue);
        }
    }

    private static long StartOfDayMs(DateTime day) =>
        new DateTimeOffset(day.Date, TimeZoneInfo.Local.GetUtcOffset(day.Date)).ToUnixTimeMilliseconds();

    private static long EndOfDayMs(DateTime day) => StartOfDayMs(day.AddDays(1)) - 1;

    /// <summary>
    /// Folders whose names match the query within the folder scope (empty query → none):
    /// exact > prefix > contains, then natural name order; case- and accent-insensitive.
    /// </summary>
    internal static List<FolderMeta> MatchingFolders(IReadOnlyList<FolderMeta> folders, string query, SearchFilters filters, int limit = 5)
    {
        string raw = query.Trim();
        if (raw.Length == 0)
        {
            return new List<FolderMeta>();
        }
        HashSet<string>? scope = filters.FolderId is string id ? FolderAndDescendants(folders, id) : null;
        return folders
            .Where(f => scope is null || scope.Contains(f.id))
            .Select(f => (f, rank: Rank(f.name, raw)))
            .Where(x => x.rank >= 0)
            .OrderBy(x => x.rank)
            .ThenBy(x => x.f.name, NaturalComparer.Instance)
            .Take(limit)
            .Select(x => x.f)
            .ToList();
    }

    /// <summary>
    /// 0 exact, 1 prefix, 2 contains, -1 miss — culture-aware comparisons, case- and
    /// accent-insensitive.
    /// </summary>
    private static int Rank(string name, string query)
    {
        const CompareOptions options = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace;
        CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
        if (compare.Compare(name, query, options) == 0)
        {
            return 0;
        }
        if (compare.IsPrefix(name, query, options))
        {
            return 1;
        }
        if (compare.IndexOf(name, query, options) >= 0)
        {
            return 2;
        }
        return -1;
    }
}
