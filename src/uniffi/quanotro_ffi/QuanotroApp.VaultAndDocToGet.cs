/*
 * Exposes vault, device, permission and document operations of a native library to C# by
 * forwarding each call across the foreign-function boundary. Every public instance method follows
 * one path: CallWithPointer hands the lambda the native object handle as thisPtr, arguments are
 * lowered by FfiConverter instances into native form, the _UniFFILib entry point runs with a ref
 * status, and the reply is lifted back into a C# value. Calls wrapped in RustCallWithError map a
 * failing status through the QuanotroError converter, while plain RustCall calls have no such
 * mapping. ForVault creates instances, and FreeRustArcPtr and CloneRustArcPtr release or duplicate
 * the native reference held in the shared pointer field.
 */
using System;

namespace uniffi.quanotro_ffi {

partial class QuanotroApp : IQuanotroApp, IDisposable
{
    /// <summary>
    /// Both strings are lowered left to right before the native entry point runs. There is no
    /// return value, so a failing status can only reach the caller through the QuanotroError
    /// converter.
    /// </summary>
    public void VaultConfirmDevice(string deviceId, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_device(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(deviceId),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// The fingerprint is lowered exactly as given, with no trimming or format check on the C#
    /// side.
    /// </summary>
    public void VaultConfirmOwnerFingerprint(string fingerprint) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_owner_fingerprint(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(fingerprint),
        ref _status
    )));

    /// <summary>
    /// Goes through RustCall with no error converter, so a failing status is not mapped to
    /// QuanotroError here, unlike the confirm methods above.
    /// </summary>
    public string VaultDeviceKeyFingerprint()
    {
        // Lift wraps the RustCall result, so the string is converted only after the native call
        // has returned normally.
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_device_key_fingerprint(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The native sequence is lifted element by element into a DeviceTrustFfi array, and an empty
    /// native list yields an empty array.
    /// </summary>
    public DeviceTrustFfi[] VaultDevicesTrust()
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeDeviceTrustFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_devices_trust(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Unlike the parameterless getters around it, this lookup goes through RustCallWithError, so a
    /// failure for the given vaultId surfaces as a QuanotroError.
    /// </summary>
    public string VaultEffectiveAccount(string vaultId)
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_effective_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status
    ))));
    }

    /// <summary>
    /// The reply is lifted with the optional-string converter, so callers can receive null when the
    /// native side reports no value, even though the declared return type is string.
    /// </summary>
    public string VaultId()
    {
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_id(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// A native boolean is lifted to bool through plain RustCall, with no QuanotroError mapping.
    /// </summary>
    public bool VaultIdentityDeferred()
    {
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_identity_deferred(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The path is lowered unchanged and the native reply is lifted as a non-optional string, so
    /// success always yields a value and failure goes through QuanotroError.
    /// </summary>
    public string VaultInspectJoinTargetForGrant(string path)
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_inspect_join_target_for_grant(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(path),
        ref _status
    ))));
    }

    /// <summary>
    /// Lifted with the optional-string converter, so this can return null when the native side has
    /// no phrase to report.
    /// </summary>
    public string VaultKeyPhrase()
    {
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_key_phrase(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Lifted with the optional IdentityFfi converter, so the result is null when the native side
    /// returns no identity, despite the non-nullable signature.
    /// </summary>
    public IdentityFfi VaultLocalIdentity()
    {
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeIdentityFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_local_identity(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// A plain boolean query lifted through RustCall, with no arguments beyond the handle.
    /// </summary>
    public bool VaultNeedsSpacePassword()
    {
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_needs_space_password(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Only the password is sent. Any outcome other than failure is invisible to the caller,
    /// because the method returns nothing.
    /// </summary>
    public void VaultOverrideOwnerKey(string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_override_owner_key(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// This calls a different native entry point from VaultOwnerKeyFingerprint below, so the two
    /// getters are not interchangeable even though both lift a plain string.
    /// </summary>
    public string VaultOwnOwnerKeyFingerprint()
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_own_owner_key_fingerprint(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Lifts a sequence of strings, so the caller gets a string array whose length follows the
    /// native list, empty when the list is.
    /// </summary>
    public string[] VaultOwnerKeyCandidates()
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_candidates(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// A non-optional string getter through RustCall. A failing status is not turned into
    /// QuanotroError.
    /// </summary>
    public string VaultOwnerKeyFingerprint()
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_fingerprint(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// A boolean flag lifted through plain RustCall.
    /// </summary>
    public bool VaultOwnerKeyUnpublished()
    {
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_unpublished(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Uses the optional-string converter, so a missing native path arrives as null.
    /// </summary>
    public string VaultPath()
    {
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_path(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Each native entry is lifted into a PendingDeviceFfi, in the order the native sequence gives
    /// them.
    /// </summary>
    public PendingDeviceFfi[] VaultPendingDeviceConfirmations()
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypePendingDeviceFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_pending_device_confirmations(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Same shape as VaultOverrideOwnerKey: a password is lowered and sent to its own native entry
    /// point, with failure mapped through QuanotroError.
    /// </summary>
    public void VaultPublishOwnerKey(string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_publish_owner_key(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// Arguments are positional: deviceName is lowered first and platform second, so swapping them
    /// at the call site would hand each value to the other native parameter.
    /// </summary>
    public void VaultRefreshThisDevice(string deviceName, string platform) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_refresh_this_device(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterString.INSTANCE.Lower(platform),
        ref _status
    )));

    /// <summary>
    /// Takes only the device id, unlike VaultRemoveDevice below, which also lowers a password.
    /// </summary>
    public void VaultRejectDevice(string deviceId) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_reject_device(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(deviceId),
        ref _status
    )));

    /// <summary>
    /// The deviceId and password are lowered in that order and sent in one native call. There is no
    /// result beyond success or a QuanotroError.
    /// </summary>
    public void VaultRemoveDevice(string deviceId, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_device(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(deviceId),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// The whole deviceIds array is lowered as one sequence and sent in a single native call
    /// together with the password. The native uint reply is lifted with the UInt32 converter and
    /// returned as reported.
    /// </summary>
    public uint VaultRemoveDevices(string[] deviceIds, string password)
    {
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_devices(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(deviceIds),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    ))));
    }

    /// <summary>
    /// Sends only the email. The companion VaultRemoveUserSigned uses a separate native entry point
    /// that also takes a password.
    /// </summary>
    public void VaultRemoveUser(string email) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status
    )));

    /// <summary>
    /// The email is lowered first and the password second, then sent to the signed removal entry
    /// point.
    /// </summary>
    public void VaultRemoveUserSigned(string email, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user_signed(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// A non-optional string lifted through RustCall, so no QuanotroError mapping applies.
    /// </summary>
    public string VaultRemovedNoticeKey()
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_removed_notice_key(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Lowers the fingerprint and calls the repin entry point, with failure reported through
    /// QuanotroError.
    /// </summary>
    public void VaultRepinOwnerKey(string fingerprint) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_repin_owner_key(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(fingerprint),
        ref _status
    )));

    /// <summary>
    /// Only the vaultId is passed, and the call returns nothing on success.
    /// </summary>
    public void VaultRestoreApplyDefaults(string vaultId) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_restore_apply_defaults(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status
    )));

    /// <summary>
    /// Lifted through the RosterReviewFfi sequence converter into an array in native order.
    /// </summary>
    public RosterReviewFfi[] VaultRosterForReview()
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeRosterReviewFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_roster_for_review(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// A boolean lifted through plain RustCall.
    /// </summary>
    public bool VaultSelfRemovedByRoster()
    {
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_self_removed_by_roster(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The vaultId is lowered before the email, matching the order of the native parameters.
    /// </summary>
    public void VaultSetAccount(string vaultId, string email) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),FfiConverterString.INSTANCE.Lower(email),
        ref _status
    )));

    /// <summary>
    /// The email and level are both passed as strings, so the C# side does no validation of level.
    /// </summary>
    public void VaultSetDefaultGrant(string email, string level) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(level),
        ref _status
    )));

    /// <summary>
    /// Same arguments as VaultSetDefaultGrant plus a password lowered third, sent to a separate
    /// signed entry point.
    /// </summary>
    public void VaultSetDefaultGrantSigned(string email, string level, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant_signed(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(level),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// Three strings are lowered in the order email, sectionId, level. The level string is not
    /// checked before crossing.
    /// </summary>
    public void VaultSetSectionGrant(string email, string sectionId, string level) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterString.INSTANCE.Lower(level),
        ref _status
    )));

    /// <summary>
    /// Adds the password as a fourth lowered argument to the signed section-grant entry point.
    /// </summary>
    public void VaultSetSectionGrantSigned(string email, string sectionId, string level, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant_signed(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterString.INSTANCE.Lower(level),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// The role is a free-form string lowered as-is after the email.
    /// </summary>
    public void VaultSetUserRole(string email, string role) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(role),
        ref _status
    )));

    /// <summary>
    /// The signed variant of VaultSetUserRole lowers the password third.
    /// </summary>
    public void VaultSetUserRoleSigned(string email, string role, string password) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role_signed(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(role),FfiConverterString.INSTANCE.Lower(password),
        ref _status
    )));

    /// <summary>
    /// The days value is lowered as an unsigned 32-bit value, so negatives cannot be passed. For
    /// example, days = 30 reaches the native side as 30 unchanged. Failures map to QuanotroError.
    /// </summary>
    public StaleDeviceFfi[] VaultStaleDevices(uint days)
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeStaleDeviceFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stale_devices(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(days),
        ref _status
    ))));
    }

    /// <summary>
    /// The includeDiskUsage flag is lowered as a native boolean. The reply is lifted with the
    /// VaultStats record converter.
    /// </summary>
    public VaultStats VaultStats(bool includeDiskUsage)
    {
        return CallWithPointer((thisPtr) => FfiConverterTypeVaultStats.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stats(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(includeDiskUsage),
        ref _status
    ))));
    }

    /// <summary>
    /// A non-optional string lifted through RustCall.
    /// </summary>
    public string VaultTrustState()
    {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_trust_state(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The native count is lifted with the UInt32 converter, so it is never negative.
    /// </summary>
    public uint VaultUnsharedChanges()
    {
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_unshared_changes(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Each native user record is lifted into a UserFfi, in native order.
    /// </summary>
    public UserFfi[] VaultUsers()
    {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeUserFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_users(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Builds a wrapper around the pointer returned by the native constructor after lowering
    /// configDir and vaultId. Because this uses RustCall rather than RustCallWithError, a failing
    /// status is not mapped to QuanotroError.
    /// </summary>
    public static QuanotroApp ForVault(string configDir, string vaultId) => new QuanotroApp(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostapp_for_vault(FfiConverterString.INSTANCE.Lower(configDir),FfiConverterString.INSTANCE.Lower(vaultId),
    ref _status
    )));

    /// <summary>
    /// Passes the stored pointer field straight to the native free function, bypassing
    /// CallWithPointer, to release this wrapper's reference to the native object.
    /// </summary>
    void FreeRustArcPtr() =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_free_memostapp(pointer, ref status)
    );

    /// <summary>
    /// Asks the native side for another reference to the same object and returns it as a new
    /// IntPtr, reading the pointer field directly.
    /// </summary>
    IntPtr CloneRustArcPtr() =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_clone_memostapp(pointer, ref status)
    );

    /// <summary>
    /// The version id is lowered with the Int64 converter, so the full long range crosses
    /// unchanged, and the reply is lifted as a non-optional string.
    /// </summary>
    public string DocVersionContent(long versionId) {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_version_content(
        thisPtr,
        FfiConverterInt64.INSTANCE.Lower(versionId),
        ref _status
    ))));
    }

    /// <summary>
    /// The tag is lowered as a string and the reply is lifted into a DocMeta array, which is empty
    /// when nothing matches on the native side.
    /// </summary>
    public DocMeta[] DocsWithTag(string tag) {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_docs_with_tag(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(tag),
        ref _status
    ))));
    }

    /// <summary>
    /// The optional DocMeta converter lets the native side report an unknown docId as null,
    /// separately from a QuanotroError failure.
    /// </summary>
    public DocMeta? DocumentMeta(string docId) {
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_document_meta(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status
    ))));
    }

    /// <summary>
    /// The reply is lifted with the non-optional DocMeta converter, so a successful call always
    /// yields a DocMeta.
    /// </summary>
    public DocMeta DuplicateDocument(string docId) {
        return CallWithPointer((thisPtr) => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_duplicate_document(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status
    ))));
    }

    /// <summary>
    /// Takes no arguments beyond the handle. As an expression-bodied void member, any value from
    /// CallWithPointer is discarded.
    /// </summary>
    public void EmptyTrash() =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash(
        thisPtr,
        ref _status
    )));

    /// <summary>
    /// Calls its own native entry point rather than EmptyTrash, and returns the uint that entry
    /// point reports.
    /// </summary>
    public uint EmptyTrashAndCountWaiting() {
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_and_count_waiting(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// Lifts a single EmptyTrashProgressFfi record per call.
    /// </summary>
    public EmptyTrashProgressFfi EmptyTrashProgress() {
        return CallWithPointer((thisPtr) => FfiConverterTypeEmptyTrashProgressFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_progress(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The name is lowered and the native reply is lifted as a FolderMeta, with failure mapped to
    /// QuanotroError.
    /// </summary>
    public FolderMeta EnsureHomeSection(string name) {
        return CallWithPointer((thisPtr) => FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_home_section(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(name),
        ref _status
    ))));
    }

    /// <summary>
    /// previousOrder is lowered as one string sequence, keeping array order, in a single native
    /// call.
    /// </summary>
    public void EnsureSidebarBlocks(string[] previousOrder) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sidebar_blocks(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(previousOrder),
        ref _status
    )));

    /// <summary>
    /// A parameterless native call with QuanotroError mapping and no result.
    /// </summary>
    public void EnsureSortOrder() =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sort_order(
        thisPtr,
        ref _status
    )));

    /// <summary>
    /// The attachmentId comes before destPath. The destination path is passed as a string without
    /// any file-system check on the C# side.
    /// </summary>
    public void ExportAttachment(string attachmentId, string destPath) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_attachment(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(attachmentId),FfiConverterString.INSTANCE.Lower(destPath),
        ref _status
    )));

    /// <summary>
    /// Mirrors ExportAttachment with a document id as the first argument.
    /// </summary>
    public void ExportNote(string docId, string destPath) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_note(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(destPath),
        ref _status
    )));

    /// <summary>
    /// Lifted with the optional-string converter, so the nullable return covers the case where the
    /// native side returns no value.
    /// </summary>
    public string? FetchBookmarkImage(string url) {
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_bookmark_image(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(url),
        ref _status
    ))));
    }

    /// <summary>
    /// Same shape as FetchBookmarkImage, with its own entry point: a nullable string result and
    /// QuanotroError on failure.
    /// </summary>
    public string? FetchImage(string url) {
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_image(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(url),
        ref _status
    ))));
    }

    /// <summary>
    /// Unlike the two image fetchers, the reply is lifted as a non-optional string, so success
    /// always yields text.
    /// </summary>
    public string FetchUrlText(string url) {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_url_text(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(url),
        ref _status
    ))));
    }

    /// <summary>
    /// folderId goes through the optional-string converter, so passing null sends an absent value
    /// rather than an empty string.
    /// </summary>
    public string FolderAccess(string? folderId) {
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access(
        thisPtr,
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status
    ))));
    }

    /// <summary>
    /// Returns the FolderAccess record type, which shares its name with the FolderAccess method
    /// above but is lifted through a record converter.
    /// </summary>
    public FolderAccess FolderAccessLevels() {
        return CallWithPointer((thisPtr) => FfiConverterTypeFolderAccess.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access_levels(
        thisPtr,
        ref _status
    ))));
    }

    /// <summary>
    /// The path is lowered and sent to the forget entry point, and the call returns nothing.
    /// </summary>
    public void ForgetVault(string path) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_forget_vault(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(path),
        ref _status
    )));

    /// <summary>
    /// The docId is lowered and each native backlink entry is lifted into a BacklinkRec array,
    /// which may be empty.
    /// </summary>
    public BacklinkRec[] GetBacklinks(string docId) {
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeBacklinkRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_backlinks(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status
    ))));
    }
}

}
