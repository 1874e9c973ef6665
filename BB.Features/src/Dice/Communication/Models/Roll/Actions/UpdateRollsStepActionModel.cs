/*
 * Roll step of type UpdateRolls that carries a single Rolls count fixed at construction.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class UpdateRollsStepActionModel : StepActionModel
    {
        public readonly int Rolls;

        public UpdateRollsStepActionModel(int rolls) : base(StepActionType.UpdateRolls)
        {
            this.Rolls = rolls;
        }
    }
}
