/*
 * Event handlers and helpers for the notes editor, the calendar, the horoscope screen and password
 * recovery, all working on shared string fields. Numbers travel as strings parsed with the culture
 * cul, and an empty string counts as 0. The notes live in one tagged string: edits go to the
 * working copy var_sns, and _btnsavenote_click copies it to var_snotes before _savesnotes encrypts
 * that copy into notes.dat. Screen coordinates are built on a 30-unit grid and multiplied by the
 * scale var_whi. Every handler catches its own exceptions, reports them through ShowError and
 * returns "".
 */
#pragma warning disable 0108

namespace Telnorel
{
    using Microsoft.WindowsCE.Forms;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using Telnorel.EnhancedControls;
    
    
    public partial class b4p
    {
        
        /// <summary>
        /// Commits an edit of the note box back into var_sns. It does nothing when the text still
        /// equals var_oldtbnote. Otherwise it finds the record for the current user and the
        /// selected list date. An empty box deletes that record and its list item, and any other
        /// text replaces the record's note body.
        /// </summary>
        private string _tbeditnote_lostfocus()
        {
            string var_item = "";

            string var_stext = "";

            string var_index = "";

            string var_v = "";

            string var_i = "";

            string var_m = "";

            string var_osel = "";

            try {
                // Disabling the InputPanel hides the soft keyboard once the edit box loses focus.
                this.inputPanel.Enabled = false;
                var_stext = this._tbeditnote.Text;
                if ((CompareEqual(var_oldtbnote, var_stext) != true)) {
                    // The selected index is kept as a string and parsed again wherever it is used.
                    // With no selection it is -1, so the Items lookup throws and the handler ends
                    // in its catch block.
                    var_m = this._lbselnote.SelectedIndex.ToString(cul);
                    var_item = this._lbselnote.Items[(int)((var_m == "" ? 0 : Double.Parse(var_m, cul)))].ToString();
                    // The list text is read as a date with the day at 0–1, the month at 3–4 and
                    // the year at 6–9, and rebuilt as year, month, day. For example "05.03.2024"
                    // becomes the key "20240305"; the characters at 2 and 5 are skipped whatever
                    // they are.
                    var_index = this.Other.SubString(var_item, 6, 4);
                    var_index += this.Other.SubString(var_item, 3, 2);
                    var_index += this.Other.SubString(var_item, 0, 2);
                    // var_v is the position of "[User]<user>[Date]<key>" in var_sns, or "-1" when
                    // no such record exists. It is the start point given to _parsedata for the
                    // "[Note]" field.
                    var_v = var_sns.IndexOf((("[User]" + var_suser) 
                                    + ("[Date]" + var_index)), 0).ToString(cul);
                    var_i = _parsedata(var_sns, "[Note]", var_v);
                    // The full old record is rebuilt from the parsed note, so the exact text can
                    // be located and swapped with String.Replace.
                    var_osel = ((("[User]" + var_suser) 
                                + ("[Date]" + var_index)) 
                                + ("[Note]" 
                                + (var_i + "[End]")));
                    if (CompareEqual(var_stext, "")) {
                        // String.Replace removes every occurrence of this exact record text, not
                        // just the first.
                        var_sns = var_sns.Replace(var_osel, "");
                        ((CEnhancedListBox)(this._lbselnote)).selectionEvent = false;
                        // selectionEvent is switched off on the CEnhancedListBox only around the
                        // RemoveAt call and switched back on right after it.
                        this._lbselnote.Items.RemoveAt(((int)((var_m == "" ? 0 : Double.Parse(var_m, cul)))));
                        ((CEnhancedListBox)(this._lbselnote)).selectionEvent = true;
                        // The selection stays at the same index if an item is still there, and
                        // otherwise moves to the last item. For example, removing index 2 of 3
                        // leaves Count 2; 2 <= 1 is false, so index 1 is selected. Removing the
                        // only item gives Count - 1 = -1, which clears the selection.
                        if ((((var_m == "" ? 0 : Double.Parse(var_m, cul)) <= (this._lbselnote.Items.Count - 1)) 
                                    == true)) {
                            this._lbselnote.SelectedIndex = ((int)((var_m == "" ? 0 : Double.Parse(var_m, cul))));
                        }
                        else {
                            this._lbselnote.SelectedIndex = ((int)((this._lbselnote.Items.Count - 1)));
                        }
                    }
                    else {
                        // The replacement keeps the same user and date key and only changes the
                        // text between "[Note]" and "[End]".
                        var_i = (("[User]" + var_suser) 
                                    + ("[Date]" 
                                    + (var_index + ("[Note]" + (var_stext + "[End]")))));
                        var_sns = var_sns.Replace(var_osel, var_i);
                    }
                }
                
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_tbeditnote_lostfocus");
                return "";
            }
        }
        
        /// <summary>
        /// Returns the weekday of a day/month/year date as "1" to "7", or "" on error. January and
        /// February are counted as months 13 and 14 of the previous year. The method then adds
        /// floor(365.25·year), floor(30.6·month) and the day, subtracts 621050, and takes the
        /// result modulo 7 plus 1. Trace for 1 Jan 2024: month 14, year 2023; 738900 + 428 + 1 −
        /// 621050 = 118279, which is 0 mod 7, giving "1". By the same steps 7 Jan 2024 gives "7".
        /// </summary>
        private string _checkfirstday(string var_day, string var_month, string var_year)
        {
            string var_num = "";

            try {
                // Months above 2 only shift by one here. For example March becomes 4, so 30.6·4
                // contributes 122.
                if ((((var_month == "" ? 0 : Double.Parse(var_month, cul)) > 2) 
                            == true)) {
                    var_month = ((var_month == "" ? 0 : Double.Parse(var_month, cul)) + 1).ToString(cul);
                }
                else {
                    var_month = ((var_month == "" ? 0 : Double.Parse(var_month, cul)) + 13).ToString(cul);
                    var_year = ((var_year == "" ? 0 : Double.Parse(var_year, cul)) - 1).ToString(cul);
                }
                
                // The year term is computed as 36525·year/100 so it stays exact before flooring,
                // for example 2023 gives 738900.75 and then 738900.
                var_num = Math.Floor((36525 
                                * (var_year == "" ? 0 : Double.Parse(var_year, cul)) 
                                / 100)).ToString(cul);
                var_num = Math.Floor(((var_num == "" ? 0 : Double.Parse(var_num, cul)) 
                                + (306 
                                * (var_month == "" ? 0 : Double.Parse(var_month, cul)) 
                                / 10))).ToString(cul);
                var_num = ((var_num == "" ? 0 : Double.Parse(var_num, cul)) 
                                + (var_day == "" ? 0 : Double.Parse(var_day, cul)) 
                                - 621050).ToString(cul);
                // x − floor(x/7)·7 is used instead of %, so a negative day count still gives a
                // remainder from 0 to 6.
                var_num = (Math.Floor((var_num == "" ? 0 : Double.Parse(var_num, cul))) 
                                - (Math.Floor(((var_num == "" ? 0 : Double.Parse(var_num, cul)) 
                                / 7)) * 7) 
                                + 1).ToString(cul);
                return var_num;
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_checkfirstday");
                return "";
            }
        }
        
        /// <summary>
        /// Shows the note for a newly selected list date. It builds the same year-month-day key as
        /// _tbeditnote_lostfocus from the item text var_value, finds
        /// "[User]&lt;user&gt;[Date]&lt;key&gt;" in var_sns, and loads the "[Note]" text read from
        /// that position into the edit box.
        /// </summary>
        private string _lbselnote_selectionchanged(string var_index, string var_value)
        {
            string var_sdate = "";

            string var_pos1 = "";

            try {
                var_sdate = this.Other.SubString(var_value, 6, 4);
                var_sdate += this.Other.SubString(var_value, 3, 2);
                var_sdate += this.Other.SubString(var_value, 0, 2);
                var_pos1 = var_sns.IndexOf((("[User]" + var_suser) 
                            + ("[Date]" + var_sdate)), 0).ToString(cul);
                this._tbeditnote.Text = _parsedata(var_sns, "[Note]", var_pos1);
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_lbselnote_selectionchanged");
                return "";
            }
        }
        
        /// <summary>
        /// Moves focus after the about screen closes. When _main's ForeLayer is false, focus goes
        /// to the password box if a name is already chosen in _cbname, or to the name box if not.
        /// Otherwise _main itself takes focus.
        /// </summary>
        private string _about_close()
        {
            try {
                bool var_forelayer = this._main.ForeLayer;
                // bool.ToString yields "False" or "True", so the text is lowercased before it is
                // compared with "false".
                if (((var_forelayer.ToString(cul).ToLower(cul) == "false") 
                            == true)) {
                    if (((this._cbname.SelectedIndex >= 0) 
                                == true)) {
                        this._edpass.Focus();
                    }
                    else {
                        this._cbname.Focus();
                    }
                }
                else {
                    this._main.Focus();
                }
                
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_about_close");
                return "";
            }
        }
        
        /// <summary>
        /// Saves the notes and closes the notes form. The copy from var_sns into var_snotes must
        /// come first, because _savesnotes writes var_snotes rather than the working copy.
        /// </summary>
        private string _btnsavenote_click()
        {
            try {
                this.var_snotes = this.var_sns;
                this._savesnotes();
                this._notes.close();
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_btnsavenote_click");
                return "";
            }
        }
        
        /// <summary>
        /// Writes var_snotes to notes.dat in b4pdir as encrypted bytes and then calls _writesndat.
        /// The text is turned into bytes by _bit.StringToBytes and encrypted by _dbc.Encrypt. A
        /// stream is registered as "f1" in htStreams and wrapped in a BinaryFile, which is
        /// registered as "_file" in htControls and htShemotAzamim. The stream is closed and
        /// unregistered after the write.
        /// </summary>
        private string _savesnotes()
        {
            try {
                Cursor.Current = Cursors.WaitCursor;
                this.var_dat = new byte[((int)(var_snotes.Length))];
                this.var_dats = new byte[((int)(var_snotes.Length))];
                this.var_dat = this._bit.StringToBytes(var_snotes, 0, ((int)(var_snotes.Length)));
                // The whole note store is encrypted with var_secret as one block before the old
                // file is deleted, and written in a single WriteBytes call.
                this.var_dats = this._dbc.Encrypt(this.var_secret, ((byte[])(this.var_dat)));
                // The old file is deleted because FileMode.OpenOrCreate on an existing file would
                // keep its old bytes past the end of shorter new data.
                if ((File.Exists(Path.Combine(this.b4pdir, "notes.dat")).ToString(cul).ToLower(cul) == "true")) {
                    File.Delete(Path.Combine(this.b4pdir, "notes.dat"));
                }
                
                this.htStreams.Add("f1", new CStreamRandom(Path.Combine(this.b4pdir, "notes.dat"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
                // Removing "_file" first means the new BinaryFile replaces any earlier entry under
                // that key.
                this.htControls.Remove("_file");
                this._file = new BinaryFile.BinaryFile(((System.IO.Stream)(this.htStreams["f1"])), true);
                this.htControls.Add("_file", this._file);
                if ((CEnhancedObject.htShemotAzamim.Contains(this._file) != true)) CEnhancedObject.htShemotAzamim.Add(this._file, "_file");
                this._file.WriteBytes(((byte[])(this.var_dats)));
                if ((this.htStreams.Contains("f1") == true)) {
                    ((IStream)(this.htStreams["f1"])).Close();
                    this.htStreams.Remove("f1");
                    System.GC.Collect();
                }
                
                // The wait cursor set at the start is cleared only on this success path, before
                // _writesndat runs.
                Cursor.Current = Cursors.Default;
                this._writesndat();
                return "";
            }
            catch (System.Exception var_e) {
                // On failure the "f1" stream is closed and unregistered, so a later save can
                // register "f1" again.
                if (this.htStreams.Contains("f1")) { ((IStream)(this.htStreams["f1"])).Close(); this.htStreams.Remove("f1"); }
                ShowError(var_e, "_savesnotes");
                return "";
            }
        }
        
        /// <summary>
        /// Sets the month and year boxes from var_curt, which holds DateTime ticks as a string. The
        /// month index is Month − 1 and the year index is Year − 2000, so the year list must start
        /// at 2000. For example, ticks for 15 Mar 2024 give indexes 2 and 24. var_rc reads "true"
        /// only while the two indexes are being set.
        /// </summary>
        private string _refreshcontrol(string var_t)
        {
            try {
                this.var_rc = "true";
                this._cbmonth.SelectedIndex = ((int)((new DateTime(((long)((var_curt == "" ? 0 : Double.Parse(var_curt, cul))))).Month - 1)));
                this._cbyear.SelectedIndex = ((int)((new DateTime(((long)((var_curt == "" ? 0 : Double.Parse(var_curt, cul))))).Year - 2000)));
                var_rc = "false";
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_refreshcontrol");
                return "";
            }
        }
        
        /// <summary>
        /// Returns the horoscope text for the date in var_dz, given as DateTime ticks. The day and
        /// month pick a zodiac sign, whose name is searched for in var_sgoros. The result runs from
        /// that name up to, but not including, the next "EOF". It is "" when the name is not in
        /// var_sgoros.
        /// </summary>
        private string _getzodiac(string var_dz)
        {
            string var_sres = "";

            string var_p = "";

            string var_nd = "";

            string var_day = "";

            string var_m = "";

            try {
                var_nd = "-1";
                var_day = new DateTime(((long)((var_dz == "" ? 0 : Double.Parse(var_dz, cul))))).Day.ToString(cul);
                var_m = new DateTime(((long)((var_dz == "" ? 0 : Double.Parse(var_dz, cul))))).Month.ToString(cul);
                // The branches are tested in order, and each month is split between two signs at
                // its boundary day. For example 21 June matches the fifth branch (day <= 21 in
                // month 6) before the sixth is reached, and 22 June falls through to the sixth.
                // Checked month by month, every valid date matches exactly one branch.
                if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 21) 
                            && CompareEqual(var_m, "1")) 
                            || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 20) 
                            && CompareEqual(var_m, "2"))) 
                            == true)) {
                    var_nd = this.var_sgoros.IndexOf("ВОДОЛЕЙ", 0).ToString(cul);
                }
                else {
                    if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 21) 
                                && CompareEqual(var_m, "2")) 
                                || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 20) 
                                && CompareEqual(var_m, "3"))) 
                                == true)) {
                        var_nd = this.var_sgoros.IndexOf("РЫБЫ", 0).ToString(cul);
                    }
                    else {
                        if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 21) 
                                    && CompareEqual(var_m, "3")) 
                                    || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 20) 
                                    && CompareEqual(var_m, "4"))) 
                                    == true)) {
                            var_nd = this.var_sgoros.IndexOf("ОВЕН", 0).ToString(cul);
                        }
                        else {
                            if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 21) 
                                        && CompareEqual(var_m, "4")) 
                                        || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 20) 
                                        && CompareEqual(var_m, "5"))) 
                                        == true)) {
                                var_nd = this.var_sgoros.IndexOf("ТЕЛЕЦ", 0).ToString(cul);
                            }
                            else {
                                if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 21) 
                                            && CompareEqual(var_m, "5")) 
                                            || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 21) 
                                            && CompareEqual(var_m, "6"))) 
                                            == true)) {
                                    var_nd = this.var_sgoros.IndexOf("БЛИЗНЕЦЫ", 0).ToString(cul);
                                }
                                else {
                                    if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 22) 
                                                && CompareEqual(var_m, "6")) 
                                                || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 22) 
                                                && CompareEqual(var_m, "7"))) 
                                                == true)) {
                                        var_nd = this.var_sgoros.IndexOf("РАК", 0).ToString(cul);
                                    }
                                    else {
                                        if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 23) 
                                                    && CompareEqual(var_m, "7")) 
                                                    || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 23) 
                                                    && CompareEqual(var_m, "8"))) 
                                                    == true)) {
                                            var_nd = this.var_sgoros.IndexOf("ЛЕВ", 0).ToString(cul);
                                        }
                                        else {
                                            if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 24) 
                                                        && CompareEqual(var_m, "8")) 
                                                        || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 23) 
                                                        && CompareEqual(var_m, "9"))) 
                                                        == true)) {
                                                var_nd = this.var_sgoros.IndexOf("ДЕВА", 0).ToString(cul);
                                            }
                                            else {
                                                if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 24) 
                                                            && CompareEqual(var_m, "9")) 
                                                            || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 23) 
                                                            && CompareEqual(var_m, "10"))) 
                                                            == true)) {
                                                    var_nd = this.var_sgoros.IndexOf("ВЕСЫ", 0).ToString(cul);
                                                }
                                                else {
                                                    if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 24) 
                                                                && CompareEqual(var_m, "10")) 
                                                                || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 22) 
                                                                && CompareEqual(var_m, "11"))) 
                                                                == true)) {
                                                        var_nd = this.var_sgoros.IndexOf("СКОРПИОН", 0).ToString(cul);
                                                    }
                                                    else {
                                                        if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 23) 
                                                                    && CompareEqual(var_m, "11")) 
                                                                    || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 21) 
                                                                    && CompareEqual(var_m, "12"))) 
                                                                    == true)) {
                                                            var_nd = this.var_sgoros.IndexOf("СТРЕЛЕЦ", 0).ToString(cul);
                                                        }
                                                        else {
                                                            if ((((((var_day == "" ? 0 : Double.Parse(var_day, cul)) >= 22) 
                                                                        && CompareEqual(var_m, "12")) 
                                                                        || (((var_day == "" ? 0 : Double.Parse(var_day, cul)) <= 20) 
                                                                        && CompareEqual(var_m, "1"))) 
                                                                        == true)) {
                                                                var_nd = this.var_sgoros.IndexOf("КОЗЕРОГ", 0).ToString(cul);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Since every date is covered by the branches, "-1" here means only that the sign
                // name was not found in var_sgoros.
                if ((CompareEqual(var_nd, (-1).ToString(cul)) == true)) {
                    return "";
                }
                
                var_p = this.var_sgoros.IndexOf("EOF", ((int)((var_nd == "" ? 0 : Double.Parse(var_nd, cul))))).ToString(cul);
                // The length is the distance from the sign name to "EOF", so the returned text
                // begins with the sign name itself.
                var_sres = this.Other.SubString(var_sgoros, ((int)((var_nd == "" ? 0 : Double.Parse(var_nd, cul)))), ((int)(((var_p == "" ? 0 : Double.Parse(var_p, cul)) - (var_nd == "" ? 0 : Double.Parse(var_nd, cul))))));
                return var_sres;
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_getzodiac");
                return "";
            }
        }
        
        /// <summary>
        /// Ends the program: mainForm is closed when it exists, and CloseProgram is called
        /// otherwise.
        /// </summary>
        private string _btncancel_click()
        {
            try {
                if (((object)(mainForm)) != null) mainForm.Close(); else CloseProgram();
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_btncancel_click");
                return "";
            }
        }
        
        private string _edregkey_keypress(string var_key)
        {
            try {
                // Only the first character counts; code 13 is Enter, which acts like the OK
                // button. An empty var_key makes the indexer throw, and the handler ends in its
                // catch block.
                int var_char = var_key[0];
                if ((var_char.ToString(cul) == "13")) {
                    this._btnokreg_click();
                }
                
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_edregkey_keypress");
                return "";
            }
        }
        
        /// <summary>
        /// Password recovery. An empty answer shows an error and returns with focus back on the
        /// answer box. A correct answer is compared with var_gsp ignoring case. The method then
        /// finds the selected user name in var_sdat, shows the "[Pass]" field parsed from there,
        /// closes the question form and moves focus.
        /// </summary>
        private string _btnanswer_click()
        {
            string var_ds = "";

            string var_p = "";

            string var_spass = "";

            try {
                if (((this._edanswer1.Text == "") 
                            == true)) {
                    ((int)(MessageBox.Show("Введите ответ на вопрос!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))).ToString(cul);
                    this._edanswer1.Focus();
                    return "";
                }
                
                if (((this._edanswer1.Text.ToLower(cul) == this.var_gsp.ToLower(cul)) == true)) {
                    var_ds = this._cbname.Items[this._cbname.SelectedIndex].ToString();
                    // The search text "]name[" matches the name only when it sits between two
                    // tags, which avoids hits inside longer names or other fields.
                    var_p = this.var_sdat.IndexOf(("]" 
                                    + (var_ds + "[")), 0).ToString(cul);
                    // The match is the closing bracket of the tag before the name, and stepping
                    // back 5 reaches that tag's opening bracket when the tag is six characters
                    // long. For example, with a six-character tag at 0, "]" is at 5 and 5 − 5 = 0.
                    var_p = ((var_p == "" ? 0 : Double.Parse(var_p, cul)) - 5).ToString(cul);
                    var_spass = this._parsedata(var_sdat, "[Pass]", var_p);
                    ((int)(MessageBox.Show(var_spass, "Ваш пароль:", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))).ToString(cul);
                    this._getpass.close();
                    if (((this._cbname.SelectedIndex >= 0) 
                                == true)) {
                        this._edpass.Focus();
                    }
                    else {
                        this._cbname.Focus();
                    }
                }
                else {
                    ((int)(MessageBox.Show("Неверный ответ!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))).ToString(cul);
                    this._edanswer1.Focus();
                }
                
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_btnanswer_click");
                return "";
            }
        }
        
        /// <summary>
        /// Draws the day number var_n in grid cell (var_x, var_y) on _main's foreground. Days
        /// listed in var_wlet are drawn in white once and then removed from the list. Otherwise,
        /// pixels already drawn in the cell decide between white and the colour var_r/var_g/var_b.
        /// </summary>
        private string _drawday(
                    string var_x,
                    string var_y,
                    string var_n,
                    string var_r,
                    string var_g,
                    string var_b)
        {
            string var_z = "";

            string var_c = "";

            string var_x1 = "";

            string var_y1 = "";

            string var_bx = "";

            string var_by = "";

            string var_idx = "";

            string var_sl = "";

            double var_i = 0;

            try {
                // The extra left offset var_bx is 4 when cPPC is "true" and 0 otherwise, and it
                // drops to 2 when cPPC is "true" and the scale var_whi is above 1.
                if ((this.cPPC == "true")) {
                    var_bx = "4";
                }
                else {
                    var_bx = "0";
                }
                
                if (((this.cPPC == "true") 
                            && ((var_whi == "" ? 0 : Double.Parse(var_whi, cul)) > 1))) {
                    var_bx = "2";
                }
                
                // Single-digit numbers are shifted 8 units further right so they sit roughly where
                // two digits would.
                if ((var_n.Length.ToString(cul) == "1")) {
                    var_by = "8";
                }
                else {
                    var_by = "0";
                }
                
                // Example: var_cx 0, column 3, cPPC "true", var_whi 1 and var_n "7" give 0 + 60 +
                // (4 + 5 + 8) = 77. The y position is var_cy + (row − 1)·30 + 8.
                var_x1 = ((var_cx == "" ? 0 : Double.Parse(var_cx, cul)) 
                            + ((((var_x == "" ? 0 : Double.Parse(var_x, cul)) - 1) 
                            * 30) 
                            + ((var_bx == "" ? 0 : Double.Parse(var_bx, cul)) + (5 + (var_by == "" ? 0 : Double.Parse(var_by, cul)))))).ToString(cul);
                var_y1 = ((var_cy == "" ? 0 : Double.Parse(var_cy, cul)) 
                            + ((((var_y == "" ? 0 : Double.Parse(var_y, cul)) - 1) 
                            * 30) 
                            + 8)).ToString(cul);
                var_z = "";
                var_sl = "1";
                // var_wlet is read as two-character entries, and var_sl is the 1-based entry
                // number. A final single character left over from an odd length is never compared.
                for (var_i = Double.Parse(var_sl, cul); (var_i 
                            <= (var_wlet.Length / 2d)); var_i++, var_sl = var_i.ToString(cul)) {
                    var_z = var_n;
                    // Padding "7" to "07" lets one-digit days match their two-character entry.
                    if ((var_z.Length.ToString(cul) == "1")) {
                        var_z = ("0" + var_z);
                    }
                    
                    // Only entries at even offsets are compared, so "1" followed by "2" cannot
                    // match a "12" that straddles two entries. The check is skipped when var_r is
                    // "180".
                    if (((CompareEqual(this.Other.SubString(var_wlet, ((int)((((var_sl == "" ? 0 : Double.Parse(var_sl, cul)) - 1) 
                                    * 2))), 2), var_z) && (CompareEqual(var_r, "180") != true)) 
                                == true)) {
                        this._main.drawString(this._main.foreGraphics, var_n, 10, ((int)((var_x1 == "" ? 0 : Double.Parse(var_x1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)((var_y1 == "" ? 0 : Double.Parse(var_y1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.FromArgb(255, 255, 255));
                        // The matched entry is cut out and the method returns, so later calls for
                        // the same day fall through to the colour rules below.
                        var_wlet = var_wlet.Remove((((int)((((var_sl == "" ? 0 : Double.Parse(var_sl, cul)) - 1) 
                                        * 2)))), ((int)(2)));
                        return "";
                    }
                }
                
                // The pixel at offset (2, 2) inside the cell is sampled, scaled by var_whi in the
                // same way as the text position.
                var_c = this._main.foreBitmap.GetPixel((int)(((var_cx == "" ? 0 : Double.Parse(var_cx, cul)) 
                                    + (((var_x == "" ? 0 : Double.Parse(var_x, cul)) - 1) 
                                    * 30) 
                                    + 2) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul))), (int)(((var_cy == "" ? 0 : Double.Parse(var_cy, cul)) 
                                    + (((var_y == "" ? 0 : Double.Parse(var_y, cul)) - 1) 
                                    * 30) 
                                    + 2) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))).ToArgb().ToString(cul);
                // A second sample is taken at offset (20, 2) in the same cell.
                var_idx = this._main.foreBitmap.GetPixel((int)(((var_cx == "" ? 0 : Double.Parse(var_cx, cul)) 
                                    + (((var_x == "" ? 0 : Double.Parse(var_x, cul)) - 1) 
                                    * 30) 
                                    + 20) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul))), (int)(((var_cy == "" ? 0 : Double.Parse(var_cy, cul)) 
                                    + (((var_y == "" ? 0 : Double.Parse(var_y, cul)) - 1) 
                                    * 30) 
                                    + 2) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))).ToArgb().ToString(cul);
                // The colours are compared through their ARGB integers as strings. Pure red,
                // magenta or cyan at either sample point makes the number white; the first point
                // is tested before the second.
                if (((((CompareEqual(var_c, Color.FromArgb(255, 0, 0).ToArgb().ToString(cul)) || CompareEqual(var_c, Color.FromArgb(255, 0, 255).ToArgb().ToString(cul))) 
                            || CompareEqual(var_c, Color.FromArgb(0, 255, 255).ToArgb().ToString(cul))) 
                            == true))) {
                    this._main.drawString(this._main.foreGraphics, var_n, 10, ((int)((var_x1 == "" ? 0 : Double.Parse(var_x1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)((var_y1 == "" ? 0 : Double.Parse(var_y1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.White);
                }
                else {
                    if (((((CompareEqual(var_idx, Color.FromArgb(255, 0, 0).ToArgb().ToString(cul)) || CompareEqual(var_idx, Color.FromArgb(255, 0, 255).ToArgb().ToString(cul))) 
                                || CompareEqual(var_idx, Color.FromArgb(0, 255, 255).ToArgb().ToString(cul))) 
                                == true))) {
                        this._main.drawString(this._main.foreGraphics, var_n, 10, ((int)((var_x1 == "" ? 0 : Double.Parse(var_x1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)((var_y1 == "" ? 0 : Double.Parse(var_y1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.White);
                    }
                    else {
                        // Only when neither sample matches is the caller's colour used. Each of
                        // var_r, var_g and var_b must parse to 0–255, or Color.FromArgb throws and
                        // the catch block runs.
                        this._main.drawString(this._main.foreGraphics, var_n, 10, ((int)((var_x1 == "" ? 0 : Double.Parse(var_x1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)((var_y1 == "" ? 0 : Double.Parse(var_y1, cul)) * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.FromArgb(((int)((var_r == "" ? 0 : Double.Parse(var_r, cul)))), ((int)((var_g == "" ? 0 : Double.Parse(var_g, cul)))), ((int)((var_b == "" ? 0 : Double.Parse(var_b, cul))))));
                    }
                }
                
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_drawday");
                return "";
            }
        }
        
        /// <summary>
        /// Prepares and shows the horoscope screen. It hides the soft keyboard, draws over the top
        /// strip of _goros with transColor and draws the "Дата:" and "Гороскоп:" labels at x 5 and
        /// 95. It then sets up the date picker from var_gort ticks, fills the horoscope-type box
        /// and gives focus to the date picker before showing the screen.
        /// </summary>
        private string _btnadvanced_click()
        {
            try {
                this.inputPanel.Enabled = false;
                // The strip runs from (0, 0) to (239, 20) times var_whi, the same scale used for
                // the labels drawn over it.
                this._goros.line(this._goros.foreGraphics, 0, 0, ((int)(239 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(20 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), this.transColor, true, true);
                this._goros.drawString(this._goros.foreGraphics, "Дата:", 9, ((int)(5 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), 0, ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.Black);
                this._goros.drawString(this._goros.foreGraphics, "Гороскоп:", 9, ((int)(95 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), 0, ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), ((int)(400 * (var_whi == "" ? 0 : Double.Parse(var_whi, cul)))), Color.Black);
                // The weekday letters begin with Monday, matching firstDay = 1.
                this._clndate.m_dayPicker.dow = "ПВСЧПСВ";
                this._clndate.m_dayPicker.firstDay = 1;
                this._clndate.m_dayPicker.todayString = "Сегодня";
                this._clndate.Value = new DateTime(((long)((var_gort == "" ? 0 : Double.Parse(var_gort, cul)))));
                // The six types are added only while the box is empty, so opening the screen again
                // does not duplicate them.
                if ((this._cbgoros.Items.Count.ToString(cul) == "0")) {
                    this._cbgoros.Items.Add("Зодиакальный");
                    this._cbgoros.Items.Add("Стихийный");
                    this._cbgoros.Items.Add("Японский");
                    this._cbgoros.Items.Add("Друидов");
                    this._cbgoros.Items.Add("Профессиональный");
                    this._cbgoros.Items.Add("Гастрономический");
                }
                
                // The selection is reset to the first type every time the screen opens, whatever
                // was chosen before.
                this._cbgoros.SelectedIndex = 0;
                this._clndate.Focus();
                this._goros.show();
                return "";
            }
            catch (System.Exception var_e) {
                ShowError(var_e, "_btnadvanced_click");
                return "";
            }
        }
    }
}
