/*
 * Draws a month calendar as a grid of 7 columns by 6 rows and lets the pointer pick a day in it.
 * It also re-runs the sign selection when the date changes, and deletes a note from the notes
 * string kept in memory. Each cell is 30 units square, and the grid spans 210 by 180 units from
 * the origin var_cx/var_cy, with every coordinate multiplied by var_whi. Numbers are kept as
 * strings formatted with cul, and an empty string counts as 0. The current date lives in var_curt
 * as DateTime ticks, and _main_mousemove moves it while _refreshcalendar redraws around it.
 * _refreshcalendar also writes the February entry of var_nummonths, which _main_mousemove reads
 * for the month length.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using System.Xml.Xsl;
using System.Xml.Serialization;
using Telnorel.EnhancedControls;

namespace Telnorel {
    public partial class b4p {


        #region CONTROL METHODS

        /// <summary>
        /// Handles pointer moves in pixels while var_mbpress is not "false". It maps the point to a
        /// grid cell and turns the cell into a day of the month. When the day is new and falls
        /// inside the month, it moves the current date there and fills the info panel.
        /// </summary>
        private string _main_mousemove(string var_x, string var_y) {
            string var_a = "";
            string var_b = "";
            string var_c = "";
            string var_d = "";
            string var_e = "";
            string var_g = "";
            string var_i = "";
            string var_m = "";
            try {
                if ((_ibtnleft.Visible == false) || CompareEqual(var_mbpress, "false")) {
                    return "";
                }
                // Hit test against the scaled grid rectangle, with both edges included. A point
                // exactly on the right edge gives column 8 below, and on the bottom edge row 7;
                // neither is in the month, so the day test further down rejects them.
                if (((var_x == "" ? 0 : double.Parse(var_x, cul)) >= ((var_cx == "" ? 0 : double.Parse(var_cx, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) && ((var_x == "" ? 0 : double.Parse(var_x, cul)) <= (((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) && ((var_y == "" ? 0 : double.Parse(var_y, cul)) >= ((var_cy == "" ? 0 : double.Parse(var_cy, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) && ((var_y == "" ? 0 : double.Parse(var_y, cul)) <= (((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))))) {
                    // Column index from 1, from the offset in whole scaled cells. For example,
                    // with whi 2, cx 10 and x 85: (85 - 20) / 60 is 1.08, the floor gives 1, so
                    // the column is 2. var_i gets the row the same way.
                    var_g = (Math.Floor(((var_x == "" ? 0 : double.Parse(var_x, cul)) - ((var_cx == "" ? 0 : double.Parse(var_cx, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) / (30 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) + 1).ToString(cul);
                    var_i = (Math.Floor(((var_y == "" ? 0 : double.Parse(var_y, cul)) - ((var_cy == "" ? 0 : double.Parse(var_cy, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) / (30 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) + 1).ToString(cul);
                    // var_m is the length of the shown month, taken from var_nummonths.
                    // _refreshcalendar writes the February entry, so the length is only right
                    // after the calendar has been drawn for that year.
                    var_m = (((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month - 1))]).ToString(cul);
                    // var_b is the column that _checkfirstday gives for day 1 of the shown month.
                    // _refreshcalendar uses the same call to place the first day, so the hit test
                    // and the drawing agree.
                    var_b = _checkfirstday("1", new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month.ToString(cul), new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year
                    
                    .ToString(cul));
                    // Day number under the pointer: cell position in reading order, moved so that
                    // column var_b of row 1 is day 1. With var_b 3, column 5 of row 2 gives 5 + 7
                    // - 3 + 1 = 10.
                    var_a = (((var_g == "" ? 0 : double.Parse(var_g, cul)) + (((var_i == "" ? 0 : double.Parse(var_i, cul)) - 1) * 7)) - (var_b == "" ? 0 : double.Parse(var_b, cul)) + 1).ToString(cul);
                    // The panel is centred horizontally on the pointer and placed 5 scaled units
                    // below it.
                    var_d = ((var_x == "" ? 0 : double.Parse(var_x, cul)) - (_pninfo1.Width / 2d)).ToString(cul);
                    var_e = ((var_y == "" ? 0 : double.Parse(var_y, cul)) + (5 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))).ToString(cul);
                    // Clamps the panel to the right limit of 235 units and then to the left limit
                    // of 5 units. The left clamp comes second, so a panel wider than that span
                    // ends up at the left margin.
                    if (((var_d == "" ? 0 : double.Parse(var_d, cul)) + _pninfo1.Width) > (235 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) {
                        var_d = ((235 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - _pninfo1.Width).ToString(cul);
                    }
                    if ((var_d == "" ? 0 : double.Parse(var_d, cul)) < (5 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) {
                        var_d = (5 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))).ToString(cul);
                    }
                    // Only the bottom limit of 285 units is checked; the top follows from the
                    // pointer being inside the grid.
                    if (((var_e == "" ? 0 : double.Parse(var_e, cul)) + _pninfo1.Height) > (285 * (var_whi == "" ? 0 : double.Parse(var_whi, cul)))) {
                        var_e = ((285 * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - _pninfo1.Height).ToString(cul);
                    }
                    _pninfo1.Left = (int)((var_d == "" ? 0 : double.Parse(var_d, cul)));
                    _pninfo1.Top = (int)((var_e == "" ? 0 : double.Parse(var_e, cul)));
                    // While the pointer stays on the day last handled, the panel is moved but its
                    // text is not rebuilt and _formmenu is not called. var_prevdd is updated even
                    // for days outside the month, so moving back onto a day rebuilds the panel.
                    if (CompareEqual(var_a, var_prevdd)) {
                        return "";
                    }
                    var_prevdd = var_a;
                    // Cells before day 1 or past the month length (var_m) leave the date and the
                    // panel text as they were.
                    if (((var_a == "" ? 0 : double.Parse(var_a, cul)) > 0) && ((var_a == "" ? 0 : double.Parse(var_a, cul)) <= (var_m == "" ? 0 : double.Parse(var_m, cul)))) {
                        var_c = this.Other.SubString(_lbinfocap.Text, 0, 5);
                        // When the caption starts with the first label in the Replace call, it is
                        // switched to the second label, because the panel now shows a picked date.
                        if (CompareEqual(var_c, "Сегод")) {
                            _lbinfocap.Text = _lbinfocap.Text.Replace("Сегодня:", "Дата:");
                        }
                        // The cursor mark is cleared at the old date before var_curt changes, and
                        // then drawn at the new date.
                        _setcursor(var_curt, "false");
                        // Goes back to day 1 first, then adds var_a - 1 days, so the month and the
                        // time of day stay the same. From day 20 to var_a 5: AddDays(-19) gives
                        // day 1, and AddDays(4) gives day 5.
                        var_curt = (new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul)))).AddYears(0).AddMonths(0).AddDays((0-new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Day) + 1).Ticks.ToString(cul);
                        var_curt = (new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul)))).AddYears(0).AddMonths(0).AddDays((var_a == "" ? 0 : double.Parse(var_a, cul)) - 1).Ticks.ToString(cul);
                        _setcursor(var_curt, "true");
                        // The panel text is built from the date, then the cycle, next cycle,
                        // ovulation, _getzachat, child and note lines, separated by CRLF.
                        _lbinfo.Text = _parsedate(var_curt) + '\r'.ToString(cul) + '\n'.ToString(cul);
                        _lbinfo.Text = _lbinfo.Text + _getdaycycle() + '\r'.ToString(cul) + '\n'.ToString(cul) + _getnextcycle() +
                            '\r'.ToString(cul) + '\n'.ToString(cul) + _getnextovul() + '\r'.ToString(cul) + '\n'.ToString(cul) + _getzachat() + '\r'.ToString(cul) + '\n'.ToString(cul) + _getchild() +
                            '\r'.ToString(cul) + '\n'.ToString(cul) + _getnote();
                        _pninfo1.Visible = true;
                        _lbinfocap.Visible = true;
                        _lbinfo.Visible = true;
                    }
                }
                // Reached after any move inside or outside the grid that did not return early
                // above.
                _formmenu();
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_main_mousemove");
                return "";
            }
        }

        /// <summary>
        /// Redraws the whole grid for the month in var_curt. It draws the frame and lines, greys
        /// out days from the previous and next months, and draws the current month with columns 6
        /// and 7 in red. It finishes by drawing the cursor at var_curt. var_t is only passed on to
        /// _filldays.
        /// </summary>
        private string _refreshcalendar(string var_t) {
            string var_a = "";
            string var_b = "";
            string var_c = "";
            string var_d = "";
            string var_e = "";
            string var_g = "";
            string var_i = "";
            string var_m = "";
            try {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // The red call covers the whole grid rectangle. The white call starts at (cx + 1)
                // * whi - (whi - 1), which equals cx * whi + 1, so it sits one pixel inside. For
                // example, with whi 2 and cx 10: 22 - 1 = 21.
                _main.line(_main.foreGraphics, (int)((var_cx == "" ? 0 : double.Parse(var_cx, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((var_cy == "" ? 0 : double.Parse(var_cy, cul)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Red, true, false);
                _main.line(_main.foreGraphics, (int)((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.White, true, true);
                var_d = "30";
                // Vertical lines at 30 to 180 units. The lines at 150 and 180 are the left edges
                // of columns 6 and 7 and are drawn in red; the line at 210 is left to the frame.
                // Each line runs from one pixel below the top to (cy + 180) * whi - 1.
                for (; (var_d == "" ? 0 : double.Parse(var_d, cul)) <= 180; var_d = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 30).ToString(cul)) {
                    if (CompareEqual(var_d, "150") || CompareEqual(var_d, "180")) {
                        _main.line(_main.foreGraphics, (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 179) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) + (var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1), System.Drawing.Color.Red, false, false);
                    }
                    else {
                        _main.line(_main.foreGraphics, (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + 179) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) + (var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1), System.Drawing.Color.Black, false, false);
                    }
                }
                var_d = "30";
                // Row dividers at 30 to 150 units, drawn in black across columns 1 to 5, ending
                // one pixel before the 150 line.
                for (; (var_d == "" ? 0 : double.Parse(var_d, cul)) <= 150; var_d = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 30).ToString(cul)) {
                    _main.line(_main.foreGraphics, (int)((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 149) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) + (var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Black, false, false);
                }
                var_d = "30";
                // The same row dividers in red across columns 6 and 7, from one pixel after the
                // 150 line to one pixel before the right edge.
                for (; (var_d == "" ? 0 : double.Parse(var_d, cul)) <= 150; var_d = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 30).ToString(cul)) {
                    _main.line(_main.foreGraphics, (int)((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 151) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + 209) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) + (var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + (var_d == "" ? 0 : double.Parse(var_d, cul))) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Red, false, false);
                }
                // var_m holds the column of day 1 until the next-month loop at the end reuses it
                // as a column counter.
                var_m = _checkfirstday("1", new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month.ToString(cul), new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year.ToString(cul));
                if (new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month.ToString(cul) == "2") {
                    // Leap year test: the year is a leap year when it is divisible by 4. This is
                    // the rule the whole grid follows, and it writes the February entry of
                    // var_nummonths, which other methods read.
                    if ((Math.Floor(new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year / 4d) * 4).ToString(cul) == new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year.ToString(cul)) {
                        ((int[])var_nummonths)[1] = 29;
                        var_a = "29";
                    }
                    else {
                        ((int[])var_nummonths)[1] = 28;
                        var_a = "28";
                    }
                    var_b = "31";
                }
                else {
                    // var_a is the shown month's length and var_b the previous month's length,
                    // which the greyed leading days need. In January, month - 2 is negative, so
                    // December's 31 is used.
                    if (((new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month - 2) < 0)) {
                        var_a = "31";
                        var_b = "31";
                    }
                    else {
                        // These entries come from var_nummonths as it stands, so February's entry
                        // reflects the last year this method wrote for it.
                        var_a = (((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month - 1))]).ToString(cul);
                        var_b = (((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month - 2))]).ToString(cul);
                    }
                }
                _filldays(var_t);
                // In March the previous month is February, and its entry may have been written for
                // another year. The leap test runs again here, and var_b takes the rewritten
                // value.
                if (new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Month.ToString(cul) == "3") {
                    if ((Math.Floor(new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year / 4d) * 4).ToString(cul) == new DateTime((long)(var_curt == "" ? 0 : double.Parse(var_curt, cul))).Year.ToString(cul)) {
                        ((int[])var_nummonths)[1] = 29;
                        var_a = "31";
                    }
                    else {
                        ((int[])var_nummonths)[1] = 28;
                        var_a = "31";
                    }
                    var_b = (((int[])var_nummonths)[1]).ToString(cul);
                }
                // Only when day 1 is not in column 1 are the columns before it filled grey with
                // the last days of the previous month.
                if (((var_m == "" ? 0 : double.Parse(var_m, cul)) > 1)) {
                    // First greyed day number: with a previous month of 31 days and day 1 in
                    // column 4, var_g is 29, and columns 1 to 3 show 29, 30 and 31. When the loop
                    // ends, var_d equals var_m, the column of day 1.
                    var_g = (((var_b == "" ? 0 : double.Parse(var_b, cul)) - (var_m == "" ? 0 : double.Parse(var_m, cul)) + 2)).ToString(cul);
                    var_d = "1";
                    for (; (var_d == "" ? 0 : double.Parse(var_d, cul)) <= ((var_m == "" ? 0 : double.Parse(var_m, cul)) - 1); var_d = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 1).ToString(cul)) {
                        var_c = (System.Drawing.Color.FromArgb(220, 220, 220).ToArgb()).ToString(cul);
                        _filldayij(var_d, "1", var_c);
                        _drawday(var_d, "1", var_g, "180", "180", "180");
                        var_g = ((var_g == "" ? 0 : double.Parse(var_g, cul)) + 1).ToString(cul);
                    }
                }
                else {
                    var_d = "1";
                }
                // Row 1 is drawn from the first-day column to column 7, counting from 1.
                var_g = "1";
                for (var_e = var_d; (var_e == "" ? 0 : double.Parse(var_e, cul)) <= 7; var_e = ((var_e == "" ? 0 : double.Parse(var_e, cul)) + 1).ToString(cul)) {
                    if (CompareEqual(var_e, "6") || CompareEqual(var_e, "7")) {
                        _drawday(var_e, "1", var_g, "255", "0", "0");
                    }
                    else {
                        _drawday(var_e, "1", var_g, "0", "0", "0");
                    }
                    var_g = ((var_g == "" ? 0 : double.Parse(var_g, cul)) + 1).ToString(cul);
                }
                // Rows 2 to 6 are drawn until the day count passes the month length. The inner
                // break leaves var_d on the column of the last day, and the outer loop then steps
                // var_e once more before breaking. For example, day 1 in column 4 of a 30-day
                // month puts day 30 in column 5 of row 5, with var_e ending at 6.
                for (var_e = "2"; (var_e == "" ? 0 : double.Parse(var_e, cul)) <= 6; var_e = ((var_e == "" ? 0 : double.Parse(var_e, cul)) + 1).ToString(cul)) {
                    if (((var_g == "" ? 0 : double.Parse(var_g, cul)) > (var_a == "" ? 0 : double.Parse(var_a, cul)))) {
                        break;
                    }
                    for (var_d = "1"; (var_d == "" ? 0 : double.Parse(var_d, cul)) <= 7; var_d = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 1).ToString(cul)) {
                        if (CompareEqual(var_d, "6") || CompareEqual(var_d, "7")) {
                            _drawday(var_d, var_e, var_g, "255", "0", "0");
                        }
                        else {
                            _drawday(var_d, var_e, var_g, "0", "0", "0");
                        }
                        var_g = ((var_g == "" ? 0 : double.Parse(var_g, cul)) + 1).ToString(cul);
                        if (((var_g == "" ? 0 : double.Parse(var_g, cul)) > (var_a == "" ? 0 : double.Parse(var_a, cul)))) {
                            break;
                        }
                    }
                }
                // Next-month days are numbered from 1 again.
                var_g = "1";
                // When var_d reaches 8, it is set to 0 and var_e to 6, so the loop below starts at
                // column 1 of row 5.
                if (CompareEqual(var_d, "8")) {
                    var_d = "0";
                    var_e = "6";
                }
                // Starts at the row of the last day (var_e - 1) and fills the columns after it
                // grey with next-month days. In the example above, columns 6 and 7 of row 5 get 1
                // and 2, and row 6 gets 3 to 9.
                for (var_i = ((var_e == "" ? 0 : double.Parse(var_e, cul)) - 1).ToString(cul); (var_i == "" ? 0 : double.Parse(var_i, cul)) <= 6; var_i = ((var_i == "" ? 0 : double.Parse(var_i, cul)) + 1).ToString(cul)) {
                    // After each full pass of the inner loop var_m is 8, so every row after the
                    // first starts at column 1.
                    if (CompareEqual(var_m, "8")) {
                        var_d = "0";
                    }
                    for (var_m = ((var_d == "" ? 0 : double.Parse(var_d, cul)) + 1).ToString(cul); (var_m == "" ? 0 : double.Parse(var_m, cul)) <= 7; var_m = ((var_m == "" ? 0 : double.Parse(var_m, cul)) + 1).ToString(cul)) {
                        var_c = (System.Drawing.Color.FromArgb(220, 220, 220).ToArgb()).ToString(cul);
                        _filldayij(var_m, var_i, var_c);
                        _drawday(var_m, var_i, var_g, "180", "180", "180");
                        var_g = ((var_g == "" ? 0 : double.Parse(var_g, cul)) + 1).ToString(cul);
                    }
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // The cursor is drawn last so the cell fills above do not cover it.
                _setcursor(var_curt, "true");
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_refreshcalendar");
                return "";
            }
        }

        private string _fminfo_close() {
            try {
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_fminfo_close");
                return "";
            }
        }

        /// <summary>
        /// Re-runs the handler for the current sign selection so it picks up the new date. While
        /// the list is empty there is nothing to re-run.
        /// </summary>
        private string _clndate_valuechanged() {
            try {
                if (_cbgoros.Items.Count.ToString(cul) == "0") {
                    return "";
                }
                _cbgoros_selectionchanged(_cbgoros.SelectedIndex.ToString(cul), _cbgoros.Items[_cbgoros.SelectedIndex].ToString());
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_clndate_valuechanged");
                return "";
            }
        }

        /// <summary>
        /// Fills one cell at column var_i and row var_j, both counted from 1, with the colour in
        /// var_c, read as an ARGB integer. The top-left corner sits one pixel inside the grid
        /// lines. For example, with cx 0 and whi 1, cell (2, 1) spans x 31 to 60 and y 1 to 30.
        /// </summary>
        private string _filldayij(string var_i, string var_j, string var_c) {
            try {
                _main.line(_main.foreGraphics, (int)(((((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + (((var_i == "" ? 0 : double.Parse(var_i, cul)) - 1) * 30)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + (((var_j == "" ? 0 : double.Parse(var_j, cul)) - 1) * 30)) + 1) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))) - ((var_whi == "" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cx == "" ? 0 : double.Parse(var_cx, cul)) + ((var_i == "" ? 0 : double.Parse(var_i, cul)) * 30)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy == "" ? 0 : double.Parse(var_cy, cul)) + ((var_j == "" ? 0 : double.Parse(var_j, cul)) * 30)) * (var_whi == "" ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.FromArgb((int)(var_c == "" ? 0 : double.Parse(var_c, cul))), true, true);
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_filldayij");
                return "";
            }
        }

        /// <summary>
        /// After a Yes answer, removes the selected note from the list, then removes its record
        /// from var_snotes and saves. The selection stays at the same position, or moves to the new
        /// last item.
        /// </summary>
        private string _btndelnote_click() {
            string var_a = "";
            string var_b = "";
            string var_c = "";
            string var_d = "";
            string var_e = "";
            string var_g = "";
            try {
                var_e = _lbselnote.SelectedIndex.ToString(cul);
                if (CompareEqual(var_e, "-1")) return "";
                var_a = (_lbselnote.Items[(int)((var_e == "" ? 0 : double.Parse(var_e, cul)))]).ToString();
                // The MessageBox result is cast to its integer value; 6 is DialogResult.Yes, and
                // any other answer leaves everything unchanged.
                var_b = ((int)(MessageBox.Show("Удалить заметку " + var_a + " ?", "Внимание!", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question, 
                    MessageBoxDefaultButton.Button1))).ToString(cul);
                if (CompareEqual(var_b, "6")) {
                    // selectionEvent is cleared while the item is removed and set again right
                    // after.
                    _lbselnote.selectionEvent = false;
                    _lbselnote.Items.RemoveAt((int)((var_e == "" ? 0 : double.Parse(var_e, cul))));
                    _lbselnote.selectionEvent = true;
                    // Rebuilds the stored date key from the item text by taking the characters at
                    // 6 (4 of them), then 3 (2), then 0 (2). Text shaped like dd.mm.yyyy becomes
                    // yyyymmdd.
                    var_c = this.Other.SubString(var_a, 6, 4);
                    var_c = var_c + this.Other.SubString(var_a, 3, 2);
                    var_c = var_c + this.Other.SubString(var_a, 0, 2);
                    // Finds where this user's record for the date starts, and _parsedata takes the
                    // note text from that position. The full record is then rebuilt with its
                    // [User], [Date], [Note] and [End] markers.
                    var_d = var_snotes.IndexOf("[User]" + var_suser + "[Date]" + var_c, 0).ToString(cul);
                    var_g = _parsedata(var_snotes, "[Note]", var_d);
                    var_c = ("[User]" + var_suser + "[Date]" + var_c + "[Note]" + var_g + "[End]");
                    // Replace removes every copy of the exact record, and var_sns is given the new
                    // string too before _savesnotes runs.
                    var_snotes = var_snotes.Replace(var_c, "");
                    var_sns = var_snotes;
                    _tbeditnote.Text = "";
                    _savesnotes();
                    // When the last item was the one deleted, the selection moves to the new last
                    // item. On an emptied list that index is -1, which leaves nothing selected.
                    if (((var_e == "" ? 0 : double.Parse(var_e, cul)) <= (_lbselnote.Items.Count - 1))) {
                        _lbselnote.SelectedIndex = (int)((var_e == "" ? 0 : double.Parse(var_e, cul)));
                    }
                    else {
                        _lbselnote.SelectedIndex = (int)((_lbselnote.Items.Count - 1));
                    }
                }
                return "";
            }
            catch (System.Exception ex) {
                this.ShowError(ex, "_btndelnote_click");
                return "";
            }
        }

        #endregion CONTROL METHODS
    }
}
