/*
 * Defines a step action of type ChangeConfiguration that carries a configuration model of the
 * chosen type and adds nothing beyond the base class.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class ChangeConfigurationStepActionModel<TConfiguration>
        : ConfigurationStepActionModelBase<TConfiguration> where TConfiguration : ConfigurationBaseModel
    {
        public ChangeConfigurationStepActionModel(TConfiguration configuration)
            : base(configuration, StepActionType.ChangeConfiguration)
        {
        }
    }
}
