using lornerex.NorvaBex.Core.Gen2;
using lornerex.NorvaBex.Tools.Tacho;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CardDecodeTests
{
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    /// <summary>An activity change: slot, card and crew bits clear, activity in bits 11-12, minutes of the day.</summary>
    private static int Change(int activity, int minutes) => (activity << 11) | minutes;

    /// <summary>One record of a card download file: file identifier, record type (2 Gen2 data, 3 Gen2 signature), length, body.</summary>
    private static void Record(MemoryStream s, int fileId, byte type, byte[] body)
    {
        Word(s, fileId);
        s.WriteByte(type);
        Word(s, body.Length);
        s.Write(body);
    }

    [Fact]
    public void DriverCardFile_IsDecodedIntoTheDaysActivities()
    {
        // EF_Driver_Activity_Data: oldest and newest day pointers, then the cyclic buffer holding
        // one daily record (previous length, length, date as seconds since 1970, presence counter,
        // distance, activity changes).
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var record = new MemoryStream();
        int[] changes = { Change(0, 0), Change(3, 7 * 60), Change(0, 11 * 60 + 30) };
        Word(record, 0);
        Word(record, 12 + 2 * changes.Length);
        uint seconds = (uint)(day - DateTime.UnixEpoch).TotalSeconds;
        Word(record, (int)(seconds >> 16)); Word(record, (int)(seconds & 0xFFFF));
        Word(record, 1);
        Word(record, 250);
        foreach (var c in changes) Word(record, c);
        var buffer = record.ToArray();
        var activityFile = new MemoryStream();
        Word(activityFile, 0);
        Word(activityFile, 0);
        activityFile.Write(buffer);

        // The card file: EF_Application_Identification (first byte 1: driver card) and the
        // activity file with its signature, all second generation.
        var applicationIdentification = new byte[17];
        applicationIdentification[0] = 1;
        var cardFile = new MemoryStream();
        Record(cardFile, 0x0501, 2, applicationIdentification);
        Record(cardFile, 0x0504, 2, activityFile.ToArray());
        Record(cardFile, 0x0504, 3, new byte[64]);
        cardFile.Position = 0;

        Assert.True(bbTacho_File.IsTachoFile(cardFile));
        var tachoFile = new bbTacho_File();
        tachoFile.Read_From_File(cardFile);
        Assert.Equal(bbTacho_CardType.Driver, tachoFile.Get_Card_Type());
        Assert.Equal(bbTacho_DataType.Gen2, tachoFile.Get_Data_Generation());

        var activitySet = tachoFile.Get_Matching_Structure_Of(bbTacho_File.Gen2_Driver_EF_Driver_Activity_Data, bbTacho_DataType.Gen2);
        Assert.Equal(64, activitySet.Signature.Length);
        var activity = new CardDriverActivity();
        activity.readFromStream(new MemoryStream(activitySet.Binary), activitySet.Binary.Length - 4);

        var daily = Assert.Single(activity.activityDailyRecords);
        Assert.Equal(day, daily.activityRecordDate.時間値);
        Assert.Equal(250, daily.activityDayDistance);
        var decoded = daily.activityChangeInfos.Select(c => (c.Time, c.Activity)).ToList();
        Assert.Equal(new[]
        {
            (day, 돎.ActivityKind.덷),
            (day.AddHours(7), 돎.ActivityKind.돇),
            (day.AddHours(11.5), 돎.ActivityKind.덷)
        }, decoded);

        // A vehicle unit download starts with a TREP header (0x76 0x01), no card file identifier.
        Assert.False(bbTacho_File.IsTachoFile(new MemoryStream(new byte[] { 0x76, 0x01, 0, 0, 0, 0, 0, 0 })));
    }
}
