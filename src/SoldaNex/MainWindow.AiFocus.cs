using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    // A removal of one or more spaces is running.
    private bool _spaceRemovalRunning;
    private string? _removalProgressText;
    private bool _lockShowsRemoval;

    private ShellMcpListener? _aiListener;

    private (string? Vault, string? Doc, bool HasSlice)? _aiFocus;

    private readonly QuanotroVaults _vaults;

    private string? _activeVaultId;
    private int _vaultCopiesRunning;

    private readonly AppSettings _settings;

    internal void AiSetSpaceSettings(string vaultId, bool enabled, string level)
    {
        try { _vaults.SetAiSpaceSettings(vaultId, new AiSpaceSettingsFfi(enabled, level, false)); }
        catch (Exception e) { MessageBox.Show(this, ErrorText(e), "quanotro", MessageBoxButton.OK, MessageBoxImage.Warning); }
    }

    // ------------------------------------------------------------------ what is on screen

    // Only what is actually on screen is reported, together with the space that shows it.
    private void AiReportFocus(string? vaultId, string? docId, string? sliceJson)
    {
        if (sliceJson == null && _aiFocus is { } was
            && was.Vault == vaultId && was.Doc == docId && !was.HasSlice) return;   // nothing changed
        _aiFocus = (vaultId, docId, sliceJson != null);
        try { _vaults.McpSetFocus(vaultId, docId, sliceJson); } catch { }
    }

    private void AiReportScreen()
    {
        var vault = _activeVaultId;
        if (vault == null || ActiveSession == null) { AiClearFocus(); return; }
        var doc = _panels.Focused.ActiveDocId;
        if (doc != null && IsDatabase(doc)) doc = null;
        if (_aiFocus is { } was && was.Vault == vault && was.Doc == doc) return;
        AiReportFocus(vault, doc, null);
    }

    private void AiClearFocus()
    {
        if (_aiFocus is { Vault: "", Doc: null }) return;   // already clear
        AiReportFocus("", null, null);
    }

    private void OnPanelSelection(int panelIndex, string? docId, string? sliceJson)
    {
        if (docId == null || panelIndex != _panels.FocusedPanel || _panels.Focused.ActiveDocId != docId) return;
        var vault = _activeVaultId;
        if (vault == null || ActiveSession == null) return;
        AiReportFocus(vault, docId, sliceJson);
    }

    // An AI write is a remote change like any other: the panels reload from disk and the
    // shell refreshes as it does for a sync.
    private void OnAiVaultChanged(string vaultId)
    {
        if (TearingDown || _activeVaultId != vaultId || ActiveSession == null) return;
        foreach (var host in _hosts) host.ReloadFromDisk(true);
        OnRemoteVaultChanged();
    }
}
