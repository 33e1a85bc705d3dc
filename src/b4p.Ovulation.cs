/*
 * Scores the fertility chance and projects a due date for the date held in var_curt, and handles
 * moving that date through a month calendar and closing a new-user form. Dates pass between
 * methods as tick counts kept in strings and read back through _num, while the cycle starts in
 * _cycles are yyyyMMdd strings. _getzachat places var_curt within a recorded or projected cycle
 * and sets the shared var_sgl flag. _getchild reads that flag to skip its own result, so
 * _getzachat must run first for the same date. The mouse and button handlers change var_curt and
 * then redraw through _formmenu, _refreshcontrol, _refreshcalendar and _setcursor, and every
 * method except _num returns "" after passing any exception to ShowError.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Telnorel.EnhancedControls; 
namespace Telnorel {
public partial class b4p {
#region "Ovulation.b4p"
/// <summary>
/// Parses with the culture in cul and reads an empty string as 0, so an unset tick string becomes
/// DateTime ticks 0 wherever it feeds a DateTime.
/// </summary>
private static double _num(string value)
{
    return value == "" ? 0d : Double.Parse(value, cul);
}

/// <summary>
/// Returns a Russian chance label for var_curt: "очень высокая" (very high), "высокая" (high),
/// "низкая" (low) or "нет*" (none). It returns "" when there are no cycles, when var_curt is before
/// the first start, or when the forward search ends without a match.
/// </summary>
private string _getzachat()
{
    try
    {
        int var_cnt;
        string var_pos = "";
        string var_sl = "";
        double var_i;
        string var_maxcrh = "";
        string var_mincrh = "";
        string var_vecrh = "";
        string var_resrh = "";
        string var_prevroc = "";
        double var_di;
        var_cnt = _cycles.Count;
        if ((var_cnt == 0) == true)
        {
            return "";
        }
        // dateFormat is a shared field that _getchild leaves as "dd.MM.yy", so it is reset here.
        // Lowering "yyyymmdd" and replacing m gives "yyyyMMdd".
        dateFormat = ("yyyymmdd".ToLower(cul)).Replace("m", "M");
        var_prevroc = (Other.DateTimeParse(_cycles[0].ToString(), dateFormat)).ToString(cul);
        // A date before the first recorded start has no cycle to score.
        if ((_num(var_curt) < _num(var_prevroc)) == true)
        {
            return "";
        }
        var_prevroc = (Other.DateTimeParse(_cycles[(int)(_cycles.Count - 1d)].ToString(), dateFormat)).ToString(cul);
        // An average, minimum or maximum length of "0" falls back to 28 days, each one separately.
        if (CompareEqual(var_avec, "0") != true)
        {
            var_vecrh = var_avec;
        }
        else
        {
            var_vecrh = "28";
        }
        if (CompareEqual(var_minc, "0") != true)
        {
            var_mincrh = var_minc;
        }
        else
        {
            var_mincrh = "28";
        }
        if (CompareEqual(var_maxc, "0") != true)
        {
            var_maxcrh = var_maxc;
        }
        else
        {
            var_maxcrh = "28";
        }
        // On or after the newest start, the code steps forward by the average length until a
        // projected start passes var_curt. var_pos keeps the start of the cycle that contains
        // var_curt.
        if ((_num(var_curt) >= _num(var_prevroc)) == true)
        {
            var_sl = "0";
            var_i = Double.Parse(var_sl, cul);
            {
                // The loop takes at most 10001 steps. If no projected start passes var_curt, the
                // label stays "".
                while ((var_i <= 10000))
                {
                    var_pos = var_prevroc;
                    var_prevroc = (new DateTime((long)_num(var_prevroc))).AddDays(_num(var_vecrh)).Ticks.ToString(cul);
                    if ((_num(var_prevroc) > _num(var_curt)) == true)
                    {
                        // This compares tick strings for exact equality, so the very-high label
                        // fires only when var_curt is exactly 14 days before the next start, to
                        // the tick.
                        if (CompareEqual(var_curt, (new DateTime((long)_num(var_prevroc))).AddDays(-14d).Ticks.ToString(cul)) == true)
                        {
                            var_resrh = "очень высокая";
                        }
                        else if ((_num(var_curt) < (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 20d).Ticks || _num(var_curt) > (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 9d).Ticks) == true)
                        {
                            var_resrh = "нет*";
                        }
                        else if ((_num(var_curt) >= (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 18d).Ticks && _num(var_curt) <= (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 11d).Ticks) == true)
                        {
                            var_resrh = "высокая";
                        }
                        else if ((_num(var_curt) >= (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 20d).Ticks || _num(var_curt) <= (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 9d).Ticks) == true)
                        {
                            var_resrh = "низкая";
                        }
                        break;
                    }
                    var_di = var_i = var_i + 1d;
                    var_sl = var_di.ToString(cul);
                }
            }
        }
        else
        {
            // Walks the recorded starts from the newest down. Because the check above keeps var_curt
            // from being before _cycles[0], a bracketing pair is found while var_sl is still at
            // least 1, so index var_sl-1 stays valid.
            var_sl = (_cycles.Count - 1d).ToString(cul);
            // var_i is a step of -1. The loop runs while index stays at or above 0, and var_sl
            // mirrors index as a string.
            var_i = -1;
            {
                double index = Double.Parse(var_sl, cul);
                while (var_i > 0d ? index <= 0d : index >= 0d)
                {
                    var_prevroc = (Other.DateTimeParse(_cycles[(int)_num(var_sl)].ToString(), dateFormat)).ToString(cul);
                    var_pos = (Other.DateTimeParse(_cycles[(int)(_num(var_sl) - 1d)].ToString(), dateFormat)).ToString(cul);
                    // A match means var_curt lies in the recorded cycle from var_pos up to, but
                    // not including, var_prevroc. The same labels as above then score it.
                    if ((_num(var_curt) < _num(var_prevroc) && _num(var_curt) >= _num(var_pos)) == true)
                    {
                        if (CompareEqual(var_curt, (new DateTime((long)_num(var_prevroc))).AddDays(-14d).Ticks.ToString(cul)) == true)
                        {
                            var_resrh = "очень высокая";
                        }
                        else if ((_num(var_curt) < (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 20d).Ticks || _num(var_curt) > (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 9d).Ticks) == true)
                        {
                            var_resrh = "нет*";
                        }
                        else if ((_num(var_curt) >= (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 18d).Ticks && _num(var_curt) <= (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 11d).Ticks) == true)
                        {
                            var_resrh = "высокая";
                        }
                        else if ((_num(var_curt) >= (new DateTime((long)_num(var_pos))).AddDays(_num(var_mincrh) - 20d).Ticks || _num(var_curt) <= (new DateTime((long)_num(var_pos))).AddDays(_num(var_maxcrh) - 9d).Ticks) == true)
                        {
                            var_resrh = "низкая";
                        }
                        break;
                    }
                    var_di = index = index + var_i;
                    var_sl = var_di.ToString(cul);
                }
            }
        }
        // var_sgl records whether the latest result was none. _getchild returns "" while it holds
        // "нет*".
        if (CompareEqual(var_resrh, "нет*") == true)
        {
            var_sgl = "нет*";
        }
        else
        {
            var_sgl = "";
        }
        return var_resrh;
    }
    catch (Exception ex)
    {
        ShowError(ex, "_getzachat");
        return "";
    }
}

/// <summary>
/// Returns a due date 266 days after an estimated conception day, plus a sex label, as "dd.MM.yy
/// label". It returns "" when var_sgl is "нет*", when there are no cycles, or when var_curt is
/// before the first start.
/// </summary>
private string _getchild()
{
    try
    {
        int var_cnt;
        string var_sl = "";
        double var_i;
        string var_vezrh = "";
        string var_res = "";
        string var_pol = "";
        string var_datar = "";
        double var_di;
        // Relies on the var_sgl value left by a prior _getzachat call for the same var_curt.
        if (CompareEqual(var_sgl, "нет*") == true)
        {
            return "";
        }
        var_cnt = _cycles.Count;
        if ((var_cnt == 0) == true)
        {
            return "";
        }
        dateFormat = ("yyyymmdd".ToLower(cul)).Replace("m", "M");
        var_datar = (Other.DateTimeParse(_cycles[0].ToString(), dateFormat)).ToString(cul);
        if ((_num(var_curt) < _num(var_datar)) == true)
        {
            return "";
        }
        var_datar = (Other.DateTimeParse(_cycles[(int)(_cycles.Count - 1d)].ToString(), dateFormat)).ToString(cul);
        if (CompareEqual(var_avec, "0") != true)
        {
            var_vezrh = var_avec;
        }
        else
        {
            var_vezrh = "28";
        }
        // Past the newest start, the next start is projected by adding the average length, as in
        // _getzachat.
        if ((_num(var_curt) >= _num(var_datar)) == true)
        {
            var_sl = "0";
            var_i = Double.Parse(var_sl, cul);
            {
                while ((var_i <= 10000))
                {
                    var_datar = (new DateTime((long)_num(var_datar))).AddDays(_num(var_vezrh)).Ticks.ToString(cul);
                    if ((_num(var_datar) > _num(var_curt)) == true)
                    {
                        // If var_curt is before 14 days ahead of the next start, conception is set
                        // at that day and labelled "девочка" (girl). Otherwise var_curt itself is
                        // used and labelled "мальчик" (boy). Example: a next start of March 29
                        // gives March 15, and 266 days later is December 6.
                        if ((_num(var_curt) < (new DateTime((long)_num(var_datar))).AddDays(-14d).Ticks) == true)
                        {
                            var_res = (new DateTime((long)_num(var_datar))).AddDays(-14d).AddDays(266d).Ticks.ToString(cul);
                            var_pol = "девочка";
                        }
                        else
                        {
                            var_res = (new DateTime((long)_num(var_curt))).AddDays(266d).Ticks.ToString(cul);
                            var_pol = "мальчик";
                        }
                        break;
                    }
                    var_di = var_i = var_i + 1d;
                    var_sl = var_di.ToString(cul);
                }
            }
        }
        else
        {
            // Walks down from the newest start to the latest one that is not after var_curt.
            var_sl = (_cycles.Count - 1d).ToString(cul);
            var_i = -1;
            {
                double index = Double.Parse(var_sl, cul);
                while (var_i > 0d ? index <= 0d : index >= 0d)
                {
                    var_datar = (Other.DateTimeParse(_cycles[(int)_num(var_sl)].ToString(), dateFormat)).ToString(cul);
                    if ((_num(var_curt) >= _num(var_datar)) == true)
                    {
                        // Index var_sl+1 exists because this branch runs only when var_curt is
                        // before the newest start, so the match is never the last entry. That next
                        // start sets the 14-day mark.
                        var_datar = (Other.DateTimeParse(_cycles[(int)(_num(var_sl) + 1d)].ToString(), dateFormat)).ToString(cul);
                        if ((_num(var_curt) < (new DateTime((long)_num(var_datar))).AddDays(-14d).Ticks) == true)
                        {
                            var_res = (new DateTime((long)_num(var_datar))).AddDays(-14d).AddDays(266d).Ticks.ToString(cul);
                            var_pol = "девочка";
                        }
                        else
                        {
                            var_res = (new DateTime((long)_num(var_curt))).AddDays(266d).Ticks.ToString(cul);
                            var_pol = "мальчик";
                        }
                        break;
                    }
                    var_di = index = index + var_i;
                    var_sl = var_di.ToString(cul);
                }
            }
        }
        // "dd.mm.yy" becomes "dd.MM.yy", and dateFormat keeps this value until the next
        // calculation resets it.
        dateFormat = ("dd.mm.yy".ToLower(cul)).Replace("m", "M");
        return (new DateTime((long)_num(var_res))).ToString(dateFormat, cul) + "  " + var_pol;
    }
    catch (Exception ex)
    {
        ShowError(ex, "_getchild");
        return "";
    }
}

/// <summary>
/// Moves var_curt back one calendar month and redraws. January 2000 is the lower limit, tested as
/// month 1 with year minus one equal to 1999. AddMonths clamps the day, so March 31 becomes the
/// last day of February.
/// </summary>
private string _ibtnleft_click()
{
    try
    {
        if ((((new DateTime((long)_num(var_curt))).Month).ToString(cul) == "1" && ((new DateTime((long)_num(var_curt))).Year - 1d).ToString(cul) == "1999") == true)
        {
            return "";
        }
        var_curt = (new DateTime((long)_num(var_curt))).AddYears(0).AddMonths(-1).AddDays(0).Ticks.ToString(cul);
        // The menu, control and calendar are rebuilt from the new var_curt before focus returns to
        // _main.
        _formmenu();
        _refreshcontrol(var_curt);
        _refreshcalendar(var_curt);
        _main.Focus();
        return "";
    }
    catch (Exception ex)
    {
        ShowError(ex, "_ibtnleft_click");
        return "";
    }
}

/// <summary>
/// Picks a day in the drawn month grid from a press at (var_x, var_y) and moves var_curt and the
/// cursor there. It then sets var_mbpress to "true" whether or not a day was hit.
/// </summary>
private string _main_mousedown(string var_x, string var_y)
{
    try
    {
        string var_day;
        string var_first;
        string var_day1;
        string var_j;
        string var_monthday;
        // Presses are ignored while _ibtnleft is hidden.
        if ((_ibtnleft.Visible.ToString(cul).ToLower(cul) != "false") != true)
        {
            return "";
        }
        _main.Focus();
        // The grid starts at (var_cx, var_cy) and spans 210 by 180 units scaled by var_whi. Its
        // cells are 30 units, giving seven columns by six rows.
        if ((_num(var_x) >= _num(var_cx) * _num(var_whi) && _num(var_x) <= (_num(var_cx) + 210d) * _num(var_whi) && _num(var_y) >= _num(var_cy) * _num(var_whi) && _num(var_y) <= (_num(var_cy) + 180d) * _num(var_whi)) == true)
        {
            // var_day is the 1-based column and var_day1 the 1-based row.
            var_day = (Math.Floor((_num(var_x) - _num(var_cx) * _num(var_whi)) / (30d * _num(var_whi))) + 1d).ToString(cul);
            var_day1 = (Math.Floor((_num(var_y) - _num(var_cy) * _num(var_whi)) / (30d * _num(var_whi))) + 1d).ToString(cul);
            // The month's day count comes from var_nummonths, indexed by zero-based month.
            var_monthday = (((int[])var_nummonths)[(int)(new DateTime((long)_num(var_curt)).Month - 1d)]).ToString(cul);
            var_first = _checkfirstday("1", (new DateTime((long)_num(var_curt))).Month.ToString(cul), (new DateTime((long)_num(var_curt))).Year.ToString(cul));
            // The day is the column plus seven for each earlier row, shifted by var_first from
            // _checkfirstday. Example: var_first 3, column 5 and row 2 give 5+7-3+1 = 10.
            var_j = (_num(var_day) + (_num(var_day1) - 1d) * 7d - _num(var_first) + 1d).ToString(cul);
            // Cells before day 1 or past the month's last day leave the date unchanged.
            if ((_num(var_j) <= _num(var_monthday) && _num(var_j) >= 1) == true)
            {
                // The old cursor is cleared before var_curt changes, because _setcursor draws at
                // the date it is given.
                _setcursor(var_curt, "false");
                // Rewinds to the 1st of the month, keeping the time of day, so the next line can
                // add j-1 days.
                var_curt = (new DateTime((long)_num(var_curt))).AddYears(0).AddMonths(0).AddDays(0 - (new DateTime((long)_num(var_curt))).Day + 1d).Ticks.ToString(cul);
                var_curt = (new DateTime((long)_num(var_curt))).AddYears(0).AddMonths(0).AddDays(_num(var_j) - 1d).Ticks.ToString(cul);
                _setcursor(var_curt, "true");
            }
        }
        _formmenu();
        var_mbpress = "true";
        return "";
    }
    catch (Exception ex)
    {
        ShowError(ex, "_main_mousedown");
        return "";
    }
}

/// <summary>
/// Undoes the pressed state set by _main_mousedown, hides the info panel and its labels, and resets
/// var_prevdd to "0".
/// </summary>
private string _main_mouseup(string var_x, string var_y)
{
    try
    {
        var_mbpress = "false";
        _pninfo1.Visible = false;
        _lbinfocap.Visible = false;
        _lbinfo.Visible = false;
        var_prevdd = "0";
        return "";
    }
    catch (Exception ex)
    {
        ShowError(ex, "_main_mouseup");
        return "";
    }
}

/// <summary>
/// Closes the _newuser form, then focuses the password box if a name is selected, or the name list
/// otherwise.
/// </summary>
private string _btnnewcancel_click()
{
    try
    {
        _newuser.close();
        if (_cbname.SelectedIndex >= 0)
        {
            _edpass.Focus();
        }
        else
        {
            _cbname.Focus();
        }
        return "";
    }
    catch (Exception ex)
    {
        ShowError(ex, "_btnnewcancel_click");
        return "";
    }
}
#endregion
}
}
