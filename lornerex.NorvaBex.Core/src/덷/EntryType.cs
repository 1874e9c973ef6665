/*
 * Reads one byte from the stream as a place entry type and turns it into localized text through a
 * fixed table of eight texts.
 */
using System.IO;
using lornerex.App.Localization;

namespace 덷
{
  class EntryType
  {
    public 돎.PlaceEntryType Type;
    public 돎.PlaceEntryType wv => Type;

    public void 덷(Stream stream) => Read(stream);
    public static bbLoc EntryText1 = new bbLoc(d.hb.돛돆(), d.hb.돛뎰());

    public static bbLoc EntryText2 = new bbLoc(d.hb.돛뎃(), d.hb.돛돋());

    public static bbLoc EntryText3 = new bbLoc(d.hb.돛뎄(), d.hb.돛돗());

    public static bbLoc EntryText4 = new bbLoc(d.hb.돛덮(), d.hb.돛돐());

    public static bbLoc EntryText5 = new bbLoc(d.hb.돛덻(), d.hb.돛돫());

    public static bbLoc EntryText6 = new bbLoc(d.hb.돛돟(), d.hb.돇덷());

    public static bbLoc EntryText7 = new bbLoc(d.hb.돇돎(), d.hb.돇돛());

    public static bbLoc EntryText8 = new bbLoc(d.hb.돇돇(), d.hb.돇돖());

    /// <summary>
    /// Values with no matching case keep the initial text. The enum order does not follow the
    /// numbering of the texts; for example, 덷 maps to EntryText2.
    /// </summary>
    public override string ToString()
    {
      string text = d.hb.돉();
      switch (Type)
      {
        case 돎.PlaceEntryType.덷:
          text = (string)EntryText2;
          break;
        case 돎.PlaceEntryType.돎:
          text = (string)EntryText6;
          break;
        case 돎.PlaceEntryType.돛:
          text = (string)EntryText3;
          break;
        case 돎.PlaceEntryType.돇:
          text = (string)EntryText7;
          break;
        case 돎.PlaceEntryType.돖:
          text = (string)EntryText1;
          break;
        case 돎.PlaceEntryType.뎜:
          text = (string)EntryText5;
          break;
        case 돎.PlaceEntryType.뎡:
          text = (string)EntryText4;
          break;
        case 돎.PlaceEntryType.뎙:
          text = (string)EntryText8;
          break;
      }
      return text;
    }

    public void Read(Stream stream)
    {
      RecordStreamHelper.덷(stream, out byte value);
      // The byte is cast with no range check, so a value outside the enum is stored as it is and
      // ToString falls back to the initial text.
      Type = (돎.PlaceEntryType)value;
    }
  }
}
