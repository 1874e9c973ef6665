using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.VideoAds.CollectRewardAnimation.Views
{
    /// <summary>
    /// Popup that plays the reward show and hide animation once, then closes itself.
    /// </summary>
    internal class VideoAdsCollectRewardAnimationPopup
        : BB.Assets.Popup<Unit>, IVideoAdsCollectRewardAnimationPopup
    {
        private readonly IControlComponentHolder _rewardStates;

        private readonly ContainerNode _rewardIconPlaceholder;

        private readonly AbstractTextRendererNode _rewardAmountText;

        public VideoAdsCollectRewardAnimationPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // These nodes must exist in the asset; the verified lookup checks for them at build
            // time.
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_states");
            _rewardAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_amount_text");
            _rewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_ph");
        }

        public void AddRewardView(IContentView rewardView)
        {
            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.FitXY);
        }

        public void SetRewardAmountText(string amountText)
        {
            _rewardAmountText.SetText(amountText);
        }

        /// <summary>
        /// async void: the popup closes itself when the animation ends, and nothing awaits this.
        /// </summary>
        protected override async void OnShowing()
        {
            base.OnShowing();

            await PlayAnimationAsync();
            
            base.DoClose(Unit.Nothing);
        }

        private AbstractIntervalAction GetShowRewardAction()
        {
            return _rewardStates.ChangeStateAndWait("show");
        }

        private AbstractIntervalAction GetHideRewardAction()
        {
            // The hide transition starts from the static state, so it is reset here before the
            // hide runs.
            _rewardStates.ToState("static");
            return _rewardStates.ChangeStateAndWait("hide");
        }

        private Task PlayAnimationAsync()
        {
            // LazyAction builds the hide action only after the show action ends, so the state
            // reset happens at that moment.
            return new Sequence(GetShowRewardAction(), new LazyAction(GetHideRewardAction))
                .StartActionAsync(Content.GetFramePulse());
        }
    }
}
