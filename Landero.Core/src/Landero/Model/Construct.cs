/*
 * Represents a 種類 defined in a script. It holds the type's source elements, procedures, fields,
 * events and annotations, and it also serves as the runtime type of its instances
 * (PObjectConstruct). Lookups of fields, events, procedures and properties check this type's own
 * lists first and then defer to inheritType. Runtime reads, writes and calls for members of a base
 * type go to the instance's Inheritance object. codeList keeps the source in order, while
 * Procedures, PropertyProcedures, FieldVariables and annotationList are separate indexes that the
 * editing methods update alongside it, and Methods and Properties are caches rebuilt when
 * procedure counts change.
 */
using System;
using System.Collections.Generic;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Model.Phrase;
using a = Landero.TypeModel;
using App.Delegates;
using Converters;
using Rules;
using Resources;

namespace Landero.Model;

/// <summary>
/// スクリプトで定義された種類を表します。
/// </summary>
[種類("種類定義")]
public class Construct : PType, IDeclarationCode, IStatementContainer, ICodeElementContainer, ICodeElement, INamedElement, ITreatElement
{
	/// <summary>
	/// Kind of 種類 being defined. CanInstancing is true only for 実装 and 構造体, IsAbstract for 実装なし and
	/// 抽象的, IsInterface only for 実装なし, and IsStruct only for 構造体. 単一種類 is neither instancible nor
	/// abstract by these checks.
	/// </summary>
	public enum ImplementTypes
	{
		実装, 実装なし, 抽象的, 単一種類, 構造体,
		// 030 names the no-implementation kind 名のみ: inheriting it is an error.
		名のみ = 実装なし
	}
	#region メンバ変数
	/// <summary>
	/// Owning file: it is returned as Namespace, prefixes FullName, and holds the reference
	/// registry that AddTypeAlias writes to.
	/// </summary>
	public readonly LanderoFile LanderoFile;

	/// <summary>
	/// Phrase standing for the type's name. GetElementFromPosition hit-tests it before the code
	/// list, and Treat walks it first. Setting Name rebuilds it without a code position.
	/// </summary>
	IPhrase? namePhrase;

	/// <summary>
	/// 読み仮名
	/// </summary>
	string? yomigana;

	/// <summary>
	/// Procedures.Count when methodList was last built. Methods rebuilds only when the two differ,
	/// so the cache tracks the count, not which procedures are present.
	/// </summary>
	int methodListCount = 0;
	/// <summary>
	/// Procedures.Count plus PropertyProcedures.Count at the last propList build, compared the same
	/// way by Properties.
	/// </summary>
	int propertyListCount = 0;

	/// <summary>
	/// Set through InheritTypePhrase, which also updates inheritType when the phrase is a 種類字句;
	/// 継承型名 shows its text.
	/// </summary>
	IPhrase? inheritTypePhrase;
	ImplementTypes implementType;
	/// <summary>
	/// Stays null until AnnotationList is first read. ContainsAnnotation, TryGetAnnotation,
	/// FindAnnotations and Annotations treat null as having no annotations and do not create the
	/// list.
	/// </summary>
	List<アノテーション文>? annotationList = null;
	/// <summary>
	/// Created on the first AddPhrase; GetExtraPhrases returns null until then.
	/// </summary>
	List<IPhrase>? composeTypePhrases;
	/// <summary>
	/// Set to true only by the CorrespondTypePhrase setter, and it decides whether that getter
	/// returns the inherit phrase.
	/// </summary>
	bool correspondTypeFlag = false;
	ブロック終了文? blockEndStatement;
	/// <summary>
	/// Cache for Fields, refilled from FieldVariables whenever their counts differ.
	/// </summary>
	private PFieldList? fieldList;
	/// <summary>
	/// Null rather than an empty array when there are no implemented types, as SetImplements stores
	/// it.
	/// </summary>
	private PType[]? implements;

	private AccessModifiers accessModifier;
	/// <summary>
	/// Lookup index used by GetEntryCode, FinallyCode, DefaultProcedure, Methods and Properties.
	/// codeList holds source order separately, and only some editing methods write to both.
	/// </summary>
	public readonly ProcedureCollection Procedures = new ProcedureCollection();
	public readonly List<PropertyProcedure> PropertyProcedures = new List<PropertyProcedure>();

	/// <summary>
	/// 静的変数の管理を行います。
	/// </summary>
	public readonly VariableList StaticVariables = new VariableList();

	/// <summary>
	/// このシナリオの変数リストです。
	/// </summary>
	readonly VariableList fieldVariables = new VariableList();

	/// <summary>
	/// このシナリオのイベント一覧です。
	/// </summary>
	public readonly List<ConstructEvent> eventList = new List<ConstructEvent>();

	/// <summary>
	/// 命令文一覧です。
	/// </summary>    
	protected CodeElementCollection codeList = new CodeElementCollection();

	/// <summary>
	/// このシナリオの見出しのコード範囲です。
	/// </summary>
	CodeRange? range;

	#endregion

	#region 構築
	/// <summary>
	/// Leaves name and namePhrase unset; the public constructors or the Name and NamePhrase setters
	/// supply them.
	/// </summary>
	protected Construct(LanderoFile rdr)
	{
		LanderoFile = rdr;
	}
	public Construct(LanderoFile rdr, string name) : this(rdr)
	{
		this.name = name;
		// The name phrase carries no code position here; the next constructor gives it one.
		namePhrase = new 種類字句(name, this);
	}

	public Construct(LanderoFile rdr, string name, CodeRange position) : this(rdr)
	{
		this.name = name;
		namePhrase = new 種類字句(name, position, this);
	}


	#endregion

	/// <summary>
	/// 説明を返します。
	/// </summary>
	public override string GetDescription()
	{
		// The description is the content of one fixed annotation name, read through
		// GetAnnotationParam, so it is null when the type has no such annotation.
		return GetAnnotationParam(StringTable.LookupString1159());
	}

	/// <summary>
	/// 指定されたエンジンでインスタンスを作成します。
	/// </summary>
	public override ILanderoValue CreateInstance(ICreator creator, bool asStatic, params ILanderoValue[] parameters)
	{
		// Only a ScriptEngine can create instances here, and the root object's scope becomes the
		// caller scope. Unlike the two ScriptEngine overloads below, this path does not record a
		// static instance in RootScope.
		if (creator is ScriptEngine)
		{
			ScriptEngine engine = creator as ScriptEngine;
			PObjectConstruct newSpace = new PObjectConstruct(engine, this, asStatic);
			newSpace.RawInitialize((ScriptScope)engine.RootObject.GetScope(), parameters, null);
			return newSpace;
		}
		else
		{
			throw new InvalidOperationException(StringTable.LookupString1160());
		}
	}

	/// <summary>
	/// Creates and initializes an instance with the given caller scope and arguments. A callerScope
	/// that is not a ScriptScope reaches RawInitialize as null through the as cast.
	/// </summary>
	public PObjectConstruct CreateInstance(ScriptEngine engine, bool asStatic, IScope callerScope, params ILanderoValue[] parameters)
	{
		PObjectConstruct newSpace = new PObjectConstruct(engine, this, asStatic);
		ScriptScope callerScopeReal = callerScope as ScriptScope;
		// The shared object is the 種類's value before its 「はじめ」 runs, so its own code names it, not another.
		if (asStatic) engine.RootScope.a[this] = newSpace;
		newSpace.RawInitialize(callerScopeReal, parameters, null);
		return newSpace;
	}

	/// <summary>
	/// Parameterless variant: the root object's scope is the caller scope, and Initialize, not
	/// RawInitialize, runs with no arguments.
	/// </summary>
	public PObjectConstruct CreateInstance(ScriptEngine engine, bool asStatic)
	{
		ScriptScope callerScope = (ScriptScope)engine.RootObject.GetScope();
		PObjectConstruct newSpace = new PObjectConstruct(engine, this, asStatic);
		if (asStatic) engine.RootScope.a[this] = newSpace;
		newSpace.Initialize(callerScope, null, null);
		return newSpace;
	}


	/// <summary>
	/// すべてのイベントを列挙します。
	/// </summary>
	internal override void CollectEvents(List<IPEvent> list)
	{
		//自分のイベント
		foreach (IPEvent code in Events)
		{
			// Own events are added before the base type's, so the list runs from this type up the
			// inheritance chain.
			list.Add(code);
		}
		//継承元
		if (inheritType != null)
		{
			inheritType.CollectEvents(list);
		}
	}

	/// <summary>
	/// The first own event with the name wins, and the base type is asked only when none matches,
	/// so an own event hides a base event of the same name.
	/// </summary>
	public override bool TryGetEvent(string eventName, out IPEvent eventInfo)
	{
		eventInfo = null;
		//自分のイベント
		foreach (IPEvent code in Events)
		{
			if (code.Name == eventName)
			{
				eventInfo = code;
				break;
			}
		}
		if (eventInfo == null && inheritType != null)
		{
			//継承元
			return inheritType.TryGetEvent(eventName, out eventInfo);
		}
		return (eventInfo != null);
	}

	/// <summary>
	/// イベントに登録する
	/// </summary>
	internal override bool BindEvent(ILanderoValue space, IPEvent field, Delegate cmd)
	{
		// The receiver is cast to this type's runtime object; its Inheritance is the base-type
		// part of the same instance.
		PObjectConstruct cspace = space as PObjectConstruct;
		IPObject? iSpace = cspace.Inheritance;
		if (field.DeclaringType == this)
		{
			// Events declared by this type are stored on this instance's scope.
			cspace.GetScope().AddEventHandler(field as ConstructEvent, cmd);

			return true;
		}
		else
		{
			// An inherited event is handed to the base object's type after IsAssignable checks the
			// event's declaring type against that type; with no base object the result is false.
			return iSpace != null && field.DeclaringType.IsAssignable(iSpace.LanderoType) && iSpace.LanderoType.BindEvent(iSpace, field, cmd);
		}
	}

	#region フィールド等アクセス


	#region アノテーション

	/// <summary>
	/// Linear search by name; false when no annotation list has been created.
	/// </summary>
	public bool ContainsAnnotation(string name)
	{
		if (annotationList == null) return false;

		bool existsAnno = false;
		foreach (アノテーション文 anno in annotationList)//アノテーションがあるかチェック
		{
			if (anno.名前 == name)
			{
				existsAnno = true;
				break;
			}
		}

		return existsAnno;
	}

	public string? GetAnnotationParam(string name)
	{
		// Content of the first annotation with the name, or null when there is none.
		TryGetAnnotation(name, out string? result);
		return result;
	}

	/// <summary>
	/// アノテーションの内容を取得します。取得できなければ、falseを返します。
	/// </summary>
	public bool TryGetAnnotation(string name, out string? result)
	{
		// Searches annotationList, not the code, and the first match wins when names repeat.
		result = null;

		if (annotationList == null) return false;

		foreach (アノテーション文 anno in annotationList)//アノテーションがあるかチェック
		{
			if (anno.名前 == name)
			{
				result = anno.内容;
				return true;
			}
		}

		return false;
	}

	public bool TryGetAnnotationStatement(string name, out アノテーション文? result)
	{
		result = null;
		// Unlike TryGetAnnotation, this scans the code elements, and it returns false whenever
		// there is no parameterless はじめ procedure, even if annotations are present.
		if (EntryCode == null) return false;
		//コードで宣言されているアノテーションを返す

		foreach (ICodeElement e in CodeList)
		{
			if (e is アノテーション文 anno)//アノテーションがあるかチェック
			{
				if (anno.名前 == name)
				{
					result = anno;
					return true;
				}
			}
		}
		return false;
	}

	//特定のアノテーション文を取得する
	//なければ新規作成して返す
	public アノテーション文 EnsureAnnotationStatement(string name)
	{

		// When the lookup fails, including the case with no parameterless はじめ, a new annotation is
		// added through AddAnnotation.
		if (!TryGetAnnotationStatement(name, out アノテーション文? result))
		{
			return AddAnnotation(name);
		}
		else
		{
			return result;
		}

	}

	internal List<アノテーション文>? FindAnnotations(string name)
	{
		// Null when no annotation list exists; otherwise every annotation with the name in list
		// order, possibly none.
		if (annotationList == null) return null;
		var result = new List<アノテーション文>();
		foreach (var anno in annotationList)//アノテーションがあるかチェック
		{
			if (anno.名前 == name)
			{
				result.Add(anno);
			}
		}
		return result;
	}

	/// <summary>
	/// 変数に付けられている注釈を取得します。
	/// </summary>
	internal string[] GetFieldAnnotationNames(PVariable v)
	{
		// dfs marks that the scan is inside v's declaration. v's DeclareFieldStatement sets it,
		// and another field's declaration or any other declaration clears it. Only annotation
		// names seen while it is set are kept: for [v's declaration, 注釈A, 注釈B, w's declaration,
		// 注釈C] the result is the names of A and B.
		DeclareFieldStatement? dfs = null;
		List<string> list = new List<string>();
		foreach (ICodeElement item in codeList)
		{
			if (item is DeclareFieldStatement)
			{
				var field = item as DeclareFieldStatement;
				if (field.Variable == v)
				{
					dfs = field;
				}
				else
				{
					dfs = null;
				}
			}
			else if (item is IDeclarationCode)
			{
				dfs = null;
			}
			else
			{
				if (dfs != null && item is アノテーション文)
				{
					list.Add((item as アノテーション文).名前);
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// アノテーションを追加します。
	/// </summary>
	public アノテーション文 AddAnnotation(string name)
	{
		// lastAnno ends as the index of the latest element that is neither an annotation nor
		// whitespace or a newline. The scan stops at the first 改行字句 after such an element, or at a
		// FixedProcedure.
		CodeElementCollection elements = CodeList;
		int length = elements.Count;
		int lastAnno = -1;
		for (int i = 0; i < length; i++)
		{
			ICodeElement element = elements[i];
			if (element is 改行字句 && lastAnno != -1)
			{
				break;
			}
			else if (element is アノテーション文 == false && !PPhrase.IsWhiteSpaceNewLine(element))
			{
				if (element is FixedProcedure)
				{
					break;
				}
				else
				{
					lastAnno = i;
				}
			}
		}

		アノテーション文 newAnnotation = new アノテーション文(name);
		// With an empty list, or only annotations and whitespace before the stop, insertion starts
		// at index 0.
		if (lastAnno == -1)//アノテーションがない
		{
			lastAnno = 0;
		}
		// If that element is the last one, the annotation and a newline are appended; otherwise
		// both are inserted before it. For [S, 改行, P], the scan records S at 0 and stops at the
		// 改行, giving [new annotation, 改行, S, 改行, P].
		if (lastAnno + 1 == length)
		{
			elements.Add(newAnnotation);
			elements.Add(ModelBuilder.NewLine());//アノテーションの後に改行を追加
		}
		else
		{
			elements.Insert(lastAnno, newAnnotation);
			elements.Insert(lastAnno + 1, ModelBuilder.NewLine());//アノテーションの後に改行を追加
		}
		// AnnotationList is also updated, creating the list if needed, so name lookups see the new
		// annotation.
		AnnotationList.Add(newAnnotation);
		return newAnnotation;
	}


	/// <summary>
	/// アノテーションを削除します。
	/// </summary>
	public void RemoveAnnotation(string name)
	{
		// Removes every annotation with the name from the code and from annotationList, scanning
		// until the first declaration other than a FixedProcedure.
		CodeElementCollection elements = CodeList;
		for (int i = 0; i < elements.Count; i++)
		{
			ICodeElement element = elements[i];
			if (element is アノテーション文)
			{
				var anno = element as アノテーション文;
				if (anno.名前 == name)
				{
					elements.Remove(anno);
					// Removal shifts later elements down, so the index steps back to examine the
					// element that moved into slot i.
					i--;
					annotationList.Remove(anno);
				}
			}
			else if (element is FixedProcedure)
			{
			}
			else if (element is IDeclarationCode)//手順定義ブロック内のアノテーションは除外
			{
				// FixedProcedure is tested before IDeclarationCode above, so it is passed over
				// rather than ending the scan.
				break;
			}
		}

	}

	#endregion

	public virtual void Clear()
	{
		// Clears procedures, code, annotations and the cache counts; field variables, static
		// variables, events and PropertyProcedures keep their contents.
		Procedures.Clear();
		codeList.Clear();
		methodListCount = 0;
		propertyListCount = 0;
		AnnotationList.Clear();
	}

	/// <summary>
	/// 指定した要素を種類定義から削除します。
	/// </summary>
	public void Remove(ICodeElement element)
	{
		// Only the code list changes; Procedures, PropertyProcedures and the variable lists keep
		// any entries the element stands for.
		codeList.Remove(element);
	}


	//その他//////////////////////////////////////////////
	public override bool TryGetField(string fieldName, out IPField field)
	{
		// Instance fields are searched first, then static variables, then the base type, so a name
		// declared here hides one in a base type.
		if (!fieldVariables.TryGetVariable(fieldName, out PVariable variable) && !StaticVariables.TryGetVariable(fieldName, out variable))
		{
			if (inheritType != null)
			{
				return inheritType.TryGetField(fieldName, out field);
			}
			else
			{
				field = null;
				return false;
			}
		}
		else
		{
			field = variable as フィールド変数定義;
			return true;
		}
	}

	/// <summary>
	/// Searches top-level code elements only, in source order; elements nested inside procedures
	/// are not visited.
	/// </summary>
	public T[] GetICodeElement<T>() where T : ICodeElement
	{
		var result = new List<T>();
		foreach (ICodeElement code in codeList)
		{
			if (code is T model)
			{
				result.Add(model);
			}
		}
		return result.ToArray();
	}

	public Procedure[] GetProcedures()
	{
		// Method is used as the request for all procedures in the overload below.
		return GetProcedures(Procedure.ProcedureKinds.Method);
	}
	/// <summary>
	/// 指定した手順の一覧を取得します。
	/// </summary>
	public Procedure[] GetProcedures(Procedure.ProcedureKinds kind)
	{
		List<Procedure> list = new List<Procedure>();
		// Passing Method returns every Procedure in the code, not just methods; any other kind
		// filters by Kind. Getter or Setter also takes that accessor from each PropertyProcedure,
		// which Method does not.
		bool all = kind == Procedure.ProcedureKinds.Method;
		foreach (ICodeElement item in codeList)
		{
			if (item is Procedure)
			{
				var procedure = item as Procedure;

				if (all || procedure.Kind == kind)
				{
					list.Add(procedure);
				}
			}
			else if (item is PropertyProcedure)
			{
				var property = item as PropertyProcedure;
				if (kind == Procedure.ProcedureKinds.Getter)
				{
					list.Add(property.Getter);
				}
				else if (kind == Procedure.ProcedureKinds.Setter)
				{
					list.Add(property.Setter);
				}
			}
		}
		// An empty result is a new zero-length array, never null.
		if (list.Count == 0)
		{
			return new Procedure[0];
		}
		else
		{
			return list.ToArray();
		}
	}

	public Procedure[] GetProcedures(string name)
	{
		// Name lookup in the Procedures index; on a miss, the result is whatever TryGetValue
		// leaves in the out value.
		Procedures.TryGetValue(name, out Procedure[] result);
		return result;
	}

	#endregion

	/// <summary>
	/// Matches by reading through JapaneseTextHelper.SameReading rather than exact spelling. The
	/// first top-level 変数宣言句 that matches is returned, or null.
	/// </summary>
	internal ICodeElement FindVariableDeclaration(string varName)
	{
		ICodeElement found = null;
		foreach (ICodeElement item in codeList)
		{
			if (item is 変数宣言句)
			{
				var decl = item as 変数宣言句;
				if (JapaneseTextHelper.SameReading(varName, decl.Variable.Name))
				{
					found = decl;
					break;
				}
			}
		}
		return found;
	}

	protected override void ListAllMemberInfo(List<IPMemberInfo> memberInfo, Dictionary<string, string> nameTable)
	{
		// The base list is filled first. nameTable works as the set of names already taken, so a
		// static variable is added only when no earlier member used its name.
		base.ListAllMemberInfo(memberInfo, nameTable);
		if (StaticVariables != null)
		{
			foreach (PVariable field in StaticVariables)
			{
				if (nameTable.ContainsKey(field.Name) == false)
				{
					memberInfo.Add(field as フィールド変数定義);
					nameTable.Add(field.Name, null);
				}
			}
		}
	}

	internal List<IPhrase> GetExtraPhrases()
	{
		// Null until AddPhrase has run once.
		return composeTypePhrases;
	}

	/// <summary>
	/// 種類をファイルの中で別の名前でも引けるようにします (ファイルの参照の種類の表に登録します)。
	/// </summary>
	internal void AddTypeAlias(string name, PType type)
	{
		LanderoFile.References.Registry[name] = type;
	}

	internal void AddPhrase(IPhrase complementPhrase)
	{
		if (composeTypePhrases == null)
		{
			composeTypePhrases = new List<IPhrase>();
		}
		composeTypePhrases.Add(complementPhrase);
	}

	public void SetInheritance(PType inheritType)
	{
		// Sets only inheritType; inheritTypePhrase, and with it 継承型名, keep their old value, unlike
		// with the 継承型 setter.
		this.inheritType = inheritType;
	}

	/// <summary>
	/// 実装する種類 (インターフェイス) の一覧を取得します。なければ null です。
	/// </summary>
	public PType[]? Implements
	{
		get { return implements; }
	}

	public void SetImplements(PType[] implements)
	{
		// An empty array is stored as null, so callers of Implements test for null rather than
		// length.
		if (implements.Length != 0)
		{
			this.implements = implements;
		}
		else
		{
			this.implements = null;
		}
	}

	internal フィールド変数定義 AddFieldVariable(string name, PType type)
	{
		// Registers the variable in FieldVariables only, as public and Writable, with no code
		// element; 変数を加える, by contrast, also writes declaration code.
		var newVariable = new フィールド変数定義(name, type, AccessModifiers.Public, FieldAccessTypes.Writable, this);
		FieldVariables.Add(newVariable);
		return newVariable;
	}
	/// <summary>
	/// 指定された種類の固定手順を作成します。
	/// </summary>
	public FixedProcedure CreateFixedProcedure(Procedure.ProcedureKinds fixedProcedureKind)
	{
		// The fixed procedure goes into Procedures only, not into the code list.
		FixedProcedure newProcedure = new FixedProcedure(this, fixedProcedureKind);
		Procedures.Add(newProcedure);
		return newProcedure;
	}

	/// <summary>
	/// 生成手順を取得します。
	/// </summary>
	public FixedProcedure? EntryCode
	{
		get
		{
			// Asks for the はじめ procedure with no parameters.
			return GetEntryCode(null);
		}
	}

	public FixedProcedure? GetEntryCode(PType[]? ptypes)
	{
		// Without argument types, the first はじめ with no parameters is returned. With argument
		// types, only はじめ procedures of the same arity are tried: a PerfectMatch returns at once,
		// and each plain Match replaces lastFound. For two arguments, overloads A (Match) then B
		// (PerfectMatch) give B, A alone gives A, and nothing suitable gives null.
		var hasParam = ptypes != null && ptypes.Length > 0;
		FixedProcedure? lastFound = null;
		foreach (Procedure p in Procedures)
		{
			if (p is FixedProcedure fixedProcedure)
			{
				if (fixedProcedure.Kind == Procedure.ProcedureKinds.はじめ)
				{
					if (!hasParam && fixedProcedure.Parameters.Length == 0)
					{
						lastFound = fixedProcedure;
						break;
					}
					else if (hasParam && fixedProcedure.Parameters.Length == ptypes.Length)//パラメータがある場合はそのパラメータに適した手順を返さなければならない
					{
						MatchCandidate result = p.MatchArgumentTypes(ptypes);
						if (result.State == a.MatchState.PerfectMatch)
						{
							return fixedProcedure;
						}
						else if (result.State == a.MatchState.Match)
						{
							lastFound = fixedProcedure;
						}
					}

				}
			}
		}
		return lastFound;
	}

	/// <summary>
	/// 終了手順を取得します。
	/// </summary>
	public FixedProcedure? FinallyCode
	{
		get
		{
			return Procedures.FindFixedProcedure(Procedure.ProcedureKinds.終わり);
		}
	}

	/// <summary>
	/// 既定手順を取得します。
	/// </summary>
	public FixedProcedure? DefaultProcedure
	{
		get { return Procedures.FindFixedProcedure(Procedure.ProcedureKinds.既定); }
	}

	[設定項目("管理型")]
	public override Type ManagedType
	{
		// Instances are handled as ILanderoValue at runtime, whatever the script type.
		get { return WKTypes.ILanderoValue; }
	}

	/// <summary>
	/// 継承型を取得または設定します。
	/// </summary>
	public IPhrase InheritTypePhrase
	{
		get
		{
			return inheritTypePhrase;
		}
		set
		{
			inheritTypePhrase = value;
			// A phrase that is not a 種類字句 is stored but leaves inheritType as it was.
			if (inheritTypePhrase is 種類字句)
			{
				inheritType = (inheritTypePhrase as 種類字句).LanderoType;
			}
		}
	}

	public IPhrase? CorrespondTypePhrase
	{
		get
		{
			// The corresponding type shares the inherit phrase; it reads as null until the setter
			// below has been used.
			if (correspondTypeFlag)
			{
				return InheritTypePhrase;
			}
			else
			{
				return null;
			}
		}
		set
		{
			// Setting also goes through InheritTypePhrase, so it changes inheritType as well.
			InheritTypePhrase = value;
			correspondTypeFlag = true;
		}
	}

	public ImplementTypes ImplementType
	{
		get
		{
			return implementType;
		}
		set
		{
			implementType = value;
		}
	}

	public ブロック終了文 BlockEnd
	{
		get { return blockEndStatement; }
		set
		{
			blockEndStatement = value;
		}
	}

	public VariableList FieldVariables
	{
		get { return fieldVariables; }
	}


	/// <summary>
	/// スクリプトの外部で使用可能なフィールド一覧を取得します。
	/// </summary>
	public override IPFieldList Fields
	{
		get
		{
			// Built on first use, then refilled whenever its count differs from FieldVariables.
			if (fieldList == null)
			{
				fieldList = new PFieldList();
			}
			if (fieldList.Count != FieldVariables.Count)
			{
				fieldList.Clear();
				foreach (PVariable variable in FieldVariables)
				{
					var @field = variable as フィールド変数定義;
					fieldList.Add(@field);
				}
			}
			return fieldList;
		}
	}

	/// <summary>
	/// 定義されているすべてのイベントを取得します。
	/// </summary>
	public override List<IPEvent> Events
	{
		// A copy is returned, so callers cannot change eventList through it.
		get { return new List<IPEvent>(eventList); }
	}



	/// <summary>
	/// 定義されているメソッド一覧を取得します。
	/// </summary>
	public override 手順定義Collection Methods
	{
		get
		{
			// Keeps Method and EventHandle procedures only; getters, setters and fixed procedures
			// are left out.
			if (methodList == null || methodListCount != Procedures.Count)
			{
				methodList = new 手順定義Collection();
				foreach (Procedure proc in Procedures)
				{
					if ((proc.Kind == Procedure.ProcedureKinds.Method || proc.Kind == Procedure.ProcedureKinds.EventHandle))
					{
						methodList.Add(proc);
					}
				}
				methodListCount = Procedures.Count;
			}
			return methodList;
		}
	}

	/// <summary>
	/// 定義されているプロパティ一覧を取得します。
	/// </summary>
	public override 設定項目Collection Properties
	{
		get
		{
			// Getter and Setter procedures are grouped by VerbName into one property: a getter and
			// a setter both named 色 give a single entry with both set. PropertyProcedures come
			// after and are skipped when the name is already present, so the separate procedures
			// take precedence.
			if (propList == null || propertyListCount != Procedures.Count + PropertyProcedures.Count)
			{
				propList = new 設定項目Collection();
				foreach (Procedure proc in Procedures)
				{
					Procedure.ProcedureKinds kind = proc.Kind;
					if (kind == Procedure.ProcedureKinds.Getter || kind == Procedure.ProcedureKinds.Setter)
					{
						var name = proc.VerbName;
						a.PPropertyInfoProcedure p;
						if (propList.ContainsKey(name))
						{
							p = propList[name] as a.PPropertyInfoProcedure;
						}
						else
						{
							p = new a.PPropertyInfoProcedure(name, this);
							propList.Add(p);
						}
						if (proc.Kind == Procedure.ProcedureKinds.Getter)
						{
							p.GetterProcedure = proc;
						}
						else
						{
							p.SetterProcedure = proc;
						}
					}
				}

				foreach (PropertyProcedure proc in PropertyProcedures)
				{
					var prop = new a.PPropertyInfoProcedure(proc.Name, this);
					prop.SetterProcedure = proc.Setter;
					prop.GetterProcedure = proc.Getter;
					if (propList.ContainsKey(proc.Name) == false)
					{
						propList.Add(prop);
					}
				}
				propertyListCount = Procedures.Count + PropertyProcedures.Count;
			}

			return propList;
		}
	}

	public override IPNamespace Namespace
	{
		get { return LanderoFile; }
	}

	public CodeRange? HeadRange
	{
		get
		{
			return range;
		}
		set
		{
			range = value;
		}
	}

	#region 編集
	public Procedure CreateProcedure(string name)
	{
		// Appended at the end, registered in Procedures and wrapped in a CodeElementBlock with the
		// standard indent string.
		Procedure newBlock = CreateNewProcedure(name);
		Add(newBlock, StringTable.GetString328());
		return newBlock;
	}
	public Procedure CreateProcedure(string name, int index)
	{
		Procedure newBlock = CreateNewProcedure(name);
		// Inserting the newline at the same index after the procedure puts it in front of the
		// procedure. This overload does not register the procedure in Procedures.
		codeList.Insert(index, newBlock);
		codeList.Insert(index, ModelBuilder.NewLine());
		return newBlock;
	}
	public void Add(Procedure procedure, string indent)
	{
		Procedures.Add(procedure);
		// Procedures always receives the procedure, and the code list receives it only when not
		// already present. A null indent adds it unwrapped.
		if (codeList.Find(procedure) == false)
		{
			if (indent != null)
			{
				codeList.Add(new CodeElementBlock(indent, procedure));
			}
			else
			{
				codeList.Add(procedure);
			}
		}
	}
	private Procedure CreateNewProcedure(string name)
	{
		// New procedures start with two empty lines and a 手順 block end.
		Procedure newProcedure = new Procedure(this, name);
		StatementCollection statements = newProcedure.Statements;
		statements.AddLine();
		statements.AddLine();
		statements.BlockEnd = ModelBuilder.BlockEnd(BlockTypes.手順, newProcedure);
		return newProcedure;
	}

	/// <summary>
	/// 設定項目を作成します。
	/// </summary>
	public PropertyProcedure CreateProperty(string name, int index)
	{
		var newBlock = new PropertyProcedure(this, new 名前句(name, CodeRange.Empty));
		// Index -1 appends a newline and then the property; any other index inserts both at index,
		// with the newline ending up first. Either way, one more newline is appended at the very
		// end of the code list.
		if (index == -1)//AddProperty
		{
			codeList.Add(ModelBuilder.NewLine());
			codeList.Add(newBlock);
		}
		else//InsertProperty
		{
			codeList.Insert(index, newBlock);
			codeList.Insert(index, ModelBuilder.NewLine());
		}
		codeList.Add(ModelBuilder.NewLine());
		// Registered in PropertyProcedures so Properties picks it up, and given a 手順 block end.
		PropertyProcedures.Add(newBlock);
		newBlock.BlockEnd = ModelBuilder.BlockEnd(BlockTypes.手順, newBlock);
		return newBlock;
	}


	/// <summary>
	/// このナラティブのコードで使用しているコード範囲の情報を取得します。
	/// </summary>
	public CodeRange Range
	{
		get
		{
			// Computed from the code list on every read.
			return codeList.GetRange();
		}
	}
	public int TextLength
	{
		get { return Range.Length; }
	}

	/// <summary>
	/// 指定したコード上の行番号を、シナリオ上の行番号にして取得する
	/// </summary>
	public virtual int GetLineNo(int localLineNo)
	{
		return localLineNo + (Range.Start.LineNo + 1);
	}

	public ICodeElement GetElementFromPosition(IPositionComparer position)
	{
		// The name phrase is hit-tested before the code list, so a position on the name returns
		// the phrase.
		if (namePhrase != null && position.HitTest(namePhrase))
		{
			return namePhrase;
		}
		return codeList.GetElementAt(position);
	}

	public IStatement GetStatementFromPosition(IPositionComparer position)
	{
		return codeList.GetStatementAt(position);
	}

	#endregion

	#region 選択支援リスト
	public string DisplayText
	{
		get
		{
			return Name;
		}
	}

	public PhraseTypes PhraseType
	{
		get
		{
			return PhraseTypes.種類定義;
		}
	}
	#endregion

	/// <summary>
	/// 変数を取得します。
	/// </summary>
	public new bool TryGetVariable(string name, out PVariable variable)
	{
		// Goes through TryGetField, so base-type fields are found too; a field that is not a
		// PVariable gives false.
		if (TryGetField(name, out IPField field))
		{
			variable = field as PVariable;
			return variable != null;
		}
		else
		{
			variable = null;
			return false;
		}
	}

	/// <summary>
	/// 変数を削除します。
	/// </summary>
	public void RemoveVariable(PVariable variable)
	{
		// A variable is removed from the instance list if present, otherwise from the static list;
		// no code element is removed.
		if (fieldVariables.Contains(variable))
		{
			fieldVariables.Remove(variable);
		}
		else if (StaticVariables.Contains(variable))
		{
			StaticVariables.Remove(variable);
		}
	}


	/// <summary>
	/// 手順の呼び出し式を実行します。
	/// </summary>
	internal override ILanderoValue CallProcedure(ILanderoValue spaceObject, ProcedureInvocation verb)
	{
		// The called procedure is replaced by the override for the receiver's runtime type before
		// applicability is checked.
		手順定義 pro = verb.GetCurrentProcedure();

		pro.DeclaringType.TryGetOverridingMethod(spaceObject.LanderoType, pro, out pro);
		ScriptScope scope = verb.Scope;
		if (pro.IsApplicable((IProcedurePrototype)verb.GetExpression(), false, (IVariableStore)scope))
		{
			// Script procedures run here with the object's scope and the caller's scope; other
			// procedures are passed to the base object's type.
			var minfo = pro as Procedure;
			var space = spaceObject as PObjectConstruct;
			if (minfo != null)
			{
				if (!scope.CheckAccess(minfo))
				{
					// A failed access check yields null, as does a procedure that does not apply
					// to the call.
					return null;
				}
				ProcedureInvoker lv = new ProcedureInvoker(minfo, space.GetScope(), scope);
				lv.CurrentStatement = verb.GetExpression();

				var paramList = verb.BuildArguments(minfo);
				// The engine state is checked after the arguments are built and before execution.
				// A stopped engine, or an argument's error a 例外監視 caught, yields null.
				if (lv.EngineStatus() == EngineState.Stop || scope.GetErrorHandler() == MemberKind.Finish)
				{
					return null;
				}
				ILanderoValue result = lv.Execute(paramList);
				// A negative verb form negates the result through PConverter.
				if (verb.動詞字句.IsNegative)
				{
					result = PConverter.Negate(result);
				}

				return result;

			}
			else if (space != null && space.Inheritance != null)
			{
				return space.Inheritance.LanderoType.CallProcedure(space.Inheritance, verb);
			}
		}
		return null;
	}

	/// <summary>
	/// 手順を呼び出します。
	/// </summary>
	internal override ILanderoValue CallMethod(ILanderoValue spaceobj, 手順定義 pro, IScope callScope, params ILanderoValue[] parameters)
	{
		PObjectConstruct obj = spaceobj as PObjectConstruct;
		// Resolves the override for the runtime type first, as CallProcedure does.
		pro.DeclaringType.TryGetOverridingMethod(spaceobj.LanderoType, pro, out pro);
		if (pro is Procedure)
		{
			var scope = callScope as ScriptScope;
			var minfo = pro as Procedure;
			if (!scope.CheckAccess(minfo))
			{
				return null;
			}
			var lv = new ProcedureInvoker(minfo, obj.GetScope(), scope);
			var formals = minfo.Complements;
			// Arguments are placed by index into an array sized by the formals, and positions
			// whose formal is an ISelfComplement stay null. With formals [X, self, Y] and
			// parameters [p0, p1, p2], actuals is [p0, null, p2].
			var actuals = new ILanderoValue[formals.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				if (formals[i] is ISelfComplement == false)
				{
					actuals[i] = parameters[i];
				}
			}
			return lv.Execute(actuals);
		}
		else
		{
			// Procedures that are not script procedures go to the base object; with no base, the
			// result is null.
			if (obj.Inheritance != null)
			{
				return obj.Inheritance.LanderoType.CallMethod(obj.Inheritance, pro, callScope, parameters);
			}
		}
		return null;
	}

	internal override ILanderoValue GetPropertyValue(ILanderoValue space, IPPropertyInfo pro, IScope scope)
	{
		var p = pro as PPropertyInfoProcedure;
		// Property infos that are not procedure-backed are read through the base object.
		if (p == null)
		{
			var inherit = ((PObjectConstruct)space).Inheritance;
			return inherit.LanderoType.GetPropertyValue(inherit, pro, scope);
		}
		return p.GetValue(space as PObjectConstruct, scope as ScriptScope);
	}

	internal override void SetPropertyValue(ILanderoValue spaceObj, IPPropertyInfo field, ILanderoValue value, IScope callerScope)
	{
		var p = field as PPropertyInfoProcedure;
		// Property infos that are not procedure-backed are written through the base object.
		if (p == null)
		{
			var inherit = ((PObjectConstruct)spaceObj).Inheritance;
			inherit.LanderoType.SetPropertyValue(inherit, field, value, callerScope);
			return;
		}
		p.SetValue(spaceObj as PObjectConstruct, value, callerScope as ScriptScope);
	}



	public override ILanderoValue GetFieldValue(ILanderoValue receiver, IPField field)
	{
		PObjectConstruct obj = receiver as PObjectConstruct;
		if (field is フィールド変数定義)
		{
			ILanderoValue result;
			// Reads from this instance's scope first; a field of this type never set reads as 無.
			// Other fields absent there go to the base type, and ArgumentException is thrown when there is no base.
			if (((ScriptScope)obj.GetScope()).ReadVariable(field as フィールド変数定義, out result) || field.DeclaringType == this)
			{
				return result;
			}
		}
		// Reached for fields that are not フィールド変数定義 and for base-type fields not held in this
		// scope.
		var inherit = obj.Inheritance;
		if (inherit != null)
		{
			return inherit.LanderoType.GetFieldValue(inherit, field);
		}
		throw new ArgumentException(StringTable.GetString343() + Name + StringTable.LoadString960() + field.Name + StringTable.LookupString1161());
	}

	public override void SetFieldValue(ILanderoValue receiver, IPField field, ILanderoValue value)
	{
		PObjectConstruct obj = receiver as PObjectConstruct;
		// A structure's value (日時形式) goes in as a copy, as BindPhraseValue stores one, so that 「甲の借りた日を予約日とする」
		// then 「借りた日へ10日足す」 in 甲 leaves 予約日.
		if (value is ValueType) value = (ILanderoValue)System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value);
		// Only fields declared here are written to this instance's scope. Others go up the chain,
		// and an exception is thrown when there is no base object.
		if (field.DeclaringType == this)
		{
			フィールド変数定義 fieldVariable = field as フィールド変数定義;
			obj.GetScope().AssignVariable(fieldVariable, value);
		}
		else
		{
			var iObj = obj.Inheritance;
			if (iObj != null)
			{
				iObj.LanderoType.SetFieldValue(iObj, field, value);
			}
			else
			{
				throw new ArgumentException(StringTable.GetString343() + Name + StringTable.LoadString960() + field.Name + StringTable.LookupString1161());
			}
		}
	}
	/// <summary>
	/// この構造に「手順名」というメソッドを加えます。
	/// </summary>
	[自分へ][手順名("手順を", "加える")]
	public Procedure 手順を加える([というAttribute] string 名前)
	{
		var procedure = CreateProcedure(名前);
		// The indent is set on the procedure itself as well as on the wrapping block.
		procedure.Indent = StringTable.GetString328();
		return procedure;
	}
	/// <summary>
	/// この構造に「手順名」というメソッドを加えます。
	/// </summary>
	[自分へ][手順名("メソッドを", "加える")]
	public 手順定義 メソッドを加える([というAttribute] string 名前)
	{
		// Same as 手順を加える, under the メソッド name.
		return 手順を加える(名前);
	}


	/// <summary>
	/// この構造に「名前」という変数を加えます。
	/// </summary>
	[自分へ][手順名("変数を", "加える")]
	public フィールド変数定義 変数を加える([というAttribute] string 名前)
	{
		// The new variable has no type and is ReadAndWrite. It is registered in FieldVariables and
		// followed in the code by a 加算演算子(0), its DeclareFieldStatement and a newline.
		var newVariable = new フィールド変数定義(名前, null, AccessModifiers.Public, FieldAccessTypes.ReadAndWrite, this);

		FieldVariables.Add(newVariable);
		CodeList.Add(new 加算演算子(0));
		CodeList.Add(new DeclareFieldStatement(newVariable, null, new IPhrase[] { new 変数字句(newVariable) }, false));
		CodeList.Add(改行字句.Create(Environment.NewLine));
		return newVariable;
	}
	/// <summary>
	/// 注釈を取得する
	/// </summary>
	[自分から][手順名("注釈を", "取得")]
	public string[] 注釈を取得する([助詞("について")] PVariable 変数)
	{
		return GetFieldAnnotationNames(変数);
	}
	/// <summary>
	/// 変数を取得する
	/// </summary>
	[自分から][手順名("変数一覧を", "取得")]
	public フィールド変数定義[] 変数一覧を取得()
	{
		// Snapshot of Fields, so later field changes do not affect the returned array.
		var list = new List<フィールド変数定義>();

		foreach (フィールド変数定義 item in Fields)
		{
			list.Add(item);
		}
		return list.ToArray();
	}

	/// <summary>
	/// 定義を取得する
	/// </summary>
	[自分から][手順名("変数定義を", "取得")]
	public フィールド変数定義? 変数定義を取得([というAttribute] string 名前)
	{
		// Exact name comparison: first match, or null when absent; unlike FindVariableDeclaration,
		// readings are not compared.
		foreach (フィールド変数定義 item in Fields)
		{
			if (item.Name == 名前)
			{
				return item;
			}
		}
		return null;
	}

	#region 設定項目
	//設定項目///////////////////////////////////////////////
	[設定項目("手順一覧", "メソッド一覧")]
	public 手順定義[] 手順一覧
	{
		get
		{
			// GetProcedures() returns every procedure in the code, not only methods.
			手順定義[] methods = GetProcedures();
			return methods;
		}
	}

	[設定項目]
	public IEnumerable<PVariable> 変数一覧
	{
		get
		{
			// Returns the live variable list, not a copy.
			return FieldVariables;
		}
	}

	/// <summary>
	/// 生成手順です。
	/// </summary>
	[設定項目]
	public Procedure? 生成手順
	{
		get
		{
			// The parameterless はじめ procedure, or null.
			return EntryCode;
		}
	}

	/// <summary>
	/// 注釈の一覧です。
	/// </summary>
	[設定項目]
	public アノテーション文[] 注釈一覧
	{
		// Reading this creates the annotation list if needed.
		get { return AnnotationList.ToArray(); }
	}

	[設定項目]
	public string 継承型名
	{
		get
		{
			// A fixed string stands for no inheritance when there is no inherit phrase.
			if (inheritTypePhrase == null)
			{
				return StringTable.GetString77();
			}
			else
			{
				return inheritTypePhrase.ActualText;
			}
		}
	}

	/// <summary>
	/// 基本となる型を取得または設定します。
	/// </summary>
	[設定項目]
	public a.PType? 継承型
	{
		get
		{
			return inheritType;
		}
		set
		{
			// A new name phrase is built from the type, so 継承型名 follows the change.
			InheritTypePhrase = new 種類字句(value.Name, value);
			inheritType = value;
		}
	}


	#endregion


	/// <summary>
	/// このスクリプト型が期待値に適合するかを判定します。
	/// </summary>
	internal override a.MatchState MatchProcedure(IProcedurePrototype prototype, List<手順定義> result, bool argCheck)
	{
		// Abstract types never match, and a receiver type that does not inherit from this one
		// rules the type out.
		if (IsAbstract) return a.MatchState.Mismatch;
		if (prototype.ReceiverType != null && !prototype.ReceiverType.IsInherit(this))
		{
			return a.MatchState.Mismatch;
		}
		MatchCandidate p = default(MatchCandidate);
		p.State = a.MatchState.None;

		foreach (手順定義 over in prototype.PVerb.Overloads)
		{
			var proce = over as Procedure;
			// Candidates are plug-in procedures (anything not a Procedure) and script methods or
			// event handlers; script getters, setters and fixed procedures are skipped.
			if (proce == null || (proce.Kind == Procedure.ProcedureKinds.Method) || (proce.Kind == Procedure.ProcedureKinds.EventHandle))
			{
				// A plug-in's procedure on an untyped receiver written before ： is the file's to choose, not this type's (シート's
				// 計算 was bound for 「品：小計を計算したもの」 on a loop's element in かご's procedure, over 品's own).
				if (!over.IsAbstract && !(proce == null && prototype is レシーバ呼出句 && prototype.ReceiverType == null))
				{
					// A plug-in procedure of a base type (ウィンドウ's [自分へ] 作る) takes this object for
					// its own receiver when the call leaves it out, as inside the 種類's procedures.
					MatchCandidate p1 = proce == null && over.DeclaringType.IsAssignable(this) ? over.MatchAsReceiver(prototype, this, over.DeclaringType) : over.MatchLenient(prototype, this);
					if (p1.IsMatched())
					{
						// An equally good candidate is added alongside the others, so ties can
						// leave several overloads. A better one replaces the whole list and
						// becomes the new bar.
						// The first match of this type is taken as it is (p is still unset: None
						// ranks below everything in CompareWith), as OverloadCollection.Matches does.
						var r = p.State == a.MatchState.None ? 1 : p1.CompareWith(p);
						if (r == 0)
						{
							result.Add(over);
						}
						else if (r > 0)
						{
							result.Clear();
							result.Add(over);
							p = p1;
						}
					}

				}
			}
		}
		// The base type is searched only when no perfect match was found here. It adds its
		// candidates to the same result list with argCheck false, and a perfect match there
		// upgrades the state.
		if (p.State != a.MatchState.PerfectMatch && inheritType != null && inheritType.MatchProcedure(prototype, result, false) == a.MatchState.PerfectMatch)
		{
			p.State = a.MatchState.PerfectMatch;
		}
		// With no candidate from this type or its base, the answer is Mismatch.
		if (result.Count == 0)
		{
			p.State = a.MatchState.Mismatch;
		}

		return p.State;
	}

	public override string ToString()
	{
		// Formats the name with the start line of the code range.
		return string.Format(StringTable.GetString324(), name, Range.Start.LineNo);
	}

	public bool Treat<T>(ICodeModelWalker<T> walker, T element) where T : class
	{
		// The walker runs over the name phrase and then every top-level element without stopping
		// early; the result is true if any element matched.
		bool matchedSomething = false;
		if (namePhrase != null && walker.Walk(namePhrase, element))
		{
			matchedSomething = true;
		}

		for (int i = 0; i < codeList.Count; i++)
		{
			ICodeElement item = codeList[i];
			// Kinds are tested in this order, so a Procedure is always recursed into even if it
			// also fits a later kind. An ITreatElement is recursed only after walker.Visit
			// approves it.
			if (item is Procedure)
			{
				if ((item as Procedure).Treat<T>(walker, element))
				{
					matchedSomething = true;
				}
			}
			else if (item is IRefactorableElement)
			{
				if (walker.Walk(item as IRefactorableElement, element))
				{
					matchedSomething = true;
				}
			}
			else if (item is IPhraseContainer)
			{
				if (walker.Walk((item as IPhraseContainer).Phrases, element))
				{
					matchedSomething = true;
				}
			}
			else if (item is ITreatElement && walker.Visit(item as ITreatElement, element))
			{
				if ((item as ITreatElement).Treat<T>(walker, element))
				{
					matchedSomething = true;
				}
			}
		}
		return matchedSomething;
	}

	public override bool IsStatic
	{
		get { return true; }
	}

	public override bool CanInstancing
	{
		get { return implementType == ImplementTypes.実装 || implementType == ImplementTypes.構造体; }
	}

	public override bool IsChildCreatable
	{
		get
		{
			// Without a base type, no child can be created; otherwise the base type decides.
			if (inheritType == null)
			{
				return false;
			}
			else
			{
				return inheritType.IsChildCreatable;

			}
		}
	}

	public override bool IsWarpperType
	{
		get { return false; }

	}


	public override bool IsAbstract
	{
		get { return implementType == ImplementTypes.実装なし || implementType == ImplementTypes.抽象的; }
	}

	public override bool IsInterface
	{
		get { return implementType == ImplementTypes.実装なし; }
	}

	public override bool IsStruct
	{
		get { return implementType == ImplementTypes.構造体; }
	}



	internal override bool IsSpecialInherited()
	{
		// Delegated to the base type; false without one.
		if (inheritType == null) return false;
		return inheritType.IsSpecialInherited();
	}

	internal override bool IsInheritedMarked()
	{
		// Delegated to the base type; false without one.
		if (inheritType == null) return false;
		return inheritType.IsInheritedMarked();
	}

	public override bool IsComplete
	{
		get { return true; }
	}

	public override bool HasIndexer
	{
		get { return false; }
	}

	public List<アノテーション文> AnnotationList
	{
		get
		{
			// Created on first access, after which the null checks elsewhere no longer apply.
			if (annotationList == null)
			{
				annotationList = new List<アノテーション文>();
			}
			return annotationList;
		}
	}

	public List<string> Annotations
	{
		get
		{
			// Returns names in list order without creating the list.
			List<string> result = new List<string>();
			if (annotationList != null)
			{
				foreach (アノテーション文 func in annotationList)
				{
					result.Add(func.名前);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// このシナリオの名前を取得または設定します。
	/// </summary>
	public override string Name
	{
		get
		{
			return name;
		}
		set
		{
			// The name is trimmed, and the name phrase is rebuilt without a code position.
			name = value.Trim();
			namePhrase = new 種類字句(name, this);
		}
	}
	/// <summary>
	/// この種類の名前を表す名前句を取得または設定します。
	/// </summary>
	public IPhrase NamePhrase
	{
		get
		{
			return namePhrase;
		}
		set
		{
			namePhrase = value;
			// The name comes from the phrase's text as it is, with no trimming.
			name = namePhrase.ActualText;
		}
	}
	public override string FullName
	{
		get
		{
			// The file name, a fixed separator from the string table, then the type name.
			return LanderoFile.Name + StringTable.GetString68() + name;
		}
	}

	public override string Yomigana
	{
		get
		{
			return yomigana;
		}
	}

	internal void SetYomigana(string npEnd)
	{
		// Stored as given; Yomigana returns it.
		yomigana = npEnd;
	}


	//インデント///////////////////////////////////////////
	public string Indent
	{
		get
		{
			// The indent is kept on the code list, not on this object.
			return codeList.Indent;
		}
		set
		{
			codeList.Indent = value;
		}
	}

	#region アクセス修飾子

	public AccessModifiers Modifier
	{
		get
		{
			return accessModifier;
		}
		set
		{
			accessModifier = value;
		}
	}

	#endregion

	public CodeElementCollection CodeList
	{
		get
		{
			return codeList;
		}
	}
}
