/*
 * Builds a WPF calendar of note metadata that groups notes by local calendar day and redraws a
 * grid named Body in one of four views. SetData supplies the notes, the daily-folder id and a date
 * resolver. Each change of mode, anchor date, filter or strings calls Render, which clears Body,
 * regroups the notes and hands off to one per-view render method; in month view a size change also
 * calls Render. The lasting state is _mode, _anchor, _dailyOnly and the supplied data, and every
 * rendered element is rebuilt from scratch each time. Opening, deleting, revealing a folder or
 * creating a daily note is passed to the host through public delegate fields, so the control
 * itself never changes a note.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// A calendar of the user's notes.
/// Every note appears on the day it was created; the 📅 badge marks notes in
/// the Daily Notes folder, which appear under their own assigned date.
/// Monthly / Weekly / Daily / List modes and "1년 전"/"1년 후" year jumps.
/// Clicking a note opens it.
public partial class CalendarView : UserControl
{
    /// <summary>
    /// The member order must match the order of the mode combo items, because Mode_Changed casts
    /// ModeBox.SelectedIndex straight to Mode and ShowDay writes (int)Mode.Daily back to it:
    /// Monthly=0, Weekly=1, Daily=2, ListMode=3.
    /// </summary>
    private enum Mode { Monthly, Weekly, Daily, ListMode }

    private static readonly Brush Accent    = new SolidColorBrush(Color.FromRgb(75, 107, 251)); // #4B6BFB
    private static readonly Brush Muted     = new SolidColorBrush(Color.FromRgb(153, 153, 153));
    private static readonly Brush Separator = new SolidColorBrush(Color.FromRgb(228, 225, 219));

    // ---- localization --------------------------------------------------------
    private ShellStrings? _strings;

    /// <summary>
    /// Setting the strings relocalizes the fixed controls and then rerenders, so the dynamic text
    /// picks up the new language as well.
    /// </summary>
    internal ShellStrings? Strings
    {
        get => _strings;
        set { _strings = value; Localize(); }
    }

    /// <summary>
    /// When no strings are assigned, or the lookup yields null, the built-in Korean fallback is
    /// shown.
    /// </summary>
    private string S(string key, string fallback) =>
        _strings?[key, fallback] ?? fallback;

    private void Localize()
    {
        YearBackBtn!.ToolTip = S("calendar.year_back", "1년 전");
        YearFwdBtn!.ToolTip = S("calendar.year_forward", "1년 후");
        TodayBtn!.Content = S("calendar.today", "오늘");
        MonthlyItem!.Content = S("calendar.monthly", "월간");
        WeeklyItem!.Content = S("calendar.weekly", "주간");
        DailyItem!.Content = S("calendar.daily", "일간");
        ListItem!.Content = S("calendar.list", "목록");
        DailyOnlyChk!.Content = S("calendar.daily_only", "데일리 노트만 표시");
        Render(); // dynamic headers / cell contents re-resolve against the new strings
    }

    /// <summary>
    /// _anchor is the reference day for every view: the month shown, the week containing it, or the
    /// single day shown.
    /// </summary>
    private Mode _mode = Mode.Monthly;
    private DateTime _anchor = DateTime.Today;
    private bool _dailyOnly;

    private List<DocMeta> _docs = new();
    private string? _dailyFolderId;
    /// <summary>
    /// Until SetData supplies a resolver, every daily note falls back to its creation day.
    /// </summary>
    private Func<DocMeta, DateTime?> _assignedDate = _ => null;

    public Action<string>? OpenNote;       // doc id — open in a tab
    public Action<DateTime>? CreateDaily;  // create today/selected day's note
    public Action<string>? OpenFolder;     // folder id reveal
    public Action<string>? DeleteNote;     // doc id

    /// <summary>
    /// Drives the header formats, the first day of the week and the weekday names; assigning it
    /// does not rerender by itself.
    /// </summary>
    internal CultureInfo Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;

    public CalendarView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The list is kept by reference rather than copied, and the view redraws at once.
    /// </summary>
    internal void SetData(List<DocMeta> docs, string? dailyFolderId, Func<DocMeta, DateTime?> assignedDate)
    {
        _docs = docs;
        _dailyFolderId = dailyFolderId;
        _assignedDate = assignedDate;
        Render();
    }

    /// <summary>
    /// When no daily folder is configured, no note counts as daily.
    /// </summary>
    private bool IsDaily(DocMeta d) => _dailyFolderId != null && d.folderId == _dailyFolderId;

    /// <summary>
    /// Maps midnight dates to the notes shown on that day, with the daily-only filter already
    /// applied.
    /// </summary>
    private Dictionary<DateTime, List<DocMeta>> GroupByDay()
    {
        var map = new Dictionary<DateTime, List<DocMeta>>();
        foreach (var d in _docs)
        {
            // Notes without a positive creation timestamp are dropped, even daily notes that the
            // resolver could have dated.
            if (d.createdAt <= 0) continue;
            if (_dailyOnly && !IsDaily(d)) continue;
            // A daily note goes under its resolved date when the resolver gives one, otherwise
            // under its local creation day. For example, a daily note created on the 3rd whose
            // resolver returns the 1st is listed on the 1st.
            var day = IsDaily(d) && _assignedDate(d) is { } assigned
                ? assigned.Date
                : DateTimeOffset.FromUnixTimeMilliseconds(d.createdAt).ToLocalTime().Date;
            if (!map.TryGetValue(day, out var list))
                map[day] = list = new List<DocMeta>();
            list.Add(d);
        }
        // Within a day, daily notes come first (0 sorts before 1), then notes in ascending
        // creation time.
        foreach (var list in map.Values)
            list.Sort((a, b) =>
            {
                var ad = IsDaily(a) ? 0 : 1;
                var bd = IsDaily(b) ? 0 : 1;
                return ad != bd ? ad - bd : a.createdAt.CompareTo(b.createdAt);
            });
        return map;
    }

    /// <summary>
    /// Every view is rebuilt from nothing: the header and buttons are updated first, then Body is
    /// emptied and refilled from a fresh grouping.
    /// </summary>
    private void Render()
    {
        // The year jumps appear only in the month-based views.
        YearBackBtn!.Visibility = YearFwdBtn!.Visibility =
            _mode is Mode.Monthly or Mode.ListMode ? Visibility.Visible : Visibility.Collapsed;
        // In daily view the button creates a note for the shown date; in every other view it
        // creates one for today.
        AddDailyBtn!.Content = "✏️ " + (_mode == Mode.Daily ? S("calendar.add_daily_for_date", "이 날짜 데일리 노트 추가") : S("calendar.add_daily", "데일리 노트 추가"));

        HeaderTitle!.Text = _mode switch
        {
            Mode.Weekly => MonthDay(WeekStart(_anchor)) + " – " + MonthDay(WeekStart(_anchor).AddDays(6)),
            Mode.Daily => _anchor.ToString(Culture.DateTimeFormat.LongDatePattern, Culture),
            _ => _anchor.ToString(Culture.DateTimeFormat.YearMonthPattern, Culture),
        };

        // Rows and columns are cleared as well as children, because each view defines its own grid
        // layout and leftovers would misplace the new cells.
        Body!.Children.Clear();
        Body.ColumnDefinitions.Clear();
        Body.RowDefinitions.Clear();
        var byDay = GroupByDay();
        switch (_mode)
        {
            case Mode.Monthly: RenderMonth(byDay); break;
            case Mode.Weekly: RenderWeek(byDay); break;
            case Mode.Daily: RenderDay(byDay); break;
            case Mode.ListMode: RenderList(byDay); break;
        }
    }

    private string MonthDay(DateTime d) => d.ToString(Culture.DateTimeFormat.MonthDayPattern, Culture);

    /// <summary>
    /// Returns the start of the week containing d, using the culture's first weekday. With Monday
    /// first, a Wednesday gives (3-1+7)%7=2, so it steps back two days; a Sunday gives (0-1+7)%7=6.
    /// The +7 keeps the offset non-negative.
    /// </summary>
    private DateTime WeekStart(DateTime d)
    {
        var offset = ((int)d.DayOfWeek - (int)Culture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
        return d.Date.AddDays(-offset);
    }

    /// <summary>
    /// The step size follows the view: a week, a day, or a month for month and list views.
    /// AddMonths clamps the day, so the 31st stepping into a 30-day month lands on the 30th.
    /// </summary>
    private void Step(int direction)
    {
        _anchor = _mode switch
        {
            Mode.Weekly => _anchor.AddDays(7 * direction),
            Mode.Daily => _anchor.AddDays(direction),
            _ => _anchor.AddMonths(direction),
        };
        Render();
    }

    private void Prev_Click(object sender, RoutedEventArgs e) => Step(-1);
    private void Next_Click(object sender, RoutedEventArgs e) => Step(1);
    private void YearBack_Click(object sender, RoutedEventArgs e) { _anchor = _anchor.AddYears(-1); Render(); }
    private void YearFwd_Click(object sender, RoutedEventArgs e) { _anchor = _anchor.AddYears(1); Render(); }
    private void Today_Click(object sender, RoutedEventArgs e) { _anchor = DateTime.Today; Render(); }
    /// <summary>
    /// Creating the note is left to the host; this view only supplies the date.
    /// </summary>
    private void AddDaily_Click(object sender, RoutedEventArgs e)
        => CreateDaily?.Invoke(_mode == Mode.Daily ? _anchor : DateTime.Today);

    private void Mode_Changed(object sender, SelectionChangedEventArgs e)
    {
        // Combo SelectedItem changes fire during the constructor, before
        // Loaded — skip until then.
        if (!IsLoaded) return;
        _mode = (Mode)ModeBox!.SelectedIndex;
        Render();
    }

    private void DailyOnly_Changed(object sender, RoutedEventArgs e)
    {
        if (!IsLoaded) return;
        // An indeterminate check state counts as unchecked.
        _dailyOnly = DailyOnlyChk!.IsChecked == true;
        Render();
    }

    // The month grid fits its titles to the available height.
    private void Body_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Only the month grid depends on ActualHeight, through its per-cell title budget.
        if (_mode == Mode.Monthly && IsLoaded) Render();
    }

    /// <summary>
    /// There is no Render call here: assigning SelectedIndex raises SelectionChanged, and
    /// Mode_Changed then renders the daily view.
    /// </summary>
    private void ShowDay(DateTime day)
    {
        _anchor = day;
        _mode = Mode.Daily;
        ModeBox!.SelectedIndex = (int)Mode.Daily;
    }

    // MARK: month

    private void RenderMonth(Dictionary<DateTime, List<DocMeta>> byDay)
    {
        // Each row starts on a week start, beginning with the week that contains the 1st and
        // ending before next month's 1st. For a 31-day month that starts on a Saturday, with
        // Sunday first, rows start 6 days before the 1st and then on the 2nd, 9th, 16th, 23rd and
        // 30th, which makes six rows.
        var monthStart = new DateTime(_anchor.Year, _anchor.Month, 1);
        var rows = new List<DateTime>();
        for (var w = WeekStart(monthStart); w < monthStart.AddMonths(1); w = w.AddDays(7))
            rows.Add(w);

        for (var c = 0; c < 7; c++)
            Body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Row 0 holds the weekday names, so the week rows are placed at r+1 below.
        Body.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); // weekday header
        for (var r = 0; r < rows.Count; r++)
            Body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        // The day-name array starts at Sunday; indexing with (startCol + c) % 7 rotates it so
        // column 0 matches the first day used by WeekStart.
        var weekdays = Culture.DateTimeFormat.ShortestDayNames; // localized weekday headers, from first day
        var startCol = (int)Culture.DateTimeFormat.FirstDayOfWeek;
        for (var c = 0; c < 7; c++)
        {
            var label = new TextBlock
            {
                Text = weekdays[(startCol + c) % 7],
                FontSize = 11,
                Foreground = Muted,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 4),
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, c);
            Body.Children.Add(label);
        }

        // Enough titles per cell to fill the week row when the window is tall.
        var titleArea = Math.Max(0.0, Body.ActualHeight - 22) / Math.Max(1, rows.Count);
        var maxTitles = Math.Max(0, (int)((titleArea - 26) / 18));

        for (var r = 0; r < rows.Count; r++)
        for (var c = 0; c < 7; c++)
        {
            var day = rows[r].AddDays(c);
            // Days from the neighbouring months are still drawn, but dimmed and with muted
            // numbers.
            var inMonth = day.Month == _anchor.Month;
            // A day without notes gets an empty list, so MonthCell never sees null.
            byDay.TryGetValue(day, out var notes);
            var cell = MonthCell(day, inMonth, notes ?? new List<DocMeta>(), maxTitles);
            Grid.SetRow(cell, r + 1);
            Grid.SetColumn(cell, c);
            Body.Children.Add(cell);
        }
    }

    private UIElement MonthCell(DateTime day, bool inMonth, List<DocMeta> notes, int maxTitles)
    {
        var stack = new StackPanel { Margin = new Thickness(3, 2, 3, 2) };

        var header = new DockPanel { LastChildFill = false };
        UIElement dayElement;
        // Today is compared at render time and drawn as a filled accent circle.
        if (day == DateTime.Today)
        {
            dayElement = new Border
            {
                Background = Accent,
                CornerRadius = new CornerRadius(9),
                Width = 18, Height = 18,
                Child = new TextBlock
                {
                    Text = day.Day.ToString(), Foreground = Brushes.White,
                    FontWeight = FontWeights.Bold, FontSize = 10,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                },
            };
        }
        else
        {
            dayElement = new TextBlock
            {
                Text = day.Day.ToString(), FontSize = 11,
                Foreground = inMonth ? Brushes.Black : Muted,
                VerticalAlignment = VerticalAlignment.Center,
            };
        }
        if (notes.Count > 0)
        {
            // The note count sits on the left and the day number on the right. Both jump to the
            // daily view, and both mark the click handled.
            var countBadge = new Border
            {
                Background = Accent, CornerRadius = new CornerRadius(8), Padding = new Thickness(6, 0, 6, 1),
                VerticalAlignment = VerticalAlignment.Center, Cursor = Cursors.Hand,
                Child = new TextBlock { Text = notes.Count.ToString(), Foreground = Brushes.White, FontSize = 10 },
            };
            countBadge.MouseLeftButtonDown += (_, e) => { e.Handled = true; ShowDay(day); };
            DockPanel.SetDock(countBadge, Dock.Left);
            header.Children.Add(countBadge);
        }

        var dayBadge = new Border
        {
            Cursor = Cursors.Hand,
            Padding = new Thickness(3, 0, 0, 0),
            Child = dayElement,
        };
        dayBadge.MouseLeftButtonDown += (_, e) => { e.Handled = true; ShowDay(day); };
        DockPanel.SetDock(dayBadge, Dock.Right);
        header.Children.Add(dayBadge);
        stack.Children.Add(header);

        foreach (var note in notes.Take(maxTitles))
            stack.Children.Add(TitleLine(note));
        // Notes beyond the budget collapse into one line; for example, 7 notes with room for 5
        // read "+2".
        if (notes.Count > maxTitles)
            stack.Children.Add(new TextBlock
            {
                Text = $"+{notes.Count - maxTitles} {S("calendar.more_notes", "개 더")}", FontSize = 10, Foreground = Muted,
                Margin = new Thickness(2, 0, 0, 0),
            });

        var cell = new Border
        {
            BorderBrush = Separator,
            BorderThickness = new Thickness(0.5),
            Child = stack,
            Opacity = inMonth ? 1 : 0.55,
        };
        return cell;
    }

    /// <summary>
    /// A single clickable title. The 📅 prefix marks daily notes, and the context menu offers
    /// folder, open and delete actions.
    /// </summary>
    private TextBlock TitleLine(DocMeta doc)
    {
        var line = new TextBlock
        {
            Text = (IsDaily(doc) ? "📅 " : "") + Title(doc),
            FontSize = 11,
            TextTrimming = TextTrimming.CharacterEllipsis,
            Cursor = Cursors.Hand,
            Margin = new Thickness(2, 1, 0, 0),
            ContextMenu = NoteMenu(doc),
        };
        line.MouseLeftButtonDown += (_, e) => { e.Handled = true; OpenNote?.Invoke(doc.id); };
        ShowFullTitleOnHover(line, Title(doc));
        return line;
    }

    // Shows the full title as a tooltip only when the text is actually
    // trimmed ("…"); when it fits, the tooltip is suppressed.
    private static void ShowFullTitleOnHover(TextBlock line, string title)
    {
        // Measures the line's whole text, prefix included, unwrapped in the line's own font and
        // DPI. Marking ToolTipOpening handled when that width fits the rendered width stops the
        // tooltip from opening.
        line.ToolTip = title;
        line.ToolTipOpening += (_, e) =>
        {
            var ft = new FormattedText(
                line.Text, CultureInfo.CurrentUICulture, line.FlowDirection,
                new Typeface(line.FontFamily, line.FontStyle, line.FontWeight, line.FontStretch),
                line.FontSize, Brushes.Black, VisualTreeHelper.GetDpi(line).PixelsPerDip);
            if (ft.Width <= line.ActualWidth)
                e.Handled = true; // fully fits — suppress the tooltip entirely
        };
    }

    // MARK: menus & rows

    private ContextMenu NoteMenu(DocMeta doc)
    {
        // Small local helper that wires a menu click to an action.
        MenuItem Mi(string header, Action act)
        {
            var item = new MenuItem { Header = header };
            item.Click += (_, _) => act();
            return item;
        }
        var menu = new ContextMenu();
        // Passes the note's folder id to the host to reveal.
        menu.Items.Add(Mi(S("calendar.open_folder", "폴더 열기"), () => OpenFolder?.Invoke(doc.folderId)));
        menu.Items.Add(Mi(S("calendar.open_note", "노트 열기"), () => OpenNote?.Invoke(doc.id)));
        menu.Items.Add(new Separator());
        menu.Items.Add(Mi(S("sidebar.delete", "삭제"), () => DeleteNote?.Invoke(doc.id)));
        return menu;
    }

    /// <summary>
    /// Empty or null titles show a localized placeholder.
    /// </summary>
    private string Title(DocMeta d) =>
        string.IsNullOrEmpty(d.title) ? S("editor.untitled", "제목 없음") : d.title!;

    /// <summary>
    /// One star row with seven equal columns. Each column docks its clickable day header on top and
    /// fills the rest with a scrollable list, so a week column has no cap on the number of titles.
    /// </summary>
    private void RenderWeek(Dictionary<DateTime, List<DocMeta>> byDay)
    {
        var start = WeekStart(_anchor);
        for (var c = 0; c < 7; c++)
            Body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        Body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        for (var i = 0; i < 7; i++)
        {
            var day = start.AddDays(i);
            var column = new DockPanel();

            var header = new TextBlock
            {
                Text = $"{day.Day} ({day.ToString("ddd", Culture)})",
                FontWeight = day == DateTime.Today ? FontWeights.Bold : FontWeights.SemiBold,
                Foreground = day == DateTime.Today ? Accent : Brushes.Black,
                FontSize = 12,
                Margin = new Thickness(6, 4, 0, 4),
                Cursor = Cursors.Hand,
            };
            header.MouseLeftButtonDown += (_, e) => { e.Handled = true; ShowDay(day); };
            DockPanel.SetDock(header, Dock.Top);
            column.Children.Add(header);

            var notes = new StackPanel();
            if (byDay.TryGetValue(day, out var dayNotes))
                foreach (var n in dayNotes)
                    notes.Children.Add(TitleLine(n));
            column.Children.Add(new ScrollViewer { Content = notes, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });

            var border = new Border
            {
                BorderBrush = Separator,
                BorderThickness = new Thickness(0.5),
                Child = column,
            };
            Grid.SetColumn(border, i);
            Body.Children.Add(border);
        }
    }

    /// <summary>
    /// Shows the anchor day's notes as full rows, or a centered message when there are none.
    /// </summary>
    private void RenderDay(Dictionary<DateTime, List<DocMeta>> byDay)
    {
        Body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        if (!byDay.TryGetValue(_anchor.Date, out var dayNotes) || dayNotes.Count == 0)
        {
            Body.Children.Add(new TextBlock
            {
                Text = S("calendar.no_notes", "이 날짜에 만든 노트가 없습니다."),
                Foreground = Muted,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            });
            return;
        }
        var stack = new StackPanel { Margin = new Thickness(8) };
        foreach (var n in dayNotes) stack.Children.Add(NoteRow(n));
        Body.Children.Add(new ScrollViewer { Content = stack, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
    }

    /// <summary>
    /// The time is docked right before the label is added, so the label fills what remains and
    /// trims with an ellipsis. The time is always the creation time, even when a daily note is
    /// listed under its resolved date.
    /// </summary>
    private UIElement NoteRow(DocMeta doc)
    {
        var row = new DockPanel { Margin = new Thickness(4, 3, 4, 3), LastChildFill = true, Cursor = Cursors.Hand, ContextMenu = NoteMenu(doc) };
        var time = new TextBlock
        {
            Text = DateTimeOffset.FromUnixTimeMilliseconds(doc.createdAt).ToLocalTime().ToString("HH:mm"),
            Foreground = Muted, FontSize = 11, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(12, 0, 0, 0),
        };
        DockPanel.SetDock(time, Dock.Right);
        row.Children.Add(time);
        var label = new TextBlock
        {
            Text = (IsDaily(doc) ? "📅 " : "📄 ") + Title(doc),
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        };
        ShowFullTitleOnHover(label, Title(doc));
        row.Children.Add(label);
        row.MouseLeftButtonDown += (_, e) => { e.Handled = true; OpenNote?.Invoke(doc.id); };
        return row;
    }

    /// <summary>
    /// Lists only the days in the anchor's month that have notes, in ascending order, each under a
    /// clickable header that opens that day.
    /// </summary>
    private void RenderList(Dictionary<DateTime, List<DocMeta>> byDay)
    {
        Body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        var days = byDay.Keys.Where(d => d.Year == _anchor.Year && d.Month == _anchor.Month).OrderBy(d => d).ToList();
        if (days.Count == 0)
        {
            Body.Children.Add(new TextBlock
            {
                Text = S("calendar.no_notes", "이 날짜에 만든 노트가 없습니다."),
                Foreground = Muted,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            });
            return;
        }
        var stack = new StackPanel { Margin = new Thickness(8) };
        foreach (var day in days)
        {
            var header = new TextBlock
            {
                Text = MonthDay(day) + " " + day.ToString("dddd", Culture),
                FontWeight = FontWeights.SemiBold,
                Foreground = day == DateTime.Today ? Accent : Brushes.Black,
                Margin = new Thickness(4, 8, 0, 2),
                Cursor = Cursors.Hand,
            };
            header.MouseLeftButtonDown += (_, e) => { e.Handled = true; ShowDay(day); };
            stack.Children.Add(header);
            // Indexing directly cannot fail here, because every day in the list came from byDay's
            // own keys.
            foreach (var n in byDay[day]) stack.Children.Add(NoteRow(n));
        }
        Body.Children.Add(new ScrollViewer { Content = stack, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
    }
}
