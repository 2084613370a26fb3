/*
 * Defines the records returned by IQuanotroApp.JoinRequests and JoinStatus, each paired with a
 * converter that reads and writes it field by field through a BigEndianStream. In each converter,
 * Read, AllocationSize and Write must list the fields in the record's order, because the stream
 * holds only values in sequence, not field names.
 */
using System.Runtime.InteropServices;

#pragma warning disable 1591
#pragma warning disable 8625

namespace uniffi.quanotro_ffi
{
/// <summary>
/// receivedAt is a signed 64-bit value and previouslyRemoved a bool; the other six fields are
/// strings.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal record JoinRequestFfi(
    string reqId, 
    string email, 
    string name, 
    string deviceId, 
    string deviceName, 
    string platform, 
    long receivedAt, 
    bool previouslyRemoved);

class FfiConverterTypeJoinRequestFfi: FfiConverterRustBuffer<JoinRequestFfi> {
    /// <summary>
    /// One shared instance; the converter has no instance state, so a single object serves every
    /// call.
    /// </summary>
    public static FfiConverterTypeJoinRequestFfi INSTANCE = new FfiConverterTypeJoinRequestFfi();

    /// <summary>
    /// Reads six strings, then an Int64, then a Boolean. The values fill the constructor by
    /// position: reqId, email, name, deviceId, deviceName, platform, receivedAt, previouslyRemoved.
    /// </summary>
    public override JoinRequestFfi Read(BigEndianStream stream) {
        return new JoinRequestFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterInt64.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums each field's encoded size through the same per-type converters Write uses, so the total
    /// matches what Write emits.
    /// </summary>
    public override int AllocationSize(JoinRequestFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.reqId) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.deviceName) +
            FfiConverterString.INSTANCE.AllocationSize(value.platform) +
            FfiConverterInt64.INSTANCE.AllocationSize(value.receivedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.previouslyRemoved)
        );
    }

    /// <summary>
    /// Writes in exactly the order Read consumes. Swapping any two lines would make Read assign
    /// values to the wrong fields or misread the Int64 and Boolean.
    /// </summary>
    public override void Write(JoinRequestFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.reqId, stream);
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
            FfiConverterString.INSTANCE.Write(value.deviceName, stream);
            FfiConverterString.INSTANCE.Write(value.platform, stream);
            FfiConverterInt64.INSTANCE.Write(value.receivedAt, stream);
            FfiConverterBoolean.INSTANCE.Write(value.previouslyRemoved, stream);
    }
}



/// <summary>
/// Five strings and no numeric fields.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal record JoinStatusFfi(
    string state, 
    string role, 
    string message, 
    string vaultName, 
    string userName);

class FfiConverterTypeJoinStatusFfi: FfiConverterRustBuffer<JoinStatusFfi> {
    public static FfiConverterTypeJoinStatusFfi INSTANCE = new FfiConverterTypeJoinStatusFfi();

    /// <summary>
    /// Reads five strings in the order state, role, message, vaultName, userName.
    /// </summary>
    public override JoinStatusFfi Read(BigEndianStream stream) {
        return new JoinStatusFfi(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(JoinStatusFfi value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.state) +
            FfiConverterString.INSTANCE.AllocationSize(value.role) +
            FfiConverterString.INSTANCE.AllocationSize(value.message) +
            FfiConverterString.INSTANCE.AllocationSize(value.vaultName) +
            FfiConverterString.INSTANCE.AllocationSize(value.userName)
        );
    }

    /// <summary>
    /// Same order as Read, so a written status reads back unchanged.
    /// </summary>
    public override void Write(JoinStatusFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.state, stream);
            FfiConverterString.INSTANCE.Write(value.role, stream);
            FfiConverterString.INSTANCE.Write(value.message, stream);
            FfiConverterString.INSTANCE.Write(value.vaultName, stream);
            FfiConverterString.INSTANCE.Write(value.userName, stream);
    }
}



}
#pragma warning restore 1591
#pragma warning restore 8625
