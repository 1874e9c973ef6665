/*
 * Reads a newest-record pointer, then a caller-given number of GNSS continuous driving records,
 * and appends them to Records in stream order.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class GnssContinuousDriving
  {
    [bbTreezNode("GNSSADPointerNewestRecord", true, " = ", null)]
    public ushort PointerNewestRecord;

    [bbTreezNode("GNSSContinuousDrivingRecords", false, " = ", null)]
    public List<GnssContinuousDrivingRecord> Records = new List<GnssContinuousDrivingRecord>();

    public void Read(Stream stream, int count)
    {
      RecordStreamHelper.덷(stream, out PointerNewestRecord);
      // The count is not in the stream; zero or a negative count reads only the pointer.
      for (int i = 1; i <= count; i++)
      {
        GnssContinuousDrivingRecord item = new GnssContinuousDrivingRecord();
        item.Read(stream);
        Records.Add(item);
      }
    }
  }
}
