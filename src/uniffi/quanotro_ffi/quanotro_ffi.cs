/*
 * Lets C# call the native app core by forwarding each interface method to a matching native
 * export. Each method gets the object's native handle through CallWithPointer, converts its
 * arguments into FFI form with the matching converters, and calls the export with a status record
 * passed by reference. The result is then converted back into a C# value. An error reported
 * through that status is raised as an exception by RustCallWithError using the QuanotroError
 * converter, so a failed call returns nothing and converts nothing back. FfiConverterTypeQuanotroApp
 * lets an app object itself cross the boundary as a raw 64-bit handle, which CopyFolderToVault
 * uses to pass a second instance.
 */
using System;

namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp : IQuanotroApp, IDisposable {
        /// <summary>
        /// Both this object and dest must be live instances, because dest is passed as its own
        /// native handle through FfiConverterTypeQuanotroApp.Lower rather than copied. The summary
        /// record is built from the native return value only when the status shows success;
        /// otherwise the QuanotroError converter turns the status into an exception.
        /// </summary>
        VaultCopySummary IQuanotroApp.CopyFolderToVault(String folderId, QuanotroApp dest, String homeSectionName) {
            // The converters run inside the lambda in the order the native export expects: handle,
            // folder id, destination handle, section name, then the status slot. Reordering these
            // would pass arguments to the wrong native parameters, since the export matches them
            // only by position.
            return CallWithPointer(thisPtr => FfiConverterTypeVaultCopySummary.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_copy_folder_to_vault(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(folderId),
                            FfiConverterTypeQuanotroApp.INSTANCE.Lower(dest),
                            FfiConverterString.INSTANCE.Lower(homeSectionName),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Both strings are required here, unlike the creation methods that take a nullable folder
        /// id, so a null title or folder name is handed to the non-optional string converter as is.
        /// </summary>
        DocMeta IQuanotroApp.CreateDailyNote(String title, String folderName) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_daily_note(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(title),
                            FfiConverterString.INSTANCE.Lower(folderName),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// A null folderId goes through the optional string converter, so it crosses as an absent
        /// value rather than an empty string. For example, null is sent as "none" and "abc" is sent
        /// as "some abc".
        /// </summary>
        DocMeta IQuanotroApp.CreateDatabase(String? folderId, String name) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_database(
                            thisPtr,
                            FfiConverterOptionalString.INSTANCE.Lower(folderId),
                            FfiConverterString.INSTANCE.Lower(name),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Takes only the optional folder id. Everything else about the new document comes from the
        /// native side and returns in the DocMeta.
        /// </summary>
        DocMeta IQuanotroApp.CreateDocument(String? folderId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_document(
                            thisPtr,
                            FfiConverterOptionalString.INSTANCE.Lower(folderId),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// The parameter order here is name first, then optional parent, which is the reverse of
        /// CreateDatabase and CreateSpreadsheet. Callers using positional arguments must keep that
        /// order. A null parentId crosses as an absent value.
        /// </summary>
        FolderMeta IQuanotroApp.CreateFolder(String name, String? parentId) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_folder(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(name),
                            FfiConverterOptionalString.INSTANCE.Lower(parentId),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// The host document is named by a required id, not an optional folder. This differs from
        /// CreateDatabase, where a missing location is allowed.
        /// </summary>
        DocMeta IQuanotroApp.CreateInlineDatabase(String hostDocId, String name) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_database(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(hostDocId),
                            FfiConverterString.INSTANCE.Lower(name),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// This is the only creation method that returns InlineSpreadsheetFfi instead of DocMeta.
        /// It is converted with its own converter, and all three strings are required.
        /// </summary>
        InlineSpreadsheetFfi IQuanotroApp.CreateInlineSpreadsheet(String hostDocId, String name, String sheetName) {
            return CallWithPointer(thisPtr => FfiConverterTypeInlineSpreadsheetFfi.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_spreadsheet(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(hostDocId),
                            FfiConverterString.INSTANCE.Lower(name),
                            FfiConverterString.INSTANCE.Lower(sheetName),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// This method has no return value, so success shows only as the absence of an exception.
        /// The lambda's result is discarded. The password and phrase are passed as ordinary strings
        /// through the same converter as the path.
        /// </summary>
        void IQuanotroApp.CreateJoiningVault(String path, String password, String phrase) {
            CallWithPointer(thisPtr => {
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_joining_vault(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(path),
                        FfiConverterString.INSTANCE.Lower(password),
                        FfiConverterString.INSTANCE.Lower(phrase),
                        ref _status
                    )
                );
            });
        }

        /// <summary>
        /// Takes only a name and no parent id, so any placement of the section is decided by the
        /// native side. The new folder's data comes back as FolderMeta.
        /// </summary>
        FolderMeta IQuanotroApp.CreateSection(String name) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_section(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(name),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Same shape as CreateDatabase plus a sheet name. The three strings are sent in declared
        /// order after the handle, and a null folderId crosses as absent.
        /// </summary>
        DocMeta IQuanotroApp.CreateSpreadsheet(String? folderId, String name, String sheetName) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet(
                            thisPtr,
                            FfiConverterOptionalString.INSTANCE.Lower(folderId),
                            FfiConverterString.INSTANCE.Lower(name),
                            FfiConverterString.INSTANCE.Lower(sheetName),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// contentJson is sent as a plain string. No parsing or validation happens in this binding,
        /// so malformed JSON can only be rejected by the native side through the error status.
        /// </summary>
        DocMeta IQuanotroApp.CreateSpreadsheetFromBody(String? folderId, String fileName, String contentJson) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet_from_body(
                            thisPtr,
                            FfiConverterOptionalString.INSTANCE.Lower(folderId),
                            FfiConverterString.INSTANCE.Lower(fileName),
                            FfiConverterString.INSTANCE.Lower(contentJson),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// parentId is required and is a document id, not a folder id. This separates it from the
        /// methods that take an optional folder.
        /// </summary>
        DocMeta IQuanotroApp.CreateSubnote(String parentId, String title) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_subnote(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(parentId),
                            FfiConverterString.INSTANCE.Lower(title),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Takes a path and password and returns nothing. Any failure reaches the caller only as
        /// the exception raised from the error status.
        /// </summary>
        void IQuanotroApp.CreateVault(String path, String password) {
            CallWithPointer(thisPtr => {
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(path),
                        FfiConverterString.INSTANCE.Lower(password),
                        ref _status
                    )
                );
            });
        }

        /// <summary>
        /// Has the same arguments and shape as CreateVault but calls a separate native export. The
        /// two methods cannot be swapped by changing arguments alone.
        /// </summary>
        void IQuanotroApp.CreateVaultLocal(String path, String password) {
            CallWithPointer(thisPtr => {
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault_local(
                        thisPtr,
                        FfiConverterString.INSTANCE.Lower(path),
                        FfiConverterString.INSTANCE.Lower(password),
                        ref _status
                    )
                );
            });
        }

        /// <summary>
        /// Takes no arguments besides the handle. The returned string is converted from the native
        /// buffer, and even this read can throw, since it goes through RustCallWithError.
        /// </summary>
        string IQuanotroApp.CurrentLocale() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_current_locale(
                            thisPtr,
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Takes a name and returns a FolderMeta, using the same lowering and conversion path as
        /// CreateSection but calling a different export.
        /// </summary>
        FolderMeta IQuanotroApp.DailyFolder(String name) {
            return CallWithPointer(thisPtr => FfiConverterTypeFolderMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_daily_folder(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(name),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// The dashboard comes back as a single string, and this binding does not interpret it.
        /// Parsing is up to the caller.
        /// </summary>
        string IQuanotroApp.DashboardGet() {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_get(
                            thisPtr,
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// The edges and days arrays are converted separately, as an Int64 sequence and a string
        /// sequence, and sent in that order. No length check between them is made here.
        /// </summary>
        string IQuanotroApp.DashboardQuery(String spec, long[] edges, string[] days) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(spec),
                            FfiConverterSequenceInt64.INSTANCE.Lower(edges),
                            FfiConverterSequenceString.INSTANCE.Lower(days),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Takes the same three arguments in the same order as DashboardQuery but calls a different
        /// export. Only the target export separates the two methods.
        /// </summary>
        string IQuanotroApp.DashboardQueryBucket(String spec, long[] edges, string[] days) {
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query_bucket(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(spec),
                            FfiConverterSequenceInt64.INSTANCE.Lower(edges),
                            FfiConverterSequenceString.INSTANCE.Lower(days),
                            ref _status
                        )
                )
            ));
        }

        void IQuanotroApp.DashboardSave(String[] widgets, String? @base) {
            CallWithPointer(thisPtr => {
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_save(
                        thisPtr,
                        FfiConverterSequenceString.INSTANCE.Lower(widgets),
                        FfiConverterOptionalString.INSTANCE.Lower(@base),
                        ref _status
                    )
                );
            });
        }

        /// <summary>
        /// The boolean result is converted with FfiConverterBoolean. When the call fails, an
        /// exception is thrown instead of a false value being returned, so false and failure stay
        /// distinct.
        /// </summary>
        bool IQuanotroApp.DatabaseAdoptNote(String dbId, String docId) {
            return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_adopt_note(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(dbId),
                            FfiConverterString.INSTANCE.Lower(docId),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// Only the database id is sent, so the new row's content and position are left to the
        /// native side. The row comes back as DocMeta.
        /// </summary>
        DocMeta IQuanotroApp.DatabaseCreateRow(String dbId) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(dbId),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// colId and valueJson are both optional and are sent as absent when null. Passing null for
        /// both asks only for a row at the top.
        /// </summary>
        DocMeta IQuanotroApp.DatabaseCreateRowAtTop(String dbId, String? colId, String? valueJson) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_at_top(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(dbId),
                            FfiConverterOptionalString.INSTANCE.Lower(colId),
                            FfiConverterOptionalString.INSTANCE.Lower(valueJson),
                            ref _status
                        )
                )
            ));
        }

        /// <summary>
        /// This is the required-argument version of DatabaseCreateRowAtTop. A column id and a JSON
        /// value must both be given, and they are sent unparsed.
        /// </summary>
        DocMeta IQuanotroApp.DatabaseCreateRowWithValue(String dbId, String colId, String valueJson) {
            return CallWithPointer(thisPtr => FfiConverterTypeDocMeta.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
                    (ref UniffiRustCallStatus _status) =>
                        _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_with_value(
                            thisPtr,
                            FfiConverterString.INSTANCE.Lower(dbId),
                            FfiConverterString.INSTANCE.Lower(colId),
                            FfiConverterString.INSTANCE.Lower(valueJson),
                            ref _status
                        )
                )
            ));
        }

    }



    /// <summary>
    /// Converts between the managed wrapper and its raw native handle, so an app object can be an
    /// argument or be embedded in serialized data.
    /// </summary>
    internal class FfiConverterTypeQuanotroApp : FfiConverter<QuanotroApp, nint> {
        /// <summary>
        /// A single shared, stateless instance that all the methods in this file use.
        /// </summary>
        public static FfiConverterTypeQuanotroApp INSTANCE = new FfiConverterTypeQuanotroApp();
        /// <summary>
        /// Returns the handle taken from inside CallWithPointer, so the pointer is used after the
        /// lambda has returned. The caller must keep value alive for as long as the native side
        /// uses that handle.
        /// </summary>
        public override nint Lower(QuanotroApp value) {
            return value.CallWithPointer((thisPtr) => {
                return thisPtr;
            });
        }

        /// <summary>
        /// Wraps an incoming handle in a new QuanotroApp. Each call makes a separate wrapper, even
        /// for the same handle value.
        /// </summary>
        public override QuanotroApp Lift(nint value) {
            return new QuanotroApp(value);
        }

        /// <summary>
        /// Reads the handle as a signed 64-bit value from the big-endian stream and converts it
        /// through IntPtr, matching the layout used by Write.
        /// </summary>
        public override QuanotroApp Read(BigEndianStream stream) {
            return Lift(new IntPtr(stream.ReadLong()));
        }
        
        /// <summary>
        /// Always reserves 8 bytes, the size of the 64-bit long that Write emits, whatever the
        /// platform pointer size.
        /// </summary>
        public override int AllocationSize(QuanotroApp value) {
            return 8;
        }

        /// <summary>
        /// Lowers to the raw handle and writes it as a big-endian long. For example, a handle of
        /// 4096 is written as eight bytes with the low byte last, and Read converts them back to
        /// 4096.
        /// </summary>
        public override void Write(QuanotroApp value, BigEndianStream stream) {
            stream.WriteLong(Lower(value).ToInt64());
        }
    }
}
