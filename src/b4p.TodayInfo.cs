/*
 * Fills the info panel for the current date. The caption word is swapped for its "today" form, the
 * panel is moved to a position scaled by var_whi, and the label lists the date followed by one
 * line from each _get helper.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
	public partial class b4p {
		string _showtodayinfo()
		{try {
		string var_x1 = "";
		string var_y1 = "";
		_lbinfocap.Text = _lbinfocap.Text.Replace("Дата:", "Сегодня:");
		// The base position (30, 70) is multiplied by var_whi, so at scale 2 the panel sits at
		// (60, 140).
		var_x1 = (30*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))).ToString(cul);
		var_y1 = (70*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))).ToString(cul);
		_pninfo1.Left = (int)(var_x1.Length==0 ? 0 : double.Parse(var_x1, cul));
		_pninfo1.Top = (int)(var_y1.Length==0 ? 0 : double.Parse(var_y1, cul));
		// Lines are joined with CR LF, and the last helper's text gets no trailing break.
		_lbinfo.Text = _parsedate(var_curt)+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getdaycycle()+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getnextcycle()+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getnextovul()+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getzachat()+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getchild()+((char) 13).ToString(cul)+((char) 10).ToString(cul);
		_lbinfo.Text = _lbinfo.Text+_getnote();
		_pninfo1.Visible = true;
		_lbinfocap.Visible = true;
		_lbinfo.Visible = true;
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_showtodayinfo");}
		return "";}
	}
}
