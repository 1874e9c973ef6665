/*
 * Reads a list of time-stamped status records: first a newest-record pointer, then count records,
 * each holding a date read with length 4 followed by a uint8_Value. The pointer is only stored,
 * and the records keep stream order.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;

namespace lornerex.NorvaBex.Core.Gen2
{
    class E0527_SpecConditionRecordList : List<E0527_SpecConditionRecords>
    {
        public ushort conditionPointerNewestRecord = 0;

        public void readFromStream(Stream stream, int count)
        {
            Gen2Util.readFromStream(stream, out conditionPointerNewestRecord);
            for (int i = 1; i <= count; i++)
            {
                E0527_SpecConditionRecords record = new E0527_SpecConditionRecords();
                this.Add(record);
                record.readFromStream(stream);
            }
        }
    }

    class E0527_SpecConditionRecords
    {
        public void readFromStream(Stream stream)
        {
            // The time stamp must be read first; reading the status value first would misalign
            // both fields.
            timeStamp.readFromStream(stream, 4);
            authenticationStatus.readFromStream(stream);
        }
        [bbTreezNode("TimeStamp", true, " = ")]
        public CommonDateAndTime timeStamp = new CommonDateAndTime();
        [bbTreezNode("AuthenticationStatus", true, " = ")]
        public uint8_Value authenticationStatus = new uint8_Value();
    }
}
