/*
 * Partial class b4p methods that look up a date's zodiac-named section in the text blob
 * var_sgoros, set up the new-user form, compute a date from the stored cycle list, prepare note
 * editing and export the current user's data and notes to a .exp file. Numbers and tick values are
 * kept as strings parsed with the culture cul, where an empty string counts as 0. Shared fields
 * such as var_curt (current time in ticks), var_suser, var_sdat, var_snotes and var_sgoros link
 * the methods. Each method catches its own exceptions and returns "", and _exportdata first
 * retries itself once to show a file error.
 */
namespace Telnorel
{
  using System;
	
	using System.Windows.Forms;
	using System.Drawing;	
	using Microsoft.WindowsCE.Forms;
	using Telnorel.EnhancedControls;
public partial class b4p
{
	
	/// <summary>
	/// Returns the text of the var_sgoros section whose heading matches the zodiac range of the
	/// date var_dz (ticks as a string), from the heading up to just before the next "EOF". Returns
	/// "" when no heading is found. For example, an empty var_dz becomes tick 0, which is 1 January
	/// of year 1, so it gets the last branch.
	/// </summary>
	private string _getgastro(string var_dz)
	{
		string var_pos, var_pos2, var_res, var_poss, var_mon;
		try
		{
		    // -1 is the sentinel for "no section found" and is checked after the branch chain.
		    var_res=(-1).ToString(cul);
		    var_pos=(new DateTime((long) ((var_dz=="")?0.0:double.Parse(var_dz,cul))).Day).ToString(cul);
		    var_mon=(new DateTime((long) ((var_dz=="")?0.0:double.Parse(var_dz,cul))).Month).ToString(cul);
			// The branches are tested in order, so on an overlapping day the first match wins. For
			// example, 21 June matches the "<=21 and month 6" branch before the branch that starts
			// at ">=22 and month 6".
			if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=21)&&(CompareEqual(var_mon,"1"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=20)&&(CompareEqual(var_mon,"2")))
				)
			{
				// The search starts at index 130000. If var_sgoros is shorter than that, IndexOf
				// throws and the catch returns "".
				var_res=var_sgoros.IndexOf("ПИЩА ВОДОЛЕЯ",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=21)&&(CompareEqual(var_mon,"2"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=20)&&(CompareEqual(var_mon,"3")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА РЫБ",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=21)&&(CompareEqual(var_mon,"3"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=20)&&(CompareEqual(var_mon,"4")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА ОВЕНА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=21)&&(CompareEqual(var_mon,"4"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=20)&&(CompareEqual(var_mon,"5")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА ТЕЛЬЦА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=21)&&(CompareEqual(var_mon,"5"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=21)&&(CompareEqual(var_mon,"6")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА БЛИЗНЕЦОВ",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=22)&&(CompareEqual(var_mon,"6"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=22)&&(CompareEqual(var_mon,"7")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА РАКА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=23)&&(CompareEqual(var_mon,"7"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=23)&&(CompareEqual(var_mon,"8")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА ЛЬВА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=24)&&(CompareEqual(var_mon,"8"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=23)&&(CompareEqual(var_mon,"9")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА ДЕВЫ",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=24)&&(CompareEqual(var_mon,"9"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=23)&&(CompareEqual(var_mon,"10")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА ВЕСОВ",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=24)&&(CompareEqual(var_mon,"10"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=22)&&(CompareEqual(var_mon,"11")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА СКОРПИОНА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=23)&&(CompareEqual(var_mon,"11"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=21)&&(CompareEqual(var_mon,"12")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА СТРЕЛЬЦА",130000).ToString(cul);
			}
			else if(
				((((var_pos=="")?0.0:double.Parse(var_pos,cul))>=22)&&(CompareEqual(var_mon,"12"))) || ((((var_pos=="")?0.0:double.Parse(var_pos,cul))<=20)&&(CompareEqual(var_mon,"1")))
				)
			{
				var_res=var_sgoros.IndexOf("ПИЩА КОЗЕРОГА",130000).ToString(cul);
			}
			// Covers both a date that matched no branch and a heading missing from var_sgoros.
			if(CompareEqual(var_res,(-1).ToString(cul)))
			{
				return "";
			}
			// The end marker is searched from the heading onward, so the section runs from its own
			// heading to the first "EOF" after it.
			var_poss=var_sgoros.IndexOf("EOF",(int) ((var_res=="")?0.0:double.Parse(var_res,cul))).ToString(cul);
			// The length is the EOF position minus the heading position. The result therefore
			// includes the heading text but not "EOF".
			var_pos2=this.Other.SubString(var_sgoros,(int) ((var_res=="")?0.0:double.Parse(var_res,cul)),(int) (((var_poss=="")?0.0:double.Parse(var_poss,cul))-((var_res=="")?0.0:double.Parse(var_res,cul))));

			return var_pos2;
		}
		catch(Exception e)
		{
			ShowError(e, "_getgastro");
			return "";
		}
	}
	
	/// <summary>
	/// Opens the new-user form and draws its four labels on the background bitmap before clearing
	/// the input boxes.
	/// </summary>
	private string _btnnew_click()
	{
		try
		{
			_newuser.show();
			inputPanel.Enabled = true;
		    _newuser.MyBitmap=Other.GetBitmapFromString("fon240.png");
			// Every coordinate is multiplied by the scale factor var_whi. With var_whi "1.5", the
			// labels start at x=45 and the rows sit at y=7, 60, 112 and 165 after truncation to
			// int.
			_newuser.drawString(_newuser.graphics,"Имя пользователя:",9,(int) (30*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (5*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),Color.Black);
			_newuser.drawString(_newuser.graphics,"Пароль:",9,(int) (30*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (40*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),Color.Black);
			_newuser.drawString(_newuser.graphics,"Повторите пароль:",9,(int) (30*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (75*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),Color.Black);
			_newuser.drawString(_newuser.graphics,"Ваше любимое занятие:",9,(int) (30*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (110*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),(int) (400*((var_whi=="")?0.0:double.Parse(var_whi,cul))),Color.Black);

			// Clears the name and both password boxes so that a reopened form does not show the
			// previous entry.
			_ednewuser.Text="";_ednewpass.Text="";_ednewpassrep.Text="";
			_newuser.Refresh();
    	    _ednewuser.Focus();
			return "";
		}
		catch(Exception e)
		{
			ShowError(e, "_btnnew_click");
			return "";
		}
	}
	
	/// <summary>
	/// Builds a "dd.MM.yy  чер. N дн." string for the date 14 days before the next cycle start
	/// after var_curt, where N is the number of days from now. Returns "" if there are no cycles or
	/// var_curt is before the first stored cycle.
	/// </summary>
	private string _getnextovul()
	{
		string var_move, var_dod, var_pos, var_its;
		int count;
		try
		{
		    count=_cycles.Count;
		    if (count.ToString(cul)=="0")
	     	{
	           return "";
			}
			// The ToLower/Replace turns the pattern into "yyyyMMdd", which is the format the
			// _cycles entries are parsed with.
			dateFormat="yyyymmdd".ToLower(cul).Replace("m","M");
            var_pos=this.Other.DateTimeParse(_cycles[0].ToString(),dateFormat).ToString(cul);
            // _cycles[0] is treated as the earliest entry and _cycles[Count-1] as the latest.
            if (((var_curt=="")?0.0:double.Parse(var_curt,cul)) < ((var_pos=="")?0.0:double.Parse(var_pos,cul)))
			{
				return "";
			}
            var_pos=this.Other.DateTimeParse(_cycles[_cycles.Count-1].ToString(),dateFormat).ToString(cul);
			// A stored cycle length of "0" falls back to 28 days.
			if (CompareEqual(var_avec, "0") )
			{
				var_dod="28";
			}
			else
			{
				var_dod=var_avec;
			}
			// Past the latest stored start, the code projects forward. It begins 14 days before
			// the last start and adds var_dod days until the date passes var_curt.
			if (((var_curt=="")?0.0:double.Parse(var_curt,cul)) >= ((var_pos=="")?0.0:double.Parse(var_pos,cul)))
			{
				var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
				var_its="0";
				// Each pass adds the length twice, checking after each step, for at most 10001
				// passes.
				for (double i = double.Parse(var_its,cul); i <= 10000; i += 1)
				{
					var_its=i.ToString(cul);
					var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(((var_dod=="")?0.0:double.Parse(var_dod,cul))).Ticks.ToString(cul);
					if (((var_pos=="")?0.0:double.Parse(var_pos,cul)) > ((var_curt=="")?0.0:double.Parse(var_curt,cul)))
					{
						break;
					}
					var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(((var_dod=="")?0.0:double.Parse(var_dod,cul))).Ticks.ToString(cul);
					if (((var_pos=="")?0.0:double.Parse(var_pos,cul)) > ((var_curt=="")?0.0:double.Parse(var_curt,cul)))
					{
						break;
					}
				}
			}
			else
			{
		 		// Otherwise the code walks the list from the latest entry back to index 0 and
		 		// looks for the first entry whose start minus 14 days is not after var_curt. The
		 		// earlier check var_curt >= _cycles[0] makes index 0 match at the latest.
		 		var_its=((_cycles.Count-1.0).ToString(cul));
			    for (double step = -1, i = double.Parse(var_its,cul); ((step>0) ? (i <= 0.0):(i >= 0.0)); i += step)
				{
					var_its=i.ToString(cul);
            		var_pos=this.Other.DateTimeParse(_cycles[(int) ((var_its=="")?0.0:double.Parse(var_its,cul))].ToString(),dateFormat).ToString(cul);
					var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
					if (((var_curt=="")?0.0:double.Parse(var_curt,cul)) >= ((var_pos=="")?0.0:double.Parse(var_pos,cul)))
					{
           				// When the matching entry is the last one, the result is that entry's date
           				// plus one cycle length. Otherwise it is the next entry's start minus 14
           				// days, which the previous pass already found to be after var_curt.
           				if ((((var_its=="")?0.0:double.Parse(var_its,cul))+1) > (_cycles.Count-1) )
						{
					    	var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(((var_dod=="")?0.0:double.Parse(var_dod,cul))).Ticks.ToString(cul);
						}
						else
						{
            				var_pos=this.Other.DateTimeParse(_cycles[(int) (((var_its=="")?0.0:double.Parse(var_its,cul))+1)].ToString(),dateFormat).ToString(cul);
							var_pos=new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
						}
						break;
					}
				}
			}
			// The tick difference is read as a date in year 1, so DayOfYear is the whole-day
			// difference plus one. For example, 10 days and 3 hours gives 11 January, which is day
			// 11.
			count=new DateTime((long) (((var_pos=="")?0.0:double.Parse(var_pos,cul))-((var_curt=="")?0.0:double.Parse(var_curt,cul)))).DayOfYear;
			var_dod=count.ToString(cul);
			dateFormat="dd.mm.yy".ToLower(cul).Replace("m","M");
			// The -1 undoes the extra day that DayOfYear adds, so the example above shows 10.
			var_move= new DateTime((long) ((var_pos=="")?0.0:double.Parse(var_pos,cul))).ToString(dateFormat,cul) + "  "+"чер."+" " + (((var_dod=="")?0.0:double.Parse(var_dod,cul))-1).ToString(cul)+" "+"дн.";
			return var_move;
		}
		catch(Exception e)
		{
			ShowError(e, "_getnextovul");
			return "";
		}
	}

	/// <summary>
	/// Turns on the on-screen keyboard and stores the note text as it was on focus in
	/// var_oldtbnote.
	/// </summary>
	private string _tbeditnote_gotfocus()
	{
		try
		{
			inputPanel.Enabled=true;
			var_oldtbnote=_tbeditnote.Text;
			return "";
		}
		catch(Exception e)
		{
			ShowError(e, "_tbeditnote_gotfocus");
			return "";
		}
	}
	
	/// <summary>
	/// Writes the current user's [Data] block and notes to b4pdir/var_fn.exp, asking before it
	/// overwrites an existing file. Any exception after err is set leads to one recursive call that
	/// shows "cannot create file" instead of ShowError.
	/// </summary>
	private string _exportdata(string var_fn)
	{
		string var_all="", var_len="", var_res="", var_nts="", var_pos="";
		int err = 0;
		try
		{
			// This block runs only on the recursive retry. It restores the locals in the order
			// catch saved them: all, len, res, nts, pos.
			if (err_exportdata > 0)
			{
				var_pos=localVars[4];
				var_nts=localVars[3];
				var_res=localVars[2];
				var_len=localVars[1];
				var_all=localVars[0];
				// The flag is reset before the message is shown, so later exports start clean.
				if (err_exportdata == 1)
				{
					err_exportdata = 0;
					(System.Windows.Forms.MessageBox.Show("Невозможно создать файл!","Ошибка!",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1)).ToString(cul); ;
					return "";
				}
			}
			err = 1;
			// The user's record is located by "]"+user+"[", and parsing starts 5 characters before
			// that match.
			var_pos=var_sdat.IndexOf("]"+var_suser+"[",0).ToString(cul);
			var_pos=(((var_pos=="")?0.0:double.Parse(var_pos,cul))-5).ToString(cul);
			// Notes are appended after the data, and the byte count comes from the combined string
			// length.
			var_all=_parsedata(var_sdat,"[Data]",var_pos);
			var_nts=_getcurnotes();
			var_fn=var_fn+".exp";
			var_len=(var_all+var_nts).Length.ToString(cul);
			var_dats=new byte[(int) ((var_len=="")?0.0:double.Parse(var_len,cul))];
			var_dats=_bit.StringToBytes(var_all+var_nts,0,(int) ((var_len=="")?0.0:double.Parse(var_len,cul)));

			// bool.ToString gives "False", and the lowercase compare turns it into a plain
			// existence test.
			if(System.IO.File.Exists(System.IO.Path.Combine(b4pdir,var_fn)).ToString(cul).ToLower(cul)=="false")
			{
				// The stream is registered under "f2" so that both the success path and the catch
				// can find it and close it.
				htStreams.Add("f2",new CStreamRandom(System.IO.Path.Combine(b4pdir,var_fn),System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.ReadWrite));
				htControls.Remove("_file");
				_file=new BinaryFile.BinaryFile((System.IO.Stream) htStreams["f2"],true);
				htControls.Add("_file",_file);
				if(!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
				_file.WriteBytes((byte[])var_dats);
				// The stream is closed and unregistered before the form closes, so the file is not
				// left open.
				if(htStreams.Contains("f2"))
				{
				   	((IStream)htStreams["f2"]).Close();
					htStreams.Remove("f2");
					GC.Collect();
				}
				inputPanel.Enabled = false;
				(System.Windows.Forms.MessageBox.Show("Данные успешно экспортированы!","",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1)).ToString(cul); ;
				_export.close();
				_main.Focus();

			}
			else
			{
				var_res=((int)System.Windows.Forms.MessageBox.Show("Файл " + var_fn + " уже существует!\r\n"+"Перезаписать его?","Внимание!",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)).ToString(cul); ;
				// A value of 6 is DialogResult.Yes. Any other answer puts focus back on the file
				// name box so another name can be entered.
				if(CompareEqual(var_res,"6"))
				{

					System.IO.File.Delete(System.IO.Path.Combine(b4pdir,var_fn));
					htStreams.Add("f2",new CStreamRandom(System.IO.Path.Combine(b4pdir,var_fn),System.IO.FileMode.OpenOrCreate,System.IO.FileAccess.ReadWrite));
					htControls.Remove("_file");
					_file=new BinaryFile.BinaryFile((System.IO.Stream) htStreams["f2"],true);
					htControls.Add("_file",_file);
				    if(!CEnhancedObject.htShemotAzamim.Contains(_file)) CEnhancedObject.htShemotAzamim.Add(_file,"_file");
					_file.WriteBytes((byte[])var_dats);
					if(htStreams.Contains("f2"))
					{
					   	((IStream)htStreams["f2"]).Close();
						htStreams.Remove("f2");
						GC.Collect();
					}
					inputPanel.Enabled = false;
					(System.Windows.Forms.MessageBox.Show("Данные успешно экспортированы!","",MessageBoxButtons.OK,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button1)).ToString(cul); ;
					_export.close();
					_main.Focus();
				}
				else
				{
					_edexport.Focus();
				}
			}
			return "";
		}
		catch(Exception e)
		{
			// The open stream is closed first, so the retry and later exports do not find "f2"
			// still registered. Registering it again would make Hashtable.Add throw.
			if(htStreams.Contains("f2")) { ((IStream)htStreams["f2"]).Close(); htStreams.Remove("f2"); }
			// err is 0 only if the exception came before the export work began. In that case it
			// goes to ShowError.
			if (err > 0)
			{
				err_exportdata=err;
				localVars = new string[]{ var_all, var_len, var_res, var_nts, var_pos };
				return _exportdata(var_fn);
			}
			ShowError(e, "_exportdata");
			return "";
		}
	}
	/// <summary>
	/// Stamps var_gort with the current ticks before running the advanced-button handler.
	/// </summary>
	private string _mngors_click()
	{
		try
		{
              var_gort=DateTime.Now.Ticks .ToString(cul);
              _btnadvanced_click();
			return "";
		}
		catch(Exception e)
		{
			ShowError(e, "_mngors_click");
			return "";
		}
	}
	
	/// <summary>
	/// Collects every note of var_suser from var_snotes as "[Date]…[Note]…[End]" records, prefixed
	/// with '\r'. With no notes, the result is just "\r".
	/// </summary>
	private string _getcurnotes()
	{
		string var_res, var_pos;
		try
		{
			  var_res="";
            // Starting at -6 makes the first search begin at index 0.
            var_pos=(-6).ToString(cul);
			for(;;)
			{
			    // Each later search starts 6 characters past the last match, which skips the
			    // "[User]" tag. Because of this the same record is not found again. For example, a
			    // match at 100 is parsed from 106 and the next search starts at 106.
			    var_pos=var_snotes.IndexOf("[User]" + var_suser + "[Date]",(int) (((var_pos=="")?0.0:double.Parse(var_pos,cul))+6)).ToString(cul);
				if(CompareEqual(var_pos,(-1).ToString(cul)))
				{
					break;
				}
				var_res=var_res+"[Date]" +_parsedata(var_snotes, "[Date]", (((var_pos=="")?0.0:double.Parse(var_pos,cul))+6).ToString(cul));
				var_res=var_res+"[Note]"+_parsedata(var_snotes, "[Note]", (((var_pos=="")?0.0:double.Parse(var_pos,cul))+6).ToString(cul));
				var_res=var_res+"[End]";
			}
			return '\r'.ToString(cul)+var_res;
		}
		catch(Exception e)
		{
			ShowError(e, "_getcurnotes");
			return "";
		}
	}
	
	/// <summary>
	/// Fills and shows the note form for var_curt, with the title set to the parsed date.
	/// </summary>
	private string _setnote()
	{
		try
		{
			_fmnote.Text=_parsedate(var_curt);
			_tbnote.Focus();
		    inputPanel.Enabled = true;
			_loadnote();
			// var_olds is read only after _loadnote has run, and its [Note] field is parsed from
			// index 0.
			_tbnote.Text=_parsedata(var_olds,"[Note]","0");
			_fmnote.show();
			return "";
		}
		catch(Exception e)
		{
			ShowError(e, "_setnote");
			return "";
		}
	}
}

}
