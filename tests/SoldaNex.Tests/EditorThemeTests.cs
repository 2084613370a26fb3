/*
 * Checks that EditorTheme.Compose builds the editor pages' CSS from app settings and a ThemeStore.
 * The active theme's blocks, or a preview passed in, replace the bundled default stylesheet.
 * Settings such as font scale, note font, print margins and the toolbar switch become CSS
 * variables and rules. Each test builds a QuanotroApp over the fixture Root and reads settings
 * through AppSettings.
 */
using SoldaNex;
using SoldaNex.Tests;
using uniffi.quanotro_ffi;
using Xunit;

/// <summary>
/// What the settings window writes (the active theme, fonts, margins, the toolbar switch) reaching
/// the editor pages' CSS through EditorTheme.Compose, over the native stand-in's settings.
/// </summary>
public sealed class EditorThemeTests : VaultFixture
{
    [Fact]
    public void ChosenThemeOrItsPreviewIsTheEditorsCssElseTheBundledDefault()
    {
        using var app = new QuanotroApp(Root);
        var settings = new AppSettings(app);
        var themes = new ThemeStore(Root);
        themes.Create("Night", new ThemeCssBlocks(".night-g{}", "", ".night-n{}", ""));

        var bundled = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "editor-css", "default-note.css"));
        // With no active_theme set, the bundled default-note.css from the build output is included
        // whole.
        Assert.Contains(bundled, EditorTheme.Compose(settings, false, themes, null));

        settings.SetString("active_theme", "Night");
        // A new AppSettings over the same app still sees the chosen theme, so the choice comes
        // from stored settings and not from the first instance.
        var css = EditorTheme.Compose(new AppSettings(app), false, themes, null);
        Assert.Contains(".night-g{}\n.night-n{}", css);
        Assert.DoesNotContain(bundled, css);

        // A preview argument wins over the active Night theme.
        var preview = EditorTheme.Compose(settings, false, themes, new ThemeCssBlocks(".try-g{}", "", ".try-n{}", ""));
        Assert.Contains(".try-g{}\n.try-n{}", preview);
        Assert.DoesNotContain(".night-g{}", preview);
    }

    [Fact]
    public void SettingsBecomeTheCssVariablesAndRules()
    {
        using var app = new QuanotroApp(Root);
        var settings = new AppSettings(app);
        settings.Set("font_scale", System.Text.Json.Nodes.JsonValue.Create(1.25));
        settings.SetString("note_font", "Noto \"Serif\"");
        settings.Set("print_margin_top", System.Text.Json.Nodes.JsonValue.Create(80.0));
        settings.Set("print_margin_left", System.Text.Json.Nodes.JsonValue.Create(-5.0));
        settings.SetBool("show_editor_toolbar", false);

        var css = EditorTheme.Compose(settings, true, new ThemeStore(Root), null);
        Assert.Contains("--font-scale: 1.25;", css);
        // The quotes inside the stored font name are removed, and the UI font is added as a
        // fallback.
        Assert.Contains("--font-note: \"Noto Serif\", var(--font-ui);", css);
        // Top 80 is capped at 50mm and left -5 floored at 0mm. Unset right and bottom stay at
        // 20mm, in CSS top, right, bottom, left order.
        Assert.Contains("@page { margin: 50mm 20mm 20mm 0mm; }", css);
        Assert.Contains(".editor-toolbar { display: none; }", css);
        // The invert filter appears only when the second argument is true.
        Assert.Contains("filter: invert(1)", css);
        Assert.DoesNotContain("filter: invert(1)", EditorTheme.Compose(settings, false, new ThemeStore(Root), null));
    }
}
