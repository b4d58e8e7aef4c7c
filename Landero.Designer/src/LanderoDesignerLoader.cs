/*
 * Loads a Landero construct onto a Windows Forms design surface by building a live instance of it
 * and running its initialization procedure through the script engine, so the controls that script
 * makes appear as designable components. The constructor sets up a ScriptEngine whose references
 * come from the file's plugins, or from the standard set when the file lists none. Construct must
 * be set before PerformLoad runs. PerformLoad creates the instance, adds it to the host container,
 * runs EntryPoint while keeping each new control's Text, and ends the load with an error when the
 * procedure fails. OutputCode regenerates procedure code and reports whether the procedure's
 * script text has changed since it was last recorded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Typed;
using Landero.WinControl;
using brirevo;

namespace Landero.Designer
{
    public class LanderoDesignerLoader : BasicDesignerLoader, IPDesignerSite, IIreHostService
    {
        /// <summary>
        /// True only while PerformLoad is running; readable and settable through IsLoading.
        /// </summary>
        private bool isLoading;
        private readonly ScriptEngine engine;
        private readonly ScriptGenerator scriptTextGenerator;
        private Construct construct;
        private PObjectConstruct form;
        private ICustomClassMaker customClassMaker;
        private PInteractive interactive;
        internal const string InitializeProcedureName = "初期化する";
        /// <summary>
        /// Script text of the initialization procedure as last loaded or output; OutputCode
        /// compares the current text with it to detect edits.
        /// </summary>
        private string mark;
        /// <summary>
        /// When true, CreateComponent uses Activator instead of the designer host, so the component
        /// is not added to the host's container.
        /// </summary>
        internal bool createDirectly;

        public LanderoDesignerLoader(LanderoFile rdr, ICustomClassMaker customMaker)
        {
            this.customClassMaker = customMaker;
            this.scriptTextGenerator = new ScriptGenerator();
            var manager = new PluginManager();
            {
                    // Plugins listed by the file are looaded from the file's own directory, and
                    // their members are loaded right away.
                    if (rdr.Plugins.Count != 0)
                    {
                        manager.AddPluginPath(FileUtils.OnlyDirectory(rdr.FullPath));
                        foreach (var item in rdr.Plugins)
                        {
                            var @namespace = manager.Load(item.FileName, false);
                            // A null result from Load is skipped, so the other plugins still load.
                            if (@namespace != null)
                            {
                                rdr.References.Add(@namespace);
                                @namespace.LoadMember(false);
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in PluginManager.GetStandards())
                        {
                            rdr.References.Add(item);
                        }
                    }
            }
            this.engine = new ScriptEngine();
            this.engine.PluginManager = manager;
            this.interactive = engine.CreateInteractive(rdr);
            this.engine.AddService(this);
            this.engine.SetDreamer();
        }

        public PObjectPlugin GetPObject(ILanderoClass control)
        {
            var obj = PObjectPlugin.CreateFrom(engine, control);
            var p = (PTypePlugin)obj.LanderoType;
            return obj;
        }

        /// <summary>
        /// Stores the new instance both in the interactive session and in the form field, which
        /// EntryPoint and OutputCode read later. The cast throws InvalidCastException when the
        /// managed object is not a Control.
        /// </summary>
        private global::System.Windows.Forms.Control CreateForm(global::System.String formName)
        {
            this.engine.Refer(this.construct.LanderoFile, false);
            PObjectConstruct form = this.construct.CreateInstance(this.engine, true);
            this.interactive.SetVariableValue(null, form);
            this.form = form;
            return (Control)this.form.ManagedObject;
        }

        internal void ReloadDesign()
        {
            this.Reload(ReloadOptions.Force);
        }

        private bool EntryPoint()
        {
            // とりあえず手順検索
            bool succeed = true;
            Landero.Model.Procedure procedure;
            // Without this procedure, succeed stays true, so a construct with no initialization
            // procedure still loads.
            if (this.construct.Procedures.TryGetProcedure(InitializeProcedureName, out procedure))
            {
                var control = (global::System.Windows.Forms.Control)this.form.ManagedObject;
                this.interactive.Start(e => {
                    succeed = this.form.Run(procedure);
                    return false;
                });
            }
            // The out value is checked rather than the TryGetProcedure result. mark is set even
            // when the run failed, so it matches the text that was loaded.
            if (procedure != null)
            {
                this.mark = this.scriptTextGenerator.GenerateString(procedure.Statements);
            }
            return succeed;
        }

        public object CreateComponent(Type classType)
        {
            if (this.createDirectly)
            {
                return Activator.CreateInstance(classType, null);
            }
            return this.LoaderHost.CreateComponent(classType);
        }

        /// <summary>
        /// Regenerates procedures first, then returns true only if the initialization procedure's
        /// text differs from mark, and updates mark. For example, if the load recorded text A and
        /// generation yields B, it returns true with mark = B, and a second call without edits
        /// returns false.
        /// </summary>
        public bool OutputCode()
        {
            var builder = new CodeGenerator(this.construct, form.Inheritance as PObjectPlugin, engine, this.customClassMaker);
            builder.GenerateProcedure();
            if (construct.Procedures.TryGetProcedure(InitializeProcedureName, out var procedure))
            {
                var script = scriptTextGenerator.GenerateString(procedure.Statements);
                if (this.mark != script)
                {
                    mark = script;
                    return true;
                }
            }
            return false;
        }

        protected override void PerformFlush(IDesignerSerializationManager serializationManager)
        {
        }

        protected override void PerformLoad(IDesignerSerializationManager serializationManager)
        {
            var host = this.LoaderHost;
            this.isLoading = true;
            string typeName = this.construct.Name;
            global::System.Windows.Forms.Control form = CreateForm(typeName);
            bool flag;
            List<string> errorList = null;
            if (form != null)
            {
                // A top-level window cannot be parented inside the design surface, so it is made a
                // child control first.
                if (form is Landero.WinControl.ウィンドウ)
                {
                    ((Landero.WinControl.ウィンドウ)form).TopLevel = false;
                }
                form.Text = typeName;
                host.Container.Add(form, typeName);

                // Layout is suspended while the script adds controls, so it is done once at
                // ResumeLayout.
                form.SuspendLayout();
                // Mono's ControlDesigner gives a control its site's name as its Text when it is sited; a part the script
                // makes keeps the Text the script gave it (a text box whose script sets no 内容 stays empty).
                var changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                string text = null;
                // One shared variable is enough because Adding and Added fire in pairs around each
                // single component. Adding saves the Text the script set, and Added puts it back
                // after siting.
                ComponentEventHandler adding = (sender, e) => text = (e.Component as Control)?.Text;
                ComponentEventHandler added = (sender, e) => { if (e.Component is Control) ((Control)e.Component).Text = text; };
                changeService.ComponentAdding += adding;
                changeService.ComponentAdded += added;
                flag = EntryPoint();
                // The handlers are detached right after the script, so controls added later
                // through the designer get normal site-name Text.
                changeService.ComponentAdding -= adding;
                changeService.ComponentAdded -= added;
                form.ResumeLayout();
                if (!flag)
                {
                    errorList = new List<string>();
                    errorList.Add(string.Format("「{0}」手順で発生するエラーを修正するまで、ウィンドウの設計画面が表示できません。", InitializeProcedureName));
                }
            }
            else
            {
                flag = false;
            }
            // Passes success or failure to the host; errorList stays null both on success and when
            // no form was created.
            host.EndLoad("", flag, errorList);
            this.isLoading = false;
        }

        public void NotifySetPropertyValue(IPObject pobject, PPropertyInfoPlugin propertyInfo, ILanderoValue value)
        {
            // Property changes made in the designer are forwarded to the custom class maker given
            // to the constructor.
            this.customClassMaker.NotifySetPropertyValue(pobject, propertyInfo, value);
        }

        public void Close()
        {
        }

        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }
            set
            {
                this.isLoading = value;
            }
        }

        public Landero.Model.Construct Construct
        {
            get
            {
                return this.construct;
            }
            set
            {
                this.construct = value;
            }
        }
    }
}
