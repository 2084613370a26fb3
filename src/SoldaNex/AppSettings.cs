using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// Cached view of the settings JSON blob: load once, mutate the in-memory
/// object, push the whole blob through `SetSettingsJson` on every change.
///
/// `Set` / `SetMany` / `SetStringArray` / `SetStringMap` write synchronously
/// after landing pending deferred writes. `SetDeferred` and
/// `SetStringArrayDeferred` update `_obj` synchronously and chain the disk
/// write onto an ordered <see cref="Task"/> queue. `GetString` / `GetBool` /
/// `GetNum` / `GetStringArray` / `GetStringMap` read from `_obj` and never
/// trigger a write.
/// </summary>
internal sealed class AppSettings
{
    // Not readonly: Rebind swaps in a new app handle.
    private QuanotroApp _app;
    private JsonObject _obj = new();
    private Task _writes = Task.CompletedTask; // serial write queue (ordered)

    public AppSettings(QuanotroApp app)
    {
        _app = app;
        Reload();
    }

    public void Rebind(QuanotroApp app)
    {
        // Land pending writes on the old handle before dropping it, then
        // re-sync from the new one.
        FlushWrites();
        _app = app;
        Reload();
    }

    public void Reload()
    {
        try
        {
            _obj = JsonNode.Parse(_app.GetSettingsJson())?.AsObject() ?? new JsonObject();
        }
        catch
        {
            _obj = new JsonObject();
        }
    }

    public void Set(string key, JsonNode value)
    {
        // Ordered with any pending deferred writes first, or an immediate
        // write could commit stale earlier state after this one.
        FlushWrites();
        _obj[key] = value;
        _app.SetSettingsJson(_obj.ToJsonString());
    }

    /// <summary>Set several keys in ONE disk write (e.g. stamping a backup plus
    /// its recency timestamp together).</summary>
    public void SetMany(params (string Key, JsonNode Value)[] pairs)
    {
        // Ordered with pending deferred writes first (same rule as Set).
        FlushWrites();
        foreach (var (key, value) in pairs) _obj[key] = value;
        _app.SetSettingsJson(_obj.ToJsonString());
    }

    /// <summary>Set a key, persisting off the calling thread. Each call
    /// queues a write of the whole blob onto the ordered write queue.
    ///
    /// Use this for high-frequency mutations whose visible effect already
    /// happened in memory — search/filter chips, window geometry, pin order.</summary>
    public void SetDeferred(string key, JsonNode value)
    {
        _obj[key] = value;
        var json = _obj.ToJsonString();
        var app = _app;
        // Chain onto the write queue so writes land in order.
        _writes = _writes.ContinueWith(_ =>
        {
            try { app.SetSettingsJson(json); } catch { /* best-effort — cache already mutated */ }
        });
    }

    /// <summary>Deferred variant of <see cref="SetStringArray"/>.</summary>
    public void SetStringArrayDeferred(string key, IEnumerable<string> values)
    {
        var arr = new JsonArray();
        foreach (var v in values) arr.Add(v);
        SetDeferred(key, arr);
    }

    /// <summary>Block until queued writes land (e.g. before reading the disk
    /// back, or before tearing the process down), waiting at most two
    /// seconds.</summary>
    public void FlushWrites()
    {
        try { _writes.Wait(2000); } catch { }
    }

    public string GetString(string key, string dflt = "")
    {
        try { return _obj[key]?.GetValue<string>() ?? dflt; }
        catch { return dflt; }
    }

    public bool GetBool(string key, bool dflt)
    {
        try { return _obj[key]?.GetValue<bool>() ?? dflt; }
        catch { return dflt; }
    }

    public double GetNum(string key, double dflt)
    {
        try { return _obj[key]?.GetValue<double>() ?? dflt; }
        catch { return dflt; }
    }

    public List<string> GetStringArray(string key)
    {
        try
        {
            return _obj[key]?.AsArray()
                .Where(n => n is not null)
                .Select(n => n!.GetValue<string>())
                .ToList() ?? new List<string>();
        }
        catch { return new List<string>(); }
    }

    public void SetStringArray(string key, IEnumerable<string> values)
    {
        var arr = new JsonArray();
        foreach (var v in values) arr.Add(v);
        Set(key, arr);
    }

    public Dictionary<string, string> GetStringMap(string key)
    {
        var map = new Dictionary<string, string>();
        try
        {
            if (_obj[key] is JsonObject obj)
            {
                foreach (var kv in obj)
                {
                    if (kv.Value is JsonValue jv && jv.TryGetValue<string>(out var s))
                        map[kv.Key] = s;
                }
            }
        }
        catch { }
        return map;
    }

    public void SetString(string key, string value) => Set(key, JsonValue.Create(value));

    public void SetBool(string key, bool value) => Set(key, JsonValue.Create(value));

    public void SetStringMap(string key, IReadOnlyDictionary<string, string> map)
    {
        var obj = new JsonObject();
        foreach (var kv in map) obj[kv.Key] = (JsonNode)kv.Value;
        Set(key, obj);
    }
}
