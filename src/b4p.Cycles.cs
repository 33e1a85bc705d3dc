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
		/// Rebuilds _cycles from a string of 9-character records and recomputes min, max and
		/// average cycle length and var_nadp. Each record is one marker character and an 8-digit
		/// date. Only records starting with "c" are kept. Trailing characters short of a full
		/// record are ignored, because the loop runs to Length / 9.
		/// </summary>
		private string _fillolh(string var_sp)
		{
			string a = "";
			string b = "";
			string c = "";
			string d = "";
			string e = "";
			string g = "";
			string i = "";
			string m = "";
			string n = "";
			try
			{
				// With no "c" anywhere, or an empty string, the list is cleared and the statistics
				// are left as they were.
				if (!(var_sp != String.Empty && ((var_sp.IndexOf("c", 0)).ToString(cul) != (-1d).ToString(cul))))
				{
					_cycles.Clear();
					
					return "";
				}
				_cycles.Clear();
				
				// Yields "yyyyMMdd". Lower-casing first and then turning m into M gives month
				// rather than minute.
				dateFormat = ("yyyymmdd").ToLower(cul).Replace("m", "M");
				
				n = "1";
				for (double g1 = Double.Parse(n, cul); g1 <= var_sp.Length / 9d; g1 = g1 + 1, n = g1.ToString(cul))
				{
					i = this.Other.SubString(var_sp, (int)(((n == "" ? 0d : double.Parse(n, cul)) - 1d) * 9d), 9);
					
					if (this.Other.SubString(i, 0, 1).Equals("c"))
					{
						_cycles.Add(this.Other.SubString(i, 1, 8));
					}
				}
				// Sorting by date makes each difference below between neighbours a positive gap,
				// assuming the comparer orders ascending.
				_cycles.Sort(this.Other.GetComparer(1));
				
				// The number of gaps is one less than the number of starts. With a single start
				// there are no gaps and everything is zeroed.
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
					
					// The minimum starts high so the first gap always replaces it.
					var_minc = "20000";
					
					var_maxc = "0";
					
					var_avec = "0";
					
					var_nadp = "76";
					n = "1";
					for (double g2 = Double.Parse(n, cul); g2 <= (var_numc == "" ? 0d : double.Parse(var_numc, cul)); g2 = g2 + 1, n = g2.ToString(cul))
					{
						c = this.Other.DateTimeParse(_cycles[((int)((n == "" ? 0d : double.Parse(n, cul)) - 1d))].ToString(), dateFormat).ToString(cul);
						b = this.Other.DateTimeParse(_cycles[((int)(n == "" ? 0d : double.Parse(n, cul)))].ToString(), dateFormat).ToString(cul);
						// Ticks to days: 10,000,000 ticks per second, then seconds, minutes and
						// hours. For example, 20240101 to 20240129 gives 28.
						e = ((((b == "" ? 0d : double.Parse(b, cul)) - (c == "" ? 0d : double.Parse(c, cul))) / 10000000d / 60d / 60d / 24d)).ToString(cul);
						
						if ((var_minc == "" ? 0d : double.Parse(var_minc, cul)) > (e == "" ? 0d : double.Parse(e, cul)))
						{
							
							var_minc = e;
						}
						
						if ((var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) < (e == "" ? 0d : double.Parse(e, cul)))
						{
							
							var_maxc = e;
						}
						
						var_avec = (((var_avec == "" ? 0d : double.Parse(var_avec, cul)) + (e == "" ? 0d : double.Parse(e, cul)))).ToString(cul);
					}
					
					// Mean gap, rounded after adding 0.1. Gaps of 27, 28 and 30 sum to 85; 85 / 3
					// + 0.1 = 28.43, which rounds to 28.
					var_avec = System.Math.Round(((var_avec == "" ? 0d : double.Parse(var_avec, cul)) / (var_numc == "" ? 0d : double.Parse(var_numc, cul)) + 0.1)).ToString(cul);
					
					// The score shrinks with fewer gaps and with a wider min/max spread. For 3
					// gaps, min 27 and max 30: 100 * (1 - 0.2/3) * 27/30 * 0.95 + 0.1 = 79.9,
					// which rounds to 80.
					var_nadp = System.Math.Round((100d * (1d - 0.2 / (var_numc == "" ? 0d : double.Parse(var_numc, cul))) * (var_minc == "" ? 0d : double.Parse(var_minc, cul)) / (var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) * 0.95 + 0.1)).ToString(cul);
				}
				// A gap under 21 or over 35 days zeroes the score and skips month filling. This
				// applies only when gaps exist; the single-start case has min and max of 0 and
				// falls through.
				if ((var_minc == "" ? 0d : double.Parse(var_minc, cul)) < 21d || (var_maxc == "" ? 0d : double.Parse(var_maxc, cul)) > 35d)
				{
					if (!CompareEqual(var_numc, "0"))
					{
						
						var_nadp = "0";
						
						return "";
					}
				}
				
				// Earliest cycle start after sorting.
				c = this.Other.DateTimeParse(_cycles[0].ToString(), dateFormat).ToString(cul);
				g = "";
				m = var_curt;
				// Rebuilds var_curt as a zero-padded yyyyMMdd string. Parsing it back strips the
				// time of day, so the range checks compare whole dates.
				g = new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Year.ToString(cul);
				
				if ((new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Month.ToString(cul)).Length.ToString(cul) == "1")
				{
					
					g = (g) + ("0" + (new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Month.ToString(cul)));
				}
				else
				{
					
					g = (g) + (new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Month.ToString(cul));
				}
				
				if ((new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Day.ToString(cul)).Length.ToString(cul) == "1")
				{
					
					g = (g) + ("0" + (new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Day.ToString(cul)));
				}
				else
				{
					
					g = (g) + (new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).Day.ToString(cul));
				}
				
				m = this.Other.DateTimeParse(g, dateFormat).ToString(cul);
				
				a = m;
				
				// m becomes the last day of the current month, using the day count in
				// var_nummonths for that month.
				m = new System.DateTime((long)(m == "" ? 0d : double.Parse(m, cul))).AddYears(0).AddMonths(0).AddDays(((double)(((int[])var_nummonths))[((int)((double)(new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Month) - 1d))] - (double)(new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Day))).Ticks.ToString(cul);
				
				// a becomes the first day of the current month.
				a = new System.DateTime((long)(a == "" ? 0d : double.Parse(a, cul))).AddYears(0).AddMonths(0).AddDays(0d - (new System.DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).Day - 1d)).Ticks.ToString(cul);
				
				// If the earliest start lies after this month, nothing is filled.
				if ((c == "" ? 0d : double.Parse(c, cul)) > (m == "" ? 0d : double.Parse(m, cul)))
				{
					return "";
				}
				// If the earliest start falls inside this month, filling begins the day after it;
				// otherwise it begins at day 1.
				if ((c == "" ? 0d : double.Parse(c, cul)) <= (m == "" ? 0d : double.Parse(m, cul)) && (c == "" ? 0d : double.Parse(c, cul)) >= (a == "" ? 0d : double.Parse(a, cul)))
				{
					
					d = ((new System.DateTime((long)(c == "" ? 0d : double.Parse(c, cul))).Day) + 1d).ToString(cul);
					
					_fillmonth(d);
					return "";
				}
				
				d = "1";
				
				_fillmonth(d);
				
				return "";
			}
			catch (Exception err)
			{
				ShowError(err, "_fillolh");
				return "";
			}
		}
		
		private string _btnselsave_click()
		{
			try
			{
				_sdexport.ShowDialog();
				if (String.Compare(_sdexport.FileName, "") != 0)
				{
					
					// Drops the last four characters, which are taken to be the file extension.
					// The dialog filename is assumed to be at least four characters long.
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
		/// Returns the horoscope text for the element of the date's zodiac sign. The text runs from
		/// that element's heading in var_sgoros up to the next "EOF". The search starts at offset
		/// 70000, so a heading earlier in the text is never found. Any day and month pair not
		/// covered by a branch returns "".
		/// </summary>
		private string _getstihia(string var_dz)
		{
			string a = "";
			string b = "";
			string c = "";
			string d = "";
			string e = "";
			try
			{
				
				c = (-1d).ToString(cul);
				
				a = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Day.ToString(cul);
				
				e = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Month.ToString(cul);
				// Three day/month boundary pairs per element. The pairs are checked in order, so a
				// date that matches an earlier branch never reaches a later one.
				if ((a == "" ? 0d : double.Parse(a, cul)) >= 21d && CompareEqual(e, "4") || (a == "" ? 0d : double.Parse(a, cul)) <= 20d && CompareEqual(e, "5") || (a == "" ? 0d : double.Parse(a, cul)) >= 24d && CompareEqual(e, "8") || (a == "" ? 0d : double.Parse(a, cul)) <= 23d && CompareEqual(e, "9") || (a == "" ? 0d : double.Parse(a, cul)) >= 22d && CompareEqual(e, "12") || (a == "" ? 0d : double.Parse(a, cul)) <= 20d && CompareEqual(e, "1"))
				{
					
					c = var_sgoros.IndexOf("ЗЕМЛЯ", 70000).ToString(cul);
				}
				else if ((a == "" ? 0d : double.Parse(a, cul)) >= 21d && CompareEqual(e, "5") || (a == "" ? 0d : double.Parse(a, cul)) <= 21d && CompareEqual(e, "6") || (a == "" ? 0d : double.Parse(a, cul)) >= 24d && CompareEqual(e, "9") || (a == "" ? 0d : double.Parse(a, cul)) <= 23d && CompareEqual(e, "10") || (a == "" ? 0d : double.Parse(a, cul)) >= 21d && CompareEqual(e, "1") || (a == "" ? 0d : double.Parse(a, cul)) <= 20d && CompareEqual(e, "2"))
				{
					
					c = var_sgoros.IndexOf("ВОЗДУХ", 70000).ToString(cul);
				}
				else if ((a == "" ? 0d : double.Parse(a, cul)) >= 22d && CompareEqual(e, "6") || (a == "" ? 0d : double.Parse(a, cul)) <= 22d && CompareEqual(e, "7") || (a == "" ? 0d : double.Parse(a, cul)) >= 24d && CompareEqual(e, "10") || (a == "" ? 0d : double.Parse(a, cul)) <= 22d && CompareEqual(e, "11") || (a == "" ? 0d : double.Parse(a, cul)) >= 21d && CompareEqual(e, "2") || (a == "" ? 0d : double.Parse(a, cul)) <= 20d && CompareEqual(e, "3"))
				{
					
					c = var_sgoros.IndexOf("ВОДА", 70000).ToString(cul);
				}
				else if ((a == "" ? 0d : double.Parse(a, cul)) >= 21d && CompareEqual(e, "3") || (a == "" ? 0d : double.Parse(a, cul)) <= 20d && CompareEqual(e, "4") || (a == "" ? 0d : double.Parse(a, cul)) >= 23d && CompareEqual(e, "7") || (a == "" ? 0d : double.Parse(a, cul)) <= 23d && CompareEqual(e, "8") || (a == "" ? 0d : double.Parse(a, cul)) >= 23d && CompareEqual(e, "11") || (a == "" ? 0d : double.Parse(a, cul)) <= 21d && CompareEqual(e, "12"))
				{
					
					c = var_sgoros.IndexOf("ОГОНЬ", 70000).ToString(cul);
				}
				if (CompareEqual(c, (-1d).ToString(cul)))
				{
					return "";
				}
				
				// If "EOF" is missing after the heading, d is -1 and the length is negative. The
				// resulting exception is reported through ShowError, and the method returns "".
				d = var_sgoros.IndexOf("EOF", (int)(c == "" ? 0d : double.Parse(c, cul))).ToString(cul);
				
				b = this.Other.SubString(var_sgoros, (int)(c == "" ? 0d : double.Parse(c, cul)), (int)(((d == "" ? 0d : double.Parse(d, cul)) - (c == "" ? 0d : double.Parse(c, cul)))));
				
				return b;
			}
			catch (Exception err)
			{
				ShowError(err, "_getstihia");
				return "";
			}
		}
		
		/// <summary>
		/// Picks the year-cycle text from var_sgoros, searching from offset 100000. The index is
		/// year mod 12, plus 1; for example 2024 gives 2024 - 168*12 = 8, then 9. Index 1 matches
		/// years divisible by 12.
		/// </summary>
		private string _getjapan(string var_dz)
		{
			string a = "";
			string b = "";
			string c = "";
			string d = "";
			try
			{
				
				c = (-1d).ToString(cul);
				
				a = new System.DateTime((long)(var_dz == "" ? 0d : double.Parse(var_dz, cul))).Year.ToString(cul);
				
				a = ((a == "" ? 0d : double.Parse(a, cul)) - System.Math.Floor(((a == "" ? 0d : double.Parse(a, cul)) / 12d)) * 12d).ToString(cul);
				
				a = ((a == "" ? 0d : double.Parse(a, cul)) + 1d).ToString(cul);
				
				bool e = false;
				string g = a;
				// Runs once in practice, since g is never empty. The loop only exits through the
				// break.
				while (true)
				{
					if (g == "1")
					{
						
						c = var_sgoros.IndexOf("ГОД СИНЕЙ ОБЕЗЬЯНЫ", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "2")
					{
						
						c = var_sgoros.IndexOf("ГОД СИНЕГО ПЕТУХА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "3")
					{
						
						c = var_sgoros.IndexOf("ГОД КРАСНОЙ СОБАКИ", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "4")
					{
						
						c = var_sgoros.IndexOf("ГОД КРАСНОГО КАБАНА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "5")
					{
						
						c = var_sgoros.IndexOf("ГОД ЖЕЛТОЙ КРЫСЫ", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "6")
					{
						
						c = var_sgoros.IndexOf("ГОД ЖЕЛТОГО БЫКА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "7")
					{
						
						c = var_sgoros.IndexOf("ГОД БЕЛОГО ТИГРА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "8")
					{
						
						c = var_sgoros.IndexOf("ГОД БЕЛОГО КРОЛИКА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "9")
					{
						
						c = var_sgoros.IndexOf("ГОД ЧЕРНОГО ДРАКОНА", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "10")
					{
						
						c = var_sgoros.IndexOf("ГОД ЧЕРНОЙ ЗМЕИ", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "11")
					{
						
						c = var_sgoros.IndexOf("ГОД СИНЕЙ ЛОШАДИ", 100000).ToString(cul);
						
						e = true;
					}
					else if (g == "12")
					{
						
						c = var_sgoros.IndexOf("ГОД СИНЕЙ ОВЦЫ", 100000).ToString(cul);
						
						e = true;
					}
					if (e || g != "")
					{
						break;
					}
					g = "0";
				}
				if (CompareEqual(c, (-1d).ToString(cul)))
				{
					return "";
				}
				
				d = var_sgoros.IndexOf("EOF", (int)(c == "" ? 0d : double.Parse(c, cul))).ToString(cul);
				
				b = this.Other.SubString(var_sgoros, (int)(c == "" ? 0d : double.Parse(c, cul)), (int)(((d == "" ? 0d : double.Parse(d, cul)) - (c == "" ? 0d : double.Parse(c, cul)))));
				
				return b;
			}
			catch (Exception err)
			{
				ShowError(err, "_getjapan");
				return "";
			}
		}
		
		private string _btncancans_click()
		{
			try
			{
				_getpass.close();
				// After the dialog closes, focus goes to the password box if a name is selected,
				// and otherwise back to the name list.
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
		
		private string _btndelete_click()
		{
			string a = "";
			string b = "";
			string c = "";
			try
			{
				if (_listimport.SelectedIndex.ToString(cul) != (-1d).ToString(cul))
				{
					
					// The plain name is kept in c for the confirmation message; the ".exp"
					// extension is added only for the file path.
					a = ((object)(_listimport.Items[((int)(_listimport.SelectedIndex))])).ToString();
					
					c = a;
					
					b = ((int)MessageBox.Show("Вы уверены, что хотите удалить файл " + a + " ?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)).ToString(cul);
					// 6 is the Yes result of the message box.
					if (CompareEqual(b, "6"))
					{
						
						a = (a) + (".exp");
						System.IO.File.Delete(System.IO.Path.Combine(b4pdir, a));
						
						MessageBox.Show("Файл " + c + " успешно удален!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						
						// Selection events are suppressed so that removing the item does not fire
						// a selection handler while the list is changing.
						_listimport.selectionEvent = false;
						
						_listimport.Items.RemoveAt((int)(_listimport.SelectedIndex));
						
						_listimport.selectionEvent = true;
						// Reselects the first item so the list keeps a selection while any items
						// remain.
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
		
		private string _tbnote_keypress(string var_key)
		{
			try
			{
				
				// Marks the note as changed on the first keystroke.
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
		
		private string _mnexit_click()
		{
			string a = "";
			try
			{
				
				a = ((int)MessageBox.Show("Выйти из программы?", "Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)).ToString(cul);
				if (CompareEqual(a, "6"))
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
		
		private string _mnleg_click()
		{
			try
			{
				
				// Clears the legend by filling it with transColor. Every coordinate is scaled by
				// var_whi, the screen scale factor, from a 240x320 base layout.
				_legend.line(_legend.foreGraphics, 0, 0, (int)(239d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(319d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), transColor, true, true);
				
				_legend.drawString(_legend.foreGraphics, "День сегодня", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(5d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(100d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "День зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(40d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(100d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "Начало предыдущего цикла", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(75d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "Начало следущего цикла", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(110d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(175d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "День овуляции", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(145d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(110d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "Высокая вероятность зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(180d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
				_legend.drawString(_legend.foreGraphics, "Низкая вероятность зачатия", 9d, (int)(45d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(215d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(200d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), (int)(400d * (var_whi == "" ? 0d : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb(-16777216));
				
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
		
		private string _ednewpassrep_keypress(string var_key)
		{
			try
			{
				// Enter (character 13) in the repeated password box submits the new password.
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
