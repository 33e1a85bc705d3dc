/*
 * Starts the program and holds its shared state. The constructor stores the arguments, builds the
 * helper objects and finds the program folder. It then calls initialize, _globals and _app_start
 * in that order, and runs the message loop on shownForm if that is set. htControls maps control
 * names to control objects and is read by three methods: AddRuntimeEvent looks controls up in it,
 * ShowError pauses its running timers while an error dialog is open, and CloseProgram uses it to
 * tear everything down. quitFlag links error handling to shutdown: once it is set, later errors
 * are no longer shown.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;
using Telnorel.EnhancedControls;
using System.Reflection;
namespace Telnorel
{	public partial class b4p
	{
		/// <summary>
		/// ShowError closes this form when the user declines to continue. CloseProgram does not
		/// close it in its control loop, but still disposes it there if it is stored in htControls.
		/// </summary>
		public CEnhancedForm mainForm = null;
		/// <summary>
		/// The constructor enters Application.Run only if this is non-null after _app_start
		/// returns. CloseProgram sets it back to null.
		/// </summary>
		public CEnhancedForm shownForm = null;
		/// <summary>
		/// Once true, ShowError returns true at once without showing a dialog, so errors raised
		/// during shutdown stay silent.
		/// </summary>
		public bool quitFlag = false;
		public Color transColor = Color.Violet;
		public SolidBrush foreBrush = new SolidBrush(Color.Violet);
		public System.Collections.CaseInsensitiveComparer caseNotCompare;
		public System.Collections.Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		public CEnhancedObject CEnhancedObject = null;
		public System.Collections.Hashtable htSubs = new Hashtable();
		/// <summary>
		/// Keyed by control name. Values may be any object; CloseProgram closes, disables or
		/// disposes each one by its runtime type.
		/// </summary>
		public System.Collections.Hashtable htControls = new Hashtable();
        public System.Text.ASCIIEncoding ae = new System.Text.ASCIIEncoding();
		public string sender = "";
		/// <summary>
		/// CloseProgram casts every value here to IStream, so a value of any other type throws
		/// during shutdown.
		/// </summary>
		public System.Collections.Hashtable htStreams = new Hashtable();
        private Telnorel.Other Other;
		public string dateFormat;
		public string timeFormat;
		public string b4pdir;
		
		/// <summary>
		/// Does all the program's work inside the constructor, because Main only constructs the
		/// object. If initialization, startup or the message loop throws, the error is shown in a
		/// message box and the constructor returns, which ends Main.
		/// </summary>
		public b4p(string[] args)
		{
			try
			{
				// CodeBase comes back as a URI-style path. When the folder starts with "file:" and the
				// host's separator, the prefix is stripped so b4pdir is a plain path, for example
				// "file:\Program Files\App" becomes "Program Files\App" and "file:/opt/app" becomes
				// "/opt/app". cPPC turns "false" only
				// inside that branch and only when the platform is not WinCE, so it stays "true"
				// when there is no such prefix.
				var_args = args; this.CEnhancedObject = new Telnorel.EnhancedControls.CEnhancedObject(this); this.Other = new Telnorel.Other(this); 					dateFormat = "MM/dd/yyyy"; timeFormat = "HH:mm"; 					b4pdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase); 					cPPC = "true"; 					if (b4pdir.StartsWith("file:" + Path.DirectorySeparatorChar)) 					{ 						b4pdir = b4pdir.Remove(0, Path.DirectorySeparatorChar == '/' ? 5 : 6); 						if (System.Environment.OSVersion.Platform != PlatformID.WinCE) 							cPPC = "false"; 					} 					
					// _globals runs before _app_start so that the values it sets exist when
					// _app_start reads them. _globals catches its own exceptions, so a failure
					// there is reported through ShowError and startup still goes on to _app_start.
					initialize(); _globals(); _app_start(); 					
				// If _app_start leaves shownForm null, no message loop runs and the program ends
				// as soon as the constructor returns.
				if (shownForm != null)
					Application.Run(shownForm);
			}
			catch (Exception ex)
			{
				// Reached only for exceptions that escape the called subs. The text joins a fixed
				// heading with the exception message.
				MessageBox.Show("Error loading program.\n" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		/// <summary>
		/// var_dat through var_mycontrols are typed as object but hold arrays. Every use casts them
		/// back, so assigning a value of another type makes later casts throw InvalidCastException.
		/// </summary>
		private object var_dat = null;
		private object var_dats = null;
		private object var_weekdays = null;
		private object var_months = null;
		private object var_nummonths = null;
		private object var_mycontrols = null;
		private string var_curt = "";
		private string var_snotes = "";
		private string var_avec = "";
		private string var_prevdd = "";
		private string var_maxc = "";
		private string var_minc = "";
		private string var_cmy = "";
		private string var_gort = "";
		private string var_whi = "";
		private string var_notech = "";
		private string var_cx = "";
		private string var_olds = "";
		private string var_gh = "";
		private string var_gsp = "";
		private string var_sgl = "";
		private string var_suser = "";
		private string var_rc = "";
		private string var_slt = "";
		private string var_secret = "";
		private string var_gw = "";
		private string var_strial = "";
		private string var_numc = "";
		private string var_oldtbnote = "";
		private string var_sgoros = "";
		private string var_wlet = "";
		private string var_sreg = "";
		private string var_cy = "";
		private string var_mbpress = "";
		private string var_nadp = "";
		private string var_password = "";
		private string var_sdat = "";
		private string var_sns = "";
		/// <summary>
		/// Not assigned in the code shown here, so it stays null unless other code sets it.
		/// </summary>
		private string[] localVars = null;
		/// <summary>
		/// Receives the command-line arguments first thing in the constructor, before any sub runs.
		/// </summary>
		private string[] var_args;
		/// <summary>
		/// Created with the parameterless constructor, so the sequence is seeded from the clock and
		/// differs between runs.
		/// </summary>
		private System.Random rnd = new System.Random();
		//
		// START OF Public Shared Sub Main
		//
		static void Main(string[] args)
		{
			// The constructed object is not kept, because the whole program runs and finishes
			// inside the constructor.
			b4p myMain = new b4p(args);
		}
		//
		// END OF Public Shared Sub Main
		//
		//
		// START OF _globals
		//
		private string _globals()
		{
			// Numeric and boolean globals are stored as strings, and numbers are formatted with
			// the invariant culture. For example, a 240 by 320 screen gives var_gw "240" and
			// var_gh "268", which is the height minus 52. var_curt and var_gort both get the
			// current tick count as a digit string.
			try
			{
				// Month lengths are fixed with February at 28, so any leap-year day must be added
				// by the code that reads var_nummonths. Week names start on Monday at index 0,
				// while DayOfWeek starts on Sunday at 0, so an index taken from DayOfWeek must be
				// shifted before use here.
				var_whi = "0"; var_slt = "3000"; var_notech = "false"; var_olds = ""; 					var_snotes = ""; var_oldtbnote = ""; var_sns = ""; var_mbpress = "false"; var_prevdd = "0"; 					var_sgl = ""; var_gsp = ""; var_sgoros = ""; var_dat = new Byte[0]; 					var_dats = new Byte[0]; var_weekdays = new string[7]; var_months = new string[12]; 					var_nummonths = new int[12]; var_mycontrols = new string[0]; ((int[])var_nummonths)[0] = 31; 					((int[])var_nummonths)[1] = 28; 					((int[])var_nummonths)[2] = 31; 					((int[])var_nummonths)[3] = 30; 					((int[])var_nummonths)[4] = 31; 					((int[])var_nummonths)[5] = 30; 					((int[])var_nummonths)[6] = 31; 					((int[])var_nummonths)[7] = 31; 					((int[])var_nummonths)[8] = 30; 					((int[])var_nummonths)[9] = 31; 					((int[])var_nummonths)[10] = 30; 					((int[])var_nummonths)[11] = 31; 					((string[])var_weekdays)[0] = "Пн"; 					((string[])var_weekdays)[1] = "Вт"; 					((string[])var_weekdays)[2] = "Ср"; 					((string[])var_weekdays)[3] = "Чт"; 					((string[])var_weekdays)[4] = "Пт"; 					((string[])var_weekdays)[5] = "Сб"; 					((string[])var_weekdays)[6] = "Вс"; 					((string[])var_months)[0] = "Январь"; 					((string[])var_months)[1] = "Февраль"; 					((string[])var_months)[2] = "Март"; 					((string[])var_months)[3] = "Апрель"; 					((string[])var_months)[4] = "Май"; 					((string[])var_months)[5] = "Июнь"; 					((string[])var_months)[6] = "Июль"; 					((string[])var_months)[7] = "Август"; 					((string[])var_months)[8] = "Сентябрь"; 					((string[])var_months)[9] = "Октябрь"; 					((string[])var_months)[10] = "Ноябрь"; 					((string[])var_months)[11] = "Декабрь"; 					var_secret = "primaryid"; var_strial = "0"; var_sreg = ""; var_sdat = ""; var_suser = ""; var_password = ""; 					var_gw = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width.ToString(cul); var_gh = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 52).ToString(cul); 					var_cx = "14"; var_cy = "23"; var_curt = System.DateTime.Now.Ticks.ToString(cul); 					var_gort = System.DateTime.Now.Ticks.ToString(cul); var_rc = "false"; var_cmy = "false"; var_wlet = ""; var_numc = "0"; var_minc = "0"; var_maxc = "0"; var_avec = "0"; 					var_nadp = "0"; 					
				return "";
			}
			catch (Exception e)
			{
				// The return value of ShowError is ignored here, so a "No" answer sets quitFlag
				// but the method still returns "" and startup carries on.
				ShowError(e, "_globals");
				return "";
			}
		}
		//
		// END OF _globals
		//
		//
		// START OF Sub AddRunTimeEvent
		//
		private void AddRuntimeEvent(string name, string eventName, string subName)
		{
			// An unknown name gives null from the hashtable, the type test fails, and null is then
			// passed to the fallback together with the name. Controls that implement
			// IEnhancedControl register the event themselves.
			if(htControls[name] is IEnhancedControl)
				(((IEnhancedControl)htControls[name])).AddRunTimeEvent(eventName, subName);
			else
				this.CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
		}
		//
		// END OF Sub AddRunTimeEvent
		//
		//
		// Start Function CompareEqual
		//
		public bool CompareEqual(string rSide, string lSide)
		{
			// Treats an empty string and "0" as equal in either order, so CompareEqual("", "0") is
			// true. "0" against "00" is false because the final test is plain string equality. &&
			// binds tighter than ||, so each pair of conditions is tested as a unit.
			if (rSide == "" && lSide == "0" || lSide == "" && rSide == "0")
				return true;
			return lSide == rSide;
		}
		//
		// END OF CompareEqual
		//
		//
		// Start Function ShowError
		//
		public bool ShowError(Exception ex, string subName)
		{
			// Resets the cursor so that a wait cursor does not stay on screen behind the error
			// dialog.
			Cursor.Current = Cursors.Default;
			// Returns true, meaning stop, without asking, once shutdown has begun.
			if (quitFlag == true)
				return true;
			// Records only the timers this call switched off, so after a "Yes" answer those timers
			// restart and timers that were already off stay off.
			ArrayList l = new ArrayList();
			foreach(DictionaryEntry de in htControls)
			{
				object o = de.Value;
				if(o is Timer && ((Timer)o).Enabled)
				{
					((Timer)o).Enabled = false;
					l.Add(o);
				}
			}
			// Timers stay disabled while the modal dialog is open, so their handlers cannot raise
			// further errors on top of it.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				// Set before closing the form, so any error raised while closing returns early
				// from ShowError without a second dialog.
				quitFlag = true;
				if (mainForm != null)
					mainForm.Close();
				return true;
			}
			else
			{
				// Every element of l was added as a Timer above, so the typed foreach cast cannot
				// fail.
				foreach(Timer t in l)
				{
					t.Enabled = true;
				}
				// false tells the caller the user chose to continue.
				return false;
			}
		}
		//
		// END OF ShowError
		//
		//
		// Start Function CloseProgram
		//
		public void CloseProgram()
		{
			// Set first so that ShowError stays silent for anything that fails during teardown.
			quitFlag = true;
			//----
			shownForm = null;
			//----
			if(Telnorel.EnhancedControls.CEnhancedObject.htShemotAzamim != null)
				Telnorel.EnhancedControls.CEnhancedObject.htShemotAzamim.Clear();
			//----
			foreach(DictionaryEntry de in htStreams)
			{
				((IStream)de.Value).Close();
			}
			// Cleared after every stream is closed. If one Close throws, the rest of teardown is
			// skipped.
			htStreams.Clear();
			//----
			foreach(DictionaryEntry de in htControls)
			{
				object o = de.Value;
				// Forms other than mainForm are closed, and timers are disabled instead, before
				// the shared dispose step below.
				if(o is CEnhancedForm && o != mainForm)
					((CEnhancedForm)o).Close();
				else
				if(o is Timer)
				{
					((Timer)o).Enabled = false;
				}
				// Disposal errors are swallowed so that one faulty control does not stop the
				// remaining controls from being released.
				try
				{
					if(o != null && o is IDisposable)
						((IDisposable)o).Dispose();
				}
				catch{}
			}
			// Emptied only after the loop, because changing a Hashtable while enumerating it
			// throws.
			htControls.Clear();
			// Forces a collection after the references in both tables have been dropped.
			System.GC.Collect();
			Cursor.Current = Cursors.Default;
		}
		//
		// END OF CloseProgram
		//
		//
		// Start Sub getpass_close
		//
		private string _getpass_close()
		{
			try
			{
				// SelectedIndex is -1 when no name is chosen, so focus goes back to the name
				// combo. Once a name is picked, focus moves to the password box.
				if (_cbname.SelectedIndex >= 0)
				{
					_edpass.Focus();
				}
				else
				{
					_cbname.Focus();
				}
				return "";
			}
			catch (Exception e)
			{
				ShowError(e, "_getpass_close");
				return "";
			}
		}
		//
		// END OF Sub getpass_close
		//
		//
		// Start Sub mnhelp_click
		//
		private string _mnhelp_click()
		{
			try
			{
				// The input panel is disabled after the help form is shown, so the software
				// keyboard is hidden while help is displayed.
				_help.show(); inputPanel.Enabled = false;
				return "";
			}
			catch (Exception e)
			{
				ShowError(e, "_mnhelp_click");
				return "";
			}
		}
		//
		// END OF Sub mnhelp_click
		//
		private int err_exportdata = 0;
		private int err_btnimport_click = 0;
		/// <summary>
		/// Static and shared by all formatting in this class, so numbers formatted with it do not
		/// depend on the device's regional settings.
		/// </summary>
		public static System.Globalization.CultureInfo cul = System.Globalization.CultureInfo.InvariantCulture;
		/// <summary>
		/// Kept as the string "true" or "false", not a bool, and set only in the constructor.
		/// </summary>
		private string cPPC;
		#region COMMON
		private Bitwise.Bitwise _bit = null;
		private BinaryFile.BinaryFile _file = null;
		#endregion
		#region EnhancedControlsVariables
		private CEnhancedForm _splash = null;
		private CEnhancedForm _about = null;
		private CEnhancedForm _stat = null;
		private CEnhancedForm _legend = null;
		private CEnhancedPanel _panel11 = null;
		private CEnhancedPanel _panel10 = null;
		private CEnhancedPanel _panel9 = null;
		private CEnhancedPanel _panel8 = null;
		private CEnhancedPanel _panel7 = null;
		private CEnhancedPanel _panel6 = null;
		private CEnhancedPanel _panel5 = null;
		private CEnhancedForm _register = null;
		private CEnhancedTextBox _edregkey = null;
		private CEnhancedButton _btnokreg = null;
		private CEnhancedButton _btncancreg = null;
		private CEnhancedTextBox _edregname = null;
		private CEnhancedLabel _lbkey = null;
		private CEnhancedLabel _lbregname = null;
		private CEnhancedForm _export = null;
		private CEnhancedButton _btnselsave = null;
		private System.Windows.Forms.SaveFileDialog _sdexport = null;
		private CEnhancedButton _btnexport = null;
		private CEnhancedButton _btncancexp = null;
		private CEnhancedTextBox _edexport = null;
		private CEnhancedForm _import = null;
		private System.Windows.Forms.OpenFileDialog _odimport = null;
		private CEnhancedButton _btnopen = null;
		private CEnhancedTextBox _edimport = null;
		private CEnhancedButton _btnimport = null;
		private CEnhancedButton _btndelete = null;
		private CEnhancedButton _btncancimp = null;
		private CEnhancedListBox _listimport = null;
		private CEnhancedForm _list = null;
		private CEnhancedTable _tbllist = null;
		private CEnhancedForm _fmnote = null;
		private CEnhancedButton _btnoknote = null;
		private CEnhancedButton _btncancnote = null;
		private CEnhancedTextBox _tbnote = null;
		private CEnhancedForm _notes = null;
		private ArrayList _alnotes = null;
		private CEnhancedButton _btnsavenote = null;
		private CEnhancedButton _btncancnotes = null;
		private CEnhancedTextBox _tbeditnote = null;
		private CEnhancedListBox _lbselnote = null;
		private CEnhancedButton _btndelnote = null;
		private CEnhancedForm _fminfo = null;
		private CEnhancedButton _btntodinf = null;
		private CEnhancedForm _newuser = null;
		private CEnhancedTextBox _ednewpass = null;
		private CEnhancedTextBox _ednewpassrep = null;
		private CEnhancedTextBox _edanimal = null;
		private CEnhancedLabel _label29 = null;
		private CEnhancedButton _btnnewok = null;
		private CEnhancedButton _btnnewcancel = null;
		private CEnhancedLabel _lbnewpassrep = null;
		private CEnhancedLabel _lbnewpass = null;
		private CEnhancedLabel _lbnewname = null;
		private CEnhancedTextBox _ednewuser = null;
		private CEnhancedForm _getpass = null;
		private CEnhancedButton _btncancans = null;
		private CEnhancedButton _btnanswer = null;
		private CEnhancedTextBox _edanswer1 = null;
		private CEnhancedLabel _label30 = null;
		private CEnhancedForm _main = null;
		private CEnhancedButton _btnq = null;
		private CEnhancedPanel _pninfo1 = null;
		private CEnhancedLabel _lbinfo = null;
		private CEnhancedLabel _lbinfocap = null;
		private ArrayList _finds = null;
		private CEnhancedButton _btnok = null;
		private CEnhancedButton _btncancel = null;
		private ArrayList _zachats = null;
		private ArrayList _cycles = null;
		private CEnhancedImageButton _ibtnleft = null;
		private CEnhancedButton _btnnew = null;
		private CEnhancedButton _btndel = null;
		private CEnhancedCombo _cbname = null;
		private CEnhancedTextBox _edpass = null;
		private CEnhancedLabel _lbpass = null;
		private CEnhancedLabel _lbname = null;
		private CEnhancedCombo _cbmonth = null;
		private CEnhancedImageButton _btntoday = null;
		private CEnhancedCombo _cbyear = null;
		private CEnhancedImageButton _ibtnright = null;
		private CEnhancedMenu _mnmain = null;
		private CEnhancedMenu _mnexport = null;
		private CEnhancedMenu _mnimport = null;
		private CEnhancedMenu _mnnotes = null;
		private CEnhancedMenu _mngors = null;
		private CEnhancedMenu _separator = null;
		private CEnhancedMenu _mnreg = null;
		private CEnhancedMenu _mnhelp = null;
		private CEnhancedMenu _mnabout = null;
		private CEnhancedMenu _mnleg = null;
		private CEnhancedMenu _mncalc = null;
		private CEnhancedMenu _mninfo = null;
		private CEnhancedMenu _separat = null;
		private CEnhancedMenu _mnstat = null;
		private CEnhancedMenu _mnlist = null;
		private CEnhancedMenu _mnzader = null;
		private CEnhancedMenu _mnexit = null;
		private CEnhancedForm _goros = null;
		private CEnhancedTextBox _tbgoros = null;
		private CEnhancedCombo _cbgoros = null;
		private CEnhancedLabel _lb2 = null;
		private CEnhancedLabel _lb1 = null;
		private CEnhancedDateTime _clndate = null;
		private CEnhancedForm _help = null;
		private CEnhancedTextBox _tbhelp = null;
		private CEnhancedForm _zader = null;
		private CEnhancedButton _btnadvanced = null;
		#endregion
		#region Libraries
		private FormLib.ContextMenu _contmenu = null;
		private FormLib.FormLib _flb = null;
		private Common.Crypto _dbc = null;
		#endregion
		/// <summary>
		/// Created when the field is initialized, before the constructor body runs, so it already
		/// exists when the subs use it.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
	}
}
