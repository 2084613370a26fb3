/*
 * Builds a read-only panel of a space's checklist, numbered and bullet lines, grouped under the
 * notes they live in. The hosting window supplies delegates for reading tasks, toggling one,
 * describing a note's location and choosing the note font, and any delegate left unset is skipped
 * or replaced by a default. Refresh reads the rows on a background thread and discards any pass
 * that a newer one has overtaken. It then hands the rows to Render, which groups them by note and
 * builds a header plus one row per line. Clicking a header opens its note, and clicking a checkbox
 * stores the new state and then reloads the whole list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

// A space-wide index of checklist, numbered and bullet lines, grouped by note. Read-only except
// the checkbox itself — toggling one stores the note where that line lives. The count under the
// panel title is the number of tasks.
public partial class TodoView : UserControl
{
    /// <summary>
    /// Shared by every instance for placeholder messages, list markers, breadcrumbs and checked
    /// tasks.
    /// </summary>
    private static readonly Brush Muted = new SolidColorBrush(Color.FromRgb(0x99, 0x99, 0x99));
    private static readonly Brush Separator = new SolidColorBrush(Color.FromRgb(0xE4, 0xE1, 0xDB));

    private ShellStrings _strings = new();
    /// <summary>
    /// Bumped by every Refresh. A pass draws only if its number is still the latest when its read
    /// returns, so a slow older read never overwrites a newer list.
    /// </summary>
    private int _refreshGeneration;

    // Injected by the window: the space's tasks, a toggle, the breadcrumb for a note, and the
    // note font (family, size, line pitch).
    internal Func<bool, TaskRec[]>? ListTasks;
    /// <summary>
    /// Receives the row and the requested state, which is always the opposite of the row's current
    /// checked flag.
    /// </summary>
    internal Func<TaskRec, bool, Task<bool>?>? SetChecked;
    /// <summary>
    /// Called with the group's note id and the folder id of that group's first row.
    /// </summary>
    internal Func<string, string?, string>? Breadcrumb;
    internal Func<(string family, double size, double pitch)>? NoteType;
    public Action<string>? OpenNote;

    internal ShellStrings Strings
    {
        get => _strings;
        set
        {
            _strings = value;
            Localize();
        }
    }

    /// <summary>
    /// Returns the fallback when no strings are set or the lookup yields null.
    /// </summary>
    private string S(string key, string fallback) => _strings?[key, fallback] ?? fallback;

    public TodoView()
    {
        InitializeComponent();
    }

    private void Localize()
    {
        Title.Text = S("sidebar.todo", "할 일");
        ShowDoneChk.Content = S("todo.show_done", "완료 항목 보기");
        // Reloading here lets the count line and the empty and failure messages pick up the new
        // language.
        Refresh();
    }

    // One background read per pass; a late arrival of an older pass is dropped.
    public async void Refresh()
    {
        int generation = ++_refreshGeneration;
        // The delegate and the checkbox state are read on the UI thread before Task.Run, because
        // WPF controls may not be touched from a pool thread.
        var list = ListTasks;
        bool includeDone = ShowDoneChk.IsChecked == true;
        // With no ListTasks the array stays empty, and Render shows the empty message.
        TaskRec[] rows = [];
        if (list != null)
        {
            try { rows = await Task.Run(() => list(includeDone)); }
            catch
            {
                // A failed read replaces the list with a message only when no newer pass has
                // started.
                if (generation == _refreshGeneration)
                {
                    CountText.Text = "";
                    Body.Children.Clear();
                    Body.Children.Add(new TextBlock
                    {
                        Text = S("todo.load_failed", "할 일을 불러오지 못했습니다"),
                        Foreground = Muted,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                    });
                }
                return;
            }
        }
        if (generation != _refreshGeneration)
        {
            return;
        }
        Render(rows);
    }

    private void ShowDone_Changed(object sender, RoutedEventArgs e)
    {
        // Changes raised before the control has loaded are ignored, so the first load is left to
        // the Strings setter or an outside Refresh call.
        if (!IsLoaded)
        {
            return;
        }
        Refresh();
    }

    private void Render(TaskRec[] rows)
    {
        // Only rows of kind "task" are counted. For example, three tasks and two bullet lines
        // produce "할 일 3개".
        CountText.Text = S("todo.count", "할 일 %lld개").Replace("%lld", rows.Count(r => r.kind == "task").ToString());
        Body.Children.Clear();
        if (rows.Length == 0)
        {
            Body.Children.Add(new TextBlock
            {
                Text = S("todo.empty", "미완료 할 일이 없습니다"),
                Foreground = Muted,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            });
            return;
        }
        // With no NoteType, the empty family keeps the inherited font, the size is 17, and half
        // the 8.5 pitch (4.25) pads each row above and below.
        var type = NoteType?.Invoke() ?? ("", 17.0, 8.5);
        var stack = new StackPanel { Margin = new Thickness(0, 0, 0, 12) };
        bool first = true;
        foreach (var group in Group(rows))
        {
            // Separators go between groups only, never above the first group.
            if (!first)
            {
                stack.Children.Add(new Border
                {
                    Height = 1,
                    Background = Separator,
                    Margin = new Thickness(12, 12, 12, 0),
                });
            }
            first = false;
            stack.Children.Add(GroupHeader(group, type));
            foreach (var item in group.Items)
            {
                stack.Children.Add(ItemRow(item, type));
            }
        }
        Body.Children.Add(new ScrollViewer
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = stack,
        });
    }

    // Rows are grouped by note, groups in the order their first row appears.
    private static List<TodoGroup> Group(TaskRec[] rows)
    {
        var result = new List<TodoGroup>();
        // Maps a note id to its group's index in result.
        var seen = new Dictionary<string, int>();
        foreach (var row in rows)
        {
            // A new id opens a group, and rows for ids already seen join their earlier group. For
            // example, rows from notes A, B, A give group A with two items, then group B with one.
            if (!seen.TryGetValue(row.docId, out int index))
            {
                index = result.Count;
                seen[row.docId] = index;
                // The title and icon come from the first row of each note.
                result.Add(new TodoGroup { DocId = row.docId, Title = row.docTitle, Icon = row.docIcon });
            }
            result[index].Items.Add(row);
        }
        return result;
    }

    private UIElement GroupHeader(TodoGroup group, (string family, double size, double pitch) type)
    {
        var panel = new DockPanel
        {
            Margin = new Thickness(12, 12, 12, 10),
            LastChildFill = true,
            Cursor = Cursors.Hand,
            Background = Brushes.Transparent,
        };
        string breadcrumb = Breadcrumb?.Invoke(group.DocId, group.Items.Count > 0 ? group.Items[0].folderId : null) ?? "";
        if (breadcrumb.Length > 0)
        {
            var crumb = new TextBlock
            {
                Text = breadcrumb,
                Foreground = Muted,
                FontSize = 11,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(12, 0, 0, 0),
                TextTrimming = TextTrimming.CharacterEllipsis,
                MaxWidth = 280,
            };
            DockPanel.SetDock(crumb, Dock.Right);
            panel.Children.Add(crumb);
        }
        string glyph = DocGlyph.For(group.Icon, "📄");
        var title = new TextBlock
        {
            Text = $"{glyph} {(string.IsNullOrEmpty(group.Title) ? S("editor.untitled", "제목 없음") : group.Title)}",
            FontWeight = FontWeights.Bold,
            FontSize = type.size,
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        ApplyFamily(title, type.family);
        panel.Children.Add(title);
        string docId = group.DocId;
        // The id is copied into a local for the handler. The event is marked handled so it does
        // not bubble further.
        panel.MouseLeftButtonDown += (_, e) => { e.Handled = true; OpenNote?.Invoke(docId); };
        return panel;
    }

    private UIElement ItemRow(TaskRec item, (string family, double size, double pitch) type)
    {
        var row = new DockPanel
        {
            // indent by nesting, then a half pitch of air between rows
            Margin = new Thickness(28 + item.depth * 16, type.pitch / 2, 12, type.pitch / 2),
            LastChildFill = true,
        };
        var marker = Marker(item, type);
        DockPanel.SetDock(marker, Dock.Left);
        row.Children.Add(marker);
        var block = new TextBlock
        {
            Text = item.text,
            FontSize = type.size,
            TextWrapping = TextWrapping.Wrap,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(8, 0, 0, 0),
        };
        ApplyFamily(block, type.family);
        // Only checked tasks are struck through. They appear only when the show-done box is on.
        if (item.kind == "task" && item.@checked)
        {
            block.TextDecorations = TextDecorations.Strikethrough;
            block.Foreground = Muted;
        }
        row.Children.Add(block);
        return row;
    }

    private UIElement Marker(TaskRec item, (string family, double size, double pitch) type)
    {
        switch (item.kind)
        {
            case "task":
                // The width equals the font size, matching the MinWidth of the number and bullet
                // markers so the text of every row starts in the same column.
                var box = new CheckBox { IsChecked = item.@checked, VerticalAlignment = VerticalAlignment.Center, Width = type.size };
                box.Click += async (_, e) =>
                {
                    e.Handled = true; // a click never opens the row's note
                    // Disabled so repeated clicks cannot start overlapping toggles. The Refresh
                    // that follows rebuilds the row with a fresh checkbox.
                    box.IsEnabled = false;
                    var toggle = SetChecked;
                    if (toggle != null)
                    {
                        // Failures are swallowed, and the following Refresh redraws from stored
                        // data.
                        try { await toggle(item, !item.@checked); } catch { }
                    }
                    Refresh();
                };
                return box;
            case "ordered":
                // Numbers are right-aligned so that "9." and "10." line up on the dot.
                return NumberOrBullet($"{item.ord}.", type, TextAlignment.Right);
            case "bullet":
                return NumberOrBullet("•", type, TextAlignment.Center);
            default:
                // Any other kind gets a blank border of marker width so its text still aligns.
                return new Border { Width = type.size };
        }
    }

    private UIElement NumberOrBullet(string mark, (string family, double size, double pitch) type, TextAlignment align)
    {
        var block = new TextBlock
        {
            Text = mark,
            FontSize = type.size,
            Foreground = Muted,
            MinWidth = type.size,
            TextAlignment = align,
            VerticalAlignment = VerticalAlignment.Center,
        };
        ApplyFamily(block, type.family);
        return block;
    }

    private static void ApplyFamily(TextBlock block, string family)
    {
        // An empty family leaves the inherited font in place.
        if (family.Length > 0)
        {
            block.FontFamily = new FontFamily(family);
        }
    }

    private sealed class TodoGroup
    {
        internal required string DocId { get; init; }
        internal required string Title { get; init; }
        internal required string Icon { get; init; }
        /// <summary>
        /// Filled by Group in the order the rows arrive.
        /// </summary>
        internal List<TaskRec> Items { get; } = [];
    }
}
