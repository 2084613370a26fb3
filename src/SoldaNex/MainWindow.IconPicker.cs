/*
 * The cells of the icon picker (BuildIconPicker, MainWindow.cs): one clickable square per Lucide
 * icon or emoji, and the emoji grid filled a cell at a time from the loaded emoji list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>One square of the picker: the icon drawn, its name as the tip; a click picks its value.</summary>
    private static FrameworkElement GridCell(UIElement visual, string name, string value, Action<string> pick)
    {
        if (visual is FrameworkElement fe)
        {
            fe.HorizontalAlignment = HorizontalAlignment.Center;
            fe.VerticalAlignment = VerticalAlignment.Center;
        }
        var cell = new Border
        {
            Child = visual, Width = 30, Height = 30, Margin = new Thickness(1), CornerRadius = new CornerRadius(4),
            Background = Brushes.Transparent, Cursor = Cursors.Hand, ToolTip = name,
        };
        cell.MouseEnter += (_, _) => cell.Background = IconCellHover ?? Brushes.Transparent;
        cell.MouseLeave += (_, _) => cell.Background = Brushes.Transparent;
        cell.MouseLeftButtonUp += (_, _) => pick(value);
        return cell;
    }

    /// <summary>
    /// Appends the next emoji of the loaded list to the grid (the grid's cell count is where the
    /// list stands); false when every emoji is in.
    /// </summary>
    private static bool FillEmojiCellAppended(WrapPanel plot, Action<string> pick)
    {
        var entries = EmojiPicker.Loaded;
        var next = plot.Children.Count;
        if (next >= entries.Count) return false;
        var entry = entries[next];
        plot.Children.Add(GridCell(new Emoji.Wpf.TextBlock { Text = entry.Emoji, FontSize = 17 }, entry.Name, entry.Emoji, pick));
        return true;
    }
}
