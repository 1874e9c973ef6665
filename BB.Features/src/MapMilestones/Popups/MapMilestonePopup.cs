/*
 * Wraps the main milestone popup's scene behind IMapMilestonePopup. The constructor looks up the
 * nodes by id, wires the close, info, collect and share-checkbox inputs, and builds the city-stars
 * and progress-bar view components from their containers. After that, callers change the visuals
 * by switching named states on the collect button, road sign, fade screen, confetti and share
 * container. They also fill the exposed containers with objectives, daily bonus and tutorial
 * content. The collect event carries the share checkbox's value at the moment of the click.
 */
using System;
using BB.Features.Assets.Common;
using BB.Controllers;
using BB.Features.MapMilestones.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Popups
{
    public class MapMilestonePopup : BB.Assets.Popup<Unit>, IMapMilestonePopup
    {
        private readonly AbstractButtonNode _collectBtn;
        private readonly ControlNode _shareContainer;
        private readonly CheckBoxNode _cbShare;
        private readonly ControlNode _progressUnits;
        private readonly ControlNode _dailyBonusLogoPh;
        private readonly ControlNode _tutorialContainer;
        private readonly AbstractTextRendererNode _milestoneNum;
        private readonly AbstractTextRendererNode _starsValue;
        private readonly ControlNode _roadSign;
        private readonly ControlNode _fadeScreen;
        private readonly ControlNode _confettiEffect;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised even when nobody has
        /// subscribed.
        /// </summary>
        public event Action InfoClicked = () => { };
        public event Action<bool> CollectClicked = _ => { };

        public MapMilestonePopup(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            ICommonSounds commonSounds,
            Func<ProgressBarNode, ContainerNode, IMilestoneProgressViewComponent> milestoneProgressViewComponentFactory
        ) : base(rootNode, contentManager)
        {
            // The close and info buttons and the city and progress containers are needed only
            // during construction, so they stay local variables.
            var closeButtonNode = rootNode.FindByIdAndVerify<ButtonNode>("close_btn");
            var discountButtonNode = rootNode.FindByIdAndVerify<ButtonNode>("info_btn");
            _collectBtn = rootNode.FindByIdAndVerify<ButtonNode>("collect_btn");
            _shareContainer = rootNode.FindByIdAndVerify<ControlNode>("share_container");
            _cbShare = _shareContainer.FindByIdAndVerify<CheckBoxNode>("cb_share");
            var citiesContainer = rootNode.FindByIdAndVerify<ControlNode>("cities_container");
            var progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progressbar");
            var ticksContainer = progressBar.FindByIdAndVerify<ContainerNode>("ticks_cont");
            _progressUnits = rootNode.FindByIdAndVerify<ControlNode>("progress_units");
            _dailyBonusLogoPh = rootNode.FindByIdAndVerify<ControlNode>("daily_bonus_logo_ph");
            _tutorialContainer = rootNode.FindByIdAndVerify<ControlNode>("tutorial_container");
            _milestoneNum = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("milestone_num");
            _roadSign = rootNode.FindByIdAndVerify<ControlNode>("road_sign");
            _starsValue = _roadSign.FindByIdAndVerify<BitmapTextNode>("stars_value");
            _fadeScreen = rootNode.FindByIdAndVerify<ControlNode>("fade_screen");
            _confettiEffect = rootNode.FindByIdAndVerify<ControlNode>("confetti_effect");

            HandleCloseButton(closeButtonNode);
            // The checkbox is read when collect is clicked, so subscribers get its state at that
            // moment.
            _collectBtn.Clicked += () => CollectClicked(_cbShare.Checked);
            discountButtonNode.Clicked += () => InfoClicked();
            _cbShare.Clicked += commonSounds.PlayCheckBoxSound;

            // The city-stars component is created here and disposed in OnDispose. The progress
            // component comes from the injected factory, which receives the bar and its ticks
            // container.
            CityStarsProgressViewComponent = new CityStarsProgressViewComponent(citiesContainer);
            MilestoneProgressViewComponent = milestoneProgressViewComponentFactory(progressBar, ticksContainer);
        }

        public ICityStarsProgressViewComponent CityStarsProgressViewComponent { get; }
        public IMilestoneProgressViewComponent MilestoneProgressViewComponent { get; }

        /// <summary>
        /// These expose placeholder nodes as containers, so callers can attach objectives, the
        /// daily bonus logo and tutorial content into the layout.
        /// </summary>
        public ContainerNode ObjectivesContainer => _progressUnits;
        public ContainerNode DailyBonusPanelContainer => _dailyBonusLogoPh;
        public ContainerNode TutorialContainer => _tutorialContainer;

        public string Title
        {
            set => _milestoneNum.ChangeText(value);
        }

        /// <summary>
        /// The collect button has three states: "up" shows it, "dis" disables it, and "hide" hides
        /// it.
        /// </summary>
        public void ShowCollectButton()
        {
            _collectBtn.ToState("up");
        }

        public void DisableCollectButton()
        {
            _collectBtn.ToState("dis");
        }

        public void HideCollectButton()
        {
            _collectBtn.ToState("hide");
        }

        /// <summary>
        /// Shows text such as "3/5". The sign switches to "complete" only when current equals max
        /// exactly, so 6/5 leaves the sign in whatever state it had.
        /// </summary>
        public void SetProgressRoadSign(int current, int max)
        {
            _starsValue.SetText($"{current}/{max}");

            if (current == max)
            {
                _roadSign.ToState("complete");
            }
        }

        /// <summary>
        /// Fade screen: "show" dims the popup and "hide" removes the dimming.
        /// </summary>
        public void FadeIn()
        {
            _fadeScreen.ToState("show");
        }

        public void FadeOut()
        {
            _fadeScreen.ToState("hide");
        }

        /// <summary>
        /// Confetti levels: "no_top" for none, "top_small" for light, and "top_big" for completion.
        /// </summary>
        public void ShowNoConfetti()
        {
            _confettiEffect.ToState("no_top");
        }

        public void ShowLightConfetti()
        {
            _confettiEffect.ToState("top_small");
        }

        public void ShowCompleteConfetti()
        {
            _confettiEffect.ToState("top_big");            
        }

        /// <summary>
        /// Showing the share box also checks it, and hiding it unchecks it. After
        /// HideShareCheckbox, CollectClicked reports false unless the box is checked again.
        /// </summary>
        public void ShowShareCheckbox()
        {
            _shareContainer.ToState("start");
            _cbShare.Checked = true;
        }

        public void HideShareCheckbox()
        {
            _shareContainer.ToState("disappear");
            _cbShare.Checked = false;
        }

        /// <summary>
        /// Disposes the city-stars component before the base disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            CityStarsProgressViewComponent.Dispose();
            base.OnDispose();
        }
    }
}
