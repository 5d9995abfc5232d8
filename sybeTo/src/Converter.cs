using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace sybeTo.Converter
	{
	/// <summary>
	/// Daten für die Verschlüsselung: Bytes, die als Text (UTF-8) oder als Hex-Zeichenfolge gesetzt und gelesen werden.
	/// </summary>
	public class CryptData
		{
		private byte[] data = new byte[0];

		public CryptData()
			{
			}

		public CryptData(string text)
			{
			this.data = Encoding.UTF8.GetBytes(text ?? "");
			}

		internal CryptData(byte[] bytes)
			{
			this.data = bytes;
			}

		internal byte[] Bytes
			{
			get { return this.data; }
			}

		/// <summary>
		/// Setzt die Daten aus einer Hex-Zeichenfolge ("0A1B...").
		/// </summary>
		public string Hex
			{
			set
				{
				string hex = value ?? "";
				byte[] bytes = new byte[hex.Length / 2];
				for (int i = 0; i < bytes.Length; i++)
					bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
				this.data = bytes;
				}
			}

		public string ToHex()
			{
			StringBuilder sb = new StringBuilder(this.data.Length * 2);
			foreach (byte b in this.data)
				sb.Append(b.ToString("X2"));
			return sb.ToString();
			}

		/// <summary>
		/// Die Daten als Text (UTF-8).
		/// </summary>
		public override string ToString()
			{
			return Encoding.UTF8.GetString(this.data);
			}
		}

	/// <summary>
	/// Symmetrische Ver- und Entschlüsselung von CryptData mit einem Schlüssel aus CryptData.
	/// </summary>
	public class CryptSymmetric
		{
		public enum Provider
			{
			Rijndael
			}

		private readonly SymmetricAlgorithm crypto;
		private readonly bool useDefaultInitVector;

		public CryptSymmetric(Provider provider, bool useDefaultInitVector)
			{
			this.crypto = Rijndael.Create();
			this.useDefaultInitVector = useDefaultInitVector;
			}

		public CryptData Encrypt(CryptData plain, CryptData key)
			{
			using (ICryptoTransform transform = this.crypto.CreateEncryptor(MakeKey(key), MakeInitVector(key)))
				return new CryptData(Transform(plain.Bytes, transform));
			}

		/// <summary>
		/// Entschlüsselt; gibt null zurück, wenn die Daten nicht zum Schlüssel passen.
		/// </summary>
		public CryptData Decrypt(CryptData cipher, CryptData key)
			{
			try
				{
				using (ICryptoTransform transform = this.crypto.CreateDecryptor(MakeKey(key), MakeInitVector(key)))
					return new CryptData(Transform(cipher.Bytes, transform));
				}
			catch (CryptographicException)
				{
				return null;
				}
			}

		private static byte[] Transform(byte[] input, ICryptoTransform transform)
			{
			using (MemoryStream ms = new MemoryStream())
				{
				using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
					{
					cs.Write(input, 0, input.Length);
					cs.FlushFinalBlock();
					}
				return ms.ToArray();
				}
			}

		// Der Schlüssel wird auf die Schlüssellänge des Verfahrens gebracht.
		private byte[] MakeKey(CryptData key)
			{
			using (SHA256 sha = SHA256.Create())
				return sha.ComputeHash(key.Bytes);
			}

		// Standard-Initialisierungsvektor: aus dem Schlüssel abgeleitet; sonst Nullen.
		private byte[] MakeInitVector(CryptData key)
			{
			byte[] iv = new byte[this.crypto.BlockSize / 8];
			if (this.useDefaultInitVector)
				{
				using (MD5 md5 = MD5.Create())
					Array.Copy(md5.ComputeHash(key.Bytes), iv, iv.Length);
				}
			return iv;
			}
		}
	}
