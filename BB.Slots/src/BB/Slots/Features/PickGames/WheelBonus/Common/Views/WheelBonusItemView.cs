/*
 * Shows one wheel sector. Binding a pick item model sets the label state from the display amount
 * of the multiplier reward. It sets the background state from the model's BackgroundState extra
 * value. The interaction members do nothing, and the asynchronous ones return tasks that are
 * already complete, so a caller awaiting a pick, dim or item event continues at once.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Views
{
	internal class WheelBonusItemView : IWheelBonusItemView
	{
		private readonly ControlNode _background;
		private readonly ControlNode _label;

		public PickItemModel Model { get; private set; }
		public ContainerNode Node { get; }

		public WheelBonusItemView(ContainerNode container)
		{
			Node = container;
			_background = container.FindById<ControlNode>("bg");
			_label = container.FindById<ControlNode>("label");
		}


		public IPickItemView WithModel(PickItemModel model)
		{
			Model = model;
			var multiplier = model.Rewards[PickGameRewardType.Multiplier];

			_label.ToState("label_x" + multiplier.DisplayAmount);

			var backgroundState = (int)model.ExtraValues["BackgroundState"];
			// The extra value is cast to int, so a BackgroundState of 2 selects the state bg_2.
			_background.ToState("bg_" + backgroundState);

			return this;
		}

		public Task SendItemEventAsync(string eventName)
		{
			return TaskUtils.CompletedTask;
		}

		public void Enable()
		{
		}

		public void Disable(bool unsubscribeOnly)
		{
		}

		public void Static()
		{
		}

		public Task PickAsync()
		{
			return TaskUtils.CompletedTask;
		}

		public Task DimAsync()
		{
			return TaskUtils.CompletedTask;
		}

		public void Dispose()
		{

		}
	}
}
