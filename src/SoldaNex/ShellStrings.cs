/*
 * Looks up localized UI text by key in a map loaded once from the app object, falls back to a
 * caller-supplied default, and fills in named placeholders.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace SoldaNex
{
    internal sealed class ShellStrings
    {
        private readonly Dictionary<string, string> _map;
        internal ShellStrings(uniffi.quanotro_ffi.QuanotroApp app)
        {
            // If loading throws, the map is left empty, so every lookup returns its fallback.
            try { _map = app.AllStrings(); }
            catch { _map = new Dictionary<string, string>(); }
        }
        internal ShellStrings() { _map = new Dictionary<string, string>(); }
        internal string Cancel => this["common.cancel", "취소"];
        internal string this[string key, string fallback,
                              params (string, string)[] args]
        {
            get
            {
                // A key that is present but holds an empty string also falls back.
                var v = _map.TryGetValue(key, out var s) && s.Length > 0 ? s : fallback;
                // Each pair replaces every "{name}" in turn; for example, fallback "{n} notes"
                // with ("n", "3") gives "3 notes".
                foreach (var (name, value) in args)
                    v = v.Replace("{" + name + "}", value);
                return v;
            }
        }
    }
}
