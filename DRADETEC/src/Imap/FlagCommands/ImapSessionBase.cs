/*
 * Base for IMAP command sessions: a subclass's Execute calls SendCommand or SendStream, which
 * write to base.abh and then read until the line that ends the response. Each command is prefixed
 * with a fresh tag from the shared TagGenerator unless tagless is set. Reads join all lines into
 * one string, strip the tag, and set jf when the closing line is neither OK nor a + continuation.
 * A {n} literal switches the reader to raw bytes, kept in binaryParts with a placeholder in the
 * text. DataReceived and Completed report literal progress, and DataForwarded reports upload
 * progress.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Caching;
using Mail.Transport;
using DRADETEC.Net;
namespace Imap.FlagCommands {
	internal abstract partial class ImapSessionBase : ISessionEvents {
		/// <summary>
		/// Upload chunk size; SendStream allocates the same 204800 bytes directly.
		/// </summary>
		public const int StreamBufferSize = 204800;
		/// <summary>
		/// Same size as the ResponseReader buffer.
		/// </summary>
		public const int BinaryBufferSize = 512000;
		/// <summary>
		/// Subscribe and unsubscribe retry a compare-and-swap until the field did not change
		/// between read and swap, so concurrent edits to the handler list are not lost; Completed
		/// and DataForwarded work the same way.
		/// </summary>
		public event DataReceiveHandler DataReceived {
			add {
				DataReceiveHandler dataReceiveHandler = this.dataReceived;
				DataReceiveHandler dataReceiveHandler2;
				do {
					dataReceiveHandler2 = dataReceiveHandler;
					DataReceiveHandler value2 = (DataReceiveHandler)Delegate.Combine(dataReceiveHandler2, value);
					dataReceiveHandler = Interlocked.CompareExchange<DataReceiveHandler>(ref this.dataReceived, value2, dataReceiveHandler2);
				}
				while (dataReceiveHandler != dataReceiveHandler2);
			}
			remove {
				DataReceiveHandler dataReceiveHandler = this.dataReceived;
				DataReceiveHandler dataReceiveHandler2;
				do {
					dataReceiveHandler2 = dataReceiveHandler;
					DataReceiveHandler value2 = (DataReceiveHandler)Delegate.Remove(dataReceiveHandler2, value);
					dataReceiveHandler = Interlocked.CompareExchange<DataReceiveHandler>(ref this.dataReceived, value2, dataReceiveHandler2);
				}
				while (dataReceiveHandler != dataReceiveHandler2);
			}
		}
		private void OnDataReceived(DataReceiveArgs e) {
			if (this.dataReceived != null) {
				this.dataReceived(this, e);
			}
		}
		public event EventHandler Completed {
			add {
				EventHandler eventHandler = this.completed;
				EventHandler eventHandler2;
				do {
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.completed, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove {
				EventHandler eventHandler = this.completed;
				EventHandler eventHandler2;
				do {
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.completed, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		private void OnCompleted(EventArgs e) {
			if (this.completed != null) {
				this.completed(this, e);
			}
		}
		public event DataForwardHandler DataForwarded {
			add {
				DataForwardHandler dataForwardHandler = this.dataForwarded;
				DataForwardHandler dataForwardHandler2;
				do {
					dataForwardHandler2 = dataForwardHandler;
					DataForwardHandler value2 = (DataForwardHandler)Delegate.Combine(dataForwardHandler2, value);
					dataForwardHandler = Interlocked.CompareExchange<DataForwardHandler>(ref this.dataForwarded, value2, dataForwardHandler2);
				}
				while (dataForwardHandler != dataForwardHandler2);
			}
			remove {
				DataForwardHandler dataForwardHandler = this.dataForwarded;
				DataForwardHandler dataForwardHandler2;
				do {
					dataForwardHandler2 = dataForwardHandler;
					DataForwardHandler value2 = (DataForwardHandler)Delegate.Remove(dataForwardHandler2, value);
					dataForwardHandler = Interlocked.CompareExchange<DataForwardHandler>(ref this.dataForwarded, value2, dataForwardHandler2);
				}
				while (dataForwardHandler != dataForwardHandler2);
			}
		}
		private void OnDataForwarded(DataForwardArgs e) {
			if (this.dataForwarded != null) {
				this.dataForwarded(this, e);
			}
		}
		public int BytesReceived {
			get {
				return this.bytesReceived;
			}
			private set {
				this.bytesReceived = value;
			}
		}
		public ImapSessionBase(bool runAsync, bool trackState) : base(runAsync, trackState) {
			this.binaryParts = new List<MemoryStream>();
		}
		/// <summary>
		/// Gives the target this session's tag generator, so tags continue in one sequence, and
		/// hands base.abh and base.abi to the target's jk.
		/// </summary>
		protected void CopySettingsTo(ImapSessionBase target) {
			target.tagGenerator = this.tagGenerator;
			target.jk(base.abh, base.abi);
		}
		/// <summary>
		/// Rewinds the stream and writes it in 204800-byte chunks, flushing each. DataForwarded
		/// fires for the first chunk and then at most once per 100 ms, with bytes sent and the
		/// total. Example: 500000 bytes go out as 204800, 204800 and 90400. A trailing CRLF
		/// follows, then the response is read; socket, I/O or read failures become
		/// ImapProtocolException.
		/// </summary>
		protected string SendStream(Stream stream) {
			byte[] array = new byte[204800];
			if (stream == null) {
				throw new ImapProtocolException();
			}
			stream.Seek(0L, SeekOrigin.Begin);
			DateTime dateTime = DateTime.MinValue;
			int num;
			int num2 = 0;
			int num3 = (int)stream.Length;
			while ((num = stream.Read(array, 0, array.Length)) != 0) {
				num2 += num;
				try {
					base.abh.Write(array, 0, num);
					base.abh.Flush();
					if (dateTime < DateTime.Now) {
						this.OnDataForwarded(new DataForwardArgs(num2, num3));
						dateTime = DateTime.Now.AddMilliseconds(100.0);
					}
				}
				catch (SocketException) {
					throw new ImapProtocolException();
				}
				catch (IOException) {
					throw new ImapProtocolException();
				}
			}
			byte[] bytes = Encoding.ASCII.GetBytes("\r\n");
			base.abh.Write(bytes, 0, bytes.Length);
			base.abh.Flush();
			string result;
			if (!this.ReadResponse(out result)) {
				throw new ImapProtocolException();
			}
			return result;
		}
		/// <summary>
		/// Empty logText means the log shows the command exactly as sent.
		/// </summary>
		protected string SendCommand(string command) {
			return this.SendCommand(command, string.Empty);
		}
		/// <summary>
		/// A null command writes nothing and only reads. A failed read throws ImapProtocolException
		/// instead of returning null.
		/// </summary>
		protected string SendCommand(string command, string logText) {
			if (command != null) {
				this.WriteCommand(command, logText);
			}
			string result;
			if (!this.ReadResponse(out result)) {
				throw new ImapProtocolException();
			}
			return result;
		}
		/// <summary>
		/// In tagged mode each call takes the next tag and stores it in currentTag for ReadResponse
		/// to match. In tagless mode nothing is prefixed and currentTag keeps the last tag, so the
		/// eventual tagged reply still ends the read. A non-empty logText is logged in place of the
		/// command, so the log line can differ from the bytes sent.
		/// </summary>
		private void WriteCommand(string command, string logText) {
			if (!this.tagless) {
				this.currentTag = this.tagGenerator.NextTag();
			}
			string text = (string.Concat(new string[]
			{
				(!this.tagless) ? this.currentTag : string.Empty,
				command,
				"\r\n"
			}));
			if (logText == string.Empty) {
				this.SendMessage(new MessageArgs(text, MessageTypes.Send));
			}
			else {
				this.SendMessage(new MessageArgs(string.Concat(new string[]
				{
					(!this.tagless) ? this.currentTag : string.Empty,
					logText,
					"\r\n"
				}), MessageTypes.Send));
			}
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			// A SocketException while writing is swallowed; the following ReadResponse decides the
			// outcome.
			try {
				base.abh.Write(bytes, 0, bytes.Length);
				base.abh.Flush();
			}
			catch (SocketException) {
			}
		}
		/// <summary>
		/// Returns false on timeout, on a reader exception or on an unparsable literal size. The
		/// deadline is reset whenever the reader reports data, so base.abi counts seconds without
		/// data, not total time.
		/// </summary>
		private bool ReadResponse(out string response) {
			ImapSessionBase.ResponseReader reader = new ImapSessionBase.ResponseReader(base.abh);
			Regex regex = new Regex("\\{(?<size>[\\d]+)\\}");
			response = string.Empty;
			DateTime deadline = DateTime.Now.AddSeconds((double)base.abi);
			bool flag = false;
			int num = 0;
			bool flag2 = false;
			MemoryStream memoryStream = null;
			// flag marks a literal in progress with num bytes left. flag2 skips the polling step
			// right after a piece was handled, so the next piece is tried at once; polling with 50
			// ms sleeps resumes only when a read yields nothing.
			while (true) {
				if (!flag2) {
					try {
						if (!reader.yy()) {
							if (deadline < DateTime.Now) {
								return false;
							}
							Thread.Sleep(50);
							continue;
						}
						else {
							deadline = DateTime.Now.AddSeconds((double)base.abi);
						}
					}
					catch {
						return false;
					}
				}
				flag2 = false;
				if (flag) {
					// Example: for {1000} arriving as 600 then 400 bytes, the first piece raises
					// DataReceived with 600 and leaves num at 400. The second piece equals num, so
					// the literal is stored, logged by its length only, marked by $$binarydata in
					// the text, and Completed fires.
					byte[] array = reader.yy(num);
					if (array == null) {
						continue;
					}
					memoryStream.Write(array, 0, array.Length);
					this.BytesReceived += array.Length;
					if (array.Length == num) {
						this.binaryParts.Add(memoryStream);
						base.jk(new MessageArgs(string.Concat(new object[]
						{
							"{{binarydata}} ",
							memoryStream.Length,
							"\r\n"
						}), MessageTypes.Receive));
						response += "$$binarydata";
						flag = false;
						this.OnCompleted(EventArgs.Empty);
					}
					else {
						this.OnDataReceived(new DataReceiveArgs((int)memoryStream.Length));
						num -= array.Length;
					}
				}
				else {
					string text = reader.afc();
					if (text == null) {
						continue;
					}
					Match match;
					// The line announcing a literal is still logged and checked as a closing line
					// below; its bytes are read on the following passes.
					if ((match = regex.Match(text)).Success) {
						if (!int.TryParse(match.Groups["size"].Value, out num)) {
							return false;
						}
						memoryStream = new MemoryStream();
						flag = true;
					}
					base.jk(new MessageArgs(text, MessageTypes.Receive));
					// With no command written yet, the first line's text up to and including its
					// first space becomes the tag, so an untagged greeting such as "* OK ..." ends
					// the read at once. A line with no space gives an empty tag, which every line
					// matches.
					if (this.currentTag == null) {
						this.currentTag = text.Substring(0, text.IndexOf(" ") + 1);
					}
					if (text.StartsWith(this.currentTag) || (this.responseMatcher != null && this.responseMatcher(text))) {
						// Replace strips every occurrence of the tag in the line, not only the
						// prefix; a + continuation counts as success, like OK.
						text = text.Replace(this.currentTag, string.Empty);
						response += text;
						if (!text.StartsWith("OK") && !text.StartsWith("+")) {
							this.jf = true;
						}
						break;
					}
					response += text;
				}
				flag2 = true;
			}
			return true;
		}
		/// <summary>
		/// ISO-2022-JP (code page 50220), resolved once when the type is first used.
		/// </summary>
		public static Encoding Iso2022Jp = Encoding.GetEncoding(50220);
		private DataReceiveHandler dataReceived;
		private EventHandler completed;
		private DataForwardHandler dataForwarded;
		private int bytesReceived;
		/// <summary>
		/// Must be set before a tagged command is written; sessions sharing one generator get
		/// distinct tags.
		/// </summary>
		public TagGenerator tagGenerator;
		/// <summary>
		/// Tag of the last written command, or null before any, in which case ReadResponse adopts
		/// one from the first line read.
		/// </summary>
		private string currentTag;
		/// <summary>
		/// One MemoryStream per completed literal, in arrival order; the response text holds a
		/// $$binarydata marker at each one's place.
		/// </summary>
		protected List<MemoryStream> binaryParts;
		/// <summary>
		/// Optional extra test for the line that ends a read, tried when the line does not start
		/// with the current tag.
		/// </summary>
		protected Predicate<string> responseMatcher;
		/// <summary>
		/// When set, commands are written without a tag.
		/// </summary>
		protected bool tagless;
		private partial class ResponseReader {
			public ResponseReader(Stream stream) {
				this.stream = stream;
				this.chunks = new List<byte[]>();
			}
			private List<byte[]> chunks;
			private byte[] buffer = new byte[512000];
			private Stream stream;
		}
	}
}
