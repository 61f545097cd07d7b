// Stand-in for Mono's System.Security.Cryptography.RijndaelManaged (Unity's runtime), which .NET lacks with 192- and 256-bit
// blocks: BouncyCastle's RijndaelEngine in CBC mode with PKCS7 padding, the block size from BlockSize. It is in the global
// namespace so the game's code finds it first.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public sealed class RijndaelManaged : IDisposable
{
	public int BlockSize = 128;
	public CipherMode Mode = CipherMode.CBC;
	public PaddingMode Padding = PaddingMode.PKCS7;

	public ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) => new Transform(this, key, iv, true);
	public ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) => new Transform(this, key, iv, false);
	public void Dispose() { }

	sealed class Transform : ICryptoTransform
	{
		readonly PaddedBufferedBlockCipher cipher;
		readonly List<byte> data = new List<byte>();

		public Transform(RijndaelManaged r, byte[] key, byte[] iv, bool enc)
		{
			if (r.Mode != CipherMode.CBC || r.Padding != PaddingMode.PKCS7) throw new NotSupportedException("only CBC with PKCS7");
			cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(r.BlockSize)), new Pkcs7Padding());
			cipher.Init(enc, new ParametersWithIV(new KeyParameter(key), iv));
		}

		public int InputBlockSize => cipher.GetBlockSize();
		public int OutputBlockSize => cipher.GetBlockSize();
		public bool CanTransformMultipleBlocks => true;
		public bool CanReuseTransform => false;
		public void Dispose() { }

		// Everything comes out of the final block, so one Read of the stream returns the whole text (as on Mono).
		public int TransformBlock(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			data.AddRange(new ArraySegment<byte>(input, offset, count));
			return 0;
		}

		// A bad length or padding (e.g. a wrong key) throws CryptographicException, as on Mono.
		public byte[] TransformFinalBlock(byte[] input, int offset, int count)
		{
			TransformBlock(input, offset, count, null, 0);
			try { return cipher.DoFinal(data.ToArray()); }
			catch (CryptoException e) { throw new CryptographicException(e.Message, e); }
		}
	}
}
