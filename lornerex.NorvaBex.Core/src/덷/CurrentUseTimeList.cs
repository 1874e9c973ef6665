/*
 * Stream record array of CurrentUseTime entries, tagged with RecordType.뎡 by its override.
 */
using lornerex.NorvaBex.Tools;
using 덷;
using 뎡;

namespace 덷;

class CurrentUseTimeList : StreamRecordArray<CurrentUseTime>
{
    public override RecordType 덷()
    {
        return RecordType.뎡;
    }
} // END class CurrentUseTimeList
