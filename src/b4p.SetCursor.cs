/*
 * Takes a date as a tick-count string and finds its cell in a calendar grid. The column comes from
 * _checkfirstday, and the row comes from the day number and the first-day column of the var_curt
 * month. When var_td is "true", the cell goes to _drawcursor; otherwise the method paints directly
 * on _main.foreBitmap. That painting samples the cell's pixel and its right neighbour's, repaints
 * the cell box, and may outline the cell's left or right half, depending on which fixed colours
 * match. It then redraws the cell border in red or black by column, and for rows 1 and 6 (outside
 * columns 6 and 7) the box around the whole grid. Coordinates come from 30-pixel cells times
 * var_whi; numeric values are strings parsed with cul, an empty string counting as 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Telnorel
{
	public partial class b4p {
		/// <summary>
		/// var_t is a DateTime tick count written as a number string; var_td is only compared with
		/// "true" to choose between _drawcursor and the painting below.
		/// </summary>
		private string _setcursor(string var_t, string var_td)
		{
			// var_w is reused: first it holds the month's day count from var_nummonths, and later
			// the ARGB value sampled from the cell to the right.
			string var_w = "";
			string var_x = "";
			// var_curd is the day of the var_t date, cut down to var_w when needed, and feeds only
			// the row formula.
			string var_curd = "";
			string var_d = "";
			string var_m = "";
			string var_curm = "";
			try
			{
				// The tick string is parsed as a double and then cast to long, so an empty var_t
				// gives tick 0, which is 1 January of year 1. The day, month and year of that date
				// go to _checkfirstday, and its result is used below as the column number var_d.
				var_d = _checkfirstday((new DateTime((long)((var_t=="" ? 0 : double.Parse(var_t, cul))))).Day.ToString(cul), (new DateTime((long)((var_t=="" ? 0 : double.Parse(var_t, cul))))).Month.ToString(cul), (new DateTime((long)((var_t=="" ? 0 : double.Parse(var_t, cul))))).Year.ToString(cul));
				var_curm = _checkfirstday("1", (new DateTime((long)((var_curt=="" ? 0 : double.Parse(var_curt, cul))))).Month.ToString(cul), (new DateTime((long)((var_curt=="" ? 0 : double.Parse(var_curt, cul))))).Year.ToString(cul));
				// Day count of the month from the var_nummonths table, indexed month - 1, so
				// January is slot 0.
				var_w = ((int[])var_nummonths)[((int)((new DateTime((long)((var_t=="" ? 0 : double.Parse(var_t, cul))))).Month - 1))].ToString(cul);
				var_curd = (new DateTime((long)((var_t=="" ? 0 : double.Parse(var_t, cul))))).Day.ToString(cul);


				// Both sides are compared as numbers. For example, a day of 29 against a table
				// entry of 28 makes var_curd 28.
				if (((var_curd=="" ? 0 : double.Parse(var_curd, cul)) > (var_w=="" ? 0 : double.Parse(var_w, cul)))) {
					var_curd = var_w;
				}
				// Row = floor((day + first-day column - 2) / 7) + 1. With first column 1, days 1
				// to 7 give row 1 and day 8 gives floor(7/7)+1 = 2. With first column 3, day 10
				// gives floor(11/7)+1 = 2.
				var_m = (Math.Floor((((var_curd=="" ? 0 : double.Parse(var_curd, cul)) + (var_curm=="" ? 0 : double.Parse(var_curm, cul)) - 2) / 7)) + 1).ToString(cul);

				if (CompareEqual(var_td,"true")) {
					_drawcursor(var_d, var_m);
				} else {
					// Samples the cell 16 px right of its left and 25 px below its top, in
					// unscaled units. For d=3, m=2, whi=1 that is pixel (76, 55); with whi=2 it is
					// (152, 110). The colour is kept as its ARGB integer in string form.
					var_x = _main.foreBitmap.GetPixel((int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 16) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 25) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)))).ToArgb().ToString(cul);
    
						// Compares the sampled colour's ARGB value, as a string, with a fixed
						// value. The three branches below differ in which half of the cell, if
						// any, gets an outline.
						if (CompareEqual(var_x,"-16776961")) {
							var_w = _main.foreBitmap.GetPixel((int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 36) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 25) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)))).ToArgb().ToString(cul);
							// The flag-true call spans the cell box from ((d-1)*30+15,
							// (m-1)*30+24) to (d*30+13, m*30+22). For d=3, m=2, whi=1 that is
							// (75,54) to (103,82). In this branch the box is drawn with the
							// neighbour's colour var_w.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), true, false);

							// Top edge of the left half, in the cell's own sampled colour var_x.
							// It runs from var_cx+(d-1)*30+1 to var_cx+d*30-16+var_whi-1, so with
							// d=3 and whi=1 it runs from var_cx+61 to var_cx+74.
							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 16) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);

							// Left edge, vertical at var_cx+(d-1)*30+1, from the top-edge row down
							// to var_cy+m*30.
							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);

							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 16) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);

							// At scales above 1, the same shapes are drawn again pushed outward by
							// var_whi-1 pixels, so the outline is thicker. For example, whi=2
							// moves each edge by 1 px.
							if (((var_whi=="" ? 0 : double.Parse(var_whi, cul)) > 1)) {
								// The cell box grows by var_whi-1 on every side: left and top move
								// back, right and bottom move forward.
								_main.line(_main.foreGraphics, (int)(((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), true, false);

								// The top edge moves up by var_whi-1 and its right end keeps the
								// +var_whi-1 extension.
								_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 16) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);

								// The left edge moves left by var_whi-1, and its top starts
								// var_whi-1 higher.
								_main.line(_main.foreGraphics, (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);

								_main.line(_main.foreGraphics, (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)) == 0 ? 0 : (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + ((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)))), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 16) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), false, false);
							}
						} else {
							var_w = _main.foreBitmap.GetPixel((int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 36) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 25) * (var_whi=="" ? 0 : double.Parse(var_whi, cul)))).ToArgb().ToString(cul);

							// A second fixed ARGB value, tested on the neighbour's colour instead
							// of the cell's. A match gives a right-half outline.
							if (CompareEqual(var_w,"-23040")) {
							// Here the cell box is repainted in its own sampled colour var_x, not
							// the neighbour's.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), true, false);

							// Top edge of the right half, in the neighbour's colour var_w, from
							// var_cx+d*30-15 to var_cx+d*30-1. For d=3 that is var_cx+75 to
							// var_cx+89.
							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);
							// Right edge, vertical at var_cx+d*30-1, from the top-edge row down to
							// var_cy+m*30.
							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);
							_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);

							// Thickening pass for the right half: the top edge moves up, and the
							// right and bottom edges move right and down by var_whi-1.
							if (((var_whi=="" ? 0 : double.Parse(var_whi, cul)) > 1)) {
								_main.line(_main.foreGraphics, (int)(((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), true, false);

								_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);
								_main.line(_main.foreGraphics, (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + ((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);
								_main.line(_main.foreGraphics, (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + (var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + (var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 - 1) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), Color.FromArgb((int)((var_w=="" ? 0 : double.Parse(var_w, cul)))), false, false);

							}
						}
						else {
							// Neither colour matched, so the cell is only repainted in its own
							// sampled colour and gets no half outline.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), true, false);

							if (((var_whi=="" ? 0 : double.Parse(var_whi, cul)) > 1)) {
								_main.line(_main.foreGraphics, (int)(((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 15) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)(((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 24) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) - ((var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1)), (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 13) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 22) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))) + (var_whi=="" ? 0 : double.Parse(var_whi, cul)) - 1), Color.FromArgb((int)((var_x=="" ? 0 : double.Parse(var_x, cul)))), true, false);
							}
						}
					}

					// Border section, run after whichever branch above ran. The box here is offset
					// 14/23 instead of 15/24 and ends at d*30+14, m*30+23, one pixel beyond the
					// repainted box on each side. For d=3, m=2 that is (74,53) to (104,83).
					// Columns 6 and 7 get it in red and never redraw the outer frame.
					if (CompareEqual(var_d,"6") || CompareEqual(var_d,"7")) {
						_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, true, false);
					} else if (CompareEqual(var_d,"5")) {
						// Column 5 gets a black box.
						_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Black, true, false);

						// This red vertical sits at x=d*30+14, which for column 5 is 164. That is
						// the same x as column 6's left border at (6-1)*30+14, so the shared edge
						// stays red.
						_main.line(_main.foreGraphics, (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, false, false);

						// In rows 1 and 6, the flag-true call from (var_cx, var_cy) to
						// (var_cx+210, var_cy+180), 7 cells of 30 by 6 cells of 30, is drawn again
						// in red.
						if (CompareEqual(var_m,"1") || CompareEqual(var_m,"6")) {
							_main.line(_main.foreGraphics, (int)((var_cx=="" ? 0 : double.Parse(var_cx, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((var_cy=="" ? 0 : double.Parse(var_cy, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, true, false);
						}

					} else {
						if (CompareEqual(var_d,"1")) {
							// Column 1 gets a black box.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Black, true, false);
							// The red vertical is at x=(d-1)*30+14, which is 14 for column 1, so
							// the grid's left edge stays red.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, false, false);

							if (CompareEqual(var_m,"1") || CompareEqual(var_m,"6")) {
								_main.line(_main.foreGraphics, (int)((var_cx=="" ? 0 : double.Parse(var_cx, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((var_cy=="" ? 0 : double.Parse(var_cy, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, true, false);
							}
						} else {
							// Any other column value gets only the black box.
							_main.line(_main.foreGraphics, (int)((((var_d=="" ? 0 : double.Parse(var_d, cul)) - 1) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((((var_m=="" ? 0 : double.Parse(var_m, cul)) - 1) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_d=="" ? 0 : double.Parse(var_d, cul)) * 30 + 14) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_m=="" ? 0 : double.Parse(var_m, cul)) * 30 + 23) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Black, true, false);

							// The outer frame is redrawn for rows 1 and 6 here as well, so only
							// columns 6 and 7 skip it.
							if (CompareEqual(var_m,"1") || CompareEqual(var_m,"6")) {
								_main.line(_main.foreGraphics, (int)((var_cx=="" ? 0 : double.Parse(var_cx, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)((var_cy=="" ? 0 : double.Parse(var_cy, cul)) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx=="" ? 0 : double.Parse(var_cx, cul)) + 210) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy=="" ? 0 : double.Parse(var_cy, cul)) + 180) * (var_whi=="" ? 0 : double.Parse(var_whi, cul))), Color.Red, true, false);
							}
						}

					}
				}
				// The method returns an empty string both after success and after a caught
				// failure.
				return "";
			}
			catch (Exception e)
			{
				// Any failure is reported through ShowError and the method still returns an empty
				// string. Failures include a date string that is not a number, a tick count out of
				// range, a month index outside var_nummonths, or a pixel read outside foreBitmap.
				// When that happens, a border may be left half repainted.
				ShowError(e, "_setcursor");
				return "";
			}

		}
	}
}
