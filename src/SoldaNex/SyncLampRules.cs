using System;
using System.Collections.Generic;
using System.Linq;

namespace SoldaNex;

internal static class SyncLampRules {
    internal static SyncLamp SyncLampFor(
        bool unlocked,
        bool lanOn,
        bool wanOn,
        bool starting,
        string status,
        string wanStatus,
        string hostStatus,
        IReadOnlyList<string> deviceStates
    ) {
        if (!unlocked || (!lanOn && !wanOn))
            return SyncLamp.OffOrError;
        if (status.StartsWith("start-error", StringComparison.Ordinal) ||
            status.StartsWith("off:", StringComparison.Ordinal) ||
            status == "local-network-denied" ||
            status == "firewall-suspected")
            return starting ? SyncLamp.Preparing : SyncLamp.OffOrError;

        // While starting, or before any status is known, the lamp shows preparing.
        if (starting || status.Length == 0)
            return SyncLamp.Preparing;

        if (status == "syncing" || deviceStates.Contains("syncing"))
            return SyncLamp.Syncing;
        if (deviceStates.Contains("synced"))
            return SyncLamp.Idle;
        // A LAN-only space has no internet path to judge, and an idle one is
        // healthy.
        if (!wanOn)
            return SyncLamp.Idle;

        return wanStatus switch {
            "direct" or "relayed" => SyncLamp.Idle,
            "server-unreachable" => SyncLamp.OffOrError,
            _ => hostStatus switch {
                "mapped" => SyncLamp.Idle,
                // NAT behavior is not something the client can fix, so it stays
                // an error steady state.
                "no-upnp" or "double-nat" => SyncLamp.OffOrError,
                _ => SyncLamp.Preparing,
            },
        };
    }
}
