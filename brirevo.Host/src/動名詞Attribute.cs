/*
 * Method-only attribute that forwards optional names to 動詞Attribute and overrides 固定 so that it
 * always reads true.
 */
namespace Landero
{
    using System;

    /// <summary>
    /// 動名詞 は、メソッドに付ける……
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class 動名詞Attribute : 動詞Attribute
    {
        public 動名詞Attribute()
        {
        }

        public 動名詞Attribute(string name)
            : base(name)
        {
        }

        public 動名詞Attribute(params string[] names)
            : base(names)
        {
        }

        public override bool 固定
        {
            get { return true; }
            // Assignments are discarded, so setting 固定 in an attribute usage leaves it true.
            set { }
        }
    }
}
