using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// A spreadsheet put in a note from the note page (PanelHost's createInlineSpreadsheet): the sidebar
/// tree reads it as a child of that note (ListNoteChildren, not a database) and the pickers and the
/// window's spreadsheet set find it among the spreadsheets.
/// </summary>
public sealed class InlineSheetTests : VaultFixture
{
    [Fact]
    public void InlineSheetIsAChildOfItsNoteAndASpreadsheet()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Projects", null);
        var note = app.CreateDocument(folder.id);
        var made = app.CreateInlineSpreadsheet(note.id, "Budget", "Sheet1");

        var child = Assert.Single(app.ListNoteChildren());
        Assert.Equal((note.id, made.doc.id, false), (child.parentId, child.doc.id, child.isDatabase));
        Assert.Equal(folder.id, child.doc.folderId);
        Assert.Contains(app.ListSpreadsheets(), d => d.id == made.doc.id);
        Assert.Contains(made.doc.id, app.ListSpreadsheetIds());
        // It shows under its note, not again among the folder's notes.
        Assert.Equal(note.id, Assert.Single(app.ListDocuments(folder.id)).id);
        Assert.Equal("ok", app.LoadSpreadsheetForEdit(made.doc.id).status);

        Assert.Throws<QuanotroException.NotFound>(() => app.CreateInlineSpreadsheet("no-such-note", "Budget", "Sheet1"));
    }
}
