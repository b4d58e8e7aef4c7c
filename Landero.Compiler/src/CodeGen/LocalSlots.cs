/*
 * Bundles two emitted locals and one emitted field into a single value.
 */
using System.Reflection.Emit;

namespace CodeGen
{
    internal struct LocalSlots
    {
        public LocalBuilder FirstLocal;

        public LocalBuilder SecondLocal;

        public FieldBuilder TargetField;
    }
}
