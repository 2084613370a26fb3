/*
 * Declares the contracts between the C# side and the native quanotro_ffi library. IQuanotroApp is
 * the surface of one open vault session. IQuanotroVaults keeps many sessions keyed by vault id and
 * hands them out as QuanotroApp objects. ISpeechModels and ISpeechSession cover speech models and
 * audio input. McpListener, SpeechListener and SyncListener are callback shapes; the first and
 * last are passed into McpStart and SyncStart. Records, arrays and dictionaries carry structured
 * data, but many payloads cross as plain strings that the parameter names mark as JSON, such as
 * document content, row values, schemas, views and settings. Every document, folder, attachment
 * and vault id is a string.
 */
using System.Collections.Generic;

namespace uniffi.quanotro_ffi;

#pragma warning disable 0105
/// <summary>
/// Operations on one vault session: accounts, documents, folders, databases, attachments, imports,
/// sync, trash, versions and trust. A QuanotroApp is also taken as an argument by CopyFolderToVault
/// here and by Adopt and RegisterOpenVault in IQuanotroVaults, so session objects are passed
/// between calls rather than rebuilt from paths.
/// </summary>
internal interface IQuanotroApp {
    /// <summary>
    /// The Account* group all take the account email first. Several of them share parameter and
    /// return types with email-less methods further down, for example AccountBackupEligibility with
    /// VaultBackupEligibility, AccountBackupPush with VaultBackupPush, and AccountIapSubmit with
    /// IapAppleSubmit.
    /// </summary>
    void AccountAddAsOwner(string @email, string @ownerPassword, string @name, string @deviceName, string @platform);
    VaultBackupStatusFfi[] AccountBackupEligibility(string @email, VaultPathFfi[] @paths);
    bool AccountBackupEnabled(string @email);
    void AccountBackupForget(string @email, string @vaultId);
    string AccountBackupList(string @email);
    uint AccountBackupPush(string @email, VaultPathFfi[] @paths);
    void AccountClaimHost(string @email);
    string AccountDeviceStatus(string @email);
    string AccountIapContext(string @email);
    string AccountIapSubmit(string @email, string[] @transactions);
    string AccountOrgPassword(string @email);
    string AccountOrgRefresh(string @email);
    string AccountOrgStatus(string @email);
    string AccountRefresh(string @email);
    void AccountReleaseHost(string @email);
    void AccountRemove(string @email);
    void AccountSetBackupEnabled(string @email, bool @on);
    void AccountSetOrgPassword(string @email, string @password);
    /// <summary>
    /// Returns every account as one string rather than a typed array, so callers parse it
    /// themselves; the name marks the format as JSON.
    /// </summary>
    string AccountsJson();
    FileMeta AddFolderFile(string @folderId, string @attachmentId, string @name);
    /// <summary>
    /// Returns the whole key-to-text table as one dictionary. T, further down, instead formats a
    /// single key with its arguments passed as a JSON string.
    /// </summary>
    Dictionary<string, string> AllStrings();
    void AppendTranscriptParagraphs(string @docId, string @attachmentId, string @nodesJson);
    uint AtRestLegacyCount();
    string AtRestNoticeKey();
    AttachmentRec[] AttachmentIndex();
    uint AttachmentLiveRefCount(string @attId);
    OrphanAttachment[] AttachmentOrphans();
    string AttachmentPath(string @attachmentId);
    bool AttachmentPending(string @attachmentId);
    string[] AvailableLocales();
    void BootstrapIndexIfNeeded();
    void ChangeOwnerPassword(string @newOwnerPassword);
    void ChangePassword(string @old, string @new);
    SpaceIntegrityReport CheckSpaceIntegrity();
    uint CleanUpStrayNoteFiles();
    void ClearLockDiag();
    void ConvertLateLegacy();
    /// <summary>
    /// The destination is a second session object, not a path. ImportVault instead takes a source
    /// path with its passwords, yet both return a VaultCopySummary.
    /// </summary>
    VaultCopySummary CopyFolderToVault(string @folderId, QuanotroApp @dest, string @homeSectionName);
    DocMeta CreateDailyNote(string @title, string @folderName);
    DocMeta CreateDatabase(string @folderId, string @name);
    DocMeta CreateDocument(string @folderId);
    FolderMeta CreateFolder(string @name, string @parentId);
    DocMeta CreateInlineDatabase(string @hostDocId, string @name);
    InlineSpreadsheetFfi CreateInlineSpreadsheet(string @hostDocId, string @name, string @sheetName);
    void CreateJoiningVault(string @path, string @password, string @phrase);
    FolderMeta CreateSection(string @name);
    DocMeta CreateSpreadsheet(string @folderId, string @name, string @sheetName);
    DocMeta CreateSpreadsheetFromBody(string @folderId, string @fileName, string @contentJson);
    DocMeta CreateSubnote(string @parentId, string @title);
    void CreateVault(string @path, string @password);
    void CreateVaultLocal(string @path, string @password);
    string CurrentLocale();
    FolderMeta DailyFolder(string @name);
    bool DatabaseAdoptNote(string @dbId, string @docId);
    DocMeta DatabaseCreateRow(string @dbId);
    /// <summary>
    /// Three ways to add a row. DatabaseCreateRow takes only the database id, while the AtTop and
    /// WithValue variants also take a column id and a value serialized as JSON text.
    /// </summary>
    DocMeta DatabaseCreateRowAtTop(string @dbId, string @colId, string @valueJson);
    DocMeta DatabaseCreateRowWithValue(string @dbId, string @colId, string @valueJson);
    DocMeta DatabaseCreateTemplate(string @dbId);
    void DatabaseDeleteColumn(string @docId, string @colId);
    void DatabaseDeleteOption(string @docId, string @colId, string @optionId);
    void DatabaseDeleteView(string @docId, string @viewId);
    DocMeta DatabaseDuplicateRow(string @rowId);
    string DatabaseGet(string @docId, string @viewId);
    /// <summary>
    /// Same parameters as DatabaseGet plus a nullable uint limit, so null is an accepted value at
    /// the type level.
    /// </summary>
    string DatabaseGetLimited(string @docId, string @viewId, uint? @limit);
    void DatabaseReorderRows(string @dbId, string[] @ids);
    void DatabaseReorderViews(string @docId, string[] @ids);
    void DatabaseSaveView(string @docId, string @viewJson);
    void DatabaseSetRowValue(string @docId, string @colId, string @valueJson);
    void DatabaseSetSchema(string @docId, string @schemaJson);
    string DatabaseTemplate(string @dbId);
    void DeleteAttachment(string @attachmentId);
    void DeleteDocument(string @docId);
    uint DeleteDocumentWithAttachments(string @docId);
    void DeleteDocuments(string[] @docIds);
    void DeleteFolder(string @folderId);
    void DeleteFolderFile(string @fileId);
    void DeleteSection(string @sectionId);
    bool DeleteUnusedAttachment(string @attachmentId);
    uint DeleteUnusedAttachments();
    void DetachSubnote(string @docId, string @folderId);
    void DismissAtRestNotice();
    DocAccessFfi DocAccess(string @docId);
    bool DocBodyPending(string @docId);
    string DocDiskStamp(string @docId);
    DocEditorFfi[] DocEditors(string @docId);
    OrphanAttachment[] DocExclusiveAttachments(string @docId);
    /// <summary>
    /// Version ids are signed 64-bit, the same long that RestoreDocVersion takes.
    /// </summary>
    string DocVersionContent(long @versionId);
    DocMeta[] DocsWithTag(string @tag);
    DocMeta DocumentMeta(string @docId);
    DocMeta DuplicateDocument(string @docId);
    void EmptyTrash();
    /// <summary>
    /// EmptyTrash returns nothing. This variant returns a uint, and EmptyTrashProgress returns a
    /// TrashProgress record.
    /// </summary>
    uint EmptyTrashAndCountWaiting();
    TrashProgress EmptyTrashProgress();
    FolderMeta EnsureHomeSection(string @name);
    void EnsureSidebarBlocks(string[] @previousOrder);
    void EnsureSortOrder();
    void ExportAttachment(string @attachmentId, string @destPath);
    void ExportNote(string @docId, string @destPath);
    string FetchBookmarkImage(string @url);
    string FetchImage(string @url);
    string FetchUrlText(string @url);
    string FolderAccess(string @folderId);
    Dictionary<string, string> FolderAccessLevels();
    void ForgetVault(string @path);
    BacklinkRec[] GetBacklinks(string @docId);
    string GetDocProperties(string @docId);
    Favorite[] GetFavorites();
    GraphRec GetGraph();
    string GetSettingsJson();
    HeldDeletionsFfi HeldDeletions();
    string HostStatus();
    string IapAppleContext();
    string IapAppleSubmit(string[] @transactions);
    string ImportAttachment(string @name, byte[] @bytes);
    string ImportAttachmentFromPath(string @name, string @srcPath);
    string ImportAttachmentFromPathAs(string @id, string @name, string @srcPath);
    DocMeta[] ImportEnex(string @srcPath, string @folderId);
    FolderMeta ImportEpub(string @srcPath, string @folderId);
    /// <summary>
    /// HtmlChoice is also the third parameter of ImportPath, so a single HTML import and a
    /// whole-path import use the same choice type.
    /// </summary>
    DocMeta ImportHtml(string @srcPath, string @folderId, HtmlChoice @choice);
    FolderMeta ImportJwpub(string @srcPath, string @folderId);
    DocMeta ImportMarkdown(string @srcPath, string @folderId);
    DocMeta ImportNote(string @srcPath, string @folderId);
    /// <summary>
    /// tzOffsetMinutes is a signed int, so offsets on either side of zero fit. The three bools are
    /// independent switches for images, files and unlinked items; NotionPlan and
    /// NotionImportProgress use the same Notion-specific record family.
    /// </summary>
    NotionSummary ImportNotion(string @srcPath, string @folderId, bool @includeImages, bool @includeFiles, bool @includeUnlinked, int @tzOffsetMinutes);
    ImportSummary ImportPath(string @srcPath, string @folderId, HtmlChoice @htmlChoice);
    ImportPlan ImportPlan(string @srcPath);
    DocMeta ImportPptx(string @srcPath, string @folderId);
    VaultCopySummary ImportVault(string @srcPath, string @password, string @ownerPassword, string @homeSectionName);
    Dictionary<string, string> InlineDatabaseHosts();
    bool IsOrgVault(string @vaultId);
    bool IsUnlocked();
    void JoinCancel();
    void JoinExistingVault(string @path, string @password);
    void JoinRequestRespond(string @reqId, bool @approve);
    /// <summary>
    /// This method and VaultRemoveUserSigned, VaultSetDefaultGrantSigned,
    /// VaultSetSectionGrantSigned and VaultSetUserRoleSigned each have the same parameters as their
    /// unsigned twin plus a trailing password string.
    /// </summary>
    void JoinRequestRespondSigned(string @reqId, bool @approve, string @password);
    JoinRequestFfi[] JoinRequests();
    /// <summary>
    /// JoinSend and JoinSendFromBackup have identical parameter lists, including the
    /// DiscoveryProvider that SyncStart also takes.
    /// </summary>
    void JoinSend(string @phrase, string @ownerPassword, string @email, string @name, string @deviceName, DiscoveryProvider @discovery);
    void JoinSendFromBackup(string @phrase, string @ownerPassword, string @email, string @name, string @deviceName, DiscoveryProvider @discovery);
    JoinStatusFfi JoinStatus();
    void JoinStop();
    FileMeta[] ListAllFolderFiles();
    DocMeta[] ListConflictedDocs();
    string[] ListDatabaseIds();
    DocVersionInfo[] ListDocVersions(string @docId);
    DocMeta[] ListDocuments(string @folderId);
    FileMeta[] ListFolderFiles(string @folderId);
    FolderMeta[] ListFolders();
    NoteChildFfi[] ListNoteChildren();
    FolderMeta[] ListSections();
    FolderMeta[] ListSidebarBlocks();
    string[] ListSpreadsheetIds();
    DocMeta[] ListSpreadsheets();
    /// <summary>
    /// The limit is a nullable uint like the one in DatabaseGetLimited. The sort order is a
    /// free-form string, not an enum, so no value is checked at compile time.
    /// </summary>
    TagRec[] ListTags(string @query, string @sort, uint? @limit);
    TaskRec[] ListTasks(bool @includeDone);
    TrashEntry[] ListTrash();
    string LoadDocument(string @docId);
    EditLoadFfi LoadDocumentForEdit(string @docId);
    SheetLoadFfi LoadSpreadsheetForEdit(string @docId);
    void Lock();
    string LockDiag();
    bool ManifestFoldBlocked();
    void MarkSyncDeletedSeen();
    void MigrateAttachmentsToPlaintext();
    void MoveDocument(string @docId, string @folderId);
    void MoveDocuments(string[] @docIds, string @folderId);
    void MoveFolder(string @folderId, string @parentId);
    void MoveFolderFile(string @fileId, string @folderId);
    string NoteCards(string[] @docIds);
    NotionProgress NotionImportProgress();
    NotionPlan NotionPlan(string @srcPath);
    string[] OrgEnforce();
    void OrgForgetShare();
    string OrgPassword();
    string OrgPushShare(string[] @members);
    string OrgRefresh();
    string OrgStatus();
    bool PptxImportAvailable();
    void ProClaimHost();
    void ProClear();
    string ProLogin(string @email, string @password);
    string ProPairPoll(string @userCode);
    string ProPairStart();
    string ProPairStartFresh();
    string ProRefresh();
    void ProReleaseHost();
    string ProStatus();
    string ProVerify(string @email, string @token);
    uint PurgeSyncDeleted(string[] @ids);
    byte[] ReadAttachment(string @attachmentId);
    void RebuildIndex();
    string RegenerateKeyPhrase();
    void RelabelTranscriptSpeakers(string @docId, string @attachmentId, string @changesJson);
    void RelocateIndex(string @baseDir);
    void RememberPassword(string @password);
    string RemovalVerification();
    void RemoveFavorite(string @id);
    bool RemovedAndVerified();
    void RenameDocument(string @docId, string @title);
    void RenameFolder(string @folderId, string @name);
    void RenameFolderFile(string @fileId, string @name);
    void ReorderDocuments(string @folderId, string[] @ids);
    void ReorderFolders(string @parentId, string[] @ids);
    void ReorderNoteChildren(string @parentId, string[] @ids);
    void ReorderSections(string[] @ids);
    void ReorderSidebarBlocks(string[] @ids);
    void ReorderSidebarChildren(string @containerId, string[] @items);
    void ReplaceAttachment(string @attachmentId, byte[] @bytes);
    bool ReplaceLateLegacyManifest();
    void RequireAddBeside(string @docId);
    void ResetEditing(string[] @docIds);
    uint ResolveHeldDeletions(bool @apply);
    bool RestoreDocVersion(string @docId, long @versionId);
    void RestoreDocument(string @docId);
    void RestoreFolder(string @folderId);
    void RestoreFolderFile(string @fileId);
    /// <summary>
    /// Takes the same long sinceEpochMs parameter as SeveredAttachmentEvents and returns a uint
    /// count.
    /// </summary>
    uint RestoreSeveredAttachments(string @docId, long @sinceEpochMs);
    uint RestoreSyncDeleted(string[] @ids);
    string RowDatabaseId(string @docId);
    Dictionary<string, string> RowDatabaseIds();
    void SaveDocument(string @docId, string @folderId, string @title, string @contentJson);
    EditSavedFfi SaveDocumentBodyEdit(string @docId, string @contentJson, string @base);
    EditSavedFfi SaveDocumentEdit(string @docId, string @folderId, string @title, string @contentJson, string @base);
    EditSavedFfi SaveSpreadsheetEdit(string @docId, string @contentJson, string @base);
    DocMeta[] Search(string @query);
    MigrationNeedFfi[] SecurityMigrateOnStart(VaultPathFfi[] @paths);
    string SecurityMigrateOpenVault();
    void SetDefaultAccount(string @email);
    void SetDisconnectingAccount(string @email);
    void SetDocProperties(string @docId, string @propertiesJson);
    void SetEditingDoc(string @docId, bool @open);
    void SetFavorites(Favorite[] @favorites);
    void SetHostAccount(string @email);
    void SetIndexBaseDir(string @baseDir);
    void SetJoinAccount(string @email);
    void SetLocale(string @tag);
    bool SetNoteParent(string @docId, string @parentId);
    void SetOrgPassword(string @password);
    void SetOrgVault(string @vaultId, bool @on);
    void SetSettingsJson(string @settingsJson);
    /// <summary>
    /// Each sync setting has a getter with the matching type further down: uint for the interval
    /// seconds, byte for max sessions, ushort for the port, string[] for ignore patterns, bool for
    /// WAN and host, and string for the WAN server.
    /// </summary>
    void SetSyncCoEditIntervalSecs(uint @secs);
    void SetSyncHost(bool @on);
    /// <summary>
    /// A byte confines the session count to 0–255. SuggestedHostMaxSessions returns a
    /// HostSessionsSuggestionFfi record rather than a bare byte.
    /// </summary>
    void SetSyncHostMaxSessions(byte @n);
    /// <summary>
    /// A ushort covers 0–65535; SyncStart returns the same type.
    /// </summary>
    void SetSyncHostPort(ushort @port);
    void SetSyncIgnorePatterns(string[] @patterns);
    void SetSyncIntervalSecs(uint @secs);
    void SetSyncWanEnabled(bool @enabled);
    void SetSyncWanServer(string @server);
    void SetSystemLocale(string @tag);
    bool SetTaskChecked(string @docId, string @taskKey, string @expectedText, bool @checked);
    void SetVaultBackupEnabled(bool @on);
    SeveredRefEvent[] SeveredAttachmentEvents(long @sinceEpochMs);
    void SpacePasswordChange(string @old, string @new);
    HostSessionsSuggestionFfi SuggestedHostMaxSessions();
    SyncActivityFfi SyncActivity();
    bool SyncAddPeer(string @addr);
    uint SyncCoEditIntervalSecs();
    SyncDeletedListFfi SyncDeletedDocs(uint @limit);
    uint SyncDeletedUnseen();
    bool SyncEverCompleted();
    bool SyncHost();
    byte SyncHostMaxSessions();
    ushort SyncHostPort();
    string[] SyncIgnoreDefaults();
    string[] SyncIgnorePatterns();
    uint SyncIntervalSecs();
    bool SyncIsRunning();
    /// <summary>
    /// Takes the device name, manually given peer addresses, a SyncListener for callbacks such as
    /// VaultChanged and Status, and a DiscoveryProvider, and returns a ushort.
    /// </summary>
    ushort SyncStart(string @deviceName, string[] @manualPeers, SyncListener @listener, DiscoveryProvider @discovery);
    string SyncStatus();
    SyncStatusFfi SyncStatusFull();
    void SyncStop();
    /// <summary>
    /// SyncStop is a single call. SyncStopBegin and SyncStopFinish split it in two, the second
    /// taking a ulong millisecond budget.
    /// </summary>
    void SyncStopBegin();
    void SyncStopFinish(ulong @budgetMs);
    bool SyncWanEnabled();
    string SyncWanServer();
    string T(string @key, string @argsJson);
    /// <summary>
    /// Unlock takes a path, password and remember flag. UnlockCached and UnlockDevice take only the
    /// path, and Lock and IsUnlocked take no arguments at all.
    /// </summary>
    void Unlock(string @path, string @password, bool @remember);
    void UnlockCached(string @path);
    void UnlockDevice(string @path);
    void UpdateFolder(string @folderId, string @name, string @icon, string @description);
    string VaultAccount(string @vaultId);
    string VaultAccountState(string @vaultId);
    void VaultAddAccountAsOwner(string @ownerPassword, string @name, string @deviceName, string @platform);
    void VaultAddParticipant(string @email, string @name);
    void VaultAdoptIdentity(string @name, string @email, string @deviceName, string @platform);
    void VaultAdoptSpacePassword(string @password);
    VaultBackupStatusFfi[] VaultBackupEligibility(VaultPathFfi[] @paths);
    bool VaultBackupEnabled();
    void VaultBackupForget(string @vaultId);
    string VaultBackupList();
    uint VaultBackupPush(VaultPathFfi[] @paths);
    void VaultClaimIdentityAsOwner(string @name, string @email, string @deviceName, string @platform);
    void VaultClearAccount(string @vaultId);
    void VaultConfirmDevice(string @deviceId, string @password);
    void VaultConfirmOwnerFingerprint(string @fingerprint);
    string VaultDeviceKeyFingerprint();
    DeviceTrustFfi[] VaultDevicesTrust();
    string VaultEffectiveAccount(string @vaultId);
    string VaultId();
    bool VaultIdentityDeferred();
    string VaultInspectJoinTargetForGrant(string @path);
    string VaultKeyPhrase();
    IdentityFfi VaultLocalIdentity();
    bool VaultNeedsSpacePassword();
    void VaultOverrideOwnerKey(string @password);
    string VaultOwnOwnerKeyFingerprint();
    string[] VaultOwnerKeyCandidates();
    string VaultOwnerKeyFingerprint();
    bool VaultOwnerKeyUnpublished();
    string VaultPath();
    PendingDeviceFfi[] VaultPendingDeviceConfirmations();
    void VaultPublishOwnerKey(string @password);
    void VaultRefreshThisDevice(string @deviceName, string @platform);
    void VaultRejectDevice(string @deviceId);
    void VaultRemoveDevice(string @deviceId, string @password);
    /// <summary>
    /// Plural form of VaultRemoveDevice. It uses one password for all the ids and returns a uint
    /// instead of void.
    /// </summary>
    uint VaultRemoveDevices(string[] @deviceIds, string @password);
    void VaultRemoveUser(string @email);
    void VaultRemoveUserSigned(string @email, string @password);
    string VaultRemovedNoticeKey();
    void VaultRepinOwnerKey(string @fingerprint);
    void VaultRestoreApplyDefaults(string @vaultId);
    RosterReviewFfi[] VaultRosterForReview();
    bool VaultSelfRemovedByRoster();
    void VaultSetAccount(string @vaultId, string @email);
    void VaultSetDefaultGrant(string @email, string @level);
    void VaultSetDefaultGrantSigned(string @email, string @level, string @password);
    void VaultSetSectionGrant(string @email, string @sectionId, string @level);
    void VaultSetSectionGrantSigned(string @email, string @sectionId, string @level, string @password);
    void VaultSetUserRole(string @email, string @role);
    void VaultSetUserRoleSigned(string @email, string @role, string @password);
    /// <summary>
    /// days is a uint, so a negative age cannot be passed.
    /// </summary>
    StaleDeviceFfi[] VaultStaleDevices(uint @days);
    VaultStats VaultStats(bool @includeDiskUsage);
    string VaultTrustState();
    uint VaultUnsharedChanges();
    UserFfi[] VaultUsers();
}
#pragma warning restore 0105

#pragma warning disable 0105
/// <summary>
/// A registry of vaults keyed by string vault id, with one of them marked active. It also carries
/// the MCP server controls and the per-vault AI and appearance settings.
/// </summary>
internal interface IQuanotroVaults {
    /// <summary>
    /// Nullable, as is Session, so callers must handle null instead of assuming a session exists
    /// for the id.
    /// </summary>
    QuanotroApp? ActiveSession();
    string ActiveVaultId();
    void Adopt(string @vaultId, QuanotroApp @app);
    AiSpaceSettingsFfi AiSpaceSettings(string @vaultId);
    VaultEntryFfi Entry(string @vaultId);
    bool HasCachedPassword(string @vaultId);
    VaultEntryFfi[] List();
    McpActivityFfi[] McpActivity(string @vaultId, uint @limit);
    /// <summary>
    /// The three MCP setup methods below each take a bridgePath and return a string.
    /// </summary>
    string McpClaudeCodeCommand(string @bridgePath);
    McpClientFfi[] McpClients();
    void McpDecideClient(string @id, string @decision);
    bool McpEnabled();
    string McpInstallClaudeDesktop(string @bridgePath);
    string McpInstallCodex(string @bridgePath);
    bool McpIsRunning();
    void McpRemoveClient(string @id);
    /// <summary>
    /// The selection arrives as JSON text alongside a vault id and a document id.
    /// </summary>
    void McpSetFocus(string @vaultId, string @docId, string @selectionJson);
    /// <summary>
    /// Receives the McpListener declared below, whose DailyNoteTitle lets the native side ask the
    /// caller for a title.
    /// </summary>
    void McpStart(McpListener @listener);
    /// <summary>
    /// Path, kind and iosBookmark are plain strings. SetPath takes the same three plus a vault id.
    /// </summary>
    VaultEntryFfi Register(string @path, string @kind, string @iosBookmark, string @name);
    VaultEntryFfi RegisterOpenVault(QuanotroApp @app);
    void Remove(string @vaultId);
    QuanotroApp? Session(string @vaultId);
    void SetActive(string @vaultId);
    void SetAiSpaceSettings(string @vaultId, AiSpaceSettingsFfi @settings);
    void SetAppearance(string @vaultId, string @name, string @icon, string @color);
    void SetMcpEnabled(bool @enabled);
    void SetOrder(string[] @vaultIds);
    void SetPath(string @vaultId, string @path, string @kind, string @iosBookmark);
    void StopAllSync();
    void TouchOpened(string @vaultId);
}
#pragma warning restore 0105
#pragma warning disable 0105
/// <summary>
/// Speech model catalog and downloads, all addressed by string model id. DownloadStart,
/// DownloadProgress and DownloadCancel take the same id, and SpeakerModel returns a single
/// SpeechModelFfi apart from Catalog.
/// </summary>
internal interface ISpeechModels {
    SpeechModelFfi[] Catalog();
    void DeleteModel(string @id);
    void DownloadCancel(string @id);
    SpeechDownloadFfi DownloadProgress(string @id);
    void DownloadStart(string @id);
    string ModelPath(string @id);
    SpeechModelFfi SpeakerModel();
}
#pragma warning restore 0105
#pragma warning disable 0105
/// <summary>
/// One audio session. PushSamples takes float samples, Queued and UnsegmentedSamples report counts
/// as uint and ulong, and WaitIdle takes a millisecond timeout and returns a bool.
/// </summary>
internal interface ISpeechSession {
    void Cancel();
    void Finish();
    void FlushChunk();
    void Hold(bool @held);
    void PushSamples(float[] @samples);
    uint Queued();
    ulong UnsegmentedSamples();
    bool WaitIdle(uint @timeoutMs);
}
#pragma warning restore 0105


/// <summary>
/// Ten import kinds with implicit values 0 through 9 in declaration order. Note comes first, so
/// default(ImportKind) and any unset field read as Note, not Unsupported. Reordering the members
/// changes every number that depends on them.
/// </summary>
internal enum ImportKind {
    
    Note,
    Jwpub,
    Pptx,
    Markdown,
    Enex,
    Html,
    Epub,
    Notion,
    Folder,
    /// <summary>
    /// Last member, value 9.
    /// </summary>
    Unsupported
}


#pragma warning disable 0105
/// <summary>
/// Callback shape passed to IQuanotroVaults.McpStart. DailyNoteTitle is its only member that
/// returns a value: given a vault id and a date string the name marks as ISO, it hands back a
/// title.
/// </summary>
internal interface McpListener {
    void VaultChanged(string @vaultId);
    void ApprovalRequested();
    string DailyNoteTitle(string @vaultId, string @isoDate);
}
#pragma warning restore 0105

#pragma warning disable 0105
/// <summary>
/// Transcription callbacks, all returning void. OnSpeakers delivers SpeakerChangeFfi records and
/// OnPending a uint count.
/// </summary>
internal interface SpeechListener {
    void OnState(string @state);
    /// <summary>
    /// Start and end are ulong milliseconds. speaker is a nullable uint, so a sentence can arrive
    /// with no speaker index.
    /// </summary>
    void OnSentence(string @text, ulong @startMs, ulong @endMs, uint? @speaker);
    void OnSpeakers(SpeakerChangeFfi[] @changes);
    void OnPending(uint @count);
    void OnError(string @message);
    void OnFinished();
}
#pragma warning restore 0105

#pragma warning disable 0105
/// <summary>
/// Callback shape passed to IQuanotroApp.SyncStart. All four methods return void, and Status
/// receives a plain string.
/// </summary>
internal interface SyncListener {
    void VaultChanged();
    void Status(string @s);
    void JoinRequested();
    void PresenceChanged();
}
#pragma warning restore 0105
