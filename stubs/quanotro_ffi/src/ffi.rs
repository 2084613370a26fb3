//! The UniFFI-shaped boundary: RustBuffer, the call status, the error type and the big-endian
//! wire format that the C# converters read and write.

use std::collections::BTreeMap;
use std::panic::{catch_unwind, AssertUnwindSafe};

/// `{ ulong capacity; ulong len; IntPtr data; }` on the C# side.
#[repr(C)]
pub struct RustBuffer {
    pub capacity: u64,
    pub len: u64,
    pub data: *mut u8,
}

impl Default for RustBuffer {
    fn default() -> Self {
        RustBuffer { capacity: 0, len: 0, data: std::ptr::null_mut() }
    }
}

impl RustBuffer {
    pub fn from_vec(v: Vec<u8>) -> RustBuffer {
        let mut v = std::mem::ManuallyDrop::new(v);
        RustBuffer { capacity: v.capacity() as u64, len: v.len() as u64, data: v.as_mut_ptr() }
    }
    /// Takes the buffer back; it must have come from `from_vec` (or rustbuffer_alloc).
    pub fn into_vec(self) -> Vec<u8> {
        if self.data.is_null() {
            return Vec::new();
        }
        unsafe { Vec::from_raw_parts(self.data, self.len as usize, self.capacity as usize) }
    }
}

/// `{ sbyte code; RustBuffer error_buf; }`: 0 ok, 1 error (a QuanotroError), 2 panic (a message).
#[repr(C)]
pub struct RustCallStatus {
    pub code: i8,
    pub error_buf: RustBuffer,
}

/// `#[repr(C)] { int length; IntPtr data; }` (ForeignBytes in QuanotroFfiTypes.cs).
#[repr(C)]
pub struct ForeignBytes {
    pub len: i32,
    pub data: *const u8,
}

/// QuanotroError, variants in the order the C# converter numbers them (from 1).
#[derive(Debug, Clone)]
#[allow(dead_code)]
pub enum QErr {
    WrongPassword,
    NotCached,
    NotFound,
    Locked,
    JoinFailed(String),
    Vault(String),
    Keychain(String),
    Io(String),
    InvalidJson(String),
    Other(String),
}

pub type R<T> = Result<T, QErr>;

impl From<std::io::Error> for QErr {
    fn from(e: std::io::Error) -> Self {
        if e.kind() == std::io::ErrorKind::NotFound {
            QErr::Io(format!("not found: {e}"))
        } else {
            QErr::Io(e.to_string())
        }
    }
}

impl QErr {
    fn encode(&self) -> Vec<u8> {
        let mut w = Vec::new();
        let (n, msg): (i32, Option<&String>) = match self {
            QErr::WrongPassword => (1, None),
            QErr::NotCached => (2, None),
            QErr::NotFound => (3, None),
            QErr::Locked => (4, None),
            QErr::JoinFailed(m) => (5, Some(m)),
            QErr::Vault(m) => (6, Some(m)),
            QErr::Keychain(m) => (7, Some(m)),
            QErr::Io(m) => (8, Some(m)),
            QErr::InvalidJson(m) => (9, Some(m)),
            QErr::Other(m) => (10, Some(m)),
        };
        n.write(&mut w);
        if let Some(m) = msg {
            m.write(&mut w);
        }
        w
    }
}

/// Runs one exported call: fills the status and answers the raw default on error or panic.
pub fn call<T: Default>(st: &mut RustCallStatus, f: impl FnOnce() -> R<T>) -> T {
    match catch_unwind(AssertUnwindSafe(f)) {
        Ok(Ok(v)) => {
            st.code = 0;
            v
        }
        Ok(Err(e)) => {
            st.code = 1;
            st.error_buf = RustBuffer::from_vec(e.encode());
            T::default()
        }
        Err(p) => {
            let msg = p
                .downcast_ref::<String>()
                .cloned()
                .or_else(|| p.downcast_ref::<&str>().map(|s| s.to_string()))
                .unwrap_or_else(|| "panic".into());
            st.code = 2;
            st.error_buf = RustBuffer::from_vec(msg.into_bytes());
            T::default()
        }
    }
}

pub struct Reader<'a> {
    b: &'a [u8],
    pos: usize,
}

impl<'a> Reader<'a> {
    pub fn new(b: &'a [u8]) -> Self {
        Reader { b, pos: 0 }
    }
    pub fn take(&mut self, n: usize) -> &'a [u8] {
        if self.pos + n > self.b.len() {
            panic!("buffer too short");
        }
        let s = &self.b[self.pos..self.pos + n];
        self.pos += n;
        s
    }
}

/// Big-endian encoding as the C# BigEndianStream and converters use it.
pub trait Wire: Sized {
    fn write(&self, w: &mut Vec<u8>);
    fn read(r: &mut Reader) -> Self;
}

macro_rules! wire_num {
    ($($t:ty),*) => {$(
        impl Wire for $t {
            fn write(&self, w: &mut Vec<u8>) { w.extend_from_slice(&self.to_be_bytes()); }
            fn read(r: &mut Reader) -> Self {
                let mut a = [0u8; std::mem::size_of::<$t>()];
                a.copy_from_slice(r.take(std::mem::size_of::<$t>()));
                <$t>::from_be_bytes(a)
            }
        }
    )*};
}
wire_num!(i8, u8, i16, u16, i32, u32, i64, u64, f32, f64);

impl Wire for bool {
    fn write(&self, w: &mut Vec<u8>) {
        w.push(*self as u8);
    }
    fn read(r: &mut Reader) -> Self {
        r.take(1)[0] != 0
    }
}

impl Wire for String {
    fn write(&self, w: &mut Vec<u8>) {
        (self.len() as i32).write(w);
        w.extend_from_slice(self.as_bytes());
    }
    fn read(r: &mut Reader) -> Self {
        let n = i32::read(r) as usize;
        String::from_utf8_lossy(r.take(n)).into_owned()
    }
}

/// A byte array (`FfiConverterByteArray`): i32 length then the bytes.
#[derive(Debug, Clone, Default, PartialEq)]
pub struct Bytes(pub Vec<u8>);

impl Wire for Bytes {
    fn write(&self, w: &mut Vec<u8>) {
        (self.0.len() as i32).write(w);
        w.extend_from_slice(&self.0);
    }
    fn read(r: &mut Reader) -> Self {
        let n = i32::read(r) as usize;
        Bytes(r.take(n).to_vec())
    }
}

impl<T: Wire> Wire for Option<T> {
    fn write(&self, w: &mut Vec<u8>) {
        match self {
            None => w.push(0),
            Some(v) => {
                w.push(1);
                v.write(w)
            }
        }
    }
    fn read(r: &mut Reader) -> Self {
        if r.take(1)[0] == 0 {
            None
        } else {
            Some(T::read(r))
        }
    }
}

impl<T: Wire> Wire for Vec<T> {
    fn write(&self, w: &mut Vec<u8>) {
        (self.len() as i32).write(w);
        for v in self {
            v.write(w);
        }
    }
    fn read(r: &mut Reader) -> Self {
        let n = i32::read(r);
        (0..n).map(|_| T::read(r)).collect()
    }
}

impl Wire for BTreeMap<String, String> {
    fn write(&self, w: &mut Vec<u8>) {
        (self.len() as i32).write(w);
        for (k, v) in self {
            k.write(w);
            v.write(w);
        }
    }
    fn read(r: &mut Reader) -> Self {
        let n = i32::read(r);
        (0..n).map(|_| (String::read(r), String::read(r))).collect()
    }
}

/// A callback-interface handle (a key into the C# handle map).
#[derive(Debug, Clone, Copy, Default)]
pub struct Cb(pub u64);

// Lifting and lowering of top-level arguments and results.

pub fn lift_buf<T: Wire>(b: RustBuffer) -> T {
    let v = b.into_vec();
    T::read(&mut Reader::new(&v))
}

pub fn lower_buf<T: Wire>(v: &T) -> RustBuffer {
    let mut w = Vec::new();
    v.write(&mut w);
    RustBuffer::from_vec(w)
}

pub fn lift_str(b: RustBuffer) -> String {
    String::from_utf8_lossy(&b.into_vec()).into_owned()
}

pub fn lower_str(s: String) -> RustBuffer {
    RustBuffer::from_vec(s.into_bytes())
}

// The rustbuffer functions the C# RustBuffer uses.

#[no_mangle]
pub extern "C" fn ffi_quanotro_ffi_rustbuffer_alloc(size: u64, st: &mut RustCallStatus) -> RustBuffer {
    call(st, || Ok(RustBuffer::from_vec(vec![0u8; size as usize])))
}

#[no_mangle]
pub extern "C" fn ffi_quanotro_ffi_rustbuffer_free(buf: RustBuffer, st: &mut RustCallStatus) {
    call(st, || {
        drop(buf.into_vec());
        Ok(())
    })
}

#[no_mangle]
pub extern "C" fn ffi_quanotro_ffi_rustbuffer_from_bytes(bytes: ForeignBytes, st: &mut RustCallStatus) -> RustBuffer {
    call(st, || {
        let v = if bytes.data.is_null() || bytes.len <= 0 {
            Vec::new()
        } else {
            unsafe { std::slice::from_raw_parts(bytes.data, bytes.len as usize) }.to_vec()
        };
        Ok(RustBuffer::from_vec(v))
    })
}

#[no_mangle]
pub extern "C" fn ffi_quanotro_ffi_rustbuffer_reserve(buf: RustBuffer, additional: u64, st: &mut RustCallStatus) -> RustBuffer {
    call(st, || {
        let mut v = buf.into_vec();
        v.reserve(additional as usize);
        Ok(RustBuffer::from_vec(v))
    })
}

#[no_mangle]
pub extern "C" fn ffi_quanotro_ffi_uniffi_contract_version() -> u32 {
    29
}

/// The error a declared entry point answers when the stand-in does not do its job.
pub fn unsupported(what: &str) -> QErr {
    QErr::Other(format!("{what}: not available in this stand-in of the native core"))
}

impl Wire for Cb {
    fn write(&self, w: &mut Vec<u8>) {
        self.0.write(w)
    }
    fn read(r: &mut Reader) -> Self {
        Cb(u64::read(r))
    }
}
