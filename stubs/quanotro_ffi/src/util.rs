//! Small helpers: time, ids, SHA-256 for the password check, files.

use std::collections::hash_map::RandomState;
use std::hash::{BuildHasher, Hasher};
use std::path::Path;
use std::sync::atomic::{AtomicU64, Ordering};
use std::time::{SystemTime, UNIX_EPOCH};

pub fn now_ms() -> i64 {
    SystemTime::now().duration_since(UNIX_EPOCH).map(|d| d.as_millis() as i64).unwrap_or(0)
}

static COUNTER: AtomicU64 = AtomicU64::new(0);

/// 16 random bytes (std only: the randomly keyed SipHash of the OS-seeded RandomState).
pub fn random_bytes() -> [u8; 16] {
    let mut out = [0u8; 16];
    for half in 0..2 {
        let mut h = RandomState::new().build_hasher();
        h.write_u64(COUNTER.fetch_add(1, Ordering::Relaxed));
        h.write_i64(now_ms());
        h.write_u32(std::process::id());
        out[half * 8..half * 8 + 8].copy_from_slice(&h.finish().to_le_bytes());
    }
    out
}

pub fn hex(b: &[u8]) -> String {
    b.iter().map(|x| format!("{x:02x}")).collect()
}

/// A random id in the 8-4-4-4-12 form.
pub fn new_id() -> String {
    let h = hex(&random_bytes());
    format!("{}-{}-{}-{}-{}", &h[0..8], &h[8..12], &h[12..16], &h[16..20], &h[20..32])
}

pub fn sha256(data: &[u8]) -> [u8; 32] {
    const K: [u32; 64] = [
        0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
        0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
        0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
        0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
        0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
        0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
        0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
        0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2,
    ];
    let mut h: [u32; 8] = [
        0x6a09e667, 0xbb67ae85, 0x3c6ef372, 0xa54ff53a, 0x510e527f, 0x9b05688c, 0x1f83d9ab, 0x5be0cd19,
    ];
    let mut msg = data.to_vec();
    let bits = (data.len() as u64).wrapping_mul(8);
    msg.push(0x80);
    while msg.len() % 64 != 56 {
        msg.push(0);
    }
    msg.extend_from_slice(&bits.to_be_bytes());
    for chunk in msg.chunks(64) {
        let mut w = [0u32; 64];
        for i in 0..16 {
            w[i] = u32::from_be_bytes([chunk[4 * i], chunk[4 * i + 1], chunk[4 * i + 2], chunk[4 * i + 3]]);
        }
        for i in 16..64 {
            let s0 = w[i - 15].rotate_right(7) ^ w[i - 15].rotate_right(18) ^ (w[i - 15] >> 3);
            let s1 = w[i - 2].rotate_right(17) ^ w[i - 2].rotate_right(19) ^ (w[i - 2] >> 10);
            w[i] = w[i - 16].wrapping_add(s0).wrapping_add(w[i - 7]).wrapping_add(s1);
        }
        let mut a = h;
        for i in 0..64 {
            let s1 = a[4].rotate_right(6) ^ a[4].rotate_right(11) ^ a[4].rotate_right(25);
            let ch = (a[4] & a[5]) ^ (!a[4] & a[6]);
            let t1 = a[7].wrapping_add(s1).wrapping_add(ch).wrapping_add(K[i]).wrapping_add(w[i]);
            let s0 = a[0].rotate_right(2) ^ a[0].rotate_right(13) ^ a[0].rotate_right(22);
            let maj = (a[0] & a[1]) ^ (a[0] & a[2]) ^ (a[1] & a[2]);
            let t2 = s0.wrapping_add(maj);
            a = [t1.wrapping_add(t2), a[0], a[1], a[2], a[3].wrapping_add(t1), a[4], a[5], a[6]];
        }
        for i in 0..8 {
            h[i] = h[i].wrapping_add(a[i]);
        }
    }
    let mut out = [0u8; 32];
    for i in 0..8 {
        out[4 * i..4 * i + 4].copy_from_slice(&h[i].to_be_bytes());
    }
    out
}

/// The stored password check: SHA-256 over salt and password, iterated.
pub fn password_hash(salt: &str, password: &str) -> String {
    let mut d = sha256(format!("{salt}\u{0}{password}").as_bytes());
    for _ in 0..20_000 {
        let mut v = d.to_vec();
        v.extend_from_slice(salt.as_bytes());
        d = sha256(&v);
    }
    hex(&d)
}

/// Writes through a temporary file and a rename, so a reader never sees half a file.
pub fn write_atomic(path: &Path, data: &[u8]) -> std::io::Result<()> {
    if let Some(p) = path.parent() {
        std::fs::create_dir_all(p)?;
    }
    let tmp = path.with_extension(format!("tmp{}", COUNTER.fetch_add(1, Ordering::Relaxed)));
    std::fs::write(&tmp, data)?;
    std::fs::rename(&tmp, path)
}

pub fn read_string(path: &Path) -> Option<String> {
    std::fs::read_to_string(path).ok()
}

/// Size in bytes of everything under a path.
pub fn tree_size(path: &Path) -> u64 {
    match std::fs::metadata(path) {
        Ok(m) if m.is_file() => m.len(),
        Ok(m) if m.is_dir() => std::fs::read_dir(path)
            .map(|rd| rd.flatten().map(|e| tree_size(&e.path())).sum())
            .unwrap_or(0),
        _ => 0,
    }
}

/// The files a path holds with their sizes: a folder's (recursively), a zip's (its central
/// directory's names), or the file itself.
pub fn listed_files(path: &Path) -> Vec<(String, u64)> {
    if path.is_dir() {
        let rd = std::fs::read_dir(path).into_iter().flatten().flatten();
        return rd.flat_map(|e| listed_files(&e.path())).collect();
    }
    let size = std::fs::metadata(path).map(|m| m.len()).unwrap_or(0);
    let is_zip = path.extension().is_some_and(|x| x.eq_ignore_ascii_case("zip"));
    match (is_zip, zip_names(path)) {
        (true, Some(names)) => names,
        _ if path.is_file() => vec![(path.to_string_lossy().to_string(), size)],
        _ => vec![],
    }
}

/// A zip's entries (name, uncompressed size), read from its end-of-directory record and directory.
fn zip_names(path: &Path) -> Option<Vec<(String, u64)>> {
    use std::io::{Read, Seek, SeekFrom};
    let mut f = std::fs::File::open(path).ok()?;
    let tail_len = f.metadata().ok()?.len().min(65_557);
    f.seek(SeekFrom::End(-(tail_len as i64))).ok()?;
    let mut tail = vec![0; tail_len as usize];
    f.read_exact(&mut tail).ok()?;
    let u16at = |b: &[u8], i: usize| b.get(i..i + 2).map_or(0, |x| u16::from_le_bytes([x[0], x[1]]) as usize);
    let u32at = |b: &[u8], i: usize| b.get(i..i + 4).map_or(0, |x| u32::from_le_bytes([x[0], x[1], x[2], x[3]]) as usize);
    let e = (0..tail.len().saturating_sub(21)).rev().find(|&i| tail[i..i + 4] == [0x50, 0x4b, 0x05, 0x06])?;
    f.seek(SeekFrom::Start(u32at(&tail, e + 16) as u64)).ok()?;
    let mut dir = vec![0; u32at(&tail, e + 12)];
    f.read_exact(&mut dir).ok()?;
    let (mut at, mut out) = (0, vec![]);
    for _ in 0..u16at(&tail, e + 10) {
        let n = u16at(&dir, at + 28);
        let name = dir.get(at + 46..at + 46 + n)?;
        if !name.ends_with(b"/") {
            out.push((String::from_utf8_lossy(name).to_string(), u32at(&dir, at + 24) as u64));
        }
        at += 46 + n + u16at(&dir, at + 30) + u16at(&dir, at + 32);
    }
    Some(out)
}

/// Copies a folder tree; returns the number of files copied.
pub fn copy_tree(from: &Path, to: &Path) -> std::io::Result<u32> {
    let mut n = 0;
    std::fs::create_dir_all(to)?;
    for e in std::fs::read_dir(from)? {
        let e = e?;
        let target = to.join(e.file_name());
        if e.file_type()?.is_dir() {
            n += copy_tree(&e.path(), &target)?;
        } else {
            std::fs::copy(e.path(), &target)?;
            n += 1;
        }
    }
    Ok(n)
}

/// A file name safe on every platform.
pub fn safe_name(s: &str) -> String {
    let t: String = s
        .chars()
        .map(|c| if "<>:\"/\\|?*".contains(c) || (c as u32) < 32 { '_' } else { c })
        .collect();
    let t = t.trim().trim_end_matches('.').to_string();
    if t.is_empty() { "file".into() } else { t }
}

/// A short human key phrase (for the vault's key-phrase page; the stand-in has no keys).
pub fn key_phrase() -> String {
    const WORDS: [&str; 32] = [
        "amber", "birch", "cedar", "delta", "ember", "fjord", "grove", "harbor", "island", "juniper",
        "kettle", "lantern", "meadow", "north", "orchid", "pebble", "quartz", "river", "saffron",
        "timber", "umber", "valley", "willow", "xenon", "yonder", "zephyr", "anchor", "beacon",
        "canyon", "dune", "echo", "falcon",
    ];
    // Five words, as the window's texts say.
    random_bytes().iter().take(5).map(|x| WORDS[(*x as usize) % WORDS.len()]).collect::<Vec<_>>().join(" ")
}
