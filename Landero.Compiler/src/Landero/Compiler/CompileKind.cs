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
        Test,
        // The windowed executable, as the entry-point and save code name it.
        Window = Executable,
        Windows = Executable
    }
}
