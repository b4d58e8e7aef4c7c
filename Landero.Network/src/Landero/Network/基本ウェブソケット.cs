/*
 * Holds a WebSocket passed in at construction in a read-only field; the class exposes nothing
 * else.
 */
using System.Net.WebSockets;

namespace Landero.Network
{
    /// <summary>
    /// 基本的なウェブソケット。ウェブサーバが受け入れた接続を包む。
    /// </summary>
    public class 基本ウェブソケット : ILanderoClass
    {
        private readonly WebSocket socket;

        public 基本ウェブソケット(WebSocket socket)
        {
            this.socket = socket;
        }
    }
}
