namespace Landero.Multimedia
{
	/// <summary>
	/// What a Player has open, chosen by the file extension; it decides the position units.
	/// </summary>
	internal enum laFormat
	{
		None,
		File,
		MIDI,
		CDAudio
	}
}
