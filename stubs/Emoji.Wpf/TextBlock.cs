// Stand-in for the Emoji.Wpf package (not served here). The app uses only Emoji.Wpf.TextBlock;
// this one is a plain WPF TextBlock that shows its Text, without the package's colour-emoji rendering.
namespace Emoji.Wpf;

public class TextBlock : System.Windows.Controls.TextBlock
{
}
