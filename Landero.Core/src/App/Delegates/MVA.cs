/*
 * Declares the shared contracts that the parser, code model, runtime values, host services and
 * debugger use: delegate signatures, enums and interfaces, with no state and no method bodies.
 * Every enum member has an explicit value, so reordering members does not renumber them. Two enums
 * give one value two names, so that value can appear under either name. Three interfaces are COM
 * imports, and their member order is part of the binary contract.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Delegates
{
    /// <summary>
    /// The global:: prefix makes lookup start at the root namespace, so the Converters namespace
    /// declared below is found even if a nearer name shadows it.
    /// </summary>
    internal delegate void StatementAction(Landero.Model.IStatement statement, global::Converters.ScriptScope scope);

    internal enum SpanKind
    {
        Plain = 0,
        Marked = 1,
    }

    /// <summary>
    /// This delegate has three type parameters while System.Converter has two. Generic arity keeps
    /// them apart, so with using System in scope, Converter&lt;A,B&gt; still means System's type
    /// and Converter&lt;R,A,B&gt; means this one.
    /// </summary>
    internal delegate TResult Converter<TResult, T1, T2>(T1 arg1, T2 arg2);

    internal delegate object ObjectFunc(object value);

    /// <summary>
    /// It has the same parameter shape as reflection's MethodInfo.Invoke(object, object[]): a
    /// target (which may be null for static calls) and a positional argument array.
    /// </summary>
    internal delegate object ObjectInvoker(object target, object[] args);

    /// <summary>
    /// The interface is bound by vtable slot, not by name, because it is declared
    /// InterfaceIsIUnknown. Inserting, removing or reordering a member shifts every later slot and
    /// makes calls land on the wrong native method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("CD193BC0-B4BC-11D2-9833-00C04FC31D2E")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INativeCacheEnum
    {
        /// <summary>
        /// Because of PreserveSig, each method returns the raw HRESULT as an int instead of having
        /// the runtime throw on failure. Callers must test that value themselves. For AddEntry,
        /// buffer is a raw native pointer and bufferSize is its length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int AddEntry(uint propertyId, nint buffer, uint bufferSize);
        /// <summary>
        /// bufferSize is passed by ref, so the callee can write a new value back into the caller's
        /// variable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int GetEntry(uint propertyId, nint buffer, ref uint bufferSize);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int Reset();
        /// <summary>
        /// The caller presizes an [Out] StringBuilder marshalled as LPWStr through its capacity,
        /// and the marshaler copies the native text back. The ref length lets the callee update the
        /// count it used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int GetDisplayName([System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] StringBuilder displayName, ref uint length, uint flags);
        /// <summary>
        /// The int return is the call's HRESULT, while the out parameter result is a separate value
        /// written by the callee, so both must be read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int InsertEntry(object first, object second, INativeEnumSink sink, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, long value, int index, uint flags, out int result);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int ReadEntryName(ref uint length, [System.Runtime.InteropServices.Out] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] StringBuilder name);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int GetCounts(out uint high, out uint low);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int RemoveEntry(INativeCacheEnum other, uint flags);
        /// <summary>
        /// The clone arrives as a new runtime-callable wrapper through the out parameter. It is
        /// meaningful only when the returned HRESULT signals success.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int Clone(out INativeCacheEnum clone);
    }

    /// <summary>
    /// This interface is also PreserveSig and ordered by vtable slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("21B8916C-F28E-11D2-A473-00C04F8EF448")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INativeEnumerator
    {
        /// <summary>
        /// Failure is returned rather than thrown, so the out references should only be used after
        /// the caller has checked the returned int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int NextEntry(out INativeEnumSink sink, out INativeCacheEnum entry, uint flags);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int ResetEnumerator();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        int CloneEnumerator(out INativeEnumerator clone);
    }

    internal enum MemberKind
    {
        Start = 0,
        Begin = 1,
        Middle = 2,
        Inner = 3,
        End = 4,
        Finish = 5,
        Extra = 6,
    }

    /// <summary>
    /// Each base kind has an even value and its Alt partner takes the next odd value. For example,
    /// Body = 2 pairs with BodyAlt = 3.
    /// </summary>
    internal enum ParamKind
    {
        Head = 0,
        HeadAlt = 1,
        Body = 2,
        BodyAlt = 3,
        Tail = 4,
        TailAlt = 5,
    }

    internal interface IReferredPhraseHolder
    {
        Landero.Model.IItReferedPhrase Phrase
        {
            get;
            set;
        }

        bool IsReferred();
    }

    /// <summary>
    /// FindToken takes a ParseContext parameterised by this same interface, so a context and its
    /// resolver type are tied together at compile time.
    /// </summary>
    internal interface IPhraseResolver
    {
        bool IsType(System.Type type);
        bool IsPhraseType(Landero.PhraseTypes phraseType);
        Landero.Model.Token FindToken(ParseContext<IPhraseResolver> context, string text);
    }

    /// <summary>
    /// The three aliases below share numbers with Marker, Literal and Block. Enum.ToString or
    /// GetName on, say, 7 may yield either Marker or DoubleQuote, and a switch cannot list both
    /// names as separate cases.
    /// </summary>
    internal enum NodeKind
    {
        Empty = 0,
        Unknown = 1,
        Literal = 2,
        Token = 3,
        Group = 4,
        Chain = 5,
        Block = 6,
        Marker = 7,
        Complete = 8,
        // The quote marks (“ ” ") are the bracket indexes 括弧字句.GetKind calls Marker.
        DoubleQuote = Marker,
        // The code brackets 『』: ParseBlockPhrase is entered on an opening Literal (as IsBlockOpen
        // and ParseExpression test it) and closes on this kind, so the two are one kind.
        Colon = Literal,
        // The declaration brackets 【】: ParseVariableDeclaration is entered on an opening Block
        // (種類 body) and closes on OpenBracket, so the two are one kind.
        OpenBracket = Block,
    }

    /// <summary>
    /// This follows the try pattern: the bool reports a match. The language requires every
    /// implementation to assign value before it returns, even when it returns false.
    /// </summary>
    internal delegate bool PhraseMatchHandler(Landero.Model.IPhrase phrase, out Landero.ILanderoValue value, bool strict, global::Converters.ScriptScope scope);

    /// <summary>
    /// Being a struct, default(ProcedureMatch) has Procedures set to null and Match set to its zero
    /// value, so readers must handle a null array.
    /// </summary>
    internal struct ProcedureMatch
    {
        internal Landero.TypeModel.MatchState Match;
        internal Landero.TypeModel.手順定義[] Procedures;
    }

    internal delegate void PairAction<T1, T2>(T1 first, T2 second);

    internal delegate void ObjectAction(object sender, object argument);

    internal delegate void ObjectArgsAction(object target, object[] args, object value);

    /// <summary>
    /// Unlike the other two COM interfaces, these members lack PreserveSig and return void. The
    /// runtime therefore turns a failing HRESULT into an exception instead of handing it back.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("7C23FF90-33AF-11D3-95DA-00A024A85B51")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface INativeEnumSink
    {
        void Attach(INativeCacheEnum entry);
        void Detach(out INativeCacheEnum entry);
        void SetRange([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, int kind, uint start, uint length);
        /// <summary>
        /// start is passed by ref and kind is out, so the callee writes them back, while name and
        /// length are inputs only.
        /// </summary>
        void GetRange([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, out int kind, ref uint start, uint length);
        void GetPosition(out int position, ref uint length);
    }

    /// <summary>
    /// The two Try methods follow the bool-plus-out pattern. MatchProcedure instead returns a
    /// MatchState and supplies the found procedure through its out parameter.
    /// </summary>
    internal interface IProcedureLookup
    {
        bool TryGetVerb(string name, out Landero.TypeModel.動詞語 verb);
        Landero.TypeModel.MatchState MatchProcedure(Landero.TypeModel.IProcedurePrototype prototype, out Landero.TypeModel.手順定義 procedure);
        bool TryGetProcedure(string name, out Landero.Model.Procedure procedure);

        Landero.Model.Construct DefaultConstruct();
    }

    internal interface IOperandMatcher
    {
        bool CanAccept(ParseCursor cursor, System.Type type);
        bool Accepts(ParseCursor cursor);
        bool CanAcceptAs(ParseCursor cursor, System.Type type);
        int IndexOfOperand(string text, int startIndex, System.Type type);
    }
}

namespace Converters
{
    /// <summary>
    /// This combines variable storage, procedure lookup and the referred-phrase holder into one
    /// context type. GetProcedure is a read-only property despite its method-like name.
    /// </summary>
    internal interface IProcedureContext : global::Rules.IVariableStore, global::App.Delegates.IProcedureLookup, global::App.Delegates.IReferredPhraseHolder
    {
        void ApplyPType(Landero.TypeModel.PType ptype);
        void ApplyScopeEnd(Landero.Parser.ScopeEnds scopeEnd);
        Landero.Model.PArgVariable GetArgument(string name);

        Landero.Model.Procedure GetProcedure
        {
            get;
        }
    }
}

namespace Landero
{
    /// <summary>
    /// Unlike the usual EventHandler shape, both the sender and the event argument are
    /// PObjectConstruct values rather than an EventArgs type.
    /// </summary>
    public delegate void ConstructEventHandler(Landero.RuntimeModel.PObjectConstruct sender, Landero.RuntimeModel.PObjectConstruct e);

    /// <summary>
    /// default(EngineState) is Running, because Running holds 0.
    /// </summary>
    public enum EngineState
    {
        Running = 0,
        Stop = 1,
        Pause = 2,
        ErrorOneSkip = 3,
        Snoop = 4,
    }

    public interface IAppEnvironment : IIreHostService
    {
        void DoEvents();

        void Exit();

        void Run(IreHost engine);

        void DisposeObject(System.IDisposable obj);

        /// <summary>
        /// The handler returns object, and InvokeUI hands that value back to the caller.
        /// </summary>
        object InvokeUI(object control, InvokeControlHandler action);

        /// <summary>
        /// These overloads are chosen at compile time. A value statically typed as System.Type
        /// picks the Type overload, while the same Type instance held in an object variable picks
        /// the object overload.
        /// </summary>
        bool IsControl(System.Type managedType);

        bool IsControl(object control);

        bool IsDisposed(ILanderoClass control);

        void SetName(object control, PVariableName 名前);

        bool IsUIThread(System.Type type);
    }

    public interface ICorrespondType
    {
        System.Type CorrespondType
        {
            get;
        }
    }

    /// <summary>
    /// Constructor arguments come as a positional object array. The type parameter names the type
    /// to construct.
    /// </summary>
    public interface ICreator : IIreServiceContainer
    {
        object CreateInstance(System.Type type, object[] args);
    }

    public interface IInspectable
    {
        Landero.Debugger.IInspectData GetInspectData();
    }

    public interface IMessageNotifier : IIreHostService
    {
        bool ShowError(string メッセージ);
    }

    public interface IMessagePrinter : IIreHostService
    {
        void Clear();

        bool Write(string メッセージ);

        bool WriteLine(string メッセージ);
    }

    public interface IPApplicationService : IIreHostService
    {
        string[] StartupArguments
        {
            get;
            set;
        }

        LanderoFile PrimaryLanderoFile
        {
            get;
        }
    }

    public interface IPApplicationTitleService : IIreHostService
    {
        string ProgramTitle
        {
            get;
            set;
        }
    }

    /// <summary>
    /// This compares against another value kind selected by an OperatorTypes member and returns a
    /// bool, not an ordering int.
    /// </summary>
    public interface IPComparable
    {
        bool Compare(Landero.RuntimeModel.IPValueType value, OperatorTypes compareType);
    }

    public interface IPConvertable
    {
        bool ToManagedValue(System.Type managedType, out object result);
    }

    public interface IPConverter
    {
        ILanderoValue CreatePValue(object value);

        bool CanConvert(System.Type fromType, System.Type toType);

        /// <summary>
        /// TryConvertTo and Cast follow the try pattern: they return false on failure and always
        /// assign their out parameter.
        /// </summary>
        bool TryConvertTo(ILanderoValue value, System.Type outputType, out object result);

        bool Cast(ILanderoValue value, Landero.TypeModel.PType ptype, out ILanderoValue result);

        System.Type[] OutputTypes
        {
            get;
        }

        object Default
        {
            get;
        }
    }

    public interface IPDesignerSite : IIreHostService
    {
        void NotifySetPropertyValue(Landero.RuntimeModel.IPObject pobject, Landero.TypeModel.PPropertyInfoPlugin propertyInfo, ILanderoValue value);

        object CreateComponent(System.Type type);
    }

    public interface IPStringConvertable : IPConvertable
    {
        string 内容
        {
            get;
        }
    }

    /// <summary>
    /// ToString(object) is a separate overload from the inherited Object.ToString(), so an
    /// implementing class carries both.
    /// </summary>
    public interface IPStringConverter : IPConverter
    {
        bool TryFromString(string value, System.Type outputType, out object result);

        string ToString(object value);
    }

    public interface ILanderoPrompt : IIreHostService
    {
        void ShowMessage(PromptInfo message);

        void ShowWarning(PromptInfo message);

        string Ask(PromptInfo message);

        bool Confirm(PromptInfo message);
    }

    public interface ILanderoValue : IPConvertable
    {
        Landero.TypeModel.PType LanderoType
        {
            get;
        }
    }

    public interface IRdrResource
    {
        void Add(string path);

        byte[] GetBytes(string key);

        string GetText(string key);

        object GetData(string 名前);

        void Clear();

        void Save(string key, string path);

        void SetCache(string 名前, object result);
    }

    public interface IRdrResourceService : IIreHostService
    {
        IRdrResource GetResourceFor(IScope scope);

        IRdrResource GetAppResource();
    }

    /// <summary>
    /// InvokeRequired and InvokeUIThread are a pair. The handler's return value is passed back to
    /// the caller as object.
    /// </summary>
    public interface IUIThreadInvoker : IIreHostService
    {
        bool InvokeRequired
        {
            get;
        }

        object InvokeUIThread(InvokeControlHandler action);
    }

    public delegate object InvokeControlHandler();

    /// <summary>
    /// default(NewLineMode) is None, so an unset field reads as None rather than any line-ending
    /// choice.
    /// </summary>
    public enum NewLineMode
    {
        None = 0,
        CrLf = 1,
        Cr = 2,
        Lf = 3,
    }

    /// <summary>
    /// The values run from 0 to 16 without gaps. None = 0 is what an unset field holds.
    /// </summary>
    public enum OperatorTypes
    {
        None = 0,
        Equal = 1,
        Not = 2,
        NotEqual = 3,
        LargerThan = 4,
        LargerEqual = 5,
        SmallerThan = 6,
        SmallEqual = 7,
        And = 8,
        Or = 9,
        Plus = 10,
        Minus = 11,
        Multiply = 12,
        Divide = 13,
        Remainder = 14,
        LeftShift = 15,
        RightShift = 16,
    }

    /// <summary>
    /// There are 43 members numbered 0 through 42 with no gaps. Adding a member in the middle with
    /// a reused number would make two names share one value.
    /// </summary>
    public enum ReservedVerbs
    {
        繰り返す = 0,
        それぞれ繰り返す = 1,
        作る = 2,
        貼る = 3,
        利用 = 4,
        参照 = 5,
        持つ = 6,
        追加 = 7,
        継承 = 8,
        発生 = 9,
        実装 = 10,
        返す = 11,
        抜ける = 12,
        抜け出す = 13,
        続ける = 14,
        出る = 15,
        宣言 = 16,
        分岐 = 17,
        変える = 18,
        代入 = 19,
        入れる = 20,
        対応 = 21,
        使う = 22,
        等しい = 23,
        大きい = 24,
        小さい = 25,
        満たす = 26,
        超える = 27,
        若い = 28,
        増やす = 29,
        減らす = 30,
        カウント = 31,
        足す = 32,
        引く = 33,
        終わり = 34,
        繰り返し終わり = 35,
        もし終わり = 36,
        監視終わり = 37,
        分岐終わり = 38,
        公開 = 39,
        とする = 40,
        未満 = 41,
        以下 = 42,
    }

    public delegate bool RunCodeHandler(ScriptEngine engine);

    /// <summary>
    /// default(SpecialMethods) is None, so an unset field reads as None.
    /// </summary>
    public enum SpecialMethods
    {
        None = 0,
        Assign = 1,
        Extract = 2,
        Subtraction = 3,
        Addition = 4,
        Inequality = 5,
        Increase = 6,
        Decrease = 7,
        Create = 8,
        Multiply = 9,
        Division = 10,
    }
}

namespace Landero.CoreLibrary
{
    [列挙体Attribute]
    public enum 取り出し方向
    {
        先頭 = 0,
        末尾 = 1,
    }

    /// <summary>
    /// An implementer must supply Compare(数値) here, Compare(IPPrimitive) from IPPrimitive,
    /// IPComparable's bool Compare and IComparable.CompareTo. Given an argument typed 数値, overload
    /// resolution picks Compare(数値) as the more specific candidate.
    /// </summary>
    [種類Attribute(DocUrl = "/primitive/number.htm")]
    public interface 数値 : ILanderoValue, IPConvertable, Landero.RuntimeModel.IPPrimitive, Landero.RuntimeModel.IPValueType, ILanderoClass, IPComparable, IPStringConvertable, System.IComparable, IPManagedValue
    {
        [除外Attribute]
        数値 Add(int step);

        [除外Attribute]
        数値 Calc(OperatorTypes oper, 数値 number);

        [除外Attribute]
        int Compare(数値 number);

        [除外Attribute]
        int ToInt();

        [除外Attribute]
        long ToLong();

        [除外Attribute]
        float ToFloat();

        [除外Attribute]
        double ToDouble();

        [除外Attribute]
        decimal ToDecimal();

        [除外Attribute]
        System.Type ManagedType
        {
            get;
        }
    }
}

namespace Landero.Debugger
{
    /// <summary>
    /// None = 0, so an unset BreakResult holds None, which is neither Continue nor Stop.
    /// </summary>
    public enum BreakResult
    {
        None = 0,
        Continue = 1,
        Stop = 2,
    }

    public enum DebugModes
    {
        None = 0,
        Step = 1,
        StepOut = 2,
        StepOver = 3,
    }

    /// <summary>
    /// Break receives the code range and returns a bool. Error returns a BreakResult so the
    /// debugger can choose how execution proceeds.
    /// </summary>
    public interface ILanderoDebugger
    {
        void Write(string message);

        void WriteLine(string message);

        bool Break(BreakRange codeRange);

        void SetScope(InspectorScope scope);

        void Finish();

        void UpdateStatus();

        BreakResult Error(string message, int errorNumber);
    }

    /// <summary>
    /// This adds an Error overload that takes a single info object. The inherited Error(string,
    /// int) remains, so an implementer provides both.
    /// </summary>
    public interface ILanderoDebuggerEx : ILanderoDebugger
    {
        BreakResult Error(ErrorDebuggerInfo info);
    }
}

namespace Landero.Model
{
    /// <summary>
    /// default(AccessModifiers) is None rather than any access level, so an unset Modifier reads as
    /// None.
    /// </summary>
    public enum AccessModifiers
    {
        None = 0,
        Public = 1,
        Private = 2,
        Internal = 3,
        Protected = 4,
    }

    /// <summary>
    /// ReadAndWrite holds 0, so an unset value means both reading and writing.
    /// </summary>
    public enum FieldAccessTypes
    {
        ReadAndWrite = 0,
        Readable = 1,
        Writable = 2,
    }

    public interface IAutoIndentCodeBuilder : ICodeBuilder
    {
        void IncreaseLevel();

        void DecreaseLevel();
    }

    /// <summary>
    /// StartBuild and FinishBuild bracket the Write calls. Write has an overload that also tags the
    /// text with a CodePartsType.
    /// </summary>
    public interface ICodeBuilder
    {
        void StartBuild();

        void FinishBuild();

        void Write(string text);

        void Write(string text, CodePartsType type);

        void WriteLine();
    }

    public interface ICodeBuilderNL : ICodeBuilder
    {
        string NewLineString
        {
            get;
            set;
        }
    }

    public interface ICodeElement
    {
        CodeRange Range { get; }
        int TextLength { get; }
        PhraseTypes PhraseType { get; }
    }

    public interface ICodeElementCollection
    {
        void Add(ICodeElement value);

        void AddRange(System.Collections.Generic.IEnumerable<ICodeElement> collection);

        string Indent
        {
            get;
            set;
        }
    }

    public interface ICodeElementContainer : ICodeElement
    {
        ICodeElement GetElementFromPosition(IPositionComparer position);
    }

    /// <summary>
    /// The constraint where T : class means T must be a reference type. An argument statically
    /// typed IRefactorableElement selects that overload over Walk(IPhrase), even though
    /// IRefactorableElement derives from IPhrase.
    /// </summary>
    public interface ICodeModelWalker<T> where T : class
    {
        bool Walk(Landero.Model.IPhrase phrase, T element);

        bool Walk(Landero.Model.IPhrase[] phrases, T element);

        bool Walk(IRefactorableElement refactorableElement, T element);

        bool Visit(ITreatElement treatElement, T element);
    }

    public interface ICompareOperator : IOperator, IToken, Landero.Model.IPhrase, IStatement, ICodeElement
    {
        OperatorTypes CompareType
        {
            get;
        }
    }

    public interface IComplementsExpression : Landero.TypeModel.IComplementOwner, Landero.Model.IExpressionPhrase, Landero.Model.IPhrase, IStatement, ICodeElement
    {
        bool ContainsFormal(string namePart);

        void Replace(Landero.Model.IPhrase oldPhrase, Landero.Model.IPhrase counterPhrase);

        Landero.Model.IPhrase[] Phrases
        {
            get;
        }
    }

    /// <summary>
    /// The interface exposes annotations in two forms: AnnotationList holds the statement objects
    /// and Annotations holds strings.
    /// </summary>
    public interface IDeclarationCode : IStatementContainer, ICodeElementContainer, ICodeElement, INamedElement
    {
        int GetLineNo(int localLineNo);

        AccessModifiers Modifier
        {
            get;
            set;
        }

        System.Collections.Generic.List<Landero.Model.Statement.アノテーション文> AnnotationList
        {
            get;
        }

        System.Collections.Generic.List<string> Annotations
        {
            get;
        }
    }

    public interface IDynamicCall
    {
        Landero.TypeModel.OverloadCollection Overloads
        {
            get;
        }
    }

    public interface IHintProvider : ICodeElement
    {
        string GetHintUrl();
    }

    public interface IIndentCodeBuilder : ICodeBuilder
    {
        string Indent
        {
            get;
            set;
        }
    }

    public interface IKeywordToken : IToken, Landero.Model.IPhrase, IStatement, ICodeElement
    {
        Keywords Keyword
        {
            get;
        }
    }

    public interface INamedElement
    {
        string Name
        {
            get;
            set;
        }
    }

    public interface IPTypeToken : IToken, Landero.Model.IPhrase, IStatement, ICodeElement, IPendingType
    {
        Landero.TypeModel.PType LanderoType
        {
            get;
        }
    }

    public interface IPendingType
    {
        void SetPendingType(Landero.TypeModel.PType ptype);
    }

    public interface IPhraseContainer : ICodeElementContainer, ICodeElement
    {
        Landero.Model.IPhrase[] Phrases
        {
            get;
        }
    }

    public interface IPhraseConvertible
    {
        void SetPhrase(Landero.Model.IPhrase phrase, IScope scope);
    }

    public interface IPositionComparer
    {
        int Compare(ICodeElement element);

        bool HitTest(ICodeElement element);

        bool Contains(CodeRange range);
    }

    /// <summary>
    /// Contains and TryGetPhrase are both keyed by a particle string. TryGetPhrase follows the try
    /// pattern with an out phrase.
    /// </summary>
    public interface IPrototypeSentence : IPrototypeExpression, Landero.TypeModel.IProcedurePrototype, Landero.TypeModel.IComplementOwner, Landero.TypeModel.IVerbTokenOwner, Landero.Model.IExpressionPhrase, Landero.Model.IPhrase, IStatement, ICodeElement, IComplementsExpression
    {
        Landero.Model.複文句 Former
        {
            get;
        }

        ProcedureCallExpression CallExpression
        {
            get;
            set;
        }

        bool Contains(string particle);

        bool TryGetPhrase(string particle, out Landero.Model.IPhrase phrase);
    }

    public interface IRefactorableElement : Landero.Model.IPhrase, IStatement, ICodeElement
    {
        bool Rename(string oldName, INamedElement namedElement);

        void Replace(Landero.Model.IPhrase oldPhrase, Landero.Model.IPhrase newPhrase);
    }

    public interface IStatement : ICodeElement
    {
        string Text
        {
            get;
        }
    }

    public interface IStatementContainer : ICodeElementContainer, ICodeElement
    {
        IStatement GetStatementFromPosition(IPositionComparer position);
    }

    public interface ITreatElement : ICodeElement
    {
        /// <summary>
        /// Treat&lt;T&gt; repeats where T : class because T is passed on to
        /// ICodeModelWalker&lt;T&gt;. Without that constraint the signature would not compile.
        /// </summary>
        bool Treat<T>(ICodeModelWalker<T> walker, T namedElement) where T : class;
    }

    /// <summary>
    /// ActualPhrase has only a getter here, so within this interface SetActualPhrase is its setter.
    /// </summary>
    public interface IUnknownToken : IToken, Landero.Model.IPhrase, IStatement, ICodeElement
    {
        void SetActualVariable(PVariable variable);

        void SetActualPhrase(Landero.Model.IPhrase phrase);

        Landero.Model.IPhrase ActualPhrase
        {
            get;
        }
    }

    public interface IVariableParameter : Landero.TypeModel.IComplement, ILanderoClass
    {
        PArgVariable Variable
        {
            get;
            set;
        }
    }

    public interface IVariableToken : IToken, Landero.Model.IPhrase, IStatement, ICodeElement, Landero.Model.IAssignablePhrase
    {
        PVariable Variable
        {
            get;
        }
    }

    /// <summary>
    /// default(TypingMode) is Dynamic, because Dynamic holds 0.
    /// </summary>
    public enum TypingMode
    {
        Dynamic = 0,
        Static = 1,
    }

    public enum VariableKind
    {
        Field = 0,
        Argument = 1,
        Local = 2,
        Inner = 3,
    }
}

namespace Landero.Model.Phrase
{
    public interface IConditionPhrase : IPhrase
    {
        IPhrase[] Formula
        {
            get;
        }
    }
}

namespace Landero.Model.Statement
{
    /// <summary>
    /// EntryCode is another name for 手順 (value 1). A switch cannot list both as separate cases, and
    /// ToString on 1 may show either name.
    /// </summary>
    public enum BlockTypes
    {
        種類 = 0,
        手順 = 1,
        設定項目 = 2,
        もし = 3,
        繰り返し = 4,
        分岐 = 5,
        名前空間 = 6,
        監視 = 7,
        対象限定 = 8,
        EntryCode = 手順,
    }
}

namespace Landero.Parser
{
    /// <summary>
    /// None = 0 is the default, which is what a fresh ScopeEnds field holds.
    /// </summary>
    public enum ScopeEnds
    {
        None = 0,
        ReturnedValue = 1,
        Breaked = 2,
        Continue = 3,
        EndBlockEntering = 4,
    }

    /// <summary>
    /// The handler receives the code, the message and a BreakPoint and returns a bool.
    /// </summary>
    public delegate bool ScriptErrorHandler(string code, string message, Landero.Debugger.BreakPoint breakPoint);
}

namespace Landero.RuntimeModel
{
    /// <summary>
    /// SelectPObject follows the try pattern with an out result. GetChild's recursive flag and
    /// scope are passed through to the implementation.
    /// </summary>
    public interface IPObject : ILanderoValue, IPConvertable, IPManagedValue
    {
        bool IsRemoved
        {
            get;
        }

        bool EqualReference(IPObject pobject);

        bool SelectPObject(Landero.TypeModel.PType searchType, out IPObject result);

        string GetDebugName();

        IPObject GetChild(Landero.Model.IPhrase phrase, bool recursive, IScope scope);
    }

    [非表示Attribute]
    [除外Attribute]
    public interface IPPrimitive : IPValueType, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable, ILanderoValue
    {
        int Compare(IPPrimitive value);

        Landero.CoreLibrary.数値 ToNumber();
    }

    [非表示Attribute]
    [種類Attribute("値型")]
    public interface IPValueType : ILanderoClass, IPComparable, IPStringConvertable, IPConvertable
    {
        Landero.TypeModel.PPrimitiveType PrimitiveType
        {
            get;
        }
    }
}

namespace Landero.TypeModel
{
    /// <summary>
    /// Match takes a prototype, a receiver type and a flag, and returns a MatchLevels value instead
    /// of a bool.
    /// </summary>
    public interface IComplementMatch : IComplement, ILanderoClass
    {
        MatchLevels Match(IProcedurePrototype prototype, PType receiverType, bool dontSayLazy);
    }

    /// <summary>
    /// The two Match overloads accept either a parsed ordinal phrase or a runtime ordinal value.
    /// </summary>
    public interface IOrdinalComplement
    {
        OrdinalParticle OrdinalParticle
        {
            get;
        }

        string ParameterName
        {
            get;
        }

        bool Match(Landero.Model.序数詞句 ordinalPhrase);

        bool Match(Landero.RuntimeModel.POrdinal ord);
    }

    public interface IPEvent : IPMemberInfo
    {
        System.Type EventHandlerType
        {
            get;
        }
    }

    public interface IPField : IPMemberInfo
    {
        PType ValueType
        {
            get;
        }
    }

    /// <summary>
    /// Count is declared directly, so callers can read the size without enumerating the list.
    /// </summary>
    public interface IPFieldList : System.Collections.Generic.IEnumerable<IPField>, System.Collections.IEnumerable
    {
        int Count
        {
            get;
        }
    }

    /// <summary>
    /// Parameters exposes reflection ParameterInfo entries for the indexer. GetIndexerValue and
    /// SetIndexerValue take the receiver and an object array of index values.
    /// </summary>
    [除外Attribute]
    public interface IPIndexerInfo : IPPropertyInfo, IPMemberInfo, ILanderoClass
    {
        System.Type PropertyType
        {
            get;
        }

        System.Reflection.ParameterInfo[] Parameters
        {
            get;
        }

        object GetIndexerValue(Landero.ILanderoValue receiver, object[] indexer);

        void SetIndexerValue(Landero.ILanderoValue receiver, object[] indexer, object value);
    }
}
