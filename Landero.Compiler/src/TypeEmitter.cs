/*
 * Holds the emission state for one construct's type: its TypeBuilder, field builders for its
 * フィールド変数定義 entries, the ProcedureEmitter contexts for its methods and the field that refers to
 * the containing instance. Field lookup checks this type's two tables and then asks the parent
 * emitter, and for global constructs the container field comes from the GlobalClassEmitter's
 * GlobalField.
 */
using System.Collections.Generic;
using Landero.Model;
using System.Reflection.Emit;

using Landero.Expressions;

namespace Landero.Compiler {
    internal class TypeEmitter : TypeContextBase {
        public readonly Landero.Model.Construct construct;
        public readonly TypeBuilder typeBuilder;
        private FieldBuilder this_field;
        public readonly Dictionary<フィールド変数定義, FieldBuilder> fieldBuilders = new Dictionary<フィールド変数定義,FieldBuilder>();
        public readonly Dictionary<フィールド変数定義, FieldBuilder> extraFieldBuilders = new Dictionary<フィールド変数定義,FieldBuilder>();

        public TypeEmitter(Landero.Model.Construct c, EmitterBase parent, TypeBuilder tb)
            : base(parent) {
            this.construct = c;
            this.typeBuilder = tb;
        }
        private readonly List<ProcedureEmitter> _DefinedFunctions = new List<ProcedureEmitter>();
        internal List<ProcedureEmitter> MethodContexts {
            get { return this._DefinedFunctions; }
        }

        /// <summary>
        /// The global branch needs both conditions: a global construct under any other parent falls
        /// back to this_field, which is null until SetContainerField runs.
        /// </summary>
        internal override FieldBuilder ContainerField {
            get {
                if (construct.IsGlobalClass && this.er is GlobalClassEmitter) {
                    return (this.er as GlobalClassEmitter).GlobalField;
                } else {
                    return this.this_field;
                }
            }
        }
        public override string FilePath {
            get { return construct.LanderoFile.FullPath; }
        }

        /// <summary>
        /// Checks fieldBuilders before extraFieldBuilders, so a definition in both resolves to the
        /// first; when neither has it, the parent's result is returned as is.
        /// </summary>
        internal override FieldBuilder FindFieldBuilder(フィールド変数定義 f) {
            var result = default(FieldBuilder);
            if (this.fieldBuilders.TryGetValue(f, out result)) {
                return result;
            }
            if (this.extraFieldBuilders.TryGetValue(f, out result)) {
                return result;
            }
            return this.er.FindFieldBuilder(f);
        }
        internal void SetContainerField(FieldBuilder __p1) {
            this.this_field = __p1;
        }
        private CodeEmitAction _Container;
        internal override void SetScope(CodeEmitAction value) {
            this._Container = value;
        }
        public override CodeEmitAction Scope {
            get { return this._Container; }
        }
    }
}
