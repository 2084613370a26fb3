/*
 * The spreadsheet file commands of the ☰ menu that Registry.cs lists: export the open sheet as
 * Excel or CSV, replace its content from a file, and the small progress window a conversion
 * shows. The conversion itself runs in the hidden editor page (SpreadsheetConverter); a replace
 * lands through the panel that shows the sheet (PanelHost.ApplySpreadsheetReplace).
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace SoldaNex;

public partial class MainWindow : Window
{
    /// <summary>One item of the spreadsheet file menu.</summary>
    private static MenuItem SheetMenuItem(string header, bool enabled, Action click)
    {
        var item = MakeMenuItem(header, click);
        item.IsEnabled = enabled;
        return item;
    }

    /// <summary>A small window over the main one while a file is read or converted.</summary>
    private void ShowSheetProgress()
    {
        if (_sheetProgress != null) return;
        var panel = new StackPanel { Margin = new Thickness(20) };
        panel.Children.Add(new TextBlock
        {
            Text = Strings["spreadsheet.io.working", "스프레드시트를 변환하는 중…"],
            Margin = new Thickness(0, 0, 0, 8),
        });
        panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 4 });
        _sheetProgress = NewModal(Strings["sidebar.new_spreadsheet", "스프레드시트"], 320);
        _sheetProgress.Content = panel;
        _sheetProgress.Show();
    }

    private void HideSheetProgress()
    {
        var win = _sheetProgress;
        _sheetProgress = null;
        win?.Close();
    }

    /// <summary>The panel that shows the sheet, or null when none does.</summary>
    private PanelHost? SpreadsheetHost(string docId) => _hosts.FirstOrDefault(h => h.ShowsSpreadsheet(docId));

    /// <summary>Exports the sheet's saved content as an .xlsx or .csv file the user names.</summary>
    internal async void ExportSpreadsheet(string format, string docId)
    {
        var failedTitle = Strings["spreadsheet.io.export_failed", "스프레드시트를 내보내지 못했습니다."];
        if (docId == null || SheetJobBusy()) return;
        var pin = PinSpace();
        if (pin == null) return;
        var title = ResolveDocMeta(docId)?.title is { Length: > 0 } t ? t : Strings["editor.untitled", "제목 없음"];
        var converter = new SpreadsheetConverter(this);
        _sheetJob = converter;
        try
        {
            ShowSheetProgress();
            // The sheet the panel shows is exported; with no panel the page picks one.
            var sheetId = SpreadsheetHost(docId) is { } host ? await host.ActiveSpreadsheetSheet(docId) : null;
            var load = await CoreWrites.RunAsync(() => pin.App.LoadSpreadsheetForEdit(docId));
            if (!Live(pin)) return;
            if (load.contentJson == null)
            {
                HideSheetProgress();
                MessageBox.Show(this, SheetErrorText(load.reason ?? "unreadable"), failedTitle);
                return;
            }
            var outcome = await converter.Export(docId, title, format, sheetId, load.contentJson, pin.SpaceId);
            HideSheetProgress();
            if (!Live(pin)) return;
            if (outcome.Error != null || outcome.Value == null)
            {
                MessageBox.Show(this, SheetErrorText(outcome.Error ?? "unreadable"), failedTitle);
                return;
            }
            var dlg = new SaveFileDialog
            {
                FileName = outcome.Value.SuggestedName.Length > 0 ? outcome.Value.SuggestedName : title + "." + format,
                Filter = format == "xlsx" ? "Excel (*.xlsx)|*.xlsx" : "CSV (*.csv)|*.csv",
                DefaultExt = format,
            };
            if (dlg.ShowDialog(this) != true) return;
            var bytes = Convert.FromBase64String(outcome.Value.Base64);
            await Task.Run(() => File.WriteAllBytes(dlg.FileName, bytes));
            if (SheetNotesText(outcome.Value.Notes) is { } notes)
                MessageBox.Show(this, notes, Strings["menu.export_" + format, format]);
        }
        catch (Exception ex)
        {
            HideSheetProgress();
            MessageBox.Show(this, ErrorText(ex), failedTitle);
        }
        finally
        {
            HideSheetProgress();
            converter.Close("target_changed");
            if (ReferenceEquals(_sheetJob, converter)) _sheetJob = null;
        }
    }

    /// <summary>Replaces the open sheet's content with an .xlsx or .csv file, through the panel that shows it.</summary>
    internal async void ReplaceSpreadsheet(string docId)
    {
        var failedTitle = Strings["spreadsheet.io.replace_failed", "스프레드시트를 바꾸지 못했습니다."];
        if (docId == null || SheetJobBusy()) return;
        if (SpreadsheetHost(docId) == null)
        {
            MessageBox.Show(this, SheetErrorText("target_changed"), failedTitle);
            return;
        }
        var path = PickSheetFile();
        if (path == null || _sheetJob != null) return;
        var pin = PinSpace();
        if (pin == null) return;
        var converter = new SpreadsheetConverter(this);
        _sheetJob = converter;
        try
        {
            ShowSheetProgress();
            var (converted, failure) = await ReadAndConvert(path, pin, converter);
            HideSheetProgress();
            if (failure != null)
            {
                MessageBox.Show(this, failure, failedTitle);
                return;
            }
            if (converted == null) return;
            if (MessageBox.Show(this,
                    Strings["spreadsheet.io.replace_confirm", "시트의 내용이 파일의 내용으로 바뀝니다. 계속할까요?"]
                    + (converted.Unsupported.Count > 0 ? "\n\n" + UnsupportedText(converted.Unsupported) : ""),
                    Strings["menu.replace_spreadsheet", "Excel/CSV 내용으로 바꾸기…"],
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;
            if (!Live(pin) || SpreadsheetHost(docId) is not { } host)
            {
                MessageBox.Show(this, SheetErrorText("target_changed"), failedTitle);
                return;
            }
            ShowSheetProgress();
            var (ok, error) = await host.ApplySpreadsheetReplace(pin.SpaceId, docId, converted.ContentJson);
            HideSheetProgress();
            if (!ok)
            {
                MessageBox.Show(this, SheetErrorText(error ?? "unreadable"), failedTitle);
                return;
            }
            if (SheetNotesText(converted.Notes) is { } notes)
                MessageBox.Show(this, notes, Strings["menu.replace_spreadsheet", "Excel/CSV 내용으로 바꾸기…"]);
        }
        finally
        {
            HideSheetProgress();
            converter.Close("target_changed");
            if (ReferenceEquals(_sheetJob, converter)) _sheetJob = null;
        }
    }
}
