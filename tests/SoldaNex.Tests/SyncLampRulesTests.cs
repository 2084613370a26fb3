/*
 * Walks SyncLampRules.SyncLampFor through its cases in the order the lamp is decided: locked or
 * both paths off, a start error, device states, then the internet path for an idle space.
 */
using SoldaNex;
using Xunit;

public class SyncLampRulesTests
{
    /// <summary>
    /// Defaults describe an unlocked, idle space with both paths on and no devices, so each case
    /// sets only what it tests.
    /// </summary>
    static SyncLamp Lamp(bool unlocked = true, bool lan = true, bool wan = true, bool starting = false,
        string status = "idle", string wanStatus = "", string host = "", params string[] devices) =>
        SyncLampRules.SyncLampFor(unlocked, lan, wan, starting, status, wanStatus, host, devices);

    [Fact]
    public void LockedOrBothPathsOffIsOff()
    {
        Assert.Equal(SyncLamp.OffOrError, Lamp(unlocked: false));
        Assert.Equal(SyncLamp.OffOrError, Lamp(lan: false, wan: false));
    }

    [Fact]
    public void StartErrorIsPreparingOnlyWhileStarting()
    {
        // A start error counts as Preparing only while starting is true.
        Assert.Equal(SyncLamp.OffOrError, Lamp(status: "off:no-peers"));
        Assert.Equal(SyncLamp.Preparing, Lamp(status: "start-error: x", starting: true));
    }

    [Fact]
    public void SyncingAndSyncedDevicesDecideBeforeTheInternetPath()
    {
        Assert.Equal(SyncLamp.Syncing, Lamp(devices: "syncing"));
        Assert.Equal(SyncLamp.Idle, Lamp(wanStatus: "server-unreachable", devices: "synced"));
    }

    [Fact]
    public void InternetPathDecidesAnIdleSpace()
    {
        Assert.Equal(SyncLamp.Idle, Lamp(wan: false));
        Assert.Equal(SyncLamp.OffOrError, Lamp(wanStatus: "server-unreachable"));
        Assert.Equal(SyncLamp.OffOrError, Lamp(host: "double-nat"));
        Assert.Equal(SyncLamp.Idle, Lamp(host: "mapped"));
        // With every default (internet on, no status from it, host unknown) the lamp reads
        // Preparing.
        Assert.Equal(SyncLamp.Preparing, Lamp());
    }
}
