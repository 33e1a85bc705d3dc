/*
 * Drives the program through its account screens: making, logging in to, deleting and registering
 * users, recovering a password, an expired trial and the About screen. Each test calls Run.Clean,
 * starts a Run and passes Go its steps in order. Controls are reached by name with Get, variables
 * with Var, and message-box texts gather in Messages. A fresh start's first message is the trial
 * notice, so several tests skip it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using Xunit;

public class AccountTests
{
	[Fact]
	public void CreateUserChecksTheFieldsAndKeepsTheRecord()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(
			() => r.Click("_btnnew"),
			() =>
			{
				Assert.True(r.Get<Form>("_newuser").Visible);
				Assert.Equal("Создание пользователя", r.Get<Form>("_newuser").Text);
				// The checks come in the order _btnnewok_click makes them: the empty name, then
				// the unequal passwords "12" and "13", then, with both set to "12", the empty
				// answer.
				r.Click("_btnnewok");
				r.Type("_ednewuser", "Анна"); r.Type("_ednewpass", "12"); r.Type("_ednewpassrep", "13");
				r.Click("_btnnewok");
				r.Get<TextBox>("_ednewpassrep").Text = "12";
				r.Click("_btnnewok");
				r.Type("_edanimal", "книги");
				// Enter in the repeat box submits the form; the next step finds the form hidden
				// and the new user selected.
				r.Type("_ednewpassrep", "\r");
			},
			() =>
			{
				Assert.False(r.Get<Form>("_newuser").Visible);
				ComboBox names = r.Get<ComboBox>("_cbname");
				Assert.Equal("Анна", names.SelectedItem);
				// Once a user is listed, OK, delete and the question button are enabled.
				Assert.True(r.Get<Control>("_btnok").Enabled && r.Get<Control>("_btndel").Enabled && r.Get<Control>("_btnq").Enabled);
				r.Click("_btnnew");
				r.Type("_ednewuser", "Анна"); r.Type("_edanimal", "x");
				// The duplicate name is refused before the passwords are looked at.
				r.Click("_btnnewok");
				r.Click("_btnnewcancel");
				Assert.False(r.Get<Form>("_newuser").Visible);
			});
		Assert.Equal(new[] { "Осталось дней для пробы: 30", "Введите имя пользователя!", "Пароли не совпадают!", "Введите ответ на вопрос!", "Пользователь Анна уже существует!" }, r.Messages);
		Run again = new Run();
		// A second Run reads back the account that the first one saved.
		again.Go(() => Assert.Equal(new object[] { "Анна" }, again.Get<ComboBox>("_cbname").Items.Cast<object>()));
	}

	[Fact]
	public void LoginRefusesAWrongPasswordAndShowsTheCalendar()
	{
		Run.Clean();
		Run r = new Run();
		Action[] steps = r.NewUserAndLogin("Анна", "ab");
		// The third step becomes a wrong try followed by the right password.
		steps[2] = () =>
		{
			r.Type("_edpass", "13");
			// The box shows one asterisk per typed character.
			Assert.Equal("**", r.Get<TextBox>("_edpass").Text);
			r.Click("_btnok");
			Assert.Equal("", r.Get<TextBox>("_edpass").Text);
			Assert.Equal("", r.Var("var_password"));
			// Backspace removes the x, and Enter submits "ab".
			r.Type("_edpass", "abx\b\r");
		};
		r.Go(steps[0], steps[1], steps[2], () =>
		{
			// The right password adds no message, so the last one is still the refusal.
			Assert.Equal("Неверный пароль!", r.Messages.Last());
			Assert.Equal("Анна", r.Var("var_suser"));
			foreach (string c in new[] { "_cbname", "_edpass", "_btnok", "_btncancel", "_btnnew", "_btndel", "_btnq" })
				Assert.False(r.Get<Control>(c).Visible, c);
			foreach (string c in new[] { "_ibtnleft", "_ibtnright", "_cbmonth", "_cbyear", "_btntoday", "_pninfo1" })
				Assert.True(r.Get<Control>(c).Visible, c);
			foreach (string m in new[] { "_mnexport", "_mnimport", "_mnnotes", "_mngors", "_mnleg", "_mncalc" })
				Assert.True(r.Get<MenuItem>(m).Enabled, m);
			Assert.True(r.Get<CEnhancedForm>("_main").ForeLayer);
			// SelectedIndex is 0-based, so the current month shows as Month - 1.
			Assert.Equal(DateTime.Now.Month - 1, r.Get<ComboBox>("_cbmonth").SelectedIndex);
			Assert.Equal(DateTime.Now.Year.ToString(), r.Get<ComboBox>("_cbyear").SelectedItem);
			Assert.StartsWith(DateTime.Now.Day + " ", r.Get<Label>("_lbinfo").Text);
		});
	}

	[Fact]
	public void DeleteUserNeedsThePasswordAndDisablesLoginWhenNoneIsLeft()
	{
		Run.Clean();
		Run r = new Run();
		Action[] user = r.NewUserAndLogin("Анна", "12");
		r.Go(user[0], user[1], () =>
		{
			r.Type("_edpass", "1");
			r.Click("_btndel");
			r.Type("_edpass", "12");
			// The wrong password "1" is refused; with "12", the confirmation text and the removal
			// notice follow.
			r.Click("_btndel");
			Assert.Empty(r.Get<ComboBox>("_cbname").Items);
			Assert.False(r.Get<Control>("_btnok").Enabled || r.Get<Control>("_btndel").Enabled || r.Get<Control>("_btnq").Enabled);
			Assert.DoesNotContain("[User]Анна", r.Var("var_sdat"));
		});
		Assert.Equal(new[] { "Неверный пароль!", "Удалить пользователя Анна и его данные?", "Пользователь Анна удален!" }, r.Messages.Skip(1));
	}

	[Fact]
	public void RecoverPasswordAsksTheQuestion()
	{
		Run.Clean();
		Run r = new Run();
		Action[] user = r.NewUserAndLogin("Анна", "12");
		r.Go(user[0], user[1], () => r.Click("_btnq"), () =>
		{
			Assert.True(r.Get<Form>("_getpass").Visible);
			r.Click("_btnanswer");
			r.Type("_edanswer1", "кино");
			r.Click("_btnanswer");
			r.Get<TextBox>("_edanswer1").Text = "";
			// The upper-case answer is accepted, and the recovered password "12" arrives as a
			// message.
			r.Type("_edanswer1", "КНИГИ\r");
			Assert.False(r.Get<Form>("_getpass").Visible);
		});
		Assert.Equal(new[] { "Введите ответ на вопрос!", "Неверный ответ!", "12" }, r.Messages.Skip(1));
	}

	[Fact]
	public void AnExpiredTrialDeletesTheSyncFilesAndRefusesLogin()
	{
		Run.Clean();
		// An unregistered record dated 31 days back, stored the way the program stores its
		// accounts, so the 30-day trial has run out.
		string dat = "[Date]" + DateTime.Now.AddDays(-31).ToString("yyyyMMdd") + "[Reg][User]Анна[Pass]12[Prefs]~1x1~[Data]";
		byte[] bytes = new Bitwise.Bitwise().StringToBytes(dat, 0, dat.Length);
		File.WriteAllBytes(Path.Combine(Run.Dir, "toc.dat"), new Common.Crypto().Encrypt("primaryid", bytes));
		foreach (string f in new[] { "a.exp", "sync.dat", "sn.dat" })
			File.WriteAllText(Path.Combine(Run.Dir, f), "x");
		Run r = new Run();
		r.Go(() =>
		{
			Assert.False(r.Get<Control>("_btnok").Enabled);
			// Enter in the password box is refused too, so no user is logged in.
			r.Type("_edpass", "12\r");
			Assert.Equal("", r.Var("var_suser"));
		});
		Assert.Equal(new[] { "Пробный период закончился!" }, r.Messages);
		// After the run the three files are gone.
		foreach (string f in new[] { "a.exp", "sync.dat", "sn.dat" })
			Assert.False(File.Exists(Path.Combine(Run.Dir, f)), f);
	}

	[Fact]
	public void RegisterChecksTheFieldsAndRefusesAWrongKey()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(() => r.Click("_mnreg"), () =>
		{
			Assert.True(r.Get<Form>("_register").Visible);
			// An empty name, then an empty key, then the wrong key "123"; cancelling leaves
			// var_sreg empty.
			r.Click("_btnokreg");
			r.Type("_edregname", "Анна");
			r.Click("_btnokreg");
			r.Type("_edregkey", "123");
			r.Click("_btnokreg");
			r.Click("_btncancreg");
			Assert.False(r.Get<Form>("_register").Visible);
			Assert.Equal("", r.Var("var_sreg"));
		});
		Assert.Equal(new[] { "Введите имя пользователя!", "Введите регистрационный ключ!", "Неверное имя пользователя или регистрационный ключ!" }, r.Messages.Skip(1));
	}

	[Fact]
	public void AboutShowsTheTrialAndCancelEndsTheProgram()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(() => r.Click("_mnabout"), () =>
		{
			Assert.True(r.Get<Form>("_about").Visible);
			// Ink is expected at x 30 on each of these rows of the About screen's back layer.
			foreach (int y in new[] { 15, 35, 125, 145 })
				Assert.True(Run.Ink(r.Get<CEnhancedForm>("_about").backBitmap, 30, y), "row " + y);
			// Close() on a form other than the main one is cancelled by OnFormClosing and only
			// hides it.
			r.Get<CEnhancedForm>("_about").Close();
			Assert.False(r.Get<Form>("_about").Visible);
			// Cancel on the login screen ends the program, so the last step must never run.
			r.Click("_btncancel");
		}, () => Assert.Fail("still running"));
	}
}
