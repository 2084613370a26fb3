/*
 * Serializes vault discovery results and the knowledge-graph export to and from a big-endian
 * stream. Each record has a converter: Write emits the fields in a fixed order, Read rebuilds the
 * record by taking them in that order, and AllocationSize totals the same fields. GraphRec
 * combines the others. Its converter hands the node and edge arrays to sequence converters and
 * writes the whole node list before the edge list, so a graph decodes as all nodes followed by all
 * edges.
 */
namespace uniffi.quanotro_ffi {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;
    /// <summary>
    /// A FoundVaultFfi is encoded as four strings (path, folderName, vaultId, role) followed by
    /// createdAt as a 64-bit integer.
    /// </summary>
    internal class FfiConverterTypeFoundVaultFfi: FfiConverterRustBuffer<FoundVaultFfi> {
        public static FfiConverterTypeFoundVaultFfi INSTANCE = new FfiConverterTypeFoundVaultFfi();

        /// <summary>
        /// Named arguments are still evaluated in the order they are written, so the stream is read
        /// as path, folderName, vaultId, role, createdAt, whatever order the constructor declares.
        /// Moving a line here changes which bytes each field receives.
        /// </summary>
        public override FoundVaultFfi Read(BigEndianStream stream) {
            return new FoundVaultFfi(
                path: FfiConverterString.INSTANCE.Read(stream),
                folderName: FfiConverterString.INSTANCE.Read(stream),
                vaultId: FfiConverterString.INSTANCE.Read(stream),
                role: FfiConverterString.INSTANCE.Read(stream),
                createdAt: FfiConverterInt64.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(FoundVaultFfi value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.path) + FfiConverterString.INSTANCE.AllocationSize(value.folderName) + FfiConverterString.INSTANCE.AllocationSize(value.vaultId) + FfiConverterString.INSTANCE.AllocationSize(value.role) + FfiConverterInt64.INSTANCE.AllocationSize(value.createdAt);
        }

        /// <summary>
        /// createdAt is written last; Read expects it after the four strings, so inserting a field
        /// before it shifts where the timestamp is read.
        /// </summary>
        public override void Write(FoundVaultFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.path, stream);
            FfiConverterString.INSTANCE.Write(value.folderName, stream);
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterString.INSTANCE.Write(value.role, stream);
            FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
        }
    }

    /// <summary>
    /// An edge between two node ids with its linkKind. Nothing in these converters checks that
    /// srcId or dstId match a node id in the same graph.
    /// </summary>
    internal record GraphEdgeRec(
        string srcId, 
        string dstId, 
        string linkKind
    ) {
    } // GraphEdgeRec

    internal class FfiConverterTypeGraphEdgeRec: FfiConverterRustBuffer<GraphEdgeRec> {
        public static FfiConverterTypeGraphEdgeRec INSTANCE = new FfiConverterTypeGraphEdgeRec();

        /// <summary>
        /// Example: an edge with srcId "a", dstId "b" and linkKind "builds" is written as three
        /// consecutive strings, and Read rebuilds ("a", "b", "builds") by taking them back in the
        /// same order.
        /// </summary>
        public override GraphEdgeRec Read(BigEndianStream stream) {
            return new GraphEdgeRec(
                srcId: FfiConverterString.INSTANCE.Read(stream),
                dstId: FfiConverterString.INSTANCE.Read(stream),
                linkKind: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(GraphEdgeRec value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.srcId) + FfiConverterString.INSTANCE.AllocationSize(value.dstId) + FfiConverterString.INSTANCE.AllocationSize(value.linkKind);
        }

        public override void Write(GraphEdgeRec value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.srcId, stream);
            FfiConverterString.INSTANCE.Write(value.dstId, stream);
            FfiConverterString.INSTANCE.Write(value.linkKind, stream);
        }
    }

    /// <summary>
    /// A single graph node, read from `types` + `truths`. `kind` is one of'outcome' | 'pattern' | 'decision' | 'invariant' | 'reference'`.
    /// </summary>
    internal record GraphNodeRec(
        string id, 
        string kind, 
        string title
    ) {
    } // GraphNodeRec

    internal class FfiConverterTypeGraphNodeRec: FfiConverterRustBuffer<GraphNodeRec> {
        public static FfiConverterTypeGraphNodeRec INSTANCE = new FfiConverterTypeGraphNodeRec();

        /// <summary>
        /// kind is carried as a plain string, so a value outside the documented set passes through
        /// without any check.
        /// </summary>
        public override GraphNodeRec Read(BigEndianStream stream) {
            return new GraphNodeRec(
                id: FfiConverterString.INSTANCE.Read(stream),
                kind: FfiConverterString.INSTANCE.Read(stream),
                title: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(GraphNodeRec value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.id) + FfiConverterString.INSTANCE.AllocationSize(value.kind) + FfiConverterString.INSTANCE.AllocationSize(value.title);
        }

        public override void Write(GraphNodeRec value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.kind, stream);
            FfiConverterString.INSTANCE.Write(value.title, stream);
        }
    }

    /// <summary>
    /// Wiki‑curation graph export. Walks the vault's `types/` directory and`truths/` and follows `builds: [[types/…]]`,`informs: [[truths/…]]`, and`protects: [[types/…]]` wikilinks. The web UI renders this asa node map so the user can see how outcomes map to the rest of theknowledge graph.
    ///
    /// `kind` on each node is one of `'outcome' | 'pattern' | 'decision' | 'invariant' | 'reference'`.
    /// `linkKind` on each edge is `'builds' | 'informs' | 'protects' | 'wikilink'`.
    /// </summary>
    internal record GraphRec(
        GraphNodeRec[] nodes, 
        GraphEdgeRec[] edges
    ) {
    } // GraphRec

    /// <summary>
    /// Has no field logic of its own; it delegates each array to its sequence converter.
    /// </summary>
    internal class FfiConverterTypeGraphRec: FfiConverterRustBuffer<GraphRec> {
        public static FfiConverterTypeGraphRec INSTANCE = new FfiConverterTypeGraphRec();

        /// <summary>
        /// Nodes must be read before edges because Write emits the node sequence first. Reading
        /// edges first would treat node data as edge data.
        /// </summary>
        public override GraphRec Read(BigEndianStream stream) {
            return new GraphRec(
                nodes: FfiConverterSequenceTypeGraphNodeRec.INSTANCE.Read(stream),
                edges: FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The encoded size of the node sequence plus that of the edge sequence, each computed by
        /// its own sequence converter.
        /// </summary>
        public override int AllocationSize(GraphRec value) {
            return FfiConverterSequenceTypeGraphNodeRec.INSTANCE.AllocationSize(value.nodes) + FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.AllocationSize(value.edges);
        }

        public override void Write(GraphRec value, BigEndianStream stream) {
            FfiConverterSequenceTypeGraphNodeRec.INSTANCE.Write(value.nodes, stream);
            FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.Write(value.edges, stream);
        }
    }

}
