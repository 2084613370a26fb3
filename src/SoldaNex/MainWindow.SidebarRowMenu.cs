/*
 * Connects one sidebar row's context menu to MainWindow actions: each handler forwards row.Id, the
 * row or row.Title to an owner method. The import variants ending in AtRoot pass null instead of a
 * row id. The s, owner, menu and row fields must be set before any handler runs.
 */
using System.Windows;
using System.Windows.Controls;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private sealed class SidebarRowMenu
    {
        public ShellStrings s;
        public MainWindow owner;
        public ContextMenu menu;
        public SidebarRow row;

        /// <summary>
        /// The enabled state of the up and down items is read from CanMoveBlockBy once, when the
        /// items are added, and it is not rechecked here.
        /// </summary>
        internal void AddMoveItems(string blockId)
        {
            var up = MakeMenuItem(s["sidebar.move_up", "위로 이동"], () => owner.MoveBlockBy(blockId, -1));
            up.IsEnabled = owner.CanMoveBlockBy(blockId, -1);
            var down = MakeMenuItem(s["sidebar.move_down", "아래로 이동"], () => owner.MoveBlockBy(blockId, 1));
            down.IsEnabled = owner.CanMoveBlockBy(blockId, 1);
            menu.Items.Add(up);
            menu.Items.Add(down);
        }

        internal void ShowFiles() => owner.ShowFiles(row.Id, false);
        internal void Rename() => owner.RenameRow(row);
        internal void CreateFolder() => owner.CreateFolder(row.Id);
        internal void CreateNote() => owner.CreateNote(row.Id);
        internal void CreateDatabase() => owner.CreateDatabaseCommand(row.Id);
        internal void CreateSpreadsheet() => owner.CreateSpreadsheetCommand(row.Id, null);
        internal void ImportSpreadsheet() => owner.ImportSpreadsheetInto(row.Id, null);
        internal void Import() => owner.ImportInto(row.Id);
        internal void ImportFolder() => owner.ImportFolderInto(row.Id);
        internal void ImportNotion() => owner.ImportNotionInto(row.Id);
        internal void Move() => owner.MoveRow(row);
        internal void ToggleFolderFavorite() => owner.ToggleFavorite("folder", row.Id, row.Title);
        internal void ImportAtRoot() => owner.ImportInto(null);
        internal void ImportFolderAtRoot() => owner.ImportFolderInto(null);
        internal void ImportNotionAtRoot() => owner.ImportNotionInto(null);
        internal void OpenFavorite() => owner.OpenFavorite(row);
        /// <summary>
        /// A row with no FavKind is treated as a "note" favorite.
        /// </summary>
        internal void ToggleRowFavorite() => owner.ToggleFavorite(row.FavKind ?? "note", row.Id, row.Title);

        internal void OpenNote(bool option)
        {
            // Opens the note only when ResolveDocMeta finds its metadata; otherwise nothing
            // happens.
            DocMeta? meta = owner.ResolveDocMeta(row.Id);
            if (meta != null) owner.OpenNote(meta, option);
        }

        internal void Duplicate() => owner.DuplicateNote(row.Id, null);
        internal void ToggleNoteFavorite() => owner.ToggleFavorite("note", row.Id, row.Title);
        internal void Delete() => owner.DeleteRow(row);

        /// <summary>
        /// topLevel chooses section deletion over ordinary folder deletion.
        /// </summary>
        internal void DeleteFolder(bool topLevel)
        {
            if (topLevel) owner.DeleteSectionRow(row);
            else owner.DeleteFolderRow(row);
        }
    }
}
