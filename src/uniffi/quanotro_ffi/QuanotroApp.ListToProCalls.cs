/*
 * Wraps the native quanotro_ffi operations for one app handle: each operation is either a pair of
 * nested classes or a lone call class when it takes no arguments. An Args class holds the managed
 * arguments, and its Invoke creates the matching Call object, copies itself and the handle into
 * it, then hands the Call method to a _UniffiHelpers runner as a delegate. Call lowers every
 * argument with an FfiConverter, calls the native export with a by-ref status, and returns the raw
 * result, which Invoke then lifts back into a managed value. Most Invoke methods also pass the
 * QuanotroError converter, so a failed status can surface as QuanotroException; the two
 * account-backup eligibility and enabled operations use the plain RustCall runner instead.
 */
namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp : IQuanotroApp, System.IDisposable
{
    private sealed partial class ListDatabaseIdsCall
    {
        /// <summary>
        /// Forwards the stored handle and the status by reference. The RustBuffer comes back
        /// unlifted, so decoding it falls to whoever runs this call, using a converter that matches
        /// the native result.
        /// </summary>
        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_database_ids(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Carries the document id for a version listing. Invoke is the path that builds
    /// ListDocVersionsCall and runs it.
    /// </summary>
    private sealed class ListDocVersionsArgs
    {
        /// <summary>
        /// Lowered with the non-optional FfiConverterString, unlike the folder ids further down, so
        /// it is never encoded as an absent value.
        /// </summary>
        public string docId;

        internal DocVersionInfo[] Invoke(System.IntPtr thisPtr)
        {
            var call = new ListDocVersionsCall();
            // Both fields must be set before call.Call runs, because Call reads args and thisPtr
            // only at that moment. Without args, Call would throw NullReferenceException inside
            // the runner, and without thisPtr the native side would receive IntPtr.Zero.
            call.args = this;
            call.thisPtr = thisPtr;
            // The runner supplies the status struct to call.Call. On success the returned
            // RustBuffer is decoded by the DocVersionInfo sequence converter into an array. On
            // failure the QuanotroError converter lets the status surface as QuanotroException.
            return FfiConverterSequenceTypeDocVersionInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    /// <summary>
    /// Holds what the list_doc_versions export needs. Its Call has the shape the runner expects: a
    /// by-ref status goes in and a raw value comes out.
    /// </summary>
    private sealed class ListDocVersionsCall
    {
        public ListDocVersionsArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Lowering happens here rather than in Invoke, so the Args object keeps plain managed
            // values until the runner actually calls into the library.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_doc_versions(thisPtr, FfiConverterString.INSTANCE.Lower(args.docId), ref _status);
        }
    }
    /// <summary>
    /// folderId may be null. It is lowered with FfiConverterOptionalString, so null is sent as an
    /// absent value instead of a string; the native side decides what an absent folder selects.
    /// </summary>
    private sealed class ListDocumentsArgs
    {
        public string folderId;

        internal DocMeta[] Invoke(System.IntPtr thisPtr)
        {
            var call = new ListDocumentsCall();
            call.args = this;
            call.thisPtr = thisPtr;
            // The returned RustBuffer is decoded by the DocMeta sequence converter into a DocMeta
            // array.
            return FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ListDocumentsCall
    {
        public ListDocumentsArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Same shape as the doc-version call, except that the single argument goes through the
            // optional-string converter.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_documents(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(args.folderId), ref _status);
        }
    }
    /// <summary>
    /// Mirrors ListDocumentsArgs, with an optional folderId, but lifts FileMeta records instead of
    /// DocMeta.
    /// </summary>
    private sealed class ListFolderFilesArgs
    {
        public string folderId;

        internal FileMeta[] Invoke(System.IntPtr thisPtr)
        {
            var call = new ListFolderFilesCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ListFolderFilesCall
    {
        public ListFolderFilesArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The optional folder id is the only lowered argument, and it is placed between the
            // handle and the status.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folder_files(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(args.folderId), ref _status);
        }
    }
    /// <summary>
    /// Needs only the handle, so it has no args field. thisPtr must be assigned before the runner
    /// invokes Call.
    /// </summary>
    private sealed class ListFoldersCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Returns the raw RustBuffer without lifting. The caller must decode it with a
            // converter that matches the native result type.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folders(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Sends an email plus a VaultPathFfi array and receives a VaultBackupStatusFfi array.
    /// </summary>
    private sealed class AccountBackupEligibilityArgs
    {
        public string email;
        public VaultPathFfi[] paths;

        internal VaultBackupStatusFfi[] Invoke(System.IntPtr thisPtr)
        {
            var call = new AccountBackupEligibilityCall();
            call.args = this;
            call.thisPtr = thisPtr;
            // Runs through RustCall without an error converter. Unlike the listing calls, no
            // mapping to QuanotroException is supplied here for a failed status.
            return FfiConverterSequenceTypeVaultBackupStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>(call.Call));
        }
    }
    private sealed class AccountBackupEligibilityCall
    {
        public AccountBackupEligibilityArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The email is lowered as a plain string and the paths through the VaultPathFfi
            // sequence converter, in that order, which must match the export's parameter order.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_eligibility(thisPtr, FfiConverterString.INSTANCE.Lower(args.email), FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(args.paths), ref _status);
        }
    }
    private sealed class ListNoteChildrenCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // No arguments are lowered, so the result depends only on thisPtr and the native state
            // behind it. The RustBuffer is returned undecoded.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_note_children(thisPtr, ref _status);
        }
    }
    private sealed class ListSectionsCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Same handle-only pattern: the status goes by reference and the raw buffer comes
            // back.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sections(thisPtr, ref _status);
        }
    }
    private sealed class ListSidebarBlocksCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; the caller is responsible for decoding the returned buffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sidebar_blocks(thisPtr, ref _status);
        }
    }
    private sealed class ListSpreadsheetIdsCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning an undecoded RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheet_ids(thisPtr, ref _status);
        }
    }
    private sealed class ListSpreadsheetsCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; nothing is lowered before the native export runs.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheets(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// query and limit may be null because each goes through an optional converter. sort is lowered
    /// with the plain string converter.
    /// </summary>
    private sealed class ListTagsArgs
    {
        public string query;
        public string sort;
        /// <summary>
        /// A null limit is lowered by FfiConverterOptionalUInt32 as absent, which is distinct from
        /// 0: a limit of 0 is sent as an actual value.
        /// </summary>
        public uint? limit;

        internal TagRec[] Invoke(System.IntPtr thisPtr)
        {
            var call = new ListTagsCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterSequenceTypeTagRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ListTagsCall
    {
        public ListTagsArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The arguments are lowered in the order query, sort, limit, which must match the
            // native export's parameter order.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tags(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(args.query), FfiConverterString.INSTANCE.Lower(args.sort), FfiConverterOptionalUInt32.INSTANCE.Lower(args.limit), ref _status);
        }
    }
    /// <summary>
    /// Wraps a single flag and lifts a TaskRec array from the result.
    /// </summary>
    private sealed class ListTasksArgs
    {
        public bool includeDone;

        internal TaskRec[] Invoke(System.IntPtr thisPtr)
        {
            var call = new ListTasksCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterSequenceTypeTaskRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ListTasksCall
    {
        public ListTasksArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // FfiConverterBoolean lowers the flag into the same integer form that
            // AccountBackupEnabledCall receives back as an sbyte.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tasks(thisPtr, FfiConverterBoolean.INSTANCE.Lower(args.includeDone), ref _status);
        }
    }
    private sealed class ListTrashCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; the trash listing comes back as a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_trash(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Takes a document id and returns the document as one string.
    /// </summary>
    private sealed class LoadDocumentArgs
    {
        public string docId;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new LoadDocumentCall();
            call.args = this;
            call.thisPtr = thisPtr;
            // The whole result is lifted as a single string, not a structured record. Contrast
            // LoadDocumentForEditArgs, which lifts an EditLoadFfi.
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class LoadDocumentCall
    {
        public LoadDocumentArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document(thisPtr, FfiConverterString.INSTANCE.Lower(args.docId), ref _status);
        }
    }
    private sealed class LoadDocumentForEditArgs
    {
        public string docId;

        /// <summary>
        /// Same id argument as LoadDocumentArgs, but the buffer is decoded by
        /// FfiConverterTypeEditLoadFfi into a structured EditLoadFfi.
        /// </summary>
        internal EditLoadFfi Invoke(System.IntPtr thisPtr)
        {
            var call = new LoadDocumentForEditCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterTypeEditLoadFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class LoadDocumentForEditCall
    {
        public LoadDocumentForEditArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The id is lowered with the non-optional string converter.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(args.docId), ref _status);
        }
    }
    /// <summary>
    /// Asks about one email and yields a bool.
    /// </summary>
    private sealed class AccountBackupEnabledArgs
    {
        public string email;

        internal bool Invoke(System.IntPtr thisPtr)
        {
            var call = new AccountBackupEnabledCall();
            call.args = this;
            call.thisPtr = thisPtr;
            // The export returns an sbyte flag instead of a buffer, so RustCall is instantiated
            // with sbyte and FfiConverterBoolean.Lift turns it into bool. As with the eligibility
            // call, no error converter is passed.
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall<sbyte>(call.Call));
        }
    }
    private sealed class AccountBackupEnabledCall
    {
        public AccountBackupEnabledArgs args;

        public System.IntPtr thisPtr;

        /// <summary>
        /// The return type is sbyte rather than RustBuffer, so the delegate signature differs from
        /// the buffer-returning calls.
        /// </summary>
        internal sbyte Call(ref UniffiRustCallStatus _status)
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_enabled(thisPtr, FfiConverterString.INSTANCE.Lower(args.email), ref _status);
        }
    }
    /// <summary>
    /// Takes the spreadsheet's id under the field name docId and lifts a SheetLoadFfi.
    /// </summary>
    private sealed class LoadSpreadsheetForEditArgs
    {
        public string docId;

        internal SheetLoadFfi Invoke(System.IntPtr thisPtr)
        {
            var call = new LoadSpreadsheetForEditCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterTypeSheetLoadFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class LoadSpreadsheetForEditCall
    {
        public LoadSpreadsheetForEditArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The id is lowered as a plain string, exactly as in the document-edit call.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_spreadsheet_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(args.docId), ref _status);
        }
    }
    private sealed class LockCall
    {
        public System.IntPtr thisPtr;

        /// <summary>
        /// Returns nothing, so any outcome is reported only through _status, which the runner that
        /// invokes Call must check.
        /// </summary>
        internal void Call(ref UniffiRustCallStatus _status)
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock(thisPtr, ref _status);
        }
    }
    private sealed class LockDiagCall
    {
        public System.IntPtr thisPtr;

        /// <summary>
        /// Handle-only call returning a raw RustBuffer.
        /// </summary>
        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock_diag(thisPtr, ref _status);
        }
    }
    private sealed class ManifestFoldBlockedCall
    {
        public System.IntPtr thisPtr;

        /// <summary>
        /// Returns the raw sbyte flag without lifting it. A caller wanting a bool must pass it
        /// through FfiConverterBoolean.Lift, as AccountBackupEnabledArgs does.
        /// </summary>
        internal sbyte Call(ref UniffiRustCallStatus _status)
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_manifest_fold_blocked(thisPtr, ref _status);
        }
    }
    private sealed class MarkSyncDeletedSeenCall
    {
        public System.IntPtr thisPtr;

        /// <summary>
        /// Void export; the status is the only result.
        /// </summary>
        internal void Call(ref UniffiRustCallStatus _status)
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_mark_sync_deleted_seen(thisPtr, ref _status);
        }
    }
    private sealed class MigrateAttachmentsToPlaintextCall
    {
        public System.IntPtr thisPtr;

        /// <summary>
        /// Void export with no arguments; any failure is visible only in _status.
        /// </summary>
        internal void Call(ref UniffiRustCallStatus _status)
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_migrate_attachments_to_plaintext(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// docId is required, while folderId goes through the optional converter, so it may be null and
    /// is then sent as absent.
    /// </summary>
    private sealed class MoveDocumentArgs
    {
        public string docId;
        public string folderId;

        internal void Invoke(System.IntPtr thisPtr)
        {
            var call = new MoveDocumentCall();
            call.args = this;
            call.thisPtr = thisPtr;
            // Uses the RustCallWithError overload that returns nothing, since there is no value to
            // lift. Success is simply that no QuanotroException is thrown.
            _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call);
        }
    }
    private sealed class MoveDocumentCall
    {
        public MoveDocumentArgs args;

        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_document(thisPtr, FfiConverterString.INSTANCE.Lower(args.docId), FfiConverterOptionalString.INSTANCE.Lower(args.folderId), ref _status);
        }
    }
    /// <summary>
    /// docIds crosses as one lowered string sequence with one shared target folder, unlike
    /// MoveDocumentArgs, which sends a single id per call.
    /// </summary>
    private sealed class MoveDocumentsArgs
    {
        public string[] docIds;
        public string folderId;

        internal void Invoke(System.IntPtr thisPtr)
        {
            var call = new MoveDocumentsCall();
            call.args = this;
            call.thisPtr = thisPtr;
            _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call);
        }
    }
    private sealed class MoveDocumentsCall
    {
        public MoveDocumentsArgs args;

        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // The sequence and the optional folder are lowered in that order before the status.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_documents(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(args.docIds), FfiConverterOptionalString.INSTANCE.Lower(args.folderId), ref _status);
        }
    }
    /// <summary>
    /// parentId is optional and is sent as absent when null; folderId is required.
    /// </summary>
    private sealed class MoveFolderArgs
    {
        public string folderId;
        public string parentId;

        internal void Invoke(System.IntPtr thisPtr)
        {
            var call = new MoveFolderCall();
            call.args = this;
            call.thisPtr = thisPtr;
            _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call);
        }
    }
    private sealed class MoveFolderCall
    {
        public MoveFolderArgs args;

        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Required folder id first, then the optional parent, matching the export's parameter
            // order.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder(thisPtr, FfiConverterString.INSTANCE.Lower(args.folderId), FfiConverterOptionalString.INSTANCE.Lower(args.parentId), ref _status);
        }
    }
    /// <summary>
    /// Moves one file by id. The target folderId is optional, as in the document moves.
    /// </summary>
    private sealed class MoveFolderFileArgs
    {
        public string fileId;
        public string folderId;

        internal void Invoke(System.IntPtr thisPtr)
        {
            var call = new MoveFolderFileCall();
            call.args = this;
            call.thisPtr = thisPtr;
            _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call);
        }
    }
    private sealed class MoveFolderFileCall
    {
        public MoveFolderFileArgs args;

        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Lowers the required file id, then the optional folder id.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder_file(thisPtr, FfiConverterString.INSTANCE.Lower(args.fileId), FfiConverterOptionalString.INSTANCE.Lower(args.folderId), ref _status);
        }
    }
    /// <summary>
    /// Both strings are required. Unlike the eligibility and enabled calls, this one passes the
    /// QuanotroError converter.
    /// </summary>
    private sealed class AccountBackupForgetArgs
    {
        public string email;
        public string vaultId;

        internal void Invoke(System.IntPtr thisPtr)
        {
            var call = new AccountBackupForgetCall();
            call.args = this;
            call.thisPtr = thisPtr;
            _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call);
        }
    }
    private sealed class AccountBackupForgetCall
    {
        public AccountBackupForgetArgs args;

        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Email and vaultId are lowered with the non-optional converter, in that order.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_forget(thisPtr, FfiConverterString.INSTANCE.Lower(args.email), FfiConverterString.INSTANCE.Lower(args.vaultId), ref _status);
        }
    }
    /// <summary>
    /// Takes a string array of ids and returns a single string rather than typed records.
    /// </summary>
    private sealed class NoteCardsArgs
    {
        public string[] docIds;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new NoteCardsCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class NoteCardsCall
    {
        public NoteCardsArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The whole id array is lowered as one string sequence.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_note_cards(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(args.docIds), ref _status);
        }
    }
    private sealed class NotionImportProgressCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; the progress value comes back as an undecoded RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_import_progress(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Takes a source path string and lifts a structured NotionPlan from the result.
    /// </summary>
    private sealed class NotionPlanArgs
    {
        public string srcPath;

        internal NotionPlan Invoke(System.IntPtr thisPtr)
        {
            var call = new NotionPlanCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterTypeNotionPlan.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class NotionPlanCall
    {
        public NotionPlanArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The path is lowered with the plain string converter.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_notion_plan(thisPtr, FfiConverterString.INSTANCE.Lower(args.srcPath), ref _status);
        }
    }
    private sealed class OrgEnforceCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_enforce(thisPtr, ref _status);
        }
    }
    private sealed class OrgForgetShareCall
    {
        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Void export; failure appears only in _status.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_forget_share(thisPtr, ref _status);
        }
    }
    private sealed class OrgPasswordCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; the buffer is returned for the caller to decode.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_password(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Sends a string array of members and lifts a single string result.
    /// </summary>
    private sealed class OrgPushShareArgs
    {
        public string[] members;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new OrgPushShareCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class OrgPushShareCall
    {
        public OrgPushShareArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The members array is lowered as one string sequence.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_push_share(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(args.members), ref _status);
        }
    }
    private sealed class OrgRefreshCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_refresh(thisPtr, ref _status);
        }
    }
    private sealed class OrgStatusCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_org_status(thisPtr, ref _status);
        }
    }
    private sealed class PptxImportAvailableCall
    {
        public System.IntPtr thisPtr;

        internal sbyte Call(ref UniffiRustCallStatus _status)
        {
            // Returns a raw sbyte flag; lifting to bool is left to the caller.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pptx_import_available(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Takes one email and lifts a string; it passes the error converter, unlike the eligibility
    /// and enabled calls.
    /// </summary>
    private sealed class AccountBackupListArgs
    {
        public string email;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new AccountBackupListCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class AccountBackupListCall
    {
        public AccountBackupListArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The email is lowered with the non-optional string converter.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_list(thisPtr, FfiConverterString.INSTANCE.Lower(args.email), ref _status);
        }
    }
    private sealed class ProClaimHostCall
    {
        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Void handle-only export; status is the only result.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_claim_host(thisPtr, ref _status);
        }
    }
    private sealed class ProClearCall
    {
        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Void handle-only export.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_clear(thisPtr, ref _status);
        }
    }
    /// <summary>
    /// Sends email and password, both as required strings, and lifts a string result.
    /// </summary>
    private sealed class ProLoginArgs
    {
        public string email;
        public string password;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new ProLoginCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ProLoginCall
    {
        public ProLoginArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Email is lowered first and password second; the order must match the export's
            // parameters.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_login(thisPtr, FfiConverterString.INSTANCE.Lower(args.email), FfiConverterString.INSTANCE.Lower(args.password), ref _status);
        }
    }
    /// <summary>
    /// Sends a user code and lifts a string result; meant to be called repeatedly after a pairing
    /// start.
    /// </summary>
    private sealed class ProPairPollArgs
    {
        public string userCode;

        internal string Invoke(System.IntPtr thisPtr)
        {
            var call = new ProPairPollCall();
            call.args = this;
            call.thisPtr = thisPtr;
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, call.Call));
        }
    }
    private sealed class ProPairPollCall
    {
        public ProPairPollArgs args;

        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // The user code is lowered as a plain string.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_poll(thisPtr, FfiConverterString.INSTANCE.Lower(args.userCode), ref _status);
        }
    }
    private sealed class ProPairStartCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start(thisPtr, ref _status);
        }
    }
    private sealed class ProPairStartFreshCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Same shape as ProPairStartCall, but it calls the separate start_fresh export.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start_fresh(thisPtr, ref _status);
        }
    }
    private sealed class ProRefreshCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call returning a raw RustBuffer.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_refresh(thisPtr, ref _status);
        }
    }
    private sealed class ProReleaseHostCall
    {
        public System.IntPtr thisPtr;

        internal void Call(ref UniffiRustCallStatus _status)
        {
            // Void handle-only export; failure appears only in _status.
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_release_host(thisPtr, ref _status);
        }
    }
    private sealed class ProStatusCall
    {
        public System.IntPtr thisPtr;

        internal RustBuffer Call(ref UniffiRustCallStatus _status)
        {
            // Handle-only call; the buffer is returned for the caller to decode.
            return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_pro_status(thisPtr, ref _status);
        }
    }
}
