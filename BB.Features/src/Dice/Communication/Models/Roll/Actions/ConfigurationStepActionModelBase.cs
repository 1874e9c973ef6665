/*
 * Generic roll step that carries a configuration of any type derived from ConfigurationBaseModel.
 * The caller supplies the step type, and Configuration is a public mutable field.
 */
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.Common;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class ConfigurationStepActionModelBase<TConfiguration> : StepActionModel
        where TConfiguration : ConfigurationBaseModel
    {
        public TConfiguration Configuration;

        public ConfigurationStepActionModelBase(TConfiguration configuration, StepActionType type) : base(type)
        {
            this.Configuration = configuration;
        }
    }
}
