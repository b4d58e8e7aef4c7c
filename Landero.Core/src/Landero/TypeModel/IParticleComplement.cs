namespace Landero.TypeModel
{
	/// <summary>
	/// This interface is implemented to PClass-If the complement with the particle is customized or with the customized type requirements.
	/// </summary>
	public interface IParticleComplement : IComplement, ILanderoClass
	{
		IPParticle Particle { get; set; }
		PType ValueType { get; }
	}
}
