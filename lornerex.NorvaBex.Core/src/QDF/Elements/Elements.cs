using System;
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace QDF.Elements
{
    // The data elements of the VU download reader. Most are the elements the obfuscated reader
    // (namespaces 덷, 돛, 돎, TachoData) already decodes, under the names this reader uses.

    /// <summary>The download interface version: generation and version.</summary>
    internal class DownloadInterfaceVersion
    {
        [bbTreezNode("Generation", true)] public byte generation;
        [bbTreezNode("Version", true)] public byte version;

        public void Read(Stream stream)
        {
            generation = Common.RecordField.ReadByte(stream);
            version = Common.RecordField.ReadByte(stream);
        }

        public override string ToString() => generation + "." + version;
    }

    /// <summary>A first generation member state certificate (194 bytes).</summary>
    internal class MemberStateCertificate
    {
        public byte[] bytes = new byte[0];

        public void Load(Stream stream) => Common.RecordField.Read(stream, out bytes, 194);
    }

    /// <summary>A first generation vehicle unit certificate (194 bytes).</summary>
    internal class VuCertificate
    {
        public byte[] bytes = new byte[0];

        public void Load(Stream stream) => Common.RecordField.Read(stream, out bytes, 194);
    }

    internal class Vin : global::돛.VinRecord { }

    internal class VehicleRegistration : global::돛.뎢 { }

    internal class JustTime : TachoData.Vu.TimeReal { }

    internal class Odometer : TachoData.Vu.OdometerShort { }

    internal class DownloadablePeriod : TachoData.Vu.VuDownloadablePeriod { }

    internal class ActivityData : TachoData.VuDownloadActivityData { }

    internal class VuCompanyLocksData : TachoData.VuCompanyLocksData { }

    internal class VuControlActivityData : TachoData.VuControlActivityData { }

    internal class CalibrationPurpose : global::돎.CalibrationPurpose { }

    internal class CharacteristicConstant : global::돎.WVehicleCharacteristicConstant { }

    internal class RecordingEquipmentConstant : global::돎.KConstantOfRecordingEquipment { }

    internal class TyreCircumference : global::돎.LTyreCircumference { }

    internal class TyreSize : global::돎.TyreSize { }

    internal class Speed : global::돎.Speed
    {
        public void ReadValue(Stream stream) => Read(stream);
    }

    internal class VuPartNumber : global::돎.VuPartNumber { }

    internal class ExtendedSerialNumber : global::돎.ExtendedSerialNumber { }

    internal class SensorSerialNumber : global::돛.SensorSerialNumber { }

    internal class GnssPlaceAuthRecord : global::덷.GnssPlaceAuthRecord { }

    internal class LoadType : global::덷.LoadType { }

    internal class VuIdentification : global::돎.VuIdentification { }

    internal class SensorPaired : global::돎.SensorPaired { }

    internal class VuPlaceDailyWorkPeriodData : global::덷.VuPlaceDailyWorkPeriodData { }

    internal class SpecificConditionRecords : global::덷.VuSpecificConditionData { }

    internal class VuFaultRecords : global::덷.VuFaultData { }

    internal class VuEventRecords : global::덷.VuEventData { }

    internal class VuOverspeedingRecords : global::돎.VuOverSpeedingEventData { }

    internal class VuTimeAdjustmentRecords : global::돎.VuTimeAdjustmentData { }

    internal class VuOverSpeedingControlRecords : global::돛.VuOverSpeedingControlData { }

    /// <summary>The card insertions and withdrawals of a first generation day: a two byte count, then the records.</summary>
    internal class VuCardIWRecords : TachoData.VuCardIWData { }

    /// <summary>A load or unload operation type (one byte: 1 load, 2 unload, 3 both).</summary>
    internal class OperationType
    {
        public byte value;

        public void Read(Stream stream) => value = Common.RecordField.ReadByte(stream);

        public override string ToString() => value.ToString();
    }

    /// <summary>
    /// The activity changes of a first generation day: a two byte count, then the changes, each
    /// timed against the day the block was built with.
    /// </summary>
    internal class VuActivityDailyData
    {
        private readonly TachoData.Vu.TimeReal day;

        [bbTreezNode("ActivityChangeInfos", false)]
        public global::덷.ActivityChangeInfoList changes = new();

        public VuActivityDailyData(TachoData.Vu.TimeReal day) { this.day = day; }

        public void Read(Stream stream)
        {
            ushort count = Common.RecordField.ReadUshort(stream);
            for (int i = 0; i < count; i++)
            {
                global::돛.ActivityChangeInfo change = new(day.time, false);
                change.덷(stream, 2);
                changes.AddChange(change);
            }
        }
    }

    /// <summary>The first generation calibrations: a one byte count, then the records.</summary>
    internal class VuCalibrationRecords : List<global::돎.돬>
    {
        public void Read(Stream stream)
        {
            byte count = Common.RecordField.ReadByte(stream);
            for (int i = 0; i < count; i++)
            {
                global::돎.돬 record = new();
                record.덷(stream);
                Add(record);
            }
        }
    }

    /// <summary>The first generation detailed speed: a two byte count, then blocks of one minute.</summary>
    internal class VuDetailedSpeed_DDDefinition
    {
        [bbTreezNode("VuDetailedSpeedBlocks", false)]
        public List<global::돛.VuDetailedSpeedBlock> detailedSpeedBlock = new();

        public void Read(Stream stream)
        {
            ushort count = Common.RecordField.ReadUshort(stream);
            for (int i = 0; i < count; i++)
            {
                global::돛.VuDetailedSpeedBlock block = new();
                block.Read(stream);
                detailedSpeedBlock.Add(block);
            }
        }
    }

    /// <summary>First generation place records (10 bytes each).</summary>
    internal class VuPlaceRecordList : List<global::덷.PlaceRecordGen1>
    {
        public void Read(Stream stream, int count)
        {
            for (int i = 1; i <= count; ++i)
            {
                global::덷.PlaceRecordGen1 record = new();
                Add(record);
                record.Read(stream);
            }
        }
    }

    /// <summary>A GNSS accumulated driving record: time stamp, authenticated place, odometer.</summary>
    internal class VuGNSSACRecord
    {
        [bbTreezNode("timeStamp", true)] public TachoData.Vu.TimeReal timeStamp = new();
        [bbTreezNode("gnssPlaceAuthRecord", false)] public GnssPlaceAuthRecord gnssPlaceAuthRecord = new();
        [bbTreezNode("vehicleOdometerValue", true)] public TachoData.Vu.OdometerShort vehicleOdometerValue = new();

        public void Read(Stream stream)
        {
            timeStamp.Read(stream, 4);
            gnssPlaceAuthRecord.Read(stream);
            vehicleOdometerValue.Read(stream, 0);
        }
    }
}
