/*
 * Rebuilds a card's daily activity records from a cyclic buffer. CardDriverActivity reads the
 * oldest and newest record pointers, copies the buffer, and rotates the copy so the oldest record
 * starts at offset 0. It then passes the rotated copy to CardActivityDailyRecordList, which reads
 * records until it has read the one at the newest position and checks that it stopped exactly
 * there. Finally the list sorts the records by date and numbers every change entry across all
 * days.
 */
using System;
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Core.Data;
using 덷;
using 돛;

namespace lornerex.NorvaBex.Core.Gen2
{
    class CardActivityDailyRecord : IComparable
    {
        [bbTreezNode("ActivityPreviousRecordLength", true, " = ")]
        public ushort activityPreviousRecordLength = 0;

        [bbTreezNode("ActivityRecordLength", true, " = ")]
        public ushort activityRecordLength = 0;

        [bbTreezNode("ActivityRecordDate", true, " = ")]
        public CommonDateAndTime activityRecordDate = new CommonDateAndTime();

        [bbTreezNode("ActivityDailyPresenceCounter", true, " = ")]
        public ushort activityDailyPresenceCounter = 0;

        [bbTreezNode("ActivityDayDistance", true, " = ")]
        public ushort activityDayDistance = 0;

        [bbTreezNode("ActivityChangeInfos", false, " = ")]
        public ActivityChangeInfoList activityChangeInfos = new ActivityChangeInfoList();

        public void readFromStream(Stream stream)
        {
            // start is kept because activityRecordLength counts from the beginning of this record,
            // including the header fields read next.
            long start = stream.Position;
            activityPreviousRecordLength = Gen2Util.readFromStream_uint16(stream);
            activityRecordLength = Gen2Util.readFromStream_uint16(stream);
            activityRecordDate.readFromStream(stream, 4);
            activityDailyPresenceCounter = Gen2Util.readFromStream_uint16(stream);
            activityDayDistance = Gen2Util.readFromStream_uint16(stream);
            // Change entries fill the rest of the record, so a record length no larger than the
            // header reads none. The loop only ends once the calls on changeInfo advance the
            // stream past start + activityRecordLength.
            while (stream.Position < start + activityRecordLength)
            {
                // Each entry is built with this record's 時間値 and true before any of its data is
                // read.
                ActivityChangeInfo changeInfo = new ActivityChangeInfo(activityRecordDate.時間値, true);
                changeInfo.덷(stream, 0);
                activityChangeInfos.AddChange(changeInfo);
            }
        }

        public override string ToString()
        {
            return activityRecordDate.ToString();
        }

        /// <summary>
        /// obj is cast with as, so comparing against null or an object of another type throws
        /// NullReferenceException instead of returning a value.
        /// </summary>
        public int CompareTo(object obj)
        {
            return activityRecordDate.時間値.CompareTo((obj as CardActivityDailyRecord).activityRecordDate.時間値);
        }
    }

    class CardActivityDailyRecordList : List<CardActivityDailyRecord>
    {
        /// <summary>
        /// Numbering follows date order because of the Sort first. For example, days holding 3 and
        /// 2 changes get numbers 0, 1, 2 and then 3, 4.
        /// </summary>
        public void numberChangeInfos()
        {
            Sort();
            long number = 0;
            foreach (CardActivityDailyRecord record in this)
            {
                foreach (ActivityChangeInfo changeInfo in record.activityChangeInfos)
                {
                    changeInfo.SequenceNumber = number++;
                }
            }
        }

        public void readFromStream(Stream stream, long newestRecordPosition)
        {
            // Starts as true so that a stream already past newestRecordPosition reads nothing and
            // raises no error.
            bool endReached = true;
            while (stream.Position <= newestRecordPosition)
            {
                // Becomes true only when the last record read began exactly at the newest pointer.
                // Overshooting that position means the records did not line up, which triggers the
                // exception.
                endReached = stream.Position == newestRecordPosition;
                CardActivityDailyRecord record = new CardActivityDailyRecord();
                // The record is added before it is read, so a record that fails partway through
                // stays in the list.
                this.Add(record);
                record.readFromStream(stream);
            }
            if (!endReached)
            {
                throw new Exception("ActivityDailyRecords position: " + stream.Position.ToString() + " newest record: " + newestRecordPosition.ToString());
            }
            numberChangeInfos();
        }
    }

    class CardDriverActivity
    {
        [bbTreezNode("ActivityPointerOldestDayRecord", true, " = ")]
        public ushort activityPointerOldestDayRecord = 0;

        [bbTreezNode("ActivityPointerNewestDayRecord", true, " = ")]
        public ushort activityPointerNewestDayRecord = 0;

        [bbTreezNode("ActivityDailyRecords", false, " = ")]
        public CardActivityDailyRecordList activityDailyRecords = new CardActivityDailyRecordList();

        public void readFromStream(Stream stream, int size)
        {
            activityPointerOldestDayRecord = Gen2Util.readFromStream_uint16(stream);
            activityPointerNewestDayRecord = Gen2Util.readFromStream_uint16(stream);
            long newestPosition = activityPointerNewestDayRecord;
            using (MemoryStream cyclicData = new MemoryStream())
            {
                // Copies size bytes, the cyclic area that follows the two pointers, into
                // cyclicData; the copy order here puts the destination first.
                Gen2Util.copyStream(cyclicData, stream, size);
                using (MemoryStream orderedData = new MemoryStream())
                {
                    cyclicData.Position = activityPointerOldestDayRecord;
                    // Copies from the oldest record to the end of the buffer first, then from the
                    // start of the buffer up to the oldest record. A record split across the wrap
                    // point therefore becomes contiguous.
                    Gen2Util.copyStream(orderedData, cyclicData, size - activityPointerOldestDayRecord);
                    cyclicData.Position = 0;
                    Gen2Util.copyStream(orderedData, cyclicData, activityPointerOldestDayRecord);
                    // Maps the newest pointer into the rotated copy. With size 1000, oldest 600
                    // and newest 200, 200 - 600 = -400, and adding 1000 gives 600.
                    newestPosition -= activityPointerOldestDayRecord;
                    if (newestPosition < 0)
                    {
                        newestPosition += size;
                    }
                    // Writing left orderedData at its end, so the position is reset for reading to
                    // start at the oldest record.
                    orderedData.Position = 0;
                    activityDailyRecords.readFromStream(orderedData, newestPosition);
                }
            }
        }
    }
}
