/*
 * Holds the emission state for a source file's global class: field builders keyed by フィールド変数定義,
 * method builders keyed by file, the procedure contexts it owns and the FieldBuilder set through
 * SetGlobalField. TypeEmitter reads that field as its container field for global constructs.
 */
using System.Collections.Generic;
using Landero.Model;
using System.Reflection.Emit;
using Landero.Expressions;

namespace Landero.Compiler {
    internal class GlobalClassEmitter : EmitterBase {
        internal GlobalClassEmitter(LanderoFile f) {
            this.SourceFile = f;
        }
        internal Dictionary<フィールド変数定義, FieldBuilder> fieldBuilders = new Dictionary<フィールド変数定義, FieldBuilder>();
        /// <summary>
        /// Last stop of a field lookup chain: returns null rather than throwing when f has no
        /// builder here.
        /// </summary>
        internal override FieldBuilder FindFieldBuilder(フィールド変数定義 f) {
            var result = default(FieldBuilder);
            if (fieldBuilders.TryGetValue(f, out result)) {
                return result;
            }
            return null;
        }
        internal Dictionary<LanderoFile, MethodBuilder> methodBuilders = new Dictionary<LanderoFile, MethodBuilder>();

        private readonly List<ProcedureContextBase> _Globals = new List<ProcedureContextBase>();

        private CodeEmitAction _Container;
        internal override void SetScope(CodeEmitAction value) {
            _Container = value;
        }

        private FieldBuilder _globalFields;
        /// <summary>
        /// Must run before TypeEmitter.ContainerField is read for a global construct, or that
        /// property returns null.
        /// </summary>
        internal void SetGlobalField(FieldBuilder p1) {
            this._globalFields = p1;
        }
        internal FieldBuilder GlobalField {
            get { return _globalFields; }
        }
        internal List<ProcedureContextBase> ProcedureContexts {
            get { return _Globals; }
        }
        public override string FilePath {
            get { return ""; }
        }

        public LanderoFile SourceFile {
            get;
            private set;
        }
    }
}
