namespace Landero {
	public abstract class PVariableNameIL : PVariableName {
		protected ConstructScopeIL scope;

		public PVariableNameIL(ConstructScopeIL scope, string variableName) : base(variableName) {
			this.scope = scope;
		}
	}

	public class PVariableNameIL<Tv> : PVariableNameIL {
		private Tv storedValue;

		public PVariableNameIL(ConstructScopeIL scope, string variableName, Tv value) : base(scope, variableName) {
			// A variable passed as the initial value is unwrapped to its current value, so this
			// holder never stores another variable and reads never chain through one.
			if ((object)value is PVariableName) {
				value = ((object)value as PVariableName).GetValue<Tv>();
			}
			this.storedValue = value;
		}

		public override T GetValue<T>() {
			if ((object)this.storedValue == null) {
				return default(T);
			}
			// Primitive targets always go through PConverter even when assignable, so numeric
			// kinds are converted rather than just unboxed.
			if (!typeof(T).IsPrimitive && typeof(T).IsAssignableFrom(this.storedValue.GetType())) {
				return (T)(object)this.storedValue;
			}
			return (T)PConverter.CastTo((object)this.storedValue, typeof(T));
		}

		public override void SetValue<T>(T value) {
			if ((object)value is Tv) {
				this.storedValue = (Tv)(object)value;
				return;
			}
			// A number a field's number type does not take (3.5 for 整数, 「甲の数を0.5だけ増やす」) is error 115 and the field keeps
			// its value, as the interpreter's variable refuses it (PVariable.TryAcceptValue); it was rounded.
			ILanderoValue accepted = PConverter.CreateValue(value);
			if (typeof(CoreLibrary.数値).IsAssignableFrom(typeof(Tv)) && accepted is CoreLibrary.数値 && !PConverter.TryCast(TypeModel.PluginManager.ConvertType(typeof(Tv)), ref accepted))
				throw new LanderoException(115, TypeModel.PluginManager.ConvertType(typeof(Tv)).Name, Name, accepted.LanderoType.Name);
			this.storedValue = (Tv)PConverter.CastTo((object)value, typeof(Tv));
		}

		public override T CreateObject<T>() {
			T created = scope.CallSite.CreateObject<T>(Name);
			// Storing through SetValue converts the created object to Tv when it is not already
			// one.
			this.SetValue<object>((object)created);
			// Throws InvalidCastException if the created object is not an ILanderoClass.
			scope.AfterCreateObject(this, (ILanderoClass)created);
			return created;
		}

		public Tv Value {
			get {
				return this.storedValue;
			}
		}
	}
}
