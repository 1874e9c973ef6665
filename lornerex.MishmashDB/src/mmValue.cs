using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace lornerex.MishmashDB;

/// <summary>
/// One typed value of a condition or of a stored object: BOOL, NUMBER, DATETIME or STRING.
/// Null is a value too (IsNull), so a stored null differs from a missing value (no mmValue).
/// </summary>
public class mmValue
{
	public mmValueType ValueType { get; }
	public bool IsNull => Value == null;
	internal object? Value { get; }

	public mmValue(object? value)
	{
		switch (value)
		{
			case null: ValueType = mmValueType.STRING; Value = null; break;
			case mmValue v: ValueType = v.ValueType; Value = v.Value; break;
			case bool b: ValueType = mmValueType.BOOL; Value = b; break;
			case DateTime dt: ValueType = mmValueType.DATETIME; Value = dt; break;
			case DateTimeOffset dto: ValueType = mmValueType.DATETIME; Value = dto.UtcDateTime; break;
			case string s: ValueType = mmValueType.STRING; Value = s; break;
			case Enum e: ValueType = mmValueType.NUMBER; Value = Convert.ToDouble(e, CultureInfo.InvariantCulture); break;
			case sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal:
				ValueType = mmValueType.NUMBER; Value = Convert.ToDouble(value, CultureInfo.InvariantCulture); break;
			default: ValueType = mmValueType.STRING; Value = Convert.ToString(value, CultureInfo.InvariantCulture); break;
		}
	}

	private mmValue(mmValueType type, object? value) { ValueType = type; Value = value; }

	public static mmValue FromString(string? value) => new mmValue(value);

	/// <summary>
	/// The value read as the given type, or null when it can't be read so (e.g. "abc" as NUMBER).
	/// </summary>
	internal mmValue? As(mmValueType type)
	{
		if (Value == null || type == ValueType) return new mmValue(type, Value);
		switch (type)
		{
			case mmValueType.STRING:
				return new mmValue(type, Value switch
				{
					DateTime dt => dt.ToString("O", CultureInfo.InvariantCulture),
					bool b => b ? "true" : "false",
					_ => Convert.ToString(Value, CultureInfo.InvariantCulture)
				});
			case mmValueType.NUMBER:
				if (Value is bool bn) return new mmValue(type, bn ? 1d : 0d);
				if (Value is string sn && double.TryParse(sn, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return new mmValue(type, d);
				return null;
			case mmValueType.BOOL:
				if (Value is double db) return new mmValue(type, db != 0);
				if (Value is string sb && bool.TryParse(sb, out var b2)) return new mmValue(type, b2);
				return null;
			case mmValueType.DATETIME:
				if (Value is string sd && DateTime.TryParse(sd, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dt2)) return new mmValue(type, dt2);
				return null;
		}
		return null;
	}

	/// <summary>
	/// Reads a JSON value as the given type; null when it can't be read so.
	/// </summary>
	internal static mmValue? FromJson(JsonNode? node, mmValueType type)
	{
		if (node == null) return new mmValue(type, null);
		if (node is not JsonValue jv) return new mmValue(node.ToJsonString()).As(type);
		object? raw = jv.GetValueKind() switch
		{
			System.Text.Json.JsonValueKind.True => true,
			System.Text.Json.JsonValueKind.False => false,
			System.Text.Json.JsonValueKind.Number => jv.GetValue<double>(),
			System.Text.Json.JsonValueKind.String => jv.GetValue<string>(),
			_ => null
		};
		return new mmValue(raw).As(type);
	}

	/// <summary>
	/// Compares two values as the given type: negative, zero or positive; null when either can't
	/// be read as that type or is null.
	/// </summary>
	internal static int? Compare(mmValue a, mmValue b, mmValueType type)
	{
		var x = a.As(type); var y = b.As(type);
		if (x?.Value == null || y?.Value == null) return null;
		return type switch
		{
			mmValueType.STRING => string.CompareOrdinal((string)x.Value, (string)y.Value),
			mmValueType.NUMBER => ((double)x.Value).CompareTo((double)y.Value),
			mmValueType.BOOL => ((bool)x.Value).CompareTo((bool)y.Value),
			mmValueType.DATETIME => ToUtc((DateTime)x.Value).CompareTo(ToUtc((DateTime)y.Value)),
			_ => null
		};
	}

	private static DateTime ToUtc(DateTime dt) => dt.Kind == DateTimeKind.Local ? dt.ToUniversalTime() : dt;

	/// <summary>
	/// SQL LIKE: % any run, _ one character.
	/// </summary>
	internal static bool Like(string text, string pattern, bool ignoreCase)
	{
		var rx = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
		return Regex.IsMatch(text, rx, (ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None) | RegexOptions.Singleline);
	}

	public override string ToString() => Value == null ? "null" : As(mmValueType.STRING)!.Value!.ToString()!;
}
