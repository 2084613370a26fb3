#nullable enable

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 419
#pragma warning disable CS0162

using System.Runtime.CompilerServices;

namespace uniffi.quanotro_ffi {
    internal class FfiConverterTypeAttachmentOwner: FfiConverterRustBuffer<AttachmentOwner> {
        public static FfiConverterTypeAttachmentOwner INSTANCE = new FfiConverterTypeAttachmentOwner();
        
        public override AttachmentOwner Read(BigEndianStream stream) {
            return new AttachmentOwner(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(AttachmentOwner value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.name);
        }

        public override void Write(AttachmentOwner value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
        }
    }

    internal record AttachmentRec (
        string id, 
        string name, 
        string kind, 
        long size, 
        uint refCount, 
        long addedAt, 
        bool bookmarkThumbnail, 
        AttachmentOwner[] owners
    );

    internal class FfiConverterTypeAttachmentRec: FfiConverterRustBuffer<AttachmentRec> {
        public static FfiConverterTypeAttachmentRec INSTANCE = new FfiConverterTypeAttachmentRec();
        
        public override AttachmentRec Read(BigEndianStream stream) {
            return new AttachmentRec(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterSequenceTypeAttachmentOwner.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(AttachmentRec value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.name) +
                FfiConverterString.INSTANCE.AllocationSize(value.kind) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.size) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.refCount) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.addedAt) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.bookmarkThumbnail) +
                FfiConverterSequenceTypeAttachmentOwner.INSTANCE.AllocationSize(value.owners);
        }

        public override void Write(AttachmentRec value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.size, stream);
            FfiConverterUInt32.INSTANCE.Write(value.refCount, stream);
            FfiConverterInt64.INSTANCE.Write(value.addedAt, stream);
            FfiConverterBoolean.INSTANCE.Write(value.bookmarkThumbnail, stream);
            FfiConverterSequenceTypeAttachmentOwner.INSTANCE.Write(value.owners, stream);
        }
    }

    internal record BacklinkRec (
        string srcId, 
        string title, 
        string linkKind, 
        long createdAt, 
        string createdBy
    );

    internal class FfiConverterTypeBacklinkRec: FfiConverterRustBuffer<BacklinkRec> {
        public static FfiConverterTypeBacklinkRec INSTANCE = new FfiConverterTypeBacklinkRec();
        
        public override BacklinkRec Read(BigEndianStream stream) {
            return new BacklinkRec(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(BacklinkRec value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.srcId) +
                FfiConverterString.INSTANCE.AllocationSize(value.title) +
                FfiConverterString.INSTANCE.AllocationSize(value.linkKind) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.createdBy);
        }

        public override void Write(BacklinkRec value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.srcId, stream);
            FfiConverterString.INSTANCE.Write(value.title, stream);
            FfiConverterString.INSTANCE.Write(value.linkKind, stream);
            FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
            FfiConverterString.INSTANCE.Write(value.createdBy, stream);
        }
    }

    internal record DeviceTrustFfi (
        string deviceId, 
        string email, 
        string name, 
        string platform, 
        bool authenticated, 
        bool revoked, 
        bool pending
    );

    internal class FfiConverterTypeDeviceTrustFfi: FfiConverterRustBuffer<DeviceTrustFfi> {
        public static FfiConverterTypeDeviceTrustFfi INSTANCE = new FfiConverterTypeDeviceTrustFfi();
        
        public override DeviceTrustFfi Read(BigEndianStream stream) {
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

    internal record DocAccessFfi (
        string level, 
        bool mine, 
        bool canEdit, 
        bool canDelete
    );

    internal class FfiConverterTypeDocAccessFfi: FfiConverterRustBuffer<DocAccessFfi> {
        public static FfiConverterTypeDocAccessFfi INSTANCE = new FfiConverterTypeDocAccessFfi();
        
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
