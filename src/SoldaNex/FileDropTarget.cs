using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Media;
using Microsoft.Win32;
using WpfColor = System.Windows.Media.Color;
using IOPath = System.IO.Path;

namespace SoldaNex;

/// <summary>A file dropped onto the note window, resolved at drop time to the
/// document it should land on. <see cref="IsFolder"/> says which of the two ids is
/// meaningful: a folder drop carries the folder, anything that lands inside a note
/// carries that note.</summary>
internal sealed record FileDropTarget
{
    public string? FolderId { get; private init; }
    public string? NoteId { get; private init; }
    public bool IsFolder { get; private init; }

    public static FileDropTarget Folder(string id) =>
        new() { FolderId = id, IsFolder = true };

    public static FileDropTarget NoteEnd(string docId) => new() { NoteId = docId };
}
