using System;
using System.Reflection;
using System.Text;
using Landero;
using Landero.Model;
using Landero.TypeModel;
namespace Landero.Model.Statement
{
	/// <summary>
	/// 「対象限定文」の内容クラス。
	/// <example>「AのBを数え上げて繰り返す」のような文</example>
	/// </summary>
	public class 対象限定文 : PhraseContainer, IStatementContainer, ICodeElementContainer, ICodeElement, IControlStatement, IStatement, ITreatElement, IHintProvider
	{
		IPhrase _Head;
		IPhrase[] _Phrases;
		/// <summary>
		/// 内部変数のリスト
		/// </summary>
		internal readonly VariableList Scope;
		StatementCollection _Statements = new StatementCollection();
		/// <summary>
		/// 対象限定文のコンストラクト
		/// </summary>
		/// <param name="expression"></param>
		/// <param name="phrases"></param>
		/// <param name="innerVariables"></param>
		public 対象限定文(IPhrase expression, IPhrase[] phrases, VariableList innerVariables)
		{
			// _Head is kept for GetExpression but is not part of Text or Range; those come from
			// _Phrases only.
			_Head = expression;
			_Phrases = phrases;
			Scope = innerVariables;
		}
		/// <summary>
		/// 対象限定文の対象部分
		/// </summary>
		/// <returns></returns>
		internal IPhrase GetExpression()
		{
			return _Head;
		}
		/// <summary>
		/// Phrases
		/// </summary>
		public override IPhrase[] Phrases
		{
			get { return _Phrases; }
		}
		/// <summary>
		/// 対象限定文の文集合
		/// </summary>
		public StatementCollection Statements { get { return _Statements; } }
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.対象限定文; }
		}
		/// <summary>
		/// Text
		/// </summary>
		public override string Text
		{
			get
			{
				return PPhrase.ToString(_Phrases) + _Statements.ToString();
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public override CodeRange Range
		{
			get
			{
				// Union of the header phrases and the body. Line-number lookups in ToString depend
				// on this span.
				return CodeRange.Combine(PPhrase.GetRange(Phrases), _Statements.GetRange());
			}
		}
		/// <summary>
		/// Treat
		/// </summary>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
		{
			bool treated = false;
			if (walker.Walk(_Phrases, namedElement)) treated = true;
			if (_Statements.Walk<T>(walker, namedElement)) treated = true;
			return treated;
		}
		/// <summary>
		/// GetHintUrl
		/// </summary>
		public string GetHintUrl()
		{
			return null;
		}

		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public override ICodeElement GetElementFromPosition(IPositionComparer comp)
		{
			// The header phrases are searched before the body statements, so a header match wins
			// over a body match.
			ICodeElement element = base.GetElementFromPosition(comp);
			if (element == null)
			{
				element = _Statements.GetElementFromPosition(comp);
			}
			return element;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			IStatement statement = _Statements.GetStatementFromPosition(position);
			// The fallback is this statement, so the result is never null.
			if (statement == null) statement = this;
			return statement;
		}
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, Range.Start.LineNo);
		}
	}

	/// <summary>
	/// 「例外を試行」文。
	/// </summary>
	public class TryCatchStatement : IStatementContainer, ICodeElementContainer, ICodeElement, IControlStatement, IStatement, ITreatElement, IHintProvider
	{
		StatementCollection _TryStatements;
		StatementCollection _CatchStatements;
		/// <summary>
		/// _Range is not set by the constructor; ToString reads it, so it must be assigned first.
		/// </summary>
		CodeRange _Range;
		PVariable _ErrorVariable;
		internal TryCatchStatement(StatementCollection tryStatements, StatementCollection catchStatements)
		{
			_TryStatements = tryStatements;
			_CatchStatements = catchStatements;
		}
		/// <summary>
		/// キャッチ文以下の文集合。
		/// </summary>
		public StatementCollection CatchStatements
		{
			get { return _CatchStatements; }
		}
		/// <summary>
		/// 試行文以下の文集合。
		/// </summary>
		public StatementCollection TryStatements
		{
			get { return _TryStatements; }
		}
		/// <summary>
		/// DisplayText
		/// </summary>
		public string DisplayText
		{
			get { return Text; }
		}
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				StringBuilder bld = new StringBuilder();
				// The keyword text comes from resources and not from the source phrases, so the
				// rebuilt text may differ from what the user typed.
				bld.Append(Properties.Resources.System例外を試行);
				bld.Append(_TryStatements.ToString());
				bld.Append(Properties.Resources.System例外をキャッチ);
				bld.Append(_CatchStatements.ToString());
				return bld.ToString();
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			// Derived from the built Text, so each call rebuilds the whole string.
			get { return Text.Length; }
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return _Range; }
			set { _Range = value; }
		}
		/// <summary>
		/// Treat
		/// </summary>
		public bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class
		{
			bool treated = false;
			if (_TryStatements.Walk<T>(walker, namedElement)) treated = true;
			if (_CatchStatements.Walk<T>(walker, namedElement)) treated = true;
			return treated;
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.TryCatchStatement; } }
		/// <summary>
		/// 例外を受け取る変数。
		/// </summary>
		public PVariable ErrorVariable
		{
			get { return _ErrorVariable; }
			set { _ErrorVariable = value; }
		}
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, _Range.Start.LineNo);
		}
		/// <summary>
		/// GetHintUrl
		/// </summary>
		/// <returns></returns>
		public string GetHintUrl()
		{
			return Landero.Properties.Resources.HelpOfTryCatchStatement;
		}
		/// <summary>
		/// GetStatementFromPosition
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		public IStatement GetStatementFromPosition(IPositionComparer position)
		{
			// Only positions inside the try body or catch body resolve. The keywords and anything
			// outside those bodies return null, unlike the other control statements, which return
			// themselves.
			if (position.Contains(_TryStatements.GetRange()))
			{
				return _TryStatements.GetStatementFromPosition(position);
			}
			else if (position.Contains(_CatchStatements.GetRange()))
			{
				return _CatchStatements.GetStatementFromPosition(position);
			}
			return null;
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			if (position.Contains(_TryStatements.GetRange()))
			{
				return _TryStatements.GetElementFromPosition(position);
			}
			else if (position.Contains(_CatchStatements.GetRange()))
			{
				return _CatchStatements.GetElementFromPosition(position);
			}
			return null;
		}
	}

	#region 代入文

	/// <summary>
	/// 代入文を現すクラス。
	/// <example>「A-Bを表す文字列」のような文</example>
	/// </summary>
	public class 代入文 : PhraseContainer, IStatement, ICodeElement, IHintProvider
	{
		/// <summary>
		/// 左辺
		/// </summary>
		public readonly IPhrase Left;
		/// <summary>
		/// 右辺
		/// </summary>
		public readonly IPhrase Right;
		IPhrase[] _Phrases;

		/// <summary>
		/// 代入文をコンストラクトします。
		/// </summary>
		public 代入文(IPhrase left, IPhrase right, IPhrase[] phrases)
		{
			// Only left is required; right and phrases may be null. ToString reads Right.Text, so
			// ToString needs Right to be set.
			if (left == null) throw new ArgumentNullException(Properties.Resources.NullArgumentInAssignStatement);
			this.Left = left;
			this.Right = right;
			this._Phrases = phrases;
		}

		/// <summary>
		/// Phrases
		/// </summary>
		public override IPhrase[] Phrases
		{
			get { return this._Phrases; }
		}

		/// <summary>
		/// 変更対象
		/// </summary>
		[設定項目]
		public IPhrase 対象
		{
			get { return this.Left; }
		}

		/// <summary>
		/// 代入対象
		/// </summary>
		[設定項目]
		public IPhrase 式
		{
			get { return this.Right; }
		}

		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.代入文; }
		}

		/// <summary>
		/// ヘルプのURLを得る。
		/// </summary>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfAssignStatement;
		}

		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			// The arguments are right text, left text, type name and line; the resource format
			// string decides their order in the output.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.コンストラクタ内容, this.Right.Text, this.Left.Text, GetType().Name, Range.Start.LineNo);
		}
	}

	/// <summary>
	/// 「<see cref="IPEvent" />へ処理を割り当てる文」の内容クラス。<example>「X窓２クリックへ処理Aを割り当てる」のような文</example>
	/// </summary>
	public class AssignEventStatement : IStatement, ICodeElement, IPhraseContainer, ICodeElementContainer
	{
		/// <summary>
		/// 割り当てる処理を表す句
		/// </summary>
		public readonly IPhrase ActionPhrase;
		/// <summary>
		/// Phrases
		/// </summary>
		private readonly IPhrase[] _Phrases;
		/// <summary>
		/// Kept only so AssignProcedure can return it.
		/// </summary>
		Procedure _AssignProcedure;
		/// <summary>
		/// 名前
		/// </summary>
		public readonly IPhrase Target;
		/// <summary>
		/// イベント名
		/// </summary>
		public readonly string EventName;
		/// <summary>
		/// イベント
		/// </summary>
		public readonly IPEvent EventInfo;
		internal AssignEventStatement(IPhrase[] phrases, IPhrase target, string eventName, IPEvent eventInfo, IPhrase actionPhrase, Procedure assignProcedure)
		{
			this.Target = target;
			this.EventInfo = eventInfo;
			this.EventName = eventName;
			this.ActionPhrase = actionPhrase;
			this._Phrases = phrases;
			this._AssignProcedure = assignProcedure;
		}
		/// <summary>
		/// Text
		/// </summary>
		public string Text { get { return PPhrase.ToString(_Phrases); } }
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength { get { return this.Range.Length; } }
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return PPhrase.GetRange(this._Phrases); }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.AssignEventStatement; } }
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}", GetType().Name, Range.Start.LineNo);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			return PPhrase.FindElementFromPosition(position, this._Phrases);
		}
		/// <summary>
		/// Phrases
		/// </summary>
		public IPhrase[] Phrases
		{
			get { return _Phrases; }
		}
		/// <summary>割り当てる手続き</summary>
		public Procedure AssignProcedure
		{
			get { return _AssignProcedure; }
		}
	}
	#endregion

	#region 特別な文

	/// <summary>
	/// 「変える文」「使う文」などの特別な文の基本クラス。
	/// </summary>
	public abstract class SpecialStatement : IStatement, ICodeElement, IPhraseContainer, ICodeElementContainer, Landero.TypeModel.IVerbTokenOwner
	{
		/// <summary>
		/// <see cref="文型文" />
		/// </summary>
		public readonly IPrototypeSentence Prototype;
		/// <summary>
		/// 文の見出しの文 (<see cref="Prototype"/>) を取得します。
		/// </summary>
		public IPrototypeSentence Sentence
		{
			get { return Prototype; }
		}
		/// <summary>
		/// 「に」句へのリファレンス
		/// </summary>
		public IPhrase PrepositionPhrase;
		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="proto"></param>
		protected SpecialStatement(IPrototypeSentence proto)
		{
			// Every member of this class delegates to the prototype, so proto must not be null.
			Prototype = proto;
		}
		/// <summary>
		/// 予約動詞 (返す・抜ける・続ける・使う・発生) で終わる文を、その特別な文にします。
		/// 補語のない予約動詞の字句だけでも、その動詞一つの文として扱います。
		/// 予約動詞の文でないとき、またはその動詞に特別な文がないときは null を返します。
		/// </summary>
		/// <param name="phrase">文の終わりまで読んだ句 (<see cref="Model.Sentence"/> か <see cref="動詞字句"/>)。</param>
		/// <param name="context">解析コンテキスト (イベントを探す種類を与えます)。</param>
		internal static SpecialStatement Create(IPhrase phrase, App.Delegates.IProcedureLookup context)
		{
			Model.Sentence sentence = phrase as Model.Sentence;
			if (sentence == null && phrase is 動詞字句)
			{
				// A verb with no complements is kept by the parser as its bare token
				// (Sentence.Create returns it unchanged when no complement matched).
				動詞字句 verbToken = phrase as 動詞字句;
				sentence = new Model.Sentence(new IPhrase[] { verbToken }, verbToken, context == null ? null : context.DefaultConstruct());
			}
			if (sentence == null)
			{
				return null;
			}
			予約動詞語 reserved = sentence.PVerb as 予約動詞語;
			if (reserved == null)
			{
				return null;
			}
			IPhrase target;
			switch (reserved.VerbType)
			{
				case ReservedVerbs.返す:
					// 「Xを返す」 returns X; a bare 「返す」 returns with no value.
					sentence.TryGetPhrase(PParticle.を, out target);
					return new 返す文(sentence, target);
				case ReservedVerbs.抜ける:
				case ReservedVerbs.抜け出す:
				case ReservedVerbs.出る:
					return new 抜け出す文(sentence);
				case ReservedVerbs.続ける:
					return new 続ける文(sentence);
				case ReservedVerbs.変える:
					{
						// 「XをYに変える」 sets X to Y, as 「XをYとする」 does.
						IPhrase content;
						if (!sentence.TryGetPhrase(PParticle.を, out target) || !sentence.TryGetPhrase(PParticle.Create(App.Delegates.CharacterTables.NiParticle), out content))
						{
							return null;
						}
						return new 変える文(sentence, target, content) { PrepositionPhrase = content };
					}
				case ReservedVerbs.使う:
					{
						sentence.TryGetPhrase(PParticle.を, out target);
						Construct owner = context == null ? null : context.DefaultConstruct();
						return new 使う文(sentence, target, owner == null ? null : owner.LanderoFile);
					}
				case ReservedVerbs.発生:
					{
						// The event is one declared in the current construct (「Xを発生する」 in its
						// body, see ConstructEvent), named by the を complement.
						Construct construct = context == null ? null : context.DefaultConstruct();
						if (construct == null || !sentence.TryGetPhrase(PParticle.を, out target))
						{
							return null;
						}
						foreach (IPEvent item in construct.Events)
						{
							ConstructEvent declared = item as ConstructEvent;
							if (declared != null && declared.Name == target.ActualText)
							{
								return new RaiseEventStatement(sentence, declared);
							}
						}
						return null;
					}
				default:
					return null;
			}
		}
		/// <summary>
		/// DisplayText
		/// </summary>
		public string DisplayText { get { return Text; } }
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				return Prototype.Text;
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength
		{
			get
			{
				return Prototype.TextLength;
			}
		}
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return Prototype.Range; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public virtual PhraseTypes PhraseType { get { return PhraseTypes.SpecialSentence; } }
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}:{2}", GetType().Name, Range.Start.LineNo, Text);
		}
		/// <summary>
		/// GetElementFromPosition
		/// </summary>
		public ICodeElement GetElementFromPosition(IPositionComparer position)
		{
			// A prototype that is not a phrase container yields no element, even when the position
			// is inside it.
			if (Prototype is IPhraseContainer)
			{
				return (Prototype as IPhraseContainer).GetElementFromPosition(position);
			}
			return null;
		}
		/// <summary>
		/// <see cref="Landero.Model.IPhrase" /> の配列。
		/// </summary>
		public IPhrase[] Phrases
		{
			get
			{
				if (Prototype is IPhraseContainer)
				{
					return (Prototype as IPhraseContainer).Phrases;
				}
				// A prototype without child phrases is exposed as a single-element array of
				// itself.
				return new IPhrase[] { Prototype };
			}
		}

		/// <summary>
		/// 実行される動詞種別。
		/// </summary>
		public 動詞字句 動詞字句 { get { return Prototype.動詞字句; } }
		/// <summary>
		/// 実行される動詞解析単語。
		/// </summary>
		public Landero.TypeModel.動詞語 PVerb { get { return Prototype.PVerb; } }
	}
	
	/// <summary>
	/// サブルーチンから返す文クラス
	/// </summary>
	public class 返す文 : SpecialStatement, IHintProvider, ICodeElement
	{
		/// <summary>
		/// 返し値
		/// </summary>
		public readonly IPhrase ReturnPhrase;
		/// <summary>
		/// コンストラクタクラス
		/// </summary>
		public 返す文(IPrototypeSentence sentence, IPhrase returnPhrase) : base(sentence){ReturnPhrase = returnPhrase;}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.返す文; } }
		/// <summary>
		/// GetHintUrl
		/// </summary>
		public string GetHintUrl()
		{
			return Landero.Properties.Resources.HelpOfSubroutineCallStatement;
		}
	}

	/// <summary>
	/// 静的代入文のクラス。<example><c>A = B</c>等。</example>
	/// </summary>
	public class AssignVerbStatement : SpecialStatement, IHintProvider, ICodeElement
	{
		/// <summary>
		/// 左辺
		/// </summary>
		public readonly IPhrase 左辺;
		/// <summary>
		/// 右辺
		/// </summary>
		public readonly IPhrase 右辺;
		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		public AssignVerbStatement(Sentence sentence, IPhrase 左辺, IPhrase 右辺)
			: base(sentence)
		{
			this.左辺 = 左辺;
			this.右辺 = 右辺;
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.AssignVerbStatement;
			}
		}
		/// <summary>
		/// GetHintUrl
		/// </summary>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfAssignStatement;
		}
	}

	/// <summary>
	/// 「新たなAのB」の内容クラス
	/// </summary>
	public class CreateObjectExpression : SpecialStatement, IItReferedPhrase, IPhrase
	{
		/// <summary>
		/// 「――型を」にあたるフレーズ
		/// </summary>
		public IPhrase CreateTypePhrase
		{
			get
			{
				IPhrase r;
				((IComplementOwner)Prototype).TryGetPhrase(PParticle.を, out r);
				return r;
			}
		}
		/// <summary>
		/// 「という」または「として」にあたるフレーズ
		/// </summary>
		public IPhrase NamePhrase
		{
			get
			{
				IPhrase r;
				// いう is tried before として, so when both are present the いう phrase wins.
				if (((IComplementOwner)Prototype).TryGetPhrase(PParticle.という, out r)
					|| ((IComplementOwner)Prototype).TryGetPhrase(PParticle.として, out r))
				{
					return r;
				}
				return null;
			}
		}
		/// <summary>
		/// CallExpression
		/// </summary>
		public readonly ProcedureCallExpression CallExpr;
		Landero.TypeModel.PType _Type;
		/// <summary>
		/// ActualText
		/// </summary>
		public string ActualText { get { return Prototype.ActualText; } }
		internal CreateObjectExpression(ProcedureCallExpression callExpr, IPrototypeSentence sentence, Rules.IVariableStore context)
			: base(sentence)
		{
			this.CallExpr = callExpr;
			IPhrase cp;
			// The type is resolved from the を phrase in this order: parameterised type, attributed
			// type, constant (which gives no type), type token, and finally a lookup by name in
			// the project references.
			if (((IComplementOwner)Prototype).TryGetPhrase(PParticle.を, out cp))
			{
				if (cp is ParameteredTypePhrase)
				{
					this._Type = (cp as ParameteredTypePhrase).TypeToken.LanderoType;
					return;
				}
				else if (cp is AttributedTypeNamePhrase)
				{
					this._Type = (cp as AttributedTypeNamePhrase).TypeToken.LanderoType;
					return;
				}
				// A constant phrase leaves _Type null, and nothing further is looked up.
				if (cp is IConstantPhrase) return;
				IPhrase cp1;
				if (cp is FunctionStyleBasePhrase)
				{
					// For a function-style phrase such as T(args), only the function name is used
					// for the type lookup.
					cp1 = (cp as FunctionStyleBasePhrase).FunctionName;
				}
				else
				{
					cp1 = cp;
				}
				if (cp1 is IPTypeToken)
				{
					this._Type = (cp1 as IPTypeToken).LanderoType;
					return;
				}
				if (cp1 != null)
				{
					this._Type = context.CurrentFile().References.GetLanderoType(cp1.ActualText);
					if (this._Type != null)
					{
						// Once the name resolves to a type, the name token in the sentence is
						// replaced by a type token. A function-style phrase is also rebuilt as a
						// parameterised type phrase.
						種類字句 pt = new 種類字句(cp1.Text, cp1.Range, this._Type);
						if (sentence is IRefactorableElement) (sentence as IRefactorableElement).Replace(cp1, pt);
						if (cp is FunctionStyleBasePhrase)
						{
							FunctionStyleBasePhrase fp = cp as FunctionStyleBasePhrase;
							IPhrase pp = new ParameteredTypePhrase(pt, fp.ParameterPhrase, fp.Phrases);
							if (sentence is IRefactorableElement)
							{
								(sentence as IRefactorableElement).Replace(fp, pp);
							}
						}
						// The call expression is rebuilt from the rewritten sentence, replacing
						// the callExpr argument. This assumes the sentence is an
						// IPrototypeExpression.
						CallExpr = ProcedureCallExpression.Create((IPrototypeExpression)sentence, context);
					}
				}
			}
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.CreateObjectExpression; } }
		/// <summary>
		/// GetType
		/// </summary>
		public Landero.TypeModel.PType GetPType()
		{
			return _Type;
		}
		/// <summary>
		/// 参照するものを設定する。
		/// </summary>
		public void SetRefered()
		{
			_IsRefered = true;
		}
		/// <summary>
		/// 参照するものを作っているか。
		/// </summary>
		public bool IsRefered
		{
			get { return _IsRefered; }
		}
		private bool _IsRefered;
	}

	/// <summary>
	/// 繰り返し文から抜ける文
	/// </summary>
	public class 抜け出す文 : SpecialStatement, IHintProvider, ICodeElement
	{
		internal 抜け出す文(IPrototypeSentence sentence)
			: base(sentence)
		{
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.抜け出す文; } }
		/// <summary>
		/// GetHintUrl
		/// </summary>
		public string GetHintUrl()
		{
			return Landero.Properties.Resources.HelpOfSubroutineCallStatement;
		}
	}
	/// <summary>
	/// 繰り返し文の最後に戻る文
	/// </summary>
	public class 続ける文 : SpecialStatement, IHintProvider, ICodeElement
	{
		internal 続ける文(IPrototypeSentence sentence)
			: base(sentence)
		{
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.続ける文; } }
		/// <summary>
		/// GetHintUrl
		/// </summary>
		public string GetHintUrl()
		{
			return Properties.Resources.HelpOfForStatement;
		}
	}

	/// <summary>
	/// 「イベントを発生させる」文。
	/// </summary>
	public class RaiseEventStatement : SpecialStatement
	{
		/// <summary>
		/// Landero.Model.ConstructEvent
		/// </summary>
		ConstructEvent _Event;
		/// <summary>
		/// RaiseEvent文
		/// </summary>
		internal RaiseEventStatement(Sentence sentence, ConstructEvent evt) : base(sentence) { _Event = evt; sentence.TryGetPhrase(Properties.Resources.RaiseEvent文イベントパラメータPP, out _EventArg); }
		/// <summary>
		/// イベント型
		/// </summary>
		public ConstructEvent ConstructEvent { get { return _Event; } }
		IPhrase _EventArg;
		/// <summary>
		/// イベントパラメータ
		/// </summary>
		public IPhrase EventArg { get { return _EventArg; } }
		/// <summary>
		/// PhraseType
		/// </summary>
		public override PhraseTypes PhraseType { get { return PhraseTypes.RaiseEventStatement; } }
	}
	#endregion

	#region 終了文

	/// <summary>
	/// ブロック終了文のクラス
	/// </summary>
	public class ブロック終了文 : IStatement, ICodeElement
	{
		internal readonly IPhrase Phrase;
		internal readonly BlockTypes BlockType;
		/// <summary>
		/// ブロック終了文が属する「ステートメント制御の文」。
		/// </summary>
		public readonly IStatementContainer ControlStatement;
		internal ブロック終了文(IPhrase phrase, BlockTypes type, IStatementContainer control)
		{
			this.Phrase = phrase;
			this.BlockType = type;
			this.ControlStatement = control;
		}
		internal ブロック終了文(string possibly, BlockTypes type, IStatementContainer control)
		{
			// An unknown-word phrase with an empty range is created from the given text, so an
			// implied block end still has text but no source position.
			this.Phrase = new 未知語字句(possibly, CodeRange.Empty);
			this.BlockType = type;
			this.ControlStatement = control;
		}
		/// <summary>
		/// DisplayText
		/// </summary>
		public string DisplayText { get { return Text; } }
		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get
			{
				// A null phrase falls back to a resource keyword. Range falls back to an empty
				// range in that case.
				if (Phrase == null) return Properties.Resources.EndThen;
				return Phrase.Text;
			}
		}
		/// <summary>
		/// TextLength
		/// </summary>
		public int TextLength { get { return Text.Length; } }
		/// <summary>
		/// Range
		/// </summary>
		public CodeRange Range
		{
			get { return Phrase == null ? CodeRange.Empty : Phrase.Range; }
		}
		/// <summary>
		/// PhraseType
		/// </summary>
		public PhraseTypes PhraseType { get { return PhraseTypes.ブロック終了文; } }
		/// <summary>
		/// ToString
		/// </summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}:Line{1}:{2}", GetType().Name, Range.Start.LineNo, Text);
		}
	}
	#endregion
}
