/*
 * A minute-resolution timestamp held as a signed int of minutes from the UTC 2000 epoch. It
 * converts implicitly to and from int and DateTime, supports arithmetic and comparisons on the raw
 * count, and serializes to JSON as that bare int. Only the DateTime constructor checks the
 * supported range; the int constructor, AddDays and the operators do not. Converting from DateTime
 * drops seconds and ignores DateTime.Kind, while ToDateTime always returns a UTC-kind value.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Kompaktní čas s rozlišením na minutu.
/// Uložen jako minuty od 2000-01-01T00:00:00Z.
/// </summary>
[JsonConverter(typeof(SmallTimeJsonConverter))]
public readonly struct SmallTime : IEquatable<SmallTime>, IComparable<SmallTime>
{
    private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Stores the local clock reading as if it were UTC, because the conversion ignores Kind.
    /// </summary>
    public static SmallTime Now => new SmallTime(DateTime.Now);
    public static SmallTime UtcNow => new SmallTime(DateTime.UtcNow);

    public DateTime ToDateTime() => Epoch.AddMinutes(_value);
    /// <summary>
    /// One day is 1440 minutes, so AddDays(2) adds 2880 to the raw count without a range check.
    /// </summary>
    public SmallTime AddDays(int days) => new SmallTime(_value + (days * 1440));
    /// <summary>The time moved by <paramref name="minutes"/>, as DateTime.AddMinutes gives it (fractions kept).</summary>
    public DateTime AddMinutes(double minutes) => ToDateTime().AddMinutes(minutes);

    private readonly int _value;

    /// <summary>
    /// The bounds checked by the DateTime constructor, expressed as raw minute counts.
    /// </summary>
    public const int MIN_INT_VALUE = -1051371360;
    public const int MAX_INT_VALUE = 2103796800;
    public static readonly SmallTime MinValue = new SmallTime(MIN_INT_VALUE);
    public static readonly SmallTime MaxValue = new SmallTime(MAX_INT_VALUE);

    /// <summary>
    /// No range check here, so any int, including values beyond MIN_INT_VALUE and MAX_INT_VALUE, is
    /// stored as given.
    /// </summary>
    public SmallTime(int minutesFrom2000)
    {
        _value = minutesFrom2000;
    }

    public SmallTime(DateTime dateTime)
    {
        // The cast truncates toward zero. For example, 90 seconds after the epoch gives 1, and 30
        // seconds before it gives 0 rather than -1.
        double minutes = (dateTime - Epoch).TotalMinutes;
        if (minutes < MIN_INT_VALUE || minutes > MAX_INT_VALUE)
            throw new ArgumentOutOfRangeException(
                nameof(dateTime),
                $"DateTime {dateTime} je mimo podporovaný rozsah SmallTime ({MinValue.ToDateTime()} - {MaxValue.ToDateTime()})");
        _value = (int)minutes;
    }

    /// <summary>
    /// Conversion from DateTime can throw ArgumentOutOfRangeException. The conversions involving
    /// int never throw.
    /// </summary>
    public static implicit operator SmallTime(int minutes) => new SmallTime(minutes);
    public static implicit operator int(SmallTime smallTime) => smallTime._value;
    public static implicit operator SmallTime(DateTime dateTime) => new SmallTime(dateTime);
    public static implicit operator DateTime(SmallTime smallTime) => smallTime.ToDateTime();

    /// <summary>
    /// Adds or subtracts raw minute counts, so one operand acts as an offset. For example, value
    /// 100 plus value 30 gives 130.
    /// </summary>
    public static SmallTime operator +(SmallTime a, SmallTime b) => new SmallTime(a._value + b._value);
    public static SmallTime operator -(SmallTime a, SmallTime b) => new SmallTime(a._value - b._value);
    public static bool operator ==(SmallTime a, SmallTime b) => a._value == b._value;
    public static bool operator !=(SmallTime a, SmallTime b) => a._value != b._value;
    public static bool operator <(SmallTime a, SmallTime b) => a._value < b._value;
    public static bool operator >(SmallTime a, SmallTime b) => a._value > b._value;
    public static bool operator <=(SmallTime a, SmallTime b) => a._value <= b._value;
    public static bool operator >=(SmallTime a, SmallTime b) => a._value >= b._value;
    // Against a DateTime (which SmallTime converts to and from) the comparison is made on the DateTime.
    public static bool operator <(SmallTime a, DateTime b) => a.ToDateTime() < b;
    public static bool operator >(SmallTime a, DateTime b) => a.ToDateTime() > b;
    public static bool operator <=(SmallTime a, DateTime b) => a.ToDateTime() <= b;
    public static bool operator >=(SmallTime a, DateTime b) => a.ToDateTime() >= b;

    public bool Equals(SmallTime other) => _value == other._value;

    public int CompareTo(SmallTime other) => _value.CompareTo(other._value);

    public override bool Equals(object obj) => obj is SmallTime other && Equals(other);

    public override int GetHashCode() => _value.GetHashCode();

    /// <summary>
    /// Uses the invariant culture, so value 0 prints "2000-01-01 00:00" on every machine.
    /// </summary>
    public override string ToString() => ToDateTime().ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
    public string ToString(string format) => ToDateTime().ToString(format, CultureInfo.InvariantCulture);

    public int Value => _value;
}

/// <summary>
/// Only a JSON number is accepted, read as the raw minute count. Any other token, such as a date
/// string, throws JsonException, and Write emits the same int.
/// </summary>
public class SmallTimeJsonConverter : JsonConverter<SmallTime>
{
    public override SmallTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Number)
            return new SmallTime(reader.GetInt32());
        throw new JsonException($"Unexpected token type: {reader.TokenType}");
    }

    public override void Write(Utf8JsonWriter writer, SmallTime value, JsonSerializerOptions options)
    {
        writer.WriteNumberValue((int)value);
    }
}
