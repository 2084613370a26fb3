/*
 * The vault information page's Sync, Share and Security pieces beside MainWindow.VaultInfoUsers.cs and
 * MainWindow.VaultInfoSections.cs: the LAN and internet switches applied to the space's sync engine,
 * the share section's identity and first sync, and the space password change's fields.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // ------------------------------------------------------------------ sync

    /// <summary>Internet sync is a Pro feature: it needs an entitled account on this device.</summary>
    private bool ProActive() => ProEntitled(DeviceApp);

    /// <summary>Internet sync goes through the server; the user agrees before it is turned on.</summary>
    private bool ConfirmProEnable()
        => MessageBox.Show(TopWindow(),
               Strings["settings.sync_wan_confirm", "인터넷 동기화는 암호화된 변경 내용을 서버를 거쳐 다른 기기로 보냅니다. 켤까요?"],
               Strings["settings.sync_wan", "인터넷 동기화"], MessageBoxButton.YesNo, MessageBoxImage.Question)
           == MessageBoxResult.Yes;

    /// <summary>
    /// LAN sync on starts the space's sync engine if it is not running; off stops it unless
    /// internet sync still needs it.
    /// </summary>
    private void ApplyLanSync(VaultSession session, bool on)
    {
        if (on)
        {
            if (!SafeBool(session.App.SyncIsRunning)) StartSessionSync(session);
        }
        else if (!SettingsFor(session).GetBool("sync_wan_enabled", false))
        {
            session.App.SyncStop();
        }
        ApplyStatusVisibility(on);
    }

    /// <summary>The internet switch as saved goes to the core (SetSyncWanEnabled); the engine runs if it must.</summary>
    private void WanReconfigure(VaultSession session, AppSettings settings)
    {
        var on = settings.GetBool("sync_wan_enabled", false);
        try { session.App.SetSyncWanEnabled(on); }
        catch (Exception ex) { Error(ErrorText(ex)); return; }
        if (on && !SafeBool(session.App.SyncIsRunning)) StartSessionSync(session);
        RefreshVaultInfoSync();
    }

    /// <summary>
    /// Turns LAN sync on for a space whose page still shows it and starts its engine. False when
    /// the page moved on or the last start failed.
    /// </summary>
    private bool StartSyncIfVaultCurrent(VaultSession session, Func<bool> stillCurrent)
    {
        if (!stillCurrent() || SessionFor(session.VaultId) != session) return false;
        SettingsFor(session).Set("sync_lan_enabled", System.Text.Json.Nodes.JsonValue.Create(true));
        if (!SafeBool(session.App.SyncIsRunning)) StartSessionSync(session);
        return session.SyncStartError.Length == 0;
    }

    /// <summary>Why the space's sync did not start, or null when nothing failed.</summary>
    private string? SyncStartFailureMessage(VaultSession session)
        => session.SyncStartError is { Length: > 0 } err
            ? Strings["sync.start_failed_prefix", "시작 실패 — {error}", ("error", err)]
            : null;

    /// <summary>
    /// The share section's step: this device records the owner's identity in the space
    /// (VaultClaimIdentityAsOwner). Null on success, else the message to show.
    /// </summary>
    private async Task<string?> ShareIdentityAsync(QuanotroApp app, string name, string email)
    {
        var deviceName = DeviceDisplayName;
        try
        {
            await Task.Run(() => app.VaultClaimIdentityAsOwner(name.Trim(), email, deviceName, PlatformTag));
            return null;
        }
        catch (Exception ex) { return ErrorText(ex); }
    }

    // ------------------------------------------------------------------ space password

    /// <summary>A labelled password row in <paramref name="parent"/>.</summary>
    private static PasswordBox SecurityPasswordRow(System.Windows.Controls.Panel parent, string label)
        => SecretField(parent, label);

    /// <summary>The confirmation row's border tells whether it matches the new password.</summary>
    private static void SecurityPwHints(PasswordBox newPw, PasswordBox confirmPw)
    {
        if (confirmPw.Password.Length == 0) confirmPw.ClearValue(Control.BorderBrushProperty);
        else confirmPw.BorderBrush = confirmPw.Password == newPw.Password ? InfoOk : InfoError;
    }

    private static void FocusPassword(PasswordBox box)
    {
        box.Focus();
        Keyboard.Focus(box);
    }

    /// <summary>A space password shorter than eight characters is refused.</summary>
    private static bool IsWeakSpacePassword(string password) => password.Length < 8;

    /// <summary>A core call off the UI thread; the caller awaits its answer.</summary>
    private static Task<T> BeginRead<T>(Func<T> read) => Task.Run(read);

    /// <summary>The page is gone (closed or the app closing) once an await returns.</summary>
    private bool IsGone() => TearingDown || _vaultInfoId == null;

    /// <summary>The outcome of a password change: the error and the field to fix, or neither.</summary>
    private sealed record PasswordChangeResult(string? Err, PasswordBox? FocusField);

    /// <summary>
    /// Changes the space password (SpacePasswordChange). A wrong current password points back at
    /// its field; any other refusal at the new one.
    /// </summary>
    private PasswordChangeResult ChangeSpacePassword(QuanotroApp app, string oldPassword, string newPassword,
                                                     PasswordBox oldPw, PasswordBox newPw)
    {
        try
        {
            app.SpacePasswordChange(oldPassword, newPassword);
            return new PasswordChangeResult(null, null);
        }
        catch (Exception ex)
        {
            return new PasswordChangeResult(ErrorText(ex), ex is QuanotroException.WrongPassword ? oldPw : newPw);
        }
    }

    private static void ClearPasswordRows(PasswordBox[] rows)
    {
        foreach (var row in rows) row.Clear();
    }

    /// <summary>After a refusal only the current password is typed again; the new one stays.</summary>
    private static void ClearPasswordRowsOnError(PasswordBox[] rows) => rows[0].Clear();
}
