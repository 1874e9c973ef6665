/*
 * Lists the text alignments; Right is another name for End.
 */
namespace lornerex.App.UI;


public enum uiTextAlign
{
    Start,
    Center,
    End,
    Right = End,
}
