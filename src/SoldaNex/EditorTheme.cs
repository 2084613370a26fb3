/*
 * Builds the editor's whole stylesheet as one string by joining pieces in a fixed order: base.css
 * from the editor-css folder, the theme's CSS (a preview if given, else the active theme from
 * ThemeStore, else the bundled defaults), the shell CSS with the print margins filled in, and a
 * :root block of custom properties taken from settings. A toolbar-hiding rule and the dark
 * inversion are appended only when their conditions hold. Any CSS file that cannot be read becomes
 * an empty string, so composing never fails on a missing file.
 */
using System.Globalization;
using System.IO;

namespace SoldaNex;

/// <summary>
/// The editor's styling, CSS composed the same way Apple's
/// EditorView.styleSheet is: base.css (geometry etc.) + the active
/// theme's global/note CSS (or bundled defaults) + the font variables
/// + the current shell look.
/// </summary>
internal static class EditorTheme
{
    /// <summary>
    /// Resolved against the application's base directory, not the working directory, so the CSS
    /// files have to ship beside the executable.
    /// </summary>
    private static readonly string Dir = Path.Combine(AppContext.BaseDirectory, "editor-css");

    /// <summary>
    /// The var() fallbacks here apply only if FontVars did not set a variable. Heading padding is a
    /// percentage of the heading's own size: a 34px h1 with --heading-pad-top 20 gets 20 / 100 × 34
    /// = 6.8px above it. PRINT_MARGINS is a literal placeholder that Compose replaces.
    /// </summary>
    private const string ShellCss = """
        html, body, #root { height: auto; overflow: visible; }
        #root { border-top: none; }
        .bridge-app .note-view { height: auto; overflow: visible; min-height: 100vh; }
        .editor .ProseMirror {
          font-family: var(--font-note, var(--font-ui, sans-serif));
          font-size: calc(17px * var(--font-scale, 1) * var(--note-zoom, 1) * var(--reading-zoom, 1));
          font-weight: var(--note-font-weight, 400);
          line-height: var(--note-line-height, 1.7);
          /* One block gap, resolved against the BODY font once and inherited as
             an absolute length: an em would resolve against each block's own
             size, so one setting would mean a different gap above a heading
             than above a paragraph. */
          --block-gap: calc(var(--note-block-spacing-scale, 1) * 8.5px
            * var(--font-scale, 1) * var(--note-zoom, 1) * var(--reading-zoom, 1));
        }
        /* Heading size and the space around it (Settings ▸ 글꼴 ▸ 헤딩). The
           padding is a PERCENT of the heading's OWN size, which is what `em`
           means here — a CSS `%` padding would resolve against the container's
           WIDTH. It adds to the block gap above rather than replacing it. */
        .editor .ProseMirror h1 { font-size: var(--h1-size, 2em); }
        .editor .ProseMirror h2 { font-size: var(--h2-size, 1.5em); }
        .editor .ProseMirror h3 { font-size: var(--h3-size, 1.2em); }
        /* h4–h6 (markdown `####`+, core 1.34.0) have no Settings size: they
           step down from the body text, so they follow it on their own. */
        .editor .ProseMirror h4 { font-size: 1.1em; }
        .editor .ProseMirror h5 { font-size: 1em; }
        .editor .ProseMirror h6 { font-size: 0.9em; }
        .editor .ProseMirror h1,
        .editor .ProseMirror h2,
        .editor .ProseMirror h3,
        .editor .ProseMirror h4,
        .editor .ProseMirror h5,
        .editor .ProseMirror h6 {
          padding-top: calc(var(--heading-pad-top, 20) / 100 * 1em);
          padding-bottom: calc(var(--heading-pad-bottom, 10) / 100 * 1em);
        }
        .editor .ProseMirror strong, .editor .ProseMirror b {
          font-weight: var(--note-bold-font-weight, 700);
        }
        /* The gap between two blocks is a margin COLLAPSE — max(previous
           bottom, next top) — and every block brings a bottom margin of its
           own, which was the larger half at every setting below 1em. Zero
           them, and the gap is the setting alone; inside a list the same
           margins leak out through the item, so items are handled the same
           way, to-dos included. */
        .editor .ProseMirror > * { margin-bottom: 0; }
        .editor .ProseMirror > * + * { margin-top: var(--block-gap); }
        .editor .ProseMirror li > p { margin-top: 0; margin-bottom: 0; }
        .editor .ProseMirror li > p + p,
        .editor .ProseMirror li > ul,
        .editor .ProseMirror li > ol { margin-top: var(--block-gap); }
        .editor .ProseMirror li > ul,
        .editor .ProseMirror li > ol { margin-bottom: 0; }
        .editor .ProseMirror ul > li + li,
        .editor .ProseMirror ol > li + li { margin-top: var(--block-gap); }
        /* A to-do's own content lives in a wrapper div (label + div), so its nested
           list is `li > div > ul`, not `li > ul` — the rule above missed it, and
           note.css zeroes that div's children to keep a checklist item one line tall.
           Same gap as any other parent → child, stated specifically enough to outrank
           it. */
        .editor .ProseMirror ul[data-type="taskList"] > li > div > ul,
        .editor .ProseMirror ul[data-type="taskList"] > li > div > ol { margin-top: var(--block-gap); }
        .editor .ProseMirror ul[data-type="taskList"] > li > div > p + p { margin-top: var(--block-gap); }
        .note-view, .note-title { font-family: var(--font-note, var(--font-ui, sans-serif)); }
        /* The title is an absolute size the user types in px (Settings ▸ 글꼴), not a
           multiple of the body text: it used to be 2.4em of the page font times
           --font-scale, so changing the body size moved the title with it. */
        .note-title { font-size: var(--note-title-size, 38.4px); }
        /* Print (인쇄 / Ctrl+P runs WebView2 ShowPrintUI over this same page):
           drop the editing chrome and let the paper set the margins/width.
           Fonts, block spacing and the note zoom are kept, so the print matches
           what is on screen (mirrors the Apple shell's @media print block). */
        @media print {
          /* The paper is not "reading mode": print at the note's real size. */
          html { --reading-zoom: 1; }
          /* Settings ▸ 인쇄 여백, in the same millimetres and the same four keys
             the Apple shell hands to NSPrintInfo. Chromium honours an `@page`
             margin whenever the print dialog's own margin setting is 기본값, which
             is where it starts — a reader who picks a margin in the dialog is
             overriding this deliberately. */
          @page { margin: PRINT_MARGINS; }
          .editor-toolbar, .editor-bubble, .drag-handle { display: none !important; }
          /* The paper supplies the margins now (chosen in the print dialog), so
             every on-screen framing device has to go or it stacks on top of
             them: the .note-view gutter padding, the .note-page card (its
             max-width cap, auto margins, rounding, shadow) and every background
             the doc properties paint. These arrive as INLINE styles from
             docProps.ts noteStyles, so !important is the only thing that
             outranks them. */
          html, body, #root, .bridge-app .note-view, .note-page {
            margin: 0 !important;
            padding: 0 !important;
            min-height: 0 !important;
            max-width: none !important;
            width: auto !important;
            background: transparent !important;
            background-image: none !important;
            box-shadow: none !important;
            border-radius: 0 !important;
          }
          /* A block must not be split across a page break mid-thought. */
          .editor .ProseMirror > * { break-inside: avoid; }
          .editor .ProseMirror h1, .editor .ProseMirror h2, .editor .ProseMirror h3,
          .editor .ProseMirror h4, .editor .ProseMirror h5, .editor .ProseMirror h6 {
            break-after: avoid;
          }
        }
        """;

    /// <summary>
    /// Added only when show_editor_toolbar is explicitly false.
    /// </summary>
    private const string ToolbarHiddenCss = ".editor-toolbar { display: none; }";

    /// <summary>
    /// Inverting the page and rotating hue by 180° keeps colours roughly recognisable. Media
    /// elements get the same filter a second time, and two inversions plus 360° of rotation cancel
    /// out, so images show in their original colours.
    /// </summary>
    private const string DarkCss = """
        html { filter: invert(1) hue-rotate(180deg); }
        img, video, canvas, .note-cover, .vault-image img { filter: invert(1) hue-rotate(180deg); }
        """;

    /// <summary>
    /// Any failure, such as a missing file or an IO error, yields an empty string, so that piece
    /// simply drops out of the joined stylesheet.
    /// </summary>
    internal static string Read(string file)
    {
        try { return File.ReadAllText(Path.Combine(Dir, file)); }
        catch { return ""; }
    }

    /// <param name="dark">The VIEW's effective look (light/dark/auto resolved
    /// against the picked theme), which Swap() has already applied — a light
    /// view of a dark theme stays light, exactly as on Apple/Android.</param>
    /// <param name="preview">When set (이 테마 바꿔 보기 in the theme
    /// manager), THOSE files' CSS is composed instead of the active theme's —
    /// the editor only; the shortcuts panel stays on the saved theme, as on
    /// Apple (EditorView.styleSheet takes previewTheme).</param>
    public static string Compose(AppSettings s, bool dark, ThemeStore themes, ThemeCssBlocks? preview)
    {
        // Order matters for rules of equal specificity: the theme overrides base.css, and the
        // shell CSS overrides the theme. The custom properties from FontVars resolve through var()
        // wherever they are declared, so their position does not affect the result.
        var parts = new List<string>
        {
            Read("base.css"),
            ThemeCss(s, themes, preview),
            ShellCss.Replace("PRINT_MARGINS", PrintMargins(s)),
            FontVars(s),
        };
        // The setting defaults to true, so a missing key keeps the toolbar visible.
        if (!s.GetBool("show_editor_toolbar", true)) parts.Add(ToolbarHiddenCss);
        // Appended after everything else so the inversion sits on top of every theme.
        if (dark) parts.Add(DarkCss);
        return string.Join("\n", parts);
    }

    /// <summary>
    /// Picks exactly one source of theme CSS. The first match wins: the preview, then a non-default
    /// active theme, then the bundled files.
    /// </summary>
    private static string ThemeCss(AppSettings s, ThemeStore themes, ThemeCssBlocks? preview)
    {
        // A preview takes precedence even when the active theme is "default", and its global CSS
        // comes before its note CSS.
        if (preview is not null)
            return preview.Global + "\n" + preview.Note;
        string active = s.GetString("active_theme", "default");
        // For "default", the theme store is never asked.
        if (active != "default")
        {
            var css = themes.EditorCss(active);
            // If the store returns null for the named theme, the code falls through to the bundled
            // defaults rather than using no theme CSS.
            if (css is not null) return css;
        }
        return Read("default-global.css") + "\n" + Read("default-note.css");
    }

    /// <summary>Settings ▸ 인쇄 ▸ 여백, ready for the `@page` shorthand
    /// (mm, top right bottom left — the order CSS itself uses). Clamped the
    /// same way the dialog entry is, so a hand-edited settings.json cannot
    /// print a 9999mm margin either.</summary>
    private static string PrintMargins(AppSettings s)
    {
        // Each margin defaults to 20 and is clamped to 0–50. It is then formatted with the
        // invariant culture and at most two decimals: 12.345 becomes "12.35mm" and 75 becomes
        // "50mm", with a dot separator on every locale.
        string Mm(string key) =>
            Math.Clamp(s.GetNum(key, 20), 0, 50).ToString("0.##", CultureInfo.InvariantCulture) + "mm";
        // With every key missing, this produces "20mm 20mm 20mm 20mm".
        return $"{Mm("print_margin_top")} {Mm("print_margin_right")} "
            + $"{Mm("print_margin_bottom")} {Mm("print_margin_left")}";
    }

    private static string FontVars(AppSettings s)
    {
        // Invariant formatting is required here. A comma-decimal locale would write 1.7 as "1,7",
        // which CSS rejects, and the property would then fall back to its default.
        string N(double d) => d.ToString(CultureInfo.InvariantCulture);
        var parts = new List<string>();
        string note = s.GetString("note_font", "");
        // Double quotes are stripped so the name cannot close the CSS string early. An empty
        // setting omits --font-note, and ShellCss then falls back to --font-ui and then
        // sans-serif.
        if (!string.IsNullOrEmpty(note)) parts.Add($"--font-note: \"{note.Replace("\"", "")}\", var(--font-ui);");
        parts.Add($"--font-scale: {N(s.GetNum("font_scale", 1))};");
        parts.Add($"--note-title-size: {N(s.GetNum("note_title_font_size", 38.4))}px;");
        // The heading sizes are always emitted as absolute px, so the em fallbacks in ShellCss
        // (2em, 1.5em, 1.2em) never take effect while this block is present.
        parts.Add($"--h1-size: {N(s.GetNum("heading1_font_size", 34))}px;");
        parts.Add($"--h2-size: {N(s.GetNum("heading2_font_size", 25.5))}px;");
        parts.Add($"--h3-size: {N(s.GetNum("heading3_font_size", 20.4))}px;");
        // Unitless on purpose: ShellCss computes value / 100 × 1em from it.
        parts.Add($"--heading-pad-top: {N(s.GetNum("heading_padding_top", 20))};");
        parts.Add($"--heading-pad-bottom: {N(s.GetNum("heading_padding_bottom", 10))};");
        // Weights are rounded to whole numbers, so 450.6 becomes 451.
        parts.Add($"--note-font-weight: {(int)Math.Round(s.GetNum("note_font_weight", 400))};");
        parts.Add($"--note-bold-font-weight: {(int)Math.Round(s.GetNum("note_bold_font_weight", 700))};");
        parts.Add($"--note-line-height: {N(s.GetNum("note_line_height", 1.7))};");
        // The block gap is this scale × 8.5px × font scale × both zooms. A scale of 2 at 1× font
        // scale and zoom gives 17px between blocks.
        parts.Add($"--note-block-spacing-scale: {N(s.GetNum("note_block_spacing_scale", 1))};");
        parts.Add($"--indent-width: {N(s.GetNum("indent_width", 4))};");
        // Database rows size to their content, never below this — NOT a row
        // height. Apple's SwiftUI Table grew rows to fit; the web shell pinned
        // every row to 30px and clipped anything taller.
        parts.Add($"--db-row-height: {N(s.GetNum("database_row_height", 30))}px;");
        // Everything goes into a single :root rule, so the properties are inherited by every
        // element, including the ProseMirror editor.
        return ":root { " + string.Join(" ", parts) + " }";
    }
}
