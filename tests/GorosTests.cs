/*
 * Opens the horoscope form after login and checks three things: each of the six types shows its
 * own heading for the chosen date, the text follows a later date change, and typing into the box
 * changes nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class GorosTests
{
	[Fact]
	public void EachTypeShowsItsSectionOfGorosDatForTheChosenDate()
	{
		Run.Clean();
		Run r = new Run();
		Action[] login = r.NewUserAndLogin("Анна", "12");
		r.Go(login.Concat(new Action[]
		{
			() => r.Click("_mngors"),
			() =>
			{
				Assert.True(r.Get<Form>("_goros").Visible);
				ComboBox types = r.Get<ComboBox>("_cbgoros");
				Assert.Equal(new object[] { "Зодиакальный", "Стихийный", "Японский", "Друидов", "Профессиональный", "Гастрономический" }, types.Items.Cast<object>());
				r.Get<DateTimePicker>("_clndate").Value = new DateTime(2024, 1, 15);
				string[] shown = new string[6];
				for (int i = 0; i < 6; i++)
				{
					types.SelectedIndex = i;
					shown[i] = r.Get<TextBox>("_tbgoros").Text;
				}
				// 15 January falls in Capricorn for the zodiac, druid, profession and food types;
				// the element and Japanese year texts are only checked for their form.
				Assert.Equal(new[] { "КОЗЕРОГ", "ГОРОСКОП ДРУИДОВ", "ПРОФЕССИИ КОЗЕРОГА", "ПИЩА КОЗЕРОГА" }, new[] { shown[0], shown[3], shown[4], shown[5] }.Select(s => s.Trim()));
				Assert.Contains(shown[1].Trim(), new[] { "ЗЕМЛЯ", "ВОЗДУХ", "ВОДА", "ОГОНЬ" });
				Assert.StartsWith("ГОД ", shown[2]);
				r.Get<DateTimePicker>("_clndate").Value = new DateTime(2024, 7, 30);
				// Changing the date refreshes the still-selected food type to Leo.
				Assert.Equal("ПИЩА ЛЬВА", r.Get<TextBox>("_tbgoros").Text.Trim());
				r.Type("_tbgoros", "x");
				Assert.Equal("ПИЩА ЛЬВА", r.Get<TextBox>("_tbgoros").Text.Trim());
			},
		}).ToArray());
	}
}
