/*
 * Reads a one-byte count followed by that many place daily work period records.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class VuPlaceDailyWorkPeriodData
  {
    public byte RecordCount;

    [bbTreezNode("VuPlaceDailyWorkPeriodRecords", false, " = ", null)]
    public List<VuPlaceDailyWorkPeriodRecord> Records = new List<VuPlaceDailyWorkPeriodRecord>();

    public void Read(Stream stream)
    {
      RecordStreamHelper.덷(stream, out RecordCount);
      // A byte count limits the list to 255 records, and zero reads none.
      for (int i = 1; i <= RecordCount; i++)
      {
        VuPlaceDailyWorkPeriodRecord item = new VuPlaceDailyWorkPeriodRecord();
        item.Read(stream);
        Records.Add(item);
      }
    }
  }
}
