/*
 * Four value kinds, read and written as JSON through mmValueTypeConverter.
 */
using System.Text.Json.Serialization;

namespace lornerex.MishmashDB;

[JsonConverter(typeof(mmValueTypeConverter))]
public enum mmValueType
{
	BOOL = 0,
	NUMBER = 1,
	DATETIME = 2,
	STRING = 3
}
