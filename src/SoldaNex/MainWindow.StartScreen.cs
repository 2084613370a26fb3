/*
 * Keeps the create-vault form in step with what the user types. UpdateCreateTargetFields shows
 * name and path feedback, then calls UpdateCreateEnabled, which gates the create button.
 * ProbeCreateTarget asks the core, off the UI thread, what is at the path and whether it is
 * cloud-synced. It caches the answer in _createTarget and _createTargetPath, which the button
 * check reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{

    private void UpdateCreateTargetFields()
    {
        string typed = CreateVaultNameBox.Text.Trim();
        // The warning shows only for non-blank text that the validator turns down (returns null),
        // so an empty box stays quiet.
        CreateNameInvalidMsg.Visibility = typed.Length > 0 && ValidVaultFolderName(CreateVaultNameBox.Text) == null
            ? Visibility.Visible
            : Visibility.Collapsed;
        string path = CreatePath;
        CreatePathMsg.Text = path.Length == 0 ? "" : Strings["create.vault_path", "만들 위치: {path}", ("path", path)];
        CreatePathMsg.Visibility = CreatePathMsg.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
        // A path change drops the cached probe answer and hides its messages, so an answer for the
        // old path no longer gates the button.
        if (path != _createTargetPath)
        {
            _createTarget = "";
            _createTargetPath = path;
            CreateTargetMsg.Visibility = Visibility.Collapsed;
            CreateCloudMsg.Visibility = Visibility.Collapsed;
        }
        UpdateCreateEnabled();
    }

    private void UpdateCreateEnabled()
    {
        if (!_startReady) return;
        bool hasName = CreateNameBox.Text.Trim().Length > 0;
        // Simple mode needs no owner details. Account mode needs a name, and any other mode needs
        // both a name and an email.
        bool ownerReady = _createMode switch
        {
            CreateMode.Simple => true,
            CreateMode.Account => hasName,
            _ => hasName && CreateEmailBox.Text.Trim().Length > 0,
        };
        CreateGoBtn.IsEnabled = !_startBusy
                                && CreatePath.Length > 0
                                && !CreateTargetBlocks(_createTarget)
                                && ownerReady
                                && CreatePwBox.Password.Length > 0;
    }

    /// <summary>Asks the core what is already at the create path and whether it
    /// sits in a cloud-synced folder; stale answers are dropped.</summary>
    private async void ProbeCreateTarget()
    {
        string path = CreatePath;
        (string target, string cloud) = await Task.Run(() =>
            path.Length == 0
                ? ("", "")
                : (SafeProbe(() => QuanotroFfiMethods.VaultInspectCreateTarget(path)),
                   SafeProbe(() => QuanotroFfiMethods.VaultCloudFolderKind(path))));
        // If the path changed while the probes ran, this answer is stale. It returns here so it
        // cannot overwrite a newer one.
        if (CreatePath != path) return;
        _createTarget = target;
        _createTargetPath = path;
        SetProbeMessage(CreateTargetMsg, CreateTargetMessageKey(target), CreateTargetBlocks(target));
        SetProbeMessage(CreateCloudMsg, CloudFolderMessageKey(cloud), false);
        UpdateCreateEnabled();
    }
}
