/*
 * Declares the shapes the native Rust library uses to call into .NET and to hand back async
 * results, plus the converter that moves strings across that boundary. Each callback-interface
 * delegate takes a ulong handle first, then the lowered arguments, then a result slot, then a ref
 * status record the callee fills in. Per-interface vtable structs hold those callbacks as raw
 * function pointers in a fixed order. Future-completion delegates pair a callback datum with a
 * by-value result struct holding a return value and call status. FfiConverterString encodes
 * strings as UTF-8, either as a whole RustBuffer (Lift/Lower) or length-prefixed inside a
 * BigEndianStream (Read/Write/AllocationSize).
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace uniffi.quanotro_ffi {
    internal static partial class _UniFFILib {
        /// <summary>
        /// Cdecl must match the calling convention of the native caller, or arguments and stack
        /// cleanup go wrong when the delegate is marshaled to a function pointer. The result comes
        /// back through the ref RustBuffer, and failures are reported by writing into the ref
        /// status rather than by throwing across the boundary.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCredentialStoreMethod0(
            ulong uniffiHandle,
            RustBuffer service,RustBuffer account,
            ref RustBuffer uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// The one-byte result goes out as a signed byte through a ref slot; the native side reads
        /// only that byte, so the callee must write a value that fits in sbyte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCredentialStoreMethod1(
            ulong uniffiHandle,
            RustBuffer service,RustBuffer account,RustBuffer secret,
            ref sbyte uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceCredentialStoreMethod2(
            ulong uniffiHandle,
            RustBuffer service,RustBuffer account,
            ref sbyte uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Here the result slot is a raw IntPtr rather than a typed ref, so this signature carries
        /// no typed return value for managed code to fill in. The port is a ushort, which limits it
        /// to 0–65535.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceDiscoveryProviderMethod0(
            ulong uniffiHandle,
            RustBuffer deviceId,ushort port,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceDiscoveryProviderMethod1(
            ulong uniffiHandle,
            ref RustBuffer uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceDiscoveryProviderMethod2(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceDiscoveryProviderMethod3(
            ulong uniffiHandle,
            ref RustBuffer uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Takes only the handle and has no status parameter, so a failure inside it cannot be
        /// reported back through this signature.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceFree(
            ulong handle
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceMcpListenerMethod0(
            ulong uniffiHandle,
            RustBuffer vaultId,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceMcpListenerMethod1(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceMcpListenerMethod2(
            ulong uniffiHandle,
            RustBuffer vaultId,RustBuffer isoDate,
            ref RustBuffer uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod0(
            ulong uniffiHandle,
            RustBuffer state,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// The two timestamps arrive as unsigned 64-bit values, so a start before an end is not
        /// enforced here; for example startMs 1500 and endMs 4200 pass through unchanged, alongside
        /// two RustBuffer-encoded values.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod1(
            ulong uniffiHandle,
            RustBuffer text,ulong startMs,ulong endMs,RustBuffer speaker,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod2(
            ulong uniffiHandle,
            RustBuffer changes,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// The count is a uint, so it can never arrive negative; zero is a valid value the callee
        /// must accept.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod3(
            ulong uniffiHandle,
            uint count,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod4(
            ulong uniffiHandle,
            RustBuffer message,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSpeechListenerMethod5(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSyncListenerMethod0(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSyncListenerMethod1(
            ulong uniffiHandle,
            RustBuffer s,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSyncListenerMethod2(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiCallbackInterfaceSyncListenerMethod3(
            ulong uniffiHandle,
            IntPtr uniffiOutReturn,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// A handle plus a function pointer stored as IntPtr; the pointer is not a managed
        /// delegate, so nothing here keeps a delegate alive on its behalf.
        /// </summary>
        public struct UniffiForeignFuture
        {
            public ulong handle;
            public IntPtr free;
        }
        /// <summary>
        /// Each completion delegate receives the callbackData it was registered with, plus a result
        /// struct passed by value, so the receiver gets a copy of both the value and the status.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteF32(ulong callbackData, UniffiForeignFutureStructF32 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteF64(ulong callbackData, UniffiForeignFutureStructF64 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI16(ulong callbackData, UniffiForeignFutureStructI16 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI32(ulong callbackData, UniffiForeignFutureStructI32 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI64(ulong callbackData, UniffiForeignFutureStructI64 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteI8(ulong callbackData, UniffiForeignFutureStructI8 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompletePointer(ulong callbackData, UniffiForeignFutureStructPointer result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteRustBuffer(ulong callbackData, UniffiForeignFutureStructRustBuffer result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU16(ulong callbackData, UniffiForeignFutureStructU16 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU32(ulong callbackData, UniffiForeignFutureStructU32 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU64(ulong callbackData, UniffiForeignFutureStructU64 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteU8(ulong callbackData, UniffiForeignFutureStructU8 result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureCompleteVoid(ulong callbackData, UniffiForeignFutureStructVoid result);
        /// <summary>
        /// Only a handle is passed, with no status, matching the shape of the callback-interface
        /// free delegate.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiForeignFutureFree(ulong handle);
        /// <summary>
        /// The field order, returnValue then callStatus, defines the struct's sequential memory
        /// layout and must match what the native side reads; swapping them would misread every
        /// result.
        /// </summary>
        public struct UniffiForeignFutureStructF32
        {
            public float returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructF64
        {
            public double returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructI16
        {
            public short returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructI32
        {
            public int returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructI64
        {
            public long returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructI8
        {
            public sbyte returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructPointer
        {
            public IntPtr returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructRustBuffer
        {
            public RustBuffer returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructU16
        {
            public ushort returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructU32
        {
            public uint returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructU64
        {
            public ulong returnValue;
            public UniffiRustCallStatus callStatus;
        }
        public struct UniffiForeignFutureStructU8
        {
            public byte returnValue;
            public UniffiRustCallStatus callStatus;
        }
        /// <summary>
        /// Has no returnValue field, so a completion for a void result carries only the call
        /// status.
        /// </summary>
        public struct UniffiForeignFutureStructVoid
        {
            public UniffiRustCallStatus callStatus;
        }
        /// <summary>
        /// The native side passes back the data value together with a one-byte poll result; the
        /// data value is opaque here and is only passed through.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void UniffiRustFutureContinuationCallback(ulong data, sbyte pollResult);
        /// <summary>
        /// The pointers are laid out in declaration order, so inserting, removing or reordering a
        /// field shifts every later pointer and makes the native side call the wrong function;
        /// uniffiFree is placed last in each vtable.
        /// </summary>
        public struct UniffiVTableCallbackInterfaceCredentialStore
        {
            public IntPtr get;
            public IntPtr set;
            public IntPtr delete;
            public IntPtr uniffiFree;
        }
        public struct UniffiVTableCallbackInterfaceDiscoveryProvider
        {
            public IntPtr advertise;
            public IntPtr peers;
            public IntPtr stop;
            public IntPtr health;
            public IntPtr uniffiFree;
        }
        public struct UniffiVTableCallbackInterfaceMcpListener
        {
            public IntPtr vaultChanged;
            public IntPtr approvalRequested;
            public IntPtr dailyNoteTitle;
            public IntPtr uniffiFree;
        }
        public struct UniffiVTableCallbackInterfaceSpeechListener
        {
            public IntPtr onState;
            public IntPtr onSentence;
            public IntPtr onSpeakers;
            public IntPtr onPending;
            public IntPtr onError;
            public IntPtr onFinished;
            public IntPtr uniffiFree;
        }
        public struct UniffiVTableCallbackInterfaceSyncListener
        {
            public IntPtr vaultChanged;
            public IntPtr status;
            public IntPtr joinRequested;
            public IntPtr presenceChanged;
            public IntPtr uniffiFree;
        }
    }
    /// <summary>
    /// Strings cross the boundary as UTF-8 bytes; lengths are always byte counts, not char counts.
    /// </summary>
    class FfiConverterString: FfiConverter<String, RustBuffer> {
        public static FfiConverterString INSTANCE = new FfiConverterString();
        /// <summary>
        /// Reads exactly len bytes from the buffer and decodes them; the finally frees the buffer
        /// even when the length conversion or the read throws, so Lift consumes its argument and
        /// the caller must not free it again. Convert.ToInt32 throws OverflowException if len is
        /// outside int range.
        /// </summary>
        public override String Lift(RustBuffer value) {
            try {
                var bytes = value.AsStream().ReadBytes(Convert.ToInt32(value.len));
                // Encoding.UTF8 replaces invalid byte sequences with U+FFFD instead of throwing,
                // so malformed input still yields a string.
                return System.Text.Encoding.UTF8.GetString(bytes);
            } finally {
                RustBuffer.Free(value);
            }
        }
        /// <summary>
        /// Expects a 4-byte length prefix followed by that many bytes, the same layout Write
        /// produces; for "héllo" the prefix is 6 because é takes two bytes.
        /// </summary>
        public override String Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            var bytes = stream.ReadBytes(length);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
        /// <summary>
        /// Produces a buffer holding only the raw bytes, with no length prefix, unlike Write; a
        /// null string makes GetBytes throw ArgumentNullException before anything is allocated.
        /// </summary>
        public override RustBuffer Lower(String value) {
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            // The allocation is sized from the encoded byte length, not value.Length, so
            // multi-byte characters fit exactly.
            var rbuf = RustBuffer.Alloc(bytes.Length);
            rbuf.AsWriteableStream().WriteBytes(bytes);
            return rbuf;
        }
        /// <summary>
        /// Must agree with Write byte for byte, since callers presumably size buffers from it: 4
        /// bytes of prefix plus the UTF-8 byte count, so "€" (one char, three bytes) needs 7 and
        /// the empty string needs 4.
        /// </summary>
        public override int AllocationSize(String value) {
            int byteCount = System.Text.Encoding.UTF8.GetByteCount(value);
            return 4 + byteCount;
        }
        /// <summary>
        /// The length is written before the bytes so Read can tell where the string ends inside a
        /// stream that holds other values.
        /// </summary>
        public override void Write(String value, BigEndianStream stream) {
            var bytes = System.Text.Encoding.UTF8.GetBytes(value);
            stream.WriteInt(bytes.Length);
            stream.WriteBytes(bytes);
        }
    }
}
