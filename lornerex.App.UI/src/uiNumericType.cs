/*
 * Lists the numeric value types; Int is another name for Integer.
 */
namespace lornerex.App.UI;


public enum uiNumericType
{
    Integer,
    Decimal,
    Int = Integer
}
