/*
 * Keeps one wrapper object per model or plugin definition, so asking twice for the same type,
 * procedure, complement, plugin method or plugin property returns the same instance. Each wrapper
 * is built with this collection passed in, which lets it fetch the wrappers of its own members
 * through the same cache. Lookups try the dictionary first and build and store a wrapper only on a
 * miss. Variable definitions are the exception: they are created fresh on every call.
 */
using System.Collections.Generic;
using Landero.TypeModel;
using model = Landero.Model;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 型や手順、補語などの定義を包むラッパを、元の定義ごとに記憶して再利用します。
	/// </summary>
	public class WarpperCacheCollection
	{
		/// <summary>
		/// Holds type wrappers keyed by the type they wrap; only plugin types and constructs are
		/// ever stored here.
		/// </summary>
		private Dictionary<PType, 型情報> m_Types = new Dictionary<PType, 型情報>();
		private Dictionary<model.Procedure, ユーザ手順定義> m_Procedures = new Dictionary<model.Procedure, ユーザ手順定義>();
		private Dictionary<PMethodInfoPlugin, プラグイン手順定義> m_PluginProcedures = new Dictionary<PMethodInfoPlugin, プラグイン手順定義>();
		private Dictionary<PPropertyInfoPlugin, プラグイン設定項目定義> m_PluginProperties = new Dictionary<PPropertyInfoPlugin, プラグイン設定項目定義>();
		private Dictionary<IComplement, 補語定義> m_Complements = new Dictionary<IComplement, 補語定義>();

		/// <summary>
		/// 型に対応するラッパを取得します。
		/// </summary>
		internal 型情報 GetWarpper(PType type)
		{
			if (type == null)
				return null;
			型情報 wrapper;
			if (!m_Types.TryGetValue(type, out wrapper))
			{
				if (type is PTypePlugin)
				{
					wrapper = new プラグイン型情報(type as PTypePlugin, this);
					m_Types[type] = wrapper;
				}
				else if (type is model.Construct)
				{
					wrapper = new 種類定義(type as model.Construct, this);
					m_Types[type] = wrapper;
				}
				else
				{
					// Any other kind of type gets null and is not stored, so a later call for it
					// checks the type again.
					wrapper = null;
				}
			}
			return wrapper;
		}

		/// <summary>
		/// 手順の配列に対応するラッパの配列を取得します。
		/// </summary>
		internal 手順定義[] GetProcedureList(model.Procedure[] procedures)
		{
			// The result has one slot per input procedure in the same order, and an empty input
			// gives an empty array; each slot comes from GetProcedure, so cached wrappers are
			// reused.
			ユーザ手順定義[] data = new ユーザ手順定義[procedures.Length];
			if (data.Length > 0)
			{
				for (int i = 0; i < procedures.Length; i++)
					data[i] = GetProcedure(procedures[i]);
			}
			return data;
		}

		/// <summary>
		/// 手順に対応するラッパを取得します。
		/// </summary>
		internal ユーザ手順定義 GetProcedure(model.Procedure procedure)
		{
			ユーザ手順定義 wrapper;
			if (!m_Procedures.TryGetValue(procedure, out wrapper))
			{
				wrapper = new ユーザ手順定義(procedure, this);
				m_Procedures[procedure] = wrapper;
			}
			return wrapper;
		}

		/// <summary>
		/// 変数一覧に対応する変数定義の配列を作成します。
		/// </summary>
		internal 変数定義[] GetVariableList(model.VariableList variables)
		{
			変数定義[] data = new 変数定義[variables.Count];
			if (data.Length > 0)
			{
				int index = 0;
				foreach (model.PVariable variable in variables)
				{
					// Variable wrappers are not cached: each call builds new objects, so two calls
					// for the same list give different instances.
					data[index++] = new 変数定義(variable);
				}
			}
			return data;
		}

		/// <summary>
		/// 補語の配列に対応するラッパの配列を取得します。
		/// </summary>
		internal 補語定義[] GetComplementList(model.IUserComplement[] complements)
		{
			if (complements.Length == 0)
				return new 補語定義[0];
			List<補語定義> list = new List<補語定義>();
			foreach (model.IUserComplement complement in complements)
			{
				list.Add(GetComplement(complement));
			}
			return list.ToArray();
		}

		/// <summary>
		/// 補語に対応するラッパを取得します。
		/// </summary>
		internal 補語定義 GetComplement(IComplement complement)
		{
			補語定義 wrapper;
			if (!m_Complements.TryGetValue(complement, out wrapper))
			{
				// The first matching kind wins. A complement that matches none of the four kinds
				// leaves wrapper null from TryGetValue, and that null is stored and returned on
				// every later call.
				if (complement is model.UserActualParticleParameter)
					wrapper = new ユーザ実補語定義(complement as model.UserActualParticleParameter, this);
				else if (complement is model.UserFormalComplement)
					wrapper = new ユーザ形式補語定義(complement as model.UserFormalComplement);
				else if (complement is model.UserReceiverComplement)
					wrapper = new ユーザ主補語定義(complement as model.UserReceiverComplement);
				else if (complement is IParticleComplement)
					wrapper = new プラグイン実補語定義(complement as IParticleComplement, this);
				m_Complements[complement] = wrapper;
			}
			return wrapper;
		}

		/// <summary>
		/// プラグインの手順に対応するラッパを取得します。
		/// </summary>
		internal プラグイン手順定義 GetProcedure(PMethodInfoPlugin method)
		{
			プラグイン手順定義 wrapper;
			if (!m_PluginProcedures.TryGetValue(method, out wrapper))
			{
				wrapper = new プラグイン手順定義(method, this);
				m_PluginProcedures.Add(method, wrapper);
			}
			return wrapper;
		}

		/// <summary>
		/// プラグインの設定項目に対応するラッパを取得します。
		/// </summary>
		internal プラグイン設定項目定義 GetProperty(PPropertyInfoPlugin property)
		{
			プラグイン設定項目定義 wrapper;
			if (!m_PluginProperties.TryGetValue(property, out wrapper))
			{
				wrapper = new プラグイン設定項目定義(property, this);
				m_PluginProperties.Add(property, wrapper);
			}
			return wrapper;
		}
	}
}
