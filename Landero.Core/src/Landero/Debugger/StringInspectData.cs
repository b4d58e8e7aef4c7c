using System;

namespace Landero.Debugger
{
    /// <summary>
    /// A value shown in the inspector as one line of text.
    /// </summary>
    [Serializable]
    public class StringInspectData : IInspectData
    {
        public readonly string Text;

        public StringInspectData(string text)
        {
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
