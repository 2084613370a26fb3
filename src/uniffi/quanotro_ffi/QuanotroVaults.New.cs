/*
 * The registry's factory: the older copy of QuanotroVaults (the rest of this file repeated
 * QuanotroVaults.cs and is gone) held the only wrapper of the native registry constructor.
 */
#pragma warning disable 105
using System;
using System.Runtime.CompilerServices;
using System.Threading;
#pragma warning restore 105
namespace uniffi.quanotro_ffi;

partial class QuanotroVaults: IDisposable, IQuanotroVaults {
    /// <summary>
    /// Factory rather than constructor: it lowers the config directory string, calls the native
    /// constructor with the QuanotroError converter, and lifts the returned handle into a new
    /// QuanotroVaults whose counter starts at 1.
    /// </summary>
    public static QuanotroVaults New(string configDir) {
        return FfiConverterTypeQuanotroVaults.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostvaults_new(
        FfiConverterString.INSTANCE.Lower(configDir), ref _status)));
}
}
