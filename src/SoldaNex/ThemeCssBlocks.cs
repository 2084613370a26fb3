namespace SoldaNex;

/// <summary>테마 편집기의 4개 CSS 블록(global/sidebar/note/folder).</summary>
internal sealed record ThemeCssBlocks(string Global, string Sidebar, string Note, string Folder)
{
    public static ThemeCssBlocks Empty => new("", "", "", "");
}
