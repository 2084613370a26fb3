/*
 * Exposes a long run of QuanotroApp instance methods, each a thin wrapper that forwards one call
 * to a native function in _UniFFILib. Every method runs inside CallWithPointer, which hands its
 * lambda the instance's native handle as thisPtr. The lambda converts each argument with the
 * matching FfiConverter Lower, calls the native function with thisPtr first and a ref
 * UniffiRustCallStatus last, and converts any raw result back with Lift. Methods built on
 * RustCallWithError pass FfiConverterTypeQuanotroError so a failure status is raised as a
 * QuanotroError; methods built on plain RustCall pass no error converter. No C# fields are read or
 * written here, so all state behind these calls lives on the native side of the handle.
 */
namespace uniffi.quanotro_ffi;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

partial class QuanotroApp: IQuanotroApp, IDisposable
{
    /// <summary>
    /// The native function returns nothing, so there is no Lift step. Any failure reported through
    /// the status reaches the caller only as the QuanotroError that RustCallWithError raises.
    /// </summary>
    public void ProReleaseHost() {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_release_host(
        thisPtr,
        ref _status)
);
            // This bare return ends a lambda that yields no value, so CallWithPointer takes its
            // no-result form. Deleting it changes nothing, but adding a value here would change
            // which form is chosen.
            return;
        });
    }
    /// <summary>
    /// Uses RustCall with no error converter, so this method has no QuanotroError failure path. The
    /// native string result is lifted into a managed String.
    /// </summary>
    public String ProStatus() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_status(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Arguments are lowered and passed by position, email before token. Swapping the two at a call
    /// site would compile without complaint, because both are String, and the native side would
    /// receive the wrong values.
    /// </summary>
    public String ProVerify(String email, String token) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_verify(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(token),
        ref _status)
));
        });
    }
    /// <summary>
    /// The whole ids array is lowered as one string sequence, in array order, and sent in a single
    /// native call. The result is the 32-bit unsigned value the native side returns, lifted
    /// unchanged. Because this uses RustCall, it declares no QuanotroError path.
    /// </summary>
    public uint PurgeSyncDeleted(String[] ids) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_purge_sync_deleted(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
));
        });
    }
    /// <summary>
    /// FfiConverterSequenceUInt8 lifts the native byte sequence into a managed byte[]. A failure
    /// status is raised as QuanotroError rather than returned as an empty array, so callers must
    /// not treat a missing attachment as a zero-length result.
    /// </summary>
    public byte[] ReadAttachment(String attachmentId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceUInt8.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_read_attachment(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(attachmentId),
        ref _status)
));
        });
    }
    /// <summary>
    /// Takes no arguments beyond the handle. Its only observable outcome in C# is returning
    /// normally or raising QuanotroError.
    /// </summary>
    public void RebuildIndex() {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rebuild_index(
        thisPtr,
        ref _status)
);
            return;
        });
    }
    /// <summary>
    /// The new value comes back as the lifted native string. Errors raise QuanotroError, so a
    /// normal return always carries the string the native side produced.
    /// </summary>
    public String RegenerateKeyPhrase() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_regenerate_key_phrase(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// changesJson crosses the boundary as an ordinary string; nothing on the C# side parses or
    /// validates it. Any rejection of its content can only come back as a QuanotroError from the
    /// native call.
    /// </summary>
    public void RelabelTranscriptSpeakers(String docId, String attachmentId, String changesJson) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relabel_transcript_speakers(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(attachmentId),FfiConverterString.INSTANCE.Lower(changesJson),
        ref _status)
);
        });
    }
    /// <summary>
    /// Sends baseDir as an unmodified string. RelocateIndex and SetIndexBaseDir have the same shape
    /// and both lower a single baseDir, so choosing between them is decided entirely by which
    /// native function runs.
    /// </summary>
    public void RelocateIndex(String baseDir) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relocate_index(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(baseDir),
        ref _status)
);
        });
    }
    /// <summary>
    /// The password is lowered like any other string and passed in the same native call; the method
    /// itself keeps no copy in a field.
    /// </summary>
    public void RememberPassword(String password) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remember_password(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
);
        });
    }
    /// <summary>
    /// Plain RustCall with a string result. Unlike most mutating methods in this class, it declares
    /// no QuanotroError path.
    /// </summary>
    public String RemovalVerification() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removal_verification(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// A single id is lowered. Errors, including any the native side raises for an unknown id,
    /// surface only as QuanotroError.
    /// </summary>
    public void RemoveFavorite(String id) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remove_favorite(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
);
        });
    }
    /// <summary>
    /// Returns the native boolean lifted through FfiConverterBoolean. It uses RustCall, so it
    /// cannot raise QuanotroError.
    /// </summary>
    public bool RemovedAndVerified() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removed_and_verified(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// docId and title are passed positionally in that order. RenameFolder and RenameFolderFile
    /// below follow the same two-string pattern with their own native functions.
    /// </summary>
    public void RenameDocument(String docId, String title) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_document(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(title),
        ref _status)
);
        });
    }
    public void RenameFolder(String folderId, String name) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(folderId),FfiConverterString.INSTANCE.Lower(name),
        ref _status)
);
        });
    }
    public void RenameFolderFile(String fileId, String name) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder_file(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(fileId),FfiConverterString.INSTANCE.Lower(name),
        ref _status)
);
        });
    }
    /// <summary>
    /// The ids array is lowered as a sequence that keeps its element order. For example, folder "f"
    /// with ["b","a"] sends b before a, so the order the caller builds is exactly the order the
    /// native side receives.
    /// </summary>
    public void ReorderDocuments(String folderId, String[] ids) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_documents(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(folderId),FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
);
        });
    }
    /// <summary>
    /// Same shape as ReorderDocuments, but parentId comes first and the call goes to a different
    /// native function. Argument order must match the native signature.
    /// </summary>
    public void ReorderFolders(String parentId, String[] ids) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_folders(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(parentId),FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
);
        });
    }
    /// <summary>
    /// Lowers parentId and then the ordered id sequence. Only the native function differs from
    /// ReorderFolders.
    /// </summary>
    public void ReorderNoteChildren(String parentId, String[] ids) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_note_children(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(parentId),FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
);
        });
    }
    /// <summary>
    /// Takes only the ordered ids, with no container id. Each call sends one full sequence in a
    /// single native call.
    /// </summary>
    public void ReorderSections(String[] ids) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sections(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
);
        });
    }
    public void ReorderSidebarBlocks(String[] ids) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_blocks(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
);
        });
    }
    /// <summary>
    /// Here the sequence parameter is named items rather than ids, but it is lowered the same way,
    /// as a string sequence after the containerId string.
    /// </summary>
    public void ReorderSidebarChildren(String containerId, String[] items) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_children(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(containerId),FfiConverterSequenceString.INSTANCE.Lower(items),
        ref _status)
);
        });
    }
    /// <summary>
    /// The whole byte array is lowered as one UInt8 sequence in a single native call, so the size
    /// of the array directly sets the size of the buffer that crosses the boundary.
    /// </summary>
    public void ReplaceAttachment(String attachmentId, byte[] bytes) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_attachment(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(attachmentId),FfiConverterSequenceUInt8.INSTANCE.Lower(bytes),
        ref _status)
);
        });
    }
    /// <summary>
    /// Combines a boolean result with RustCallWithError. A false return and a QuanotroError are
    /// therefore separate outcomes, and callers need to handle both.
    /// </summary>
    public bool ReplaceLateLegacyManifest() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_late_legacy_manifest(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Lowers a single docId. Besides returning normally, the method can only raise QuanotroError.
    /// </summary>
    public void RequireAddBeside(String docId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_require_add_beside(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
);
        });
    }
    /// <summary>
    /// Accepts a sequence of document ids, so several documents are handled in one native call. An
    /// empty array is still lowered and sent.
    /// </summary>
    public void ResetEditing(String[] docIds) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reset_editing(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(docIds),
        ref _status)
);
        });
    }
    /// <summary>
    /// The bool apply is lowered through FfiConverterBoolean, and the native unsigned 32-bit result
    /// is lifted unchanged. With RustCall there is no QuanotroError path, so the return value is
    /// the only outcome.
    /// </summary>
    public uint ResolveHeldDeletions(bool apply) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_resolve_held_deletions(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(apply),
        ref _status)
));
        });
    }
    /// <summary>
    /// versionId is a signed 64-bit value lowered through FfiConverterInt64; for example, -1
    /// reaches the native side as -1. The outcome is reported only as the lifted boolean, because
    /// this method uses RustCall.
    /// </summary>
    public bool RestoreDocVersion(String docId, long versionId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_doc_version(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterInt64.INSTANCE.Lower(versionId),
        ref _status)
));
        });
    }
    /// <summary>
    /// RestoreDocument, RestoreFolder and RestoreFolderFile each lower one id string and differ
    /// only in the native function they call.
    /// </summary>
    public void RestoreDocument(String docId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_document(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
);
        });
    }
    public void RestoreFolder(String folderId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(folderId),
        ref _status)
);
        });
    }
    public void RestoreFolderFile(String fileId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder_file(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(fileId),
        ref _status)
);
        });
    }
    /// <summary>
    /// sinceEpochMs is lowered as a signed 64-bit integer with no conversion; a caller holding a
    /// DateTimeOffset must pass milliseconds, for example ToUnixTimeMilliseconds(). The method
    /// returns a uint and raises QuanotroError on failure.
    /// </summary>
    public uint RestoreSeveredAttachments(String docId, long sinceEpochMs) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_severed_attachments(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterInt64.INSTANCE.Lower(sinceEpochMs),
        ref _status)
));
        });
    }
    /// <summary>
    /// Mirrors PurgeSyncDeleted in shape: it lowers an id sequence and lifts a uint. Both use
    /// RustCall and declare no QuanotroError path.
    /// </summary>
    public uint RestoreSyncDeleted(String[] ids) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_sync_deleted(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
));
        });
    }
    /// <summary>
    /// Returns one lifted string for a single docId through RustCall. Its plural counterpart below
    /// uses RustCallWithError instead, so the two methods fail in different ways.
    /// </summary>
    public String RowDatabaseId(String docId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_id(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
));
        });
    }
    /// <summary>
    /// FfiConverterDictionaryStringString lifts the native map into a new managed Dictionary. Any
    /// failure is raised as QuanotroError.
    /// </summary>
    public Dictionary<String, String> RowDatabaseIds() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterDictionaryStringString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_ids(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Four strings are lowered in the order docId, folderId, title, contentJson. Because all four
    /// are String, the compiler cannot catch swapped arguments.
    /// </summary>
    public void SaveDocument(String docId, String folderId, String title, String contentJson) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(folderId),FfiConverterString.INSTANCE.Lower(title),FfiConverterString.INSTANCE.Lower(contentJson),
        ref _status)
);
        });
    }
    public EditSavedFfi SaveDocumentBodyEdit(String docId, String contentJson, String @base) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeEditSavedFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(contentJson),FfiConverterString.INSTANCE.Lower(@base),
        ref _status)
));
        });
    }
    public EditSavedFfi SaveDocumentEdit(String docId, String folderId, String title, String contentJson, String @base) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeEditSavedFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_edit(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(folderId),FfiConverterString.INSTANCE.Lower(title),FfiConverterString.INSTANCE.Lower(contentJson),FfiConverterString.INSTANCE.Lower(@base),
        ref _status)
));
        });
    }
    /// <summary>
    /// Has the same parameter list as SaveDocumentBodyEdit but targets the spreadsheet native
    /// function. Callers must choose the method that matches the document kind, because the C# side
    /// cannot tell them apart.
    /// </summary>
    public EditSavedFfi SaveSpreadsheetEdit(String docId, String contentJson, String @base) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeEditSavedFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_spreadsheet_edit(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(contentJson),FfiConverterString.INSTANCE.Lower(@base),
        ref _status)
));
        });
    }
    /// <summary>
    /// The query string is lowered as is, and the native sequence is lifted into a DocMeta array.
    /// Errors are raised as QuanotroError rather than returned as an empty array.
    /// </summary>
    public DocMeta[] Search(String query) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(query),
        ref _status)
));
        });
    }
    /// <summary>
    /// Lowers an array of VaultPathFfi records and lifts an array of MigrationNeedFfi records. The
    /// code sets no link between the two array lengths, so callers must not index one by the
    /// other's positions.
    /// </summary>
    public MigrationNeedFfi[] SecurityMigrateOnStart(VaultPathFfi[] paths) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeMigrationNeedFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_on_start(
        thisPtr,
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status)
));
        });
    }
    /// <summary>
    /// Takes no arguments and returns a lifted string, raising QuanotroError on failure.
    /// </summary>
    public String SecurityMigrateOpenVault() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_open_vault(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// SetDefaultAccount, SetDisconnectingAccount, SetHostAccount and SetJoinAccount all lower a
    /// single email string; only the native function they call differs.
    /// </summary>
    public void SetDefaultAccount(String email) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_default_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
);
        });
    }
    public void SetDisconnectingAccount(String email) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_disconnecting_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
);
        });
    }
    public void SetDocProperties(String docId, String propertiesJson) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_doc_properties(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(propertiesJson),
        ref _status)
);
        });
    }
    public void SetEditingDoc(String docId, bool open) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_editing_doc(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterBoolean.INSTANCE.Lower(open),
        ref _status)
);
        });
    }
    public void SetFavorites(Favorite[] favorites) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_favorites(
        thisPtr,
        FfiConverterSequenceTypeFavorite.INSTANCE.Lower(favorites),
        ref _status)
);
        });
    }
    public void SetHostAccount(String email) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_host_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
);
        });
    }
    public void SetIndexBaseDir(String baseDir) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_index_base_dir(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(baseDir),
        ref _status)
);
        });
    }
    public void SetJoinAccount(String email) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_join_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
);
        });
    }
    /// <summary>
    /// SetLocale and SetSystemLocale below have identical shapes. The tag string is passed without
    /// any format checking in C#.
    /// </summary>
    public void SetLocale(String tag) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_locale(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(tag),
        ref _status)
);
        });
    }
    /// <summary>
    /// Returns a lifted boolean and can also raise QuanotroError. parentId is lowered after docId.
    /// </summary>
    public bool SetNoteParent(String docId, String parentId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_note_parent(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(parentId),
        ref _status)
));
        });
    }
    public void SetOrgPassword(String password) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_org_password(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
);
        });
    }
    /// <summary>
    /// vaultId is lowered first and then the on flag through FfiConverterBoolean.
    /// </summary>
    public void SetOrgVault(String vaultId, bool on) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_org_vault(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status)
);
        });
    }
    /// <summary>
    /// settingsJson is an opaque string to this layer, and nothing here checks that it is valid
    /// JSON.
    /// </summary>
    public void SetSettingsJson(String settingsJson) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_settings_json(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(settingsJson),
        ref _status)
);
        });
    }
    /// <summary>
    /// secs is a 32-bit unsigned value, so 0 through 4294967295 pass unchanged and a negative value
    /// cannot be expressed. SyncCoEditIntervalSecs returns a value of the same type.
    /// </summary>
    public void SetSyncCoEditIntervalSecs(uint secs) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_co_edit_interval_secs(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(secs),
        ref _status)
);
        });
    }
    public void SetSyncHost(bool on) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status)
);
        });
    }
    /// <summary>
    /// n is a byte, limiting the value to 0 through 255. A caller that casts from int in an
    /// unchecked context wraps, so (byte)300 arrives as 44.
    /// </summary>
    public void SetSyncHostMaxSessions(byte n) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_max_sessions(
        thisPtr,
        FfiConverterUInt8.INSTANCE.Lower(n),
        ref _status)
);
        });
    }
    /// <summary>
    /// port is a ushort, 0 through 65535. An unchecked cast from int wraps, so (ushort)70000
    /// arrives as 4464. SyncHostPort returns the same type.
    /// </summary>
    public void SetSyncHostPort(ushort port) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_port(
        thisPtr,
        FfiConverterUInt16.INSTANCE.Lower(port),
        ref _status)
);
        });
    }
    /// <summary>
    /// The pattern array is lowered as one string sequence in array order. SyncIgnorePatterns lifts
    /// a string array of the same kind.
    /// </summary>
    public void SetSyncIgnorePatterns(String[] patterns) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_ignore_patterns(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(patterns),
        ref _status)
);
        });
    }
    /// <summary>
    /// Has the same uint range as SetSyncCoEditIntervalSecs but calls a separate native setter.
    /// SyncIntervalSecs is its getter-shaped counterpart.
    /// </summary>
    public void SetSyncIntervalSecs(uint secs) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_interval_secs(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(secs),
        ref _status)
);
        });
    }
    public void SetSyncWanEnabled(bool enabled) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_enabled(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(enabled),
        ref _status)
);
        });
    }
    /// <summary>
    /// server is an unchecked string. SyncWanServer returns the current value as a lifted string
    /// through RustCall.
    /// </summary>
    public void SetSyncWanServer(String server) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_server(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(server),
        ref _status)
);
        });
    }
    public void SetSystemLocale(String tag) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_system_locale(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(tag),
        ref _status)
);
        });
    }
    public bool SetTaskChecked(String docId, String taskKey, String expectedText, bool @checked) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_task_checked(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(taskKey),FfiConverterString.INSTANCE.Lower(expectedText),FfiConverterBoolean.INSTANCE.Lower(@checked),
        ref _status)
));
        });
    }
    public void SetVaultBackupEnabled(bool on) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_vault_backup_enabled(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status)
);
        });
    }
    /// <summary>
    /// Lowers the same signed 64-bit millisecond argument type as RestoreSeveredAttachments. It
    /// returns a lifted SeveredRefEvent array through RustCall, with no QuanotroError path.
    /// </summary>
    public SeveredRefEvent[] SeveredAttachmentEvents(long sinceEpochMs) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeSeveredRefEvent.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_severed_attachment_events(
        thisPtr,
        FfiConverterInt64.INSTANCE.Lower(sinceEpochMs),
        ref _status)
));
        });
    }
    public void SpacePasswordChange(String old, String @new) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_space_password_change(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(old),FfiConverterString.INSTANCE.Lower(@new),
        ref _status)
);
        });
    }
    /// <summary>
    /// Lifts a HostSessionsSuggestionFfi record through RustCall and takes no arguments.
    /// </summary>
    public HostSessionsSuggestionFfi SuggestedHostMaxSessions() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeHostSessionsSuggestionFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_suggested_host_max_sessions(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Uses the optional converter, so the result is null when the native side reports no value.
    /// Callers must check for null before reading fields.
    /// </summary>
    public SyncActivityFfi? SyncActivity() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterOptionalTypeSyncActivityFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_activity(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// addr is lowered as a plain string, and the boolean result is the only outcome reported,
    /// since RustCall declares no QuanotroError path.
    /// </summary>
    public bool SyncAddPeer(String addr) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_add_peer(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(addr),
        ref _status)
));
        });
    }
    public uint SyncCoEditIntervalSecs() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_co_edit_interval_secs(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// limit is a uint, so 0 is a valid input that is passed through unchanged. The result is
    /// lifted into a SyncDeletedListFfi record.
    /// </summary>
    public SyncDeletedListFfi SyncDeletedDocs(uint limit) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeSyncDeletedListFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_deleted_docs(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(limit),
        ref _status)
));
        });
    }
    /// <summary>
    /// Returns a native uint lifted unchanged. The same getter pattern, RustCall with no arguments
    /// and a lifted scalar, repeats through SyncWanServer.
    /// </summary>
    public uint SyncDeletedUnseen() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_deleted_unseen(
        thisPtr,
        ref _status)
));
        });
    }
    public bool SyncEverCompleted() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_ever_completed(
        thisPtr,
        ref _status)
));
        });
    }
    public bool SyncHost() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Returns a byte, matching the parameter type of SetSyncHostMaxSessions, so values stay within
    /// 0 through 255.
    /// </summary>
    public byte SyncHostMaxSessions() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt8.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host_max_sessions(
        thisPtr,
        ref _status)
));
        });
    }
    public ushort SyncHostPort() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt16.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_host_port(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// SyncIgnoreDefaults and SyncIgnorePatterns both lift a string array and call separate native
    /// functions, so one result cannot be assumed equal to the other.
    /// </summary>
    public String[] SyncIgnoreDefaults() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_defaults(
        thisPtr,
        ref _status)
));
        });
    }
    public String[] SyncIgnorePatterns() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_patterns(
        thisPtr,
        ref _status)
));
        });
    }
    public uint SyncIntervalSecs() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_interval_secs(
        thisPtr,
        ref _status)
));
        });
    }
    public bool SyncIsRunning() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_is_running(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// The listener is lowered through FfiConverterTypeSyncListener so the native side can hold and
    /// call the C# object. A null discovery lowers as an absent option. The 16-bit unsigned result
    /// is lifted unchanged, and errors are raised as QuanotroError.
    /// </summary>
    public ushort SyncStart(String deviceName, String[] manualPeers, SyncListener listener, DiscoveryProvider? discovery) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt16.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_start(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterSequenceString.INSTANCE.Lower(manualPeers),FfiConverterTypeSyncListener.INSTANCE.Lower(listener),FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(discovery),
        ref _status)
));
        });
    }
    /// <summary>
    /// SyncStatus returns a single string, while SyncStatusFull below lifts a SyncStatusFfi record.
    /// Both use RustCall.
    /// </summary>
    public String SyncStatus() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_status(
        thisPtr,
        ref _status)
));
        });
    }
    public SyncStatusFfi SyncStatusFull() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterTypeSyncStatusFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_status_full(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// SyncStop, SyncStopBegin and SyncStopFinish all use RustCall with no error converter and end
    /// their lambdas with a bare return.
    /// </summary>
    public void SyncStop() {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop(
        thisPtr,
        ref _status)
);
            return;
        });
    }
    public void SyncStopBegin() {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_begin(
        thisPtr,
        ref _status)
);
            return;
        });
    }
    /// <summary>
    /// budgetMs is an unsigned 64-bit value lowered through FfiConverterUInt64, so a negative
    /// budget cannot be expressed. For example, 5000 is passed as 5000.
    /// </summary>
    public void SyncStopFinish(ulong budgetMs) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_finish(
        thisPtr,
        FfiConverterUInt64.INSTANCE.Lower(budgetMs),
        ref _status)
);
            return;
        });
    }
    public bool SyncWanEnabled() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_enabled(
        thisPtr,
        ref _status)
));
        });
    }
    public String SyncWanServer() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_server(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Lowers key and then argsJson and lifts the native string result through RustCall, with no
    /// QuanotroError path.
    /// </summary>
    public String T(String key, String argsJson) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_t(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(key),FfiConverterString.INSTANCE.Lower(argsJson),
        ref _status)
));
        });
    }
    /// <summary>
    /// path, password and the remember flag are lowered in that order. UnlockCached and
    /// UnlockDevice below send only path.
    /// </summary>
    public void Unlock(String path, String password, bool remember) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(path),FfiConverterString.INSTANCE.Lower(password),FfiConverterBoolean.INSTANCE.Lower(remember),
        ref _status)
);
        });
    }
    public void UnlockCached(String path) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock_cached(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
);
        });
    }
    public void UnlockDevice(String path) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_unlock_device(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
);
        });
    }
    /// <summary>
    /// Four strings go out in the order folderId, name, icon, description. Empty strings are
    /// lowered and sent like any other value.
    /// </summary>
    public void UpdateFolder(String folderId, String name, String icon, String description) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_update_folder(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(folderId),FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(icon),FfiConverterString.INSTANCE.Lower(description),
        ref _status)
);
        });
    }
    /// <summary>
    /// VaultAccount raises QuanotroError on failure, but VaultAccountState below uses RustCall.
    /// Both lower a vaultId and return a lifted string.
    /// </summary>
    public String VaultAccount(String vaultId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
));
        });
    }
    public String VaultAccountState(String vaultId) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_account_state(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
));
        });
    }
    /// <summary>
    /// ownerPassword, name, deviceName and platform are positional strings; reordering them
    /// silently sends the wrong values.
    /// </summary>
    public void VaultAddAccountAsOwner(String ownerPassword, String name, String deviceName, String platform) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_add_account_as_owner(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(ownerPassword),FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterString.INSTANCE.Lower(platform),
        ref _status)
);
        });
    }
    public void VaultAddParticipant(String email, String name) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_add_participant(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(name),
        ref _status)
);
        });
    }
    /// <summary>
    /// VaultAdoptIdentity and VaultClaimIdentityAsOwner take the same four strings in the same
    /// order: name, email, deviceName, platform. VaultAddAccountAsOwner instead starts with
    /// ownerPassword and has no email.
    /// </summary>
    public void VaultAdoptIdentity(String name, String email, String deviceName, String platform) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_identity(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterString.INSTANCE.Lower(platform),
        ref _status)
);
        });
    }
    public void VaultAdoptSpacePassword(String password) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_space_password(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
);
        });
    }
    /// <summary>
    /// Lowers a VaultPathFfi array and lifts a VaultBackupStatusFfi array through RustCall. No
    /// error is declared, so the returned array is the only outcome.
    /// </summary>
    public VaultBackupStatusFfi[] VaultBackupEligibility(VaultPathFfi[] paths) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeVaultBackupStatusFfi.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_eligibility(
        thisPtr,
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status)
));
        });
    }
    public bool VaultBackupEnabled() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_enabled(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Unlike most mutating methods here, this one uses RustCall and a bare return, so it has no
    /// QuanotroError path.
    /// </summary>
    public void VaultBackupForget(String vaultId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_forget(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
);
            return;
        });
    }
    public String VaultBackupList() {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_list(
        thisPtr,
        ref _status)
));
        });
    }
    /// <summary>
    /// Lowers the whole VaultPathFfi array in one call and lifts the uint the native side returns.
    /// Any failure is raised as QuanotroError.
    /// </summary>
    public uint VaultBackupPush(VaultPathFfi[] paths) {
        return this.CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_push(
        thisPtr,
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status)
));
        });
    }
    public void VaultClaimIdentityAsOwner(String name, String email, String deviceName, String platform) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_claim_identity_as_owner(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterString.INSTANCE.Lower(platform),
        ref _status)
);
        });
    }
    /// <summary>
    /// Lowers vaultId and raises QuanotroError on failure. It pairs in shape with VaultAccount,
    /// which reads by the same id.
    /// </summary>
    public void VaultClearAccount(String vaultId) {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_clear_account(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
);
        });
    }
}
