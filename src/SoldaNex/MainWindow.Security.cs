/*
 * Opens attachment files, builds search result rows, unlocks a space after device authentication,
 * and keeps each open space's security state current. The startup pass waits for any running
 * bring-up, migrates the registered spaces, rebuilds the set of device-wrapped space ids, and then
 * refreshes security for every session. AfterSpaceOpened runs the migration and password adoption
 * for a space opened by hand before it calls RefreshSecurity. RefreshSecurity allows one run per
 * space through _securityRefreshing and _securityRefreshAgain, caches results in _securityByVault
 * and raises SecurityChanged when a result differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Web.WebView2.Core;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{
    private async void OpenAttachmentFile(string attachmentId)
    {
        Tree.SelectedItem = null;
        // The handle is captured so that a path that arrives after _app was replaced during the
        // background lookup is dropped.
        var app = _app;
        var file = await Task.Run(() => SafeStr(() => app.AttachmentPath(attachmentId)));
        if (file == null || !ReferenceEquals(app, _app))
        {
            return;
        }
        // HTML attachments open in an in-app tab by id and file name. Every other file goes to
        // SafeOpen.File, and its failures are swallowed.
        if (HtmlTabRules.IsHtmlFileName(file))
        {
            OpenHtmlFile(attachmentId, Path.GetFileName(file), null);
            return;
        }
        try { SafeOpen.File(this, Strings, file); } catch { }
    }

    private static ListBoxItem AttachmentRow(AttachmentHit hit, string where, Color sub, Color fg)
    {
        var row = ResultRow("📎 " + hit.name, where, sub, fg);
        if (hit.snippet.Length == 0)
        {
            return row;
        }
        var snippet = new TextBlock
        {
            FontSize = 11,
            Foreground = new SolidColorBrush(sub),
            TextTrimming = TextTrimming.CharacterEllipsis,
            Margin = new Thickness(18, 2, 0, 0),
        };
        var accent = SystemParameters.WindowGlassBrush;
        var marked = false;
        foreach (var piece in hit.snippet.Split('\u0002', '\u0003'))
        {
            if (piece.Length > 0)
            {
                // Newlines and tabs become spaces so that the snippet stays on one line and
                // ellipsis trimming applies.
                var run = new Run(piece.Replace('\n', ' ').Replace('\t', ' '));
                if (marked)
                {
                    run.FontWeight = FontWeights.Bold;
                    run.Foreground = accent;
                }
                snippet.Inlines.Add(run);
            }
            marked = !marked;
        }
        var head = (UIElement)row.Content;
        // The head must be detached first because a WPF element can have only one logical parent.
        // Adding it to the stack while it is still the row's content would throw.
        row.Content = null;
        var stack = new StackPanel();
        stack.Children.Add(head);
        stack.Children.Add(snippet);
        row.Content = stack;
        return row;
    }

    private static ListBoxItem ResultRow(string text, string where, Color sub, Color fg)
    {
        var dock = new DockPanel { LastChildFill = true };
        var whereText = new TextBlock
        {
            Text = where,
            FontSize = 11,
            Foreground = new SolidColorBrush(sub),
            Margin = new Thickness(8, 0, 0, 0),
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            MaxWidth = 180,
        };
        // The location label is docked right and added first, so LastChildFill gives the leftover
        // width to the main text. The label is capped at 180.
        DockPanel.SetDock(whereText, Dock.Right);
        dock.Children.Add(whereText);
        dock.Children.Add(new TextBlock
        {
            Text = text,
            Foreground = new SolidColorBrush(fg),
            TextTrimming = TextTrimming.CharacterEllipsis,
            VerticalAlignment = VerticalAlignment.Center,
        });
        var item = new ListBoxItem
        {
            Content = dock,
            Padding = new Thickness(8, 5, 8, 5),
        };
        item.MouseEnter += (_, e) =>
        {
            // Hover selects the row only for mouse input. Stylus and touch events are skipped, so
            // a tap does not select by hovering.
            if (e.StylusDevice != null)
            {
                return;
            }
            item.IsSelected = true;
        };
        return item;
    }

    internal event Action<string>? SecurityChanged;

    internal SpaceSecurity? SecurityFor(string vaultId) =>
        _securityByVault.TryGetValue(vaultId, out var s) ? s : null;

    private static void PublishOwnerKeyOfNewSpace(QuanotroApp app, string password)
    {
        // Failures to publish are ignored, and the new space stays usable.
        try { app.VaultPublishOwnerKey(password); } catch (Exception) { }
    }

    internal async Task UnlockWithDevice(string path)
    {
        // 생체/비번 확인 — 끝나야 복호화한다
        await DeviceAuth.Authenticate(this, Strings["security.unlock_device_reason", "스페이스 열기"]);
        // If authentication or the device unlock throws, nothing below runs and the caller
        // receives the exception.
        var app = HandleForOpening(path);
        await Task.Run(() => app.UnlockDevice(path));
        _deviceUnlockAllowed = true;
        var id = SafeStr(() => app.VaultId());
        if (id is { Length: > 0 })
        {
            _deviceWrappedIds.Add(id);
        }
        SessionAfterOpening(app, path);
        FinishUnlock(true, null, true);
        BringUpBackgroundSessions();
    }

    private async Task RefreshWrapKinds()
    {
        // Only registry entries that have both an id and a path are probed. The probes run on a
        // worker thread.
        var rows = _registry.Where(e => e.vaultId.Length > 0 && e.path.Length > 0)
            .Select(e => (e.vaultId, e.path)).ToList();
        var device = await Task.Run(() => rows
            .Where(r => SafeProbe(() => QuanotroFfiMethods.VaultWrapKind(r.path)) == "device")
            .Select(r => r.vaultId).ToList());
        // The set is rebuilt after the await. Ids whose probe did not return "device" drop out.
        _deviceWrappedIds.Clear();
        foreach (var id in device)
        {
            _deviceWrappedIds.Add(id);
        }
    }

    private async void StartSecurityStartPassIfNeeded()
    {
        if (_securityStartPassStarted || TearingDown)
        {
            return;
        }
        // The flag is set before waiting, so later calls return at once and the pass runs at most
        // once.
        _securityStartPassStarted = true;
        // 처음 여는 스페이스의 개방이 진행 중이면 끝난 뒤 — 동시에 훑으면 안 된다(이중 열기)
        while (_bringUpRunning && !TearingDown)
        {
            // Polls every 300 ms until the bring-up ends or teardown starts.
            await Task.Delay(300);
        }
        if (TearingDown)
        {
            return;
        }
        try
        {
            await RunSecurityStartPass();
        }
        catch (Exception)
        {
            // A failed pass still marks the pass as done, so nothing waits on it forever.
            _securityStartPassDone = true;
        }
    }

    private async Task RunSecurityStartPass()
    {
        var app = _pending!;
        var paths = RegisteredVaultPaths();
        await Task.Run(() =>
        {
            // Migration failures are ignored, and the wrap kinds and security are still refreshed.
            try { app.SecurityMigrateOnStart(paths); } catch { }
        });
        await RefreshWrapKinds();
        _securityStartPassDone = true;
        // The session keys are copied because sessions can open or close during the awaits.
        foreach (var vid in _sessions.Keys.ToList())
        {
            await RefreshSecurity(vid);
        }
    }

    internal async Task AfterSpaceOpened(string vaultId, string? typedPassword, bool byHand)
    {
        var s = SessionFor(vaultId);
        if (s == null)
        {
            return;
        }
        var app = s.App;
        if (byHand)
        {
            string unlock;
            try { unlock = await Task.Run(() => app.SecurityMigrateOpenVault()); }
            catch (Exception) { unlock = ""; }
            // The typed password is adopted only when the migration reports "space_password". A
            // failed migration yields "", so adoption is skipped.
            if (unlock == "space_password" && !string.IsNullOrEmpty(typedPassword))
            {
                var typed = typedPassword!;
                try { await Task.Run(() => app.VaultAdoptSpacePassword(typed)); }
                catch (Exception) { /* 귀찮게 굴지 않는다 */ }
            }
            var path = s.Path;
            var kind = await Task.Run(() => SafeProbe(() => QuanotroFfiMethods.VaultWrapKind(path)));
            if (kind == "device")
            {
                // This only adds device-wrapped ids and never removes one.
                _deviceWrappedIds.Add(vaultId);
            }
        }
        await RefreshSecurity(vaultId);
    }

    // 같은 스페이스를 다시 검사 중이면 끝난 뒤에 한 번 더 돈다.
    internal async Task RefreshSecurity(string vaultId)
    {
        if (SessionFor(vaultId) == null)
        {
            // A space without a session loses its cached state.
            _securityByVault.Remove(vaultId);
            return;
        }
        if (_securityRefreshing.Contains(vaultId))
        {
            // A second caller only asks for another round and returns without waiting for the
            // running one.
            _securityRefreshAgain.Add(vaultId);
            return;
        }
        _securityRefreshing.Add(vaultId);
        try
        {
            while (true)
            {
                // The flag is cleared at the start of each round, so a request that arrives during
                // this read causes one more round.
                _securityRefreshAgain.Remove(vaultId);
                // The session is looked up again each round because it can close during the
                // awaits.
                var live = SessionFor(vaultId);
                if (live == null)
                {
                    return;
                }
                var app = live.App;
                var path = live.Path;
                (SpaceSecurity sec, string status)? fresh;
                try
                {
                    fresh = await Task.Run(() => ReadSecurity(app, path));
                }
                catch (Exception)
                {
                    fresh = null;
                }
                // On teardown, a closed session or a failed read, the cached state is left as it
                // was.
                if (TearingDown || SessionFor(vaultId) == null || fresh is null)
                {
                    return;
                }
                var (sec, status) = fresh.Value;
                if (vaultId == _activeVaultId)
                {
                    RefreshOpenNotePermissions();
                }
                if (status == "verified")
                {
                    // A verified status hands off to cleanup and ends without caching or another
                    // round.
                    await AutoCleanUpRemovedSpace(vaultId);
                    return;
                }
                if (status == "tofu")
                {
                    if (_userModalUp)
                    {
                        // 다른 창이 뜬 동안(회수 여부 질문 따위) 새 창을 쌓지 않는다
                        return;
                    }
                    if (vaultId == _activeVaultId)
                    {
                        ApplyRemovedNotice("tofu");
                        return;
                    }
                    // Only the first removed space found is recorded.
                    if (_removedVaultPath == null)
                    {
                        _removedVaultPath = path;
                        _removedVaultId = vaultId;
                    }
                    StopUsersPoll();
                    DoLock();
                    AskRetireRemovedCopy(false);
                    return;
                }
                // SameAs compares against the previous state, which is null on the first read.
                var changed = !sec.SameAs(SecurityFor(vaultId));
                _securityByVault[vaultId] = sec;
                if (changed)
                {
                    SecurityChanged?.Invoke(vaultId);
                }
                if (vaultId == _activeVaultId)
                {
                    MaybeShowSecuritySheet();
                }
                if (!_securityRefreshAgain.Contains(vaultId))
                {
                    break;
                }
                // Waits 500 ms before the extra round that a concurrent request asked for.
                await Task.Delay(500);
            }
        }
        finally
        {
            // Runs on every exit, including the early returns, so later refreshes for this space
            // are not blocked.
            _securityRefreshing.Remove(vaultId);
        }
    }
}
