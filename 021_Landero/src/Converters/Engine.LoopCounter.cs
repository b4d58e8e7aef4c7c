namespace Converters
{
    partial class ScriptScope
    {
        [System.Runtime.CompilerServices.SpecialName]
        internal int CallDepth()
        {
            return StepCount;
        }
    }
}
