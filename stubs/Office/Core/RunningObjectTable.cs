// Stand-in for the COM running object table that VB's GetObject(, "Excel.Application") looks in.
// There is no COM on Mono and no Office program runs beside this process: an Office program is
// "running" here while an Application of the stand-in exists and has not quit. The Office programs
// count as open on the desktop, so asking for one when none runs starts it.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public static class RunningObjectTable
    {
        static readonly List<KeyValuePair<string, object>> running = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// The running program registered under progId ("Excel.Application", "Word.Application",
        /// "PowerPoint.Application"); the first one started wins, as in COM's table.
        /// </summary>
        public static object GetObject(string progId)
        {
            lock (running)
            {
                foreach (var entry in running)
                {
                    if (string.Equals(entry.Key, progId, StringComparison.OrdinalIgnoreCase)) return entry.Value;
                }
            }
            switch (progId.ToLowerInvariant())
            {
                case "excel.application": return new Interop.Excel.Application();
                case "word.application": return new Interop.Word.Application();
                case "powerpoint.application": return new Interop.PowerPoint.Application();
            }
            throw new System.Runtime.InteropServices.COMException("Cannot create ActiveX component.", unchecked((int)0x800A01AD));
        }

        internal static void Register(string progId, object program)
        {
            lock (running) running.Add(new KeyValuePair<string, object>(progId, program));
        }

        internal static void Revoke(object program)
        {
            lock (running) running.RemoveAll(e => ReferenceEquals(e.Value, program));
        }
    }
}
