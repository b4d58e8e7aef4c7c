/*
 * Keeps a serializable copy of a script scope for the debugger to inspect. The internal
 * constructor reads every variable the scope collects into a name-keyed map of inspect data,
 * formats the call stack as strings, and records the scope's current value. Eval and
 * GetVariableValue then answer only from that map, so later changes to the running scope are not
 * seen.
 */
using Landero.Model;
using System;
using System.Collections.Generic;
namespace Landero.Debugger
{
	[Serializable]
	public class RemoteInspectorScope : IInspectorScope
	{
		private IInspectData lastResult;
		/// <summary>
		/// Keyed by variable name, so a second variable with the same name overwrites the first.
		/// </summary>
		private Dictionary<string, IInspectData> variables = new Dictionary<string, IInspectData>();
		private List<string> callStack = new List<string>();
		public IStatement CurrentElement
		{
			get
			{
				return null;
			}
		}
		public IInspectData LastResultValue
		{
			get
			{
				return this.lastResult;
			}
		}
		public RemoteInspectorScope()
		{
		}
		internal RemoteInspectorScope(Converters.ScriptScope source)
		{
			List<PVariable> list = new List<PVariable>();
			source.CollectCallees(list);
			foreach (PVariable pVariable in list)
			{
				ILanderoValue iLanderoValue;
				source.ReadVariable(pVariable, out iLanderoValue);
				// Values that can describe themselves supply their own inspect data; all others
				// are wrapped by InspectData.A.
				IInspectable iInspectable = iLanderoValue as IInspectable;
				if (iInspectable != null)
				{
					IInspectData inspectData = iInspectable.GetInspectData();
					this.variables[pVariable.Name] = inspectData;
				}
				else
				{
					this.variables[pVariable.Name] = InspectData.A(iLanderoValue);
				}
			}
			List<InspectorCalleeInfo> list2 = new List<InspectorCalleeInfo>();
			source.CollectCallees(list2);
			foreach (InspectorCalleeInfo inspectorCalleeInfo in list2)
			{
				// Each frame becomes one string: procedure unique name, range start and length
				// joined by a separator from the string table.
				this.callStack.Add(inspectorCalleeInfo.Procedure.UniqueName + Resources.StringTable.DY() + inspectorCalleeInfo.Range.Start + Resources.StringTable.DY() + inspectorCalleeInfo.Length);
			}
			this.lastResult = InspectData.A(source.CurrentValue());
		}
		public string Eval(string expression)
		{
			IInspectData data;
			// Eval does not evaluate anything; the expression must equal a captured variable name
			// exactly, otherwise a fixed string-table text is returned.
			this.variables.TryGetValue(expression, out data);
			if (data == null)
			{
				return Resources.StringTable.KF();
			}
			return InspectData.GetText(data);
		}
		public IInspectData GetVariableValue(PVariable variable)
		{
			IInspectData result;
			// Yields null when the variable was not captured.
			this.variables.TryGetValue(variable.Name, out result);
			return result;
		}
		public List<InspectorCalleeInfo> GetCallStack()
		{
			return new List<InspectorCalleeInfo>();
		}
		public IEnumerable<PVariable> GetVariableList()
		{
			return new List<PVariable>();
		}
	}
}
