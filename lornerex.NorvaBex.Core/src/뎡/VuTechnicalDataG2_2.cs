/*
 * Describes a technical-data block made of seven record arrays that are read one after another
 * from one stream. 돎 calls each array's 덷 in the same order as the fields are declared, so each
 * array starts at the position the previous one left. Changing the call order would make every
 * later array read from the wrong offset.
 */
namespace 뎡;

/// <summary>
/// VuTechnicalData Data Record (G2 v2)
/// </summary>
internal partial class VuTechnicalDataG2_2 : 돛.VuBlockGen2
{
    /// <summary>
    /// VuIdentificationRecordArray
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuIdentificationRecordArray")]
    public 덷.VuIdentificationRecordArrayV2 IdentificationRecords = new();
    /// <summary>
    /// VuSensorPairedRecordArray
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuSensorPairedRecordArray")]
    public 덷.VuSensorPairedRecordArray SensorPairedRecords = new();
    /// <summary>
    /// VuSensorExternalGNSSCoupledRecordArray
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuSensorExternalGNSSCoupledRecordArray")]
    public 덷.VuSensorExternalGnssCoupledRecordArray SensorExternalGnssCoupledRecords = new();
    /// <summary>
    /// VuCalibrationRecordArray
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuCalibrationRecordArray")]
    public 덷.VuCalibrationRecordArrayV2 CalibrationRecords = new();

    /// <summary>
    /// Like the arrays above, this one is created when the object is built, so it is non-null even
    /// if 돎 never runs or stops early.
    /// </summary>
    [lornerex.NorvaBex.Tools.bbTreezNode("VuCardRecordArray")]
    public 덷.VuCardRecordArray CardRecords = new();

    [lornerex.NorvaBex.Tools.bbTreezNode("VuITSConsentRecordArray")]
    public 덷.VuITSConsentRecordArray ItsConsentRecords = new();

    [lornerex.NorvaBex.Tools.bbTreezNode("VuPowerSupplyInterruptionRecordArray")]
    public 덷.VuPowerSupplyInterruptionRecordArray PowerSupplyInterruptionRecords = new();

    public VuTechnicalDataG2_2() : base(118, 53) { }

    /// <summary>
    /// No lengths or counts are checked here. An exception from one array's 덷 propagates to the
    /// caller and leaves the arrays after it at their initial objects.
    /// </summary>
    public override void 돎(Stream stream)
    {
        IdentificationRecords.덷(stream);
        SensorPairedRecords.덷(stream);
        SensorExternalGnssCoupledRecords.덷(stream);
        CalibrationRecords.덷(stream);
        CardRecords.덷(stream);
        ItsConsentRecords.덷(stream);
        PowerSupplyInterruptionRecords.덷(stream);
    }
}
