namespace Landero.Model
{
    /// <summary>
    /// シフト演算子字句
    /// </summary>
    public abstract class シフト演算子字句 : 演算子字句
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c">識別子</param>
        internal シフト演算子字句(int c)
            : base(c)
        {
        }
    }
}
