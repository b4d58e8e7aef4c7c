using System;
using System.Collections.Generic;
using System.Reflection;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace CodeGen
{
	internal class AssemblyDependencyCollector : CodeModelWalker<IPhrase>
	{
		private LanderoFile m_currentFile;
		List<Assembly> m_result = new List<Assembly>();
		List<LanderoFile> m_walked = new List<LanderoFile>();
		public AssemblyDependencyCollector()
		{
		}

		internal void CollectAssemblies(List<LanderoFile> li)
		{
			foreach (LanderoFile f in li)
			{
				this.m_currentFile = f;
				m_currentFile.Treat(this, null);
			}
		}

		internal void CollectAssembly(LanderoFile li)
		{
			if (m_walked.Contains(li)) return;
			m_walked.Add(li);
			this.m_currentFile = li;
			li.Treat(this, null);
			// The file's main code is not among its constructs' procedures (「ウィンドウを窓として作る」 needs WinControl).
			if (li.Global.EntryCode != null)
				((Procedure)li.Global.EntryCode).Treat(this, null);
			// A file brought in by 「…を参照する」 runs in the program too, with the plug-ins it names.
			foreach (IPNamespace reference in li.References)
			{
				if (reference is LanderoFile)
					this.CollectAssembly((LanderoFile)reference);
			}
		}

		public override bool Walk(IRefactorableElement refactorableElement, IPhrase element)
		{
			// The element is cast to IPhrase directly and will throw if it is not one.
			return this.Walk((IPhrase)refactorableElement,element);
 		}


		public override bool Walk(IPhrase phrase,IPhrase element)
		{
			if (phrase is StaticCallExpression)
			{
				StaticCallExpression p = phrase as StaticCallExpression;
				Assembly assembly = p.MethodInfo.DeclaringType.ManagedType.Assembly;
				if (!m_result.Contains(assembly))
				{
					m_result.Add(assembly);
				}
				// Calls inside the arguments are walked too, but the walk result is ignored and
				// the method goes on to return true.
				base.Walk(p.Phrases,element);
			}
			else if (phrase is IPhraseContainer)
			{
				return base.Walk((phrase as IPhraseContainer).Phrases,element);
			}
			else if (phrase is ブロック句)
			{
				ブロック句 t = phrase as ブロック句;
				return base.Walk(t.Statements, element);
			}
			// This check runs after the branches above fail, so a container or block is never
			// checked as a type token.
			if (phrase is 種類字句)
			{
				PTypePlugin type 
					= (phrase as 種類字句).GetPType() as PTypePlugin;
				if (type != null)
				{
					Assembly assembly = type.ManagedType.Assembly;
					if (!m_result.Contains(assembly))
					{
						m_result.Add(assembly);
					}
					// A value its properties give (表部品's CurrentCell, a DataGridViewCell) is driven by the plug-in whose
					// [対応型] is that .NET type (Landero.Data.Grid), as the Launcher finds it among the plug-ins it loads.
					foreach (PropertyInfo property in type.ManagedType.GetProperties())
					{
						PTypePlugin driver = PluginManager.ConvertType(property.PropertyType) as PTypePlugin;
						if (driver != null && !m_result.Contains(driver.ManagedType.Assembly))
						{
							m_result.Add(driver.ManagedType.Assembly);
						}
					}
				}
			}
			return true; 
		}

		public List<Assembly> GetCollectedAssemblies()
		{
			// Returns the live list; assemblies appear once each, in the order they were found.
			return m_result;
		}
	}
}
