/*
 * Cancels note editing: if var_olds has no [Note] value, it is removed from var_snotes; the change
 * flag is then cleared and the note form closed.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
	public partial class b4p {
		string _btncancnote_click()
		{try {
		string var_o = "";
		var_o = _parsedata(var_olds, "[Note]", "0");
		if (CompareEqual(var_o,""))
		{
		var_snotes = var_snotes.Replace(var_olds, "");
		}
		var_notech = "false";
		_fmnote.close();
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_btncancnote_click");}
		return "";}
	}
}
