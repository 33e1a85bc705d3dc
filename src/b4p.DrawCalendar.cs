/*
 * Builds and paints a month calendar screen and handles its context menu, cycle confirmation and
 * data import. The info captions cover cycle day, next cycle, ovulation, conception chance, due
 * date and a note. Dates pass between methods as DateTime tick counts held in strings such as
 * var_curt. They are parsed with Double.Parse and the culture cul, and an empty string reads as
 * zero. Each method catches its own exceptions, reports them through ShowError and returns an
 * empty string, except _btnimport_click, which re-enters itself once to show a file error.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using FormLib;
using Bitwise;
using CryptoDevice;
using BinaryFile;
using Telnorel.EnhancedControls;

namespace Telnorel
{
	public partial class b4p
	{
		/// <summary>
		/// Fills the month and year boxes, draws the red frames and weekday headers, then hands
		/// var_curt to _refreshcalendar, _refreshcontrol and _showtodayinfo to fill in the days and
		/// the info panel.
		/// </summary>
		private string _drawcalendar()
		{
			try {

				System.Double var_hi;
				System.String var_lns;
				System.String var_celw;
				System.Double var_i;
				System.String var_j;
				System.Double var_k;
				// var_lns is an extra x offset, in unscaled units, for the weekday headers: 4 when
				// cPPC is "true", 0 otherwise, and 2 when cPPC is "true" and the scale var_whi is
				// above 1.
				if (cPPC == "true")
				{
					var_lns = "4";
				}
				else
				{
					var_lns = "0";
				}
				if ((cPPC == "true" && (((var_whi==""?0:Double.Parse(var_whi,cul))) > ((1))))) {
					var_lns = "2";
				}
				// The soft input panel is switched off here; _edpass_gotfocus switches it back on
				// when the password box gains focus.
				inputPanel.Enabled = false;
				Cursor.Current = Cursors.WaitCursor;
				_ibtnleft.Visible = true;
				_ibtnright.Visible = true;
				_cbmonth.Visible = true;
				_cbyear.Visible = true;
				_btntoday.Visible = true;
				_mnleg.Enabled = true;
				_mncalc.Enabled = true;
				_mnexport.Enabled = true;
				_mnimport.Enabled = true;
				_mnnotes.Enabled = true;
				_mngors.Enabled = true;
				// The captions are joined with CR LF so each label sits on its own line; the last
				// caption, the note, has no trailing break.
				_lbinfocap.Text = "Дата:"+(('\r').ToString(cul))+(('\n').ToString(cul));
				_lbinfocap.Text = (_lbinfocap.Text)+("День цикла:"+(('\r').ToString(cul))+(('\n').ToString(cul)));
				_lbinfocap.Text = (_lbinfocap.Text)+("След. цикл:"+(('\r').ToString(cul))+(('\n').ToString(cul)));
				_lbinfocap.Text = (_lbinfocap.Text)+("След. овуляция:"+(('\r').ToString(cul))+(('\n').ToString(cul)));
				_lbinfocap.Text = (_lbinfocap.Text)+("Вер-сть зачатия:"+(('\r').ToString(cul))+(('\n').ToString(cul)));
				_lbinfocap.Text = (_lbinfocap.Text)+("~Дата родов**:"+(('\r').ToString(cul))+(('\n').ToString(cul)));
				_lbinfocap.Text = (_lbinfocap.Text)+("Заметка:");
				// var_k drives the loop while var_j carries the same index as a string, set to
				// var_k + 1 after each add.
				var_j = "0";
				// Twelve month names, indexes 0 to 11, which match Month minus 1 below.
				for (var_k = Double.Parse(var_j,cul); var_k <= 11; var_k = var_k + 1) {
					_cbmonth.Items.Add(((string[])var_months)[(int)((var_j==""?0:Double.Parse(var_j,cul)))] ?? "");
					var_j = (var_k + 1).ToString(cul);
				}
				// var_rc stays "true" while the month and year boxes are filled and selected, and
				// returns to "false" once both selections are set.
				var_rc = "true";
				// var_curt is a tick count, so Month - 1 gives the list index: March gives index
				// 2.
				_cbmonth.SelectedIndex = (int)((new System.DateTime((long)(var_curt==""?0:Double.Parse(var_curt,cul))).Month-1));
				// Adds the years 2000 through 2050 as 51 entries, so SelectedIndex is Year - 2000;
				// for example, 2024 gives index 24.
				var_celw = "2000";
				var_j = "0";
				for (var_i = Double.Parse(var_j,cul); var_i <= 50; var_i = var_i + 1) {
					_cbyear.Items.Add(var_celw);
					var_celw = (((var_celw==""?0:Double.Parse(var_celw,cul))+1)).ToString(cul);
					var_j = (var_i + 1).ToString(cul);
				}
				_cbyear.SelectedIndex = (int)((new System.DateTime((long)(var_curt==""?0:Double.Parse(var_curt,cul))).Year-2000));
				var_rc = "false";
				_main.ForeLayer = true;
				_flb.SetFontStyle((Control)(CEnhancedObject.GetControlStringOrRef("Main")),true,false,false,false);
				_flb.SetFontStyle((Control)CEnhancedObject.GetControlStringOrRef("cbMonth"),true,false,false,false);
				_flb.SetFontStyle((Control)CEnhancedObject.GetControlStringOrRef("cbYear"),true,false,false,false);
				// The old "_contmenu" entry is removed before the Add, so the key maps to the
				// newly created menu.
				htControls.Remove("_contmenu");
				_contmenu = new FormLib.ContextMenu();
				htControls.Add("_contmenu", _contmenu);
				if (!(CEnhancedObject.htShemotAzamim.Contains(_contmenu)))
					CEnhancedObject.htShemotAzamim.Add(_contmenu,"_contmenu");
				_contmenu.Click += new System.EventHandler(CEnhancedObject.MetapelEruim);
				_flb.AddContextMenu((Control)CEnhancedObject.GetControlStringOrRef("Main"),_contmenu.Value);
				_formmenu();
				if ((((var_whi==""?0:Double.Parse(var_whi,cul))) > ((1)))) {
					var_gh = "536";
				}
				// Three red outlines run from corner to corner of the gw by gh area, each one
				// pixel further in than the last.
				_main.line(_main.foreGraphics,0,0,(int)((((var_gw==""?0:Double.Parse(var_gw,cul))-(1)))),(int)((((var_gh==""?0:Double.Parse(var_gh,cul))-(1)))),Color.Red,true,false);
				_main.line(_main.foreGraphics,1,1,(int)((((var_gw==""?0:Double.Parse(var_gw,cul))-(2)))),(int)((((var_gh==""?0:Double.Parse(var_gh,cul))-(2)))),Color.Red,true,false);
				_main.line(_main.foreGraphics,2,2,(int)((((var_gw==""?0:Double.Parse(var_gw,cul))-(3)))),(int)((((var_gh==""?0:Double.Parse(var_gh,cul))-(3)))),Color.Red,true,false);
				// Outlines the calendar grid, 210 by 180 units from (cx, cy), scaled by var_whi.
				// For example, cx 15, cy 40 and whi 2 give (30, 80) to (450, 440). The next call
				// draws one unit wider on each side.
				_main.line(_main.foreGraphics,(int)((var_cx==""?0:Double.Parse(var_cx,cul))*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)((var_cy==""?0:Double.Parse(var_cy,cul))*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)(((var_cx==""?0:Double.Parse(var_cx,cul))+210)*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)(((var_cy==""?0:Double.Parse(var_cy,cul))+180)*(var_whi==""?0:Double.Parse(var_whi,cul))),Color.Red,true,false);
				_main.line(_main.foreGraphics,(int)(((var_cx==""?0:Double.Parse(var_cx,cul))-1)*(var_whi==""?0:Double.Parse(var_whi,cul))),
				(int)(((var_cy==""?0:Double.Parse(var_cy,cul))-1)*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)(((var_cx==""?0:Double.Parse(var_cx,cul))+211)*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)(((var_cy==""?0:Double.Parse(var_cy,cul))+
				181)*(var_whi==""?0:Double.Parse(var_whi,cul))),Color.Red,true,false);
				// With a scale above 1, two more inset frames and a grid outline one pixel wider
				// are added, so the thin lines stay visible.
				if ((((var_whi==""?0:Double.Parse(var_whi,cul)))>((1)))) {
					_main.line(_main.foreGraphics,3,3,(int)((((var_gw==""?0:Double.Parse(var_gw,cul))-(4)))),(int)((((var_gh==""?0:Double.Parse(var_gh,cul))-(4)))),Color.Red,true,false);
					_main.line(_main.foreGraphics,4,4,(int)((((var_gw==""?0:Double.Parse(var_gw,cul))-(5)))),(int)((((var_gh==""?0:Double.Parse(var_gh,cul))-(5)))),Color.Red,true,false);
					_main.line(_main.foreGraphics,(int)((var_cx==""?0:Double.Parse(var_cx,cul))*(var_whi==""?0:Double.Parse(var_whi,cul))-1),(int)((var_cy==""?0:Double.Parse(var_cy,cul))*(var_whi
					==""?0:Double.Parse(var_whi,cul))-1),(int)(((var_cx==""?0:Double.Parse(var_cx,cul))+210)*(var_whi==""?0:Double.Parse(var_whi,cul))+1),(int)(((var_cy==""?0:
					Double.Parse(var_cy,cul))+180)*(var_whi==""?0:Double.Parse(var_whi,cul))+1),Color.Red,true,false);
					var_gh = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-52).ToString(cul);
				}
				var_j = "0";
				// Draws seven weekday names, indexes 0 to 6, in size 10 at x = (cx + lns + 4 +
				// 30·j)·whi and y = (cy − 18)·whi. For example, cx 10, lns 4 and whi 1 put index 1
				// at x 48.
				for (var_hi = Double.Parse(var_j,cul); var_hi <= 6; var_hi = var_hi + 1) {
					_main.drawString(_main.graphics,((string[])var_weekdays)[(int)((var_j==""?0:Double.Parse(var_j,cul)))] ?? "",10,
					(int)(((var_cx==""?0:Double.Parse(var_cx,cul))+(var_lns==""?0:Double.Parse(var_lns,cul))+4+(30*(var_j==""?0:Double.Parse(var_j,cul))))*(var_whi==""?0:Double.Parse(var_whi,cul))),
					(int)(((var_cy==""?0:Double.Parse(var_cy,cul))-18)*(var_whi==""?0:Double.Parse(var_whi,cul))),(int)(400*(var_whi==""?0:Double.Parse(var_whi,cul))),
					(int)(400*(var_whi==""?0:Double.Parse(var_whi,cul))),Color.Black);
					var_j = (var_hi + 1).ToString(cul);
				}
				_refreshcalendar(var_curt);
				_refreshcontrol(var_curt);
				_showtodayinfo();
				return "";
			} catch (Exception E) {
				ShowError(E,"_drawcalendar");
				return "";
			}
		}

		/// <summary>
		/// Returns the projected next cycle start and the days left, or an empty string when
		/// _cycles is empty or var_curt falls before the first recorded start.
		/// </summary>
		private string _getnextcycle()
		{
			try {

				System.String var_i;
				System.String var_d;
				System.String var_t;
				System.String var_today;
				System.Double var_j;
				int var_cyclescount = _cycles.Count;
				if ((var_cyclescount).ToString(cul) == "0") {
					return "";
				}
				// Lower-casing and then replacing m with M yields "yyyyMMdd", so the pattern reads
				// months, not minutes.
				dateFormat = "yyyymmdd".ToLower(cul).Replace("m","M");
				var_t = (Other.DateTimeParse(_cycles[0].ToString(),dateFormat)).ToString(cul);
				if (((var_curt==""?0:Double.Parse(var_curt,cul))<((var_t==""?0:Double.Parse(var_t,cul)))) == true) {
					return "";
				}
				var_t = (Other.DateTimeParse(_cycles[(int)((_cycles.Count-1))].ToString(),dateFormat)).ToString(cul);
				// On or after the last recorded start, the date steps forward by the average
				// length var_avec, or by 28 days when that is "0". It stops at the first date past
				// var_curt, within at most 10001 steps.
				if (((var_curt==""?0:Double.Parse(var_curt,cul))>=((var_t==""?0:Double.Parse(var_t,cul)))) == true) {
					if (CompareEqual(var_avec,"0") == true) {
						var_d = "28";
					} else {
						var_d = var_avec;
					}
					var_i = "0";
					for (var_j = Double.Parse(var_i,cul); var_j <= 10000; var_j = var_j + 1) {
						var_t = (new System.DateTime((long)((var_t==""?0:Double.Parse(var_t,cul))))).AddYears(0).AddMonths(0).AddDays((var_d==""?0:Double.Parse(var_d,cul))).Ticks.ToString(cul);
						if (((var_t==""?0:Double.Parse(var_t,cul))>((var_curt==""?0:Double.Parse(var_curt,cul))))
						== true) {
							break;
						}
						var_i = (var_j + 1).ToString(cul);
					}
				} else {
					// Here var_curt lies between the first and last starts, so the backward scan
					// stops at some index below Count − 1. The entry i + 1 that it reads is then
					// always present, and it is the next start after var_curt.
					var_i = (((_cycles.Count-1))).ToString(cul);
					for (var_j = Double.Parse(var_i,cul); var_j >= 0; var_j = var_j + -1) {
						var_t = (Other.DateTimeParse(_cycles[(int)((var_i==""?0:Double.Parse(var_i,cul)))].ToString(),dateFormat)).ToString(cul);
						if (((var_curt==""?0:Double.Parse(var_curt,cul))>=((var_t==""?0:Double.Parse(var_t,cul)))) == true) {
							var_t = (Other.DateTimeParse(_cycles[(int)((((var_i==""?0:Double.Parse(var_i,cul))+1)))].ToString(),dateFormat)).ToString(cul);
							break;
						}
						var_i = (var_j - 1).ToString(cul);
					}
				}
				// The tick difference is read as a DateTime from year 1, so DayOfYear − 1 is the
				// day count: a 5-day gap gives January 6, DayOfYear 6, and 5 days.
				var_d = (((var_t==""?0:Double.Parse(var_t,cul))-(var_curt==""?0:Double.Parse(var_curt,cul)))).ToString(cul);
				var_d = ((new System.DateTime((long)((var_d==""?0:Double.Parse(var_d,cul)))))).DayOfYear.ToString(cul);
				var_today = (((var_d==""?0:Double.Parse(var_d,cul))-(1))).ToString(cul);
				dateFormat = "dd.mm.yy".ToLower(cul).Replace("m","M");
				// The result is the date as dd.MM.yy, two spaces, "чер.", the day count and "дн.".
				return (new System.DateTime((long)(var_t==""?0:Double.Parse(var_t,cul)))).ToString(dateFormat,cul)
						+"  чер. "+var_today+" дн.";
			} catch (Exception E) {
				ShowError(E,"_getnextcycle");
				return "";
			}
		}

		/// <summary>
		/// Matches the menu's selected caption against the five menu captions, runs the matching
		/// action, then rebuilds the menu with _formmenu. The loop runs at most twice: an empty
		/// caption is replaced by "0", which is non-empty and breaks on the next pass.
		/// </summary>
		private string _contmenu_click()
		{
			try {

				System.String var_tmp;
				bool var_ret;
				var_ret = false;
				var_tmp = _contmenu.SelectedText;
				while (true) {
					if (var_tmp == "Добавить цикл...") {
						_setcycle(var_curt, "true");
						var_ret = true;
					} else if (var_tmp == "Добавить зачатие...") {
						_setzachat(var_curt, "true");
						var_ret = true;
					} else if (var_tmp == "Удалить цикл...") {
						_setcycle(var_curt, "false");
						var_ret = true;
					} else if (var_tmp == "Удалить зачатие...") {
						_setzachat(var_curt, "false");
						var_ret = true;
					} else if (var_tmp == "Заметка...") {
						_setnote();
						var_ret = true;
					} 
					if (var_ret == true || !(var_tmp == "")) {
						break;
					}
					var_tmp = "0";
				}
				_formmenu();
				return "";
			} catch (Exception E) {
				ShowError(E,"_contmenu_click");
				return "";
			}
		}

		/// <summary>
		/// Asks the user to confirm adding (var_ad "true") or removing a cycle on the date shown
		/// from var_curt. It passes the change to _parseuserdat with kind "c" only when the answer
		/// is Yes, which casts to 6.
		/// </summary>
		private string _setcycle(string var_t, string var_ad)
		{
			try {

				System.String var_m;
				if (CompareEqual(var_ad,"true")) {
					var_m = ((int)System.Windows.Forms.MessageBox.Show("Добавить цикл "+_parsedate(var_curt)+"?","Внимание!",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
					if (CompareEqual(var_m,"6")) {
						_parseuserdat(var_t, var_ad, "c");
					}
				} else {
					var_m = ((int)System.Windows.Forms.MessageBox.Show("Удалить цикл "+_parsedate(var_curt)+"?","Внимание!",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
					if (CompareEqual(var_m,"6")) {
						_parseuserdat(var_t, var_ad, "c");
					}
				}
				return "";
			} catch (Exception E) {
				ShowError(E,"_setcycle");
				return "";
			}
		}

		private string _cbname_selectionchanged(string var_index, string var_value)
		{
			try {

				// OK stays disabled only when var_sreg is empty and var_strial is "0"; in every
				// other case OK is enabled, and delete is always enabled.
				if (CompareEqual(var_sreg,"")) {
					if (CompareEqual(var_strial,"0")) {
						_btnok.Enabled = false;
					} else {
						_btnok.Enabled = true;
					}
				} else {
					_btnok.Enabled = true;
				}
				_btndel.Enabled = true;
				return "";
			} catch (Exception E) {
				ShowError(E,"_cbname_selectionchanged");
				return "";
			}
		}

		// vars: err_btnimport_click; 
		private string _btnimport_click()
		{
			// The locals are declared outside the try so the catch can copy them into localVars
			// before re-entering.
			System.String var_all = "";
			System.String var_path = "";
			System.String var_str = "";
			System.String var_msg = "";
			System.String var_notes = "";
			System.String var_dif = "";
			int err_subroutine_pointer=0;
			try {
				// A value of 1 means the previous call failed after opening began; this call
				// clears the flag, shows the open error and returns without importing.
				if (err_btnimport_click == 1) {
					err_btnimport_click = 0;
					((int)System.Windows.Forms.MessageBox.Show("Невозможно открыть файл!","Ошибка!",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Exclamation,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
					return "";
				}
				// From here on, any exception sets err_btnimport_click and re-enters this method,
				// so the user sees the message above instead of ShowError.
				err_subroutine_pointer = 1;
				
				// Runs only with a list item selected; text in _edimport overrides the selected
				// name, and ".exp" is appended before the name is combined with b4pdir.
				if ((_listimport.SelectedIndex).ToString(cul) != (-1).ToString(cul)) {
					if (_edimport.Text == "") {
						var_path = _listimport.Items[_listimport.SelectedIndex].ToString();
					} else {
						var_path = _edimport.Text;
					}
					var_path = var_path+".exp";
					// The buffer is sized to the file length before the user confirms, so a
					// missing file fails here and takes the re-entry path.
					var_all = (new FileInfo(Path.Combine(b4pdir,var_path))).Length.ToString(cul);
					var_dats = new System.Byte[(int)((var_all==""?0:Double.Parse(var_all,cul)))];
					var_msg = ((int)System.Windows.Forms.MessageBox.Show("Все текущие данные о циклах, зачатиях и заметки будут удалены!\r\nПродолжить?","Внимание!",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
					if (CompareEqual(var_msg,"6")) {
						htStreams.Add("f2", new CStreamRandom(Path.Combine(b4pdir,var_path),System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.ReadWrite));
						htControls.Remove("_file");
						_file = new BinaryFile.BinaryFile((System.IO.Stream)htStreams["f2"], true);
						htControls.Add("_file", _file);
						if (!(CEnhancedObject.htShemotAzamim.Contains(_file)))
							CEnhancedObject.htShemotAzamim.Add(_file,"_file");
						_file.ReadBytes((byte[])var_dats, (int)((var_all==""?0:Double.Parse(var_all,cul))));
						var_str = _bit.BytesToString((byte[])var_dats, 0, (int)((var_all==""?0:Double.Parse(var_all,cul))));
						// The file holds cycle data, one CR, then the notes. For "abc\rxyz", dif
						// is 3, so notes start at 4 with length 7 − 3 − 1 = 3, giving "xyz", and
						// the data is "abc".
						var_dif = (var_str.IndexOf(('\r').ToString(cul),0)).ToString(cul);
						if (CompareEqual(var_dif,(-1).ToString(cul)) == false) {
							var_notes = Other.SubString(var_str, (int)((((var_dif==""?0:Double.Parse(var_dif,cul))+1))), (int)((var_str.Length - (var_dif==""?0:Double.Parse(var_dif,cul)) - 1)));
							var_str = Other.SubString(var_str, 0, (int)((var_dif==""?0:Double.Parse(var_dif,cul))));
						} else {
							var_notes = "";
						}
						// The stream is closed and unregistered before the replacement data is
						// written.
						if (htStreams.Contains("f2")) {
							((IStream)htStreams["f2"]).Close();
							htStreams.Remove("f2");
							System.GC.Collect();
						}
						// The cycle data and the notes each replace the current set and are saved,
						// matching the warning that current data is deleted.
						_replacesdat(var_str);
						_writesdat();
						_replacesn(var_notes);
						_savesnotes();
						((int)System.Windows.Forms.MessageBox.Show("Данные успешно импортированы!","",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Exclamation,System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
						_import.close();
						_main.Focus();
						_refreshcalendar(var_curt);
					} else {
						_listimport.Focus();
					}
				}
				return "";
			} catch (Exception E) {
				// The stream is closed here too, so the re-entered call finds no "f2" entry left
				// in htStreams.
				if (htStreams.Contains("f2")) { ((IStream)htStreams["f2"]).Close(); htStreams.Remove("f2"); }
				if (err_subroutine_pointer > 0) {
					err_btnimport_click = err_subroutine_pointer;
					localVars = new System.String[] { var_all, var_path, var_str, var_msg, var_notes, var_dif };
					return _btnimport_click();
				}
				
				ShowError(E,"_btnimport_click");
				return "";
			}
		}

		private string _edpass_gotfocus()
		{
			try {
				inputPanel.Enabled = true;
				return "";
			} catch (Exception E) {
				ShowError(E,"_edpass_gotfocus");
				return "";
			}
		}
	}
}
