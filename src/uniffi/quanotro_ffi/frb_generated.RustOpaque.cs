/*
 * Exposes the native app object's sync, vault, account, folder, backup and interface-text
 * operations as ordinary C# methods. Every method takes the same path: CallWithPointer hands the
 * object's native pointer to a lambda. The lambda lowers each C# argument through an FfiConverter
 * and calls the matching _UniFFILib function with a shared call-status reference. Where the result
 * needs converting, it is lifted back into a C# value. Methods routed through RustCallWithError
 * pass FfiConverterTypeQuanotroError so a failed call can come back as a typed error, while RustCall
 * methods supply no error converter. None of these methods keeps state of its own beyond the
 * pointer each call receives.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;

namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp : IQuanotroApp, IDisposable {
    /// <summary>
    /// The signed byte from the native call is returned as is, with no converter. SyncIsRunning, by
    /// contrast, lifts its result through FfiConverterBoolean, so callers must interpret this sbyte
    /// themselves.
    /// </summary>
    public sbyte SyncHost() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host(thisPtr, ref _status);
            return _retval;
        }));
    }

    /// <summary>
    /// The native byte is returned unchanged, so the value this method can report is limited to 0
    /// through 255 by its type.
    /// </summary>
    public byte SyncHostMaxSessions() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host_max_sessions(thisPtr, ref _status);
            return _retval;
        }));
    }

    /// <summary>
    /// The port arrives as a raw ushort (0 to 65535) with no lifting step. SyncStart, by contrast,
    /// lifts its ushort result through FfiConverterUInt16.
    /// </summary>
    public ushort SyncHostPort() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host_port(thisPtr, ref _status);
            return _retval;
        }));
    }

    /// <summary>
    /// Both email and on are lowered before the call. Because the call runs through
    /// RustCallWithError with the QuanotroError converter, a failure reported in the status reaches
    /// the caller instead of being dropped.
    /// </summary>
    public void AccountSetBackupEnabled(string email, bool on) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_set_backup_enabled(thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterBoolean.INSTANCE.Lower(on), ref _status);
        }));
    }

    /// <summary>
    /// The default ignore rules come back as one lifted string. Any splitting into separate
    /// patterns is left to the caller.
    /// </summary>
    public string SyncIgnoreDefaults() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_defaults(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The result has the same single-string shape as SyncIgnoreDefaults, but it comes from a
    /// separate native function, so the two values can differ.
    /// </summary>
    public string SyncIgnorePatterns() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_patterns(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The interval is returned as an unlifted uint. A zero value passes straight through, since
    /// nothing here checks it.
    /// </summary>
    public uint SyncIntervalSecs() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_interval_secs(thisPtr, ref _status);
            return _retval;
        }));
    }

    /// <summary>
    /// Unlike SyncHost and SyncWanEnabled, this result passes through FfiConverterBoolean.Lift, so
    /// the caller always gets a bool.
    /// </summary>
    public bool SyncIsRunning() {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_is_running(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// Four inputs are lowered: deviceName as a string, manualPeers as a string sequence, listener
    /// through FfiConverterTypeSyncListener, and discovery through an optional converter. Only
    /// discovery may be null. The ushort result is lifted through FfiConverterUInt16, and failures
    /// travel through the QuanotroError converter.
    /// </summary>
    public ushort SyncStart(string deviceName, string[] manualPeers, SyncListener listener, DiscoveryProvider? discovery) {
        return CallWithPointer(thisPtr => FfiConverterUInt16.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_start(thisPtr, FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterSequenceString.INSTANCE.Lower(manualPeers), FfiConverterTypeSyncListener.INSTANCE.Lower(listener), FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(discovery), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// This is a lifted string from its own native function, with no error converter. A problem on
    /// the native side does not arrive as a QuanotroError here.
    /// </summary>
    public string SyncStatus() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_status(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// This call is separate from SyncStatus and returns its own lifted string, so the two results
    /// need not match.
    /// </summary>
    public string SyncStatusFull() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_status_full(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// SyncStop is one native call. SyncStopBegin and SyncStopFinish below are two independent
    /// calls, and nothing in this class makes callers invoke them in any particular order.
    /// </summary>
    public void SyncStop() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop(thisPtr, ref _status);
        }));
    }

    public void SyncStopBegin() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_begin(thisPtr, ref _status);
        }));
    }

    /// <summary>
    /// budgetMs is lowered as a UInt64 and passed straight through. Its range and meaning for 0 are
    /// decided on the native side, not here.
    /// </summary>
    public void SyncStopFinish(ulong budgetMs) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_finish(thisPtr, FfiConverterUInt64.INSTANCE.Lower(budgetMs), ref _status);
        }));
    }

    /// <summary>
    /// Both email and password are lowered as plain strings in that order. Both parameters are
    /// string, so swapping the arguments would still compile.
    /// </summary>
    public void AccountSetOrgPassword(string email, string password) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_set_org_password(thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(password), ref _status);
        }));
    }

    /// <summary>
    /// Like SyncHost, this returns a raw sbyte instead of a lifted bool, so the caller decides what
    /// each value means.
    /// </summary>
    public sbyte SyncWanEnabled() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_enabled(thisPtr, ref _status);
            return _retval;
        }));
    }

    /// <summary>
    /// The server setting is returned as a lifted string through RustCall, with no QuanotroError
    /// converter involved.
    /// </summary>
    public string SyncWanServer() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_server(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// key is always lowered as a string. argsJson goes through FfiConverterOptionalString, so null
    /// reaches the native side as an absent value, which is distinct from an empty string.
    /// </summary>
    public string T(string key, string? argsJson) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_t(thisPtr, FfiConverterString.INSTANCE.Lower(key), FfiConverterOptionalString.INSTANCE.Lower(argsJson), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// Unlock, UnlockCached and UnlockDevice are three separate native entry points. Only Unlock
    /// takes a password and the remember flag, while the other two receive just the path. All three
    /// report failures through the QuanotroError converter.
    /// </summary>
    public void Unlock(string path, string password, bool remember) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock(thisPtr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(password), FfiConverterBoolean.INSTANCE.Lower(remember), ref _status);
        }));
    }

    /// <summary>
    /// Only the path is lowered here, and the native side decides whether the unlock succeeds. A
    /// failure arrives as a QuanotroError through RustCallWithError.
    /// </summary>
    public void UnlockCached(string path) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock_cached(thisPtr, FfiConverterString.INSTANCE.Lower(path), ref _status);
        }));
    }

    /// <summary>
    /// Like UnlockCached, this lowers only the path. It calls a different native function, so the
    /// two can succeed or fail independently.
    /// </summary>
    public void UnlockDevice(string path) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock_device(thisPtr, FfiConverterString.INSTANCE.Lower(path), ref _status);
        }));
    }

    /// <summary>
    /// All four arguments are non-nullable strings lowered in this order. Every call therefore
    /// supplies every field, and mixing up name, icon and description would still compile.
    /// </summary>
    public void UpdateFolder(string folderId, string name, string icon, string description) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_update_folder(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(icon), FfiConverterString.INSTANCE.Lower(description), ref _status);
        }));
    }

    /// <summary>
    /// Each vaultId lookup is a separate native call returning a lifted string. VaultAccountState
    /// and VaultEffectiveAccount query the same id through different functions, so their results
    /// may differ.
    /// </summary>
    public string VaultAccount(string vaultId) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_account(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status);
            return _retval;
        })));
    }

    public string VaultAccountState(string vaultId) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_account_state(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The four string parameters are lowered positionally: ownerPassword, name, deviceName, then
    /// platform. Since every parameter is a string, argument order is the only thing keeping them
    /// apart.
    /// </summary>
    public void VaultAddAccountAsOwner(string ownerPassword, string name, string deviceName, string platform) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_add_account_as_owner(thisPtr, FfiConverterString.INSTANCE.Lower(ownerPassword), FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterString.INSTANCE.Lower(platform), ref _status);
        }));
    }

    /// <summary>
    /// This binds to the native accounts_json function, whose symbol has no vault prefix even
    /// though the C# method has one.
    /// </summary>
    public string VaultAccountsJson() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_accounts_json(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// email comes before name here, which is the reverse of VaultAdoptIdentity and
    /// VaultClaimIdentityAsOwner. Passing the arguments in the wrong order still compiles.
    /// </summary>
    public void VaultAddParticipant(string email, string name) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_add_participant(thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(name), ref _status);
        }));
    }

    /// <summary>
    /// The arguments are lowered as name, email, deviceName, platform, the same order that
    /// VaultClaimIdentityAsOwner uses.
    /// </summary>
    public void VaultAdoptIdentity(string name, string email, string deviceName, string platform) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_identity(thisPtr, FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterString.INSTANCE.Lower(platform), ref _status);
        }));
    }

    /// <summary>
    /// Only the password is lowered, and failures come back through the QuanotroError converter.
    /// </summary>
    public void VaultAdoptSpacePassword(string password) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_space_password(thisPtr, FfiConverterString.INSTANCE.Lower(password), ref _status);
        }));
    }

    /// <summary>
    /// paths is lowered as a sequence, and the reply is lifted into an array of
    /// VaultBackupStatusFfi. This call runs through RustCall without the QuanotroError converter,
    /// unlike VaultBackupPush, which takes the same input.
    /// </summary>
    public VaultBackupStatusFfi[] VaultBackupEligibility(VaultPathFfi[] paths) {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeVaultBackupStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_eligibility(thisPtr, FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The result is lifted to bool through FfiConverterBoolean, with no error converter.
    /// </summary>
    public bool VaultBackupEnabled() {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_enabled(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// vaultId is lowered, and failures come back as QuanotroError through RustCallWithError.
    /// </summary>
    public void VaultBackupForget(string vaultId) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_forget(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status);
        }));
    }

    /// <summary>
    /// The backup list comes back as one lifted string, and any parsing is left to the caller.
    /// </summary>
    public string VaultBackupList() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_list(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// This takes the same VaultPathFfi sequence as VaultBackupEligibility but runs with the
    /// QuanotroError converter. It lifts a uint through FfiConverterUInt32.
    /// </summary>
    public uint VaultBackupPush(VaultPathFfi[] paths) {
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_push(thisPtr, FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The argument order matches VaultAdoptIdentity, but this call goes to a different native
    /// function.
    /// </summary>
    public void VaultClaimIdentityAsOwner(string name, string email, string deviceName, string platform) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_claim_identity_as_owner(thisPtr, FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterString.INSTANCE.Lower(platform), ref _status);
        }));
    }

    /// <summary>
    /// Only vaultId is lowered, and failures arrive as QuanotroError.
    /// </summary>
    public void VaultClearAccount(string vaultId) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_clear_account(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status);
        }));
    }

    /// <summary>
    /// folderId is optional and lowered through FfiConverterOptionalString, so null is allowed.
    /// attachmentId and name are required. The FileMeta result is lifted through
    /// FfiConverterTypeFileMeta.
    /// </summary>
    public FileMeta AddFolderFile(string? folderId, string attachmentId, string name) {
        return CallWithPointer(thisPtr => FfiConverterTypeFileMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_add_folder_file(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(folderId), FfiConverterString.INSTANCE.Lower(attachmentId), FfiConverterString.INSTANCE.Lower(name), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// deviceId and password are lowered in that order. Both are strings, so swapping them would
    /// still compile.
    /// </summary>
    public void VaultConfirmDevice(string deviceId, string password) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_device(thisPtr, FfiConverterString.INSTANCE.Lower(deviceId), FfiConverterString.INSTANCE.Lower(password), ref _status);
        }));
    }

    /// <summary>
    /// The fingerprint string is lowered as given, with no normalisation in this method.
    /// </summary>
    public void VaultConfirmOwnerFingerprint(string fingerprint) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_owner_fingerprint(thisPtr, FfiConverterString.INSTANCE.Lower(fingerprint), ref _status);
        }));
    }

    /// <summary>
    /// The fingerprint is returned as a lifted string through RustCall, with no error converter.
    /// </summary>
    public string VaultDeviceKeyFingerprint() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_device_key_fingerprint(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The device trust data comes back as a single lifted string for the caller to parse.
    /// </summary>
    public string VaultDevicesTrust() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_devices_trust(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// This uses its own native function, separate from VaultAccount, for the same vaultId input.
    /// </summary>
    public string VaultEffectiveAccount(string vaultId) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_effective_account(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The current vault id is returned as a lifted string without any error converter.
    /// </summary>
    public string VaultId() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_id(thisPtr, ref _status);
            return _retval;
        })));
    }

    /// <summary>
    /// The result is lifted through FfiConverterBoolean, so the caller always receives a bool.
    /// </summary>
    public bool VaultIdentityDeferred() {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            var _retval = _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_identity_deferred(thisPtr, ref _status);
            return _retval;
        })));
    }
}
