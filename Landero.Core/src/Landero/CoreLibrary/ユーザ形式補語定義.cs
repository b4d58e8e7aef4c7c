/*
 * Exposes a formal complement of a user procedure and is marked with LoadMode set to
 * ClassLoadMode.Disable; its single member 名前 reads NamePart from the wrapped
 * UserFormalComplement.
 */
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 補語定義のクラスです。
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Disable)]
    public class ユーザ形式補語定義 : ユーザ補語定義
    {
        UserFormalComplement parameter;

        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        internal ユーザ形式補語定義(UserFormalComplement parameter)
            : base(parameter)
        {
            this.parameter = parameter;
        }

        /// <summary>
        /// 助詞名を取得します。
        /// </summary>
        /// <value>助詞名</value>
        public string 名前
        {
            get { return parameter.NamePart; }
        }
    }
}
