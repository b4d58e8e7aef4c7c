// Stand-in for the Office programs' outside effects: saving, printing, PDF/XPS export, macros and
// slide shows are not performed here. Each one is recorded as a line of text instead, e.g.
// "Excel Workbook.SaveAs /tmp/a.xlsx", so a caller can see what was asked.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public static class RecordedActions
    {
        static readonly List<string> items = new List<string>();

        /// <summary>
        /// Every action recorded so far, oldest first.
        /// </summary>
        public static string[] Items
        {
            get { lock (items) return items.ToArray(); }
        }

        internal static void Add(string program, string action, params object[] args)
        {
            var text = program + " " + action;
            foreach (var a in args)
            {
                if (StandIn.Given(a)) text += " " + a;
            }
            lock (items) items.Add(text);
        }
    }
}
