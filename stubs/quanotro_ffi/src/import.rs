//! Imports from files and folders on disk (the import menu, the tree's import submenu, a drop on
//! a folder; MainWindow.Import.cs, MainWindow.Browse.cs): .md/.markdown/.txt, .html/.htm and
//! .enex (Evernote's XML) files, folders of them (sub-folders become folders, other files are
//! kept as folder files) and Notion exports given as a folder. Content is converted plainly into
//! the note content format (README "Note content format"): paragraphs, headings, tasks, images,
//! attachments and links with their marks; no full markdown or HTML parser. Zip-based formats
//! (.epub, .pptx, .jwpub, a zipped export) are refused: std has no inflate to unpack them.

use crate::app::kind_of;
use crate::content;
use crate::ffi::*;
use crate::gen::*;
use crate::json::Json;
use crate::objects::App;
use std::collections::HashMap;
use std::path::{Path, PathBuf};
use std::sync::Mutex;

fn ext_of(p: &Path) -> String {
    p.extension().map(|x| x.to_string_lossy().to_lowercase()).unwrap_or_default()
}

fn is_page(p: &Path) -> bool {
    matches!(ext_of(p).as_str(), "md" | "markdown" | "txt" | "html" | "htm")
}

fn zip_refusal(p: &Path) -> QErr {
    QErr::Other(format!(
        "{}: a zip-based file; this stand-in of the native core has no zip reader (std only), so it does not import it",
        p.display()
    ))
}

/// A Notion name without its " <32 hex>" id suffix.
fn notion_name(name: &str) -> String {
    match name.rsplit_once(' ') {
        Some((title, id)) if id.len() == 32 && id.bytes().all(|c| c.is_ascii_hexdigit()) => title.to_string(),
        _ => name.to_string(),
    }
}

/// The files under a folder, dot files aside.
fn files_in(dir: &Path) -> Vec<PathBuf> {
    let mut v: Vec<PathBuf> = std::fs::read_dir(dir).into_iter().flatten().flatten().map(|e| e.path()).collect();
    v.retain(|p| !p.file_name().is_some_and(|n| n.to_string_lossy().starts_with('.')));
    v.sort();
    v.into_iter().flat_map(|p| if p.is_dir() { files_in(&p) } else { vec![p] }).collect()
}

pub fn plan(app: &App, src_path: &str) -> R<ImportPlan> {
    let p = Path::new(src_path);
    if p.is_dir() {
        let files = files_in(p);
        let kind = if app.notion_plan(src_path.into()).is_notion { ImportKind::Notion } else { ImportKind::Folder };
        let has_html = files.iter().any(|f| matches!(ext_of(f).as_str(), "html" | "htm"));
        return Ok(ImportPlan { kind, file_count: files.len() as u32, has_html, is_empty: files.is_empty() });
    }
    let size = std::fs::metadata(p)?.len();
    let kind = match ext_of(p).as_str() {
        "md" | "markdown" | "txt" => ImportKind::Markdown,
        "html" | "htm" => ImportKind::Html,
        "enex" => ImportKind::Enex,
        "epub" => ImportKind::Epub,
        "pptx" => ImportKind::Pptx,
        "jwpub" => ImportKind::Jwpub,
        "zip" if app.notion_plan(src_path.into()).is_notion => ImportKind::Notion,
        _ => ImportKind::Unsupported,
    };
    let is_empty = match kind {
        ImportKind::Enex => !std::fs::read_to_string(p)?.contains("<note>"),
        _ => size == 0,
    };
    Ok(ImportPlan { kind, file_count: 1, has_html: kind == ImportKind::Html, is_empty })
}

// ---- one import: folders made as something lands in them, pages, kept files -------------------

/// What an import brings and what it made so far.
struct Job<'a> {
    app: &'a App,
    notion: bool,
    /// HTML pages become notes (else they are kept as files).
    html_notes: bool,
    images: bool,
    files: bool,
    unlinked: bool,
    /// Folders on disk: path, parent's index, the vault folder (made on first use).
    dirs: Vec<(PathBuf, Option<usize>, Option<String>)>,
    /// The target folder the top folder goes into.
    target: Option<String>,
    /// Pages: canonical path -> note id; in order, with their folder and title.
    page_ids: HashMap<PathBuf, String>,
    pages: Vec<(PathBuf, Option<String>, String)>,
    enex: Vec<(PathBuf, Option<String>)>,
    others: Vec<(PathBuf, usize)>,
    /// Local files a page refers to (imported or left out), with their attachment ids.
    used: HashMap<PathBuf, Option<String>>,
    notes: u32,
    folders: u32,
    kept_images: u32,
    kept_files: u32,
    skipped: u32,
    databases: u32,
    first_doc: String,
}

impl<'a> Job<'a> {
    fn new(app: &'a App, target: Option<String>, notion: bool) -> Job<'a> {
        Job {
            app, notion, html_notes: true, images: true, files: true, unlinked: true, dirs: vec![], target,
            page_ids: HashMap::new(), pages: vec![], enex: vec![], others: vec![], used: HashMap::new(),
            notes: 0, folders: 0, kept_images: 0, kept_files: 0, skipped: 0, databases: 0, first_doc: String::new(),
        }
    }

    fn name(&self, p: &Path, stem: bool) -> String {
        let n = if stem { p.file_stem() } else { p.file_name() };
        let n = n.map(|x| x.to_string_lossy().to_string()).unwrap_or_default();
        if self.notion { notion_name(&n) } else { n }
    }

    /// The vault folder of a folder on disk, made with its parents the first time.
    fn folder(&mut self, i: usize) -> R<Option<String>> {
        if let Some(id) = &self.dirs[i].2 {
            return Ok(Some(id.clone()));
        }
        let parent = match self.dirs[i].1 {
            Some(p) => self.folder(p)?,
            None => self.target.clone(),
        };
        let name = self.name(&self.dirs[i].0.clone(), false);
        let f = self.app.create_folder(name, parent)?;
        self.folders += 1;
        self.dirs[i].2 = Some(f.id.clone());
        Ok(Some(f.id))
    }

    /// Walks a folder: notes made (empty) for its pages, its other files noted for later.
    fn collect(&mut self, dir: &Path, parent: Option<usize>) -> R<()> {
        self.dirs.push((dir.to_path_buf(), parent, None));
        let me = self.dirs.len() - 1;
        let mut entries: Vec<PathBuf> = std::fs::read_dir(dir)?.flatten().map(|e| e.path()).collect();
        entries.retain(|p| !p.file_name().is_some_and(|n| n.to_string_lossy().starts_with('.')));
        // Its own files first, so the first page met is a top one (Notion's main page).
        entries.sort_by_key(|p| (p.is_dir(), p.clone()));
        for p in entries {
            if p.is_dir() {
                self.collect(&p, Some(me))?;
            } else if is_page(&p) && (self.html_notes || !matches!(ext_of(&p).as_str(), "html" | "htm")) {
                let folder = self.folder(me)?;
                self.add_page(&p, folder)?;
            } else if ext_of(&p) == "enex" && !self.notion {
                let folder = self.folder(me)?;
                self.enex.push((p, folder));
            } else if ext_of(&p) == "csv" && self.notion {
                // A Notion database (its "_all" copy aside): not imported, its row pages are.
                let all = p.file_stem().is_some_and(|s| s.to_string_lossy().ends_with("_all"));
                self.databases += !all as u32;
            } else {
                self.others.push((p, me));
            }
        }
        Ok(())
    }

    fn add_page(&mut self, p: &Path, folder: Option<String>) -> R<()> {
        let doc = self.app.create_document(folder.clone())?;
        self.notes += 1;
        if self.first_doc.is_empty() {
            self.first_doc = doc.id.clone();
        }
        self.page_ids.insert(std::fs::canonicalize(p)?, doc.id);
        self.pages.push((p.to_path_buf(), folder, self.name(p, true)));
        Ok(())
    }

    /// A page's href or src in its own terms: a page of this import becomes a note link, a local
    /// file an attachment (if its kind is brought), anything else stays as it is.
    fn resolve(&mut self, base: &Path, href: &str) -> Option<String> {
        if href.contains("://") || href.starts_with('#') || href.starts_with("mailto:") || href.is_empty() {
            return None;
        }
        let rel = percent_decode(href.split(['#', '?']).next().unwrap_or(""));
        let p = std::fs::canonicalize(base.join(rel)).ok()?;
        if let Some(id) = self.page_ids.get(&p) {
            return Some(format!("{}{id}", content::NOTE_HREF));
        }
        if !p.is_file() {
            return None;
        }
        if !self.used.contains_key(&p) {
            let name = p.file_name().map(|x| x.to_string_lossy().to_string()).unwrap_or_default();
            let image = kind_of(&name) == "image";
            let id = if image && self.images || !image && self.files {
                self.app.import_attachment_from_path(name, p.to_string_lossy().to_string()).ok()
            } else {
                None
            };
            if id.is_some() && self.notion {
                *(if image { &mut self.kept_images } else { &mut self.kept_files }) += 1;
            }
            self.used.insert(p.clone(), id);
        }
        self.used[&p].as_ref().map(|id| format!("quanotro-asset://{id}"))
    }

    fn page(&mut self, i: usize) -> R<()> {
        let (p, folder, title) = self.pages[i].clone();
        let bytes = std::fs::read(&p)?;
        let text = String::from_utf8_lossy(&bytes).to_string();
        let base = p.parent().map(|x| x.to_path_buf()).unwrap_or_default();
        let mut resolve = |h: &str| self.resolve(&base, h);
        let mut blocks = match ext_of(&p).as_str() {
            "html" | "htm" => html_blocks(&text, &mut resolve),
            _ => md_blocks(&text, &mut resolve),
        };
        // A first heading that repeats the title is the title.
        if blocks.first().is_some_and(|b| b.str("type") == Some("heading") && plain(b).trim() == title.trim()) {
            blocks.remove(0);
        }
        let id = self.page_ids[&std::fs::canonicalize(&p)?].clone();
        self.app.save_document_edit(id, folder, title, doc(blocks), None)?;
        Ok(())
    }

    /// An .enex file's notes, with their resources as attachments and their tags as #words.
    fn enex(&mut self, p: &Path, folder: Option<String>) -> R<Vec<DocMeta>> {
        let xml = std::fs::read_to_string(p)?;
        let mut made = vec![];
        for note in between_all(&xml, "<note>", "</note>") {
            let title = decode_entities(between_all(note, "<title>", "</title>").first().copied().unwrap_or(""));
            let body = between_all(note, "<content>", "</content>").first().copied().unwrap_or("");
            let body = match between_all(body, "<![CDATA[", "]]>").first() {
                Some(c) => c.to_string(),
                None => decode_entities(body),
            };
            let mut blocks = html_blocks(&body, &mut |_: &str| None);
            for res in between_all(note, "<resource>", "</resource>") {
                let data = res.find("<data").and_then(|i| res[i..].find('>').map(|j| i + j + 1));
                let data = data.map(|i| &res[i..res[i..].find("</data>").map_or(res.len(), |j| i + j)]).unwrap_or("");
                let name = between_all(res, "<file-name>", "</file-name>").first().map(|n| decode_entities(n)).unwrap_or("file".into());
                match self.app.import_attachment(name.clone(), Bytes(base64_decode(data))) {
                    Ok(id) => blocks.push(node("vaultFile", Some(attrs(&[("id", id.into()), ("name", name.into())])), vec![])),
                    Err(_) => self.skipped += 1,
                }
            }
            let tags: Vec<String> = between_all(note, "<tag>", "</tag>").iter().map(|t| format!("#{}", decode_entities(t).replace(' ', "_"))).collect();
            if !tags.is_empty() {
                blocks.push(node("paragraph", None, vec![text(&tags.join(" "), &[])]));
            }
            let d = self.app.create_document(folder.clone())?;
            self.app.save_document_edit(d.id.clone(), folder.clone(), title, doc(blocks), None)?;
            self.notes += 1;
            made.push(self.app.document_meta(d.id.clone()).unwrap_or(d));
        }
        Ok(made)
    }

    /// Files no page refers to: kept in their folder as folder files (for Notion, as chosen).
    fn keep(&mut self, i: usize) -> R<()> {
        let (p, dir) = self.others[i].clone();
        if self.used.contains_key(&std::fs::canonicalize(&p)?) {
            return Ok(());
        }
        let name = p.file_name().map(|x| x.to_string_lossy().to_string()).unwrap_or_default();
        let image = kind_of(&name) == "image";
        if self.notion && !(self.unlinked && (image && self.images || !image && self.files)) {
            return Ok(());
        }
        let folder = self.folder(dir)?;
        let id = self.app.import_attachment_from_path(name.clone(), p.to_string_lossy().to_string())?;
        self.app.add_folder_file(folder, id, name)?;
        *(if image && self.notion { &mut self.kept_images } else { &mut self.kept_files }) += 1;
        Ok(())
    }

    /// Imports what was collected, each item on its own (a failed one counts as skipped).
    fn run(&mut self) {
        let total = (self.pages.len() + self.enex.len() + self.others.len()) as u32;
        let mut done = 0;
        set_progress(self.app, done, total);
        for i in 0..self.pages.len() {
            self.skipped += self.page(i).is_err() as u32;
            done += 1;
            set_progress(self.app, done, total);
        }
        for (p, folder) in std::mem::take(&mut self.enex) {
            self.skipped += self.enex(&p, folder).is_err() as u32;
            done += 1;
            set_progress(self.app, done, total);
        }
        for i in 0..self.others.len() {
            self.skipped += self.keep(i).is_err() as u32;
            done += 1;
            set_progress(self.app, done, total);
        }
    }
}

pub fn import_path(app: &App, src_path: &str, folder_id: Option<String>, choice: HtmlChoice) -> R<ImportSummary> {
    let p = Path::new(src_path);
    let folder = folder_id.filter(|f| !f.is_empty());
    let kind = plan(app, src_path)?.kind;
    // A Notion export folder (dropped on a folder) is read as Notion's, bringing everything.
    let mut job = Job::new(app, folder.clone(), kind == ImportKind::Notion && p.is_dir());
    if p.is_dir() {
        job.html_notes = choice == HtmlChoice::Note || job.notion;
        job.collect(p, None)?;
        job.run();
        let files = job.kept_files + job.kept_images;
        return Ok(ImportSummary { notes: job.notes, files, folders: job.folders, skipped: job.skipped + job.databases, doc_id: String::new() });
    }
    let html_file = kind == ImportKind::Html && choice == HtmlChoice::File;
    match kind {
        ImportKind::Epub | ImportKind::Pptx | ImportKind::Jwpub | ImportKind::Notion => return Err(zip_refusal(p)),
        ImportKind::Unsupported => return Err(QErr::Other(format!("{}: not a file this import reads", p.display()))),
        ImportKind::Enex => {
            let made = job.enex(p, folder)?;
            let doc_id = if made.len() == 1 { made[0].id.clone() } else { String::new() };
            return Ok(ImportSummary { notes: job.notes, skipped: job.skipped, doc_id, ..Default::default() });
        }
        _ if html_file => {
            let name = p.file_name().map(|x| x.to_string_lossy().to_string()).unwrap_or_default();
            let id = app.import_attachment_from_path(name.clone(), src_path.into())?;
            app.add_folder_file(folder, id, name)?;
            return Ok(ImportSummary { files: 1, ..Default::default() });
        }
        _ => {}
    }
    job.add_page(p, folder)?;
    job.page(0)?;
    Ok(ImportSummary { notes: 1, doc_id: job.first_doc, ..Default::default() })
}

pub fn import_notion(app: &App, src_path: &str, folder_id: Option<String>, images: bool, files: bool, unlinked: bool) -> R<NotionSummary> {
    let p = Path::new(src_path);
    if ext_of(p) == "zip" {
        return Err(QErr::Other(format!("{}: a zipped Notion export; this stand-in of the native core has no zip reader (std only): unzip it and import the folder", p.display())));
    }
    let mut job = Job::new(app, folder_id.filter(|f| !f.is_empty()), true);
    (job.images, job.files, job.unlinked) = (images, files, unlinked);
    if p.is_dir() {
        job.collect(p, None)?;
    } else if is_page(p) {
        let target = job.target.clone();
        job.add_page(p, target)?;
    } else {
        return Err(QErr::Other(format!("{}: not a Notion page or export folder", p.display())));
    }
    job.run();
    let root_folder_id = job.dirs.first().and_then(|d| d.2.clone()).unwrap_or_default();
    Ok(NotionSummary {
        root_folder_id,
        main_doc_id: job.first_doc,
        notes: job.notes,
        databases: 0,
        rows: 0,
        folders: job.folders,
        images: job.kept_images,
        files: job.kept_files,
        skipped: job.skipped + job.databases,
    })
}

// ---- the progress of the Notion import, per app handle -------------------------------------------

static PROGRESS: Mutex<Vec<(usize, u32, u32)>> = Mutex::new(Vec::new());

fn set_progress(app: &App, done: u32, total: u32) {
    let key = app as *const App as usize;
    let mut p = PROGRESS.lock().unwrap_or_else(|e| e.into_inner());
    p.retain(|x| x.0 != key);
    p.push((key, done, total));
}

pub fn progress(app: &App) -> NotionProgress {
    let key = app as *const App as usize;
    let p = PROGRESS.lock().unwrap_or_else(|e| e.into_inner());
    p.iter().find(|x| x.0 == key).map(|x| NotionProgress { done: x.1, total: x.2 }).unwrap_or_default()
}

// ---- content -------------------------------------------------------------------------------------

fn attrs(kv: &[(&str, Json)]) -> Json {
    let mut o = Json::obj();
    for (k, v) in kv {
        o.set(k, v.clone());
    }
    o
}

fn node(ty: &str, a: Option<Json>, content: Vec<Json>) -> Json {
    let mut o = attrs(&[("type", ty.into())]);
    if let Some(a) = a {
        o.set("attrs", a);
    }
    if !content.is_empty() {
        o.set("content", Json::Arr(content));
    }
    o
}

fn text(s: &str, marks: &[Json]) -> Json {
    let mut o = attrs(&[("type", "text".into()), ("text", s.into())]);
    if !marks.is_empty() {
        o.set("marks", Json::Arr(marks.to_vec()));
    }
    o
}

fn mark(ty: &str, href: Option<String>) -> Json {
    node(ty, href.map(|h| attrs(&[("href", h.into())])), vec![])
}

fn plain(n: &Json) -> String {
    n.str("text").unwrap_or("").to_string() + &n.items("content").iter().map(plain).collect::<String>()
}

fn doc(blocks: Vec<Json>) -> String {
    if blocks.is_empty() {
        return content::empty_doc();
    }
    node("doc", None, blocks).dump()
}

type Resolve<'r> = dyn FnMut(&str) -> Option<String> + 'r;

/// Markdown (or plain text) in blocks: `#` headings, `- [ ]` tasks, list items and quotes as
/// paragraphs, an image alone on its line as an image, fenced code as code text; the lines of a
/// paragraph are kept apart by line breaks.
fn md_blocks(src: &str, resolve: &mut Resolve) -> Vec<Json> {
    let mut out = vec![];
    let mut para: Vec<Json> = vec![];
    let mut code: Option<Vec<Json>> = None;
    let flush = |para: &mut Vec<Json>, out: &mut Vec<Json>| {
        if !para.is_empty() {
            out.push(node("paragraph", None, std::mem::take(para)));
        }
    };
    for line in src.lines() {
        let t = line.trim();
        if let Some(c) = code.as_mut() {
            if t.starts_with("```") {
                out.push(node("paragraph", None, code.take().unwrap_or_default()));
            } else {
                if !c.is_empty() {
                    c.push(node("hardBreak", None, vec![]));
                }
                if !line.is_empty() {
                    c.push(text(line, &[mark("code", None)]));
                }
            }
            continue;
        }
        let hashes = t.bytes().take_while(|&c| c == b'#').count();
        let item = ["- ", "* ", "+ "].iter().find_map(|m| t.strip_prefix(m));
        let numbered = t.split_once(". ").is_some_and(|(n, _)| !n.is_empty() && n.bytes().all(|c| c.is_ascii_digit()));
        let task = item.and_then(|i| i.strip_prefix("[ ] ").map(|r| (false, r)).or(i.strip_prefix("[x] ").or(i.strip_prefix("[X] ")).map(|r| (true, r))));
        if t.starts_with("```") {
            flush(&mut para, &mut out);
            code = Some(vec![]);
        } else if t.is_empty() || matches!(t, "---" | "***" | "___") {
            flush(&mut para, &mut out);
        } else if (1..=6).contains(&hashes) && t[hashes..].starts_with(' ') {
            flush(&mut para, &mut out);
            out.push(node("heading", Some(attrs(&[("level", (hashes as i64).into())])), md_inline(t[hashes..].trim(), &[], resolve)));
        } else if let Some((checked, rest)) = task {
            flush(&mut para, &mut out);
            out.push(node("taskItem", Some(attrs(&[("checked", checked.into())])), md_inline(rest, &[], resolve)));
        } else if let Some((alt, src)) = t.strip_prefix("![").filter(|_| t.ends_with(')')).and_then(|x| x.split_once("](")) {
            flush(&mut para, &mut out);
            let src = src.trim_end_matches(')');
            // A file of the page's that wasn't imported (its kind left out, or not there) leaves the image out.
            if let Some(src) = resolve(src).or_else(|| src.contains(':').then(|| src.to_string())) {
                out.push(node("image", Some(attrs(&[("src", src.into()), ("alt", alt.into())])), vec![]));
            }
        } else if item.is_some() || numbered {
            flush(&mut para, &mut out);
            let line = item.map_or(t.to_string(), |rest| format!("• {rest}"));
            out.push(node("paragraph", None, md_inline(&line, &[], resolve)));
        } else {
            if !para.is_empty() {
                para.push(node("hardBreak", None, vec![]));
            }
            para.extend(md_inline(t.strip_prefix("> ").unwrap_or(t), &[], resolve));
        }
    }
    if let Some(c) = code {
        out.push(node("paragraph", None, c));
    }
    flush(&mut para, &mut out);
    out
}

/// Markdown's inline marks: `**bold**`, `*italic*`, `~~strike~~`, `` `code` `` and `[links](href)`.
fn md_inline(s: &str, marks: &[Json], resolve: &mut Resolve) -> Vec<Json> {
    let mut out = vec![];
    let mut buf = String::new();
    let mut i = 0;
    while i < s.len() {
        let rest = &s[i..];
        let with = |m: Json| [marks, &[m]].concat();
        let mut found: Option<(usize, Vec<Json>)> = None;
        for (delim, ty) in [("**", "bold"), ("__", "bold"), ("~~", "strike"), ("`", "code"), ("*", "italic")] {
            if let Some(end) = rest.strip_prefix(delim).and_then(|r| r.find(delim)).filter(|&e| e > 0) {
                let inner = &rest[delim.len()..delim.len() + end];
                let kids = if ty == "code" { vec![text(inner, &with(mark("code", None)))] } else { md_inline(inner, &with(mark(ty, None)), resolve) };
                found = Some((2 * delim.len() + end, kids));
                break;
            }
        }
        let link = rest.strip_prefix("![").or(rest.strip_prefix('[')).and_then(|r| {
            let close = r.find("](")?;
            let end = r[close..].find(')')? + close;
            Some((r, close, end))
        });
        if let (None, Some((r, close, end))) = (&found, link) {
            let href = &r[close + 2..end];
            let href = resolve(href).unwrap_or(href.to_string());
            let label = if r[..close].is_empty() { href.clone() } else { r[..close].to_string() };
            found = Some((rest.len() - r.len() + end + 1, md_inline(&label, &with(mark("link", Some(href))), resolve)));
        }
        match found {
            Some((len, kids)) => {
                if !buf.is_empty() {
                    out.push(text(&std::mem::take(&mut buf), marks));
                }
                out.extend(kids);
                i += len;
            }
            None => {
                let c = rest.chars().next().unwrap_or(' ');
                buf.push(c);
                i += c.len_utf8();
            }
        }
    }
    if !buf.is_empty() {
        out.push(text(&buf, marks));
    }
    out
}

/// HTML (and Evernote's en-note) in blocks: block elements end a block, `h1`-`h6` make headings,
/// a checkbox (`input`, `en-todo`) a task, `img` an image; `a`, `b`/`strong`, `i`/`em`, `code`
/// and `s` give marks; scripts, styles and the head are left out.
fn html_blocks(src: &str, resolve: &mut Resolve) -> Vec<Json> {
    let mut out = vec![];
    let mut cur: Vec<Json> = vec![];
    let mut kind: Json = node("paragraph", None, vec![]);
    let mut marks: Vec<Json> = vec![];
    let mut skip: Option<String> = None;
    let mut pre = false;
    // A block ends: kept if it holds text (a task even empty), its last text trimmed.
    let flush = |cur: &mut Vec<Json>, kind: &mut Json, out: &mut Vec<Json>| {
        let mut b = std::mem::replace(kind, node("paragraph", None, vec![]));
        let mut kids = std::mem::take(cur);
        if let Some(t) = kids.last_mut().filter(|t| t.str("type") == Some("text")) {
            let s = t.s("text").trim_end().to_string();
            t.set("text", s.into());
        }
        kids.retain(|k| k.str("type") != Some("text") || !k.s("text").is_empty());
        if kids.iter().any(|k| k.str("type") == Some("text")) || b.str("type") == Some("taskItem") {
            b.set("content", Json::Arr(kids));
            out.push(b);
        }
    };
    let mut i = 0;
    while i < src.len() {
        let rest = &src[i..];
        if rest.starts_with("<!--") {
            i += rest.find("-->").map_or(rest.len(), |e| e + 3);
            continue;
        }
        if let (true, Some(end)) = (rest.starts_with('<'), rest.find('>')) {
            let tag = &rest[1..end];
            i += end + 1;
            let closing = tag.starts_with('/');
            let name: String = tag.trim_start_matches('/').chars().take_while(|c| c.is_ascii_alphanumeric() || *c == '-').collect::<String>().to_lowercase();
            if let Some(s) = &skip {
                if closing && *s == name {
                    skip = None;
                }
                continue;
            }
            match name.as_str() {
                "script" | "style" | "head" | "title" if !closing => skip = Some(name),
                "br" => cur.push(node("hardBreak", None, vec![])),
                "h1" | "h2" | "h3" | "h4" | "h5" | "h6" => {
                    flush(&mut cur, &mut kind, &mut out);
                    if !closing {
                        kind = node("heading", Some(attrs(&[("level", ((name.as_bytes()[1] - b'0') as i64).into())])), vec![]);
                    }
                }
                "p" | "div" | "li" | "tr" | "blockquote" | "pre" | "ul" | "ol" | "table" | "en-note" | "body" | "section" | "article" | "hr" => {
                    flush(&mut cur, &mut kind, &mut out);
                    pre = name == "pre" && !closing;
                }
                "input" | "en-todo" if name == "en-todo" || attr(tag, "type").as_deref() == Some("checkbox") => {
                    let checked = attr(tag, "checked").is_some_and(|v| v != "false");
                    kind = node("taskItem", Some(attrs(&[("checked", checked.into())])), vec![]);
                }
                "img" => {
                    flush(&mut cur, &mut kind, &mut out);
                    let src = attr(tag, "src").unwrap_or_default();
                    // As in md_blocks: an image not imported is left out; an address (`https:`, `data:`) stays.
                    if let Some(src) = resolve(&src).or_else(|| src.contains(':').then(|| src.clone())) {
                        out.push(node("image", Some(attrs(&[("src", src.into()), ("alt", attr(tag, "alt").unwrap_or_default().into())])), vec![]));
                    }
                }
                "a" | "b" | "strong" | "i" | "em" | "code" | "s" | "strike" | "del" => {
                    let ty = match name.as_str() {
                        "a" => "link",
                        "b" | "strong" => "bold",
                        "i" | "em" => "italic",
                        "code" => "code",
                        _ => "strike",
                    };
                    if closing {
                        if let Some(at) = marks.iter().rposition(|m| m.str("type") == Some(ty)) {
                            marks.remove(at);
                        }
                    } else if ty != "link" {
                        marks.push(mark(ty, None));
                    } else if let Some(h) = attr(tag, "href") {
                        marks.push(mark("link", Some(resolve(&h).unwrap_or(h))));
                    }
                }
                _ => {}
            }
            continue;
        }
        let first = rest.chars().next().map_or(1, char::len_utf8);
        let end = rest[first..].find('<').map_or(rest.len(), |e| e + first);
        i += end;
        if skip.is_some() {
            continue;
        }
        let raw = decode_entities(&rest[..end]);
        let mut t = String::new();
        for c in raw.chars() {
            match c.is_whitespace() && !pre {
                true if t.ends_with(' ') || t.is_empty() && cur.is_empty() => {}
                true => t.push(' '),
                false => t.push(c),
            }
        }
        for (n, line) in t.split('\n').enumerate() {
            if n > 0 {
                cur.push(node("hardBreak", None, vec![]));
            }
            if !line.is_empty() {
                cur.push(text(line, &marks));
            }
        }
    }
    flush(&mut cur, &mut kind, &mut out);
    out
}

/// An attribute's value in a tag's source (quoted or bare); a bare attribute is "".
fn attr(tag: &str, name: &str) -> Option<String> {
    let lower = tag.to_ascii_lowercase();
    let at = lower.match_indices(name).map(|(i, _)| i).find(|&i| {
        lower[..i].ends_with(char::is_whitespace) && !lower[i + name.len()..].starts_with(|c: char| c.is_ascii_alphanumeric() || c == '-')
    })?;
    let rest = tag[at + name.len()..].trim_start();
    let Some(v) = rest.strip_prefix('=') else { return Some(String::new()) };
    let v = v.trim_start();
    let val = match v.chars().next() {
        Some(q @ ('"' | '\'')) => v[1..].split(q).next().unwrap_or(""),
        _ => v.split(|c: char| c.is_whitespace() || c == '/').next().unwrap_or(""),
    };
    Some(decode_entities(val))
}

fn decode_entities(s: &str) -> String {
    let mut out = String::new();
    let mut rest = s;
    while let Some(at) = rest.find('&') {
        out.push_str(&rest[..at]);
        rest = &rest[at..];
        let end = rest.find(';').filter(|&e| e <= 10);
        let ent = end.map(|e| &rest[1..e]).unwrap_or("");
        let c = match ent {
            "amp" => Some('&'),
            "lt" => Some('<'),
            "gt" => Some('>'),
            "quot" => Some('"'),
            "apos" => Some('\''),
            "nbsp" => Some(' '),
            _ => ent.strip_prefix("#x").or(ent.strip_prefix("#X")).map(|h| u32::from_str_radix(h, 16)).or(ent.strip_prefix('#').map(|d| d.parse::<u32>()))
                .and_then(|n| n.ok()).and_then(char::from_u32),
        };
        match (c, end) {
            (Some(c), Some(e)) => {
                out.push(c);
                rest = &rest[e + 1..];
            }
            _ => {
                out.push('&');
                rest = &rest[1..];
            }
        }
    }
    out + rest
}

fn percent_decode(s: &str) -> String {
    let b = s.as_bytes();
    let mut out = vec![];
    let mut i = 0;
    while i < b.len() {
        let hex = s.get(i + 1..i + 3).and_then(|h| u8::from_str_radix(h, 16).ok());
        match (b[i], hex) {
            (b'%', Some(x)) => {
                out.push(x);
                i += 3;
            }
            (c, _) => {
                out.push(c);
                i += 1;
            }
        }
    }
    String::from_utf8_lossy(&out).to_string()
}

/// The text between each `open` and the `close` after it.
fn between_all<'s>(s: &'s str, open: &str, close: &str) -> Vec<&'s str> {
    let mut out = vec![];
    let mut rest = s;
    while let Some(a) = rest.find(open) {
        let from = &rest[a + open.len()..];
        let Some(b) = from.find(close) else { break };
        out.push(&from[..b]);
        rest = &from[b + close.len()..];
    }
    out
}

fn base64_decode(s: &str) -> Vec<u8> {
    let val = |c: u8| match c {
        b'A'..=b'Z' => Some(c - b'A'),
        b'a'..=b'z' => Some(c - b'a' + 26),
        b'0'..=b'9' => Some(c - b'0' + 52),
        b'+' => Some(62),
        b'/' => Some(63),
        _ => None,
    };
    let (mut out, mut acc, mut bits) = (vec![], 0u32, 0);
    for v in s.bytes().take_while(|&c| c != b'=').filter_map(val) {
        acc = (acc << 6) | v as u32;
        bits += 6;
        if bits >= 8 {
            bits -= 8;
            out.push((acc >> bits) as u8);
        }
    }
    out
}
