/*
 * Builds the right-hand document info panel by appending controls to InfoRoot in call order:
 * version history rows with restore buttons, a header and value editor for each property key, a
 * lock checkbox, and plain text editors. Edits go back through SetProp or SetManyProps, and the
 * lock path also calls FlushProps. Every change handler returns early while _buildingInfo is set,
 * so building the panel writes nothing back. Version restore and locking are async, and both end
 * by rebuilding the panel with BuildInfoPanel so it shows the new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using uniffi.quanotro_ffi;

namespace SoldaNex;

/// Page information — an attribute list in the right panel.
/// Auto attributes are read-only; each row header has a visibility toggle at its right.
public partial class MainWindow : Window
{
    /// 문서 정보 하단에 버전 히스토리 섹션 추가.
    private void AddVersionHistorySection(string docId, uniffi.quanotro_ffi.DocVersionInfo[] versions)
    {
        // The divider and heading come first, so the version section follows whatever rows were
        // already added to InfoRoot.
        AddDivider();
        InfoRoot.Children.Add(new TextBlock
        {
            Text = Strings["props.version_history", "버전 히스토리"],
            FontWeight = FontWeights.SemiBold, FontSize = 12, Margin = new Thickness(0, 2, 0, 6)
        });
        // With no versions, a gray placeholder replaces the rows and the method returns, so no
        // restore buttons appear.
        if (versions.Length == 0)
        {
            InfoRoot.Children.Add(new TextBlock
            {
                Text = Strings["props.version_history_empty", "이전 버전이 없습니다."],
                FontSize = 11, Foreground = Brushes.Gray, Margin = new Thickness(0, 0, 0, 4)
            });
            return;
        }
        foreach (var v in versions)
        {
            // The click lambda captures this per-row copy, so each button restores its own
            // version.
            var ver = v;
            // LastChildFill is false, so the text stack does not stretch. The restore button is
            // docked right and added first, so it holds the right edge.
            var row = new DockPanel { Margin = new Thickness(0, 0, 0, 6), LastChildFill = false };
            var restore = new Button
            {
                Content = Strings["props.version_restore", "복원"],
                Padding = new Thickness(8, 1, 8, 1), FontSize = 11
            };
            restore.Click += (_, _) => RestoreDocVersion(docId, ver);
            DockPanel.SetDock(restore, Dock.Right);
            row.Children.Add(restore);
            var textStack = new StackPanel();
            textStack.Children.Add(new TextBlock { Text = VersionDate(ver.createdAt), FontSize = 12 });
            textStack.Children.Add(new TextBlock
            {
                Text = VersionSubtitle(ver), FontSize = 11, Foreground = Brushes.Gray,
                TextTrimming = TextTrimming.CharacterEllipsis
            });
            row.Children.Add(textStack);
            InfoRoot.Children.Add(row);
        }
    }

    /// 선택한 버전으로 되돌리기(현재 내용을 새 버전으로 먼저 저장해 되돌리기 자체도 되돌릴 수 있다).
    private async void RestoreDocVersion(string docId, uniffi.quanotro_ffi.DocVersionInfo v)
    {
        // Any result other than OK, including closing the dialog, leaves the document unchanged.
        if (MessageBox.Show(this,
                Strings["props.version_restore_msg", "이 버전으로 되돌릴까요? 현재 내용은 새 버전으로 기록됩니다."],
                Strings["props.version_restore_title", "버전 복원"],
                MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
        // After each await, the captured app is compared with _app. If _app was replaced
        // meanwhile, the method stops, so an old session does not refresh the new one.
        var app = _app;  // UI 스레드에서 캡처 — 백그라운드 안전
        try
        {
            // The restore is sent through CoreWrites.RunAsync with the version's id. Refreshing
            // the tree, reopening the note and rebuilding the panel happen only after it
            // completes.
            await CoreWrites.RunAsync(() => app.RestoreDocVersion(docId, v.id));
            if (app != _app) return;
            await RefreshTreeAsync();
            if (app != _app) return;
            var meta = ResolveDocMeta(docId);
            // If ResolveDocMeta finds no metadata, the note is not reopened, but the panel is
            // still rebuilt.
            if (meta != null) OpenNote(meta, false);  // 패널 본문 재구독(복원된 내용 반영)
            _infoLoaded = null;
            BuildInfoPanel(docId);
        }
        catch (Exception exc)
        {
            // An exception from the restore, the tree refresh or the rebuild ends here and is
            // shown as one error dialog.
            MessageBox.Show(this, ErrorText(exc), Strings["props.version_restore_failed", "버전 복원 실패"]);
        }
    }

    /// <summary>
    /// Shows the time in local time to the minute. For example, epochMs 0 on a UTC+9 machine gives
    /// "1970-01-01 09:00".
    /// </summary>
    private static string VersionDate(long epochMs) =>
        DateTimeOffset.FromUnixTimeMilliseconds(epochMs).LocalDateTime.ToString("yyyy-MM-dd HH:mm");

    private string VersionSubtitle(uniffi.quanotro_ffi.DocVersionInfo v)
    {
        // Only "sync_apply" and "delete" get their own labels. Any other source, including null,
        // uses the edit label.
        string source = v.source switch
        {
            "sync_apply" => Strings["props.version_source_sync", "동기화"],
            "delete" => Strings["props.version_source_delete", "삭제"],
            _ => Strings["props.version_source_edit", "편집"],
        };
        // A null or empty title leaves only the source label. Otherwise, for example, a deleted
        // version titled "Plan" reads as the delete label, then " · Plan".
        return string.IsNullOrEmpty(v.title) ? source : $"{source} · {v.title}";
    }

    #region Property Rows

    /// <summary>
    /// A missing key or JSON null gives "". A number or boolean makes GetValue throw, and the catch
    /// also gives "".
    /// </summary>
    private static string GetStr(JsonObject o, string key)
    {
        // GetValue<string>() throws for non-string values — those read as empty.
        try { return o[key]?.GetValue<string>() ?? ""; }
        catch { return ""; }
    }

    /// <summary>
    /// The value must be a JsonValue readable as double, long or int, tried in that order. A
    /// missing key gives dflt, and so does any value none of these reads accept.
    /// </summary>
    private static double GetNum(JsonObject o, string key, double dflt) =>
        o[key] is JsonValue v && (v.TryGetValue(out double d) || v.TryGetValue(out long l) || v.TryGetValue(out int i)) ? v switch
        {
            _ when v.TryGetValue(out double dd) => dd,
            _ when v.TryGetValue(out long ll) => ll,
            _ when v.TryGetValue(out int ii) => ii,
            _ => dflt
        } : dflt;

    /// 키별 행 구성 — 표시 체크박스 + 라벨 + 값 편집기.
    private void AddPropRow(string docId, string key, Dictionary<string, string> computed)
    {
        // Both the header checkbox and the editors read from the document's props.
        var props = EnsureProps(docId);
        AddRowHeader(docId, key);
        // Auto keys show the value from computed. A key absent from computed gives "", which
        // AddReadonlyValue shows as "—".
        if (DocProps.AutoKeys.Contains(key))
        {
            AddReadonlyValue(computed.GetValueOrDefault(key, ""));
            return;
        }
        // A key matched by no case gets only its header row, with no value editor.
        switch (key)
        {
            case "type":
                // An empty type is shown as "Note". The fallback is only written if the user edits
                // the box.
                AddTextValue(GetStr(props, key) is { Length: > 0 } t ? t : "Note",
                    v => SetProp(docId, key, JsonValue.Create(v)));
                break;
            case "author":
                // An empty author is shown as _defaultAuthor. As with type, nothing is stored
                // until the text changes.
                AddTextValue(GetStr(props, key) is { Length: > 0 } a ? a : _defaultAuthor,
                    v => SetProp(docId, key, JsonValue.Create(v)));
                break;
            case "description":
                AddTextValue(GetStr(props, key), v => SetProp(docId, key, JsonValue.Create(v)),
                    multiline: true);
                break;
            case "icon":
                AddIconEditor(docId, props);
                break;
            case "width":
                AddSegmented(
                    [
                        (Strings["props.width_default", "기본"], "default"),
                        (Strings["props.width_medium", "중간"], "medium"),
                        (Strings["props.width_wide", "넓게"], "wide"),
                        (Strings["props.width_full", "전체"], "full"),
                    ],
                    GetStr(props, key) is { Length: > 0 } w ? w : "medium",
                    v => SetProp(docId, key, JsonValue.Create(v)));
                break;
            case "title_align":
            // title_align and align share one editor, but each writes under its own key.
            case "align":
                AddSegmented(
                    [
                        (Strings["props.align_left", "왼쪽"], "left"),
                        (Strings["props.align_center", "가운데"], "center"),
                        (Strings["props.align_right", "오른쪽"], "right"),
                    ],
                    GetStr(props, key) is { Length: > 0 } al ? al : "left",
                    v => SetProp(docId, key, JsonValue.Create(v)));
                break;
            case "bg_color":
            case "note_bg_color":
            case "text_color":
                AddColorEditor(docId, key, GetStr(props, key));
                break;
            case "cover_image":
            case "background_image":
                AddImageEditor(docId, key, GetStr(props, key));
                break;
            case "cover_spacing":
                // The default is 8 and the range is 0 to 30. The int cast truncates, so a stored
                // 12.7 is shown as 12.
                AddNumberValue((int)GetNum(props, key, 8), 0, 30,
                    n => SetProp(docId, key, JsonValue.Create(n)));
                break;
            case "color_tags":
                // Both tag keys use the chip editor; only color_tags gets colored chips.
                AddChipsEditor(docId, key, colored: true);
                break;
            case "word_tags":
                AddChipsEditor(docId, key, colored: false);
                break;
        }
    }

    /// Row header — visibility checkbox (right) + bold label.
    private void AddRowHeader(string docId, string key)
    {
        var header = new DockPanel { Margin = new Thickness(0, 0, 0, 4) };
        // IsChecked is set in the initializer before the handlers are attached, so the initial
        // value fires neither ToggleVisible call.
        var rising = new CheckBox
        {
            IsChecked = DocProps.IsVisible(key, EnsureProps(docId)),
            VerticalAlignment = VerticalAlignment.Center,
        };
        rising.Checked += (_, _) => ToggleVisible(docId, key, true);
        rising.Unchecked += (_, _) => ToggleVisible(docId, key, false);
        // The checkbox is docked right and added before the label, so the label takes the
        // remaining width on the left.
        DockPanel.SetDock(rising, Dock.Right);
        header.Children.Add(rising);
        header.Children.Add(new TextBlock
        {
            Text = DocProps.Label(Strings, key),
            FontWeight = FontWeights.SemiBold, FontSize = 12,
        });
        InfoRoot.Children.Add(header);
    }

    private void AddLockRow(string docId, bool locked)
    {
        // IsChecked is set before the handlers are attached, so showing the current lock state
        // does not call SetLocked.
        var lockCheck = new CheckBox
        {
            Content = new TextBlock
            {
                Text = DocProps.Label(Strings, "locked"),
                FontWeight = FontWeights.SemiBold, FontSize = 12,
            },
            IsChecked = locked, Margin = new Thickness(0, 0, 0, 4),
        };
        lockCheck.Checked += (_, _) => SetLocked(docId, true);
        lockCheck.Unchecked += (_, _) => SetLocked(docId, false);
        InfoRoot.Children.Add(lockCheck);
        InfoRoot.Children.Add(new TextBlock
        {
            Text = Strings["props.locked_hint",
                "잠그면 이 노트의 내용, 제목, 속성을 바꿀 수 없습니다. 다른 폴더로 옮기거나 휴지통에 넣을 수는 있습니다."],
            FontSize = 11, Foreground = Brushes.Gray, TextWrapping = TextWrapping.Wrap,
            Margin = new Thickness(0, 0, 0, 4),
        });
    }

    /// Lock toggle. On lock, pending edits in every host are flushed before the lock is written.
    private async void SetLocked(string docId, bool on)
    {
        if (_buildingInfo) return;
        if (on)
        {
            // Hosts are copied with ToList before flushing. An exception from any flush is
            // swallowed, so the lock is still written.
            try
            {
                // settle pending debounced edits before the lock write
                await Task.WhenAll(_hosts.ToList().Select(h => h.FlushEditsAsync()));
            }
            catch { }
            // also drop any already-queued save for this document
            foreach (var h in _hosts) h.FlushQueuedSave(docId);
        }
        // The lock is stored and FlushProps is called before permissions are refreshed, so hosts
        // refresh after the new flag is set.
        SetProp(docId, "locked", JsonValue.Create(on));
        FlushProps();
        // Only hosts currently showing this document refresh their permission.
        foreach (var h in _hosts)
        {
            if (h.CurrentDocId == docId) h.RefreshPermission();
        }
        // Rebuild the panel after the toggle's own event has finished.
        Dispatcher.BeginInvoke(new Action(() => BuildInfoPanel(docId)));
    }

    private void ToggleVisible(string docId, string key, bool on)
    {
        if (_buildingInfo) return;
        // DocProps.SettingVisible builds the updated visible value from the current props. It is
        // written as the single "visible" property through SetManyProps.
        SetManyProps(docId, new JsonObject { ["visible"] = DocProps.SettingVisible(EnsureProps(docId), key, on) });
    }

    /// Read-only value — auto-collected attributes.
    private void AddReadonlyValue(string text)
    {
        InfoRoot.Children.Add(new TextBlock
        {
            Text = string.IsNullOrEmpty(text) ? "—" : text,
            Margin = new Thickness(0, 0, 0, 4), Foreground = Brushes.Gray,
        });
    }

    #endregion

    /// Line editor. Every text change is passed on (outside of panel building).
    private void AddTextValue(string initial, Action<string> onChanged, bool multiline = false)
    {
        var tb = new TextBox { Text = initial, Padding = new Thickness(4), Margin = new Thickness(0, 0, 0, 4) };
        if (multiline)
        {
            tb.AcceptsReturn = true;
            tb.TextWrapping = TextWrapping.Wrap;
            tb.MinHeight = 48;
            tb.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
        // Every keystroke calls onChanged; this editor does no batching of its own.
        tb.TextChanged += (_, _) => { if (!_buildingInfo) onChanged(tb.Text); };
        InfoRoot.Children.Add(tb);
    }
}
