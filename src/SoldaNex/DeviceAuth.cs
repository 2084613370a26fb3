/*
 * Re-checks the user through Windows Hello: it first checks availability, then shows the
 * verification prompt parented to the given window. Every failure, thrown or reported, becomes one
 * of two `security.*` tokens.
 */
using Windows.Security.Credentials.UI;
using uniffi.quanotro_ffi;
using WinRT;

namespace SoldaNex;

/// Desktop device re-authentication through Windows Hello (PIN, fingerprint or face).
internal static class DeviceAuth
{
    /// Prompt Windows Hello and return normally on verification, else throw
    /// `QuanotroException.Other("security.*")` — a bare token the core's i18n resolves.
    public static async Task Authenticate(System.Windows.Window owner, string reason)
    {
        UserConsentVerifierAvailability availability;
        // Any exception from the availability check is reported as the device being unavailable.
        try { availability = await UserConsentVerifier.CheckAvailabilityAsync(); }
        catch { throw new QuanotroException.Other("security.unlock_device_unavailable"); }
        if (availability != UserConsentVerifierAvailability.Available)
            throw new QuanotroException.Other("security.unlock_device_unavailable");

        // The prompt is parented to the owner window through its handle.
        UserConsentVerificationResult result;
        try
        {
            // The handle is taken from the WPF window, so the prompt is owned by it.
            result = await UserConsentVerifierInterop.RequestVerificationForWindowAsync(
                new System.Windows.Interop.WindowInteropHelper(owner).Handle, reason);
        }
        catch { throw new QuanotroException.Other("security.unlock_device_failed"); }
        // Any result other than `Verified`, including the user cancelling, is reported as a failed
        // unlock.
        if (result != UserConsentVerificationResult.Verified)
            throw new QuanotroException.Other("security.unlock_device_failed");
    }
}
