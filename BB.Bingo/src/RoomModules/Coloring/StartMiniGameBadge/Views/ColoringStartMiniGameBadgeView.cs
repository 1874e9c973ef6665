/*
 * Badge view that shows the player's coloring item count with a countdown timer. It turns presses
 * of its button into one Clicked event.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views
{
	internal class ColoringStartMiniGameBadgeView : UiControl, IColoringStartMiniGameBadgeView
	{
		private readonly IControlComponentHolder _widgetStates;
		private readonly AbstractTextRendererNode _countColoringItemsTextNode;

		/// <summary>
		/// Starting with an empty handler lets Clicked be raised without a null check.
		/// </summary>
		public event Action Clicked = () => { };

		public ColoringStartMiniGameBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_widgetStates = rootNode.FindById<IControlComponentHolder>("widget");
			_countColoringItemsTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_brush");

			TimerComponent = new TimerCountdownComponent(rootNode);
			// The timer is registered through AddOwnership with this view.
			AddOwnership(TimerComponent);

			// Presses on "minigame_btn" are forwarded through this view's own Clicked event, so
			// subscribers never touch the button node.
			rootNode.FindById<AbstractButtonNode>("minigame_btn").Clicked += () => Clicked();
		}

		public ITimerCountdownComponent TimerComponent { get; }
		
		public void SetColoringItems(int coloringItems)
		{
			_countColoringItemsTextNode.SetText(coloringItems.ToCommaSeparatedString());
			// Every count update also switches the widget to "logo_anim".
			_widgetStates.ToState("logo_anim");
		}
	}
}
