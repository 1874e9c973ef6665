/*
 * Reads card record lists for vehicles used, specific conditions and GNSS AD data. There are two
 * vehicle record layouts: E0525_PlaceRecord ends with a vehicle identification number, and
 * E0527_PlaceRecord stops after the data block counter. new025 converts the shorter form into the
 * longer one. Each vehicles-used reader and each pointer-led list reads a newest-record pointer
 * and then a caller-given count of records. The pointer is stored but never used to reorder the
 * records.
 */
using System.Collections.Generic;
using System.Linq;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;
using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    class E0525_PlaceRecord
    {
        [bbTreezNode("VehicleOdometerBegin", true, " = ")]
        public CommonInt vehicleOdometerBegin = new CommonInt();

        [bbTreezNode("VehicleOdometerEnd", true, " = ")]
        public CommonInt vehicleOdometerEnd = new CommonInt();

        [bbTreezNode("VehicleFirstUse", true, " = ")]
        public CommonDateAndTime vehicleFirstUse = new CommonDateAndTime();

        [bbTreezNode("VehicleLastUse", true, " = ")]
        public CommonDateAndTime vehicleLastUse = new CommonDateAndTime();

        [bbTreezNode("VehicleRegistration", false, " = ")]
        public VehicleRegistrationIdentification vehicleRegistration = new VehicleRegistrationIdentification();

        [bbTreezNode("VuDataBlockCounter", true, " = ")]
        public ushort vuDataBlockCounter = 0;

        [bbTreezNode("VehicleIdentificationNumber", true, " = ")]
        public CommonIdentAndDate vehicleIdentificationNumber = new CommonIdentAndDate();

        /// <summary>
        /// Shows the first and last use dates joined by SystemData.defaultSplit.
        /// </summary>
        public override string ToString()
        {
            return vehicleFirstUse.ToString() + SystemData.defaultSplit + vehicleLastUse.ToString();
        }


        /// <summary>
        /// The fields are read in stream order, ending with the identification number at length 17.
        /// Both odometers go through readFromStream_UInt24 with argument 0.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            vehicleOdometerBegin.readFromStream_UInt24(stream, 0);
            vehicleOdometerEnd.readFromStream_UInt24(stream, 0);
            vehicleFirstUse.readFromStream(stream, 4);
            vehicleLastUse.readFromStream(stream, 4);
            vehicleRegistration.readFromStream(stream, 15);
            vuDataBlockCounter = Gen2Util.readFromStream_uint16(stream);
            vehicleIdentificationNumber.readFromStream(stream, 17);
        }

        /// <summary>
        /// Assigns each field the two layouts share straight from the E0527 record. Because the
        /// E0527 form has no identification number, the result gets a new empty CommonIdentAndDate,
        /// which keeps that field non-null.
        /// </summary>
        public static E0525_PlaceRecord new025(E0527_PlaceRecord from)
        {
            E0525_PlaceRecord result = new E0525_PlaceRecord();
            result.vehicleOdometerBegin = from.vehicleOdometerBegin;
            result.vehicleOdometerEnd = from.vehicleOdometerEnd;
            result.vehicleFirstUse = from.vehicleFirstUse;
            result.vehicleLastUse = from.vehicleLastUse;
            result.vehicleRegistration = from.vehicleRegistration;
            result.vuDataBlockCounter = from.vuDataBlockCounter;
            result.vehicleIdentificationNumber = new CommonIdentAndDate();
            return result;
        }
    }

    class E0527_PlaceRecord
    {
        [bbTreezNode("VehicleOdometerBegin", true, " = ")]
        public CommonInt vehicleOdometerBegin = new CommonInt();

        [bbTreezNode("VehicleOdometerEnd", true, " = ")]
        public CommonInt vehicleOdometerEnd = new CommonInt();

        [bbTreezNode("VehicleFirstUse", true, " = ")]
        public CommonDateAndTime vehicleFirstUse = new CommonDateAndTime();

        [bbTreezNode("VehicleLastUse", true, " = ")]
        public CommonDateAndTime vehicleLastUse = new CommonDateAndTime();

        [bbTreezNode("VehicleRegistration", false, " = ")]
        public VehicleRegistrationIdentification vehicleRegistration = new VehicleRegistrationIdentification();

        [bbTreezNode("VuDataBlockCounter", true, " = ")]
        public ushort vuDataBlockCounter = 0;

        public override string ToString()
        {
            return vehicleFirstUse.ToString() + SystemData.defaultSplit + vehicleLastUse.ToString();
        }
        /// <summary>
        /// Uses the same order as E0525_PlaceRecord.readFromStream but without the trailing
        /// identification number. Reading one layout with the other's method would misalign every
        /// record after the first.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            vehicleOdometerBegin.readFromStream_UInt24(stream, 0);
            vehicleOdometerEnd.readFromStream_UInt24(stream, 0);
            vehicleFirstUse.readFromStream(stream, 4);
            vehicleLastUse.readFromStream(stream, 4);
            vehicleRegistration.readFromStream(stream, 15);
            vuDataBlockCounter = Gen2Util.readFromStream_uint16(stream);
        }
    }

    class E0525_PlaceRecordList : List<E0525_PlaceRecord>
    {
        /// <summary>
        /// Reads exactly count records back to back, and a count of 0 or below reads none. Each
        /// record is added before it is read, so a failed read leaves a partial record in the list.
        /// </summary>
        public void readFromStream(Stream stream, int count)
        {
            for (int i = 1; i <= count; i++)
            {
                E0525_PlaceRecord record = new E0525_PlaceRecord();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }

    class E0527_PlaceRecordList : List<E0527_PlaceRecord>
    {
        public void readFromStream(Stream stream, int count)
        {
            for (int i = 1; i <= count; i++)
            {
                E0527_PlaceRecord record = new E0527_PlaceRecord();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }

    class E0525_CardVehiclesUsed
    {
        [bbTreezNode("VehiclePointerNewestRecord", true, " = ")]
        public ushort vehiclePointerNewestRecord = 0;

        /// <summary>
        /// The pointer is read before the records but is not applied, so cardVehicleRecords stays
        /// in stored order rather than newest-first.
        /// </summary>
        public void readFromStream(Stream stream, int count)
        {
            vehiclePointerNewestRecord = Gen2Util.readFromStream_uint16(stream);
            cardVehicleRecords.readFromStream(stream, count);
        }

        [bbTreezNode("CardVehicleRecords", false, " = ")]
        public E0525_PlaceRecordList cardVehicleRecords = new E0525_PlaceRecordList();
    }

    class E0527_CardVehiclesUsed
    {
        [bbTreezNode("VehiclePointerNewestRecord", true, " = ")]
        public ushort vehiclePointerNewestRecord = 0;

        [bbTreezNode("CardVehicleRecords", false, " = ")]
        public E0527_PlaceRecordList cardVehicleRecords = new E0527_PlaceRecordList();

        public void readFromStream(Stream stream, int count)
        {
            vehiclePointerNewestRecord = Gen2Util.readFromStream_uint16(stream);
            cardVehicleRecords.readFromStream(stream, count);
        }
    }

    class CardPlaceRecordList : List<CardPlaceRecord>
    {
        /// <summary>
        /// Same count-driven loop for CardPlaceRecord entries, with no pointer read first.
        /// </summary>
        public void readFromStream(Stream stream, int count)
        {
            for (int i = 1; i <= count; i++)
            {
                CardPlaceRecord record = new CardPlaceRecord();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }

    class E0525_SpecificConditionRecordList : List<E0525_SpecificConditionRecord>
    {
        public ushort conditionPointerNewestRecord = 0;

        public void readFromStream(Stream stream, int count)
        {
            // The pointer comes before the records and is read through the ushort out overload; it
            // does not affect the reading order.
            Gen2Util.readFromStream(stream, out conditionPointerNewestRecord);
            for (int i = 1; i <= count; i++)
            {
                E0525_SpecificConditionRecord record = new E0525_SpecificConditionRecord();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }

    class E0525_SpecificConditionRecord
    {
        /// <summary>
        /// Reads the entry time with length 4, then specificConditionType through uint8_Value.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            entryTime.readFromStream(stream, 4);
            specificConditionType.readFromStream(stream);
        }

        [bbTreezNode("EntryTime", true, " = ")]
        public CommonDateAndTime entryTime = new CommonDateAndTime();

        [bbTreezNode("AuthenticationStatus", true, " = ")]
        public uint8_Value specificConditionType = new uint8_Value();
    }

    class E0525_GNSSADRecordList : List<E0525_GNSSADRecord>
    {
        public ushort gnssADPointerNewestRecord = 0;

        public void readFromStream(Stream stream, int count)
        {
            // Reads the pointer first, then count GNSS AD records, each reading its own fields.
            Gen2Util.readFromStream(stream, out gnssADPointerNewestRecord);
            for (int i = 1; i <= count; i++)
            {
                E0525_GNSSADRecord record = new E0525_GNSSADRecord();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }
}
