/*
 * Collects a script engine's runtime errors and host exceptions as text messages for one debug
 * session. The constructor subscribes to the engine's RuntimeError event. Each error is
 * HTML-encoded and followed by one entry per call-stack frame. GetMessages hands the collected
 * list to callers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;

using Landero;
using Landero.Debugger;
using Landero.Model;
using Landero.TypeModel;

using Strings;

namespace ScriptHost
{
	class ScriptDebugSession
	{
		internal HttpListener Listener;
		internal IAsyncResult AsyncResult;

		internal ScriptEngine Engine = new ScriptEngine();

		List<string> messages = new List<string>();

		public ScriptDebugSession(HttpListener listener)
		{
			Listener = listener;
			Engine.RuntimeError += new ScriptEngine.RuntimeErrorHandler(OnRuntimeError);
		}

		/// <summary>
		/// Handler for the engine's RuntimeError event. It HTML-encodes the message, appends a
		/// separator before each newline, and adds one line per call-stack frame showing the file's
		/// full name, the procedure name, and the start line and row. Every call returns false.
		/// </summary>
		bool OnRuntimeError(string message, BreakPoint breakPoint, InspectorScope scope)
		{
			message = HttpUtility.HtmlEncode(message);

			message = message.Replace(Environment.NewLine, StringTable.StringValue51() + Environment.NewLine);
			StringBuilder builder = new StringBuilder(message);

			foreach(var callee in scope.GetCallStack())
			{
				Landero.Model.CodeRange range = callee.Range;
				CodePosition start = range.Start;
				builder.Append(StringTable.StringValue51() + callee.Procedure.Construct.LanderoFile.FullName + StringTable.StringValue52());
				// The cast throws if a frame's procedure is not a 手順定義.
				builder.Append(((手順定義)callee.Procedure).Name + StringTable.StringValue52());
				builder.Append(start.LineNo.ToString() + StringTable.StringValue53() + start.Row.ToString() + StringTable.StringValue54());
			}

			messages.Add(builder.ToString());

			return false;
		}

		/// <summary>
		/// Stores the exception's message on one line, followed by its stack trace.
		/// </summary>
		internal void LogException(Exception exception)
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine(exception.Message);
			builder.Append(exception.StackTrace);
			messages.Add(builder.ToString());
		}

		/// <summary>
		/// Returns the live list rather than a copy, so callers see later messages and can change
		/// the stored list.
		/// </summary>
		public List<string> GetMessages()
		{
			return messages;
		}
	}
}
