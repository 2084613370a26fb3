using System.Text.Json;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>The Web's account state as the shell may show it.</summary>
internal sealed record AccountsInfo(
    string DefaultEmail,
    string HostEmail,
    string Disconnecting,
    IReadOnlyList<ProAccount> Accounts)
{
    /// <summary>Nothing is known, or the Web never answered.</summary>
    public static readonly AccountsInfo Empty = new("", "", "", []);

    /// <summary>The account with <paramref name="email"/>, or null.</summary>
    public ProAccount? Account(string email) => Accounts.FirstOrDefault(a => a.Email == email);

    /// <summary>The raw answer's meaning, never a guess: absent or malformed → <see cref="Empty"/>.</summary>
    public static AccountsInfo Parse(string? json)
    {
        try
        {
            if (JsonNode.Parse(json ?? "") is not JsonObject o) return Empty;
            var accounts = (o["accounts"] as JsonArray ?? new JsonArray())
                .OfType<JsonObject>()
                .Select(a => new ProAccount(
                    Jstr(a, "email"),
                    Jstr(a, "hardware_key"),
                    Jbool(a, "entitled"),
                    Jstr(a, "plan"),
                    Jbool(a, "backup")))
                .Where(a => a.Email.Length > 0)
                .ToList();
            return new AccountsInfo(
                Jstr(o, "default"),
                Jstr(o, "host"),
                Jstr(o, "disconnecting"),
                accounts);
        }
        catch
        {
            return Empty;
        }
    }

    private static string Jstr(JsonNode? n, string k)
    {
        try { return n?[k]?.GetValue<string>() ?? ""; } catch { return ""; }
    }

    private static bool Jbool(JsonNode? n, string k)
    {
        try { return n?[k]?.GetValue<bool>() ?? false; } catch { return false; }
    }

    /// <summary>True when two answers describe the same state — what keeps the
    /// poll from announcing itself when nothing changed.</summary>
    public bool SameAs(AccountsInfo other) =>
        DefaultEmail == other.DefaultEmail
        && HostEmail == other.HostEmail
        && Disconnecting == other.Disconnecting
        && Accounts.SequenceEqual(other.Accounts);
}
