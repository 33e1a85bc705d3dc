/*
 * Runs program start-up. It shows a splash, picks a screen scale, and reads the encrypted toc.dat
 * record (creating it on first run), which holds a start date and registration used to count
 * remaining trial days. It then merges pending sync.dats and sn.dats files into the user data and
 * notes, rebuilds a missing or empty sync.dat or sn.dat, and fills the user list from [User]
 * entries. _writesndat writes note bytes to sn.dat, and it refuses to run while sn.dats exists.
 * State passes through shared fields such as var_sdat, var_snotes, var_dats, var_strial and
 * var_sreg. Each file stream is kept in htStreams under a key that is closed and removed before
 * that key is used again.
 */
#pragma warning disable 0219, 0414, 0168
namespace Telnorel {
using Telnorel.EnhancedControls;
	public partial class b4p {
		/// <summary>
		/// Deletes any old sn.dat, then passes the notes to _resort and writes var_dats to sn.dat,
		/// but only if the user is registered or trial days remain.
		/// </summary>
		string _writesndat()
		{try {
		string var_ds = "";
		// An existing sn.dats means a synchronization did not finish, so the method warns, closes
		// the main form and returns before it touches sn.dat.
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		((int)System.Windows.Forms.MessageBox.Show("Обнаружена незавершенная синхронизация!"+((char) 13).ToString(cul)+((char) 10).ToString(cul)+"Перезапустите программу для завершения!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		_main.close();
		return "";
		}
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		// An empty note store is replaced by a single carriage return, so _resort always receives
		// at least one character.
		if (CompareEqual(var_snotes,""))
		{
		var_ds = ((char) 13).ToString(cul);
		}
		else
		{
		var_ds = var_snotes;
		}
		_resort(var_ds);
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dat")).ToString(cul).ToLower(cul)==("true"))
		{
		// The old file is removed first; when the write below is skipped, sn.dat stays absent.
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sn.dat"));
		}
		// True when var_sreg is non-empty or var_strial is above zero. Example: empty var_sreg
		// with var_strial "0" skips the write, while var_strial "12" performs it.
		if (!(CompareEqual(var_sreg,"") && !((var_strial.Length==0 ? 0 : double.Parse(var_strial, cul))>0)))
		{
		htStreams.Add("f2",  new CStreamRandom(System.IO.Path.Combine(b4pdir,"sn.dat"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
		htControls.Remove("_file");
		_file =  new BinaryFile.BinaryFile((System.IO.Stream)htStreams["f2"], true);
		htControls.Add("_file", _file);
		if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
		_file.WriteBytes((byte[])var_dats);
		// Every path closes and removes key f2 afterwards, the catch handler included, so later
		// opens under the same key start clean.
		if (htStreams.Contains("f2"))
		{
		((IStream)htStreams["f2"]).Close();
		htStreams.Remove("f2");
		System.GC.Collect();
		}
		}
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		return "";
		}
		catch (System.Exception __ex) {if (htStreams.Contains("f2")) { ((IStream)htStreams["f2"]).Close(); htStreams.Remove("f2"); } ShowError(__ex, "_writesndat");}
		return "";}
		/// <summary>
		/// The stages depend on fields set by earlier ones: var_whi must be chosen before any
		/// scaled drawing, and var_sdat must come from toc.dat before sync.dats is merged into it.
		/// </summary>
		string _app_start()
		{try {
		string var_rs = "";
		string var_ks = "";
		System.DateTime var_d1;
		string var_t1 = "";
		string var_cont = "";
		string var_i = "";
		string var_idx = "";
		string var_cap = "";
		string var_t = "";
		string var_xs = "";
		// cPPC holds the text "true" or "false". It sets the splash pause in milliseconds here and
		// is later parsed with bool.Parse for full-screen mode, so any other text would throw.
		if (cPPC==("true"))
		{
		var_slt = "3000";
		}
		else
		{
		var_slt = "1000";
		}
		_main.show();
		_splash.show();
		htControls.Remove("_flb");
		// FormLib is bound to the splash form here and bound again to the main form further down;
		// both registrations are repeated so htControls and htShemotAzamim name the current
		// instance.
		_flb =  new FormLib.FormLib((System.Windows.Forms.Form)(CEnhancedObject.GetControlStringOrRef("Splash")), this);
		htControls.Add("_flb", _flb);
		if (!CEnhancedObject.htShemotAzamim.Contains(_flb)) CEnhancedObject.htShemotAzamim.Add(_flb,"_flb");
		_flb.FullScreen(bool.Parse(cPPC.ToLower(cul)));
		_splash.MyBitmap = this.Other.GetBitmapFromString("logo240ru.png");
		_splash.Refresh();
		System.Threading.Thread.Sleep((int)(var_slt.Length==0 ? 0 : double.Parse(var_slt, cul)));
		_splash.close();
		// var_whi is the scale factor for every coordinate drawn later: 2 when the primary screen
		// is wider than 240 and taller than 372 pixels (the height test subtracts 52), otherwise
		// 1. Example: 480x640 gives 2, while 240x320 gives 1.
		if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width>240 && System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height-52>320)
		{
		var_whi = "2";
		}
		else
		{
		var_whi = "1";
		}
		_normalizecontrols();
		_main.show();
		_stat.ForeLayer = true;
		_legend.ForeLayer = true;
		_zader.ForeLayer = true;
		_fminfo.ForeLayer = true;
		_goros.ForeLayer = true;
		_normalizecurt();
		htControls.Remove("_flb");
		_flb =  new FormLib.FormLib((System.Windows.Forms.Form)(CEnhancedObject.GetControlStringOrRef("Main")), this);
		htControls.Add("_flb", _flb);
		if (!CEnhancedObject.htShemotAzamim.Contains(_flb)) CEnhancedObject.htShemotAzamim.Add(_flb,"_flb");
		_flb.MinimizeBox = true;
		_main.MyBitmap = this.Other.GetBitmapFromString("fon240.png");
		// Label positions are base coordinates multiplied by var_whi, so at scale 2 the user label
		// is drawn at (60, 30).
		_main.drawString(_main.graphics, "Пользователь:", 9, (int)(30*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(15*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
		_main.drawString(_main.graphics, "Пароль:", 9, (int)(30*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(65*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), (int)(400*(var_whi.Length==0 ? 0 : double.Parse(var_whi, cul))), System.Drawing.Color.Black);
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		// When goros.dat exists, it is read whole as UTF-8 text into var_sgoros; when it is
		// missing, that field keeps its previous value.
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"goros.dat")).ToString(cul).ToLower(cul)==("true"))
		{
		htStreams.Add("fg",  new CStreamReader(System.IO.Path.Combine(b4pdir,"goros.dat"), System.Text.Encoding.UTF8));
		var_sgoros = ((System.IO.StreamReader)htStreams["fg"]).ReadToEnd();
		if (htStreams.Contains("fg"))
		{
		((IStream)htStreams["fg"]).Close();
		htStreams.Remove("fg");
		System.GC.Collect();
		}
		}
		// toc.dat is opened with OpenOrCreate, so on first run the file exists with length zero,
		// and that selects the first-run branch below.
		htStreams.Add("f1",  new CStreamRandom(System.IO.Path.Combine(b4pdir,"toc.dat"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
		htControls.Remove("_file");
		_file =  new BinaryFile.BinaryFile((System.IO.Stream)htStreams["f1"], true);
		htControls.Add("_file", _file);
		if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
		htControls.Remove("_bit");
		_bit =  new Bitwise.Bitwise();
		htControls.Add("_bit", _bit);
		if (!CEnhancedObject.htShemotAzamim.Contains(_bit)) CEnhancedObject.htShemotAzamim.Add(_bit,"_bit");
		htControls.Remove("_dbc");
		_dbc =  new Common.Crypto();
		htControls.Add("_dbc", _dbc);
		if (!CEnhancedObject.htShemotAzamim.Contains(_dbc)) CEnhancedObject.htShemotAzamim.Add(_dbc,"_dbc");
		// First run: stale sync files are removed, and a record "[Date]<today>[Reg]" with an empty
		// registration is encrypted with var_secret and written; the trial count is then set to
		// 30.
		if (_file.Length.ToString(cul)==("0"))
		{
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dat")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sync.dat"));
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sync.dats"));
		}
		// Lowering the text and turning each m into M gives "yyyyMMdd", so months, not minutes,
		// are written, with no separators.
		dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M");
		var_d1 = System.DateTime.Now;
		var_d1 = new System.DateTime((long)(double)var_d1.Ticks);
		var_rs = var_d1.ToString(dateFormat, cul);
		var_sdat = "[Date]"+var_rs+"[Reg]";
		var_dat = _bit.StringToBytes(var_sdat, 0, var_sdat.Length);
		var_dats = _dbc.Encrypt(var_secret, (byte[])var_dat);
		_file.WriteBytes((byte[])var_dats);
		((int)System.Windows.Forms.MessageBox.Show("Осталось дней для пробы: 30", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		var_strial = "30";
		}
		else
		{
		// Existing record: the whole file is read, decrypted with the same var_secret and turned
		// into text. var_sreg takes what _parsedata returns for the [Reg] tag, and empty means
		// unregistered.
		var_dats =  new byte[(int)(double)_file.Length];
		_file.ReadBytes((byte[])var_dats, (int)(double)_file.Length);
		var_dat = _dbc.Decrypt(var_secret, (byte[])var_dats);
		var_sdat = _bit.BytesToString((byte[])var_dat, 0, ((System.Array)var_dat).GetLength(0));
		var_sreg = _parsedata(var_sdat, "[Reg]", "0");
		if (CompareEqual(var_sreg,""))
		{
		var_t1 = _parsedata(var_sdat, "[Date]", "0");
		dateFormat = "yyyymmdd".ToLower(cul).Replace("m", "M");
		// var_ks is later parsed as a number and subtracted from the current tick count, so it
		// must hold the stored start date in ticks.
		var_ks = this.Other.DateTimeParse(var_t1, dateFormat).ToString(cul);
		var_d1 = System.DateTime.Now;
		var_rs = var_d1.Ticks.ToString(cul);
		// 864000000000 is the number of 100-nanosecond ticks in one day, so the floor gives whole
		// days since the start date. Example: after 12 days 18 remain; after 45 days the result is
		// 30 - 45 = -15.
		var_strial = (30-System.Math.Floor(((var_rs.Length==0 ? 0 : double.Parse(var_rs, cul))-(var_ks.Length==0 ? 0 : double.Parse(var_ks, cul)))/864000000000)).ToString(cul);
		// At zero or below, the count is clamped to "0", _delallexpfiles runs, sync.dat and sn.dat
		// are deleted, and an expiry message is shown.
		if (!((var_strial.Length==0 ? 0 : double.Parse(var_strial, cul))>0))
		{
		var_strial = "0";
		_delallexpfiles();
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dat")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sync.dat"));
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dat")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sn.dat"));
		}
		((int)System.Windows.Forms.MessageBox.Show("Пробный период закончился!", "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		}
		else
		{
		((int)System.Windows.Forms.MessageBox.Show("Осталось дней для пробы: "+var_strial, "Внимание!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1)).ToString(cul);
		}
		}
		else
		{
		// A registered user gets the registration menu item disabled, and var_strial is left
		// unchanged.
		_mnreg.Enabled = false;
		}
		}
		// toc.dat is closed here because _file is rebound to other files below.
		if (htStreams.Contains("f1"))
		{
		((IStream)htStreams["f1"]).Close();
		htStreams.Remove("f1");
		System.GC.Collect();
		}
		// sync.dats holds pending synchronized data. Its bytes are loaded into var_dats before
		// _desort is called, and the returned text replaces the part of var_sdat that follows the
		// registration value.
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		htStreams.Add("f2",  new CStreamRandom(System.IO.Path.Combine(b4pdir,"sync.dats"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
		htControls.Remove("_file");
		_file =  new BinaryFile.BinaryFile((System.IO.Stream)htStreams["f2"], true);
		htControls.Add("_file", _file);
		if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
		var_t = new System.IO.FileInfo(System.IO.Path.Combine(b4pdir,"sync.dats")).Length.ToString(cul);
		var_dats =  new byte[(int)(var_t.Length==0 ? 0 : double.Parse(var_t, cul))];
		_file.ReadBytes((byte[])var_dats, (int)(var_t.Length==0 ? 0 : double.Parse(var_t, cul)));
		if (htStreams.Contains("f2"))
		{
		((IStream)htStreams["f2"]).Close();
		htStreams.Remove("f2");
		System.GC.Collect();
		}
		var_i = _desort("sync.dats");
		// var_idx points just past "[Reg]", 5 characters. If the next two characters are not "[U",
		// a registration value sits there and its length is skipped too. Example: in
		// "[Date]D[Reg]ABC[User]x", [Reg] is at 7, 7 + 5 = 12 finds "AB", and 12 + 3 = 15 lands on
		// "[User]".
		var_idx = var_sdat.IndexOf("[Reg]", 0).ToString(cul);
		var_idx = ((var_idx.Length==0 ? 0 : double.Parse(var_idx, cul))+5).ToString(cul);
		if (this.Other.SubString(var_sdat, (int)(var_idx.Length==0 ? 0 : double.Parse(var_idx, cul)), 2)!=("[U"))
		{
		var_idx = ((var_idx.Length==0 ? 0 : double.Parse(var_idx, cul))+var_sreg.Length).ToString(cul);
		}
		var_cont = this.Other.SubString(var_sdat, (int)(var_idx.Length==0 ? 0 : double.Parse(var_idx, cul)), (int)(var_sdat.Length-(var_idx.Length==0 ? 0 : double.Parse(var_idx, cul))));
		// When nothing follows the registration, the sync text is appended; otherwise
		// String.Replace swaps the old tail for it. sync.dats is then deleted and _writesdat saves
		// the result.
		if (CompareEqual(var_cont,""))
		{
		var_sdat = var_sdat+var_i;
		}
		else
		{
		var_sdat = var_sdat.Replace(var_cont, var_i);
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sync.dats"));
		}
		_writesdat();
		}
		// Notes are loaded first. A pending sn.dats then overwrites var_snotes through _desort,
		// and the file is deleted before _savesnotes runs.
		_loadsnotes();
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		htStreams.Add("f2",  new CStreamRandom(System.IO.Path.Combine(b4pdir,"sn.dats"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite));
		htControls.Remove("_file");
		_file =  new BinaryFile.BinaryFile((System.IO.Stream)htStreams["f2"], true);
		htControls.Add("_file", _file);
		if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
		var_t = new System.IO.FileInfo(System.IO.Path.Combine(b4pdir,"sn.dats")).Length.ToString(cul);
		var_dats =  new byte[(int)(var_t.Length==0 ? 0 : double.Parse(var_t, cul))];
		_file.ReadBytes((byte[])var_dats, (int)(var_t.Length==0 ? 0 : double.Parse(var_t, cul)));
		if (htStreams.Contains("f2"))
		{
		((IStream)htStreams["f2"]).Close();
		htStreams.Remove("f2");
		System.GC.Collect();
		}
		var_snotes = _desort("sn.dats");
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dats")).ToString(cul).ToLower(cul)==("true"))
		{
		System.IO.File.Delete(System.IO.Path.Combine(b4pdir,"sn.dats"));
		}
		_savesnotes();
		}
		// A missing or zero-length sync.dat or sn.dat is rebuilt from the in-memory state.
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dat")).ToString(cul).ToLower(cul)==("false"))
		{
		_writesdat();
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sync.dat")).ToString(cul).ToLower(cul)==("true") && new System.IO.FileInfo(System.IO.Path.Combine(b4pdir,"sync.dat")).Length.ToString(cul)==("0"))
		{
		_writesdat();
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dat")).ToString(cul).ToLower(cul)==("false"))
		{
		_writesndat();
		}
		if (System.IO.File.Exists(System.IO.Path.Combine(b4pdir,"sn.dat")).ToString(cul).ToLower(cul)==("true") && new System.IO.FileInfo(System.IO.Path.Combine(b4pdir,"sn.dat")).Length.ToString(cul)==("0"))
		{
		_writesndat();
		}
		// Users are collected by scanning var_sdat for [User] tags starting at offset var_xs. The
		// loop runs at most 1001 times and stops at the first empty name.
		var_xs = "0";
		var_rs = "0";
		for ( ; (var_rs.Length==0 ? 0 : double.Parse(var_rs, cul))<=1000; var_rs = ((var_rs.Length==0 ? 0 : double.Parse(var_rs, cul))+1).ToString(cul)) {
		var_cap = _parsedata(var_sdat, "[User]", var_xs);
		if (CompareEqual(var_cap,""))
		{
		break;
		}
		_cbname.Items.Add(var_cap);
		// The next search starts after "[User]" (6 characters) plus the name. Example: "Ann" found
		// at 20 gives a next offset of 20 + 3 + 6 = 29.
		var_xs = ((double)var_sdat.IndexOf("[User]"+var_cap+"[", (int)(var_xs.Length==0 ? 0 : double.Parse(var_xs, cul)))+(double) var_cap.Length+6).ToString(cul);
		}
		// With at least one user, the first is selected, focus moves to the password box and _btnq
		// is enabled; otherwise focus moves to the name box and _btnq is disabled.
		if (_cbname.Items.Count.ToString(cul)!=("0"))
		{
		_cbname.SelectedIndex = 0;
		_edpass.Focus();
		_btnq.Enabled = true;
		}
		else
		{
		_cbname.Focus();
		_btnq.Enabled = false;
		}
		_main.Refresh();
		System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		return "";
		}
		catch (System.Exception __ex) {ShowError(__ex, "_app_start");}
		return "";}
	}
}
