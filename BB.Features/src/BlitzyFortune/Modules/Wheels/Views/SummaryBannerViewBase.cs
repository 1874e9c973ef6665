/*
 * Base view for a summary banner. Its visibility is driven by a state holder with the id
 * "banner_states", and its collect button has the id "collect_btn". The banner can be shown or
 * hidden at once, through an action that changes state and waits, or as an awaitable task. Clicks
 * on the button are relayed through CollectButtonClicked.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Ioc;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Actions.Interval.Easing;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Reels;
using Monosyne.Tools;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views
{
    internal abstract class SummaryBannerViewBase : ContentView, ISummaryBannerView
    {
        private readonly IControlComponentHolder _bannerStates;

        /// <summary>
        /// Starts with an empty handler, so the relay wired in the constructor can raise the event
        /// even when nobody has subscribed.
        /// </summary>
        public event Action CollectButtonClicked = () => { };
        
        protected SummaryBannerViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _bannerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("banner_states");

            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("collect_btn");
            collectButton.Clicked += () => CollectButtonClicked();
        }

        /// <summary>
        /// Returns an action rather than switching state. Callers can then place the show
        /// transition inside a larger action sequence.
        /// </summary>
        public AbstractAction GetShowBannerAction()
        {
            return _bannerStates.GetActionToChangeStateAndWait("show");
        }

        public void ShowBanner()
        {
            _bannerStates.ToState("show");
        }

        public void HideBanner()
        {
            _bannerStates.ToState("hide");
        }

        public Task HideBannerAsync()
        {
            return _bannerStates.ToStateAsync("hide");
        }
    }
}
