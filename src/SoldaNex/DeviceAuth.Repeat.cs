/*
 * Checks that the Windows user consent verifier is available, then asks it to verify the user with
 * a prompt tied to the owner window. Every failure, whether an exception, an unavailable verifier
 * or an outcome other than Verified, becomes a QuanotroException.Other with one of two keys.
 * Returning normally means the user was verified.
 */
using System.Windows;
using uniffi.quanotro_ffi;
using Windows.Security.Credentials.UI;

namespace SoldaNex;

/// <summary>OS 사용자 확인(Windows Hello 등)으로 하는 기기 인증.</summary>
internal static class DeviceAuth
{
    /// <summary>OS 사용자 확인을 요청한다 — 확인을 쓸 수 없거나 실패하면 예외를 던진다.</summary>
    public static async Task Authenticate(Window owner, string reason)
    {
        UserConsentVerifierAvailability availability;
        try
        {
            availability = await UserConsentVerifier.CheckAvailabilityAsync();
        }
        catch
        {
            throw new QuanotroException.Other("security.unlock_device_unavailable");
        }

        if (availability != UserConsentVerifierAvailability.Available)
        {
            throw new QuanotroException.Other("security.unlock_device_unavailable");
        }

        // The interop request needs the native handle of the WPF window so that the prompt is
        // parented to it.
        IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(owner).Handle;
        UserConsentVerificationResult result;
        try
        {
            result = await UserConsentVerifierInterop.RequestVerificationForWindowAsync(
                hwnd, reason);
        }
        catch
        {
            throw new QuanotroException.Other("security.unlock_device_failed");
        }

        if (result != UserConsentVerificationResult.Verified)
        {
            throw new QuanotroException.Other("security.unlock_device_failed");
        }
    }
}
