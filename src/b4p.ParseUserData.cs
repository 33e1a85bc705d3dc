/*
 * Manages per-user marks, notes, the export and import dialogs, month stepping, horoscope text and
 * control scaling for b4p. Dates pass between methods as tick counts in strings parsed with cul,
 * and an empty string counts as tick 0. _parseuserdat edits the user's data block in the shared
 * var_sdat string and then saves it. _savenote rewrites the shared var_snotes string and then
 * saves it. Controls are found through htControls by "_" plus a lower-case name. Each method
 * catches any exception, passes it to ShowError with its own name and returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FormLib;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using Telnorel.EnhancedControls;
using System.IO.IsolatedStorage;

namespace Telnorel
{
    public partial class b4p
    {
        #region Note

        /// <summary>
        /// Adds a day key for the current user to the data block in var_sdat when var_ad is "true",
        /// or removes it otherwise. It then writes the block back in place, refreshes the calendar
        /// for var_curt and saves var_sdat through _writesdat. The key is "c" or "z" followed by
        /// yyyyMMdd taken from the ticks in var_t.
        /// </summary>
        private string _parseuserdat(string var_t, string var_ad, string var_cz)
        {
            string var_tmp1 = "";
            string var_tmp2 = "";
            string var_ldat = "";
            string var_tmp3 = "";
            string var_red = "";
            try
            {
                // Searches for "]" + user + "[", where the "]" closes the "[User]" tag, so a name
                // that only appears inside another name does not match.
                double var_curind = var_sdat.IndexOf(("]" + var_suser.ToString(cul) + "["), int.Parse(("0"), cul));
                var_tmp3 = var_curind.ToString(cul);
                // Moving back 5 characters lands on the "[" of "[User]". For example, a tag
                // starting at 100 has its "]" at 105, so the result is 100.
                var_curind = double.Parse(var_tmp3, cul) - 5;
                var_tmp3 = var_curind.ToString(cul);
                // The block found from the record start is kept unchanged in var_red, so it can be
                // located and replaced after var_ldat is edited.
                var_ldat = _parsedata(var_sdat, ("[Data]"), var_tmp3);
                var_red = var_ldat;
                var_tmp1 = new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Year.ToString(cul);
                var_curind = new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Month.ToString(cul).Length;
                var_tmp2 = var_curind.ToString(cul);
                // A one-digit month gets a leading "0". For 7 March 2024 the key becomes "2024" +
                // "0" + "3" + "0" + "7" = "20240307".
                if ((var_tmp2.ToString(cul) == ("1")))
                {
                    var_tmp1 = (var_tmp1.ToString(cul) + ("0"));
                }
                var_tmp1 = (var_tmp1.ToString(cul) + new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Month.ToString(cul));
                var_curind = new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Day.ToString(cul).Length;
                var_tmp2 = var_curind.ToString(cul);
                if ((var_tmp2.ToString(cul) == ("1")))
                {
                    var_tmp1 = (var_tmp1.ToString(cul) + ("0"));
                }
                var_tmp1 = (var_tmp1.ToString(cul) + new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Day.ToString(cul));
                // Any var_cz other than "c" gives the "z" prefix.
                if (CompareEqual(var_cz, ("c")))
                {
                    var_tmp1 = ("c" + var_tmp1.ToString(cul));
                }
                else
                {
                    var_tmp1 = ("z" + var_tmp1.ToString(cul));
                }
                if (CompareEqual(var_ad, ("true")))
                {
                    var_ldat = (var_ldat.ToString(cul) + var_tmp1.ToString(cul));
                }
                else
                {
                    // Replace removes every copy of the key in the block, not only the first one.
                    var_ldat = var_ldat.ToString(cul).Replace(var_tmp1.ToString(cul), (""));
                }
                // When the user had no block text, the new text goes straight after the "[Data]"
                // tag that follows the record start.
                if (CompareEqual(var_red, ("")))
                {
                    var_curind = var_sdat.IndexOf(("[Data]"), int.Parse(var_tmp3, cul));
                    var_tmp2 = var_curind.ToString(cul);
                    // Adding 6, the length of "[Data]", places the insert point just past the tag.
                    var_curind = double.Parse(var_tmp2, cul) + 6;
                    var_tmp2 = var_curind.ToString(cul);
                }
                else
                {
                    // The first occurrence of the old block at or after the record start is cut
                    // out, and the edited block is put back at the same index.
                    var_curind = var_sdat.IndexOf(var_red, int.Parse(var_tmp3, cul));
                    var_tmp2 = var_curind.ToString(cul);
                    var_sdat = var_sdat.Remove(int.Parse(var_tmp2, cul), (var_red.ToString(cul).Length));
                }
                var_sdat = var_sdat.Insert(int.Parse(var_tmp2, cul), var_ldat);
                // The calendar is redrawn for the displayed date var_curt, not for the edited day
                // var_t.
                _refreshcalendar(var_curt);
                _writesdat();
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_parseuserdat");
                return ("");
            }
        }

        /// <summary>
        /// Formats ticks as day, month name, year and " г.". The month name comes from var_months
        /// by month number minus 1, lower-cased and turned into a genitive-style ending by letter
        /// replacements.
        /// </summary>
        private string _parsedate(string var_t)
        {
            string var_day = "";
            string var_month = "";
            string var_tmp1 = "";
            string var_tmp2 = "";
            try
            {
                var_day = new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Day.ToString(cul);
                var_tmp2 = ((string[])var_months)[((int)((new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Month - 1)))];
                var_tmp1 = var_tmp2;
                // A null array entry becomes an empty month name instead of throwing on ToLower.
                var_month = ((object)var_tmp1 == null ? "" : var_tmp2).ToLower(cul);
                var_month = var_month.ToString(cul).Replace(("ь"), ("я"));
                // The т-to-та replacement acts on every т in the name, not only a final one, so it
                // is skipped for months 9 and 10.
                if (!((new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Month.ToString(cul) == ("9")) || (new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Month.ToString(cul) == ("10"))))
                {
                    var_month = var_month.ToString(cul).Replace(("т"), ("та"));
                }
                var_month = var_month.ToString(cul).Replace(("й"), ("я"));
                var_day = (var_day.ToString(cul) + (" "));
                var_month = (var_month.ToString(cul) + (" "));
                var_tmp2 = new DateTime((long)(var_t == "" ? 0 : double.Parse(var_t, cul))).Year.ToString(cul);
                // For example, day 7 of a month whose entry ends in т, in 2024, gives "7 " + name
                // ending in та + " 2024 г.".
                return (var_day.ToString(cul) + var_month.ToString(cul) + var_tmp2.ToString(cul) + (" г."));
            }
            catch (Exception e)
            {
                ShowError(e, "_parsedate");
                return ("");
            }
        }

        /// <summary>
        /// Builds a note record for the current user and the var_curt date, puts it in var_snotes
        /// in place of var_olds, and saves. If var_olds is not found, var_snotes stays as it was.
        /// </summary>
        private string _savenote()
        {
            string var_nt = "";
            try
            {
                // The key is yyyyMMdd, the form every reader of notes expects.
                dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M");
                var_nt = ("[User]" + var_suser.ToString(cul) + "[Date]" + new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).ToString(dateFormat, cul));
                var_nt = (var_nt.ToString(cul) + ("[Note]") + _tbnote.Text.ToString(cul) + ("[End]"));
                // String.Replace throws when var_olds is empty, and that error is reported through
                // the catch. Every copy of var_olds is replaced.
                var_snotes = var_snotes.ToString(cul).Replace(var_olds.ToString(cul), var_nt.ToString(cul));
                _savesnotes();
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_savenote");
                return ("");
            }
        }
        #endregion


        #region Export

        /// <summary>
        /// Closes the export form and hides the soft input panel again before returning focus to
        /// the main form.
        /// </summary>
        private string _btncancexp_click()
        {
            try
            {
                inputPanel.Enabled = false;
                _export.close();
                _main.Focus();
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_btncancexp_click");
                return ("");
            }
        }

        /// <summary>
        /// Steps the displayed month forward by one and redraws the menu, controls and calendar.
        /// December 2050 is the last month that can be shown.
        /// </summary>
        private string _ibtnright_click()
        {
            try
            {
                // The move is skipped only when the month is 12 and the year plus one is 2051,
                // that is, in December 2050.
                if (!(new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month.ToString(cul) == ("12")) || !((new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year + 1).ToString(cul) == ("2051"))) 
                {
                    // AddMonths keeps the day where possible and clamps it to the end of a shorter
                    // month.
                    var_curt = new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).AddYears(((int)(0))).AddMonths(((int)(1))).AddDays(((int)(0))).Ticks.ToString(cul);
                    _formmenu();
                    _refreshcontrol(var_curt);
                    _refreshcalendar(var_curt);
                    _main.Focus();
                }
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_ibtnright_click");
                return ("");
            }
        }

        /// <summary>
        /// Opens the export form with a soft keyboard, binds a new FormLib to the form registered
        /// as "Export", draws the prompt and suggests a file name.
        /// </summary>
        private string _mnexport_click()
        {
            try
            {
                _export.show();
                inputPanel.Enabled = true;
                // The old "_flb" entry is dropped first so the key maps to the newly created
                // FormLib.
                htControls.Remove("_flb");
                _flb = new FormLib.FormLib(((Form)(object)CEnhancedObject.GetControlStringOrRef("Export")), this);
                htControls.Add("_flb", _flb);
                // The FormLib is registered by name only once, even if the menu is opened again.
                bool isRegistered = CEnhancedObject.htShemotAzamim.Contains(_flb);
                if (!isRegistered)
                    CEnhancedObject.htShemotAzamim.Add(_flb, "_flb");
                _export.MyBitmap = Other.GetBitmapFromString("fon240.png");
                // All four coordinates scale with var_whi. A factor of "2" gives 60, 30, 800 and
                // 800, and an empty var_whi gives 0.
                _export.drawString(_export.graphics, ("Введите имя файла:"), 9d, (int)(30 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(15 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (System.Drawing.Color.Black));
                // "dd-mm-yy" becomes "dd-MM-yy", because a lower-case "mm" would mean minutes.
                dateFormat = ("dd-mm-yy").ToLower(cul).Replace("m", "M");
                // The suggested name is the date followed by the user, for example "07-03-24-" +
                // var_suser.
                _edexport.Text = (new DateTime((long)double.Parse(DateTime.Now.Ticks.ToString(), cul)).ToString(dateFormat, cul).ToString(cul) + ("-") + var_suser.ToString(cul));
                bool noRegistration = CompareEqual(var_sreg, ("").ToString(cul));
                if (!noRegistration)
                {
                    // The extra save button is shown only when var_sreg holds a value.
                    _btnselsave.Visible = true;
                }
                _edexport.Focus();
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_mnexport_click");
                return ("");
            }
        }

        /// <summary>
        /// Shows the open dialog and copies the chosen path without its last four characters into
        /// _edimport. For example, "C:\a\data.txt" becomes "C:\a\data".
        /// </summary>
        private string _btnopen_click()
        {
            try
            {
                ((int)_odimport.ShowDialog()).ToString(cul);
                if (!(_odimport.FileName == ""))
                {
                    _edimport.Text = _odimport.FileName.Remove((int)(_odimport.FileName.Length - 4), 4);
                }
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_btnopen_click");
                return ("");
            }
        }
        #endregion


        #region Goros

        /// <summary>
        /// Fills _tbgoros for the date in _clndate with the calculation picked by index 0 to 5 of
        /// _cbgoros. Any other index clears the text.
        /// </summary>
        private string _cbgoros_selectionchanged(string var_index, string var_value)
        {
            try
            {
                if ((_cbgoros.SelectedIndex.ToString(cul) == ("0")))
                {
                    _tbgoros.Text = _getzodiac(_clndate.Value.Ticks.ToString(cul));
                }
                else
                {
                    if ((_cbgoros.SelectedIndex.ToString(cul) == ("1")))
                    {
                        _tbgoros.Text = _getstihia(_clndate.Value.Ticks.ToString(cul));
                    }
                    else
                    {
                        if ((_cbgoros.SelectedIndex.ToString(cul) == ("2")))
                        {
                            _tbgoros.Text = _getjapan(_clndate.Value.Ticks.ToString(cul));
                        }
                        else
                        {
                            if ((_cbgoros.SelectedIndex.ToString(cul) == ("3")))
                            {
                                _tbgoros.Text = _getdruid(_clndate.Value.Ticks.ToString(cul));
                            }
                            else
                            {
                                if ((_cbgoros.SelectedIndex.ToString(cul) == ("4")))
                                {
                                    _tbgoros.Text = _getprof(_clndate.Value.Ticks.ToString(cul));
                                }
                                else
                                {
                                    if ((_cbgoros.SelectedIndex.ToString(cul) == ("5")))
                                    {
                                        _tbgoros.Text = _getgastro(_clndate.Value.Ticks.ToString(cul));
                                    }
                                    else
                                    {
                                        _tbgoros.Text = ("");
                                    }
                                }
                            }
                        }
                    }
                }
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_cbgoros_selectionchanged");
                return ("");
            }
        }
        #endregion


        #region Mainfunc

        /// <summary>
        /// Multiplies Top, Left, Height and Width of every control listed for var_sform by the
        /// factor var_i, truncating each result to int. For example, with "1.5" a Top of 10 becomes
        /// 15 and a Width of 25 becomes 37, while an empty var_i gives 0 for all four.
        /// </summary>
        private string _scaleform(string var_sform, string var_i)
        {
            string var_curr = "";
            try
            {
                var_mycontrols = Other.GetControls((string)var_sform);
                var_curr = ("0");
                // The double index and the string var_curr are advanced together, and var_curr is
                // what selects the array entry. A name such as "OK" looks up "_ok" in htControls.
                for (double index = double.Parse(var_curr, cul); index <= ((Array)var_mycontrols).GetLength(0) - 1; index = index + 1, var_curr = index.ToString(cul))
                {
                    ((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Top = (int)(((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Top * (var_i == "" ? 0 : double.Parse(var_i, cul)));
                    ((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Left = (int)(((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Left * (var_i == "" ? 0 : double.Parse(var_i, cul)));
                    ((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Height = (int)(((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Height * (var_i == "" ? 0 : double.Parse(var_i, cul)));
                    ((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Width = (int)(((System.Windows.Forms.Control)htControls[("_" + (object)((string[])var_mycontrols)[(int)(var_curr == "" ? 0 : int.Parse(var_curr, cul))]).ToLower(cul)]).Width * (var_i == "" ? 0 : double.Parse(var_i, cul)));
                }
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_scaleform");
                return ("");
            }
        }

        /// <summary>
        /// Marks each key press on _tbgoros as handled, whatever the key is.
        /// </summary>
        private string _tbgoros_keypress(string var_key)
        {
            try
            {
                _tbgoros.handled = true;
                return ("");
            }
            catch (Exception e)
            {
                ShowError(e, "_tbgoros_keypress");
                return ("");
            }
        }
        #endregion
    }
}
