/*
 * Encrypts and decrypts strings with Rijndael, using a key and IV derived from a password, and
 * carries the ciphertext as Base64 text. Two passwords are used. The Internal methods use a fixed
 * internal password. The other methods use an active password, taken from the RCPrefsDataP text
 * resource when it holds text and otherwise from the built-in default. The active password is read
 * once and cached until ReloadP clears it. EncryptString, DecryptString and IsEncryptedString each
 * rebuild the key from the password they are given, so text only round-trips under the same
 * password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace RemoteControlPrefs {
	public class RCPCipher {
		static string customPassword;
		static string defaultPassword = "DEFAULT_PASSWORD_PLACEHOLDER";
		static string internalPassword = "INTERNAL_PASSWORD_PLACEHOLDER";
		public RCPCipher() {}
		/// <summary>
		/// Null means the resource has not been read yet. An empty string means it was read and
		/// held nothing, so the default is returned without rereading until ReloadP runs.
		/// </summary>
		static string ActivePassword() {			
			if (customPassword == null) {
				customPassword = LoadPasswordFile();
			}
			if (string.IsNullOrEmpty(customPassword) == false) {
				return customPassword;
			}
			return defaultPassword;
		}
		/// <summary>
		/// Clears the cache so the next Encrypt, Decrypt or IsEncryptedString call rereads the
		/// password resource.
		/// </summary>
		public static void ReloadP () {
			customPassword = null;
		}
		/// <summary>
		/// Reads the resource directly each time and neither uses nor updates the cached password.
		/// </summary>
		public static string EditorP () {
			return LoadPasswordFile();
		}
		/// <summary>
		/// Removes every "*!RCPU!*" marker and every newline from the resource text, so
		/// "abc*!RCPU!*\n" gives "abc". A missing resource gives an empty string, which
		/// ActivePassword treats as "use the default".
		/// </summary>
		private static string LoadPasswordFile () {
			TextAsset pdata = Resources.Load("RCPrefsDataP") as TextAsset;
			if (pdata == null) {
				return string.Empty;
			}
			string p = pdata.text.Replace("*!RCPU!*", string.Empty);
			if (p == null) {
				return string.Empty;
			} else {
				return p.Replace("\n", string.Empty);
			}
		}
		public static string EncryptInternal (string value) {
			return EncryptString(value, internalPassword);
		}
		public static string Encrypt (string value) {
			return EncryptString(value, ActivePassword());
		}
		/// <summary>
		/// Swaps spaces and carets, encodes the text as UTF-16 (two bytes per character), encrypts
		/// it and Base64-encodes the result. The salt embeds the password length, so a 7-character
		/// password gives "AJTHKI07J4I8RT". The first 32 derived bytes become the key and the next
		/// 16 the IV, so the decrypting methods must request them in the same order.
		/// FlushFinalBlock writes the padded last block before the stream is read. A null inputText
		/// throws.
		/// </summary>
		public static string EncryptString (string inputText, string password) {
			RijndaelManaged rijndaelCipher = new RijndaelManaged();
			byte[] plainText = Encoding.Unicode.GetBytes(SwapSpacesAndCarets(inputText));
			byte[] salt = Encoding.ASCII.GetBytes("AJTHKI0" + password.Length.ToString() + "J4I8RT");
			Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(password, salt, 5);
			using (ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor(secretKey.GetBytes(32), secretKey.GetBytes(16))) {
				using (MemoryStream memoryStream = new MemoryStream()) {
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)) {
						cryptoStream.Write(plainText, 0, plainText.Length);
						cryptoStream.FlushFinalBlock();
						return Convert.ToBase64String(memoryStream.ToArray());
					}
				}
			}
		}
		// Spaces are stored as carets; carets are stored as spaces, so that both come back as they were.
		static string SwapSpacesAndCarets (string text) {
			return new string(Array.ConvertAll(text.ToCharArray(), c => c == ' ' ? '^' : (c == '^' ? ' ' : c)));
		}
		public static string Decrypt (string value) {
			return DecryptString(value, ActivePassword());
		}
		public static string DecryptInternal (string value) {
			return DecryptString(value, internalPassword);
		}
		/// <summary>
		/// Returns null without logging when the input is not Base64. Returns null with a warning
		/// when decryption throws, for example when a different password breaks the padding. The
		/// buffer is sized to the ciphertext because the plain bytes are never longer than the
		/// padded output. Spaces and carets are then swapped back.
		/// </summary>
		public static string DecryptString (string inputText, string password) {
			RijndaelManaged rijndaelCipher = new RijndaelManaged();
			byte[] encryptedData = null;
			try {
				encryptedData = Convert.FromBase64String(inputText);
			}
			catch {
				return null;
			}
			byte[] salt = Encoding.ASCII.GetBytes("AJTHKI0" + password.Length.ToString() + "J4I8RT");
			Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(password, salt, 5);
			try {
				using (ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16))) {
					using (MemoryStream memoryStream = new MemoryStream(encryptedData)) {
						using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
							byte[] decryptedData = new byte[encryptedData.Length];
							int decryptedCount = cryptoStream.Read(decryptedData, 0, decryptedData.Length);
							return SwapSpacesAndCarets(Encoding.Unicode.GetString(decryptedData, 0, decryptedCount));
						}
					}
				}
			}
			catch {
				Debug.LogWarning("Pref Set Cannot be Decrypted, Did you change the Encryption Password?");
				return null;
			}
		}
		public static bool IsEncryptedString (string strValue) {
			return IsEncryptedString(strValue, ActivePassword());
		}
		/// <summary>
		/// Reports only whether Base64 decoding and decryption run without an exception. The
		/// decrypted bytes are discarded and not examined.
		/// </summary>
		static bool IsEncryptedString (string inputText, string password) {
			RijndaelManaged rijndaelCipher = new RijndaelManaged();
			byte[] encryptedData = null;
			try {
				encryptedData = Convert.FromBase64String(inputText);
			}
			catch {
				return false;
			}
			byte[] salt = Encoding.ASCII.GetBytes("AJTHKI0" + password.Length.ToString() + "J4I8RT");
			Rfc2898DeriveBytes secretKey = new Rfc2898DeriveBytes(password, salt, 5);
			bool isDecrypted = true;
			try {
				using (ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16))) {
					using (MemoryStream memoryStream = new MemoryStream(encryptedData)) {
						using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)) {
							byte[] decryptedData = new byte[encryptedData.Length];
							cryptoStream.Read(decryptedData, 0, decryptedData.Length);
						}
					}
				}
			}
			catch {
				isDecrypted = false;
			}
			return isDecrypted;
		}
	}
}
