using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// The binder's part that sets up a compiled program: the runtime the program carries, its
    /// message notifier, its unhandled exceptions, and the shared objects the program's code fetches
    /// by type (the program's windows and the global classes such as 基本).
    /// </summary>
    public partial class RdrCallSite : ICreatorService
    {
        /// <summary>
        /// The namespace of the program's own types: the name of the script file it was compiled
        /// from (set by the global scope).
        /// </summary>
        string programNamespace;

        /// <summary>
        /// The scopes of the program's objects made by the innermost running Construct; null when
        /// no object is being made.
        /// </summary>
        List<ConstructScopeIL> constructing;

        /// <summary>The language revision the program was compiled for.</summary>
        public int IreRevision { get; set; }

        /// <summary>
        /// Makes the message notifier the program's messages go through, from its assembly-qualified
        /// type name.
        /// </summary>
        public void SetMessageNotifierName(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type != null)
            {
                AddService(typeof(IMessageNotifier), (IMessageNotifier)Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Makes the assemblies bundled in the named resource set of the program (full name ->
        /// assembly bytes) resolvable by name.
        /// </summary>
        public void LoadAppResource(string resourceName)
        {
            var resources = new ResourceManager(resourceName, Assembly.GetEntryAssembly());
            var loaded = new Dictionary<string, Assembly>();
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                Assembly assembly;
                if (!loaded.TryGetValue(e.Name, out assembly))
                {
                    byte[] image = resources.GetObject(e.Name) as byte[];
                    assembly = image == null ? null : Assembly.Load(image);
                    loaded[e.Name] = assembly;
                }
                return assembly;
            };
        }

        /// <summary>An exception nobody handled is shown as the runtime shows it.</summary>
        public void SetUnhandledException()
        {
            AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs e)
            {
                RuntimeHelper.SetHandlerException((Exception)e.ExceptionObject);
            };
        }

        /// <summary>
        /// An error of a statement of the program's code, reported through the program's message notifier as the
        /// interpreter reports it; true when the program goes on with the next statement. Inside 例外監視 it is not
        /// reported (it goes to 発生した場合), nor once the user stopped the program; false then.
        /// </summary>
        public bool ReportError(Exception exception)
        {
            if (watching > 0 || stopped)
            {
                return false;
            }
            IMessageNotifier notifier = GetSerivce<IMessageNotifier>();
            stopped = notifier == null || !notifier.ShowError(RuntimeHelper.GetExceptionMessage(ScriptError(exception)));
            return !stopped;
        }

        /// <summary>
        /// The error a .NET exception of a statement (a plug-in's) is reported as, numbered and worded as the interpreter's
        /// statement loop reports it (ScriptScope.ReportException, ReportSystemError): a missing file 201 with the file's
        /// name (its message where Mono leaves FileName empty: ファイルバージョン情報(「無い.dll」)), any other 901 with its message.
        /// A division by zero, which the interpreter reports as error 2 with its type and stack trace, stays as it is, as does a
        /// script error.
        /// </summary>
        static Exception ScriptError(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            if (exception is LanderoException || exception is DivideByZeroException)
            {
                return exception;
            }
            if (exception is System.IO.FileNotFoundException)
            {
                return new LanderoException(201, ((System.IO.FileNotFoundException)exception).FileName ?? exception.Message);
            }
            return new LanderoException(901, exception.Message);
        }

        /// <summary>
        /// Two values the program's code compares (＝, ≠ ..., 「AがBなら」): nothing (a field never set) and a text are equal or not as
        /// texts, so it is 「」, as the interpreter has it (ScriptScope.CompareValues); any other pair as PConverter.Compare.
        /// </summary>
        public static bool Compare(ILanderoValue left, ILanderoValue right, OperatorTypes compareType)
        {
            if (compareType <= OperatorTypes.NotEqual && (left is CoreLibrary.文字列 && right == null || left == null && right is CoreLibrary.文字列))
            {
                return (PConverter.ToString(left ?? right).Length == 0) == (compareType == OperatorTypes.Equal);
            }
            return PConverter.Compare(left, right, compareType);
        }

        /// <summary>
        /// The error a procedure of the program with no 返す gives where its value is used (「X=休んだもの」, the procedure not run): 109 with
        /// the verb and the procedure, as the interpreter reports it (ProcedureInvocation.TryEvaluateReceiver), which a 例外監視 reads as 127.
        /// </summary>
        public static LanderoException NoValueGiven(string verb, string procedure)
        {
            return new LanderoException(new LanderoException(109, verb + Resources.StringTable.ParenL() + procedure + Resources.StringTable.ParenR()).Message, 127);
        }

        /// <summary>
        /// The error a call gives without a value its procedure needs (「整数(s)」, no 「…の」): the interpreter's (ProcedureInvocation.GetComplement).
        /// </summary>
        public static LanderoException ArgumentMissing(string verb, string particle)
        {
            return new LanderoException(Resources.StringTable.GetString343() + verb + Resources.StringTable.RuntimeArgEssential2() + particle + Resources.StringTable.RuntimeArgEssential3());
        }

        /// <summary>
        /// An operand of the program's arithmetic (－, ×, ÷ ...) as a number: a text counts as the number it holds (「170」),
        /// one that holds none is error 130, as the interpreter reports it; in a phrase of another statement (inPhrase: 「X=S×2」) a
        /// 例外監視 reads it as 127, the interpreter's second report, for the phrase it is in (ScriptScope.EvaluateAny), its message kept.
        /// </summary>
        public static double ToNumber(object value, bool inPhrase)
        {
            try
            {
                if (value is string || value is CoreLibrary.文字列)
                {
                    return ToLoopNumber(PConverter.ToString(value), PConverter.ToString(value));
                }
                // A value no number stands for (a 日時形式) is #130, as a text's is (ConvertTo<double> gave a NullReferenceException); so is
                // nothing (a 辞書's missing key, an unset field), which ConvertTo makes 0.
                object number = value == null ? null : PConverter.ConvertTo(value, typeof(double));
                if (number == null) throw new LanderoException(130, PConverter.ToString(value));
                return (double)number;
            }
            catch (LanderoException exception) when (inPhrase)
            {
                throw new LanderoException(exception.Message, 127);
            }
        }

        /// <summary>
        /// An element of a script array the program's code reads by one index (「A(0)」): what the read throws (out of the array's
        /// range) is error 2 with it inside, as the interpreter reports the read (ScriptScope.EvaluateIndexer).
        /// </summary>
        public static T GetArrayElement<T>(CoreLibrary.配列形<T> array, long index)
        {
            try
            {
                return array[index];
            }
            catch (Exception exception)
            {
                throw new LanderoException(exception);
            }
        }

        /// <summary>
        /// An element of a value whose 種類 the program's code does not know (「Dの1の1」 on an array of arrays, a loop's 項の1,
        /// a 辞書 in an array read by its key), read as the interpreter reads it (EvaluateIndexer; a part of a plug-in container, XML文章's 「Xの「/本」」, by its text first); none (also on nothing: 「棚(3)(「色」)」) is error 130, which in a phrase of
        /// another statement (inPhrase: 「Y=Xの2」) a 例外監視 reads as 127, its message kept, as ToNumber; an array's element by a number out of its range is error 2, as GetArrayElement.
        /// </summary>
        public static ILanderoValue GetElement(object receiver, object index, bool zeroBased, bool inPhrase)
        {
            ILanderoValue target = PConverter.CreateValue(receiver);
            ILanderoValue[] indexes = { PConverter.CreateValue(index) };
            if (target is CoreLibrary.配列形 && indexes[0] is CoreLibrary.数値)
                try { return ((CoreLibrary.配列形)target).GetPItem(((CoreLibrary.数値)indexes[0]).ToInt() + (zeroBased ? 1 : 0)); }
                catch (Exception exception) { throw new LanderoException(exception); }
            if (PType.GetManagedObject(target) is IObjectCollection container && indexes[0] is CoreLibrary.文字列 && container.TryGeyValue(PConverter.ConvertTo<string>(index), out ILanderoClass part))
                return PConverter.CreateValue(part);
            if (target != null && target.LanderoType.TryGetIndexerInfo(PType.GetValueTypes(indexes), out IPIndexerInfo indexer))
                return PType.GetIndexerValue(target, indexer, indexes);
            if (target is CoreLibrary.配列形)
                return ((CoreLibrary.配列形)target).GetPItem(PTypeArray.GetIndices(indexes, zeroBased));
            var error = new LanderoException(130);
            throw inPhrase ? new LanderoException(error.Message, 127) : error;
        }

        /// <summary>A whole sum of two 整数 the program's code counts in long: an int while it fits, as the interpreter makes it (Engine.Calculator MakeNumber).</summary>
        public static object WholeNumber(long value)
        {
            return value >= int.MinValue && value <= int.MaxValue ? (object)(int)value : value;
        }

        /// <summary>「AのN番目」 read as the interpreter reads it (EvaluateOrdinal): an array's element, a text's character, a 表配列's row, else the value's 番目 indexer; none is error 130 (GetElement).</summary>
        public static ILanderoValue GetOrdinal(object receiver, ILanderoValue index, string measureWord, bool inPhrase)
        {
            if (receiver is CoreLibrary.配列形) return GetElement(receiver, index, false, inPhrase);
            if (receiver is CoreLibrary.文字列 || receiver is 表配列) return PConverter.CreateValue(((IOrdinalObject)receiver)[PConverter.ConvertTo<int>(index), measureWord]);
            POrdinal position = new POrdinal(index, measureWord);
            return GetElement(receiver, measureWord.StartsWith("番") ? (object)new 番目(position.GetIndex<int>()) : position, false, inPhrase);
        }

        /// <summary>Sets an element of a value whose 種類 the program's code does not know (「Dの1の2を5とする」), as the interpreter does (AssignIndexer); on nothing (「棚(3)(「色」)を「赤」とする」) error 124.</summary>
        public static void SetElement(object receiver, object index, object value, bool zeroBased)
        {
            ILanderoValue target = PConverter.CreateValue(receiver);
            ILanderoValue[] indexes = { PConverter.CreateValue(index) };
            if (target == null)
                throw new LanderoException(124);
            if (target.LanderoType.TryGetIndexerInfo(PType.GetValueTypes(indexes), out IPIndexerInfo indexer))
                PType.SetIndexerValue(target, indexer, indexes, PConverter.CreateValue(value));
            else if (target is CoreLibrary.配列形)
                ((CoreLibrary.配列形)target).SetPItem(PTypeArray.GetIndices(indexes, zeroBased), PConverter.CreateValue(value));
            else
                throw new LanderoException(130);
        }

        /// <summary>
        /// An element read by several indices (「A(2,1)」, a 表配列's 「表(2,1)」 on a value whose 種類 the program's code does not
        /// know), as the interpreter reads it (EvaluateIndexer); none is error 130. The indices count from 1.
        /// </summary>
        public static ILanderoValue GetElementByIndices(object receiver, int[] indices)
        {
            ILanderoValue target = PConverter.CreateValue(receiver);
            ILanderoValue[] indexes = Array.ConvertAll(indices, index => PConverter.CreateValue(index));
            if (target.LanderoType.TryGetIndexerInfo(PType.GetValueTypes(indexes), out IPIndexerInfo indexer))
                return PType.GetIndexerValue(target, indexer, indexes);
            if (target is CoreLibrary.配列形)
                return ((CoreLibrary.配列形)target).GetPItem(indices);
            throw new LanderoException(130);
        }

        /// <summary>Sets an element by several indices (「A(2,1)を5とする」), as the interpreter does (AssignIndexer).</summary>
        public static void SetElementByIndices(object receiver, int[] indices, ILanderoValue value)
        {
            ILanderoValue target = PConverter.CreateValue(receiver);
            ILanderoValue[] indexes = Array.ConvertAll(indices, index => PConverter.CreateValue(index));
            if (target.LanderoType.TryGetIndexerInfo(PType.GetValueTypes(indexes), out IPIndexerInfo indexer))
                PType.SetIndexerValue(target, indexer, indexes, value);
            else if (target is CoreLibrary.配列形)
                ((CoreLibrary.配列形)target).SetPItem(indices, value);
            else
                throw new LanderoException(130);
        }

        /// <summary>Set when the user stopped the program at an error it reported.</summary>
        bool stopped;

        /// <summary>How many 例外監視 the program's code runs in on this thread.</summary>
        [ThreadStatic]
        static int watching;

        /// <summary>The value a member is read from; nothing (a mail's BCC宛先 without the header) is error 119 with the receiver's text, as the interpreter reports it.</summary>
        public static object Receiver(object value, string text)
        {
            if (value == null) throw new LanderoException(119, text);
            return value;
        }

        /// <summary>
        /// The object a plug-in's procedure is called on (係 of 「係が「閉店です」と話す」); nothing is error 310 with the particle
        /// it is written with (none: "") and the procedure's verbs when it has several (else ""); 311 with its name when it
        /// takes none, as the interpreter reports it (ProcedureInvocation.ResolveReceiver).
        /// </summary>
        public static object CallReceiver(object value, string particle, string name, string verbs)
        {
            if (value == null && particle == "") throw new LanderoException(311, name);
            if (value == null) throw new LanderoException(310, particle, verbs == "" ? name : name + Resources.StringTable.ParenL() + verbs + Resources.StringTable.ParenR());
            return value;
        }

        /// <summary>Counts a 例外監視 the program's code enters (1) or leaves (-1).</summary>
        public static void Watch(int change)
        {
            watching += change;
        }

        /// <summary>How deep in the program's own procedures the code runs on this thread (the main code 0).</summary>
        [ThreadStatic]
        static int depth;

        /// <summary>
        /// A call into a procedure of the program's code (name: its verb); false at the interpreter's limit, 1000 with the main code
        /// counting 1 (ScriptScope.CheckCallDepth), where inside 例外監視 the procedure gives nothing, else error 120.
        /// </summary>
        public static bool Enter(string name)
        {
            if (++depth != 999 || watching > 0) return depth != 999;
            depth--;
            throw new LanderoException(120, name);
        }

        /// <summary>A procedure entered (Enter) ends.</summary>
        public static void Leave()
        {
            depth--;
        }

        /// <summary>The depth a 例外監視 sets back to where it began, when an error left procedures without their end (Leave).</summary>
        public static int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// The line of the statement the program's code runs on this thread (the code sets it before each statement).
        /// </summary>
        [ThreadStatic]
        static int currentLine;

        /// <summary>The line of the statement the program's code runs: where an error it catches happened.</summary>
        public static int CurrentLine
        {
            get { return currentLine; }
            set { currentLine = value; }
        }

        /// <summary>
        /// The エラー情報 a 例外監視 of the program's code gets for an error it caught, numbered as the interpreter reports
        /// it: a script error its own number (2 for one made from a .NET exception); a division by zero 127, the failed
        /// phrase it is in (the interpreter's second report, which overwrites its first); a missing file 201; any other 901.
        /// </summary>
        public static CoreLibrary.エラー情報 CreateErrorInfo(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            var info = new CoreLibrary.エラー情報();
            info.メッセージ = RuntimeHelper.GetExceptionMessage(ScriptError(exception));
            info.行番号 = currentLine;
            info.ファイル = programFile;
            if (exception is LanderoException)
            {
                info.番号 = exception.InnerException != null ? 2 : ((LanderoException)exception).ErrorNumber;
            }
            else
            {
                info.番号 = exception is DivideByZeroException ? 127 : exception is System.IO.FileNotFoundException ? 201 : 901;
            }
            return info;
        }

        /// <summary>
        /// A text a counting loop of the program's code starts, ends or steps by, or an operand: the number it holds, as the interpreter
        /// counts by it (EvaluateNumber); a text that holds no number is error 130 (it counted by 0 for ever).
        /// </summary>
        public static double ToLoopNumber(string value, string text)
        {
            double number;
            if (!StringNumber.TryToDouble(value, out number))
            {
                throw new LanderoException(130, text);
            }
            return number;
        }

        /// <summary>
        /// Attaches the remote debugger when the program was started for remote debugging.
        /// </summary>
        /// <remarks>
        /// How the IDE tells a compiled program to do so is not in the repo (the Launcher's debug
        /// flag is in its own string table), so no program is started that way: nothing attaches.
        /// </remarks>
        public void SetRemoteDebugger()
        {
        }

        /// <summary>The name of the script file the program was compiled from: the file an error it catches is in.</summary>
        static string programFile;

        /// <summary>Sets the namespace of the program's own types (the global scope calls it).</summary>
        internal void SetNamespace(string ns)
        {
            programNamespace = ns;
            programFile = ns;
        }

        /// <summary>
        /// The one shared object of the type: the one registered with AddGlobalObject, else one made
        /// now and kept; a static one that asks for its host (フォルダ操作) gets this program, as the engine gives
        /// its global objects (a window made so is no window of the program's).
        /// </summary>
        public T GetStaticObject<T>() where T : ILanderoClass
        {
            // A type of the program that the references do not list (a window of the program) is
            // taken from its assembly.
            PType type = references.GetLanderoType(typeof(T)) ?? PluginManager.ConvertType(typeof(T), true);
            ILanderoClass value;
            if (dic.TryGetValue(type, out value) && value == null)
            {
                // The shared object is being made and its はじめ names its own 種類 (「ボタン1の親を窓に変える」 in 初期化する, as the
                // designer writes it): that is the object being made, as the engine registers it before its はじめ runs.
                value = dic[type] = constructing.Find(scope => scope.Object is T).Object;
            }
            else if (value == null)
            {
                dic[type] = null;
                try
                {
                    value = CreateObject<T>(null);
                }
                finally
                {
                    dic.Remove(type);
                }
                if (value is ISetHost && value is ILanderoStaticClass)
                {
                    ((ISetHost)value).SetHost(this);
                }
                dic[type] = value;
            }
            return (T)value;
        }

        /// <summary>
        /// The object maker the program gives its plug-ins (メニュー's 「ファイルという項目を追加する」): with a name it is made
        /// into that variable of the program (its event procedures bind by that name), without one it is made nameless.
        /// </summary>
        T ICreatorService.CreateObject<T>(PVariableName 名前)
        {
            return 名前 != null ? 名前.CreateObject<T>() : CreateObject<T>(null);
        }

        /// <summary>
        /// Makes an object with create; each object of the program made meanwhile (its constructor
        /// with 初期化する has then finished) binds the events of the objects its variables got.
        /// </summary>
        T Construct<T>(Func<T> create)
        {
            List<ConstructScopeIL> outer = constructing;
            List<ConstructScopeIL> made = constructing = new List<ConstructScopeIL>();
            T value;
            try
            {
                value = create();
            }
            finally
            {
                constructing = outer;
            }
            foreach (ConstructScopeIL scope in made)
            {
                scope.EndConstructing();
            }
            return value;
        }

        /// <summary>
        /// A scope made now belongs to an object Construct is making: true, and it waits for
        /// EndConstructing; false when no object is being made.
        /// </summary>
        internal bool AddConstructing(ConstructScopeIL scope)
        {
            if (constructing == null)
            {
                return false;
            }
            constructing.Add(scope);
            return true;
        }

        /// <summary>
        /// The .NET object a value of a wrapper type stands for, as T: the managed object of a
        /// Landero object, else the value itself.
        /// </summary>
        public T UnwrapObject<T>(object value)
        {
            IPObject wrapper = value as IPObject;
            return (T)(wrapper != null ? wrapper.ManagedObject : value);
        }

        /// <summary>Disposes the shared objects at the end of the program.</summary>
        public void DisposeObjects()
        {
            foreach (ILanderoClass value in dic.Values)
            {
                IDisposable disposable = value as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            dic.Clear();
        }
    }
}
