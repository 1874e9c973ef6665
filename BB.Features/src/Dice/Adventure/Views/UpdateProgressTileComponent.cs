/*
 * Board tile that shows a progress-update icon in a default or golden skin. The constructor
 * records the skin, takes the icon content as a state holder, and sets up the skin at once. The
 * skin chooses the tile type, the icon's item state and the landing animation. Any skin value
 * outside Default and Golden throws.
 */
using BB.Assets;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using System;
using BB.MonosyneExt;

namespace BB.Features.Dice.Adventure.Views
{
	internal class UpdateProgressTileComponent : IconTileComponent
	{
		private readonly UpdateProgressSkinType _skinType;
		private readonly IControlComponentHolder _iconStates;

		public UpdateProgressTileComponent( ContainerNode boardNode, ContainerNode container,
			UpdateProgressSkinType skinType, TileType type, int index, IContentView iconView )
			: base( boardNode, container, type, index, iconView )
		{
			// Must be assigned before SetUpSkin, which reads it. The base constructor runs before
			// this line.
			_skinType = skinType;
			// Direct cast of the icon content, so it throws if the content is not a state holder.
			_iconStates = (IControlComponentHolder)iconView.Content;
			SetUpSkin(iconView);
		}

		/// <summary>
		/// Default plays "fire_anim" and Golden plays "fire_gold_anim" on the tile states.
		/// </summary>
		public override AbstractIntervalAction GetOnLandAction()
		{
			switch ( _skinType )
			{
				case UpdateProgressSkinType.Default:
					return TileStates.ChangeStateAndWait( "fire_anim" );
				case UpdateProgressSkinType.Golden:
					return TileStates.ChangeStateAndWait( "fire_gold_anim" );
				default:
					throw new ArgumentOutOfRangeException( "_skinType", _skinType, null );
			}
		}

		/// <summary>
		/// Animated appearance, while ShowStatic jumps straight to the "static" state.
		/// </summary>
		public Task AppearAsync()
		{
			return _iconStates.ToStateAsync( "appear" );
		}

		public void ShowStatic()
		{
			_iconStates.ToState( "static" );
		}

		/// <summary>
		/// Default gives tile type "fire" with item state "default". Golden gives "fire_gold" with
		/// "gold".
		/// </summary>
		private void SetUpSkin(IContentView iconView)
		{
			var itemStates = iconView.Content.FindById<IControlComponentHolder>("item_states");
			switch ( _skinType )
			{
				case UpdateProgressSkinType.Default:
					SetTileType("fire");
					itemStates.ToState("default");
					break;
				case UpdateProgressSkinType.Golden:
					SetTileType("fire_gold");
					itemStates.ToState("gold");
					break;
				default:
					throw new ArgumentOutOfRangeException("_skinType", _skinType, null);
			}
		}
	}
}
