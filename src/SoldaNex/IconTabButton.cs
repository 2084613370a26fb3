using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoldaNex;

/// <summary>One tab head of the icon picker (icons / emoji): a label that shows whether it is the chosen one.</summary>
internal sealed class IconTabButton
{
    private readonly Border _border;
    private readonly TextBlock _label;
    private bool _selected;

    public IconTabButton(string label)
    {
        _label = new TextBlock { Text = label, FontSize = 12 };
        _border = new Border
        {
            Child = _label, Padding = new Thickness(8, 3, 8, 3), Margin = new Thickness(0, 0, 4, 0),
            CornerRadius = new CornerRadius(4), Cursor = Cursors.Hand, Background = Brushes.Transparent,
        };
        _border.MouseLeftButtonUp += (_, _) => Click?.Invoke();
    }

    public FrameworkElement Element => _border;

    public Action? Click { get; set; }

    public bool Selected
    {
        get => _selected;
        set
        {
            _selected = value;
            _border.Background = value ? new SolidColorBrush(Color.FromArgb(0x30, 0x80, 0x80, 0x80)) : Brushes.Transparent;
            _label.FontWeight = value ? FontWeights.SemiBold : FontWeights.Normal;
        }
    }
}

/// <summary>A small vector icon: a filled path in the control's foreground colour.</summary>
internal sealed class IconControl : ContentControl
{
    public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register(nameof(Data), typeof(Geometry), typeof(IconControl),
            new PropertyMetadata(null, (d, e) => ((IconControl)d).Redraw()));

    private readonly System.Windows.Shapes.Path _path = new() { Stretch = Stretch.Uniform };

    public IconControl()
    {
        Content = _path;
        _path.SetBinding(System.Windows.Shapes.Shape.FillProperty,
            new System.Windows.Data.Binding(nameof(Foreground)) { Source = this });
    }

    public Geometry? Data { get => (Geometry?)GetValue(DataProperty); set => SetValue(DataProperty, value); }

    private void Redraw() => _path.Data = Data;
}

/// <summary>The few vector icons the quick-search window draws.</summary>
internal static class Icons
{
    public static readonly Geometry Filter = Geometry.Parse("M3,4 H21 L14,12 V19 L10,21 V12 Z");
    public static readonly Geometry SidebarRight = Geometry.Parse("M3,3 H21 V21 H3 Z M15,3 V21 M16,4 H20 V20 H16 Z");
}

/// <summary>Grey hint text drawn over an empty text box.</summary>
internal sealed class WatermarkAdorner : System.Windows.Documents.Adorner
{
    private readonly string _text;
    private readonly Brush _brush;
    private readonly TextBox _box;

    public WatermarkAdorner(TextBox box, string text, Brush brush) : base(box)
    {
        _box = box;
        _text = text;
        _brush = brush;
        IsHitTestVisible = false;
        box.TextChanged += (_, _) => InvalidateVisual();
        box.Loaded += (_, _) => System.Windows.Documents.AdornerLayer.GetAdornerLayer(box)?.Add(this);
    }

    protected override void OnRender(DrawingContext dc)
    {
        if (_box.Text.Length > 0) return;
        var ft = new FormattedText(_text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
            new Typeface(_box.FontFamily, _box.FontStyle, _box.FontWeight, _box.FontStretch), _box.FontSize, _brush,
            VisualTreeHelper.GetDpi(this).PixelsPerDip);
        dc.DrawText(ft, new Point(_box.Padding.Left + 3, (_box.ActualHeight - ft.Height) / 2));
    }
}

/// <summary>One folder in the quick-search window's folder list, with its depth.</summary>
internal sealed record FolderChoice(string? Id, string Name, int Depth);
