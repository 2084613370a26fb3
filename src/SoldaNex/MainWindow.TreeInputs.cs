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
    }
}
