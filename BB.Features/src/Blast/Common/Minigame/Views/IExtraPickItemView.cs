/*
 * View contract for an extra-pick item whose skin loads asynchronously from resource info, with a
 * token to cancel the load.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Views {
	internal interface IExtraPickItemView : IContentView {
		Task SetupSkinAsync(ResourceInfoModel resourceInfo, CancellationToken cancellationToken);
	}
}
