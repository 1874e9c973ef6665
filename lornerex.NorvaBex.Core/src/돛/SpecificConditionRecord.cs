/*
 * Reads one specific condition as an entry time followed by a one-byte condition code. It shows
 * the condition as localized text for four known codes and sorts records by entry time.
 */
using System;
using System.IO;
using lornerex.App.Localization;
using lornerex.NorvaBex.Tools;

namespace 돛
{
  class SpecificConditionRecord : global::덷.StreamRecord, IComparable
  {
    [bbTreezNode("SpecificConditionType", true, " = ", null)]
    public global::돎.SpecificConditionCode ConditionType;

    [bbTreezNode("EntryTime", true, " = ", null)]
    public 뎬 EntryTime = new 뎬();

    public static bbLoc ConditionText1 = new bbLoc(d.hb.덵돛(), d.hb.덵돇());

    public static bbLoc ConditionText2 = new bbLoc(d.hb.덵돖(), d.hb.덵뎜());

    public static bbLoc ConditionText3 = new bbLoc(d.hb.덵뎡(), d.hb.덵뎙());

    public static bbLoc ConditionText4 = new bbLoc(d.hb.덵덳(), d.hb.덵뎛());

    public override string ToString()
    {
      string text = d.hb.돉();
      // Codes outside the four named cases keep the initial text.
      switch (ConditionType)
      {
        case global::돎.SpecificConditionCode.돎:
          text = (string)ConditionText1;
          break;
        case global::돎.SpecificConditionCode.돛:
          text = (string)ConditionText2;
          break;
        case global::돎.SpecificConditionCode.돇:
          text = (string)ConditionText3;
          break;
        case global::돎.SpecificConditionCode.돖:
          text = (string)ConditionText4;
          break;
      }
      return text;
    }

    public override void 덷(Stream stream, int size = 0)
    {
      EntryTime.덷(stream, 4);
      byte type;
      global::덷.RecordStreamHelper.덷(stream, out type);
      // The byte is cast with no range check, so an unknown code is kept and only changes what
      // ToString shows.
      ConditionType = (global::돎.SpecificConditionCode)type;
    }

    public int CompareTo(object obj)
    {
      // Compares the 돛 value of each EntryTime. A null argument, or one of another type, makes the
      // cast yield null and the member access throw.
      return EntryTime.돛.CompareTo((obj as SpecificConditionRecord).EntryTime.돛);
    }
  }
}
