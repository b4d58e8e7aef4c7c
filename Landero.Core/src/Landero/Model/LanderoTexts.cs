namespace Landero.Model
{
    /// <summary>
    /// Texts of the language used by the code model (particles, suffixes, phrase descriptions).
    /// The class is not in this project and neither is its text: each entry yields the marker of its
    /// name, made in Resources.StringTable.Marker.
    /// </summary>
    internal static class LanderoTexts
    {
        internal static readonly string LangExplain = global::Resources.StringTable.Marker("LanderoTexts.LangExplain");
        internal static readonly string ParticleGa = global::Resources.StringTable.Marker("LanderoTexts.ParticleGa");
        internal static readonly string ParticleNone = global::Resources.StringTable.Marker("LanderoTexts.ParticleNone");
        internal static readonly string TokenMatsuji = global::Resources.StringTable.Marker("LanderoTexts.TokenMatsuji");
    }
}
