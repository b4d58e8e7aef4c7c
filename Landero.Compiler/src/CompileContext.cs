/*
 * Builds a chain of compile-time scopes for IL emission, where each scope answers lookups for
 * locals, argument indexes and fields. The base class reports a miss: null, -1 or false.
 * TypeContextBase wraps an inner scope and forwards those lookups to it, so a lookup passes
 * outward through the chain until an overriding scope answers. FindContext returns the nearest
 * scope of the requested type. ProcedureContextBase adds the labels for a procedure body and
 * passes return-label requests to an enclosing procedure scope.
 */
using Landero;
using Landero.Model;
using Landero.TypeModel;
using System;
using 数学 = System.Math;
using Landero.Compiler;
using System.Reflection.Emit;
using System.Diagnostics.CodeAnalysis;

namespace Landero.Compiler
{
    abstract class EmitterBase
    {
        internal EmitterBase()
        {
        }

        /// <summary>
        /// The TryGetLocal result flag is ignored, so a miss here returns whatever was left in
        /// local, which is null from the base version.
        /// </summary>
        internal LocalBuilder FindLocal( PLocalVariable variable )
        {
            LocalBuilder local;
            TryGetLocal( variable, out local );
            return local;
        }

        internal virtual bool TryGetLocal( PLocalVariable variable, out LocalBuilder local )
        {
            local = null;
            return false;
        }
        /// <summary>
        /// -1 means the variable has no argument slot in this scope.
        /// </summary>
        internal virtual short GetArgIndex( PArgVariable variable )
        {
            return -1;
        }
        internal virtual FieldBuilder FindField( フィールド変数定義 field )
        {
            return null;
        }

        internal virtual void Accept( CodeEmitAction action )
        {

        }

        public abstract string ScopeName { get; }
        /// <summary>
        /// Ends the search, so a scope without an inner scope can only match itself and otherwise
        /// returns null.
        /// </summary>
        internal virtual T0 FindContext<T0>() where T0 : EmitterBase
        {
            if ( this is T0 )
            {
                return this as T0;
            }
            return null;
        }
    }

    /// <summary>
    /// コンパイルスコープ
    /// </summary>
    abstract class TypeContextBase : EmitterBase
    {
        /// <summary>
        /// Every lookup this scope does not override goes to this scope, so it must be non-null
        /// before any lookup is made.
        /// </summary>
        protected readonly EmitterBase InnerScope;

        protected TypeContextBase( EmitterBase inner )
        {
            InnerScope = inner;
        }
        public abstract CodeEmitAction CurrentBlock { get; }
        internal override bool TryGetLocal( PLocalVariable variable, out LocalBuilder local )
        {
            return InnerScope.TryGetLocal( variable, out local );
        }
        internal override short GetArgIndex( PArgVariable variable )
        {
            return InnerScope.GetArgIndex( variable );
        }
        internal override FieldBuilder FindField( フィールド変数定義 field )
        {
            return InnerScope.FindField( field );
        }
        /// <summary>
        /// このクラスを継承したクラスへのキャストを試みる。できない場合は内側のスコープに委ねる。
        /// </summary>
        /// <typeparam name="Ty">目的のクラス</typeparam>
        /// <returns>成功したときは当該オブジェクト、それ以外は内側のスコープの結果。</returns>
        internal override Ty FindContext<Ty>()
        {
            if ( this is Ty )
            {
                return this as Ty;
            }
            // For a procedure scope wrapped in a class scope, asking for the class type skips the
            // procedure and returns the class scope.
            return InnerScope.FindContext<Ty>();
        }
        /// <summary>
        /// もしコンパイル時に処理されるオブジェクトの場合は、このコードを構成するOwnerクラスのフィールド。それ以外はnull。
        /// </summary>
        internal virtual FieldBuilder ClosureField
        {
            get
            {
                // The nearest TypeContextBase is asked first, so the search passes outward until
                // it reaches a GlobalClassEmitter. That emitter supplies GlobalField, and any
                // other kind of inner scope gives null.
                if ( InnerScope is TypeContextBase )
                {
                    return ( InnerScope as TypeContextBase ).ClosureField;
                }
                if ( InnerScope is GlobalClassEmitter )
                {
                    return ( InnerScope as GlobalClassEmitter ).GlobalField;
                }
                return null;
            }
        }
        public override string ScopeName
        {
            get
            {
                return InnerScope.ScopeName;
            }
        }
    }

    /// <summary>
    /// procedureを表す。
    /// </summary>
    abstract class ProcedureContextBase : TypeContextBase
    {
        public Label StartLabel;
        public Label EndLabel;
        public Label ContinueLabel;
        public bool IsActive = false;
        public abstract Procedure CurrentProcedure { get; }
        public abstract PType TargetType { get; }

        /// <summary>
        /// ローカル変数を見つける。見つからない場合は、newして作る
        /// </summary>
        internal abstract LocalBuilder EmitLocal( ILGenerator il, Type type, PLocalVariable variable );

        /// <summary>
        /// リターン値。見つからない場合は、リターン値用intを作ってそれをリターンするよう、コンパイル時にコードを生成する。
        /// </summary>
        internal abstract LocalBuilder GetReturnValueLocal( ILGenerator il );

        public ProcedureContextBase( EmitterBase inner )
            :
            base( inner )
        {
        }

        /// <summary>
        /// ProcedureCallを処理するクラスの場合には、リターン値分岐用ラベルを指定する。（条件分岐の連続を防ぐため）
        /// </summary>
        /// <param name="emitter"></param>
        /// <param name="statements">元になった呼び出しコード</param>
        /// <param name="firstLabel">このラベル＞</param>
        /// <param name="secondLabel">＞このラベル＞IFコードの後方</param>
        internal virtual void SetReturnLabels( ScopedEmitter emitter, StatementCollection statements, Label firstLabel, Label secondLabel )
        {
            // Forwarding happens only when the direct inner scope is a procedure context, so any
            // other scope type between two procedures ends the request silently.
            if ( InnerScope is ProcedureContextBase )
            {
                ( InnerScope as ProcedureContextBase ).SetReturnLabels( emitter, statements, firstLabel, secondLabel );
            }
        }
        /// <summary>
        /// 遅延ラベルによるコンパイルを行うためのコピーコンストラクタ
        /// </summary>
        /// <param name="source"></param>
        public ProcedureContextBase( ProcedureContextBase source )
            :
            base( source )
        {
            // base(source) makes the source itself the inner scope of the copy, so the copy's
            // unresolved lookups fall through to the source. Label is a struct that identifies one
            // label in the same ILGenerator, so the copy marks and branches to the same positions.
            // IsActive is not copied and starts false.
            EndLabel = source.EndLabel;
            StartLabel = source.StartLabel;
            ContinueLabel = source.ContinueLabel;
        }
    }
}
