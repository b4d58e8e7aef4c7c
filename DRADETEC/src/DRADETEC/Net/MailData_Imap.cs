/*
 * Represents one message in a mailbox, identified by UID, with its size, a flag list, and header
 * and body bytes fetched lazily. ReadHeader and ReadBody each send a compound of the mailbox's
 * select session plus a fetch through the mailbox's client. They hook the fetch's progress and
 * completion events to fill the cached bytes and raise this object's own events. Copy, AddFlag,
 * RemoveFlag and Delete go through RunPerMailbox, which groups messages by mailbox, sends one
 * select-plus-command pair per group, and replaces local flags when the command returns them.
 * Instance calls serialize on syncRoot; the static batch calls take no per-message lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Imap.FlagCommands;
using Mail.Transport;
namespace DRADETEC.Net {
	public class MailData_Imap : IMailData {
		public event DataReceiveHandler BodyDataReceive {
			add {
				this.bodyDataReceive = (DataReceiveHandler)Delegate.Combine(this.bodyDataReceive, value);
			}
			remove {
				this.bodyDataReceive = (DataReceiveHandler)Delegate.Remove(this.bodyDataReceive, value);
			}
		}
		/// <summary>
		/// With invokeAsync set, each subscriber is started separately through BeginInvoke and not
		/// awaited; otherwise all run in order on the calling thread. The shown code only ever sets
		/// invokeAsync to true, in the fetch progress handlers, so once any progress has arrived
		/// every later raise is asynchronous.
		/// </summary>
		protected virtual void OnBodyDataReceive(DataReceiveArgs e) {
			if (this.bodyDataReceive != null) {
				if (this.invokeAsync) {
					foreach (DataReceiveHandler handler in this.bodyDataReceive.GetInvocationList()) {
						handler.BeginInvoke(this, e, null, null);
					}
					return;
				}
				this.bodyDataReceive(this, e);
			}
		}
		public event DataReceiveHandler HeaderDataReceive {
			add {
				this.headerDataReceive = (DataReceiveHandler)Delegate.Combine(this.headerDataReceive, value);
			}
			remove {
				this.headerDataReceive = (DataReceiveHandler)Delegate.Remove(this.headerDataReceive, value);
			}
		}
		/// <summary>
		/// Same dispatch rule as OnBodyDataReceive, for header progress; invokeAsync is shared
		/// between the two.
		/// </summary>
		protected virtual void OnHeaderDataReceive(DataReceiveArgs e) {
			if (this.headerDataReceive != null) {
				if (this.invokeAsync) {
					foreach (DataReceiveHandler handler in this.headerDataReceive.GetInvocationList()) {
						handler.BeginInvoke(this, e, null, null);
					}
					return;
				}
				this.headerDataReceive(this, e);
			}
		}
		public event EventHandler BodyLoaded {
			add {
				this.bodyLoaded = (EventHandler)Delegate.Combine(this.bodyLoaded, value);
			}
			remove {
				this.bodyLoaded = (EventHandler)Delegate.Remove(this.bodyLoaded, value);
			}
		}
		/// <summary>
		/// Unlike the progress events, completion is always dispatched through BeginInvoke whatever
		/// invokeAsync holds, so handlers run alongside or after the rest of BodyFetch_Completed.
		/// </summary>
		protected virtual void OnBodyLoaded(EventArgs e) {
			if (this.bodyLoaded != null) {
				foreach (EventHandler handler in this.bodyLoaded.GetInvocationList()) {
					handler.BeginInvoke(this, e, null, null);
				}
			}
		}
		public event EventHandler HeaderLoaded {
			add {
				this.headerLoaded = (EventHandler)Delegate.Combine(this.headerLoaded, value);
			}
			remove {
				this.headerLoaded = (EventHandler)Delegate.Remove(this.headerLoaded, value);
			}
		}
		/// <summary>
		/// Receives DataLoadedArgs carrying the fetch's error flag and hands it to plain
		/// EventHandler subscribers, which must cast the argument to read it.
		/// </summary>
		protected virtual void OnHeaderLoaded(DataLoadedArgs e) {
			if (this.headerLoaded != null) {
				foreach (EventHandler handler in this.headerLoaded.GetInvocationList()) {
					handler.BeginInvoke(this, e, null, null);
				}
			}
		}
		public string UID {
			get {
				return this.uid;
			}
			private set {
				this.uid = value;
			}
		}
		public int Length {
			get {
				return this.length;
			}
			private set {
				this.length = value;
			}
		}
		/// <summary>
		/// Set only from the last header progress event, so it shows the count the fetch reported
		/// and is never reset here.
		/// </summary>
		public int HeaderLoadedLength {
			get {
				return this.headerLoadedLength;
			}
		}
		public int BodyLoadedLength {
			get {
				return this.bodyLoadedLength;
			}
		}
		/// <summary>
		/// Each access wraps the cached body array in a new MemoryStream, so every caller gets its
		/// own position starting at zero; null until a body fetch has stored data.
		/// </summary>
		public Stream DataStream {
			get {
				if (this.bodyData == null) {
					return null;
				}
				return new MemoryStream(this.bodyData);
			}
		}
		public Stream HeaderStream {
			get {
				if (this.headerData == null) {
					return null;
				}
				return new MemoryStream(this.headerData);
			}
		}
		/// <summary>
		/// Returns a snapshot array; later flag changes do not alter it.
		/// </summary>
		public string[] Flags {
			get {
				return this.flagList.ToArray();
			}
		}
		public Mailbox Mailbox {
			get {
				return this.mailbox;
			}
			private set {
				this.mailbox = value;
			}
		}
		/// <summary>
		/// Keeps the passed flag list itself, so the creator and this object share one list, which
		/// RunPerMailbox and DeleteAnsync clear and refill.
		/// </summary>
		internal MailData_Imap(string UID, int length, List<string> flags, Mailbox mailbox) {
			this.UID = UID;
			this.Length = length;
			this.Mailbox = mailbox;
			this.flagList = flags;
		}
		/// <summary>
		/// A null target returns false before anything is sent; otherwise this message runs as a
		/// one-item batch under syncRoot, so it cannot overlap a fetch or flag change on the same
		/// instance.
		/// </summary>
		public bool Copy(Mailbox mailbox) {
			if (mailbox == null) {
				return false;
			}
			object obj = this.syncRoot;
			bool result;
			lock (obj) {
				result = MailData_Imap.RunPerMailbox(new MailData_Imap[]{
					this
				}, delegate(MailData_Imap[] m)
				{
					return new ImapCopyCommand(m, mailbox);
				});
			}
			return result;
		}
		/// <summary>
		/// Batch form: the messages may span several mailboxes and are split per mailbox by
		/// RunPerMailbox.
		/// </summary>
		public static bool Copy(MailData_Imap[] mails, Mailbox mailbox) {
			if (mailbox == null) {
				return false;
			}
			return MailData_Imap.RunPerMailbox(mails, (MailData_Imap[] m) => new ImapCopyCommand(m, mailbox));
		}
		/// <summary>
		/// True only when every given string is in the flag list, compared exactly and
		/// case-sensitively; an empty argument list returns true. Example: with flags {\Seen,
		/// \Flagged}, HasFlag("\Seen", "\Draft") fails at \Draft and returns false.
		/// </summary>
		public bool HasFlag(params string[] flags) {
			string[] array = flags;
			for (int i = 0; i < array.Length; i++) {
				string f = array[i];
				if (!this.flagList.Exists((string flg) => flg == f)) {
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// A MailFlags value with none of the mapped bits gives no strings, so the check returns
		/// true.
		/// </summary>
		public bool HasFlag(MailFlags flag) {
			return this.HasFlag(MailData_Imap.FlagsToStrings(flag));
		}
		public bool AddFlag(MailFlags flag) {
			return this.AddFlag(MailData_Imap.FlagsToStrings(flag));
		}
		/// <summary>
		/// Null or empty input returns true without contacting the server.
		/// </summary>
		public bool AddFlag(params string[] flags) {
			if (flags == null || flags.Length == 0) {
				return true;
			}
			object obj = this.syncRoot;
			bool result;
			lock (obj) {
				result = MailData_Imap.RunPerMailbox(new MailData_Imap[]{
					this
				}, (MailData_Imap[] m) => new AddFlagsCommand(flags, m));
			}
			return result;
		}
		public static bool AddFlag(MailData_Imap[] mails, MailFlags flag) {
			return MailData_Imap.AddFlag(mails, MailData_Imap.FlagsToStrings(flag));
		}
		public static bool AddFlag(MailData_Imap[] mails, params string[] flags) {
			if (flags == null || flags.Length == 0) {
				return true;
			}
			return MailData_Imap.RunPerMailbox(mails, (MailData_Imap[] m) => new AddFlagsCommand(flags, m));
		}
		public bool RemoveFlag(MailFlags flag) {
			return this.RemoveFlag(MailData_Imap.FlagsToStrings(flag));
		}
		public bool RemoveFlag(params string[] flags) {
			if (flags == null || flags.Length == 0) {
				return true;
			}
			object obj = this.syncRoot;
			bool result;
			lock (obj) {
				result = MailData_Imap.RunPerMailbox(new MailData_Imap[]{
					this
				}, (MailData_Imap[] m) => new RemoveFlagsCommand(flags, m));
			}
			return result;
		}
		public static bool RemoveFlag(MailData_Imap[] mails, MailFlags flag) {
			return MailData_Imap.RemoveFlag(mails, MailData_Imap.FlagsToStrings(flag));
		}
		public static bool RemoveFlag(MailData_Imap[] mails, params string[] flags) {
			if (flags == null || flags.Length == 0) {
				return true;
			}
			return MailData_Imap.RunPerMailbox(mails, (MailData_Imap[] m) => new RemoveFlagsCommand(flags, m));
		}
		/// <summary>
		/// Returns true for a null array. Messages are grouped by their Mailbox, so each needs a
		/// non-null Mailbox to serve as the dictionary key. Before anything is sent, every involved
		/// mailbox's client must be connected, otherwise the result is false. Each group then goes
		/// out as one compound of the mailbox's select session followed by the command built for
		/// that group. The first group whose command reports an error stops the run with false, and
		/// groups sent earlier are not undone. Example: A and C in one mailbox and B in another
		/// give two groups, [A, C] and [B].
		/// </summary>
		private static bool RunPerMailbox(MailData_Imap[] mails, Converter<MailData_Imap[], ImapSessionBase> queue) {
			if (mails == null) {
				return true;
			}
			Dictionary<Mailbox, List<MailData_Imap>> dictionary = new Dictionary<Mailbox, List<MailData_Imap>>();
			foreach (MailData_Imap current in mails) {
				List<MailData_Imap> list;
				if (dictionary.TryGetValue(current.Mailbox, out list)) {
					list.Add(current);
				}
				else {
					dictionary.Add(current.Mailbox, new List<MailData_Imap>{
						current
					});
				}
			}
			foreach (Mailbox current2 in dictionary.Keys) {
				if (!current2.Client.Connected) {
					return false;
				}
			}
			foreach (List<MailData_Imap> current3 in dictionary.Values) {
				// The group's first message only serves to reach the shared mailbox and its
				// client.
				MailData_Imap mailData_Imap = current3[0];
				ImapSessionBase queue2 = mailData_Imap.Mailbox.Client.Commands.HaveMailbox(mailData_Imap.Mailbox);
				ImapSessionBase command = queue(current3.ToArray());
				CompoundCommand queue3 = new CompoundCommand(false, false, new ImapSessionBase[]{
					queue2,
					command
				});
				mailData_Imap.Mailbox.Client.SendCommand(queue3);
				if (command.Error) {
					return false;
				}
				// When the command carries flag results, adv[j] holds the flags for the j-th
				// message of the group, in the order the group was built, and replaces that
				// message's local list.
				if (command is ImapFlagsResult) {
					for (int j = 0; j < current3.Count; j++) {
						current3[j].flagList.Clear();
						current3[j].flagList.AddRange(((ImapFlagsResult)command).adv[j]);
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Maps each set bit to its IMAP system flag in a fixed order; Seen | Deleted gives [\Seen,
		/// \Deleted], and zero gives an empty array.
		/// </summary>
		internal static string[] FlagsToStrings(MailFlags flags) {
			List<string> list = new List<string>();
			if ((flags & MailFlags.Seen) != 0) {
				list.Add("\\Seen");
			}
			if ((flags & MailFlags.Answered) != 0) {
				list.Add("\\Answered");
			}
			if ((flags & MailFlags.Flagged) != 0) {
				list.Add("\\Flagged");
			}
			if ((flags & MailFlags.Deleted) != 0) {
				list.Add("\\Deleted");
			}
			if ((flags & MailFlags.Draft) != 0) {
				list.Add("\\Draft");
			}
			if ((flags & MailFlags.Recent) != 0) {
				list.Add("\\Recent");
			}
			return list.ToArray();
		}
		/// <summary>
		/// ReadLength is stored as reported, and from here on progress events for this message are
		/// raised asynchronously.
		/// </summary>
		private void BodyFetch_DataReceived(object sender, DataReceiveArgs e) {
			this.bodyLoadedLength = e.ReadLength;
			this.invokeAsync = true;
			this.OnBodyDataReceive(new DataReceiveArgs(this.bodyLoadedLength));
		}
		/// <summary>
		/// Unhooks both handlers, then stores whatever adt holds, error or not, and raises
		/// BodyLoaded with the fetch's error flag.
		/// </summary>
		private void BodyFetch_Completed(object sender, EventArgs e) {
			ImapBodyFetch fetch = (ImapBodyFetch)sender;
			fetch.DataReceived -= new DataReceiveHandler(this.BodyFetch_DataReceived);
			fetch.Completed -= new EventHandler(this.BodyFetch_Completed);
			this.bodyData = fetch.adt;
			this.OnBodyLoaded(new DataLoadedArgs(fetch.Error));
		}
		private void HeaderFetch_DataReceived(object sender, DataReceiveArgs e) {
			this.headerLoadedLength = e.ReadLength;
			this.invokeAsync = true;
			this.OnHeaderDataReceive(new DataReceiveArgs(this.headerLoadedLength));
		}
		/// <summary>
		/// Header counterpart of BodyFetch_Completed, taking the bytes from adu.
		/// </summary>
		private void HeaderFetch_Completed(object sender, EventArgs e) {
			ImapHeaderFetch fetch = (ImapHeaderFetch)sender;
			fetch.DataReceived -= new DataReceiveHandler(this.HeaderFetch_DataReceived);
			fetch.Completed -= new EventHandler(this.HeaderFetch_Completed);
			this.headerData = fetch.adu;
			this.OnHeaderLoaded(new DataLoadedArgs(fetch.Error));
		}
		/// <summary>
		/// Fetches the header once; later calls return at once. False when it could not be read,
		/// for example when the client is not connected.
		/// </summary>
		public bool ReadHeader() {
			object obj = this.syncRoot;
			lock (obj) {
				// Because the null check sits inside the lock, concurrent callers wait for one
				// fetch instead of sending two; a fetch that stored nothing leaves headerData
				// null, so a later call tries again.
				if (this.headerData == null) {
					ImapHeaderFetch fetch = new ImapHeaderFetch(this);
					fetch.DataReceived += new DataReceiveHandler(this.HeaderFetch_DataReceived);
					fetch.Completed += new EventHandler(this.HeaderFetch_Completed);
					this.Mailbox.Client.SendCommand(new CompoundCommand(false, true, new ImapSessionBase[]{
						this.Mailbox.Client.Commands.HaveMailbox(this.Mailbox),
						fetch
					}));
					// Completed unhooks both when the data came; this covers a fetch that got none.
					fetch.DataReceived -= new DataReceiveHandler(this.HeaderFetch_DataReceived);
					fetch.Completed -= new EventHandler(this.HeaderFetch_Completed);
				}
				// Read after SendCommand returns, so it reflects whatever HeaderFetch_Completed
				// stored by then.
				return this.headerData != null;
			}
		}
		/// <summary>
		/// Fetches the whole message once; later calls return at once.
		/// </summary>
		public bool ReadBody() {
			object obj = this.syncRoot;
			lock (obj) {
				// Same once-only pattern as ReadHeader, with the same unhooking after the send.
				if (this.bodyData == null) {
					ImapBodyFetch fetch = new ImapBodyFetch(this);
					fetch.DataReceived += new DataReceiveHandler(this.BodyFetch_DataReceived);
					fetch.Completed += new EventHandler(this.BodyFetch_Completed);
					this.Mailbox.Client.SendCommand(new CompoundCommand(false, true, new ImapSessionBase[]{
						this.Mailbox.Client.Commands.HaveMailbox(this.Mailbox),
						fetch
					}));
					fetch.DataReceived -= new DataReceiveHandler(this.BodyFetch_DataReceived);
					fetch.Completed -= new EventHandler(this.BodyFetch_Completed);
				}
				return this.bodyData != null;
			}
		}
		/// <summary>
		/// Only sets \Deleted through AddFlag; under IMAP the message stays in the mailbox until an
		/// expunge or CLOSE.
		/// </summary>
		public bool Delete() {
			return this.AddFlag(new string[]{
				"\\Deleted"
			});
		}
		public static bool Delete(MailData_Imap[] mails) {
			return MailData_Imap.AddFlag(mails, new string[]{
				"\\Deleted"
			});
		}
		/// <summary>
		/// Queues the store without waiting and returns true once it is queued. The local flags
		/// update only when the command's ReceiveEvent fires without failure.
		/// </summary>
		public bool DeleteAnsync() {
			// The connection is checked before taking the lock, and this is the only failure
			// reported to the caller.
			if (!this.Mailbox.Client.Connected) {
				return false;
			}
			object obj = this.syncRoot;
			bool result;
			lock (obj) {
				ImapSessionBase queue = this.Mailbox.Client.Commands.HaveMailbox(this.Mailbox);
				AddFlagsCommand storeCommand = new AddFlagsCommand(new string[]{
					"\\Deleted"
				}, this);
				// Runs when the command's reply arrives; adv[0] is the flag set for the single
				// message this command was built with.
				storeCommand.ReceiveEvent += delegate(object sender, EventArgs e)
				{
					if (!storeCommand.Error) {
						this.flagList.Clear();
						this.flagList.AddRange(storeCommand.adv[0]);
					}
				};
				CompoundCommand queue2 = new CompoundCommand(true, false, new ImapSessionBase[]{
					queue,
					storeCommand
				});
				this.Mailbox.Client.SendCommand(queue2);
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Sets e.Result when the data is already cached, so a queued fetch can be short-circuited.
		/// </summary>
		private void CheckBodyCached(object sender, ISessionEvents.SessionEventArgs e) {
			if (this.bodyData != null) {
				e.Result = true;
			}
		}
		private void CheckBodyStreamCached(object sender, ISessionEvents.SessionEventArgs e) {
			if (this.bodyData != null) {
				e.Result = true;
			}
		}
		private void CheckHeaderCached(object sender, ISessionEvents.SessionEventArgs e) {
			if (this.headerData != null) {
				e.Result = true;
			}
		}
		private void CheckBodyLengthCached(object sender, ISessionEvents.SessionEventArgs e) {
			if (this.bodyData != null) {
				e.Result = true;
			}
		}
		private DataReceiveHandler bodyDataReceive;
		private DataReceiveHandler headerDataReceive;
		private EventHandler bodyLoaded;
		private EventHandler headerLoaded;
		private string uid;
		private int length;
		private Mailbox mailbox;
		/// <summary>
		/// Null until a body fetch stores data; this null check is what makes ReadBody fetch only
		/// once.
		/// </summary>
		private byte[] bodyData;
		private byte[] headerData;
		private int bodyLoadedLength;
		private int headerLoadedLength;
		private bool invokeAsync;
		private List<string> flagList;
		/// <summary>
		/// Per-instance lock shared by ReadHeader, ReadBody, DeleteAnsync and the instance copy and
		/// flag methods.
		/// </summary>
		private readonly object syncRoot = new object();
	}
}
