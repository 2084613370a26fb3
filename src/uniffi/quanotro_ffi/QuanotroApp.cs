/*
 * Wraps one reference to a native engine object and exposes each engine operation as a C# method
 * through UniFFI. Every method goes through CallWithPointer, which does four things in order: it
 * raises an atomic call counter, hands the native function a freshly cloned handle, lowers the C#
 * arguments with FfiConverter types and lifts the reply back, and then drops the counter in a
 * finally block. The counter starts at 1 for the wrapper's own reference, and Destroy removes that
 * 1 only once. Whichever decrement reaches zero frees the native object, so Dispose can run while
 * calls are still in flight without pulling the handle out from under them. Once the counter is
 * zero, any new call throws ObjectDisposedException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace uniffi.quanotro_ffi {
    internal partial class QuanotroApp: IQuanotroApp, IDisposable {
        /// <summary>
        /// Raw handle to the native object, received from the constructor. The wrapper owns one
        /// reference to it, which FreeRustArcPtr releases. Methods never pass this field to native
        /// code directly; CallWithPointer clones it first, so each call carries its own reference.
        /// </summary>
        protected nint pointer;
        /// <summary>
        /// Flag that moves from 0 to 1 once, through CompareExchange in Destroy. It makes sure the
        /// wrapper's own count of 1 is removed a single time, even when Dispose, the finalizer or
        /// several threads all call Destroy.
        /// </summary>
        private int _wasDestroyed = 0;
        /// <summary>
        /// The value is 1 for the wrapper's own reference plus 1 for each call running through
        /// CallWithPointer. Zero means the native object has been freed, or is being freed, and it
        /// must not be used again. For example, with two calls in flight and Destroy not yet run,
        /// the value is 3.
        /// </summary>
        private long _callCounter = 1L;

        /// <summary>
        /// Takes over the given handle as the wrapper's single owned reference. The constructor
        /// does no cloning or checking, so the caller must not free that handle itself afterwards.
        /// </summary>
        public QuanotroApp(nint pointer) {
            this.pointer = pointer;

        }

        /// <summary>
        /// Opens the app core on the given config directory through the native constructor; a
        /// failure there throws a QuanotroException and no wrapper is made.
        /// </summary>
        public QuanotroApp(string configDir) :
            this(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostapp_new(FfiConverterString.INSTANCE.Lower(configDir), ref _status)
            )) {
        }

        /// <summary>
        /// Runs only if Dispose was never called. It removes the wrapper's own count through
        /// Destroy, so the native object is still released when the wrapper is collected. A call in
        /// flight keeps this instance reachable through its lambda, so the finalizer cannot run in
        /// the middle of one.
        /// </summary>
        ~QuanotroApp() {
            Destroy();
        }

        /// <summary>
        /// Releases the native reference held in pointer. It is reached only from Destroy or
        /// DecrementCallCounter, and only when the counter has just reached zero, so it runs at
        /// most once per wrapper.
        /// </summary>
        protected void FreeRustArcPtr() {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
                _UniFFILib.uniffi_quanotro_ffi_fn_free_memostapp(this.pointer, ref status);
            });
        }

        /// <summary>
        /// Asks the native side for a second reference to the same object and returns it as a new
        /// handle. CallWithPointer passes this clone, not pointer itself, to each method, so the
        /// owned reference stays with the wrapper.
        /// </summary>
        protected nint CloneRustArcPtr() {
            return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
                return _UniFFILib.uniffi_quanotro_ffi_fn_clone_memostapp(this.pointer, ref status);
            });
        }

        public void Destroy()
        {
            // Only the first caller to switch the flag from 0 to 1 gets inside. A repeated
            // Destroy, for example a finalizer running after an explicit Destroy, finds 1 and does
            // nothing, so the counter is never decremented twice for the same reference.
            if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0)
            {
                // This decrement always matches the initial count of 1 given at creation time
                if (Interlocked.Decrement(ref _callCounter) == 0L)
                {
                    // Reached when no call is in flight. If calls are running, the counter stays
                    // above zero here, and the last call's DecrementCallCounter frees the object
                    // instead. For example, the counter goes from 2 (one call) to 1 at Destroy,
                    // then to 0 when that call finishes.
                    FreeRustArcPtr();
                }
            }
        }

        /// <summary>
        /// The intended way to release the native object early. Callers should not use the instance
        /// after this, because the next method call throws ObjectDisposedException once the counter
        /// has reached zero.
        /// </summary>
        public void Dispose()
        {
            Destroy();
            // After an explicit Dispose there is nothing left for the finalizer to do. Skipping it
            // saves the finalizer-queue work; a second Destroy would be harmless anyway because of
            // the flag.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adds one in-flight call using a read-then-compare-exchange loop instead of
        /// Interlocked.Increment. Because the old value is checked before anything is written, the
        /// counter never goes from 0 back to 1, which would revive a freed handle.
        /// </summary>
        private void IncrementCallCounter()
        {
            long initialValue;
            do
            {
                // Interlocked.Read gives an untorn 64-bit value even on 32-bit platforms. The
                // value read here is what the compare-exchange below requires still to be current.
                initialValue = Interlocked.Read(in _callCounter);

                // Zero means Destroy has already removed the last reference and FreeRustArcPtr has
                // run or is about to run. Refusing here stops a clone from being taken of a handle
                // that may already be invalid.
                if (initialValue == 0L)
                {
                    throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
                }
                else if (initialValue == long.MaxValue)
                {
                    // Guards against the add wrapping to a negative count. In practice this needs
                    // about 9.2e18 calls in flight at once.
                    throw new OverflowException($"'{GetType().Name}' call counter would overflow");
                }
            }
            // Make sure the count we've read wasn't changed by another thread,
            // re-attempt increment otherwise
            while (Interlocked.CompareExchange(ref _callCounter, initialValue + 1L, initialValue) != initialValue);
        }

        /// <summary>
        /// Ends one in-flight call. Interlocked.Decrement returns the new value, so exactly one
        /// thread sees the transition to zero, and only that thread frees the native object.
        /// </summary>
        private void DecrementCallCounter()
        {
            // This may be the last reference which will allow us to drop the opaque reference safely.
            if (Interlocked.Decrement(ref _callCounter) == 0L)
            {
                // Taken when Destroy has already run and this was the last running call. Trace:
                // counter 1, a call raises it to 2, Destroy lowers it to 1, and this decrement
                // reaches 0 and frees the object.
                FreeRustArcPtr();
            }
        }

        /// <summary>
        /// Run the provided function, passing it a valid pointer and guaranting
        /// that <c>FreeRustArcPtr()</c> will not be called until it returns.
        /// 
        /// This is useful to avoid a detail of the <c>FreeRustArcPtr()</c> machinery
        /// On the rust side: if there are no other references to the Arc that
        /// <c>pointer</c> points to, then it will be invalidated and must not
        /// be used again after <c>FreeRustArcPtr()</c> is called.
        /// 
        /// Calling through this method ensures that <c>pointer</c> remains
        /// valid until the function returns, as <c>FreeRustArcPtr</c> will not be
        /// called until the function completes.
        /// </summary>
        internal void CallWithPointer(Action<nint> action)
        {
            // Runs before the try block, so if it throws because the object is disposed or the
            // counter would overflow, nothing was added and nothing is subtracted.
            IncrementCallCounter();
            try
            {
                // The clone is taken inside the try block, so a failing clone still reaches the
                // decrement in finally. Argument lowering and the native call both happen inside
                // action, while the counter is raised.
                action(CloneRustArcPtr());
            }
            finally
            {
                DecrementCallCounter();
            }
        }

        /// <summary>
        /// Same protocol as the Action overload, but it returns the delegate's result. Methods that
        /// return values lift the native reply inside func, so the reply is fully converted before
        /// the counter drops and the object can be freed.
        /// </summary>
        internal T CallWithPointer<T>(Func<nint, T> func)
        {
            IncrementCallCounter();
            try
            {
                return func(CloneRustArcPtr());
            }
            finally
            {
                DecrementCallCounter();
            }
        }
    

    /// <summary>
    /// Methods with no result use the Action overload of CallWithPointer. All five strings are
    /// lowered inside the lambda, after the counter is raised. A QuanotroError from the native side
    /// becomes an exception through FfiConverterTypeQuanotroError; that exception is the only failure
    /// signal.
    /// </summary>
    public void AccountAddAsOwner(string email, string ownerPassword, string name, string deviceName, string platform) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_add_as_owner(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterString.INSTANCE.Lower(ownerPassword),
                FfiConverterString.INSTANCE.Lower(name),
                FfiConverterString.INSTANCE.Lower(deviceName),
                FfiConverterString.INSTANCE.Lower(platform),
                ref _status));
    });

    /// <summary>
    /// The whole paths array is lowered as one sequence buffer by
    /// FfiConverterSequenceTypeVaultPathFfi, and the reply is lifted as one array of
    /// VaultBackupStatusFfi. An empty array is lowered like any other; nothing here rejects it.
    /// </summary>
    public VaultBackupStatusFfi[] AccountBackupEligibility(string email, VaultPathFfi[] paths) {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeVaultBackupStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_eligibility(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
                ref _status)));
        });
    }

    /// <summary>
    /// Uses RustCall without the QuanotroError converter, so this query declares no domain error. The
    /// native return value is turned into a C# bool by FfiConverterBoolean.
    /// </summary>
    public bool AccountBackupEnabled(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_enabled(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    /// <summary>
    /// Also a plain RustCall with no QuanotroError conversion. Both strings are lowered and nothing
    /// is returned, so the caller gets no information back beyond the absence of an exception.
    /// </summary>
    public void AccountBackupForget(string email, string vaultId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_forget(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterString.INSTANCE.Lower(vaultId),
                ref _status));
    });

    /// <summary>
    /// The lifted string is passed up without parsing. Whatever format it has comes from the native
    /// side, and the caller must decode it.
    /// </summary>
    public string AccountBackupList(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_list(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers paths the same way as AccountBackupEligibility. The 32-bit unsigned native return is
    /// lifted by FfiConverterUInt32, so it can never be negative here.
    /// </summary>
    public uint AccountBackupPush(string email, VaultPathFfi[] paths) {
            return CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_backup_push(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(paths),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes only the email and returns nothing. A native QuanotroError arrives as an exception and
    /// is the only way a failure shows.
    /// </summary>
    public void AccountClaimHost(string email) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_claim_host(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status));
    });

    /// <summary>
    /// Same single-email, string-result shape as AccountBackupList, with errors converted from
    /// QuanotroError.
    /// </summary>
    public string AccountDeviceStatus(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_device_status(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    public string AccountIapContext(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_iap_context(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    /// <summary>
    /// transactions is lowered as a sequence of strings. Each element crosses unchanged, and an
    /// empty array still makes the native call. The single string returned is lifted without
    /// interpretation.
    /// </summary>
    public string AccountIapSubmit(string email, string[] transactions) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_iap_submit(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterSequenceString.INSTANCE.Lower(transactions),
                ref _status)));
        });
    }

    /// <summary>
    /// This method and the three after it (AccountOrgRefresh, AccountOrgStatus, AccountRefresh)
    /// share one shape: one lowered email, one lifted string, and QuanotroError turned into an
    /// exception. They differ only in which native function they call.
    /// </summary>
    public string AccountOrgPassword(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_password(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    public string AccountOrgRefresh(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_refresh(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    public string AccountOrgStatus(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_org_status(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    public string AccountRefresh(string email) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_refresh(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status)));
        });
    }

    /// <summary>
    /// Has the same shape as AccountClaimHost: one email argument, QuanotroError conversion and no
    /// result.
    /// </summary>
    public void AccountReleaseHost(string email) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_release_host(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status));
    });

    /// <summary>
    /// Takes only the email. Errors are converted, so a failure surfaces as a QuanotroError
    /// exception, not as a return value.
    /// </summary>
    public void AccountRemove(string email) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_remove(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                ref _status));
    });

    /// <summary>
    /// on is lowered with FfiConverterBoolean. This setter uses plain RustCall, so unlike
    /// AccountSetOrgPassword it carries no QuanotroError conversion.
    /// </summary>
    public void AccountSetBackupEnabled(string email, bool on) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_set_backup_enabled(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterBoolean.INSTANCE.Lower(on),
                ref _status));
    });

    /// <summary>
    /// Both strings are lowered with FfiConverterString in the order email, password. Because both
    /// are strings, swapping the arguments would still compile, so callers must keep the order.
    /// </summary>
    public void AccountSetOrgPassword(string email, string password) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_account_set_org_password(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(email),
                FfiConverterString.INSTANCE.Lower(password),
                ref _status));
    });

    /// <summary>
    /// Needs no argument beyond the handle. The JSON text is returned as a plain string, with no
    /// parsing in this wrapper, and RustCall means no QuanotroError is declared.
    /// </summary>
    public string AccountsJson() {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_accounts_json(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// folderId, attachmentId and name are lowered in the native function's parameter order; a null
    /// folderId (the root) crosses as an optional string. The FileMeta record is lifted from the
    /// returned buffer inside CallWithPointer.
    /// </summary>
    public FileMeta AddFolderFile(string? folderId, string attachmentId, string name) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeFileMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_add_folder_file(
                thisPtr,
                FfiConverterOptionalString.INSTANCE.Lower(folderId),
                FfiConverterString.INSTANCE.Lower(attachmentId),
                FfiConverterString.INSTANCE.Lower(name),
                ref _status)));
        });
    }

    /// <summary>
    /// Each call lifts a new Dictionary from the native map with
    /// FfiConverterDictionaryStringString. Callers that look up many strings can keep one result
    /// instead of calling again. RustCall is used, so no QuanotroError is declared.
    /// </summary>
    public Dictionary<string, string> AllStrings() {
            return CallWithPointer(thisPtr => {
            return FfiConverterDictionaryStringString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_all_strings(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// nodesJson is not inspected here; it is lowered as a plain string after docId and
    /// attachmentId. Any rejection of it can reach the caller only as a QuanotroError exception.
    /// </summary>
    public void AppendTranscriptParagraphs(string docId, string attachmentId, string nodesJson) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_append_transcript_paragraphs(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(attachmentId),
                FfiConverterString.INSTANCE.Lower(nodesJson),
                ref _status));
    });

    /// <summary>
    /// A no-argument query over plain RustCall. The unsigned 32-bit result is lifted by
    /// FfiConverterUInt32.
    /// </summary>
    public uint AtRestLegacyCount() {
            return CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_legacy_count(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Returns a lifted string over plain RustCall, with no QuanotroError conversion and no
    /// arguments.
    /// </summary>
    public string AtRestNoticeKey() {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_at_rest_notice_key(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Lifts a whole sequence of AttachmentRec records in one reply. The array is built during the
    /// lift, so its length is whatever the native side wrote.
    /// </summary>
    public AttachmentRec[] AttachmentIndex() {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeAttachmentRec.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_index(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Plain RustCall with one lowered attId. The uint result comes from FfiConverterUInt32, and no
    /// QuanotroError is declared.
    /// </summary>
    public uint AttachmentLiveRefCount(string attId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_live_ref_count(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(attId),
                ref _status)));
        });
    }

    /// <summary>
    /// Same no-argument, sequence-returning shape as AttachmentIndex, here lifting OrphanAttachment
    /// records.
    /// </summary>
    public OrphanAttachment[] AttachmentOrphans() {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeOrphanAttachment.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_orphans(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers one id and lifts a string. A QuanotroError from the native side becomes an exception,
    /// not an empty string.
    /// </summary>
    public string AttachmentPath(string attachmentId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_path(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(attachmentId),
                ref _status)));
        });
    }

    /// <summary>
    /// The bool result and a QuanotroError are separate outcomes: a native error throws, so false is
    /// not used to report a failure.
    /// </summary>
    public bool AttachmentPending(string attachmentId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_pending(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(attachmentId),
                ref _status)));
        });
    }

    /// <summary>
    /// offset is lowered as a 64-bit unsigned value and maxChars as 32-bit. Offsets above
    /// uint.MaxValue (4,294,967,295) therefore fit, while a single request is limited to that many
    /// characters. The AttachmentTextPage record is lifted from the reply.
    /// </summary>
    public AttachmentTextPage AttachmentText(string attId, ulong offset, uint maxChars) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeAttachmentTextPage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_text(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(attId),
                FfiConverterUInt64.INSTANCE.Lower(offset),
                FfiConverterUInt32.INSTANCE.Lower(maxChars),
                ref _status)));
        });
    }

    /// <summary>
    /// The method has the same name as the record it returns. In type positions, such as the return
    /// type of AttachmentTextList below, C# still resolves that name to the type.
    /// </summary>
    public AttachmentTextInfo AttachmentTextInfo(string attId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeAttachmentTextInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_info(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(attId),
                ref _status)));
        });
    }

    /// <summary>
    /// Lifts an array of the same AttachmentTextInfo record that AttachmentTextInfo returns for a
    /// single attId.
    /// </summary>
    public AttachmentTextInfo[] AttachmentTextList() {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeAttachmentTextInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_list(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Plain RustCall with no arguments. Here too the method name matches the lifted record type.
    /// </summary>
    public AttachmentTextProgress AttachmentTextProgress() {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeAttachmentTextProgress.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_progress(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Lifts a string array over plain RustCall, with no arguments and no QuanotroError conversion.
    /// </summary>
    public string[] AvailableLocales() {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_available_locales(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// dest and baseDir are lowered as strings and spaces as a VaultPathFfi sequence. The result,
    /// an error key or null when the destination is fine, is lifted as an optional string.
    /// </summary>
    public string? BackupCheckDestination(string dest, string baseDir, VaultPathFfi[] spaces) {
            return CallWithPointer(thisPtr => {
            return FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_check_destination(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dest),
                FfiConverterString.INSTANCE.Lower(baseDir),
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces),
                ref _status)));
        });
    }

    /// <summary>
    /// The five strings are lowered in the order dest, deviceDir, vaultId, point, password. A
    /// QuanotroError throws, so false is a real answer from the native side, not a failure code.
    /// </summary>
    public bool BackupCheckPointPassword(string dest, string deviceDir, string vaultId, string point, string password) {
            return CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_check_point_password(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dest),
                FfiConverterString.INSTANCE.Lower(deviceDir),
                FfiConverterString.INSTANCE.Lower(vaultId),
                FfiConverterString.INSTANCE.Lower(point),
                FfiConverterString.INSTANCE.Lower(password),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes only vaultId and returns nothing. Only a QuanotroError exception reports failure.
    /// </summary>
    public void BackupNoteLocked(string vaultId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_note_locked(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(vaultId),
                ref _status));
    });

    /// <summary>
    /// Takes the same dest, deviceDir and vaultId that BackupCheckPointPassword and
    /// BackupRestorePoint take before their point argument. It lifts an array of
    /// BackupPointListingFfi.
    /// </summary>
    public BackupPointListingFfi[] BackupPoints(string dest, string deviceDir, string vaultId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeBackupPointListingFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_points(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dest),
                FfiConverterString.INSTANCE.Lower(deviceDir),
                FfiConverterString.INSTANCE.Lower(vaultId),
                ref _status)));
        });
    }

    /// <summary>
    /// Plain RustCall with no arguments. FfiConverterTypeBackupPointFfi is not involved; the reply
    /// is lifted as BackupPrefsFfi.
    /// </summary>
    public BackupPrefsFfi BackupPrefs() {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeBackupPrefsFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_prefs(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Seven strings are lowered by position. Because password and ownerPassword are both strings,
    /// mixing them up compiles cleanly, so arguments must match the parameter names. The
    /// VaultCopySummary record is lifted from the reply.
    /// </summary>
    public VaultCopySummary BackupRestorePoint(string dest, string deviceDir, string vaultId, string point, string password, string ownerPassword, string homeSectionName) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeVaultCopySummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_restore_point(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dest),
                FfiConverterString.INSTANCE.Lower(deviceDir),
                FfiConverterString.INSTANCE.Lower(vaultId),
                FfiConverterString.INSTANCE.Lower(point),
                FfiConverterString.INSTANCE.Lower(password),
                FfiConverterString.INSTANCE.Lower(ownerPassword),
                FfiConverterString.INSTANCE.Lower(homeSectionName),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers deviceLabel, baseDir, the spaces sequence and appVersion in that order, then lifts a
    /// BackupPointFfi record. Errors arrive as QuanotroError exceptions.
    /// </summary>
    public BackupPointFfi BackupRunNow(string deviceLabel, string baseDir, VaultPathFfi[] spaces, string appVersion) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeBackupPointFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_run_now(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(deviceLabel),
                FfiConverterString.INSTANCE.Lower(baseDir),
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces),
                FfiConverterString.INSTANCE.Lower(appVersion),
                ref _status)));
        });
    }

    /// <summary>
    /// retentionDays is lowered as an unsigned 32-bit value, so negative values cannot be passed.
    /// Zero is lowered like any other value, since this wrapper does not check it.
    /// </summary>
    public void BackupSetPrefs(bool enabled, string dest, uint retentionDays, string baseDir, VaultPathFfi[] spaces) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_set_prefs(
                thisPtr,
                FfiConverterBoolean.INSTANCE.Lower(enabled),
                FfiConverterString.INSTANCE.Lower(dest),
                FfiConverterUInt32.INSTANCE.Lower(retentionDays),
                FfiConverterString.INSTANCE.Lower(baseDir),
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces),
                ref _status));
    });

    /// <summary>
    /// Lowers dest and lifts an array of BackupSourceFfi records.
    /// </summary>
    public BackupSourceFfi[] BackupSources(string dest) {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeBackupSourceFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_sources(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dest),
                ref _status)));
        });
    }

    /// <summary>
    /// spaces is the only argument, lowered as one sequence. The statuses come back as one lifted
    /// array.
    /// </summary>
    public BackupSpaceStatusFfi[] BackupStatus(VaultPathFfi[] spaces) {
            return CallWithPointer(thisPtr => {
            return FfiConverterSequenceTypeBackupSpaceStatusFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_backup_status(
                thisPtr,
                FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes no arguments and returns nothing. Errors arrive as QuanotroError exceptions.
    /// </summary>
    public void BootstrapIndexIfNeeded() =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_bootstrap_index_if_needed(
                thisPtr,
                ref _status));
    });

    /// <summary>
    /// Lowers the new owner password alone and returns nothing. A rejection can reach the caller
    /// only as a QuanotroError exception.
    /// </summary>
    public void ChangeOwnerPassword(string newOwnerPassword) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_change_owner_password(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(newOwnerPassword),
                ref _status));
    });

    public void ChangePassword(string old, string @new) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_change_password(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(old),
                FfiConverterString.INSTANCE.Lower(@new),
                ref _status));
    });

    /// <summary>
    /// Lifts a SpaceIntegrityReport record, with errors converted from QuanotroError.
    /// </summary>
    public SpaceIntegrityReport CheckSpaceIntegrity() {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeSpaceIntegrityReport.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_check_space_integrity(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// The uint result is lifted by FfiConverterUInt32, with errors converted from QuanotroError.
    /// </summary>
    public uint CleanUpStrayNoteFiles() {
            return CallWithPointer(thisPtr => {
            return FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_clean_up_stray_note_files(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Plain RustCall with no arguments and no result, so it declares no QuanotroError.
    /// </summary>
    public void ClearLockDiag() =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_clear_lock_diag(
                thisPtr,
                ref _status));
    });

    /// <summary>
    /// sessionId crosses as an unsigned 64-bit value through FfiConverterUInt64. This and the other
    /// Coedit methods take that id rather than a document id.
    /// </summary>
    public void CoeditClose(ulong sessionId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_close(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                ref _status));
    });

    /// <summary>
    /// Lowered in the order sessionId, incomingHash, incomingHlc and snapshot. The byte array goes
    /// through FfiConverterByteArray as one buffer, and no result is returned.
    /// </summary>
    public void CoeditFolded(ulong sessionId, string incomingHash, ulong incomingHlc, byte[] snapshot) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_folded(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterString.INSTANCE.Lower(incomingHash),
                FfiConverterUInt64.INSTANCE.Lower(incomingHlc),
                FfiConverterByteArray.INSTANCE.Lower(snapshot),
                ref _status));
    });

    /// <summary>
    /// sessionIds is lowered as a sequence of unsigned 64-bit values. An empty array is lowered
    /// like any other, and a bool is lifted from the reply.
    /// </summary>
    public bool CoeditHasUncoveredOwnOps(ulong[] sessionIds) {
            return CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_has_uncovered_own_ops(
                thisPtr,
                FfiConverterSequenceUInt64.INSTANCE.Lower(sessionIds),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers one sessionId and lifts an optional string, which is passed up without
    /// interpretation; null when there is nothing to fold.
    /// </summary>
    public string? CoeditNeedsFold(ulong sessionId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_needs_fold(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers the document id, a hash string and an unsigned 64-bit hlc value. Errors arrive as
    /// QuanotroError exceptions.
    /// </summary>
    public void CoeditNoteClaim(string docId, string hash, ulong hlc) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_note_claim(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(hash),
                FfiConverterUInt64.INSTANCE.Lower(hlc),
                ref _status));
    });

    /// <summary>
    /// The listener is lowered by FfiConverterTypeCoEditListener so that native code can call back
    /// into C#. The CoEditOpenFfi record, or null when the core declines, is lifted after the call
    /// returns, while the counter is still raised.
    /// </summary>
    public CoEditOpenFfi? CoeditOpen(string docId, byte[] schemaFp, CoEditListener listener) {
            return CallWithPointer(thisPtr => {
            return FfiConverterOptionalTypeCoEditOpenFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_open(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterByteArray.INSTANCE.Lower(schemaFp),
                FfiConverterTypeCoEditListener.INSTANCE.Lower(listener),
                ref _status)));
        });
    }

    /// <summary>
    /// updates is an array of byte arrays lowered with FfiConverterSequenceByteArray. Every inner
    /// array crosses in one call.
    /// </summary>
    public void CoeditPushAwareness(ulong sessionId, byte[][] updates) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_push_awareness(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterSequenceByteArray.INSTANCE.Lower(updates),
                ref _status));
    });

    /// <summary>
    /// Has the same shape as CoeditPushAwareness: one sessionId plus a sequence of byte-array
    /// updates, with no result.
    /// </summary>
    public void CoeditPushUpdates(ulong sessionId, byte[][] updates) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_push_updates(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterSequenceByteArray.INSTANCE.Lower(updates),
                ref _status));
    });

    /// <summary>
    /// update and lineage are each lowered as separate byte buffers after sessionId. Errors are
    /// converted from QuanotroError.
    /// </summary>
    public void CoeditSeeded(ulong sessionId, byte[] update, byte[] lineage) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_seeded(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterByteArray.INSTANCE.Lower(update),
                FfiConverterByteArray.INSTANCE.Lower(lineage),
                ref _status));
    });

    /// <summary>
    /// Lowers sessionId, lineage and snapshot in that order; the two byte arrays share a type, so
    /// their order must be kept. No result is returned.
    /// </summary>
    public void CoeditStampOnly(ulong sessionId, byte[] lineage, byte[] snapshot) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_stamp_only(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterByteArray.INSTANCE.Lower(lineage),
                FfiConverterByteArray.INSTANCE.Lower(snapshot),
                ref _status));
    });

    /// <summary>
    /// sv is lowered as bytes, and the reply is lifted as a new byte array by
    /// FfiConverterByteArray.
    /// </summary>
    public byte[] CoeditSync(ulong sessionId, byte[] sv) {
            return CallWithPointer(thisPtr => {
            return FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_coedit_sync(
                thisPtr,
                FfiConverterUInt64.INSTANCE.Lower(sessionId),
                FfiConverterByteArray.INSTANCE.Lower(sv),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes no arguments and returns nothing. Only a QuanotroError exception signals failure.
    /// </summary>
    public void ConvertLateLegacy() =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_convert_late_legacy(
                thisPtr,
                ref _status));
    });

    /// <summary>
    /// dest is another QuanotroApp, lowered by FfiConverterTypeQuanotroApp. Only this instance's call
    /// counter is raised here; the method takes no hold on dest's counter itself.
    /// </summary>
    public VaultCopySummary CopyFolderToVault(string folderId, QuanotroApp dest, string homeSectionName) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeVaultCopySummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_copy_folder_to_vault(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(folderId),
                FfiConverterTypeQuanotroApp.INSTANCE.Lower(dest),
                FfiConverterString.INSTANCE.Lower(homeSectionName),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers title and folderName and lifts a DocMeta record.
    /// </summary>
    public DocMeta CreateDailyNote(string title, string folderName) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_daily_note(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(title),
                FfiConverterString.INSTANCE.Lower(folderName),
                ref _status)));
        });
    }

    /// <summary>
    /// This method and the creation methods below have the same shape: a few lowered strings, then
    /// a lifted metadata record (DocMeta, FolderMeta or InlineSpreadsheetFfi), with errors
    /// converted from QuanotroError.
    /// </summary>
    public DocMeta CreateDatabase(string? folderId, string name) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_database(
                thisPtr,
                FfiConverterOptionalString.INSTANCE.Lower(folderId),
                FfiConverterString.INSTANCE.Lower(name),
                ref _status)));
        });
    }

    public DocMeta CreateDocument(string? folderId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_document(
                thisPtr,
                FfiConverterOptionalString.INSTANCE.Lower(folderId),
                ref _status)));
        });
    }

    /// <summary>
    /// The arguments are lowered in the order name, then parentId, and a FolderMeta record is
    /// lifted.
    /// </summary>
    public FolderMeta CreateFolder(string name, string? parentId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_folder(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(name),
                FfiConverterOptionalString.INSTANCE.Lower(parentId),
                ref _status)));
        });
    }

    public DocMeta CreateInlineDatabase(string hostDocId, string name) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_database(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(hostDocId),
                FfiConverterString.INSTANCE.Lower(name),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes three strings and lifts InlineSpreadsheetFfi instead of DocMeta, unlike
    /// CreateSpreadsheet.
    /// </summary>
    public InlineSpreadsheetFfi CreateInlineSpreadsheet(string hostDocId, string name, string sheetName) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeInlineSpreadsheetFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_inline_spreadsheet(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(hostDocId),
                FfiConverterString.INSTANCE.Lower(name),
                FfiConverterString.INSTANCE.Lower(sheetName),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers path, password and phrase in that order and returns nothing. Failure arrives only as
    /// a QuanotroError exception.
    /// </summary>
    public void CreateJoiningVault(string path, string password, string phrase) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_joining_vault(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(path),
                FfiConverterString.INSTANCE.Lower(password),
                FfiConverterString.INSTANCE.Lower(phrase),
                ref _status));
    });

    public FolderMeta CreateSection(string name) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_section(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(name),
                ref _status)));
        });
    }

    public DocMeta CreateSpreadsheet(string? folderId, string name, string sheetName) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet(
                thisPtr,
                FfiConverterOptionalString.INSTANCE.Lower(folderId),
                FfiConverterString.INSTANCE.Lower(name),
                FfiConverterString.INSTANCE.Lower(sheetName),
                ref _status)));
        });
    }

    /// <summary>
    /// contentJson is passed through as a plain string and is not parsed here.
    /// </summary>
    public DocMeta CreateSpreadsheetFromBody(string? folderId, string fileName, string contentJson) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet_from_body(
                thisPtr,
                FfiConverterOptionalString.INSTANCE.Lower(folderId),
                FfiConverterString.INSTANCE.Lower(fileName),
                FfiConverterString.INSTANCE.Lower(contentJson),
                ref _status)));
        });
    }

    public DocMeta CreateSubnote(string parentId, string title) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_subnote(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(parentId),
                FfiConverterString.INSTANCE.Lower(title),
                ref _status)));
        });
    }

    /// <summary>
    /// Has the same signature as CreateVaultLocal; the two differ only in which native function
    /// they call.
    /// </summary>
    public void CreateVault(string path, string password) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(path),
                FfiConverterString.INSTANCE.Lower(password),
                ref _status));
    });

    public void CreateVaultLocal(string path, string password) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_create_vault_local(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(path),
                FfiConverterString.INSTANCE.Lower(password),
                ref _status));
    });

    /// <summary>
    /// Plain RustCall with no arguments, returning a lifted string.
    /// </summary>
    public string CurrentLocale() {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_current_locale(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers name and lifts a FolderMeta record.
    /// </summary>
    public FolderMeta DailyFolder(string name) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeFolderMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_daily_folder(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(name),
                ref _status)));
        });
    }

    /// <summary>
    /// Takes no arguments and returns a string without parsing it.
    /// </summary>
    public string DashboardGet() {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_get(
                thisPtr,
                ref _status)));
        });
    }

    /// <summary>
    /// spec is lowered as a string, edges as a sequence of signed 64-bit values and days as a
    /// sequence of strings. DashboardQueryBucket below takes the same three arguments.
    /// </summary>
    public string DashboardQuery(string spec, long[] edges, string[] days) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(spec),
                FfiConverterSequenceInt64.INSTANCE.Lower(edges),
                FfiConverterSequenceString.INSTANCE.Lower(days),
                ref _status)));
        });
    }

    /// <summary>
    /// Same arguments and string result as DashboardQuery, sent to a different native function.
    /// </summary>
    public string DashboardQueryBucket(string spec, long[] edges, string[] days) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query_bucket(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(spec),
                FfiConverterSequenceInt64.INSTANCE.Lower(edges),
                FfiConverterSequenceString.INSTANCE.Lower(days),
                ref _status)));
        });
    }

    public void DashboardSave(string[] widgets, string? @base) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_dashboard_save(
                thisPtr,
                FfiConverterSequenceString.INSTANCE.Lower(widgets),
                FfiConverterOptionalString.INSTANCE.Lower(@base),
                ref _status));
    });

    /// <summary>
    /// Lowers dbId and docId and lifts a bool. A native error throws, so false is a real answer.
    /// </summary>
    public bool DatabaseAdoptNote(string dbId, string docId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_adopt_note(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                FfiConverterString.INSTANCE.Lower(docId),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers dbId and lifts a DocMeta record for the result.
    /// </summary>
    public DocMeta DatabaseCreateRow(string dbId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                ref _status)));
        });
    }

    /// <summary>
    /// Has the argument list of DatabaseCreateRowWithValue, but colId and valueJson may be null (a
    /// blank row at the top); both cross as optional strings.
    /// </summary>
    public DocMeta DatabaseCreateRowAtTop(string dbId, string? colId, string? valueJson) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_at_top(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                FfiConverterOptionalString.INSTANCE.Lower(colId),
                FfiConverterOptionalString.INSTANCE.Lower(valueJson),
                ref _status)));
        });
    }

    public DocMeta DatabaseCreateRowWithValue(string dbId, string colId, string valueJson) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_with_value(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                FfiConverterString.INSTANCE.Lower(colId),
                FfiConverterString.INSTANCE.Lower(valueJson),
                ref _status)));
        });
    }

    public DocMeta DatabaseCreateTemplate(string dbId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_create_template(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers docId and colId. No result is returned, and errors are converted from QuanotroError.
    /// </summary>
    public void DatabaseDeleteColumn(string docId, string colId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_column(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(colId),
                ref _status));
    });

    public void DatabaseDeleteOption(string docId, string colId, string optionId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_option(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(colId),
                FfiConverterString.INSTANCE.Lower(optionId),
                ref _status));
    });

    public void DatabaseDeleteView(string docId, string viewId) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_delete_view(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(viewId),
                ref _status));
    });

    /// <summary>
    /// Lowers rowId only and lifts a DocMeta record.
    /// </summary>
    public DocMeta DatabaseDuplicateRow(string rowId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterTypeDocMeta.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_duplicate_row(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(rowId),
                ref _status)));
        });
    }

    /// <summary>
    /// Lowers docId and viewId and returns a string without parsing it.
    /// </summary>
    public string DatabaseGet(string docId, string viewId) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(viewId),
                ref _status)));
        });
    }

    /// <summary>
    /// limit is lowered by FfiConverterOptionalUInt32: null crosses as an absent value, while 50
    /// crosses as a present 50. Zero is still a present value, not the same as null.
    /// </summary>
    public string DatabaseGetLimited(string docId, string viewId, uint? limit) {
            return CallWithPointer(thisPtr => {
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_get_limited(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterString.INSTANCE.Lower(viewId),
                FfiConverterOptionalUInt32.INSTANCE.Lower(limit),
                ref _status)));
        });
    }

    /// <summary>
    /// ids is lowered as one string sequence in the caller's order. Duplicates and an empty array
    /// are passed on unchecked.
    /// </summary>
    public void DatabaseReorderRows(string dbId, string[] ids) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_rows(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(dbId),
                FfiConverterSequenceString.INSTANCE.Lower(ids),
                ref _status));
    });

    /// <summary>
    /// Has the same shape as DatabaseReorderRows but is keyed by docId: the ids sequence is lowered
    /// as given and nothing is returned.
    /// </summary>
    public void DatabaseReorderViews(string docId, string[] ids) =>
        CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
            _UniFFILib.uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_views(
                thisPtr,
                FfiConverterString.INSTANCE.Lower(docId),
                FfiConverterSequenceString.INSTANCE.Lower(ids),
                ref _status));
    });
}
}
