using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Uniffi = uniffi.quanotro_ffi;

namespace SoldaNex
{
    /// <summary>
    /// Multi-vault host: several vaults stay open at once, each with its own session; switching
    /// vaults only changes which session the UI shows.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>Vault-info's Pro badge / confirm flow re-runner.</summary>
        private Action _viProGate;
        private Action _viReloadContents; // recounts the contents section
    }
}
