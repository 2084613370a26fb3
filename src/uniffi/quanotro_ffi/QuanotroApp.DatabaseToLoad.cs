/*
 * Exposes the native app object's operations as ordinary C# methods that block until the native
 * call returns. Every method follows one path: it passes a lambda to CallWithPointer, which
 * supplies the object's native pointer as thisPtr. The lambda lowers each argument through a
 * shared FfiConverter INSTANCE and calls the matching uniffi_quanotro_ffi_fn_method_memostapp_ function
 * with that pointer and a UniffiRustCallStatus passed by reference. A RustBuffer or scalar result is
 * then lifted back into a C# value. Calls wrapped in RustCallWithError turn a reported native
 * error into a QuanotroException through FfiConverterTypeQuanotroError, while calls wrapped in plain
 * RustCall get no such converter.
 */
#nullable enable

#pragma warning disable CS0105
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;
using uniffi.quanotro_ffi;


namespace uniffi.quanotro_ffi {
internal partial class QuanotroApp: IDisposable, IQuanotroApp {
    /// <summary>
    /// Both strings are lowered and passed by position, with the status slot last. Swapping docId
    /// and viewJson still compiles, but each value would reach the other's native parameter. The
    /// view JSON is not parsed on this side, so any format check happens in native code. A native
    /// error is raised to the caller as a QuanotroException.
    /// </summary>
    public void DatabaseSaveView(string @docId, string @viewJson) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    // The status goes in by reference so the native function can record success or failure in it.
    // RustCallWithError inspects it only after this call returns.
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_save_view(thisPtr, FfiConverterString.INSTANCE.Lower(@docId),FfiConverterString.INSTANCE.Lower(@viewJson), ref _status);
}
));
    }
    /// <summary>
    /// Three strings cross in the order docId, colId, valueJson. The cell value is sent as raw JSON
    /// text with no typing applied here, so a number and a quoted string reach native code in
    /// different forms.
    /// </summary>
    public void DatabaseSetRowValue(string @docId, string @colId, string @valueJson) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_row_value(thisPtr, FfiConverterString.INSTANCE.Lower(@docId),FfiConverterString.INSTANCE.Lower(@colId),FfiConverterString.INSTANCE.Lower(@valueJson), ref _status);
}
));
    }
    /// <summary>
    /// The schema is sent as JSON text exactly as given. Nothing on this side compares it with the
    /// rows already stored, and a rejection comes back as a QuanotroException.
    /// </summary>
    public void DatabaseSetSchema(string @docId, string @schemaJson) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_set_schema(thisPtr, FfiConverterString.INSTANCE.Lower(@docId),FfiConverterString.INSTANCE.Lower(@schemaJson), ref _status);
}
));
    }
    /// <summary>
    /// The template is returned in a RustBuffer and lifted into a string by FfiConverterString.
    /// This call uses plain RustCall, so it has no QuanotroError converter to produce a
    /// QuanotroException.
    /// </summary>
    public string DatabaseTemplate(string @dbId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_template(thisPtr, FfiConverterString.INSTANCE.Lower(@dbId), ref _status))));
    }
    /// <summary>
    /// Takes only the attachment id. A native failure surfaces as a QuanotroException rather than a
    /// return value.
    /// </summary>
    public void DeleteAttachment(string @attachmentId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(@attachmentId), ref _status);
}
));
    }
    /// <summary>
    /// Uses the error-raising wrapper and returns nothing. DeleteDocumentWithAttachments below
    /// reports a count instead.
    /// </summary>
    public void DeleteDocument(string @docId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status);
}
));
    }
    /// <summary>
    /// The native function returns a raw uint, which FfiConverterUInt32 lifts unchanged. Unlike
    /// DeleteDocument, it is wrapped in plain RustCall with no QuanotroError converter.
    /// </summary>
    public uint DeleteDocumentWithAttachments(string @docId) {
        return CallWithPointer<uint>(thisPtr =>
    FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall<uint>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_document_with_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// The whole array is lowered into one sequence buffer by FfiConverterSequenceString, so every
    /// id crosses in a single native call. An empty array still makes the call.
    /// </summary>
    public void DeleteDocuments(string[] @docIds) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_documents(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(@docIds), ref _status);
}
));
    }
    /// <summary>
    /// The folder id crosses as a single string, and a native error becomes a QuanotroException.
    /// </summary>
    public void DeleteFolder(string @folderId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder(thisPtr, FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
));
    }
    /// <summary>
    /// The file id is lowered on its own; no folder id is sent with it.
    /// </summary>
    public void DeleteFolderFile(string @fileId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_folder_file(thisPtr, FfiConverterString.INSTANCE.Lower(@fileId), ref _status);
}
));
    }
    /// <summary>
    /// The section id is lowered and passed alone, and errors surface as QuanotroException.
    /// </summary>
    public void DeleteSection(string @sectionId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_section(thisPtr, FfiConverterString.INSTANCE.Lower(@sectionId), ref _status);
}
));
    }
    /// <summary>
    /// The result comes back as a one-byte sbyte, which FfiConverterBoolean turns into a bool.
    /// There is no QuanotroError converter on this call.
    /// </summary>
    public bool DeleteUnusedAttachment(string @attachmentId) {
        return CallWithPointer<bool>(thisPtr =>
    FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall<sbyte>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(@attachmentId), ref _status))));
    }
    /// <summary>
    /// The lambda returns the native uint directly, and RustCallWithError&lt;uint,
    /// QuanotroException&gt; hands it back out. It is lifted only after the status check passes, so a
    /// failed call throws instead of returning a count.
    /// </summary>
    public uint DeleteUnusedAttachments() {
        return CallWithPointer<uint>(thisPtr =>
    FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<uint, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachments(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// The order is docId then folderId; folderId may be null (the root). Passing them reversed would
    /// send a folder id where the native side takes the document id.
    /// </summary>
    public void DetachSubnote(string @docId, string? @folderId) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_detach_subnote(thisPtr, FfiConverterString.INSTANCE.Lower(@docId),FfiConverterOptionalString.INSTANCE.Lower(@folderId), ref _status);
}
));
    }
    /// <summary>
    /// Only the pointer and the status are passed. This call uses plain RustCall with a statement
    /// lambda, since there is no result to return.
    /// </summary>
    public void DismissAtRestNotice() {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCall(
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dismiss_at_rest_notice(thisPtr, ref _status);
}
));
    }
    /// <summary>
    /// The native result is a buffer holding one DocAccessFfi record, which
    /// FfiConverterTypeDocAccessFfi lifts.
    /// </summary>
    public DocAccessFfi DocAccess(string @docId) {
        return CallWithPointer<DocAccessFfi>(thisPtr =>
    FfiConverterTypeDocAccessFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_access(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns a bool lifted from the sbyte result. Each call goes to native code, because nothing
    /// is cached here.
    /// </summary>
    public bool DocBodyPending(string @docId) {
        return CallWithPointer<bool>(thisPtr =>
    FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall<sbyte>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_body_pending(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// The stamp string is returned as the native side produces it. It is not parsed, compared or
    /// kept on this side.
    /// </summary>
    public string DocDiskStamp(string @docId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_disk_stamp(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// FfiConverterSequenceTypeDocEditorFfi reads the whole array out of one returned buffer, so a
    /// document with no editors yields an empty array.
    /// </summary>
    public DocEditorFfi[] DocEditors(string @docId) {
        return CallWithPointer<DocEditorFfi[]>(thisPtr =>
    FfiConverterSequenceTypeDocEditorFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_editors(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns OrphanAttachment records for the given document, lifted as one sequence. This method
    /// reads data only and deletes nothing.
    /// </summary>
    public OrphanAttachment[] DocExclusiveAttachments(string @docId) {
        return CallWithPointer<OrphanAttachment[]>(thisPtr =>
    FfiConverterSequenceTypeOrphanAttachment.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_exclusive_attachments(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// The version id is a long lowered by FfiConverterInt64, unlike the string ids used elsewhere
    /// in this class. The content comes back as a single string.
    /// </summary>
    public string DocVersionContent(long @versionId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_doc_version_content(thisPtr, FfiConverterInt64.INSTANCE.Lower(@versionId), ref _status))));
    }
    /// <summary>
    /// The tag string is passed as given, with no trimming or case change here. Matching rules
    /// belong to the native side.
    /// </summary>
    public DocMeta[] DocsWithTag(string @tag) {
        return CallWithPointer<DocMeta[]>(thisPtr =>
    FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_docs_with_tag(thisPtr, FfiConverterString.INSTANCE.Lower(@tag), ref _status))));
    }
    /// <summary>
    /// A single DocMeta, or null, is lifted from the result buffer by FfiConverterOptionalTypeDocMeta.
    /// </summary>
    public DocMeta? DocumentMeta(string @docId) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterOptionalTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_document_meta(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns a DocMeta lifted from the native result. The call is wrapped in plain RustCall
    /// without the QuanotroError converter.
    /// </summary>
    public DocMeta DuplicateDocument(string @docId) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_duplicate_document(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns nothing, and any native error surfaces as a QuanotroException.
    /// </summary>
    public void EmptyTrash() {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash(thisPtr, ref _status);
}
));
    }
    /// <summary>
    /// The raw uint result passes through RustCallWithError before FfiConverterUInt32 lifts it, so
    /// a failure throws instead of yielding a number.
    /// </summary>
    public uint EmptyTrashAndCountWaiting() {
        return CallWithPointer<uint>(thisPtr =>
    FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<uint, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_and_count_waiting(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Reads a TrashProgress record on each call. Nothing here links it to a running EmptyTrash
    /// call, so it returns whatever the native side reports at that moment.
    /// </summary>
    public TrashProgress EmptyTrashProgress() {
        return CallWithPointer<TrashProgress>(thisPtr =>
    FfiConverterTypeTrashProgress.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_progress(thisPtr, ref _status))));
    }
    /// <summary>
    /// The name is lowered as a string, and the section's FolderMeta is lifted from the result
    /// buffer.
    /// </summary>
    public FolderMeta EnsureHomeSection(string @name) {
        return CallWithPointer<FolderMeta>(thisPtr =>
    FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_home_section(thisPtr, FfiConverterString.INSTANCE.Lower(@name), ref _status))));
    }
    /// <summary>
    /// The previous order crosses as one string sequence in the caller's array order. That order is
    /// the only ordering information sent.
    /// </summary>
    public void EnsureSidebarBlocks(string[] @previousOrder) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sidebar_blocks(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(@previousOrder), ref _status);
}
));
    }
    /// <summary>
    /// Takes no arguments beyond the pointer. Its effect is entirely native, and failure surfaces
    /// as a QuanotroException.
    /// </summary>
    public void EnsureSortOrder() {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_ensure_sort_order(thisPtr, ref _status);
}
));
    }
    /// <summary>
    /// The destination path is a plain string. Writing the file happens natively, so a bad path
    /// shows up as a QuanotroException.
    /// </summary>
    public void ExportAttachment(string @attachmentId, string @destPath) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(@attachmentId),FfiConverterString.INSTANCE.Lower(@destPath), ref _status);
}
));
    }
    /// <summary>
    /// Works the same way as ExportAttachment but takes a document id. The destination path is
    /// passed through unchanged.
    /// </summary>
    public void ExportNote(string @docId, string @destPath) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_note(thisPtr, FfiConverterString.INSTANCE.Lower(@docId),FfiConverterString.INSTANCE.Lower(@destPath), ref _status);
}
));
    }
    /// <summary>
    /// The URL crosses as a string, and the method blocks until the native call returns. Any
    /// network work happens inside that call.
    /// </summary>
    public string FetchBookmarkImage(string @url) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_bookmark_image(thisPtr, FfiConverterString.INSTANCE.Lower(@url), ref _status))));
    }
    /// <summary>
    /// Same shape as FetchBookmarkImage: one URL in, one string out. There is no QuanotroError
    /// converter on this call.
    /// </summary>
    public string FetchImage(string @url) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_image(thisPtr, FfiConverterString.INSTANCE.Lower(@url), ref _status))));
    }
    /// <summary>
    /// Returns the fetched text as a single string. The caller's thread waits for the whole native
    /// call to finish.
    /// </summary>
    public string FetchUrlText(string @url) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_url_text(thisPtr, FfiConverterString.INSTANCE.Lower(@url), ref _status))));
    }
    /// <summary>
    /// Returns one access value as a string. FolderAccessLevels below returns all of them at once
    /// as a map.
    /// </summary>
    public string FolderAccess(string @folderId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access(thisPtr, FfiConverterString.INSTANCE.Lower(@folderId), ref _status))));
    }
    /// <summary>
    /// FfiConverterDictionaryStringString lifts a map whose keys and values are both strings. If
    /// the native side sends a key twice, the lifted dictionary ends up with only one entry for it.
    /// </summary>
    public Dictionary<string, string> FolderAccessLevels() {
        return CallWithPointer<Dictionary<string, string>>(thisPtr =>
    FfiConverterDictionaryStringString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access_levels(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// The vault is named by its path string, and a native error becomes a QuanotroException.
    /// </summary>
    public void ForgetVault(string @path) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_forget_vault(thisPtr, FfiConverterString.INSTANCE.Lower(@path), ref _status);
}
));
    }
    /// <summary>
    /// Returns BacklinkRec records lifted as one sequence. No error converter is attached.
    /// </summary>
    public BacklinkRec[] GetBacklinks(string @docId) {
        return CallWithPointer<BacklinkRec[]>(thisPtr =>
    FfiConverterSequenceTypeBacklinkRec.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_backlinks(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// The properties come back as a single string, and nothing on this side parses them.
    /// </summary>
    public string GetDocProperties(string @docId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_doc_properties(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Lifts the whole favorites list in one call, so the array reflects a single native read.
    /// </summary>
    public Favorite[] GetFavorites() {
        return CallWithPointer<Favorite[]>(thisPtr =>
    FfiConverterSequenceTypeFavorite.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_favorites(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// One GraphRec is lifted from the result buffer, and a native error raises a QuanotroException.
    /// </summary>
    public GraphRec GetGraph() {
        return CallWithPointer<GraphRec>(thisPtr =>
    FfiConverterTypeGraphRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_graph(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns settings as JSON text. Parsing and defaults are left to the caller.
    /// </summary>
    public string GetSettingsJson() {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_settings_json(thisPtr, ref _status))));
    }
    /// <summary>
    /// The HeldDeletionsFfi record is lifted from one buffer per call.
    /// </summary>
    public HeldDeletionsFfi HeldDeletions() {
        return CallWithPointer<HeldDeletionsFfi>(thisPtr =>
    FfiConverterTypeHeldDeletionsFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_held_deletions(thisPtr, ref _status))));
    }
    /// <summary>
    /// Returns a status string. There is no QuanotroError converter on this call.
    /// </summary>
    public string HostStatus() {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_host_status(thisPtr, ref _status))));
    }
    /// <summary>
    /// Uses the error-raising wrapper, so a failure throws instead of returning a string.
    /// </summary>
    public string IapAppleContext() {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_context(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// All transaction strings are lowered into one sequence and sent in a single call. The reply
    /// string is lifted without a QuanotroError converter.
    /// </summary>
    public string IapAppleSubmit(string[] @transactions) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_submit(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(@transactions), ref _status))));
    }
    /// <summary>
    /// The whole byte array is lowered by FfiConverterByteArray in one call, so the full content
    /// must already sit in memory. ImportAttachmentFromPath passes a path instead of the content.
    /// </summary>
    public string ImportAttachment(string @name, byte[] @bytes) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    // Argument order is name then bytes. The returned RustBuffer is lifted into the string result.
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(@name),FfiConverterByteArray.INSTANCE.Lower(@bytes), ref _status);
}
)));
    }
    /// <summary>
    /// Only the name and the source path cross here, so native code reads the file itself.
    /// </summary>
    public string ImportAttachmentFromPath(string @name, string @srcPath) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path(thisPtr, FfiConverterString.INSTANCE.Lower(@name),FfiConverterString.INSTANCE.Lower(@srcPath), ref _status);
}
)));
    }
    /// <summary>
    /// Adds a caller-chosen id as the first argument, ahead of name and srcPath. All three are
    /// strings and are easy to mix up by position.
    /// </summary>
    public string ImportAttachmentFromPathAs(string @id, string @name, string @srcPath) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path_as(thisPtr, FfiConverterString.INSTANCE.Lower(@id),FfiConverterString.INSTANCE.Lower(@name),FfiConverterString.INSTANCE.Lower(@srcPath), ref _status);
}
)));
    }
    /// <summary>
    /// Returns an array of DocMeta, one entry per imported note, lifted as a sequence.
    /// </summary>
    public DocMeta[] ImportEnex(string @srcPath, string @folderId) {
        return CallWithPointer<DocMeta[]>(thisPtr =>
    FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_enex(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// Returns a single FolderMeta rather than document records.
    /// </summary>
    public FolderMeta ImportEpub(string @srcPath, string @folderId) {
        return CallWithPointer<FolderMeta>(thisPtr =>
    FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_epub(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// The HtmlChoice value is lowered through FfiConverterTypeHtmlChoice after the two strings.
    /// One DocMeta comes back.
    /// </summary>
    public DocMeta ImportHtml(string @srcPath, string @folderId, HtmlChoice @choice) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_html(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(@choice), ref _status);
}
)));
    }
    /// <summary>
    /// Four arguments cross in order: url, folderId (null for the root, as an optional string),
    /// choice, then the downloadMedia flag lowered as a boolean. The result is an
    /// HtmlUrlImportResult record.
    /// </summary>
    public HtmlUrlImportResult ImportHtmlUrl(string @url, string? @folderId, HtmlChoice @choice, bool @downloadMedia) {
        return CallWithPointer<HtmlUrlImportResult>(thisPtr =>
    FfiConverterTypeHtmlUrlImportResult.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_html_url(thisPtr, FfiConverterString.INSTANCE.Lower(@url),FfiConverterOptionalString.INSTANCE.Lower(@folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(@choice),FfiConverterBoolean.INSTANCE.Lower(@downloadMedia), ref _status);
}
)));
    }
    /// <summary>
    /// Has the same signature shape as ImportEpub and also returns a FolderMeta.
    /// </summary>
    public FolderMeta ImportJwpub(string @srcPath, string @folderId) {
        return CallWithPointer<FolderMeta>(thisPtr =>
    FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_jwpub(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// Imports from a path into the given folder and returns one DocMeta.
    /// </summary>
    public DocMeta ImportMarkdown(string @srcPath, string @folderId) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_markdown(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// Same shape as ImportMarkdown: path, folder, then a single DocMeta result.
    /// </summary>
    public DocMeta ImportNote(string @srcPath, string @folderId) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_note(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// Six positional arguments: two strings, three booleans, then tzOffsetMinutes as a signed
    /// Int32, so negative offsets lower intact. Reordering the three flags would still compile but
    /// would change which option each flag controls.
    /// </summary>
    public NotionSummary ImportNotion(string @srcPath, string? @folderId, bool @includeImages, bool @includeFiles, bool @includeUnlinked, int @tzOffsetMinutes) {
        return CallWithPointer<NotionSummary>(thisPtr =>
    FfiConverterTypeNotionSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    // Each converter runs in argument order just before the native call. A lowering failure would
    // happen before the native import starts.
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_notion(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterOptionalString.INSTANCE.Lower(@folderId),FfiConverterBoolean.INSTANCE.Lower(@includeImages),FfiConverterBoolean.INSTANCE.Lower(@includeFiles),FfiConverterBoolean.INSTANCE.Lower(@includeUnlinked),FfiConverterInt32.INSTANCE.Lower(@tzOffsetMinutes), ref _status);
}
)));
    }
    /// <summary>
    /// Takes an HtmlChoice as its third argument and returns an ImportSummary record rather than
    /// document metadata.
    /// </summary>
    public ImportSummary ImportPath(string @srcPath, string? @folderId, HtmlChoice @htmlChoice) {
        return CallWithPointer<ImportSummary>(thisPtr =>
    FfiConverterTypeImportSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_path(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterOptionalString.INSTANCE.Lower(@folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(@htmlChoice), ref _status);
}
)));
    }
    /// <summary>
    /// Takes only the source path and returns an ImportPlan. Nothing on this side requires it to be
    /// called before ImportPath.
    /// </summary>
    public ImportPlan ImportPlan(string @srcPath) {
        return CallWithPointer<ImportPlan>(thisPtr =>
    FfiConverterTypeImportPlan.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_plan(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath), ref _status);
}
)));
    }
    /// <summary>
    /// Returns one DocMeta for the imported file.
    /// </summary>
    public DocMeta ImportPptx(string @srcPath, string @folderId) {
        return CallWithPointer<DocMeta>(thisPtr =>
    FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_pptx(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@folderId), ref _status);
}
)));
    }
    /// <summary>
    /// Four strings cross in the order srcPath, password, ownerPassword, homeSectionName. Mixing up
    /// the two password arguments would still compile.
    /// </summary>
    public VaultCopySummary ImportVault(string @srcPath, string @password, string @ownerPassword, string @homeSectionName) {
        return CallWithPointer<VaultCopySummary>(thisPtr =>
    FfiConverterTypeVaultCopySummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_vault(thisPtr, FfiConverterString.INSTANCE.Lower(@srcPath),FfiConverterString.INSTANCE.Lower(@password),FfiConverterString.INSTANCE.Lower(@ownerPassword),FfiConverterString.INSTANCE.Lower(@homeSectionName), ref _status);
}
)));
    }
    /// <summary>
    /// Returns a string-to-string map lifted by FfiConverterDictionaryStringString.
    /// </summary>
    public Dictionary<string, string> InlineDatabaseHosts() {
        return CallWithPointer<Dictionary<string, string>>(thisPtr =>
    FfiConverterDictionaryStringString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_inline_database_hosts(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns a bool lifted from the sbyte result. There is no error converter on this call.
    /// </summary>
    public bool IsOrgVault(string @vaultId) {
        return CallWithPointer<bool>(thisPtr =>
    FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall<sbyte>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_org_vault(thisPtr, FfiConverterString.INSTANCE.Lower(@vaultId), ref _status))));
    }
    /// <summary>
    /// Takes no arguments, and each call asks native code again.
    /// </summary>
    public bool IsUnlocked() {
        return CallWithPointer<bool>(thisPtr =>
    FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall<sbyte>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_unlocked(thisPtr, ref _status))));
    }
    /// <summary>
    /// A fire-and-forget call using plain RustCall, with no result and no QuanotroError converter.
    /// </summary>
    public void JoinCancel() {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCall(
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_cancel(thisPtr, ref _status);
}
));
    }
    /// <summary>
    /// The path and the password are lowered as strings. A rejected join surfaces as a
    /// QuanotroException.
    /// </summary>
    public void JoinExistingVault(string @path, string @password) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_existing_vault(thisPtr, FfiConverterString.INSTANCE.Lower(@path),FfiConverterString.INSTANCE.Lower(@password), ref _status);
}
));
    }
    /// <summary>
    /// The decision crosses as a boolean after the request id.
    /// </summary>
    public void JoinRequestRespond(string @reqId, bool @approve) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond(thisPtr, FfiConverterString.INSTANCE.Lower(@reqId),FfiConverterBoolean.INSTANCE.Lower(@approve), ref _status);
}
));
    }
    /// <summary>
    /// Same as JoinRequestRespond, with a password string appended as the third argument.
    /// </summary>
    public void JoinRequestRespondSigned(string @reqId, bool @approve, string @password) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond_signed(thisPtr, FfiConverterString.INSTANCE.Lower(@reqId),FfiConverterBoolean.INSTANCE.Lower(@approve),FfiConverterString.INSTANCE.Lower(@password), ref _status);
}
));
    }
    /// <summary>
    /// Returns JoinRequestFfi records as one array, which is empty when there are none.
    /// </summary>
    public JoinRequestFfi[] JoinRequests() {
        return CallWithPointer<JoinRequestFfi[]>(thisPtr =>
    FfiConverterSequenceTypeJoinRequestFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_requests(thisPtr, ref _status))));
    }
    /// <summary>
    /// Six arguments in fixed order, ending with a DiscoveryProvider lowered by
    /// FfiConverterTypeDiscoveryProvider. The five strings ahead of it can be swapped by mistake
    /// without a compile error.
    /// </summary>
    public void JoinSend(string @phrase, string @ownerPassword, string @email, string @name, string @deviceName, DiscoveryProvider @discovery) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send(thisPtr, FfiConverterString.INSTANCE.Lower(@phrase),FfiConverterString.INSTANCE.Lower(@ownerPassword),FfiConverterString.INSTANCE.Lower(@email),FfiConverterString.INSTANCE.Lower(@name),FfiConverterString.INSTANCE.Lower(@deviceName),FfiConverterTypeDiscoveryProvider.INSTANCE.Lower(@discovery), ref _status);
}
));
    }
    /// <summary>
    /// Has the same parameter order as JoinSend but calls a different native function; here the
    /// owner password and the discovery provider may be null.
    /// </summary>
    public void JoinSendFromBackup(string @phrase, string? @ownerPassword, string @email, string @name, string @deviceName, DiscoveryProvider? @discovery) {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCallWithError<QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send_from_backup(thisPtr, FfiConverterString.INSTANCE.Lower(@phrase),FfiConverterOptionalString.INSTANCE.Lower(@ownerPassword),FfiConverterString.INSTANCE.Lower(@email),FfiConverterString.INSTANCE.Lower(@name),FfiConverterString.INSTANCE.Lower(@deviceName),FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(@discovery), ref _status);
}
));
    }
    /// <summary>
    /// Returns a JoinStatusFfi snapshot. This side does not enforce any polling order relative to
    /// JoinSend.
    /// </summary>
    public JoinStatusFfi JoinStatus() {
        return CallWithPointer<JoinStatusFfi>(thisPtr =>
    FfiConverterTypeJoinStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_status(thisPtr, ref _status))));
    }
    /// <summary>
    /// Like JoinCancel, this is a plain RustCall with only the pointer passed.
    /// </summary>
    public void JoinStop() {
        CallWithPointer(thisPtr =>
    _UniffiHelpers.RustCall(
    (ref UniffiRustCallStatus _status) =>
    {
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_stop(thisPtr, ref _status);
}
));
    }
    /// <summary>
    /// Takes no folder argument and returns FileMeta records for every folder in one array.
    /// </summary>
    public FileMeta[] ListAllFolderFiles() {
        return CallWithPointer<FileMeta[]>(thisPtr =>
    FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_all_folder_files(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns a DocMeta array, and a native error raises a QuanotroException.
    /// </summary>
    public DocMeta[] ListConflictedDocs() {
        return CallWithPointer<DocMeta[]>(thisPtr =>
    FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_conflicted_docs(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns the ids as a string sequence lifted from one buffer.
    /// </summary>
    public string[] ListDatabaseIds() {
        return CallWithPointer<string[]>(thisPtr =>
    FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_database_ids(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns DocVersionInfo records for one document. There is no QuanotroError converter on this
    /// call.
    /// </summary>
    public DocVersionInfo[] ListDocVersions(string @docId) {
        return CallWithPointer<DocVersionInfo[]>(thisPtr =>
    FfiConverterSequenceTypeDocVersionInfo.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_doc_versions(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Lists documents for the given folder id. No error converter is attached.
    /// </summary>
    public DocMeta[] ListDocuments(string? @folderId) {
        return CallWithPointer<DocMeta[]>(thisPtr =>
    FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_documents(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(@folderId), ref _status))));
    }
    /// <summary>
    /// The per-folder form of ListAllFolderFiles, also returning FileMeta records.
    /// </summary>
    public FileMeta[] ListFolderFiles(string? @folderId) {
        return CallWithPointer<FileMeta[]>(thisPtr =>
    FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folder_files(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(@folderId), ref _status))));
    }
    /// <summary>
    /// Returns FolderMeta records, and a native error becomes a QuanotroException.
    /// </summary>
    public FolderMeta[] ListFolders() {
        return CallWithPointer<FolderMeta[]>(thisPtr =>
    FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folders(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Takes no arguments and returns all NoteChildFfi records as one array.
    /// </summary>
    public NoteChildFfi[] ListNoteChildren() {
        return CallWithPointer<NoteChildFfi[]>(thisPtr =>
    FfiConverterSequenceTypeNoteChildFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_note_children(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns FolderMeta records, using the same element type as ListFolders.
    /// </summary>
    public FolderMeta[] ListSections() {
        return CallWithPointer<FolderMeta[]>(thisPtr =>
    FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sections(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Also returns FolderMeta. EnsureSidebarBlocks is the call in this class that sends a block
    /// order.
    /// </summary>
    public FolderMeta[] ListSidebarBlocks() {
        return CallWithPointer<FolderMeta[]>(thisPtr =>
    FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sidebar_blocks(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns only ids as strings. ListSpreadsheets returns full DocMeta records.
    /// </summary>
    public string[] ListSpreadsheetIds() {
        return CallWithPointer<string[]>(thisPtr =>
    FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheet_ids(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns DocMeta records for spreadsheets, and errors surface as QuanotroException.
    /// </summary>
    public DocMeta[] ListSpreadsheets() {
        return CallWithPointer<DocMeta[]>(thisPtr =>
    FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheets(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// The limit is a nullable uint lowered by FfiConverterOptionalUInt32, so null is sent as an
    /// absent value, separate from 0. For example, passing 5 sends a present 5, while null sends
    /// none.
    /// </summary>
    public TagRec[] ListTags(string? @query, string @sort, uint? @limit) {
        return CallWithPointer<TagRec[]>(thisPtr =>
    FfiConverterSequenceTypeTagRec.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tags(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(@query),FfiConverterString.INSTANCE.Lower(@sort),FfiConverterOptionalUInt32.INSTANCE.Lower(@limit), ref _status))));
    }
    /// <summary>
    /// The includeDone flag is lowered as a boolean. Calling with false and with true makes two
    /// separate native reads.
    /// </summary>
    public TaskRec[] ListTasks(bool @includeDone) {
        return CallWithPointer<TaskRec[]>(thisPtr =>
    FfiConverterSequenceTypeTaskRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tasks(thisPtr, FfiConverterBoolean.INSTANCE.Lower(@includeDone), ref _status);
}
)));
    }
    /// <summary>
    /// Returns TrashEntry records as one array, and a native error becomes a QuanotroException.
    /// </summary>
    public TrashEntry[] ListTrash() {
        return CallWithPointer<TrashEntry[]>(thisPtr =>
    FfiConverterSequenceTypeTrashEntry.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
    FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) =>
    {
    return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_trash(thisPtr, ref _status);
}
)));
    }
    /// <summary>
    /// Returns the document as a single string lifted from the result buffer.
    /// </summary>
    public string LoadDocument(string @docId) {
        return CallWithPointer<string>(thisPtr =>
    FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns an EditLoadFfi record instead of a plain string. There is no QuanotroError converter
    /// on this call.
    /// </summary>
    public EditLoadFfi LoadDocumentForEdit(string @docId) {
        return CallWithPointer<EditLoadFfi>(thisPtr =>
    FfiConverterTypeEditLoadFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
    /// <summary>
    /// Returns a SheetLoadFfi record for the given document id, lifted from one buffer.
    /// </summary>
    public SheetLoadFfi LoadSpreadsheetForEdit(string @docId) {
        return CallWithPointer<SheetLoadFfi>(thisPtr =>
    FfiConverterTypeSheetLoadFfi.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_spreadsheet_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(@docId), ref _status))));
    }
}
}
