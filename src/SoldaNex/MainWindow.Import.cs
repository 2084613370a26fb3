/*
 * Import into the vault from files and folders on disk: the sources the import menu offers
 * (MainWindow.cs), a file or a folder into the folder the user works in (or the one whose
 * sidebar menu asked), with the core planning what the path holds and importing it while the
 * drop banner turns. Notion exports go to their own import, which asks for its options.
 */
using System.Windows;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{
    // True while a Notion import runs; the import menus stay off meanwhile.
    private bool _notionImportRunning;

    /// <summary>The import menu's sources: the menu key and fallback, the file filter, and whether a folder of them can be taken too.</summary>
    private static readonly (string key, string title, string filter, bool folders)[] ImportSources =
    [
        ("menu.import_markdown", "마크다운 가져오기…", "Markdown (*.md;*.markdown;*.txt)|*.md;*.markdown;*.txt", true),
        ("menu.import_html", "HTML 가져오기…", "HTML (*.html;*.htm)|*.html;*.htm", true),
        ("menu.import_enex", "에버노트(ENEX) 가져오기…", "Evernote (*.enex)|*.enex", false),
        ("menu.import_epub", "EPUB 가져오기…", "EPUB (*.epub)|*.epub", false),
        ("menu.import_pptx", "파워포인트 가져오기…", "PowerPoint (*.pptx)|*.pptx", false),
        ("menu.import_jwpub", "JWPUB 가져오기…", "JWPUB (*.jwpub)|*.jwpub", false),
    ];

    // The sidebar row menu's imports: the same commands, aimed at the row's folder (null: no folder).
    private void ImportInto(string? folderId)
    {
        _targetFolderId = folderId;
        ImportNoteFromFile();
    }

    private void ImportFolderInto(string? folderId)
    {
        _targetFolderId = folderId;
        ImportFolderFromDisk();
    }

    private void ImportNotionInto(string? folderId)
    {
        _targetFolderId = folderId;
        ImportNotionFromMenu();
    }

    /// <summary>One or more files, each imported into the target folder in turn.</summary>
    private async void ImportNoteFromFile()
    {
        if (!SafeBool(_app.IsUnlocked)) return;
        var dialog = new Microsoft.Win32.OpenFileDialog
        {
            Title = Strings["menu.import_menu", "가져오기"],
            Filter = Strings["import.filter_known", "가져올 수 있는 파일"]
                + "|*.md;*.markdown;*.txt;*.html;*.htm;*.enex;*.epub;*.pptx;*.jwpub;*.zip;*.csv|"
                + Strings["import.filter_all", "모든 파일"] + "|*.*",
            Multiselect = true,
        };
        if (dialog.ShowDialog(this) != true) return;
        foreach (var path in dialog.FileNames) await ImportPathIntoTargetFolder(path);
    }

    /// <summary>A folder from disk (its notes, files and sub-folders) into the target folder.</summary>
    private void ImportFolderFromDisk()
    {
        if (!SafeBool(_app.IsUnlocked)) return;
        var dialog = new Microsoft.Win32.OpenFolderDialog { Title = Strings["menu.import_menu", "가져오기"] };
        if (dialog.ShowDialog(this) != true) return;
        _ = ImportPathIntoTargetFolder(dialog.FolderName);
    }

    /// <summary>The URL import, started once the menu that asked for it has closed.</summary>
    private void ImportHtmlUrlAfterBooks()
        => Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => _ = ImportHtmlUrlFromMenu()));

    /// <summary>
    /// Imports a file or folder into the folder the user works in: the core plans it first (a
    /// Notion export goes to the Notion import, HTML asks note or file), then imports it; the
    /// tree refreshes and the note or the folder opens.
    /// </summary>
    private async Task ImportPathIntoTargetFolder(string path)
    {
        if (!SafeBool(_app.IsUnlocked)) return;
        var s = Strings;
        var app = _app;
        var vaultId = _activeVaultId;
        var folderId = _targetFolderId;
        var failTitle = s["sidebar.import_failed", "가져오기 실패"];
        if (!CanAddIn(folderId!))
        {
            ShowNoPermission(failTitle);
            return;
        }
        ImportPlan plan;
        try { plan = await Task.Run(() => app.ImportPlan(path)); }
        catch (Exception ex)
        {
            MessageBox.Show(this, ErrorText(ex), failTitle);
            return;
        }
        if (plan.kind == ImportKind.Notion)
        {
            await RunNotionImport(path, folderId);
            return;
        }
        if (plan.kind == ImportKind.Unsupported || plan.isEmpty)
        {
            MessageBox.Show(this, s["import.nothing", "이 파일에서 가져올 수 있는 내용이 없습니다."], s["menu.import_menu", "가져오기"]);
            return;
        }
        var choice = HtmlChoice.Note;
        if (plan.hasHtml)
        {
            var pick = Dialogs.Choose(this, s["menu.import_menu", "가져오기"], s["import.html_choice", "HTML 파일을 어떻게 가져올까요?"],
                s["import.html_as_note", "노트로 변환"], s["import.html_as_file", "HTML 파일로 보관"]);
            if (pick is null) return;
            choice = pick == 1 ? HtmlChoice.File : HtmlChoice.Note;
        }
        // The import counts as a vault copy while it runs (ShowCopyProgress), under its own words.
        _vaultCopiesRunning++;
        ShowCopyProgress(true);
        DropBanner.ToolTip = null;
        DropBannerText.Text = s["import.progress", "가져오는 중…"];
        ImportSummary? summary = null;
        Exception? failure = null;
        try { summary = await CoreWrites.RunAsync(() => app.ImportPath(path, folderId!, choice)); }
        catch (Exception ex) { failure = ex; }
        finally
        {
            _vaultCopiesRunning--;
            ShowCopyProgress(_vaultCopiesRunning > 0);
        }
        if (failure != null)
        {
            MessageBox.Show(this, ErrorText(failure), failTitle);
            return;
        }
        if (summary == null || TearingDown || !ReferenceEquals(app, _app) || vaultId != _activeVaultId) return;
        await RefreshTreeAsync();
        if (!ReferenceEquals(app, _app)) return;
        if (summary.docId.Length > 0 && ResolveDocMeta(summary.docId) is { } doc)
        {
            OpenNote(doc, true);
            PersistPanels();
        }
        else ShowFiles(folderId);
        if (summary.skipped > 0)
            MessageBox.Show(this, s["import.skipped", $"{summary.skipped}개 항목은 가져오지 못했습니다.", ("count", summary.skipped.ToString())],
                s["menu.import_menu", "가져오기"]);
    }
}
