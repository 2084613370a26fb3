/*
 * State the picker helpers of MainWindow.PickerAndRestoreHelpers.cs read: the hex colour field's parts and which tab
 * the icon picker last showed.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The icon picker reopens on the tab it last showed: emoji or Lucide icons.
    private bool _iconPickerEmojiTab;

    private sealed partial class HexColorField
    {
        // The window whose info panel the field sits in, the field's box, and what a value goes to.
        public MainWindow owner;
        public TextBox hex;
        public Action<string> apply;
    }
}
