/*
 * Builds tab descriptors for task docs, HTML attachments and singleton pages, and maps page kinds
 * to and from lowercase strings. Page ids are "page:" plus that string, HTML ids are "html:" plus
 * the attachment id, and doc tabs reuse the doc's own id.
 */
namespace SoldaNex;

/// <summary>One tab: a document (task node) or a singleton page.</summary>
internal sealed class TabItem
{
    public required string Id
    {
        get;
        init;
    }

    public required TabKind Kind
    {
        get;
        init;
    }

    /// <summary>Task-doc tabs only.</summary>
    public uniffi.quanotro_ffi.DocMeta? Doc { get; set; }

    /// <summary>Scopes the page to a folder; null = all.</summary>
    public string? FolderId { get; set; }

    /// <summary>HTML-file tabs only: the attachment shown, and its file name.</summary>
    public string AttachmentId { get; set; } = "";
    public string FileName { get; set; } = "";

    public static TabItem ForHtmlFile(string attachmentId, string name) => new()
    {
        Id = "html:" + attachmentId,
        Kind = TabKind.HtmlFile,
        AttachmentId = attachmentId,
        FileName = name,
    };

    public static TabItem ForDoc(uniffi.quanotro_ffi.DocMeta meta) => new()
    {
        Id = meta.id,
        Kind = TabKind.Doc,
        Doc = meta,
    };

    /// <summary>
    /// FolderId stays out of the id, so Browse scoped to two different folders gets the same id,
    /// "page:browse".
    /// </summary>
    public static TabItem ForPage(TabKind kind, string? folderId = null) => new()
    {
        Id = PageId(kind),
        Kind = kind,
        FolderId = folderId,
    };

    public static string PageId(TabKind kind) => "page:" + KindStr(kind);

    /// <summary>
    /// Kinds without a case, such as Doc and HtmlFile, fall through to "doc", which ParseKind reads
    /// back as Doc.
    /// </summary>
    public static string KindStr(TabKind kind) => kind switch
    {
        TabKind.Browse => "browse",
        TabKind.Trash => "trash",
        TabKind.Graph => "graph",
        TabKind.Dashboard => "dashboard",
        TabKind.Calendar => "calendar",
        TabKind.Todo => "todo",
        TabKind.Attachments => "attachments",
        TabKind.Tags => "tags",
        TabKind.VaultInfo => "vaultInfo",
        _ => "doc",
    };

    /// <summary>
    /// Matching is exact and case-sensitive, so "vaultinfo" yields null, as does any unknown
    /// string.
    /// </summary>
    public static TabKind? ParseKind(string s) => s switch
    {
        "doc" => TabKind.Doc,
        "browse" => TabKind.Browse,
        "trash" => TabKind.Trash,
        "graph" => TabKind.Graph,
        "dashboard" => TabKind.Dashboard,
        "calendar" => TabKind.Calendar,
        "todo" => TabKind.Todo,
        "attachments" => TabKind.Attachments,
        "tags" => TabKind.Tags,
        "vaultInfo" => TabKind.VaultInfo,
        _ => null,
    };
}
