/*
 * Treats the Enter key, character code 13, typed into the answer box as a click on the answer
 * button.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
	public partial class b4p {
		string _edanswer1_keypress(string var_key)
		{try {
		int c = (int)var_key[0];
		if ((c).ToString(cul)== (13).ToString(cul))
		{
		_btnanswer_click();
		}
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_edanswer1_keypress");}
		return "";}
	}
}
