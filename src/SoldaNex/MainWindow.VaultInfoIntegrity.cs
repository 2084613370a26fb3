/*
 * Builds the integrity section of the vault information page. It adds a run button, a hidden
 * status line and an empty results panel. Each of these, with the app, `gen` and the space's
 * display name, is handed to an `IntegrityCheck` job, which handles the button's clicks.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using uniffi.quanotro_ffi;

namespace SoldaNex;

public partial class MainWindow
{

    private void BuildIntegritySection(StackPanel root, VaultSession session, VaultEntryFfi entry, int gen)
    {
        var s = Strings;
        var section = InfoSection(root, s["integrity.title", "스페이스 무결성 검사"]);
        section.Children.Add(InfoCaption(s["integrity.hint", "이 기기에 있는 스페이스의 목록(manifest)·노트 파일·동기화 기록이 서로 맞는지 읽기만 하며 검사합니다. 아무것도 바꾸거나 고치지 않습니다."], null));
        var runBtn = new Button { Content = s["integrity.run", "검사"], Padding = new Thickness(12, 3, 12, 3), HorizontalAlignment = HorizontalAlignment.Left };
        section.Children.Add(runBtn);
        var tidyStatus = InfoCaption("", null);
        // The status line starts collapsed, so its empty caption takes no room under the button.
        tidyStatus.Visibility = Visibility.Collapsed;
        section.Children.Add(tidyStatus);
        var results = new StackPanel { Margin = new Thickness(0, 8, 0, 0) };
        section.Children.Add(results);
        var app = session.App;
        var spaceName = VaultDisplayName(entry);
        // The check (CheckSpaceIntegrity) and the tidy it offers (CleanUpStrayNoteFiles) run in
        // IntegrityCheck; a newer build of the page drops their results.
        var job = new IntegrityCheck
        {
            owner = this, s = s, run = runBtn, tidyStatus = tidyStatus, app = app, gen = gen,
            results = results, spaceName = spaceName,
        };
        // The job's `check` delegate is set to its own `RunCheckAsync` before the button's Click
        // handler is attached.
        job.check = job.RunCheckAsync;
        runBtn.Click += job.OnCheckClick;
    }
}
