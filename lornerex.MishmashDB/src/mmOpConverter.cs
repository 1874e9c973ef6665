/*
 * Two JSON converters store mmOp and mmLogic as their member names and read back only defined
 * names, in any letter case, failing with JsonException on anything else, including non-string
 * tokens.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace lornerex.MishmashDB;

/// <summary>
/// Writes mmOp and mmLogic by name and reads them back case-insensitively, like mmValueTypeConverter.
/// </summary>
internal class mmOpConverter : JsonConverter<mmOp>
{
	public override mmOp Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		if (reader.TokenType != JsonTokenType.String)
			throw new JsonException($"mmOpConverter.Read: Expected string token, got {reader.TokenType}");

		var value = reader.GetString();
		// Enum.TryParse also accepts digit strings and comma lists; IsDefined drops combined or
		// unknown values, and the int.TryParse test rejects a string like "3" even when 3 is a
		// defined value.
		if (Enum.TryParse<mmOp>(value, true, out var op) && Enum.IsDefined(op) && !int.TryParse(value, out _))
			return op;
		throw new JsonException($"mmOpConverter.Read: Unknown mmOp value '{value}'");
	}

	public override void Write(Utf8JsonWriter writer, mmOp value, JsonSerializerOptions options)
	{
		// Refusing undefined values keeps ToString from writing a number that Read would then
		// reject.
		if (!Enum.IsDefined(value))
			throw new JsonException($"mmOpConverter.Write: Unknown mmOp value {value}");
		writer.WriteStringValue(value.ToString());
	}
}

internal class mmLogicConverter : JsonConverter<mmLogic>
{
	public override mmLogic Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		if (reader.TokenType != JsonTokenType.String)
			throw new JsonException($"mmLogicConverter.Read: Expected string token, got {reader.TokenType}");

		var value = reader.GetString();
		// The same three tests as for mmOp.
		if (Enum.TryParse<mmLogic>(value, true, out var logic) && Enum.IsDefined(logic) && !int.TryParse(value, out _))
			return logic;
		throw new JsonException($"mmLogicConverter.Read: Unknown mmLogic value '{value}'");
	}

	public override void Write(Utf8JsonWriter writer, mmLogic value, JsonSerializerOptions options)
	{
		if (!Enum.IsDefined(value))
			throw new JsonException($"mmLogicConverter.Write: Unknown mmLogic value {value}");
		writer.WriteStringValue(value.ToString());
	}
}
