/*
 * Gives each block's record array a class, mostly as thin subclasses whose only member is a public
 * Read(Stream) that forwards to the base member 덷. Raw arrays fix a RecordType in their
 * constructor and keep each record's bytes. RecordArray<T> instead reads its own header and then
 * one T per record, calling each record's own Read. In every case the stream position after Read
 * is where the next array starts, so each array must consume exactly its own bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using 덷;

namespace QDF.Elements
{
    // The record arrays of the second generation blocks (record type, record size, number of
    // records, records), under the names of the VU download reader. Those whose records the
    // decoders know are the typed arrays of namespace 덷; the others keep each record's bytes.

    internal class MemberStateCertificateRecordArray : VuMemberStateCertificateRecordArray { }

    /// <summary>
    /// Qualified with 덷 because this class has the same name as its base; an unqualified base would
    /// name the class itself.
    /// </summary>
    internal class VuCertificateRecordArray : 덷.VuCertificateRecordArray { }

    /// <summary>
    /// These first three add no Read wrapper, so they are read only through what their bases
    /// expose.
    /// </summary>
    internal class VehicleIdentificationNumberRecordArray : VuVinRecordArray { }

    /// <summary>
    /// This one-line form recurs below: Read(Stream) only forwards to the base member 덷, so all
    /// parsing stays in the base types.
    /// </summary>
    internal class VehicleRegistrationNumberRecordArray : RecordEntryF { public void Read(Stream stream) => 덷(stream); }

    internal class VehicleRegistrationIdentificationRecordArray : RecordEntryG { public void Read(Stream stream) => 덷(stream); }

    internal class CurrentDateTimeRecordArray : RecordEntryH { public void Read(Stream stream) => 덷(stream); }

    internal class DateOfDayDownloadedRecordArray : VuTimeRecordArray
    {
        /// <summary>
        /// Passes RecordType.뎡 to the base, which fixes the record type of this array.
        /// </summary>
        public DateOfDayDownloadedRecordArray() : base(RecordType.뎡) { }

        /// <summary>The last day of the array (an unset time while nothing is read).</summary>
        public TachoData.Vu.TimeReal timeRealRecordLast => 돛() ?? new global::돛.뎬();

        public void Read(Stream stream) => 덷(stream);
    }

    internal class VuDownloadablePeriodRecordArray : RecordEntryE { public void Read(Stream stream) => 덷(stream); }

    internal class CardSlotsStatusRecordArray : RecordEntryD { public void Read(Stream stream) => 덷(stream); }

    internal class OdometerMidnightRecordsArray : VuOdometerRecordArray { public void Read(Stream stream) => 덷(stream); }

    internal class VuCardIWRecordsArray : VuCardIWList { public void Read(Stream stream) => 덷(stream); }

    /// <summary>The activity changes of the day downloaded; Read(day) sets the day they are timed against.</summary>
    internal class ActivityDailyRecordArray : VuActivityChangeRecordArray
    {
        /// <summary>
        /// Only stores the day in Day and reads nothing, so the stream overload is still needed to
        /// fill the records.
        /// </summary>
        public void Read(DateTime day) => Day = day;

        public void Read(Stream stream) => 덷(stream);
    }

    internal class VuPlaceRecordArray : VuPlaceDailyWorkPeriodList { public void Read(Stream stream) => 덷(stream); }

    internal class VuPlaceRecordArray2 : VuPlaceAuthDailyWorkPeriodList { public void Read(Stream stream) => 덷(stream); }

    internal class VuSpecificConditionRecordArray : 덷.VuSpecificConditionRecordArray { public void Read(Stream stream) => 덷(stream); }

    internal class VuSensorPairedRecordArray : VuSensorPairedList { public void Read(Stream stream) => 덷(stream); }

    internal class VuSensorExternalGNSSCoupledRecordArray : VuSensorExternalGnssCoupledList { public void Read(Stream stream) => 덷(stream); }

    internal class VuCalibrationRecordArray : VuCalibrationList { public void Read(Stream stream) => 덷(stream); }

    /// <summary>A record array whose records are kept as their bytes.</summary>
    internal class RawRecordArray : VuRawRecordArray
    {
        /// <summary>
        /// The caller gives the record type, so one raw class serves any block whose records are
        /// not decoded.
        /// </summary>
        public RawRecordArray(RecordType type) : base(type) { }

        public void Read(Stream stream) => 덷(stream);
    }

    internal class VuDownloadActivityDataRecordArray : VuDownloadActivityGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuCompanyLocksRecordArray : VuCompanyLocksGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuControlActivityRecordArray : VuControlActivityGen2Entry { public void Read(Stream stream) => 덷(stream); }

    /// <summary>
    /// Both GNSS classes pass the same RecordType.뎳, so they differ only in their class name.
    /// </summary>
    internal class VuGNSSRecords : RawRecordArray { public VuGNSSRecords() : base(RecordType.뎳) { } }

    internal class VuGNSSRecords2 : RawRecordArray { public VuGNSSRecords2() : base(RecordType.뎳) { } }

    internal class VuFaultRecordsArray : VuFaultGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuEventRecordsArray : VuEventGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuOverspeedingControlRecordsArray : RecordEntryB { public void Read(Stream stream) => 덷(stream); }

    internal class VuOverspeedingEventRecordArray : VuOverSpeedingEventGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuTimeAdjustmentRecordsArray : VuTimeAdjustmentGen2Entry { public void Read(Stream stream) => 덷(stream); }

    internal class VuTimeAdjustmentGNSSRecordArray : VuTimeAdjustmentGnssEntry { public void Read(Stream stream) => 덷(stream); }

    internal class VuDetailedSpeedBlockRecordArray : RecordEntryA { public void Read(Stream stream) => 덷(stream); }

    internal class VuIdentificationRecordArray : VuIdentificationGen2Entry { public void Read(Stream stream) => 덷(stream); }

    /// <summary>
    /// The card, ITS consent and power supply interruption arrays are raw arrays with the record
    /// types 덵, 덹 and 덿.
    /// </summary>
    internal class VuCardRecordArray : RawRecordArray { public VuCardRecordArray() : base(RecordType.덵) { } }

    internal class VuITSConsentRecordArray : RawRecordArray { public VuITSConsentRecordArray() : base(RecordType.덹) { } }

    internal class VuPowerSupplyInterruptionRecordArray : RawRecordArray { public VuPowerSupplyInterruptionRecordArray() : base(RecordType.덿) { } }

    /// <summary>A record array of records read by their own Read(stream).</summary>
    internal abstract class RecordArray<T> : List<T> where T : new()
    {
        /// <summary>
        /// Set by Read from the header. recordSize is kept as read and is not used to step through
        /// the records.
        /// </summary>
        public RecordType recordType;
        public ushort recordSize;
        public ushort noOfRecords;

        /// <summary>
        /// Must consume exactly one record from the stream, because the loop in Read expects the
        /// next record to start where this one ends.
        /// </summary>
        protected abstract void ReadRecord(T record, Stream stream);

        /// <summary>
        /// Reads a one-byte type, then two ushorts for the size and the count, then that many
        /// records in stream order. Records are appended to whatever the list already holds, and a
        /// count of 0 adds none. For example, a count of 3 creates three new T objects, reads each
        /// one and adds them in that order.
        /// </summary>
        public void Read(Stream stream)
        {
            recordType = (RecordType)Common.RecordField.ReadByte(stream);
            recordSize = Common.RecordField.ReadUshort(stream);
            noOfRecords = Common.RecordField.ReadUshort(stream);
            // i is an int, so the loop ends even when noOfRecords is 65535.
            for (int i = 0; i < noOfRecords; i++)
            {
                T record = new();
                ReadRecord(record, stream);
                Add(record);
            }
        }
    }

    /// <summary>
    /// Each record reads itself, so this array adds no parsing of its own beyond the header.
    /// </summary>
    internal class VuBorderCrossingRecordArray : RecordArray<VuBorderCrossingRecord>
    {
        protected override void ReadRecord(VuBorderCrossingRecord record, Stream stream) => record.Read(stream);
    }

    internal class VuLoadUnloadRecordArray : RecordArray<VuLoadUnloadRecord>
    {
        protected override void ReadRecord(VuLoadUnloadRecord record, Stream stream) => record.Read(stream);
    }
}
