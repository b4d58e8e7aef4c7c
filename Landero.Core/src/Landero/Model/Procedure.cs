/*
 * Holds the declaration of one script-defined procedure: its owning construct, verb name, kind,
 * return settings, header parameters, annotations, access modifier, body statements and local
 * variables. Setters such as SetComplements, SetReturnRequest and SetReturnValueType fill it, and
 * the 手順定義 overrides then answer lookups from those fields. SetComplements and GetSpecialVariable
 * both add variables to LocalVariables, so parameters, special variables and locals declared in
 * the body share one list. Range, TextLength and the position searches are derived from
 * HeaderRange and the statement collection on each call rather than stored.
 */
using System.Collections.Generic;
using Landero.Model.Statement;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// スクリプトで定義された手順を表します。
    /// </summary>
    public class Procedure : 手順定義, IDeclarationCode, ITreatElement
    {
        /// <summary>
        /// 手順の種類です。英語名と日本語名は同じ値を持ちます。
        /// </summary>
        public enum ProcedureKinds
        {
            /// <summary>
            /// Each alias shares the value of the member it names: Procedure, Sub and Method are
            /// all 0, and Function and 関数 are 1. Enum.ToString on a shared value may print any of
            /// its names, and a switch cannot list two aliases of one value as separate cases.
            /// </summary>
            Method,
            Procedure = Method,
            Sub = Method,
            Function,
            関数 = Function,
            ReceiverFunction,
            Nominal,
            Getter,
            Get = Getter,
            Setter,
            Set = Setter,
            EventHandle,
            EventKind = EventHandle,
            Generator,
            はじめ,
            Constructor = はじめ,
            終わり,
            既定,
            /// <summary>
            /// The numbering runs Method 0 through Generator 7 and はじめ 8, so 終わり is 9 and 既定 is 10.
            /// EntryCode is declared last but equals はじめ, as Constructor does.
            /// </summary>
            EntryCode = はじめ,
        }

        /// <summary>
        /// 戻り値を求めるかどうかを表します。
        /// </summary>
        public enum ReturnRequestType
        {
            /// <summary>
            /// None is the default value, so a new procedure reports None until SetReturnRequest is
            /// called.
            /// </summary>
            None,
            Void,
            Required,
        }

        private readonly Construct construct;
        private string name;
        /// <summary>
        /// A new procedure is a Method until Kind is set.
        /// </summary>
        private ProcedureKinds kind = ProcedureKinds.Method;
        private ReturnRequestType returnRequest;
        private PType returnValueType;
        private TypingMode returnTypingMode;
        private bool isFixedSuffix;
        /// <summary>
        /// Both arrays start empty rather than null, so Complements and Parameters can be
        /// enumerated before SetComplements runs.
        /// </summary>
        private IComplement[] complements = new IComplement[0];
        private IUserParameter[] parameters = new IUserParameter[0];
        /// <summary>
        /// Created on the first read of AnnotationList; Annotations reads it without creating it.
        /// </summary>
        private List<アノテーション文> annotationList;
        /// <summary>
        /// Only settable through the explicit IDeclarationCode.Modifier, since the public Modifier
        /// override is read-only.
        /// </summary>
        private AccessModifiers modifier;
        private readonly StatementCollection statements = new StatementCollection();
        private readonly VariableList localVariables = new VariableList();
        /// <summary>
        /// Keyed by name; every entry is also added to localVariables.
        /// </summary>
        private readonly Dictionary<string, PArgVariable> specialVariables = new Dictionary<string, PArgVariable>();

        public Procedure(Construct construct, string name)
        {
            this.construct = construct;
            this.name = name;
        }

        /// <summary>
        /// 宣言している種類を取得します。
        /// </summary>
        public Construct Construct
        {
            get { return construct; }
        }

        /// <summary>
        /// 手順の種類を取得または設定します。
        /// </summary>
        public ProcedureKinds Kind
        {
            get { return kind; }
            set { kind = value; }
        }

        /// <summary>
        /// 本体の文の一覧を取得します。
        /// </summary>
        public StatementCollection Statements
        {
            get { return statements; }
        }

        /// <summary>
        /// 手順の中で宣言された変数の一覧を取得します。
        /// </summary>
        public VariableList LocalVariables
        {
            get { return localVariables; }
        }

        /// <summary>
        /// 見出しに書かれた動詞の名前を取得または設定します。
        /// </summary>
        public string VerbName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// The explicit INamedElement.Name shares the name field with VerbName, so a rename through
        /// the interface also changes Verb and Verbs.
        /// </summary>
        string INamedElement.Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 戻り値を求めるかどうかを取得します。
        /// </summary>
        public ReturnRequestType ReturnRequest
        {
            get { return returnRequest; }
        }

        /// <summary>
        /// 戻り値を求めるかどうかを設定します。
        /// </summary>
        public void SetReturnRequest(ReturnRequestType request)
        {
            returnRequest = request;
        }

        /// <summary>
        /// 戻り値の型を設定します。
        /// </summary>
        public void SetReturnValueType(PType type, TypingMode mode)
        {
            // The type and its typing mode are stored together; ReturnValueType reports the type
            // and GetTypingMode the mode.
            returnValueType = type;
            returnTypingMode = mode;
        }

        /// <summary>
        /// 送りがなを固定するかどうかを設定します。
        /// </summary>
        public void SetIsFixedSuffix(bool value)
        {
            isFixedSuffix = value;
        }

        /// <summary>
        /// 送りがなを省略できない手順かどうかを取得します。
        /// </summary>
        public bool NotCutSuffix
        {
            // Simply exposes the flag set by SetIsFixedSuffix, and is false until that is called.
            get { return isFixedSuffix; }
        }

        /// <summary>
        /// 見出しに書かれた仮引数 (補語定義) を設定します。
        /// </summary>
        public void SetComplements(IList<IUserParameter> parameters)
        {
            // The list is copied into a new array, so later changes to the caller's list do not
            // reach Parameters or Complements.
            this.parameters = new IUserParameter[parameters.Count];
            parameters.CopyTo(this.parameters, 0);
            // Complements holds the same parameter objects as Parameters, in the same order, seen
            // as IComplement.
            complements = new IComplement[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                complements[i] = parameters[i];
                // A parameter's variable is made in the header, before the procedure exists: it
                // becomes an argument of this procedure (the engine reads an argument only for its
                // own procedure) and is listed with the locals, as the special variables are, so
                // the body can name it (ProcedureScope.DeclareLocals).
                IVariableParameter variableParameter = parameters[i] as IVariableParameter;
                if (variableParameter != null && variableParameter.Variable != null)
                {
                    variableParameter.Variable.Declared = this;
                    // The Contains check keeps a variable from being listed twice when the same
                    // parameters are set again; variables from an earlier, different parameter set
                    // stay in the list.
                    if (!localVariables.Contains(variableParameter.Variable))
                    {
                        localVariables.Add(variableParameter.Variable);
                    }
                }
            }
        }

        /// <summary>
        /// 見出しに書かれた仮引数の一覧を取得します。
        /// </summary>
        public IUserParameter[] Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// 戻り値の型の決め方 (宣言されたか、推論するか) を取得します。
        /// </summary>
        public TypingMode GetTypingMode()
        {
            return returnTypingMode;
        }

        /// <summary>
        /// 見出しを構成する句を取得または設定します。
        /// </summary>
        public IPhrase[] HeaderPhrases { get; set; }

        /// <summary>
        /// はじめの手順の見出しに書かれた、継承元を作るときの引数の式を取得または設定します。
        /// </summary>
        public List<IPhrase> ConstructorParamList { get; set; }

        /// <summary>
        /// 本体の各行の前に置く字下げを取得または設定します。
        /// </summary>
        public string Indent
        {
            // The indent is stored on the statement collection, not on the procedure.
            get { return statements.Indent; }
            set { statements.Indent = value; }
        }

        /// <summary>
        /// 特別な変数 (値、相手 など) を取得します。create が真なら、なければ作ります。
        /// </summary>
        public PArgVariable GetSpecialVariable(string name, bool create)
        {
            PArgVariable variable;
            // An existing variable is returned whatever create is. A missing one is made only when
            // create is true; otherwise TryGetValue leaves variable null. For example,
            // GetSpecialVariable("値", false) first returns null, a call with true then creates and
            // lists it, and later calls with false return that same instance.
            if (!specialVariables.TryGetValue(name, out variable) && create)
            {
                variable = new PArgVariable(name, null, this);
                specialVariables.Add(name, variable);
                // Registered in both collections, so the dictionary and localVariables hold the
                // same instance for a name.
                localVariables.Add(variable);
            }
            return variable;
        }

        #region 手順定義

        public override AccessModifiers Modifier
        {
            get { return modifier; }
        }

        public override IComplement[] Complements
        {
            get { return complements; }
        }

        public override bool HasReturnValue
        {
            // Void and None both count as having no return value.
            get { return returnRequest == ReturnRequestType.Required; }
        }

        public override PType ReturnValueType
        {
            get { return returnValueType; }
        }

        public override bool MustUseReturnValue
        {
            // Only Getter, together with its alias Get, obliges the caller to use the result.
            get { return kind == ProcedureKinds.Getter; }
        }

        public override PType DeclaringType
        {
            // The declaring construct doubles as the declaring type.
            get { return construct; }
        }

        public override string Verb
        {
            get { return name; }
        }

        public override IPName Verbs
        {
            // A new PName is built from the current name on every get.
            get { return new PName(name); }
        }

        public override IPParticle DefaultParticle
        {
            // Always null, whatever the procedure's kind.
            get { return null; }
        }

        public override bool IsNounForm
        {
            // Getters and setters, including the Get and Set aliases, count as noun form.
            get { return kind == ProcedureKinds.Getter || kind == ProcedureKinds.Setter; }
        }

        #endregion

        #region 宣言

        AccessModifiers IDeclarationCode.Modifier
        {
            get { return modifier; }
            set { modifier = value; }
        }

        /// <summary>
        /// 手順に付けられた注釈の一覧を取得します。
        /// </summary>
        public List<アノテーション文> AnnotationList
        {
            get
            {
                if (annotationList == null)
                {
                    annotationList = new List<アノテーション文>();
                }
                return annotationList;
            }
        }

        /// <summary>
        /// 手順に付けられた注釈の名前の一覧を取得します。
        /// </summary>
        public List<string> Annotations
        {
            get
            {
                // Returns a fresh list on each call, empty when no annotation list was ever
                // created, so editing the result does not change the procedure.
                List<string> result = new List<string>();
                if (annotationList != null)
                {
                    foreach (アノテーション文 annotation in annotationList)
                    {
                        result.Add(annotation.名前);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// 手順の中の行番号を、ファイルの行番号にして取得します。
        /// </summary>
        public int GetLineNo(int localLineNo)
        {
            return localLineNo + (Range.Start.LineNo + 1);
        }

        /// <summary>
        /// 見出しの句と本体の文を巡回者に渡します。一つでも扱われれば真を返します。
        /// </summary>
        public bool Treat<T>(ICodeModelWalker<T> walker, T element) where T : class
        {
            // The header is walked before the statements, and the statements are walked even when
            // the header was already treated, so one call can visit both. With HeaderPhrases null,
            // only the body is walked.
            bool treated = false;
            if (HeaderPhrases != null && walker.Walk(HeaderPhrases, element))
            {
                treated = true;
            }
            if (statements.Walk<T>(walker, element))
            {
                treated = true;
            }
            return treated;
        }

        #endregion

        #region コード要素

        /// <summary>
        /// 見出しの範囲を取得または設定します。
        /// </summary>
        public CodeRange HeaderRange { get; set; } = CodeRange.Empty;

        public virtual CodeRange Range
        {
            // Recomputed on each get from HeaderRange and the body's range, so it follows later
            // edits to either.
            get { return CodeRange.Combine(HeaderRange, statements.GetRange()); }
        }

        public int TextLength
        {
            // The length of the combined range, not of any text.
            get { return Range.Length; }
        }

        public virtual PhraseTypes PhraseType
        {
            get { return PhraseTypes.ProcedureVerbPhrase; }
        }

        public IStatement GetStatementFromPosition(IPositionComparer position)
        {
            // Both position searches look only in the body statements; header phrases are not
            // searched.
            return statements.GetStatementFromPosition(position);
        }

        public ICodeElement GetElementFromPosition(IPositionComparer position)
        {
            return statements.GetElementFromPosition(position);
        }

        #endregion
    }
}
