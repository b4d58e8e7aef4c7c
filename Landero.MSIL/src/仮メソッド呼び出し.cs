/*
 * Finds a method by class name, method name and, if set, argument type names, using the 中間コード
 * given at construction. The name setters only store values. Lookup happens on each call to
 * GetMethodInfo, so クラス名 and メソッド名 must be set before that. 引数型一覧 converts its names to Types as
 * soon as it is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Landero;

namespace Landero.MSIL
{
	/// <summary>
	/// 仮メソッド呼び出しに関する操作をするクラスです。
	/// </summary>
	[種類(DocUrl = "/plugins/msil/methodcalluser.html")]
	public class 仮メソッド呼び出し : メソッド呼び出し, ILanderoClass
	{
		private 中間コード program;
		private Type[] types;
		private string className;
		private string methodName;

		internal 仮メソッド呼び出し(中間コード program)
		{
			this.program = program;
		}

		[除外]
		public MethodInfo GetMethodInfo()
		{
			Type type = program.GetType(className);
			if (type == null)
			{
				throw new LanderoException(className + "というクラスは、ありません。");
			}
			MethodInfo info;
			if (types == null)
			{
				// With no argument types, Type.GetMethod(string) throws AmbiguousMatchException if
				// the name is overloaded.
				info = type.GetMethod(methodName);
			}
			else
			{
				// Only an overload whose parameter types exactly match the converted list is
				// found.
				info = type.GetMethod(methodName, types);
			}
			if (info == null)
			{
				throw new LanderoException("指定したオーバロードを持つ" + methodName + "というクラスは、ありません。");
			}
			return info;
		}

		/// <summary>
		/// 仮メソッド呼び出しのクラス名を指定します。
		/// </summary>
		public string クラス名
		{
			set { this.className = value; }
			get { return className; }
		}

		/// <summary>
		/// 仮メソッド呼び出しのメソッド名を指定します。
		/// </summary>
		public string メソッド名
		{
			set { this.methodName = value; }
			get { return methodName; }
		}

		/// <summary>
		/// 仮メソッド呼び出しの引数の型の一覧を指定します。
		/// </summary>
		public string[] 引数型一覧
		{
			set
			{
				List<Type> typeList = new List<Type>();
				foreach (string name in value)
				{
					// One unknown name ends the assignment with an exception and leaves any
					// earlier types array in place.
					Type t = program.GetTypeFromName(name);
					if (t == null)
					{
						throw new LanderoException(name + "というクラスは、ありません。");
					}
					typeList.Add(t);
				}
				types = typeList.ToArray();
			}
		}
	}
}
