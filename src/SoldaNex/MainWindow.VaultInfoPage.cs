/*
 * The vault information page's frame: its sections become tabs (PaginateVaultInfo), the page's
 * helpers for rows, fields and messages, the AI section, and the page-wide refresh. The sections
 * themselves are built in MainWindow.VaultInfoBuild.cs, MainWindow.VaultInfoSections.cs and MainWindow.VaultInfoUsers.cs.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using PageTab = System.Windows.Controls.TabItem;

namespace SoldaNex;

public partial class MainWindow
{
    // ------------------------------------------------------------------ pages

    // Each page's section with the handler that mirrors its visibility onto its tab; dropped on
    // the next pagination so old sections are not kept alive.
    private readonly List<(FrameworkElement Section, EventHandler Mirror)> _viPageMirrors = new();

    private static readonly DependencyPropertyDescriptor SectionVisibility =
        DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(FrameworkElement));

    /// <summary>
    /// Every section built into the page's root becomes a tab of its own, titled by the section.
    /// A hidden section hides its tab (VaultInfoPage), and the tab the user was on stays selected
    /// across a rebuild.
    /// </summary>
    private void PaginateVaultInfo()
    {
        var tabs = VaultInfoPanel.Tabs;
        var pages = new VaultInfoPages { owner = this, keep = (tabs.SelectedItem as PageTab)?.Header as string };
        foreach (var (section, mirror) in _viPageMirrors) SectionVisibility.RemoveValueChanged(section, mirror);
        _viPageMirrors.Clear();
        tabs.Items.Clear();
        _viPageGroups.Clear();
        var root = VaultInfoPanel.Root;
        foreach (var section in root.Children.OfType<FrameworkElement>().ToList())
        {
            root.Children.Remove(section);
            var page = new PageTab
            {
                Header = section.Tag as string ?? "",
                Content = new ScrollViewer
                {
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
                    Content = new Border
                    {
                        Margin = root.Margin, MaxWidth = root.MaxWidth,
                        HorizontalAlignment = HorizontalAlignment.Left, Child = section,
                    },
                },
            };
            var mirror = new VaultInfoPage { section = section, page = page, pages = pages };
            SectionVisibility.AddValueChanged(section, mirror.OnSectionChanged);
            _viPageMirrors.Add((section, mirror.OnSectionChanged));
            tabs.Items.Add(page);
            _viPageGroups.Add(section);
            mirror.Sync();
        }
        var shown = tabs.Items.OfType<PageTab>();
        tabs.SelectedItem = shown.FirstOrDefault(pages.IsKeptPage) ?? shown.FirstOrDefault(p => p.IsEnabled);
    }

    /// <summary>Brings the page's tab at <paramref name="index"/> forward.</summary>
    private void ShowPage(int index)
    {
        if (index >= 0 && index < VaultInfoPanel.Tabs.Items.Count) VaultInfoPanel.Tabs.SelectedIndex = index;
    }

    /// <summary>The workspace's panels come back in front once the page is gone: its view is parked.</summary>
    private void ShowPanels()
    {
        ParkPage(VaultInfoPanel);
        WorkspacePanel.Visibility = Visibility.Visible;
    }

    /// <summary>The page's whole content is read again: organisation, members, security, sync.</summary>
    private void RefreshAll()
    {
        if (_vaultInfoId == null || TearingDown) return;
        BuildVaultInfo();
    }

    /// <summary>The window the page's dialogs belong to: the info window while it is open.</summary>
    private Window TopWindow() => _vaultInfoWindow ?? this;

    /// <summary>A message about the page, over the window the page is in.</summary>
    private void Error(string message, bool info = false)
        => MessageBox.Show(TopWindow(), message, Strings["sidebar.vault_info", "저장소 정보"], MessageBoxButton.OK,
            info ? MessageBoxImage.Information : MessageBoxImage.Warning);

    /// <summary>A message about a value the page refused, by its string key.</summary>
    private void ShowVaultIssue(string key, string fallback) => Error(Strings[key, fallback]);

    /// <summary>
    /// Page work queued behind the current input (a click's handler returns first); a failure is
    /// logged instead of thrown into the dispatcher.
    /// </summary>
    private static class Runner
    {
        internal static Task RunAsync(Action work) =>
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                try { work(); }
                catch (Exception ex) { Log("vault info: " + ex.Message); }
            }, DispatcherPriority.Background).Task;
    }

    /// <summary>A short note over the window that fades by itself.</summary>
    private static class Toast
    {
        internal enum ToastKind { Info, Done, Error }

        internal static void Show(Window owner, string text, ToastKind kind = ToastKind.Info)
        {
            var popup = new Popup
            {
                PlacementTarget = owner, Placement = PlacementMode.Center,
                AllowsTransparency = true, StaysOpen = true,
                Child = new Border
                {
                    Background = new SolidColorBrush(Color.FromArgb(0xEE, 0x2B, 0x2B, 0x2E)),
                    CornerRadius = new CornerRadius(8), Padding = new Thickness(16, 10, 16, 10),
                    Child = new TextBlock
                    {
                        Text = (kind == ToastKind.Done ? "✓ " : kind == ToastKind.Error ? "⚠ " : "") + text,
                        Foreground = Brushes.White, TextWrapping = TextWrapping.Wrap, MaxWidth = 420,
                    },
                },
            };
            popup.IsOpen = true;
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            timer.Tick += (_, _) => { timer.Stop(); popup.IsOpen = false; };
            timer.Start();
        }
    }

    // ------------------------------------------------------------------ rows and fields

    /// <summary>A grey note in the page's running text.</summary>
    private static TextBlock InfoNote(string text) => InfoCaption(text);

    /// <summary>A status row (label left, value right) in <paramref name="parent"/>; returns the value.</summary>
    private static TextBlock StatusRow(System.Windows.Controls.Panel parent, string label) => InfoRow(parent, label, "…");

    /// <summary>A labelled text field in <paramref name="parent"/>.</summary>
    private static TextBox IdentityField(System.Windows.Controls.Panel parent, string label, string text)
    {
        parent.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 6, 0, 2) });
        var box = new TextBox { Text = text, Padding = new Thickness(4), Width = 320, HorizontalAlignment = HorizontalAlignment.Left };
        parent.Children.Add(box);
        return box;
    }

    /// <summary>A labelled password field in <paramref name="parent"/>.</summary>
    private static PasswordBox SecretField(System.Windows.Controls.Panel parent, string label)
    {
        parent.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 2) });
        var box = new PasswordBox
        {
            Padding = new Thickness(4), Width = 320, HorizontalAlignment = HorizontalAlignment.Left,
            Margin = new Thickness(0, 0, 0, 6),
        };
        parent.Children.Add(box);
        return box;
    }

    /// <summary>A trimmed display name, or null when nothing is left.</summary>
    private static string? NormalizedName(string? name)
    {
        var n = (name ?? "").Trim();
        return n.Length is > 0 and <= 100 ? n : null;
    }

    // ------------------------------------------------------------------ identity and appearance

    /// <summary>The preset colours of a space (string key, fallback name, #RRGGBB; empty = none).</summary>
    private static readonly (string Key, string Fallback, string Value)[] VaultColors =
    [
        ("settings.vaultinfo_color_none", "없음", ""),
        ("settings.vaultinfo_color_red", "빨강", "#E5534B"),
        ("settings.vaultinfo_color_orange", "주황", "#F0883E"),
        ("settings.vaultinfo_color_yellow", "노랑", "#D4A72C"),
        ("settings.vaultinfo_color_green", "초록", "#57AB5A"),
        ("settings.vaultinfo_color_teal", "청록", "#2DA8B0"),
        ("settings.vaultinfo_color_blue", "파랑", "#539BF5"),
        ("settings.vaultinfo_color_purple", "보라", "#986EE2"),
        ("settings.vaultinfo_color_pink", "분홍", "#E275AD"),
        ("settings.vaultinfo_color_gray", "회색", "#768390"),
    ];

    /// <summary>The space's own account, when its organisation lists one (null without an account or org).</summary>
    internal OrgInfo? OrgInfoForVault(string vaultId)
    {
        var email = SafeStr(() => DeviceApp.VaultEffectiveAccount(vaultId)) ?? "";
        return email.Length == 0 ? null : OrgInfoFor(email);
    }

    /// <summary>A folder that is already a space on this device cannot be imported into another.</summary>
    private bool CopySourceIsCurrent(string path) => RegisteredIdForPath(path) != null;

    // ------------------------------------------------------------------ AI

    /// <summary>
    /// Vault info ▸ AI: whether AI apps may use this space and how far (AiSpaceSettings,
    /// AiSetSpaceSettings), and what they did here lately (AiActivity).
    /// </summary>
    private void BuildAiSection(StackPanel root, string vaultId)
    {
        var s = Strings;
        var section = InfoSection(root, s["ai.space_title", "AI"]);
        var body = new StackPanel();
        section.Children.Add(body);
        new SpaceAiPanel { body = body, owner = this, s = s, vaultId = vaultId }.Render();
    }
}
