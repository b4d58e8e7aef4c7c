/*
 * Property attribute with two named settings, Dependence and Last, each a plain get and set over a
 * private field.
 */
using System;

namespace Landero
{
    /// <summary>
    /// 生成に対する設定　デフォルト値なし　値は[Dependence],[Last]つき
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class 生成設定Attribute : Attribute
    {
        private string setting_dependence;
        /// <summary>
        /// If a usage omits them, Last is false and Dependence is null.
        /// </summary>
        private bool setting_last;

        public 生成設定Attribute() { }

        /// <summary>
        /// 依存関係設定を行う
        /// </summary>
        public string Dependence
        {
            get { return setting_dependence; }
            set { setting_dependence = value; }
        }

        /// <summary>
        /// 最後に出力するかどうかを設定する
        /// </summary>
        public bool Last
        {
            get { return setting_last; }
            set { setting_last = value; }
        }
    }
}
