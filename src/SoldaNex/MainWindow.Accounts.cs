/*
 * Which spaces work under which account, and what follows a change to that. A space is bound to an
 * account (VaultAccount) or follows the default account (VaultEffectiveAccount). A change of
 * binding or of an account's standing is applied through ApplyingAccountChange: afterwards the
 * accounts are read again and every open space whose account changed restarts its sync engine, so
 * the engine works under the account now in force.
 */
using System.Windows;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>The spaces on this device bound to the account, in registry order.</summary>
    private List<string> VaultIdsBoundTo(string email)
    {
        var app = DeviceApp;
        return _registry.Where(e => e.vaultId.Length > 0)
            .Select(e => e.vaultId)
            .Where(id => (SafeStr(() => app.VaultAccount(id)) ?? "") == email)
            .ToList();
    }

    /// <summary>The spaces on this device that work under the account: bound to it, or following
    /// it as the default account.</summary>
    private List<string> VaultIdsUsing(string email)
    {
        var app = DeviceApp;
        return _registry.Where(e => e.vaultId.Length > 0)
            .Select(e => e.vaultId)
            .Where(id => (SafeStr(() => app.VaultEffectiveAccount(id)) ?? "") == email)
            .ToList();
    }

    /// <summary>
    /// Runs a change to the accounts or to which account a space works under. An error from the
    /// change reaches the caller; the shell catches up either way.
    /// </summary>
    private void ApplyingAccountChange(Action change)
    {
        var before = EffectiveAccountsSnapshot();
        try { change(); }
        finally { AfterAccountChange(before); }
    }

    /// <summary>The same as ApplyingAccountChange, for a change that awaits.</summary>
    private async Task ApplyingAccountChangeAsync(Func<Task> change)
    {
        var before = EffectiveAccountsSnapshot();
        try { await change(); }
        finally { AfterAccountChange(before); }
    }

    /// <summary>Each open space's account as it takes effect now: its own link, else the device's default.</summary>
    internal Dictionary<string, string> EffectiveAccountsSnapshot()
    {
        var app = DeviceApp;
        return _sessions.Keys.ToDictionary(id => id, id => SafeStr(() => app.VaultEffectiveAccount(id)) ?? "");
    }

    // The accounts are read again; an open space whose account changed restarts its sync.
    private void AfterAccountChange(Dictionary<string, string> before)
    {
        NotifyAccountsChanged();
        foreach (var id in AccountRules.SpacesWhoseAccountChanged(before, EffectiveAccountsSnapshot()))
            if (SessionFor(id) is { } session) RestartSessionSync(session);
    }

    /// <summary>
    /// The account's standing changed (its entitlement): the open spaces that work under it
    /// restart their sync, so what they sync follows what the account now allows.
    /// </summary>
    internal void SyncAccountDidChange(string email)
    {
        var ids = VaultIdsUsing(email).ToHashSet();
        foreach (var session in _sessions.Values.Where(s => ids.Contains(s.VaultId)).ToList())
            RestartSessionSync(session);
    }

    // The engine stops off the UI thread, then starts again unless the space closed meanwhile.
    private async void RestartSessionSync(VaultSession session)
    {
        if (session.SyncStartInFlight || TearingDown) return;
        var app = session.App;
        await Task.Run(() => { try { app.SyncStop(); } catch { } });
        if (!TearingDown && ReferenceEquals(SessionFor(session.VaultId), session))
            StartSessionSync(session);
    }
}
