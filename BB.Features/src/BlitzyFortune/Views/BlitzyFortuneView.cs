/*
 * Binds the popup's layout. Its constructor looks up placeholders and state-driven animation nodes
 * by id and wires the close and info buttons. It exposes the placeholders for other components to
 * fill. It also builds actions that switch the animation nodes into named states, and it raises
 * Shown when the popup has been shown.
 */
using System;
using BB.Assets;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Views
{
	internal class BlitzyFortuneView : Popup<Unit>, IBlitzyFortuneView
	{
		private readonly ControlNode _lakeStatesNode;
		private readonly ControlNode _fireworksAnimationStates;
		private readonly ControlNode _confettiAnimationStates;
		private readonly ControlNode _confettiOnWheelAnimationStates;

		public event Action Shown = () => { };
		public event Action InfoButtonClicked = () => { };

		public BlitzyFortuneView(ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// FindByIdAndVerify is used for every lookup, so all of these ids are expected to
			// exist in the layout.
			WheelPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("wheel_ph");
			RetentionProgressPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("retention_progress_ph");
			FishTankPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("fish_tank_ph");
			SummaryBannerPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collect_banner_ph");
			CatPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("cat_ph");
			PrsStatusPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("prs_ph");
			DailyCreditsWidgetPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("daily_credits_widget_ph");

			_lakeStatesNode = rootNode.FindByIdAndVerify<ControlNode>("lake_states");
			_fireworksAnimationStates = rootNode.FindByIdAndVerify<ControlNode>("background_fireworks_states");
			_confettiAnimationStates = rootNode.FindByIdAndVerify<ControlNode>("background_confetti_states");
			_confettiOnWheelAnimationStates = rootNode.FindByIdAndVerify<ControlNode>("wheel_confetti_states");
			FishTankStand = rootNode.FindByIdAndVerify<AbstractNode>("fishtank_stand");

			HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
			rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn").Clicked += () => { InfoButtonClicked(); };
		}

		public ContainerNode WheelPlaceholder { get; }
		public ContainerNode RetentionProgressPlaceholder { get; }
		public ContainerNode FishTankPlaceholder { get; }
		public ContainerNode SummaryBannerPlaceholder { get; }
		public ContainerNode CatPlaceholder { get; }
		public ContainerNode PrsStatusPlaceholder { get; }
		public ContainerNode DailyCreditsWidgetPlaceholder { get; }
		/// <summary>
		/// The animation state nodes are exposed only as plain nodes that highlighting can target,
		/// while their state switching stays inside this view.
		/// </summary>
		public AbstractNode FireworksHighlightTarget => _fireworksAnimationStates;
		public AbstractNode ConfettiHighlightTarget => _confettiAnimationStates;
		public AbstractNode ConfettiOnWheelHighlightTarget => _confettiOnWheelAnimationStates;
		public AbstractNode FishTankStand { get; }

		/// <summary>
		/// The action switches the lake to "water_flows" and then waits for the node's
		/// "start_spin_animation" event. It completes only when that event arrives, not right after
		/// the state change.
		/// </summary>
		public AbstractAction GetWaterFlowsAnimation()
		{
			return new FuncAction(() => { _lakeStatesNode.ToState("water_flows"); })
				.AppendEventAwaitingToAction(_lakeStatesNode, "start_spin_animation");
		}

		public AbstractAction GetBackgroundCelebrationAnimation(BackgroundCelebrationAnimationType type)
		{
			// Only Confetti plays confetti, both on the wheel and in the background; every
			// other value falls through to fireworks.
			switch (type)
			{
				case BackgroundCelebrationAnimationType.Confetti:
					// States change only when the returned action runs, not when it is created.
					return new FuncAction(() =>
					{
						_confettiOnWheelAnimationStates.ToState("play");
						_confettiAnimationStates.ToState("play");
					});

				default:
					return new FuncAction(() => { _fireworksAnimationStates.ToState("play"); });
			}
		}

		protected override void OnShowed()
		{
			// Subscribers are notified before the base class handles the show.
			Shown();
			base.OnShowed();
		}
	}
}
