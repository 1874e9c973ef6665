/*
 * Reads a card structure version and two layouts of card application identification data. Both
 * layouts start with a card type ID and a CardStructureVersion, then read the counts and lengths
 * that size later card sections. The V2 layout widens the place record count to 16 bits and
 * appends three more 16-bit counts, so each method must only be used on data with its own layout.
 */
using lornerex.NorvaBex.Tools;
using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    class CardStructureVersion
    {
        [bbTreezNode("structtype", true, " = ")]
        public byte structType = 0;

        [bbTreezNode("structindex", true, " = ")]
        public byte structIndex = 0;

        /// <summary>
        /// Reads two single bytes: the type first, then the index.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            Gen2Util.readFromStream(stream, out structType);
            Gen2Util.readFromStream(stream, out structIndex);
        }

        /// <summary>
        /// Joins the two bytes with a dot; for example, structType 1 and structIndex 0 give "1.0".
        /// </summary>
        public override string ToString()
        {
            return structType.ToString() + "." + structIndex.ToString();
        }
    }

    class Generation2_CardApplicationIdentification_DATA
    {
        [bbTreezNode("TypeOfTachographCardID", true, " = ")]
        public ExtendedSerialNumber typeOfTachographCardID = new ExtendedSerialNumber();

        [bbTreezNode("CardStructureVersion", false, " = ")]
        public CardStructureVersion cardStructureVersion = new CardStructureVersion();

        [bbTreezNode("NoOfEventsPerType", true, " = ")]
        public byte noOfEventsPerType = 0;

        [bbTreezNode("NoOfFaultsPerType", true, " = ")]
        public byte noOfFaultsPerType = 0;

        [bbTreezNode("ActivityStructureLength", true, " = ")]
        public ushort activityStructureLength = 0;

        [bbTreezNode("NoOfCardVehicleRecords", true, " = ")]
        public ushort noOfCardVehicleRecords = 0;

        [bbTreezNode("NoOfCardPlaceRecords", true, " = ")]
        public byte noOfCardPlaceRecords = 0;

        /// <summary>
        /// The place record count is a single byte here, so this layout can express at most 255
        /// place records. Reading V2 data with this method stops partway through its 16-bit place
        /// count and leaves the stream misaligned for whatever is read next.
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
        }
    }

    class Generation2_CardApplicationIdentification_V2_DATA
    {
        [bbTreezNode("TypeOfTachographCardID", true, " = ")]
        public ExtendedSerialNumber typeOfTachographCardID = new ExtendedSerialNumber();

        [bbTreezNode("CardStructureVersion", false, " = ")]
        public CardStructureVersion cardStructureVersion = new CardStructureVersion();

        [bbTreezNode("NoOfEventsPerType", true, " = ")]
        public byte noOfEventsPerType = 0;

        [bbTreezNode("NoOfFaultsPerType", true, " = ")]
        public byte noOfFaultsPerType = 0;

        [bbTreezNode("ActivityStructureLength", true, " = ")]
        public ushort activityStructureLength = 0;

        [bbTreezNode("NoOfCardVehicleRecords", true, " = ")]
        public ushort noOfCardVehicleRecords = 0;

        [bbTreezNode("NoOfCardPlaceRecords", true, " = ")]
        public ushort noOfCardPlaceRecords = 0;


        [bbTreezNode("NoOfGNSSADRecords", true, " = ")]
        public ushort noOfGNSSADRecords = 0;

        [bbTreezNode("NoOfSpecificConditionRecords", true, " = ")]
        public ushort noOfSpecificConditionRecords = 0;

        [bbTreezNode("NoOfCardVehicleUnitRecords", true, " = ")]
        public ushort noOfCardVehicleUnitRecords = 0;

        /// <summary>
        /// Reads the same leading fields as the V1 method. The last three counts, for GNSS AD,
        /// specific condition and vehicle unit records, exist only in this layout.
        /// </summary>
        public void readFromStream(Stream stream)
        {
            typeOfTachographCardID.readFromStream(stream);
            cardStructureVersion.readFromStream(stream);
            noOfEventsPerType = Gen2Util.readFromStream_byte(stream);
            noOfFaultsPerType = Gen2Util.readFromStream_byte(stream);
            activityStructureLength = Gen2Util.readFromStream_uint16(stream);
            noOfCardVehicleRecords = Gen2Util.readFromStream_uint16(stream);
            // Unlike the V1 method, this count is a 16-bit read.
            noOfCardPlaceRecords = Gen2Util.readFromStream_uint16(stream);
            noOfGNSSADRecords = Gen2Util.readFromStream_uint16(stream);
            noOfSpecificConditionRecords = Gen2Util.readFromStream_uint16(stream);
            noOfCardVehicleUnitRecords = Gen2Util.readFromStream_uint16(stream);
        }
    }
}
