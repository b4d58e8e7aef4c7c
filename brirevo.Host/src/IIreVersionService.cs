/*
 * Extends the host service contract with a read-only integer script revision.
 */
namespace Landero {
	public interface IIreVersionService: IIreHostService {
		int ScriptRevision{get;}
	}
}
