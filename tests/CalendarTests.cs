/*
 * Drives the program's month calendar through the Run harness and checks what it draws and stores.
 * Each test deletes the data files, logs a new user in, then runs steps that set the year and
 * month lists, press day cells, use keys and the context menu. Results are read back as ARGB
 * pixels of the main form's fore layer, as the var_curt and var_sdat fields, as the recorded
 * message-box texts, and once as the decrypted toc.dat. Cells are found with Run.Cell, so every
 * date passed to a helper must lie in the month being shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using Xunit;

public class CalendarTests
{
	/// <summary>
	/// ARGB values as Color.ToArgb returns them, compared against pixels read from the fore layer.
	/// </summary>
	const int Red = -65536, Blue = -16776961, Orange = -23040, Magenta = -65281, Cyan = -16711681, Green = -16711936, Yellow = -256;

	static DateTime Curt(Run r)
	{
		// var_curt holds the cursor date as DateTime ticks in a string.
		return new DateTime(long.Parse(r.Var("var_curt")));
	}

	/// <summary>Logs in, then shows March 2024 through the year and month lists.</summary>
	static Action[] March2024(Run r)
	{
		Action[] login = r.NewUserAndLogin("Анна", "12");
		// Year index 24 is 2024 and month index 2 is March: in the arrows test, year index 0 gives
		// 2000, year index 50 gives 2050 and month index 1 gives February.
		return login.Concat(new Action[] { () => { r.Get<ComboBox>("_cbyear").SelectedIndex = 24; r.Get<ComboBox>("_cbmonth").SelectedIndex = 2; } }).ToArray();
	}

	/// <summary>Right-clicks the cell of that day of the shown month and chooses the menu item.</summary>
	static void Mark(Run r, int day, string item, int month = 3)
	{
		// Run.Cell places the day within its own month, so month must be the one on screen or the
		// press lands on the wrong cell.
		int[] c = Run.Cell(new DateTime(2024, month, day));
		r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
		r.Press("OnMouseUp", c[0], c[1], MouseButtons.Right);
		r.Menu(item);
	}

	static int At(Run r, int day, int dx = 25)
	{
		int[] c = Run.Cell(new DateTime(2024, 3, day));
		// Samples 25 base units into the cell rather than Run.Pixel's default of 15; the
		// conception check passes 9 instead.
		return r.Pixel(c[0], c[1], dx);
	}

	[Fact]
	public void TheMonthIsDrawnWithTodayAndTheCursor()
	{
		Run.Clean();
		Run r = new Run();
		Action[] login = r.NewUserAndLogin("Анна", "12");
		r.Go(login[0], login[1], login[2], () =>
		{
			CEnhancedForm main = r.Get<CEnhancedForm>("_main");
			// (28, 46) is the grid origin (14, 23) at scale 2, the top-left corner of the first
			// cell.
			Assert.Equal(Red, main.foreBitmap.GetPixel(28, 46).ToArgb());
			int[] today = Run.Cell(DateTime.Now);
			Assert.Equal(Orange, r.Pixel(today[0], today[1], 25));
			Assert.Equal(DateTime.Today, Curt(r));
			// One pixel inside the top-left corner of today's cell, found with the same 14 + (col
			// - 1) * 30 layout, must not be red.
			Assert.NotEqual(Red, main.foreBitmap.GetPixel((14 + (today[0] - 1) * 30) * 2 + 1, (23 + (today[1] - 1) * 30) * 2 + 1).ToArgb());
		});
	}

	[Fact]
	public void MarkingCycleStartsAndConceptionsShowsThemAndThePredictions()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(March2024(r).Concat(new Action[]
		{
			() => Mark(r, 1, "Добавить цикл..."),
			() =>
			{
				// With one start on 1 March, the test expects magenta on the 29th, 28 days later,
				// and cyan on the 15th, 14 days before that.
				Assert.Equal(Red, At(r, 1));
				Assert.Equal(Magenta, At(r, 29));
				Assert.Equal(Cyan, At(r, 15));
				Assert.Equal(Green, At(r, 12));
				Assert.Equal(Yellow, At(r, 9));
				Mark(r, 5, "Добавить зачатие...");
			},
			() =>
			{
				// The conception is read at offset 9, and the stored data gains z20240305 right
				// after the c20240301 start.
				Assert.Equal(Blue, At(r, 5, 9));
				Assert.Contains("[Data]c20240301z20240305", r.Var("var_sdat"));
				Mark(r, 10, "Добавить цикл...");
			},
			() =>
			{
				Assert.Equal(Red, At(r, 10));
				// A second start on the 10th removes the magenta from the 29th; deleting it below
				// brings the magenta back.
				Assert.NotEqual(Magenta, At(r, 29));
				Mark(r, 10, "Удалить цикл...");
				Mark(r, 5, "Удалить зачатие...");
			},
			() =>
			{
				Assert.NotEqual(Red, At(r, 10));
				Assert.NotEqual(Blue, At(r, 5, 9));
				Assert.Equal(Magenta, At(r, 29));
				r.Click("_ibtnright");
				// Each right arrow moves one month, so the month passed to Mark follows the
				// screen: April, then May.
				Mark(r, 1, "Добавить цикл...", 4);
				r.Click("_ibtnright");
				Mark(r, 1, "Добавить цикл...", 5);
			},
			() =>
			{
				for (int i = 0; i < 4; i++)
					r.Click("_ibtnleft");
				// Four left arrows go from May back to January.
				Mark(r, 31, "Добавить цикл...", 1);
			},
			() =>
			{
				// February holds no start, so March is read from 31 January on.
				r.Click("_ibtnright");
				r.Click("_ibtnright");
				// Cyan on the 18th is 14 days before the 1 April start.
				Assert.Equal(Cyan, At(r, 18));
				Assert.Equal(Green, At(r, 13));
			},
		}).ToArray());
		// The second recorded box is the confirmation for the first start.
		Assert.Equal("Добавить цикл 1 марта 2024 г.?", r.Messages[1]);
		byte[] toc = File.ReadAllBytes(Path.Combine(Run.Dir, "toc.dat"));
		// toc.dat is stored encrypted; decrypting it with the program's key string gives its text.
		byte[] plain = new Common.Crypto().Decrypt("primaryid", toc);
		// Starts are kept in the order they were added, not by date, so 31 January comes last.
		Assert.EndsWith("[Data]c20240301c20240401c20240501c20240131", new Bitwise.Bitwise().BytesToString(plain, 0, plain.Length));
	}

	[Fact]
	public void TheArrowsListsAndTodayMoveTheMonth()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(March2024(r).Concat(new Action[]
		{
			() =>
			{
				Assert.Equal(new DateTime(2024, 3, 1), new DateTime(Curt(r).Year, Curt(r).Month, 1));
				r.Click("_ibtnleft");
				Assert.Equal(2, Curt(r).Month);
				Assert.Equal(1, r.Get<ComboBox>("_cbmonth").SelectedIndex);
				r.Click("_ibtnright");
				r.Click("_ibtnright");
				Assert.Equal(3, r.Get<ComboBox>("_cbmonth").SelectedIndex);
				r.Get<ComboBox>("_cbyear").SelectedIndex = 0;
				r.Get<ComboBox>("_cbmonth").SelectedIndex = 0;
				r.Click("_ibtnleft");
				Assert.Equal(new DateTime(2000, 1, 1), new DateTime(Curt(r).Year, Curt(r).Month, 1));
				r.Get<ComboBox>("_cbyear").SelectedIndex = 50;
				r.Get<ComboBox>("_cbmonth").SelectedIndex = 11;
				r.Click("_ibtnright");
				Assert.Equal(new DateTime(2050, 12, 1), new DateTime(Curt(r).Year, Curt(r).Month, 1));
				r.Click("_btntoday");
				Assert.Equal(DateTime.Today, Curt(r));
				Assert.Equal(DateTime.Now.Month - 1, r.Get<ComboBox>("_cbmonth").SelectedIndex);
			},
		}).ToArray());
	}

	[Fact]
	public void KeysMoveTheCursorAndEnterMarksACycle()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(March2024(r).Concat(new Action[]
		{
			() =>
			{
				int[] c = Run.Cell(new DateTime(2024, 3, 30));
				r.Press("OnMouseDown", c[0], c[1]);
				r.Press("OnMouseUp", c[0], c[1]);
				// March 2024 begins on a Friday, so the 30th is column 6, row 5.
				Assert.Equal(new DateTime(2024, 3, 30), Curt(r));
				r.Key(Keys.Left);
				r.Key(Keys.Up);
				// Left then up: the 29th, then one week back to the 22nd.
				Assert.Equal(new DateTime(2024, 3, 22), Curt(r));
				r.Key(Keys.Down);
				r.Key(Keys.Right);
				r.Key(Keys.Right);
				Assert.Equal(new DateTime(2024, 3, 31), Curt(r));
				r.Key(Keys.Down);
				// Down from the 31st crosses into April and switches the month list to index 3.
				Assert.Equal(new DateTime(2024, 4, 7), Curt(r));
				Assert.Equal(3, r.Get<ComboBox>("_cbmonth").SelectedIndex);
				r.Key(Keys.Enter);
				// Enter toggles a start on the cursor day; the second press removes it after its
				// own confirmation.
				Assert.Contains("c20240407", r.Var("var_sdat"));
				r.Key(Keys.Enter);
				Assert.DoesNotContain("c20240407", r.Var("var_sdat"));
			},
		}).ToArray());
		// The box recorded before these steps is skipped.
		Assert.Equal(new[] { "Добавить цикл 7 апреля 2024 г.?", "Удалить цикл 7 апреля 2024 г.?" }, r.Messages.Skip(1));
	}

	[Fact]
	public void PressingAndMovingShowsTheDayPanel()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(March2024(r).Concat(new Action[]
		{
			() =>
			{
				int[] a = Run.Cell(new DateTime(2024, 3, 4)), b = Run.Cell(new DateTime(2024, 3, 12));
				r.Press("OnMouseDown", a[0], a[1], MouseButtons.Right);
				r.Press("OnMouseMove", b[0], b[1], MouseButtons.None);
				// A right-button press selects the 4th, and moving with no button held does not
				// move the cursor.
				Assert.Equal(new DateTime(2024, 3, 4), Curt(r));
				r.Press("OnMouseDown", a[0], a[1]);
				r.Press("OnMouseMove", b[0], b[1]);
				// A left press dragged to the 12th shows the info panel for the day under the
				// pointer; releasing the button hides it.
				Assert.True(r.Get<Control>("_pninfo1").Visible);
				Assert.StartsWith("12 марта 2024 г.", r.Get<Label>("_lbinfo").Text);
				Assert.StartsWith("Дата:", r.Get<Label>("_lbinfocap").Text);
				r.Press("OnMouseUp", b[0], b[1]);
				Assert.False(r.Get<Control>("_pninfo1").Visible);
			},
		}).ToArray());
	}

	[Fact]
	public void TheLegendShowsItsSwatches()
	{
		Run.Clean();
		Run r = new Run();
		Action[] login = r.NewUserAndLogin("Анна", "12");
		r.Go(login[0], login[1], login[2], () => r.Click("_mnleg"), () =>
		{
			CEnhancedForm legend = r.Get<CEnhancedForm>("_legend");
			Assert.True(legend.Visible);
			// The swatch panel's fill is red.
			Assert.Equal(Red, r.Get<Panel>("_panel5").BackColor.ToArgb());
			// Looks for any black pixel in the band x 90 to 289, y 150 to 169 of the legend's fore
			// layer.
			Assert.True(Enumerable.Range(150, 20).Any(y => Enumerable.Range(90, 200).Any(x => legend.foreBitmap.GetPixel(x, y).ToArgb() == -16777216)));
		});
	}
}
