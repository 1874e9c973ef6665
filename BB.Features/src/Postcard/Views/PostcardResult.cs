/*
 * Outcomes of the postcard popup; Close is 0 and is therefore the default.
 */
namespace BB.Features.Postcard.Views
{
    public enum PostcardResult
    {
        Close,
        SwitchPostcardType,
        StartGame
    }
}
