/*
 * Comparison operators, read and written as JSON through mmOpConverter.
 */
using System.Text.Json.Serialization;

namespace lornerex.MishmashDB;

[JsonConverter(typeof(mmOpConverter))]
internal enum mmOp
{
	EQ = 0,  //  == 
	NE = 1,  //  !=
	GT = 2,  //  >
	GTE = 3,  //  >= 
	LT = 4,  //  <
	LTE = 5,  //  <= 
	/// <summary>
	/// Each group starts at a multiple of ten, and every NOT_ operator is its positive form plus
	/// one.
	/// </summary>
	LIKE = 10,
	NOT_LIKE = 11,
	ILIKE = 12,
	NOT_ILIKE = 13,
	STARTS_WITH = 14,
	NOT_STARTS_WITH = 15,
	ENDS_WITH = 16,
	NOT_ENDS_WITH = 17,
	CONTAINS = 18,
	NOT_CONTAINS = 19,
	IN = 20,
	NOT_IN = 21,
	IS_NULL = 30,
	IS_NOT_NULL = 31,
	BETWEEN = 40,
	NOT_BETWEEN = 41
}
