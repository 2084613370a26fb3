/*
 * Holds a native vault-registry handle and forwards each vault, session, AI-settings and
 * tool-server operation to a matching native export. Every public method runs through
 * CallWithPointer, which counts the call in, hands the native function a freshly cloned handle,
 * and counts the call out, so a concurrent Destroy cannot free the handle in the middle of a call.
 * Strings, booleans, arrays and records cross the boundary through FfiConverter instances: Lower
 * turns managed values into native form and Lift turns results back. Calls made with
 * RustCallWithError pass the QuanotroError converter, while the rest use plain RustCall with no
 * error converter.
 */
#pragma warning disable 105
using System;
using System.Runtime.CompilerServices;
using System.Threading;
#pragma warning restore 105
namespace uniffi.quanotro_ffi;

/// <summary>
/// Lifetime is tracked by two fields: _wasDestroyed makes the release of the owning reference
/// happen at most once, and _callCounter counts that reference plus every call in progress, so the
/// native free runs only when the counter reaches zero.
/// </summary>
class QuanotroVaults: IDisposable, IQuanotroVaults {
    /// <summary>
    /// Raw native handle taken over in the constructor; afterwards it is only read, either to clone
    /// it for a call or to free it.
    /// </summary>
    protected IntPtr pointer;
    /// <summary>
    /// Stays 0 until the first Destroy flips it to 1 with a compare-exchange, and stays 1 from then
    /// on.
    /// </summary>
    int _wasDestroyed = 0;
    /// <summary>
    /// Starts at 1 for the reference this object owns. Example: the counter is 1, a call starts
    /// (2), another thread calls Dispose (1, no free), then the call finishes (0) and the handle is
    /// freed at that point.
    /// </summary>
    long _callCounter = 1;

    /// <summary>
    /// Stores the pointer without cloning it; the counter's initial 1 stands for this reference,
    /// and the object frees it once the count reaches zero.
    /// </summary>
    public QuanotroVaults(IntPtr pointer) {
        this.pointer = pointer;
    }

    /// <summary>
    /// Finalizer path for objects that were never disposed; Destroy's guard makes it a no-op if
    /// Dispose already ran.
    /// </summary>
    ~QuanotroVaults() {
        Destroy();
    }

    /// <summary>
    /// Releases the native handle through the native free export; it is called only when Destroy or
    /// DecrementCallCounter brings the counter to zero.
    /// </summary>
    protected void FreeRustArcPtr() {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            _UniFFILib.uniffi_quanotro_ffi_fn_free_memostvaults(this.pointer, ref status);
        });
    }

    /// <summary>
    /// Asks the native side for another reference to the same handle; each method call receives
    /// this clone rather than the stored pointer.
    /// </summary>
    protected IntPtr CloneRustArcPtr() {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            return _UniFFILib.uniffi_quanotro_ffi_fn_clone_memostvaults(this.pointer, ref status);
        });
    }

    /// <summary>
    /// Drops the owning reference once. Because of the compare-exchange, only the first caller of
    /// Destroy decrements the counter, whether that caller is Dispose or the finalizer; later calls
    /// do nothing.
    /// </summary>
    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // If no call is in flight, the count goes from 1 to 0 and the handle is freed here;
            // otherwise the last call to finish frees it.
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }
    }

    /// <summary>
    /// Explicit release; suppressing finalization stops the finalizer thread from running Destroy
    /// again later.
    /// </summary>
    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Compare-and-swap loop: it reads the count, checks it, and retries if another thread changed
    /// the value between the read and the swap. As a result, a call can never revive a count that
    /// has already reached zero.
    /// </summary>
    private void IncrementCallCounter() {
        long currentValue;
        do {
            currentValue = Interlocked.Read(ref _callCounter);
            // Zero means the owning reference is gone and the handle is freed or being freed, so
            // the call is refused with ObjectDisposedException.
            if (currentValue == 0)
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            // Guards the + 1 below from wrapping around to a negative value.
            if (currentValue == long.MaxValue)
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
        } while (Interlocked.CompareExchange(ref _callCounter, currentValue + 1, currentValue) != currentValue);
    }

    /// <summary>
    /// Pairs with IncrementCallCounter; when Destroy has already dropped the owning reference, the
    /// last call to finish performs the free.
    /// </summary>
    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Runs a native call with the counter raised for its whole duration. The finally block lowers
    /// the counter even when the action throws, so a failed call never keeps the handle alive.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
            // The clone is taken only after the counter is raised, so the stored pointer cannot be
            // freed before it is cloned.
            action(CloneRustArcPtr());
        }
        finally {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Same as the Action overload but returns the function's result; the counter is lowered after
    /// the result has been computed.
    /// </summary>
    internal T CallWithPointer<T>(Func<IntPtr, T> func) {
        IncrementCallCounter();
        try {
            return func(CloneRustArcPtr());
        }
        finally {
            DecrementCallCounter();
        }
    }
    /// <summary>
    /// Factory rather than constructor: it lowers the config directory string, calls the native
    /// constructor with the QuanotroError converter, and lifts the returned handle into a new
    /// QuanotroVaults whose counter starts at 1.
    /// </summary>
    public static QuanotroVaults New(string configDir) {
        return FfiConverterTypeQuanotroVaults.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_constructor_memostvaults_new(
        FfiConverterString.INSTANCE.Lower(configDir), ref _status)));
}
    

    /// <summary>
    /// Takes no vault id and returns a QuanotroApp lifted from the native result; failures come
    /// through the QuanotroError converter.
    /// </summary>
    public QuanotroApp ActiveSession() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterTypeQuanotroApp.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_active_session(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// Lifted with the optional-string converter, the same one used for nullable parameters, so the
    /// result can be null even though the declared type is a non-nullable string.
    /// </summary>
    public string ActiveVaultId() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_active_vault_id(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// Passes both the vault id and a lowered QuanotroApp to the native adopt export; failures go
    /// through QuanotroError.
    /// </summary>
    public void Adopt(string vaultId, QuanotroApp app) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_adopt(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterTypeQuanotroApp.INSTANCE.Lower(app), ref _status))
    );
    }
    /// <summary>
    /// Uses plain RustCall, so no QuanotroError converter is passed for this lookup; the result is
    /// lifted into an AiSpaceSettingsFfi record.
    /// </summary>
    public AiSpaceSettingsFfi AiSpaceSettings(string vaultId) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterTypeAiSpaceSettingsFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_ai_space_settings(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status)))
    );
    }
    /// <summary>
    /// Lifted through the optional VaultEntryFfi converter, so the result may be null although the
    /// return type does not say so.
    /// </summary>
    public VaultEntryFfi Entry(string vaultId) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterOptionalTypeVaultEntryFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_entry(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status)))
    );
    }
    /// <summary>
    /// Boolean lookup by vault id; no error converter is passed.
    /// </summary>
    public bool HasCachedPassword(string vaultId) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_has_cached_password(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status)))
    );
    }
    /// <summary>
    /// Returns the whole registry as an array lifted from a native sequence, in the order the
    /// native side returns it.
    /// </summary>
    public VaultEntryFfi[] List() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterSequenceTypeVaultEntryFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_list(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// The limit crosses the boundary as an unsigned 32-bit value, so callers cannot pass a
    /// negative count.
    /// </summary>
    public McpActivityFfi[] McpActivity(string vaultId, uint limit) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterSequenceTypeMcpActivityFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_activity(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterUInt32.INSTANCE.Lower(limit), ref _status)))
    );
    }
    /// <summary>
    /// Takes a bridge path and returns the string the native side builds from it; uses plain
    /// RustCall.
    /// </summary>
    public string McpClaudeCodeCommand(string bridgePath) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_claude_code_command(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)))
    );
    }
    /// <summary>
    /// Returns every known tool-server client as an array; unlike McpActivity, it takes no vault
    /// id.
    /// </summary>
    public McpClientFfi[] McpClients() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterSequenceTypeMcpClientFfi.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_clients(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// Both the client id and the decision are passed as free-form strings; nothing here checks the
    /// decision's value before it reaches native code.
    /// </summary>
    public void McpDecideClient(string id, string decision) {
            this.CallWithPointer(thisPtr =>
                
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_decide_client(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(id), 
        FfiConverterString.INSTANCE.Lower(decision), ref _status))
    );
    }
    /// <summary>
    /// Argument-free boolean query with its own export, separate from McpIsRunning.
    /// </summary>
    public bool McpEnabled() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_enabled(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// Returns a string from the native installer and routes failures through the QuanotroError
    /// converter, unlike McpClaudeCodeCommand.
    /// </summary>
    public string McpInstallClaudeDesktop(string bridgePath) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_claude_desktop(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)))
    );
    }
    /// <summary>
    /// Same shape as McpInstallClaudeDesktop, but calls the Codex install export.
    /// </summary>
    public string McpInstallCodex(string bridgePath) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_codex(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)))
    );
    }
    /// <summary>
    /// Argument-free boolean query with no error converter.
    /// </summary>
    public bool McpIsRunning() {
            return this.CallWithPointer(thisPtr =>
                FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_is_running(
        thisPtr, ref _status)))
    );
    }
    /// <summary>
    /// Removes a client by id with plain RustCall, so no QuanotroError converter is passed.
    /// </summary>
    public void McpRemoveClient(string id) {
            this.CallWithPointer(thisPtr =>
                
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_remove_client(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(id), ref _status))
    );
    }
    /// <summary>
    /// docId and selectionJson are nullable and lowered as optional strings; the selection is
    /// passed on as a JSON string without any parsing here.
    /// </summary>
    public void McpSetFocus(string vaultId, string? docId, string? selectionJson) {
            this.CallWithPointer(thisPtr =>
                
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_set_focus(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterOptionalString.INSTANCE.Lower(docId), 
        FfiConverterOptionalString.INSTANCE.Lower(selectionJson), ref _status))
    );
    }
    /// <summary>
    /// Lowers the McpListener callback object and passes it with the handle to the native start
    /// export; failures go through the QuanotroError converter.
    /// </summary>
    public void McpStart(McpListener listener) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_start(
        thisPtr, 
        FfiConverterTypeMcpListener.INSTANCE.Lower(listener), ref _status))
    );
    }
    /// <summary>
    /// iosBookmark is the only optional argument, while path, kind and name are required strings.
    /// Returns the VaultEntryFfi produced by the native side.
    /// </summary>
    public VaultEntryFfi Register(string path, string kind, string? iosBookmark, string name) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterTypeVaultEntryFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_register(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(path), 
        FfiConverterString.INSTANCE.Lower(kind), 
        FfiConverterOptionalString.INSTANCE.Lower(iosBookmark), 
        FfiConverterString.INSTANCE.Lower(name), ref _status)))
    );
    }
    /// <summary>
    /// Registers from an already open QuanotroApp instead of a path, and returns the resulting
    /// VaultEntryFfi.
    /// </summary>
    public VaultEntryFfi RegisterOpenVault(QuanotroApp app) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterTypeVaultEntryFfi.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_register_open_vault(
        thisPtr, 
        FfiConverterTypeQuanotroApp.INSTANCE.Lower(app), ref _status)))
    );
    }
    /// <summary>
    /// Removal by vault id, with failures reported through QuanotroError.
    /// </summary>
    public void Remove(string vaultId) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_remove(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status))
    );
    }
    /// <summary>
    /// Unlike ActiveSession, this selects the session by an explicit vault id.
    /// </summary>
    public QuanotroApp Session(string vaultId) {
            return this.CallWithPointer(thisPtr =>
                FfiConverterTypeQuanotroApp.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_session(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status)))
    );
    }
    /// <summary>
    /// Takes a single vault id; failures are reported through QuanotroError.
    /// </summary>
    public void SetActive(string vaultId) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_active(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status))
    );
    }
    /// <summary>
    /// Lowers the full AiSpaceSettingsFfi record, the same type that AiSpaceSettings returns,
    /// together with the vault id.
    /// </summary>
    public void SetAiSpaceSettings(string vaultId, AiSpaceSettingsFfi settings) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_ai_space_settings(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterTypeAiSpaceSettingsFfi.INSTANCE.Lower(settings), ref _status))
    );
    }
    /// <summary>
    /// name, icon and color are each optional and lowered separately, so a caller can pass null for
    /// any of them; the C# side supplies no defaults.
    /// </summary>
    public void SetAppearance(string vaultId, string? name, string? icon, string? color) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_appearance(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterOptionalString.INSTANCE.Lower(name), 
        FfiConverterOptionalString.INSTANCE.Lower(icon), 
        FfiConverterOptionalString.INSTANCE.Lower(color), ref _status))
    );
    }
    /// <summary>
    /// Boolean setter; unlike McpEnabled, it reports failures through QuanotroError.
    /// </summary>
    public void SetMcpEnabled(bool enabled) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_mcp_enabled(
        thisPtr, 
        FfiConverterBoolean.INSTANCE.Lower(enabled), ref _status))
    );
    }
    /// <summary>
    /// The whole id array is lowered as one string sequence, so the new order is sent in a single
    /// native call.
    /// </summary>
    public void SetOrder(string[] vaultIds) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_order(
        thisPtr, 
        FfiConverterSequenceString.INSTANCE.Lower(vaultIds), ref _status))
    );
    }
    /// <summary>
    /// Same argument shape as Register without the name, plus the id of the existing entry.
    /// </summary>
    public void SetPath(string vaultId, string path, string kind, string? iosBookmark) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_path(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), 
        FfiConverterString.INSTANCE.Lower(path), 
        FfiConverterString.INSTANCE.Lower(kind), 
        FfiConverterOptionalString.INSTANCE.Lower(iosBookmark), ref _status))
    );
    }
    /// <summary>
    /// Takes only the handle and passes no error converter.
    /// </summary>
    public void StopAllSync() {
            this.CallWithPointer(thisPtr =>
                
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_stop_all_sync(
        thisPtr, ref _status))
    );
    }
    /// <summary>
    /// Takes a vault id; failures are reported through QuanotroError.
    /// </summary>
    public void TouchOpened(string vaultId) {
            this.CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError(FfiConverterTypeQuanotroError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_touch_opened(
        thisPtr, 
        FfiConverterString.INSTANCE.Lower(vaultId), ref _status))
    );
    }
    
}
