/*
 * View for a side-mission reward that flies to its target. It sets the credits label and exposes
 * the reward placeholder. It builds interval actions for the fly and collect animations of both
 * the item and the credits. All four actions switch the single "item_fly" state holder, so the
 * named states must exist on that node.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Dice.Adventure.Views.Popups;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Adventure.Views
{
	internal class AdventureSideMissionFlyRewardView : UiControl, IAdventureSideMissionFlyRewardView
	{
		/// <summary>
		/// Holds the states "fly", "collect", "fly_credits" and "collect_credits".
		/// </summary>
		private readonly IControlComponentHolder _flyRewardViewStates;
		private readonly AbstractTextRendererNode _creditsAmountText;

		public AdventureSideMissionFlyRewardView( ContainerNode rootNode, IHierarchicContentManager contentManager )
			: base( rootNode, contentManager )
		{
			_flyRewardViewStates = rootNode.FindById<IControlComponentHolder>( "item_fly" );
			_creditsAmountText = rootNode.FindById<AbstractTextRendererNode>( "reward_text_credits" );
			// Wraps the "rewards_states" node so callers can fill in the reward items.
			RewardComponents = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
		}

		public IRewardsComponent RewardComponents { get; }

		/// <summary>
		/// The amount is shown as given, with no number formatting here.
		/// </summary>
		public void SetCreditsAmount( string amount )
		{
			_creditsAmountText.SetText( amount );
		}

		/// <summary>
		/// Returns the action that ChangeStateAndWait builds for "fly", rather than switching the
		/// state itself.
		/// </summary>
		public AbstractIntervalAction GetFlyAction()
		{
			return _flyRewardViewStates.ChangeStateAndWait( "fly" );
		}

		public AbstractIntervalAction GetCollectAction()
		{
			return _flyRewardViewStates.ChangeStateAndWait( "collect" );
		}

		public AbstractIntervalAction GetCreditsFlyAction()
		{
			return _flyRewardViewStates.ChangeStateAndWait( "fly_credits" );
		}

		public AbstractIntervalAction GetCollectCreditsAction()
		{
			return _flyRewardViewStates.ChangeStateAndWait( "collect_credits" );
		}
	}
}
