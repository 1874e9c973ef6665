/*
 * Reads a two-byte count and then that many activity changes, each tied to the day given at
 * construction. The changes go into a list that flags entries whose time runs backwards.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class ActivityChangeBlock
  {
    [bbTreezNode("ActivityChangeInfos", false, " = ", null)]
    public ActivityChangeInfoList Changes = new ActivityChangeInfoList();
    private global::돛.뎬 day;
    public ushort Count;

    public void Read(Stream stream)
    {
      RecordStreamHelper.덷(stream, out byte high);
      RecordStreamHelper.덷(stream, out byte low);
      // The high byte comes first, so high 1 and low 2 give a count of 258; a count of zero reads
      // nothing.
      Count = (ushort)(high * 256 + low);
      for (int i = 1; i <= Count; i++)
      {
        global::돛.ActivityChangeInfo change = new global::돛.ActivityChangeInfo(day.돛, false);
        change.덷(stream, 0);
        Changes.AddChange(change);
      }
    }

    public ActivityChangeBlock(global::돛.뎬 day)
    {
      this.day = day;
    }
  }
}
