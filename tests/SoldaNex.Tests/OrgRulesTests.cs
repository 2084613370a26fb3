/*
 * Checks OrgRules helpers without the native core: phrase normalization, the section and folder
 * tree with depths, access levels inherited through a parent map, and how an org's shares are
 * reconciled with local vaults. Folder builds a FolderMeta with only the id, parent, name and kind
 * set.
 */
using SoldaNex;
using uniffi.quanotro_ffi;
using Xunit;

public class OrgRulesTests
{
    static FolderMeta Folder(string id, string? parent, string name, string kind = "folder") =>
        new(id, parent, name, "", "", kind, 0, 0, 0);

    [Fact]
    public void PhrasesNormalizeToLowercaseAsciiWordsJoinedByDashes()
    {
        // Runs of characters that are not ASCII letters or digits become one dash, outer ones are
        // trimmed and the rest is lowercased. The é is dropped, which gives "caf". Punctuation
        // alone gives an empty string.
        Assert.Equal("apple-banana-cherry-42", OrgRules.NormalizedPhrase("  Apple, banana!!  CHERRY 42 "));
        Assert.Equal("caf-au-lait", OrgRules.NormalizedPhrase("Café au\tlait"));
        Assert.Equal("", OrgRules.NormalizedPhrase(" — !! "));
    }

    [Fact]
    public void FolderTreeListsSectionsInOrderWithTheirSubfoldersSortedAndIndented()
    {
        var sections = new[] { Folder("s2", null, "Zeta", "section"), Folder("s1", null, "Alpha", "section") };
        var folders = new[]
        {
            sections[0], sections[1],
            Folder("b", "s2", "beta"), Folder("a", "s2", "Alpha"), Folder("a1", "a", "deep"),
            Folder("c", "s1", "child"),
            // A cycle below a section ends where it meets a folder already listed.
            Folder("x", "y", "x"), Folder("y", "x", "y"), Folder("x", "c", "x"),
        };

        // Sections keep the order they are given, so Zeta comes before Alpha. Subfolders are
        // sorted by name: under s2, Alpha with its child deep comes before beta. Under s1, x comes
        // at depth 2 and y at depth 3, and the walk stops when y's child x has already been
        // listed.
        var rows = OrgRules.FolderTree(sections, folders).Select(r => (r.Id, r.Depth));

        Assert.Equal([("s2", 0), ("a", 1), ("a1", 2), ("b", 1), ("s1", 0), ("c", 1), ("x", 2), ("y", 3)], rows);
    }

    [Fact]
    public void EffectiveLevelIsTheNearestGrantUpTheTreeOrTheDefault()
    {
        var folders = new[] { Folder("s", null, "S", "section"), Folder("f", "s", "F"), Folder("g", "f", "G"), Folder("h", "s", "H") };
        var parents = OrgRules.ParentMap(folders);
        SectionGrantFfi[] grants = [new("s", "read"), new("f", "write")];

        // Walking up from g: f has a grant and its "write" gives "edit". h has none, so it
        // inherits "read" from s. With no grants the default is used, and an empty default gives
        // "none".
        Assert.Equal("edit", OrgRules.EffectiveLevel(grants, "full", "g", parents));
        Assert.Equal("read", OrgRules.EffectiveLevel(grants, "full", "h", parents));
        Assert.Equal("add", OrgRules.EffectiveLevel([], "add", "g", parents));
        Assert.Equal("none", OrgRules.EffectiveLevel([], "", "g", parents));
        // A parent loop ends at the first folder seen twice.
        var loop = new Dictionary<string, string> { ["p"] = "q", ["q"] = "p" };
        // The walk p, q, p stops at the repeat without reaching any grant, so the default applies.
        Assert.Equal("none", OrgRules.EffectiveLevel([new("z", "full")], "", "p", loop));
    }

    [Fact]
    public void ReconcileJoinsSharesNotHereAndRemovesOrgVaultsNoLongerShared()
    {
        var info = OrgInfo.Parse("""
            {"v":1,"role":"member","shares":[
              {"vault_id":"1","name":"Team","phrase":"Red Fox, Blue Sky"},
              {"vault_id":"2","name":"Docs","phrase":"green-tree"},
              {"vault_id":"3","name":"Blank","phrase":" !! "}]}
            """)!;

        // A share is missing when its normalized phrase is not held locally. green-tree is held. "
        // !! " normalizes to an empty string and is not reported.
        var missing = OrgRules.MissingShares(info, new HashSet<string> { "green-tree" });
        // Org vaults come with their phrases already normalized; an unreadable one has "".
        var revoked = OrgRules.Revoked(info, [("Team", "red-fox-blue-sky"), ("Old", "gone-away"), ("Unread", "")]);

        Assert.Equal(["1"], missing.Select(s => s.VaultId));
        Assert.Equal(["Old"], revoked);
    }
}
