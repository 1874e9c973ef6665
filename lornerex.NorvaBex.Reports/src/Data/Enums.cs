/*
 * Declares plain enums for report data, covering activity kinds, shift selection, day attribution,
 * activity source and evaluation status.
 */
namespace lornerex.NorvaBex.Reports.Data;

public enum WorkActivity
{
    /// <summary>
    /// Unknown is 5, so the older ActiveWork and PassiveWork get 6 and 7 rather than aliasing
    /// earlier values.
    /// </summary>
    Driving, OtherWork, Availability, Break, Rest, Unknown,
    // values the older reports name
    ActiveWork, PassiveWork
}

public enum ShiftSelection      { StartsInRange, Overlapping }
public enum DayAttribution      { Overlap, WholeByStart }
public enum ActivitySource      { Evaluation, Raw, Analog, Generated }
public enum EvaluationStatus    { UpToDate, Outdated, Missing }
