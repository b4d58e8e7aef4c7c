namespace Landero.Multimedia
{
	/// <summary>
	/// Playing state of a Player.
	/// </summary>
	internal enum laPS
	{
		Stop,
		Play,
		Pause
	}
}
