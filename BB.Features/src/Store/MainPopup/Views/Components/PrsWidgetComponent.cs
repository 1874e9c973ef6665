/*
 * Shows a status icon and name with current and previous slots, and animates the change from
 * previous to current. Show puts the current name and a tier icon, built by the injected factory,
 * into the new slots. SetPreviousPrsInfo fills the old slots and moves both state holders to
 * "old". PlayChangeStateAnimAsync then drives both holders to "anim" through a Flow, and
 * PlaySparkleAnimAsync plays a separate sparkle state.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.OneReward;
using BB.Features.OneReward.Views;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class PrsWidgetComponent : IPrsWidgetComponent
    {
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;

        private readonly IControlComponentHolder _prsIconStates;
        private readonly IControlComponentHolder _prsNameStates;

        private readonly ContainerNode _prsIconCurrent;
        private readonly ContainerNode _prsIconPrevious;

        private readonly AbstractTextRendererNode _prsCurrentName;
        private readonly AbstractTextRendererNode _prsPreviousName;

        private readonly IControlComponentHolder _sparkleStates;

        public PrsWidgetComponent(ContainerNode rootNode, IOneRewardTierViewFactory oneRewardTierViewFactory)
        {
            _oneRewardTierViewFactory = oneRewardTierViewFactory;

            _prsIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("prs_icon_states");
            _prsNameStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("prs_status_name_states");
            _sparkleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("status_boost_left_text_stars_states");

            // The "prs_icon_states" id is looked up a second time as a container, so one node
            // serves as both state holder and parent. The icon slots are searched only inside it.
            var prsStates = rootNode.FindByIdAndVerify<ContainerNode>("prs_icon_states");
            _prsIconCurrent = prsStates.FindByIdAndVerify<ContainerNode>("prs_icon_new");
            _prsIconPrevious = prsStates.FindByIdAndVerify<ContainerNode>("prs_icon_old");

            // As with the icons, "txt_new" and "txt_old" are searched only inside the name state
            // node.
            var statusNameStates = rootNode.FindByIdAndVerify<ContainerNode>("prs_status_name_states");
            _prsCurrentName = statusNameStates.FindByIdAndVerify<AbstractTextRendererNode>("txt_new");
            _prsPreviousName = statusNameStates.FindByIdAndVerify<AbstractTextRendererNode>("txt_old");
        }

        public void Show(PrsInfoModel prsInfoModel)
        {
            _prsIconStates.ToState("show");
            _prsNameStates.ToState("show");

            _prsCurrentName.SetText(prsInfoModel.StatusNameText);

            // The icon view is created from the model's tier on each call, through the factory
            // passed to the constructor.
            IOneRewardTierView iconView = _oneRewardTierViewFactory.CreateIconViewByTier(prsInfoModel.Tier);
            _prsIconCurrent.AddWithScaling(iconView);
        }

        public void Hide()
        {
            _prsIconStates.ToState("hide");
            _prsNameStates.ToState("hide");
        }

        public void SetPreviousPrsInfo(PrsInfoModel previousInfoModel)
        {
            _prsPreviousName.SetText(previousInfoModel.StatusNameText);

            IOneRewardTierView iconView = _oneRewardTierViewFactory.CreateIconViewByTier(previousInfoModel.Tier);
            _prsIconPrevious.AddWithScaling(iconView);
            
            // Both holders move to "old" only after the slots are filled, so the previous icon and
            // name are displayed until the change animation plays.
            _prsIconStates.ToState("old");
            _prsNameStates.ToState("old");
        }

        public Task PlayChangeStateAnimAsync(CancellationToken token)
        {
            // The icon transition is chained before the name transition, each with the token. The
            // returned task ends when the Flow has run both.
            var flow = new Flow(token, nameof(PlayChangeStateAnimAsync))
                       .WithTask(() => _prsIconStates.ToStateAsync("anim", token))
                       .WithTask(() => _prsNameStates.ToStateAsync("anim", token));

            return flow.Run().WithFastCancellationSafe(token);
        }

        public Task PlaySparkleAnimAsync(CancellationToken token)
        {
            return _sparkleStates.ToStateAsync("show", token);
        }
    }
}
