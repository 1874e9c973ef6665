using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

/// <summary>
/// 사업장/제조사/부품업체 카드 - 캘리 용
/// </summary>
class VuCalibrationV2List : StreamRecordArray<VuCalibrationRecordV2>
{
    /// <summary>
    /// A list of version 2 calibration records. It shares the list kind 뎚 with version 1.
    /// </summary>
    public override RecordType 덷()
    {
        return RecordType.뎚;
    }

} // END class VuCalibrationV2List
