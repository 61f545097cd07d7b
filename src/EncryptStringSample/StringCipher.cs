using System;
using System.Security.Cryptography;
using System.IO;
using System.Linq;

namespace EncryptStringSample
{
	/// <summary>
	/// Output is Base64 of a 32-byte salt, a 32-byte IV, then the ciphertext. Decrypting needs the
	/// same pass phrase and the same 256-bit block size.
	/// </summary>
	public static class StringCipher
	{
		// This constant is used to determine the keysize of the encryption algorithm in bits.
		// We divide this by 8 within the code below to get the equivalent number of bytes.
		private const int Keysize = 256;

		// This constant determines the number of iterations for the password bytes generation function.
		private const int DerivationIterations = 1000;

		public static string Encrypt(string plainText, string passPhrase)
		{
			// Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
			// so that the same Salt and IV values can be used when decrypting.  
			string cipherText = string.Empty;
			var saltStringBytes = Generate256BitsOfRandomEntropy();
			var ivStringBytes = Generate256BitsOfRandomEntropy();
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			try {
				// A new salt each call gives a different key each time, so the same text and pass
				// phrase never produce the same output twice.
				var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
				var keyBytes = password.GetBytes(Keysize / 8);
				
					using (var symmetricKey = new RijndaelManaged()){			
							// Rijndael with a 256-bit block, hence the 32-byte IV; AES fixes the
							// block at 128 bits and cannot read this output.
							symmetricKey.BlockSize = Keysize;
							symmetricKey.Mode = CipherMode.CBC;
							symmetricKey.Padding = PaddingMode.PKCS7;
							using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
							{
								using (var memoryStream = new MemoryStream())
								{
									using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
									{
										cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
										// Writes the final padded block so the memory stream holds
										// the whole ciphertext before it is copied out.
										cryptoStream.FlushFinalBlock();
										// Create the final bytes as a concatenation of the random salt bytes, the random iv bytes and the cipher bytes.
										var cipherTextBytes = saltStringBytes;
										cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
										cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
										
										memoryStream.Close();
										cryptoStream.Close();
										cipherText = Convert.ToBase64String(cipherTextBytes);
									}
								}
							}
					}
			}finally{}			
			return cipherText;
		}

		public static string Decrypt(string cipherText, string passPhrase)
		{
			string plainText = string.Empty;
			// Get the complete stream of bytes that represent:
			// [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
			var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
			// Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
			var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
			// Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
			var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
			// Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
			var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();
			try{
				var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations);
				var keyBytes = password.GetBytes(Keysize / 8);
					using (var symmetricKey = new RijndaelManaged())
					{
						symmetricKey.BlockSize = Keysize;
						symmetricKey.Mode = CipherMode.CBC;
						symmetricKey.Padding = PaddingMode.PKCS7;
						using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
						{
							using (var memoryStream = new MemoryStream(cipherTextBytes))
							{
								using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
								{	
									// PKCS7 output is never shorter than the plaintext, so a
									// buffer the size of the ciphertext is big enough; only the
									// bytes actually read are decoded.
									var plainTextBytes = new byte[cipherTextBytes.Length];
									var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
									memoryStream.Close();
									cryptoStream.Close();
									plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
								}
							}
						}
					}
			}finally{}
			return plainText;	
		}

		private static byte[] Generate256BitsOfRandomEntropy()
		{
			var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
			try{
				var rngCsp = new RNGCryptoServiceProvider();
				// Fill the array with cryptographically secure random bytes.
				rngCsp.GetBytes(randomBytes);
			}finally{}
			return randomBytes;
		}
	}
}
