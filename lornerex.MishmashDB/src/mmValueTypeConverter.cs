/*
 * Converts mmValueType enum values to and from JSON strings. Reading accepts any letter case of
 * the four names, while writing emits them in upper case; any other token or name raises
 * JsonException.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace lornerex.MishmashDB {
	/// <summary>
	/// Converter pro mmValueType enum - serializuje jako string a deserializuje case-insensitive
	/// </summary>
	internal class mmValueTypeConverter : JsonConverter<mmValueType> {
		public override mmValueType Read(
			ref Utf8JsonReader reader,
			Type typeToConvert,
			JsonSerializerOptions options) {

			// Numbers and null tokens are rejected here, so integer-encoded enum values cannot be
			// read.
			if (reader.TokenType != JsonTokenType.String)
				throw new JsonException($"mmValueTypeConverter.Read: Expected string token, got {reader.TokenType}");

			var value = reader.GetString();

			// Upper-casing first lets "bool" or "Bool" both map to BOOL.
			return value?.ToUpperInvariant() switch {
				"BOOL" => mmValueType.BOOL,
				"NUMBER" => mmValueType.NUMBER,
				"DATETIME" => mmValueType.DATETIME,
				"STRING" => mmValueType.STRING,
				_ => throw new JsonException($"mmValueTypeConverter.Read: Unknown mmValueType value '{value}'")
			};
		}

		public override void Write(
			Utf8JsonWriter writer,
			mmValueType value,
			JsonSerializerOptions options) {

			// A value outside the four named members, such as an integer cast to mmValueType,
			// throws instead of being written as a number.
			var stringValue = value switch {
				mmValueType.BOOL => "BOOL",
				mmValueType.NUMBER => "NUMBER",
				mmValueType.DATETIME => "DATETIME",
				mmValueType.STRING => "STRING",
				_ => throw new JsonException($"mmValueTypeConverter.Write: Unknown mmValueType value {value}")
			};

			writer.WriteStringValue(stringValue);
		}
	}
}
