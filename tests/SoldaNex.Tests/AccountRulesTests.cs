using SoldaNex;
using Xunit;

public class AccountRulesTests
{
    [Fact]
    public void SpacesChangeWhenTheirAccountIsAddedDroppedOrSwapped()
    {
        var before = new Dictionary<string, string> { ["same"] = "a@x", ["swap"] = "a@x", ["gone"] = "a@x", ["blank"] = "" };
        var after = new Dictionary<string, string> { ["same"] = "a@x", ["swap"] = "b@x", ["new"] = "b@x" };

        var changed = AccountRules.SpacesWhoseAccountChanged(before, after);

        // An id listed with "" counts as not tagged, the same as one not listed.
        Assert.Equal(new HashSet<string> { "swap", "gone", "new" }, changed);
    }
}
