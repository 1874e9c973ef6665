/*
 * Names the side mission completion types. NotSpecified is the zero default value.
 */
namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public enum SideMissionCompletionType
    {
        NotSpecified,
        FlyUp,
        Popup
    }
}
