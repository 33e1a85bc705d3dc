/*
 * Draws a square cursor outline around one 30-unit grid cell onto `_main.foreGraphics`. The cell
 * is chosen by the 1-based column and row strings, shifted by `var_cx`/`var_cy` and scaled by
 * `var_whi`. Each side is split into three runs: black for units 0–10, white for 11–20 and black
 * for 21–30, so part of the outline contrasts with both dark and light backgrounds. Each side is
 * two unscaled units thick, and when the scale is above 1 a third line is added just inside the
 * outer edge. Any exception goes to `ShowError`, and the method returns an empty string either
 * way.
 */
namespace Telnorel {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using FormLib;
	using BinaryFile;
	public partial class b4p {
		/// <summary>
		/// Both arguments are numeric strings in the `cul` culture, where an empty string counts as
		/// 0. The result is always an empty string, so callers get nothing back beyond the drawing
		/// itself.
		/// </summary>
		private string _drawcursor(string var_i, string var_j) {
			try {
				// A non-numeric argument throws here, before anything is drawn, and ends in the
				// catch block below.
				double num_i = (var_i == "") ? 0 : double.Parse(var_i, cul);
				double num_j = (var_j == "") ? 0 : double.Parse(var_j, cul);
				double num_cx = (var_cx == "") ? 0 : double.Parse(var_cx, cul);
				double num_cy = (var_cy == "") ? 0 : double.Parse(var_cy, cul);
				double whi = (var_whi == "") ? 0 : double.Parse(var_whi, cul);
				// The cell bounds are in unscaled units. For example, i=2, j=3, cx=5, cy=0 gives
				// left=35, top=60, right=65 and bottom=90, and column 1 starts exactly at cx.
				double left = (num_i - 1) * 30 + num_cx;
				double top = (num_j - 1) * 30 + num_cy;
				double right = num_i * 30 + num_cx;
				double bottom = num_j * 30 + num_cy;
				// Each segment after the first starts at `(start+n)*whi - edge`, which puts it on
				// the pixel right after the previous segment's end. With whi=2, the first run ends
				// at 2·left+20 and the next starts at 2·left+21. Without the subtraction, the gap
				// between runs would grow to whi pixels.
				double edge = whi - 1;
				Color black = Color.Black;
				Color white = Color.White;

				// top side
				_main.line(_main.foreGraphics, (int)(left * whi), (int)(top * whi), (int)((left + 10) * whi), (int)(top * whi), black, false, false);
				// The second line sits one unscaled unit inward, at pixel `(top+1)*whi`. It gives
				// the side its two-unit thickness.
				_main.line(_main.foreGraphics, (int)(left * whi), (int)((top + 1) * whi), (int)((left + 10) * whi), (int)((top + 1) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)(top * whi), (int)((left + 20) * whi), (int)(top * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)((top + 1) * whi), (int)((left + 20) * whi), (int)((top + 1) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)(top * whi), (int)((left + 30) * whi), (int)(top * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)((top + 1) * whi), (int)((left + 30) * whi), (int)((top + 1) * whi), black, false, false);
				// At scale 1 the extra line would repeat a row already drawn, so it is skipped.
				// Above 1 it lands on `top*whi + whi - 1`, the last pixel row of the first scaled
				// unit. For whi=2 that is row 2·top+1, between the rows at 2·top and 2·top+2.
				if (whi > 1) {
					_main.line(_main.foreGraphics, (int)(left * whi), (int)(top * whi + whi - 1), (int)((left + 10) * whi), (int)(top * whi + whi - 1), black, false, false);
					_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)(top * whi + whi - 1), (int)((left + 20) * whi), (int)(top * whi + whi - 1), white, false, false);
					_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)(top * whi + whi - 1), (int)((left + 30) * whi), (int)(top * whi + whi - 1), black, false, false);
				}

				// bottom side
				_main.line(_main.foreGraphics, (int)(left * whi), (int)(bottom * whi), (int)((left + 10) * whi), (int)(bottom * whi), black, false, false);
				// The bottom side mirrors the top, so its second line steps upward into the cell
				// (bottom-1) rather than outward.
				_main.line(_main.foreGraphics, (int)(left * whi), (int)((bottom - 1) * whi), (int)((left + 10) * whi), (int)((bottom - 1) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)(bottom * whi), (int)((left + 20) * whi), (int)(bottom * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)((bottom - 1) * whi), (int)((left + 20) * whi), (int)((bottom - 1) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)(bottom * whi), (int)((left + 30) * whi), (int)(bottom * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)((bottom - 1) * whi), (int)((left + 30) * whi), (int)((bottom - 1) * whi), black, false, false);
				if (whi > 1) {
					// The extra bottom line is at `bottom*whi - edge`, the mirror of `top*whi +
					// whi - 1` on the top side.
					_main.line(_main.foreGraphics, (int)(left * whi), (int)(bottom * whi - edge), (int)((left + 10) * whi), (int)(bottom * whi - edge), black, false, false);
					_main.line(_main.foreGraphics, (int)((left + 11) * whi - edge), (int)(bottom * whi - edge), (int)((left + 20) * whi), (int)(bottom * whi - edge), white, false, false);
					_main.line(_main.foreGraphics, (int)((left + 21) * whi - edge), (int)(bottom * whi - edge), (int)((left + 30) * whi), (int)(bottom * whi - edge), black, false, false);
				}

				// left side
				_main.line(_main.foreGraphics, (int)(left * whi), (int)(top * whi), (int)(left * whi), (int)((top + 10) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 1) * whi), (int)(top * whi), (int)((left + 1) * whi), (int)((top + 10) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)(left * whi), (int)((top + 11) * whi - edge), (int)(left * whi), (int)((top + 20) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((left + 1) * whi), (int)((top + 11) * whi - edge), (int)((left + 1) * whi), (int)((top + 20) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)(left * whi), (int)((top + 21) * whi - edge), (int)(left * whi), (int)((top + 30) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((left + 1) * whi), (int)((top + 21) * whi - edge), (int)((left + 1) * whi), (int)((top + 30) * whi), black, false, false);
				if (whi > 1) {
					_main.line(_main.foreGraphics, (int)(left * whi + whi - 1), (int)(top * whi), (int)(left * whi + whi - 1), (int)((top + 10) * whi), black, false, false);
					_main.line(_main.foreGraphics, (int)(left * whi + whi - 1), (int)((top + 11) * whi - edge), (int)(left * whi + whi - 1), (int)((top + 20) * whi), white, false, false);
					_main.line(_main.foreGraphics, (int)(left * whi + whi - 1), (int)((top + 21) * whi - edge), (int)(left * whi + whi - 1), (int)((top + 30) * whi), black, false, false);
				}

				// right side
				_main.line(_main.foreGraphics, (int)(right * whi), (int)(top * whi), (int)(right * whi), (int)((top + 10) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((right - 1) * whi), (int)(top * whi), (int)((right - 1) * whi), (int)((top + 10) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)(right * whi), (int)((top + 11) * whi - edge), (int)(right * whi), (int)((top + 20) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)((right - 1) * whi), (int)((top + 11) * whi - edge), (int)((right - 1) * whi), (int)((top + 20) * whi), white, false, false);
				_main.line(_main.foreGraphics, (int)(right * whi), (int)((top + 21) * whi - edge), (int)(right * whi), (int)((top + 30) * whi), black, false, false);
				_main.line(_main.foreGraphics, (int)((right - 1) * whi), (int)((top + 21) * whi - edge), (int)((right - 1) * whi), (int)((top + 30) * whi), black, false, false);
				if (whi > 1) {
					_main.line(_main.foreGraphics, (int)(right * whi - edge), (int)(top * whi), (int)(right * whi - edge), (int)((top + 10) * whi), black, false, false);
					_main.line(_main.foreGraphics, (int)(right * whi - edge), (int)((top + 11) * whi - edge), (int)(right * whi - edge), (int)((top + 20) * whi), white, false, false);
					_main.line(_main.foreGraphics, (int)(right * whi - edge), (int)((top + 21) * whi - edge), (int)(right * whi - edge), (int)((top + 30) * whi), black, false, false);
				}
				// The empty string is the only success value.
				return "";
			}
			catch (System.Exception e) {
				// The error is reported with the method name and swallowed, so the caller still
				// receives an empty string.
				ShowError(e, "_drawcursor");
				return "";
			}
		}
	}
}
