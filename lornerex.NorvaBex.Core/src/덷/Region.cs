/*
 * Stores a one-byte region code and turns it into a name for codes 1 to 17.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class Region
  {
    public byte Code;

    public string GetName()
    {
      // Code 0 and codes 18 to 255 fall to the default text. ToString shows the number, not the
      // name, so code 5 prints as 5.
      switch (Code)
      {
        case 1:
          return d.hb.돇뎜();
        case 2:
          return d.hb.돇뎡();
        case 3:
          return d.hb.돇뎙();
        case 4:
          return d.hb.돛뎖();
        case 5:
          return d.hb.돇덳();
        case 6:
          return d.hb.돇뎛();
        case 7:
          return d.hb.돇돏();
        case 8:
          return d.hb.돇돀();
        case 9:
          return d.hb.돇뎚();
        case 10:
          return d.hb.돎뎃();
        case 11:
          return d.hb.돇뎓();
        case 12:
          return d.hb.돇덵();
        case 13:
          return d.hb.돇돒();
        case 14:
          return d.hb.돛뎹();
        case 15:
          return d.hb.돇돔();
        case 16:
          return d.hb.돇돢();
        case 17:
          return d.hb.돇뎴();
        default:
          return d.hb.돏();
      }
    }

    public override string ToString()
    {
      return $"{Code}";
    }

    public void Read(Stream stream)
    {
      // Reads exactly one byte with no range check, so any value is kept.
      RecordStreamHelper.덷(stream, out Code);
    }
  }
}
