// Stand-in for the outside Bitwise library: text to bytes and back in UTF-8,
// which keeps Cyrillic names and notes.
using System.Text;

namespace Bitwise
{
	public class Bitwise
	{
		public byte[] StringToBytes(string s, int start, int count)
		{
			return Encoding.UTF8.GetBytes(s.Substring(start, count));
		}

		public string BytesToString(byte[] bytes, int start, int count)
		{
			return Encoding.UTF8.GetString(bytes, start, count);
		}
	}
}
