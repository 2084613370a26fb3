/*
 * Exposes the native core's app object to C# as methods that each make one call across the
 * foreign-function boundary. Every method follows the same path. CallWithPointer hands the
 * object's native handle to a lambda, and each argument is lowered by its FfiConverter into the
 * form the native function takes. The native function then runs with a status record passed by
 * reference, and any result buffer is lifted back into a C# value. All but one method route the
 * status through RustCallWithError with the QuanotroError converter, so a native error surfaces as a
 * QuanotroException rather than as a return value. The methods share no state besides the native
 * handle, and the code here imposes no call order among them.
 */
using System;
namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp : IQuanotroApp, IDisposable {
        /// <summary>
        /// Both strings are lowered in argument order, the id first and then the destination, and
        /// swapping them at a call site still compiles. Nothing is returned, so finishing without a
        /// QuanotroException is the only sign that the export succeeded.
        /// </summary>
        public void ExportAttachment(string attachmentId, string destPath) {
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_attachment(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(attachmentId),FfiConverterString.INSTANCE.Lower(destPath), ref _status)
                ));
        }
        /// <summary>
        /// Same shape as ExportAttachment but keyed by document id; destPath is handed over exactly
        /// as given, with no check or normalisation on this side.
        /// </summary>
        public void ExportNote(string docId, string destPath) {
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_export_note(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(docId),FfiConverterString.INSTANCE.Lower(destPath), ref _status)
                ));
        }
        /// <summary>
        /// The result is lifted with FfiConverterOptionalString, so an absent value from the native
        /// side arrives here as null. Callers must treat null as a normal outcome, since real
        /// failures arrive as a QuanotroException instead.
        /// </summary>
        public string? FetchBookmarkImage(string url) {
            return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_bookmark_image(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(url), ref _status)
            )
            ));
        }
        /// <summary>
        /// Like FetchBookmarkImage, this returns null when the native side reports no value; the
        /// returned string is passed through unchanged, so its format is whatever the native
        /// function produces.
        /// </summary>
        public string? FetchImage(string url) {
            return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_image(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(url), ref _status)
            )
            ));
        }
        /// <summary>
        /// Unlike the two image fetches, the result is lifted with the non-optional string
        /// converter. A successful call therefore always yields a string, possibly empty, and a
        /// missing result can only show up as a QuanotroException.
        /// </summary>
        public string FetchUrlText(string url) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_fetch_url_text(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(url), ref _status)
            )
            ));
        }
        /// <summary>
        /// folderId is lowered with the optional converter, so null is a valid argument and reaches
        /// the native side as an absent value. An empty string and null are therefore distinct
        /// inputs here.
        /// </summary>
        public string FolderAccess(string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access(
                        thisPtr,
                        FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        /// <summary>
        /// The native function receives only thisPtr and the status; the returned text is lifted
        /// as-is, and nothing on this side parses or checks it.
        /// </summary>
        public string FolderAccessLevels() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access_levels(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        /// <summary>
        /// The vault is identified by its path string rather than an id, so the caller must pass
        /// the path in the form the native side knows. No result is returned.
        /// </summary>
        public void ForgetVault(string path) {
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_forget_vault(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(path), ref _status)
                ));
        }
        /// <summary>
        /// The result buffer is lifted by the BacklinkRec sequence converter into a new array.
        /// Because that converter is not optional, a note with no backlinks yields an empty array,
        /// never null.
        /// </summary>
        public BacklinkRec[] GetBacklinks(string docId) {
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeBacklinkRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_backlinks(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )
            ));
        }
        /// <summary>
        /// The properties come back as one string rather than a typed record, so any parsing is
        /// left to the caller.
        /// </summary>
        public string GetDocProperties(string docId) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_doc_properties(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(docId), ref _status)
            )
            ));
        }
        public string GetFavorites() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_favorites(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        /// <summary>
        /// Five strings are lowered in declaration order, and because all five share one type, the
        /// compiler will not catch arguments passed in the wrong order. No result is returned, so
        /// success is the absence of a QuanotroException.
        /// </summary>
        public void AccountAddAsOwner(string email, string ownerPassword, string name, string deviceName, string platform) {
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError<QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_add_as_owner(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(email),FfiConverterString.INSTANCE.Lower(ownerPassword),FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(deviceName),FfiConverterString.INSTANCE.Lower(platform), ref _status)
                ));
        }
        /// <summary>
        /// The whole graph comes back as one string from a single native call; this binding offers
        /// no paging or partial fetch.
        /// </summary>
        public string GetGraph() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_graph(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        public string GetSettingsJson() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_settings_json(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        public string HeldDeletions() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_held_deletions(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        public string HostStatus() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_host_status(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        /// <summary>
        /// Takes no input besides the handle and returns a string; the code here enforces no order
        /// between this call and IapAppleSubmit.
        /// </summary>
        public string IapAppleContext() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_context(
                        thisPtr,
                         ref _status)
            )
            ));
        }
        /// <summary>
        /// The transactions array is lowered as a sequence of strings with element order kept. An
        /// empty array becomes a zero-length sequence and still reaches the native side.
        /// </summary>
        public string IapAppleSubmit(string[] transactions) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_submit(
                        thisPtr,
                        FfiConverterSequenceString.INSTANCE.Lower(transactions), ref _status)
            )
            ));
        }
        /// <summary>
        /// The whole byte array is lowered into a buffer before the call, so memory use here scales
        /// with the attachment's size. ImportAttachmentFromPath avoids this by passing only a path,
        /// and the returned string comes from the native side.
        /// </summary>
        public string ImportAttachment(string name, byte[] bytes) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(name),FfiConverterByteArray.INSTANCE.Lower(bytes), ref _status)
            )
            ));
        }
        /// <summary>
        /// Passes a name and a source path instead of the bytes, so any reading of the file happens
        /// on the native side. Unlike ImportAttachmentFromPathAs, no id is chosen here.
        /// </summary>
        public string ImportAttachmentFromPath(string name, string srcPath) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(srcPath), ref _status)
            )
            ));
        }
        /// <summary>
        /// Same as ImportAttachmentFromPath but with a caller-supplied id lowered first. All three
        /// parameters are strings, so call sites must keep the order id, name, srcPath.
        /// </summary>
        public string ImportAttachmentFromPathAs(string id, string name, string srcPath) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path_as(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(id),FfiConverterString.INSTANCE.Lower(name),FfiConverterString.INSTANCE.Lower(srcPath), ref _status)
            )
            ));
        }
        /// <summary>
        /// Returns a DocMeta array rather than a single record, so one source file can yield
        /// several entries or none. folderId may be null and is then lowered as an absent option.
        /// </summary>
        public DocMeta[] ImportEnex(string srcPath, string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_enex(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        /// <summary>
        /// Unlike every other method here, this one goes through RustCall rather than
        /// RustCallWithError, so no QuanotroError converter is applied and a native error is never
        /// turned into a QuanotroException. The paths array is lowered as a sequence of VaultPathFfi
        /// records, and the result is lifted into a VaultBackupStatusFfi array.
        /// </summary>
        public VaultBackupStatusFfi[] AccountBackupEligibility(string email, VaultPathFfi[] paths) {
                return CallWithPointer(thisPtr => FfiConverterSequenceTypeVaultBackupStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCall(
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_eligibility(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(email),FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths), ref _status)
            )
            ));
        }
        /// <summary>
        /// Returns a FolderMeta rather than a DocMeta, so the caller gets folder-level metadata
        /// back. ImportJwpub below has the same shape and the same null rule for folderId.
        /// </summary>
        public FolderMeta ImportEpub(string srcPath, string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_epub(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        /// <summary>
        /// The result is lifted with the optional DocMeta converter, so even a successful import
        /// can return null. The HtmlChoice is lowered by its own converter after srcPath and
        /// folderId.
        /// </summary>
        public DocMeta? ImportHtml(string srcPath, string? folderId, HtmlChoice choice) {
            return CallWithPointer(thisPtr => FfiConverterOptionalTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_html(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(choice), ref _status)
            )
            ));
        }
        /// <summary>
        /// Adds downloadMedia, lowered by the boolean converter, and returns an HtmlUrlImportResult
        /// rather than an optional DocMeta. The URL form therefore reports its outcome in a
        /// different type from ImportHtml.
        /// </summary>
        public HtmlUrlImportResult ImportHtmlUrl(string url, string? folderId, HtmlChoice choice, bool downloadMedia) {
            return CallWithPointer(thisPtr => FfiConverterTypeHtmlUrlImportResult.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_html_url(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(url),FfiConverterOptionalString.INSTANCE.Lower(folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(choice),FfiConverterBoolean.INSTANCE.Lower(downloadMedia), ref _status)
            )
            ));
        }
        public FolderMeta ImportJwpub(string srcPath, string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_jwpub(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        /// <summary>
        /// Returns a non-optional DocMeta, so a successful call always yields exactly one record;
        /// ImportNote below behaves the same way.
        /// </summary>
        public DocMeta ImportMarkdown(string srcPath, string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_markdown(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        public DocMeta ImportNote(string srcPath, string? folderId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_note(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId), ref _status)
            )
            ));
        }
        /// <summary>
        /// Three adjacent bool parameters are lowered in the order images, files, unlinked, and
        /// since they share one type, a swap at a call site compiles silently. tzOffsetMinutes is
        /// lowered unchanged by the Int32 converter, with no range check on this side.
        /// </summary>
        public NotionSummary ImportNotion(string srcPath, string? folderId, bool includeImages, bool includeFiles, bool includeUnlinked, int tzOffsetMinutes) {
            return CallWithPointer(thisPtr => FfiConverterTypeNotionSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_notion(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId),FfiConverterBoolean.INSTANCE.Lower(includeImages),FfiConverterBoolean.INSTANCE.Lower(includeFiles),FfiConverterBoolean.INSTANCE.Lower(includeUnlinked),FfiConverterInt32.INSTANCE.Lower(tzOffsetMinutes), ref _status)
            )
            ));
        }
        /// <summary>
        /// One HtmlChoice is passed for the whole call, so from this side it cannot vary per file.
        /// The outcome comes back as a single ImportSummary.
        /// </summary>
        public ImportSummary ImportPath(string srcPath, string? folderId, HtmlChoice htmlChoice) {
            return CallWithPointer(thisPtr => FfiConverterTypeImportSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_path(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath),FfiConverterOptionalString.INSTANCE.Lower(folderId),FfiConverterTypeHtmlChoice.INSTANCE.Lower(htmlChoice), ref _status)
            )
            ));
        }
        /// <summary>
        /// Needs only the source path, with no folder or HtmlChoice, so it can be called before the
        /// caller has settled those values for ImportPath.
        /// </summary>
        public ImportPlan ImportPlan(string srcPath) {
            return CallWithPointer(thisPtr => FfiConverterTypeImportPlan.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_plan(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(srcPath), ref _status)
            )
            ));
        }
    }
}
