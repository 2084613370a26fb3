/*
 * Supports live co-editing: it appends timestamped diagnostic lines to a size-capped temp log,
 * runs native calls through one shared lane one at a time in the order they were submitted, and
 * checks and builds the JSON exchanged with the editor view. The wire helpers parse incoming keys
 * (a hash plus a clock given as a digit string) and stamps (a 64-char hex lineage plus a base64
 * snapshot). They build open, rebind and apply payloads by splicing already-checked JSON text into
 * envelopes built as strings. Exceptions are reduced to short kind labels for the log.
 */
using System.Text;
using System.Text.Json;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal static class CoEditLog
{
    private static readonly object Gate = new();
    private static readonly string Path_ = System.IO.Path.Combine(
        System.IO.Path.GetTempPath(), "quanotro-coedit.log");
    /// <summary>
    /// The size is checked before each append, so the file can pass 1 MiB by one line; after that
    /// the whole log is deleted rather than trimmed.
    /// </summary>
    private const long MaxBytes = 1_048_576;

    internal static void Write(string line)
    {
        // The process id lets lines from several app instances that share the temp file be told
        // apart.
        var text = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{Environment.ProcessId}] {line}\n";
        lock (Gate)
        {
            // Any IO failure drops the line silently, so logging never throws into callers.
            try
            {
                var info = new System.IO.FileInfo(Path_);
                if (info.Exists && info.Length > MaxBytes) info.Delete();
                System.IO.File.AppendAllText(Path_, text);
            }
            catch { }
        }
    }

    /// <summary>
    /// An Other whose message starts with "coedit." is logged verbatim: Other("coedit.stale") gives
    /// "coedit.stale", while Other("disk full") gives only "Other".
    /// </summary>
    internal static string Kind(Exception e) => e switch
    {
        QuanotroException.NotFound => nameof(QuanotroException.NotFound),
        QuanotroException.Locked => nameof(QuanotroException.Locked),
        QuanotroException.Other o => o.msg.StartsWith("coedit.", StringComparison.Ordinal) ? o.msg : nameof(QuanotroException.Other),
        QuanotroException ex => ex.GetType().Name,
        _ => e.GetType().Name
    };
}

/// <summary>
/// Each job is chained onto the task before it, so jobs run one at a time on the thread pool in
/// submission order, and _tail always holds the last job queued.
/// </summary>
internal sealed class SerialLane
{
    private readonly object _gate = new();
    private Task _tail = Task.CompletedTask;

    internal Task<T> Run<T>(Func<T> work)
    {
        lock (_gate)
        {
            // The lock makes reading and replacing _tail atomic, so two callers cannot chain onto
            // the same tail. TaskContinuationOptions.None runs the job even if the previous one
            // faulted, so a throwing job does not stall the lane; its exception appears only on
            // its own task.
            var next = _tail.ContinueWith(_ => work(), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
            _tail = next;
            return next;
        }
    }

    internal Task Post(Action work) => Run(() => { work(); return true; });

    internal Task Barrier()
    {
        lock (_gate)
        {
            // The barrier completes once all work queued before this call has finished. It is not
            // stored in _tail, so later work does not wait on it.
            return _tail.ContinueWith(_ => { }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }
    }

    internal bool BarrierWait(TimeSpan timeout)
    {
        // Returns false only on timeout; an exception raised while waiting counts as completion.
        try { return Barrier().Wait(timeout); } catch { return true; }
    }
}

internal static class CoEditQueue
{
    internal static readonly SerialLane Calls = new();
}

internal static class CoEditWire
{
    internal static ulong? ParseHlc(string? s)
    {
        if (string.IsNullOrEmpty(s)) return null;
        // Only ASCII digits pass. A value above ulong.MaxValue, such as "18446744073709551616",
        // makes TryParse fail and returns null.
        foreach (var c in s) if (c < '0' || c > '9') return null;
        return ulong.TryParse(s, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : null;
    }

    internal static byte[]? FromHex32(string? hex)
    {
        // Exactly 64 hex characters are needed to give 32 bytes, and mixed case is accepted; for
        // example, the pair "a7" gives 10*16+7 = 167.
        if (hex is null || hex.Length != 64) return null;
        var bytes = new byte[32];
        for (var i = 0; i < 32; i++)
        {
            var high = Nibble(hex[2 * i]);
            var low = Nibble(hex[(2 * i) + 1]);
            if (high < 0 || low < 0) return null;
            bytes[i] = (byte)((high << 4) | low);
        }
        return bytes;
    }

    private static int Nibble(char c) => c switch
    {
        >= '0' and <= '9' => c - '0',
        >= 'a' and <= 'f' => c - 'a' + 10,
        >= 'A' and <= 'F' => c - 'A' + 10,
        _ => -1
    };

    /// <summary>
    /// Always lowercase, so for 32-byte input it round-trips through FromHex32.
    /// </summary>
    internal static string ToHex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

    /// <summary>
    /// Produces a quoted, escaped JSON string literal that can be spliced into hand-built JSON.
    /// </summary>
    internal static string Json(string s) => JsonSerializer.Serialize(s);

    /// <summary>
    /// All or nothing: one entry that is not base64 makes the whole result null.
    /// </summary>
    internal static byte[][]? Decode(IReadOnlyList<string> b64)
    {
        var decoded = new byte[b64.Count][];
        for (var i = 0; i < b64.Count; i++)
        {
            try { decoded[i] = Convert.FromBase64String(b64[i]); }
            catch (FormatException) { return null; }
        }
        return decoded;
    }

    /// <summary>
    /// Inserts type and docId as the first fields by splicing text after the opening brace, without
    /// parsing the rest. For " { }" the result is {"type":"coeditApply","docId":"d" }; for {"a":1}
    /// it is {"type":"coeditApply","docId":"d","a":1}.
    /// </summary>
    internal static string? ApplyMessage(string docId, string core)
    {
        var start = 0;
        while (start < core.Length && char.IsWhiteSpace(core[start])) start++;
        if (start >= core.Length || core[start] != '{') return null;
        var rest = core[(start + 1)..];
        var probe = 0;
        while (probe < rest.Length && char.IsWhiteSpace(rest[probe])) probe++;
        var emptyObject = probe < rest.Length && rest[probe] == '}';
        return "{\"type\":\"coeditApply\",\"docId\":" + Json(docId) + (emptyObject ? "" : ",") + rest;
    }

    internal static (string Hash, ulong Hlc)? IncomingKey(string applyJson)
    {
        try
        {
            using var document = JsonDocument.Parse(applyJson);
            return IncomingKey(document.RootElement);
        }
        catch (JsonException) { return null; }
    }

    internal static (string Hash, ulong Hlc)? IncomingKey(JsonElement message)
    {
        // Needs an incomingKey object whose hash is a non-empty string and whose hlc is a digit
        // string that fits a ulong.
        if (message.ValueKind != JsonValueKind.Object
            || !message.TryGetProperty("incomingKey", out var incoming)
            || incoming.ValueKind != JsonValueKind.Object
            || !incoming.TryGetProperty("hash", out var hash)
            || hash.ValueKind != JsonValueKind.String
            || !incoming.TryGetProperty("hlc", out var hlc)
            || hlc.ValueKind != JsonValueKind.String
            || string.IsNullOrEmpty(hash.GetString())
            || ParseHlc(hlc.GetString()) is not { } value)
            return null;
        return (hash.GetString()!, value);
    }

    private static bool IsJsonObject(string json)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            return document.RootElement.ValueKind == JsonValueKind.Object;
        }
        catch (JsonException) { return false; }
    }

    internal static string? OpenField(CoEditOpenFfi answer)
    {
        if (!IsJsonObject(answer.userJson)) return null;
        // userJson is inserted raw, which is why it must first pass IsJsonObject; role goes
        // through Json and is escaped.
        var head = "{\"user\":" + answer.userJson + ",\"role\":" + Json(answer.role) + ",\"seed\":" + (answer.seed ? "true" : "false");
        if (answer.seed) return head + "}";
        // A seed answer carries only user, role and seed. Any other answer needs both joinState
        // and a 32-byte lineage, or null is returned.
        if (answer.joinState is null || answer.lineage is null || answer.lineage.Length != 32) return null;
        return head + ",\"state\":" + Json(Convert.ToBase64String(answer.joinState)) + ",\"lineage\":" + Json(ToHex(answer.lineage)) + "}";
    }

    internal static string? RebindField(string? userJson, string? role, byte[]? lineage, byte[]? state)
    {
        if (userJson is null || !IsJsonObject(userJson) || role is null || lineage is null || lineage.Length != 32 || state is null) return null;
        // Always builds the non-seed shape, matching what OpenField emits for a join.
        return "{\"user\":" + userJson + ",\"role\":" + Json(role) + ",\"seed\":false,\"state\":" + Json(Convert.ToBase64String(state)) + ",\"lineage\":" + Json(ToHex(lineage)) + "}";
    }

    internal static (byte[] Lineage, byte[] Snapshot)? Stamp(JsonElement message)
    {
        // The lineage must decode through FromHex32 and the snapshot must be valid base64;
        // otherwise the result is null.
        if (message.ValueKind != JsonValueKind.Object
            || !message.TryGetProperty("stamp", out var stamp)
            || stamp.ValueKind != JsonValueKind.Object
            || !stamp.TryGetProperty("lineage", out var lineage)
            || lineage.ValueKind != JsonValueKind.String
            || !stamp.TryGetProperty("snapshot", out var snapshot)
            || snapshot.ValueKind != JsonValueKind.String
            || FromHex32(lineage.GetString()) is not { } bytes)
            return null;
        try { return (bytes, Convert.FromBase64String(snapshot.GetString()!)); }
        catch (FormatException) { return null; }
    }

    internal static ulong? StampSession(string docId, (ulong Cap, string DocId)? live, (ulong Cap, string DocId)? ended)
    {
        // The live session wins when it belongs to docId. Otherwise the ended session is used if
        // its doc matches; for example, live (5,"a") and ended (3,"b") with docId "b" give 3.
        if (live is { } l && l.DocId == docId) return l.Cap;
        return ended is { } e && e.DocId == docId ? e.Cap : null;
    }

    internal static List<string>? Strings(JsonElement message, string name)
    {
        if (!message.TryGetProperty(name, out var array) || array.ValueKind != JsonValueKind.Array) return null;
        var values = new List<string>(array.GetArrayLength());
        foreach (var item in array.EnumerateArray())
        {
            // Any element that is not a string rejects the whole array, as does a missing or
            // non-array property.
            if (item.ValueKind != JsonValueKind.String) return null;
            values.Add(item.GetString()!);
        }
        return values;
    }
}
