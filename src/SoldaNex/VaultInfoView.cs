using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

// Space info: the space's health in one tab.
public sealed class VaultInfoView : UserControl
{
    internal StackPanel Root { get; }
    // The page's sections, one tab each (MainWindow.PaginateVaultInfo moves them out of Root).
    internal TabControl Tabs { get; }

    public VaultInfoView()
    {
        Root = new StackPanel { Margin = new Thickness(28, 20, 28, 28), MaxWidth = 640, HorizontalAlignment = HorizontalAlignment.Left };
        // card.white — its own surface, not the settings grey.
        Background = System.Windows.Media.Brushes.White;
        Tabs = new TabControl { TabStripPlacement = Dock.Left, BorderThickness = new Thickness(0), Background = System.Windows.Media.Brushes.White };
        Content = Tabs;
    }
}
