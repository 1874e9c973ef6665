/*
 * Extends the workshop calibration entry with sensor, GNSS sensor and RCM serial numbers, a
 * default load type, and a calibration country with its timestamp. It is read from a stream or
 * built from either a 돎.돬 or a VuCalibrationRecord. The read matches VuCalibrationRecord up to
 * NextCalibrationDate. It then puts the three serial numbers before the seal data and appends load
 * type, country and timestamp, so the two layouts part there.
 */
using System.IO;
using lornerex.NorvaBex.Tools;
using 덷;
using 돎;
using 돛;

namespace 돛;

/// <summary>
/// 작업장카드 및 제조사/부품업체 카드 - 캘리 용
/// </summary>
partial class VuCalibrationRecordV2 : 덷.StreamRecord
{
    /// <summary>
    /// Shared fields are assigned as in VuCalibrationRecord.CopyFrom; the six members found only
    /// here keep their defaults.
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
        // Seal data is not taken from other; a fresh SealDataVu with five null slots is set.
        SealDataVu = new SealDataVu();
    }

    /// <summary>
    /// Converts a first-version record: every shared member, SealDataVu included, is assigned from
    /// other, while the serial numbers, load type, country and country timestamp stay as
    /// constructed.
    /// </summary>
    public void CopyFrom(VuCalibrationRecord other)
    {
        CalibrationPurpose = other.CalibrationPurpose;
        WorkshopName = other.WorkshopName;
        WorkshopAddress = other.WorkshopAddress;
        WorkshopCardNumber = other.WorkshopCardNumber;
        WorkshopCardExpiryDate = other.WorkshopCardExpiryDate;
        VehicleIdentificationNumber = other.VehicleIdentificationNumber;
        VehicleRegistration = other.VehicleRegistration;
        WVehicleCharacteristicConstant = other.WVehicleCharacteristicConstant;
        KConstant = other.KConstant;
        LTyreCircumference = other.LTyreCircumference;
        TyreSize = other.TyreSize;
        AuthorizedSpeed = other.AuthorizedSpeed;
        OldOdometerValue = other.OldOdometerValue;
        NewOdometerValue = other.NewOdometerValue;
        OldTimeValue = other.OldTimeValue;

        this.NewTimeValue = other.NewTimeValue;
        this.NextCalibrationDate = other.NextCalibrationDate;
        // Unlike the 돬 overload, seal data comes across from other instead of starting empty.
        SealDataVu = other.SealDataVu;
    }

    public static VuCalibrationRecordV2 From(global::돎.돬 other)
    {
        VuCalibrationRecordV2 o = new VuCalibrationRecordV2();
        o.CopyFrom(other);
        return o;
    }
    /// <summary>
    /// Overload for converting from VuCalibrationRecord; the matching CopyFrom is picked by
    /// argument type.
    /// </summary>
    public static VuCalibrationRecordV2 From(VuCalibrationRecord other)
    {
        VuCalibrationRecordV2 o = new VuCalibrationRecordV2();
        o.CopyFrom(other);
        return o;
    }

    /// <summary>
    /// length is ignored; the stream advances field by field, so the order below is the layout.
    /// </summary>
    public override void 덷(Stream stream, int length = -1)
    {
        CalibrationPurpose.덷(stream);
        WorkshopName.덷(stream);
        WorkshopAddress.덷(stream);
        WorkshopCardNumber.덷(stream);
        WorkshopCardExpiryDate.덷(stream, 4);
        VehicleIdentificationNumber.덷(stream, 17);
        VehicleRegistration.덷(stream, 15);
        WVehicleCharacteristicConstant.덷(stream);
        KConstant.덷(stream);
        LTyreCircumference.덷(stream);
        TyreSize.덷(stream);
        AuthorizedSpeed.yw(stream);
        OldOdometerValue.덷(stream, 0);
        NewOdometerValue.덷(stream, 0);
        OldTimeValue.덷(stream, 4);
        this.NewTimeValue.덷(stream, 4);
        this.NextCalibrationDate.덷(stream, 4);
        // The three serial numbers sit between NextCalibrationDate and the seal data; each Read
        // rewrites its MonthYear into decimal digits.
        SensorSerialNumber.Read(stream);
        SensorGnssSerialNumber.Read(stream);
        RcmSerialNumber.Read(stream);
        SealDataVu.덷(stream, -1);
        // An undefined load-type byte becomes LoadType.Kind.Invalid rather than failing the read.
        ByDefaultLoadType.Read(stream);
        CalibrationCountry.덷(stream);
        // The country timestamp also takes length 4, like every other time field here.
        this.CalibrationCountryTimestamp.덷(stream, 4);
    }

    public override string ToString()
    {
        // Returns a fixed text with no field values.
        return d.hb.뎓덲();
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
    [bbTreezNode("SensorSerialNumber", true)]
    public SensorSerialNumber SensorSerialNumber = new();
    [bbTreezNode("SensorGNSSSerialNumber", true)]
    public global::돛.SensorGnssSerialNumber SensorGnssSerialNumber = new();
    [bbTreezNode("RCMSerialNumber", true)]
    public global::돛.RcmSerialNumber RcmSerialNumber = new();
    [bbTreezNode("SealDataVu", false)]
    public SealDataVu SealDataVu = new();
    /// <summary>
    /// Only the stream read fills this field; both CopyFrom overloads leave it at Kind.NotDefined.
    /// </summary>
    [bbTreezNode("ByDefaultLoadType", false)]
    public 덷.LoadType ByDefaultLoadType = new();
    [bbTreezNode("CalibrationCountry", false)]
    public 덷.돠 CalibrationCountry = new();
    [bbTreezNode("CalibrationCountryTimestamp", false)]
    public global::돛.뎬 CalibrationCountryTimestamp = new();
}
