/*
 * A time-ordered list of MacroDayIntervalPart entries, each carrying a code, built on
 * 돎.ChangePointList. Register, Replace, SetRange and Clip add, recode or drop parts. Normalize
 * then tidies the list: it optionally sorts, sets the closing code, clears selected codes and
 * merges neighbours that share a code. CollectPeriods and the Sum overloads fill a
 * ProbationPeriods with per-code amounts through the base class and the protected override near
 * the end. That override requires the target it receives to be a ProbationPeriods.
 */
using System;


using List = 돎.ChangePointList;

namespace lornerex.NorvaBex.Core.Imp {
 internal class MacroDayInterval: List
 {
  public MacroDayInterval Clone()
  {
   MacroDayInterval copy = new MacroDayInterval();
   foreach(MacroDayIntervalPart part in this)
    copy.AddPart(part.Clone(copy));
   return copy;
  }

  public void Normalize(bool merge, bool sort, bool clearCodes, int startIndex, string lastCode)
  {
   if(sort)
    this.Sort();
   if(this.Count > 0)
   {
    // The final part is always given lastCode, whatever it held before.
    MacroDayIntervalPart last = this[this.Count - 1];
    if(last.돎() != lastCode)
     last.덷(lastCode);
   }
   if(clearCodes)
   for(int index = startIndex; index < this.Count; index++)
    if((this[index].돎() == d.hb.뎚돬())
          || (this[index].돎() == d.hb.뎚뎴()))
     this[index].덷(d.hb.돐());
   if(merge)
   {
    // index only advances when the two neighbours' codes differ. On a match, the following part
    // goes to base.돎 and the same position is checked again.
    for(int index = startIndex; index < this.Count - 1;)
    {
     MacroDayIntervalPart current = this[index];
     MacroDayIntervalPart following = this[index + 1];
     if(current.돎() == following.돎())
      base.돎(following);
     else
      index++;
    }

    // After merging, leading parts whose code is d.hb.돐() are passed to base.돎 one by one, for as
    // long as the first part has that code.
    for(; (this.Count > 0) && (this[0].돎() == d.hb.돐()); )
    {
     MacroDayIntervalPart first = this[0];
     base.돎(first);
    }
   }
  }

  public void Normalize(bool merge, bool sort, bool clearCodes, int startIndex)
  {
   this.Normalize(merge, sort, clearCodes, startIndex, d.hb.돐());
  }

  /// <summary>
  /// Sorts and optionally merges from index 0 without clearing codes. The closing code is d.hb.돐().
  /// </summary>
  public void Normalize(bool merge)
  {
   this.Normalize(merge, true, false, 0);
  }

  /// <summary>
  /// Merges and clears codes from startIndex without sorting. Callers must therefore already hold
  /// the parts in order.
  /// </summary>
  public void Normalize(int startIndex)
  {
   this.Normalize(true, false, true, startIndex);
  }

  public void TruncateAfter(DateTime time)
  {
   for(; (this.Count > 0) && (base.돎() > time); )
    base.덷(this.Count - 1);
  }

  public void Clip(DateTime from, DateTime to)
  {
   this.돛();
   int index = 0;
   돎.ChangePoint before = null;
   bool cutEnd = false;
   for(; index < this.Count; )
   {
    돎.ChangePoint part = this[index];
    // Parts at or before `from` are handed to base.돎. Only the last such part is remembered, so it
    // can come back at `from` as the opening part.
    if(part.덷() <= from)
    {
     before = part;
     base.돎(part);
    }
    else
     if(part.덷() >= to)
     {
      base.돎(part);
      cutEnd = true;
     }
     else
      index++;
   }
   if(before != null)
   {
    before.덷(from);
    base.덷(0, before);
   }
   if(cutEnd)
   {
    돎.ChangePoint closing = new MacroDayIntervalPart(this, to, to, d.hb.돐());
    base.덷(closing);
   }
   this.돛();
  }

  public void AppendFrom(MacroDayInterval source)
  {
   // Only source parts at indexes beyond this list's current count are considered. Of those, a
   // clone is added only when its 덷() is greater than base.돎().
   for(int index = this.Count; index < source.Count; index++)
    if(source[index].덷() > base.돎())
     this.AddPart(source[index].Clone(this));
  }

  public void Replace(string oldCode, string newCode, DateTime from, DateTime to)
  {
   // Returns without change when the codes are equal, when the range falls outside the list, or
   // when the list is empty.
   if(oldCode == newCode)
    return;
   if(to < base.덷())
    return;
   if(from > base.돎())
    return;
   if(this.Count == 0)
    return;
   MacroDayIntervalPart part = this.PartAt(from, true);
   if(part != null)
   {
    // If the part covering `from` carries oldCode, it is split: a newCode part is created at
    // `from`, and an oldCode part at `to` when the part reaches past `to`. Each new part keeps the
    // original RecordedAt.
    if(part.돎() == oldCode)
    {
     if(part.덷() < from)
     {
      part = new MacroDayIntervalPart(this, from, part.RecordedAt, newCode);
      this.AddPart(part);
     }
     if(part.돛() > to)
     {
      part.덷(newCode);
      part = new MacroDayIntervalPart(this, to, part.RecordedAt, oldCode);
      this.AddPart(part);
     }
    }
   }
   else
    part = this[0];
   // Walks forward through Next, recoding every oldCode part met. It returns as soon as the chain
   // runs out.
   for(; part.돛() <= to; )
   {
    if(part.돎() == oldCode)
     part.덷(newCode);
    part = part.Next;
    if(part == null)
     return;
   }
   if((part.덷() < to)
       && (part.돎() == oldCode)
       && (part.돛() > to))
   {
    this.AddPart(new MacroDayIntervalPart(this, to, part.RecordedAt, oldCode));
    part.덷(newCode);
   }
  }

  public void SetRange(string code, DateTime from, DateTime to)
  {
   if(from >= base.돎())
    return;
   if(to <= base.덷())
    return;
   MacroDayIntervalPart first = this.PartAt(from, true);
   MacroDayIntervalPart last = this.PartAt(to, true);
   if(last == null)
    return;
   if(first == last)
    return;
   // Every part whose 덷() lies between from and to inclusive goes to base.덷(index). The index is
   // not advanced in that case.
   for(int index = 0; index < this.Count;)
    if((this[index].덷() >= from)
        && (this[index].덷() <= to))
     base.덷(index);
    else
     index++;
   MacroDayIntervalPart part = new MacroDayIntervalPart(this);
   part.덷(code);
   part.덷(from);
   this.AddPart(part);
   last.덷(to);
   this.AddPart(last);
   // Normalize with index 0 sorts, merges, clears codes and gives the last part d.hb.돐(), so the
   // code just written can be merged away.
   this.Normalize(true, true, true, 0);
  }

  public new MacroDayIntervalPart this[int index]
  {
   get
   {
    // The cast uses `as`, so an entry that is not a MacroDayIntervalPart reads as null.
    return base[index] as MacroDayIntervalPart;
   }
   set
   {
    base[index] = value;
   }
  }

  public void AddPart(MacroDayIntervalPart part)
  {
   base.덷(part);
  }

  public void Register
          (System.DateTime time, System.DateTime recordedAt, string code, bool keepExisting)
  {
   MacroDayIntervalPart part = base.덷(time) as MacroDayIntervalPart;
   if(part != null)
   {
    // keepExisting leaves an existing part untouched. Otherwise a recordedAt equal to or newer
    // than the part's RecordedAt overwrites it. For example, with a stored 09:00, a call at 09:00
    // wins and one at 08:59 is ignored. The existing part keeps its own RecordedAt either way.
    if(keepExisting)
     return;
    if(recordedAt >= part.RecordedAt)
    {
     part.덷(time);
     part.덷(code);
    }
   }
   else
   {
    part = new MacroDayIntervalPart(this, time, recordedAt, code);
    this.AddPart(part);
   }
  }

  public MacroDayIntervalPart GetFollowing(MacroDayIntervalPart part)
  {
   return base.돛(part) as MacroDayIntervalPart;
  }

  public MacroDayIntervalPart GetPreceding(MacroDayIntervalPart part)
  {
    return base.돇(part) as MacroDayIntervalPart;
  }

  public MacroDayIntervalPart PartAt(System.DateTime time, bool exact)
  {
    return base.덷(time, exact) as MacroDayIntervalPart;
  }

  public MacroDayIntervalPart LastPart
  {
    get
    {
      return this.돇() as MacroDayIntervalPart;
    }
  }

  public MacroDayIntervalPart PartAfter(System.DateTime time, bool exact)
  {
    return base.돎(time, exact) as MacroDayIntervalPart;
  }

  public MacroDayInterval Slice(DateTime from, DateTime to)
  {
   MacroDayInterval slice = new MacroDayInterval();
   foreach(MacroDayIntervalPart part in this)
    if((part.덷() >= from) && (part.덷() < to))
     slice.AddPart(part);
   return slice;
  }

  protected override void 덷(돎.ChangePoint part,
                          System.TimeSpan duration,
                          object target)
  {
   ProbationPeriods periods = target as ProbationPeriods;
   MacroDayIntervalPart intervalPart = part as MacroDayIntervalPart;
   // A part that is not a MacroDayIntervalPart, including null, has its duration accumulated under
   // the periods' DefaultKey.
   if(intervalPart == null)
   {
    periods.Accumulate(periods.DefaultKey, global::돎.EvaluationTime.덷(duration));
    return;
   }
   periods.Accumulate(intervalPart.돎(), global::돎.EvaluationTime.덷(duration));
  }

  public ProbationPeriods CollectPeriods
  (System.DateTime from, System.DateTime to, string defaultKey)
  {
   ProbationPeriods periods = new ProbationPeriods(defaultKey);
   // The override above casts its target to ProbationPeriods, which is the object passed here.
   base.덷(from, to, periods);
   return periods;
  }

  public double Sum(DateTime from,
                              DateTime to,
                              string[] keys,
                              string defaultKey)
  {
   ProbationPeriods periods = this.CollectPeriods(from, to, defaultKey);
   return periods.Sum(keys);
  }

  public double Sum(돎.SpanSet ranges,
                              string[] keys,
                              string defaultKey)
  {
   double total = 0;
   foreach(돎.Span range in ranges.덷())
    total += this.CollectPeriods(range.chn, range.cho, defaultKey).Sum(keys);
   return total;
  }

  public double SumUniversal(DateTime from,
                                DateTime to,
                                string[] keys,
                                string defaultKey)
  {
   // Both ends go through DateTime.ToUniversalTime. Values of Utc kind stay as they are, while
   // Unspecified values are treated as local time.
   return this.Sum
          (
           from.ToUniversalTime(),
           to.ToUniversalTime(),
           keys,
           defaultKey
          );
  }
 }
}
