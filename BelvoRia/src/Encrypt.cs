/*
 * Encrypts and decrypts strings with TripleDES under a key and IV fixed in the class, so the same
 * text always gives the same Base64 output. Text passes through UTF-8 in both directions.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DORMETRO.Encrypt
{
	/// <summary>
	/// 字符串加密/解密（用户文件的密码和身份）：TripleDES with the program's fixed key, the
	/// cipher text as Base64.
	/// </summary>
	public class Encrypt
	{
		/// <summary>
		/// Both arrays are built once; their lengths must suit TripleDES, which takes a 16- or
		/// 24-byte key and an 8-byte IV.
		/// </summary>
		private static readonly byte[] Key = Encoding.ASCII.GetBytes("DSRTree.UserInfo.Key2008");
		private static readonly byte[] IV = Encoding.ASCII.GetBytes("DSR.User");

		public Encrypt()
		{
		}

		public string EncryptString(string strText)
		{
			byte[] data = Encoding.UTF8.GetBytes(strText);
			using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
			using (ICryptoTransform tf = des.CreateEncryptor(Key, IV))
			{
				return Convert.ToBase64String(tf.TransformFinalBlock(data, 0, data.Length));
			}
		}

		public string DecryptString(string strText)
		{
			// Input that is not Base64 throws FormatException; cipher text that is cut short or
			// made under another key fails in TransformFinalBlock with a CryptographicException
			// when the padding is checked.
			byte[] data = Convert.FromBase64String(strText);
			using (TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider())
			using (ICryptoTransform tf = des.CreateDecryptor(Key, IV))
			{
				return Encoding.UTF8.GetString(tf.TransformFinalBlock(data, 0, data.Length));
			}
		}
	}
}
