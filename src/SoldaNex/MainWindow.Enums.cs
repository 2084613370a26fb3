/*
 * Nested enums of the partial MainWindow; the internal ones are visible across the assembly, the
 * private ones only inside MainWindow. No member sets an explicit value, so numbering starts at
 * zero in declaration order.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.Web.WebView2.Core;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using uniffi.quanotro_ffi;
using TimersTimer = System.Timers.Timer;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>
    /// Running is zero, so an unassigned AiRunState reads as Running.
    /// </summary>
    internal enum AiRunState
    {
        Running,
        Done,
        Failed
    }

    internal enum CreateMode
    {
        Full,
        Simple,
        Account
    }

    /// <summary>
    /// None is zero and thus the default of an unset FolderDrop.
    /// </summary>
    private enum FolderDrop
    {
        None,
        Into,
        Promote
    }

    private enum JoinPhase
    {
        Form,
        Requesting,
        Granted,
        Idle = Form
    }

    private enum RestorePhase
    {
        SignIn,
        List,
        Empty,
        Login = SignIn
    }

    private enum RestoreRowState
    {
        Present,
        Available,
        Pending
    }

    /// <summary>
    /// Welcome is zero and thus the default; inserting a member above others renumbers them.
    /// </summary>
    internal enum StartRoute
    {
        Welcome,
        Local,
        Create,
        Open,
        Join,
        Restore,
        Unlock = Open
    }
}
