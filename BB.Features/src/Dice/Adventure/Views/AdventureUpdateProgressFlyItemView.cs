/*
 * View for the item that flies when adventure progress is updated. The item's skin is set through
 * the child "item_states" holder. The claim animation is run on the root node, which must itself
 * be a state holder.
 */
using System;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;

namespace BB.Features.Dice.Adventure.Views
{
	internal class AdventureUpdateProgressFlyItemView : UiControl, IAdventureUpdateProgressFlyItemView
	{
		private readonly IControlComponentHolder _rewardStates;
		private readonly IControlComponentHolder _itemStates;

		public AdventureUpdateProgressFlyItemView( ContainerNode rootNode, IHierarchicContentManager contentManager )
			: base( rootNode, contentManager )
		{
			// Direct cast, so it throws InvalidCastException if the root node is not an
			// IControlComponentHolder.
			_rewardStates = (IControlComponentHolder)rootNode;
			_itemStates = rootNode.FindById<IControlComponentHolder>( "item_states" );
		}

		/// <summary>
		/// Default maps to "default" and Golden to "gold". Any other value throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void SetSkinType( UpdateProgressSkinType skinType )
		{
			switch ( skinType )
			{
				case UpdateProgressSkinType.Default:
					_itemStates.ToState( "default" );
					break;
				case UpdateProgressSkinType.Golden:
					_itemStates.ToState( "gold" );
					break;
				default:
					throw new ArgumentOutOfRangeException( "skinType", skinType, null );
			}
		}

		/// <summary>
		/// Uses the "anim" state on the root holder.
		/// </summary>
		public AbstractIntervalAction GetClaimRewardAction()
		{
			return _rewardStates.ChangeStateAndWait( "anim" );
		}
	}
}
