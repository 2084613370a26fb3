using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NAudio.Wave;
using Shapes = System.Windows.Shapes;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Path = System.IO.Path;
using ProgressBar = System.Windows.Controls.ProgressBar;
using RadioButton = System.Windows.Controls.RadioButton;
using RichTextBox = System.Windows.Controls.RichTextBox;
using Separator = System.Windows.Controls.Separator;
using TextBox = System.Windows.Controls.TextBox;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{

    /// <summary>Everything the tree is drawn from, captured once per render.</summary>
    private sealed record TreeSnapshot(
        List<FolderMeta> Folders,
        List<string> ListedBlockIds,
        List<Favorite> Favorites,
        List<DocMeta> AllNotes,
        HashSet<string> DatabaseIds,
        Dictionary<string, string> RowDatabaseIds,
        NoteChildFfi[] Children,
        HashSet<string> ConflictedDocIds,
        Dictionary<string, string> FolderAccess,
        List<TagRec> Tags,
        bool ManifestFoldBlocked,
        Dictionary<string, DocMeta> OpenHiddenMeta,
        string BrowseFolderId,
        FileMeta[] BrowseFiles,
        HashSet<string>? SpreadsheetIds = null);
}
