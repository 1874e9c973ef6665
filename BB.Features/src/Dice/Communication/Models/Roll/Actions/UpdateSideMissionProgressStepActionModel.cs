/*
 * Roll step of type UpdateSideMissionProgress that pairs a side-mission Id with a Value; both are
 * fixed at construction and not checked.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class UpdateSideMissionProgressStepActionModel : StepActionModel
    {
        public readonly int Id;
        public readonly int Value;

        public UpdateSideMissionProgressStepActionModel(int id, int value) : base(
            StepActionType.UpdateSideMissionProgress)
        {
            this.Id = id;
            this.Value = value;
        }
    }
}
