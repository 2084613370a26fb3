using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace uniffi.quanotro_ffi;

internal record NotionSummary : System.IEquatable<NotionSummary> {

    public string rootFolderId { get; init; }
    public string mainDocId { get; init; }
    public uint notes { get; init; }
    public uint databases { get; init; }
    public uint rows { get; init; }
    public uint folders { get; init; }
    public uint images { get; init; }
    public uint files { get; init; }
    public uint skipped { get; init; }
    public NotionSummary(string rootFolderId, string mainDocId, uint notes, uint databases, uint rows, uint folders, uint images, uint files, uint skipped) {
        this.rootFolderId = rootFolderId;
        this.mainDocId = mainDocId;
        this.notes = notes;
        this.databases = databases;
        this.rows = rows;
        this.folders = folders;
        this.images = images;
        this.files = files;
        this.skipped = skipped;
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("NotionSummary");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("rootFolderId = ");
        builder.Append((object?)rootFolderId);
        builder.Append(", mainDocId = ");
        builder.Append((object?)mainDocId);
        builder.Append(", notes = ");
        builder.Append(notes.ToString());
        builder.Append(", databases = ");
        builder.Append(databases.ToString());
        builder.Append(", rows = ");
        builder.Append(rows.ToString());
        builder.Append(", folders = ");
        builder.Append(folders.ToString());
        builder.Append(", images = ");
        builder.Append(images.ToString());
        builder.Append(", files = ");
        builder.Append(files.ToString());
        builder.Append(", skipped = ");
        builder.Append(skipped.ToString());
        return true;
    }
    public override int GetHashCode() {
        return ((((((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(rootFolderId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(mainDocId)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(notes)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(databases)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(rows)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(folders)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(images)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(files)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(skipped);
    }

    public virtual bool Equals(NotionSummary? other) {
        return (object)this == (object?)other ||
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(rootFolderId, other.rootFolderId) &&
            EqualityComparer<string>.Default.Equals(mainDocId, other.mainDocId) &&
            EqualityComparer<uint>.Default.Equals(notes, other.notes) &&
            EqualityComparer<uint>.Default.Equals(databases, other.databases) &&
            EqualityComparer<uint>.Default.Equals(rows, other.rows) &&
            EqualityComparer<uint>.Default.Equals(folders, other.folders) &&
            EqualityComparer<uint>.Default.Equals(images, other.images) &&
            EqualityComparer<uint>.Default.Equals(files, other.files) &&
            EqualityComparer<uint>.Default.Equals(skipped, other.skipped);
    }

    protected NotionSummary(NotionSummary original) {
        rootFolderId = original.rootFolderId;
        mainDocId = original.mainDocId;
        notes = original.notes;
        databases = original.databases;
        rows = original.rows;
        folders = original.folders;
        images = original.images;
        files = original.files;
        skipped = original.skipped;
    }
    public void Deconstruct(out string rootFolderId, out string mainDocId, out uint notes, out uint databases, out uint rows, out uint folders, out uint images, out uint files, out uint skipped) {
        rootFolderId = this.rootFolderId;
        mainDocId = this.mainDocId;
        notes = this.notes;
        databases = this.databases;
        rows = this.rows;
        folders = this.folders;
        images = this.images;
        files = this.files;
        skipped = this.skipped;
    }
}

internal class FfiConverterTypeNotionSummary: FfiConverterRustBuffer<NotionSummary> {
    public static FfiConverterTypeNotionSummary INSTANCE = new FfiConverterTypeNotionSummary();

    public override NotionSummary Read(BigEndianStream stream) {
        return new NotionSummary(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(NotionSummary value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.rootFolderId) +
            FfiConverterString.INSTANCE.AllocationSize(value.mainDocId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.notes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.databases) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.rows) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.folders) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.images) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.skipped)
        );
    }

    public override void Write(NotionSummary value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.rootFolderId, stream);
            FfiConverterString.INSTANCE.Write(value.mainDocId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.databases, stream);
            FfiConverterUInt32.INSTANCE.Write(value.rows, stream);
            FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
            FfiConverterUInt32.INSTANCE.Write(value.images, stream);
            FfiConverterUInt32.INSTANCE.Write(value.files, stream);
            FfiConverterUInt32.INSTANCE.Write(value.skipped, stream);
    }
}

internal record OrphanAttachment : System.IEquatable<OrphanAttachment> {

    public string id { get; init; }
    public string name { get; init; }
    public string kind { get; init; }
    public long size { get; init; }
    public OrphanAttachment(string id, string name, string kind, long size) {
        this.id = id;
        this.name = name;
        this.kind = kind;
        this.size = size;
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("OrphanAttachment");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("id = ");
        builder.Append((object?)id);
        builder.Append(", name = ");
        builder.Append((object?)name);
        builder.Append(", kind = ");
        builder.Append((object?)kind);
        builder.Append(", size = ");
        builder.Append(size.ToString());
        return true;
    }
    public override int GetHashCode() {
        return (((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(id)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(kind)) * -1521134295 + EqualityComparer<long>.Default.GetHashCode(size);
    }

    public virtual bool Equals(OrphanAttachment? other) {
        return (object)this == (object?)other ||
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(id, other.id) &&
            EqualityComparer<string>.Default.Equals(name, other.name) &&
            EqualityComparer<string>.Default.Equals(kind, other.kind) &&
            EqualityComparer<long>.Default.Equals(size, other.size);
    }

    protected OrphanAttachment(OrphanAttachment original) {
        id = original.id;
        name = original.name;
        kind = original.kind;
        size = original.size;
    }
    public void Deconstruct(out string id, out string name, out string kind, out long size) {
        id = this.id;
        name = this.name;
        kind = this.kind;
        size = this.size;
    }
}

internal class FfiConverterTypeOrphanAttachment: FfiConverterRustBuffer<OrphanAttachment> {
    public static FfiConverterTypeOrphanAttachment INSTANCE = new FfiConverterTypeOrphanAttachment();

    public override OrphanAttachment Read(BigEndianStream stream) {
        return new OrphanAttachment(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(OrphanAttachment value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.size)
        );
    }

    public override void Write(OrphanAttachment value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterInt64.INSTANCE.Write(value.size, stream);
    }
}

internal record PeerAdFfi : System.IEquatable<PeerAdFfi> {

    public string deviceId { get; init; }
    public string addr { get; init; }
    public PeerAdFfi(string deviceId, string addr) {
        this.deviceId = deviceId;
        this.addr = addr;
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("PeerAdFfi");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("deviceId = ");
        builder.Append((object?)deviceId);
        builder.Append(", addr = ");
        builder.Append((object?)addr);
        return true;
    }
    public override int GetHashCode() {
        return (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(deviceId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(addr);
    }

    public virtual bool Equals(PeerAdFfi? other) {
        return (object)this == (object?)other ||
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(deviceId, other.deviceId) &&
            EqualityComparer<string>.Default.Equals(addr, other.addr);
    }

    protected PeerAdFfi(PeerAdFfi original) {
        deviceId = original.deviceId;
        addr = original.addr;
    }
    public void Deconstruct(out string deviceId, out string addr) {
        deviceId = this.deviceId;
        addr = this.addr;
    }
}

internal class FfiConverterTypePeerAdFfi: FfiConverterRustBuffer<PeerAdFfi> {
    public static FfiConverterTypePeerAdFfi INSTANCE = new FfiConverterTypePeerAdFfi();

    public override PeerAdFfi Read(BigEndianStream stream) {
        return new PeerAdFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PeerAdFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.addr)
        );
    }

    public override void Write(PeerAdFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
            FfiConverterString.INSTANCE.Write(value.addr, stream);
    }
}

internal record PendingDeviceFfi : System.IEquatable<PendingDeviceFfi> {

    public string deviceId { get; init; }
    public string email { get; init; }
    public string deviceName { get; init; }
    public string fingerprint { get; init; }
    public bool enrolled { get; init; }
    public bool rekey { get; init; }
    public PendingDeviceFfi(string deviceId, string email, string deviceName, string fingerprint, bool enrolled, bool rekey) {
        this.deviceId = deviceId;
        this.email = email;
        this.deviceName = deviceName;
        this.fingerprint = fingerprint;
        this.enrolled = enrolled;
        this.rekey = rekey;
    }

    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("PendingDeviceFfi");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder) {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("deviceId = ");
        builder.Append((object?)deviceId);
        builder.Append(", email = ");
        builder.Append((object?)email);
        builder.Append(", deviceName = ");
        builder.Append((object?)deviceName);
        builder.Append(", fingerprint = ");
        builder.Append((object?)fingerprint);
        builder.Append(", enrolled = ");
        builder.Append(enrolled.ToString());
        builder.Append(", rekey = ");
        builder.Append(rekey.ToString());
        return true;
    }
    public override int GetHashCode() {
        return (((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(deviceId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(email)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(deviceName)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(fingerprint)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(enrolled)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(rekey);
    }

    public virtual bool Equals(PendingDeviceFfi? other) {
        return (object)this == (object?)other ||
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(deviceId, other.deviceId) &&
            EqualityComparer<string>.Default.Equals(email, other.email) &&
            EqualityComparer<string>.Default.Equals(deviceName, other.deviceName) &&
            EqualityComparer<string>.Default.Equals(fingerprint, other.fingerprint) &&
            EqualityComparer<bool>.Default.Equals(enrolled, other.enrolled) &&
            EqualityComparer<bool>.Default.Equals(rekey, other.rekey);
    }

    protected PendingDeviceFfi(PendingDeviceFfi original) {
        deviceId = original.deviceId;
        email = original.email;
        deviceName = original.deviceName;
        fingerprint = original.fingerprint;
        enrolled = original.enrolled;
        rekey = original.rekey;
    }
    public void Deconstruct(out string deviceId, out string email, out string deviceName, out string fingerprint, out bool enrolled, out bool rekey) {
        deviceId = this.deviceId;
        email = this.email;
        deviceName = this.deviceName;
        fingerprint = this.fingerprint;
        enrolled = this.enrolled;
        rekey = this.rekey;
    }
}

internal class FfiConverterTypePendingDeviceFfi: FfiConverterRustBuffer<PendingDeviceFfi> {
    public static FfiConverterTypePendingDeviceFfi INSTANCE = new FfiConverterTypePendingDeviceFfi();

    public override PendingDeviceFfi Read(BigEndianStream stream) {
        return new PendingDeviceFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PendingDeviceFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.deviceName) +
            FfiConverterString.INSTANCE.AllocationSize(value.fingerprint) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.enrolled) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.rekey)
        );
    }

    public override void Write(PendingDeviceFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.deviceName, stream);
            FfiConverterString.INSTANCE.Write(value.fingerprint, stream);
            FfiConverterBoolean.INSTANCE.Write(value.enrolled, stream);
            FfiConverterBoolean.INSTANCE.Write(value.rekey, stream);
    }
}
