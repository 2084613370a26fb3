using uniffi.quanotro_ffi;

namespace SoldaNex.Tests;

/// <summary>
/// What the tests share: a temp folder per test, deleted after it, holding the config dir and the
/// vault folder; the start screen's simple create over them; note content in the editor's form.
/// </summary>
public abstract class VaultFixture : IDisposable
{
    protected const string Password = "correct horse";
    protected readonly string Root = Directory.CreateTempSubdirectory("soldanex-").FullName;
    protected string ConfigDir => Path.Combine(Root, "config");
    protected string VaultPath => Path.Combine(Root, "vaults", "Notes");

    public void Dispose()
    {
        try { Directory.Delete(Root, true); } catch { }
    }

    private protected virtual QuanotroApp CreateVault() => CreateVault(VaultPath);

    /// <summary>The start screen's simple create: a spare app creates and opens the vault.</summary>
    private protected QuanotroApp CreateVault(string path)
    {
        var app = new QuanotroApp(ConfigDir);
        Directory.CreateDirectory(path);
        app.CreateVaultLocal(path, Password);
        return app;
    }

    protected static string Doc(params string[] blocks) =>
        "{\"type\":\"doc\",\"content\":[" + string.Join(",", blocks) + "]}";

    protected static string Para(string text) =>
        "{\"type\":\"paragraph\",\"content\":[{\"type\":\"text\",\"text\":\"" + text + "\"}]}";

    protected static string Task(string text, bool done) =>
        "{\"type\":\"taskList\",\"content\":[{\"type\":\"taskItem\",\"attrs\":{\"checked\":" + (done ? "true" : "false") + "},\"content\":[" + Para(text) + "]}]}";

    protected static string Link(string text, string noteId) =>
        "{\"type\":\"paragraph\",\"content\":[{\"type\":\"text\",\"text\":\"" + text + "\",\"marks\":[{\"type\":\"link\",\"attrs\":{\"href\":\"quanotro://note/" + noteId + "\"}}]}]}";

    protected static string VaultFile(string id, string name) =>
        "{\"type\":\"vaultFile\",\"attrs\":{\"id\":\"" + id + "\",\"name\":\"" + name + "\"}}";

    // PanelHost.WriteSave's unstamped write: the open revision's base token goes with the body.
    private protected static EditSavedFfi Save(QuanotroApp app, DocMeta doc, string title, string? content) =>
        app.SaveDocumentEdit(doc.id, doc.folderId, title, content ?? app.LoadDocument(doc.id), app.LoadDocumentForEdit(doc.id).@base.token);
}
