/*
 * Checks the report forms built from marked cycles (day info, statistics, the cycle list and the
 * birth date estimate), plus the help form and the menus that stay off before login. Marked builds
 * the shared data: three starts on 1 and 29 March and 28 April 2024, and a conception on 30 April,
 * with April shown before the last two marks. Drawn reports are checked only for black ink in
 * bands of their fore layer through Run.Ink, and computed values are read from the program's
 * fields.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using Xunit;

public class ReportTests
{
	/// <summary>Logs in and marks cycle starts on 1 and 29 March and 28 April 2024, and a conception on 30 April.</summary>
	static Action[] Marked(Run r)
	{
		Action[] login = r.NewUserAndLogin("Анна", "12");
		// Sends only a right press and the menu choice, with no release.
		Action<DateTime, string> mark = (d, item) =>
		{
			int[] c = Run.Cell(d);
			r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
			r.Menu(item);
		};
		return login.Concat(new Action[]
		{
			() => { r.Get<ComboBox>("_cbyear").SelectedIndex = 24; r.Get<ComboBox>("_cbmonth").SelectedIndex = 2; },
			() => mark(new DateTime(2024, 3, 1), "Добавить цикл..."),
			() => mark(new DateTime(2024, 3, 29), "Добавить цикл..."),
			() => r.Click("_ibtnright"),
			() => mark(new DateTime(2024, 4, 28), "Добавить цикл..."),
			() => mark(new DateTime(2024, 4, 30), "Добавить зачатие..."),
		}).ToArray();
	}

	[Fact]
	public void DayInfoShowsTheSevenRowsAndTodayKeepsTheChosenDay()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(Marked(r).Concat(new Action[]
		{
			() => r.Click("_mninfo"),
			() =>
			{
				CEnhancedForm info = r.Get<CEnhancedForm>("_fminfo");
				Assert.True(info.Visible);
				foreach (int y in new[] { 5, 30, 55, 80, 105, 130, 155 })
					Assert.True(Run.Ink(info.foreBitmap, 5, y) && (y > 105 || Run.Ink(info.foreBitmap, 105, y)), "row " + y);
				string chosen = r.Var("var_curt");
				r.Click("_btntodinf");
				// The info form's today button leaves the cursor date alone.
				Assert.Equal(chosen, r.Var("var_curt"));
			},
		}).ToArray());
	}

	[Fact]
	public void StatisticsCountTheCycles()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(Marked(r).Concat(new Action[]
		{
			() => r.Click("_mnstat"),
			() =>
			{
				Assert.True(r.Get<Form>("_stat").Visible);
				// Two complete cycles, 28 and 30 days long, give the minimum, the maximum and an
				// average of 29; the open cycle from 28 April is not counted.
				Assert.Equal(new[] { "2", "28", "30", "29", "80" }, new[] { r.Var("var_numc"), r.Var("var_minc"), r.Var("var_maxc"), r.Var("var_avec"), r.Var("var_nadp") });
				foreach (int y in new[] { 5, 30, 55, 80, 105 })
					Assert.True(Run.Ink(r.Get<CEnhancedForm>("_stat").foreBitmap, 175, y), "row " + y);
			},
		}).ToArray());
	}

	[Fact]
	public void TheListOfCyclesHasARowPerStart()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(Marked(r).Concat(new Action[]
		{
			() => r.Click("_mnlist"),
			() => { r.Get<Form>("_list").Close(); r.Click("_mnlist"); },
			() =>
			{
				DataTable t = r.Get<CEnhancedTable>("_tbllist").dataTable;
				Assert.Equal(new[] { "Начало", "Длина", "Овуляция" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				// Ovulation is 14 days before the next start; the last start has no next one, so
				// its length and ovulation cells are empty.
				Assert.Equal(new[] { "01.03.2024|28|15.03.2024", "29.03.2024|30|14.04.2024", "28.04.2024||" }, t.Rows.Cast<DataRow>().Select(row => string.Join("|", row.ItemArray)));
				Assert.True(r.Get<Form>("_list").Visible);
			},
		}).ToArray());
	}

	[Fact]
	public void BirthdayUsesTheLastConception()
	{
		Run.Clean();
		Run r = new Run();
		Action[] login = r.NewUserAndLogin("Анна", "12");
		// Marked(r).Skip(3) drops its three login steps, so the marks come after the first
		// birthday check.
		r.Go(login.Concat(new Action[]
		{
			() => r.Click("_mnzader"),
			() =>
			{
				Assert.True(r.Get<Form>("_zader").Visible);
				// With no marks yet, the estimate is today.
				Assert.Equal(DateTime.Today, new DateTime(long.Parse(r.Var("var_gort"))).Date);
			},
		}).Concat(Marked(r).Skip(3)).Concat(new Action[]
		{
			() => r.Click("_mnzader"),
			() =>
			{
				Assert.True(Run.Ink(r.Get<CEnhancedForm>("_zader").foreBitmap, 165, 30));
				// Ovulation 14 days before the next start (28 April + 29), the due date 266 days after it.
				Assert.Equal(new DateTime(2024, 4, 28).AddDays(29 - 14 + 266), new DateTime(long.Parse(r.Var("var_gort"))));
				r.Click("_btnadvanced");
				Assert.True(r.Get<Form>("_goros").Visible);
				// The advanced button opens the horoscope form on the estimated date.
				Assert.Equal(new DateTime(2024, 4, 28).AddDays(29 - 14 + 266), r.Get<DateTimePicker>("_clndate").Value);
			},
		}).ToArray());
	}

	[Fact]
	public void HelpCannotBeTypedIntoAndReportsNeedALogin()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(() =>
		{
			foreach (string m in new[] { "_mnexport", "_mnimport", "_mnnotes", "_mngors", "_mnleg", "_mncalc" })
				Assert.False(r.Get<MenuItem>(m).Enabled, m);
			r.Click("_mnhelp");
			Assert.True(r.Get<Form>("_help").Visible);
			string text = r.Get<TextBox>("_tbhelp").Text;
			Assert.StartsWith("   Программа предназначена", text);
			r.Type("_tbhelp", "abc");
			// Typing leaves the help text unchanged.
			Assert.Equal(text, r.Get<TextBox>("_tbhelp").Text);
		});
	}
}
