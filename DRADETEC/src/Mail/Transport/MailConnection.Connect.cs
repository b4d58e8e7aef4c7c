using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;

namespace Mail.Transport
{
	internal partial class MailConnection<T0> where T0 : ISessionEvents
	{
		/// <summary>
		/// Opens the TCP connection (wrapped in SSL when asked), starts the send and receive
		/// threads, then runs the probe session given to the constructor and returns what it read
		/// (null when the probe does not report one).
		/// </summary>
		private string _ExeCommandSslConnect(bool ssl, RemoteCertificateValidationCallback remotecallback)
		{
			_tc = new TcpClient();
			_tc.Connect(_ServerName, _Port);
			_tc.ReceiveTimeout = _Timeout * 1000;
			_tc.SendTimeout = _Timeout * 1000;

			Stream stream = _tc.GetStream();
			if (ssl)
			{
				SslStream s = new SslStream(stream, false, remotecallback, null);
				s.AuthenticateAsClient(_ServerName);
				stream = s;
			}
			_ns = stream;

			_sendthread = new Thread(SendThread);
			_sendthread.IsBackground = true;
			_sendthread.Name = _Tag;
			_sendthread.Start();
			_receivethread = new Thread(ReceiveThread);
			_receivethread.IsBackground = true;
			_receivethread.Name = _Tag;
			_receivethread.Start();

			Send(_command);
			IProbeResult probe = _command as IProbeResult;
			return probe == null ? null : probe.ProbeResult;
		}
	}
}
