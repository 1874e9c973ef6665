/*
 * Holds one workshop calibration entry, read field by field from a stream or copied from a 돎.돬.
 * The read order in 덷 is the record layout: purpose, workshop details, vehicle identity,
 * calibration constants, then odometer and time values, with seal data last. VuCalibrationRecordV2
 * reads the same leading fields and can be built from this type.
 */
using lornerex.NorvaBex.Tools;
using System.IO;
using 덷;
using 돎;

namespace 돛;

/// <summary>
/// workshop - 작업장
/// </summary>
partial class VuCalibrationRecord : 덷.StreamRecord
{
    /// <summary>
    /// Assigns each member from other's matching field; nothing is read from a stream.
    /// </summary>
    public void CopyFrom(global::돎.돬 other)
    {
        CalibrationPurpose = other.aap;
        WorkshopName = other.aaq;
        WorkshopAddress = other.aar;
        WorkshopCardNumber = other.aas;
        WorkshopCardExpiryDate = other.aat;
        VehicleIdentificationNumber = other.aau;
        VehicleRegistration = other.aav;
        WVehicleCharacteristicConstant = other.aaw;
        KConstant = other.aax;
        LTyreCircumference = other.aay;
        TyreSize = other.aaz;
        AuthorizedSpeed = other.aba;
        OldOdometerValue = other.abb;
        NewOdometerValue = other.돎;
        OldTimeValue = other.abc;

        this.NewTimeValue = other.돛;
        this.NextCalibrationDate = other.돇;
        // No seal data is taken from other; SealDataVu becomes a fresh one whose five slots stay
        // null.
        SealDataVu = new SealDataVu();
    }

    public static VuCalibrationRecord From(global::돎.돬 other)
    {
        VuCalibrationRecord o = new VuCalibrationRecord();
        o.CopyFrom(other);
        return o;
    }

    /// <summary>
    /// length is ignored. Each field takes its own share of the stream in this exact order, so
    /// inserting or reordering a line shifts every later field.
    /// </summary>
    public override void 덷(Stream stream, int length = -1)
    {
        CalibrationPurpose.덷(stream);
        WorkshopName.덷(stream);
        WorkshopAddress.덷(stream);
        WorkshopCardNumber.덷(stream);
        // Time fields get length 4, the VIN 17, the registration 15 and the odometers 0; the other
        // fields take no length.
        WorkshopCardExpiryDate.덷(stream, 4);
        VehicleIdentificationNumber.덷(stream, 17);
        VehicleRegistration.덷(stream, 15);
        WVehicleCharacteristicConstant.덷(stream);
        KConstant.덷(stream);
        LTyreCircumference.덷(stream);
        TyreSize.덷(stream);
        // AuthorizedSpeed is read through yw, not through 덷 like its neighbours.
        AuthorizedSpeed.yw(stream);
        OldOdometerValue.덷(stream, 0);
        NewOdometerValue.덷(stream, 0);
        OldTimeValue.덷(stream, 4);
        this.NewTimeValue.덷(stream, 4);
        this.NextCalibrationDate.덷(stream, 4);
        // Seal data comes last: five seal records, whatever the -1 passed.
        SealDataVu.덷(stream, -1);
    }

    public override string ToString()
    {
        // Returns one fixed text, not field contents.
        return d.hb.뎓뎒();
    }

    [bbTreezNode("CalibrationPurpose", true)]
    public global::돎.돒 CalibrationPurpose = new();
    [bbTreezNode("WorkshopName", true)]
    public 덷.뎊 WorkshopName = new();
    [bbTreezNode("WorkshopAddress", true)]
    public 덷.뎕 WorkshopAddress = new();
    [bbTreezNode("WorkshopCardNumber", false)]
    public 덷.뎯 WorkshopCardNumber = new();
    [bbTreezNode("WorkshopCardExpiryDate", true)]
    public 뎬 WorkshopCardExpiryDate = new();
    [bbTreezNode("VehicleIdentificationNumber", true)]
    public VinRecord VehicleIdentificationNumber = new();
    [bbTreezNode("VehicleRegistrationIdentification", false)]
    public 뎢 VehicleRegistration = new();
    [bbTreezNode("WVehicleCharacteristicConstant", true)]
    public global::돎.돔 WVehicleCharacteristicConstant = new();
    [bbTreezNode("KConstantOfRecordingEquipment", true)]
    public global::돎.돢 KConstant = new();
    [bbTreezNode("LTyreCircumference", true)]
    public global::돎.뎴 LTyreCircumference = new();
    [bbTreezNode("TyreSize", true)]
    public global::돎.뎽 TyreSize = new();
    [bbTreezNode("AuthorizedSpeed", true)]
    public SpeedAuthorised AuthorizedSpeed = new();
    [bbTreezNode("OldOdometerValue", true)]
    public 덴 OldOdometerValue = new();
    [bbTreezNode("NewOdometerValue", true)]
    public 덴 NewOdometerValue = new();
    [bbTreezNode("OldTimeValue", true)]
    public 뎬 OldTimeValue = new();
    [bbTreezNode("NewTimeValue", true)]
    public 뎬 NewTimeValue = new();
    [bbTreezNode("NextCalibrationDate", true)]
    public 뎬 NextCalibrationDate = new();
    [bbTreezNode("SealDataVu", false)]
    public SealDataVu SealDataVu = new();
} // END class VuCalibrationRecord
