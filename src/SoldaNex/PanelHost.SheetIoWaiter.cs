using System.Text.Json;
using System.Threading.Tasks;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    private sealed partial record SaveJob;

    /// <summary>One sheet call waiting for a host reply: its kind, the document it concerns and
    /// the completion that receives the reply.</summary>
    private sealed record SheetIoWaiter(string Kind, string DocId, TaskCompletionSource<JsonElement?> Done);
}
