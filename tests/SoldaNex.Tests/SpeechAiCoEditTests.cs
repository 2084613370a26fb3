using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// Speech, the AI bridge and co-editing against a core with none of them set up (the stand-in):
/// each listener crosses the boundary and each answer is a plain refusal the window falls back
/// from, never a crash or a made-up session.
/// </summary>
public sealed class SpeechAiCoEditTests : VaultFixture
{
    private sealed class Silent : SpeechListener, McpListener
    {
        public void OnState(string state) { }
        public void OnSentence(string text, ulong startMs, ulong endMs, uint? speaker) { }
        public void OnSpeakers(SpeakerChangeFfi[] changes) { }
        public void OnPending(uint count) { }
        public void OnError(string message) { }
        public void OnFinished() { }
        public void VaultChanged(string vaultId) { }
        public void ApprovalRequested() { }
        public string DailyNoteTitle(string vaultId, string isoDate) => isoDate;
    }

    /// <summary>What SpeechReadinessNow and the session start read: no model, so "not set up".</summary>
    [Fact]
    public void NoSpeechModelIsInstalledAndASessionIsRefused()
    {
        Assert.True(QuanotroFfiMethods.SpeechSupported());
        using var models = new SpeechModels(ConfigDir);
        Assert.Empty(models.Catalog());
        Assert.Null(models.ModelPath("whisper-base"));
        Assert.Throws<QuanotroException.Other>(() => models.DownloadStart("whisper-base"));
        var refused = Assert.Throws<QuanotroException.Other>(
            () => SpeechSession.Start("model.bin", "ko", null, new Silent()));
        Assert.Contains("no speech model", refused.msg);
    }

    /// <summary>The window's InstallAi/AiSetEnabled: off, and a start with its listener is refused.</summary>
    [Fact]
    public void AiBridgeIsOffAndItsStartIsRefused()
    {
        using var vaults = QuanotroVaults.New(ConfigDir);
        Assert.False(vaults.McpEnabled());
        Assert.Throws<QuanotroException.Other>(() => vaults.SetMcpEnabled(true));
        Assert.Throws<QuanotroException.Other>(() => vaults.McpStart(new Silent()));
        Assert.Empty(vaults.McpClients());
    }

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
    }
}
