/*
 * Holds the night window as a begin and end time, 22:00 to 06:00 by default, registered under a
 * global setting descriptor, and converts a window to and from text. Parsing splits on an en dash
 * or a hyphen, reads each side as hours with optional minutes, and rejects equal endpoints.
 */
using System.Globalization;

namespace lornerex.NorvaBex.App;

internal class StatementSettings
{
    public static readonly API.Interface.Setting<StatementSettings> Descriptor =
        new(a.nj.쮜쮐(), API.Interface.SettingScope.GLOBAL);

    public static string FormatNight(TimeSpan begin, TimeSpan end) =>
        FormatTime(begin) + a.nj.쮉쮓() + FormatTime(end);

    // только часы и минуты — секунд у ночного режима нет
    private static string FormatTime(TimeSpan time) =>
        $@"{time.Hours}{a.nj.쮣()}{time.Minutes.ToString(a.nj.쮜쯩())}";

    /// <summary>
    /// Out values count only when this returns true. For example, "22:30 – 6" gives 22:30 and
    /// 06:00, while "8-8" fails.
    /// </summary>
    public static bool TryParseNight(string? text, out TimeSpan begin, out TimeSpan end)
    {
        begin = TimeSpan.Zero;
        end = TimeSpan.Zero;

        string[] parts = (text ?? a.nj.쮲()).Split(['–', '-'], StringSplitOptions.TrimEntries);

        if (parts.Length != 2)
            return false;

        if (!TryParseTime(parts[0], out begin) || !TryParseTime(parts[1], out end))
            return false;

        return begin != end;
    }

    /// <summary>
    /// NumberStyles.None allows digits only, so signs and empty parts fail. For example, "7:5"
    /// yields 07:05.
    /// </summary>
    private static bool TryParseTime(string text, out TimeSpan time)
    {
        time = TimeSpan.Zero;

        string[] parts = text.Split(':', StringSplitOptions.TrimEntries);

        if (parts.Length > 2)
            return false;

        if (!int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out int hours))
            return false;

        int minutes = 0;

        if (parts.Length == 2 &&
            !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out minutes))
        {
            return false;
        }

        if (hours > 23 || minutes > 59)
            return false;

        time = new TimeSpan(hours, minutes, 0);

        return true;
    }

    /// <summary>
    /// Parsing accepts an end earlier than the begin, as these defaults show.
    /// </summary>
    public TimeSpan NightBegin { get; set; } = new TimeSpan(22, 00, 00);
    public TimeSpan NightEnd { get; set; } = new TimeSpan(6, 00, 00);
}
