/*
 * Verifies, when the type is first used, that the native quanotro_ffi library speaks the same
 * scaffolding contract version the bindings were built for, then runs checksum checks and
 * registers the callback interfaces.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;


namespace uniffi.quanotro_ffi;

using System.Runtime.InteropServices;

internal static partial class _UniFFILib {
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint ffi_quanotro_ffi_uniffi_contract_version(
    );
    /// <summary>
    /// The contract check runs first, so a mismatched library fails before any callback
    /// registration runs.
    /// </summary>
    static _UniFFILib() {
        uniffiCheckContractApiVersion();
        uniffiCheckApiChecksums();
        
        UniffiCallbackInterfaceCredentialStore.Register();
        UniffiCallbackInterfaceDiscoveryProvider.Register();
        UniffiCallbackInterfaceMcpListener.Register();
        UniffiCallbackInterfaceSpeechListener.Register();
        UniffiCallbackInterfaceSyncListener.Register();
        
    }
    private static void uniffiCheckContractApiVersion() {
        // Get the bindings contract version from our ComponentInterface
        var bindingsContractVersion = 29;
        // Get the scaffolding contract version by calling the into the dylib
        var scaffoldingContractVersion = _UniFFILib.ffi_quanotro_ffi_uniffi_contract_version();
        // If the library returns 28 instead of 29, this throws; from a static constructor, it
        // surfaces as TypeInitializationException.
        if (bindingsContractVersion != scaffoldingContractVersion) {
            throw new UniffiContractVersionException($"uniffi.quanotro_ffi: uniffi bindings expected version `{bindingsContractVersion}`, library returned `{scaffoldingContractVersion}`");
        }
    }
}
