/*
 * Tests BackupRules: which spaces a backup tick writes, the text of a space's status row and
 * detail line, size formatting, device folder labels, restored folder names and the restore
 * summary. Status and Prefs build FFI records with defaults, and T stands in for the message
 * catalogue, so each output shows its key and filled placeholders. Seoul is a fixed +9 zone, so
 * the 1970 timestamps render at 09:00.
 */
using SoldaNex;
using uniffi.quanotro_ffi;
using Xunit;

public class BackupRulesTests
{
    const long Day = 24L * 60 * 60 * 1000;
    /// <summary>
    /// A custom zone with no adjustment rules keeps one offset all year, which makes the expected
    /// local dates exact.
    /// </summary>
    static readonly TimeZoneInfo Seoul = TimeZoneInfo.CreateCustomTimeZone("kst", TimeSpan.FromHours(9), "kst", "kst");

    /// <summary>
    /// Named arguments are mapped onto the record's positional order, and the fourth slot is always
    /// 0 here.
    /// </summary>
    static BackupSpaceStatusFfi Status(string id, bool due = true, string? scopeError = null, long lastSuccessMs = 0,
        string? lastError = null, uint missing = 0, ulong bytes = 0, bool skippedLocked = false, bool warn = false) =>
        new(id, lastSuccessMs, lastError, 0, missing, bytes, skippedLocked, due, warn, scopeError);

    /// <summary>
    /// Only enabled and enabledAt vary; the folder and the other values are fixed.
    /// </summary>
    static BackupPrefsFfi Prefs(bool enabled = true, long enabledAt = 0) => new(enabled, "/b", 30, enabledAt, 0, "");

    // Templates stand in for the catalogue: each key shows its name and the placeholders it fills.
    static string T(string key) => key switch
    {
        "backup.row_failing" => "failing {days}d: {error}",
        "backup.row_error" => "error: {error}",
        "backup.row_last" => "last {when} ({size})",
        "backup.row_missing" => "{count} missing",
        "backup.row_next" => "next {when}",
        "backup.restore_unknown_space" => "space {id}",
        "backup.restore_default_name" => "{name} ({date})",
        "snapshot.restore_done_spaces" => "{count} spaces",
        "snapshot.restore_stopped" => "stopped: {error}",
        "snapshot.restore_unfinished" => "unfinished: {path}",
        "snapshot.restore_done_old_folder" => "{name} old: {path}",
        "snapshot.restore_done_skipped" => "{name} skipped {count}",
        _ => key,
    };

    [Fact]
    public void PlanWritesNothingWhileTheTickIsBlocked()
    {
        // One due, unlocked space: anything that empties the plan must come from the tick.
        var due = new[] { Status("a") };
        var unlocked = new HashSet<string> { "a" };
        var ok = new BackupTick(true, true, false, false, false, 0);
        // Each case breaks one condition, and 119 idle seconds while the app is active still
        // blocks.
        foreach (var tick in new[]
        {
            ok with { Enabled = false }, ok with { FolderOk = false }, ok with { Busy = true },
            ok with { BatterySaver = true }, ok with { AppActive = true, IdleSeconds = 119 },
        })
        {
            var (write, missing) = BackupRules.Plan(tick, due, unlocked);
            Assert.Empty(write);
            Assert.Empty(missing);
        }
    }

    [Fact]
    public void PlanWritesDueUnlockedSpacesAndReportsDueLockedOnes()
    {
        // open is due and unlocked, locked is due but not unlocked, fresh is not due, and outside
        // has a scope error.
        var statuses = new[]
        {
            Status("open"), Status("locked"), Status("fresh", due: false),
            Status("outside", scopeError: "error.backup_scope"),
        };
        var unlocked = new HashSet<string> { "open", "fresh", "outside" };

        // An app in use goes on once the user has been idle for the full two minutes.
        var (write, missing) = BackupRules.Plan(new BackupTick(true, true, false, false, true, 120), statuses, unlocked);

        // Only open is written, locked is reported as missing, and the not-due and out-of-scope
        // spaces appear in neither list.
        Assert.Equal(["open"], write);
        Assert.Equal(["locked"], missing);
    }

    [Fact]
    public void RowStatusTakesTheFirstMatchingStateInPriorityOrder()
    {
        // Now is day 10.5 and backups were enabled on day 2, which the failing rows below count
        // from.
        var now = 10 * Day + Day / 2;
        var prefs = Prefs(enabledAt: 2 * Day);
        // A scope error outranks everything, shown as its own key even with skippedLocked set.
        Assert.Equal("error.scope", BackupRules.RowStatus(Status("a", scopeError: "error.scope", skippedLocked: true), prefs, true, now, Seoul, T));
        // The fourth argument set to true shows running ahead of the locked and warning states,
        // and with false the locked state comes next.
        Assert.Equal("backup.running", BackupRules.RowStatus(Status("a", skippedLocked: true, warn: true), prefs, true, now, Seoul, T));
        Assert.Equal("backup.row_locked", BackupRules.RowStatus(Status("a", skippedLocked: true, warn: true), prefs, false, now, Seoul, T));
        // Days count from the later of the last copy and enabling; no recorded error names the missing folder.
        Assert.Equal("⚠ failing 8d: error.backup_dest_missing", BackupRules.RowStatus(Status("a", warn: true, lastSuccessMs: Day), prefs, false, now, Seoul, T));
        // Whole days are counted: from day 2 to 10.5 gives 8 above, and from day 7 to 10.5 gives 3
        // here.
        Assert.Equal("⚠ failing 3d: error.io", BackupRules.RowStatus(Status("a", warn: true, lastSuccessMs: 7 * Day, lastError: "error.io"), prefs, false, now, Seoul, T));
        // A recorded error without warn shows as a plain error row, with no days and no ⚠.
        Assert.Equal("error: error.io", BackupRules.RowStatus(Status("a", lastError: "error.io", lastSuccessMs: Day), prefs, false, now, Seoul, T));
        // Day 1 is 1970-01-02 09:00 in Seoul, and 1_536_000 bytes read as 1.5 MB in decimal units.
        Assert.Equal("last 1970-01-02 09:00 (1.5 MB)", BackupRules.RowStatus(Status("a", lastSuccessMs: Day, bytes: 1_536_000), prefs, false, now, Seoul, T));
        Assert.Equal("backup.row_never", BackupRules.RowStatus(Status("a"), prefs, false, now, Seoul, T));
        // Only the warn flag makes the row an error; a lastError alone does not.
        Assert.True(BackupRules.RowIsError(Status("a", warn: true)));
        Assert.False(BackupRules.RowIsError(Status("a", lastError: "error.io")));
    }

    [Fact]
    public void RowDetailNamesMissingCopiesAndTheNextCopyOnlyWhenTheyApply()
    {
        // A due space with missing copies joins the missing count and the soon note with " · ".
        Assert.Equal("2 missing · backup.row_next_soon", BackupRules.RowDetail(Status("a", missing: 2), Prefs(), Seoul, T));
        // A space that is not due names its next copy, here one day after the day-1 success.
        Assert.Equal("next 1970-01-03 09:00", BackupRules.RowDetail(Status("a", due: false, lastSuccessMs: Day), Prefs(), Seoul, T));
        // The detail line is null when backups are off or the space is out of scope.
        Assert.Null(BackupRules.RowDetail(Status("a"), Prefs(enabled: false), Seoul, T));
        Assert.Null(BackupRules.RowDetail(Status("a", scopeError: "error.scope"), Prefs(), Seoul, T));
    }

    [Fact]
    public void FormatSizeUsesDecimalUnitsWithOneDecimal()
    {
        // Below 1000 stays in bytes, a whole 2.0 drops its decimal, 1.234 GB shows as 1.2, and TB
        // is the top unit, so 5e15 bytes reads 5000 TB.
        Assert.Equal("999 B", BackupRules.FormatSize(999));
        Assert.Equal("2 MB", BackupRules.FormatSize(2_000_000));
        Assert.Equal("1.2 GB", BackupRules.FormatSize(1_234_567_890));
        Assert.Equal("5000 TB", BackupRules.FormatSize(5_000_000_000_000_000));
    }

    [Fact]
    public void DeviceFoldersDropTheirHexMarkAndGetAHeadingUnlessTheyAreThisDevicesOnlyFolder()
    {
        // A trailing dash plus eight hex digits in any case is removed.
        Assert.Equal("laptop", BackupRules.DeviceLabel("laptop-1A2b3C4d"));
        // A suffix too short, one holding a non-hex x, or a name with nothing before the dash is
        // left as it stands.
        Assert.Equal("laptop-12", BackupRules.DeviceLabel("laptop-12"));
        Assert.Equal("my-pc-x1a2b3c4", BackupRules.DeviceLabel("my-pc-x1a2b3c4"));
        Assert.Equal("-1a2b3c4d", BackupRules.DeviceLabel("-1a2b3c4d"));

        // A folder named for another device gets a heading, a device with a second folder of its
        // own shows both, and a repeated single folder still counts as its only one.
        Assert.True(BackupRules.ShowsDevice("desk-00000001", "pc", ["desk-00000001"]));
        Assert.False(BackupRules.ShowsDevice("pc-00000001", "pc", ["pc-00000001", "pc-00000001", "desk-00000002"]));
        Assert.True(BackupRules.ShowsDevice("pc-00000001", "pc", ["pc-00000001", "pc-00000002"]));
    }

    [Fact]
    public void RestoredSpaceGetsAFreeFolderNameAndIsNamedAfterThePointsDay()
    {
        // Taken names match without regard to case, so "notes" and "NOTES 2" push the name to
        // "Notes 3".
        Assert.Equal("Notes 3", BackupRules.UniqueFolderName("Notes", new HashSet<string> { "notes", "NOTES 2" }));
        // The plain name is used when it is free, even if a numbered one is taken.
        Assert.Equal("Notes", BackupRules.UniqueFolderName("Notes", new HashSet<string> { "Notes 2" }));

        // 2024-12-31 20:00 UTC is already 2025-01-01 in Seoul.
        long point = new DateTimeOffset(2024, 12, 31, 20, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
        Assert.Equal("Work (2025-01-01)", BackupRules.DefaultRestoreName("Work", "0123456789ab", point, Seoul, T));
        // A blank name falls back to the unknown-space text with the id's first eight characters,
        // and in UTC the same moment is still 2024-12-31.
        Assert.Equal("space 01234567 (2024-12-31)", BackupRules.DefaultRestoreName("  ", "0123456789ab", point, TimeZoneInfo.Utc, T));
    }

    [Fact]
    public void RestoreSummaryListsEveryOutcomeInOrder()
    {
        var r = new SnapshotRestoredFfi(
            [
                new RestoredSpaceFfi("v1", "/a", "/a.old", null, 3, 0),
                new RestoredSpaceFfi("v2abcdefgh", "/b", null, null, 2, 4),
            ],
            true, "error.io", "/c", "v3", null!);

        // v2abcdefgh maps to an empty name, so its line shows the fallback built from the first
        // eight characters of its id.
        var lines = BackupRules.RestoreSummary(r, new Dictionary<string, string> { ["v1"] = "Work", ["v2abcdefgh"] = "" }, T);

        // The lines follow a fixed order: the count, the stop error, the unfinished path, the
        // login and password notes, one line per space for an old folder or skipped items, then
        // sync. v1 skipped nothing and v2 has no old folder, so each gives one line.
        Assert.Equal(
        [
            "2 spaces", "stopped: error.io", "unfinished: /c", "snapshot.restore_done_login",
            "snapshot.restore_done_password", "Work old: /a.old", "space v2abcdef skipped 4",
            "snapshot.restore_done_sync",
        ], lines);
        // An empty result still reports its count, adds the no-settings line and drops the rest.
        Assert.Equal(["0 spaces", "snapshot.restore_done_no_settings"],
            BackupRules.RestoreSummary(new SnapshotRestoredFfi([], false, null!, null!, null!, null!), new Dictionary<string, string>(), T));
    }
}
