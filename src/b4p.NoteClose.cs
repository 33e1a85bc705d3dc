/*
 * Handles closing the note form and the Today button. _fmnote_close settles an edited note with a
 * Yes/No prompt, drops emptied or discarded notes from var_snotes, hides the input panel and
 * redraws the calendar. _btntoday_click moves var_curt to the current time, then rebuilds the
 * menu, controls and calendar and draws a red line scaled by var_whi.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
	public partial class b4p {
		string _fmnote_close()
		{try {
		string var_ds = "";
		string var_m = "";
		if (CompareEqual(var_notech,"true"))
		{
		var_ds = ((int)System.Windows.Forms.MessageBox.Show("Заметка была изменена! Сохранить?", "Внимание!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		// MessageBox results are compared as text, and "6" is DialogResult.Yes. On Yes, an emptied
		// note is removed before _savenote; on No, a note whose old text has no [Note] value is
		// removed.
		if (CompareEqual(var_ds,"6"))
		{
		if (_tbnote.Text==(""))
		{
		var_snotes = var_snotes.Replace(var_olds, "");
		}
		var_notech = "false";
		_savenote();
		}
		else
		{
		var_m = _parsedata(var_olds, "[Note]", "0");
		if (CompareEqual(var_m,""))
		{
		var_snotes = var_snotes.Replace(var_olds, "");
		}
		}
		}
		else
		{
		// Even without changes, a note left empty is removed from var_snotes.
		if (_tbnote.Text==(""))
		{
		var_snotes = var_snotes.Replace(var_olds, "");
		}
		}
		var_notech = "false";
		inputPanel.Enabled = false;
		_refreshcalendar(var_curt);
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_fmnote_close");}
		return "";}
		string _btntoday_click()
		{try {
		var_curt = System.DateTime.Now.Ticks.ToString(cul);
		_normalizecurt();
		_formmenu();
		_refreshcontrol(var_curt);
		_refreshcalendar(var_curt);
		// The line runs from (cx, cy) to (cx+210, cy+180), with each coordinate scaled by var_whi.
		// Example: at scale 2 with cx 10 and cy 20, it ends at (440, 400).
		_main.line(_main.foreGraphics, (int)((var_cx.Length==0 ? 0 : double.Parse(var_cx, cul))*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)((var_cy.Length==0 ? 0 : double.Parse(var_cy, cul))*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(((var_cx.Length==0 ? 0 : double.Parse(var_cx, cul))+210)*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(((var_cy.Length==0 ? 0 : double.Parse(var_cy, cul))+180)*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Red, true, false);
		_main.Focus();
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_btntoday_click");}
		return "";}
	}
}
