/*
 * Asks for confirmation before adding (var_ad "true") or removing a conception mark for the
 * current date. On Yes it passes var_t, var_ad and the kind "z" to _parseuserdat.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
	public partial class b4p {
		string _setzachat(string var_t, string var_ad)
		{try {
		string var_m = "";
		if (CompareEqual(var_ad,"true"))
		{
		var_m = ((int)System.Windows.Forms.MessageBox.Show("Добавить зачатие "+_parsedate(var_curt)+"?", "Внимание!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		// "6" is the Yes result; any other answer leaves the data unchanged.
		if (CompareEqual(var_m,"6"))
		{
		_parseuserdat(var_t, var_ad, "z");
		}
		}
		else
		{
		var_m = ((int)System.Windows.Forms.MessageBox.Show("Удалить зачатие "+_parsedate(var_curt)+"?", "Внимание!", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		if (CompareEqual(var_m,"6"))
		{
		_parseuserdat(var_t, var_ad, "z");
		}
		}
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_setzachat");}
		return "";}
	}
}
