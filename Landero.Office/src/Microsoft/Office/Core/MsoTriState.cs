/*
 * Office tri-state values, where true is -1 and the mixed and toggle states sit beside plain true
 * and false.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
	public enum MsoTriState
	{
		msoTrue = -1,
		/// <summary>
		/// Follows msoTrue, so its value is 0.
		/// </summary>
		msoFalse,
		msoCTrue = 1,
		msoTriStateToggle = -3,
		msoTriStateMixed
	}
}
