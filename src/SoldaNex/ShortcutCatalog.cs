/*
 * Lists the actions that can take a keyboard shortcut, with their default combos, and converts
 * between stored combo strings such as "Mod-Shift-ArrowUp", WPF key events and display text. A
 * stored combo is resolved from a user override first, then a Windows-specific default, then the
 * catalog default. Combo turns a key event into the stored form with modifiers in Mod, Alt, Shift
 * order. Normalize produces the same order, so results from the two can be compared as plain
 * strings. Matches checks a combo against a key event directly. Both rely on the key names that
 * MainKey supplies.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Input;

namespace SoldaNex
{
    /// <summary>키보드 단축키를 지정할 수 있게 공개된 기능 하나. 키는
    /// <c>Mod-Shift-ArrowUp</c> 꼴 문자열이고, <c>Mod</c>는 Windows에서 Ctrl이다.
    /// </summary>
    internal sealed record ShortcutAction(string Id, string LabelKey, string Label,
                                           string DescKey, string Desc,
                                           string DefaultCombo, bool Editor = true);

    internal static class ShortcutCatalog
    {
        /// <summary>
        /// Entries marked Editor: false leave the record's default of true unset. Matches treats
        /// Mod and Ctrl alike, so the panel defaults here (Ctrl-1 to Ctrl-4) would fire on the same
        /// keys as the Mod-1 to Mod-4 editor defaults. Resolve never returns them, because
        /// WindowsDefaults has an entry for each of those ids, and for focusNextPanel as well.
        /// </summary>
        public static readonly ShortcutAction[] Actions =
        {
            new("moveBlockUp", "settings.shortcut_move_block_up", "블록 위로 이동",
                "settings.shortcut_move_block_up_desc", "선택한 블록을 위로 이동", "Mod-Shift-ArrowUp"),
            new("moveBlockDown", "settings.shortcut_move_block_down", "블록 아래로 이동",
                "settings.shortcut_move_block_down_desc", "선택한 블록을 아래로 이동", "Mod-Shift-ArrowDown"),
            new("deleteBlock", "settings.shortcut_delete_block", "블록 삭제",
                "settings.shortcut_delete_block_desc", "커서가 놓인 블록을 통째로 삭제", "Mod-Shift-X"),
            new("heading1", "settings.shortcut_heading1", "제목 1", "settings.shortcut_heading1_desc", "제목 1로 변환", "Mod-1"),
            new("heading2", "settings.shortcut_heading2", "제목 2", "settings.shortcut_heading2_desc", "제목 2로 변환", "Mod-2"),
            new("heading3", "settings.shortcut_heading3", "제목 3", "settings.shortcut_heading3_desc", "제목 3로 변환", "Mod-3"),
            new("blockCallout", "settings.shortcut_block_callout", "콜아웃", "settings.shortcut_block_callout_desc", "콜아웃 블록으로 변환", "Mod-4"),
            new("blockQuote", "settings.shortcut_block_quote", "인용", "settings.shortcut_block_quote_desc", "인용 블록으로 변환", "Mod-5"),
            new("blockCodeBlock", "settings.shortcut_block_code_block", "코드 블록", "settings.shortcut_block_code_block_desc", "코드 블록으로 변환", "Mod-6"),
            new("blockCaption", "settings.shortcut_block_caption", "캡션", "settings.shortcut_block_caption_desc", "캡션으로 변환", "Mod-7"),
            new("bulletList", "settings.shortcut_bullet_list", "글머리 기호 목록", "settings.shortcut_bullet_list_desc", "글머리 기호 목록으로 변환", "Mod-8"),
            new("orderedList", "settings.shortcut_ordered_list", "번호 목록", "settings.shortcut_ordered_list_desc", "번호 목록으로 변환", "Mod-9"),
            new("blockParagraph", "settings.shortcut_block_paragraph", "본문", "settings.shortcut_block_paragraph_desc", "일반 단락으로 변환", "Mod-0"),
            new("alignLeft", "settings.shortcut_align_left", "왼쪽 정렬", "settings.shortcut_align_left_desc", "왼쪽 정렬", "Mod-Shift-["),
            new("alignCenter", "settings.shortcut_align_center", "가운데 정렬", "settings.shortcut_align_center_desc", "가운데 정렬", "Mod-Shift-\\"),
            new("alignRight", "settings.shortcut_align_right", "오른쪽 정렬", "settings.shortcut_align_right_desc", "오른쪽 정렬", "Mod-Shift-]"),
            new("findNext", "settings.shortcut_find_next", "다음 찾기", "settings.shortcut_find_next_desc", "노트 안에서 다음 일치로", "Mod-G"),
            new("findPrev", "settings.shortcut_find_prev", "이전 찾기", "settings.shortcut_find_prev_desc", "노트 안에서 이전 일치로", "Mod-Shift-G"),
            new("newNote", "settings.shortcut_new_note", "새 노트", "settings.shortcut_new_note_desc", "선택한 폴더에 새 노트", "Mod-N", Editor: false),
            new("newFolder", "settings.shortcut_new_folder", "새 폴더", "settings.shortcut_new_folder_desc", "선택한 폴더 안에 새 폴더", "Mod-Shift-N", Editor: false),
            new("toggleInfoPanel", "settings.shortcut_toggle_info_panel", "정보창", "settings.shortcut_toggle_info_panel_desc", "문서 속성 패널 열기/닫기", "Mod-Shift-P", Editor: false),
            new("panelSingle", "menu.panel_single", "싱글 패널", "settings.shortcut_panel_single_desc", "패널 하나", "Ctrl-1", Editor: false),
            new("panelDualHorizontal", "menu.panel_dual_horizontal", "좌우 분할", "settings.shortcut_panel_dual_h_desc", "패널 둘, 좌우", "Ctrl-2", Editor: false),
            new("panelDualVertical", "menu.panel_dual_vertical", "상하 분할", "settings.shortcut_panel_dual_v_desc", "패널 둘, 상하", "Ctrl-3", Editor: false),
            new("panelQuad", "menu.panel_quad", "네 분할", "settings.shortcut_panel_quad_desc", "패널 넷", "Ctrl-4", Editor: false),
            new("focusNextPanel", "menu.focus_next_panel", "다음 패널로 포커스 이동", "settings.shortcut_focus_panel_desc", "다음 패널로 포커스 이동", "Mod-Alt-Tab", Editor: false),
            new("printNote", "menu.print", "인쇄", "settings.shortcut_print_desc", "열려 있는 노트 인쇄", "Mod-P", Editor: false),
        };

        // Windows에서 쓰는 패널 단축키 기본값. 목록의 기본값보다 먼저 쓴다.
        private static readonly Dictionary<string, string> WindowsDefaults = new()
        {
            ["panelSingle"] = "Ctrl-Alt-1",
            ["panelDualHorizontal"] = "Ctrl-Alt-2",
            ["panelDualVertical"] = "Ctrl-Alt-3",
            ["panelQuad"] = "Ctrl-Alt-4",
            ["focusNextPanel"] = "Mod-Alt-ArrowRight",
        };

        /// <summary>재정의가 비어 있거나 없으면 기본값이다.</summary>
        public static string Resolve(IReadOnlyDictionary<string, string> overrides, string id)
        {
            // A null or empty override counts as unset, so clearing an override brings back a
            // default rather than leaving the action without a key.
            if (overrides.TryGetValue(id, out var combo) && !string.IsNullOrEmpty(combo)) return combo;
            // A Windows default wins over the list default; for example, panelSingle resolves to
            // Ctrl-Alt-1, not Ctrl-1.
            if (WindowsDefaults.TryGetValue(id, out var windows)) return windows;
            // An unknown id with no override yields an empty string, which Matches never matches.
            return Actions.FirstOrDefault(a => a.Id == id)?.DefaultCombo ?? "";
        }

        /// <summary>저장된 키 표현은 항상 「Mod-Shift-ArrowUp」처럼 (Mod → Alt →
        /// Shift) 순서여야 한다. 사용자가 「Shift-Mod-…」로 입력해도 같은 조합으로
        /// 인식되도록 수식키 순서를 정규화한다.</summary>
        public static string Normalize(string combo)
        {
            if (string.IsNullOrEmpty(combo)) return "";
            var parts = combo.Split('-');
            // The last segment is the main key. A combo with no '-' comes back as just that
            // segment, with no modifiers.
            var main = parts[^1];
            var mods = new List<string>();
            // Ctrl is folded into Mod, so "Shift-Ctrl-G" and "Shift-Mod-G" both become
            // "Mod-Shift-G". Repeated modifiers collapse to one, and unrecognized modifier
            // segments are dropped.
            if (parts[..^1].Any(p => p is "Mod" or "Ctrl")) mods.Add("Mod");
            if (parts[..^1].Contains("Alt")) mods.Add("Alt");
            if (parts[..^1].Contains("Shift")) mods.Add("Shift");
            mods.Add(main);
            return string.Join("-", mods);
        }

        /// <summary>WPF 키/수식 상태가 저장된 키 표현과 같은가.</summary>
        public static bool Matches(string combo, Key key, ModifierKeys mods)
        {
            if (string.IsNullOrEmpty(combo)) return false;
            var parts = combo.Split('-');
            if (parts.Length == 0) return false;
            var main = parts[^1];
            // Mod and Ctrl both require the Control flag.
            var wantMod = parts[..^1].Any(p => p is "Mod" or "Ctrl");
            var wantAlt = parts[..^1].Contains("Alt");
            var wantShift = parts[..^1].Contains("Shift");
            // Each modifier must match in both directions: a held Shift that the combo does not
            // ask for fails the match, which keeps findNext (Mod-G) and findPrev (Mod-Shift-G)
            // apart.
            if (mods.HasFlag(ModifierKeys.Control) != wantMod) return false;
            if (mods.HasFlag(ModifierKeys.Alt) != wantAlt) return false;
            if (mods.HasFlag(ModifierKeys.Shift) != wantShift) return false;
            // Only the main key ignores case; modifier names must match exactly. A key that
            // MainKey does not name gives null, which equals no segment.
            return string.Equals(MainKey(key), main, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>조합에 Ctrl 또는 Alt 수식키가 들어 있는가.</summary>
        public static bool HasModifier(string combo) =>
            combo.Split('-').Any(p => p is "Mod" or "Ctrl" or "Alt");

        /// <summary>표시용으로 다시 쓴다(저장 형식은 바꾸지 않음).</summary>
        public static string Format(string combo)
        {
            // Mod and Ctrl both display as Ctrl. Segments not in this table, such as letters,
            // digits and brackets, pass through unchanged.
            var map = new Dictionary<string, string>
            {
                ["Mod"]="Ctrl", ["Ctrl"]="Ctrl", ["Alt"]="Alt", ["Shift"]="Shift",
                ["ArrowUp"]="↑", ["ArrowDown"]="↓", ["ArrowLeft"]="←", ["ArrowRight"]="→",
                ["Enter"]="Enter", ["Escape"]="Esc", ["Backspace"]="⌫", ["Space"]="Space",
            };
            // For example, "Mod-Shift-ArrowUp" displays as "Ctrl+Shift+↑".
            return string.Join("+", combo.Split('-').Select(p => map.TryGetValue(p, out var v) ? v : p));
        }

        /// <summary>키 이벤트 한 번을 「Mod-Shift-ArrowUp」같은 표현으로.
        /// 주 키가 없으면(수식키만) null.</summary>
        public static string? Combo(Key key, ModifierKeys mods)
        {
            // Keys that MainKey does not name, including the modifier keys themselves, yield null,
            // so pressing only modifiers produces no combo.
            var main = MainKey(key);
            if (main is null) return null;
            // Escape is returned bare whatever modifiers are held, so Ctrl+Escape and Escape give
            // the same string.
            if (main == "Escape") return "Escape";
            var parts = new List<string>();
            // Modifiers are added in Mod, Alt, Shift order, the order Normalize produces, and
            // Control always becomes Mod, never Ctrl. For example, Ctrl+Shift+Up gives
            // "Mod-Shift-ArrowUp".
            if (mods.HasFlag(ModifierKeys.Control)) parts.Add("Mod");
            if (mods.HasFlag(ModifierKeys.Alt)) parts.Add("Alt");
            if (mods.HasFlag(ModifierKeys.Shift)) parts.Add("Shift");
            parts.Add(main);
            return string.Join("-", parts);
        }

        /// <summary>
        /// Top-row and numpad digits both map to the bare digit: Key.D7 and Key.NumPad7 both give
        /// "7", so Mod-7 fires from either. Letters and F1 to F12 use the enum name, such as "G" or
        /// "F5". OemPipe and OemBackslash both give "\", which matches the alignCenter default.
        /// Every other key gives null.
        /// </summary>
        private static string? MainKey(Key key) => key switch
        {
            >= Key.A and <= Key.Z => key.ToString(),
            >= Key.D0 and <= Key.D9 => (key - Key.D0).ToString(),
            >= Key.NumPad0 and <= Key.NumPad9 => (key - Key.NumPad0).ToString(),
            >= Key.F1 and <= Key.F12 => key.ToString(),
            Key.Up => "ArrowUp", Key.Down => "ArrowDown", Key.Left => "ArrowLeft", Key.Right => "ArrowRight",
            Key.Enter => "Enter", Key.Escape => "Escape", Key.Back => "Backspace", Key.Space => "Space", Key.Tab => "Tab",
            Key.OemOpenBrackets => "[", Key.OemCloseBrackets => "]", Key.OemPipe or Key.OemBackslash => "\\",
            _ => null,
        };
    }
}
