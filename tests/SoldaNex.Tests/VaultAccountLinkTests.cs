/*
 * Parses the core's account state: "linked:<account>" and "none" read as linked and none, while ""
 * and a capitalised "Linked:" read as unset. The picker then shows the linked account, nothing for
 * none, or the given default when unset.
 */
using SoldaNex;
using Xunit;

public class VaultAccountLinkTests
{
    [Fact]
    public void TheCoresAccountStateDecidesWhatThePickerShows()
    {
        var linked = VaultAccountLink.Parse("linked:ann@example.com");
        var none = VaultAccountLink.Parse("none");
        var unset = VaultAccountLink.Parse("");

        Assert.Equal(new VaultAccountLink("linked", "ann@example.com"), linked);
        Assert.Equal("none", none.Kind);
        Assert.Equal("unset", unset.Kind);
        Assert.Equal("unset", VaultAccountLink.Parse("Linked:ann@example.com").Kind);

        Assert.Equal("ann@example.com", linked.PickerSelection("def@example.com"));
        Assert.Equal("", none.PickerSelection("def@example.com"));
        Assert.Equal("def@example.com", unset.PickerSelection("def@example.com"));
    }
}
