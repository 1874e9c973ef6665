/*
 * Tutorial popup that yields a Unit result and accepts a video player view through a setter
 * method.
 */
using BB.Assets;
using BB.Features.Video.Player;
using Monosyne;

namespace BB.Features.DiceMetaChallange.Minigame.Tutorial
{
    internal interface ITutorialPopup : IContentViewWithResult<Unit>
    {
        void SetVideoPlayerView(IVideoPlayerView view);
    }
}
