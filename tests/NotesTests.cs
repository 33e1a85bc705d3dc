/*
 * Tests the day notes: writing one from the calendar's context menu, the save prompt on closing,
 * deleting by emptying, the notes list with its edit and delete buttons, and that each user sees
 * only their own notes. NoteOf12March logs a user in and opens the note form for 12 March 2024.
 * Later steps type into that form and read var_snotes, where each note is a [User] [Date]yyyyMMdd
 * [Note] [End] record. NoteSign tells from one pixel whether the calendar marks the 12th as having
 * a note.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using Xunit;

public class NotesTests
{
	/// <summary>Logs in as that user, shows March 2024 and opens the note of the 12th.</summary>
	static Action[] NoteOf12March(Run r, string user)
	{
		Action[] login = r.NewUserAndLogin(user, "12");
		return login.Concat(new Action[]
		{
			() =>
			{
				r.Get<ComboBox>("_cbyear").SelectedIndex = 24;
				r.Get<ComboBox>("_cbmonth").SelectedIndex = 2;
				int[] c = Run.Cell(new DateTime(2024, 3, 12));
				r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
				r.Press("OnMouseUp", c[0], c[1], MouseButtons.Right);
				r.Menu("Заметка...");
			},
		}).ToArray();
	}

	static bool NoteSign(Run r)
	{
		int[] c = Run.Cell(new DateTime(2024, 3, 12));
		// Reads the point 2 units in and 25 down in the cell, at scale 2; black there means the
		// day shows a note.
		return r.Get<CEnhancedForm>("_main").foreBitmap.GetPixel((14 + (c[0] - 1) * 30 + 2) * 2, (23 + (c[1] - 1) * 30 + 25) * 2).ToArgb() == -16777216;
	}

	[Fact]
	public void ANoteIsSavedShownAndKeptAfterARestart()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(NoteOf12March(r, "Анна").Concat(new Action[]
		{
			() =>
			{
				Assert.True(r.Get<Form>("_fmnote").Visible);
				Assert.Equal("12 марта 2024 г.", r.Get<Form>("_fmnote").Text);
				Assert.False(NoteSign(r));
				r.Type("_tbnote", "врач");
				r.Click("_btnoknote");
				Assert.False(r.Get<Form>("_fmnote").Visible);
				Assert.True(NoteSign(r));
				// notes.dat is written on save, while sn.dat is checked only after the program has
				// closed.
				Assert.True(File.Exists(Path.Combine(Run.Dir, "notes.dat")));
				int[] c = Run.Cell(new DateTime(2024, 3, 12));
				r.Press("OnMouseDown", c[0], c[1]);
				// Moving off the cell and back makes the panel show the 12th, whose text ends with
				// the note.
				r.Press("OnMouseMove", c[0] + 1, c[1]);
				r.Press("OnMouseMove", c[0], c[1]);
				Assert.EndsWith("врач", r.Get<Label>("_lbinfo").Text);
				r.Press("OnMouseUp", c[0], c[1]);
			},
		}).ToArray());
		Assert.True(File.Exists(Path.Combine(Run.Dir, "sn.dat")));
		Run again = new Run();
		// Only the password is typed; its trailing Enter logs in, and the note is read back from
		// disk.
		again.Go(() => { again.Type("_edpass", "12\r"); }, () => Assert.Contains("[User]Анна[Date]20240312[Note]врач[End]", again.Var("var_snotes")));
	}

	[Fact]
	public void ClosingAsksToSaveAChangedNoteAndAnEmptiedNoteIsDeleted()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(NoteOf12March(r, "Анна").Concat(new Action[]
		{
			() => { r.Type("_tbnote", "врач"); r.Click("_btncancnote"); },
			() =>
			{
				// Cancel drops the typed text, so no note sign appears.
				Assert.False(NoteSign(r));
				r.Menu("Заметка...");
			},
			() => { r.Type("_tbnote", "врач"); r.Get<Form>("_fmnote").Close(); },
			() =>
			{
				// Closing the form with changed text asks to save; the harness answers Yes, so the
				// note is kept.
				Assert.Equal("Заметка была изменена! Сохранить?", r.Messages.Last());
				Assert.True(NoteSign(r));
				r.Menu("Заметка...");
			},
			() =>
			{
				Assert.Equal("врач", r.Get<TextBox>("_tbnote").Text);
				r.Get<TextBox>("_tbnote").Text = "";
				// The box is emptied directly, then a backspace is raised only as a key press,
				// since the harness edits nothing at position 0.
				r.Type("_tbnote", "\b");
				r.Click("_btnoknote");
				Assert.False(NoteSign(r));
				// OK with empty text deletes the note rather than storing an empty one.
				Assert.DoesNotContain("20240312", r.Var("var_snotes"));
			},
		}).ToArray());
	}

	[Fact]
	public void TheNotesListShowsEditsAndDeletesTheUsersNotes()
	{
		Run.Clean();
		Run r = new Run();
		Action[] user = NoteOf12March(r, "Анна");
		r.Go(user.Concat(new Action[]
		{
			() => { r.Type("_tbnote", "врач"); r.Click("_btnoknote"); },
			() =>
			{
				// A note saved after Экспорт... has set another date format keeps its yyyyMMdd key.
				r.Click("_mnexport");
				r.Click("_btncancexp");
				int[] c = Run.Cell(new DateTime(2024, 3, 5));
				r.Press("OnMouseDown", c[0], c[1], MouseButtons.Right);
				r.Menu("Заметка...");
				r.Type("_tbnote", "анализ");
				r.Click("_btnoknote");
				Assert.Contains("[Date]20240305[Note]анализ", r.Var("var_snotes"));
				r.Click("_mnnotes");
			},
			() =>
			{
				ListBox list = r.Get<ListBox>("_lbselnote");
				// The list shows dd.MM.yyyy dates, earliest first, and the editor starts on the
				// first one.
				Assert.Equal(new object[] { "05.03.2024", "12.03.2024" }, list.Items.Cast<object>());
				Assert.Equal("анализ", r.Get<TextBox>("_tbeditnote").Text);
				// Deleting asks for confirmation, then the editor moves to the remaining note.
				r.Click("_btndelnote");
				Assert.Equal("врач", r.Get<TextBox>("_tbeditnote").Text);
				// Edit wraps the change in focus events, as a user's edit would.
				r.Edit("_tbeditnote", "стоматолог");
				r.Click("_btnsavenote");
				Assert.False(r.Get<Form>("_notes").Visible);
				Assert.Equal("[User]Анна[Date]20240312[Note]стоматолог[End]", r.Var("var_snotes"));
				r.Click("_mnnotes");
				r.Edit("_tbeditnote", "");
				r.Click("_btncancnotes");
				// Cancel discards the emptied text, so the stored note is unchanged.
				Assert.Equal("[User]Анна[Date]20240312[Note]стоматолог[End]", r.Var("var_snotes"));
			},
		}).ToArray());
		Assert.Contains("Удалить заметку 05.03.2024 ?", r.Messages);
	}

	[Fact]
	public void EachUserSeesOnlyTheirOwnNotes()
	{
		Run.Clean();
		Run r = new Run();
		r.Go(NoteOf12March(r, "Анна").Concat(new Action[] { () => { r.Type("_tbnote", "врач"); r.Click("_btnoknote"); } }).ToArray());
		Run other = new Run();
		Action[] user = other.NewUserAndLogin("Вера", "7");
		other.Go(user[0], user[1], user[2], () => other.Click("_mnnotes"), () =>
		{
			// Вера's list is empty although Анна's note is still stored.
			Assert.Empty(other.Get<ListBox>("_lbselnote").Items);
			Assert.Contains("[User]Анна[Date]20240312", other.Var("var_snotes"));
		});
	}
}
