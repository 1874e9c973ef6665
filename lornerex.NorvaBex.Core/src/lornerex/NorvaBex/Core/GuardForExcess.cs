/*
 * A list of Guard objects that can be searched for any entry overlapping a time range, filtered
 * either by key or by guard kind.
 */
using System;


namespace lornerex.NorvaBex.Core {
 internal class GuardForExcess: System.Collections.Generic.List<Guard>
 {
  public bool Overlaps(DateTime from, DateTime to, string key)
  {
   foreach(Guard guard in this)
   {
    // Both bounds are inclusive. For a guard spanning 10:00 to 10:01, a query starting at exactly
    // 10:01 still counts as overlapping, because from > End is false.
    if((guard.Key != key) || (from > guard.End) || (to < guard.Start))
     continue;
    return true;
   }
   return false;
  }

  public bool Overlaps(DateTime from, DateTime to, Guard.GuardType type)
  {
   foreach(Guard guard in this)
   {
    if((guard.Type != type) || (from > guard.End) || (to < guard.Start))
     continue;
    return true;
   }
   return false;
  }
 }
}
