/*
 * Shows a recording's progress as a one-line bar. Show reads the SpeechRecorder's state, elapsed
 * time, input level and backlog, and restyles a fixed set of text blocks and a level meter that
 * the constructor builds once. The buttons on the right are rebuilt by BuildControls only when the
 * state differs from the one recorded in _controlsFor. Each button calls a method of the recorder
 * that was passed when the button was built. The bar stays collapsed until Show gets a recorder,
 * and collapses again when it gets null.
 */
namespace SoldaNex;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static SoldaNex.SpeechRecorder;

/// 녹음이 진행 중일 때 보이는 얇은 상태 표시줄. 녹음은 편집기와 무관하게 이어진다.
internal sealed class RecorderBarView : Border
{
    /// <summary>
    /// Alpha 0xE0 makes the background slightly see-through. These brushes are static, so every bar
    /// instance shares them.
    /// </summary>
    static readonly Brush Fill = new SolidColorBrush(Color.FromArgb(0xE0, 0x1E, 0x1E, 0x1E));
    static readonly Brush Fore = new SolidColorBrush(Color.FromRgb(0xF2, 0xF2, 0xF2));
    static readonly Brush Muted = new SolidColorBrush(Color.FromRgb(0xAA, 0xAA, 0xAA));
    static readonly Brush Red = new SolidColorBrush(Color.FromRgb(0xE5, 0x48, 0x4D));
    static readonly Brush Orange = new SolidColorBrush(Color.FromRgb(0xF5, 0xA5, 0x24));
    static readonly Brush Green = new SolidColorBrush(Color.FromRgb(0x46, 0xA7, 0x58));

    readonly TextBlock _indicator;
    readonly TextBlock _headline;
    readonly TextBlock _clock;
    readonly Border _meter;
    readonly System.Windows.Shapes.Rectangle _level;
    readonly TextBlock _status;
    readonly StackPanel _controls;
    /// <summary>
    /// Null means no buttons exist yet, so the next Show with a recorder always builds them.
    /// </summary>
    RecState? _controlsFor;   // 버튼을 만든 상태 — 그대로면 다시 만들지 않는다

    public RecorderBarView()
    {
        _indicator = new TextBlock
        {
            FontSize = 11,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 8, 0),
        };
        _headline = new TextBlock
        {
            FontSize = 12,
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
        };
        _clock = new TextBlock
        {
            FontSize = 12,
            Foreground = Muted,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(8, 0, 0, 0),
        };
        _meter = new Border
        {
            Width = 60,
            Height = 4,
            CornerRadius = new CornerRadius(2),
            Background = new SolidColorBrush(Color.FromArgb(0x30, 0xFF, 0xFF, 0xFF)),
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(8, 0, 0, 0),
        };
        // _level sits left-aligned inside the 60-wide _meter track, so as Show sets its width from
        // the recorder level, the filled part grows from the left.
        _level = new System.Windows.Shapes.Rectangle
        {
            Height = 4,
            Fill = Red,
            RadiusX = 2,
            RadiusY = 2,
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        _meter.Child = _level;
        _status = new TextBlock
        {
            FontSize = 11,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(8, 0, 0, 0),
        };
        _controls = new StackPanel { Orientation = Orientation.Horizontal };

        // LastChildFill is off and _controls is added first with Dock.Right. The left group is
        // added last with the default left dock, so it keeps its natural width instead of
        // stretching over the buttons.
        var grid = new DockPanel { LastChildFill = false };
        DockPanel.SetDock(_controls, Dock.Right);
        grid.Children.Add(_controls);

        var left = new StackPanel { Orientation = Orientation.Horizontal };
        left.Children.Add(_indicator);
        left.Children.Add(_headline);
        left.Children.Add(_clock);
        left.Children.Add(_meter);
        left.Children.Add(_status);
        grid.Children.Add(left);

        Child = grid;
        Background = Fill;
        // Sets an inherited text foreground for the whole subtree. Any child that assigns its own
        // Foreground overrides it.
        System.Windows.Documents.TextElement.SetForeground(this, Fore);
        Padding = new Thickness(12, 4, 8, 4);
        Visibility = Visibility.Collapsed;
    }

    public void Show(SpeechRecorder r, ShellStrings s)
    {
        // Resetting _controlsFor here forces BuildControls on the next visible Show, even if the
        // state matches the last one. That way the buttons are re-bound to whichever recorder
        // comes next.
        if (r == null) { Visibility = Visibility.Collapsed; _controlsFor = null; return; }
        Visibility = Visibility.Visible;

        var state = r.State;
        (_indicator.Text, _indicator.Foreground) = state switch
        {
            RecState.Loading or RecState.Recording => ("●", Red),     // 캡처가 돌기 전 대기 중에도 ●
            RecState.Paused => ("⏸", Muted),
            RecState.Finishing => ("●", Muted),
            RecState.Done => ("✓", Green),
            RecState.Failed => ("⚠", Orange),
            _ => ("", Muted),
        };
        // Loading and Recording both fall to the default headline. Failed takes its text from the
        // recorder's failure detail.
        _headline.Text = state switch
        {
            RecState.Paused => s["ai.record_paused", "일시정지됨"],
            RecState.Finishing => s["ai.record_finishing", "남은 부분 인식 중…"],
            RecState.Done => s["ai.record_done", "인식 완료"],
            RecState.Failed => MainWindow.RecordFailureText(r.FailDetail, s),
            _ => s["ai.record_recording", "녹음 중"],
        };
        _headline.Foreground = state is RecState.Done or RecState.Failed ? Muted : Fore;
        // The clock is hidden only in Failed. In Done it still shows r.Elapsed.
        _clock.Visibility = state == RecState.Failed ? Visibility.Collapsed : Visibility.Visible;
        _clock.Text = SpeechRules.FormatElapsed(r.Elapsed);

        // 캡처 중일 때만 미터를 보인다. 일시정지된 채 발화 중이던 값이
        // 남아 피크 미터가 멈춰 보이지 않게 레벨 바도 비운다.
        _meter.Visibility = r.IsCapturing ? Visibility.Visible : Visibility.Collapsed;
        // The width is 60 times the level clamped to 0..1, and it is forced to 0 while paused. For
        // example, level 0.5 gives 30, level 1.4 gives 60, and a negative level gives 0.
        _level.Width = 60 * Math.Clamp(state == RecState.Paused ? 0f : r.Level, 0, 1);

        // Switch arms are tried in order, so Behind wins over Pending. With Behind true and
        // Pending 3 the bar shows the behind note, not the count. With Behind false and Pending 3,
        // the default text becomes 인식 대기 3. Done, Failed, or Pending 0 without Behind give null.
        string? note = state switch
        {
            RecState.Loading => s["ai.record_loading", "모델 불러오는 중…"],
            RecState.Recording or RecState.Paused or RecState.Finishing when r.Behind =>
                s["ai.record_behind", "인식이 밀리고 있습니다"],
            RecState.Recording or RecState.Paused or RecState.Finishing when r.Pending > 0 =>
                s["ai.record_pending", "인식 대기 {count}"].Replace("{count}", r.Pending.ToString()),
            _ => null,
        };
        _status.Text = note ?? "";
        _status.Visibility = note == null ? Visibility.Collapsed : Visibility.Visible;
        // Orange follows r.Behind even when the note is null, but in that case _status is
        // collapsed and nothing shows.
        _status.Foreground = r.Behind ? Orange : Muted;

        if (_controlsFor != state) BuildControls(r, s, state);
    }

    /// 버튼은 상태가 바뀔 때만 다시 만든다.
    void BuildControls(SpeechRecorder r, ShellStrings s, RecState state)
    {
        _controlsFor = state;
        _controls.Children.Clear();
        // Finishing has no case, so in that state the bar has no buttons. Loading shares the pause
        // and stop pair with Recording.
        switch (state)
        {
            case RecState.Loading:
            case RecState.Recording:
                _controls.Children.Add(BarButton("\uE769", s["ai.record_pause", "일시정지"], r.Pause));
                _controls.Children.Add(BarButton("\uE71A", s["ai.record_stop", "정지"], r.Stop));
                break;
            case RecState.Paused:
                _controls.Children.Add(BarButton("\uE768", s["ai.record_resume", "계속"], r.Resume));
                _controls.Children.Add(BarButton("\uE71A", s["ai.record_stop", "정지"], r.Stop));
                break;
            case RecState.Done:
            case RecState.Failed:
                _controls.Children.Add(BarButton("\uE711", s["ai.record_close", "닫기"], r.Dismiss));
                break;
        }
    }

    /// 녹음 막대의 조작 버튼 — Segoe MDL2 Assets 글리프를 쓰고
    /// 툴팁이 곧 접근성 이름이다.
    static Button BarButton(string glyph, string tip, Action action)
    {
        var b = new Button
        {
            Content = glyph,
            FontFamily = new FontFamily("Segoe MDL2 Assets"),
            FontSize = 10,
            Width = 24,
            Height = 20,
            Margin = new Thickness(2, 0, 0, 0),
            Background = Brushes.Transparent,
            BorderThickness = new Thickness(0),
            Foreground = Fore,
            Cursor = System.Windows.Input.Cursors.Hand,
            ToolTip = tip,
        };
        System.Windows.Automation.AutomationProperties.SetName(b, tip);
        // The handler ignores sender and event args and calls the recorder method that was
        // captured when the button was built.
        b.Click += (_, _) => action();
        return b;
    }
}
