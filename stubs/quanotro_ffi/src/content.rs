//! Reading note content: the ProseMirror-style JSON the editor page saves and the C# side builds
//! (README "Note content format"). Tags are `#word` in text, tasks are `taskItem` nodes, links to
//! notes are `quanotro://note/<id>` hrefs and attachments are `vault*` nodes or
//! `quanotro-asset://` / `quanotro-audio://` references.

use crate::json::Json;

#[derive(Debug, Clone, Default)]
pub struct Task {
    pub key: String,
    pub text: String,
    pub checked: bool,
    pub depth: i64,
    pub ord: i64,
}

#[derive(Debug, Clone, Default)]
pub struct Derived {
    pub text: String,
    pub tags: Vec<String>,
    pub tasks: Vec<Task>,
    pub links: Vec<String>,
    pub attachments: Vec<String>,
}

pub const NOTE_HREF: &str = "quanotro://note/";

pub fn empty_doc() -> String {
    r#"{"type":"doc","content":[{"type":"paragraph"}]}"#.to_string()
}

pub fn parse(content: &str) -> Json {
    Json::parse(content).unwrap_or_else(|_| {
        // Not JSON: a plain text body counts as one paragraph.
        let mut p = Json::obj();
        p.set("type", "paragraph".into());
        let mut t = Json::obj();
        t.set("type", "text".into());
        t.set("text", content.into());
        p.set("content", Json::Arr(vec![t]));
        let mut d = Json::obj();
        d.set("type", "doc".into());
        d.set("content", Json::Arr(vec![p]));
        d
    })
}

pub fn analyze(content: &str) -> Derived {
    let root = parse(content);
    let mut d = Derived::default();
    let mut counter = 0i64;
    walk(&root, &mut d, 0, &mut counter);
    let text = d.text.clone();
    for tag in tags_in(&text) {
        if !d.tags.iter().any(|t| t.eq_ignore_ascii_case(&tag)) {
            d.tags.push(tag);
        }
    }
    d.links.dedup();
    d
}

fn is_block(t: &str) -> bool {
    !matches!(t, "text" | "hardBreak" | "mention" | "emoji")
}

fn walk(n: &Json, d: &mut Derived, task_depth: i64, counter: &mut i64) {
    let ty = n.str("type").unwrap_or("");
    if let Some(attrs) = n.get("attrs") {
        if ty.starts_with("vault") {
            if let Some(id) = attrs.str("id") {
                push_unique(&mut d.attachments, id);
            }
        }
        for k in ["href", "src", "url"] {
            if let Some(v) = attrs.str(k) {
                reference(v, d);
            }
        }
    }
    for m in n.items("marks") {
        if let Some(h) = m.get("attrs").and_then(|a| a.str("href")) {
            reference(h, d);
        }
    }
    match ty {
        "text" => d.text.push_str(n.str("text").unwrap_or("")),
        "hardBreak" => d.text.push('\n'),
        _ => {}
    }
    if ty == "taskItem" {
        *counter += 1;
        let attrs = n.get("attrs");
        let key = attrs
            .and_then(|a| a.str("id"))
            .filter(|s| !s.is_empty())
            .map(|s| s.to_string())
            .unwrap_or_else(|| format!("t{}", *counter));
        d.tasks.push(Task {
            key,
            text: task_text(n),
            checked: attrs.map(|a| a.b("checked")).unwrap_or(false),
            depth: task_depth,
            ord: 0,
        });
    }
    let kids = n.items("content");
    let mut ord = 0;
    for k in kids {
        if k.str("type") == Some("taskItem") {
            ord += 1;
        }
        let before = d.tasks.len();
        walk(k, d, if ty == "taskItem" { task_depth + 1 } else { task_depth }, counter);
        if k.str("type") == Some("taskItem") && d.tasks.len() > before {
            d.tasks[before].ord = ord;
        }
    }
    if is_block(ty) && !d.text.ends_with('\n') && !d.text.is_empty() {
        d.text.push('\n');
    }
}

fn push_unique(v: &mut Vec<String>, s: &str) {
    if !s.is_empty() && !v.iter().any(|x| x == s) {
        v.push(s.to_string());
    }
}

fn reference(v: &str, d: &mut Derived) {
    let cut = |s: &str| s.split(['?', '#', '/']).next().unwrap_or("").to_string();
    if let Some(rest) = v.strip_prefix(NOTE_HREF) {
        push_unique(&mut d.links, &cut(rest));
    } else if let Some(rest) = v.strip_prefix("quanotro-asset://").or_else(|| v.strip_prefix("quanotro-audio://")) {
        push_unique(&mut d.attachments, &cut(rest));
    }
}

/// The task's own text: its inline content and its paragraphs, not nested task lists.
fn task_text(n: &Json) -> String {
    let mut s = String::new();
    for k in n.items("content") {
        match k.str("type") {
            Some("text") => s.push_str(k.str("text").unwrap_or("")),
            Some("taskList") | Some("taskItem") | Some("bulletList") | Some("orderedList") => {}
            _ => {
                let mut d = Derived::default();
                let mut c = 0;
                walk(k, &mut d, 0, &mut c);
                if !s.is_empty() && !d.text.trim().is_empty() {
                    s.push(' ');
                }
                s.push_str(d.text.trim());
            }
        }
    }
    s.trim().to_string()
}

/// `#word` tags: letters, digits, `_`, `-`, `/`, after the start or a non-word character.
pub fn tags_in(text: &str) -> Vec<String> {
    let mut out = Vec::new();
    let chars: Vec<char> = text.chars().collect();
    let word = |c: char| c.is_alphanumeric() || c == '_' || c == '-' || c == '/';
    let mut i = 0;
    while i < chars.len() {
        if chars[i] == '#' && (i == 0 || !(chars[i - 1].is_alphanumeric() || chars[i - 1] == '&' || chars[i - 1] == '#')) {
            let mut j = i + 1;
            while j < chars.len() && word(chars[j]) {
                j += 1;
            }
            let tag: String = chars[i + 1..j].iter().collect();
            let tag = tag.trim_end_matches(['-', '/']).to_string();
            if !tag.is_empty() && tag.chars().any(|c| !c.is_ascii_digit()) {
                out.push(tag);
            }
            i = j;
        } else {
            i += 1;
        }
    }
    out
}

/// Sets the `checked` attribute of the task with this key, if its text is still `expected`.
pub fn set_task_checked(content: &str, key: &str, expected: &str, checked: bool) -> Option<String> {
    let mut root = parse(content);
    let mut counter = 0i64;
    if set_in(&mut root, key, expected, checked, &mut counter) {
        Some(root.dump())
    } else {
        None
    }
}

fn set_in(n: &mut Json, key: &str, expected: &str, checked: bool, counter: &mut i64) -> bool {
    if n.str("type") == Some("taskItem") {
        *counter += 1;
        let own = n.get("attrs").and_then(|a| a.str("id")).filter(|s| !s.is_empty()).map(|s| s.to_string());
        let k = own.unwrap_or_else(|| format!("t{}", *counter));
        if k == key {
            if task_text(n).trim() != expected.trim() {
                return false;
            }
            let mut attrs = n.get("attrs").cloned().unwrap_or_else(Json::obj);
            attrs.set("checked", Json::Bool(checked));
            n.set("attrs", attrs);
            return true;
        }
    }
    if let Json::Obj(fields) = n {
        if let Some((_, Json::Arr(kids))) = fields.iter_mut().find(|(k, _)| k == "content") {
            for k in kids.iter_mut() {
                if set_in(k, key, expected, checked, counter) {
                    return true;
                }
            }
        }
    }
    false
}

/// Appends block nodes (a JSON array, or one node) to the end of a note's content.
pub fn append_nodes(content: &str, nodes_json: &str) -> Result<String, String> {
    let nodes = Json::parse(nodes_json)?;
    let mut root = parse(content);
    let mut list = root.items("content").to_vec();
    match nodes {
        Json::Arr(a) => list.extend(a),
        o @ Json::Obj(_) => list.push(o),
        _ => return Err("expected a node or an array of nodes".into()),
    }
    root.set("content", Json::Arr(list));
    if root.get("type").is_none() {
        root.set("type", "doc".into());
    }
    Ok(root.dump())
}

/// A short excerpt of the text around the first match of `q` (lowercase).
pub fn snippet(text: &str, q: &str) -> String {
    let lower = text.to_lowercase();
    let flat: String = text.chars().map(|c| if c == '\n' { ' ' } else { c }).collect();
    let at = if q.is_empty() { None } else { lower.find(q) };
    let chars: Vec<char> = flat.chars().collect();
    let start = at.map(|b| lower[..b].chars().count()).unwrap_or(0).saturating_sub(40);
    let s: String = chars.iter().skip(start).take(160).collect();
    s.trim().to_string()
}
