// Stand-in for the CLZF2 LZF compression plug-in: the same two calls, compressing with the
// framework's Deflate instead of LZF.
using System.IO;
using System.IO.Compression;

public static class CLZF2
{
	public static byte[] Compress(byte[] inputBytes)
	{
		using (var output = new MemoryStream())
		{
			using (var deflate = new DeflateStream(output, CompressionLevel.Optimal))
			{
				deflate.Write(inputBytes, 0, inputBytes.Length);
			}
			return output.ToArray();
		}
	}

	public static byte[] Decompress(byte[] inputBytes)
	{
		using (var input = new DeflateStream(new MemoryStream(inputBytes), CompressionMode.Decompress))
		using (var output = new MemoryStream())
		{
			input.CopyTo(output);
			return output.ToArray();
		}
	}
}
