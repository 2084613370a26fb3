/*
 * Holds supporting types for the main window. ShellErrors turns vault exceptions into display
 * text, VaultSession holds one open vault's app handle and its mutable sync status fields, and
 * PanelSlot groups the visual parts of one panel. ScaleConverter and InsetConverter are one-way
 * binding converters that scale a size or shrink a width by a parameter parsed with invariant
 * culture. SidebarRow and FolderItemRow are bindable row models that raise PropertyChanged only
 * when a settable property actually changes, and NaturalComparer orders strings with the Windows
 * logical comparison. KeptRow and TrashRow are read-only list rows whose date text is formatted
 * once, at construction.
 */
namespace SoldaNex;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.XPath;
using Forms = System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using FolderDialog = Microsoft.Win32.OpenFolderDialog;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using uniffi.quanotro_ffi;
using IOPath = System.IO.Path;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using TextBox = System.Windows.Controls.TextBox;
using TableColumn = System.Windows.Documents.TableColumn;
using TableRow = System.Windows.Documents.TableRow;


/// 보관함 UI 오류 → 사용자에게 보일 문장.
internal static class ShellErrors
{
    /// <summary>
    /// Kinds with a fixed meaning get a fixed localization key plus a Korean fallback. Kinds that
    /// carry msg pass it as both the key and the fallback argument. Any exception not matched above
    /// uses ex.Message.
    /// </summary>
    internal static string Text(ShellStrings s, Exception ex) => ex switch
    {
        QuanotroException.WrongPassword => s["error.wrong_password", "비밀번호가 올바르지 않습니다."],
        QuanotroException.NotCached => s["error.no_cached_credentials", "저장된 자격 증명이 없습니다."],
        QuanotroException.NotFound => s["error.not_found", "저장소를 찾을 수 없습니다."],
        QuanotroException.Locked => s["error.vault_locked", "저장소가 잠겨 있습니다."],
        QuanotroException.JoinFailed f => s[f.msg, f.msg],
        QuanotroException.Vault v => s[v.msg, v.msg],
        QuanotroException.Keychain k => s[k.msg, k.msg],
        QuanotroException.Io i => s[i.msg, i.msg],
        QuanotroException.InvalidJson j => s[j.msg, j.msg],
        QuanotroException.Other o => s[o.msg, o.msg],
        _ => ex.Message,
    };
}

/// 보관함 하나의 세션. 창 하나 = 보관함 하나가 아니다(FF-보관함-열기).
internal sealed class VaultSession
{
    /// <summary>
    /// Only VaultId and App are fixed; Path can be reassigned later. Every sync field starts at
    /// false, zero, empty, "off" or null.
    /// </summary>
    public VaultSession(string vaultId, string path, QuanotroApp app)
    {
        VaultId = vaultId; Path = path; App = app;
    }
    public string VaultId { get; }
    public string Path { get; set; }
    public QuanotroApp App { get; }
    /// <summary>
    /// Starts null, so any code that reads it has to handle a session with no listener.
    /// </summary>
    internal MainWindow.ShellSyncListener? Listener = null;
    internal string SyncStatus = "";
    internal bool SyncStartInFlight = false;
    internal bool SyncStopInFlight = false;
    internal bool SyncRestartPending = false;   // 시작 중 꺼짐 요청이 왔다
    internal string SyncStartError = "";        // 시작 실패의 사유
    internal int SyncStatusReports = 0;         // 상태 보고 횟수
    internal bool SyncLanOn = false;            // 마지막으로 본 LAN·WAN 실행 상태
    internal bool SyncWanOn = false;
    internal SyncStatusFfi? SyncFull;           // LAN/WAN/peers 전체 상태
    internal string WanStatus = "off";          // WAN 한 줄 상태
    internal string WanHostStatus = "off";      // 이 기기의 WAN 호스트 상태
    internal string WanPeerStatus = "off";      // WAN 기기 상태
    /// <summary>
    /// Starts as an empty array rather than null, so it can be enumerated before any status is
    /// stored.
    /// </summary>
    internal string[] DeviceStates = Array.Empty<string>();     // 기기 행 상태 문장
    internal string HostStatus = "off";         // LAN 호스팅의 정지·실행·실패 한 줄
    internal int JoinRequestCount = 0;
}

/// 패널 하나의 틀. 본문·탭줄은 슬롯들이 나눠 그리므로 중첩이 없다.
internal sealed class PanelSlot
{
    /// <summary>
    /// Every required property must be set in the object initializer, or the compiler rejects the
    /// construction. Only AppendMark may be left null.
    /// </summary>
    public required Border Root { get; init; }
    public required TabStripPanel TabBar { get; init; }
    public required PanelHost Host { get; init; }
    public required int Index { get; init; }
    public required Border Chrome { get; init; }
    public required StackPanel PathBar { get; init; }
    public required RecorderBarView RecorderBar { get; init; }
    public required Grid Content { get; init; }
    public required TextBlock EmptyHint { get; init; }
    /// ⧉ 표식 — 이 패널의 본문이 "나머지 패널 모두에 받아쓰기"로 직접 수정된다는 상태.
    public Border? AppendMark { get; set; }
}

public sealed class ScaleConverter : IValueConverter
{
    /// <summary>
    /// A non-double value falls back to a base of 13, and a missing or unparsable parameter falls
    /// back to a factor of 1. For example, value 14 with parameter 1.5 gives 21, and a null value
    /// with parameter 2 gives 26.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        double baseSize = value is double d ? d : 13.0;
        double k = 1.0;
        if (parameter is string s && double.TryParse(s, NumberStyles.Any,
            CultureInfo.InvariantCulture, out double p)) k = p;
        return baseSize * k;
    }
    /// <summary>
    /// Only one-way bindings work, because ConvertBack throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter,
        CultureInfo culture) => throw new NotSupportedException();
}

/// 행 안쪽 여백 — 너비에서 파라미터만큼 뺀다(최소 40).
public sealed class InsetConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A non-double value counts as width 0, so the result falls to the floor of 40.
        double width = value is double d ? d : 0;
        double inset = 0;
        // A failed parse leaves inset at 0, because TryParse writes 0 to its out argument on
        // failure. Width 300 with parameter 24 gives 276, and width 50 with parameter 24 gives 40.
        if (parameter is string s) double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out inset);
        return Math.Max(40, width - inset);
    }
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}

/// 사이드바 행 — Rust SidebarRow에 대응. 들여쓰기는 Depth.
/// TwoWay Binding 요건에 따라 PropertyChanged를 구현한다.
public sealed class SidebarRow : INotifyPropertyChanged
{
    private const string ChevronClosed = "\uE76C";
    private const string ChevronOpen = "\uE70D";

    public RowKind Kind { get; }
    public string Id { get; }
    public string? FolderId { get; }          // 노트 행의 상위 폴더
    public int Depth { get; }
    public bool HasChildren { get; }
    public bool Collapsed { get; }
    private string _title;
    /// <summary>
    /// Raises PropertyChanged only when the new title differs, so assigning the same text doesn't
    /// refresh bindings.
    /// </summary>
    public string Title { get => _title; set { if (_title != value) { _title = value; PropertyChanged?.Invoke(this, new(nameof(Title))); } } }

    /// <summary>
    /// IsSection is true only for the Tags kind, not for RowKind.Section.
    /// </summary>
    public bool IsSection => Kind == RowKind.Tags;
    public object? RowContent { get; init; }      // 태그 더보기 버튼·태그 칩
    public bool IsHint => Kind == RowKind.Hint;
    public string? BlockId { get; set; }           // 가상 행이 목록에서 차지할 줄 블록
    /// <summary>
    /// Block headers are the listed top-level kinds plus Section. Folder, Note, Favorite, Hint and
    /// TagChips rows are not headers.
    /// </summary>
    public bool IsBlockHeader =>
        Kind is RowKind.Inbox or RowKind.Favorites or RowKind.Attachments or RowKind.Trash
        or RowKind.Todo or RowKind.Graph or RowKind.Dashboard or RowKind.Calendar or RowKind.Tags or RowKind.Section;
    public string? FavKind { get; init; }          // Favorite 행일 때: "note" | "folder"
    public string? ParentNoteId { get; init; }     // 인라인 데이터베이스 행이 속한 노트
    public bool IsInlineDatabase { get; init; }
    public string? ConflictTip { get; set; }       // 동명 파일 구분용 부모 폴더 경로
    private bool _dropTarget;
    public bool IsDropTarget { get => _dropTarget; set { if (_dropTarget != value) { _dropTarget = value; PropertyChanged?.Invoke(this, new(nameof(IsDropTarget))); } } }
    /// 끌어오기 시각 표시 — -1:위, 0:없음, 1:아래. Templates에서 삽입선으로 그린다.
    private int _insertEdge;
    /// <summary>
    /// Besides InsertEdge, this also notifies InsertAbove and InsertBelow, because both are
    /// computed from _insertEdge and bindings would otherwise keep stale values. Setting 1 turns
    /// InsertBelow true and InsertAbove false.
    /// </summary>
    public int InsertEdge {
        get => _insertEdge;
        set {
            if (_insertEdge == value) return;
            _insertEdge = value;
            PropertyChanged?.Invoke(this, new(nameof(InsertEdge)));
            PropertyChanged?.Invoke(this, new(nameof(InsertAbove)));
            PropertyChanged?.Invoke(this, new(nameof(InsertBelow)));
        }
    }
    public bool InsertAbove => _insertEdge < 0;
    public bool InsertBelow => _insertEdge > 0;
    /// <summary>
    /// Each depth level indents by 16, so a depth-2 row gets a left margin of 32.
    /// </summary>
    public Thickness Indent => new(Depth * 16, 0, 0, 0);
    /// <summary>
    /// A chevron appears only for folder, note, section, inbox and favorites rows that have
    /// children. It is the closed glyph when Collapsed is true and the open one otherwise. Every
    /// other kind gets an empty string.
    /// </summary>
    public string Twisty => Kind is RowKind.Folder or RowKind.Note or RowKind.Section or RowKind.Inbox or RowKind.Favorites ? (HasChildren ? (Collapsed ? ChevronClosed : ChevronOpen) : "") : "";
    public string Glyph { get; }
    /// Lucide 아이콘. 노트·폴더 행 왼쪽 아이콘.
    /// 이모지 아이콘은 Glyph로 그린다(HasEmojiIcon).
    public Geometry? IconGeometry { get; }
    public bool HasIconGeometry => IconGeometry != null;
    /// 이모지 아이콘 여부 — 아이콘 값을 이모지로 그릴지를 결정한다.
    public bool HasEmojiIcon { get; init; }

    public SidebarRow(RowKind kind, string id, string title, string? folderId, int depth,
        bool hasChildren, bool collapsed, string icon)
    {
        Kind = kind; Id = id; _title = title; FolderId = folderId; Depth = depth;
        HasChildren = hasChildren; Collapsed = collapsed;
        // Only section, folder, note and favorite rows resolve an icon geometry and the emoji
        // flag; other kinds keep IconGeometry null and HasEmojiIcon false. An icon counts as emoji
        // when it is non-empty and lacks the lucide: prefix, so lucide:folder is not emoji.
        if (kind is RowKind.Section or RowKind.Folder or RowKind.Note or RowKind.Favorite)
        {
            IconGeometry = LucideIcons.GeometryFor(icon);
            HasEmojiIcon = icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal);
        }
        // Kinds with a fixed emoji ignore icon. Folder and section rows pass 📁 as DocGlyph's
        // fallback, and all remaining kinds, including notes and favorites, pass 📄.
        Glyph = kind switch
        {
            RowKind.Hint or RowKind.Tags or RowKind.TagChips => "",
            RowKind.Favorites => "🌟", RowKind.Trash => "🗑\uFE0F",
            RowKind.Todo => "📋", RowKind.Attachments => "📎", RowKind.Graph => "🕸\uFE0F", RowKind.Dashboard => "📊", RowKind.Calendar => "📅",
            RowKind.Inbox => "📥",
            RowKind.Folder or RowKind.Section => DocGlyph.For(icon, "📁"),
            _ => DocGlyph.For(icon, "📄"),
        };
    }
    public static SidebarRow Section(string key, string title, bool hasChildren,
        bool collapsed, string icon) =>
        new(RowKind.Section, key, title, null, 0, hasChildren, collapsed, icon);
    public static SidebarRow Favorites(string title, bool hasChildren, bool collapsed) =>
        new(RowKind.Favorites, "favorites", title, null, 0, hasChildren, collapsed, "");
    /// <summary>
    /// When icon is empty, Favorite substitutes 📁 or 📄 by kind, and the constructor then marks that
    /// substitute as emoji. The initializer recomputes HasEmojiIcon from the caller's own icon, so
    /// Favorite("folder", id, t, "") ends with HasEmojiIcon false. Favorites always sit at depth 1.
    /// </summary>
    public static SidebarRow Favorite(string kind, string id, string title, string icon) => new(RowKind.Favorite, id, title, null, 1, false, false, icon.Length > 0 ? icon : kind == "folder" ? "📁" : "📄")
    {
        FavKind = kind, HasEmojiIcon = icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal)
    };
    /// <summary>
    /// Hint rows have an empty id and depth 1, so they indent like favorites.
    /// </summary>
    public static SidebarRow Hint(string text) =>
        new(RowKind.Hint, "", text, null, 1, false, false, "");
    public static SidebarRow TagsHeader(string title, object? more) =>
        new(RowKind.Tags, "tags", title, null, 0, false, false, "") { RowContent = more };
    public static SidebarRow TagChips(object? chips) =>
        new(RowKind.TagChips, "tags-chips", "", null, 0, false, false, "") { RowContent = chips };
    public static SidebarRow Calendar(string title) =>
        new(RowKind.Calendar, "calendar", title, null, 0, false, false, "");
    public static SidebarRow Todo(string title) =>
        new(RowKind.Todo, "todo", title, null, 0, false, false, "");
    public static SidebarRow Attachments(string title) =>
        new(RowKind.Attachments, "attachments", title, null, 0, false, false, "");
    public static SidebarRow Graph(string title) =>
        new(RowKind.Graph, "graph", title, null, 0, false, false, "");
    public static SidebarRow Dashboard(string title) =>
        new(RowKind.Dashboard, "dashboard", title, null, 0, false, false, "");
    public static SidebarRow Trash(string title) =>
        new(RowKind.Trash, "trash", title, null, 0, false, false, "");
    /// <summary>
    /// The inbox row's id is notes, not inbox.
    /// </summary>
    public static SidebarRow Inbox(string title, bool hasChildren, bool collapsed) =>
        new(RowKind.Inbox, "notes", title, null, 0, hasChildren, collapsed, "");

    public event PropertyChangedEventHandler? PropertyChanged;
}

/// 자연 순서 비교자(FF-정렬) — 숫자 덩어리를 숫자로 대소 비교한다.
/// OS 비교기 StrCmpLogicalW를 쓴다.
internal sealed class NaturalComparer : IComparer<string>
{
    /// <summary>
    /// One shared instance is enough, since the comparer holds no state.
    /// </summary>
    public static readonly NaturalComparer Instance = new();
    [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
    static extern int StrCmpLogicalW(string x, string y);
    /// <summary>
    /// Nulls compare as empty strings. The call needs shlwapi.dll, so it runs only on Windows. With
    /// logical comparison, file2 sorts before file10.
    /// </summary>
    public int Compare(string? x, string? y) => StrCmpLogicalW(x ?? "", y ?? "");
}

/// 폴더 본문 항목 — Rust FolderItemRow에 대응. 폴더와 노트가 섞여 든다(FF-폴더). 열로 렌더되므로
/// 날짜 문자열을 미리 계산해 둔다.
/// TwoWay Binding 요건에 따라 PropertyChanged를 구현한다.
public sealed class FolderItemRow : INotifyPropertyChanged
{
    public string Kind { get; }   // "folder" | "note"
    public string Id { get; }
    public string Title { get; }
    public string Display { get; }
    public string Glyph { get; }
    public string Modified { get; }
    public string Created { get; }
    public string ModifiedDay { get; }
    public string CreatedDay { get; }
    /// 날짜 정렬 키 — 최신 수정 항목·최신 생성 항목을 고를 때 쓴다.
    public long UpdatedAt { get; }
    public long CreatedAt { get; }
    public long SortOrder { get; init; }     // app_folder_items.sort_order(사용자 정렬)
    private bool _dropTarget;
    public bool IsDropTarget { get => _dropTarget; set { if (_dropTarget != value) { _dropTarget = value; PropertyChanged?.Invoke(this, new(nameof(IsDropTarget))); } } }
    /// <summary>
    /// The icon is turned into a geometry and an emoji flag by the same lucide: prefix rule that
    /// SidebarRow uses.
    /// </summary>
    public FolderItemRow(string kind, string id, string title, string glyph, long modifiedMs, long createdMs, string icon = "")
    {
        Icon = icon; IconGeometry = LucideIcons.GeometryFor(icon);
        HasEmojiIcon = icon.Length > 0 && !icon.StartsWith("lucide:", StringComparison.Ordinal);
        // Display is computed from the already-processed Title, so swapping these two assignments
        // would change its input.
        Kind = kind; Id = id; Title = MainWindow.TitleOrUntitled(title); Display = FileDrop.DisplayName(Title);
        Glyph = glyph;
        // The full and the day-only strings come from the same millisecond value, and a value of 0
        // or less gives empty text for both.
        Modified = FmtDate(modifiedMs);
        Created = FmtDate(createdMs);
        ModifiedDay = FmtDay(modifiedMs); CreatedDay = FmtDay(createdMs);
        // The raw milliseconds are kept alongside the strings, so ordering by date doesn't depend
        // on parsing the formatted text.
        UpdatedAt = modifiedMs; CreatedAt = createdMs;
    }
    /// Rust fmt_date 대응. 0 이하는 빈 문자열.
    static string FmtDate(long ms) => ms <= 0 ? "" :
        DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
    /// <summary>
    /// Like FmtDate, converts Unix milliseconds to local time and returns empty text for 0 or less,
    /// but drops the time of day.
    /// </summary>
    static string FmtDay(long ms) => ms <= 0 ? "" :
        DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.ToString("yyyy-MM-dd");
    public string Icon { get; }
    public Geometry? IconGeometry { get; }
    public bool HasIconGeometry => IconGeometry != null;
    public bool HasEmojiIcon { get; }

    public event PropertyChangedEventHandler? PropertyChanged;
}

/// 보관된 항목 한 줄 — 삭제된 시각과 복원·영구 삭제 라벨을 담는다.
public sealed class KeptRow
{
    public string Id { get; }
    public string Title { get; }
    public string When { get; }
    public string RestoreLabel { get; }
    public string PurgeLabel { get; }
    public KeptRow(string id, string title, long deletedAtMs, string restoreLabel, string purgeLabel)
    {
        Id = id; Title = MainWindow.TitleOrUntitled(title);
        // A deletion time of 0 or less shows as empty text rather than a 1970 date.
        When = deletedAtMs <= 0 ? "" :
            DateTimeOffset.FromUnixTimeMilliseconds(deletedAtMs).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
        RestoreLabel = restoreLabel; PurgeLabel = purgeLabel;
    }
}

/// 휴지통 목록 한 줄 — Rust TrashRow에 대응. 날짜 문자열도 접두어도 미리 계산해 둔다.
/// By — 동기화로 들어온 줄의 출처 기기 이름.
public sealed class TrashRow
{
    public string Kind { get; }
    public string Id { get; }
    public string Title { get; }
    public string When { get; }
    public string Glyph { get; }
    public string By { get; }
    /// <summary>
    /// Folder and file kinds get their own fallback glyph, and any other kind gets 📄. By defaults
    /// to empty for rows that did not come in through sync.
    /// </summary>
    public TrashRow(string kind, string id, string title, string icon, long trashedAtMs, string by = "")
    {
        By = by;
        Kind = kind; Id = id; Title = MainWindow.TitleOrUntitled(title);
        // Unlike KeptRow and FolderItemRow, there is no check for 0 or less here, so 0 formats as
        // the Unix epoch in local time.
        var d = DateTimeOffset.FromUnixTimeMilliseconds(trashedAtMs).LocalDateTime;
        When = d.ToString("yyyy-MM-dd HH:mm");
        // 사용자가 고른 문서 이모지를 그대로 앞에 단다 — 종류 글자는 이모지가 없을 때의 기본값.
        Glyph = DocGlyph.For(icon, kind switch { "folder" => "📁", "file" => "📎", _ => "📄" });
    }
}
