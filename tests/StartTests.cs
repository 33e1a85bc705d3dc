/*
 * Drives the program through the Run helper. A clean first start must show the main form with its
 * menu and login controls, show one trial-days message and create three data files, and a second
 * start over those files shows the same message. The exit test queues dialog answers so that Exit
 * is refused once and then accepted.
 */
using System.IO;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunShowsTheLoginScreenAndWritesTheDataFiles()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(() =>
		{
			CEnhancedForm main = r.Get<CEnhancedForm>("_main");
			Assert.True(main.Visible);
			Assert.False(main.ForeLayer);
			Assert.Equal(new[] { "Инфо", "Легенда", "Отчет", "Выход" }, new[] { main.Menu.MenuItems[0].Text, main.Menu.MenuItems[1].Text, main.Menu.MenuItems[2].Text, main.Menu.MenuItems[3].Text });
			Assert.True(r.Get<Control>("_cbname").Visible && r.Get<Control>("_edpass").Visible && r.Get<Control>("_btnnew").Visible);
			Assert.Equal("false", r.Var("cPPC"));
			Assert.Equal("2", r.Var("var_whi"));
		});
		Assert.Equal(new[] { "Осталось дней для пробы: 30" }, r.Messages);
		foreach (string f in new[] { "toc.dat", "sync.dat", "sn.dat" })
			Assert.True(File.Exists(Path.Combine(Run.Dir, f)), f);
		// No Clean here, so this start reuses the data files written by the first run.
		Run again = new Run().Go();
		Assert.Equal(new[] { "Осталось дней для пробы: 30" }, again.Messages);
	}

	[Fact]
	public void ExitAsksFirstAndEndsTheProgram()
	{
		Run.Clean();
		Run r = new Run();
		// Answers are used in order: OK closes the trial message and No refuses the first exit
		// prompt.
		r.Answers.Enqueue("OK");
		r.Answers.Enqueue("No");
		r.Go(() => r.Click("_mnexit"), () => Assert.True(r.Get<Form>("_main").Visible), () => { r.Answers.Enqueue("Yes"); r.Click("_mnexit"); }, () => Assert.Fail("still running"));
		Assert.Equal("Выйти из программы?", r.Messages[1]);
		// Three messages: the trial notice and the two exit prompts.
		Assert.Equal(3, r.Messages.Count);
	}
}
