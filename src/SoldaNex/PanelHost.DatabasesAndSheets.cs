/*
 * Answers JSON messages from the embedded panel. Each handler reads its fields with tolerant
 * helpers, runs the core call off the UI thread, and replies with a result or ack keyed by the
 * message's requestId. Database writes go through AckCall, which acks and then raises
 * DatabaseChanged so sibling windows refresh; schema writes carry the schema this page last read
 * as their base. Spreadsheet tiles open an edit session on load, queue saves through CoreWrites,
 * and broadcast landed saves through SheetDocChanges so other sessions are invalidated.
 * PageGeneration is captured before each await and compared after it, so answers meant for a page
 * that has since been replaced are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using UTask = System.Threading.Tasks.Task;

namespace SoldaNex;

internal sealed partial class PanelHost
{
    /// <summary>
    /// Built from _app on first read and cached; after DropCachedStrings clears the cache, the next
    /// read builds a fresh instance.
    /// </summary>
    private ShellStrings Strings => _strings ??= new ShellStrings(_app);
    public void DropCachedStrings() => _strings = null;

    /// <summary>Fires after a created inline spreadsheet's core create;
    /// the host rewrites the parent's hidden block.</summary>
    public Action<DocMeta, string> InlineSpreadsheetCreated { get; set; }

    /// <summary>Resolves a doc id to its display path.</summary>
    public Func<string, string> DocPath { get; set; }

    /// <summary>Resolves a page to its parent id only when it is a sub-page.</summary>
    public Func<string, string> SubnoteParentOf { get; set; }

    /// <summary>Fires after a database write from this panel landed.</summary>
    public Action<string, string> DatabaseChanged { get; set; }

    /// <summary>
    /// Fires after one database call landed: the shell bumps every
    /// sibling document window that reads the same store.
    /// </summary>
    private void NotifyDatabaseChanged(string docId)
    {
        // A null or empty id means there is nothing to announce. Listener exceptions are swallowed
        // so a failing listener cannot turn a write that already landed into an error.
        if (string.IsNullOrEmpty(docId)) return;
        try { DatabaseChanged?.Invoke(docId, _databaseId); }
        catch { /* told, not relied on */ }
    }

    /// <summary>
    /// Before _ready is set this sends nothing; only a ready panel gets the message from here.
    /// </summary>
    public void ApplyDatabaseSupport()
    {
        if (_ready) PostDatabaseSupport();
    }

    /// <summary>
    /// Turns database support on in the renderer, with creation and row actions enabled and
    /// DefaultAuthor as the author.
    /// </summary>
    private void PostDatabaseSupport() => Post(
        JsonSerializer.Serialize(new { type = "setDatabaseSupport", enabled = true,
                                       author = DefaultAuthor,
                                       create = true, rowActions = true }));

    /// <summary>
    /// Returns false when requestId is missing or not a JSON number, and handlers then drop the
    /// message with no reply, since there is no id to answer. GetInt32 throws on a value such as
    /// 1.5 or one beyond int range.
    /// </summary>
    private static bool ReqId(JsonElement root, out int requestId)
    {
        requestId = 0;
        if (!root.TryGetProperty("requestId", out var r)
            || r.ValueKind != JsonValueKind.Number) return false;
        requestId = r.GetInt32();
        return true;
    }

    /// <summary>
    /// Gives null for a missing property and for a non-string value, so a number 5 under the name
    /// reads as null rather than "5".
    /// </summary>
    private static string Str(JsonElement root, string name)
    {
        if (!root.TryGetProperty(name, out var s)
            || s.ValueKind != JsonValueKind.String) return null;
        return s.GetString();
    }

    /// <summary>
    /// Non-string entries are skipped rather than failing the message: ["a", 3, "b"] gives { "a",
    /// "b" }. A missing or non-array property gives an empty array.
    /// </summary>
    private static string[] Ids(JsonElement root, string name)
    {
        if (!root.TryGetProperty(name, out var arr)
            || arr.ValueKind != JsonValueKind.Array) return Array.Empty<string>();
        return arr.EnumerateArray()
                  .Where(e => e.ValueKind == JsonValueKind.String)
                  .Select(e => e.GetString())
                  .ToArray();
    }

    /// <summary>
    /// The reply for plain writes; the renderer matches it to its request by requestId.
    /// </summary>
    private void Ack(int requestId, bool ok) => Post(
        JsonSerializer.Serialize(new { type = "databaseAck", requestId, ok }));

    /// <summary>Remembers the schema this page last saw per database; a new
    /// page generation starts from an empty table.</summary>
    private void RememberSchemaBase(string dbId, string schema)
    {
        // The table belongs to one PageGeneration. The first record after a page change drops
        // every entry from the earlier page, so a base from that page is never reused.
        if (_schemaBasePage != PageGeneration)
        {
            _schemaBase.Clear();
            _schemaBasePage = PageGeneration;
        }
        // A null schema means the read failed or found nothing, so the entry is removed and
        // SchemaBase later answers null rather than an older schema.
        if (schema == null)
        {
            _schemaBase.Remove(dbId);
            return;
        }
        _schemaBase[dbId] = schema;
    }

    private string SchemaBase(string dbId)
    {
        // Answers null for a table from an earlier generation even before it is cleared, because
        // clearing happens only on the next record.
        if (_schemaBasePage != PageGeneration
            || !_schemaBase.TryGetValue(dbId, out var schema)) return null;
        return schema;
    }

    /// <summary>Runs a write off the UI thread, acks its outcome and
    /// announces the change on success.</summary>
    private async UTask AckCall(int requestId, Action work, string changedDoc = null)
    {
        bool ok;
        // Any exception from work becomes ok = false, so exactly one ack goes out either way.
        try { await UTask.Run(work); ok = true; }
        catch { ok = false; }
        Ack(requestId, ok);
        // The change is announced after the ack and only on success; a null changedDoc is filtered
        // out by NotifyDatabaseChanged.
        if (ok) NotifyDatabaseChanged(changedDoc);
    }

    /// <summary>Database IPC: query requests (answered with a result) and
    /// writes (answered with an ack).</summary>
    private async UTask HandleDatabaseMessage(string type, JsonElement root)
    {
        // An unrecognised type matches no case and gets no reply.
        switch (type)
        {
            case "databaseGet": // { requestId, databaseId, viewId, limit? }
            {
                if (!ReqId(root, out int rid)) break;
                // A missing databaseId becomes "", which later skips the pending-write check.
                string dbId = Str(root, "databaseId") ?? "";
                string viewId = Str(root, "viewId");
                // Only a positive whole number that fits in uint is passed on. For example, 50
                // gives 50u, while 0, -3, 2.5 or an absent limit give null.
                uint? limit = root.TryGetProperty("limit", out var l)
                              && l.ValueKind == JsonValueKind.Number
                              && l.TryGetUInt32(out uint lu) && lu > 0 ? lu : null;
                // Captured before the first await so that a page switch during the read can be
                // detected.
                int page = PageGeneration;
                string json = null;
                string schema = null;
                // With N retry delays there are at most N + 1 tries; after the k-th failure the
                // loop waits DatabaseGetRetryDelaysMs[k] before trying again. With three delays,
                // the fourth failure gives up with json = null.
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        (json, schema) = await UTask.Run(() =>
                        {
                            // The schema is taken from the same payload, so the remembered base
                            // matches the rows the renderer gets.
                            var rows = _app.DatabaseGetLimited(dbId, viewId, limit);
                            return (rows, DatabaseSchemaMerge.SchemaOfPayload(rows));
                        });
                        break;
                    }
                    catch (QuanotroException.NotFound)
                    {
                        // schema also stays null here, so the remembered base for this database is
                        // removed.
                        json = null; // a deleted db → the renderer shows its empty page
                        break;
                    }
                    catch
                    {
                        // Retry a few times with short pauses before giving up.
                        if (attempt >= DatabaseGetRetryDelaysMs.Length)
                        {
                            json = null;
                            break;
                        }
                        await UTask.Delay(DatabaseGetRetryDelaysMs[attempt]);
                        // Returns without any reply if the host was disposed or the page changed
                        // during the pause.
                        if (_disposed || page != PageGeneration) return;
                    }
                }
                // The page that asked is gone, so no reply is posted and the base table is left
                // untouched.
                if (page != PageGeneration) return; // recovered shell: stranded
                // Also called on failure; a null schema clears the remembered base.
                RememberSchemaBase(dbId, schema);
                if (json == null && dbId.Length > 0)
                {
                    // When the core holds a pending write for this database,
                    // the answer is pending rather than null.
                    bool pending = false;
                    try { pending = await UTask.Run(() =>
                        _app.DocBodyPending(dbId)); }
                    catch { /* unreadable → the null path */ }
                    if (page != PageGeneration) return;
                    // Replaces the null answer so the renderer can tell a pending write from a
                    // missing database.
                    if (pending) json = "{\"pending\":true}";
                }
                // json is spliced in as raw text rather than serialized, so the core's JSON
                // arrives as an object, or as null when nothing was read.
                Post($"{{\"type\":\"databaseResult\",\"requestId\":{rid}," +
                     $"\"payload\":{json ?? "null"}}}");
                break;
            }
            case "databaseSetRowValue":
            {
                if (!ReqId(root, out int rid)) break;
                string rowId = Str(root, "rowId"), colId = Str(root, "colId");
                // A missing row or column id is refused at once, without a core call.
                if (rowId == null || colId == null) { Ack(rid, false); break; }
                // The value is passed on verbatim as raw JSON of any kind; an absent property
                // becomes JSON null.
                string valueJson = root.TryGetProperty("value", out var v)
                                   ? v.GetRawText() : "null";
                // The change is announced under the row id, not the database id.
                await AckCall(rid, () => _app.DatabaseSetRowValue(
                    rowId, colId, valueJson), rowId);
                break;
            }
            case "databaseCreateRow":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                // atTop puts the new row at the front of the order;
                // absent → the core's append default.
                bool atTop = root.TryGetProperty("atTop", out var t)
                             && t.ValueKind == JsonValueKind.True;
                DocMeta doc = null;
                // Exceptions leave doc null, which gives a plain false ack below.
                try { doc = await UTask.Run(() =>
                    atTop ? _app.DatabaseCreateRowAtTop(dbId, null, null) : _app.DatabaseCreateRow(dbId)); }
                catch { }
                if (doc != null)
                {
                    DocMeta made = doc;
                    // A successful ack also carries the new row's id so the renderer can address
                    // it.
                    Post(JsonSerializer.Serialize(new
                        { type = "databaseAck", requestId = rid, ok = true,
                          id = made.id }));
                    NotifyDatabaseChanged(dbId);
                }
                else Ack(rid, false);
                break;
            }
            case "databaseCreateTemplate":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                DocMeta doc = null;
                // Same shape as row creation: a failure leaves doc null and acks false; success
                // acks with the new id.
                try { doc = await UTask.Run(() =>
                    _app.DatabaseCreateTemplate(dbId)); }
                catch { }
                if (doc != null)
                {
                    DocMeta made = doc;
                    Post(JsonSerializer.Serialize(new
                        { type = "databaseAck", requestId = rid, ok = true,
                          id = made.id }));
                    NotifyDatabaseChanged(dbId);
                }
                else Ack(rid, false);
                break;
            }
            case "databaseDuplicateRow":
            {
                if (!ReqId(root, out int rid)) break;
                // The row id is read from the docId field; when it is missing, "" is still passed
                // to the core.
                string rowId = Str(root, "docId") ?? "";
                DocMeta doc = null;
                try { doc = await UTask.Run(() =>
                    _app.DatabaseDuplicateRow(rowId)); }
                catch { }
                if (doc != null)
                {
                    DocMeta made = doc;
                    Post(JsonSerializer.Serialize(new
                        { type = "databaseAck", requestId = rid, ok = true,
                          id = made.id }));
                    // The duplicate is announced under the new copy's id rather than the source
                    // row's.
                    NotifyDatabaseChanged(made.id);
                }
                else Ack(rid, false);
                break;
            }
            case "databaseDeleteRow":
            {
                if (!ReqId(root, out int rid)) break;
                string rowId = Str(root, "docId") ?? "";
                await AckCall(rid, () => _app.DeleteDocument(rowId), rowId);
                break;
            }
            case "databaseReorderRows":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                // A missing ids field gives an empty array, which is still sent to the core.
                string[] ids = Ids(root, "ids");
                await AckCall(rid, () => _app.DatabaseReorderRows(dbId, ids), dbId);
                break;
            }
            case "databaseAdoptNotes":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                // Empty strings are removed before the call.
                string[] ids = Ids(root, "docIds").Where(id => id.Length > 0).ToArray();
                // A failure fails this request only.
                bool adopted = await UTask.Run(() =>
                {
                    // The exception is caught inside the task, so the outcome comes back as a bool
                    // instead of a throw.
                    try { foreach (var doc in ids) _app.DatabaseAdoptNote(dbId, doc); return true; }
                    catch { return false; }
                });
                Ack(rid, adopted);
                if (!adopted) break;
                // On success, the database change is announced before NotesAdopted fires; both run
                // only after the ack.
                NotifyDatabaseChanged(dbId);
                try { NotesAdopted?.Invoke(dbId); }
                catch { /* told, not relied on */ }
                break;
            }
            case "databaseSetSchema":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string schemaJson = Str(root, "schemaJson");
                // A missing schemaJson is refused without a core call.
                if (schemaJson == null) { Ack(rid, false); break; }
                // Captured so the base is only updated for the same page that sent the write.
                int page = PageGeneration;
                // The schema as this panel last saw it is the write's base.
                string baseSchema = SchemaBase(dbId);
                string written = null;
                await AckCall(rid, () => { written = DatabaseSchemaMerge.Merge(baseSchema,
                    DatabaseSchemaMerge.SchemaOfPayload(_app.DatabaseGet(dbId, "")), schemaJson);
                    _app.DatabaseSetSchema(dbId, written); }, dbId);
                // The schema that was written becomes the next base, so a second edit chains on
                // the first. After a page switch, the new page's table is left alone.
                if (written != null && page == PageGeneration)
                    RememberSchemaBase(dbId, written);
                break;
            }
            case "databaseSaveView":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string viewJson = Str(root, "viewJson");
                // A missing viewJson is refused without a core call.
                if (viewJson == null) { Ack(rid, false); break; }
                await AckCall(rid, () => _app.DatabaseSaveView(dbId, viewJson), dbId);
                break;
            }
            case "databaseDeleteView":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string viewId = Str(root, "viewId");
                // A missing viewId is refused without a core call.
                if (viewId == null) { Ack(rid, false); break; }
                await AckCall(rid, () => _app.DatabaseDeleteView(dbId, viewId), dbId);
                break;
            }
            case "databaseReorderViews":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string[] ids = Ids(root, "ids");
                await AckCall(rid, () => _app.DatabaseReorderViews(dbId, ids), dbId);
                break;
            }
            case "databaseDeleteColumn":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string colId = Str(root, "colId");
                // A missing colId is refused without a core call.
                if (colId == null) { Ack(rid, false); break; }
                await AckCall(rid, () => _app.DatabaseDeleteColumn(dbId, colId), dbId);
                break;
            }
            case "databaseDeleteOption":
            {
                if (!ReqId(root, out int rid)) break;
                string dbId = Str(root, "databaseId") ?? "";
                string colId = Str(root, "colId"), optionId = Str(root, "optionId");
                // Both ids are required; either one missing gives a false ack.
                if (colId == null || optionId == null) { Ack(rid, false); break; }
                await AckCall(rid, () => _app.DatabaseDeleteOption(
                    dbId, colId, optionId), dbId);
                break;
            }
            case "renameDocument": // inline title rename: { requestId, docId, title }
            {
                if (!ReqId(root, out int rid)) break;
                string docId = Str(root, "docId");
                string title = Str(root, "title");
                if (docId == null || title == null) { Ack(rid, false); break; }
                // DocumentRenaming fires before the core call, so listeners hear it even when the
                // rename then fails.
                try { DocumentRenaming?.Invoke(docId, title); }
                catch { /* best effort UI hint only */ }
                bool ok;
                try { await UTask.Run(() => _app.RenameDocument(docId, title)); ok = true; }
                catch
                {
                    // A doc that closed under the field fails like any stale command.
                    ok = false;
                }
                Ack(rid, ok);
                // DocumentRenamed fires only after a successful core call, and after the ack has
                // been posted.
                if (ok) { try { DocumentRenamed?.Invoke(docId, title); } catch { } }
                break;
            }
            case "listDatabases": // { requestId } → databasesResult with id+title+icon
            {
                if (!ReqId(root, out int rid)) break;
                var list = new List<DocMeta>();
                // If the listing throws, the reply is still posted, with an empty list.
                try { await UTask.Run(() =>
                    list.AddRange(_app.ListDatabaseIds().Select(id => _app.DocumentMeta(id)).OfType<DocMeta>())); }
                catch { list.Clear(); }
                Post(JsonSerializer.Serialize(new
                {
                    type = "databasesResult", requestId = rid,
                    databases = list.Select(m => new { id = m.id, title = m.title, icon = m.icon, path = PathOf(m.id) })
                }));
                break;
            }
            case "createDatabase": // { requestId } — a blank table in the host's folder
            {
                if (!ReqId(root, out int rid)) break;
                // Captured before the await, so the database is created under the page and folder
                // that were current when the request arrived.
                string hostId = _docId, folder = _folderId;
                DocMeta doc = null;
                // The default title comes from the host's localized strings.
                string name = Strings["database.default_title", "새 데이터베이스"];
                try { doc = await UTask.Run(() =>
                    _app.CreateDatabase(folder, name)); }
                catch { doc = null; }
                // A result is always posted; id is null when creation failed.
                Post(JsonSerializer.Serialize(new
                    { type = "createDatabaseResult", requestId = rid, id = doc?.id }));
                if (doc != null)
                {
                    DocMeta made = doc;
                    // DatabaseCreated fires only after the result has been posted, and only for a
                    // created database.
                    try { DatabaseCreated?.Invoke(made.id); }
                    catch { /* told, not relied on */ }
                }
                break;
            }
        }
    }

    // ── the inline spreadsheet tile ──────────────────────────────────────

    private void PostSpreadsheetSupport()
    {
        // Idempotent: the renderer re-announces spreadsheet support on
        // every boot — hooking again would double every remote Post.
        if (!_sheetChangesHooked)
        {
            _sheetChangesHooked = true;
            SheetDocChanges.Saved += OnSheetSaved;
        }
        // Editing is enabled, and generation is always 1.
        Post(JsonSerializer.Serialize(new { type = "setSpreadsheetSupport",
                                            enabled = true, generation = 1,
                                            edit = true }));
    }

    /// Teardown half of <see cref="PostSpreadsheetSupport"/>'s idempotency:
    /// only a hooked host removes the handler.
    private void UnhookSheetChanges()
    {
        if (!_sheetChangesHooked) return;
        _sheetChangesHooked = false;
        SheetDocChanges.Saved -= OnSheetSaved;
    }

    /// <summary>A renderer message this host owns; false passes the message
    /// to the next handler.</summary>
    private async System.Threading.Tasks.Task<bool> HandleSheetMessage(string type, JsonElement root)
    {
        // Returns true for every type listed here, even when a message is dropped for missing
        // fields; false only for an unlisted type.
        switch (type)
        {
            case "spreadsheetLoad": // { requestId, docId }
            {
                if (!ReqId(root, out int rid)) break;
                string docId = Str(root, "docId");
                // A missing docId gets no reply.
                if (docId == null) break;
                int page = PageGeneration;
                JsonObject reply;
                try
                {
                    // The load runs on the same worker that serializes saves, so it is queued in
                    // order with them.
                    reply = await CoreWrites.RunAsync(() =>
                        SpreadsheetLoadReply(_app, _sheetSessions, rid, docId));
                }
                catch
                {
                    reply = new JsonObject
                    {
                        ["type"] = "spreadsheetLoadResult",
                        ["requestId"] = rid, ["docId"] = docId,
                        ["canEdit"] = false, // never ship editable on a failure
                        ["status"] = "error"
                    };
                }
                // Still reports the message as handled so no other handler answers it for the old
                // page.
                if (page != PageGeneration) return true;
                Post(reply.ToJsonString());
                break;
            }
            case "spreadsheetSave": // { requestId, docId, sessionId, content, base }
            {
                if (!ReqId(root, out int rid)) break;
                string docId = Str(root, "docId"), sessionId = Str(root, "sessionId");
                if (docId == null || sessionId == null) break;
                // content must be a JSON object; an array, string or missing content drops the
                // save with no reply.
                if (!root.TryGetProperty("content", out var content)
                    || content.ValueKind != JsonValueKind.Object) break;
                // Stamp this host's own edit time.
                _lastLocalEditAt = DateTime.UtcNow;
                // Used only when the session has no acked base of its own; "" when absent.
                string fallbackBase = Str(root, "base") ?? "";
                EnqueueSheetSave(rid, docId, sessionId, content.GetRawText(), fallbackBase);
                break;
            }
            case "spreadsheetRelease": // { sessionId } — fire-and-forget
            {
                string sessionId = Str(root, "sessionId");
                // No reply is sent; a missing sessionId is ignored.
                if (sessionId != null) _sheetSessions.Release(sessionId);
                break;
            }
            case "createInlineSpreadsheet": // { requestId, hostDocId } — the host
                                            // must be THIS page
            {
                if (!ReqId(root, out int rid)) break;
                // A local function so the early refusal and a failed create post the same failure
                // shape.
                object Failure() => new
                {
                    type = "createInlineSpreadsheetResult",
                    requestId = rid, ok = false, error = "create_failed"
                };
                string hostDocId = Str(root, "hostDocId") ?? "";
                int page = PageGeneration;
                string parent = _docId;
                // Only the page this host is showing may parent the sheet. A null _docId or any
                // other id fails at once, without a core call.
                if (parent == null || parent != hostDocId)
                {
                    Post(JsonSerializer.Serialize(Failure()));
                    break;
                }
                // The default titles come from the host's localized strings.
                string name = Strings["spreadsheet.default_title", "새 스프레드시트"];
                string sheetName = Strings["spreadsheet.default_sheet", "시트1"];
                InlineSpreadsheetFfi made = null;
                try
                {
                    made = await CoreWrites.RunAsync(() =>
                        _app.CreateInlineSpreadsheet(parent, name, sheetName));
                }
                catch { made = null; }
                // A page switch while the writer ran strands the waiter.
                if (page != PageGeneration) break;
                bool ok = made != null;
                // The cast to object gives the two anonymous shapes one type for the conditional.
                Post(JsonSerializer.Serialize(ok
                    ? (object)new
                    {
                        type = "createInlineSpreadsheetResult", requestId = rid,
                        parentId = parent, docId = made.doc.id,
                        title = made.doc.title, sheetId = made.sheetId
                    }
                    : Failure()));
                if (ok)
                {
                    // The App seam rewrites the parent's hidden block.
                    try { InlineSpreadsheetCreated?.Invoke(made.doc, parent); }
                    catch { /* told, not relied on */ }
                }
                break;
            }
            case "listSpreadsheets": // { requestId } — known sheets, never the
                                     // current host itself
            {
                if (!ReqId(root, out int rid)) break;
                // Captured before the await, so the page shown when the request arrived is the one
                // excluded.
                string open = _docId;
                int page = PageGeneration;
                DocMeta[] all;
                try { all = await UTask.Run(() => _app.ListSpreadsheets()); }
                catch { all = Array.Empty<DocMeta>(); }
                if (page != PageGeneration) break;
                // The page showing the picker is left out; parent is null for sheets that are not
                // sub-pages.
                var rows = all.Where(m => m.id != open).Select(m => new
                {
                    id = m.id, title = m.title, icon = m.icon,
                    parent = ParentOf(m.id), path = PathOf(m.id)
                }).ToList();
                Post(JsonSerializer.Serialize(new
                {
                    type = "spreadsheetsResult", requestId = rid, docs = rows
                }));
                break;
            }
            case "spreadsheetReplaceApplied": // { requestId, docId, update }
            case "spreadsheetActiveSheetResult": // { requestId, docId }
            {
                // A message whose requestId has no pending waiter is ignored.
                if (!ReqId(root, out int rid)
                    || !_sheetIoWaiters.TryGetValue(rid, out var waiter)) break;
                // The waiter is kept when the type or docId does not match, so a mismatched reply
                // cannot complete it.
                if (waiter.Kind != type || Str(root, "docId") != waiter.DocId) break;
                _sheetIoWaiters.Remove(rid);
                // Clone makes the element independent of the JsonDocument it came from, which may
                // be released after this handler returns.
                waiter.Done.TrySetResult(root.Clone());
                break;
            }
            // false lets the next handler try the message.
            default:
                return false;
        }
        return true;
    }

    private string PathOf(string id)
    {
        // A missing or throwing DocPath callback gives "".
        try { return DocPath?.Invoke(id) ?? ""; }
        catch { return ""; }
    }

    private string ParentOf(string id)
    {
        // null for a page that is not a sub-page, when no callback is set, or when the callback
        // throws.
        try { return SubnoteParentOf?.Invoke(id); }
        catch { return null; }
    }

    /// <summary>spreadsheetLoad's reply: the core's load, with an edit
    /// session opened over it.</summary>
    private static JsonObject SpreadsheetLoadReply(
        QuanotroApp app, SheetSessions sessions, int requestId, string docId)
    {
        // canEdit starts false, so every early return below is read-only.
        var reply = new JsonObject
        {
            ["type"] = "spreadsheetLoadResult",
            ["requestId"] = requestId, ["docId"] = docId,
            ["canEdit"] = false // a failure never leaves edits on
        };
        SheetLoadFfi result;
        try { result = app.LoadSpreadsheetForEdit(docId); }
        catch
        {
            reply["status"] = "error";
            return reply;
        }
        reply["canEdit"] = result.canEdit;
        // reason is copied whenever the core sets it, on success as well.
        if (result.reason is { } reason) reply["reason"] = reason;
        if (result.status != "ok")
        {
            // "unavailable" with reason "pending" is reported as "pending"; any other status goes
            // through as it is. For example, unavailable plus locked stays "unavailable".
            reply["status"] = result.status == "unavailable"
                && result.reason == "pending" ? "pending" : result.status;
            return reply;
        }
        // An ok status without both content and a base is reported as an error.
        if (result.contentJson is not { } contentJson || result.@base is not { } loadedBase)
        {
            // Success without a payload is reported as an error.
            reply["status"] = "error";
            return reply;
        }
        // Each load gets a new random session, so two loads of the same document hold separate
        // sessions.
        string sessionId = Guid.NewGuid().ToString();
        // The session starts at the loaded base; later saves chain from it.
        sessions.Open(sessionId, docId, loadedBase, result.canEdit);
        reply["status"] = "ok";
        reply["sessionId"] = sessionId;
        reply["content"] = contentJson;
        // Only the base's token goes to the renderer.
        reply["base"] = loadedBase.token;
        return reply;
    }

    /// <summary>One tile save, serialized through the shared core-write
    /// worker: the session advances on success; a refusal clears the
    /// session's failure record, any other failure keeps the bytes for
    /// recovery.</summary>
    private void EnqueueSheetSave(
        int requestId, string docId, string sessionId, string json, string fallbackBase)
    {
        // Captured now so the queued work uses these values even if the fields change before it
        // runs.
        var app = _app;
        var sessions = _sheetSessions;
        int gen = PageGeneration, rev = _openRev;
        // Marked before queueing, so the session is already saving while the work waits.
        sessions.BeginSave(sessionId);
        CoreWrites.RunAsync(() =>
        {
            // The base the session last acked, else the renderer's claim.
            string chainBase = sessions.Base(sessionId) ?? fallbackBase;
            var reply = new JsonObject
            {
                ["type"] = "spreadsheetSaveResult", ["requestId"] = requestId,
                ["docId"] = docId, ["sessionId"] = sessionId
            };
            Exception failed = null;
            bool landed = false;
            try
            {
                var saved = app.SaveSpreadsheetEdit(docId, json, chainBase);
                // The session advances to the new base before its failure record is cleared.
                sessions.EndSave(sessionId, saved.@base);
                // The shown document's base follows too, so this host's reload checks see no change.
                SetBase(rev, docId, saved.@base);
                SheetSessions.SetFailed(sessionId, null);
                landed = true;
                reply["ok"] = true;
                reply["base"] = saved.@base.token;
                reply["merged"] = saved.merged;
                reply["conflicts"] = (int)saved.conflicts;
            }
            catch (Exception ex)
            {
                // The session keeps the base it had.
                sessions.EndSave(sessionId, null);
                // A refusal or Locked clears the failure record and leaves failed null, so no save
                // notice is raised for it.
                if (SheetSessions.IsRefusal(ex) || ex is QuanotroException.Locked)
                {
                    SheetSessions.SetFailed(sessionId, null);
                }
                else
                {
                    // Keep the bytes for recovery.
                    SheetSessions.SetFailed(sessionId,
                        new SheetSessions.Failed(app, docId, json, chainBase, sessions));
                    failed = ex;
                }
                reply["ok"] = false;
                reply["merged"] = false;
                reply["conflicts"] = 0;
                // The renderer gets an error key, not the exception's text.
                reply["error"] = SheetSessions.ErrorKey(ex);
            }
            // Serialized on the worker so the UI-thread callback only posts a string.
            string answer = reply.ToJsonString();
            try
            {
                // Marshals back to the view's dispatcher, where PageGeneration and Post are used.
                View.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // The save notice goes to the shell before the answer.
                    if (failed != null) RaiseSave(docId, failed);
                    else if (landed) RaiseSave(docId, null);
                    // The shell notice is raised whatever the page, but the answer goes only to
                    // the page that sent the save.
                    if (gen == PageGeneration) Post(answer);
                    // Every other open snapshot of this sheet learns of the
                    // save; the saving session itself is excluded.
                    if (landed) SheetDocChanges.Raise(docId, sessionId);
                }));
            }
            catch { /* view gone: this window's tile died with it */ }
        });
    }

    /// <summary>Tells this panel's other sessions of a document about a
    /// save, and reloads the shown document after another host's save.</summary>
    private void OnSheetSaved(string docId, string sessionId)
    {
        // A disposed or not-yet-ready host ignores the event.
        if (_disposed || !_ready) return;
        // Every other session of this document on this panel gets an invalidation naming that
        // session.
        foreach (string target in _sheetSessions.InvalidateOthers(docId, sessionId))
            Post(JsonSerializer.Serialize(new
                { type = "spreadsheetInvalidated", docId, sessionId = target }));
        // Reloads only when the event carries a session id and the saved document is the one this
        // host is showing.
        if (sessionId != null && _docId == docId)
            ReloadIfRemotelyChangedAsync();
    }
}
