/*
 * Declares IL locals for boxes of variable names: one array local, plus one element local per
 * sub-phrase when the phrase is a 配列句, kept in List in phrase order.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using Landero.Compiler;
using Landero.Model.Phrase;

namespace Landero.Compiler {
	public abstract class VarNameBoxInfo {
		/// <summary>
		/// 表现被封装的变量名的盒子的本地变量。
		/// </summary>
		public LocalBuilder BoxLocal;
		
	}

	public class VarNameBoxInfoArray : VarNameBoxInfo{
		/// <summary>
		/// 包含的单个变量名。
		/// </summary>
		public List<VarNameBoxInfoSingle> List = new List<VarNameBoxInfoSingle>();

		/// <summary>
		/// 从句生成变量名盒子信息。
		/// </summary>
		/// <param name="ilCode">IL生成器。</param>
		/// <param name="f">句。</param>
		/// <returns>生成的变量名框信息。</returns>
		static internal VarNameBoxInfo CreateFromPhrase(ILGenerator ilCode, IPhrase f) {
			VarNameBoxInfoArray v = new VarNameBoxInfoArray();

			v.BoxLocal = ilCode.DeclareLocal(typeof(PVariableNameBox[]));

			// Any other phrase leaves List empty, though the array local is still declared.
			if (f is 配列句) {
				foreach (IPhrase p in (f as 配列句).ActualPhrases) {
					// A 配列句 with three actual phrases yields three element locals.
					LocalBuilder b = ilCode.DeclareLocal(typeof(PVariableNameBox));

					v.List.Add(
							new VarNameBoxInfoSingle(b, p)
						);
				}
			}

			return v;
		}
	}
}
