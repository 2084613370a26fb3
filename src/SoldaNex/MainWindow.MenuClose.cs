/*
 * Builds and refreshes the window's panel chrome: one tab strip per panel slot, breadcrumb path
 * bars for notes and folders, live title and cover-height updates, and the panel layout menu.
 * BuildTabBar recreates every chip from the panel model and wires its mouse and drag handlers. The
 * handlers share the _tabDragId and _tabDragOrigin fields for drag detection and the single
 * _tabSpring timer for file hovering. Almost every action follows the same order: change _panels
 * first, then rebuild the UI with UpdatePanels, then save with PersistPanels. Crumb lists come
 * from DocCrumbs or FolderCrumbs, both built on FolderChain, and CrumbView draws each crumb.
 * Callbacks from panels run on the UI thread through Dispatcher.Invoke, and the layout menu's
 * toggle behaviour depends on the _openMenus and _menuClosedAt maps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{

    private bool MenuJustClosedBy(object button)
    {
        // A menu from this button that is still open is closed and the click is consumed, which
        // makes the button a toggle.
        if (_openMenus.Remove(button, out var open)) { if (open.IsOpen) open.IsOpen = false; return true; } // toggle-close
        // A click within 400 ms of the menu closing is ignored, so the click that dismissed the
        // menu does not reopen it. For example, a click 150 ms after closing is ignored, while one
        // 500 ms after reopens the menu.
        return _menuClosedAt.TryGetValue(button, out var at) && (DateTime.UtcNow - at).TotalMilliseconds < 400;
    }

    private void TrackMenuClose(ContextMenu menu, object button)
    {
        _openMenus[button] = menu;
        menu.Closed += (_, _) =>
        {
            _menuClosedAt[button] = DateTime.UtcNow;
            // The entry is removed only if it is still this menu, so a late Closed from an older
            // menu cannot drop a newer one.
            if (_openMenus.TryGetValue(button, out var current) && ReferenceEquals(current, menu))
                _openMenus.Remove(button);
        };
    }
}
