/*
 * Exposes native operations to C# as instance methods of QuanotroApp, with warning CS8625 (a null
 * literal assigned to a non-nullable reference) silenced for the file. Each method lowers its C#
 * arguments with a converter singleton inside a lambda, calls one _UniFFILib function with a fresh
 * pointer from uniffiClonePointer and a ref status, and lifts any result back into a C# value.
 * Methods routed through RustCallWithError pass FfiConverterTypeQuanotroError, so a failing status
 * becomes a thrown exception built by that converter. Methods routed through RustCall supply no
 * error converter. The methods share only the native object reached through that cloned pointer.
 */
#pragma warning disable 8625

using System;
using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp : IQuanotroApp, IDisposable {
    /// <summary>
    /// Both email and token are lowered before the native call runs, and the returned native string
    /// is lifted by FfiConverterString; on an error status the caller gets an exception from
    /// FfiConverterTypeQuanotroError instead of a string.
    /// </summary>
    public string ProVerify(string email, string token) {
        return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_verify(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(token),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// The paths array is lowered whole by the VaultPathFfi sequence converter, so every element
    /// must be convertible before the native call happens; the unsigned 32-bit result is lifted
    /// through FfiConverterUInt32.
    /// </summary>
    public uint AccountBackupPush(string email, VaultPathFfi[] paths) {
        return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_push(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Unlike RestoreSyncDeleted, which takes the same ids argument, this goes through RustCall
    /// with no error converter, so no QuanotroError is lifted here; the returned count is lifted as
    /// a uint.
    /// </summary>
    public uint PurgeSyncDeleted(string[] ids) {
        return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_purge_sync_deleted(
            this.uniffiClonePointer(),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// The contents come back as a native byte buffer lifted by FfiConverterByteArray; an error
    /// status throws rather than yielding any array.
    /// </summary>
    public byte[] ReadAttachment(string attachmentId) {
        return FfiConverterByteArray.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_read_attachment(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Nothing is passed but the object pointer and nothing is returned, so the only outcome a
    /// caller can observe is success or a thrown QuanotroError.
    /// </summary>
    public void RebuildIndex() {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rebuild_index(
            this.uniffiClonePointer(),
        ref _status)
    );
    }
    
    /// <summary>
    /// The native buffer is handed back as is, with no converter Lift applied, so decoding it is
    /// left to the caller.
    /// </summary>
    public RustBuffer RegenerateKeyPhrase() {
        return _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_regenerate_key_phrase(
            this.uniffiClonePointer(),
        ref _status)
    );
    }
    
    /// <summary>
    /// The three strings are lowered and passed in parameter order (docId, attachmentId,
    /// changesJson); changesJson crosses as a plain string, and this wrapper does no JSON parsing
    /// of its own.
    /// </summary>
    public void RelabelTranscriptSpeakers(string docId, string attachmentId, string changesJson) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relabel_transcript_speakers(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        FfiConverterString.INSTANCE.Lower(changesJson),
        ref _status)
    );
    }
    
    /// <summary>
    /// baseDir is lowered as a plain string; this wrapper performs no path checks, so any
    /// validation failure can only arrive as a thrown QuanotroError.
    /// </summary>
    public void RelocateIndex(string baseDir) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relocate_index(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(baseDir),
        ref _status)
    );
    }
    
    /// <summary>
    /// The password is lowered like any other string argument; with no return value, success is
    /// signalled only by the absence of an exception.
    /// </summary>
    public void RememberPassword(string password) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remember_password(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
    );
    }
    
    /// <summary>
    /// Like RegenerateKeyPhrase, this returns the raw RustBuffer without lifting it, and it uses
    /// RustCall, so no QuanotroError conversion is applied.
    /// </summary>
    public RustBuffer RemovalVerification() {
        return _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removal_verification(
            this.uniffiClonePointer(),
        ref _status)
    );
    }
    
    /// <summary>
    /// The single id is lowered as a string; nothing is returned, and an error status is raised as
    /// an exception.
    /// </summary>
    public void RemoveFavorite(string id) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remove_favorite(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
    );
    }
    
    /// <summary>
    /// The native signed byte is returned unchanged, without FfiConverterBoolean, so callers
    /// receive the raw sbyte rather than a bool.
    /// </summary>
    public sbyte RemovedAndVerified() {
        return _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removed_and_verified(
            this.uniffiClonePointer(),
        ref _status)
    );
    }
    
    /// <summary>
    /// Only the email is lowered; nothing is returned, so failure is reported solely through a
    /// thrown QuanotroError.
    /// </summary>
    public void AccountClaimHost(string email) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_claim_host(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
    );
    }
    
    /// <summary>
    /// The id comes first and the new title second, matching the native argument order; a mismatch
    /// here would swap the two strings silently, since both are plain strings.
    /// </summary>
    public void RenameDocument(string docId, string title) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_document(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterString.INSTANCE.Lower(title),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same shape as RenameDocument: id first, new name second, both lowered by FfiConverterString.
    /// </summary>
    public void RenameFolder(string folderId, string name) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(folderId),
        FfiConverterString.INSTANCE.Lower(name),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same id-then-name order as the other rename wrappers, here keyed by a file id.
    /// </summary>
    public void RenameFolderFile(string fileId, string name) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder_file(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(fileId),
        FfiConverterString.INSTANCE.Lower(name),
        ref _status)
    );
    }
    
    /// <summary>
    /// folderId may be null: FfiConverterOptionalString encodes null as an absent value rather than
    /// failing, and ids is lowered as a string sequence in array order.
    /// </summary>
    public void ReorderDocuments(string? folderId, string[] ids) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_documents(
            this.uniffiClonePointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same shape as ReorderDocuments: a null parentId is lowered as an absent optional, and the
    /// ids keep their array order in the lowered sequence.
    /// </summary>
    public void ReorderFolders(string? parentId, string[] ids) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_folders(
            this.uniffiClonePointer(),
        FfiConverterOptionalString.INSTANCE.Lower(parentId),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    );
    }
    
    /// <summary>
    /// Unlike ReorderFolders, parentId here goes through FfiConverterString rather than the
    /// optional converter, so the parent must be given.
    /// </summary>
    public void ReorderNoteChildren(string parentId, string[] ids) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_note_children(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(parentId),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    );
    }
    
    /// <summary>
    /// Takes only the ordered id list, lowered as a string sequence; there is no parent or
    /// container argument.
    /// </summary>
    public void ReorderSections(string[] ids) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sections(
            this.uniffiClonePointer(),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same shape as ReorderSections: one ordered string sequence and no container argument.
    /// </summary>
    public void ReorderSidebarBlocks(string[] ids) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_blocks(
            this.uniffiClonePointer(),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    );
    }
    
    /// <summary>
    /// The items are lowered as an ordered string sequence under a required containerId.
    /// </summary>
    public void ReorderSidebarChildren(string containerId, string[] items) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_children(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(containerId),
        FfiConverterSequenceString.INSTANCE.Lower(items),
        ref _status)
    );
    }
    
    /// <summary>
    /// The new bytes are lowered by FfiConverterByteArray together with the id; nothing is
    /// returned, so success is shown only by no exception.
    /// </summary>
    public void ReplaceAttachment(string attachmentId, byte[] bytes) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_attachment(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        FfiConverterByteArray.INSTANCE.Lower(bytes),
        ref _status)
    );
    }
    
    /// <summary>
    /// Uses RustCall, so unlike ProVerify and StorageQuick, which also return a lifted string, no
    /// QuanotroError converter is supplied.
    /// </summary>
    public string AccountDeviceStatus(string email) {
        return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_device_status(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Like RemovedAndVerified, returns the raw sbyte from the native call with no Lift into bool.
    /// </summary>
    public sbyte ReplaceLateLegacyManifest() {
        return _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_late_legacy_manifest(
            this.uniffiClonePointer(),
        ref _status)
    );
    }
    
    /// <summary>
    /// Only docId is lowered; an error status is raised as a QuanotroError exception.
    /// </summary>
    public void RequireAddBeside(string docId) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_require_add_beside(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
    );
    }
    
    /// <summary>
    /// Goes through RustCall with no error converter, and the helper's result, if any, is
    /// discarded.
    /// </summary>
    public void ResetEditing(string[] docIds) {
        _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reset_editing(
            this.uniffiClonePointer(),
        FfiConverterSequenceString.INSTANCE.Lower(docIds),
        ref _status)
    );
    }
    
    /// <summary>
    /// apply is lowered by FfiConverterBoolean, so one native function serves both settings; the
    /// returned count is lifted as a uint.
    /// </summary>
    public uint ResolveHeldDeletions(bool apply) {
        return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_resolve_held_deletions(
            this.uniffiClonePointer(),
        FfiConverterBoolean.INSTANCE.Lower(apply),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// versionId is lowered as a 64-bit signed integer, and the native result is lifted by
    /// FfiConverterBoolean into a bool.
    /// </summary>
    public bool RestoreDocVersion(string docId, long versionId) {
        return FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_doc_version(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterInt64.INSTANCE.Lower(versionId),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Only docId is lowered; nothing is returned and failures surface as exceptions.
    /// </summary>
    public void RestoreDocument(string docId) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_document(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same shape as RestoreDocument, keyed by folderId.
    /// </summary>
    public void RestoreFolder(string folderId) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(folderId),
        ref _status)
    );
    }
    
    /// <summary>
    /// Same shape as RestoreDocument, keyed by fileId.
    /// </summary>
    public void RestoreFolderFile(string fileId) {
        _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder_file(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(fileId),
        ref _status)
    );
    }
    
    /// <summary>
    /// sinceEpochMs is lowered as a 64-bit signed integer with no range check, so negative values
    /// reach the native call unchanged; the count is lifted as a uint.
    /// </summary>
    public uint RestoreSeveredAttachments(string docId, long sinceEpochMs) {
        return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_severed_attachments(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterInt64.INSTANCE.Lower(sinceEpochMs),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Takes the same ids as PurgeSyncDeleted but goes through RustCallWithError, so a failure here
    /// throws a QuanotroError.
    /// </summary>
    public uint RestoreSyncDeleted(string[] ids) {
        return FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_sync_deleted(
            this.uniffiClonePointer(),
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
    )
);
    }
    
    /// <summary>
    /// Same shape as ProVerify with a single email argument: the string result is lifted, and an
    /// error status throws.
    /// </summary>
    public string StorageQuick(string email) {
        return FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
_UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_storage_quick(
            this.uniffiClonePointer(),
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
    )
);
    }
}
