using System;

namespace Landero.Debugger
{
    /// <summary>
    /// デバッガに渡されるコマンドを指定します。
    /// </summary>
    [Serializable]
    public class DebuggerCommand
    {
        /// <summary>呼び出すメソッドの名前</summary>
        public string Method;
        /// <summary>渡す引数の一覧</summary>
        public object[] Arguments;
    }
}
