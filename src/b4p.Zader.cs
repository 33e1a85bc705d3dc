/*
 * These are event handlers and helpers for a cycle-tracking screen set, all members of the partial
 * class b4p. One handler reads the current user's 9-character records and the cycle list to show a
 * latest conception date, an estimated due date, a predicted sex and a zodiac sign. The others
 * mask typed passwords, fill a table of cycle starts with lengths and ovulation days, locate or
 * create a dated note record, delete .exp files, close the registration form, and paint one
 * calendar cell. They share string-held numbers (var_whi as the drawing scale, var_curt as the
 * current date in ticks) and the dateFormat field. The handlers switch dateFormat between yyyyMMdd
 * for parsing and dotted formats for display. Every method catches its exceptions, passes them to
 * ShowError and returns "".
 */
using System.Drawing;
using System;
using System.Data;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using Telnorel.EnhancedControls;

namespace Telnorel
{
	public partial class b4p
	{
		/// <summary>
		/// Redraws the _zader form from scratch each time it opens: first the fixed labels with
		/// placeholder values, then the computed values if the data allows, and finally it shows
		/// the form.
		/// </summary>
		private string _mnzader_click()
		// as formmenu handles "click"
		{
			try
			{
				 // Covers the whole label area, (0,0) to (239,319), with transColor before
				 // anything is drawn. Every coordinate in this method is multiplied by var_whi, so
				 // with var_whi "2" the point 165 becomes 330; an empty var_whi gives 0 and
				 // collapses every position to the origin.
				 _zader.line(_zader.foreGraphics, 0, 0, (int)((239) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((319) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), transColor, true, true); 
				 // Labels go in the left column at x = 5, with rows at y = 5, 30, 55 and 80; each
				 // value drawn later uses x = 165 and the same y as its label.
				 _zader.drawString(_zader.foreGraphics, "Последняя дата зачатия:", 9, (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "~Дата наступления родов:", 9, (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "Прогнозируемый пол:", 9, (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "Знак зодиака:", 9, (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 // These placeholders stay on screen when the user has cycle data but no
				 // conception records, because neither branch below runs in that case.
				 _zader.drawString(_zader.foreGraphics, "нет данных", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 _zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				 // var_gort defaults to the current time in ticks; it is overwritten with the due
				 // date only when a due date is computed.
				 var_gort = DateTime.Now.Ticks.ToString(cul); 
				 string var_data = ""; 
				 string var_conc = ""; 
				 string var_rec = ""; 
				 string var_due = ""; 
				 string var_len = ""; 
				 string var_last = ""; 
				 string var_start = ""; 
				 // var_n ends up 5 characters before "]user[" in the data string, which is the start
				 // position handed to _parsedata; if the user is not found, var_n is -6.
				 string var_n = var_sdat.IndexOf("]" + var_suser + "[", 0).ToString(cul); 
				 var_n = ((((var_n == "") ? 0 : double.Parse(var_n, cul)) - 5)).ToString(cul); 
				 // var_data receives the user's record string that follows the "[Data]" tag, read
				 // from the start position computed above.
				 var_data = _parsedata(var_sdat, "[Data]", var_n ); 
				 _zachats.Clear(); 
				 // Lowercasing and then replacing "m" turns the pattern into "yyyyMMdd", so month
				 // is uppercase M and is not read as minutes.
				 dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M"); 
				 var_n = "1"; 
				 // Records are fixed 9-character slices, and the loop count uses integer division.
				 // For example, a 29-character string yields 3 records, and its 2 trailing
				 // characters are ignored.
				 for (double num = double.Parse(var_n, cul); num <= (var_data.Length / 9); num += 1) {
					// Record n starts at offset (n - 1) * 9, so record 1 is at 0 and record 2 is
					// at 9.
					var_rec = Other.SubString(var_data, (int)(((((var_n == "") ? 0 : double.Parse(var_n, cul)) - 1) * 9)), 9); 
					// Only records whose first character is "z" are kept, and from each one the 8
					// characters after that letter are stored in _zachats.
					if (Other.SubString(var_rec, 0, 1) == "z") {
						_zachats.Add((object)(Other.SubString(var_rec, 1, 8))); 
					}
					var_n = (num + 1).ToString(cul); 
				}
				 // After sorting, the code reads the last entry of _zachats as the latest
				 // conception.
				 _zachats.Sort(Other.GetComparer(1)); 
				 // This branch runs when no "c" character appears anywhere in the user's data. It
				 // replaces the placeholder values with "нет циклов" and dashes.
				 if (var_data.IndexOf("c", 0).ToString(cul) == (-1d).ToString(cul)) {
					_zader.line(_zader.foreGraphics, (int)((164) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((4) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((239) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((319) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), transColor, true, true); 
					_zader.drawString(_zader.foreGraphics, "нет циклов", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
					_zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
					_zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
					_zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
				} else if (_zachats.Count.ToString(cul) != "0" && var_data.IndexOf("c", 0).ToString(cul) != (-1d).ToString(cul)) {
					// An empty, zero or negative average cycle length var_avec falls back to 28
					// days.
					if ((var_avec == "" ? 0 : double.Parse(var_avec, cul)) <= 0) {
						var_len = "28"; 
					}
					else {
						 var_len = var_avec; 
					}
					// Erases only the value column, starting at (164,4), so the labels drawn
					// earlier stay visible.
					_zader.line(_zader.foreGraphics, (int)((164) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((4) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((239) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((319) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), transColor, true, true); 
					 // var_conc and var_last hold DateTime tick counts as strings: var_conc is the
					 // latest conception and var_last is the last cycle start. Both depend on the
					 // yyyyMMdd format set just before them.
					 var_conc = Other.DateTimeParse(_zachats[_zachats.Count - 1].ToString(), dateFormat).ToString(cul); 
					 // The format is set to yyyyMMdd again before parsing the last entry of
					 // _cycles, which the code reads as the latest cycle start.
					 dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M"); 
					 var_last = Other.DateTimeParse(_cycles[_cycles.Count - 1].ToString(), dateFormat).ToString(cul); 
					 dateFormat = "dd.mm.yy".ToLower(cul).Replace("m", "M"); 
					 _zader.drawString(_zader.foreGraphics, (new DateTime((long)((var_conc == "") ? 0 : double.Parse(var_conc, cul)))).ToString(dateFormat, cul), 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((5) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
					 // A conception on or before the latest cycle start shows "невозможно" as the
					 // due date. Sex and zodiac get dashes, and var_gort keeps the current time.
					 if ((var_conc == "" ? 0 : double.Parse(var_conc, cul)) <= (var_last == "" ? 0 : double.Parse(var_last, cul))) {
						_zader.drawString(_zader.foreGraphics, "невозможно", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						_zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						_zader.drawString(_zader.foreGraphics, "-", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
					}
					else {
						double conc = (var_conc == "" ? 0 : double.Parse(var_conc, cul)); 
						// If the conception falls within one average cycle after the last start,
						// that start is used as the cycle start var_start.
						if (conc < (new DateTime((long)((var_last == "" ? 0 : double.Parse(var_last, cul))))).AddYears(0).AddMonths(0).AddDays((var_len == "" ? 0 : double.Parse(var_len, cul))).Ticks) {
							var_start = var_last; 
						}
						else {
							var_n = var_len; 
							double step = (var_len == "" ? 0 : double.Parse(var_len, cul)); 
							// Otherwise cycle starts are projected forward in steps of var_len days,
							// up to 600 cycles, until one reaches or passes the conception date. For
							// example, with var_last = 1 Jan, var_len = 28 and var_conc = 10 Feb, the
							// loop stops at 26 Feb.
							for (double days = double.Parse(var_n, cul); (step > 0) ? (days <= (600 * (var_len == "" ? 0 : double.Parse(var_len, cul)))) : (days >= (600 * (var_len == "" ? 0 : double.Parse(var_len, cul)))); days += step) {
								var_start = (new DateTime((long)((var_last == "" ? 0 : double.Parse(var_last, cul))))).AddYears(0).AddMonths(0).AddDays((var_n == "" ? 0 : double.Parse(var_n, cul))).Ticks.ToString(cul); 
								if ((var_start == "" ? 0 : double.Parse(var_start, cul)) >= (var_conc == "" ? 0 : double.Parse(var_conc, cul))) {
									break; 
								}
								var_n = (days + step).ToString(cul); 
							}
							// A projected start that overshot the conception is moved back one
							// cycle, so var_start begins the cycle that contains var_conc; in the
							// example that is 29 Jan. An exact match is kept as is.
							if (CompareEqual(var_start, var_conc) == false) {
								var_start = (new DateTime((long)((var_start == "" ? 0 : double.Parse(var_start, cul))))).AddYears(0).AddMonths(0).AddDays(-((var_len == "" ? 0 : double.Parse(var_len, cul)))).Ticks.ToString(cul); 
							}
						}
						// The ovulation day is taken as 14 days before the next cycle start
						// (var_start + var_len - 14). A conception before that day shows "девочка", and
						// the due date is then counted from the ovulation day.
						if (conc < (new DateTime((long)((var_start == "" ? 0 : double.Parse(var_start, cul))))).AddYears(0).AddMonths(0).AddDays((var_len == "" ? 0 : double.Parse(var_len, cul)) - 14).Ticks) {
							// The due date is ovulation + 266 days. For example, with var_start =
							// 29 Jan and var_len = 28, ovulation falls on 12 Feb and the due date is
							// 5 Nov.
							var_due = (new DateTime((long)((var_start == "" ? 0 : double.Parse(var_start, cul))))).AddYears(0).AddMonths(0).AddDays(((var_len == "" ? 0 : double.Parse(var_len, cul)) - 14) + 266).Ticks.ToString(cul); 
							_zader.drawString(_zader.foreGraphics, "девочка", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						}
						else {
							 // When the conception is on or after the computed ovulation day, the
							 // due date is the conception date plus 266 days and "мальчик" is
							 // shown.
							 var_due = new DateTime((long)((var_conc == "" ? 0 : double.Parse(var_conc, cul)))).AddYears(0).AddMonths(0).AddDays(266).Ticks.ToString(cul); 
							 _zader.drawString(_zader.foreGraphics, "мальчик", 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((55) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						}
						_zader.drawString(_zader.foreGraphics, (new DateTime((long)((var_due == "" ? 0 : double.Parse(var_due, cul))))).ToString(dateFormat, cul), 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						// The zodiac sign comes from _zodiac applied to the due date's tick
						// string.
						_zader.drawString(_zader.foreGraphics, _zodiac(var_due), 9, (int)((165) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((400) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black); 
						// var_gort takes the due date's ticks only on this path.
						var_gort = var_due; 
					}
				}
				// Restores yyyyMMdd on every non-throwing path, since this method changed
				// dateFormat to a display format.
				dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M"); 
				_zader.show(); 
				return "";
			} catch(Exception e) {
				ShowError(e, "_mnzader_click");
				return "";
			}
		}// End of _mnzader_click

		/// <summary>
		/// Keeps the real password in var_password and shows the box as asterisks of the same
		/// length. Setting handled to true stops the control from inserting the typed key itself.
		/// </summary>
		private string _edpass_keypress(string var_key)
		// as forms handles "keypress"
		{
			string sTmp = "";
			try
			{
				 sTmp = _edpass.Text.Length.ToString(cul);
				 // Editing is allowed only with the caret at the end of the text. A key pressed
				 // anywhere else is swallowed and changes nothing.
				 if (CompareEqual(_edpass.SelectionStart.ToString(cul), sTmp) == false) {
					 _edpass.handled = true; 
					 return "";
				}
				 // Character code 8 is backspace. It removes the last character of var_password,
				 // using the box length as the index, which works because the masked Text always
				 // has the same length as var_password; an empty box is left alone.
				 if (((int)var_key[0]).ToString(cul) == "8") {
					 if ((sTmp == "" ? 0 : double.Parse(sTmp, cul)) > 0) {
						var_password = var_password.Remove((int)((((sTmp == "") ? 0 : double.Parse(sTmp, cul)) - 1)), 1); 
					}
				}
				 else if (((int)var_key[0]).ToString(cul) == "13") {
					 // Character code 13 is Enter, which submits through _btnok_click only when a
					 // name is selected in _cbname. With no selection the handler returns without
					 // setting handled.
					 if (_cbname.SelectedIndex.ToString(cul) != (-1d).ToString(cul)) {
						 _edpass.handled = true; 
						 _btnok_click(); 
					}
					 return "";
				}
				 else {
					 var_password += var_key; 
				}
				 _edpass.handled = true; 
				 // Rebuilds the mask. For example, with var_password "ab", typing "c" makes it
				 // "abc" and the box shows "***", and the caret is then moved to the end.
				 _edpass.Text = Other.SubString(new string(' ', var_password.Length), 0, var_password.Length).Replace(" ", "*"); 
				 _edpass.SelectionStart = _edpass.Text.Length; 
				 return "";
			} catch(Exception e) {
				ShowError(e, "_edpass_keypress");
				return "";
			}
		}// End of _edpass_keypress

		/// <summary>
		/// Fills _tbllist with one row per entry of _cycles, in list order, and shows the _list
		/// form.
		/// </summary>
		private string _mnlist_click()
		// as formmenu handles "click"
		{
			string var_length = "";
			string var_next = "";
			string var_start = "";
			string var_days = "";
			string var_row = "";
			string var_ovul = "";
			string var_begin = "";
			try
			{
				 // The three columns (start, length, ovulation), with widths scaled by var_whi,
				 // are added only while the table has no columns, so repeated openings do not
				 // duplicate them.
				 if (_tbllist.dataTable.Columns.Count.ToString(cul) == "0") {
					_tbllist.AddCol(typeof(string), "Начало", (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), false); 
					_tbllist.AddCol(typeof(string), "Длина", (int)((50) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), false); 
					 _tbllist.AddCol(typeof(string), "Овуляция", (int)((80) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), false); 
				}
				 // Rows from an earlier opening are cleared and the change is accepted before the
				 // table is refilled.
				 _tbllist.dataTable.Clear(); 
				 _tbllist.dataTable.AcceptChanges(); 
				 var_row = "1"; 
				 for (double row = double.Parse(var_row, cul); row <= _cycles.Count; row += 1) {
					dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M"); 
					// Each entry of _cycles is parsed with yyyyMMdd into ticks and then shown as
					// "dd.MM.yyyy" in the start column.
					var_start = Other.DateTimeParse(_cycles[(int)(((((var_row == "") ? 0 : double.Parse(var_row, cul)) - 1)))].ToString(), dateFormat).ToString(cul); 
					dateFormat = "dd.mm.yyyy".ToLower(cul).Replace("m", "M"); 
					var_begin = (new DateTime((long)((var_start == "") ? 0 : double.Parse(var_start, cul))).ToString(dateFormat, cul)); 
					 if (!CompareEqual(_cycles.Count.ToString(cul), var_row)) {dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M"); 
						var_start = Other.DateTimeParse(_cycles[(int)(((((var_row == "") ? 0 : double.Parse(var_row, cul)) - 1)))].ToString(), dateFormat).ToString(cul); 
						var_next = Other.DateTimeParse(_cycles[(int)((((var_row == "") ? 0 : double.Parse(var_row, cul))))].ToString(), dateFormat).ToString(cul); 
						// A tick is 100 ns, so one day is 10,000,000 × 60 × 60 × 24 =
						// 864,000,000,000 ticks. Two starts 28 days apart therefore differ by
						// 24,192,000,000,000 ticks, which gives "28".
						var_days = ((((var_next == "") ? 0 : double.Parse(var_next, cul)) - ((var_start == "") ? 0 : double.Parse(var_start, cul))) / 10000000 / 60 / 60 / 24).ToString(cul); 
						var_length = var_days; 
						 // Ovulation for a row is taken as 14 days before the next cycle start.
						 var_next = new DateTime((long)((var_next == "") ? 0 : double.Parse(var_next, cul))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul); 
						 dateFormat = "dd.mm.yyyy".ToLower(cul).Replace("m", "M"); 
						 var_ovul = (new DateTime((long)((var_next == "") ? 0 : double.Parse(var_next, cul))).ToString(dateFormat, cul)); 
					}
					else {
						// The last row has no following start, so its length and ovulation cells
						// are left empty.
						var_length = ""; 
						var_ovul = ""; 
					}
					_tbllist.AddRow(var_begin, var_length, var_ovul); 
					var_row = (row + 1).ToString(cul); 
				}
				 _list.show(); 
				 return "";
			} catch(Exception ex) {
				ShowError(ex, "_mnlist_click");
				return "";
			}
		}// End of _mnlist_click

		/// <summary>
		/// Finds the note record for the current user and the date in var_curt, creating an empty
		/// one if none exists. The record is left in var_olds; the method itself always returns "".
		/// </summary>
		private string _loadnote()
		{
			string var_note = "";
			string var_pos = "";
			string var_len = "";
			try
			{
				 // Notes are stored in one string as records of the form
				 // "[User]name[Date]yyyyMMdd[Note]text[End]", the key every reader of notes expects.
				 dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M");
				 var_pos = var_snotes.IndexOf("[User]" + var_suser + "[Date]" + (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).ToString(dateFormat, cul), 0).ToString(cul); 
				 if (CompareEqual(var_pos, (-1d).ToString(cul))) {
					// With no match, an empty record is built, appended to var_snotes and also
					// kept in var_olds.
					var_olds = "[User]" + var_suser + "[Date]" + (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).ToString(dateFormat, cul) + "[Note][End]"; 
					var_snotes += var_olds; 
				}
				else {
					 // The extra 11 characters are the lengths of "[Note]" (6) and "[End]" (5).
					 // For user "ann", the key "[User]ann[Date]" plus 8 date digits is 23
					 // characters, so var_len becomes 34.
					 var_len = (("[User]" + var_suser + "[Date]" + (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).ToString(dateFormat, cul)).Length + 11).ToString(cul); 
					 var_note = _parsedata(var_snotes, "[Note]" , var_pos ); 
					 var_len = ((((var_len == "") ? 0 : double.Parse(var_len, cul)) + var_note.Length)).ToString(cul); 
					 // The note length is added to give the whole record. For example, note "hi"
					 // makes 36 characters from var_pos, and var_olds receives exactly that
					 // record.
					 var_olds = Other.SubString(var_snotes, (int)((((var_pos == "") ? 0 : double.Parse(var_pos, cul)))), (int)((((var_len == "") ? 0 : double.Parse(var_len, cul))))); 
				}
				 return "";
			} catch(Exception e) {
				ShowError(e, "_loadnote");
				return "";
			}
		}// End of _loadnote

		/// <summary>
		/// Deletes every file that the search for "*.exp" reports; with no matches the loop body
		/// does not run.
		/// </summary>
		private string _delallexpfiles()
		{
			string s = "";
			string a = "";
			string b = "";
			try
			{
				 _finds.Clear(); 
				 // Other.FileSearch is given the name of the _finds list to fill, and its return
				 // value is used as the match count.
				 b = Other.FileSearch("_finds", "", "*.exp").ToString(cul); 
				 a = "0"; 
				 for (double c = double.Parse(a, cul); c <= (((b == "") ? 0 : double.Parse(b, cul)) - 1); c += 1) {
					s = System.IO.Path.GetFileName(_finds[(int)((((a == "") ? 0 : double.Parse(a, cul))))].ToString()); 
					 // Only the file name of each match is kept, and the file deleted is that name
					 // joined to b4pdir. The first failing delete stops the loop and goes to
					 // ShowError.
					 System.IO.File.Delete(System.IO.Path.Combine(b4pdir, s)); 
					 a = (c + 1).ToString(cul); 
				}
				 return "";
			} catch(Exception e) {
				ShowError(e, "_delallexpfiles");
				return "";
			}
		}// End of _delallexpfiles

		/// <summary>
		/// Closes the registration form, then chooses where focus goes next.
		/// </summary>
		private string _btncancreg_click()
		// as button handles "click"
		{
			try
			{
				 _register.close(); 
				 // If _main's ForeLayer reads as anything but "false", the input panel is disabled
				 // and _main takes focus. Otherwise focus goes to the password box when a name is
				 // selected, or else to the name list.
				 if (_main.ForeLayer.ToString(cul).ToLower(cul) != "false") {
					 inputPanel.Enabled = false; 
					 _main.Focus(); 
				}
				else if (_cbname.SelectedIndex >= 0) {
					_edpass.Focus(); 
				}
				else {
					_cbname.Focus(); 
				}
				 return "";
			} catch(Exception e) {
				ShowError(e, "_btncancreg_click");
				return "";
			}
		}// End of _btncancreg_click
		/// <summary>
		/// Рисует квадратик в календаре (ячейка 30х30)
		/// </summary>
		
		private string _fillday(string var_d, string var_c)
		{
			string sDay = "";
			string sWeek = "";
			string sTmp = "";
			try
			{
				 // Draws one 30-pixel cell for day var_d of var_curt's month, filled with var_c
				 // read as a packed ARGB integer; a colour of "0" draws nothing.
				 if (!CompareEqual(var_c, "0")) {
					 // sTmp is the value _checkfirstday returns for day 1, and sDay is the same
					 // for var_d; sDay is used as the cell's column.
					 sTmp = _checkfirstday("1", (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).Month.ToString(cul), (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).Year.ToString(cul)); 
					 sDay = _checkfirstday(var_d, (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).Month.ToString(cul), (new DateTime((long)((var_curt == "") ? 0 : double.Parse(var_curt, cul)))).Year.ToString(cul)); 
					 // sWeek is the calendar row. For example, with var_d = 10 and sTmp = 3,
					 // floor((10 + 3 - 2) / 7) + 1 = 2.
					 sWeek = ((System.Math.Floor(((((var_d == "") ? 0 : double.Parse(var_d, cul)) + ((sTmp == "") ? 0 : double.Parse(sTmp, cul))) - 2) / 7)) + 1).ToString(cul); 
					 // The cell spans (var_cx + (sDay - 1) × 30 + 1, same for y) to (var_cx + sDay
					 // × 30, same for y), scaled by var_whi. Subtracting (var_whi - 1) from the
					 // start keeps that 1-pixel border at any scale: with var_cx 0, sDay 1 and
					 // var_whi 2, x runs from 1 to 60.
					 _main.line(_main.foreGraphics, (int)(((((var_cx == "") ? 0 : double.Parse(var_cx, cul)) + (((sDay == "") ? 0 : double.Parse(sDay, cul)) - 1) * 30 + 1) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))) - (((var_whi == "") ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((((var_cy == "") ? 0 : double.Parse(var_cy, cul)) + (((sWeek == "") ? 0 : double.Parse(sWeek, cul)) - 1) * 30 + 1) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))) - (((var_whi == "") ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_cx == "") ? 0 : double.Parse(var_cx, cul)) + ((sDay == "") ? 0 : double.Parse(sDay, cul)) * 30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy == "") ? 0 : double.Parse(var_cy, cul)) + ((sWeek == "") ? 0 : double.Parse(sWeek, cul)) * 30) * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((((var_c == "") ? 0 : double.Parse(var_c, cul))))), true, true); 
				}
				 return "";
			} catch(Exception e) {
				ShowError(e, "_fillday");
				return "";
			}
		}// End of _fillday
	}
}// End of Class
