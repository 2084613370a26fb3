/*
 * Forwards calls on a native core object to exported C functions, one method per export, with each
 * method taking the object's raw handle as thisPtr. Every method lowers its .NET arguments through
 * a shared FfiConverter singleton and invokes the native symbol inside a lambda that carries a
 * status value. It then lifts the native return value back into a .NET type. Methods that pass
 * FfiConverterTypeQuanotroError send a failing status through that converter, while plain RustCall
 * methods supply no domain error type. The static VaultForVault produces the handle that the
 * instance methods then receive.
 */
using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp : IQuanotroApp, System.IDisposable {
            /// <summary>
            /// Shows the pattern most methods follow. The path is lowered by the string converter
            /// inside the lambda, so conversion happens on every call, just before the native
            /// function runs. The native side fills _status by reference, RustCall checks it after
            /// return, and only then is the returned value lifted into a string. No QuanotroError
            /// converter is given, so this call has no typed error path.
            /// </summary>
            internal string VaultInspectJoinTargetForGrant(nint thisPtr, string path) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_inspect_join_target_for_grant(
                    thisPtr, FfiConverterString.INSTANCE.Lower(path), ref _status)));

            /// <summary>
            /// Takes only the handle, and the string is lifted from the native return with no
            /// further processing here, so an empty result reaches the caller unchanged.
            /// </summary>
            internal string VaultKeyPhrase(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_key_phrase(
                    thisPtr, ref _status)));

            internal string VaultLocalIdentity(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_local_identity(
                    thisPtr, ref _status)));

            /// <summary>
            /// Returns one string for the whole set rather than a collection; any splitting or
            /// parsing falls to the caller, since Lift only converts the native buffer.
            /// </summary>
            internal string AllStrings(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_all_strings(
                    thisPtr, ref _status)));

            /// <summary>
            /// Boolean results come back in the FFI's integer form and are turned into bool by
            /// FfiConverterBoolean.Lift; this call passes no QuanotroError converter.
            /// </summary>
            internal bool VaultNeedsSpacePassword(nint thisPtr) =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_needs_space_password(
                    thisPtr, ref _status)));

            /// <summary>
            /// Void methods like this one have no Lift step. RustCallWithError only checks _status,
            /// and when the core reports an error it hands that error to
            /// FfiConverterTypeQuanotroError, so failure surfaces as a thrown error rather than a
            /// return value.
            /// </summary>
            internal void VaultOverrideOwnerKey(nint thisPtr, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_override_owner_key(
                    thisPtr, FfiConverterString.INSTANCE.Lower(password), ref _status));

            internal string VaultOwnOwnerKeyFingerprint(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_own_owner_key_fingerprint(
                    thisPtr, ref _status)));

            /// <summary>
            /// The C# name ends in Json but the native symbol does not; the string is returned
            /// exactly as lifted, with no JSON parsing or validation in this binding.
            /// </summary>
            internal string VaultOwnerKeyCandidatesJson(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_candidates(
                    thisPtr, ref _status)));

            /// <summary>
            /// Calls a different native symbol from VaultOwnOwnerKeyFingerprint above, but the two
            /// share the same shape, so calling the wrong one compiles silently and simply returns
            /// the other value.
            /// </summary>
            internal string VaultOwnerKeyFingerprint(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_fingerprint(
                    thisPtr, ref _status)));

            internal bool VaultOwnerKeyUnpublished(nint thisPtr) =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_unpublished(
                    thisPtr, ref _status)));

            internal string VaultPath(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_path(
                    thisPtr, ref _status)));

            /// <summary>
            /// As with the owner-key candidates, the Json suffix exists only on the C# side; the
            /// lifted string is passed through untouched.
            /// </summary>
            internal string VaultPendingDeviceConfirmationsJson(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_pending_device_confirmations(
                    thisPtr, ref _status)));

            /// <summary>
            /// Has the same signature and error handling as VaultOverrideOwnerKey and differs only
            /// in the native symbol, so the choice between the two rests entirely on which method
            /// the caller invokes.
            /// </summary>
            internal void VaultPublishOwnerKey(nint thisPtr, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_publish_owner_key(
                    thisPtr, FfiConverterString.INSTANCE.Lower(password), ref _status));

            /// <summary>
            /// The deviceName and platform values are lowered in declaration order. Swapping the
            /// two at a call site would still compile, because both are strings.
            /// </summary>
            internal void VaultRefreshThisDevice(nint thisPtr, string deviceName, string platform) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_refresh_this_device(
                    thisPtr, FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterString.INSTANCE.Lower(platform), ref _status));

            /// <summary>
            /// All three arguments are plain strings, including nodesJson, which is lowered
            /// unchanged. No JSON is built or checked on this side, so malformed content is caught
            /// only if the core reports it through the QuanotroError path.
            /// </summary>
            internal void AppendTranscriptParagraphs(nint thisPtr, string docId, string attachmentId, string nodesJson) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_append_transcript_paragraphs(
                    thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(attachmentId), FfiConverterString.INSTANCE.Lower(nodesJson), ref _status));

            internal void VaultRejectDevice(nint thisPtr, string deviceId) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_reject_device(
                    thisPtr, FfiConverterString.INSTANCE.Lower(deviceId), ref _status));

            /// <summary>
            /// Unlike VaultRejectDevice, removal lowers a password as a second string argument
            /// after deviceId.
            /// </summary>
            internal void VaultRemoveDevice(nint thisPtr, string deviceId, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_device(
                    thisPtr, FfiConverterString.INSTANCE.Lower(deviceId), FfiConverterString.INSTANCE.Lower(password), ref _status));

            /// <summary>
            /// The deviceIds array is lowered as one sequence by FfiConverterSequenceString, so all
            /// IDs cross the boundary in a single native call; three IDs, for example, still make
            /// one call. The returned uint is lifted by FfiConverterUInt32, so results range from 0
            /// to uint.MaxValue. A QuanotroError is thrown before any Lift happens.
            /// </summary>
            internal uint VaultRemoveDevices(nint thisPtr, string[] deviceIds, string password) =>
                FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_devices(
                    thisPtr, FfiConverterSequenceString.INSTANCE.Lower(deviceIds), FfiConverterString.INSTANCE.Lower(password), ref _status)));

            internal void VaultRemoveUser(nint thisPtr, string email) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), ref _status));

            /// <summary>
            /// The Signed methods here and below differ from their unsigned twins only by a
            /// trailing password argument and a separate native symbol; both forms map errors
            /// through QuanotroError.
            /// </summary>
            internal void VaultRemoveUserSigned(nint thisPtr, string email, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user_signed(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(password), ref _status));

            internal string VaultRemovedNoticeKey(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_removed_notice_key(
                    thisPtr, ref _status)));

            /// <summary>
            /// The fingerprint is a caller-supplied string, and the binding does no format check,
            /// so an unknown value can be rejected only by the core's QuanotroError status.
            /// </summary>
            internal void VaultRepinOwnerKey(nint thisPtr, string fingerprint) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_repin_owner_key(
                    thisPtr, FfiConverterString.INSTANCE.Lower(fingerprint), ref _status));

            /// <summary>
            /// Takes a vaultId in addition to the handle, so callers supply both, even though the
            /// handle itself came from VaultForVault with a vault ID.
            /// </summary>
            internal void VaultRestoreApplyDefaults(nint thisPtr, string vaultId) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_restore_apply_defaults(
                    thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status));

            internal string VaultRosterForReview(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_roster_for_review(
                    thisPtr, ref _status)));

            internal bool VaultSelfRemovedByRoster(nint thisPtr) =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_self_removed_by_roster(
                    thisPtr, ref _status)));

            /// <summary>
            /// The count comes back through FfiConverterUInt32 on the plain RustCall path, so zero
            /// is an ordinary result and cannot signal a QuanotroError.
            /// </summary>
            internal uint AtRestLegacyCount(nint thisPtr) =>
                FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_legacy_count(
                    thisPtr, ref _status)));

            /// <summary>
            /// Both arguments are strings, so the compiler does not check the order of vaultId and
            /// email at call sites.
            /// </summary>
            internal void VaultSetAccount(nint thisPtr, string vaultId, string email) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_account(
                    thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterString.INSTANCE.Lower(email), ref _status));

            /// <summary>
            /// The level is passed as free text rather than an enum, so a value the core does not
            /// accept can only be reported through QuanotroError.
            /// </summary>
            internal void VaultSetDefaultGrant(nint thisPtr, string email, string level) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(level), ref _status));

            internal void VaultSetDefaultGrantSigned(nint thisPtr, string email, string level, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant_signed(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(level), FfiConverterString.INSTANCE.Lower(password), ref _status));

            /// <summary>
            /// Adds sectionId between email and level; the signed form below keeps that order and
            /// appends the password last.
            /// </summary>
            internal void VaultSetSectionGrant(nint thisPtr, string email, string sectionId, string level) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(sectionId), FfiConverterString.INSTANCE.Lower(level), ref _status));

            internal void VaultSetSectionGrantSigned(nint thisPtr, string email, string sectionId, string level, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant_signed(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(sectionId), FfiConverterString.INSTANCE.Lower(level), FfiConverterString.INSTANCE.Lower(password), ref _status));

            /// <summary>
            /// The role is a free-text string, like level in the grant methods, and is checked only
            /// on the native side.
            /// </summary>
            internal void VaultSetUserRole(nint thisPtr, string email, string role) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(role), ref _status));

            internal void VaultSetUserRoleSigned(nint thisPtr, string email, string role, string password) =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role_signed(
                    thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(role), FfiConverterString.INSTANCE.Lower(password), ref _status));

            /// <summary>
            /// The days value is lowered as an unsigned 32-bit integer, so a negative threshold
            /// cannot be expressed. The returned sequence is lifted into StaleDeviceFfi records by
            /// FfiConverterSequenceTypeStaleDeviceFfi, and no QuanotroError converter is used.
            /// </summary>
            internal StaleDeviceFfi[] VaultStaleDevices(nint thisPtr, uint days) =>
                FfiConverterSequenceTypeStaleDeviceFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stale_devices(
                    thisPtr, FfiConverterUInt32.INSTANCE.Lower(days), ref _status)));

            /// <summary>
            /// The method shares its name with its return type VaultStats, which C# allows. The
            /// includeDiskUsage flag is lowered through FfiConverterBoolean, and the record is
            /// lifted only after RustCallWithError finds no error status.
            /// </summary>
            internal VaultStats VaultStats(nint thisPtr, bool includeDiskUsage) =>
                FfiConverterTypeVaultStats.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stats(
                    thisPtr, FfiConverterBoolean.INSTANCE.Lower(includeDiskUsage), ref _status)));

            internal string VaultTrustState(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_trust_state(
                    thisPtr, ref _status)));

            internal string AtRestNoticeKey(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_notice_key(
                    thisPtr, ref _status)));

            /// <summary>
            /// Like the other uint results, zero is an ordinary value here, and the plain RustCall
            /// path gives this call no typed error.
            /// </summary>
            internal uint VaultUnsharedChanges(nint thisPtr) =>
                FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_unshared_changes(
                    thisPtr, ref _status)));

            /// <summary>
            /// Returns all users as one lifted string, so callers must parse any per-user structure
            /// themselves.
            /// </summary>
            internal string VaultUsers(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_users(
                    thisPtr, ref _status)));

            /// <summary>
            /// Static because it creates a handle instead of using one. It passes configDir and
            /// vaultId to the native constructor and returns the raw nint without any Lift, and
            /// that value is what the instance methods expect as thisPtr. The plain RustCall gives
            /// construction no typed error path.
            /// </summary>
            internal static nint VaultForVault(string configDir, string vaultId) =>
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostapp_for_vault(
                    FfiConverterString.INSTANCE.Lower(configDir), FfiConverterString.INSTANCE.Lower(vaultId), ref _status));

            internal string AttachmentIndex(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_index(
                    thisPtr, ref _status)));

            /// <summary>
            /// The attId value is lowered as a string and the count is lifted as a uint. Unlike
            /// AttachmentIndex and AttachmentOrphans, this lookup passes the QuanotroError converter,
            /// so a failure the core reports is thrown instead of being returned as a count.
            /// </summary>
            internal uint AttachmentLiveRefCount(nint thisPtr, string attId) =>
                FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_live_ref_count(
                    thisPtr, FfiConverterString.INSTANCE.Lower(attId), ref _status)));

            internal string AttachmentOrphans(nint thisPtr) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_orphans(
                    thisPtr, ref _status)));

            /// <summary>
            /// The path string is lifted only after the QuanotroError check. The binding neither
            /// checks that the file exists nor alters the path it receives.
            /// </summary>
            internal string AttachmentPath(nint thisPtr, string attachmentId) =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_path(
                    thisPtr, FfiConverterString.INSTANCE.Lower(attachmentId), ref _status)));

            /// <summary>
            /// Returns a bool through the plain RustCall path, so the lifted flag is the only
            /// outcome callers see from this call.
            /// </summary>
            internal bool AttachmentResetSizeCache(nint thisPtr, string attachmentId) =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_reset_size_cache(
                    thisPtr, FfiConverterString.INSTANCE.Lower(attachmentId), ref _status)));
    }
}
