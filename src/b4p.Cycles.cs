/*
 * Computes cycle statistics from a packed record string and fills the current month from them. It
 * also pulls text sections for a date out of the large string var_sgoros, and handles several
 * dialog buttons, menu items and keypresses of the b4p form. _fillolh fills the shared list
 * _cycles, sets the string fields var_numc, var_minc, var_maxc, var_avec and var_nadp and the
 * shared dateFormat, and then hands a start day to _fillmonth. _getstihia and _getjapan each find
 * a heading past a fixed offset in var_sgoros and return the text from it up to the next "EOF".
 * Numbers are kept as strings formatted with cul, an empty string is read as 0, and apart from
 * those two lookups every method returns an empty string, with any exception passed to ShowError
 * under the method's name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
using System.IO;

namespace Telnorel
{
	public partial class b4p
	{
		/// <summary>
		/// Reads var_sp as 9-character records, each starting with a one-letter type; every "c"
		/// record carries an 8-digit yyyyMMdd date in characters 1 to 8. The gaps in days between
		/// neighbouring dates of the sorted list give the minimum, the maximum, a rounded average
		/// and a score in var_nadp. The month fill runs only when all gaps lie within 21 to 35
		/// days, or when there is a single date.
		/// </summary>
		private string _fillolh(string var_sp)
		{
			string var_begin = "";
			string var_next = "";
			string var_start = "";
			string var_day = "";
			string var_gap = "";
			string var_ymd = "";
			string var_rec = "";
			string var_date = "";
			string var_num = "";
			try
			{
				// With an empty var_sp, or one with no "c" anywhere, the list is cleared and the
				// method returns early; var_minc, var_maxc, var_avec and var_nadp then keep
				// whatever values they had before.
				if (!(var_sp != String.Empty && ((var_sp.IndexOf("c", 0)).ToString(cul) != (-1d).ToString(cul))))
				{
					_cycles.Clear();
					
					return "";
				}
				_cycles.Clear();
				
				// Lower-casing and then replacing m gives "yyyyMMdd", the shared format used by
				// every DateTimeParse call below.
				dateFormat = ("yyyymmdd").ToLower(cul).Replace("m", "M");
				
				var_num = "1";
				// The loop runs once per whole record: a 20-character var_sp gives 20/9 = 2.22, so
				// records at offsets 0 and 9 are read and the last 2 characters are ignored.
				for (double g1 = Double.Parse(var_num, cul); g1 <= var_sp.Length / 9d; g1 = g1 + 1, var_num = g1.ToString(cul))
				{
					var_rec = this.Other.SubString(var_sp, (int)(((var_num == "" ? 0d : double.Parse(var_num, cul)) - 1d) * 9d), 9);
					
					if (this.Other.SubString(var_rec, 0, 1).Equals("c"))
					{
						_cycles.Add(this.Other.SubString(var_rec, 1, 8));
					}
				}
				// The gap loop below reads _cycles[i-1] and _cycles[i] in this sorted order.
				_cycles.Sort(this.Other.GetComparer(1));
				
				// var_numc is the number of gaps, one less than the number of dates, so a single
				// date gives "0".
				var_numc = (_cycles.Count - 1d).ToString(cul);
				
				if (CompareEqual(var_numc, "0"))
				{
					
					var_minc = "0";
					
					var_maxc = "0";
					
					var_avec = "0";
					
					var_nadp = "0";
				}
				else
				{
					
					// The minimum is seeded at 20000 so the first gap replaces it, and the maximum
					// at 0 so any positive gap replaces it.
					var_minc = "20000";
					
					var_maxc = "0";
					
					var_avec = "0";
					
					var_nadp = "76";
					var_num = "1";
					for (double g2 = Double.Parse(var_num, cul); g2 <= (var_numc == "" ? 0d : double.Parse(var_numc, cul)); g2 = g2 + 1, var_num = g2.ToString(cul))
					{
						var_start = this.Other.DateTimeParse(_cycles[((int)((var_num == "" ? 0d : double.Parse(var_num, cul)) - 1d))].ToString(), dateFormat).ToString(cul);
						var_next = this.Other.DateTimeParse(_cycles[((int)(var_num == "" ? 0d : double.Parse(var_num, cul)))].ToString(), dateFormat).ToString(cul);
						// The tick difference is divided by 10,000,000 ticks per second, then by
						// 60, 60 and 24, giving whole days for midnight dates; 20200101 to
						// 20200129 gives 28.
						var_gap = ((((var_next == "" ? 0d : double.Parse(var_next, cul)) - (var_start == "" ? 0d : double.Parse(var_start, cul))) / 10000000d / 60d / 60d / 24d)).ToString(cul);
						
						if ((var_minc == "" ? 0d : double.Parse(var_minc, cul)) > (var_gap == "" ? 0d : double.Parse(var_gap, cul)))
						{
							
							var_minc = var_gap;
						}
						
						if ((var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) < (var_gap == "" ? 0d : double.Parse(var_gap, cul)))
						{
							
							var_maxc = var_gap;
						}
						
						var_avec = (((var_avec == "" ? 0d : double.Parse(var_avec, cul)) + (var_gap == "" ? 0d : double.Parse(var_gap, cul)))).ToString(cul);
					}
					
					// The average is rounded after adding 0.1: gaps 28 and 30 sum to 58, and 58/2
					// + 0.1 = 29.1 rounds to 29.
					var_avec = System.Math.Round(((var_avec == "" ? 0d : double.Parse(var_avec, cul)) / (var_numc == "" ? 0d : double.Parse(var_numc, cul)) + 0.1)).ToString(cul);
					
					// The score is 100 × (1 − 0.2/gaps) × min/max × 0.95 + 0.1, rounded. For gaps
					// 28 and 30 this is 100 × 0.9 × 28/30 × 0.95 + 0.1 = 79.9, giving 80, so more
					// gaps and a minimum closer to the maximum raise it.
					var_nadp = System.Math.Round((100d * (1d - 0.2 / (var_numc == "" ? 0d : double.Parse(var_numc, cul))) * (var_minc == "" ? 0d : double.Parse(var_minc, cul)) / (var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) * 0.95 + 0.1)).ToString(cul);
				}
				// A shortest gap under 21 days or a longest over 35 days zeroes the score and
				// skips the month fill. With one date, min and max are both 0, so this test lets
				// it through and the fill still runs.
				if ((var_minc == "" ? 0d : double.Parse(var_minc, cul)) < 21d || (var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) > 35d)
				{
					if (!CompareEqual(var_numc, "0"))
					{
						
						var_nadp = "0";
						
						return "";
					}
				}
				
				// var_start holds the ticks of the first date in sort order, and it is checked
				// against the current month below.
				var_start = this.Other.DateTimeParse(_cycles[0].ToString(), dateFormat).ToString(cul);
				var_ymd = "";
				// var_curt holds ticks for the current date. Its year, zero-padded month and
				// zero-padded day are joined into yyyyMMdd and parsed back, so 5 March 2021 gives
				// "20210305" and var_date becomes that day at midnight.
				var_date = var_curt;
				var_ymd = new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Year.ToString(cul);
				
				if ((new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Month.ToString(cul)).Length.ToString(cul) == "1")
				{
					
					var_ymd = (var_ymd) + ("0" + (new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Month.ToString(cul)));
				}
				else
				{
					
					var_ymd = (var_ymd) + (new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Month.ToString(cul));
				}
				
				if ((new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Day.ToString(cul)).Length.ToString(cul) == "1")
				{
					
					var_ymd = (var_ymd) + ("0" + (new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Day.ToString(cul)));
				}
				else
				{
					
					var_ymd = (var_ymd) + (new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).Day.ToString(cul));
				}
				
				var_date = this.Other.DateTimeParse(var_ymd, dateFormat).ToString(cul);
				
				var_begin = var_date;
				
				// var_date becomes the last day of the current month, using the day count in
				// var_nummonths for that month.
				var_date = new System.DateTime((long)(var_date == "" ? 0d : double.Parse(var_date, cul))).AddYears(0).AddMonths(0).AddDays(((double)(((int[])var_nummonths))[((int)((double)(new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Month) - 1d))] - (double)(new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Day))).Ticks.ToString(cul);
				
				// var_begin becomes the first day of the current month.
				var_begin = new System.DateTime((long)(var_begin == "" ? 0d : double.Parse(var_begin, cul))).AddYears(0).AddMonths(0).AddDays(0d - (new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Day - 1d)).Ticks.ToString(cul);
				
				// A first date later than the last day of the current month leaves the month
				// unfilled.
				if ((var_start == "" ? 0d : double.Parse(var_start, cul)) > (var_date == "" ? 0d : double.Parse(var_date, cul)))
				{
					return "";
				}
				// A first date inside the current month passes the day after it, so the 10th gives
				// "11"; a first date before the month falls through and passes "1".
				if ((var_start == "" ? 0d : double.Parse(var_start, cul)) <= (var_date == "" ? 0d : double.Parse(var_date, cul)) && (var_start == "" ? 0d : double.Parse(var_start, cul)) >= (var_begin == "" ? 0d : double.Parse(var_begin, cul)))
				{
					
					var_day = ((new System.DateTime((long)(var_start == "" ? 0d : double.Parse(var_start, cul))).Day) + 1d).ToString(cul);
					
					_fillmonth(var_day);
					return "";
				}
				
				var_day = "1";
				
				_fillmonth(var_day);
				
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_fillolh");
				return "";
			}
		}
		
		/// <summary>
		/// Shows the save dialog and, if a name is set, writes it into _edexport without its last
		/// four characters, such as a dot and a three-letter extension.
		/// </summary>
		private string _btnselsave_click()
		{
			try
			{
				_sdexport.ShowDialog();
				// An empty FileName leaves the text box unchanged.
				if (String.Compare(_sdexport.FileName, "") != 0)
				{
					
					_edexport.Text = (_sdexport.FileName.Remove((int)(_sdexport.FileName.Length - 4d), 4));
				}
				
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_btnselsave_click");
				return "";
			}
		}
		
		/// <summary>
		/// var_dz is a tick count whose day and month pick one of four headings, each covering
		/// three date windows, and the text from that heading up to the next "EOF" is returned. The
		/// windows together cover every day of the year; 20 January maps to "ЗЕМЛЯ" and 21 January
		/// to "ВОЗДУХ".
		/// </summary>
		private string _getstihia(string var_dz)
		{
			string var_day = "";
			string var_text = "";
			string var_start = "";
			string var_end = "";
			string var_month = "";
			try
			{
				
				var_start = (-1d).ToString(cul);
				
				var_day = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Day.ToString(cul);
				
				var_month = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Month.ToString(cul);
				if ((var_day == "" ? 0d : double.Parse(var_day, cul)) >= 21d && CompareEqual(var_month, "4") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 20d && CompareEqual(var_month, "5") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 24d && CompareEqual(var_month, "8") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 23d && CompareEqual(var_month, "9") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 22d && CompareEqual(var_month, "12") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 20d && CompareEqual(var_month, "1"))
				{
					
					// Headings are searched from index 70000 onward, so a var_sgoros shorter than
					// that makes IndexOf throw and the catch returns "".
					var_start = var_sgoros.IndexOf("ЗЕМЛЯ", 70000).ToString(cul);
				}
				else if ((var_day == "" ? 0d : double.Parse(var_day, cul)) >= 21d && CompareEqual(var_month, "5") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 21d && CompareEqual(var_month, "6") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 24d && CompareEqual(var_month, "9") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 23d && CompareEqual(var_month, "10") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 21d && CompareEqual(var_month, "1") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 20d && CompareEqual(var_month, "2"))
				{
					
					var_start = var_sgoros.IndexOf("ВОЗДУХ", 70000).ToString(cul);
				}
				else if ((var_day == "" ? 0d : double.Parse(var_day, cul)) >= 22d && CompareEqual(var_month, "6") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 22d && CompareEqual(var_month, "7") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 24d && CompareEqual(var_month, "10") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 22d && CompareEqual(var_month, "11") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 21d && CompareEqual(var_month, "2") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 20d && CompareEqual(var_month, "3"))
				{
					
					var_start = var_sgoros.IndexOf("ВОДА", 70000).ToString(cul);
				}
				else if ((var_day == "" ? 0d : double.Parse(var_day, cul)) >= 21d && CompareEqual(var_month, "3") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 20d && CompareEqual(var_month, "4") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 23d && CompareEqual(var_month, "7") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 23d && CompareEqual(var_month, "8") || (var_day == "" ? 0d : double.Parse(var_day, cul)) >= 23d && CompareEqual(var_month, "11") || (var_day == "" ? 0d : double.Parse(var_day, cul)) <= 21d && CompareEqual(var_month, "12"))
				{
					
					var_start = var_sgoros.IndexOf("ОГОНЬ", 70000).ToString(cul);
				}
				// -1 here means the chosen heading does not occur in var_sgoros after the search
				// offset.
				if (CompareEqual(var_start, (-1d).ToString(cul)))
				{
					return "";
				}
				
				// If "EOF" is missing after the heading, var_end is -1 and the length is negative.
				// The resulting exception is reported through ShowError, and the method returns "".
				var_end = var_sgoros.IndexOf("EOF", (int)(var_start == "" ? 0d : double.Parse(var_start, cul))).ToString(cul);
				
				var_text = this.Other.SubString(var_sgoros, (int)(var_start == "" ? 0d : double.Parse(var_start, cul)), (int)(((var_end == "" ? 0d : double.Parse(var_end, cul)) - (var_start == "" ? 0d : double.Parse(var_start, cul)))));
				
				return var_text;
			}
			catch (Exception err)
			{
				ShowError(err, "_getstihia");
				return "";
			}
		}
		
		/// <summary>
		/// Picks one of twelve headings from the year of tick count var_dz and returns the text
		/// from that heading, searched from index 100000, up to the next "EOF".
		/// </summary>
		private string _getjapan(string var_dz)
		{
			string var_index = "";
			string var_text = "";
			string var_start = "";
			string var_end = "";
			try
			{
				
				var_start = (-1d).ToString(cul);
				
				var_index = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Year.ToString(cul);
				
				// Year minus floor(year/12)×12 is the year modulo 12, and adding 1 makes a key
				// from 1 to 12: 2016 gives 0 and key "1", while 2024 gives 8 and key "9".
				var_index = ((var_index == "" ? 0d : double.Parse(var_index, cul)) - System.Math.Floor(((var_index == "" ? 0d : double.Parse(var_index, cul)) / 12d)) * 12d).ToString(cul);
				
				var_index = ((var_index == "" ? 0d : double.Parse(var_index, cul)) + 1d).ToString(cul);
				
				bool found = false;
				string key = var_index;
				// Runs once in practice, since key is never empty. The loop only exits through the
				// break.
				while (true)
				{
					if (key == "1")
					{
						
						var_start = var_sgoros.IndexOf("ГОД СИНЕЙ ОБЕЗЬЯНЫ", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "2")
					{
						
						var_start = var_sgoros.IndexOf("ГОД СИНЕГО ПЕТУХА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "3")
					{
						
						var_start = var_sgoros.IndexOf("ГОД КРАСНОЙ СОБАКИ", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "4")
					{
						
						var_start = var_sgoros.IndexOf("ГОД КРАСНОГО КАБАНА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "5")
					{
						
						var_start = var_sgoros.IndexOf("ГОД ЖЕЛТОЙ КРЫСЫ", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "6")
					{
						
						var_start = var_sgoros.IndexOf("ГОД ЖЕЛТОГО БЫКА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "7")
					{
						
						var_start = var_sgoros.IndexOf("ГОД БЕЛОГО ТИГРА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "8")
					{
						
						var_start = var_sgoros.IndexOf("ГОД БЕЛОГО КРОЛИКА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "9")
					{
						
						var_start = var_sgoros.IndexOf("ГОД ЧЕРНОГО ДРАКОНА", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "10")
					{
						
						var_start = var_sgoros.IndexOf("ГОД ЧЕРНОЙ ЗМЕИ", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "11")
					{
						
						var_start = var_sgoros.IndexOf("ГОД СИНЕЙ ЛОШАДИ", 100000).ToString(cul);
						
						found = true;
					}
					else if (key == "12")
					{
						
						var_start = var_sgoros.IndexOf("ГОД СИНЕЙ ОВЦЫ", 100000).ToString(cul);
						
						found = true;
					}
					if (found || key != "")
					{
						break;
					}
					key = "0";
				}
				if (CompareEqual(var_start, (-1d).ToString(cul)))
				{
					return "";
				}
				
				// As in _getstihia, a missing "EOF" gives a negative length, and the error path
				// returns "".
				var_end = var_sgoros.IndexOf("EOF", (int)(var_start == "" ? 0d : double.Parse(var_start, cul))).ToString(cul);
				
				var_text = this.Other.SubString(var_sgoros, (int)(var_start == "" ? 0d : double.Parse(var_start, cul)), (int)(((var_end == "" ? 0d : double.Parse(var_end, cul)) - (var_start == "" ? 0d : double.Parse(var_start, cul)))));
				
				return var_text;
			}
			catch (Exception err)
			{
				ShowError(err, "_getjapan");
				return "";
			}
		}
		
		/// <summary>
		/// Closes _getpass and then moves focus to the password box when a name is selected in
		/// _cbname, otherwise back to _cbname.
		/// </summary>
		private string _btncancans_click()
		{
			try
			{
				_getpass.close();
				if (_cbname.SelectedIndex >= 0d)
				{
					_edpass.Focus();
				}
				else
				{
					_cbname.Focus();
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_btncancans_click");
				return "";
			}
		}
		
		/// <summary>
		/// Closes _import and returns focus to _main.
		/// </summary>
		private string _btncancimp_click()
		{
			try
			{
				_import.close();
				_main.Focus();
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_btncancimp_click");
				return "";
			}
		}
		
		/// <summary>
		/// Asks for confirmation, then deletes the selected entry's name plus ".exp" from b4pdir,
		/// removes the entry from _listimport and selects the first remaining one.
		/// </summary>
		private string _btndelete_click()
		{
			string var_fn = "";
			string var_m = "";
			string var_name = "";
			try
			{
				if (_listimport.SelectedIndex.ToString(cul) != (-1d).ToString(cul))
				{
					
					// The plain name is kept in var_name for the confirmation message; the ".exp"
					// extension is added only for the file path.
					var_fn = _listimport.Items[_listimport.SelectedIndex].ToString();
					
					var_name = var_fn;
					
					var_m = ((int)MessageBox.Show("Вы уверены, что хотите удалить файл " + var_fn + " ?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)).ToString(cul);
					// The MessageBox result is cast to int, and "6" is DialogResult.Yes; any other
					// answer only refocuses the list.
					if (CompareEqual(var_m, "6"))
					{
						
						var_fn = (var_fn) + (".exp");
						// File.Delete raises no error for a file that does not exist, so the
						// success message and list removal follow in that case too.
						System.IO.File.Delete(System.IO.Path.Combine(b4pdir, var_fn));
						
						MessageBox.Show("Файл " + var_name + " успешно удален!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						
						// selectionEvent is switched off only while the item is removed, and is
						// back on before index 0 is selected.
						_listimport.selectionEvent = false;
						
						_listimport.Items.RemoveAt(_listimport.SelectedIndex);
						
						_listimport.selectionEvent = true;
						if (_listimport.Items.Count.ToString(cul) != "0")
						{
							
							_listimport.SelectedIndex = (0);
						}
						
						_listimport.Focus();
					}
					else
					{
						
						_listimport.Focus();
					}
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_btndelete_click");
				return "";
			}
		}
		
		/// <summary>
		/// Sets var_notech to "true" on the first key; the key itself is not examined, and later
		/// keys leave the flag as it is.
		/// </summary>
		private string _tbnote_keypress(string var_key)
		{
			try
			{
				
				if (CompareEqual(var_notech, "false"))
				{
					
					var_notech = "true";
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_tbnote_keypress");
				return "";
			}
		}
		
		/// <summary>
		/// "6" is DialogResult.Yes. The main form is closed when one exists; otherwise CloseProgram
		/// is called.
		/// </summary>
		private string _mnexit_click()
		{
			string var_m = "";
			try
			{
				
				var_m = ((int)MessageBox.Show("Выйти из программы?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)).ToString(cul);
				if (CompareEqual(var_m, "6"))
				{
					if (mainForm != null) mainForm.Close(); else CloseProgram();
					return "";
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_mnexit_click");
				return "";
			}
		}
		
		/// <summary>
		/// Every coordinate and size is multiplied by var_whi. A line call in transColor over the
		/// 239 by 319 area from (0,0) comes first, then seven labels at x 45 with y from 5 to 215
		/// in steps of 35, and then the legend is shown. With var_whi "2", the first label lands at
		/// (90, 10).
		/// </summary>
		private string _mnleg_click()
		{
			try
			{
				
				_legend.line(_legend.foreGraphics, 0, 0, (int)(239d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(319d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), transColor, true, true);
				
				_legend.drawString(_legend.foreGraphics, "День сегодня", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(5d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(100d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "День зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(40d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(100d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "Начало предыдущего цикла", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(75d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "Начало следущего цикла", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(110d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(175d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "День овуляции", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(145d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(110d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "Высокая вероятность зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(180d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.drawString(_legend.foreGraphics, "Низкая вероятность зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(215d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
				
				_legend.show();
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_mnleg_click");
				return "";
			}
		}
		
		private string _btncancnotes_click()
		{
			try
			{
				_notes.close();
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_btncancnotes_click");
				return "";
			}
		}
		
		/// <summary>
		/// Character code 13 is Enter, which runs _btnnewok_click; an empty var_key throws on
		/// var_key[0] and is reported through ShowError.
		/// </summary>
		private string _ednewpassrep_keypress(string var_key)
		{
			try
			{
				if (((int)(var_key[0])).ToString(cul) == "13")
				{
					_btnnewok_click();
				}
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_ednewpassrep_keypress");
				return "";
			}
		}
	}
}
