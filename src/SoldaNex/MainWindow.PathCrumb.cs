using Microsoft.Win32;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using TextBox = System.Windows.Controls.TextBox;
using uniffi.quanotro_ffi;
using IOPath = System.IO.Path;

namespace SoldaNex;

public partial class MainWindow
{
    /// <summary>A breadcrumb segment — glyph, name and what clicking it does.</summary>
    private readonly record struct PathCrumb(string Glyph, string Name, Action Open, string Icon = "");
}
