/*
 * Builds the stateless WPF pieces that the backup and snapshot dialogs are assembled from: window
 * setup, catalogue templates with fallback wording, the snapshot file filter and start folder, and
 * small factories for headings, captions, spinners, buttons and error lines. Each factory returns
 * a new control, so a caller can place it in one parent without sharing it. Wording and folder
 * choice are handed to ShellStrings and BackupRules, and this class supplies only the defaults and
 * the wiring.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoldaNex;

// Parts of the backup dialog that carry no state: window chrome, word templates,
// and the small building blocks every view uses.
internal static class BackupDialogParts
{
    /// <summary>
    /// A frozen brush can no longer be changed and may be used from any thread, which is what lets
    /// one static instance serve every dialog.
    /// </summary>
    internal static Brush Frozen(Color c)
    {
        var b = new SolidColorBrush(c);
        b.Freeze();
        return b;
    }

    // Window chrome shared by every dialog.

    internal static void Setup(Window w, MainWindow main, string title)
    {
        w.Title = title;
        // The width stays fixed while SizeToContent.Height lets the height follow whatever view is
        // shown, and NoResize keeps the user from stretching that layout.
        w.Width = 520;
        w.SizeToContent = SizeToContent.Height;
        w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        w.ResizeMode = ResizeMode.NoResize;
        w.ShowInTaskbar = false;
        // Borrowing the main window's font keeps dialog text matching the rest of the shell.
        w.FontFamily = main.FontFamily;
    }

    /// 문구 틀 — 찾지 못한 스페이스의 이름, 복원하면 만들 이름, 스냅샷 파일 이름
    internal static Func<string, string> Templates(ShellStrings s) => key =>
        s[key, key switch
        {
            "backup.restore_unknown_space" => "알 수 없는 스페이스 ({id})",
            "backup.restore_default_name" => "{name} ({date} 백업)",
            "snapshot.file_name" => "quanotro-스냅샷-{date}.quanotro-snapshot",
            _ => key,
        }];

    /// An empty name means “nothing chosen”.
    internal static string? Named(string name) =>
        string.IsNullOrWhiteSpace(name) ? null : name.Trim();

    /// The 찾아보기 dialog's filter — the name comes from the catalogue.
    internal static string SnapshotFilter(ShellStrings s) =>
        $"{s["snapshot.title", "스냅샷"]} (*.quanotro-snapshot)|*.quanotro-snapshot";

    /// The folder the OS dialogs open to: the folder of the last snapshot when it still
    /// exists, Documents otherwise.
    internal static string SnapshotDirectory(MainWindow main) =>
        BackupRules.SnapshotDefaultDirectory(
            main.BackupPrefsNow.lastSnapshotPath,
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
            Directory.Exists);

    // Blocks shared by every view.

    internal static readonly Brush Muted = SystemColors.GrayTextBrush;
    internal static readonly Brush Error = Brushes.Firebrick;
    /// <summary>
    /// Built through Frozen so this shared static is as unchangeable as the system and named
    /// brushes above it.
    /// </summary>
    internal static readonly Brush Ok = Frozen(Color.FromRgb(0x2E, 0x8B, 0x46));

    /// <summary>
    /// The top margin defaults to 12 to set a section apart from the one above, and the bottom gap
    /// is always 6.
    /// </summary>
    internal static TextBlock Heading(string text, double top = 12) => new()
    {
        Text = text,
        FontWeight = FontWeights.SemiBold,
        Margin = new Thickness(0, top, 0, 6),
    };

    internal static TextBlock Label(string text, double top = 0) => new()
    {
        Text = text,
        Margin = new Thickness(0, top, 0, 4),
    };

    /// <summary>
    /// Falls back to Muted when no brush is given, and wraps because the dialog width is fixed at
    /// 520.
    /// </summary>
    internal static TextBlock Caption(string text, Brush? brush = null) => new()
    {
        Text = text,
        FontSize = 11,
        Foreground = brush ?? Muted,
        TextWrapping = TextWrapping.Wrap,
        Margin = new Thickness(0, 4, 0, 4),
    };

    /// Error line above the password boxes, hidden until something goes wrong.
    internal static TextBlock ErrorLine() => new()
    {
        Foreground = Error,
        TextWrapping = TextWrapping.Wrap,
        Visibility = Visibility.Collapsed,
    };

    /// <summary>
    /// A null text hides the line and clears it, while any string, even an empty one, makes the
    /// line visible, so callers pass null to dismiss an error.
    /// </summary>
    internal static void Show(TextBlock line, string? text)
    {
        line.Text = text ?? "";
        line.Visibility = text == null ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// An indeterminate bar animates without a value, so the work behind it never has to report
    /// progress.
    /// </summary>
    internal static ProgressBar Spinner() => new()
    {
        IsIndeterminate = true,
        Width = 100,
        Height = 6,
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Center,
        Margin = new Thickness(0, 6, 0, 6),
    };

    /// A small spinner followed by a muted line of text.
    internal static StackPanel Running(string text)
        => Running(text, out _);

    /// The text line is handed back so the caller can change it while the work runs.
    internal static StackPanel Running(string text, out TextBlock words)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        // The shared spinner is reshaped here: it becomes narrower and swaps its vertical spacing
        // for a right gap so that it sits inline before the text.
        var spin = Spinner();
        spin.Width = 60;
        spin.Margin = new Thickness(0, 0, 8, 0);
        row.Children.Add(spin);
        // The out parameter must be assigned before returning, and the caller keeps this reference
        // to change the text while the work runs.
        words = new TextBlock { Text = text, Foreground = Muted, VerticalAlignment = VerticalAlignment.Center };
        row.Children.Add(words);
        return row;
    }

    internal static Button Button(string text) => new()
    {
        Content = text,
        Padding = new Thickness(14, 4, 14, 4),
    };

    internal static StackPanel ButtonRow() => new()
    {
        Orientation = Orientation.Horizontal,
        HorizontalAlignment = HorizontalAlignment.Right,
    };

    /// Enter in a password box commits, the same as 확인.
    internal static void CommitOnEnter(PasswordBox box, Action commit)
    {
        // PreviewKeyDown tunnels to the box before the box handles the key itself, and marking the
        // event handled stops any later handler from also acting on the same Enter.
        box.PreviewKeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter) return;
            e.Handled = true;
            commit();
        };
    }
}
