/*
 * Stores named themes as folders under a themes directory inside the config directory, each
 * holding four CSS files that map to the ThemeCssBlocks fields. Reads return null on any failure.
 * Save, Create and Delete refuse the name default and names failing IsValidName by throwing
 * ThemeStoreException, whose Localized pair gives the message key and fallback text to show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace SoldaNex;

/// <summary>
/// %CONFIGDIR%/themes/&lt;이름&gt;/{global,sidebar,note,folder}.css. 항상 default 1개 내장,
/// 나머지는 폴더 추가/삭제 = 복사/삭제. default는 읽기 전용(수정하면 새 이름으로 저장).
/// </summary>
internal sealed class ThemeStore
{
    private readonly string _themesDir;

    public ThemeStore(string configDir)
    {
        _themesDir = Path.Combine(configDir, "themes");
    }

    /// <summary>영문/숫자/공백/-/_만 허용.</summary>
    public static bool IsValidName(string name) =>
        !string.IsNullOrEmpty(name) && name.All(c => (c < 128 && char.IsLetterOrDigit(c)) || c == ' ' || c == '-' || c == '_');

    public List<string> ListThemes()
    {
        var names = new List<string>();
        try
        {
            if (Directory.Exists(_themesDir))
            {
                // Any folder under themes counts as a theme, whether or not its CSS files exist.
                names = Directory.GetDirectories(_themesDir)
                    .Select(Path.GetFileName).Where(n => !string.IsNullOrEmpty(n)).Select(n => n!).ToList();
            }
        }
        catch { }
        // default is removed and then inserted at the front, so it appears exactly once and first,
        // even when no default folder exists or the directory could not be read.
        names.RemoveAll(n => n == "default");
        // Sorting ignores case, so "beta" and "Alpha" list as Alpha, beta.
        names.Sort(StringComparer.OrdinalIgnoreCase);
        names.Insert(0, "default");
        return names;
    }

    private string Dir(string name) => Path.Combine(_themesDir, name);

    /// <summary>global.css + "\n" + note.css (에디터 주입용).</summary>
    public string? EditorCss(string name)
    {
        // Invalid names are rejected before a path is built; the allowed characters exclude path
        // separators and dots.
        if (!IsValidName(name)) return null;
        string d = Dir(name);
        try
        {
            string g = File.ReadAllText(Path.Combine(d, "global.css"));
            string n = File.ReadAllText(Path.Combine(d, "note.css"));
            // The two files are joined with a newline between them; if either is missing or
            // unreadable, null is returned.
            return g + "\n" + n;
        }
        catch { return null; }
    }

    public ThemeCssBlocks? ReadBlocks(string name)
    {
        if (!IsValidName(name)) return null;
        string d = Dir(name);
        try
        {
            // All four files must be readable; a single failure makes the whole read null.
            return new ThemeCssBlocks(
                File.ReadAllText(Path.Combine(d, "global.css")),
                File.ReadAllText(Path.Combine(d, "sidebar.css")),
                File.ReadAllText(Path.Combine(d, "note.css")),
                File.ReadAllText(Path.Combine(d, "folder.css")));
        }
        catch { return null; }
    }

    public void Save(string name, ThemeCssBlocks blocks)
    {
        // The default check comes first, so default reports DefaultReadOnly rather than a name
        // error.
        if (name == "default") throw new ThemeStoreException(ThemeError.DefaultReadOnly);
        if (!IsValidName(name)) throw new ThemeStoreException(ThemeError.InvalidName);
        // Overwrites existing files and creates the theme folder if it does not exist yet.
        WriteBlocks(name, blocks);
    }

    /// <summary>존재하면 실패.</summary>
    public void Create(string name, ThemeCssBlocks blocks)
    {
        if (name == "default") throw new ThemeStoreException(ThemeError.DefaultReadOnly);
        if (!IsValidName(name)) throw new ThemeStoreException(ThemeError.InvalidName);
        string d = Dir(name);
        // An existing folder counts as taken even if it is empty.
        if (Directory.Exists(d)) throw new ThemeStoreException(ThemeError.AlreadyExists);
        WriteBlocks(name, blocks);
    }

    public void Delete(string name)
    {
        if (name == "default") throw new ThemeStoreException(ThemeError.DefaultReadOnly);
        if (!IsValidName(name)) throw new ThemeStoreException(ThemeError.InvalidName);
        // Deletes the folder and its contents; a folder that is already gone is not an error.
        try { Directory.Delete(Dir(name), true); } catch (DirectoryNotFoundException) { }
    }

    private void WriteBlocks(string name, ThemeCssBlocks b)
    {
        string d = Dir(name);
        // Does nothing when the folder already exists.
        Directory.CreateDirectory(d);
        // Files are written one at a time, so an exception partway through leaves the earlier
        // files already updated.
        File.WriteAllText(Path.Combine(d, "global.css"), b.Global);
        File.WriteAllText(Path.Combine(d, "sidebar.css"), b.Sidebar);
        File.WriteAllText(Path.Combine(d, "note.css"), b.Note);
        File.WriteAllText(Path.Combine(d, "folder.css"), b.Folder);
    }
}

internal sealed class ThemeStoreException : Exception
{
    public ThemeStoreException(ThemeError error) => Error = error;
    public ThemeError Error { get; }
    /// <summary>
    /// Any error value not listed maps to a generic theme message.
    /// </summary>
    public (string Key, string Fallback) Localized => Error switch
    {
        ThemeError.DefaultReadOnly => ("settings.theme_default_readonly", "기본 테마는 수정할 수 없습니다. '새 테마로 저장'을 사용하세요."),
        ThemeError.InvalidName => ("settings.theme_invalid_name", "테마 이름에는 영문, 숫자, 공백, '-', '_'만 쓸 수 있습니다."),
        ThemeError.AlreadyExists => ("settings.theme_exists", "이미 존재하는 테마입니다."),
        _ => ("settings.theme", "테마 오류")
    };
}
