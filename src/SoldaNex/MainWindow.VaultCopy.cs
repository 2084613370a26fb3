/*
 * Copies a folder from the active vault into another open vault on a worker thread, then reports
 * the copied counts and offers to switch to the destination. A shared counter of running copies
 * drives the progress banner, so overlapping copies keep it shown until the last one finishes.
 * ShowCopyProgress also calls _viCopyStateChanged when it is set, letting the settings page redraw
 * its copy controls. The remaining helpers list registered vaults whose folders exist, return a
 * session handle only while it is unlocked, and choose a vault's display name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow : Window
{

    async Task CopyFolderToVault(string folderId, string destVaultId)
    {
        var s = Strings;
        var source = ActiveSession;
        // With no active session, or no session for the destination, nothing is counted or shown.
        if (source is null || !_sessions.TryGetValue(destVaultId, out var dest)) return;
        var destName = RegistryEntry(destVaultId) is { } d ? VaultDisplayName(d) : "";
        // The counter goes up before the banner appears; the finally below always brings it back
        // down, even when the copy throws.
        _vaultCopiesRunning++;
        ShowCopyProgress(true);
        try
        {
            var home = s["sidebar.section_home", "홈"];
            var srcApp = source.App; // snapshot: the session can leave _sessions mid-copy (vault removed)
            var summary = await Task.Run(() => srcApp.CopyFolderToVault(folderId, dest.App, home));
            var body = s["sidebar.copy_to_vault_done_body", "",
                ("vault", destName),
                ("folders", summary.folders.ToString()),
                ("notes", summary.notes.ToString()),
                ("files", summary.files.ToString()),
                ("attachments", summary.attachments.ToString())];
            if (summary.missingAttachments > 0)
                body += "\n" + s["sidebar.copy_to_vault_missing", "", ("missing", summary.missingAttachments.ToString())];
            if (summary.skippedNotes > 0)
                body += "\n" + s["sidebar.copy_to_vault_skipped", "", ("skipped", summary.skippedNotes.ToString())];
            // No is the default answer, so pressing Enter keeps the current vault.
            if (MessageBox.Show(this, body + "\n\n" + s["sidebar.copy_to_vault_open", "저장소 열기"] + "?",
                    s["sidebar.copy_to_vault_done", "복사 완료"], MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                await SwitchTo(destVaultId);
            }
        }
        catch (Exception e)
        {
            MessageBox.Show(this, ErrorText(e), s["sidebar.copy_to_vault_failed", "복사 실패"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        finally
        {
            _vaultCopiesRunning--;
            // With two copies running, the first to finish drops the counter to 1 and the banner
            // stays visible.
            ShowCopyProgress(_vaultCopiesRunning > 0);
        }
    }

    void ShowCopyProgress(bool on)
    {
        if (on)
        {
            DropBannerText.Text = Strings["sidebar.copy_to_vault_progress", "다른 저장소로 복사하는 중…"];
            DropBannerBar.IsIndeterminate = true;
            DropBannerBar.Visibility = Visibility.Visible;
            DropBanner.Visibility = Visibility.Visible;
        }
        else
        {
            DropBannerBar.IsIndeterminate = false;
            DropBanner.Visibility = Visibility.Collapsed;
        }
        _viCopyStateChanged?.Invoke();
    }

    // Registered vaults that still exist on disk.
    internal VaultPathFfi[] RegisteredVaultPaths() =>
        _registry.Where(e => e.vaultId.Length > 0 && e.path.Length > 0 && Directory.Exists(e.path))
            .Select(e => new VaultPathFfi(e.vaultId, e.path))
            .ToArray();

    // The unlocked session handle for a still-open vault (null when locked).
    internal QuanotroApp? OpenVaultHandle(string vaultId) =>
        _sessions.TryGetValue(vaultId, out var session) && SafeBool(() => session.App.IsUnlocked())
            ? session.App
            : null;

    internal string VaultDisplayName(VaultEntryFfi entry)
    {
        var trimmedName = entry.name.Trim();
        if (trimmedName.Length > 0) return trimmedName;
        // Trailing separators are stripped so GetFileName returns the last folder:
        // "C:\Vaults\Work\" gives "Work".
        var trimmedPath = entry.path.Trim().TrimEnd(
            Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        // An empty or root-only path falls through to the localized unnamed label.
        var folder = trimmedPath.Length == 0 ? "" : Path.GetFileName(trimmedPath);
        return folder.Length > 0 ? folder : Strings["sidebar.vault_unnamed", "이름 없는 저장소"];
    }
}
