/*
 * Wraps an IMessagePrinter as a TextWriter, so console output can go to the printer. Each char,
 * char range or string written is turned into a string and passed straight on, with no buffering.
 */
using Landero;
using System.IO;
using System.Text;

namespace Launcher
{
    /// <summary>
    /// The console's writer while a debugger is attached: what is written goes to the host's
    /// message printer.
    /// </summary>
    internal class MessagePrinterWriter : TextWriter
    {
        readonly IMessagePrinter printer;

        public MessagePrinterWriter(IMessagePrinter printer)
        {
            this.printer = printer;
        }

        /// <summary>
        /// Reported only to meet the TextWriter contract, since the printer receives strings rather
        /// than bytes.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.Unicode; }
        }

        public override void Write(char value)
        {
            printer.Write(value.ToString());
        }

        public override void Write(char[] buffer, int index, int count)
        {
            printer.Write(new string(buffer, index, count));
        }

        public override void Write(string value)
        {
            // A null string is sent as empty, so the printer never receives null.
            printer.Write(value ?? string.Empty);
        }

        /// <summary>
        /// Passed as one call, so the printer ends the line itself.
        /// </summary>
        public override void WriteLine(string value)
        {
            printer.WriteLine(value ?? string.Empty);
        }
    }
}
