using System.Reflection.Emit;


using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Compiler
{
	/// <summary>
	/// ILを出力する処理
	/// </summary>
	internal delegate void CodeEmitAction(ILGenerator il, ProcedureContextBase scope);
}
