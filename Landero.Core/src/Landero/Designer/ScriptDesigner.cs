/*
 * A BasicDesignerLoader that turns a Landero construct into a live window on a forms designer
 * surface, and writes the designer's state back into the construct as script. PerformLoad builds
 * the window through LoadWindow, adds it to the host container, then runs the procedure named by
 * InitializeProcedureName (if it exists) through a ProcedureObjectFactory inside engine.Start.
 * OutputCode works in the other direction: it clears that procedure and refills it with a creation
 * statement for each named child and component, plus a 変える statement for each designer-visible
 * property whose value differs from a cached default instance of the same type. Default instances
 * are created once per type in defaultObjects. objectFactory begins as the engine's factory and is
 * swapped for the procedure's factory during loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace Landero.Designer
{
	/// <summary>
	/// スクリプトを処理して、デザインモードを実現させます。
	/// </summary>
	public class ScriptDesigner : BasicDesignerLoader
	{
		/// <summary>
		/// Both RunInitializeProcedure (to look it up) and OutputCode (to create and refill it) use
		/// this name, so a renamed procedure is no longer found and a new one is generated.
		/// </summary>
		private const string InitializeProcedureName = "初期化する";

		private readonly ScriptEngine engine;

		private readonly Landero.Model.ScriptGenerator scriptGenerator;

		/// <summary>
		/// Builds statements from word arrays; it is tied to the construct's LanderoFile.
		/// </summary>
		private Landero.Model.ModelBuilder modelBuilder;

		private Landero.Model.Construct construct;

		/// <summary>
		/// constructObject, windowObject and window are set only by LoadWindow; OutputCode
		/// dereferences windowObject and window, so PerformLoad must have run first.
		/// </summary>
		private Landero.RuntimeModel.PObjectConstruct constructObject;

		private Landero.RuntimeModel.PObjectPlugin windowObject;

		/// <summary>
		/// Used to create objects in CreatePObject and to compare values in OutputProperties;
		/// RunInitializeProcedure replaces it.
		/// </summary>
		private Landero.RuntimeModel.ObjectFactory objectFactory;

		private Landero.CoreLibrary.ウィンドウ window;

		/// <summary>
		/// Holds one instance per plugin type, created with design mode off; OutputProperties
		/// compares against it so that properties left at their default are not written.
		/// </summary>
		private readonly Dictionary<Landero.TypeModel.PTypePlugin, Landero.RuntimeModel.PObjectPlugin> defaultObjects;

		/// <summary>
		/// Records every object written during one OutputCode run; it is cleared at the start of
		/// each run and lets the component pass skip objects already emitted.
		/// </summary>
		private List<object> outputObjects = new List<object>();

		public ICustomClassMaker customClassMaker ;

		/// <summary>
		/// Landero言語ファイルを編集するデザイナを作成します。
		/// </summary>
		public ScriptDesigner(Landero.Model.Construct editConstruct)
		{
			this.construct = editConstruct;
			this.scriptGenerator = new Landero.Model.ScriptGenerator();
			this.engine = new ScriptEngine(editConstruct.LanderoFile);
			this.engine.ue();

			this.engine.IsDesign = true;
			this.engine.tn = this;

			this.modelBuilder = new Landero.Model.ModelBuilder(editConstruct.LanderoFile);
			this.defaultObjects = new Dictionary<Landero.TypeModel.PTypePlugin, Landero.RuntimeModel.PObjectPlugin>();
			this.objectFactory = engine.th.caq;
		}


		/// <summary>
		/// Landero型からPObjectを作ります。
		/// </summary>
		public Landero.RuntimeModel.PObjectPlugin CreatePObject(Type classType)
		{
			Landero.RuntimeModel.PObjectPlugin obj = (Landero.RuntimeModel.PObjectPlugin)objectFactory.CreateObject(classType.Name, new Landero.Model.Phrase.IPhrase[] { });
			Landero.TypeModel.PTypePlugin ptype = (Landero.TypeModel.PTypePlugin)obj.LanderoType;
			if (!(this.defaultObjects.ContainsKey(ptype)))
			{
				this.CreateDefaultObject(ptype);
			}

			return obj;
		}


		/// <summary>
		/// Landero型からクラスのインスタンスを作ります。
		/// </summary>
		private Landero.RuntimeModel.PObjectPlugin CreateDefaultObject(Landero.TypeModel.PTypePlugin type)
		{
			engine.IsDesign = false;
			Landero.RuntimeModel.PObjectPlugin obj = (Landero.RuntimeModel.PObjectPlugin)type.CreateInstance(engine, false);
			engine.IsDesign = true;
			this.defaultObjects.Add(type, obj);
			return obj;
		}


		/// <summary>
		/// インスタンスに対応するPObjectを返します。
		/// </summary>
		public Landero.RuntimeModel.PObjectPlugin GetPObject(ILanderoClass control)
		{
			Landero.RuntimeModel.PObject obj = Landero.RuntimeModel.PObject.jn(control);
			Landero.TypeModel.PTypePlugin ptype = (Landero.TypeModel.PTypePlugin)obj.LanderoType;
			if (!(this.defaultObjects.ContainsKey(ptype)))
			{
				this.CreateDefaultObject(ptype);
			}

			return (Landero.RuntimeModel.PObjectPlugin)obj;
		}


		/// <summary>
		/// インスタンスのプロパティの値を返します。
		/// </summary>
		public object GetProperty(Landero.RuntimeModel.PObject obj, string propertyName)
		{
			Landero.TypeModel.IPPropertyInfo propInfo = obj.LanderoType.jc(propertyName);
			Landero.ILanderoValue value = obj.jk(propInfo);

			return Landero.RuntimeModel.PConverter.ow(propInfo, value);
		}

		/// <summary>
		/// Returns the raw Landero value without conversion; OutputProperties needs this form to
		/// compare it with the default.
		/// </summary>
		private ILanderoValue GetPropertyValue(Landero.RuntimeModel.PObject obj, Landero.TypeModel.IPPropertyInfo propInfo)
		{
			Landero.ILanderoValue value = obj.jk(propInfo);

			return value;
		}


		/// <summary>
		/// インスタンスのプロパティの値を設定します。
		/// </summary>
		public void SetProperty(Landero.RuntimeModel.PObject obj, string propertyName, object value)
		{
			if (obj == null)
			{
				return;
			}

			ILanderoValue ipvalue;
			ipvalue = Landero.RuntimeModel.PConverter.ox(value);

			obj.SetPropertyValue(propertyName, ipvalue);
		}


		/// <summary>
		/// Points the engine at the construct's file, builds the construct object, and takes the
		/// window from the managed object behind its car member.
		/// </summary>
		private Landero.CoreLibrary.ウィンドウ LoadWindow(string szFormName)
		{
			engine.Refer(construct.LanderoFile);

			this.constructObject = new Landero.RuntimeModel.PObjectConstruct(engine, construct, false, this.objectFactory);
			this.windowObject = (Landero.RuntimeModel.PObjectPlugin)(this.constructObject.car);
			this.window = (Landero.CoreLibrary.ウィンドウ)(this.windowObject.ManagedObject);
			return this.window;
		}

		private void RunInitializeProcedure()
		{
			// Layout is suspended while the procedure's factory runs and resumed without a layout
			// pass. The callback returns false and the engine is stopped afterwards; the
			// procedure's factory becomes objectFactory. When no such procedure exists, the
			// engine's factory is used instead.
			if (this.construct.Procedures.bcy(InitializeProcedureName, out Landero.Model.Procedure procedure))
			{
				this.engine.Start(delegate(ScriptEngine runningEngine)
				{
					this.window.SuspendLayout();

					Landero.RuntimeModel.ProcedureObjectFactory receiver = new Landero.RuntimeModel.ProcedureObjectFactory(procedure, this.constructObject.caq);
					receiver.so();
					this.objectFactory = receiver;
					this.window.ResumeLayout(false);
					return false;
				});
				this.engine.Stop();

			}
			else
			{
				this.objectFactory = engine.th.caq;
			}
		}


		/// <summary>
		/// Components made through the loader host are created by the designer host and added to
		/// its container.
		/// </summary>
		internal object CreateDesignComponent(Type type)
		{
			System.ComponentModel.Design.Serialization.IDesignerLoaderHost loaderHost = this.LoaderHost;
			return loaderHost.CreateComponent(type) as Object;
		}


		/// <summary>
		/// Makes sure an entry procedure exists. If the initialization procedure is missing, it
		/// creates it and appends a call to it plus a block end to the entry procedure. It then
		/// writes two remark lines, the window's own properties (first word この), each child
		/// control, and finally the remaining container components.
		/// </summary>
		public void OutputCode()
		{
			Landero.Model.Procedure beginProc = construct.EntryCode;
			if (beginProc == null)
			{
				beginProc = construct.CreateFixedProcedure(Landero.Model.Procedure.ProcedureKinds.はじめ);
				construct.Procedures.Add(beginProc);
			}

			Landero.Model.Procedure initProc;
			if (!(construct.Procedures.bcy(InitializeProcedureName, out initProc)))
			{
				initProc = construct.CreateProcedure(InitializeProcedureName);
				beginProc.Add(Landero.Model.ModelBuilder.CreateNewLine());
				beginProc.AddLine(Landero.Model.ModelBuilder.boq(initProc));
				beginProc.Add(new Landero.Model.Statement.BlockEndStatement(Landero.Model.Statement.BlockTypes.手順));
			}
			initProc.Clear();
			initProc.AddRange(new Landero.Model.ICodeElement[]{ 
				Landero.Model.ModelBuilder.CreateNewLine(),
				Landero.Model.ModelBuilder.CreateInlineRemark("//この手順は自動生成されたものです"),
				Landero.Model.ModelBuilder.CreateNewLine(),
				Landero.Model.ModelBuilder.CreateInlineRemark("//編集しないでください"),
				Landero.Model.ModelBuilder.CreateNewLine()});

			Landero.TypeModel.PTypePlugin type = (Landero.TypeModel.PTypePlugin)this.windowObject.LanderoType;

			Landero.RuntimeModel.PObjectPlugin tempPObject = this.GetDefaultObject(type);

			this.outputObjects.Clear();

			// Components that are not controls are written into a separate list and inserted at
			// this index, so they come after the header remarks but before the window's property
			// statements.
			int procInsert = initProc.Statements.Count;

			this.OutputProperties(0, initProc.Statements, "この", this.windowObject, tempPObject, type, this.window.Name);

			System.Collections.IList children = this.window.Children;
			for (int i = 0; i < children.Count; i++)
			{
				this.OutputObject(1, initProc.Statements, children[i], null);
			}

			// The window itself sits in its container's Components, so recording it here keeps the
			// component pass from emitting it.
			this.outputObjects.Add(this.window);

			ComponentCollection cc = this.window.Container.Components;
			Landero.Model.StatementCollection sc = new Landero.Model.StatementCollection();
			for (int i = 0; i < cc.Count; i++)
			{
				// Only components that are neither direct controls of the window nor already
				// written (for example through a collection property) are emitted here.
				if (!(this.window.Controls.Contains(cc[i] as System.Windows.Forms.Control)) &&
					!(this.outputObjects.Contains(cc[i])))
				{
					this.OutputObject(1, sc, cc[i], null);
				}
			}
			if (sc.Count != 0)
			{
				initProc.Statements.InsertRange(procInsert, sc);
			}

			// Closes the procedure body that was reopened by Clear.
			initProc.Add(Landero.Model.ModelBuilder.CreateBlockEnd(Landero.Model.Statement.BlockTypes.手順));
		}


		private Landero.RuntimeModel.PObjectPlugin GetDefaultObject(Landero.TypeModel.PTypePlugin type)
		{
			Landero.RuntimeModel.PObjectPlugin tempPObject;
			if (!defaultObjects.TryGetValue(type, out tempPObject))
			{
				tempPObject = this.CreateDefaultObject(type);
			}
			return tempPObject;
		}


		/// <summary>
		/// Objects that are neither a Control nor an IContainerItem, and objects with an empty
		/// name, produce nothing. Example: a Foo named b1 with parentName "w1の項目" yields the words
		/// b1, という, Foo, を, w1の項目, へ, 作る. Properties follow when the object is an ILanderoClass,
		/// and children follow when it is an IObjectContainer.
		/// </summary>
		private void OutputObject(int tabCount, Landero.Model.StatementCollection sc, object obj, string parentName)
		{
			string name;
			if (obj is System.Windows.Forms.Control)
			{
				name = (obj as System.Windows.Forms.Control).Name;
			}
			else if (obj is IContainerItem) // コントロールではないがILanderoClassは継承しているオブジェクト
			{
				name = (obj as IContainerItem).Name;
			}
			else
			{
				return;
			}

			if (name.Length == 0)
			{
				return;
			}

			AppendIndent(tabCount, sc);

			// 「（親の名前）の（名前）という（コントロールの種類）を作る」
			if (parentName == null)
			{
				sc.asb(this.modelBuilder.CreateStatement(new string[] { 
					name, "という", obj.GetType().Name, "を", 
					"作る" }));
			}
			else
			{
				sc.asb(this.modelBuilder.CreateStatement(new string[] { 
					name, "という", obj.GetType().Name, "を", 
					parentName, "へ", 
					"作る" }));
			}
			this.outputObjects.Add(obj);
			if (obj is ILanderoClass)
			{
				this.OutputProperties(tabCount, sc, obj as ILanderoClass, name);
			}

			if (obj is IObjectContainer)
			{
				OutputChildren(tabCount, sc, obj as IObjectContainer, name);
			}
		}

		/// <summary>
		/// Children go one indent level deeper. An IContainerItem without コード出力Attribute gets a 作る
		/// statement and its properties, with no recursion. With the attribute, the statement uses
		/// its CreationVerb and recursion continues with the parent path extended as "parentの
		/// name". Other ILanderoClass children are written only when they lack the attribute, and
		/// they use parentObject.Name as the parent.
		/// </summary>
		private void OutputChildren(int tabCount, Landero.Model.StatementCollection sc, IObjectContainer parentObject, string parentName)
		{
			tabCount++;
			foreach (object child in ((IObjectCollection)parentObject).Children)
			{
				object[] obj = child.GetType().GetCustomAttributes(typeof(コード出力Attribute), true);
				if (child is IContainerItem)
				{
					IContainerItem item = child as IContainerItem;
					AppendIndent(tabCount, sc);

					if (obj.Length == 0)
					{
						sc.asb(this.modelBuilder.CreateStatement(new string[] { 
						item.Name, "という", child.GetType().Name, "を", 
						parentName, "へ",
						"作る" }));
						this.outputObjects.Add(child);
						this.OutputProperties(tabCount, sc, (ILanderoClass)item, item.Name);
					}
					else
					{
						コード出力Attribute atr = obj[0] as コード出力Attribute;
						sc.asb(this.modelBuilder.CreateStatement(new string[] { 
						item.Name, "という", child.GetType().Name, "を", 
						parentName, "へ", 
						atr.CreationVerb }));
						this.outputObjects.Add(item);
						this.OutputProperties(tabCount, sc, (ILanderoClass)item, item.Name);

						if (child is IObjectContainer)
						{
							string childParentName = parentName + "の" + item.Name;
							this.OutputChildren(tabCount, sc, child as IObjectContainer, childParentName);
						}
					}
				}
				else if (child is ILanderoClass)
				{
					System.Windows.Forms.Control makeControl = child as System.Windows.Forms.Control;
					if (obj.Length == 0)
					{
						AppendIndent(tabCount, sc);
						sc.asb(this.modelBuilder.CreateStatement(new string[] { 
							makeControl.Name, "という", child.GetType().Name, "を", 
							parentObject.Name, "へ", 
							"作る" }));
						this.outputObjects.Add(makeControl);
						this.OutputProperties(tabCount, sc, child as ILanderoClass, makeControl.Name);
					}
				}
			}
		}


		/// <summary>
		/// Any exception while generating one object's properties is shown in a message box rather
		/// than rethrown, so generation carries on with the remaining objects.
		/// </summary>
		private void OutputProperties(int tabCount, Landero.Model.StatementCollection sc, ILanderoClass control, string controlName)
		{
			Landero.RuntimeModel.PObjectPlugin tempPObject = this.GetPObject(control);
			if (tempPObject == null)
			{
				return;
			}

			Landero.TypeModel.PTypePlugin type = (Landero.TypeModel.PTypePlugin)tempPObject.LanderoType;

			Landero.RuntimeModel.PObjectPlugin tempDefaultPObject = this.GetDefaultObject(type);
			try
			{
				this.OutputProperties(tabCount, sc, "その", tempPObject, tempDefaultPObject, type, controlName);
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show("「" + type.Name + "」のプログラムの生成中にエラーが発生しました。\n" + e.ToString(),
					"エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}


		/// <summary>
		/// Only designer-visible properties are written. The first collection property whose value
		/// is a plain IObjectCollection (not a container) emits its children as objects under
		/// "owner name の property name". After that, firstWord becomes controlName plus の for the
		/// remaining properties. A null or container collection falls through to the checks below.
		/// Read-only properties and 名前 are skipped, because the name already appears in the
		/// creation statement.
		/// </summary>
		private void OutputProperties(int tabCount, Landero.Model.StatementCollection sc, string firstWord, Landero.RuntimeModel.PObjectPlugin obj, Landero.RuntimeModel.PObjectPlugin defaultObj, Landero.TypeModel.PType type, string controlName)
		{
			tabCount++;
			// 「（firstWord）の（名前）の（コントロールの種類）の（プロパティ名）を（設定値）にする」

			List<System.Collections.Generic.ICollection<Landero.TypeModel.IPPropertyInfo>> allPropertyCollections = new List<System.Collections.Generic.ICollection<Landero.TypeModel.IPPropertyInfo>>();
			allPropertyCollections.Add(type.GetPropertiesNoDuplicate(true));

			foreach (System.Collections.Generic.ICollection<Landero.TypeModel.IPPropertyInfo> propertyCollection in allPropertyCollections)
			{
				foreach (Landero.TypeModel.PPropertyInfoPlugin propInfo in propertyCollection)
				{
					if (propInfo.VisibleOnDesigner)
					{
						if (typeof(Landero.IObjectCollection).IsAssignableFrom(propInfo.ManagedType))
						{
							Landero.IObjectCollection collection = this.GetProperty(obj, propInfo.Name) as Landero.IObjectCollection;
							if (!(collection == null || collection is IObjectContainer))
							{
								string parentName = ((System.Windows.Forms.Control)obj.ManagedObject).Name;
								System.Collections.IList children = collection.Children;
								for (int j = 0; j < children.Count; j++)
								{
									this.OutputObject(tabCount, sc, children[j], parentName + "の" + propInfo.Name);
								}

								// For the window this turns この into the window's name followed by
								// の, so later statements name it explicitly.
								firstWord = controlName + "の";
								continue;
							}
						}
						else if (!propInfo.PropertyInfo.CanWrite)
						{
							continue;
						}

						if (propInfo.Name == "名前")
						{
							continue;
						}

						// A property holding another control is written as a reference to that
						// control's name, whatever the default holds.
						if (typeof(ILanderoClass).IsAssignableFrom(propInfo.ManagedType))
						{
							object propValue = this.GetProperty(obj, propInfo.Name);
							if (propValue is System.Windows.Forms.Control)
							{
								AppendIndent(tabCount, sc);
								Landero.Model.IStatement statement = this.modelBuilder.CreateStatement(new string[] { 
									firstWord + propInfo.Name, "を", ((System.Windows.Forms.Control)propValue).Name, "に", 
									"変える" });
								sc.asb(statement);
							}
						}
						else
						{
							Landero.RuntimeModel.ComparableValue propValue = this.GetPropertyValue(obj, propInfo) as Landero.RuntimeModel.ComparableValue;
							Landero.RuntimeModel.ComparableValue defValue;
							if (defaultObj == null)
							{
								defValue = null;
							}
							else
							{
								defValue = this.GetPropertyValue(defaultObj, propInfo) as Landero.RuntimeModel.ComparableValue;
							}
							if (propValue != null)
							{
								// A value is written when no default value exists or when
								// objectFactory.xr reports that it is not Equal to the default. A
								// null current value is never written. Example: with firstWord その
								// and property P, the words are その P, を, the scriptGenerator.bix
								// text of the value, に, 変える.
								if (defValue == null || !this.objectFactory.xr(propValue, defValue, Landero.Parser.CompareTypes.Equal))
								{
									AppendIndent(tabCount, sc);
									Landero.Model.IStatement statement = this.modelBuilder.CreateStatement(new string[] { 
										firstWord + propInfo.Name, "を", this.scriptGenerator.bix(propValue), "に", 
										"変える"});
									sc.asb(statement);
								}
							}

						}
					}
				}

			}
		}

		/// <summary>
		/// Adds one tab space element per level, so a tabCount of 2 puts two tabs before the
		/// statement.
		/// </summary>
		private static void AppendIndent(int tabCount, Landero.Model.StatementCollection sc)
		{
			for (int i = 0; i < tabCount; i++)
			{
				sc.Add(Landero.Model.ModelBuilder.CreateSpace("\t"));
			}
		}

		#region forDesignMode


		#region IDesignerLoaderService
		/// <summary>
		/// Flushing writes nothing; the construct's script is regenerated only when OutputCode is
		/// called.
		/// </summary>
		protected override void PerformFlush(IDesignerSerializationManager serializationManager)
		{
		}


		/// <summary>
		/// The window is added to the host container under the construct's name. Layout stays
		/// suspended while the initialization procedure runs, so layout happens once after every
		/// control exists. EndLoad is then reported as successful with no errors.
		/// </summary>
		protected override void PerformLoad(IDesignerSerializationManager serializationManager)
		{
			IDesignerLoaderHost loaderHost = this.LoaderHost;
			string formName = construct.Name;

			// Create a form.
			System.Windows.Forms.Form newForm = LoadWindow(formName);
			if (newForm == null)
			{
				return;
			}

			newForm.TopLevel = false;
			newForm.Text = formName;
			loaderHost.Container.Add(newForm, formName);
			newForm.SuspendLayout();
			this.RunInitializeProcedure();
			newForm.ResumeLayout();


			loaderHost.EndLoad("", true, null);
		}
		#endregion

		#endregion
	}


}
