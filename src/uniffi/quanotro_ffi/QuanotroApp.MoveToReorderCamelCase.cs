/*
 * Exposes the native core object's operations to .NET code. Each public method borrows the
 * object's native handle through CallWithPointer and converts its arguments into FFI form with the
 * FfiConverter singletons. It then calls one exported native function through a status-carrying
 * call and converts any result back into a .NET value. Calls that go through RustCallWithError
 * with the QuanotroError converter raise native failures as QuanotroException; calls through plain
 * RustCall have no such mapping. Several status queries return an undecoded RustBuffer or a raw
 * sbyte, so callers interpret those themselves. The methods keep no state of their own; all of it
 * sits behind the native handle.
 */
#pragma warning disable 472, 612, 1591
#nullable enable

using System;

namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp :
    IQuanotroApp,
    IDisposable {

    /// <summary>
    /// Sends the email to the native side as a lowered string and converts the returned RustBuffer
    /// back into a .NET string. The cast to RustCallFunc&lt;RustBuffer&gt; selects the
    /// value-returning RustCall form. No error converter is supplied, so a failure here does not
    /// arrive as QuanotroException.
    /// </summary>
    public string accountDeviceStatus(string email) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_device_status(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email), ref _status)
        ))));
    }
    /// <summary>
    /// The explicit cast to CallStatusErrorHandler&lt;QuanotroException&gt; states the exception type
    /// that the other RustCallWithError calls get implicitly from the same converter. A native
    /// error arrives as QuanotroException before any string is converted back.
    /// </summary>
    public string accountIapContext(string email) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((FfiConverterTypeQuanotroError.INSTANCE as CallStatusErrorHandler<QuanotroException>), (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_iap_context(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email), ref _status)
        )));
    }
    /// <summary>
    /// The transactions array is lowered as one sequence buffer, in array order and alongside the
    /// email. The string result is converted back only when the native call reports success.
    /// </summary>
    public string accountIapSubmit(string email, string[] transactions) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_iap_submit(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterSequenceString.INSTANCE.Lower(transactions), ref _status)
        )));
    }
    /// <summary>
    /// A null parentId is lowered as an absent optional, not as a string. So null and "" reach the
    /// native side as different values, and the two may mean different things there.
    /// </summary>
    public void moveFolder(string folderId, string? parentId) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(folderId),
                    FfiConverterOptionalString.INSTANCE.Lower(parentId), ref _status)
        ));
    }
    /// <summary>
    /// As with folders, a null folderId is sent as an absent optional rather than an empty string.
    /// </summary>
    public void moveFolderFile(string fileId, string? folderId) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder_file(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(fileId),
                    FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
        ));
    }
    /// <summary>
    /// Returns nothing; the only outcome visible to the caller is whether an QuanotroException is
    /// thrown.
    /// </summary>
    public void accountClaimHost(string email) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_claim_host(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email), ref _status)
        ));
    }
    /// <summary>
    /// Every id in docIds is lowered into a single sequence, so the whole set crosses in one native
    /// call. The answer comes back as one string.
    /// </summary>
    public string noteCards(string[] docIds) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_note_cards(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(docIds), ref _status)
        )));
    }
    /// <summary>
    /// The native RustBuffer is returned with no conversion, and no error converter is attached.
    /// The caller must decode the progress data itself.
    /// </summary>
    public RustBuffer notionImportProgress() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_import_progress(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// The returned buffer is converted into a NotionPlan by FfiConverterTypeNotionPlan. srcPath is
    /// passed through as given, with no path checks on this side.
    /// </summary>
    public NotionPlan notionPlan(string srcPath) {
        return CallWithPointer(thisPtr => FfiConverterTypeNotionPlan.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_plan(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(srcPath), ref _status)
        )));
    }
    /// <summary>
    /// Returns the native buffer unconverted, through the error-free RustCall form, like the other
    /// org status queries.
    /// </summary>
    public RustBuffer orgEnforce() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_enforce(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// RustCallAction is the form used for native functions with no return value, so nothing is
    /// converted back.
    /// </summary>
    public void orgForgetShare() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallAction)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_forget_share(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// The RustBuffer is handed back undecoded; any conversion of its contents is left to the
    /// caller.
    /// </summary>
    public RustBuffer orgPassword() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_password(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// The members are lowered in array order as one sequence. A native rejection raises
    /// QuanotroException before the string result is converted back.
    /// </summary>
    public string orgPushShare(string[] members) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_push_share(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(members), ref _status)
        )));
    }
    /// <summary>
    /// Returns the raw buffer from the native refresh without converting it or mapping errors.
    /// </summary>
    public RustBuffer orgRefresh() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_refresh(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Same shape as orgRefresh: no arguments beyond the handle, and a raw RustBuffer out.
    /// </summary>
    public RustBuffer orgStatus() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_status(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// The attachment bytes are converted from the returned buffer into a .NET byte[] by
    /// FfiConverterByteArray. A missing or unreadable attachment surfaces as QuanotroException rather
    /// than as an empty array from this code.
    /// </summary>
    public byte[] readAttachment(string attachmentId) {
        return CallWithPointer(thisPtr => FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_read_attachment(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(attachmentId), ref _status)
        )));
    }
    public string regenerateKeyPhrase() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_regenerate_key_phrase(
                    thisPtr, ref _status)
        ))));
    }
    /// <summary>
    /// Gives the caller the native verification data as an undecoded RustBuffer.
    /// </summary>
    public RustBuffer removalVerification() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removal_verification(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Returns the native sbyte unchanged; it is not converted to bool here, so callers compare the
    /// number themselves.
    /// </summary>
    public sbyte removedAndVerified() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<sbyte>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removed_and_verified(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Both strings are lowered in parameter order, docId first and then title. Swapping them would
    /// rename the wrong target without any type error.
    /// </summary>
    public void renameDocument(string docId, string title) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_document(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(docId),
                    FfiConverterString.INSTANCE.Lower(title), ref _status)
        ));
    }
    /// <summary>
    /// Follows renameDocument: the id comes first and the new name second, and failures become
    /// QuanotroException.
    /// </summary>
    public void renameFolder(string folderId, string name) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(folderId),
                    FfiConverterString.INSTANCE.Lower(name), ref _status)
        ));
    }
    /// <summary>
    /// The file id and the new name are lowered in that order and passed with the handle.
    /// </summary>
    public void renameFolderFile(string fileId, string name) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder_file(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(fileId),
                    FfiConverterString.INSTANCE.Lower(name), ref _status)
        ));
    }
    /// <summary>
    /// Sequence lowering keeps array order. For example, ids ["b","a"] arrive on the native side as
    /// b then a, which is the order this call hands over. A null folderId travels as an absent
    /// optional.
    /// </summary>
    public void reorderDocuments(string? folderId, string[] ids) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_documents(
                    thisPtr,
                    FfiConverterOptionalString.INSTANCE.Lower(folderId),
                    FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
        ));
    }
    /// <summary>
    /// parentId is optional here, and null is sent as an absent value, not as an id.
    /// </summary>
    public void reorderFolders(string? parentId, string[] ids) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_folders(
                    thisPtr,
                    FfiConverterOptionalString.INSTANCE.Lower(parentId),
                    FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
        ));
    }
    /// <summary>
    /// Unlike reorderFolders and reorderDocuments, parentId is a required string, so null is not an
    /// accepted "no parent" value for this call.
    /// </summary>
    public void reorderNoteChildren(string parentId, string[] ids) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_note_children(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(parentId),
                    FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
        ));
    }
    /// <summary>
    /// The uint the native side returns is converted back with FfiConverterUInt32. This call uses
    /// plain RustCall, so no QuanotroException mapping applies.
    /// </summary>
    public uint purgeSyncDeleted(string[] ids) {
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<uint>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_purge_sync_deleted(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
        ))));
    }
    /// <summary>
    /// Takes no input beyond the handle and returns nothing; native errors are not mapped to
    /// QuanotroException.
    /// </summary>
    public void rebuildIndex() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallAction)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rebuild_index(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// changesJson is lowered as an ordinary string. No JSON parsing or validation happens on this
    /// side, so malformed text reaches the native side unchanged.
    /// </summary>
    public void relabelTranscriptSpeakers(string docId, string attachmentId, string changesJson) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relabel_transcript_speakers(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(docId),
                    FfiConverterString.INSTANCE.Lower(attachmentId),
                    FfiConverterString.INSTANCE.Lower(changesJson), ref _status)
        ));
    }
    /// <summary>
    /// baseDir is passed as a plain string. Any path problem is reported by the native side as
    /// QuanotroException.
    /// </summary>
    public void relocateIndex(string baseDir) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relocate_index(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(baseDir), ref _status)
        ));
    }
    /// <summary>
    /// The password is lowered into a native string buffer for the call, the same way as any other
    /// string argument.
    /// </summary>
    public void rememberPassword(string password) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remember_password(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(password), ref _status)
        ));
    }
    /// <summary>
    /// Removes by id. A native failure is raised as QuanotroException.
    /// </summary>
    public void removeFavorite(string id) {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remove_favorite(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id), ref _status)
        ));
    }
    /// <summary>
    /// Unlike accountClaimHost, this takes no email and uses the error-free RustCallAction form.
    /// </summary>
    public void proClaimHost() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallAction)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_claim_host(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// A parameterless, result-free native call made through RustCallAction.
    /// </summary>
    public void proClear() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallAction)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_clear(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Email and password are lowered in that order. The native string result is converted back
    /// only on success; otherwise QuanotroException is thrown.
    /// </summary>
    public string proLogin(string email, string password) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_login(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterString.INSTANCE.Lower(password), ref _status)
        )));
    }
    /// <summary>
    /// Passes userCode through unchanged and converts the native string answer back for the caller.
    /// </summary>
    public string proPairPoll(string userCode) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_poll(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(userCode), ref _status)
        )));
    }
    /// <summary>
    /// Returns the native pairing-start data as a raw RustBuffer, with no error mapping.
    /// </summary>
    public RustBuffer proPairStart() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Has the same call shape as proPairStart but invokes a separate native function; its result
    /// is also left undecoded.
    /// </summary>
    public RustBuffer proPairStartFresh() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start_fresh(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Hands back the native refresh result as an unconverted RustBuffer.
    /// </summary>
    public RustBuffer proRefresh() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_refresh(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// A result-free native call through RustCallAction, with no error converter.
    /// </summary>
    public void proReleaseHost() {
        CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallAction)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_release_host(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Returns the status buffer undecoded, like the other status queries in this class.
    /// </summary>
    public RustBuffer proStatus() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<RustBuffer>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_status(
                    thisPtr, ref _status)
        )));
    }
    /// <summary>
    /// Lowers the email and the token in parameter order. The string result is converted back when
    /// the call succeeds.
    /// </summary>
    public string proVerify(string email, string token) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_verify(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterString.INSTANCE.Lower(token), ref _status)
        )));
    }
    /// <summary>
    /// Passes the native sbyte through unconverted, so the caller decides which values count as
    /// available.
    /// </summary>
    public sbyte pptxImportAvailable() {
        return CallWithPointer(thisPtr => _UniffiHelpers.RustCall((
                _UniffiHelpers.RustCallFunc<sbyte>)((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pptx_import_available(
                    thisPtr, ref _status)
        )));
    }
}
