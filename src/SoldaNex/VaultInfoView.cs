using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

// Space info: the space's health in one tab.
public sealed class VaultInfoView : UserControl
{
    internal StackPanel Root { get; }
    /// The pages the sections of Root are laid out in (PaginateVaultInfo).
    internal TabControl Tabs { get; } = new();

    public VaultInfoView()
    {
        Root = new StackPanel { Margin = new Thickness(28, 20, 28, 28), MaxWidth = 640, HorizontalAlignment = HorizontalAlignment.Left };
        // card.white — its own surface, not the settings grey.
        Background = System.Windows.Media.Brushes.White;
        Content = new ScrollViewer
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            Content = Root,
        };
    }
}
