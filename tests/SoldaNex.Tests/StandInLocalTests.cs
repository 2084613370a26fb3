using System.Text;
using System.Text.Json.Nodes;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// Local jobs of the native stand-in as the window reads their answers (issue 14): folder files,
/// page info, versions, integrity and tidy, backup and snapshot destinations, key phrase, sync status.
/// </summary>
public sealed class StandInLocalTests : VaultFixture
{
    /// <summary>The folder view opens a file by its row id (OpenAttachmentFile, HtmlFileTabView): the attachment's id.</summary>
    [Fact]
    public void FolderFileOpensByItsAttachmentId()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Docs", null);
        var bytes = Encoding.UTF8.GetBytes("<p>hi</p>");
        var attachment = app.ImportAttachment("page.html", bytes);
        app.AddFolderFile(folder.id, attachment, "page.html");

        var row = Assert.Single(app.ListFolderFiles(folder.id));
        Assert.Equal(attachment, row.id);
        Assert.Equal(bytes, File.ReadAllBytes(app.AttachmentPath(row.id)));
        Assert.Contains(app.ListAllFolderFiles(), f => f.id == row.id);
        app.RenameFolderFile(row.id, "renamed.html");
        Assert.Equal("renamed.html", Assert.Single(app.ListFolderFiles(folder.id)).name);
    }

    /// <summary>Page info's created/modified/accessed rows (DocProps.ComputedStrings) come from the note's own times.</summary>
    [Fact]
    public void PageInfoDatesComeFromTheNote()
    {
        using var app = CreateVault();
        var doc = app.CreateDocument(null);
        Save(app, doc, "Dated", Doc(Para("text")));
        var meta = app.DocumentMeta(doc.id)!;
        var props = JsonNode.Parse(app.GetDocProperties(doc.id))!.AsObject();

        long Seconds(string key) => DateTimeOffset.Parse(props[key]!.GetValue<string>()).ToUnixTimeSeconds();
        Assert.Equal(meta.createdAt / 1000, Seconds("created"));
        Assert.Equal(meta.updatedAt / 1000, Seconds("modified"));
        Assert.True(Seconds("accessed") >= meta.updatedAt / 1000);
        Assert.All(new[] { "created", "modified", "accessed" }, k => Assert.NotEqual("", DocProps.ComputedStrings(props, null)[k]));
    }

    /// <summary>A restore keeps the replaced body once.</summary>
    [Fact]
    public void VersionRestoreRecordsOneVersion()
    {
        using var app = CreateVault();
        var doc = app.CreateDocument(null);
        var first = Doc(Para("first"));
        var second = Doc(Para("second"));
        Save(app, doc, "Note", first);
        Save(app, doc, "Note", second);
        var kept = Assert.Single(app.ListDocVersions(doc.id));

        Assert.True(app.RestoreDocVersion(doc.id, kept.id));
        Assert.Equal(first, app.LoadDocument(doc.id));
        var restore = Assert.Single(app.ListDocVersions(doc.id), v => v.source == "restore");
        Assert.Equal(second, app.DocVersionContent(restore.id));
        Assert.Equal(2, app.ListDocVersions(doc.id).Length);
    }

    /// <summary>Stray note files are reported; tidy moves those unchanged for a day to the trash, restorable, and keeps newer ones.</summary>
    [Fact]
    public void TidyTrashesOldStrayNoteFilesOnly()
    {
        using var app = CreateVault();
        var body = Doc(Para("lost note"));
        var old = Path.Combine(VaultPath, "notes", "stray-old.json");
        File.WriteAllText(old, body);
        File.SetLastWriteTimeUtc(old, DateTime.UtcNow.AddDays(-2));
        File.WriteAllText(Path.Combine(VaultPath, "notes", "stray-new.json"), body);

        var issue = Assert.Single(app.CheckSpaceIntegrity().issues, i => i.kind == "file_without_entry");
        Assert.Equal(2ul, issue.count);
        Assert.Equal(1u, app.CleanUpStrayNoteFiles());
        Assert.Equal(1ul, Assert.Single(app.CheckSpaceIntegrity().issues, i => i.kind == "file_without_entry").count);

        var trashed = Assert.Single(app.ListTrash(), t => t.id == "stray-old");
        Assert.Equal("lost note", trashed.title);
        app.RestoreDocument("stray-old");
        Assert.Equal(body, app.LoadDocument("stray-old"));
    }

    /// <summary>The settings and the snapshot dialog show a refusal through T(key): each key has a text.</summary>
    [Fact]
    public void DestinationRefusalsAreKeysWithTexts()
    {
        using var app = CreateVault();
        var spaces = new[] { new VaultPathFfi(app.VaultId()!, VaultPath) };
        var baseDir = Path.Combine(Root, "vaults");
        var strings = new ShellStrings(app);
        var refusals = new[]
        {
            ("error.backup_dest_inside_space", Path.Combine(VaultPath, "backups")),
            ("error.backup_dest_empty", " "),
            ("error.backup_dest_missing", Path.Combine(Root, "no", "such", "folder")),
        };
        foreach (var (key, dest) in refusals)
        {
            Assert.Equal(key, app.BackupCheckDestination(dest, baseDir, spaces));
            Assert.NotEqual("", strings[key, ""]);
        }
    }

    /// <summary>The snapshot dialog: an existing file chosen to overwrite is taken; a locked space is left out.</summary>
    [Fact]
    public void SnapshotOverwritesAFileAndLeavesLockedSpacesOut()
    {
        var basePath = Path.Combine(Root, "vaults");
        var lockedPath = Path.Combine(basePath, "Locked");
        string lockedId;
        using (var other = new QuanotroApp(ConfigDir))
        {
            Directory.CreateDirectory(lockedPath);
            other.CreateVaultLocal(lockedPath, Password);
            lockedId = other.VaultId()!;
            other.Lock();
        }
        using var app = CreateVault();
        using var vaults = QuanotroVaults.New(ConfigDir);
        var spaces = new[] { new VaultPathFfi(app.VaultId()!, VaultPath), new VaultPathFfi(lockedId, lockedPath) };
        var file = Path.Combine(Root, "old.quanotro-snapshot");
        File.WriteAllText(file, "an older snapshot");

        Assert.Null(vaults.SnapshotCheckDestination(file, basePath, spaces));
        var made = vaults.SnapshotCreate(file, "snap pass", basePath, spaces, "test");
        Assert.Equal(app.VaultId(), Assert.Single(made.spaces).vaultId);
        Assert.Equal(lockedId, Assert.Single(made.skippedLocked));
        Assert.Equal(app.VaultId(), Assert.Single(vaults.SnapshotInspect(file).spaces).vaultId);
    }

    /// <summary>The key phrase is as long as the window's texts say (join.phrase: five words).</summary>
    [Fact]
    public void KeyPhraseHasFiveWords()
    {
        using var app = CreateVault();
        Assert.Equal(5, app.VaultKeyPhrase().Split(' ').Length);
    }

    /// <summary>Vault info shows the sync status through the string table (SyncStatusKey passes it on as its own key).</summary>
    [Fact]
    public void SyncStatusHasAText()
    {
        using var app = CreateVault();
        var status = app.SyncStatusFull().status;
        Assert.NotEqual(status, new ShellStrings(app)[status, status]);
    }
}
