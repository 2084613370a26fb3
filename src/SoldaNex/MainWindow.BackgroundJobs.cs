/*
 * Runs an AI command-line tool as a background job and loads the account's backup list for the
 * restore screen, reconciling the account's organisation state along the way. RunClaude starts the
 * process, feeds its prompt on stdin, collects output on a worker thread and publishes the outcome
 * to the AiRun on the UI thread. LoadRestoreRows uses a generation number, so a result that
 * arrives after a newer load has started is dropped. It then picks the restore phase and calls
 * OrgReconcile. OrgReconcile refreshes device status, entitlement and organisation snapshot, and
 * applies organisation policies to open spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using uniffi.quanotro_ffi;
#nullable enable
namespace SoldaNex;
public partial class MainWindow : Window
{
    async void RunClaude(AiRun run, string prompt, List<string> args, string fullPrompt)
    {
        try
        {
            var psi = new System.Diagnostics.ProcessStartInfo(AiCli.Bin)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                StandardErrorEncoding = System.Text.Encoding.UTF8,
            };
            foreach (var a in args)
                psi.ArgumentList.Add(a);
            var process = new System.Diagnostics.Process { StartInfo = psi };
            // Storing the process before Start lets CancelAiRun kill it while the run is in
            // flight.
            run.Process = process;
            process.Start();
            StreamWriter? writer = null;
            if (AiInput.StdinPayload(fullPrompt, prompt) is {} payload)
            {
                writer = new StreamWriter(process.StandardInput.BaseStream, new System.Text.UTF8Encoding(false));
                await writer.WriteAsync(payload);
                await writer.FlushAsync();
            }
            // Disposing the writer closes stdin, so the tool sees the end of its input; with no
            // payload, stdin is left open.
            writer?.Dispose();
            await Task.Run(async () => {
                var stdout = new StringBuilder();
                var stderr = new StringBuilder();
                var pumps = Task.WhenAll(Pump(process.StandardOutput, stdout), Pump(process.StandardError, stderr));
                // WaitForExit blocks, so it runs on its own task; false means AiRunLimit passed
                // and the process tree is killed below.
                var waiter = await Task.Run(() => process.WaitForExit(AiRunLimit));
                if (!waiter) { try { process.Kill(true); } catch {} }
                // Output is read for at most 300 ms more after exit, so a pump stuck on an
                // inherited handle cannot hold up the result.
                await Task.WhenAny(pumps, Task.Delay(300));
                string o, e;
                lock (stdout) o = stdout.ToString();
                lock (stderr) e = stderr.ToString();
                bool ok = waiter && process.ExitCode == 0;
                // Stderr replaces stdout only on failure with non-empty cleaned stderr. Example:
                // exit code 1 with stderr "denied" shows "denied"; exit 0 always shows stdout.
                string text = ok || Clean(e).Length == 0 ? Clean(o) : Clean(e);
                await Dispatcher.InvokeAsync(() => {
                    run.Process = null;
                    process.Dispose();
                    // A cancelled run counts as Failed even if the tool exited with 0, and its
                    // text becomes the cancelled label.
                    run.State = ok && !run.Cancelled ? AiRunState.Done : AiRunState.Failed;
                    run.Text = run.Cancelled ? Strings["windows.ai_run_cancelled", "취소했습니다."] : text;
                    _aiUnseenRun = true;
                    UpdateAiRunDot();
                    AiRunsChanged?.Invoke();
                });
            });
        }
        catch (Exception ex)
        {
            await Dispatcher.InvokeAsync(() => {
                // Whatever process was stored is killed and disposed here, so an exception after
                // Start leaves no orphaned tool.
                var started = run.Process;
                run.Process = null;
                try { started?.Kill(true); } catch {}
                started?.Dispose();
                run.State = AiRunState.Failed; run.Text = ex.Message; AiRunsChanged?.Invoke();
            });
        }
    }
    async Task LoadRestoreRows(int gen)
    {
        var app = _app;
        var account = _accountEmail;
        _loginLoading = true;
        _restoreError = null;
        BuildRestoreScreen();
        // Registry entries with an empty path are left out of the phrase lookup.
        var paths = _registry.Where(e => e.path.Length > 0).Select(e => e.path).ToArray();
        try
        {
            var (json, phrases) = await Task.Run(() => (app.AccountBackupList(account), RegisteredVaultPhrases(paths)));
            // A newer load has bumped _restoreGen, so this stale result must not touch the screen
            // state.
            if (gen != _restoreGen)
                return;
            _registeredPhrases = phrases;
            var root = JsonNode.Parse(json)?.AsObject();
            _restoreLinkHost = root != null && (root["link_host"]?.GetValue<bool>() ?? false);
            _restoreHostIsThisDevice = root != null && (root["host_is_this_device"]?.GetValue<bool>() ?? false);
            _restoreHostName = root?["host"]?["name"]?.GetValue<string>() ?? "";
            var rows = new List<BackupRow>();
            if (root?["vaults"] is JsonArray vaults)
            {
                foreach (var v in vaults.OfType<JsonObject>())
                {
                    string Field(string key) => v[key]?.GetValue<string>() ?? "";
                    long order = 0;
                    try
                    {
                        // An order that is not a number falls back to 0 instead of dropping the
                        // row.
                        order = v["order"]?.GetValue<long>() ?? 0;
                    }
                    catch
                    {
                    }
                    rows.Add(new BackupRow(Field("vault_id"), Field("name"), Field("phrase"), Field("icon"), Field("color"), order));
                }
            }
            // Rows sort by order first; equal orders fall back to the name in the current culture.
            _restoreRows = rows.OrderBy(r => r.Order).ThenBy(r => r.Name, StringComparer.CurrentCulture).ToList();
        }
        catch (Exception ex)
        {
            if (gen != _restoreGen)
                return;
            _restoreError = ErrorText(ex);
        }
        _loginLoading = false;
        EnsureDefaultBaseDir();
        if (_restoreRows.Count == 0 && _restoreError == null)
        {
            // _addingVault is read before the await because it can change while OrgReconcile runs.
            bool adding = _addingVault;
            int applied = await OrgReconcile(account);
            if (gen != _restoreGen)
                return;
            if (applied > 0)
            {
                if (adding)
                    EndAddVault();
                return;
            }
            // With no rows and no organisation shares, an account with no other devices goes
            // straight to account creation. When organisation shares exist, control falls through
            // to the list path, which runs OrgReconcile a second time.
            if (RestoreOrgShares().Count == 0)
            {
                if (_otherDevices == 0)
                {
                    ShowAccountCreate();
                    return;
                }
                _restorePhase = RestorePhase.Empty;
                BuildRestoreScreen();
                return;
            }
        }
        _restorePhase = RestorePhase.List;
        BuildRestoreScreen();
        bool addingVault = _addingVault;
        int reconciled = await OrgReconcile(account);
        if (gen != _restoreGen)
            return;
        if (reconciled > 0)
        {
            if (addingVault)
                EndAddVault();
            return;
        }
        BuildRestoreScreen();
    }
    internal async Task<int> OrgReconcile(string email)
    {
        // Returns 0 without any core call for an empty email, during teardown, or while this
        // account is disconnecting. Callers treat a positive result as changes applied.
        if (email.Length == 0 || TearingDown || AccountsNow.Disconnecting == email)
            return 0;
        var app = DeviceApp;
        var status = await Task.Run(() => SafeStr(() => app.AccountDeviceStatus(email)) ?? "");
        if (SecurityRules.AccountRevoked(status))
        {
            await CleanUpRevokedAccount(email);
            return 0;
        }
        // Entitlement is read before the refresh so that a change caused by the refresh can be
        // detected.
        bool? entitled = AccountsNow.Account(email)?.Entitled;
        await Task.Run(() => { try { app.AccountRefresh(email); } catch { } });
        NotifyAccountsChanged();
        if (AccountsNow.Account(email)?.Entitled != entitled)
            SyncAccountDidChange(email);
        string json;
        try
        {
            json = await Task.Run(() => app.AccountOrgRefresh(email));
        }
        catch
        {
            return 0;
        }
        // The awaits above may overlap teardown or account removal, so both are checked again
        // before any state is set.
        if (TearingDown || AccountsNow.Account(email) is null)
            return 0;
        string state;
        OrgInfo? info;
        try
        {
            var node = JsonNode.Parse(json);
            state = node?["state"]?.GetValue<string>() ?? "";
            info = OrgInfo.Parse(node?["snapshot"]?.ToJsonString() ?? "null");
        }
        catch
        {
            return 0;
        }
        switch (state)
        {
            case "ok":
                SetOrgInfo(email, info);
                break;
            case "none":
                SetOrgInfo(email, null);
                // Only spaces bound to this account that the core reports as organisation spaces
                // are queued for removal.
                var removed = VaultIdsBoundTo(email).Where(id => SafeBool(() => app.IsOrgVault(id))).ToList();
                if (removed.Count > 0)
                    StartOrgRemoval(removed, SpaceRemovalKind.OrgRemoved, email);
                return 0;
            default:
                SetOrgInfo(email, null);
                return 0;
        }
        // The policy enforcement below covers open sessions only.
        var ids = VaultIdsUsing(email).ToHashSet();
        var apps = _sessions.Values.Where(s => ids.Contains(s.VaultId)).Select(s => s.App).ToList();
        if (apps.Count > 0)
        {
            // The org's policies are applied to each open space that works under the account.
            await Task.Run(() => new AccountRefresh { apps = apps }.EnforceOrgPolicies());
            if (!TearingDown && ActiveSession != null && WorkspacePanel.Visibility == Visibility.Visible)
                RefreshTree();
        }
        var org = OrgInfoFor(email);
        // Admins and accounts without organisation info skip member reconciliation and return 0.
        return org is null || org.IsAdmin ? 0 : await OrgReconcileMembers(org, email);
    }
}
