/*
 * Three-way merge of a database schema's scalar keys and its column list, done on
 * `System.Text.Json` nodes. Any input that is missing or does not parse returns the incoming
 * schema unchanged. `SchemaOfPayload` pulls the `schema` object from a full payload so callers can
 * feed its three sides into `Merge`.
 */
using System.Text.Json.Nodes;

namespace SoldaNex;

/// Merges a database payload's schema (columns live under `payload.schema`) against a common base.
///
/// Scalars come from the incoming side, plus keys the current side added that the base does not
/// have. Columns: the incoming set in its order, without the columns the current side removed since
/// the base, followed by the columns only the current side added since the base.
internal static class DatabaseSchemaMerge
{
    /// The merged schema, serialised. Returns `incomingJson` unchanged when the base or current
    /// schema is missing, or when any side does not parse as a JSON object.
    internal static string? Merge(string? baseJson, string? currentJson, string incomingJson)
    {
        // Without a base or current side there is nothing to reconcile, so the incoming schema
        // stands.
        if (baseJson is null || currentJson is null) return incomingJson;
        var incoming = Obj(incomingJson);
        if (incoming is null) return incomingJson;
        var bschema = Obj(baseJson);
        var cschema = Obj(currentJson);
        if (bschema is null || cschema is null) return incomingJson;

        var bids = Ids(bschema);
        var cols = Columns(cschema);
        // Columns without a string `id` are left out of the id sets.
        var cids = cols.Select(ColId).OfType<string>().ToHashSet();

        // Scalars: the incoming side's, plus keys the current side added that the base lacks.
        var res = new JsonObject();
        foreach (var (k, v) in incoming)
            if (k != "columns") res[k] = v?.DeepClone();
        foreach (var (k, v) in cschema)
            if (k != "columns" && !res.ContainsKey(k) && !bschema.ContainsKey(k)) res[k] = v?.DeepClone();

        // Incoming column set, in its order. A column beyond the base is always kept; one within
        // the base is dropped if this side's schema no longer carries it.
        var columns = new JsonArray();
        var ids = new HashSet<string>(StringComparer.Ordinal);
        foreach (var col in Columns(incoming))
        {
            var id = ColId(col);
            if (id is not null)
            {
                // Example: base {a,b}, current {a,c}, incoming {b,a,d}. b is in the base but not
                // current, so it is dropped; a and d are kept. The loop below appends c, giving
                // a,d,c. Columns without an id are always kept.
                if (bids.Contains(id) && !cids.Contains(id)) continue;
                ids.Add(id);
            }
            columns.Add(col?.DeepClone());
        }

        // Columns only this side knows, continuing the grid in its current order.
        foreach (var col in cols)
        {
            var id = ColId(col);
            // `ids.Add` is false for ids incoming already placed, so nothing is duplicated; base
            // columns that incoming removed are not brought back.
            if (id is not null && !bids.Contains(id) && ids.Add(id)) columns.Add(col?.DeepClone());
        }

        res["columns"] = columns;
        return res.ToJsonString();
    }

    /// The schema object inside a database payload's JSON, serialised; null when there is
    /// nothing to compare (no payload, unparseable, or no object schema).
    internal static string? SchemaOfPayload(string? payloadJson)
    {
        if (string.IsNullOrEmpty(payloadJson)) return null;
        // Parse errors, a non-object root and a non-object `schema` all give null.
        try { return (JsonNode.Parse(payloadJson) as JsonObject)?["schema"] is JsonObject s ? s.ToJsonString() : null; }
        catch { return null; }
    }

    private static JsonObject? Obj(string json)
    {
        try { return JsonNode.Parse(json) as JsonObject; }
        catch { return null; }
    }

    private static List<JsonNode> Columns(JsonObject schema) =>
        (schema["columns"] is JsonArray a) ? a.ToList() : [];

    private static string? ColId(JsonNode? col)
    {
        // A non-string `id`, such as a number, throws in `GetValue` and counts as no id.
        try { return (col as JsonObject)?["id"]?.GetValue<string>(); }
        catch { return null; }
    }

    private static HashSet<string> Ids(JsonObject schema) =>
        Columns(schema).Select(ColId).OfType<string>().ToHashSet();
}
