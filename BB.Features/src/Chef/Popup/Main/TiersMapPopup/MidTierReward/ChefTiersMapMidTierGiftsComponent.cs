/*
 * Keeps a fixed pool of three mid-tier gift views, created once and reused. SetData detaches every
 * view without disposing it, then reattaches one view per given model. Dispose removes the views
 * with disposing.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Infrastructure;
using BB.MonosyneExt;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
	internal class ChefTiersMapMidTierGiftsComponent : IChefTiersMapMidTierGiftsComponent
	{
		private const int MaxMidTierRewards = 3;

		public ChefTiersMapMidTierGiftsComponent(ContainerNode progressContainer,
			IChefPopupUiFactory chefPopupUiFactory)
		{
			_progressContainer = progressContainer;
			MidTierGiftViews = new IChefTiersMapMidTierGiftView[MaxMidTierRewards];
			for (int i = 0; i < MaxMidTierRewards; i++)
			{
				MidTierGiftViews[i] = chefPopupUiFactory.CreateMidTierGiftView();
			}
		}

		public IChefTiersMapMidTierGiftView[] MidTierGiftViews { get; }

		public void SetData(MidTierGiftModel[] midTierGifts)
		{
			RemoveAllViews(ComponentRemoveMode.None);
			// Models past the third are ignored, and missing models leave their views detached.
			// With two gifts, views 0 and 1 are filled and added, and view 2 stays out of the
			// container.
			for (var i = 0; i < MaxMidTierRewards; i++)
			{
				if (midTierGifts.Length <= i) continue;
				MidTierGiftViews[i].SetData(midTierGifts[i]);
				_progressContainer.AddChild(MidTierGiftViews[i]);
			}
		}

		public void Dispose()
		{
			RemoveAllViews(ComponentRemoveMode.WithDisposing);
		}

		private void RemoveAllViews(ComponentRemoveMode mode)
		{
			foreach (var middleTierGiftView in MidTierGiftViews)
			{
				_progressContainer.RemoveChild(middleTierGiftView, mode);
			}
		}

		private readonly ContainerNode _progressContainer;
	}
}
