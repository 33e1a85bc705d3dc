/*
 * Draws the day marks of a month calendar, opens the registration screen, saves the encrypted data
 * store and cuts tagged sections out of its text. Most of the work reads the shared bracket-tagged
 * string var_sdat. _parsedata returns the text after a tag up to the next "[", and _getpref
 * returns the text between a two-character marker and its reversed pair. _filldays places marks on
 * a grid of 30-unit cells, offset by var_cx and var_cy and scaled by var_whi. _writesdat writes
 * var_sdat encrypted to toc.dat and may copy the same bytes to sync.dat.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Telnorel.EnhancedControls;
namespace Telnorel {
 public partial class b4p : Object {
/// <summary>
/// Takes the month as a tick-count string, where empty means tick 0. Three passes share the same
/// cell arithmetic: records from the user's "[Data]" block, today's cell, and the days for which
/// _testnotesday returns "true". Errors go to ShowError, and "" is returned on both paths.
/// </summary>
private string _filldays(string var_t) {
try {
string var_s = "";
string var_day = "";
string var_year = "";
string var_d = "";
string var_w = "";
string var_week = "";
string var_i = "";
string var_month = "";
string var_f = "";
string var_pos = "";
string var_dt = "";
double var_o;
DateTime var_date = new DateTime((long)(var_t == "" ? 0d : double.Parse(var_t, cul)));
// var_f is the value _checkfirstday gives for day 1, and the row formula below uses it to tell how
// far into the first row the month starts.
var_f = _checkfirstday("1", var_date.Month.ToString(cul), var_date.Year.ToString(cul));
// The search for "[Data]" starts five characters before the "]"+user+"[" match, so the block read
// is the first "[Data]" at or after that point.
var_pos = var_sdat.IndexOf("]" + var_suser + "[", 0).ToString(cul);
var_pos = ((var_pos == "" ? 0d : double.Parse(var_pos, cul)) - 5d).ToString(cul);
var_s = _parsedata(var_sdat, "[Data]", var_pos);
if (var_s.Length.ToString(cul) != "")
{ _fillolh(var_s);
var_i = "1";
var_o = double.Parse(var_i, cul);
// The block is read as nine-character records, with record i starting at (i-1)*9. A trailing
// partial record is skipped: a length of 20 gives 20/9 = 2.2, so only records 1 and 2 are read.
while (var_o <= var_s.Length / 9d) {
var_d = this.Other.SubString(var_s, (int)(((var_i == "" ? 0d : double.Parse(var_i, cul)) - 1d) * 9d), 9);
var_year = var_date.Year.ToString(cul);
// In each record, character 0 is a flag, characters 1-4 hold the year, 5-6 the month and 7-8 the
// day. Only records in the displayed year and month are drawn.
if (CompareEqual(this.Other.SubString(var_d, 1, 4), var_year))
{ var_month = var_date.Month.ToString(cul);
// The month is zero-padded so it matches the two-digit record field; for example, 3 becomes "03".
if (var_month.Length.ToString(cul) == "1")
{ var_month = "0" + var_month;
}
if (CompareEqual(this.Other.SubString(var_d, 5, 2), var_month))
{ var_day = this.Other.SubString(var_d, 7, 2);
var_w = _checkfirstday(var_day, var_date.Month.ToString(cul), var_date.Year.ToString(cul));
// The row is floor((day + f - 2) / 7) + 1. With f = 3, day 5 gives floor(6/7) + 1 = 1, and day 6
// gives floor(7/7) + 1 = 2.
var_week = (Math.Floor(((var_day == "" ? 0d : double.Parse(var_day, cul)) + (var_f == "" ? 0d : double.Parse(var_f, cul)) - 2d) / 7d) + 1d).ToString(cul);
double var_whin = var_whi == "" ? 0d : double.Parse(var_whi, cul);
// left and top are the unscaled corner of a 30-by-30 cell, with the column taken from var_w and
// the row from var_week.
double var_left = (var_cx == "" ? 0d : double.Parse(var_cx, cul)) + ((var_w == "" ? 0d : double.Parse(var_w, cul)) - 1d) * 30d;
double var_top = (var_cy == "" ? 0d : double.Parse(var_cy, cul)) + ((var_week == "" ? 0d : double.Parse(var_week, cul)) - 1d) * 30d;
// A flagged record always gets a red full diagonal. The pixel just inside the cell's top-left
// corner is read back, so whatever is already drawn there, such as a line from another record for
// the same day, decides whether a blue half-diagonal is added.
if (this.Other.SubString(var_d, 0, 1) == "c")
{ if (_main.foreBitmap.GetPixel((int)((var_left + 1d) * var_whin), (int)((var_top + 1d) * var_whin)).ToArgb() != -16776961)
{ _main.line(_main.foreGraphics, (int)((var_left + 1d) * var_whin - (var_whin - 1d)), (int)((var_top + 1d) * var_whin - (var_whin - 1d)), (int)((var_left + 30d) * var_whin), (int)((var_top + 30d) * var_whin), Color.Red, true, true);
} else
{ _main.line(_main.foreGraphics, (int)((var_left + 1d) * var_whin - (var_whin - 1d)), (int)((var_top + 1d) * var_whin - (var_whin - 1d)), (int)((var_left + 30d) * var_whin), (int)((var_top + 30d) * var_whin), Color.Red, true, true);
_main.line(_main.foreGraphics, (int)((var_left + 1d) * var_whin - (var_whin - 1d)), (int)((var_top + 1d) * var_whin - (var_whin - 1d)), (int)((var_left + 15d) * var_whin), (int)((var_top + 30d) * var_whin), Color.Blue, true, true);
}
// Only flagged records in columns 6 and 7 append their two-digit day to var_wlet, with no
// separator.
if (CompareEqual(var_w, "6") || CompareEqual(var_w, "7"))
{ var_wlet += var_day;
}
} else _main.line(_main.foreGraphics, (int)((var_left + 1d) * var_whin - (var_whin - 1d)), (int)((var_top + 1d) * var_whin - (var_whin - 1d)), (int)((var_left + 15d) * var_whin), (int)((var_top + 30d) * var_whin), Color.Blue, true, true);
}
}
var_o = var_o + 1d;
var_i = var_o.ToString(cul);
}
}
// When the displayed month is the current one, today's cell gets a line in a fixed ARGB colour
// from its top middle (left+15) to its bottom-right corner.
DateTime var_now = DateTime.Now;
if (var_now.Year == var_date.Year && var_now.Month == var_date.Month)
{ var_day = var_now.Day.ToString(cul);
var_w = _checkfirstday(var_day, var_date.Month.ToString(cul), var_date.Year.ToString(cul));
var_week = (Math.Floor(((var_day == "" ? 0d : double.Parse(var_day, cul)) + (var_f == "" ? 0d : double.Parse(var_f, cul)) - 2d) / 7d) + 1d).ToString(cul);
double var_whin = var_whi == "" ? 0d : double.Parse(var_whi, cul);
double var_left = (var_cx == "" ? 0d : double.Parse(var_cx, cul)) + ((var_w == "" ? 0d : double.Parse(var_w, cul)) - 1d) * 30d;
double var_top = (var_cy == "" ? 0d : double.Parse(var_cy, cul)) + ((var_week == "" ? 0d : double.Parse(var_week, cul)) - 1d) * 30d;
_main.line(_main.foreGraphics, (int)((var_left + 15d) * var_whin), (int)((var_top + 1d) * var_whin - (var_whin - 1d)), (int)((var_left + 30d) * var_whin), (int)((var_top + 30d) * var_whin), Color.FromArgb(-23040), true, true);
}
var_dt = var_t;
DateTime var_cur = new DateTime((long)(var_dt == "" ? 0d : double.Parse(var_dt, cul)));
// AddDays(1 - Day) moves back to day 1 of the month and keeps the time of day; for example, day 17
// is shifted by -16.
var_cur = var_cur.AddDays(1d - var_cur.Day);
var_dt = var_cur.Ticks.ToString(cul);
var_i = "1";
var_o = double.Parse(var_i, cul);
// The day count comes from var_nummonths, indexed by Month-1, so the table must hold at least
// twelve entries.
while (var_o <= ((int[])var_nummonths)[var_date.Month - 1]) {
// var_dt moves forward one day per pass while var_i counts the same day, so _testnotesday checks
// the date whose cell is being marked.
if (_testnotesday(var_dt) == "true")
{ var_w = _checkfirstday(var_i, var_date.Month.ToString(cul), var_date.Year.ToString(cul));
var_week = (Math.Floor(((var_i == "" ? 0d : double.Parse(var_i, cul)) + (var_f == "" ? 0d : double.Parse(var_f, cul)) - 2d) / 7d) + 1d).ToString(cul);
double var_whin = var_whi == "" ? 0d : double.Parse(var_whi, cul);
double var_left = (var_cx == "" ? 0d : double.Parse(var_cx, cul)) + ((var_w == "" ? 0d : double.Parse(var_w, cul)) - 1d) * 30d;
double var_top = (var_cy == "" ? 0d : double.Parse(var_cy, cul)) + ((var_week == "" ? 0d : double.Parse(var_week, cul)) - 1d) * 30d;
// Three short black lines in the cell's lower-left area (x 2 to 6, y 22 to 28) mark a day that has
// notes.
_main.line(_main.foreGraphics, (int)((var_left + 2d) * var_whin), (int)((var_top + 22d) * var_whin), (int)((var_left + 6d) * var_whin), (int)((var_top + 28d) * var_whin), Color.Black, true, false);
_main.line(_main.foreGraphics, (int)((var_left + 3d) * var_whin), (int)((var_top + 24d) * var_whin), (int)((var_left + 5d) * var_whin), (int)((var_top + 24d) * var_whin), Color.Black, false, false);
_main.line(_main.foreGraphics, (int)((var_left + 3d) * var_whin), (int)((var_top + 26d) * var_whin), (int)((var_left + 5d) * var_whin), (int)((var_top + 26d) * var_whin), Color.Black, false, false);
}
var_cur = new DateTime((long)(var_dt == "" ? 0d : double.Parse(var_dt, cul)));
var_cur = var_cur.AddDays(1d);
var_dt = var_cur.Ticks.ToString(cul);
var_o = var_o + 1d;
var_i = var_o.ToString(cul);
}
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_filldays");
return "";
}
}
/// <summary>
/// Shows the registration form ready for input: it replaces the FormLib wrapper, paints the
/// background and the two field labels, clears both edit boxes and puts focus on the name box.
/// </summary>
private string _mnreg_click() {
try {
_register.show();
inputPanel.Enabled = true;
// The old entry is removed first, so the Add below finds the "_flb" key free on every click.
htControls.Remove("_flb");
_flb = new FormLib.FormLib((Form)(object)CEnhancedObject.GetControlStringOrRef("Register"), this);
htControls.Add("_flb", _flb);
if (!CEnhancedObject.htShemotAzamim.Contains(_flb)) CEnhancedObject.htShemotAzamim.Add(_flb, "_flb");
_register.MyBitmap = this.Other.GetBitmapFromString("fon240.png");
double var_whin = var_whi == "" ? 0d : double.Parse(var_whi, cul);
// The labels read "User:" and "Key:". Their positions and layout box scale with var_whi; whin = 2
// puts the first label at (60, 30).
_register.drawString(_register.graphics, "Пользователь:", 9d, (int)(30d * var_whin), (int)(15d * var_whin), (int)(400d * var_whin), (int)(400d * var_whin), Color.Black);
_register.drawString(_register.graphics, "Ключ:", 9d, (int)(30d * var_whin), (int)(65d * var_whin), (int)(400d * var_whin), (int)(400d * var_whin), Color.Black);
_edregkey.Text = "";
_edregname.Text = "";
_register.Refresh();
_edregname.Focus();
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_mnreg_click");
return "";
}
}
/// <summary>
/// Returns the text between the first var_p and the first reversed pair. With p = "ab" and s =
/// "xabhiba", "ab" is found at 1 and "ba" at 5, so the result is SubString(s, 3, 2) = "hi".
/// </summary>
private string _getpref(string var_s, string var_p) {
try {
string var_end = "";
string var_start = "";
string var_rev = "";
var_rev = this.Other.SubString(var_p, 1, 1) + this.Other.SubString(var_p, 0, 1);
var_start = var_s.IndexOf(var_p, 0).ToString(cul);
var_end = var_s.IndexOf(var_rev, 0).ToString(cul);
// A reversed pair found at index 1 overlaps an opening marker at 0, as in "aba", so the search
// restarts at index 2.
if (CompareEqual(var_end, "1"))
{ var_end = var_s.IndexOf(var_rev, 2).ToString(cul);
}
double var_startn = var_start == "" ? 0d : double.Parse(var_start, cul);
double var_endn = var_end == "" ? 0d : double.Parse(var_end, cul);
return this.Other.SubString(var_s, (int)(var_startn + 2d), (int)(var_endn - var_startn - 2d));
} catch (Exception var_ex) {
ShowError(var_ex, "_getpref");
return "";
}
}
/// <summary>
/// Rebuilds var_curt from its year, month and day only, dropping the time of day. The parts are
/// joined as yyyyMMdd with zero-padded month and day, so month 3 and day 5 end in "0305", and the
/// string is then parsed back.
/// </summary>
private string _normalizecurt() {
try {
string var_day = "";
string var_year = "";
string var_c = "";
string var_month = "";
DateTime var_date = new DateTime((long)(var_curt == "" ? 0d : double.Parse(var_curt, cul)));
var_day = var_date.Day.ToString(cul);
var_month = var_date.Month.ToString(cul);
var_year = var_date.Year.ToString(cul);
var_c = var_year;
if ((var_month == "" ? 0d : double.Parse(var_month, cul)) < 10d)
{ var_c = var_c + "0" + var_month;
} else
{ var_c += var_month;
}
if ((var_day == "" ? 0d : double.Parse(var_day, cul)) < 10d)
{ var_c = var_c + "0" + var_day;
} else
{ var_c += var_day;
}
// dateFormat is a shared field, and it stays "yyyyMMdd" after this call.
dateFormat = "yyyyMMdd";
var_curt = this.Other.DateTimeParse(var_c, dateFormat).ToString(cul);
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_normalizecurt");
return "";
}
}
/// <summary>
/// Sets var_curt to the current moment, normalizes it and runs _fminfo_show with that value. On
/// normal completion the saved value is put back.
/// </summary>
private string _btntodinf_click() {
try {
string var_old = "";
var_old = var_curt;
var_curt = DateTime.Now.Ticks.ToString(cul);
_normalizecurt();
_fminfo_show();
var_curt = var_old;
return "";
} catch (Exception var_ex) {
ShowError(var_ex, "_btntodinf_click");
return "";
}
}
private string _writesdat() {
try {
string var_rest = "";
string var_pos = "";
// If sync.dats exists, the method warns that a synchronization was left unfinished, closes the
// main form and writes nothing.
if (File.Exists(Path.Combine(b4pdir, "sync.dats")))
{ MessageBox.Show("Обнаружена незавершенная синхронизация!\r\nПерезапустите программу для завершения!", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
_main.close();
return "";
}
Cursor.Current = Cursors.WaitCursor;
// The old file is deleted because OpenOrCreate does not truncate, so shorter data written over it
// would leave the old tail behind.
if (File.Exists(Path.Combine(b4pdir, "toc.dat")))
{ File.Delete(Path.Combine(b4pdir, "toc.dat"));
}
htStreams.Add("f1", new CStreamRandom(Path.Combine(b4pdir, "toc.dat"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
htControls.Remove("_file");
_file = new BinaryFile.BinaryFile((Stream)htStreams["f1"], true);
htControls.Add("_file", _file);
if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file, "_file");
var_dat = _bit.StringToBytes(var_sdat, 0, var_sdat.Length);
// var_dats keeps the encrypted bytes so the optional sync.dat write below can reuse them.
var_dats = _dbc.Encrypt(var_secret, (byte[])var_dat);
_file.WriteBytes((byte[])var_dats);
if (htStreams.Contains("f1"))
{ ((IStream)htStreams["f1"]).Close();
htStreams.Remove("f1");
GC.Collect();
}
// The text after "[Reg]" either starts a "[U" tag at once or holds var_sreg first, and in the
// second case var_sreg's length is skipped too. For example, "[Reg]" at 10 gives 15, and with
// var_sreg "KEY1" the rest starts at 19.
var_pos = var_sdat.IndexOf("[Reg]", 0).ToString(cul);
var_pos = ((var_pos == "" ? 0d : double.Parse(var_pos, cul)) + 5d).ToString(cul);
if (this.Other.SubString(var_sdat, (int)(var_pos == "" ? 0d : double.Parse(var_pos, cul)), 2) != "[U")
{ var_pos = ((var_pos == "" ? 0d : double.Parse(var_pos, cul)) + var_sreg.Length).ToString(cul);
}
var_rest = this.Other.SubString(var_sdat, (int)(var_pos == "" ? 0d : double.Parse(var_pos, cul)), (int)(var_sdat.Length - (var_pos == "" ? 0d : double.Parse(var_pos, cul))));
_resort(var_rest);
if (File.Exists(Path.Combine(b4pdir, "sync.dat")))
{ File.Delete(Path.Combine(b4pdir, "sync.dat"));
}
// The condition reduces to this: sync.dat is written when var_sreg is non-empty or var_strial is
// above zero.
if (!(CompareEqual(var_sreg, "") && !((var_strial == "" ? 0d : double.Parse(var_strial, cul)) > 0d)))
{ htStreams.Add("f2", new CStreamRandom(Path.Combine(b4pdir, "sync.dat"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
htControls.Remove("_file");
_file = new BinaryFile.BinaryFile((Stream)htStreams["f2"], true);
htControls.Add("_file", _file);
if (!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file, "_file");
_file.WriteBytes((byte[])var_dats);
if (htStreams.Contains("f2"))
{ ((IStream)htStreams["f2"]).Close();
htStreams.Remove("f2");
GC.Collect();
}
}
Cursor.Current = Cursors.Default;
return "";
} catch (Exception var_ex) {
// Any stream still open is closed and removed, so a later call can Add the same key again.
if (htStreams.Contains("f1")) { ((IStream)htStreams["f1"]).Close(); htStreams.Remove("f1"); }
if (htStreams.Contains("f2")) { ((IStream)htStreams["f2"]).Close(); htStreams.Remove("f2"); }
ShowError(var_ex, "_writesdat");
return "";
}
}
/// <summary>
/// Returns the text after the first var_ss found at or after index var_in, up to the next "[" or
/// the end, and "" when var_ss is not found. For "[A]x[Data]123[B]" with "[Data]" from 0, the start
/// is 4+6 = 10 and "[" is at 13, so the result is "123".
/// </summary>
private string _parsedata(string var_sd, string var_ss, string var_in) {
try {
string var_len = "";
string var_start = "";
string var_c = "";
var_start = var_sd.IndexOf(var_ss, (int)(var_in == "" ? 0d : double.Parse(var_in, cul))).ToString(cul);
if (CompareEqual(var_start, (-1d).ToString(cul)))
{ return "";
}
var_start = ((var_start == "" ? 0d : double.Parse(var_start, cul)) + var_ss.Length).ToString(cul);
var_c = var_start;
double var_o = double.Parse(var_c, cul);
while (var_o <= var_sd.Length - 1d) {
if (this.Other.SubString(var_sd, (int)(var_c == "" ? 0d : double.Parse(var_c, cul)), 1) == "[") break;
var_o = var_o + 1d;
var_c = var_o.ToString(cul);
}
var_len = ((var_c == "" ? 0d : double.Parse(var_c, cul)) - (var_start == "" ? 0d : double.Parse(var_start, cul))).ToString(cul);
var_ss = this.Other.SubString(var_sd, (int)(var_start == "" ? 0d : double.Parse(var_start, cul)), (int)(var_len == "" ? 0d : double.Parse(var_len, cul)));
return var_ss;
} catch (Exception var_ex) {
ShowError(var_ex, "_parsedata");
return "";
}
}
 }
}
