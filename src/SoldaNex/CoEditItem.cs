using System.Text.Json;

namespace SoldaNex;

/// <summary>
/// An item emitted by the co-editing core for the host to handle.
/// </summary>
internal abstract record CoEditItem {
    /// <summary>Core → host: yjs update bytes, to be forwarded over P2P.</summary>
    internal sealed record Updates(byte[][] U) : CoEditItem;

    /// <summary>Core → host: cursor bytes, to be forwarded over P2P.</summary>
    internal sealed record Awareness(byte[][] U) : CoEditItem;

    /// <summary>Core → host: a sync reply (one seed update).</summary>
    internal sealed record SyncDiff(byte[] Diff) : CoEditItem;

    /// <summary>Core → host: participant list.</summary>
    internal sealed record Participants(string Json) : CoEditItem;

    /// <summary>Core → host: a record snapshot for the editor to adopt.</summary>
    internal sealed record Apply(string Json) : CoEditItem;

    /// <summary>Core → host: the document was rebound to a joined snapshot.</summary>
    internal sealed record Rebind(byte[] State, byte[] Lineage) : CoEditItem;

    /// <summary>Core → host: local role changed ("editor" / "view-only").</summary>
    internal sealed record Role(string Value) : CoEditItem;

    /// <summary>Core → host: flush before unbind.</summary>
    internal sealed record SaveNow() : CoEditItem;

    /// <summary>Core → host: final marker that the session was closed.</summary>
    internal sealed record ClosedClassic(string Reason) : CoEditItem;

    /// <summary>True for items the coalescer must flush immediately.</summary>
    internal bool FlushesAtOnce => this is Role or SaveNow or ClosedClassic or Rebind or Apply;
}
