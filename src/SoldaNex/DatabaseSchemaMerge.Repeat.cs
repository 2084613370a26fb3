/*
 * Performs a three-way merge of a database schema JSON object, given a base schema, the current
 * schema and an incoming schema. Non-column properties come from incoming, plus any property that
 * only current added. Columns keep incoming's order, minus base columns that current has dropped,
 * followed by current's new columns. If any input is missing or is not a JSON object, the incoming
 * text is returned unchanged. SchemaOfPayload pulls the schema object out of a payload string.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>Carrier private-data conflict 스키마 조정.</summary>
internal static class DatabaseSchemaMerge
{
    internal static string? Merge(string? baseJson, string? currentJson, string incomingJson)
    {
        if (baseJson is null || currentJson is null)
        {
            return incomingJson;
        }

        JsonObject? incoming = Obj(incomingJson);
        if (incoming is null)
        {
            return incomingJson;
        }
        JsonObject? baseSchema = Obj(baseJson);
        if (baseSchema is null)
        {
            return incomingJson;
        }
        JsonObject? currentSchema = Obj(currentJson);
        if (currentSchema is null)
        {
            return incomingJson;
        }

        // For example, with base columns [a,b], current [a,c] and incoming [a,b,d], the result is
        // [a,d,c]. b is dropped because current removed it, and c is appended.
        var baseIds = Ids(baseSchema);
        List<JsonNode> currentColumns = Columns(currentSchema);
        HashSet<string> currentIds = [.. currentColumns.Select(ColId).OfType<string>()];
        var merged = new JsonObject();

        // 들어온 스키마의 컬럼 외 속성을 그대로 옮긴다.
        foreach ((string key, JsonNode? value) in incoming)
        {
            if (key != "columns")
            {
                merged[key] = value?.DeepClone();
            }
        }

        // 현재 스키마에서 새로 생긴 속성은 보존한다.
        foreach ((string key, JsonNode? value) in currentSchema)
        {
            // A key that base had and incoming removed is not brought back, even if current still
            // holds it.
            if (key != "columns" && !merged.ContainsKey(key) && !baseSchema.ContainsKey(key))
            {
                merged[key] = value?.DeepClone();
            }
        }

        JsonArray mergedColumns = [];
        var incomingIds = new HashSet<string>(StringComparer.Ordinal);
        foreach (JsonNode? column in Columns(incoming))
        {
            string? id = ColId(column);
            // Columns without a string id are always copied and never deduplicated.
            if (id is not null)
            {
                // 현재 스키마에서 삭제된 컬럼은 되살리지 않는다.
                if (baseIds.Contains(id) && !currentIds.Contains(id))
                {
                    continue;
                }
                incomingIds.Add(id);
            }
            mergedColumns.Add(column?.DeepClone());
        }
        foreach (JsonNode? column in currentColumns)
        {
            string? id = ColId(column);
            // The Add call also deduplicates, so a new current column that incoming also carries,
            // or a repeated id within current, is appended only once.
            if (id is not null && !baseIds.Contains(id) && incomingIds.Add(id))
            {
                mergedColumns.Add(column?.DeepClone());
            }
        }

        merged["columns"] = mergedColumns;
        return merged.ToJsonString();
    }

    /// <summary>Wire <c>data_json</c>의 <c>schema</c> 객체를 JSON 문자열로 돌려준다.</summary>
    internal static string? SchemaOfPayload(string? payloadJson)
    {
        if (string.IsNullOrEmpty(payloadJson))
        {
            return null;
        }

        try
        {
            // Parse errors, a non-object root, or a schema value that is not an object all give
            // null.
            return (JsonNode.Parse(payloadJson) as JsonObject)?["schema"] is JsonObject schema
            ? schema.ToJsonString() : null;
        }
        catch
        {
            return null;
        }
    }

    private static JsonObject? Obj(string json)
    {
        try
        {
            return JsonNode.Parse(json) as JsonObject;
        }
        catch
        {
            return null;
        }
    }

    private static List<JsonNode> Columns(JsonObject schema)
    {
        return schema["columns"] is JsonArray array ? [.. array] : [];
    }

    private static string? ColId(JsonNode? column)
    {
        try
        {
            // GetValue<string> throws for a non-string id such as a number, and the catch turns
            // that into null.
            return (column as JsonObject)?["id"]?.GetValue<string>();
        }
        catch
        {
            return null;
        }
    }

    private static HashSet<string> Ids(JsonObject schema)
    {
        return [.. Columns(schema).Select(ColId).OfType<string>()];
    }
}
