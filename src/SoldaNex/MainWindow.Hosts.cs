/*
 * The panes' editor hosts: each pane's PanelHost is made once, wired to the window's handlers and
 * given the theme the window holds; a host whose pane a smaller layout dropped lands its edits and
 * goes. The graph page's host lives in GraphPanel while a graph tab shows; the dashboard's in
 * DashboardPanel. The workspace teardown (TeardownWorkspaceUi) disposes them all.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// The pane's host, made on first use and kept while the layout has the pane; hosts past the
    /// layout's panes (their tabs moved to the last pane) go first.
    /// </summary>
    private void EnsureHostCreated(int index)
    {
        while (_hosts.Count > PanelState.Count(_panels.Layout)) RetireHost(_hosts.Count - 1);
        while (_hosts.Count <= index) _hosts.Add(EditorHost());
    }

    /// <summary>A note editor host, wired to the window like every pane's.</summary>
    private PanelHost EditorHost()
    {
        PanelHost host = null!;
        host = new PanelHost(_app)
        {
            TitleChanged = OnPanelTitleChanged,
            CoverHeightChanged = OnCoverHeightChanged,
            Focused = () => FocusPanelIndex(_hosts.IndexOf(host)),
            OpenNoteRequested = OpenNoteById,
            SubnoteCreated = OnSubnoteCreated,
            DailyFolderId = _dailyFolderId,
            DailyDatePicked = OnDailyDatePicked,
            DailyDateFor = DailyDateOf,
            DocOpened = docId => OnHostDocOpened(host, docId),
            OpenHtmlFileRequested = (attachmentId, name) => OpenHtmlFile(attachmentId, name),
            AttachmentPickRequested = PickAttachmentsInto,
            GlobalSearchRequested = ShowSearchDialog,
            AiCommandRequested = OpenAiCommand,
            SaveFailed = (docId, ex) => OnAutosaveFailed(host, docId, ex),
            SaveSucceeded = OnAutosaveSucceeded,
            IsConflicted = docId => _conflictedDocIds.Contains(docId),
            // Raised on the save worker; the recheck reads and redraws on the UI thread.
            ConflictsMayHaveChanged = () => Dispatcher.BeginInvoke(RecheckConflictedDocs),
            SelectionReported = (docId, slice) => OnPanelSelection(_hosts.IndexOf(host), docId, slice),
            LinkAuthor = LinkAuthorName(),
            DefaultAuthor = _settings.GetString("default_author", ""),
            TagLinePosition = _settings.GetString("tag_line_position", "after_title"),
            DocPath = SheetPath,
            SubnoteParentOf = docId => _subnoteParent.GetValueOrDefault(docId),
            DatabaseChanged = OnDatabaseChanged,
            DatabaseCreated = _ => RefreshTree(),
            NotesAdopted = _ => RefreshTree(),
            DocumentRenaming = SetOpenNoteTitle,
            DocumentRenamed = (docId, title) => OnDatabaseDocRenamed(docId, title, null),
            InlineSpreadsheetCreated = OnInlineSpreadsheetCreated,
            DroppedAttachment = () => (System.Text.Json.Nodes.JsonObject?)_draggedAttachment?.DeepClone(),
            // A tag typed in the note: its save lands first, then the tree and the tags view are read again.
            WordTagsChanged = (docId, _) => { host.FlushQueuedSave(docId); RefreshTree(); },
        };
        WireAttachmentTranscribe(host);
        host.ApplyShortcuts(_settings.GetStringMap("shortcuts"));
        if (_themeCss != null) host.ApplyTheme(_themeCss);
        return host;
    }

    /// <summary>The attachments view's row in a drag (id and name), for the note page it is dropped on.</summary>
    private System.Text.Json.Nodes.JsonObject? _draggedAttachment;

    /// <summary>
    /// A host leaves the pane list at once; its page hands over what was typed before the host is
    /// cleared and disposed.
    /// </summary>
    private async void RetireHost(int index)
    {
        var host = _hosts[index];
        _hosts.RemoveAt(index);
        await host.FlushEditsAsync();
        if (host.View.Parent is Grid parent) parent.Children.Remove(host.View);
        host.Clear();
        host.Dispose();
    }

    /// <summary>
    /// A document came up in a host: a new note takes the keyboard in its title, and an attachment
    /// waiting to be shown in it is revealed.
    /// </summary>
    private void OnHostDocOpened(PanelHost host, string docId)
    {
        if (_pendingTitleFocusDocId == docId)
        {
            _pendingTitleFocusDocId = null;
            host.FocusTitle();
        }
        TakePendingAttachmentReveal(host, docId);
    }

    /// <summary>The page's attach button: the picked files go in at the end of the note, as dropped files do.</summary>
    private void PickAttachmentsInto(string docId)
    {
        var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true, Title = Strings["folderview.add_file", "파일 추가…"] };
        if (dialog.ShowDialog(this) == true) _ = DropFilesAsync(dialog.FileNames, FileDropTarget.NoteEnd(docId));
    }

    /// <summary>The graph page's host, made when a graph tab first shows and placed in GraphPanel.</summary>
    private void EnsureGraphHost() => _graphHost ??= PageHost(GraphPanel, graph: true);

    /// <summary>The graph page leaves the screen.</summary>
    private void HideGraph() => GraphPanel.Visibility = Visibility.Collapsed;

    /// <summary>The dashboard page's host, made when a dashboard tab first shows and placed in DashboardPanel.</summary>
    private void EnsureDashboardHost() => _dashboardHost ??= PageHost(DashboardPanel, graph: false);

    /// <summary>The graph's or the dashboard's host in its view: its links open notes, a click focuses its pane.</summary>
    private PanelHost PageHost(Grid view, bool graph)
    {
        var host = new PanelHost(_app, graph: graph, dashboard: !graph)
        {
            OpenNoteRequested = OpenNoteById,
            Focused = () => FocusPanelIndex(_slots.FindIndex(s => s.Content.Children.Contains(view))),
        };
        if (_themeCss != null) host.ApplyTheme(_themeCss);
        view.Children.Add(host.View);
        return host;
    }

    /// <summary>The dashboard page's host goes, and its view with it.</summary>
    private void DisposeDashboardHost()
    {
        if (_dashboardHost == null) return;
        DashboardPanel.Children.Remove(_dashboardHost.View);
        _dashboardHost.Dispose();
        _dashboardHost = null;
    }
}
