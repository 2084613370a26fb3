/*
 * Provides shared building blocks for the settings tabs: factories for small buttons and muted
 * text lines, and helpers that commit typed numbers from text boxes into settings storage. Each
 * commit runs the box through Typed with a range, then either restores the stored value into the
 * box or writes the rounded value back. Sync host limits come from ProApp, with fixed defaults
 * when it is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex
{
    internal partial class SettingsWindow : Window
    {
        private static readonly Brush AiMuted = new SolidColorBrush(Color.FromRgb(153, 153, 153));
        private static readonly Brush AiError = new SolidColorBrush(Color.FromRgb(192, 57, 43));
        private static readonly uint[] RetentionChoices = { 7u, 14u, 30u };
        /// <summary>
        /// Pairs of language code and display name; the first entry, "auto", has an empty display
        /// name.
        /// </summary>
        private static readonly (string, string)[] SttLanguages =
        {
            ("auto", ""),
            ("ko", "한국어"),
            ("en", "English"),
            ("ja", "日本語"),
            ("zh", "中文"),
            ("es", "Español"),
            ("fr", "Français"),
            ("de", "Deutsch"),
            ("ru", "Русский"),
            ("pt", "Português"),
            ("it", "Italiano"),
            ("vi", "Tiếng Việt"),
            ("th", "ไทย"),
            ("id", "Bahasa Indonesia"),
        };
        private static readonly Brush ProMuted = new SolidColorBrush(Color.FromRgb(153, 153, 153));
        private static readonly Brush ProError = new SolidColorBrush(Color.FromRgb(192, 57, 43));
        private static readonly Brush BackupWarn = new SolidColorBrush(Color.FromRgb(200, 125, 42));

        /// <summary>A flat button used across the settings tabs.</summary>
        internal static System.Windows.Controls.Button ActionButton(string text)
        {
            System.Windows.Controls.Button button = new();
            button.Content = text;
            button.Padding = new Thickness(10, 3, 10, 3);
            button.HorizontalAlignment = HorizontalAlignment.Left;
            button.Margin = new Thickness(0, 4, 0, 0);
            return button;
        }

        /// <summary>Small muted wrapping text line.</summary>
        internal static TextBlock Hint(string text, Brush? brush = null)
            => new()
            {
                Text = text,
                FontSize = 11,
                Foreground = brush ?? ProMuted,
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(0, 0, 0, 6),
            };

        /// <summary>Small muted text line with right spacing, without wrapping.</summary>
        internal static TextBlock Note(string text)
            => new()
            {
                Text = text,
                FontSize = 11,
                Foreground = ProMuted,
                Margin = new Thickness(0, 0, 20, 6),
            };
        /// <summary>
        /// Runs the delegate and turns any exception into an empty string, so callers cannot tell a
        /// failure from a genuinely empty result.
        /// </summary>
        internal static string SafeText(Func<string> f)
        {
            try
            {
                return f();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>One manual-sync vault row binding.</summary>
        private sealed class SyncRowState
        {
            /// <summary>
            /// Ties one vault row to the role and LAN/WAN choices made for it; WanBox stays null
            /// until a checkbox is assigned.
            /// </summary>
            public required MainWindow.SyncVaultRow Row;
            public string Role = "";
            public bool Lan;
            public bool Wan;
            public CheckBox? WanBox;
        }

        /// <summary>
        /// Unlike ActionButton, this has tighter padding, a left margin and vertical centring, so
        /// it can sit beside other controls on one line.
        /// </summary>
        internal static Button InlineButton(string text)
        {
            System.Windows.Controls.Button button = new();
            button.Content = text;
            button.Padding = new Thickness(8, 1, 8, 1);
            button.Margin = new Thickness(8, 0, 0, 0);
            button.VerticalAlignment = VerticalAlignment.Center;
            return button;
        }

        /// <summary>
        /// Falls back to 2 sessions when ProApp is null.
        /// </summary>
        private int SyncHostMaxSessions()
        {
            QuanotroApp? app = ProApp;
            return app == null ? 2 : app.SyncHostMaxSessions();
        }
        /// <summary>
        /// Falls back to port 63820 when ProApp is null.
        /// </summary>
        private ushort SyncHostPort()
        {
            QuanotroApp? app = ProApp;
            return app == null ? (ushort)63820 : app.SyncHostPort();
        }

        private void CommitNumber(TextBox box, string key, double min, double max, double dflt)
        {
            // Typed checks the text against min..max and yields no value when the text cannot be
            // used.
            double? v = Typed(box, min, max);
            if (!v.HasValue)
            { // invalid or blank: restore the stored value
                // Nothing is written here; the box shows the stored number, or dflt when the key
                // has none.
                box.Text = Px(_settings.GetNum(key, dflt)); return;
            }
            box.Text = Px(v.Value);
            // The box shows Px of the unrounded value, while storage receives Round of it.
            _settings.Set(key, System.Text.Json.Nodes.JsonValue.Create(Round(v.Value)));
        }

        /// <summary>Commits a percentage between 0 and 50; invalid input restores
        /// the stored value (default 20).</summary>
        private void CommitPercent(TextBox box, string key)
        {
            // Same flow as CommitNumber, fixed to the 0–50 range with a default of 20.
            double? pct = Typed(box, 0.0, 50.0);
            if (!pct.HasValue)
            {
                box.Text = Px((_settings.GetNum(key, 20.0)));
                return;
            }
            box.Text = Px(pct.Value);
            _settings.Set(key, System.Text.Json.Nodes.JsonValue.Create(Round(pct.Value)));
        }
    }
}
