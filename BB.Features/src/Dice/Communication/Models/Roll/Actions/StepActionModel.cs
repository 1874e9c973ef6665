/*
 * Base for roll steps. The read-only Type is set once through the constructor and tells which kind
 * of step an instance represents.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class StepActionModel
    {
        public StepActionModel(StepActionType type)
        {
            this.Type = type;
        }


        public StepActionType Type { get; }
    }
}
