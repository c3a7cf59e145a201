/*
 * Archive settings whose Password list holds hex strings of DES-encrypted data, while callers
 * exchange hex strings of the plain bytes. PutPasswords encrypts and appends; GetPasswords
 * decrypts each stored entry and returns its hex form in upper case.
 */
using System;
using System.Collections;

namespace SolneDor.IVS.Globals
{
	[Serializable]
	public class VideoServerArchive
	{
		private byte[] keyBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
		
		private byte[] ivBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

		public bool IsArchive;
		public long MultiMediaDBID;
		[System.Xml.Serialization.XmlElement(typeof(String))]
		public ArrayList Password = new ArrayList();
		public string Path = "";

		public VideoServerArchive()
		{
		}

		public ArrayList GetPasswords()
		{
			ArrayList result = new ArrayList();
			foreach (String password in Password)
			{
				byte[] encrypted = Utilities.StringToByteArrayHex(password);
				byte[] plainText;
				Utilities.DecryptDES(keyBytes, ivBytes, encrypted, out plainText);
				String password_ = Utilities.ByteArrayToStringHex(plainText);
				result.Add( password_.ToUpper() );
			}
			return result;
		}

		/// <summary>
		/// Appends rather than replaces, so calling it twice with the same list stores each
		/// password twice.
		/// </summary>
		public void PutPasswords(ArrayList passwords)
		{
			foreach (String password_ in passwords)
			{
				byte[] plainText = Utilities.StringToByteArrayHex(password_);
				byte[] encrypted;
				Utilities.EncryptDES(keyBytes, ivBytes, plainText, out encrypted);
				String password = Utilities.ByteArrayToStringHex(encrypted);
				Password.Add( password );
			}			
		}
	}

}
