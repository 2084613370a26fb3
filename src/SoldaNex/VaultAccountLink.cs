namespace SoldaNex;

/// <summary>A vault's account designation, as one value. "unset" means "fall back to the
/// settings default".</summary>
internal readonly record struct VaultAccountLink(string Kind, string Email)
{
    public const string Unset = "unset";
    public const string None = "none";
    public const string Linked = "linked";

    /// <summary>linked:&lt;email&gt; | none; anything else is unset.</summary>
    public static VaultAccountLink Parse(string wire) =>
        wire == None
            ? new VaultAccountLink(None, "")
            : wire.StartsWith("linked:", StringComparison.Ordinal)
                ? new VaultAccountLink(Linked, wire["linked:".Length..])
                : new VaultAccountLink(Unset, "");

    /// <summary>What the per-vault account picker shows ("" = none, or unset with no default).</summary>
    public string PickerSelection(string defaultEmail) =>
        Kind switch
        {
            Unset => defaultEmail,
            None => "",
            _ => Email,
        };
}
