using 덷;

namespace 돎;


/// <summary>
/// A note produced while checking a file downloaded from the VU
/// </summary>
internal class VuFileNote
{
    /// <summary>
    /// Kind and text are stored as given, with no check for null or empty text.
    /// </summary>
    public VuFileNote(VuFileNoteKind kind, string text)
    {
        Kind = kind;
        Text = text;
    }

    public VuFileNoteKind Kind { get; set; }

    public string Text { get; set; }
}
