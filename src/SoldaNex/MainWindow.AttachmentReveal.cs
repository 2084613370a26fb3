/*
 * Sidebar commands for the main window, each checking permission or asking for confirmation first,
 * then doing the core work off the UI thread, then refreshing the tree and panels. Most writes go
 * through CoreWrite, which serializes them via CoreWrites and runs UI follow-up only if the core
 * instance captured at the start is still current. Delete commands first run lookups on a worker,
 * such as note access, attachments only that note uses, or note counts under a folder, and use the
 * answers to word the confirmation. The folder list in _folders drives the move picker, subtree
 * exclusion and the recursive counts. The same class also handles pending attachment reveals,
 * block reordering and the folder view's file list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// <summary>
/// The main window: sidebar commands for notes, folders and sections, the delete
/// confirmations, and the folder view's file list.
/// </summary>
public partial class MainWindow : Window
{
    /// <summary>Walks up the visual tree to the enclosing <see cref="ListBoxItem"/>.</summary>
    private static ListBoxItem? ItemFromElement(DependencyObject? el)
    {
        while (el != null && el is not ListBoxItem) el = VisualTreeHelper.GetParent(el);
        // Returns null when no ancestor is a ListBoxItem, including when the walk starts from
        // null.
        return el as ListBoxItem;
    }

    /// <summary>
    /// Park the pending attachment reveal and offer it to every panel host; a host that
    /// cannot take it yet leaves it parked for a later open.
    /// </summary>
    private void RevealAttachmentAfterOpen(string docId, string attachmentId)
    {
        // Only one reveal is parked at a time; a new call replaces any earlier one, and the
        // timestamp starts its RevealWindow expiry.
        _pendingAttachmentReveal = (docId, attachmentId, DateTime.UtcNow);
        // Once one host accepts, the slot is cleared, so the remaining hosts see nothing to take.
        foreach (var h in _hosts) TakePendingAttachmentReveal(h, docId);
    }

    private void TakePendingAttachmentReveal(PanelHost host, string docId)
    {
        // A reveal for a different note stays parked; this host simply does not take it.
        if (_pendingAttachmentReveal is not { } r || r.DocId != docId) return;
        // A reveal older than RevealWindow is dropped instead of offered, so a later open of the
        // same note does not jump to a stale attachment.
        if (DateTime.UtcNow - r.At > RevealWindow)
        {
            _pendingAttachmentReveal = null;
            return;
        }
        // The slot is cleared only when the host reports that it revealed the attachment; a false
        // result keeps it for the next call with this docId.
        if (host.RevealAttachment(docId, r.AttachmentId)) _pendingAttachmentReveal = null;
    }
}
