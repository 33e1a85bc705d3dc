using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telnorel;
using Telnorel.EnhancedControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the real program as Main does, on its own STA thread, and drives it from a timer:
/// message boxes are answered and recorded, then the test's steps run one a tick, each only
/// when the program is idle in its own message loop.
/// </summary>
public class Run
{
	public static readonly string Dir = Path.GetDirectoryName(typeof(b4p).Assembly.Location);
	public List<string> Messages = new List<string>();
	public Queue<string> Answers = new Queue<string>();
	public b4p P;
	private Exception failure;

	public static void Clean()
	{
		foreach (string f in new[] { "toc.dat", "notes.dat", "sync.dat", "sync.dats", "sn.dat", "sn.dats" })
			File.Delete(Path.Combine(Dir, f));
		foreach (string f in Directory.GetFiles(Dir, "*.exp"))
			File.Delete(f);
	}

	/// <summary>Starts the program, runs the steps, closes the main form and waits for the end.</summary>
	public Run Go(params Action[] steps)
	{
		Queue<Action> todo = new Queue<Action>(steps);
		Thread t = new Thread(() =>
		{
			// Mono does not re-enter a timer that is busy, so one timer answers the message
			// boxes and another runs the steps, which may open boxes of their own.
			System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer(), stepper = new System.Windows.Forms.Timer();
			answerer.Interval = stepper.Interval = 100;
			answerer.Tick += delegate { AnswerMessageBox(); };
			stepper.Tick += delegate
			{
				if (P == null && !FindProgram() || InsideProgram())
					return;
				if (failure == null && todo.Count > 0)
				{
					try { todo.Dequeue()(); }
					catch (Exception e) { failure = e; }
				}
				else if (P.mainForm != null && !P.mainForm.IsDisposed)
				{
					stepper.Stop();
					P.mainForm.Close();
				}
			};
			answerer.Start();
			stepper.Start();
			new b4p(new string[0]);
			answerer.Dispose();
			stepper.Dispose();
		});
		t.SetApartmentState(ApartmentState.STA);
		t.IsBackground = true;
		t.Start();
		Assert.True(t.Join(TimeSpan.FromSeconds(120)), "the program did not end; messages: " + string.Join(" | ", Messages));
		if (failure != null)
			throw new Exception("step failed; messages: " + string.Join(" | ", Messages), failure);
		Assert.DoesNotContain(Messages, m => m.StartsWith("An error occurred") || m.StartsWith("Error loading"));
		return this;
	}

	private bool FindProgram()
	{
		foreach (Form f in Application.OpenForms)
			if (f is CEnhancedForm)
				P = ((CEnhancedForm)f).b4pObject;
		return P != null;
	}

	/// <summary>True while program code is running below this tick, e.g. inside a message box it opened.</summary>
	private static bool InsideProgram()
	{
		foreach (StackFrame f in new StackTrace().GetFrames())
		{
			MethodBase m = f.GetMethod();
			if (m != null && m.DeclaringType == typeof(b4p) && !m.IsConstructor)
				return true;
		}
		return false;
	}

	private void AnswerMessageBox()
	{
		foreach (Form f in Application.OpenForms)
		{
			if (!f.GetType().FullName.EndsWith("MessageBoxForm") || !f.Visible)
				continue;
			Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
			Button[] buttons = (Button[])f.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
			string want = Answers.Count > 0 ? Answers.Dequeue() : null;
			foreach (Button b in buttons)
				if (b != null && (b.Text.Replace("&", "") == want || want == null && (b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes")))
				{
					b.PerformClick();
					return;
				}
			return;
		}
	}

	public T Get<T>(string name)
	{
		return (T)P.htControls[name];
	}

	public string Var(string name)
	{
		return (string)typeof(b4p).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(P);
	}

	public void Click(string name)
	{
		object o = P.htControls[name];
		if (o is MenuItem)
			((MenuItem)o).PerformClick();
		else
			((Button)o).PerformClick();
	}

	/// <summary>Types into a text box as a user's keys would: the key press, then the character unless handled.</summary>
	public void Type(string name, string text)
	{
		TextBox box = Get<TextBox>(name);
		box.Focus();
		foreach (char c in text)
		{
			KeyPressEventArgs e = new KeyPressEventArgs(c);
			Raise(box, "OnKeyPress", e);
			int at = box.SelectionStart;
			if (e.Handled || c == '\r' || c == '\b' && at == 0)
				continue;
			box.Text = c == '\b' ? box.Text.Remove(at - 1, 1) : box.Text.Insert(at, c.ToString());
			box.SelectionStart = c == '\b' ? at - 1 : at + 1;
		}
	}

	/// <summary>Edits a text box as a user does: it takes the focus, gets the text, then loses the focus.</summary>
	public void Edit(string name, string text)
	{
		TextBox box = Get<TextBox>(name);
		Raise(box, "OnGotFocus", EventArgs.Empty);
		box.Text = text;
		Raise(box, "OnLostFocus", EventArgs.Empty);
	}

	public void Key(Keys key)
	{
		Raise(Get<Form>("_main"), "OnKeyDown", new KeyEventArgs(key));
	}

	/// <summary>A press at the centre of the calendar cell in column col (1 Monday) and row row, scale 2.</summary>
	public void Press(string evt, int col, int row, MouseButtons button = MouseButtons.Left)
	{
		Raise(Get<Form>("_main"), evt, new MouseEventArgs(button, 1, (14 + (col - 1) * 30 + 15) * 2, (23 + (row - 1) * 30 + 15) * 2, 0));
	}

	/// <summary>Chooses an item of the calendar's context menu, as a right click then a choice.</summary>
	public void Menu(string text)
	{
		foreach (MenuItem item in Get<FormLib.ContextMenu>("_contmenu").Value.MenuItems)
			if (item.Text == text)
			{
				item.PerformClick();
				return;
			}
		throw new Exception("no menu item " + text);
	}

	/// <summary>The colour at the centre of the day cell, read from the calendar's fore layer.</summary>
	public int Pixel(int col, int row, int dx = 15)
	{
		return Get<CEnhancedForm>("_main").foreBitmap.GetPixel((14 + (col - 1) * 30 + dx) * 2, (23 + (row - 1) * 30 + 10) * 2).ToArgb();
	}

	/// <summary>True when the layer has black text in the row band starting at base unit y, right of base unit x.</summary>
	public static bool Ink(System.Drawing.Bitmap layer, int x, int y)
	{
		for (int py = y * 2; py < y * 2 + 24; py++)
			for (int px = x * 2; px < x * 2 + 120; px++)
				if (layer.GetPixel(px, py).ToArgb() == -16777216)
					return true;
		return false;
	}

	/// <summary>The column and row of a day of the shown month, Monday first.</summary>
	public static int[] Cell(DateTime d)
	{
		int first = ((int)new DateTime(d.Year, d.Month, 1).DayOfWeek + 6) % 7;
		return new[] { (first + d.Day - 1) % 7 + 1, (first + d.Day - 1) / 7 + 1 };
	}

	private static void Raise(object o, string method, EventArgs e)
	{
		o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(o, new object[] { e });
	}

	/// <summary>Steps that create a user with a password and an answer, then log in.</summary>
	public Action[] NewUserAndLogin(string name, string pass)
	{
		return new Action[]
		{
			() => Click("_btnnew"),
			() => { Type("_ednewuser", name); Type("_ednewpass", pass); Type("_ednewpassrep", pass); Type("_edanimal", "книги"); Click("_btnnewok"); },
			() => { Type("_edpass", pass); Click("_btnok"); },
		};
	}
}
