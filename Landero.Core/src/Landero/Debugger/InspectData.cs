namespace Landero.Debugger
{
    /// <summary>
    /// Makes the inspector form of a value and reads its text back.
    /// </summary>
    internal static class InspectData
    {
        /// <summary>
        /// An inspectable value gives its own data; any other value is shown as its text.
        /// </summary>
        internal static IInspectData A(ILanderoValue value)
        {
            if (value is IInspectable)
            {
                return ((IInspectable)value).GetInspectData();
            }
            return new StringInspectData(PConverter.ToString(value));
        }

        /// <summary>The text of the data: a list shows its name, a single value its text.</summary>
        internal static string GetText(IInspectData data)
        {
            if (data is ListInspectData)
            {
                return ((ListInspectData)data).Name;
            }
            return data.ToString();
        }
    }
}
