/*
 * Runs the member-facing side of a shared space. It asks the local member for a name and email,
 * and runs a three-second poll that reads core state off the UI thread. The poll then acts on the
 * UI thread: it shows join-approval prompts and removal notices, and refreshes request badges for
 * background spaces. A space the member was removed from is auto-cleaned or locked, and the member
 * is asked whether to keep the folder or move it to the Recycle Bin. The shared `_userModalUp`
 * flag lets only one of these prompts be open at a time. Poll flags gate re-entry, and
 * `_app`/`_activeVaultId` are re-checked after each await so stale results are dropped. The file
 * also opens the single reusable space-information window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow {
  // ===================================================================
  //   이 기기의 사용자 / 참여 요청 審查
  // ===================================================================

  void ShowIdentityDialog() {
    var s = Strings;
    var win = NewModal(s["identity.title", "이 기기의 사용자"], 400);
    var root = new StackPanel { Margin = new Thickness(20) };
    root.Children.Add(Body(s["identity.body", ""]));
    var nameBox = LabeledBox(root, s["identity.name", "이름"]);
    var emailBox = LabeledBox(root, s["identity.email", "이메일"]);
    var error = ErrorLine();
    root.Children.Add(error);

    var buttons = ButtonRow();
    var close = new Button { Content = s["identity.close_vault", "볼트 닫기"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0) };
    // Only the name is required; the email box re-evaluates the same rule, so an empty email never
    // blocks submit.
    var submit = new Button { Content = s["identity.submit", "계속"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
    buttons.Children.Add(close);
    buttons.Children.Add(submit);
    root.Children.Add(buttons);
    win.Content = root;

    submit.IsEnabled = false;
    // `busy` covers the awaited core call, so an edit during it cannot re-enable submit.
    bool busy = false;
    nameBox.TextChanged += (_, _) => submit.IsEnabled = !busy && nameBox.Text.Trim().Length > 0;
    emailBox.TextChanged += (_, _) => submit.IsEnabled = !busy && nameBox.Text.Trim().Length > 0;

    // Any close that is not a successful submit leaves `closed` true, and the vault is closed once
    // ShowDialog returns.
    bool closed = false;
    close.Click += (_, _) => { closed = true; win.Close(); };
    submit.Click += async (_, _) => {
      string name = nameBox.Text.Trim(), email = emailBox.Text.Trim();
      busy = true; submit.IsEnabled = false; close.IsEnabled = false; error.Visibility = Visibility.Collapsed;
      try {
        // First human identity only — after that a second identity would be an
        // administrator path, which is not modeled.
        var deviceName = DeviceDisplayName;
        await Task.Run(() => _app.VaultAdoptIdentity(name, email, deviceName, PlatformTag));
        // The timer is stopped before the re-wrap prompt takes over, so no tick runs a join review
        // in between; the prompt starts it again.
        _usersPollTimer?.Stop();
        PromptRewrapPassword();
        // `busy` stays true on success, so the Closing handler below leaves `closed` false and the
        // vault stays open.
        win.Close();
      } catch (Exception e) { ShowError(error, ErrorText(e)); busy = false; close.IsEnabled = true; }
    };
    // X must not leave an unnamed nonadministrative Member behind; closing is
    // not success, so the workspace collapses to the lock screen.
    win.Closing += (_, _) => { if (!busy) closed = true; };
    // ShowDialog blocks until the window closes, so `closed` is final when read below.
    win.ShowDialog();
    if (closed) CloseVault();
  }

  /// <summary>Local identity, resilient to a locked or mid-teardown handle.</summary>
  IdentityFfi? SafeIdentity() {
    // Any exception, such as a locked or disposed handle, yields null rather than propagating into
    // UI code.
    try { return _app.VaultLocalIdentity(); } catch { return null; }
  }

  /// <summary>The standing better-than-nothing join-request listener:
  /// UX only, never membership. It MUST NOT call sync — polling is
  /// passive so the delivery cursor stays under review-then-act control.</summary>
  void StartUsersPoll() {
    // Stopping first guarantees a single timer, so repeated starts never double the tick rate.
    StopUsersPoll();
    // DispatcherTimer ticks on the UI thread, so UsersPollTick may touch window state directly
    // before its own off-thread read.
    _usersPollTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
    _usersPollTimer.Tick += (_, _) => UsersPollTick();
    _usersPollTimer.Start();
  }

  void StopUsersPoll() { _usersPollTimer?.Stop(); _usersPollTimer = null; }

  /// <summary>A `request-join` command arrived while this device already holds
  /// the lease: show the review prompt at once instead of waiting for the poll.</summary>
  internal void OnJoinRequested() => UsersPollTick();

  // --- Per-tick poll, off the UI thread ---------------------------------
  // Everything the 3 s tick reads is a core CALL: a blocking `bridge.call`
  // that round-trips the bridge process, and the core can hold the Space
  // busy while it pushes or pulls (a peer's backup). Reading them on the UI
  // thread stalled the whole window each tick — most visible during backup.
  //
  // One Task.Run now reads the lot (the core serializes callers on its own
  // `call_lock`, so parallel reads would only queue behind each other), and
  // the results are acted on once, on the UI thread. `_usersPollRunning` is
  // the re-entrancy gate: a read can outlast the 3 s interval.

  /// <summary>Every value one tick's bridge reads produce, gathered
  /// off-thread. A null slot means that read failed this tick.</summary>
  sealed record UsersPollRead(
    RemovedRead? Removed,
    bool HasIdentity,
    JoinRequestFfi? FirstRequest);

  /// <summary>
  /// Key is the removal-notice string key, ByRoster whether the roster removed this member,
  /// Verification the removal verification state.
  /// </summary>
  sealed record RemovedRead(string? Key, bool ByRoster, string? Verification);

  async void UsersPollTick() {
    // A sheet or modal already waiting must not stack more (a second prompt
    // while one is open would double-answer; removal must not flap below it).
    if (_userModalUp || TearingDown || _usersPollRunning) return;
    // Captured before the await so the results can be matched to the handle and space they were
    // read from.
    var app = _app;
    string? vault = _activeVaultId;
    if (!SafeBool(() => app.IsUnlocked())) return;

    // The non-focused Spaces' light poll (header badge) rides the same tick
    // on its own off-thread read.
    PollBackgroundSessions();

    // A tick only polls while the focused Space is unlocked, so one read
    // covers both own-Member facts (a removed key is never cleared without
    // our own lock).
    _usersPollRunning = true;
    UsersPollRead read;
    try {
      // ReadUsersPoll is static and receives the captured handle, so nothing on the window is
      // touched off-thread.
      read = await Task.Run(() => ReadUsersPoll(app));
    } catch {
      return; // teardown mid-read: the next tick starts on a live set again.
    } finally {
      // The gate is released on every outcome, including a faulted read, so one failure cannot
      // stop later ticks.
      _usersPollRunning = false;
    }
    // A space switch, handle swap, lock or modal opened during the await makes this read stale; it
    // is dropped rather than applied to the wrong space.
    if (TearingDown || _userModalUp || !ReferenceEquals(app, _app)
        || vault != _activeVaultId || !SafeBool(() => app.IsUnlocked())) return;

    // Identity and handle are valid from here.
    _identityKnown = (app, read.HasIdentity);
    // Only a notice or a retire prompt ends the tick here; after a cleanup or no removal the
    // remaining checks still run.
    if (ApplyRemovedStep(read.Removed) is RemovedStep.Notice or RemovedStep.RetireCopy) return;

    // A personal deletion its owner held for this destination presents for
    // confirmation the way a join request does.
    PollHeldDeletions();

    PollAtRestNotice();

    // Requests can only be admitted by an already-named administrator:
    // without a local identity there is nothing to review yet.
    if (!read.HasIdentity) return;

    // Re-wrap is a step of the QR join the user entered on the security sheet,
    // so the reader's prompt waits behind that sheet — a window per
    // ~3 s tick for the whole time it is open just spams the PC. The core
    // keeps polling after the reader wrote the file, so the prompt follows as
    // soon as the sheet closes, unless the folder turned out not to be a Space
    // (then no re-wrap guidance exists and the join already said what to do).
    MaybeShowSecuritySheet();
    if (_userModalUp || _securitySheetUp) return;

    // While the approval prompt is open, `_userModalUp` keeps later ticks
    // from stacking another one.
    var req = read.FirstRequest;
    if (req is null) return;
    _userModalUp = true;
    // The finally reopens the gate even if the approval dialog throws, so the poll never stays
    // blocked.
    try { ShowJoinApprovalDialog(req); } finally { _userModalUp = false; }
  }

  /// <summary>The core read one tick needs, entirely off the UI thread. The
  /// identity/request reads keep their independent null-on-failure slots;
  /// the removed notice is one core CALL's three facts, gathered together.</summary>
  static UsersPollRead ReadUsersPoll(QuanotroApp app) {
    // A null known verification means the verification is fetched from the core only when the
    // roster removal flag is set.
    var removed = ReadRemovedNotice(app, null);
    bool hasIdentity;
    try { hasIdentity = app.VaultLocalIdentity() is not null; } catch { hasIdentity = false; }
    JoinRequestFfi? first = null;
    // Join requests are read only when a local identity exists, since nobody could admit them
    // otherwise; only the first request is kept for the prompt.
    if (hasIdentity) {
      try {
        var requests = app.JoinRequests();
        if (requests.Length > 0) first = requests[0];
      } catch {
        // Keep the poll calm; the next short-poll tick reads again.
      }
    }
    return new UsersPollRead(removed, hasIdentity, first);
  }

  /// <summary>The light poll for the Spaces that are NOT the focused one: it
  /// refreshes their pending-request badges, cleans up those whose removal is
  /// verified, and takes down one whose removal still needs the keep/move
  /// question. The reads run off the UI thread; `_backgroundPollRunning` is
  /// its re-entrancy gate.</summary>
  bool PollBackgroundSessions() {
    // One background pass at a time; a tick that finds one running skips it entirely.
    if (_backgroundPollRunning) return false;
    // The session list is snapshotted on the UI thread so the worker never enumerates `_sessions`
    // while the UI thread changes it.
    var sessions = _sessions.Values.Where(s => s.VaultId != _activeVaultId).ToList();
    if (sessions.Count == 0) return false;
    _backgroundPollRunning = true;
    Task.Run(() => {
      var removed = new List<(VaultSession Session, string Path)>();
      var verified = new List<VaultSession>();
      var counts = new List<(VaultSession Session, int Count)>();
      foreach (var session in sessions) {
        var app = session.App;
        if (SafeBool(() => app.VaultSelfRemovedByRoster())) {
          // A failed verification read becomes "" and so counts as unverified, which routes the
          // space to the keep/move question instead of silent cleanup.
          if ((SafeStr(() => app.RemovalVerification()) ?? "") == "verified") {
            verified.Add(session);
          } else {
            // The core's own path is preferred, with the session's stored path as fallback when
            // that read fails.
            removed.Add((session, SafeStr(() => app.VaultPath()) ?? session.Path));
          }
        } else {
          int count;
          // A failed request read shows as zero pending requests for that space this pass.
          try { count = app.JoinRequests().Length; } catch { count = 0; }
          counts.Add((session, count));
        }
      }
      return (removed, verified, counts);
    }).ContinueWith(t => Dispatcher.BeginInvoke(new Action(() => {
      // The gate is cleared before any early return, so a fault or teardown still lets the next
      // pass run.
      _backgroundPollRunning = false;
      if (t.IsFaulted) return;
      if (TearingDown) return;
      var (removed, verified, counts) = t.Result;
      foreach (var session in verified) {
        // Focus or sessions may have changed during the read, so each result is applied only if
        // the space is still open and still in the background.
        if (_sessions.ContainsKey(session.VaultId) && session.VaultId != _activeVaultId) {
          AutoCleanUpRemovedSpace(session.VaultId);
        }
      }
      bool changed = false;
      foreach (var (session, count) in counts) {
        if (_sessions.ContainsKey(session.VaultId) && session.VaultId != _activeVaultId
            && count != session.JoinRequestCount) {
          session.JoinRequestCount = count;
          changed = true;
        }
      }
      // Rails are rebuilt once for all badge changes rather than per space.
      if (changed) RebuildRails();
      foreach (var (session, path) in removed) {
        // An open modal, or a removed session already gone from `_sessions`, ends this pass; the
        // remaining removed spaces wait for later passes.
        if (!_sessions.ContainsKey(session.VaultId) || _userModalUp) return;
        if (!_keptRemovedIds.Contains(session.VaultId)) {
          // At most one removed space is taken down per pass, so the keep/move question is asked
          // for one space at a time.
          _ = TakeDownRemovedBackgroundSpace(session, path);
          return;
        }
      }
    })));
    return false;
  }

  /// <summary>Takes a removed background Space off this window: its session
  /// goes, its core handle stops syncing and locks, and then the keep/move
  /// question is asked over whatever workspace is still open.</summary>
  async Task TakeDownRemovedBackgroundSpace(VaultSession session, string path) {
    string vaultId = session.VaultId;
    _recorder?.StopForLock(vaultId);
    _transcriber?.CancelForLock(vaultId);
    _securityByVault.Remove(vaultId);
    // If the session is already gone, another path tore it down; returning keeps the teardown from
    // running twice.
    if (!_sessions.Remove(vaultId)) return;
    RebuildRails();
    var app = session.App;
    // Sync is stopped before locking, and each step swallows its own error, so a failed stop still
    // lets the lock run.
    await Task.Run(() => {
      try { app.SyncStop(); } catch { }
      try { app.Lock(); } catch { }
    });
    // The await can span a modal opening or app teardown; in either case the question is not asked
    // now.
    if (_userModalUp || TearingDown) return;
    // Only the first pending removed space is recorded; one already waiting for its answer is not
    // overwritten.
    if (_removedVaultPath is null) {
      _removedVaultPath = path;
      _removedVaultId = vaultId;
    }
    AskRetireRemovedCopy(ActiveSession is not null);
  }

  /// <summary>Removed-notice facts, preferring the notice write's verification
  /// (fewer core calls on the common tick — the join path reads it there
  /// itself just before drawing the damaged prompt).</summary>
  RemovedStep ApplyRemovedNotice(string? knownVerification = null) =>
    ApplyRemovedStep(ReadRemovedNotice(_app, knownVerification));

  /// <summary>The removed-notice core CALLS, off-thread safe: a null
  /// verification is read from the core (one extra call) only when needed.</summary>
  static RemovedRead? ReadRemovedNotice(QuanotroApp app, string? knownVerification) {
    try {
      var key = app.VaultRemovedNoticeKey();
      var byRoster = app.VaultSelfRemovedByRoster();
      // Example: with no known value and ByRoster false, the result is "none" after two core
      // calls; with ByRoster true a third call reads the real verification.
      var verification = knownVerification
        ?? (byRoster ? app.RemovalVerification() : "none");
      return new RemovedRead(key, byRoster, verification);
    } catch {
      // Any failure yields null, which ApplyRemovedStep treats as nothing to do this round.
      return null;
    }
  }

  /// <summary>
  /// Applies one removed-notice read; returns what the caller's bootstrap
  /// should do next. The notice is member-visible UX only:
  /// received removal takes the Space DOWN
  /// (auto-clean) and never re-locks and never rotates.
  /// </summary>
  RemovedStep ApplyRemovedStep(RemovedRead? read) {
    // A failed read leaves `_peerNoticeShown` untouched, so a notice already shown is not repeated
    // just because one read failed.
    if (read is null) return RemovedStep.Nothing;
    var key = read.Key;
    var step = SecurityRules.RemovedVaultStep(key, read.ByRoster, read.Verification);
    switch (step) {
      case RemovedStep.CleanUp:
        // Auto-clean: take everything local about this
        // Space down WITHOUT re-locking and WITHOUT rotating — the Member had
        // no Space Key to wear out.
        {
          var removedId = _activeVaultId;
          if (removedId is not null) {
            // The poll stops before cleanup so no later tick reads through the handle being taken
            // down.
            StopUsersPoll();
            AutoCleanUpRemovedSpace(removedId);
          }
        }
        break;
      case RemovedStep.Nothing:
        // Clearing the shown key lets the same notice appear again if a removal later recurs.
        _peerNoticeShown = "";
        break;
      case RemovedStep.Notice:
        // Each distinct notice key is shown once; if a modal is up it is not marked shown, so a
        // later tick shows it.
        if (_peerNoticeShown != key && !_userModalUp) {
          _peerNoticeShown = key!;
          _userModalUp = true;
          try {
            // The notice key itself is the string resource key for the message body.
            MessageBox.Show(this, Strings[key!, ""], Strings["users.removed_cleanup_title", "이 저장소에서 내보내졌습니다"],
              MessageBoxButton.OK, MessageBoxImage.Information);
          } finally { _userModalUp = false; }
        }
        break;
      case RemovedStep.RetireCopy:
        // Escape path only: the Space is already recorded as Register-removed
        // and this device has no cleanable workspace to finish the receipt.
        // Do NOT enter a Space Cleanup Suppression origin window here: this
        // failed-cleanup path never promises success.
        if (_activeVaultId is not { } retiredId || !_keptRemovedIds.Contains(retiredId)) {
          // An earlier pending removed space keeps its place in the keep/move question.
          if (_removedVaultPath is null) {
            _removedVaultPath = SafeStr(() => _app.VaultPath());
            _removedVaultId = _activeVaultId;
          }
          StopUsersPoll();
          DoLock();
          AskRetireRemovedCopy();
        }
        break;
    }
    return step;
  }

  /// <summary>Locks are teardown: a removed Member keeps no current Space Key
  /// (bridge contract). A collapsed Space only ASKS for the
  /// final step — the keep/move dialog — which moves the folder to the
  /// Recycle Bin when the human chooses so.</summary>
  void AskRetireRemovedCopy(bool overWorkspace = false) {
    var path = _removedVaultPath;
    // With no pending path or another modal open, nothing is asked; the pending path stays set for
    // a later call.
    if (path is null || _userModalUp) return;
    _userModalUp = true;
    try {
      var s = Strings;
      // A failed move loops back here with the reason on top; the detail rides
      // under the fixed question (same error-line shape as every modal here).
      string lastFailure = "";
      // The loop only ends through keep, a successful recycle, or an exception; every failed move
      // shows the dialog again with the reason.
      for (;;) {
        var win = NewModal(s["users.removed_cleanup_title", "이 저장소에서 내보내졌습니다"], 430);
        var root = new StackPanel { Margin = new Thickness(20) };
        if (lastFailure.Length > 0) {
          var err = ErrorLine();
          err.Text = lastFailure;
          err.Visibility = Visibility.Visible;
          root.Children.Add(err);
        }
        root.Children.Add(Body(s["users.removed_cleanup_body", ""]));
        var buttons = ButtonRow();
        // IsCancel makes Escape act as keep, and closing with X also leaves `wantsTrash` false, so
        // every non-trash exit counts as keeping the copy.
        var keep = new Button { Content = s["users.removed_cleanup_keep", "남겨두기"], Padding = new Thickness(14, 4, 14, 4), Margin = new Thickness(0, 0, 8, 0), IsCancel = true };
        var trash = new Button { Content = s["users.removed_cleanup_trash", "휴지통으로 옮기기"], Padding = new Thickness(14, 4, 14, 4), IsDefault = true };
        buttons.Children.Add(keep);
        buttons.Children.Add(trash);
        root.Children.Add(buttons);
        win.Content = root;
        bool wantsTrash = false;
        keep.Click += (_, _) => win.Close();
        trash.Click += (_, _) => { wantsTrash = true; win.Close(); };
        win.ShowDialog();
        if (!wantsTrash) {
          // "Keep" must NOT repeat on every poll tick: remember this device
          // kept its copy, so later ticks do not ask again.
          if (_removedVaultId is { Length: > 0 } keptId) _keptRemovedIds.Add(keptId);
          _removedVaultPath = null;
          _removedVaultId = null;
          return;
        }
        // Finish the workspace receipt locally first (registry row removal)
        // and only THEN touch the folder, so the registry entry goes strictly
        // before the Recycle Bin move.
        WaitForLockPumping();
        var removedVault = _removedVaultId;
        if (removedVault is { Length: > 0 }) {
          // Registry errors are swallowed so the folder move is still attempted.
          try { _vaults.Remove(removedVault); } catch { }
        } else {
          // Without a vault id, the pending entry is forgotten by folder path instead.
          try { _pending.ForgetVault(path); } catch { }
        }
        if (RecycleFolder(path, out string failure)) {
          _removedVaultPath = null;
          _removedVaultId = null;
          _peerNoticeShown = "";
          // The whole Space copy is gone from this device:
          // any session over it was already torn down by the notice path, so
          // the last existing Space shows the lock screen; while other
          // workspaces remain, stay on that workspace's own lock screen.
          ReloadRegistry();
          if (overWorkspace && ActiveSession is not null) RebuildRails();
          else ShowLockScreen();
          return;
        }
        // The registry row was already removed above, so it is reloaded even when the move failed.
        ReloadRegistry();
        // The failure reason is substituted into the message through the {error} placeholder.
        lastFailure = s["users.removed_cleanup_failed", "휴지통으로 옮기지 못했습니다: {error}.", new[] { ("error", failure) }];
      }
    } finally {
      // The finally reopens the modal gate on every exit, including an exception inside the loop.
      _userModalUp = false;
    }
  }

  /// <summary>Moves a Space folder to the OS Recycle Bin — never a plain
  /// delete. Returns false (with the reason) when the folder cannot be
  /// recycled: a non-fixed volume has no usable bin to flush, and a failed
  /// move must not silently fall back to deleting.</summary>
  static bool RecycleFolder(string path, out string reason) {
    // An unsuitable volume stops here, before any deletion call is made.
    if (!HasRecycleBin(path, out reason)) return false;
    try {
      // UICancelOption.ThrowException makes a cancelled error dialog throw, so cancelling reports
      // failure instead of looking like success.
      Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(
        path,
        Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
        Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
        Microsoft.VisualBasic.FileIO.UICancelOption.ThrowException);
      reason = "";
      return true;
    } catch (Exception ex) {
      reason = ex.Message;
      return false;
    }
  }

  /// <summary>True when the Space folder's volume has a usable recycle bin.
  /// Only a fixed local drive qualifies. Every other volume — removable,
  /// network redirected, or one Windows reports as non-fixed — is kept
  /// instead of recycled, and the failure is said out loud.</summary>
  static bool HasRecycleBin(string path, out string reason) {
    string root;
    try {
      // GetFullPath resolves relative paths so the root belongs to the actual target volume;
      // invalid paths throw and are reported as the reason.
      var full = System.IO.Path.GetFullPath(path);
      root = System.IO.Path.GetPathRoot(full) ?? "";
    } catch (Exception ex) {
      reason = ex.Message;
      return false;
    }
    try {
      // Example: "D:\Spaces\A" has root "D:\", which passes if Windows reports a fixed drive;
      // "\\host\share\A" has a root starting with \\ and is refused.
      if (root.Length > 0 && !root.StartsWith(@"\\", StringComparison.Ordinal)
          && new System.IO.DriveInfo(root).DriveType == System.IO.DriveType.Fixed) {
        reason = "";
        return true;
      }
    } catch { }
    // The message names both the drive root and the folder path, so the user knows which folder
    // was left in place.
    reason = $"{root} 드라이브에는 휴지통이 없어 폴더를 지우지 않고 그대로 두었습니다 ({path})";
    return false;
  }

  // --- Small modal helpers ----------------------------------------------

  internal Window NewModal(string title, double width) {
    // Owner plus CenterOwner keeps the modal centred on and above this window;
    // SizeToContent.Height lets the fixed width wrap text to any height.
    var win = new Window {
      Title = title, Width = width, SizeToContent = SizeToContent.Height,
      WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = this,
      ResizeMode = ResizeMode.NoResize, ShowInTaskbar = false,
    };
    win.FontFamily = FontFamily; // theme font follows the shell
    return win;
  }

  static TextBlock Body(string text) => new() {
    Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 12),
  };

  /// <summary>
  /// Starts collapsed so it takes no space until ShowError fills it.
  /// </summary>
  static TextBlock ErrorLine() => new() {
    Foreground = System.Windows.Media.Brushes.Firebrick,
    TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10), Visibility = Visibility.Collapsed,
  };

  static void ShowError(TextBlock block, string text) {
    block.Text = text;
    block.Visibility = Visibility.Visible;
  }

  static StackPanel ButtonRow() => new() {
    Orientation = System.Windows.Controls.Orientation.Horizontal,
    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
    Margin = new Thickness(0, 6, 0, 0),
  };

  /// <summary>
  /// The label and box are appended in order to the given panel; only the box is returned for
  /// reading its text.
  /// </summary>
  static TextBox LabeledBox(System.Windows.Controls.Panel parent, string label) {
    parent.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 0, 0, 4) });
    var box = new TextBox { Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 10) };
    parent.Children.Add(box);
    return box;
  }

  // ===================================================================
  //   저장소 정보 — a separate information window over the main one.
  //   Closing it brings the main view back unless the whole window is
  //   closing anyway.
  // ===================================================================

  internal async void ShowVaultInfo(string vaultId) {
    // An unknown space or a closing app opens nothing.
    if (RegistryEntry(vaultId) is null || TearingDown) return;
    // Info is an orientation command: a background Space is focused first and
    // THEN takes the page, so no core session is ever torn down for it.
    if (vaultId != _activeVaultId && _sessions.ContainsKey(vaultId)) {
      // A switch failure is shown and the information window is not opened.
      try { await SwitchTo(vaultId); }
      catch (Exception ex) {
        MessageBox.Show(this, ErrorText(ex), Strings["sidebar.vault_info", "저장소 정보"], MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }
    }
    if (ActiveSession is null) return;
    // The space id is recorded, then the window is opened, built and polled in that order.
    _vaultInfoId = vaultId;
    OpenVaultInfoWindow();
    BuildVaultInfo();
    StartVaultInfoPoll();
  }

  /// <summary>Creates the shared information window once; later openers
  /// refresh its title and bring it forward. Closing it brings the workspace
  /// back beneath (HideVaultInfoPage).</summary>
  void OpenVaultInfoWindow() {
    // Only one information window exists; a second open reuses it, restoring it from minimized and
    // bringing it forward.
    if (_vaultInfoWindow is { } open) {
      UpdateVaultInfoTitle();
      if (open.WindowState == WindowState.Minimized) open.WindowState = WindowState.Normal;
      open.Activate();
      return;
    }
    // The view is parked in the workspace's grid until now; an element has one parent.
    (VaultInfoPanel.Parent as Grid)?.Children.Remove(VaultInfoPanel);
    // A normal window over the main one: its own chrome and close button;
    // minimize lets the main window come forward while the info one remains.
    var window = new Window {
      Width = 880, Height = 620, MinWidth = 760, MinHeight = 520,
      WindowStartupLocation = WindowStartupLocation.CenterOwner,
      Owner = this, ShowInTaskbar = false, FontFamily = FontFamily,
      Content = VaultInfoPanel,
    };
    // The same themed surface as settings.
    window.SetResourceReference(Control.BackgroundProperty, "ThemeWindowBg");
    window.SetResourceReference(Control.ForegroundProperty, "ThemeText");
    SettingsChrome.FollowTheme(window);
    // The shared panel is made visible because the window is its only host.
    VaultInfoPanel.Visibility = Visibility.Visible; // the page IS the view it lives in
    SettingsChrome.AttachSearch(VaultInfoPanel.Tabs, Strings["editor.db.search", "검색"], null, UpdateVaultInfoDividers);
    window.Closed += (_, _) => {
      // The page IS this window's content; clear it so it does not dangle
      // after the window is gone, then return the main view unless this is
      // the window closing with the app.
      window.Content = null;
      _vaultInfoWindow = null;
      // `_vaultInfoClosing` marks a close that comes with the app, which skips restoring the main
      // view.
      if (!_vaultInfoClosing) HideVaultInfoPage();
    };
    _vaultInfoWindow = window;
    UpdateVaultInfoTitle();
    window.Show();
  }
}
