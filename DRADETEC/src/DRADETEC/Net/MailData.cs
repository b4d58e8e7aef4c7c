/*
 * Represents one POP3 message by its number, UIDL and size, fetching its header and full text on
 * demand through the owning PopClient's queue and caching the bytes. ReadHeader and ReadBody each
 * queue a command and hook WasEnd to store the result and raise the loaded events. They also pass
 * command_ProgressChanged so byte counts reach the receive events during the wait. Once data is
 * cached, later reads return true without contacting the server.
 */
using System;
using System.IO;
using System.Net.Sockets;
using DRADETEC.Net;
using DRADETEC.Pop.Command;
using Mail.Transport;

namespace DRADETEC.Net{
	public class MailData : IMailData{
#region イベント

		#region DataReceiveHandler
		public event DataReceiveHandler HeaderDataReceive;
		protected virtual void OnHeaderDataReceive(DataReceiveArgs e){
			if(HeaderDataReceive!=null){
				if(_IsNewMailProgressAsync){
					// BeginInvoke needs a delegate with a single target, so each handler in the
					// invocation list is started separately. In the synchronous case the multicast
					// delegate is called directly on this thread.
					foreach(DataReceiveHandler h in HeaderDataReceive.GetInvocationList()) h.BeginInvoke(this, e, null, null);
				}else{
					HeaderDataReceive(this, e);
				}
			}
		}
		public event DataReceiveHandler BodyDataReceive;
		protected virtual void OnBodyDataReceive(DataReceiveArgs e){
			if(BodyDataReceive!=null){
				if(_IsNewMailProgressAsync){
					foreach(DataReceiveHandler h in BodyDataReceive.GetInvocationList()) h.BeginInvoke(this, e, null, null);
				}else{
					BodyDataReceive(this, e);
				}
			}
		}
		#endregion
		#region EventHandler
		public event EventHandler HeaderLoaded;
		/// <summary>
		/// Loaded events are always raised asynchronously, one BeginInvoke per handler, so handlers
		/// run on pool threads and may still be running when ReadHeader or ReadBody returns.
		/// </summary>
		protected virtual void OnHeaderLoaded(DataLoadedArgs e){
			//非同期コール
			if(HeaderLoaded!=null) foreach(EventHandler h in HeaderLoaded.GetInvocationList()) h.BeginInvoke(this, e, null, null);
		}
		public event EventHandler BodyLoaded;
		protected virtual void OnBodyLoaded(EventArgs e){
			//非同期コール
			if(BodyLoaded!=null) foreach(EventHandler h in BodyLoaded.GetInvocationList()) h.BeginInvoke(this, e, null, null);
		}
		#endregion
#endregion
#region プロパティ
		public string UID{
			get{ return _UIDL;}
		}
		public int Length{
			get{ return _Length; }
		}
		public int HeaderLoadedLength{
			get{ return _HeaderLoadedLength; }
		}
		public int BodyLoadedLength{
			get{ return _BodyLoadedLength; }
		}
		public Stream DataStream{
			get{
				// Each call wraps the cached array in a new MemoryStream without copying it, so
				// callers get independent positions. Returns null until the body has been loaded.
				if(_Body==null)return null;
				else return new MemoryStream(_Body);
			}
		}
		public Stream HeaderStream{
			get{
				if(_Header==null)return null;
				else return new MemoryStream(_Header);
			}
		}
#endregion
#region メソッド
		//コンストラクタ
		internal MailData(int ID, string UIDL, int Length, PopClient pop){
			_ID = ID;
			_UIDL = UIDL;
			_Length = Length;
			_HeaderLoadedLength = 0;
			_BodyLoadedLength = 0;
			_popclient = pop;

			_lock = new Object();
		}

		private void command_ProgressChanged(ISessionEvents s) {
			DRADETEC.Pop.Command.POP3CommandBase command = (DRADETEC.Pop.Command.POP3CommandBase)s;

			//受信イベント送出(ヘッダ)
			if(command is DRADETEC.Pop.Command.RetrHeaderCommand && command.ReadLength != _HeaderLoadedLength){
				_HeaderLoadedLength = command.ReadLength;
				_IsNewMailProgressAsync = false;
				OnHeaderDataReceive(new DataReceiveArgs(_HeaderLoadedLength));
			}
			//受信イベント送出(本文)
			if(command is DRADETEC.Pop.Command.RetrBodyCommand && command.ReadLength != _BodyLoadedLength){
				_BodyLoadedLength = command.ReadLength;
				_IsNewMailProgressAsync = false;
				OnBodyDataReceive(new DataReceiveArgs(_BodyLoadedLength));
			}
		}

		/// <summary>
		/// Retrieves the header (TOP n 0) once and waits for it; false when not connected or the
		/// server refused.
		/// </summary>
		public bool ReadHeader(){
			// A cached header counts as success without a new request.
			if(_Header!=null) return true;
			if(!_popclient.Connected) return false;

			RetrHeaderCommand command = new RetrHeaderCommand(_ID);
			command.WasEnd += new EventHandler(HeaderLoadedMethod);
			_popclient.m_popqueue.Send(command, command_ProgressChanged);
			// The result relies on HeaderLoadedMethod having stored _Header by the time Send
			// returns. A server error reported through IsErr gives false even if bytes were
			// stored.
			return _Header!=null && !command.IsErr;
		}

		/// <summary>
		/// Retrieves the whole message (RETR n) once and waits for it.
		/// </summary>
		public bool ReadBody(){
			if(_Body!=null) return true;
			if(!_popclient.Connected) return false;

			RetrBodyCommand command = new RetrBodyCommand(_ID);
			command.WasEnd += new EventHandler(BodyLoadedMethod);
			_popclient.m_popqueue.Send(command, command_ProgressChanged);
			// As in ReadHeader, success needs both cached bytes and no IsErr on the command.
			return _Body!=null && !command.IsErr;
		}

		public bool Delete(){
			if(!_popclient.Connected) return false;

			//メール削除
			DeleCommand command = new DeleCommand(_ID, false);
			// Passes false to DeleCommand and reports the command's IsErr after Send returns.
			_popclient.m_popqueue.Send(command);

			//リターンコードを取得して正否を返す
			if(!command.IsErr) return true;
			else return false;
		}

		public bool DeleteAnsync(){
			if(!_popclient.Connected) return false;

			//メール削除
			DeleCommand command = new DeleCommand(_ID, true);
			// Passes true to DeleCommand and reports true once Send returns, without inspecting
			// IsErr.
			_popclient.m_popqueue.Send(command);
			return true;
		}
		#endregion
#region イベント実装
		private void HeaderDataReceiveMethod(object sender, DataReceiveArgs e){
			//サイズ更新
			_HeaderLoadedLength = e.ReadLength;

			//非同期フラグ
			_IsNewMailProgressAsync = true;

			//イベント送出
			OnHeaderDataReceive(new DataReceiveArgs(_HeaderLoadedLength));
		}
		private void BodyDataReceiveMethod(object sender, DataReceiveArgs e){
			//サイズ更新
			_BodyLoadedLength = e.ReadLength;

			//非同期フラグ
			_IsNewMailProgressAsync = true;

			//イベント送出
			OnBodyDataReceive(new DataReceiveArgs(_BodyLoadedLength));
		}

		//ロードイベント
		private void HeaderLoadedMethod(object sender, EventArgs e){
			// Runs from the command's WasEnd. The cached header is whatever CommandResultByte
			// holds, and the loaded event carries IsErr so handlers can tell a failure apart.
			RetrHeaderCommand command = (RetrHeaderCommand)sender;

			//イベント削除
			command.ProgressChanged -= new DataReceiveHandler(HeaderDataReceiveMethod);
			command.WasEnd -= new EventHandler(HeaderLoadedMethod);
			
			//コマンドの更新
			_Header = command.CommandResultByte;
			
			//イベント送出
			OnHeaderLoaded(new DataLoadedArgs(command.IsErr));
		}
		private void BodyLoadedMethod(object sender, EventArgs e){
			RetrBodyCommand command = (RetrBodyCommand)sender;
			
			//イベント削除
			command.ProgressChanged -= new DataReceiveHandler(BodyDataReceiveMethod);
			command.WasEnd -= new EventHandler(BodyLoadedMethod);

			//コマンドの更新
			_Body = command.CommandResultByte;

			//イベント送出
			OnBodyLoaded(new DataLoadedArgs(command.IsErr));
		}

		//取得済みならコマンドを中止する
		private void CancelIfBodyLoaded(object sender, ISessionEvents.SessionEventArgs e){
			if(_Body!=null) e.Result = true;
		}
		private void CancelIfBodyLoaded2(object sender, ISessionEvents.SessionEventArgs e){
			if(_Body!=null) e.Result = true;
		}
		private void CancelIfHeaderLoaded(object sender, ISessionEvents.SessionEventArgs e){
			if(_Header!=null) e.Result = true;
		}
		private void CancelIfBodyLoaded3(object sender, ISessionEvents.SessionEventArgs e){
			if(_Body!=null) e.Result = true;
		}
#endregion
#region メンバ

		//POP3
		PopClient _popclient;

		private int _ID;
		private string _UIDL;
		private int _Length;
		private int _HeaderLoadedLength;
		private int _BodyLoadedLength;

		byte[] _Body;
		byte[] _Header;

		readonly object _lock;

		bool _IsNewMailProgressAsync;

#endregion
	}
}
