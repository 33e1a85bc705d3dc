// Stand-in for the outside BinaryFile library: whole-buffer reads and writes on a stream.
using System.IO;

namespace BinaryFile
{
	public class BinaryFile
	{
		private Stream stream;

		public BinaryFile(Stream stream, bool ascii)
		{
			this.stream = stream;
		}

		public long Length
		{
			get { return stream.Length; }
		}

		public int ReadBytes(byte[] buffer, int count)
		{
			stream.Position = 0;
			int read = 0, n;
			while (read < count && (n = stream.Read(buffer, read, count - read)) > 0)
				read += n;
			return read;
		}

		public void WriteBytes(byte[] bytes)
		{
			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();
		}
	}
}
