/*
 * Chef popup shell with a Unit result. It implements ICancallable and exposes its background music
 * playback.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Infra.Coordinators;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup
{
	internal interface IChefPopup : IContentViewWithResult<Unit>, ICancallable
	{
		IMusicPlayback BackgroundMusicPlayback { get; }
		/// <summary>
		/// SetPage places a page, and SwapPages replaces it with a new one.
		/// </summary>
		void SetPage(IChefPage view);
		/// <summary>
		/// The bool chooses whether the intro sound plays with the opening animation.
		/// </summary>
		Task PlayOpenAnimationAsync(bool playIntroSound);
		void SwapPages(IChefPage newView);
	}
}
