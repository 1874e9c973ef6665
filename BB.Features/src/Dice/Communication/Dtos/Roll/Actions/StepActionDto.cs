/*
 * Pairs a step action's type with its data payload.
 */
namespace BB.Features.Dice.Communication.Dtos.Roll.Actions
{
    public class StepActionDto
    {
        public StepActionType type;
        public StepActionDataDto data;
    }
}
