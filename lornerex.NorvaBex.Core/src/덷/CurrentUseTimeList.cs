using lornerex.NorvaBex.Tools;
using 덷;
using 뎡;

namespace 덷;

/// <summary>
/// A list of current use times. 덷() returns the list kind 뎡.
/// </summary>
class CurrentUseTimeList : StreamRecordArray<CurrentUseTime>
{
    public override 덹 덷()
    {
        return 덹.뎡;
    }
} // END class CurrentUseTimeList
