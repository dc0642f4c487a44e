using System.IO;
using System.IO.Compression;

/// <summary>
/// zlib (RFC 1950) bodies of server replies.
/// </summary>
public static class ZIPUtil {

	public static byte[] Decompress(byte[] data) {
		using(MemoryStream output=new MemoryStream())
		using(ZLibStream zlib=new ZLibStream(new MemoryStream(data),CompressionMode.Decompress)) {
			zlib.CopyTo(output);
			return output.ToArray();
		}
	}
}
