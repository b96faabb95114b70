/*
 * Decodes an embedded resource stream laid out as a four-byte header whose last byte holds
 * inverted flags, optionally followed by a DES IV and key, then the payload. Flag bit 2 runs the
 * payload through DES decryption into a shared static buffer, bit 8 inflates the current data into
 * a second shared buffer, and with neither flag set the raw remainder is returned. ReadResource
 * takes a lock because both buffers are static and reused across calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;

namespace App.Text
{
	internal class ResourceDecoder
	{
		static ResourceDecoder()
		{
			DecryptBuffer = null;
			InflateBuffer = null;
			ResourceDecoder.DecryptCapacity = int.MaxValue;
			ResourceDecoder.InflateCapacity = int.MinValue;
			ResourceDecoder.DecryptBuffer = new MemoryStream(0);
			ResourceDecoder.InflateBuffer = new MemoryStream(0);
			ResourceDecoder.SyncRoot = new object();
		}

		/// <summary>
		/// Turns the assembly display name's token into eight bytes in text order, e.g.
		/// PublicKeyToken=0123456789abcdef gives 01 23 45 67 89 AB CD EF on a little-endian
		/// machine; returns null when the name has no token, the token reads as null, or parsing
		/// throws.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			try
			{
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = fullName.IndexOf("publickeytoken=");
				}
				if (index < 0)
				{
					return null;
				}
				index += "PublicKeyToken=".Length;
				if (fullName[index] == 'n' || fullName[index] == 'N')
				{
					return null;
				}
				string s = fullName.Substring(index, 16);
				long token = long.Parse(s, NumberStyles.HexNumber);
				byte[] bytes = BitConverter.GetBytes(token);
				Array.Reverse(bytes);
				return bytes;
			}
			catch
			{
			}
			return null;
		}

		internal static byte[] ReadResource(Stream stream)
		{
			byte[] result;
			lock (ResourceDecoder.SyncRoot)
			{
				result = ResourceDecoder.DecodeStream(97L, stream);
			}
			return result;
		}

		internal static byte[] DecodeResource(long resourceKey, Stream stream)
		{
			byte[] result;
			try
			{
				// Tries the locked path first; if that throws HostProtectionException, the same
				// decode runs again without the lock.
				result = ResourceDecoder.ReadResource(stream);
			}
			catch (HostProtectionException)
			{
				result = ResourceDecoder.DecodeStream(97L, stream);
			}
			return result;
		}

		internal static byte[] DecodeStream(long resourceKey, Stream stream)
		{
			Stream source = stream;
			MemoryStream output = null;
			// The first three header bytes are read past without inspecting them.
			for (int i = 1; i < 4; i++)
			{
				int skipped = stream.ReadByte();
			}
			ushort flags = (ushort)stream.ReadByte();
			// The flag byte is stored inverted: e.g. a stored 0xF5 becomes 0xFF0A here, which sets
			// bits 2 and 8, so the payload is decrypted and then inflated.
			flags = (ushort)(~(int)flags);
			if ((flags & 2) != 0)
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				int ivRead = stream.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				stream.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte value in key)
				{
					if (value != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// An all-zero stored key means the key is taken from the executing assembly's
				// public key token instead.
				if (keyIsEmpty)
				{
					key = ResourceDecoder.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				if (ResourceDecoder.DecryptBuffer == null)
				{
					if (ResourceDecoder.DecryptCapacity == int.MaxValue)
					{
						ResourceDecoder.DecryptBuffer.Capacity = (int)stream.Length;
					}
					else
					{
						ResourceDecoder.DecryptBuffer.Capacity = ResourceDecoder.DecryptCapacity;
					}
				}
				ResourceDecoder.DecryptBuffer.Position = 0L;
				ICryptoTransform cryptoTransform = des.CreateDecryptor();
				int inputBlockSize = cryptoTransform.InputBlockSize;
				int outputBlockSize = cryptoTransform.OutputBlockSize;
				byte[] outputBlock = new byte[cryptoTransform.OutputBlockSize];
				byte[] inputBlock = new byte[cryptoTransform.InputBlockSize];
				int position = (int)stream.Position;
				// Feeds whole blocks while more than one block remains, leaving the last one to
				// TransformFinalBlock so padding is removed; e.g. length 100 after a 20-byte
				// header with 8-byte blocks loops from 20 to 92 and finalizes bytes 92 to 99.
				while ((long)(position + inputBlockSize) < stream.Length)
				{
					stream.Read(inputBlock, 0, inputBlockSize);
					int written = cryptoTransform.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					ResourceDecoder.DecryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				int lastRead = stream.Read(inputBlock, 0, (int)(stream.Length - (long)position));
				byte[] finalBlock = cryptoTransform.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - (long)position));
				ResourceDecoder.DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				// Decrypted bytes become the source for the inflate step, and the result if no
				// inflate follows.
				source = ResourceDecoder.DecryptBuffer;
				source.Position = 0L;
				output = ResourceDecoder.DecryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				if (ResourceDecoder.InflateBuffer == null)
				{
					if (ResourceDecoder.InflateCapacity == int.MinValue)
					{
						ResourceDecoder.InflateBuffer.Capacity = (int)source.Length * 2;
					}
					else
					{
						ResourceDecoder.InflateBuffer.Capacity = ResourceDecoder.InflateCapacity;
					}
				}
				ResourceDecoder.InflateBuffer.Position = 0L;
				DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				int chunkSize = 1000;
				byte[] chunk = new byte[chunkSize];
				int read;
				// Reads 1000-byte chunks and stops at the first read that returns fewer bytes.
				do
				{
					read = deflateStream.Read(chunk, 0, chunkSize);
					if (read > 0)
					{
						ResourceDecoder.InflateBuffer.Write(chunk, 0, read);
					}
				}
				while (read >= chunkSize);
				output = ResourceDecoder.InflateBuffer;
			}
			if (output != null)
			{
				return output.ToArray();
			}
			// With neither flag set, everything after the four header bytes is returned as is.
			byte[] remaining = new byte[stream.Length - stream.Position];
			int readCount = stream.Read(remaining, 0, remaining.Length);
			return remaining;
		}

		/// <summary>
		/// Guards the two shared buffers, which every decode rewrites from position 0.
		/// </summary>
		private static readonly object SyncRoot;

		private static readonly int DecryptCapacity;

		private static readonly int InflateCapacity;

		private static readonly MemoryStream DecryptBuffer;

		private static readonly MemoryStream InflateBuffer;
	}
}
