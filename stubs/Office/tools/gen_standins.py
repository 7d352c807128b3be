#!/usr/bin/env python3
# Dev tool (not compiled): regenerates StandIns.Generated.cs of a stub folder from its Types*.cs.
# Usage: cd stubs && python3 Office/tools/gen_standins.py Word Office
"""Generate stand-in classes for interfaces marked '// standin: ClassName' in Types*.cs of a stub folder.
Members already written in the folder's hand-written partial classes are skipped."""
import re, sys, os, glob
folder = sys.argv[1]
ns_default = None
ifaces = {}   # name -> (bases, members, ns)
marks = []    # (classname, iface, ns)
extra_dirs = sys.argv[2:]  # other stub folders whose interfaces may be bases
def parse(path, record_marks):
    global ns_default
    text = open(path).read()
    ns = None
    pending = None
    lines = text.split('\n')
    i = 0
    cur = None
    depth = 0
    for ln in lines:
        s = ln.strip()
        m = re.match(r'namespace\s+([\w.]+)', s)
        if m: ns = m.group(1)
        m = re.match(r'//\s*standin:\s*(\w+)', s)
        if m: pending = m.group(1); continue
        m = re.match(r'public\s+(?:partial\s+)?interface\s+(\w+)\s*(?::\s*([^{]+))?', s)
        if m:
            name = m.group(1)
            bases = [b.strip() for b in (m.group(2) or '').split(',') if b.strip()]
            cur = name
            if name in ifaces: ifaces[name][0].extend(bases)
            else: ifaces[name] = (bases, [], ns)
            if pending and record_marks and not any(x[1] == name for x in marks): marks.append((pending, name, ns))
            pending = None
            continue
        if cur:
            if s.startswith('}') and not s.startswith('});'):
                if s == '}': cur = None
                continue
            if not s or s.startswith('//') or s.startswith('[') and s.endswith(']') or s == '{': continue
            ifaces[cur][1].append(re.sub(r'^\[[^\]]*\]\s*', '', s))
for p in glob.glob(os.path.join(folder, 'Types*.cs')): parse(p, True)
for d in extra_dirs:
    for p in glob.glob(os.path.join(d, 'Types*.cs')): parse(p, False)
# hand-written members per class
hand = {}
for p in glob.glob(os.path.join(folder, '*.cs')):
    if p.endswith('.Generated.cs') or os.path.basename(p).startswith('Types'): continue
    text = open(p).read()
    for m in re.finditer(r'partial\s+class\s+(\w+)[^{]*\{', text):
        start = m.end(); d = 1; j = start
        while d and j < len(text):
            if text[j] == '{': d += 1
            elif text[j] == '}': d -= 1
            j += 1
        body = text[start:j]
        names = hand.setdefault(m.group(1), set())
        # only depth-0 member declarations
        dd = 0; buf = ''
        for ch in body:
            if ch == '{':
                if dd == 0: buf += '{'
                dd += 1
            elif ch == '}': dd -= 1
            elif dd == 0: buf += ch
        for mm in re.finditer(r'([\w.]+)\s*(?:\(|\{|=>)', buf):
            names.add(mm.group(1).split('.')[-1])
        for mm in re.finditer(r'event\s+[\w.<>]+\s+(\w+)', buf): names.add(mm.group(1))
        for mm in re.finditer(r'this\s*\[', buf): names.add('this')
def allmembers(name, seen=None):
    seen = seen or set()
    if name in seen or name not in ifaces: return []
    seen.add(name)
    bases, mem, ns = ifaces[name]
    out = [(name, x) for x in mem]
    for b in bases:
        if b.split('.')[-1] == 'IEnumerable' and 'IEnumerable' not in seen:
            seen.add('IEnumerable'); out.append(('IEnumerable', 'IEnumerator GetEnumerator();'))
        out += allmembers(b.split('.')[-1], seen)
    return out
def split_params(p):
    out, d, cur = [], 0, ''
    for ch in p:
        if ch in '(<[': d += 1
        if ch in ')>]': d -= 1
        if ch == ',' and d == 0: out.append(cur); cur = ''
        else: cur += ch
    if cur.strip(): out.append(cur)
    return [x.strip() for x in out]
def pname(prm):
    prm = re.sub(r'\s*=.*$', '', prm)
    return prm.split()[-1]
res = ['// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).',
       '// Stands in for the host program objects named by the interfaces they implement.', 'using System;', 'using System.Collections;', 'using System.Runtime.InteropServices;', 'using Microsoft.Office.Core;', 'using OfficeStandIn;', '']
bynames = {}
for cls, iface, ns in marks:
    members = allmembers(iface)
    names_seen = {}
    for owner, m in members:
        kind = 'event' if m.startswith('event ') else ('prop' if '{' in m else 'method')
        nm = (re.search(r'event\s+[\w.<>]+\s+(\w+)', m) or re.search(r'(this)\s*\[', m) or re.search(r'(\w+)\s*(?:\(|\{)', m)).group(1)
        names_seen.setdefault(nm, set()).add(kind)
    body = []
    done = set()
    h = hand.get(cls, set())
    for owner, m in members:
        key = (owner, m)
        if key in done: continue
        done.add(key)
        if m.startswith('event '):
            mm = re.match(r'event\s+([\w.<>]+)\s+(\w+)', m); typ, nm = mm.groups()
            if nm in h: continue
            if len(names_seen[nm]) > 1 or ('ev:'+nm) in done:
                body.append(f'        event {typ} {owner}.{nm} {{ add {{ }} remove {{ }} }}')
            else:
                body.append(f'        public event {typ} {nm};'); done.add('ev:'+nm)
            continue
        mi = re.match(r'(.+?)\s+this\s*\[(.*)\]\s*\{(.*)\}', m)
        if mi:
            if 'this' in h: continue
            typ, prm, acc = mi.groups()
            if ('idx', prm) in done: continue
            done.add(('idx', prm))
            accs = ' '.join(['get => throw new NotSupportedException("' + cls + ' index");' if 'get' in acc else '', 'set => throw new NotSupportedException();' if 'set' in acc else ''])
            body.append(f'        public {typ} this[{prm}] {{ {accs} }}')
            continue
        mp = re.match(r'(.+?)\s+(\w+)\s*\{(.*)\}', m)
        if mp and '(' not in mp.group(1):
            typ, nm, acc = mp.groups()
            if nm in h or ('p:'+nm) in done: continue
            done.add('p:'+nm)
            parts = []
            if 'get' in acc: parts.append(f'get => Get<{typ}>("{nm}");')
            if 'set' in acc: parts.append(f'set => Set("{nm}", value);')
            if len(names_seen[nm]) > 1:
                body.append(f'        {typ} {owner}.{nm} {{ {" ".join(parts)} }}')
            else:
                body.append(f'        public {typ} {nm} {{ {" ".join(parts)} }}')
            continue
        mm = re.match(r'(.+?)\s+(\w+)\s*\((.*)\)\s*;', m)
        if mm:
            typ, nm, prm = mm.groups()
            if nm in h: continue
            sig = (nm, prm)
            if sig in done: continue
            done.add(sig)
            ps = split_params(prm)
            outs = [pname(p) for p in ps if p.startswith('out ')]
            pre = ''.join(f'{o} = default; ' for o in outs)
            expl = len(names_seen[nm]) > 1
            head = f'{typ} {owner}.{nm}({prm})' if expl else f'public {typ} {nm}({prm})'
            if expl: head = re.sub(r'\s*=\s*[^,)]+', '', head)
            if typ == 'void':
                body.append(f'        {head} {{ {pre}}}')
            else:
                body.append(f'        {head} {{ {pre}throw new NotSupportedException("{cls}.{nm}"); }}')
            continue
        body.append('        // ? ' + m)
    bynames.setdefault(ns, []).append(f'    public partial class {cls} : StandInObject, {iface}\n    {{\n' + '\n'.join(body) + '\n    }\n')
for ns, cl in bynames.items():
    res.append(f'namespace {ns}\n{{')
    res += cl
    res.append('}')
open(os.path.join(folder, 'StandIns.Generated.cs'), 'w').write('\n'.join(res) + '\n')
print('generated', len(marks), 'classes')
