/*
 * Declares a lookup for a converter that produces a given output type.
 */
using System;

namespace Landero.TypeModel {
	public interface IPConverterOwner {

		bool TryGetConverter(Type outputType, out IPConverter converter);
	}
}
