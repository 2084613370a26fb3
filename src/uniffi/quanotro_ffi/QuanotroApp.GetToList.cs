/*
 * Exposes one group of QuanotroApp's methods, each a blocking bridge to a native function that
 * receives this object's handle. Every method takes the same path: CallWithPointer supplies the
 * handle to a lambda, the arguments are lowered into FFI form in the native parameter order, the
 * native function runs with a status passed by reference, and any result is lifted back into a C#
 * value. Calls made through RustCallWithError turn a failing status into QuanotroException via
 * FfiConverterTypeQuanotroError, while IsOrgVault and IsUnlocked use RustCall with no such
 * handler. Many results are plain strings whose content is decided natively and is not parsed
 * here.
 */
namespace uniffi.quanotro_ffi;

using System;
using System.Runtime.CompilerServices;

// The Foreign language (C#) type that represents a Rust handle to a QuanotroApp.
// This is an opaque type as far as we're concerned.
internal partial class QuanotroApp: IQuanotroApp, IDisposable {
    /// <summary>
    /// Returns the native string for the given document id. The id is lowered on each call and is
    /// not checked here, so an empty or unknown id is passed through, and any rejection comes back
    /// as QuanotroException.
    /// </summary>
    public string GetDocProperties(
        string @docId
        ) {
        
        // Read this from the inside out: the native call fills a raw buffer and the status,
        // RustCallWithError checks the status, and only on success does FfiConverterString.Lift
        // turn the buffer into a string. A failing status throws before Lift runs.
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 // thisPtr goes first because the native method takes the object handle as its
                 // receiver. The status goes last, by reference, so the native side can report
                 // failure through it.
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_doc_properties(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@docId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Takes nothing but the handle, so the whole result, including its layout, comes from the
    /// native side as one string.
    /// </summary>
    public string GetFavorites(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_favorites(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Follows the same no-argument pattern as GetFavorites. Nothing is cached on this side, so
    /// each call crosses the boundary again and returns a fresh string.
    /// </summary>
    public string GetGraph(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_graph(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// The lifted string is returned unchanged. Nothing here parses it, so malformed content would
    /// only surface in the caller's own parsing.
    /// </summary>
    public string GetSettingsJson(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_get_settings_json(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same no-argument pattern: the result is a native-built string, and a failure throws
    /// QuanotroException instead of returning a value.
    /// </summary>
    public string HeldDeletions(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_held_deletions(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Another no-argument string getter. Like the others, it blocks the calling thread until the
    /// native function returns.
    /// </summary>
    public string HostStatus(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_host_status(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same no-argument string pattern as the getters above, with errors mapped through the
    /// QuanotroError converter.
    /// </summary>
    public string IapAppleContext(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_context(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// FfiConverterSequenceString lowers the array as one sequence, so element order is kept. An
    /// empty array lowers to a zero-length sequence rather than being skipped.
    /// </summary>
    public string IapAppleSubmit(
        string[] @transactions
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_submit(thisPtr, 
                    FfiConverterSequenceString.INSTANCE.Lower(@transactions),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// name and bytes are lowered in that order to match the native parameters. The whole byte
    /// array is lowered into a single buffer for the call, so the size of that buffer grows with
    /// the attachment.
    /// </summary>
    public string ImportAttachment(
        string @name, 
        byte[] @bytes
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterByteArray.INSTANCE.Lower(@bytes),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Only the path string crosses the boundary, and the file is never opened in C#. A missing or
    /// unreadable source can therefore only be reported through the status, as QuanotroException.
    /// </summary>
    public string ImportAttachmentFromPath(
        string @name, 
        string @srcPath
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Works like ImportAttachmentFromPath but lowers a caller-chosen id first. The three
    /// parameters are all strings and are positional, so swapping id and name at a call site still
    /// compiles yet sends the wrong values.
    /// </summary>
    public string ImportAttachmentFromPathAs(
        string @id, 
        string @name, 
        string @srcPath
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path_as(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@id),
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// folderId is optional: FfiConverterOptionalString lowers null as an absent value, which the
    /// native side can tell apart from an empty string. The result is lifted as a sequence, so the
    /// caller gets a DocMeta array whose length, possibly zero, is set natively.
    /// </summary>
    public DocMeta[] ImportEnex(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_enex(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Returns a single FolderMeta through a non-optional converter. A successful call therefore
    /// always yields one folder record, and failures arrive only as exceptions.
    /// </summary>
    public FolderMeta ImportEpub(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_epub(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// This is the only importer here that returns DocMeta?. The optional converter lifts an absent
    /// result as null, so callers must check for null even when no exception is thrown. choice is
    /// lowered third through the HtmlChoice converter.
    /// </summary>
    public DocMeta? ImportHtml(
        string @srcPath, 
        string? @folderId, 
        HtmlChoice @choice
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterOptionalTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_html(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    FfiConverterTypeHtmlChoice.INSTANCE.Lower(@choice),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same shape as ImportEpub: a path and an optional folder id go in, and one FolderMeta comes
    /// out.
    /// </summary>
    public FolderMeta ImportJwpub(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_jwpub(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Lifts a non-optional DocMeta, so success always gives one document record. A null folderId
    /// is sent as absent, not as an empty string.
    /// </summary>
    public DocMeta ImportMarkdown(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_markdown(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same argument and result handling as ImportMarkdown; only the native function differs.
    /// </summary>
    public DocMeta ImportNote(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_note(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Six arguments are lowered in fixed order. The three flags are each lowered separately by
    /// FfiConverterBoolean, and tzOffsetMinutes goes through FfiConverterInt32 as is, so 330
    /// arrives as 330 and no unit conversion happens here.
    /// </summary>
    public NotionSummary ImportNotion(
        string @srcPath, 
        string? @folderId, 
        bool @includeImages, 
        bool @includeFiles, 
        bool @includeUnlinked, 
        int @tzOffsetMinutes
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeNotionSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_notion(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    FfiConverterBoolean.INSTANCE.Lower(@includeImages),
                    FfiConverterBoolean.INSTANCE.Lower(@includeFiles),
                    FfiConverterBoolean.INSTANCE.Lower(@includeUnlinked),
                    FfiConverterInt32.INSTANCE.Lower(@tzOffsetMinutes),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// htmlChoice is lowered through the same HtmlChoice converter as ImportHtml. The outcome is
    /// lifted into one ImportSummary rather than a list of documents.
    /// </summary>
    public ImportSummary ImportPath(
        string @srcPath, 
        string? @folderId, 
        HtmlChoice @htmlChoice
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeImportSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_path(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    FfiConverterTypeHtmlChoice.INSTANCE.Lower(@htmlChoice),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Only the source path is lowered; no folder id or HTML choice goes in. The result is lifted
    /// into an ImportPlan value.
    /// </summary>
    public ImportPlan ImportPlan(
        string @srcPath
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeImportPlan.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_plan(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same path-plus-optional-folder pattern as ImportMarkdown, returning one non-null DocMeta.
    /// </summary>
    public DocMeta ImportPptx(
        string @srcPath, 
        string? @folderId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_pptx(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterOptionalString.INSTANCE.Lower(@folderId),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Four required strings are lowered in this order: source path, password, owner password,
    /// section name. The two passwords share a type and are positional, so their order at call
    /// sites matters.
    /// </summary>
    public VaultCopySummary ImportVault(
        string @srcPath, 
        string @password, 
        string @ownerPassword, 
        string @homeSectionName
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterTypeVaultCopySummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_vault(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@srcPath),
                    FfiConverterString.INSTANCE.Lower(@password),
                    FfiConverterString.INSTANCE.Lower(@ownerPassword),
                    FfiConverterString.INSTANCE.Lower(@homeSectionName),
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// No-argument string getter; errors map to QuanotroException like the others.
    /// </summary>
    public string InlineDatabaseHosts(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_inline_database_hosts(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Uses RustCall without the QuanotroError handler, so this call never lifts a
    /// QuanotroException. A failing status takes RustCall's default handling, and a normal result
    /// is lifted as a bool.
    /// </summary>
    public bool IsOrgVault(
        string @vaultId
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_org_vault(thisPtr, 
                FfiConverterString.INSTANCE.Lower(@vaultId),
                ref _status)
        )));
    }
    
    
    /// <summary>
    /// Same error-handler-free RustCall path as IsOrgVault, with no argument beyond the handle.
    /// </summary>
    public bool IsUnlocked(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_unlocked(thisPtr, 
                ref _status)
        )));
    }
    
    
    /// <summary>
    /// A void method: the lambda returns nothing and there is no Lift step, so the only outcomes
    /// are a normal return or a thrown QuanotroException.
    /// </summary>
    public void JoinCancel(
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_cancel(thisPtr, 
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// The path and password are lowered in that order, and nothing is returned. Success is
    /// signalled only by the absence of an exception.
    /// </summary>
    public void JoinExistingVault(
        string @path, 
        string @password
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_existing_vault(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@path),
                    FfiConverterString.INSTANCE.Lower(@password),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// approve is lowered through FfiConverterBoolean, so false is sent as an explicit value, not
    /// omitted.
    /// </summary>
    public void JoinRequestRespond(
        string @reqId, 
        bool @approve
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@reqId),
                    FfiConverterBoolean.INSTANCE.Lower(@approve),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// Adds a password after the same request id and approval flag as JoinRequestRespond. Choosing
    /// between the two methods decides which native function runs.
    /// </summary>
    public void JoinRequestRespondSigned(
        string @reqId, 
        bool @approve, 
        string @password
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond_signed(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@reqId),
                    FfiConverterBoolean.INSTANCE.Lower(@approve),
                    FfiConverterString.INSTANCE.Lower(@password),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// Returns the native string for the current requests; its structure is not interpreted here.
    /// </summary>
    public string JoinRequests(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_requests(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// ownerPassword and discovery go through optional converters, so null is sent as absent. The
    /// other four strings are required and positional.
    /// </summary>
    public void JoinSend(
        string @phrase, 
        string? @ownerPassword, 
        string @email, 
        string @name, 
        string @deviceName, 
        DiscoveryProvider? @discovery
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@phrase),
                    FfiConverterOptionalString.INSTANCE.Lower(@ownerPassword),
                    FfiConverterString.INSTANCE.Lower(@email),
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterString.INSTANCE.Lower(@deviceName),
                    FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(@discovery),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// All five arguments are required strings, lowered in declaration order. The call returns
    /// nothing on success.
    /// </summary>
    public void AccountAddAsOwner(
        string @email, 
        string @ownerPassword, 
        string @name, 
        string @deviceName, 
        string @platform
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_add_as_owner(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@email),
                    FfiConverterString.INSTANCE.Lower(@ownerPassword),
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterString.INSTANCE.Lower(@deviceName),
                    FfiConverterString.INSTANCE.Lower(@platform),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// Has the same parameter list and lowering as JoinSend and differs only in the native function
    /// it calls, so callers choose the behaviour by choosing the method.
    /// </summary>
    public void JoinSendFromBackup(
        string @phrase, 
        string? @ownerPassword, 
        string @email, 
        string @name, 
        string @deviceName, 
        DiscoveryProvider? @discovery
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send_from_backup(thisPtr, 
                    FfiConverterString.INSTANCE.Lower(@phrase),
                    FfiConverterOptionalString.INSTANCE.Lower(@ownerPassword),
                    FfiConverterString.INSTANCE.Lower(@email),
                    FfiConverterString.INSTANCE.Lower(@name),
                    FfiConverterString.INSTANCE.Lower(@deviceName),
                    FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(@discovery),
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// String getter with no arguments. It is re-read across the boundary on every call, so
    /// repeated calls may return different strings.
    /// </summary>
    public string JoinStatus(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_status(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Void call with no arguments, handled like JoinCancel: it either returns normally or throws
    /// QuanotroException.
    /// </summary>
    public void JoinStop(
        ) {
        
        CallWithPointer(thisPtr => _UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_stop(thisPtr, 
                    ref _status);
    }));

    }
    
    
    /// <summary>
    /// No-argument call that lifts one string built natively. Any listing structure inside it is
    /// left for the caller to parse.
    /// </summary>
    public string ListAllFolderFiles(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_all_folder_files(thisPtr, 
                    ref _status);
    })));
    }
    
    
    /// <summary>
    /// Same no-argument string pattern, mapping failures to QuanotroException.
    /// </summary>
    public string ListConflictedDocs(
        ) {
        
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
            (CallStatusErrorHandler<QuanotroException>)FfiConverterTypeQuanotroError.INSTANCE,
            (ref UniffiRustCallStatus _status) => {
                 return _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_conflicted_docs(thisPtr, 
                    ref _status);
    })));
    }
}
