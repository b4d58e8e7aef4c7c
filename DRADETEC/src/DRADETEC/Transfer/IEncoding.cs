/*
 * Pass-through transfer encodings whose Decode returns the input bytes unchanged; the reader's
 * File picks NullEncoding for any part whose transfer encoding is neither base64 nor
 * quoted-printable.
 */
using System;

namespace DRADETEC.Transfer
{
	internal class EightBitEncoding : ITransferEncoding
	{
		// デコード
		byte[] ITransferEncoding.Decode(byte[] e)
		{
			return e;
		}

		// 逆変換
		string ITransferEncoding.Encode(byte[] e)
		{
			// Only the byte form below can emit 8bit data; both string encoders throw.
			throw new System.Exception("8Bitでのエンコードは処理できません。");
		}

		string ITransferEncoding.MailEncode(byte[] e)
		{
			throw new System.Exception("8Bitでのエンコードは処理できません。");
		}

		byte[] ITransferEncoding.MailEncodeByte(byte[] e)
		{
			return e;
		}
		string ITransferEncoding.Description
		{
			get
			{
				return "8bit";
			}
		}
	}
	internal class NullEncoding : ITransferEncoding
	{
		byte[] ITransferEncoding.Decode(byte[] e)
		{
			return e;
		}

		string ITransferEncoding.Encode(byte[] e)
		{
			throw new System.Exception("未知のエンコード方式です");
		}

		string ITransferEncoding.MailEncode(byte[] e)
		{
			throw new System.Exception("未知のエンコード方式です");
		}

		byte[] ITransferEncoding.MailEncodeByte(byte[] e)
		{
			// Unlike 8bit, even the byte form throws, so NullEncoding only decodes.
			throw new System.Exception("未知のエンコード方式です");
		}
		string ITransferEncoding.Description
		{
			get
			{
				return "null";
			}
		}
	}
}
