/*
 * Always reads five SealRecords in a row and ignores length, putting new objects into the fixed
 * array; until then all five slots are null.
 */
using lornerex.NorvaBex.Tools;
using System.IO;
using 덷;

namespace 돛;

class SealDataVu : 덷.StreamRecord
{
    [bbTreezNode("sealRecords", false)]
    private 덷.SealRecord[] SealRecords = new 덷.SealRecord[5];

    public override void 덷(Stream stream, int length = -1)
    {
        for (int i = 0; i < 5; i++)
        {
            global::덷.SealRecord record = new global::덷.SealRecord();
            record.Read(stream);
            SealRecords[i] = record;
        }
    }
} // END class SealDataVu
