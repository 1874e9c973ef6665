/*
 * An untyped list of ProbationPeriodOne entries keyed by string, searched linearly. Accumulate
 * adds an amount to the entry for a key, creating a zero entry first if none exists. Sum totals
 * the entries for a set of keys.
 */
using System.Collections;


namespace lornerex.NorvaBex.Core {
 internal class ProbationPeriods: System.Collections.ArrayList
 {
  public double Sum(string[] keys)
  {
   double total = 0;
   // Keys with no entry add nothing. A key listed twice in `keys` is counted twice.
   for(int index = 0; index < keys.Length; index++)
   {
    ProbationPeriodOne period = this.Find(keys[index]);
    if(period != null)
     total += period.Amount;
   }
   return total;
  }

  public ProbationPeriodOne Find(string key)
  {
   foreach(ProbationPeriodOne period in this)
    if(period.Key == key)
     return period;
   return null;
  }

  public void Accumulate(string key, double amount)
  {
   ProbationPeriodOne period = this.Find(key);
   if(period == null)
   {
    period = new ProbationPeriodOne();
    period.Key = key;
    period.Amount = 0;
    this.Add(period);
   }
   // Calling Accumulate("a", 1.5) and then Accumulate("a", 2) leaves a single entry for "a" with
   // an amount of 3.5.
   period.Amount = period.Amount + amount;
  }

  public string DefaultKey = string.Empty;

  public ProbationPeriods(string defaultKey)
  {
   this.DefaultKey = defaultKey;
  }
 }
}
