#pragma warning disable 105
using System.Runtime.CompilerServices;

using uniffi.quanotro_ffi;
namespace uniffi.quanotro_ffi {
    // The EditSavedFfi-record.
    internal record EditSavedFfi {
        /// <summary>
        /// The @ prefix is what lets the C# keyword base serve as a parameter and property name.
        /// The tuple-to-tuple assignment copies each argument into the property at the same
        /// position.
        /// </summary>
        public EditSavedFfi(
            EditBaseFfi @base,
            bool @merged,
            uint @conflicts
        ) => (
            this.@base,
            this.@merged,
            this.@conflicts
        ) = (
            @base,
            @merged,
            @conflicts
        );

        
        /// <summary>
        /// Properties are init-only, so a changed copy has to come from the constructor or a with
        /// expression.
        /// </summary>
        public EditBaseFfi @base { get; init; }
        public bool @merged { get; init; }
        public uint @conflicts { get; init; }

        /// <summary>
        /// Supports positional deconstruction, for example var (b, m, c) = saved. The out
        /// parameters follow the constructor's order.
        /// </summary>
        public void Deconstruct(out EditBaseFfi @base, out bool @merged, out uint @conflicts) {
            (@base, @merged, @conflicts) = (this.@base, this.@merged, this.@conflicts);
        }
    }

    /// <summary>
    /// Encodes the base first, then the merged flag, then the conflict count. Any change to that
    /// order must be made in Read, AllocationSize and Write together, or a stream written by one
    /// side will be misread by the other.
    /// </summary>
    class FfiConverterTypeEditSavedFfi: FfiConverterRustBuffer<EditSavedFfi> {
        /// <summary>
        /// Shared instance that this and other converters use rather than constructing new ones.
        /// </summary>
        public static FfiConverterTypeEditSavedFfi INSTANCE = new FfiConverterTypeEditSavedFfi();
        /// <summary>
        /// The named arguments are evaluated left to right, so the stream is consumed in the same
        /// base, merged, conflicts order that Write produces.
        /// </summary>
        public override EditSavedFfi Read(BigEndianStream stream) {
            return new EditSavedFfi(
                @base: FfiConverterTypeEditBaseFfi.INSTANCE.Read(stream),
                @merged: FfiConverterBoolean.INSTANCE.Read(stream),
                @conflicts: FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The total size is the sum of each field converter's own size. It must agree with what
        /// Write emits for the same value so that a buffer sized from it holds the whole record.
        /// </summary>
        public override int AllocationSize(EditSavedFfi value) {
            return 
                FfiConverterTypeEditBaseFfi.INSTANCE.AllocationSize(value.@base) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.@merged) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.@conflicts);
        }

        /// <summary>
        /// Writes the fields with no separators, so the reader depends entirely on this order.
        /// </summary>
        public override void Write(EditSavedFfi value, BigEndianStream stream) {
                FfiConverterTypeEditBaseFfi.INSTANCE.Write(value.@base, stream);
                FfiConverterBoolean.INSTANCE.Write(value.@merged, stream);
                FfiConverterUInt32.INSTANCE.Write(value.@conflicts, stream);
        }
    }

    // The Favorite-record.
    internal record Favorite {
        /// <summary>
        /// All three fields are non-nullable strings and are stored exactly as given.
        /// </summary>
        public Favorite(
            string @kind,
            string @id,
            string @title
        ) => (
            this.@kind,
            this.@id,
            this.@title
        ) = (
            @kind,
            @id,
            @title
        );

        
        public string @kind { get; init; }
        public string @id { get; init; }
        public string @title { get; init; }

        public void Deconstruct(out string @kind, out string @id, out string @title) {
            (@kind, @id, @title) = (this.@kind, this.@id, this.@title);
        }
    }

    /// <summary>
    /// Stores the three strings one after another as kind, id, title. Read takes them back in that
    /// order, so exchanging any two of these calls in one method but not the others would swap
    /// those fields in the result.
    /// </summary>
    class FfiConverterTypeFavorite: FfiConverterRustBuffer<Favorite> {
        public static FfiConverterTypeFavorite INSTANCE = new FfiConverterTypeFavorite();
        /// <summary>
        /// Unlike the other converters, this Read uses named arguments without the @ prefix. That
        /// compiles because none of the three names is a keyword.
        /// </summary>
        public override Favorite Read(BigEndianStream stream) {
            return new Favorite(
                kind: FfiConverterString.INSTANCE.Read(stream),
                id: FfiConverterString.INSTANCE.Read(stream),
                title: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(Favorite value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.@id) +
                FfiConverterString.INSTANCE.AllocationSize(value.@title);
        }

        /// <summary>
        /// Mirrors Read exactly: kind, then id, then title.
        /// </summary>
        public override void Write(Favorite value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.@kind, stream);
                FfiConverterString.INSTANCE.Write(value.@id, stream);
                FfiConverterString.INSTANCE.Write(value.@title, stream);
        }
    }

    // The FileMeta-record.
    internal record FileMeta {
        /// <summary>
        /// folderId is the only nullable field. A null value is a valid state here and is not
        /// replaced with an empty string.
        /// </summary>
        public FileMeta(
            string @id,
            string? @folderId,
            string @name,
            long @createdAt,
            long @updatedAt
        ) => (
            this.@id,
            this.@folderId,
            this.@name,
            this.@createdAt,
            this.@updatedAt
        ) = (
            @id,
            @folderId,
            @name,
            @createdAt,
            @updatedAt
        );

        
        public string @id { get; init; }
        /// <summary>
        /// Encoded through the optional-string converter rather than the plain string converter, so
        /// that null survives a round trip.
        /// </summary>
        public string? @folderId { get; init; }
        public string @name { get; init; }
        public long @createdAt { get; init; }
        public long @updatedAt { get; init; }

        public void Deconstruct(out string @id, out string? @folderId, out string @name, out long @createdAt, out long @updatedAt) {
            (@id, @folderId, @name, @createdAt, @updatedAt) = (this.@id, this.@folderId, this.@name, this.@createdAt, this.@updatedAt);
        }
    }

    /// <summary>
    /// Field order is id, folderId, name, createdAt, updatedAt. The two timestamps share one
    /// converter and one type, so exchanging them in one method would go unnoticed by the compiler
    /// but would swap their values.
    /// </summary>
    class FfiConverterTypeFileMeta: FfiConverterRustBuffer<FileMeta> {
        public static FfiConverterTypeFileMeta INSTANCE = new FfiConverterTypeFileMeta();
        /// <summary>
        /// folderId is read with the optional converter, matching Write. Using the plain string
        /// converter here would misalign every field after it.
        /// </summary>
        public override FileMeta Read(BigEndianStream stream) {
            return new FileMeta(
                id: FfiConverterString.INSTANCE.Read(stream),
                folderId: FfiConverterOptionalString.INSTANCE.Read(stream),
                name: FfiConverterString.INSTANCE.Read(stream),
                createdAt: FfiConverterInt64.INSTANCE.Read(stream),
                updatedAt: FfiConverterInt64.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(FileMeta value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@id) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@folderId) +
                FfiConverterString.INSTANCE.AllocationSize(value.@name) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.@createdAt) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.@updatedAt);
        }

        /// <summary>
        /// Each call appends to the stream in turn, so this sequence defines the wire layout that
        /// Read expects.
        /// </summary>
        public override void Write(FileMeta value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.@id, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.@folderId, stream);
                FfiConverterString.INSTANCE.Write(value.@name, stream);
                FfiConverterInt64.INSTANCE.Write(value.@createdAt, stream);
                FfiConverterInt64.INSTANCE.Write(value.@updatedAt, stream);
        }
    }

    // The FolderMeta-record.
    internal record FolderMeta {
        /// <summary>
        /// Nine positional fields. Only parentId may be null, and the constructor stores every
        /// argument unchanged.
        /// </summary>
        public FolderMeta(
            string @id,
            string? @parentId,
            string @name,
            string @icon,
            string @description,
            string @kind,
            long @sortOrder,
            long @createdAt,
            long @updatedAt
        ) => (
            this.@id,
            this.@parentId,
            this.@name,
            this.@icon,
            this.@description,
            this.@kind,
            this.@sortOrder,
            this.@createdAt,
            this.@updatedAt
        ) = (
            @id,
            @parentId,
            @name,
            @icon,
            @description,
            @kind,
            @sortOrder,
            @createdAt,
            @updatedAt
        );

        
        public string @id { get; init; }
        /// <summary>
        /// Nullable, and paired with the optional-string converter in all three converter methods.
        /// </summary>
        public string? @parentId { get; init; }
        public string @name { get; init; }
        public string @icon { get; init; }
        public string @description { get; init; }
        public string @kind { get; init; }
        /// <summary>
        /// A 64-bit value, encoded with the same converter as the two timestamps that follow it.
        /// </summary>
        public long @sortOrder { get; init; }
        public long @createdAt { get; init; }
        public long @updatedAt { get; init; }

        public void Deconstruct(out string @id, out string? @parentId, out string @name, out string @icon, out string @description, out string @kind, out long @sortOrder, out long @createdAt, out long @updatedAt) {
            (@id, @parentId, @name, @icon, @description, @kind, @sortOrder, @createdAt, @updatedAt) = (this.@id, this.@parentId, this.@name, this.@icon, this.@description, this.@kind, this.@sortOrder, this.@createdAt, this.@updatedAt);
        }
    }

    /// <summary>
    /// Four consecutive plain strings (name, icon, description, kind) and three consecutive Int64
    /// values make this layout easy to misorder without any type error. Keep Read, AllocationSize
    /// and Write aligned field by field.
    /// </summary>
    class FfiConverterTypeFolderMeta: FfiConverterRustBuffer<FolderMeta> {
        public static FfiConverterTypeFolderMeta INSTANCE = new FfiConverterTypeFolderMeta();
        /// <summary>
        /// The reading order here must match the order of the Write calls below, position by
        /// position, across all nine fields.
        /// </summary>
        public override FolderMeta Read(BigEndianStream stream) {
            return new FolderMeta(
                id: FfiConverterString.INSTANCE.Read(stream),
                parentId: FfiConverterOptionalString.INSTANCE.Read(stream),
                name: FfiConverterString.INSTANCE.Read(stream),
                icon: FfiConverterString.INSTANCE.Read(stream),
                description: FfiConverterString.INSTANCE.Read(stream),
                kind: FfiConverterString.INSTANCE.Read(stream),
                sortOrder: FfiConverterInt64.INSTANCE.Read(stream),
                createdAt: FfiConverterInt64.INSTANCE.Read(stream),
                updatedAt: FfiConverterInt64.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The sum runs over the same nine converters, in the same order, that Write uses.
        /// </summary>
        public override int AllocationSize(FolderMeta value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@id) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@parentId) +
                FfiConverterString.INSTANCE.AllocationSize(value.@name) +
                FfiConverterString.INSTANCE.AllocationSize(value.@icon) +
                FfiConverterString.INSTANCE.AllocationSize(value.@description) +
                FfiConverterString.INSTANCE.AllocationSize(value.@kind) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.@sortOrder) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.@createdAt) +
                FfiConverterInt64.INSTANCE.AllocationSize(value.@updatedAt);
        }

        /// <summary>
        /// parentId is the second item written, so a reader must handle it before name.
        /// </summary>
        public override void Write(FolderMeta value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.@id, stream);
                FfiConverterOptionalString.INSTANCE.Write(value.@parentId, stream);
                FfiConverterString.INSTANCE.Write(value.@name, stream);
                FfiConverterString.INSTANCE.Write(value.@icon, stream);
                FfiConverterString.INSTANCE.Write(value.@description, stream);
                FfiConverterString.INSTANCE.Write(value.@kind, stream);
                FfiConverterInt64.INSTANCE.Write(value.@sortOrder, stream);
                FfiConverterInt64.INSTANCE.Write(value.@createdAt, stream);
                FfiConverterInt64.INSTANCE.Write(value.@updatedAt, stream);
        }
    }

    // The FoundVaultFfi-record.
    internal record FoundVaultFfi {
        /// <summary>
        /// Five positional fields, none of them nullable, stored exactly as given.
        /// </summary>
        public FoundVaultFfi(
            string @path,
            string @folderName,
            string @vaultId,
            string @role,
            long @createdAt
        ) => (
            this.@path,
            this.@folderName,
            this.@vaultId,
            this.@role,
            this.@createdAt
        ) = (
            @path,
            @folderName,
            @vaultId,
            @role,
            @createdAt
        );

        
        /// <summary>
        /// Like every other member of this record, path is an init-only string, set only by the
        /// constructor or a with expression.
        /// </summary>
        public string @path { get; init; }
        public string @folderName { get; init; }
        public string @vaultId { get; init; }
        public string @role { get; init; }
        public long @createdAt { get; init; }

        /// <summary>
        /// Deconstructs in constructor order: path, folderName, vaultId, role, createdAt.
        /// </summary>
        public void Deconstruct(out string @path, out string @folderName, out string @vaultId, out string @role, out long @createdAt) {
            (@path, @folderName, @vaultId, @role, @createdAt) = (this.@path, this.@folderName, this.@vaultId, this.@role, this.@createdAt);
        }
    }
}
