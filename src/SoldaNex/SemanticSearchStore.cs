using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// The semantic-search state, made by the window's <c>SemanticSearch</c> property, which nothing
/// reads: no screen shows semantic search, so the store holds nothing yet.
/// </summary>
internal sealed class SemanticSearchStore
{
    public SemanticSearchStore(QuanotroVaults vaults, string configDir, Dispatcher dispatcher) { }
}
