/*
 * Decides at each statement passed to ProcessStatement whether the script halts for the debugger,
 * and holds it there while the engine stays paused. A step mode and a recorded call depth persist
 * between calls. DebugMode lets outside code change the mode, and FinishDebugging resets both.
 */
using System;
using Landero.Model;
using Landero.RuntimeModel;

namespace Landero.Debugger
{
	public class DebuggerHost
	{
		private BreakPointCollection _breakPoints;
		/// <summary>
		/// Holds a call depth, not a line number; -1 means none has been recorded.
		/// </summary>
		private int _lastLine = -1;
		private DebugModes _lastMode;
		private ScriptEngine _scriptEngine;
		private ILanderoDebugger _debugger;

		public DebuggerHost(ScriptEngine engine, ILanderoDebugger debugger)
		{
			this._debugger = debugger;
			this._scriptEngine = engine;
		}


		internal bool ProcessStatement(Converters.ScriptScope frame, IStatement statement)
		{
			//一時停止中ならステップ実行に切り替える
			if (_scriptEngine.EngineStatus == EngineState.Pause)
			{
				_lastMode = DebugModes.Step;
			}

			bool isBreak = false;
			BreakPoint br = null;
			switch (_lastMode)
			{
				// StepOver stops once the depth is back at or above the recorded level; StepOut
				// stops only once it is shallower. With 2 recorded, StepOver stops at depth 2 or 1
				// but not at 3, and StepOut stops only at 1.
				case DebugModes.None:
					isBreak = false;
					break;
				case DebugModes.StepOver:
					isBreak = _lastLine >= frame.CallDepth();
					break;
				case DebugModes.StepOut:
					isBreak = _lastLine > frame.CallDepth();
					break;
				case DebugModes.Step:
					isBreak = true;
					break;
				default:
					isBreak = false;
					break;
			}
			// A breakpoint stops the run whatever step was asked before it.
			if (isBreak == false && _breakPoints != null)
			{
				string path = frame.CurrentFile().FullPath;
				for (int i = 0; i < _breakPoints.Count; i++)
				{
					BreakPoint b = _breakPoints[i];
					if (b.FullPath == path && b.IsMatchLineNo(statement.Range.Start.LineNo))
					{
						br = new BreakPoint(frame, statement.Range);
						isBreak = true;
						break;
					}
				}
			}

			if (isBreak == false)
				return false;

			if (br == null)
				br = new BreakPoint(frame, statement.Range);

			this._debugger.SetScope(new InspectorScope(frame));

			// Once the debugger accepts the break, the engine is paused and this thread pumps
			// window messages every 10 ms. This keeps the debugger's UI responsive until something
			// else changes the engine state.
			if (_debugger.Break(br))
			{
				this._lastLine = -1;
				_lastMode = DebugModes.Step;
				this._scriptEngine.Pause();
				while (_scriptEngine.EngineStatus == EngineState.Pause)
				{
					try
					{
						System.Windows.Forms.Application.DoEvents();
					}
					catch (AccessViolationException)
					{
					}
					System.Threading.Thread.Sleep(10);
				}
				if (_scriptEngine.EngineStatus == EngineState.Pause)
				{
					_scriptEngine.Resume();
				}

				// A StepOver or StepOut chosen during the pause records the depth at which it was
				// chosen, for the next calls to compare against.
				switch (_lastMode)
				{
					case DebugModes.StepOut:
						if (_lastLine == -1)
						{
							_lastLine = frame.CallDepth();
						}
						break;
					case DebugModes.StepOver:
						if (_lastLine == -1)
						{
							_lastLine = frame.CallDepth();
						}
						break;
					default:
						break;
				}
			}
			return _scriptEngine.EngineStatus == EngineState.Stop;
		}


		internal void FinishDebugging()
		{
			this._lastLine = -1;
			if (_debugger != null)
			{
				_debugger.Finish();
			}
			_lastMode = DebugModes.None;
		}

		public ILanderoDebugger Debugger
		{
			get { return _debugger; }
		}

		public DebugModes DebugMode
		{
			get { return this._lastMode; }
			set { this._lastMode = value; }
		}

		public BreakPointCollection BreakPoints
		{
			get { return this._breakPoints; }
			set { this._breakPoints = value; }
		}
	}
}
