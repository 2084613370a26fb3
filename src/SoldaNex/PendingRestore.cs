namespace SoldaNex;

/// <summary>
/// A space the user chose to bring back from an account's backup list: what the list said about
/// it, and the account it came from. It waits on the rail as a dashed tile until it is joined.
/// </summary>
internal sealed record PendingRestore(string VaultId, string Name, string Phrase, string Icon, string Color, string Account);
