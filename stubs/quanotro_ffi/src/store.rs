//! Files the stand-in keeps. Config dir: `vaults.json` (the registry), `settings.json`,
//! `device-keys.json` (this device's unlock tokens), `backup.json`, `ai.json`.
//! Vault folder: `.quanotro/vault.json` (id, password check, key phrase, identity),
//! `.quanotro/index.json` (folders, notes' metadata, folder files, attachments, favorites,
//! versions), `notes/<id>.json` (note content), `attachments/<id>/<name>`,
//! `.quanotro/versions/<n>.json`, `.quanotro/settings.json`.

use crate::content::{self, Derived};
use crate::ffi::{QErr, R};
use crate::gen::VaultEntryFfi;
use crate::json::Json;
use crate::util::*;
use std::collections::{BTreeMap, HashMap, HashSet};
use std::path::{Path, PathBuf};
use std::sync::{Arc, Mutex, MutexGuard, Weak};

pub const META_DIR: &str = ".quanotro";

/// A stored record's field in JSON: `put` gives its value, `take` reads it back (a value missing
/// or of another type reads as empty, 0 or false).
trait Field {
    fn put(&self) -> Json;
    fn take(j: &Json, k: &str) -> Self;
}
impl Field for String {
    fn put(&self) -> Json { self.clone().into() }
    fn take(j: &Json, k: &str) -> Self { j.s(k) }
}
impl Field for Option<String> {
    fn put(&self) -> Json { self.clone().into() }
    fn take(j: &Json, k: &str) -> Self { j.opt_s(k) }
}
impl Field for i64 {
    fn put(&self) -> Json { (*self).into() }
    fn take(j: &Json, k: &str) -> Self { j.i(k) }
}
impl Field for u32 {
    fn put(&self) -> Json { (*self as i64).into() }
    fn take(j: &Json, k: &str) -> Self { j.i(k) as u32 }
}
impl Field for bool {
    fn put(&self) -> Json { (*self).into() }
    fn take(j: &Json, k: &str) -> Self { j.b(k) }
}

/// `to_json` and `from_json` of a stored record, from its fields and their JSON keys (a field not
/// named is not stored and reads as its default).
macro_rules! stored {
    ($t:ident { $($f:ident: $k:literal),* $(,)? }) => {
        impl $t {
            pub fn to_json(&self) -> Json {
                let mut o = Json::obj();
                $(o.set($k, Field::put(&self.$f));)*
                o
            }
            pub fn from_json(j: &Json) -> $t {
                $t { $($f: Field::take(j, $k),)* ..Default::default() }
            }
        }
    };
}

// ---------------------------------------------------------------------------------------------
// Registry (config dir)

// The registry keeps each vault's VaultEntryFfi less what is not stored: has_cached_password and
// unlocked are filled in when the entry is handed out.
stored!(VaultEntryFfi {
    vault_id: "vaultId", path: "path", kind: "kind", ios_bookmark: "iosBookmark", name: "name", icon: "icon",
    color: "color", order: "order", added_at: "addedAt", last_opened_at: "lastOpenedAt",
});

static REGISTRY_LOCK: Mutex<()> = Mutex::new(());

pub struct Registry {
    pub file: PathBuf,
    pub entries: Vec<VaultEntryFfi>,
    pub active: Option<String>,
    _guard: MutexGuard<'static, ()>,
}

impl Registry {
    /// Locks and reads the registry; `save` writes it back.
    pub fn open(config_dir: &Path) -> Registry {
        let guard = REGISTRY_LOCK.lock().unwrap_or_else(|e| e.into_inner());
        let file = config_dir.join("vaults.json");
        let j = read_json(&file).unwrap_or_default();
        let mut entries: Vec<VaultEntryFfi> = j.items("vaults").iter().map(VaultEntryFfi::from_json).collect();
        entries.sort_by_key(|e| e.order);
        Registry { file, entries, active: j.opt_s("active"), _guard: guard }
    }
    pub fn save(&self) -> R<()> {
        let mut o = Json::obj();
        o.set("active", self.active.clone().into());
        o.set("vaults", Json::Arr(self.entries.iter().map(VaultEntryFfi::to_json).collect()));
        write_atomic(&self.file, o.dump().as_bytes())?;
        Ok(())
    }
    pub fn find(&mut self, id: &str) -> Option<&mut VaultEntryFfi> {
        self.entries.iter_mut().find(|e| e.vault_id == id)
    }
    /// Adds the vault or refreshes its path; returns the entry.
    pub fn upsert(&mut self, id: &str, path: &str, name: &str) -> &mut VaultEntryFfi {
        let now = now_ms();
        if let Some(i) = self.entries.iter().position(|e| e.vault_id == id) {
            self.entries[i].path = path.to_string();
            return &mut self.entries[i];
        }
        let order = self.entries.iter().map(|e| e.order + 1).max().unwrap_or(0);
        let e = VaultEntryFfi {
            vault_id: id.into(),
            path: path.into(),
            kind: "path".into(),
            ios_bookmark: None,
            name: name.into(),
            icon: String::new(),
            color: String::new(),
            order,
            added_at: now,
            last_opened_at: 0,
            ..Default::default()
        };
        self.entries.push(e);
        self.entries.last_mut().unwrap()
    }
}

/// A JSON file's value; None when it is missing or not JSON.
pub fn read_json(path: &Path) -> Option<Json> {
    read_string(path).and_then(|s| Json::parse(&s).ok())
}

/// A small JSON file in the config dir, read and written whole.
pub fn config_json(config_dir: &Path, name: &str) -> Json {
    read_json(&config_dir.join(name)).unwrap_or_else(Json::obj)
}

pub fn save_config_json(config_dir: &Path, name: &str, j: &Json) -> R<()> {
    write_atomic(&config_dir.join(name), j.dump().as_bytes())?;
    Ok(())
}

static DEVICE_KEYS_LOCK: Mutex<()> = Mutex::new(());

/// This device's unlock token for a vault (what "remember on this device" keeps). The vault
/// stores only a hash of it; no password is stored anywhere.
pub fn device_token(config_dir: &Path, vault_id: &str) -> Option<String> {
    let _g = DEVICE_KEYS_LOCK.lock().unwrap_or_else(|e| e.into_inner());
    config_json(config_dir, "device-keys.json").opt_s(vault_id)
}

pub fn set_device_token(config_dir: &Path, vault_id: &str, token: Option<&str>) -> R<()> {
    let _g = DEVICE_KEYS_LOCK.lock().unwrap_or_else(|e| e.into_inner());
    let mut j = config_json(config_dir, "device-keys.json");
    match token {
        Some(t) => j.set(vault_id, t.into()),
        None => j.remove(vault_id),
    }
    save_config_json(config_dir, "device-keys.json", &j)
}

// ---------------------------------------------------------------------------------------------
// The vault head (`.quanotro/vault.json`)

pub fn head_file(path: &Path) -> PathBuf {
    path.join(META_DIR).join("vault.json")
}

pub fn read_head(path: &Path) -> Option<Json> {
    read_json(&head_file(path)).filter(|j| j.str("id").is_some())
}

pub fn is_vault(path: &Path) -> bool {
    read_head(path).is_some()
}

pub fn write_head(path: &Path, head: &Json) -> R<()> {
    write_atomic(&head_file(path), head.dump().as_bytes())?;
    Ok(())
}

/// Creates the vault files at `path`. An empty password makes a device-wrapped vault.
pub fn create_vault_files(path: &Path, password: &str, id: Option<&str>) -> R<Json> {
    if is_vault(path) {
        return Err(QErr::Vault(format!("{} already holds a vault", path.display())));
    }
    if path.is_dir() && std::fs::read_dir(path)?.next().is_some() {
        return Err(QErr::Vault(format!("{} is not empty", path.display())));
    }
    std::fs::create_dir_all(path.join(META_DIR))?;
    let salt = hex(&random_bytes());
    let mut head = Json::obj();
    head.set("id", id.map(|s| s.to_string()).unwrap_or_else(new_id).into());
    head.set("createdAt", now_ms().into());
    head.set("salt", salt.clone().into());
    head.set("wrap", (if password.is_empty() { "device" } else { "password" }).into());
    if !password.is_empty() {
        head.set("check", password_hash(&salt, password).into());
    }
    head.set("phrase", key_phrase().into());
    head.set("role", "owner".into());
    head.set("tokens", Json::Arr(vec![]));
    write_head(path, &head)?;
    write_index(path, &Index::default())?;
    std::fs::create_dir_all(path.join("notes"))?;
    std::fs::create_dir_all(path.join("attachments"))?;
    Ok(head)
}

pub fn check_password(head: &Json, password: &str) -> bool {
    match head.str("check") {
        Some(c) => password_hash(head.str("salt").unwrap_or(""), password) == c,
        None => false,
    }
}

/// Whether a copy of a vault (a backup, a snapshot, another folder) opens with this password: a
/// device-wrapped vault has none to check.
pub fn copy_opens_with(head: &Json, password: &str) -> bool {
    head.str("wrap") == Some("device") || check_password(head, password)
}

pub fn token_hash(token: &str) -> String {
    hex(&sha256(token.as_bytes()))
}

/// Adds a fresh device token to the vault head and returns it.
pub fn add_token(head: &mut Json) -> String {
    let token = hex(&random_bytes()) + &hex(&random_bytes());
    let mut list = head.items("tokens").to_vec();
    list.push(token_hash(&token).into());
    head.set("tokens", Json::Arr(list));
    token
}

pub fn token_ok(head: &Json, token: &str) -> bool {
    let h = token_hash(token);
    head.items("tokens").iter().any(|t| t.as_str() == Some(h.as_str()))
}

// ---------------------------------------------------------------------------------------------
// The index

#[derive(Debug, Clone, Default)]
pub struct Folder {
    pub id: String,
    pub parent_id: Option<String>,
    pub name: String,
    pub icon: String,
    pub description: String,
    pub kind: String,
    pub sort_order: i64,
    pub created_at: i64,
    pub updated_at: i64,
    pub trashed_at: i64,
    pub trash_batch: String,
}

#[derive(Debug, Clone, Default)]
pub struct Doc {
    pub id: String,
    pub folder_id: Option<String>,
    /// A sub-note's parent note.
    pub parent_id: Option<String>,
    /// The note an inline database or spreadsheet lives in.
    pub host_id: Option<String>,
    /// The database a row belongs to.
    pub db_id: Option<String>,
    /// note | database | spreadsheet
    pub kind: String,
    pub title: String,
    pub icon: String,
    pub sort_order: i64,
    pub created_at: i64,
    pub updated_at: i64,
    pub created_by: String,
    pub updated_by: String,
    pub props: String,
    pub rev: i64,
    pub trashed_at: i64,
    pub trash_batch: String,
    pub trashed_by: String,
    pub template: bool,
}

#[derive(Debug, Clone, Default)]
pub struct FileEntry {
    pub id: String,
    pub folder_id: Option<String>,
    pub attachment_id: String,
    pub name: String,
    pub created_at: i64,
    pub updated_at: i64,
    pub trashed_at: i64,
    pub trash_batch: String,
}

#[derive(Debug, Clone, Default)]
pub struct Attachment {
    pub id: String,
    pub name: String,
    pub kind: String,
    pub size: i64,
    pub added_at: i64,
    pub thumb: bool,
}

#[derive(Debug, Clone, Default)]
pub struct Version {
    pub id: i64,
    pub doc_id: String,
    pub created_at: i64,
    pub source: String,
    pub title: String,
    pub len: i64,
}

#[derive(Debug, Clone, Default)]
pub struct Index {
    pub folders: Vec<Folder>,
    pub docs: Vec<Doc>,
    pub files: Vec<FileEntry>,
    pub attachments: Vec<Attachment>,
    pub favorites: Vec<(String, String, String)>,
    pub blocks: Vec<String>,
    pub versions: Vec<Version>,
    pub next_version: i64,
    pub tag_first_seen: BTreeMap<String, i64>,
    pub dashboard: Option<String>,
    pub sync_ignore: Vec<String>,
}

stored!(Folder {
    id: "id", parent_id: "parentId", name: "name", icon: "icon", description: "description", kind: "kind",
    sort_order: "sortOrder", created_at: "createdAt", updated_at: "updatedAt", trashed_at: "trashedAt",
    trash_batch: "trashBatch",
});
stored!(Doc {
    id: "id", folder_id: "folderId", parent_id: "parentId", host_id: "hostId", db_id: "dbId", kind: "kind",
    title: "title", icon: "icon", sort_order: "sortOrder", created_at: "createdAt", updated_at: "updatedAt",
    created_by: "createdBy", updated_by: "updatedBy", props: "props", rev: "rev", trashed_at: "trashedAt",
    trash_batch: "trashBatch", trashed_by: "trashedBy", template: "template",
});
stored!(FileEntry {
    id: "id", folder_id: "folderId", attachment_id: "attachmentId", name: "name", created_at: "createdAt",
    updated_at: "updatedAt", trashed_at: "trashedAt", trash_batch: "trashBatch",
});
stored!(Attachment { id: "id", name: "name", kind: "kind", size: "size", added_at: "addedAt", thumb: "thumb" });
stored!(Version { id: "id", doc_id: "docId", created_at: "createdAt", source: "source", title: "title", len: "len" });

fn strs(j: &Json, k: &str) -> Vec<String> {
    j.items(k).iter().filter_map(|x| x.as_str().map(|s| s.to_string())).collect()
}
fn arr_s(v: &[String]) -> Json {
    Json::Arr(v.iter().map(|s| s.clone().into()).collect())
}

impl Index {
    pub fn to_json(&self) -> Json {
        let mut o = Json::obj();
        o.set("folders", Json::Arr(self.folders.iter().map(Folder::to_json).collect()));
        o.set("docs", Json::Arr(self.docs.iter().map(Doc::to_json).collect()));
        o.set("files", Json::Arr(self.files.iter().map(FileEntry::to_json).collect()));
        o.set("attachments", Json::Arr(self.attachments.iter().map(Attachment::to_json).collect()));
        o.set(
            "favorites",
            Json::Arr(
                self.favorites
                    .iter()
                    .map(|(k, i, t)| {
                        let mut j = Json::obj();
                        j.set("kind", k.clone().into());
                        j.set("id", i.clone().into());
                        j.set("title", t.clone().into());
                        j
                    })
                    .collect(),
            ),
        );
        o.set("blocks", arr_s(&self.blocks));
        o.set("versions", Json::Arr(self.versions.iter().map(Version::to_json).collect()));
        o.set("nextVersion", self.next_version.into());
        let mut tags = Json::obj();
        for (k, v) in &self.tag_first_seen {
            tags.set(k, (*v).into());
        }
        o.set("tagFirstSeen", tags);
        o.set("dashboard", self.dashboard.clone().into());
        o.set("syncIgnore", arr_s(&self.sync_ignore));
        o
    }

    pub fn from_json(o: &Json) -> Index {
        Index {
            folders: o.items("folders").iter().map(Folder::from_json).collect(),
            docs: o.items("docs").iter().map(Doc::from_json).collect(),
            files: o.items("files").iter().map(FileEntry::from_json).collect(),
            attachments: o.items("attachments").iter().map(Attachment::from_json).collect(),
            favorites: o.items("favorites").iter().map(|j| (j.s("kind"), j.s("id"), j.s("title"))).collect(),
            blocks: strs(o, "blocks"),
            versions: o.items("versions").iter().map(Version::from_json).collect(),
            next_version: o.i("nextVersion").max(1),
            tag_first_seen: o.get("tagFirstSeen").map(|t| t.fields().iter().map(|(k, v)| (k.clone(), v.i_num())).collect()).unwrap_or_default(),
            dashboard: o.opt_s("dashboard"),
            sync_ignore: strs(o, "syncIgnore"),
        }
    }
}

/// The index of the vault folder at `path` (empty when it has none).
pub fn read_index(path: &Path) -> Index {
    Index::from_json(&read_json(&path.join(META_DIR).join("index.json")).unwrap_or_default())
}

pub fn write_index(path: &Path, idx: &Index) -> R<()> {
    write_atomic(&path.join(META_DIR).join("index.json"), idx.to_json().dump().as_bytes())?;
    Ok(())
}

// ---------------------------------------------------------------------------------------------
// An open vault, shared by every app handle that has it open.

pub struct Vault {
    pub id: String,
    pub path: PathBuf,
    pub data: Mutex<Data>,
}

pub struct Data {
    pub head: Json,
    pub idx: Index,
    pub derived: HashMap<String, Derived>,
    pub conflicted: HashSet<String>,
    pub editing: HashMap<String, u32>,
}

/// Where the vault folder at `path` keeps a note's content.
pub fn body_file(path: &Path, doc_id: &str) -> PathBuf {
    path.join("notes").join(format!("{}.json", safe_name(doc_id)))
}

static OPEN: Mutex<Vec<(PathBuf, Weak<Vault>)>> = Mutex::new(Vec::new());

/// Whether a handle on this device has the vault at `path` open (unlocked).
pub fn is_open(path: &Path) -> bool {
    let key = norm_path(path);
    OPEN.lock().unwrap_or_else(|e| e.into_inner()).iter().any(|(p, w)| *p == key && w.strong_count() > 0)
}

pub fn norm_path(p: &Path) -> PathBuf {
    std::fs::canonicalize(p).unwrap_or_else(|_| p.to_path_buf())
}

impl Vault {
    /// The open vault at `path`, loading it if no handle has it open.
    pub fn open(path: &Path) -> R<Arc<Vault>> {
        let key = norm_path(path);
        let mut open = OPEN.lock().unwrap_or_else(|e| e.into_inner());
        open.retain(|(_, w)| w.strong_count() > 0);
        if let Some(v) = open.iter().find(|(p, _)| *p == key).and_then(|(_, w)| w.upgrade()) {
            return Ok(v);
        }
        let head = read_head(path).ok_or(QErr::NotFound)?;
        let idx = read_index(path);
        let mut derived = HashMap::new();
        for d in &idx.docs {
            let body = read_string(&body_file(path, &d.id)).unwrap_or_default();
            derived.insert(d.id.clone(), content::analyze(&body));
        }
        let v = Arc::new(Vault {
            id: head.s("id"),
            path: path.to_path_buf(),
            data: Mutex::new(Data { head, idx, derived, conflicted: HashSet::new(), editing: HashMap::new() }),
        });
        open.push((key, Arc::downgrade(&v)));
        Ok(v)
    }

    pub fn lock(&self) -> MutexGuard<'_, Data> {
        self.data.lock().unwrap_or_else(|e| e.into_inner())
    }

    /// Runs a change and writes the index back.
    pub fn write<T>(&self, f: impl FnOnce(&mut Data) -> R<T>) -> R<T> {
        let mut d = self.lock();
        let r = f(&mut d)?;
        self.save_index(&d)?;
        Ok(r)
    }

    pub fn save_index(&self, d: &Data) -> R<()> {
        write_index(&self.path, &d.idx)
    }

    pub fn save_head(&self, d: &Data) -> R<()> {
        write_head(&self.path, &d.head)
    }

    pub fn body_path(&self, doc_id: &str) -> PathBuf {
        body_file(&self.path, doc_id)
    }

    pub fn read_body(&self, doc_id: &str) -> String {
        read_string(&self.body_path(doc_id)).unwrap_or_default()
    }

    pub fn att_dir(&self, att_id: &str) -> PathBuf {
        self.path.join("attachments").join(safe_name(att_id))
    }

    pub fn version_path(&self, id: i64) -> PathBuf {
        self.path.join(META_DIR).join("versions").join(format!("{id}.json"))
    }
}

impl Data {
    pub fn doc(&self, id: &str) -> Option<&Doc> {
        self.idx.docs.iter().find(|d| d.id == id)
    }
    pub fn doc_mut(&mut self, id: &str) -> R<&mut Doc> {
        self.idx.docs.iter_mut().find(|d| d.id == id).ok_or(QErr::NotFound)
    }
    pub fn live_doc(&self, id: &str) -> R<&Doc> {
        self.doc(id).filter(|d| d.trashed_at == 0).ok_or(QErr::NotFound)
    }
    pub fn folder(&self, id: &str) -> Option<&Folder> {
        self.idx.folders.iter().find(|f| f.id == id)
    }
    pub fn folder_mut(&mut self, id: &str) -> R<&mut Folder> {
        self.idx.folders.iter_mut().find(|f| f.id == id).ok_or(QErr::NotFound)
    }
    pub fn live_folder(&self, id: &str) -> R<&Folder> {
        self.folder(id).filter(|f| f.trashed_at == 0).ok_or(QErr::NotFound)
    }
    pub fn author(&self) -> String {
        self.head.get("identity").map(|i| i.s("name")).unwrap_or_default()
    }
    /// Folder ids under `id`, itself included.
    pub fn folder_tree(&self, id: &str) -> Vec<String> {
        let mut out = vec![id.to_string()];
        let mut i = 0;
        while i < out.len() {
            let cur = out[i].clone();
            for f in &self.idx.folders {
                if f.parent_id.as_deref() == Some(cur.as_str()) && !out.contains(&f.id) {
                    out.push(f.id.clone());
                }
            }
            i += 1;
        }
        out
    }
    /// Notes under a note: its sub-notes, inline databases and rows, recursively, itself included.
    pub fn doc_tree(&self, id: &str) -> Vec<String> {
        let mut out = vec![id.to_string()];
        let mut i = 0;
        while i < out.len() {
            let cur = out[i].clone();
            for d in &self.idx.docs {
                let under = d.parent_id.as_deref() == Some(cur.as_str())
                    || d.host_id.as_deref() == Some(cur.as_str())
                    || d.db_id.as_deref() == Some(cur.as_str());
                if under && !out.contains(&d.id) {
                    out.push(d.id.clone());
                }
            }
            i += 1;
        }
        out
    }
    pub fn next_sort(&self, folder: &Option<String>) -> i64 {
        self.idx.docs.iter().filter(|d| &d.folder_id == folder).map(|d| d.sort_order + 1).max().unwrap_or(1)
    }
    /// Attachment ids referenced by live content or folder files.
    pub fn referenced_attachments(&self) -> HashMap<String, Vec<(String, String, String)>> {
        let mut m: HashMap<String, Vec<(String, String, String)>> = HashMap::new();
        for d in self.idx.docs.iter().filter(|d| d.trashed_at == 0) {
            if let Some(der) = self.derived.get(&d.id) {
                for a in &der.attachments {
                    m.entry(a.clone()).or_default().push(("note".into(), d.id.clone(), d.title.clone()));
                }
            }
            if let Some(cover) = Json::parse(&d.props).ok().as_ref().and_then(|p| p.str("cover").or(p.str("cover_image")).map(|s| s.to_string())) {
                let id = cover.trim_start_matches("quanotro-asset://").to_string();
                m.entry(id).or_default().push(("note".into(), d.id.clone(), d.title.clone()));
            }
        }
        for f in self.idx.files.iter().filter(|f| f.trashed_at == 0) {
            let name = f.folder_id.as_ref().and_then(|id| self.folder(id)).map(|x| x.name.clone()).unwrap_or_default();
            m.entry(f.attachment_id.clone()).or_default().push(("folder".into(), f.folder_id.clone().unwrap_or_default(), name));
        }
        m
    }
}
