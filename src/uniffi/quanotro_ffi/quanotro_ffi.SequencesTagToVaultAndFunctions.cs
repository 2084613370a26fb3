/*
 * Converts arrays of records, and string-to-string dictionaries, to and from a length-prefixed
 * big-endian stream, and exposes the library's free native functions as static methods. Each
 * sequence converter writes a 4-byte element count and then every element through that element
 * type's own converter. Its Read consumes the same layout in the same order, so the size, write
 * and read logic must change together. The static methods lower each argument with a converter,
 * call the native function inside RustCall with a status passed by reference, and lift the native
 * result back into a managed value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;

#pragma warning disable 8625
#nullable enable


namespace uniffi.quanotro_ffi;

/// <summary>
/// Encodes a TagRec array as a 4-byte count followed by each record in array order, with
/// FfiConverterTypeTagRec handling every element.
/// </summary>
class FfiConverterSequenceTypeTagRec: FfiConverterRustBuffer<TagRec[]> {
    /// <summary>
    /// The class holds no other fields, so this one shared instance can serve every caller.
    /// </summary>
    public static FfiConverterSequenceTypeTagRec INSTANCE = new FfiConverterSequenceTypeTagRec();

    public override TagRec[] Read(BigEndianStream stream) {
        // The count prefix comes first, and element bytes follow directly with no separators or
        // per-item lengths.
        var length = stream.ReadInt();
        // A zero count returns an empty array without calling the element converter. A negative
        // count would make the array allocation below throw.
        if (length == 0) {
            return [];
        }
        var res = new TagRec[length];
        // Each readItem call advances the shared stream past exactly one record, so elements land
        // in the array in the order they were written.
        var readItem = FfiConverterTypeTagRec.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(TagRec[] value) {
        // The prefix always costs 4 bytes, matching the WriteInt in Write.
        var sizeForLength = 4;
        // A null array costs only the prefix, which matches Write emitting a lone zero count for
        // null.
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTagRec.INSTANCE.AllocationSize;
        // Example: three records needing 10, 12 and 8 bytes give 4 + 30 = 34. Enumerable.Sum over
        // int is checked, so a total above int.MaxValue throws OverflowException instead of
        // wrapping.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TagRec[] value, BigEndianStream stream) {
        // Null is written as count 0, so it reads back as an empty array rather than null.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count must precede the elements because Read sizes its array from it before reading
        // any record.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTagRec.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Same count-then-elements layout as the TagRec sequence converter, with FfiConverterTypeTaskRec
/// encoding each element.
/// </summary>
class FfiConverterSequenceTypeTaskRec: FfiConverterRustBuffer<TaskRec[]> {
    public static FfiConverterSequenceTypeTaskRec INSTANCE = new FfiConverterSequenceTypeTaskRec();

    public override TaskRec[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new TaskRec[length];
        var readItem = FfiConverterTypeTaskRec.INSTANCE.Read;
        // The loop reads exactly the declared count; any bytes after the last record are left for
        // the caller's next read.
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(TaskRec[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTaskRec.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TaskRec[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTaskRec.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Same layout again, delegating each element to FfiConverterTypeTrashEntry.
/// </summary>
class FfiConverterSequenceTypeTrashEntry: FfiConverterRustBuffer<TrashEntry[]> {
    public static FfiConverterSequenceTypeTrashEntry INSTANCE = new FfiConverterSequenceTypeTrashEntry();

    public override TrashEntry[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new TrashEntry[length];
        var readItem = FfiConverterTypeTrashEntry.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(TrashEntry[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTrashEntry.INSTANCE.AllocationSize;
        // The total is the 4-byte prefix plus each entry's own size, so it grows with the contents
        // of each TrashEntry.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TrashEntry[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTrashEntry.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Count-prefixed sequence of UserDeviceFfi records, encoded one after another through that
/// record's converter.
/// </summary>
class FfiConverterSequenceTypeUserDeviceFfi: FfiConverterRustBuffer<UserDeviceFfi[]> {
    public static FfiConverterSequenceTypeUserDeviceFfi INSTANCE = new FfiConverterSequenceTypeUserDeviceFfi();

    public override UserDeviceFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new UserDeviceFfi[length];
        var readItem = FfiConverterTypeUserDeviceFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(UserDeviceFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeUserDeviceFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(UserDeviceFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeUserDeviceFfi.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Count-prefixed sequence of UserFfi records with the same null and empty handling as the other
/// sequence converters.
/// </summary>
class FfiConverterSequenceTypeUserFfi: FfiConverterRustBuffer<UserFfi[]> {
    public static FfiConverterSequenceTypeUserFfi INSTANCE = new FfiConverterSequenceTypeUserFfi();

    public override UserFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new UserFfi[length];
        var readItem = FfiConverterTypeUserFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(UserFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeUserFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(UserFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // Value.Length is written as the count, and the elements follow in index order, the order
        // Read fills its array.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeUserFfi.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Count-prefixed sequence of VaultBackupStatusFfi records.
/// </summary>
class FfiConverterSequenceTypeVaultBackupStatusFfi: FfiConverterRustBuffer<VaultBackupStatusFfi[]> {
    public static FfiConverterSequenceTypeVaultBackupStatusFfi INSTANCE = new FfiConverterSequenceTypeVaultBackupStatusFfi();

    public override VaultBackupStatusFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new VaultBackupStatusFfi[length];
        var readItem = FfiConverterTypeVaultBackupStatusFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(VaultBackupStatusFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeVaultBackupStatusFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(VaultBackupStatusFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeVaultBackupStatusFfi.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Count-prefixed sequence of VaultEntryFfi records.
/// </summary>
class FfiConverterSequenceTypeVaultEntryFfi: FfiConverterRustBuffer<VaultEntryFfi[]> {
    public static FfiConverterSequenceTypeVaultEntryFfi INSTANCE = new FfiConverterSequenceTypeVaultEntryFfi();

    public override VaultEntryFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Zero yields an empty array. Otherwise exactly that many VaultEntryFfi records are
        // consumed from the stream.
        if (length == 0) {
            return [];
        }
        var res = new VaultEntryFfi[length];
        var readItem = FfiConverterTypeVaultEntryFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(VaultEntryFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeVaultEntryFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(VaultEntryFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeVaultEntryFfi.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Count-prefixed sequence of VaultPathFfi records.
/// </summary>
class FfiConverterSequenceTypeVaultPathFfi: FfiConverterRustBuffer<VaultPathFfi[]> {
    public static FfiConverterSequenceTypeVaultPathFfi INSTANCE = new FfiConverterSequenceTypeVaultPathFfi();

    public override VaultPathFfi[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new VaultPathFfi[length];
        var readItem = FfiConverterTypeVaultPathFfi.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            res[i] = readItem(stream);
        }
        return res;
    }

    public override int AllocationSize(VaultPathFfi[] value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeVaultPathFfi.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(VaultPathFfi[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // A null array and an empty array both produce the same four zero bytes, and both read
        // back as empty.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeVaultPathFfi.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Encodes a string-to-string map as a 4-byte entry count followed by alternating key and value
/// strings, each handled by FfiConverterString.
/// </summary>
class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<string, string>> {
    public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

    public override Dictionary<string, string> Read(BigEndianStream stream) {
        var res = new Dictionary<string, string>();
        var keyReader = FfiConverterString.INSTANCE.Read;
        var valueReader = FfiConverterString.INSTANCE.Read;
        // A zero or negative count leaves the loop unrun and returns the empty dictionary created
        // above.
        var length = stream.ReadInt();
        for (int i = 0; i < length; i++) {
            // The key must be read before the value because Write emits them in that order for
            // every entry.
            var key = keyReader(stream);
            var value = valueReader(stream);
            // Indexer assignment lets a repeated key overwrite the earlier value, so the result
            // can hold fewer entries than the count read.
            res[key] = value;
        }
        return res;
    }

    public override int AllocationSize(Dictionary<string, string> value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }

        var allocationKeySizeFn = FfiConverterString.INSTANCE.AllocationSize;
        var allocationValueSizeFn = FfiConverterString.INSTANCE.AllocationSize;
        // Each entry contributes both string sizes. Example: one entry whose key and value each
        // need 9 bytes gives 4 + 18 = 22.
        var sizeForItems = value.Sum(item => allocationKeySizeFn(item.Key) + allocationValueSizeFn(item.Value));

        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<string, string> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // Entries follow the dictionary's enumeration order; Read rebuilds by key, so it does not
        // rely on any particular order.
        stream.WriteInt(value.Count);
        foreach (var item in value) {
            // The value is named value_ because value already holds the whole dictionary
            // parameter.
            var (key, value_) = item;
            var keyWriter = FfiConverterString.INSTANCE.Write;
            keyWriter(key, stream);
            var valueWriter = FfiConverterString.INSTANCE.Write;
            valueWriter(value_, stream);
        }
    }
}
/// <summary>
/// Static entry points for native functions that are not tied to an object handle. Each lowers its
/// arguments, calls the native function with the status inside RustCall, and lifts any return
/// value.
/// </summary>
static class QuanotroFfiMethods  {
    /// <summary>
    /// Takes no arguments and lifts the returned buffer into a string.
    /// </summary>
    public static string AttachmentTextNotices() => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_attachment_text_notices(
        ref _status)
));
    /// <summary>
    /// The credential store is lowered through its own converter before the native call, and
    /// nothing comes back.
    /// </summary>
    public static void InstallCredentialStore(CredentialStore store) => _UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) => {
    _UniFFILib.uniffi_quanotro_ffi_fn_func_install_credential_store(
        FfiConverterTypeCredentialStore.INSTANCE.Lower(store),
        ref _status);
});
    /// <summary>
    /// The lowered path is the only input, and there is no return value; the outcome travels
    /// through the call status passed to the native function.
    /// </summary>
    public static void RemoveEmptyDefaultVaultDir(string path) => _UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) => {
    _UniFFILib.uniffi_quanotro_ffi_fn_func_remove_empty_default_vault_dir(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status);
});
    /// <summary>
    /// Same shape as AttachmentTextNotices: no arguments, and a string lifted from the result.
    /// </summary>
    public static string SemanticNotices() => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_semantic_notices(
        ref _status)
));
    /// <summary>
    /// A no-argument call whose result is lifted into a string.
    /// </summary>
    public static string SpeechNotices() => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_speech_notices(
        ref _status)
));
    /// <summary>
    /// Uses a block-bodied lambda because the native function returns nothing to lift.
    /// </summary>
    public static void SpeechShutdown() => _UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) => {
    _UniFFILib.uniffi_quanotro_ffi_fn_func_speech_shutdown(
        ref _status);
});
    /// <summary>
    /// The native result goes through the boolean converter to become a bool.
    /// </summary>
    public static bool SpeechSupported() => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_speech_supported(
        ref _status)
));
    /// <summary>
    /// Lowers one path and lifts the returned string.
    /// </summary>
    public static string VaultCloudFolderKind(string path) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_cloud_folder_kind(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// Lowers one path and lifts the returned string.
    /// </summary>
    public static string VaultInspectCreateTarget(string path) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_inspect_create_target(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// Both strings are lowered in parameter order, path then phrase, which is the order the native
    /// function receives them.
    /// </summary>
    public static string VaultInspectJoinTarget(string path, string phrase) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_inspect_join_target(
        FfiConverterString.INSTANCE.Lower(path),FfiConverterString.INSTANCE.Lower(phrase),
        ref _status)
));
    /// <summary>
    /// Lifted through the optional-string converter, so the result is null when the native side
    /// returns no value.
    /// </summary>
    public static string? VaultPeekPhrase(string path) => FfiConverterOptionalString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_peek_phrase(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// The method shares its name with its return type; FfiConverterTypeVaultProbe rebuilds the
    /// record from the returned buffer.
    /// </summary>
    public static VaultProbe VaultProbe(string path) => FfiConverterTypeVaultProbe.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_probe(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// Lowers one path and lifts the returned string.
    /// </summary>
    public static string VaultRoleLocked(string path) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_role_locked(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// The @ prefix lets the keyword base serve as a parameter name; the FoundVaultFfi sequence
    /// converter lifts the result into an array.
    /// </summary>
    public static FoundVaultFfi[] VaultScanBase(string @base) => FfiConverterSequenceTypeFoundVaultFfi.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_scan_base(
        FfiConverterString.INSTANCE.Lower(@base),
        ref _status)
));
    /// <summary>
    /// Returns a LockedVaultStats record that its converter builds from the returned buffer.
    /// </summary>
    public static LockedVaultStats VaultStatsLocked(string path) => FfiConverterTypeLockedVaultStats.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_stats_locked(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
    /// <summary>
    /// Same shape as VaultRoleLocked: one lowered path in, one lifted string out.
    /// </summary>
    public static string VaultWrapKind(string path) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_quanotro_ffi_fn_func_vault_wrap_kind(
        FfiConverterString.INSTANCE.Lower(path),
        ref _status)
));
}
