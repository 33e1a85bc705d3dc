/*
 * Looks up a block of text for a birth date and handles several form events: the About screen,
 * keys typed in the help and export boxes, deleting a stored user and checking a registration key.
 * _getdruid turns a tick count into a day and month, matches a date range and cuts the block out
 * of var_sgoros up to the next "EOF" marker. _btndel_click and _btnokreg_click both edit the
 * shared string var_sdat and then call _writesdat to store it. var_sreg, which registration sets,
 * decides what the About screen shows. Each event handler returns an empty string, and every
 * method reports an exception through ShowError.
 */
namespace Telnorel {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Telnorel.EnhancedControls;
    using Microsoft.WindowsCE.Forms;

    public partial class b4p
    {
        // Общие функции
        string _getdruid(string var_dz)
        {
            // var_dz holds a tick count as text. The day and month of that instant pick a range,
            // and the result is the text of var_sgoros from that range's start offset up to the
            // next "EOF". The result is "" if no start offset was stored or if any step throws.
            string var_day = "";
            string var_ret= "";
            string var_peredruid= "";
            string var_vedruid= "";
            string var_month= "";
            try
            {
                // Starts as the "-1" sentinel that is tested at the end; a matching date range
                // replaces it.
                var_peredruid = (-1d).ToString(cul);
                // The text is parsed with culture cul as a double and truncated to long ticks. An
                // empty string gives 0 ticks, which is 1 January of year 1, so var_day becomes
                // "1", var_month becomes "1" and the first range test matches. A value outside the
                // DateTime tick range throws and lands in the catch block.
                var_day=new DateTime((long)(var_dz==""?0:Double.Parse(var_dz, cul))).Day.ToString(cul);
                // Repeats the same conversion to get the month. Day and month are unpadded strings
                // such as "7", so the tests compare against "1" to "12" with no leading zeros.
                var_month=new DateTime((long)(var_dz==""?0:Double.Parse(var_dz, cul))).Month.ToString(cul);
                // The nested else-if chain tests ranges in turn and stops at the first match. Each
                // test pairs two ranges about half a year apart, here 23 December to 1 January and
                // 25 June to 4 July. The ranges do not overlap, so their order does not change the
                // result, and together they cover every day of the year. Example: 15 July fails
                // this test and the 5 to 14 July test, then matches the 15 to 25 July test.
                if((double.Parse(var_day==""?"0":var_day, cul) >= 23 && CompareEqual(var_month,"12")) || (double.Parse(var_day==""?"0":var_day, cul) <= 1 && CompareEqual(var_month,"1")) || (double.Parse(var_day==""?"0":var_day, cul) >= 25 && CompareEqual(var_month,"6")) || (double.Parse(var_day==""?"0":var_day, cul) <= 4 && CompareEqual(var_month,"7")))
                    {
                        // This branch and every other one in the chain store the same value: the
                        // offset that var_sgoros.IndexOf reports for its search text when it
                        // searches from offset 70000, kept as a string.
                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                    }else{
                        // 2 to 11 January, or 5 to 14 July.
                        if((double.Parse(var_day==""?"0":var_day, cul) >= 2 && CompareEqual(var_month,"1") && double.Parse(var_day==""?"0":var_day, cul) <= 11 && CompareEqual(var_month,"1")) || (double.Parse(var_day==""?"0":var_day, cul) >= 5 && CompareEqual(var_month,"7") && double.Parse(var_day==""?"0":var_day, cul) <= 14 && CompareEqual(var_month,"7")))
                        {
                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                        }else{
                            if((double.Parse(var_day==""?"0":var_day, cul) >= 12 && CompareEqual(var_month,"1") && double.Parse(var_day==""?"0":var_day, cul) <= 24 && CompareEqual(var_month,"1")) || (double.Parse(var_day==""?"0":var_day, cul) >= 15 && CompareEqual(var_month,"7") && double.Parse(var_day==""?"0":var_day, cul) <= 25 && CompareEqual(var_month,"7")))
                            {
                                var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                            }else{
                                // A range that crosses a month boundary is split into a lower
                                // bound on the earlier month and an upper bound on the later one,
                                // as with 25 January to 3 February here.
                                if((double.Parse(var_day==""?"0":var_day, cul) >= 25 && CompareEqual(var_month,"1")) || (double.Parse(var_day==""?"0":var_day, cul) <= 3 && CompareEqual(var_month,"2")) || (double.Parse(var_day==""?"0":var_day, cul) >= 26 && CompareEqual(var_month,"7")) || (double.Parse(var_day==""?"0":var_day, cul) <= 4 && CompareEqual(var_month,"8")))
                                {
                                    var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                }else{
                                    if((double.Parse(var_day==""?"0":var_day, cul) >= 4 && CompareEqual(var_month,"2") && double.Parse(var_day==""?"0":var_day, cul) <= 8 && CompareEqual(var_month,"2")) || (double.Parse(var_day==""?"0":var_day, cul) >= 5 && CompareEqual(var_month,"8") && double.Parse(var_day==""?"0":var_day, cul) <= 13 && CompareEqual(var_month,"8")))
                                    {
                                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                    }else{
                                        if((double.Parse(var_day==""?"0":var_day, cul) >= 9 && CompareEqual(var_month,"2") && double.Parse(var_day==""?"0":var_day, cul) <= 18 && CompareEqual(var_month,"2")) || (double.Parse(var_day==""?"0":var_day, cul) >= 14 && CompareEqual(var_month,"8") && double.Parse(var_day==""?"0":var_day, cul) <= 23 && CompareEqual(var_month,"8")))
                                        {
                                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                        }else{
                                            // 19 to 29 February, so a leap day also matches, or 24
                                            // August to 2 September.
                                            if((double.Parse(var_day==""?"0":var_day, cul) >= 19 && CompareEqual(var_month,"2") && double.Parse(var_day==""?"0":var_day, cul) <= 29 && CompareEqual(var_month,"2")) || (double.Parse(var_day==""?"0":var_day, cul) >= 24 && CompareEqual(var_month,"8")) || (double.Parse(var_day==""?"0":var_day, cul) <= 2 && CompareEqual(var_month,"9")))
                                            {
                                                var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                            }else{
                                                if((double.Parse(var_day==""?"0":var_day, cul) >= 1 && CompareEqual(var_month,"3") && double.Parse(var_day==""?"0":var_day, cul) <= 10 && CompareEqual(var_month,"3")) || (double.Parse(var_day==""?"0":var_day, cul) >= 3 && CompareEqual(var_month,"9") && double.Parse(var_day==""?"0":var_day, cul) <= 12 && CompareEqual(var_month,"9")))
                                                {
                                                    var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                }else{
                                                    if((double.Parse(var_day==""?"0":var_day, cul) >= 11 && CompareEqual(var_month,"3") && double.Parse(var_day==""?"0":var_day, cul) <= 20 && CompareEqual(var_month,"3")) || (double.Parse(var_day==""?"0":var_day, cul) >= 13 && CompareEqual(var_month,"9") && double.Parse(var_day==""?"0":var_day, cul) <= 22 && CompareEqual(var_month,"9")))
                                                    {
                                                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                    }else{
                                                        // Four branches starting here test single days with
                                                        // exact string matches: 21 March, 23 September, 24
                                                        // June, and then 21 or 22 December.
                                                        if(CompareEqual(var_day,"21") && CompareEqual(var_month,"3"))
                                                        {
                                                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                        }else{
                                                            if(CompareEqual(var_day,"23") && CompareEqual(var_month,"9"))
                                                            {
                                                                var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                            }else{
                                                                if(CompareEqual(var_day,"24") && CompareEqual(var_month,"6"))
                                                                {
                                                                    var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                }else{
                                                                    if((CompareEqual(var_day,"21") && CompareEqual(var_month,"12")) || (CompareEqual(var_day,"22") && CompareEqual(var_month,"12")))
                                                                    {
                                                                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                    }else{
                                                                        // 22 to 31 March, or 24 September to 3 October.
                                                                        if((double.Parse(var_day==""?"0":var_day, cul) >= 22 && CompareEqual(var_month,"3") && double.Parse(var_day==""?"0":var_day, cul) <= 31 && CompareEqual(var_month,"3")) || (double.Parse(var_day==""?"0":var_day, cul) >= 24 && CompareEqual(var_month,"9")) || (double.Parse(var_day==""?"0":var_day, cul) <= 3 && CompareEqual(var_month,"10")))
                                                                        {
                                                                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                        }else{
                                                                            if((double.Parse(var_day==""?"0":var_day, cul) >= 1 && CompareEqual(var_month,"4") && double.Parse(var_day==""?"0":var_day, cul) <= 10 && CompareEqual(var_month,"4")) || (double.Parse(var_day==""?"0":var_day, cul) >= 4 && CompareEqual(var_month,"10") && double.Parse(var_day==""?"0":var_day, cul) <= 13 && CompareEqual(var_month,"10")))
                                                                            {
                                                                                var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                            }else{
                                                                                if((double.Parse(var_day==""?"0":var_day, cul) >= 11 && CompareEqual(var_month,"4") && double.Parse(var_day==""?"0":var_day, cul) <= 20 && CompareEqual(var_month,"4")) || (double.Parse(var_day==""?"0":var_day, cul) >= 14 && CompareEqual(var_month,"10") && double.Parse(var_day==""?"0":var_day, cul) <= 23 && CompareEqual(var_month,"10")))
                                                                                {
                                                                                    var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                }else{
                                                                                    if((double.Parse(var_day==""?"0":var_day, cul) >= 21 && CompareEqual(var_month,"4") && double.Parse(var_day==""?"0":var_day, cul) <= 30 && CompareEqual(var_month,"4")) || (double.Parse(var_day==""?"0":var_day, cul) >= 24 && CompareEqual(var_month,"10")) || (double.Parse(var_day==""?"0":var_day, cul) <= 2 && CompareEqual(var_month,"11")))
                                                                                    {
                                                                                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                    }else{
                                                                                        if((double.Parse(var_day==""?"0":var_day, cul) >= 1 && CompareEqual(var_month,"5") && double.Parse(var_day==""?"0":var_day, cul) <= 14 && CompareEqual(var_month,"5")) || (double.Parse(var_day==""?"0":var_day, cul) >= 3 && CompareEqual(var_month,"11") && double.Parse(var_day==""?"0":var_day, cul) <= 11 && CompareEqual(var_month,"11")))
                                                                                        {
                                                                                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                        }else{
                                                                                            if((double.Parse(var_day==""?"0":var_day, cul) >= 15 && CompareEqual(var_month,"5") && double.Parse(var_day==""?"0":var_day, cul) <= 24 && CompareEqual(var_month,"5")) || (double.Parse(var_day==""?"0":var_day, cul) >= 12 && CompareEqual(var_month,"11") && double.Parse(var_day==""?"0":var_day, cul) <= 21 && CompareEqual(var_month,"11")))
                                                                                            {
                                                                                                var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                            }else{
                                                                                                // 25 May to 3 June, or 22 November to 1 December.
                                                                                                // The tests after this one close the chain with 4 to
                                                                                                // 13 June and 2 to 11 December, then 14 to 23 June
                                                                                                // and 12 to 20 December.
                                                                                                if((double.Parse(var_day==""?"0":var_day, cul) >= 25 && CompareEqual(var_month,"5")) || (double.Parse(var_day==""?"0":var_day, cul) <= 3 && CompareEqual(var_month,"6")) || (double.Parse(var_day==""?"0":var_day, cul) >= 22 && CompareEqual(var_month,"11")) || (double.Parse(var_day==""?"0":var_day, cul) <= 1 && CompareEqual(var_month,"12")))
                                                                                                {
                                                                                                    var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                                }else{
                                                                                                    if((double.Parse(var_day==""?"0":var_day, cul) >= 4 && CompareEqual(var_month,"6") && double.Parse(var_day==""?"0":var_day, cul) <= 13 && CompareEqual(var_month,"6")) || (double.Parse(var_day==""?"0":var_day, cul) >= 2 && CompareEqual(var_month,"12") && double.Parse(var_day==""?"0":var_day, cul) <= 11 && CompareEqual(var_month,"12")))
                                                                                                    {
                                                                                                        var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
                                                                                                    }else{
                                                                                                        if((double.Parse(var_day==""?"0":var_day, cul) >= 14 && CompareEqual(var_month,"6") && double.Parse(var_day==""?"0":var_day, cul) <= 23 && CompareEqual(var_month,"6")) || (double.Parse(var_day==""?"0":var_day, cul) >= 12 && CompareEqual(var_month,"12") && double.Parse(var_day==""?"0":var_day, cul) <= 20 && CompareEqual(var_month,"12")))
                                                                                                        {
                                                                                                            var_peredruid = var_sgoros.IndexOf("".ToString(cul), 70000).ToString(cul);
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
                // var_peredruid is still "-1" only when no start position was found, and in that
                // case the result is empty.
                if(CompareEqual(var_peredruid,(-1d).ToString(cul)))
                    {
                        var_ret= "";
                    }else{
                        // Searches for "EOF" starting at the block's start offset, so the block
                        // ends at the first marker after it.
                        var_vedruid=var_sgoros.IndexOf("EOF",int.Parse(var_peredruid==""?"0":var_peredruid, cul)).ToString(cul);
                        // Passes the start offset, and the distance from it to the marker as the
                        // length. Example: a start of 70000 and a marker at 70250 give 250.
                        var_ret= Other.SubString(var_sgoros,int.Parse(var_peredruid==""?"0":var_peredruid, cul),int.Parse(var_vedruid==""?"0":var_vedruid, cul) - int.Parse(var_peredruid==""?"0":var_peredruid, cul));
                    }
                return var_ret;
            }
            catch(Exception e)
            {
                // A parse failure or any other exception is reported together with the function
                // name, and the function returns an empty string.
                ShowError(e, "_getdruid");
                return "";
            }
        }//End of function _getdruid

        /// <summary>
        /// Builds the About screen. It loads a background image into _about, shows the form, draws
        /// text lines onto its graphics and refreshes it. Every coordinate is a base value
        /// multiplied by var_whi, which is parsed again for each call. An empty var_whi gives a
        /// factor of 0, which puts every line at the origin with a zero-size box.
        /// </summary>
        string _mnabout_click()
        {
            try
            {
                // Sets the form's bitmap from the named image through Other.GetBitmapFromString
                // before the form is shown.
                _about.MyBitmap = Other.GetBitmapFromString("fon240.png");
                _about.show();
                _about.drawString(_about.graphics,"Женский Календарь", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(15*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                _about.drawString(_about.graphics,"версия 2.6 для КПК", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(35*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                _about.drawString(_about.graphics,"© 2006-2007", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(55*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                _about.drawString(_about.graphics,"FentaTix Ltd.", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(75*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                // An empty var_sreg means no registered name is stored. In that case the trial
                // notice and the days left from var_strial are drawn at base y 125 and 145.
                // Otherwise a "registered to" label and the name fill the same two slots.
                if(CompareEqual(var_sreg,""))
                    {
                        _about.drawString(_about.graphics,"Пробная версия", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(125*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                        _about.drawString(_about.graphics,"Осталось дней для пробы: " + var_strial, 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(145*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                    }else{
                        _about.drawString(_about.graphics,"Зарегестрировано на:", 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(125*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                        _about.drawString(_about.graphics,var_sreg, 9, (int)(30*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(145*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))), (int)(400*(Double.Parse(var_whi==""?"0":var_whi, cul))),Color.Black);
                    }
                // Redraws the form so the text drawn above becomes visible, then disables
                // inputPanel, the Windows CE soft keyboard, while the About screen is open.
                _about.Refresh();
                inputPanel.Enabled = false;
                return "";
            }
            catch(Exception e)
            {
                ShowError(e, "_mnabout_click");
                return "";
            }
        }//End of function _mnabout_click

        // Другие функции

        string _tbhelp_keypress(string var_key)
        {
            // Marks every key press in _tbhelp as handled, so typed characters are consumed and do
            // not change the help text.
            try
            {
                _tbhelp.handled = true;
                return "";
            }
            catch(Exception e)
            {
                ShowError(e, "_tbhelp_keypress");
                return "";
            }
        }//End of function _tbhelp_keypress

        /// <summary>
        /// A key whose first character has code 13, the carriage return sent by Enter, runs the
        /// export button handler. Other keys are left alone. An empty var_key makes var_key[0]
        /// throw, and the catch reports it.
        /// </summary>
        string _edexport_keypress(string var_key)
        {
            try
            {
                if(CompareEqual(((int) var_key[0]).ToString(cul),"13"))
                    {
                        _btnexport_click();
                    }
                return "";
            }
            catch(Exception e)
            {
                ShowError(e, "_edexport_keypress");
                return "";
            }
        }//End of function _edexport_keypress

        /// <summary>
        /// Deletes the user selected in _cbname if var_password matches the password stored in that
        /// user's record in var_sdat, then writes var_sdat back. The final check runs whether or
        /// not anything was deleted, and it shuts the login buttons down once the list is empty.
        /// </summary>
        string _btndel_click()
        {
            string var_passa = "";
            string var_cname = "";
            string var_r = "";
            string var_length = "";
            string var_ind = "";
            string var_st = "";
            try
            {
                // A SelectedIndex of -1 means no name is selected, so all deletion steps are
                // skipped.
                if(!CompareEqual(_cbname.SelectedIndex.ToString(cul),(-1d).ToString(cul)))
                    {
                        // Here var_length holds the selected user name. It is later reused for the
                        // password, preferences and data fields, which is why the name is copied
                        // into var_cname first.
                        var_length=_cbname.Items[int.Parse(_cbname.SelectedIndex.ToString(cul), cul)].ToString();
                        var_cname=var_length;
                        // The record is found by the pattern "]" + name + "[", and its start is
                        // taken as five characters before that "]". Example: a "]" at offset 120
                        // gives var_ind 115.
                        var_ind=var_sdat.IndexOf("]" + var_length + "[" ,0).ToString(cul);
                        var_ind=(int.Parse(var_ind==""?"0":var_ind, cul)-5).ToString(cul);
                        // _parsedata reads the "[Pass]" field of the record that starts at
                        // var_ind, and var_password must equal it.
                        var_passa=_parsedata(var_sdat,"[Pass]",var_ind);
                        if(!CompareEqual(var_passa,var_password))
                            {
                                MessageBox.Show("Неверный пароль!","Внимание!",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                                // After a wrong password, the box and var_password are cleared and
                                // focus returns to the password box.
                                _edpass.Text=("").ToString(cul);
                                var_password = "";
                                _edpass.Focus();
                            }else{
                                // Asks for confirmation. The DialogResult is turned into its
                                // integer, and 6 is DialogResult.Yes.
                                var_r=((int)MessageBox.Show("Удалить пользователя " + var_cname + " и его данные?","Внимание!",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)).ToString(cul);
                                if(CompareEqual(var_r,"6"))
                                    {
                                        // The record length is built field by field. The first 6
                                        // covers the five characters before "]" plus the "]"
                                        // itself, then come the name, 6 for "[Pass]", the
                                        // password, 7 for "[Prefs]", the preferences, 6 for
                                        // "[Data]" and the data. Example: name "Ann", password
                                        // "12", 10 characters of preferences and 20 of data give
                                        // 6+3+6 = 15, 15+2+7 = 24, 24+10+6 = 40 and 40+20 = 60
                                        // characters.
                                        var_st=(6+var_length.Length+6).ToString(cul);
                                        var_length=_parsedata(var_sdat,"[Pass]",var_ind);
                                        var_st=(int.Parse(var_st==""?"0":var_st, cul)+var_length.Length+7).ToString(cul);
                                        var_length=_parsedata(var_sdat,"[Prefs]",var_ind);
                                        var_st=(int.Parse(var_st==""?"0":var_st, cul)+var_length.Length+6).ToString(cul);
                                        var_length=_parsedata(var_sdat,"[Data]",var_ind);
                                        var_st=(int.Parse(var_st==""?"0":var_st, cul)+var_length.Length).ToString(cul);
                                        // Cuts the whole record out of var_sdat with one Remove
                                        // starting at var_ind.
                                        var_sdat = var_sdat.Remove(int.Parse(var_ind==""?"0":var_ind, cul), int.Parse(var_st==""?"0":var_st, cul));
                                        // Removes the item at the current SelectedIndex before the
                                        // selection moves, so the deleted user's entry is the one
                                        // that goes. If any names remain, the first one is then
                                        // selected.
                                        _cbname.Items.RemoveAt(int.Parse(_cbname.SelectedIndex.ToString(cul), cul));
                                        if(_cbname.Items.Count.ToString(cul)!="0")
                                            {
                                                _cbname.SelectedIndex=0;
                                            }
                                        _edpass.Text=("").ToString(cul);
                                        _cbname.Refresh();
                                        // Stores the shortened var_sdat, confirms the deletion and
                                        // clears var_password.
                                        _writesdat();
                                        MessageBox.Show("Пользователь " + var_cname + " удален!","",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                                        var_password = "";
                                    }
                            }
                    }
                // When no users remain, _btnok, _btndel and _btnq are disabled, and var_snotes is
                // emptied and saved through _savesnotes.
                if(CompareEqual(_cbname.Items.Count.ToString(cul),"0"))
                    {
                        _btnok.Enabled = false;
                        _btndel.Enabled = false;
                        _btnq.Enabled = false;
                        var_snotes = "";
                        _savesnotes();
                    }
                return "";
            }
            catch(Exception e)
            {
                ShowError(e, "_btndel_click");
                return "";
            }
        }//End of function _btndel_click

        /// <summary>
        /// Checks the name and key typed into the register form. Both must be non-empty, and a
        /// number derived from the name must match the key text. On success the name becomes
        /// var_sreg, is stored in var_sdat and written out, and focus moves to the main screen's
        /// controls. On failure the key box gets focus.
        /// </summary>
        string _btnokreg_click()
        {
            string oeh_var_name = "";
            string oeh_var_ot = "";
            string oeh_var_s = "";
            try
            {
                // The name is checked before the key. An empty field shows a warning, focuses that
                // box and changes nothing else.
                if(_edregname.Text=="")
                    {
                        MessageBox.Show("Введите имя пользователя!","Ошибка!",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                        _edregname.Focus();
                    }else{
                        if(_edregkey.Text=="")
                            {
                                MessageBox.Show("Введите регистрационный ключ!","Ошибка!",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                                _edregkey.Focus();
                            }else{
                                // Removes spaces and lowercases with culture cul, so "Ann Lee" and
                                // "annlee" produce the same number.
                                oeh_var_name=_edregname.Text;
                                oeh_var_name=oeh_var_name.Replace(" ", "");
                                oeh_var_name=oeh_var_name.ToLower(cul);
                                oeh_var_ot=(0).ToString(cul);
                                // Adds up the character codes of the normalized name. oeh_var_ot
                                // walks the index from 0, and oeh_var_s, which starts empty and so
                                // reads as 0, holds the running sum. Example: "ab" gives 97 + 98 =
                                // 195.
                                for(double oeh_var_ct = 0; oeh_var_ct <= oeh_var_name.Length - 1; oeh_var_ct++)
                                    {
                                        oeh_var_s=(int.Parse(oeh_var_s==""?"0":oeh_var_s, cul) + oeh_var_name.Substring(int.Parse(oeh_var_ot==""?"0":oeh_var_ot, cul), 1)[0]).ToString(cul);
                                        oeh_var_ot=(int.Parse(oeh_var_ot==""?"0":oeh_var_ot, cul) + 1).ToString(cul);
                                    }
                                // The sum is passed to sine, cosine and tangent in radians. The
                                // absolute value of their total is scaled by 10^10, rounded to a
                                // whole number and turned into text under cul, and CompareEqual
                                // then checks it against the key as typed.
                                oeh_var_s=(Math.Abs(Math.Sin(int.Parse(oeh_var_s==""?"0":oeh_var_s, cul)) + Math.Cos(int.Parse(oeh_var_s==""?"0":oeh_var_s, cul)) + Math.Tan(int.Parse(oeh_var_s==""?"0":oeh_var_s, cul)))*10000000000).ToString(cul);
                                oeh_var_s=Math.Round(double.Parse(oeh_var_s==""?"0":oeh_var_s, cul), 0).ToString(cul);
                                if(CompareEqual(oeh_var_s,_edregkey.Text))
                                    {
                                        MessageBox.Show("Программа успешно зарегестрирована!","",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                                        // The name is kept exactly as typed, with spaces and case,
                                        // and inserted at offset 19 of var_sdat before _writesdat
                                        // stores it. The register menu item is then disabled.
                                        var_sreg = _edregname.Text;
                                        _mnreg.Enabled = false;
                                        var_sdat = var_sdat.Insert(19,var_sreg);
                                        _writesdat();
                                        _register.close();
                                        // After the register form closes, focus depends on
                                        // _main.ForeLayer. When it reads "false", a selected user
                                        // moves focus to the password box and enables OK, and
                                        // otherwise the name list gets focus. In any other case
                                        // the soft keyboard is turned off and _main gets focus.
                                        if(_main.ForeLayer.ToString(cul).ToLower(cul)=="false")
                                            {
                                                if(_cbname.SelectedIndex >= 0)
                                                    {
                                                        _edpass.Focus();
                                                        _btnok.Enabled = true;
                                                    }else{
                                                        _cbname.Focus();
                                                    }
                                            }else{
                                                inputPanel.Enabled = false;
                                                _main.Focus();
                                            }
                                    }else{
                                        // A key that does not match leaves var_sreg and var_sdat
                                        // unchanged and returns focus to the key box.
                                        MessageBox.Show("Неверное имя пользователя или регистрационный ключ!","Ошибка!",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1).ToString(cul);
                                        _edregkey.Focus();
                                    }
                            }
                    }
                return "";
            }
            catch(Exception oeh_e)
            {
                // Any exception in the check or in storing the data is reported under this
                // handler's name, and the handler returns an empty string.
                ShowError(oeh_e, "_btnokreg_click");
                return "";
            }
        }//End of function _btnokreg_click
    }
}
