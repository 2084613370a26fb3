/*
 * Converts five records between C# objects and the big-endian byte stream shared with the native
 * core. Each record has a stateless converter singleton whose three methods must agree. Read
 * rebuilds the record from fields in parameter order. AllocationSize adds up the per-field sizes
 * so a buffer can be sized before anything is written. Write emits the same fields in the same
 * order. That field order is the wire contract with the native side: changing it in the record or
 * in any of the three methods misaligns every later field.
 */
#pragma warning disable 105
using System.Runtime.CompilerServices;
using RustBuffer = uniffi.quanotro_ffi.RustBuffer;

#pragma warning disable 8625



#nullable enable

namespace uniffi.quanotro_ffi;

/// <summary>
/// The record is built positionally by Read, so its parameter order must match the order in which
/// the converter reads the stream.
/// </summary>
internal record LockedVaultStats(
    bool isVault,
    string vaultId,
    long createdAt,
    long vaultBytes
) {
}

internal class FfiConverterTypeLockedVaultStats: FfiConverterRustBuffer<LockedVaultStats> {
    /// <summary>
    /// One shared, stateless instance serves every conversion of this type, as with each converter
    /// below.
    /// </summary>
    public static FfiConverterTypeLockedVaultStats INSTANCE = new FfiConverterTypeLockedVaultStats();

    public override LockedVaultStats Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, so each Read call takes the next field off the
        // stream in wire order: flag, id, then the two 64-bit values.
        return new LockedVaultStats(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LockedVaultStats value) {
        // The total is the exact byte count that Write will produce. Under UniFFI's format, a
        // vaultId of "abc" gives 1 + (4 + 3) + 8 + 8 = 24 bytes.
        return (
            FfiConverterBoolean.INSTANCE.AllocationSize(value.isVault) +
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.vaultBytes)
        );
    }

    public override void Write(LockedVaultStats value, BigEndianStream stream) {
            // This order must mirror Read and AllocationSize. Writing vaultId before isVault would
            // make the reader take a string's first byte as the flag.
            FfiConverterBoolean.INSTANCE.Write(value.isVault, stream);
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
            FfiConverterInt64.INSTANCE.Write(value.vaultBytes, stream);
    }
}




/// <summary>
/// An activity entry: atMs is a millisecond timestamp, and docIds may hold any number of strings,
/// including none.
/// </summary>
internal record McpActivityFfi(
    long atMs,
    string client,
    string tool,
    string[] docIds,
    bool ok
) {
}

internal class FfiConverterTypeMcpActivityFfi: FfiConverterRustBuffer<McpActivityFfi> {
    public static FfiConverterTypeMcpActivityFfi INSTANCE = new FfiConverterTypeMcpActivityFfi();

    public override McpActivityFfi Read(BigEndianStream stream) {
        // docIds is read as a length-prefixed sequence, so the ok flag is found only after every
        // id string has been consumed.
        return new McpActivityFfi(
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(McpActivityFfi value) {
        // The size of docIds grows with the number and length of its strings, so this total varies
        // per entry rather than being fixed.
        return (
            FfiConverterInt64.INSTANCE.AllocationSize(value.atMs) +
            FfiConverterString.INSTANCE.AllocationSize(value.client) +
            FfiConverterString.INSTANCE.AllocationSize(value.tool) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.docIds) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ok)
        );
    }

    public override void Write(McpActivityFfi value, BigEndianStream stream) {
            FfiConverterInt64.INSTANCE.Write(value.atMs, stream);
            FfiConverterString.INSTANCE.Write(value.client, stream);
            FfiConverterString.INSTANCE.Write(value.tool, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.docIds, stream);
            FfiConverterBoolean.INSTANCE.Write(value.ok, stream);
    }
}




/// <summary>
/// The defaults for kind, chain and signer apply only when C# code builds the record itself. Read
/// always supplies all eight values from the stream, so the defaults never fill in for missing wire
/// fields.
/// </summary>
internal record McpClientFfi(
    string id,
    string name,
    string exe,
    string status,
    long lastUsedMs,
    string kind = "mcp",
    string[]? chain = null,
    string? signer = null
) {
}

internal class FfiConverterTypeMcpClientFfi: FfiConverterRustBuffer<McpClientFfi> {
    public static FfiConverterTypeMcpClientFfi INSTANCE = new FfiConverterTypeMcpClientFfi();

    public override McpClientFfi Read(BigEndianStream stream) {
        // Of these fields, only signer is read as an optional string. kind and chain are always
        // present on the wire.
        return new McpClientFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(McpClientFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.exe) +
            FfiConverterString.INSTANCE.AllocationSize(value.status) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastUsedMs) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.chain) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.signer)
        );
    }

    public override void Write(McpClientFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.exe, stream);
            FfiConverterString.INSTANCE.Write(value.status, stream);
            FfiConverterInt64.INSTANCE.Write(value.lastUsedMs, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.chain, stream);
            // signer goes through the optional-string converter, which encodes null so that Read
            // returns null for it again.
            FfiConverterOptionalString.INSTANCE.Write(value.signer, stream);
    }
}




/// <summary>
/// count is unsigned 64-bit and lastMs is signed, matching the UInt64 and Int64 converters used
/// below.
/// </summary>
internal record McpToolUsageFfi(
    string tool,
    ulong count,
    long lastMs
) {
}

internal class FfiConverterTypeMcpToolUsageFfi: FfiConverterRustBuffer<McpToolUsageFfi> {
    public static FfiConverterTypeMcpToolUsageFfi INSTANCE = new FfiConverterTypeMcpToolUsageFfi();

    public override McpToolUsageFfi Read(BigEndianStream stream) {
        // count must be read as UInt64, not Int64. Both take the same width, but a swap would
        // misread large counts as negative.
        return new McpToolUsageFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(McpToolUsageFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.tool) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.count) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.lastMs)
        );
    }

    public override void Write(McpToolUsageFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.tool, stream);
            FfiConverterUInt64.INSTANCE.Write(value.count, stream);
            FfiConverterInt64.INSTANCE.Write(value.lastMs, stream);
    }
}




internal record MigrationNeedFfi(
    string vaultId,
    string need
) {
}

internal class FfiConverterTypeMigrationNeedFfi: FfiConverterRustBuffer<MigrationNeedFfi> {
    public static FfiConverterTypeMigrationNeedFfi INSTANCE = new FfiConverterTypeMigrationNeedFfi();

    public override MigrationNeedFfi Read(BigEndianStream stream) {
        // Both fields are plain strings, so their order alone tells vaultId apart from need, and
        // swapping the reads would go undetected.
        return new MigrationNeedFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(MigrationNeedFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
            FfiConverterString.INSTANCE.AllocationSize(value.need)
        );
    }

    public override void Write(MigrationNeedFfi value, BigEndianStream stream) {
            // This order must match Read above: vaultId first, then need.
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterString.INSTANCE.Write(value.need, stream);
    }
}


#pragma warning restore 105
