/*
 * What the title bar's and the sidebar's buttons show: InitializeComponent (MainWindow.Controls.cs)
 * builds them empty, so each gets its glyph (Segoe MDL2 Assets) and the tip that names it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoldaNex;

public partial class MainWindow : Window
{
    private void LabelChromeButtons()
    {
        var s = Strings;
        void Label(Button button, string glyph, string tip)
        {
            var icon = new TextBlock
            {
                Text = glyph, FontFamily = IconFont, FontSize = 13,
                HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            };
            // The AI and record buttons already hold a grid with their state dot; the glyph goes under it.
            if (button.Content is Grid grid) grid.Children.Insert(0, icon);
            else button.Content = icon;
            button.ToolTip = tip;
            button.Padding = new Thickness(6, 3, 6, 3);
        }
        Label(CaptionCloseBtn, "\uE8BB", s["window.close", "닫기"]);
        Label(CaptionMaxBtn, "\uE922", s["window.maximize", "최대화"]);
        Label(CaptionMinBtn, "\uE921", s["window.minimize", "최소화"]);
        Label(AiCommandBtn, "\uE99A", s["ai.command", "AI 명령"]);
        Label(RecordBtn, "\uE720", s["ai.record", "AI 녹음"]);
        Label(AppearanceBtn, "\uE790", s["props.appearance_title", "모양"]);
        Label(InfoBtn, "\uE946", s["props.info_title", "페이지 정보"]);
        Label(LayoutBtn, "\uECA5", s["menu.layout", "패널 배치"]);
        Label(ReadingBtn, "\uE736", s["reading.enter", "읽기 모드"]);
        Label(SearchBtn, "\uE721", s["menu.search", "검색"]);
        Label(MenuBtn, "\uE700", s["menu.menu", "메뉴"]);
        Label(SidebarToggleBtn, "\uE8A0", s["menu.sidebar", "사이드바"]);
        Label(NewNoteBtn, "\uE710", s["sidebar.new_note", "새 노트"]);
        Label(NewFolderBtn, "\uE8F4", s["sidebar.new_folder", "새 폴더"]);
        Label(LockBtn, "\uE72E", s["menu.lock", "잠그기"]);
        Label(SettingsBtn, "\uE713", s["menu.settings", "설정"]);
        if (ManifestNoticeBar.Child is DockPanel { Children: [Button close, ..] }) Label(close, "\uE711", s["window.close", "닫기"]);
    }
}
