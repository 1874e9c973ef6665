/*
 * Reads a fixed block of 56 specific condition records; the stream holds no count or pointer for
 * them.
 */
using System.Collections.Generic;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class SpecificConditions
  {
    [bbTreezNode("SpecificConditionRecords", false, " = ", null)]
    public List<global::돛.SpecificConditionRecord> Records = new List<global::돛.SpecificConditionRecord>();

    public void Read(Stream stream)
    {
      for (short i = 1; i <= 56; i = (short)(i + 1))
      {
        global::돛.SpecificConditionRecord record = new global::돛.SpecificConditionRecord();
        // The record is added before it is read, so a failed read leaves it in the list.
        Records.Add(record);
        record.덷(stream, 0);
      }
    }
  }
}
