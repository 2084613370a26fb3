using System.IO.Compression;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The import menu's core calls (MainWindow.Import.cs, MainWindow.cs RunNotionImport) against the
/// native stand-in, which plans an export but imports nothing and says so.
/// </summary>
public sealed class ImportTests : VaultFixture
{
    /// <summary>
    /// RunNotionImport refuses a plan that is no export and counts nothing; an export, as a folder
    /// or a zip, is planned from its file names, so the import is asked and its error shown.
    /// </summary>
    [Fact]
    public void NotionExportIsPlannedAndItsImportRefusedPlainly()
    {
        using var app = CreateVault();
        var export = Directory.CreateDirectory(Path.Combine(Root, "Export")).FullName;
        const string id = "0123456789abcdef0123456789abcdef";
        File.WriteAllText(Path.Combine(export, $"Home {id}.md"), "# Home");
        File.WriteAllText(Path.Combine(export, $"Tasks {id}.csv"), "Name\nA");
        File.WriteAllText(Path.Combine(export, $"Tasks {id}_all.csv"), "Name\nA");
        File.WriteAllBytes(Path.Combine(export, "pic.png"), [1, 2, 3]);
        var zip = Path.Combine(Root, "Export.zip");
        ZipFile.CreateFromDirectory(export, zip);

        foreach (var path in new[] { export, zip })
        {
            var plan = app.NotionPlan(path);
            Assert.True(plan.isNotion);
            Assert.Equal((1u, 1u, 1u, 3ul), (plan.pages, plan.databases, plan.images, plan.imageBytes));
        }
        var refused = Assert.Throws<QuanotroException.Other>(() => app.ImportNotion(zip, null, true, true, true, 0));
        Assert.Contains("not available", refused.msg);
    }
}
