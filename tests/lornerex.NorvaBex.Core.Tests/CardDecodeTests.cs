using lornerex.NorvaBex.Core.Gen2;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CardDecodeTests
{
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    /// <summary>An activity change: slot, card and crew bits clear, activity in bits 11-12, minutes of the day.</summary>
    private static int Change(int activity, int minutes) => (activity << 11) | minutes;

    [Fact]
    public void DriverActivityFile_IsDecodedIntoTheDaysActivities()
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

        var file = new MemoryStream();
        Word(file, 0);
        Word(file, 0);
        file.Write(buffer);
        file.Position = 0;

        var activity = new CardDriverActivity();
        activity.readFromStream(file, buffer.Length);

        var daily = Assert.Single(activity.activityDailyRecords);
        Assert.Equal(day, daily.activityRecordDate.時間値);
        Assert.Equal(250, daily.activityDayDistance);
        var decoded = daily.activityChangeInfos.Select(c => (c.Time, c.Activity)).ToList();
        Assert.Equal(new[]
        {
            (day, 돎.뎠.덷),
            (day.AddHours(7), 돎.뎠.돇),
            (day.AddHours(11.5), 돎.뎠.덷)
        }, decoded);
    }
}
