using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// The semantic-search state the settings show: whether the core has a meaning index and how far
/// it is. The core answers through the registry's handle; nothing here keeps a model.
/// </summary>
internal sealed class SemanticSearchStore
{
    private readonly QuanotroVaults _vaults;
    private readonly string _configDir;
    private readonly Dispatcher _dispatcher;

    public SemanticSearchStore(QuanotroVaults vaults, string configDir, Dispatcher dispatcher)
    {
        _vaults = vaults;
        _configDir = configDir;
        _dispatcher = dispatcher;
    }

    public string ConfigDir => _configDir;

    /// <summary>Raised on the UI thread when <see cref="Refresh"/> learned something new.</summary>
    public event Action? Changed;

    public void Refresh() => _dispatcher.BeginInvoke(new Action(() => Changed?.Invoke()));
}
