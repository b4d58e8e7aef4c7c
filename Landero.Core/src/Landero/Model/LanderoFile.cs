/*
 * Resolves and runs verb calls, and wraps procedures, constructs, variables and parameters as
 * ILanderoClass objects. VerbCallSite holds one call expression. One of its CreateCallContext
 * methods must run first: it builds a CallContext, picks the target method and the receiver, and
 * records both. Execute then invokes that method on the context's receiver. CallContext carries
 * the call expression, the scope and the chosen receiver, and turns the call's phrases into
 * argument arrays for user procedures or plugin methods. The CoreLibrary classes wrap Procedure,
 * Construct, PVariable and parameter objects, and their setters and add methods change the wrapped
 * model in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;

using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.CoreLibrary;


namespace Landero.Model
{
    /// <summary>
    /// 動詞の呼び出しを保持したインスタンスを生成するためのクラスです。
    /// </summary>
    internal class VerbCallSite : ICallSite
    {
        /// <summary>
        /// The call expression is fixed at construction. The method info stays null until SetMethod
        /// runs, which one of the CreateCallContext methods does on success.
        /// </summary>
        internal VerbCallSite(ICallExpression expression)
        {
            callExpression = expression;
        }

        #region フィールド

        /// <summary>
        /// 呼ばれる手順の情報を保持します。
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Landero.TypeModel.PMethodInfo methodInfo;
        /// <summary>
        /// 呼び出し本体を保持します。
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICallExpression callExpression;

        #endregion

        /// <summary>
        /// Precondition: a CreateCallContext method has returned a non-null context for this site,
        /// so methodInfo and the context's receiver are set; otherwise the dereferences below throw
        /// NullReferenceException. Only when the method declares a return value is the result also
        /// stored in scope.cmh.
        /// </summary>
        internal ILanderoValue Execute(CallContext context, bool requireValue)
        {
            Landero.RuntimeModel.ScopeBase scope = context.scope;
            // A caller that needs a value cannot use a method without one. The method is not
            // invoked in that case. Error 109 is raised with the text VerbName(MethodName), for
            // example 加える(X), and null is returned.
            if( requireValue && !methodInfo.HasReturnValue )
            {
                scope.ro(new ev(109, new object[] { context.VerbName + "(" + methodInfo.Name + ")" }), (IStatement)callExpression );
                return null;
            }

            // The receiver object performs the call itself and gets this site, which carries the
            // chosen methodInfo, plus the context with its arguments.
            ILanderoValue result = context.ReceiverObject.__n7902699be42c8a8e46fbbb45( this, context );
            if( methodInfo.HasReturnValue )
            {
                scope.cmh = result;
            }

            return result;
        }

        /// <summary>
        /// Builds a context in three steps: bind an explicit receiver if the call names one, match
        /// an overload through the scope, then choose the receiver for that overload. Returns null
        /// after handing an error to scope.ro when no overload matches or no receiver can be found.
        /// </summary>
        internal CallContext CreateCallContext( Landero.RuntimeModel.ScopeBase scope )
        {
            CallContext context = new CallContext( callExpression, scope );

            // Only a ReceiverCallPhrase names its receiver directly. If scope.qz cannot resolve
            // it, error 301 with the receiver text goes to scope.ro, but matching still continues
            // without a receiver.
            if( callExpression is Landero.Model.Phrase.ReceiverCallPhrase )
            {
                Landero.Model.Phrase.ReceiverCallPhrase receiverCall = callExpression as Landero.Model.Phrase.ReceiverCallPhrase;

                Landero.RuntimeModel.PObject receiver;
                if( !scope.qz( receiverCall.Receiver, out receiver ) )
                {
                    scope.ro(301, new object[] { receiverCall.Receiver.Text });
                }
                else
                {
                    context.SetReceiver(receiver);
                }
            }

            Landero.TypeModel.PMethodInfo method;
            // The scope returns the best match level and the matched method through the out
            // parameter. Any level other than Mismatch counts as success.
            Landero.TypeModel.MatchLevel matchLevel = scope.__n4ec9599fc203d176a301536c( context, out method );
            if( matchLevel != Landero.TypeModel.MatchLevel.Mismatch )
            {
                Landero.RuntimeModel.PObject receiverObject;
                // Receiver priority: first the explicit receiver bound above; then the argument
                // filling the method's cpb complement, if the call contains it; otherwise whatever
                // scope.rq supplies for the method.
                if( context.ReceiverObject != null )
                {
                    receiverObject = context.ReceiverObject;
                }
                else if( callExpression.Contains( method.cpb ) )
                {
                    // ResolveReceiver yields null when the argument is not a PObject. That is
                    // treated as a failure here and reported with the method name and the particle
                    // text.
                    receiverObject = context.ResolveReceiver( method.cpb );
                    if( receiverObject == null )
                    {
                        scope.ro( new LanderoException( "「" + method.Name + "」手順のレシーバとなる助詞「" + method.cpb.Particle.Text + "」に対応する引数が無です。" ) );
                        return null;
                    }
                }
                else
                {
                    receiverObject = scope.rq( method );
                    if( receiverObject == null )
                    {
                        scope.ro( new LanderoException( "手順に適切なオブジェクトレシーバが決まりません。" ) );
                        return null;
                    }
                }

                // The receiver and the method are recorded only on success, so a null return
                // leaves this site's methodInfo as it was.
                context.SetReceiver(receiverObject);
                this.SetMethod( method );
                return context;
            }
            else
            {
                // On mismatch, a verb registered under the call's name in scope.cmo.VerbList is
                // preferred for building the message text. When the lookup yields null, the call's
                // own PVerb is used instead. Either way error 118 is raised and null returned.
                Landero.TypeModel.動詞語 verb;
                scope.cmo.VerbList.akw( this.callExpression.VerbName, out verb );
                if( verb != null )
                {
                    scope.ro( new LanderoException( 118, new object[] { callExpression.VerbName, verb.akp( callExpression ) } ) );
                }
                else
                {
                    scope.ro( new LanderoException( 118, new object[] { callExpression.VerbName, callExpression.PVerb.akp( callExpression ) } ) );
                }
                return null;
            }
        }

        /// <summary>
        /// Used when the caller already has the receiver and the candidate list. A null receiver
        /// throws ArgumentNullException here rather than going to scope.ro. A single candidate is
        /// taken without any compatibility check. Several candidates go through SelectOverload,
        /// whose LanderoException is handed to scope.ro and turned into a null result.
        /// </summary>
        internal CallContext CreateCallContextFromMethods( Landero.RuntimeModel.ScopeBase scope, Landero.RuntimeModel.PObject receiverObject, IList<Landero.TypeModel.PMethodInfo> methods )
        {
            if( receiverObject == null )
            {
                throw new System.ArgumentNullException( "receiverObject" );
            }
            CallContext context = new CallContext( callExpression, scope );
            context.SetReceiver(receiverObject);

            if (methods.Count == 1)
            {
                this.SetMethod( methods[0] );
            }
            else
            {
                try
                {
                    int index = SelectOverload( context, receiverObject.LanderoType, methods );
                    if( index != -1 )
                    {
                        this.SetMethod( methods[ index ] );
                    }
                }
                catch( LanderoException exception )
                {
                    scope.ro( exception );
                    return null;
                }
            }
            return context;
        }

        /// <summary>
        /// 呼ばれる手順の情報を設定します。
        /// </summary>
        internal void SetMethod( Landero.TypeModel.PMethodInfo method)
        {
            methodInfo = method;
            if( callExpression is Sentence )
            {
                Sentence sentence = callExpression as Sentence;
                sentence.aqh( method );
            }
        }

        /// <summary>
        /// Unlike CreateCallContext, the methods are looked up on the receiver's type from the
        /// phrase. If no method is found, null is returned and no error is raised, so the caller
        /// decides how to report it. One method is taken directly, and several go through
        /// SelectOverload.
        /// </summary>
        internal CallContext CreateCallContextFromPhrase( Landero.RuntimeModel.ScopeBase scope, Landero.RuntimeModel.PObject receiverObject, Landero.Model.Phrase.IPhrase phrase )
        {
            if( receiverObject == null )
            {
                scope.ro( new LanderoException( "レシーバが決まりません。" ) );
                return null;
            }
            CallContext context = new CallContext( this.callExpression, scope );
            context.SetReceiver(receiverObject);

            List<Landero.TypeModel.PMethodInfo> methods = FindMethods( receiverObject.LanderoType, phrase );
            int count = methods.Count;

            if( count == 0 )
            {
                return null;
            }
            else if( count == 1 )
            {
                SetMethod( methods[ 0 ] );
                return context;
            }
            else
            {
                try
                {
                    int index = SelectOverload( context, receiverObject.LanderoType, methods );
                    if( index != -1 )
                    {
                        this.SetMethod( methods[ index ] );
                        return context;
                    }
                    else
                    {
                        return null;
                    }
                }
                catch( LanderoException exception )
                {
                    scope.ro( exception );
                    return null;
                }
            }
        }

        /// <summary>
        /// A verb token supplies its own overload list, filtered to overloads whose declaring type
        /// the receiver type inherits (type.IsInherit). Any other phrase is looked up by its text
        /// on the type. The result is a new list and may be empty.
        /// </summary>
        private static List<Landero.TypeModel.PMethodInfo> FindMethods( Landero.TypeModel.PType type, Landero.Model.Phrase.IPhrase phrase )
        {
            List<Landero.TypeModel.PMethodInfo> methods = new List<Landero.TypeModel.PMethodInfo>();
            if( phrase is 動詞字句 )
            {
                動詞字句 verbToken = phrase as 動詞字句;
                foreach( Landero.TypeModel.PMethodInfo overload in verbToken.ahp.Overloads )
                {
                    if( type.IsInherit( overload.DeclaringType ) )
                    {
                        methods.Add( overload );
                    }
                }
            }
            else
            {
                Landero.TypeModel.PMethodInfo[] found;
                if( type.__n6b51d431df5d7f141cbececc( phrase.Text, out found ) )
                {
                    methods.AddRange( found );
                }
            }
            return methods;
        }

        /// <summary>
        /// Chooses one overload for the receiver type. Only methods whose declaring type is not
        /// virtual and that accept this context are candidates. A single candidate wins outright.
        /// If several remain, the ones declared closest to the receiver type win. Returns -1 only
        /// when methods is empty; otherwise any ambiguity or no match throws a LanderoException
        /// with message 117 or 118.
        /// </summary>
        private int SelectOverload( CallContext context, Landero.TypeModel.PType receiverType, IList<Landero.TypeModel.PMethodInfo> methods )
        {
            // Pass 1: keep indexes of methods whose declaring type is not virtual and whose alb
            // check accepts this context for the receiver type.
            List<int> candidates = new List<int>();

            for( int i = 0; i < methods.Count; i++ )
            {
                if( !methods[ i ].DeclaringType.IsVirtual && methods[ i ].alb( context, receiverType ) )
                {
                    candidates.Add( i );
                }
            }

            int selected = -1;

            if( candidates.Count == 1 )
            {
                selected = candidates[ 0 ];
            }
            else
            {
                // Pass 2 keeps only the candidates at the lowest inherit level. Example:
                // candidates 0 and 2 with levels 2 and 1. Index 0 sets minLevel to 2 and is added.
                // Index 2 has the lower level 1, so it clears the list and is added alone. Index 2
                // is selected.
                if( candidates.Count > 1 )
                {
                    int minLevel = -1;
                    List<int> matched = candidates;
                    candidates = new List<int>( matched.Count );

                    foreach (int index in matched)
                    {
                        int level = receiverType.GetInheritLevel( methods[ index ].DeclaringType );

                        // minLevel starts at -1 as "unset", so the first candidate always sets it
                        // and clears the list. Each new lower level discards the candidates
                        // gathered so far.
                        if( level < minLevel || minLevel == -1 )
                        {
                            minLevel = level;
                            candidates.Clear();
                        }
                        if( level == minLevel )
                        {
                            if( candidates.Contains( index ) )
                            {
                                throw new InvalidOperationException();
                            }
                            candidates.Add( index );
                        }
                    }

                    if( candidates.Count == 1 )
                    {
                        selected = candidates[ 0 ];
                    }
                    else
                    {
                        // A tie at the lowest level throws error 117 with the verb name and the
                        // display strings of the tied methods, one per line.
                        String message;
                        if (candidates.Count == 0)
                        {
                            message = JoinDisplayStrings(matched, methods);
                        }
                        else
                        {
                            message = JoinDisplayStrings(candidates, methods);
                        }

                        throw new LanderoException(117, new object[] { context.VerbName, message });
                    }
                }
                else
                {
                    List<string> receiverNames = CollectReceiverNames( methods );
                    if( candidates.Count > 1 && receiverNames.Count != 0 )
                    {
                        string ambiguous = JoinDisplayStrings( candidates, methods );
                        throw new LanderoException(117, new object[] { context.VerbName, ambiguous });
                    }
                    else
                    {
                        if( methods.Count > 0 )
                        {
                            for (int i = 0; i < methods.Count; i++)
                            {
                                if (methods[i].ald(context) && !candidates.Contains(i))
                                {
                                    candidates.Add(i);
                                }
                            }
                        }

                        string available = JoinDisplayStrings( candidates, methods );
                        throw new LanderoException(118, new object[] { context.VerbName, available });
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// No arguments means a bare call built from the phrase and verb as bh. Otherwise the
        /// arguments form a SentenceDefault. arguments must not be null here, because Length is
        /// read directly.
        /// </summary>
        internal static VerbCallSite CreateSite( Landero.TypeModel.動詞語 verb, Landero.Model.Phrase.IPhrase phrase, Landero.Model.Phrase.IPhrase[] arguments )
        {
            if( arguments.Length == 0 )
            {
                bh call = new bh( phrase, verb );
                return new VerbCallSite( call );
            }
            else
            {
                SentenceDefault sentence = new SentenceDefault( verb, arguments );
                return new VerbCallSite( sentence );
            }
        }

        /// <summary>
        /// Like CreateSite, but a null arguments array is accepted and treated as no arguments.
        /// </summary>
        internal static VerbCallSite CreateSiteOrDefault( Landero.TypeModel.動詞語 verb, Landero.Model.Phrase.IPhrase phrase, Landero.Model.Phrase.IPhrase[] arguments )
        {
            if( arguments == null || arguments.Length == 0 )
            {
                bh call = new bh( phrase, verb );
                VerbCallSite site = new VerbCallSite( call );
                return site;
            }
            else
            {
                SentenceDefault sentence = new SentenceDefault( verb, arguments );
                if( sentence == null )
                {
                    bh fallbackCall = new bh( phrase, verb );
                    VerbCallSite fallbackSite = new VerbCallSite( fallbackCall );
                    return fallbackSite;
                }
                else
                {
                    VerbCallSite sentenceSite = new VerbCallSite( sentence );
                    return sentenceSite;
                }
            }
        }

        /// <summary>
        /// 呼ばれる手順の情報を取得します。
        /// </summary>
        public Landero.TypeModel.PMethodInfo MethodInfo
        {
            get
            {
                return this.methodInfo;
            }
        }

        /// <summary>
        /// The call expression given at construction. SetMethod may have passed the chosen method
        /// into it.
        /// </summary>
        public ICallExpression Expression
        {
            get
            {
                return this.callExpression;
            }
        }

        /// <summary>
        /// From each method, only its first IReceiverComplement is used. Its particle adds its
        /// names to the shared list. Methods without a receiver complement add nothing.
        /// </summary>
        internal static List<string> CollectReceiverNames( IList<Landero.TypeModel.PMethodInfo> methods )
        {
            List<string> names = new List<string>();
            foreach( Landero.TypeModel.PMethodInfo method in methods )
            {
                Landero.TypeModel.IComplement[] complements = method.Complements;
                for( int i = 0; i < complements.Length; i++ )
                {
                    if( complements[ i ] is Landero.TypeModel.IReceiverComplement )
                    {
                        Landero.TypeModel.IReceiverComplement receiver = complements[ i ] as Landero.TypeModel.IReceiverComplement;
                        receiver.Particle.AddNamesTo( names );
                        break;
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Each index selects a method in methods, and its display string becomes one line. The
        /// lines are joined with Environment.NewLine in index order. An empty index list gives an
        /// empty string.
        /// </summary>
        internal static string JoinDisplayStrings( List<int> indexes, IList<Landero.TypeModel.PMethodInfo> methods )
        {
            string[] lines = new string[ indexes.Count ];
            for( int i = 0; i < indexes.Count; i++ )
            {
                Landero.TypeModel.PMethodInfo method = methods[ indexes[ i ] ];
                lines[ i ] = method.GetDisplayString();
            }
            return string.Join( Environment.NewLine, lines );
        }
    }

    internal sealed partial class CallContext : Landero.TypeModel.IProcedurePrototype
    {
        #region フィールド

        /// <summary>
        /// 動詞を含む実行される動作。
        /// </summary>
        private readonly ICallExpression callExpression;
        /// <summary>
        /// この引数群を使用する時に特に使用されるレシーバー
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Landero.RuntimeModel.PObject receiverObject;
        /// <summary>
        /// プロデルの実行環境
        /// </summary>
        internal readonly Landero.RuntimeModel.ScopeBase scope;
        /// <summary>
        /// この助詞はこの引数を指してる、みたいな関係を保持するやつ
        /// </summary>
        private readonly ParticleTable<ILanderoValue> argumentValues = new ParticleTable<ILanderoValue>();

        #endregion

        #region 初期化
        /// <summary>
        /// The receiver stays null until SetReceiver or ResolveReceiver sets it, and ReceiverType
        /// reports null until then.
        /// </summary>
        public CallContext( ICallExpression expression, Landero.RuntimeModel.ScopeBase scope )
        {
            this.scope = scope;
            this.callExpression = expression;
        }

        #endregion

        #region 内部実行

        /// <summary>
        /// 手順の仮引数に対応する引数の値を求めます。
        /// </summary>
        internal ILanderoValue[] BindProcedureArguments(Procedure procedure)
        {
            // The result has one slot per procedure parameter. Slots for receiver complements,
            // non-variable parameters and particles absent from the call stay null.
            IProcedureParameter[] parameters = procedure.Parameters;
            ILanderoValue[] values = new ILanderoValue[parameters.Length];

            for( int i = 0; i < values.Length; i++ )
            {
                // The engine state is checked before each parameter. A stopped engine returns null
                // instead of a partial array.
                if (this.scope.cmn == EngineState.Stop)
                {
                    return null;
                }
                IProcedureParameter parameter = parameters[ i ];

                if (parameter is IVariableParameter && !(parameter is UserReceiverComplement))
                {
                    if (parameter is ProcedureExtendParticleParameter)
                    {
                        ProcedureExtendParticleParameter extendParameter = (parameter as ProcedureExtendParticleParameter);
                        IPhrase phrase;

                        if (this.callExpression.TryGetPhrase(extendParameter.Particle, out phrase))
                        {
                            // An extended-particle parameter receives the call's phrase for that
                            // particle, wrapped by 句.bzx in the current scope, rather than an
                            // evaluated value.
                            values[ i ] = PConverter.xv(CoreLibrary.句.bzx(PPhrase.aru(phrase), this.scope));
                        }
                    }
                    else if (parameter is Landero.TypeModel.ParticleComplement)
                    {
                        Landero.TypeModel.ParticleComplement particleComplement = (parameter as Landero.TypeModel.ParticleComplement);
                        Type valueType = particleComplement.ManagedValueType;

                        // A parameter whose managed type implements IPhraseConvertible gets a
                        // fresh instance of that type, so the type needs a public parameterless
                        // constructor for Activator.CreateInstance. The phrase is then passed in
                        // through SetPhrase.
                        if (valueType != null && typeof(IPhraseConvertible).IsAssignableFrom(valueType))
                        {
                            IPhrase phrase;
                            if (this.callExpression.TryGetPhrase(particleComplement.Particle, out phrase))
                            {
                                IPhraseConvertible convertible = Activator.CreateInstance(valueType) as IPhraseConvertible;
                                convertible.SetPhrase(PPhrase.aru(phrase), this.scope);
                                values[i] = PConverter.xv(convertible);
                            }
                        }
                        else if (valueType == typeof(CoreLibrary.プロデル文構造))
                        {
                            IPhrase structurePhrase;
                            if (this.callExpression.TryGetPhrase(particleComplement.Particle, out structurePhrase))
                            {
                                // The phrase is passed on with the as Sentence cast, so a phrase
                                // that is not a Sentence arrives as null.
                                values[ i ] = PConverter.xv(new CoreLibrary.プロデル文構造(structurePhrase as Sentence, this.scope));
                            }
                        }
                        else
                        {
                            values[i] = this.GetArgumentValue(particleComplement.Particle);
                        }
                    }
                    else if (parameter is ProcedureExtendSingleParameter)
                    {
                        // A single extended parameter receives the whole call expression, not one
                        // argument.
                        values[ i ] = PConverter.xv(new プロデル文構造(this.callExpression as Sentence, this.scope));
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Builds the managed argument array for a plugin method. Slots match complement positions
        /// up to the first receiver or formal complement, where both loops stop. Example:
        /// complements scope, particle, receiver, particle give a length-2 array holding the scope
        /// and the first particle's value.
        /// </summary>
        internal object[] BindPluginArguments(Landero.TypeModel.PMethodInfoPlugin method)
        {
            int count = 0;
            Landero.TypeModel.IComplement[] complements = method.Complements;
            for( int i = 0; i < complements.Length; i++ )
            {
                Landero.TypeModel.IComplement complement = complements[ i ];
                if (complement is UserReceiverComplement
                    || complement is Landero.TypeModel.PluginReceiverComplement
                    || complement is Landero.TypeModel.FormalComplement)
                {
                    break;
                }
                count++;
            }

            object[] arguments = new object[ count ];
            try
            {
                for (int i = 0; i < complements.Length; i++)
                {
                    Landero.TypeModel.IComplement complement = complements[i];
                    if (complement is UserReceiverComplement
                        || complement is Landero.TypeModel.PluginReceiverComplement
                        || complement is Landero.TypeModel.FormalComplement)
                    {
                        break;
                    }

                    // Complements that are neither a scope parameter nor a particle complement
                    // leave their slot null.
                    if (complement is Landero.TypeModel.PScopeParameter)
                    {
                        arguments[i] = this.scope;
                    }
                    else if (complement is Landero.TypeModel.ParticleComplement)
                    {
                        Landero.TypeModel.ParticleComplement particleComplement = complement as Landero.TypeModel.ParticleComplement;
                        arguments[i] = this.CreateArgumentValue(particleComplement);
                        // The engine state is checked after each argument, because evaluating a
                        // phrase may change it. Any state other than Running returns null.
                        if (this.scope.cmn != EngineState.Running)
                        {
                            return null;
                        }
                    }
                }
            }
            catch (LanderoException exception)
            {
                this.scope.ro(exception);
                return null;
            }
            return arguments;
        }

        /// <summary>
        /// Converts the call's phrase for one particle into the complement's managed type by
        /// dispatching on that type. It throws LanderoException for a missing essential particle or
        /// an unconvertible enum. For other failures it hands the error to scope.ro and returns
        /// null.
        /// </summary>
        private object CreateArgumentValue(Landero.TypeModel.ParticleComplement complement)
        {
            #region 値を生成
            IPParticle particle = complement.Particle;
            IPhrase phrase;

            // An absent particle is an error only when the complement is essential. Otherwise the
            // complement's default value is used and none of the type checks below run.
            if (!this.callExpression.TryGetPhrase(particle, out phrase))
            {
                if (complement.IsEssential)
                {
                    throw new LanderoException(
                        "「" + this.callExpression.VerbName + "」"+char.ConvertFromUtf32(0x624b) + "順の助詞「" + particle + "」が指定されていません。");
                }
                else
                {
                    return this.GetDefaultValue(complement);
                }
            }

            // With no managed type, object is assumed, so the general conversion branch at the end
            // handles the phrase.
            Type valueType = complement.ManagedValueType;
            if( valueType == null )
            {
                valueType = typeof(object);
            }

            object value;
            if( valueType == typeof(PLiteral) )
            {
                value = new PLiteral( phrase.ActualText );
            }
            else if( typeof(PTarget).IsAssignableFrom( valueType ) )
            {
                // An assignment phrase (dk) builds the target from elements 0 and 2 of its crm.
                // Any other phrase becomes a target with no first part.
                if( phrase is dk )
                {
                    dk assignPhrase = phrase as dk;
                    value = new PTargetInternal( this.scope, assignPhrase.crm[0], assignPhrase.crm[2] );
                }
                else
                {
                    value = new PTargetInternal( this.scope, null, phrase );
                }
            }
            else if( valueType == typeof(PVariableName) )
            {
                value = new PVariableName( phrase.ActualText );
            }
            else if( valueType == typeof(PTypeName) )
            {
                // A bl phrase resolves its aph part to a type and keeps its apj() part. Any other
                // phrase is resolved as a whole. If no type is found, error 305 with the phrase
                // text goes to scope.ro and null is returned.
                if( phrase is bl )
                {
                    bl typePhrase = phrase as bl;
                    Landero.TypeModel.PType type = this.scope.qu( typePhrase.aph );
                    if( type != null )
                    {
                        value = new Landero.RuntimeModel.PTypeNameInternal( this.scope, type, typePhrase.apj() );
                    }
                    else
                    {
                        value = null;
                    }
                }
                else
                {
                    Landero.TypeModel.PType type = this.scope.qu( phrase );
                    if( type != null )
                    {
                        value = new Landero.RuntimeModel.PTypeNameInternal( this.scope, type, null );
                    }
                    else
                    {
                        value = null;
                    }
                }
                if( value == null )
                {
                    this.scope.ro( new LanderoException( 305, new object[] { phrase.Text } ) );
                    return null;
                }
            }
            else if( valueType == typeof(PDelegate) )
            {
                // The block becomes an anonymous procedure bound to this scope. A phrase that is
                // not a PhraseBlock is passed as null.
                PhraseBlock block = phrase as PhraseBlock;
                value = new PDelegate( this.scope, new Landero.CoreLibrary.匿名手順( block, this.scope ) );
            }
            else if( valueType == typeof(IPhrase) )
            {
                value = phrase;
            }
            else if( complement is Landero.TypeModel.EnumParticleInfo )
            {
                Landero.TypeModel.EnumParticleInfo enumInfo = complement as Landero.TypeModel.EnumParticleInfo;
                // The phrase text is tried first as an enum name. Only if that fails is the phrase
                // evaluated, converted to string and parsed again. A second failure throws. The
                // parsed value is then cast to the complement's managed enum type.
                value = PConverter.EnumFromString( enumInfo.EnumType, phrase.Text );
                if( value == null )
                {
                    ILanderoValue evaluated = this.scope.rk( phrase );
                    value = PConverter.xu<string>( evaluated );
                    value = PConverter.EnumFromString( enumInfo.EnumType, value.ToString() );
                }
                if( value == null )
                {
                    throw new LanderoException(
                        "「" + this.callExpression.VerbName + "」"+ char.ConvertFromUtf32(0x624b) + "順の助詞「" + complement.Particle.Text + "」は、情報の形式が異なります。" );
                }
                value = Enum.ToObject( enumInfo.ManagedValueType, value );
            }
            else if( valueType == typeof(ILanderoValue) )
            {
                ILanderoValue argument;
                // Ordinal phrases go through GetOrdinalValue. Otherwise a value already stored for
                // the particle in argumentValues wins over evaluating the phrase, so the phrase is
                // evaluated only when nothing was stored.
                if( phrase is 主序数詞句 )
                {
                    argument = this.GetOrdinalValue( phrase as 主序数詞句, complement, this.scope );
                }
                else if (!this.argumentValues.cak(particle, out argument))
                {
                    argument = this.scope.rk( phrase );
                }
                value = argument;
            }
            else if( valueType == typeof(Landero.CoreLibrary.プロデル文構造) )
            {
                // This complement receives the whole call expression as a statement structure, not
                // the phrase for its own particle.
                value = new Landero.CoreLibrary.プロデル文構造( this.callExpression as Sentence, this.scope );
            }
            else
            {
                // General case: obtain the value the same way as for ILanderoValue, then convert
                // it with PConverter.xu to the managed type.
                ILanderoValue argument;
                if( phrase is 主序数詞句 )
                {
                    argument = this.GetOrdinalValue( phrase as 主序数詞句, complement, this.scope );
                }
                else if( !this.argumentValues.cak( particle, out argument ) )
                {
                    argument = this.scope.rk( phrase );
                }

                value = PConverter.xu( valueType, argument );
            }

            #endregion

            // Final guard: a non-null value whose runtime type cannot be assigned to the managed
            // type is refused with a message naming both types, and null is returned. A null value
            // passes the guard.
            if (value != null && !valueType.IsAssignableFrom(value.GetType()))
            {
                this.scope.ro( new LanderoException(
                    "「" + this.callExpression.VerbName + "」"+ char.ConvertFromUtf32(0x624b) + "順の助詞「" + complement.Particle.Text + "」は、情報の形式が異なります。\n" +
                    value.GetType().Name + "から" + complement.ValueType.Name + "へは変換できません。" ) );
                return null;
            }

            return value;
        }

        /// <summary>
        /// 順序を示す情報から、その順序の値を求める
        /// </summary>
        private ILanderoValue GetOrdinalValue( 主序数詞句 phrase, Landero.TypeModel.ParticleComplement complement, Landero.RuntimeModel.ScopeBase currentScope )
        {
            // Receiver and index come from a POrdinalReceiver already stored for the particle, if
            // there is one. Any part still missing is evaluated from the phrase.
            ILanderoValue value;
            ILanderoValue receiver = null;
            ILanderoValue index = null;

            if (argumentValues.cak(complement.Particle, out value)
                && value is Landero.RuntimeModel.POrdinalReceiver)
            {
                Landero.RuntimeModel.POrdinalReceiver ordinalReceiver
                    = (value as Landero.RuntimeModel.POrdinalReceiver);
                receiver = ordinalReceiver.Receiver;
                index = ordinalReceiver.Indexer;
            }

            if( index == null )
            {
                index = currentScope.rk( phrase.Index );
            }
            if( receiver == null )
            {
                receiver = currentScope.rk( phrase.Receiver );
            }
            // A ReceiverOrdinalComplement wants only the index. An IOrdinalObject receiver is
            // indexed directly, with the index converted to int plus the measure word. Any other
            // receiver is wrapped in a new POrdinalReceiver for later use.
            if( complement is Landero.TypeModel.ReceiverOrdinalComplement )
            {
                value = index;
            }
            else if( receiver is IOrdinalObject )
            {
                value = PConverter.xv( ( ( receiver as IOrdinalObject )[ PConverter.xu<int>( index ), phrase.MeasureWord ] ) );
            }
            else
            {
                value = new Landero.RuntimeModel.POrdinalReceiver(receiver, index, phrase.MeasureWord);
            }
            return value;
        }


        /// <summary>
        /// Order of defaults: the complement's declared DefaultValue; else the enum member with
        /// value 0; else the default instance of a value type, for example 0 for int; else null for
        /// reference types.
        /// </summary>
        private object GetDefaultValue( Landero.TypeModel.ParticleComplement complement)
        {
            object value;
            if( complement.DefaultValue != null )
            {
                value = complement.DefaultValue;
            }
            else if( complement is Landero.TypeModel.EnumParticleInfo )
            {
                Landero.TypeModel.EnumParticleInfo enumInfo = complement as Landero.TypeModel.EnumParticleInfo;
                value = Enum.ToObject( enumInfo.ManagedValueType, 0 );
            }
            else if( complement.ManagedValueType.IsValueType )
            {
                value = Activator.CreateInstance( complement.ManagedValueType );
            }
            else
            {
                value = null;
            }
            return value;
        }

        #endregion

        #region IProcedurePrototype メンバ

        /// <summary>
        /// この引数群の構文が示す手順に指定の引数が含まれるかを判定する。
        /// </summary>
        public bool Contains( Landero.TypeModel.IComplement complement )
        {
            return callExpression.Contains( complement );
        }

        /// <summary>
        /// 指定の助詞に対応する引数の型を取得する。
        /// </summary>
        public Landero.TypeModel.PType GetParameterType( IPParticle particle )
        {
            // An ordinal argument is unwrapped to its Indexer, so the type reported is the index's
            // type. Without a stored value, or with a null indexer, the result is null.
            ILanderoValue value;
            if (TryGetArgumentValue(particle, out value))
            {
                if (value is Landero.RuntimeModel.POrdinal)
                {
                    value = (value as Landero.RuntimeModel.POrdinal).Indexer;
                }
                if (value == null)
                {
                    return null;
                }
                return value.LanderoType;
            }
            return null;
        }

        /// <summary>
        /// 指定の主補語に対応する引数の型を取得する。
        /// </summary>
        public Landero.TypeModel.PType GetReceiverType( Landero.TypeModel.IReceiverComplement complement, bool ordinal )
        {
            // The ordinal flag controls whether a POrdinalReceiver is unwrapped to its receiver.
            // Without it, the wrapper's own type is reported.
            ILanderoValue value;
            if (TryGetArgumentValue(complement.Particle, out value))
            {
                if (ordinal && value is Landero.RuntimeModel.POrdinalReceiver)
                {
                    value = (value as Landero.RuntimeModel.POrdinalReceiver).Receiver;
                }
                if (value == null)
                {
                    return null;
                }
                return value.LanderoType;
            }
            return null;
        }

        /// <summary>
        /// 呼び出しから動詞のオーバーロードを解決して、手順情報を取得する。
        /// </summary>
        public Landero.TypeModel.PMethodInfo Resolve()
        {
            return callExpression.Resolve();
        }

        /// <summary>
        /// レシーバとなるデータの型を取得する。
        /// </summary>
        public Landero.TypeModel.PType ReceiverType
        {
            // Null until SetReceiver or ResolveReceiver sets a receiver.
            get
            {
                if( receiverObject == null )
                {
                    return null;
                }
                else
                {
                    return receiverObject.LanderoType;
                }
            }
        }

        /// <summary>
        /// この引数群が示す手順名が保持する補語の数
        /// </summary>
        public int ComplementCount
        {
            get
            {
                return callExpression.ComplementCount;
            }
        }

        /// <summary>
        /// この引数群が示す手順名が保持する形式補語の数
        /// </summary>
        public int FormalComplementCount
        {
            get
            {
                return callExpression.FormalComplementCount;
            }
        }

        /// <summary>
        /// 手順名を取得する
        /// </summary>
        public string VerbName
        {
            get
            {
                return callExpression.VerbName;
            }
        }

        public Landero.TypeModel.動詞語 PVerb
        {
            get
            {
                return callExpression.PVerb;
            }
        }
        #endregion

        internal void SetReceiver(Landero.RuntimeModel.PObject receiver)
        {
            receiverObject = receiver;
        }

        /// <summary>
        /// 指定の主補語に対応する引数の値をレシーバとして設定して返す。
        /// </summary>
        internal Landero.RuntimeModel.PObject ResolveReceiver( Landero.TypeModel.IReceiverComplement complement)
        {
            ILanderoValue value;
            if( TryGetArgumentValue(complement.Particle, out value) )
            {
                if( value is Landero.RuntimeModel.POrdinalReceiver)
                {
                    receiverObject = ( ( value as Landero.RuntimeModel.POrdinalReceiver ).Receiver as Landero.RuntimeModel.PObject );
                }
                else
                {
                    receiverObject = ( value as Landero.RuntimeModel.PObject );
                }
                return receiverObject;
            }
            return null;
        }

        /// <summary>
        /// 指定の助詞に対応する引数句を取得する。
        /// </summary>
        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return this.callExpression.TryGetPhrase( particle, out phrase );
        }


        internal Landero.RuntimeModel.PObject ReceiverObject
        {
            get
            {
                return this.receiverObject;
            }
        }
    }

    /// <summary>
    /// 型をキーとして値を管理する辞書
    /// </summary>
    internal class TypeMap<TValue> : Dictionary<Type, TValue>
    {
        internal TypeMap()
        {
        }
    }

}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps one Procedure. Its members read and edit the procedure's name, parameters, statements
    /// and return type in place.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル手順 : ILanderoClass
    {
        private Landero.Model.Procedure procedure;
        private string source;
        internal プロデル手順(Procedure procedure)
        {
            this.procedure = procedure;
        }

        [自分("へ")]
        [補語("仮引数を")]
        [手順("加える")]
        public プロデル実補語 仮引数を加える([で] string 助詞, [というAttribute]string 名前)
        {
            // The parameter list is rebuilt as a new array with the new parameter appended last. A
            // new PArgVariable with the given name is bound to the new particle parameter, and its
            // phrase list refers to that variable. The procedure's Parameters is then replaced,
            // and the new parameter is returned wrapped.
            List<IProcedureParameter> parameters = new List<IProcedureParameter>(this.procedure.Parameters.Length + 1);
            PArgVariable variable = new PArgVariable(名前, null, this.procedure);
            UserParticleParameter parameter = new UserParticleParameter(variable, PParticle.Create(助詞),
                new IPhrase[] { new 変数字句(variable) });
            parameters.AddRange(this.procedure.Parameters);
            parameters.Add(parameter);
            this.procedure.Parameters = parameters.ToArray();
            return new プロデル実補語(parameter);
        }

        /// <summary>
        /// Returns DisplayName, the same value as 固有名. 動詞 exposes Name instead.
        /// </summary>
        public string 名前
        {
            get
            {
                return this.procedure.DisplayName;
            }
        }

        public string 動詞
        {
            get
            {
                return this.procedure.Name;
            }
            set
            {
                this.procedure.Name = value;
            }
        }

        public string 固有名
        {
            get
            {
                return this.procedure.DisplayName;
            }
        }
        public string[] 助詞一覧
        {
            get
            {
                return this.procedure.GetParticles();
            }
        }

        public string[] 注釈一覧
        {
            get
            {
                return this.procedure.Annotations.ToArray();
            }
        }
        /// <summary>
        /// The getter returns the last string assigned to this wrapper, not text rebuilt from the
        /// statements.
        /// </summary>
        public string ソース
        {
            get
            {
                return this.source;
            }
            set
            {
                // Setting replaces every statement. The text is split on CRLF only, so lone LF
                // stays inside a line. Each non-empty line adds a br statement, and every line
                // adds a newline token. Example: "a\r\n\r\nb" gives br(a), NL, NL, br(b), NL, then
                // the closing bg(0).
                this.source = value;
                this.procedure.Statements.Clear();
                if (!string.IsNullOrEmpty(source))
                {
                    string[] lines = value.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].Length != 0)
                        {
                            this.procedure.Statements.Add(new br(lines[i]));
                        }
                        this.procedure.Statements.Add(NewLineToken.axk(Environment.NewLine));
                    }
                }
                else
                {
                    // Null or empty source still leaves one newline token before the closing
                    // bg(0).
                    this.procedure.Statements.Add(NewLineToken.axk(Environment.NewLine));
                }
                this.procedure.Statements.Add(new Model.bg(0));
            }
        }

        public プロデル変数[] 変数一覧
        {
            get
            {
                // Each access builds new wrapper arrays from the procedure's current local
                // variables or parameters.
                プロデル変数[] variables = プロデルファイル.bwi(this.procedure.LocalVariables);
                return variables;
            }
        }
        public プロデル補語[] 仮引数一覧
        {
            get
            {
                プロデル補語[] parameters = プロデルファイル.bwj(this.procedure.Parameters);
                return parameters;
            }
        }

        /// <summary>
        /// A new プロデル文 wrapper is made for each statement on every read, in statement order.
        /// </summary>
        public プロデル文[] 文一覧
        {
            get
            {
                List<プロデル文> statements = new List<プロデル文>();
                foreach (IStatement statement in this.procedure.Statements)
                {
                    statements.Add(new プロデル文(statement));
                }
                return statements.ToArray();
            }
        }

        /// <summary>
        /// No return type reads as an empty string. Setting resolves the name through the
        /// References of the file that owns the procedure's construct.
        /// </summary>
        public string 戻り値型
        {
            get
            {
                if (procedure.ReturnValueType == null)
                {
                    return "";
                }
                else
                {
                    return procedure.ReturnValueType.Name;
                }
            }
            set
            {
                this.procedure.SetReturnValueType(this.procedure.Construct.LanderoFile.References.aie(value));
            }
        }
    }
}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps one Construct. Its add methods append procedures and fields to the model in place.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル種類 : ILanderoClass
    {
        private Landero.Model.Construct construct;
        internal プロデル種類(Construct construct)
        {
            this.construct = construct;
        }

        [補語("手順を")]
        [自分("へ")]
        [手順("加える")]
        public プロデル手順 手順を加える([というAttribute]string 名前)
        {
            // The construct creates the procedure, and the procedure's indent is set to a single
            // tab.
            Procedure procedure = this.construct.CreateProcedure(名前);
            procedure.Indent = "\t";
            return new プロデル手順(procedure);
        }

        [手順("加える")]
        [自分("へ")]
        [補語("メソッドを")]
        public プロデル手順 メソッドを加える([というAttribute]string 名前)
        {
            // Same as 手順を加える under another complement word.
            return this.手順を加える(名前);
        }

        [手順("加える")]
        [補語("変数を")]
        [自分("へ")]
        public プロデル変数 変数を加える([というAttribute]string 名前)
        {
            フィールド変数定義 field;
            // The field is public with read and write access, and is registered in Fields.
            field = field = new フィールド変数定義(名前, null, AccessModifiers.Public, FieldAccessTypes.ReadAndWrite, this.construct);
            this.construct.Fields.Add(field);
            // Three entries are appended to the construct's code list in this order: bz(0), the
            // field declaration statement, and a newline token.
            this.construct.CodeList.Add(new Model.bz(0));
            this.construct.CodeList.Add(new DeclareFieldStatement(field, null, new IPhrase[] { new 変数字句(field) }, false));
            this.construct.CodeList.Add(NewLineToken.axk(Environment.NewLine));
            return new プロデル変数(field);
        }

        [手順("取得")]
        [補語("注釈を")]
        [自分("から")]
        public string[] 注釈を取得する([助詞("について")]プロデル変数 変数)
        {
            // Passes the wrapped PVariable, not the wrapper, to the construct's ajq.
            string[] annotations = this.construct.ajq(変数.Variable);
            return annotations;
        }

        public string 名前
        {
            get
            {
                return this.construct.Name;
            }
            set
            {
                this.construct.Name = value;
            }
        }
        /// <summary>
        /// The 設定項目 attribute lists the two names 手順一覧 and メソッド一覧 for this property.
        /// </summary>
        [設定項目("手順一覧", "メソッド一覧")]
        public プロデル手順[] 手順一覧
        {
            get
            {
                Procedure[] procedures = this.construct.GetProcedures();
                プロデル手順[] result = プロデルファイル.bwh(procedures);
                return result;
            }
        }
        public プロデル変数[] 変数一覧
        {
            get
            {
                プロデル変数[] variables = プロデルファイル.bwi(this.construct.Fields);
                return variables;
            }
        }
        /// <summary>
        /// A new wrapper is made on each read. Null when the construct has no entry code.
        /// </summary>
        public プロデル手順 生成手順
        {
            get
            {
                if (this.construct.EntryCode != null)
                {
                    return new プロデル手順(this.construct.EntryCode);
                }
                return null;
            }
        }
        public string[] 注釈一覧
        {
            get
            {
                return this.construct.Annotations.ToArray();
            }
        }
        /// <summary>
        /// Empty string when no inherit type phrase is present. Otherwise the phrase's actual text.
        /// </summary>
        public string 継承型
        {
            get
            {
                if (this.construct.InheritTypePhrase == null)
                {
                    return "";
                }
                return this.construct.InheritTypePhrase.ActualText;
            }
        }
    }
}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps one PVariable. The name is writable and the type is read-only.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル変数 : ILanderoClass
    {
        private PVariable variable;
        internal プロデル変数(PVariable variable)
        {
            this.variable = variable;
        }

        internal PVariable Variable
        {
            get
            {
                return this.variable;
            }
        }
        public string 名前
        {
            get
            {
                return this.variable.Name;
            }
            set
            {
                this.variable.Name = value;
            }
        }
        /// <summary>
        /// Unlike the procedure return type, a missing value type reads as null rather than an
        /// empty string.
        /// </summary>
        public string 型
        {
            get
            {
                if (this.variable.ValueType == null)
                {
                    return null;
                }
                return this.variable.ValueType.Name;
            }
        }
    }

}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Common base for parameter wrappers. It only keeps the wrapped parameter, and subclasses keep
    /// their own typed reference to the same object.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public abstract class プロデル補語 : ILanderoClass
    {
        private IProcedureParameter parameter;
        protected プロデル補語(IProcedureParameter parameter)
        {
            this.parameter = parameter;
        }
    }

}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps a UserParticleParameter, the kind created by 仮引数を加える.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル実補語 : プロデル補語
    {
        private UserParticleParameter particleParameter;
        internal プロデル実補語(UserParticleParameter parameter)
            : base(parameter)
        {
            this.particleParameter = parameter;
        }

        /// <summary>
        /// Reading gives an empty string when no variable is bound. Writing renames the bound
        /// variable.
        /// </summary>
        public string 名前
        {
            get
            {
                if (particleParameter.Variable != null)
                {
                    return this.particleParameter.Variable.Name;
                }
                
                return "";
            }
            set
            {
                this.particleParameter.Variable.Name = value;
            }
        }
        public string 型
        {
            get
            {
                return this.particleParameter.Variable.ValueType.Name;
            }
        }
        public string 助詞
        {
            get
            {
                return this.particleParameter.Particle.Text;
            }
            // The particle is replaced by a new one created from the text, not edited.
            set
            {
                this.particleParameter.Particle = PParticle.Create(value);
            }
        }
    }

}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps a UserFormalComplement. Its name part is exposed read-only.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル形式補語 : プロデル補語
    {
        private UserFormalComplement formalComplement;
        internal プロデル形式補語(UserFormalComplement complement)
            : base(complement)
        {
            this.formalComplement = complement;
        }

        public string 名前
        {
            get
            {
                return this.formalComplement.NamePart;
            }
        }
    }

}

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Wraps a UserReceiverComplement. Its variable name and particle are writable.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Eager)]
    public class プロデル主補語 : プロデル補語
    {
        private UserReceiverComplement receiverComplement;
        internal プロデル主補語(UserReceiverComplement complement)
            : base(complement)
        {
            this.receiverComplement = complement;
        }

        public string 名前
        {
            get
            {
                return this.receiverComplement.VariableName;
            }
            set
            {
                this.receiverComplement.VariableName = value;
            }
        }

        public string 型
        {
            get
            {
                return this.receiverComplement.ValueType.Name;
            }
        }

        public string 助詞
        {
            get
            {
                return this.receiverComplement.Particle.Text;
            }
            // As with the particle parameter, a new particle replaces the old one.
            set
            {
                this.receiverComplement.Particle = PParticle.Create(value);
            }
        }
    }

}
