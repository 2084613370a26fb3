/*
 * Each public method runs one operation on a native application object and converts data across
 * the boundary both ways. The method borrows the object's raw pointer through CallWithPointer and
 * converts each argument with its FfiConverter's Lower. It then calls the matching _UniFFILib entry
 * point with a status out-parameter and converts the native result back with Lift. Calls wrapped
 * in RustCall have no typed error converter. Calls wrapped in RustCallWithError receive the
 * QuanotroError converter, so a native failure reaches the caller as that error type. The methods
 * here keep no managed state, so any required call order is set by the native object.
 */
using System;
using System.Collections.Generic;

namespace uniffi.quanotro_ffi {
  internal partial class QuanotroApp : IQuanotroApp, IDisposable
  {
    /// <summary>
    /// Runs the native lock with nothing but the handle. It goes through RustCall, so a failure has
    /// no QuanotroError form and nothing is returned.
    /// </summary>
    public void Lock()
    {
      // The raw pointer is only meant to be used inside this lambda. That is why the native call,
      // and in other methods the Lift of its result, is nested within CallWithPointer.
      CallWithPointer((thisPtr) => {
      // _status is the out-parameter the native function writes its outcome into. RustCall checks
      // it after the entry point returns and before any result is used.
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns diagnostic text. Lift runs inside CallWithPointer, so the handle stays borrowed
    /// until the native string buffer has been turned into a managed string.
    /// </summary>
    public string LockDiag()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock_diag(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Reads a native flag and converts it to bool with FfiConverterBoolean. A failure here has no
    /// QuanotroError path, because the call uses plain RustCall.
    /// </summary>
    public bool ManifestFoldBlocked()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_manifest_fold_blocked(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// A no-argument state change on the native object. Nothing comes back, and there is no typed
    /// error converter.
    /// </summary>
    public void MarkSyncDeletedSeen()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_mark_sync_deleted_seen(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Unlike the plain calls before it, this uses RustCallWithError. A failed migration therefore
    /// surfaces as the QuanotroError type, which callers can catch and report.
    /// </summary>
    public void MigrateAttachmentsToPlaintext()
    {
      CallWithPointer((thisPtr) => {
      // The converter passed first is what RustCallWithError uses to lift a failure status into a
      // managed error before it is thrown.
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_migrate_attachments_to_plaintext(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Both ids are strings lowered in docId, folderId order to match the native parameters; a null
    /// folderId (the root) crosses as an optional string. Swapping them at a call site still
    /// compiles but targets the wrong objects.
    /// </summary>
    public void MoveDocument(string docId, string? folderId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_document(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// The batch form of MoveDocument. All ids travel as one lowered string sequence together with
    /// a single shared folderId, so the native side receives them in one call rather than one call
    /// per id.
    /// </summary>
    public void MoveDocuments(string[] docIds, string folderId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_documents(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(docIds), 
        FfiConverterString.INSTANCE.Lower(folderId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// The folder being moved comes first and the new parentId second. Because both are strings,
    /// the compiler cannot catch the two being swapped. A null parentId (the root) crosses as an
    /// optional string.
    /// </summary>
    public void MoveFolder(string folderId, string? parentId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(folderId), 
        FfiConverterOptionalString.INSTANCE.Lower(parentId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same argument shape as MoveDocument, fileId then folderId, applied to a folder file through
    /// its own entry point.
    /// </summary>
    public void MoveFolderFile(string fileId, string? folderId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder_file(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(fileId), 
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Sends a sequence of document ids and gets back one string rather than a structured type. Any
    /// parsing of that string is left to the caller.
    /// </summary>
    public string NoteCards(string[] docIds)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_note_cards(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(docIds),
        ref _status);
})));
    }
    /// <summary>
    /// Takes no arguments. The native result is lifted into a NotionProgress value by
    /// FfiConverterTypeNotionProgress, with no QuanotroError path.
    /// </summary>
    public NotionProgress NotionImportProgress()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeNotionProgress.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_import_progress(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// The method has the same name as the NotionPlan type it returns, which C# allows. The
    /// declared return type still resolves to the type. srcPath is lowered as a string.
    /// </summary>
    public NotionPlan NotionPlan(string srcPath)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeNotionPlan.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_plan(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(srcPath),
        ref _status);
})));
    }
    /// <summary>
    /// The native sequence is lifted into a managed string array. Failures arrive as QuanotroError
    /// because the call uses RustCallWithError.
    /// </summary>
    public string[] OrgEnforce()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_enforce(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// A void, no-argument call whose failures are mapped through the QuanotroError converter.
    /// </summary>
    public void OrgForgetShare()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_forget_share(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// The result goes through FfiConverterOptionalString, so despite the plain string return type
    /// this method can return null when the native side yields no value.
    /// </summary>
    public string OrgPassword()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_password(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// members is lowered as one string sequence in array order. The single string returned is
    /// lifted from the native buffer, and failures map to QuanotroError.
    /// </summary>
    public string OrgPushShare(string[] members)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_push_share(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(members),
        ref _status);
})));
    }
    /// <summary>
    /// No arguments. It returns a lifted string, with errors typed as QuanotroError.
    /// </summary>
    public string OrgRefresh()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_refresh(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Returns a string like OrgRefresh, but through RustCall, so a native failure is not converted
    /// to QuanotroError.
    /// </summary>
    public string OrgStatus()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_status(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Returns a bool through plain RustCall. Callers can use it to decide whether to offer the
    /// related import before attempting it.
    /// </summary>
    public bool PptxImportAvailable()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pptx_import_available(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// A no-argument call whose only outcomes are success or a thrown QuanotroError.
    /// </summary>
    public void ProClaimHost()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_claim_host(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as ProClaimHost: no arguments, no result, and failures are typed as QuanotroError.
    /// </summary>
    public void ProClear()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_clear(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// email and password are lowered in that order as two strings. The returned string is lifted
    /// only when the status reports success; otherwise a QuanotroError is raised.
    /// </summary>
    public string ProLogin(string email, string password)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_login(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email), 
        FfiConverterString.INSTANCE.Lower(password),
        ref _status);
})));
    }
    /// <summary>
    /// userCode is the only argument besides the handle. The result comes back as a string, so any
    /// structure in it is interpreted by the caller.
    /// </summary>
    public string ProPairPoll(string userCode)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_poll(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(userCode),
        ref _status);
})));
    }
    /// <summary>
    /// Calls the pair_start entry point with no arguments and returns its string. ProPairStartFresh
    /// differs only in the native function it calls.
    /// </summary>
    public string ProPairStart()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Shares its shape with ProPairStart but invokes pair_start_fresh. Which variant the caller
    /// picks is the only difference visible here.
    /// </summary>
    public string ProPairStartFresh()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start_fresh(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// No arguments. It returns a string, and failures map to QuanotroError.
    /// </summary>
    public string ProRefresh()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_refresh(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// A void counterpart to ProClaimHost that uses its own release_host entry point and the same
    /// QuanotroError error path.
    /// </summary>
    public void ProReleaseHost()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_release_host(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns a string through plain RustCall, so unlike the other Pro calls it has no typed error
    /// conversion.
    /// </summary>
    public string ProStatus()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_status(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// email and token are lowered as two strings in that order and return a lifted string. Errors
    /// are typed as QuanotroError.
    /// </summary>
    public string ProVerify(string email, string token)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_verify(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email), 
        FfiConverterString.INSTANCE.Lower(token),
        ref _status);
})));
    }
    /// <summary>
    /// ids travel as one string sequence. The result is lifted with FfiConverterUInt32, so it lies
    /// between 0 and 4294967295 and is never negative.
    /// </summary>
    public uint PurgeSyncDeleted(string[] ids)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_purge_sync_deleted(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
})));
    }
    /// <summary>
    /// Returns raw bytes lifted with FfiConverterByteArray. A missing or unreadable attachment can
    /// only surface as a thrown QuanotroError, not as a sentinel value.
    /// </summary>
    public byte[] ReadAttachment(string attachmentId)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_read_attachment(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(attachmentId),
        ref _status);
})));
    }
    /// <summary>
    /// A no-argument, no-result call, typed for QuanotroError failures.
    /// </summary>
    public void RebuildIndex()
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rebuild_index(
        thisPtr,
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns the new phrase as a lifted string. Failures are raised as QuanotroError, so a caller
    /// that receives a value knows the native call reported success.
    /// </summary>
    public string RegenerateKeyPhrase()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_regenerate_key_phrase(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Takes docId, attachmentId and changesJson as three strings, in that order. changesJson is
    /// passed through as raw text, and the call uses RustCall, so a native failure has no
    /// QuanotroError form.
    /// </summary>
    public void RelabelTranscriptSpeakers(string docId, string attachmentId, string changesJson)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relabel_transcript_speakers(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(attachmentId), 
        FfiConverterString.INSTANCE.Lower(changesJson),
        ref _status);
      });
      });
    }
    /// <summary>
    /// baseDir is lowered as a string. There is no result and no typed error path, so the caller
    /// gets no confirmation back from this call.
    /// </summary>
    public void RelocateIndex(string baseDir)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_relocate_index(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(baseDir),
        ref _status);
      });
      });
    }
    /// <summary>
    /// password is lowered into a native string buffer. The call returns nothing and uses RustCall
    /// without an error converter.
    /// </summary>
    public void RememberPassword(string password)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remember_password(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(password),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns a string through RustCall with no arguments. It pairs by name with
    /// RemovedAndVerified, which returns a bool instead.
    /// </summary>
    public string RemovalVerification()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removal_verification(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Takes one id string and returns nothing. SetFavorites replaces the whole list, while this
    /// call names a single entry.
    /// </summary>
    public void RemoveFavorite(string id)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_remove_favorite(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(id),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns a bool through plain RustCall.
    /// </summary>
    public bool RemovedAndVerified()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_removed_and_verified(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// docId then title are lowered as strings. The call returns nothing and has no QuanotroError
    /// path.
    /// </summary>
    public void RenameDocument(string docId, string title)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_document(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(title),
        ref _status);
      });
      });
    }
    /// <summary>
    /// folderId then the new name are lowered, following the same pattern as RenameDocument.
    /// </summary>
    public void RenameFolder(string folderId, string name)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(folderId), 
        FfiConverterString.INSTANCE.Lower(name),
        ref _status);
      });
      });
    }
    /// <summary>
    /// fileId then name are lowered, mirroring RenameFolderFile's relatives RenameFolder and
    /// RenameDocument.
    /// </summary>
    public void RenameFolderFile(string fileId, string name)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_rename_folder_file(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(fileId), 
        FfiConverterString.INSTANCE.Lower(name),
        ref _status);
      });
      });
    }
    /// <summary>
    /// ids is lowered as a sequence in array order, so the order of elements is the information
    /// passed. For example, {"b","a"} and {"a","b"} differ only in order.
    /// </summary>
    public void ReorderDocuments(string folderId, string[] ids)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_documents(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(folderId), 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as ReorderDocuments: parentId first, then the ordered ids sequence.
    /// </summary>
    public void ReorderFolders(string parentId, string[] ids)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_folders(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(parentId), 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
      });
      });
    }
    /// <summary>
    /// parentId and an ordered ids sequence, sent through the reorder_note_children entry point.
    /// </summary>
    public void ReorderNoteChildren(string parentId, string[] ids)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_note_children(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(parentId), 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Takes only an ordered ids sequence, with no container id, unlike the folder and document
    /// reorders.
    /// </summary>
    public void ReorderSections(string[] ids)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sections(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Takes an ordered ids sequence only, like ReorderSections, with no container id.
    /// </summary>
    public void ReorderSidebarBlocks(string[] ids)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_blocks(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
      });
      });
    }
    /// <summary>
    /// containerId then the ordered items sequence. The parameter is named items rather than ids,
    /// but it is lowered the same way.
    /// </summary>
    public void ReorderSidebarChildren(string containerId, string[] items)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_children(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(containerId), 
        FfiConverterSequenceString.INSTANCE.Lower(items),
        ref _status);
      });
      });
    }
    /// <summary>
    /// The attachment bytes are lowered with FfiConverterByteArray. The call returns nothing and
    /// uses RustCall, so there is no typed error.
    /// </summary>
    public void ReplaceAttachment(string attachmentId, byte[] bytes)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_attachment(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(attachmentId), 
        FfiConverterByteArray.INSTANCE.Lower(bytes),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns a bool from a call that can also fail with QuanotroError, so a false result and a
    /// thrown error are distinct outcomes.
    /// </summary>
    public bool ReplaceLateLegacyManifest()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_replace_late_legacy_manifest(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// One docId argument, and no result or typed error.
    /// </summary>
    public void RequireAddBeside(string docId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_require_add_beside(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// docIds is lowered as one string sequence in a single call.
    /// </summary>
    public void ResetEditing(string[] docIds)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_reset_editing(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(docIds),
        ref _status);
      });
      });
    }
    /// <summary>
    /// apply is lowered as a bool and the result is lifted as a uint. The same entry point serves
    /// both settings of apply.
    /// </summary>
    public uint ResolveHeldDeletions(bool apply)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_resolve_held_deletions(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(apply),
        ref _status);
})));
    }
    /// <summary>
    /// versionId is a signed 64-bit value lowered with FfiConverterInt64. The bool result and
    /// QuanotroError failure are separate outcomes.
    /// </summary>
    public bool RestoreDocVersion(string docId, long versionId)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_doc_version(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterInt64.INSTANCE.Lower(versionId),
        ref _status);
})));
    }
    /// <summary>
    /// Takes one docId, with no result and no typed error. RestoreFolder and RestoreFolderFile
    /// follow the same shape for their kinds.
    /// </summary>
    public void RestoreDocument(string docId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_document(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as RestoreDocument, keyed by folderId.
    /// </summary>
    public void RestoreFolder(string folderId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(folderId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as RestoreDocument, keyed by fileId.
    /// </summary>
    public void RestoreFolderFile(string fileId)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_folder_file(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(fileId),
        ref _status);
      });
      });
    }
    /// <summary>
    /// docId and a signed 64-bit sinceEpochMs are lowered. The uint result is lifted, so it is
    /// never negative, and errors are typed.
    /// </summary>
    public uint RestoreSeveredAttachments(string docId, long sinceEpochMs)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_severed_attachments(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterInt64.INSTANCE.Lower(sinceEpochMs),
        ref _status);
})));
    }
    /// <summary>
    /// The counterpart of PurgeSyncDeleted with the same ids sequence in and uint out, through a
    /// different entry point.
    /// </summary>
    public uint RestoreSyncDeleted(string[] ids)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_restore_sync_deleted(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status);
})));
    }
    /// <summary>
    /// Looks up one docId and returns a string. Failures arrive as QuanotroError rather than as an
    /// empty or null result.
    /// </summary>
    public string RowDatabaseId(string docId)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_id(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status);
})));
    }
    /// <summary>
    /// No arguments. The native map is lifted into a Dictionary&lt;string, string&gt; through
    /// FfiConverterDictionaryStringString.
    /// </summary>
    public Dictionary<string, string> RowDatabaseIds()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterDictionaryStringString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_row_database_ids(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Four strings are lowered in docId, folderId, title, contentJson order. Unlike
    /// SaveDocumentEdit, nothing is returned and a failure has no QuanotroError form.
    /// </summary>
    public void SaveDocument(string docId, string folderId, string title, string contentJson)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(folderId), 
        FfiConverterString.INSTANCE.Lower(title), 
        FfiConverterString.INSTANCE.Lower(contentJson),
        ref _status);
      });
      });
    }
    public EditSavedFfi SaveDocumentBodyEdit(string docId, string contentJson, string @base)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(contentJson), 
        FfiConverterString.INSTANCE.Lower(@base),
        ref _status);
})));
    }
    /// <summary>
    /// Extends SaveDocumentBodyEdit with two byte arrays, lineage and snapshot, lowered after the
    /// three strings in the order shown.
    /// </summary>
    public EditSavedFfi SaveDocumentBodyEditAfterLive(string docId, string contentJson, string? @base, byte[] lineage, byte[] snapshot)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_after_live(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(contentJson), 
        FfiConverterOptionalString.INSTANCE.Lower(@base), 
        FfiConverterByteArray.INSTANCE.Lower(lineage), 
        FfiConverterByteArray.INSTANCE.Lower(snapshot),
        ref _status);
})));
    }
    public EditSavedFfi SaveDocumentBodyEditStamped(string docId, string contentJson, string? @base, ulong sessionId, byte[] lineage, byte[] snapshot)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_stamped(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(contentJson), 
        FfiConverterOptionalString.INSTANCE.Lower(@base), 
        FfiConverterUInt64.INSTANCE.Lower(sessionId), 
        FfiConverterByteArray.INSTANCE.Lower(lineage), 
        FfiConverterByteArray.INSTANCE.Lower(snapshot),
        ref _status);
})));
    }
    public EditSavedFfi SaveDocumentEdit(string docId, string? folderId, string title, string contentJson, string? @base)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_document_edit(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterOptionalString.INSTANCE.Lower(folderId), 
        FfiConverterString.INSTANCE.Lower(title), 
        FfiConverterString.INSTANCE.Lower(contentJson), 
        FfiConverterOptionalString.INSTANCE.Lower(@base),
        ref _status);
})));
    }
    public EditSavedFfi SaveSpreadsheetEdit(string docId, string contentJson, string @base)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeEditSavedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_save_spreadsheet_edit(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(contentJson), 
        FfiConverterString.INSTANCE.Lower(@base),
        ref _status);
})));
    }
    /// <summary>
    /// query is lowered as a string. Matches are lifted into a DocMeta array through
    /// FfiConverterSequenceTypeDocMeta.
    /// </summary>
    public DocMeta[] Search(string query)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(query),
        ref _status);
})));
    }
    /// <summary>
    /// limit is a uint, so it cannot be negative. scope is an AttachmentSearchScope lowered by its
    /// own converter.
    /// </summary>
    public AttachmentHit[] SearchAttachments(string ftsQuery, uint limit, AttachmentSearchScope scope)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterSequenceTypeAttachmentHit.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search_attachments(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(ftsQuery), 
        FfiConverterUInt32.INSTANCE.Lower(limit), 
        FfiConverterTypeAttachmentSearchScope.INSTANCE.Lower(scope),
        ref _status);
})));
    }
    /// <summary>
    /// The note limit and the attachment limit are separate uints, so each kind of result can be
    /// capped independently, for example 20 notes and 5 attachments.
    /// </summary>
    public AttachmentSearchResults SearchWithAttachments(string ftsQuery, uint noteLimit, uint attachmentLimit)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeAttachmentSearchResults.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_search_with_attachments(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(ftsQuery), 
        FfiConverterUInt32.INSTANCE.Lower(noteLimit), 
        FfiConverterUInt32.INSTANCE.Lower(attachmentLimit),
        ref _status);
})));
    }
    /// <summary>
    /// The VaultPathFfi array is lowered as one sequence. The native reply is lifted into a
    /// MigrationNeedFfi array, and failures are typed.
    /// </summary>
    public MigrationNeedFfi[] SecurityMigrateOnStart(VaultPathFfi[] paths)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterSequenceTypeMigrationNeedFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_on_start(
        thisPtr, 
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status);
})));
    }
    /// <summary>
    /// No arguments. It returns a string or throws QuanotroError.
    /// </summary>
    public string SecurityMigrateOpenVault()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_open_vault(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// email is lowered as a string. There is no result and no typed error, as with the other
    /// account setters below.
    /// </summary>
    public void SetDefaultAccount(string email)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_default_account(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as SetDefaultAccount, through the set_disconnecting_account entry point.
    /// </summary>
    public void SetDisconnectingAccount(string email)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_disconnecting_account(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email),
        ref _status);
      });
      });
    }
    /// <summary>
    /// propertiesJson is passed as raw text. With RustCall and no return value, the caller gets no
    /// sign of whether it was accepted.
    /// </summary>
    public void SetDocProperties(string docId, string propertiesJson)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_doc_properties(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(propertiesJson),
        ref _status);
      });
      });
    }
    /// <summary>
    /// open is lowered as a bool, so the same call is made on both open and close.
    /// </summary>
    public void SetEditingDoc(string docId, bool open)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_editing_doc(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterBoolean.INSTANCE.Lower(open),
        ref _status);
      });
      });
    }
    /// <summary>
    /// The whole Favorite array is lowered as one sequence through
    /// FfiConverterSequenceTypeFavorite, unlike RemoveFavorite, which sends a single id.
    /// </summary>
    public void SetFavorites(Favorite[] favorites)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_favorites(
        thisPtr, 
        FfiConverterSequenceTypeFavorite.INSTANCE.Lower(favorites),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as SetDefaultAccount, targeting the set_host_account entry point.
    /// </summary>
    public void SetHostAccount(string email)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_host_account(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email),
        ref _status);
      });
      });
    }
    /// <summary>
    /// baseDir is lowered as a string. It has the same argument shape as RelocateIndex but calls
    /// set_index_base_dir.
    /// </summary>
    public void SetIndexBaseDir(string baseDir)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_index_base_dir(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(baseDir),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as SetDefaultAccount, through set_join_account.
    /// </summary>
    public void SetJoinAccount(string email)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_join_account(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(email),
        ref _status);
      });
      });
    }
    /// <summary>
    /// tag is lowered as a string. SetSystemLocale has the identical shape but calls a different
    /// entry point, so callers must pick the right one.
    /// </summary>
    public void SetLocale(string tag)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_locale(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(tag),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Returns a bool and can also throw QuanotroError, unlike most setters here, which return
    /// nothing and have no typed error.
    /// </summary>
    public bool SetNoteParent(string docId, string parentId)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_note_parent(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(parentId),
        ref _status);
})));
    }
    /// <summary>
    /// password is lowered as a string through RustCall. SpacePasswordChange, by contrast, takes
    /// old and new values and uses the QuanotroError path.
    /// </summary>
    public void SetOrgPassword(string password)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_org_password(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(password),
        ref _status);
      });
      });
    }
    /// <summary>
    /// vaultId and the bool on are lowered in that order, so one method serves both turning the
    /// setting on and turning it off.
    /// </summary>
    public void SetOrgVault(string vaultId, bool on)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_org_vault(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status);
      });
      });
    }
    /// <summary>
    /// A single bool setter with no return value and no typed error.
    /// </summary>
    public void SetRefuseForeignSpaces(bool on)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_refuse_foreign_spaces(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status);
      });
      });
    }
    /// <summary>
    /// settingsJson is passed through as raw text in one string, with no result returned.
    /// </summary>
    public void SetSettingsJson(string settingsJson)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_settings_json(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(settingsJson),
        ref _status);
      });
      });
    }
    /// <summary>
    /// secs is a uint, between 0 and 4294967295, roughly 136 years of seconds.
    /// SyncCoEditIntervalSecs reads the value back.
    /// </summary>
    public void SetSyncCoEditIntervalSecs(uint secs)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_co_edit_interval_secs(
        thisPtr, 
        FfiConverterUInt32.INSTANCE.Lower(secs),
        ref _status);
      });
      });
    }
    /// <summary>
    /// A single bool setter. The related port and session limits are set separately below.
    /// </summary>
    public void SetSyncHost(bool on)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status);
      });
      });
    }
    /// <summary>
    /// n is a byte, so only 0 to 255 can be sent. A caller casting an int in an unchecked context
    /// wraps, for example (byte)300 becomes 44.
    /// </summary>
    public void SetSyncHostMaxSessions(byte n)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_max_sessions(
        thisPtr, 
        FfiConverterUInt8.INSTANCE.Lower(n),
        ref _status);
      });
      });
    }
    /// <summary>
    /// port is a ushort lowered with FfiConverterUInt16, so values run from 0 to 65535.
    /// </summary>
    public void SetSyncHostPort(ushort port)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_port(
        thisPtr, 
        FfiConverterUInt16.INSTANCE.Lower(port),
        ref _status);
      });
      });
    }
    /// <summary>
    /// patterns is lowered as one string sequence in array order.
    /// </summary>
    public void SetSyncIgnorePatterns(string[] patterns)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_ignore_patterns(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(patterns),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same uint range as SetSyncCoEditIntervalSecs, through the set_sync_interval_secs entry
    /// point.
    /// </summary>
    public void SetSyncIntervalSecs(uint secs)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_interval_secs(
        thisPtr, 
        FfiConverterUInt32.INSTANCE.Lower(secs),
        ref _status);
      });
      });
    }
    /// <summary>
    /// A single bool setter, with the server address set separately by SetSyncWanServer.
    /// </summary>
    public void SetSyncWanEnabled(bool enabled)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_enabled(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(enabled),
        ref _status);
      });
      });
    }
    /// <summary>
    /// server is lowered as a plain string and nothing is returned.
    /// </summary>
    public void SetSyncWanServer(string server)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_server(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(server),
        ref _status);
      });
      });
    }
    /// <summary>
    /// Same shape as SetLocale but calls set_system_locale.
    /// </summary>
    public void SetSystemLocale(string tag)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_system_locale(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(tag),
        ref _status);
      });
      });
    }
    public bool SetTaskChecked(string docId, string taskKey, string expectedText, bool @checked)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_task_checked(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(taskKey), 
        FfiConverterString.INSTANCE.Lower(expectedText), 
        FfiConverterBoolean.INSTANCE.Lower(@checked),
        ref _status);
})));
    }
    /// <summary>
    /// A single bool setter with no result or typed error.
    /// </summary>
    public void SetVaultBackupEnabled(bool on)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_set_vault_backup_enabled(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(on),
        ref _status);
      });
      });
    }
    /// <summary>
    /// sinceEpochMs is a signed 64-bit value. The result is lifted into a SeveredRefEvent array,
    /// and a failure has no QuanotroError form.
    /// </summary>
    public SeveredRefEvent[] SeveredAttachmentEvents(long sinceEpochMs)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterSequenceTypeSeveredRefEvent.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_severed_attachment_events(
        thisPtr, 
        FfiConverterInt64.INSTANCE.Lower(sinceEpochMs),
        ref _status);
})));
    }
    public void SpacePasswordChange(string old, string @new)
    {
      CallWithPointer((thisPtr) => {
      _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
      (ref UniffiRustCallStatus _status) =>
      {
      _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_space_password_change(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(old), 
        FfiConverterString.INSTANCE.Lower(@new),
        ref _status);
      });
      });
    }
    /// <summary>
    /// No arguments. The native reply is lifted into a HostSessionsSuggestionFfi.
    /// </summary>
    public HostSessionsSuggestionFfi SuggestedHostMaxSessions()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeHostSessionsSuggestionFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_suggested_host_max_sessions(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// Lifted through an optional converter, so the nullable SyncActivityFfi? is null whenever the
    /// native side returns no value.
    /// </summary>
    public SyncActivityFfi? SyncActivity()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterOptionalTypeSyncActivityFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_activity(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// addr is lowered as a string and a bool comes back. The call uses RustCall, so a failure is
    /// not turned into QuanotroError.
    /// </summary>
    public bool SyncAddPeer(string addr)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_add_peer(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(addr),
        ref _status);
})));
    }
    /// <summary>
    /// The getter paired with SetSyncCoEditIntervalSecs. Its uint result lies between 0 and
    /// 4294967295.
    /// </summary>
    public uint SyncCoEditIntervalSecs()
    {
      return this.CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_co_edit_interval_secs(
        thisPtr,
        ref _status);
})));
    }
    /// <summary>
    /// limit is a uint. The result is lifted into a single SyncDeletedListFfi value rather than a
    /// bare array.
    /// </summary>
    public SyncDeletedListFfi SyncDeletedDocs(uint limit)
    {
      return this.CallWithPointer((thisPtr) => FfiConverterTypeSyncDeletedListFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
      {
      return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_sync_deleted_docs(
        thisPtr, 
        FfiConverterUInt32.INSTANCE.Lower(limit),
        ref _status);
})));
    }
  }
}
