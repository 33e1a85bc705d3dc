/*
 * Opens the import form and binds the FormLib helper to it. It draws the scaled caption and lists
 * each *.exp file found by FileSearch, shown without its extension.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
using Telnorel.EnhancedControls;
	public partial class b4p {
		string _mnimport_click()
		{try {
		int i = default(int);
		string var_idx = "";
		string var_rst = "";
		_import.show();
		htControls.Remove("_flb");
		CEnhancedObject.htShemotAzamim.Remove(_flb);
		_flb =  new FormLib.FormLib((System.Windows.Forms.Form)(CEnhancedObject.GetControlStringOrRef("Import")), this);
		htControls.Add("_flb", _flb);
		if (!CEnhancedObject.htShemotAzamim.Contains(_flb)) CEnhancedObject.htShemotAzamim.Add(_flb,"_flb");
		_import.MyBitmap = this.Other.GetBitmapFromString("fon240.png");
		_import.drawString(_import.graphics, "Выберете файл для импорта:", 9, (int)(20*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(15*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
		_finds.Clear();
		_listimport.Items.Clear();
		// FileSearch fills _finds, and its returned count drives the loop. Each name loses its
		// last four characters, so "data.exp" is listed as "data".
		var_idx = this.Other.FileSearch("_finds", "", "*.exp").ToString(cul);
		for (i = 0; i<=(var_idx.Length==0 ? 0 : double.Parse(var_idx, cul))-1; i++) {
		var_rst = System.IO.Path.GetFileName(_finds[i].ToString());
		var_rst = this.Other.SubString(var_rst, 0, var_rst.Length-4);
		_listimport.Items.Add(var_rst);
		}
		// Registered users also see the open button and an empty text box.
		if (!CompareEqual(var_sreg,""))
		{
		_btnopen.Visible = true;
		_edimport.Visible = true;
		_edimport.Text = "";
		}
		_listimport.Focus();
		// The first entry is selected only when at least one file was found.
		if (!CompareEqual(var_idx,"0"))
		{
		_listimport.SelectedIndex = 0;
		}
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_mnimport_click");}
		return "";}
	}
}
