// Stand-in for the enumerations of System.Speech.Synthesis (not in Mono). Written from the
// caller, 015 話者 (性別, 年齢, 状態).
namespace System.Speech.Synthesis
{
	public enum VoiceGender
	{
		NotSet,
		Male,
		Female,
		Neutral
	}

	/// <summary>Age groups; the values are ages in years.</summary>
	public enum VoiceAge
	{
		NotSet = 0,
		Child = 10,
		Teen = 15,
		Adult = 30,
		Senior = 65
	}

	public enum SynthesizerState
	{
		Ready,
		Speaking,
		Paused
	}
}
