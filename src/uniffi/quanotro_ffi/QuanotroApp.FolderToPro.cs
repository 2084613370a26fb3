/*
 * Forwards a block of QuanotroApp operations to native functions named
 * uniffi_quanotro_ffi_fn_method_memostapp_*. These cover folders, documents, imports, joining, org
 * sharing and licensing. Each method runs inside CallWithPointer, which hands the native handle to
 * the lambda as thisPtr. The lambda lowers each argument with its FfiConverter, calls the native
 * function with a RustCallStatus, and lifts any result back into a C# type. Calls wrapped in
 * RustCallWithError pass FfiConverterTypeQuanotroError, so a failing status becomes a thrown error
 * of that type; RustCall wraps the calls that declare no typed error.
 */
using System;
using System.Collections.Generic;

namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp : IQuanotroApp, IDisposable {
    /*
     * Folder id → access level ("owner"/"write"/"readonly"). Carried from server
     * manifest at refresh. Empty if not loaded yet.
     */
    public Dictionary<String, String> FolderAccessLevels() {
        // RustCallWithError runs the native call and checks its status before Lift runs. A failing
        // call therefore throws before any dictionary is built, and a successful one yields a
        // fresh Dictionary lifted from the returned buffer.
        return CallWithPointer(thisPtr => {
        // The inner lambda returns the lifted value, so CallWithPointer can pass it straight back
        // as this method's result.
        return 
            FfiConverterDictionaryStringString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_folder_access_levels(thisPtr, ref status)
)
        
        );});
    }
    /// <summary>
    /// Sends a vault path down as a lowered string and returns nothing. A failure surfaces only as
    /// an exception produced through FfiConverterTypeQuanotroError.
    /// </summary>
    public void ForgetVault(String path) {
        // This uses the expression form of CallWithPointer with no return, because the void native
        // function yields nothing to lift.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_forget_vault(thisPtr, FfiConverterString.INSTANCE.Lower(path), ref status)

        ));
    }
    public BacklinkRec[] GetBacklinks(String docId) {
        // The sequence converter lifts the native list into a BacklinkRec array. A document with
        // no backlinks comes back as a zero-length array rather than null.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeBacklinkRec.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_get_backlinks(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public String GetDocProperties(String docId) {
        // The properties arrive as one string whose layout is decided by the native side. Callers
        // must parse it themselves; this wrapper only lifts the text.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_get_doc_properties(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public Favorite[] GetFavorites() {
        // Takes no argument and lifts the native list into a Favorite array. Errors raise the
        // QuanotroError-typed exception like the other readers.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFavorite.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_get_favorites(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Read-only graph data (notes = nodes, links = edges) for the graph view.
     */
    public GraphRec GetGraph() {
        // Returns a single GraphRec record lifted in one piece, not a sequence. The caller
        // receives nodes and edges together from one native call.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeGraphRec.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_get_graph(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Per-host settings as a JSON object string (the bridge owns the
     * schema): launch target, markdown theme, auto-sync/checkpoint hours...
     */
    public String GetSettingsJson() {
        // Unlike most readers here, this passes no error converter to RustCall, so there is no
        // typed QuanotroError to catch. The JSON text is handed back unparsed as a plain string.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_get_settings_json(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Tamper-evident deletion audit + the pending-removal holding area.
     */
    public HeldDeletionsFfi HeldDeletions() {
        // Uses RustCall without a typed error and lifts one HeldDeletionsFfi record.
        // MarkSyncDeletedSeen is the call that acknowledges the removals this record lists.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeHeldDeletionsFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_held_deletions(thisPtr, ref _status)
)
        
        );});
    }
    public String HostStatus() {
        // Status text is read through RustCall with no typed error and returned as an unparsed
        // string; its content is defined natively.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_host_status(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * App Store transaction context for the delegated claim
     */
    public String IapAppleContext() {
        // Takes no input and returns a string that the caller is expected to use with
        // IapAppleSubmit. Failures raise the QuanotroError-typed exception.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_context(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Forward signed App Store transactions; returns the license JSON.
     */
    public String IapAppleSubmit(String[] transactions) {
        // The transactions array is lowered with FfiConverterSequenceString, keeping its element
        // order. An empty array is still sent as a zero-length sequence.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_submit(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(transactions), ref status)
)
        
        );});
    }
    /*
     * Copy an image/PDF into the volume; returns the Markdown snippet.
     */
    public String ImportAttachment(String name, byte[] bytes) {
        // The whole byte array is lowered in this one call together with the name.
        // ImportAttachmentFromPath instead passes only a source path for the native side to read.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment(thisPtr, FfiConverterString.INSTANCE.Lower(name), FfiConverterSequenceUByte.INSTANCE.Lower(bytes), ref status)
)
        
        );});
    }
    public String ImportAttachmentFromPath(String name, String srcPath) {
        // Same result shape as ImportAttachment, a snippet string, but the file content is named
        // by srcPath instead of being passed as bytes.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path(thisPtr, FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(srcPath), ref status)
)
        
        );});
    }
    public String ImportAttachmentFromPathAs(String id, String name, String srcPath) {
        // Adds an id argument, lowered ahead of name and srcPath. Otherwise it matches
        // ImportAttachmentFromPath, returning a string.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path_as(thisPtr, FfiConverterString.INSTANCE.Lower(id), FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(srcPath), ref status)
)
        
        );});
    }
    public DocMeta[] ImportEnex(String srcPath, String folderId) {
        // One source may yield several documents, so the result is lifted as a DocMeta array
        // placed under folderId.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_enex(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public FolderMeta ImportEpub(String srcPath, String folderId) {
        // Returns a FolderMeta rather than a DocMeta: the import produces a folder under folderId,
        // not a single document.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_epub(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public DocMeta ImportHtml(String srcPath, String folderId, HtmlChoice choice) {
        // The HtmlChoice value is lowered by its own converter and passed after srcPath and
        // folderId. The result is one DocMeta.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_html(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), FfiConverterTypeHtmlChoice.INSTANCE.Lower(choice), ref status)
)
        
        );});
    }
    public FolderMeta ImportJwpub(String srcPath, String folderId) {
        // Like ImportEpub, this lifts a single FolderMeta, so the source lands as a folder under
        // folderId.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_jwpub(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public DocMeta ImportMarkdown(String srcPath, String folderId) {
        // Imports one file into folderId and lifts one DocMeta describing the new document.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_markdown(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    /*
     * Import a native `.note`: a folder tree carrying sub-notes, attachments
     * and spreadsheets.
     */
    public DocMeta ImportNote(String srcPath, String folderId) {
        // Although the source is a tree, the result is lifted as one DocMeta rather than an array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_note(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public NotionSummary ImportNotion(String srcPath, String folderId, Boolean includeImages, Boolean includeFiles, Boolean includeUnlinked, Int32 tzOffsetMinutes) {
        // The three include flags and tzOffsetMinutes are lowered in declared order, and the
        // offset passes through as an unchanged signed 32-bit count. NotionPlan can preview the
        // source first. NotionImportProgress reports on the running import, and NotionSummary is
        // the lifted result.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeNotionSummary.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_notion(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), FfiConverterBoolean.INSTANCE.Lower(includeImages), FfiConverterBoolean.INSTANCE.Lower(includeFiles), FfiConverterBoolean.INSTANCE.Lower(includeUnlinked), FfiConverterInt32.INSTANCE.Lower(tzOffsetMinutes), ref status)
)
        
        );});
    }
    public ImportSummary ImportPath(String srcPath, String folderId, HtmlChoice htmlChoice) {
        // Takes an HtmlChoice just as ImportHtml does and returns an ImportSummary. ImportPlan,
        // the dry-run counterpart, takes only srcPath.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeImportSummary.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_path(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), FfiConverterTypeHtmlChoice.INSTANCE.Lower(htmlChoice), ref status)
)
        
        );});
    }
    /*
     * Dry-run planner for the universal importer: inspect `srcPath`, pick
     * the importer, count targets. Never writes anything. Throws
     * `InvalidArg` if no importer accepts the path.
     */
    public ImportPlan ImportPlan(String srcPath) {
        // Lifts an ImportPlan record for srcPath alone. No folder or HtmlChoice is needed because
        // nothing is imported.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeImportPlan.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_plan(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), ref status)
)
        
        );});
    }
    public DocMeta ImportPptx(String srcPath, String folderId) {
        // Returns one DocMeta. PptxImportAvailable reports separately whether this importer can be
        // used, so a caller can check it before offering the action.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_pptx(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public VaultCopySummary ImportVault(String srcPath, String password, String ownerPassword, String homeSectionName) {
        // password and ownerPassword are lowered as plain strings, while homeSectionName goes
        // through FfiConverterOptionalString. Only the section name may therefore be null, which
        // is sent as an absent value.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeVaultCopySummary.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_import_vault(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), FfiConverterString.INSTANCE.Lower(password), FfiConverterString.INSTANCE.Lower(ownerPassword), FfiConverterOptionalString.INSTANCE.Lower(homeSectionName), ref status)
)
        
        );});
    }
    /*
     * data-id → host URL for every inline database on this volume
     */
    public Dictionary<String, String> InlineDatabaseHosts() {
        return CallWithPointer(thisPtr => {
        // Lifts a fresh dictionary of string keys and values. The lookup is done natively, and a
        // failure raises the QuanotroError-typed exception.
        return 
            FfiConverterDictionaryStringString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_inline_database_hosts(thisPtr, ref status)
)
        
        );});
    }
    /*
     * True when `vaultId` is an org (not personal) vault on this device.
     */
    public Boolean IsOrgVault(String vaultId) {
        return CallWithPointer(thisPtr => {
        // Returns the lifted Boolean for vaultId. An unknown or failing lookup raises the typed
        // error rather than returning false, if the native side reports it as an error.
        return 
            FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_is_org_vault(thisPtr, FfiConverterString.INSTANCE.Lower(vaultId), ref status)
)
        
        );});
    }
    public Boolean IsUnlocked() {
        // Read through RustCall without a typed error. Lock changes this state, and LockDiag gives
        // the reason text alongside it.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_is_unlocked(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Cancel the running join (no-op otherwise).
     */
    public void JoinCancel() {
        // No error converter is passed, so a caller can invoke this freely without catching a
        // QuanotroError.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_cancel(thisPtr, ref _status)

        ));
    }
    public void JoinExistingVault(String path, String password) {
        // Both path and password are lowered as strings. The call returns nothing, so success is
        // known only by the absence of an exception.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_existing_vault(thisPtr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(password), ref status)

        ));
    }
    public void JoinRequestRespond(String reqId, Boolean approve) {
        // reqId identifies an entry obtained from JoinRequests, and approve is lowered as a
        // Boolean. JoinRequestRespondSigned is the variant that also carries a password.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond(thisPtr, FfiConverterString.INSTANCE.Lower(reqId), FfiConverterBoolean.INSTANCE.Lower(approve), ref status)

        ));
    }
    public void JoinRequestRespondSigned(String reqId, Boolean approve, String password) {
        // Same as JoinRequestRespond with a password lowered as the third argument. Errors raise
        // the QuanotroError-typed exception.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond_signed(thisPtr, FfiConverterString.INSTANCE.Lower(reqId), FfiConverterBoolean.INSTANCE.Lower(approve), FfiConverterString.INSTANCE.Lower(password), ref status)

        ));
    }
    /*
     * Membership requests from joiners, awaiting this (primary) device.
     */
    public JoinRequestFfi[] JoinRequests() {
        return CallWithPointer(thisPtr => {
        // The request list is read through RustCall without a typed error and lifted into a
        // JoinRequestFfi array.
        return 
            FfiConverterSequenceTypeJoinRequestFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_requests(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Request to join an org at `phrase`. Throws on bad phrase / host busy.
     */
    public void JoinSend(String phrase, String ownerPassword, String email, String name, String deviceName, DiscoveryProvider discovery) {
        // Six arguments are lowered in declared order, with discovery converted by
        // FfiConverterTypeDiscoveryProvider. JoinStatus reports progress after the send, and
        // JoinCancel or JoinStop end it.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_send(thisPtr, FfiConverterString.INSTANCE.Lower(phrase), FfiConverterString.INSTANCE.Lower(ownerPassword), FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterTypeDiscoveryProvider.INSTANCE.Lower(discovery), ref status)

        ));
    }
    /*
     * Request to join with a bundled device package; the bridge adopts it
     * only if the bundled recovery phrase matches `phrase`.
     */
    public void JoinSendFromBackup(String phrase, String ownerPassword, String email, String name, String deviceName, DiscoveryProvider discovery) {
        // Takes exactly the same arguments as JoinSend and returns nothing. Only the native
        // function differs, so callers can switch between the two without reshaping input.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_send_from_backup(thisPtr, FfiConverterString.INSTANCE.Lower(phrase), FfiConverterString.INSTANCE.Lower(ownerPassword), FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(name), FfiConverterString.INSTANCE.Lower(deviceName), FfiConverterTypeDiscoveryProvider.INSTANCE.Lower(discovery), ref status)

        ));
    }
    /*
     * Joiner-side progress ("Suche …/Anfrage wird versendet/…").
     */
    public JoinStatusFfi JoinStatus() {
        return CallWithPointer(thisPtr => {
        // Lifts one JoinStatusFfi snapshot through RustCall with no typed error. A caller polls it
        // repeatedly while a join is running.
        return 
            FfiConverterTypeJoinStatusFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_status(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Stop the join service and drop the transient (joiner) role. No-op
     * while the host is a primary (normal boot owns that role).
     */
    public void JoinStop() {
        // Like JoinCancel, this goes through RustCall without a typed error, so it raises no
        // QuanotroError.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_join_stop(thisPtr, ref _status)

        ));
    }
    public FileMeta[] ListAllFolderFiles() {
        // Takes no folder argument, unlike ListFolderFiles, and lifts a FileMeta array spanning
        // all folders.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_all_folder_files(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Documents this device left the loser of a sync conflict: the trash
     * holds a byte-identical snapshot, this list points at it.
     */
    public DocMeta[] ListConflictedDocs() {
        return CallWithPointer(thisPtr => {
        // The sequence is lifted into a DocMeta array. An empty array means no conflicted
        // documents were reported.
        return 
            FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_conflicted_docs(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Distinct database ids referenced by database-row files here.
     */
    public String[] ListDatabaseIds() {
        return CallWithPointer(thisPtr => {
        // Lifts a string array of ids. Any deduplication is done natively; this wrapper only
        // converts the sequence.
        return 
            FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_database_ids(thisPtr, ref status)
)
        
        );});
    }
    public DocVersionInfo[] ListDocVersions(String docId) {
        // Lifts the version list for docId into a DocVersionInfo array. Errors raise the
        // QuanotroError-typed exception.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeDocVersionInfo.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_doc_versions(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public DocMeta[] ListDocuments(String folderId) {
        // Lists the documents of the given folderId as a DocMeta array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_documents(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public FileMeta[] ListFolderFiles(String folderId) {
        // Scoped to one folderId. ListAllFolderFiles returns the same FileMeta shape without a
        // folder argument.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_folder_files(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), ref status)
)
        
        );});
    }
    public FolderMeta[] ListFolders() {
        // Takes no argument and lifts every returned folder into a FolderMeta array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_folders(thisPtr, ref status)
)
        
        );});
    }
    public NoteChildFfi[] ListNoteChildren() {
        // Returns NoteChildFfi records as an array, with no argument to narrow the set.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeNoteChildFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_note_children(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Sections = root folders plus their subfolders, each with a doc count.
     */
    public FolderMeta[] ListSections() {
        // Returns the same FolderMeta type as ListFolders, but through a separate native function.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_sections(thisPtr, ref status)
)
        
        );});
    }
    public FolderMeta[] ListSidebarBlocks() {
        // Also lifts FolderMeta records, from its own native function. The set is chosen natively.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_sidebar_blocks(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Distinct worksheet/table ids referenced by spreadsheet-cell files
     * here (the native grid keys by id rather than the workbook title).
     */
    public String[] ListSpreadsheetIds() {
        // Returns ids as a string array. ListSpreadsheets gives DocMeta records instead of ids.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheet_ids(thisPtr, ref status)
)
        
        );});
    }
    public DocMeta[] ListSpreadsheets() {
        // Lifts spreadsheet entries as a DocMeta array. Each docId can then be opened with
        // LoadSpreadsheetForEdit.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheets(thisPtr, ref status)
)
        
        );});
    }
    public TagRec[] ListTags(String query, String sort, UInt32? limit) {
        // query and sort are lowered as strings. limit goes through FfiConverterOptionalUInt32, so
        // null is sent as an absent value rather than zero.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeTagRec.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_tags(thisPtr, FfiConverterString.INSTANCE.Lower(query), FfiConverterString.INSTANCE.Lower(sort), FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref status)
)
        
        );});
    }
    public TaskRec[] ListTasks(Boolean includeDone) {
        // includeDone is lowered as a Boolean and decides, natively, whether finished tasks are
        // part of the lifted TaskRec array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeTaskRec.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_tasks(thisPtr, FfiConverterBoolean.INSTANCE.Lower(includeDone), ref status)
)
        
        );});
    }
    public TrashEntry[] ListTrash() {
        // Lifts the trash contents as a TrashEntry array. An empty trash yields a zero-length
        // array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterSequenceTypeTrashEntry.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_list_trash(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Open a document/spreadsheet: returns Markdown, or for an imported
     * .xlsx the same workbook JSON the grid renders.
     */
    public String LoadDocument(String docId) {
        // The returned text is lifted as one string whichever form it takes. The caller must tell
        // Markdown from workbook JSON itself.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_load_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public EditLoadFfi LoadDocumentForEdit(String docId) {
        // Lifts an EditLoadFfi record rather than a bare string as LoadDocument does.
        // LoadSpreadsheetForEdit is the spreadsheet counterpart.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeEditLoadFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_load_document_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public SheetLoadFfi LoadSpreadsheetForEdit(String docId) {
        // Returns a SheetLoadFfi record for docId, for use with entries from ListSpreadsheets.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterTypeSheetLoadFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_load_spreadsheet_for_edit(thisPtr, FfiConverterString.INSTANCE.Lower(docId), ref status)
)
        
        );});
    }
    public void Lock() {
        // Goes through RustCall with no typed error and returns nothing. IsUnlocked can confirm
        // the new state afterwards.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_lock(thisPtr, ref _status)

        ));
    }
    /*
     * Persisted "why locked" verdict text (empty when unlocked), for lock
     * diagnostics.
     */
    public String LockDiag() {
        // Read through RustCall without a typed error, so a caller can always ask for the text
        // without catching a QuanotroError.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_lock_diag(thisPtr, ref _status)
)
        
        );});
    }
    public Boolean ManifestFoldBlocked() {
        // Returns a Boolean read through RustCall with no typed error. The flag's meaning is
        // defined natively.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_manifest_fold_blocked(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Acknowledge held remote removals: locally-live copies are restored
     * and stop re-flagging; the audit entries remain.
     */
    public void MarkSyncDeletedSeen() {
        // Goes through RustCall with no typed error. The held set reported by HeldDeletions is
        // what this acknowledges.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_mark_sync_deleted_seen(thisPtr, ref _status)

        ));
    }
    public void MigrateAttachmentsToPlaintext() {
        // Takes no argument and returns nothing, so a failure appears only as a
        // QuanotroError-typed exception.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_migrate_attachments_to_plaintext(thisPtr, ref status)

        ));
    }
    public void MoveDocument(String docId, String folderId) {
        // Moves one docId into folderId. MoveDocuments does the same for several ids in a single
        // native call.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_move_document(thisPtr, FfiConverterString.INSTANCE.Lower(docId), FfiConverterString.INSTANCE.Lower(folderId), ref status)

        ));
    }
    public void MoveDocuments(String[] docIds, String folderId) {
        // The whole docIds array is lowered as one sequence, so every id goes to the same folderId
        // in one call.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_move_documents(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(docIds), FfiConverterString.INSTANCE.Lower(folderId), ref status)

        ));
    }
    public void MoveFolder(String folderId, String parentId) {
        // parentId is lowered through FfiConverterOptionalString, so passing null sends an absent
        // parent rather than an empty string.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder(thisPtr, FfiConverterString.INSTANCE.Lower(folderId), FfiConverterOptionalString.INSTANCE.Lower(parentId), ref status)

        ));
    }
    public void MoveFolderFile(String fileId, String folderId) {
        // Moves one file by fileId into folderId, matching MoveDocument's argument order.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_move_folder_file(thisPtr, FfiConverterString.INSTANCE.Lower(fileId), FfiConverterString.INSTANCE.Lower(folderId), ref status)

        ));
    }
    public String NoteCards(String[] docIds) {
        // docIds is lowered as a string sequence, and the result comes back as one lifted string,
        // not an array.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_note_cards(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(docIds), ref status)
)
        
        );});
    }
    /*
     * Progress snapshot of the (fire-and-forget) Notion import.
     */
    public NotionProgress NotionImportProgress() {
        return CallWithPointer(thisPtr => {
        // Read through RustCall with no typed error. It is meant to be polled while ImportNotion
        // runs, lifting one NotionProgress snapshot each time.
        return 
            FfiConverterTypeNotionProgress.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_notion_import_progress(thisPtr, ref _status)
)
        
        );});
    }
    /*
     * Dry-run: parse only, report what a real import would (and what it
     * would have to drop).
     */
    public NotionPlan NotionPlan(String srcPath) {
        return CallWithPointer(thisPtr => {
        // Takes only srcPath, not the include flags or time offset that ImportNotion takes, and
        // lifts a NotionPlan record.
        return 
            FfiConverterTypeNotionPlan.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_notion_plan(thisPtr, FfiConverterString.INSTANCE.Lower(srcPath), ref status)
)
        
        );});
    }
    /*
     * Re-lock every folder the org governs (rewrites the TLK grants;
     * owner only); returns the locked folder ids.
     */
    public String[] OrgEnforce() {
        return CallWithPointer(thisPtr => {
        // The returned ids are lifted as a string array. A failure, such as a call from a
        // non-owner, would surface as the QuanotroError-typed exception.
        return 
            FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_enforce(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Leave the share: remove the volume's trusted-peer row and clear the
     * join credentials.
     */
    public void OrgForgetShare() {
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_forget_share(thisPtr, ref status)

        ));
    }
    /*
     * This device's org owner password, if it owns an org shelf. The GUI
     * drives the org-admin TLS session with it (owner prooflink, member
     * listing) and never hardcodes it.
     */
    public String OrgPassword() {
        return CallWithPointer(thisPtr => {
        // The declared type is String, but the value is lifted with FfiConverterOptionalString, so
        // callers must handle null when the native side returns no password.
        return 
            FfiConverterOptionalString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_password(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Owner push-share: seal the current org keyset to `members`; returns
     * the wire payload JSON for transport.
     */
    public String OrgPushShare(String[] members) {
        return CallWithPointer(thisPtr => {
        // members is lowered as a string sequence in order, and the payload comes back as a lifted
        // JSON string.
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_push_share(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(members), ref status)
)
        
        );});
    }
    /*
     * Pull + adopt the signed org membership manifest from every other
     * reachable device (after a re-share — a rotated folder that was
     * silently skipped becomes readable).
     */
    public String OrgRefresh() {
        return CallWithPointer(thisPtr => {
        // Returns a string lifted from the native result. Errors raise the QuanotroError-typed
        // exception.
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_refresh(thisPtr, ref status)
)
        
        );});
    }
    public String OrgStatus() {
        // Read through RustCall without a typed error and returned as an unparsed string.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_org_status(thisPtr, ref _status)
)
        
        );});
    }
    public Boolean PptxImportAvailable() {
        // Returns a Boolean through RustCall with no typed error, so it can be checked before
        // calling ImportPptx without a catch.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref RustCallStatus _status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pptx_import_available(thisPtr, ref _status)
)
        
        );});
    }
    public void ProClaimHost() {
        // Takes no argument and returns nothing. A failure surfaces only as the
        // QuanotroError-typed exception.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_claim_host(thisPtr, ref status)

        ));
    }
    public void ProClear() {
        // Like ProClaimHost, a void call whose only failure signal is the QuanotroError-typed
        // exception.
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_clear(thisPtr, ref status)

        ));
    }
    public String ProLogin(String email, String password) {
        // email and password are lowered as strings, and the native result is lifted back as one
        // string.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_login(thisPtr, FfiConverterString.INSTANCE.Lower(email), FfiConverterString.INSTANCE.Lower(password), ref status)
)
        
        );});
    }
    /*
     * Poll one pair start for approval; returns license JSON once approved.
     */
    public String ProPairPoll(String userCode) {
        // userCode is one of the fields returned by ProPairStart, so ProPairStart must run first.
        // The returned string is what the caller checks for approval.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_poll(thisPtr, FfiConverterString.INSTANCE.Lower(userCode), ref status)
)
        
        );});
    }
    /*
     * Step 1: the cloud endpoint id + a pair nonce; the device code is kept
     * in the bridge. {endpointId, userCode, verificationUriComplete, pairNonce}.
     */
    public String ProPairStart() {
        // Returns its fields packed into one lifted string, which the caller must parse before
        // reading userCode for ProPairPoll.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start(thisPtr, ref status)
)
        
        );});
    }
    /*
     * Sign back in fresh on an ACTIVE machine after a conscious key erase —
     * the documented one-way fresh path. Different from pro_pair_start on
     * purpose: that one must never be used against an ACTIVE envelope (it
     * sheds + converts a multi-device account to solo trial), so the erase
     * screen needs its own entry point.
     */
    public String ProPairStartFresh() {
        // Takes no argument and returns a lifted string, as ProPairStart does, but through its own
        // native function.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start_fresh(thisPtr, ref status)
)
        
        );});
    }
    public String ProRefresh() {
        // Takes no argument and returns the native result as one lifted string. Errors raise the
        // QuanotroError-typed exception.
        return CallWithPointer(thisPtr => {
        return 
            FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref RustCallStatus status) =>
        
    
    _UniffiLib.uniffi_quanotro_ffi_fn_method_memostapp_pro_refresh(thisPtr, ref status)
)
        
        );});
    }
}
}
