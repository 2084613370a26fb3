namespace uniffi.quanotro_ffi {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;
    internal class FfiConverterTypeFoundVaultFfi: FfiConverterRustBuffer<FoundVaultFfi> {
        public static FfiConverterTypeFoundVaultFfi INSTANCE = new FfiConverterTypeFoundVaultFfi();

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

        public override void Write(FoundVaultFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.path, stream);
            FfiConverterString.INSTANCE.Write(value.folderName, stream);
            FfiConverterString.INSTANCE.Write(value.vaultId, stream);
            FfiConverterString.INSTANCE.Write(value.role, stream);
            FfiConverterInt64.INSTANCE.Write(value.createdAt, stream);
        }
    }

    internal record GraphEdgeRec(
        string srcId, 
        string dstId, 
        string linkKind
    ) {
    } // GraphEdgeRec

    internal class FfiConverterTypeGraphEdgeRec: FfiConverterRustBuffer<GraphEdgeRec> {
        public static FfiConverterTypeGraphEdgeRec INSTANCE = new FfiConverterTypeGraphEdgeRec();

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

    internal class FfiConverterTypeGraphRec: FfiConverterRustBuffer<GraphRec> {
        public static FfiConverterTypeGraphRec INSTANCE = new FfiConverterTypeGraphRec();

        public override GraphRec Read(BigEndianStream stream) {
            return new GraphRec(
                nodes: FfiConverterSequenceTypeGraphNodeRec.INSTANCE.Read(stream),
                edges: FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(GraphRec value) {
            return FfiConverterSequenceTypeGraphNodeRec.INSTANCE.AllocationSize(value.nodes) + FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.AllocationSize(value.edges);
        }

        public override void Write(GraphRec value, BigEndianStream stream) {
            FfiConverterSequenceTypeGraphNodeRec.INSTANCE.Write(value.nodes, stream);
            FfiConverterSequenceTypeGraphEdgeRec.INSTANCE.Write(value.edges, stream);
        }
    }

    internal record HeldDeletionsFfi(
        uint count, 
        string[] sampleTitles
    ) {
    } // HeldDeletionsFfi

    internal class FfiConverterTypeHeldDeletionsFfi: FfiConverterRustBuffer<HeldDeletionsFfi> {
        public static FfiConverterTypeHeldDeletionsFfi INSTANCE = new FfiConverterTypeHeldDeletionsFfi();

        public override HeldDeletionsFfi Read(BigEndianStream stream) {
            return new HeldDeletionsFfi(
                count: FfiConverterUInt32.INSTANCE.Read(stream),
                sampleTitles: FfiConverterSequenceString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(HeldDeletionsFfi value) {
            return FfiConverterUInt32.INSTANCE.AllocationSize(value.count) + FfiConverterSequenceString.INSTANCE.AllocationSize(value.sampleTitles);
        }

        public override void Write(HeldDeletionsFfi value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.count, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.sampleTitles, stream);
        }
    }

    internal record HostSessionsSuggestionFfi(
        byte suggested, 
        uint cpus, 
        ulong? availableMb
    ) {
    } // HostSessionsSuggestionFfi

    internal class FfiConverterTypeHostSessionsSuggestionFfi: FfiConverterRustBuffer<HostSessionsSuggestionFfi> {
        public static FfiConverterTypeHostSessionsSuggestionFfi INSTANCE = new FfiConverterTypeHostSessionsSuggestionFfi();

        public override HostSessionsSuggestionFfi Read(BigEndianStream stream) {
            return new HostSessionsSuggestionFfi(
                suggested: FfiConverterUInt8.INSTANCE.Read(stream),
                cpus: FfiConverterUInt32.INSTANCE.Read(stream),
                availableMb: FfiConverterOptionalUInt64.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(HostSessionsSuggestionFfi value) {
            return FfiConverterUInt8.INSTANCE.AllocationSize(value.suggested) + FfiConverterUInt32.INSTANCE.AllocationSize(value.cpus) + FfiConverterOptionalUInt64.INSTANCE.AllocationSize(value.availableMb);
        }

        public override void Write(HostSessionsSuggestionFfi value, BigEndianStream stream) {
            FfiConverterUInt8.INSTANCE.Write(value.suggested, stream);
            FfiConverterUInt32.INSTANCE.Write(value.cpus, stream);
            FfiConverterOptionalUInt64.INSTANCE.Write(value.availableMb, stream);
        }
    }

    internal record IdentityFfi(
        string email, 
        string name, 
        string deviceId
    ) {
    } // IdentityFfi

    internal class FfiConverterTypeIdentityFfi: FfiConverterRustBuffer<IdentityFfi> {
        public static FfiConverterTypeIdentityFfi INSTANCE = new FfiConverterTypeIdentityFfi();

        public override IdentityFfi Read(BigEndianStream stream) {
            return new IdentityFfi(
                email: FfiConverterString.INSTANCE.Read(stream),
                name: FfiConverterString.INSTANCE.Read(stream),
                deviceId: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(IdentityFfi value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.email) + FfiConverterString.INSTANCE.AllocationSize(value.name) + FfiConverterString.INSTANCE.AllocationSize(value.deviceId);
        }

        public override void Write(IdentityFfi value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.email, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        }
    }

}
