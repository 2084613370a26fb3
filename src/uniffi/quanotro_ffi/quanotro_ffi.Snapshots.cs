/*
 * Immutable value records for snapshot creation, stored snapshot contents, restore outcomes and
 * per-space totals, each followed by a converter that turns it into bytes and back on a
 * BigEndianStream. In every converter, Read, AllocationSize and Write visit the fields in one
 * fixed order, and that order is the byte layout shared with the native side. Adding, removing or
 * reordering a field in one method but not the others shifts every later field and corrupts the
 * value. Lists of spaces and lists of strings are passed to sequence converters rather than
 * encoded here. Equality and hashing work field by field, but array fields are compared by
 * reference, not by content.
 */
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Result of creating a snapshot: the spaces it holds and two separate string lists of skipped
    /// entries. Every member is set in the constructor or through init, so the record itself never
    /// changes after construction, though anyone holding the arrays can still change their
    /// elements.
    /// </summary>
    internal record SnapshotCreatedFfi : System.IEquatable<SnapshotCreatedFfi> {
        /// <summary>
        /// Holds the caller's array reference. Neither constructor clones it, so a `with` copy and
        /// its original share the same elements.
        /// </summary>
        private readonly SnapshotSpaceFfi[] _spaces;

        /// <summary>
        /// First of the two string lists. On the wire it comes right after spaces and before
        /// skippedNotEligible, with no marker between them, so swapping the two in only one
        /// converter method would silently exchange their contents.
        /// </summary>
        private readonly string[] _skippedLocked;

        private readonly string[] _skippedNotEligible;

        /// <summary>
        /// Stores the three arrays as given, with no null checks and no copies.
        /// </summary>
        public SnapshotCreatedFfi(SnapshotSpaceFfi[] spaces, string[] skippedLocked, string[] skippedNotEligible) {
            this._spaces = spaces;
            this._skippedLocked = skippedLocked;
            this._skippedNotEligible = skippedNotEligible;
        }

        /// <summary>
        /// Equals requires both sides to report the same EqualityContract, so an instance of a type
        /// derived from this record never equals a plain SnapshotCreatedFfi, even when every field
        /// matches.
        /// </summary>
        protected virtual System.Type EqualityContract {
            get {
                return typeof(SnapshotCreatedFfi);
            }
        }

        /// <summary>
        /// The init accessor lets a `with` expression or object initializer replace the array after
        /// the constructor runs; after that, the property is read-only.
        /// </summary>
        public SnapshotSpaceFfi[] spaces {
            get {
                return this._spaces;
            }
            init {
                this._spaces = value;
            }
        }

        public string[] skippedLocked {
            get {
                return this._skippedLocked;
            }
            init {
                this._skippedLocked = value;
            }
        }

        public string[] skippedNotEligible {
            get {
                return this._skippedNotEligible;
            }
            init {
                this._skippedNotEligible = value;
            }
        }
        /// <summary>
        /// Produces text like "SnapshotCreatedFfi { spaces = ...SnapshotSpaceFfi[], skippedLocked =
        /// System.String[], ... }". Arrays are formatted through object.ToString, which gives only
        /// their type name, so element contents never appear.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("SnapshotCreatedFfi");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true here, so the space before the closing brace is
            // always added.
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Checks stack depth first, so a deep chain of nested ToString calls throws
        /// InsufficientExecutionStackException instead of overflowing the stack. It then appends
        /// each member as "name = value", comma-separated, in declaration order.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("spaces = ");
            builder.Append((object)(this.spaces));
            builder.Append(", skippedLocked = ");
            builder.Append((object)(this.skippedLocked));
            builder.Append(", skippedNotEligible = ");
            builder.Append((object)(this.skippedNotEligible));
            return true;
        }
        /// <summary>
        /// Starts from the hash of EqualityContract, then folds in each field: it multiplies the
        /// running value by -1521134295 and adds the field's hash. Array hashes come from the array
        /// reference, so two instances with equal but distinct arrays usually hash differently,
        /// which is consistent with Equals.
        /// </summary>
        public override int GetHashCode() {
            return ((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<SnapshotSpaceFfi[]>.Default.GetHashCode(_spaces)) * -1521134295 + System.Collections.Generic.EqualityComparer<string[]>.Default.GetHashCode(_skippedLocked)) * -1521134295 + System.Collections.Generic.EqualityComparer<string[]>.Default.GetHashCode(_skippedNotEligible);
        }

        /// <summary>
        /// Returns true at once for the same reference and false for null. Otherwise it compares
        /// fields in declaration order and stops at the first mismatch. Arrays are compared by
        /// reference, so two values decoded separately from identical bytes hold different arrays
        /// and compare unequal.
        /// </summary>
        public virtual bool Equals(SnapshotCreatedFfi other) {
            return (
                (object)(this) == (object)(other) || 
                (
                    (object)(other) != null && 
                    EqualityContract == other.EqualityContract && 
                    System.Collections.Generic.EqualityComparer<SnapshotSpaceFfi[]>.Default.Equals(_spaces, other._spaces) && 
                    System.Collections.Generic.EqualityComparer<string[]>.Default.Equals(_skippedLocked, other._skippedLocked) && 
                    System.Collections.Generic.EqualityComparer<string[]>.Default.Equals(_skippedNotEligible, other._skippedNotEligible)
                )
            );
        }

        /// <summary>
        /// Used by `with` expressions. It copies each field, sharing the array references, and then
        /// any init accessors named in the expression overwrite the chosen fields.
        /// </summary>
        protected SnapshotCreatedFfi(SnapshotCreatedFfi original) {
            this._spaces = original._spaces;
            this._skippedLocked = original._skippedLocked;
            this._skippedNotEligible = original._skippedNotEligible;
        }

        /// <summary>
        /// Enables positional deconstruction, such as var (spaces, locked, notEligible) = created.
        /// The outputs are the same array references the record holds.
        /// </summary>
        public void Deconstruct(out SnapshotSpaceFfi[] spaces, out string[] skippedLocked, out string[] skippedNotEligible) {
            spaces = this.spaces;
            skippedLocked = this.skippedLocked;
            skippedNotEligible = this.skippedNotEligible;
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Serializer for SnapshotCreatedFfi built on FfiConverterRustBuffer. It encodes only the three
    /// fields, in the order spaces, skippedLocked, skippedNotEligible.
    /// </summary>
    internal class FfiConverterTypeSnapshotCreatedFfi: FfiConverterRustBuffer<SnapshotCreatedFfi> {
        /// <summary>
        /// The converter class has no instance fields, so this one object can be reused for every
        /// value of the type.
        /// </summary>
        public static FfiConverterTypeSnapshotCreatedFfi INSTANCE = new FfiConverterTypeSnapshotCreatedFfi();

        /// <summary>
        /// C# evaluates constructor arguments left to right, which makes the stream reads happen in
        /// field order. If the reads are split into separate statements, they must keep this order.
        /// </summary>
        public override SnapshotCreatedFfi Read(BigEndianStream stream) {
            return new SnapshotCreatedFfi(
                FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The byte count is the sum of the three parts' sizes, because the fields are written back
        /// to back with no header or padding between them.
        /// </summary>
        public override int AllocationSize(SnapshotCreatedFfi value) {
            return (
                FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.AllocationSize(value.spaces) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.skippedLocked) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.skippedNotEligible)
            );
        }

        /// <summary>
        /// Must mirror Read exactly. Writing a field at a different position than the one Read
        /// consumes would shift all later fields.
        /// </summary>
        public override void Write(SnapshotCreatedFfi value, BigEndianStream stream) {
            FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.Write(value.spaces, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.skippedLocked, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.skippedNotEligible, stream);
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Describes a stored snapshot: a creation value, two version strings, a settings flag, its
    /// spaces and a list of registered strings. The immutability and reference-equality rules of
    /// SnapshotCreatedFfi apply here too.
    /// </summary>
    internal record SnapshotInfoFfi : System.IEquatable<SnapshotInfoFfi> {
        /// <summary>
        /// Signed 64-bit value passed through unchanged; this code applies no unit or time-zone
        /// conversion to it.
        /// </summary>
        private readonly long _createdAt;

        private readonly string _appVersion;

        private readonly string _coreVersion;

        /// <summary>
        /// Encoded as one boolean, placed between the two version strings and the spaces list.
        /// </summary>
        private readonly bool _hasSettings;

        private readonly SnapshotSpaceFfi[] _spaces;

        /// <summary>
        /// Last field on the wire, after spaces.
        /// </summary>
        private readonly string[] _registered;

        /// <summary>
        /// Takes all six fields by position. The parameter order matches the read order in
        /// FfiConverterTypeSnapshotInfoFfi, which passes decoded values straight in.
        /// </summary>
        public SnapshotInfoFfi(long createdAt, string appVersion, string coreVersion, bool hasSettings, SnapshotSpaceFfi[] spaces, string[] registered) {
            this._createdAt = createdAt;
            this._appVersion = appVersion;
            this._coreVersion = coreVersion;
            this._hasSettings = hasSettings;
            this._spaces = spaces;
            this._registered = registered;
        }

        /// <summary>
        /// Part of every Equals check and the seed of GetHashCode, which ties both to this exact
        /// runtime type.
        /// </summary>
        protected virtual System.Type EqualityContract {
            get {
                return typeof(SnapshotInfoFfi);
            }
        }

        /// <summary>
        /// The init accessor lets `info with { createdAt = x }` produce a copy that differs only in
        /// this value and shares the arrays with the original.
        /// </summary>
        public long createdAt {
            get {
                return this._createdAt;
            }
            init {
                this._createdAt = value;
            }
        }

        public string appVersion {
            get {
                return this._appVersion;
            }
            init {
                this._appVersion = value;
            }
        }

        public string coreVersion {
            get {
                return this._coreVersion;
            }
            init {
                this._coreVersion = value;
            }
        }

        public bool hasSettings {
            get {
                return this._hasSettings;
            }
            init {
                this._hasSettings = value;
            }
        }

        public SnapshotSpaceFfi[] spaces {
            get {
                return this._spaces;
            }
            init {
                this._spaces = value;
            }
        }

        public string[] registered {
            get {
                return this._registered;
            }
            init {
                this._registered = value;
            }
        }
        /// <summary>
        /// The long, bool and strings print their values, for example "hasSettings = True". The
        /// spaces and registered fields print only their array type names.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("SnapshotInfoFfi");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// A null version string appends nothing, which leaves text such as "appVersion = ," in the
        /// output.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("createdAt = ");
            builder.Append((object)(this.createdAt));
            builder.Append(", appVersion = ");
            builder.Append((object)(this.appVersion));
            builder.Append(", coreVersion = ");
            builder.Append((object)(this.coreVersion));
            builder.Append(", hasSettings = ");
            builder.Append((object)(this.hasSettings));
            builder.Append(", spaces = ");
            builder.Append((object)(this.spaces));
            builder.Append(", registered = ");
            builder.Append((object)(this.registered));
            return true;
        }
        /// <summary>
        /// Folds six fields into the seed hash; a null string contributes 0, so null version
        /// strings do not throw here.
        /// </summary>
        public override int GetHashCode() {
            return (((((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<long>.Default.GetHashCode(_createdAt)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_appVersion)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_coreVersion)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(_hasSettings)) * -1521134295 + System.Collections.Generic.EqualityComparer<SnapshotSpaceFfi[]>.Default.GetHashCode(_spaces)) * -1521134295 + System.Collections.Generic.EqualityComparer<string[]>.Default.GetHashCode(_registered);
        }

        /// <summary>
        /// Strings are compared ordinally and case-sensitively, and createdAt and hasSettings by
        /// value. The spaces and registered arrays are compared by reference only.
        /// </summary>
        public virtual bool Equals(SnapshotInfoFfi other) {
            return (
                (object)(this) == (object)(other) || 
                (
                    (object)(other) != null && 
                    EqualityContract == other.EqualityContract && 
                    System.Collections.Generic.EqualityComparer<long>.Default.Equals(_createdAt, other._createdAt) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_appVersion, other._appVersion) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_coreVersion, other._coreVersion) && 
                    System.Collections.Generic.EqualityComparer<bool>.Default.Equals(_hasSettings, other._hasSettings) && 
                    System.Collections.Generic.EqualityComparer<SnapshotSpaceFfi[]>.Default.Equals(_spaces, other._spaces) && 
                    System.Collections.Generic.EqualityComparer<string[]>.Default.Equals(_registered, other._registered)
                )
            );
        }

        /// <summary>
        /// Shares the two string references and copies the value fields. Strings cannot change, so
        /// sharing them has no visible effect, unlike the shared arrays.
        /// </summary>
        protected SnapshotInfoFfi(SnapshotInfoFfi original) {
            this._createdAt = original._createdAt;
            this._appVersion = original._appVersion;
            this._coreVersion = original._coreVersion;
            this._hasSettings = original._hasSettings;
            this._spaces = original._spaces;
            this._registered = original._registered;
        }

        /// <summary>
        /// Returns the six fields in constructor order, so positional patterns must list them in
        /// that same order.
        /// </summary>
        public void Deconstruct(out long createdAt, out string appVersion, out string coreVersion, out bool hasSettings, out SnapshotSpaceFfi[] spaces, out string[] registered) {
            createdAt = this.createdAt;
            appVersion = this.appVersion;
            coreVersion = this.coreVersion;
            hasSettings = this.hasSettings;
            spaces = this.spaces;
            registered = this.registered;
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Serializer for SnapshotInfoFfi. Its fixed-width part is the 8-byte createdAt and the 1-byte
    /// hasSettings; the strings and sequences vary in length.
    /// </summary>
    internal class FfiConverterTypeSnapshotInfoFfi: FfiConverterRustBuffer<SnapshotInfoFfi> {
        public static FfiConverterTypeSnapshotInfoFfi INSTANCE = new FfiConverterTypeSnapshotInfoFfi();

        /// <summary>
        /// Reads createdAt, appVersion, coreVersion, hasSettings, spaces and registered in that
        /// order. Swapping the two string reads would still compile but would silently exchange the
        /// versions.
        /// </summary>
        public override SnapshotInfoFfi Read(BigEndianStream stream) {
            return new SnapshotInfoFfi(
                FfiConverterInt64.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Example: leaving out the two strings and two lists, the fixed fields add up to 8 + 1 = 9
        /// bytes. Everything else comes from the string and sequence converters.
        /// </summary>
        public override int AllocationSize(SnapshotInfoFfi value) {
            return (
                FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.appVersion) +
                FfiConverterString.INSTANCE.AllocationSize(value.coreVersion) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.hasSettings) +
                FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.AllocationSize(value.spaces) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.registered)
            );
        }

        /// <summary>
        /// Writes in the same order Read consumes. appVersion and coreVersion use the non-optional
        /// string converter, unlike the optional strings in SnapshotRestoredFfi.
        /// </summary>
        public override void Write(SnapshotInfoFfi value, BigEndianStream stream) {
            FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
            FfiConverterString.INSTANCE.Write(value.appVersion, stream);
            FfiConverterString.INSTANCE.Write(value.coreVersion, stream);
            FfiConverterBoolean.INSTANCE.Write(value.hasSettings, stream);
            FfiConverterSequenceTypeSnapshotSpaceFfi.INSTANCE.Write(value.spaces, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.registered, stream);
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Outcome of a restore: per-space results, whether settings were applied, and four optional
    /// strings, where null means the value was absent on the wire. It follows the same immutability
    /// and array-reference rules as the other records.
    /// </summary>
    internal record SnapshotRestoredFfi : System.IEquatable<SnapshotRestoredFfi> {
        private readonly RestoredSpaceFfi[] _spaces;

        private readonly bool _settingsApplied;

        /// <summary>
        /// Null when the optional string was absent; otherwise holds the text the native side sent.
        /// </summary>
        private readonly string _error;

        /// <summary>
        /// This and the next two strings each carry their own presence flag on the wire, so any
        /// combination of them can be null; nothing in this record ties them together.
        /// </summary>
        private readonly string _unfinished;

        private readonly string _unfinishedVaultId;

        private readonly string _unfinishedSetAside;

        /// <summary>
        /// Stores all six values without checks; any of the four strings may be null.
        /// </summary>
        public SnapshotRestoredFfi(RestoredSpaceFfi[] spaces, bool settingsApplied, string error, string unfinished, string unfinishedVaultId, string unfinishedSetAside) {
            this._spaces = spaces;
            this._settingsApplied = settingsApplied;
            this._error = error;
            this._unfinished = unfinished;
            this._unfinishedVaultId = unfinishedVaultId;
            this._unfinishedSetAside = unfinishedSetAside;
        }

        protected virtual System.Type EqualityContract {
            get {
                return typeof(SnapshotRestoredFfi);
            }
        }

        /// <summary>
        /// Array of RestoredSpaceFfi, held by reference like the space arrays in the other records.
        /// </summary>
        public RestoredSpaceFfi[] spaces {
            get {
                return this._spaces;
            }
            init {
                this._spaces = value;
            }
        }

        /// <summary>
        /// Plain value, so it takes part in equality and hashing by value.
        /// </summary>
        public bool settingsApplied {
            get {
                return this._settingsApplied;
            }
            init {
                this._settingsApplied = value;
            }
        }

        public string error {
            get {
                return this._error;
            }
            init {
                this._error = value;
            }
        }

        public string unfinished {
            get {
                return this._unfinished;
            }
            init {
                this._unfinished = value;
            }
        }

        public string unfinishedVaultId {
            get {
                return this._unfinishedVaultId;
            }
            init {
                this._unfinishedVaultId = value;
            }
        }

        public string unfinishedSetAside {
            get {
                return this._unfinishedSetAside;
            }
            init {
                this._unfinishedSetAside = value;
            }
        }
        /// <summary>
        /// Null optional strings print as nothing, for example "error = , unfinished = ".
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("SnapshotRestoredFfi");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Appends the six members in declaration order after the stack-depth check; the spaces
        /// array shows only its type name.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("spaces = ");
            builder.Append((object)(this.spaces));
            builder.Append(", settingsApplied = ");
            builder.Append((object)(this.settingsApplied));
            builder.Append(", error = ");
            builder.Append((object)(this.error));
            builder.Append(", unfinished = ");
            builder.Append((object)(this.unfinished));
            builder.Append(", unfinishedVaultId = ");
            builder.Append((object)(this.unfinishedVaultId));
            builder.Append(", unfinishedSetAside = ");
            builder.Append((object)(this.unfinishedSetAside));
            return true;
        }
        /// <summary>
        /// A null optional string contributes 0 to the combined hash, so records that differ only
        /// in which strings are null can still hash differently through field position.
        /// </summary>
        public override int GetHashCode() {
            return (((((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<RestoredSpaceFfi[]>.Default.GetHashCode(_spaces)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(_settingsApplied)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_error)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_unfinished)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_unfinishedVaultId)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_unfinishedSetAside);
        }

        /// <summary>
        /// A null string equals only another null string. The spaces array is compared by
        /// reference, so two separately decoded restore results are never equal unless they share
        /// one array.
        /// </summary>
        public virtual bool Equals(SnapshotRestoredFfi other) {
            return (
                (object)(this) == (object)(other) || 
                (
                    (object)(other) != null && 
                    EqualityContract == other.EqualityContract && 
                    System.Collections.Generic.EqualityComparer<RestoredSpaceFfi[]>.Default.Equals(_spaces, other._spaces) && 
                    System.Collections.Generic.EqualityComparer<bool>.Default.Equals(_settingsApplied, other._settingsApplied) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_error, other._error) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_unfinished, other._unfinished) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_unfinishedVaultId, other._unfinishedVaultId) && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_unfinishedSetAside, other._unfinishedSetAside)
                )
            );
        }

        /// <summary>
        /// Copies every field for `with` expressions; the spaces array ends up shared between the
        /// copy and the original.
        /// </summary>
        protected SnapshotRestoredFfi(SnapshotRestoredFfi original) {
            this._spaces = original._spaces;
            this._settingsApplied = original._settingsApplied;
            this._error = original._error;
            this._unfinished = original._unfinished;
            this._unfinishedVaultId = original._unfinishedVaultId;
            this._unfinishedSetAside = original._unfinishedSetAside;
        }

        /// <summary>
        /// Returns the six values in constructor order.
        /// </summary>
        public void Deconstruct(out RestoredSpaceFfi[] spaces, out bool settingsApplied, out string error, out string unfinished, out string unfinishedVaultId, out string unfinishedSetAside) {
            spaces = this.spaces;
            settingsApplied = this.settingsApplied;
            error = this.error;
            unfinished = this.unfinished;
            unfinishedVaultId = this.unfinishedVaultId;
            unfinishedSetAside = this.unfinishedSetAside;
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Serializer for SnapshotRestoredFfi. The four optional strings use
    /// FfiConverterOptionalString, which adds a presence flag before each value.
    /// </summary>
    internal class FfiConverterTypeSnapshotRestoredFfi: FfiConverterRustBuffer<SnapshotRestoredFfi> {
        public static FfiConverterTypeSnapshotRestoredFfi INSTANCE = new FfiConverterTypeSnapshotRestoredFfi();

        /// <summary>
        /// Reads spaces, then settingsApplied, then the four optional strings in the order error,
        /// unfinished, unfinishedVaultId, unfinishedSetAside. Since all four share one converter,
        /// reordering them would still compile but would silently mix up their values.
        /// </summary>
        public override SnapshotRestoredFfi Read(BigEndianStream stream) {
            return new SnapshotRestoredFfi(
                FfiConverterSequenceTypeRestoredSpaceFfi.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Example: with all four strings null, the bool takes 1 byte and each absent optional
        /// takes a 1-byte flag, so 1 + 4 = 5 bytes, plus the size of the spaces sequence.
        /// </summary>
        public override int AllocationSize(SnapshotRestoredFfi value) {
            return (
                FfiConverterSequenceTypeRestoredSpaceFfi.INSTANCE.AllocationSize(value.spaces) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.settingsApplied) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.error) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.unfinished) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.unfinishedVaultId) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.unfinishedSetAside)
            );
        }

        /// <summary>
        /// Mirrors Read field for field; each optional string writes its own presence flag, and
        /// writes its value only when the string is non-null.
        /// </summary>
        public override void Write(SnapshotRestoredFfi value, BigEndianStream stream) {
            FfiConverterSequenceTypeRestoredSpaceFfi.INSTANCE.Write(value.spaces, stream);
            FfiConverterBoolean.INSTANCE.Write(value.settingsApplied, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.error, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.unfinished, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.unfinishedVaultId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.unfinishedSetAside, stream);
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Totals for one space, used as the element type of the spaces lists in SnapshotCreatedFfi and
    /// SnapshotInfoFfi. It has no array fields, so Equals and GetHashCode compare its full contents
    /// by value.
    /// </summary>
    internal record SnapshotSpaceFfi : System.IEquatable<SnapshotSpaceFfi> {
        private readonly string _vaultId;

        /// <summary>
        /// Unsigned 32-bit count, ranging from 0 to 4,294,967,295.
        /// </summary>
        private readonly uint _files;

        /// <summary>
        /// Unsigned 64-bit total, so values above long.MaxValue are valid. Converting to long
        /// without a check can turn them negative.
        /// </summary>
        private readonly ulong _bytes;

        /// <summary>
        /// Unsigned 32-bit count as sent by the native side; it can never be negative.
        /// </summary>
        private readonly uint _missing;

        /// <summary>
        /// Stores the four values as given, with no range or null checks.
        /// </summary>
        public SnapshotSpaceFfi(string vaultId, uint files, ulong bytes, uint missing) {
            this._vaultId = vaultId;
            this._files = files;
            this._bytes = bytes;
            this._missing = missing;
        }

        protected virtual System.Type EqualityContract {
            get {
                return typeof(SnapshotSpaceFfi);
            }
        }

        public string vaultId {
            get {
                return this._vaultId;
            }
            init {
                this._vaultId = value;
            }
        }

        public uint files {
            get {
                return this._files;
            }
            init {
                this._files = value;
            }
        }

        public ulong bytes {
            get {
                return this._bytes;
            }
            init {
                this._bytes = value;
            }
        }

        public uint missing {
            get {
                return this._missing;
            }
            init {
                this._missing = value;
            }
        }
        /// <summary>
        /// Example output: "SnapshotSpaceFfi { vaultId = v1, files = 3, bytes = 2048, missing = 0
        /// }", since every member prints its own value.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("SnapshotSpaceFfi");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }

        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("vaultId = ");
            builder.Append((object)(this.vaultId));
            builder.Append(", files = ");
            builder.Append((object)(this.files));
            builder.Append(", bytes = ");
            builder.Append((object)(this.bytes));
            builder.Append(", missing = ");
            builder.Append((object)(this.missing));
            return true;
        }
        /// <summary>
        /// Every field is a value type or a string, so equal contents always give equal hashes and
        /// instances work as dictionary keys.
        /// </summary>
        public override int GetHashCode() {
            return (((System.Collections.Generic.EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(_vaultId)) * -1521134295 + System.Collections.Generic.EqualityComparer<uint>.Default.GetHashCode(_files)) * -1521134295 + System.Collections.Generic.EqualityComparer<ulong>.Default.GetHashCode(_bytes)) * -1521134295 + System.Collections.Generic.EqualityComparer<uint>.Default.GetHashCode(_missing);
        }

        /// <summary>
        /// Compares vaultId ordinally, then files, bytes and missing by value, and stops at the
        /// first difference.
        /// </summary>
        public virtual bool Equals(SnapshotSpaceFfi other) {
            return (
                (object)(this) == (object)(other) || 
                (
                    (object)(other) != null && 
                    EqualityContract == other.EqualityContract && 
                    System.Collections.Generic.EqualityComparer<string>.Default.Equals(_vaultId, other._vaultId) && 
                    System.Collections.Generic.EqualityComparer<uint>.Default.Equals(_files, other._files) && 
                    System.Collections.Generic.EqualityComparer<ulong>.Default.Equals(_bytes, other._bytes) && 
                    System.Collections.Generic.EqualityComparer<uint>.Default.Equals(_missing, other._missing)
                )
            );
        }

        /// <summary>
        /// Copies the string reference and the three numbers; no member can change, so the copy is
        /// fully independent.
        /// </summary>
        protected SnapshotSpaceFfi(SnapshotSpaceFfi original) {
            this._vaultId = original._vaultId;
            this._files = original._files;
            this._bytes = original._bytes;
            this._missing = original._missing;
        }

        /// <summary>
        /// Returns vaultId, files, bytes and missing in constructor order.
        /// </summary>
        public void Deconstruct(out string vaultId, out uint files, out ulong bytes, out uint missing) {
            vaultId = this.vaultId;
            files = this.files;
            bytes = this.bytes;
            missing = this.missing;
        }
    }
}
namespace uniffi.quanotro_ffi {
    /// <summary>
    /// Serializer for one SnapshotSpaceFfi. The sequence converters in the other records use it for
    /// each list element.
    /// </summary>
    internal class FfiConverterTypeSnapshotSpaceFfi: FfiConverterRustBuffer<SnapshotSpaceFfi> {
        public static FfiConverterTypeSnapshotSpaceFfi INSTANCE = new FfiConverterTypeSnapshotSpaceFfi();

        /// <summary>
        /// Reads vaultId, then files, bytes and missing. files and missing are both UInt32, so
        /// swapping them would go undetected.
        /// </summary>
        public override SnapshotSpaceFfi Read(BigEndianStream stream) {
            return new SnapshotSpaceFfi(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Example: the numbers take 4 + 8 + 4 = 16 bytes, and the string converter's size for
        /// vaultId is added to that.
        /// </summary>
        public override int AllocationSize(SnapshotSpaceFfi value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.vaultId) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.bytes) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.missing)
            );
        }

        /// <summary>
        /// Writes in the same order Read consumes, with no separator between fields.
        /// </summary>
        public override void Write(SnapshotSpaceFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.files, stream);
            FfiConverterUInt64.INSTANCE.Write(value.bytes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.missing, stream);
        }
    }
}
