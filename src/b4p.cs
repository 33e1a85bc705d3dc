/*
 * Paints the days of one shown calendar month by passing each day number and an ARGB colour value,
 * both as text, to _fillday. Dates are held as tick counts in strings formatted with cul, and are
 * rebuilt with new DateTime each time they are read; an empty string reads as zero ticks. The
 * shown month comes from var_curt and the recorded period starts from _cycles. Band offsets come
 * from var_minc and var_maxc, or a fixed 28 when var_numc is "0", and var_avec gives the projected
 * step. _fillmonth first fixes a few anchor starts and marks, then runs day loops that set a
 * colour per day, draw it when it is not "0" and reset it.
 */
using System;
using System.Drawing;

namespace Telnorel
{
	public partial class b4p
	{
		/// <summary>
		/// When var_d is "1", the whole month is laid out from up to three consecutive starts. Any
		/// other value paints only from day var_d onward, taking _cycles[0] and _cycles[1]
		/// directly. An empty string is returned on every path.
		/// </summary>
		private string _fillmonth(string var_d)
		{
			try
			{
				var var_color1 = "";
				// Every working value is a string: numbers and tick counts are parsed with cul on
				// each use and written back with cul, so both sides rely on the same culture.
				var var_color = ""; var var_firstd = ""; var var_d__1 = ""; var var_maxd = ""; var var_mind = ""; var var_color2 = ""; var var_color3 = ""; var var_curtd = ""; var var_mixdate = ""; var var_mixdate1 = ""; var var_newdate = ""; var var_pdate = ""; var var_poscolumn = ""; var var_tedate = "";
				// "0" means the day gets no colour; only other values reach _fillday.
				var_color = "0";
				var_color2 = "0";
				if (!CompareEqual(var_d, "1"))
				{
					// The first start is _cycles[0], parsed with dateFormat into ticks.
					var_mixdate = Other.DateTimeParse(_cycles[0].ToString(), dateFormat).ToString(cul);
					// With var_numc "0", periods are a fixed 28 days. For example, a start on the
					// 3rd of a 31-day month puts var_tedate on the 31st, var_pdate on the 17th and
					// var_firstd 42 days after the start.
					if (CompareEqual(var_numc, "0"))
					{
						var_mind = "28";
						var_maxd = "28";
						// Tick strings become DateTime values again on each read, so AddDays rolls
						// into the next month or year as the calendar does.
						var_tedate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(28).Ticks.ToString(cul);
						var_pdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(14).Ticks.ToString(cul);
						var_firstd = (new DateTime((long)(var_pdate == "" ? 0: double.Parse(var_pdate, cul)))).AddYears(0).AddMonths(0).AddDays(28).Ticks.ToString(cul);
					}
					else
					{
						// Otherwise the second recorded start is the next start, and var_pdate
						// lies 14 days before it.
						var_tedate = Other.DateTimeParse(_cycles[1].ToString(), dateFormat).ToString(cul);
						var_pdate = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
						// var_firstd comes from a third recorded start when there is one, or else
						// from the second start plus var_avec days; both are taken 14 days back.
						if (_cycles.Count >= 3)
						{
							var_firstd = (new DateTime((long)Other.DateTimeParse(_cycles[2].ToString(), dateFormat))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
						}
						else
						{
							var_firstd = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays((var_avec == "" ? 0: double.Parse(var_avec, cul)) - 14).Ticks.ToString(cul);
						}
						// Here the band offsets come from var_minc and var_maxc instead of the
						// fixed 28.
						var_mind = var_minc;
						var_maxd = var_maxc;
					}
					// Painting stops at the next period's start when it falls in the shown month;
					// otherwise it runs to the last day of the month from var_nummonths.
					if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Month.ToString(cul))
					{
						// Only the month numbers are compared here, not the years.
						var_newdate = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day.ToString(cul);
					}
					else
					{
						// The array is indexed by month number minus one, so January reads entry
						// 0.
						var_newdate = ((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month - 1)].ToString(cul);
					}
					// The loop keeps the double var_d_1 and its text form var_d__1 in step, and
					// day matches below compare the text with CompareEqual.
					var_d__1 = var_d;
					for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= (var_newdate == "" ? 0: double.Parse(var_newdate, cul)); var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
					{
						// Bands use plain day arithmetic from the first start's day. With var_mind
						// and var_maxd at 28 and a start on the 3rd, days 13 to 20 are green, and
						// the next two checks set -256 on days 11 to 12 and 21 to 22. A later
						// check overwrites an earlier one for the same day.
						if (var_d_1 >= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18) && var_d_1 <= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11))
						{
							var_color = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
						}
						if (var_d_1 >= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20) && var_d_1 <= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19))
						{
							var_color = "-256";
						}
						if (var_d_1 >= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10) && var_d_1 <= (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9))
						{
							var_color = "-256";
						}
						// On the next start's day, when it falls in the shown month, the rest of
						// the month is painted first, with bands measured from that start; the
						// start day itself then gets magenta.
						if (CompareEqual(var_d__1, (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day.ToString(cul)) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Month.ToString(cul))
						{
							var_color3 = ((var_newdate == "" ? 0: double.Parse(var_newdate, cul)) + 1).ToString(cul);
							// var_newdate equals the next start's day here, so this inner loop
							// covers only the days after it, up to the month length.
							for (var var_d_2 = double.Parse(var_color3, cul); var_d_2 <= ((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month - 1)]; var_d_2 += 1, var_color3 = var_d_2.ToString(cul))
							{
								if (var_d_2 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18) && var_d_2 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11))
								{
									var_color2 = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
								}
								if (var_d_2 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20) && var_d_2 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19))
								{
									var_color2 = "-256";
								}
								if (var_d_2 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10) && var_d_2 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9))
								{
									var_color2 = "-256";
								}
								// The inner loop compares its text day var_color3 with
								// var_firstd's day number, without checking var_firstd's month.
								if (CompareEqual(var_color3, (new DateTime((long)(var_firstd == "" ? 0: double.Parse(var_firstd, cul)))).Day.ToString(cul)))
								{
									var_color2 = "-16711681";
								}
								// Each inner day is drawn at most once, and its colour is cleared
								// before the next day.
								if (!CompareEqual(var_color2, "0")) _fillday(var_color3, var_color2);
								var_color2 = "0";
							}
							// Magenta is set after the inner loop, and a var_pdate match below can
							// still replace it.
							var_color = Color.FromArgb(255, 0, 255).ToArgb().ToString(cul);
						}
						// The var_pdate mark is checked last, so it overrides the band and start
						// colours; only its day number is compared, not its month.
						if (CompareEqual(var_d__1, (new DateTime((long)(var_pdate == "" ? 0: double.Parse(var_pdate, cul)))).Day.ToString(cul)))
						{
							var_color = "-16711681";
						}
						if (!CompareEqual(var_color, "0")) _fillday(var_d__1, var_color);
						var_color = "0";
					}
				}
				else
				{
					// For the whole-month layout, this finds the start before the shown month's
					// first start, then the next two starts.
					if (CompareEqual(var_numc, "0"))
					{
						var_mixdate = Other.DateTimeParse(_cycles[0].ToString(), dateFormat).ToString(cul);
						var_d__1 = "1";
						// Steps forward 28 days at a time, checking after each step, until a start
						// lands in the shown month and year, and gives up after 600 steps. Because
						// the check follows the step, _cycles[0] itself is never the match.
						for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= 600; var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
						{
							var_mixdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(28).Ticks.ToString(cul);
							if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
							{
								break;
							}
						}
						// Stepping back one period leaves var_mixdate on the start before the
						// first one in the shown month, so var_tedate becomes that first one.
						var_mixdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(-28).Ticks.ToString(cul);
						var_mind = "28";
						var_maxd = "28";
						var_tedate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(28).Ticks.ToString(cul);
						// Three consecutive starts are held: var_mixdate, var_tedate (next period)
						// and var_mixdate1 (the one after), with var_pdate and var_firstd 14 days
						// after the first two. In the recorded-cycle branch the same marks are
						// instead taken 14 days before the following start.
						var_mixdate1 = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays(28).Ticks.ToString(cul);
						var_pdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(14).Ticks.ToString(cul);
						var_firstd = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays(14).Ticks.ToString(cul);
					}
					else
					{
						// var_color1 holds, as text, the _cycles index of the base start,
						// beginning at -1 for none found.
						var_mind = var_minc;
						var_maxd = var_maxc;
						// The -1 check below builds its text the same way, so the match holds
						// whatever cul formats.
						var_color1 = (-1d).ToString(cul);
						// var_curtd is the month before the shown one, and the scan looks for a
						// recorded start in it.
						var_curtd = (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).AddYears(0).AddMonths(-1).AddDays(0).Ticks.ToString(cul);
						var_d__1 = "0";
						// Scans from the oldest entry. At the first start in the previous month it
						// takes that entry, or the next one if that also falls in the previous
						// month, then stops.
						for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= (_cycles.Count - 1); var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
						{
							var_mixdate = Other.DateTimeParse(_cycles[(int)(var_d_1)].ToString(), dateFormat).ToString(cul);
							if ((new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
							{
								// The text comparison with Count - 1 detects the last entry, which
								// has no next entry to look at.
								if (!CompareEqual(var_d__1, (_cycles.Count - 1d).ToString(cul)))
								{
									var_d__1 = (var_d_1 + 1).ToString(cul);
									var_mixdate = Other.DateTimeParse(_cycles[(int)(var_d_1 + 1)].ToString(), dateFormat).ToString(cul);
									if ((new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
									{
										var_color1 = var_d__1;
									}
									else
									{
										// Restores var_mixdate to the matched entry, because the
										// look-ahead overwrote it.
										var_mixdate = Other.DateTimeParse(_cycles[(int)(var_d_1)].ToString(), dateFormat).ToString(cul);
										var_color1 = var_d_1.ToString(cul);
									}
								}
								else
								{
									var_color1 = var_d__1;
								}
								break;
							}
						}
						// -1 means no start fell in the previous month, and the last recorded
						// cycle that is not after the shown month is used as the index.
						if (CompareEqual(var_color1, (-1d).ToString(cul)))
						{
							// Walks back from the newest entry while its first six characters sort
							// ordinally after the shown month written as yyyyMM text. The walk
							// stops at index 0 even if that entry is also later.
							var_color1 = (_cycles.Count - 1d).ToString(cul);
							while ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) > 0 && string.CompareOrdinal(Other.SubString(_cycles[(int)(var_color1 == "" ? 0: double.Parse(var_color1, cul))].ToString(), 0, 6), (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).ToString("yyyyMM", cul)) > 0)
							{
								var_color1 = ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) - 1).ToString(cul);
							}
							var_mixdate = Other.DateTimeParse(_cycles[(int)(var_color1 == "" ? 0: double.Parse(var_color1, cul))].ToString(), dateFormat).ToString(cul);
						}
						// If the chosen start lies in the shown month itself, the base moves one
						// entry back, so that start becomes the next start. At index 0 the index
						// drops to -1 and var_mixdate stays.
						if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
						{
							var_color1 = ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) - 1).ToString(cul);
							if ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) >= 0)
							{
								var_mixdate = Other.DateTimeParse(_cycles[(int)(var_color1 == "" ? 0: double.Parse(var_color1, cul))].ToString(), dateFormat).ToString(cul);
							}
						}
						// A base in the previous month moves on by var_avec days when that still
						// lands in the previous month. For example, a start on 2 January with
						// var_avec 28 moves to 30 January.
						if ((new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
						{
							// This check against var_curtd compares the month number only.
							if ((new DateTime((long)(var_curtd == "" ? 0: double.Parse(var_curtd, cul)))).Month.ToString(cul) == (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(var_avec == "" ? 0: double.Parse(var_avec, cul)).Ticks)).Month.ToString(cul))
							{
								var_mixdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(var_avec == "" ? 0: double.Parse(var_avec, cul)).Ticks.ToString(cul);
							}
						}
						else
						{
							// Otherwise the base is projected forward by var_avec days, at most
							// 600 times, until it lands in the shown month or the month after, and
							// is then stepped back once.
							var_d__1 = "1";
							for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= 600; var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
							{
								var_mixdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(var_avec == "" ? 0: double.Parse(var_avec, cul)).Ticks.ToString(cul);
								if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
								{
									break;
								}
								// This second exit means a projection that skips over the shown
								// month still stops in the month after it.
								if ((new DateTime((long)(double)(new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).AddYears(0).AddMonths(1).AddDays(0).Ticks)).Month.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(double)(new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).AddYears(0).AddMonths(1).AddDays(0).Ticks)).Year.ToString(cul) == (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Year.ToString(cul))
								{
									break;
								}
							}
							// Stepping back one var_avec leaves the base just before the start in
							// the shown month or in the month after.
							var_mixdate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(0 - (var_avec == "" ? 0: double.Parse(var_avec, cul))).Ticks.ToString(cul);
						}
						// The next start is the recorded entry after var_color1 when one exists,
						// or else one var_avec step after var_mixdate. var_mixdate1 is chosen the
						// same way one place further on.
						if ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) + 1 <= (_cycles.Count - 1))
						{
							var_tedate = Other.DateTimeParse(_cycles[(int)((var_color1 == "" ? 0: double.Parse(var_color1, cul)) + 1)].ToString(), dateFormat).ToString(cul);
						}
						else
						{
							var_tedate = (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays(var_avec == "" ? 0: double.Parse(var_avec, cul)).Ticks.ToString(cul);
						}
						if ((var_color1 == "" ? 0: double.Parse(var_color1, cul)) + 2 <= (_cycles.Count - 1))
						{
							var_mixdate1 = Other.DateTimeParse(_cycles[(int)((var_color1 == "" ? 0: double.Parse(var_color1, cul)) + 2)].ToString(), dateFormat).ToString(cul);
						}
						else
						{
							var_mixdate1 = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays(var_avec == "" ? 0: double.Parse(var_avec, cul)).Ticks.ToString(cul);
						}
						// Both marks derive from the starts chosen above, so a projected
						// var_tedate or var_mixdate1 moves them too.
						var_pdate = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
						var_firstd = (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).AddYears(0).AddMonths(0).AddDays(-14).Ticks.ToString(cul);
					}
					// Same end rule as in the partial branch, again comparing month numbers only.
					if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Month.ToString(cul))
					{
						var_newdate = (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day.ToString(cul);
					}
					else
					{
						var_newdate = ((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month - 1)].ToString(cul);
					}
					var_d__1 = "1";
					// In this stretch the bands come from var_mixdate, the start before the next
					// one.
					for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= (var_newdate == "" ? 0: double.Parse(var_newdate, cul)); var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
					{
						// Bands are built as real dates from var_mixdate, so they can begin in an
						// earlier month. With var_mixdate on 20 January and var_mind, var_maxd at
						// 28, the green band runs from 30 January to 6 February, and February
						// shows it on days 1 to 6. Otherwise only the day numbers of its ends are
						// compared, whatever their month.
						if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) != (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18).Ticks)).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11).Ticks)).Month.ToString(cul))
						{
							if (var_d_1 >= 1 && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11).Ticks)).Day)
							{
								var_color = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
							}
						}
						else if (var_d_1 >= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18).Ticks)).Day && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11).Ticks)).Day)
						{
							var_color = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
						}
						// The two -256 bands, two days each, follow the same month-crossing rule.
						if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) != (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20).Ticks)).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19).Ticks)).Month.ToString(cul))
						{
							if (var_d_1 >= 1 && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19).Ticks)).Day)
							{
								var_color = "-256";
							}
						}
						else if (var_d_1 >= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20).Ticks)).Day && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19).Ticks)).Day)
						{
							var_color = "-256";
						}
						if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) != (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10).Ticks)).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9).Ticks)).Month.ToString(cul))
						{
							if (var_d_1 >= 1 && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9).Ticks)).Day)
							{
								var_color = "-256";
							}
						}
						else if (var_d_1 >= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10).Ticks)).Day && var_d_1 <= (new DateTime((long)(double)(new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).AddYears(0).AddMonths(0).AddDays((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9).Ticks)).Day)
						{
							var_color = "-256";
						}
						// The next start's day turns magenta only in its own month. A var_pdate
						// match then overrides it, compared by day number alone.
						if (CompareEqual(var_d__1, (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day.ToString(cul)) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Month.ToString(cul))
						{
							var_color = Color.FromArgb(255, 0, 255).ToArgb().ToString(cul);
						}
						if (CompareEqual(var_d__1, (new DateTime((long)(var_pdate == "" ? 0: double.Parse(var_pdate, cul)))).Day.ToString(cul)))
						{
							var_color = "-16711681";
						}
						if (!CompareEqual(var_color, "0")) _fillday(var_d__1, var_color);
						var_color = "0";
					}
					// The second stretch runs from the day after the next start up to the start
					// after it, or to the month end when that start lies in another month.
					if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Month.ToString(cul))
					{
						var_newdate = (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day.ToString(cul);
					}
					else
					{
						var_newdate = ((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month - 1)].ToString(cul);
					}
					// var_poscolumn is the first day of the second stretch. 32 is past every month
					// length, so the loop is skipped when neither var_mixdate nor var_tedate falls
					// in the shown month.
					var_poscolumn = ((new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + 1).ToString(cul);
					if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Month.ToString(cul))
					{
						var_poscolumn = ((new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + 1).ToString(cul);
					}
					else if ((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) != (new DateTime((long)(var_mixdate == "" ? 0: double.Parse(var_mixdate, cul)))).Month.ToString(cul) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) != (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Month.ToString(cul))
					{
						var_poscolumn = "32";
					}
					var_d__1 = var_poscolumn;
					for (var var_d_1 = double.Parse(var_d__1, cul); var_d_1 <= (var_newdate == "" ? 0: double.Parse(var_newdate, cul)); var_d_1 += 1, var_d__1 = var_d_1.ToString(cul))
					{
						// Here the bands are measured from the next start's day with plain day
						// arithmetic, as in the partial branch.
						if (var_d_1 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18) && var_d_1 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11))
						{
							var_color = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
						}
						if (var_d_1 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20) && var_d_1 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19))
						{
							var_color = "-256";
						}
						if (var_d_1 >= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10) && var_d_1 <= (new DateTime((long)(var_tedate == "" ? 0: double.Parse(var_tedate, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9))
						{
							var_color = "-256";
						}
						// On the day of the start after the next one, the rest of the month is
						// painted from that start, with var_firstd marked -16711681, and then this
						// day turns magenta.
						if (CompareEqual(var_d__1, (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day.ToString(cul)) && (new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month.ToString(cul) == (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Month.ToString(cul))
						{
							var_color3 = ((var_newdate == "" ? 0: double.Parse(var_newdate, cul)) + 1).ToString(cul);
							// As in the partial branch, this inner loop starts after
							// var_mixdate1's day and runs to the month length from var_nummonths.
							for (var var_d_2 = double.Parse(var_color3, cul); var_d_2 <= ((int[])var_nummonths)[(int)((new DateTime((long)(var_curt == "" ? 0: double.Parse(var_curt, cul)))).Month - 1)]; var_d_2 += 1, var_color3 = var_d_2.ToString(cul))
							{
								if (var_d_2 >= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 18) && var_d_2 <= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 11))
								{
									var_color2 = Color.FromArgb(0, 255, 0).ToArgb().ToString(cul);
								}
								if (var_d_2 >= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 20) && var_d_2 <= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_mind == "" ? 0: double.Parse(var_mind, cul)) - 19))
								{
									var_color2 = "-256";
								}
								if (var_d_2 >= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 10) && var_d_2 <= (new DateTime((long)(var_mixdate1 == "" ? 0: double.Parse(var_mixdate1, cul)))).Day + ((var_maxd == "" ? 0: double.Parse(var_maxd, cul)) - 9))
								{
									var_color2 = "-256";
								}
								if (CompareEqual(var_color3, (new DateTime((long)(var_firstd == "" ? 0: double.Parse(var_firstd, cul)))).Day.ToString(cul)))
								{
									var_color2 = "-16711681";
								}
								if (!CompareEqual(var_color2, "0")) _fillday(var_color3, var_color2);
								var_color2 = "0";
							}
							var_color = Color.FromArgb(255, 0, 255).ToArgb().ToString(cul);
						}
						// var_firstd's mark is checked last and overrides other colours on its day
						// number.
						if (CompareEqual(var_d__1, (new DateTime((long)(var_firstd == "" ? 0: double.Parse(var_firstd, cul)))).Day.ToString(cul)))
						{
							var_color = "-16711681";
						}
						if (!CompareEqual(var_color, "0")) _fillday(var_d__1, var_color);
						var_color = "0";
					}
				}
				// The result is always empty; the work is done through the _fillday calls.
				return "";
			}
			catch (Exception e)
			{
				// Any exception from the steps above, such as a parse of malformed text, goes to
				// ShowError with the method name, and an empty string is returned just as on
				// success.
				ShowError(e, "_fillmonth");
				return "";
			}
		}
	}
}
