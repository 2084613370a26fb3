/*
 * Checks which security sheet an owner copy is shown next, how postponing hides a sheet, and what
 * step is taken for a removed space.
 */
using SoldaNex;
using uniffi.quanotro_ffi;
using Xunit;

public class SecurityRulesTests
{
    static PendingDeviceFfi Device(string id) => new(id, "a@x", "pc", "fp", true, false);

    [Fact]
    public void OwnerSheetsComeInOrderAndStayAwayOnlyWhilePostponedForTheSameState()
    {
        var all = new SpaceSecurity
        {
            IsOwnerCopy = true, OwnerKeyUnpublished = true, NeedsSpacePassword = true,
            PendingDevices = [Device("d2"), Device("d1")],
        };
        var postponed = new HashSet<string>();

        // A copy that is not the owner's gets no sheet at all.
        Assert.Null(SecurityRules.PickSheet(all with { IsOwnerCopy = false }, "v", postponed));
        // With every condition set, Review comes first, then SpacePassword, then PendingDevices,
        // each reached by postponing the one before it.
        Assert.Equal(SecuritySheetKind.Review, SecurityRules.PickSheet(all, "v", postponed));
        postponed.Add(SecurityRules.PostponeKey(SecuritySheetKind.Review, "v"));
        Assert.Equal(SecuritySheetKind.SpacePassword, SecurityRules.PickSheet(all, "v", postponed));
        postponed.Add(SecurityRules.PostponeKey(SecuritySheetKind.SpacePassword, "v"));
        Assert.Equal(SecuritySheetKind.PendingDevices, SecurityRules.PickSheet(all, "v", postponed));
        // The pending-devices key is made from the device set, listed here in another order, and
        // that key hides the sheet.
        postponed.Add(SecurityRules.PostponeKey(SecuritySheetKind.PendingDevices, "v", [Device("d1"), Device("d2")]));
        Assert.Null(SecurityRules.PickSheet(all, "v", postponed));
        // A newly pending device brings the sheet back; so does another space.
        Assert.Equal(SecuritySheetKind.PendingDevices,
            SecurityRules.PickSheet(all with { PendingDevices = [Device("d1"), Device("d2"), Device("d3")] }, "v", postponed));
        Assert.Equal(SecuritySheetKind.Review, SecurityRules.PickSheet(all, "w", postponed));
    }

    [Fact]
    public void ARemovedSpaceIsCleanedRetiredOrNoticedByHowTheRemovalWasVerified()
    {
        // A null first argument picks its step from the verification: "verified" cleans up and
        // "tofu" retires the copy. An empty one does nothing, and "removed" gives a notice or a
        // retirement depending on the flag.
        Assert.Equal(RemovedStep.CleanUp, SecurityRules.RemovedVaultStep(null, false, "verified"));
        Assert.Equal(RemovedStep.RetireCopy, SecurityRules.RemovedVaultStep(null, false, "tofu"));
        Assert.Equal(RemovedStep.Nothing, SecurityRules.RemovedVaultStep("", true));
        Assert.Equal(RemovedStep.Notice, SecurityRules.RemovedVaultStep("removed", false));
        Assert.Equal(RemovedStep.RetireCopy, SecurityRules.RemovedVaultStep("removed", true));
    }
}
