/*
 * Stores constructs keyed by name, matched through the naming comparer, and exposes them as PType
 * values for the type-collection interface.
 */
using System.Collections.Generic;

using Landero.TypeModel;

namespace Landero.Model{
	public class ConstructCollection : Dictionary<string,Construct>,IPTypeCollection{
		public ConstructCollection():base(App.Delegates.NamingComparer.Default){
		}
		public void Add(Construct value){
			// A construct whose name is already present is silently skipped rather than replacing
			// the entry or throwing.
			if(!ContainsKey(value.Name)){
				base.Add(value.Name, value);
			}
		}
		public void Remove(Construct value){
			base.Remove(value.Name);
		}

		public PType[] GetList(){
			PType[] tr = new PType[this.Count];
			int n = 0;
			foreach(Construct i in this.Values){
				tr[n++] = i;
			}
			return tr;
		}

		public bool TryGetValue(string name,out PType pType){
			Construct tr;
			bool b = base.TryGetValue(name, out tr);
			pType = tr;
			return b;
		}
	}
}
