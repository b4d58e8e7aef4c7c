using Landero.RuntimeModel;
using Landero.TypeModel;
using System.ComponentModel;


namespace Landero.Designer
{
    /// <summary>
    /// Hook through which the host creates components and tracks property values.
    /// </summary>
    public interface ICustomClassMaker
    {
        /// <summary>
        /// 指定したコンポーネントのプロパティの値を通知します。
        /// </summary>
        /// <param name="pobject">値が操作されたプロパティを含むオブジェクト</param>
        /// <param name="propertyInfo">値が操作されたプロパティの情報</param>
        /// <param name="value">値が操作されたプロパティの、値</param>
        void NotifySetPropertyValue(PObject pobject, PPropertyInfoPlugin propertyInfo, ILanderoValue value);

        /// <summary>
        /// 指定したコンポーネントのプロパティから値を取得します。
        /// </summary>
        /// <param name="pobject">値を取得するプロパティを含むオブジェクト</param>
        /// <param name="propertyInfo">値を取得するプロパティの情報</param>
        /// <returns>コンポーネントのプロパティ情報</returns>
        object GetPropertyValue(PObject pobject, PPropertyInfoPlugin propertyInfo);

        /// <summary>
        /// カスタムな操作で、指定した型のコンポーネントを作成して返します。
        /// nullを返すと標準の処理になります
        /// </summary>
        /// <param name="pobject">複製元のオブジェクト</param>
        /// <returns>作成したコンポーネント</returns>
        IComponent GetCustomObject(PObject pobject);
    }
}
