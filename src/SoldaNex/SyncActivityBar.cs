/*
 * Shows a small overlay at the owner window's bottom-right corner while any sync source reports a
 * file transfer, then a done label for 1.5 seconds after syncing stops. A 250 ms background
 * DispatcherTimer calls Refresh, which asks each source for its current activity, feeds busy,
 * moved and end signals to a FirstSync instance, and builds a label triple. Only a changed triple
 * calls Apply, which decides visibility from the labels, the enabled callback and the owner's
 * state, and builds the popup the first time it is needed. The timer stops itself after eight
 * quiet ticks in a row, so Kick or Look must start it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// `SyncActivityBar` — a small click-through overlay at the owner's bottom-right corner:
/// the direction, name and detail while files move, done for a beat after a sync ends.
/// Polls the sync sources while anything moves.
internal sealed class SyncActivityBar {
    /// <summary>
    /// How long the done label stays after End returns true.
    /// </summary>
    private static readonly TimeSpan DoneFor = TimeSpan.FromSeconds(1.5);
    /// <summary>
    /// Eight ticks at 250 ms gives about two seconds of quiet before polling stops.
    /// </summary>
    private const int IdleTicks = 8;
    /// <summary>
    /// Extended-style index and bits that MakeClickThrough ORs into the popup's native window
    /// style.
    /// </summary>
    private const int GWL_EXSTYLE = -20;
    private const int WS_EX_TRANSPARENT = 32;
    private const int WS_EX_TOOLWINDOW = 128;
    private const int WS_EX_NOACTIVATE = 0x08000000;

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
    private static extern nint GetWindowLongPtr(nint hWnd, int nIndex);
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW")]
    private static extern nint SetWindowLongPtr(nint hWnd, int nIndex, nint dwNewLong);

    private readonly Window _owner;
    private readonly Func<IEnumerable<SyncSource>> _sources;
    private readonly Func<bool> _enabled;
    private readonly Func<string, string> _tr;
    private readonly DispatcherTimer _timer;
    private readonly FirstSync _firstSync = new();
    /// <summary>
    /// Counts ticks in a row where Refresh returned false; any busy tick, Kick or Look resets it to
    /// zero.
    /// </summary>
    private int _quietTicks;
    /// <summary>
    /// The last label triple applied; null means there is nothing to show.
    /// </summary>
    private (string Lead, string Name, string Detail)? _current;
    /// <summary>
    /// UTC deadline for the done label; cleared as soon as a source reports a transfer again.
    /// </summary>
    private DateTime? _doneUntil;

    private Window? _popup;
    private TextBlock? _lead;
    private TextBlock? _name;
    private TextBlock? _detail;

    public SyncActivityBar(
        Window owner,
        Func<IEnumerable<SyncSource>> sources,
        Func<bool> enabled,
        Func<string, string> tr) {
        _owner = owner;
        _sources = sources;
        _enabled = enabled;
        _tr = tr;
        _timer = new DispatcherTimer(DispatcherPriority.Background)
        { Interval = TimeSpan.FromMilliseconds(250) };
        // Each tick refreshes, and after eight false results in a row the timer stops itself.
        _timer.Tick += (_, _) => {
            _quietTicks = Refresh() ? 0 : _quietTicks + 1;
            if (_quietTicks >= IdleTicks) _timer.Stop();
        };
        owner.LocationChanged += (_, _) => Place();
        owner.SizeChanged += (_, _) => Place();
        // Apply hides the popup when the owner is minimized and shows it again on restore.
        owner.StateChanged += (_, _) => Apply();
        // Stopping the timer keeps Refresh from running after the owner is gone; the popup is
        // closed with it.
        owner.Closed += (_, _) => {
            _timer.Stop();
            _popup?.Close();
        };
    }

    /// A fresh start of the poll — after an entry action, so a move the user just
    /// triggered shows up instead of waiting out the idle ticker.
    public void Kick() {
        // Unlike Look, this restarts the timer even when Refresh finds nothing moving.
        Refresh();
        _quietTicks = 0;
        _timer.Start();
    }

    /// The window came back on screen: show the bar again if it should be visible.
    public void Reapply() => Apply();

    /// Keep polling while something moves; stops once nothing moves.
    public void Look() {
        if (Refresh()) {
            _quietTicks = 0;
            _timer.Start();
        }
    }

    private bool Refresh() {
        // Taken once, so the loop, the Syncing filter and the End callback all see the same
        // snapshot.
        var spaces = _sources().ToList();
        SyncActivityFfi? activity = null;
        SyncSource? moving = null;
        // The first source with non-null activity wins; a source whose call throws counts as idle.
        foreach (var s in spaces) {
            try { activity = s.App.SyncActivity(); } catch { activity = null; }
            if (activity is not null) {
                moving = s;
                break;
            }
        }
        var syncingNow = spaces.Where(s => s.Syncing).ToList();
        // True when a transfer is reported or any source is flagged Syncing.
        var syncing = activity is not null || syncingNow.Count > 0;
        foreach (var s in syncingNow) {
            _firstSync.Busy(s.Id, () => EverCompleted(s.App));
        }
        var now = DateTime.UtcNow;
        // A transfer clears any done deadline; otherwise, once nothing syncs and End returns true,
        // the done window starts. An id no longer in the snapshot counts as never completed.
        if (moving is not null) {
            var m = moving;
            _firstSync.Moved(m.Id, () => EverCompleted(m.App));
            _doneUntil = null;
        } else if (!syncing && _firstSync.End(id => {
            var s = spaces.FirstOrDefault(x => x.Id == id);
            return s is not null && EverCompleted(s.App);
        })) {
            _doneUntil = now + DoneFor;
        }
        // Only before the deadline: set at time t, ticks from t plus 1.5 s on give false.
        var done = _doneUntil is { } d && now < d;
        var labels = Labels(activity, done);
        // Nullable tuples compare by value, so Apply runs only when some text changes.
        if (labels != _current) {
            _current = labels;
            Apply();
        }
        // Keeps the timer alive while syncing or while the done label still shows.
        return syncing || done;
    }

    /// <summary>
    /// Any exception from the app reads as never completed.
    /// </summary>
    private static bool EverCompleted(QuanotroApp app) {
        try {
            return app.SyncEverCompleted();
        } catch {
            return false;
        }
    }

    private (string Lead, string Name, string Detail)? Labels(SyncActivityFfi? a, bool done) {
        if (a is not null) {
            // Only the exact direction "up" gets the up label; any other value shows the down
            // label.
            var lead = a.direction == "up" ? "↑ " + _tr("sync.bar_up") : "↓ " + _tr("sync.bar_down");
            return (lead, a.name, a.detail);
        }
        // The done label has empty name and detail, so Apply collapses those two blocks.
        return done ? ("✓ " + _tr("sync.bar_done"), "", "") : null;
    }

    private void Apply() {
        // Hidden when there are no labels, the bar is disabled, or the owner is minimized or not
        // visible; the popup is kept for reuse.
        if (_current is not var (lead, name, detail) ||
            !_enabled() ||
            _owner.WindowState == WindowState.Minimized ||
            !_owner.IsVisible) {
            _popup?.Hide();
            return;
        }
        EnsurePopup();
        _lead!.Text = lead;
        _name!.Text = name;
        _name.Visibility = name.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        _detail!.Text = detail;
        _detail.Visibility = detail.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        // Show before the bounds are read: an unshown window has no layout yet.
        if (!_popup!.IsVisible) _popup.Show();
        // Updates ActualWidth and ActualHeight for the new text before Place subtracts them.
        _popup.UpdateLayout();
        Place();
    }

    private void EnsurePopup() {
        // Built once; later calls reuse the same window and text blocks.
        if (_popup is not null) return;
        _lead = new TextBlock { FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 6, 0) };
        _name = new TextBlock { MaxWidth = 300, TextTrimming = TextTrimming.CharacterEllipsis };
        _detail = new TextBlock {
            Margin = new Thickness(8, 0, 0, 0),
            Foreground = new SolidColorBrush(Color.FromArgb(0xB3, 0xFF, 0xFF, 0xFF)),
        };
        var row = new StackPanel { Orientation = Orientation.Horizontal };
        row.Children.Add(_lead);
        row.Children.Add(_name);
        row.Children.Add(_detail);
        var window = new Window {
            Owner = _owner,
            WindowStyle = WindowStyle.None,
            AllowsTransparency = true,
            Background = Brushes.Transparent,
            ShowInTaskbar = false,
            ShowActivated = false,
            Focusable = false,
            IsHitTestVisible = false,
            ResizeMode = ResizeMode.NoResize,
            SizeToContent = SizeToContent.WidthAndHeight,
            Content = new Border {
                Background = new SolidColorBrush(Color.FromArgb(0xCC, 0x1E, 0x1E, 0x1E)),
                CornerRadius = new CornerRadius(7),
                Padding = new Thickness(10, 5, 10, 5),
                Child = row,
            },
        };
        _popup = window;
        TextElementStyle(_popup);
        // The native handle the styles need exists only from SourceInitialized on.
        _popup.SourceInitialized += (_, _) => MakeClickThrough(_popup);
    }

    // Bottom-right corner of the owner's content, inset by 12.
    private void Place() {
        // Does nothing until the popup is shown and the owner's content is a FrameworkElement with
        // a presentation source.
        if (_popup is null || !_popup.IsVisible) return;
        if (_owner.Content is not FrameworkElement content) return;
        var source = PresentationSource.FromVisual(content);
        if (source?.CompositionTarget is not {} target) return;
        // PointToScreen returns device pixels; TransformFromDevice converts them to the units Left
        // and Top use, so at 150% scaling 1500 pixels become 1000 units.
        var point = target.TransformFromDevice.Transform(
            content.PointToScreen(new Point(content.ActualWidth, content.ActualHeight)));
        _popup.Left = point.X - _popup.ActualWidth - 12;
        _popup.Top = point.Y - _popup.ActualHeight - 12;
    }

    private static void TextElementStyle(Window w) {
        w.FontFamily = new FontFamily("Segoe UI");
        w.FontSize = 12;
        w.Foreground = Brushes.White;
    }

    /// A tool window that is never activated and transparent to the mouse.
    private static void MakeClickThrough(Window w) {
        var handle = new WindowInteropHelper(w).Handle;
        // Reads the current extended style and ORs in the three bits, keeping all the others.
        var style = GetWindowLongPtr(handle, GWL_EXSTYLE).ToInt64();
        SetWindowLongPtr(handle, GWL_EXSTYLE,
            new IntPtr(style | WS_EX_TRANSPARENT | WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE));
    }
}

/// <summary>
/// One source per poll: the id FirstSync tracks, the app to query, and whether it is flagged as
/// syncing.
/// </summary>
internal sealed record SyncSource(string Id, QuanotroApp App, bool Syncing);
