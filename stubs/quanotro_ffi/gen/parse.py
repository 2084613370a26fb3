"""Reads the C# bindings (src/uniffi/quanotro_ffi) and returns the native contract they use:
records (field order and converters), entry points (argument and result converters, error or not)
and the checksum numbers. gen.py turns it into Rust."""
import os, re, sys, json

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), '../../..'))
BIND = os.path.join(ROOT, 'src/uniffi/quanotro_ffi')
CSPROJ = os.path.join(ROOT, 'src/SoldaNex/SoldaNex.csproj')

def built_files():
    """The binding files the csproj compiles: all but those it removes."""
    files = sorted(f for f in os.listdir(BIND) if f.endswith('.cs'))
    removed = set(re.findall(r'<Compile Remove="\.\./uniffi/quanotro_ffi/([^"*]+)"', open(CSPROJ).read()))
    return [f for f in files if f not in removed]

def balanced(s, i):
    """s[i] == '(' ; returns index just past the matching ')'."""
    depth = 0
    while True:
        c = s[i]
        if c == '(': depth += 1
        elif c == ')':
            depth -= 1
            if depth == 0: return i + 1
        elif c == '"':
            i += 1
            while s[i] != '"':
                if s[i] == '\\': i += 1
                i += 1
        i += 1

def split_top(s):
    out, depth, cur = [], 0, ''
    for c in s:
        if c in '([{<': depth += 1
        if c in ')]}>': depth -= 1
        if c == ',' and depth == 0:
            out.append(cur.strip()); cur = ''
        else: cur += c
    if cur.strip(): out.append(cur.strip())
    return out

def strip_comments(t):
    t = re.sub(r'/\*.*?\*/', '', t, flags=re.S)
    return re.sub(r'//[^\n]*', '', t)

NATIVE = re.compile(r'\b(?:_UniFFILib|UniffiGeneratedClasses|UniFFILib|_UniffiLib)\.(uniffi_quanotro_(?:ffi|app)_fn_\w+|quanotro_ffi_fn_\w+)\s*\(')
DECL = re.compile(r'(?:public|internal|private|protected)\s+(?:static\s+)?(?:override\s+)?[\w<>\[\]?,. ]+?\s+(\w+)\s*\([^;{]*?\)\s*(?:=>|\{)')
EXTERN = re.compile(r'static\s+extern\s+(\w+)\s+(uniffi_quanotro_ffi_\w+|ffi_quanotro_ffi_\w+)\s*\(([^)]*)\)')

def norm(name):
    name = name.replace('uniffi_quanotro_app_fn_', 'uniffi_quanotro_ffi_fn_')
    if name.startswith('quanotro_ffi_fn_'): name = 'uniffi_' + name
    return name

def parse(files=None):
    files = files or built_files()
    texts = {f: strip_comments(open(os.path.join(BIND, f), encoding='utf-8-sig').read()) for f in files}
    records, enums, entries, externs = {}, {}, {}, {}
    for t in texts.values():
        for m in re.finditer(r'enum\s+(\w+)\s*(?::\s*\w+\s*)?\{([^}]*)\}', t):
            enums[m.group(1)] = [v.strip().split('=')[0].strip() for v in m.group(2).split(',') if v.strip()]
    for f, t in texts.items():
        for m in re.finditer(r'class\s+FfiConverterType(\w+)\s*:\s*FfiConverterRustBuffer<\s*(\w+)\s*>', t):
            name = m.group(1)
            body = t[m.end():]
            wm = re.search(r'void\s+Write\(\s*' + name + r'\s+value\s*,\s*BigEndianStream\s+stream\)\s*\{', body)
            rm = re.search(r'\bRead\(BigEndianStream\s+stream\)\s*\{', body)
            nxt = re.search(r'class\s+FfiConverter', body)
            lim = nxt.start() if nxt else len(body)
            if not wm or wm.start() > lim: continue
            wbody = body[wm.end():lim]
            fields = re.findall(r'FfiConverter(\w+)\.INSTANCE\.Write\(\s*value\.@?(\w+)\s*,', wbody)
            rbody = body[rm.end():lim] if rm else ''
            reads = re.findall(r'FfiConverter(\w+)\.INSTANCE\.Read\(stream\)', rbody[:rbody.find('AllocationSize') if 'AllocationSize' in rbody else None])
            kind = 'enum' if name in enums and not fields else 'record'
            if kind == 'record' and [c for c, _ in fields] != reads:
                print(f'warn: {name} in {f}: write/read differ {fields} {reads}', file=sys.stderr)
            rec = {'kind': kind, 'fields': fields, 'file': f}
            if name in records and records[name]['fields'] != fields:
                print(f'warn: {name} differs in {records[name]["file"]} and {f}', file=sys.stderr)
            records.setdefault(name, rec)
        for m in EXTERN.finditer(t):
            ps = [a.strip().split() for a in m.group(3).split(',') if a.strip()]
            externs[m.group(2)] = {'ret': m.group(1), 'params': [(p[-2], p[-1].lstrip('@')) for p in ps if p[-1] != '_uniffi_out_err']}
        for m in NATIVE.finditer(t):
            name = norm(m.group(1))
            end = balanced(t, m.end() - 1)
            args = split_top(t[m.end():end - 1])
            # enclosing member: last declaration before the call
            decls = list(DECL.finditer(t, max(0, m.start() - 4000), m.start()))
            start = decls[-1].start() if decls else max(0, m.start() - 1500)
            seg = t[start:m.start()]
            lifts = re.findall(r'FfiConverter(\w+)\.INSTANCE\.Lift\(', seg)
            ret = lifts[-1] if lifts else None
            if ret is None and re.search(r'new\s+(QuanotroApp|QuanotroVaults|SpeechModels|SpeechSession|EmbedModelFfi)\s*\(\s*_UniffiHelpers', seg):
                ret = 'Type' + re.search(r'new\s+(QuanotroApp|QuanotroVaults|SpeechModels|SpeechSession|EmbedModelFfi)\s*\(\s*_UniffiHelpers', seg).group(1)
            err = 'RustCallWithError' in seg
            al = []
            for a in args:
                a = a.replace('@', '')
                if re.fullmatch(r'(ref\s+)?(_status|status|_uniffi_out_err)', a): continue
                cm = re.match(r'FfiConverter(\w+)\.INSTANCE\.Lower\(', a)
                if cm: al.append(cm.group(1))
                elif re.fullmatch(r'thisPtr|ptr|this\.pointer|pointer', a): al.append('self')
                else: al.append('raw:' + a)
            e = {'args': al, 'ret': ret, 'err': err, 'file': f, 'member': decls[-1].group(1) if decls else None}
            if name in entries and (entries[name]['args'], entries[name]['ret'], entries[name]['err']) != (al, ret, err):
                print(f'warn: {name} differs: {entries[name]} vs {e}', file=sys.stderr)
            entries.setdefault(name, e)
    checks = {}
    t = texts.get('_UniFFILib.Checksums.cs') or strip_comments(open(os.path.join(BIND, '_UniFFILib.Checksums.cs')).read())
    for m in re.finditer(r'checksum = (uniffi_quanotro_ffi_checksum_\w+)\(\);\s*if \(checksum != (\d+)\)', t):
        checks[m.group(1)] = int(m.group(2))
    for n, e in entries.items():
        x = externs.get(n)
        e['params'] = [p for _, p in x['params']][1 if 'self' in e['args'] else 0:] if x else None
    return {'records': records, 'enums': enums, 'entries': entries, 'externs': externs, 'checksums': checks,
            'files': files}

if __name__ == '__main__':
    r = parse()
    print(len(r['records']), len(r['entries']), len(r['checksums']), len(r['externs']), file=sys.stderr)
    json.dump(r, sys.stdout, indent=1)
