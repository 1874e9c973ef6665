/*
 * Reads the application identification headers for workshop, control and company cards. Each
 * header starts with a card type ID and a structure version and then reads its count fields. The
 * workshop variant mixes single-byte and 16-bit counts, while the control and company variants
 * each read one 16-bit count. uint16_Value wraps a single 16-bit read.
 */
using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    class WorkshopCardApplicationIdentification
    {
        public byte noOfEventsPerType = 0;
        public byte noOfFaultsPerType = 0;
        public ushort activityStructureLength = 0;
        public ushort noOfCardVehicleRecords = 0;
        public byte noOfCardPlaceRecords = 0;
        public byte noOfCalibrationRecords = 0;

        /// <summary>
        /// The read widths must match the data. The event, fault, place and calibration counts are
        /// single bytes, and the activity length and vehicle record count are 16-bit reads.
        /// Changing any width misaligns every later field.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            typeOfTachographCardID.readFromStream(stream);
            cardStructureVersion.readFromStream(stream);
            noOfEventsPerType = Gen2Util.readFromStream_byte(stream);
            noOfFaultsPerType = Gen2Util.readFromStream_byte(stream);
            activityStructureLength = Gen2Util.readFromStream_uint16(stream);
            noOfCardVehicleRecords = Gen2Util.readFromStream_uint16(stream);
            noOfCardPlaceRecords = Gen2Util.readFromStream_byte(stream);
            noOfCalibrationRecords = Gen2Util.readFromStream_byte(stream);
        }

        public ExtendedSerialNumber typeOfTachographCardID = new ExtendedSerialNumber();
        public CardStructureVersion cardStructureVersion = new CardStructureVersion();
    }

    class ControlCardApplicationIdentification
    {
        public ushort noOfControlActivityRecords = 0;

        /// <summary>
        /// The control and company headers are read the same way; only the meaning of the trailing
        /// 16-bit count differs.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            typeOfTachographCardID.readFromStream(stream);
            cardStructureVersion.readFromStream(stream);
            noOfControlActivityRecords = Gen2Util.readFromStream_uint16(stream);
        }

        public ExtendedSerialNumber typeOfTachographCardID = new ExtendedSerialNumber();
        public CardStructureVersion cardStructureVersion = new CardStructureVersion();
    }

    class CompanyCardApplicationIdentification
    {
        public ushort noOfCompanyActivityRecords = 0;

        public void readFromStream(Stream stream)
        {
            typeOfTachographCardID.readFromStream(stream);
            cardStructureVersion.readFromStream(stream);
            noOfCompanyActivityRecords = Gen2Util.readFromStream_uint16(stream);
        }

        public ExtendedSerialNumber typeOfTachographCardID = new ExtendedSerialNumber();
        public CardStructureVersion cardStructureVersion = new CardStructureVersion();
    }

    class uint16_Value
    {
        public ushort value;

        public void readFromStream(Stream stream)
        {
            value = Gen2Util.readFromStream_uint16(stream);
        }
    }
}
