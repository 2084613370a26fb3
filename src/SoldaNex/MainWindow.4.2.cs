using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Web.WebView2.Core;
using NAudio.Wave;
using uniffi.quanotro_ffi;
using WpfButton = System.Windows.Controls.Button;
using WpfColor = System.Windows.Media.Color;
using WpfPoint = System.Windows.Point;
using WpfCanvas = System.Windows.Controls.Canvas;
using WpfColorConverter = System.Windows.Media.ColorConverter;
using WpfPanel = System.Windows.Controls.Panel;
using Forms = System.Windows.Forms;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>Blocking separate window for ONE restored vault (the whole app keeps going
    /// behind it): asks the owner password and hands the vault over. Returns the new vault id,
    /// or null if the user backed out.</summary>
    private string ShowRestorePendingDialog(PendingRestore pending)
    {
        var s = Strings;
        string title = pending.Name.Length > 0 ? pending.Name : pending.VaultId;
        var win = NewModal(title, 460);

        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(RestoreNote(s["restore.pending_desc"], false));
        panel.Children.Add(RestoreNote(s["restore.notes_warning"], true));

        string path = VaultPath(_pendingRestoreBase, RestoreFolderName(pending.Name));
        panel.Children.Add(RestoreNote(s["create.vault_path", "만들 위치: {path}", ("path", path)], true));
        panel.Children.Add(new TextBlock { Text = s["restore.owner_password", "소유자 비밀번호"], Margin = new Thickness(0, 4, 0, 4) });
        var pw = new PasswordBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 4) };
        panel.Children.Add(pw);
        panel.Children.Add(RestoreNote(s["restore.owner_password_hint"], true));

        var remember = new CheckBox
        {
            Content = s["lockscreen.remember_device", "이 기기에서 기억하기"],
            IsChecked = true,
            Margin = new Thickness(0, 0, 0, 10),
        };
        panel.Children.Add(remember);

        var status = new TextBlock
        {
            FontSize = 11,
            Foreground = Brushes.Gray,
            TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 6),
            Visibility = Visibility.Collapsed,
        };
        panel.Children.Add(status);
        var err = ErrorLine();
        panel.Children.Add(err);

        var buttons = ButtonRow();
        var cancel = new WpfButton { Content = s["common.cancel", "취소"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
        var bring = new WpfButton
        {
            Content = s["restore.bring", "가져오기"],
            Padding = new Thickness(14, 4, 14, 4),
            IsDefault = true,
            IsEnabled = false,
        };
        buttons.Children.Add(cancel);
        buttons.Children.Add(bring);
        panel.Children.Add(buttons);
        win.Content = panel;

        string liveId = null;
        bool busy = false, finishing = false, knocked = false, retriedPhrase = false;
        DispatcherTimer poll = null;

        void canClose()
        {
            bool pinQueued = liveId != null && _pending != null
                && SafeSyncEvents(_pending).Any(e => e.tag == "join_pin_replaced_code" && e.@ref == liveId);
            if (finishing && !pinQueued)
            {
                MessageBox.Show(win, s["restore.rejoin_wait"],
                    _appAccounts.DefaultEmail.Length == 0 ? s["restore.rejoin_header.local"] : s["restore.rejoin_wait.brand"],
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (knocked && (liveId == null || !pinQueued))
            {
                MessageBox.Show(win, s["restore.rejoin_wait"],
                    _appAccounts.DefaultEmail.Length == 0 ? s["restore.rejoin_header.local"] : s["restore.rejoin_wait.brand"],
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (liveId == null)
            {
                if (MessageBox.Show(win, s["restore.rejoin_stop_question"], s["editor.join_cancel_title"],
                        MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
                {
                    return;
                }
            }
            win.DialogResult = false;
            _pending.JoinStop();
            if (knocked)
            {
                try { _vaults.Remove(pending.VaultId); } catch (Exception) { }
            }
        }

        void knock()
        {
            if (knocked) return;
            knocked = true;
            try
            {
                var outcome = _pending.JoinStart(path, originDevice: pending.FromDevice, thisApp: true);
                if (outcome is JoinStartOutcomeFfi.RosterMatch match)
                {
                    var member = match.body.members?.FirstOrNull(m => m.recipient?.FirstOrNull(r => r.id == _page.MyDeviceID) != null);
                    var rosterName = member != null ? DisplayName(member) : _appDeviceName;
                    win.Title = _appAccounts.DefaultEmail.Length == 0 ? s["restore.rejoin_header.local"] : rosterName ?? s["restore.rejoin_header"];
                    win.Content = ApprovalCard(rosterName, match.body.creator?.FirstOrNull(c => c.id == _page.MyDeviceID) != null);
                    return;
                }
                if (outcome is JoinStartOutcomeFfi.Knocked)
                {
                    status.Text = s["restore.approval_required"];
                    status.Visibility = Visibility.Visible;
                    status.Foreground = Brushes.Gray;
                    return;
                }
                else throw new QuanotroException.JoinFailed("join did not start");
            }
            catch (Exception ex)
            {
                status.Text = ErrorText(ex);
                status.Visibility = Visibility.Visible;
                status.Foreground = Brushes.Red;
                return;
            }
        }

        void start(string phrase)
        {
            HideError(err);
            busy = true;
            bring.IsEnabled = false;
            int myToken = _tokenSeq;
            Task.Run(() =>
            {
                try
                {
                    var live = JoinFinishRestore(pending, path, pw.Password, phrase);
                    Dispatch(() =>
                    {
                        busy = false;
                        win.DialogResult = true;
                        if (myToken == _tokenSeq) liveId = live;
                    });
                }
                catch (Exception ex)
                {
                    Dispatch(() =>
                    {
                        busy = false;
                        if (ex is QuanotroException.Locked && !retriedPhrase)
                        {
                            retriedPhrase = true;
                            string fresh = FreshPhrase(ex.InnerException);
                            if (fresh != null) { pw.Clear(); start(fresh); return; }
                        }
                        if (ex is RestoreRefused r) { bring.IsEnabled = true; ShowError(err, r.Message); return; }
                        knocked = false;
                        if (liveId == null) ShowError(err, ErrorText(ex));
                        bring.IsEnabled = true;
                    });
                }
            });
        }

        pw.PasswordChanged += (_, _) => bring.IsEnabled = pw.Password.Length > 0;
        cancel.Click += (_, _) => win.Close();
        win.Closing += (_, e) =>
        {
            if (win.DialogResult == true)
            {
                return;
            }
            e.Cancel = true; // blocking until verified, like login
            canClose();
        };
        string rosterName = _settings.GetString("default_author", "").Trim();
        bring.Click += (_, _) =>
        {
            start(null);
        };
        win.Loaded += (_, _) => knock();
        win.ShowDialog();
        return liveId;
    }

    private async Task<string> FinishRestore(PendingRestore pending, string path, string password, string name, string email, bool remember, bool orgVault = false, string account = null)
    {
        var s = Strings;
        var side = _pending;
        string probe = SafeProbe(() => side.VaultInspectJoinTargetForGrant(path));
        if (probe == "same_group" || probe == "other_group" || probe == "not_empty")
        {
            throw new RestoreRefused(s[probe == "same_group" ? "restore.same_group_here" : "restore.other_group"]);
        }
        try { _pending.JoinStop(); } catch (Exception) { }
        await Task.Run(() =>
        {
            Directory.CreateDirectory(path);
            side.CreateJoiningVault(path, password, pending.Phrase);
        });
        string id = SafeStr(() => side.VaultId());
        if (string.IsNullOrEmpty(id))
        {
            throw new QuanotroException.Locked();
        }
        try { _vaults.Adopt(id, side); }
        catch { try { side.Lock(); } catch { } _pending = WithIndexBase(new QuanotroApp(_configDir)); if (ActiveSession == null) { _app = _pending; _settings.Rebind(_app); } throw; }
        _pending = WithIndexBase(new QuanotroApp(_configDir));
        if (ActiveSession == null) { _app = _pending; _settings.Rebind(_app); }
        var session = new VaultSession(id, path, side);
        _sessions[id] = session;
        _pendingRestores.RemoveAll(r => r.VaultId == pending.VaultId);
        ReloadRegistry();
        // The directory is where the vault was actually created, not where the backup said
        // it once lived — align it.
        var unadopted = RegistryEntry(id);
        if (unadopted != null && !SamePath(unadopted.path, path))
        {
            try { _vaults.SetPath(id, path, "path", null); } catch { }
        }
        try { side.VaultRestoreApplyDefaults(id); } catch { }
        if (remember)
        {
            try { side.RememberPassword(password); } catch { }
        }
        if (account != null && account.Length > 0)
        {
            try { side.VaultSetAccount(id, account); } catch { }
        }
        if (orgVault)
        {
            try { side.SetOrgVault(id, true); } catch { }
        }
        StartSessionSync(session);
        string dev = DeviceDisplayName;
        try { await Task.Run(() => side.VaultAdoptIdentity(name, email, dev, PlatformTag)); }
        catch { }
        try { _vaults.TouchOpened(id); } catch { }
        if (password.Length == 0)
        {
            _deviceWrappedIds.Add(id);
        }
        RefreshSecurity(id);
        try { _vaults.SetAppearance(id, null, pending.Icon.Length > 0 ? pending.Icon : null, pending.Color.Length > 0 ? pending.Color : null); } catch { }
        // Auto-backup of the account, off the UI thread.
        var rpaths = RegisteredVaultPaths();
        var device = _app;
        string pushAccount = account != null && account.Length > 0 ? account : AccountsNow.DefaultEmail;
        _ = Task.Run(() =>
        {
            try { device.AccountBackupPush(pushAccount, rpaths); } catch { }
        });
        NotifyAccountsChanged();
        ReloadRegistry();
        CleanUpDefaultVaultDirIfUnused(path);
        return id;
    }

    private FrameworkElement BuildPendingTile(PendingRestore pending)
    {
        var s = Strings;
        string name = pending.Name.Length > 0 ? pending.Name : s["sidebar.vault_unnamed", "이름 없는 저장소"];
        string hint = $"{name} — {s["restore.pending_tile", "가져올 저장소"]}";
        var canvas = new Grid
        {
            Width = TileSide,
            Height = TileSide,
            Margin = new Thickness(0, 0, 6, 0),
            Cursor = System.Windows.Input.Cursors.Hand,
            Background = Brushes.Transparent, // hit-testing
            ToolTip = hint,
        };
        AutomationProperties_SetName(canvas, hint);

        canvas.Children.Add(new Ellipse
        {
            Stroke = Brushes.Gray,
            StrokeThickness = 1,
            StrokeDashArray = new DoubleCollection { 3, 3 },
        });
        string icon = pending.Icon.Trim();
        canvas.Children.Add(new TextBlock
        {
            Text = (icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal))
                ? icon
                : name.Length > 0 ? char.ToUpper(name[0]).ToString() : "?",
            FontSize = 12,
            Foreground = Brushes.Gray,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            IsHitTestVisible = false,
        });

        var badge = new Border
        {
            Width = 12,
            Height = 12,
            CornerRadius = new CornerRadius(6),
            Background = Brushes.Gray,
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, -3, -3),
            IsHitTestVisible = false,
            Child = new TextBlock
            {
                Text = "\uE896",
                FontFamily = new FontFamily("Segoe MDL2 Assets"),
                FontSize = 7,
                Foreground = Brushes.White,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
        canvas.Children.Add(badge);

        canvas.MouseLeftButtonUp += (_, e) =>
        {
            e.Handled = true;
            _ = RunRestorePrompts(pending);
        };
        return canvas;
    }

    private void OnAutosaveFailed(PanelHost host, string docId, Exception ex)
    {
        if (TearingDown)
        {
            return;
        }
        var meta = ResolveDocMeta(docId);
        var title = meta?.title;
        var reason = ErrorText(ex);
        _failedSaves[docId] = string.IsNullOrWhiteSpace(title) ? reason : $"‘{title}’ — {reason}";
        ShowFailedSaves();
        if (host.CurrentDocId == docId)
        {
            host.RefreshPermission(); // the page on screen goes read-only
        }
    }

    private void OnAutosaveSucceeded(string docId)
    {
        if (_failedSaves.Remove(docId))
        {
            ShowFailedSaves();
        }
    }

    private void ShowFailedSaves()
    {
        if (_failedSaves.Count == 0)
        {
            SaveFailedBanner.Visibility = Visibility.Collapsed;
            return;
        }
        string header = Strings["editor.autosave_failed_title", "자동 저장 실패"];
        var shown = _failedSaves.Values.TakeLast(3);
        SaveFailedText.Text = $"{header} · " + string.Join("\n", shown);
        SaveFailedBanner.Visibility = Visibility.Visible;
    }

    /// <summary>The banner is a notice, not a transaction: it clears once the user has seen it.
    /// Whatever still failed reports itself again on the next save attempt.</summary>
    private void SaveFailedBanner_Click(object sender, MouseButtonEventArgs e)
    {
        _failedSaves.Clear();
        ShowFailedSaves();
    }
    /// <summary>Re-read EVERY open page's access: not only the focused panel.</summary>
    private async void RefreshOpenNotePermissions()
    {
        // Captured ONCE: it is also the staleness guard below.
        var app = _app;
        if (app == null)
        {
            return;
        }
        // Every open page: `host.CurrentDocId` covers every live panel.
        var ids = _hosts.Select(h => h.CurrentDocId).OfType<string>().Distinct().ToList();
        if (ids.Count == 0)
        {
            return;
        }
        Dictionary<string, bool> map;
        try
        {
            map = await CoreWrites.RunAsync(() =>
            {
                var m = new Dictionary<string, bool>();
                foreach (var id in ids)
                {
                    try { m[id] = app.DocAccess(id).canEdit; } catch { }
                }
                return m;
            });
        }
        catch
        {
            return;
        }
        if (!ReferenceEquals(app, _app))
        {
            return; // the vault was switched while querying — stale verdicts
        }
        foreach (var h in _hosts)
        {
            var d = h.CurrentDocId;
            if (d != null && map.TryGetValue(d, out var can))
            {
                h.ApplyPermission(can);
            }
        }
    }
}
