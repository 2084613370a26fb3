/*
 * Asks _app for its conflicted documents on a worker thread and turns them into a set of ids. When
 * that set differs from _conflictedDocIds, it stores the set and rebuilds the tree rows; a failure
 * leaves the old set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Win32;
using uniffi.quanotro_ffi;


namespace SoldaNex
{
    public partial class MainWindow
    {

        // Off the UI thread: a lightweight standalone recheck of the conflicted
        // set; a request during an in-flight scan is covered by the running one.
        async void RecheckConflictedDocs()
        {
            // While the flag is set, further calls return at once, so they are dropped rather than
            // queued.
            if (_conflictRecheckRunning || TearingDown) return;
            _conflictRecheckRunning = true;
            var app = _app;
            try
            {
                var set = await Task.Run(() =>
                {
                    try { return app.ListConflictedDocs().Select(d => d.id).ToHashSet(); }
                    catch { return null; }
                });
                // A result from an app that is no longer _app is thrown away, and an unchanged set
                // skips the rebuild.
                if (set != null && ReferenceEquals(app, _app) && !set.SetEquals(_conflictedDocIds))
                {
                    _conflictedDocIds = set;
                    RebuildTreeRows();
                }
            }
            catch { }
            finally { _conflictRecheckRunning = false; }
        }
    }
}
