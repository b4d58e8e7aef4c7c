/*
 * Looks up a method to call by reflection from a class name, a method name and an optional list of
 * argument type names, all resolved through the parent program. The parent program comes from the
 * parent method at construction, so the properties can only resolve names after that.
 * GetMethodInfo finds the type, then picks the overload by the argument types when they were set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Landero.MSIL
{
	/// <summary>
	/// クラス名とメソッド名から呼び出すメソッド。
	/// </summary>
	public class メソッド呼び出し1 : メソッド呼び出し , ILanderoClass
	{
		/// <summary>
		/// 親プログラム
		/// </summary>
		private 中間コード parentProgram;

		/// <summary>
		/// プログラミングに指定された引数型一覧
		/// </summary>
		private Type[] types;

		/// <summary>
		/// プログラミングされたクラス名
		/// </summary>
		private string className;

		/// <summary>
		/// プログラミングされたメソッド名
		/// </summary>
		private string methodName;

		/// <summary>
		/// 親になるメソッドから、親プログラムを受け取る。
		/// </summary>
		/// <param name="parentMethod">親になるメソッド。</param>
		internal メソッド呼び出し1(仮想機械メソッド parentMethod)
		{
			this.parentProgram = parentMethod.parentClass.parentProgram;
		}

		/// <summary>
		/// コンピュータが解釈できるように、作りなおす。
		/// </summary>
		/// <returns>メソッドを呼び出すオブジェクト。</returns>
		public MethodInfo GetMethodInfo()
		{
			Type type = parentProgram.GetType(className);

			if (type == null)
			{
				throw new LanderoException(className + "というクラスは、ありません。");
			}

			MethodInfo methodInfo;
			// The argument type list stays null until it is set, and then the lookup is by name
			// alone, which throws AmbiguousMatchException if the name is overloaded.
			if (this.types == null)
				methodInfo = type.GetMethod(this.methodName);
			else
				methodInfo = type.GetMethod(this.methodName, this.types);

			if (methodInfo == null)
			{
				throw new LanderoException("指定したオーバロードを持つ" + this.methodName + "というクラスは、ありません。");
			}

			return methodInfo;
		}

		/// <summary>
		/// クラス名
		/// </summary>
		public string クラス名
		{
			get
			{
				return this.className;
			}
			set
			{
				this.className = value;
			}
		}

		/// <summary>
		/// メソッド名。
		/// </summary>
		public string メソッド名
		{
			get
			{
				return this.methodName;
			}
			set
			{ 
				this.methodName = value; 
			}
		}

		/// <summary>
		/// 引数型一覧。
		/// </summary>
		public string[] 引数型一覧
		{
			set
			{
				List<Type> list = new List<Type>();
				foreach (string typeName in value)
				{
					Type type = parentProgram.GetTypeFromName(typeName);
					if (type == null)
					{
						throw new LanderoException(typeName + "というクラスは、ありません。");
					}
					list.Add(type);
				}
				// This runs only after every name resolves, so a failing name leaves the earlier
				// list in place; an empty array selects the overload with no parameters.
				this.types = list.ToArray();
			}
		}
	}
}
