namespace Landero.Compiler
{
    public enum CompileKind
    {
        /// <summary>
        /// The first member is 0, so an unset CompileKind means Executable.
        /// </summary>
        Executable,
        Library,
        Console,
        Test
    }
}
