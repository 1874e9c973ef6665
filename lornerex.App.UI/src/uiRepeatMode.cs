/*
 * Lists the repeat modes: none, constant, accelerating and single.
 */
namespace lornerex.App.UI;


public enum uiRepeatMode
{
    None,
    Constant,
    Accelerating,
    Single
}
