/*
 * Turns a binary stream into typed record objects. Each record class reads its element fields one
 * after another from the stream's current position. Each list class runs such a read a
 * caller-given number of times, sometimes after a leading counter or pointer field. The caller
 * must position the stream and supply every count, and the order of the Read calls is the byte
 * layout. RecordStream can copy back the bytes consumed between two points in a seekable source.
 * VuDownloadRequest groups integer constants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using lornerex.NorvaBex.Tools;
using QDF.Common;
using QDF.Elements;
using TachoData;
using TachoData.Vu;

namespace QDF
{
    internal class VuBorderCrossingRecord
    {
        [bbTreezNode("countryLeft", true, " = ", null)]                public NationNumeric           countryLeft = new NationNumeric();
        [bbTreezNode("countryEntered", true, " = ", null)]             public NationNumeric           countryEntered = new NationNumeric();
        [bbTreezNode("gnssPlaceAuthRecord", false, " = ", null)]       public GnssPlaceAuthRecord     gnssPlaceAuthRecord = new GnssPlaceAuthRecord();
        [bbTreezNode("vehicleOdometerValue", true, " = ", null)]       public OdometerShort           vehicleOdometerValue = new OdometerShort();

        /// <summary>
        /// Reads the four fields back to back in this exact order; each read starts where the
        /// previous one stopped, so reordering them would hand every later field the wrong bytes.
        /// </summary>
        public void Read(Stream stream)
        {
            // The element objects were created by the field initializers, so Read fills them in
            // place and never meets a null field.
            countryLeft.Read(stream);
            countryEntered.Read(stream);
            gnssPlaceAuthRecord.Read(stream);
            vehicleOdometerValue.Read(stream, 0);
        }
    }

    /// <summary>
    /// A list that can read a leading ushort counter followed by a caller-given number of
    /// load/unload records.
    /// </summary>
    internal class VuLoadUnloadRecords : List<VuLoadUnloadRecord>
    {
        public ushort loadUnloadRecordNumber;

        /// <summary>
        /// The stored loadUnloadRecordNumber is not used to size the loop; only count is, so the
        /// two can disagree. With count 3 the loop runs for i = 1, 2, 3; with count 0 or less only
        /// the ushort is consumed.
        /// </summary>
        public void Read(Stream stream, int count)
        {
            RecordField.Read(stream, out loadUnloadRecordNumber);
            for (int i = 1; i <= count; ++i)
            {
                VuLoadUnloadRecord record = new VuLoadUnloadRecord();
                // Adding before reading means a record whose Read throws stays in the list partly
                // filled. Calling Read twice appends to the existing items instead of replacing
                // them.
                Add(record);
                record.Read(stream);
            }
        }
    }

    internal class VuLoadUnloadRecord
    {
        /// <summary>
        /// Field order is fixed: timestamp, operation type, place record, then odometer.
        /// </summary>
        public void Read(Stream stream)
        {
            timeStamp.Read(stream, 4);
            operationType.Read(stream);
            gnssPlaceAuthRecord.Read(stream);
            vehicleOdometerValue.Read(stream, 0);
        }

        [bbTreezNode("timeStamp", true, " = ", null)]                  public TimeReal               timeStamp = new TimeReal();
        [bbTreezNode("operationType", true, " = ", null)]              public OperationType          operationType = new OperationType();
        [bbTreezNode("gnssPlaceAuthRecord", false, " = ", null)]       public GnssPlaceAuthRecord    gnssPlaceAuthRecord = new GnssPlaceAuthRecord();
        [bbTreezNode("vehicleOdometerValue", true, " = ", null)]       public OdometerShort          vehicleOdometerValue = new OdometerShort();
    }

    internal class LoadTypeEntryRecords : List<LoadTypeEntryRecord>
    {
        public ushort loadTypeEntryRecordNumber;

        /// <summary>
        /// Same shape as VuLoadUnloadRecords.Read: one ushort first, then count entries appended to
        /// whatever the list already holds.
        /// </summary>
        public void Read(Stream stream, int count)
        {
            RecordField.Read(stream, out loadTypeEntryRecordNumber);
            for (int i = 1; i <= count; ++i)
            {
                LoadTypeEntryRecord record = new LoadTypeEntryRecord();
                Add(record);
                record.Read(stream);
            }
        }
    }

    internal class LoadTypeEntryRecord
    {
        /// <summary>
        /// Reads a timestamp and then the load type, nothing more.
        /// </summary>
        public void Read(Stream stream)
        {
            timeStamp.Read(stream, 4);
            loadType.Read(stream);
        }

        [bbTreezNode("timeStamp", true, " = ", null)]                  public TimeReal               timeStamp = new TimeReal();
        [bbTreezNode("loadType", true, " = ", null)]                   public LoadType               loadType = new LoadType();
    }

    internal class VendorSpecificData
    {
        /// <summary>
        /// Stays null until Read is called.
        /// </summary>
        public byte[] vendorSpecificData;

        public void Read(Stream stream, int count)
        {
            // The caller's count is passed straight to RecordField.Read together with the out
            // array.
            RecordField.Read(stream, out vendorSpecificData, count);
        }
    }

    /// <summary>
    /// Unlike the load lists, this list reads no leading counter; the number of records comes only
    /// from the caller.
    /// </summary>
    internal class VuGNSSACRecords : List<VuGNSSACRecord>
    {
        public void Read(Stream stream, int count)
        {
            for (int i = 1; i <= count; ++i)
            {
                VuGNSSACRecord record = new VuGNSSACRecord();
                Add(record);
                record.Read(stream);
            }
        }
    }

    internal class VuPlaceRecords
    {
        [bbTreezNode("PlacePointerNewestRecord", true, " = ", null)] public ushort placePointerLastEntry;

        /// <summary>
        /// A two-byte pointer precedes the place records, and count alone decides how many records
        /// follow.
        /// </summary>
        public void Read(Stream stream, int count)
        {
            placePointerLastEntry = RecordField.ReadUshort(stream);
            placeRecord.Read(stream, count);
        }

        [bbTreezNode("PlaceRecords", false, " = ", null)] public VuPlaceRecordList placeRecord = new VuPlaceRecordList();
    }

    internal class VuPlaceRecords2
    {
        /// <summary>
        /// This pointer is one byte wide, compared with two bytes in VuPlaceRecords. Parsing data
        /// with the wrong one of these two classes shifts every following record by a byte.
        /// </summary>
        [bbTreezNode("PlacePointerNewestRecord", true, " = ", null)] public byte placePointerLastEntry;
        [bbTreezNode("PlaceRecords", false, " = ", null)] public VuGNSSACRecords placeRecord = new VuGNSSACRecords();

        public void Read(Stream stream, int count)
        {
            placePointerLastEntry = RecordField.ReadByte(stream);
            placeRecord.Read(stream, count);
        }
    }

    internal class CalibrationRecord
    {
        /// <summary>
        /// Reads the sixteen fields in declaration order. authorisedSpeed is the only one read
        /// through ReadValue.
        /// </summary>
        public void Read(Stream stream)
        {
            calibrationPurpose.Read(stream);
            vehicleIdentificationNumber.Read(stream, 17);
            vehicleRegistration.Read(stream, 15);
            wVehicleCharacteristicConstant.Read(stream);
            kConstantOfRecordingEquipment.Read(stream);
            lTyreCircumference.Read(stream);
            tyreSize.Read(stream);
            authorisedSpeed.ReadValue(stream);
            oldOdometerValue.Read(stream, 0);
            newOdometerValue.Read(stream, 0);
            oldTimeValue.Read(stream, 4);
            newTimeValue.Read(stream, 4);
            nextCalibrationDate.Read(stream, 4);
            vuPartNumber.Read(stream);
            vuSerialNumber.Read(stream);
            sensorSerialNumber.Read(stream);
        }

        public CalibrationPurpose           calibrationPurpose = new CalibrationPurpose();
        public Vin                          vehicleIdentificationNumber = new Vin();
        public VehicleRegistration          vehicleRegistration = new VehicleRegistration();
        public CharacteristicConstant       wVehicleCharacteristicConstant = new CharacteristicConstant();
        public RecordingEquipmentConstant   kConstantOfRecordingEquipment = new RecordingEquipmentConstant();
        public TyreCircumference            lTyreCircumference = new TyreCircumference();
        public TyreSize                     tyreSize = new TyreSize();
        public Speed                        authorisedSpeed = new Speed();
        public OdometerShort                oldOdometerValue = new OdometerShort();
        public OdometerShort                newOdometerValue = new OdometerShort();
        public TimeReal                     oldTimeValue = new TimeReal();
        public TimeReal                     newTimeValue = new TimeReal();
        public TimeReal                     nextCalibrationDate = new TimeReal();
        public VuPartNumber                 vuPartNumber = new VuPartNumber();
        public ExtendedSerialNumber         vuSerialNumber = new ExtendedSerialNumber();
        public SensorSerialNumber           sensorSerialNumber = new SensorSerialNumber();
    }

    internal class CalibrationRecords : List<CalibrationRecord>
    {
        public void Read(Stream stream, int count)
        {
            for (int i = 1; i <= count; ++i)
            {
                CalibrationRecord record = new CalibrationRecord();
                Add(record);
                record.Read(stream);
            }
        }
    }

    internal class CalibrationData
    {
        public ushort calibrationPointerNewestRecord;
        public byte noOfCalibrationRecords;

        /// <summary>
        /// noOfCalibrationRecords is read and kept, but the loop is driven by the count argument,
        /// so the stored byte and the list size can differ.
        /// </summary>
        public void Read(Stream stream, int count)
        {
            calibrationPointerNewestRecord = RecordField.ReadUshort(stream);
            noOfCalibrationRecords = RecordField.ReadByte(stream);
            calibrationRecords.Read(stream, count);
        }

        public CalibrationRecords calibrationRecords = new CalibrationRecords();
    }

    internal class ControlActivityRecord : IComparable<ControlActivityRecord>
    {
        public void Read(Stream stream)
        {
            controlType.Read(stream);
            controlTime.Read(stream, 4);
            controlCardNumber.Read(stream);
            controlVehicleRegistration.Read(stream, 15);
            downloadPeriodBegin.Read(stream, 4);
            downloadPeriodEnd.Read(stream, 4);
        }
        /// <summary>
        /// Sorting a list of these orders it by ascending controlTime.time; the other fields take
        /// no part in the comparison.
        /// </summary>
        public int CompareTo(ControlActivityRecord other)
        {
            return controlTime.time.CompareTo(other.controlTime.time);
        }

        public ControlType               controlType = new ControlType();
        public TimeReal                  controlTime = new TimeReal();
        public FullCardNumber            controlCardNumber = new FullCardNumber();
        public VehicleRegistration       controlVehicleRegistration = new VehicleRegistration();
        public TimeReal                  downloadPeriodBegin = new TimeReal();
        public TimeReal                  downloadPeriodEnd = new TimeReal();
    }

    internal class ControlActivityRecords : List<ControlActivityRecord>
    {
        public void Read(Stream stream, int count)
        {
            for (int i = 1; i <= count; ++i)
            {
                ControlActivityRecord record = new ControlActivityRecord();
                Add(record);
                record.Read(stream);
            }
        }
    }

    internal class ControlActivityData
    {
        public ushort controlPointerNewestRecord;

        public void Read(Stream stream, int count)
        {
            // The pointer is consumed before the records, so the stream must be positioned at the
            // pointer, not at the first record.
            controlPointerNewestRecord = RecordField.ReadUshort(stream);
            controlActivityRecords.Read(stream, count);
        }

        public ControlActivityRecords controlActivityRecords = new ControlActivityRecords();
    }

    internal class SessionOpenRecord
    {
        [bbTreezNode("SessionOpenTime", true, " = ", null)]            public TimeReal               sessionOpenTime = new TimeReal();
        [bbTreezNode("SessionOpenVehicle", false, " = ", null)]        public VehicleRegistration    sessionOpenVehicle = new VehicleRegistration();

        /// <summary>
        /// The time is read before the registration, matching the order of the fields above.
        /// </summary>
        public void Read(Stream stream)
        {
            sessionOpenTime.Read(stream, 4);
            sessionOpenVehicle.Read(stream, 15);
        }
    }

    /// <summary>
    /// Reads the same six fields in the same order as ControlActivityRecord. Unlike that class, its
    /// fields carry bbTreezNode attributes, and it defines no CompareTo.
    /// </summary>
    internal class ControlActivityDataRecord
    {
        [bbTreezNode("ControlType", true, " = ", null)]                public ControlType            controlType = new ControlType();
        [bbTreezNode("ControlTime", true, " = ", null)]                public TimeReal               controlTime = new TimeReal();
        [bbTreezNode("ControlCardNumber", false, " = ", null)]         public FullCardNumber         controlCardNumber = new FullCardNumber();
        [bbTreezNode("ControlVehicleRegistration", false, " = ", null)] public VehicleRegistration   controlVehicleRegistration = new VehicleRegistration();
        [bbTreezNode("ControlDownloadPeriodBegin", true, " = ", null)] public TimeReal               controlDownloadPeriodBegin = new TimeReal();
        [bbTreezNode("ControlDownloadPeriodEnd", true, " = ", null)]   public TimeReal               controlDownloadPeriodEnd = new TimeReal();

        public void Read(Stream stream)
        {
            controlType.Read(stream);
            controlTime.Read(stream, 4);
            controlCardNumber.Read(stream);
            controlVehicleRegistration.Read(stream, 15);
            controlDownloadPeriodBegin.Read(stream, 4);
            controlDownloadPeriodEnd.Read(stream, 4);
        }
    }

    /// <summary>
    /// Works as a scratch buffer that copies back the bytes a source stream consumed since a marked
    /// position. The source must support seeking, because Cut sets its Position.
    /// </summary>
    internal class RecordStream : MemoryStream
    {
        /// <summary>
        /// Source position where the next Cut begins. Set by Begin and moved forward by each Cut.
        /// </summary>
        private long start;

        public void Begin(Stream source)
        {
            // Begin is the only place that empties this buffer; Cut never clears it.
            SetLength(0L);
            start = source.Position;
        }

        /// <summary>
        /// Example: Begin at source position 100, then the caller parses up to 160. Cut rewinds the
        /// source to 100 and passes a length of 60 to RecordField.Read. It then sets start to 160,
        /// so a following Cut covers only bytes after 160.
        /// </summary>
        public void Cut(Stream source)
        {
            long end = source.Position;
            source.Position = start;
            RecordField.Read(this, source, (int)(end - start));
            start = end;
        }

        /// <summary>
        /// ToArray returns a fresh copy of the whole buffer up to its Length, independent of the
        /// current Position.
        /// </summary>
        public byte[] Data => ToArray();
    }

    /// <summary>
    /// Holds only constants, so no instance state is involved.
    /// </summary>
    internal class VuDownloadRequest
    {
        /// <summary>
        /// Each Gen2 value is its first-generation counterpart plus 32 (Overview 30209,
        /// OverviewGen2 30241). Each Gen2V2 value is the counterpart plus 48 (TechnicalData 30213,
        /// TechnicalDataGen2V2 30261). CardDownloadGen2 is one above CardDownload.
        /// </summary>
        public const int InterfaceVersion = 30208;
        public const int Overview = 30209;
        public const int Activities = 30210;
        public const int EventsAndFaults = 30211;
        public const int DetailedSpeed = 30212;
        public const int TechnicalData = 30213;
        public const int OverviewGen2 = 30241;
        public const int ActivitiesGen2 = 30242;
        public const int EventsAndFaultsGen2 = 30243;
        public const int DetailedSpeedGen2 = 30244;
        public const int TechnicalDataGen2 = 30245;
        public const int OverviewGen2V2 = 30257;
        public const int ActivitiesGen2V2 = 30258;
        public const int EventsAndFaultsGen2V2 = 30259;
        public const int TechnicalDataGen2V2 = 30261;
        public const int CardDownloadGen2 = 30226;
        public const int CardDownload = 30225;
        public const int Undefined = 30463;
    }
}
