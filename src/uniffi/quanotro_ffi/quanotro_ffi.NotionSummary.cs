/*
 * Holds the counts returned by IQuanotroApp.ImportNotion and converts them to and from the stream
 * form. NotionSummary is a record whose properties, ToString, equality, hashing, copy constructor
 * and Deconstruct are all written out in full. FfiConverterTypeNotionSummary reads and writes its
 * two strings and seven uint counts in declaration order, and that order must stay the same across
 * Read, AllocationSize and Write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace uniffi.quanotro_ffi;

/// <summary>
/// Value-equality record: two summaries are equal when their runtime type and all nine members
/// match.
/// </summary>
internal record NotionSummary : System.IEquatable<NotionSummary> {

    /// <summary>
    /// The seven counts are uint, so none can be negative. The init-only setters let a with
    /// expression change a member after construction.
    /// </summary>
    public string rootFolderId { get; init; }
    public string mainDocId { get; init; }
    public uint notes { get; init; }
    public uint databases { get; init; }
    public uint rows { get; init; }
    public uint folders { get; init; }
    public uint images { get; init; }
    public uint files { get; init; }
    public uint skipped { get; init; }
    public NotionSummary(string rootFolderId, string mainDocId, uint notes, uint databases, uint rows, uint folders, uint images, uint files, uint skipped) {
        this.rootFolderId = rootFolderId;
        this.mainDocId = mainDocId;
        this.notes = notes;
        this.databases = databases;
        this.rows = rows;
        this.folders = folders;
        this.images = images;
        this.files = files;
        this.skipped = skipped;
    }

    /// <summary>
    /// Produces, for example, NotionSummary { rootFolderId = r1, mainDocId = d1, notes = 3,
    /// databases = 1, rows = 12, folders = 2, images = 4, files = 0, skipped = 1 }. The space
    /// before the closing brace is added only when PrintMembers returns true, which here it always
    /// does.
    /// </summary>
    public override string ToString() {
        StringBuilder builder = new StringBuilder();
        builder.Append("NotionSummary");
        builder.Append(" { ");
        if (PrintMembers(builder)) {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder) {
        // Throws InsufficientExecutionStackException when the stack is nearly used up rather than
        // letting it overflow, which matters when derived records print nested members.
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("rootFolderId = ");
        // Casting to object? means a null id appends nothing, so the label is followed directly by
        // the next separator.
        builder.Append((object?)rootFolderId);
        builder.Append(", mainDocId = ");
        builder.Append((object?)mainDocId);
        builder.Append(", notes = ");
        builder.Append(notes.ToString());
        builder.Append(", databases = ");
        builder.Append(databases.ToString());
        builder.Append(", rows = ");
        builder.Append(rows.ToString());
        builder.Append(", folders = ");
        builder.Append(folders.ToString());
        builder.Append(", images = ");
        builder.Append(images.ToString());
        builder.Append(", files = ");
        builder.Append(files.ToString());
        builder.Append(", skipped = ");
        builder.Append(skipped.ToString());
        return true;
    }
    public override int GetHashCode() {
        // Starts from the runtime type's hash, then for each member multiplies the running value
        // by -1521134295 and adds that member's hash. In the default unchecked context these
        // multiplications wrap on overflow. Including EqualityContract keeps a derived record with
        // equal fields from sharing the hash.
        return ((((((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(rootFolderId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(mainDocId)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(notes)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(databases)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(rows)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(folders)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(images)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(files)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(skipped);
    }

    /// <summary>
    /// Returns true at once for the same reference, rejects null and differing runtime types, then
    /// compares members in order. Strings compare ordinally through
    /// EqualityComparer&lt;string&gt;.Default, so differences in case count.
    /// </summary>
    public virtual bool Equals(NotionSummary? other) {
        return (object)this == (object?)other ||
            (object?)other != null &&
            EqualityContract == other.EqualityContract &&
            EqualityComparer<string>.Default.Equals(rootFolderId, other.rootFolderId) &&
            EqualityComparer<string>.Default.Equals(mainDocId, other.mainDocId) &&
            EqualityComparer<uint>.Default.Equals(notes, other.notes) &&
            EqualityComparer<uint>.Default.Equals(databases, other.databases) &&
            EqualityComparer<uint>.Default.Equals(rows, other.rows) &&
            EqualityComparer<uint>.Default.Equals(folders, other.folders) &&
            EqualityComparer<uint>.Default.Equals(images, other.images) &&
            EqualityComparer<uint>.Default.Equals(files, other.files) &&
            EqualityComparer<uint>.Default.Equals(skipped, other.skipped);
    }

    /// <summary>
    /// Copy constructor that with expressions use to clone the record before applying the changed
    /// members.
    /// </summary>
    protected NotionSummary(NotionSummary original) {
        rootFolderId = original.rootFolderId;
        mainDocId = original.mainDocId;
        notes = original.notes;
        databases = original.databases;
        rows = original.rows;
        folders = original.folders;
        images = original.images;
        files = original.files;
        skipped = original.skipped;
    }
    /// <summary>
    /// Enables positional deconstruction into nine variables in constructor order, e.g. var (root,
    /// main, notes, dbs, rows, folders, images, files, skipped) = summary.
    /// </summary>
    public void Deconstruct(out string rootFolderId, out string mainDocId, out uint notes, out uint databases, out uint rows, out uint folders, out uint images, out uint files, out uint skipped) {
        rootFolderId = this.rootFolderId;
        mainDocId = this.mainDocId;
        notes = this.notes;
        databases = this.databases;
        rows = this.rows;
        folders = this.folders;
        images = this.images;
        files = this.files;
        skipped = this.skipped;
    }
}

internal class FfiConverterTypeNotionSummary: FfiConverterRustBuffer<NotionSummary> {
    public static FfiConverterTypeNotionSummary INSTANCE = new FfiConverterTypeNotionSummary();

    /// <summary>
    /// Reads rootFolderId and mainDocId as strings, then the seven uint32 counts in the order
    /// notes, databases, rows, folders, images, files, skipped. Write below must emit the same
    /// order.
    /// </summary>
    public override NotionSummary Read(BigEndianStream stream) {
        return new NotionSummary(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each count adds its size through FfiConverterUInt32 just as each string does through
    /// FfiConverterString; the result is the sum over all nine members.
    /// </summary>
    public override int AllocationSize(NotionSummary value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.rootFolderId) +
            FfiConverterString.INSTANCE.AllocationSize(value.mainDocId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.notes) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.databases) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.rows) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.folders) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.images) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.files) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.skipped)
        );
    }

    /// <summary>
    /// Mirrors Read exactly. Adding a member means adding it at the same position in Read,
    /// AllocationSize and Write, or every later field would be misread.
    /// </summary>
    public override void Write(NotionSummary value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.rootFolderId, stream);
            FfiConverterString.INSTANCE.Write(value.mainDocId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.notes, stream);
            FfiConverterUInt32.INSTANCE.Write(value.databases, stream);
            FfiConverterUInt32.INSTANCE.Write(value.rows, stream);
            FfiConverterUInt32.INSTANCE.Write(value.folders, stream);
            FfiConverterUInt32.INSTANCE.Write(value.images, stream);
            FfiConverterUInt32.INSTANCE.Write(value.files, stream);
            FfiConverterUInt32.INSTANCE.Write(value.skipped, stream);
    }
}
