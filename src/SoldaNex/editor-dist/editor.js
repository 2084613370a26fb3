/*
 * The panel page: plain DOM, no framework, no network. It speaks the message protocol of
 * PanelHost (PanelHost.Messages.cs OnMessage and the handlers it hands on to) and of
 * SpreadsheetConverter over window.chrome.webview. The route comes from location.hash:
 * none (the note editor), #graph, #dashboard, #database:<id>, #sheet-convert.
 *
 * A note is the JSON the README's "Note content format" names: {"type":"doc","content":[...]}.
 * A spreadsheet is {"sheets":[{"id":..,"name":..,"rows":[["cell",..],..]}]}, cells as strings.
 */
'use strict';

// ── transport ─────────────────────────────────────────────────────────────

const webview = window.chrome && window.chrome.webview;
const post = msg => { if (webview) webview.postMessage(JSON.stringify(msg)); };

// The page's own requests wait here by requestId for a reply of the named type. Host requests
// carry their own requestIds, which may repeat these numbers, so a reply matches on both.
let nextRequest = 1;
const waiting = new Map();
function request(msg, replyType, done) {
  const requestId = nextRequest++;
  waiting.set(requestId, { replyType, done });
  post(Object.assign({}, msg, { requestId }));
}

const handlers = {};
let strings = {};
const t = (key, fallback) => (typeof strings[key] === 'string' && strings[key]) || fallback;
const $ = id => document.getElementById(id);

function el(tag, props, ...kids) {
  const e = document.createElement(tag);
  Object.assign(e, props || {});
  e.append(...kids);
  return e;
}

let noticeTimer = 0;
function notice(text) {
  const n = $('notice');
  n.textContent = text;
  n.hidden = false;
  clearTimeout(noticeTimer);
  noticeTimer = setTimeout(() => { n.hidden = true; }, 4000);
}

handlers.setTheme = m => {
  let style = $('theme');
  if (!style) document.head.append(style = el('style', { id: 'theme' }));
  style.textContent = m.css || '';
};

handlers.setLocale = m => {
  strings = m.strings || {};
  if (m.lang) document.documentElement.lang = m.lang;
  for (const e of document.querySelectorAll('[data-t]')) {
    if (e.dataset.fallback === undefined) e.dataset.fallback = e.textContent;
    e.textContent = t(e.dataset.t, e.dataset.fallback);
  }
  for (const e of document.querySelectorAll('[data-tp]')) {
    if (e.dataset.fallback === undefined) e.dataset.fallback = e.placeholder;
    e.placeholder = t(e.dataset.tp, e.dataset.fallback);
  }
};

if (webview) webview.addEventListener('message', e => {
  let m = e.data;
  if (typeof m === 'string') { try { m = JSON.parse(m); } catch { return; } }
  if (!m || typeof m.type !== 'string') return;
  const w = waiting.get(m.requestId);
  if (w && w.replyType === m.type) {
    waiting.delete(m.requestId);
    w.done(m);
    return;
  }
  if (handlers[m.type]) handlers[m.type](m);
});

// A file dropped outside an editable spot would navigate the view away.
document.addEventListener('dragover', e => e.preventDefault());
document.addEventListener('drop', e => { if (e.dataTransfer.types.includes('Files')) e.preventDefault(); });

// ── the note editor (no hash) ─────────────────────────────────────────────

const editorState = { docId: null, rev: 0, editable: true, dirty: false, timer: 0, titleDirty: false, titleTimer: 0, sheet: null, subnotes: true, subnoteSupport: false };
const body = $('body'), title = $('title');

const MARK_TAGS = { link: 'a', bold: 'strong', italic: 'em', code: 'code', strike: 's' };
const TAG_MARKS = { A: 'link', B: 'bold', STRONG: 'bold', I: 'italic', EM: 'italic', CODE: 'code', S: 'strike', STRIKE: 'strike' };

function plainText(n) {
  return n.type === 'text' ? n.text || '' : (n.content || []).map(plainText).join('');
}

// A node the page shows but does not edit keeps its JSON, so it is saved back unchanged.
function atom(node, tag, ...kids) {
  const e = el(tag, { contentEditable: 'false' }, ...kids);
  e.classList.add('atom');
  e.dataset.json = JSON.stringify(node);
  return e;
}

function blockToDom(n) {
  const a = n.attrs || {};
  let d;
  switch (n.type) {
    case 'paragraph': d = el('p'); break;
    case 'heading': d = el('h' + Math.min(6, Math.max(1, a.level | 0 || 1))); break;
    case 'taskItem': d = el('p', { className: 'task' }); d.dataset.checked = a.checked ? 'true' : 'false'; break;
    case 'callout': d = el('aside', { className: 'callout' }); break;
    case 'caption': d = el('p', { className: 'caption' }); break;
    case 'codeBlock': d = el('pre'); break;
    case 'blockquote': {
      const flat = flatInline(n.content);
      if (!flat) return atom(n, 'div', el('span', { className: 'raw' }, plainText(n) || n.type));
      d = el('blockquote');
      n = { content: flat };
      break;
    }
    case 'bulletList': case 'orderedList': {
      const items = (n.content || []).map(li => li.type === 'listItem' ? flatInline(li.content) : null);
      if (items.some(i => !i)) return atom(n, 'div', el('span', { className: 'raw' }, plainText(n) || n.type));
      d = el(n.type === 'bulletList' ? 'ul' : 'ol');
      for (const inline of items) d.append(retag(blockToDom({ type: 'paragraph', content: inline }), 'li'));
      n = {};
      break;
    }
    case 'image': return withTools(atom(n, 'div', el('img', { src: a.src || '', alt: a.alt || '' })), assetIdOf(a.src), a.alt);
    case 'spreadsheetBlock': case 'databaseBlock': return embedBlock(n);
    case 'vaultFile': {
      const link = el('a', {}, '📎 ' + (a.name || a.id || ''));
      link.setAttribute('href', 'quanotro-asset://' + (a.id || ''));
      const d2 = atom(n, 'div', link);
      d2.classList.add('file');
      if (/\.(png|jpe?g|gif|webp|bmp|svg)$/i.test(a.name || '')) d2.append(el('br'), el('img', { src: 'quanotro-asset://' + a.id }));
      if (editorState.transcribe && AUDIO.test(a.name || '')) d2.append(' ', transcribeBar(a.id));
      return withTools(d2, a.id, a.name);
    }
    default: return atom(n, 'div', el('span', { className: 'raw' }, plainText(n) || n.type));
  }
  const rest = Object.assign({}, a);
  delete rest.level; delete rest.checked;
  if (Object.keys(rest).length) d.dataset.attrs = JSON.stringify(rest);
  if (rest.textAlign) d.style.textAlign = rest.textAlign;
  for (const c of n.content || []) inlineToDom(c, d);
  if (!d.firstChild) d.append(el('br'));
  return d;
}

function inlineToDom(n, parent) {
  if (n.type === 'text') {
    let node = document.createTextNode(n.text || '');
    for (const m of (n.marks || []).slice().reverse()) {
      const w = el(MARK_TAGS[m.type] || 'span');
      w.dataset.mark = JSON.stringify(m);
      if (m.type === 'link') w.setAttribute('href', (m.attrs && m.attrs.href) || '');
      w.append(node);
      node = w;
    }
    parent.append(node);
  } else if (n.type === 'hardBreak') {
    parent.append(el('br'));
  } else {
    const s = atom(n, 'span', plainText(n) || n.type);
    s.classList.add('raw');
    parent.append(s);
  }
}

function renderDoc(doc) {
  const blocks = (doc && Array.isArray(doc.content) ? doc.content : []).map(blockToDom);
  body.replaceChildren(...blocks);
  if (!body.firstChild) body.append(el('p', {}, el('br')));
}

function markOf(e) {
  if (e.dataset.mark) {
    const m = JSON.parse(e.dataset.mark);
    if (m.type === 'link') m.attrs = Object.assign({}, m.attrs, { href: e.getAttribute('href') || '' });
    return m;
  }
  const type = TAG_MARKS[e.tagName];
  if (!type) return null;
  return type === 'link' ? { type, attrs: { href: e.getAttribute('href') || '' } } : { type };
}

function inlineFromDom(node, marks, out) {
  if (node.nodeType === Node.TEXT_NODE) {
    // A line break typed into pre-wrap text arrives as "\n"; it is saved as a hardBreak.
    node.data.replace(/\u00a0/g, ' ').split('\n').forEach((text, i) => {
      if (i) out.push({ type: 'hardBreak' });
      if (!text) return;
      const last = out[out.length - 1];
      if (last && last.type === 'text' && JSON.stringify(last.marks || []) === JSON.stringify(marks)) last.text += text;
      else out.push(marks.length ? { type: 'text', text, marks } : { type: 'text', text });
    });
    return;
  }
  if (node.nodeType !== Node.ELEMENT_NODE) return;
  if (node.dataset.json) { out.push(JSON.parse(node.dataset.json)); return; }
  if (node.tagName === 'BR') { out.push({ type: 'hardBreak' }); return; }
  if (isBlock(node) && out.length && out[out.length - 1].type !== 'hardBreak') out.push({ type: 'hardBreak' });
  const m = markOf(node);
  const inner = m ? marks.concat([m]) : marks;
  for (const c of node.childNodes) inlineFromDom(c, inner, out);
}

// The block nodes the editor shortcuts make, by the element that shows each (README "Note content format").
const BLOCK_TAGS = { ASIDE: 'callout', BLOCKQUOTE: 'blockquote', PRE: 'codeBlock', UL: 'bulletList', OL: 'orderedList' };

// The inline content of paragraphs, one line each, or null when another kind of block is among them.
function flatInline(blocks) {
  const out = [];
  for (const [i, b] of (blocks || []).entries()) {
    if (b.type !== 'paragraph') return null;
    if (i) out.push({ type: 'hardBreak' });
    out.push(...(b.content || []));
  }
  return out;
}

const isBlock = n => n.nodeType === Node.ELEMENT_NODE && /^(P|DIV|H[1-6]|UL|OL|LI|BLOCKQUOTE|PRE|ASIDE)$/.test(n.tagName);

function blockFromDom(e) {
  if (e.dataset.json) return JSON.parse(e.dataset.json);
  const attrs = e.dataset.attrs ? JSON.parse(e.dataset.attrs) : {};
  delete attrs.textAlign;
  if (e.style.textAlign) attrs.textAlign = e.style.textAlign;
  let node;
  const type = BLOCK_TAGS[e.tagName] || (e.classList.contains('caption') ? 'caption' : 'paragraph');
  if (/^H[1-6]$/.test(e.tagName)) node = { type: 'heading', attrs: Object.assign(attrs, { level: +e.tagName[1] }) };
  else if (e.classList.contains('task')) node = { type: 'taskItem', attrs: Object.assign(attrs, { checked: e.dataset.checked === 'true' }) };
  else node = Object.keys(attrs).length ? { type, attrs } : { type };
  if (type === 'bulletList' || type === 'orderedList') {
    node.content = [...e.children].map(li => ({ type: 'listItem', content: [blockFromDom(li)] }));
    return node;
  }
  const content = [];
  for (const c of e.childNodes) inlineFromDom(c, [], content);
  // The browser keeps a <br> at the end of a block so it has a line to show.
  if (content.length && content[content.length - 1].type === 'hardBreak') content.pop();
  if (type === 'codeBlock') {
    const text = content.map(c => c.type === 'text' ? c.text : c.type === 'hardBreak' ? '\n' : plainText(c)).join('');
    if (text) node.content = [{ type: 'text', text }];
  } else if (type === 'blockquote') node.content = [content.length ? { type: 'paragraph', content } : { type: 'paragraph' }];
  else if (content.length) node.content = content;
  return node;
}

function domToDoc() {
  const content = [];
  let loose = null;
  for (const c of body.childNodes) {
    if (isBlock(c)) { loose = null; content.push(blockFromDom(c)); continue; }
    // Inline nodes straight under the body make one paragraph per run.
    const bits = [];
    inlineFromDom(c, [], bits);
    if (!bits.length) continue;
    if (!loose) content.push(loose = { type: 'paragraph', content: [] });
    loose.content.push(...bits);
  }
  return { type: 'doc', content };
}

function sendDoc() {
  clearTimeout(editorState.timer);
  if (!editorState.dirty || !editorState.docId) return;
  editorState.dirty = false;
  const content = domToDoc();
  post({ type: 'docChanged', docId: editorState.docId, rev: editorState.rev, content });
  showTags(content, true);
}

function sendTitle() {
  clearTimeout(editorState.titleTimer);
  if (!editorState.titleDirty || !editorState.docId) return;
  editorState.titleDirty = false;
  post({ type: 'titleChanged', docId: editorState.docId, title: title.value });
}

function changed() {
  if (!editorState.docId || editorState.sheet) return;
  editorState.dirty = true;
  clearTimeout(editorState.timer);
  editorState.timer = setTimeout(sendDoc, 400);
}

function flushAll() {
  sendTitle();
  sendDoc();
  if (editorState.sheet && editorState.sheet.dirty) saveSheet();
}

function currentBlock() {
  const sel = getSelection();
  if (sel.anchorNode === body) return body.childNodes[sel.anchorOffset - 1] || null;
  let n = sel.rangeCount ? sel.anchorNode : null;
  while (n && n.parentNode !== body) n = n.parentNode;
  return n && n.nodeType === Node.ELEMENT_NODE ? n : null;
}

function caretAt(node, offset) {
  const r = document.createRange();
  r.setStart(node, offset);
  r.collapse(true);
  getSelection().removeAllRanges();
  getSelection().addRange(r);
}

function setTask(b, on, checked) {
  b.classList.toggle('task', on);
  if (on) b.dataset.checked = checked ? 'true' : 'false';
  else delete b.dataset.checked;
}

// Structure fixes wait while an IME composes (Korean input does), so they never cut into it.
function tidyBlock() {
  const sel = getSelection();
  // Text typed straight into the body gets its own paragraph.
  if (sel.anchorNode && sel.anchorNode.parentNode === body && sel.anchorNode.nodeType === Node.TEXT_NODE)
    document.execCommand('formatBlock', false, 'p');
  // "[ ] " or "[x] " at the start of a paragraph makes it a task.
  const b = currentBlock();
  if (b && b.tagName === 'P' && !b.classList.contains('task')) {
    const walker = document.createTreeWalker(b, NodeFilter.SHOW_TEXT);
    const first = walker.nextNode();
    const m = first && /^\[( |x)\][ \u00a0]/i.exec(first.data);
    if (m) { first.deleteData(0, 4); setTask(b, true, m[1] !== ' '); }
  }
}
body.addEventListener('input', e => { if (!e.isComposing) tidyBlock(); changed(); });
body.addEventListener('compositionend', () => { tidyBlock(); changed(); });

body.addEventListener('keydown', e => {
  if (e.key !== 'Enter' || e.shiftKey || e.isComposing) return;
  const b = currentBlock();
  if (!b || !b.classList.contains('task')) return;
  e.preventDefault();
  // Enter on an empty task ends the list; otherwise the rest of the line becomes a new task.
  if (!b.textContent.trim()) { setTask(b, false); changed(); return; }
  const r = getSelection().getRangeAt(0);
  r.deleteContents();
  r.setEndAfter(b.lastChild);
  const next = el('p', { className: 'task' }, r.extractContents());
  next.dataset.checked = 'false';
  if (!next.textContent) next.replaceChildren(el('br'));
  if (!b.textContent) b.replaceChildren(el('br'));
  b.after(next);
  caretAt(next, 0);
  changed();
});

body.addEventListener('paste', e => {
  e.preventDefault();
  if (pasteSpecial(e.clipboardData)) return;
  document.execCommand('insertText', false, e.clipboardData.getData('text/plain'));
});

function follow(href) {
  const note = /^quanotro:\/\/note\/([^?#]+)/.exec(href);
  if (note) post({ type: 'openNoteLink', docId: decodeURIComponent(note[1]) });
  else if (/^(https?:|mailto:|quanotro-asset:)/i.test(href)) post({ type: 'openExternalLink', url: href });
}

body.addEventListener('click', e => {
  const task = e.target.closest('.task');
  if (task && task.parentNode === body && e.clientX - task.getBoundingClientRect().left < parseFloat(getComputedStyle(task).paddingLeft)) {
    e.preventDefault();
    if (editorState.editable) { setTask(task, true, task.dataset.checked !== 'true'); changed(); }
    return;
  }
  const a = e.target.closest('a');
  if (a) { e.preventDefault(); follow(a.getAttribute('href') || ''); }
});
body.addEventListener('auxclick', e => { if (e.target.closest('a')) e.preventDefault(); });

// Find in the note (the window's Ctrl+F sends findInNote): Enter goes to the next match,
// Shift+Enter to the previous, Escape closes the bar. The host hears whether it is open.
const findBox = $('find');
let findAt = -1;
function findStep(back) {
  const q = findBox.value.toLowerCase(), hits = [];
  const walk = document.createTreeWalker(body, NodeFilter.SHOW_TEXT);
  for (let n; q && (n = walk.nextNode());)
    for (let i = n.data.toLowerCase().indexOf(q); i >= 0; i = n.data.toLowerCase().indexOf(q, i + 1)) hits.push([n, i]);
  findBox.classList.toggle('miss', !!q && !hits.length);
  if (!hits.length) { if (window.CSS && CSS.highlights) CSS.highlights.delete('find'); return; }
  findAt = ((back ? findAt - 1 : findAt + 1) + hits.length) % hits.length;
  const [n, i] = hits[findAt], r = document.createRange();
  r.setStart(n, i);
  r.setEnd(n, Math.min(n.length, i + q.length));
  if (window.CSS && CSS.highlights) CSS.highlights.set('find', new Highlight(r));
  n.parentElement.scrollIntoView({ block: 'center' });
}
function findClose() {
  $('findbar').hidden = true;
  if (window.CSS && CSS.highlights) CSS.highlights.delete('find');
  post({ type: 'findBarOpen', open: false });
  body.focus();
}
// The editor shortcuts findNext / findPrev, as the host's setShortcuts overrides name them.
let shortcutOverrides = {};
const FIND_KEYS = { findNext: 'Mod-G', findPrev: 'Mod-Shift-G' };
document.addEventListener('keydown', e => {
  const combo = comboOf(e);
  const back = combo === (shortcutOverrides.findPrev || FIND_KEYS.findPrev);
  if (!findBox.value || !(back || combo === (shortcutOverrides.findNext || FIND_KEYS.findNext))) return;
  e.preventDefault();
  findStep(back);
});
findBox.addEventListener('input', () => { findAt = -1; findStep(false); });
findBox.addEventListener('keydown', e => {
  if (e.key === 'Enter') { e.preventDefault(); findStep(e.shiftKey); }
  else if (e.key === 'Escape') { e.preventDefault(); findClose(); }
});

title.addEventListener('input', () => {
  editorState.titleDirty = true;
  clearTimeout(editorState.titleTimer);
  editorState.titleTimer = setTimeout(sendTitle, 400);
});
title.addEventListener('keydown', e => {
  if (e.key === 'Enter') { e.preventDefault(); sendTitle(); body.focus(); }
});

// A daily note's date button: the host opens its date picker under the button's rect.
$('daily-date').addEventListener('click', e => {
  const r = e.currentTarget.getBoundingClientRect();
  post({ type: 'pickDailyDate', docId: editorState.docId, x: r.left, y: r.top, width: r.width, height: r.height });
});

// Links: a note title is looked up with searchDocuments; a URL is linked as it is.
function addLink() {
  const sel = getSelection();
  if (!sel.rangeCount || !body.contains(sel.anchorNode)) return notice(t('editor.link_place', '먼저 노트에 커서를 두세요.'));
  const range = sel.getRangeAt(0).cloneRange();
  const query = prompt(t('editor.link_prompt', '노트 제목 또는 URL'));
  if (!query) return;
  const apply = (href, text) => {
    body.focus();
    getSelection().removeAllRanges();
    getSelection().addRange(range);
    if (!range.collapsed) document.execCommand('createLink', false, href);
    else {
      const a = el('a', {}, text);
      a.setAttribute('href', href);
      range.insertNode(a);
      caretAt(a.parentNode, Array.prototype.indexOf.call(a.parentNode.childNodes, a) + 1);
    }
    changed();
    loadNoteCards();
  };
  if (/^(https?:|mailto:)/i.test(query)) return apply(query, query);
  request({ type: 'searchDocuments', query }, 'documentsResult', r => {
    const docs = (r.docs || []).filter(d => d.id !== editorState.docId);
    if (!docs.length) return notice(t('editor.no_match', '노트를 찾지 못했습니다.'));
    const picker = $('picker');
    picker.replaceChildren(...docs.map(d => el('button', {
      onclick: () => { picker.hidden = true; apply('quanotro://note/' + d.id, d.title || d.id); },
    }, d.title || d.id)));
    picker.hidden = false;
  });
}
document.addEventListener('mousedown', e => { if (!e.target.closest('#picker')) $('picker').hidden = true; });

for (const b of document.querySelectorAll('#toolbar button[data-cmd]')) {
  b.addEventListener('mousedown', e => e.preventDefault());
  b.addEventListener('click', () => {
    if (!editorState.editable || editorState.sheet) return;
    const cmd = b.dataset.cmd;
    if (cmd === 'link') return addLink();
    if (cmd === 'attach') return post({ type: 'requestAttachmentPick' });
    if (cmd === 'subnote') return createSubnote();
    if (!body.contains(getSelection().anchorNode)) body.focus();
    if (cmd === 'task') {
      let blk = currentBlock();
      if (blk && blk.tagName !== 'P') { document.execCommand('formatBlock', false, 'p'); blk = currentBlock(); }
      if (blk && blk.tagName === 'P') setTask(blk, !blk.classList.contains('task'), false);
    } else {
      document.execCommand('formatBlock', false, cmd);
      const blk = currentBlock();
      if (blk) setTask(blk, false);
    }
    changed();
  });
}

function showDoc(open) {
  $('doc').hidden = !open;
  $('nodoc').hidden = open;
}

function applyEditable() {
  const on = editorState.editable && !!editorState.docId;
  body.contentEditable = on ? 'true' : 'false';
  // A spreadsheet's own session saves it; a title save would write its body the note way.
  title.readOnly = !on || !!editorState.sheet;
  for (const b of document.querySelectorAll('#toolbar button[data-cmd]')) b.disabled = !on || !!editorState.sheet;
  if (editorState.sheet) renderSheet();
}

const editorHandlers = {
  openDoc(m) {
    flushAll();
    releaseSheet();
    editorState.docId = m.docId;
    editorState.rev = m.rev;
    editorState.dirty = editorState.titleDirty = false;
    let doc = null;
    try { doc = JSON.parse(m.content || 'null'); } catch { doc = null; }
    showDoc(true);
    body.hidden = isSheet(doc);
    $('sheet').hidden = !body.hidden;
    if (body.hidden) openSheet(m.docId, doc);
    else renderDoc(doc);
    applyEditable();
    editorState.subnotes = m.subnotes !== false;
    $('subnote').hidden = !editorState.subnoteSupport || !editorState.subnotes;
    afterOpen(doc);
  },
  setDocProperties(m) {
    if (m.docId !== editorState.docId) return;
    if (!editorState.titleDirty) title.value = m.title || '';
    $('daily-date').hidden = !m.isDaily;
    const p = m.properties && typeof m.properties === 'object' ? m.properties : {};
    applyLook(p, m.tagLinePosition);
    $('props').textContent = Object.entries(p).filter(([k]) => !LOOK_KEYS.test(k))
      .map(([k, v]) => k + ': ' + (typeof v === 'string' ? v : JSON.stringify(v))).join('  ·  ');
  },
  setEditable(m) { editorState.editable = !!m.editable; applyEditable(); },
  clearDoc() {
    flushAll();
    releaseSheet();
    editorState.docId = null;
    body.replaceChildren();
    title.value = '';
    $('props').textContent = '';
    afterOpen(null);
    applyLook({}, '');
    showDoc(false);
  },
  flushEdits(m) {
    flushAll();
    post({ type: 'editsFlushed', requestId: m.requestId });
  },
  focusTitle() { title.focus(); },
  setShortcuts(m) { shortcutOverrides = m.overrides || {}; },
  findInNote() {
    $('findbar').hidden = false;
    findBox.focus();
    findBox.select();
    post({ type: 'findBarOpen', open: true });
  },
  pastePlainText(m) {
    if (!editorState.editable || editorState.sheet) return;
    if (!body.contains(getSelection().anchorNode)) body.focus();
    document.execCommand('insertText', false, m.text || '');
  },
  insertAttachment(m) {
    if (!takesFiles()) return;
    const url = m.assetUrl || '';
    const id = url.replace(/^quanotro-asset:\/\//, '');
    const node = /image/i.test(m.kind || '')
      ? { type: 'image', attrs: { src: url } }
      : { type: 'vaultFile', attrs: { id, name: m.name || id } };
    const blk = currentBlock(), d = blockToDom(node);
    if (blk) blk.after(d); else body.append(d);
    // The caret goes after it, so the next one lands below.
    caretAt(body, Array.prototype.indexOf.call(body.childNodes, d) + 1);
    changed();
  },
  revealAttachment(m) {
    if (m.docId !== editorState.docId) return;
    for (const a of body.querySelectorAll('.atom')) {
      const attrs = JSON.parse(a.dataset.json).attrs || {};
      if (attrs.id === m.attachmentId || attrs.src === 'quanotro-asset://' + m.attachmentId) {
        a.scrollIntoView({ block: 'center' });
        a.classList.add('flash');
        setTimeout(() => a.classList.remove('flash'), 1500);
        return;
      }
    }
  },
  notePending() { notice(t('editor.note_pending', '그 노트는 아직 이 기기에 도착하지 않았습니다.')); },
  // A spreadsheet document shown here answers the host's sheet requests.
  spreadsheetActiveSheet(m) {
    const s = editorState.sheet && editorState.sheet.docId === m.docId ? editorState.sheet : null;
    const sheet = s && s.content.sheets[s.active];
    post({ type: 'spreadsheetActiveSheetResult', requestId: m.requestId, docId: m.docId, sheetId: sheet ? sheet.id : null });
  },
  applySpreadsheetReplace(m) {
    const reply = (ok, error) => post({ type: 'spreadsheetReplaceApplied', requestId: m.requestId, docId: m.docId, ok, error });
    const s = editorState.sheet;
    if (!s || s.docId !== m.docId || !s.sessionId) return reply(false, 'target_changed');
    if (!s.canEdit || !editorState.editable) return reply(false, 'org.no_permission');
    const content = parseSheet(m.contentJson);
    if (!content) return reply(false, 'unreadable');
    s.content = content;
    s.active = 0;
    renderSheet();
    saveSheet(reply);
  },
  spreadsheetInvalidated(m) {
    const s = editorState.sheet;
    if (!s || s.docId !== m.docId || s.sessionId !== m.sessionId) return;
    post({ type: 'spreadsheetRelease', sessionId: s.sessionId });
    s.sessionId = null;
    loadSheet(s);
  },
};

// ── the note editor: what PanelHost offers beside the text ───────────────
// Backlinks and note cards, sub-notes, files and links brought into the body with an attachment's
// replace and save-as, the search and AI buttons, the AI focus (selectionChanged), the tag line,
// the page's look from setDocProperties and the editor shortcuts. Live co-editing stays out: the
// page never sends coeditReady, so the host keeps every note on the plain save path.

const LOOK_KEYS = /^(icon|width|title_align|align|bg_color|note_bg_color|text_color|background_image|cover_image|cover_height|cover_align|cover_spacing|locked|visible|custom|order|noteStyles)$/;
const IMAGE_NAME = /\.(png|jpe?g|gif|webp|bmp|svg)$/i;
const assetIdOf = src => { const m = /^quanotro-asset:\/\/([^?#/]+)/.exec(src || ''); return m ? decodeURIComponent(m[1]) : null; };
const noteIdOf = href => { const m = /^quanotro:\/\/note\/([^?#]+)/.exec(href || ''); return m ? decodeURIComponent(m[1]) : null; };
const untitled = () => t('editor.untitled', '제목 없음');

function linkEl(href, text) {
  const a = el('a', {}, text);
  a.setAttribute('href', href);
  return a;
}

// The body's top-level block holding a node.
function topBlock(n) {
  while (n && n.parentNode !== body) n = n.parentNode;
  return n;
}

// An inline node at a range (or in a new last paragraph), the caret after it.
function insertInline(node, range) {
  if (range && body.contains(range.startContainer)) {
    range.deleteContents();
    range.collapse(true);
    range.insertNode(node);
  } else body.append(el('p', {}, node));
  caretAt(node.parentNode, Array.prototype.indexOf.call(node.parentNode.childNodes, node) + 1);
  changed();
}

// A block after another (or at the end), the caret after it; returns it.
function insertBlockAfter(d, blk) {
  if (blk && blk.parentNode === body) blk.after(d); else body.append(d);
  caretAt(body, Array.prototype.indexOf.call(body.childNodes, d) + 1);
  changed();
  return d;
}

// Backlinks under the body; note links get their card as a tooltip, or show as gone.
function afterOpen(doc) {
  $('backlinks').replaceChildren();
  editorState.selection = '';
  if (!editorState.docId || editorState.sheet) return showTags(null, false);
  showTags(doc, false);
  const docId = editorState.docId;
  request({ type: 'getBacklinks', docId }, 'backlinksResult', r => {
    const links = r.backlinks || [];
    if (editorState.docId !== docId || !links.length) return;
    $('backlinks').replaceChildren(el('h4', {}, t('editor.backlinks', '이 노트를 링크한 노트')), ...links.map(l =>
      el('button', { onclick: () => post({ type: 'openNoteLink', docId: l.srcId }) }, l.title || untitled())));
  });
  loadNoteCards();
}

function loadNoteCards() {
  const ids = [...new Set([...body.querySelectorAll('a[href^="quanotro://note/"]')].map(a => noteIdOf(a.getAttribute('href'))))];
  if (!ids.length) return;
  request({ type: 'getNoteCards', docIds: ids }, 'noteCardsResult', r => {
    let cards = null;
    try { cards = JSON.parse(r.cards); } catch { cards = null; }
    if (!Array.isArray(cards)) return;
    const byId = new Map(cards.map(c => [c.id, c]));
    for (const a of body.querySelectorAll('a[href^="quanotro://note/"]')) {
      const c = byId.get(noteIdOf(a.getAttribute('href')));
      a.classList.toggle('missing', !c);
      a.title = c ? [c.title || untitled(), c.snippet].filter(Boolean).join('\n') : t('editor.link_missing', '이 노트는 없어졌습니다.');
    }
  });
}

// A sub-note of the open note: linked at the caret, then opened (the window focuses its title).
function createSubnote() {
  const docId = editorState.docId, sel = getSelection();
  const range = sel.rangeCount && body.contains(sel.anchorNode) ? sel.getRangeAt(0).cloneRange() : null;
  request({ type: 'createSubnote' }, 'createSubnoteResult', r => {
    if (!r.id) return notice(t('editor.subnote_failed', '하위 노트를 만들지 못했습니다.'));
    if (editorState.docId === docId && editorState.editable) {
      insertInline(linkEl('quanotro://note/' + r.id, r.title || untitled()), range);
      sendDoc();
    }
    post({ type: 'openNoteLink', docId: r.id });
  });
}

// ── files and links into the body ──

// Whether the open note takes an attachment now: a locked or reading-mode note takes none.
function takesFiles() {
  if (!editorState.docId || editorState.sheet) return false;
  if (!editorState.editable) notice(t('editor.attach_locked', '지금은 이 노트를 편집할 수 없어 첨부 파일을 넣을 수 없습니다.'));
  return editorState.editable;
}

const fileNode = item => /image/i.test(item.kind || '') || IMAGE_NAME.test(item.name || '')
  ? { type: 'image', attrs: { src: 'quanotro-asset://' + item.id } }
  : { type: 'vaultFile', attrs: { id: item.id, name: item.name || item.id } };

function readBase64(file, done) {
  const r = new FileReader();
  r.onload = () => done(String(r.result).replace(/^data:[^,]*,/, ''));
  r.onerror = () => notice(t('editor.attach_failed', '파일을 추가하지 못했습니다.'));
  r.readAsDataURL(file);
}

// Each file goes to the core (importAttachment) and in after the given block, in order.
function importFiles(files, blk) {
  const docId = editorState.docId;
  let at = blk;
  for (const file of files) readBase64(file, base64 =>
    request({ type: 'importAttachment', name: file.name || 'attachment', base64 }, 'importAttachmentResult', r => {
      if (!r.id) return notice(t('editor.attach_failed', '파일을 추가하지 못했습니다.'));
      if (editorState.docId === docId && takesFiles()) at = insertBlockAfter(blockToDom(fileNode({ id: r.id, name: file.name, kind: file.type })), at);
    }));
}

// A file from the system, or an attachments-view row (text "attachment:<id>"), lands where it is dropped.
body.addEventListener('drop', e => {
  const dt = e.dataTransfer;
  const ref = /^attachment:(\S+)$/.exec((dt.getData('text/plain') || '').trim());
  if (!dt.files.length && !ref) return;
  e.preventDefault();
  if (!editorState.fileDrop || !takesFiles()) return;
  const r = document.caretRangeFromPoint && document.caretRangeFromPoint(e.clientX, e.clientY);
  const blk = r && body.contains(r.startContainer) ? topBlock(r.startContainer) : currentBlock();
  if (!ref) return importFiles(dt.files, blk);
  const docId = editorState.docId;
  request({ type: 'importDroppedFiles' }, 'importDroppedFilesResult', res => {
    const item = (res.items || []).find(i => i && i.id === ref[1]) || { id: ref[1] };
    if (editorState.docId === docId && takesFiles()) insertBlockAfter(blockToDom(fileNode(item)), blk);
  });
});

// Pasted files go in as dropped ones; a pasted URL becomes a link that takes the page's title
// (fetchUrlText), or, for a remote image, the image itself (fetchImage). No answer leaves the link.
function pasteSpecial(cd) {
  if (cd.files && cd.files.length) {
    if (editorState.fileDrop && takesFiles()) importFiles(cd.files, currentBlock());
    return true;
  }
  const url = (cd.getData('text/plain') || '').trim();
  if (!/^https?:\/\/\S+$/i.test(url)) return false;
  if (!editorState.editable || editorState.sheet) return true;
  const sel = getSelection(), a = linkEl(url, url);
  insertInline(a, sel.rangeCount ? sel.getRangeAt(0) : null);
  if (editorState.imageFetch && /^[^?#]+\.(png|jpe?g|gif|webp|bmp|svg)([?#]|$)/i.test(url)) {
    request({ type: 'fetchImage', url }, 'bookmarkImageResult', r => {
      if (!r.id || !a.isConnected) return;
      const blk = topBlock(a);
      a.remove();
      insertBlockAfter(blockToDom({ type: 'image', attrs: { src: 'quanotro-asset://' + r.id } }), blk);
    });
  } else {
    request({ type: 'fetchUrlText', url }, 'urlTextResult', r => {
      const line = (r.text || '').split('\n').map(l => l.trim()).find(Boolean);
      if (!line || !a.isConnected || a.textContent !== url) return;
      a.textContent = line.slice(0, 120);
      changed();
    });
  }
  return true;
}

// An attachment shown in the note offers replace (replaceAttachment) and save-as (exportAttachment).
function withTools(d, id, name) {
  if (!id) return d;
  const pick = el('input', { type: 'file', hidden: true });
  pick.addEventListener('change', () => {
    const file = pick.files[0];
    pick.value = '';
    if (file) readBase64(file, base64 => request({ type: 'replaceAttachment', id, base64 }, 'replaceAttachmentResult', r => {
      if (!r.ok) return notice(t('editor.attachment.replace_failed', '첨부 파일을 바꾸지 못했습니다.'));
      for (const img of body.querySelectorAll('img'))
        if (assetIdOf(img.getAttribute('src')) === id) img.src = 'quanotro-asset://' + id + '?v=' + Date.now();
    }));
  });
  const replace = el('button', { onclick: () => { if (takesFiles()) pick.click(); } }, t('editor.attachment.replace', '바꾸기'));
  const save = el('button', { onclick: () => post({ type: 'exportAttachment', id, name: name || id }) },
    t('editor.attachment.download', '다른 이름으로 저장…'));
  d.append(el('span', { className: 'tools' }, replace, save, pick));
  return d;
}

// ── the AI focus: the selected text, as it changes ──

document.addEventListener('selectionchange', () => {
  clearTimeout(editorState.selTimer);
  editorState.selTimer = setTimeout(() => {
    if (!editorState.docId || editorState.sheet) return;
    const sel = getSelection();
    const text = sel.rangeCount && body.contains(sel.anchorNode) ? sel.toString() : '';
    if (text === editorState.selection) return;
    editorState.selection = text;
    post({ type: 'selectionChanged', docId: editorState.docId, slice: text ? { text } : null });
  }, 250);
});

// ── the tag line: the note's #tags, reported as they change ──

// The same rule as the core's: letters, digits, _, - and /, not all digits, after no word character.
function tagsOf(doc) {
  const text = (doc && Array.isArray(doc.content) ? doc.content : []).map(plainText).join('\n'), tags = [];
  for (const m of text.matchAll(/(^|[^\p{L}\p{N}&#])#([\p{L}\p{N}_/-]+)/gu)) {
    const tag = m[2].replace(/[-/]+$/, '');
    if (tag && !/^\d+$/.test(tag) && !tags.some(x => x.toLowerCase() === tag.toLowerCase())) tags.push(tag);
  }
  return tags;
}

function showTags(doc, report) {
  const tags = tagsOf(doc), json = JSON.stringify(tags);
  if (report && json !== editorState.tags) post({ type: 'wordTagsChanged', docId: editorState.docId, tags });
  editorState.tags = json;
  $('tagline').replaceChildren(...tags.map(tag => el('span', { className: 'tag' }, '#' + tag)));
}

// ── the page's look (page info > appearance) ──

const clampCover = h => Math.min(1000, Math.max(60, Math.round(h)));

function applyLook(p, tagLinePosition) {
  const str = k => (typeof p[k] === 'string' ? p[k] : '');
  const doc = $('doc'), page = document.body;
  if (tagLinePosition === 'doc_end') body.after($('tagline')); else body.before($('tagline'));
  doc.style.maxWidth = { wide: '64rem', full: 'none' }[str('width')] || '';
  title.style.textAlign = str('title_align');
  body.style.textAlign = str('align');
  page.style.backgroundColor = str('bg_color');
  doc.style.backgroundColor = str('note_bg_color');
  doc.style.color = str('text_color');
  page.style.backgroundImage = str('background_image') ? 'url("quanotro-asset://' + str('background_image') + '")' : '';
  const cover = $('cover'), img = cover.querySelector('img');
  cover.hidden = !str('cover_image');
  img.src = cover.hidden ? '' : 'quanotro-asset://' + str('cover_image');
  cover.style.height = clampCover(typeof p.cover_height === 'number' ? p.cover_height : 180) + 'px';
  cover.style.marginBottom = (typeof p.cover_spacing === 'number' ? p.cover_spacing : 8) + 'px';
  img.style.objectPosition = 'center ' + (str('cover_align') || 'center');
}

// Dragging the cover's lower edge sets its height; the host stores it (coverHeightChanged).
$('cover-edge').addEventListener('pointerdown', e => {
  if (!editorState.editable || !editorState.docId) return;
  e.preventDefault();
  const cover = $('cover'), y0 = e.clientY, h0 = parseFloat(cover.style.height) || 180, docId = editorState.docId;
  const move = ev => { cover.style.height = clampCover(h0 + ev.clientY - y0) + 'px'; };
  const up = ev => {
    document.removeEventListener('pointermove', move);
    document.removeEventListener('pointerup', up);
    move(ev);
    if (editorState.docId === docId) post({ type: 'coverHeightChanged', docId, height: parseFloat(cover.style.height) });
  };
  document.addEventListener('pointermove', move);
  document.addEventListener('pointerup', up);
});

// ── editor shortcuts (ShortcutCatalog's editor actions; setShortcuts overrides the keys) ──

const EDITOR_KEYS = {
  moveBlockUp: 'Mod-Shift-ArrowUp', moveBlockDown: 'Mod-Shift-ArrowDown', deleteBlock: 'Mod-Shift-X',
  heading1: 'Mod-1', heading2: 'Mod-2', heading3: 'Mod-3', blockCallout: 'Mod-4', blockQuote: 'Mod-5',
  blockCodeBlock: 'Mod-6', blockCaption: 'Mod-7', bulletList: 'Mod-8', orderedList: 'Mod-9', blockParagraph: 'Mod-0',
  alignLeft: 'Mod-Shift-[', alignCenter: 'Mod-Shift-\\', alignRight: 'Mod-Shift-]',
};
const BLOCK_KINDS = {
  heading1: 'h1', heading2: 'h2', heading3: 'h3', blockCallout: 'aside', blockQuote: 'blockquote', blockCodeBlock: 'pre',
  blockCaption: 'caption', bulletList: 'ul', orderedList: 'ol', blockParagraph: 'p',
};
const CODE_KEYS = { BracketLeft: '[', BracketRight: ']', Backslash: '\\', IntlBackslash: '\\', Space: 'Space' };

// A key press in the host's form (Mod-Alt-Shift-Key), by the physical key as the window reads it.
function comboOf(e) {
  const c = e.code || '';
  const key = /^Key[A-Z]$/.test(c) ? c[3] : /^(Digit|Numpad)\d$/.test(c) ? c.slice(-1)
    : CODE_KEYS[c] || (e.key.length === 1 ? e.key.toUpperCase() : e.key);
  return [(e.ctrlKey || e.metaKey) && 'Mod', e.altKey && 'Alt', e.shiftKey && 'Shift', key].filter(Boolean).join('-');
}

body.addEventListener('keydown', e => {
  if (e.isComposing || !editorState.editable || !editorState.docId || editorState.sheet) return;
  // Enter in a code block stays in it, as a new line.
  const blk = currentBlock();
  if (e.key === 'Enter' && !e.shiftKey && blk && blk.tagName === 'PRE') {
    e.preventDefault();
    return document.execCommand('insertLineBreak');
  }
  const combo = comboOf(e);
  const action = Object.keys(EDITOR_KEYS).find(k => (shortcutOverrides[k] || EDITOR_KEYS[k]) === combo);
  if (!action) return;
  e.preventDefault();
  blockAction(action);
});

// A block of another kind holding the same line.
function retag(e, kind) {
  const d = kind === 'caption' ? el('p', { className: 'caption' }) : kind === 'aside' ? el('aside', { className: 'callout' }) : el(kind);
  d.style.textAlign = e.style.textAlign;
  d.append(...e.childNodes);
  if (!d.firstChild) d.append(el('br'));
  e.replaceWith(d);
  return d;
}

// A list's item leaves it as a block of its own; the items after it go on in a list of their own.
function unlist(list, li, kind) {
  const rest = [...list.children].slice([...list.children].indexOf(li) + 1);
  if (rest.length) list.after(el(list.tagName.toLowerCase(), {}, ...rest));
  list.after(li);
  if (!list.children.length) list.remove();
  return retag(li, kind);
}

function blockAction(action) {
  const blk = currentBlock();
  if (!blk || blk.dataset.json && !/^(move|delete)/.test(action)) return;
  const sel = getSelection(), at = [sel.anchorNode, sel.anchorOffset];
  const list = /^(UL|OL)$/.test(blk.tagName) ? blk : null;
  let item = blk, d = null;
  if (list) {
    item = at[0];
    while (item && item.parentNode !== list) item = item.parentNode;
    if (!item || item.nodeType !== Node.ELEMENT_NODE) item = list.lastElementChild;
  }
  const kind = BLOCK_KINDS[action];
  if (/^align/.test(action)) blk.style.textAlign = action.slice(5).toLowerCase();
  else if (action === 'moveBlockUp' && item.previousElementSibling) item.previousElementSibling.before(item);
  else if (action === 'moveBlockDown' && item.nextElementSibling) item.nextElementSibling.after(item);
  else if (action === 'deleteBlock') {
    const next = item.nextElementSibling || item.previousElementSibling || (list && (list.nextElementSibling || list.previousElementSibling));
    item.remove();
    if (list && !list.children.length) list.remove();
    if (!body.firstChild) body.append(el('p', {}, el('br')));
    caretAt(next || body.firstChild, 0);
    return changed();
  } else if (kind && list) {
    d = kind === list.tagName.toLowerCase() ? unlist(list, item, 'p') : /^(ul|ol)$/.test(kind) ? retag(list, kind) : unlist(list, item, kind);
  } else if (kind === 'ul' || kind === 'ol') {
    const prev = blk.previousElementSibling, next = blk.nextElementSibling, tag = kind.toUpperCase();
    const li = retag(blk, 'li'), l = el(kind);
    li.replaceWith(l);
    l.append(li);
    if (prev && prev.tagName === tag) { prev.append(...l.children); l.remove(); }
    const whole = li.parentNode;
    if (next && next.tagName === tag) { whole.append(...next.children); next.remove(); }
    d = li;
  } else if (kind) d = retag(blk, kind);
  if (at[0] && body.contains(at[0])) caretAt(at[0], at[1]);
  else if (d) caretAt(d, 0);
  changed();
}

Object.assign(editorHandlers, {
  setFileDropImport(m) { editorState.fileDrop = !!m.enabled; },
  setImageFetch(m) { editorState.imageFetch = !!m.enabled; },
  setSubnoteSupport(m) { editorState.subnoteSupport = !!m.enabled; $('subnote').hidden = !editorState.subnoteSupport || !editorState.subnotes; },
  setGlobalSearch(m) { $('global-search').hidden = !m.enabled; },
  setAICommand(m) { $('ai-command').hidden = !m.enabled; },
  // The host's own batch of attachments (the same items importDroppedFilesResult carries).
  insertAttachments(m) {
    if (!takesFiles()) return;
    let at = m.at === 'end' ? body.lastElementChild : currentBlock();
    for (const item of m.items || []) if (item && item.id) at = insertBlockAfter(blockToDom(fileNode(item)), at);
  },
});
$('global-search').addEventListener('click', () => post({ type: 'openGlobalSearch' }));
$('ai-command').addEventListener('click', () => { if (editorState.docId) post({ type: 'openAICommand', docId: editorState.docId }); });

// ── speech: an audio attachment's transcribe action ──────────────────────
// Offered on audio files once the host says transcription is available. The host answers with
// attachmentTranscribeState. A transcript it hands over is given back with transcriptRejected:
// the app then appends it through the core, and the page reloads the note from disk.

const AUDIO = /\.(m4a|mp3|wav|ogg|oga|opus|flac|aac|wma|webm)$/i;

function transcribeBar(id) {
  const bar = el('span', { className: 'transcribe' });
  bar.dataset.attachment = String(id || '').toLowerCase();
  showTranscribe(bar, {});
  return bar;
}

function showTranscribe(bar, m) {
  const id = bar.dataset.attachment;
  const button = (label, msg) => el('button', { onclick: () => post(Object.assign({ attachmentId: id }, msg)) }, label);
  if (m.state === 'running') {
    const pct = typeof m.progress === 'number' ? ' ' + Math.floor(m.progress * 100) + '%' : '';
    bar.replaceChildren(el('span', { className: 'muted' }, t('ai.transcribe_running', '받아쓰는 중…') + pct), ' ',
      button(t('common.cancel', '취소'), { type: 'cancelAttachmentTranscribe' }));
    return;
  }
  bar.replaceChildren(button(t('ai.transcribe', '받아쓰기'), { type: 'transcribeAttachment' }));
  if (m.state !== 'failed') return;
  bar.append(' ', el('span', { className: 'muted' }, m.message || ''));
  if (m.settings) bar.append(' ', button(t('ai.record_open_settings', '설정 열기'), { type: 'openSpeechSettings' }));
}

editorHandlers.setAttachmentTranscribe = m => { editorState.transcribe = !!m.available; };
editorHandlers.attachmentTranscribeState = m => {
  for (const bar of body.querySelectorAll('.transcribe'))
    if (bar.dataset.attachment === m.attachmentId) showTranscribe(bar, m);
};
for (const type of ['transcriptBegin', 'transcriptSentence', 'transcriptSpeakers', 'transcriptInsert'])
  editorHandlers[type] = m => post({ type: 'transcriptRejected', docId: m.docId, session: m.session });

// ── a spreadsheet document in the editor ─────────────────────────────────
// Shown from openDoc's content, then edited through its own session: spreadsheetLoad opens it,
// spreadsheetSave writes the whole content, spreadsheetRelease ends it. No docChanged is sent.

const isSheet = c => !!c && typeof c === 'object' && Array.isArray(c.sheets);

function parseSheet(json) {
  let c = null;
  try { c = typeof json === 'string' ? JSON.parse(json) : json; } catch { return null; }
  if (!isSheet(c) || !c.sheets.length) return null;
  for (const s of c.sheets) if (!Array.isArray(s.rows)) s.rows = [];
  return c;
}

const cellText = v => v == null ? '' : typeof v === 'object' ? String(v.value ?? v.v ?? JSON.stringify(v)) : String(v);
const colName = i => (i >= 26 ? colName(Math.floor(i / 26) - 1) : '') + String.fromCharCode(65 + i % 26);

function openSheet(docId, content) {
  const s = { docId, content: parseSheet(content) || { sheets: [{ id: 'sheet1', name: 'Sheet1', rows: [] }] },
    sessionId: null, base: '', canEdit: false, active: 0, dirty: false, timer: 0 };
  editorState.sheet = s;
  renderSheet();
  loadSheet(s);
}

function loadSheet(s) {
  request({ type: 'spreadsheetLoad', docId: s.docId }, 'spreadsheetLoadResult', r => {
    if (editorState.sheet !== s) {
      if (r.sessionId) post({ type: 'spreadsheetRelease', sessionId: r.sessionId });
      return;
    }
    if (r.status === 'ok') {
      s.sessionId = r.sessionId;
      s.base = r.base || '';
      s.canEdit = !!r.canEdit;
      s.content = parseSheet(r.content) || s.content;
      s.active = Math.min(s.active, s.content.sheets.length - 1);
    } else {
      notice(t('spreadsheet.load_' + r.status, '스프레드시트는 지금 읽기 전용입니다 (' + r.status + ').'));
    }
    renderSheet();
  });
}

function releaseSheet() {
  const s = editorState.sheet;
  editorState.sheet = null;
  if (!s) return;
  clearTimeout(s.timer);
  if (s.sessionId) post({ type: 'spreadsheetRelease', sessionId: s.sessionId });
}

function saveSheet(done) {
  const s = editorState.sheet;
  if (!s || !s.sessionId) { if (done) done(false, 'target_changed'); return; }
  clearTimeout(s.timer);
  s.dirty = false;
  request({ type: 'spreadsheetSave', docId: s.docId, sessionId: s.sessionId, content: s.content, base: s.base },
    'spreadsheetSaveResult', r => {
      if (r.ok && r.base) s.base = r.base;
      if (!r.ok && !done) notice(t('spreadsheet.save_failed', '스프레드시트를 저장하지 못했습니다.'));
      if (done) done(!!r.ok, r.ok ? undefined : r.error || 'save_failed');
    });
}

const SHEET_MIN = { rows: 20, cols: 8 };

function renderSheet() {
  const s = editorState.sheet;
  if (!s) return;
  const sheet = s.content.sheets[s.active];
  const editable = s.canEdit && editorState.editable && !!s.sessionId;
  const tabs = el('div', { className: 'tabs bar' }, ...s.content.sheets.map((sh, i) => {
    const b = el('button', { onclick: () => { s.active = i; renderSheet(); } }, sh.name || sh.id);
    b.setAttribute('aria-pressed', i === s.active);
    return b;
  }));
  const rows = sheet.rows;
  // The grid shows the data with a spare row and column, and at least SHEET_MIN; typing in (or
  // moving to) the last row or column adds another, so the grid grows past its edge.
  const width = Math.max(SHEET_MIN.cols, Math.max(0, ...rows.map(r => (Array.isArray(r) ? r.length : 0))) + 1);
  const height = Math.max(SHEET_MIN.rows, rows.length + 1);
  const head = el('tr', {}, el('th')), tb = el('tbody');
  const grow = (r, c) => {
    while (r >= tb.rows.length - 1) addRow();
    while (c >= head.cells.length - 2) addCol();
  };
  const cell = (r, c) => {
    const td = el('td', { contentEditable: editable ? 'plaintext-only' : 'false' }, cellText((rows[r] || [])[c]));
    td.addEventListener('input', () => {
      while (rows.length <= r) rows.push([]);
      if (!Array.isArray(rows[r])) rows[r] = [];
      while (rows[r].length < c) rows[r].push('');
      rows[r][c] = td.textContent;
      grow(r, c);
      s.dirty = true;
      clearTimeout(s.timer);
      s.timer = setTimeout(() => saveSheet(), 600);
    });
    // Enter and Tab move down and right (with Shift back), as in a spreadsheet.
    td.addEventListener('keydown', e => {
      const step = e.isComposing ? null : e.key === 'Enter' ? [1, 0] : e.key === 'Tab' ? [0, 1] : null;
      if (!step) return;
      e.preventDefault();
      const r2 = r + (e.shiftKey ? -step[0] : step[0]), c2 = c + (e.shiftKey ? -step[1] : step[1]);
      if (r2 < 0 || c2 < 0) return;
      grow(r2, c2);
      tb.rows[r2].cells[c2 + 1].focus();
    });
    return td;
  };
  function addCol() {
    head.append(el('th', {}, colName(head.cells.length - 1)));
    for (const [r, tr] of [...tb.rows].entries()) tr.append(cell(r, tr.cells.length - 1));
  }
  function addRow() {
    const r = tb.rows.length, tr = el('tr', {}, el('th', {}, String(r + 1)));
    for (let c = 0; c < head.cells.length - 1; c++) tr.append(cell(r, c));
    tb.append(tr);
  }
  while (head.cells.length <= width) addCol();
  while (tb.rows.length < height) addRow();
  $('sheet').replaceChildren(tabs, el('table', {}, el('thead', {}, head), tb));
}

// ── a spreadsheet or database in a note ──────────────────────────────────
// With setSpreadsheetSupport / setDatabaseSupport the toolbar offers to insert a new one
// (createInlineSpreadsheet: a sheet inside this note; createDatabase: a table in its folder) or an
// existing one (listSpreadsheets, listDatabases). The block is a spreadsheetBlock or databaseBlock
// node with attrs.id and attrs.title; clicking it opens that document.

const EMBEDS = {
  spreadsheetBlock: { glyph: '▦', label: ['editor.insert_spreadsheet', '스프레드시트'], create: false,
    list: ['listSpreadsheets', 'spreadsheetsResult', 'docs'] },
  databaseBlock: { glyph: '🗃', label: ['editor.insert_database', '데이터베이스'], create: false,
    list: ['listDatabases', 'databasesResult', 'databases'] },
};
const embedLabel = (type, title) => EMBEDS[type].glyph + ' ' + (title || untitled());
let embedTitlesTimer = 0;

function embedBlock(n) {
  const a = n.attrs || {};
  const d = atom(n, 'div', linkEl('quanotro://note/' + encodeURIComponent(a.id || ''), embedLabel(n.type, a.title)));
  d.classList.add('file');
  d.dataset.embed = n.type;
  clearTimeout(embedTitlesTimer);
  embedTitlesTimer = setTimeout(refreshEmbedTitles);
  return d;
}

// A block shows its document's title as it is now, not as it was when the block was put in.
function refreshEmbedTitles() {
  for (const type in EMBEDS) {
    if (!body.querySelector(`[data-embed="${type}"]`)) continue;
    const [ask, reply, field] = EMBEDS[type].list;
    request({ type: ask }, reply, r => {
      const titles = new Map((r[field] || []).map(d => [d.id, d.title]));
      for (const b of body.querySelectorAll(`[data-embed="${type}"]`)) {
        const id = (JSON.parse(b.dataset.json).attrs || {}).id;
        if (titles.has(id)) b.querySelector('a').textContent = embedLabel(type, titles.get(id));
      }
    });
  }
}

function offerEmbed(type, enabled, create) {
  const spec = EMBEDS[type], id = 'insert-' + type;
  let b = $(id);
  if (!b) {
    b = el('button', { id, onclick: () => pickEmbed(type) }, t(spec.label[0], spec.label[1]));
    b.dataset.t = spec.label[0];
    b.dataset.fallback = spec.label[1];
    b.dataset.cmd = 'embed'; // so applyEditable enables it with the others
    b.addEventListener('mousedown', e => e.preventDefault());
    $('toolbar').append(b);
  }
  b.hidden = !enabled;
  b.disabled = !editorState.editable || !editorState.docId || !!editorState.sheet;
  spec.create = !!create;
}
editorHandlers.setSpreadsheetSupport = m => offerEmbed('spreadsheetBlock', m.enabled, m.edit);
editorHandlers.setDatabaseSupport = m => offerEmbed('databaseBlock', m.enabled, m.create);

// The picker lists the existing ones, after "new" where the host allows making one; the block goes
// below the line the cursor was on.
function pickEmbed(type) {
  if (!editorState.editable || !editorState.docId || editorState.sheet) return;
  const spec = EMBEDS[type], docId = editorState.docId, at = currentBlock();
  const place = (id, title) => {
    if (editorState.docId !== docId || !id) return notice(t('editor.insert_failed', '넣지 못했습니다.'));
    insertBlockAfter(blockToDom({ type, attrs: { id, title: title || '' } }), at);
  };
  const create = () => type === 'spreadsheetBlock'
    ? request({ type: 'createInlineSpreadsheet', hostDocId: docId }, 'createInlineSpreadsheetResult', r => place(r.docId, r.title))
    : request({ type: 'createDatabase' }, 'createDatabaseResult', r => place(r.id, ''));
  const [ask, reply, field] = spec.list;
  request({ type: ask }, reply, r => {
    const picker = $('picker');
    const choice = (label, go) => el('button', { onclick: () => { picker.hidden = true; go(); } }, label);
    const items = (r[field] || []).map(d => choice(embedLabel(type, d.title) + (d.path ? ' · ' + d.path : ''), () => place(d.id, d.title)));
    if (spec.create) items.unshift(choice('+ ' + t('editor.insert_new', '새로 만들기'), create));
    if (!items.length) return notice(t('editor.insert_none', '아직 넣을 것이 없습니다.'));
    picker.replaceChildren(...items);
    picker.hidden = false;
  });
}

// ── #graph ────────────────────────────────────────────────────────────────

function svg(tag, attrs, ...kids) {
  const e = document.createElementNS('http://www.w3.org/2000/svg', tag);
  for (const k in attrs) e.setAttribute(k, attrs[k]);
  e.append(...kids);
  return e;
}

function loadGraph() {
  request({ type: 'getGraph' }, 'graphResult', r => {
    const nodes = r.nodes || [], edges = r.edges || [];
    const view = $('graph-view');
    if (!nodes.length) return view.replaceChildren(el('p', { className: 'muted' }, t('graph.empty', '아직 노트가 없습니다.')));
    // The nodes sit on one circle; every edge is a straight line between two of them.
    const radius = Math.max(120, nodes.length * 12), size = 2 * radius + 260, mid = size / 2;
    const at = new Map(nodes.map((n, i) => {
      const a = 2 * Math.PI * i / nodes.length;
      return [n.id, [mid + radius * Math.cos(a), mid + radius * Math.sin(a)]];
    }));
    const lines = edges.filter(e => at.has(e.src) && at.has(e.dst)).map(e => {
      const [x1, y1] = at.get(e.src), [x2, y2] = at.get(e.dst);
      return svg('line', { x1, y1, x2, y2 }, svg('title', {}, e.linkKind || ''));
    });
    const dots = nodes.map(n => {
      const [x, y] = at.get(n.id);
      const g = svg('g', { class: n.kind || '' }, svg('circle', { cx: x, cy: y, r: 5 }),
        svg('text', { x: x + 8, y: y + 4 }, n.title || n.id));
      if (n.kind !== 'tag') g.addEventListener('click', () => post({ type: 'openNoteLink', docId: n.id }));
      return g;
    });
    view.replaceChildren(svg('svg', { viewBox: `0 0 ${size} ${size}` }, ...lines, ...dots));
  });
}

// ── #dashboard ────────────────────────────────────────────────────────────
// Each widget is the spec of the README's dashboard paragraph: {"title","count","date","tag","span"}.
// The list is saved whole with dashboardSave (base: the list as dashboardGet gave it); a widget is
// filled by dashboardQuery over its last `span` local days, and a day (or the total) lists its
// notes through dashboardBucket.

const dashboardState = { edit: false, widgets: null, base: null };
const pad2 = n => String(n).padStart(2, '0');

// The local midnights from span - 1 days ago to tomorrow, and each day's label.
function dashDays(span) {
  const d = new Date(), edges = [], days = [];
  d.setHours(0, 0, 0, 0);
  d.setDate(d.getDate() - span + 1);
  for (let i = 0; i <= span; i++, d.setDate(d.getDate() + 1)) {
    edges.push(d.getTime());
    if (i < span) days.push(`${d.getFullYear()}-${pad2(d.getMonth() + 1)}-${pad2(d.getDate())}`);
  }
  return span > 0 ? { edges, days } : { edges: [], days: [] };
}

const dashParse = r => { try { return JSON.parse(r.data); } catch { return null; } };
const dashMuted = (key, text) => el('p', { className: 'muted' }, t(key, text));

function loadDashboard() {
  request({ type: 'dashboardGet', spec: '', edges: [], days: [] }, 'dashboardResult', r => {
    let data = null;
    try { data = r.data == null ? null : JSON.parse(r.data); } catch { data = r.data; }
    dashboardState.widgets = data == null || data.kind === 'unavailable' ? null
      : Array.isArray(data) ? data : Array.isArray(data.widgets) ? data.widgets : [data];
    dashboardState.base = typeof r.data === 'string' ? r.data : null;
    showDashboard();
  });
}

function saveDashboard(widgets) {
  request({ type: 'dashboardSave', widgets: widgets.map(w => (typeof w === 'string' ? w : JSON.stringify(w))), base: dashboardState.base },
    'dashboardAck', r => {
      if (!r.ok) notice(t('dashboard.save_failed', '대시보드를 저장하지 못했습니다.'));
      loadDashboard();
    });
}

function showDashboard() {
  const view = $('dash-view');
  $('dash-add').hidden = !dashboardState.edit || dashboardState.widgets == null;
  if (dashboardState.widgets == null) return view.replaceChildren(dashMuted('dashboard.unavailable', '대시보드를 쓸 수 없습니다.'));
  if (!dashboardState.widgets.length) return view.replaceChildren(dashMuted('dashboard.empty', '대시보드가 비어 있습니다.'),
    ...(dashboardState.edit ? [dashMuted('dashboard.empty_hint', '위젯을 추가하면 노트나 할 일을 날짜별로 셉니다.')] : []));
  view.replaceChildren(...dashboardState.widgets.map((w, i) => {
    const box = el('div', { className: 'widget-body' });
    const remove = el('button', { title: t('dashboard.remove', '제거'), onclick: () => saveDashboard(dashboardState.widgets.filter((_, j) => j !== i)) }, '✕');
    remove.hidden = !dashboardState.edit;
    const known = w && typeof w === 'object' && !Array.isArray(w);
    // A widget without a title is named by what it counts, as the add form's list says it.
    const counted = known && [...$('dash-count').options].find(o => o.value === (w.count || 'notes'));
    const name = known ? w.title || (counted ? counted.textContent : w.count) + (w.tag ? ' #' + w.tag : '') : '';
    if (known) fillWidget(w, box);
    else box.append(el('pre', {}, typeof w === 'string' ? w : JSON.stringify(w)));
    return el('section', { className: 'widget' }, el('div', { className: 'widget-head' }, el('h3', {}, name), remove), box);
  }));
}

function fillWidget(w, box) {
  const spec = JSON.stringify(w), { edges, days } = dashDays(Math.max(0, w.span | 0));
  request({ type: 'dashboardQuery', spec, edges, days }, 'dashboardData', r => {
    const data = dashParse(r);
    if (!data || data.kind === 'unavailable') return box.replaceChildren(dashMuted('dashboard.unavailable', '대시보드를 쓸 수 없습니다.'));
    const list = el('div', { className: 'widget-items' });
    const open = (label, e, d) => el('button', { onclick: () => showBucket(spec, list, e, d) }, label);
    const buckets = data.buckets || [];
    const max = Math.max(1, ...buckets.map(b => b.count || 0));
    box.replaceChildren(el('div', { className: 'widget-total' }, open(String(data.total || 0), [], [])),
      ...buckets.map(b => el('div', { className: 'widget-day' }, open(b.day, [b.start, b.end], [b.day]),
        el('span', { className: 'widget-track' }, el('span', { className: 'widget-bar', style: `width:${(100 * (b.count || 0)) / max}%` })), String(b.count || 0))),
      list);
  });
}

function showBucket(spec, list, edges, days) {
  request({ type: 'dashboardBucket', spec, edges, days }, 'dashboardItems', r => {
    const data = dashParse(r);
    const items = (data && data.items) || [];
    if (!items.length) return list.replaceChildren(dashMuted('dashboard.bucket_empty', '노트가 없습니다.'));
    list.replaceChildren(...items.map(x => el('button', { onclick: () => post({ type: 'openNoteLink', docId: x.id }) },
      (x.title || t('editor.title_placeholder', '제목 없음')) + (x.count > 1 ? ' (' + x.count + ')' : ''))));
  });
}

function addWidget(e) {
  e.preventDefault();
  const w = { title: $('dash-title').value.trim(), count: $('dash-count').value, date: $('dash-date').value,
    tag: $('dash-tag').value.trim().replace(/^#/, ''), span: +$('dash-span').value };
  for (const k of ['title', 'tag']) if (!w[k]) delete w[k];
  $('dash-form').hidden = true;
  $('dash-form').reset();
  saveDashboard((dashboardState.widgets || []).concat([w]));
}

// ── #database:<id> ────────────────────────────────────────────────────────
// The payload is read as {"schema":{"columns":[{"id","name","type","options"?}]},
// "rows":[{"id","title","values":{<colId>:<value>}}],"views":[...]}. A column's type is text,
// number, checkbox or select (a select column holds the id of one of its options). A schema edit
// sends the whole schema as last read, changed (databaseSetSchema; the host merges it with the
// base it read). A view is {"id","name","sort"?:{"colId","desc"}}; the core orders its rows.

let databaseId = '';
let dbRetry = 0;
let dbPayload = null;
let dbSupport = {};
let dbViewId = '';
const DB_TYPES = { text: '텍스트', number: '숫자', checkbox: '체크박스', select: '선택' };
const dbNewId = () => Date.now().toString(36) + Math.random().toString(36).slice(2, 8);
const dbWrite = msg => request(Object.assign({ databaseId }, msg), 'databaseAck', dbAcked);

function dbCell(row, col) {
  const v = (row.values || {})[col.id];
  const key = row.id + '|' + col.id;
  const set = value => request({ type: 'databaseSetRowValue', rowId: row.id, colId: col.id, value }, 'databaseAck', dbAcked);
  let input;
  if (col.type === 'checkbox') {
    input = el('input', { type: 'checkbox', checked: !!v, onchange: () => set(input.checked) });
  } else if (Array.isArray(col.options) && !Array.isArray(v)) {
    input = el('select', { onchange: () => set(input.value || null) }, el('option', { value: '' }, ''),
      ...col.options.map(o => el('option', { value: o.id }, o.name || o.id)));
    input.value = v == null ? '' : v;
  } else if (v !== null && typeof v === 'object') {
    const names = [].concat(v).map(x => ((col.options || []).find(o => o.id === x) || {}).name || cellText(x));
    return el('td', {}, names.join(', '));
  } else {
    input = el('input', { type: 'text', value: cellText(v), onchange: () => {
      const n = Number(input.value);
      set(col.type === 'number' ? (input.value.trim() === '' || isNaN(n) ? null : n) : input.value);
    } });
  }
  input.dataset.key = key;
  return el('td', {}, input);
}

// The schema as last read, with its columns passed through change (each column a copy).
function dbSetSchema(change) {
  const schema = Object.assign({}, dbPayload.schema);
  schema.columns = change(((dbPayload.schema || {}).columns || []).map(c => Object.assign({}, c)));
  dbWrite({ type: 'databaseSetSchema', schemaJson: JSON.stringify(schema) });
}

const dbEditColumn = (id, edit) => dbSetSchema(cols => cols.map(c => (c.id === id ? edit(c) || c : c)));

// A column head: its name, its type, delete; a select column's options, each deletable, and add.
function dbHead(c) {
  const name = el('input', { type: 'text', value: c.name || c.title || c.id, onchange: () => dbEditColumn(c.id, x => { x.name = name.value; }) });
  name.dataset.key = 'col|' + c.id;
  const type = el('select', { title: t('database.column_type', '종류'), onchange: () => dbEditColumn(c.id, x => {
    x.type = type.value;
    if (x.type === 'select') x.options = x.options || [];
    else delete x.options;
  }) }, ...Object.entries(DB_TYPES).map(([k, name]) => el('option', { value: k }, t('database.type_' + k, name))));
  type.value = c.type;
  const del = el('button', { title: t('database.delete_column', '열 삭제'), onclick: () => {
    if (confirm(t('database.delete_column_confirm', '이 열과 그 값을 삭제할까요?'))) dbWrite({ type: 'databaseDeleteColumn', colId: c.id });
  } }, '×');
  const head = el('th', {}, el('div', { className: 'db-col' }, name, type, del));
  if (Array.isArray(c.options)) {
    head.append(el('div', { className: 'db-opts' }, ...c.options.map(o => el('span', { className: 'db-opt' }, o.name || o.id,
      el('button', { title: t('database.delete_option', '선택지 삭제'), onclick: () => dbWrite({ type: 'databaseDeleteOption', colId: c.id, optionId: o.id }) }, '×'))),
    el('button', { title: t('database.add_option', '선택지 추가'), onclick: () => {
      const label = prompt(t('database.option_prompt', '선택지 이름'));
      if (label) dbEditColumn(c.id, x => { x.options = (x.options || []).concat({ id: dbNewId(), name: label }); });
    } }, '+')));
  }
  return head;
}

// The views bar: the default view, each saved view; the chosen one's order, sort and delete.
function dbViews(payload) {
  const views = payload.views || [];
  const cur = views.find(w => w.id === dbViewId);
  const ids = views.map(w => w.id);
  const tab = (id, name) => el('button', { className: (cur ? cur.id : '') === id ? 'on' : '', onclick: () => { dbPickView(id); loadDatabase(); } }, name);
  const bar = [tab('', t('database.all_rows', '모든 행')), ...views.map(w => tab(w.id, w.name || w.id)),
    el('button', { onclick: () => {
      const name = prompt(t('database.view_prompt', '보기 이름'));
      if (!name) return;
      const id = dbNewId();
      dbPickView(id);
      dbWrite({ type: 'databaseSaveView', viewJson: JSON.stringify({ id, name }) });
    } }, t('database.add_view', '+ 보기'))];
  if (cur) {
    const i = ids.indexOf(cur.id);
    const move = d => { ids.splice(i, 1); ids.splice(i + d, 0, cur.id); dbWrite({ type: 'databaseReorderViews', ids }); };
    const cols = (payload.schema && payload.schema.columns) || [];
    const save = () => dbWrite({ type: 'databaseSaveView', viewJson: JSON.stringify(Object.assign({}, cur,
      { sort: sort.value ? { colId: sort.value, desc: desc.checked } : null })) });
    const sort = el('select', { onchange: save }, el('option', { value: '' }, t('database.no_sort', '정렬 없음')),
      el('option', { value: 'title' }, t('database.title', '제목')), ...cols.map(c => el('option', { value: c.id }, c.name || c.id)));
    const desc = el('input', { type: 'checkbox', checked: !!(cur.sort && cur.sort.desc), onchange: save });
    sort.value = (cur.sort && cur.sort.colId) || '';
    bar.push(el('span', { className: 'db-view-edit' },
      el('button', { disabled: i === 0, onclick: () => move(-1) }, '←'),
      el('button', { disabled: i === ids.length - 1, onclick: () => move(1) }, '→'),
      sort, el('label', {}, desc, t('database.descending', '내림차순')),
      el('button', { onclick: () => { dbPickView(''); dbWrite({ type: 'databaseDeleteView', viewId: cur.id }); } }, t('database.delete_view', '보기 삭제'))));
  }
  $('db-views').replaceChildren(...bar);
  return cur;
}

// The chosen view outlives the host's reload of the page (Reload navigates it again).
function dbPickView(id) {
  dbViewId = id;
  try { sessionStorage.setItem('db-view:' + databaseId, id); } catch { /* kept for this load only */ }
}

// A row's actions: move up or down (not in a sorted view), duplicate, delete.
function dbRowActions(rows, i, sorted) {
  const row = rows[i];
  const move = d => {
    const ids = rows.map(r => r.id);
    [ids[i], ids[i + d]] = [ids[i + d], ids[i]];
    dbWrite({ type: 'databaseReorderRows', ids });
  };
  return el('td', { className: 'db-actions' },
    ...(sorted ? [] : [el('button', { disabled: i === 0, onclick: () => move(-1) }, '↑'),
      el('button', { disabled: i === rows.length - 1, onclick: () => move(1) }, '↓')]),
    el('button', { title: t('database.duplicate_row', '복제'), onclick: () => dbWrite({ type: 'databaseDuplicateRow', docId: row.id }) }, '⧉'),
    el('button', { title: t('database.delete_row', '행 삭제'), onclick: () => dbWrite({ type: 'databaseDeleteRow', docId: row.id }) }, '×'));
}

function showDatabase(payload) {
  const view = $('db-view');
  clearTimeout(dbRetry);
  dbPayload = null;
  $('db-tools').hidden = true;
  $('db-views').replaceChildren();
  if (payload && payload.pending) {
    dbRetry = setTimeout(loadDatabase, 1500);
    return view.replaceChildren(el('p', { className: 'muted' }, t('database.pending', '이 데이터베이스가 도착하기를 기다리는 중…')));
  }
  if (!payload) return view.replaceChildren(el('p', { className: 'muted' }, t('database.missing', '이 데이터베이스는 비어 있거나 삭제되었습니다.')));
  dbPayload = payload;
  $('db-tools').hidden = false;
  for (const id of ['db-add', 'db-template', 'db-adopt']) $(id).hidden = !dbSupport.create;
  const cur = dbViews(payload);
  const cols = (payload.schema && payload.schema.columns) || payload.columns || [];
  const rows = payload.rows || [];
  const focused = document.activeElement && document.activeElement.dataset.key;
  const head = el('tr', {}, el('th', {}, t('database.title', '제목')), ...cols.map(dbHead), ...(dbSupport.rowActions ? [el('th')] : []));
  const trs = rows.map((row, i) => {
    const name = el('input', { type: 'text', value: row.title || '', onchange: () =>
      request({ type: 'renameDocument', docId: row.id, title: name.value }, 'databaseAck', dbAcked) });
    name.dataset.key = row.id + '|';
    const open = el('button', { onclick: () => post({ type: 'openNoteLink', docId: row.id }) }, '↗');
    return el('tr', {}, el('td', {}, el('div', { className: 'row-title' }, name, open)), ...cols.map(c => dbCell(row, c)),
      ...(dbSupport.rowActions ? [dbRowActions(rows, i, !!(cur && cur.sort))] : []));
  });
  view.replaceChildren(el('table', {}, el('thead', {}, head), el('tbody', {}, ...trs)));
  const again = focused && [...view.querySelectorAll('[data-key]')].find(e => e.dataset.key === focused);
  if (again) again.focus();
}

function dbAcked(r) {
  if (!r.ok) notice(t('database.write_failed', '변경을 저장하지 못했습니다.'));
  loadDatabase();
}

function loadDatabase() {
  request({ type: 'databaseGet', databaseId, viewId: dbViewId }, 'databaseResult', r => showDatabase(r.payload));
}

// Notes found by title (or the newest, for an empty search) are offered to become rows.
function dbAdopt() {
  const query = prompt(t('database.adopt_prompt', '추가할 노트 찾기 (비우면 최근 노트)'));
  if (query === null) return;
  request(query.trim() ? { type: 'searchDocuments', query, notesOnly: true } : { type: 'listDocuments', notesOnly: true }, 'documentsResult', r => {
    const picker = $('db-picker');
    const taken = new Set(((dbPayload && dbPayload.rows) || []).map(x => x.id));
    const docs = (r.docs || []).filter(d => d.id !== databaseId && !taken.has(d.id));
    if (!docs.length) return notice(t('database.no_match', '노트를 찾지 못했습니다.'));
    const boxes = docs.map(d => el('input', { type: 'checkbox', value: d.id }));
    picker.replaceChildren(...docs.map((d, i) => el('label', {}, boxes[i], d.title || d.id)),
      el('button', { onclick: () => {
        picker.hidden = true;
        dbWrite({ type: 'databaseAdoptNotes', docIds: boxes.filter(b => b.checked).map(b => b.value) });
      } }, t('database.adopt', '행으로 추가')),
      el('button', { onclick: () => { picker.hidden = true; } }, t('database.cancel', '취소')));
    picker.hidden = false;
  });
}

// The route's start: the remembered view, the tool buttons and the host's support message.
function startDatabase() {
  try { dbViewId = sessionStorage.getItem('db-view:' + databaseId) || ''; } catch { /* the default view */ }
  $('db-add-column').onclick = () => {
    const cols = (dbPayload.schema && dbPayload.schema.columns) || [];
    dbSetSchema(all => all.concat({ id: dbNewId(), name: t('database.new_column', '열') + ' ' + (cols.length + 1), type: 'text' }));
  };
  // The template opens in the editor; new rows start from its body.
  $('db-template').onclick = () => request({ type: 'databaseCreateTemplate', databaseId }, 'databaseAck', r => {
    if (r.ok && r.id) post({ type: 'openNoteLink', docId: r.id });
    else dbAcked(r);
  });
  $('db-adopt').onclick = dbAdopt;
  handlers.setDatabaseSupport = m => {
    dbSupport = m;
    if (dbPayload) showDatabase(dbPayload);
  };
}

// ── #sheet-convert ────────────────────────────────────────────────────────
// CSV is converted here both ways, and so is .xlsx through SheetJS (the npm package @e965/xlsx,
// whose xlsx.mini.min.js the app's build copies beside this page under xlsx/), loaded on the
// first .xlsx request.

function base64ToBytes(b64) {
  const bin = atob(b64 || '');
  const bytes = new Uint8Array(bin.length);
  for (let i = 0; i < bin.length; i++) bytes[i] = bin.charCodeAt(i);
  return bytes;
}

function bytesToBase64(bytes) {
  let bin = '';
  for (let i = 0; i < bytes.length; i += 0x8000) bin += String.fromCharCode.apply(null, bytes.subarray(i, i + 0x8000));
  return btoa(bin);
}

function decodeText(bytes) {
  return new TextDecoder('utf-8').decode(bytes);
}

function parseCsv(text) {
  text = text.replace(/^\ufeff/, '');
  const firstLine = text.split(/\r?\n/, 1)[0];
  const count = ch => firstLine.split(ch).length;
  const sep = [';', '\t'].reduce((best, ch) => (count(ch) > count(best) ? ch : best), ',');
  const rows = [];
  let row = [], field = '', quoted = false;
  for (let i = 0; i < text.length; i++) {
    const ch = text[i];
    if (quoted) {
      if (ch === '"' && text[i + 1] === '"') { field += '"'; i++; }
      else if (ch === '"') quoted = false;
      else field += ch;
    } else if (ch === '"') quoted = true;
    else if (ch === sep) { row.push(field); field = ''; }
    else if (ch === '\n' || ch === '\r') {
      if (ch === '\r' && text[i + 1] === '\n') i++;
      row.push(field); rows.push(row); row = []; field = '';
    } else field += ch;
  }
  if (field || row.length) { row.push(field); rows.push(row); }
  return rows;
}

function toCsv(rows) {
  return rows.map(r => (Array.isArray(r) ? r : []).map(v => {
    const s = cellText(v);
    return /[",\r\n]|^\s|\s$/.test(s) ? '"' + s.replace(/"/g, '""') + '"' : s;
  }).join(',')).join('\r\n') + '\r\n';
}

let xlsxLoad = null;
function withXlsx(done) {
  if (!xlsxLoad) xlsxLoad = new Promise(resolve => {
    const script = el('script', { src: 'xlsx/xlsx.mini.min.js' });
    script.onload = () => resolve(window.XLSX || null);
    script.onerror = () => { xlsxLoad = null; resolve(null); };
    document.head.append(script);
  });
  xlsxLoad.then(done);
}

// Every sheet of the workbook, each cell as the text Excel shows; a sheet's rows start at A1.
// A formula keeps only its value and merged cells come apart: both are named as unsupported.
function readXlsx(X, bytes) {
  const wb = X.read(bytes, { type: 'array' });
  const unsupported = new Set();
  const sheets = wb.SheetNames.map((name, i) => {
    const ws = wb.Sheets[name] || {};
    if ((ws['!merges'] || []).length) unsupported.add('merged_cells');
    if (Object.keys(ws).some(k => k[0] !== '!' && ws[k] && ws[k].f)) unsupported.add('formulas');
    const range = ws['!ref'] && X.utils.encode_range({ s: { r: 0, c: 0 }, e: X.utils.decode_range(ws['!ref']).e });
    const rows = range ? X.utils.sheet_to_json(ws, { header: 1, raw: false, defval: '', blankrows: true, range }) : [];
    return { id: 'sheet' + (i + 1), name, rows: rows.map(r => {
      const cells = r.map(v => (v == null ? '' : String(v)));
      while (cells.length && cells[cells.length - 1] === '') cells.pop();
      return cells;
    }) };
  });
  return { content: { sheets }, unsupported: [...unsupported] };
}

// A workbook with every sheet; a cell that reads as a plain number is written as one. Sheet names
// lose the characters Excel refuses and stay within its 31 characters, each once.
function writeXlsx(X, content) {
  const wb = X.utils.book_new(), used = new Set();
  content.sheets.forEach((sheet, i) => {
    const base = String(sheet.name || '').replace(/[\\/?*:[\]]/g, '_').replace(/^'+|'+$/g, '').slice(0, 31) || 'Sheet' + (i + 1);
    let name = base;
    for (let n = 2; used.has(name.toLowerCase()); n++) name = base.slice(0, 28) + ' ' + n;
    used.add(name.toLowerCase());
    const rows = sheet.rows.map(r => (Array.isArray(r) ? r : []).map(v => {
      const s = cellText(v), n = Number(s);
      return s === '' ? null : isFinite(n) && String(n) === s ? n : s;
    }));
    X.utils.book_append_sheet(wb, X.utils.aoa_to_sheet(rows), name);
  });
  return new Uint8Array(X.write(wb, { type: 'array', bookType: 'xlsx', bookSST: true, compression: true }));
}

const sheetHandlers = {
  convertSpreadsheetFile(m) {
    const reply = { type: 'spreadsheetFileConverted', requestId: m.requestId, spaceId: m.spaceId,
      ok: false, contentJson: null, unsupported: [], notes: [] };
    if (m.format === 'xlsx') return withXlsx(X => {
      try {
        if (!X) throw new Error('no xlsx reader');
        const read = readXlsx(X, base64ToBytes(m.base64));
        if (!read.content.sheets.length) throw new Error('no sheets');
        post(Object.assign(reply, { ok: true, contentJson: JSON.stringify(read.content), unsupported: read.unsupported }));
      } catch {
        post(Object.assign(reply, { error: 'unreadable' }));
      }
    });
    if (m.format !== 'csv') return post(Object.assign(reply, { error: 'unsupported_format' }));
    try {
      const name = (m.fileName || 'Sheet1').replace(/\.[^.]*$/, '') || 'Sheet1';
      const content = { sheets: [{ id: 'sheet1', name, rows: parseCsv(decodeText(base64ToBytes(m.base64))) }] };
      post(Object.assign(reply, { ok: true, contentJson: JSON.stringify(content) }));
    } catch {
      post(Object.assign(reply, { error: 'unreadable' }));
    }
  },
  exportSpreadsheet(m) {
    const reply = { type: 'spreadsheetExported', requestId: m.requestId, spaceId: m.spaceId, docId: m.docId,
      ok: false, base64: null, suggestedName: '', notes: [] };
    if (m.format !== 'csv' && m.format !== 'xlsx') return post(Object.assign(reply, { error: 'unsupported_format' }));
    const content = parseSheet(m.contentJson);
    if (!content) return post(Object.assign(reply, { error: 'unreadable' }));
    const sheet = content.sheets.find(s => s.id === m.sheetId) || content.sheets[0];
    const stem = (m.title || sheet.name || 'sheet').replace(/[\\/:*?"<>|]/g, '_');
    // An .xlsx holds every sheet.
    if (m.format === 'xlsx') return withXlsx(X => {
      try {
        if (!X) throw new Error('no xlsx writer');
        post(Object.assign(reply, { ok: true, base64: bytesToBase64(writeXlsx(X, content)), suggestedName: stem + '.xlsx' }));
      } catch {
        post(Object.assign(reply, { error: 'unreadable' }));
      }
    });
    // A CSV holds one sheet; the others are named in the notes.
    const notes = content.sheets.length > 1 ? ['export_dropped:other_sheets'] : [];
    const bytes = new TextEncoder().encode('\ufeff' + toCsv(sheet.rows));
    post(Object.assign(reply, { ok: true, base64: bytesToBase64(bytes), suggestedName: stem + '.csv', notes }));
  },
};

// ── start ─────────────────────────────────────────────────────────────────

post({ type: 'ready' });
let route = location.hash.slice(1);
try { route = decodeURIComponent(route); } catch { /* kept as written */ }
if (route === 'sheet-convert') {
  Object.assign(handlers, sheetHandlers);
} else if (route === 'graph') {
  $('graph').hidden = false;
  $('graph-refresh').onclick = loadGraph;
  loadGraph();
} else if (route === 'dashboard') {
  $('dashboard').hidden = false;
  $('dash-add').onclick = () => { $('dash-form').hidden = !$('dash-form').hidden; };
  $('dash-form').onsubmit = addWidget;
  handlers.setDashboardSupport = m => { dashboardState.edit = !!m.edit; showDashboard(); };
  handlers.dashboardChanged = loadDashboard;
  loadDashboard();
} else if (route.startsWith('database:')) {
  databaseId = route.slice('database:'.length);
  $('database').hidden = false;
  $('db-add').onclick = () => request({ type: 'databaseCreateRow', databaseId }, 'databaseAck', dbAcked);
  startDatabase();
  handlers.databasesChanged = loadDatabase;
  loadDatabase();
} else {
  $('editor').hidden = false;
  document.execCommand('defaultParagraphSeparator', false, 'p');
  Object.assign(handlers, editorHandlers);
  showDoc(false);
}
