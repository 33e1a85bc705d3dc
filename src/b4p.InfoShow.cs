/*
 * Draws a fixed info panel onto _fminfo's foreGraphics: a column of caption strings and, beside
 * each, the value returned by one of the class's _get helpers or _parsedate(var_curt). Every
 * position and box size is a design coordinate multiplied by var_whi, parsed with the culture cul,
 * so the layout scales as one unit. Any exception is passed to ShowError and the method still
 * returns an empty string.
 */
using System;

using Telnorel.EnhancedControls;


using System.Drawing;

namespace Telnorel
{
	public partial class b4p
	{
		/// <summary>
		/// Returns "" on both the success and the failure path, so callers learn nothing from the
		/// result.
		/// </summary>
		private string _fminfo_show()
		{
			// var_whi is re-parsed for every coordinate; if it is not a number in culture cul, the
			// first parse throws and the rest of the panel is not drawn.
			try
			{
				// Runs before the text so the captions and values paint over it; with var_whi ""
				// every coordinate is 0, so this and all the text collapse to the origin.
				_fminfo.line(_fminfo.foreGraphics,0, 0, (int)(239 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))),(int)(319 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), transColor, true, true);
				// Rows are 25 design units apart starting at 5 (5, 30, 55, … 155), with captions
				// at x 5; font size 9 is never multiplied by var_whi, so text does not grow with
				// the layout.
				_fminfo.drawString(_fminfo.foreGraphics,"Дата:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"День цикла:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(30 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"След. цикл:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(55 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"След. овуляция:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(80 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"Вер-сть зачатия:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"~Дата родов**:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(130 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,"Заметка:", 9, (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(155 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				// Values sit at x 105 on the same row as their caption; with var_whi "1.5" this
				// becomes (int)(105 * 1.5) = 157, the cast truncating the .5.
				_fminfo.drawString(_fminfo.foreGraphics,_parsedate(var_curt), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(5 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,_getdaycycle(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(30 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,_getnextcycle(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(55 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,_getnextovul(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(80 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,_getzachat(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				_fminfo.drawString(_fminfo.foreGraphics,_getchild(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(130 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(400 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);
				// Unlike the other rows, the note passes 235 and 265 rather than 400 as its last
				// two arguments, which scale the same way.
				_fminfo.drawString(_fminfo.foreGraphics,_getnote(), 9, (int)(105 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(155 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(235 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), (int)(265 * ((var_whi == "") ? 0 : double.Parse(var_whi, cul))), Color.Black);

				return ("");
			}
			catch (Exception e)
			{
				// The method name is passed as a string to ShowError along with the exception.
				ShowError(e, "_fminfo_show");
				return ("");
			}
		}
	}
}
