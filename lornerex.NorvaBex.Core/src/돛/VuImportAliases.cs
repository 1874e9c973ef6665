// The obfuscated member names under which the VU download importer 돎.VuImporter (VuImporter.cs) reads the VU
// records: aliases over the readable fields, one line each.

namespace TachoData
{
    partial class CardNumber
    {
        public bool uk => IsUnknown;
    }

    partial class EquipmentType
    {
        /// <summary>
        /// Value is narrowed to byte before the enum cast, so the enum gets the same number; a
        /// number with no named VehicleEquipmentType member still casts without an error.
        /// </summary>
        public lornerex.NorvaBex.API.Interface.VehicleEquipmentType uh => (lornerex.NorvaBex.API.Interface.VehicleEquipmentType)(byte)Value;
    }
}

namespace TachoData.Vu
{
    partial class OdometerShort
    {
        /// <summary>
        /// Raw odometer value as stored; being uint it is never negative.
        /// </summary>
        public uint vl => Value;
    }
}

namespace 덷
{
    internal partial class EventFaultType
    {
        /// <summary>
        /// ya, yb and yj give the raw bytes of the first-generation fault type, record purpose and
        /// similar-events count; the second-generation records return their own types (돋, 뎄, 돐)
        /// instead.
        /// </summary>
        public byte ya => Value;
    }

    internal partial class EventFaultRecordPurpose
    {
        public byte yb => Value;
    }

    internal partial class SimilarEventsNumber
    {
        public byte yj => Value;
    }

    partial class SensorApprovalNumber
    {
        /// <summary>
        /// This class and 돎.SensorApprovalNumber (aaf) both return their string Value, under
        /// different names, so a caller must use the alias of the type it holds.
        /// </summary>
        public string qv => Value;
    }

    internal partial class VuApprovalNumberGen2
    {
        public string rf => Value;
    }

    internal partial class VuAbility
    {
        public byte rd => Value;
    }

    internal partial class DigitalMapVersion
    {
        public string re => Value;
    }

    partial class FullCardNumberAndGeneration
    {
        /// <summary>
        /// The setter writes through to FullCardNumber, so assigning ti changes the record itself.
        /// </summary>
        public 뎯 ti { get => FullCardNumber; set => FullCardNumber = value; }
        /// <summary>
        /// Read-only; the generation byte is reached one step further, through th on the returned
        /// GenerationNumber.
        /// </summary>
        public GenerationNumber tj => Generation;
    }

    partial class GenerationNumber
    {
        /// <summary>
        /// Like ti, the setter writes Value directly.
        /// </summary>
        public byte th { get => Value; set => Value = value; }
    }

    partial class ManufacturerSpecificEventFaultData
    {
        /// <summary>
        /// Returned as its own type, unlike st, which folds the code bytes into an int.
        /// </summary>
        public global::돎.뎡 ss => ManufacturerCode;
        /// <summary>The three code bytes as one number, first byte highest.</summary>
        public int st => (ManufacturerSpecificErrorCode[0] << 16) | (ManufacturerSpecificErrorCode[1] << 8) | ManufacturerSpecificErrorCode[2];
    }

    internal partial class VuFaultRecord
    {
        /// <summary>
        /// Both first-generation fault and event records use 돎, 돛 and 돇 for the end time, the
        /// driver-slot card at the end and the co-driver-slot card at the end, so code reading
        /// those three names works on either record. The begin-side names differ: yc to yg here, yk
        /// to yp in VuEventRecord.
        /// </summary>
        public EventFaultType yc => FaultType;
        public EventFaultRecordPurpose yd => FaultRecordPurpose;
        public global::돛.뎬 ye => FaultBeginTime;
        public global::돛.뎬 돎 => FaultEndTime;
        public 뎯 yf => CardNumberDriverSlotBegin;
        public 뎯 yg => CardNumberCodriverSlotBegin;
        public 뎯 돛 => CardNumberDriverSlotEnd;
        public 뎯 돇 => CardNumberCodriverSlotEnd;
    }

    internal partial class VuEventRecord
    {
        public EventFaultType yk => EventType;
        public EventFaultRecordPurpose yl => EventRecordPurpose;
        public global::돛.뎬 ym => EventBeginTime;
        public global::돛.뎬 돎 => EventEndTime;
        public 뎯 yn => CardNumberDriverSlotBegin;
        public 뎯 yo => CardNumberCodriverSlotBegin;
        public 뎯 돛 => CardNumberDriverSlotEnd;
        public 뎯 돇 => CardNumberCodriverSlotEnd;
        /// <summary>
        /// Only the event record has a similar-events count; VuFaultRecord has nothing matching yp.
        /// </summary>
        public SimilarEventsNumber yp => SimilarEventsNumber;
    }

    partial class ExtendedSerialNumber
    {
        /// <summary>
        /// Raw parts of the serial number; MonthYear comes back as one ushort and is not split into
        /// month and year.
        /// </summary>
        public uint qz => SerialNumber;
        public ushort ra => MonthYear;
        public 돁 rb => Type;
        public global::돎.뎡 rc => ManufacturerCode;
    }
}

namespace 돛
{
    partial class VuCardIWRecord
    {
        public global::덷.뎻 ot => FullCardNumberAndGeneration;
        public global::덷.뎉 os => CardHolderName;
        public 뎬 ou => CardExpiryDate;
    }

    partial class VuCompanyLocksRecordGen2
    {
        /// <summary>
        /// Name, address and card of the company lock, each returned as stored.
        /// </summary>
        public global::덷.뎊 te => CompanyName;
        public global::덷.뎕 tf => CompanyAddress;
        public global::덷.FullCardNumberAndGeneration tg => CompanyCardNumberAndGeneration;
    }

    partial class VuFaultRecordGen2
    {
        /// <summary>
        /// Uses the same end-side names 돎, 돛 and 돇 as the first-generation records, but the cards
        /// are FullCardNumberAndGeneration. A reader gets the card through ti and the generation
        /// through tj, then th for the byte.
        /// </summary>
        public global::덷.돋 su => FaultType;
        public global::덷.뎄 sv => FaultRecordPurpose;
        public 뎬 sw => FaultBeginTime;
        public 뎬 돎 => FaultEndTime;
        public global::덷.FullCardNumberAndGeneration sx => CardNumberAndGenDriverSlotBegin;
        public global::덷.FullCardNumberAndGeneration sy => CardNumberAndGenCodriverSlotBegin;
        public global::덷.FullCardNumberAndGeneration 돛 => CardNumberAndGenDriverSlotEnd;
        public global::덷.FullCardNumberAndGeneration 돇 => CardNumberAndGenCodriverSlotEnd;
        /// <summary>
        /// The manufacturer-specific data; its st gives the three code bytes as one int.
        /// </summary>
        public global::덷.ManufacturerSpecificEventFaultData sz => ManufacturerSpecificEventFaultData;
    }

    partial class VuEventRecordGen2
    {
        public global::덷.돋 sl => EventType;
        public global::덷.뎄 sm => EventRecordPurpose;
        public 뎬 sn => EventBeginTime;
        public 뎬 돎 => EventEndTime;
        public global::덷.FullCardNumberAndGeneration so => CardNumberAndGenDriverSlotBegin;
        public global::덷.FullCardNumberAndGeneration sp => CardNumberAndGenCodriverSlotBegin;
        public global::덷.FullCardNumberAndGeneration 돛 => CardNumberAndGenDriverSlotEnd;
        public global::덷.FullCardNumberAndGeneration 돇 => CardNumberAndGenCodriverSlotEnd;
        public global::덷.돐 sq => SimilarEventsNumber;
        /// <summary>
        /// Same as sz in the fault record: the manufacturer code through ss, the folded error code
        /// through st.
        /// </summary>
        public global::덷.ManufacturerSpecificEventFaultData sr => ManufacturerSpecificEventFaultData;
    }

    partial class VuOverSpeedingEventRecordGen2
    {
        /// <summary>
        /// Over-speeding keeps only the driver-slot card at the begin (sj), so this class has no 돛
        /// or 돇; 돎 is still the end time.
        /// </summary>
        public global::덷.돋 se => EventType;
        public global::덷.뎄 sf => EventRecordPurpose;
        public 뎬 sg => EventBeginTime;
        public 뎬 돎 => EventEndTime;
        /// <summary>
        /// Maximum and average speed come back as 뎟 and 돡, whereas the first-generation record's zb
        /// and zc return 돛.SpeedMax and 돛.SpeedAverage.
        /// </summary>
        public 뎟 sh => MaxSpeedValue;
        public 돡 si => AverageSpeedValue;
        public global::덷.FullCardNumberAndGeneration sj => CardNumberAndGenDriverSlotBegin;
        public global::덷.돐 sk => SimilarEventsNumber;
    }

    partial class VuTimeAdjustmentRecordGen2
    {
        /// <summary>
        /// 돎 is the new time here and in the other time-adjustment classes, matching its use as the
        /// end time in the event and fault records.
        /// </summary>
        public 뎬 sa => OldTimeValue;
        public 뎬 돎 => NewTimeValue;
        public global::덷.뎊 sb => WorkshopName;
        public global::덷.뎕 sc => WorkshopAddress;
        public global::덷.FullCardNumberAndGeneration sd => WorkshopCardNumberAndGeneration;
    }

    partial class VuTimeAdjustmentGnssRecord
    {
        /// <summary>
        /// The GNSS adjustment carries only the old and new time, with no workshop fields.
        /// </summary>
        public 뎬 rz => OldTimeValue;
        public 뎬 돎 => NewTimeValue;
    }

    partial class VuCalibrationRecord
    {
        /// <summary>
        /// The two calibration classes read the same fields under different names (pg to pt here,
        /// pw to qj in V2). The only alias they share is 돇, the next calibration date.
        /// </summary>
        public global::돎.돒 pg => CalibrationPurpose;
        public global::덷.뎊 ph => WorkshopName;
        public global::덷.뎕 pi => WorkshopAddress;
        public global::덷.뎯 pj => WorkshopCardNumber;
        public 뎬 pk => WorkshopCardExpiryDate;
        public VinRecord pl => VehicleIdentificationNumber;
        public 뎢 pm => VehicleRegistration;
        public global::돎.돔 pn => WVehicleCharacteristicConstant;
        public global::돎.돢 po => KConstant;
        public global::돎.뎽 pq => TyreSize;
        public SpeedAuthorised pr => AuthorizedSpeed;
        /// <summary>
        /// Old and new odometer values are both of type 덴 and are returned without any comparison.
        /// </summary>
        public 덴 ps => OldOdometerValue;
        public 덴 pt => NewOdometerValue;
        public 뎬 돇 => NextCalibrationDate;
    }

    partial class VuCalibrationRecordV2
    {
        public global::돎.돒 pw => CalibrationPurpose;
        public global::덷.뎊 px => WorkshopName;
        public global::덷.뎕 py => WorkshopAddress;
        public global::덷.뎯 pz => WorkshopCardNumber;
        public 뎬 qa => WorkshopCardExpiryDate;
        public VinRecord qb => VehicleIdentificationNumber;
        public 뎢 qc => VehicleRegistration;
        public global::돎.돔 qd => WVehicleCharacteristicConstant;
        public global::돎.돢 qe => KConstant;
        public global::돎.뎽 qg => TyreSize;
        public SpeedAuthorised qh => AuthorizedSpeed;
        public 덴 qi => OldOdometerValue;
        public 덴 qj => NewOdometerValue;
        public 뎬 돇 => NextCalibrationDate;
        /// <summary>
        /// V2 adds the calibration country (qq) and its timestamp (돖) to the first layout's fields.
        /// </summary>
        public global::덷.돠 qq => CalibrationCountry;
        public 뎬 돖 => CalibrationCountryTimestamp;
    }

    partial class VuSensorPairedRecord
    {
        public SensorSerialNumber qw => SerialNumber;
        public global::덷.SensorApprovalNumber qx => ApprovalNumber;
        /// <summary>
        /// Second-generation pairing date, typed 뎡.SensorPairingDate; the first-generation
        /// SensorPaired returns 뎡.SensorPairingDateFirst through aai.
        /// </summary>
        public global::뎡.SensorPairingDate qy => PairingDate;
    }

    partial class VuSensorExternalGnssCoupledRecord
    {
        /// <summary>
        /// Mirrors VuSensorPairedRecord: serial, approval number and date, here for an external
        /// GNSS coupling.
        /// </summary>
        public SensorGnssSerialNumber qs => SerialNumber;
        public global::덷.SensorExternalGnssApprovalNumber qt => ApprovalNumber;
        public global::뎡.SensorCouplingDate qu => CouplingDate;
    }

    /// <summary>
    /// A second generation event record read under its own obfuscated name by one of the importer's
    /// converters (VuImporter.cs); its fields as the converter reads them: mg/mh the driver slot's card at
    /// the begin/end, 돛/돇 the co-driver slot's.
    /// </summary>
    internal class 뎂 : VuEventRecordGen2
    {
        public global::덷.돋 md => EventType;
        public global::덷.뎄 me => EventRecordPurpose;
        public 뎬 mf => EventBeginTime;
        public global::덷.FullCardNumberAndGeneration mg => CardNumberAndGenDriverSlotBegin;
        /// <summary>
        /// mh returns the driver-slot card at the end, the same field the inherited 돛 returns.
        /// </summary>
        public global::덷.FullCardNumberAndGeneration mh => CardNumberAndGenDriverSlotEnd;
        /// <summary>
        /// Because new hides rather than overrides, 돛 gives the co-driver card at the begin only
        /// through a 뎂 reference. Through a VuEventRecordGen2 reference it still gives the
        /// driver-slot card at the end.
        /// </summary>
        public new global::덷.FullCardNumberAndGeneration 돛 => CardNumberAndGenCodriverSlotBegin;
        public global::덷.돐 mi => SimilarEventsNumber;
    }

    partial class VuIdentificationGen2
    {
        /// <summary>
        /// rg to ro read the identification fields; VuIdentificationGen2V2 repeats them as rp to rx
        /// and adds ry.
        /// </summary>
        public 돆 rg => ManufacturerName;
        public 뎰 rh => ManufacturerAddress;
        public global::돎.뎜 ri => PartNumber;
        public 뎸 rj => SerialNumber;
        public global::돎.뎛 rk => SoftwareIdentification;
        public global::뎡.덲 rl => ManufacturingDate;
        public global::덷.VuApprovalNumberGen2 rm => ApprovalNumber;
        public global::덷.VuAbility ro => Ability;
    }

    partial class VuIdentificationGen2V2
    {
        public 돆 rp => ManufacturerName;
        public 뎰 rq => ManufacturerAddress;
        public global::돎.뎜 rr => PartNumber;
        public 뎸 rs => SerialNumber;
        public global::돎.뎛 rt => SoftwareIdentification;
        public global::뎡.덲 ru => ManufacturingDate;
        public global::덷.VuApprovalNumberGen2 rv => ApprovalNumber;
        public global::덷.VuAbility rx => Ability;
        /// <summary>
        /// Only the V2 identification carries a digital map version.
        /// </summary>
        public global::덷.DigitalMapVersion ry => DigitalMapVersion;
    }
}

namespace 돎
{
    internal partial class VuOverSpeedingEventRecord
    {
        /// <summary>
        /// yx to ze mirror the second-generation se to sk, but the card is a 덷.뎯 without generation
        /// and the end time is za, not 돎.
        /// </summary>
        public 덷.EventFaultType yx => EventType;
        public 덷.EventFaultRecordPurpose yy => EventRecordPurpose;
        public 돛.뎬 yz => EventBeginTime;
        public 돛.뎬 za => EventEndTime;
        public 돛.SpeedMax zb => MaxSpeedValue;
        public 돛.SpeedAverage zc => AverageSpeedValue;
        public 덷.뎯 zd => CardNumberDriverSlotBegin;
        public 덷.SimilarEventsNumber ze => SimilarEventsNumber;
    }

    internal partial class VuTimeAdjustmentRecord
    {
        /// <summary>
        /// 돎 is the new time, as in the second-generation adjustment record; the workshop card is a
        /// plain 덷.뎯.
        /// </summary>
        public 돛.뎬 zh => OldTimeValue;
        public 돛.뎬 돎 => NewTimeValue;
        public 덷.뎊 zi => WorkshopName;
        public 덷.뎕 zj => WorkshopAddress;
        public 덷.뎯 zk => WorkshopCardNumber;
    }

    internal partial class ExtendedSerialNumber
    {
        /// <summary>
        /// Unlike 덷.ExtendedSerialNumber (qz, ra, rb, rc), this one has no alias for Type. Its
        /// manufacturer code is 돎.ManufacturerCode, whose raw byte is zo.
        /// </summary>
        public uint zp => SerialNumber;
        public ushort zq => MonthYear;
        public ManufacturerCode zs => ManufacturerCode;
    }

    internal partial class ManufacturerCode
    {
        public byte zo => Value;
    }

    internal partial class Speed
    {
        public byte yv => Value;
    }

    internal partial class CalibrationPurpose
    {
        /// <summary>
        /// aak to aao reduce the first-generation calibration parts to their raw byte, number or
        /// text.
        /// </summary>
        public byte aak => Value;
    }

    internal partial class WVehicleCharacteristicConstant
    {
        public ushort aal => Value;
    }

    internal partial class KConstantOfRecordingEquipment
    {
        public ushort aam => Value;
    }

    internal partial class TyreSize
    {
        public string aao => Value;
    }

    internal partial class SensorApprovalNumber
    {
        public string aaf => Value;
    }

    internal partial class VuPartNumber
    {
        public string zn => Value;
    }

    internal partial class VuSoftwareVersion
    {
        public string zt => Value;
    }

    internal partial class VuSoftwareIdentification
    {
        /// <summary>
        /// Chain for the software version text: VuIdentification.aab, then zu, then
        /// VuSoftwareVersion.zt.
        /// </summary>
        public VuSoftwareVersion zu => VuSoftwareVersion;
        public global::뎡.VuSoftInstallationDate zv => VuSoftInstallationDate;
    }

    internal partial class VuApprovalNumber
    {
        public string zw => Value;
    }

    internal partial class VuIdentification
    {
        /// <summary>
        /// First-generation identification: zx to aad. It has no ability or digital map alias,
        /// unlike the second-generation classes.
        /// </summary>
        public global::돛.VuManufacturerName zx => VuManufacturerName;
        public global::돛.VuManufacturerAddress zy => VuManufacturerAddress;
        public VuPartNumber zz => VuPartNumber;
        public global::돛.VuSerialNumber aaa => VuSerialNumber;
        public VuSoftwareIdentification aab => VuSoftwareIdentification;
        public global::뎡.VuManufacturingDate aac => VuManufacturingDate;
        public VuApprovalNumber aad => VuApprovalNumber;
    }

    internal partial class SensorPaired
    {
        /// <summary>
        /// First-generation pairing: the serial number is the 돛 type, the approval number is this
        /// namespace's SensorApprovalNumber (string via aaf), and the date is the first pairing
        /// date.
        /// </summary>
        public 돛.SensorSerialNumber aag => SensorSerialNumber;
        public SensorApprovalNumber aah => SensorApprovalNumber;
        public global::뎡.SensorPairingDateFirst aai => SensorPairingDateFirst;
    }
}
