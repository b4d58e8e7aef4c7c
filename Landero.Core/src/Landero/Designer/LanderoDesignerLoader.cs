/*
 * Loads the form being edited into a Windows Forms design surface. The constructor loads the
 * plugins the file lists, or references the standard namespaces when it lists none, and prepares a
 * design-mode ScriptEngine. PerformLoad then builds the form object from the construct, adds it to
 * the host container, runs the construct's 初期化する procedure with layout suspended, and ends the
 * load. OutputCode afterwards hands the construct, the root plugin object and the scope left by
 * the initializer to a generator. Property changes and custom object creation are passed on to the
 * ICustomClassMaker.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

using System.Windows.Forms;


using Landero.Model;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.Designer
{
    /// <summary>
    /// LanderoFileからコンポーネントを読み込む、BasicDesignerLoaderのサブクラスです。
    /// </summary>
	public class LanderoDesignerLoader : BasicDesignerLoader
    {
        /// <summary>
        /// Procedure name used for the form initializer; RunInitializer looks the procedure up with
        /// the same literal text.
        /// </summary>
        internal const string 初期化する = "初期化する";
        readonly ScriptEngine engine;
        readonly ScriptGenerator codeGenerator;
        /// <summary>
        /// Set in the constructor and read by PerformLoad, RunInitializer and OutputCode.
        /// </summary>
        Construct editContract;
        /// <summary>
        /// Filled by LoadDesignForm; RunInitializer and OutputCode read it, so PerformLoad must run
        /// before either of them.
        /// </summary>
        PObjectConstruct pobj;
        /// <summary>
        /// The scope kept from the initializer run; OutputCode falls back to engine.avz.cob while
        /// it is still null.
        /// </summary>
        dl execution;
        ICustomClassMaker customMaker;

        /// <summary>
        /// 新しくLanderoDesignerLoaderのインスタンスを初期化します。
        /// </summary>
        /// <param name="editConstruct">編集中のコンストラクト</param>
        /// <param name="customMaker">カスタムクラスメーカ</param>
		public LanderoDesignerLoader(Construct editConstruct, ICustomClassMaker customMaker)
        {
            //今編集しているコントラクト
            this.editContract = editConstruct;

            //カスタムクラスメーカ
            this.customMaker = customMaker;

            //コードジェネレータ作成
            codeGenerator = new ScriptGenerator();

            //このファイルを読み込んで、コントラクトを作る
            var pFile = editConstruct.LanderoFile;				//このエディタが管理するファイル

            var pm = new PluginManager();

            // A file that lists plugins gets only those, searched for in the file's own folder;
            // otherwise every standard namespace is referenced instead.
            if (pFile.Plugins.Count != 0)//プロデュール既定のプラグインを初期ロードするのをやめて、全部設定で読み込む
            {
                pm.AddPluginPath(brirevo.FileUtils.OnlyDirectory(editConstruct.LanderoFile.FullPath));
                foreach (var f in pFile.Plugins)
                {
                    var namespc = pm.Load(f.FileName, false);//LoadLateはないのでfalse
                    // A null result from Load is skipped without adding a reference or loading
                    // members.
                    if (namespc != null)
                    {
                        pFile.References.Add(namespc);
                        namespc.LoadMember(false);
                    }
                }
            }
            else
            {
                foreach (var namespc in PluginManager.GetStandards())
                    pFile.References.Add(namespc);
            }



            //エンジン初期化(for Update and executev)
            engine = new ScriptEngine();
            engine.PluginManager = pm;
            engine.awp(pFile);//LanderoFileのランタイムを作る
            engine.IsDesign = true;			//デザインの為、エントリーポイントをGetNeedScope以下、今時でいいのかちょっと怪しいが
            engine.awa = this;
            engine.SetDreamer();			//依存者登録しない

            //ここまで
        }

        /// <summary>
        /// デザイナ上で使われるオブジェクトを取得します
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public PObjectPlugin GetPObject(ILanderoClass control)
        {
            // Looks up the object for the control with PObject.bce and returns it as a
            // PObjectPlugin.
            var pobj = PObject.bce(control);
            var pobjplugin = pobj as PObjectPlugin;
            var ptypeplugin = pobjplugin.LanderoType as PTypePlugin;
            return pobjplugin;//ドリーマは登録しない
        }

        private CoreLibrary.ウィンドウ LoadDesignForm(string rootClassNameSpace)
        {
            engine.Refer(editContract.LanderoFile, false);

            //コントラクトを展開
            pobj = new PObjectConstruct(engine, editContract, false, engine.avz.cob);

            // The result is null when the construct's managed object is not a ウィンドウ, and
            // PerformLoad then stops without adding anything to the host.
            var r = pobj.ManagedObject as CoreLibrary.ウィンドウ;
            //識別者宣言
            engine.RootScope.cae.Add(editContract, pobj);

            return r;
        }

        private void RunInitializer()
        {
            //宣言を探す
            Procedure entryPoint;
            // A construct without 初期化する leaves execution null, so OutputCode later uses the
            // engine's avz.cob scope.
            if (editContract.Procedures.ahf("初期化する", out entryPoint))
            {
                //新しい名スペースで実行
                var designForm = pobj.ManagedObject as CoreLibrary.ウィンドウ;
                // The initializer runs through engine.Start for the procedure's file. Inside the
                // callback, the form's layout is suspended, the procedure runs with an empty
                // argument array, and layout resumes without forcing a layout pass.
                engine.Start(entryPoint.Construct.LanderoFile,
                                    (ScriptEngine) =>
                                    {
                                        //デザインフォームのレイアウトを停止
                                        designForm.SuspendLayout();

                                        var fs = new fg(entryPoint, pobj.cob);
                                        fs.caz(new ILanderoValue[0]);

                                        // Kept so that OutputCode hands this scope to the
                                        // generator.
                                        execution = fs;

                                        //デザインフォームのレイアウトを再開
                                        designForm.ResumeLayout(false);

                                        return false;
                                    }
                );
            }
        }

        internal object CreateComponent(Type a)
        {
            // Components are created through the designer host, which also adds them to its
            // container.
            var host = LoaderHost;
            return host.CreateComponent(a);
        }

        /// <summary>
        /// コードを出力する為のプロダクションを出力します
        /// </summary>
        public void OutputCode()
        {
            // With no initializer run, the engine's avz.cob scope is used instead; pobj must
            // already be set by PerformLoad.
            if (execution == null)
                execution = engine.avz.cob;

            var generator = new fv(editContract, pobj.coc as PObjectPlugin, execution, customMaker);
            generator.cia();
        }

        /// <summary>
        /// 書き出しを行います。何もしません。
        /// </summary>
        /// <param name="serializationManager"></param>
        protected override void PerformFlush(IDesignerSerializationManager serializationManager)
        {
        }

        /// <summary>
        /// デザインフォームを作成し、読み込みます。
        /// </summary>
        /// <param name="serializationManager"></param>
        protected override void PerformLoad(IDesignerSerializationManager serializationManager)
        {
            var host = LoaderHost;

            string rootClassNameSpace = editContract.Name;
            var designForm = LoadDesignForm(rootClassNameSpace);
            // On this early return, the form is not added to the container and EndLoad is not
            // called.
            if (designForm == null)	//見つからなかったら何もしない
                return;

            // Before the host takes the form, it is made a non-top-level control and titled with
            // the construct name.
            designForm.TopLevel = false;	//トップレベルじゃない
            designForm.Text = rootClassNameSpace;

            // The form is added to the designer's container under the construct name.
            host.Container.Add(designForm, rootClassNameSpace);

            // Layout stays suspended while the initializer builds the controls. RunInitializer
            // suspends and resumes layout again inside, and the outer ResumeLayout here performs
            // the pending layout.
            designForm.SuspendLayout();

            RunInitializer();

            designForm.ResumeLayout();

            // Ends the load as successful, with an empty base class name and no error list.
            host.EndLoad("", true, null);//デザイナ処理
        }

        /// <summary>
        /// プロパティが変更された際に、呼ばれます
        /// 主にデザイナを使っている時に使われます。
        /// </summary>
        /// <param name="po"></param>
        /// <param name="ppi"></param>
        /// <param name="pv"></param>
        internal void NotifyPropertyValue(PObject po, PPropertyInfoPlugin ppi, ILanderoValue pv)
        {
            // Property changes go straight to the custom class maker given at construction.
            customMaker.NotifySetPropertyValue(po, ppi, pv);
        }

        public IComponent GetCustomObject(PObject pobject)
        {
            return customMaker.GetCustomObject(pobject);
        }
    }
}
