/*
 * MediumTime holds a UTC time to the second as whole minutes since 2000-01-01 plus a seconds byte,
 * with the minutes limited to SmallTime's range when built from a DateTime. It converts implicitly
 * to and from DateTime and from SmallTime, and explicitly to SmallTime. Equality, ordering and
 * hashing all use the total seconds, minutes*60+seconds. The JSON converter stores that same total
 * as one integer.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Time to the second: minutes from 2000-01-01T00:00:00Z (as SmallTime) plus seconds 0-59.
/// </summary>
[JsonConverter(typeof(MediumTimeJsonConverter))]
public readonly struct MediumTime : IEquatable<MediumTime>, IComparable<MediumTime>
{
	private static readonly DateTime Epoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public int Minutes { get; }
	public byte Seconds { get; }

	public static readonly MediumTime MinValue = new MediumTime(SmallTime.MIN_INT_VALUE, 0);
	public static readonly MediumTime MaxValue = new MediumTime(SmallTime.MAX_INT_VALUE, 59);

	/// <summary>
	/// This constructor checks no range: (1, 60) has 120 total seconds and so equals (2, 0).
	/// </summary>
	public MediumTime(int minutes, byte seconds)
	{
		Minutes = minutes;
		Seconds = seconds;
	}

	public MediumTime(DateTime dateTime)
	{
		// As SmallTime: any DateTimeKind counts as UTC; parts of a second are dropped.
		long total = (long)Math.Floor((dateTime - Epoch).TotalSeconds);
		// Flooring keeps Seconds within 0-59 before the epoch too: -1.5 s gives total -2, minutes
		// -1 and seconds 58.
		long minutes = (long)Math.Floor(total / 60.0);
		if (minutes < SmallTime.MIN_INT_VALUE || minutes > SmallTime.MAX_INT_VALUE)
			throw new ArgumentOutOfRangeException(nameof(dateTime));
		Minutes = (int)minutes;
		Seconds = (byte)(total - minutes * 60);
	}

	/// <summary>
	/// The result has DateTimeKind.Utc because Epoch does.
	/// </summary>
	public DateTime ToDateTime() => Epoch.AddMinutes(Minutes).AddSeconds(Seconds);

	public DateTime Value => ToDateTime();

	/// <summary>
	/// Goes through DateTime, so a fractional result loses its part of a second and the range is
	/// checked again.
	/// </summary>
	public MediumTime AddMinutes(double minutes) => new MediumTime(ToDateTime().AddMinutes(minutes));

	/// <summary>
	/// Computed in long so that minutes*60 cannot overflow an int.
	/// </summary>
	private long TotalSeconds => (long)Minutes * 60 + Seconds;

	public static implicit operator MediumTime(DateTime dateTime) => new MediumTime(dateTime);
	public static implicit operator DateTime(MediumTime time) => time.ToDateTime();
	/// <summary>
	/// SmallTime's Value is taken as the minutes, with zero seconds.
	/// </summary>
	public static implicit operator MediumTime(SmallTime time) => new MediumTime(time.Value, 0);
	/// <summary>
	/// The seconds are dropped.
	/// </summary>
	public static explicit operator SmallTime(MediumTime time) => new SmallTime(time.Minutes);

	public static bool operator ==(MediumTime a, MediumTime b) => a.TotalSeconds == b.TotalSeconds;
	public static bool operator !=(MediumTime a, MediumTime b) => a.TotalSeconds != b.TotalSeconds;
	public static bool operator <(MediumTime a, MediumTime b) => a.TotalSeconds < b.TotalSeconds;
	public static bool operator >(MediumTime a, MediumTime b) => a.TotalSeconds > b.TotalSeconds;
	public static bool operator <=(MediumTime a, MediumTime b) => a.TotalSeconds <= b.TotalSeconds;
	public static bool operator >=(MediumTime a, MediumTime b) => a.TotalSeconds >= b.TotalSeconds;
	// Against a DateTime (which MediumTime converts to and from) the comparison is made on the DateTime.
	public static bool operator <(MediumTime a, DateTime b) => a.ToDateTime() < b;
	public static bool operator >(MediumTime a, DateTime b) => a.ToDateTime() > b;
	public static bool operator <=(MediumTime a, DateTime b) => a.ToDateTime() <= b;
	public static bool operator >=(MediumTime a, DateTime b) => a.ToDateTime() >= b;

	public bool Equals(MediumTime other) => TotalSeconds == other.TotalSeconds;
	public int CompareTo(MediumTime other) => TotalSeconds.CompareTo(other.TotalSeconds);
	public override bool Equals(object obj) => obj is MediumTime other && Equals(other);
	public override int GetHashCode() => TotalSeconds.GetHashCode();

	public override string ToString() => ToDateTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	public string ToString(string format) => ToDateTime().ToString(format, CultureInfo.InvariantCulture);
}

public class MediumTimeJsonConverter : JsonConverter<MediumTime>
{
	// JSON holds the total seconds from the epoch as one integer.
	public override MediumTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		if (reader.TokenType != JsonTokenType.Number)
			throw new JsonException($"Unexpected token type: {reader.TokenType}");
		long total = reader.GetInt64();
		// The same floor split as the DateTime constructor: 125 gives minutes 2 and seconds 5, and
		// -1 gives minutes -1 and seconds 59.
		long minutes = (long)Math.Floor(total / 60.0);
		return new MediumTime((int)minutes, (byte)(total - minutes * 60));
	}

	public override void Write(Utf8JsonWriter writer, MediumTime value, JsonSerializerOptions options)
		=> writer.WriteNumberValue((long)value.Minutes * 60 + value.Seconds);
}
