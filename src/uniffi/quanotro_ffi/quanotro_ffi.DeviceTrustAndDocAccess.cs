/*
 * Converts device-trust and document-access records to and from a big-endian byte stream, one
 * field at a time. Each converter's Write, Read and AllocationSize must agree on field order and
 * types. Write emits the fields in a fixed sequence, AllocationSize sums the sizes of those same
 * fields, and Read takes them back in that sequence. The converters keep no per-call state, so
 * callers reuse the static INSTANCE.
 */
#nullable enable

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 419
#pragma warning disable CS0162

using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi {
    /// <summary>
    /// A DeviceTrustFfi is encoded as four strings (deviceId, email, name, platform) followed by
    /// three booleans (authenticated, revoked, pending).
    /// </summary>
    internal class FfiConverterTypeDeviceTrustFfi: FfiConverterRustBuffer<DeviceTrustFfi> {
        public static FfiConverterTypeDeviceTrustFfi INSTANCE = new FfiConverterTypeDeviceTrustFfi();
        
        public override DeviceTrustFfi Read(BigEndianStream stream) {
            // C# evaluates arguments left to right, so each Read takes the next field from the
            // stream. This positional order must match Write and the constructor's parameter
            // order. If email and name were swapped, both reads would still succeed, because both
            // are strings, but the values would land in the wrong fields.
            return new DeviceTrustFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        /// <summary>
        /// Must count the same seven fields that Write emits; a field that is written but not
        /// counted here leaves the size short of Write's output.
        /// </summary>
        public override int AllocationSize(DeviceTrustFfi value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.email) +
                FfiConverterString.INSTANCE.AllocationSize(value.name) +
                FfiConverterString.INSTANCE.AllocationSize(value.platform) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.authenticated) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.revoked) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.pending);
        }

        public override void Write(DeviceTrustFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.platform, stream);
            FfiConverterBoolean.INSTANCE.Write(value.authenticated, stream);
            FfiConverterBoolean.INSTANCE.Write(value.revoked, stream);
            FfiConverterBoolean.INSTANCE.Write(value.pending, stream);
        }
    }

    /// <summary>
    /// Access summary for one document: a level string plus three flags, encoded by the converter
    /// below in declaration order.
    /// </summary>
    internal record DocAccessFfi (
        string level, 
        bool mine, 
        bool canEdit, 
        bool canDelete
    );

    internal class FfiConverterTypeDocAccessFfi: FfiConverterRustBuffer<DocAccessFfi> {
        public static FfiConverterTypeDocAccessFfi INSTANCE = new FfiConverterTypeDocAccessFfi();
        
        /// <summary>
        /// The three booleans are told apart only by position, so reordering them here or in Write
        /// swaps permissions without any read error.
        /// </summary>
        public override DocAccessFfi Read(BigEndianStream stream) {
            return new DocAccessFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(DocAccessFfi value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.level) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.mine) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.canEdit) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.canDelete);
        }

        public override void Write(DocAccessFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.level, stream);
            FfiConverterBoolean.INSTANCE.Write(value.mine, stream);
            FfiConverterBoolean.INSTANCE.Write(value.canEdit, stream);
            FfiConverterBoolean.INSTANCE.Write(value.canDelete, stream);
        }
    }
}

#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 419
#pragma warning restore CS0162
#pragma warning restore 8625
