//! QuanotroApp: one vault session (or none, for the spare handle the window keeps).
//! Local jobs do real work in the vault's files; whatever needs a server, a peer, an account, a
//! purchase or a model answers plainly. A method not written here gives the default answer of its
//! generated trait (gen.rs): empty, zero, false or none.
#![allow(unused_variables)]

use crate::content;
use crate::ffi::*;
use crate::gen::*;
use crate::json::Json;
use crate::objects::*;
use crate::store::{self, Data, Doc, Folder, Vault};
use crate::util::*;
use std::collections::{BTreeMap, HashSet};
use std::path::{Path, PathBuf};
use std::sync::Arc;

pub fn no_account() -> QErr {
    QErr::Other("not signed in: accounts need the server, which this stand-in of the core does not reach".into())
}
pub fn no_peer() -> QErr {
    QErr::JoinFailed("no peer or server reachable: sync is off in this stand-in of the core".into())
}
pub fn no_org() -> QErr {
    QErr::Other("no organisation: organisations need the server, which this stand-in does not reach".into())
}
pub fn meta(d: &Doc) -> DocMeta {
    DocMeta {
        id: d.id.clone(),
        folder_id: d.folder_id.clone(),
        title: d.title.clone(),
        icon: d.icon.clone(),
        sort_order: d.sort_order,
        created_at: d.created_at,
        updated_at: d.updated_at,
        created_by: d.created_by.clone(),
        updated_by: d.updated_by.clone(),
    }
}

pub fn fmeta(f: &Folder) -> FolderMeta {
    FolderMeta {
        id: f.id.clone(),
        parent_id: f.parent_id.clone(),
        name: f.name.clone(),
        icon: f.icon.clone(),
        description: f.description.clone(),
        kind: f.kind.clone(),
        sort_order: f.sort_order,
        created_at: f.created_at,
        updated_at: f.updated_at,
    }
}

fn nonempty(s: Option<String>) -> Option<String> {
    s.filter(|x| !x.is_empty())
}

pub fn stamp_of(v: &Vault, d: &Doc) -> String {
    let m = std::fs::metadata(v.body_path(&d.id))
        .and_then(|m| m.modified())
        .ok()
        .and_then(|t| t.duration_since(std::time::UNIX_EPOCH).ok())
        .map(|x| x.as_millis())
        .unwrap_or(0);
    format!("{}:{}", d.rev, m)
}

pub fn base_of(v: &Vault, d: &Doc) -> EditBaseFfi {
    EditBaseFfi { token: format!("r{}", d.rev), stamp: stamp_of(v, d) }
}

impl App {
    fn with<T: Default>(&self, f: impl FnOnce(&Vault, &Data) -> T) -> T {
        match self.v() {
            Ok(v) => {
                let d = v.lock();
                f(&v, &d)
            }
            Err(_) => T::default(),
        }
    }

    fn write<T>(&self, f: impl FnOnce(&Vault, &mut Data) -> R<T>) -> R<T> {
        let v = self.v()?;
        v.write(|d| f(&v, d))
    }

    /// Infallible writes: a locked vault or a missing item changes nothing.
    fn write_quiet(&self, f: impl FnOnce(&Vault, &mut Data) -> R<()>) {
        let _ = self.write(f);
    }

    pub fn open_at(&self, path: &str) -> R<(Arc<Vault>, Json)> {
        let p = PathBuf::from(path);
        let head = store::read_head(&p).ok_or(QErr::NotFound)?;
        let v = Vault::open(&p)?;
        Ok((v, head))
    }

    /// Opens and registers the vault at `path` in this handle.
    fn finish_open(&self, v: Arc<Vault>) -> R<()> {
        let name = Path::new(&v.path).file_name().map(|s| s.to_string_lossy().to_string()).unwrap_or_default();
        let mut reg = store::Registry::open(self.cfg());
        if reg.find(&v.id).is_none() {
            reg.upsert(&v.id, &v.path.to_string_lossy(), &name);
            reg.save()?;
        }
        drop(reg);
        self.attach(v);
        Ok(())
    }

    fn remember(&self, v: &Vault) -> R<()> {
        let token = {
            let mut d = v.lock();
            let t = store::add_token(&mut d.head);
            v.save_head(&d)?;
            t
        };
        store::set_device_token(self.cfg(), &v.id, Some(&token))
    }

    fn create_at(&self, path: &str, password: &str, open: bool) -> R<()> {
        let p = PathBuf::from(path);
        store::create_vault_files(&p, password, None)?;
        let v = Vault::open(&p)?;
        if password.is_empty() {
            self.remember(&v)?;
        }
        let name = p.file_name().map(|s| s.to_string_lossy().to_string()).unwrap_or_default();
        let mut reg = store::Registry::open(self.cfg());
        reg.upsert(&v.id, path, &name);
        reg.save()?;
        drop(reg);
        if open {
            self.attach(v);
        }
        Ok(())
    }

    fn new_doc(&self, d: &mut Data, kind: &str, folder: Option<String>, title: &str) -> Doc {
        let now = now_ms();
        let author = d.author();
        Doc {
            id: new_id(),
            sort_order: d.next_sort(&folder),
            folder_id: folder,
            kind: kind.into(),
            title: title.into(),
            created_at: now,
            updated_at: now,
            created_by: author.clone(),
            updated_by: author,
            props: "{}".into(),
            rev: 1,
            ..Default::default()
        }
    }

    /// Adds a document with its body and returns its metadata.
    fn insert_doc(&self, v: &Vault, d: &mut Data, doc: Doc, body: &str) -> R<DocMeta> {
        write_atomic(&v.body_path(&doc.id), body.as_bytes())?;
        d.derived.insert(doc.id.clone(), content::analyze(body));
        let m = meta(&doc);
        d.idx.docs.push(doc);
        Ok(m)
    }

    fn check_folder(d: &Data, folder: &Option<String>) -> R<()> {
        if let Some(f) = folder {
            d.live_folder(f)?;
        }
        Ok(())
    }

    /// Writes a new body: keeps the previous one as a version now and then, bumps the revision.
    pub fn store_body(&self, v: &Vault, d: &mut Data, id: &str, body: &str, title: Option<&str>, source: &str) -> R<()> {
        let now = now_ms();
        let old = v.read_body(id);
        let doc = d.live_doc(id)?.clone();
        let last = d.idx.versions.iter().filter(|x| x.doc_id == id).map(|x| x.created_at).max().unwrap_or(0);
        if !old.is_empty() && old != content::empty_doc() && old != body && (now - last > 5 * 60 * 1000 || source != "edit") {
            self.add_version(v, d, &doc, &old, source)?;
        }
        write_atomic(&v.body_path(id), body.as_bytes())?;
        let der = content::analyze(body);
        for t in &der.tags {
            d.idx.tag_first_seen.entry(t.to_lowercase()).or_insert(now);
        }
        d.derived.insert(id.to_string(), der);
        let author = d.author();
        let doc = d.doc_mut(id)?;
        doc.rev += 1;
        doc.updated_at = now;
        doc.updated_by = author;
        if let Some(t) = title {
            doc.title = t.to_string();
        }
        Ok(())
    }

    fn add_version(&self, v: &Vault, d: &mut Data, doc: &Doc, body: &str, source: &str) -> R<()> {
        let id = d.idx.next_version;
        d.idx.next_version += 1;
        write_atomic(&v.version_path(id), body.as_bytes())?;
        d.idx.versions.push(store::Version {
            id,
            doc_id: doc.id.clone(),
            created_at: now_ms(),
            source: source.into(),
            title: doc.title.clone(),
            len: body.chars().count() as i64,
        });
        // At most 50 versions a note.
        let mine: Vec<i64> = d.idx.versions.iter().filter(|x| x.doc_id == doc.id).map(|x| x.id).collect();
        if mine.len() > 50 {
            let drop_ids: HashSet<i64> = mine[..mine.len() - 50].iter().copied().collect();
            for i in &drop_ids {
                let _ = std::fs::remove_file(v.version_path(*i));
            }
            d.idx.versions.retain(|x| !drop_ids.contains(&x.id));
        }
        Ok(())
    }

    /// A save against an edit base: a stale base still saves (the newest edit wins), keeps the
    /// overwritten body as a version and marks the note conflicted until a clean save.
    fn save_edit(&self, id: &str, body: &str, base: Option<String>, title: Option<&str>, folder: Option<Option<String>>) -> R<EditSavedFfi> {
        self.write(|v, d| {
            let doc = d.live_doc(id)?.clone();
            let stale = base.as_deref().map(|b| !b.is_empty() && b != format!("r{}", doc.rev)).unwrap_or(false);
            if stale {
                let old = v.read_body(id);
                self.add_version(v, d, &doc, &old, "conflict")?;
                d.conflicted.insert(id.to_string());
            } else {
                d.conflicted.remove(id);
            }
            self.store_body(v, d, id, body, title, "edit")?;
            if let Some(f) = folder {
                if f != doc.folder_id && Self::check_folder(d, &f).is_ok() {
                    d.doc_mut(id)?.folder_id = f;
                }
            }
            let doc = d.live_doc(id)?.clone();
            Ok(EditSavedFfi { base: base_of(v, &doc), merged: false, conflicts: stale as u32 })
        })
    }

    fn trash_docs(&self, d: &mut Data, ids: &[String]) -> R<()> {
        let now = now_ms();
        let who = d.author();
        for root in ids {
            d.live_doc(root)?;
            for id in d.doc_tree(root) {
                let doc = d.doc_mut(&id)?;
                if doc.trashed_at == 0 {
                    doc.trashed_at = now;
                    doc.trash_batch = root.clone();
                    doc.trashed_by = who.clone();
                }
            }
            d.idx.favorites.retain(|f| &f.1 != root);
        }
        Ok(())
    }

    fn trash_folder(&self, d: &mut Data, root: &str) -> R<()> {
        d.live_folder(root)?;
        let now = now_ms();
        let tree = d.folder_tree(root);
        for f in d.idx.folders.iter_mut().filter(|f| tree.contains(&f.id) && f.trashed_at == 0) {
            f.trashed_at = now;
            f.trash_batch = root.to_string();
        }
        let docs: Vec<String> = d
            .idx
            .docs
            .iter()
            .filter(|x| x.trashed_at == 0 && x.folder_id.as_ref().map(|f| tree.contains(f)).unwrap_or(false))
            .map(|x| x.id.clone())
            .collect();
        for id in docs {
            let doc = d.doc_mut(&id)?;
            doc.trashed_at = now;
            doc.trash_batch = root.to_string();
        }
        for f in d.idx.files.iter_mut().filter(|x| x.trashed_at == 0 && x.folder_id.as_ref().map(|f| tree.contains(f)).unwrap_or(false)) {
            f.trashed_at = now;
            f.trash_batch = root.to_string();
        }
        d.idx.blocks.retain(|b| b != root);
        d.idx.favorites.retain(|f| !tree.contains(&f.1));
        Ok(())
    }

    fn restore_batch(&self, d: &mut Data, root: &str) {
        for f in d.idx.folders.iter_mut().filter(|f| f.trash_batch == root) {
            f.trashed_at = 0;
            f.trash_batch.clear();
        }
        for x in d.idx.docs.iter_mut().filter(|x| x.trash_batch == root) {
            x.trashed_at = 0;
            x.trash_batch.clear();
            x.trashed_by.clear();
        }
        for x in d.idx.files.iter_mut().filter(|x| x.trash_batch == root) {
            x.trashed_at = 0;
            x.trash_batch.clear();
        }
        // What pointed into a place that is gone comes back at the top level.
        let live_folders: HashSet<String> = d.idx.folders.iter().filter(|f| f.trashed_at == 0).map(|f| f.id.clone()).collect();
        let live_docs: HashSet<String> = d.idx.docs.iter().filter(|x| x.trashed_at == 0).map(|x| x.id.clone()).collect();
        for f in d.idx.folders.iter_mut().filter(|f| f.trashed_at == 0) {
            if f.parent_id.as_ref().map(|p| !live_folders.contains(p)).unwrap_or(false) {
                f.parent_id = None;
            }
        }
        for x in d.idx.docs.iter_mut().filter(|x| x.trashed_at == 0) {
            if x.folder_id.as_ref().map(|p| !live_folders.contains(p)).unwrap_or(false) {
                x.folder_id = None;
            }
            if x.parent_id.as_ref().map(|p| !live_docs.contains(p)).unwrap_or(false) {
                x.parent_id = None;
            }
        }
        for x in d.idx.files.iter_mut().filter(|x| x.trashed_at == 0) {
            if x.folder_id.as_ref().map(|p| !live_folders.contains(p)).unwrap_or(false) {
                x.folder_id = None;
            }
        }
        if let Some(f) = d.folder(root) {
            if f.kind == "section" && !d.idx.blocks.iter().any(|b| b == root) {
                d.idx.blocks.push(root.to_string());
            }
        }
    }

    fn purge_trash(&self, v: &Vault, d: &mut Data) -> u32 {
        let gone: Vec<String> = d.idx.docs.iter().filter(|x| x.trashed_at != 0).map(|x| x.id.clone()).collect();
        for id in &gone {
            let _ = std::fs::remove_file(v.body_path(id));
            d.derived.remove(id);
            for ver in d.idx.versions.iter().filter(|x| &x.doc_id == id) {
                let _ = std::fs::remove_file(v.version_path(ver.id));
            }
        }
        let n = gone.len() as u32;
        d.idx.versions.retain(|x| !gone.contains(&x.doc_id));
        d.idx.docs.retain(|x| x.trashed_at == 0);
        d.idx.folders.retain(|x| x.trashed_at == 0);
        d.idx.files.retain(|x| x.trashed_at == 0);
        n
    }

    fn ensure_sections_in_blocks(d: &mut Data) {
        let sections: Vec<(String, i64)> =
            // Every top-level folder but the daily one is a block of the window's sidebar.
            d.idx.folders.iter().filter(|f| f.parent_id.is_none() && f.kind != "daily" && f.trashed_at == 0).map(|f| (f.id.clone(), f.sort_order)).collect();
        // The page blocks the window places among them ("favorites", "tags", ...) keep their places.
        let folders: HashSet<String> = d.idx.folders.iter().map(|f| f.id.clone()).collect();
        d.idx.blocks.retain(|b| sections.iter().any(|s| &s.0 == b) || !folders.contains(b));
        let mut missing: Vec<&(String, i64)> = sections.iter().filter(|s| !d.idx.blocks.contains(&s.0)).collect();
        missing.sort_by_key(|s| s.1);
        for s in missing {
            d.idx.blocks.push(s.0.clone());
        }
    }

    fn new_folder(&self, d: &mut Data, name: &str, parent: Option<String>, kind: &str) -> Folder {
        let now = now_ms();
        let order = d.idx.folders.iter().filter(|f| f.parent_id == parent).map(|f| f.sort_order + 1).max().unwrap_or(1);
        let f = Folder {
            id: new_id(),
            parent_id: parent,
            name: name.into(),
            kind: kind.into(),
            sort_order: order,
            created_at: now,
            updated_at: now,
            ..Default::default()
        };
        d.idx.folders.push(f.clone());
        if kind == "section" {
            d.idx.blocks.push(f.id.clone());
        }
        f
    }

    /// Orders from 1: the window takes 0 for a row never saved and puts it last. Keys of the
    /// form "folder:<id>" / "note:<id>" order folders and notes together, from the mixed base up
    /// (SidebarOrder.MixedOrderBase).
    fn set_orders(d: &mut Data, ids: &[String]) {
        for (i, key) in (1..).zip(ids) {
            let (id, i) = match key.split_once(':') {
                Some((_, id)) => (id, i + 1_000_000_000),
                None => (key.as_str(), i),
            };
            if let Some(f) = d.idx.folders.iter_mut().find(|f| f.id == id) {
                f.sort_order = i;
            }
            if let Some(x) = d.idx.docs.iter_mut().find(|x| x.id == id) {
                x.sort_order = i;
            }
        }
    }

    pub fn live_notes<'a>(d: &'a Data) -> impl Iterator<Item = &'a Doc> {
        d.idx.docs.iter().filter(|x| x.trashed_at == 0)
    }

    /// A dashboard widget's notes (the spec of the README's dashboard paragraph): each live note
    /// with the spec's tag, its created or updated time and what it counts for (1, or its open or
    /// done tasks).
    fn dashboard_rows<'a>(d: &'a Data, spec: &str) -> R<Vec<(&'a Doc, i64, i64)>> {
        let spec = Json::parse(spec).map_err(QErr::InvalidJson)?;
        let tag = spec.s("tag").trim_start_matches('#').to_lowercase();
        let count = spec.str("count").unwrap_or("notes");
        if !matches!(count, "notes" | "open_tasks" | "done_tasks") {
            return Err(QErr::Other(format!("unknown dashboard count: {count}")));
        }
        let updated = spec.str("date") == Some("updated");
        let mut rows = Vec::new();
        for x in Self::live_notes(d).filter(|x| x.kind == "note") {
            let der = d.derived.get(&x.id);
            if !tag.is_empty() && !der.map(|z| z.tags.iter().any(|t| t.to_lowercase() == tag)).unwrap_or(false) {
                continue;
            }
            let tasks = der.map(|z| z.tasks.as_slice()).unwrap_or(&[]);
            let n = match count {
                "notes" => 1,
                c => tasks.iter().filter(|t| t.checked == (c == "done_tasks")).count() as i64,
            };
            if n > 0 {
                rows.push((x, if updated { x.updated_at } else { x.created_at }, n));
            }
        }
        Ok(rows)
    }
}

/// Matches a search query: plain words, or the FTS form the window builds
/// (`"term"* "term"*`, optionally inside `title:( … )`).
pub struct Query {
    pub title_only: bool,
    pub terms: Vec<(String, bool)>,
}

impl Query {
    pub fn parse(q: &str) -> Query {
        let mut s = q.trim().to_string();
        let mut title_only = false;
        if let Some(rest) = s.strip_prefix("title:") {
            title_only = true;
            s = rest.trim().trim_start_matches('(').trim_end_matches(')').to_string();
        }
        let terms = s
            .split_whitespace()
            .map(|t| {
                let prefix = t.ends_with('*');
                (t.trim_end_matches('*').replace('"', "").to_lowercase(), prefix)
            })
            .filter(|(t, _)| !t.is_empty() && t != "and" && t != "or")
            .collect();
        Query { title_only, terms }
    }
    fn term_in(text: &str, term: &str, prefix: bool) -> bool {
        if !prefix {
            return text.contains(term);
        }
        text.split(|c: char| !c.is_alphanumeric() && c != '_').any(|w| w.starts_with(term)) || text.contains(term)
    }
    pub fn matches(&self, title: &str, body: &str) -> bool {
        if self.terms.is_empty() {
            return false;
        }
        let t = title.to_lowercase();
        let b = if self.title_only { String::new() } else { body.to_lowercase() };
        self.terms.iter().all(|(term, p)| Self::term_in(&t, term, *p) || Self::term_in(&b, term, *p))
    }
    pub fn first_term(&self) -> String {
        self.terms.first().map(|t| t.0.clone()).unwrap_or_default()
    }
}

impl AppApi for App {
    // ---- vaults: create, open, lock -------------------------------------------------------

    fn create_vault_local(&self, path: String, password: String) -> R<()> {
        self.create_at(&path, &password, true)
    }
    fn create_vault(&self, path: String, password: String) -> R<()> {
        self.create_at(&path, &password, false)
    }
    fn create_joining_vault(&self, path: String, password: String, phrase: String) -> R<()> {
        Err(no_peer())
    }
    fn join_existing_vault(&self, path: String, password: String) -> R<()> {
        Err(no_peer())
    }
    fn unlock(&self, path: String, password: String, remember: bool) -> R<()> {
        let (v, head) = self.open_at(&path)?;
        if head.str("wrap") == Some("device") {
            return Err(QErr::NotCached);
        }
        if !store::check_password(&head, &password) {
            return Err(QErr::WrongPassword);
        }
        if remember {
            self.remember(&v)?;
        }
        self.finish_open(v)
    }
    fn unlock_cached(&self, path: String) -> R<()> {
        let (v, head) = self.open_at(&path)?;
        match store::device_token(self.cfg(), &v.id) {
            Some(t) if store::token_ok(&head, &t) => self.finish_open(v),
            _ => Err(QErr::NotCached),
        }
    }
    fn unlock_device(&self, path: String) -> R<()> {
        let (v, head) = self.open_at(&path)?;
        if head.str("wrap") != Some("device") {
            return Err(QErr::NotCached);
        }
        self.unlock_cached(path)
    }
    fn remember_password(&self, password: String) {
        if let Ok(v) = self.v() {
            let ok = store::check_password(&v.lock().head, &password);
            if ok {
                let _ = self.remember(&v);
            }
        }
    }
    fn lock(&self) {
        self.state().vault = None;
        self.sync_stop();
    }
    fn is_unlocked(&self) -> bool {
        self.state().vault.is_some()
    }
    fn vault_id(&self) -> Option<String> {
        self.state().vault.as_ref().map(|v| v.id.clone())
    }
    fn vault_path(&self) -> Option<String> {
        let st = self.state();
        st.vault.as_ref().map(|v| v.path.clone()).or_else(|| st.bound.as_ref().map(|b| b.1.clone())).map(|p| p.to_string_lossy().to_string())
    }
    fn forget_vault(&self, path: String) -> R<()> {
        let head = store::read_head(Path::new(&path));
        let mut reg = store::Registry::open(self.cfg());
        let ids: Vec<String> = reg
            .entries
            .iter()
            .filter(|e| store::norm_path(Path::new(&e.path)) == store::norm_path(Path::new(&path)) || head.as_ref().map(|h| h.s("id") == e.vault_id).unwrap_or(false))
            .map(|e| e.vault_id.clone())
            .collect();
        reg.entries.retain(|e| !ids.contains(&e.vault_id));
        reg.save()?;
        drop(reg);
        for id in ids {
            store::set_device_token(self.cfg(), &id, None)?;
            self.core.sessions().remove(&id);
        }
        Ok(())
    }
    fn space_password_change(&self, old: String, new: String) -> R<()> {
        let v = self.v()?;
        let mut d = v.lock();
        if !store::check_password(&d.head, &old) {
            return Err(QErr::WrongPassword);
        }
        if new.is_empty() {
            return Err(QErr::Vault("the new password is empty".into()));
        }
        let salt = hex(&random_bytes());
        d.head.set("check", password_hash(&salt, &new).into());
        d.head.set("salt", salt.into());
        v.save_head(&d)
    }
    fn vault_adopt_space_password(&self, password: String) -> R<()> {
        let v = self.v()?;
        let ok = store::check_password(&v.lock().head, &password);
        if ok { Ok(()) } else { Err(QErr::WrongPassword) }
    }
    fn vault_key_phrase(&self) -> Option<String> {
        self.with(|_, d| d.head.opt_s("phrase"))
    }
    fn vault_restore_apply_defaults(&self, vault_id: String) -> R<()> {
        self.v().map(|_| ())
    }
    fn vault_stats(&self, include_disk_usage: bool) -> R<VaultStats> {
        let v = self.v()?;
        let d = v.lock();
        let live = |f: &&Folder| f.trashed_at == 0;
        Ok(VaultStats {
            notes: Self::live_notes(&d).count() as u32,
            folders: d.idx.folders.iter().filter(live).filter(|f| f.kind != "section").count() as u32,
            sections: d.idx.folders.iter().filter(live).filter(|f| f.kind == "section").count() as u32,
            attachment_bytes: if include_disk_usage { Some(tree_size(&v.path.join("attachments")) as i64) } else { None },
        })
    }

    // ---- settings, locale --------------------------------------------------------------------

    fn get_settings_json(&self) -> String {
        let own = self.state().vault.as_ref().map(|v| v.path.join(store::META_DIR).join("settings.json"));
        own.and_then(|p| read_string(&p))
            .or_else(|| read_string(&self.cfg().join("settings.json")))
            .unwrap_or_else(|| "{}".into())
    }
    fn set_settings_json(&self, settings_json: String) {
        let file = match self.state().vault.as_ref() {
            Some(v) => v.path.join(store::META_DIR).join("settings.json"),
            None => self.cfg().join("settings.json"),
        };
        if Json::parse(&settings_json).is_ok() {
            let _ = write_atomic(&file, settings_json.as_bytes());
        }
    }
    fn all_strings(&self) -> BTreeMap<String, String> {
        crate::strings::table()
    }
    fn current_locale(&self) -> String {
        let j = Json::parse(&self.get_settings_json()).unwrap_or_default();
        j.opt_s("locale")
            .filter(|s| !s.is_empty())
            .or_else(|| self.pref("locale").and_then(|x| x.as_str().map(|s| s.to_string())))
            .unwrap_or_else(|| "ko".into())
    }
    fn available_locales(&self) -> Vec<String> {
        vec!["ko".into()]
    }
    fn set_locale(&self, tag: String) {
        // The window reads the chosen language from the settings ("locale").
        let mut j = Json::parse(&self.get_settings_json()).unwrap_or_default();
        j.set("locale", tag.into());
        self.set_settings_json(j.dump());
    }
    fn set_index_base_dir(&self, base_dir: String) {
        self.set_pref("index_base_dir", base_dir.into());
    }
    fn bootstrap_index_if_needed(&self) -> R<()> {
        self.v().map(|_| ())
    }

    // ---- folders, sections, sidebar ---------------------------------------------------------

    fn list_folders(&self) -> R<Vec<FolderMeta>> {
        let v = self.v()?;
        let d = v.lock();
        let mut f: Vec<&Folder> = d.idx.folders.iter().filter(|f| f.trashed_at == 0).collect();
        f.sort_by_key(|f| f.sort_order);
        Ok(f.into_iter().map(fmeta).collect())
    }
    fn list_sections(&self) -> R<Vec<FolderMeta>> {
        Ok(self.list_sidebar_blocks()?.into_iter().filter(|f| f.kind == "section").collect())
    }
    fn list_sidebar_blocks(&self) -> R<Vec<FolderMeta>> {
        let v = self.v()?;
        let d = v.lock();
        let page = |b: &String| FolderMeta { id: b.clone(), kind: "block".into(), ..Default::default() };
        Ok(d.idx.blocks.iter().filter_map(|b| d.folder(b).map_or(Some(page(b)), |f| (f.trashed_at == 0).then(|| fmeta(f)))).collect())
    }
    fn ensure_home_section(&self, name: String) -> FolderMeta {
        self.write(|_, d| {
            Self::ensure_sections_in_blocks(d);
            if let Some(f) = d.idx.blocks.iter().find_map(|b| d.folder(b).filter(|f| f.kind == "section")) {
                return Ok(fmeta(f));
            }
            let f = self.new_folder(d, &name, None, "section");
            // Folders at the top level move into the new home section.
            for x in d.idx.folders.iter_mut().filter(|x| x.parent_id.is_none() && x.kind == "folder") {
                x.parent_id = Some(f.id.clone());
            }
            Ok(fmeta(&f))
        })
        .unwrap_or_default()
    }
    fn ensure_sort_order(&self) -> R<()> {
        self.write(|_, d| {
            let mut seen = HashSet::new();
            let dup = d.idx.docs.iter().any(|x| !seen.insert((x.folder_id.clone(), x.sort_order)));
            if dup {
                let mut keys: Vec<(Option<String>, i64, i64, String)> =
                    d.idx.docs.iter().map(|x| (x.folder_id.clone(), x.sort_order, x.created_at, x.id.clone())).collect();
                keys.sort();
                let mut last: Option<Option<String>> = None;
                let mut n = 1;
                for (f, _, _, id) in keys {
                    if last.as_ref() != Some(&f) {
                        n = 1;
                        last = Some(f.clone());
                    }
                    d.doc_mut(&id)?.sort_order = n;
                    n += 1;
                }
            }
            Ok(())
        })
    }
    fn ensure_sidebar_blocks(&self, previous_order: Vec<String>) -> R<()> {
        self.write(|_, d| {
            if !previous_order.is_empty() {
                let mut order: Vec<String> = previous_order.into_iter().filter(|b| d.folder(b).map(|f| f.kind == "section").unwrap_or(false)).collect();
                for b in &d.idx.blocks {
                    if !order.contains(b) {
                        order.push(b.clone());
                    }
                }
                d.idx.blocks = order;
            }
            Self::ensure_sections_in_blocks(d);
            Ok(())
        })
    }
    fn create_folder(&self, name: String, parent_id: Option<String>) -> R<FolderMeta> {
        let parent = nonempty(parent_id);
        self.write(|_, d| {
            Self::check_folder(d, &parent)?;
            Ok(fmeta(&self.new_folder(d, &name, parent, "folder")))
        })
    }
    fn create_section(&self, name: String) -> R<FolderMeta> {
        self.write(|_, d| Ok(fmeta(&self.new_folder(d, &name, None, "section"))))
    }
    fn daily_folder(&self, name: String) -> R<FolderMeta> {
        self.write(|_, d| {
            if let Some(f) = d.idx.folders.iter().find(|f| f.kind == "daily" && f.trashed_at == 0) {
                return Ok(fmeta(f));
            }
            Ok(fmeta(&self.new_folder(d, &name, None, "daily")))
        })
    }
    fn create_daily_note(&self, title: String, folder_name: String) -> R<DocMeta> {
        let folder = self.daily_folder(folder_name)?;
        self.write(|v, d| {
            if let Some(x) = d.idx.docs.iter().find(|x| x.trashed_at == 0 && x.folder_id.as_deref() == Some(folder.id.as_str()) && x.title == title) {
                return Ok(meta(x));
            }
            let doc = self.new_doc(d, "note", Some(folder.id.clone()), &title);
            self.insert_doc(v, d, doc, &content::empty_doc())
        })
    }
    fn rename_folder(&self, folder_id: String, name: String) {
        self.write_quiet(|_, d| {
            let f = d.folder_mut(&folder_id)?;
            f.name = name;
            f.updated_at = now_ms();
            Ok(())
        })
    }
    fn update_folder(&self, folder_id: String, name: String, icon: String, description: String) -> R<()> {
        self.write(|_, d| {
            let f = d.folder_mut(&folder_id)?;
            f.name = name;
            f.icon = icon;
            f.description = description;
            f.updated_at = now_ms();
            Ok(())
        })
    }
    fn move_folder(&self, folder_id: String, parent_id: Option<String>) {
        let parent = nonempty(parent_id);
        self.write_quiet(|_, d| {
            if let Some(p) = &parent {
                if d.folder_tree(&folder_id).contains(p) {
                    return Err(QErr::Vault("a folder cannot move into itself".into()));
                }
                d.live_folder(p)?;
            }
            let order = d.idx.folders.iter().filter(|f| f.parent_id == parent).map(|f| f.sort_order + 1).max().unwrap_or(1);
            let f = d.folder_mut(&folder_id)?;
            f.parent_id = parent;
            f.sort_order = order;
            f.updated_at = now_ms();
            Ok(())
        })
    }
    fn delete_folder(&self, folder_id: String) -> R<()> {
        self.write(|_, d| self.trash_folder(d, &folder_id))
    }
    fn delete_section(&self, section_id: String) -> R<()> {
        self.write(|_, d| self.trash_folder(d, &section_id))
    }
    fn reorder_sidebar_blocks(&self, ids: Vec<String>) {
        self.write_quiet(|_, d| {
            d.idx.blocks = ids;
            Self::ensure_sections_in_blocks(d);
            Ok(())
        })
    }
    fn reorder_sidebar_children(&self, container_id: String, items: Vec<String>) {
        self.write_quiet(|_, d| Ok(Self::set_orders(d, &items)))
    }
    fn reorder_note_children(&self, parent_id: String, ids: Vec<String>) {
        self.write_quiet(|_, d| Ok(Self::set_orders(d, &ids)))
    }
    fn folder_access_levels(&self) -> R<BTreeMap<String, String>> {
        // One local owner: every folder is "full", the window's default for a missing entry.
        self.v().map(|_| BTreeMap::new())
    }

    // ---- documents ---------------------------------------------------------------------------

    fn list_documents(&self, folder_id: Option<String>) -> Vec<DocMeta> {
        self.with(|_, d| {
            let mut v: Vec<&Doc> = Self::live_notes(d)
                .filter(|x| x.parent_id.is_none() && x.host_id.is_none() && x.db_id.is_none() && !x.template)
                .filter(|x| folder_id.is_none() || x.folder_id == folder_id)
                .collect();
            v.sort_by_key(|x| (x.sort_order, x.created_at));
            v.into_iter().map(meta).collect()
        })
    }
    fn document_meta(&self, doc_id: String) -> Option<DocMeta> {
        self.with(|_, d| d.live_doc(&doc_id).ok().map(meta))
    }
    fn list_note_children(&self) -> R<Vec<NoteChildFfi>> {
        let v = self.v()?;
        let d = v.lock();
        // Sub-notes, and the databases and spreadsheets placed inline in a note.
        let mut out: Vec<&Doc> = Self::live_notes(&d).filter(|x| x.parent_id.is_some() || x.host_id.is_some()).collect();
        out.sort_by_key(|x| (x.sort_order, x.created_at));
        Ok(out
            .into_iter()
            .map(|x| NoteChildFfi {
                parent_id: x.parent_id.clone().or(x.host_id.clone()).unwrap_or_default(),
                doc: meta(x),
                is_database: x.host_id.is_some() && x.kind == "database",
            })
            .collect())
    }
    fn create_document(&self, folder_id: Option<String>) -> R<DocMeta> {
        let folder = nonempty(folder_id);
        self.write(|v, d| {
            Self::check_folder(d, &folder)?;
            let doc = self.new_doc(d, "note", folder, "");
            self.insert_doc(v, d, doc, &content::empty_doc())
        })
    }
    fn create_subnote(&self, parent_id: String, title: String) -> R<DocMeta> {
        self.write(|v, d| {
            let parent = d.live_doc(&parent_id)?.clone();
            let mut doc = self.new_doc(d, "note", parent.folder_id.clone(), &title);
            doc.parent_id = Some(parent.id);
            doc.sort_order = d.idx.docs.iter().filter(|x| x.parent_id.as_deref() == Some(parent_id.as_str())).map(|x| x.sort_order + 1).max().unwrap_or(1);
            self.insert_doc(v, d, doc, &content::empty_doc())
        })
    }
    fn detach_subnote(&self, doc_id: String, folder_id: Option<String>) -> R<()> {
        let folder = nonempty(folder_id);
        self.write(|_, d| {
            Self::check_folder(d, &folder)?;
            let order = d.next_sort(&folder);
            let x = d.doc_mut(&doc_id)?;
            x.parent_id = None;
            x.folder_id = folder;
            x.sort_order = order;
            Ok(())
        })
    }
    fn set_note_parent(&self, doc_id: String, parent_id: String) -> R<bool> {
        let parent = nonempty(Some(parent_id));
        self.write(|_, d| {
            d.live_doc(&doc_id)?;
            if let Some(p) = &parent {
                if d.doc_tree(&doc_id).contains(p) {
                    return Ok(false);
                }
                let folder = d.live_doc(p)?.folder_id.clone();
                let x = d.doc_mut(&doc_id)?;
                x.folder_id = folder;
            }
            d.doc_mut(&doc_id)?.parent_id = parent;
            Ok(true)
        })
    }
    fn rename_document(&self, doc_id: String, title: String) {
        self.write_quiet(|_, d| {
            let x = d.doc_mut(&doc_id)?;
            x.title = title;
            x.updated_at = now_ms();
            Ok(())
        })
    }
    fn move_document(&self, doc_id: String, folder_id: Option<String>) {
        self.move_documents(vec![doc_id], folder_id.unwrap_or_default())
    }
    fn move_documents(&self, doc_ids: Vec<String>, folder_id: String) {
        let folder = nonempty(Some(folder_id));
        self.write_quiet(|_, d| {
            Self::check_folder(d, &folder)?;
            for id in &doc_ids {
                let order = d.next_sort(&folder);
                // Sub-notes move with their parent.
                for sub in d.doc_tree(id) {
                    if let Ok(x) = d.doc_mut(&sub) {
                        x.folder_id = folder.clone();
                    }
                }
                let x = d.doc_mut(id)?;
                x.parent_id = None;
                x.sort_order = order;
                x.updated_at = now_ms();
            }
            Ok(())
        })
    }
    fn delete_document(&self, doc_id: String) -> R<()> {
        self.write(|_, d| self.trash_docs(d, &[doc_id]))
    }
    fn delete_document_with_attachments(&self, doc_id: String) -> u32 {
        let only: Vec<String> = self.doc_exclusive_attachments(doc_id.clone()).into_iter().map(|a| a.id).collect();
        if self.delete_document(doc_id).is_err() {
            return 0;
        }
        only.into_iter().filter(|a| self.delete_attachment(a.clone()).is_ok()).count() as u32
    }
    fn duplicate_document(&self, doc_id: String) -> DocMeta {
        self.write(|v, d| {
            let src = d.live_doc(&doc_id)?.clone();
            let mut doc = self.new_doc(d, &src.kind, src.folder_id.clone(), &src.title);
            doc.icon = src.icon.clone();
            doc.props = src.props.clone();
            doc.parent_id = src.parent_id.clone();
            doc.db_id = src.db_id.clone();
            doc.host_id = src.host_id.clone();
            let body = v.read_body(&doc_id);
            self.insert_doc(v, d, doc, &body)
        })
        .unwrap_or_default()
    }
    fn get_doc_properties(&self, doc_id: String) -> String {
        // With page info's created, modified and accessed rows: the note's own times (accessed is
        // its content file's last read, or its last change if later), as ISO UTC.
        self.with(|v, d| {
            d.doc(&doc_id)
                .map(|x| {
                    let mut p = Json::parse(&x.props).unwrap_or_default();
                    let read = std::fs::metadata(v.body_path(&x.id)).and_then(|m| m.accessed()).ok().and_then(|t| t.duration_since(std::time::UNIX_EPOCH).ok());
                    let accessed = read.map_or(0, |t| t.as_millis() as i64).max(x.updated_at);
                    for (k, ms) in [("created", x.created_at), ("modified", x.updated_at), ("accessed", accessed)] {
                        p.set(k, iso_time(ms).into());
                    }
                    p.dump()
                })
                .unwrap_or_else(|| "{}".into())
        })
    }
    fn set_doc_properties(&self, doc_id: String, properties_json: String) {
        let Ok(p) = Json::parse(&properties_json) else { return };
        self.write_quiet(|_, d| {
            let x = d.doc_mut(&doc_id)?;
            if let Some(icon) = p.str("icon") {
                x.icon = icon.to_string();
            }
            x.props = properties_json;
            Ok(())
        })
    }
    fn doc_access(&self, doc_id: String) -> DocAccessFfi {
        self.with(|_, d| match d.live_doc(&doc_id) {
            // A note locked in its properties (page info's lock) is read-only; it can still go to the trash.
            Ok(x) => DocAccessFfi { level: "full".into(), mine: true, can_edit: !Json::parse(&x.props).is_ok_and(|p| p.b("locked")), can_delete: true },
            Err(_) => DocAccessFfi { level: "none".into(), mine: false, can_edit: false, can_delete: false },
        })
    }
    fn get_favorites(&self) -> R<Vec<Favorite>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(d.idx
            .favorites
            .iter()
            .filter(|(k, id, _)| match k.as_str() {
                "folder" => d.live_folder(id).is_ok(),
                _ => d.live_doc(id).is_ok(),
            })
            .map(|(k, id, t)| {
                let title = d.doc(id).map(|x| x.title.clone()).or_else(|| d.folder(id).map(|f| f.name.clone())).unwrap_or_else(|| t.clone());
                Favorite { kind: k.clone(), id: id.clone(), title }
            })
            .collect())
    }
    fn set_favorites(&self, favorites: Vec<Favorite>) {
        self.write_quiet(|_, d| {
            d.idx.favorites = favorites.into_iter().map(|f| (f.kind, f.id, f.title)).collect();
            Ok(())
        })
    }

    // ---- content ----------------------------------------------------------------------------

    fn load_document(&self, doc_id: String) -> String {
        self.with(|v, d| if d.live_doc(&doc_id).is_ok() { v.read_body(&doc_id) } else { String::new() })
    }
    fn load_document_for_edit(&self, doc_id: String) -> EditLoadFfi {
        self.with(|v, d| match d.doc(&doc_id) {
            Some(x) => EditLoadFfi { content_json: v.read_body(&doc_id), base: base_of(v, x) },
            None => EditLoadFfi::default(),
        })
    }
    fn doc_disk_stamp(&self, doc_id: String) -> String {
        self.with(|v, d| d.doc(&doc_id).map(|x| stamp_of(v, x)).unwrap_or_default())
    }
    fn save_document_edit(&self, doc_id: String, folder_id: Option<String>, title: String, content_json: String, base: Option<String>) -> R<EditSavedFfi> {
        self.save_edit(&doc_id, &content_json, base, Some(&title), Some(nonempty(folder_id)))
    }
    fn save_document_body_edit_after_live(&self, doc_id: String, content_json: String, base: Option<String>, lineage: Bytes, snapshot: Bytes) -> R<EditSavedFfi> {
        self.save_edit(&doc_id, &content_json, base, None, None)
    }
    fn coedit_open(&self, doc_id: String, schema_fp: Bytes, listener: Cb) -> R<Option<CoEditOpenFfi>> {
        // No live co-editing: the window falls back to classic editing.
        callback_free("coeditlistener", listener.0);
        Err(QErr::Other("live co-editing is not available in this stand-in of the core".into()))
    }
    fn save_document_body_edit_stamped(&self, doc_id: String, content_json: String, base: Option<String>, session_id: u64, lineage: Bytes, snapshot: Bytes) -> R<EditSavedFfi> {
        // No co-editing session exists here, so the stamped form has no session to stamp.
        Err(QErr::NotFound)
    }
    fn append_transcript_paragraphs(&self, doc_id: String, attachment_id: String, nodes_json: String) -> R<()> {
        self.write(|v, d| {
            d.live_doc(&doc_id)?;
            let body = content::append_nodes(&v.read_body(&doc_id), &nodes_json).map_err(QErr::InvalidJson)?;
            self.store_body(v, d, &doc_id, &body, None, "edit")
        })
    }
    fn list_conflicted_docs(&self) -> R<Vec<DocMeta>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(d.conflicted.iter().filter_map(|id| d.live_doc(id).ok()).map(meta).collect())
    }
    fn list_doc_versions(&self, doc_id: String) -> Vec<DocVersionInfo> {
        self.with(|_, d| {
            let mut v: Vec<DocVersionInfo> = d
                .idx
                .versions
                .iter()
                .filter(|x| x.doc_id == doc_id)
                .map(|x| DocVersionInfo { id: x.id, created_at: x.created_at, source: x.source.clone(), title: x.title.clone(), content_len: x.len })
                .collect();
            v.sort_by_key(|x| std::cmp::Reverse(x.created_at));
            v
        })
    }
    fn doc_version_content(&self, version_id: i64) -> String {
        self.with(|v, d| if d.idx.versions.iter().any(|x| x.id == version_id) { read_string(&v.version_path(version_id)).unwrap_or_default() } else { String::new() })
    }
    fn restore_doc_version(&self, doc_id: String, version_id: i64) -> R<bool> {
        self.write(|v, d| {
            let Some(ver) = d.idx.versions.iter().find(|x| x.id == version_id && x.doc_id == doc_id).cloned() else {
                return Ok(false);
            };
            let body = read_string(&v.version_path(version_id)).ok_or(QErr::NotFound)?;
            self.store_body(v, d, &doc_id, &body, Some(&ver.title), "restore")?;
            Ok(true)
        })
    }
    fn note_cards(&self, doc_ids: Vec<String>) -> String {
        self.with(|_, d| {
            Json::Arr(
                doc_ids
                    .iter()
                    .filter_map(|id| d.live_doc(id).ok())
                    .map(|x| {
                        let mut o = Json::obj();
                        o.set("id", x.id.clone().into());
                        o.set("title", x.title.clone().into());
                        o.set("icon", x.icon.clone().into());
                        o.set("updatedAt", x.updated_at.into());
                        let text = d.derived.get(&x.id).map(|t| t.text.clone()).unwrap_or_default();
                        o.set("snippet", content::snippet(&text, "").into());
                        o
                    })
                    .collect(),
            )
            .dump()
        })
    }

    // ---- tags, tasks, links, search ------------------------------------------------------------

    fn list_tags(&self, query: Option<String>, sort: String, limit: Option<u32>) -> Vec<TagRec> {
        self.with(|_, d| {
            let mut map: BTreeMap<String, TagRec> = BTreeMap::new();
            for x in Self::live_notes(d) {
                for t in d.derived.get(&x.id).map(|z| z.tags.clone()).unwrap_or_default() {
                    let key = t.to_lowercase();
                    let e = map.entry(key.clone()).or_insert_with(|| TagRec {
                        tag: t.clone(),
                        doc_count: 0,
                        last_used: 0,
                        created_at: d.idx.tag_first_seen.get(&key).copied().unwrap_or(x.created_at),
                    });
                    e.doc_count += 1;
                    e.last_used = e.last_used.max(x.updated_at);
                }
            }
            let q = query.unwrap_or_default().to_lowercase();
            let mut v: Vec<TagRec> = map.into_values().filter(|t| q.is_empty() || t.tag.to_lowercase().contains(&q)).collect();
            match sort.as_str() {
                "most_used" => v.sort_by(|a, b| b.doc_count.cmp(&a.doc_count).then(a.tag.cmp(&b.tag))),
                "recent" => v.sort_by(|a, b| b.last_used.cmp(&a.last_used)),
                "created" => v.sort_by(|a, b| b.created_at.cmp(&a.created_at)),
                _ => v.sort_by_key(|t| t.tag.to_lowercase()),
            }
            if let Some(l) = limit.filter(|l| *l > 0) {
                v.truncate(l as usize);
            }
            v
        })
    }
    fn docs_with_tag(&self, tag: String) -> Vec<DocMeta> {
        let tag = tag.trim_start_matches('#').to_lowercase();
        self.with(|_, d| {
            let mut v: Vec<&Doc> = Self::live_notes(d)
                .filter(|x| d.derived.get(&x.id).map(|z| z.tags.iter().any(|t| t.to_lowercase() == tag)).unwrap_or(false))
                .collect();
            v.sort_by_key(|x| std::cmp::Reverse(x.updated_at));
            v.into_iter().map(meta).collect()
        })
    }
    fn list_tasks(&self, include_done: bool) -> R<Vec<TaskRec>> {
        let v = self.v()?;
        let d = v.lock();
        let mut docs: Vec<&Doc> = Self::live_notes(&d).collect();
        docs.sort_by_key(|x| std::cmp::Reverse(x.updated_at));
        let mut out = Vec::new();
        for x in docs {
            for t in d.derived.get(&x.id).map(|z| z.tasks.clone()).unwrap_or_default() {
                if t.checked && !include_done {
                    continue;
                }
                out.push(TaskRec {
                    doc_id: x.id.clone(),
                    doc_title: x.title.clone(),
                    doc_icon: x.icon.clone(),
                    folder_id: x.folder_id.clone(),
                    task_key: t.key,
                    ord: t.ord,
                    depth: t.depth,
                    text: t.text,
                    checked: t.checked,
                    kind: "task".into(),
                    updated_at: x.updated_at,
                });
            }
        }
        Ok(out)
    }
    fn set_task_checked(&self, doc_id: String, task_key: String, expected_text: String, checked: bool) -> R<bool> {
        self.write(|v, d| {
            d.live_doc(&doc_id)?;
            match content::set_task_checked(&v.read_body(&doc_id), &task_key, &expected_text, checked) {
                Some(body) => {
                    self.store_body(v, d, &doc_id, &body, None, "edit")?;
                    Ok(true)
                }
                None => Ok(false),
            }
        })
    }
    fn get_backlinks(&self, doc_id: String) -> Vec<BacklinkRec> {
        self.with(|_, d| {
            Self::live_notes(d)
                .filter(|x| x.id != doc_id && d.derived.get(&x.id).map(|z| z.links.contains(&doc_id)).unwrap_or(false))
                .map(|x| BacklinkRec { src_id: x.id.clone(), title: x.title.clone(), link_kind: "link".into(), created_at: x.updated_at, created_by: x.updated_by.clone() })
                .collect()
        })
    }
    fn get_graph(&self) -> R<GraphRec> {
        let v = self.v()?;
        let d = v.lock();
        let live: HashSet<&str> = Self::live_notes(&d).map(|x| x.id.as_str()).collect();
        let nodes = Self::live_notes(&d).map(|x| GraphNodeRec { id: x.id.clone(), kind: x.kind.clone(), title: x.title.clone() }).collect();
        let mut edges = Vec::new();
        for x in Self::live_notes(&d) {
            for l in d.derived.get(&x.id).map(|z| z.links.clone()).unwrap_or_default() {
                if live.contains(l.as_str()) && l != x.id {
                    edges.push(GraphEdgeRec { src_id: x.id.clone(), dst_id: l, link_kind: "link".into() });
                }
            }
        }
        Ok(GraphRec { nodes, edges })
    }
    fn search(&self, query: String) -> R<Vec<DocMeta>> {
        let v = self.v()?;
        let d = v.lock();
        let q = Query::parse(&query);
        let mut hits: Vec<&Doc> = Self::live_notes(&d)
            .filter(|x| !x.template)
            .filter(|x| q.matches(&x.title, d.derived.get(&x.id).map(|z| z.text.as_str()).unwrap_or("")))
            .collect();
        hits.sort_by_key(|x| (!q.matches(&x.title, ""), std::cmp::Reverse(x.updated_at)));
        Ok(hits.into_iter().map(meta).collect())
    }

    // ---- trash ----------------------------------------------------------------------------------

    fn list_trash(&self) -> R<Vec<TrashEntry>> {
        let v = self.v()?;
        let d = v.lock();
        let mut out: Vec<TrashEntry> = Vec::new();
        for f in d.idx.folders.iter().filter(|f| f.trashed_at != 0 && f.trash_batch == f.id) {
            out.push(TrashEntry { kind: "folder".into(), id: f.id.clone(), title: f.name.clone(), icon: f.icon.clone(), trashed_at: f.trashed_at, trashed_by: String::new() });
        }
        for x in d.idx.docs.iter().filter(|x| x.trashed_at != 0 && x.trash_batch == x.id) {
            out.push(TrashEntry { kind: "note".into(), id: x.id.clone(), title: x.title.clone(), icon: x.icon.clone(), trashed_at: x.trashed_at, trashed_by: x.trashed_by.clone() });
        }
        for x in d.idx.files.iter().filter(|x| x.trashed_at != 0 && x.trash_batch == x.id) {
            out.push(TrashEntry { kind: "file".into(), id: x.id.clone(), title: x.name.clone(), icon: String::new(), trashed_at: x.trashed_at, trashed_by: String::new() });
        }
        out.sort_by_key(|e| std::cmp::Reverse(e.trashed_at));
        Ok(out)
    }
    fn restore_document(&self, doc_id: String) {
        self.write_quiet(|_, d| Ok(self.restore_batch(d, &doc_id)))
    }
    fn restore_folder(&self, folder_id: String) {
        self.write_quiet(|_, d| Ok(self.restore_batch(d, &folder_id)))
    }
    fn restore_folder_file(&self, file_id: String) {
        self.write_quiet(|_, d| Ok(self.restore_batch(d, &file_id)))
    }
    fn empty_trash(&self) -> R<()> {
        self.write(|v, d| {
            self.purge_trash(v, d);
            Ok(())
        })
    }
    fn empty_trash_and_count_waiting(&self) -> R<u32> {
        // Nothing waits for other devices: there are none.
        self.empty_trash().map(|_| 0)
    }

    // ---- attachments and folder files -----------------------------------------------------------

    fn import_attachment(&self, name: String, bytes: Bytes) -> R<String> {
        self.put_attachment(&new_id(), &name, &bytes.0)
    }
    fn import_attachment_from_path(&self, name: String, src_path: String) -> R<String> {
        let b = std::fs::read(&src_path)?;
        self.put_attachment(&new_id(), &name, &b)
    }
    fn import_attachment_from_path_as(&self, id: String, name: String, src_path: String) -> R<String> {
        let b = std::fs::read(&src_path)?;
        let id = if id.is_empty() { new_id() } else { id };
        self.put_attachment(&id, &name, &b)
    }
    fn attachment_path(&self, attachment_id: String) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        let a = d.idx.attachments.iter().find(|a| a.id == attachment_id).ok_or(QErr::NotFound)?;
        let p = v.att_dir(&a.id).join(safe_name(&a.name));
        if !p.exists() {
            return Err(QErr::NotFound);
        }
        Ok(p.to_string_lossy().to_string())
    }
    fn attachment_pending(&self, attachment_id: String) -> R<bool> {
        // Pending means "not yet arrived from another device"; every attachment here is local.
        self.attachment_path(attachment_id).map(|_| false)
    }
    fn export_attachment(&self, attachment_id: String, dest_path: String) -> R<()> {
        std::fs::copy(self.attachment_path(attachment_id)?, &dest_path)?;
        Ok(())
    }
    fn replace_attachment(&self, attachment_id: String, bytes: Bytes) {
        if let Ok(p) = self.attachment_path(attachment_id.clone()) {
            if write_atomic(Path::new(&p), &bytes.0).is_ok() {
                self.write_quiet(|_, d| {
                    if let Some(a) = d.idx.attachments.iter_mut().find(|a| a.id == attachment_id) {
                        a.size = bytes.0.len() as i64;
                    }
                    Ok(())
                });
            }
        }
    }
    fn delete_attachment(&self, attachment_id: String) -> R<()> {
        self.write(|v, d| {
            let before = d.idx.attachments.len();
            d.idx.attachments.retain(|a| a.id != attachment_id);
            if before == d.idx.attachments.len() {
                return Err(QErr::NotFound);
            }
            let _ = std::fs::remove_dir_all(v.att_dir(&attachment_id));
            Ok(())
        })
    }
    fn delete_unused_attachment(&self, attachment_id: String) -> bool {
        let used = self.with(|_, d| d.referenced_attachments().contains_key(&attachment_id));
        !used && self.delete_attachment(attachment_id).is_ok()
    }
    fn delete_unused_attachments(&self) -> R<u32> {
        let orphans = self.attachment_orphans()?;
        Ok(orphans.into_iter().filter(|a| self.delete_attachment(a.id.clone()).is_ok()).count() as u32)
    }
    fn attachment_index(&self) -> R<Vec<AttachmentRec>> {
        let v = self.v()?;
        let d = v.lock();
        let refs = d.referenced_attachments();
        let mut out: Vec<AttachmentRec> = d
            .idx
            .attachments
            .iter()
            .map(|a| {
                let owners: Vec<AttachmentOwner> =
                    refs.get(&a.id).map(|o| o.iter().map(|(k, id, n)| AttachmentOwner { kind: k.clone(), id: id.clone(), name: n.clone() }).collect()).unwrap_or_default();
                AttachmentRec {
                    id: a.id.clone(),
                    name: a.name.clone(),
                    kind: a.kind.clone(),
                    size: a.size,
                    ref_count: owners.len() as u32,
                    added_at: a.added_at,
                    bookmark_thumbnail: a.thumb,
                    owners,
                }
            })
            .collect();
        out.sort_by_key(|a| std::cmp::Reverse(a.added_at));
        Ok(out)
    }
    fn attachment_orphans(&self) -> R<Vec<OrphanAttachment>> {
        let v = self.v()?;
        let d = v.lock();
        let refs = d.referenced_attachments();
        Ok(d.idx
            .attachments
            .iter()
            .filter(|a| !refs.contains_key(&a.id))
            .map(|a| OrphanAttachment { id: a.id.clone(), name: a.name.clone(), kind: a.kind.clone(), size: a.size })
            .collect())
    }
    fn doc_exclusive_attachments(&self, doc_id: String) -> Vec<OrphanAttachment> {
        self.with(|_, d| {
            let refs = d.referenced_attachments();
            let tree = d.doc_tree(&doc_id);
            d.idx
                .attachments
                .iter()
                .filter(|a| refs.get(&a.id).map(|o| !o.is_empty() && o.iter().all(|(k, id, _)| k == "note" && tree.contains(id))).unwrap_or(false))
                .map(|a| OrphanAttachment { id: a.id.clone(), name: a.name.clone(), kind: a.kind.clone(), size: a.size })
                .collect()
        })
    }
    fn search_attachments(&self, fts_query: String, limit: u32, scope: AttachmentSearchScope) -> R<Vec<AttachmentHit>> {
        let v = self.v()?;
        let d = v.lock();
        let q = Query::parse(&fts_query);
        let refs = d.referenced_attachments();
        let mut out = Vec::new();
        for a in &d.idx.attachments {
            let text = attachment_text_of(&v, a).unwrap_or_default();
            if !q.matches(&a.name, &text) {
                continue;
            }
            let holders: Vec<AttachmentHolder> = refs
                .get(&a.id)
                .map(|o| {
                    o.iter()
                        .map(|(k, id, n)| AttachmentHolder {
                            kind: k.clone(),
                            id: id.clone(),
                            name: n.clone(),
                            folder_id: if k == "note" { d.doc(id).and_then(|x| x.folder_id.clone()) } else { Some(id.clone()).filter(|s| !s.is_empty()) },
                            updated_at: d.doc(id).map(|x| x.updated_at),
                        })
                        .collect()
                })
                .unwrap_or_default();
            if let Some(fs) = &scope.folder_ids {
                if !holders.iter().any(|h| h.folder_id.as_ref().map(|f| fs.contains(f)).unwrap_or(false)) {
                    continue;
                }
            }
            if scope.updated_from.map(|t| a.added_at < t).unwrap_or(false) || scope.updated_to.map(|t| a.added_at > t).unwrap_or(false) {
                continue;
            }
            out.push(AttachmentHit { id: a.id.clone(), name: a.name.clone(), kind: a.kind.clone(), size: a.size, snippet: content::snippet(&text, &q.first_term()), holders });
            if out.len() >= limit as usize && limit > 0 {
                break;
            }
        }
        Ok(out)
    }
    fn add_folder_file(&self, folder_id: Option<String>, attachment_id: String, name: String) -> R<FileMeta> {
        let folder = nonempty(folder_id);
        self.write(|_, d| {
            Self::check_folder(d, &folder)?;
            if !d.idx.attachments.iter().any(|a| a.id == attachment_id) {
                return Err(QErr::NotFound);
            }
            let now = now_ms();
            let f = store::FileEntry { id: attachment_id.clone(), folder_id: folder, attachment_id, name, created_at: now, updated_at: now, ..Default::default() };
            let m = file_meta(&f);
            d.idx.files.push(f);
            Ok(m)
        })
    }
    fn list_folder_files(&self, folder_id: Option<String>) -> Vec<FileMeta> {
        let folder = nonempty(folder_id);
        self.with(|_, d| d.idx.files.iter().filter(|f| f.trashed_at == 0 && f.folder_id == folder).map(file_meta).collect())
    }
    fn list_all_folder_files(&self) -> R<Vec<FileMeta>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(d.idx.files.iter().filter(|f| f.trashed_at == 0).map(file_meta).collect())
    }
    fn rename_folder_file(&self, file_id: String, name: String) {
        self.write_quiet(|_, d| {
            let f = d.idx.files.iter_mut().find(|f| f.id == file_id).ok_or(QErr::NotFound)?;
            f.name = name;
            f.updated_at = now_ms();
            Ok(())
        })
    }
    fn move_folder_file(&self, file_id: String, folder_id: Option<String>) {
        let folder = nonempty(folder_id);
        self.write_quiet(|_, d| {
            Self::check_folder(d, &folder)?;
            let f = d.idx.files.iter_mut().find(|f| f.id == file_id).ok_or(QErr::NotFound)?;
            f.folder_id = folder;
            f.updated_at = now_ms();
            Ok(())
        })
    }
    fn delete_folder_file(&self, file_id: String) -> R<()> {
        self.write(|_, d| {
            let f = d.idx.files.iter_mut().find(|f| f.id == file_id && f.trashed_at == 0).ok_or(QErr::NotFound)?;
            f.trashed_at = now_ms();
            f.trash_batch = file_id.clone();
            Ok(())
        })
    }

    // ---- databases and spreadsheets -----------------------------------------------------------

    fn create_database(&self, folder_id: Option<String>, name: String) -> R<DocMeta> {
        self.new_database(nonempty(folder_id), None, &name)
    }
    fn list_database_ids(&self) -> R<Vec<String>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(Self::live_notes(&d).filter(|x| x.kind == "database").map(|x| x.id.clone()).collect())
    }
    fn row_database_ids(&self) -> R<BTreeMap<String, String>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(Self::live_notes(&d).filter_map(|x| x.db_id.clone().map(|db| (x.id.clone(), db))).collect())
    }
    fn row_database_id(&self, doc_id: String) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        d.live_doc(&doc_id)?.db_id.clone().ok_or(QErr::NotFound)
    }
    fn database_get(&self, doc_id: String, view_id: String) -> R<String> {
        self.database_json(&doc_id, &view_id, None)
    }
    fn database_get_limited(&self, doc_id: String, view_id: String, limit: Option<u32>) -> R<String> {
        self.database_json(&doc_id, &view_id, limit)
    }
    fn database_set_schema(&self, doc_id: String, schema_json: String) -> R<()> {
        let schema = Json::parse(&schema_json).map_err(QErr::InvalidJson)?;
        self.edit_database(&doc_id, |db| {
            db.set("schema", schema);
            Ok(())
        })
    }
    fn database_save_view(&self, doc_id: String, view_json: String) -> R<()> {
        let view = Json::parse(&view_json).map_err(QErr::InvalidJson)?;
        let id = view.s("id");
        self.edit_database(&doc_id, |db| {
            let mut views = db.items("views").to_vec();
            match views.iter_mut().find(|x| !id.is_empty() && x.s("id") == id) {
                Some(x) => *x = view,
                None => views.push(view),
            }
            db.set("views", Json::Arr(views));
            Ok(())
        })
    }
    fn database_delete_view(&self, doc_id: String, view_id: String) -> R<()> {
        self.edit_database(&doc_id, |db| {
            let views: Vec<Json> = db.items("views").iter().filter(|x| x.s("id") != view_id).cloned().collect();
            db.set("views", Json::Arr(views));
            Ok(())
        })
    }
    fn database_reorder_views(&self, doc_id: String, ids: Vec<String>) -> R<()> {
        self.edit_database(&doc_id, |db| {
            let mut views = db.items("views").to_vec();
            views.sort_by_key(|x| ids.iter().position(|i| *i == x.s("id")).unwrap_or(usize::MAX));
            db.set("views", Json::Arr(views));
            Ok(())
        })
    }
    fn database_delete_column(&self, doc_id: String, col_id: String) -> R<()> {
        self.edit_database(&doc_id, |db| {
            let mut schema = db.get("schema").cloned().unwrap_or_else(Json::obj);
            let cols: Vec<Json> = schema.items("columns").iter().filter(|c| c.s("id") != col_id).cloned().collect();
            schema.set("columns", Json::Arr(cols));
            db.set("schema", schema);
            Ok(())
        })?;
        self.edit_row_values(&doc_id, |vals| vals.remove(&col_id))
    }
    fn database_delete_option(&self, doc_id: String, col_id: String, option_id: String) -> R<()> {
        self.edit_database(&doc_id, |db| {
            let mut schema = db.get("schema").cloned().unwrap_or_else(Json::obj);
            let cols: Vec<Json> = schema
                .items("columns")
                .iter()
                .map(|c| {
                    let mut c = c.clone();
                    if c.s("id") == col_id {
                        let opts: Vec<Json> = c.items("options").iter().filter(|o| o.s("id") != option_id).cloned().collect();
                        c.set("options", Json::Arr(opts));
                    }
                    c
                })
                .collect();
            schema.set("columns", Json::Arr(cols));
            db.set("schema", schema);
            Ok(())
        })?;
        // A row that held the option holds nothing (or, for a list of options, the others).
        self.edit_row_values(&doc_id, |vals| {
            let held = match vals.get(&col_id) {
                Some(Json::Str(o)) if *o == option_id => Some(Json::Null),
                Some(Json::Arr(a)) => Some(Json::Arr(a.iter().filter(|o| o.as_str() != Some(option_id.as_str())).cloned().collect())),
                _ => None,
            };
            if let Some(v) = held {
                vals.set(&col_id, v);
            }
        })
    }
    fn database_set_row_value(&self, doc_id: String, col_id: String, value_json: String) -> R<()> {
        let value = Json::parse(&value_json).map_err(QErr::InvalidJson)?;
        self.write(|_, d| {
            let x = d.doc_mut(&doc_id)?;
            if x.db_id.is_none() {
                return Err(QErr::NotFound);
            }
            if col_id == "title" {
                if let Some(t) = value.as_str() {
                    x.title = t.to_string();
                }
            }
            let mut p = Json::parse(&x.props).unwrap_or_else(|_| Json::obj());
            let mut vals = p.get("values").cloned().unwrap_or_else(Json::obj);
            vals.set(&col_id, value);
            p.set("values", vals);
            x.props = p.dump();
            x.updated_at = now_ms();
            Ok(())
        })
    }
    fn database_create_row(&self, db_id: String) -> R<DocMeta> {
        self.new_row(&db_id, None, false, false)
    }
    fn database_create_row_at_top(&self, db_id: String, col_id: Option<String>, value_json: Option<String>) -> R<DocMeta> {
        let value = match (col_id, value_json) {
            (Some(c), Some(v)) => Some((c, Json::parse(&v).map_err(QErr::InvalidJson)?)),
            _ => None,
        };
        self.new_row(&db_id, value, true, false)
    }
    fn database_create_template(&self, db_id: String) -> R<DocMeta> {
        // A database has one template (database_template names it): asked again, it is handed back.
        let id = self.database_template(db_id.clone());
        if !id.is_empty() {
            return self.document_meta(id).ok_or(QErr::NotFound);
        }
        self.new_row(&db_id, None, false, true)
    }
    fn database_template(&self, db_id: String) -> String {
        self.with(|_, d| Self::live_notes(d).find(|x| x.template && x.db_id.as_deref() == Some(db_id.as_str())).map(|x| x.id.clone()).unwrap_or_default())
    }
    fn database_duplicate_row(&self, row_id: String) -> R<DocMeta> {
        let dup = self.duplicate_document(row_id.clone());
        if dup.id.is_empty() {
            return Err(QErr::NotFound);
        }
        self.write(|_, d| {
            let src = d.live_doc(&row_id)?.sort_order;
            let db = d.live_doc(&row_id)?.db_id.clone();
            for x in d.idx.docs.iter_mut().filter(|x| x.db_id == db && x.sort_order > src) {
                x.sort_order += 1;
            }
            d.doc_mut(&dup.id)?.sort_order = src + 1;
            Ok(meta(d.live_doc(&dup.id)?))
        })
    }
    fn database_reorder_rows(&self, db_id: String, ids: Vec<String>) -> R<()> {
        self.write(|_, d| {
            d.live_doc(&db_id)?;
            Self::set_orders(d, &ids);
            Ok(())
        })
    }
    fn database_adopt_note(&self, db_id: String, doc_id: String) -> R<bool> {
        self.write(|_, d| {
            if d.live_doc(&db_id)?.kind != "database" || doc_id == db_id {
                return Ok(false);
            }
            let folder = d.live_doc(&db_id)?.folder_id.clone();
            let order = d.idx.docs.iter().filter(|x| x.db_id.as_deref() == Some(db_id.as_str())).map(|x| x.sort_order + 1).max().unwrap_or(0);
            let x = d.doc_mut(&doc_id)?;
            if x.kind != "note" {
                return Ok(false);
            }
            x.db_id = Some(db_id);
            x.parent_id = None;
            x.folder_id = folder;
            x.sort_order = order;
            Ok(true)
        })
    }
    fn create_spreadsheet(&self, folder_id: Option<String>, name: String, sheet_name: String) -> R<DocMeta> {
        let body = new_sheet_body(&sheet_name).0;
        self.new_placed("spreadsheet", nonempty(folder_id), None, &name, &body)
    }
    fn create_spreadsheet_from_body(&self, folder_id: Option<String>, file_name: String, content_json: String) -> R<DocMeta> {
        Json::parse(&content_json).map_err(QErr::InvalidJson)?;
        let title = Path::new(&file_name).file_stem().map(|s| s.to_string_lossy().to_string()).unwrap_or(file_name.clone());
        self.new_placed("spreadsheet", nonempty(folder_id), None, &title, &content_json)
    }
    fn create_inline_spreadsheet(&self, host_doc_id: String, name: String, sheet_name: String) -> R<InlineSpreadsheetFfi> {
        let (body, sheet_id) = new_sheet_body(&sheet_name);
        let doc = self.new_placed("spreadsheet", None, Some(host_doc_id), &name, &body)?;
        Ok(InlineSpreadsheetFfi { doc, sheet_id })
    }
    fn list_spreadsheet_ids(&self) -> R<Vec<String>> {
        Ok(self.list_spreadsheets()?.into_iter().map(|x| x.id).collect())
    }
    fn list_spreadsheets(&self) -> R<Vec<DocMeta>> {
        let v = self.v()?;
        let d = v.lock();
        Ok(Self::live_notes(&d).filter(|x| x.kind == "spreadsheet").map(meta).collect())
    }
    fn load_spreadsheet_for_edit(&self, doc_id: String) -> SheetLoadFfi {
        self.with(|v, d| match d.live_doc(&doc_id) {
            Ok(x) if x.kind == "spreadsheet" => SheetLoadFfi { status: "ok".into(), reason: None, content_json: Some(v.read_body(&doc_id)), base: Some(base_of(v, x)), can_edit: true },
            Ok(_) => SheetLoadFfi { status: "error".into(), reason: Some("not a spreadsheet".into()), ..Default::default() },
            Err(_) => SheetLoadFfi { status: "missing".into(), reason: Some("not_found".into()), ..Default::default() },
        })
    }
    fn save_spreadsheet_edit(&self, doc_id: String, content_json: String, base: String) -> R<EditSavedFfi> {
        Json::parse(&content_json).map_err(QErr::InvalidJson)?;
        self.save_edit(&doc_id, &content_json, Some(base), None, None)
    }
    fn dashboard_get(&self) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        Ok(d.idx.dashboard.clone().unwrap_or_else(|| "[]".into()))
    }
    fn dashboard_save(&self, widgets: Vec<String>, base: Option<String>) -> R<()> {
        let list: Vec<Json> = widgets.iter().map(|w| Json::parse(w).unwrap_or_else(|_| Json::Str(w.clone()))).collect();
        self.write(|_, d| {
            d.idx.dashboard = Some(Json::Arr(list).dump());
            Ok(())
        })
    }
    fn dashboard_query(&self, spec: String, edges: Vec<i64>, days: Vec<String>) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        let rows = Self::dashboard_rows(&d, &spec)?;
        let mut out = Json::obj();
        out.set("total", rows.iter().map(|r| r.2).sum::<i64>().into());
        let buckets = edges.windows(2).enumerate().map(|(i, w)| {
            let mut b = Json::obj();
            b.set("day", days.get(i).cloned().unwrap_or_default().into());
            b.set("start", w[0].into());
            b.set("end", w[1].into());
            b.set("count", rows.iter().filter(|r| r.1 >= w[0] && r.1 < w[1]).map(|r| r.2).sum::<i64>().into());
            b
        });
        out.set("buckets", Json::Arr(buckets.collect()));
        Ok(out.dump())
    }
    fn dashboard_query_bucket(&self, spec: String, edges: Vec<i64>, days: Vec<String>) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        let mut rows = Self::dashboard_rows(&d, &spec)?;
        if let [start, end, ..] = edges[..] {
            rows.retain(|r| r.1 >= start && r.1 < end);
        }
        rows.sort_by_key(|r| std::cmp::Reverse(r.1));
        let items = rows.iter().take(100).map(|(x, at, n)| {
            let mut j = Json::obj();
            j.set("id", x.id.clone().into());
            j.set("title", x.title.clone().into());
            j.set("count", (*n).into());
            j.set("at", (*at).into());
            j
        });
        let mut out = Json::obj();
        out.set("day", days.first().cloned().unwrap_or_default().into());
        out.set("items", Json::Arr(items.collect()));
        Ok(out.dump())
    }

    // ---- integrity, stats ---------------------------------------------------------------------

    fn check_space_integrity(&self) -> R<SpaceIntegrityReport> {
        let started = now_ms();
        let v = self.v()?;
        let d = v.lock();
        let missing: Vec<&Doc> = Self::live_notes(&d).filter(|x| !v.body_path(&x.id).exists()).collect();
        let bodies = std::fs::read_dir(v.path.join("notes")).map(|r| r.flatten().count() as u64).unwrap_or(0);
        let mut issues = Vec::new();
        if !missing.is_empty() {
            issues.push(IntegrityIssue {
                kind: "missing_body".into(),
                serious: true,
                count: missing.len() as u64,
                samples: missing.iter().take(5).map(|x| IntegritySample { id: x.id.clone(), title: x.title.clone(), detail: String::new() }).collect(),
            });
        }
        let stray = stray_note_files(&v, &d);
        if !stray.is_empty() {
            issues.push(IntegrityIssue {
                kind: "file_without_entry".into(),
                serious: false,
                count: stray.len() as u64,
                samples: stray.iter().take(5).map(|(id, _)| IntegritySample { id: id.clone(), title: String::new(), detail: String::new() }).collect(),
            });
        }
        let entries = (d.idx.docs.len() + d.idx.folders.len()) as u64;
        let live = (Self::live_notes(&d).count() + d.idx.folders.iter().filter(|x| x.trashed_at == 0).count()) as u64;
        Ok(SpaceIntegrityReport {
            entries,
            live,
            tombstones: entries - live,
            att_ref_lists: 0,
            body_files: bodies,
            props_files: 0,
            sync_rows: None,
            settled: live,
            elapsed_ms: (now_ms() - started) as u64,
            issues,
        })
    }
    fn clean_up_stray_note_files(&self) -> R<u32> {
        // As the window's confirmation says: a stray note file unchanged for over a day goes to the
        // trash as a deleted note (restorable there); a newer one stays.
        let day_ago = now_ms() - 86_400_000;
        self.write(|v, d| {
            let mut n = 0;
            for (id, changed) in stray_note_files(v, d).into_iter().filter(|(_, t)| *t < day_ago) {
                let der = content::analyze(&v.read_body(&id));
                let title = der.text.lines().next().unwrap_or_default().chars().take(80).collect();
                let (now, by) = (now_ms(), d.author());
                d.idx.docs.push(Doc { id: id.clone(), kind: "note".into(), title, created_at: changed, updated_at: changed, trashed_at: now, trash_batch: id.clone(), trashed_by: by, ..Default::default() });
                d.derived.insert(id, der);
                n += 1;
            }
            Ok(n)
        })
    }

    // ---- local backups (under a destination folder) ---------------------------------------------

    fn backup_prefs(&self) -> BackupPrefsFfi {
        crate::backup::prefs(self.cfg())
    }
    fn backup_set_prefs(&self, enabled: bool, dest: String, retention_days: u32, base_dir: String, spaces: Vec<VaultPathFfi>) -> R<()> {
        crate::backup::set_prefs(self.cfg(), enabled, &dest, retention_days)
    }
    fn backup_check_destination(&self, dest: String, base_dir: String, spaces: Vec<VaultPathFfi>) -> R<Option<String>> {
        Ok(crate::backup::check_destination(&dest, &spaces))
    }
    fn backup_run_now(&self, device_label: String, base_dir: String, spaces: Vec<VaultPathFfi>, app_version: String) -> R<BackupPointFfi> {
        crate::backup::run_now(self.cfg(), &device_label, &spaces)
    }
    fn backup_note_locked(&self, vault_id: String) -> R<()> {
        crate::backup::note_locked(self.cfg(), &vault_id)
    }
    fn backup_status(&self, spaces: Vec<VaultPathFfi>) -> R<Vec<BackupSpaceStatusFfi>> {
        Ok(crate::backup::status(self.cfg(), &spaces))
    }
    fn backup_sources(&self, dest: String) -> R<Vec<BackupSourceFfi>> {
        crate::backup::sources(&dest)
    }
    fn backup_points(&self, dest: String, device_dir: String, vault_id: String) -> R<Vec<BackupPointListingFfi>> {
        crate::backup::points(&dest, &device_dir, &vault_id)
    }
    fn backup_check_point_password(&self, dest: String, device_dir: String, vault_id: String, point: String, password: String) -> R<bool> {
        crate::backup::check_point_password(&dest, &device_dir, &vault_id, &point, &password)
    }
    fn backup_restore_point(&self, dest: String, device_dir: String, vault_id: String, point: String, password: String, owner_password: String, home_section_name: String) -> R<VaultCopySummary> {
        if !crate::backup::check_point_password(&dest, &device_dir, &vault_id, &point, &password)? {
            return Err(QErr::WrongPassword);
        }
        let src = crate::backup::point_dir(&dest, &device_dir, &vault_id, &point);
        let v = self.v()?;
        crate::backup::restore_into(&src, &v)
    }
    fn import_vault(&self, src_path: String, password: String, owner_password: String, home_section_name: String) -> R<VaultCopySummary> {
        let head = store::read_head(Path::new(&src_path)).ok_or(QErr::NotFound)?;
        if !store::copy_opens_with(&head, &password) {
            return Err(QErr::WrongPassword);
        }
        let v = self.v()?;
        crate::backup::restore_into(Path::new(&src_path), &v)
    }
    fn notion_plan(&self, src_path: String) -> NotionPlan {
        // What an export holds, by the names of its files (a folder's, a zip's directory, or the
        // one file): Notion names them "<title> <32 hex>". Rows are not counted; the import
        // itself is import_notion (import.rs).
        let mut plan = NotionPlan::default();
        for (name, size) in crate::util::listed_files(Path::new(&src_path)) {
            let path = Path::new(&name);
            let stem = path.file_stem().map(|x| x.to_string_lossy().to_string()).unwrap_or_default();
            let id = stem.rsplit_once(' ').map_or("", |(_, id)| id);
            plan.is_notion |= id.len() == 32 && id.bytes().all(|c| c.is_ascii_hexdigit());
            match path.extension().map(|x| x.to_string_lossy().to_lowercase()).unwrap_or_default().as_str() {
                "md" | "html" => plan.pages += 1,
                "csv" if !stem.ends_with("_all") => plan.databases += 1,
                "csv" => {}
                "png" | "jpg" | "jpeg" | "gif" | "webp" | "svg" | "bmp" => (plan.images, plan.image_bytes) = (plan.images + 1, plan.image_bytes + size),
                _ => (plan.files, plan.file_bytes) = (plan.files + 1, plan.file_bytes + size),
            }
        }
        plan
    }
    fn import_plan(&self, src_path: String) -> R<ImportPlan> {
        crate::import::plan(self, &src_path)
    }
    fn import_path(&self, src_path: String, folder_id: Option<String>, html_choice: HtmlChoice) -> R<ImportSummary> {
        crate::import::import_path(self, &src_path, folder_id, html_choice)
    }
    fn import_notion(&self, src_path: String, folder_id: Option<String>, include_images: bool, include_files: bool, include_unlinked: bool, tz_offset_minutes: i32) -> R<NotionSummary> {
        crate::import::import_notion(self, &src_path, folder_id, include_images, include_files, include_unlinked)
    }
    fn notion_import_progress(&self) -> NotionProgress {
        crate::import::progress(self)
    }
    fn copy_folder_to_vault(&self, folder_id: String, dest: Arc<App>, home_section_name: String) -> R<VaultCopySummary> {
        crate::backup::copy_folder(self, &folder_id, &dest)
    }

    // ---- sync: off, no peers -----------------------------------------------------------------------

    fn sync_start(&self, device_name: String, manual_peers: Vec<String>, listener: Cb, discovery: Cb) -> u16 {
        // No peer or server is ever reached: the listener hears "off:no-peers" once and nothing more.
        self.sync_stop();
        self.state().sync_listener = Some(listener);
        callback_free("discoveryprovider", discovery.0);
        callback_status("synclistener", 1, listener.0, "off:no-peers");
        0
    }
    fn sync_stop(&self) {
        let old = self.state().sync_listener.take();
        if let Some(o) = old {
            callback_free("synclistener", o.0);
        }
    }
    fn sync_status_full(&self) -> SyncStatusFfi {
        SyncStatusFfi { running: false, status: "off:no-peers".into(), devices: vec![], wan_status: "off".into(), wan_host_status: "off".into(), wan_peer_status: "off".into() }
    }
    fn host_status(&self) -> String {
        "off".into()
    }
    fn sync_ignore_patterns(&self) -> Vec<String> {
        self.with(|_, d| if d.idx.sync_ignore.is_empty() { default_ignores() } else { d.idx.sync_ignore.clone() })
    }
    fn set_sync_ignore_patterns(&self, patterns: Vec<String>) {
        self.write_quiet(|_, d| {
            d.idx.sync_ignore = patterns;
            Ok(())
        })
    }
    fn sync_ignore_defaults(&self) -> Vec<String> {
        default_ignores()
    }
    fn sync_interval_secs(&self) -> u32 {
        self.pref("sync_interval_secs").map(|j| j.i_num() as u32).unwrap_or(30)
    }
    fn set_sync_interval_secs(&self, secs: u32) {
        self.set_pref("sync_interval_secs", (secs as i64).into())
    }
    fn sync_co_edit_interval_secs(&self) -> u32 {
        self.pref("sync_co_edit_interval_secs").map(|j| j.i_num() as u32).unwrap_or(2)
    }
    fn set_sync_co_edit_interval_secs(&self, secs: u32) {
        self.set_pref("sync_co_edit_interval_secs", (secs as i64).into())
    }
    fn sync_host_port(&self) -> u16 {
        self.pref("sync_host_port").map(|j| j.i_num() as u16).unwrap_or(0)
    }
    fn set_sync_host_port(&self, port: u16) {
        self.set_pref("sync_host_port", (port as i64).into())
    }
    fn sync_host_max_sessions(&self) -> u8 {
        self.pref("sync_host_max_sessions").map(|j| j.i_num() as u8).unwrap_or(4)
    }
    fn set_sync_host_max_sessions(&self, n: u8) {
        self.set_pref("sync_host_max_sessions", (n as i64).into())
    }
    fn suggested_host_max_sessions(&self) -> HostSessionsSuggestionFfi {
        let cpus = std::thread::available_parallelism().map(|n| n.get() as u32).unwrap_or(1);
        HostSessionsSuggestionFfi { suggested: cpus.clamp(1, 8) as u8, cpus, available_mb: None }
    }

    // ---- this device's identity in the vault --------------------------------------------------------

    fn vault_claim_identity_as_owner(&self, name: String, email: String, device_name: String, platform: String) -> R<()> {
        self.set_identity(&name, &email, &device_name, &platform)
    }
    fn vault_adopt_identity(&self, name: String, email: String, device_name: String, platform: String) -> R<()> {
        self.set_identity(&name, &email, &device_name, &platform)
    }
    fn vault_identity_deferred(&self) -> bool {
        // A space made without an identity (the simple create) names its member when it is shared.
        self.with(|_, d| d.head.get("identity").is_none())
    }
    fn vault_local_identity(&self) -> Option<IdentityFfi> {
        self.with(|_, d| d.head.get("identity").map(|i| IdentityFfi { email: i.s("email"), name: i.s("name"), device_id: i.s("deviceId") }))
    }
    fn vault_refresh_this_device(&self, device_name: String, platform: String) -> R<()> {
        let v = self.v()?;
        let mut d = v.lock();
        if let Some(mut i) = d.head.get("identity").cloned() {
            i.set("deviceName", device_name.into());
            i.set("platform", platform.into());
            d.head.set("identity", i);
            v.save_head(&d)?;
        }
        Ok(())
    }
    fn vault_users(&self) -> Vec<UserFfi> {
        self.with(|_, d| {
            d.head
                .get("identity")
                .map(|i| {
                    vec![UserFfi {
                        email: i.s("email"),
                        name: i.s("name"),
                        role: "owner".into(),
                        joined_at: d.head.i("createdAt"),
                        invited_by: None,
                        is_me: true,
                        devices: vec![UserDeviceFfi { device_id: i.s("deviceId"), name: i.s("deviceName"), platform: i.s("platform"), added_at: d.head.i("createdAt"), is_this_device: true }],
                        grants: vec![],
                        default_grant: "full".into(),
                    }]
                })
                .unwrap_or_default()
        })
    }
    fn vault_trust_state(&self) -> String {
        "ok".into()
    }
    fn vault_publish_owner_key(&self, password: String) -> R<()> {
        // The stand-in keeps no keys; the owner's password is still checked.
        self.vault_adopt_space_password(password)
    }
    fn removal_verification(&self) -> String {
        "none".into()
    }
    fn vault_inspect_join_target_for_grant(&self, path: String) -> String {
        crate::funcs::inspect_target(&path)
    }

    // ---- accounts, organisations, purchases: none here ------------------------------------------------

    fn accounts_json(&self) -> String {
        "[]".into()
    }
    fn pro_status(&self) -> String {
        r#"{"signedIn":false,"entitled":false}"#.into()
    }
    fn account_add_as_owner(&self, email: String, owner_password: String, name: String, device_name: String, platform: String) -> R<()> {
        Err(no_account())
    }
    fn account_backup_eligibility(&self, email: String, paths: Vec<VaultPathFfi>) -> R<Vec<VaultBackupStatusFfi>> {
        Err(no_account())
    }
    fn account_backup_list(&self, email: String) -> R<String> {
        Err(no_account())
    }
    fn account_backup_push(&self, email: String, paths: Vec<VaultPathFfi>) -> R<u32> {
        Err(no_account())
    }
    fn account_claim_host(&self, email: String) -> R<()> {
        Err(no_account())
    }
    fn account_device_status(&self, email: String) -> R<String> {
        Err(no_account())
    }
    fn account_org_refresh(&self, email: String) -> R<String> {
        Err(no_org())
    }
    fn account_org_status(&self, email: String) -> R<String> {
        Err(no_org())
    }
    fn account_refresh(&self, email: String) -> R<String> {
        Err(no_account())
    }
    fn account_release_host(&self, email: String) -> R<()> {
        Err(no_account())
    }
    fn account_remove(&self, email: String) -> R<()> {
        Err(no_account())
    }
    fn pro_claim_host(&self) -> R<()> {
        Err(no_account())
    }
    fn pro_login(&self, email: String, password: String) -> R<String> {
        Err(no_account())
    }
    fn pro_pair_poll(&self, user_code: String) -> R<String> {
        Err(no_account())
    }
    fn pro_pair_start(&self) -> R<String> {
        Err(no_account())
    }
    fn vault_account(&self, vault_id: String) -> R<String> {
        Ok(String::new())
    }
    fn vault_account_state(&self, vault_id: String) -> R<String> {
        Ok("unset".into())
    }
    fn vault_effective_account(&self, vault_id: String) -> R<String> {
        Ok(String::new())
    }
    fn vault_set_account(&self, vault_id: String, email: String) -> R<()> {
        Err(no_account())
    }
    fn org_enforce(&self) -> R<Vec<String>> {
        Ok(vec![])
    }
    fn org_forget_share(&self) -> R<()> {
        Ok(())
    }
    fn org_push_share(&self, members: Vec<String>) -> R<String> {
        Err(no_org())
    }
    fn org_refresh(&self) -> R<String> {
        Err(no_org())
    }
    fn join_send(&self, phrase: String, owner_password: String, email: String, name: String, device_name: String, discovery: Cb) -> R<()> {
        callback_free("discoveryprovider", discovery.0);
        Err(no_peer())
    }
    fn join_send_from_backup(&self, phrase: String, owner_password: Option<String>, email: String, name: String, device_name: String, discovery: Option<Cb>) -> R<()> {
        if let Some(d) = discovery {
            callback_free("discoveryprovider", d.0);
        }
        Err(no_peer())
    }
    fn join_status(&self) -> JoinStatusFfi {
        JoinStatusFfi { state: "idle".into(), ..Default::default() }
    }
    fn join_request_respond_signed(&self, req_id: String, approve: bool, password: String) -> R<()> {
        Err(QErr::NotFound)
    }
    fn security_migrate_on_start(&self, paths: Vec<VaultPathFfi>) -> R<Vec<MigrationNeedFfi>> {
        Ok(vec![])
    }
    fn security_migrate_open_vault(&self) -> R<String> {
        self.v().map(|_| String::new())
    }
    fn vault_stale_devices(&self, days: u32) -> R<Vec<StaleDeviceFfi>> {
        Ok(vec![])
    }
    fn convert_late_legacy(&self) -> R<()> {
        Ok(())
    }
    fn replace_late_legacy_manifest(&self) -> R<bool> {
        Ok(false)
    }
    fn resolve_held_deletions(&self, apply: bool) -> R<u32> {
        Ok(0)
    }
    fn purge_sync_deleted(&self, ids: Vec<String>) -> R<u32> {
        Ok(0)
    }
    fn restore_sync_deleted(&self, ids: Vec<String>) -> R<u32> {
        Ok(0)
    }
    fn set_editing_doc(&self, doc_id: String, open: bool) {
        self.write_quiet(|_, d| {
            let n = d.editing.entry(doc_id.clone()).or_insert(0);
            if open {
                *n += 1;
            } else if *n > 0 {
                *n -= 1;
            }
            Ok(())
        })
    }
}

fn default_ignores() -> Vec<String> {
    [".DS_Store", "Thumbs.db", "desktop.ini", "~$*", "*.tmp"].iter().map(|s| s.to_string()).collect()
}

/// The note files under `notes/` that no note entry names, with when each was last changed (ms).
fn stray_note_files(v: &Vault, d: &Data) -> Vec<(String, i64)> {
    let Ok(rd) = std::fs::read_dir(v.path.join("notes")) else { return vec![] };
    rd.flatten()
        .filter_map(|e| {
            let changed = e.metadata().ok()?.modified().ok()?.duration_since(std::time::UNIX_EPOCH).ok()?.as_millis() as i64;
            Some((e.file_name().to_string_lossy().strip_suffix(".json")?.to_string(), changed))
        })
        .filter(|(id, _)| d.doc(id).is_none())
        .collect()
}

/// "YYYY-MM-DDTHH:MM:SSZ" of a time in ms (the digits of a backup point's name).
fn iso_time(ms: i64) -> String {
    let p = crate::backup::point_name(ms);
    format!("{}-{}-{}T{}:{}:{}Z", &p[0..4], &p[4..6], &p[6..8], &p[9..11], &p[11..13], &p[13..15])
}

pub fn file_meta(f: &store::FileEntry) -> FileMeta {
    FileMeta { id: f.id.clone(), folder_id: f.folder_id.clone(), name: f.name.clone(), created_at: f.created_at, updated_at: f.updated_at }
}

fn new_sheet_body(sheet_name: &str) -> (String, String) {
    let sheet_id = new_id();
    let mut s = Json::obj();
    s.set("id", sheet_id.clone().into());
    s.set("name", sheet_name.into());
    s.set("rows", Json::Arr(vec![]));
    let mut b = Json::obj();
    b.set("sheets", Json::Arr(vec![s]));
    (b.dump(), sheet_id)
}

pub fn kind_of(name: &str) -> String {
    let ext = Path::new(name).extension().map(|e| e.to_string_lossy().to_lowercase()).unwrap_or_default();
    match ext.as_str() {
        "png" | "jpg" | "jpeg" | "gif" | "webp" | "bmp" | "svg" | "heic" => "image",
        "pdf" => "pdf",
        "mp4" | "m4v" | "mov" | "webm" | "ogv" | "avi" | "mkv" => "video",
        "mp3" | "m4a" | "wav" | "ogg" | "flac" | "aac" => "audio",
        "html" | "htm" => "html",
        _ => "file",
    }
    .into()
}

/// The text of a text-like attachment; other kinds would need an extractor the stand-in lacks.
pub fn attachment_text_of(v: &Vault, a: &store::Attachment) -> Option<String> {
    let ext = Path::new(&a.name).extension().map(|e| e.to_string_lossy().to_lowercase()).unwrap_or_default();
    let texty = ["txt", "md", "markdown", "csv", "tsv", "json", "log", "xml", "yaml", "yml", "html", "htm", "ini", "toml"];
    if !texty.contains(&ext.as_str()) {
        return None;
    }
    std::fs::read(v.att_dir(&a.id).join(safe_name(&a.name))).ok().map(|b| String::from_utf8_lossy(&b).into_owned())
}

impl App {
    fn put_attachment(&self, id: &str, name: &str, bytes: &[u8]) -> R<String> {
        let name = if name.trim().is_empty() { "file".to_string() } else { name.to_string() };
        self.write(|v, d| {
            let dir = v.att_dir(id);
            let _ = std::fs::remove_dir_all(&dir);
            write_atomic(&dir.join(safe_name(&name)), bytes)?;
            d.idx.attachments.retain(|a| a.id != id);
            d.idx.attachments.push(store::Attachment { id: id.into(), name: name.clone(), kind: kind_of(&name), size: bytes.len() as i64, added_at: now_ms(), thumb: false });
            Ok(id.to_string())
        })
    }

    fn set_identity(&self, name: &str, email: &str, device_name: &str, platform: &str) -> R<()> {
        let v = self.v()?;
        let mut d = v.lock();
        let device_id = d.head.get("identity").map(|i| i.s("deviceId")).filter(|s| !s.is_empty()).unwrap_or_else(new_id);
        let mut i = Json::obj();
        i.set("name", name.into());
        i.set("email", email.into());
        i.set("deviceId", device_id.into());
        i.set("deviceName", device_name.into());
        i.set("platform", platform.into());
        d.head.set("identity", i);
        v.save_head(&d)
    }

    fn new_database(&self, folder: Option<String>, host: Option<String>, name: &str) -> R<DocMeta> {
        let mut body = Json::obj();
        let mut schema = Json::obj();
        schema.set("columns", Json::Arr(vec![]));
        body.set("schema", schema);
        body.set("views", Json::Arr(vec![]));
        self.new_placed("database", folder, host, name, &body.dump())
    }

    /// Changes the `values` of each row of a database (a row keeps them in its properties).
    fn edit_row_values(&self, db_id: &str, f: impl Fn(&mut Json)) -> R<()> {
        self.write(|_, d| {
            for x in d.idx.docs.iter_mut().filter(|x| x.db_id.as_deref() == Some(db_id)) {
                let mut p = Json::parse(&x.props).unwrap_or_else(|_| Json::obj());
                let mut vals = p.get("values").cloned().unwrap_or_else(Json::obj);
                f(&mut vals);
                p.set("values", vals);
                x.props = p.dump();
            }
            Ok(())
        })
    }

    fn edit_database(&self, id: &str, f: impl FnOnce(&mut Json) -> R<()>) -> R<()> {
        self.write(|v, d| {
            if d.live_doc(id)?.kind != "database" {
                return Err(QErr::NotFound);
            }
            let mut db = Json::parse(&v.read_body(id)).unwrap_or_else(|_| Json::obj());
            f(&mut db)?;
            self.store_body(v, d, id, &db.dump(), None, "edit")
        })
    }

    fn database_json(&self, id: &str, view_id: &str, limit: Option<u32>) -> R<String> {
        let v = self.v()?;
        let d = v.lock();
        let x = d.live_doc(id)?;
        if x.kind != "database" {
            return Err(QErr::NotFound);
        }
        let db = Json::parse(&v.read_body(id)).unwrap_or_else(|_| Json::obj());
        let mut rows: Vec<&Doc> = Self::live_notes(&d).filter(|r| r.db_id.as_deref() == Some(id) && !r.template).collect();
        rows.sort_by_key(|r| (r.sort_order, r.created_at));
        // A saved view's sort ({"colId","desc"}) orders the rows, empty values last, before the limit.
        let sort = db.items("views").iter().find(|w| !view_id.is_empty() && w.s("id") == view_id).and_then(|w| w.get("sort")).cloned();
        if let Some(sort) = sort.filter(|s| !s.s("colId").is_empty()) {
            let col = sort.s("colId");
            let schema = db.get("schema").cloned().unwrap_or_else(Json::obj);
            let options = schema.items("columns").iter().find(|c| c.s("id") == col).map(|c| c.items("options").to_vec()).unwrap_or_default();
            let key = |r: &Doc| -> Option<(f64, String)> {
                let v = if col == "title" { Json::Str(r.title.clone()) } else { Json::parse(&r.props).ok()?.get("values")?.get(&col)?.clone() };
                match v {
                    Json::Num(n) => Some((n, String::new())),
                    Json::Bool(b) => Some((b as u8 as f64, String::new())),
                    Json::Str(s) if !s.is_empty() => Some((0.0, options.iter().find(|o| o.s("id") == s).map(|o| o.s("name")).unwrap_or(s).to_lowercase())),
                    _ => None,
                }
            };
            rows.sort_by(|a, b| match (key(a), key(b)) {
                (Some(x), Some(y)) => {
                    let o = x.partial_cmp(&y).unwrap_or(std::cmp::Ordering::Equal);
                    if sort.b("desc") { o.reverse() } else { o }
                }
                (x, y) => x.is_none().cmp(&y.is_none()),
            });
        }
        let total = rows.len();
        if let Some(l) = limit {
            rows.truncate(l as usize);
        }
        let mut o = Json::obj();
        o.set("id", x.id.clone().into());
        o.set("title", x.title.clone().into());
        o.set("icon", x.icon.clone().into());
        o.set("schema", db.get("schema").cloned().unwrap_or_else(Json::obj));
        o.set("views", db.get("views").cloned().unwrap_or(Json::Arr(vec![])));
        o.set("viewId", view_id.into());
        o.set(
            "rows",
            Json::Arr(
                rows.iter()
                    .map(|r| {
                        let mut j = Json::obj();
                        j.set("id", r.id.clone().into());
                        j.set("title", r.title.clone().into());
                        j.set("icon", r.icon.clone().into());
                        j.set("createdAt", r.created_at.into());
                        j.set("updatedAt", r.updated_at.into());
                        let p = Json::parse(&r.props).unwrap_or_else(|_| Json::obj());
                        j.set("values", p.get("values").cloned().unwrap_or_else(Json::obj));
                        j
                    })
                    .collect(),
            ),
        );
        o.set("total", (total as i64).into());
        Ok(o.dump())
    }

    fn new_row(&self, db_id: &str, value: Option<(String, Json)>, at_top: bool, template: bool) -> R<DocMeta> {
        self.write(|v, d| {
            let db = d.live_doc(db_id)?.clone();
            if db.kind != "database" {
                return Err(QErr::NotFound);
            }
            let mut doc = self.new_doc(d, "note", db.folder_id.clone(), "");
            doc.db_id = Some(db.id.clone());
            doc.template = template;
            let orders: Vec<i64> = d.idx.docs.iter().filter(|x| x.db_id.as_deref() == Some(db_id)).map(|x| x.sort_order).collect();
            doc.sort_order = if at_top { orders.iter().min().map(|m| m - 1).unwrap_or(0) } else { orders.iter().max().map(|m| m + 1).unwrap_or(0) };
            if let Some((col, val)) = value {
                if col == "title" {
                    if let Some(t) = val.as_str() {
                        doc.title = t.to_string();
                    }
                }
                let mut vals = Json::obj();
                vals.set(&col, val);
                let mut p = Json::obj();
                p.set("values", vals);
                doc.props = p.dump();
            }
            // A new row starts from the database's template, if it has one.
            let body = d
                .idx
                .docs
                .iter()
                .find(|x| x.template && x.trashed_at == 0 && x.db_id.as_deref() == Some(db_id))
                .map(|t| v.read_body(&t.id))
                .filter(|_| !template)
                .unwrap_or_else(content::empty_doc);
            self.insert_doc(v, d, doc, &body)
        })
    }

    /// A database or spreadsheet in a folder, or inline in a host note (in the host's folder).
    fn new_placed(&self, kind: &str, folder: Option<String>, host: Option<String>, name: &str, body: &str) -> R<DocMeta> {
        self.write(|v, d| {
            Self::check_folder(d, &folder)?;
            let folder = match &host {
                Some(h) => d.live_doc(h)?.folder_id.clone(),
                None => folder,
            };
            let mut doc = self.new_doc(d, kind, folder, name);
            doc.host_id = host.clone();
            self.insert_doc(v, d, doc, body)
        })
    }
}
