//! The objects the bindings hold as handles: QuanotroApp (`App`), QuanotroVaults (`Vaults`),
//! SpeechModels and SpeechSession, plus the process-wide state they share per config dir.

use crate::ffi::*;
use crate::json::Json;
use crate::store::{self, Vault};
use std::collections::HashMap;
use std::path::{Path, PathBuf};
use std::sync::{Arc, Mutex, MutexGuard, Weak};

/// What every handle opened on one config dir shares: the live session per vault id.
pub struct Core {
    pub config_dir: PathBuf,
    pub sessions: Mutex<HashMap<String, Arc<App>>>,
}

static CORES: Mutex<Vec<Arc<Core>>> = Mutex::new(Vec::new());

pub fn core(config_dir: &str) -> Arc<Core> {
    let dir = PathBuf::from(config_dir);
    let _ = std::fs::create_dir_all(&dir);
    let key = store::norm_path(&dir);
    let mut cores = CORES.lock().unwrap_or_else(|e| e.into_inner());
    if let Some(c) = cores.iter().find(|c| store::norm_path(&c.config_dir) == key) {
        return c.clone();
    }
    let c = Arc::new(Core { config_dir: dir, sessions: Mutex::new(HashMap::new()) });
    cores.push(c.clone());
    c
}

impl Core {
    pub fn sessions(&self) -> MutexGuard<'_, HashMap<String, Arc<App>>> {
        self.sessions.lock().unwrap_or_else(|e| e.into_inner())
    }
    /// The live session of a registered vault, made (locked) on first use.
    pub fn session(self: &Arc<Self>, vault_id: &str) -> R<Arc<App>> {
        if let Some(a) = self.sessions().get(vault_id) {
            return Ok(a.clone());
        }
        let mut reg = store::Registry::open(&self.config_dir);
        let e = reg.find(vault_id).ok_or(QErr::NotFound)?.clone();
        drop(reg);
        let app = App::new(self.clone());
        app.state().bound = Some((e.vault_id.clone(), PathBuf::from(&e.path)));
        Ok(self.sessions().entry(vault_id.to_string()).or_insert(app).clone())
    }
}

#[derive(Default)]
pub struct AppState {
    pub vault: Option<Arc<Vault>>,
    /// The vault this handle stands for, open or not.
    pub bound: Option<(String, PathBuf)>,
    pub sync_listener: Option<Cb>,
}

pub struct App {
    pub core: Arc<Core>,
    pub me: Weak<App>,
    st: Mutex<AppState>,
}

impl App {
    pub fn new(core: Arc<Core>) -> Arc<App> {
        Arc::new_cyclic(|me| App { core, me: me.clone(), st: Mutex::new(AppState::default()) })
    }
    pub fn state(&self) -> MutexGuard<'_, AppState> {
        self.st.lock().unwrap_or_else(|e| e.into_inner())
    }
    pub fn cfg(&self) -> &Path {
        &self.core.config_dir
    }
    /// The open vault, or Locked.
    pub fn v(&self) -> R<Arc<Vault>> {
        self.state().vault.clone().ok_or(QErr::Locked)
    }
    /// Opens the vault in this handle and makes this handle its live session.
    pub fn attach(&self, v: Arc<Vault>) {
        let id = v.id.clone();
        {
            let mut st = self.state();
            st.bound = Some((id.clone(), v.path.clone()));
            st.vault = Some(v);
        }
        if let Some(me) = self.me.upgrade() {
            let mut sessions = self.core.sessions();
            // A handle stands for one vault: drop what it stood for before.
            sessions.retain(|k, a| *k == id || !Arc::ptr_eq(a, &me));
            sessions.insert(id, me);
        }
    }
    /// Preferences of this handle: the open vault's, else the config dir's.
    pub fn prefs_file(&self) -> PathBuf {
        match self.state().vault.as_ref() {
            Some(v) => v.path.join(store::META_DIR).join("prefs.json"),
            None => self.cfg().join("prefs.json"),
        }
    }
    pub fn pref(&self, key: &str) -> Option<Json> {
        let f = self.prefs_file();
        store::read_json(&f).and_then(|j| j.get(key).cloned())
    }
    pub fn set_pref(&self, key: &str, val: Json) {
        let f = self.prefs_file();
        let mut j = store::read_json(&f).unwrap_or_else(Json::obj);
        j.set(key, val);
        let _ = crate::util::write_atomic(&f, j.dump().as_bytes());
    }
}

pub struct Vaults {
    pub core: Arc<Core>,
}

pub struct SpeechModels;
pub struct SpeechSession;
pub struct Funcs;

/// Calls a method of a callback interface the C# side registered, if it did.
pub fn callback_status(iface: &str, slot: usize, handle: u64, arg: &str) {
    let f = crate::gen::VTABLES.lock().ok().and_then(|t| t.get(iface).and_then(|v| v.get(slot).copied()));
    if let Some(f) = f.filter(|f| *f != 0) {
        let f: extern "C" fn(u64, RustBuffer, *mut u8, *mut RustCallStatus) = unsafe { std::mem::transmute(f) };
        let mut st = RustCallStatus { code: 0, error_buf: RustBuffer::default() };
        let mut out = 0u8;
        f(handle, lower_str(arg.to_string()), &mut out, &mut st);
        if st.code != 0 {
            drop(st.error_buf.into_vec());
        }
    }
}

/// Hands a callback handle back to the C# side (its uniffiFree slot, the last one).
pub fn callback_free(iface: &str, handle: u64) {
    let f = crate::gen::VTABLES.lock().ok().and_then(|t| t.get(iface).and_then(|v| v.last().copied()));
    if let Some(f) = f.filter(|f| *f != 0) {
        let f: extern "C" fn(u64) = unsafe { std::mem::transmute(f) };
        f(handle);
    }
}
