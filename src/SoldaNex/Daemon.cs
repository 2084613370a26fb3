/*
 * Holds the decision logic for the space security screens and a store for on-device speech models.
 * SpaceSecurity holds a space's trust state, and SecurityRules turns it into banners, localization
 * keys, which sheet to show and member edit lists, all as pure functions. SpeechModelsStore wraps
 * the core SpeechModels object and runs its blocking calls in Task.Run. Results are posted back
 * through the Dispatcher, so Models, SpeakerModel and Downloads are updated and Changed fires on
 * the UI thread. A download is marked running, started in the core, and then polled by a 250 ms
 * timer until no entry is active.
 */
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// Aggregated trust/encryption state of a space (`space security` JSON).
internal sealed record SpaceSecurity
{
    public string TrustState { get; init; } = "";
    public bool IsOwnerCopy { get; init; }
    public bool DeviceWrapped { get; init; }
    public bool NeedsSpacePassword { get; init; }
    public bool OwnerKeyUnpublished { get; init; }
    public PendingDeviceFfi[] PendingDevices { get; init; } = Array.Empty<PendingDeviceFfi>();
    public DeviceTrustFfi[] Devices { get; init; } = Array.Empty<DeviceTrustFfi>();
    public string OwnerFingerprint { get; init; } = "";
    public string DeviceFingerprint { get; init; } = "";

    /// <summary>
    /// Derived on each read, e.g. TrustState "conflict" with IsOwnerCopy true gives OwnerConflict,
    /// and an unknown state gives None.
    /// </summary>
    public TrustBanner Banner => SecurityRules.BannerFor(TrustState, IsOwnerCopy);

    /// <summary>
    /// The arrays are compared element by element with SequenceEqual, because the record's
    /// generated equality would compare only the array references; a null other gives false.
    /// </summary>
    public bool SameAs(SpaceSecurity? other) =>
        other is not null
        && TrustState == other.TrustState
        && IsOwnerCopy == other.IsOwnerCopy
        && DeviceWrapped == other.DeviceWrapped
        && NeedsSpacePassword == other.NeedsSpacePassword
        && OwnerKeyUnpublished == other.OwnerKeyUnpublished
        && OwnerFingerprint == other.OwnerFingerprint
        && DeviceFingerprint == other.DeviceFingerprint
        && PendingDevices.SequenceEqual(other.PendingDevices)
        && Devices.SequenceEqual(other.Devices);
}

/// Pure text/visibility decisions for the security screens (no UI dependency).
internal static class SecurityRules
{
    /// <summary>
    /// Only "conflict" depends on isOwnerCopy; null or any unlisted state maps to None.
    /// </summary>
    public static TrustBanner BannerFor(string? state, bool isOwnerCopy) => state switch
    {
        "conflict" => isOwnerCopy ? TrustBanner.OwnerConflict : TrustBanner.ParticipantConflict,
        "owner_secret_missing" => TrustBanner.OwnerSecretMissing,
        "device_key_lost" => TrustBanner.DeviceKeyLost,
        _ => TrustBanner.None,
    };

    /// <summary>
    /// None, or any banner not listed, maps to null, meaning there is no banner text.
    /// </summary>
    public static string? BannerKey(TrustBanner banner) => banner switch
    {
        TrustBanner.OwnerConflict => "security.banner_conflict_owner",
        TrustBanner.ParticipantConflict => "security.banner_conflict_participant",
        TrustBanner.OwnerSecretMissing => "security.banner_owner_secret_missing",
        TrustBanner.DeviceKeyLost => "security.banner_device_key_lost",
        _ => null,
    };

    /// <summary>
    /// Flags are checked in the order revoked, authenticated, pending, so a device that is both
    /// revoked and authenticated is labelled revoked.
    /// </summary>
    public static string DeviceLabelKey(bool revoked, bool authenticated, bool pending) =>
        revoked ? "security.device_revoked"
        : authenticated ? "security.device_authenticated"
        : pending ? "security.device_pending"
        : "security.device_unsigned";

    public static string DeviceLabelKey(DeviceTrustFfi d) =>
        DeviceLabelKey(d.revoked, d.authenticated, d.pending);

    /// <summary>
    /// rekey wins over enrolled; enrolled is only consulted when rekey is false.
    /// </summary>
    public static string PendingNoteKey(PendingDeviceFfi p) =>
        p.rekey ? "security.pending_rekey"
        : (p.enrolled ? "security.pending_enrolled" : "security.pending_not_enrolled");

    /// Stable string key for the "not now" postpone memory (per vault, per kind,
    /// plus the current pending-device set for the pending kind).
    public static string PostponeKey(SecuritySheetKind kind, string vaultId,
        IEnumerable<PendingDeviceFfi>? pending = null) => kind switch
    {
        SecuritySheetKind.Review => vaultId + ":review",
        SecuritySheetKind.SpacePassword => vaultId + ":space_password",
        _ => vaultId + ":pending:" + string.Join(",", (pending ?? Array.Empty<PendingDeviceFfi>())
            .Select(p => p.deviceId).OrderBy(x => x, StringComparer.Ordinal)),
    };

    /// <summary>
    /// Sheets are tried in the fixed order Review, SpacePassword, PendingDevices, and the first one
    /// not postponed is returned, so postponing one lets the next appear; copies that are not owner
    /// copies never get a sheet.
    /// </summary>
    public static SecuritySheetKind? PickSheet(SpaceSecurity s, string vaultId,
        ISet<string> postponed)
    {
        if (!s.IsOwnerCopy) return null;
        if (s.OwnerKeyUnpublished &&
            !postponed.Contains(PostponeKey(SecuritySheetKind.Review, vaultId)))
            return SecuritySheetKind.Review;
        if (s.NeedsSpacePassword &&
            !postponed.Contains(PostponeKey(SecuritySheetKind.SpacePassword, vaultId)))
            return SecuritySheetKind.SpacePassword;
        // The pending key contains the device ids sorted ordinally, e.g. vault "v" with devices b
        // and a gives "v:pending:a,b", so a postponement covers only that exact set and a newly
        // pending device shows the sheet again.
        if (s.PendingDevices.Length > 0 &&
            !postponed.Contains(PostponeKey(SecuritySheetKind.PendingDevices, vaultId, s.PendingDevices)))
            return SecuritySheetKind.PendingDevices;
        return null;
    }

    /// <summary>
    /// Fingerprints show the section for any copy, while unpublished keys and pending devices only
    /// count on the owner copy.
    /// </summary>
    public static bool SectionShows(SpaceSecurity s) =>
        s.Banner != TrustBanner.None
        || (s.IsOwnerCopy && s.OwnerKeyUnpublished)
        || s.OwnerFingerprint.Length > 0
        || s.DeviceFingerprint.Length > 0
        || (s.IsOwnerCopy && s.PendingDevices.Length > 0);

    /// <summary>
    /// All three must hold, so an empty password or a busy state keeps the override disabled.
    /// </summary>
    public static bool OverrideReady(bool compared, string password, bool busy) =>
        compared && password.Length > 0 && !busy;

    /// <summary>
    /// Only the exact string "revoked" counts; null or any other status gives false.
    /// </summary>
    public static bool AccountRevoked(string? status) => status == "revoked";

    /// Expected-then-fetched (`byRoster`) beats `noticeKey` (stale `account key changed`).
    public static RemovedStep RemovedVaultStep(string? noticeKey, bool byRoster,
        string verification = "none") => verification switch
        {
            "verified" => RemovedStep.CleanUp,
            "tofu" => RemovedStep.RetireCopy,
            _ => noticeKey is null or "" ? RemovedStep.Nothing
                : (!byRoster ? RemovedStep.Notice : RemovedStep.RetireCopy),
        };

    /// `existingWrap` is only read for `same_group` ('device' = already usable).
    public static FolderFields FolderStepFields(string target, string grantedRole,
        string existingWrap = "") => target switch
    {
        "same_group" => existingWrap == "device" ? FolderFields.NoPassword : FolderFields.ExistingVaultPassword,
        "other_group" or "not_empty" => FolderFields.Blocked,
        _ => grantedRole == "owner" ? FolderFields.ReuseOwnerPassword : FolderFields.NoPassword,
    };

    /// Only what differs from `initial` - presence-only keys must not count as changes.
    public static List<UserEditChange> EditChanges(string role, string initialRole,
        string defaultGrant, string initialDefault,
        IReadOnlyDictionary<string, string> levels, IReadOnlyDictionary<string, string> initialLevels,
        IEnumerable<string> folderOrder)
    {
        var changes = new List<UserEditChange>();
        // A role change is added first, so it always comes before any default or folder entries in
        // the list.
        if (role != initialRole)
            changes.Add(new UserEditChange(UserEditChange.Role, role));
        if (role == "owner")
            return changes; // owner grant is implied; level keys would be wrong
        // An empty defaultGrant means none was chosen and is never emitted, even if the initial
        // default was set.
        if (defaultGrant.Length > 0 && defaultGrant != initialDefault)
            changes.Add(new UserEditChange(UserEditChange.DefaultGrant, defaultGrant));
        // Walking folderOrder fixes the output order; folders present only in levels and not in
        // folderOrder are ignored.
        foreach (var path in folderOrder)
        {
            if (!levels.TryGetValue(path, out var level)) continue;
            // A folder with no initial level leaves was null, so any chosen level counts as a
            // change, e.g. levels {"/a":"read"} with no initial entry gives Grant "read" for "/a".
            initialLevels.TryGetValue(path, out var was);
            if (level != was)
                changes.Add(new UserEditChange(UserEditChange.Grant, level, path));
        }
        return changes;
    }
}

/// One `Kind=Value` member edit; `Folder` only for grants.
internal sealed record UserEditChange(string Kind, string Value, string Folder = "")
{
    /// <summary>
    /// These constants are the Kind values that EditChanges puts into each change.
    /// </summary>
    public const string Role = "role";
    public const string DefaultGrant = "default";
    public const string Grant = "grant";
}

/// On-device speech-model state (`SpeechModels` core object) + live download
/// progress for the settings Speech tab.
internal sealed class SpeechModelsStore
{
    /// <summary>
    /// Called only from background tasks or on the caller's thread, never through the dispatcher.
    /// </summary>
    private readonly SpeechModels _core;
    private readonly Dispatcher _ui;
    /// <summary>
    /// Non-null only while some download is being polled; Poll clears it once nothing is active.
    /// </summary>
    private DispatcherTimer? _timer;
    /// <summary>
    /// Set while a background progress read is in flight, so slow reads do not pile up across timer
    /// ticks.
    /// </summary>
    private bool _polling;

    public SpeechModelFfi[] Models { get; private set; } = Array.Empty<SpeechModelFfi>();
    public SpeechModelFfi? SpeakerModel { get; private set; }
    /// <summary>
    /// Keyed by model id; entries stay after they finish or fail, until Delete removes them.
    /// </summary>
    public Dictionary<string, SpeechDownloadFfi> Downloads { get; } = new();

    /// Fires after any state change.
    public event Action? Changed;

    public SpeechModelsStore(string configDir, Dispatcher ui)
    {
        _core = new SpeechModels(configDir);
        _ui = ui;
        // Loading is asynchronous, so Models stays empty and SpeakerModel null until the first
        // Changed.
        Reload();
    }

    public void Reload()
    {
        Task.Run(() =>
        {
            SpeechModelFfi[] models;
            SpeechModelFfi? speaker;
            // Any core failure leaves the previous Models and SpeakerModel in place and raises no
            // Changed.
            try { models = _core.Catalog(); speaker = _core.SpeakerModel(); }
            catch { return; }
            _ui.BeginInvoke(() => { Models = models; SpeakerModel = speaker; Changed?.Invoke(); });
        });
    }

    /// Marks the item running at once (guards re-entrant Download calls).
    public void Download(string id)
    {
        // Keeping the previous done/total avoids a progress jump to zero when a download is
        // restarted.
        var prev = Downloads.GetValueOrDefault(id);
        Downloads[id] = new SpeechDownloadFfi("running", prev?.done ?? 0, prev?.total ?? 0, null);
        Changed?.Invoke();
        Task.Run(() =>
        {
            try { _core.DownloadStart(id); }
            catch (Exception ex)
            {
                // For Io errors the core's own message is shown, otherwise the exception message.
                var msg = ex is QuanotroException.Io io ? io.msg : ex.Message;
                _ui.BeginInvoke(() =>
                {
                    Downloads[id] = new SpeechDownloadFfi("failed", 0, 0, msg);
                    Changed?.Invoke();
                });
                return;
            }
            // Polling starts only after DownloadStart returned without throwing; a failed start
            // never starts the timer.
            _ui.BeginInvoke(StartPolling);
        });
    }

    /// <summary>
    /// Errors are swallowed, and the resulting state only shows up through the next progress poll.
    /// </summary>
    public void Cancel(string id) => Task.Run(() => { try { _core.DownloadCancel(id); } catch { } });

    public void Delete(string id) => Task.Run(() =>
    {
        // A failed delete is ignored and the catalog is still reloaded, so the UI reflects
        // whatever the core now reports.
        try { _core.DeleteModel(id); } catch { }
        SpeechModelFfi[] models; SpeechModelFfi? speaker;
        try { models = _core.Catalog(); speaker = _core.SpeakerModel(); }
        catch { return; }
        _ui.BeginInvoke(() =>
        {
            // Dropping the download entry stops the deleted model from counting as active or
            // showing a percentage.
            Downloads.Remove(id); Models = models; SpeakerModel = speaker; Changed?.Invoke();
        });
    });

    /// <summary>
    /// Any core exception becomes null.
    /// </summary>
    public string? ModelPath(string id) { try { return _core.ModelPath(id); } catch { return null; } }

    /// Percent while downloading/verifying, else null.
    public int? DownloadingPercent(string id) =>
        Downloads.TryGetValue(id, out var d) && IsActive(d) ? Percent(d) : null;

    /// <summary>
    /// Only "running" and "verifying" count as active, and only they keep the poll timer alive.
    /// </summary>
    public static bool IsActive(SpeechDownloadFfi d) => d.state is "running" or "verifying";

    /// English-only variants (ids ending ".en") transcribe English alone.
    public bool CanTranscribe(SpeechModelFfi m, string language) =>
        !m.id.EndsWith(".en", StringComparison.Ordinal) || language is "" or "en";

    /// <summary>
    /// done 50 of total 200 gives 25; a total of 0 gives 0 instead of dividing by zero, and the
    /// result is capped at 100.
    /// </summary>
    public static int Percent(SpeechDownloadFfi d) =>
        d.total == 0 ? 0 : (int)Math.Min(100ul, d.done * 100 / d.total);

    public const string SpeakerModelId = "wespeaker-resnet34";

    private void StartPolling()
    {
        // Returns early if a timer already exists, so several downloads share one timer.
        if (_timer is not null) return;
        _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(250), DispatcherPriority.Background,
            (_, _) => Poll(), _ui);
        _timer.Start();
    }

    private void Poll()
    {
        // Active ids are collected on the UI thread before the background read, so the task never
        // touches Downloads.
        var ids = Downloads.Where(kv => IsActive(kv.Value)).Select(kv => kv.Key).ToList();
        // The timer is dropped when nothing is active, and the next Download creates a new one.
        if (ids.Count == 0) { _timer?.Stop(); _timer = null; return; }
        if (_polling) return;
        _polling = true;
        Task.Run(() =>
        {
            var read = ids.Select(id => (id, prog: SafeProgress(id))).ToList();
            // The catalog is reloaded only when some download reports "done".
            var finished = read.Any(r => r.prog?.state == "done");
            SpeechModelFfi[]? models = null; SpeechModelFfi? speaker = null;
            if (finished)
            {
                try { models = _core.Catalog(); speaker = _core.SpeakerModel(); } catch { }
            }
            _ui.BeginInvoke(() =>
            {
                _polling = false;
                foreach (var (id, p) in read)
                    if (p is { state: not "idle" }) Downloads[id] = p;
                if (models is not null) { Models = models; SpeakerModel = speaker; }
                Changed?.Invoke();
            });
        });
    }

    private SpeechDownloadFfi? SafeProgress(string id)
    {
        // Any core error becomes null, which Poll treats as no new reading.
        try { return _core.DownloadProgress(id); } catch { return null; }
    }
}
