/*
 * Checks the sidebar ordering helpers: merging folder and note orders, expanding note rows,
 * walking parent chains, and keys that carry an id.
 */
using SoldaNex;
using Xunit;

public class SidebarOrderTests
{
    const long B = SidebarOrder.MixedOrderBase;

    [Fact]
    public void MixedOrdersSortFoldersAndNotesTogetherAheadOfLegacyOnes()
    {
        // Here true marks a folder. Mixed orders sort first by value: note B, folder B+1, then
        // folder and note both at B+5, with the folder first on the tie. Legacy ones follow in
        // list order, folders before notes.
        var merged = SidebarOrder.Merge([B + 5, 3, B + 1, 1], [B + 5, 9, B]);

        Assert.Equal([(false, 2), (true, 2), (true, 0), (false, 0), (true, 1), (true, 3), (false, 1)], merged);
    }

    [Fact]
    public void RowsOpenOnlyExpandedItemsOnceEachAndParentChainsStopAtALoop()
    {
        var children = new Dictionary<string, List<string>>
        {
            ["root"] = ["a", "b"], ["a"] = ["a1", "root"], ["b"] = ["b1"],
        };

        // The root sits at depth 1. Expanded a shows a1, while its link back to root is skipped
        // because root was already shown. b is not expanded, so b1 is hidden.
        var rows = SidebarOrder.NoteSubtree("root", 1, children, new HashSet<string> { "root", "a" });

        Assert.Equal([("root", 1, null), ("a", 2, "root"), ("a1", 3, "a"), ("b", 2, "root")], rows);
        // The chain from c is p then r, and it stops when r points back to c. It is returned from
        // the top down.
        Assert.Equal(["r", "p"], SidebarOrder.ParentChain("c", new Dictionary<string, string> { ["c"] = "p", ["p"] = "r", ["r"] = "c" }));
        // An id containing a colon comes back intact from a key, and a string that is not a key is
        // returned unchanged.
        Assert.Equal("id:1", SidebarOrder.IdOf(SidebarOrder.Key(false, "id:1")));
        Assert.Equal("plain", SidebarOrder.IdOf("plain"));
    }
}
