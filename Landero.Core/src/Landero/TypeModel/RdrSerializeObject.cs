/*
 * Copies a script-defined object's instance fields into a serializable snapshot and later rebuilds
 * a live object from it. The constructor reads each non-static field from the object's scope,
 * nesting snapshots for fields that hold objects and turning other values into .NET values. Create
 * looks the type up by name through the engine's files and assigns the stored values back.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>
	/// スクリプトで定義された種類のオブジェクトを直列化できる形に写し取ったものです（セッションに入れる値などに使います）。
	/// 種類の名前と、インスタンスのフィールドの値を .NET の値で持ちます。フィールドが持つオブジェクトも同じく写し取ります。
	/// </summary>
	[Serializable]
	public class RdrSerializeObject
	{
		readonly string constructName;
		readonly Dictionary<string, object> fieldValues = new Dictionary<string, object>();

		public RdrSerializeObject(PObjectConstruct value)
		{
			// The cast assumes the object's type is a Construct; any other type throws
			// InvalidCastException here.
			var construct = (Construct)value.LanderoType;
			constructName = construct.Name;
			foreach (フィールド変数定義 field in construct.Fields)
			{
				ILanderoValue fieldValue;
				object managed;
				// Fields without a value in the scope get no entry, so Create leaves them
				// unassigned.
				if (!field.IsStatic && value.GetScope().ReadField(field, out fieldValue))
				{
					// A date or ○/× (日時形式, 真偽値) is kept as its .NET value: the formatter takes no script value.
					fieldValues[field.Name] = fieldValue is PObjectConstruct
						? new RdrSerializeObject((PObjectConstruct)fieldValue)
						: fieldValue is ValueType && fieldValue is IPConvertable && ((IPConvertable)fieldValue).ToManagedValue(null, out managed) ? managed
						: PConverter.ToManagedValue(fieldValue, typeof(object));
				}
			}
		}

		/// <summary>
		/// エンジンの主なファイル（になければ、それが参照するファイル、その参照するファイル）にある同じ名前の種類のオブジェクトを新しく作り、写し取ったフィールドの値を入れて返します。
		/// 「はじめ」手順は実行しません。
		/// </summary>
		public object Create(ScriptEngine engine)
		{
			Construct construct = null;
			var files = new List<LanderoFile> { engine.PrimaryLanderoFile };
			// Files are searched breadth-first until one has the type; each file's references are
			// appended in order, and the Contains check keeps any file, even in a reference cycle,
			// from being visited twice.
			for (int i = 0; construct == null && i < files.Count; i++)
			{
				construct = files[i].GetConstruct(constructName);
				foreach (IPNamespace reference in files[i].References)
					if (reference is LanderoFile && !files.Contains((LanderoFile)reference)) files.Add((LanderoFile)reference);
			}
			if (construct == null)
			{
				throw new LanderoException(PErrors.NotFound, constructName);
			}
			var result = new PObjectConstruct(engine, construct, false);
			var scope = result.GetScope();
			foreach (フィールド変数定義 field in construct.Fields)
			{
				object value;
				// Values are matched by field name, so a stored name the found type lacks is
				// dropped.
				if (!field.IsStatic && fieldValues.TryGetValue(field.Name, out value))
				{
					// Nested snapshots are rebuilt recursively with the same engine.
					scope.AssignVariable(field, value is RdrSerializeObject
						? (ILanderoValue)((RdrSerializeObject)value).Create(engine)
						: PConverter.CreateValue(value));
				}
			}
			return result;
		}
	}
}
