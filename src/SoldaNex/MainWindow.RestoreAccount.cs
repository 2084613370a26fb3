/*
 * Restore from an account, the window's side: the sign-in of the restore screen, what follows an
 * account being added on this device, and the worker half of the restore-pending dialog, which
 * knocks with the backup's phrase (JoinSendFromBackup), waits for the owner's grant (JoinStatus)
 * and hands the vault to FinishRestore on the UI thread.
 */
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The account pages the restore sign-in links to.
    private const string SignupUrl = "https://www.quanotro.example/accounts/signup/";
    private const string ResetUrl = "https://www.quanotro.example/accounts/password/reset/";

    /// <summary>The restore screen's Login button: signs in, then lists the account's spaces.</summary>
    private void LoginWithAccount(string email, string password)
    {
        _loginEmail = email;
        _ = SignInForRestore(_restoreGen, email, password);
    }

    // ------------------------------------------------------------------ accounts

    /// <summary>
    /// An account was added on this device (sign-in or pairing): the window rereads the accounts,
    /// the spaces whose effective account changed sync under the new one, and the first account
    /// offers to take the unlinked spaces.
    /// </summary>
    internal void AccountAdded(string email, IReadOnlyDictionary<string, string> before, bool wasFirst)
    {
        NotifyAccountsChanged();
        if (AccountRules.SpacesWhoseAccountChanged(before, EffectiveAccountsSnapshot()).Count > 0)
            SyncAccountDidChange(email);
        if (wasFirst) OfferBindUnlinkedSpaces(email);
    }

    // ------------------------------------------------------------------ restore-pending dialog

    /// <summary>Runs <paramref name="action"/> on the UI thread.</summary>
    private void Dispatch(Action action) => Dispatcher.BeginInvoke(action);

    private static void HideError(TextBlock block)
    {
        block.Text = "";
        block.Visibility = Visibility.Collapsed;
    }

    /// <summary>The address a pending restore knocks for: its own account, else the device's default.</summary>
    private string RestoreAccount(PendingRestore pending)
        => NormalizedEmail(pending.Account.Length > 0 ? pending.Account : AccountsNow.DefaultEmail) ?? "";

    /// <summary>
    /// The worker half of a restore: knocks with the owner password, waits for the grant, then
    /// lands the vault through FinishRestore on the UI thread and returns its id. A phrase the
    /// owner's device does not know throws Locked, so the dialog can try a fresher one.
    /// </summary>
    private string JoinFinishRestore(PendingRestore pending, string path, string password, string? phrase, bool remember)
    {
        var app = _pending;
        var email = RestoreAccount(pending);
        var name = Dispatcher.Invoke(() => _settings.GetString("default_author", "").Trim());
        if (name.Length == 0) name = email.Split('@')[0];
        var deviceName = Dispatcher.Invoke(() => DeviceDisplayName);
        try { app.JoinCancel(); } catch { }
        try { app.SetJoinAccount(email); } catch { }
        app.JoinSendFromBackup(phrase ?? pending.Phrase, password, email, name, deviceName, new NoDiscovery());
        JoinStatusFfi? status = null;
        for (var i = 0; i < OrgJoinWaitSeconds && !TearingDown; i++)
        {
            Thread.Sleep(1000);
            try { status = app.JoinStatus(); } catch { continue; }
            if (status.state == "granted") break;
            if (status.state == "wrong-phrase")
            {
                try { app.JoinCancel(); } catch { }
                throw new QuanotroException.Locked();
            }
            if (JoinReturnsToForm(status.state))
            {
                try { app.JoinCancel(); } catch { }
                throw new RestoreRefused(Strings[RestoreStatusKey(status.state, status.message), JoinStatusFallback(status.state)]);
            }
        }
        if (status?.state != "granted")
        {
            try { app.JoinCancel(); } catch { }
            throw new RestoreRefused(Strings["join.status_expired", JoinStatusFallback("expired")]);
        }
        var userName = status.userName.Length > 0 ? status.userName : name;
        return Dispatcher.Invoke(() => FinishRestore(pending, path, password, userName, email, remember, false, email))
            .GetAwaiter().GetResult();
    }

    /// <summary>
    /// The phrase the account's backup list holds now for this space, when it differs from the one
    /// the restore was queued with; null otherwise.
    /// </summary>
    private string? FreshPhrase(PendingRestore pending)
    {
        var email = RestoreAccount(pending);
        if (email.Length == 0) return null;
        try
        {
            var json = DeviceApp.AccountBackupList(email);
            var root = JsonNode.Parse(json);
            var list = root as JsonArray ?? root?["vaults"] as JsonArray;
            var phrase = list?.OfType<JsonObject>()
                .FirstOrDefault(v => v["vault_id"]?.GetValue<string>() == pending.VaultId)?["phrase"]?.GetValue<string>();
            return phrase is { Length: > 0 } && NormalizedPhrase(phrase) != NormalizedPhrase(pending.Phrase) ? phrase : null;
        }
        catch { return null; }
    }
}
