/*
 * Pieces the start screen's forms share: what the target-folder probes answer means for the
 * create and join forms, the account picker of the create and join forms, the link-style button
 * and icon font of the local route, and the small steps after a space is made (the default
 * author, an unused default folder).
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // The glyph font of the local route's check mark and the window's buttons (MainWindow.Chrome.cs).
    private static readonly FontFamily IconFont = new("Segoe MDL2 Assets");

    /// <summary>A link-style button of the start screen.</summary>
    private static Button StartLink(string text, Action onClick) => LinkButton(text, onClick);

    // ------------------------------------------------------------------ target-folder probes

    /// <summary>
    /// What VaultInspectCreateTarget answers about a folder: "" (not asked yet), "missing" and
    /// "empty" let a space be made there; anything else ("not_empty", "vault", "file", ...) does not.
    /// </summary>
    private static bool CreateTargetBlocks(string target) => target is not ("" or "missing" or "empty");

    private static string CreateTargetMessageKey(string target)
        => CreateTargetBlocks(target) ? "create.target_" + target : "";

    /// <summary>VaultCloudFolderKind answers "" or "none" for a plain folder, else the cloud service that syncs it.</summary>
    private static string CloudFolderMessageKey(string cloud)
        => cloud is "" or "none" ? "" : "create.cloud_folder";

    /// <summary>Shows a probe's message under a form, in red when it blocks the form.</summary>
    private void SetProbeMessage(TextBlock block, string key, bool blocks)
    {
        block.Text = key.Length == 0 ? "" : Strings[key, ProbeFallback(key)];
        block.Foreground = blocks ? InfoError : SecurityOrange;
        block.Visibility = block.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
    }

    private static string ProbeFallback(string key) => key switch
    {
        "create.target_not_empty" or "join.target_not_empty" => "이 폴더에는 다른 파일이 있습니다. 빈 폴더를 고르세요.",
        "create.target_vault" => "이 폴더에는 이미 스페이스가 있습니다. 대신 그 스페이스를 여세요.",
        "create.target_file" => "같은 이름의 파일이 있습니다. 다른 이름을 고르세요.",
        "join.target_other_group" => "이 폴더에는 다른 스페이스가 있습니다. 다른 폴더를 고르세요.",
        "join.target_same_group" => "이 폴더에는 이미 이 스페이스가 있어, 다시 연결합니다.",
        "create.cloud_folder" => "이 폴더는 클라우드 서비스가 동기화하고 있습니다. 한 폴더에 동기화 엔진이 둘이면 스페이스가 손상될 수 있습니다.",
        _ => "이 폴더는 쓸 수 없습니다.",
    };

    // ------------------------------------------------------------------ account picker

    /// <summary>
    /// Fills a form's account picker with the accounts this device knows, plus "no account". The
    /// picker shows only when <paramref name="show"/> and an account exists.
    /// </summary>
    private void FillAccountPicker(StackPanel panel, ComboBox combo, TextBlock label, TextBlock hint, string preselect, bool show)
    {
        var s = Strings;
        label.Text = s["create.account", "계정"];
        hint.Text = s["create.account_hint", "스페이스가 이 계정에 연결됩니다: 계정의 백업 목록에 들어가고 인터넷으로 동기화할 수 있습니다."];
        combo.Items.Clear();
        var accounts = AccountsNow.Accounts;
        panel.Visibility = show && accounts.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        combo.Items.Add(new ComboBoxItem { Content = s["create.account_none", "계정 없음"], Tag = "" });
        foreach (var account in accounts)
            combo.Items.Add(new ComboBoxItem { Content = account.Email, Tag = account.Email });
        // The asked account first, else the device's default one, else none.
        var want = preselect.Length > 0 ? preselect : AccountsNow.DefaultEmail;
        combo.SelectedIndex = Math.Max(0, combo.Items.OfType<ComboBoxItem>().ToList().FindIndex(i => (string)i.Tag == want));
    }

    /// <summary>The account picked in a form's picker, or null for none.</summary>
    private static string? PickedAccount(ComboBox combo)
        => combo.SelectedItem is ComboBoxItem { Tag: string email } && email.Length > 0 ? email : null;

    // ------------------------------------------------------------------ after a space is made

    /// <summary>The name given for a new space becomes the default author of notes, unless one is set.</summary>
    private void AdoptAsDefaultAuthorIfUnset(string name)
    {
        name = name.Trim();
        if (name.Length == 0 || _settings.GetString("default_author").Trim().Length > 0) return;
        try { _settings.Set("default_author", JsonValue.Create(name)); } catch { }
    }

    /// <summary>
    /// The create form makes the default folder before it knows where the space goes; when the
    /// space went elsewhere and the default folder is still empty, it goes again.
    /// </summary>
    private static void CleanUpDefaultVaultDirIfUnused(string usedPath)
    {
        try
        {
            var full = Path.GetFullPath(usedPath).TrimEnd('\\', '/');
            foreach (var dir in new[] { DefaultVaultPath, DefaultBasePath })
            {
                var d = Path.GetFullPath(dir).TrimEnd('\\', '/');
                if (full.Equals(d, StringComparison.OrdinalIgnoreCase)
                    || full.StartsWith(d + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    return;
                if (Directory.Exists(d) && !Directory.EnumerateFileSystemEntries(d).Any())
                    Directory.Delete(d);
            }
        }
        catch { }
    }
}
