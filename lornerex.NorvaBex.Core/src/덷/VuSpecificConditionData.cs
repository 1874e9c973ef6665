/*
 * Reads a two-byte count and then that many specific condition records.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class VuSpecificConditionData
  {
    [bbTreezNode("SpecificConditionRecords", false, " = ", null)]
    public List<global::돛.SpecificConditionRecord> Records = new List<global::돛.SpecificConditionRecord>();

    public ushort RecordCount;

    public void Read(Stream stream)
    {
      RecordStreamHelper.덷(stream, out byte high);
      RecordStreamHelper.덷(stream, out byte low);
      // The high byte comes first, so 0x01 and 0x2C give 300 records; the count can reach 65535.
      RecordCount = (ushort)(high * 256 + low);
      for (int i = 1; i <= RecordCount; i++)
      {
        global::돛.SpecificConditionRecord record = new global::돛.SpecificConditionRecord();
        record.덷(stream, 0);
        Records.Add(record);
      }
    }
  }
}
