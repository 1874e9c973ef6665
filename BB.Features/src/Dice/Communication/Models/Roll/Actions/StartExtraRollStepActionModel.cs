/*
 * Roll step of type StartExtraRoll that carries the roll result as an int; its range is not
 * checked.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class StartExtraRollStepActionModel : StepActionModel
    {
        public readonly int RollResult;

        public StartExtraRollStepActionModel(int rollResult) :
            base(StepActionType.StartExtraRoll)
        {
            this.RollResult = rollResult;
        }
    }
}
