/*
 * Forwards each operation of a QuanotroApp to a native function in _UniFFILib and converts the
 * values that cross that boundary. The two static factories build an instance by lifting what a
 * native constructor returns. Every instance method passes its own handle from GetPointer() as the
 * first native argument. Each method lowers its arguments with a matching FfiConverter, runs the
 * native call inside a _UniffiHelpers wrapper that takes a UniffiRustCallStatus by reference, and
 * lifts the result (a RustBuffer, or a plain uint or bool) back into a C# type. This part of the
 * class declares no fields, so any call order is enforced only on the native side.
 */
using System;
using System.Runtime.CompilerServices;
using uniffi.quanotro_ffi;



namespace uniffi.quanotro_ffi;

partial class QuanotroApp: IQuanotroApp, IDisposable {

    /// <summary>
    /// Builds an instance from a single directory string: it is lowered, handed to the native
    /// constructor together with the status, and the result is lifted into a QuanotroApp.
    /// </summary>
    public static QuanotroApp New(string configDir)
    {
        // FfiConverterTypeQuanotroError is the error converter here, so a failure reported through
        // the status surfaces as QuanotroException rather than as an object.
        return FfiConverterTypeQuanotroApp.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostapp_new(
        FfiConverterString.INSTANCE.Lower(configDir),
        ref status)
)
);
    }

    /// <summary>
    /// Follows the same construction path as New, with vaultId lowered after configDir. Both are
    /// plain strings, so the compiler would not catch the two arguments being passed in the wrong
    /// order.
    /// </summary>
    public static QuanotroApp ForVault(string configDir, string vaultId)
    {
        // The lifted value goes through the same FfiConverterTypeQuanotroApp as in New, so
        // instances from both factories share one representation.
        return FfiConverterTypeQuanotroApp.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostapp_for_vault(
        FfiConverterString.INSTANCE.Lower(configDir),
        FfiConverterString.INSTANCE.Lower(vaultId),
        ref status)
)
);
    }


    /// <summary>
    /// Sends three required strings after this instance's handle and returns nothing. Success is
    /// known only because no QuanotroException is raised.
    /// </summary>
    public void VaultSetSectionGrant(string email, string sectionId, string level)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant(GetPointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(sectionId),
        FfiConverterString.INSTANCE.Lower(level),
        ref status)
);
    }

    /// <summary>
    /// Takes the same three strings as VaultSetSectionGrant, plus password as a fourth string
    /// lowered last, just before the status.
    /// </summary>
    public void VaultSetSectionGrantSigned(string email, string sectionId, string level, string password)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant_signed(GetPointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(sectionId),
        FfiConverterString.INSTANCE.Lower(level),
        FfiConverterString.INSTANCE.Lower(password),
        ref status)
);
    }

    /// <summary>
    /// folderId is nullable and goes through FfiConverterOptionalString, so null reaches the native
    /// call as an absent value instead of a string. attachmentId and name are required.
    /// </summary>
    public FileMeta AddFolderFile(string? folderId, string attachmentId, string name)
    {
        // The two-type-argument form of RustCallWithError types the native return as a RustBuffer,
        // which FfiConverterTypeFileMeta then reads into a FileMeta. The lifting converter has to
        // match the layout the native side wrote.
        return FfiConverterTypeFileMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_add_folder_file(GetPointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        FfiConverterString.INSTANCE.Lower(name),
        ref status)
)
);
    }

    /// <summary>
    /// Sends email and role, both as plain strings, with no return value.
    /// </summary>
    public void VaultSetUserRole(string email, string role)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role(GetPointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(role),
        ref status)
);
    }

    /// <summary>
    /// Takes the same arguments as VaultSetUserRole, plus password lowered as the last string.
    /// </summary>
    public void VaultSetUserRoleSigned(string email, string role, string password)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role_signed(GetPointer(),
        FfiConverterString.INSTANCE.Lower(email),
        FfiConverterString.INSTANCE.Lower(role),
        FfiConverterString.INSTANCE.Lower(password),
        ref status)
);
    }

    /// <summary>
    /// days is a uint lowered by FfiConverterUInt32, so negative counts cannot be expressed. For
    /// example, 30 is sent unchanged as 30.
    /// </summary>
    public StaleDeviceFfi[] VaultStaleDevices(uint days)
    {
        // Uses RustCall with no error converter, unlike most methods here, so no QuanotroException
        // mapping is supplied for this call. The returned buffer is lifted as a StaleDeviceFfi
        // array.
        return FfiConverterSequenceTypeStaleDeviceFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stale_devices(GetPointer(),
        FfiConverterUInt32.INSTANCE.Lower(days),
        ref status)
)
);
    }

    /// <summary>
    /// includeDiskUsage is lowered by FfiConverterBoolean into the native boolean form. The result
    /// comes back in a buffer read by FfiConverterTypeVaultStats.
    /// </summary>
    public VaultStats VaultStats(bool includeDiskUsage)
    {
        return FfiConverterTypeVaultStats.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_stats(GetPointer(),
        FfiConverterBoolean.INSTANCE.Lower(includeDiskUsage),
        ref status)
)
);
    }

    /// <summary>
    /// Takes no arguments beyond the handle and lifts a TrustState from the returned buffer.
    /// </summary>
    public TrustState VaultTrustState()
    {
        return FfiConverterTypeTrustState.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_trust_state(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// The native function returns a uint directly rather than a buffer. RustCallWithError is typed
    /// with uint, and FfiConverterUInt32 lifts it.
    /// </summary>
    public uint VaultUnsharedChanges()
    {
        return FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<uint, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_unshared_changes(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// The whole user list arrives in one RustBuffer and is lifted in a single step into a
    /// UserEntry array.
    /// </summary>
    public UserEntry[] VaultUsers()
    {
        return FfiConverterSequenceTypeUserEntry.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_vault_users(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// Lifts a string array from one buffer through FfiConverterSequenceString.
    /// </summary>
    public string[] AllStrings()
    {
        return FfiConverterSequenceString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_all_strings(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// nodesJson is passed as an ordinary string and is not parsed on the C# side. Malformed text
    /// can only show up as an error from the native call, mapped to QuanotroException.
    /// </summary>
    public void AppendTranscriptParagraphs(string docId, string attachmentId, string nodesJson)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_append_transcript_paragraphs(GetPointer(),
        FfiConverterString.INSTANCE.Lower(docId),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        FfiConverterString.INSTANCE.Lower(nodesJson),
        ref status)
);
    }

    /// <summary>
    /// Returns a count as a uint, lifted the same way as VaultUnsharedChanges.
    /// </summary>
    public uint AtRestLegacyCount()
    {
        return FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<uint, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_legacy_count(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// Lifts a single string from the returned buffer and takes no arguments beyond the handle.
    /// </summary>
    public string AtRestNoticeKey()
    {
        return FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_notice_key(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// The result is one string, not a collection, so any structure inside it is left for the
    /// caller to interpret.
    /// </summary>
    public string AttachmentIndex()
    {
        return FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_index(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// attId is the only argument, and the result comes back as a uint rather than a buffer.
    /// </summary>
    public uint AttachmentLiveRefCount(string attId)
    {
        return FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<uint, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_live_ref_count(GetPointer(),
        FfiConverterString.INSTANCE.Lower(attId),
        ref status)
)
);
    }

    /// <summary>
    /// Returns a single string, lifted from a buffer like AttachmentIndex.
    /// </summary>
    public string AttachmentOrphans()
    {
        return FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_orphans(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// attachmentId is required and lowered as a plain string. The string result is lifted from a
    /// buffer.
    /// </summary>
    public string AttachmentPath(string attachmentId)
    {
        return FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_path(GetPointer(),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        ref status)
)
);
    }

    /// <summary>
    /// Like VaultStaleDevices, this uses RustCall without an error converter. The native boolean is
    /// lifted by FfiConverterBoolean.
    /// </summary>
    public bool AttachmentPending(string attachmentId)
    {
        return FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_pending(GetPointer(),
        FfiConverterString.INSTANCE.Lower(attachmentId),
        ref status)
)
);
    }

    /// <summary>
    /// Returns one string rather than a string array, unlike AllStrings.
    /// </summary>
    public string AvailableLocales()
    {
        return FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_available_locales(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// Takes no arguments and returns nothing, so the only observable outcome is either a normal
    /// return or a QuanotroException.
    /// </summary>
    public void BootstrapIndexIfNeeded()
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_bootstrap_index_if_needed(GetPointer(),
        ref status)
);
    }

    /// <summary>
    /// Takes only the new password, unlike ChangePassword, which also sends the old one.
    /// </summary>
    public void ChangeOwnerPassword(string newOwnerPassword)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_change_owner_password(GetPointer(),
        FfiConverterString.INSTANCE.Lower(newOwnerPassword),
        ref status)
);
    }

    public void ChangePassword(string old, string @new)
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_change_password(GetPointer(),
        FfiConverterString.INSTANCE.Lower(old),
        FfiConverterString.INSTANCE.Lower(@new),
        ref status)
);
    }

    /// <summary>
    /// Lifts a SpaceIntegrityFinding array from the buffer. An empty array is a valid result and is
    /// distinct from an exception.
    /// </summary>
    public SpaceIntegrityFinding[] CheckSpaceIntegrity()
    {
        return FfiConverterSequenceTypeSpaceIntegrityFinding.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_check_space_integrity(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// Returns the native uint through FfiConverterUInt32 and takes only the handle.
    /// </summary>
    public uint CleanUpStrayNoteFiles()
    {
        return FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<uint, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_clean_up_stray_note_files(GetPointer(),
        ref status)
)
);
    }

    /// <summary>
    /// Takes no arguments and returns nothing. Errors arrive as QuanotroException.
    /// </summary>
    public void ClearLockDiag()
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_clear_lock_diag(GetPointer(),
        ref status)
);
    }

    /// <summary>
    /// Like ClearLockDiag, it passes only the handle and returns nothing.
    /// </summary>
    public void ConvertLateLegacy()
    {
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_convert_late_legacy(GetPointer(),
        ref status)
);
    }

    /// <exception cref="QuanotroException"></exception>
    public VaultCopySummary CopyFolderToVault(string folderId, QuanotroApp dest, string homeSectionName)
    {
        // dest is lowered through FfiConverterTypeQuanotroApp, the converter that lifts the
        // factory results, so a second instance crosses the boundary in the same native call
        // alongside this one's handle.
        return FfiConverterTypeVaultCopySummary.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_copy_folder_to_vault(GetPointer(),
        FfiConverterString.INSTANCE.Lower(folderId),
        FfiConverterTypeQuanotroApp.INSTANCE.Lower(dest),
        FfiConverterString.INSTANCE.Lower(homeSectionName),
        ref status)
)
);
    }

    /// <summary>
    /// Both title and folderName are required strings. Unlike the creators with an optional
    /// folderId, this one has no nullable argument.
    /// </summary>
    public DocMeta CreateDailyNote(string title, string folderName)
    {
        // The result is lifted as a DocMeta, the same type returned by the other document creators
        // in this part.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_daily_note(GetPointer(),
        FfiConverterString.INSTANCE.Lower(title),
        FfiConverterString.INSTANCE.Lower(folderName),
        ref status)
)
);
    }

    /// <summary>
    /// folderId may be null and is lowered as an optional. name is required and follows it.
    /// </summary>
    public DocMeta CreateDatabase(string? folderId, string name)
    {
        // A DocMeta comes back even though a database is created, matching CreateDocument and
        // CreateSpreadsheet.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_database(GetPointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        FfiConverterString.INSTANCE.Lower(name),
        ref status)
)
);
    }

    /// <summary>
    /// The only argument is an optional folderId, so CreateDocument(null) sends just the handle, an
    /// absent optional and the status.
    /// </summary>
    public DocMeta CreateDocument(string? folderId)
    {
        // Lifts the returned buffer as a DocMeta.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_document(GetPointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        ref status)
)
);
    }

    /// <summary>
    /// The optional parentId comes second here, after the required name, whereas the document
    /// creators put their optional folderId first.
    /// </summary>
    public FolderMeta CreateFolder(string name, string? parentId)
    {
        // Returns a FolderMeta, the same type CreateSection returns.
        return FfiConverterTypeFolderMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_folder(GetPointer(),
        FfiConverterString.INSTANCE.Lower(name),
        FfiConverterOptionalString.INSTANCE.Lower(parentId),
        ref status)
)
);
    }

    /// <summary>
    /// hostDocId is a required string, unlike the optional folderId of CreateDatabase, and name
    /// follows it.
    /// </summary>
    public DocMeta CreateInlineDatabase(string hostDocId, string name)
    {
        // The result is lifted as a DocMeta.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_database(GetPointer(),
        FfiConverterString.INSTANCE.Lower(hostDocId),
        FfiConverterString.INSTANCE.Lower(name),
        ref status)
)
);
    }

    /// <summary>
    /// Takes three required strings and returns an InlineSpreadsheetFfi rather than the DocMeta
    /// that CreateSpreadsheet returns.
    /// </summary>
    public InlineSpreadsheetFfi CreateInlineSpreadsheet(string hostDocId, string name, string sheetName)
    {
        // FfiConverterTypeInlineSpreadsheetFfi reads the returned buffer. It must match the native
        // layout for that type.
        return FfiConverterTypeInlineSpreadsheetFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_spreadsheet(GetPointer(),
        FfiConverterString.INSTANCE.Lower(hostDocId),
        FfiConverterString.INSTANCE.Lower(name),
        FfiConverterString.INSTANCE.Lower(sheetName),
        ref status)
)
);
    }

    /// <exception cref="QuanotroException"></exception>
    public void CreateJoiningVault(string path, string password, string phrase)
    {
            // Lowers path, password and phrase in that order and returns nothing. Failure is
            // reported only through QuanotroException.
            _UniffiHelpers.RustCallWithError<QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_joining_vault(GetPointer(),
        FfiConverterString.INSTANCE.Lower(path),
        FfiConverterString.INSTANCE.Lower(password),
        FfiConverterString.INSTANCE.Lower(phrase),
        ref status)
);
    }

    /// <summary>
    /// Takes a single required name and lifts the result as a FolderMeta.
    /// </summary>
    public FolderMeta CreateSection(string name)
    {
        // Passes the handle, the lowered name and the status, with no optional parent.
        return FfiConverterTypeFolderMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_section(GetPointer(),
        FfiConverterString.INSTANCE.Lower(name),
        ref status)
)
);
    }

    /// <summary>
    /// folderId is optional and goes first. name and sheetName are required and follow in that
    /// order.
    /// </summary>
    public DocMeta CreateSpreadsheet(string? folderId, string name, string sheetName)
    {
        // Lifts a DocMeta, unlike CreateInlineSpreadsheet, which lifts an InlineSpreadsheetFfi.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet(GetPointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        FfiConverterString.INSTANCE.Lower(name),
        FfiConverterString.INSTANCE.Lower(sheetName),
        ref status)
)
);
    }

    /// <summary>
    /// contentJson is sent as a plain string after the optional folderId and the required fileName,
    /// with no validation on the C# side.
    /// </summary>
    public DocMeta CreateVaultDocument(string? folderId, string fileName, string contentJson)
    {
        // The buffer returned by the native call is lifted into a DocMeta, as with the other
        // document creators.
        return FfiConverterTypeDocMeta.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError<RustBuffer, QuanotroException>(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault_document(GetPointer(),
        FfiConverterOptionalString.INSTANCE.Lower(folderId),
        FfiConverterString.INSTANCE.Lower(fileName),
        FfiConverterString.INSTANCE.Lower(contentJson),
        ref status)
)
);
    }
}
