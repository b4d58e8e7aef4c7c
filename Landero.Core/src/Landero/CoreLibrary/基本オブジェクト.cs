namespace Landero.CoreLibrary {
/// <include file='../_Common/doc_structures.xml' path='doc/Basic/member[@name="基本オブジェクト"]/*' />
	[対応型(typeof(ILanderoValue))]
	public class 基本オブジェクト : ClassWarpper<ILanderoValue> {

/// <include file='../_Common/doc_structures.xml' path='doc/Basic/All/member[contains(@name,"new::基本オブジェクト")]/*' />
		public 基本オブジェクト() { }
	}
}
