using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>
/// Organization state for this user, parsed from a JSON payload.
/// Malformed input yields null.
/// </summary>
internal sealed record OrgInfo(
    string Role,                      // "admin" or another role, "" if absent
    bool HostPresent,                 // the org's Host node exists
    string HostName,                  // its name
    IReadOnlyList<OrgMember> Members,
    IReadOnlyList<OrgShare> Shares)
{
    public bool IsAdmin => Role == "admin";

    /// <summary>The org share linked to a phrase, if any (exact match
    /// on the normalized phrase).</summary>
    public OrgShare ShareByPhrase(string phrase)
    {
        var p = OrgRules.NormalizedPhrase(phrase);
        if (p.Length == 0) return null;
        return Shares.FirstOrDefault(
            s => OrgRules.NormalizedPhrase(s.Phrase) == p);
    }

    public static OrgInfo Parse(string json)
    {
        try
        {
            if (JsonNode.Parse(json) is not JsonObject o || o["v"] == null) return null;
            var host = o["host"];
            bool present = false;
            try { present = host?["present"]?.GetValue<bool>() ?? false; }
            catch { }
            var members = ((o["members"] as JsonArray) ?? new JsonArray())
                .OfType<JsonObject>()
                .Select(m => new OrgMember(S(m, "email"), S(m, "name"), S(m, "status")))
                .ToList();
            var shares = ((o["shares"] as JsonArray) ?? new JsonArray())
                .OfType<JsonObject>()
                .Select(sh => new OrgShare(
                    S(sh, "vault_id"), S(sh, "name"), S(sh, "phrase"),
                    S(sh, "icon"), S(sh, "color"),
                    ((sh["members"] as JsonArray) ?? new JsonArray())
                        .Select(x => { try { return x?.GetValue<string>() ?? ""; } catch { return ""; } })
                        .Where(x => x.Length > 0).ToList()))
                .ToList();
            return new OrgInfo(S(o, "role"), present, S(host, "name"), members, shares);
        }
        catch { return null; }
    }

    internal static string S(JsonNode n, string k)
    { try { return n?[k]?.GetValue<string>() ?? ""; } catch { return ""; } }
}

internal sealed record OrgMember(string Email, string Name, string Status);
internal sealed record OrgShare(string VaultId, string Name, string Phrase,
    string Icon, string Color, IReadOnlyList<string> Members);

/// <summary>Folder row flattened for display, with its depth in the
/// hierarchy.</summary>
internal sealed record FolderRow(string Id, string Name, int Depth);
