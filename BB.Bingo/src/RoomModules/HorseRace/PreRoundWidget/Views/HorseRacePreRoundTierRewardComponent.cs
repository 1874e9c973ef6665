/*
 * Drives a single tier reward card. The card forwards its button's click as Clicked, switches its
 * tier state between locked, unlocked and completed, shows a credits amount, and exposes a rewards
 * component and a tooltip container for other code to fill.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundTierRewardComponent : IHorseRacePreRoundTierRewardComponent
	{
		/// <summary>
		/// Starts with an empty delegate so the forwarding handler below is safe even with no
		/// subscribers.
		/// </summary>
		public event Action Clicked = () => { };

		private readonly IControlComponentHolder _states;
		private readonly AbstractTextRendererNode _creditsTextNode;

		public HorseRacePreRoundTierRewardComponent(
			ContainerNode rootNode)
		{
			var button = rootNode.FindById<ButtonNode>("button");
			button.Clicked += () => Clicked();

			_states = rootNode.FindById<IControlComponentHolder>("tier");
			// The credits amount is the "value" label inside the "credits" container.
			_creditsTextNode = rootNode.FindById("credits").FindById<AbstractTextRendererNode>("value");

			// The rewards component is built over the whole card root, not a named child.
			RewardsComponent = new RewardsComponent(rootNode);
			TooltipPlaceholder = rootNode.FindById<ContainerNode>("tooltip_container");
		}

		public IRewardsComponent RewardsComponent { get; }
		public ContainerNode TooltipPlaceholder { get; }

		public void SetCreditsRewardValue(string value)
		{
			_creditsTextNode.SetText(value);
		}

		public void SetStateActive()
		{
			// An active tier is shown with the "unlock" state key.
			_states.ToState("unlock");
		}

		public void SetStateLocked()
		{
			_states.ToState("lock");
		}

		public void SetStateCompleted()
		{
			_states.ToState("completed");
		}
	}
}
