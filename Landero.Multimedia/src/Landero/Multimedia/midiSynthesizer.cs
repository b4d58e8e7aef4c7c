/*
 * Defines an exception whose message is the text winmm gives for a MIDI output error code, written
 * once during construction into a 128-character buffer. Also defines a small mutable record of
 * channel, volume and pitch that the melody player keeps for each score part.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Landero.Multimedia
{
    public class OutputDeviceException : ApplicationException
    {
        [DllImport("winmm.dll")]
        private static extern int midiOutGetErrorText(
        int errCode,
        StringBuilder errText, int errTextMax
        );

        public OutputDeviceException(int errCode)
        {
            midiOutGetErrorText(errCode, errText, errText.Capacity);
        }

        private StringBuilder errText = new StringBuilder(128);

        public override string Message
        {
            get
            {
                return errText.ToString();
            }
        }
    }
}

namespace Internals
{
    internal class ChannelState
    {
        internal byte Channel;
        internal byte Volume;
        internal byte Pitch;
    }
}
