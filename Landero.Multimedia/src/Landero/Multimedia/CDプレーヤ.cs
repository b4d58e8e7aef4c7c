/*
 * Exposes script-level CD player verbs and properties that forward to an internal MciPlayer.
 * MciPlayer drives one CD drive through text commands sent with the winmm mciSendStringA function;
 * each command string is assembled from StringTable entries. Every helper that talks to the device
 * first replaces a shared StringBuilder reply buffer, so a reply is only valid until the next
 * call. A Windows Forms timer fires every 200 ms and, while the device reports ready, refreshes
 * the track count, position and length and their display texts, and moves on or stops at the end
 * of a track. Actions switch that timer off while they send their commands, and the drive index
 * must name a scanned drive before the device is opened.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Management;
using brirevo;
using System.Resources;
using Resources.Text;


namespace Landero.Multimedia
{
    [非表示]
    public class CDプレーヤ : ILanderoStaticClass, ILanderoClass
    {
        /// <summary>
        /// Every member of this class delegates to this single player, which owns the timer, the
        /// cached track data and the play state.
        /// </summary>
        private Internals.MciPlayer cdManager;

        /// <summary>
        /// Creating the player scans the drives and starts the 200 ms polling timer immediately.
        /// </summary>
        public CDプレーヤ()
        {
            this.cdManager = new Internals.MciPlayer();
        }

        /// <summary>
        /// Works as a toggle: a playing disc is paused, and a stopped or paused one starts; see
        /// MciPlayer.Play for each case.
        /// </summary>
        public void 再生()
        {
            cdManager.Play();
        }

        [自分("を")]
        public void 停止()
        {
            cdManager.Stop();
        }

        public void 一時停止()
        {
            cdManager.Pause();
        }

        public void 進む()
        {
            cdManager.NextTrack();
        }

        public void 戻る()
        {
            cdManager.PreviousTrack();
        }

        public void 取り出す()
        {
            cdManager.Eject();
        }

        /// <summary>
        /// The getter returns the cached track number. The setter jumps through PlayTrack, which
        /// records the number even when the device is not ready.
        /// </summary>
        public int トラック
        {
            get
            {
                return cdManager.CurrentTrack();
            }
            set
            {
                cdManager.SeekTrack(value);
            }
        }

        /// <summary>
        /// The getter reads a static index that all player instances share. The setter stops
        /// playback, reopens the device on the new drive, and resets the track number and count to
        /// 1.
        /// </summary>
        public int ドライブ
        {
            get
            {
                return cdManager.DriveIndex();
            }
            set
            {
                cdManager.ChangeDrive(value);
            }
        }

        /// <summary>
        /// Returns the count from the last ready timer tick, or the 1 set by Eject or ChangeDrive;
        /// it does not query the device.
        /// </summary>
        public int 総トラック数
        {
            get
            {
                return cdManager.TrackCount();
            }
        }

        /// <summary>
        /// Cached text that each ready tick rewrites with FormatTime output; until the first such
        /// tick it holds the StringTable starting value.
        /// </summary>
        public string トラック時間
        {
            get
            {
                return cdManager.TrackLengthText();
            }
        }

        public string トラック位置
        {
            get
            {
                return cdManager.TrackPositionText();
            }
        }

        /// <summary>
        /// Maps the player's cached state to display text; Stopped shares the default branch with
        /// any other value.
        /// </summary>
        public string 状態
        {
            get
            {
                string result;
                switch (this.cdManager.MelodyTrack())
                {
                    case Internals.MciPlayer.PlayState.Playing:
                        result = StringTable.GetString0();
                        break;
                    case Internals.MciPlayer.PlayState.Paused:
                        result = StringTable.GetString1();
                        break;
                    default:
                        result = StringTable.GetString2();
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Sends a status request to the device on every read instead of using cached state.
        /// </summary>
        public bool 利用可能
        {
            get
            {
                return cdManager.IsAvailable();
            }
        }
    }
}

namespace Internals
{
    /// <summary>
    /// Holds the cached disc state that the timer keeps up to date, and turns each request into one
    /// or more MCI command strings.
    /// </summary>
    internal class MciPlayer
    {
        /// <summary>
        /// 再生中・停止・一時停止の状態を示す
        /// </summary>
        internal enum PlayState
        {
            Playing,
            Stopped,
            Paused
        }

        /// <summary>
        /// デバイスを開くか閉じるかを示す
        /// </summary>
        internal enum CommandKind
        {
            Track,
            Device
        }

        /// <summary>
        /// トレイを閉じるか開くかを示す
        /// </summary>
        internal enum DoorCommand
        {
            Close,
            Open
        }

        /// <summary>
        /// 再生・一時停止・停止の命令を示す
        /// </summary>
        internal enum TransportCommand
        {
            Play,
            Pause,
            Stop
        }

        /// <summary>
        /// Selects the suffix that Send(SessionPhase) appends to a shared prefix. Begin and End are
        /// sent around the query sequence in OnTimerTick and around the seek in SeekTo.
        /// </summary>
        internal enum SessionPhase
        {
            Begin,
            Query,
            End
        }

        /// <summary>
        /// 取得する情報の種類を示す
        /// </summary>
        internal enum InfoKind
        {
            DiskLength,
            Count,
            Position,
            TrackLength
        }

        /// <summary>
        /// Selects the command prefix in Seek. The number appended after it is a track number from
        /// PlayTrack or a millisecond position from SeekTo.
        /// </summary>
        internal enum SeekKind
        {
            Seek,
            Status
        }

        int trackCount;     //トラック数
        int currentTrack;     //現在再生しているトラック番号
        int trackLengthSeconds;  //現在演奏しているトラック時間[秒]
        int positionSeconds;  //現在演奏しているトラックの再生位置[秒]
        /// <summary>
        /// Sum of the lengths of the earlier tracks, in seconds, from the last tick. SeekTo adds it
        /// so that a second inside the track becomes a position on the whole disc.
        /// </summary>
        int trackOffsetSeconds;        //現在演奏しているトラックの開始位置[秒]
        /// <summary>
        /// The disc-wide position reported by the device, minus the lengths of the earlier tracks,
        /// which leaves the position within the current track.
        /// </summary>
        int positionMSec;     //現在演奏しているトラックの再生位置[ミリ秒]
        /// <summary>
        /// Tracked locally and flipped by every Eject call; it starts false, so the first Eject
        /// opens the tray.
        /// </summary>
        bool isEjected;  //トレイが開いているか否かを示す
        /// <summary>
        /// Reply work area that each send helper replaces with a fresh CreateBuffer result before
        /// it calls MCI.
        /// </summary>
        StringBuilder buffer;
        /// <summary>
        /// Ticks on the UI message loop; its 200 ms handler is the only code that refreshes count,
        /// position and length.
        /// </summary>
        System.Windows.Forms.Timer timer;

        #region APIで使う定数、メソッド
        /// <summary>
        /// MCIへ命令文字列を送信するWin32API
        /// </summary>
        /// <param name="MCIorder">MCI命令文字列</param>
        /// <param name="howLongWillLook">リターン文字列のワークエリア</param>
        /// <param name="len">文字列の長さ</param>
        /// <param name="hwn">なし</param>
        /// <returns></returns>
        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        protected static extern int mciSendStringA(string MCIorder, StringBuilder howLongWillLook, int len, IntPtr hwn);
        #endregion

        /// <summary>
        /// 現在のトラック数を取得します
        /// </summary>
        internal int TrackCount()
        {
            return trackCount;
        }

        /// <summary>
        /// 演奏中のトラック番号を取得します
        /// </summary>
        internal int CurrentTrack()
        {
            return currentTrack;
        }

        /// <summary>
        /// 演奏するトラック番号を設定します
        /// </summary>
        internal void SeekTrack(int k)
        {
            // Goes straight to PlayTrack and leaves the play state unchanged.
            this.PlayTrack(k);
        }

        /// <summary>
        /// Both texts begin with the same StringTable value, and each ready tick replaces them with
        /// FormatTime output.
        /// </summary>
        string trackLengthText = StringTable.GetString3(); //演奏中のトラックの再生時間
        string trackPositionText = StringTable.GetString3(); //演奏中のトラックの再生位置

        /// <summary>
        /// 演奏中のトラックの再生時間を表す文字列を返します
        /// </summary>
        internal string TrackLengthText()
        {
            return trackLengthText;
        }

        /// <summary>
        /// 演奏中のトラックの再生位置を表す文字列を返します
        /// </summary>
        internal string TrackPositionText()
        {
            return trackPositionText;
        }

        /// <summary>
        /// 演奏中のトラックの再生時間を秒で表す数を返します
        /// </summary>
        internal int TrackLengthSeconds()
        {
            return trackLengthSeconds;
        }

        /// <summary>
        /// 演奏中のトラックの再生位置を秒で表す数を返します
        /// </summary>
        internal int PositionSeconds()
        {
            return positionSeconds;
        }

        List<string> driveNames = new List<string>(); //現在のドライブ名配列

        /// <summary>
        /// 現在のドライブ名配列を返します
        /// </summary>
        internal List<string> DriveNames()
        {
            return driveNames;
        }

        /// <summary>
        /// This is static, so every player shares one drive selection. -1 means none has been
        /// chosen, and Send(CommandKind.Track) indexes driveNames with this value, so a valid index
        /// must be set before the device is opened.
        /// </summary>
        static int driveIndex = -1; //MCIへのドライブ名送信位置

        /// <summary>
        /// MCIへのドライブ名送信位置を取得します
        /// </summary>
        internal int DriveIndex()
        {
            return driveIndex;
        }

        /// <summary>
        /// MCIへのドライブ名送信位置を設定します
        /// </summary>
        internal void SelectDrive(int k)
        {
            // The index is stored before the reopen because ReopenDevice reads it to build the
            // open command.
            driveIndex = k;
            this.ReopenDevice();
        }

        /// <summary>
        /// Changed only by Play, Pause and Stop; SeekTo sends its seek only while this is Playing.
        /// </summary>
        PlayState state = PlayState.Stopped;

        /// <summary>
        /// 再生状態を取得します
        /// </summary>
        internal PlayState MelodyTrack()
        {
            return state;
        }

        /// <summary>
        /// 利用可能ならTrueを返します
        /// </summary>
        internal bool IsAvailable()
        {
            return this.IsReady();
        }

        /// <summary>
        /// ドライブ操作処理クラスを初期化します
        /// </summary>
        internal MciPlayer()
        {
            // The drive names are captured once per player, so drives that appear later are not
            // seen by this instance.
            DriveScanner k = new DriveScanner();
            driveNames = k.ListDrives();

            timer = new System.Windows.Forms.Timer();
            timer.Enabled = true;
            timer.Interval = 200;

            timer.Tick += new EventHandler(this.OnTimerTick);
        }

        /// <summary>
        /// 再生を停止し、デバイスを閉じます
        /// </summary>
        internal void ResetDevice()
        {
            // Stops playback and then closes the device. Any exception from either step is caught
            // and discarded, so this method never throws.
            try
            {
                Send(TransportCommand.Stop);
                Send(CommandKind.Device);
            }
            catch
            {
            }
        }

        /// <summary>
        /// CDの取り出しをおこないます
        /// </summary>
        internal void Eject()
        {
            // The timer stays off until the very end, so no tick can run between the door command
            // and the refreshed count.
            timer.Enabled = false;

            //トレイが開いていれば閉じ、閉じていれば開く
            if (isEjected)
            {
                Send(DoorCommand.Close);
                timer.Enabled = false;

                // Setting track 1 of 1 keeps currentTrack in range and leaves the tick's loop over
                // earlier tracks empty until the real count arrives.
                currentTrack = 1;
                trackCount = 1; //演奏中のトラック位置情報をリセットするために、トラック数をリセットする

                timer.Enabled = true;
            }
            else
            {
                Send(DoorCommand.Open);
            }

            // Flipped after the command is sent, so from here on isEjected describes the tray's
            // new position.
            isEjected = !isEjected;

            if (!isEjected)
            {
                // After closing, the track count is queried at once; an empty or non-numeric reply
                // leaves the reset count in place.
                int count;
                if (int.TryParse(Query(InfoKind.Count, currentTrack), out count)) trackCount = count;
            }

            timer.Enabled = true;
        }

        /// <summary>
        /// 再生します。再生中は一時停止します
        /// </summary>
        internal void Play()
        {
            // Acts as a toggle: Playing goes to Paused; Stopped starts currentTrack; Paused
            // restarts the track and seeks back to the last polled second. If the device is not
            // ready, nothing is sent and the state stays as it was.
            timer.Enabled = false;
            if (IsReady())
            {
                switch (state)
                {
                    case PlayState.Playing:
                        this.Send(TransportCommand.Pause);
                        state = PlayState.Paused;
                        break;
                    case PlayState.Stopped:
                        this.PlayTrack(currentTrack);
                        state = PlayState.Playing;
                        break;
                    case PlayState.Paused:
                        // The position is read before PlayTrack because it is the last value the
                        // tick stored. The state is set to Playing before SeekTo because SeekTo
                        // only seeks while Playing.
                        int currentPosition = this.PositionSeconds();
                        this.PlayTrack(currentTrack);
                        state = PlayState.Playing;
                        this.SeekTo(currentPosition);
                        break;
                }
            }
            timer.Enabled = true;
        }

        /// <summary>
        /// 一時停止、または再開します
        /// </summary>
        internal void Pause()
        {
            // Unlike Play, Pause resumes from Stopped as well, and it seeks to the last polled
            // position instead of the start of the track.
            timer.Enabled = false;
            if (IsReady())
            {
                switch (state)
                {
                    case PlayState.Playing:
                        Send(TransportCommand.Pause);
                        state = PlayState.Paused;
                        break;
                    case PlayState.Paused:
                    case PlayState.Stopped:
                        int currentPosition = this.PositionSeconds();
                        this.PlayTrack(currentTrack);
                        state = PlayState.Playing;
                        this.SeekTo(currentPosition);
                        break;
                }
            }
            timer.Enabled = true;
        }

        /// <summary>
        /// 再生停止
        /// </summary>
        internal void Stop()
        {
            timer.Enabled = false;
            // If the device is not ready, the state stays as it was even though the timer is
            // cycled.
            if (IsReady())
            {
                Send(TransportCommand.Stop);
                state = PlayState.Stopped;
            }
            timer.Enabled = true;
        }

        /// <summary>
        /// 前のトラックへ
        /// </summary>
        internal void PreviousTrack()
        {
            // Does nothing on track 1. A paused player is first resumed through Play, so the check
            // below sees Playing and starts the new track; a stopped player only changes the
            // number.
            if (currentTrack > 1)
            {
                if (state == PlayState.Paused)
                {
                    Play();
                }

                currentTrack = currentTrack - 1;

                if (state == PlayState.Playing)
                {
                    this.PlayTrack(currentTrack);
                }
            }
        }

        /// <summary>
        /// 次のトラックへ
        /// </summary>
        internal void NextTrack()
        {
            // Bounded by the cached count. Right after Eject or ChangeDrive the count is 1, so
            // this does nothing until a tick refreshes it.
            if (currentTrack < TrackCount())
            {
                if (state == PlayState.Paused)
                {
                    Play();
                }

                currentTrack = currentTrack + 1;

                if (state == PlayState.Playing)
                {
                    this.PlayTrack(currentTrack);
                }
            }
        }

        /// <summary>
        /// ドライブを切り替えます
        /// </summary>
        internal void ChangeDrive(int k)
        {
            // The old drive is stopped, then the device is reopened on the new index, and only
            // then are the counters reset; the timer stays off across all three steps.
            timer.Enabled = false;
            Stop();
            SelectDrive(k);
            currentTrack = 1;
            trackCount = 1;
            timer.Enabled = true;
        }

        /// <summary>
        /// 現在のトラック内の指定位置[秒]へシークします
        /// </summary>
        internal void SeekTo(int k)
        {
            // k is in seconds within the current track. For example, with earlier tracks totalling
            // 300 s and k = 42, j = (300 + 42) * 1000 = 342000 ms on the disc.
            int j = (trackOffsetSeconds + k) * 1000;

            if (IsReady())
            {
                timer.Enabled = false;
                if (state == PlayState.Playing)
                {
                    Send(SessionPhase.Begin);
                    Seek(SeekKind.Seek, j);
                    Send(SessionPhase.End);
                }
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// モニタリング処理
        /// </summary>
        void OnTimerTick(object k, EventArgs l)
        {
            // When the device is ready, refreshes the track count, then between Begin and End sums
            // the lengths of the earlier tracks and reads the disc position and the current
            // track's length. For example, on track 3 with earlier lengths of 180000 and 200000 ms
            // and a position of 400000, the track position is 20000 ms (20 s) and the offset is
            // 380 s.
            if (IsReady())
            {
                //トラック数取得
                trackCount = System.Convert.ToInt32(Query(InfoKind.Count, currentTrack));

                //トラック時間の単位はミリ秒となる

                Send(SessionPhase.Begin);

                int mlngTimeDistance = 0;  //前のトラックまでのトラックレングスの合計

                if (currentTrack > 1)
                {
                    // For track n this sends n-1 length queries on every tick.
                    for (int i = 1; i < currentTrack; i++)
                    {
                        //前トラックのトラックレングスを足す
                        mlngTimeDistance += System.Convert.ToInt32(Query(InfoKind.TrackLength, i));
                    }
                }

                positionMSec = System.Convert.ToInt32(Query(InfoKind.Position, currentTrack));

                positionMSec -= mlngTimeDistance;

                //再生時間を取得
                int currentLength = System.Convert.ToInt32(Query(InfoKind.TrackLength, currentTrack));

                Send(SessionPhase.End);

                //秒情報を獲得
                trackLengthSeconds = currentLength / 1000;
                // The milliseconds are truncated to whole seconds before formatting, so 185999 ms
                // is shown as 185 s.
                trackLengthText = FormatTime(System.Convert.ToInt64(currentLength / 1000));

                positionSeconds = positionMSec / 1000;
                trackPositionText = FormatTime(System.Convert.ToInt64(positionMSec / 1000));

                //現在のトラックの開始位置[秒]
                trackOffsetSeconds = mlngTimeDistance / 1000;

                // The end of a track is detected with one-second resolution. NextTrack sees
                // Playing and starts the next track; after the last track the player stops.
                if ((state == PlayState.Playing) && (PositionSeconds() >= TrackLengthSeconds()))
                {
                    if (CurrentTrack() < TrackCount())
                    {
                        NextTrack();
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }

        /// <summary>
        /// currentTrack is recorded even when the device is not ready, so a later Play starts from
        /// this track. The seek command carries the track number itself.
        /// </summary>
        void PlayTrack(int k)
        {
            currentTrack = k;
            if (IsReady()) Seek(SeekKind.Seek, this.CurrentTrack());
        }

        /// <summary>
        /// Closes the current device and, if it still reports ready, sends a stop. It then opens
        /// the drive chosen by driveIndex and finishes with the End phase command.
        /// </summary>
        void ReopenDevice()
        {
            //上一个先关掉
            Send(CommandKind.Device);
            if (IsReady()) this.Send(TransportCommand.Stop);
            //再打开
            Send(CommandKind.Track);
            Send(SessionPhase.End);
        }

        /// <summary>
        /// For Track, the command is built from the first character of the selected drive name,
        /// lowercased; a name starting with E gives e. Device uses one fixed command. The return
        /// value is MCI's code.
        /// </summary>
        int Send(CommandKind k)
        {
            buffer = CreateBuffer();

            string order;

            switch (k)
            {
                case CommandKind.Track:
                    string driveName = DriveNames()[DriveIndex()].Substring(0, 1).ToLower().ToString();
                    order = StringTable.GetString4() + driveName + StringTable.GetString5();
                    break;
                case CommandKind.Device:
                    order = StringTable.GetString6();
                    break;
                default:
                    return 0;
            }

            return mciSendStringA(order, buffer, buffer.Length, new IntPtr(0));
        }

        int Send(TransportCommand k)
        {
            buffer = this.CreateBuffer();

            string order;

            switch (k)
            {
                case TransportCommand.Pause:
                    order = StringTable.GetString7();
                    break;
                case TransportCommand.Play:
                    order = StringTable.GetString8();
                    break;
                case TransportCommand.Stop:
                    order = StringTable.GetString9();
                    break;
                default:
                    return 0;
            }

            return mciSendStringA(order, buffer, buffer.Length, new System.IntPtr(0));
        }

        /// <summary>
        /// This overload always sends a command: the default branch uses the same suffix as End.
        /// The command is a fixed prefix, then the separator from GetString14, then the phase
        /// suffix.
        /// </summary>
        int Send(SessionPhase k)
        {
            buffer = this.CreateBuffer();

            string order = StringTable.GetString10();

            string additional;
            switch (k)
            {
                case SessionPhase.Begin:
                    additional = StringTable.GetString11();
                    break;
                case SessionPhase.Query:
                    additional = StringTable.GetString12();
                    break;
                case SessionPhase.End:
                    additional = StringTable.GetString13();
                    break;
                default:
                    additional = StringTable.GetString13();
                    break;
            }
            order += StringTable.GetString14() + additional;

            return mciSendStringA(order, buffer, buffer.Length, new System.IntPtr(0));
        }

        /// <summary>
        /// Uses the same separator string as Send(SessionPhase) between its prefix and the door
        /// suffix.
        /// </summary>
        int Send(DoorCommand k)
        {
            buffer = this.CreateBuffer();

            string order = StringTable.GetString15();
            string additional;

            switch (k)
            {
                case DoorCommand.Close:
                    additional = StringTable.GetString17();
                    break;
                case DoorCommand.Open:
                    additional = StringTable.GetString16();
                    break;
                default:
                    return 0;
            }

            order += StringTable.GetString14() + additional;

            return mciSendStringA(order, buffer, buffer.Length, new System.IntPtr(0));
        }

        /// <summary>
        /// Only TrackLength appends l, so Count and Position ignore it. The MCI return code is not
        /// checked, and the reply is passed through FilterPrintable before it is returned.
        /// </summary>
        string Query(InfoKind k, int l)
        {
            buffer = CreateBuffer();

            string order;

            switch (k)
            {
                case InfoKind.DiskLength:
                    order = StringTable.GetString18();
                    break;
                case InfoKind.Count:
                    order = StringTable.GetString19();
                    break;
                case InfoKind.Position:
                    order = StringTable.GetString20();
                    break;
                case InfoKind.TrackLength:
                    order = StringTable.GetString21() + System.Convert.ToString(l);
                    break;
                default:
                    return StringTable.GetString3();
            }

            mciSendStringA(order, buffer, buffer.Length, new System.IntPtr(0));

            return FilterPrintable(buffer.ToString());
        }

        /// <summary>
        /// itemには、演奏位置or現在のトラック
        /// </summary>
        bool Seek(SeekKind k, int l)
        {
            buffer = CreateBuffer();

            string order;

            switch (k)
            {
                case SeekKind.Seek:
                    order = StringTable.GetString22() + l.ToString();
                    break;
                case SeekKind.Status:
                    order = StringTable.GetString23() + l.ToString();
                    break;
                default:
                    return false;
            }

            return System.Convert.ToBoolean(mciSendStringA(order, buffer, buffer.Length, new System.IntPtr(0)));
        }

        /// <summary>
        /// 処理の援助メソッド:利用可能・不可能を示す
        /// </summary>
        bool IsReady()
        {
            buffer = CreateBuffer();
            mciSendStringA(StringTable.GetString24(), buffer, buffer.Length, new System.IntPtr(0));

            return buffer.ToString().Trim().Length != 0 && System.Convert.ToBoolean(FilterPrintable(buffer.ToString()));
        }

        /// <summary>
        /// 指定文字列以外を取り去ります
        /// </summary>
        string FilterPrintable(string k)
        {
            string m = StringTable.GetString3();
            string duck = StringTable.GetString3();

            for (int righty = 0; righty < k.Length; righty++)
            {
                duck = k.Substring(righty, 1);

                char o = duck[0];

                if ((o > ' ') && (o < '{'))
                {
                    m = m + duck;
                }
            }

            return m;
        }

        /// <summary>
        /// 戻り文字列のワークエリアを生成するメソッド
        /// </summary>
        /// <returns></returns>
        StringBuilder CreateBuffer()
        {
            return new StringBuilder(StringTable.GetString25());
        }

        /// <summary>
        /// 秒数を時・分・秒単位に直す
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        string FormatTime(long k)
        {
            int minute = 0;
            int hour = 0;

            while (k >= 60)
            {
                minute++;
                k = k - 60;
            }

            while (minute >= 60)
            {
                hour++;
                minute = minute - 60;
            }

            string hourString = hour.ToString();
            string minuteString = minute.ToString();
            string secondsString = k.ToString();

            if (hourString.Length < 2) { hourString = StringTable.GetString26() + hourString; }
            if (minuteString.Length < 2) { minuteString = StringTable.GetString26() + minuteString; }
            if (secondsString.Length < 2) { secondsString = StringTable.GetString26() + secondsString; }

            return hourString + StringTable.GetString27() + minuteString + StringTable.GetString27() + secondsString;
        }
    }

}
