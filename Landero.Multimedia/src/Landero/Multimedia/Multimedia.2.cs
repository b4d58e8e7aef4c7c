/*
 * Plays media through Windows MCI command strings, with each Player opening one file under its own
 * device alias and sending every later command against that alias. Open sets a format from the
 * file extension. That format and the tracked play state decide how the position, length and
 * status properties convert MCI replies. Play starts a timer that raises the change event, but
 * only if a handler is attached; stopping halts the timer.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using brirevo;
using System.Management;

namespace Landero.Multimedia{
	[DebuggerStepThrough()]
	class Mci:brirevo.mciUtils{}
	[種類("プレーヤ")]
	public class Player:ILanderoClass {
		string file_name, alias;
		bool opening;
		laPS state;
		laFormat format;
		Timer timer;
		EventHandler ev;

		public Player() {
			// The alias is built from the object's hash code and names this instance's MCI device
			// in every command.
			alias="landero"+this.GetHashCode().ToString();
			this.timer=new Timer();
			this.timer.Tick+=new EventHandler(this.tick);
		}
		public event EventHandler 変更された{
			add{this.ev+=value;}
			remove{this.ev-=value;}
		}
		/// <summary>
		/// The timer is stopped while handlers run and restarted afterwards, so the next interval
		/// counts from when they finish.
		/// </summary>
		void tick(object sender, EventArgs e){
			if(this.ev!=null){
				this.timer.Stop();
				this.ev(this,EventArgs.Empty);
				this.timer.Start();
			}
		}
		[手順("開く")]
		public void Open([を]string FileName) {
			if(opening)Close();
			this.file_name=FileName;
			if(File.Exists(this.file_name)){
				Mci.open(this.file_name,alias);
				// An extension not listed here leaves the format unchanged.
				switch(brirevo.FileUtils.OnlyExtension(this.file_name)){
					case "mp3":case "mp2":case "wmv":case "wma":case "wav":
					case "mpg":case "avi":
						this.format=laFormat.File;
						Mci.sendCommand("set {0} time format milliseconds",this.alias);
						break;
					case "mid":case "rmi":this.format=laFormat.MIDI;break;
					case "CD":this.format=laFormat.CDAudio;break;
				}
				opening=true;
				this.state=laPS.Stop;
			}
			else MessageBox.Show("ファイルが見つかりません。");
		}
		[手順("閉じる")]
		public void Close() {
			if(opening){
				if(this.state!=laPS.Stop)sub_stop();
				Mci.close(this.alias);
				opening=false;
				this.format=laFormat.None;
			}
		}
		[手順("再生")]
		public void Play([を]string ファイル名){
			// A file name is used only when nothing is open; with a device already open the
			// argument is ignored.
			if(!opening && null!=ファイル名)Open(ファイル名);
			if(this.opening && this.state!=laPS.Play){
				Mci.play(this.alias);
				this.state=laPS.Play;
				if(null!=this.ev)this.timer.Start();
			}
		}
		[手順("リピート再生")]
		public void Repeat() {
			Mci.play(this.alias);
			this.state=laPS.Play;
		}

		void sub_stop(){
			if(this.state!=laPS.Stop){
				Mci.stop(this.alias);
				this.state=laPS.Stop;
				if(null!=this.ev)this.timer.Stop();
			}
		}
		[手順("一時停止")]
		public void Pause() {
			// Pause toggles: a second call resumes and marks the state as playing again.
			if(this.state==laPS.Pause){
				Mci.resume(this.alias);
				this.state=laPS.Play;
			}
			else{
				Mci.pause(this.alias);
				this.state=laPS.Pause;
			}
		}
		[手順("停止"),自分("を")]
		public void Stop() {
			if(this.opening)this.sub_stop();
		}
		[手順("命令")]
		public string SendCommand([を]string command) {
			return Mci.sendString(command,this.alias);
		}

		[設定項目]
		public string ファイル名 {
			get{return file_name;}
		}
		[設定項目]
		public string 現在時刻 {
			get{
				// CD time is cut from the status reply as five characters from index 4; other
				// formats switch to milliseconds first and format the integer reply.
				if(this.format==laFormat.CDAudio)
					return Mci.sendString("status {0} position",this.alias).Substring(4,5);
				else{
					Mci.sendCommand("set {0} time format milliseconds",this.alias);
					return Mci.milliText(Mci.sendInteger("status {0} position",this.alias));
				}
			}
			set{
				if(this.format==laFormat.CDAudio){
					// The CD position keeps the reply's first three characters, appends the
					// value's number, and plays from there.
					string str=Mci.sendString("status {0} position",this.alias).Substring(0,3)+int.Parse(value).ToString();
					Mci.sendString("play {0} from "+str,this.alias);
				}
				else{
					// The value is read as the getter writes it, minutes and seconds ("mm:ss").
					string[] time=value.Split(':');
					Mci.sendCommand("set {0} time format milliseconds",this.alias);
					// Example: "02:30" plays from (2*60+30)*1000 = 150000 milliseconds.
					Mci.play(this.alias,(int.Parse(time[0])*60+int.Parse(time[1]))*1000);
				}
			}
		}
		[設定項目]
		public string 再生時間 {
			get{
				int track;
				if(this.format==laFormat.CDAudio){
					// The track number is the first two characters of the position reply and is
					// used to ask for that track's length.
					track=int.Parse(Mci.sendString("status {0} position",this.alias).Substring(0,2));
					return Mci.sendString("status {0} length track "+track,this.alias).Substring(4,5);
				}
				else return Mci.milliText(Mci.sendInteger("status {0} length",this.alias));
			}
		}
		[設定項目]
		public int 現在位置 {
			get{
				if(this.state==laPS.Stop)return 0;
				// File positions are milliseconds, so 83500 becomes 83 seconds; MIDI positions are
				// divided by 100.
				if(this.format==laFormat.File)return Mci.sendInteger("status {0} position",this.alias)/1000;
				else if(this.format==laFormat.MIDI)return Mci.sendInteger("status {0} position",this.alias)/100;
				else return 0;
			}
			set{
				if(this.state==laPS.Stop)return;
				if(this.format==laFormat.File){
					// The playback position is scaled back up, so 83 for a file plays from 83000.
					Mci.sendCommand("stop {0} wait",this.alias);
					Mci.play(this.alias,value*1000);
				}
				else if(this.format==laFormat.MIDI){
					Mci.sendCommand("stop {0} wait",this.alias);
					Mci.play(this.alias,value*100);
				}
			}
		}
		[設定項目]
		public int 再生長さ {
			get{
				if(!this.opening)return 0;
				if(this.format==laFormat.File)return Mci.sendInteger("status {0} length",this.alias)/1000;
				else if(this.format==laFormat.MIDI)return Mci.sendInteger("status {0} length",this.alias)/100;
				else return 0;
			}
		}
		[設定項目]
		public string 状態 {
			get {
				if(!this.opening)return "停止中";
				string s;
				switch(this.format){
					case laFormat.MIDI:s=Mci.sendString("status {0} mode",this.alias);break;
					case laFormat.File:s=Mci.sendString("status {0} mode",this.alias);break;
					case laFormat.CDAudio:s=Mci.sendString("status {0} mode",this.alias);break;
					default:s="";break;
				}
				// Unknown replies, or the empty string for an unset format, are returned
				// unchanged.
				switch(s){
					case "playing":return "再生中";
					case "paused":return "一時停止中";
					case "stopped":return "停止中";
				}
				return s;
			}
		}
		public int トラック数 {
			get {
				if(this.format==laFormat.CDAudio)
					return Mci.sendInteger("status {0} number of tracks",this.alias);
				else return 0;
			}
			set{
				if(this.format==laFormat.CDAudio)
					Mci.sendCommand("play {0} from "+value.ToString()+":00:00:00",this.alias);
			}
		}
		public int 再生トラック {
			get {
				if(this.format==laFormat.CDAudio)
					return int.Parse(Mci.sendString("status {0} position",this.alias).Substring(0,2));
				return 0;
			}
		}
		public int 総時間 {
			get {
				if(this.format==laFormat.CDAudio){
					// The length comes as minutes, seconds and frames ("mm:ss:ff"); this gives seconds.
					string[] time=Mci.sendString("status {0} length",this.alias).Split(':');
					// Example: "04:15:20" gives 4*60+15 = 255 seconds.
					return int.Parse(time[0])*60+int.Parse(time[1]);
				}
				return 0;
			}
		}

		~Player() {
			this.Close();
		}
	}
}
