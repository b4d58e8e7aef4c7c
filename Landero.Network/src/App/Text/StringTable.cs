namespace App.Text
{
    /// <summary>
    /// The string table of Landero.Network. Its encoded bytes are not in the sources and no plain
    /// twin of its entries stands anywhere in the project, so every entry the callers use yields
    /// the visible marker of its number, made in Lost alone.
    /// </summary>
    internal static class StringTable
    {
        private static string Lost(int number)
        {
            return "[StringTable#" + number + "]";
        }

        internal static string GetString0()
        {
            return Lost(0);
        }

        internal static string GetString1()
        {
            return Lost(1);
        }

        internal static string GetString2()
        {
            return Lost(2);
        }

        internal static string GetString3()
        {
            return Lost(3);
        }

        internal static string GetString4()
        {
            return Lost(4);
        }
    }
}
