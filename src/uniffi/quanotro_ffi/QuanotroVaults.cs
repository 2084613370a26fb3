/*
 * Wraps a native registry handle so C# can list, register, open, reorder, style and remove spaces,
 * manage per-space AI and semantic-index settings, run the agent-tool gateway and its clients, and
 * create, inspect and restore snapshots. Every public method goes through CallWithPointer, which
 * raises a shared call counter, hands the native function a fresh clone of the stored pointer, and
 * lowers the counter afterwards. Arguments are turned into native form by the FfiConverter Lower
 * calls, and results come back through Lift. The stored pointer is freed once, when Destroy has
 * run and the last in-flight call has finished, so Dispose or the finalizer can race with calls
 * without freeing the handle while a call is using it.
 */
namespace uniffi.quanotro_ffi;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

// An instance of the component. Cheap indices; reads query the DB.
internal partial class QuanotroVaults: IQuanotroVaults, IDisposable {
    /// <summary>
    /// The native handle this object owns. Public methods never receive it directly; they get a
    /// clone from CloneRustArcPtr, and only FreeRustArcPtr releases this one.
    /// </summary>
    protected IntPtr pointer;
    /// <summary>
    /// Holds 0 until the first Destroy flips it to 1 with a compare-exchange, so the owning count
    /// is dropped only once even if both Dispose and the finalizer run.
    /// </summary>
    private int _wasDestroyed;
    /// <summary>
    /// Starts at 1 for the owning reference, which is held until Destroy, and each CallWithPointer
    /// adds 1 while it runs. The handle is freed when this reaches 0, and 0 is final because
    /// IncrementCallCounter refuses to raise the counter from it.
    /// </summary>
    private long _callCounter = 1;

    /// <summary>
    /// Takes ownership of a handle the native side has already produced; the counter's starting
    /// value of 1 stands for that ownership.
    /// </summary>
    public QuanotroVaults(IntPtr pointer) {
        this.pointer = pointer;
        
    }

    /// <summary>
    /// Covers an instance that was never disposed: collecting it runs Destroy, which releases the
    /// handle unless Dispose already did so and suppressed this finalizer.
    /// </summary>
    ~QuanotroVaults() {
        Destroy();
    }

    // NOTE: `FreeRustArcPtr` does not automatically modify `_callCounter` or `_wasDestroyed`,
    // so the caller is responsible for managing those values.
    protected void FreeRustArcPtr() {
        // Reached only when the counter hits 0, either in Destroy or in DecrementCallCounter, so
        // each instance's handle is released once.
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            _UniFFILib.uniffi_quanotro_ffi_fn_free_memostvaults(pointer, ref status);
        });
    }

    protected IntPtr CloneRustArcPtr() {
        // Asks the native side for another reference to the same object; each native method gets
        // this clone, not the stored pointer.
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
        {
            return _UniFFILib.uniffi_quanotro_ffi_fn_clone_memostvaults(pointer, ref _status);
        });
    }

    public void Destroy()
    {
        // Example with no calls in flight: the counter is 1, Destroy lowers it to 0 and frees at
        // once. With one call in flight the counter is 2, Destroy leaves it at 1, and that call's
        // finally block does the free. A second Destroy skips the whole block because the flag is
        // already 1.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }
    }

    public void Dispose()
    {
        Destroy();
        // After Destroy, finalization is suppressed so the collector does not run Destroy a second
        // time; the flag would block a second decrement anyway.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reserves the handle for one call. It reads the value and then compare-exchanges in a loop
    /// instead of using a plain Increment, so it can refuse a counter already at 0 rather than
    /// bring a freed handle back. If another thread changed the value between the read and the
    /// exchange, the loop retries with the new value.
    /// </summary>
    private void IncrementCallCounter() {
        long handle;
        do
        {
            handle = Interlocked.Read(ref _callCounter);
            if (handle == 0)
            {
                throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
            }
            // Stops the count from wrapping past long.MaxValue into a negative number, which would
            // break the reach-zero test that triggers the free.
            if (handle == long.MaxValue)
            {
                throw new OverflowException($"'{GetType().Name}' call counter would overflow");
            }
        } while (Interlocked.CompareExchange(ref _callCounter, handle + 1, handle) != handle);

    }

    /// <summary>
    /// Undoes IncrementCallCounter. Once Destroy has dropped the owning count, the last call to
    /// finish is the one that frees the handle.
    /// </summary>
    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Used by every void method. The counter goes up before cloning, so a concurrent Destroy
    /// cannot free the handle during the clone. It comes down in finally, so an exception from the
    /// clone or from the native call still ends the reservation.
    /// </summary>
    internal void CallWithPointer(Action<IntPtr> action) {
        IncrementCallCounter();
        try {
            action(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Brackets value-returning methods the same way. The result is returned only if both the clone
    /// and the native call succeed, and the counter is lowered either way.
    /// </summary>
    internal T CallWithPointer<T>(Func<IntPtr, T> func) {
        IncrementCallCounter();
        try {
            return func(CloneRustArcPtr());
        } finally {
            DecrementCallCounter();
        }
    }

    // The process-wide active session: a clone of the open Swift/Kotlin app,
    // if any. Null when nothing is open. Also the fallback for a desktop request
    // that names no `vault_id` (one editor window = one session).
    public QuanotroApp? ActiveSession() {
        // Calls that pass FfiConverterTypeQuanotroError to RustCallWithError have a native failure
        // status lifted into that error type and thrown. Calls made with plain RustCall take no
        // such converter. Here a null handle gives null, and any other is lifted into a QuanotroApp.
        return CallWithPointer(ptr =>
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_active_session(
        ptr, ref _status)
) is var handle && handle != IntPtr.Zero ? FfiConverterTypeQuanotroApp.INSTANCE.Lift(handle) : null
)
;
    }

    
    /// <summary>
    /// Lifted through the optional-string converter, so a native None reaches the caller as null.
    /// </summary>
    public string? ActiveVaultId() {
        return CallWithPointer(ptr =>
    FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_active_vault_id(
        ptr, ref _status)
)
)
)
;
    }

    // A native host (iOS) adopts its already-open vault under the same shared
    // index, so a later request for that id reuses the live session instead of
    // registering a duplicate. Idempotent; errors if `vault_id` is unknown.
    public void Adopt(string vaultId, QuanotroApp app) {
        // Lowers both the id and the QuanotroApp handle for the native registry. The call returns
        // nothing, so an unknown id shows up only as a thrown QuanotroError.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_adopt(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId),
        FfiConverterTypeQuanotroApp.INSTANCE.Lower(app), ref _status)
)
);
    }

    // AI-space preferences (prompts / temperature / context limit / model),
    // resolved per space on first read.
    public AiSpaceSettingsFfi AiSpaceSettings(string vaultId) {
        // Uses plain RustCall with a non-optional converter, so the caller always gets a lifted
        // settings record, never null. Write it back with SetAiSpaceSettings.
        return CallWithPointer(ptr =>
    FfiConverterTypeAiSpaceSettingsFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_ai_space_settings(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Takes no arguments and returns the native boolean as is; there is no QuanotroError path for
    /// this check.
    /// </summary>
    public bool CliBinOnPath() {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_cli_bin_on_path(
        ptr, ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Takes no space id and returns an unsigned 32-bit number from the native side. A failure
    /// throws QuanotroError instead of returning a number.
    /// </summary>
    public uint DeleteSemanticIndex() {
        return CallWithPointer(ptr =>
    FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_delete_semantic_index(
        ptr, ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Optional converter and no error converter: when the native side returns None for this id,
    /// the caller gets null rather than an exception.
    /// </summary>
    public VaultEntryFfi? Entry(string vaultId) {
        return CallWithPointer(ptr =>
    FfiConverterOptionalTypeVaultEntryFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_entry(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Looks up one space by id and returns the native boolean. It has no error path, so an unknown
    /// id cannot throw here.
    /// </summary>
    public bool HasCachedPassword(string vaultId) {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_has_cached_password(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
)
)
;
    }

    // Write the agent skill into ~/.claude/CLAUDE.md (idempotent, bounded
    // block); returns the file path. Any registered sandbox dir wins.
    public string InstallAgentSkill() {
        // Returns the path string produced by the native call; failures throw QuanotroError instead.
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_install_agent_skill(
        ptr, ref _status)
)
)
)
;
    }

    // Install or repair the `quanotro` CLI symlink from a host-supplied helper.
    // Returns the resulting path on `$PATH`. Owned by `quanotro-core` so every host
    // (macOS Keychain today, portable tomorrow) shares the conflict-handling rules.
    public string InstallCliSymlink(string helperPath) {
        // Passes helperPath to the native side as given, with no checks on it here. The returned
        // string is the native result, and any refusal surfaces as QuanotroError.
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_install_cli_symlink(
        ptr, FfiConverterString.INSTANCE.Lower(helperPath), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Returns the whole registry as one array in the native side's order. With plain RustCall
    /// there is no QuanotroError path for this read.
    /// </summary>
    public VaultEntryFfi[] List() {
        return CallWithPointer(ptr =>
    FfiConverterSequenceTypeVaultEntryFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_list(
        ptr, ref _status)
)
)
)
;
    }

    // Most recent MCP tool calls (newest first), bounded by `limit`. Empty when
    // nothing has gone through the gateway yet. Records tool name + signals + outcome
    // only — never a tool's parameters or result text (privacy promise).
    public McpActivityFfi[] McpActivity(string vaultId, uint limit) {
        // The limit is lowered as an unsigned 32-bit integer, so C# callers cannot pass a negative
        // bound. Zero is passed through unchanged.
        return CallWithPointer(ptr =>
    FfiConverterSequenceTypeMcpActivityFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_activity(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterUInt32.INSTANCE.Lower(limit), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Returns a string built by the native side from bridgePath. Unlike the install methods that
    /// take the same argument, it uses plain RustCall and has no QuanotroError path.
    /// </summary>
    public string McpClaudeCodeCommand(string bridgePath) {
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_claude_code_command(
        ptr, FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)
)
)
)
;
    }

    // Tool usage for one client, most-used first (e.g. Claude: read 420, edit 37,
    // worklog 12, context 1 …). Empty if that client hasn't called any tool.
    public McpToolUsageFfi[] McpClientUsage(string clientId) {
        // The clientId should be an id as reported in McpClients. This call has no error path, so
        // an unknown id surfaces only through the native result.
        return CallWithPointer(ptr =>
    FfiConverterSequenceTypeMcpToolUsageFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_client_usage(
        ptr, FfiConverterString.INSTANCE.Lower(clientId), ref _status)
)
)
)
;
    }

    // Every MCP client that has connected to the gateway (shared across vaults).
    // The client list is global — one set of connected agent apps — while activity
    // and usage are tallied per vault.
    public McpClientFfi[] McpClients() {
        // Takes no space id and lifts the native sequence into an array of client records.
        return CallWithPointer(ptr =>
    FfiConverterSequenceTypeMcpClientFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_clients(
        ptr, ref _status)
)
)
)
;
    }

    // Record the user's decision on a new client (`allowed`/`blocked`).
    public void McpDecideClient(string id, string decision) {
        // Passes both strings unchecked; nothing here restricts decision to particular values.
        // With plain RustCall, the call returns no error to the caller.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_decide_client(
        ptr, FfiConverterString.INSTANCE.Lower(id), FfiConverterString.INSTANCE.Lower(decision), ref _status)
)
);
    }

    
    /// <summary>
    /// Takes no arguments and returns the native flag, which is distinct from the listening state
    /// that McpIsRunning reports.
    /// </summary>
    public bool McpEnabled() {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_enabled(
        ptr, ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Lowers bridgePath and returns the native string result; a failure throws QuanotroError.
    /// </summary>
    public string McpInstallClaudeDesktop(string bridgePath) {
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_claude_desktop(
        ptr, FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Same as the method above, except that dir is passed ahead of bridgePath as an explicit
    /// target directory.
    /// </summary>
    public string McpInstallClaudeDesktopIn(string dir, string bridgePath) {
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_claude_desktop_in(
        ptr, FfiConverterString.INSTANCE.Lower(dir), FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Lowers bridgePath and returns the native string result; a failure throws QuanotroError.
    /// </summary>
    public string McpInstallCodex(string bridgePath) {
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_codex(
        ptr, FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Same as the method above, but with dir as the first argument so the target directory is
    /// chosen by the caller.
    /// </summary>
    public string McpInstallCodexIn(string dir, string bridgePath) {
        return CallWithPointer(ptr =>
    FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_codex_in(
        ptr, FfiConverterString.INSTANCE.Lower(dir), FfiConverterString.INSTANCE.Lower(bridgePath), ref _status)
)
)
)
;
    }

    // Whether the gateway is currently listening.
    public bool McpIsRunning() {
        // Reads the gateway's current listening state; it has no error path.
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_is_running(
        ptr, ref _status)
)
)
)
;
    }

    // Forget a client; its next connect re-prompts. Used for a revoke / from UI.
    public void McpRemoveClient(string id) {
        // Passes the id straight through with no error path, so removing an unknown id does not
        // throw here.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_remove_client(
        ptr, FfiConverterString.INSTANCE.Lower(id), ref _status)
)
);
    }

    
    /// <summary>
    /// Both docId and selectionJson go through optional converters, so either can be null
    /// independently. The selection is handed over as a raw string and is not parsed on this side.
    /// </summary>
    public void McpSetFocus(string vaultId, string? docId, string? selectionJson) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_set_focus(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterOptionalString.INSTANCE.Lower(docId), FfiConverterOptionalString.INSTANCE.Lower(selectionJson), ref _status)
)
);
    }

    // Point the gateway's socket + `.mcp.json` at a different directory (the
    // iOS sandbox container, where TCP loopback is blocked). Empty reverts to the
    // config dir. Call before `mcp_start`.
    public void McpSetSocketDir(string dir) {
        // Uses plain RustCall, so this call never reports an unusable directory as QuanotroError.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_set_socket_dir(
        ptr, FfiConverterString.INSTANCE.Lower(dir), ref _status)
)
);
    }

    
    public void McpStart(McpListener listener) {
        // Lowers the listener object for the native gateway. A failure to start is thrown as
        // QuanotroError, and the call returns nothing on success.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_mcp_start(
        ptr, FfiConverterTypeMcpListener.INSTANCE.Lower(listener), ref _status)
)
);
    }

    
    /// <summary>
    /// The path, kind and name are required strings. Only iosBookmark is optional, and it goes
    /// through the optional converter, so null is passed as an absent value. The call returns the
    /// new lifted entry or throws QuanotroError.
    /// </summary>
    public VaultEntryFfi Register(string path, string kind, string? iosBookmark, string name) {
        return CallWithPointer(ptr =>
    FfiConverterTypeVaultEntryFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_register(
        ptr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(kind), FfiConverterOptionalString.INSTANCE.Lower(iosBookmark), FfiConverterString.INSTANCE.Lower(name), ref _status)
)
)
)
;
    }

    // Register a caller-opened `app` under its vault's path (e.g. a native iOS
    // bookmark). Display name defaults to the folder name.
    public VaultEntryFfi RegisterOpenVault(QuanotroApp app) {
        // Lowers the open app handle rather than a path and returns the resulting registry entry,
        // or throws QuanotroError.
        return CallWithPointer(ptr =>
    FfiConverterTypeVaultEntryFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_register_open_vault(
        ptr, FfiConverterTypeQuanotroApp.INSTANCE.Lower(app), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Removes one entry by id; a failure throws QuanotroError, since the call has no return value to
    /// signal it.
    /// </summary>
    public void Remove(string vaultId) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_remove(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
);
    }

    
    /// <summary>
    /// Takes no arguments, so this reflects a registry-wide setting rather than one space's.
    /// </summary>
    public bool SemanticEnabled() {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_semantic_enabled(
        ptr, ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Optional converter: a native None for this id comes back as null instead of an exception.
    /// </summary>
    public SemanticStatusFfi? SemanticStatus(string vaultId) {
        return CallWithPointer(ptr =>
    FfiConverterOptionalTypeSemanticStatusFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_semantic_status(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
)
)
;
    }

    // One vault's live session by id — **opens it on demand** (like Swift's
    // `QuanotroVaults.session`, the library lazy window): the full sync loop, a
    // grant/approval check, and the window registry. Returns the original handle;
    // every clone shares state. Errors if the vault can't be opened/approved.
    public QuanotroApp Session(string vaultId) {
        // Lifts the returned handle into a non-nullable QuanotroApp. Any failure to open or approve
        // the space comes back as a thrown QuanotroError.
        return CallWithPointer(ptr =>
    FfiConverterTypeQuanotroApp.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_session(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
)
)
;
    }

    // Mark which registered vault is the process-wide active one (`None` for
    // none). Desktop calls this on open/close; `session` and the active session
    // both fall back to it. Also bumps `last_opened` on the chosen entry.
    public void SetActive(string vaultId) {
        // The id parameter is a non-nullable string here, and a failure throws QuanotroError.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_active(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
);
    }

    
    /// <summary>
    /// Sends the whole settings record at once. To change one field, read the record with
    /// AiSpaceSettings, modify it, and pass it back.
    /// </summary>
    public void SetAiSpaceSettings(string vaultId, AiSpaceSettingsFfi settings) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_ai_space_settings(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterTypeAiSpaceSettingsFfi.INSTANCE.Lower(settings), ref _status)
)
);
    }

    
    /// <summary>
    /// The name, icon and color each go through the optional converter, so any of them may be null
    /// without affecting the others.
    /// </summary>
    public void SetAppearance(string vaultId, string? name, string? icon, string? color) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_appearance(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterOptionalString.INSTANCE.Lower(name), FfiConverterOptionalString.INSTANCE.Lower(icon), FfiConverterOptionalString.INSTANCE.Lower(color), ref _status)
)
);
    }

    // Turn the agent-editing gateway on or off.
    public void SetMcpEnabled(bool enabled) {
        // Persists the on/off choice; failures throw QuanotroError.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_mcp_enabled(
        ptr, FfiConverterBoolean.INSTANCE.Lower(enabled), ref _status)
)
);
    }

    
    /// <summary>
    /// The array is lowered in full as a sequence of strings in its current order.
    /// </summary>
    public void SetOrder(string[] vaultIds) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_order(
        ptr, FfiConverterSequenceString.INSTANCE.Lower(vaultIds), ref _status)
)
);
    }

    
    /// <summary>
    /// Takes the same path, kind and optional iosBookmark arguments as Register, but for an
    /// existing id.
    /// </summary>
    public void SetPath(string vaultId, string path, string kind, string? iosBookmark) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_path(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(kind), FfiConverterOptionalString.INSTANCE.Lower(iosBookmark), ref _status)
)
);
    }

    
    /// <summary>
    /// Takes no space id and throws QuanotroError on failure.
    /// </summary>
    public void SetSemanticEnabled(bool enabled) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_set_semantic_enabled(
        ptr, FfiConverterBoolean.INSTANCE.Lower(enabled), ref _status)
)
);
    }

    // `.quanotro` snapshots: backups of spaces + global settings. A snapshot
    // forbids *cycles* — writing it into a space it already contains — because a
    // copy inside a source folder would recursively capture itself. `spaces` is
    // every known space (id + folder); returns the offending space's name (nil
    // when clear).
    public string? SnapshotCheckDestination(string outPath, string baseDir, VaultPathFfi[] spaces) {
        // Uses plain RustCall with an optional converter: a native None comes back as null.
        return CallWithPointer(ptr =>
    FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_destination(
        ptr, FfiConverterString.INSTANCE.Lower(outPath), FfiConverterString.INSTANCE.Lower(baseDir), FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// The boolean is the native answer for this password. A failure of the call itself is thrown
    /// as QuanotroError, a separate outcome from false.
    /// </summary>
    public bool SnapshotCheckSettingsPassword(string path, string password) {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_settings_password(
        ptr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(password), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Like the settings check, but scoped to one space in the snapshot by vaultId. A false return
    /// and a thrown QuanotroError are separate outcomes.
    /// </summary>
    public bool SnapshotCheckSpacePassword(string path, string vaultId, string password) {
        return CallWithPointer(ptr =>
    FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_space_password(
        ptr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(vaultId), FfiConverterString.INSTANCE.Lower(password), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// The spaces array and baseDir have the same shape as in SnapshotCheckDestination, so the same
    /// inputs can be checked first. The appVersion string is passed through as given.
    /// </summary>
    public SnapshotCreatedFfi SnapshotCreate(string outPath, string password, string baseDir, VaultPathFfi[] spaces, string appVersion) {
        return CallWithPointer(ptr =>
    FfiConverterTypeSnapshotCreatedFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_create(
        ptr, FfiConverterString.INSTANCE.Lower(outPath), FfiConverterString.INSTANCE.Lower(password), FfiConverterString.INSTANCE.Lower(baseDir), FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spaces), FfiConverterString.INSTANCE.Lower(appVersion), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Reads a snapshot with only its path and no password; failures throw QuanotroError.
    /// </summary>
    public SnapshotInfoFfi SnapshotInspect(string path) {
        return CallWithPointer(ptr =>
    FfiConverterTypeSnapshotInfoFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_inspect(
        ptr, FfiConverterString.INSTANCE.Lower(path), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// The spaces argument carries per-space passwords for the snapshot, while spacesNow lists the
    /// current spaces and folders. The settingsPassword is optional and lowered as null when
    /// absent.
    /// </summary>
    public SnapshotRestoredFfi SnapshotRestore(string path, string? settingsPassword, SnapshotSpacePasswordFfi[] spaces, string baseDir, VaultPathFfi[] spacesNow) {
        return CallWithPointer(ptr =>
    FfiConverterTypeSnapshotRestoredFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_restore(
        ptr, FfiConverterString.INSTANCE.Lower(path), FfiConverterOptionalString.INSTANCE.Lower(settingsPassword), FfiConverterSequenceTypeSnapshotSpacePasswordFfi.INSTANCE.Lower(spaces), FfiConverterString.INSTANCE.Lower(baseDir), FfiConverterSequenceTypeVaultPathFfi.INSTANCE.Lower(spacesNow), ref _status)
)
)
)
;
    }

    
    /// <summary>
    /// Unlike restore, this takes settingsPassword as a required string and returns the lifted name
    /// records or throws QuanotroError.
    /// </summary>
    public SnapshotSpaceNameFfi[] SnapshotSpaceNames(string path, string settingsPassword) {
        return CallWithPointer(ptr =>
    FfiConverterSequenceTypeSnapshotSpaceNameFfi.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(
                FfiConverterTypeQuanotroError.INSTANCE,
                (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_space_names(
        ptr, FfiConverterString.INSTANCE.Lower(path), FfiConverterString.INSTANCE.Lower(settingsPassword), ref _status)
)
)
)
;
    }

    // Stop every live vault's sync loop before process exit (desktop SIGTERM):
    // quiesces CRDT merges and drops their last-synced-root observers. Idempotent.
    public void StopAllSync() {
        // Uses plain RustCall, so the caller gets no error from this shutdown step.
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_stop_all_sync(
        ptr, ref _status)
)
);
    }

    
    /// <summary>
    /// Updates one entry by id and throws QuanotroError on failure.
    /// </summary>
    public void TouchOpened(string vaultId) {
        CallWithPointer(ptr =>
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeQuanotroError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_quanotro_ffi_fn_method_memostvaults_touch_opened(
        ptr, FfiConverterString.INSTANCE.Lower(vaultId), ref _status)
)
);
    }
}
