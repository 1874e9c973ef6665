/*
 * Reads card event and fault records. Each record reads its type, begin time, end time and vehicle
 * registration in that order. The list classes read a fixed number of type groups, each holding
 * the same per-type count of records. The data read here stores no sizes, so the count passed in
 * alone decides how many records are consumed.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;

namespace lornerex.NorvaBex.Core.Gen2
{
    class CardEventRecord
    {
        [bbTreezNode("EventType", true, " = ")]
        public EventFaultType eventType = new EventFaultType();

        [bbTreezNode("EventBeginTime", true, " = ")]
        public CommonDateAndTime eventBeginTime = new CommonDateAndTime();

        [bbTreezNode("EventEndTime", true, " = ")]
        public CommonDateAndTime eventEndTime = new CommonDateAndTime();

        [bbTreezNode("EventVehicleRegistration", false, " = ")]
        public VehicleRegistrationIdentification eventVehicleRegistration = new VehicleRegistrationIdentification();

        /// <summary>
        /// Both times are read with length 4 and the registration with length 15, so a record must
        /// be read whole before the next one starts.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            eventType.readFromStream(stream);
            eventBeginTime.readFromStream(stream, 4);
            eventEndTime.readFromStream(stream, 4);
            eventVehicleRegistration.readFromStream(stream, 15);
        }

        public override string ToString()
        {
            return eventType.ToString();
        }
    }

    class CardEventRecordList : List<CardEventRecord>
    {
        /// <summary>
        /// Reads 6 groups of noOfEventsPerType records, so a count of 3 gives 18 records. The loop
        /// variable type is not stored; each record's type comes from its own data. A count of 0 or
        /// less reads nothing.
        /// </summary>
        public void readFromStream(Stream stream, int noOfEventsPerType)
        {
            for (int type = 1; type <= 6; type++)
            {
                for (int i = 1; i <= noOfEventsPerType; i++)
                {
                    CardEventRecord record = new CardEventRecord();
                    this.Add(record);
                    record.readFromStream(stream);
                }
            }
        }

        /// <summary>
        /// Same layout with 11 groups, so a count of 3 reads 33 records. The two methods are not
        /// interchangeable on the same data.
        /// </summary>
        public void readFromStream_Gen2(Stream stream, int noOfEventsPerType)
        {
            for (int type = 1; type <= 11; type++)
            {
                for (int i = 1; i <= noOfEventsPerType; i++)
                {
                    CardEventRecord record = new CardEventRecord();
                    this.Add(record);
                    record.readFromStream(stream);
                }
            }
        }
    }

    class CardFaultRecord
    {
        [bbTreezNode("FaultType", true, " = ")]
        public EventFaultType faultType = new EventFaultType();

        [bbTreezNode("FaultBeginTime", true, " = ")]
        public CommonDateAndTime faultBeginTime = new CommonDateAndTime();

        [bbTreezNode("FaultEndTime", true, " = ")]
        public CommonDateAndTime faultEndTime = new CommonDateAndTime();

        [bbTreezNode("FaultVehicleRegistration", false, " = ")]
        public VehicleRegistrationIdentification faultVehicleRegistration = new VehicleRegistrationIdentification();

        /// <summary>
        /// Same field order and lengths as CardEventRecord.readFromStream.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            faultType.readFromStream(stream);
            faultBeginTime.readFromStream(stream, 4);
            faultEndTime.readFromStream(stream, 4);
            faultVehicleRegistration.readFromStream(stream, 15);
        }

        public override string ToString()
        {
            return faultType.ToString();
        }
    }

    class CardFaultRecordList : List<CardFaultRecord>
    {
        /// <summary>
        /// Faults come in 2 groups, so a count of 4 reads 8 records.
        /// </summary>
        public void readFromStream(Stream stream, int noOfFaultsPerType)
        {
            for (int type = 1; type <= 2; type++)
            {
                for (int i = 1; i <= noOfFaultsPerType; i++)
                {
                    CardFaultRecord record = new CardFaultRecord();
                    this.Add(record);
                    record.readFromStream(stream);
                }
            }
        }
    }
}
