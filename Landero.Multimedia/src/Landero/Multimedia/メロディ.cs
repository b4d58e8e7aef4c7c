/*
 * Plays text scores as MIDI. Each score part is converted into a Song by Internals.Track, and 演奏
 * then steps through all parts together on a wall-clock timeline, sending note, program-change and
 * control messages. Every 10 ms it checks each part, and once a part's accumulated event time has
 * passed, it turns off the notes that part last started and sends the part's next event. The
 * channel, volume and octave offset of each part live in m_channels and carry over between
 * performances. The 調 setter builds a semitone table that is applied to notes whose accidental is
 * not natural.
 */
using System;
using System.Collections.Generic;
using brirevo;
using System.Threading;
using System.Windows.Forms;
using Internals;
using Resources.Text;

namespace Landero.Multimedia
{
	/// <summary>
	/// MIDIのメロディの演奏を行います。
	/// </summary>
	[種類(DocUrl= "/plugins/multimedia/melody.htm")]
	public class メロディ:ILanderoGlobalClass,ILanderoStaticClass,ILanderoClass,IDisposable,ISetHost
	{
		/// <summary>
		/// Static, so every instance and every running performance share one device; reinitializing
		/// or stopping from any instance affects them all.
		/// </summary>
		private static MidiOutput m_midiSynthesizer;

		/// <summary>
		/// MIDIのデバイスを初期化します。
		/// </summary>
		[手順名("MIDIを","初期化")]
		public void MIDIを初期化する()
		{
			MIDIを初期化する(0);
		}

		/// <summary>
		/// MIDIのデバイスを初期化します。
		/// </summary>
		[手順名("MIDIを","初期化")]
		public void MIDIを初期化する([で]int デバイス番号)
		{
			// Any existing device is reset and closed before the new one is opened, so only one
			// device is held at a time.
			if (m_midiSynthesizer !=null) {

				m_midiSynthesizer.Reset();
				m_midiSynthesizer.Close();
			}

			m_midiSynthesizer = new MidiOutput();
			// A negative device number turns into a large unsigned value after the cast.
			m_midiSynthesizer.Open((uint)デバイス番号);
		}

		/// <summary>
		/// MIDIの演奏を行います。
		/// </summary>
		[自分("という")]
		[動詞("演奏")]
		public void 演奏する([を] string 楽譜)
		{
			演奏する(new string[]{楽譜});
		}

		/// <summary>
		/// MIDIの演奏を行います。
		/// </summary>
		[自分("という",
		"として")]
		[動詞("演奏")]
		public void 演奏する([を] string[] 楽譜パート)
		{
			if (m_midiSynthesizer ==null)
			{
				MIDIを初期化する();
			}

			// The conversion replaces m_song, and 演奏 copies that reference when it starts.
			楽譜パートを変換する(楽譜パート);
			m_isStopRequested=false;
			// Runs on the calling thread until every part finishes, a stop is requested, or the
			// host reports stopped.
			this.演奏(m_midiSynthesizer);
		}

		/// <summary>
		/// MIDIの演奏を行います。
		/// </summary>
		[自分("として")]
		[手順名("非同期で","演奏")]
		public void 非同期で演奏する([を] string 楽譜パート)
		{
			非同期で演奏する(new string[]{楽譜パート});
		}

		/// <summary>
		/// MIDIの演奏を行います。
		/// </summary>
		[自分("として",
		"として")]
		[手順名("非同期で","演奏")]
		public void 非同期で演奏する([を] string[] 楽譜パート)
		{
			楽譜パートを変換する(楽譜パート);

			if (m_midiSynthesizer ==null)
			{
				MIDIを初期化する();
			}

			m_isStopRequested=false;

			// The thread receives the device held at this moment, which it passes to NoteOff.
			// NoteOn and the other messages go through whatever m_midiSynthesizer holds at the
			// time of each event.
			Thread th_playThread = new Thread(new ParameterizedThreadStart(this.演奏));

			th_playThread.Start(m_midiSynthesizer);
		}

		private void 楽譜パートを変換する(string[] score)
		{
			Song[] songs = new Song[score.Length];

			for (int i = 0; i < score.Length; i++)
			{
				songs[i] = m_track.ToSong(score[i]);
			}

			m_song = songs;
		}

		/// <summary>
		/// 演奏を行います。
		/// </summary>
		/// <param name="midiDevice"></param>
		private void 演奏(object midiDevice)
		{
			// m_host must have been set through SetHost before any performance starts.
			IEngineStatusService status = m_host.GetSerivce<IEngineStatusService>();
			MidiOutput thisMidiDevice = midiDevice as MidiOutput;
			// This performance keeps its own score, even if another one starts meanwhile.
			Song[] m_song = this.m_song;

			//初期化
			//パートEventIndexリストを生成
			int[] eventIndexer = new int[m_song.Length];
			System.Collections.Generic.List<int>[] noteNumberBuffers = new System.Collections.Generic.List<int>[m_song.Length];
			double[] nextEventDurationMSec = new double[m_song.Length];

			// Channel states are built only when they are missing or too few for this score.
			// Otherwise octave, volume and channel changes from an earlier performance carry over.
			// New parts get m_volume, a channel equal to the part index, and pitch 60.
			if (m_channels == null || m_channels.Length < m_song.Length) //チャンネル情報初期化
			{
				m_channels = new ChannelState[m_song.Length];

				for (byte i = 0; i < m_song.Length; i++)
				{
					m_channels[i] = new ChannelState();

					m_channels[i].Volume = m_volume;
					m_channels[i].Channel = i;
					m_channels[i].Pitch = 60;
				}
			}

			// Event times are offsets in ms from this start. Each part's time accumulates its
			// event durations, so the 10 ms sleep does not make timing drift.
			DateTime theStartTime = DateTime.Now;

			while (m_isStopRequested == false)
			{
				int songEndNum = 0;

				TimeSpan duration = DateTime.Now - theStartTime;

				for (int i = 0; i < m_song.Length; i++)
				{
					// A part is serviced when it has no scheduled time yet (0) or when its
					// scheduled time has passed.
					if (nextEventDurationMSec[i] == 0d || !(nextEventDurationMSec[i] >= duration.TotalMilliseconds))	//継続中のNoteOnはスルー
					{
						//NoteOffの対象を取得
						List<int> NoteOff = noteNumberBuffers[i];
						//NoteOffの対象がある場合
						if (NoteOff != null)
						{
							// Turns off every note the previous event started, then moves the
							// index past that event. On the first pass the buffer is null, so the
							// index stays at 0.
							for (int j = 0; j < NoteOff.Count; j++)
							{
								thisMidiDevice.NoteOff(m_channels[i].Channel, NoteOff[j]);
							}

							eventIndexer[i] += 1;
						}

						ScalableBase[] Part = m_song[i].Play();

						//演奏終了に達していない場合
						if (eventIndexer[i] < Part.Length)
						{
							// Events with zero duration are sent and passed over at once. The loop
							// stops at the first event with a duration, which then stays current
							// until its time passes.
							do
							{
								//演奏中のEventを取得
								ScalableBase thisEvent = Part[eventIndexer[i]];
								//NoteOnを投げる
								noteNumberBuffers[i] = イベントを送る(m_channels[i], thisEvent);
								//演奏長がゼロならとばす
								if (thisEvent.Duration() != 0.0f)
								{
									nextEventDurationMSec[i] = 次のイベント時刻を求める(thisEvent, nextEventDurationMSec[i]);
									break;
								}
								else
								{
									eventIndexer[i] += 1;
								}
							} while (eventIndexer[i] != Part.Length);
						}
						else
						{
							// Counts the parts found finished in this pass; when all have
							// finished, the loop ends.
							songEndNum++;

							if (songEndNum == m_song.Length)
							{
								break;
							}
						}
					}
				}

				// m_isStopRequested is checked at the top of the loop, and the host's engine
				// status is checked here.
				if (songEndNum == m_song.Length || status.IsStoped)
				{
					break;
				}

				// DoEvents pumps the message queue, so a performance on the UI thread still lets
				// other input run between passes.
				Thread.Sleep(10);
				Application.DoEvents();
			}
		}

		/// <summary>
		/// 演奏される前に、停止させます。
		/// </summary>
		[手順名("メロディを","停止する")]
		public void メロディを停止する()
		{
			// The flag is set first so that a running loop exits on its next pass. Then the shared
			// device is reset, closed and cleared, and a later play reopens device 0.
			m_isStopRequested =true;

			if (m_midiSynthesizer !=null)
			{
				m_midiSynthesizer.Reset();
				m_midiSynthesizer.Close();
			}

			m_midiSynthesizer = null;
		}

		/// <summary>
		/// Returns the note numbers that were started, so the caller can turn them off later. If
		/// m_midiSynthesizer has been cleared, nothing is sent and null is returned.
		/// </summary>
		private List<int> イベントを送る(ChannelState thisTrk,ScalableBase thisEvent)
		{
			if (m_midiSynthesizer == null)
			{
				return null;
			}

			List<int> m_noteNumberBuffer = new List<int>();

			//音符だった場合
			if (thisEvent is NoteEvent)
			{
				NoteEvent note = thisEvent as NoteEvent;

				// For a non-natural accidental, the key table entry at the note number is added
				// (the table has 12 entries, so the number must be 0–11), then the channel's
				// octave offset. For example, note 5 with table[5] = 1 and pitch 60 gives 66.
				int noteNumber = note.NoteNumber();

				if (note.Accidental() !=Melody.臨時記号.ナチュラル)
				{
					noteNumber += m_semitone[noteNumber];
				}

				noteNumber += thisTrk.Pitch;

				m_noteNumberBuffer.Add(noteNumber);

				m_midiSynthesizer.NoteOn(thisTrk.Channel,noteNumber,thisTrk.Volume);
			}
			//休符だった場合
			else if (thisEvent is RestEvent)
			{
				//何もしない
			}
				//変化記号だった場合
			else if (thisEvent is OctaveUpEvent)
			{
				thisTrk.Pitch += 12;
			}
				//変化記号だった場合
			else if (thisEvent is OctaveDownEvent)
			{
				thisTrk.Pitch -= 12;
			}
				//変化記号だった場合
			else if (thisEvent is InstrumentEvent)
			{
				InstrumentEvent pc = thisEvent as InstrumentEvent;
				// Instrument numbers in the score are 1-based, and the program change receives the
				// number minus one.
				m_midiSynthesizer.ProgramChange(thisTrk.Channel, pc.Number() - 1);
			}
				//変化記号だった場合
			else if (thisEvent is VolumeEvent)
			{
				VolumeEvent volemeter = thisEvent as VolumeEvent;
				thisTrk.Volume = volemeter.Value();
			}
				//変化記号だった場合
			else if (thisEvent is KeyEvent)
			{
				KeyEvent c = thisEvent as KeyEvent;
				// Sets the octave offset outright rather than shifting it: octave 5 gives pitch
				// 60.
				thisTrk.Pitch = (byte)(c.Octave() * 12);
			}
				//変化記号だった場合
			else if (thisEvent is ChannelEvent)
			{
				ChannelEvent S = thisEvent as ChannelEvent;
				// Channel numbers in the score are 1-based. Number 10 also resets the octave
				// offset to 0, so later note numbers reach the device unshifted.
				thisTrk.Channel = (byte)(S.Number() - 1);

				if (S.Number() == 10)
				{
					thisTrk.Pitch = 0;
				}
			}
				//変化記号だった場合
			else if (thisEvent is ChordEvent)
			{
				ChordEvent chord = thisEvent as ChordEvent;
				// Octave shifts inside a chord move a local base, and every note in the chord is
				// started at once and returned together, so the next event turns them all off. The
				// final base becomes the channel's pitch, so the shifts outlast the chord.
				byte baseOctave = thisTrk.Pitch; 

				foreach (ScalableBase ChordPart in chord.Notes())
				{
					if (ChordPart is NoteEvent)
					{
						NoteEvent chordNote = ChordPart as NoteEvent;

						int chordNoteNum = chordNote.NoteNumber();

						if (chordNote.Accidental() !=Melody.臨時記号.ナチュラル)
						{
							chordNoteNum += m_semitone[chordNoteNum];
						}

						chordNoteNum += baseOctave;

						m_noteNumberBuffer.Add(chordNoteNum);

						m_midiSynthesizer.NoteOn(thisTrk.Channel,chordNoteNum,thisTrk.Volume);
					}
					else if (ChordPart is OctaveUpEvent)
					{
						baseOctave += 12;
					}
					else if (ChordPart is OctaveDownEvent)
					{
						baseOctave -= 12;
					}
				}

				thisTrk.Pitch = baseOctave;
			}
			else if (thisEvent is ControlEvent)
			{
				ControlEvent pitchChange = thisEvent as ControlEvent;

				// The kind is multiplied by 16, which shifts it up four bits, before it is passed
				// along with the channel and both values.
				m_midiSynthesizer.SendMessage(pitchChange.Kind() * 16u,thisTrk.Channel,pitchChange.Value1(),pitchChange.Value2());
			}

			return m_noteNumberBuffer;
		}

		private double 次のイベント時刻を求める(ScalableBase thisEvent,double dblnextThisEventDurationMSec)
		{
			// The duration is in beats at m_tempo beats per minute. One beat at 120 is 60/120*1000
			// = 500 ms, which is added to the part's previous event time.
			return thisEvent.Duration() * (60.0f / m_tempo) * 1000.0f + dblnextThisEventDurationMSec;
		}

		private Song[] m_song;

		/// <summary>
		/// Cleared by each play call and set by メロディを停止する, so a stop that comes before a new play
		/// call is overridden by that call.
		/// </summary>
		private bool m_isStopRequested;

		private ChannelState[] m_channels;

		private Internals.Track m_track = new Internals.Track();

		/// <summary>
		/// Semitone adjustment for each pitch class 0–11, built by the 調 setter; all entries are
		/// zero until a key is set.
		/// </summary>
		private int[] m_semitone = new int[12];

		/// <summary>
		/// 調を設定します。
		/// </summary>
		public string 調
		{
			// Clears the table. For a recognized name, it picks a count of sharps (positive) or
			// flats (negative) by the name's length and one character. It then marks the first
			// entries of the matching order. For example, 2 sets entries 5 and 0 to +1, and -3
			// sets 11, 4 and 9 to -1. Null or unrecognized names leave every entry zero.
			set
			{
				m_semitone = new int[12];

				if (value !=null)
				{
					int accidentals = 0;	//正ならシャープの数、負ならフラットの数
					int chsrLength = value.Length;

					switch (chsrLength)
					{
						case 3:	//3文字
							switch (value[0])
							{
								case 'イ':
									if (value == StringTable.GetString35()) { accidentals = 3; }
									break;
								case 'ト':
									if (value == StringTable.GetString36()) { accidentals = 1; }
									else if (value == StringTable.GetString37()) { accidentals = -2; }
									break;
								case 'ニ':
									if (value == StringTable.GetString40()) { accidentals = 2; }
									else if (value == StringTable.GetString41()) { accidentals = -1; }
									break;
								case 'ハ':
									if (value == StringTable.GetString33()) { accidentals = -3; }
									break;
								case 'ヘ':
									if (value == StringTable.GetString44()) { accidentals = -1; }
									else if (value == StringTable.GetString45()) { accidentals = -4; }
									break;
								case 'ホ':
									if (value == StringTable.GetString38()) { accidentals = 1; }
									else if (value == StringTable.GetString39()) { accidentals = 4; }
									break;
								case 'ロ':
									if (value == StringTable.GetString42()) { accidentals = 2; }
									else if (value == StringTable.GetString43()) { accidentals = 5; }
									break;
							}
							break;
						case 4:	//4文字
							//2文字目で評価
							switch (value[1])
							{
								case 'イ':
									if (value == StringTable.GetString54()) { accidentals = -4; }
									break;
								case 'ト':
									if (value == StringTable.GetString49()) { accidentals = 5; }
									else if (value == StringTable.GetString50()) { accidentals = 6; }
									break;
								case 'ニ':
									if (value == StringTable.GetString55()) { accidentals = -5; }
									break;
								case 'ハ':
									if (value == StringTable.GetString48()) { accidentals = 4; }
									break;
								case 'ヘ':
									if (value == StringTable.GetString46()) { accidentals = 3; }
									else if (value == StringTable.GetString47()) { accidentals = 6; }
									break;
								case 'ホ':
									if (value == StringTable.GetString53()) { accidentals = -3; }
									break;
								case 'ロ':
									if (value == StringTable.GetString51()) { accidentals = -2; }
									else if (value == StringTable.GetString52()) { accidentals = -5; }
									break;
							}
							break;
					}

					// Each order has six entries, which covers the largest counts assigned above:
					// 6 sharps and 5 flats.
					int[] sharpOrder = { 5, 0, 7, 2, 9, 4 };
					int[] flatOrder = { 11, 4, 9, 2, 7, 0 };

					for (int i = 0; i < accidentals; i++)
					{
						m_semitone[sharpOrder[i]] = 1;
					}

					for (int i = 0; i < -accidentals; i++)
					{
						m_semitone[flatOrder[i]] = -1;
					}
				}
			}
		}

		/// <summary>
		/// Used as a divisor in 次のイベント時刻を求める. At 0 the float division gives infinity, so a part's
		/// first timed event never ends.
		/// </summary>
		private int m_tempo = 120;

		/// <summary>
		/// テンポを設定、取得します。
		/// </summary>
		public int テンポ
		{
			set { m_tempo = value; }
			get { return m_tempo; }
		}

		/// <summary>
		/// Read only when channel states are first built, so later changes do not reach channels
		/// that already exist.
		/// </summary>
		private byte m_volume = 64;

		/// <summary>
		/// 音量を設定、取得します。
		/// </summary>
		public byte 音量
		{
			set { m_volume = value; }
			get { return m_volume; }
		}

		/// <summary>
		/// 有効なMIDIの出力デバイスを返します。
		/// </summary>
		public string[] MIDIデバイス一覧
		{
			get
			{
				return Internals.MidiOutput.DeviceNames();
			}
		}

		/// <summary>
		/// 解放処理
		/// </summary>
		public void Dispose()
		{
			// Stops through the same path as the script verb, which also closes the device that
			// all instances share.
			メロディを停止する();
		}

		private IreHost m_host;

		public void SetHost(IreHost host)
		{
			m_host = host;
		}
	}
}
