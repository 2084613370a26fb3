/*
 * The vault rails: one row of round tiles in the sidebar over the workspace and one on the lock
 * screen, rebuilt together from the registry. A tile (RailTile in MainWindow.VaultInfoSecurityHelpers.cs) switches to
 * its space on a click, or on the lock screen points the unlock form at it; a drag over the row
 * reorders the spaces (SetOrder); its menu offers the vault info, a new vault, removal and
 * deleting the folder. Queued restores from an account follow as dashed tiles (BuildPendingTile).
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The data format a dragged tile carries: the space's vault id.
    internal const string RailDragFormat = "quanotro/vault";

    // Tiles of the spaces not on screen are grey; the space on screen wears its own colour.
    internal const string InactiveTileHex = "#D6D6D6";
    internal const string HoveredInactiveTileHex = "#C2C2C2";
    internal const string DarkInactiveTileHex = "#3C3C3C";
    internal const string DarkHoveredInactiveTileHex = "#505050";
    private const string DefaultTileHex = "#3E7BC3";

    // Marks the drop position while a tile is dragged over a rail.
    private const string RailPreviewTag = "rail-preview";

    /// <summary>Whether a rail has anything to show: a registered space or a queued restore.</summary>
    private bool RailHasTiles => _registry.Any(e => e.vaultId.Length > 0) || _pendingRestores.Count > 0;

    /// <summary>Both rails follow the registry, the space on screen and the queued restores.</summary>
    private void RebuildRails()
    {
        if (VaultRailHost == null || LockRailHost == null) return;
        VaultRailHost.Child = BuildRail(lockScreen: false);
        LockRailHost.Child = BuildRail(lockScreen: true);
        foreach (var id in _sessions.Keys) RefreshRailLamp(id);
    }

    private WrapPanel BuildRail(bool lockScreen)
    {
        var s = Strings;
        var dark = g_is_dark();
        var row = new WrapPanel
        {
            Orientation = Orientation.Horizontal,
            Margin = new Thickness(8, 6, 8, 6),
            Background = Brushes.Transparent,
            AllowDrop = true,
        };
        foreach (var entry in _registry.Where(e => e.vaultId.Length > 0))
            row.Children.Add(BuildRailTile(entry, lockScreen, dark, s));
        foreach (var pending in _pendingRestores)
            row.Children.Add(BuildPendingTile(pending));
        row.DragOver += (_, e) => RailDragOver(row, e);
        row.DragLeave += (_, _) => ClearRailPreview(row);
        row.Drop += (_, e) => RailDrop(row, e);
        return row;
    }

    private FrameworkElement BuildRailTile(VaultEntryFfi entry, bool lockScreen, bool dark, ShellStrings s)
    {
        var name = VaultDisplayName(entry);
        var tile = new RailTile
        {
            owner = this,
            entry = entry,
            s = s,
            dark = dark,
            // On the lock screen every space is locked: a click only points the unlock form at it.
            locked = lockScreen,
            marked = entry.vaultId == _activeVaultId,
            colorHex = IsHexColor(entry.color) ? entry.color : DefaultTileHex,
            circle = new Ellipse(),
            grid = new Grid
            {
                Width = TileSide,
                Height = TileSide,
                Margin = new Thickness(0, 0, 6, 6),
                Cursor = Cursors.Hand,
                Background = Brushes.Transparent,
                ToolTip = name,
                ContextMenu = new ContextMenu(),
                Tag = entry.vaultId,
            },
        };
        AutomationProperties_SetName(tile.grid, name);
        tile.circle.Fill = new SolidColorBrush(ColorFromHex(tile.TileHex(false)));
        tile.grid.Children.Add(tile.circle);
        var fallback = name.Length > 0 ? char.ToUpper(name[0]).ToString() : "?";
        var ink = tile.marked ? Brushes.White : dark ? Brushes.LightGray : Brushes.DimGray;
        var glyph = IconOrFallback(entry.icon, fallback, 13, ink);
        if (glyph != null)
        {
            glyph.HorizontalAlignment = HorizontalAlignment.Center;
            glyph.VerticalAlignment = VerticalAlignment.Center;
            glyph.IsHitTestVisible = false;
            if (glyph is TextBlock text) text.Foreground = ink;
            tile.grid.Children.Add(glyph);
        }
        // A space with no open session shows dimmed in the workspace rail.
        if (!lockScreen && !_sessions.ContainsKey(entry.vaultId)) tile.grid.Opacity = 0.6;
        tile.grid.MouseEnter += tile.OnMouseEnter;
        tile.grid.MouseLeave += tile.OnMouseLeave;
        tile.grid.MouseLeftButtonDown += tile.OnMouseDown;
        tile.grid.MouseMove += tile.OnMouseMove;
        tile.grid.MouseLeftButtonUp += tile.OnMouseUp;
        tile.grid.ContextMenuOpening += tile.OnContextMenuOpening;
        return tile.grid;
    }

    /// <summary>The index among the row's space tiles before which a tile dropped at the pointer lands.</summary>
    private static int RailDropIndex(System.Windows.Controls.Panel row, DragEventArgs e)
    {
        var tiles = row.Children.OfType<FrameworkElement>().Where(t => t.Tag is string).ToList();
        var x = e.GetPosition(row).X;
        for (var i = 0; i < tiles.Count; i++)
        {
            var left = tiles[i].TranslatePoint(new Point(0, 0), row).X;
            if (x < left + tiles[i].ActualWidth / 2) return i;
        }
        return tiles.Count;
    }

    private void RailDragOver(System.Windows.Controls.Panel row, DragEventArgs e)
    {
        e.Handled = true;
        if (!e.Data.GetDataPresent(RailDragFormat))
        {
            e.Effects = DragDropEffects.None;
            return;
        }
        e.Effects = DragDropEffects.Move;
        ClearRailPreview(row);
        var index = RailDropIndex(row, e);
        var tiles = row.Children.OfType<FrameworkElement>().Where(t => t.Tag is string).ToList();
        var at = index < tiles.Count ? row.Children.IndexOf(tiles[index]) : tiles.Count == 0 ? 0 : row.Children.IndexOf(tiles[^1]) + 1;
        row.Children.Insert(at, new Rectangle
        {
            Width = 2,
            Height = TileSide,
            Margin = new Thickness(0, 0, 4, 6),
            Fill = Accent,
            Tag = RailPreviewTag,
            IsHitTestVisible = false,
        });
    }

    /// <summary>Takes the drop-position mark out of a rail row.</summary>
    internal void ClearRailPreview(System.Windows.Controls.Panel row)
    {
        foreach (var mark in row.Children.OfType<FrameworkElement>().Where(c => Equals(c.Tag, RailPreviewTag)).ToList())
            row.Children.Remove(mark);
    }

    /// <summary>A tile dropped on a rail moves its space to that place in the registry's order.</summary>
    private void RailDrop(System.Windows.Controls.Panel row, DragEventArgs e)
    {
        e.Handled = true;
        ClearRailPreview(row);
        if (e.Data.GetData(RailDragFormat) is not string movedId) return;
        var ids = _registry.Where(r => r.vaultId.Length > 0).Select(r => r.vaultId).ToList();
        var from = ids.IndexOf(movedId);
        if (from < 0) return;
        var to = RailDropIndex(row, e);
        ids.RemoveAt(from);
        if (to > from) to--;
        ids.Insert(Math.Clamp(to, 0, ids.Count), movedId);
        if (ids.SequenceEqual(_registry.Where(r => r.vaultId.Length > 0).Select(r => r.vaultId))) return;
        try { _vaults.SetOrder(ids.ToArray()); }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["app.name", "Quanotro"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        ReloadRegistry();
    }

    /// <summary>A lock-screen tile: the unlock form now points at that space.</summary>
    internal void RetargetLockScreen(VaultEntryFfi entry)
    {
        if (_startBusy) return;
        _activeVaultId = entry.vaultId;
        OpenPathBox.Text = entry.path;
        RebuildRails();
        ShowStartRoute(StartRoute.Unlock);
    }

    /// <summary>A workspace tile: its space comes on screen, unlocked first when it has no session.</summary>
    internal async void SwitchToFromRail(string vaultId)
    {
        try { await SwitchTo(vaultId); }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), Strings["app.name", "Quanotro"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    internal static MenuItem RailMenuItem(string header, Action click) => MakeMenuItem(header, click);

    /// <summary>Sets the name a screen reader reads for an element that has no text of its own.</summary>
    private static void AutomationProperties_SetName(DependencyObject element, string name)
        => System.Windows.Automation.AutomationProperties.SetName(element, name);
}
