/*
 * Lays children out in one horizontal row at their natural widths and, when the row is wider than
 * the space given, narrows only the children marked Shrinkable to one shared cap. MeasureOverride
 * computes each child's width into _widths, and ArrangeOverride places the children left to right
 * using those stored widths. Measure must therefore run before arrange for the widths to line up
 * with the children.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

/// <summary>
/// 탭 스트립 전용 패널: 자식(탭 1개씩 + "새 탭" 버튼)을 자연 폭으로 가로 배치해, 넘치면 탭만 줄인다.
/// </summary>
internal sealed class TabStripPanel : System.Windows.Controls.Panel
{
    /// <summary>폭이 줄어들 자격이 있는 자식(탭) 표시. 항상 눈에 보이는 컨트롤("새 탭" 버튼)은 원본 폭 유지.</summary>
    public static readonly DependencyProperty ShrinkableProperty =
        DependencyProperty.RegisterAttached(
            "Shrinkable", typeof(bool), typeof(TabStripPanel),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    public static void SetShrinkable(UIElement e, bool value) => e.SetValue(ShrinkableProperty, value);
    public static bool GetShrinkable(UIElement e) => (bool)e.GetValue(ShrinkableProperty);

    /// <summary>
    /// Widths chosen by the last measure pass, in the same order as InternalChildren.
    /// </summary>
    private double[] _widths = [];

    public TabStripPanel()
    {
        // Clips whatever still does not fit, such as fixed children that alone exceed the space,
        // at the panel edge.
        ClipToBounds = true;
    }

    protected override Size MeasureOverride(Size available)
    {
        var kids = InternalChildren.Cast<UIElement>().ToArray();
        var natural = new double[kids.Length];
        double height = 0, fixedW = 0, shrinkNat = 0;
        for (int i = 0; i < kids.Length; i++)
        {
            // Measuring at infinite width gives each child's natural width before any narrowing.
            kids[i].Measure(new Size(double.PositiveInfinity, available.Height));
            natural[i] = kids[i].DesiredSize.Width;
            height = Math.Max(height, kids[i].DesiredSize.Height);
            if (GetShrinkable(kids[i])) shrinkNat += natural[i];
            else fixedW += natural[i];
        }
        _widths = (double[])natural.Clone();
        // Narrowing happens only with a finite width that is actually exceeded; otherwise every
        // child keeps its natural width.
        if (!double.IsInfinity(available.Width) && fixedW + shrinkNat > available.Width)
        {
            // Shrinkable children share whatever the fixed children leave, and a negative
            // remainder becomes 0.
            double target = Cap(
                natural.Where((_, i) => GetShrinkable(kids[i])).ToArray(),
                Math.Max(0, available.Width - fixedW));
            for (int i = 0; i < kids.Length; i++)
            {
                // Children already no wider than the cap keep their natural width; wider ones are
                // measured again at the cap so their content fits it.
                if (!GetShrinkable(kids[i]) || natural[i] <= target) continue;
                _widths[i] = target;
                kids[i].Measure(new Size(target, available.Height));
            }
        }
        double total = _widths.Sum();
        // The reported width never exceeds a finite available width.
        return new Size(double.IsInfinity(available.Width) ? total : Math.Min(total, available.Width), height);
    }

    protected override Size ArrangeOverride(Size final)
    {
        double x = 0;
        var kids = InternalChildren.Cast<UIElement>().ToArray();
        for (int i = 0; i < kids.Length; i++)
        {
            // If the child count changed since the last measure, children past the stored widths
            // fall back to their desired width.
            double width = i < _widths.Length ? _widths[i] : kids[i].DesiredSize.Width;
            kids[i].Arrange(new Rect(x, 0, width, final.Height));
            x += width;
        }
        return final;
    }

    /// <summary>번갈아 배분해도 숫자 순서가 보존되도록, 더 짧은 폭을 먼저 정산해 균등 축소한다.</summary>
    internal static double Cap(double[] widths, double budget)
    {
        // Example: widths [50, 100, 200] with budget 240 give an even share of 80, so 50 fits and
        // is settled. The remaining 190 split two ways is 95, which 100 exceeds, so 95 is returned
        // and the strip totals 50+95+95=240.
        var sorted = widths.OrderBy(w => w).ToArray();
        double settled = 0;
        for (int i = 0; i < sorted.Length; i++)
        {
            int remaining = sorted.Length - i;
            double share = (budget - settled) / remaining;
            if (sorted[i] > share) return Math.Max(0, share);
            settled += sorted[i];
        }
        // Everything fit, so the cap is the largest width and nothing shrinks; with no widths the
        // budget itself is returned.
        return sorted.Length > 0 ? sorted[^1] : budget;
    }
}
