/*
 * The main window's side of the settings window. ShowSettings opens it on the asked tab with the
 * three callbacks it reports through: a setting changed (SettingsChanged redoes what reads it), a
 * theme preview (PreviewTheme) and new shortcut keys (ShortcutsChanged). Below them, the members
 * its sync, host, PRO and speech sections call. The saved look (the editor pages' theme CSS, the
 * window chrome, the sidebar's font) is applied once the window has its handle and again after
 * every settings change.
 */
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Opens the settings window over this one, on the print, speech (AI) or backup tab when asked.
    /// Work queued while it was open (a snapshot restore's summary) runs once it closes.
    /// </summary>
    private void ShowSettings(bool print = false, bool ai = false, bool backup = false)
    {
        var window = new SettingsWindow(_settings, _configDir, Strings, SettingsChanged, PreviewTheme,
            ShortcutsChanged, print, ai, backup) { Owner = this };
        _userModalUp = true;
        try { window.ShowDialog(); }
        finally { _userModalUp = false; }
        _ = RunAfterSettingsQueue();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        ApplyTheme();
        ApplySidebarFont();
    }

    /// <summary>
    /// A setting changed in the settings window: the theme CSS (mode, theme, fonts, margins,
    /// toolbar), the rails' tiles (mode, language), the sidebar's font, sections and tags, the
    /// path bars, the default author, the tag line's place and the daily-note titles are redone
    /// from the settings.
    /// </summary>
    private void SettingsChanged()
    {
        ApplyTheme();
        RebuildRails();
        ApplySidebarFont();
        ApplyDatabaseSupportToAllHosts();
        var tagLine = _settings.GetString("tag_line_position", "after_title");
        foreach (var host in _hosts) host.TagLinePosition = tagLine;
        RefreshAiDailyTitles();
        if (WorkspacePanel.Visibility != Visibility.Visible) return;
        RefreshTree();
        UpdatePanels();
    }

    /// <summary>The theme editor's trial CSS on the editor pages only; null puts the saved theme back.</summary>
    private void PreviewTheme(ThemeCssBlocks? preview)
    {
        if (preview is null)
        {
            ApplyTheme();
            return;
        }
        var dark = g_is_dark();
        var css = EditorTheme.Compose(_settings, dark, new ThemeStore(_configDir), preview);
        foreach (var host in _hosts) host.ApplyTheme(css);
    }

    /// <summary>New key overrides go to the editor pages; the window's own keys read them on each press.</summary>
    private void ShortcutsChanged()
    {
        var overrides = _settings.GetStringMap("shortcuts");
        foreach (var host in _hosts) host.ApplyShortcuts(overrides);
    }

    /// <summary>Settings ▸ 글꼴 ▸ 사이드바 on the sidebar: family, size (a scale of the base size),
    /// weight and line height.</summary>
    private void ApplySidebarFont()
    {
        var family = _settings.GetString("sidebar_font", "");
        if (family.Length > 0) TextElement.SetFontFamily(SideBar, new FontFamily(family));
        else SideBar.ClearValue(TextElement.FontFamilyProperty);
        var size = SettingsWindow.SidebarPxBase * _settings.GetNum("sidebar_font_scale", 1);
        TextElement.SetFontSize(SideBar, size);
        TextElement.SetFontWeight(SideBar, FontWeight.FromOpenTypeWeight(
            Math.Clamp((int)_settings.GetNum("sidebar_font_weight", 400), 1, 999)));
        TextBlock.SetLineHeight(SideBar, size * _settings.GetNum("sidebar_line_height", 1.5));
    }

    // ------------------------------------------------------------------ sync tab

    /// <summary>The open spaces, each with the app its sync settings live in.</summary>
    internal List<SyncVaultRow> SyncVaultRows()
        => _sessions.Values
            .Select(s => RegistryEntry(s.VaultId) is { } entry
                ? new SyncVaultRow(s.VaultId, VaultDisplayName(entry), entry.path, s.App)
                : new SyncVaultRow(s.VaultId, s.VaultId, "", s.App))
            .ToList();

    private AppSettings SettingsOf(QuanotroApp app) => ReferenceEquals(app, _app) ? _settings : new AppSettings(app);

    internal (bool Lan, bool Wan) VaultSyncToggles(QuanotroApp app)
    {
        var settings = SettingsOf(app);
        return (settings.GetBool("sync_lan_enabled", false), settings.GetBool("sync_wan_enabled", false));
    }

    /// <summary>The LAN or internet switch of one space, saved and applied to its sync engine the
    /// way the vault information page does.</summary>
    internal void SetVaultSyncToggle(string vaultId, QuanotroApp app, string key, bool on)
    {
        var settings = SettingsOf(app);
        settings.Set(key, JsonValue.Create(on));
        if (SessionFor(vaultId) is not { } session) return;
        if (key == "sync_lan_enabled") ApplyLanSync(session, on);
        else WanReconfigure(session, settings);
    }

    /// <summary>Whether the account the space works under has a paid plan (internet sync needs one).</summary>
    internal bool EntitledFor(string vaultId)
    {
        var email = SafeStr(() => DeviceApp.VaultEffectiveAccount(vaultId)) ?? "";
        return AccountsNow.Account(email)?.Entitled == true;
    }

    /// <summary>The host's state in each open space whose sync runs, labelled with the space's name.</summary>
    internal List<(string Label, string Message)> HostStatuses()
        => _sessions.Values
            .Where(s => SafeBool(s.App.SyncIsRunning))
            .Select(s => (RegistryEntry(s.VaultId) is { } entry ? VaultDisplayName(entry) : s.VaultId,
                          SafeStr(s.App.HostStatus) ?? "off"))
            .ToList();

    // ------------------------------------------------------------------ speech

    /// <summary>
    /// A speech language was picked. With no downloaded model that can transcribe it, the
    /// catalogue's recommended one is offered for download (and chosen when none is).
    /// </summary>
    internal void OfferModelForLanguage(string? language, string? previous)
    {
        if (string.IsNullOrEmpty(language) || language == previous) return;
        var store = SpeechModels;
        if (store.Models.Any(m => m.downloaded && store.CanTranscribe(m, language))) return;
        if (store.Models.FirstOrDefault(m => m.recommended && store.CanTranscribe(m, language)) is not { } model) return;
        if (store.Downloads.TryGetValue(model.id, out var running) && SpeechModelsStore.IsActive(running)) return;
        var s = Strings;
        var owner = OwnedWindows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? this;
        if (MessageBox.Show(owner,
                s["ai.stt_offer_model", "{model} 모델({size})을 내려받을까요?",
                    ("model", SpeechRules.ModelName(model.id)), ("size", SpeechRules.SizeText(model.sizeMb))],
                s["ai.stt_title", "AI 음성 인식"], MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            return;
        if (_settings.GetString("stt_model", "").Length == 0) _settings.SetString("stt_model", model.id);
        store.Download(model.id);
    }
}
