using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using Landero.Office.ワード;
using Microsoft.VisualBasic;

namespace Landero.Office.ワード
{
    /// <summary>
    /// Contains(string) searches Word's open documents, not the items held in this list.
    /// </summary>
    public class DocumentCollection : List<文章>
    {
        #region フィールド

        private Documents mDocs;

        private readonly ワード mWord;

        #endregion

        #region この実体

        public DocumentCollection(ワード WordApp, Documents Docs)
        {
            mWord = WordApp;
            mDocs = Docs;
        }

        #endregion

        #region 公開関数

        /// <summary>
        /// Exist a Document of the Title with passed file name.
        /// </summary>
        /// <param name="key">File name of a Document for check existance.</param>
        /// <returns>True if a Document of the Title is exist.</returns>
        public bool Contains(string key)
        {
            foreach (Document MyDoc in mDocs)
            {
                // StrComp defaults to a binary comparison, so the full path must match exactly,
                // including case.
                if (Strings.StrComp(MyDoc.FullName, key) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
