/*
 * Checks a driver's recorded activities against a fixed set of minute thresholds and reports each
 * breach through this.덷(analysis, result, finding). Evaluation days are cut from change points by
 * searching for a daily rest, on one of two paths chosen by day.돖(), and then checked for rest,
 * driving and break limits. Weekly checking goes through a fixed pipeline in 돛(analysis, result):
 * BuildRestPeriods, AssignRestsToWeeks, CheckAllConsecutiveReducedRests, AssignUnassignedWeeks and
 * CheckRestIntervals. Each step reads the week-to-rest links and the cz state that earlier steps
 * left in result.돏(). The nested cz class holds a rest span together with its per-week cy shares,
 * deficits and flags. Three BreakEvaluatorBase subclasses differ only in how break pieces are
 * credited and in the driving limit they apply.
 */
using d;
using 돚 = Norm561.IrregularNorm2017;

namespace 돖
{
	internal class Norm561_2017 : 돛.Norm
	{
		private const double MinutesPerHour = 60.0;

		[System.Runtime.CompilerServices.SpecialName]
		public override string 돇()
		{
			return d.hb.뎚뎗();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override System.DateTime 돖()
		{
			return new System.DateTime(2018, 1, 1);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string 덷()
		{
			return d.hb.돒뎳();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override string 뎜()
		{
			return (string)lornerex.NorvaBex.API.Localization.locMessages.n_561_2017_norma;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override 돛.NormGroup 뎡()
		{
			return new DriverWorkGroup();
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override System.Collections.Generic.List<돛.DayUnitInfo> 덳()
		{
			// Returns a fresh list holding one 돚 unit, the alias of Norm561.IrregularNorm2017, on
			// every call.
			return new System.Collections.Generic.List<돛.DayUnitInfo>
			{
				new 돚()
			};
		}

		protected override 돛.Norm.em 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.AssignmentPeriod entry)
		{
			// Entries whose 돖().돛() equals the d.hb.돒뎦() key are mapped to em.돎 here, and the base
			// rule never sees them.
			if (entry.돖().돛() == d.hb.돒뎦())
			{
				return global::돛.Norm.em.돎;
			}
			return base.덷(analysis, result, entry);
		}

		protected override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, System.DateTime from, System.DateTime to)
		{
			global::돎.ClosingWorkMarks.돎(analysis, result, from, to);
		}

		protected override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData result, System.DateTime from, System.DateTime to)
		{
			// Runs result.돎().덷 over [from, to] once for each of the two key pairs, in the order
			// written.
			result.돎().덷(d.hb.돫(), d.hb.돗(), from, to);
			result.돎().덷(d.hb.뎚돃(), d.hb.뎚뎟(), from, to);
		}

		/// <summary>
		/// Tries progressively weaker rest patterns from start and accepts the first that passes.
		/// The tiers are 660, then 540, then 420, then an unconditional fallback; read as minutes
		/// these are 11, 9 and 7 hours. Whatever is accepted is stored on the day, and next becomes
		/// the 돇() of the list's 뎡(), which marks where the following search begins. The caller
		/// handles next being null.
		/// </summary>
		private void FindDailyRest(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day, ActivityEntry start, ref ActivityEntry next)
		{
			돎.EntryRunList rest = new 돎.EntryRunList(start, 24, 180.0);
			// A list that already reaches 660 is accepted after 덷(1), and no shortening step is
			// applied to it.
			if (rest.돀() >= 660.0)
			{
				rest.덷(1);
				day.덷(rest);
				next = rest.뎡().돇();
				return;
			}
			// Reuses the same list: it is cut with 덷(540.0) and 덷(2), then tested again against
			// 540.
			rest.덷(540.0);
			rest.덷(2);
			if (rest.돀() >= 540.0)
			{
				day.덷(rest);
				next = rest.뎡().돇();
				return;
			}
			// Rebuilt from the same arguments as the first attempt, so the 420 test does not start
			// from the list already changed by the 540 step.
			rest = new 돎.EntryRunList(start, 24, 180.0);
			rest.덷(420.0);
			rest.덷(2);
			if (!rest.돎())
			{
				day.덷(rest);
				next = rest.뎡().돇();
				return;
			}
			// Last resort: a list built by 덷(start, 180, 420) is assigned with no test, so a day
			// that reaches this point still gets a rest list.
			rest = new 돎.EntryRunList();
			rest.덷(start, 180.0, 420.0);
			rest.덷(2);
			day.덷(rest);
			next = rest.뎡().돇();
		}

		/// <summary>
		/// Path taken for days whose 돖() is true. It searches a window of 30 instead of 24 and uses
		/// the thresholds 540 and then 420. The first tier calls 덷(1) and the second calls 돎(1). If
		/// both report 돎() true, a list built from (start, 420) is taken without a check.
		/// </summary>
		private void FindMultiManningDailyRest(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day, ActivityEntry start, ref ActivityEntry next)
		{
			돎.EntryRunList rest = new 돎.EntryRunList(start, 30, 540.0);
			if (!rest.돎())
			{
				rest.덷(1);
				day.덷(rest);
				next = rest.뎡().돇();
				return;
			}
			rest = new 돎.EntryRunList(start, 30, 420.0);
			if (!rest.돎())
			{
				rest.돎(1);
				day.덷(rest);
				next = rest.뎡().돇();
				return;
			}
			rest = new 돎.EntryRunList(start, 420.0);
			day.덷(rest);
			next = rest.뎡().돇();
		}

		/// <summary>
		/// Builds one evaluation day from the change point that base.돎 finds at or after time. A
		/// null start means there is no further day, and the method returns null. The day's end
		/// comes from the change point that follows the chosen rest. When the rest search leaves
		/// next null, the day is closed with the value taken from the whole ChangePointList.
		/// </summary>
		public 돛.EvaluationDay 돎(돎.DriverEvaluation analysis, 돛.EvaluationData result, System.DateTime time)
		{
			ActivityEntry start = base.돎(analysis, result, time);
			if (start == null)
			{
				return null;
			}
			돛.EvaluationDay day = new 돛.EvaluationDay(result, ((돎.ChangePoint)start).덷());
			// day.돖() is read straight after this value is stored, and its result decides which
			// rest search runs.
			day.cjb(this.덷(analysis, result, start, 60.0, 360.0));
			ActivityEntry next = null;
			if (!day.돖())
			{
				FindDailyRest(analysis, result, day, start, ref next);
			}
			else
			{
				FindMultiManningDailyRest(analysis, result, day, start, ref next);
			}
			if (next != null)
			{
				day.cjb(((돎.ChangePoint)next).덷());
			}
			else
			{
				day.cjb(((돎.ChangePointList)result.돎()).돎());
			}
			return day;
		}

		public override 돛.EvaluationDay 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, System.DateTime time)
		{
			return this.돎(analysis, result, time);
		}

		/// <summary>
		/// Fills the per-day totals after the base pass. The last two calls split 뎚 against 뎙: cjb
		/// receives the smaller of the two, and 돛 receives any positive excess. For example, 뎚=600
		/// and 뎙=540 give 돛(60) and cjb(540). With 뎚=500 and 뎙=540, difference is -40, so the calls
		/// are 돛(0) and cjb(500).
		/// </summary>
		public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day)
		{
			base.덷(analysis, result, day);
			day.돇(day.덹());
			day.돖(day.cjb(new string[] { d.hb.뎚뎴() }));
			day.뎜(day.돛(new string[] { d.hb.뎚뎴() }));
			day.뎡(day.돇(new string[] { d.hb.뎚뎴() }));
			day.돛(this.돎(analysis, d.hb.돒돩(), day.덷(), day.cjb()));
			day.뎙(day.덷(new string[] { d.hb.돫() }));
			day.뎛(day.덷(new string[] { d.hb.돫() }));
			double difference = day.뎚() - day.뎙();
			if (difference > 0.0)
			{
				day.돛(difference);
				day.cjb(day.뎙());
				return;
			}
			day.돛(0.0);
			day.cjb(day.뎙() + difference);
		}

		/// <summary>
		/// Scans every rest and keeps the last one in list order whose chn lies in (from, to] and
		/// whose span 돛() is at least minMinutes. It returns null when none qualifies. Later
		/// matches overwrite earlier ones, so the latest qualifying rest wins.
		/// </summary>
		private cz FindLastLongRest(EvaluationRestList rests, System.DateTime from, System.DateTime to, int minMinutes = 1440)
		{
			cz found = null;
			foreach (cz rest in rests.덷())
			{
				if (rest.chn > from && rest.chn <= to && ((돎.Span)rest).돛() >= minMinutes)
				{
					found = rest;
				}
			}
			return found;
		}

		/// <summary>
		/// Fills result.돏() with candidate rests and then chains them. A seed span covering the two
		/// days before the first evaluation day is added first. CheckRestIntervals pairs each rest
		/// with the one before it, so the seed gives the first real rest something to be measured
		/// from.
		/// </summary>
		private void BuildRestPeriods(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			EvaluationRestList rests = result.돏();
			((돎.SpanSet)rests).덷((돎.Span)new cz(result.덳()[0].덷().AddDays(-2.0), result.덳()[0].덷()));
			foreach (돛.EvaluationDay day in result.덳())
			{
				// A day with 덿() true contributes a fixed seven-day span starting at 돤().
				// Otherwise the day's 돬() span is added only when it is longer than 1440.
				if (day.덿())
				{
					((돎.SpanSet)rests).덷((돎.Span)new cz(day.돤(), day.돤().AddDays(7.0)));
				}
				else if (day.돬().돛() > 1440.0)
				{
					((돎.SpanSet)rests).덷((돎.Span)new cz(day.돬()));
				}
			}
			int index = 0;
			// Stops one short of the end because the last rest has no later rest to chain to.
			while (index < rests.덷().Count - 1)
			{
				cz current = (cz)rests.덷()[index];
				// Looks within six days after the current rest's cho. A rest of at least 2700 is
				// preferred, and 1440 is the fallback. Example: the current rest ends Monday
				// 06:00, a 1800-minute rest starts Wednesday and a 2880-minute rest starts
				// Saturday. The first search picks Saturday, and index jumps to it, so Wednesday
				// is never used as a starting point.
				cz regular = FindLastLongRest(rests, current.cho, current.cho.AddDays(6.0), 2700);
				if (regular != null)
				{
					rests.돎(current.cho, regular.chn);
					index = rests.덷().IndexOf(regular);
				}
				else
				{
					cz reduced = FindLastLongRest(rests, current.cho, current.cho.AddDays(6.0), 1440);
					if (reduced != null)
					{
						rests.돎(current.cho, reduced.chn);
						index = rests.덷().IndexOf(reduced);
					}
					else
					{
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Returns the last rest for which rest.덷(from, to) is true and that still has 2700 left to
		/// give. Without shares, the test is the unassigned remainder 돖(). With shares,
		/// carriedDeficit (cz.돛()) is also subtracted. Example: a 6000-minute rest with one 2700
		/// share and a deficit of 500 leaves 2800 and qualifies.
		/// </summary>
		private cz FindRegularRest(EvaluationRestList rests, System.DateTime from, System.DateTime to)
		{
			cz found = null;
			foreach (cz rest in rests.덷())
			{
				if (rest.덷(from, to))
				{
					if (rest.돇().Count == 0)
					{
						if (rest.돖() >= 2700.0)
						{
							found = rest;
						}
					}
					else if (rest.돖() - rest.돛() >= 2700.0)
					{
						found = rest;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Same scan as FindRegularRest, but it accepts a remainder of 1440 and ignores
		/// carriedDeficit. The last match wins.
		/// </summary>
		private cz FindReducedRest(EvaluationRestList rests, System.DateTime from, System.DateTime to)
		{
			cz found = null;
			foreach (cz rest in rests.덷())
			{
				if (rest.덷(from, to) && rest.돖() >= 1440.0)
				{
					found = rest;
				}
			}
			return found;
		}

		/// <summary>
		/// Walks the weeks in order and gives each one a 2700 share, preferring a regular rest and
		/// falling back to a reduced one. The shortfall of each reduced rest (its 뎡()) accumulates
		/// in deficit until the next regular rest stores it as carriedDeficit and deficit resets.
		/// Example: a reduced rest of 1800 gets covered 1800, so its 뎡() is 900. The next regular
		/// rest stores 900.
		/// </summary>
		private void AssignRestsToWeeks(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			EvaluationRestList rests = result.돏();
			int deficit = 0;
			foreach (돛.EvaluationWeek week in result.뎛())
			{
				cz rest = FindRegularRest(rests, week.덷(), week.돎());
				if (rest != null)
				{
					rest.덷(week, 2700.0);
					rest.덷(deficit);
					deficit = 0;
				}
				else
				{
					rest = FindReducedRest(rests, week.덷(), week.돎());
					if (rest != null)
					{
						rest.덷(week, 2700.0);
						// The int cast drops any fractional minutes of the shortfall. A week that
						// finds neither kind of rest leaves deficit unchanged.
						deficit += (int)rest.뎡();
					}
				}
			}
		}

		/// <summary>
		/// Returns the covered minutes of the share that this week holds in its rest, matched by
		/// reference. It returns 0 when the week has no rest or that rest holds no share for the
		/// week. A null week throws, unlike GetRestMinutesOrDefault.
		/// </summary>
		private double GetRestMinutes(돛.EvaluationWeek week)
		{
			if (week == null)
			{
				throw new System.Exception(d.hb.돒돚());
			}
			if (week.뎜() == null)
			{
				return 0.0;
			}
			foreach (cy item in (week.뎜() as cz).돇())
			{
				if (object.ReferenceEquals(item.돛(), week))
				{
					return item.돎();
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Reads cz.돀(), the hasThirdEntryKind flag set by cz.덷(DriverEvaluation) for ActionKind.돖
		/// entries. It gives false for a null week or a rest that is not a cz.
		/// </summary>
		private bool HasThirdEntryKind(돛.EvaluationWeek week)
		{
			if (week == null)
			{
				return false;
			}
			cz rest = week.뎜() as cz;
			if (rest == null)
			{
				return false;
			}
			return rest.돀();
		}

		/// <summary>
		/// Returns the cnc of the PlaceEntry that the week's rest gives through 덷(analysis,
		/// result). It returns null if the week, the rest or the entry is missing.
		/// </summary>
		private string GetRestPlace(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationWeek week)
		{
			if (week == null)
			{
				return null;
			}
			if (week.뎜() == null)
			{
				return null;
			}
			돛.PlaceEntry entry = week.뎜().덷(analysis, result);
			if (entry == null)
			{
				return null;
			}
			return entry.cnc;
		}

		/// <summary>
		/// Adds two kind-1 compensation periods, one for each reduced rest's shortfall 뎡(). Their
		/// spans are placed back to back from the start of targetRest. The combined length is then
		/// passed to the target's Span.덷. Example: shortfalls of 600 and 300 with a target starting
		/// at 08:00 give spans 08:00–18:00 and 18:00–23:00, and 900 is passed.
		/// </summary>
		private void AddCompensationPeriods(돎.DriverEvaluation analysis, 돛.EvaluationData result, cz firstRest, cz secondRest, cz targetRest)
		{
			돛.CompensationPeriod firstCompensation = new 돛.CompensationPeriod(firstRest.cho, 1, firstRest.뎡(), analysis.bzx.덷(this.뎡().덷(), firstRest.cho));
			firstCompensation.cli.Add(new 돎.Span(targetRest.chn, targetRest.chn.AddMinutes(firstRest.뎡())));
			result.돀().clj.Add(firstCompensation);
			돛.CompensationPeriod secondCompensation = new 돛.CompensationPeriod(secondRest.cho, 1, secondRest.뎡(), analysis.bzx.덷(this.뎡().덷(), secondRest.cho));
			secondCompensation.cli.Add(new 돎.Span(targetRest.chn.AddMinutes(firstRest.뎡()), targetRest.chn.AddMinutes(firstRest.뎡() + secondRest.뎡())));
			result.돀().clj.Add(secondCompensation);
			((돎.Span)targetRest).덷(firstRest.뎡() + secondRest.뎡());
		}

		/// <summary>
		/// Tests whether week starts a pair of weeks whose shares are both reduced, meaning covered
		/// in [1440, 2700), followed by a third week whose share is at least 2700. It returns at
		/// the first condition that fails. Place mismatches and compensation that does not fit each
		/// yield a finding. On success the first two weeks are flagged and compensation periods are
		/// created inside the third week's rest.
		/// </summary>
		private void CheckConsecutiveReducedRests(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationWeek week)
		{
			돛.EvaluationWeek previous = result.뎛().덷(week);
			// A week preceded by a week with less than 2700 covered is not used as the start of a
			// pair.
			if (previous != null && GetRestMinutes(previous) < 2700.0)
			{
				return;
			}
			돛.EvaluationWeek first = week;
			if (HasThirdEntryKind(first))
			{
				return;
			}
			double firstMinutes = GetRestMinutes(first);
			if (firstMinutes >= 2700.0 || firstMinutes < 1440.0)
			{
				return;
			}
			cz firstRest = first.뎜() as cz;
			if (firstRest == null)
			{
				return;
			}
			돛.EvaluationWeek second = result.뎛().돎(first);
			if (second == null)
			{
				return;
			}
			if (HasThirdEntryKind(second))
			{
				return;
			}
			double secondMinutes = GetRestMinutes(second);
			if (secondMinutes >= 2700.0 || secondMinutes < 1440.0)
			{
				return;
			}
			cz secondRest = second.뎜() as cz;
			if (secondRest == null)
			{
				return;
			}
			bool placeCheckDone = false;
			System.DateTime periodStart = first.덷();
			// The window spans 21 days from the first week's start, three weeks. Any ActionKind.뎜
			// shift entirely inside it makes the code skip both place comparisons.
			System.DateTime periodEnd = periodStart.AddDays(21.0);
			foreach (돛.DriverShift entry in analysis.cac)
			{
				if (entry.뎚() >= periodStart && entry.뎓() <= periodEnd && entry.뎛() == global::돛.ActionKind.뎜)
				{
					placeCheckDone = true;
				}
			}
			string firstPlace = GetRestPlace(analysis, result, first);
			string secondPlace = GetRestPlace(analysis, result, second);
			if (!placeCheckDone)
			{
				// With no such shift, a missing place on either reduced rest is reported once. The
				// check is then treated as done, so the third-week place test does not fire as
				// well.
				if (firstPlace == null || secondPlace == null)
				{
					this.덷(analysis, result, new Norm561Findings.InternationalWrongShiftMarking(first.덷(), second.돎()));
					placeCheckDone = true;
				}
			}
			돛.EvaluationWeek third = result.뎛().돎(second);
			// With no third week, the pair is flagged with 덷(true) and 돎(false). The compensation
			// checks are not run.
			if (third == null)
			{
				first.덷(true);
				first.돎(false);
				second.덷(true);
				second.돎(false);
				return;
			}
			if (HasThirdEntryKind(third))
			{
				return;
			}
			if (GetRestMinutes(third) < 2700.0)
			{
				return;
			}
			string thirdPlace = GetRestPlace(analysis, result, third);
			if (!placeCheckDone)
			{
				// The third rest must have a known place that differs from both reduced-rest
				// places. The plain string equality is case-sensitive.
				if (thirdPlace == null || thirdPlace == firstPlace || thirdPlace == secondPlace)
				{
					this.덷(analysis, result, new Norm561Findings.InternationalShiftMarkingInPeriod(first.덷(), third.돎()));
					return;
				}
			}
			// Example: shortfalls of 1200 and 700 require 1900. A third rest of 4800 holding one
			// 2700 share has an excess 뎜() of 2100, which passes. Its chn plus 1900 minutes must
			// also not pass the third week's end 돎().
			double requiredMinutes = firstRest.뎡() + secondRest.뎡();
			cz thirdRest = third.뎜() as cz;
			if (thirdRest.뎜() < requiredMinutes)
			{
				this.덷(analysis, result, new Norm561Findings.InternationalUnplacedCompensation(first.덷(), third.돎()));
				return;
			}
			if (thirdRest.chn.AddMinutes(requiredMinutes) > third.돎())
			{
				this.덷(analysis, result, new Norm561Findings.InternationalUnplacedCompensationOutsideRest(first.덷(), third.돎()));
				return;
			}
			first.덷(true);
			first.돎(true);
			second.덷(true);
			second.돎(true);
			AddCompensationPeriods(analysis, result, firstRest, secondRest, thirdRest);
		}

		/// <summary>
		/// Each week is tried as the first of a pair, so triples may overlap. The early return in
		/// CheckConsecutiveReducedRests stops a week that follows a reduced week from starting a
		/// new pair.
		/// </summary>
		private void CheckAllConsecutiveReducedRests(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			foreach (돛.EvaluationWeek week in result.뎛())
			{
				CheckConsecutiveReducedRests(analysis, result, week);
			}
		}

		/// <summary>
		/// Measures in minutes from the end of previous to the start of next. Only gaps above 8640
		/// (six times 1440) can produce anything here. Such a gap is permitted only if this.돎
		/// approves the span and previous lasts at least 2700; otherwise one six-day finding is
		/// raised. A permitted gap sets longRestRequired on next, so its 뎜() and 뎡() are measured
		/// against 5400. It then checks for gaps over 17280 and for a next span under 4140, and
		/// records previous.cho to next.cho in result.뎙().
		/// </summary>
		private void CheckRestInterval(돎.DriverEvaluation analysis, 돛.EvaluationData result, cz previous, cz next)
		{
			double gapMinutes = (next.chn - previous.cho).TotalMinutes;
			bool allowed = this.돎(analysis, d.hb.돒돩(), previous.cho, next.chn);
			if (allowed && ((돎.Span)previous).돛() < 2700.0)
			{
				allowed = false;
			}
			if (allowed && gapMinutes <= 8640.0)
			{
				allowed = false;
			}
			if (gapMinutes > 8640.0)
			{
				if (!allowed)
				{
					this.덷(analysis, result, new Norm561Findings.ExceededTimeBetweenWeeklyRests6(previous.cho, next.chn, gapMinutes));
					return;
				}
				next.덷(true);
				if (gapMinutes > 17280.0)
				{
					this.덷(analysis, result, new Norm561Findings.ExceededTimeBetweenWeeklyRests12(previous.cho, next.chn, gapMinutes));
				}
				// Example: a permitted gap of 10000 minutes followed by a 4000-minute rest raises
				// InsufficientWeeklyRest69.
				if (((돎.Span)next).돛() < 4140.0)
				{
					this.덷(analysis, result, new Norm561Findings.InsufficientWeeklyRest69(next.chn, next.cho));
				}
				result.뎙().덷(new 돎.Span(previous.cho, next.cho));
			}
		}

		private void CheckRestIntervals(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			// Starts at 1 so each rest is paired with its predecessor, including the seed span
			// added by BuildRestPeriods.
			for (int index = 1; index < result.돏().덷().Count; index++)
			{
				cz previous = result.돏().덷()[index - 1] as cz;
				cz next = result.돏().덷()[index] as cz;
				CheckRestInterval(analysis, result, previous, next);
			}
		}

		/// <summary>
		/// Collects, in list order, the rests for which 덷(week start, week end) is true.
		/// </summary>
		private System.Collections.Generic.List<cz> GetRestsWithin(돛.EvaluationData result, 돛.EvaluationWeek week)
		{
			System.Collections.Generic.List<cz> found = new System.Collections.Generic.List<cz>();
			foreach (cz rest in result.돏().덷())
			{
				if (rest.덷(week.덷(), week.돎()))
				{
					found.Add(rest);
				}
			}
			return found;
		}

		/// <summary>
		/// Moves the earliest week share of rest back onto the rest before it, given by
		/// rest.돎(result), when that rest is also inside that week. This is recursive: if the
		/// earlier rest has under 1440 left, its own earliest share is pushed back first. The move
		/// happens only if at least 1440 remains afterwards. It stops when there is no earlier
		/// rest, rest has no shares, or the earlier rest lies outside the week.
		/// </summary>
		private void ShiftCompensation(돛.EvaluationData result, cz rest)
		{
			cz previous = (cz)rest.돎(result);
			if (previous == null)
			{
				return;
			}
			if (rest.돇().Count <= 0)
			{
				return;
			}
			// weekShares is kept sorted by each week's 덷(), so index 0 is the share of the
			// earliest week.
			돛.EvaluationWeek week = rest.돇()[0].돛();
			if (!previous.덷(week.덷(), week.돎()))
			{
				return;
			}
			// Clears the earlier rest's carriedDeficit before testing it, so a deficit it carried
			// does not block the move.
			previous.덷(0);
			if (previous.돖() < 1440.0)
			{
				ShiftCompensation(result, previous);
			}
			if (previous.돖() >= 1440.0)
			{
				rest.덷(week);
				previous.덷(week, 2700.0);
			}
		}

		/// <summary>
		/// For each week still without a rest, the last rest lying inside it first sheds its
		/// earliest share through ShiftCompensation. It then takes a 2700 share for this week if at
		/// least 1440 of it is unassigned.
		/// </summary>
		private void AssignUnassignedWeeks(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			foreach (돛.EvaluationWeek week in result.뎛())
			{
				if (week.뎜() == null)
				{
					System.Collections.Generic.List<cz> rests = GetRestsWithin(result, week);
					if (rests.Count > 0)
					{
						cz last = rests[rests.Count - 1];
						ShiftCompensation(result, last);
						if (last.돖() >= 1440.0)
						{
							last.덷(week, 2700.0);
						}
					}
				}
			}
		}

		public override void 돛(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			// With no evaluation days there are no weeks to anchor, and BuildRestPeriods indexes
			// day 0, so nothing runs.
			if (result.덳().Count <= 0)
			{
				return;
			}
			// The order matters: each step reads the shares, deficits or longRestRequired flags
			// left by the step before it.
			BuildRestPeriods(analysis, result);
			AssignRestsToWeeks(analysis, result);
			CheckAllConsecutiveReducedRests(analysis, result);
			AssignUnassignedWeeks(analysis, result);
			CheckRestIntervals(analysis, result);
		}

		/// <summary>
		/// From 2014-01-01 on, the window runs from 22:00 on the previous calendar day to 06:00 on
		/// time's own day, and the time of day is ignored. Example: 2018-03-05 14:30 gives
		/// 2018-03-04 22:00 to 2018-03-05 06:00. Earlier times use the base rule.
		/// </summary>
		protected override bool 덷(System.DateTime time, out System.DateTime start, out System.DateTime end)
		{
			if (time >= new System.DateTime(2014, 1, 1))
			{
				start = time.AddDays(-1.0);
				start = new System.DateTime(start.Year, start.Month, start.Day, 22, 0, 0);
				end = time;
				end = new System.DateTime(end.Year, end.Month, end.Day, 6, 0, 0);
				return true;
			}
			return base.덷(time, out start, out end);
		}

		public override void 돇(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day)
		{
			돎.Span rest = day.델();
			// Any daily rest longer than 660 has everything after its first 11 hours added to
			// result.돀().clk. Example: a rest from 20:00 to 09:00 (780 minutes) adds 07:00–09:00.
			if (rest.돛() > 660.0)
			{
				result.돀().clk.덷(new 돎.Span(rest.chn.AddHours(11.0), rest.cho));
			}
		}

		/// <summary>
		/// Records the excess 뎜() of a weekly rest in result.돀().clk. With shares, the span starts
		/// at chn plus the earliest share's requiredMinutes. Without shares, it is the final excess
		/// minutes before cho.
		/// </summary>
		public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, EvaluationRest rest)
		{
			cz weeklyRest = rest as cz;
			double excess = weeklyRest.뎜();
			if (excess > 0.0)
			{
				if (weeklyRest.돇().Count > 0)
				{
					System.DateTime from = weeklyRest.chn.AddMinutes(weeklyRest.돇()[0].덷());
					System.DateTime to = from.AddMinutes(excess);
					result.돀().clk.덷(new 돎.Span(from, to));
					return;
				}
				System.DateTime start = weeklyRest.cho.AddMinutes(-excess);
				System.DateTime end = weeklyRest.cho;
				result.돀().clk.덷(new 돎.Span(start, end));
			}
		}

		/// <summary>
		/// Adds a kind-3 compensation period for the rest's shortfall 뎡(), anchored at its end. It
		/// is skipped when base.덷 measures 0 over the rest, or when any week holding a share
		/// reports 돖() true.
		/// </summary>
		public override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData result, EvaluationRest rest)
		{
			if (base.덷(analysis, rest.chn, rest.cho) == 0.0)
			{
				return;
			}
			cz weeklyRest = rest as cz;
			if (weeklyRest.덳())
			{
				return;
			}
			double missing = weeklyRest.뎡();
			if (missing > 0.0)
			{
				result.돀().clj.Add(new 돛.CompensationPeriod(weeklyRest.cho, 3, missing, analysis.bzx.덷(this.뎡().덷(), rest.cho)));
			}
		}

		public override void 돎(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day)
		{
			// A value over 60 from result.뎙() together with a nonzero 돒돩 measure selects the mixed
			// checker. A nonzero measure alone selects the other-work checker, and the standard
			// checker covers the rest.
			bool longPause = result.뎙().돇(day.덷(), day.cjb()) > 60.0;
			bool hasOtherWork = this.덷(analysis, d.hb.돒돩(), day.덷(), day.cjb()) != 0.0;
			if (hasOtherWork && longPause)
			{
				MixedBreakCheck mixedCheck = new MixedBreakCheck();
				mixedCheck.덷(analysis, this, result, result.돛(), day, hasOtherWork);
				return;
			}
			if (hasOtherWork)
			{
				OtherWorkBreakCheck otherWorkCheck = new OtherWorkBreakCheck();
				otherWorkCheck.덷(analysis, this, result, result.돛(), day, hasOtherWork);
				return;
			}
			StandardBreakCheck standardCheck = new StandardBreakCheck();
			standardCheck.덷(analysis, this, result, result.돛(), day, hasOtherWork);
		}

		/// <summary>
		/// Runs only on days whose 독() exceeds 360. It raises one 덳.뎣 finding for each span that
		/// base.돖 returns.
		/// </summary>
		private void CheckSplitIntervals(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay day)
		{
			if (day.독() <= 360.0)
			{
				return;
			}
			foreach (돎.Span period in base.돖(analysis, result, day))
			{
				this.덷(analysis, result, new 덳.뎣(period.chn, period.cho));
			}
		}

		/// <summary>
		/// Checks every day between two weekly rests and groups the rest findings into one
		/// RestPeriodsGroup. The number of allowed extended days comes from the whole days between
		/// the rests: 0 below 6, 1 for 6 to 8 and 2 above 8. TimeSpan.Days truncates, so 8 days 23
		/// hours still allows 1. At the end it removes ungrouped findings and passes the last day's
		/// 돔() remainder on.
		/// </summary>
		public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationDay[] days, 돎.Span previousRest, 돎.Span nextRest)
		{
			System.Collections.Generic.List<돛.Finding> reducedRests = new System.Collections.Generic.List<돛.Finding>();
			Norm561Findings.RestPeriodsGroup group = new Norm561Findings.RestPeriodsGroup();
			group.덷(previousRest.cho);
			group.돎(nextRest.chn);
			group.덷(false);
			group.돎(false);
			int allowedExtensions = 0;
			int dayCount = (nextRest.chn - previousRest.cho).Days;
			if (dayCount >= 6)
			{
				allowedExtensions = 1;
			}
			if (dayCount > 8)
			{
				allowedExtensions = 2;
			}
			foreach (돛.EvaluationDay day in days)
			{
				// A day counts as extended only while allowance is left, its 돒() is at most 420
				// and 뎜() is true.
				bool extended = allowedExtensions > 0 && day.돒() <= 420.0 && day.뎜();
				if (!day.돖())
				{
					double restMinutes = day.뎚();
					double extendedRestMinutes = day.뎓();
					// Every non-돖 day with 뎚 under 660 is reported and added to both reducedRests
					// and the group. The count tested below therefore already includes the current
					// day.
					if (restMinutes < 660.0)
					{
						돛.Finding reducedRest = new 덳.덿(day.덷(), day.덷().AddHours(24.0), restMinutes);
						this.덷(analysis, result, reducedRest);
						reducedRests.Add(reducedRest);
						reducedRest.덷(group);
						group.ckx.Add(reducedRest);
					}
					// Days whose 돀() exceeds 1020 are reported here. Only the extended variant 덳.뎇
					// uses up one of the allowed extensions.
					if (day.돀() > 1020.0)
					{
						if (extended)
						{
							돛.Finding longDay = new 덳.뎇(day.덷(), day.돤(), day.돀());
							this.덷(analysis, result, longDay);
							allowedExtensions--;
						}
						else
						{
							돛.Finding longDay = new 덳.뎫(day.덷(), day.돤(), day.돀());
							this.덷(analysis, result, longDay);
						}
					}
					else if (!day.뎽().돛())
					{
						// Up to three reduced days, the floor is 540, tested on 뎓 for extended
						// days and on 뎚 otherwise. From the fourth reduced day the floor is 660,
						// and the finding carries the whole reducedRests list. Example: the fourth
						// day with 뎚=600 raises 덳.뎹.
						if (reducedRests.Count <= 3)
						{
							if (extended)
							{
								if (extendedRestMinutes < 540.0)
								{
									돛.Finding shortRest = new 덳.돝(day.덷(), day.덷().AddHours(24.0), extendedRestMinutes);
									this.덷(analysis, result, shortRest);
									allowedExtensions--;
									shortRest.덷(group);
									// group.ckx.돇() is called before the new finding is added. The
									// group is flagged with 덷(true), which later keeps its items
									// from being pruned.
									group.ckx.돇();
									group.ckx.Add(shortRest);
									group.덷(true);
								}
							}
							else if (restMinutes < 540.0)
							{
								돛.Finding shortRest = new 덳.뎨(day.덷(), day.덷().AddHours(24.0), restMinutes);
								this.덷(analysis, result, shortRest);
								shortRest.덷(group);
								group.ckx.돇();
								group.ckx.Add(shortRest);
								group.덷(true);
							}
						}
						else if (extended)
						{
							if (extendedRestMinutes < 660.0)
							{
								돛.Finding tooManyReduced = new 덳.뎧(day.덷(), day.덷().AddHours(25.0), extendedRestMinutes, reducedRests);
								this.덷(analysis, result, tooManyReduced);
								tooManyReduced.덷(group);
								group.ckx.돇();
								group.ckx.Add(tooManyReduced);
								group.덷(true);
								group.돎(true);
							}
						}
						else if (restMinutes < 660.0)
						{
							돛.Finding tooManyReduced = new 덳.뎹(day.덷(), day.덷().AddHours(24.0), restMinutes, reducedRests);
							this.덷(analysis, result, tooManyReduced);
							tooManyReduced.덷(group);
							group.ckx.돇();
							group.ckx.Add(tooManyReduced);
							group.덷(true);
							group.돎(true);
						}
					}
					else if (day.덳() < 180.0 || day.뎛() < 540.0)
					{
						돛.Finding splitRest = new 덳.뎵(day.덷(), day.덷().AddHours(24.0), day.덳(), day.뎛());
						this.덷(analysis, result, splitRest);
						splitRest.덷(group);
						group.ckx.Add(splitRest);
						group.덷(true);
					}
				}
				else
				{
					// 돖 days are tested against 1380 for 돀() and 540 for rest, with the rest
					// finding over a 30-hour window. Split intervals are checked whether or not
					// either finding fired.
					double crewRestMinutes = day.돇(new string[] { d.hb.뎚뎴() });
					if (day.돀() > 1380.0)
					{
						돛.Finding longDay = new 덳.돌(day.덷(), day.돤(), day.돀());
						this.덷(analysis, result, longDay);
					}
					else if (crewRestMinutes < 540.0)
					{
						this.덷(analysis, result, new 덳.돣(day.덷(), day.덷().AddHours(30.0), crewRestMinutes));
					}
					CheckSplitIntervals(analysis, result, day);
				}
			}
			int index = 0;
			// Unless group.델() is true, findings whose 덷() is ej.돎 are removed. The index advances
			// only when nothing was removed, because removal shifts the next item into the current
			// slot.
			while (index < group.ckx.Count)
			{
				돛.Finding item = group.ckx[index];
				if (!group.델() && item.덷() == global::돛.Finding.ej.돎)
				{
					group.ckx.Remove(item);
				}
				else
				{
					index++;
				}
			}
			if (days.Length == 0)
			{
				return;
			}
			돛.EvaluationDay lastDay = days[days.Length - 1];
			lastDay.뎴();
			// A positive 돔() on the last day is turned into a span set from its 돤(), trimmed to
			// before the day's 덷(). It goes to result.뎜() when analysis.뎙() reports eh.뎡 for the
			// day, and otherwise to result.뎡(). Spans in result.뎜() are later subtracted from the
			// driving sums in the weekly check.
			if (lastDay.돔() > 0.0)
			{
				if (analysis.뎙().덷(lastDay.덷(), lastDay.cjb(), global::돛.ReportedPeriod.eh.뎡))
				{
					돎.SpanSet remaining = result.돎().덷(lastDay.돤(), d.hb.돫(), lastDay.돔());
					remaining.돎(System.DateTime.MinValue, lastDay.덷());
					result.뎜().덷(remaining);
					return;
				}
				돎.SpanSet carried = result.돎().덷(lastDay.돤(), d.hb.돫(), lastDay.돔());
				carried.돎(System.DateTime.MinValue, lastDay.덷());
				result.뎡().덷(carried);
			}
		}

		/// <summary>
		/// Same lookup as GetRestMinutes, except that a null week gives 5400. In the weekly check
		/// this means a missing previous week is never below 2700, so only the 1440 floor applies
		/// to the current week.
		/// </summary>
		private double GetRestMinutesOrDefault(돛.EvaluationWeek week)
		{
			if (week == null)
			{
				return 5400.0;
			}
			if (week.뎜() == null)
			{
				return 0.0;
			}
			foreach (cy item in (week.뎜() as cz).돇())
			{
				if (object.ReferenceEquals(item.돛(), week))
				{
					return item.돎();
				}
			}
			return 0.0;
		}

		public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.EvaluationWeek week)
		{
			돛.EvaluationWeek previous = result.뎛().덷(week);
			// The rest checks run only when analysis.bzx.덷 over the week exceeds 7200. A week with
			// no covered rest is reported as not found. After a previous week under 2700, the
			// current week needs 2700; otherwise it needs 1440. Example: previous 2000 and current
			// 2000 raise InsufficientWeeklyRest45; previous 2880 and current 1200 raise
			// InsufficientWeeklyRest24.
			if (analysis.bzx.덷(this.뎡().덷(), this.돇(), week.덷(), week.돎()) > 7200.0)
			{
				double currentRest = GetRestMinutesOrDefault(week);
				double previousRest = GetRestMinutesOrDefault(previous);
				if (currentRest == 0.0)
				{
					this.덷(analysis, result, new Norm561Findings.WeeklyRestNotFound(week.덷(), week.돎()));
				}
				else if (previousRest < 2700.0)
				{
					if (currentRest < 2700.0)
					{
						// When week.돇() is true, the finding spans from the previous week's start.
						// previous is non-null here, because a null previous week gives 5400 and
						// skips this branch.
						if (!week.돇())
						{
							this.덷(analysis, result, new Norm561Findings.InsufficientWeeklyRest45(week.덷(), week.돎(), currentRest));
						}
						else
						{
							this.덷(analysis, result, new Norm561Findings.EvaluatedAsInternationalTransport(previous.덷(), week.돎()));
						}
					}
				}
				else if (currentRest < 1440.0)
				{
					this.덷(analysis, result, new Norm561Findings.InsufficientWeeklyRest24(week.덷(), week.돎(), currentRest));
				}
			}
			if (analysis.bzx.돎(this.뎡().덷(), d.hb.뎚뎗(), week.덷(), week.돎()) > 7200.0)
			{
				// Driving under the 돫 and 뎚돃 keys, minus spans held in result.뎜(), is limited to
				// 3360 for the week. The same sum from the previous week's start is limited to
				// 5400.
				double weeklyDriving = result.돎().덷(week.덷(), week.돎(), new string[] { d.hb.돫(), d.hb.뎚돃() }, string.Empty);
				double excludedDriving = result.뎜().돇(week.덷(), week.돎());
				weeklyDriving -= excludedDriving;
				if (weeklyDriving > 3360.0)
				{
					this.덷(analysis, result, new 덳.뎥(week.덷(), week.돎(), weeklyDriving));
				}
				if (previous != null)
				{
					double fortnightDriving = result.돎().덷(previous.덷(), week.돎(), new string[] { d.hb.돫(), d.hb.뎚돃() }, string.Empty);
					fortnightDriving -= result.뎜().돇(previous.덷(), week.돎());
					if (fortnightDriving > 5400.0)
					{
						this.덷(analysis, result, new 덳.뎘(previous.덷(), week.돎(), fortnightDriving));
					}
				}
				돛.EvaluationDay[] days = result.덳().돎(week.덷(), week.돎());
				System.Collections.Generic.List<돛.Finding> extendedDays = new System.Collections.Generic.List<돛.Finding>();
				Norm561Findings.DrivingTimesGroup group = new Norm561Findings.DrivingTimesGroup();
				group.덷(week.덷());
				group.돎(week.돎());
				group.덷(false);
				group.돎(false);
				// Each day over 540 is reported and counted in extendedDays. The count includes
				// the current day, so up to two such days are measured against 600. From the third
				// onward, any day over 540 raises DailyDrivingOver9Hours with the full list.
				// Example: a day of 620 while the count is at most 2 raises both 덳.뎔 and 덳.돤.
				foreach (돛.EvaluationDay day in days)
				{
					double dailyDriving = day.돒();
					double excludedDaily = result.뎜().돇(day.덷(), day.cjb());
					dailyDriving -= excludedDaily;
					if (dailyDriving > 540.0)
					{
						돛.Finding extendedDay = new 덳.뎔(day.덷(), day.돤(), dailyDriving);
						this.덷(analysis, result, extendedDay);
						extendedDay.덷(group);
						group.ckx.Add(extendedDay);
						extendedDays.Add(extendedDay);
					}
					if (extendedDays.Count <= 2)
					{
						if (dailyDriving > 600.0)
						{
							돛.Finding overLimit = new 덳.돤(day.덷(), day.돤(), dailyDriving, day.뎙());
							this.덷(analysis, result, overLimit);
							overLimit.덷(group);
							group.ckx.돇();
							group.ckx.Add(overLimit);
							group.덷(true);
						}
					}
					else if (dailyDriving > 540.0)
					{
						돛.Finding tooManyExtended = new Norm561Findings.DailyDrivingOver9Hours(day.덷(), day.돤(), dailyDriving, day.뎙(), extendedDays);
						this.덷(analysis, result, tooManyExtended);
						tooManyExtended.덷(group);
						group.ckx.돇();
						group.ckx.Add(tooManyExtended);
						group.덷(true);
						group.돎(true);
					}
				}
				int index = 0;
				// The same pruning as in the rest check: ej.돎 findings are dropped unless the
				// group's 델() is true.
				while (index < group.ckx.Count)
				{
					돛.Finding item = group.ckx[index];
					if (!group.델() && item.덷() == global::돛.Finding.ej.돎)
					{
						group.ckx.Remove(item);
					}
					else
					{
						index++;
					}
				}
			}
		}

		public override void 덷(돎.DriverEvaluation analysis, 돛.EvaluationData result, 돛.CompensationPeriod compensation)
		{
			// A finding is raised only when compensation.돇() is false. It carries the period's
			// clc, clf and 돖() values.
			if (!compensation.돇())
			{
				this.덷(analysis, result, new 덳.뎝(compensation.clc, compensation.clf, compensation.돖()));
			}
		}

		public override void 돇(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			base.돇(analysis, result);
			foreach (돎.Span period in analysis.돇().덷())
			{
				// Only spans whose 돛() exceeds 5 produce an UndocumentedDriverActivities warning.
				if (period.돛() > 5.0)
				{
					뎙.UndocumentedDriverActivities warning = new 뎙.UndocumentedDriverActivities();
					warning.덷(period.chn);
					warning.돎(period.cho);
					this.덷(analysis, result, warning);
				}
			}
			CheckBorderEntries(analysis, result);
		}

		/// <summary>
		/// Skips the first and last evaluation day. For the others, it looks for a start place
		/// entry within 60 minutes of 덷() and an end entry within 60 minutes of 돤(). Consecutive
		/// days lacking either entry are reported once per run, with the run's first start, last
		/// end and day count. Example: days 3 and 4 lack entries and day 5 has both, so one finding
		/// covers days 3–4 with count 2.
		/// </summary>
		private void CheckBorderEntries(돎.DriverEvaluation analysis, 돛.EvaluationData result)
		{
			if (analysis.뎜().Count == 0)
			{
				return;
			}
			System.DateTime firstStart = System.DateTime.MinValue;
			System.DateTime lastEnd = System.DateTime.MinValue;
			int missingDays = 0;
			for (int index = 1; index < result.덳().Count - 1; index++)
			{
				돛.EvaluationDay day = result.덳()[index];
				System.DateTime start = day.덷();
				System.DateTime end = day.돤();
				if (HasEntryNear(analysis, true, start) && HasEntryNear(analysis, false, end))
				{
					if (missingDays > 0)
					{
						this.덷(analysis, result, new 뎙.뎾(firstStart, lastEnd, missingDays));
					}
					missingDays = 0;
				}
				else
				{
					if (missingDays == 0)
					{
						firstStart = start;
					}
					lastEnd = end;
					missingDays++;
				}
			}
			// Reports a run that is still open when the loop reaches the penultimate day.
			if (missingDays > 0)
			{
				this.덷(analysis, result, new 뎙.뎾(firstStart, lastEnd, missingDays));
			}
		}

		/// <summary>
		/// Matches entries whose 덷() equals isStart and whose cna is within 60 minutes of time
		/// either way, bounds included. It returns at the first match.
		/// </summary>
		private static bool HasEntryNear(돎.DriverEvaluation analysis, bool isStart, System.DateTime time)
		{
			foreach (돛.PlaceEntry entry in analysis.뎜())
			{
				if (entry.덷() == isStart)
				{
					if (System.Math.Abs((entry.cna - time).TotalMinutes) <= 60.0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Each of these static fields is created once, when the class's static fields are
		/// initialized, from three d.hb values.
		/// </summary>
		public static lornerex.App.bbVersionText ccc = new lornerex.App.bbVersionText(d.hb.돒돦(), d.hb.돒뎼(), d.hb.돒동());

		public static lornerex.App.bbVersionText ccd = new lornerex.App.bbVersionText(d.hb.돒뎤(), d.hb.돒뎩(), d.hb.돒돓());

		public static lornerex.App.bbVersionText cce = new lornerex.App.bbVersionText(d.hb.돒도(), d.hb.돒뎪(), d.hb.돒덺());

		public static lornerex.App.bbVersionText ccf = new lornerex.App.bbVersionText(d.hb.돒뎂(), d.hb.돒돨(), d.hb.돒돂());

		public static lornerex.App.bbVersionText ccg = new lornerex.App.bbVersionText(d.hb.돒덾(), d.hb.돒뎻(), d.hb.돒뎀());

		public static lornerex.App.bbVersionText cch = new lornerex.App.bbVersionText(d.hb.돒덶(), d.hb.돒덭(), d.hb.돒뎍());

		public static lornerex.App.bbVersionText cci = new lornerex.App.bbVersionText(d.hb.돒뎗(), d.hb.돒뎱(), d.hb.돒뎠());

		public static lornerex.App.bbVersionText ccj = new lornerex.App.bbVersionText(d.hb.돒덽(), d.hb.돒뎏(), d.hb.돒돠());

		public static lornerex.App.bbVersionText cck = new lornerex.App.bbVersionText(d.hb.돒뎐(), d.hb.돒돁(), d.hb.돒뎶());

		public static lornerex.App.bbVersionText ccl = new lornerex.App.bbVersionText(d.hb.돒뎈(), d.hb.돒뎞(), d.hb.돒뎯());

		public static lornerex.App.bbVersionText 돏 = new lornerex.App.bbVersionText(d.hb.돒뎊(), d.hb.돒뎸(), d.hb.돒뎕());

		public static lornerex.App.bbVersionText 돀 = new lornerex.App.bbVersionText(d.hb.돒뎌(), d.hb.돒뎒(), d.hb.돒덲());

		public static lornerex.App.bbVersionText 뎚 = new lornerex.App.bbVersionText(d.hb.돒뎁(), d.hb.돒뎒(), d.hb.돒돧());

		public static lornerex.App.bbVersionText 뎓 = new lornerex.App.bbVersionText(d.hb.돒뎉(), d.hb.돒돜(), d.hb.돒돘());

		public static lornerex.App.bbVersionText 덵 = new lornerex.App.bbVersionText(d.hb.돒돕(), d.hb.돒돍(), d.hb.돒뎷());

		public static lornerex.App.bbVersionText 돒 = new lornerex.App.bbVersionText(d.hb.돒돊(), d.hb.돒뎢(), d.hb.돒뎬());

		public static lornerex.App.bbVersionText 돔 = new lornerex.App.bbVersionText(d.hb.돒뎖(), d.hb.돒덯(), d.hb.돒덴());

		public static lornerex.App.bbVersionText 돢 = new lornerex.App.bbVersionText(d.hb.돒뎅(), d.hb.돒뎑(), d.hb.돒돃());

		public static lornerex.App.bbVersionText 뎴 = new lornerex.App.bbVersionText(d.hb.돒뎟(), d.hb.돒돡(), d.hb.돒돆());

		public static lornerex.App.bbVersionText 뎽 = new lornerex.App.bbVersionText(d.hb.돒뎰(), d.hb.돀돃(), d.hb.돒뎃());

		public static lornerex.App.bbVersionText 돬 = new lornerex.App.bbVersionText(d.hb.돒돋(), d.hb.돒뎄(), d.hb.돒돗());

		public static lornerex.App.bbVersionText 델 = new lornerex.App.bbVersionText(d.hb.돒덮(), d.hb.돒돐(), d.hb.돒덻());

		public static lornerex.App.bbVersionText 뎳 = new lornerex.App.bbVersionText(d.hb.돒돫(), d.hb.돒돟(), d.hb.돔덷());

		public static lornerex.App.bbVersionText 덹 = new lornerex.App.bbVersionText(d.hb.돔돎(), d.hb.돔돛(), d.hb.돔돇());

		public static lornerex.App.bbVersionText 뎺 = new lornerex.App.bbVersionText(d.hb.돔돖(), d.hb.돔뎜(), d.hb.돔뎡());

		public static lornerex.App.bbVersionText 독 = new lornerex.App.bbVersionText(d.hb.돔뎙(), d.hb.돔덳(), d.hb.돔뎛());

		public static lornerex.App.bbVersionText 돤 = new lornerex.App.bbVersionText(d.hb.돔돏(), d.hb.돔돀(), d.hb.돔뎚());

		public static lornerex.App.bbVersionText 뎔 = new lornerex.App.bbVersionText(d.hb.돔뎓(), d.hb.돔덵(), d.hb.돔돒());

		public static lornerex.App.bbVersionText 뎫 = new lornerex.App.bbVersionText(d.hb.돔돔(), d.hb.돔돢(), d.hb.돔뎴());

		public static lornerex.App.bbVersionText 뎇 = new lornerex.App.bbVersionText(d.hb.돔뎽(), d.hb.돔돬(), d.hb.돔델());

		public static lornerex.App.bbVersionText 돌 = new lornerex.App.bbVersionText(d.hb.돔뎳(), d.hb.돔덹(), d.hb.돔뎺());

		public static lornerex.App.bbVersionText 덿 = new lornerex.App.bbVersionText(d.hb.돔독(), d.hb.돔덹(), d.hb.돔돤());

		public static lornerex.App.bbVersionText 돣 = new lornerex.App.bbVersionText(d.hb.돔뎔(), d.hb.돔뎫(), d.hb.돔뎇());

		public static lornerex.App.bbVersionText 뎵 = new lornerex.App.bbVersionText(d.hb.돔돌(), d.hb.돔뎫(), d.hb.돔덿());

		public static lornerex.App.bbVersionText 뎨 = new lornerex.App.bbVersionText(d.hb.돔돣(), d.hb.돔뎵(), d.hb.돔뎨());

		/// <summary>
		/// One week's claim on a cz rest: the minutes it requires, the minutes actually covered and
		/// the week itself. The CompareTo order lets cz keep its shares sorted by week.
		/// </summary>
		public class cy : System.IComparable<돖.Norm561_2017.cy>
		{
			[System.Runtime.CompilerServices.SpecialName]
			public double 덷()
			{
				return requiredMinutes;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 덷(double value)
			{
				requiredMinutes = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public double 돎()
			{
				return coveredMinutes;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 돎(double value)
			{
				coveredMinutes = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public 돛.EvaluationWeek 돛()
			{
				return week;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 덷(돛.EvaluationWeek value)
			{
				week = value;
			}

			/// <summary>
			/// Orders by the week's 덷() value. cz.덷(week, minutes) sorts with this after each
			/// insertion.
			/// </summary>
			public int CompareTo(돖.Norm561_2017.cy other)
			{
				return (week.덷()).CompareTo((other.week).덷());
			}

			private double requiredMinutes;

			private double coveredMinutes;

			private 돛.EvaluationWeek week;
		}

		/// <summary>
		/// A weekly-rest span that can be split into shares across several weeks. It also carries
		/// longRestRequired (set when a gap needs the 5400 target), a carried deficit, the shifts
		/// it contains and three ActionKind flags.
		/// </summary>
		public class cz : EvaluationRest
		{
			[System.Runtime.CompilerServices.SpecialName]
			public bool 돎()
			{
				return longRestRequired;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 덷(bool value)
			{
				longRestRequired = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public int 돛()
			{
				return carriedDeficit;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 덷(int value)
			{
				carriedDeficit = value;
			}

			/// <summary>
			/// Set by CheckRestInterval. When true, 뎜() and 뎡() measure against 5400 instead of the
			/// shares or 2700.
			/// </summary>
			private bool longRestRequired;

			/// <summary>
			/// Set by AssignRestsToWeeks and cleared by ShiftCompensation. FindRegularRest
			/// subtracts it before testing for 2700.
			/// </summary>
			private int carriedDeficit;

			private System.Collections.Generic.List<돖.Norm561_2017.cy> weekShares = new System.Collections.Generic.List<Norm561_2017.cy>();

			/// <summary>
			/// Appended by 덷(DriverEvaluation); a second call adds the same shifts again.
			/// </summary>
			public System.Collections.Generic.List<돛.DriverShift> cct = new System.Collections.Generic.List<돛.DriverShift>();

			private bool hasFirstEntryKind = false;

			private bool hasSecondEntryKind = false;

			private bool hasThirdEntryKind = false;

			public cz(돎.Span period) : base(period.chn, period.cho)
			{
			}

			public cz(System.DateTime from, System.DateTime to) : base(from, to)
			{
			}

			/// <summary>
			/// The copy keeps only the bounds. Shares, flags, deficit and shifts start empty.
			/// </summary>
			public override 돎.Span 덷()
			{
				return new 돖.Norm561_2017.cz(chn, cho);
			}

			[System.Runtime.CompilerServices.SpecialName]
			public System.Collections.Generic.List<돖.Norm561_2017.cy> 돇()
			{
				return weekShares;
			}

			/// <summary>
			/// Span length minus the required minutes of every share. Example: a 4000-minute rest
			/// with one 2700 share leaves 1300.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public double 돖()
			{
				double remaining = base.돛();
				foreach (돖.Norm561_2017.cy share in weekShares)
				{
					remaining -= share.덷();
				}
				return remaining;
			}

			/// <summary>
			/// Example: with longRestRequired, a 6000-minute rest has an excess of 600. With shares
			/// the result equals 돖(). With neither, it is the length over 2700.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public double 뎜()
			{
				if (돎())
				{
					return base.돛() - 5400.0;
				}
				if (weekShares.Count > 0)
				{
					double remaining = base.돛();
					foreach (돖.Norm561_2017.cy share in weekShares)
					{
						remaining -= share.덷();
					}
					return remaining;
				}
				return base.돛() - 2700.0;
			}

			/// <summary>
			/// Example: a single share requiring 2700 but covering 1800 gives 900. With
			/// longRestRequired and a length of at least 5400, the share sum is used instead.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public double 뎡()
			{
				if (longRestRequired && base.돛() < 5400.0)
				{
					return 5400.0 - base.돛();
				}
				if (weekShares.Count > 0)
				{
					double missing = 0.0;
					foreach (돖.Norm561_2017.cy share in weekShares)
					{
						missing += share.덷() - share.돎();
					}
					return missing;
				}
				return 0.0;
			}

			/// <summary>
			/// The covered minutes are capped by the remainder measured before the new share is
			/// added. Example: for a 5000-minute rest, a first 2700 request covers 2700 and a
			/// second covers 2300. It also links the week back to this rest and re-sorts the
			/// shares.
			/// </summary>
			public void 덷(돛.EvaluationWeek week, double requiredMinutes)
			{
				cne = true;
				double coveredMinutes = requiredMinutes;
				if (coveredMinutes > 돖())
				{
					coveredMinutes = 돖();
				}
				돖.Norm561_2017.cy share = new 돖.Norm561_2017.cy();
				share.덷(week);
				share.돛().덷(this);
				share.덷(requiredMinutes);
				share.돎(coveredMinutes);
				weekShares.Add(share);
				weekShares.Sort();
			}

			/// <summary>
			/// Removes the first share for week, by reference, unlinks the week with null and
			/// recomputes cne. The break is required because changing the list would make the
			/// foreach throw on its next step.
			/// </summary>
			public void 덷(돛.EvaluationWeek week)
			{
				foreach (돖.Norm561_2017.cy share in weekShares)
				{
					if (object.ReferenceEquals(share.돛(), week))
					{
						weekShares.Remove(share);
						week.덷((EvaluationRest)null);
						cne = weekShares.Count > 0;
						break;
					}
				}
			}

			/// <summary>
			/// Returns the covered minutes of week's share, or 0 when this rest holds none for it.
			/// </summary>
			public double 돎(돛.EvaluationWeek week)
			{
				foreach (돖.Norm561_2017.cy share in weekShares)
				{
					if (object.ReferenceEquals(share.돛(), week))
					{
						return share.돎();
					}
				}
				return 0.0;
			}

			/// <summary>
			/// Returns the covered minutes of the share with the smallest week 덷(), and 0 with no
			/// shares. The strict comparison keeps the first on ties.
			/// </summary>
			[System.Runtime.CompilerServices.SpecialName]
			public double 뎙()
			{
				돖.Norm561_2017.cy earliest = null;
				foreach (돖.Norm561_2017.cy share in weekShares)
				{
					if (earliest == null)
					{
						earliest = share;
					}
					else if (share.돛().덷() < earliest.돛().덷())
					{
						earliest = share;
					}
				}
				if (earliest == null)
				{
					return 0.0;
				}
				return earliest.돎();
			}

			[System.Runtime.CompilerServices.SpecialName]
			public bool 덳()
			{
				foreach (돖.Norm561_2017.cy share in weekShares)
				{
					if (share.돛().돖())
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Tests the rest with 덷 against the final two days of the week, ending at week.돎().
			/// </summary>
			public bool 돛(돛.EvaluationWeek week)
			{
				return 덷(week.돎().AddDays(-2.0), week.돎());
			}

			[System.Runtime.CompilerServices.SpecialName]
			public bool 뎛()
			{
				return hasFirstEntryKind;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 돎(bool value)
			{
				hasFirstEntryKind = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public bool 돏()
			{
				return hasSecondEntryKind;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 돛(bool value)
			{
				hasSecondEntryKind = value;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public bool 돀()
			{
				return hasThirdEntryKind;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public void 돇(bool value)
			{
				hasThirdEntryKind = value;
			}

			/// <summary>
			/// Returns the kind of the first collected shift whose 돎() lies strictly inside the
			/// week's bounds. If none does, it returns ActionKind.덷.
			/// </summary>
			public 돛.ActionKind 돇(돛.EvaluationWeek week)
			{
				foreach (돛.DriverShift entry in cct)
				{
					if (entry.돎() > week.덷() && entry.돎() < week.돎())
					{
						return entry.뎛();
					}
				}
				return global::돛.ActionKind.덷;
			}

			/// <summary>
			/// Collects the shifts whose 돎() lies in [chn, cho], bounds included, and sets one flag
			/// for each of the kinds 돎, 돛 and 돖. Flags are only ever set here, never cleared.
			/// </summary>
			public void 덷(돎.DriverEvaluation analysis)
			{
				foreach (돛.DriverShift entry in analysis.cac)
				{
					if (entry.돎() >= chn && entry.돎() <= cho)
					{
						cct.Add(entry);
						if (entry.뎛() == global::돛.ActionKind.돎)
						{
							돎(true);
						}
						if (entry.뎛() == global::돛.ActionKind.돛)
						{
							돛(true);
						}
						if (entry.뎛() == global::돛.ActionKind.돖)
						{
							돇(true);
						}
					}
				}
			}
		}

		private class StandardBreakCheck : global::돎.BreakEvaluatorBase
		{
			protected override bool 덷(string activity, bool includeOtherWork)
			{
				// The third key counts as a break only when includeOtherWork is true.
				return activity == d.hb.뎚뎴() || activity == d.hb.돐() || (activity == d.hb.돋() && includeOtherWork);
			}

			protected override double 덷(돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool limitReached)
			{
				// Handles a driving piece (key 돫). It marks the piece and the state's 뎙() entry
				// and, when state.돛() is set, adds the piece's result.돇() value to state.돇. It
				// reports the limit when the state total plus this piece exceeds 270. Example: a
				// total of 240 plus a 40-minute piece gives 280, so the limit is reached. Other
				// activities return 0.
				if (((global::돎.ChangePoint)activity).돎() == d.hb.돫())
				{
					double duration = ((global::돎.ChangePoint)activity).돖();
					((global::돎.ChangePoint)activity).덷();
					if (state.뎙() != null)
					{
						((global::돎.ChangePoint)state.뎙()).덷();
					}
					if (state.돛())
					{
						state.덷(state.돇() + result.돇().돇(((global::돎.ChangePoint)activity).덷(), ((global::돎.ChangePoint)activity).돛()));
					}
					limitReached = state.돖() + duration > 270.0;
					return ((global::돎.ChangePoint)activity).돖();
				}
				if (state.뎙() != null)
				{
					limitReached = state.돖() > 270.0;
				}
				else
				{
					limitReached = false;
				}
				return 0.0;
			}

			/// <summary>
			/// Credits break pieces in fixed steps: 45 or more completes the break. A piece of 30
			/// to 44 counts as 30 and completes it only when state.뎛().돎() is already at least 15.
			/// A piece of 15 to 29 counts as 15, and anything shorter counts as 0. Example: 40
			/// minutes credits 30. A forced call credits 45 and marks it complete and split.
			/// </summary>
			protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double minutes, bool forced, out bool complete, out bool split)
			{
				if (forced)
				{
					complete = true;
					split = true;
					return 45.0;
				}
				if (minutes >= 45.0)
				{
					complete = true;
					split = false;
					return 45.0;
				}
				if (minutes >= 30.0)
				{
					complete = (state.뎛().돎() >= 15.0);
					split = false;
					return 30.0;
				}
				if (minutes >= 15.0)
				{
					complete = false;
					split = false;
					return 15.0;
				}
				complete = false;
				split = false;
				return 0.0;
			}

			protected override void 덷(global::돎.DriverEvaluation analysis, 돛.Norm rule, 돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state)
			{
				// Reports the missed break from the start of the state's 뎙() entry to the end of
				// its 덳() entry, with the total and the credited minutes.
				rule.덷(analysis, result, new Norm561Findings.BreakNotTaken(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎()));
			}
		}

		private class OtherWorkBreakCheck : global::돎.BreakEvaluatorBase
		{
			protected override bool 덷(string activity, bool includeOtherWork)
			{
				return activity == d.hb.뎚뎴() || activity == d.hb.돐() || (activity == d.hb.돋() && includeOtherWork);
			}

			protected override double 덷(돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool limitReached)
			{
				if (((global::돎.ChangePoint)activity).돎() == d.hb.돫())
				{
					double duration = ((global::돎.ChangePoint)activity).돖();
					((global::돎.ChangePoint)activity).덷();
					if (state.뎙() != null)
					{
						((global::돎.ChangePoint)state.뎙()).덷();
					}
					if (state.돛())
					{
						state.덷(state.돇() + result.돇().돇(((global::돎.ChangePoint)activity).덷(), ((global::돎.ChangePoint)activity).돛()));
					}
					limitReached = state.돖() + duration > 270.0;
					return ((global::돎.ChangePoint)activity).돖();
				}
				if (state.뎙() != null)
				{
					limitReached = state.돖() > 270.0;
				}
				else
				{
					limitReached = false;
				}
				return 0.0;
			}

			protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double minutes, bool forced, out bool complete, out bool split)
			{
				if (forced)
				{
					complete = true;
					split = true;
					return 45.0;
				}
				// Unlike the standard check, any piece of 15 or more is credited at its full
				// length. It completes once state.뎛().돛() plus the piece reaches 45. Example: 20
				// already counted plus a 25-minute piece completes the break.
				if (minutes >= 15.0)
				{
					complete = ((state.뎛().돛() + minutes) >= 45.0);
					split = false;
					return minutes;
				}
				complete = false;
				split = false;
				return 0.0;
			}

			protected override void 덷(global::돎.DriverEvaluation analysis, 돛.Norm rule, 돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state)
			{
				Norm561Findings.BreakNotTakenIrregular warning = new Norm561Findings.BreakNotTakenIrregular(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎());
				rule.덷(analysis, result, warning);
			}
		}

		private class MixedBreakCheck : global::돎.BreakEvaluatorBase
		{
			/// <summary>
			/// The 180 limit applies when state.돎() is false and state.돇 has built up a positive
			/// value from driving pieces.
			/// </summary>
			protected bool HasShortenedLimit(global::돎.BreakEvaluatorBase.ea state)
			{
				return !state.돎() && state.돇() > 0.0;
			}

			protected override bool 덷(string activity, bool includeOtherWork)
			{
				return activity == d.hb.뎚뎴() || activity == d.hb.돐() || (activity == d.hb.돋() && includeOtherWork);
			}

			protected override double 덷(돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state, ActivityEntry activity, out bool limitReached)
			{
				if (((global::돎.ChangePoint)activity).돎() == d.hb.돫())
				{
					double duration = ((global::돎.ChangePoint)activity).돖();
					((global::돎.ChangePoint)activity).덷();
					if (state.뎙() != null)
					{
						((global::돎.ChangePoint)state.뎙()).덷();
					}
					if (state.돛())
					{
						state.덷(state.돇() + result.돇().돇(((global::돎.ChangePoint)activity).덷(), ((global::돎.ChangePoint)activity).돛()));
					}
					// Same counting as the other checks, but the limit falls from 270 to 180 when
					// HasShortenedLimit holds. Example: a total of 150 plus a 40-minute piece
					// gives 190, which trips only the shortened limit.
					if (!HasShortenedLimit(state))
					{
						limitReached = state.돖() + duration > 270.0;
					}
					else
					{
						limitReached = state.돖() + duration > 180.0;
					}
					return ((global::돎.ChangePoint)activity).돖();
				}
				if (state.뎙() != null)
				{
					if (!HasShortenedLimit(state))
					{
						limitReached = state.돖() > 270.0;
					}
					else
					{
						limitReached = state.돖() > 180.0;
					}
				}
				else
				{
					limitReached = false;
				}
				return 0.0;
			}

			protected override double 덷(global::돎.BreakEvaluatorBase.ea state, double minutes, bool forced, out bool complete, out bool split)
			{
				// Credits pieces the same way as OtherWorkBreakCheck: 15 or more counts in full
				// and completes at a combined 45.
				if (forced)
				{
					complete = true;
					split = true;
					return 45.0;
				}
				if (minutes >= 15.0)
				{
					complete = ((state.뎛().돛() + minutes) >= 45.0);
					split = false;
					return minutes;
				}
				complete = false;
				split = false;
				return 0.0;
			}

			protected override void 덷(global::돎.DriverEvaluation analysis, 돛.Norm rule, 돛.EvaluationData result, global::돎.BreakEvaluatorBase.ea state)
			{
				Norm561Findings.BreakNotTakenIrregular warning = new Norm561Findings.BreakNotTakenIrregular(((global::돎.ChangePoint)state.뎙()).덷(), ((global::돎.ChangePoint)state.덳()).돛(), state.돖(), state.뎛().돎());
				rule.덷(analysis, result, warning);
			}
		}
	}
}
