/*
 * Exposes native note-database operations as instance methods on QuanotroApp, and every method has
 * the same shape. CallWithPointer supplies the object's native handle, and the FfiConverter
 * singletons lower each C# argument into its FFI form. A _UniFFILib export then runs with a status
 * struct passed by ref, and a converter lifts the reply back into a C# value. Calls made through
 * RustCallWithError hand that status to the QuanotroError converter, so a native failure reaches the
 * caller as a thrown QuanotroError rather than a return value. No state is kept here: everything
 * lives behind the handle, so calls see each other's effects in the order they are made.
 */
namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp
{
    /// <summary>
    /// Returns the native reply for docId as one string. viewId goes through the optional-string
    /// converter, so null is sent as an absent value, which is distinct from an empty id.
    /// </summary>
    public string DatabaseGet(string docId, string? viewId)
    {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(viewId), ref _status)
            )));
    }

    /// <summary>
    /// Same as DatabaseGet with an added limit. A null limit is sent as absent rather than as zero,
    /// so passing 50 sends a present 50, passing 0 sends a real zero, and passing null leaves the
    /// meaning to the native side.
    /// </summary>
    public string DatabaseGetLimited(string docId, string? viewId, uint? limit)
    {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get_limited(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(viewId), FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref _status)
            )));
    }

    /// <summary>
    /// Lowers ids as a single string sequence in array order, so the order of the array is the data
    /// being sent. The wrapper does not filter duplicates or reject an empty array; any rejection
    /// comes back as a QuanotroError.
    /// </summary>
    public void DatabaseReorderRows(string dbId, string[] ids)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_rows(thisPtr, FfiConverterString.INSTANCE.Lower(dbId), FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
            ));
    }

    /// <summary>
    /// Works like DatabaseReorderRows but is keyed by docId. The array order is passed through
    /// unchanged.
    /// </summary>
    public void DatabaseReorderViews(string docId, string[] ids)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_views(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status)
            ));
    }

    /// <summary>
    /// viewJson crosses as an opaque string. This layer neither parses nor validates it, so
    /// malformed JSON can only be refused on the native side, and that refusal is raised as a
    /// QuanotroError.
    /// </summary>
    public void DatabaseSaveView(string docId, string viewJson)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_save_view(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(viewJson), ref _status)
            ));
    }

    /// <summary>
    /// All three arguments are plain strings. valueJson is not inspected here, so its type must
    /// already fit the column identified by colId when it reaches the native call.
    /// </summary>
    public void DatabaseSetRowValue(string docId, string colId, string valueJson)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_row_value(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(colId), FfiConverterString.INSTANCE.Lower(valueJson), ref _status)
            ));
    }

    /// <summary>
    /// schemaJson is lowered as-is, with no checks in C#. The call returns nothing, so success is
    /// known only by the absence of a QuanotroError.
    /// </summary>
    public void DatabaseSetSchema(string docId, string schemaJson)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_schema(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(schemaJson), ref _status)
            ));
    }

    /// <summary>
    /// The optional-string converter lifts the reply, so null means the native side returned no
    /// value. Callers must tell that apart from an empty string.
    /// </summary>
    public string? DatabaseTemplate(string dbId)
    {
        return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_template(thisPtr, FfiConverterString.INSTANCE.Lower(dbId), ref _status)
            )));
    }

    /// <summary>
    /// The lifted status is the only feedback. A void wrapper discards any reply, so a completed
    /// call and a no-op look the same to the caller.
    /// </summary>
    public void DeleteAttachment(string attachmentId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(attachmentId), ref _status)
            ));
    }

    /// <summary>
    /// Returns nothing, unlike DeleteDocumentWithAttachments, which reports a count from the same
    /// kind of call.
    /// </summary>
    public void DeleteDocument(string docId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            ));
    }

    /// <summary>
    /// Returns an unsigned 32-bit count lifted from the native reply. Its value comes entirely from
    /// the native side and may be zero.
    /// </summary>
    public uint DeleteDocumentWithAttachments(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document_with_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Sends every id in one native call rather than looping over DeleteDocument, so the whole
    /// batch gets one status check. A failure raises a single QuanotroError, and this wrapper does
    /// not report which id caused it.
    /// </summary>
    public void DeleteDocuments(string[] docIds)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_documents(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(docIds), ref _status)
            ));
    }

    /// <summary>
    /// Only folderId is passed. Any effect on the folder's contents is decided on the native side.
    /// </summary>
    public void DeleteFolder(string folderId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), ref _status)
            ));
    }

    /// <summary>
    /// Takes fileId as an opaque string and returns nothing.
    /// </summary>
    public void DeleteFolderFile(string fileId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder_file(thisPtr, FfiConverterString.INSTANCE.Lower(fileId), ref _status)
            ));
    }

    /// <summary>
    /// Same void pattern, keyed by sectionId.
    /// </summary>
    public void DeleteSection(string sectionId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_section(thisPtr, FfiConverterString.INSTANCE.Lower(sectionId), ref _status)
            ));
    }

    /// <summary>
    /// The lifted boolean is an ordinary result. A false return is distinct from a failure, which
    /// raises QuanotroError instead.
    /// </summary>
    public bool DeleteUnusedAttachment(string attachmentId)
    {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(attachmentId), ref _status)
            )));
    }

    /// <summary>
    /// Takes no argument beyond the handle and returns the native count, which may be zero.
    /// </summary>
    public uint DeleteUnusedAttachments()
    {
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachments(thisPtr, ref _status)
            )));
    }

    /// <summary>
    /// folderId is optional. Null is lowered as absent, not as an empty string, so the two choices
    /// reach the native side differently.
    /// </summary>
    public void DetachSubnote(string docId, string? folderId)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_detach_subnote(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            ));
    }

    /// <summary>
    /// Takes no input and returns nothing. Repeating the call gives no feedback beyond a possible
    /// QuanotroError.
    /// </summary>
    public void DismissAtRestNotice()
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dismiss_at_rest_notice(thisPtr, ref _status)
            ));
    }

    /// <summary>
    /// Lifts a DocAccessFfi record through its type converter. The result is never null here; a
    /// failed lookup can only surface as a QuanotroError.
    /// </summary>
    public DocAccessFfi DocAccess(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterTypeDocAccessFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_access(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Uses RustCall with no error converter, so this call never lifts a QuanotroError. The boolean
    /// is the whole answer.
    /// </summary>
    public bool DocBodyPending(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_body_pending(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// The stamp comes back as a plain string, and nothing in this wrapper interprets it.
    /// </summary>
    public string DocDiskStamp(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_disk_stamp(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Also goes through RustCall without the QuanotroError converter. The lifted array may be empty,
    /// and an empty array is a normal result.
    /// </summary>
    public DocEditorFfi[] DocEditors(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocEditorFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_editors(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Lifts a sequence of OrphanAttachment records. An empty array is a normal result, distinct
    /// from a failure.
    /// </summary>
    public OrphanAttachment[] DocExclusiveAttachments(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeOrphanAttachment.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_exclusive_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// versionId is lowered through the Int64 converter, so the full signed 64-bit range passes
    /// unchanged.
    /// </summary>
    public string DocVersionContent(long versionId)
    {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_version_content(thisPtr, FfiConverterInt64.INSTANCE.Lower(versionId), ref _status)
            )));
    }

    /// <summary>
    /// tag is lowered exactly as given. This wrapper does no trimming or case folding before the
    /// native lookup.
    /// </summary>
    public DocMeta[] DocsWithTag(string tag)
    {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_docs_with_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tag), ref _status)
            )));
    }

    /// <summary>
    /// Uses the optional DocMeta converter, so null means the native side found nothing for docId.
    /// A failure raises QuanotroError instead.
    /// </summary>
    public DocMeta? DocumentMeta(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterOptionalTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_document_meta(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Returns a non-optional DocMeta lifted from the native reply, so a failed duplication can
    /// only appear as a QuanotroError.
    /// </summary>
    public DocMeta DuplicateDocument(string docId)
    {
        return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_duplicate_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )));
    }

    /// <summary>
    /// Returns nothing. EmptyTrashAndCountWaiting makes the same kind of call but also returns a
    /// count.
    /// </summary>
    public void EmptyTrash()
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash(thisPtr, ref _status)
            ));
    }

    /// <summary>
    /// Returns an unsigned count from the native reply. Zero is a valid result, not an error.
    /// </summary>
    public uint EmptyTrashAndCountWaiting()
    {
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_and_count_waiting(thisPtr, ref _status)
            )));
    }

    /// <summary>
    /// Passes name as given and always lifts a non-optional FolderMeta. Callers therefore get a
    /// record or a QuanotroError, never null.
    /// </summary>
    public FolderMeta EnsureHomeSection(string name)
    {
        return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_home_section(thisPtr, FfiConverterString.INSTANCE.Lower(name), ref _status)
            )));
    }

    /// <summary>
    /// previousOrder is lowered as a string sequence in array order. An empty array is passed
    /// through as-is.
    /// </summary>
    public void EnsureSidebarBlocks(string[] previousOrder)
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sidebar_blocks(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(previousOrder), ref _status)
            ));
    }

    /// <summary>
    /// Takes only the handle and returns nothing. Any change it makes is visible to later calls
    /// through the same handle.
    /// </summary>
    public void EnsureSortOrder()
    {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sort_order(thisPtr, ref _status)
            ));
    }
}
