/*
 * A mutable pair of a key and its running amount, filled by ProbationPeriods.
 */
namespace lornerex.NorvaBex.Core {
 internal class ProbationPeriodOne
 {
  public string Key = string.Empty;
  public double Amount = 0;
 }
}
