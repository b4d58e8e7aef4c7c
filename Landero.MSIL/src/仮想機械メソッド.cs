/*
 * Writes IL into one method being built. The constructor takes the method's IL generator once, and
 * each 命令を書く overload looks up the opcode by name and passes its operand to that generator, so
 * instructions land in the order they are called. Labels, locals and call descriptions made here
 * are handed back to those overloads as operands.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Landero.MSIL
{
	/// <summary>
	/// 仮想機械クラスに作ったメソッド。命令を書き、ラベル・局所変数・メソッド呼び出しを作ります。
	/// </summary>
	[種類(DocUrl = "/plugins/msil/vmethod.htm")]
	public class 仮想機械メソッド : ILanderoClass
	{
		internal MethodBuilder Method;
		internal 仮想機械クラス parentClass;
		/// <summary>
		/// Taken once in the constructor; every emitted instruction and label goes to this single
		/// generator.
		/// </summary>
		ILGenerator generator;

		public 仮想機械メソッド(MethodBuilder method, 仮想機械クラス parentClass)
		{
			this.Method = method;
			this.parentClass = parentClass;
			this.generator = method.GetILGenerator();
		}

		public string 名前
		{
			get { return Method.Name; }
		}

		[自分("で"), 手順名("ラベルを", "作る")]
		public 仮想機械ラベル ラベルを作る()
		{
			return new 仮想機械ラベル(generator.DefineLabel());
		}

		[自分("へ"), 手順名("ラベルを", "置く")]
		public void ラベルを置く([を]仮想機械ラベル ラベル)
		{
			// The label takes the position of the next instruction written after this call.
			generator.MarkLabel(ラベル.Label);
		}

		[自分("で"), 手順名("局所変数を", "作る")]
		public 仮想機械局所変数 局所変数を作る([という]string 型名)
		{
			// A type name the program does not know makes the lookup return null, which is turned
			// into an error naming the type.
			Type type = parentClass.Program.GetTypeFromName(型名);
			if (type == null)
				throw new LanderoException(型名 + "というクラスは、ありません。");
			return new 仮想機械局所変数(generator.DeclareLocal(type));
		}

		[自分("で"), 手順名("メソッド呼び出しを", "作る")]
		public 仮メソッド呼び出し メソッド呼び出しを作る()
		{
			return new 仮メソッド呼び出し(parentClass.Program);
		}

		/// <summary>
		/// 番号は1から数えます（0は戻り値）。
		/// </summary>
		[自分("へ"), 手順名("引数を", "設定")]
		public void 引数を設定([を]int 番号, [で]型参照 参照)
		{
			// The parameter name comes from its position, so 番号 2 gives "p2"; the 型参照 value is
			// cast directly to ParameterAttributes.
			Method.DefineParameter(番号, (ParameterAttributes)参照, "p" + 番号.ToString());
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令)
		{
			generator.Emit(GetOpCode(命令));
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]int 値)
		{
			generator.Emit(GetOpCode(命令), 値);
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]string 文字列)
		{
			generator.Emit(GetOpCode(命令), 文字列);
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]仮想機械ラベル ラベル)
		{
			generator.Emit(GetOpCode(命令), ラベル.Label);
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]仮想機械局所変数 変数)
		{
			generator.Emit(GetOpCode(命令), 変数.Local);
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]仮想機械フィールド フィールド)
		{
			generator.Emit(GetOpCode(命令), フィールド.Field);
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]メソッド呼び出し 呼び出し)
		{
			generator.Emit(GetOpCode(命令), 呼び出し.GetMethodInfo());
		}

		[自分("へ"), 手順名("命令を", "書く")]
		public void 命令を書く([を]string 命令, [で]仮想機械メソッド メソッド)
		{
			generator.Emit(GetOpCode(命令), メソッド.Method);
		}

		/// <summary>
		/// "ldarg.0" と "Ldarg_0" のどちらの書き方も受け付けます。
		/// </summary>
		static OpCode GetOpCode(string name)
		{
			// Dots become underscores and case is ignored, so "ldarg.0" finds the OpCodes field
			// Ldarg_0.
			FieldInfo field = typeof(OpCodes).GetField(name.Replace('.', '_'),
				BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
			if (field == null)
				throw new LanderoException(name + "という命令は、ありません。");
			return (OpCode)field.GetValue(null);
		}
	}
}
