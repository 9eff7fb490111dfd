/*
 * Holds one cached HTTP response. The body is copied into memory on construction, frozen into a
 * byte array by ToByte (gzip-compressed above 10000 bytes), and served as a fresh MemoryStream by
 * ToStream. The key is a 64-bit hash of the lowercased base address plus path, with any proxykey
 * parameter removed. Constructing an item with a null input therefore works as a key lookup.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.IO.Compression;

namespace Common.DAO.Proxy {
	public class ProxyItem {
		private readonly UInt64 key;
		private readonly string unhashedKey;
		public DateTime Created { get; set; }
		public DateTime Expires { get; }
		public Int64 Size { get; internal set; }
		public Int64 OriginalSize { get; internal set; }

		private MemoryStream Source = new MemoryStream();
		private byte[] data { get; set; }
		public ProxyItem(HttpClient client, string path, Stream input, int ttl = 60) {
			Created = DateTime.Now;
			// Expires is fixed at construction from ttl minutes; changing Created afterwards does
			// not move it.
			Expires = Created.AddMinutes(ttl);
			if (input != null) {
				input.CopyTo(Source);
				Source.Position = 0;
			}
			unhashedKey = string.Format("{0}{1}", client.BaseAddress, path).ToLower();
			if (unhashedKey.Contains("proxykey")) {
				//remove any details regarding proxykey from the key (normally moved by fetchproxy).
				// i.e(//203.0.113.10/2017/api/event/5424/fetchproxy?serversidecaching=false&proxykey=203.0.113.20:0&language=norwegian)
				unhashedKey = Regex.Replace(unhashedKey, @"(.*)(proxykey=[0-9.]*)(.*)", @"$1$3");
			}
			key = calculateHash(unhashedKey);
		}

		public UInt64 Key() {
			return key;
		}

		public void ToByte() {
			data = Source.ToArray();
			try {
				Source.Dispose();
				Source = null;
			}
			catch {
				//ignore dispose error
			}
			OriginalSize = data.Length;
			// Size differing from OriginalSize is the only marker that data is compressed, and
			// ToStream relies on it.
			if (OriginalSize > 10000) {
				data = compress(data);
			}
			Size = data.Length;
		}

		public Stream ToStream() {
			lock (this) {
				// The first read decompresses in place under the lock, so later reads skip that
				// step. ToByte must have run first, since data is null until then.
				if (Size != OriginalSize) {
					data = decompress(data);
					Size = OriginalSize;
				}
				return new MemoryStream(data);
			}
		}

		private static UInt64 calculateHash(string read) {
			// Multiplicative string hash that relies on 64-bit wraparound.
			UInt64 hashedValue = 3074457345618258791;
			for (int i = 0; i < read.Length; i++) {
				hashedValue += read[i];
				hashedValue *= 3074457345618258799;
			}
			return hashedValue;
		}

		private static byte[] compress(byte[] data) {
			using (var compressedStream = new MemoryStream()) {
				using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress)) {
					zipStream.Write(data, 0, data.Length);
					// Closing writes the gzip trailer before the bytes are taken.
					zipStream.Close();
					return compressedStream.ToArray();
				}
			}
		}
		private byte[] decompress(byte[] data) {
			using (var compressedStream = new MemoryStream(data))
			using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
			using (var resultStream = new MemoryStream()) {
				zipStream.CopyTo(resultStream);
				return resultStream.ToArray();
			}
		}
	}
}
