/*
 * Wraps the WinForms Panel as a container whose children can be made, found, listed and removed by
 * name. 作る asks 部品名 for a control named 名前, adds it to the container of the panel's Site when
 * there is one, then adds and shows it in the panel. 消す and TryGeyValue look children up by key in
 * Controls, while 子部品一覧 and Children expose that same collection as a copy and as the live list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    [ToolboxItem(false)]
    [コード出力("", false)]
    [種類]
    [ToolboxBitmap(typeof(Panel))]
    public class パネル : Panel, IObjectContainer, IObjectCollection, ILanderoClass
    {
        /// <summary>
        /// 作る
        /// </summary>
        /// <param name="部品名"></param>
        /// <param name="名前"></param>
        /// <returns></returns>
        [自分("へ")]
        public ILanderoClass 作る([というAttribute, 省略]PVariableName 名前, [をAttribute]PTypeName 部品名)
        {
            // A null result from CreateControl ends the call before anything is added to the site
            // or to the panel.
            Control r = 部品名.CreateControl((string)名前);
            if (r == null)
            {
                return null;
            }
            // Site is non-null only while the panel is sited, as in a designer, and then the new
            // control is also added as a component of the site's container.
            if (Site != null)
            {
                Site.Container.Add(r);
            }
            // Adding to Controls parents the control to the panel, and Show then makes it visible.
            Controls.Add(r);
            r.Show();
            // The as cast gives null when the created control does not implement ILanderoClass,
            // while the control stays in the panel.
            return r as ILanderoClass;
        }
        /// <summary>
        /// 消す
        /// </summary>
        public void 消す([を]PVariableName 名前)
        {
            // RemoveByKey removes the first child whose Name matches without regard to case, and
            // does nothing when none matches.
            Controls.RemoveByKey((string)名前);
        }
        /// <summary>
        /// 消す
        /// </summary>
        [自分("を"), 動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            // Clear detaches every child from the panel without disposing them.
            Controls.Clear();
        }
        /// <summary>
        /// 自動調整
        /// </summary>
        public bool 自動調整
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }
        /// <summary>
        /// 自動調整方法
        /// </summary>
        public AutoSizeMode 自動調整方法
        {
            get
            {
                return AutoSizeMode;
            }
            set
            {
                AutoSizeMode = value;
            }
        }
        /// <summary>
        /// 枠
        /// </summary>
        public BorderStyle 枠
        {
            get
            {
                return BorderStyle;
            }
            set
            {
                BorderStyle = value;
            }
        }
        /// <summary>
        /// 自動調整方法enum
        /// </summary>
        [列挙体(typeof(AutoSizeMode))]
        public enum 自動調整方法enum
        {
            /// <summary>
            /// Values mirror AutoSizeMode, so a cast between the two keeps the meaning.
            /// </summary>
            伸縮=(int)System.Windows.Forms.AutoSizeMode.GrowAndShrink,
            拡大のみ=(int)System.Windows.Forms.AutoSizeMode.GrowOnly,
        }

        #region IObjectContainer メンバ

        /// <summary>
        /// 子部品の一覧
        /// </summary>
        public object[] 子部品一覧
        {
            get
            {
                // CopyTo fills a new array sized to the current count, so later changes to
                // Controls do not alter the returned array.
                var r = new object[Controls.Count];
                Controls.CopyTo(r, 0);
                return r;
            }
        }

        /// <summary>
        /// キーを指定して値を取得します
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="value">値</param>
        /// <returns>取得できたか</returns>
        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            // ContainsKey and the string indexer both match Name without regard to case. A child
            // that is found but does not implement ILanderoClass leaves value null, so the method
            // returns false for it just as for a missing key.
            if (Controls.ContainsKey( key))
            {
                value = (Controls[key] as ILanderoClass);
            }
            else
            {
                value = null ;
            }
            return value!=null;
        }

        [除外]
        public System.Collections.IList Children
        {
            get
            {
                // The live Controls collection itself is returned, so adding or removing through
                // this list changes the panel's children.
                return Controls;
            }
        }

        #endregion

        /// <summary>
        /// Explicit implementation, so IObjectContainer.Name returns the control's Name without
        /// adding a second public member.
        /// </summary>
        string IObjectContainer.Name
        {
            get { return Name; }
        }
    }
}
