/*
 * Carries debugger calls across a named pipe between a client process and a server process. On the
 * client, built by GetRemoteDebugger, each ILanderoDebugger call becomes an XML-serialized
 * DebuggerCommand written to the pipe. Break and Error then block until a reply arrives. On the
 * server, StartServer runs a background thread that reads commands, calls the matching observer
 * method and answers Break and Error with a ReturnValue command. The static server field picks the
 * mode: while it is null, calls go over the pipe, and once set, calls go straight to the observer.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace Landero.Debugger
{
    public class PipeRemoteDebugger : ILanderoDebuggerEx, ILanderoDebugger
    {
        /// <summary>
        /// Connected stream that ReadString and WriteString use directly; it is the client stream
        /// from GetRemoteDebugger or the server stream from StartServer.
        /// </summary>
        PipeStream pipe;
        StreamReader reader;
        StreamWriter writer;
        Thread readThread;
        /// <summary>
        /// One serializer handles both directions, so sent and received messages share the same
        /// DebuggerCommand XML shape.
        /// </summary>
        XmlSerializer serializer = new XmlSerializer(typeof(DebuggerCommand));
        /// <summary>
        /// Default UnicodeEncoding is UTF-16, so every character costs two bytes in the framed
        /// payload.
        /// </summary>
        UnicodeEncoding encoder = new UnicodeEncoding();

        /// <summary>
        /// Static, so once StartServer assigns it, every instance in the process routes its calls
        /// to the observer instead of the pipe.
        /// </summary>
        static ILanderoDebugger server;

        #region ILanderoDebugger Members

        public void Write(string message)
        {
            if (server == null)
            {
                // One-way command: nothing is read back, so the caller does not wait for the
                // server.
                SendCommand(Consts.Write, message);
                return;
            }
            server.Write(message);
        }

        public void WriteLine(string message)
        {
            if (server == null)
            {
                SendCommand(Consts.WriteLine, message);
                return;
            }
            server.WriteLine(message);
        }

        public bool Break(BreakRange codeRange)
        {
            if (server == null)
            {
                // Request and reply: ReceiveCommand blocks until the server sends its ReturnValue
                // command, whose first argument carries the observer's bool.
                SendCommand(Consts.Break, codeRange);
                return (bool)ReceiveCommand().Arguments[0];
            }
            return server.Break(codeRange);
        }

        public void SetScope(InspectorScope scope)
        {
            if (server == null)
            {
                SendCommand(Consts.SetScope, scope);
                return;
            }
            server.SetScope(scope);
        }

        public void UpdateStatus()
        {
            if (server == null)
            {
                SendCommand(Consts.UpdateStatus);
                return;
            }
            server.UpdateStatus();
        }

        /// <summary>
        /// Notifies the other side or the observer, then closes the pipe and aborts the read thread
        /// so a blocked server loop stops.
        /// </summary>
        public void Finish()
        {
            if (server == null)
            {
                SendCommand(Consts.Finish);
            }
            else
            {
                server.Finish();
            }
            if (pipe != null)
            {
                pipe.Close();
            }

            if (readThread != null)
            {
                readThread.Abort();
            }

            if (server != null)
            {
                server.Finish();
            }
        }

        public BreakResult Error(string message, int errorNumber)
        {
            if (server == null)
            {
                // Same request-and-reply pattern as Break, but the reply carries a BreakResult.
                SendCommand(Consts.Error, message, errorNumber);
                return (BreakResult)ReceiveCommand().Arguments[0];
            }
            return server.Error(message, errorNumber);
        }
        /// <summary>
        /// Reads one framed message and turns it back into a command; null means the stream has
        /// ended, which is what stops the server loop.
        /// </summary>
        private DebuggerCommand ReceiveCommand()
        {
            string data = ReadString();
            if (data == null)
            {
                return null;
            }
            StringReader reader = new StringReader(data);
            return (DebuggerCommand)serializer.Deserialize(reader);
        }

        #endregion

        #region ILanderoDebuggerEx Members

        /// <summary>
        /// Uses the observer's extended overload when it implements ILanderoDebuggerEx; otherwise
        /// it falls back to the message-and-number Error, which goes over the pipe when there is no
        /// server.
        /// </summary>
        public BreakResult Error(ErrorDebuggerInfo info)
        {
            if (server is ILanderoDebuggerEx)
            {
                return (server as ILanderoDebuggerEx).Error(info);
            }
            return Error(info.Message, info.Number);
        }

        #endregion

        /// <summary>
        /// Starts a single-instance pipe (message mode where the system has it), then waits on a background thread for one
        /// client. Each received command is dispatched to the observer until the client
        /// disconnects.
        /// </summary>
        public void StartServer(string pipeName, ILanderoDebugger observer)
        {
            // The observer is stored before the thread starts, so instance calls in this process
            // go to it and not to the pipe.
            server = observer;
            // Unix pipes have no message mode; the length prefix written by WriteString frames each
            // command on either kind.
            NamedPipeServerStream namedPipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, Environment.OSVersion.Platform == PlatformID.Unix ? PipeTransmissionMode.Byte : PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            // The thread waits for the one client, then dispatches commands until end of stream.
            // Method names with no matching branch are skipped. An IOException or
            // ObjectDisposedException, raised for example once Finish or Close closes the pipe,
            // ends the loop quietly.
            readThread = new Thread(delegate()
              {
                  try
                  {
                      namedPipe.WaitForConnection();
                      reader = new StreamReader(namedPipe);
                      writer = new StreamWriter(namedPipe) { AutoFlush = true };
                      DebuggerCommand command;
                      while ((command = ReceiveCommand()) != null)
                      {
                          string method = command.Method;
                          if (method == Consts.WriteLine)
                          {
                              observer.WriteLine(command.Arguments[0].ToString());
                          }
                          else if (method == Consts.Write)
                          {
                              observer.Write(command.Arguments[0].ToString());
                          }
                          else if (method == Consts.UpdateStatus)
                          {
                              observer.UpdateStatus();
                          }
                          else if (method == Consts.Finish)
                          {
                              observer.Finish();
                          }
                          else if (method == Consts.Break)
                          {
                              bool breakResult = observer.Break((BreakRange)command.Arguments[0]);
                              // The reply goes back through the same pipe field, here the server
                              // stream, and releases the client blocked in Break.
                              SendCommand(Consts.ReturnValue, breakResult);
                          }
                          else if (method == Consts.SetScope)
                          {
                              observer.SetScope((InspectorScope)command.Arguments[0]);
                          }
                          else if (method == Consts.Error)
                          {
                              BreakResult res = observer.Error((string)command.Arguments[0], (int)command.Arguments[1]);
                              SendCommand(Consts.ReturnValue, res);

                          }
                      }
                  }
                  catch (IOException)
                  {
                  }
                  catch (ObjectDisposedException)
                  {
                  }
              });
            // The pipe is assigned before the thread starts, so ReadString always sees it.
            pipe = namedPipe;
            readThread.Start();
        }

        public static PipeRemoteDebugger GetRemoteDebugger(string pipeName)
        {
            PipeRemoteDebugger commandReceiver = new PipeRemoteDebugger();
            // Connect has no timeout, so this waits until the server side accepts; the new
            // instance keeps server null and therefore forwards every call over the pipe.
            NamedPipeClientStream namedPipe = new NamedPipeClientStream(Consts.ServerName, pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            namedPipe.Connect();
            commandReceiver.reader = new StreamReader(namedPipe);
            commandReceiver.writer = new StreamWriter(namedPipe) { AutoFlush = true };
            commandReceiver.pipe = namedPipe;
            return commandReceiver;
        }

        /// <summary>
        /// Wraps the method name and arguments in a DebuggerCommand, serializes it to XML text and
        /// sends it as one framed message.
        /// </summary>
        private void SendCommand(string command, params object[] arguments)
        {
            StringWriter writer = new StringWriter();
            DebuggerCommand cmd = new DebuggerCommand();
            cmd.Method = command;
            cmd.Arguments = arguments;
            serializer.Serialize(writer, cmd);
            WriteString(writer.ToString());
        }

        /// <summary>
        /// Closes only the pipe; unlike Finish, it sends no command and leaves the read thread
        /// alone.
        /// </summary>
        public void Close()
        {
            if (pipe != null)
            {
                pipe.Close();
            }
        }

        private string ReadString()
        {
            // The first byte is the high half of the length, and -1 here means the peer has closed
            // the stream.
            int len = pipe.ReadByte();
            if (len == -1)
            {
                return null;
            }

            // For prefix bytes 0x01 and 0x2C the length is 1*256+44 = 300 bytes, which decodes to
            // 150 UTF-16 characters.
            int len2 = len * 256 + pipe.ReadByte();
            byte[] input = new byte[len2];
            pipe.Read(input, 0, len2);

            return encoder.GetString(input);
        }

        private int WriteString(string outString)
        {
            byte[] outBuffer = encoder.GetBytes(outString);
            int len = outBuffer.Length;
            // The length must fit in the two prefix bytes, so it is capped at 65535.
            if (len > UInt16.MaxValue)
            {
                len = (int)UInt16.MaxValue;
            }
            // High byte first, then low byte: a 300-byte payload writes 1 and then 44, matching
            // ReadString.
            pipe.WriteByte((byte)(len / 256));
            pipe.WriteByte((byte)(len & 255));
            pipe.Write(outBuffer, 0, len);
            pipe.Flush();

            // Returns the full encoded size plus the two prefix bytes.
            return outBuffer.Length + 2;
        }
    }
}
