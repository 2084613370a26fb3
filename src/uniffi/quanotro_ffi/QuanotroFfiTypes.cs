/*
 * Declares the bridge's contracts: error lifting from a buffer, host callbacks for credential
 * storage and peer discovery, a raw length-and-pointer byte view, and an HTML choice.
 */
namespace uniffi.quanotro_ffi;

internal interface CallStatusErrorHandler<E> where E : System.Exception
{
    E Lift(RustBuffer error_buf);
}

internal interface CredentialStore
{
    byte[] Get(string service, string account);
    bool Set(string service, string account, byte[] secret);
    bool Delete(string service, string account);
}

internal interface DiscoveryProvider
{
    void Advertise(string deviceId, ushort port);
    PeerAdFfi[] Peers();
    void Stop();
    string Health();
}

internal struct ForeignBytes
{
    public int length;
    public nint data;
}

internal enum HtmlChoice
{
    Note,
    File,
}
