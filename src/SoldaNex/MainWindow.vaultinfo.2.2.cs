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
        tidyStatus.Visibility = Visibility.Collapsed;
        section.Children.Add(tidyStatus);
        var results = new StackPanel { Margin = new Thickness(0, 8, 0, 0) };
        section.Children.Add(results);
        var app = session.App;
        var spaceName = VaultDisplayName(entry);
        void ShowTidyStatus(string text)
        {
            tidyStatus.Text = text;
            tidyStatus.Visibility = Visibility.Visible;
        }
        Func<Task>? check = null;
        runBtn.Click += (_, _) => check!();
        check = async () =>
        {
            runBtn.IsEnabled = false;
            ShowTidyStatus(s["integrity.running"]);
            _pendingOps.Add(() => { runBtn.IsEnabled = true; check(); });
            IntegrityReport report;
            try { report = await Task.Run(() => app.IntegrityReport()); }
            catch (Exception ex)
            {
                ShowTidyStatus(ex.Message);
                runBtn.IsEnabled = true;
                _pendingOps.TryTake(out _);
                return;
            }
            if (gen != _vaultInfoGen) { _pendingOps.TryTake(out _); return; }
            results.Children.Clear();

            if (report.items.Length == 0)
            {
                var ok = InfoCaption(s.S("integrity.all_ok", ("space", spaceName)), InfoOk);
                results.Children.Add(ok);
                ShowTidyStatus(s.S("integrity.toast_ok", ("space", spaceName)));
                runBtn.IsEnabled = true;
                _pendingOps.TryTake(out _);
                return;
            }

            static string Field(string k, string v) => $"{k}: {(string.IsNullOrEmpty(v) ? "-" : v)}";
            var lines = report.items.Select(issue =>
            {
                var fields = issue.fields.Select(f => Field(f.key, f.value)).ToArray();
                return s.S("integrity.issue_item", ("reason", s[issue.reasonKey]),
                    ("path", string.Join(", ", issue.paths)),
                    ("detail", fields.Length == 0 ? "-" : string.Join(" / ", fields)));
            });
            results.Children.Add(InfoCaption(string.Join("\n", lines), InfoError));

            var copyLast = s.S("integrity.issue_item", ("reason", s[report.items[^1].reasonKey]), ("path", ""), ("detail", "-"));
            ShowTidyStatus(s.S("integrity.toast_issues", ("space", spaceName), ("count", report.skipped.Length), ("bad", report.items.Length), ("reason", s[report.items[0].reasonKey])));
            ToastCopy(s.S("integrity.toast_issues", ("space", spaceName), ("count", report.skipped.Length), ("bad", report.items.Length), ("reason", s[report.items[0].reasonKey])), copyLast);
            runBtn.IsEnabled = true;
            _pendingOps.TryTake(out _);
        };
    }
}
