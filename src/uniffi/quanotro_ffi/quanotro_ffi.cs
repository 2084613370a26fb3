/*
 * FfiConverterTypeQuanotroApp lets an app object itself cross the boundary as a raw 64-bit handle,
 * which CopyFolderToVault uses to pass a second instance.
 */
using System;

namespace uniffi.quanotro_ffi {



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
