using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.ChangeConfiguration
{
    /// <summary>
    /// Handles the roll's adventure change configuration step.
    /// </summary>
    internal interface IAdventureChangeConfigurationActionHandler : IStepActionHandler<ConfigurationStepActionModelBase<AdventureConfigurationModel>, IAdventureMinigameView>
    {
    }
}
