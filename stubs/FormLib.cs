// Stand-in for the outside FormLib library: only the members the program calls,
// done with the desktop's own Windows Forms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormLib
{
	public class FormLib
	{
		private Form form;

		public FormLib(Form form, Telnorel.b4p program)
		{
			this.form = form;
		}

		public void FullScreen(bool full)
		{
			if (full)
			{
				form.FormBorderStyle = FormBorderStyle.None;
				form.WindowState = FormWindowState.Maximized;
			}
		}

		public bool MinimizeBox
		{
			get { return form.MinimizeBox; }
			set { form.MinimizeBox = value; }
		}

		public void SetFontStyle(Control control, bool bold, bool italic, bool underline, bool strikeout)
		{
			FontStyle style = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0) | (underline ? FontStyle.Underline : 0) | (strikeout ? FontStyle.Strikeout : 0);
			control.Font = new Font(control.Font, style);
		}

		public void AddContextMenu(Control control, System.Windows.Forms.ContextMenu menu)
		{
			control.ContextMenu = menu;
		}
	}

	public class ContextMenu
	{
		public System.Windows.Forms.ContextMenu Value = new System.Windows.Forms.ContextMenu();
		public string SelectedText = "";
		public event EventHandler Click;

		public void AddItem(string text)
		{
			MenuItem item = new MenuItem(text);
			item.Click += delegate
			{
				SelectedText = text;
				if (Click != null)
					Click(this, EventArgs.Empty);
			};
			Value.MenuItems.Add(item);
		}

		public void RemoveItem(int index)
		{
			Value.MenuItems.RemoveAt(index);
		}

		public int Count
		{
			get { return Value.MenuItems.Count; }
		}
	}
}
