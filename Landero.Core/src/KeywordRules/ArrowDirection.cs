/*
 * Six directions get implicit values 0 to 5 in declaration order, so reordering them changes their
 * numbers.
 */
namespace KeywordRules
{
    /// <summary>
    /// 矢印字句の向きを表します。
    /// </summary>
    internal enum ArrowDirection
    {
        Right,
        Left,
        Up,
        Down,
        LeftAlt,
        RightAlt,
    }
}
