/*
 * Loads a decoded byte blob from an embedded resource once, in the static constructor, and serves
 * strings out of it by byte offset. Each entry is a big-endian length prefix followed by that many
 * bytes of UTF-16LE text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace App.Text
{
	internal class StringTable
	{
		internal static readonly byte[] StringData;

		static StringTable()
		{
			if (StringData == null)
			{
				string resourceName = "T3BrZXlOYXRpdmVSZWNvcmRlciQ=";
				byte[] bytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				StringTable.StringData = ResourceDecoder.DecodeResource(97L, manifestResourceStream);
			}
		}

		public StringTable()
		{
		}

		internal static string GetString(int offset)
		{
			int length;
			// Prefix size comes from the top bits: 0xxxxxxx is a one-byte length, 10xxxxxx a
			// two-byte 14-bit length, and 11xxxxxx a four-byte 30-bit length; e.g. 0x81 0x04 gives
			// 260 bytes, which is 130 characters.
			if ((StringTable.StringData[offset] & 128) == 0)
			{
				length = (int)StringTable.StringData[offset];
				offset++;
			}
			else if ((StringTable.StringData[offset] & 64) == 0)
			{
				length = (int)((StringTable.StringData[offset] & 127) << 8);
				length |= (int)StringTable.StringData[offset + 1];
				offset += 2;
			}
			else
			{
				length = (int)((StringTable.StringData[offset] & 63) << 24);
				length |= (int)(StringTable.StringData[offset + 1] << 16);
				length |= (int)(StringTable.StringData[offset + 2] << 8);
				length |= (int)StringTable.StringData[offset + 3];
				offset += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string @string = Encoding.Unicode.GetString(StringTable.StringData, offset, length);
			// Interning makes repeated lookups of the same entry share one string instance.
			return string.Intern(@string);
		}
	}
}
