/*
 * Drives the collect overlay of a mid-tier gift. It finds the collect button, its state holder,
 * the fade overlay and the gift placeholder under the root node, and forwards button clicks as
 * CollectClicked. It also animates a fade node that it adds to the overlay itself.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
	internal class ChefTiersMapMidTierCollectGiftRewardComponent : IChefTiersMapMidTierCollectGiftRewardComponent
	{
		public ChefTiersMapMidTierCollectGiftRewardComponent(ContainerNode rootNode)
		{
			_collectButtonHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_collect_cont");

			var collectButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");
			collectButtonNode.Clicked += () => { CollectClicked?.Invoke(); };

			_fadeNode = new FadeNode(rootNode.Game, 0.0f);
			_fadeContainer = rootNode.FindByIdAndVerify<ContainerNode>("fade_overlay");
			_fadeContainer.AddChild(_fadeNode);

			GiftContainer = rootNode.FindByIdAndVerify<ContainerNode>("gift_placeholder");
		}

		/// <summary>
		/// Initialised with an empty handler, so raising it needs no subscribers.
		/// </summary>
		public event Action CollectClicked = () => { };

		public ContainerNode GiftContainer { get; }

		public Task ShowCollectButtonAsync()
		{
			return _collectButtonHolder.ToStateAsync("start_collect");
		}

		public Task HideCollectButtonAsync()
		{
			return _collectButtonHolder.ToStateAsync("collect");
		}

		public Task FadeInAsync()
		{
			return AnimateFadeAsync(0f, 0.8f);
		}

		public Task FadeOutAsync()
		{
			return AnimateFadeAsync(0.8f, 0f);
		}

		/// <summary>
		/// Interpolates the fade value linearly from start to end over 250 on the fade node's frame
		/// pulse. FadeInAsync runs it from 0 to 0.8 and FadeOutAsync in reverse.
		/// </summary>
		private Task AnimateFadeAsync(float starFade, float endFade)
		{
			return new InterpolateIntervalAction<float>()
				.WithParameters(250f, starFade, endFade, MathHelper.LinearInterpolation)
				.WithAction(v => _fadeNode.Fade = v)
				.StartActionAsync(_fadeNode.GetFramePulse());
		}

		/// <summary>
		/// The fade node was created by this class, so it is removed with disposing; the nodes
		/// found by id are left alone.
		/// </summary>
		public void Dispose()
		{
			_fadeContainer.RemoveChild(_fadeNode, ComponentRemoveMode.WithDisposing);
		}

		private readonly IControlComponentHolder _collectButtonHolder;
		private readonly FadeNode _fadeNode;
		private readonly ContainerNode _fadeContainer;
	}
}
