/*
 * Plugs the city progress module into the reels flow. It registers the progress-update and
 * level-up nodes with their task sources, appends the matching processors, and acts as the factory
 * for the two respin-unlock popups. Both popups are created through the injected show-popup
 * command, with this component as owner and tap-outside dismissal turned off. The returned task
 * comes straight from that command.
 */
using BB.Commands;
using BB.Slots.Common.Flow.Graph;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Processors;
using BB.Slots.Common.Flow.Modules.CityProgress.Services;
using BB.Slots.Common.Flow.Modules.CityProgress.Views;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Components
{
    internal class CityProgressModuleComponent : ModuleComponentBase, ICityProgressPopupsFactory
    {
        public Task ShowRespinUnlockPopupAsync(string cityName, int currentLevel, int[] tierBets)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<IRespinUnlockPopup,Unit>(
                this,
                popup =>
                {
                    // The current level is passed as both level arguments, so the popup describes
                    // the level already reached.
                    popup.WithParams(cityName, currentLevel, currentLevel, tierBets);
                },
                ShowingBehaviors.DefaultNoTapOutside);
        }

        public Task ShowNextLevelRespinUnlockPopupAsync(string cityName, int currentLevel, int[] tierBets)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<INextLevelRespinUnlockPopup,Unit>(
                this,
                popup =>
                {
                    // The second level argument is one above the current one, so for level 3 the
                    // popup receives 3 and 4.
                    popup.WithParams(cityName, currentLevel, currentLevel + 1, tierBets);
                },
                ShowingBehaviors.DefaultNoTapOutside);
        }

        protected override void RegisterFlow()
        {
            RegisterNode<CityProgressUpdateNode, EmptyNodeResult>(CityProgressUpdateNode.TaskSource);
            RegisterNode<CityLevelUpNode, EmptyNodeResult>(CityLevelUpNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // Processors are appended in this order: progress first, then level-up.
            processorsRegistrator.AppendProcessor<CityProgressProcessor>();
            processorsRegistrator.AppendProcessor<CityLevelUpProcessor>();
        }

        public CityProgressModuleComponent
        (
            IReelsFlowRegistrator flowRegistrator, 
            IFlowProcessorsRegistrator processorsRegistrator,
            IShowPopupCommand showPopupCommand
        )
            : base(flowRegistrator, processorsRegistrator)
        {
            _showPopupCommand = showPopupCommand;
        }

        private readonly IShowPopupCommand _showPopupCommand;
    }
}
