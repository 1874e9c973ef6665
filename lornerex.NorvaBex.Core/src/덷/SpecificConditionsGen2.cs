/*
 * Reads a newest-record pointer, then a caller-given number of specific condition records, and
 * appends them to Records in stream order.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class SpecificConditionsGen2
  {
    [bbTreezNode("ConditionPointerNewestRecord", true, " = ", null)]
    public ushort PointerNewestRecord;

    [bbTreezNode("SpecificConditionRecords", false, " = ", null)]
    public List<global::돛.SpecificConditionRecord> Records = new List<global::돛.SpecificConditionRecord>();

    public void Read(Stream stream, int count)
    {
      RecordStreamHelper.덷(stream, out PointerNewestRecord);
      // The count comes from the caller; zero or a negative count reads only the pointer.
      for (int i = 1; i <= count; i++)
      {
        global::돛.SpecificConditionRecord item = new global::돛.SpecificConditionRecord();
        item.덷(stream, 0);
        Records.Add(item);
      }
    }
  }
}
