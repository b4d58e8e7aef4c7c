/*
 * The per-file construct that holds code written outside any type. It is named after the file
 * without its extension and always reports itself as a global class.
 */
namespace Landero.Model
{
    /// <summary>
    /// ファイルの中で種類の外に書かれた手順・変数・文を持つ、ファイルごとの大域の種類です。
    /// </summary>
    public class GlobalConstruct : Construct
    {
        public GlobalConstruct(LanderoFile file)
            : base(file, file.Name)
        {
        }

        /// <summary>
        /// ファイルの大域の種類の手順は種類名なしで呼べます (広域の種類です)。
        /// </summary>
        public override bool IsGlobalClass
        {
            get { return true; }
        }
    }
}
