/*
 * Describes a script Procedure as a PMethodInfo, so script procedures can be matched like other
 * methods. The verb names, complements, default particle and declaring construct are all fixed in
 * the constructor from the procedure and its parameters.
 */
using System;
using System.Text;

using Landero.Model;

namespace Landero.TypeModel
{
    public class PMethodInfoProcedure : PMethodInfo
    {
        readonly string Name;
        readonly string Name3;
        readonly IComplement[] complements;
        readonly string particle;
        public readonly Procedure Procedure;
        readonly Construct construct;

        internal PMethodInfoProcedure(Procedure procedure)
        {
            Name = procedure.Name;
            // The romanized form is listed before Name in Verbs.
            Name3 = Romanizer.Convert(Name);
            construct = procedure.Construct;
            this.Procedure = procedure;
            var pparameters = procedure.Parameters;
            complements = new IComplement[pparameters.Length];

            // Each parameter yields one complement, in order. A parameter with particle "の"
            // becomes a DefaultParticleInfo and sets DefaultParticle, and one without a variable
            // becomes a FormalComplement of its particle. A variable named "これ" or "自分" gives a
            // ReceiverComplement tied to the declaring construct, and any other variable gives a
            // ParameterComplement carrying the parameter's IsEssential flag.
            for (var i = 0; i < pparameters.Length; i++)
            {
                if (pparameters[i].Particle == "の")
                {
                    particle = "の";
                    complements[i] = new DefaultParticleInfo(pparameters[i]);
                }
                else
                {
                    if (pparameters[i].Variable == null)
                    {
                        complements[i] = new FormalComplement(pparameters[i].Particle);
                    }
                    else
                    {
                        switch (pparameters[i].Variable.Name)
                        {
                            case "これ":
                            case "自分":
                                    complements[i] = new ReceiverComplement(pparameters[i], construct as IPType);
                                    break;
                            default:
                                var para = new ParameterComplement(pparameters[i]);
                                para.IsEssential = pparameters[i].IsEssential;
                                complements[i] = para;
                                break;
                        }
                    }
                }
            }
        }

        public override string Verb
        {
            get { return Name; }
        }

        public override string[] Verbs
        {
            get { return new string[] { Name3, Name }; }
        }

        public override string DefaultParticle
        {
            get { return particle; }
        }

        public override bool NotCutSuffix
        {
            get { return Procedure.NotCutSuffix; }
        }

        public override IComplement[] Complements
        {
            get { return complements; }
        }

        public override PType DeclaringType
        {
            get { return construct; }
        }

        /// <summary>
        /// Every procedure is reported as returning a value.
        /// </summary>
        public override bool HasReturnValue
        {
            get { return true; }
        }

        public override MemberAccessTypes MemberAccess
        {
            get { return Procedure.MemberAccess; }
        }

        public override string ToString()
        {
            // Joins the display name and the declaring construct's name with "@".
            return string.Format("{0}@{1}", Procedure.DisplayName, construct.Name);
        }
    }
}
