/*
 * Hashes a string with a named algorithm and returns the digest as hex text. 計算 encodes the text
 * as UTF-8, gets an algorithm instance from getHashAlgorithm, and writes each digest byte as two
 * uppercase hex digits with no separators.
 */
using System;
using system = System;
using system_Security_Cryptography = System.Security.Cryptography;

using 種類Attribute = Landero.種類Attribute;
using 手順Attribute = Landero.手順Attribute;


namespace Landero.WinControl {
	[種類Attribute("ハッシュ")]
	public class ハッシュ : ILanderoClass {
	[手順Attribute("計算")]
	public string 計算([を]string text,[で]string type) {
		system_Security_Cryptography.HashAlgorithm hash = this.getHashAlgorithm(type);
		hash.Initialize();
		// The text is hashed as UTF-8, so ASCII text gives the same bytes as in ASCII.
		byte[] src = System.Text.Encoding.UTF8.GetBytes(text);
		byte[] dst = hash.ComputeHash(src);
		// This only sets the capacity: two characters per byte plus some slack, so a 32-byte
		// SHA256 digest reserves 68.
		System.Text.StringBuilder res = new System.Text.StringBuilder(dst.Length * 2 + dst.Length / 8);
		int i;
		for(i = 0; i < dst.Length; i++) {
			// A one-byte BitConverter.ToString gives two hex digits and no hyphen, e.g. 0x0A gives
			// "0A", so a 16-byte MD5 digest becomes 32 characters.
			res.Append(BitConverter.ToString(dst, i, 1));
		}
		return res.ToString().TrimEnd(' ');
	}
	
	private system_Security_Cryptography.HashAlgorithm getHashAlgorithm(string type) {
		system_Security_Cryptography.HashAlgorithm result;
		// Names match case-sensitively, so any other name, including "sha256", yields null and 計算
		// then fails at hash.Initialize.
		switch(type) {
		case(/*「*/"CRC32"/*」*/ ):
			result = new Force.Crc32.Crc32Algorithm();
			break;
		case(/*「*/"MD5"/*」*/ ):
			result = new system.Security.Cryptography.MD5CryptoServiceProvider();
			break;
		case(/*「*/"SHA1"/*」*/ ):
			result = new system.Security.Cryptography.SHA1Managed();
			break;
		case(/*「*/"SHA256"/*」*/ ):
			result = new system.Security.Cryptography.SHA256Managed();
			break;
		case(/*「*/"SHA384"/*」*/ ):
			result = new system.Security.Cryptography.SHA384Managed();
			break;
		case(/*「*/"SHA512"/*」*/ ):
			result = new system.Security.Cryptography.SHA512Managed();
			break;
		default:
			result = null;
			break;
		}
		return result;
	}
}
}
