/*
 * Covers writing a user's marks and notes to a .exp file in Run.Dir, reading such a file back as
 * another user, deleting one, and merging sync files at start. AnnaWithData builds the shared
 * starting state through the calendar's context menu: a new user with one cycle start and one
 * note. Each test then checks the message boxes in the order they came up, the var_sdat and
 * var_snotes fields, and the files left in Run.Dir.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ExportTests
{
	/// <summary>
	/// The export dialog proposes today's date as dd-MM-yy followed by the user's name.
	/// </summary>
	static readonly string Name = DateTime.Now.ToString("dd-MM-yy") + "-Анна";

	/// <summary>Creates Анна with a cycle start on 1 March 2024 and a note on the 12th.</summary>
	static Action[] AnnaWithData(Run r)
	{
		return r.NewUserAndLogin("Анна", "12").Concat(new Action[]
		{
			() =>
			{
				r.Get<ComboBox>("_cbyear").SelectedIndex = 24;
				r.Get<ComboBox>("_cbmonth").SelectedIndex = 2;
				int[] c = Run.Cell(new DateTime(2024, 3, 1));
				r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
				r.Menu("Добавить цикл...");
				c = Run.Cell(new DateTime(2024, 3, 12));
				r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
				r.Menu("Заметка...");
				r.Type("_tbnote", "врач");
				// Saving the note stores it under the user with the key 20240312.
				r.Click("_btnoknote");
			},
		}).ToArray();
	}

	[Fact]
	public void ExportChecksTheNameAndWritesTheUsersMarksAndNotes()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(AnnaWithData(r).Concat(new Action[]
		{
			() => r.Click("_mnexport"),
			() =>
			{
				TextBox name = r.Get<TextBox>("_edexport");
				Assert.Equal(Name, name.Text);
				name.Text = "";
				// Three names are rejected in turn (empty, 101 characters, and a leading space),
				// each with its own box.
				r.Click("_btnexport");
				name.Text = new string('a', 101);
				r.Click("_btnexport");
				name.Text = " a";
				r.Click("_btnexport");
				name.Text = Name;
				// Enter in the name box exports without the button and closes the dialog.
				r.Type("_edexport", "\r");
				Assert.False(r.Get<Form>("_export").Visible);
				r.Click("_mnexport");
				// Exporting the same name again asks to overwrite; the harness answers Yes, so a
				// second success follows.
				r.Click("_btnexport");
				r.Click("_btncancexp");
				Assert.False(r.Get<Form>("_export").Visible);
			},
		}).ToArray());
		// Skips the two boxes recorded before the export steps.
		Assert.Equal(new[] { "Введите имя файла!", "Имя файла не должно быть более 100 символов!", "В начале или в конце имени не должны быть пробелы!", "Данные успешно экспортированы!", "Файл " + Name + ".exp уже существует!\r\nПерезаписать его?", "Данные успешно экспортированы!" }, r.Messages.Skip(2));
		// Marks are written as c plus yyyyMMdd ended by a carriage return, then each note as a
		// tagged record.
		Assert.Equal("c20240301\r[Date]20240312[Note]врач[End]", File.ReadAllText(Path.Combine(Run.Dir, Name + ".exp")));
	}

	[Fact]
	public void ImportingAnExportGivesAnotherUserTheSameMarksAndNotes()
	{
		Run.Clean();
		Run r = new Run();
		// There is no Clean between the runs, so the export file and Анна's data remain for the
		// second run.
		r.Go(AnnaWithData(r).Concat(new Action[] { () => r.Click("_mnexport"), () => r.Click("_btnexport") }).ToArray());
		Run other = new Run();
		Action[] vera = other.NewUserAndLogin("Вера", "7");
		other.Go(vera[0], vera[1], vera[2], () => other.Click("_mnimport"), () =>
		{
			ListBox files = other.Get<ListBox>("_listimport");
			Assert.Equal(new object[] { Name }, files.Items.Cast<object>());
			other.Click("_btnimport");
			Assert.False(other.Get<Form>("_import").Visible);
			// The import replaces Вера's marks with the file's while keeping her own record
			// header.
			Assert.EndsWith("[User]Вера[Pass]7[Prefs]~1книги1~[Data]c20240301", other.Var("var_sdat"));
			Assert.Contains("[User]Вера[Date]20240312[Note]врач[End]", other.Var("var_snotes"));
			// Notes are copied under Вера while Анна's copy stays.
			Assert.Contains("[User]Анна[Date]20240312[Note]врач[End]", other.Var("var_snotes"));
		});
		Assert.Equal(new[] { "Все текущие данные о циклах, зачатиях и заметки будут удалены!\r\nПродолжить?", "Данные успешно импортированы!" }, other.Messages.Skip(1));
	}

	[Fact]
	public void DeleteRemovesTheChosenExportFile()
	{
		Run.Clean();
		// A file written before start must appear in the import list as old, without its
		// extension.
		File.WriteAllText(Path.Combine(Run.Dir, "old.exp"), "c20240301\r");
		Run r = new Run();
		Action[] login = r.NewUserAndLogin("Анна", "12");
		r.Go(login[0], login[1], login[2], () => r.Click("_mnimport"), () =>
		{
			ListBox files = r.Get<ListBox>("_listimport");
			r.Click("_btndelete");
			Assert.Empty(files.Items);
			Assert.False(File.Exists(Path.Combine(Run.Dir, "old.exp")));
			// A second delete on the empty list brings up no further box, as only two messages are
			// expected.
			r.Click("_btndelete");
			r.Click("_btncancimp");
		});
		Assert.Equal(new[] { "Вы уверены, что хотите удалить файл old ?", "Файл old успешно удален!" }, r.Messages.Skip(1));
	}

	[Fact]
	public void SyncFilesAreWrittenOnSaveAndMergedAtStart()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(AnnaWithData(r));
		byte[] sync = File.ReadAllBytes(Path.Combine(Run.Dir, "sync.dat")), sn = File.ReadAllBytes(Path.Combine(Run.Dir, "sn.dat"));
		Run.Clean();
		Run vera = new Run();
		Action[] user = vera.NewUserAndLogin("Вера", "7");
		// Creates Вера without logging in.
		vera.Go(user[0], user[1]);
		// The saved copies go under the .dats names, which the next start merges.
		File.WriteAllBytes(Path.Combine(Run.Dir, "sync.dats"), sync);
		File.WriteAllBytes(Path.Combine(Run.Dir, "sn.dats"), sn);
		Run merged = new Run();
		merged.Go(() =>
		{
			// After the merge, only Анна is left in the user list and both .dats files are gone.
			Assert.Equal(new object[] { "Анна" }, merged.Get<ComboBox>("_cbname").Items.Cast<object>());
			Assert.Contains("[User]Анна[Date]20240312[Note]врач[End]", merged.Var("var_snotes"));
			Assert.False(File.Exists(Path.Combine(Run.Dir, "sync.dats")) || File.Exists(Path.Combine(Run.Dir, "sn.dats")));
			// Putting sync.dats back while the program runs makes the next save report an
			// unfinished sync.
			File.WriteAllBytes(Path.Combine(Run.Dir, "sync.dats"), sync);
			merged.Click("_btnnew");
			merged.Type("_ednewuser", "Ира"); merged.Type("_edanimal", "x");
			merged.Click("_btnnewok");
		}, () => Assert.Fail("still running"));
		// The second step fails the test if it runs, so the program must end after this warning.
		Assert.Equal("Обнаружена незавершенная синхронизация!\r\nПерезапустите программу для завершения!", merged.Messages.Last());
	}
}
