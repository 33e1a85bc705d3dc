/*
 * Handles the login, new-user, password-question, month-list and key events, and reads and writes
 * the text stores var_sdat (account records) and var_snotes (notes). A handler finds a user's
 * record by searching for "]name[" and reads fields from there with _parsedata. The current day is
 * var_curt, a tick count kept as a string; keys and the month list move it and redraw the
 * calendar. Each method catches its own exceptions, reports them through ShowError under its own
 * name and returns a fallback string.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
namespace Telnorel {
 public partial class b4p {
private string _btnok_click() {
try {
string var_name = "";
string var_pos = "";
// The trial rule that enables the button holds for Enter in the password box too.
if (_cbname.SelectedIndex < 0 || (CompareEqual(var_sreg, "") && CompareEqual(var_strial, "0")))
{ return "";
}
var_name = _cbname.Items[_cbname.SelectedIndex].ToString();
// With "…[User]Анна[Pass]12…", "]Анна[" is found at the last character of "[User]", and stepping
// back 5 lands on that tag's "[", where the search for "[Pass]" begins.
var_pos = ((double)var_sdat.IndexOf("]" + var_name + "[", 0) - 5d).ToString(cul);
// The typed password is held in var_password, so a refusal clears it as well as the box.
if (!CompareEqual(_parsedata(var_sdat, "[Pass]", var_pos), var_password))
{ MessageBox.Show("Неверный пароль!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
_edpass.Text = "";
var_password = "";
_edpass.Focus();
return "";
}
// From here on var_suser names the user whose record the calendar and notes use.
var_suser = var_name;
_cbname.Visible = false;
_edpass.Visible = false;
_btnok.Visible = false;
_btncancel.Visible = false;
_btnnew.Visible = false;
_btndel.Visible = false;
_btnq.Visible = false;
// A fresh background wipes the drawn "Пользователь:" and "Пароль:".
_main.MyBitmap = this.Other.GetBitmapFromString("fon240.png");
_drawcalendar();
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_btnok_click");
return "";
}
}
private string _btnnewok_click() {
try {
string var_name = _ednewuser.Text;
if (var_name == "")
{ MessageBox.Show("Введите имя пользователя!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
_ednewuser.Focus();
} else if (_cbname.Items.Contains(var_name))
{ MessageBox.Show("Пользователь " + var_name + " уже существует!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
_ednewuser.Focus();
} else if (_ednewpass.Text != _ednewpassrep.Text)
{ MessageBox.Show("Пароли не совпадают!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
_ednewpass.Focus();
} else if (_edanimal.Text == "")
{ MessageBox.Show("Введите ответ на вопрос!", "Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
_edanimal.Focus();
} else
{ // The answer sits between the marker "~1" and its reverse, as _getpref reads it.
// Appending leaves earlier records untouched. _writesdat saves the store before the fields are
// cleared and the form is closed through _btnnewcancel_click.
var_sdat += "[User]" + var_name + "[Pass]" + _ednewpass.Text + "[Prefs]~1" + _edanimal.Text + "1~[Data]";
_cbname.Items.Add(var_name);
_cbname.SelectedIndex = _cbname.Items.Count - 1;
_btnq.Enabled = true;
_writesdat();
_ednewuser.Text = ""; _ednewpass.Text = ""; _ednewpassrep.Text = ""; _edanimal.Text = "";
_btnnewcancel_click();
}
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_btnnewok_click");
return "";
}
}
private string _btnq_click() {
try {
string var_pos = "";
if (_cbname.SelectedIndex < 0)
{ return "";
}
var_pos = ((double)var_sdat.IndexOf("]" + _cbname.Items[_cbname.SelectedIndex].ToString() + "[", 0) - 5d).ToString(cul);
var_gsp = _getpref(_parsedata(var_sdat, "[Prefs]", var_pos), "~1");
_getpass.show();
_getpass.MyBitmap = this.Other.GetBitmapFromString("fon240.png");
// An empty var_whi scales every coordinate to 0; "1" gives a prompt box from (30,10) to (400,400),
// and "2" from (60,20) to (800,800).
double var_whin = var_whi == "" ? 0d : double.Parse(var_whi, cul);
_getpass.drawString(_getpass.graphics, "Ваше любимое занятие:", 9d, (int)(30d * var_whin), (int)(10d * var_whin), (int)(400d * var_whin), (int)(400d * var_whin), Color.Black);
_edanswer1.Text = "";
// Refresh paints at once, before focus moves to the answer box.
_getpass.Refresh();
_edanswer1.Focus();
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_btnq_click");
return "";
}
}
private string _cbmonth_selectionchanged(string var_index, string var_value) {
try {
// The month is only moved, and the menu and calendar redrawn, while var_rc is "false".
if (CompareEqual(var_rc, "false"))
{ DateTime var_date = new DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul)));
// var_index is the 0-based month, so the shift is the index minus the current month's index. From
// the 31st of March (Month 3), index "1" gives AddMonths(1 - 2), and AddMonths clamps the day to
// the end of February.
var_curt = var_date.AddMonths((int)((var_index == "" ? 0d : double.Parse(var_index, cul)) - (var_date.Month - 1))).Ticks.ToString(cul);
_formmenu();
_refreshcalendar(var_curt);
}
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_cbmonth_selectionchanged");
return "";
}
}
private string _main_keypress(string var_key) {
try {
double var_step = 0d;
// Keys work only while the calendar is shown, as taps do.
if (_ibtnleft.Visible == false)
{ return "";
}
DateTime var_date = new DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul)));
if (CompareEqual(var_key, "13"))
{ // Enter adds a cycle start, or removes the one the day has.
string var_pos = ((double)var_sdat.IndexOf("]" + var_suser + "[", 0) - 5d).ToString(cul);
// This sets the shared dateFormat field, not only a local format.
dateFormat = "yyyyMMdd";
// _setcycle gets "true" when the user's data has no "c" entry for the day, and "false" when it has
// one.
_setcycle(var_curt, _parsedata(var_sdat, "[Data]", var_pos).IndexOf("c" + var_date.ToString(dateFormat, cul), 0) == -1 ? "true" : "false");
} else
{ if (CompareEqual(var_key, "37")) var_step = -1d;
if (CompareEqual(var_key, "39")) var_step = 1d;
if (CompareEqual(var_key, "38")) var_step = -7d;
if (CompareEqual(var_key, "40")) var_step = 7d;
DateTime var_new = var_date.AddDays(var_step);
// The year list holds 2000 to 2050 only.
if (var_step == 0d || var_new.Year < 2000 || var_new.Year > 2050)
{ return "";
}
// Within the month only the cursor moves, turned off on the old day and on at the new one.
// Crossing into another month, say one step right from the last day, refreshes the month controls
// and redraws the whole calendar.
if (var_new.Month == var_date.Month)
{ _setcursor(var_curt, "false");
var_curt = var_new.Ticks.ToString(cul);
_setcursor(var_curt, "true");
} else
{ var_curt = var_new.Ticks.ToString(cul);
_refreshcontrol(var_curt);
_refreshcalendar(var_curt);
}
}
_formmenu();
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_main_keypress");
return "";
}
}
private string _mnnotes_click() {
try {
_notes.show();
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_mnnotes_click");
return "";
}
}
private string _getnote() {
try {
string var_pos = "";
dateFormat = "yyyyMMdd";
// Notes are keyed by user and day. The index found is where _parsedata begins looking for
// "[Note]", and -1 means the day has no note.
var_pos = var_snotes.IndexOf("[User]" + var_suser + "[Date]" + new DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul))).ToString(dateFormat, cul), 0).ToString(cul);
if (CompareEqual(var_pos, "-1"))
{ return "";
}
return _parsedata(var_snotes, "[Note]", var_pos);
} catch (Exception var_ex) {
ShowError(var_ex, "_getnote");
return "";
}
}
private string _testnotesday(string var_t) {
try {
string var_old = "";
string var_note = "";
// var_curt is set to that day only for the lookup, then restored, as _btntodinf_click does.
var_old = var_curt;
var_curt = var_t;
var_note = _getnote();
var_curt = var_old;
return var_note == "" ? "false" : "true";
} catch (Exception var_ex) {
ShowError(var_ex, "_testnotesday");
return "false";
}
}
private string _loadsnotes() {
try {
var_snotes = "";
if (File.Exists(Path.Combine(b4pdir, "notes.dat")))
{ htStreams.Add("f1", new CStreamRandom(Path.Combine(b4pdir, "notes.dat"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
// The old "_file" entry goes first because Hashtable.Add throws on a key that is already present.
htControls.Remove("_file");
_file = new BinaryFile.BinaryFile((Stream)htStreams["f1"], true);
htControls.Add("_file", _file);
if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file, "_file");
// An empty file leaves var_snotes as ""; otherwise the whole file is read, decrypted with
// var_secret and decoded to text.
if (_file.Length > 0)
{ var_dats = new byte[(int)_file.Length];
_file.ReadBytes((byte[])var_dats, (int)_file.Length);
var_dat = _dbc.Decrypt(var_secret, (byte[])var_dats);
var_snotes = _bit.BytesToString((byte[])var_dat, 0, ((byte[])var_dat).Length);
}
// Removing "f1" lets the next load add that key again.
if (htStreams.Contains("f1"))
{ ((IStream)htStreams["f1"]).Close();
htStreams.Remove("f1");
GC.Collect();
}
}
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_loadsnotes");
return "";
}
}
private string _resort(string var_text) {
try {
// The results go into fields, not the return value: var_dat gets the text's bytes, and var_dats
// their encryption under var_secret.
var_dat = _bit.StringToBytes(var_text, 0, var_text.Length);
var_dats = _dbc.Encrypt(var_secret, (byte[])var_dat);
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_resort");
return "";
}
}
private string _desort(string var_fn) {
try {
// Decrypts whatever var_dats holds, for example what _resort left there.
var_dat = _dbc.Decrypt(var_secret, (byte[])var_dats);
return _bit.BytesToString((byte[])var_dat, 0, ((byte[])var_dat).Length);
} catch (Exception var_ex) {
ShowError(var_ex, "_desort");
return "";
}
}
private string _replacesdat(string var_text) {
try {
string var_pos = "";
string var_old = "";
// The user's record starts 5 characters before the "]user[" marker; the data follows "[Data]".
var_pos = ((double)var_sdat.IndexOf("]" + var_suser + "[", 0) - 5d).ToString(cul);
var_old = _parsedata(var_sdat, "[Data]", var_pos);
// Adding 6 skips "[Data]" itself. The old data's length in characters after it is then removed and
// var_text inserted in its place, whatever its length.
var_pos = ((double)var_sdat.IndexOf("[Data]", (int)(var_pos == "" ? 0d : double.Parse(var_pos, cul))) + 6d).ToString(cul);
var_sdat = var_sdat.Remove((int)double.Parse(var_pos, cul), var_old.Length).Insert((int)double.Parse(var_pos, cul), var_text);
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_replacesdat");
return "";
}
}
 }
}
