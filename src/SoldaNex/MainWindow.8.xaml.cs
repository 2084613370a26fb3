/*
 * Declares the window's immutable value records, so one set of tree settings or one build's data
 * can be passed around as a single object.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.Json;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NAudio.Wave;
using NAudio.Dsp;
using uniffi.quanotro_ffi;

namespace SoldaNex
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Record equality compares OpenDocIds by reference, so two inputs with identical contents
        /// in different list instances are not equal.
        /// </summary>
        private sealed record TreeInputs(
            string HomeSectionName,
            string DailyFolderName,
            bool ShowTags,
            string TagsSort,
            uint TagsLimit,
            IReadOnlyList<string> OpenDocIds,
            bool BrowseShown,
            string BrowseFolderId);

        /// <summary>
        /// All members are positional and required except SpreadsheetIds, which defaults to null,
        /// so any code reading it must handle null. The collections are mutable and compare by
        /// reference in equality.
        /// </summary>
        private sealed record TreeSnapshot(
            List<FolderMeta> Folders,
            List<string> ListedBlockIds,
            List<Favorite> Favorites,
            List<DocMeta> AllNotes,
            HashSet<string> DatabaseIds,
            Dictionary<string, string> RowDatabaseIds,
            NoteChildFfi[] Children,
            HashSet<string> ConflictedDocIds,
            Dictionary<string, string> FolderAccess,
            List<TagRec> Tags,
            bool ManifestFoldBlocked,
            Dictionary<string, DocMeta> OpenHiddenMeta,
            string BrowseFolderId,
            FileMeta[] BrowseFiles,
            HashSet<string>? SpreadsheetIds = null);

        /// <summary>One breadcrumb: a glyph or file-type logo, a name, what it opens.</summary>
        private readonly record struct PathCrumb(string Glyph, string Name, Action Open, string Icon = "");
    }
}
