using System.Text.Json.Serialization;

namespace lornerex.MishmashDB;

[JsonConverter(typeof(mmLogicConverter))]
internal enum mmLogic
{
    AND = 0,    // Y = A && B      Good or Better, Cool and New
    /// <summary>
    /// In the _NOT forms only B, the right-hand condition, is negated.
    /// </summary>
    AND_NOT = 1,    // Y = A &&!B,     Good Film, not a happy ending
    OR = 2,    // Y = A ||B,      Cable or Battery    
    OR_NOT = 3     // Y = A ||!B,     Big or not so tall
}
