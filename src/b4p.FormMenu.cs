/*
 * Partial methods of b4p that drive a calendar-style form: rebuilding the context menu for the
 * current date, listing a user's dated notes, naming the zodiac sign for a date, moving the
 * current date when a year is picked, and checking the export and note-dialog buttons. Dates are
 * passed as strings holding DateTime tick counts, mainly the shared field var_curt. Lookups search
 * the shared strings var_sdat and var_snotes for markers that carry the user and the date. Each
 * method catches its own exceptions and passes them to ShowError with its name; all except _zodiac
 * return an empty string.
 */
using System;
using System.Windows.Forms;

namespace Telnorel
{
    public partial class b4p
    {
        /// <summary>
        /// Rebuilds _contmenu for the date in var_curt. The Add/Delete wording of the cycle and
        /// conception items depends on whether the user's data holds a "c" or "z" marker for that
        /// date.
        /// </summary>
        private String _formmenu()
        {
            String var_menustr;
            String var_stropl;
            String var_year;
            String var_strcal;
            String var_mens;
            try
            {
                // Finds the user's "]user[" tag in var_sdat; the position 5 characters before it
                // is then given to _parsedata together with the "[Data]" marker.
                var_strcal = System.Convert.ToString(var_sdat.IndexOf("]" + var_suser + "[", (int)(0)), cul);
                var_mens = System.Convert.ToString(System.Convert.ToDouble(var_strcal, cul) - 5, cul);
                var_menustr = _parsedata(var_sdat, "[Data]", var_mens);
                // Builds a yyyyMMdd key from the ticks in var_curt, padding month and day to two
                // digits; 5 March 2024 gives "2024" + "03" + "05" = "20240305". An empty var_curt
                // counts as 0 ticks, which is 1 January of year 1.
                var_year = System.Convert.ToString(new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Year, cul);
                if (CompareEqual(System.Convert.ToString((new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Month).ToString(cul).Length, cul), "1"))
                {
                    var_year += "0";
                }
                var_year += System.Convert.ToString(new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Month, cul);
                if (CompareEqual(System.Convert.ToString((new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Day).ToString(cul).Length, cul), "1"))
                {
                    var_year += "0";
                }
                var_year += System.Convert.ToString(new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Day, cul);
                // A "c" followed by the date key in the user's data switches the item to "Delete
                // cycle..."; otherwise it reads "Add cycle...".
                if (!CompareEqual(System.Convert.ToString(var_menustr.IndexOf("c" + var_year, (int)(0)), cul), (-1).ToString(cul)))
                {
                    var_stropl = "Удалить цикл...";
                }
                else
                {
                    var_stropl = "Добавить цикл...";
                }
                // var_strcal is reused here: it held the tag position and now holds the label
                // "Delete conception..." or "Add conception...", chosen by the "z" marker.
                if (!CompareEqual(System.Convert.ToString(var_menustr.IndexOf("z" + var_year, (int)(0)), cul), (-1).ToString(cul)))
                {
                    var_strcal = "Удалить зачатие...";
                }
                else
                {
                    var_strcal = "Добавить зачатие...";
                }
                // Clears the menu by removing items from the last index down to 0, so removing one
                // item never shifts the indexes still to be removed; var_mens is reused as the
                // loop counter in string form.
                var_mens = System.Convert.ToString(_contmenu.Count - 1, cul);
                for (double step = -1, i = System.Convert.ToDouble(var_mens, cul); step > 0 ? i <= 0 : i >= 0; var_mens = System.Convert.ToString(i += step, cul))
                {
                    _contmenu.RemoveItem((int)(System.Convert.ToDouble(var_mens, cul)));
                }
                // The finished menu shows the formatted date, a "-" separator, "Note...", then the
                // cycle item and the conception item in that order.
                _contmenu.AddItem(_parsedate(var_curt));
                _contmenu.AddItem("-");

                _contmenu.AddItem("Заметка...");
                _contmenu.AddItem(var_stropl);
                _contmenu.AddItem(var_strcal);

                return "";
            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_formmenu");
                return "";
            }

        }

        /// <summary>
        /// Reloads the note list for var_suser. Every "[User]user[Date]" marker in var_snotes is
        /// turned into a tick count; the counts are sorted and shown as dd.MM.yyyy strings in
        /// _lbselnote.
        /// </summary>
        private String _notes_show()
        {
            String var_point;
            String var_sd;
            String var_listdate;
            try
            {
                // Copies var_snotes into var_sns and clears the list box, the _alnotes buffer and
                // the editor before the rescan.
                var_sns = var_snotes;
                _lbselnote.Items.Clear();
                _alnotes.Clear();
                _tbeditnote.Text = "";
                // Starting at -6 makes the first search begin at index 0, because each search
                // starts 6 characters past the previous hit.
                var_point = (-6).ToString(cul);
                // Lower-casing and then mapping m to M turns "yyyymmdd" into "yyyyMMdd", so mm is
                // read as month rather than minutes. The same trick gives "dd.MM.yyyy" below.
                dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M");
                while (!CompareEqual(var_point, (-1).ToString(cul)))
                {
                    // The loop stops when IndexOf returns -1; each hit position is passed to
                    // _parsedata with the "[Date]" marker.
                    var_point = System.Convert.ToString(var_snotes.IndexOf("[User]" + var_suser + "[Date]", (int)(System.Convert.ToDouble(var_point, cul) + 6)), cul);
                    if (!CompareEqual(var_point, (-1).ToString(cul)))
                    {
                        var_sd = _parsedata(var_snotes, "[Date]", var_point);
                        // The parsed date is stored as a string that the display loop below reads
                        // back as a tick count.
                        var_listdate = this.Other.DateTimeParse(var_sd, dateFormat).ToString(cul);
                        _alnotes.Add(var_listdate);
                    }
                }
                if (!CompareEqual(_alnotes.Count.ToString(cul), "0"))
                {
                    dateFormat = "dd.mm.yyyy".ToLower(cul).Replace("m", "M");
                    _alnotes.Sort(this.Other.GetComparer(2));
                    // Walks the sorted entries from index 0 upward; for example, ticks for 5 March
                    // 2024 appear as "05.03.2024".
                    for (double step = 1, i = System.Convert.ToDouble(var_point = "0", cul); step > 0 ? i <= _alnotes.Count - 1 : i >= _alnotes.Count - 1; var_point = System.Convert.ToString(i += step, cul))
                    {
                        _lbselnote.Items.Add(new DateTime((long)System.Convert.ToDouble(_alnotes[(int)(System.Convert.ToDouble(var_point, cul))], cul)).ToString(dateFormat, cul));
                    }
                    // Focus moves to the list with its first entry selected when notes exist,
                    // otherwise to the cancel button.
                    _lbselnote.Focus();
                    _lbselnote.SelectedIndex = 0;
                }
                else
                {
                    _btncancnotes.Focus();
                }

                return "";
            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_notes_show");
                return "";
            }

        }

        /// <summary>
        /// Returns the Russian name of the zodiac sign for the date in var_dz (ticks), or "" on
        /// error. Each month is split at one boundary day, so every date matches exactly one of the
        /// twelve tests. An empty var_dz means 1 January of year 1, which gives Козерог.
        /// </summary>
        private String _zodiac(String var_dz)
        {
            String var_str = "";
            String var_day;
            String var_month;
            try
            {
                var_day = System.Convert.ToString(new DateTime((long)(var_dz == "" ? 0d : System.Convert.ToDouble(var_dz, cul))).Day, cul);
                var_month = System.Convert.ToString(new DateTime((long)(var_dz == "" ? 0d : System.Convert.ToDouble(var_dz, cul))).Month, cul);
                if (System.Convert.ToDouble(var_day, cul) >= 21 && CompareEqual(var_month, "1") || System.Convert.ToDouble(var_day, cul) <= 20 && CompareEqual(var_month, "2"))
                {
                    var_str = "Водолей";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 21 && CompareEqual(var_month, "2") || System.Convert.ToDouble(var_day, cul) <= 20 && CompareEqual(var_month, "3"))
                {
                    var_str = "Рыбы";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 21 && CompareEqual(var_month, "3") || System.Convert.ToDouble(var_day, cul) <= 20 && CompareEqual(var_month, "4"))
                {
                    var_str = "Овен";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 21 && CompareEqual(var_month, "4") || System.Convert.ToDouble(var_day, cul) <= 20 && CompareEqual(var_month, "5"))
                {
                    var_str = "Телец";
                }
                // In June the boundary is 21/22: day 21 still gives Близнецы, day 22 gives Рак in
                // the next test.
                if (System.Convert.ToDouble(var_day, cul) >= 21 && CompareEqual(var_month, "5") || System.Convert.ToDouble(var_day, cul) <= 21 && CompareEqual(var_month, "6"))
                {
                    var_str = "Близнецы";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 22 && CompareEqual(var_month, "6") || System.Convert.ToDouble(var_day, cul) <= 22 && CompareEqual(var_month, "7"))
                {
                    var_str = "Рак";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 23 && CompareEqual(var_month, "7") || System.Convert.ToDouble(var_day, cul) <= 23 && CompareEqual(var_month, "8"))
                {
                    var_str = "Лев";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 24 && CompareEqual(var_month, "8") || System.Convert.ToDouble(var_day, cul) <= 23 && CompareEqual(var_month, "9"))
                {
                    var_str = "Дева";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 24 && CompareEqual(var_month, "9") || System.Convert.ToDouble(var_day, cul) <= 23 && CompareEqual(var_month, "10"))
                {
                    var_str = "Весы";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 24 && CompareEqual(var_month, "10") || System.Convert.ToDouble(var_day, cul) <= 22 && CompareEqual(var_month, "11"))
                {
                    var_str = "Скорпион";
                }
                if (System.Convert.ToDouble(var_day, cul) >= 23 && CompareEqual(var_month, "11") || System.Convert.ToDouble(var_day, cul) <= 21 && CompareEqual(var_month, "12"))
                {
                    var_str = "Стрелец";
                }
                // Козерог spans the year end, 22 December to 20 January, so it checks December and
                // January.
                if (System.Convert.ToDouble(var_day, cul) >= 22 && CompareEqual(var_month, "12") || System.Convert.ToDouble(var_day, cul) <= 20 && CompareEqual(var_month, "1"))
                {
                    var_str = "Козерог";
                }
                return var_str;
            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_zodiac");
                return "";
            }

        }

        /// <summary>
        /// Runs only while var_rc is "false". It moves var_curt to the year 2000 + var_index and
        /// keeps the month and day; var_value is not read.
        /// </summary>
        private String _cbyear_selectionchanged(String var_index, String var_value)
        {
            String var_fyear;
            try
            {
                if (CompareEqual(var_rc, "false"))
                {
                    // The offset is the chosen two-digit year minus the current one: from 2023
                    // with index 25, fyear is 23 and AddYears(2) gives 2025. DateTime.AddYears
                    // moves 29 February to 28 February in a non-leap year.
                    var_fyear = System.Convert.ToString(new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).Year - 2000, cul);
                    var_curt = new DateTime((long)(var_curt == "" ? 0d : System.Convert.ToDouble(var_curt, cul))).AddYears((int)((var_index == "" ? 0d : System.Convert.ToDouble(var_index, cul)) - System.Convert.ToDouble(var_fyear, cul))).AddMonths((0)).AddDays((double)(0)).Ticks.ToString(cul);
                    // The menu is rebuilt before the calendar is refreshed, so both use the new
                    // var_curt.
                    _formmenu();
                    _refreshcalendar(var_curt);
                }
                return "";
            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_cbyear_selectionchanged");
                return "";
            }

        }

        /// <summary>
        /// Checks the export file name in order: it must not be empty, must be at most 100
        /// characters, and must have no leading or trailing space. Only a name that passes all
        /// three reaches _exportdata; each failure shows a warning and returns focus to the edit
        /// box.
        /// </summary>
        private String _btnexport_click()
        {
            String var_mes;
            try
            {
                var_mes = _edexport.Text;
                // The empty check comes first, so the end-character test below always has at least
                // one character to read.
                if (CompareEqual(_edexport.Text.Length.ToString(cul), "0"))
                {
                    MessageBox.Show("Введите имя файла!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1).ToString(cul);
                    _edexport.Focus();
                }
                else if (_edexport.Text.Length > 100)
                {
                    MessageBox.Show("Имя файла не должно быть более 100 символов!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1).ToString(cul);
                    _edexport.Focus();
                }
                else if (this.Other.SubString(_edexport.Text, (int)(0), (int)(1)).Equals(" ") || this.Other.SubString(_edexport.Text, (int)(_edexport.Text.Length - 1), (int)(1)).Equals(" "))
                {
                    MessageBox.Show("В начале или в конце имени не должны быть пробелы!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1).ToString(cul);
                    _edexport.Focus();
                }
                else
                {
                    _exportdata(var_mes);
                }

                return "";
            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_btnexport_click");
                return "";
            }

        }

        /// <summary>
        /// Closes the note dialog. An emptied note box first removes every occurrence of var_olds
        /// from var_snotes, and _savenote runs only when var_notech is "true".
        /// </summary>
        private String _btnoknote_click()
        {
            try
            {
                if (CompareEqual(_tbnote.Text, ""))
                {
                    var_snotes = System.Convert.ToString(this.var_snotes.Replace((var_olds), ""));
                }
                if (CompareEqual(var_notech, "true"))
                {
                    _savenote();
                }
                // The change flag is set back to "false" whether or not a save happened, before
                // the form closes.
                var_notech = "false";
                _fmnote.close();
                return "";

            }
            catch (System.Exception exception)
            {
                ShowError(exception, "_btnoknote_click");
                return "";
            }

        }
    }
}
