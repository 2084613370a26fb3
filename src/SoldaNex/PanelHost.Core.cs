/*
 * The small steps the open flow, the page bridge and the asset handler call: SendOpenDoc is the
 * callers' form of OpenDocAsync, LoadDoc and LoadSeed read a document for the editor off the UI
 * thread, and the live hooks run between a live openDoc and its properties.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using uniffi.quanotro_ffi;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    private Task SendOpenDoc(bool undoable, CoEditSession? rebinding, bool flushingPage) =>
        OpenDocAsync(rebinding, flushingPage, undoable);

    /// <summary>
    /// The content comes back as stored (a spreadsheet's is its sheet JSON, which the page shows
    /// as a grid). A database row holds no sub-notes; a row is a template when its database names
    /// it so.
    /// </summary>
    private (string, bool, EditBaseFfi?, bool, bool) LoadDoc(string id)
    {
        var loaded = _app.LoadDocumentForEdit(id);
        string db = null;
        try { db = _app.RowDatabaseId(id); } catch (QuanotroException.NotFound) { }
        bool row = !string.IsNullOrEmpty(db);
        return (loaded.contentJson, _app.DocAccess(id).canEdit, loaded.@base, !row, row && _app.DatabaseTemplate(db) == id);
    }

    // The content a seeding session starts from.
    private EditLoadFfi? LoadSeed(string id) => _app.LoadDocumentForEdit(id);

    private void LeaveDone(int gen) =>
        CoEditLog.Write($"clear {gen}: leave done" + (gen != _openGen ? " (superseded)" : ""));

    /// <summary>
    /// The view now exists, so what the session held while it opened is delivered, in order.
    /// </summary>
    private void OnLiveShown(CoEditSession session) => DeliverCoedit(session.Adopt(), session);

    // A fresh page re-bound to the live session is told the participants again.
    private void OnReboundShown(string id)
    {
        if (_liveSession?.DocId == id && _liveParticipants != null) Post(_liveParticipants);
    }

    private bool HasOwnSaveInFlight(string id) => HasUnsaved(id);

    private Task WaitOwnSaveAsync(string id) => Task.Run(() => WaitForSaves(TimeSpan.FromSeconds(10)));

    // The page names the sub-note itself once it is open.
    private DocMeta CreateSubnoteOf(string parentId) => _app.CreateSubnote(parentId, "");

    // A linked note whose body has not arrived on this device yet.
    private static bool IsNoteLinkPending(QuanotroApp app, string docId) => app.DocBodyPending(docId);

    /// <summary>
    /// The attachment's record and its file; null when the core knows no such attachment.
    /// </summary>
    private static (AttachmentRec asset, string path)? AssetOpen(QuanotroApp app, string id)
    {
        if (app.AttachmentIndex().FirstOrDefault(a => a.id == id) is not { } asset) return null;
        try { return (asset, app.AttachmentPath(id)); }
        catch (QuanotroException.NotFound) { return null; }
    }
}
