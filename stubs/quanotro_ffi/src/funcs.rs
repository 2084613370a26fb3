//! The free functions, the vault registry (QuanotroVaults) and the speech objects. A method not
//! written here gives the default answer of its generated trait (gen.rs): empty, zero, false or none.
#![allow(unused_variables)]

use crate::ffi::*;
use crate::gen::*;
use crate::json::Json;
use crate::objects::*;
use crate::store;
use crate::util::*;
use std::path::Path;
use std::sync::Arc;

/// What a folder holds, for the create and join forms: "missing", "empty", "not_empty", or for
/// a vault "same_group" (one this device has registered) / "other_group".
pub fn inspect_target(path: &str) -> String {
    let p = Path::new(path);
    if store::is_vault(p) {
        return "other_group".into();
    }
    match std::fs::read_dir(p) {
        Ok(mut rd) => if rd.next().is_none() { "empty" } else { "not_empty" },
        Err(_) if p.exists() => "not_empty",
        Err(_) => "missing",
    }
    .into()
}

/// A registry entry as the window gets it, with whether this device keeps an unlock token for the
/// vault and whether its session is open.
fn entry_ffi(core: &Arc<Core>, e: &VaultEntryFfi) -> VaultEntryFfi {
    let unlocked = core.sessions().get(&e.vault_id).map(|a| a.is_unlocked()).unwrap_or(false);
    VaultEntryFfi { has_cached_password: store::device_token(&core.config_dir, &e.vault_id).is_some(), unlocked, ..e.clone() }
}

impl FuncsApi for Funcs {
    fn memostapp_new(&self, config_dir: String) -> R<Arc<App>> {
        Ok(App::new(core(&config_dir)))
    }
    fn memostapp_for_vault(&self, config_dir: String, vault_id: String) -> Arc<App> {
        let c = core(&config_dir);
        c.session(&vault_id).unwrap_or_else(|_| App::new(c.clone()))
    }
    fn memostvaults_new(&self, config_dir: String) -> R<Arc<Vaults>> {
        Ok(Arc::new(Vaults { core: core(&config_dir) }))
    }
    fn speechmodels_new(&self, config_dir: String) -> Arc<SpeechModels> {
        Arc::new(SpeechModels)
    }
    fn speechsession_start(&self, model_path: String, language: String, speaker_model_path: Option<String>, listener: Cb) -> R<Arc<SpeechSession>> {
        callback_free("speechlistener", listener.0);
        Err(QErr::Other("no speech model installed: this stand-in of the core has no speech recognition".into()))
    }
    fn speech_supported(&self) -> bool {
        // The platform could recognise speech; no model is installed (the catalogue is empty).
        true
    }
    fn vault_cloud_folder_kind(&self, path: String) -> String {
        let lower = path.to_lowercase().replace('\\', "/");
        for (needle, kind) in [("onedrive", "onedrive"), ("dropbox", "dropbox"), ("icloud", "icloud"), ("google drive", "google_drive"), ("googledrive", "google_drive")] {
            if lower.split('/').any(|c| c.contains(needle)) {
                return kind.into();
            }
        }
        String::new()
    }
    fn vault_inspect_create_target(&self, path: String) -> String {
        inspect_target(&path)
    }
    fn vault_inspect_join_target(&self, path: String, phrase: String) -> String {
        match store::read_head(Path::new(&path)) {
            Some(h) if h.str("phrase") == Some(phrase.trim()) => "same_group".into(),
            _ => inspect_target(&path),
        }
    }
    fn vault_peek_phrase(&self, path: String) -> Option<String> {
        store::read_head(Path::new(&path)).and_then(|h| h.opt_s("phrase"))
    }
    fn vault_probe(&self, path: String) -> VaultProbe {
        match store::read_head(Path::new(&path)) {
            Some(h) => VaultProbe { is_vault: true, id: h.s("id") },
            None => VaultProbe { is_vault: false, id: String::new() },
        }
    }
    fn vault_role_locked(&self, path: String) -> String {
        store::read_head(Path::new(&path)).map(|h| h.s("role")).unwrap_or_default()
    }
    fn vault_wrap_kind(&self, path: String) -> String {
        store::read_head(Path::new(&path)).map(|h| h.s("wrap")).unwrap_or_default()
    }
    fn vault_scan_base(&self, base: String) -> Vec<FoundVaultFfi> {
        let mut out = Vec::new();
        let mut dirs = vec![Path::new(&base).to_path_buf()];
        if let Ok(rd) = std::fs::read_dir(&base) {
            dirs.extend(rd.flatten().filter(|e| e.path().is_dir()).map(|e| e.path()));
        }
        for p in dirs {
            if let Some(h) = store::read_head(&p) {
                out.push(FoundVaultFfi {
                    path: p.to_string_lossy().to_string(),
                    folder_name: p.file_name().map(|s| s.to_string_lossy().to_string()).unwrap_or_default(),
                    vault_id: h.s("id"),
                    role: h.s("role"),
                    created_at: h.i("createdAt"),
                });
            }
        }
        out
    }
    fn vault_stats_locked(&self, path: String) -> LockedVaultStats {
        match store::read_head(Path::new(&path)) {
            Some(h) => LockedVaultStats { is_vault: true, vault_id: h.s("id"), created_at: h.i("createdAt"), vault_bytes: tree_size(Path::new(&path)) as i64 },
            None => LockedVaultStats::default(),
        }
    }
}

impl VaultsApi for Vaults {
    fn list(&self) -> Vec<VaultEntryFfi> {
        let reg = store::Registry::open(&self.core.config_dir);
        let entries = reg.entries.clone();
        drop(reg);
        entries.iter().map(|e| entry_ffi(&self.core, e)).collect()
    }
    fn register(&self, path: String, kind: String, ios_bookmark: Option<String>, name: String) -> R<VaultEntryFfi> {
        let head = store::read_head(Path::new(&path)).ok_or(QErr::NotFound)?;
        let mut reg = store::Registry::open(&self.core.config_dir);
        let e = reg.upsert(&head.s("id"), &path, &name);
        e.kind = if kind.is_empty() { "path".into() } else { kind };
        e.ios_bookmark = ios_bookmark;
        if !name.is_empty() {
            e.name = name;
        }
        let e = e.clone();
        reg.save()?;
        drop(reg);
        Ok(entry_ffi(&self.core, &e))
    }
    fn register_open_vault(&self, app: Arc<App>) -> R<VaultEntryFfi> {
        let v = app.v()?;
        // No name given: a known entry keeps the one the user gave it (a new one shows its folder's).
        let e = self.register(v.path.to_string_lossy().to_string(), "path".into(), None, String::new())?;
        self.core.sessions().insert(v.id.clone(), app.clone());
        Ok(e)
    }
    fn remove(&self, vault_id: String) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        let before = reg.entries.len();
        reg.entries.retain(|e| e.vault_id != vault_id);
        if reg.entries.len() == before {
            return Err(QErr::NotFound);
        }
        if reg.active.as_deref() == Some(vault_id.as_str()) {
            reg.active = None;
        }
        reg.save()?;
        drop(reg);
        store::set_device_token(&self.core.config_dir, &vault_id, None)?;
        self.core.sessions().remove(&vault_id);
        Ok(())
    }
    fn set_active(&self, vault_id: String) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        reg.find(&vault_id).ok_or(QErr::NotFound)?;
        reg.active = Some(vault_id);
        reg.save()
    }
    fn active_vault_id(&self) -> Option<String> {
        store::Registry::open(&self.core.config_dir).active.clone()
    }
    fn active_session(&self) -> R<Arc<App>> {
        let id = self.active_vault_id().ok_or(QErr::NotFound)?;
        self.core.session(&id)
    }
    fn session(&self, vault_id: String) -> R<Arc<App>> {
        self.core.session(&vault_id)
    }
    fn adopt(&self, vault_id: String, app: Arc<App>) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        reg.find(&vault_id).ok_or(QErr::NotFound)?;
        drop(reg);
        self.core.sessions().insert(vault_id, app);
        Ok(())
    }
    fn touch_opened(&self, vault_id: String) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        reg.find(&vault_id).ok_or(QErr::NotFound)?.last_opened_at = now_ms();
        reg.active = Some(vault_id);
        reg.save()
    }
    fn set_appearance(&self, vault_id: String, name: Option<String>, icon: Option<String>, color: Option<String>) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        let e = reg.find(&vault_id).ok_or(QErr::NotFound)?;
        if let Some(n) = name {
            e.name = n;
        }
        if let Some(i) = icon {
            e.icon = i;
        }
        if let Some(c) = color {
            e.color = c;
        }
        reg.save()
    }
    fn set_order(&self, vault_ids: Vec<String>) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        for e in reg.entries.iter_mut() {
            e.order = vault_ids.iter().position(|i| *i == e.vault_id).map(|p| p as u32).unwrap_or(u32::MAX / 2 + e.order);
        }
        reg.entries.sort_by_key(|e| e.order);
        for (i, e) in reg.entries.iter_mut().enumerate() {
            e.order = i as u32;
        }
        reg.save()
    }
    fn set_path(&self, vault_id: String, path: String, kind: String, ios_bookmark: Option<String>) -> R<()> {
        let mut reg = store::Registry::open(&self.core.config_dir);
        let e = reg.find(&vault_id).ok_or(QErr::NotFound)?;
        e.path = path;
        if !kind.is_empty() {
            e.kind = kind;
        }
        e.ios_bookmark = ios_bookmark;
        reg.save()
    }
    fn stop_all_sync(&self) {
        let apps: Vec<Arc<App>> = self.core.sessions().values().cloned().collect();
        for a in apps {
            AppApi::sync_stop(&*a);
        }
    }

    // ---- snapshots -------------------------------------------------------------------------
    fn snapshot_check_destination(&self, out_path: String, base_dir: String, spaces: Vec<VaultPathFfi>) -> Option<String> {
        // The save dialog has already asked about overwriting an existing file: its folder is checked.
        let file = Path::new(&out_path);
        let dest = if file.is_file() { file.parent().map(|p| p.to_string_lossy().to_string()).unwrap_or_default() } else { out_path.clone() };
        crate::backup::check_destination(&dest, &spaces)
    }
    fn snapshot_create(&self, out_path: String, password: String, base_dir: String, spaces: Vec<VaultPathFfi>, app_version: String) -> R<SnapshotCreatedFfi> {
        crate::backup::snapshot_create(&self.core.config_dir, &out_path, &password, &spaces, &app_version)
    }
    fn snapshot_inspect(&self, path: String) -> R<SnapshotInfoFfi> {
        crate::backup::snapshot_inspect(&self.core.config_dir, &path)
    }
    fn snapshot_check_settings_password(&self, path: String, password: String) -> R<bool> {
        crate::backup::snapshot_check_settings_password(&path, &password)
    }
    fn snapshot_check_space_password(&self, path: String, vault_id: String, password: String) -> R<bool> {
        crate::backup::snapshot_check_space_password(&path, &vault_id, &password)
    }
    fn snapshot_space_names(&self, path: String, settings_password: String) -> R<Vec<SnapshotSpaceNameFfi>> {
        crate::backup::snapshot_space_names(&path, &settings_password)
    }
    fn snapshot_restore(&self, path: String, settings_password: Option<String>, spaces: Vec<SnapshotSpacePasswordFfi>, base_dir: String, spaces_now: Vec<VaultPathFfi>) -> R<SnapshotRestoredFfi> {
        crate::backup::snapshot_restore(&self.core, &path, settings_password, &spaces, &base_dir, &spaces_now)
    }

    // ---- AI, MCP, semantic search: not configured ----------------------------------------------
    fn ai_space_settings(&self, vault_id: String) -> AiSpaceSettingsFfi {
        let j = store::config_json(&self.core.config_dir, "ai.json");
        match j.get("spaces").and_then(|s| s.get(&vault_id)) {
            Some(s) => AiSpaceSettingsFfi { enabled: s.b("enabled"), default_level: s.s("defaultLevel"), blocked_by_org: false },
            None => AiSpaceSettingsFfi { enabled: false, default_level: "none".into(), blocked_by_org: false },
        }
    }
    fn set_ai_space_settings(&self, vault_id: String, settings: AiSpaceSettingsFfi) -> R<()> {
        let mut j = store::config_json(&self.core.config_dir, "ai.json");
        let mut spaces = j.get("spaces").cloned().unwrap_or_else(Json::obj);
        let mut s = Json::obj();
        s.set("enabled", settings.enabled.into());
        s.set("defaultLevel", settings.default_level.into());
        spaces.set(&vault_id, s);
        j.set("spaces", spaces);
        store::save_config_json(&self.core.config_dir, "ai.json", &j)
    }
    fn set_mcp_enabled(&self, enabled: bool) -> R<()> {
        if enabled {
            Err(QErr::Other("AI clients (MCP) are not configured in this stand-in of the core".into()))
        } else {
            Ok(())
        }
    }
    fn mcp_start(&self, listener: Cb) -> R<()> {
        callback_free("mcplistener", listener.0);
        Err(QErr::Other("AI clients (MCP) are not configured in this stand-in of the core".into()))
    }
}

impl SpeechModelsApi for SpeechModels {
    // No model catalogue and no download server: nothing is installed or installable.
    fn download_start(&self, id: String) -> R<()> {
        Err(QErr::Other("no speech model download in this stand-in of the core".into()))
    }
    fn download_progress(&self, id: String) -> SpeechDownloadFfi {
        SpeechDownloadFfi { state: "none".into(), done: 0, total: 0, error: None }
    }
    fn delete_model(&self, id: String) -> R<()> {
        Err(QErr::NotFound)
    }
}

impl SpeechSessionApi for SpeechSession {}

