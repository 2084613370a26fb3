// The native functions of quanotro_ffi that these bindings call, each with the signature its
// call sites give it: objects as pointers, callback interfaces as u64 handles, strings, records,
// sequences, optionals and enums as RustBuffers, and the call status last, by reference.

#nullable enable

using System;
using System.Runtime.InteropServices;

namespace uniffi.quanotro_ffi;

static partial class _UniFFILib {
    /// <summary>
    /// Asks Rust to allocate a buffer with room for at least size bytes and returns it by value.
    /// The memory belongs to Rust's allocator, so it may leave .NET hands only by being passed into
    /// a Rust call that takes ownership of it, or by going through
    /// ffi_quanotro_ffi_rustbuffer_free. Releasing it with a .NET allocator, or forgetting it,
    /// leaves the native heap inconsistent or leaks it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer ffi_quanotro_ffi_rustbuffer_alloc(ulong @size, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Hands a buffer back to Rust for release. Only a buffer that Rust produced and that no call
    /// has already taken may go here. A buffer passed to any function below as an argument is
    /// already owned by Rust, so freeing it here as well releases the same memory twice. The struct
    /// is copied into the call, and the caller's copy still holds the now dangling data pointer, so
    /// it should be dropped or cleared afterwards.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void ffi_quanotro_ffi_rustbuffer_free(RustBuffer @buf, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a pointer to the same native object with one more reference held, following UniFFI's
    /// reference-counted object model. This lets the .NET wrapper hand a pointer into a call
    /// without giving up the reference it keeps for itself. Each pointer obtained this way has to
    /// be balanced by exactly one release.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_clone_memostapp(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds a reference to a vault registry object. The pointer passed in and the pointer returned
    /// refer to one shared native value, so state changed through either one is visible through
    /// both.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_clone_memostvaults(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds a reference to a speech model object. If the status code is nonzero, the returned
    /// pointer must not be used or released.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_clone_speechmodels(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds a reference to a speech session. Each reference taken here keeps the native session
    /// alive until that same reference is dropped, however many other references exist.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_clone_speechsession(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Drops one reference to the object; the native value is destroyed only when its last
    /// reference goes. Calling this twice for one reference, or using a pointer after its reference
    /// was dropped, reaches freed memory.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_free_memostapp(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Drops one reference to a vault registry object. Object pointers that its methods returned
    /// carry references of their own, so they need their own release and stay valid after this
    /// call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_free_memostvaults(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Drops one reference to a speech model object; any buffers previously returned from its
    /// methods are independent of it and are still freed through the buffer free function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_free_speechmodels(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Drops one reference to a speech session. Releasing it does not give up the listener handle
    /// passed at start, which only Rust can release.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_free_speechsession(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Builds a new object from two string buffers and returns its pointer, carrying one reference
    /// that the caller owns. When the status code is nonzero the pointer is zero and must not be
    /// wrapped. Both argument buffers belong to Rust once the call is made.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_constructor_memostapp_for_vault(RustBuffer @configDir, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Builds an object from the config directory alone. Each successful call yields a fresh
    /// pointer with its own single reference, even when the same directory is passed twice.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_constructor_memostapp_new(RustBuffer @configDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Builds a vault registry object from a config directory. The returned pointer is the only
    /// reference the caller holds, so it must be released through the matching free function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_constructor_memostvaults_new(RustBuffer @configDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Builds a speech model object from a config directory. A failure sets the status and leaves
    /// the returned pointer zero.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_constructor_speechmodels_new(RustBuffer @configDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// This constructor also receives a callback: the ulong is a handle that the .NET side issued
    /// for a listener object, and Rust calls back with it through the vtable registered for that
    /// interface. So the listener vtable has to be installed before this runs, and the listener
    /// must stay in the .NET handle table until Rust releases the handle. Three string buffers
    /// precede the handle, and their position is what P/Invoke matches.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_constructor_speechsession_start(RustBuffer @modelPath, RustBuffer @language, RustBuffer @speakerModelPath, ulong @listener, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Nothing comes back on success, so a zero status code is the only sign that the call worked.
    /// All five string arguments pass into Rust ownership at the call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_add_as_owner(IntPtr @ptr, RustBuffer @email, RustBuffer @ownerPassword, RustBuffer @name, RustBuffer @deviceName, RustBuffer @platform, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The result comes back as an encoded buffer that the caller must read and then free. When the
    /// status reports an error, the returned buffer is empty and the error payload sits in the
    /// status's own buffer, which also needs freeing once it has been read.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_backup_eligibility(IntPtr @ptr, RustBuffer @email, RustBuffer @paths, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A boolean result comes back as a signed byte: 1 means true and 0 means false. C# bool is not
    /// used in these signatures because P/Invoke marshals bool as a four-byte value by default,
    /// which would not match the one-byte value Rust returns.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_account_backup_enabled(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes an email and a vault id as two separate string buffers. Both have the same managed
    /// type, so swapping them compiles and passes the wrong values without any error at the
    /// boundary.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_backup_forget(IntPtr @ptr, RustBuffer @email, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A list result still comes back as one buffer. Its element count and each element are encoded
    /// inside the bytes, so an empty list is a buffer holding a zero count, not a null pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_backup_list(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u32 comes back directly, so there is no buffer to free. If the status reports an error the
    /// value reads 0, which cannot be told from a real zero until the status is checked.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_account_backup_push(IntPtr @ptr, RustBuffer @email, RustBuffer @paths, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A void call keyed by email only. Any failure surfaces as a nonzero status code with an
    /// encoded error in the status buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_claim_host(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded buffer keyed by the account email. The caller lifts and frees it, even
    /// when the contents turn out to be empty.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_device_status(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Keyed by email, returns an encoded buffer; it pairs with the submit call after it, which
    /// takes a transactions buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_iap_context(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The transactions argument is one buffer however many entries it holds. A large batch is
    /// copied into native memory in full before the call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_iap_submit(IntPtr @ptr, RustBuffer @email, RustBuffer @transactions, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The per-account form of the org password getter. It differs from the account-free getter
    /// declared further down only by the leading email buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_org_password(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Keyed by email and returns an encoded buffer. Its signature matches the status getter after
    /// it, so calling the wrong entry point compiles.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_org_refresh(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same shape as the refresh call before it: one email buffer in, one encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_org_status(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Account refresh keyed by email, with an encoded result that the caller frees after reading.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_account_refresh(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void call that pairs with the claim call above it. Both take only the email, so the status
    /// code is their only result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_release_host(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void call keyed by email; a nonzero status code carries the error back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_remove(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Flags go into Rust the same way they come out: as 1 or 0 in a signed byte. Rust rejects
    /// other byte values when it lifts the argument, so the caller must lower the bool before the
    /// call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_set_backup_enabled(IntPtr @ptr, RustBuffer @email, sbyte @on, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Sets a password for an account. Both the email and the password cross as UTF-8 string
    /// buffers that Rust owns after the call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_account_set_org_password(IntPtr @ptr, RustBuffer @email, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No argument beyond the object pointer. The symbol names JSON, but the FFI layer only moves
    /// an encoded buffer; parsing its text is up to whoever reads it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_accounts_json(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Three string buffers in, an encoded buffer out. The attachment id and the name are adjacent
    /// buffers of the same type, so their order matters.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_add_folder_file(IntPtr @ptr, RustBuffer @folderId, RustBuffer @attachmentId, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the full set of strings as one encoded buffer, so the whole result sits in native
    /// memory until it is freed.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_all_strings(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The nodes arrive as text inside a string buffer. The FFI layer checks only the UTF-8 string
    /// framing, not what the text says.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_append_transcript_paragraphs(IntPtr @ptr, RustBuffer @docId, RustBuffer @attachmentId, RustBuffer @nodesJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly. A zero here is trustworthy only after the status code has been
    /// checked.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_at_rest_legacy_count(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded buffer with no argument beyond the object pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_at_rest_notice_key(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The whole index comes back in one buffer, so its size grows with the data it describes.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_index(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes an attachment id and returns a u32 directly. The count needs no freeing, and a status
    /// error forces it to 0.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_attachment_live_ref_count(IntPtr @ptr, RustBuffer @attId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded list buffer; an empty result still arrives as a buffer with a zero count.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_orphans(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Maps an attachment id to an encoded buffer result, which the caller lifts and frees.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_path(IntPtr @ptr, RustBuffer @attachmentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a one-byte boolean for an attachment id, where 1 means true.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_attachment_pending(IntPtr @ptr, RustBuffer @attachmentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Mixes two scalar widths: a u64 offset and a u32 character cap. The offset can go past 4 GiB,
    /// while maxChars tops out at 4,294,967,295. A C# long of -1 narrowed with an unchecked cast
    /// turns into 18,446,744,073,709,551,615 here, so negative values must be rejected before the
    /// call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_text(IntPtr @ptr, RustBuffer @attId, ulong @offset, uint @maxChars, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One attachment id in, one encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_info(IntPtr @ptr, RustBuffer @attId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded list with no inputs beyond the object.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_list(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded progress buffer. Polling it repeatedly allocates a new native buffer each
    /// time, and each one needs freeing.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_attachment_text_progress(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the available locales as one encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_available_locales(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Three buffers in: a destination, a base directory and a spaces buffer that the caller
    /// encodes. Returns an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_check_destination(IntPtr @ptr, RustBuffer @dest, RustBuffer @baseDir, RustBuffer @spaces, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Five string buffers in and a one-byte boolean out. On error the byte reads 0, which looks
    /// like false until the status is checked.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_backup_check_point_password(IntPtr @ptr, RustBuffer @dest, RustBuffer @deviceDir, RustBuffer @vaultId, RustBuffer @point, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void call keyed by a vault id.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_backup_note_locked(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes the same first three buffers as the password check before it and returns an encoded
    /// list instead of a flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_points(IntPtr @ptr, RustBuffer @dest, RustBuffer @deviceDir, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the stored preferences as an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_prefs(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The widest buffer list in this class: seven separate allocations whose ownership moves to
    /// Rust in argument order. Because P/Invoke matches arguments by position and not by name,
    /// swapping two password buffers compiles and passes them the wrong way round.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_restore_point(IntPtr @ptr, RustBuffer @dest, RustBuffer @deviceDir, RustBuffer @vaultId, RustBuffer @point, RustBuffer @password, RustBuffer @ownerPassword, RustBuffer @homeSectionName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers in, encoded result out. The app version buffer is passed as the caller gives
    /// it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_run_now(IntPtr @ptr, RustBuffer @deviceLabel, RustBuffer @baseDir, RustBuffer @spaces, RustBuffer @appVersion, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Interleaves scalars with buffers: an sbyte flag, a destination buffer, a u32 retention count
    /// in days, then two more buffers. A retention value built from a negative int with an
    /// unchecked cast would arrive as a huge count, for example -1 as 4,294,967,295.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_backup_set_prefs(IntPtr @ptr, sbyte @enabled, RustBuffer @dest, uint @retentionDays, RustBuffer @baseDir, RustBuffer @spaces, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Destination buffer in, encoded list buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_sources(IntPtr @ptr, RustBuffer @dest, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a spaces buffer and returns an encoded status buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_backup_status(IntPtr @ptr, RustBuffer @spaces, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A void call with no inputs: only the status code reports whether it succeeded.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_bootstrap_index_if_needed(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes the new owner password as a single string buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_change_owner_password(IntPtr @ptr, RustBuffer @newOwnerPassword, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Parameters are prefixed with @ so that C# keywords such as new are legal parameter names.
    /// Old and new are both string buffers, so their order is the only thing telling them apart.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_change_password(IntPtr @ptr, RustBuffer @old, RustBuffer @new, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded result buffer with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_check_space_integrity(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly, so nothing needs freeing on success.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_clean_up_stray_note_files(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A void call that only touches native state; it has no inputs and no outputs besides the
    /// status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_clear_lock_diag(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The session id crosses as a plain u64. It shares the ulong type with the listener handles
    /// elsewhere, so passing one in place of the other compiles.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_close(IntPtr @ptr, ulong @sessionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Two u64 scalars interleave with two buffers: session id, hash buffer, hlc value, snapshot
    /// buffer. Reordering any of them still compiles while sending the wrong bytes.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_folded(IntPtr @ptr, ulong @sessionId, RustBuffer @incomingHash, ulong @incomingHlc, RustBuffer @snapshot, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The session ids go in as one encoded sequence buffer, not as a native array. The one-byte
    /// result reads 0 on error.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_coedit_has_uncovered_own_ops(IntPtr @ptr, RustBuffer @sessionIds, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One u64 in, an encoded buffer out that the caller must free after reading.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_coedit_needs_fold(IntPtr @ptr, ulong @sessionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A doc id buffer, a hash buffer and a u64 hlc. Nothing is returned, so a zero status code is
    /// the whole result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_note_claim(IntPtr @ptr, RustBuffer @docId, RustBuffer @hash, ulong @hlc, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Opens with a u64 listener handle next to two string buffers and returns an encoded buffer
    /// rather than an object pointer. Rust keeps the handle, so the listener object must stay
    /// registered on the .NET side for as long as Rust may call back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_coedit_open(IntPtr @ptr, RustBuffer @docId, RustBuffer @schemaFp, ulong @listener, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A session id plus one updates buffer. Each call copies the whole payload into native memory.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_push_awareness(IntPtr @ptr, ulong @sessionId, RustBuffer @updates, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same shape as the awareness push above; the two differ only in their exported symbol, so a
    /// swap compiles unnoticed.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_push_updates(IntPtr @ptr, ulong @sessionId, RustBuffer @updates, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u64 session id followed by an update buffer and a lineage buffer; nothing is returned.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_seeded(IntPtr @ptr, ulong @sessionId, RustBuffer @update, RustBuffer @lineage, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Session id, lineage buffer and snapshot buffer; a void result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_coedit_stamp_only(IntPtr @ptr, ulong @sessionId, RustBuffer @lineage, RustBuffer @snapshot, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Session id plus an sv buffer, with an encoded buffer returned for the caller to lift and
    /// free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_coedit_sync(IntPtr @ptr, ulong @sessionId, RustBuffer @sv, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void, with no inputs besides the object.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_convert_late_legacy(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A second object pointer travels as an argument. Under UniFFI's object model it counts as its
    /// own reference, so the destination must be a live pointer taken through the clone function
    /// and not one whose reference has already been dropped.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_copy_folder_to_vault(IntPtr @ptr, RustBuffer @folderId, IntPtr @dest, RustBuffer @homeSectionName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Title and folder name buffers in, an encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_daily_note(IntPtr @ptr, RustBuffer @title, RustBuffer @folderName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id and name in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_database(IntPtr @ptr, RustBuffer @folderId, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes only a folder id and returns an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_document(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Name and parent id in; the parent is a buffer like the name, so any absent-parent case has
    /// to be expressed inside that buffer's encoding.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_folder(IntPtr @ptr, RustBuffer @name, RustBuffer @parentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Host doc id and name in, encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_inline_database(IntPtr @ptr, RustBuffer @hostDocId, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Like the inline database call above, with one extra sheet name buffer at the end.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_inline_spreadsheet(IntPtr @ptr, RustBuffer @hostDocId, RustBuffer @name, RustBuffer @sheetName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Three string buffers (path, password, phrase) with a void return; success shows only as a
    /// zero status code.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_create_joining_vault(IntPtr @ptr, RustBuffer @path, RustBuffer @password, RustBuffer @phrase, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single name buffer in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_section(IntPtr @ptr, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id, name and sheet name; it mirrors the inline spreadsheet call apart from the first
    /// argument.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet(IntPtr @ptr, RustBuffer @folderId, RustBuffer @name, RustBuffer @sheetName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The content arrives as text inside a string buffer; the FFI layer passes it through without
    /// looking at it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_spreadsheet_from_body(IntPtr @ptr, RustBuffer @folderId, RustBuffer @fileName, RustBuffer @contentJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Parent id and title in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_create_subnote(IntPtr @ptr, RustBuffer @parentId, RustBuffer @title, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and password buffers with a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_create_vault(IntPtr @ptr, RustBuffer @path, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Has exactly the same signature as the call above, so choosing between the two depends only
    /// on which symbol is bound.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_create_vault_local(IntPtr @ptr, RustBuffer @path, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the current locale as an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_current_locale(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a name buffer and returns an encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_daily_folder(IntPtr @ptr, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, one encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_dashboard_get(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Three buffers in: spec, edges and days. The next declaration has the identical signature, so
    /// binding to the wrong one compiles.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query(IntPtr @ptr, RustBuffer @spec, RustBuffer @edges, RustBuffer @days, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same argument list as the plain query above, under its own exported symbol.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_dashboard_query_bucket(IntPtr @ptr, RustBuffer @spec, RustBuffer @edges, RustBuffer @days, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The @ prefix lets the C# keyword base serve as a parameter name. Widgets and base are both
    /// buffers and travel in that order.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_dashboard_save(IntPtr @ptr, RustBuffer @widgets, RustBuffer @base, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Two ids in, one-byte boolean out, where 1 means true.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_database_adopt_note(IntPtr @ptr, RustBuffer @dbId, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A database id in, an encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_create_row(IntPtr @ptr, RustBuffer @dbId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Db id, column id and a value buffer. The next declaration shares this signature exactly, so
    /// only the symbol tells them apart.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_at_top(IntPtr @ptr, RustBuffer @dbId, RustBuffer @colId, RustBuffer @valueJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same argument list as the at-top variant above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_create_row_with_value(IntPtr @ptr, RustBuffer @dbId, RustBuffer @colId, RustBuffer @valueJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a db id and returns an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_create_template(IntPtr @ptr, RustBuffer @dbId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and column id, with a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_delete_column(IntPtr @ptr, RustBuffer @docId, RustBuffer @colId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds an option id after the doc and column ids; all three are string buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_delete_option(IntPtr @ptr, RustBuffer @docId, RustBuffer @colId, RustBuffer @optionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and view id with no return value.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_delete_view(IntPtr @ptr, RustBuffer @docId, RustBuffer @viewId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One row id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_duplicate_row(IntPtr @ptr, RustBuffer @rowId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and view id in, the encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_get(IntPtr @ptr, RustBuffer @docId, RustBuffer @viewId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The limit crosses as a buffer, not as a scalar as the u32 limits elsewhere do, so it goes
    /// through the buffer encoding the header lists; a bare zero cannot stand in for it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_get_limited(IntPtr @ptr, RustBuffer @docId, RustBuffer @viewId, RustBuffer @limit, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Db id plus an ids buffer that carries the new order as one encoded sequence.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_rows(IntPtr @ptr, RustBuffer @dbId, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same two-buffer shape as the row reordering, keyed by doc id instead.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_reorder_views(IntPtr @ptr, RustBuffer @docId, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and view text as two string buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_save_view(IntPtr @ptr, RustBuffer @docId, RustBuffer @viewJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id, column id and value buffer with a void return; a failure appears only in the status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_set_row_value(IntPtr @ptr, RustBuffer @docId, RustBuffer @colId, RustBuffer @valueJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and schema text; the schema is passed through as a string buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_database_set_schema(IntPtr @ptr, RustBuffer @docId, RustBuffer @schemaJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a db id and returns an encoded buffer, much like the create-template call, which has
    /// the same signature.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_database_template(IntPtr @ptr, RustBuffer @dbId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes an attachment id; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_attachment(IntPtr @ptr, RustBuffer @attachmentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a doc id; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_document(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same input as the plain delete above but returns a u32 directly, which reads 0 when the
    /// status reports an error.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_delete_document_with_attachments(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The doc ids travel as one encoded sequence buffer in a single call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_documents(IntPtr @ptr, RustBuffer @docIds, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a folder id; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_folder(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a file id; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_folder_file(IntPtr @ptr, RustBuffer @fileId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a section id; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_delete_section(IntPtr @ptr, RustBuffer @sectionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// An attachment id in, a one-byte flag out, with 1 meaning true.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachment(IntPtr @ptr, RustBuffer @attachmentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, and a u32 count comes back directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_delete_unused_attachments(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and folder id, no return value.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_detach_subnote(IntPtr @ptr, RustBuffer @docId, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_dismiss_at_rest_notice(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded access result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_doc_access(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_doc_body_pending(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded stamp buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_doc_disk_stamp(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded list buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_doc_editors(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded list of attachments out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_doc_exclusive_attachments(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The version id is a signed 64-bit long rather than a buffer. It must be passed exactly as it
    /// was received, because a round trip through a narrower type such as int would cut off its
    /// upper bits.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_doc_version_content(IntPtr @ptr, long @versionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One tag buffer in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_docs_with_tag(IntPtr @ptr, RustBuffer @tag, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, encoded metadata out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_document_meta(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_duplicate_document(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs; the next declaration does the same work but reports a u32.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_empty_trash(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 directly, so no buffer is involved.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_and_count_waiting(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an encoded progress buffer each time it is polled, and each of those buffers needs
    /// freeing.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_empty_trash_progress(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A name buffer in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_ensure_home_section(IntPtr @ptr, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The previous order goes in as one encoded buffer; nothing comes back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_ensure_sidebar_blocks(IntPtr @ptr, RustBuffer @previousOrder, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_ensure_sort_order(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Attachment id and destination path, no return value; file errors can only surface through
    /// the status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_export_attachment(IntPtr @ptr, RustBuffer @attachmentId, RustBuffer @destPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and destination path, with the same void shape as the attachment export above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_export_note(IntPtr @ptr, RustBuffer @docId, RustBuffer @destPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A URL string in, an encoded buffer out. The fetched data lives in native memory until the
    /// buffer is freed.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_fetch_bookmark_image(IntPtr @ptr, RustBuffer @url, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same shape as the bookmark image fetch above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_fetch_image(IntPtr @ptr, RustBuffer @url, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A URL in, encoded text out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_fetch_url_text(IntPtr @ptr, RustBuffer @url, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id in, an encoded access result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_folder_access(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_folder_access_levels(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a path buffer; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_forget_vault(IntPtr @ptr, RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_get_backlinks(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, encoded properties out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_get_doc_properties(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_get_favorites(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The whole graph arrives in one buffer, so its size grows with the data it describes.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_get_graph(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, settings text out as an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_get_settings_json(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_held_deletions(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_host_status(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded context out; it pairs with the submit call after it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_context(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a transactions buffer and returns an encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_iap_apple_submit(IntPtr @ptr, RustBuffer @transactions, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The raw file bytes travel as one buffer, so a large file is copied into native memory in
    /// full before Rust sees it. The path-based variants below pass only a path string.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_attachment(IntPtr @ptr, RustBuffer @name, RustBuffer @bytes, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Passes a name and a source path instead of the file bytes, so only short strings cross the
    /// boundary.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path(IntPtr @ptr, RustBuffer @name, RustBuffer @srcPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds a caller-chosen id in front of the name and path. All three are strings, so their order
    /// is the only thing that tells them apart.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_attachment_from_path_as(IntPtr @ptr, RustBuffer @id, RustBuffer @name, RustBuffer @srcPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path and folder id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_enex(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same shape as the import above under another symbol.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_epub(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Adds a third choice buffer after the source path and folder id.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_html(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, RustBuffer @choice, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a URL instead of a path and ends with a one-byte downloadMedia flag that must be 1 or
    /// 0.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_html_url(IntPtr @ptr, RustBuffer @url, RustBuffer @folderId, RustBuffer @choice, sbyte @downloadMedia, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path and folder id, encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_jwpub(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path and folder id, encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_markdown(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path and folder id, encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_note(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Three one-byte flags followed by a signed 32-bit time zone offset in minutes. Because the
    /// offset is an int, negative values pass unchanged, so -330 arrives as -330 and +60 as 60.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_notion(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, sbyte @includeImages, sbyte @includeFiles, sbyte @includeUnlinked, int @tzOffsetMinutes, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path, folder id and an HTML choice buffer; the choice travels as a buffer just as in
    /// the HTML import above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_path(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, RustBuffer @htmlChoice, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes only a source path and returns an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_plan(IntPtr @ptr, RustBuffer @srcPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path and folder id, encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_pptx(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers: source path, password, owner password and home section name. The two password
    /// buffers are adjacent and share a type.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_import_vault(IntPtr @ptr, RustBuffer @srcPath, RustBuffer @password, RustBuffer @ownerPassword, RustBuffer @homeSectionName, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_inline_database_hosts(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_is_org_vault(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte boolean with no inputs; on error it reads 0, which looks like false.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_is_unlocked(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_cancel(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and password with a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_existing_vault(IntPtr @ptr, RustBuffer @path, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A request id buffer plus a one-byte approve flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond(IntPtr @ptr, RustBuffer @reqId, sbyte @approve, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same as the plain respond call with a password buffer appended after the flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_request_respond_signed(IntPtr @ptr, RustBuffer @reqId, sbyte @approve, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_join_requests(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The final discovery argument is a u64 callback handle. The object behind it must be
    /// registered on the .NET side before the call and kept there while Rust can still use the
    /// handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_send(IntPtr @ptr, RustBuffer @phrase, RustBuffer @ownerPassword, RustBuffer @email, RustBuffer @name, RustBuffer @deviceName, ulong @discovery, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same leading buffers as the plain send, but discovery here is a RustBuffer rather than a
    /// bare u64 handle, so it goes through buffer encoding; passing a handle number directly would
    /// not match this signature.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_send_from_backup(IntPtr @ptr, RustBuffer @phrase, RustBuffer @ownerPassword, RustBuffer @email, RustBuffer @name, RustBuffer @deviceName, RustBuffer @discovery, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_join_status(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_join_stop(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_all_folder_files(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_conflicted_docs(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list of ids out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_database_ids(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded list out. The version ids inside are the long values that the content
    /// and restore calls take.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_doc_versions(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_documents(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_folder_files(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_folders(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_note_children(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_sections(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_sidebar_blocks(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheet_ids(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_spreadsheets(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Query, sort and limit all cross as buffers, unlike the scalar limits elsewhere. The limit's
    /// encoding therefore follows buffer rules, not u32 rules.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_tags(IntPtr @ptr, RustBuffer @query, RustBuffer @sort, RustBuffer @limit, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte includeDone flag in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_tasks(IntPtr @ptr, sbyte @includeDone, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_list_trash(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded document out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_load_document(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same input as the plain load above; the two differ only in their exported symbol.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_load_document_for_edit(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, encoded spreadsheet content out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_load_spreadsheet_for_edit(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs. The C# method is named after the exported symbol, and renaming it would
    /// break the binding, since no EntryPoint is given.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_lock(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded diagnostic out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_lock_diag(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_manifest_fold_blocked(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_mark_sync_deleted_seen(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_migrate_attachments_to_plaintext(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and folder id, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_move_document(IntPtr @ptr, RustBuffer @docId, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc ids travel as one encoded sequence, with the target folder id after them.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_move_documents(IntPtr @ptr, RustBuffer @docIds, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id and new parent id, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_move_folder(IntPtr @ptr, RustBuffer @folderId, RustBuffer @parentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// File id and folder id, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_move_folder_file(IntPtr @ptr, RustBuffer @fileId, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc ids go in as one encoded sequence buffer, and an encoded list comes out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_note_cards(IntPtr @ptr, RustBuffer @docIds, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded progress buffer out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_notion_import_progress(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Source path in, an encoded plan out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_notion_plan(IntPtr @ptr, RustBuffer @srcPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_org_enforce(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_org_forget_share(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The account-free form of the per-account getter above, with no arguments beyond the object.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_org_password(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A members buffer in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_org_push_share(IntPtr @ptr, RustBuffer @members, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_org_refresh(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_org_status(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_pptx_import_available(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs; it pairs with the release call further down.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_pro_claim_host(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_pro_clear(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email and password as two string buffers, with an encoded result returned.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_login(IntPtr @ptr, RustBuffer @email, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A user code buffer in, an encoded poll result out; each poll allocates a new native buffer
    /// to free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_poll(IntPtr @ptr, RustBuffer @userCode, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same signature as the start call above under a separate symbol.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_pair_start_fresh(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_refresh(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs, counterpart to the claim call above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_pro_release_host(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_status(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email and token as two string buffers, with an encoded result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_pro_verify(IntPtr @ptr, RustBuffer @email, RustBuffer @token, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The ids go in as one encoded sequence, and a u32 count comes back directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_purge_sync_deleted(IntPtr @ptr, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Attachment id in; the attachment's bytes come back in one buffer held in native memory until
    /// it is freed.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_read_attachment(IntPtr @ptr, RustBuffer @attachmentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_rebuild_index(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_regenerate_key_phrase(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id, attachment id and change text as three string buffers, with a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_relabel_transcript_speakers(IntPtr @ptr, RustBuffer @docId, RustBuffer @attachmentId, RustBuffer @changesJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A base directory buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_relocate_index(IntPtr @ptr, RustBuffer @baseDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A password buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_remember_password(IntPtr @ptr, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_removal_verification(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// An id buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_remove_favorite(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_removed_and_verified(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and title, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_rename_document(IntPtr @ptr, RustBuffer @docId, RustBuffer @title, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id and name, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_rename_folder(IntPtr @ptr, RustBuffer @folderId, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// File id and name, void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_rename_folder_file(IntPtr @ptr, RustBuffer @fileId, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id followed by an encoded sequence of ids.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_documents(IntPtr @ptr, RustBuffer @folderId, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Parent id followed by an encoded sequence of ids.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_folders(IntPtr @ptr, RustBuffer @parentId, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same two-buffer shape as the folder reordering above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_note_children(IntPtr @ptr, RustBuffer @parentId, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One encoded sequence of ids, with no container id in front of it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_sections(IntPtr @ptr, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One encoded sequence of ids.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_blocks(IntPtr @ptr, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A container id and an items buffer; items is a separate buffer from the container id.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reorder_sidebar_children(IntPtr @ptr, RustBuffer @containerId, RustBuffer @items, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Attachment id plus the new content as one byte buffer, copied into native memory in full.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_replace_attachment(IntPtr @ptr, RustBuffer @attachmentId, RustBuffer @bytes, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_replace_late_legacy_manifest(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_require_add_beside(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc ids as one encoded sequence; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_reset_editing(IntPtr @ptr, RustBuffer @docIds, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte apply flag in and a u32 count out, both passed as plain scalars with no buffer to
    /// free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_resolve_held_deletions(IntPtr @ptr, sbyte @apply, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id buffer plus the signed 64-bit version id, with a one-byte boolean result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_restore_doc_version(IntPtr @ptr, RustBuffer @docId, long @versionId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_restore_document(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Folder id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_restore_folder(IntPtr @ptr, RustBuffer @folderId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// File id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_restore_folder_file(IntPtr @ptr, RustBuffer @fileId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id plus a signed 64-bit millisecond timestamp, returning a u32. Milliseconds since the
    /// Unix epoch fit easily in a long; a current value is near 1.7e12, far below 9.2e18.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_restore_severed_attachments(IntPtr @ptr, RustBuffer @docId, long @sinceEpochMs, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Ids as one encoded sequence, with a u32 count back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_restore_sync_deleted(IntPtr @ptr, RustBuffer @ids, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_row_database_id(IntPtr @ptr, RustBuffer @docId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_row_database_ids(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers (doc id, folder id, title, content) and a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_save_document(IntPtr @ptr, RustBuffer @docId, RustBuffer @folderId, RustBuffer @title, RustBuffer @contentJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Content and base buffers after the doc id, with an encoded result back for the caller to
    /// lift and free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit(IntPtr @ptr, RustBuffer @docId, RustBuffer @contentJson, RustBuffer @base, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Extends the body edit with lineage and snapshot buffers after base.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_after_live(IntPtr @ptr, RustBuffer @docId, RustBuffer @contentJson, RustBuffer @base, RustBuffer @lineage, RustBuffer @snapshot, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Like the after-live form, with a u64 session id inserted between base and lineage. A session
    /// id in the wrong slot would not compile here, because the slot is a scalar and its neighbours
    /// are buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_save_document_body_edit_stamped(IntPtr @ptr, RustBuffer @docId, RustBuffer @contentJson, RustBuffer @base, ulong @sessionId, RustBuffer @lineage, RustBuffer @snapshot, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Five buffers in argument order (doc id, folder id, title, content, base) and an encoded
    /// result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_save_document_edit(IntPtr @ptr, RustBuffer @docId, RustBuffer @folderId, RustBuffer @title, RustBuffer @contentJson, RustBuffer @base, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id, content and base, with an encoded result; the same shape as the body edit above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_save_spreadsheet_edit(IntPtr @ptr, RustBuffer @docId, RustBuffer @contentJson, RustBuffer @base, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// One query buffer in, an encoded result list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_search(IntPtr @ptr, RustBuffer @query, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The u32 limit sits between two buffers. A limit of 0 still crosses as a real value, unlike
    /// the buffer-typed limits used elsewhere.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_search_attachments(IntPtr @ptr, RustBuffer @ftsQuery, uint @limit, RustBuffer @scope, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Two u32 limits, one for notes and one for attachments, follow the query. Swapping them
    /// compiles and silently exchanges the two caps.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_search_with_attachments(IntPtr @ptr, RustBuffer @ftsQuery, uint @noteLimit, uint @attachmentLimit, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A paths buffer in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_on_start(IntPtr @ptr, RustBuffer @paths, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_security_migrate_open_vault(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_default_account(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_disconnecting_account(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and properties text; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_doc_properties(IntPtr @ptr, RustBuffer @docId, RustBuffer @propertiesJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id plus a one-byte open flag, which must be 1 or 0.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_editing_doc(IntPtr @ptr, RustBuffer @docId, sbyte @open, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The favorites travel as one encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_favorites(IntPtr @ptr, RustBuffer @favorites, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_host_account(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A base directory buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_index_base_dir(IntPtr @ptr, RustBuffer @baseDir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_join_account(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A locale tag in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_locale(IntPtr @ptr, RustBuffer @tag, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Doc id and parent id in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_set_note_parent(IntPtr @ptr, RustBuffer @docId, RustBuffer @parentId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The account-free form of the per-account setter above: one password buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_org_password(IntPtr @ptr, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id plus a one-byte on flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_org_vault(IntPtr @ptr, RustBuffer @vaultId, sbyte @on, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_refuse_foreign_spaces(IntPtr @ptr, sbyte @on, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Settings text in as one string buffer; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_settings_json(IntPtr @ptr, RustBuffer @settingsJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The interval crosses as a u32 number of seconds. The getter declared further down returns
    /// the same type, so a value written here reads back as the same number.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_co_edit_interval_secs(IntPtr @ptr, uint @secs, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host(IntPtr @ptr, sbyte @on, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The cap is a single unsigned byte, so it ranges from 0 to 255. A C# int narrowed with an
    /// unchecked cast wraps, turning 300 into 44, so larger values have to be clamped before the
    /// call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_max_sessions(IntPtr @ptr, byte @n, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The port is a u16, from 0 to 65,535. An unchecked cast from int wraps 65,536 to 0, so range
    /// checks belong before the call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_host_port(IntPtr @ptr, ushort @port, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The patterns travel as one encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_ignore_patterns(IntPtr @ptr, RustBuffer @patterns, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u32 seconds value; a negative int cast without a check would arrive as a value near 4.29
    /// billion.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_interval_secs(IntPtr @ptr, uint @secs, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_enabled(IntPtr @ptr, sbyte @enabled, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A server string buffer; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_sync_wan_server(IntPtr @ptr, RustBuffer @server, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A locale tag in; void, like the plain locale setter above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_system_locale(IntPtr @ptr, RustBuffer @tag, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The @ prefix lets the C# keyword checked serve as a parameter name. Three string buffers
    /// precede the one-byte flag, and a one-byte boolean comes back, reading 0 on error.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_set_task_checked(IntPtr @ptr, RustBuffer @docId, RustBuffer @taskKey, RustBuffer @expectedText, sbyte @checked, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_set_vault_backup_enabled(IntPtr @ptr, sbyte @on, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The timestamp is a signed 64-bit millisecond count, and the result is an encoded list. It
    /// takes the same kind of value as the restore call above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_severed_attachment_events(IntPtr @ptr, long @sinceEpochMs, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Old and new password buffers, with the @ prefix making new legal as a name.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_space_password_change(IntPtr @ptr, RustBuffer @old, RustBuffer @new, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The suggestion comes back as an encoded buffer, while the setter and getter for the same
    /// setting use a single byte. The buffer has to be lifted before any comparison with those byte
    /// values.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_suggested_host_max_sessions(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_activity(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// An address buffer in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_sync_add_peer(IntPtr @ptr, RustBuffer @addr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the u32 seconds value that the matching setter above takes.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_sync_co_edit_interval_secs(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u32 limit in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_deleted_docs(IntPtr @ptr, uint @limit, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_sync_deleted_unseen(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_sync_ever_completed(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Getter for the flag set by the one-byte setter above; the value comes back as 1 or 0.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_sync_host(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the unsigned byte written by the setter above, so the value always lies within 0 to
    /// 255.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern byte uniffi_quanotro_ffi_fn_method_memostapp_sync_host_max_sessions(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the u16 port as written by the setter above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_fn_method_memostapp_sync_host_port(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_defaults(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out; it reads back what the patterns setter takes.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_ignore_patterns(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns the u32 seconds value.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_sync_interval_secs(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_sync_is_running(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes two u64 callback handles, listener and then discovery, after two buffers, and returns
    /// a u16 directly. Both handle objects must be registered before the call and stay registered
    /// while Rust can call them. The two handles share a type, so swapping them compiles.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_fn_method_memostapp_sync_start(IntPtr @ptr, RustBuffer @deviceName, RustBuffer @manualPeers, ulong @listener, ulong @discovery, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_status(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same shape as the status call above under a separate symbol.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_status_full(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs; the next two declarations split the same step in two.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_sync_stop(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs; it is the first half of the split stop.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_begin(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Second half of the split stop. It takes a u64 millisecond budget, so a value computed as a
    /// negative long would wrap to a huge budget if cast without a check.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_sync_stop_finish(IntPtr @ptr, ulong @budgetMs, ref UniffiRustCallStatus _uniffi_out_err);

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_enabled(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_sync_wan_server(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_t(IntPtr @ptr, RustBuffer @key, RustBuffer @argsJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and password buffers followed by a one-byte remember flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_unlock(IntPtr @ptr, RustBuffer @path, RustBuffer @password, sbyte @remember, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes only a path: no password buffer crosses the boundary in this variant.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_unlock_cached(IntPtr @ptr, RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes only a path, with the same shape as the cached unlock above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_unlock_device(IntPtr @ptr, RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers: folder id, name, icon and description, with a void return.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_update_folder(IntPtr @ptr, RustBuffer @folderId, RustBuffer @name, RustBuffer @icon, RustBuffer @description, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_account(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, an encoded state out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_account_state(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers in order: owner password, name, device name and platform. It mirrors the
    /// per-account form above without the email.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_add_account_as_owner(IntPtr @ptr, RustBuffer @ownerPassword, RustBuffer @name, RustBuffer @deviceName, RustBuffer @platform, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email and name; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_add_participant(IntPtr @ptr, RustBuffer @email, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Name, email, device name and platform. The order differs from the add-as-owner call above,
    /// where the password leads, so copying argument lists between the two is error-prone.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_identity(IntPtr @ptr, RustBuffer @name, RustBuffer @email, RustBuffer @deviceName, RustBuffer @platform, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A password buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_adopt_space_password(IntPtr @ptr, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A paths buffer in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_eligibility(IntPtr @ptr, RustBuffer @paths, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_enabled(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_forget(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_list(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A paths buffer in, with a u32 count out directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_vault_backup_push(IntPtr @ptr, RustBuffer @paths, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same four-buffer order as the adopt-identity call above: name, email, device name, platform.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_claim_identity_as_owner(IntPtr @ptr, RustBuffer @name, RustBuffer @email, RustBuffer @deviceName, RustBuffer @platform, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_clear_account(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Device id and password; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_device(IntPtr @ptr, RustBuffer @deviceId, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A fingerprint buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_confirm_owner_fingerprint(IntPtr @ptr, RustBuffer @fingerprint, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded fingerprint out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_device_key_fingerprint(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_devices_trust(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_effective_account(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs; the id comes back as an encoded buffer to lift and free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_id(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_vault_identity_deferred(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_inspect_join_target_for_grant(IntPtr @ptr, RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs; the phrase comes back in a buffer that stays in native memory until it is freed.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_key_phrase(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_local_identity(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_vault_needs_space_password(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A password buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_override_owner_key(IntPtr @ptr, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded fingerprint out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_own_owner_key_fingerprint(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_candidates(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded fingerprint out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_fingerprint(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_vault_owner_key_unpublished(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs; the path comes back as an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_path(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_pending_device_confirmations(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A password buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_publish_owner_key(IntPtr @ptr, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Device name and platform; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_refresh_this_device(IntPtr @ptr, RustBuffer @deviceName, RustBuffer @platform, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A device id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_reject_device(IntPtr @ptr, RustBuffer @deviceId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Device id and password; void. The plural form below takes a sequence and returns a count.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_device(IntPtr @ptr, RustBuffer @deviceId, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Device ids as one encoded sequence plus a password, with a u32 count back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_devices(IntPtr @ptr, RustBuffer @deviceIds, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user(IntPtr @ptr, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Same as the plain removal with a password buffer appended.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_remove_user_signed(IntPtr @ptr, RustBuffer @email, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_removed_notice_key(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A fingerprint in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_repin_owner_key(IntPtr @ptr, RustBuffer @fingerprint, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_restore_apply_defaults(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_roster_for_review(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostapp_vault_self_removed_by_roster(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id and email; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_account(IntPtr @ptr, RustBuffer @vaultId, RustBuffer @email, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email and level buffers; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant(IntPtr @ptr, RustBuffer @email, RustBuffer @level, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The signed form adds a password buffer after level.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_default_grant_signed(IntPtr @ptr, RustBuffer @email, RustBuffer @level, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email, section id and level as three string buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant(IntPtr @ptr, RustBuffer @email, RustBuffer @sectionId, RustBuffer @level, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The signed form appends a password after the same three buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_section_grant_signed(IntPtr @ptr, RustBuffer @email, RustBuffer @sectionId, RustBuffer @level, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Email and role; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role(IntPtr @ptr, RustBuffer @email, RustBuffer @role, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The signed form appends a password after email and role.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostapp_vault_set_user_role_signed(IntPtr @ptr, RustBuffer @email, RustBuffer @role, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u32 number of days in, an encoded list out. A caller's negative int would wrap to a huge
    /// day count unless checked first.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_stale_devices(IntPtr @ptr, uint @days, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte flag in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_stats(IntPtr @ptr, sbyte @includeDiskUsage, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_trust_state(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostapp_vault_unshared_changes(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostapp_vault_users(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an object pointer rather than a buffer, and the caller owns one reference to it,
    /// which must be released through the matching free function. On error the pointer is zero.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_method_memostvaults_active_session(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded id out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_active_vault_id(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a vault id and an app object pointer. The app pointer counts as its own reference in
    /// the call, so it must be a live pointer obtained through the clone function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_adopt(IntPtr @ptr, RustBuffer @vaultId, IntPtr @app, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, encoded settings out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_ai_space_settings(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_cli_bin_on_path(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_memostvaults_delete_semantic_index(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, an encoded entry out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_entry(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_has_cached_password(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_install_agent_skill(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A helper path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_install_cli_symlink(IntPtr @ptr, RustBuffer @helperPath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_list(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id buffer plus a u32 limit; here the limit is a scalar, so 0 crosses as a real zero.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_activity(IntPtr @ptr, RustBuffer @vaultId, uint @limit, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A bridge path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_claude_code_command(IntPtr @ptr, RustBuffer @bridgePath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A client id in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_client_usage(IntPtr @ptr, RustBuffer @clientId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_clients(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Id and decision as two string buffers; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_mcp_decide_client(IntPtr @ptr, RustBuffer @id, RustBuffer @decision, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_mcp_enabled(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A bridge path in, an encoded result out; the form below adds a leading directory buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_claude_desktop(IntPtr @ptr, RustBuffer @bridgePath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Directory first, then bridge path; both are strings, so their order is the only thing
    /// telling them apart.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_claude_desktop_in(IntPtr @ptr, RustBuffer @dir, RustBuffer @bridgePath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A bridge path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_codex(IntPtr @ptr, RustBuffer @bridgePath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Directory then bridge path, the same order as the other directory-taking install call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_mcp_install_codex_in(IntPtr @ptr, RustBuffer @dir, RustBuffer @bridgePath, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_mcp_is_running(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// An id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_mcp_remove_client(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id, doc id and selection text as three string buffers; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_mcp_set_focus(IntPtr @ptr, RustBuffer @vaultId, RustBuffer @docId, RustBuffer @selectionJson, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A directory buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_mcp_set_socket_dir(IntPtr @ptr, RustBuffer @dir, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The only argument is a u64 listener handle. Its object must be registered, and the listener
    /// vtable installed, before Rust can call it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_mcp_start(IntPtr @ptr, ulong @listener, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Four buffers (path, kind, bookmark, name) with an encoded result back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_register(IntPtr @ptr, RustBuffer @path, RustBuffer @kind, RustBuffer @iosBookmark, RustBuffer @name, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes an app object pointer and returns an encoded buffer. The pointer must be a live
    /// reference prepared with the clone function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_register_open_vault(IntPtr @ptr, IntPtr @app, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_remove(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_semantic_enabled(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in, an encoded status out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_semantic_status(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns an object pointer for a vault id. The caller owns its single reference, and a zero
    /// pointer comes back when the status reports an error.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern IntPtr uniffi_quanotro_ffi_fn_method_memostvaults_session(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_active(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id and a settings buffer; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_ai_space_settings(IntPtr @ptr, RustBuffer @vaultId, RustBuffer @settings, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id, name, icon and color as four buffers; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_appearance(IntPtr @ptr, RustBuffer @vaultId, RustBuffer @name, RustBuffer @icon, RustBuffer @color, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_mcp_enabled(IntPtr @ptr, sbyte @enabled, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The vault ids go in as one encoded sequence.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_order(IntPtr @ptr, RustBuffer @vaultIds, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Vault id, path, kind and bookmark; it shares the path, kind and bookmark order with the
    /// register call above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_path(IntPtr @ptr, RustBuffer @vaultId, RustBuffer @path, RustBuffer @kind, RustBuffer @iosBookmark, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A single one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_set_semantic_enabled(IntPtr @ptr, sbyte @enabled, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Output path, base directory and spaces buffers, with an encoded result back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_destination(IntPtr @ptr, RustBuffer @outPath, RustBuffer @baseDir, RustBuffer @spaces, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and password in, a one-byte boolean out that reads 0 on error.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_settings_password(IntPtr @ptr, RustBuffer @path, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path, vault id and password in, a one-byte boolean out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_check_space_password(IntPtr @ptr, RustBuffer @path, RustBuffer @vaultId, RustBuffer @password, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Five buffers, with the password second. An encoded result comes back to lift and free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_create(IntPtr @ptr, RustBuffer @outPath, RustBuffer @password, RustBuffer @baseDir, RustBuffer @spaces, RustBuffer @appVersion, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_inspect(IntPtr @ptr, RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Five buffers: path, settings password, spaces, base directory and spaces now. The two spaces
    /// buffers share a type, so their positions matter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_restore(IntPtr @ptr, RustBuffer @path, RustBuffer @settingsPassword, RustBuffer @spaces, RustBuffer @baseDir, RustBuffer @spacesNow, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and settings password in, an encoded list out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_memostvaults_snapshot_space_names(IntPtr @ptr, RustBuffer @path, RustBuffer @settingsPassword, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_stop_all_sync(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A vault id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_memostvaults_touch_opened(IntPtr @ptr, RustBuffer @vaultId, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded catalog out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_speechmodels_catalog(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A model id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechmodels_delete_model(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A model id in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechmodels_download_cancel(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A model id in, an encoded progress out; each poll allocates a new buffer to free.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_speechmodels_download_progress(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A model id in; void, so any failure to start shows only in the status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechmodels_download_start(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A model id in, an encoded path out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_speechmodels_model_path(IntPtr @ptr, RustBuffer @id, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_method_speechmodels_speaker_model(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs on a session pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechsession_cancel(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs on a session pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechsession_finish(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with no inputs on a session pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechsession_flush_chunk(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte held flag, which must be 1 or 0.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechsession_hold(IntPtr @ptr, sbyte @held, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// The samples cross as one encoded buffer, so each push copies the whole chunk into native
    /// memory; bigger chunks mean bigger copies per call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_method_speechsession_push_samples(IntPtr @ptr, RustBuffer @samples, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u32 count directly.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern uint uniffi_quanotro_ffi_fn_method_speechsession_queued(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Returns a u64 directly, wide enough that a sample count cannot overflow it in practice.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ulong uniffi_quanotro_ffi_fn_method_speechsession_unsegmented_samples(IntPtr @ptr, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A u32 timeout in milliseconds and a one-byte boolean back. On error the byte reads 0, the
    /// same as false, so the status must be checked before treating a 0 as a timeout.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_method_speechsession_wait_idle(IntPtr @ptr, uint @timeoutMs, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A free function with no object pointer. The status is its only parameter, and the result is
    /// an encoded buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_attachment_text_notices(ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Takes a u64 handle for a credential store object. The matching vtable has to be installed,
    /// and the object registered, before Rust uses the handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_func_install_credential_store(ulong @store, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path buffer in; void.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_func_remove_empty_default_vault_dir(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs beyond the status, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_semantic_notices(ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// No inputs beyond the status, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_speech_notices(ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Void with only the status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_func_speech_shutdown(ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A one-byte boolean with only the status as its parameter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern sbyte uniffi_quanotro_ffi_fn_func_speech_supported(ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_cloud_folder_kind(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_inspect_create_target(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Path and phrase as two string buffers, with an encoded result back.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_inspect_join_target(RustBuffer @path, RustBuffer @phrase, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_peek_phrase(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_probe(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_role_locked(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A base directory in; the @ prefix lets the keyword base serve as the name.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_scan_base(RustBuffer @base, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_stats_locked(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// A path in, an encoded result out.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern RustBuffer uniffi_quanotro_ffi_fn_func_vault_wrap_kind(RustBuffer @path, ref UniffiRustCallStatus _uniffi_out_err);

    /// <summary>
    /// Registers a table of function pointers for one callback interface and takes no status, so it
    /// reports nothing back. Rust keeps the pointer, so the memory behind it must stay valid and
    /// unmoved for the rest of the process; a struct the garbage collector can relocate or collect
    /// would leave Rust calling through stale addresses.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_coeditlistener(IntPtr @vtable);

    /// <summary>
    /// Registers the credential store vtable. It must run before any handle for that interface
    /// reaches Rust, such as the one passed to the install function above.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_credentialstore(IntPtr @vtable);

    /// <summary>
    /// Registers the discovery provider vtable; the handles passed as discovery arguments depend on
    /// it being in place.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_discoveryprovider(IntPtr @vtable);

    /// <summary>
    /// Registers a listener vtable used by the u64 listener handle passed to the start call on the
    /// vault registry.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_mcplistener(IntPtr @vtable);

    /// <summary>
    /// Registers another callback vtable; like the others, it takes a raw pointer with no status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_platformtextprovider(IntPtr @vtable);

    /// <summary>
    /// Registers the speech listener vtable, which the handle given to the speech session
    /// constructor relies on.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_speechlistener(IntPtr @vtable);

    /// <summary>
    /// Registers the sync listener vtable, which the listener handle passed to the sync start call
    /// relies on.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern void uniffi_quanotro_ffi_fn_init_callback_vtable_synclistener(IntPtr @vtable);

    /// <summary>
    /// The checksum functions take no arguments and no status, because they cannot fail. Each
    /// returns a 16-bit fingerprint of one function's interface, and comparing it with the value
    /// these bindings were generated against detects a native library built from a different
    /// definition.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_attachment_text_notices();

    /// <summary>
    /// Fingerprint for the credential store install function, whose u64 handle argument has to
    /// agree in width with the native side.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_install_credential_store();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_install_platform_text_provider();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_mcp_registered_bridge();

    /// <summary>
    /// Fingerprint for the empty-directory removal function; a changed argument list on the native
    /// side would change this value.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_remove_empty_default_vault_dir();

    /// <summary>
    /// Fingerprint for one of the free notice functions that take only the status.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_semantic_notices();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_set_background_extraction_paused();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_set_keychain_service();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_set_preferred_extraction_vault();

    /// <summary>
    /// Fingerprint read with no arguments, like every checksum in this class.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_set_user_home();

    /// <summary>
    /// Fingerprint for the speech notices function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_speech_notices();

    /// <summary>
    /// Fingerprint for the speech shutdown function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_speech_shutdown();

    /// <summary>
    /// Fingerprint for the speech-supported query.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_speech_supported();

    /// <summary>
    /// Fingerprint for the cloud folder kind function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_cloud_folder_kind();

    /// <summary>
    /// Fingerprint for the create-target inspection function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_inspect_create_target();

    /// <summary>
    /// Fingerprint for the join-target inspection function, which takes two string buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_inspect_join_target();

    /// <summary>
    /// Fingerprint for the phrase peek function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_peek_phrase();

    /// <summary>
    /// Fingerprint for the vault probe function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_probe();

    /// <summary>
    /// Fingerprint for the locked role function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_role_locked();

    /// <summary>
    /// Fingerprint for the base scan function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_scan_base();

    /// <summary>
    /// Fingerprint for the locked stats function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_stats_locked();

    /// <summary>
    /// Fingerprint for the wrap kind function, the last of the free-function checksums.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_func_vault_wrap_kind();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_embedmodelffi_cancel();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_embedmodelffi_delete();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_embedmodelffi_info();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_embedmodelffi_progress();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_embedmodelffi_start_download();

    /// <summary>
    /// Method checksums start here. Each fingerprints one method's argument and return types, so a
    /// change such as a u32 becoming a u64 on the native side produces a different value.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_add_as_owner();

    /// <summary>
    /// Fingerprint for the per-account backup eligibility method.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_eligibility();

    /// <summary>
    /// Fingerprint for the per-account backup flag getter, which returns a one-byte boolean.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_forget();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_list();

    /// <summary>
    /// Fingerprint for the per-account push method with its u32 result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_backup_push();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_claim_host();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_device_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_context();

    /// <summary>
    /// Fingerprint for the per-account submit method.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_iap_submit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_org_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_org_refresh();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_org_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_refresh();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_release_host();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_remove();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_set_backup_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_account_set_org_password();

    /// <summary>
    /// Fingerprint for the accounts getter with no arguments.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_accounts_json();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_add_folder_file();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_all_strings();

    /// <summary>
    /// Fingerprint for the transcript append method with its three buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_append_transcript_paragraphs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_legacy_count();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_at_rest_notice_key();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_index();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_live_ref_count();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_orphans();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_pending();

    /// <summary>
    /// Fingerprint for the attachment text method, which mixes a u64 offset with a u32 limit; a
    /// change to either width would show up here.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_info();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_list();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_attachment_text_progress();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_available_locales();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_destination();

    /// <summary>
    /// Fingerprint for the point password check with its five buffers and one-byte result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_check_point_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_note_locked();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_points();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_prefs();

    /// <summary>
    /// Fingerprint for the restore-point method, the one with seven buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_restore_point();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_run_now();

    /// <summary>
    /// Fingerprint for the preference setter that interleaves a flag, a u32 and buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_set_prefs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_sources();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_backup_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_bootstrap_index_if_needed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_change_owner_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_change_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_check_space_integrity();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_clean_up_stray_note_files();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_clear_lock_diag();

    /// <summary>
    /// The co-edit method checksums follow. Several of these methods take u64 session ids and hlc
    /// values alongside buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_close();

    /// <summary>
    /// Fingerprint for the fold notification with two u64 scalars and two buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_folded();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_has_uncovered_own_ops();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_needs_fold();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_note_claim();

    /// <summary>
    /// Fingerprint for the open method that carries a listener handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_open();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_awareness();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_push_updates();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_seeded();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_stamp_only();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_coedit_sync();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_convert_late_legacy();

    /// <summary>
    /// Fingerprint for the copy method that takes a second object pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_copy_folder_to_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_daily_note();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_database();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_database();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_inline_spreadsheet();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_joining_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_section();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_spreadsheet_from_body();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_subnote();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_create_vault_local();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_current_locale();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_daily_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_get();

    /// <summary>
    /// Fingerprint for the dashboard query; the bucket variant below has its own value despite the
    /// identical signature.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_query_bucket();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_dashboard_save();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_adopt_note();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_at_top();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_create_row_with_value();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_create_template();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_column();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_option();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_delete_view();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_duplicate_row();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_get();

    /// <summary>
    /// Fingerprint for the limited database getter, whose limit is a buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_get_limited();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_rows();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_reorder_views();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_save_view();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_set_row_value();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_set_schema();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_database_template();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_document();

    /// <summary>
    /// Fingerprint for the delete variant that returns a u32.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_document_with_attachments();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_documents();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_folder_file();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_section();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_delete_unused_attachments();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_detach_subnote();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_dismiss_at_rest_notice();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_access();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_body_pending();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_disk_stamp();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_editors();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_exclusive_attachments();

    /// <summary>
    /// Fingerprint for the version content method with its signed 64-bit id.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_doc_version_content();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_docs_with_tag();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_document_meta();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_duplicate_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_and_count_waiting();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_empty_trash_progress();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_ensure_home_section();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sidebar_blocks();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_ensure_sort_order();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_export_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_export_note();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_fetch_bookmark_image();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_fetch_image();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_fetch_url_text();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_folder_access();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_folder_access_levels();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_forget_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_get_backlinks();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_get_doc_properties();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_get_favorites();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_get_graph();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_get_settings_json();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_held_deletions();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_host_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_context();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_iap_apple_submit();

    /// <summary>
    /// Fingerprint for the byte-buffer attachment import.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_attachment_from_path_as();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_enex();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_epub();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_html();

    /// <summary>
    /// Fingerprint for the URL import with its trailing one-byte flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_html_url();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_jwpub();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_markdown();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_note();

    /// <summary>
    /// Fingerprint for the import method with three flags and a signed minutes offset.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_notion();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_plan();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_pptx();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_import_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_inline_database_hosts();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_is_org_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_is_unlocked();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_cancel();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_existing_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_request_respond_signed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_requests();

    /// <summary>
    /// Fingerprint for the join send method that takes a u64 discovery handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_send();

    /// <summary>
    /// Fingerprint for the from-backup join send, whose discovery argument is a buffer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_send_from_backup();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_join_stop();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_all_folder_files();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_conflicted_docs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_database_ids();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_doc_versions();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_documents();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_folder_files();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_folders();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_note_children();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_sections();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_sidebar_blocks();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheet_ids();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_spreadsheets();

    /// <summary>
    /// Fingerprint for the tags listing that takes three buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_tags();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_tasks();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_list_trash();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_load_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_load_document_for_edit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_load_spreadsheet_for_edit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_lock();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_lock_diag();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_manifest_fold_blocked();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_mark_sync_deleted_seen();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_migrate_attachments_to_plaintext();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_move_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_move_documents();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_move_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_move_folder_file();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_note_cards();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_notion_import_progress();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_notion_plan();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_enforce();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_forget_share();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_push_share();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_refresh();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_org_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pptx_import_available();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_claim_host();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_clear();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_login();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_poll();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_pair_start_fresh();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_refresh();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_release_host();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_pro_verify();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_purge_sync_deleted();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_read_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_rebuild_index();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_regenerate_key_phrase();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_relabel_transcript_speakers();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_relocate_index();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_remember_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_removal_verification();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_remove_favorite();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_removed_and_verified();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_rename_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_rename_folder_file();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_documents();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_folders();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_note_children();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sections();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_blocks();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reorder_sidebar_children();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_replace_attachment();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_replace_late_legacy_manifest();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_require_add_beside();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_reset_editing();

    /// <summary>
    /// Fingerprint for the held deletion resolver with its flag and u32 result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_resolve_held_deletions();

    /// <summary>
    /// Fingerprint for the version restore taking a doc id and a long.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_doc_version();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_folder_file();

    /// <summary>
    /// Fingerprint for the severed attachment restore with its millisecond timestamp.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_severed_attachments();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_restore_sync_deleted();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_row_database_id();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_row_database_ids();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_document();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_after_live();

    /// <summary>
    /// Fingerprint for the stamped body edit, the one with a u64 session id between buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_document_body_edit_stamped();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_document_edit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_save_spreadsheet_edit();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_search();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_search_attachments();

    /// <summary>
    /// Fingerprint for the combined search with its two u32 limits.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_search_with_attachments();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_on_start();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_security_migrate_open_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_default_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_disconnecting_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_doc_properties();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_editing_doc();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_favorites();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_host_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_index_base_dir();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_join_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_locale();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_note_parent();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_org_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_org_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_refuse_foreign_spaces();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_settings_json();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_co_edit_interval_secs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host();

    /// <summary>
    /// Fingerprint for the single-byte session cap setter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_max_sessions();

    /// <summary>
    /// Fingerprint for the u16 port setter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_host_port();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_ignore_patterns();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_interval_secs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_sync_wan_server();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_system_locale();

    /// <summary>
    /// Fingerprint for the task check method, whose flag parameter needed the @ prefix.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_task_checked();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_set_vault_backup_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_severed_attachment_events();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_space_password_change();

    /// <summary>
    /// Fingerprint for the suggestion getter that returns a buffer rather than a byte.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_suggested_host_max_sessions();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_activity();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_add_peer();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_co_edit_interval_secs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_docs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_deleted_unseen();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_ever_completed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_host();

    /// <summary>
    /// Fingerprint for the single-byte session cap getter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_max_sessions();

    /// <summary>
    /// Fingerprint for the u16 port getter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_host_port();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_defaults();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_ignore_patterns();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_interval_secs();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_is_running();

    /// <summary>
    /// Fingerprint for the sync start method with two handle arguments and a u16 result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_start();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_status_full();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_begin();

    /// <summary>
    /// Fingerprint for the second half of the split stop, which takes a u64 budget.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_stop_finish();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_sync_wan_server();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_t();

    /// <summary>
    /// Fingerprint for the unlock method with its trailing remember flag.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_unlock();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_unlock_cached();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_unlock_device();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_update_folder();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_account_state();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_account_as_owner();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_add_participant();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_identity();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_adopt_space_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_eligibility();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_forget();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_list();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_backup_push();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_claim_identity_as_owner();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_clear_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_device();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_confirm_owner_fingerprint();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_device_key_fingerprint();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_devices_trust();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_effective_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_id();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_identity_deferred();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_inspect_join_target_for_grant();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_key_phrase();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_local_identity();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_needs_space_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_override_owner_key();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_own_owner_key_fingerprint();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_candidates();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_fingerprint();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_owner_key_unpublished();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_pending_device_confirmations();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_publish_owner_key();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_refresh_this_device();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_reject_device();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_device();

    /// <summary>
    /// Fingerprint for the plural device removal with its u32 result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_devices();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_remove_user_signed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_removed_notice_key();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_repin_owner_key();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_restore_apply_defaults();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_roster_for_review();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_self_removed_by_roster();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_account();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_default_grant_signed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_section_grant_signed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_set_user_role_signed();

    /// <summary>
    /// Fingerprint for the stale device query taking a u32 day count.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_stale_devices();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_stats();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_trust_state();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_unshared_changes();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostapp_vault_users();

    /// <summary>
    /// Vault registry checksums start here, beginning with the method that returns an object
    /// pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_active_session();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_active_vault_id();

    /// <summary>
    /// Fingerprint for the adopt method that takes an app object pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_adopt();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_ai_space_settings();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_cli_bin_on_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_delete_semantic_index();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_entry();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_has_cached_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_install_agent_skill();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_install_cli_symlink();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_list();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_activity();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_claude_code_command();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_client_usage();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_clients();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_decide_client();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_claude_desktop_in();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_install_codex_in();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_is_running();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_remove_client();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_focus();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_set_socket_dir();

    /// <summary>
    /// Fingerprint for the start method whose only argument is a listener handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_mcp_start();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_register();

    /// <summary>
    /// Fingerprint for the register method that takes an app object pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_register_open_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_remove();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_semantic_status();

    /// <summary>
    /// Fingerprint for the session method that returns an object pointer.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_session();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_active();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_ai_space_settings();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_appearance();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_mcp_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_order();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_set_semantic_enabled();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_destination();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_settings_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_check_space_password();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_create();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_inspect();

    /// <summary>
    /// Fingerprint for the snapshot restore with its five buffers.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_restore();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_snapshot_space_names();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_stop_all_sync();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_memostvaults_touch_opened();

    /// <summary>
    /// Speech model method checksums start here.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_catalog();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_delete_model();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_download_cancel();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_download_progress();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_download_start();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_model_path();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechmodels_speaker_model();

    /// <summary>
    /// Speech session method checksums start here.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_cancel();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_finish();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_flush_chunk();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_hold();

    /// <summary>
    /// Fingerprint for the sample push, whose buffer carries the audio chunk.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_push_samples();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_queued();

    /// <summary>
    /// Fingerprint for the u64 sample count getter.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_unsegmented_samples();

    /// <summary>
    /// Fingerprint for the idle wait with its u32 timeout and one-byte result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechsession_wait_idle();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_embedmodelffi_new();

    /// <summary>
    /// Constructor checksums follow. They fingerprint each constructor's arguments and its object
    /// pointer result.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_memostapp_for_vault();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_memostapp_new();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_memostvaults_new();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_speechmodels_new();

    /// <summary>
    /// Fingerprint for the speech session constructor, which takes three buffers and a listener
    /// handle.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_constructor_speechsession_start();

    /// <summary>
    /// Callback method checksums start here. They fingerprint methods that the .NET side implements
    /// and Rust calls through the registered vtables, so a mismatch means the two sides disagree on
    /// a callback's arguments.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_updates();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_awareness();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_sync_diff();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_role();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_apply();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_rebind();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_participants();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_save_now();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_coeditlistener_on_closed_classic();

    /// <summary>
    /// Fingerprints for the credential store callbacks start here; these are the methods Rust calls
    /// through the handle given to the install function.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_credentialstore_get();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_credentialstore_set();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_credentialstore_delete();

    /// <summary>
    /// Fingerprints for the discovery provider callbacks begin here; they cover the methods behind
    /// the discovery handles.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_discoveryprovider_advertise();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_discoveryprovider_peers();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_discoveryprovider_stop();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_discoveryprovider_health();

    /// <summary>
    /// Fingerprints for the listener passed to the vault registry's start call begin here.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_mcplistener_vault_changed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_mcplistener_approval_requested();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_mcplistener_daily_note_title();

    /// <summary>
    /// Fingerprints for another callback interface begin here, one for each method Rust can call on
    /// it.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_platformtextprovider_engine();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_platformtextprovider_handles_pdf();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_platformtextprovider_ocr_image();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_platformtextprovider_pdf_text();

    /// <summary>
    /// Fingerprints for the speech listener callbacks, which the session constructor's handle
    /// relies on.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_state();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_sentence();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_speakers();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_pending();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_error();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_speechlistener_on_finished();

    /// <summary>
    /// Fingerprints for the sync listener callbacks, the methods reached through the handle given
    /// to the sync start call.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_synclistener_vault_changed();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_synclistener_status();

    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_synclistener_join_requested();

    /// <summary>
    /// The last callback fingerprint; as with the others, it has no arguments and no status, since
    /// reading it cannot fail.
    /// </summary>
    [DllImport("quanotro_ffi", CallingConvention = CallingConvention.Cdecl)]
    public static extern ushort uniffi_quanotro_ffi_checksum_method_synclistener_presence_changed();
}
