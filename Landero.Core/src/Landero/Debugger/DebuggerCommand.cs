using System;
using System.Xml.Serialization;

namespace Landero.Debugger
{
    /// <summary>
    /// デバッガに渡されるコマンドを指定します。
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(BreakPoint))]
    public class DebuggerCommand
    {
        /// <summary>呼び出すメソッドの名前</summary>
        public string Method;
        /// <summary>渡す引数の一覧</summary>
        public object[] Arguments;
    }
}
