using lornerex.NorvaBex.Tools;

namespace 덷;

/// <summary>
/// A list of driving licence entries. 덷() returns the list kind 뎜.
/// </summary>
class DrivingLicenceInfoList : 덷.StreamRecordArray<global::뎡.CardDrivingLicenceInformation>
{
    public override 덹 덷()
    {
        return 덹.뎜;
    }
}
