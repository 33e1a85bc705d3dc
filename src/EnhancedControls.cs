/*
 * Wraps Windows Forms controls so that the program's named subs run as their event handlers. It
 * also adds a drawable screen form, a grid over a DataTable, streams that can be closed through
 * IStream, and a numeric string comparer. Most controls' AddEvents hooks events to closures that
 * call CEnhancedObject.Run with the control's name plus a suffix, such as "_btnok" + "_click", and
 * Run finds that sub in the program's htSubs. The program draws through a form's graphics into
 * backBitmap and calls Invalidate, and OnPaint then copies the back layer and the fore layer to
 * the window.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Telnorel.EnhancedControls
{
	/// <summary>
	/// Lets a screen hook one of its events to a sub at run time by the event's name.
	/// </summary>
	public interface IEnhancedControl
	{
		void AddRunTimeEvent(string eventName, string subName);
	}

	/// <summary>
	/// Gives the streams kept in htStreams one Close that the program can call whatever class backs
	/// them; CStreamRandom and CStreamReader meet it with their inherited Close.
	/// </summary>
	public interface IStream
	{
		void Close();
	}

	/// <summary>
	/// Runs the program's handlers by name: a control raises "name_event".
	/// </summary>
	public class CEnhancedObject
	{
		/// <summary>
		/// Shared by every instance, this maps an object to the name that MetapelEruim puts in
		/// front of "_click". _loadsnotes adds its file object only when absent, since
		/// Hashtable.Add throws on a key that is already present.
		/// </summary>
		public static Hashtable htShemotAzamim = new Hashtable();
		private b4p b4pObject;

		public CEnhancedObject(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		/// <summary>
		/// Dispatches by delegate type: del0 gets no arguments, del1 gets a[0], del2 gets a[0] and
		/// a[1], and anything else is cast to del3. Callers must pass at least as many strings as
		/// the registered sub takes, or indexing a throws; extra strings are ignored.
		/// </summary>
		public static string Run(b4p program, string sub, params string[] a)
		{
			object d = program.htSubs[sub];
			// A sub that was never registered does nothing, so controls can raise events the
			// program doesn't handle; once quitFlag is set, nothing runs.
			if (d == null || program.quitFlag)
				return "";
			if (d is del0) return ((del0)d)();
			if (d is del1) return ((del1)d)(a[0]);
			if (d is del2) return ((del2)d)(a[0], a[1]);
			return ((del3)d)(a[0], a[1], a[2]);
		}

		public void MetapelEruim(object sender, EventArgs e)
		{
			// A sender missing from htShemotAzamim gives a null name, so the sub looked up is just
			// "_click".
			Run(b4pObject, htShemotAzamim[sender] + "_click");
		}

		public object GetControlStringOrRef(string name)
		{
			// Keys are "_" plus the lower-cased name, so "Main" and "main" both find "_main"; a
			// missing key gives null.
			return b4pObject.htControls["_" + name.ToLower(b4p.cul)];
		}

		public void AddRunTimeEvent(object o, string name, string eventName, string subName)
		{
			// The event is found regardless of case. An unknown name leaves ev null, and the next
			// line throws. The handler is an EventHandler, so only events of that delegate type
			// accept it, and it calls subName with no arguments.
			System.Reflection.EventInfo ev = o.GetType().GetEvent(eventName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
			ev.AddEventHandler(o, new EventHandler(delegate { Run(b4pObject, subName); }));
		}
	}

	/// <summary>
	/// A screen of the program. It fills the screen as on the device, keeps a back layer that
	/// the program draws on (and an optional fore layer whose transColor pixels show the back
	/// layer through), and raises the program's handlers by name.
	/// </summary>
	public class CEnhancedForm : Form, IEnhancedControl
	{
		public string name = "";
		public b4p b4pObject;
		public Bitmap backBitmap;
		public Graphics graphics;
		public Bitmap foreBitmap;
		public Graphics foreGraphics;
		private Bitmap myBitmap;
		private bool closed;
		private bool menuShown;

		/// <summary>
		/// ClientSize is set before backBitmap is made, so the bitmap matches the client area,
		/// which OnPaint relies on when it draws the bitmap unscaled at 0,0.
		/// </summary>
		public CEnhancedForm(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(0, 0);
			ClientSize = new Size(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height - 52);
			backBitmap = new Bitmap(ClientSize.Width, ClientSize.Height, PixelFormat.Format32bppArgb);
			graphics = Graphics.FromImage(backBitmap);
			// With UserPaint and AllPaintingInWmPaint the whole window is painted in OnPaint with
			// no separate background erase, and double buffering keeps the copy from flickering.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public Bitmap MyBitmap
		{
			get { return myBitmap; }
			set
			{
				myBitmap = value;
				// Scales the picture over the whole back layer and covers anything drawn before;
				// this is how the handlers wipe text they drew.
				graphics.DrawImage(value, 0, 0, backBitmap.Width, backBitmap.Height);
				Invalidate();
			}
		}

		public bool ForeLayer
		{
			get { return foreBitmap != null; }
			set
			{
				// The program only ever turns the layer on.
				if (!value || foreBitmap != null)
					return;
				// The fore layer is created only once and is filled with transColor, so every
				// pixel lets the back layer show until something is drawn on it.
				foreBitmap = new Bitmap(backBitmap.Width, backBitmap.Height, PixelFormat.Format32bppArgb);
				foreGraphics = Graphics.FromImage(foreBitmap);
				// Without anti-aliasing, each text pixel is either the text colour or left as
				// transColor; blended edge pixels would not match the colour key exactly and would
				// show as a fringe.
				foreGraphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
				foreGraphics.Clear(b4pObject.transColor);
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImageUnscaled(backBitmap, 0, 0);
			if (foreBitmap != null)
			{
				ImageAttributes ia = new ImageAttributes();
				// The key range is a single colour, so only pixels exactly equal to transColor
				// become transparent.
				ia.SetColorKey(b4pObject.transColor, b4pObject.transColor);
				e.Graphics.DrawImage(foreBitmap, new Rectangle(0, 0, foreBitmap.Width, foreBitmap.Height), 0, 0, foreBitmap.Width, foreBitmap.Height, GraphicsUnit.Pixel, ia);
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// The two points are opposite corners of the layout box and the text wraps inside it:
		/// (30,10)-(400,400) gives a 370 by 390 box. The form is invalidated whichever Graphics is
		/// passed.
		/// </summary>
		public void drawString(Graphics g, string text, double size, int x1, int y1, int x2, int y2, Color c)
		{
			using (Font f = new Font(Font.FontFamily, (float)size))
			using (SolidBrush b = new SolidBrush(c))
				g.DrawString(text, f, b, new RectangleF(x1, y1, x2 - x1, y2 - y1));
			Invalidate();
		}

		/// <summary>
		/// Corners may come in any order: Min and Abs turn (10,20)-(4,5) into a box at (4,5) sized
		/// 6 by 15. Without box a line is drawn, and a start equal to the end becomes a single
		/// filled pixel.
		/// </summary>
		public void line(Graphics g, int x1, int y1, int x2, int y2, Color c, bool box, bool filled)
		{
			if (box && filled)
			{
				using (SolidBrush b = new SolidBrush(c))
					g.FillRectangle(b, Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
			}
			else
			{
				using (Pen p = new Pen(c))
				{
					if (box)
						g.DrawRectangle(p, Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
					else if (x1 == x2 && y1 == y2)
						g.FillRectangle(p.Brush, x1, y1, 1, 1);
					else
						g.DrawLine(p, x1, y1, x2, y2);
				}
			}
			Invalidate();
		}

		public void show()
		{
			// The first form ever shown becomes both mainForm and shownForm; later forms leave
			// these unchanged.
			if (b4pObject.mainForm == null)
			{
				b4pObject.mainForm = this;
				b4pObject.shownForm = this;
			}
			Show();
			BringToFront();
			Activate();
			CEnhancedObject.Run(b4pObject, name + "_show");
		}

		public void close()
		{
			// Only the main form really closes, and OnFormClosed then runs its close sub and ends
			// the program. Any other form is only hidden, so it keeps its controls and drawings
			// and can be shown again.
			if (this == b4pObject.mainForm)
			{
				Close();
				return;
			}
			Hide();
			CEnhancedObject.Run(b4pObject, name + "_close");
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			// Closing another form from its close button, or through Close() in code, becomes a
			// hide through close(), so its close sub still runs.
			if (this != b4pObject.mainForm && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				close();
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			// closed makes the main form's close sub and CloseProgram run at most once.
			if (this == b4pObject.mainForm && !closed)
			{
				closed = true;
				CEnhancedObject.Run(b4pObject, name + "_close");
				b4pObject.CloseProgram();
			}
		}

		public void AddEvents()
		{
			MouseDown += delegate(object s, MouseEventArgs e) { Mouse("mousedown", e); };
			MouseUp += delegate(object s, MouseEventArgs e) { Mouse("mouseup", e); };
			// As with a stylus, the pointer moves the program's cursor only while it is pressed.
			MouseMove += delegate(object s, MouseEventArgs e) { if (e.Button != MouseButtons.None) Mouse("mousemove", e); };
			// KeyPreview lets the form see keys aimed at its child controls; KeysToForm then
			// decides which of them reach the keypress sub.
			KeyPreview = true;
		}

		public void AddRunTimeEvent(string eventName, string subName)
		{
			b4pObject.CEnhancedObject.AddRunTimeEvent(this, name, eventName, subName);
		}

		private void Mouse(string eventName, MouseEventArgs e)
		{
			// Coordinates are client pixels formatted with b4p.cul: a press at 120,45 on "_main"
			// runs "_main_mousedown" with "120" and "45".
			CEnhancedObject.Run(b4pObject, name + "_" + eventName, e.X.ToString(b4p.cul), e.Y.ToString(b4p.cul));
		}

		/// <summary>
		/// Keys that reach the form itself (not typed into a shown text box or list, nor taken by
		/// an open context menu) go to the form's keypress handler as decimal key codes: "13"
		/// Enter, "37".."40" the arrows.
		/// </summary>
		private bool KeysToForm()
		{
			// A hidden control that still has focus, such as a login field after login, does not
			// keep the keys.
			return !menuShown && (!(ActiveControl is TextBoxBase || ActiveControl is ListControl) || !ActiveControl.Visible);
		}

		/// <summary>The context menu runs its own loop inside WM_CONTEXTMENU (0x7B), keys included.</summary>
		protected override void WndProc(ref Message m)
		{
			bool menu = m.Msg == 0x7B;
			if (menu)
				menuShown = true;
			// The flag is set only around the base call, because the menu's modal loop and the
			// keys it takes run inside that call.
			base.WndProc(ref m);
			if (menu)
				menuShown = false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// The base call raises KeyDown for any subscribers first; the sub then gets the key
			// code with modifier bits stripped.
			if (KeysToForm())
				CEnhancedObject.Run(b4pObject, name + "_keypress", ((int)e.KeyCode).ToString(b4p.cul));
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys k = keyData & Keys.KeyCode;
			// Windows Forms treats Enter and Left to Down (37 to 40) as dialog keys and would
			// spend them on the default button or focus moves before any KeyDown. When the form
			// has a keypress sub and keys go to the form, they are sent to OnKeyDown instead, and
			// returning true stops that navigation.
			if ((k == Keys.Enter || (k >= Keys.Left && k <= Keys.Down)) && KeysToForm() && b4pObject.htSubs[name + "_keypress"] != null)
			{
				OnKeyDown(new KeyEventArgs(keyData));
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
	}

	public class CEnhancedPanel : Panel
	{
		public string name = "";

		public CEnhancedPanel(b4p b4pObject)
		{
		}

		public void AddEvents()
		{
		}
	}

	public class CEnhancedLabel : Label
	{
		public string name = "";

		public CEnhancedLabel(b4p b4pObject)
		{
		}
	}

	public class CEnhancedButton : Button
	{
		public string name = "";
		private b4p b4pObject;

		public CEnhancedButton(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		public void AddEvents()
		{
			// Call this once per control, because each call adds another closure and the sub would
			// then run once for each.
			Click += delegate { CEnhancedObject.Run(b4pObject, name + "_click"); };
		}
	}

	/// <summary>A flat button that shows its image centred.</summary>
	public class CEnhancedImageButton : CEnhancedButton
	{
		public string imageMode = "cCenterImage";

		public CEnhancedImageButton(b4p b4pObject) : base(b4pObject)
		{
			FlatStyle = FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			ImageAlign = ContentAlignment.MiddleCenter;
		}

		public bool Transparent
		{
			get { return BackColor == Color.Transparent; }
			// Turning transparency off restores the system control colour, not any colour set
			// earlier.
			set { BackColor = value ? Color.Transparent : SystemColors.Control; }
		}

		public Bitmap MyBitmap
		{
			get { return (Bitmap)Image; }
			set { Image = value; }
		}
	}

	public class CEnhancedTextBox : TextBox
	{
		public string name = "";
		public bool handled;
		private b4p b4pObject;

		public CEnhancedTextBox(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		public bool multiline
		{
			get { return Multiline; }
			set
			{
				Multiline = value;
				ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
			}
		}

		public void AddEvents()
		{
			KeyPress += delegate(object s, KeyPressEventArgs e)
			{
				// handled is reset before the sub runs, and the sub may set it true to swallow the
				// character. KeyChar arrives as one character, so Enter is "\r" and Backspace is
				// "\b".
				handled = false;
				CEnhancedObject.Run(b4pObject, name + "_keypress", e.KeyChar.ToString());
				e.Handled = handled;
			};
			GotFocus += delegate { CEnhancedObject.Run(b4pObject, name + "_gotfocus"); };
			LostFocus += delegate { CEnhancedObject.Run(b4pObject, name + "_lostfocus"); };
		}
	}

	public class CEnhancedCombo : ComboBox
	{
		public string name = "";
		private b4p b4pObject;

		public CEnhancedCombo(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void AddEvents()
		{
			SelectedIndexChanged += delegate
			{
				// Clearing the items or the selection raises the event with index -1, which is
				// skipped, so the sub gets only a real index and that item's text.
				if (SelectedIndex >= 0)
					CEnhancedObject.Run(b4pObject, name + "_selectionchanged", SelectedIndex.ToString(b4p.cul), Items[SelectedIndex].ToString());
			};
		}
	}

	public class CEnhancedListBox : ListBox
	{
		public string name = "";
		/// <summary>
		/// Setting this false stops the selectionchanged sub from running, for example while the
		/// selection is changed in code.
		/// </summary>
		public bool selectionEvent = true;
		private b4p b4pObject;

		public CEnhancedListBox(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		public void AddEvents()
		{
			SelectedIndexChanged += delegate
			{
				if (selectionEvent && SelectedIndex >= 0)
					CEnhancedObject.Run(b4pObject, name + "_selectionchanged", SelectedIndex.ToString(b4p.cul), Items[SelectedIndex].ToString());
			};
		}
	}

	/// <summary>A read-only grid that shows the rows of dataTable.</summary>
	public class CEnhancedTable : DataGridView
	{
		public string name = "";
		public DataTable dataTable = new DataTable();

		public CEnhancedTable(b4p b4pObject, string name)
		{
			this.name = name;
			// Columns are not generated from dataTable; only those made by AddCol show, each bound
			// to the data column of the same name.
			AutoGenerateColumns = false;
			ReadOnly = true;
			AllowUserToAddRows = false;
			RowHeadersVisible = false;
			DataSource = dataTable;
		}

		public Color propColor
		{
			get { return BackgroundColor; }
			set { BackgroundColor = value; }
		}

		public void AddCol(Type type, string header, int width, bool sortable)
		{
			// The header is also the data column's name, so headers must be unique; DataTable
			// throws on a second column with the same name.
			dataTable.Columns.Add(header, type);
			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = header;
			col.HeaderText = header;
			col.Width = width;
			col.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			Columns.Add(col);
		}

		public void AddRow(params string[] cells)
		{
			// Each string goes into the column at its position and is converted to that column's
			// type; more strings than columns throws.
			dataTable.Rows.Add(cells);
		}

		public void AddEvents()
		{
		}
	}

	/// <summary>The device's day picker settings; a desktop picker keeps them only.</summary>
	public class CDayPicker
	{
		public string dow = "";
		public int firstDay;
		public string todayString = "";
	}

	public class CEnhancedDateTime : DateTimePicker
	{
		public string name = "";
		public CDayPicker m_dayPicker = new CDayPicker();
		private b4p b4pObject;

		public CEnhancedDateTime(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
			Format = DateTimePickerFormat.Custom;
		}

		/// <summary>The program's own spelling, where mm is the month.</summary>
		public string dateFormat
		{
			get { return CustomFormat; }
			// Every lower-case m becomes M, so "dd/mm/yyyy" is kept as "dd/MM/yyyy" and minutes
			// cannot be written. The getter returns the converted form.
			set { CustomFormat = value.Replace("m", "M"); }
		}

		public void AddEvents()
		{
			ValueChanged += delegate { CEnhancedObject.Run(b4pObject, name + "_valuechanged"); };
		}
	}

	/// <summary>A menu item: on a form's menu bar or under another menu item.</summary>
	public class CEnhancedMenu : MenuItem
	{
		public string name = "";
		private b4p b4pObject;

		public CEnhancedMenu(b4p b4pObject)
		{
			this.b4pObject = b4pObject;
		}

		public void AddToObject(string key)
		{
			// key is the parent's htControls key. A form without a menu gets a new MainMenu first;
			// any other parent must be a MenuItem, or the cast throws.
			object parent = b4pObject.htControls[key];
			if (parent is Form)
			{
				Form f = (Form)parent;
				if (f.Menu == null)
					f.Menu = new MainMenu();
				f.Menu.MenuItems.Add(this);
			}
			else
				((MenuItem)parent).MenuItems.Add(this);
		}

		public void AddEvents()
		{
			Click += delegate { CEnhancedObject.Run(b4pObject, name + "_click"); };
		}
	}

	public class CStreamRandom : FileStream, IStream
	{
		public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access)
		{
		}
	}

	public class CStreamReader : StreamReader, IStream
	{
		public CStreamReader(string path, Encoding encoding) : base(path, encoding)
		{
		}
	}

	/// <summary>Orders strings of digits by their numeric value.</summary>
	public class CCompareNumbers : IComparer
	{
		public int Compare(object x, object y)
		{
			// Parsing as decimal orders "95" before "120", where string order would not, and holds
			// 18-digit tick counts exactly. A string that isn't a number throws FormatException.
			return decimal.Parse(x.ToString(), b4p.cul).CompareTo(decimal.Parse(y.ToString(), b4p.cul));
		}
	}
}
