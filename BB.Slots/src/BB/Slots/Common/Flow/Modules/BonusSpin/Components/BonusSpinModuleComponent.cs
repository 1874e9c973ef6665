/*
 * Registers the bonus-spin flow node and data processor with the module base, and acts as the
 * bonus popup factory that shows the start and end popups through the slot popup factory. The
 * start popup's win type is chosen from the current spin result's actions and from whether the
 * spins are additional. The end popup awaits the player's choice. When sharing was offered and
 * chosen, it builds a free-spin feed post from the session's city id, the total win and the bonus
 * type in the slot state, then runs the sharing command.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Processors;
using BB.Slots.Common.Flow.Modules.BonusSpin.Services;
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Ui.Popups.Base;
using BB.UI.ShowingBehavior;
using BB.Utils;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using Monosyne;
using System.Linq;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Components
{
    /// <summary>
    /// StartBonusSpinsNode calls ShowBonusStartPopupAsync through the IBonusPopupsFactory
    /// interface, and this class is an implementation of it.
    /// </summary>
    internal class BonusSpinModuleComponent : ModuleComponentBase, IBonusPopupsFactory
    {
        private readonly ISlotUserSession _slotUserSession;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISlotPopupsFactory _slotPopupsFactory;
        private readonly ISlotDataModelsHolder _slotDataModelsHolder;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;

        public BonusSpinModuleComponent(
            IReelsFlowRegistrator flowRegistrator,
            IFlowProcessorsRegistrator processorsRegistrator,
            ISlotUserSession slotUserSession,
            ISlotStateProvider slotStateProvider,
            ISlotPopupsFactory slotPopupsFactory,
            ISlotDataModelsHolder slotDataModelsHolder,
            IFeedpostSharingCommand feedpostSharingCommand)
            : base(flowRegistrator, processorsRegistrator)
        {
            _slotUserSession = slotUserSession;
            _slotStateProvider = slotStateProvider;
            _slotPopupsFactory = slotPopupsFactory;
            _slotDataModelsHolder = slotDataModelsHolder;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        protected override void RegisterFlow()
        {
            // StartBonusSpinsNode.TaskSource ties the node to GetNewDataNode's result and gates it
            // on the presence of BonusSpinResultData.
            RegisterNode<StartBonusSpinsNode, EmptyNodeResult>(StartBonusSpinsNode.TaskSource);
        }

        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {
            // BonusSpinProcessor turns BonusSpinFrameModel frames into the BonusSpinResultData
            // that the node reads.
            processorsRegistrator.AppendProcessor<BonusSpinProcessor>();
        }

        public Task ShowBonusStartPopupAsync(BonusStartPopupParams parameters)
        {
            // The win type is resolved before the popup is built, so it reflects the current
            // result at call time.
            var spinWinType = GetType(parameters.IsAdditional);

            return _slotPopupsFactory.ShowSlotPopupAsync<IBonusStartPopupView, Unit>(p =>
            {
                // SpinsCount is the full count for a first start and only the added count for
                // additional spins, as StartBonusSpinsNode fills it.
                p.WithSpinsCount(parameters.SpinsCount);
                p.WithSpinsWinType(spinWinType);
                p.WithBonusSpinType(parameters.SpinsType);
                p.WithMultiplier(parameters.Multiplier);
                p.WithProgressiveLevel(parameters.ProgressiveLevel);
            }, false, ShowingBehaviors.DefaultNoTapOutside);
        }

        public async Task ShowBonusEndPopupAsync(long totalWin, bool isSharingAvailable)
        {
            var resultOperation = await _slotPopupsFactory.ShowSlotPopupAsync<IBonusEndPopupView, BonusEndPopupResultType>(p =>
            {
                p.WithParams(totalWin, isSharingAvailable);
            }, behavior: ShowingBehaviors.DefaultNoTapOutside);

            // All three checks must pass: the popup operation completed, sharing was offered to
            // this popup, and the player picked CloseWithShare; any other outcome just returns.
            if (resultOperation.IsCompleted && isSharingAvailable && resultOperation.Result == BonusEndPopupResultType.CloseWithShare)
            {
                // The bonus type is read from the slot state when the popup closes rather than
                // passed in by the caller.
                var feedpost = Feedpost.FreeSpin(_slotUserSession.MappedCityId, totalWin, _slotStateProvider.BonusSpins.BonusType);
                await _feedpostSharingCommand.ExecuteAsync(this, feedpost);
            }
        }

        /// <summary>
        /// A super bonus wins over the isAdditional flag: if any action in the current result has
        /// HasSuperBonusPopup, the result is SuperBonus. Otherwise false gives First and true gives
        /// Additional.
        /// </summary>
        private BonusStartSpinsWinType GetType(bool isAdditional)
        {
            if (_slotDataModelsHolder.CurrentResult.Actions.Actions.Any(a => a.HasSuperBonusPopup))
            {
                return BonusStartSpinsWinType.SuperBonus;
            }

            if (!isAdditional)
            {
                return BonusStartSpinsWinType.First;
            }

            return BonusStartSpinsWinType.Additional;
        }
    }
}
