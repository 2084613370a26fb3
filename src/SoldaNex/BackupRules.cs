/*
 * Holds the pure rules behind backup scheduling and display. Plan takes a BackupTick view of the
 * app's state and the per-space statuses from the FFI layer, then chooses which spaces to copy now
 * and which are due but locked. The other methods turn statuses, prefs and restore results into
 * localized lines: they look up catalogue keys through the t function and fill the {name}
 * placeholders with Fill. Times are Unix milliseconds converted through the given time zone, and
 * the folder test is passed in, so every result depends only on the arguments.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// Every backup rule the shell uses, in forms a window does not have to explain:
/// what a tick decides to write, the idle test, and the words every surface speaks.
internal readonly record struct BackupTick(
    bool Enabled,
    bool FolderOk,
    bool Busy,
    bool BatterySaver,
    bool AppActive,
    double IdleSeconds);

internal static class BackupRules
{
    /// A space must be quiet this long before the app copies it while the app is in use.
    internal const double IdleSeconds = 120;

    /// The first looks right after startup has caught up; after that, on this cadence.
    internal const int FirstLookSeconds = 120;
    internal const int LookEverySeconds = 600;

    /// Milliseconds in a day.
    private const long DayMs = 24L * 60 * 60 * 1000;

    /// What a tick decides: due spaces to write now, and due spaces that are locked.
    internal static (List<string> Write, List<string> Missing) Plan(
        BackupTick t,
        IReadOnlyList<BackupSpaceStatusFfi> statuses,
        ISet<string> unlocked)
    {
        // Both lists are returned even when the tick stops early, so callers always get lists and
        // never null.
        var write = new List<string>();
        var missing = new List<string>();
        // Any one of these conditions blocks the whole tick, so no space is reported as missing
        // either.
        if (!t.Enabled || !t.FolderOk || t.Busy || t.BatterySaver)
            return (write, missing);
        // While the app is in use, copying waits for 120 idle seconds, and when the app is not
        // active the idle time is ignored. For example, active with 90 s idle returns nothing,
        // while inactive with 0 s goes on.
        if (t.AppActive && t.IdleSeconds < IdleSeconds) return (write, missing);
        foreach (var st in statuses)
            if (st.due && st.scopeError == null)
                (unlocked.Contains(st.vaultId) ? write : missing).Add(st.vaultId);
        return (write, missing);
    }

    /// Fills a word template. Templated rather than concatenated: the catalogue is the
    /// only place a translation lives, and word order differs between languages.
    internal static string Fill(string template, params (string Name, string Value)[] values)
    {
        // Each pair replaces every occurrence of its placeholder, and a placeholder with no pair
        // stays literal. For example, Fill("{name} ({date})", ("name","A"), ("date","x")) gives "A
        // (x)".
        foreach (var (name, value) in values)
            template = template.Replace("{" + name + "}", value);
        return template;
    }

    /// One space's status line, in the words the window uses.
    internal static string RowStatus(
        BackupSpaceStatusFfi st, BackupPrefsFfi prefs, bool running,
        long nowMs, TimeZoneInfo tz, Func<string, string> t)
    {
        // The order sets the priority: scope error, then running, locked, warning, error, last
        // success, and never. The scope error is itself used as a catalogue key.
        if (st.scopeError is { } scope) return t(scope);
        if (running) return t("backup.running");
        if (st.skippedLocked) return t("backup.row_locked");
        if (st.warn)
        {
            // Days are counted from the later of the last success and the time backups were
            // enabled, so a space that was never copied counts from enabling. Integer division
            // floors the count, so 3.5 days shows 3, and a negative gap clamps to 0.
            var last = Math.Max(st.lastSuccessMs, prefs.enabledAt);
            var days = Math.Max(0, (nowMs - last) / DayMs);
            // Without a recorded error, the warning names the missing-destination key.
            return $"⚠ {Fill(t("backup.row_failing"), ("days", days.ToString(CultureInfo.InvariantCulture)), ("error", t(st.lastError ?? "error.backup_dest_missing")))}";
        }
        if (st.lastError is { } e)
            return Fill(t("backup.row_error"), ("error", t(e)));
        // A zero lastSuccessMs means the space has never been copied.
        if (st.lastSuccessMs > 0)
            return Fill(t("backup.row_last"),
                ("when", FormatWhen(st.lastSuccessMs, tz)),
                ("size", FormatSize(st.bytesUsed)));
        return t("backup.row_never");
    }

    /// Whether the row's first line is shown in the red used for problems.
    internal static bool RowIsError(BackupSpaceStatusFfi st) =>
        st.scopeError != null || st.warn;

    /// The row's second line: missing copies and when the next copy is due.
    internal static string? RowDetail(
        BackupSpaceStatusFfi st, BackupPrefsFfi prefs, TimeZoneInfo tz, Func<string, string> t)
    {
        var parts = new List<string>();
        // Parts are added only when they apply, and null is returned when none do, so the window
        // can drop the second line.
        if (st.missing > 0)
            parts.Add(Fill(t("backup.row_missing"),
                ("count", st.missing.ToString(CultureInfo.InvariantCulture))));
        if (prefs.enabled && st.scopeError == null)
            parts.Add(st.due
                ? t("backup.row_next_soon")
                : Fill(t("backup.row_next"), ("when", FormatWhen(st.lastSuccessMs + DayMs, tz))));
        return parts.Count == 0 ? null : string.Join(" · ", parts);
    }

    /// A space without a name is shown by the start of its id.
    internal static string UnknownName(string vaultId, Func<string, string> t) =>
        Fill(t("backup.restore_unknown_space"),
            ("id", vaultId.Length > 8 ? vaultId[..8] : vaultId));

    /// The name a space comes back under when it is restored as a copy, marked with the
    /// date of the backup point.
    internal static string DefaultRestoreName(string original, string vaultId,
        long pointCreatedAtMs, TimeZoneInfo tz, Func<string, string> t)
    {
        // A whitespace-only name counts as unnamed, and the date is the backup point's creation
        // day in tz, not today.
        var name = string.IsNullOrWhiteSpace(original) ? UnknownName(vaultId, t) : original;
        var d = TimeZoneInfo.ConvertTimeFromUtc(
            DateTimeOffset.FromUnixTimeMilliseconds(pointCreatedAtMs).UtcDateTime, tz);
        return Fill(t("backup.restore_default_name"),
            ("name", name),
            ("date", d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
    }

    /// A device folder's name without its trailing mark of eight hex digits; the whole
    /// name when there is no such mark.
    internal static string DeviceLabel(string deviceDir)
    {
        // For example, "laptop-1a2b3c4d" gives "laptop" while "laptop-12" is kept whole. A dash at
        // index 0 also keeps the whole name, so the label is never empty.
        var dash = deviceDir.LastIndexOf('-');
        if (dash <= 0) return deviceDir;
        var mark = deviceDir[(dash + 1)..];
        // Uri.IsHexDigit accepts either letter case, and the mark must be exactly eight
        // characters.
        if (mark.Length != 8 || !mark.All(Uri.IsHexDigit)) return deviceDir;
        return deviceDir[..dash];
    }

    /// Whether a device folder gets a heading: always when it is another device's, and for
    /// this device only when more than one folder carries its name.
    internal static bool ShowsDevice(string deviceDir, string thisDevice, IEnumerable<string> allDirs)
    {
        var label = DeviceLabel(deviceDir);
        if (label != thisDevice) return true;
        // Distinct stops a folder listed twice from counting as two. For example, "pc-00000001"
        // and "pc-00000002" with thisDevice "pc" both get a heading.
        return allDirs.Distinct().Count(d => DeviceLabel(d) == label) > 1;
    }

    /// A folder name not yet taken, numbered from 2 when the plain one is.
    internal static string UniqueFolderName(string name, ISet<string> existing)
    {
        // Compares case-insensitively, whatever comparer the set itself uses, by scanning every
        // entry.
        bool Taken(string n) => existing.Any(e => string.Equals(e, n, StringComparison.OrdinalIgnoreCase));
        if (!Taken(name)) return name;
        // For example, with "Notes" and "Notes 2" taken, the loop tries "Notes 3" and returns it.
        var n = 2;
        while (Taken($"{name} {n}")) n++;
        return $"{name} {n}";
    }

    /// A snapshot's file name.
    internal static string SnapshotFileName(DateTime utcNow, Func<string, string> t) =>
        Fill(t("snapshot.file_name"),
            ("date", utcNow.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));

    /// The folder the OS dialogs open to: the one the user picked last, or Documents.
    internal static string SnapshotDefaultDirectory(
        string? lastPath, string documents, Func<string, bool> dirExists)
    {
        // A bare file name yields an empty directory, and an exception from the path or the folder
        // test is swallowed, so both cases fall back to documents.
        if (!string.IsNullOrEmpty(lastPath))
            try { if (Path.GetDirectoryName(lastPath) is { Length: >0 } dir && dirExists(dir)) return dir; }
            catch { }
        return documents;
    }

    /// What the finished screen says, naming each space by the given names or, failing
    /// that, by its id.
    internal static List<string> RestoreSummary(
        SnapshotRestoredFfi r, IReadOnlyDictionary<string, string> names, Func<string, string> t)
    {
        // An empty stored name is treated the same as a missing one.
        string Name(string id) =>
            names.TryGetValue(id, out var o) && o.Length > 0 ? o : UnknownName(id, t);

        // Lines always come in this order: the space count, the stop error, the unfinished path,
        // settings, the password note, moved folders, skipped attachments, and the sync note.
        var lines = new List<string>
        {
            Fill(t("snapshot.restore_done_spaces"),
                ("count", r.spaces.Length.ToString(CultureInfo.InvariantCulture))),
        };
        if (r.error is { } error)
            lines.Add(Fill(t("snapshot.restore_stopped"), ("error", t(error))));
        if (r.unfinished is { } p)
            lines.Add(Fill(t("snapshot.restore_unfinished"), ("path", p)));
        lines.Add(t(r.settingsApplied ? "snapshot.restore_done_login" : "snapshot.restore_done_no_settings"));
        if (r.spaces.Length > 0)
            lines.Add(t("snapshot.restore_done_password"));
        // A replaced folder is moved aside, not erased, so say where it went.
        foreach (var s in r.spaces)
            if (s.replacedPath is { } to)
                lines.Add(Fill(t("snapshot.restore_done_old_folder"),
                    ("name", Name(s.vaultId)), ("path", to)));
        foreach (var s in r.spaces)
            if (s.skippedAttachments > 0)
                lines.Add(Fill(t("snapshot.restore_done_skipped"),
                    ("name", Name(s.vaultId)),
                    ("count", s.skippedAttachments.ToString(CultureInfo.InvariantCulture))));
        if (r.spaces.Length > 0)
            lines.Add(t("snapshot.restore_done_sync"));
        return lines;
    }

    internal static string FormatWhen(long ms, TimeZoneInfo tz)
    {
        // Shows minute precision on a 24-hour clock in the invariant culture, so the format does
        // not follow the user's locale.
        var d = TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime, tz);
        return d.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
    }

    /// Kilobytes/megabytes with one decimal — enough for “how big is my backup”.
    internal static string FormatSize(ulong bytes)
    {
        string[] units = { "B", "KB", "MB", "GB", "TB" };
        double v = bytes;
        var u = 0;
        // Uses decimal steps of 1000 capped at TB. For example, 1,536,000 bytes becomes 1536 KB,
        // then 1.536 MB, which rounds to "1.5 MB".
        while (v >= 1000 && u < units.Length - 1) { v /= 1000; u++; }
        // Values under 1000 are printed as exact whole bytes.
        if (u == 0) return $"{bytes} B";
        var r = Math.Round(v, 1);
        // A whole result drops its ".0", so 2,000,000 bytes shows as "2 MB".
        return (r % 1 == 0 ? r.ToString("0", CultureInfo.InvariantCulture) : r.ToString("0.0", CultureInfo.InvariantCulture)) + " " + units[u];
    }

    /// 스페이스를 잠글 수 있는가: 복원하는 중이 아니면.
    internal static bool UnlockAllowed(string id, ISet<string> restoring) => !restoring.Contains(id);

    /// The busy caption all copy windows share — one predicate so they cannot disagree
    /// about what a running copy is called.
    internal static string? CopyBusyKey(
        int backupRuns, int backupRestores, int snapshots, int allCopies) =>
        allCopies <= 0 ? null
        : backupRuns == allCopies ? "backup.running"
        : backupRestores == allCopies ? "backup.restore_running"
        : snapshots == allCopies ? "snapshot.creating"
        : null;
}
