/*
 * View contract for the Blast non-eligible popup. It raises events for buying extra picks and for
 * the rules button, loads its skin asynchronously and takes a progress value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Popups.Views {
	internal interface IBlastNonEligiblePopupView : IContentViewWithResult<Monosyne.Unit> {
		event Action BuyExtraPicksClicked;
		event Action RulesButtonClicked;

		Task SetupSkinAsync(ResourceInfoModel resourceInfo, CancellationToken cancellationToken);
		void SetProgress(int progress);
	}
}
