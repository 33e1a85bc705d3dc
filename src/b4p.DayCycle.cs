/*
 * Event handlers and helpers for the cycle-tracking screens, sharing the class's string-typed
 * state. Closing the note editor redraws the calendar for var_curt, and _replacesn rewrites the
 * current user's records in var_snotes. _getdaycycle finds where var_curt falls among the dates in
 * _cycles, and _getprof cuts a section out of var_sgoros according to var_dz. Numbers travel as
 * strings: they are written with the culture cul and parsed back with it, and an empty string
 * counts as zero. Every method returns a string and catches its own exceptions, passing them to
 * ShowError with its name and returning "".
 */
using System;
using System.Drawing;
using Telnorel.EnhancedControls;

namespace Telnorel
{
	public partial class b4p
	{
		////////FORM FUNCTIONS////////////  
		private string _notes_close() {
	        // Close form editing note 	        
	        // INPUTS: none 
	        // OUTPUTS: none
			 

	        try {
	            // Refresh calendar
	            _refreshcalendar(var_curt);

	            // The return value carries nothing; callers get "" whether the refresh succeeded
	            // or failed.
	            return "";
	            
	        } catch(Exception _ex) {
                ShowError(_ex, "_notes_close");
                return "";
	        }
	    }
	    
	    /// <summary>
	    /// Merges a block of note records into var_snotes for var_suser: it first removes every
	    /// existing record of that user, then tags each record in var_sn with the user and appends
	    /// the result.
	    /// </summary>
	    private string _replacesn(string var_sn) {
	        // search note, add if not exist, replace if exist
	        // INPUTS:  var_sn - source note
			 

	        string var_nt = "";
	        string var_p = "";

	        try {
	            // An empty source note returns before anything is removed, so var_snotes keeps the
	            // user's old records.
	            if (CompareEqual(var_sn, "")) {return "";}
	            
	            // delete old note
	            var_nt = "";
	            // Starting at "0" makes the first search begin at the start of var_snotes; the
	            // loop ends once IndexOf reports -1, compared as the string form of -1.
	            var_p = "0";
	            while (!CompareEqual(var_p, (-1d).ToString(cul)))
	            {
	                // Each record starts with "[User]name[Date]", so this finds the next record
	                // owned by the current user, from the last found position onward.
	                var_p = var_snotes.IndexOf("[User]" + var_suser
	                        + "[Date]", (int)(var_p == "" ? 0.0 : double.Parse(var_p, cul))).ToString(cul);
	                if (!CompareEqual(var_p, (-1d).ToString(cul)))
	                {
	                    // The full record text is rebuilt from the Date and Note fields read at
	                    // that position, so Replace removes it; later text shifts back to var_p,
	                    // where the next search resumes.
	                    var_nt = "[User]" + var_suser;
	                    var_nt += "[Date]"
	                               + _parsedata(var_snotes, "[Date]", var_p);
	                    var_nt += "[Note]"
	                               + _parsedata(var_snotes, "[Note]", var_p);
	                    var_nt += "[End]";

	                    // Replace removes every identical copy of the record, not only the one
	                    // found at var_p.
	                    var_snotes = var_snotes.Replace(var_nt, "");
	                }
	            }


	            // insert new note
	            var_nt = "[User]" + var_suser;
	            
	            // Second pass: "[User]name" is inserted before every "[Date]" in var_sn, so the
	            // new records carry the same owner prefix that the removal pass searches for.
	            var_p = "0";
	            while (!CompareEqual(var_p, (-1d).ToString(cul)))
	            {
	                var_p = var_sn.IndexOf("[Date]", (int)(var_p == "" ? 0.0 : double.Parse(var_p, cul)))
	                        .ToString(cul);
	                if (!CompareEqual(var_p, (-1d).ToString(cul)))
	                {
	                    // For example, with user "a", "[Date]d[Note]n[End]" becomes
	                    // "[User]a[Date]d[Note]n[End]".
	                    var_sn = var_sn.Insert((int)(var_p == "" ? 0.0 : double.Parse(var_p, cul)), var_nt);
	                    // Jumping to the record's "[End]" keeps the loop from finding the same
	                    // "[Date]" again, because the insert shifted that tag to the right; if no
	                    // "[End]" follows, the search returns -1 and the loop stops.
	                    var_p = var_sn.IndexOf("[End]", (int)(var_p == "" ? 0.0 : double.Parse(var_p, cul))).ToString(cul);
	                }
	            }


	            // The user's records are appended at the end, so their position in var_snotes
	            // changes on every save.
	            var_snotes += var_sn;
	            
	            return "";
	        } catch(Exception _ex){
                ShowError(_ex, "_replacesn");
                return "";
	        }
	    }
	    
	    /// <summary>
	    /// Returns var_curt's day number within its cycle, with a suffix, or "" when there are no
	    /// cycles, when var_curt comes before the first one, or on error.
	    /// </summary>
	    private string _getdaycycle() {
	        // get day cycle by search in array
	        // INPUTS: 
	        //  current date var_curt
	        // OUTPUTS:
	        //  number of day in the cycle
	        string var_res = "";
	        string var_p = "";
	        string var_d = "";
	        int var_dd = 0;
	        double var_i = 0.0, var_i1 = 0.0;
	        try {
	            var_dd = _cycles.Count;
	            // With no cycle entries there is nothing to count from.
	            if (var_dd.ToString(cul) == "0")
	            {
	                return "";
	            }


	            // Lowercasing and then replacing "m" turns the pattern into "yyyyMMdd", with
	            // capital M for month.
	            dateFormat = ("yyyymmdd".ToLower(cul).Replace("m","M"));
	            // The parsed entry is turned into a string and back into a number, so dates are
	            // compared as numbers, the same way var_curt is.
	            var_d = this.Other.DateTimeParse(_cycles[0].ToString(), dateFormat).ToString(cul);

	            // A current date before the first entry belongs to no cycle; this check and the
	            // search below rely on _cycles being in ascending date order.
	            if ((var_curt == "" ? 0.0 : double.Parse(var_curt, cul))
	                < (var_d == "" ? 0.0 : double.Parse(var_d, cul)))
	            {
	                return "";
	            }

	            // The last entry is the start of the open-ended current cycle.
	            var_d = this.Other.DateTimeParse(_cycles[_cycles.Count - 1].ToString(), dateFormat).ToString(cul);

	            if ((var_curt == "" ? 0.0 : double.Parse(var_curt, cul))
	                >= (var_d == "" ? 0.0 : double.Parse(var_d, cul)))
	            {
	                // The difference is used as ticks, and DayOfYear of that date counts from 1,
	                // so the start day itself is day 1. For example, three days later gives 4.
	                // Once the gap reaches a year, the count starts again from 1.
	                var_dd = new DateTime((long)((var_curt == "" ? 0.0 : double.Parse(var_curt, cul))
	                                        - (var_d == "" ? 0.0 : double.Parse(var_d, cul)))).DayOfYear;

	                var_res = var_dd.ToString(cul);

	            }
	            else
	            {
	                // Dates at or after the first entry but before the last one are searched
	                // backward from the second-to-last entry, to find the latest start on or
	                // before var_curt.
	                var_p = (_cycles.Count - 2).ToString(cul);
	                
	                // The step is -1, so the loop condition reduces to var_i1 >= 0 and the loop
	                // walks down to index 0.
	                var_i = -1.0;
	                var_i1 = (double.Parse(var_p, cul));

	                while (var_i > 0 ? var_i1 <= 0 : var_i1 >= 0)
	                {
	                    var_d = this.Other.DateTimeParse(_cycles[(int)(var_p == ""
	                                        ? 0.0
	                                        : double.Parse(var_p, cul))].ToString(), dateFormat).ToString(cul);
	                    
	                    // The first match going backward is the cycle that contains var_curt; it
	                    // always exists because the first entry was already checked to be on or
	                    // before it.
	                    if ((var_curt == "" ? 0.0 : double.Parse(var_curt, cul)) >= (var_d == "" ? 0.0 : double.Parse(var_d, cul)))
	                    {
	                        var_dd = new DateTime((long)((var_curt == "" ? 0.0 : double.Parse(var_curt, cul)) - (var_d == "" ? 0.0 : double.Parse(var_d, cul)))).DayOfYear;

	                        var_res = var_dd.ToString(cul);

	                        break;
	                    }
	                    
	                    // var_i1 and the index string var_p move down together; var_p drives the
	                    // lookup, and var_i1 drives the loop test.
	                    var_p = (var_i1 = var_i1 + var_i).ToString(cul);
	                }
	            }

	            // The Russian ordinal suffix is added only here, so the early exits return a bare
	            // "".
	            return var_res + "-й";
	            
	        } catch(Exception _ex){
                ShowError(_ex, "_getdaycycle");
                return "";
	        }
	    }
	    
	    /// <summary>
	    /// Draws the statistics panel from values computed elsewhere (var_numc, var_minc, var_maxc,
	    /// var_avec, var_nadp) and shows it.
	    /// </summary>
	    private string _mnstat_click() {
	        // Statistics
	        // INPUTS: none
	        // OUTPUTS: none
	         

	        try {
	            // Draw lines
	            _stat.line(_stat.foreGraphics, 0, 0, (int)(239 
	            * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))),  (int)(319 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), transColor, true, true);
	            
	            
	            // Labels sit at x 5, and the rows are 25 units apart, from y 5 to 105. Each
	            // coordinate and the 400x400 box are multiplied by var_whi, but the font size of 9
	            // is not. With var_whi "2", this second row lands at y 60.
	            _stat.drawString(_stat.foreGraphics, "Всего циклов:", 9, (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, "Миним. длиная цикла:", 9, (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(30 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, "Максим. длина цикла:", 9, (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(55 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, "Средняя длина цикла:", 9, (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(80 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, "Надежность прогноза:", 9, (int)(5 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(105 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);

	            // Values go in a second column at x 175, on the same rows as their labels.
	            _stat.drawString(_stat.foreGraphics, var_numc, 9, (int)(175 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(5 
	            * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))),  (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            // The cycle lengths get a day-unit suffix, and the last value gets a percent sign.
	            _stat.drawString(_stat.foreGraphics, var_minc + " дн.", 9, (int)(175 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(30 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, var_maxc + " дн.", 9, (int)(175 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(55 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, var_avec + " дн.", 9, (int)(175 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(80 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);
	            _stat.drawString(_stat.foreGraphics, var_nadp + "%", 9, (int)(175 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(105 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), (int)(400 * (var_whi == "" ? 0.0 : double.Parse(var_whi, cul))), Color.Black);

	            
	            // Shown only after every item is drawn on the foreground layer.
	            _stat.show();

	            return "";
	        } catch(Exception _ex) {
                ShowError(_ex, "_mnstat_click");
                return "";
	        }
	    }
	    
	    /// <summary>
	    /// Shows the info form; it has no other effect.
	    /// </summary>
	    private string _mninfo_click() {
	        // Info
	        // INPUTS: none
	        // OUTPUTS: none
	        try {
	            _fminfo.show();
	            return "";
	            } catch(Exception _ex) {
                ShowError(_ex, "_mninfo_click");
                return "";
	        }
	    }
		/////////HELP FUNCTIONS////////////////
		 
		 
		/// <summary>
		/// _help_close
		/// </summary>
	    private string _help_close() {
	        // Close help
	        // INPUTS: none
	        // OUTPUTS: none
	        try {
	            // ForeLayer is compared through its lowercased string form. When it is false,
	            // focus goes back to the login controls: to the password box if a name is already
	            // selected, and to the name list if not.
	            if (_main.ForeLayer.ToString(cul).ToLower(cul) == "false")
	            {
	                if (_cbname.SelectedIndex >= 0)
	                {
	                    _edpass.Focus();
	                }
	                else
	                {
	                    _cbname.Focus();
	                }
	                
	            }
	            else
	            {
	                // Otherwise the main form takes focus.
	                _main.Focus();
	            }
	            return "";
	        } catch(Exception _ex) {
                ShowError(_ex, "_help_close");
                return "";
	        }
	    }
	    
	    /// <summary>
	    /// The key is ignored; the handler only returns "".
	    /// </summary>
	    private string _tblist_keypress(string var_key) {

	        try {

	            return "";
	        } catch(Exception _ex) {
                ShowError(_ex, "_tblist_keypress");
                return "";
	        }
	    }

	    /// <summary>
	    /// _getprof
	    /// </summary>
        private string _getprof(string var_dz)
        {
            // get profession on current day	        
            // INPUTS: current date var_dz
            // OUTPUTS: profession text in string

            string var_optday = "";
            string var_l = "";
            string var_ss = "";
            string var_d = "";
            string var_m = "";
            try {
                // Starting at the string form of -1 lets the check after the chain treat "no
                // heading found" the same as "no branch taken".
                var_ss = (-1.0).ToString(cul);
                
                // var_dz is read as ticks, and only its day and month are used; the year plays no
                // part.
                var_d = new DateTime((long)(var_dz == "" ? 0.0 : double.Parse(var_dz, cul))).Day.ToString(cul);
                var_m = new DateTime((long)(var_dz == "" ? 0.0 : double.Parse(var_dz, cul))).Month.ToString(cul);

                // The branches are tested in order, with a different day limit for each month.
                // Where two ranges overlap, the earlier branch wins: for example, 21 June goes to
                // the branch for May 21 to June 21, and 22 June to the next one.
                if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 21.0 && CompareEqual(var_m, 1.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 20.0 && CompareEqual(var_m, 2.ToString(cul)))){
                    // Every heading search starts at character 115000 of var_sgoros; if the text
                    // is shorter than that, IndexOf throws, and the catch below returns "".
                    var_ss = (var_sgoros.IndexOf("ПРОФЕССИИ ВОДОЛЕЯ", 115000)).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 21.0 && CompareEqual(var_m, 2.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 20.0 && CompareEqual(var_m, 3.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ РЫБ", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 21.0 && CompareEqual(var_m, 3.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 20.0 && CompareEqual(var_m, 4.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ ОВЕНА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 21.0 && CompareEqual(var_m, 4.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 20.0 && CompareEqual(var_m, 5.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ ТЕЛЬЦА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 21.0 && CompareEqual(var_m, 5.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 21.0 && CompareEqual(var_m, 6.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ БЛИЗНЕЦОВ", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 22.0 && CompareEqual(var_m, 6.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 22.0 && CompareEqual(var_m, 7.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ РАКА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 23.0 && CompareEqual(var_m, 7.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 23.0 && CompareEqual(var_m, 8.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ ЛЬВА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 24.0 && CompareEqual(var_m, 8.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 23.0 && CompareEqual(var_m, 9.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ ДЕВЫ", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 24.0 && CompareEqual(var_m, 9.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 23.0 && CompareEqual(var_m, 10.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ ВЕСОВ", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 24.0 && CompareEqual(var_m, 10.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 22.0 && CompareEqual(var_m, 11.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ СКОРПИОНА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 23.0 && CompareEqual(var_m, 11.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 21.0 && CompareEqual(var_m, 12.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ СТРЕЛЬЦА", 115000).ToString(cul);
                } else if (((var_d == "" ? 0.0 : double.Parse(var_d, cul)) >= 22.0 && CompareEqual(var_m, 12.ToString(cul)))
                    || ((var_d == "" ? 0.0 : double.Parse(var_d, cul)) <= 20.0 && CompareEqual(var_m, 1.ToString(cul)))){
                    var_ss = var_sgoros.IndexOf("ПРОФЕССИИ КОЗЕРОГА", 115000).ToString(cul);
                }
                
                // The heading is missing from var_sgoros at or after that offset.
                if (CompareEqual(var_ss, (-1d).ToString(cul)))
                {
                     return "";
                }
                
                // The section runs from its heading up to the next "EOF" marker.
                var_l = var_sgoros.IndexOf("EOF", (int)(var_ss == "" ? 0.0 : double.Parse(var_ss, cul))).ToString(cul);
                
                // The text returned starts with the heading itself, and the "EOF" marker is left
                // out.
                var_optday = this.Other.SubString(var_sgoros, (int)(var_ss == "" ? 0.0 : double.Parse(var_ss, cul)),
                        (int)((var_l == "" ? 0.0 : double.Parse(var_l, cul)) - (var_ss == "" ? 0.0 : double.Parse(var_ss, cul))));           
    
                return var_optday;
            } catch(Exception _ex) {
                ShowError(_ex, "_getprof");
                return "";
	        }
        }
	    
	    /// <summary>
	    /// _normalizecontrols
	    /// </summary>
	private string _normalizecontrols() {
	        // Scale forms
		    // INPUTS: none 
		    // OUTPUTS: none
		
	        try {
	            // The string "1" means no scaling, so the forms keep their designed sizes; the
	            // test is a string comparison, not a numeric one.
	            if (CompareEqual(var_whi, "1"))
	            {
	                return "";
	            }

		   	    // Each of the fifteen forms and panels listed is scaled by the same factor.
		   	    _scaleform("Main", var_whi);
	            _scaleform("GetPass", var_whi);
	            _scaleform("NewUser", var_whi);
	            _scaleform("Register", var_whi);
	            _scaleform("Export", var_whi);
	            _scaleform("Import", var_whi);
	            _scaleform("List", var_whi);
	            _scaleform("fmNote", var_whi);
	            _scaleform("Notes", var_whi);
	            _scaleform("fmInfo", var_whi);
	            _scaleform("Goros", var_whi);
	            _scaleform("Help", var_whi);
	            _scaleform("Zader", var_whi);
	            _scaleform("Legend", var_whi);
	            _scaleform("pnInfo1", var_whi);
	            
	            
	            
	            
	            return ""; 
	            
	        } catch(Exception _ex) { 
	            ShowError(_ex, "_normalizecontrols"); 
	            return "";
	        }
	    }
	}
}
