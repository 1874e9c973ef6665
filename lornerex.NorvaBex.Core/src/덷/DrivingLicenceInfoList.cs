/*
 * Stream record array of card driving licence entries, tagged RecordType.뎜.
 */
using lornerex.NorvaBex.Tools;

namespace 덷;

class DrivingLicenceInfoList : 덷.StreamRecordArray<global::뎡.CardDrivingLicenceInformation>
{
    public override RecordType 덷()
    {
        return RecordType.뎜;
    }
}
