/*
 * Exposes create, delete and database-editing operations on the app object by forwarding each one
 * to a native library function. Each method takes the same path. CallWithPointer hands a lambda
 * the object's native handle, and FfiConverter instances lower the C# arguments. The native
 * function runs with a status struct, and RustCallWithError checks that status, raising a
 * QuanotroException built by FfiConverterTypeQuanotroError when the call failed. Results come back
 * as a RustBuffer for records and strings, a raw uint for counts, or an sbyte for flags, and are
 * lifted into C# values. This part of the class keeps no state of its own; everything it changes
 * lives behind the native handle.
 */
using System;
using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi;

internal partial class QuanotroApp: IQuanotroApp, IDisposable {

    /// <summary>
    /// Returns the new document's metadata; parentId and title are not checked in C#, so a rejected
    /// parent can only surface as a QuanotroException from the native call.
    /// </summary>
    public DocMeta CreateSubnote(String parentId, String title) {
            // Arguments are lowered inside the status lambda, after the handle is in hand, and the
            // RustBuffer the native function returns is turned into a DocMeta by
            // FfiConverterTypeDocMeta.
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_subnote(thisPtr, 
        FfiConverterString.INSTANCE.Lower(parentId), 
        FfiConverterString.INSTANCE.Lower(title), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Uses the non-generic RustCallWithError, so nothing is lifted and success is signalled only
    /// by the absence of an exception.
    /// </summary>
    public void CreateVault(String path, String password) {
        
        // Path and password cross the boundary as lowered strings in the same order as the
        // parameters; swapping them would still compile, since both are strings.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(path), 
        FfiConverterString.INSTANCE.Lower(password), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Same arguments and error handling as CreateVault; the only difference visible here is which
    /// native entry point receives them.
    /// </summary>
    public void CreateVaultLocal(String path, String password) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault_local(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(path), 
        FfiConverterString.INSTANCE.Lower(password), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Takes no input beyond the handle; the locale comes back in a RustBuffer and is lifted by
    /// FfiConverterString.
    /// </summary>
    public String CurrentLocale(
        ) {
            // A native failure here throws rather than yielding an empty string, so callers never
            // see a placeholder value.
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_current_locale(thisPtr, 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Deletes by attachment id with no return value; compare DeleteUnusedAttachment, which reports
    /// an outcome as a bool.
    /// </summary>
    public void DeleteAttachment(String attachmentId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_attachment(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(attachmentId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Void delete by document id; a missing or invalid id can only be reported through the
    /// exception path.
    /// </summary>
    public void DeleteDocument(String docId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Unlike DeleteDocument, this returns a count, read from the native side as a plain uint
    /// rather than a buffer.
    /// </summary>
    public uint DeleteDocumentWithAttachments(String docId) {
        // The generic argument uint matches the native return type, and FfiConverterUInt32 lifts
        // it, so no buffer has to be freed here.
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<uint, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document_with_attachments(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        ref _status)
        )));
    }
            
    /// <summary>
    /// The whole array is lowered as one sequence by FfiConverterSequenceString, so every id
    /// crosses in a single native call instead of one DeleteDocument per id.
    /// </summary>
    public void DeleteDocuments(String[] docIds) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_documents(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(docIds), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Void delete keyed by folder id; errors arrive only as QuanotroException.
    /// </summary>
    public void DeleteFolder(String folderId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(folderId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Deletes a single folder file by its id, separate from DeleteFolder, which takes a folder id.
    /// </summary>
    public void DeleteFolderFile(String fileId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder_file(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(fileId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Void delete by section id, following the same lower, call and status-check path as the other
    /// deletes.
    /// </summary>
    public void DeleteSection(String sectionId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_section(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(sectionId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// A false result is a normal return and differs from the exception path, so callers need to
    /// handle both outcomes.
    /// </summary>
    public bool DeleteUnusedAttachment(String attachmentId) {
        // The native function returns an sbyte, which FfiConverterBoolean lifts into the C# bool.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<sbyte, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachment(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(attachmentId), 
        ref _status)
        )));
    }
            
    /// <summary>
    /// Takes a folder name and returns FolderMeta lifted from a RustBuffer by
    /// FfiConverterTypeFolderMeta.
    /// </summary>
    public FolderMeta DailyFolder(String name) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_daily_folder(thisPtr, 
        FfiConverterString.INSTANCE.Lower(name), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Passes the database id first and the document id second, and returns a bool lifted from the
    /// native sbyte.
    /// </summary>
    public bool DatabaseAdoptNote(String dbId, String docId) {
            return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<sbyte, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_adopt_note(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
        FfiConverterString.INSTANCE.Lower(docId), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Creates a row from the database id alone; the row's metadata is returned as DocMeta.
    /// </summary>
    public DocMeta DatabaseCreateRow(String dbId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// colId and valueJson may be null, which FfiConverterOptionalString lowers as the absent case,
    /// not as an empty string; passing "" sends a present but empty value.
    /// </summary>
    public DocMeta DatabaseCreateRowAtTop(String dbId, String? colId, String? valueJson) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_at_top(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
        FfiConverterOptionalString.INSTANCE.Lower(colId), 
        FfiConverterOptionalString.INSTANCE.Lower(valueJson), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Both colId and valueJson are required here and lowered as plain strings, unlike the optional
    /// pair in DatabaseCreateRowAtTop.
    /// </summary>
    public DocMeta DatabaseCreateRowWithValue(String dbId, String colId, String valueJson) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_with_value(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
        FfiConverterString.INSTANCE.Lower(colId), 
        FfiConverterString.INSTANCE.Lower(valueJson), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// Returns the created template as DocMeta; DatabaseTemplate reads a template back as an
    /// optional string.
    /// </summary>
    public DocMeta DatabaseCreateTemplate(String dbId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_template(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// The document id comes first and the column id second, matching the native parameter order.
    /// </summary>
    public void DatabaseDeleteColumn(String docId, String colId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_column(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(colId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Takes three ids, and the option is addressed through both its document and its column.
    /// </summary>
    public void DatabaseDeleteOption(String docId, String colId, String optionId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_option(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(colId), 
        FfiConverterString.INSTANCE.Lower(optionId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Removes a view by its document id and view id; DatabaseReorderViews takes the remaining view
    /// ids as a list.
    /// </summary>
    public void DatabaseDeleteView(String docId, String viewId) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_view(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(viewId), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Takes only the row id, with no database id, and returns the copy's metadata as DocMeta.
    /// </summary>
    public DocMeta DatabaseDuplicateRow(String rowId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_duplicate_row(thisPtr, 
        FfiConverterString.INSTANCE.Lower(rowId), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// viewId is optional: null lowers to the absent case, while any string, including "", is sent
    /// as present.
    /// </summary>
    public String DatabaseGet(String docId, String? viewId) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterOptionalString.INSTANCE.Lower(viewId), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// limit lowers through FfiConverterOptionalUInt32, so (id, null, 50) sends a present 50 and a
    /// null limit sends none; 0 is a real value, distinct from null.
    /// </summary>
    public String DatabaseGetLimited(String docId, String? viewId, uint? limit) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get_limited(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterOptionalString.INSTANCE.Lower(viewId), 
        FfiConverterOptionalUInt32.INSTANCE.Lower(limit), 
                    ref _status)
            )));
    }
            
    /// <summary>
    /// ids is lowered in array order as one sequence, so that order is what the native call
    /// receives for the rows of dbId.
    /// </summary>
    public void DatabaseReorderRows(String dbId, String[] ids) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_rows(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
        FfiConverterSequenceString.INSTANCE.Lower(ids), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// Same pattern as DatabaseReorderRows, but the ids are keyed to a document id and name views.
    /// </summary>
    public void DatabaseReorderViews(String docId, String[] ids) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_views(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterSequenceString.INSTANCE.Lower(ids), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// viewJson is passed as an opaque string and is not parsed or validated in C#; malformed input
    /// can only fail on the native side.
    /// </summary>
    public void DatabaseSaveView(String docId, String viewJson) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_save_view(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(viewJson), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// The cell is addressed by document id and column id, and valueJson is passed through as an
    /// unparsed string.
    /// </summary>
    public void DatabaseSetRowValue(String docId, String colId, String valueJson) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_row_value(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(colId), 
        FfiConverterString.INSTANCE.Lower(valueJson), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// schemaJson is lowered as a plain string, so its shape is checked only by the native
    /// function, which reports problems as QuanotroException.
    /// </summary>
    public void DatabaseSetSchema(String docId, String schemaJson) {
        
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_schema(thisPtr, 
        FfiConverterString.INSTANCE.Lower(docId), 
        FfiConverterString.INSTANCE.Lower(schemaJson), 
        ref _status)
        ));
    }
            
    /// <summary>
    /// A null result means the native side returned no template, which is distinct from an empty
    /// string.
    /// </summary>
    public String? DatabaseTemplate(String dbId) {
            // FfiConverterOptionalString lifts the RustBuffer into either null or a string.
            return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) => 
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_template(thisPtr, 
        FfiConverterString.INSTANCE.Lower(dbId), 
                    ref _status)
            )));
    }
            

}
