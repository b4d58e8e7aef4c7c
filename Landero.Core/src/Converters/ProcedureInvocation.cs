/*
 * Binds one script call (a sentence, a function-style phrase or a receiver call) to one overload
 * of its verb, then builds the arguments that overload needs at run time. Create evaluates any
 * written receiver first, and the constructor sizes the ParticleSlot cache. TryBindProcedure,
 * BindSelectedProcedure or TryBindOverloads then picks the overload, ResolveReceiver settles what
 * it runs on, and SetProcedure stores the choice. BuildArguments, BuildExternalArguments,
 * WriteBackByRefArguments and TryEvaluateReceiver read that stored overload and receiver, so they
 * belong after binding. Values evaluated while overloads are compared are cached in the slots and
 * reused by the argument build. An essential complement left out after a former clause is supplied
 * as the current value through nullParticle and valueSetter.
 */
using System;
using System.Collections.Generic;
using System.Text;

using App.Delegates;
using Landero;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
	/// <summary>
	/// Overload matchers query this object through TryGetPhrase, Contains and the Get...Type
	/// methods. It answers from the written expression plus the one implied pronoun complement, and
	/// types complements by their evaluated values.
	/// </summary>
	sealed class ProcedureInvocation : IProcedurePrototype, IComplementOwner, IVerbTokenOwner, IDynamicCall
	{
		/// <summary>
		/// The written call; phrase lookups that are not the pronoun particle go to it.
		/// </summary>
		private readonly IPrototypeExpression prototypeExpression;


		/// <summary>
		/// Cache entry for one argument position. IsBound turns true once Value holds an evaluated
		/// result, so a bound slot is a cache hit even when Value is null.
		/// </summary>
		struct ParticleSlot
		{
			public string ParticleName;	// 助詞名
			public ILanderoValue	Value;	// 引数
			public bool IsBound;
		}
		/// <summary>
		/// One slot per element phrase for function-style calls, otherwise one per particle name of
		/// the prototype; empty when neither exists.
		/// </summary>
		private ParticleSlot[]	arguments;
		
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ILanderoValue receiver;
		/// <summary>
		/// Every evaluation, error report and engine-state check in this class goes through this
		/// scope.
		/// </summary>
		internal readonly ScriptScope Scope;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private 手順定義	overload;
		
		/// <summary>
		/// Particle of the essential complement that the call omits and that takes the current
		/// value. While set, TryGetPhrase answers it with a それ pronoun token and GetSelfComplements
		/// answers it with valueSetter.
		/// </summary>
		private IPParticle	nullParticle;
		
		/// <summary>
		/// The value SetPronoun paired with nullParticle.
		/// </summary>
		private ILanderoValue valueSetter;
		
		/// <summary>
		/// A null receiver is allowed here; ResolveReceiver looks one up later.
		/// </summary>
		internal ProcedureInvocation(IPrototypeExpression prototype, ScriptScope s, ILanderoValue receiver){
			this.Scope = s;
			this.prototypeExpression = prototype;
			this.receiver = receiver;
			this.InitFormalComplements(prototype);
		}
		
		/// <summary>受容格・作用格の配列を生成する</summary>
		private void InitFormalComplements(IPrototypeExpression prototype){
			// Function-style calls have positional element phrases; their slots carry no particle
			// name and are filled by EvaluateArguments.
			IPhrase[] elements = GetElementPhrases();
			if( elements != null )
			{
				int len = elements != null ? elements.Length : 0;
				arguments = new ParticleSlot[len];
			}
			else {
				// Otherwise slots are keyed by particle name, so SetSelfComplements and
				// GetSelfComplements can find them.
				string[] names = prototype.GetParticleNames();
				if( names == null )
				{
					arguments = new ParticleSlot[0];
					return;
				}
				arguments = new ParticleSlot[names.Length];
				for( int i = 0; i < arguments.Length; i++ )
				{
					arguments[i].ParticleName = names[i];
				}
			}
		}

		/// <summary>
		/// A written receiver is evaluated before anything else. If that fails, error 119 is
		/// reported with the receiver text and null is returned, so callers must check for null.
		/// Expressions without a receiver part get a null receiver.
		/// </summary>
		internal static ProcedureInvocation Create(IPrototypeExpression expression, ScriptScope s)
		{
			if( expression is IReceiverExpression )
			{
				IReceiverExpression rec = expression as IReceiverExpression;
				ILanderoValue receiver;
				if( rec.Receiver != null )
				{
					if( !s.EvaluatePhrase(rec.Receiver, out receiver) )
					{
						s.ReportErrorNumber(119, new object[]{ rec.Receiver.Text });
						return null;
					}
				}
				else
				{
					receiver = null;
				}
				return new ProcedureInvocation(expression, s, receiver);
			}
			return new ProcedureInvocation(expression, s, null);
		}
		
		/// <summary>
		/// Binds against an explicit overload list using the runtime type of the receiver, so
		/// receiver must be non-null here. Overloads whose declaring type is abstract are skipped.
		/// </summary>
		internal bool TryBindProcedure(IList<手順定義> overloads)
		{
			PType type = this.receiver.LanderoType;
			List<int> ovlds = new List<int>();
			for( int i = 0; i < overloads.Count; i++ )
			{
				if( overloads[i].DeclaringType.IsAbstract ) continue;
				if( overloads[i].MatchPrototype(this, type).IsMatched() )
				{
					ovlds.Add(i);
				}
			}
			int index = -1;
			if( ovlds.Count == 1 )
			{
				index = ovlds[0];
			}
			else if( ovlds.Count > 1 )
			{
				// Ties are narrowed only among the indexes that matched.
				List<int> mostlds = OverloadCollection.GetMostMatch(overloads, this, (PType)null, ovlds);
				if( mostlds.Count == 1 )
				{
					index = mostlds[0];
				}
				else
				{
					// If narrowing leaves no candidate, the whole matched list is shown; if
					// several remain, only the tied best ones are.
					string reply;
					if( mostlds.Count == 0 )
						reply = GetOverloadsListString(ovlds, overloads);
					else
						reply = GetOverloadsListString(mostlds, overloads);
					this.Scope.ReportErrorNumber(117, new object[]{ 動詞字句.ActualText, reply });
				}
			}
			else
			{
				List<string> particles = GetParticleNames(overloads);
				if(ovlds.Count > 1 && particles.Count > 0)
				{	// 助詞置き換えが可能な場合は、置き換えを適用すれば呼出可能なのでエラーメッセージは作り直す
					string reply = GetOverloadsListString(ovlds, overloads);
					this.Scope.ReportErrorNumber(117, new object[]{ 動詞字句.ActualText, reply });
				}
				else {
					// With no match at all, the list shown is the overloads whose formal
					// complements fit the call, so the message names candidates with the particles
					// that were written.
					for( int i = 0; i < overloads.Count; i++ )
					{
						if( overloads[i].MatchesFormalComplements(this) )
						{
							if( !ovlds.Contains(i) ) ovlds.Add(i);
						}
					}
					string reply = GetOverloadsListString(ovlds, overloads);
					this.Scope.ReportErrorNumber(118, new object[]{ 動詞字句.ActualText, reply });
				}
			}
			// index stays -1 on every path that reported an error, so a false return means the
			// error has already been reported.
			if( index == -1 )
			{
				return false;
			}
			else
			{
				this.SetProcedure(overloads[index]);
			}
			return true;
		}
	
		/// <summary>
		/// Binds from the verb's own overloads, matched against the current scope type. Before the
		/// receiver is resolved, the first essential real complement the expression omits becomes
		/// the pronoun for the current value. When _complete fails, verbCatchStatementInternal is
		/// also called with an empty ProcedureMatch and lists candidates from Overloads.Matches.
		/// </summary>
		internal bool BindSelectedProcedure(){
			
			手順定義 overload = _complete();
			if( overload != null )
			{
				foreach( IComplement complement in overload.Complements )
				{
					if( complement is 実補語定義 )
					{
						実補語定義 crt = complement as 実補語定義;
						// Only the first such complement gets the pronoun, because nullParticle
						// holds a single particle.
						if( !this.prototypeExpression.Contains(crt) && crt.IsEssential )
						{
							this.SetPronoun(crt.Particle, this.Scope.CurrentValue());
							break;
						}
					}
				}
				// The overload is stored only after its receiver is resolved; when ResolveReceiver
				// fails it has already reported why.
				if( this.ResolveReceiver(overload) )
				{
					this.SetProcedure(overload);
					return true;
				}
			}
			else {
				verbCatchStatementInternal(default(ProcedureMatch));
			}
			return false;
		}

		/// <summary>文描素中のすべての主補語句からオーバーロードの決定に必要な型情報を収集し
		/// 手順に合致する多重定義を一つに決定する。</summary>
		private 手順定義 _complete()
		{
			// Exactly one match is returned. Several matches report 117 with the tied list and
			// return null at once; none reports 118 and returns null.
			List<int> comps = Overloads.Matches(this, this.Scope.CurrentType());
			int selectedIndex = -1;
			if( comps.Count == 1 )
			{
				selectedIndex = comps[0];
			}
			else 
			{
				string replay;
				if( comps.Count > 1 ){
					replay = GetOverloadsListString(comps, Overloads);
					this.Scope.ReportErrorNumber(117, new object[]{ 動詞字句.ActualText, replay });
					
					return null;
				}
				
				List<string> particles = GetParticleNames(Overloads);
				if(comps.Count > 1 && particles.Count > 0)
				{	// 助詞置き換えが可能な場合は、置き換えを適用すれば呼出可能なのでエラーメッセージは作り直す
					replay = GetOverloadsListString(comps, Overloads);
					this.Scope.ReportErrorNumber(117, new object[]{ 動詞字句.ActualText, replay });
				}
				else {
					replay = GetOverloadsListString(comps, Overloads);
					this.Scope.ReportErrorNumber(118, new object[]{ 動詞字句.ActualText, replay });
				}
				return null;
			}
			if( selectedIndex == -1 )
			{
				return null;
			}
			return Overloads[selectedIndex];
		}
		
		/// <summary>
		/// rtnUsing tells whether the caller uses the call's value. Both overload and receiver must
		/// be set, as after a successful bind.
		/// </summary>
		internal bool TryEvaluateReceiver(bool rtnUsing, out ILanderoValue returnValue)
		{
			if( rtnUsing && !overload.HasReturnValue )
			{
				// The message shows the verb text followed by the overload name in parentheses.
				this.Scope.ReportErrorAt((IStatement)this.prototypeExpression, new LanderoException(109, new object[]{ 動詞字句.ActualText + Resources.StringTable.ParenL() + overload.Name + Resources.StringTable.ParenR() }));
				returnValue = null;
				return false;
			}
			// A function-style phrase written as a whole statement is reported instead of run.
			if( !rtnUsing && this.prototypeExpression is FunctionStyleBasePhrase )
			{
				this.Scope.ReportErrorMessage((IStatement)this.prototypeExpression, Resources.StringTable.ExpressionInStatementTitle(), Resources.StringTable.FSPhraseInStatement());
				returnValue = null;
				return false;
			}
			// Dispatch goes through the receiver's type, which receives this object to build its
			// arguments.
			returnValue = this.receiver.LanderoType.CallProcedure(this.receiver, this);
			if( !rtnUsing && overload.HasReturnValue )
			{
				// An unused value still becomes the scope's current value, which the next
				// statement or an omitted complement after a former clause can read.
				this.Scope.SetCurrentValue(returnValue);
			}
			return true;
		}

		/// <summary>宣言された可変実補語，可変修飾部とそれに対する実引数を取得する</summary>
		/// <param name="proc"></param>
		internal ILanderoValue []BuildArguments(Procedure proc)
		{
			// Builds one entry per declared parameter of a script procedure. Returns null when
			// there are no parameters, when the engine is stopped, or when an evaluation fails.
			// Parameters that are not variable parameters, or are ユーザ主補語定義, stay null, as do
			// variable ones whose phrase the call does not write.
			IUserParameter[] parameters = proc.Parameters;
			if( parameters.Length == 0 )
			{
				return null;
			}
			ILanderoValue[] arguments = new ILanderoValue[parameters.Length];
			for( int i = 0; i < arguments.Length; i++ )
			{
				if( Scope.EngineStatus() == EngineState.Stop ) return null;
				IUserParameter p = parameters[i];
				if( p is IVariableParameter && p.PhraseType != PhraseTypes.ユーザ主補語定義 )
				{
					// An extension particle parameter receives the written phrase itself,
					// unwrapped by PPhrase.GetActual, not its value.
					if( p.PhraseType == PhraseTypes.ProcedureExtendParticleParameter )
					{
						ProcedureExtendParticleParameter st = p as ProcedureExtendParticleParameter;
						IPhrase phrase;
						if( this.prototypeExpression.TryGetPhrase(st.Particle, out phrase) )
						{
							arguments[i] = PConverter.ToPValue(PPhrase.GetActual(phrase));
						}
					}
					else if( p is 実補語定義 )
					{
						実補語定義 st = p as 実補語定義;
						Type t = st.ManagedValueType;
						// A type that builds itself from a phrase gets a fresh instance from its
						// parameterless constructor, which is then given the phrase and the scope.
						if( t != null && typeof(IPhraseConvertible).IsAssignableFrom(t) )
						{
							IPhrase phrase;
							if( this.prototypeExpression.TryGetPhrase(st.Particle, out phrase) )
							{
								IPhraseConvertible instance = Activator.CreateInstance(t) as IPhraseConvertible;
								instance.SetPhrase(PPhrase.GetActual(phrase), this.Scope);
								arguments[i] = PConverter.ToPValue(instance);
							}
						}
						else if( t == WKTypes.文構造定義 )
						{
							// 文構造定義 receives the written phrase unevaluated.
							IPhrase phrase;
							if( this.prototypeExpression.TryGetPhrase(st.Particle, out phrase) )
							{
								arguments[i] = PConverter.ToPValue(phrase);
							}
						}
						else if( st.IsByRef )
						{
							// A by-ref parameter gets a PhraseVariable over the written phrase, so
							// the procedure can read and assign the caller's variable.
							IPhrase phrase;
							if( this.prototypeExpression.TryGetPhrase(st.Particle, out phrase) )
							{
								arguments[i] = new PhraseVariable(this.Scope, phrase);
							}
						}
						else if( !AssignDefault(st.Particle, out arguments[i]) )
						{
							// Any other real complement goes through AssignDefault, which uses the
							// slot cache; a failed evaluation aborts the whole list.
							return null;
						}
					}
					else if( p is ISimpleComplement )
					{
						// Positional parameters look their phrase up by the complement itself and
						// are evaluated directly, without the slot cache.
						ISimpleComplement st = p as ISimpleComplement;
						IPhrase phrase;
						if( this.prototypeExpression.TryGetPhrase(st, out phrase) )
						{
							if( !this.Scope.EvaluateValue(phrase, out arguments[i]) )
							{
								return null;
							}
						}
					}
					else if( p is ProcedureExtendSingleParameter )
					{
						// A single extension parameter receives the whole call expression.
						arguments[i] = PConverter.ToPValue(this.prototypeExpression);
					}
				}
			}
			return arguments;
		}
		
		/// <summary>
		/// Builds the object array for an external procedure, one entry per complement up to the
		/// first virtual complement. Scope, host and revision parameters receive engine objects
		/// rather than script values. Returns null when an evaluation fails, when the engine leaves
		/// Running, when the error handler reports Finish, or when a LanderoException is thrown,
		/// which is reported first.
		/// </summary>
		internal object[] BuildExternalArguments(外部手順定義 proc)
		{
			IComplement[] complements = proc.Complements;
			object[] values = new object[complements.Length];
			int i = 0;
			try
			{
				for(int j=0; j < complements.Length; j++)
				{
					IComplement com = complements[j];
					// Stopping here leaves i short of the array length, so the array is resized
					// below.
					if(com is IVirtualComplement) break;
					if(com is PScopeParameter)
					{
						values[i] = Scope;
					}
					else if( com is IreHostParameter )
					{
						values[i] = Scope.Host;
					}
					else if( com is RevisionParameter )
					{
						values[i] = Scope.CurrentFile().IreRevision;
					}
					else if( com is ISimpleComplement )
					{
						ISimpleComplement simpleComplement = com as ISimpleComplement;
						IPhrase variable = null;
						// Positional complements are read only from a FunctionCallPhrase; in any
						// other form their entry stays null.
						if( this.prototypeExpression is FunctionCallPhrase )
						{
							if( (this.prototypeExpression as FunctionCallPhrase).TryGetPhrase(simpleComplement, out variable) )
							{
								ILanderoValue v;
								if( !this.Scope.EvaluateValue(variable, out v) )
								{
									return null;
								}
								// The script value is converted to the managed parameter type the
								// complement declares.
								values[i] = PConverter.ConvertTo(v, simpleComplement.ParameterType);
							}
						}
					}
					else if( com is 実補語定義 )
					{
						実補語定義 _com = com as 実補語定義;
						// GetComplement throws a LanderoException when an essential complement is
						// missing; the catch below reports it.
						if( !this.GetComplement(_com, out values[i]) )
						{
							return null;
						}
						// After each complement, a stop or interrupt raised during its evaluation,
						// or an error 例外監視 caught, ends building at once.
						if( Scope.EngineStatus() != EngineState.Running || Scope.GetErrorHandler() == MemberKind.Finish )
						{
							return null;
						}
					}
					// i counts every entry passed, null ones included, so it stays equal to j
					// until a virtual complement stops the loop.
					i++;
				}
			}
			catch(LanderoException ex)
			{
				this.Scope.ReportError(ex);
				return null;
			}
			// Example: complements [real, real, virtual] leave i = 2, so a three-element array
			// shrinks to two.
			if( values.Length != i )
			{
				Array.Resize(ref values, i);
			}
			return values;
		}
		
		/// <summary>
		/// After an external call, copies by-ref results back into the variables the call wrote.
		/// values must be the array built by BuildExternalArguments for the same overload, so its
		/// entries line up with overload.Complements up to the first virtual complement. By-ref
		/// complements the call did not write are skipped.
		/// </summary>
		internal void WriteBackByRefArguments(ref object []values)
		{
			int arg = 0;
			foreach(IComplement com in this.overload.Complements)
			{
				if(com is IVirtualComplement) break;
				if(com is 実補語定義)
				{
					実補語定義 crt = com as 実補語定義;
					if(crt.IsByRef)
					{
						IPhrase variable;
						if( this.prototypeExpression.TryGetPhrase(crt.Particle, out variable) )
						{
							// Written as a variable a procedure writes (a text variable takes the number's text).
							new PhraseVariable(this.Scope, variable).SetValue(values[arg]);
						}
					}
				}
				// arg advances for every complement, by-ref or not, to stay aligned with values.
				arg++;
			}
		}
		
		/// <summary>
		/// For an attributive indicator written as an object access, only the receiver part is
		/// evaluated. Anything else goes through AssignDefault and the slot cache. TryGetPhrase
		/// here is this class's own, so the pronoun particle yields a それ token, never an
		/// ObjectAccessPhrase.
		/// </summary>
		private bool GetComplement(ISelfComplement ownerExpression, out ILanderoValue value)
		{
			IPhrase phrase;
			if(ownerExpression is SelfAttributiveIndicatorComplement
			   && TryGetPhrase(((実補語定義型)ownerExpression).Particle, out phrase)
			   && phrase is ObjectAccessPhrase)
			{
				ObjectAccessPhrase callPhrase = phrase as ObjectAccessPhrase;
				return this.Scope.EvaluateAny(callPhrase.ReceiverPhrase, out value);
			}
			return AssignDefault(((実補語定義型)ownerExpression).Particle, out value);
		}
		
		/// <summary>
		/// Gets the value for a particle: first from the pronoun or the slot cache, otherwise by
		/// evaluating the written phrase and caching the result. Returns true with a null value
		/// when the call writes no phrase for the particle, and false only when an evaluation
		/// fails.
		/// </summary>
		private bool AssignDefault(IPParticle particle, out ILanderoValue value)
		{
			IPhrase phrase;
			if( !GetSelfComplements(particle, out value) )
			{
				if( this.prototypeExpression.TryGetPhrase(particle, out phrase) )
				{
					if( phrase is 主序数詞句 )
					{
						// An ordinal is not reduced to its element here. Receiver and index are
						// kept together as a POrdinalReceiver, so later readers can take the
						// receiver, the index or the element.
						主序数詞句 order = phrase as 主序数詞句;
						ILanderoValue receiver, indexer;
						if( this.Scope.EvaluateValue(order.ReceiverPhrase, out receiver) && this.Scope.EvaluateValue(order.Index, out indexer) )
						{
							value = new POrdinalReceiver(receiver, indexer, order.MeasureWord);
							this.SetSelfComplements(particle, value);
						}
						else {
							value = null;
							return false;
						}
					}
					else if( this.Scope.EvaluateAny(phrase, out value) )
					{
						this.SetSelfComplements(particle, value);
					}
					else
					{
						value = null;
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// The pronoun particle takes precedence over cached slots. Otherwise the first bound slot
		/// whose name the particle contains is returned; unbound slots are passed over.
		/// </summary>
		private bool GetSelfComplements(IPParticle particle, out ILanderoValue value)
		{
			if( particle == this.nullParticle ){
				value = this.valueSetter;
				return true;
			}
			int count = arguments.Length;
			for(int i=0; i < count; i++)
			{
				ParticleSlot ppr = arguments[i];
				if(ppr.IsBound && particle.Contains(ppr.ParticleName))
				{
					value = ppr.Value;
					return true;
				}
			}
			value = null;
			return false;
		}
		/// <summary>
		/// Stores into the first slot whose name the particle contains, bound or not. If no slot
		/// matches, nothing is cached, and the phrase is evaluated again the next time it is asked
		/// for.
		/// </summary>
		private void SetSelfComplements(IPParticle particle, ILanderoValue value)
		{
			int count = arguments.Length;
			for(int i=0; i < count; i++)
			{
				if(particle.Contains(arguments[i].ParticleName))
				{
					arguments[i].IsBound = true;
					arguments[i].Value = value;
					break;
				}
			}
		}

		
		/// <summary>
		/// The pronoun step below runs only when a former clause exists and no pronoun is set yet,
		/// so a pronoun already chosen by BindSelectedProcedure is kept.
		/// </summary>
		internal void SetProcedure(手順定義 over){
			this.overload = over;
			// An essential complement left out after a clause in て (「3を倍にして、倍にする」) takes that clause's value, the current value.
			foreach( IComplement c in this.BaseSentence?.Former != null && this.nullParticle == null ? over.Complements : new IComplement[0] )
			{
				if( c is 実補語定義 && !this.prototypeExpression.Contains(c) && ((実補語定義)c).IsEssential )
				{
					this.SetPronoun(((実補語定義)c).Particle, this.Scope.CurrentValue());
					break;
				}
			}
			if(this.prototypeExpression is Sentence)
			{
				(this.prototypeExpression as Sentence).SetSelectedOverload(over);
			}
		}
		
		/// <summary>
		/// A call holds a single pronoun; a later call replaces the earlier particle and value.
		/// </summary>
		internal void SetPronoun(IPParticle particle, ILanderoValue value)
		{
			this.nullParticle = particle;
			this.valueSetter = value;
		}
		
		/// <summary>
		/// Converts one real complement to the managed object an external procedure expects, chosen
		/// by the declared managed type. Returns false when evaluation fails in the enum or general
		/// branch, or when the result does not fit the type, which is reported. Throws when an
		/// essential complement is missing and no receiver stands in for it.
		/// </summary>
		private bool GetComplement(実補語定義 complement, out object value)
		{
			IPParticle particle = complement.Particle;
			IPhrase phrase;
			// A receiver written without its position (「文から」 for 「文の3文字から」, or before ： as 「文：」) leaves the position to its default.
			if( complement is SelfOrdinalComplement && (TryGetPhrase(particle, out phrase) ? !(phrase is 序数詞句) : !complement.IsEssential) )
			{
				// The ternary picks the test: when a phrase is written, it must not be a 序数詞句;
				// when none is written, the complement must be optional.
				value = complement.GetDefaultValue();
				return true;
			}
			if( !TryGetPhrase(particle, out phrase) )
			{
				// A receiver the call left out is the one ResolveReceiver found; it is not read again.
				if( complement is IReceiverComplement && receiver != null )
				{
					// Converted to the declared managed type, or to Object when none is declared.
					value = PConverter.ToManagedValue(receiver, complement.ManagedValueType ?? WKTypes.Object);
					return true;
				}
				if( complement.IsEssential )
				{
					throw new LanderoException( Resources.StringTable.GetString343() + this.prototypeExpression.動詞字句.ActualText + Resources.StringTable.RuntimeArgEssential2() + particle?.ToString() + Resources.StringTable.RuntimeArgEssential3());
				}
				value = complement.GetDefaultValue();
				return true;
			}
			
			Type t = complement.ManagedValueType;
			if(t == null) t = WKTypes.Object;
			// A ref parameter takes a value of its element type (written back after the call).
			if(t.IsByRef) t = t.GetElementType();
			
			// PLiteral takes the written text, unevaluated.
			if(t == typeof(PLiteral))
			{
				value = new PLiteral(phrase.ActualText);
			}
			else if( typeof(PTarget).IsAssignableFrom(t) )
			{
				// A PTarget splits the phrase into owner and member: an object access gives
				// receiver and member, an ordinal gives receiver and index, and anything else is a
				// target with no owner.
				if( phrase is ObjectAccessPhrase )
				{
					ObjectAccessPhrase ph = phrase as ObjectAccessPhrase;
					value = new PTargetInternal(this.Scope, ph.ReceiverPhrase, ph.MemberPhrase);
				}
				else if( phrase is 主序数詞句 && complement is IOrdinalComplement )
				{
					主序数詞句 ph = phrase as 主序数詞句;
					value = new PTargetInternal(this.Scope, ph.ReceiverPhrase, ph.Index);
				}
				else {
					value = new PTargetInternal(this.Scope, null, phrase);
				}
			}
			else if( t == typeof(PVariableName) )
			{
				// A variable name is passed as a PhraseVariable, so the procedure can read or
				// write it.
				value = new PhraseVariable(this.Scope, phrase);
			}
			else if( t == typeof(PVariableName[]) )
			{
				IPhrase [] phrases;
				if(phrase is 配列句)
				{	// 変数表記述
					phrases = (phrase as 配列句).ActualPhrases;
				}
				else if(phrase is MultiplexParticleDummyPhrase)
				{	// 複数助詞句記述
					phrases = (phrase as MultiplexParticleDummyPhrase).Phrases;
				}
				else {
					phrases = null;
				}
				// Null entries in the phrase list are dropped, so the array can be shorter than
				// the written list.
				PVariableName[] variables;
				if(phrases != null)
				{
					List<PVariableName> pvars = new List<PVariableName>();
					for(int j=0; j < phrases.Length; j++)
					{
						if(phrases[j] != null) pvars.Add(new PhraseVariable(this.Scope, phrases[j]));
					}
					variables = pvars.ToArray();
				}
				else
				{	// 変数ひとつ
					variables = new PVariableName[]{new PhraseVariable(this.Scope, phrase)};
				}
				value = variables;
			}
			else if( t == typeof(PTypeName) )
			{
				value = new PTypeNameInternal(this.Scope, phrase);
			}
			else if( t == typeof(PDelegate) )
			{
				ブロック句 blockPhrase = phrase as ブロック句;
				// 「比べる手順」 looks up 「比べる」 and binds that procedure to the scope's current object.
				string name = phrase.ActualText;
				// A procedure of the script named with 手順 (「比べる手順」) is that procedure; anything else is a block.
				if( blockPhrase == null && name.EndsWith(Words.手順) && this.Scope.TryGetProcedure(name.Substring(0, name.Length - Words.手順.Length), out Procedure named) )
					value = new 匿名手順(this.Scope, new ProcedureDelegate(named, this.Scope.CurrentObject()));
				else
					value = new 匿名手順(this.Scope, new CodeBlockDelegate(blockPhrase, Scope));
			}
			else if( t == typeof(IPhrase) )
			{
				// IPhrase receives the phrase unevaluated.
				value = phrase;
			}
			else if( t.IsEnum )
			{
				Type enumType;
				// The managed enum type comes from PluginManager.EnumTable, else from the
				// 列挙体Attribute on t, falling back to t when the attribute names no type; with
				// neither, PluginException is thrown.
				if(!PluginManager.EnumTable.TryGetValue(t, out enumType))
				{	// 属性から列挙型を探す
					列挙体Attribute en = PTypePlugin.GetAttribute<列挙体Attribute>(t);
					if(en != null)
					{
						enumType = en.EnumType;
						if(enumType == null) enumType = t;
					}
					else throw new PluginException(Resources.StringTable.EnumTableNoExist(), t);
				}
				// Names written as enum, string-constant, type or member tokens are parsed from
				// their text; other phrases are evaluated and their string value is parsed.
				if( phrase is 列挙体名字句 || phrase is 文字列定数句 || phrase is IPTypeToken )
				{
					value = PConverter.ToObject(enumType, phrase.ActualText);
				}
				else if(phrase is メンバ名字句)
				{
					メンバ名字句 mem = phrase as メンバ名字句;
					value = PConverter.ToObject(enumType, mem.ActualText);
				}
				else
				{
					if( this.GetComplement(complement, phrase,	out ILanderoValue _value, this.Scope) )
					{
						value = PConverter.ToObject(enumType, PConverter.ToString(_value));
					}
					else {
						value = null;
						return false;
					}
				}
				// Enum.ToObject turns the parsed value into the declared type t, even when parsing
				// used the type found in the table.
				value = Enum.ToObject(t, value);
			}
			else if( t == typeof(番目) || t == typeof(列目) )
			{	// 序数（3番目、2列目）を受け取る引数には位置の値を渡す
				if( this.GetComplement(complement, phrase, out ILanderoValue _value, this.Scope) )
				{
					// A POrdinal contributes its Indexer; any other value is converted to int as
					// it is. A failed evaluation leaves null and still returns true.
					int index = PConverter.ConvertTo<int>(_value is POrdinal ? (_value as POrdinal).Indexer : _value);
					value = t == typeof(番目) ? (object)new 番目(index) : new 列目(index);
				}
				else value = null;
			}
			else if( t == WKTypes.ILanderoValue )
			{	// 引数型がILanderoValueもしくは同インタフェースを実装した者であれば何でも通る
				if( this.GetComplement(complement, phrase, out ILanderoValue _value, this.Scope) )
				{
					value = _value;
				}
				else value = null;
			}
			else if( t == WKTypes.文構造定義 )
			{
				// 文構造定義 receives the whole call expression, not the phrase.
				value = PConverter.ToPValue(this.prototypeExpression);
			}
			else
			{
				// Every other type evaluates the phrase and converts the value to t.
				if( this.GetComplement(complement, phrase, out ILanderoValue _value, this.Scope) )
				{
					value = PConverter.ConvertTo(_value, t);
				}
				else {
					value = null;
					return false;
				}
			}
			if(value != null)
			{
				// A non-null result must fit t. A mismatch is reported with the particle, the
				// actual type name and the complement's ParamType name, and the argument fails.
				if( !t.IsAssignableFrom(value.GetType()) ) {
					this.Scope.ReportError(
						new LanderoException(Resources.StringTable.GetString343() + this.prototypeExpression.動詞字句.ActualText + Resources.StringTable.RuntimeArgEssential2() + complement.Particle.Text + Resources.StringTable.RuntimeArgEssential4() + value.GetType().Name + Resources.StringTable.GetString24() + complement.ParamType.Name + Resources.StringTable.RuntimeArgEssential5()));
					return false;
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// Evaluates a written phrase for a real complement. Ordinals go through GetOrdinalValue,
		/// an attributive object access evaluates only its member part, and anything else is looked
		/// up in the cache before being evaluated. Values evaluated here are not stored in the
		/// slots.
		/// </summary>
		private bool GetComplement(実補語定義 complement, IPhrase phrase, out ILanderoValue value, ScriptScope s)
		{
			if( phrase is 主序数詞句 )
			{
				value = GetOrdinalValue(phrase as 主序数詞句, complement, s);
			}
			else if( complement is SelfAttributiveIndicatorComplement && phrase is ObjectAccessPhrase )
			{
				return s.EvaluateAny( (phrase as ObjectAccessPhrase).MemberPhrase, out value );
			}
			else if( !GetSelfComplements(complement.Particle, out value) )
			{
				return s.EvaluateAny(phrase, out value);
			}
			return true;
		}
		/// <summary>
		/// Receiver and index come from a cached POrdinalReceiver when one exists, else from
		/// evaluating the ordinal phrase's parts; null when either evaluation fails. A
		/// SelfOrdinalComplement wants the position itself, so it gets the index; any other
		/// complement gets the element at that position.
		/// </summary>
		private ILanderoValue GetOrdinalValue(主序数詞句 p, 実補語定義 complement, ScriptScope s)
		{
			ILanderoValue receiver = null;
			ILanderoValue index = null;
			ILanderoValue value;
			if( this.GetSelfComplements(complement.Particle, out value) )
			{
				POrdinalReceiver ord = value as POrdinalReceiver;
				if(ord != null)
				{
					receiver = ord.Receiver;
					index = ord.Indexer;
				}
			}
			if(index == null)
			{
				if( !s.EvaluateValue(p.Index, out index) ) return null;
			}
			if(receiver == null)
			{
				if( !s.EvaluateValue(p.ReceiverPhrase, out receiver) ) return null;
			}
			if( complement is SelfOrdinalComplement )
			{
				value = index;
			}
			else
			{
				POrdinalReceiver rcvord = new POrdinalReceiver(receiver, index, p.MeasureWord);
				value = PConverter.ToPValue(rcvord.GetElement());
			}
			return value;
		}
			
		/// <summary>
		/// Decides what the procedure runs on, in this order: a receiver-call expression keeps the
		/// receiver from Create; a receiver complement filled by the pronoun takes valueSetter; a
		/// written receiver complement is evaluated; otherwise, with no receiver yet, the scope's
		/// owner of the procedure or, for a static declaring type, its singleton. An existing
		/// receiver with no written receiver complement is kept.
		/// </summary>
		internal bool ResolveReceiver(手順定義 proc)
		{
			ISelfComplement receiverComplement = proc.FindReceiverComplement();
			if( this.prototypeExpression is レシーバ呼出句 )
			{
				return true;
			}
			else if( receiverComplement != null && ((実補語定義型)receiverComplement).Particle == this.nullParticle )
			{
				receiver = valueSetter;
			}
			else if( receiverComplement != null && this.prototypeExpression.Contains(receiverComplement) )
			{
				if( this.GetComplement(receiverComplement, out ILanderoValue obj) )
				{
					// For an ordinal, a SelfOrdinalComplement takes the collection and any other
					// receiver complement takes the element.
					if(obj is POrdinalReceiver)
					{
						if( receiverComplement is SelfOrdinalComplement )
							receiver = (obj as POrdinalReceiver).Receiver;
						else
							receiver = PConverter.ToPValue((obj as POrdinalReceiver).GetElement());
					}
					else if(obj != null)
					{
						// A value that does not fit the declaring type is cast when possible, and
						// otherwise used unchanged.
						if( obj.LanderoType.IsAssignable(proc.DeclaringType) )
						{
							receiver = obj;
						}
						else if( PConverter.TryCast(proc.DeclaringType, ref obj) )
						{
							receiver = obj;
						}
						else receiver = obj;
					}
				}
				else {
					receiver = null;
				}
				if(receiver == null) {
					string verb = proc.Name;
					if(proc.Verbs.Length > 1) verb += Resources.StringTable.ParenL() + proc.Verbs + Resources.StringTable.ParenR();
					if(proc.FindReceiverComplement() != null)
					{
						// The particle named in the message is the receiver complement's own.
						this.Scope.ReportErrorNumber(310, new object[]{ ((実補語定義型)proc.FindReceiverComplement()).Particle.Text, verb });
					}
					else {
						this.Scope.ReportErrorNumber(311, new object[]{ proc.Name });
					}
					return false;
				}
			}
			else if(receiver == null)
			{
				// The scope looks for an object that owns the procedure.
				receiver = Scope.FindProcedureOwner(proc);
				if( receiver == null && proc.DeclaringType.IsStatic )
				{
					receiver = Scope.GetSingletonValue(proc.DeclaringType);
					if(receiver == null) {	// 参照がないため静的メンバにアクセスできない
						// A static declaring type with no singleton value throws instead of
						// reporting.
						throw new InvalidOperationException(Resources.StringTable.StaticReceiverMissing1() + proc.Name + Resources.StringTable.StaticReceiverMissing2());
					}
				}
				else if( receiver == null )
				{
					if( proc.FindReceiverComplement() != null )
					{
						this.Scope.ReportErrorNumber(310, new object[]{ ((実補語定義型)proc.FindReceiverComplement()).Particle.Text, proc.Name });
					}
					else {
						this.Scope.ReportErrorNumber(311, new object[]{ proc.Name });
					}
					return false;
				}
			}
			return true;
		}
		
		#region IProcedurePrototype, IComplementOwner 実装

		/// <summary>
		/// The pronoun particle is answered with a new それ pronoun token, so matchers treat the
		/// omitted complement as written.
		/// </summary>
		public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
		{
			if( particle == this.nullParticle )
			{
				phrase = new それ代名詞字句();
				return true;
			}
			return this.prototypeExpression.TryGetPhrase(particle, out phrase);
		}
		/// <summary>
		/// Lookups by complement see only the written expression, never the pronoun.
		/// </summary>
		public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
		{
			return this.prototypeExpression.TryGetPhrase(complement, out phrase);
		}
		/// <summary>
		/// The pronoun particle counts as present, so overloads that require that complement can
		/// match.
		/// </summary>
		public bool Contains(IComplement complement)
		{
			if( this.prototypeExpression.Contains(complement) ) return true;
			if(complement is 実補語定義型)
			{
				return (complement as 実補語定義型).Particle == this.nullParticle;
			}
			return false;
		}
		/// <summary>
		/// The particle form consults only the written expression.
		/// </summary>
		public bool Contains(IPParticle particle)
		{
			return this.prototypeExpression.Contains(particle);
		}
		/// <summary>
		/// Real complements are typed by their evaluated value. Positional complements first
		/// evaluate all element phrases, then are typed by the slot at their Index; null when the
		/// value is unknown.
		/// </summary>
		public PType GetParameterType(IComplement complement)
		{
			if(complement is 実補語定義型)
			{
				return GetComplementType(complement as 実補語定義型);
			}
			else if(complement is ISimpleComplement)
			{
				ISimpleComplement sm = complement as ISimpleComplement;
				EvaluateArguments();
				ILanderoValue value = this.arguments[sm.Index].Value;
				if(value != null) return value.LanderoType;
			}
			return null;
		}
		/// <summary>
		/// Types a real complement by the value AssignDefault yields, which also caches it for the
		/// argument build. For ordinal complements a POrdinal counts as its index; for others it
		/// counts as unknown. A missing phrase gives null.
		/// </summary>
		public PType GetComplementType(実補語定義型 coment)
		{
			// Asked while the overloads are tried: a phrase one of them cannot evaluate (「表の「名前」」 as an element of
			// 表, for a procedure whose へ takes a value) is reported by the call that is chosen, not by the trial.
			bool wasActive = this.Scope.IsActive();
			// The previous active state is restored in finally, even if the evaluation throws.
			this.Scope.SetActive(true);
			ILanderoValue value;
			bool evaluated;
			try { evaluated = this.AssignDefault(coment.Particle, out value); }
			finally { this.Scope.SetActive(wasActive); }
			if(evaluated)
			{
				if( value is POrdinal )
				{
					if( coment is IOrdinalComplement )
						value = (value as POrdinal).Indexer;
					else
						value = null;
				}
				if(value != null)
					return value.LanderoType;
			}
			return null;
		}
		/// <summary>
		/// A known ReceiverType takes precedence. Otherwise an attributive object access is typed
		/// by its receiver phrase: by the variable's current value when it can be read and is
		/// non-null, else by the phrase's static type. Any other receiver complement is evaluated
		/// and reduced as in ResolveReceiver.
		/// </summary>
		public PType GetReceiverType(ISelfComplement complement)
		{
			if(ReceiverType != null) return ReceiverType;
			IPhrase phrase;
			if(this.prototypeExpression.TryGetPhrase(((実補語定義型)complement).Particle, out phrase)
			   && complement is SelfAttributiveIndicatorComplement
			   && phrase is ObjectAccessPhrase)
			{
				IPhrase receiverPhrase = (phrase as ObjectAccessPhrase).ReceiverPhrase;
				PType staticType = receiverPhrase.GetPType();
				// A variable is told by its value (a データ行 given at run time, a FeliCa card held as スマートカード), as the other complements are.
				ILanderoValue receiverValue;
				if(receiverPhrase is 変数字句
				   && this.Scope.ReadVariable((receiverPhrase as 変数字句).Variable, out receiverValue) && receiverValue != null)
				{
					return receiverValue.LanderoType;
				}
				return staticType;
			}
			ILanderoValue value;
			// As for GetComplementType: the number overload's receiver (「表の「名前」」 read whole) is no error of the call.
			bool wasActive = this.Scope.IsActive();
			this.Scope.SetActive(true);
			bool evaluated;
			try { evaluated = this.GetComplement(complement, out value); }
			finally { this.Scope.SetActive(wasActive); }
			if(evaluated)
			{
				if(value is POrdinalReceiver)
				{
					POrdinalReceiver ord = value as POrdinalReceiver;
					if( complement is SelfOrdinalComplement ) value = ord.Receiver;
					else value = PConverter.ToPValue(ord.GetElement());
				}
				if( value == null ) return null;
				return value.LanderoType;
			}
			return null;
		}

		public string[] GetParticleNames()
		{
			return this.prototypeExpression.GetParticleNames();
		}
		/// <summary>
		/// The runtime type of the evaluated receiver when there is one; otherwise the receiver
		/// type the expression itself gives.
		/// </summary>
		public PType ReceiverType
		{
			get
			{
				if( this.receiver == null ) return this.prototypeExpression.ReceiverType;
				return this.receiver.LanderoType;
			}
		}
		#endregion
		#region IProcedurePrototype 実装
		public int ComplementCount
		{
			get
			{
				return this.prototypeExpression.ComplementCount;
			}
		}
		public int FormalComplementCount
		{
			get
			{
				return this.prototypeExpression.FormalComplementCount;
			}
		}
		public Landero.Model.動詞字句	動詞字句
		{
			get
			{
				return this.prototypeExpression.動詞字句;
			}
		}
		public 動詞語	PVerb
		{
			get
			{
				return this.prototypeExpression.PVerb;
			}
		}
		/// <summary>
		/// Asked of the scope on each read; nothing is cached here.
		/// </summary>
		public PType	ScopeType
		{
			get
			{
				return this.Scope.DefaultConstruct();
			}
		}
		internal ILanderoValue GetReceiverValue()
		{
			return this.receiver;
		}
		/// <summary>
		/// A dynamic-call expression's own overloads are used when it has any; otherwise those of
		/// the written verb.
		/// </summary>
		public OverloadCollection	Overloads
		{
			get
			{
				if(this.prototypeExpression is IDynamicCall)
				{
					OverloadCollection ovlds0 = (this.prototypeExpression as IDynamicCall).Overloads;
					if(ovlds0.Count > 0) return ovlds0;
				}
				return this.prototypeExpression.PVerb.Overloads;
			}
		}
		#endregion
		#region IDynamicCall 実装
		/// <summary>
		/// Null until SetProcedure has run.
		/// </summary>
		public 手順定義	GetCurrentProcedure()
		{
			return this.overload;
		}
		public IPrototypeExpression	GetExpression()
		{
			return this.prototypeExpression;
		}
		/// <summary>
		/// Only a Sentence can report that its value is used; other expressions report false.
		/// </summary>
		public bool UseReturnValue
		{
			get
			{
				Sentence st = this.prototypeExpression as Sentence;
				if(st == null) return false;
				return st.UseReturnValue;
			}
		}
		public bool ForRuntime
		{
			get { return true; }
		}
		public Sentence BaseSentence
		{
			get { return this.prototypeExpression.BaseSentence; }
		}
		
		#endregion
		
		/// <summary>
		/// Function-style calls, written directly or inside a receiver call, have positional
		/// elements; every other form gives null.
		/// </summary>
		internal IPhrase[] GetElementPhrases()
		{
			if(prototypeExpression is FunctionStyleBasePhrase)
			{
				return ((FunctionStyleBasePhrase)prototypeExpression).GetElements();
			}
			else if( prototypeExpression is レシーバ呼出句 )
			{
				IPrototypeExpression callExpr = (prototypeExpression as レシーバ呼出句).Prototype;
				if( callExpr is FunctionStyleBasePhrase )
				{
					return ((FunctionStyleBasePhrase)callExpr).GetElements();
				}
			}
			return null;
		}
		
		#region 拡張部分

		/// <summary>
		/// Evaluates the positional element phrases in order, skipping slots already bound, and
		/// returns their values. It relies on one slot per element, which InitFormalComplements set
		/// up. Returns null when an evaluation fails or the engine stops running; the slots bound
		/// so far stay bound.
		/// </summary>
		internal ILanderoValue[] EvaluateArguments()
		{
			IPhrase[] ps = GetElementPhrases();
			int len = ps != null ? ps.Length : 0;
			ILanderoValue[] values = new ILanderoValue[len];
			for( int i = 0; i < len; i++ )
			{
				// ParticleSlot is a struct, so the local copy has to be written back into the
				// array for the binding to stick.
				ParticleSlot arg = arguments[i];
				if( !arg.IsBound )
				{
					if( !Scope.EvaluateAny(ps[i], out ILanderoValue value) )
					{
						return null;
					}
					arg.Value = value;
					arg.IsBound = true;
					arguments[i] = arg;
				}
				values[i] = arg.Value;
				if( Scope.EngineStatus() != EngineState.Running )	// 引数評価でエラーかインタラプトしていればスルー
				{
					return null;
				}
			}
			return values;
		}
		
		/// <summary>
		/// Reports a failed match with a list of candidates: the tied procedures in info when there
		/// are any, else the overloads Overloads.Matches keeps for the expression, else every
		/// overload. Fewer than two listed gives 118 with the call as written, from
		/// GetActualString; two or more give 117 with the verb text.
		/// </summary>
		private void verbCatchStatementInternal(ProcedureMatch info)
		{
			int i;
			StringBuilder	replay = new StringBuilder();
			_ = this.prototypeExpression.PVerb;
			if(info.Procedures != null)
			{
				手順定義[] _overs = info.Procedures;
				i = _overs.Length;
				for(int iL=0; iL < i; iL++)
				{
					if(replay.Length > 0) replay.AppendLine();
					replay.Append(_overs[iL].GetDisplayString());
				}
			}
			else {
				OverloadCollection overlist = Overloads.Matches(this.prototypeExpression);
				i = overlist.Count;
				if(i > 0)
				{
					for(int iL=0; iL < i; iL++)
					{
						if(replay.Length > 0) replay.AppendLine();
						replay.Append(overlist[iL].GetDisplayString());
					}
				}
				else {
					foreach(手順定義 _oneover in Overloads)
					{
						if(replay.Length > 0) replay.AppendLine();
						replay.Append(_oneover.GetDisplayString());
					}
				}
			}
			if(i < 2)
			{
				this.Scope.ReportError(
					new LanderoException(118, new object[]{ GetActualString(this.prototypeExpression), replay.ToString() }));
			}
			else {
				this.Scope.ReportError(
					new LanderoException(117, new object[]{ this.prototypeExpression.動詞字句.ActualText, replay.ToString() }));
			}
		}
		
		/// <summary>
		/// Finds the overload that matches the call best: with exactly one, its match state and
		/// the procedure; with several equally good ones, a mismatch listing them; with none, a
		/// mismatch without a list.
		/// </summary>
		private ProcedureMatch MatchOverloads(out 手順定義 selected)
		{
			// Example: best = [2] selects overloads[2] and takes that overload's own match state,
			// which can still be a mismatch; best = [0, 3] leaves selected null and lists both.
			OverloadCollection overloads = Overloads;
			List<int> best = overloads.Matches(this, ReceiverType);
			ProcedureMatch info = new ProcedureMatch();
			selected = null;
			info.Match = MatchState.Mismatch;
			if( best.Count == 1 )
			{
				selected = overloads[best[0]];
				info.Match = selected.MatchPrototype(this, ReceiverType).State;
			}
			else if( best.Count > 1 )
			{
				info.Procedures = best.ConvertAll(i => overloads[i]).ToArray();
			}
			return info;
		}

		/// <summary>
		/// checkReceiver only decides whether a failed match is reported. The result is false
		/// either way, except for managed receiver types that are not plug-ins. A successful match
		/// still fails when ResolveReceiver finds no receiver, and that method reports its own
		/// error.
		/// </summary>
		internal bool TryBindOverloads(bool checkReceiver)
		{
			ProcedureMatch info;
			手順定義 over;
			info = MatchOverloads(out over);
			if(MatchCandidate.IsSuccessful(info.Match))
			{
				if(ResolveReceiver(over))
				{
					SetProcedure(over);
					return true;
				}
			}
			else {
				// Managed receiver types are bound later by the managed invoker, so a failed match
				// here is not an error; a plug-in type runs only the procedure bound here (PTypePlugin.CallProcedure).
				if(ReceiverType is PTypeManaged && !(ReceiverType is PTypePlugin))
				{
					return true;
				}
				else if(checkReceiver)
				{
					verbCatchStatementInternal(info);
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// Only the first self complement of each overload contributes its particle names.
		/// </summary>
		private static List<string> GetParticleNames(System.Collections.Generic.IList<手順定義> overloads)
		{
			List<string> particles = new List<string>();
			foreach( 手順定義 proc in overloads )
			{
				IComplement[] complements = proc.Complements;
				for( int i = 0; i < complements.Length; i++ )
				{
					if(complements[i] is ISelfComplement)
					{
						((実補語定義型)complements[i]).Particle.AddNamesTo(particles);
						break;
					}
				}
			}
			return particles;
		}
		
		/// <summary>Gets the display strings of the given overloads, one per line.</summary>
		/// <param name="indexes">The indexes.</param>
		/// <param name="overloads">The overloads.</param>
		/// <returns>A string containing the display string of each selected overload.</returns>
		private static string GetOverloadsListString(List<int> indexes, IList<手順定義> overloads)
		{
			// Lines follow the order of indexes.
			string[] lines = new string[indexes.Count];
			for( int i = 0; i < indexes.Count; i++ )
			{
				手順定義 over = overloads[indexes[i]];
				lines[i] = over.GetDisplayString();
			}
			return string.Join(Environment.NewLine, lines);
		}

		/// <summary>Gets a string containing a sentence's construction phrases and its verb.</summary>
		/// <param name="expression">The expression.</param>
		/// <returns>A string containing the sentence's construction phrases and its verb.</returns>
		private static string GetActualString(IPrototypeExpression expression)
		{
			// For a Sentence, rebuilds the call as written. Each real complement shows its static
			// type name in type brackets, or the unknown mark, followed by its particle; formal
			// complement tokens appear as written; the verb's display name comes last. Other
			// expressions give only the verb text.
			if( expression is Sentence )
			{
				Sentence sentence = expression as Sentence;
				StringBuilder replay = new StringBuilder();
				foreach( IPhrase ph in sentence.Phrases )
				{
					if(ph is 実補語句)
					{
						実補語句 ph2 = ph as 実補語句;
						PType type = ph2.Expression.GetPType();
						if( type != null )
						{
							replay.Append(Resources.StringTable.TypeWriteL() + type.Name + Resources.StringTable.TypeWriteR());
						}
						else {
							replay.Append(Resources.StringTable.TypeWriteUnknown());
						}
						replay.Append(ph2.Particle.ActualText);
					}
					else if( ph is 形式補語字句 )
					{
						replay.Append(ph.ActualText);
					}
				}
				replay.Append(sentence.PVerb.DisplayName);
				return replay.ToString();
			}
			return expression.動詞字句.ActualText;
		}
		
		#endregion
	}
}
