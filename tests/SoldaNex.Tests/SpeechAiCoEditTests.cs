using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// Co-editing against a core that has none (the stand-in): the window falls back from the
/// refusal, never a crash or a made-up session.
/// </summary>
public sealed class SpeechAiCoEditTests : VaultFixture
{
    /// <summary>PanelHost.OpenDocAsync's live open: the core refuses, so the note opens classic.</summary>
    [Fact]
    public async Task CoEditOpenIsRefusedSoTheNoteOpensClassic()
    {
        using var app = CreateVault();
        var doc = app.CreateDocument(null);
        var delivered = false;
        var opened = await SoldaNex.CoEditSession.OpenAsync(app, doc.id, new byte[32], run => run(), (_, _) => delivered = true);
        Assert.Null(opened);
        Assert.False(delivered);
        // The failure is logged by its kind; a co-edit refusal keeps its own code.
        Assert.Equal("coedit.lineage_mismatch", CoEditLog.Kind(new QuanotroException.Other("coedit.lineage_mismatch")));
    }

    /// <summary>A re-bind without a whole state gives no field, so the window leaves live.</summary>
    [Fact]
    public void RebindWithoutStateGivesNoField() =>
        Assert.Null(CoEditWire.RebindField("{}", "editor", new byte[32], null));
}
