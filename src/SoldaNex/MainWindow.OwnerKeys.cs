/*
 * The owner-signing pieces of a space: the fingerprint rows the owner-key dialogs compare and
 * pick from (VaultOwnerKeyCandidates, VaultOwnOwnerKeyFingerprint), the rows and buttons of the
 * vault-info security section, the integrity report, and the chrome the owner-key and identity
 * dialogs share.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>One fingerprint an owner-key dialog shows: "pending" for a key the space has seen, "own" for this device's.</summary>
    internal sealed record FingerprintEntry(string fingerprint, string state);

    /// <summary>
    /// Fills <paramref name="host"/> with the owner keys this space has seen and this device's own
    /// key. With <paramref name="pick"/>, each seen key is a choice that reports its index.
    /// </summary>
    private void DisplayFingerprintRows(QuanotroApp app, StackPanel host, Window win,
        Action<FingerprintEntry[], int>? pick = null)
    {
        var s = Strings;
        var candidates = SafeProbe(() => app.VaultOwnerKeyCandidates()) ?? [];
        var own = SafeStr(() => app.VaultOwnOwnerKeyFingerprint()) ?? "";
        var entries = candidates.Select(c => new FingerprintEntry(c, "pending"))
            .Append(new FingerprintEntry(own, "own")).ToArray();
        host.Children.Clear();
        host.Children.Add(new TextBlock { Text = s["security.override_candidates", "이 스페이스에서 본 소유자 키"], FontWeight = FontWeights.SemiBold });
        if (candidates.Length == 0)
            host.Children.Add(Caption(s["security.repin_none", "다른 소유자 키는 보지 못했습니다."]));
        for (var i = 0; i < candidates.Length; i++)
        {
            if (pick == null)
            {
                host.Children.Add(Fingerprint(candidates[i]));
                continue;
            }
            var index = i;
            var radio = new RadioButton
            {
                Content = new TextBlock { Text = candidates[i], FontFamily = new FontFamily("Consolas"), TextWrapping = TextWrapping.Wrap },
                // One group per dialog, so two dialogs never share a choice.
                GroupName = "fingerprint-" + win.GetHashCode(),
                Margin = new Thickness(0, 0, 0, 6),
            };
            radio.Checked += (_, _) => pick(entries, index);
            host.Children.Add(radio);
        }
        if (pick != null) return;
        host.Children.Add(new TextBlock { Text = s["security.override_own", "이 기기의 키"], FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 6, 0, 0) });
        host.Children.Add(own.Length == 0
            ? Caption(s["security.override_own_new", "이 기기에 새 키를 만듭니다."])
            : Fingerprint(own));
    }

    // ------------------------------------------------------------------ vault info: security section

    /// <summary>The section the security rows of one Render go into.</summary>
    private struct SecuritySectionScope
    {
        public StackPanel section;
    }

    private static void AddSecurityButton(string label, Action click, bool danger, ref SecuritySectionScope scope)
    {
        var button = new Button
        {
            Content = label,
            Padding = new Thickness(12, 3, 12, 3),
            HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 0, 0, 6),
        };
        if (danger) button.Foreground = Brushes.Firebrick;
        button.Click += (_, _) => click();
        scope.section.Children.Add(button);
    }

    private static void AddSecurityFingerprint(string label, string fingerprint, ref SecuritySectionScope scope)
    {
        scope.section.Children.Add(new TextBlock { Text = label, FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 6, 0, 2) });
        scope.section.Children.Add(Fingerprint(fingerprint));
    }

    // ------------------------------------------------------------------ vault info: integrity

    /// <summary>
    /// Shows a CheckSpaceIntegrity report: all fine, or one line per kind of issue with its count
    /// and a few samples. Note files without an entry can be tidied from here.
    /// </summary>
    private void RenderIntegrity(StackPanel results, SpaceIntegrityReport report, string spaceName, Action<Button> tidy)
    {
        var s = Strings;
        results.Children.Clear();
        if (report.issues.Length == 0)
        {
            results.Children.Add(InfoCaption(s["integrity.all_ok", "{space}에서 문제를 찾지 못했습니다.", ("space", spaceName)], InfoOk));
            return;
        }
        foreach (var issue in report.issues)
        {
            var kind = s["integrity.kind." + issue.kind, issue.kind];
            results.Children.Add(InfoCaption($"{kind} · {issue.count}", issue.serious ? InfoError : SecurityOrange));
            foreach (var sample in issue.samples)
            {
                var title = sample.title.Length > 0 ? sample.title : sample.id;
                results.Children.Add(InfoCaption("  " + title + (sample.detail.Length > 0 ? " — " + sample.detail : "")));
            }
            if (issue.kind != "file_without_entry") continue;
            var button = new Button
            {
                Content = s["integrity.tidy", "정리하기"],
                Padding = new Thickness(12, 3, 12, 3),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(0, 0, 0, 6),
            };
            button.Click += (_, _) => tidy(button);
            results.Children.Add(button);
        }
    }

    // ------------------------------------------------------------------ shared dialog chrome

    /// <summary>The settings windows' chrome, for the small dialogs built in code.</summary>
    private static class SettingsUi
    {
        /// <summary>The window follows the light/dark theme: its title bar, background and text.</summary>
        internal static void ApplyShellChrome(Window window)
        {
            SettingsChrome.FollowTheme(window);
            window.SetResourceReference(BackgroundProperty, "ThemeWindowBg");
            window.SetResourceReference(ForegroundProperty, "ThemeText");
        }
    }

    /// <summary>The frame around a dialog's list.</summary>
    private static Brush PaneBorder() => ThemeBrush("ThemeDivider");

    private static Brush PaneBackground() => ThemeBrush("ThemePaneBg");

    /// <summary>A dialog's error text.</summary>
    private static Brush PaneBorderWarn() => SettingsChrome.Error;

    /// <summary>A dialog's muted fine print.</summary>
    private static Brush CaptionBrush() => ThemeBrush("ThemeMuted");
}
