/*
 * Exposes the native vault engine's app object to C# through one pattern repeated in every method.
 * CallWithPointer hands each lambda the object's native handle as thisPtr, and that handle is
 * always the first native argument. Each parameter is lowered by its matching FfiConverter, the
 * generated _UniFFILib entry point runs with a ref UniffiRustCallStatus, and any return value is
 * lifted back into a C# type. IQuanotroApp names the callable surface, and QuanotroApp, a partial
 * class that also implements IDisposable, supplies it. Calls that can fail with a domain error go
 * through RustCallWithError with the QuanotroError converter, so the failure surfaces as an
 * exception of that type. The others use RustCall and declare no domain error.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Threading;
using System.Linq;

namespace uniffi.quanotro_ffi;

using System.Runtime.CompilerServices;


// The main quanotro application. Wraps the Kotlin `:shared:QuanotroApp`.

internal interface IQuanotroApp
{
    DocMeta ImportPptx(string srcPath, string? folderId);
    bool AccountBackupEnabled(string email);
    /// <summary>
    /// All four strings are required and none is lowered as optional, so password and ownerPassword
    /// cannot be left out and are told apart only by position.
    /// </summary>
    VaultCopySummary ImportVault(string srcPath, string password, string ownerPassword, string homeSectionName);
    string[] InlineDatabaseHosts();
    bool IsOrgVault(string vaultId);
    bool IsUnlocked();
    void JoinCancel();
    void JoinExistingVault(string path, string password);
    void JoinRequestRespond(string reqId, bool approve);
    /// <summary>
    /// The signed response keeps reqId and approve in the same order as the unsigned one and adds
    /// password, so both can be called from one approve or deny handler.
    /// </summary>
    void JoinRequestRespondSigned(string reqId, bool approve, string password);
    JoinRequestRec[] JoinRequests();
    /// <summary>
    /// ownerPassword and discovery are the only optional inputs; email, name and deviceName are
    /// always lowered as plain strings.
    /// </summary>
    void JoinSend(string phrase, string? ownerPassword, string email, string name, string deviceName, DiscoveryProvider? discovery);
    void JoinSendFromBackup(string phrase, string? ownerPassword, string email, string name, string deviceName, DiscoveryProvider? discovery);
    JoinStatus JoinStatus();
    void JoinStop();
    FolderFile[] ListAllFolderFiles();
    DocMeta[] ListConflictedDocs();
    string[] ListDatabaseIds();
    DocVersionInfo[] ListDocVersions(string docId);
    DocMeta[] ListDocuments(string? folderId);
    FileMeta[] ListFolderFiles(string? folderId);
    FolderMeta[] ListFolders();
    void AccountBackupForget(string email, string vaultId);
    /// <summary>
    /// Returns one string, unlike the neighbouring list methods, which all return typed arrays.
    /// </summary>
    string AccountBackupList(string email);
    ContentEntry[] ListNoteChildren();
    SectionRec[] ListSections();
    SidebarBlock[] ListSidebarBlocks();
    string[] ListSpreadsheetIds();
    DocMeta[] ListSpreadsheets();
    TagRec[] ListTags(string? query, string sort, uint? limit);
    TaskRec[] ListTasks(bool includeDone);
    DocMeta[] ListTrash();
    string LoadDocument(string docId);
    EditLoadFfi LoadDocumentForEdit(string docId);
    uint AccountBackupPush(string email, VaultPathFfi[] paths);
    void Lock();
    string LockDiag();
    bool ManifestFoldBlocked();
    void MarkSyncDeletedSeen();
    void MigrateAttachmentsToPlaintext();
    void MoveDocument(string docId, string? folderId);
    /// <summary>
    /// Unlike MoveDocument, the target folder here is non-nullable, so this batch form cannot name
    /// the vault root.
    /// </summary>
    void MoveDocuments(string[] docIds, string folderId);
    SheetLoadFfi LoadSpreadsheetForEdit(string docId);
}

// The main quanotro application. Wraps the Kotlin `:shared:QuanotroApp`.
internal partial class QuanotroApp : IQuanotroApp, IDisposable
{
    /// <summary>
    /// Import a .pptx and write it into the vault as a `slides` doc in `folder_id`.
    /// </summary>
    public DocMeta ImportPptx(string srcPath, string? folderId) {
        
        // srcPath is lowered as a required string and folderId through the optional converter, so
        // ImportPptx(path, null) sends an absent folder. The DocMeta lift runs only if
        // RustCallWithError returns, so a QuanotroError is thrown before any result is built.
        return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_pptx(thisPtr,
        FfiConverterString.INSTANCE.Lower(srcPath),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Optional per-account mirror of our owner-wrapped vault backup blobs.
    /// `email` keys the bundle (`RealAccountBackupStore`'s lowercased email).
    /// Vault ids are the org ids from the vault manifest. `push` returns the count
    /// of blobs now held at the provider. OFF by default, and the local copy
    /// behaves exactly as before when it's OFF: the provider is never contacted
    /// until the user turns this on. `forget` removes the bundle (user action).
    /// </summary>
    public bool AccountBackupEnabled(string email) {
        
        // Uses RustCall without the QuanotroError converter, so this check declares no domain error.
        // The email is lowered unchanged, with no case folding on this side.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_enabled(thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
)))
;
    }

    /// <summary>
    /// Import a quanotro `.quanotro` ZIP (from the vaults download server) and register it as
    /// a NEW vault (fresh org id; existing orgs untouched, we join as owner). All sections
    /// join one root anchor under the new org: the first section is organized under it
    /// (order ZERO_TS, new org key) and every other section is mounted as an association
    /// root via the standard mount API. Idempotent. Switching to the file's org is left
    /// to the app.
    /// </summary>
    public VaultCopySummary ImportVault(string srcPath, string password, string ownerPassword, string homeSectionName) {
        
        // The four strings are lowered in declaration order after the handle. Because password and
        // ownerPassword are both plain strings, swapping them still compiles but puts each in the
        // other's slot. The VaultCopySummary is lifted only on success.
        return CallWithPointer(thisPtr => FfiConverterTypeVaultCopySummary.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_import_vault(thisPtr,
        FfiConverterString.INSTANCE.Lower(srcPath),
        FfiConverterString.INSTANCE.Lower(password),
        FfiConverterString.INSTANCE.Lower(ownerPassword),
        FfiConverterString.INSTANCE.Lower(homeSectionName),
        ref _status)
)))
;
    }

    /// <summary>
    /// Database doc ids inline-embedded in docs (type=database). Drives the hosted-
    /// Bases feature on every platform: a host is an db whose
    /// query targets a hosted db. Resolved rows render through the same local query engine,
    /// so this list need NOT be indexed. Empty if the sidecar is absent.
    /// </summary>
    public string[] InlineDatabaseHosts() {
        
        // Only the handle is passed, and the native sequence is lifted into a new string array on
        // every call. No error converter is supplied, so a failure here is not mapped to
        // QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterSequenceString.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_inline_database_hosts(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// True if `vault_id` (an org vault, e.g. a mounted association root) is owned by an org.
    /// </summary>
    public bool IsOrgVault(string vaultId) {
        
        // vaultId is lowered as a required string, and the engine's answer is lifted as a bool
        // with no QuanotroError path.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_org_vault(thisPtr,
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
)))
;
    }

    /// <summary>
    /// True if a vault season is unlocked in memory.
    /// </summary>
    public bool IsUnlocked() {
        
        // Only the handle is passed, and the engine's boolean is lifted unchanged. Lock is the
        // method in this class that changes the state read here.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_is_unlocked(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Cancel a pending join (e.g. owner never approves). Closes transports and
    /// clears state so the UI can leave the progress path and offer retry. No-op
    /// if already Joined.
    /// </summary>
    public void JoinCancel() {
        
        // Nothing is lifted from this void call. Unlike JoinStop, which passes no error converter,
        // it wires in QuanotroError, so a failed cancel throws rather than returning quietly.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_cancel(thisPtr,
        ref _status)
));
    }

    /// <summary>
    /// Join an existing vault from its shareable `.quanotro` archive (Share vault /
    /// Copy vault invite), mirroring the C# wrapper's `JoinExistingVault`: import
    /// the archive's files into the vault, trust the bundled public keys, delta
    /// sync from the org holders, unwrap our key grant with `password`, then
    /// unlock. Errors if the password is wrong, the archive has no grant for us,
    /// or the vault layout is unrecognizable. Safe to retry after an import
    /// failure (partial grant blobs are rolled back so a retry can re-fetch
    /// them).
    /// </summary>
    public void JoinExistingVault(string path, string password) {
        
        // path and password are lowered as required strings. The method returns nothing, so
        // success shows only as the absence of a QuanotroError, and the resulting lock state has to
        // be read afterwards, for example through IsUnlocked.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_existing_vault(thisPtr,
        FfiConverterString.INSTANCE.Lower(path),
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
));
    }

    /// <summary>
    /// Owner approves (`approve`=true) or denies a pending join request.
    /// <see cref="JoinRequestRespondSigned"/> is the fuller form, which exports the vault archive into quanotro's trusted evidence ledger on approval.
    /// </summary>
    public void JoinRequestRespond(string reqId, bool approve) {
        
        // approve is lowered by FfiConverterBoolean, so approval and denial reach the same native
        // entry point with only that flag different.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond(thisPtr,
        FfiConverterString.INSTANCE.Lower(reqId),
        FfiConverterBoolean.INSTANCE.Lower(approve),
        ref _status)
));
    }

    /// <summary>
    /// Owner approves (`approve`=true) or denies a pending join request,
    /// signing the evidence that rides the approval with `password` (which
    /// also unwraps the vault's org signing key). Every approved joiner gets
    /// `EvidenceKind.OWNER_EXPORT`: the quanotro owner-export record, authorizing
    /// the owner side as an export source AND granting a GROUP issuance to the
    /// joining identity so the joiner later signs their own export. <c>password</c> must be
    /// non-blank on approval; wrong is rejected.
    /// </summary>
    public void JoinRequestRespondSigned(string reqId, bool approve, string password) {
        
        // Adds password as a third lowered argument and calls a separate native entry point. The
        // parameter is non-nullable, so even a denial must supply some password string.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond_signed(thisPtr,
        FfiConverterString.INSTANCE.Lower(reqId),
        FfiConverterBoolean.INSTANCE.Lower(approve),
        FfiConverterString.INSTANCE.Lower(password),
        ref _status)
));
    }

    /// <summary>
    /// Join requests awaiting this side (owner or coowner).
    /// </summary>
    public JoinRequestRec[] JoinRequests() {
        
        // The engine's pending list is lifted through the JoinRequestRec sequence converter into a
        // new array on each call, so an array held from an earlier call does not pick up later
        // requests.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeJoinRequestRec.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_requests(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Request to join the org whose owner/coowner is this `phrase` (pairing code,
    /// QR, or a share message body), sent so it unlocks with your `owner_password`
    /// (the shared org password). Drives the full join flow; observe [join_status].
    /// <see cref="JoinSendFromBackup"/> is the same as a pure provider.
    /// Devices hold NO owner secret: the pairing phrase names the owner and the
    /// only proof on the wire is the org-password key proof, so an email can't
    /// mint one even with provider access.
    /// </summary>
    public void JoinSend(string phrase, string? ownerPassword, string email, string name, string deviceName, DiscoveryProvider? discovery) {
        
        // Six arguments follow the handle in this order: phrase, the optional ownerPassword,
        // email, name, deviceName and the optional discovery provider. A null for either optional
        // reaches the engine as an absent value. Nothing is returned, so progress is read through
        // JoinStatus and JoinCancel ends a pending attempt.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send(thisPtr,
        FfiConverterString.INSTANCE.Lower(phrase),
        FfiConverterOptionalString.INSTANCE.Lower(ownerPassword),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(name),
        FfiConverterString.INSTANCE.Lower(deviceName),
        FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(discovery),
        ref _status)
));
    }

    /// <summary>
    /// Join a vault using an OWNER-CREATED account backup (the "Create account"
    /// form): the owner ran `prepare_account_backup` ([QuanotroApp]) at vault
    /// creation, adopted the real vault on the provider, published the same
    /// pairing code, then [account_backup_push] ([QuanotroApp]) after adding us. Fetch the
    /// vault from the backup's recorded provider and unlock it with the org
    /// password. `phrase` may be the full invite or just its pairing code
    /// (the email key is recovered from the unlocked vault's device grant). Needs
    /// the passkey/DB unlock on a fresh device. abort to `prepare_account_backup`
    /// with a DIFFERENT phrase restarts ([QuanotroApp]).
    /// Devices hold NO owner secret at all (the tier is gone): the pairing
    /// phrase names the owner and the only proof on the wire is the
    /// org-password key proof, so neither side's possession of an email
    /// matters.
    /// </summary>
    public void JoinSendFromBackup(string phrase, string? ownerPassword, string email, string name, string deviceName, DiscoveryProvider? discovery) {
        
        // Lowers the same six arguments as JoinSend in the same order. On this side the only
        // difference is the native entry point, so callers can switch between the two without
        // changing the values they pass.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_send_from_backup(thisPtr,
        FfiConverterString.INSTANCE.Lower(phrase),
        FfiConverterOptionalString.INSTANCE.Lower(ownerPassword),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(name),
        FfiConverterString.INSTANCE.Lower(deviceName),
        FfiConverterOptionalTypeDiscoveryProvider.INSTANCE.Lower(discovery),
        ref _status)
));
    }

    /// <summary>
    /// Current join state of this side.
    /// </summary>
    public JoinStatus JoinStatus() {
        
        // Each call reads the engine's current join state afresh and lifts it through the
        // JoinStatus converter. The returned value does not update itself, so callers poll this
        // method to follow a join.
        return CallWithPointer(thisPtr => FfiConverterTypeJoinStatus.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_status(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Stop sync/controller for the active vault.
    /// </summary>
    public void JoinStop() {
        
        // Passes only the handle through RustCall, so unlike JoinCancel this call has no
        // QuanotroError path, and nothing is returned or lifted.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_join_stop(thisPtr,
        ref _status)
));
    }

    /// <summary>
    /// Every folder record in the unlocked vault manifest, DEDUPED to the
    /// LATEST record per folder id; rows without decoded path pairs (legacy
    /// v0) are skipped. The unfiltered complete view of the chain -
    /// [list_folders] filters to one lineage's perspective, which hides
    /// folders pinned under sibling roots when this lineage's descendants
    /// are all pinned elsewhere (e.g. empty root folders whose leaves are
    /// all in Recent or under other roots).
    /// </summary>
    public FolderFile[] ListAllFolderFiles() {
        
        // Lifts FolderFile records, while ListFolders lifts FolderMeta. The two folder listings
        // therefore hand back different record types, and code that merges them must map between
        // the two.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeFolderFile.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_all_folder_files(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Documents carrying a `concurrent` marker - both divergent versions
    /// surfaced for review rather than silently picking one. A silent pull or
    /// save demotes a concurrent head to a linear successor, so entries here
    /// survive until the user keeps one with [keep_version] (which adopts it and
    /// clears every marker on the doc). Rebuilds the marker index first so
    /// markers that peers sent just now show up. Empty when there are none.
    /// </summary>
    public DocMeta[] ListConflictedDocs() {
        
        // Returns DocMeta through the same sequence converter as ListDocuments and ListTrash, so
        // conflicted entries can be rendered by the same code as an ordinary listing.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_conflicted_docs(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Ids of edit indexes we're signed into. The host reads each via [database_json]
    /// ([QuanotroApp]) once the spreadsheet engine info has synced; the JSON is the same
    /// `{entityCount,sheets:[{name,maxRow,rows}]}` shape the spreadsheet tables consume.
    /// </summary>
    public string[] ListDatabaseIds() {
        
        // The converter lifts plain strings, so only ids come back. Any per-database content has
        // to be fetched by a separate call.
        return CallWithPointer(thisPtr => FfiConverterSequenceString.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_database_ids(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Every known record for `doc_id`, oldest first.
    /// </summary>
    public DocVersionInfo[] ListDocVersions(string docId) {
        
        // docId is lowered as a required string. Unlike most listings here, this one goes through
        // RustCallWithError, so a docId the engine rejects surfaces as a QuanotroError instead of an
        // empty array.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocVersionInfo.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_doc_versions(thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Visible docs under `folder_id` (a folder id) or at the vault root (null)
    /// that a person put there by file type - documents that carry their folder - with the folder's
    /// local pins applied: pinned docs appear at their pinned folder (including null =
    /// root) regardless of the doc's own folder link.
    /// </summary>
    public DocMeta[] ListDocuments(string? folderId) {
        
        // folderId goes through the optional converter. ListDocuments(null) lowers an absent value
        // and selects the root listing, while ListDocuments(id) lowers that id; both lift a
        // DocMeta array, and a QuanotroError is thrown on failure.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_documents(thisPtr,
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Every tracked file under `folder_id` - including non-document files such as images - with the
    /// same pin semantics as [list_documents]. This is the one folder listing a
    /// backend needs, since a single file type's listing misses the folder's other
    /// files (notes + image vs. sheets-only).
    /// </summary>
    public FileMeta[] ListFolderFiles(string? folderId) {
        
        // Argument handling is the same as in ListDocuments, with null selecting the root. The
        // result is lifted as FileMeta records rather than DocMeta, so callers need the FileMeta
        // type to read it.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeFileMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folder_files(thisPtr,
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Every visible (untrashed) folder: id, name, `parent_id`. Trashed
    /// folders are omitted so callers render only live folders.
    /// </summary>
    public FolderMeta[] ListFolders() {
        
        // Takes no folder argument and has no QuanotroError path. The whole folder set comes back as
        // a flat FolderMeta array, so any tree has to be assembled by the caller.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeFolderMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_folders(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Remove `email`'s bundle at `vault_id` (user action).
    /// </summary>
    public void AccountBackupForget(string email, string vaultId) {
        
        // email and vaultId are both required and lowered in that order. The call returns nothing,
        // so a completed forget shows only as the absence of a QuanotroError.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_forget(thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref _status)
));
    }

    /// <summary>
    /// Vault ids that have backup blobs at this account's provider, each with
    /// its metadata (folder path, org) from the mirrored manifest ([vault_backup_meta])
    /// and whether THIS install is a participant ([is_recoverable] - can it grant
    /// itself after the fresh-device passkey unlock). Only meaningful when
    /// [account_backup_enabled].
    /// </summary>
    public string AccountBackupList(string email) {
        
        // The result is lifted as a single string rather than a typed sequence, so any per-vault
        // structure in it must be parsed by the caller. A failure throws QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_list(thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        ref _status)
)))
;
    }

    /// <summary>
    /// Non-note (<c>quanotro/*</c>) child text of every page - the tier-1 cheap
    /// index. Reads the leaves already in the sync map (NO git
    /// checkouts, NO vault unlock); consumers join these lines onto titles via
    /// each entry's root tip (<c>headVersionId</c>, whose id prefix matches
    /// [file_head]'s record ids). Used for search daemon lines. The Windows
    /// host also consumes it for its own search index: FTS5
    /// over one indexable text per page - lines joined with spaces, backslash
    /// escapes and <c>quanotro/*</c> lines excluded.
    /// </summary>
    public ContentEntry[] ListNoteChildren() {
        
        // Only the handle is passed, and a ContentEntry sequence is lifted into a new array. No
        // QuanotroError path exists, so this listing reports no domain error.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeContentEntry.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_note_children(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Live `Section` records in the unlocked vault (empty when locked).
    /// </summary>
    public SectionRec[] ListSections() {
        
        // Lifts a SectionRec sequence from the handle alone. No error converter is wired in, so
        // callers get a plain array back rather than a QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeSectionRec.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sections(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Sidebar attachments from the vault-local JSON state (not synced). Each carries
    /// the folder-sidebar fields plus ellipsis `tag_filters` and an optional Bases
    /// `database` attachment: an inline-db doc widget whose [database_json] ([QuanotroApp])
    /// shape the host's generic database table consumes.
    /// </summary>
    public SidebarBlock[] ListSidebarBlocks() {
        
        // Like the other no-argument listings, this passes only the handle and declares no
        // QuanotroError. Each SidebarBlock is lifted by its own type converter inside the sequence.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeSidebarBlock.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_sidebar_blocks(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Ids of sheet docs visible to this device. Cheap; safe to call often.
    /// The manifest page must be known on the local machine (the same page as every device
    /// in the vault). Order is not meaningful; treat as a set for deduping.
    /// </summary>
    public string[] ListSpreadsheetIds() {
        
        // Lifts a plain string sequence, and nothing on this side removes duplicates or sorts it,
        // so a caller that treats it as a set does its own deduping.
        return CallWithPointer(thisPtr => FfiConverterSequenceString.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheet_ids(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Lists sheet documents as full DocMeta records, the richer counterpart of ListSpreadsheetIds,
    /// which returns only ids.
    /// </summary>
    public DocMeta[] ListSpreadsheets() {
        
        // No argument beyond the handle and no QuanotroError converter. The DocMeta array is rebuilt
        // on every call.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheets(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// List every tag with per-tag note and doc counts. `sort`
    /// is `name`, `freq`, or any other string (`recency`, also the empty
    /// fallback). Recency is reserved for a future desktop-history
    /// signal and currently sorts the same as `freq`.
    /// </summary>
    public TagRec[] ListTags(string? query, string sort, uint? limit) {
        
        // query and limit are optional and sort is required. For example, ListTags("pro", "name",
        // 10) lowers a present query, the string name and a present limit of 10, while
        // ListTags(null, "freq", null) lowers both optionals as absent. Because limit is a uint?,
        // a negative limit cannot be expressed.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeTagRec.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tags(thisPtr,
        FfiConverterOptionalString.INSTANCE.Lower(query),
        FfiConverterString.INSTANCE.Lower(sort),
        FfiConverterOptionalUInt32.INSTANCE.Lower(limit),
        ref _status)
)))
;
    }

    /// <summary>
    /// List tasks. `include_done = false` returns open tasks only.
    /// </summary>
    public TaskRec[] ListTasks(bool includeDone) {
        
        // includeDone is lowered as a boolean, so ListTasks(false) and ListTasks(true) reach the
        // same entry point with only that flag different. Failures throw QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeTaskRec.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_tasks(thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(includeDone),
        ref _status)
)))
;
    }

    /// <summary>
    /// Trashed docs (type, since, note), newest first: the vault's trash-doc
    /// view, reusing the sync state the device navigation walk already checks out.
    /// </summary>
    public DocMeta[] ListTrash() {
        
        // Lifts DocMeta like ListDocuments but takes no folder argument. It uses RustCall, so
        // failures are not reported as QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_list_trash(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Load a document's rendered string content (for the web editor). Dispatches
    /// by on-disk type: note `content_md` (edited as hot-backup markdown/RST)
    /// and sheets `sheet.html` (rich-text HTML) stay markup; the `mse` divergence kept the
    /// sheets' serialization, so markup is no longer interchangeable text: only
    /// sheets load as HTML; notes go through `load_document_for_edit`.
    /// </summary>
    public string LoadDocument(string docId) {
        
        // docId is lowered as a required string, and the content comes back as one lifted string.
        // The structured editable forms come from LoadDocumentForEdit and LoadSpreadsheetForEdit,
        // which lift EditLoadFfi and SheetLoadFfi instead.
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document(thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Load a note for the editor: body HOT backup (markdown/RST) plus
    /// the active block kind and GC-heads fingerprint for compare-and-swap save
    /// and divergence detection (mse).
    /// </summary>
    public EditLoadFfi LoadDocumentForEdit(string docId) {
        
        // Errors surface through QuanotroError, and the EditLoadFfi is lifted only after the status
        // check passes, so a caller never receives a partly built record.
        return CallWithPointer(thisPtr => FfiConverterTypeEditLoadFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_document_for_edit(thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
)))
;
    }

    /// <summary>
    /// Sends email together with the vault paths to the engine and returns the count it reports.
    /// All paths travel as one lowered sequence in a single native call.
    /// </summary>
    public uint AccountBackupPush(string email, VaultPathFfi[] paths) {
        
        // The VaultPathFfi array is lowered through its sequence converter after email, and the
        // native 32-bit result is lifted with FfiConverterUInt32. An empty array is still lowered
        // and sent as an empty sequence.
        return CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_push(thisPtr,
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
        ref _status)
)))
;
    }

    /// <summary>
    /// Lock the vault (drops in-memory keys).
    /// </summary>
    public void Lock() {
        
        // Passes only the handle through RustCall, so there is no QuanotroError path and nothing is
        // returned. The new lock state is read back through IsUnlocked.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock(thisPtr,
        ref _status)
));
    }

    /// <summary>
    /// Account-backup board diagnostic: `"<true|false>"`
    /// for whether the current vault holds an `AccountBackupGrant`, or
    /// `"none"` when the account has no vault. Read-only. The host logs
    /// this at vault load so a user-reported missing 'Account backed up'
    /// toggle explains itself on the next log.
    /// </summary>
    public string LockDiag() {
        
        // Takes no argument and has no QuanotroError path. The string is lifted without any
        // interpretation on this side, so callers compare or log it as text.
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_lock_diag(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// True iff the unlocked vault's root head is a post-mount fold
    /// blocked on an unexported inbound sibling chain (the mounted-
    /// invitee case; advice rule v1: FOLD
    /// BEFORE REMOUNT). The host/app advises the user to connect to the
    /// target host; the client also warn-logs. False when locked.
    /// </summary>
    public bool ManifestFoldBlocked() {
        
        // Reads a single boolean with only the handle and passes no error converter.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_manifest_fold_blocked(thisPtr,
        ref _status)
)))
;
    }

    /// <summary>
    /// Re-check the folder's workbook summary now: a peer's Permanently Remove writes the
    /// doc's logs-tree tombstone out of band, which raises no change frame here.
    /// The next foreground transition runs this anyway; hosts call it after
    /// manual sync (a remote deletion refresh that needs an app
    /// restart is a bug).
    /// </summary>
    public void MarkSyncDeletedSeen() {
        
        // A void RustCall with only the handle. Nothing is lifted, so the return does not tell the
        // caller whether anything changed.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_mark_sync_deleted_seen(thisPtr,
        ref _status)
));
    }

    /// <summary>
    /// Rewrite every encrypted-envelope attachment file in the vault to plaintext
    /// (older vaults and tmpdir-leak back-migration). Idempotent.
    /// </summary>
    public void MigrateAttachmentsToPlaintext() {
        
        // Takes no arguments and returns nothing. As a RustCall it declares no QuanotroError, so
        // failures during the rewrite are not reported through that type.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_migrate_attachments_to_plaintext(thisPtr,
        ref _status)
));
    }

    /// <summary>
    /// Move an existing doc to a different folder (or to the vault
    /// root when `folder_id` is null) without changing `origin`. This replaces the
    /// previous position node for that origin line and keeps the origin line intact
    /// for The open editor watching the file via folder watcher will re-resolve the head
    /// on the next `seq` change, followed by [current_head], etc.
    /// Note:
    /// Windows, macOS and Android currently call `move_doc` for ONE document move too
    /// so all hosts share one code path (quanotro design, "same feel cross-platform"). The plural is
    /// kept because FOUR windows call sites DO send a selection: `MoveDocumentsTarget`,
    /// so the empty-array distinction must stay.
    /// <see cref="MoveDocuments"/> records it in ONE commit so Recent shows ONE
    /// move line, not N: a folder-with-subtree drag in the tree view must not widen to K
    /// once per page. Two divergent versions resolve to both versions appended in chain-tip
    /// id order, matching [list_documents]; per-doc preference data is still left on the table
    /// (the auto-pick came up on the wrong device in testing).
    /// </summary>
    public void MoveDocument(string docId, string? folderId) {
        
        // docId is required and folderId optional, so MoveDocument(id, null) lowers an absent
        // folder, which names the vault root. Failures surface as QuanotroError.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_document(thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref _status)
));
    }

    /// <summary>
    /// Move several docs into `folder_id` as one commit (a multi-select
    /// drag). Recording each via [move_document] would author N NavEvents and a
    /// subtree drag would then flood Recent with as many "Moved to" lines as pages.
    /// Ids not currently under the collection are skipped, not moved, or added, ids
    /// absent from the tree are skipped; returns cleanly with zero moves if none apply.
    /// </summary>
    public void MoveDocuments(string[] docIds, string folderId) {
        
        // docIds is lowered as one string sequence, so the whole selection travels in a single
        // native call, and an empty array still makes that call. Because folderId uses the
        // non-optional converter, moving documents to the root has to go through MoveDocument one
        // document at a time.
        CallWithPointer(thisPtr =>
         _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_move_documents(thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(docIds),
        FfiConverterString.INSTANCE.Lower(folderId),
        ref _status)
));
    }

    /// <summary>
    /// Load a sheet for the editor: fields + GC-heads fingerprint for
    /// compare-and-swap save and divergence detection. Null from the
    /// load path fields, a note doc, or before the sheet's tree state has synced.
    /// 
    /// </summary>
    public SheetLoadFfi LoadSpreadsheetForEdit(string docId) {
        
        // docId is lowered as a required string, and the result passes through the non-optional
        // SheetLoadFfi converter, so this wrapper never returns null. The engine's outcome arrives
        // either as a lifted record or as a thrown QuanotroError.
        return CallWithPointer(thisPtr => FfiConverterTypeSheetLoadFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_load_spreadsheet_for_edit(thisPtr,
        FfiConverterString.INSTANCE.Lower(docId),
        ref _status)
)))
;
    }
}
