/*
 * Describes one argument slot of a procedure: its name, value type, the particles that can
 * introduce it, whether it is required, and whether its argument is evaluated. A slot is built
 * either from a .NET method parameter (ParameterInfo) or from a script procedure's
 * ProcedureParameter. DefaultParticleInfo exposes both ways publicly, and ReceiverComplement
 * reports its slot as always essential.
 */
using System;
using System.Text;
using System.Reflection;
using Landero.Model;

namespace Landero.TypeModel
{
    public class ParameterComplement : IComplement
    {
        private string[] _particles = null;
        public readonly string ParameterName;
        private bool _isEssential = false;
        /// <summary>
        /// Set to true for any type other than PLiteral on the particle-array paths. Slots built
        /// from a ProcedureParameter never pass through that constructor, so they keep false.
        /// </summary>
        public readonly bool IsEval = false;
        protected IPType valueType;

        public object DefaultValue;

        private ParameterComplement(string parameterName, IPType valueType)
        {
            this.ParameterName = parameterName;
            this.valueType = valueType;
        }
        protected ParameterComplement(string[] particles, string parameterName, IPType valueType)
            : this(parameterName, valueType)
        {
            this._particles = particles;
            // Compares against the PTypeManaged instance for PLiteral by reference.
            if (valueType != PTypeManaged.GetInstance(typeof(PLiteral))) this.IsEval = true;
        }
        /// <summary>
        /// The chained constructor runs its check against a null type first. Both fields are then
        /// set again here from parameterInfo.ParameterType, so a PLiteral parameter ends with
        /// IsEval false.
        /// </summary>
        internal ParameterComplement(string[] particleStrings, ParameterInfo parameterInfo)
            : this(particleStrings, parameterInfo.Name, null)
        {
            valueType = PTypeManaged.GetInstance(parameterInfo.ParameterType);
            this.IsEval = parameterInfo.ParameterType != typeof(PLiteral);
        }
        /// <summary>
        /// Takes the name and type from the parameter's variable and expands its Particle.
        /// parameter.IsEssential is not copied, so the slot stays non-essential unless it is set
        /// later.
        /// </summary>
        internal ParameterComplement(ProcedureParameter parameter)
            : this(parameter.Particle, parameter.Variable, parameter.Variable.ValueType)
        { }
        protected ParameterComplement(string particleString, PVariable parameterVariable, IPType valueType)
            : this(parameterVariable.Name, valueType)
        {
            MakeParticles(particleString);
        }
        /// <summary>
        /// へ and に are interchangeable, so either one gives {"へ", "に"}; any other particle gives a
        /// one-element array, for example を gives {"を"}.
        /// </summary>
        private void MakeParticles(string e)
        {
            if (e == "へ" || e == "に") 
                this._particles = new string[2] { "へ", "に" };
            else 
                this._particles = new string[1] { e };
        }
        public virtual bool IsEssential
        {
            get { return this._isEssential; }
            set { this._isEssential = value; }
        }
        public string[] Particles
        {
            get { return this._particles; }
        }
        public IPType ValueType
        {
            get { return this.valueType; }
        }
        /// <summary>
        /// Type T, name x and particles へ and に give T である【x】へ,に without the space; the type part
        /// is left out when there is no type or it has no name.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.valueType != null && this.valueType.Name != null)
            {
                sb.Append(this.valueType.Name + "である");
            }
            sb.Append("【" + ParameterName + "】");
            sb.Append(String.Join(",", Particles));
            return sb.ToString();
        }
        /// <summary>
        /// Returns the first particle, so the へ/に pair yields へ; an empty array yields the
        /// placeholder (助詞なし).
        /// </summary>
        public string ParticleText
        {
            get 
            {
                if (Particles.Length > 0)
                    return Particles[0];
                else
                    return "(助詞なし)";
            }
        }
    }
    /// <summary>
    /// Adds nothing to ParameterComplement; it only makes its two construction paths public.
    /// </summary>
    public class DefaultParticleInfo : ParameterComplement
    {
        public DefaultParticleInfo(string[] particleNames, ParameterInfo parameterInfo)
            : base(particleNames, parameterInfo) 
        {
 
        }
        public DefaultParticleInfo(ProcedureParameter parameter) : base(parameter) { }
    }
    public class ReceiverComplement : ParameterComplement
    {
        /// <summary>
        /// On this path the name is always 自分, whatever the particles are.
        /// </summary>
        public ReceiverComplement(string[] particleStrings, IPType valueType) : base(particleStrings, "自分", valueType) { }
        /// <summary>
        /// Takes the value type as its own argument instead of from the parameter's variable,
        /// unlike ParameterComplement(ProcedureParameter).
        /// </summary>
        public ReceiverComplement(ProcedureParameter parameter, IPType valueType)
            : base(parameter.Particle, parameter.Variable, valueType) 
        {
        }

        /// <summary>
        /// Always reports essential. The setter still stores into the base field, which this getter
        /// never reads.
        /// </summary>
        public override bool IsEssential
        {
            get
            {
                return true;
            }
            set
            {
                base.IsEssential = value;
            }
        }
    }
}
