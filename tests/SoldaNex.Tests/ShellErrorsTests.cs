/*
 * Checks that ShellErrors.Text shows a JoinFailed exception's message on its own.
 */
using SoldaNex;
using uniffi.quanotro_ffi;
using Xunit;

public class ShellErrorsTests
{
    [Fact]
    public void JoinFailedShowsItsMessageNotTheFieldDump()
    {
        var text = ShellErrors.Text(new ShellStrings(), new QuanotroException.JoinFailed("no peer reachable"));
        Assert.Equal("no peer reachable", text);
    }
}
