/*
 * Drives a mail session over one TCP or SSL stream with a producer-consumer design. Callers queue
 * commands with Send, a send thread writes each one to the server, and a receive thread raises
 * logged send and receive events for commands already marked ended. Three monitors link these
 * parts: sqlock wakes the send thread when commands arrive or the connection drops, rqlock wakes
 * callers waiting in CommandQueueWaitEnd, and connectlock guards the event queue read by the
 * receive thread. A synchronous Send blocks until its command finishes, raising that command's
 * events on the caller's thread and rethrowing any exception the send thread stored.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using DRADETEC;
using DRADETEC.Net;

namespace Mail.Transport{
	//送受信処理管理・実行クラス
	//<T0>:送受信オブジェクト
	internal partial class MailConnection<T0> where T0:ISessionEvents{
		//一定時間送信が無かった時に送出するイベント
		public event EventHandler Disconnected;

		//送受信イベント
		internal event MessageReceiveHandler MessageReceived;
		internal event MessageSendHandler MessageSent;

		//コマンド送信直前に送出するイベント
		public event CommandCompletedHandler CommandCompleted;
		public delegate void CommandCompletedHandler(object sender, CommandArgs e);

		//コマンド終了待機中に呼出すデリゲート
		public delegate void CommandCallback(T0 Command);

		public class CommandArgs{
			public T0 Command;
			public CommandArgs(T0 Command){
				this.Command = Command;
			}
		}


		#region イベント送出
		protected virtual void OnEmpty(EventArgs e){
			if(Disconnected!=null) Disconnected(this, e);
		}
		//送信受信イベント
		protected virtual void OnReceived(MessageArgs Value){
			//受信イベント送出
			if(MessageReceived!=null) MessageReceived(this, Value);
		}
		protected virtual void OnSended(MessageArgs Value){
			//送信イベント送出
			if(MessageSent!=null) MessageSent(this, Value);
		}
		protected virtual void OnCommandCompleted(CommandArgs e){
			if(CommandCompleted!=null) CommandCompleted(this, e);
		}
		#endregion

		#region プロパティ
		string _ServerName;

		string _Tag;
		public string Tag{
			get{ return _Tag; }
			set{ _Tag = value; }
		}

		int _Port;

		int _Timeout;
		/// <summary>
		/// Stored in seconds and applied at once to an open socket in milliseconds, so 30 becomes
		/// 30000 for both receive and send. The value is also passed to each command's Send.
		/// </summary>
		public int TimeoutSeconds{
			get{ return _Timeout; }
			set{
				_Timeout = value;
				if(_tc!=null){
					_tc.ReceiveTimeout = _Timeout * 1000;
					_tc.SendTimeout = _Timeout * 1000;
				}
			}
		}

		//送信待機の間隔(秒)
		int _PollInterval;
		/// <summary>
		/// Number of seconds the send thread waits for a command before raising Disconnected. The
		/// event repeats every interval while the queue stays empty.
		/// </summary>
		public int PollInterval{
			get{ return _PollInterval; }
			set{ _PollInterval = value; }
		}

		public bool IsSecure{
			get{
				if(_ns==null || !(_ns is SslStream))return false;
				else return true;
			}
		}

		#endregion

		//コンストラクタ
		public MailConnection(string ServerName, int Port, MessageLog messagelog, T0 command){
			_ServerName = ServerName;
			_Port = Port;

			_sq = new SendQueue();
			_rq = new ReceiveQueue();
			_ml = messagelog;
			_command = command;

			sqlock = new Object();
			rqlock = new Object();
			connectlock = new Object();
		}


		#region コマンド実行メソッド
		//接続
		public string Connect(){
			return _ExeCommandSslConnect(false, null);
		}
		//接続(リモート証明書検証コールバック付き)
		public string ConnectSecure(RemoteCertificateValidationCallback remotecallback){
			return _ExeCommandSslConnect(true, remotecallback);
		}
		//接続済みの通信をSSLに切り替える
		public void StartTls(RemoteCertificateValidationCallback remotecallback){
			// Wraps the current socket stream in an SslStream and performs the client handshake
			// against the server name. Replacing _ns makes every later command go encrypted and
			// makes IsSecure return true. Needs an open connection.
			SslStream s = new SslStream(_tc.GetStream(),false
						,remotecallback
						,null
			);
			s.AuthenticateAsClient(_ServerName);
			_ns = s;
		}

		//ネットワーク接続を中断する
		public void Disconnect(){
			//通信を中断する
			if(_tc!=null){
				if(_tc.Connected){
					_tc.Close();
				}
			}
			// Clearing _tc is the stop signal both threads test. The pulse below wakes the send
			// thread so it can notice, and the send thread in turn wakes the receive thread on
			// exit.
			_tc = null;

			//送信スレッドを起こす
			Monitor.Enter(sqlock);
			Monitor.PulseAll(sqlock);
			Monitor.Exit(sqlock);
		}

		//コマンドをキューに追加
		public void Send(T0 Command){
			Send(Command, null);
		}
		//コマンドをキューに追加してメソッド実行
		public void Send(T0 Command, CommandCallback e){
			Monitor.Enter(sqlock);
			_sq.SendData(Command);
			Monitor.PulseAll(sqlock);
			Monitor.Exit(sqlock);

			//同期実行の場合は終了まで待機する
			if(!Command.bWasEnd){
				CommandQueueWaitEnd(Command, e);
			}
		}

		public void Flush(){
			_sq.WaitEnd();
			while(_sq.Count!=0){ System.Threading.Thread.Sleep(100); }
		}

		//コマンドの終了を待機
		private void CommandQueueWaitEnd(T0 command, CommandCallback f){
			//アプリケーションごとの送受信処理が完了するまでループ
			while((!command.bWasSessionEnd) || command.ResultQueue.Count!=0 || _ml.isUpdateOk) {
				//受信を待機
				Monitor.Enter(rqlock);
				Monitor.Wait(rqlock, 100);
				Monitor.Exit(rqlock);

				//受信完了コマンドの受信イベント処理を行う
				while(command.ResultQueue.Count!=0){
					ReceiveQueue.DataArgs da = command.ResultQueue.GetData();
					if(da.DataKind==ReceiveQueue.DataKinds.SendResult){
						OnSended((MessageArgs)da.Data);
					}else if(da.DataKind==ReceiveQueue.DataKinds.ReceiveResult){
						OnReceived((MessageArgs)da.Data);
					}
				}

				//指定関数を呼ぶ
				if(f!=null) f(command);

				//ログの書き戻しを行う
				if(_ml.isUpdateOk)_ml.WriteBack();

				//例外が発生していれば送出
				if(command.Exception!=null) throw command.Exception;
			}
		}

		//送信スレッド
		private void SendThread(){
			while(_tc!=null){
				//送信コマンドを受け取るまで待機
				bool bEndex = false;

				Monitor.Enter(sqlock);
				while(_sq.Count==0){
					//待機
					if(!Monitor.Wait(sqlock, new TimeSpan(0,0,0,_PollInterval))){
						//一定時間送信が無ければイベント処理
						this.OnEmpty(EventArgs.Empty);
					}

					//ネットワーク接続が中断されたら抜け出す
					if(_tc==null){ bEndex=true; break; }
				}

				//送信スレッド終了の場合、抜ける
				if(bEndex){ Monitor.Exit(sqlock); break; }

				Monitor.Exit(sqlock);


				//送信コマンドを取得し、イベントを設定する
				T0 command = (T0)_sq.CommandDequeue();
				command.Sended += new MessageSendHandler(_SendServer);
				command.Received += new MessageReceiveHandler(_ReceiveServer);

				//送信を行う
				try{
					// Listeners see the command just before it is written. I/O failures and
					// ImapProtocolException are both stored as a plain IOException, and other
					// exceptions as they are, for the waiting caller to rethrow.
					OnCommandCompleted(new CommandArgs(command));

					command.Send(_ns, _Timeout);

				}catch(IOException){
					command.Exception = new System.IO.IOException();
				}catch(ImapProtocolException){
					command.Exception = new System.IO.IOException();
				}catch(Exception e){
					command.Exception = e;
				}finally{
					// イベントハンドラの実行解除
					command.Sended -= new MessageSendHandler(_SendServer);
					command.Received -= new MessageReceiveHandler(_ReceiveServer);
				}

				// Wakes any caller in CommandQueueWaitEnd so it picks up results or the stored
				// exception without waiting for its timeout.
				Monitor.Enter(rqlock);
				Monitor.PulseAll(rqlock);
				Monitor.Exit(rqlock);
			}

			Monitor.Enter(connectlock);
			Monitor.PulseAll(connectlock);
			Monitor.Exit(connectlock);
		}

		//受信処理スレッド
		private void ReceiveThread(){
			while(_tc!=null){
				//受信コマンドを受け取るまで待機
				Monitor.Enter(connectlock);
				while(_rq.Count==0){
					if(_tc==null) break;
					Monitor.Wait(connectlock);
				}
				Monitor.Exit(connectlock);

				//イベント送出
				while(_rq.Count!=0){
					ReceiveQueue.DataArgs da = _rq.GetData();
					if(da.DataKind==ReceiveQueue.DataKinds.SendResult){
						OnSended((MessageArgs)da.Data);
					}else if(da.DataKind==ReceiveQueue.DataKinds.ReceiveResult){
						OnReceived((MessageArgs)da.Data);
					}
				}

				if(_ml.isUpdateOk)_ml.WriteBack();
			}
		}

		//送受信内容をログに書き込む
		void _SendServer(object sender, MessageArgs e){
			T0 command = (T0)sender;

			//送受信ログに登録する
			Monitor.Enter(connectlock);
			_ml.WriteTmpLog(e);
			// Only commands already marked ended route their events through _rq to the receive
			// thread; the temporary log gets every message either way.
			if(command.bWasEnd)_rq.SetData(new ReceiveQueue.DataArgs(ReceiveQueue.DataKinds.SendResult, e));
			Monitor.PulseAll(connectlock);
			Monitor.Exit(connectlock);

			Monitor.Enter(rqlock);
			Monitor.PulseAll(rqlock);
			Monitor.Exit(rqlock);
		}
		void _ReceiveServer(object sender, MessageArgs e){
			T0 command = (T0)sender;

			//送受信ログに登録する
			Monitor.Enter(connectlock);
			_ml.WriteTmpLog(e);
			if(command.bWasEnd)_rq.SetData(new ReceiveQueue.DataArgs(ReceiveQueue.DataKinds.ReceiveResult, e));
			Monitor.PulseAll(connectlock);
			Monitor.Exit(connectlock);

			Monitor.Enter(rqlock);
			Monitor.PulseAll(rqlock);
			Monitor.Exit(rqlock);
		}
		#endregion

		//受信バッファサイズ
		const int BufferSize = 10240;

		//ログ書き込みオブジェクト
		MessageLog _ml;

		//送受信オブジェクト
		readonly T0 _command;

		//送受信キュー
		SendQueue _sq;
		ReceiveQueue _rq;

		//通信オブジェクト
		TcpClient _tc;

		//SSL用ストリーム
		Stream _ns;

		//送受信スレッド
		Thread _sendthread;
		Thread _receivethread;

		//スレッドロックオブジェクト
		readonly object sqlock;
		readonly object rqlock;
		readonly object connectlock;
	}
}
