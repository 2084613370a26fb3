using System.Text.Json;
using System.Text.Json.Nodes;

namespace SoldaNex;

/// <summary>One locally known Quanotro pro account — a row in the
/// account picker.</summary>
internal sealed record ProAccount(string Email, string HardwareKey, bool Entitled, string Plan, bool Backup);
