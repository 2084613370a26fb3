/*
 * Each method forwards one QuanotroApp operation to the native core. CallWithPointer hands the
 * callback the object's native handle as thisPtr, every C# argument is lowered with its matching
 * FfiConverter, the _UniFFILib export is called with a ref status, and any return value is lifted
 * back into a C# type. Most calls go through RustCallWithError with FfiConverterTypeQuanotroError as
 * the handler, so an error status surfaces as a QuanotroException. A few use plain RustCall and have
 * no such typed error. The methods share no state beyond the handle, and no call order is enforced
 * here.
 */
using System;

namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp : IQuanotroApp, IDisposable {
        /// <summary>
        /// The ids array is lowered as one string sequence that keeps the caller's order. Lowering
        /// happens inside the callback that CallWithPointer runs, so it happens only once the
        /// handle has been obtained.
        /// </summary>
        public void reorderSections(string[] ids) {
            // The explicit cast to CallStatusErrorHandler<QuanotroException> selects the typed
            // RustCallWithError, which lets FfiConverterTypeQuanotroError turn a failing status into
            // a QuanotroException.
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sections(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
            }));
        }

        /// <summary>
        /// Works the same way as reorderSections: one string sequence in, nothing lifted out. It
        /// differs only in which export receives the ids.
        /// </summary>
        public void reorderSidebarBlocks(string[] ids) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_blocks(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
            }));
        }

        /// <summary>
        /// containerId is lowered as a single string and items as a sequence, passed in that order.
        /// Because the lambda has a block body, there is no value to lift, and only the error check
        /// of RustCallWithError matters.
        /// </summary>
        public void reorderSidebarChildren(string containerId, string[] items) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_children(thisPtr, FfiConverterString.INSTANCE.Lower(containerId), FfiConverterSequenceString.INSTANCE.Lower(items), ref _status);
            }));
        }

        /// <summary>
        /// The replacement content is lowered with FfiConverterByteArray as one buffer in a single
        /// call. Nothing here splits or streams it, so the whole array crosses the boundary at
        /// once.
        /// </summary>
        public void replaceAttachment(string attachmentId, byte[] bytes) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(attachmentId), FfiConverterByteArray.INSTANCE.Lower(bytes), ref _status);
            }));
        }

        /// <summary>
        /// The result is lifted with FfiConverterOptionalString, so null is a normal outcome that
        /// is distinct from an error. An error arrives as a QuanotroException instead.
        /// </summary>
        public string? accountOrgPassword(string email) {
            return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_password(thisPtr, FfiConverterString.INSTANCE.Lower(email), ref _status))));
        }

        /// <summary>
        /// Only the handle is passed. The boolean the core returns is lifted through
        /// FfiConverterBoolean.
        /// </summary>
        public bool replaceLateLegacyManifest() {
            return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_late_legacy_manifest(thisPtr, ref _status))));
        }

        /// <summary>
        /// Returns nothing, so the only observable outcome besides success is a QuanotroException
        /// from a failing status.
        /// </summary>
        public void requireAddBeside(string docId) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_require_add_beside(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status);
            }));
        }

        /// <summary>
        /// Uses plain RustCall with no error converter, so this call has no QuanotroException path,
        /// and callers cannot catch a typed core error from it. docIds is still lowered as a string
        /// sequence.
        /// </summary>
        public void resetEditing(string[] docIds) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reset_editing(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(docIds), ref _status);
            }));
        }

        /// <summary>
        /// Both values of apply reach the same export, lowered with FfiConverterBoolean. The 32-bit
        /// unsigned result is lifted with FfiConverterUInt32 in either case.
        /// </summary>
        public uint resolveHeldDeletions(bool apply) {
            return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_resolve_held_deletions(thisPtr, FfiConverterBoolean.INSTANCE.Lower(apply), ref _status))));
        }

        /// <summary>
        /// versionId is lowered unchanged as a signed 64-bit value with FfiConverterInt64, after
        /// docId. The boolean outcome is lifted back.
        /// </summary>
        public bool restoreDocVersion(string docId, long versionId) {
            return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_doc_version(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterInt64.INSTANCE.Lower(versionId), ref _status))));
        }

        /// <summary>
        /// Takes a single id string and returns nothing. The folder and folder-file restorers below
        /// share this exact shape, so passing an id of the wrong kind still compiles and simply
        /// reaches a different export.
        /// </summary>
        public void restoreDocument(string docId) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status);
            }));
        }

        /// <summary>
        /// Same single-id shape as restoreDocument, routed to the folder export.
        /// </summary>
        public void restoreFolder(string folderId) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), ref _status);
            }));
        }

        /// <summary>
        /// Same single-id shape again, routed to the folder-file export.
        /// </summary>
        public void restoreFolderFile(string fileId) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder_file(thisPtr, FfiConverterString.INSTANCE.Lower(fileId), ref _status);
            }));
        }

        /// <summary>
        /// sinceEpochMs is lowered unchanged as a signed 64-bit integer with no conversion here, so
        /// the caller supplies it in the form the core expects. The uint result is lifted with
        /// FfiConverterUInt32.
        /// </summary>
        public uint restoreSeveredAttachments(string docId, long sinceEpochMs) {
            return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_severed_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterInt64.INSTANCE.Lower(sinceEpochMs), ref _status))));
        }

        /// <summary>
        /// Takes a sequence of ids and lifts a uint. Like the other uint-returning methods, errors
        /// come back as QuanotroException rather than through the return value.
        /// </summary>
        public uint restoreSyncDeleted(string[] ids) {
            return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_sync_deleted(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status))));
        }

        /// <summary>
        /// Unlike accountOrgPassword, the result is lifted with the non-optional
        /// FfiConverterString, so a successful call always yields a string.
        /// </summary>
        public string accountOrgRefresh(string email) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_refresh(thisPtr, FfiConverterString.INSTANCE.Lower(email), ref _status))));
        }

        /// <summary>
        /// This per-document lookup lifts an optional string, so null and a QuanotroException are
        /// separate outcomes.
        /// </summary>
        public string? rowDatabaseId(string docId) {
            return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_id(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status))));
        }

        /// <summary>
        /// All ids come back as one string, not an array. Any structure inside that string has to
        /// be parsed by the caller.
        /// </summary>
        public string rowDatabaseIds() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_ids(thisPtr, ref _status))));
        }

        /// <summary>
        /// folderId goes through FfiConverterOptionalString, so null is passed through as an absent
        /// value, while title and contentJson are required strings. Nothing is returned, unlike
        /// saveDocumentEdit.
        /// </summary>
        public void saveDocument(string docId, string? folderId, string title, string contentJson) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(folderId), FfiConverterString.INSTANCE.Lower(title), FfiConverterString.INSTANCE.Lower(contentJson), ref _status);
            }));
        }

        public EditSavedFfi saveDocumentBodyEdit(string docId, string contentJson, string? @base) {
            return CallWithPointer(thisPtr => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(contentJson), FfiConverterOptionalString.INSTANCE.Lower(@base), ref _status))));
        }

        public EditSavedFfi saveDocumentBodyEditAfterLive(string docId, string contentJson, string? @base, byte[] lineage, byte[] snapshot) {
            return CallWithPointer(thisPtr => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_after_live(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(contentJson), FfiConverterOptionalString.INSTANCE.Lower(@base), FfiConverterByteArray.INSTANCE.Lower(lineage), FfiConverterByteArray.INSTANCE.Lower(snapshot), ref _status))));
        }

        public EditSavedFfi saveDocumentBodyEditStamped(string docId, string contentJson, string? @base, ulong sessionId, byte[] lineage, byte[] snapshot) {
            return CallWithPointer(thisPtr => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_stamped(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(contentJson), FfiConverterOptionalString.INSTANCE.Lower(@base), FfiConverterUInt64.INSTANCE.Lower(sessionId), FfiConverterByteArray.INSTANCE.Lower(lineage), FfiConverterByteArray.INSTANCE.Lower(snapshot), ref _status))));
        }

        public EditSavedFfi saveDocumentEdit(string docId, string? folderId, string title, string contentJson, string? @base) {
            return CallWithPointer(thisPtr => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_edit(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(folderId), FfiConverterString.INSTANCE.Lower(title), FfiConverterString.INSTANCE.Lower(contentJson), FfiConverterOptionalString.INSTANCE.Lower(@base), ref _status))));
        }

        public EditSavedFfi saveSpreadsheetEdit(string docId, string contentJson, string @base) {
            return CallWithPointer(thisPtr => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_spreadsheet_edit(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(contentJson), FfiConverterString.INSTANCE.Lower(@base), ref _status))));
        }

        /// <summary>
        /// The query is lowered as a plain string. The matches are lifted as a DocMeta sequence
        /// into an array.
        /// </summary>
        public DocMeta[] search(string query) {
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search(thisPtr, FfiConverterString.INSTANCE.Lower(query), ref _status))));
        }

        /// <summary>
        /// scope may be null and goes through FfiConverterOptionalTypeAttachmentSearchScope. limit
        /// is lowered as a uint with FfiConverterUInt32. The hits are lifted into an AttachmentHit
        /// array.
        /// </summary>
        public AttachmentHit[] searchAttachments(string ftsQuery, uint limit, AttachmentSearchScope? scope) {
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeAttachmentHit.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(ftsQuery), FfiConverterUInt32.INSTANCE.Lower(limit), FfiConverterOptionalTypeAttachmentSearchScope.INSTANCE.Lower(scope), ref _status))));
        }

        /// <summary>
        /// Uses plain RustCall, unlike the other account methods, so a failure here does not pass
        /// through FfiConverterTypeQuanotroError.
        /// </summary>
        public string accountOrgStatus(string email) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_status(thisPtr, FfiConverterString.INSTANCE.Lower(email), ref _status))));
        }

        /// <summary>
        /// Two separate limits, one for notes and one for attachments, are lowered as uints. Both
        /// kinds of result come back together in a single AttachmentSearchResults lifted by its own
        /// converter.
        /// </summary>
        public AttachmentSearchResults searchWithAttachments(string ftsQuery, uint noteLimit, uint attachmentLimit) {
            return CallWithPointer(thisPtr => FfiConverterTypeAttachmentSearchResults.INSTANCE.Lift(_UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search_with_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(ftsQuery), FfiConverterUInt32.INSTANCE.Lower(noteLimit), FfiConverterUInt32.INSTANCE.Lower(attachmentLimit), ref _status))));
        }

        /// <summary>
        /// The VaultPathFfi array is lowered as one sequence and a MigrationNeedFfi array is lifted
        /// back. This is a plain RustCall with no typed error handler.
        /// </summary>
        public MigrationNeedFfi[] securityMigrateOnStart(VaultPathFfi[] paths) {
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeMigrationNeedFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_on_start(thisPtr, FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths), ref _status))));
        }

        /// <summary>
        /// Only the handle is passed, and a string is lifted. It is a plain RustCall, so there is
        /// no QuanotroException path.
        /// </summary>
        public string securityMigrateOpenVault() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_open_vault(thisPtr, ref _status))));
        }

        /// <summary>
        /// email is lowered as a string. A failing status is turned into a QuanotroException, and
        /// nothing is lifted on success.
        /// </summary>
        public void setDefaultAccount(string email) {
            CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_default_account(thisPtr, FfiConverterString.INSTANCE.Lower(email), ref _status);
            }));
        }
    }
}
