/*
 * Exposes a user-defined construct from the model as a scriptable type: it can read and rename the
 * construct, add procedures and fields to it, and list its procedures, fields, properties and
 * annotations. Procedure and property wrappers come from the shared cache passed to the
 * constructor, so a given model procedure maps to one wrapper, while field wrappers are built anew
 * on each call. Adding members edits the construct directly, changing both its member collections
 * and its code token list.
 */
using System;
using System.Collections.Generic;
using Landero.CoreLibrary;
using generic = System.Collections.Generic;
using model = Landero.Model;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 独自に定義した種類に関する情報を取得、操作します。
	/// </summary>
	[種類(
		LoadMode = ClassLoadMode.InternalStatic
	)]
	public class 種類定義 : 型情報
	{
		private model.Construct m_Construct;

		internal 種類定義(model.Construct type, WarpperCacheCollection cacheCollection)
			: base(cacheCollection)
		{
			m_Construct = type;
		}

		/// <summary>
		/// 定義された名前を取得または設定することができます。
		/// </summary>
		public string 名前
		{
			get
			{
				return m_Construct.Name;
			}
			set
			{
				m_Construct.Name = value;
			}
		}

		/// <summary>
		/// 種類定義に、手順と呼ばれる機能を追加します。
		/// </summary>
		/// <param name="名前">追加する手順の名前を指定します。</param>
		/// <returns>作成された手順オブジェクト<see cref="ユーザ手順定義"/>を返します。</returns>
		[自分("へ"), 手順名("手順を","加える")]
		public ユーザ手順定義 手順を加える([という]string 名前)
		{
			// The new procedure is indented with one tab. Its wrapper is fetched through the
			// cache, so later lookups of this procedure, for example through 手順一覧, return this
			// same object.
			model.Procedure procedure = m_Construct.CreateProcedure(名前);
			procedure.Indent = "\t";
			ユーザ手順定義 result = cacheList.GetProcedure(procedure);
			return result;
		}

		/// <summary>
		/// 種類定義に手順を加える、の別名です。
		/// </summary>
		[自分("へ"), 手順名("メソッドを","加える")]
		public 手順定義 メソッドを加える([という]string 名前)
		{
			return this.手順を加える(名前);
		}

		/// <summary>
		/// 種類定義上に設定項目として扱われる変数を加えます。
		/// </summary>
		[自分("へ"), 手順名("変数を","加える")]
		public 変数定義 変数を加える([という]string 名前)
		{
			model.PFieldVariable field;
			model.Statement.DeclareFieldStatement variableDeclare;
			// The field is public, readable and writable, and owned by this construct.
			field = new model.PFieldVariable(
				名前,
				null,
				model.AccessModifiers.Public,
				model.FieldAccessTypes.ReadAndWrite,
				m_Construct);
			// Besides registering the field, three tokens are appended to the code list in this
			// order: a plus operator, the declaration statement and a newline.
			this.m_Construct.Fields.Add(field);
			this.m_Construct.CodeList.Add(new model.PlusOperatorToken(0));
			variableDeclare = new model.Statement.DeclareFieldStatement(
				field,
				null,
				new model.Phrase.IPhrase[] {new model.VariableToken(field)}
				,false);
			this.m_Construct.CodeList.Add(variableDeclare);
			this.m_Construct.CodeList.Add(model.NewLineToken.Create(Environment.NewLine));

			// The returned wrapper is new and not cached, so it is a different object from those
			// produced by 変数一覧.
			return new 変数定義(field);
		}

		/// <summary>
		/// 変数に含まれる注釈情報を取得します。
		/// </summary>
		[自分("から"), 手順名("注釈を","取得")]
		public string[] 注釈を取得する([助詞("について")]変数定義 変数)
		{
			return m_Construct.GetAnnotations(変数.Variable);
		}

		/// <summary>
		/// 登録された手順の一覧を取得します
		/// </summary>
		[自分("から"), 手順名("手順一覧を","取得")]
		public override 手順定義[] 手順一覧を取得()
		{
			// Only plugin methods among the construct's methods are returned here; user procedures
			// are listed by the 手順一覧 property instead.
			generic::List<プラグイン手順定義> plist = new generic::List<プラグイン手順定義>();
			foreach (Landero.TypeModel.PMethodInfo method in m_Construct.Methods)
			{
				if (method is Landero.TypeModel.PMethodInfoPlugin)
				{
					plist.Add(cacheList.GetProcedure(method as Landero.TypeModel.PMethodInfoPlugin));
				}
			}
			return plist.ToArray();
		}

		/// <summary>
		/// 登録された設定項目一覧を取得します
		/// </summary>
		[自分("から"), 手順名("設定項目一覧を","取得")]
		public override 設定項目定義[] 設定項目一覧を取得()
		{
			// Only procedure-backed properties are included; other property kinds in the map are
			// skipped.
			generic::List<ユーザ設定項目定義> plist = new generic::List<ユーザ設定項目定義>();
			foreach(Landero.TypeModel.IPPropertyInfo prop in m_Construct.Properties.Values)
			{
				if(prop is Landero.TypeModel.PPropertyInfoProcedure)
				{
					plist.Add(ユーザ設定項目定義.GetDefinition(prop as Landero.TypeModel.PPropertyInfoProcedure , cacheList));
				}
			}
			return plist.ToArray();
		}

		/// <summary>
		/// 登録されている手順の一覧を<see cref="手順定義"/>の配列で取得します。
		/// </summary>
		[設定項目("手順一覧","メソッド一覧")]
		public 手順定義[] 手順一覧
		{
			get
			{
				model.Procedure[] usermethods = m_Construct.GetProcedures();
				ユーザ手順定義[] data = new ユーザ手順定義[usermethods.Length];
				if (data.Length > 0)
				{
					for (var i = 0; i < usermethods.Length; i++)
						data[i] = cacheList.GetProcedure(usermethods[i]);
				}
				return data;
			}
		}

		/// <summary>
		/// 登録されている変数の一覧を<see cref="変数定義"/>の配列で取得します。
		/// </summary>
		public 変数定義[] 変数一覧
		{
			get
			{
				変数定義[] data = cacheList.GetVariableList(m_Construct.Fields);
				return data;
			}
		}

		/// <summary>
		/// 生成時に呼び出されるコンストラクタ手順を<see cref="ユーザ手順定義"/>で取得します。
		/// 設定されていない場合はnullを返します。
		/// </summary>
		public ユーザ手順定義 生成手順
		{
			get
			{
				// With no entry code the result is null; otherwise the entry code is treated as a
				// model procedure and its cached wrapper is returned.
				if (m_Construct.EntryCode != null)
					return cacheList.GetProcedure((model.Procedure)m_Construct.EntryCode);
				else
					return null;
			}
		}

		/// <summary>
		/// 注釈情報の一覧を取得します。
		/// </summary>
		public string[] 注釈一覧
		{
			get
			{
				return m_Construct.Annotations.ToArray();
			}
		}

		/// <summary>
		/// 継承する型を定義しているフレーズである、継承型フレーズを文字列で取得します。
		/// </summary>
		public string 継承型
		{
			get
			{
				// An absent inheritance phrase gives an empty string, not null.
				if (m_Construct.InheritTypePhrase == null)
					return "";
				return m_Construct.InheritTypePhrase.ActualText;
			}
		}

		[非表示]
		public override Landero.TypeModel.PType PType
		{
			get
			{
				return this.m_Construct;
			}
		}
	}
}
