/*
 * Reads five consecutive 16-bit header values from a card download: the length of the following
 * data, the counts of border crossing, load/unload and load type entry records, and a VU
 * configuration length range. Only the header is read here; the data these values describe is not.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace lornerex.NorvaBex.Core.Gen2
{
    class Generation2_CardDownload_DATA
    {
        public void readFromStream(Stream stream)
        {
            lengthOfFollowingData = Gen2Util.readFromStream_uint16(stream);
            noOfBorderCrossingsRecords = Gen2Util.readFromStream_uint16(stream);
            noOfLoadUnloadRecords = Gen2Util.readFromStream_uint16(stream);
            noOfLoadTypeEntryRecords = Gen2Util.readFromStream_uint16(stream);
            vuConfigurationLengthRange = Gen2Util.readFromStream_uint16(stream);
        }

        [bbTreezNode("LengthOfFollowingData", true, " = ")]
        public ushort lengthOfFollowingData = 0;

        [bbTreezNode("NoOfBorderCrossingsRecords", true, " = ")]
        public ushort noOfBorderCrossingsRecords = 0;

        [bbTreezNode("NoOfLoadUnloadRecords", true, " = ")]
        public ushort noOfLoadUnloadRecords = 0;

        [bbTreezNode("NoOfLoadTypeEntryRecords", true, " = ")]
        public ushort noOfLoadTypeEntryRecords = 0;

        [bbTreezNode("VuConfigurationLengthRange", true, " = ")]
        public ushort vuConfigurationLengthRange = 0;
    }
}
