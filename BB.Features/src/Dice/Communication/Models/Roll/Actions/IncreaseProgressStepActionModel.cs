/*
 * Roll step of type IncreaseProgress that carries a progress snapshot typed to a specific
 * MinigameProgressBaseModel subclass, so readers get the concrete progress type without casting.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class IncreaseProgressStepActionModel<TProgressModel> : StepActionModel where TProgressModel : MinigameProgressBaseModel
        
    {
        public readonly TProgressModel Progress;
        public IncreaseProgressStepActionModel(TProgressModel progress) : base(StepActionType.IncreaseProgress)
        {
            this.Progress = progress;
        }
    }
}
