/*
 * Lists the size modes; Fixed is another name for Constant.
 */
namespace lornerex.App.UI;


public enum uiSizeMode
{
    Constant,
    Content,
    Fit,
    ContentOrFit,
    Fixed = Constant,
}
