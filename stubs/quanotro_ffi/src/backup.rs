//! Local backups (copies of vault folders under a destination folder, one point per run) and
//! snapshots (one file holding the registered vaults and the settings). Both are plain copies:
//! they can be listed and restored; nothing leaves this machine.

use crate::objects::App;
use crate::content;
use crate::ffi::*;
use crate::gen::*;
use crate::json::Json;
use crate::objects::Core;
use crate::store::{self, Data, Vault};
use crate::util::*;
use std::collections::HashMap;
use std::path::{Path, PathBuf};
use std::sync::Arc;

const PREFS: &str = "backup.json";

pub fn prefs(cfg: &Path) -> BackupPrefsFfi {
    let j = store::config_json(cfg, PREFS);
    BackupPrefsFfi {
        enabled: j.b("enabled"),
        dest: j.s("dest"),
        retention_days: j.i("retentionDays") as u32,
        enabled_at: j.i("enabledAt"),
        last_snapshot_at: j.i("lastSnapshotAt"),
        last_snapshot_path: j.s("lastSnapshotPath"),
    }
}

pub fn set_prefs(cfg: &Path, enabled: bool, dest: &str, retention_days: u32) -> R<()> {
    let mut j = store::config_json(cfg, PREFS);
    if enabled && !j.b("enabled") {
        j.set("enabledAt", now_ms().into());
    }
    j.set("enabled", enabled.into());
    j.set("dest", dest.into());
    j.set("retentionDays", (retention_days as i64).into());
    store::save_config_json(cfg, PREFS, &j)
}

/// None when `dest` can hold backups; else the string table's key of what is wrong with it.
pub fn check_destination(dest: &str, spaces: &[VaultPathFfi]) -> Option<String> {
    if dest.trim().is_empty() {
        return Some("error.backup_dest_empty".into());
    }
    let d = store::norm_path(Path::new(dest));
    for s in spaces {
        let sp = store::norm_path(Path::new(&s.path));
        if d.starts_with(&sp) {
            return Some("error.backup_dest_inside_space".into());
        }
    }
    let probe = if Path::new(dest).exists() { PathBuf::from(dest) } else { Path::new(dest).parent().map(|p| p.to_path_buf()).unwrap_or_default() };
    if !probe.is_dir() {
        return Some("error.backup_dest_missing".into());
    }
    let test = probe.join(format!(".write-test-{}", hex(&random_bytes())));
    match std::fs::write(&test, b"") {
        Ok(_) => {
            let _ = std::fs::remove_file(&test);
            None
        }
        Err(_) => Some("error.backup_dest_not_writable".into()),
    }
}

/// "YYYYMMDD-HHMMSS" (UTC) of a time in ms.
pub fn point_name(ms: i64) -> String {
    let secs = ms.div_euclid(1000);
    let days = secs.div_euclid(86400);
    let rem = secs.rem_euclid(86400);
    // Civil date from days since 1970-01-01.
    let z = days + 719468;
    let era = z.div_euclid(146097);
    let doe = z - era * 146097;
    let yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    let y = yoe + era * 400;
    let doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    let mp = (5 * doy + 2) / 153;
    let d = doy - (153 * mp + 2) / 5 + 1;
    let m = if mp < 10 { mp + 3 } else { mp - 9 };
    let y = if m <= 2 { y + 1 } else { y };
    format!("{:04}{:02}{:02}-{:02}{:02}{:02}", y, m, d, rem / 3600, rem % 3600 / 60, rem % 60)
}

pub fn point_dir(dest: &str, device_dir: &str, vault_id: &str, point: &str) -> PathBuf {
    Path::new(dest).join(safe_name(device_dir)).join(safe_name(vault_id)).join(safe_name(point))
}

fn count_files(p: &Path) -> u32 {
    match std::fs::read_dir(p) {
        Ok(rd) => rd.flatten().map(|e| if e.path().is_dir() { count_files(&e.path()) } else { 1 }).sum(),
        Err(_) => 0,
    }
}

pub fn run_now(cfg: &Path, device_label: &str, spaces: &[VaultPathFfi]) -> R<BackupPointFfi> {
    let mut j = store::config_json(cfg, PREFS);
    let dest = j.s("dest");
    if dest.is_empty() {
        return Err(QErr::Io("no backup folder is set".into()));
    }
    if let Some(problem) = check_destination(&dest, spaces) {
        return Err(QErr::Other(problem));
    }
    let now = now_ms();
    let point = point_name(now);
    let device = if device_label.trim().is_empty() { "device".to_string() } else { device_label.to_string() };
    let mut out = BackupPointFfi { point: point.clone(), ..Default::default() };
    let mut status = j.get("status").cloned().unwrap_or_else(Json::obj);
    for s in spaces {
        let src = Path::new(&s.path);
        if store::read_head(src).is_none() {
            continue;
        }
        let target = point_dir(&dest, &device, &s.vault_id, &point);
        let files = copy_tree(src, &target)?;
        let bytes = tree_size(&target);
        out.files += files;
        out.bytes += bytes;
        let mut st = Json::obj();
        st.set("lastSuccessMs", now.into());
        st.set("bytes", (bytes as i64).into());
        status.set(&s.vault_id, st);
        prune(&dest, &device, &s.vault_id, j.i("retentionDays"));
    }
    j.set("status", status);
    j.set("lastSnapshotAt", now.into());
    j.set("lastSnapshotPath", Path::new(&dest).join(safe_name(&device)).to_string_lossy().to_string().into());
    store::save_config_json(cfg, PREFS, &j)?;
    Ok(out)
}

/// Drops points older than the retention (days > 0), keeping the newest one.
fn prune(dest: &str, device: &str, vault_id: &str, days: i64) {
    if days <= 0 {
        return;
    }
    let dir = Path::new(dest).join(safe_name(device)).join(safe_name(vault_id));
    let cutoff = point_name(now_ms() - days * 86_400_000);
    let mut names: Vec<String> = std::fs::read_dir(&dir).map(|r| r.flatten().map(|e| e.file_name().to_string_lossy().to_string()).collect()).unwrap_or_default();
    names.sort();
    names.pop();
    for n in names.into_iter().filter(|n| *n < cutoff) {
        let _ = std::fs::remove_dir_all(dir.join(n));
    }
}

pub fn note_locked(cfg: &Path, vault_id: &str) -> R<()> {
    let mut j = store::config_json(cfg, PREFS);
    let mut status = j.get("status").cloned().unwrap_or_else(Json::obj);
    let mut st = status.get(vault_id).cloned().unwrap_or_else(Json::obj);
    st.set("skippedLocked", true.into());
    status.set(vault_id, st);
    j.set("status", status);
    store::save_config_json(cfg, PREFS, &j)
}

pub fn status(cfg: &Path, spaces: &[VaultPathFfi]) -> Vec<BackupSpaceStatusFfi> {
    let j = store::config_json(cfg, PREFS);
    let enabled = j.b("enabled");
    spaces
        .iter()
        .map(|s| {
            let st = j.get("status").and_then(|x| x.get(&s.vault_id)).cloned().unwrap_or_else(Json::obj);
            let last = st.i("lastSuccessMs");
            let due = enabled && now_ms() - last > 10 * 60 * 1000;
            BackupSpaceStatusFfi {
                vault_id: s.vault_id.clone(),
                last_success_ms: last,
                last_error: st.opt_s("lastError"),
                carried: 0,
                missing: 0,
                bytes_used: st.i("bytes") as u64,
                skipped_locked: st.b("skippedLocked"),
                due,
                warn: enabled && last > 0 && now_ms() - last > 7 * 86_400_000,
                scope_error: None,
            }
        })
        .collect()
}

fn subdirs(p: &Path) -> Vec<String> {
    let mut v: Vec<String> = std::fs::read_dir(p)
        .map(|r| r.flatten().filter(|e| e.path().is_dir()).map(|e| e.file_name().to_string_lossy().to_string()).collect())
        .unwrap_or_default();
    v.sort();
    v
}

pub fn sources(dest: &str) -> R<Vec<BackupSourceFfi>> {
    if !Path::new(dest).is_dir() {
        return Err(QErr::NotFound);
    }
    let mut out = Vec::new();
    for device in subdirs(Path::new(dest)) {
        for vault in subdirs(&Path::new(dest).join(&device)) {
            let points = subdirs(&Path::new(dest).join(&device).join(&vault)).len() as u32;
            if points > 0 {
                out.push(BackupSourceFfi { device_dir: device.clone(), vault_id: vault, points });
            }
        }
    }
    Ok(out)
}

pub fn points(dest: &str, device_dir: &str, vault_id: &str) -> R<Vec<BackupPointListingFfi>> {
    let dir = Path::new(dest).join(safe_name(device_dir)).join(safe_name(vault_id));
    if !dir.is_dir() {
        return Err(QErr::NotFound);
    }
    let mut out: Vec<BackupPointListingFfi> = subdirs(&dir)
        .into_iter()
        .map(|name| {
            let p = dir.join(&name);
            let head = store::read_head(&p);
            BackupPointListingFfi {
                created_at: std::fs::metadata(&p).and_then(|m| m.modified()).ok().and_then(|t| t.duration_since(std::time::UNIX_EPOCH).ok()).map(|d| d.as_millis() as i64).unwrap_or(0),
                files: count_files(&p),
                bytes: tree_size(&p),
                carried: 0,
                missing: 0,
                readable: head.is_some(),
                name,
            }
        })
        .collect();
    out.sort_by(|a, b| b.name.cmp(&a.name));
    Ok(out)
}

pub fn check_point_password(dest: &str, device_dir: &str, vault_id: &str, point: &str, password: &str) -> R<bool> {
    let head = store::read_head(&point_dir(dest, device_dir, vault_id, point)).ok_or(QErr::NotFound)?;
    Ok(store::copy_opens_with(&head, password))
}

/// Copies into an open vault the attachments it lacks, from another vault folder, each under the id
/// `id` gives it; a file that is not there counts as missing.
fn copy_attachments(src: &Path, v: &Vault, d: &mut Data, atts: Vec<store::Attachment>, sum: &mut VaultCopySummary, id: impl Fn(&str) -> String) -> R<()> {
    for mut a in atts {
        let from = src.join("attachments").join(safe_name(&a.id)).join(safe_name(&a.name));
        a.id = id(&a.id);
        if d.idx.attachments.iter().any(|x| x.id == a.id) {
            continue;
        }
        std::fs::create_dir_all(v.att_dir(&a.id))?;
        match std::fs::copy(from, v.att_dir(&a.id).join(safe_name(&a.name))) {
            Ok(_) => {
                d.idx.attachments.push(a);
                sum.attachments += 1;
            }
            Err(_) => sum.missing_attachments += 1,
        }
    }
    Ok(())
}

/// Copies another vault folder's content (a backup point, another vault) into an open vault.
/// Items whose id the vault already holds are skipped.
pub fn restore_into(src: &Path, v: &Vault) -> R<VaultCopySummary> {
    let from = store::read_index(src);
    let mut sum = VaultCopySummary::default();
    let mut d = v.lock();
    for f in from.folders.into_iter().filter(|f| f.trashed_at == 0) {
        if d.folder(&f.id).is_none() {
            if f.kind == "section" {
                d.idx.blocks.push(f.id.clone());
            }
            d.idx.folders.push(f);
            sum.folders += 1;
        }
    }
    copy_attachments(src, v, &mut d, from.attachments, &mut sum, str::to_string)?;
    for doc in from.docs.into_iter().filter(|x| x.trashed_at == 0) {
        if d.doc(&doc.id).is_some() {
            sum.skipped_notes += 1;
            continue;
        }
        let body = read_string(&store::body_file(src, &doc.id)).unwrap_or_else(content::empty_doc);
        write_atomic(&v.body_path(&doc.id), body.as_bytes())?;
        d.derived.insert(doc.id.clone(), content::analyze(&body));
        d.idx.docs.push(doc);
        sum.notes += 1;
    }
    for f in from.files.into_iter().filter(|x| x.trashed_at == 0) {
        if !d.idx.files.iter().any(|x| x.id == f.id) {
            d.idx.files.push(f);
            sum.files += 1;
        }
    }
    for fav in from.favorites {
        if !d.idx.favorites.iter().any(|x| x.1 == fav.1) {
            d.idx.favorites.push(fav);
        }
    }
    v.save_index(&d)?;
    Ok(sum)
}

/// Copies a folder with its notes, files and their attachments into another open vault, under
/// new ids, at the top of the target's first section.
pub fn copy_folder(src: &App, folder_id: &str, dest: &App) -> R<VaultCopySummary> {
    let sv = src.v()?;
    let dv = dest.v()?;
    if Arc::ptr_eq(&sv, &dv) {
        return Err(QErr::Vault("source and target are the same space".into()));
    }
    let (folders, docs, files, atts, bodies) = {
        let d = sv.lock();
        d.live_folder(folder_id)?;
        let tree = d.folder_tree(folder_id);
        let folders: Vec<store::Folder> = d.idx.folders.iter().filter(|f| tree.contains(&f.id) && f.trashed_at == 0).cloned().collect();
        let docs: Vec<store::Doc> =
            d.idx.docs.iter().filter(|x| x.trashed_at == 0 && x.folder_id.as_ref().map(|f| tree.contains(f)).unwrap_or(false)).cloned().collect();
        let files: Vec<store::FileEntry> =
            d.idx.files.iter().filter(|x| x.trashed_at == 0 && x.folder_id.as_ref().map(|f| tree.contains(f)).unwrap_or(false)).cloned().collect();
        let mut wanted: Vec<String> = files.iter().map(|f| f.attachment_id.clone()).collect();
        for x in &docs {
            wanted.extend(d.derived.get(&x.id).map(|z| z.attachments.clone()).unwrap_or_default());
        }
        let atts: Vec<store::Attachment> = d.idx.attachments.iter().filter(|a| wanted.contains(&a.id)).cloned().collect();
        let bodies: HashMap<String, String> = docs.iter().map(|x| (x.id.clone(), sv.read_body(&x.id))).collect();
        (folders, docs, files, atts, bodies)
    };
    let mut ids: HashMap<String, String> = HashMap::new();
    for f in &folders {
        ids.insert(f.id.clone(), new_id());
    }
    for x in &docs {
        ids.insert(x.id.clone(), new_id());
    }
    // Attachments too, so that each copy's folder files are its own: a folder file carries its attachment's id.
    for x in atts.iter().map(|a| &a.id).chain(files.iter().map(|f| &f.attachment_id)) {
        ids.entry(x.clone()).or_insert_with(new_id);
    }
    let map = |s: &Option<String>| s.as_ref().map(|x| ids.get(x).cloned().unwrap_or_else(|| x.clone()));
    let mut sum = VaultCopySummary::default();
    let mut d = dv.lock();
    let home = d.idx.blocks.iter().find(|b| d.folder(b).is_some_and(|f| f.kind == "section")).cloned();
    for f in &folders {
        let mut n = f.clone();
        n.id = ids[&f.id].clone();
        n.parent_id = if f.id == folder_id { home.clone() } else { map(&f.parent_id) };
        if n.kind == "section" {
            n.kind = "folder".into();
        }
        d.idx.folders.push(n);
        sum.folders += 1;
    }
    sum.root_folder_id = ids[folder_id].clone();
    copy_attachments(&sv.path, &dv, &mut d, atts, &mut sum, |x| ids[x].clone())?;
    for x in &docs {
        let mut n = x.clone();
        n.id = ids[&x.id].clone();
        n.folder_id = map(&x.folder_id);
        n.parent_id = map(&x.parent_id);
        n.host_id = map(&x.host_id);
        n.db_id = map(&x.db_id);
        n.rev = 1;
        let mut body = bodies.get(&x.id).cloned().unwrap_or_default();
        for (old, new) in &ids {
            body = body.replace(old.as_str(), new.as_str());
        }
        write_atomic(&dv.body_path(&n.id), body.as_bytes())?;
        d.derived.insert(n.id.clone(), content::analyze(&body));
        d.idx.docs.push(n);
        sum.notes += 1;
    }
    for f in &files {
        let mut n = f.clone();
        n.attachment_id = ids[&f.attachment_id].clone();
        n.id = n.attachment_id.clone();
        n.folder_id = map(&f.folder_id);
        d.idx.files.push(n);
        sum.files += 1;
    }
    dv.save_index(&d)?;
    Ok(sum)
}

// ---- snapshots: one file, "QNSNAP1\n" then (u32 name length, name, u64 data length, data)* ----

const MAGIC: &[u8] = b"QNSNAP1\n";

fn add_tree(out: &mut Vec<(String, Vec<u8>)>, root: &Path, dir: &Path, prefix: &str) -> std::io::Result<(u32, u64)> {
    let mut n = (0u32, 0u64);
    for e in std::fs::read_dir(dir)? {
        let e = e?;
        let p = e.path();
        if p.is_dir() {
            let m = add_tree(out, root, &p, prefix)?;
            n.0 += m.0;
            n.1 += m.1;
        } else {
            let rel = p.strip_prefix(root).unwrap_or(&p).to_string_lossy().replace('\\', "/");
            let data = std::fs::read(&p)?;
            n.0 += 1;
            n.1 += data.len() as u64;
            out.push((format!("{prefix}{rel}"), data));
        }
    }
    Ok(n)
}

fn write_archive(path: &Path, entries: &[(String, Vec<u8>)]) -> std::io::Result<()> {
    let mut f = MAGIC.to_vec();
    for (name, data) in entries {
        f.extend_from_slice(&(name.len() as u32).to_be_bytes());
        f.extend_from_slice(name.as_bytes());
        f.extend_from_slice(&(data.len() as u64).to_be_bytes());
        f.extend_from_slice(data);
    }
    write_atomic(path, &f)
}

fn read_archive(path: &str) -> R<Vec<(String, Vec<u8>)>> {
    let b = std::fs::read(path)?;
    if !b.starts_with(MAGIC) {
        return Err(QErr::Vault("not a snapshot file".into()));
    }
    let mut i = MAGIC.len();
    let mut out = Vec::new();
    let bad = || QErr::Vault("the snapshot file is damaged".into());
    while i < b.len() {
        let n = u32::from_be_bytes(b.get(i..i + 4).ok_or_else(bad)?.try_into().unwrap()) as usize;
        i += 4;
        let name = String::from_utf8_lossy(b.get(i..i + n).ok_or_else(bad)?).into_owned();
        i += n;
        let len = u64::from_be_bytes(b.get(i..i + 8).ok_or_else(bad)?.try_into().unwrap()) as usize;
        i += 8;
        out.push((name, b.get(i..i + len).ok_or_else(bad)?.to_vec()));
        i += len;
    }
    Ok(out)
}

fn manifest(entries: &[(String, Vec<u8>)]) -> R<Json> {
    let m = entries.iter().find(|(n, _)| n == "manifest.json").ok_or_else(|| QErr::Vault("the snapshot has no manifest".into()))?;
    Json::parse(&String::from_utf8_lossy(&m.1)).map_err(QErr::InvalidJson)
}

pub fn snapshot_create(cfg: &Path, out_path: &str, password: &str, spaces: &[VaultPathFfi], app_version: &str) -> R<SnapshotCreatedFfi> {
    if password.is_empty() {
        return Err(QErr::Vault("a snapshot needs a password".into()));
    }
    let mut entries: Vec<(String, Vec<u8>)> = Vec::new();
    let mut res = SnapshotCreatedFfi::default();
    let reg = store::Registry::open(cfg);
    let registry: Vec<VaultEntryFfi> = reg.entries.clone();
    drop(reg);
    let mut list = Vec::new();
    for s in spaces {
        let p = Path::new(&s.path);
        if store::read_head(p).is_none() {
            res.skipped_not_eligible.push(s.vault_id.clone());
            continue;
        }
        // As the dialog has told the user: a locked space is left out.
        if !store::is_open(p) {
            res.skipped_locked.push(s.vault_id.clone());
            continue;
        }
        let (files, bytes) = add_tree(&mut entries, p, p, &format!("spaces/{}/", s.vault_id))?;
        res.spaces.push(SnapshotSpaceFfi { vault_id: s.vault_id.clone(), files, bytes, missing: 0 });
        let e = registry.iter().find(|e| e.vault_id == s.vault_id);
        let mut j = Json::obj();
        j.set("vaultId", s.vault_id.clone().into());
        j.set("files", (files as i64).into());
        j.set("bytes", (bytes as i64).into());
        j.set("name", e.map(|e| e.name.clone()).unwrap_or_default().into());
        j.set("icon", e.map(|e| e.icon.clone()).unwrap_or_default().into());
        j.set("color", e.map(|e| e.color.clone()).unwrap_or_default().into());
        list.push(j);
    }
    for name in ["settings.json", "vaults.json"] {
        if let Ok(b) = std::fs::read(cfg.join(name)) {
            entries.push((format!("settings/{name}"), b));
        }
    }
    let salt = hex(&random_bytes());
    let mut m = Json::obj();
    m.set("createdAt", now_ms().into());
    m.set("appVersion", app_version.into());
    m.set("coreVersion", "stand-in".into());
    m.set("salt", salt.clone().into());
    m.set("check", password_hash(&salt, password).into());
    m.set("spaces", Json::Arr(list));
    entries.insert(0, ("manifest.json".into(), m.dump().into_bytes()));
    write_archive(Path::new(out_path), &entries)?;
    let mut j = store::config_json(cfg, PREFS);
    j.set("lastSnapshotAt", now_ms().into());
    j.set("lastSnapshotPath", out_path.into());
    store::save_config_json(cfg, PREFS, &j)?;
    Ok(res)
}

pub fn snapshot_inspect(cfg: &Path, path: &str) -> R<SnapshotInfoFfi> {
    let entries = read_archive(path)?;
    let m = manifest(&entries)?;
    let reg = store::Registry::open(cfg);
    let registered: Vec<String> = reg.entries.iter().map(|e| e.vault_id.clone()).collect();
    drop(reg);
    Ok(SnapshotInfoFfi {
        created_at: m.i("createdAt"),
        app_version: m.s("appVersion"),
        core_version: m.s("coreVersion"),
        has_settings: entries.iter().any(|(n, _)| n.starts_with("settings/")),
        spaces: m.items("spaces").iter().map(|s| SnapshotSpaceFfi { vault_id: s.s("vaultId"), files: s.i("files") as u32, bytes: s.i("bytes") as u64, missing: 0 }).collect(),
        registered,
    })
}

pub fn snapshot_check_settings_password(path: &str, password: &str) -> R<bool> {
    let m = manifest(&read_archive(path)?)?;
    Ok(store::check_password(&m, password))
}

fn space_head(entries: &[(String, Vec<u8>)], vault_id: &str) -> Option<Json> {
    let name = format!("spaces/{vault_id}/{}/vault.json", store::META_DIR);
    entries.iter().find(|(n, _)| *n == name).and_then(|(_, b)| Json::parse(&String::from_utf8_lossy(b)).ok())
}

pub fn snapshot_check_space_password(path: &str, vault_id: &str, password: &str) -> R<bool> {
    let entries = read_archive(path)?;
    let head = space_head(&entries, vault_id).ok_or(QErr::NotFound)?;
    Ok(store::copy_opens_with(&head, password))
}

pub fn snapshot_space_names(path: &str, settings_password: &str) -> R<Vec<SnapshotSpaceNameFfi>> {
    if !snapshot_check_settings_password(path, settings_password)? {
        return Err(QErr::WrongPassword);
    }
    let m = manifest(&read_archive(path)?)?;
    Ok(m.items("spaces").iter().map(|s| SnapshotSpaceNameFfi { vault_id: s.s("vaultId"), name: s.s("name"), icon: s.s("icon"), color: s.s("color") }).collect())
}

pub fn snapshot_restore(core: &Arc<Core>, path: &str, settings_password: Option<String>, spaces: &[SnapshotSpacePasswordFfi], base_dir: &str, spaces_now: &[VaultPathFfi]) -> R<SnapshotRestoredFfi> {
    let entries = read_archive(path)?;
    let m = manifest(&entries)?;
    let mut out = SnapshotRestoredFfi::default();
    if let Some(pw) = settings_password.filter(|p| !p.is_empty()) {
        if !store::check_password(&m, &pw) {
            return Err(QErr::WrongPassword);
        }
        if let Some((_, b)) = entries.iter().find(|(n, _)| n == "settings/settings.json") {
            write_atomic(&core.config_dir.join("settings.json"), b)?;
            out.settings_applied = true;
        }
    }
    for sp in spaces {
        let head = space_head(&entries, &sp.vault_id).ok_or(QErr::NotFound)?;
        if !store::copy_opens_with(&head, &sp.password) {
            return Err(QErr::WrongPassword);
        }
        let info = m.items("spaces").iter().find(|s| s.s("vaultId") == sp.vault_id).cloned().unwrap_or_else(Json::obj);
        let name = if info.s("name").is_empty() { sp.vault_id.clone() } else { info.s("name") };
        let now_path = spaces_now.iter().find(|s| s.vault_id == sp.vault_id).map(|s| PathBuf::from(&s.path));
        let (target, set_aside) = match now_path {
            Some(p) if p.exists() => {
                // The open copy is closed for good and kept beside the restored one.
                core.sessions().remove(&sp.vault_id);
                let aside = PathBuf::from(format!("{}.before-restore-{}", p.to_string_lossy(), point_name(now_ms())));
                std::fs::rename(&p, &aside)?;
                (p, Some(aside.to_string_lossy().to_string()))
            }
            Some(p) => (p, None),
            None => {
                let mut t = Path::new(base_dir).join(safe_name(&name));
                let mut n = 2;
                while t.exists() {
                    t = Path::new(base_dir).join(format!("{} {}", safe_name(&name), n));
                    n += 1;
                }
                (t, None)
            }
        };
        let prefix = format!("spaces/{}/", sp.vault_id);
        let mut files = 0;
        for (n, b) in entries.iter().filter(|(n, _)| n.starts_with(&prefix)) {
            let rel = &n[prefix.len()..];
            if rel.split('/').any(|c| c == ".." || c.is_empty()) {
                continue;
            }
            write_atomic(&target.join(rel), b)?;
            files += 1;
        }
        let mut reg = store::Registry::open(&core.config_dir);
        let e = reg.upsert(&sp.vault_id, &target.to_string_lossy(), &name);
        e.icon = info.s("icon");
        e.color = info.s("color");
        reg.save()?;
        drop(reg);
        out.spaces.push(RestoredSpaceFfi {
            vault_id: sp.vault_id.clone(),
            path: target.to_string_lossy().to_string(),
            replaced_path: set_aside.as_ref().map(|_| target.to_string_lossy().to_string()),
            set_aside,
            files,
            skipped_attachments: 0,
        });
    }
    Ok(out)
}
