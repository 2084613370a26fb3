use crate::ffi::*;
use crate::gen::*;
use std::sync::Arc;

pub struct App;
pub struct Vaults;
pub struct SpeechModels;
pub struct SpeechSession;
pub struct EmbedModel;
pub struct Funcs;

impl AppApi for App {}
impl VaultsApi for Vaults {
    fn active_session(&self) -> R<Arc<App>> { Err(QErr::NotFound) }
    fn session(&self, vault_id: String) -> R<Arc<App>> { Err(QErr::NotFound) }
}
impl SpeechModelsApi for SpeechModels {}
impl SpeechSessionApi for SpeechSession {}
impl EmbedModelApi for EmbedModel {}
impl FuncsApi for Funcs {
    fn memostapp_for_vault(&self, config_dir: String, vault_id: String) -> Arc<App> { Arc::new(App) }
    fn memostapp_new(&self, config_dir: String) -> R<Arc<App>> { Ok(Arc::new(App)) }
    fn memostvaults_new(&self, config_dir: String) -> R<Arc<Vaults>> { Ok(Arc::new(Vaults)) }
    fn speechmodels_new(&self, config_dir: String) -> Arc<SpeechModels> { Arc::new(SpeechModels) }
    fn speechsession_start(&self, model_path: String, language: String, speaker_model_path: Option<String>, listener: Cb) -> R<Arc<SpeechSession>> { Err(QErr::Other("no speech model installed".into())) }
}
