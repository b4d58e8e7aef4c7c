/*
 * Exposes a procedure parameter to scripts as a プロデル仮引数 object. Its name, type name and particle
 * are read from, and written through to, the wrapped ProcedureParameter. Changes made here are
 * therefore seen by the procedure model itself, and 名前 returns an empty string when the parameter
 * has no variable yet.
 */
using System;
using Landero.Model;
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.CoreLibrary
{
    [種類("プロデル仮引数", LoadMode = ClassLoadMode.Developer)]
    public class プロデルParamater : ILanderoClass
    {
        ProcedureParameter parameter;
        internal プロデルParamater(ProcedureParameter parameter)
        {
            this.parameter = parameter;
        }
        public string 名前
        {
            get { return this.parameter.Variable != null ? this.parameter.Variable.Name : ""; }
            set { this.parameter.Variable.Name = value; }
        }
        public string 型
        {
            get { return this.parameter.Variable.ValueType.Name; }
        }
        public string 助詞
        {
            get { return this.parameter.Particle; }
            set { this.parameter.Particle = value; }
        }
    }
}
