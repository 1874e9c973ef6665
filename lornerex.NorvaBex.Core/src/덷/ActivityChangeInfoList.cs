/*
 * Keeps activity changes in arrival order and flags each one whose time steps back from the entry
 * before it.
 */
using System.Collections.Generic;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class ActivityChangeInfoList : List<global::돛.ActivityChangeInfo>
  {
    public void AddChange(global::돛.ActivityChangeInfo change)
    {
      // Only the last entry is checked. For example, 10:30 followed by 00:00 sets both flags, and
      // equal times set neither.
      if (Count > 0 && base[Count - 1].Time > change.Time)
      {
        change.OutOfOrder = true;
        if (change.Time.Hour == 0 && change.Time.Minute == 0)
        {
          change.ResetToMidnight = true;
        }
      }
      Add(change);
    }
  }
}
