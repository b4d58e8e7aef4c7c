/*
 * Keeps a List of 発表資料 wrappers next to the PowerPoint Presentations COM collection they were
 * built from. The list gets entries only through Refresh or through callers adding to it directly,
 * while Contains asks the COM collection, so the two can differ until Refresh runs. Clear and
 * Dispose release each wrapper before dropping it, and Dispose also releases the COM collection.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace Landero.Office.パワーポイント
{
    public class PresentationCollection : List<発表資料>, IDisposable
    {
        public Microsoft.Office.Interop.PowerPoint.Presentations Presentations;
        readonly パワーポイント RdrPpt;

        public PresentationCollection(パワーポイント PptApp, Microsoft.Office.Interop.PowerPoint.Presentations Presentation)
        {
            RdrPpt = PptApp;
            this.Presentations = Presentation;
        }

        public bool Contains(string key)
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Presentation presentation in this.Presentations)
            {
                // CompareString with textCompare false compares in binary mode, so the full path
                // must match exactly, including letter case.
                if (Operators.CompareString(presentation.FullName, key, false) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// new only hides List.Clear, so code that holds this object as List&lt;発表資料&gt; calls the
        /// base version, which does not dispose the wrappers.
        /// </summary>
        public new void Clear()
        {
            foreach (発表資料 obj in this)
                obj.Dispose();
            base.Clear();
        }

        public void Refresh()
        {
            Microsoft.Office.Interop.PowerPoint.Presentation arg_PresentationObj;
            // Releases and removes the existing wrappers first, so calling Refresh twice does not
            // give duplicate wrappers.
            Clear();
            foreach (Microsoft.Office.Interop.PowerPoint.Presentation presentation in Presentations)
            {
                arg_PresentationObj = presentation;
                base.Add(new 発表資料(this.RdrPpt, arg_PresentationObj));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose sets Presentations to null, so this check makes a second Dispose call do
            // nothing.
            if (this.Presentations != null)
            {
                if (disposing)
                {
                    Clear();
                    // FinalReleaseComObject drops every runtime reference count on the collection
                    // at once, not just one.
                    if (Marshal.IsComObject(Presentations)) Marshal.FinalReleaseComObject(Presentations);
                    Presentations = null;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


    }
}
