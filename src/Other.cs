using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Telnorel.EnhancedControls;

namespace Telnorel
{
	/// <summary>The runtime's helpers for strings, dates, files, images and controls.</summary>
	public class Other
	{
		private b4p b4pObject;

		public Other(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		public long DateTimeParse(string s, string format)
		{
			return DateTime.ParseExact(s, format, b4p.cul).Ticks;
		}

		/// <summary>A start at or past the end gives ""; a length past the end is cut.</summary>
		public string SubString(string s, int start, int length)
		{
			if (start >= s.Length)
				return "";
			return s.Substring(start, Math.Min(length, s.Length - start));
		}

		/// <summary>Fills the ArrayList registered under listName with the matching files of the folder ("" is b4pdir).</summary>
		public int FileSearch(string listName, string path, string pattern)
		{
			ArrayList list = (ArrayList)b4pObject.htControls[listName];
			list.Clear();
			list.AddRange(Directory.GetFiles(path == "" ? b4pObject.b4pdir : path, pattern));
			return list.Count;
		}

		public Bitmap GetBitmapFromString(string file)
		{
			return new Bitmap(Path.Combine(b4pObject.b4pdir, file));
		}

		/// <summary>An ascending order of equal-length digit strings (n 1: yyyyMMdd, n 2: ticks).</summary>
		public IComparer GetComparer(int n)
		{
			return new CCompareNumbers();
		}

		/// <summary>The names, without the leading "_", of the controls placed directly on that form or panel.</summary>
		public string[] GetControls(string formName)
		{
			ArrayList names = new ArrayList();
			foreach (Control c in ((Control)b4pObject.htControls["_" + formName.ToLower(b4p.cul)]).Controls)
			{
				string name = (string)c.GetType().GetField("name").GetValue(c);
				names.Add(name.Substring(1));
			}
			return (string[])names.ToArray(typeof(string));
		}
	}
}
