#pragma warning disable 8625


namespace uniffi.quanotro_ffi;


/// <summary>
/// Of the seven device fields, only name and lastSyncAt go through the optional converters; the
/// other five use plain string or bool converters.
/// </summary>
class FfiConverterTypeSyncDeviceFfi: FfiConverterRustBuffer<SyncDeviceFfi> {
    /// <summary>
    /// Callers reach the converter through this static instance, and because it keeps no per-call
    /// state, one instance serves every read and write.
    /// </summary>
    public static FfiConverterTypeSyncDeviceFfi INSTANCE = new FfiConverterTypeSyncDeviceFfi();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so fields are consumed from the stream in
    /// exactly the listed order; this list must match both the SyncDeviceFfi parameter order and
    /// the order in Write.
    /// </summary>
    override public SyncDeviceFfi Read(BigEndianStream stream) {
        return new SyncDeviceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of the sizes reported by the same converters Write uses, so a field
    /// added to Write but not here would make the reported size smaller than the bytes actually
    /// written.
    /// </summary>
    override public int AllocationSize(SyncDeviceFfi value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.addr) +
            FfiConverterString.INSTANCE.AllocationSize(value.state) +
            FfiConverterOptionalInt64.INSTANCE.AllocationSize(value.lastSyncAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.transport) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.needsUpdate);
    }

    /// <summary>
    /// Swapping two same-typed lines here, such as addr and state, would raise no error, yet Read
    /// would return each value in the other's field.
    /// </summary>
    override public void Write(SyncDeviceFfi value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.addr, stream);
        FfiConverterString.INSTANCE.Write(value.state, stream);
        FfiConverterOptionalInt64.INSTANCE.Write(value.lastSyncAt, stream);
        FfiConverterString.INSTANCE.Write(value.transport, stream);
        FfiConverterBoolean.INSTANCE.Write(value.needsUpdate, stream);
    }
}



// Declaration and FfiConverters for SyncStatusFfi Record
internal record SyncStatusFfi (
    bool running, 
    string status, 
    SyncDeviceFfi[] devices, 
    string wanStatus, 
    string wanHostStatus, 
    string wanPeerStatus
) {
}

/// <summary>
/// The device list sits in the middle of the record, between status and the three WAN strings.
/// </summary>
class FfiConverterTypeSyncStatusFfi: FfiConverterRustBuffer<SyncStatusFfi> {
    public static FfiConverterTypeSyncStatusFfi INSTANCE = new FfiConverterTypeSyncStatusFfi();

    /// <summary>
    /// The three WAN strings are read correctly only if the sequence converter consumes exactly the
    /// bytes of the devices array before them.
    /// </summary>
    override public SyncStatusFfi Read(BigEndianStream stream) {
        return new SyncStatusFfi(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSyncDeviceFfi.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The devices term covers the whole nested array as sized by the sequence converter, not a
    /// single device.
    /// </summary>
    override public int AllocationSize(SyncStatusFfi value) {
        return 
            FfiConverterBoolean.INSTANCE.AllocationSize(value.running) +
            FfiConverterString.INSTANCE.AllocationSize(value.status) +
            FfiConverterSequenceTypeSyncDeviceFfi.INSTANCE.AllocationSize(value.devices) +
            FfiConverterString.INSTANCE.AllocationSize(value.wanStatus) +
            FfiConverterString.INSTANCE.AllocationSize(value.wanHostStatus) +
            FfiConverterString.INSTANCE.AllocationSize(value.wanPeerStatus);
    }

    /// <summary>
    /// Writing devices third keeps the layout aligned with Read, which expects the sequence right
    /// after status.
    /// </summary>
    override public void Write(SyncStatusFfi value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.running, stream);
        FfiConverterString.INSTANCE.Write(value.status, stream);
        FfiConverterSequenceTypeSyncDeviceFfi.INSTANCE.Write(value.devices, stream);
        FfiConverterString.INSTANCE.Write(value.wanStatus, stream);
        FfiConverterString.INSTANCE.Write(value.wanHostStatus, stream);
        FfiConverterString.INSTANCE.Write(value.wanPeerStatus, stream);
    }
}



// Declaration and FfiConverters for TagRec Record
internal record TagRec (
    string tag, 
    long docCount, 
    long lastUsed, 
    long createdAt
) {
}

/// <summary>
/// Holds one string followed by three Int64 fields that all use the same converter.
/// </summary>
class FfiConverterTypeTagRec: FfiConverterRustBuffer<TagRec> {
    public static FfiConverterTypeTagRec INSTANCE = new FfiConverterTypeTagRec();

    /// <summary>
    /// The three longs are told apart only by their position, so docCount, lastUsed and createdAt
    /// must stay in this order in Write as well.
    /// </summary>
    override public TagRec Read(BigEndianStream stream) {
        return new TagRec(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each Int64 term is reported by FfiConverterInt64, so the tag string is the only term whose
    /// size depends on the value.
    /// </summary>
    override public int AllocationSize(TagRec value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.tag) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.docCount) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastUsed) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt);
    }

    override public void Write(TagRec value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.tag, stream);
        FfiConverterInt64.INSTANCE.Write(value.docCount, stream);
        FfiConverterInt64.INSTANCE.Write(value.lastUsed, stream);
        FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
    }
}



// Declaration and FfiConverters for TaskRec Record
internal record TaskRec (
    string docId, 
    string docTitle, 
    string docIcon, 
    string? folderId, 
    string taskKey, 
    long ord, 
    long depth, 
    string text, 
    bool @checked, 
    string kind, 
    long updatedAt
) {
}

/// <summary>
/// TaskRec has eleven fields, and folderId is its only optional one: the record declares it as
/// string?, so a null folder id is carried through Read and Write.
/// </summary>
class FfiConverterTypeTaskRec: FfiConverterRustBuffer<TaskRec> {
    public static FfiConverterTypeTaskRec INSTANCE = new FfiConverterTypeTaskRec();

    /// <summary>
    /// Read follows the positional order of TaskRec, so the fourth value read becomes folderId and
    /// the ninth becomes the checked flag.
    /// </summary>
    override public TaskRec Read(BigEndianStream stream) {
        return new TaskRec(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Of the eleven terms, folderId is the only one taken from an optional converter, matching its
    /// treatment in Read and Write.
    /// </summary>
    override public int AllocationSize(TaskRec value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.docId) +
            FfiConverterString.INSTANCE.AllocationSize(value.docTitle) +
            FfiConverterString.INSTANCE.AllocationSize(value.docIcon) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.folderId) +
            FfiConverterString.INSTANCE.AllocationSize(value.taskKey) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.ord) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.depth) +
            FfiConverterString.INSTANCE.AllocationSize(value.text) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@checked) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.updatedAt);
    }

    override public void Write(TaskRec value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.docId, stream);
        FfiConverterString.INSTANCE.Write(value.docTitle, stream);
        FfiConverterString.INSTANCE.Write(value.docIcon, stream);
        // The optional converter is used here to match Read, which reads the fourth field as an
        // optional string.
        FfiConverterOptionalString.INSTANCE.Write(value.folderId, stream);
        FfiConverterString.INSTANCE.Write(value.taskKey, stream);
        FfiConverterInt64.INSTANCE.Write(value.ord, stream);
        FfiConverterInt64.INSTANCE.Write(value.depth, stream);
        FfiConverterString.INSTANCE.Write(value.text, stream);
        // @checked is the verbatim form of the C# keyword checked used as a member name, and it is
        // an ordinary bool field.
        FfiConverterBoolean.INSTANCE.Write(value.@checked, stream);
        FfiConverterString.INSTANCE.Write(value.kind, stream);
        FfiConverterInt64.INSTANCE.Write(value.updatedAt, stream);
    }
}
