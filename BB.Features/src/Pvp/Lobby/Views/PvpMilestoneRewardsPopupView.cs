/*
 * Reward popup that plays its "show" state and then closes itself with Unit.Nothing, so its result
 * completes as soon as the show state has finished. The factory fills RewardsComponent before the
 * popup is shown.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Models.Rewards;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.Pvp.Lobby.Views
{
	internal class PvpMilestoneRewardsPopupView : Popup<Unit>, IPvpMilestoneRewardsPopupView
	{
		private readonly IControlComponentHolder _popupStates;

		public PvpMilestoneRewardsPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_rewards_popup");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");

			IgnoreBackButton();
		}

		public IRewardsComponent RewardsComponent { get; }

		public async Task ShowAsync()
		{
			await _popupStates.ToStateAsync("show");
			// DoClose runs only after the show state completes, and if that await throws, the
			// popup is never closed here.
			DoClose(Unit.Nothing);
		}

		public Task HideAsync()
		{
			return _popupStates.ToStateAsync("hide");
		}
	}
}
