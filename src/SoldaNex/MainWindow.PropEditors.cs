/*
 * Builds the editors of the document properties panel and appends each one to InfoRoot in the
 * order it is called. Each editor writes through SetProp as soon as a value is committed, which
 * happens on focus loss, a click, Enter or a dialog's OK. The icon, image and chip editors change
 * the panel's layout, so after saving they call BuildInfoPanel to rebuild it from the stored
 * properties. Most handlers return early while _buildingInfo is set, so nothing is saved in that
 * state. Images go through _app, which imports a file and turns an attachment id into a path for
 * the preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;
using WinMessage = System.Windows.Forms.Message;

namespace SoldaNex;

public partial class MainWindow
{
    // ------------------------------------------------------------------ 인프라 도우미

    private void AddNumberValue(int initial, int min, int max, Action<int> onCommit)
    {
        var tb = new TextBox { Text = initial.ToString(), Padding = new Thickness(4), Width = 64 };
        tb.HorizontalAlignment = HorizontalAlignment.Left;
        tb.Margin = new Thickness(0, 0, 0, 4);
        // Text that does not parse as an int is left as typed and nothing is saved. A parsed value
        // is clamped, written back into the box and then passed on, so with max 100 typing 250
        // shows and saves 100.
        void Commit()
        {
            if (_buildingInfo) return;
            if (int.TryParse(tb.Text, out var v))
            {
                v = Math.Clamp(v, min, max);
                tb.Text = v.ToString();
                onCommit(v);
            }
        }
        // Only losing focus commits; pressing Enter alone saves nothing.
        tb.LostFocus += (_, _) => Commit();
        InfoRoot.Children.Add(tb);
    }

    private void AddSegmented((string caption, string value)[] options, string selected, Action<string> onChange)
    {
        var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
        // Each call gets a fresh group name, so two segmented rows on the same panel never uncheck
        // each other's buttons.
        var group = "seg" + Guid.NewGuid().ToString("N");
        foreach (var (caption, value) in options)
        {
            var rb = new RadioButton
            {
                Content = caption,
                GroupName = group,
                IsChecked = value == selected,
                Margin = new Thickness(0, 0, 10, 0),
                VerticalContentAlignment = VerticalAlignment.Center,
            };
            // IsChecked is set in the initializer before this handler is attached, so the
            // preselected option does not call onChange; a later choice passes its value, not its
            // caption.
            rb.Checked += (_, _) => { if (!_buildingInfo) onChange(value); };
            panel.Children.Add(rb);
        }
        InfoRoot.Children.Add(panel);
    }

    private void AddIconEditor(string docId, JsonObject props)
    {
        var icon = GetStr(props, "icon");
        var row = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        // The current icon and its remove button appear only when an icon is set. Removing stores
        // an empty string rather than dropping the key, then rebuilds the panel so this row
        // disappears.
        if (!string.IsNullOrEmpty(icon))
        {
            var current = new StackPanel { Orientation = Orientation.Horizontal };
            var vis = IconVisual(icon, 16, null);
            vis.Margin = new Thickness(0, 0, 6, 0);
            current.Children.Add(vis);
            var remove = new Button { Content = Strings["editor.icon.remove", "제거"], Padding = new Thickness(6, 2, 6, 2) };
            remove.Click += (_, _) =>
            {
                SetProp(docId, "icon", JsonValue.Create(""));
                BuildInfoPanel(docId);
            };
            current.Children.Add(remove);
            // The icon group is docked right and the hint text is added last, so the hint fills
            // the rest of the row.
            DockPanel.SetDock(current, Dock.Right);
            row.Children.Add(current);
        }
        row.Children.Add(new TextBlock { Text = Strings["editor.icon.pick", "아이콘 선택"], Foreground = System.Windows.Media.Brushes.Gray, FontSize = 11, VerticalAlignment = VerticalAlignment.Center });
        InfoRoot.Children.Add(row);
        // Picking saves the icon and rebuilds the panel, so the preview and the text box below
        // show the new icon.
        var picker = BuildIconPicker(icon, picked =>
        {
            SetProp(docId, "icon", JsonValue.Create(picked));
            BuildInfoPanel(docId);
        });
        picker.Margin = new Thickness(0, 0, 0, 4);
        InfoRoot.Children.Add(picker);
        var tb = new TextBox { Text = icon, Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 4) };
        // Typed text is saved trimmed and without validation, and there is no rebuild, so the
        // preview shows it only after the panel is next built.
        tb.LostFocus += (_, _) => { if (!_buildingInfo) SetProp(docId, "icon", JsonValue.Create(tb.Text.Trim())); };
        InfoRoot.Children.Add(tb);
    }

    private void AddColorEditor(string docId, string key, string current)
    {
        var preview = new Border
        {
            Width = 22, Height = 22, CornerRadius = new CornerRadius(4),
            BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x33, 0, 0, 0)),
            BorderThickness = new Thickness(1),
            Background = BrushFromHex(current) ?? System.Windows.Media.Brushes.Transparent,
            Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center,
        };
        var hex = new TextBox { Text = current, Padding = new Thickness(4), Width = 100, VerticalContentAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 6, 0) };
        var palette = new WrapPanel { Margin = new Thickness(0, 0, 0, 6) };
        // Each swatch is kept with its hex string so Refresh can move the highlight without
        // rebuilding the palette.
        var swatches = new List<(Border border, string hex)>();
        // Refresh updates the preview and the text box and gives the accent border only to
        // swatches whose hex equals value. The comparison is an exact, case-sensitive string
        // match, so "#FF0000" does not highlight a "#ff0000" swatch.
        void Refresh(string value)
        {
            preview.Background = BrushFromHex(value) ?? System.Windows.Media.Brushes.Transparent;
            hex.Text = value;
            foreach (var (border, sv) in swatches)
            {
                border.BorderBrush = sv == value ? Accent : new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x33, 0, 0, 0));
                border.BorderThickness = new Thickness(sv == value ? 2 : 1);
            }
        }
        foreach (var (token, fallback, hexVal) in DocProps.DocColors)
        {
            var swatch = new Border
            {
                Width = 22, Height = 22, Margin = new Thickness(0, 0, 6, 6), CornerRadius = new CornerRadius(4),
                BorderBrush = hexVal == current ? Accent : new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x33, 0, 0, 0)),
                BorderThickness = new Thickness(hexVal == current ? 2 : 1),
                Background = BrushFromHex(hexVal) ?? System.Windows.Media.Brushes.Transparent,
                Cursor = System.Windows.Input.Cursors.Hand,
                ToolTip = Strings[token, fallback],
            };
            // A swatch with an empty hex shows a cross, and clicking it stores an empty string for
            // the key.
            if (string.IsNullOrEmpty(hexVal))
            {
                swatch.Child = new TextBlock { Text = "✕", FontSize = 10, Foreground = System.Windows.Media.Brushes.Gray, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            }
            var v = hexVal;
            swatch.MouseLeftButtonUp += (_, _) => { Refresh(v); SetProp(docId, key, JsonValue.Create(v)); };
            swatches.Add((swatch, hexVal));
            palette.Children.Add(swatch);
        }
        InfoRoot.Children.Add(palette);
        // Typed text is saved even when BrushFromHex cannot read it; the preview and the swatch
        // highlight change only for a value it can read.
        hex.LostFocus += (_, _) =>
        {
            if (_buildingInfo) return;
            var v = hex.Text.Trim();
            if (BrushFromHex(v) != null) Refresh(v);
            SetProp(docId, key, JsonValue.Create(v));
        };
        var pick = new Button { Content = Strings["props.pick_color", "색 선택"], Padding = new Thickness(8, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
        pick.Click += (_, _) =>
        {
            // The dialog opens on current, the value when this editor was built, not on later
            // edits in the same panel. It falls back to black when the value is not a colour.
            var dlg = new System.Windows.Forms.ColorDialog { FullOpen = true, Color = System.Drawing.ColorTranslator.FromHtml(NormalizeHexOrEmpty(current) is { Length: > 0 } h ? h : "#000000") };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            // Alpha is dropped and each channel is written as two lowercase hex digits, so R=255,
            // G=128, B=0 gives "#ff8000".
            var v = $"#{dlg.Color.R:x2}{dlg.Color.G:x2}{dlg.Color.B:x2}";
            Refresh(v);
            SetProp(docId, key, JsonValue.Create(v));
        };
        var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
        row.Children.Add(preview);
        row.Children.Add(hex);
        row.Children.Add(pick);
        InfoRoot.Children.Add(row);
    }

    private void AddImageEditor(string docId, string key, string id)
    {
        // OnLoad caching reads the whole image during EndInit rather than later. Any failure, such
        // as a bad path or an undecodable file, is swallowed, so the editor is built without a
        // preview.
        if (!string.IsNullOrEmpty(id))
        {
            try
            {
                var uri = _app.AttachmentPath(id);
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(uri);
                bmp.EndInit();
                InfoRoot.Children.Add(new Image { Source = bmp, Height = 90, Stretch = Stretch.UniformToFill, Margin = new Thickness(0, 0, 0, 6), HorizontalAlignment = HorizontalAlignment.Left });
            }
            catch
            {
            }
        }
        var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 4) };
        var pick = new Button { Content = Strings["props.pick_image", "이미지 선택"], Padding = new Thickness(8, 2, 8, 2), Margin = new Thickness(0, 0, 6, 0) };
        pick.Click += (_, _) => PickImage(docId, key);
        buttons.Children.Add(pick);
        if (!string.IsNullOrEmpty(id))
        {
            var remove = new Button { Content = Strings["props.remove", "제거"], Padding = new Thickness(8, 2, 8, 2) };
            remove.Click += (_, _) =>
            {
                SetProp(docId, key, JsonValue.Create(""));
                BuildInfoPanel(docId);
            };
            buttons.Children.Add(remove);
        }
        InfoRoot.Children.Add(buttons);
        // Height and alignment controls belong only to the cover image and appear only once one is
        // attached.
        if (key == "cover_image" && !string.IsNullOrEmpty(id))
        {
            AddCoverHeightControl(docId);
            AddCoverAlignControl(docId);
        }
    }

    private void AddCoverHeightControl(string docId)
    {
        var p = EnsureProps(docId);
        InfoRoot.Children.Add(new TextBlock
        {
            Text = Strings["props.cover_height", "표지 높이"],
            FontWeight = FontWeights.SemiBold,
            FontSize = 12,
            Margin = new Thickness(0, 2, 0, 4),
        });
        var row = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        // The stored height defaults to 180 when absent and is clamped before it seeds both the
        // box and the slider, whose own range is 60 to 1000.
        var current = DocProps.ClampCoverHeight(GetNum(p, "cover_height", DocProps.CoverHeightDefault));
        var num = new TextBox
        {
            Width = 52,
            Padding = new Thickness(4),
            Text = current.ToString(),
            VerticalContentAlignment = VerticalAlignment.Center,
        };
        var px = new TextBlock { Text = "px", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) };
        var slider = new Slider
        {
            Minimum = DocProps.CoverHeightMin,
            Maximum = DocProps.CoverHeightMax,
            Value = current,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 0, 8, 0),
        };
        // ValueChanged fires repeatedly while dragging, and every step saves. Writing num.Text
        // here saves nothing more, because the box saves only on focus loss.
        slider.ValueChanged += (_, _) =>
        {
            if (_buildingInfo) return;
            var v = DocProps.ClampCoverHeight(slider.Value);
            num.Text = v.ToString();
            SetProp(docId, "cover_height", JsonValue.Create(v));
        };
        num.LostFocus += (_, _) =>
        {
            if (_buildingInfo) return;
            // Text that does not parse is ignored. A valid number is clamped and pushed to the
            // slider; if that changes the slider's value, its handler saves the same clamped
            // height a second time.
            if (double.TryParse(num.Text, out var n))
            {
                var v = DocProps.ClampCoverHeight(n);
                num.Text = v.ToString();
                slider.Value = v;
                SetProp(docId, "cover_height", JsonValue.Create(v));
            }
        };
        // px and the box are docked right and added before the slider, so the slider, as the last
        // child, takes the remaining width.
        DockPanel.SetDock(px, Dock.Right);
        DockPanel.SetDock(num, Dock.Right);
        row.Children.Add(px);
        row.Children.Add(num);
        row.Children.Add(slider);
        InfoRoot.Children.Add(row);
    }

    private void AddCoverAlignControl(string docId)
    {
        var align = GetStr(EnsureProps(docId), "cover_align");
        // A missing or empty alignment is shown as "center", though nothing is saved until the
        // user picks an option.
        if (string.IsNullOrEmpty(align)) align = "center";
        InfoRoot.Children.Add(new TextBlock
        {
            Text = Strings["props.cover_align", "세로 정렬"],
            FontWeight = FontWeights.SemiBold,
            FontSize = 12,
            Margin = new Thickness(0, 2, 0, 4),
        });
        AddSegmented(new[]
        {
            (Strings["props.cover_align_top", "상단"], "top"),
            (Strings["props.cover_align_center", "가운데"], "center"),
            (Strings["props.cover_align_bottom", "하단"], "bottom"),
        }, align, v => SetProp(docId, "cover_align", JsonValue.Create(v)));
    }

    private void PickImage(string docId, string key)
    {
        var dlg = new Microsoft.Win32.OpenFileDialog
        {
            Title = Strings["props.pick_image", "이미지 선택"],
            Filter = Strings["filter.images", "이미지"] + "|*.png;*.jpg;*.jpeg;*.gif;*.webp;*.bmp",
        };
        // Cancelling the dialog leaves the property and the panel untouched.
        if (dlg.ShowDialog() != true) return;
        try
        {
            // The whole file is read into memory and imported under its file name. The returned id
            // is what gets stored under key, and the rebuild then shows it as a preview.
            var data = File.ReadAllBytes(dlg.FileName);
            var id = _app.ImportAttachment(Path.GetFileName(dlg.FileName), data);
            SetProp(docId, key, JsonValue.Create(id));
            BuildInfoPanel(docId);
        }
        catch (Exception ex)
        {
            // A read or import failure is only reported; the property keeps its previous value.
            System.Windows.MessageBox.Show(this, ErrorText(ex), Strings["props.image_add_failed", "이미지 추가 실패"]);
        }
    }

    private void AddChipsEditor(string docId, string key, bool colored)
    {
        var p = EnsureProps(docId);
        // Only JsonValue entries are kept, and other nodes in the array are skipped. values is the
        // snapshot that both removal and adding build their new arrays from, so each change saves
        // a whole new array.
        var values = (p[key] as JsonArray)?.Where(n => n is JsonValue).Select(n => n!.GetValue<string>()).ToList() ?? new List<string>();
        if (values.Count > 0)
        {
            var chips = new WrapPanel { Margin = new Thickness(0, 0, 0, 6) };
            for (var i = 0; i < values.Count; i++)
            {
                // idx pins this chip's position, and removal saves every other entry in order.
                // With [a, b, c], removing index 1 saves [a, c], and with duplicate tags only the
                // clicked one goes.
                var idx = i;
                chips.Children.Add(MakeChip(values[i], colored, () =>
                {
                    SetProp(docId, key, ToJsonArray(values.Where((_, j) => j != idx)));
                    BuildInfoPanel(docId);
                }));
            }
            InfoRoot.Children.Add(chips);
        }
        var add = new TextBox { Padding = new Thickness(4), Width = 150, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 4) };
        add.KeyDown += (_, e) =>
        {
            if (e.Key != System.Windows.Input.Key.Enter) return;
            // Enter appends the trimmed text and rebuilds the panel. Blank input is ignored, and
            // existing values are not checked, so the same tag can be added twice.
            var v = add.Text.Trim();
            if (v.Length == 0) return;
            SetProp(docId, key, ToJsonArray(values.Append(v)));
            BuildInfoPanel(docId);
        };
        InfoRoot.Children.Add(add);
    }

    /// <summary>
    /// A colored chip shows no text: its value is used as the background color through
    /// BrushFromHex, with a translucent gray when that returns null. A plain chip shows its text on
    /// a faint gray background, and both kinds carry a remove button in the matching foreground.
    /// </summary>
    private static Border MakeChip(string value, bool colored, Action onRemove)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        var fg = colored ? System.Windows.Media.Brushes.White : new SolidColorBrush(System.Windows.Media.Color.FromRgb(0x22, 0x22, 0x22));
        if (!colored)
        {
            row.Children.Add(new TextBlock { Text = value, Foreground = fg, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) });
        }
        var x = new Button
        {
            Content = "✕", FontSize = 8, Padding = new Thickness(0), Width = 12, Height = 12,
            Background = System.Windows.Media.Brushes.Transparent, BorderThickness = new Thickness(0),
            Foreground = fg, Cursor = System.Windows.Input.Cursors.Hand,
        };
        x.Click += (_, _) => onRemove();
        row.Children.Add(x);
        var chip = new Border
        {
            Child = row,
            Padding = new Thickness(colored ? 10 : 8, 3, 8, 3),
            Margin = new Thickness(0, 0, 6, 6),
            CornerRadius = new CornerRadius(10),
            Background = colored
                ? (BrushFromHex(value) ?? new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x66, 0x88, 0x88, 0x88)))
                : new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x26, 0x88, 0x88, 0x88)),
        };
        return chip;
    }
}
