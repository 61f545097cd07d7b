// Stand-in for Mono's System.Security.Cryptography.RijndaelManaged (Unity's runtime): Rijndael with 128/192/256-bit blocks and
// keys, CBC, PKCS7. .NET's own takes 128-bit blocks only; this one is in the global namespace so the game's code finds it first.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public sealed class RijndaelManaged : IDisposable
{
	public int BlockSize = 128;
	public CipherMode Mode = CipherMode.CBC;
	public PaddingMode Padding = PaddingMode.PKCS7;

	static readonly byte[] S = new byte[256], Si = new byte[256];

	static RijndaelManaged()
	{
		// S-box: inverse in GF(2^8), then the affine map.
		for (int i = 0; i < 256; i++)
		{
			int inv = 0, s;
			for (int j = 1; i != 0 && inv == 0; j++) if (Mul(i, j) == 1) inv = j;
			s = inv ^ 0x63;
			for (int k = 1; k < 5; k++) s ^= (inv << k | inv >> (8 - k)) & 0xff;
			S[i] = (byte)s;
			Si[s] = (byte)i;
		}
	}

	static int Mul(int a, int b)
	{
		int r = 0;
		for (; b != 0; b >>= 1, a = (a << 1) ^ ((a & 0x80) != 0 ? 0x11b : 0)) if ((b & 1) != 0) r ^= a;
		return r;
	}

	public ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) => new Transform(this, key, iv, true);
	public ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) => new Transform(this, key, iv, false);
	public void Dispose() { }

	sealed class Transform : ICryptoTransform
	{
		readonly int nb, nr;
		readonly byte[] w, iv;
		readonly bool enc;
		readonly List<byte> data = new List<byte>();

		public Transform(RijndaelManaged r, byte[] key, byte[] iv, bool enc)
		{
			if (r.Mode != CipherMode.CBC || r.Padding != PaddingMode.PKCS7) throw new NotSupportedException("only CBC with PKCS7");
			if ((r.BlockSize != 128 && r.BlockSize != 192 && r.BlockSize != 256) || iv.Length * 8 != r.BlockSize || (key.Length != 16 && key.Length != 24 && key.Length != 32))
				throw new CryptographicException("Invalid key, IV or block size.");
			nb = r.BlockSize / 32;
			int nk = key.Length / 4;
			nr = Math.Max(nb, nk) + 6;
			this.iv = iv;
			this.enc = enc;
			w = new byte[4 * nb * (nr + 1)];
			Array.Copy(key, w, key.Length);
			int rcon = 1;
			for (int i = nk; i < nb * (nr + 1); i++)
			{
				byte[] t = { w[4 * i - 4], w[4 * i - 3], w[4 * i - 2], w[4 * i - 1] };
				if (i % nk == 0) { t = new[] { (byte)(S[t[1]] ^ rcon), S[t[2]], S[t[3]], S[t[0]] }; rcon = Mul(rcon, 2); }
				else if (nk > 6 && i % nk == 4) for (int k = 0; k < 4; k++) t[k] = S[t[k]];
				for (int k = 0; k < 4; k++) w[4 * i + k] = (byte)(w[4 * (i - nk) + k] ^ t[k]);
			}
		}

		public int InputBlockSize => 4 * nb;
		public int OutputBlockSize => 4 * nb;
		public bool CanTransformMultipleBlocks => true;
		public bool CanReuseTransform => false;
		public void Dispose() { }

		// Everything comes out of the final block, so one Read of the stream returns the whole text (as on Mono).
		public int TransformBlock(byte[] input, int offset, int count, byte[] output, int outputOffset)
		{
			data.AddRange(new ArraySegment<byte>(input, offset, count));
			return 0;
		}

		public byte[] TransformFinalBlock(byte[] input, int offset, int count)
		{
			TransformBlock(input, offset, count, null, 0);
			int n = 4 * nb;
			if (enc) for (int pad = n - data.Count % n, i = 0; i < pad; i++) data.Add((byte)pad);
			if (data.Count % n != 0) throw new CryptographicException("Length of the data to decrypt is invalid.");
			byte[] all = data.ToArray(), prev = iv;
			for (int at = 0; at < all.Length; at += n)
			{
				byte[] b = new byte[n], c = new byte[n];
				Array.Copy(all, at, b, 0, n);
				Array.Copy(b, c, n);
				if (enc) for (int i = 0; i < n; i++) b[i] ^= prev[i];
				Block(b);
				if (!enc) for (int i = 0; i < n; i++) b[i] ^= prev[i];
				Array.Copy(b, 0, all, at, n);
				prev = enc ? b : c;
			}
			if (enc) return all;
			int p = all.Length > 0 ? all[all.Length - 1] : 0;
			for (int i = 1; i <= p && p <= n; i++) if (all[all.Length - i] != p) p = 0;
			if (p < 1 || p > n) throw new CryptographicException("Padding is invalid and cannot be removed.");
			return all.AsSpan(0, all.Length - p).ToArray();
		}

		void Block(byte[] s)
		{
			if (enc)
			{
				Key(s, 0);
				for (int r = 1; r <= nr; r++) { Sub(s, S); Shift(s, 1); if (r < nr) Mix(s, 2, 3, 1, 1); Key(s, r); }
			}
			else
			{
				Key(s, nr);
				for (int r = nr - 1; r >= 0; r--) { Shift(s, -1); Sub(s, Si); Key(s, r); if (r > 0) Mix(s, 14, 11, 13, 9); }
			}
		}

		void Key(byte[] s, int round) { for (int i = 0; i < s.Length; i++) s[i] ^= w[round * s.Length + i]; }

		static void Sub(byte[] s, byte[] box) { for (int i = 0; i < s.Length; i++) s[i] = box[s[i]]; }

		// Row r moves left by 1, 2, 3 (1, 3, 4 with 256-bit blocks).
		void Shift(byte[] s, int dir)
		{
			byte[] o = (byte[])s.Clone();
			for (int r = 1; r < 4; r++)
			{
				int k = nb == 8 && r > 1 ? r + 1 : r;
				for (int c = 0; c < nb; c++) s[r + 4 * c] = o[r + 4 * ((c + dir * k + nb) % nb)];
			}
		}

		static void Mix(byte[] s, params int[] m)
		{
			for (int c = 0; c < s.Length; c += 4)
			{
				int[] a = { s[c], s[c + 1], s[c + 2], s[c + 3] };
				for (int i = 0; i < 4; i++) s[c + i] = (byte)(Mul(m[(4 - i) % 4], a[0]) ^ Mul(m[(5 - i) % 4], a[1]) ^ Mul(m[(6 - i) % 4], a[2]) ^ Mul(m[(7 - i) % 4], a[3]));
			}
		}
	}
}
