/*
 * Computes the CRAM-MD5 client response. The server challenge is Base64-decoded and run through
 * HMAC-MD5 keyed with the ASCII password, then the lowercase hex digest is prefixed with the user
 * ID and Base64-encoded. The nested HmacMd5 builds HMAC from two MD5 instances: an inner pass over
 * ipad and the message, and an outer pass over opad and the inner hash.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Mail.Transport {
	internal class CramMd5Calculator {
		private string _ServerStringBase64;
		private string _UserID;
		private string _Password;

		public CramMd5Calculator(string ServerStringBase64, string UserID, string Password) {
			_ServerStringBase64 = ServerStringBase64;
			_UserID = UserID;
			_Password = Password;
		}

		public string ComputeResponse() {
			byte[] ServerString = Convert.FromBase64String(_ServerStringBase64);

			CramMd5Calculator.HmacMd5 hmac = new CramMd5Calculator.HmacMd5(Encoding.ASCII.GetBytes(_Password));

			byte[] HashValue = hmac.ComputeHash(ServerString);

			// Produces "user " followed by 32 hex digits: the 16-byte digest first becomes 47
			// characters such as "ab-cd-..." before the hyphens are removed.
			string HashString = _UserID + " " + BitConverter.ToString(HashValue).ToLower().Replace("-", "");

			return Convert.ToBase64String(Encoding.ASCII.GetBytes(HashString));
		}

		private class HmacMd5 : KeyedHashAlgorithm {
			MD5 _MD51;
			MD5 _MD52;
			bool _Initialized;
			byte[] _opad = new byte[64];
			byte[] _ipad = new byte[64];

			public HmacMd5(byte[] key) {
				HashSizeValue = 128;

				_MD51 = new MD5CryptoServiceProvider();
				_MD52 = new MD5CryptoServiceProvider();

				// Keys over 64 bytes are first replaced by their 16-byte MD5. Shorter keys are
				// XORed into the leading bytes of the pads, and the remaining bytes keep the plain
				// 0x36 and 0x5c values.
				if (key.Length > 64) {
					KeyValue = _MD51.ComputeHash(key);
				} else {
					KeyValue = (byte[])key.Clone();
				}

				//"IPAD"で埋める
				for (int i = 0; i < 64; i++) {
					_opad[i] = 0x5c;
					_ipad[i] = 0x36;
				}
				//キーと排他的論理和をとる
				for (int i = 0; i < KeyValue.Length; i++) {
					_opad[i] ^= KeyValue[i];
					_ipad[i] ^= KeyValue[i];
				}
			}

			public override byte[] Key {
				get {
					return (byte[])KeyValue.Clone();
				}
				set {
					// Changing the key after data has been fed would mix two keys into one digest.
					// It is refused until HashFinal or Initialize clears the flag.
					if (_Initialized) {
						throw new Exception("Cannot change key during hash operation");
					}

					if (value.Length > 64) {
						KeyValue = _MD51.ComputeHash(value);
					} else {
						KeyValue = (byte[])value.Clone();
					}

					//"IPAD"で埋める
					for (int i = 0; i < 64; i++) {
						_opad[i] = 0x5c;
						_ipad[i] = 0x36;
					}
					//キーと排他的論理和をとる
					for (int i = 0; i < KeyValue.Length; i++) {
						_opad[i] ^= KeyValue[i];
						_ipad[i] ^= KeyValue[i];
					}
				}
			}

			public override void Initialize() {
				_MD51.Initialize();
				_MD52.Initialize();
				_Initialized = false;
			}

			protected override void HashCore(byte[] rgb, int ib, int cb) {
				if (!_Initialized) {
					_MD51.TransformBlock(_ipad, 0, 64, _ipad, 0);
					_Initialized = true;
				}

				_MD51.TransformBlock(rgb, ib, cb, rgb, ib);
			}

			protected override byte[] HashFinal() {
				// Feeds ipad here too, so an empty message still yields a proper HMAC.
				if (!_Initialized) {
					_MD51.TransformBlock(_ipad, 0, 64, _ipad, 0);
					_Initialized = true;
				}

				_MD51.TransformFinalBlock(new byte[0], 0, 0);

				_MD52.TransformBlock(_opad, 0, 64, _opad, 0);
				_MD52.TransformFinalBlock(_MD51.Hash, 0, _MD51.Hash.Length);

				_Initialized = false;

				return _MD52.Hash;
			}
		}
	}
}
