using System;

namespace Landero
{
	/// <summary>
	/// スクリプトの実行時エラーを表す例外です。
	/// エラー番号で作られた例外は、報告するときにエンジンが番号と引数からメッセージを組み立てます。
	/// </summary>
	public class LanderoException : ApplicationException
	{
		protected int errorNumber;
		protected object[] arguments;

		public LanderoException(string message) : base(message) { }

		public LanderoException(Exception innerException)
			: base(innerException.Message, innerException) { }

		public LanderoException(string message, Exception innerException)
			: base(message, innerException) { }

		/// <summary>
		/// 見出し（エラー記号）と本文を指定して作成します。
		/// </summary>
		public LanderoException(string title, string message)
			: base(title + ": " + message) { }

		/// <summary>
		/// An error whose message is already composed, carrying its number (Office's VB errors).
		/// </summary>
		public LanderoException(string message, int errorNumber) : base(message)
		{
			this.errorNumber = errorNumber;
		}

		public LanderoException(PErrors errorNumber, params object[] arguments)
			: this((int)errorNumber, arguments) { }

		public LanderoException(int errorNumber, params object[] arguments)
			: base(FormatNumber(errorNumber, arguments))
		{
			this.errorNumber = errorNumber;
			this.arguments = arguments;
		}

		/// <summary>
		/// The message of a numbered error is composed by the engine from ErrorNumber and
		/// Argument; until then the number and the arguments stand visible in the message.
		/// </summary>
		static string FormatNumber(int errorNumber, object[] arguments)
		{
			if (arguments == null || arguments.Length == 0)
			{
				return "#" + errorNumber;
			}
			return "#" + errorNumber + " " + string.Join(", ", arguments);
		}

		/// <summary>
		/// エラー番号を取得します。番号がなければ 0 です。
		/// </summary>
		public int ErrorNumber
		{
			get { return errorNumber; }
		}

		/// <summary>
		/// エラーメッセージの引数を取得します。
		/// </summary>
		public object[] Argument
		{
			get { return arguments; }
		}
	}
}
