/*
 * Drives the native vault core through its binding classes the way the window does, and checks
 * what comes back or is thrown. Each test builds a vault with the fixture's CreateVault and then
 * works through QuanotroApp, QuanotroVaults and its sessions. Several tests close one handle and
 * open a fresh QuanotroApp or QuanotroVaults over the same ConfigDir, so the test also shows that
 * registrations, names, cached passwords and settings are read from that directory. Lists whose
 * order is not part of the rule are compared after sorting their ids.
 */
using System.Text;
using uniffi.quanotro_ffi;
using Xunit;

namespace SoldaNex.Tests;

/// <summary>
/// The local jobs of the native core (its stand-in, stubs/quanotro_ffi) through the binding
/// classes, called the way the window calls them. Each test gets its own config dir and vault
/// folder.
/// </summary>
public sealed class NativeVaultTests : VaultFixture
{
    /// <summary>The simple create with the password remembered.</summary>
    private protected override QuanotroApp CreateVault()
    {
        // The base call creates the vault at VaultPath. Remembering the password caches it in the
        // config dir, which the first test needs for hasCachedPassword and UnlockCached.
        var app = base.CreateVault();
        app.RememberPassword(Password);
        return app;
    }

    [Fact]
    public void CreatedVaultIsRegisteredAndOpensAgainWithItsPassword()
    {
        using var app = CreateVault();
        var id = app.VaultId();
        Assert.False(string.IsNullOrEmpty(id));
        // Both the wrap kind and the probed id are read from the vault path alone, without the
        // open handle, and the probed id must equal the handle's.
        Assert.Equal("password", QuanotroFfiMethods.VaultWrapKind(VaultPath));
        Assert.Equal(id, QuanotroFfiMethods.VaultProbe(VaultPath).id);

        // A registry handle opened separately over ConfigDir sees exactly one entry, the vault
        // just created, with the cached-password flag set.
        using var vaults = QuanotroVaults.New(ConfigDir);
        var entry = Assert.Single(vaults.List());
        Assert.Equal(id, entry.vaultId);
        Assert.Equal(VaultPath, entry.path);
        Assert.True(entry.hasCachedPassword);

        // Once locked, content calls throw Locked instead of returning an empty list.
        app.Lock();
        Assert.False(app.IsUnlocked());
        Assert.Throws<QuanotroException.Locked>(() => app.ListFolders());

        // The session is looked up by vault id, and the path is passed on each unlock.
        // UnlockCached needs no password because CreateVault remembered it. A second Session(id)
        // call reports unlocked, so sessions for one id share their unlock state.
        using var session = vaults.Session(id!);
        session.Unlock(VaultPath, Password, false);
        Assert.True(session.IsUnlocked());
        session.Lock();
        session.UnlockCached(VaultPath);
        Assert.True(vaults.Session(id!).IsUnlocked());
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        string id;
        // The creating handle is locked and disposed before the registry opens, so the session
        // starts locked.
        using (var app = CreateVault()) { id = app.VaultId()!; app.Lock(); }
        using var vaults = QuanotroVaults.New(ConfigDir);
        using var session = vaults.Session(id);
        // A wrong password throws WrongPassword and leaves the session locked.
        Assert.Throws<QuanotroException.WrongPassword>(() => session.Unlock(VaultPath, "wrong", true));
        Assert.False(session.IsUnlocked());
        // A device that never remembered the vault has nothing cached.
        using var other = new QuanotroApp(Path.Combine(Root, "other-config"));
        // A config dir that never cached this vault's password gets NotCached, which is kept apart
        // from WrongPassword.
        Assert.Throws<QuanotroException.NotCached>(() => other.UnlockCached(VaultPath));
    }

    [Fact]
    public void NameGivenInVaultInfoOutlastsALockAndUnlock()
    {
        string id;
        using var vaults = QuanotroVaults.New(ConfigDir);
        using (var app = CreateVault())
        {
            // RegisterOpenVault returns the registry entry, and its vaultId is the key that
            // SetAppearance takes.
            id = vaults.RegisterOpenVault(app).vaultId;
            // Vault info ▸ name, then Lock.
            vaults.SetAppearance(id, "Work", null, null);
            app.Lock();
        }
        // The lock screen's Open: the spare handle unlocks, then SessionAfterOpening registers it.
        using var spare = new QuanotroApp(ConfigDir);
        // A separate handle over the same config dir unlocks by path. Registering it again keeps
        // the stored name rather than resetting it.
        spare.Unlock(VaultPath, Password, true);
        Assert.Equal("Work", vaults.RegisterOpenVault(spare).name);
        Assert.Equal("Work", Assert.Single(vaults.List()).name);
    }

    [Fact]
    public void SimpleSpaceOffersTheShareStepUntilItsOwnerIsNamed()
    {
        // Vault info shows the share section while the identity is deferred and none is local.
        using var app = CreateVault();
        // A newly created simple vault has its identity deferred and no local identity, the state
        // in which the share step is offered.
        Assert.True(app.VaultIdentityDeferred() && app.VaultLocalIdentity() == null);
        // The share section's step (ShareIdentityAsync), then the members section instead.
        app.VaultClaimIdentityAsOwner("Kim", "kim@example.com", "pc", "windows");
        // Claiming the identity as owner ends the deferral and leaves one user, the local one.
        Assert.False(app.VaultIdentityDeferred());
        Assert.True(Assert.Single(app.VaultUsers()).isMe);
    }

    [Fact]
    public void NotesAndFoldersAreMadeListedRenamedMovedAndDeleted()
    {
        using var app = CreateVault();
        // The home section is the parent for both folders. The sidebar blocks checked later hold
        // only this section.
        var home = app.EnsureHomeSection("Home");
        var a = app.CreateFolder("Projects", home.id);
        var b = app.CreateFolder("Archive", home.id);
        var note = app.CreateDocument(a.id);
        // The rename shows in the folder's listing as the note's title.
        app.RenameDocument(note.id, "Plan");
        Assert.Equal("Plan", Assert.Single(app.ListDocuments(a.id)).title);

        // The move takes the note out of the first folder's list and changes its folderId.
        app.MoveDocument(note.id, b.id);
        Assert.Empty(app.ListDocuments(a.id));
        Assert.Equal(b.id, app.DocumentMeta(note.id)!.folderId);

        // A subnote is linked to its parent through ListNoteChildren and is kept out of the root
        // list that ListDocuments(null) returns.
        var sub = app.CreateSubnote(note.id, "Step");
        Assert.Equal(note.id, Assert.Single(app.ListNoteChildren()).parentId);
        Assert.DoesNotContain(app.ListDocuments(null), d => d.id == sub.id);

        app.RenameFolder(a.id, "Work");
        // Moving b under a changes only b's parentId. The sidebar blocks still hold just the home
        // section.
        app.MoveFolder(b.id, a.id);
        var folders = app.ListFolders();
        Assert.Equal("Work", folders.Single(f => f.id == a.id).name);
        Assert.Equal(a.id, folders.Single(f => f.id == b.id).parentId);
        Assert.Equal(home.id, Assert.Single(app.ListSidebarBlocks()).id);

        // Deleting a note also removes its subnote, and deleting a folder removes the subfolder
        // moved into it.
        app.DeleteDocument(note.id);
        Assert.Null(app.DocumentMeta(note.id));
        Assert.Null(app.DocumentMeta(sub.id));
        app.DeleteFolder(a.id);
        Assert.DoesNotContain(app.ListFolders(), f => f.id == a.id || f.id == b.id);
    }

    /// <summary>The window passes null for "no folder": the unfiled list, the sidebar's root.</summary>
    [Fact]
    public void NullFolderIsTheRoot()
    {
        using var app = CreateVault();
        // A null parent makes a top-level folder.
        var folder = app.CreateFolder("Projects", null);
        var inner = app.CreateFolder("Drafts", folder.id);
        var note = app.CreateDocument(folder.id);
        var sub = app.CreateSubnote(note.id, "Step");

        // Detaching with a null target puts the subnote in the unfiled root list and drops its
        // child link.
        app.DetachSubnote(sub.id, null);
        Assert.Null(app.DocumentMeta(sub.id)!.folderId);
        Assert.Empty(app.ListNoteChildren());
        app.MoveDocument(note.id, null);
        Assert.Null(app.DocumentMeta(note.id)!.folderId);
        app.MoveFolder(inner.id, null);
        Assert.Null(app.ListFolders().Single(f => f.id == inner.id).parentId);

        // Each imported attachment id becomes a folder file. A null folder id files it at the
        // root.
        var bytes = Encoding.UTF8.GetBytes("list");
        var loose = app.AddFolderFile(null, app.ImportAttachment("a.txt", bytes), "a.txt");
        var filed = app.AddFolderFile(folder.id, app.ImportAttachment("b.txt", bytes), "b.txt");
        app.MoveFolderFile(filed.id, null);
        Assert.Empty(app.ListFolderFiles(folder.id));
        // After the move, the root list holds both the loose file and the moved one.
        Assert.Equal(new[] { loose.id, filed.id }.OrderBy(x => x), app.ListFolderFiles(null).Select(f => f.id).OrderBy(x => x));
    }

    [Fact]
    public void SearchFindsTitlesAndText()
    {
        using var app = CreateVault();
        // A null folder creates an unfiled note.
        var a = app.CreateDocument(null);
        Save(app, a, "Gravel road", Doc(Para("nothing here")));
        var b = app.CreateDocument(null);
        Save(app, b, "Shopping", Doc(Para("buy more gravel for the path")));
        // The form SearchFiltering.FtsQuery builds: quoted prefix terms, title-only in title:( ).
        Assert.Equal(new[] { a.id, b.id }.OrderBy(x => x), app.Search("\"grav\"*").Select(d => d.id).OrderBy(x => x));
        Assert.Equal(a.id, Assert.Single(app.Search("title:(\"gravel\"*)")).id);
        // A query with no matches returns an empty result and does not throw.
        Assert.Empty(app.Search("\"asphalt\"*"));
    }

    [Fact]
    public void TrashListsDeletedItemsAndRestoresThem()
    {
        using var app = CreateVault();
        var folder = app.CreateFolder("Old", null);
        var inFolder = app.CreateDocument(folder.id);
        var loose = app.CreateDocument(null);
        // The note inside the deleted folder goes to the trash with the folder and is not a trash
        // entry of its own. So the trash holds one folder and one note.
        app.DeleteFolder(folder.id);
        app.DeleteDocument(loose.id);
        var trash = app.ListTrash();
        Assert.Equal(new[] { "folder", "note" }, trash.Select(t => t.kind).OrderBy(k => k));
        Assert.DoesNotContain(trash, t => t.id == inFolder.id);

        // Restoring the folder brings back its note.
        app.RestoreFolder(folder.id);
        Assert.Equal(inFolder.id, Assert.Single(app.ListDocuments(folder.id)).id);
        // Emptying the trash removes the loose note for good, so its metadata lookup returns null.
        app.EmptyTrash();
        Assert.Empty(app.ListTrash());
        Assert.Null(app.DocumentMeta(loose.id));
    }

    /// <summary>The backup settings take a folder when the check answers null; a refusal is a key the settings and the snapshot dialog show through T(key).</summary>
    [Fact]
    public void BackupDestinationCheckAnswersNullForAUsableFolder()
    {
        using var app = CreateVault();
        // Each known space is passed as an id and path pair, and the checks use them to refuse a
        // destination inside a space.
        var spaces = new[] { new VaultPathFfi(app.VaultId()!, VaultPath) };
        var baseDir = Path.Combine(Root, "vaults");
        var dest = Directory.CreateDirectory(Path.Combine(Root, "backups")).FullName;
        // A null answer means the destination is accepted.
        Assert.Null(app.BackupCheckDestination(dest, baseDir, spaces));
        var strings = new ShellStrings(app);
        // The three refusals are a folder inside the vault, a whitespace-only path and a path that
        // does not exist.
        foreach (var (key, refused) in new[] { ("error.backup_dest_inside_space", Path.Combine(VaultPath, "backups")),
                     ("error.backup_dest_empty", " "), ("error.backup_dest_missing", Path.Combine(Root, "no", "such")) })
        {
            Assert.Equal(key, app.BackupCheckDestination(refused, baseDir, spaces));
            // With an empty fallback, non-empty text proves the key is in the core's string table.
            Assert.NotEqual("", strings[key, ""]);
        }
    }

    /// <summary>The snapshot dialog: an existing file chosen to overwrite is taken, a locked space left out; the snapshot is listed and restored.</summary>
    [Fact]
    public void SnapshotIsListedAndRestored()
    {
        var basePath = Path.Combine(Root, "vaults");
        var lockedPath = Path.Combine(basePath, "Locked");
        string id, noteId, lockedId;
        // A second vault is created under the same base and locked, so the snapshot has a locked
        // space to skip.
        using (var other = CreateVault(lockedPath))
        {
            lockedId = other.VaultId()!;
            other.Lock();
        }
        using (var app = CreateVault())
        {
            id = app.VaultId()!;
            var doc = app.CreateDocument(null);
            noteId = doc.id;
            Save(app, doc, "Kept", Doc(Para("in the snapshot")));
        }
        using (var spare = new QuanotroApp(ConfigDir))
            spare.SetSettingsJson("{\"theme_mode\":\"dark\"}");
        using var vaults = QuanotroVaults.New(ConfigDir);
        var spaces = new[] { new VaultPathFfi(id, VaultPath), new VaultPathFfi(lockedId, lockedPath) };
        var file = Path.Combine(Root, "backup.qsnap");
        File.WriteAllText(file, "an older snapshot");
        // A null answer for an existing file means the file may be overwritten.
        Assert.Null(vaults.SnapshotCheckDestination(file, basePath, spaces));
        // The locked space is not included in the snapshot and is reported in skippedLocked.
        Assert.Equal(lockedId, Assert.Single(vaults.SnapshotCreate(file, "snap pass", basePath, spaces, "test").skippedLocked));

        // Only the included space is listed. The settings password check refuses a wrong password,
        // and each space keeps its own password.
        Assert.Equal(id, Assert.Single(vaults.SnapshotInspect(file).spaces).vaultId);
        Assert.False(vaults.SnapshotCheckSettingsPassword(file, "wrong"));
        Assert.True(vaults.SnapshotCheckSpacePassword(file, id, Password));

        // Restored on a fresh device: the vault comes back registered under a new folder.
        var device = Path.Combine(Root, "device2");
        using var fresh = QuanotroVaults.New(Path.Combine(device, "config"));
        // Each space password is given by vault id. An empty list of existing spaces means nothing
        // on the new device can collide.
        var restored = fresh.SnapshotRestore(file, "snap pass", new[] { new SnapshotSpacePasswordFfi(id, Password) },
            Path.Combine(device, "vaults"), Array.Empty<VaultPathFfi>());
        var space = Assert.Single(restored.spaces);
        Assert.True(restored.settingsApplied);
        using (var spare = new QuanotroApp(Path.Combine(device, "config")))
            Assert.Contains("dark", spare.GetSettingsJson());
        using var session = fresh.Session(id);
        session.Unlock(space.path, Password, false);
        // The note keeps its id and title after the restore, under the path the restore reports.
        Assert.Equal("Kept", session.DocumentMeta(noteId)!.title);
    }

    [Fact]
    public void BackupRunIsListedAndRestoredAsANewVault()
    {
        var basePath = Path.Combine(Root, "vaults");
        var dest = Path.Combine(Root, "backups");
        Directory.CreateDirectory(dest);
        string id, noteId;
        using (var app = CreateVault())
        {
            id = app.VaultId()!;
            var doc = app.CreateDocument(null);
            noteId = doc.id;
            Save(app, doc, "Kept", Doc(Para("in the backup")));
            // The backup settings' folder, then the tick's run for the open space (RunBackupFor).
            var spaces = new[] { new VaultPathFfi(id, VaultPath) };
            Assert.Null(app.BackupCheckDestination(dest, basePath, spaces));
            // The open space's backup is switched on with dest as its destination.
            app.BackupSetPrefs(true, dest, 30, basePath, spaces);
            // The run writes one backup point for the space.
            app.BackupRunNow("pc", basePath, spaces, "test");
        }

        // BackupRestoreDialog lists sources then points; RestoreBackupAsNewSpaceAsync checks the
        // password, creates the vault on the spare handle, adopts it and restores the point.
        using var spare = new QuanotroApp(ConfigDir);
        // The spare handle lists one source, and it carries the original vault id.
        var src = Assert.Single(spare.BackupSources(dest));
        Assert.Equal(id, src.vaultId);
        var point = Assert.Single(spare.BackupPoints(dest, src.deviceDir, src.vaultId)).name;
        // The point's password check refuses a wrong password before anything is created.
        Assert.False(spare.BackupCheckPointPassword(dest, src.deviceDir, id, point, "wrong"));
        Assert.True(spare.BackupCheckPointPassword(dest, src.deviceDir, id, point, Password));
        // UniqueFolderName is given "notes" as taken, compared case-insensitively, so the new
        // folder does not clash with the existing Notes.
        var path = Path.Combine(basePath, BackupRules.UniqueFolderName("Notes", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "notes" }));
        Directory.CreateDirectory(path);
        // The new vault gets a fresh id, and its password is cached so the registry can adopt it.
        spare.CreateVaultLocal(path, Password);
        spare.RememberPassword(Password);
        using var vaults = QuanotroVaults.New(ConfigDir);
        var newId = spare.VaultId()!;
        vaults.Adopt(newId, spare);
        // The restore reports one note restored.
        Assert.Equal(1u, spare.BackupRestorePoint(dest, src.deviceDir, id, point, Password, Password, "Home").notes);

        // The restored vault is registered under its new id and folder, while the note keeps its
        // original id.
        Assert.NotEqual(id, newId);
        Assert.Equal(path, vaults.List().Single(e => e.vaultId == newId).path);
        Assert.Equal("Kept", spare.DocumentMeta(noteId)!.title);
    }

    /// <summary>
    /// A listener that only records the status strings and ignores the other callbacks.
    /// </summary>
    private sealed class Heard : SyncListener
    {
        public readonly List<string> Statuses = new();
        public void VaultChanged() { }
        public void Status(string s) => Statuses.Add(s);
        public void JoinRequested() { }
        public void PresenceChanged() { }
    }

    /// <summary>
    /// A discovery provider that advertises nothing, finds no peers and reports its health as
    /// "off".
    /// </summary>
    private sealed class NoDiscovery : DiscoveryProvider
    {
        public void Advertise(string deviceId, ushort port) { }
        public PeerAdFfi[] Peers() => [];
        public void Stop() { }
        public string Health() => "off";
    }

    [Fact]
    public void SyncStartReportsOffToTheListenerAndTheLampShowsIt()
    {
        // As StartSessionSync: the space's engine starts with the window's listener.
        using var app = CreateVault();
        var listener = new Heard();
        // With no peers given, starting sync reports exactly one status to the listener. That
        // status matches the full status the core returns.
        app.SyncStart("pc", [], listener, new NoDiscovery());
        var status = Assert.Single(listener.Statuses);
        var full = app.SyncStatusFull();
        Assert.Equal(status, full.status);
        // The rail lamp of a space with LAN sync on, as the lamp poll reads it.
        Assert.Equal(SyncLamp.OffOrError, SyncLampRules.SyncLampFor(true, true, false, false, status,
            full.wanStatus, app.HostStatus(), full.devices.Select(d => d.state).ToArray()));
        app.SyncStop();
    }

    [Fact]
    public void MissingDocumentIsReported()
    {
        using var app = CreateVault();
        // A missing note gives null from DocumentMeta, but delete and the database read throw
        // NotFound.
        Assert.Null(app.DocumentMeta("no-such-note"));
        Assert.Throws<QuanotroException.NotFound>(() => app.DeleteDocument("no-such-note"));
        // The database page treats NotFound as "deleted" and shows its empty page.
        Assert.Throws<QuanotroException.NotFound>(() => app.DatabaseGetLimited("no-such-note", "", null));
    }

    [Fact]
    public void RemoveConfirmationReadsTheCoresTextWithTheSpaceName()
    {
        // As ConfirmRemoveVault: its fallback is "", so the text comes from the core's table.
        using var app = CreateVault();
        // The fallback is empty and the name is passed as a placeholder value, so the result must
        // be the core's text with the name filled in.
        var message = new ShellStrings(app)["settings.vaultinfo_remove_confirm", "", ("name", "Notes")];
        Assert.Contains("‘Notes’", message);
    }

    [Fact]
    public void FolderCopiedTwiceToAnotherSpaceGivesEachCopyItsOwnFile()
    {
        using var app = CreateVault();
        // The folder lives under the home section and holds one note.
        var folder = app.CreateFolder("Projects", app.EnsureHomeSection("Home").id);
        app.CreateDocument(folder.id);
        // The folder list's "파일 추가…" (AddFileBtn_Click).
        app.AddFolderFile(folder.id, app.ImportAttachment("plan.pdf", [1, 2, 3]), "plan.pdf");
        using var other = CreateVault(Path.Combine(Root, "vaults", "Other"));
        // CopyFolderToVault, twice; each copy's folder list shows its file.
        var files = Enumerable.Range(0, 2)
            .Select(_ => Assert.Single(other.ListFolderFiles(app.CopyFolderToVault(folder.id, other, "홈").rootFolderId)))
            .ToArray();
        // The folder list's rename and delete on the second copy's file leave the first's, which still opens.
        other.RenameFolderFile(files[1].id, "old.pdf");
        other.DeleteFolderFile(files[1].id);
        Assert.Equal("plan.pdf", Assert.Single(other.ListFolderFiles(files[0].folderId)).name);
        // The first copy's file still keeps its name and its original bytes.
        Assert.Equal([1, 2, 3], File.ReadAllBytes(other.AttachmentPath(files[0].id)));
    }
}
